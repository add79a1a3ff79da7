/*
 * Values start at 1, so the default zero matches no member.
 */
namespace TormeTix.Commons
{
	public enum enumLogEntryStatus
	{
		NewRow = 1,
		Opened = 2,
		Acnowledged = 3
	}
}
