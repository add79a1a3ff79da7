/*
 * Checks how the dxArea camera is placed and moved: converting between control pixels and map
 * space, immediate and animated zooms with their MapMoved count, centring on items, the default
 * and global views, wheel and drag input, and saved map views. Animated moves finish later, so
 * Arrive calls DxAreaHost.Pump(20) repeatedly until GetActualMapLocation equals the target or
 * three seconds pass. The camera is a Vector3 whose X and Y are the point looked at and whose Z
 * the zoom calls change. Most tests read it back exactly, and the pixel conversions within small
 * ranges.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using SharpDX;
using Telvato.CommonControls.DxAreaSharp;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Xunit;
using ObjectType = Telvato.CommonControls.DxAreaSharp.dxArea.ObjectType;

namespace Telvato.Tests
{
    public class DxAreaViewTests
    {
        /// <summary>Pumps until the animated move reaches its end.</summary>
        static void Arrive(dxArea area, Vector3 destination)
        {
            // The 3000 ms limit makes a move that never arrives fail on the assert below instead
            // of looping for ever.
            var sw = Stopwatch.StartNew();
            while (area.GetActualMapLocation() != destination && sw.ElapsedMilliseconds < 3000)
                DxAreaHost.Pump(20);
            Assert.Equal(destination, area.GetActualMapLocation());
        }

        [Fact]
        public void PointsAndMapPositionsConvertBothWays()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var camera = new Vector3(250, -120, 300);
                // Placing the camera immediately means no animation is still running while the
                // conversions are checked.
                area.ZoomToPointImmediately(camera);
                // A pixel taken to map space and back should return to itself; the ±1 range
                // absorbs rounding.
                var back = area.Space2Point(area.Point2Space(new Point(120, 45)));
                Assert.InRange(back.X, 119, 121);
                Assert.InRange(back.Y, 44, 46);
                // The centre of the control shows the point the camera looks at.
                var centre = area.Point2Space(new Point(area.Width / 2, area.Height / 2));
                Assert.InRange(centre.X - camera.X, -3, 3);
                Assert.InRange(centre.Y - camera.Y, -3, 3);
            }
        }

        [Fact]
        public void JumpsAndAnimatedZoomsRaiseMapMovedOnceEach()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                // Initialising again, as after each lost device, must not make a move count more than once.
                for (int i = 0; i < 3; i++)
                    Assert.True(area.Init(host.Form));
                // The handler is attached only after the three Init calls, so each later move must
                // add exactly one to the count.
                int moved = 0;
                area.MapMoved += (s, e) => moved++;

                // An immediate jump counts as one move.
                area.ZoomToPointImmediately(new Vector3(10, 20, 800));
                Assert.Equal(new Vector3(10, 20, 800), area.GetActualMapLocation());
                Assert.Equal(1, moved);

                area.ZoomTo(new Vector3(-40, 60, 500));
                Arrive(area, new Vector3(-40, 60, 500));
                // The extra pump gives a trailing MapMoved time to arrive before counting; the
                // animated ZoomTo brings the total to 2.
                DxAreaHost.Pump(100);
                Assert.Equal(2, moved);

                // ZoomIn halves the distance from 500 to 250 and ZoomOut doubles it back; they are
                // moves 3 and 4.
                area.Zoom_ZoomIn();
                Arrive(area, new Vector3(-40, 60, 250));
                area.Zoom_ZoomOut();
                Arrive(area, new Vector3(-40, 60, 500));
                // MaxZoomOut caps the distance, so asking for 5000 ends at 700, the fifth move.
                area.MaxZoomOut = 700;
                area.ZoomTo(new Vector3(-40, 60, 5000));
                Arrive(area, new Vector3(-40, 60, 700));
                DxAreaHost.Pump(100);
                Assert.Equal(5, moved);

                // A move to where the camera already is does nothing.
                area.ZoomTo(new Vector3(-40, 60, 700));
                // The 200 ms pump gives any move time to start and report; the count staying at 5
                // shows none did.
                DxAreaHost.Pump(200);
                Assert.Equal(5, moved);
            }
        }

        [Fact]
        public void ZoomToItemCentresTheItemAndKeepsTheDistance()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                // The arrival checks aim at sensor.CenterPoint rather than at the coordinates
                // passed here.
                var sensor = host.Sensor(100, 80, 31);
                sensor.DeviceID = Guid.NewGuid();
                var camera = new CameraObject(area.getDevice(), new Vector3(-200, 150, 0), area) { UniqueID = 32 };
                area.AddObject(camera);
                var track = new PerimeterTrackObject(area.getDevice(), area);
                // The three nodes lie at (0, 0), (100, 40) and (20, 60).
                track.AddNode(new PerimeterNodeObject(area.getDevice(), new Vector3(0, 0, 0), PerimeterNodeObject.PerimeterNodeType.TerminalFirst, 0));
                track.AddNode(new PerimeterNodeObject(area.getDevice(), new Vector3(100, 40, 0), PerimeterNodeObject.PerimeterNodeType.Internal, 0));
                track.AddNode(new PerimeterNodeObject(area.getDevice(), new Vector3(20, 60, 0), PerimeterNodeObject.PerimeterNodeType.TerminalEnd, 0));
                area.AddObject(track);
                area.ZoomToPointImmediately(new Vector3(0, 0, 600));

                // Each ZoomToItem overload, by name, by UniqueID 32 and by device id, moves only
                // the centre and keeps the current distance of 600.
                area.ZoomToItem(sensor.Name);
                Arrive(area, new Vector3(sensor.CenterPoint.X, sensor.CenterPoint.Y, 600));
                area.ZoomToItem(32);
                Arrive(area, new Vector3(-200, 150, 600));
                area.ZoomToItemByDeviceId(sensor.DeviceID);
                Arrive(area, new Vector3(sensor.CenterPoint.X, sensor.CenterPoint.Y, 600));
                // A track is centred on the box around its nodes.
                area.ZoomToItem(track, 300);
                // The nodes span x 0 to 100 and y 0 to 60, so the box centre is (50, 30); the
                // second argument sets the distance to 300.
                Arrive(area, new Vector3(50, 30, 300));
            }
        }

        [Fact]
        public void TheGlobalViewIgnoresTheHostsDefaultPlaceWhichCenterViewUses()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                // The camera starts away from the default location so that each move below is
                // visible.
                area.ZoomToPointImmediately(new Vector3(5, 5, 50));
                area.SetDefaultLocation(30, -20, 400);

                // CenterView returns the default location it is heading for and moves there with
                // an animation.
                Assert.Equal(new Vector3(30, -20, 400), area.CenterView());
                Arrive(area, new Vector3(30, -20, 400));
                // An empty map is looked at from the default distance of 1000.
                area.ShowGlobalView();
                Arrive(area, new Vector3(0, 0, 1000));
                // Zoom_ShowAll returns to the default location that ShowGlobalView did not use.
                area.Zoom_ShowAll();
                Arrive(area, new Vector3(30, -20, 400));
                // With true the move is immediate, so the position is checked without Arrive.
                area.CenterView(true);
                Assert.Equal(new Vector3(30, -20, 400), area.GetActualMapLocation());
            }
        }

        [Fact]
        public void TheWheelZoomsAndADragOnTheBackgroundPans()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                int moved = 0;
                area.MapMoved += (s, e) => moved++;
                area.ZoomToPointImmediately(new Vector3(0, 0, 300));
                area.MaxZoomOut = 400;

                // One forward notch of 120 goes from 300 to 200, one back returns to 300, and
                // another back stops at 400, the MaxZoomOut set above; with the first jump that
                // makes four moves.
                host.Wheel(120);
                Assert.Equal(200, area.GetActualMapLocation().Z, 3);
                host.Wheel(-120);
                Assert.Equal(300, area.GetActualMapLocation().Z, 3);
                host.Wheel(-120);
                Assert.Equal(400, area.GetActualMapLocation().Z, 3);
                Assert.Equal(4, moved);

                // The map point under the pointer stays under it while the map is dragged.
                var grabbed = area.Point2Space(new Point(100, 100));
                // Pressing and moving raises no MapMoved; the drag is reported once, on release.
                host.Down(100, 100);
                host.Move(160, 130);
                Assert.Equal(4, moved);
                host.Up(160, 130);
                Assert.Equal(5, moved);
                // Comparing the map points under the press pixel and the release pixel checks that
                // the pan follows the pointer to two decimals.
                var now = area.Point2Space(new Point(160, 130));
                Assert.Equal(grabbed.X, now.X, 2);
                Assert.Equal(grabbed.Y, now.Y, 2);
            }
        }

        [Fact]
        public void TwoClicksCreateAViewAndGotoViewLoadsOne()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                Vector3 centre = new Vector3();
                RectangleF bounds = new RectangleF();
                int created = 0;
                // The handler keeps the centre and bounds carried by the last event.
                area.MapViewCreated += (s, c, r) => { created++; centre = c; bounds = r; };

                // After SetNewView the first click only sets one corner and raises nothing; the
                // second click completes the rectangle.
                area.SetNewView();
                host.Click(100, 80);
                Assert.Equal(0, created);
                host.Click(300, 240);
                Assert.Equal(1, created);
                // Once the view is made, the add mode is back to MousePointer and the clicks
                // placed no object on the map.
                Assert.Equal(ObjectType.MousePointer, area.AddObjectType);
                Assert.Empty(area.GetObjectList());
                var upLeft = area.Point2Space(new Point(100, 80));
                var downRight = area.Point2Space(new Point(300, 240));
                // Map Y grows upward while pixel y grows downward, so the height is upLeft.Y minus
                // downRight.Y.
                Assert.Equal(new RectangleF(upLeft.X, upLeft.Y, downRight.X - upLeft.X, upLeft.Y - downRight.Y), bounds);
                Assert.Equal((upLeft.X + downRight.X) / 2, centre.X, 3);
                // The distance is half the height divided by tan(π/8), at which a half-angle of
                // π/8 spans that height; for a height of 200 that gives Z = 100 / 0.414 ≈ 241.4.
                Assert.Equal((upLeft.Y - downRight.Y) / 2 / Math.Tan(Math.PI / 8), centre.Z, 1);

                var near = new MapView { Key = Guid.NewGuid(), CenterPoint = new Vector3(0, 0, 200), Bounds = new System.Windows.Rect(-100, -100, 200, 200) };
                var far = new MapView { Key = Guid.NewGuid(), CenterPoint = new Vector3(0, 0, 900), Bounds = new System.Windows.Rect(-500, -500, 1000, 1000) };
                // far is at index 0 and near at index 1.
                area.MapViews = new List<MapView> { far, near };
                var loaded = new List<MapView>();
                area.MapViewLoaded += (s, v) => loaded.Add(v);
                // GotoView(1) loads near by index and GotoView(far.Key) loads far by key; index 5
                // is out of range and loads nothing, so the loaded list holds just near then far.
                area.GotoView(1);
                area.GotoView(far.Key);
                area.GotoView(5);
                Assert.Equal(new[] { near, far }, loaded);
                Arrive(area, far.CenterPoint);

                // An object inside both views belongs to the nearer one.
                var inBoth = new SensorObject(area.getDevice(), new Vector3(10, 10, 0), area);
                // inFar at x 300 is outside near's bounds of -100 to 100 but inside far's -500 to
                // 500; outside at x 900 lies in neither, so no view is found.
                var inFar = new SensorObject(area.getDevice(), new Vector3(300, 10, 0), area);
                var outside = new SensorObject(area.getDevice(), new Vector3(900, 10, 0), area);
                area.AddObject(inBoth);
                area.AddObject(inFar);
                area.AddObject(outside);
                Assert.Same(near, area.getMapViewContainingObject(inBoth.Name));
                Assert.Same(far, area.getMapViewContainingObject(inFar.Name));
                Assert.Null(area.getMapViewContainingObject(outside.Name));
            }
        }
    }
}
