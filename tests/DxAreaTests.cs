using System.Windows.Forms;
using SharpDX;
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
    }
}
