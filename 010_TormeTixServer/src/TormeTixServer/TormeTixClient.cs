/*
 * Wraps a duplex service proxy so that callers can make server requests and get server-pushed
 * updates back as .NET events. Connect builds a transport-secured TCP binding and an endpoint,
 * then opens the proxy with a callback object that holds a reference back to this instance. The
 * public update methods either set an auto-reset signal or append data to a per-kind buffer under
 * that buffer's lock. A private dispatcher thread, started by InitClient and stopped by Close,
 * polls those signals and buffers about every 50 ms and raises the matching events on its own
 * thread. Every request wrapper locks the proxy, and on any exception it aborts the proxy and
 * raises ConnectionErrorEvent synchronously on the caller's thread.
 */
namespace TormeTixServer
{
    using log4net;
    using System;
    using System.IdentityModel.Selectors;
    using System.Linq;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Security;
    using System.Threading;
    using SCClient;
    using System.Collections.Generic;

    /// <summary>
    /// One instance owns at most one proxy in SCClient and at most one dispatcher thread. Server
    /// calls and dispatched events are independent: Connect does not start the dispatcher, and
    /// Disconnect does not stop it, so events flow only between InitClient and Close.
    /// </summary>
    public class TormeTixClient
    {
        /// <summary>
        /// The four parameterless events are raised by the dispatcher thread when the matching
        /// signal was set. Several signals set within one polling interval collapse into a single
        /// raise.
        /// </summary>
        public event TormeTixGenericEventHandler AlarmUpdateEvent;
        public event TormeTixGenericEventHandler ConfigUpdateEvent;
        public event TormeTixGenericEventHandler ApplySystemConfigRequestedEvent;
        public event TormeTixGenericEventHandler ApplySystemConfigCompletedEvent;
        /// <summary>
        /// The list-carrying events deliver everything buffered since the previous dispatcher tick
        /// as one list, raised on the dispatcher thread rather than on the thread that supplied the
        /// data.
        /// </summary>
        public event AlarmStatusUpdateEventHandler AlarmStatusUpdateEvent;
        public event CameraLinkUpdateEventHandler CameraLinkUpdateEvent;
        public event OutputCommandUpdateEventHandler OutputCommandUpdateEvent;
        public event AlarmZoneUpdateEventHandler AlarmZoneUpdateEvent;
        public event AnalogValueUpdateEventHandler AnalogValueUpdateEvent;
        public event DeviceNotificationEventHandler DeviceNotificationEvent;
        /// <summary>
        /// Unlike the others, this event is raised directly on the thread whose server call failed,
        /// after (or, in RequestAlarmUpdate, before) the proxy has been aborted. An exception
        /// thrown by a handler propagates out of the wrapper that raised it.
        /// </summary>
        public event ConnectionErrorEventHandler ConnectionErrorEvent;
        public event DeviceConnectionStatusUpdateEventHandler DeviceConnectionStatusUpdateEvent;

        private static ILog Logger = LogManager.GetLogger(typeof(TormeTixClient));
        /// <summary>
        /// Null when not connected, and after Abort, after a successful Close or Disconnect, or
        /// after a failed Connect. Every wrapper checks it for null first and returns a default
        /// when it is null.
        /// </summary>
        private TormeTixCommunicationServiceClient SCClient;
        /// <summary>
        /// Created anew on each Connect, and given this instance as its Receiver before the proxy
        /// is built.
        /// </summary>
        private TormeTixEventServiceCallback serviceCallback;

        public delegate void AlarmStatusUpdateEventHandler(TormeTixClient sender, List<AlarmSensorData> e);

        public delegate void AlarmZoneUpdateEventHandler(TormeTixClient sender, List<AlarmZoneData> e);

        public delegate void AnalogValueUpdateEventHandler(TormeTixClient sender, List<AnalogSensorData> e);

        public delegate void CameraLinkUpdateEventHandler(TormeTixClient sender, List<CameraData> e);

        public delegate void ConnectionErrorEventHandler(TormeTixClient sender, Exception ex);

        public delegate void DeviceConnectionStatusUpdateEventHandler(TormeTixClient sender, List<DeviceConnectionStatusData> e);

        public delegate void DeviceNotificationEventHandler(TormeTixClient sender, List<DeviceNotificationData> e);

