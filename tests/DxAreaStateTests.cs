/*
 * Drives a dxArea created by DxAreaHost through its state-setting calls and checks which map
 * objects each call reaches. The calls cover colours and warnings set by unique id, name or device
 * id, group, zone, button and camera-link states, animation flags, the icon a zone marker draws,
 * and the values gauges store. Each test builds its objects on the host's area and adds them with
 * AddObject. It then calls one area method and reads the objects' own properties back. Several
 * objects share an id or a device id on purpose, so a test can show whether one call reaches every
 * match, skips some by type, or stops at the first.
 */
using System;
using Color = System.Drawing.Color;
using System.Linq;
using System.Reflection;
using SharpDX;
using Telvato.CommonControls.DxAreaSharp;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Xunit;
using ObjectType = Telvato.CommonControls.DxAreaSharp.dxArea.ObjectType;

namespace Telvato.Tests
{
    public class DxAreaStateTests
    {
        [Fact]
        public void SensorAndObjectStatesReachEveryMatchIncludingLinkedOnes()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var device = Guid.NewGuid();
                // The third argument is the id that SetSensorObjectState(7, …) below must match,
                // together with the track and the linked sensor that also carry 7.
                var sensor = host.Sensor(100, 100, 7);
                var other = host.Sensor(200, 100, 8);
                var track = new PerimeterTrackObject(area.getDevice(), area) { UniqueID = 7 };
                area.AddObject(track);
                // linkedOnly is never added to the area itself; the id-7 call can reach it only by
                // following the LinkToObject that points at it.
                var linkedOnly = new SensorObject(area.getDevice(), new Vector3(), area) { UniqueID = 7 };
                area.AddObject(new LinkToObject(area.getDevice(), new Vector3(50, 50, 0), area) { LinkedObject = linkedOnly });
                var cameras = new[] { new CameraObject(area.getDevice(), new Vector3(), area) { DeviceID = device }, new CameraObject(area.getDevice(), new Vector3(), area) { DeviceID = device } };
                area.AddObject(cameras[0]);
                area.AddObject(cameras[1]);
                // other gets the cameras' device id after it is made, so the Camera-typed
                // device-id call below has to skip it by type, not by id.
                other.DeviceID = device;

                area.SetSensorObjectState(7, Color.Red);
                Assert.All(new GenericObject[] { sensor, track, linkedOnly }, o => Assert.Equal(Color.Red, o.BaseColor));
                // other was made with id 8, so the id-7 call leaves its colour unchanged.
                Assert.NotEqual(Color.Red, other.BaseColor);

                // A name matches a single object; the call both raises the warning flag and sets
                // the colour.
                area.SetMapObjectState(other.Name, true, Color.Blue);
                Assert.True(other.ShowWarning);
                Assert.Equal(Color.Blue, other.BaseColor);

