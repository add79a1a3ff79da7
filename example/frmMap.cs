namespace TelvatoMapExample
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Telvato.CommonControls.DxAreaSharp;
    using Telvato.CommonControls.DxAreaSharp.Classes;
    using TormeTixServer;

    /// <summary>
    /// The map of the site: the background from an image file and sensors 1 to 3 on it, each
    /// coloured by the status that the server pushes for it.
    /// </summary>
    public class frmMap : Form
    {
        /// <summary>
        /// By sensor status: Unknown, On, Tamper, Alarm, Malfunction.
        /// </summary>
        static readonly Color[] StatusColors = { Color.Gray, Color.LimeGreen, Color.Orange, Color.Red, Color.Yellow };

        readonly dxArea area = new dxArea { Dock = DockStyle.Fill };
        readonly string mapFile;
        readonly TormeTixClient client;

        public frmMap(string mapFile, TormeTixClient client)
        {
            this.mapFile = mapFile;
            this.client = client;
            Text = "Map - " + Path.GetFileName(mapFile);
            ClientSize = new Size(800, 600);
            Controls.Add(area);
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            area.Init(this);
            area.RenderLoopMain();
            await area.set_TextureDataAsync(new MemoryStream(area.ConvertBitmap(mapFile)));
            for (int id = 1; id <= 3; id++)
            {
                var location = new SharpDX.Point(ClientSize.Width * id / 4, ClientSize.Height / 2);
                area.AddObject(new SensorObject(area.getDevice(), area.Point2Space(location), area) { UniqueID = id });
            }

            // The client raises its events on its own thread.
            client.AlarmStatusUpdateEvent += (sender, sensors) => BeginInvoke((Action<List<AlarmSensorData>>)ShowSensors, sensors);
            client.InitClient();
        }

        void ShowSensors(List<AlarmSensorData> sensors)
        {
            foreach (AlarmSensorData sensor in sensors)
            {
                area.SetSensorObjectState(sensor.SensorID, (uint)sensor.SensorStatus < StatusColors.Length ? StatusColors[sensor.SensorStatus] : Color.Gray);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Abort first: under Mono a plain close of the duplex channel waits out its close timeout.
            client.Abort();
            client.Close();
            base.OnFormClosing(e);
        }
    }
}
