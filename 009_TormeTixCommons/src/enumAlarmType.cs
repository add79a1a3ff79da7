/*
 * Alarm types stored in a 16-bit short; Undefined is -1 and the other nineteen members run from 0
 * to 18 without gaps.
 */
namespace TormeTix.Commons
{
	public enum enumAlarmType : short
	{
		Undefined = -1,
		Normal = 0,
		Silent = 1,
		Tamper = 2,
		NetworkFailure = 3,
		SystemDeviceFailure = 4,
		HardwareFailure = 5,
		NoCameraLink = 6,
		RecorderFailure = 7,
		NotConfig = 8,
		Event = 9,
		CameraTamper = 10,
		AlarmCameraFailure = 11,
		PowerSupplyFailure = 12,
		DeviceMissing = 13,
		AccessGrantedEvent = 14,
		AccessDeniedEvent = 15,
		AccessDeniedAlarm = 16,
		AlarmEventArmedArea = 17,
		AlarmEventDisarmedArea = 18
	}
}
