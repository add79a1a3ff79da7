/*
 * Four implicit values, 0 to 3; MousePointer is the default value.
 */
namespace TormeTix.Commons
{
	public enum enumToolBoxItem
	{
		MousePointer,
		Sensor,
		Button,
		Text
	}
}
