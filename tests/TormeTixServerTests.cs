using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
        static readonly Guid Panel = Guid.NewGuid(), ZoneA = Guid.NewGuid(), ZoneB = Guid.NewGuid(), DeviceA = Guid.NewGuid(), DeviceB = Guid.NewGuid();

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
            readonly Process process;
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "tormetix-" + Guid.NewGuid().ToString("N"));
            public readonly int Port, SnapshotPort = FreePort();
            public readonly TormeTixClient Client = new TormeTixClient();
            public readonly List<Exception> Errors = new List<Exception>();

            public Site(string settings = "", int port = 0)
            {
                Port = port == 0 ? FreePort() : port;
                Directory.CreateDirectory(Folder);
                WriteSettings(settings);
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TormeTixServerStandIn.exe");
                process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --snapshot-port {2} --snapshots \"{3}\" --settings \"{4}\" --user admin:secret",
                    exe, Port, SnapshotPort, Folder, Path.Combine(Folder, "settings.txt"))) { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.StartsWith("TormeTixServer stand-in listening", process.StandardOutput.ReadLine());
                Client.ConnectionErrorEvent += (sender, ex) => Errors.Add(ex);
            }

            public string Address => "127.0.0.1:" + Port;

            public void WriteSettings(string settings) => File.WriteAllText(Path.Combine(Folder, "settings.txt"), settings);

            public TormeTixClient Connect()
            {
                Client.Connect(Address);
                Client.InitClient();
                return Client;
            }

            public void Stop()
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }

            public void Dispose()
            {
                Client.Abort();
                Client.Close();
                Stop();
                Directory.Delete(Folder, true);
            }
        }

        static T Next<T>(BlockingCollection<T> pushed)
        {
            T item;
            Assert.True(pushed.TryTake(out item, 10000), "no push arrived");
            return item;
        }

        [Fact]
        public void LoginAndValidateUserAcceptOnlyTheConfiguredUsers()
        {
            using (var site = new Site("user operator opsecret\n"))
            {
                TormeTixClient client = site.Connect();
                Assert.Equal(LoginResult.LoginSuccess, client.LoginUser("admin", "secret"));
                Assert.Equal(LoginResult.LoginSuccess, client.LoginUser("operator", "opsecret"));
                Assert.Equal(LoginResult.InvalidPassword, client.LoginUser("admin", "opsecret"));
                Assert.Equal(LoginResult.InvalidPassword, client.LoginUser("nobody", "secret"));
                Assert.True(client.ValidateUser("operator", "opsecret"));
                Assert.False(client.ValidateUser("operator", "OpSecret"));
                Assert.Empty(site.Errors);
            }
        }

        [Fact]
        public void GetSnapshotReturnsTheSnapshotsBytesAndRefusesAnUnknownId()
        {
            using (var site = new Site())
            {
                var id = Guid.NewGuid();
                byte[] image = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(Path.Combine(site.Folder, id + ".jpg"), image);
                var copy = new MemoryStream();
                TormeTixSnapshotServiceClient.GetSnapshot("127.0.0.1:" + site.SnapshotPort, id).CopyTo(copy);
                Assert.Equal(image, copy.ToArray());
                Assert.Throws<FaultException>(() => TormeTixSnapshotServiceClient.GetSnapshot("127.0.0.1:" + site.SnapshotPort, Guid.NewGuid()));
            }
        }
    }
}
