/*
 * Pairs a device id with an area schedule action and its description.
 */
namespace TormeTix.Commons.Classes
{
	public class clsAreaActionItem
	{
		public int deviceId { get; set; }
		public enumScheduleActionArea actionType { get; set; }
		public string actionDescription { get; set; }
	}
}
