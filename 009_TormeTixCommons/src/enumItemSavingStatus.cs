/*
 * NotApplicable is -1, so a zeroed value reads as Saved.
 */
namespace TormeTix.Commons
{
	public enum enumItemSavingStatus
	{
		NotApplicable = -1,
		Saved = 0,
		New = 1,
		Edited = 2
	}
}
