namespace TormeTix.Commons
{
	/// <summary>
	/// It wounts the different modes in which the sensors may be set
	/// </summary>
	public enum enumSensorMode
	{
		/// <summary>
		/// Off is 0, so an unset mode reads as Off.
		/// </summary>
		Unknown = -1,
		Off = 0,
		On = 1,
		Maintenance = 2
	}
}
