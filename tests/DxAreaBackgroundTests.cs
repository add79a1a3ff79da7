/*
 * Drives dxArea's background pipeline in both directions: a bitmap is cut into JPEG tiles and a
 * DXF drawing into a binary line stream, synchronously and through the asynchronous converters,
 * and those bytes are loaded back as the map background. Asynchronous work reports through events
 * posted to the current SynchronizationContext, so each such test installs a PumpedContext and
 * pumps it until the callbacks it waits for have run. Helpers build the inputs, a red and blue
 * bitmap and a small DXF file in the temp folder, and read the 16-byte tile header. Reflection
 * reaches private fields to check vertex colours and the wait spinner's transform.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SharpDX;
using SharpDX.Direct3D9;
using Color = System.Drawing.Color;
using Telvato.CommonControls.DxAreaSharp;
using Xunit;

namespace Telvato.Tests
{
    public class DxAreaBackgroundTests
    {
        /// <summary>
        /// Stands for the host's UI thread: runs what the control posts when the test pumps. Mono's
        /// WinForms context posts to the thread that made the first one, which a test run may have
        /// left behind.
        /// </summary>
        sealed class PumpedContext : SynchronizationContext
        {
            /// <summary>
            /// Callbacks posted by the control wait here until PumpUntil runs them on the test
            /// thread, in the order they were posted.
            /// </summary>
            readonly Queue<Action> _posted = new Queue<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                // Locked because Post can be called from a worker thread while the test thread is
                // dequeuing.
                lock (_posted) _posted.Enqueue(() => d(state));
            }

            /// <summary>
            /// Alternates between running one queued callback and letting WinForms process its
            /// messages, checking the condition before each step.
            /// </summary>
            public void PumpUntil(Func<bool> done)
            {
                var sw = Stopwatch.StartNew();
                // The 20-second limit makes a callback that never arrives fail the test instead of
                // hanging it.
                while (!done() && sw.ElapsedMilliseconds < 20000)
                {
                    Action next = null;
                    // The callback is taken under the lock but run outside it, so Post from other
                    // threads is not held up while it runs.
                    lock (_posted) if (_posted.Count > 0) next = _posted.Dequeue();
                    if (next != null) next();
                    else { Application.DoEvents(); Thread.Sleep(5); }
                }
                // Checked again after the loop, which may have ended on the time limit rather than
                // on done.
                Assert.True(done(), "timed out");
            }
        }

        /// <summary>
        /// Red on the left half, blue on the right half.
        /// </summary>
        internal static Bitmap Halves(int width, int height)
        {
            // Integer division puts the split at width / 2: for 300 pixels, columns 0 to 149 are
            // red and 150 to 299 blue.
            var bmp = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Blue);
                g.FillRectangle(Brushes.Red, 0, 0, width / 2, height);
            }
            return bmp;
        }

        /// <summary>
        /// An ASCII DXF drawing with extents (0, 0)-(100, 50): a red diagonal and two white sides.
        /// </summary>
        internal static string WriteDxf()
        {
            // A new GUID name keeps runs from sharing a file; every caller deletes it in a finally
            // block.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxf");
            // DXF is group codes and values on alternate lines: 10 and 20 are a start X and Y, 11
            // and 21 an end, 8 the layer, 62 a colour number; the header's $EXTMIN and $EXTMAX
            // give the extents, and the trailing empty string ends the file with a newline.
            File.WriteAllText(file, string.Join("\n",
                "0", "SECTION", "2", "HEADER", "9", "$EXTMIN", "10", "0", "20", "0", "9", "$EXTMAX", "10", "100", "20", "50", "0", "ENDSEC",
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "0", "62", "1", "10", "0", "20", "0", "11", "100", "21", "50",
                "0", "LINE", "8", "0", "10", "0", "20", "0", "11", "100", "21", "0",
                "0", "LINE", "8", "0", "10", "100", "20", "0", "11", "100", "21", "50",
                "0", "ENDSEC", "0", "EOF", ""));
            return file;
        }

        /// <summary>
        /// Four Int32 values, which the asserts compare with BgTextureData's w, h, leftborder and
        /// topborder in that order.
        /// </summary>
        static int[] Header(BinaryReader r)
        {
            return new[] { r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32() };
        }

        internal static void AssertNear(Color expected, Color actual, int tolerance = 40)
        {
            // Each channel, alpha included, must differ by less than the tolerance, since JPEG
            // compression shifts colours a little.
            Assert.True(Math.Abs(expected.A - actual.A) < tolerance && Math.Abs(expected.R - actual.R) < tolerance && Math.Abs(expected.G - actual.G) < tolerance && Math.Abs(expected.B - actual.B) < tolerance,
                expected + " expected, got " + actual);
        }

        [Fact]
        public void ABitmapBecomesJpegTilesThatLoadBackAsTheBackground()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;

                // 300 x 200 takes 3 x 2 tiles of 128, the bitmap centred 42 and 28 pixels in.
                byte[] tiles = area.ConvertBitmap(Halves(300, 200));
                var r = new BinaryReader(new MemoryStream(tiles));
                // The padding works out as 3 x 128 = 384, and (384 - 300) / 2 = 42; 2 x 128 = 256,
                // and (256 - 200) / 2 = 28.
                Assert.Equal(new[] { 3, 2, 42, 28 }, Header(r));
                var images = new List<Bitmap>();
                for (int i = 0; i < 6; i++)
                    images.Add(new Bitmap(new MemoryStream(r.ReadBytes((int)r.ReadInt64()))));
                // The reader ends exactly at the array's end, so nothing follows the six tiles.
                Assert.Equal(tiles.Length, r.BaseStream.Position);
                Assert.All(images, image => Assert.Equal(new Size(128, 128), image.Size));
                // Tile 0's pixel (10, 10) lies in the 42 by 28 border and comes out black; (100,
                // 100) maps to bitmap (58, 72), in the red half.
                AssertNear(Color.Black, images[0].GetPixel(10, 10));
                AssertNear(Color.Red, images[0].GetPixel(100, 100));
                AssertNear(Color.Blue, images[2].GetPixel(64, 64));
                AssertNear(Color.Red, images[3].GetPixel(100, 20));

                // Initialising again turns the kept bitmap into the background.
                Assert.True(area.Init(host.Form));
                Assert.Equal(new[] { 3, 2, 42, 28 }, new[] { area.BgTextureData.w, area.BgTextureData.h, area.BgTextureData.leftborder, area.BgTextureData.topborder });

                var context = new PumpedContext();
                // Installed before the asynchronous calls, so their completion events queue here
                // for PumpUntil to run.
                SynchronizationContext.SetSynchronizationContext(context);
                byte[] loaded = null;
                string name = null;
                int type = -1;
                area.FileLoaded += (s, bytes, filename, backgroundType) => { loaded = bytes; name = filename; type = backgroundType; };
                // A 200 x 100 bitmap needs 2 x 1 tiles, with borders (256 - 200) / 2 = 28 and (128
                // - 100) / 2 = 14.
                area.ConvertBitmapAsync(Halves(200, 100), "small.png");
                context.PumpUntil(() => loaded != null);
                Assert.Equal("small.png", name);
                // Type 0 marks a raster background, against 1 for the CAD conversion.
                Assert.Equal(0, type);
                r = new BinaryReader(new MemoryStream(loaded));
                Assert.Equal(new[] { 2, 1, 28, 14 }, Header(r));
                // Tile 0's x 100 is bitmap x 72, in the red half; tile 1's x 20 is bitmap x 128 +
                // 20 - 28 = 120, in the blue half.
                AssertNear(Color.Red, new Bitmap(new MemoryStream(r.ReadBytes((int)r.ReadInt64()))).GetPixel(100, 64));
                AssertNear(Color.Blue, new Bitmap(new MemoryStream(r.ReadBytes((int)r.ReadInt64()))).GetPixel(20, 64));

                var events = new List<string>();
                area.LoadBackgroundStart += (s, maximum) => events.Add("start " + maximum);
                int progress = 0;
                area.LoadBackgroundProgress += (s, percent) => progress = percent;
                area.LoadBackgroundEnd += s => events.Add("end");
                area.MapLoaded += (s, e) => events.Add("map");
                area.MapBackgrounLoaded += s => events.Add("background");
                // The 300 x 200 tiles from the start go back in through the event-raising
                // asynchronous load.
                var load = area.set_TextureDataAsync(new MemoryStream(tiles));
                // Progress reports are posted, so the last one may come after the end.
                context.PumpUntil(() => load.IsCompleted && events.Contains("background") && progress == 100);
                // The start event's maximum of 100 matches progress reported as a percentage; end,
                // map and background follow in that order.
                Assert.Equal(new[] { "start 100", "end", "map", "background" }, events);
                Assert.Equal(dxArea.FileType.Raster, area.BgFileType);
                Assert.Equal(new[] { 3, 2, 42, 28 }, new[] { area.BgTextureData.w, area.BgTextureData.h, area.BgTextureData.leftborder, area.BgTextureData.topborder });
            }
        }

        [Fact]
        public void ABrokenTileStreamFailsTheLoadAndDrawingGoesOn()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var context = new PumpedContext();
                SynchronizationContext.SetSynchronizationContext(context);
                var tiles = area.ConvertBitmap(Halves(300, 200));
                // Only half the bytes are given, so reading the tiles runs past the end of the
                // stream.
                var load = area.set_TextureDataAsync(new MemoryStream(tiles, 0, tiles.Length / 2));
                context.PumpUntil(() => load.IsCompleted);
                Assert.True(load.IsFaulted);
                // The failed load faults its task but leaves the area not suspended.
                Assert.False(area.DxAreaSuspended);
            }
        }

        [Fact]
        public void ACadDrawingBecomesALineStreamThatLoadsBackAsTheBackground()
        {
            var file = WriteDxf();
            try
            {
                using (var host = new DxAreaHost())
                {
                    var area = host.Area;

                    byte[] lines = area.ConvertAutocad(file, out SharpDX.RectangleF rect);
                    // The extents come from the header's $EXTMIN and $EXTMAX: origin (0, 0), 100
                    // wide, 50 high.
                    Assert.Equal(new SharpDX.RectangleF(0, 0, 100, 50), rect);
                    var r = new BinaryReader(new MemoryStream(lines));
                    // The stream starts with the line count, 3.
                    Assert.Equal(3, r.ReadInt32());
                    // Four header floats follow; loading back makes the second the width and the
                    // first the height, as the 200-wide drawing below shows.
                    Assert.Equal(new[] { 50f, 100f, 0f, 0f }, new[] { r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle() });
                    // Colour A, R, G, B, then start and end: the red diagonal first.
                    Assert.Equal(new byte[] { 255, 255, 0, 0 }, r.ReadBytes(4));
                    Assert.Equal(new[] { 0f, 0f, 100f, 50f }, new[] { r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle() });
                    // 20 header bytes (an Int32 and four floats) plus 20 per line (four colour
                    // bytes and four floats): 20 + 3 x 20 = 80.
                    Assert.Equal(20 + 3 * 20, lines.Length);

                    var context = new PumpedContext();
                    SynchronizationContext.SetSynchronizationContext(context);
                    byte[] loaded = null;
                    string name = null;
                    int type = -1;
                    area.FileLoaded += (s, bytes, filename, backgroundType) => { loaded = bytes; name = filename; type = backgroundType; };
                    // The asynchronous converter hands the same bytes to FileLoaded, with the
                    // source path as name and type 1.
                    area.ConvertAutocadAsync(file);
                    context.PumpUntil(() => loaded != null);
                    Assert.Equal(file, name);
                    Assert.Equal(1, type);
                    Assert.Equal(lines, loaded);

                    // The synchronous load marks the background as CAD and takes 100 and 50 as its
                    // width and height.
                    area.set_Data(new MemoryStream(lines));
                    Assert.Equal(dxArea.FileType.DwgCad, area.BgFileType);
                    Assert.Equal(new[] { 100, 50 }, new[] { area.BgTextureData.w, area.BgTextureData.h });

                    // A second drawing, twice as wide, through the asynchronous load.
                    var ms = new MemoryStream();
                    // Written in the converter's layout: line count, four header floats, then
                    // colour bytes and end points for each line.
                    var w = new BinaryWriter(ms);
                    w.Write(1);
                    foreach (var value in new[] { 50f, 200f, 0f, 0f })
                        w.Write(value);
                    // Opaque white, all four of A, R, G and B at 255.
                    w.Write(new byte[] { 255, 255, 255, 255 });
                    foreach (var value in new[] { 0f, 0f, 200f, 50f })
                        w.Write(value);
                    var events = new List<string>();
                    area.LoadBackgroundStart += (s, maximum) => events.Add("start " + maximum);
                    area.LoadBackgroundEnd += s => events.Add("end");
                    area.MapLoaded += (s, e) => events.Add("map");
                    area.MapBackgrounLoaded += s => events.Add("background");
                    var load = area.set_DwgDataAsync(ms);
                    context.PumpUntil(() => load.IsCompleted && events.Contains("background"));
                    // The CAD load raises the same events in the same order as the raster load.
                    Assert.Equal(new[] { "start 100", "end", "map", "background" }, events);
                    Assert.Equal(new[] { 200, 50 }, new[] { area.BgTextureData.w, area.BgTextureData.h });
                }
            }
            finally
            {
                // The temp drawing is removed even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void ACadLineKeepsItsColourInTheVertexBuffer()
        {
            var file = WriteDxf();
            try
            {
                using (var host = new DxAreaHost())
                {
                    var area = host.Area;
                    area.set_Data(new MemoryStream(area.ConvertAutocad(file, out SharpDX.RectangleF rect)));
                    // The private buffer list is read by reflection; the first buffer holds the
                    // lines' vertices in drawing order, two per line.
                    var buffers = (List<VertexBuffer>)typeof(dxArea).GetField("_vbVertices", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(area);
                    // Offset 0 and size 0 lock the whole buffer.
                    var stream = buffers[0].Lock(0, 0, LockFlags.Discard);
                    // A vertex's diffuse colour packs as 0xAARRGGBB, as System.Drawing does: the red diagonal, then a white side.
                    Assert.Equal(new[] { Color.Red.ToArgb(), Color.Red.ToArgb(), Color.White.ToArgb() }, new[] { stream.Read<Vertex>().Color, stream.Read<Vertex>().Color, stream.Read<Vertex>().Color });
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ACadDrawingJoinsItsPolylinesTakesTheExtentsOfItsLinesAndABinaryFileIsRefused()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxf");
            try
            {
                // No host form here: only ConvertAutocad is called.
                using (var area = new dxArea())
                {
                    // A closed green triangle, and no extents in a header.
                    File.WriteAllText(file, string.Join("\n",
                        "0", "SECTION", "2", "ENTITIES",
                        "0", "LWPOLYLINE", "8", "0", "62", "3", "70", "1", "10", "-10", "20", "5", "10", "30", "20", "5", "10", "0", "20", "45",
                        "0", "ENDSEC", "0", "EOF", ""));
                    var r = new BinaryReader(new MemoryStream(area.ConvertAutocad(file, out SharpDX.RectangleF rect)));
                    // With no header, the extents are the box around the vertices: X from -10 to
                    // 30 and Y from 5 to 45, giving -10, 5, 40, 40.
                    Assert.Equal(new SharpDX.RectangleF(-10, 5, 40, 40), rect);
                    // Flag 70 = 1 closes the polyline, so three vertices make three lines, the
                    // last one back to the start.
                    Assert.Equal(3, r.ReadInt32());
                    // Skips the four header floats.
                    r.ReadBytes(16);
                    var ends = new List<float[]>();
                    for (int i = 0; i < 3; i++)
                    {
                        // Colour number 3 comes out as opaque green: A 255, R 0, G 255, B 0.
                        Assert.Equal(new byte[] { 255, 0, 255, 0 }, r.ReadBytes(4));
                        ends.Add(new[] { r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle() });
                    }
                    Assert.Equal(new[] { -10f, 5f, 30f, 5f }, ends[0]);
                    // The closing line runs from the third vertex back to the first.
                    Assert.Equal(new[] { 0f, 45f, -10f, 5f }, ends[2]);

                    // Bytes that a binary drawing file would hold replace the text drawing, and
                    // the conversion has to refuse them with NotSupportedException.
                    File.WriteAllBytes(file, new byte[] { 0x41, 0x43, 0x31, 0x30, 0x33, 0x32, 0, 0, 0, 0 });
                    Assert.Throws<NotSupportedException>(() => area.ConvertAutocad(file, out rect));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheWaitSpinnerTurnsAtTheCentreBetweenShowWaitAndHideWait()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                // The private overlay sprite is read by reflection; its Transform holds what the
                // last draw through it set.
                var osd = (Sprite)typeof(dxArea).GetField("_spriteOsd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(area);

                area.ShowWait();
                // Cleared first, so the check reads the transform this render set and not one left
                // from earlier.
                osd.Transform = Matrix.Zero;
                area.Render();
                // The spinner image is 64 x 64, so its middle lands on the middle of the control.
                var middle = Vector3.TransformCoordinate(new Vector3(32, 32, 0), osd.Transform);
                Assert.Equal(area.Width / 2, middle.X, 3);
                Assert.Equal(area.Height / 2, middle.Y, 3);

                // Over two seconds the spinner goes all the way round, past half a turn.
                double furthest = 0;
                var sw = Stopwatch.StartNew();
                while (sw.ElapsedMilliseconds < 2100)
                {
                    area.Render();
                    var turn = Vector3.TransformNormal(Vector3.UnitX, osd.Transform);
                    // Atan2 gives the turned X axis in degrees from -180 to 180; 360 minus that,
                    // mod 360, maps it to 0 to 360 the other way round, e.g. -90 gives 90 and 10
                    // gives 350.
                    furthest = Math.Max(furthest, (360 - Math.Atan2(turn.Y, turn.X) * 180 / Math.PI) % 360);
                    Thread.Sleep(15);
                }
                // Reaching at least 300 degrees within 2.1 seconds shows the spinner went most of
                // a full turn.
                Assert.InRange(furthest, 300, 360);

                // An overlay drawn earlier in each frame leaves the sprite at Identity.
                area.HideWait();
                area.Render();
                Assert.Equal(Matrix.Identity, osd.Transform);
            }
        }
    }
}
