/*
 * Sensor record returned by ICommands getAlarmSensorsDataByDeviceId and GetSensor. Status strings
 * are filled in when requestStatus is passed to those calls.
 */
using System;

namespace Telvato.Extensibility.PluginCommands
{
    public class AlarmSensorData
    {
        public Guid IoDeviceInterfaceId { get; set; }
        /// <summary>
        /// Int key of the same type that GetSensor and SetSensorStatus take as sensorId.
        /// </summary>
        public int SensorId { get; set; }
        public string SensorText { get; set; }
        public string SensorNumber { get; set; }
        public string XmlData { get; set; }
        public string SensorStatus { get; set; }
        public string AlarmStatus { get; set; }
        public string ZoneName { get; set; }
        public string Building { get; set; }
        public Guid ZoneId { get; set; }
    }
}
