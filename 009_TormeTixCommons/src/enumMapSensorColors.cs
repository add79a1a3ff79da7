/*
 * Undefined is -1, and the other fourteen members are set explicitly from 0 to 13 without gaps.
 */
namespace TormeTix.Commons
{
	public enum enumMapSensorColors
	{
		Undefined = -1,
		On = 0,
		Off = 1,
		Delayed = 2,
		Alarm = 3,
		Maintenance = 4,
		Tamper = 5,
		Malfunction = 6,
		OnButNotInTimeZone = 7,
		OnButZoneNotActive = 8,
		OutputActive = 9,
		FireAlarm = 10,
		TechnologicalAlarm = 11,
		DeviceMissing = 12,
		PowerFailure = 13
	}
}
