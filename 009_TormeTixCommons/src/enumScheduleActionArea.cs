/*
 * After AreaTiming at 2 the values count on implicitly, from Partial_1 at 3 to Custom_8 at 14.
 */
namespace TormeTix.Commons
{
	public enum enumScheduleActionArea
	{
		Disarm = 0,
		Arm = 1,
		AreaTiming = 2,
		Partial_1,
		Partial_2,
		Partial_3,
		Partial_4,
		Custom_1,
		Custom_2,
		Custom_3,
		Custom_4,
		Custom_5,
		Custom_6,
		Custom_7,
		Custom_8
	}
}
