// Stand-in for a manufacturer's features library written by others; the contract has no member
// that the host calls yet, so it only has to be found.
using System.ComponentModel.Composition;
using ScManufacturerFeatures_Generic;

namespace ScMfSample
{
    [Export(typeof(IScManufacturerFeatures))]
    public class SampleFeatures : IScManufacturerFeatures
    {
    }
}
