/*
 * Receives duplex service callbacks and hands each one, unchanged, to the TormeTixClient held in
 * Receiver, so this type only adapts the callback contract to the client. Receiver has to be
 * assigned before the channel delivers any callback, since every method dereferences it without a
 * check and a null Receiver would throw a NullReferenceException inside the callback.
 */
namespace TormeTixServer {
    /// <summary>
    /// With no synchronization context and multiple concurrency, callbacks run on pool threads and
    /// may overlap, so the Receiver methods must tolerate parallel calls and must not touch UI
    /// state directly.
    /// </summary>
    [System.ServiceModel.CallbackBehaviorAttribute(UseSynchronizationContext=false, ConcurrencyMode=System.ServiceModel.ConcurrencyMode.Multiple)]
    internal class TormeTixEventServiceCallback : ITormeTixCommunicationServiceCallback {
        
        /// <summary>
        /// Receiver of SCEvents
        /// </summary>
       internal TormeTixClient Receiver { get; set; }

        public void AlarmUpdate() {
            Receiver.AlarmUpdate();
        }
        
        public void AlarmZoneUpdate(AlarmZoneDataCollection zonesStatus) {
            this.Receiver.AlarmZoneUpdate(zonesStatus);
        }
        
        public void AnalogSensorUpdate(AnalogSensorDataCollection analogSensorsValue) {
            this.Receiver.AnalogSensorUpdate(analogSensorsValue);
        }
        
        public void ApplySystemConfigCompleted() {
            this.Receiver.ApplySystemConfigCompleted();
        }
        
        public void ApplySystemConfigRequested() {
            this.Receiver.ApplySystemConfigRequested();
        }
        
        public void ConfigurationChanged() {
            this.Receiver.ConfigurationChanged();
        }
        
        public void DeviceConnectionStatusUpdate(DeviceConnectionStatusDataCollection deviceConnectionStatuses) {
            Receiver.DeviceConnectionStatusUpdate(deviceConnectionStatuses);
        }
        
        /// <summary>
        /// The contract's DeviceNotification maps to the receiver's DeviceNotificationUpdate; the
        /// names differ, so renaming either side means updating this call too.
        /// </summary>
        public void DeviceNotification(DeviceNotificationDataColletion deviceNotifications) {
            Receiver.DeviceNotificationUpdate(deviceNotifications);
        }
        
        public void OutputUpdate(OutputCmdDataCollection CmdStatus) {
            this.Receiver.OutputUpdate(CmdStatus);
        }
        
        public void SensorUpdate(AlarmSensorDataCollection SensorsValue) {
            this.Receiver.SensorUpdate(SensorsValue);
        }
        
        public void UpdateCameraStatus(CameraData CamLnkStatus) {
            this.Receiver.UpdateCameraStatus(CamLnkStatus);
        }
    }
}
