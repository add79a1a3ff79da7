/*
 * Animates five dots moving left to right across the middle of a WinForms control. Start and Stop
 * control a timer. On each tick, Render draws a new bitmap into BackgroundImage and then advances
 * the shared phase angle. getX turns each dot's phase into an x position with a sine wobble, and
 * moves dots near the wrap point out of view.
 */
using System.ComponentModel;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Telvato.CommonControls.ProgressRings
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(LinearBar), "Waiting.png")]
    public class LinearBar : UserControl
    {
        /// <summary>
        /// Phase in degrees, written by the tick handler and read by Render.
        /// </summary>
        private double _angle;
        private IContainer components;
        Timer _tRender = new Timer();
        public LinearBar()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.DotColor = Color.White;

            // At 20 ms, one pass of 5-degree steps from 0 to 360 takes 73 ticks, about 1.5
            // seconds.
            _tRender.Interval = 20;
            _tRender.Tick += _tRender_Tick;
        }
        public Color DotColor { get; set; }
        private void _tRender_Tick(object sender, EventArgs e)
        {
            Render();
            _angle += 5;
            // 355 plus 5 gives 360, which still renders, and getAngle maps it to 0; the next step,
            // 365, resets to 0.
            if (_angle > 360)
            {
                _angle = 0;
            }
        }
        public void Start()
        {
            _tRender.Start();
        }
        public void Stop()
        {
            _tRender.Stop();
        }
        private void Render()
        {
            if (this.BackgroundImage != null)
            {
                this.BackgroundImage.Dispose();
                GC.Collect();
            }

            // Create a new image for drawing
            Bitmap bmp = new Bitmap(this.Width, this.Height);

            // Create graphics object to draw on
            Graphics g = Graphics.FromImage(bmp);

            g.SmoothingMode = SmoothingMode.AntiAlias;

            Brush b = new SolidBrush(DotColor);

            // Dots trail each other by 15 degrees, and each 6-pixel circle is centred on the
            // vertical midpoint.
            g.FillEllipse(b, new Rectangle((int)getX(_angle, -30), (int)(Height / 2f) - 3, 6, 6));
            g.FillEllipse(b, new Rectangle((int)getX(_angle, -15), (int)(Height / 2f) - 3, 6, 6));
            g.FillEllipse(b, new Rectangle((int)getX(_angle, 0), (int)(Height / 2f) - 3, 6, 6));
            g.FillEllipse(b, new Rectangle((int)getX(_angle, 15), (int)(Height / 2f) - 3, 6, 6));
            g.FillEllipse(b, new Rectangle((int)getX(_angle, 30), (int)(Height / 2f) - 3, 6, 6));

            this.BackgroundImage = bmp;
            b.Dispose();
            g.Dispose();
        }
        private double getAngle(double angle, double delta)
        {
            double ret;
            // Wraps into the range 0 to 360, excluding 360; for example 10 plus -30 gives 340, and
            // 350 plus 15 gives 5.
            if (angle + delta < 0)
            {
                ret = 360 + angle + delta;
            }
            else
            {
                ret = angle + delta;
            }
            if (ret >= 360)
            {
                ret -= 360;
            }
            return ret;
        }
        private double getX(double angle, double delta)
        {
            double computedAngle = getAngle(angle, delta);
            // For a width of 257 at 180 degrees, this gives 128.5.
            double retBase = (Width / 360d) * computedAngle;
            double rad = ((Math.PI) * computedAngle) / 180d;
            // -50 puts the 6-pixel dot left of the visible area.
            if (computedAngle < 40 || computedAngle > 320)
                return -50;
            double halfAmp = Width / 12d;
            // The offset swings by up to Width/12, about 21 pixels at width 257.
            double retDelta = ((Math.Sin(rad) + 1) * halfAmp) - (halfAmp);
            return retBase + retDelta;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                _tRender.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "LinearBar";
            this.Size = new Size(257, 94);
            this.ResumeLayout(false);
        }
    }
}
