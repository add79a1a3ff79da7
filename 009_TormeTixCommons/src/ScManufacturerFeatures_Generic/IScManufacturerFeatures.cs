namespace ScManufacturerFeatures_Generic
{
	/// <summary>
	/// Exported by a manufacturer's ScMf*.dll; ManufacturerFeaturesManager.Mf hands out the first one
	/// found.
	/// </summary>
	public interface IScManufacturerFeatures
	{
	}
}
