/*
 * Draws a semicircular gauge on a Direct3D9 sprite. It shows a gray half-ring track and an
 * accent-coloured arc whose sweep follows Value between Minimum and Maximum, plus text for the
 * value, the range ends, the unit, the multiplier and the description. Both arcs are rendered with
 * GDI+ into white bitmaps, turned into textures and tinted at draw time, so a colour change needs
 * no rebuild. RecalculateLayout rebuilds both textures; SizeScaleFactor, InitTexture, Minimum,
 * Maximum and (with a container set) Value all reach it. Each texture has its own lock object,
 * taken both by the rebuild and by Draw. Value changes go through the container's Invoke before
 * the textures are rebuilt and the history graph gets the value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using SharpDX;
using SharpDX.Direct3D9;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Matrix = SharpDX.Matrix;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    public class GaugeRadialObject : GaugeObject,IGauge,IScalableObject
    {
        #region ScalableObject
        private float _sizeScaleFactor;
        /// <summary>
        /// Values below 1 are raised to 1, so the gauge never shrinks below its 64x32 base. Setting
        /// it resizes the object, rebuilds both arc textures and recreates every font at the new
        /// point sizes. The fonts are recreated from Arial, so a font assigned through FontValue is
        /// replaced.
        /// </summary>
        public float SizeScaleFactor
        {
            get => _sizeScaleFactor;
            set
            {
                if (value < 1) value = 1;
                _sizeScaleFactor = value;
                RecalculateLayout();
                DisposeFont();
                InitFont();
            }
        }
        #endregion ScalableObject

        /// <summary>
        /// Returns the type string for GaugeRadial by delegating to GenericObject with this class's
        /// enum value.
        /// </summary>
        public static string getObjectStringType()
        {
            return CommonControls.DxAreaSharp.Classes.GenericObject.getObjectStringType(dxArea.ObjectType.GaugeRadial);
        }
        private Texture _tProgress;
        private Texture _tProgressFill;
        private Texture _tGraph;
        /// <summary>
        /// Full width in pixels of the arc band at scale 1. The track thickness, the fill thickness
        /// and the min/max label inset are all derived from it times SizeScaleFactor.
        /// </summary>
        private float _thicknessBase = 10;
        private System.Drawing.Font _fValue;
        private System.Drawing.Font fDescription;
        private System.Drawing.Font fUM;
        private System.Drawing.Font fMinMax;
        private SharpDX.Direct3D9.Font fontSmall;
        private SharpDX.Direct3D9.Font _fontValue;
        private SharpDX.Direct3D9.Font fontUM;
        private SharpDX.Direct3D9.Font fontDescription;
        /// <summary>
        /// Guards the swap of _tProgress against Draw, which takes the same lock while reading and
        /// drawing the texture; the fill lock below does the same for _tProgressFill.
        /// </summary>
        private object _lockTexture_tProgress = new object();
        private object _lockTexture_tProgressFill = new object();
        private Rectangle mainRect;
        /// <summary>
        /// Half the scaled band width, recomputed on each Draw and used to move the min and max
        /// labels in under the ends of the arc.
        /// </summary>
        private float _dxMinMax;

        /// <summary>
        /// Sets only the object type; no device, fonts, textures or history manager are created
        /// here.
        /// </summary>
        public GaugeRadialObject() : base(GaugeHelper.enumGaugeType.Radial)
        {
            ObjectType = dxArea.ObjectType.GaugeRadial;
        }

        public GaugeRadialObject(Device device, Vector3 CenterPoint, dxArea Container) : base(device, GaugeHelper.enumGaugeType.Radial)
        {
            ContainerDxArea = Container;
            AccentColor = Container.AccentColor;
            m_Scale = 1;
            this.CenterPoint = CenterPoint;
            this.device = device;
            // This size is overwritten as soon as SizeScaleFactor is assigned below, which sets
            // 64x32 times the factor.
            Size = new Size2F(64, 40);
            ObjectType = dxArea.ObjectType.GaugeRadial;
            CanRotate = false;
            HoverRotationGrab = false;
            Rotation = 0;
            CanShowFocusRect = true;
            BaseColor = System.Drawing.Color.White;
            // Setting the scale factor here already builds the textures and fonts, so the fonts are
            // released before InitFont and InitTexture below replace them.
            SizeScaleFactor = 1;
            DisposeFont();
            InitFont();
            InitTexture();
            // Must exist before Maximum and Minimum are assigned, because their setters write its
            // MaxY and MinY.
            HistoricalDataManager = new clsHistoricalDataManager();
            Maximum = 100;
            Minimum = 0;
            // With a container set, this rebuilds the arcs now that the range is 0 to 100 and
            // records the first value in the history.
            Value = 0;
            MoltiplierFactor = 1;
            ValueFormatString = "0";
        }

        /// <summary>
        /// Resizes the object to 64x32 times the scale and rebuilds two textures: a 180 degree
        /// track at a quarter of the band width, and a full-width fill whose sweep is proportional
        /// to the value. Each arc bitmap is centred in a bitmap sized by CorrectTextureSize before
        /// it becomes a texture.
        /// </summary>
        private void RecalculateLayout()
        {
            var dimension = new SizeF(64, 32);
            // For example, scale 1.5 gives 96x48; mainRect takes the same size truncated to whole
            // pixels.
            var newDimensions = new SizeF(dimension.Width * SizeScaleFactor, dimension.Height * SizeScaleFactor);
            Size = new Size2F(newDimensions.Width, newDimensions.Height);
            mainRect = new Rectangle(new Point(), new System.Drawing.Size((int)Size.Width, (int)Size.Height));
            var bitmap = GetArcBitmap(180, Color.White, _thicknessBase, .25f);
            var correctedSize = GenericObject.CorrectTextureSize(new SizeF(Size.Width, Size.Height));
            var newBitmap = new System.Drawing.Bitmap((int)correctedSize.Width, (int)correctedSize.Height);
            var g = System.Drawing.Graphics.FromImage(newBitmap);
            g.DrawImage(bitmap, (correctedSize.Width - bitmap.Width) / 2, (correctedSize.Height - bitmap.Height) / 2);
            // Disposing and replacing inside the lock means Draw, holding the same lock, never
            // draws the texture between its disposal and its replacement.
            lock (_lockTexture_tProgress)
            {
                _tProgress?.Dispose();
                _tProgress = dxArea.Bitmap2Texture(newBitmap, device);
            }
            g.Dispose();
            newBitmap.Dispose();
            bitmap.Dispose();

            // Percent of the range. For example, Min 0, Max 200, Value 50 gives 25%, which is a 45
            // degree sweep. If Minimum equals Maximum there is no range and the arc is empty.
            var levelP = Maximum == Minimum ? 0 : (float)((_value - Minimum) * 100 / (Maximum - Minimum));
            var angle = (float)180 * levelP / 100;
            // Clamp so out-of-range values draw an empty or a full arc. For example, Min 0, Max
            // 200, Value 250 gives 125% and 225 degrees, which is cut to 180.
            if (angle > 180) angle = 180;
            if (angle < 0) angle = 0;
            // Thickness percent 1 makes the fill cover the whole band, while the 0.25 track sits
            // in its middle.
            var bitmapfill = GetArcBitmap(angle, Color.White, _thicknessBase, 1f);
            newBitmap = new System.Drawing.Bitmap((int)correctedSize.Width, (int)correctedSize.Height);
            g = System.Drawing.Graphics.FromImage(newBitmap);
            g.DrawImage(bitmapfill, (correctedSize.Width - bitmapfill.Width) / 2, (correctedSize.Height - bitmapfill.Height) / 2);
            lock (_lockTexture_tProgressFill)
            {
                _tProgressFill?.Dispose();
                _tProgressFill = dxArea.Bitmap2Texture(newBitmap, device);
            }
            g.Dispose();
            newBitmap.Dispose();
            bitmapfill.Dispose();
        }
        /// <summary>
        /// Creates the GDI+ fonts at point sizes scaled by SizeScaleFactor (scale 2 gives a 24 pt
        /// value font) and wraps each one in a Direct3D9 font on the device. fontSmall is built
        /// from fMinMax and serves the range labels and the multiplier. Callers dispose the
        /// previous set first, as SizeScaleFactor does.
        /// </summary>
        internal override void InitFont()
        {
            base.InitFont();
            _fValue = new Font("Arial", 12 * SizeScaleFactor, FontStyle.Bold);
            fDescription = new System.Drawing.Font("Arial", 9 * SizeScaleFactor, FontStyle.Regular);
            fUM = new System.Drawing.Font("Arial", 6 * SizeScaleFactor, FontStyle.Bold);
            fMinMax = new System.Drawing.Font("Arial", 6 * SizeScaleFactor, System.Drawing.FontStyle.Bold);
            fontSmall = new SharpDX.Direct3D9.Font(device, fMinMax);
            _fontValue = new SharpDX.Direct3D9.Font(device, _fValue);
            fontUM = new SharpDX.Direct3D9.Font(device, fUM);
            fontDescription = new SharpDX.Direct3D9.Font(device, fDescription);
        }


        /// <summary>
        /// Takes ownership of the assigned font. The previous GDI+ and Direct3D value fonts are
        /// disposed and the new one is wrapped for the device. This object later disposes the
        /// assigned font itself, on the next assignment or in DisposeFont, so callers must not keep
        /// using it after that.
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
        /// The null checks let this run before InitFont has created anything, as happens when
        /// SizeScaleFactor is first set in the constructor.
        /// </summary>
        internal override void DisposeFont()
        {
            base.DisposeFont();

            _fValue?.Dispose();
            fDescription?.Dispose();
            fUM?.Dispose();
            fMinMax?.Dispose();
            fontSmall?.Dispose();
            _fontValue?.Dispose();
            fontUM?.Dispose();
            fontDescription?.Dispose();
        }

        public override void DisposeDxObjects()
        {
            base.DisposeDxObjects();
            DisposeFont();
        }

        public string ValueFormatString { get; set; }

        /// <summary>
        /// Lets the base prepare its textures, then rebuilds this gauge's arcs.
        /// </summary>
        public override void InitTexture()
        {
            base.InitTexture();
            UpdateTextures();
        }

        private void UpdateTextures()
        {
            RecalculateLayout();
        }

        /// <summary>
        /// Draws a filled ring segment into a bitmap of the object's Size. The circle's square has
        /// a side of max(width, height), so at 64x32 the upper half of a 64 px circle fills the
        /// bitmap. The band is inset by inner so that a thinner band stays centred in the full one.
        /// For example, base 10, percent 0.25, scale 1 gives thickness 2.5 and inner 3.75, so the
        /// track spans 3.75 to 6.25 px in from the edge, inside the 0 to 10 px fill band.
        /// </summary>
        private Bitmap GetArcBitmap(float angle, Color color, float thicknessMax, float thicknessPercent)
        {
            var angleDX = -(180 - angle);
            var _b = new Bitmap((int)Size.Width, (int)Size.Height);
            var g = System.Drawing.Graphics.FromImage(_b);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            var size = Math.Max(_b.Size.Width, _b.Size.Height);
            var _gEllipse = new RectangleF(0, 0, size, size);
            var path = new GraphicsPath();
            var thickness = thicknessMax * thicknessPercent * SizeScaleFactor;
            var inner = (thicknessMax * SizeScaleFactor - thickness) / 2;
            _gEllipse = new RectangleF(0, 0, size, size);
            _gEllipse.Inflate(-inner, -inner);
            // GDI+ angles run clockwise from the positive x axis, so starting at 180 sweeps from
            // the left end over the top; a sweep of 90 ends at the top.
            path.AddArc(_gEllipse, 180, angle);
            _gEllipse.Inflate(-thickness, -thickness);
            // The inner arc starts where the outer one ended (angle - 180 points the same way as
            // 180 + angle) and sweeps back to 180. The two arcs and CloseFigure therefore outline
            // one closed band.
            path.AddArc(_gEllipse, angleDX, -angle);
            path.CloseFigure();
            var sb = new System.Drawing.SolidBrush(color);
            g.FillPath(sb, path);
            sb.Dispose();
            path.Dispose();
            g.Dispose();
            return _b;
        }

        /// <summary>
        /// Within one sprite Begin/End this draws the optional halo, the track and fill, the value,
        /// the multiplier, the range labels, the unit, the description and the history graph. Each
        /// item is placed by setting the sprite transform to an offset added to p.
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
                // The halo is drawn only when Animated is set and the container is in run mode.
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
                        // Shift back by half the texture size, then by p, so the texture is
                        // centred on p. The bitmap is white, so the colour passed to Draw sets the
                        // track colour.
                        s.Transform = Matrix.Translation(-center_X, -center_Y, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                        s.Draw(_tProgress, myGraphics.getBGRA(Color.Gray));
                    }

                }

                if (_tProgressFill != null && !_tProgressFill.IsDisposed)
                {
                    lock (_lockTexture_tProgressFill)
                    {
                        center_X = _tProgressFill.GetLevelDescription(0).Width / 2f;
                        center_Y = _tProgressFill.GetLevelDescription(0).Height / 2f;
                        s.Transform = Matrix.Translation(-center_X, -center_Y, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                        // Tinted with AccentColor, so changing the accent needs no texture
                        // rebuild.
                        s.Draw(_tProgressFill, myGraphics.getBGRA(AccentColor));
                    }
                }

                string valueText;
                // The shown number is Value times MoltiplierFactor, and an empty format falls back
                // to the default ToString. For example, Value 2.5, factor 1000 and format "0" show
                // 2500.
                if (string.IsNullOrEmpty(ValueFormatString))
                    valueText = (Value * MoltiplierFactor).ToString();
                else
                    valueText = (Value * MoltiplierFactor).ToString(ValueFormatString);

                var rv = _fontValue.MeasureText(s, valueText, SharpDX.Direct3D9.FontDrawFlags.Center);
                s.Transform = Matrix.Translation(0, 0, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                _fontValue.DrawText(s, valueText, rv, FontDrawFlags.Center, myGraphics.getBGRA(AccentColor));

                // The factor is drawn as x plus the factor at the top-right corner, and only when
                // it is not 1.
                if (MoltiplierFactor != 1)
                {
                    var multiplierText = string.Format("x{0}", MoltiplierFactor.ToString());
                    var multiplierRect = fontSmall.MeasureText(s, multiplierText, FontDrawFlags.Center | FontDrawFlags.VerticalCenter);
                    s.Transform = Matrix.Translation(Size.Width / 2, -Size.Height / 2, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    fontSmall.DrawText(s, multiplierText, multiplierRect, FontDrawFlags.Center, myGraphics.getBGRA(AccentColor));
                }

                // Moving each label in by half the scaled band width puts it under the middle of
                // that end of the band; scale 2 gives 10 px.
                _dxMinMax = _thicknessBase * SizeScaleFactor / 2f;
                var rMin = fontSmall.MeasureText(s, Minimum.ToString(), FontDrawFlags.Center);
                s.Transform = Matrix.Translation(-Size.Width / 2 + _dxMinMax, Size.Height / 2, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                fontSmall.DrawText(s, Minimum.ToString(), rMin, FontDrawFlags.Center, myGraphics.getBGRA(Color.Gray));

                var rMax = fontSmall.MeasureText(s, Maximum.ToString(), FontDrawFlags.Center);
                s.Transform = Matrix.Translation(Size.Width / 2 - _dxMinMax, Size.Height / 2, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                fontSmall.DrawText(s, Maximum.ToString(), rMax, FontDrawFlags.Center, myGraphics.getBGRA(Color.Gray));

                // The description goes below whichever is taller, the unit text or the range
                // labels; umShift stays 0 when there is no unit.
                var vShift = rMax.Height;
                var umShift = 0f;

                if (!string.IsNullOrEmpty(Unit))
                {
                    var rUM = fontUM.MeasureText(s, Unit, FontDrawFlags.Center);
                    umShift = rUM.Height;
                    // The unit sits half the object's height below p, on the same row as the range
                    // labels.
                    s.Transform = Matrix.Translation(0, Size.Height / 2, 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    fontUM.DrawText(s, Unit, rUM, FontDrawFlags.Center, myGraphics.getBGRA(AccentColor));
                }

                if (!string.IsNullOrEmpty(Description))
                {
                    var rDesc = fontDescription.MeasureText(s, Description, FontDrawFlags.Center);
                    s.Transform = Matrix.Translation(0, Size.Height / 2 + Math.Max(umShift, vShift), 0) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    fontDescription.DrawText(s, Description, rDesc, FontDrawFlags.Center, myGraphics.getBGRA(AccentColor));
                }

                // The history graph is drawn last, inside the same sprite batch, over the gauge.
                HistoricalDataManager.DrawGraph(s, Size, device, p);

                s.End();
            }
        }

        /// <summary>
        /// The value is stored first. The texture rebuild and the history update happen only when a
        /// container is set. They run through the container's Invoke when InvokeRequired is true.
        /// </summary>
        public double Value { get => _value; set
            {
                _value = value;
                if (ContainerDxArea != null)
                {
                    if (ContainerDxArea.InvokeRequired)
                    {
                        ContainerDxArea.Invoke(new Action(() => { ManageValueChanged(value); }));
                    }
                    else
                    {
                        ManageValueChanged(value);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds both textures so the fill arc follows the new value, then appends the raw value
        /// to the history.
        /// </summary>
        private void ManageValueChanged(double value)
        {
            UpdateTextures();
            HistoricalDataManager.AddValue(value);
        }

        private double _value;

        /// <summary>
        /// Sets the history graph's lower bound and rebuilds the arcs. The fill percent is measured
        /// from Minimum, so changing it alone can move the fill.
        /// </summary>
        public double Minimum { get => _minimum; set
            {
                _minimum = value;
                HistoricalDataManager.MinY = value;
                UpdateTextures();
            }
        }

        /// <summary>
        /// Same as Minimum for the upper bound; while Maximum equals Minimum the fill arc is empty.
        /// </summary>
        public double Maximum
        {
            get => _maximum; set
            {
                _maximum = value;
                HistoricalDataManager.MaxY = value;
                UpdateTextures();
            }
        }

        public string Unit { get; set; }
        /// <summary>
        /// Scales only the shown number; the arc and the history use the raw Value.
        /// </summary>
        public double MoltiplierFactor { get; set; }
        public clsHistoricalDataManager HistoricalDataManager { get; set; }
        private double _minimum;
        private double _maximum;
    }
}
