using System.ServiceModel;


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="ITormeTixCommunicationService", CallbackContract=typeof(ITormeTixCommunicationServiceCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
public interface ITormeTixCommunicationService {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/Connect", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/ConnectResponse")]
    bool Connect();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/Connect", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/ConnectResponse")]
    System.Threading.Tasks.Task<bool> ConnectAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/Disconnect", IsOneWay=true, IsTerminating=true)]
    void Disconnect();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/Disconnect", IsOneWay=true, IsTerminating=true)]
    System.Threading.Tasks.Task DisconnectAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/Login", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/LoginResponse")]
    TormeTixServer.LoginResult Login(string username, string password);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/Login", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/LoginResponse")]
    System.Threading.Tasks.Task<TormeTixServer.LoginResult> LoginAsync(string username, string password);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/ValidateUser", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/ValidateUserResponse")]
    bool ValidateUser(string username, string password);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/ValidateUser", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/ValidateUserResponse")]
    System.Threading.Tasks.Task<bool> ValidateUserAsync(string username, string password);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetSensorsStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetSensorsStatusResponse")]
    TormeTixServer.AlarmSensorDataCollection GetSensorsStatus(TormeTixServer.IntCollection SensorsID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetSensorsStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetSensorsStatusResponse")]
    System.Threading.Tasks.Task<TormeTixServer.AlarmSensorDataCollection> GetSensorsStatusAsync(TormeTixServer.IntCollection SensorsID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/SetSensorStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/SetSensorStatusResponse")]
    void SetSensorStatus(int SensorID, int Status);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/SetSensorStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/SetSensorStatusResponse")]
    System.Threading.Tasks.Task SetSensorStatusAsync(int SensorID, int Status);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetZoneStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetZoneStatusResponse")]
    TormeTixServer.AlarmZoneDataCollection GetZoneStatus(TormeTixServer.GuidCollection ZonesID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetZoneStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetZoneStatusResponse")]
    System.Threading.Tasks.Task<TormeTixServer.AlarmZoneDataCollection> GetZoneStatusAsync(TormeTixServer.GuidCollection ZonesID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/SetZoneMode", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/SetZoneModeResponse")]
    void SetZoneMode(System.Guid ZoneID, int mode);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/SetZoneMode", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/SetZoneModeResponse")]
    System.Threading.Tasks.Task SetZoneModeAsync(System.Guid ZoneID, int mode);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetCamerasState", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetCamerasStateResponse")]
    TormeTixServer.CamerasStateCollection GetCamerasState(TormeTixServer.IntCollection CamsId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetCamerasState", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetCamerasStateResponse")]
    System.Threading.Tasks.Task<TormeTixServer.CamerasStateCollection> GetCamerasStateAsync(TormeTixServer.IntCollection CamsId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetDigitalOutputStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetDigitalOutputStatusResponse" +
        "")]
    TormeTixServer.OutputCmdDataCollection GetDigitalOutputStatus(TormeTixServer.IntCollection OutCmdID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetDigitalOutputStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetDigitalOutputStatusResponse" +
        "")]
    System.Threading.Tasks.Task<TormeTixServer.OutputCmdDataCollection> GetDigitalOutputStatusAsync(TormeTixServer.IntCollection OutCmdID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetAnalogSensorsState", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetAnalogSensorsStateResponse" +
        "")]
    TormeTixServer.AnalogSensorDataCollection GetAnalogSensorsState(TormeTixServer.IntCollection analogSensorID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetAnalogSensorsState", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetAnalogSensorsStateResponse" +
        "")]
    System.Threading.Tasks.Task<TormeTixServer.AnalogSensorDataCollection> GetAnalogSensorsStateAsync(TormeTixServer.IntCollection analogSensorID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/WriteAnalogSensorValue", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/WriteAnalogSensorValueRespo" +
        "nse")]
    void WriteAnalogSensorValue(int analogSensorId, double value);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/WriteAnalogSensorValue", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/WriteAnalogSensorValueRespo" +
        "nse")]
    System.Threading.Tasks.Task WriteAnalogSensorValueAsync(int analogSensorId, double value);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetDevicesConnectionStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetDevicesConnectionStatus" +
        "Response")]
    TormeTixServer.DeviceConnectionStatusDataCollection GetDevicesConnectionStatus(TormeTixServer.GuidCollection deviceIds);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetDevicesConnectionStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetDevicesConnectionStatus" +
        "Response")]
    System.Threading.Tasks.Task<TormeTixServer.DeviceConnectionStatusDataCollection> GetDevicesConnectionStatusAsync(TormeTixServer.GuidCollection deviceIds);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetAllDevicesConnectionStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetAllDevicesConnectionSt" +
        "atusResponse")]
    TormeTixServer.DeviceConnectionStatusDataCollection GetAllDevicesConnectionStatus();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetAllDevicesConnectionStatus", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetAllDevicesConnectionSt" +
        "atusResponse")]
    System.Threading.Tasks.Task<TormeTixServer.DeviceConnectionStatusDataCollection> GetAllDevicesConnectionStatusAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/RequestAlarmUpdate", IsOneWay=true)]
    void RequestAlarmUpdate();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/RequestAlarmUpdate", IsOneWay=true)]
    System.Threading.Tasks.Task RequestAlarmUpdateAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/RequestConfigurationChange" +
        "Event", IsOneWay=true)]
    void RequestConfigurationChangeEvent();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/RequestConfigurationChange" +
        "Event", IsOneWay=true)]
    System.Threading.Tasks.Task RequestConfigurationChangeEventAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/CheckConnection", IsOneWay=true)]
    void CheckConnection();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/CheckConnection", IsOneWay=true)]
    System.Threading.Tasks.Task CheckConnectionAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/UpdateCalendar", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/UpdateCalendarResponse")]
    void UpdateCalendar();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/UpdateCalendar", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/UpdateCalendarResponse")]
    System.Threading.Tasks.Task UpdateCalendarAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/UpdateZoneSchedules", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/UpdateZoneSchedulesResponse")]
    void UpdateZoneSchedules();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/UpdateZoneSchedules", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/UpdateZoneSchedulesResponse")]
    System.Threading.Tasks.Task UpdateZoneSchedulesAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/UpdateSensorSchedules", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/UpdateSensorSchedulesResponse" +
        "")]
    void UpdateSensorSchedules();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/UpdateSensorSchedules", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/UpdateSensorSchedulesResponse" +
        "")]
    System.Threading.Tasks.Task UpdateSensorSchedulesAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetServerTime", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetServerTimeResponse")]
    System.DateTime GetServerTime();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetServerTime", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetServerTimeResponse")]
    System.Threading.Tasks.Task<System.DateTime> GetServerTimeAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/SendOutputCmdCommand", IsOneWay=true)]
    void SendOutputCmdCommand(int OutputID, bool CmdValue);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/SendOutputCmdCommand", IsOneWay=true)]
    System.Threading.Tasks.Task SendOutputCmdCommandAsync(int OutputID, bool CmdValue);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/ResetAlarmPanelAlarm", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/ResetAlarmPanelAlarmResponse" +
        "")]
    void ResetAlarmPanelAlarm(System.Guid PanelID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/ResetAlarmPanelAlarm", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/ResetAlarmPanelAlarmResponse" +
        "")]
    System.Threading.Tasks.Task ResetAlarmPanelAlarmAsync(System.Guid PanelID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/SendDeviceCommand", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/SendDeviceCommandResponse")]
    string SendDeviceCommand(int driverID, string command, string xmlParameters);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/SendDeviceCommand", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/SendDeviceCommandResponse")]
    System.Threading.Tasks.Task<string> SendDeviceCommandAsync(int driverID, string command, string xmlParameters);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/ApplySystemConfig", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/ApplySystemConfigResponse")]
    void ApplySystemConfig();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/ApplySystemConfig", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/ApplySystemConfigResponse")]
    System.Threading.Tasks.Task ApplySystemConfigAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetSQLConnectionString", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetSQLConnectionStringRespo" +
        "nse")]
    string GetSQLConnectionString();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetSQLConnectionString", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetSQLConnectionStringRespo" +
        "nse")]
    System.Threading.Tasks.Task<string> GetSQLConnectionStringAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetSystemLicense", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetSystemLicenseResponse")]
    string GetSystemLicense();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetSystemLicense", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetSystemLicenseResponse")]
    System.Threading.Tasks.Task<string> GetSystemLicenseAsync();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetSystemFilesVersion", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetSystemFilesVersionRespon" +
        "se")]
    string GetSystemFilesVersion();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/GetSystemFilesVersion", ReplyAction="http://tempuri.org/ITormeTixCommunicationService/GetSystemFilesVersionRespon" +
        "se")]
    System.Threading.Tasks.Task<string> GetSystemFilesVersionAsync();
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public interface ITormeTixCommunicationServiceCallback {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/AlarmUpdate", IsOneWay=true)]
    void AlarmUpdate();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/SensorUpdate", IsOneWay=true)]
    void SensorUpdate(TormeTixServer.AlarmSensorDataCollection SensorsValue);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/ConfigurationChanged", IsOneWay=true)]
    void ConfigurationChanged();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/UpdateCameraStatus", IsOneWay=true)]
    void UpdateCameraStatus(TormeTixServer.CameraData CamLnkStatus);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/OutputUpdate", IsOneWay=true)]
    void OutputUpdate(TormeTixServer.OutputCmdDataCollection CmdStatus);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/AlarmZoneUpdate", IsOneWay=true)]
    void AlarmZoneUpdate(TormeTixServer.AlarmZoneDataCollection zonesStatus);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/AnalogSensorUpdate", IsOneWay=true)]
    void AnalogSensorUpdate(TormeTixServer.AnalogSensorDataCollection analogSensorsValue);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/ApplySystemConfigRequeste" +
        "d", IsOneWay=true)]
    void ApplySystemConfigRequested();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/ApplySystemConfigComplete" +
        "d", IsOneWay=true)]
    void ApplySystemConfigCompleted();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/DeviceNotification", IsOneWay=true)]
    void DeviceNotification(TormeTixServer.DeviceNotificationDataColletion deviceNotifications);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixCommunicationService/DeviceConnectionStatusUpd" +
        "ate", IsOneWay=true)]
    void DeviceConnectionStatusUpdate(TormeTixServer.DeviceConnectionStatusDataCollection deviceConnectionStatuses);
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="ITormeTixSnapshotCommunicationService")]
public interface ITormeTixSnapshotCommunicationService {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixSnapshotCommunicationService/GetSnapshot", ReplyAction="http://tempuri.org/ITormeTixSnapshotCommunicationService/GetSnapshotResponse")]
    System.IO.Stream GetSnapshot(System.Guid snapshotID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITormeTixSnapshotCommunicationService/GetSnapshot", ReplyAction="http://tempuri.org/ITormeTixSnapshotCommunicationService/GetSnapshotResponse")]
    System.Threading.Tasks.Task<System.IO.Stream> GetSnapshotAsync(System.Guid snapshotID);
}
