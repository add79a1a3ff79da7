using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telvato.CommonControls.DxAreaSharp;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Xunit;

namespace Telvato.Tests
{
    /// <summary>A dxArea on a shown form, initialised on the stand-ins, and mouse input given to its canvas as the form would.</summary>
    sealed class DxAreaHost : IDisposable
    {
        public readonly Form Form = new Form { Width = 480, Height = 360, StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) };
        public readonly dxArea Area = new dxArea { Dock = DockStyle.Fill };

        public DxAreaHost()
        {
            Form.Controls.Add(Area);
            // The real pointer is put off the form, so that only the moves given here reach it.
            Cursor.Position = new System.Drawing.Point(630, 470);
            Form.Show();
            Assert.True(Area.Init(Form));
            Area.RenderLoopMain();
            Area.Activate();
            Pump(50);
        }

        Control Canvas => Area.Controls["pictureBox1"];

        internal static void Raise(Control target, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(target, new object[] { e });
        }

        public void Down(int x, int y, MouseButtons button = MouseButtons.Left) => Raise(Canvas, "OnMouseDown", new MouseEventArgs(button, 1, x, y, 0));
        public void Move(int x, int y, MouseButtons button = MouseButtons.Left) => Raise(Canvas, "OnMouseMove", new MouseEventArgs(button, 0, x, y, 0));
        public void Up(int x, int y, MouseButtons button = MouseButtons.Left) => Raise(Canvas, "OnMouseUp", new MouseEventArgs(button, 1, x, y, 0));
        public void Click(int x, int y) { Move(x, y, MouseButtons.None); Pump(30); Down(x, y); Up(x, y); }
        public void DoubleClick(int x, int y) => Raise(Canvas, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, x, y, 0));
        public void Wheel(int delta) => Raise(Canvas, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta));

        /// <summary>Types a line into the command prompt and presses Enter in it.</summary>
        public void Command(string text)
        {
            Area.StartCommand();
            var box = Area.Controls.Find("txtCommands", true).Single();
            box.Text = text;
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        /// <summary>A sensor placed by code where the screen point shows.</summary>
        public SensorObject Sensor(int x, int y, int uniqueId = 0)
        {
            var sensor = new SensorObject(Area.getDevice(), Area.Point2Space(new SharpDX.Point(x, y)), Area) { UniqueID = uniqueId };
            Area.AddObject(sensor);
            return sensor;
        }

        public static void Pump(int ms) => LinearBarTests.Pump(ms);

        public void Dispose() => Form.Dispose();
    }
}
