using System.Collections.Generic;

namespace Telvato.Extensibility.Ui.PluginInterfaces
{
    /// <summary>
    /// Every zone mode map is keyed by an int mode id; a fresh instance has all maps empty and
    /// reports no ready support, so a caller can read it without null checks.
    /// </summary>
    public class AlarmZoneCaps
    {
        /// <summary>
        /// Contains all the supported options from a zone (panel)...
        /// </summary>
        public AlarmZoneCaps()
        {
            ZoneModesPartial = new Dictionary<int, string>();
            ZoneModesCustom = new Dictionary<int, string>();
            PartialZoneReadySupportedInfo = new Dictionary<int, bool>();
            // Default stays false until the panel reports support, even when
            // PartialZoneReadySupportedInfo gets entries.
            ZoneReadySupported = false;                
        }

        /// <summary>
        /// contains the name of every partial mode. Partial modes could be for example  A, B and C
        /// </summary>
        public Dictionary<int, string> ZoneModesPartial { get; set; }
        /// <summary>
        /// contains the names of every custom mode
        /// </summary>
        public Dictionary<int, string> ZoneModesCustom { get; set; }

        /// <summary>
        /// This list contains all partial modes and if they do have "not ready" options  
        /// </summary>
        public Dictionary<int, bool> PartialZoneReadySupportedInfo { get; set; }
        /// <summary>
        /// true=panel supports "not ready" in general (some partial zones could be excluded from not-ready-status)
        /// </summary>
        public bool ZoneReadySupported { get; set; }
    }
}
