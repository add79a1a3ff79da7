/*
 * Pairs a device id with a sensor schedule action and its description.
 */
namespace TormeTix.Commons.Classes
{
	public class clsSensorActionItem
	{
		public int deviceId { get; set; }
		public enumScheduleActionSensor actionType { get; set; }
		public string actionDescription { get; set; }
	}
}