                area.SetMapObjectState_byDeviceId(device, true, Color.Green, ObjectType.Camera);
                Assert.All(cameras, c => { Assert.True(c.ShowWarning); Assert.Equal(Color.Green, c.BaseColor); });
                // other shares the device id but is a sensor, so the Camera-typed call leaves it
                // Blue from the earlier step.
                Assert.Equal(Color.Blue, other.BaseColor);
            }
        }

        [Fact]
        public void GroupZoneAndButtonStatesReachTheirObjects()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                // The group (id 3) and the group area (id 4) are both reached through
                // SetSensorGroupObjectState, one call for each id.
                var group = new GroupObject(area.getDevice(), new Vector3(), area) { UniqueID = 3, Description = "Hall" };
                var groupArea = new SensorGroupArea(area) { UniqueID = 4, Description = "Yard" };
                // The zone sensor and the zone track share id 5, so one SetGeoZoneStatus call can
                // be seen to reach both kinds.
                var zoneSensor = new GeoZoneSensorObject(area.getDevice(), new Vector3(), area) { UniqueID = 5 };
                var zoneTrack = new GeoZoneTrackObject(area.getDevice(), area) { UniqueID = 5 };
                var deviceId = Guid.NewGuid();
                // The button gets both a UniqueID and a DeviceID, so both SetButtonState overloads
                // can be checked against the same object.
                var button = new ButtonObject(area.getDevice(), "Gate", new Vector3(), area) { UniqueID = 6, DeviceID = deviceId };
                foreach (var o in new GenericObject[] { group, groupArea, zoneSensor, zoneTrack, button })
                    area.AddObject(o);

                area.SetSensorGroupObjectState(3, GroupObject.enumGroupObjectStatus.Alarm, true, Color.Orange);
                area.SetSensorGroupObjectState(4, GroupObject.enumGroupObjectStatus.Alarm, true, Color.Purple);
                Assert.True(group.ShowWarning);
                Assert.Equal(Color.Orange, group.BaseColor);
                Assert.Equal(GroupObject.enumGroupObjectStatus.Alarm, group.Status);
                Assert.Equal(GroupObject.enumGroupObjectStatus.Alarm, groupArea.Status);
                // After the state call each tooltip equals the object's Description, "Hall" for
                // the group and "Yard" for the area.
                Assert.Equal("Hall", group.TooltipText);
                Assert.Equal(Color.Purple, groupArea.BaseColor);
                Assert.Equal("Yard", groupArea.TooltipText);

                area.SetGeoZoneStatus(5, Color.Yellow);
                Assert.Equal(Color.Yellow, zoneSensor.BaseColor);
                Assert.Equal(Color.Yellow, zoneTrack.BaseColor);

                // The Guid overload matches by device id and the int overload by UniqueID; the
                // second call undoes the first, so a pass shows both found the button.
                area.SetButtonState(deviceId, ButtonObject.enumBiStateState.On);
                Assert.Equal(ButtonObject.enumBiStateState.On, button.State);
                area.SetButtonState(6, ButtonObject.enumBiStateState.Off);
                Assert.Equal(ButtonObject.enumBiStateState.Off, button.State);
            }
        }

        [Fact]
        public void ACamerasLinkStatusShowsInItsTooltip()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                // The Description becomes the first line of the camera's tooltip.
                var camera = new CameraObject(area.getDevice(), new Vector3(), area) { UniqueID = 9, Description = "Gate" };
                area.AddObject(camera);

                area.SetCameraObjectLinkStatus(9, CameraObject.CameraState.OffLine);
                Assert.Equal(CameraObject.CameraState.OffLine, camera.LinkStatus);
                // OffLine adds a second line after a newline, so "Gate" becomes "Gate\nOffline";
                // setting OnLine afterwards removes it, leaving only the description.
                Assert.Equal("Gate\nOffline", camera.TooltipText);
                area.SetCameraObjectLinkStatus(9, CameraObject.CameraState.OnLine);
                Assert.Equal("Gate", camera.TooltipText);
            }
        }

        [Fact]
        public void AnimationIsSetOnTheMatchesAndClearedOnAll()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var device = Guid.NewGuid();
                // a and b share id 1 and, below, the same device id; a is added first, which is
                // the one the by-device and by-id calls reach.
                var a = host.Sensor(100, 100, 1);
                var b = host.Sensor(200, 100, 1);
                a.DeviceID = device;
                b.DeviceID = device;
                // target is never added on its own; only the link that points at it is, so the
                // name call must follow the link.
                var target = new CameraObject(area.getDevice(), new Vector3(), area);
                area.AddObject(new LinkToObject(area.getDevice(), new Vector3(), area) { LinkedObject = target });

                // By device or id only the first match changes; by name a link's target changes too.
                area.SetObjectAnimatedByDeviceId(true, device, ObjectType.Sensor);
                Assert.True(a.Animated);
                Assert.False(b.Animated);
                // The Camera type filter excludes both sensors, so b stays off even though its id
                // is 1.
                area.SetObjectAnimated(true, 1, ObjectType.Camera);
                Assert.False(b.Animated);
                area.SetObjectAnimatedByName(true, b.Name, ObjectType.Sensor);
                Assert.True(b.Animated);
                area.SetObjectAnimated(true, target.Name);
                Assert.True(target.Animated);

                // After clearing, no object in GetObjectList is animated; setting by id 1 again
                // reaches a, the first match.
                area.ClearAnimationAllObject();
                Assert.False(area.GetObjectList().Any(o => o.Animated));
                area.SetObjectAnimated(true, 1, ObjectType.Sensor);
                Assert.True(a.Animated);
            }
        }

        [Fact]
        public void AZoneMarkerDrawsTheIconOfItsStatus()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                // The panel is never added to the area; the test reads the position Draw leaves in
                // the area's StaticSprite transform.
                var panel = new PanelAreaObject(area.getDevice(), new Vector3(), area);
                // The three icons are made 16, 24 and 40 pixels wide; Draw centres the one it draws.
                foreach (var icon in new[] { Tuple.Create("_tOff", 16), Tuple.Create("_tOn", 24), Tuple.Create("_tTempOn", 40) })
                    typeof(PanelAreaObject).GetField(icon.Item1, BindingFlags.Instance | BindingFlags.NonPublic)
                        .SetValue(panel, dxArea.Bitmap2Texture(new System.Drawing.Bitmap(icon.Item2, icon.Item2), area.getDevice()));
                // left sets a status, draws the panel and returns M41, the x translation of the
                // sprite transform, which is the left edge the icon was drawn at.
                Func<PanelAreaObject.enumAreaStatus, float> left = status =>
                {
                    panel.AreaStatus = status;
                    panel.Draw(panel.CenterPoint);
                    return area.StaticSprite.Transform.M41;
                };
                // The Off icon is 16 wide, so its left edge plus 8 gives the centre point that
                // every icon is drawn around.
                var centre = left(PanelAreaObject.enumAreaStatus.Off) + 8;

                // The centre minus each left edge is half of that icon's width: On gives 24 / 2 =
                // 12, TempOn gives 40 / 2 = 20, and Unknown gives 8, the half-width of a 16-pixel
                // icon.
                Assert.Equal(new float[] { 12, 20, 8 }, new[] { PanelAreaObject.enumAreaStatus.On, PanelAreaObject.enumAreaStatus.TempOn,
                    PanelAreaObject.enumAreaStatus.Unknown }.Select(s => centre - left(s)));
            }
        }

        [Fact]
        public void GaugesTakeTheHostsValues()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var radial = new GaugeRadialObject(area.getDevice(), new Vector3(), area);
                var numeric = new GaugeNumericObject(area.getDevice(), new Vector3(), area);
                var led = new GaugeLedObject(area.getDevice(), new Vector3(), area);

                // Setting Value feeds the gauge's history, and setting Maximum becomes the
                // history's MaxY.
                radial.Value = 42;
                Assert.Equal(42, radial.HistoricalDataManager.GetLastValue());
                radial.Maximum = 80;
                Assert.Equal(80, radial.HistoricalDataManager.MaxY);

                // The numeric readout is sized to its text.
                numeric.Value = 1;
                var narrow = numeric.Size.Width;
                numeric.Value = 123456;
                Assert.True(numeric.Size.Width > narrow);

                // A LED is on for any value but zero.
                led.Value = 5;
                // Reading back 1 after setting 5 shows the LED keeps only an on or off value, and
                // its history records that same 1.
                Assert.Equal(1, led.Value);
                Assert.Equal(1, led.HistoricalDataManager.GetLastValue());
                led.Value = 0;
                Assert.Equal(0, led.HistoricalDataManager.GetLastValue());
            }
        }
    }
}
