/*
 * Draws a horizontal bar gauge as three Direct3D textures built from GDI+ bitmaps: a thin track, a
 * filled bar with a round knob sized by Value within Minimum..Maximum, and a text layer with the
 * scaled value, unit, caption and range ends. Setting Value, Minimum or Maximum rebuilds the bar
 * and text textures and also feeds the history manager, whose graph Draw renders after the gauge.
 * Draw centres each texture on the point p inside one sprite batch, and locks order each texture
 * swap against a concurrent draw. The constructor creates the history manager before assigning the
 * range and value, since those setters use it.
 */
using SharpDX;
using SharpDX.Direct3D9;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Matrix = SharpDX.Matrix;
using Rectangle = System.Drawing.Rectangle;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    [Serializable()]
    public class GaugeLinearObject : GaugeObject, IGauge
    {
        /// <summary>
        /// Hides the base static with new, so the type string comes from the GaugeLinear object
        /// type.
        /// </summary>
        public static new string getObjectStringType()
        {
            return GenericObject.getObjectStringType(dxArea.ObjectType.GaugeLinear);
        }

        /// <summary>
        /// Track texture, rebuilt only by UpdateBackground and drawn tinted gray.
        /// </summary>
        Texture _tProgress;
        /// <summary>
        /// Bar and knob texture; both its replacement and its drawing happen under
        /// _lockTexture_tProgressFill.
        /// </summary>
        Texture _tProgressFill;
        /// <summary>
        /// Text layer; each GetTextLevel call disposes the previous texture before building the
        /// next one.
        /// </summary>
        Texture _tText;
        Font _fValue;
        object _lockTexture_tProgress = new object();
        object _lockTexture_tProgressFill = new object();

        /// <summary>
        /// Sets only the type; it creates no history manager or textures, so the range and value
        /// setters need HistoricalDataManager assigned before they are used.
        /// </summary>
        public GaugeLinearObject() : base(GaugeHelper.enumGaugeType.Linear)
        {
            this.ObjectType = dxArea.ObjectType.GaugeLinear;

        }
        public GaugeLinearObject(Device device, Vector3 CenterPoint, dxArea Container) : base(device, GaugeHelper.enumGaugeType.Linear)
        {
            this.ContainerDxArea = Container;
            this.AccentColor = Container.AccentColor;

            m_Scale = 1f;
            this.CenterPoint = CenterPoint;
            this.device = device;
            // Size must be set before any texture is built, because every bitmap takes its width
            // from Size.Width.
            UpdateSize();

            this.ObjectType = dxArea.ObjectType.GaugeLinear;

            this.CanRotate = false;
            this.HoverRotationGrab = false;
            base.Rotation = 0f;
            this.CanShowFocusRect = true;
            this.BaseColor = Color.White;
            // Must come before Maximum, Minimum and Value, whose setters write to the history
            // manager.
            HistoricalDataManager = new clsHistoricalDataManager();
            this.Maximum = 100;
            this.Minimum = 0;
            this.Value = 0;
            this.MoltiplierFactor = 1d;
            // Rebuilds both textures once more through the override, after the setters above have
            // each rebuilt them.
            InitTexture();
        }

        public clsHistoricalDataManager HistoricalDataManager { get; set; }

        public override void InitTexture()
        {
            base.InitTexture();
            UpdateTextures();
        }

        /// <summary>
        /// Rebuilds the track, then the bar; UpdateFill also rebuilds the text layer, so all three
        /// textures follow the current range and value.
        /// </summary>
        void UpdateTextures()
        {
            UpdateBackground();
            UpdateFill();
        }

        void UpdateBackground()
        {
            // Disposing and replacing under the lock keeps Draw, which takes the same lock, from
            // drawing the track in the middle of a swap.
            lock (_lockTexture_tProgress)
            {
                if (_tProgress != null)
                {
                    _tProgress.Dispose();
                }
                _tProgress = GetBackground();
            }
        }

        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                base.Description = value;
                UpdateSize();
                // Size is fixed, so UpdateSize only reasserts 128 by 26; GetTextLevel disposes the
                // old text texture itself.
                _tText = GetTextLevel();
            }
        }

        private void UpdateFill()
        {
            lock (_lockTexture_tProgressFill)
            {
                //Dispose if necessary
                if (_tProgressFill != null)
                {
                    _tProgressFill.Dispose();
                }

                _tProgressFill = GetFill();
                // The text is rebuilt here too because the displayed number changes with every
                // fill update.
                _tText = GetTextLevel();

            }
        }

        private Texture GetBackground()
        {
            // The bitmap is 32 pixels high although Size.Height is 26, matching the fill bitmap so
            // both centre on the same point.
            Bitmap bmp = new Bitmap((int)this.Size.Width, 32);

            Graphics g = Graphics.FromImage(bmp);
            // A 3-pixel line at y 4 with 5-pixel margins on both sides; for width 128 it spans x 5
            // to 122.
            Rectangle rect = new Rectangle(5, 4, (int)Size.Width - 10, 3);
            g.FillRectangle(Brushes.White, rect);
            //Create the texture
            Texture t = dxArea.Bitmap2Texture(bmp, device);
            g.Dispose();
            bmp.Dispose();
            return t;
        }

        private Texture GetFill()
        {
            Bitmap bmp = new Bitmap((int)this.Size.Width, 32);
            //Draw the filled surface
            Graphics g = Graphics.FromImage(bmp);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Maps Value from [Minimum, Maximum] onto the usable width (bitmap width minus both
            // 5-pixel margins). Example: width 128, range 0..100, value 50 gives (50 * 118) / 100
            // = 59. Values outside the range give a bar shorter than zero or longer than the
            // track. If Maximum equals Minimum there is no range and no bar.
            var w = this.Maximum == this.Minimum ? 0 : (int)(((this.Value - this.Minimum) * (bmp.Width - 10)) / (this.Maximum - this.Minimum));
            // The bar is 5 pixels tall at y 3, so it covers the rows y 4 to 6 that the track
            // occupies.
            Rectangle rect = new Rectangle(5, 3, w, 5);
            g.FillRectangle(Brushes.White, rect);

            // The 10-pixel knob starts at x = w - 1, without the 5-pixel margin the bar uses; at w
            // 59 it spans x 58 to 67 while the bar spans x 5 to 63.
            Rectangle rectFill = new Rectangle(w - 1, 0, 10, 10);
            g.FillEllipse(Brushes.White, rectFill);

            //Create the texture
            Texture t = dxArea.Bitmap2Texture(bmp, device);
            g.Dispose();
            bmp.Dispose();
            return t;
        }


        public Font FontValue
        {
            get
            {
                return _fValue;
            }
            set
            {
                // The setter disposes the font it replaces, so a font assigned here becomes owned
                // by the object and the previous one must not be used again.
                if (_fValue != null)
                {
                    _fValue.Dispose();
                }
                _fValue = value;
            }
        }

        private Texture GetTextLevel()
        {
            if (_tText != null)
            {
                _tText.Dispose();
            }

            //Draw the value
            Bitmap bmpText = new Bitmap((int)this.Size.Width, 64);
            Graphics textGraphics = Graphics.FromImage(bmpText);

            StringFormat format = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            //Draw the string
            Font valueFont = new Font("Arial", 12, FontStyle.Bold);
            Font captionFont = new Font("Arial", 9, FontStyle.Regular);
            Font unitFont = new Font("Arial", 6, FontStyle.Bold);
            Font rangeFont = new Font("Arial", 7, FontStyle.Bold);

            textGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // Layout in the 128 by 64 bitmap: the value is centred in the band y 15 to 29, the
            // unit at y 28, the caption at y 45, and Minimum and Maximum at y 12, at the left and
            // right edges.
            Rectangle textRect = new Rectangle(0, 15, bmpText.Width, 15);

            string val;
            // The shown number is Value times MoltiplierFactor, formatted with ValueFormatString
            // when one is set; e.g. Value 0.5 with factor 100 and no format shows 50.
            if (string.IsNullOrEmpty(ValueFormatString))
            {
                val = (this.Value * this.MoltiplierFactor).ToString();
            }
            else
            {
                val = (this.Value * this.MoltiplierFactor).ToString(ValueFormatString);
            }

            textGraphics.DrawString(val, valueFont, Brushes.White, textRect, format);

            textRect = new Rectangle(0, 45, bmpText.Width, 15);
            textGraphics.DrawString(Description, captionFont, Brushes.White, textRect, format);

            if (!string.IsNullOrEmpty(this.Unit))
            {
                textRect = new Rectangle(0, 28, bmpText.Width, 15);
                textGraphics.DrawString(this.Unit, unitFont, Brushes.White, textRect, format);
            }

            //Draw the values
            textRect = new Rectangle(0, 12, bmpText.Width, 15);
            // The same rectangle is reused for both range ends; only the alignment changes,
            // placing Minimum at the left edge and Maximum at the right.
            format.Alignment = StringAlignment.Near;
            textGraphics.DrawString(this.Minimum.ToString(), rangeFont, Brushes.White, textRect, format);
            format.Alignment = StringAlignment.Far;
            textGraphics.DrawString(this.Maximum.ToString(), rangeFont, Brushes.White, textRect, format);

            //Create the texture
            Texture t = dxArea.Bitmap2Texture(bmpText, device);
            // Fonts, format, bitmap and Graphics are all disposed once the texture exists; only
            // the returned texture outlives the call.
            valueFont.Dispose();
            rangeFont.Dispose();
            captionFont.Dispose();
            unitFont.Dispose();
            format.Dispose();
            bmpText.Dispose();
            textGraphics.Dispose();
            return t;
        }

        /// <summary>
        /// Sets 128 by 26 whatever the text, so the texture widths never change.
        /// </summary>
        private void UpdateSize()
        {
            float h = 26;
            float w = 128;
            this.Size = new Size2F(w, h);
        }
        #region IObject Members
        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);
            if (ContainerDxArea != null)
            {
                Sprite s = ContainerDxArea.StaticSprite;

                // The halo, every gauge texture and the history graph are drawn inside this one
                // Begin/End pair with alpha blending.
                s.Begin(SpriteFlags.AlphaBlend);
                float cx = 0;
                float cy = 0;
                // The halo appears only for animated gauges while the container is in run mode.
                if (this.Animated)
                {
                    if (ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                        base.DrawHalo(this.p);
                }

                if (_tProgress != null && !_tProgress.IsDisposed)
                {

                    // The null and disposed check runs before the lock, so the lock only orders
                    // the draw against a concurrent swap.
                    lock (_lockTexture_tProgress)
                    {

                        // Offsetting by half the level-0 size centres the texture on p; for a 128
                        // by 32 texture that offset is 64 and 16.
                        cx = _tProgress.GetLevelDescription(0).Width / 2;
                        cy = _tProgress.GetLevelDescription(0).Height / 2;
                        s.Transform = Matrix.Translation(-cx, -cy, 0) * Matrix.Translation(new Vector3(this.p.X, this.p.Y, 0));
                        s.Draw(_tProgress, myGraphics.getBGRA(Color.Gray));
                    }
                }
                if (_tProgressFill != null && !_tProgressFill.IsDisposed)
                {
                    lock (_lockTexture_tProgressFill)
                    {
                        cx = _tProgressFill.GetLevelDescription(0).Width / 2;
                        cy = _tProgressFill.GetLevelDescription(0).Height / 2;
                        s.Transform = Matrix.Translation(-cx, -cy, 0) * Matrix.Translation(new Vector3(this.p.X, this.p.Y, 0));
                        s.Draw(_tProgressFill, myGraphics.getBGRA(this.AccentColor));
                        // The text is drawn with the fill's transform, so a 128 by 64 text texture
                        // under a 128 by 32 fill's offset starts 16 pixels above p and reaches 48
                        // below it.
                        if (_tText != null)
                        {
                            s.Draw(_tText, myGraphics.getBGRA(this.AccentColor));
                        }
                    }
                }
                // The history graph is drawn last in the batch, using the same sprite, the gauge
                // Size and the centre p.
                HistoricalDataManager.DrawGraph(s, Size, this.device, p);

                s.End();
            }
        }


        private double _value;
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // The field is stored before the update, so the getter returns the new value even
                // before the textures are rebuilt.
                this._value = value;

                // When the container reports InvokeRequired, the update runs through its Invoke,
                // so history and textures change on the container's thread.
                if (ContainerDxArea != null && ContainerDxArea.InvokeRequired)
                    ContainerDxArea.Invoke(new Action(() => { ManageValueChanged(value); }));
                else
                    ManageValueChanged(value);
            }
        }

        void ManageValueChanged(double value)
        {
            // Every assignment is appended to the history, including a repeat of the same value.
            HistoricalDataManager.AddValue(value);
            this.UpdateFill();
        }

        private double _minimum;
        public double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                this._minimum = value;
                // MinY follows Minimum so the history graph uses the gauge's own range.
                HistoricalDataManager.MinY = value;
                UpdateTextures();
            }
        }

        private double _maximum;
        public double Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                this._maximum = value;
                // MaxY follows Maximum for the same reason as MinY above.
                HistoricalDataManager.MaxY = value;
                UpdateTextures();
            }
        }


        string _unit;
        public string Unit
        {
            get
            {
                return this._unit;
            }
            set
            {
                this._unit = value;
                UpdateSize();
                _tText = GetTextLevel();
            }
        }

        #endregion

        /// <summary>
        /// Only scales the displayed number; the bar width uses the raw Value, and assigning it
        /// rebuilds nothing until the next value or range change.
        /// </summary>
        public double MoltiplierFactor { get; set; }
        public string ValueFormatString { get; set; }
    }
}
