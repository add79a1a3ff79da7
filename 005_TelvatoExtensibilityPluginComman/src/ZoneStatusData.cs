/*
 * Status entry for one zone Guid, returned in a list by ICommands.getZonesStatus.
 */
using System;

namespace Telvato.Extensibility.PluginCommands
{
    public class ZoneStatusData
    {
        public Guid ZoneID { get; set; }
        public int ZoneMode { get; set; }
        public bool ZoneStatus { get; set; }
        public int ZoneStatusEx { get; set; }
    }
}