        public delegate void OutputCommandUpdateEventHandler(TormeTixClient sender, List<OutputCommandData> e);

        public delegate void TormeTixGenericEventHandler(TormeTixClient sender);

        /// <summary>
        /// Producer buffers, each shared between the update method that fills it and the dispatcher
        /// thread that drains it. Each buffer is used as its own lock object, so the buffers never
        /// block one another.
        /// </summary>
        private AlarmZoneDataCollection _alarmZoneDataBuffer = new AlarmZoneDataCollection();
        private OutputCmdDataCollection _outputCmdDataBuffer = new OutputCmdDataCollection();
        private AlarmSensorDataCollection _alarmSensorDataBuffer = new AlarmSensorDataCollection();
        private CamerasStateCollection _cameraDataBuffer = new CamerasStateCollection();
        private AnalogSensorDataCollection _analogSensorDataBuffer = new AnalogSensorDataCollection();
        private DeviceConnectionStatusDataCollection _deviceConnectionStatusDataBuffer = new DeviceConnectionStatusDataCollection();
        private DeviceNotificationDataColletion _deviceNotificationDataBuffer = new DeviceNotificationDataColletion();

        /// <summary>
        /// Auto-reset signals: Set by the notification methods, consumed by the dispatcher's
        /// WaitOne(0), which tests and resets in one step. For example, AlarmUpdate called three
        /// times between two ticks leads to a single AlarmUpdateEvent raise.
        /// </summary>
        private AutoResetEvent _hConfigurationChangedEvent = new AutoResetEvent(false);
        private AutoResetEvent _hAlarmUpdateEvent = new AutoResetEvent(false);
        private AutoResetEvent _hApplySystemConfigCompletedEvent = new AutoResetEvent(false);
        private AutoResetEvent _hApplySystemConfigRequestedEvent = new AutoResetEvent(false);

        /// <summary>
        /// Free-form caller data, never read by this class.
        /// </summary>
        public object Tag { get; set; }

        public void Connect(string ServerAddress)
        {
            // The proxy needs MaxBufferSize equal to MaxReceivedMessageSize in buffered transfer
            // mode, which is why both are set to Int32.MaxValue together; change them as a pair.
            NetTcpBinding binding = new NetTcpBinding();

            // Transport mode with no client credential means the channel is encrypted and signed
            // at the TCP layer while the client presents no certificate or Windows identity there.
            // Only the service side is authenticated, by its certificate.
            binding.Security.Mode = SecurityMode.Transport;
            binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
            binding.Security.Transport.ProtectionLevel = ProtectionLevel.EncryptAndSign;
            binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            binding.MaxBufferSize = Int32.MaxValue;
            // Each of the four channel timeouts is two minutes. Every wrapper below holds the
            // SCClient lock for as long as its call runs, so a hung call can block the other
            // wrappers for up to the send timeout.
            binding.ReceiveTimeout = TimeSpan.FromMinutes(2);
            binding.SendTimeout = TimeSpan.FromMinutes(2);
            binding.CloseTimeout = TimeSpan.FromMinutes(2);
            binding.OpenTimeout = TimeSpan.FromMinutes(2);

            // The callback object must exist before the InstanceContext is built, because the
            // duplex proxy takes that context in its constructor.
            serviceCallback = new TormeTixEventServiceCallback();
            serviceCallback.Receiver = this;

            InstanceContext context = new InstanceContext(serviceCallback);

            // Only the text before the first colon is kept as the host, and the text after it as
            // the port. Any text after a second colon is dropped.
            string[] splittedServerAddress = ServerAddress.Split(':');
            int serverPort = 0;

            // When the port text is missing, is not a number, or is "0", serverPort stays 0. For
            // example, "srv" and "srv:abc" both resolve to port 50001, while "srv:6000" keeps
            // 6000.
            if (splittedServerAddress.Length > 1)
                int.TryParse(splittedServerAddress[1], out serverPort);

            if (serverPort == 0)
            {
                serverPort = 50001;
            }

            // The caller's argument is replaced by the normalised "host:port" form, which is then
            // used in both the header and the endpoint URI below.
            ServerAddress = splittedServerAddress[0] + ":" + serverPort.ToString();

            // This header is attached to every message sent through the endpoint and carries the
            // full endpoint URI that the client targets.
            AddressHeader ClientHeader = AddressHeader.CreateAddressHeader("Telvato TormeTix", "net.tcp://" + ServerAddress + "/TormeTixServer", 1);
            AddressHeader[] customHeaders = new AddressHeader[] { ClientHeader };
            // WCF compares this expected DNS identity with the name in the service certificate
            // during the transport handshake, so the server's certificate must carry the same name
            // or the connection fails.
            EndpointIdentity identity = EndpointIdentity.CreateDnsIdentity("Telvato TormeTix");

            // The endpoint URI is built the same way as the header value, so the two always agree
            // on host, port and path.
            SCClient = new TormeTixCommunicationServiceClient(context, binding, new EndpointAddress(new Uri("net.tcp://" + ServerAddress + "/TormeTixServer"), identity, customHeaders));
            // These two settings stop the credential system from showing any interactive prompt or
            // falling back to NTLM when the connection is set up.
            SCClient.ClientCredentials.SupportInteractive = false;
            SCClient.ClientCredentials.Windows.AllowNtlm = false;
            // Server certificate acceptance is delegated entirely to MyX509CertificateValidator
            // instead of the default chain checks, so its logic alone decides whether the
            // handshake succeeds.
            SCClient.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.Custom;
            SCClient.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = new MyX509CertificateValidator();

            try
            {
                // On failure the channel is aborted and SCClient is set back to null, so every later
                // call becomes a no-op that returns its default, and the exception is rethrown to the
                // caller.
                SCClient.Connect();
            }
            catch (Exception e)
            {
                Logger.Error("Connection error:", e);
                Abort();
                SCClient = null;
                throw e;
            }
        }

