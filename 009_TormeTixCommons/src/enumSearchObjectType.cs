using System;

namespace TormeTix.Commons
{
	/// <summary>
	/// Enumeration of the searchable items contained in the database
	/// </summary>
	[Flags]
	public enum enumSearchObjectType
	{
		/// <summary>
		/// Each value is a single bit so kinds combine, e.g. Sensor|Camera is 5.
		/// </summary>
		None = 0,
		Sensor = 1,
		/// <summary>
		/// Combine with bitwise OR; None is 0 and matches no kind.
		/// </summary>
		Perimenter = 2,
		Camera = 4,
		Button = 8,
		Area = 16,
		MacroPoint = 32,
		MacroTrack = 64,
		SensorGroup = 128,
		Shapes = 256,
		Link = 512,
		Text = 1024
	}
}
