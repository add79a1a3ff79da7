/*
 * Three implicit values: Information is 0, Warning 1 and Error 2.
 */
namespace TormeTix.Commons
{
	public enum enumEventType
	{
		Information,
		Warning,
		Error
	}
}
