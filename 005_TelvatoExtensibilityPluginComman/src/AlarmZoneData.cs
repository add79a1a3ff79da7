/*
 * Alarm zone record returned by ICommands getAlarmZonesByDeviceId and GetAlarmZone.
 */
using System;

namespace Telvato.Extensibility.PluginCommands
{
    public class AlarmZoneData
    {
        public Guid AlarmZoneId { get; set; }
        public Guid DeviceInterfaceId { get; set; }
        public string Name { get; set; }
        public string XmlData { get; set; }
    }
}
