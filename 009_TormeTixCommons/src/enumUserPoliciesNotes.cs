/*
 * Nine implicit values, 0 to 8, in declaration order; SetValueToAnalogDevice, the last, is 8.
 */
namespace TormeTix.Commons
{
  public enum enumUserPoliciesNotes
  {
    SensorExclude,
    SensorMaintenance,
    AreaDisarm,
    DeviceDisable,
    OutputActivate,
    CloseApplication,
    SensorEditSchedule,
    ZoneEditSchedule,
		SetValueToAnalogDevice
	}
}
