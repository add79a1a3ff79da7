// Stand-in for the product's server, which commands the alarm panels, cameras and other
// devices of a site and can't be had here. It serves the contracts that part 010 calls
// (TormeTixClient and TormeTixSnapshotServiceClient) over net.tcp without security, keeps
// the site's state in memory and pushes the matching callbacks. It commands no machine.
//
//   mono TormeTixServerStandIn.exe [--address 127.0.0.1] [--port 50001] [--snapshot-port <port + 1>]
//                                  [--snapshots <folder>] [--settings <file>] [--user <name>:<password>]...
namespace TormeTixServerStandIn
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Threading;

    public static class Program
    {
        public static void Main(string[] args)
        {
            string address = "127.0.0.1";
            int port = 50001;
            int snapshotPort = 0;
            string snapshots = Environment.CurrentDirectory;
            string settings = null;
            var users = new List<string>();

            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--address": address = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--snapshot-port": snapshotPort = int.Parse(args[i + 1]); break;
                    case "--snapshots": snapshots = args[i + 1]; break;
                    case "--settings": settings = args[i + 1]; break;
                    case "--user": users.Add(args[i + 1]); break;
                    default: throw new ArgumentException("Unknown option " + args[i]);
                }
            }
            if (snapshotPort == 0)
            {
                snapshotPort = port + 1;
            }

            var service = new TormeTixCommunicationService(settings, users);
            var host = new ServiceHost(service);
            var binding = new NetTcpBinding(SecurityMode.None);
            host.AddServiceEndpoint(typeof(ITormeTixCommunicationService), binding, "net.tcp://" + address + ":" + port + "/TormeTixServer");
            host.Open();

            var snapshotHost = new ServiceHost(new TormeTixSnapshotCommunicationService(snapshots));
            var snapshotBinding = new NetTcpBinding(SecurityMode.None);
            snapshotBinding.TransferMode = TransferMode.Streamed;
            snapshotHost.AddServiceEndpoint(typeof(ITormeTixSnapshotCommunicationService), snapshotBinding, "net.tcp://" + address + ":" + snapshotPort + "/TormeTixServer/SnapshotService");
            snapshotHost.Open();

            Console.WriteLine("TormeTixServer stand-in listening on " + address + ":" + port + ", snapshots on " + address + ":" + snapshotPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
