using System;
using System.Windows.Forms;
using SharpDX;
using SharpDX.Direct3D9;
using Telvato.CommonControls.DxAreaSharp;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Xunit;

namespace Telvato.Tests
{
    public class DxAreaTests
    {
        [Fact]
        public void InitOnAFormThenASensorIsFoundByItsName()
        {
            using (var form = new Form { Width = 640, Height = 480 })
            {
                var area = new dxArea { Dock = DockStyle.Fill };
                form.Controls.Add(area);
                form.Show();

                Assert.True(area.Init(form));

                var sensor = new SensorObject(area.getDevice(), new Vector3(10, 20, 0), area);
                area.AddObject(sensor);

                Assert.Same(sensor, area.GetItem(sensor.Name));
                Assert.Same(sensor, area.GetItem(dxArea.ObjectType.Sensor, sensor.UniqueID));
                // The hit box is the built-in sensor image plus a margin of 10.
                Assert.Equal(new Size2F(42, 42), sensor.Size);

                // A sensor made with only a device takes its textures once it is on the area.
                var bare = new SensorObject(area.getDevice()) { ContainerDxArea = area };
                bare.InitTexture();
                Assert.Equal(new Size2F(42, 42), bare.Size);
            }
        }

        [Fact]
        public void TexturesAskedForOnAnotherDeviceAreRebuiltOnItOnce()
        {
            using (var host = new DxAreaHost())
            using (var other = new Device(new Direct3D(), 0, DeviceType.Hardware, IntPtr.Zero, CreateFlags.None, new PresentParameters()))
            {
                var textures = host.Area.TexturesManager;
                var first = textures.getTexture("DZone", host.Area.getDevice());
                var zone = textures.getTexture("DZone", other);
                // The cache moves to the other device once, releasing the first device's textures.
                Assert.Same(other, zone.Device);
                Assert.Same(zone, textures.getTexture("DZone", other));
                Assert.True(first.IsDisposed);
            }
        }
    }
}
