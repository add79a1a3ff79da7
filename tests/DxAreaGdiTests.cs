/*
 * Tests a GDI map viewer, dxAreaGdi, against a live dxArea held by DxAreaHost. Each test converts
 * a generated raster image or DXF drawing with the dxArea, then opens the resulting bytes in a
 * dxAreaGdi on the same form, together with serialized sensors, groups or perimeters. It then
 * checks pixels and object bounds read back from the rendered bitmaps. The required order is
 * OpenMap first, then getBitmap or getObjects, and RenderLive before getCurrentBitmap. Mouse input
 * reaches the viewer's private picture control through reflection, so no real pointer is involved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SharpDX;
using Telvato.CommonControls.DxAreaSharp;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Xunit;
using Color = System.Drawing.Color;

namespace Telvato.Tests
{
    public class DxAreaGdiTests
    {
        /// <summary>
        /// Serves both as the viewer's client size and as the render size, so every pixel
        /// coordinate below is in a 400 x 300 frame with its centre at (200, 150).
        /// </summary>
        static readonly Size Output = new Size(400, 300);

        /// <summary>
        /// Adding the viewer to the host's shown form gives it a parent before OpenMap is called.
        /// </summary>
        static dxAreaGdi NewGdi(Form form)
        {
            var gdi = new dxAreaGdi { ClientSize = Output };
            form.Controls.Add(gdi);
            return gdi;
        }

        static void Mouse(dxAreaGdi gdi, string what, int x, int y)
        {
            // Reads the private picArea field by reflection and raises the protected OnMouseDown,
            // OnMouseMove or OnMouseUp handler directly, always as a single left-button click.
            var picArea = (Control)typeof(dxAreaGdi).GetField("picArea", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gdi);
            DxAreaHost.Raise(picArea, "OnMouse" + what, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        static void Drag(dxAreaGdi gdi, System.Drawing.Point from, System.Drawing.Point to)
        {
            Mouse(gdi, "Down", from.X, from.Y);
            Mouse(gdi, "Move", to.X, to.Y);
            // The selection rectangle follows the mouse on the refresh timer.
            DxAreaHost.Pump(150);
            Mouse(gdi, "Up", to.X, to.Y);
        }

        static PointF Centre(MapObjectDataInfo o)
        {
            // Takes the middle of the marker bounds reported by getObjects; the tests compare
            // these centres with positions derived from map coordinates.
            return new PointF(o.Bounds.X + o.Bounds.Width / 2, o.Bounds.Y + o.Bounds.Height / 2);
        }

        /// <summary>
        /// A black disc with a white rim and a white number in it.
        /// </summary>
        static void AssertMarker(Bitmap bmp, PointF centre)
        {
            // Rounds the centre to the pixel grid. The disc is sampled 7 px to the right, the rim
            // 11 px above with a tolerance of 80, and more than three bright pixels in the 11 x 11
            // block around the centre count as the number.
            int x = (int)Math.Round(centre.X), y = (int)Math.Round(centre.Y);
            DxAreaBackgroundTests.AssertNear(Color.Black, bmp.GetPixel(x + 7, y));
            DxAreaBackgroundTests.AssertNear(Color.White, bmp.GetPixel(x, y - 11), 80);
            int white = 0;
            for (int i = -5; i <= 5; i++)
                for (int j = -5; j <= 5; j++)
                    if (bmp.GetPixel(x + i, y + j).R > 200) white++;
            Assert.True(white > 3, "no number in the marker");
        }

        [Fact]
        public void ABitmapMapShowsItsNumberedSensorsAndZoomsAndPans()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                byte[] tiles = area.ConvertBitmap(DxAreaBackgroundTests.Halves(256, 256));

                var info = MapBmpDataInfo.FromStream(new MemoryStream(tiles));
                // A 256 x 256 image cut into 128 px tiles gives 2 x 2 = 4 blocks.
                Assert.Equal(4, info.Blocks.Count);
                Assert.Equal(new SharpDX.RectangleF(0, 0, 256, 256), info.Bounds);
                DxAreaBackgroundTests.AssertNear(Color.Red, info.Background.GetPixel(60, 200));
                DxAreaBackgroundTests.AssertNear(Color.Blue, info.Background.GetPixel(200, 60));
                info.Dispose();
                // After Dispose, GDI+ throws ArgumentException on any property of a disposed
                // Bitmap, so these lines prove that the background and the tiles were both
                // released.
                Assert.Throws<ArgumentException>(() => info.Background.Width);
                Assert.Throws<ArgumentException>(() => info.Blocks[0].bmp.Width);

                // Raster maps run downwards from y = 0.
                var objects = new List<MapObjectDataInfo>
                {
                    new MapObjectDataInfo { ObjectType = "SensorObject", XmlData = new SensorObject { CenterPoint = new Vector3(192, -192, 0) }.ToXml() },
                    new MapObjectDataInfo { ObjectType = "SensorObject", XmlData = new SensorObject { CenterPoint = new Vector3(64, -64, 0) }.ToXml() },
                };
                var gdi = NewGdi(host.Form);
                gdi.OpenMap(new MemoryStream(tiles), objects, dxArea.FileType.Raster, 0, 0, 0, Output);

                // The square map fills the height of 400 x 300: 300 x 300 pixels from x = 50.
                var bmp = gdi.getBitmap(Output);
                // Alpha 0 shows that the bands left and right of the fitted map stay transparent.
                Assert.Equal(0, bmp.GetPixel(20, 150).A);
                DxAreaBackgroundTests.AssertNear(Color.Red, bmp.GetPixel(60, 150));
                DxAreaBackgroundTests.AssertNear(Color.Blue, bmp.GetPixel(340, 150));
                Assert.Equal(0, bmp.GetPixel(380, 150).A);
                var shown = gdi.getObjects(Output);
                // Markers are numbered from the top, so shown[0] is the second listed sensor, at
                // (64, -64).
                Assert.Equal(new[] { 1, 2 }, shown.Select(o => o.RefId));
                // The scale is 300 / 256 = 1.171875. For (64, -64) this gives x = 50 + 64 *
                // 1.171875 = 125 and y = 75; for (192, -192) it gives (275, 225).
                Assert.Equal(new PointF(125, 75), Centre(shown[0]));
                Assert.Equal(new PointF(275, 225), Centre(shown[1]));
                AssertMarker(bmp, Centre(shown[0]));
                AssertMarker(bmp, Centre(shown[1]));
                gdi.RenderLive();
                DxAreaBackgroundTests.AssertNear(Color.Red, gdi.getCurrentBitmap().GetPixel(60, 150));
                AssertMarker(gdi.getCurrentBitmap(), Centre(shown[1]));
                // At a 200 x 150 output, getObjects returns only one marker.
                Assert.Single(gdi.getObjects(new Size(200, 150)));
                Assert.IsType<MapBmpDataInfo>(gdi.getMapDataInfo());
                Assert.Equal(new SharpDX.RectangleF(0, 0, 256, 256), gdi.getMapDataInfo().Bounds);

                // Zooming in spreads the markers away from the centre; zooming out brings them back.
                gdi.ZoomIn();
                var zoomed = gdi.getObjects(Output);
                // Both markers must move more than 5 px outwards from their unzoomed positions.
                Assert.True(Centre(zoomed[0]).X < 125 - 5 && Centre(zoomed[1]).X > 275 + 5);
                gdi.ZoomOut();
                // A precision of 0 compares after rounding, so one ZoomOut must exactly undo one
                // ZoomIn.
                Assert.Equal(125, Centre(gdi.getObjects(Output)[0]).X, 0);

                // Panning by a drag moves the map with the mouse.
                gdi.MouseMode = enumMouseMode.Move;
                // The drag is +40, +20, so the upper marker should move from (125, 75) to about
                // (165, 95); the ranges allow 3 px either way.
                Drag(gdi, new System.Drawing.Point(200, 150), new System.Drawing.Point(240, 170));
                var moved = Centre(gdi.getObjects(Output)[0]);
                Assert.InRange(moved.X, 162, 168);
                Assert.InRange(moved.Y, 92, 98);

                // A drag in selection mode zooms to the dragged rectangle.
                gdi.MouseMode = enumMouseMode.Selection;
                // The 70 x 70 box from (130, 60) to (200, 130) holds only the moved upper marker
                // at about (165, 95), which should land near the output centre after the zoom.
                Drag(gdi, new System.Drawing.Point(130, 60), new System.Drawing.Point(200, 130));
                var inside = gdi.getObjects(Output);
                Assert.Single(inside);
                Assert.InRange(Centre(inside[0]).X, 150, 250);
                Assert.InRange(Centre(inside[0]).Y, 100, 200);
            }
        }

        [Fact]
        public void ARasterPlanFitsTheOutputWithTheSensorsWhereDxAreaPutThem()
        {
            using (var host = new DxAreaHost())
            {
                foreach (var plan in new[] { new Size(300, 200), new Size(200, 300), new Size(384, 128) })
                {
                    byte[] tiles = host.Area.ConvertBitmap(DxAreaBackgroundTests.Halves(plan.Width, plan.Height));
                    // The area is initialised, refreshed, centred and rendered again for each
                    // plan, so that the Point2Space used by host.Sensor reflects the plan just
                    // converted.
                    Assert.True(host.Area.Init(host.Form));
                    host.Area.ResumeRefresh();
                    host.Area.CenterView(true);
                    host.Area.Render();
                    // dxArea shows the plan's middle at the middle of its view.
                    var sensor = host.Sensor(host.Area.Width / 2, host.Area.Height / 2);
                    var objects = new List<MapObjectDataInfo> { new MapObjectDataInfo { ObjectType = "SensorObject", XmlData = sensor.ToXml() } };
                    var gdi = NewGdi(host.Form);
                    gdi.OpenMap(new MemoryStream(tiles), objects, dxArea.FileType.Raster, 0, 0, 0, Output);

                    // The 128 px tiles fit the output, and the plan keeps its proportions around the middle.
                    float scale = Math.Min(Output.Width / (128 * (float)Math.Ceiling(plan.Width / 128f)), Output.Height / (128 * (float)Math.Ceiling(plan.Height / 128f)));
                    // The half extents are shrunk by 4 px so the corner samples fall inside the
                    // plan. For 300 x 200 this gives w = 156 - 4 = 152 and h = 104 - 4 = 100.
                    int w = (int)(plan.Width * scale / 2) - 4, h = (int)(plan.Height * scale / 2) - 4;
                    var bmp = gdi.getBitmap(Output);
                    DxAreaBackgroundTests.AssertNear(Color.Red, bmp.GetPixel(200 - w, 150 - h));
                    DxAreaBackgroundTests.AssertNear(Color.Red, bmp.GetPixel(200 - w, 150 + h));
                    DxAreaBackgroundTests.AssertNear(Color.Blue, bmp.GetPixel(200 + w, 150 - h));
                    DxAreaBackgroundTests.AssertNear(Color.Blue, bmp.GetPixel(200 + w, 150 + h));
                    // Sampling 8 px beyond the top-right and bottom-left corners checks that the
                    // plan ends there, with no blue above it and no red below it.
                    Assert.True(bmp.GetPixel(200 + w, 150 - h - 8).B < 100 && bmp.GetPixel(200 - w, 150 + h + 8).R < 100);
                    // A sensor placed at the middle of dxArea's view must appear within 1 px of
                    // the output centre, so both viewers agree on the plan's middle.
                    var centre = Centre(gdi.getObjects(Output).Single());
                    Assert.InRange(centre.X, 199, 201);
                    Assert.InRange(centre.Y, 149, 151);

                    var mddi = gdi.getMapDataInfo();
                    foreach (var p in new[] { new System.Drawing.Point(0, 0), new System.Drawing.Point(plan.Width, -plan.Height) })
                    {
                        // Raster space runs to negative y, so the far corner is (Width, -Height).
                        // A round trip through Space2Point and Point2Space must return within 1
                        // unit.
                        var back = mddi.Point2Space(mddi.Space2Point(p.X, p.Y));
                        Assert.InRange(back.X, p.X - 1, p.X + 1);
                        Assert.InRange(back.Y, p.Y - 1, p.Y + 1);
                    }
                }
            }
        }

        [Fact]
        public void ACadMapDrawsItsLinesUnderTheVeilAndNumbersSensorsGroupsAndPerimeters()
        {
            var file = DxAreaBackgroundTests.WriteDxf();
            try
            {
                using (var host = new DxAreaHost())
                {
                    var area = host.Area;
                    // The out rectangle is not used; bounds are checked through the parsed info
                    // instead.
                    byte[] lines = area.ConvertAutocad(file, out SharpDX.RectangleF rect);

                    // Parsing from a stream and parsing from a byte array must give the same
                    // bounds, line count, endpoints and colours.
                    foreach (var info in new[] { MapDwgDataInfo.FromStream(new MemoryStream(lines)), MapDwgDataInfo.FromBytes(lines) })
                    {
                        Assert.Equal(new SharpDX.RectangleF(0, 0, 100, 50), info.Bounds);
                        Assert.Equal(3, info.LineList.Count);
                        Assert.Equal(new Vector2(0, 0), info.LineList[0].StartPoint);
                        Assert.Equal(new Vector2(100, 50), info.LineList[0].EndPoint);
                        Assert.Equal(new ColorBGRA(255, 0, 0, 255), info.LineList[0].LineColor);
                        Assert.Equal(new ColorBGRA(255, 255, 255, 255), info.LineList[1].LineColor);
                    }

                    // The three nodes sit at x = 10, 50 and 90 along y = 10.
                    var track = new PerimeterTrackObject(null, area);
                    for (int i = 0; i < 3; i++)
                        track.AddNode(new PerimeterNodeObject(null, new Vector3(10 + 40 * i, 10, 0), PerimeterNodeObject.PerimeterNodeType.Internal, i) { NodeIndex = i });
                    var objects = new List<MapObjectDataInfo>
                    {
                        new MapObjectDataInfo { ObjectType = "Perimeter", XmlData = track.ToXml() },
                        new MapObjectDataInfo { ObjectType = "SensorObject", XmlData = new SensorObject { CenterPoint = new Vector3(25, 25, 0) }.ToXml() },
                        new MapObjectDataInfo { ObjectType = "SensorGroupObject", XmlData = new GroupObject { CenterPoint = new Vector3(75, 40, 0), SensorList = new List<SensorData>() }.ToXml() },
                    };
                    var gdi = NewGdi(host.Form);
                    gdi.OpenMap(new MemoryStream(lines), objects, dxArea.FileType.DwgCad, 0, 0, 0, Output);

                    // CAD maps run upwards: the 100 x 50 drawing spans the width at 4 pixels a unit,
                    // from y = 250 at the bottom up to y = 50.
                    var bmp = gdi.getBitmap(Output);
                    // At 4 px a unit, y = 0 maps to pixel row 250. Column 200 is x = 50 units, and
                    // the pixel there must be exactly gray.
                    Assert.Equal(Color.Gray.ToArgb(), bmp.GetPixel(200, 250).ToArgb());
                    // The first line runs diagonally from (0, 0) to (100, 50), crossing (50, 25),
                    // which is pixel (200, 150). The tolerance of 60 allows for smoothing.
                    DxAreaBackgroundTests.AssertNear(Color.Gray, bmp.GetPixel(200, 150), 60);
                    Assert.Equal(0, bmp.GetPixel(200, 20).A);

                    // Numbered from the top: the group (a square), the sensor, then the perimeter,
                    // whose number sits on its first segment between its first two nodes.
                    var shown = gdi.getObjects(Output);
                    Assert.Equal(new[] { "SensorGroupObject", "SensorObject", "Perimeter" }, shown.Select(o => o.ObjectType));
                    Assert.Equal(new[] { 1, 2, 3 }, shown.Select(o => o.RefId));
                    // Worked positions: the group at (75, 40) gives (300, 250 - 160 = 90). The
                    // sensor at (25, 25) gives (100, 150). The perimeter's first segment has its
                    // midpoint at (30, 10), which gives (120, 210).
                    var centres = new[] { new PointF(300, 90), new PointF(100, 150), new PointF(120, 210) };
                    for (int i = 0; i < 3; i++)
                    {
                        Assert.InRange(Centre(shown[i]).X, centres[i].X - 1, centres[i].X + 1);
                        Assert.InRange(Centre(shown[i]).Y, centres[i].Y - 1, centres[i].Y + 1);
                        AssertMarker(bmp, Centre(shown[i]));
                    }
                    // Pixel (280, 210) is (70, 10) in drawing units. That point lies on the
                    // perimeter segment between the second and third nodes, which must be drawn
                    // pure white.
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(280, 210).ToArgb());

                    // The live render draws the same map in ten passes, and leaves no file behind.
                    gdi.RenderLive();
                    Assert.Equal(Color.Gray.ToArgb(), gdi.getCurrentBitmap().GetPixel(200, 250).ToArgb());
                    AssertMarker(gdi.getCurrentBitmap(), Centre(shown[1]));
                    // The live render must not write an image file to disk as a side effect.
                    Assert.False(File.Exists(@"c:\Users\demo\Desktop\Pippo.png"));

                    // Every tenth line comes in the last pass: six more along the bottom, then one upright at x = 25.
                    var ten = new MemoryStream();
                    var w = new BinaryWriter(ten);
                    // The leading int of the line data is the line count. It is replaced by 10,
                    // and the rest of the original bytes, holding the three existing records, are
                    // copied after it.
                    w.Write(10);
                    w.Write(lines, 4, lines.Length - 4);
                    for (int i = 4; i <= 10; i++)
                    {
                        // Each added record is four colour bytes followed by four floats: the
                        // start x, y and the end x, y.
                        w.Write(new byte[] { 255, 255, 255, 255 });
                        foreach (float f in i < 10 ? new[] { 0f, 0, 100, 0 } : new[] { 25f, 0, 25, 50 })
                            w.Write(f);
                    }
                    var live = NewGdi(host.Form);
                    live.OpenMap(new MemoryStream(ten.ToArray()), objects, dxArea.FileType.DwgCad, 0, 0, 0, Output);
                    live.RenderLive();
                    // Pixel (100, 80) is (25, 42.5) in drawing units. That point lies only on the
                    // tenth, upright line, so it is gray only if the last pass was drawn.
                    Assert.Equal(Color.Gray.ToArgb(), live.getCurrentBitmap().GetPixel(100, 80).ToArgb());

                    // The veil lightens the drawing but not the markers.
                    gdi.Contrast = 200;
                    bmp = gdi.getBitmap(Output);
                    // Above the drawing, the veil alone shows as white at alpha 200.
                    DxAreaBackgroundTests.AssertNear(Color.FromArgb(200, Color.White), bmp.GetPixel(200, 20), 3);
                    // Gray 128 under a white veil of alpha 200 gives about 128 + 127 * 200 / 255 ≈
                    // 228, inside 220 to 235.
                    Assert.InRange(bmp.GetPixel(200, 250).R, 220, 235);
                    AssertMarker(bmp, Centre(shown[1]));
                }
            }
            finally
            {
                // Removes the temporary DXF file even if an assertion fails.
                File.Delete(file);
            }
        }
    }
}
