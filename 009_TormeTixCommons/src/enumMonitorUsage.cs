namespace TormeTix.Commons
{
	/// <summary>
	/// Represents the possible values of monitor usage
	/// </summary>
	public enum enumMonitorUsage
	{
		/// <summary>
		/// Zero is None, so an unset monitor has no usage.
		/// </summary>
		None = 0,
		MainVindow = 1,
		Videowall = 2,
		AlarmVideowall = 3
	}
}
