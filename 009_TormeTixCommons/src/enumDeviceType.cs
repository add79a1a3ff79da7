/*
 * None is -1 and AlarmPanel is 3; no member has 1 or 2.
 */
namespace TormeTix.Commons
{
	public enum enumDeviceType
	{
		None = -1,
		IoDeviceInterface = 0,
		AlarmPanel = 3
	}
}
