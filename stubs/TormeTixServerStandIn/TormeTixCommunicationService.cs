// Stand-in for the product's server: the duplex service that TormeTixClient calls. It keeps the
// site's sensors, zones, outputs, analog sensors, cameras and devices in memory, changes them
// as each command says and pushes the matching callback to every connected client. A settings
// file, one entry a line, stands for the site's configuration:
//   user <name> <password>                     accepted by Login and ValidateUser
//   sql <connection string>                    returned by GetSQLConnectionString
//   version <text>                             returned by GetSystemFilesVersion
//   sensor <id> <mode> [<panel id> <alarm>]    sensor schedules (UpdateSensorSchedules)
//   zone <zone id> <mode>                      zone schedules (UpdateZoneSchedules)
//   calendar <yyyy-MM-dd> <zone id> <mode>     the zone modes of one day (UpdateCalendar)
//   camera <id> <CAMERA_STATE>                 camera links (CheckConnection)
//   device <device id> <CONNECTION_STATUS>     device links (CheckConnection)
// Users, the connection string and the version are read again by ApplySystemConfig.
// GetSystemLicense always refuses.
namespace TormeTixServerStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.ServiceModel;
    using SCCommonData;
    using TormeTixServer;

    [ServiceContract(Namespace = "http://tempuri.org/", CallbackContract = typeof(ITormeTixCommunicationServiceCallback), SessionMode = SessionMode.Required)]
    public interface ITormeTixCommunicationService
    {
        [OperationContract]
        bool Connect();

        [OperationContract(IsOneWay = true, IsTerminating = true)]
        void Disconnect();

        [OperationContract]
        LoginResult Login(string username, string password);

        [OperationContract]
        bool ValidateUser(string username, string password);

        [OperationContract]
        AlarmSensorDataCollection GetSensorsStatus(IntCollection SensorsID);

        [OperationContract]
        void SetSensorStatus(int SensorID, int Status);

        [OperationContract]
        AlarmZoneDataCollection GetZoneStatus(GuidCollection ZonesID);

        [OperationContract]
        void SetZoneMode(Guid ZoneID, int mode);

        [OperationContract]
        CamerasStateCollection GetCamerasState(IntCollection CamsId);

        [OperationContract]
        OutputCmdDataCollection GetDigitalOutputStatus(IntCollection OutCmdID);

        [OperationContract]
        AnalogSensorDataCollection GetAnalogSensorsState(IntCollection analogSensorID);

        [OperationContract]
        void WriteAnalogSensorValue(int analogSensorId, double value);

        [OperationContract]
        DeviceConnectionStatusDataCollection GetDevicesConnectionStatus(GuidCollection deviceIds);

        [OperationContract]
        DeviceConnectionStatusDataCollection GetAllDevicesConnectionStatus();

        [OperationContract(IsOneWay = true)]
        void RequestAlarmUpdate();

        [OperationContract(IsOneWay = true)]
        void CheckConnection();

        [OperationContract]
        void UpdateCalendar();

        [OperationContract]
        void UpdateZoneSchedules();

        [OperationContract]
        void UpdateSensorSchedules();

        [OperationContract]
        DateTime GetServerTime();

        [OperationContract(IsOneWay = true)]
        void SendOutputCmdCommand(int OutputID, bool CmdValue);

        [OperationContract]
        void ResetAlarmPanelAlarm(Guid PanelID);

        [OperationContract]
        string SendDeviceCommand(int driverID, string command, string xmlParameters);

        [OperationContract]
        void ApplySystemConfig();

        [OperationContract]
        string GetSQLConnectionString();

        [OperationContract]
        string GetSystemLicense();

        [OperationContract]
        string GetSystemFilesVersion();
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TormeTixCommunicationService : ITormeTixCommunicationService
    {
        private readonly string settingsFile;
        private readonly List<string> commandLineUsers;
        private readonly Dictionary<string, string> users = new Dictionary<string, string>();
        private string sqlConnectionString = "";
        private string filesVersion = "";
        private readonly Dictionary<int, AlarmSensorData> sensors = new Dictionary<int, AlarmSensorData>();
        private readonly Dictionary<int, Guid> sensorPanels = new Dictionary<int, Guid>();
        private readonly Dictionary<Guid, AlarmZoneData> zones = new Dictionary<Guid, AlarmZoneData>();
        private readonly Dictionary<int, CameraData> cameras = new Dictionary<int, CameraData>();
        private readonly Dictionary<int, OutputCommandData> outputs = new Dictionary<int, OutputCommandData>();
        private readonly Dictionary<int, AnalogSensorData> analogSensors = new Dictionary<int, AnalogSensorData>();
        private readonly Dictionary<Guid, DeviceConnectionStatusData> devices = new Dictionary<Guid, DeviceConnectionStatusData>();
        private readonly List<ITormeTixCommunicationServiceCallback> clients = new List<ITormeTixCommunicationServiceCallback>();

        /// <summary>
        /// Users come from the command line ("name:password") and from the settings file.
        /// </summary>
        public TormeTixCommunicationService(string settingsFile, List<string> commandLineUsers)
        {
            this.settingsFile = settingsFile;
            this.commandLineUsers = commandLineUsers;
            LoadConfig();
            foreach (string[] entry in Entries("sensor"))
            {
                AlarmSensorData sensor = Sensor(int.Parse(entry[0]));
                sensor.SensorMode = int.Parse(entry[1]);
                if (entry.Length > 3)
                {
                    sensorPanels[sensor.SensorID] = Guid.Parse(entry[2]);
                    sensor.AlarmStatus = int.Parse(entry[3]);
                }
            }
            UpdateZoneSchedules();
            UpdateCalendar();
            CheckConnection();
        }

        private IEnumerable<string> Lines(string kind)
        {
            if (settingsFile == null)
            {
                return new string[0];
            }
            return File.ReadAllLines(settingsFile)
                .Select(line => line.Trim().Split(new[] { ' ', '\t' }, 2))
                .Where(parts => parts.Length == 2 && parts[0] == kind)
                .Select(parts => parts[1].Trim()).ToList();
        }

        private IEnumerable<string[]> Entries(string kind)
        {
            return Lines(kind).Select(line => line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private void LoadConfig()
        {
            users.Clear();
            foreach (string[] user in commandLineUsers.Select(user => user.Split(new[] { ':' }, 2)).Concat(Entries("user")))
            {
                users[user[0]] = user.Length > 1 ? user[1] : "";
            }
            sqlConnectionString = Lines("sql").LastOrDefault() ?? "";
            filesVersion = Lines("version").LastOrDefault() ?? "";
        }

        private static T Held<TKey, T>(Dictionary<TKey, T> held, TKey id, Func<T> create)
        {
            T item;
            if (!held.TryGetValue(id, out item))
            {
                held[id] = item = create();
            }
            return item;
        }

        private AlarmSensorData Sensor(int id) => Held(sensors, id, () => new AlarmSensorData { SensorID = id });

        private AlarmZoneData Zone(Guid id) => Held(zones, id, () => new AlarmZoneData { ZoneID = id });

        private CameraData Camera(int id) => Held(cameras, id, () => new CameraData { CameraID = id, CameraState = CAMERA_STATE.Unmanaged });

        private OutputCommandData Output(int id) => Held(outputs, id, () => new OutputCommandData { OutputID = id, OutputStatus = OUTPUT_STATUS.OUTPUT_UNKNOWN });

        private AnalogSensorData AnalogSensor(int id) => Held(analogSensors, id, () => new AnalogSensorData { AnalogSensorID = id });

        private DeviceConnectionStatusData Device(Guid id) => Held(devices, id, () => new DeviceConnectionStatusData { DeviceID = id, ConnectionStatus = CONNECTION_STATUS.CONNECTION_STATUS_UNKNOWN });

        /// <summary>
        /// Sends one callback to every connected client; a client that can't be reached is dropped.
        /// </summary>
        private void Push(Action<ITormeTixCommunicationServiceCallback> callback)
        {
            foreach (ITormeTixCommunicationServiceCallback client in clients.ToArray())
            {
                try
                {
                    callback(client);
                }
                catch (Exception)
                {
                    clients.Remove(client);
                }
            }
        }

        private bool Accepts(string username, string password)
        {
            string known;
            return username != null && users.TryGetValue(username, out known) && known == password;
        }

        public bool Connect()
        {
            lock (this)
            {
                ITormeTixCommunicationServiceCallback client = OperationContext.Current.GetCallbackChannel<ITormeTixCommunicationServiceCallback>();
                if (!clients.Contains(client))
                {
                    clients.Add(client);
                }
                return true;
            }
        }

        public void Disconnect()
        {
            lock (this)
            {
                clients.Remove(OperationContext.Current.GetCallbackChannel<ITormeTixCommunicationServiceCallback>());
            }
        }

        public LoginResult Login(string username, string password)
        {
            lock (this)
            {
                return Accepts(username, password) ? LoginResult.LoginSuccess : LoginResult.InvalidPassword;
            }
        }

        public bool ValidateUser(string username, string password)
        {
            lock (this)
            {
                return Accepts(username, password);
            }
        }

        public AlarmSensorDataCollection GetSensorsStatus(IntCollection SensorsID)
        {
            lock (this)
            {
                var result = new AlarmSensorDataCollection();
                result.AddRange((SensorsID ?? new IntCollection()).Select(Sensor));
                return result;
            }
        }

        public void SetSensorStatus(int SensorID, int Status)
        {
            lock (this)
            {
                AlarmSensorData sensor = Sensor(SensorID);
                sensor.SensorStatus = Status;
                Push(client => client.SensorUpdate(new AlarmSensorDataCollection { sensor }));
            }
        }

        public AlarmZoneDataCollection GetZoneStatus(GuidCollection ZonesID)
        {
            lock (this)
            {
                var result = new AlarmZoneDataCollection();
                result.AddRange((ZonesID ?? new GuidCollection()).Select(Zone));
                return result;
            }
        }

        public void SetZoneMode(Guid ZoneID, int mode)
        {
            lock (this)
            {
                SetZoneModes(new[] { new[] { ZoneID.ToString(), mode.ToString() } });
            }
        }

        /// <summary>
        /// Sets each zone ("zone id", "mode") and pushes the zones whose mode changed.
        /// </summary>
        private void SetZoneModes(IEnumerable<string[]> entries)
        {
            var changed = new AlarmZoneDataCollection();
            foreach (string[] entry in entries)
            {
                AlarmZoneData zone = Zone(Guid.Parse(entry[0]));
                int mode = int.Parse(entry[1]);
                if (zone.ZoneMode != mode)
                {
                    zone.ZoneMode = mode;
                    changed.Add(zone);
                }
            }
            if (changed.Count > 0)
            {
                Push(client => client.AlarmZoneUpdate(changed));
            }
        }

        public CamerasStateCollection GetCamerasState(IntCollection CamsId)
        {
            lock (this)
            {
                var result = new CamerasStateCollection();
                result.AddRange((CamsId ?? new IntCollection()).Select(Camera));
                return result;
            }
        }

        public OutputCmdDataCollection GetDigitalOutputStatus(IntCollection OutCmdID)
        {
            lock (this)
            {
                var result = new OutputCmdDataCollection();
                result.AddRange((OutCmdID ?? new IntCollection()).Select(Output));
                return result;
            }
        }

        public AnalogSensorDataCollection GetAnalogSensorsState(IntCollection analogSensorID)
        {
            lock (this)
            {
                var result = new AnalogSensorDataCollection();
                result.AddRange((analogSensorID ?? new IntCollection()).Select(AnalogSensor));
                return result;
            }
        }

        public void WriteAnalogSensorValue(int analogSensorId, double value)
        {
            lock (this)
            {
                AnalogSensorData analogSensor = AnalogSensor(analogSensorId);
                analogSensor.Value = value;
                Push(client => client.AnalogSensorUpdate(new AnalogSensorDataCollection { analogSensor }));
            }
        }

        public DeviceConnectionStatusDataCollection GetDevicesConnectionStatus(GuidCollection deviceIds)
        {
            lock (this)
            {
                var result = new DeviceConnectionStatusDataCollection();
                result.AddRange((deviceIds ?? new GuidCollection()).Select(Device));
                return result;
            }
        }

        public DeviceConnectionStatusDataCollection GetAllDevicesConnectionStatus()
        {
            lock (this)
            {
                var result = new DeviceConnectionStatusDataCollection();
                result.AddRange(devices.Values);
                return result;
            }
        }

        public void RequestAlarmUpdate()
        {
            lock (this)
            {
                Push(client => client.AlarmUpdate());
            }
        }

        /// <summary>
        /// Reads the camera and device links from the settings file and pushes those that changed.
        /// </summary>
        public void CheckConnection()
        {
            lock (this)
            {
                foreach (string[] entry in Entries("camera"))
                {
                    CameraData camera = Camera(int.Parse(entry[0]));
                    var state = (CAMERA_STATE)Enum.Parse(typeof(CAMERA_STATE), entry[1]);
                    if (camera.CameraState != state)
                    {
                        camera.CameraState = state;
                        Push(client => client.UpdateCameraStatus(camera));
                    }
                }

                var changed = new DeviceConnectionStatusDataCollection();
                foreach (string[] entry in Entries("device"))
                {
                    DeviceConnectionStatusData device = Device(Guid.Parse(entry[0]));
                    var status = (CONNECTION_STATUS)Enum.Parse(typeof(CONNECTION_STATUS), entry[1]);
                    if (device.ConnectionStatus != status)
                    {
                        device.ConnectionStatus = status;
                        changed.Add(device);
                    }
                }
                if (changed.Count > 0)
                {
                    Push(client => client.DeviceConnectionStatusUpdate(changed));
                }
            }
        }

        public void UpdateCalendar()
        {
            lock (this)
            {
                SetZoneModes(Entries("calendar").Where(entry => DateTime.Parse(entry[0]).Date == DateTime.Today).Select(entry => entry.Skip(1).ToArray()));
            }
        }

        public void UpdateZoneSchedules()
        {
            lock (this)
            {
                SetZoneModes(Entries("zone"));
            }
        }

        public void UpdateSensorSchedules()
        {
            lock (this)
            {
                var changed = new AlarmSensorDataCollection();
                foreach (string[] entry in Entries("sensor"))
                {
                    AlarmSensorData sensor = Sensor(int.Parse(entry[0]));
                    int mode = int.Parse(entry[1]);
                    if (sensor.SensorMode != mode)
                    {
                        sensor.SensorMode = mode;
                        changed.Add(sensor);
                    }
                }
                if (changed.Count > 0)
                {
                    Push(client => client.SensorUpdate(changed));
                }
            }
        }

        public DateTime GetServerTime()
        {
            return DateTime.Now;
        }

        public void SendOutputCmdCommand(int OutputID, bool CmdValue)
        {
            lock (this)
            {
                OutputCommandData output = Output(OutputID);
                output.OutputStatus = CmdValue ? OUTPUT_STATUS.OUTPUT_ON : OUTPUT_STATUS.OUTPUT_OFF;
                Push(client => client.OutputUpdate(new OutputCmdDataCollection { output }));
            }
        }

        /// <summary>
        /// Clears the alarm of every sensor that the settings file puts on the panel.
        /// </summary>
        public void ResetAlarmPanelAlarm(Guid PanelID)
        {
            lock (this)
            {
                var changed = new AlarmSensorDataCollection();
                foreach (AlarmSensorData sensor in sensors.Values.Where(sensor => sensorPanels.ContainsKey(sensor.SensorID) && sensorPanels[sensor.SensorID] == PanelID && sensor.AlarmStatus != 0))
                {
                    sensor.AlarmStatus = 0;
                    changed.Add(sensor);
                }
                if (changed.Count > 0)
                {
                    Push(client => client.SensorUpdate(changed));
                }
            }
        }

        /// <summary>
        /// No driver runs here: the command comes back as the driver's notification, and the reply
        /// carries the command's parameters.
        /// </summary>
        public string SendDeviceCommand(int driverID, string command, string xmlParameters)
        {
            lock (this)
            {
                var notification = new DeviceNotificationData { DriverId = driverID, NotificationId = command, XmlData = xmlParameters };
                Push(client => client.DeviceNotification(new DeviceNotificationDataColletion { notification }));
                return "<Reply DriverId=\"" + driverID + "\" Command=\"" + SecurityElement.Escape(command) + "\">" + xmlParameters + "</Reply>";
            }
        }

        public void ApplySystemConfig()
        {
            lock (this)
            {
                Push(client => client.ApplySystemConfigRequested());
                LoadConfig();
                Push(client => client.ConfigurationChanged());
                Push(client => client.ApplySystemConfigCompleted());
            }
        }

        public string GetSQLConnectionString()
        {
            lock (this)
            {
                return sqlConnectionString;
            }
        }

        /// <summary>
        /// The stand-in holds no licence: it always refuses.
        /// </summary>
        public string GetSystemLicense()
        {
            return "";
        }

        public string GetSystemFilesVersion()
        {
            lock (this)
            {
                return filesVersion;
            }
        }
    }
}
