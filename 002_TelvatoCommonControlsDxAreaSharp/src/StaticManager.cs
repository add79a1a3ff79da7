using System.Collections.Generic;

namespace Telvato.CommonControls.DxAreaSharp
{
    /// <summary>
    /// The registry of the map controls alive in the process: each registers when it is created and
    /// deregisters when it is disposed.
    /// </summary>
    public static class StaticManager
    {
        private static readonly List<dxArea> _dxAreas = new List<dxArea>();

        public static void RegisterDxArea(dxArea area)
        {
            lock (_dxAreas)
            {
                _dxAreas.Add(area);
            }
        }

        public static void DeregisterDxArea(dxArea area)
        {
            lock (_dxAreas)
            {
                _dxAreas.Remove(area);
            }
        }
    }
}