        /// <summary>
        /// Called to tell the client that the configuration changed. It only sets a signal, so it
        /// returns immediately, and ConfigUpdateEvent is raised later on the dispatcher thread.
        /// </summary>
        public void ConfigurationChanged()
        {
            try
            {
                if (_hConfigurationChangedEvent != null)
                {
                    _hConfigurationChangedEvent.Set();
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on AlarmUpdate callback", e);
            }
        }

        /// <summary>
        /// Signal-only counterpart for alarm updates. Repeated calls before the next dispatcher
        /// tick collapse into one AlarmUpdateEvent.
        /// </summary>
        public void AlarmUpdate()
        {
            try
            {
                if (_hAlarmUpdateEvent != null)
                {
                    _hAlarmUpdateEvent.Set();
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on AlarmUpdate callback", e);
            }
        }

        /// <summary>
        /// Appends a batch of sensor values to the buffer and returns without raising anything. A
        /// null batch is ignored. Values are not merged, so if the same sensor appears in two
        /// batches before a tick, both entries reach the handler in one list.
        /// </summary>
        public void SensorUpdate(AlarmSensorDataCollection SensorsValue)
        {
            try
            {
                if (SensorsValue != null)
                {
                    // The lock pairs with the dispatcher's copy-and-clear on the same buffer, so a
                    // batch is either fully in the next delivered list or fully in a later one.
                    lock (_alarmSensorDataBuffer)
                    {
                        _alarmSensorDataBuffer.AddRange(SensorsValue);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on SensorUpdate callback", e);
            }
        }

        /// <summary>
        /// Same buffering pattern as SensorUpdate, for output command states; a null batch is
        /// ignored.
        /// </summary>
        public void OutputUpdate(OutputCmdDataCollection CmdStatus)
        {
            try
            {
                if (CmdStatus != null)
                {
                    lock (_outputCmdDataBuffer)
                    {
                        _outputCmdDataBuffer.AddRange(CmdStatus);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on OutputUpdate callback", e);
            }
        }

        /// <summary>
        /// Same buffering pattern, for zone states, which are delivered through
        /// AlarmZoneUpdateEvent.
        /// </summary>
        public void AlarmZoneUpdate(AlarmZoneDataCollection zonesStatus)
        {
            try
            {
                if (zonesStatus != null)
                {
                    lock (_alarmZoneDataBuffer)
                    {
                        _alarmZoneDataBuffer.AddRange(zonesStatus);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on AlarmZoneUpdate callback", e);
            }
        }

        /// <summary>
        /// Same buffering pattern, for device notifications, which are delivered through
        /// DeviceNotificationEvent.
        /// </summary>
        public void DeviceNotificationUpdate(DeviceNotificationDataColletion deviceNotifications)
        {
            try
            {
                if (deviceNotifications != null)
                {
                    lock (_deviceNotificationDataBuffer)
                    {
                        _deviceNotificationDataBuffer.AddRange(deviceNotifications);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on DeviceNotificationUpdate callback", e);
            }
        }

        /// <summary>
        /// Same buffering pattern, for analog sensor readings, which are delivered through
        /// AnalogValueUpdateEvent.
        /// </summary>
        public void AnalogSensorUpdate(AnalogSensorDataCollection analogSensorsStatus)
        {
            try
            {
                if (analogSensorsStatus != null)
                {
                    lock (_analogSensorDataBuffer)
                    {
                        _analogSensorDataBuffer.AddRange(analogSensorsStatus);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on AnalogSensorUpdate callback", e);
            }
        }

        /// <summary>
        /// Same buffering pattern, for device connection states, which are delivered through
        /// DeviceConnectionStatusUpdateEvent.
        /// </summary>
        public void DeviceConnectionStatusUpdate(DeviceConnectionStatusDataCollection deviceConnectionStatus)
        {
            try
            {
                if (deviceConnectionStatus != null)
                {
                    lock (_deviceConnectionStatusDataBuffer)
                    {
                        _deviceConnectionStatusDataBuffer.AddRange(deviceConnectionStatus);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on AnalogSensorUpdate callback", e);
            }
        }

        /// <summary>
        /// Tells the server the session is ending, then closes the channel. If Disconnect throws,
        /// the channel is aborted and the exception propagates. If Close throws, it is logged and
        /// the channel is aborted. Unlike Close(), this method does not stop the dispatcher.
        /// </summary>
        public void Disconnect()
        {
            // When SCClient is null, the method does nothing. Once the server-side Disconnect
            // fails, Abort nulls SCClient and the rethrow skips the Close step, so the caller sees
            // the original exception.
            if (SCClient != null)
            {
                try
                {
                    SCClient.Disconnect();
                }
                catch
                {
                    Abort();
                    throw;
                }

                try
                {
                    // SCClient is cleared only after Close succeeds. On failure, Abort clears it
                    // instead, so either way the instance ends up disconnected.
                    SCClient.Close();
                    SCClient = null;
                }
                catch (Exception exc)
                {
                    Logger.Warn("Error on closing client: ", exc);
                    Abort();
                }
            }
        }

        /// <summary>
        /// Returns LoginResult.SystemError both when no proxy is connected and when the call
        /// throws, so callers cannot tell those two cases apart from a server-reported system
        /// error.
        /// </summary>
        public LoginResult LoginUser(string username, string password)
        {
            try
            {
                if (SCClient != null)
                {
                    // Locking on the proxy serialises all wrapper calls made through this one
                    // channel from different threads. Abort takes the same lock, so it waits for
                    // any call already in progress.
                    lock (SCClient)
                    {
                        return (SCClient.Login(username, password));
                    }
                }
                return LoginResult.SystemError;
            }
            catch (Exception e)
            {
                // Any exception, including a server fault, aborts the whole channel. After that,
                // every wrapper returns its default until Connect is called again.
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                return LoginResult.SystemError;
            }
        }

        /// <summary>
        /// Returns false when not connected or on any failure, the same value as a rejected user,
        /// so a false result does not prove the credentials were wrong.
        /// </summary>
        public bool ValidateUser(string username, string password)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.ValidateUser(username, password);
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                return false;
            }
        }

        /// <summary>
        /// Passes the ID list to the server and returns its collection. A null result means either
        /// not connected or a failure, which has already been logged, has aborted the proxy and has
        /// been reported through ConnectionErrorEvent.
        /// </summary>
        public AlarmSensorDataCollection GetSensorsStatus(IntCollection SensorsID)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetSensorsStatus(SensorsID);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetSensorsStatus: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                return null;
            }
        }

        /// <summary>
        /// Same null-on-failure pattern as GetSensorsStatus, for analog sensors.
        /// </summary>
        public AnalogSensorDataCollection GetAnalogSensorsState(IntCollection analogSensorsID)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetAnalogSensorsState(analogSensorsID);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetAnalogSensorsState: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                return null;
            }
        }

        /// <summary>
        /// Fire-and-forget write with no result. When no proxy is connected the value is silently
        /// not sent, and failures are visible only through the log and ConnectionErrorEvent.
        /// </summary>
        public void WriteAnalogValue(int analogDeviceId, double analogValue)
        {
            try
            {
                if (SCClient != null)
                {
                    SCClient.WriteAnalogSensorValue(analogDeviceId, analogValue);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on WriteAnalogValue: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Same null-on-failure pattern, returning digital output states.
        /// </summary>
        public OutputCmdDataCollection GetOutputsStatus(IntCollection OutputsID)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetDigitalOutputStatus(OutputsID);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetOutputsStatus: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                return null;
            }
        }

        /// <summary>
        /// Same null-on-failure pattern, returning camera states.
        /// </summary>
        public CamerasStateCollection GetCamStatus(IntCollection CamsId)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetCamerasState(CamsId);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetCamStatus: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                return null;
            }
        }

        /// <summary>
        /// Zones are identified by Guid here, unlike the int IDs used for sensors, outputs and
        /// cameras.
        /// </summary>
        public AlarmZoneDataCollection GetZoneStatus(GuidCollection ZonesID)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetZoneStatus(ZonesID);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetZoneStatus: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                return null;
            }
        }

        public void SetZoneMode(Guid zoneID, int zoneMode)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        SCClient.SetZoneMode(zoneID, zoneMode);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on SetZoneMode: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Same null-on-failure pattern as the other getters, for the given device Guids.
        /// GetAllDevicesConnectionStatus below asks for every device instead.
        /// </summary>
        public DeviceConnectionStatusDataCollection GetDevicesConnectionStatus(GuidCollection devicesID)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetDevicesConnectionStatus(devicesID);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetDevicesConnectionStatus: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                return null;
            }
        }

        public DeviceConnectionStatusDataCollection GetAllDevicesConnectionStatus()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetAllDevicesConnectionStatus();
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetAllDevicesConnectionStatus: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                return null;
            }
        }

        /// <summary>
        /// Asks the server to push an alarm update; any resulting data would arrive later through
        /// the update methods and the dispatcher rather than as a return value.
        /// </summary>
        public void RequestAlarmUpdate()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        SCClient.RequestAlarmUpdate();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on RequestAlarmUpdate: ", e);

                // Here the error event is raised before Abort, so handlers run while SCClient is
                // still assigned and ValidateUser or other calls from the handler would still
                // reach the old proxy.
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }

