// The README's example: a host program that uses the parts as the product would. It shows a
// site's map with a few sensors, coloured as the server pushes their status, and loads the
// plug-ins from the folder "Plugins" beside it.
//
//   mono TelvatoMapExample.exe <map image> <server address[:port]> <user> <password>
namespace TelvatoMapExample
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using TormeTix.Commons.Classes;
    using TormeTixServer;

    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var client = new TormeTixClient();
            client.Connect(args[1]);
            LoginResult login = client.LoginUser(args[2], args[3]);
            if (login != LoginResult.LoginSuccess)
            {
                MessageBox.Show("Login refused: " + login);
                client.Abort();
                return;
            }

            mefManager.PluginsFoldersBase = new List<string> { Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Plugins") };
            mefManager.LoadPlugins();

            Application.Run(new frmMap(args[0], client));
            mefManager.DisposePlugins();
        }
    }
}
