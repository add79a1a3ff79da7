/*
 * Runs end-to-end tests of the client library against a server started as a separate mono process
 * for each test. Each test builds a Site. The Site picks free loopback ports, writes the settings
 * text file the server reads, starts the process and waits for its first output line before
 * anything connects. Disposing the Site aborts the client, kills the process and deletes the
 * temporary folder. Tests of pushed updates subscribe a client event that feeds a
 * BlockingCollection and take from it with Next, which fails after ten seconds. Several tests
 * rewrite the settings after connecting and then call a reload method, so the server's reported
 * state changes mid-test.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Selectors;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using SCCommonData;
using TormeTixServer;
using Xunit;

namespace Telvato.Tests
{
    /// <summary>
    /// TormeTixClient and TormeTixSnapshotServiceClient against the server stand-in
    /// (stubs/TormeTixServerStandIn), started by each test on free loopback ports.
    /// </summary>
    public class TormeTixServerTests
    {
        /// <summary>
        /// Fresh ids for each run of the class; being static, all tests share them. Panel owns
        /// sensors, ZoneA and ZoneB are zone ids, and DeviceA and DeviceB are device ids in
        /// settings lines.
        /// </summary>
        static readonly Guid Panel = Guid.NewGuid(), ZoneA = Guid.NewGuid(), ZoneB = Guid.NewGuid(), DeviceA = Guid.NewGuid(), DeviceB = Guid.NewGuid();

        /// <summary>
        /// Listening on port 0 makes the OS assign an unused port, read back from LocalEndpoint.
        /// Stopping the listener releases the port so the server process can bind it.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The stand-in in its own process, with its settings file and snapshot folder in a
        /// temporary folder, and a TormeTixClient connected to it whose dispatcher runs.
        /// Disposing aborts and closes the client (a plain Close waits out Mono's close timeout),
        /// then stops the stand-in.
        /// </summary>
        sealed class Site : IDisposable
        {
            /// <summary>
            /// Handle of the server process, kept so Stop can kill it.
            /// </summary>
            readonly Process process;
            /// <summary>
            /// A new folder name per Site. The "N" format gives 32 hex digits without hyphens, so
            /// sites never share a settings file or snapshot folder.
            /// </summary>
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "tormetix-" + Guid.NewGuid().ToString("N"));
            /// <summary>
            /// SnapshotPort is set by its initializer before the constructor body runs, while Port
            /// is set in the constructor.
            /// </summary>
            public readonly int Port, SnapshotPort = FreePort();
            public readonly TormeTixClient Client = new TormeTixClient();
            /// <summary>
            /// Filled by ConnectionErrorEvent. A failing call returns a default value instead of
            /// throwing, so tests assert this list is empty to prove no call failed quietly.
            /// </summary>
            public readonly List<Exception> Errors = new List<Exception>();

            /// <summary>
            /// An empty settings string writes an empty file. A port of 0 means pick a free one; a
            /// test passes a fixed port only when the client must reach it without being told the
            /// port.
            /// </summary>
            public Site(string settings = "", int port = 0)
            {
                Port = port == 0 ? FreePort() : port;
                Directory.CreateDirectory(Folder);
                // The settings file must exist before the process starts, because its path is on
                // the command line.
                WriteSettings(settings);
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TormeTixServerStandIn.exe");
                // --user admin:secret gives every site the admin account whatever the settings
                // file holds, so settings lines only add users.
                process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --snapshot-port {2} --snapshots \"{3}\" --settings \"{4}\" --user admin:secret",
                    exe, Port, SnapshotPort, Folder, Path.Combine(Folder, "settings.txt"))) { UseShellExecute = false, RedirectStandardOutput = true });
                // ReadLine blocks until the server prints its banner, so both ports are listening
                // before any Connect. Any other first line fails the constructor.
                Assert.StartsWith("TormeTixServer stand-in listening", process.StandardOutput.ReadLine());
                Client.ConnectionErrorEvent += (sender, ex) => Errors.Add(ex);
            }

            /// <summary>
            /// Host and port in "host:port" form, as Connect takes it; the Disconnect test reuses
            /// it to reconnect.
            /// </summary>
            public string Address => "127.0.0.1:" + Port;

            /// <summary>
            /// Replaces the whole file. Tests that rewrite it call a reload method such as
            /// UpdateCalendar, UpdateZoneSchedules or ApplySystemConfig before they expect the new
            /// values.
            /// </summary>
            public void WriteSettings(string settings) => File.WriteAllText(Path.Combine(Folder, "settings.txt"), settings);

            /// <summary>
            /// InitClient runs after Connect. Tests that subscribe to pushed events connect through
            /// this method rather than calling Client.Connect alone.
            /// </summary>
            public TormeTixClient Connect()
            {
                Client.Connect(Address);
                Client.InitClient();
                return Client;
            }

            /// <summary>
            /// The HasExited check lets Stop run more than once. WaitForExit makes sure the process
            /// has ended before Dispose deletes the folder it uses.
            /// </summary>
            public void Stop()
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }

            /// <summary>
            /// Abort comes before Close so Close returns at once. The server is killed only after
            /// the client is done with it, and the folder is deleted last and recursively.
            /// </summary>
            public void Dispose()
            {
                Client.Abort();
                Client.Close();
                Stop();
                Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// Pushed events arrive on another thread, so TryTake blocks for up to 10000 ms. It returns
        /// the oldest queued item, because a default BlockingCollection is first-in first-out. A
        /// timeout fails the test with "no push arrived".
        /// </summary>
        static T Next<T>(BlockingCollection<T> pushed)
        {
            T item;
            Assert.True(pushed.TryTake(out item, 10000), "no push arrived");
            return item;
        }

        /// <summary>
        /// A client whose Connect failed answers every call with a default instead of throwing:
        /// null for collections and the file version, SystemError for login, false for validation,
        /// and an empty string for the connection string and licence.
        /// </summary>
        [Fact]
        public void ACallOnAClientThatIsNotConnectedReturnsItsDefault()
        {
            var client = new TormeTixClient();
            // FreePort returns a port with nothing listening on it, so Connect throws.
            Assert.ThrowsAny<Exception>(() => client.Connect("127.0.0.1:" + FreePort()));
            Assert.Null(client.GetSensorsStatus(new IntCollection { 1 }));
            Assert.Equal(LoginResult.SystemError, client.LoginUser("admin", "secret"));
            Assert.False(client.ValidateUser("admin", "secret"));
            Assert.Equal("", client.GetSQLConnectionString());
            Assert.Equal("", client.GetSystemLicense());
            Assert.Null(client.GetSystemFileVersion());
            Assert.Null(client.SendDeviceCommand(1, "Arm", "<Zone>1</Zone>"));
            client.Close();
        }

        [Fact]
        public void ConnectTakesTheDefaultPortForABareHostName()
        {
            // The server is pinned to port 50001, so Connect("localhost") with no port reaches it
            // only if the client fills in 50001 as its default.
            using (var site = new Site(port: 50001))
            {
                site.Client.Connect("localhost");
                Assert.True(site.Client.ValidateUser("admin", "secret"));
            }
        }

        [Fact]
        public void LoginAndValidateUserAcceptOnlyTheConfiguredUsers()
        {
            // The line format is "user name password". It adds operator beside the admin account
            // given on the command line.
            using (var site = new Site("user operator opsecret\n"))
            {
                TormeTixClient client = site.Connect();
                Assert.Equal(LoginResult.LoginSuccess, client.LoginUser("admin", "secret"));
                Assert.Equal(LoginResult.LoginSuccess, client.LoginUser("operator", "opsecret"));
                // A wrong password and an unknown user both give InvalidPassword, as the next line
                // shows.
                Assert.Equal(LoginResult.InvalidPassword, client.LoginUser("admin", "opsecret"));
                Assert.Equal(LoginResult.InvalidPassword, client.LoginUser("nobody", "secret"));
                Assert.True(client.ValidateUser("operator", "opsecret"));
                // Differs from the configured password only in letter case, so the comparison is
                // case-sensitive.
                Assert.False(client.ValidateUser("operator", "OpSecret"));
                Assert.Empty(site.Errors);
            }
        }

        [Fact]
        public void StatusQueriesReturnWhatTheServerHoldsForTheIdsAsked()
        {
            // Worked through the asserts below: "sensor 1 2 Panel 1" gives sensor 1 mode 2 and
            // alarm 1, while "sensor 2 3" gives sensor 2 mode 3 with alarm defaulting to 0. "zone
            // ZoneA 4" gives mode 4. Camera and device lines name a state or status by its enum
            // member name.
            string settings = string.Format("sensor 1 2 {0} 1\nsensor 2 3\nzone {1} 4\ncamera 5 Online\ndevice {2} CONNECTION_STATUS_ENABLE\ndevice {3} CONNECTION_STATUS_FAULT\n", Panel, ZoneA, DeviceA, DeviceB);
            using (var site = new Site(settings))
            {
                TormeTixClient client = site.Connect();
                AlarmSensorDataCollection sensors = client.GetSensorsStatus(new IntCollection { 2, 1 });
                // Results follow the order of the ids asked, 2 then 1, not the order in the
                // settings file.
                Assert.Equal(new[] { 2, 1 }, sensors.Select(sensor => sensor.SensorID));
                Assert.Equal(new[] { 3, 2 }, sensors.Select(sensor => sensor.SensorMode));
                Assert.Equal(new[] { 0, 1 }, sensors.Select(sensor => sensor.AlarmStatus));
                Assert.Equal(4, client.GetZoneStatus(new GuidCollection { ZoneA }).Single().ZoneMode);
                // Camera 6 is not configured and reports Unmanaged. Likewise, output 7 reports
                // OUTPUT_UNKNOWN and analog sensor 8 comes back with its id although neither is
                // configured.
                Assert.Equal(new[] { CAMERA_STATE.Online, CAMERA_STATE.Unmanaged }, client.GetCamStatus(new IntCollection { 5, 6 }).Select(camera => camera.CameraState).ToArray());
                Assert.Equal(OUTPUT_STATUS.OUTPUT_UNKNOWN, client.GetOutputsStatus(new IntCollection { 7 }).Single().OutputStatus);
                Assert.Equal(8, client.GetAnalogSensorsState(new IntCollection { 8 }).Single().AnalogSensorID);
                Assert.Equal(CONNECTION_STATUS.CONNECTION_STATUS_FAULT, client.GetDevicesConnectionStatus(new GuidCollection { DeviceB }).Single().ConnectionStatus);
                // OrderBy on a bool puts false before true, so DeviceA comes first and DeviceB
                // last, which fixes the order for the comparison.
                Assert.Equal(new[] { CONNECTION_STATUS.CONNECTION_STATUS_ENABLE, CONNECTION_STATUS.CONNECTION_STATUS_FAULT },
                    client.GetAllDevicesConnectionStatus().OrderBy(device => device.DeviceID == DeviceB).Select(device => device.ConnectionStatus).ToArray());
                Assert.Empty(site.Errors);
            }
        }

        [Fact]
        public void ServerQueriesReturnTheServersSettingsAndTheLicenceIsRefused()
        {
            // The sql value is the rest of the line, spaces and semicolon included. The version
            // line supplies the file version.
            using (var site = new Site("sql Data Source=site.db; Version=3\nversion 2.4.1\n"))
            {
                TormeTixClient client = site.Connect();
                DateTime before = DateTime.Now;
                DateTime serverTime = client.GetServerTime();
                // The server runs on the same machine, so its clock must fall within five seconds
                // either side of the call.
                Assert.InRange(serverTime, before.AddSeconds(-5), DateTime.Now.AddSeconds(5));
                Assert.Equal("Data Source=site.db; Version=3", client.GetSQLConnectionString());
                Assert.Equal("2.4.1", client.GetSystemFileVersion());
                // The licence comes back empty even from a connected server.
                Assert.Equal("", client.GetSystemLicense());
                Assert.Empty(site.Errors);
            }
        }

        [Fact]
        public void SetSensorStatusChangesTheSensorAndPushesIt()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<List<AlarmSensorData>>();
                client.AlarmStatusUpdateEvent += (sender, e) => pushed.Add(e);
                // Sensor 3 is not in the settings. Setting status 7 makes the next query report 7
                // and also pushes a one-item list.
                client.SetSensorStatus(3, 7);
                // The query runs before Next. The push may arrive before or after it, and the
                // collection buffers it either way.
                Assert.Equal(7, client.GetSensorsStatus(new IntCollection { 3 }).Single().SensorStatus);
                AlarmSensorData update = Next(pushed).Single();
                Assert.Equal(3, update.SensorID);
                Assert.Equal(7, update.SensorStatus);
            }
        }

        [Fact]
        public void SetZoneModeChangesTheZoneAndPushesIt()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<List<AlarmZoneData>>();
                client.AlarmZoneUpdateEvent += (sender, e) => pushed.Add(e);
                client.SetZoneMode(ZoneA, 2);
                Assert.Equal(2, client.GetZoneStatus(new GuidCollection { ZoneA }).Single().ZoneMode);
                Assert.Equal(ZoneA, Next(pushed).Single().ZoneID);
            }
        }

        [Fact]
        public void WriteAnalogValueChangesTheAnalogSensorAndPushesIt()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<List<AnalogSensorData>>();
                client.AnalogValueUpdateEvent += (sender, e) => pushed.Add(e);
                client.WriteAnalogValue(4, 21.5);
                Assert.Equal(21.5, client.GetAnalogSensorsState(new IntCollection { 4 }).Single().Value);
                Assert.Equal(21.5, Next(pushed).Single().Value);
            }
        }

        [Fact]
        public void DoOutputCommandSwitchesTheOutputAndPushesIt()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<List<OutputCommandData>>();
                client.OutputCommandUpdateEvent += (sender, e) => pushed.Add(e);
                // Each command pushes its own update, so the first Next sees OUTPUT_ON and the
                // second OUTPUT_OFF, matching the later query.
                client.DoOutputCommand(9, true);
                Assert.Equal(OUTPUT_STATUS.OUTPUT_ON, Next(pushed).Single().OutputStatus);
                client.DoOutputCommand(9, false);
                Assert.Equal(OUTPUT_STATUS.OUTPUT_OFF, Next(pushed).Single().OutputStatus);
                Assert.Equal(OUTPUT_STATUS.OUTPUT_OFF, client.GetOutputsStatus(new IntCollection { 9 }).Single().OutputStatus);
            }
        }

        [Fact]
        public void ResetAlarmPanelAlarmsClearsTheAlarmsOfThatPanelOnly()
        {
            // Both sensors start in alarm (status 1). Sensor 1 is on Panel and sensor 2 is on
            // another panel, so the reset leaves statuses 0 and 1 and pushes only sensor 1.
            using (var site = new Site(string.Format("sensor 1 0 {0} 1\nsensor 2 0 {1} 1\n", Panel, Guid.NewGuid())))
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<List<AlarmSensorData>>();
                client.AlarmStatusUpdateEvent += (sender, e) => pushed.Add(e);
                client.ResetAlarmPanelAlarms(Panel);
                Assert.Equal(new[] { 0, 1 }, client.GetSensorsStatus(new IntCollection { 1, 2 }).Select(sensor => sensor.AlarmStatus));
                Assert.Equal(1, Next(pushed).Single().SensorID);
            }
        }

        [Fact]
        public void SendDeviceCommandReturnsTheReplyAndPushesTheDriversNotification()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<List<DeviceNotificationData>>();
                client.DeviceNotificationEvent += (sender, e) => pushed.Add(e);
                // The reply wraps the XML argument in a Reply element carrying the driver id and
                // command. The notification repeats the same three values.
                Assert.Equal("<Reply DriverId=\"12\" Command=\"Arm\"><Zone>1</Zone></Reply>", client.SendDeviceCommand(12, "Arm", "<Zone>1</Zone>"));
                DeviceNotificationData notification = Next(pushed).Single();
                Assert.Equal(12, notification.DriverId);
                Assert.Equal("Arm", notification.NotificationId);
                Assert.Equal("<Zone>1</Zone>", notification.XmlData);
            }
        }

        [Fact]
        public void UpdateCalendarAppliesTodaysZoneModes()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<List<AlarmZoneData>>();
                client.AlarmZoneUpdateEvent += (sender, e) => pushed.Add(e);
                // The line format is "calendar date zone mode". Today's line sets ZoneA to 5.
                // Tomorrow's line for ZoneB is not applied, so ZoneB reads 0.
                site.WriteSettings(string.Format("calendar {0:yyyy-MM-dd} {1} 5\ncalendar {2:yyyy-MM-dd} {3} 6\n", DateTime.Today, ZoneA, DateTime.Today.AddDays(1), ZoneB));
                client.UpdateCalendar();
                Assert.Equal(new[] { 5, 0 }, client.GetZoneStatus(new GuidCollection { ZoneA, ZoneB }).Select(zone => zone.ZoneMode));
                Assert.Equal(ZoneA, Next(pushed).Single().ZoneID);
            }
        }

        [Fact]
        public void UpdateZoneSchedulesAppliesTheZoneSchedules()
        {
            using (var site = new Site(string.Format("zone {0} 1\n", ZoneA)))
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<List<AlarmZoneData>>();
                client.AlarmZoneUpdateEvent += (sender, e) => pushed.Add(e);
                // The zone starts at mode 1 from the constructor's settings. UpdateZoneSchedules
                // picks up the rewritten mode 3.
                site.WriteSettings(string.Format("zone {0} 3\n", ZoneA));
                client.UpdateZoneSchedules();
                Assert.Equal(3, client.GetZoneStatus(new GuidCollection { ZoneA }).Single().ZoneMode);
                Assert.Equal(3, Next(pushed).Single().ZoneMode);
            }
        }

        [Fact]
        public void UpdateSensorSchedulesAppliesTheSensorSchedules()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<List<AlarmSensorData>>();
                client.AlarmStatusUpdateEvent += (sender, e) => pushed.Add(e);
                // Sensor 4 gets mode 2, but only once UpdateSensorSchedules rereads the file.
                site.WriteSettings("sensor 4 2\n");
                client.UpdateSensorSchedules();
                Assert.Equal(2, client.GetSensorsStatus(new IntCollection { 4 }).Single().SensorMode);
                Assert.Equal(2, Next(pushed).Single().SensorMode);
            }
        }

        [Fact]
        public void ApplySystemConfigReloadsTheConfigurationAndPushesItsSteps()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<string>();
                client.ApplySystemConfigRequestedEvent += sender => pushed.Add("requested");
                client.ConfigUpdateEvent += sender => pushed.Add("changed");
                client.ApplySystemConfigCompletedEvent += sender => pushed.Add("completed");
                site.WriteSettings("user guest guestpw\nsql Data Source=new.db\n");
                // The rewritten file already lists guest, yet validation fails here. This shows
                // the server rereads users only when ApplySystemConfig runs.
                Assert.False(client.ValidateUser("guest", "guestpw"));
                client.ApplySystemConfig();
                Assert.True(client.ValidateUser("guest", "guestpw"));
                Assert.Equal("Data Source=new.db", client.GetSQLConnectionString());
                // The three events may arrive in any order, so they are sorted alphabetically
                // before comparing.
                Assert.Equal(new[] { "changed", "completed", "requested" }, new[] { Next(pushed), Next(pushed), Next(pushed) }.OrderBy(step => step));
            }
        }

        [Fact]
        public void RequestAlarmUpdatePushesAlarmUpdateEvent()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var pushed = new BlockingCollection<TormeTixClient>();
                client.AlarmUpdateEvent += sender => pushed.Add(sender);
                client.RequestAlarmUpdate();
                // The event's sender is the client instance itself.
                Assert.Same(client, Next(pushed));
            }
        }

        [Fact]
        public void CheckConnectionReadsTheLinksAndPushesTheChangedOnes()
        {
            using (var site = new Site(string.Format("camera 5 Online\ndevice {0} CONNECTION_STATUS_ENABLE\n", DeviceA)))
            {
                TormeTixClient client = site.Connect();
                var cameras = new BlockingCollection<List<CameraData>>();
                var devices = new BlockingCollection<List<DeviceConnectionStatusData>>();
                client.CameraLinkUpdateEvent += (sender, e) => cameras.Add(e);
                client.DeviceConnectionStatusUpdateEvent += (sender, e) => devices.Add(e);
                // The camera goes from Online to LinkLoss and the device from ENABLE to DISABLE.
                // CheckConnection pushes each changed item once, and later queries agree.
                site.WriteSettings(string.Format("camera 5 LinkLoss\ndevice {0} CONNECTION_STATUS_DISABLE\n", DeviceA));
                client.CheckConnection();
                Assert.Equal(CAMERA_STATE.LinkLoss, Next(cameras).Single().CameraState);
                Assert.Equal(CONNECTION_STATUS.CONNECTION_STATUS_DISABLE, Next(devices).Single().ConnectionStatus);
                Assert.Equal(CAMERA_STATE.LinkLoss, client.GetCamStatus(new IntCollection { 5 }).Single().CameraState);
                Assert.Equal(CONNECTION_STATUS.CONNECTION_STATUS_DISABLE, client.GetAllDevicesConnectionStatus().Single().ConnectionStatus);
            }
        }

        [Fact]
        public void AFailedCallRaisesConnectionErrorEventAndLeavesTheClientAborted()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                // A zone id that does not parse as a Guid makes the server fault during the
                // reload.
                site.WriteSettings("zone not-a-zone-id 1\n");
                client.UpdateZoneSchedules();
                // The fault raises ConnectionErrorEvent exactly once, carrying a FaultException.
                Assert.IsAssignableFrom<FaultException>(Assert.Single(site.Errors));
                // After the fault the client returns defaults. The second Assert.Single shows this
                // later call adds no further error.
                Assert.Null(client.GetZoneStatus(new GuidCollection { ZoneA }));
                Assert.Single(site.Errors);
            }
        }

        [Fact]
        public void AbortEndsTheSessionAtOnce()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                var watch = Stopwatch.StartNew();
                client.Abort();
                client.Close();
                // Abort followed by Close must finish within ten seconds. A Close that waited out
                // a session timeout would break this bound.
                Assert.InRange(watch.ElapsedMilliseconds, 0, 10000);
                Assert.Null(client.GetSensorsStatus(new IntCollection { 1 }));
                // Aborting on purpose raises no connection error.
                Assert.Empty(site.Errors);
            }
        }

        /// <summary>
        /// The one test that waits out Mono's close timeout of a duplex proxy (see the README).
        /// </summary>
        [Fact]
        public void DisconnectEndsTheSession()
        {
            using (var site = new Site())
            {
                TormeTixClient client = site.Connect();
                // After Disconnect, calls return defaults; Connect on the same client object opens
                // a working session again.
                client.Disconnect();
                Assert.Null(client.GetSensorsStatus(new IntCollection { 1 }));
                client.Connect(site.Address);
                Assert.True(client.ValidateUser("admin", "secret"));
            }
        }

        /// <summary>
        /// A self-signed certificate for the server's identity name that no store trusts.
        /// </summary>
        [Fact]
        public void TheServerCertificateValidatorRefusesAnUntrustedSelfSignedCertificate()
        {
            var certificate = new X509Certificate2(Convert.FromBase64String("MIIBITCBzAIBATANBgkqhkiG9w0BAQsFADAbMRkwFwYDVQQDDBBUZWx2YXRvIFRvcm1lVGl4MCAXDTI2MTIxNDE1MTE1NFoYDzIxMjYxMTIwMTUxMTU0WjAbMRkwFwYDVQQDDBBUZWx2YXRvIFRvcm1lVGl4MFwwDQYJKoZIhvcNAQEBBQADSwAwSAJBANg+NyJok6nHbBdSZJF5gBHYRUmVR6IEksmUb3t99FGufNdSNNd4PyUOlimmfgGfaL2v1pMFtezEVb2QMW4zoy8CAwEAATANBgkqhkiG9w0BAQsFAANBAKbLE1WHzK8cYI9q5J7pX+xeDR/a/W+tv9n7mCUsd8Su90GGLSj4qhwxqrKifzc3FA+aBun+cI2S2xcQrzi/lr4="));
            // The validator type is looked up by name in the client's assembly, and true allows a
            // non-public constructor. A renamed type makes GetType return null and CreateInstance
            // throw.
            var validator = (X509CertificateValidator)Activator.CreateInstance(typeof(TormeTixClient).Assembly.GetType("SCClient.MyX509CertificateValidator"), true);
            // Validate signals refusal by throwing, so any exception passes.
            Assert.ThrowsAny<Exception>(() => validator.Validate(certificate));
        }

        [Fact]
        public void GetSnapshotReturnsTheSnapshotsBytesAndRefusesAnUnknownId()
        {
            using (var site = new Site())
            {
                var id = Guid.NewGuid();
                // A 300000-byte image whose bytes follow (i * 7) truncated to a byte, for example
                // index 37 gives 259, stored as 3.
                byte[] image = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7)).ToArray();
                // The server finds snapshots in its snapshot folder by the id followed by ".jpg".
                File.WriteAllBytes(Path.Combine(site.Folder, id + ".jpg"), image);
                var copy = new MemoryStream();
                // GetSnapshot is static. It takes the snapshot port's "host:port" address and
                // returns a stream that is copied out in full before comparing.
                TormeTixSnapshotServiceClient.GetSnapshot("127.0.0.1:" + site.SnapshotPort, id).CopyTo(copy);
                Assert.Equal(image, copy.ToArray());
                // An id with no file throws a FaultException from the call itself rather than
                // returning an empty stream.
                Assert.Throws<FaultException>(() => TormeTixSnapshotServiceClient.GetSnapshot("127.0.0.1:" + site.SnapshotPort, Guid.NewGuid()));
            }
        }
    }
}
