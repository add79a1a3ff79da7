/*
 * Policies are bit flags joined with bitwise OR, each a distinct power of two from 1 to 1048576,
 * and no member has 128. For example, PwdChange | SystemSetup gives 9.
 */
using System;

namespace TormeTix.Commons
{
	[Flags]
	public enum enumUserPolicies
	{
		PwdChange = 1,
		UserManagement = 2,
		CalendarManagement = 4,
		SystemSetup = 8,
		ViewAlarmLog = 16,
		ViewSystemLog = 32,
		ZonesManagement_Map = 64,
		ViewRecordedVideo = 256,
		ManageRemoteVideowall = 512,
		ExportRecordings = 1024,
		TechnicalZoneManagement = 2048,
		ZonesManagement_Advanced = 4096,
		SaveSnapshots = 8192,
		ManageSensorsScheduledActions = 16384,
		ManageAreasScheduledActions = 32768,
		SensorManagement_Map = 65536,
		LoopView = 131072,
		LoopExport = 262144,
		DigitalOutputManagement_Map = 524288,
		SetValueToAnalogDevice = 1048576
	}
}
