[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class TormeTixCommunicationServiceClient : System.ServiceModel.DuplexClientBase<ITormeTixCommunicationService>, ITormeTixCommunicationService {
    
    public TormeTixCommunicationServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
            base(callbackInstance) {
    }
    
    public TormeTixCommunicationServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
            base(callbackInstance, endpointConfigurationName) {
    }
    
    public TormeTixCommunicationServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
            base(callbackInstance, endpointConfigurationName, remoteAddress) {
    }
    
    public TormeTixCommunicationServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(callbackInstance, endpointConfigurationName, remoteAddress) {
    }
    
    public TormeTixCommunicationServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(callbackInstance, binding, remoteAddress) {
    }
    
    public bool Connect() {
        return base.Channel.Connect();
    }
    
    public System.Threading.Tasks.Task<bool> ConnectAsync() {
        return base.Channel.ConnectAsync();
    }
    
    public void Disconnect() {
        base.Channel.Disconnect();
    }
    
    public System.Threading.Tasks.Task DisconnectAsync() {
        return base.Channel.DisconnectAsync();
    }
    
    public TormeTixServer.LoginResult Login(string username, string password) {
        return base.Channel.Login(username, password);
    }
    
    public System.Threading.Tasks.Task<TormeTixServer.LoginResult> LoginAsync(string username, string password) {
        return base.Channel.LoginAsync(username, password);
    }
    
    public bool ValidateUser(string username, string password) {
        return base.Channel.ValidateUser(username, password);
    }
    
    public System.Threading.Tasks.Task<bool> ValidateUserAsync(string username, string password) {
        return base.Channel.ValidateUserAsync(username, password);
    }
    
    public TormeTixServer.AlarmSensorDataCollection GetSensorsStatus(TormeTixServer.IntCollection SensorsID) {
        return base.Channel.GetSensorsStatus(SensorsID);
    }
    
    public System.Threading.Tasks.Task<TormeTixServer.AlarmSensorDataCollection> GetSensorsStatusAsync(TormeTixServer.IntCollection SensorsID) {
        return base.Channel.GetSensorsStatusAsync(SensorsID);
    }
    
    public void SetSensorStatus(int SensorID, int Status) {
        base.Channel.SetSensorStatus(SensorID, Status);
    }
    
    public System.Threading.Tasks.Task SetSensorStatusAsync(int SensorID, int Status) {
        return base.Channel.SetSensorStatusAsync(SensorID, Status);
    }
    
    public TormeTixServer.AlarmZoneDataCollection GetZoneStatus(TormeTixServer.GuidCollection ZonesID) {
        return base.Channel.GetZoneStatus(ZonesID);
    }
    
    public System.Threading.Tasks.Task<TormeTixServer.AlarmZoneDataCollection> GetZoneStatusAsync(TormeTixServer.GuidCollection ZonesID) {
        return base.Channel.GetZoneStatusAsync(ZonesID);
    }
    
    public void SetZoneMode(System.Guid ZoneID, int mode) {
        base.Channel.SetZoneMode(ZoneID, mode);
    }
    
    public System.Threading.Tasks.Task SetZoneModeAsync(System.Guid ZoneID, int mode) {
        return base.Channel.SetZoneModeAsync(ZoneID, mode);
    }
    
    public TormeTixServer.CamerasStateCollection GetCamerasState(TormeTixServer.IntCollection CamsId) {
        return base.Channel.GetCamerasState(CamsId);
    }
    
    public System.Threading.Tasks.Task<TormeTixServer.CamerasStateCollection> GetCamerasStateAsync(TormeTixServer.IntCollection CamsId) {
        return base.Channel.GetCamerasStateAsync(CamsId);
    }
    
    public TormeTixServer.OutputCmdDataCollection GetDigitalOutputStatus(TormeTixServer.IntCollection OutCmdID) {
        return base.Channel.GetDigitalOutputStatus(OutCmdID);
    }
    
    public System.Threading.Tasks.Task<TormeTixServer.OutputCmdDataCollection> GetDigitalOutputStatusAsync(TormeTixServer.IntCollection OutCmdID) {
        return base.Channel.GetDigitalOutputStatusAsync(OutCmdID);
    }
    
    public TormeTixServer.AnalogSensorDataCollection GetAnalogSensorsState(TormeTixServer.IntCollection analogSensorID) {
        return base.Channel.GetAnalogSensorsState(analogSensorID);
    }
    
    public System.Threading.Tasks.Task<TormeTixServer.AnalogSensorDataCollection> GetAnalogSensorsStateAsync(TormeTixServer.IntCollection analogSensorID) {
        return base.Channel.GetAnalogSensorsStateAsync(analogSensorID);
    }
    
    public void WriteAnalogSensorValue(int analogSensorId, double value) {
        base.Channel.WriteAnalogSensorValue(analogSensorId, value);
    }
    
    public System.Threading.Tasks.Task WriteAnalogSensorValueAsync(int analogSensorId, double value) {
        return base.Channel.WriteAnalogSensorValueAsync(analogSensorId, value);
    }
    
    public TormeTixServer.DeviceConnectionStatusDataCollection GetDevicesConnectionStatus(TormeTixServer.GuidCollection deviceIds) {
        return base.Channel.GetDevicesConnectionStatus(deviceIds);
    }
    
    public System.Threading.Tasks.Task<TormeTixServer.DeviceConnectionStatusDataCollection> GetDevicesConnectionStatusAsync(TormeTixServer.GuidCollection deviceIds) {
        return base.Channel.GetDevicesConnectionStatusAsync(deviceIds);
    }
    
    public TormeTixServer.DeviceConnectionStatusDataCollection GetAllDevicesConnectionStatus() {
        return base.Channel.GetAllDevicesConnectionStatus();
    }
    
    public System.Threading.Tasks.Task<TormeTixServer.DeviceConnectionStatusDataCollection> GetAllDevicesConnectionStatusAsync() {
        return base.Channel.GetAllDevicesConnectionStatusAsync();
    }
    
    public void RequestAlarmUpdate() {
        base.Channel.RequestAlarmUpdate();
    }
    
    public System.Threading.Tasks.Task RequestAlarmUpdateAsync() {
        return base.Channel.RequestAlarmUpdateAsync();
    }
    
    public void RequestConfigurationChangeEvent() {
        base.Channel.RequestConfigurationChangeEvent();
    }
    
    public System.Threading.Tasks.Task RequestConfigurationChangeEventAsync() {
        return base.Channel.RequestConfigurationChangeEventAsync();
    }
    
    public void CheckConnection() {
        base.Channel.CheckConnection();
    }
    
    public System.Threading.Tasks.Task CheckConnectionAsync() {
        return base.Channel.CheckConnectionAsync();
    }
    
    public void UpdateCalendar() {
        base.Channel.UpdateCalendar();
    }
    
    public System.Threading.Tasks.Task UpdateCalendarAsync() {
        return base.Channel.UpdateCalendarAsync();
    }
    
    public void UpdateZoneSchedules() {
        base.Channel.UpdateZoneSchedules();
    }
    
    public System.Threading.Tasks.Task UpdateZoneSchedulesAsync() {
        return base.Channel.UpdateZoneSchedulesAsync();
    }
    
    public void UpdateSensorSchedules() {
        base.Channel.UpdateSensorSchedules();
    }
    
    public System.Threading.Tasks.Task UpdateSensorSchedulesAsync() {
        return base.Channel.UpdateSensorSchedulesAsync();
    }
    
    public System.DateTime GetServerTime() {
        return base.Channel.GetServerTime();
    }
    
    public System.Threading.Tasks.Task<System.DateTime> GetServerTimeAsync() {
        return base.Channel.GetServerTimeAsync();
    }
    
    public void SendOutputCmdCommand(int OutputID, bool CmdValue) {
        base.Channel.SendOutputCmdCommand(OutputID, CmdValue);
    }
    
    public System.Threading.Tasks.Task SendOutputCmdCommandAsync(int OutputID, bool CmdValue) {
        return base.Channel.SendOutputCmdCommandAsync(OutputID, CmdValue);
    }
    
    public void ResetAlarmPanelAlarm(System.Guid PanelID) {
        base.Channel.ResetAlarmPanelAlarm(PanelID);
    }
    
    public System.Threading.Tasks.Task ResetAlarmPanelAlarmAsync(System.Guid PanelID) {
        return base.Channel.ResetAlarmPanelAlarmAsync(PanelID);
    }
    
    public string SendDeviceCommand(int driverID, string command, string xmlParameters) {
        return base.Channel.SendDeviceCommand(driverID, command, xmlParameters);
    }
    
    public System.Threading.Tasks.Task<string> SendDeviceCommandAsync(int driverID, string command, string xmlParameters) {
        return base.Channel.SendDeviceCommandAsync(driverID, command, xmlParameters);
    }
    
    public void ApplySystemConfig() {
        base.Channel.ApplySystemConfig();
    }
    
    public System.Threading.Tasks.Task ApplySystemConfigAsync() {
        return base.Channel.ApplySystemConfigAsync();
    }
    
    public string GetSQLConnectionString() {
        return base.Channel.GetSQLConnectionString();
    }
    
    public System.Threading.Tasks.Task<string> GetSQLConnectionStringAsync() {
        return base.Channel.GetSQLConnectionStringAsync();
    }
    
    public string GetSystemLicense() {
        return base.Channel.GetSystemLicense();
    }
    
    public System.Threading.Tasks.Task<string> GetSystemLicenseAsync() {
        return base.Channel.GetSystemLicenseAsync();
    }
    
    public string GetSystemFilesVersion() {
        return base.Channel.GetSystemFilesVersion();
    }
    
    public System.Threading.Tasks.Task<string> GetSystemFilesVersionAsync() {
        return base.Channel.GetSystemFilesVersionAsync();
    }
}
