/*
 * Three implicit values: Alarm is 0, AlarmClosed 1 and Event 2.
 */
namespace TormeTix.Commons
{
	public enum enumAlarmEventCode
	{
		Alarm,
		AlarmClosed,
		Event
	}
}
