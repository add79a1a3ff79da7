/*
 * Round-trips each kind of map object through XML. Objects are built on the device and area of a
 * DxAreaHost and given distinctive common, kind and gauge settings. Each is written with ToXml, a
 * new instance of its type is made, and ParseXml loads the text into it. The reload must keep
 * ObjectType, and writing it again must give the same XML apart from one value rounded on load;
 * CanRotate is copied across before that comparison. A second test draws a LinkObject created with
 * no map.
 */
using System;
using System.Drawing;
using SharpDX;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Xunit;
using Color = System.Drawing.Color;

namespace Telvato.Tests
{
    public class MapObjectXmlTests
    {
        [Fact]
        public void EachMapObjectLoadsBackFromItsXmlThroughItsParameterlessConstructor()
        {
            // The host supplies the area and its device, and is disposed after all objects are
            // checked.
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var device = area.getDevice();
                // Fractional coordinates, one of them negative, which the text comparison requires
                // to come back exactly.
                var at = new Vector3(120.5f, -40.25f, 0);

                // A symbol path looks for its _bg and _fg images beside the entry assembly, which a
                // test host lacks, so the two sensors with one are made without a device.
                var sensor = new SensorObject(null, at, area) { Path_MainTexture = "Door.png" };
                var track = new PerimeterTrackObject(device, area);
                var zone = new GeoZoneTrackObject(device, area);
                // Three nodes: the first and last are terminals and the middle one internal; i is
                // passed both to the constructor and as NodeIndex.
                for (int i = 0; i < 3; i++)
                {
                    var type = i == 0 ? PerimeterNodeObject.PerimeterNodeType.TerminalFirst
                        : i == 2 ? PerimeterNodeObject.PerimeterNodeType.TerminalEnd : PerimeterNodeObject.PerimeterNodeType.Internal;
                    track.AddNode(new PerimeterNodeObject(device, new Vector3(i * 10.5f, i * i, 0), type, i) { NodeIndex = i });
                    zone.AddNode(new PerimeterNodeObject(device, new Vector3(-i, i * 3.25f, 0), type, i) { NodeIndex = i });
                }
                var group = new GroupObject(device, at, area);
                group.SensorList.Add(new SensorData(7, "Door"));
                group.SensorList.Add(new SensorData(9, "Window"));
                var polygon = new PolygonArea(area);
                var sensorGroup = new SensorGroupArea(area);
                // Both areas get the same three vertices, and Close is called on each before it is
                // saved.
                foreach (var node in new[] { new Vector3(0, 0, 0), new Vector3(40.5f, 0, 0), new Vector3(20, 30.75f, 0) })
                {
                    polygon.AddNode(node);
                    sensorGroup.AddNode(node);
                }
                polygon.Close();
                sensorGroup.Close();
                sensorGroup.SensorList.Add(new SensorData(11, "Hall"));

                // One object of each kind; sensor appears both as an entry and as the target of
                // the LinkToObject.
                var objects = new GenericObject[]
                {
                    sensor,
                    new CameraObject(device, at, area),
                    new TextObject(device, at, area) { Text = "Exit", Backcolor = Color.Navy, Forecolor = Color.Yellow, Shadowcolor = Color.Black, FontSize = 12.5f },
                    new LinkObject(device, at, area) { Text = "Site", LinkType = enumLinkType.WebLink, WebsiteURL = "http://localhost/map", ViewMode = enumViewMode.TextAndIcon },
                    new LinkToObject(device, at, area) { LinkedObject = sensor },
                    track,
                    zone,
                    new GeoZoneSensorObject(null, at, area) { Path_MainTexture = "Zone.png" },
                    group,
                    new PanelAreaObject(device, at, area) { AreaId = Guid.NewGuid() },
                    polygon,
                    sensorGroup,
                    new AreaSummary(device, area) { Text = "3 open" },
                    new ButtonObject(device, "Open", at, area) { State = ButtonObject.enumBiStateState.On },
                    new GaugeRadialObject(device, at, area),
                    new GaugeLinearObject(device, at, area),
                    new GaugeVerticalObject(device, at, area),
                    new GaugeNumericObject(device, at, area),
                    new GaugeLedObject(device, at, area),
                };

                foreach (var o in objects)
                {
                    // Every object gets the same common settings, so the comparison also covers
                    // the shared part of the XML.
                    o.CenterPoint = at;
                    o.Description = "Hall " + o.GetType().Name;
                    o.AlwaysShowDescription = true;
                    o.DescriptionAlignment = ContentAlignment.TopRight;
                    o.AccentColor = Color.Orange;
                    o.CanInteract = true;
                    o.Rotation = o.CanRotate ? 0.5f : 0;
                    if (o is IGauge gauge)
                    {
                        // Limits, scale, unit, format and a visible history graph are set as well,
                        // so the gauge-specific XML takes part too.
                        gauge.Minimum = -10;
                        gauge.Maximum = 50;
                        gauge.Unit = "bar";
                        gauge.MoltiplierFactor = 2;
                        gauge.ValueFormatString = "0.0";
                        // A view field of 1500.5 ms, which loads to the nearest millisecond.
                        gauge.HistoricalDataManager.ViewField = TimeSpan.FromTicks(15005000);
                        gauge.HistoricalDataManager.LineColor = Color.Red;
                        gauge.HistoricalDataManager.GraphSize = new Size(100, 40);
                        gauge.HistoricalDataManager.GraphAlignment = ContentAlignment.BottomCenter;
                        gauge.HistoricalDataManager.Visible = true;
                    }

                    string xml = o.ToXml();
                    // A gauge builds its textures from its settings, so it needs its device and area.
                    var loaded = (GenericObject)(o is IGauge ? Activator.CreateInstance(o.GetType(), device, Vector3.Zero, area) : Activator.CreateInstance(o.GetType()));
                    loaded.ParseXml(xml);

                    Assert.Equal(o.ObjectType, loaded.ObjectType);
                    // The sensor kinds keep the common settings.
                    if (o is SensorObject)
                        Assert.Equal(o.AccentColor.ToArgb(), loaded.AccentColor.ToArgb());
                    // Whether a kind rotates is not saved, and only a rotating object writes its
                    // rotation.
                    loaded.CanRotate = o.CanRotate;
                    // The only expected change is the view field, written as 1500.5 and read back
                    // as 1501, so that text is swapped before the whole documents are compared.
                    Assert.Equal(xml.Replace(">1500.5<", ">1501<"), loaded.ToXml());
                }
            }
        }

        [Fact]
        public void ALinkNotYetOnAMapDrawsNothing()
        {
            // A LinkObject made with no device or area; the test passes if Draw returns without
            // throwing.
            new LinkObject().Draw(Vector3.Zero);
        }
    }
}
