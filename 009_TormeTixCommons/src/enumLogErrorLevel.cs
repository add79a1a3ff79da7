/*
 * Implicit values in declaration order: fatal is 0, error 1 and info 2.
 */
namespace TormeTix.Commons
{
	public enum enumLogErrorLevel
	{
		fatal,
		error,
		info
	}
}