                Abort();
            }
        }

        /// <summary>
        /// Each of these one-way request wrappers returns nothing; a dropped request (no proxy) and
        /// a successful one look the same to the caller.
        /// </summary>
        public void UpdateCalendar()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        SCClient.UpdateCalendar();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on UpdateCalendar: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        public void UpdateZoneSchedules()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        SCClient.UpdateZoneSchedules();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on UpdateCalendar: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        public void UpdateSensorSchedules()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        SCClient.UpdateSensorSchedules();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on UpdateCalendar: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Triggers the server-side apply. Its progress is reported back separately through
        /// ApplySystemConfigRequested and ApplySystemConfigCompleted, which the dispatcher turns
        /// into events.
        /// </summary>
        public void ApplySystemConfig()
        {
            try
            {
                 if (SCClient != null)
                {
                     lock (SCClient)
                    {
                         SCClient.ApplySystemConfig();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on ApplySystemConfig: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Sends the requested boolean state for one output. The resulting output state, if any,
        /// comes back through OutputUpdate and OutputCommandUpdateEvent.
        /// </summary>
        public void DoOutputCommand(int OutputID, bool value)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        SCClient.SendOutputCmdCommand(OutputID, value);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on SendOutputCmdCommand: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Central failure path used by every wrapper. It is idempotent, since a second call finds
        /// SCClient null and does nothing.
        /// </summary>
        public void Abort()
        {
            if (SCClient != null)
            {

                // Taking the proxy lock makes Abort wait until any wrapper call in progress has
                // returned or thrown before the channel is torn down.
                lock (SCClient)
                {
                    try
                    {
                        SCClient.Abort();
                    }
                    catch (Exception exc)
                    {
                        Logger.Error("Error on closing client: ", exc);
                    }
                }

                // Cleared outside the lock, after the lock on the old proxy has been released.
                // From here on, wrappers take their not-connected branch.
                SCClient = null;
            }
        }

        /// <summary>
        /// Full shutdown: closes the proxy gracefully, falling back to Abort if Close throws, then
        /// stops the dispatcher. Unlike Disconnect, it does not send the server-side Disconnect
        /// call first.
        /// </summary>
        public void Close()
        {
            if (SCClient != null)
            {
                try
                {
                    SCClient.Close();
                    SCClient = null;
                }
                catch (Exception exc)
                {
                    Logger.Warn("Error on closing client: ", exc);
                    Abort();
                }
            }
            // Blocks until the dispatcher thread has finished its current tick. Close must
            // therefore not be called from inside one of the dispatched event handlers, because
            // the join would then wait on the calling thread itself.
            StopDispatcher();

            Logger.Info("TormeTixClient closed");
        }

        /// <summary>
        /// Starts event delivery. It is independent of Connect and can be called before or after
        /// it; a second call is a no-op while the dispatcher is running.
        /// </summary>
        public void InitClient()
        {
            Logger.Info("Starting TormeTixClient dispatcher");
            StartDispatcher();
        }

        /// <summary>
        /// Returns the server's value when connected. Otherwise, or on failure after logging and
        /// aborting, control falls through to the empty-string return at the end.
        /// </summary>
        public string GetSQLConnectionString()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetSQLConnectionString();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetSQLConnectionString: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }

            return "";
        }

        public void SetSensorStatus(int SensorID, int Status)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        SCClient.SetSensorStatus(SensorID, Status);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on SetSensorStatus: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Same fall-through pattern as GetSQLConnectionString, returning an empty string when not
        /// connected or on failure.
        /// </summary>
        public string GetSystemLicense()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetSystemLicense();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetSystemLicense: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }

            return "";
        }

        /// <summary>
        /// When not connected or on failure, this returns the local clock instead, so the caller
        /// cannot tell a server time from a local fallback.
        /// </summary>
        public DateTime GetServerTime()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetServerTime();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetServerTime: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }

            return DateTime.Now;
        }

        /// <summary>
        /// Makes a round trip just to detect a broken channel. Its only visible effect on failure
        /// is the abort and ConnectionErrorEvent.
        /// </summary>
        public void CheckConnection()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        SCClient.CheckConnection();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on CheckConnection: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty string, when not connected or on failure, unlike the two
        /// string getters above.
        /// </summary>
        public string GetSystemFileVersion()
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.GetSystemFilesVersion();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on GetSystemFileVersion: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
            return null;
        }

        public void ResetAlarmPanelAlarms(Guid PanelID)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        SCClient.ResetAlarmPanelAlarm(PanelID);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on ResetAlarmPanelAlarm: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }
        }

        /// <summary>
        /// The command name and parameter text are forwarded unchanged with the driver ID, and the
        /// server's reply string is returned as is. A null result means not connected or failed.
        /// </summary>
        public string SendDeviceCommand(int driverID, string command, string xmlParameters)
        {
            try
            {
                if (SCClient != null)
                {
                    lock (SCClient)
                    {
                        return SCClient.SendDeviceCommand(driverID, command, xmlParameters);
                    }
                }

            }
            catch (Exception e)
            {
                Logger.Error("Exception on SendDeviceCommand: ", e);
                Abort();
                if (ConnectionErrorEvent != null)
                {
                    ConnectionErrorEvent(this, e);
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the other producers, this method adds a single item rather than a batch; a null
        /// item is ignored.
        /// </summary>
        public void UpdateCameraStatus(CameraData CamStatus)
        {
            try
            {
                if (CamStatus != null)
                {
                    lock (_cameraDataBuffer)
                    {
                        _cameraDataBuffer.Add(CamStatus);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on UpdateCameraStatus callback", e);
            }
        }

        /// <summary>
        /// Signal-only. Several completions between ticks collapse into one
        /// ApplySystemConfigCompletedEvent.
        /// </summary>
        public void ApplySystemConfigCompleted()
        {
            try
            {
                if (_hApplySystemConfigCompletedEvent != null)
                {
                    _hApplySystemConfigCompletedEvent.Set();
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on ApplySystemConfigCompleted callback", e);
            }
        }

        /// <summary>
        /// Signal-only. Several requests between ticks collapse into one
        /// ApplySystemConfigRequestedEvent.
        /// </summary>
        public void ApplySystemConfigRequested()
        {
            try
            {
                if (_hApplySystemConfigRequestedEvent != null)
                {
                    _hApplySystemConfigRequestedEvent.Set();
                }
            }
            catch (Exception e)
            {
                Logger.Error("Exception on ApplySystemConfigRequested callback", e);
            }
        }

        /// <summary>
        /// Non-null exactly while a dispatcher is running. StartDispatcher and StopDispatcher use
        /// it as their guard, and the close signal is created and disposed with it.
        /// </summary>
        private Thread _hDispatcherThread;
        private AutoResetEvent _closeDispatcherEvent;

        /// <summary>
        /// Only the first call starts a thread. A new close signal is created each time, so a stop
        /// followed by a start works.
        /// </summary>
        private void StartDispatcher()
        {
            if (_hDispatcherThread == null)
            {
                _closeDispatcherEvent = new AutoResetEvent(false);
                _hDispatcherThread = new Thread(DispatcherThread);
                _hDispatcherThread.Start();
            }
        }

        /// <summary>
        /// Signals the loop, waits for it to exit, then disposes and clears both fields so that
        /// StartDispatcher can create fresh ones.
        /// </summary>
        private void StopDispatcher()
        {
            if (_hDispatcherThread != null)
            {
                _closeDispatcherEvent.Set();
                _hDispatcherThread.Join();
                _closeDispatcherEvent.Close();
                _hDispatcherThread = null;
                _closeDispatcherEvent = null;
            }
        }

        /// <summary>
        /// Each tick runs a fixed sequence: the four signals first (alarm, apply requested, apply
        /// completed, configuration), then the seven buffers. Every step has its own try/catch, so
        /// a throwing handler is logged and the remaining steps still run in that tick.
        /// </summary>
        private void DispatcherThread()
        {
            // These locals are reset to null at the start of each step, so a list from an earlier
            // tick is never raised again when its buffer is empty.
            List<AlarmZoneData> zonesStatus = null;
            List<OutputCommandData> outputCmdStatus = null;
            List<AlarmSensorData> alarmSensorStatus = null;
            List<CameraData> camStatus = null;
            List<AnalogSensorData> analogSensorStatus = null;
            List<DeviceNotificationData> deviceNotifications = null;
            List<DeviceConnectionStatusData> deviceConnectionStatus = null;

            Logger.Info("Dispatcher thread started");
            // WaitOne(50) acts both as the polling delay and as the stop check: it returns false
            // after about 50 ms with no stop request and true as soon as StopDispatcher sets the
            // signal.
            while (!_closeDispatcherEvent.WaitOne(50))
            {
                try
                {
                    // WaitOne is evaluated first, so a pending signal is consumed even when no
                    // handler is subscribed, and it is then lost rather than kept for a later
                    // subscriber.
                    if (_hAlarmUpdateEvent.WaitOne(0) && AlarmUpdateEvent != null)
                    {
                        AlarmUpdateEvent(this);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [AlarmUpdateEvent]: ", f);
                }

                try
                {
                    if (_hApplySystemConfigRequestedEvent.WaitOne(0) && ApplySystemConfigRequestedEvent != null)
                    {
                        ApplySystemConfigRequestedEvent(this);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [ApplySystemConfigRequestedEvent]: ", f);
                }

                try
                {
                    if (_hApplySystemConfigCompletedEvent.WaitOne(0) && ApplySystemConfigCompletedEvent != null)
                    {
                        ApplySystemConfigCompletedEvent(this);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [ApplySystemConfigCompletedEvent]: ", f);
                }


                try
                {
                    if (_hConfigurationChangedEvent.WaitOne(0) && ConfigUpdateEvent != null)
                    {
                        ConfigUpdateEvent(this);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [ConfigUpdateEvent]: ", f);
                }

                // Drain pattern used for all seven buffers: copy and clear under the buffer's
                // lock, then raise the event outside the lock, so producers are never blocked
                // while a handler runs.
                try
                {
                    zonesStatus = null;
                    lock (_alarmZoneDataBuffer)
                    {
                        // The Count check means an empty buffer yields null and no event. Handlers
                        // therefore never receive an empty list.
                        if (_alarmZoneDataBuffer.Count > 0)
                        {
                            zonesStatus = _alarmZoneDataBuffer.ToList<AlarmZoneData>();
                            // The buffer is cleared even when no handler is subscribed, so data
                            // that arrives while nobody listens is discarded at the next tick.
                            _alarmZoneDataBuffer.Clear();
                        }
                    }

                    // Handlers receive a fresh list that they own. Changes they make to it do not
                    // affect the buffer, which may already be filling again.
                    if (zonesStatus != null && AlarmZoneUpdateEvent != null)
                    {
                        AlarmZoneUpdateEvent(this, zonesStatus);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [AlarmZoneStatusUpdate]: ", f);
                }

                try
                {
                    outputCmdStatus = null;
                    lock (_outputCmdDataBuffer)
                    {
                        if (_outputCmdDataBuffer.Count > 0)
                        {
                            outputCmdStatus = _outputCmdDataBuffer.ToList<OutputCommandData>();
                            _outputCmdDataBuffer.Clear();
                        }
                    }

                    if (outputCmdStatus != null && OutputCommandUpdateEvent != null)
                    {
                        OutputCommandUpdateEvent(this, outputCmdStatus);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [OutputCommandStatusUpdate]: ", f);
                }

                try
                {
                    alarmSensorStatus = null;
                    lock (_alarmSensorDataBuffer)
                    {
                        if (_alarmSensorDataBuffer.Count > 0)
                        {
                            alarmSensorStatus = _alarmSensorDataBuffer.ToList<AlarmSensorData>();
                            _alarmSensorDataBuffer.Clear();
                        }
                    }

                    if (alarmSensorStatus != null && AlarmStatusUpdateEvent != null)
                    {
                        AlarmStatusUpdateEvent(this, alarmSensorStatus);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [SensorStatusUpdate]: ", f);
                }

                try
                {
                    camStatus = null;
                    lock (_cameraDataBuffer)
                    {
                        if (_cameraDataBuffer.Count > 0)
                        {
                            camStatus = _cameraDataBuffer.ToList<CameraData>();
                            _cameraDataBuffer.Clear();
                        }
                    }

                    if (camStatus != null && CameraLinkUpdateEvent != null)
                    {
                        CameraLinkUpdateEvent(this, camStatus);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [CameraLinkUpdate]: ", f);
                }

                try
                {
                    analogSensorStatus = null;
                    lock (_analogSensorDataBuffer)
                    {
                        if (_analogSensorDataBuffer.Count > 0)
                        {
                            analogSensorStatus = _analogSensorDataBuffer.ToList<AnalogSensorData>();
                            _analogSensorDataBuffer.Clear();
                        }
                    }

                    if (analogSensorStatus != null && AnalogValueUpdateEvent != null)
                    {
                        AnalogValueUpdateEvent(this, analogSensorStatus);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [AnalogValueUpdateEvent]: ", f);
                }

                try
                {
                    deviceNotifications = null;
                    lock (_deviceNotificationDataBuffer)
                    {
                        if (_deviceNotificationDataBuffer.Count > 0)
                        {
                            deviceNotifications = _deviceNotificationDataBuffer.ToList<DeviceNotificationData>();
                            _deviceNotificationDataBuffer.Clear();
                        }
                    }

                    if (deviceNotifications != null && DeviceNotificationEvent != null)
                    {
                        DeviceNotificationEvent(this, deviceNotifications);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [DeviceNotificationEvent]: ", f);
                }

                // Last step of the tick. A handler that runs long here or in any earlier step
                // delays the next poll of every signal and buffer, since all events share this
                // single thread.
                try
                {
                    deviceConnectionStatus = null;
                    lock (_deviceConnectionStatusDataBuffer)
                    {
                        if (_deviceConnectionStatusDataBuffer.Count > 0)
                        {
                            deviceConnectionStatus = _deviceConnectionStatusDataBuffer.ToList<DeviceConnectionStatusData>();
                            _deviceConnectionStatusDataBuffer.Clear();
                        }
                    }

                    if (deviceConnectionStatus != null && DeviceConnectionStatusUpdateEvent != null)
                    {
                        DeviceConnectionStatusUpdateEvent(this, deviceConnectionStatus);
                    }
                }
                catch (Exception f)
                {
                    Logger.Error("Error on callback dispatcher [DeviceConnectionStatusUpdate]: ", f);
                }
            }
            // Reached only after StopDispatcher has set the close signal. The data still in the
            // buffers at that point is not delivered.
            Logger.Info("Dispatcher thread end");
        }
    }
}
