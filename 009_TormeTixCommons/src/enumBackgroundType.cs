/*
 * InvalidOrInvariant is -1, so Raster at 0 is the default value.
 */
namespace TormeTix.Commons
{
	public enum enumBackgroundType
	{
		InvalidOrInvariant = -1,
		Raster = 0,
		Dwg = 1,
		NoImage = 2
	}
}
