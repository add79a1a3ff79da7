namespace TormeTix.Commons
{
	/// <summary>
	/// Enumiration for the state of an area
	/// </summary>
	public enum enumAreaStatus
	{
		/// <summary>
		/// Unknown is -1, so a default of zero reads as Disarmed.
		/// </summary>
		Unknown = -1,
		Disarmed = 0,
		Armed = 1
	}
}
