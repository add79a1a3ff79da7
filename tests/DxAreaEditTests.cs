/*
 * Drives dxArea's editing through input simulated on a DxAreaHost: clicks and drags in the chosen
 * AddObjectType mode place objects, build tracks and polygons, select, move, align, cut, copy and
 * paste, and commands typed at the prompt either run or are handed on. Results are read from the
 * object list, the selection, object positions and the events the area raises, with Point2Space
 * turning each screen point into the world point an object should land on. ItemAdded handlers have
 * to return a Guid, so each returns a new one. Where the area works on timers, DxAreaHost.Pump
 * lets time pass before the asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SharpDX;
using Telvato.CommonControls.DxAreaSharp;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Xunit;
using ObjectType = Telvato.CommonControls.DxAreaSharp.dxArea.ObjectType;

namespace Telvato.Tests
{
    public class DxAreaEditTests
    {
        /// <summary>
        /// Only X and Y are compared, to three decimals; Z is left out.
        /// </summary>
        static void SameSpot(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.X, actual.X, 3);
            Assert.Equal(expected.Y, actual.Y, 3);
        }

        [Fact]
        public void AClickPlacesAnObjectOfTheChosenTypeAtThatPoint()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var chosen = new List<ObjectType>();
                var added = new List<Tuple<GenericObject, ObjectType>>();
                area.AddObjectTypeChanged += (s, t) => chosen.Add(t);
                area.ItemAdded += (s, o, t) => { added.Add(Tuple.Create(o, t)); return Guid.NewGuid(); };
                // Each type is placed on a grid, six to a row, 75 pixels apart from x 40, rows 110
                // apart from y 50; the last, i = 16, lands at (340, 270).
                var types = new[] { ObjectType.Sensor, ObjectType.Camera, ObjectType.TextBox, ObjectType.Link, ObjectType.LinkToObject,
                    ObjectType.GroupObject, ObjectType.PanelAreaObject, ObjectType.Pin, ObjectType.Icon, ObjectType.GeoZoneSensor,
                    ObjectType.GaugeRadial, ObjectType.GaugeLinear, ObjectType.GaugeVertical, ObjectType.GaugeNumeric, ObjectType.GaugeLed,
                    ObjectType.AreaSummary, ObjectType.CommandButtonBiState };
                for (int i = 0; i < types.Length; i++)
                {
                    area.AddObjectType = types[i];
                    var at = new SharpDX.Point(40 + (i % 6) * 75, 50 + (i / 6) * 110);
                    host.Click(at.X, at.Y);

                    // Setting AddObjectType raises AddObjectTypeChanged with that type, and the
                    // click reports exactly one new object, which is the last one in the list.
                    Assert.Equal(types[i], chosen.Last());
                    Assert.Equal(i + 1, added.Count);
                    Assert.Equal(types[i], added[i].Item2);
                    Assert.Same(area.GetObjectList().Last(), added[i].Item1);
                    // The object is centred on the world point under the click.
                    SameSpot(area.Point2Space(at), added[i].Item1.CenterPoint);
                }
                Assert.Equal(types.Length, area.GetObjectList().Count);
            }
        }

        [Fact]
        public void TracksAreBuiltClickByClickAndFinishedAsEnterDoes()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var added = new List<Tuple<GenericObject, ObjectType>>();
                var tracksAdded = new List<int>();
                // Tracks get IDs 40 + the count added, so the first track, the only reported
                // object, becomes 41, which PerimeterTrackAdded then passes on.
                area.ItemAdded += (s, o, t) => { added.Add(Tuple.Create(o, t)); if (o is PerimeterTrackObject) ((PerimeterTrackObject)o).ID = 40 + added.Count; return Guid.NewGuid(); };
                area.PerimeterTrackAdded += (s, n) => tracksAdded.Add(n);
                var clicks = new[] { new SharpDX.Point(80, 250), new SharpDX.Point(200, 280), new SharpDX.Point(330, 230) };

                area.AddObjectType = ObjectType.PerimeterNode;
                foreach (var c in clicks)
                    host.Click(c.X, c.Y);
                var track = Assert.IsType<PerimeterTrackObject>(Assert.Single(area.GetObjectList()));
                // Three clicks give one track whose nodes are numbered 0, 1, 2 in click order.
                Assert.Equal(new[] { 0, 1, 2 }, track.Nodes.Select(n => n.NodeIndex));
                for (int i = 0; i < clicks.Length; i++)
                    SameSpot(area.Point2Space(clicks[i]), track.Nodes[i].CenterPoint);
                // Nothing is reported while the track is still being built.
                Assert.Empty(added);

                // Enter finishes the track; a track of a single node is dropped instead.
                area.StopPerimeter();
                Assert.Equal(PerimeterNodeObject.PerimeterNodeType.TerminalEnd, track.Nodes.Last().NodeType);
                Assert.Same(track, added.Single().Item1);
                Assert.Equal(ObjectType.PerimeterTrack, added.Single().Item2);
                Assert.Equal(new[] { 41 }, tracksAdded);
                // A single click and StopPerimeter leave the list holding only the first track.
                host.Click(420, 60);
                area.StopPerimeter();
                Assert.Same(track, Assert.Single(area.GetObjectList()));

                area.AddObjectType = ObjectType.GeoZonePerimeter;
                host.Click(60, 60);
                host.Click(180, 40);
                area.StopPerimeter();
                var zone = Assert.IsType<GeoZoneTrackObject>(area.GetObjectList().Last());
                // Two clicks are enough for a geo zone, whose last node ends it and which is
                // reported as GeoZonePerimeter.
                Assert.Equal(2, zone.Nodes.Length);
                Assert.Equal(PerimeterNodeObject.PerimeterNodeType.TerminalEnd, zone.Nodes[1].NodeType);
                Assert.Equal(Tuple.Create((GenericObject)zone, ObjectType.GeoZonePerimeter), added.Last());
            }
        }

        [Fact]
        public void AGroupPolygonTakesANodePerClickAndClosesAsEnterDoes()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var added = new List<GenericObject>();
                // The handler asserts the type itself, so a wrong type fails inside the event.
                area.ItemAdded += (s, o, t) => { Assert.Equal(ObjectType.SensorGroupArea, t); added.Add(o); return Guid.NewGuid(); };

                area.AddObjectType = ObjectType.SensorGroupArea;
                host.Click(100, 100);
                host.Click(300, 100);
                host.Click(200, 300);
                var polygon = Assert.IsType<SensorGroupArea>(Assert.Single(area.GetObjectList()));
                Assert.Equal(3, polygon.GetNodes().Count);
                // After three nodes the polygon is still in Editing and unreported; only
                // StopPolygon closes and reports it.
                Assert.True(polygon.Editing);
                Assert.Empty(added);

                area.StopPolygon();
                Assert.True(polygon.Closed);
                Assert.False(polygon.Editing);
                Assert.Same(polygon, added.Single());
            }
        }

        [Fact]
        public void OnAMapWithABackgroundGroupNodesLandWhereClickedAndAClickOnTheFirstClosesThePolygon()
        {
            var file = DxAreaBackgroundTests.WriteDxf();
            try
            {
                using (var host = new DxAreaHost())
                {
                    var area = host.Area;
                    // The 100 x 50 test drawing becomes the background, then the view zooms to
                    // world (0, 0) at distance 300, and pumping lets the zoom settle.
                    area.set_Data(new MemoryStream(area.ConvertAutocad(file, out SharpDX.RectangleF rect)));
                    area.ZoomToPointImmediately(new Vector3(0, 0, 300));
                    DxAreaHost.Pump(50);
                    // A translate of -50 and -25, half the drawing's extents, moves the drawing's
                    // centre (50, 25) to the origin.
                    Assert.Equal(new Vector3(-50, -25, 0), area.GetWorldTranslate());
                    var added = new List<GenericObject>();
                    area.ItemAdded += (s, o, t) => { added.Add(o); return Guid.NewGuid(); };

                    area.AddObjectType = ObjectType.SensorGroupArea;
                    var clicks = new[] { new SharpDX.Point(100, 80), new SharpDX.Point(330, 90), new SharpDX.Point(220, 280) };
                    foreach (var c in clicks)
                    {
                        host.Click(c.X, c.Y);
                        DxAreaHost.Pump(50);
                    }
                    var polygon = Assert.IsType<SensorGroupArea>(Assert.Single(area.GetObjectList()));
                    var nodes = polygon.GetNodes();
                    for (int i = 0; i < clicks.Length; i++)
                    {
                        SameSpot(area.Point2Space(clicks[i]), nodes[i].CenterPoint);
                        // CenterPoint2d is the node's screen position, within 2 pixels of the
                        // click in X and Y added together.
                        Assert.InRange(Math.Abs(nodes[i].CenterPoint2d.X - clicks[i].X) + Math.Abs(nodes[i].CenterPoint2d.Y - clicks[i].Y), 0, 2);
                    }

                    // A click 4 pixels right of and 3 above the first node closes the polygon.
                    host.Click(clicks[0].X + 4, clicks[0].Y - 3);
                    Assert.True(polygon.Closed);
                    // The closing click snaps onto the first node, which it does not add again.
                    Assert.Equal(clicks.Length, nodes.Count);
                    Assert.Same(polygon, added.Single());
                    // The centre, which ZoomToItem and the XML use, is the middle of the nodes' box.
                    DxAreaHost.Pump(100);
                    // After a pump the polygon's centre is within 1.5 of the midpoint between the
                    // smallest and largest node coordinates on each axis.
                    Assert.InRange(Math.Abs(polygon.CenterPoint.X - (nodes.Min(n => n.CenterPoint.X) + nodes.Max(n => n.CenterPoint.X)) / 2), 0, 1.5);
                    Assert.InRange(Math.Abs(polygon.CenterPoint.Y - (nodes.Min(n => n.CenterPoint.Y) + nodes.Max(n => n.CenterPoint.Y)) / 2), 0, 1.5);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheObjectListFindsAddsReplacesAndDeletes()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var device = Guid.NewGuid();
                var a = host.Sensor(100, 100, 5);
                var b = host.Sensor(200, 100, 6);
                var camera = new CameraObject(area.getDevice(), new Vector3(), area) { UniqueID = 5, DeviceID = device };
                area.AddObject(camera);
                b.DeviceID = device;
                var deleted = new List<Tuple<GenericObject, ObjectType>>();
                area.ItemDeleted += (s, o, t) => { deleted.Add(Tuple.Create(o, t)); return 0; };

                Assert.Equal(new GenericObject[] { a, b, camera }, area.GetObjectList());
                Assert.Same(b, area.GetItem(b.Name));
                Assert.Null(area.GetItem(Guid.NewGuid()));
                // Looks up by object type and UniqueID, finding the camera given 5.
                Assert.Same(camera, area.GetItem(ObjectType.Camera, 5));
                // Matches on DeviceID, in list order: b, then the camera.
                Assert.Equal(new GenericObject[] { b, camera }, area.GetMapObjects_byDeviceId(device));

                area.DeleteItem(a);
                // The deletion is reported once, with the object and its type.
                Assert.Equal(Tuple.Create((GenericObject)a, ObjectType.Sensor), deleted.Single());
                Assert.Null(area.GetItem(a.Name));

                area.SelectItem(b.Name);
                var other = new System.Collections.ObjectModel.ObservableCollection<GenericObject> { a };
                // SetObjectList keeps the given collection itself, not a copy, and the selection
                // made just before is cleared.
                area.SetObjectList(other);
                Assert.Same(other, area.GetObjectList());
                Assert.Empty(area.GetSelectedItems());
            }
        }

        /// <summary>Answers the next message box with the named button.</summary>
        static void Answer(DxAreaHost host, string button) => ModelFormsTests.WhenShown(f => f != host.Form, f => ModelFormsTests.Shown(f, button).PerformClick());

        [Fact]
        public void DeletingTheSelectionAsksFirst()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var a = host.Sensor(100, 100);
                var b = host.Sensor(200, 100);
                var deleted = new List<GenericObject>();
                area.ItemDeleted += (s, o, t) => { deleted.Add(o); return 0; };
                host.Command("select all");

                // Each answer is registered before the DeleteSelectedItems call that shows the
                // box.
                Answer(host, "No");
                area.DeleteSelectedItems();
                // No keeps both objects and reports no deletion.
                Assert.Equal(2, area.GetObjectList().Count);
                Assert.Empty(deleted);

                Answer(host, "Yes");
                area.DeleteSelectedItems();
                Assert.Empty(area.GetObjectList());
                // Yes deletes both, reports each in list order and empties the selection.
                Assert.Equal(new GenericObject[] { a, b }, deleted);
                Assert.Empty(area.GetSelectedItems());
            }
        }

        [Fact]
        public void SelectItemSelectsOneObjectByName()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var a = host.Sensor(100, 100);
                var b = host.Sensor(200, 100);

                Assert.Same(a, area.SelectItem(a.Name));
                Assert.Same(b, area.SelectItem(b.Name));
                // Selecting by name replaces the selection instead of adding to it, so only b
                // stays selected.
                Assert.Equal(new GenericObject[] { b }, area.GetSelectedItems());
                Assert.False(a.Selected);

                // An unknown name leaves nothing selected.
                Assert.Null(area.SelectItem(Guid.NewGuid()));
                Assert.Empty(area.GetSelectedItems());
                area.SelectItem(a.Name);
                area.DeselectAllObjects();
                Assert.Empty(area.GetSelectedItems());
                Assert.False(a.Selected);
            }
        }

        [Fact]
        public void ClicksReportTheObjectOrTheBackgroundAndChangeTheSelectionOnce()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var sensor = host.Sensor(100, 100);
                var link = new LinkToObject(area.getDevice(), area.Point2Space(new SharpDX.Point(300, 100)), area) { LinkedObject = sensor };
                area.AddObject(link);
                var events = new List<string>();
                area.ItemMouseDown += (s, o) => events.Add("down " + (o == sensor ? "sensor" : "link"));
                area.ItemClicked += (s, o) => events.Add("clicked");
                area.ItemDoubleClick += (s, o) => events.Add("double " + (o == sensor ? "sensor" : "link"));
                area.Background_Click += (s, e) => events.Add("background");
                area.SelectionChanged += s => events.Add("selection");
                var points = new List<Vector3>();
                area.PointClickedLocation += (s, p) => points.Add(p);

                host.Click(100, 100);
                host.Click(100, 100);
                host.Click(400, 300);
                // The first click on the sensor gives a mouse-down and a selection change; the
                // second only a mouse-down, since nothing changes; the empty spot gives a
                // background click and clears the selection. All three clicks report a world
                // point.
                Assert.Equal(new[] { "down sensor", "selection", "down sensor", "background", "selection" }, events);
                Assert.Equal(3, points.Count);
                SameSpot(area.Point2Space(new SharpDX.Point(400, 300)), points[2]);

                // In run mode a press is a click too; a double click on a link reports what it links to.
                events.Clear();
                area.ActualMode = dxArea.ActiveMode.RunMode;
                host.Click(300, 100);
                host.DoubleClick(300, 100);
                // ItemClicked comes first, then the mouse-down on the link and its selection
                // change, then the double-click report, which names the sensor the link points to.
                Assert.Equal(new[] { "clicked", "down link", "selection", "double sensor" }, events);
                Assert.Equal(new GenericObject[] { link }, area.GetSelectedItems());
            }
        }

        [Fact]
        public void ARubberBandSelectsWhatItCoversAndReportsEachChangeOnce()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var a = host.Sensor(100, 100);
                var b = host.Sensor(200, 200);
                host.Sensor(400, 300);
                int changes = 0;
                area.SelectionChanged += s => changes++;
                area.AddObjectType = ObjectType.SelectionTool;
                host.Move(50, 50, MouseButtons.None);
                host.Down(50, 50);
                host.Move(150, 150);
                // Pumped mid-drag, the band applies the selection before the button is released:
                // at (150, 150) it covers only a.
                DxAreaHost.Pump(150);
                Assert.Equal(new GenericObject[] { a }, area.GetSelectedItems());
                Assert.Equal(1, changes);

                host.Move(250, 250);
                DxAreaHost.Pump(150);
                host.Up(250, 250);
                Assert.Equal(new GenericObject[] { a, b }, area.GetSelectedItems());
                // Each change counts once: the band to (150, 150) selects a, stretched to (250,
                // 250) it adds b, and the sensor at (400, 300) stays out.
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void DraggingMovesTheSelectedObjectsAndReportsIt()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var sensor = host.Sensor(100, 100);
                var before = sensor.CenterPoint;
                int moved = 0;
                area.MapItemLocationChanged += () => moved++;
                area.AddObjectType = ObjectType.MousePointer;

                // The first click selects the sensor; pressing, moving and releasing then drag it
                // by the world distance between the two screen points.
                host.Click(100, 100);
                host.Down(100, 100);
                host.Move(180, 140);
                host.Up(180, 140);
                SameSpot(before + area.Point2Space(new SharpDX.Point(180, 140)) - area.Point2Space(new SharpDX.Point(100, 100)), sensor.CenterPoint);
                // The click and the drag together raise MapItemLocationChanged twice.
                Assert.Equal(2, moved);
            }
        }

        [Fact]
        public void AligningAndSpacingPlaceTheSelectedObjects()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var sensors = new[] { host.Sensor(100, 100), host.Sensor(300, 200), host.Sensor(150, 300) };
                var x = sensors.Select(o => o.CenterPoint.X).ToArray();
                var y = sensors.Select(o => o.CenterPoint.Y).ToArray();
                host.Command("select all");

                // With no listener the alignment still runs.
                area.AlignSelectedObject(dxArea.AlignType.HorizontalLeft);
                // HorizontalLeft gives every object the X of the first sensor, the leftmost at
                // screen x 100.
                Assert.All(sensors, o => Assert.Equal(x[0], o.CenterPoint.X));
                int reported = 0;
                area.MapItemLocationChanged += () => reported++;
                area.AlignSelectedObject(dxArea.AlignType.VerticalTop);
                Assert.All(sensors, o => Assert.Equal(y[0], o.CenterPoint.Y));
                // One alignment with a listener gives one report.
                Assert.Equal(1, reported);
                area.AlignSelectedObject(dxArea.AlignType.VerticalMiddle);
                // After VerticalTop all Ys are equal, so VerticalMiddle moves nothing.
                Assert.All(sensors, o => Assert.Equal(y[0], o.CenterPoint.Y));

                sensors[1].CenterPoint = new Vector3(0, 0, 0);
                sensors[2].CenterPoint = new Vector3(10, 0, 0);
                sensors[0].CenterPoint = new Vector3(40, 0, 0);
                // Sorted by X the objects sit at 0, 10 and 40; the two ends stay and the middle
                // one moves to 20, making both gaps 20.
                area.UniformaSpaziatura(dxArea.DirectionType.Horizontal);
                Assert.Equal(new float[] { 40, 0, 20 }, sensors.Select(o => o.CenterPoint.X));

                // A single selected object stays where it is.
                area.SelectItem(sensors[2].Name);
                area.UniformaSpaziatura(dxArea.DirectionType.Horizontal);
                // Alone, sensors[2] stays at X 20.
                Assert.Equal(new Vector3(20, 0, 0), sensors[2].CenterPoint);
            }
        }

        [Fact]
        public void ANeverSetClipboardIsEmptyAndPastesNothing()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                host.Sensor(100, 100);
                // Cutting with nothing selected does nothing.
                area.AllowCutPasteObjects = true;
                area.SetClipboard(enumClipboardMode.Move);
                // The mode does not switch to MoveItems and the clipboard stays empty, so the
                // paste below adds nothing.
                Assert.NotEqual(ObjectType.MoveItems, area.AddObjectType);
                Assert.True(area.IsClipboardEmpty());
                area.PasteItems(enumClipboardMode.Copy);
                Assert.Single(area.GetObjectList());
            }
        }

        [Fact]
        public void CutObjectsArePastedWhereThePointerIs()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var a = host.Sensor(100, 100);
                var b = host.Sensor(140, 120);
                var offset = b.CenterPoint - a.CenterPoint;
                var moved = new List<List<GenericObject>>();
                area.MapItemsMoved += (s, items) => moved.Add(items);
                host.Command("select all");
                DxAreaHost.Pump(50);

                // Cutting is refused until the host allows it.
                area.SetClipboard(enumClipboardMode.Move);
                Assert.NotEqual(ObjectType.MoveItems, area.AddObjectType);
                area.AllowCutPasteObjects = true;
                area.SetClipboard(enumClipboardMode.Move);
                // Once allowed, cutting enters MoveItems mode and holds both selected objects, a
                // then b.
                Assert.Equal(ObjectType.MoveItems, area.AddObjectType);
                Assert.False(area.IsClipboardEmpty());
                Assert.Equal(new GenericObject[] { a, b }, area.GetClipboard().Select(o => o.Item));

                // The pointer moves to (300, 250) with no button held, and the paste uses its
                // world point.
                host.Move(300, 250, MouseButtons.None);
                area.PasteItems(area.ClipboardMode);
                var cursor = area.Point2Space(new SharpDX.Point(300, 250));
                // The pair is centred on the pointer: a lands at the cursor minus half the a-to-b
                // offset, within 3 units, and b keeps its offset from a.
                Assert.InRange(Math.Abs(a.CenterPoint.X - (cursor.X - offset.X / 2)), 0, 3);
                Assert.InRange(Math.Abs(a.CenterPoint.Y - (cursor.Y - offset.Y / 2)), 0, 3);
                SameSpot(a.CenterPoint + offset, b.CenterPoint);
                // MapItemsMoved fires twice, the first time with both objects.
                Assert.Equal(2, moved.Count);
                Assert.Equal(new GenericObject[] { a, b }, moved[0]);

                // Out of a group: an object the map does not hold goes exactly to the pointer, once the host has created it.
                var fromGroup = new SensorObject(area.getDevice(), new Vector3(), area);
                var asked = new List<Guid>();
                var created = new List<GenericObject>();
                // Answering false says the object is not on the map, so pasting asks the host to
                // create it.
                area.CheckIfMapObjectExists += (s, id) => { asked.Add(id); return false; };
                area.MapItemCreationRequest += (s, o) => created.Add(o);
                moved.Clear();
                // The list form of SetClipboard takes the given items rather than the current
                // selection.
                area.SetClipboard(enumClipboardMode.MoveFromGroup, new List<strucSelection> { new strucSelection { Item = fromGroup } });
                area.PasteItems(enumClipboardMode.MoveFromGroup);
                // A single object has no offset to centre, so it lands exactly on the pointer.
                SameSpot(cursor, fromGroup.CenterPoint);
                Assert.Equal(new[] { fromGroup.Name }, asked);
                Assert.Equal(new GenericObject[] { fromGroup }, created);
                Assert.Same(fromGroup, area.GetObjectList().Last());
                Assert.Equal(new GenericObject[] { fromGroup }, moved.Single());
            }
        }

        [Fact]
        public void CopiesAndDuplicatesArePastedWhereThePointerIs()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var sensor = host.Sensor(100, 100, 12);
                var added = new List<Tuple<GenericObject, ObjectType>>();
                area.ItemAdded += (s, o, t) => { added.Add(Tuple.Create(o, t)); return Guid.NewGuid(); };
                area.AllowCopyPasteObjects = true;
                area.AllowDuplicateObjects = true;
                area.SelectItem(sensor.Name);
                DxAreaHost.Pump(50);
                host.Move(300, 250, MouseButtons.None);
                var cursor = area.Point2Space(new SharpDX.Point(300, 250));

                area.SetClipboard(enumClipboardMode.Copy);
                // Copy mode shows as PasteItem, and the pasted copy is reported with that type.
                Assert.Equal(ObjectType.PasteItem, area.AddObjectType);
                area.PasteItems(enumClipboardMode.Copy);
                var copy = Assert.IsType<SensorObject>(added.Single().Item1);
                Assert.Equal(ObjectType.PasteItem, added.Single().Item2);
                // The copy keeps UniqueID 12 but gets a Name of its own.
                Assert.Equal(12, copy.UniqueID);
                Assert.NotEqual(sensor.Name, copy.Name);
                SameSpot(cursor, copy.CenterPoint);

                area.SelectItem(sensor.Name);
                // Duplicate mode pastes a LinkToObject pointing at the source sensor rather than a
                // second sensor, its X and Y within 3 units of the pointer.
                area.SetClipboard(enumClipboardMode.Duplicate);
                Assert.Equal(ObjectType.DuplicateItems, area.AddObjectType);
                area.PasteItems(enumClipboardMode.Duplicate);
                var link = Assert.IsType<LinkToObject>(added.Last().Item1);
                Assert.Equal(ObjectType.LinkToObject, added.Last().Item2);
                Assert.Same(sensor, link.LinkedObject);
                Assert.InRange(Vector3.Distance(cursor, new Vector3(link.CenterPoint.X, link.CenterPoint.Y, 0)), 0, 3);
                // The list now holds the sensor, its copy and the link.
                Assert.Equal(3, area.GetObjectList().Count);
            }
        }

        [Fact]
        public void ThePromptRunsItsOwnCommandsAndHandsOnTheRest()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var sensor = host.Sensor(100, 100);
                var camera = new CameraObject(area.getDevice(), new Vector3(), area);
                area.AddObject(camera);
                var requests = new List<string>();
                area.CommandRequest += (s, c) => requests.Add(c);

                host.Command("change backcolor Red");
                // Compared through ToArgb, because Color equality also looks at the colour's name,
                // so named Red would not equal an ARGB red.
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), area.BackColor.ToArgb());
                host.Command("select all");
                Assert.Equal(new GenericObject[] { sensor, camera }, area.GetSelectedItems());
                // "select all sensors" replaces the previous selection, dropping the camera.
                host.Command("select all sensors");
                Assert.Equal(new GenericObject[] { sensor }, area.GetSelectedItems());
                Assert.True(sensor.Selected);
                Assert.False(camera.Selected);
                // Commands the prompt handles itself raise no CommandRequest.
                Assert.Empty(requests);

                host.Command("open map 3");
                // A command it does not handle is passed on as typed.
                Assert.Equal(new[] { "open map 3" }, requests);
            }
        }

        [Fact]
        public void AnOpeningIsToggledBetweenTwoSelectedTrackNodes()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                // Four nodes in a row at y 200, from x 60 to 360 in steps of 100.
                area.AddObjectType = ObjectType.PerimeterNode;
                foreach (var x in new[] { 60, 160, 260, 360 })
                    host.Click(x, 200);
                area.StopPerimeter();
                var nodes = ((PerimeterTrackObject)area.GetObjectList().Single()).Nodes;
                var changed = new List<Tuple<GenericObject, PerimeterNodeObject.PerimeterNodeType>>();
                area.PerimeterNodeTypeChanged += (s, o, t) => changed.Add(Tuple.Create(o, t));

                area.AddObjectType = ObjectType.SelectionTool;
                host.Move(110, 150, MouseButtons.None);
                host.Down(110, 150);
                host.Move(310, 250);
                DxAreaHost.Pump(100);
                host.Up(310, 250);
                // The band from (110, 150) to (310, 250) covers only the middle nodes at x 160 and
                // 260.
                Assert.Equal(new GenericObject[] { nodes[1], nodes[2] }, area.GetSelectedItems());

                // With two neighbouring nodes selected the toggle opens a gap: the first becomes
                // an end, the second a start, each change reported.
                area.ApriChiudiPortaSuTrattaPerimetrale();
                Assert.Equal(PerimeterNodeObject.PerimeterNodeType.TerminalEnd, nodes[1].NodeType);
                Assert.Equal(PerimeterNodeObject.PerimeterNodeType.TerminalFirst, nodes[2].NodeType);
                Assert.Equal(new[] { Tuple.Create((GenericObject)nodes[1], PerimeterNodeObject.PerimeterNodeType.TerminalEnd),
                    Tuple.Create((GenericObject)nodes[2], PerimeterNodeObject.PerimeterNodeType.TerminalFirst) }, changed);

                // A second toggle within half a second is ignored; after it the opening closes.
                area.ApriChiudiPortaSuTrattaPerimetrale();
                Assert.Equal(2, changed.Count);
                DxAreaHost.Pump(600);
                area.ApriChiudiPortaSuTrattaPerimetrale();
                // After 600 milliseconds the toggle acts again and returns both nodes to Internal,
                // two more reports for four in all.
                Assert.Equal(PerimeterNodeObject.PerimeterNodeType.Internal, nodes[1].NodeType);
                Assert.Equal(PerimeterNodeObject.PerimeterNodeType.Internal, nodes[2].NodeType);
                Assert.Equal(4, changed.Count);
            }
        }
    }
}
