namespace TormeTix.Commons
{
	/// <summary>
	/// Alarm Panel Alarm Status
	/// </summary>
	public enum enumAlarmStatus
	{
		/// <summary>
		/// Implicit numbering from 0 makes Unknown the default value.
		/// </summary>
		Unknown,
		Normal,
		Tamper,
		Alarm,
		Malfunction,
		OnButNotInTimeZone,
		OnButZoneNotActive,
		OutputActive,
		Missing,
		PowerFailure,
		Locked
	}
}
