/*
 * Draws a vertical bar gauge of fixed size 32x128 on a Direct3D9 sprite. It shows a thin gray
 * track and an accent-coloured bar that rises from the bottom in proportion to Value between
 * Minimum and Maximum. Range labels go above and below, and the value, multiplier, unit and
 * description go to the right. The track and bar are GDI+ rectangles on white bitmaps turned into
 * textures and tinted at draw time, each swapped under its own lock that Draw also takes. A Value
 * change rebuilds only the bar and a separate text texture, while Minimum and Maximum rebuild both
 * gauge textures and set the history graph's bounds. Description and Unit changes rebuild the text
 * texture.
 */
using System;
using System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;
using SharpDX;
using SharpDX.Direct3D9;
using SharpDX.Mathematics.Interop;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Rectangle = System.Drawing.Rectangle;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    /// <summary>
    /// Classe GaugeVerticalObject
    /// </summary>
    [Serializable()]
    public class GaugeVerticalObject : GaugeObject,IGauge
    {
        /// <summary>
        /// Returns the type string for GaugeVertical by delegating to GenericObject with this
        /// class's enum value.
        /// </summary>
        public static string getObjectStringType()
        {
            return CommonControls.DxAreaSharp.Classes.GenericObject.getObjectStringType(dxArea.ObjectType.GaugeVertical);
        }

        private Texture _tProgress;
        private Texture _tProgressFill;
        private Texture _tText;
        private object _lockTexture_tProgress = new object();
        private object _lockTexture_tProgressFill = new object();
        /// <summary>
        /// Empty pixels above and below the track and bar inside the 128 px bitmaps, which leaves
        /// 112 px of travel.
        /// </summary>
        private int _padding_Y = 8;
        private System.Drawing.Font _fValue;
        private System.Drawing.Font fUM;
        private System.Drawing.Font fMinMax;
        private SharpDX.Direct3D9.Font fontSmall;
        private SharpDX.Direct3D9.Font _fontValue;
        private SharpDX.Direct3D9.Font fontUM;

        /// <summary>
        /// Sets only the object type; no device, fonts, textures or history manager are created
        /// here.
        /// </summary>
        public GaugeVerticalObject() : base(GaugeHelper.enumGaugeType.Vertical)
        {
            ObjectType = dxArea.ObjectType.GaugeVertical;
        }

        public GaugeVerticalObject(Device device, Vector3 CenterPoint, dxArea Container) : base(device, GaugeHelper.enumGaugeType.Vertical)
        {
            ContainerDxArea = Container;
            AccentColor = Container.AccentColor;
            m_Scale = 1;
            this.CenterPoint = CenterPoint;
            this.device = device;
            // Size must be set before InitTexture, because GetBackground takes the track length
            // from Size.Height.
            UpdateSize();
            ObjectType = dxArea.ObjectType.GaugeVertical;
            CanRotate = false;
            HoverRotationGrab = false;
            Rotation = 0;
            CanShowFocusRect = true;
            BaseColor = System.Drawing.Color.White;
            InitFont();
            // Here Minimum and Maximum are both still 0, so GetFill draws no bar instead of
            // dividing by zero. MoltiplierFactor is also still 0 while the text texture is built.
            InitTexture();
            // Created before Maximum and Minimum are assigned, since their setters write MaxY and
            // MinY on it.
            HistoricalDataManager = new clsHistoricalDataManager();
            Maximum = 100;
            Minimum = 0;
            Value = 0;
            MoltiplierFactor = 1;
        }

        public clsHistoricalDataManager HistoricalDataManager { get; set; }


        public override void InitTexture()
        {
            base.InitTexture();
            UpdateTextures();
        }

        /// <summary>
        /// Rebuilds the track, then the bar together with the text texture.
        /// </summary>
        private void UpdateTextures()
        {
            UpdateBackground();
            UpdateFill();
        }

        private void UpdateBackground()
        {
            lock (_lockTexture_tProgress)
            {
                _tProgress?.Dispose();
                _tProgress = GetBackground();
            }
        }

        /// <summary>
        /// Reapplies the fixed size and rebuilds the text texture, whose description row shows the
        /// new text.
        /// </summary>
        public override string Description { get => base.Description; set
            {
                base.Description = value;
                UpdateSize();
                _tText = GetTextLevel();
            } }

        /// <summary>
        /// The bar and the text texture are rebuilt under the fill lock, so Draw, which takes the
        /// same lock, never draws the bar between its disposal and its replacement.
        /// </summary>
        private void UpdateFill()
        {
            lock (_lockTexture_tProgressFill)
            {
                _tProgressFill?.Dispose();
                _tProgressFill = GetFill();
                _tText = GetTextLevel();
            }
        }

        /// <summary>
        /// The size is fixed at 32x128 whatever the description or unit, matching the 32x128
        /// bitmaps that GetBackground and GetFill draw into.
        /// </summary>
        private void UpdateSize()
        {
            var height = 128;
            Size = new Size2F(32, height);
        }

        /// <summary>
        /// The fonts have fixed point sizes; this gauge has no scale factor.
        /// </summary>
        internal override void InitFont()
        {
            base.InitFont();
            _fValue = new Font("Arial", 12, FontStyle.Bold);
            fUM = new System.Drawing.Font("Arial", 6, FontStyle.Bold);
            fMinMax = new System.Drawing.Font("Arial", 7, System.Drawing.FontStyle.Bold);
            fontSmall = new SharpDX.Direct3D9.Font(device, fMinMax);
            _fontValue = new SharpDX.Direct3D9.Font(device, _fValue);
            fontUM = new SharpDX.Direct3D9.Font(device, fUM);
        }

        /// <summary>
        /// The fields are disposed without null checks, so InitFont must have run before this is
        /// called.
        /// </summary>
        internal override void DisposeFont()
        {
            base.DisposeFont();
            _fValue.Dispose();
            fUM.Dispose();
            fMinMax.Dispose();
            fontSmall.Dispose();
            _fontValue.Dispose();
            fontUM.Dispose();
        }

        /// <summary>
        /// Within one sprite Begin/End this draws the halo, then the track and bar centred on p,
        /// then the history graph. Only when the bar texture is available does it also draw the
        /// range labels, value, multiplier, unit and description, laid out from the bar texture's
        /// half size.
        /// </summary>
        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);

            if (ContainerDxArea != null)
            {
                var s = ContainerDxArea.StaticSprite;
                s.Begin(SharpDX.Direct3D9.SpriteFlags.AlphaBlend);
                float center_X = 0;
                float center_Y = 0;
                if (Animated && ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                {
                    DrawHalo(p);
                }
                if (_tProgress != null && !_tProgress.IsDisposed)
                {
                    lock (_lockTexture_tProgress)
                    {
                        center_X = _tProgress.GetLevelDescription(0).Width / 2f;
                        center_Y = _tProgress.GetLevelDescription(0).Height / 2f;
                        s.Transform = Matrix.Translation(-center_X, -center_Y, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                        s.Draw(_tProgress, myGraphics.getBGRA(Color.Gray));
                    }

                }
                else
                {
                    ErrorDraw("error drawing _tProgress");
                }

                if (_tProgressFill != null && !_tProgressFill.IsDisposed)
                {
                    lock (_lockTexture_tProgressFill)
                    {
                        center_X = _tProgressFill.GetLevelDescription(0).Width / 2f;
                        center_Y = _tProgressFill.GetLevelDescription(0).Height / 2f;
                        s.Transform = Matrix.Translation(-center_X, -center_Y, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                        s.Draw(_tProgressFill, myGraphics.getBGRA(AccentColor));
                    }

                    var rtMax = new SharpDX.Rectangle(0, 0, 32, 16);
                    // The max label goes in a 32x16 box starting 8 px above the texture's top-left
                    // corner, with the text centred across the box.
                    s.Transform = Matrix.Translation(-center_X, -center_Y - 8, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    fontSmall.DrawText(s, Maximum.ToString(), rtMax, FontDrawFlags.Center, myGraphics.getBGRA(Color.Gray));

                    var rtMin = new SharpDX.Rectangle(0, 0, 32, 16);
                    // The min label box starts 4 px above the texture's bottom edge, near the
                    // bottom end of the track.
                    s.Transform = Matrix.Translation(-center_X, center_Y - 4, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    fontSmall.DrawText(s, Minimum.ToString(), rtMin, FontDrawFlags.Center, myGraphics.getBGRA(Color.Gray));

                    string valueText;
                    if (string.IsNullOrEmpty(ValueFormatString))
                        valueText = (Value * MoltiplierFactor).ToString();
                    else
                        valueText = (Value * MoltiplierFactor).ToString(ValueFormatString);

                    var rtVal = _fontValue.MeasureText(s, valueText, FontDrawFlags.Bottom);
                    // Enlarges the measured width and height by 4 px. The value box starts 5 px
                    // right of the bar texture and 10 px above p.
                    var rVal = new SharpDX.Rectangle(0, 0, rtVal.Width + 4, rtVal.Height + 4);
                    s.Transform = Matrix.Translation(center_X + 5, -10, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    _fontValue.DrawText(s, valueText, rVal, FontDrawFlags.Left, myGraphics.getBGRA(AccentColor));
                    if (MoltiplierFactor != 1)
                    {
                        var multiplierText = string.Format("x{0}", MoltiplierFactor.ToString());
                        var multiplierRect = fontSmall.MeasureText(s, multiplierText, FontDrawFlags.Right | FontDrawFlags.Bottom);
                        multiplierRect = new SharpDX.Rectangle(0, 0, multiplierRect.Width, multiplierRect.Height);
                        // Because rVal starts at 0, the multiplier ends 5 px short of the value
                        // box's right edge. Its bottom meets the value box's top, 10 px above p.
                        s.Transform = Matrix.Translation(center_X + rVal.Width - multiplierRect.Width, rVal.Top - multiplierRect.Height - 10, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                        fontSmall.DrawText(s, multiplierText, multiplierRect, FontDrawFlags.Left, myGraphics.getBGRA(AccentColor));
                    }

                    if (!string.IsNullOrEmpty(Unit))
                    {
                        var rt = fontSmall.MeasureText(s, Unit, FontDrawFlags.Bottom);
                        var rUnit = new SharpDX.Rectangle(rVal.X, rVal.Bottom - rt.Height, rt.Width + 4, rt.Height + 4);
                        // The unit starts right after the value box's padded width.
                        s.Transform = Matrix.Translation(center_X + 5 + rVal.Width, -rUnit.Height, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                        fontUM.DrawText(s, Unit, rUnit, FontDrawFlags.Left, myGraphics.getBGRA(AccentColor));
                    }

                    if (!string.IsNullOrEmpty(Description))
                    {
                        var rDesc = _fontDescription.MeasureText(s, Description, FontDrawFlags.Left);
                        // The description starts 5 px right of the bar texture and 7 px below p,
                        // under the value text.
                        s.Transform = Matrix.Translation(center_X + 5, 7, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                        _fontDescription.DrawText(s, Description, rDesc, FontDrawFlags.Left, myGraphics.getBGRA(AccentColor));
                    }


                }
                else
                {
                    ErrorDraw("error drawing _tProgressFill");
                }

                HistoricalDataManager.DrawGraph(s, Size, device, p);

                s.End();

            }
        }

        private void ErrorDraw(string v)
        {
        }

        /// <summary>
        /// Stores the value, then records it and rebuilds the bar, going through the container's
        /// Invoke when InvokeRequired is true. Unlike the radial gauge, this also happens when no
        /// container is set.
        /// </summary>
        public double Value
        {
            get => _value; set
            {
                _value = value;
                if (ContainerDxArea != null && ContainerDxArea.InvokeRequired)
                {
                    ContainerDxArea.Invoke(new Action(() => { ManageValueChanged(value); }));
                }
                else
                {
                    ManageValueChanged(value);
                }
            }
        }

        /// <summary>
        /// Records the raw value in the history before rebuilding the bar and text, which read
        /// Value, Minimum, Maximum and MoltiplierFactor.
        /// </summary>
        private void ManageValueChanged(double value)
        {
            HistoricalDataManager.AddValue(value);
            UpdateFill();
        }

        private double _value;

        /// <summary>
        /// Sets the history graph's lower bound and rebuilds both textures; the bar height is
        /// measured from Minimum.
        /// </summary>
        public double Minimum { get => _minimum;
            set
            {
                _minimum = value;
                HistoricalDataManager.MinY = value;
                UpdateTextures();
            }
        }

        /// <summary>
        /// Same as Minimum for the upper bound; while Maximum equals Minimum the bar is empty.
        /// </summary>
        public double Maximum { get => _maximum;
            set
            {
                _maximum = value;
                HistoricalDataManager.MaxY = value;
                UpdateTextures();
            }
        }
        private double _minimum;
        private double _maximum;
        private string _unit;

        /// <summary>
        /// Rebuilds the text texture so its unit row shows the new text; an empty unit leaves that
        /// row blank.
        /// </summary>
        public string Unit { get => _unit; set
            {
                _unit = value;
                UpdateSize();
                _tText = GetTextLevel();
            }
        }

        /// <summary>
        /// Scales only the shown number; the bar and the history use the raw Value.
        /// </summary>
        public double MoltiplierFactor { get; set; }
        public string ValueFormatString { get; set; }

        /// <summary>
        /// Takes ownership of the assigned font. The previous GDI+ and Direct3D value fonts are
        /// disposed and the new one is wrapped for the device. This object later disposes the
        /// assigned font on the next assignment or in DisposeFont.
        /// </summary>
        public System.Drawing.Font FontValue
        {
            get { return _fValue; }
            set
            {
                _fValue?.Dispose();
                _fontValue?.Dispose();
                _fValue = value;
                _fontValue = new SharpDX.Direct3D9.Font(device, _fValue);
            }
        }

        /// <summary>
        /// Returns a new texture owned by the caller: a 5 px white strip starting at x 13 in a
        /// 32x128 bitmap. It runs from y 8 for Size.Height minus 16 px, which is 112 px at the
        /// fixed size.
        /// </summary>
        public Texture GetBackground()
        {
            const int STROKE = 5;
            var _b = new System.Drawing.Bitmap(32, 128);
            var g = System.Drawing.Graphics.FromImage(_b);
            var _gRect = new Rectangle((_b.Width - STROKE) / 2, _padding_Y, STROKE, (int)Size.Height - (_padding_Y * 2));
            g.FillRectangle(System.Drawing.Brushes.White, _gRect);
            var _tResult = dxArea.Bitmap2Texture(_b, device);
            g.Dispose();
            _b.Dispose();
            return _tResult;
        }

        /// <summary>
        /// Returns a new texture owned by the caller: a 15 px wide white bar that rests on the
        /// bottom padding and grows upward by mVal.
        /// </summary>
        public Texture GetFill()
        {
            const int STROKE = 15;
            var _b = new System.Drawing.Bitmap(32, 128);
            var g = System.Drawing.Graphics.FromImage(_b);
            g.SmoothingMode = Drawing2D.SmoothingMode.AntiAlias;
            double clampedValue = Value;
            if (Value < Minimum) clampedValue = Minimum;
            // Clamp so the bar stays within the track. For example, with Min 0 and Max 100, Value
            // 150 becomes 100 and fills all 112 px, and Value -5 becomes 0 and draws nothing.
            if (Value > Maximum) clampedValue = Maximum;
            // Pixel height of the fill. For example, Min 0, Max 100, Value 25 over a 112 px track
            // gives 28 px. If Maximum equals Minimum there is no range and no fill.
            int mVal = Maximum == Minimum ? 0 : (int)(((clampedValue - Minimum) * (_b.Height - (_padding_Y * 2))) / (Maximum - Minimum));
            // The top is 128 - 8 - mVal, so 28 px of fill spans y 92 to 120, ending where the
            // track ends.
            var _gRect = new Rectangle((_b.Width - STROKE) / 2, _b.Height - _padding_Y - mVal, STROKE, mVal);
            g.FillRectangle(System.Drawing.Brushes.White, _gRect);
            var _tResult = dxArea.Bitmap2Texture(_b, device);
            g.Dispose();
            _b.Dispose();
            return _tResult;
        }

        /// <summary>
        /// Disposes the previous text texture itself and returns its replacement, so callers assign
        /// the result back to _tText. It draws the value, unit, description and range text in white
        /// into a 128x32 bitmap, using fonts created and disposed within each call.
        /// </summary>
        public Texture GetTextLevel()
        {
            _tText?.Dispose();
            var _b = new System.Drawing.Bitmap(128, 32);
            var g = System.Drawing.Graphics.FromImage(_b);
            var _gStringFormat = new System.Drawing.StringFormat();
            _gStringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
            _gStringFormat.Alignment = System.Drawing.StringAlignment.Center;
            var _gFont = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            var _gFontDescr = new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Regular);
            var _gFontUM = new System.Drawing.Font("Arial", 6, System.Drawing.FontStyle.Bold);
            var _gFontMinMax = new System.Drawing.Font("Arial", 7, System.Drawing.FontStyle.Bold);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            var r = new Rectangle(0, 15, _b.Width, 15);
            string valueText;
            if (string.IsNullOrEmpty(ValueFormatString))
                valueText = (Value * MoltiplierFactor).ToString();
            else
                valueText = (Value * MoltiplierFactor).ToString(ValueFormatString);
            g.DrawString(valueText, _gFont, System.Drawing.Brushes.White, r, _gStringFormat);
            r = new Rectangle(0, 45, _b.Width, 15);
            g.DrawString(Description, _gFontDescr, System.Drawing.Brushes.White, r, _gStringFormat);
            if (!string.IsNullOrEmpty(Unit))
            {
                r = new Rectangle(0, 28, _b.Width, 15);
                g.DrawString(Unit, _gFontUM, System.Drawing.Brushes.White, r, _gStringFormat);
            }
            // Min and max share one row. The reused StringFormat is switched to near and then far
            // alignment only after the centred value, unit and description have been drawn.
            r = new Rectangle(0, 12, _b.Width, 15);
            _gStringFormat.Alignment = System.Drawing.StringAlignment.Near;
            g.DrawString(Minimum.ToString(), _gFontMinMax, System.Drawing.Brushes.White, r, _gStringFormat);
            _gStringFormat.Alignment = System.Drawing.StringAlignment.Far;
            g.DrawString(Maximum.ToString(), _gFontMinMax, System.Drawing.Brushes.White, r, _gStringFormat);
            var _tResult = dxArea.Bitmap2Texture(_b, device);
            _gFont.Dispose();
            _gFontMinMax.Dispose();
            _gFontDescr.Dispose();
            _gFontUM.Dispose();
            _gStringFormat.Dispose();
            _b.Dispose();
            g.Dispose();
            return _tResult;
        }

        /// <summary>
        /// Releases the base objects, then the fonts; this requires InitFont to have run.
        /// </summary>
        public override void DisposeDxObjects()
        {
            base.DisposeDxObjects();
            DisposeFont();
        }
    }
}
