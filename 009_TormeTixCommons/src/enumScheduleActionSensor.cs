/*
 * Disable is 0, so a zeroed value reads as Disable.
 */
namespace TormeTix.Commons
{
	public enum enumScheduleActionSensor
	{
		Enable = 1,
		Disable = 0
	}
}
