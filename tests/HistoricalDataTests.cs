using System;
using System.Drawing;
using System.Linq;
using SharpDX;
using Telvato.CommonControls.DxAreaSharp.Classes;
using Color = System.Drawing.Color;
using Xunit;

namespace Telvato.Tests
{
    public class HistoricalDataTests
    {
        static bool RedNear(Bitmap bmp, int x, int y)
        {
            return Enumerable.Range(y - 1, 3).Any(row => bmp.GetPixel(x, row).R > 100 && bmp.GetPixel(x, row).G < 80);
        }

        [Fact]
        public void TheValuesInTheViewFieldGiveTheLastValueAndTheGraph()
        {
            var history = new clsHistoricalDataManager
            {
                ViewField = TimeSpan.FromSeconds(10),
                MinY = 0,
                MaxY = 20,
                Backcolor = Color.Black,
                LineColor = Color.Red,
                GridColor = Color.Transparent,
                GraphSize = new Size(100, 40),
            };
            Assert.Null(history.GetLastValue());

            var now = DateTime.Now;
            history.AddValue(2, now.AddSeconds(-8));
            history.AddValue(10, now.AddSeconds(-2));
            history.AddValue(5, now.AddSeconds(-5));
            history.AddValue(7, now.AddSeconds(-2));
            history.AddValue(9, now.AddSeconds(-30));
            // The latest in time wins; a second value at the same time and one older than the view
            // field are not kept.
            Assert.Equal(10, history.GetLastValue());

            // 100 x 40 is padded to 128 x 64, the graph flush left and centred vertically (12 rows
            // down); x follows the age across 10 s, y the value across 0-20 upwards.
            var graph = history.GetBitmap(ContentAlignment.MiddleRight);
            Assert.Equal(new Size(128, 64), graph.Size);
            Assert.Equal(0, graph.GetPixel(120, 30).A);
            Assert.Equal(Color.Black.ToArgb(), graph.GetPixel(5, 14).ToArgb());
            // From the left edge at the height of 2, through 5 at 50 px, to 10 at 80 px, then flat.
            Assert.True(RedNear(graph, 10, 47));
            Assert.True(RedNear(graph, 65, 36));
            Assert.True(RedNear(graph, 90, 31));
            Assert.False(RedNear(graph, 90, 47));
        }

        [Fact]
        public void ValuesAddedWithinOneClockTickKeepTheLatest()
        {
            // A short view field keeps the history small, so the values come faster than the clock
            // ticks.
            var history = new clsHistoricalDataManager { ViewField = TimeSpan.FromTicks(1) };
            for (int i = 1; i <= 1000; i++)
                history.AddValue(i);
            Assert.Equal(1000, history.GetLastValue());
        }

        [Fact]
        public void EachGaugesHistoryGraphShowsItsValuesBetweenItsLimits()
        {
            using (var host = new DxAreaHost())
            {
                var area = host.Area;
                var linear = new GaugeLinearObject(area.getDevice(), new Vector3(), area);
                var vertical = new GaugeVerticalObject(area.getDevice(), new Vector3(), area);
                var numeric = new GaugeNumericObject(area.getDevice(), new Vector3(), area);
                linear.Minimum = vertical.Minimum = numeric.Minimum = 0;
                linear.Maximum = vertical.Maximum = numeric.Maximum = 100;
                var histories = new[] { linear.HistoricalDataManager, vertical.HistoricalDataManager, numeric.HistoricalDataManager };
                foreach (var history in histories)
                {
                    history.LineColor = Color.Red;
                    history.GridColor = Color.Transparent;
                }
                linear.Value = vertical.Value = numeric.Value = 30;

                // The line climbs from 0 on the bottom row to 30 of 0-100, 44 rows down the 64-row graph.
                foreach (var history in histories)
                {
                    var graph = history.GetBitmap(ContentAlignment.MiddleRight);
                    Assert.True(RedNear(graph, 60, 62));
                    Assert.Contains(Enumerable.Range(0, graph.Width), x => RedNear(graph, x, 44));
                }
            }
        }
    }
}
