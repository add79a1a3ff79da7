using System;
using System.Collections.Generic;

namespace Telvato.Extensibility.PluginCommands
{
    /// <summary>
    /// Calls a plugin makes into the host to read data and to ask for actions.
    /// </summary>
    public interface ICommands
    {
        /// <summary>
        /// Get all device interfaces of the specified device code.
        /// </summary>
        List<DeviceInterfaceData> getDeviceInterfaces(int deviceCode);
        /// <summary>
        /// Returns a list of AlarmSensorData objects that represents the sensors with is supporting the device code that matches to ioDeviceInterfaceId.
        /// </summary>
        List<AlarmSensorData> getAlarmSensorsDataByDeviceId(int deviceCode, Guid deviceId, bool requestStatus);
        List<AlarmZoneData> getAlarmZonesByDeviceId(int deviceCode, Guid deviceId);
        List<DigitalOutputData> getDigitalOutputsByDeviceId(int deviceCode, Guid IoDeviceInterfaceId);
        /// <summary>
        /// Get all linked VideoDeviceData to a specified AlarmSensorId
        /// </summary>
        List<VideoDeviceData> GetCamerasByAlarmSensor(int sensorId);
        /// <summary>
        /// Get all linked DigitalOutputData to a specified AlarmSensorId
        /// </summary>
        List<DigitalOutputData> GetDigitalOutputsByAlarmSensor(int sensorId);
        /// <summary>
        /// Get all linked DigitalOutputData to a specified AlarmZoneId
        /// </summary>
        List<DigitalOutputData> GetDigitalOutputsByAlarmZone(Guid alarmZoneID);
        /// <summary>
        /// Get camera by Id
        /// </summary>
        VideoDeviceData GetCamera(int cameraId);
        /// <summary>
        /// familyType tells the host whether the sensor id belongs to an alarm panel or an I/O
        /// device interface. Status is left out unless requestStatus is set.
        /// </summary>
        AlarmSensorData GetSensor(int sensorId, enumSensorPluginFamilyType familyType, bool requestStatus = false);
        DigitalOutputData GetDigitalOutput(int outputId, bool requestStatus = false);
        AlarmZoneData GetAlarmZone(Guid alarmZoneId);
        Dictionary<int, string> getAlarmSensorsXmlByPanelId(Guid AlarmPanelId);
        /// <summary>
        /// Sets the status of one sensor by id and returns an int result.
        /// </summary>
        int SetSensorStatus(int sensorId, int sensorStatus);
        /// <summary>
        /// Returns one status entry per zone for the zone ids given.
        /// </summary>
        List<ZoneStatusData> getZonesStatus(List<Guid> ZoneIds);
        /// <summary>
        /// Sends a command string with XML parameters to the device code and returns the reply as a
        /// string.
        /// </summary>
        string SendDeviceCommand(int deviceCode, string command, string xmlParameters);

        /// <summary>
        /// notes and xmlData default to empty strings, so callers can pass only the three
        /// parameters.
        /// </summary>
        void CreateEventLogEntry(int entryId, int pluginDeviceCode, string par1, string par2, string par3, string notes = "", string xmlData = "");
        /// <summary>
        /// Asks the host to create a zone under the panel and returns the new zone's id.
        /// </summary>
        Guid CreateAlarmZoneRequest(int deviceCode, string ZoneName, Guid AlarmPanelId, string XmlData, bool IsLogicalZone, bool Silent);
        void UpdateAlarmZoneRequest(Guid AlarmZoneId, string ZoneName, string XmlData, bool Silent);
        Guid GetAlarmPanelIdBySensorId(int AlarmSensorId);
        /// <summary>
        /// Get VideoDevice (camera) data by its id
        /// </summary>
        VideoDeviceData GetVideoDeviceDataByCameraID(int cameraId);
        void UpdateIoDeviceInterface(int deviceCode, string deviceName, Guid ioDeviceInterfaceId, string xmlData);
        string GetFolder(enumFolderType folderType);
        UserData GetCurrentUser();
        /// <summary>
        /// Get the panels (or in general, the plugin that can supports InputOutputDevice interface (SensorData)
        /// </summary>
        Dictionary<Guid,AlarmPanelDeviceConfig> GetAlarmPanelsList(int PluginId);
        /// <summary>
        /// Sensors and digital outputs are keyed by int id, while panels and zones are keyed by
        /// Guid.
        /// </summary>
        Dictionary<int, AlarmPanelDeviceConfig> GetAlarmSensorsList(int PluginId, Guid AlarmPanelId);
        Dictionary<Guid, AlarmPanelDeviceConfig> GetAlarmZoneList(int PluginId, Guid AlarmPanelId);
        Dictionary<int, AlarmPanelDeviceConfig> GetAlarmDigitalOutputList(int PluginId, Guid AlarmPanelId);
        Dictionary<int, AlarmPanelDeviceConfig> GetAnalogDevicesList(int PluginId, Guid AlarmPanelId);

    }
}
