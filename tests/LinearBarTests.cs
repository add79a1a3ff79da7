/*
 * Runs a LinearBar on a shown form and judges its animation from snapshots of BackgroundImage:
 * while running, pixels on one row must differ between two samples taken 300 ms apart, and after
 * Stop or Dispose the property must keep the same image object. Pump, which ModelFormsTests
 * imports statically, lets timers and paints run during these waits.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Telvato.CommonControls.ProgressRings;
using Xunit;

namespace Telvato.Tests
{
    public class LinearBarTests
    {
        /// <summary>
        /// Spins for ms milliseconds, calling DoEvents about every 5 ms so Windows Forms timer
        /// ticks and paints are handled on this thread; a single Sleep would hold them back.
        /// </summary>
        internal static void Pump(int ms)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
        }

        static int DotCount(Bitmap bmp)
        {
            int lit = 0;
            for (int x = 0; x < bmp.Width; x++)
                if (bmp.GetPixel(x, bmp.Height / 2).A > 0) lit++;
            return lit;
        }

        [Fact]
        public void StartSweepsTheDotsAndStopOrDisposeEndsIt()
        {
            using (var form = new Form { Width = 400, Height = 150 })
            {
                var bar = new LinearBar { Width = 360, Height = 40, DotColor = Color.Black };
                form.Controls.Add(bar);
                form.Show();
                Assert.Null(bar.BackgroundImage);

                bar.Start();
                Pump(600);
                var first = new Bitmap(bar.BackgroundImage);
                Pump(300);
                var second = new Bitmap(bar.BackgroundImage);
                Assert.True(DotCount(first) > 0 || DotCount(second) > 0);
                bool moved = false;
                for (int x = 0; x < first.Width && !moved; x++)
                    moved = first.GetPixel(x, 20) != second.GetPixel(x, 20);
                Assert.True(moved, "the dots did not move between ticks");

                bar.Stop();
                Pump(50);
                var stopped = bar.BackgroundImage;
                Pump(200);
                // The same reference means no new frame was assigned; the 50 ms pump before it
                // lets any tick already queued run out.
                Assert.Same(stopped, bar.BackgroundImage);

                bar.Start();
                Pump(50);
                bar.Dispose();
                var disposed = bar.BackgroundImage;
                Pump(200);
                Assert.Same(disposed, bar.BackgroundImage);
            }
        }
    }
}
