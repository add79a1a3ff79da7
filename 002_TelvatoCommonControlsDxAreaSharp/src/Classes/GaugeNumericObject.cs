/*
 * Draws a numeric readout gauge: one texture holding the scaled value, its unit beside it and the
 * caption below, plus a small badge showing the multiplier factor when that factor is not 1. The
 * setters for value, range, unit, caption and factor each rebuild the readout through
 * UpdateTextures, which measures the strings first, then sizes and draws the bitmap and records
 * the measured size in Size. Value and range setters also update the history manager, whose graph
 * Draw renders after the readout. A lock guards replacing the readout texture, and the constructor
 * creates the history manager before the setters that use it.
 */
using SharpDX;
using SharpDX.Direct3D9;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Matrix = SharpDX.Matrix;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    public class GaugeNumericObject : GaugeObject, IGauge
    {
        /// <summary>
        /// Readout texture, replaced under _lockTexture_tValue.
        /// </summary>
        Texture _tValue;
        /// <summary>
        /// Badge texture holding the multiplier text, rebuilt only by the MoltiplierFactor setter.
        /// </summary>
        Texture _tMoltiplier;
        double _minimum;
        double _maximum;
        /// <summary>
        /// Font owned by the object: the FontValue setter disposes the one it replaces.
        /// </summary>
        Font _fValue;
        string _unit;
        double _value;
        double _moltiplier;
        object _lockTexture_tValue = new object();


        /// <summary>
        /// Sets only the type; the history manager and textures are created by the other
        /// constructor.
        /// </summary>
        public GaugeNumericObject() : base(GaugeHelper.enumGaugeType.Numeric)
        {
            this.ObjectType = dxArea.ObjectType.GaugeNumeric;
        }

        public GaugeNumericObject(Device device, Vector3 CenterPoint, dxArea Container) : base(device, GaugeHelper.enumGaugeType.Numeric) {

            this.ContainerDxArea = Container;
            this.AccentColor = Container.AccentColor;

            m_Scale = 1f;
            this.CenterPoint = CenterPoint;
            this.device = device;

            // Initial size only; UpdateTextures overwrites it with the measured text size.
            Size = new Size2F(128, 32);

            this.ObjectType = dxArea.ObjectType.GaugeNumeric;
            this.CanRotate = false;
            this.HoverRotationGrab = false;
            base.Rotation = 0f;
            this.CanShowFocusRect = true;
            this.BaseColor = Color.White;
            // Created first because the Maximum, Minimum and Value setters write to it.
            HistoricalDataManager = new clsHistoricalDataManager();
            // Each of these setters rebuilds the texture.
            this.Maximum = 100;
            this.Minimum = 0;
            this.Value = 0;
            // Building the badge here relies on device having been assigned above.
            this.MoltiplierFactor = 1d;
            InitTexture();

            _fValue = new Font("Arial", 16, FontStyle.Bold);
        }

        public string ValueFormatString { get; set; }

        public clsHistoricalDataManager HistoricalDataManager { get; set; }

        public override string Description
        {
            get
            {
                return base.Description;
            }
            set
            {
                base.Description = value;
                // Unlike the linear gauge, the caption changes both the texture and the reported
                // Size, since both come from measured text.
                UpdateTextures();
            }
        }

        public override void InitTexture()
        {
            base.InitTexture();
            UpdateTextures();
        }

        public double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                this._minimum = value;
                HistoricalDataManager.MinY = value;
                UpdateTextures();
            }
        }

        public Font FontValue
        {
            get
            {
                return _fValue;
            }
            set
            {
                if (_fValue != null)
                {
                    _fValue.Dispose();
                }
                _fValue = value;
            }
        }

        void UpdateTextures()
        {
            //Draw the text for the value
            Bitmap bmp = new Bitmap(128, 32);
            // This first bitmap only provides a Graphics for MeasureString and is disposed before
            // any drawing.
            Graphics g = Graphics.FromImage(bmp);

            //Draw the string
            string val;
            if (string.IsNullOrEmpty(ValueFormatString))
            {
                val = (this.Value * this.MoltiplierFactor).ToString();
            }
            else
            {
                val = (this.Value * this.MoltiplierFactor).ToString(ValueFormatString);
            }

            Font valueFont = new Font("Arial", 16, FontStyle.Bold);
            Font unitFont = new Font("Arial", 6, FontStyle.Regular);
            Font captionFont = new Font("Arial", 9, FontStyle.Regular);

            // Each size is then padded by 2 pixels; e.g. value 40x25, unit 10x9 and caption 30x15
            // become 42x27, 12x11 and 32x17.
            SizeF szfValue = g.MeasureString(val, valueFont);
            SizeF szfUnit = g.MeasureString(Unit, unitFont);
            SizeF szfDescription = g.MeasureString(Description, captionFont);
            SizeF correctSz = new SizeF(2, 2);
            szfValue += correctSz;
            szfUnit += correctSz;
            szfDescription += correctSz;

            bmp.Dispose();
            g.Dispose();
            // The value box is as wide as the wider of value and caption; with the sizes above it
            // is 42x27, the caption box starts at y 28 and is 42x17, and the unit box starts at x
            // 43 with the value's height.
            Rectangle recValue = new Rectangle(0, 0, (int)Math.Max(szfValue.Width, szfDescription.Width), (int)szfValue.Height );
            Rectangle recDescription = new Rectangle(0, recValue.Bottom + 1, recValue.Width, (int)szfDescription.Height);
            Rectangle recUnit = new Rectangle(recValue.Right + 1, 0, (int)szfUnit.Width, (int)szfValue.Height );

            // In that example the total is 54 by 44; CorrectTextureSize may return a different
            // size, so the original is kept for centring and for Size.
            SizeF totalSize = new SizeF(recValue.Width + recUnit.Width, recValue.Height + recDescription.Height );
            SizeF totalSizeOriginal = new SizeF(totalSize.Width, totalSize.Height);
            totalSize = GenericObject.CorrectTextureSize(totalSizeOriginal);




            bmp = new Bitmap((int)totalSize.Width, (int)totalSize.Height);
            g = Graphics.FromImage(bmp);

            // Shifts drawing by half the difference between the corrected and measured sizes,
            // centring the content in the texture.
            g.TranslateTransform((totalSize.Width - totalSizeOriginal.Width) / 2, (totalSize.Height - totalSizeOriginal.Height) / 2);

            StringFormat sf = new StringFormat();
            // Bottom-right alignment pushes the value against the unit box on its right.
            sf.LineAlignment = StringAlignment.Far;
            sf.Alignment = StringAlignment.Far;
            g.DrawString(val, valueFont, Brushes.White, recValue, sf);

            // The unit is raised 3 pixels and drawn left-aligned at the bottom of its box, next to
            // the lower part of the value.
            recUnit.Offset(0, -3);
            sf.LineAlignment = StringAlignment.Far;
            sf.Alignment = StringAlignment.Near;
            if (!string.IsNullOrEmpty(Unit))
            {
                g.DrawString(Unit, unitFont, Brushes.White, recUnit, sf);
            }

            // The caption hangs from the top of its box, right-aligned under the value.
            sf.LineAlignment = StringAlignment.Near;
            sf.Alignment = StringAlignment.Far;
            if (!string.IsNullOrEmpty(Description))
            {
                g.DrawString(Description, captionFont, Brushes.White, recDescription, sf);
            }



            // Only the swap of the field is inside the lock; the bitmap drawing above runs outside
            // it.
            lock (_lockTexture_tValue)
            {
                if (_tValue != null)
                {
                    _tValue.Dispose();
                }
                //Create the texture
                _tValue = dxArea.Bitmap2Texture(bmp, device);
            }

            // Size reports the measured text extent rather than the texture size, and DrawGraph
            // receives this Size.
            Size = new Size2F(totalSizeOriginal.Width, totalSizeOriginal.Height);


            valueFont.Dispose();
            unitFont.Dispose();
            captionFont.Dispose();
            sf.Dispose();
            bmp.Dispose();
            g.Dispose();
        }


        public double Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                this._maximum = value;
                HistoricalDataManager.MaxY = value;
                UpdateTextures();
            }
        }


        public string Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                this._unit = value;
                UpdateTextures();
            }
        }

        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                // The field is stored before the update, so the getter returns the new value even
                // before the texture is rebuilt.
                this._value = value;

                // When the container reports InvokeRequired, the update runs through its Invoke,
                // so history and texture change on the container's thread.
                if (ContainerDxArea != null && ContainerDxArea.InvokeRequired)
                    ContainerDxArea.Invoke(new Action(() => { ManageValueChanged(value); }));
                else
                    ManageValueChanged(value);
            }
        }

        void ManageValueChanged(double value)
        {
            // Every assignment is appended to the history, then the readout is redrawn with the
            // new number.
            HistoricalDataManager.AddValue(value);
            this.UpdateTextures();
        }
        /// <summary>
        /// Rebuilds the badge texture and the readout, which shows the value scaled by this factor.
        /// </summary>
        public double MoltiplierFactor
        {
            get
            {
                return _moltiplier;
            }
            set
            {
                this._moltiplier = value;
                if (_tMoltiplier != null)
                {
                    _tMoltiplier.Dispose();
                }
                _tMoltiplier = GetMoltiplierTexture(value);
                UpdateTextures();
            }
        }

        /// <summary>
        /// Builds the badge texture for the text x followed by the factor, e.g. x1000 for a factor
        /// of 1000.
        /// </summary>
        Texture GetMoltiplierTexture(double factor)
        {
            Bitmap bm = new Bitmap(32, 32);
            Graphics g = Graphics.FromImage(bm);

            var multiplierText = string.Format("x{0}", factor);

            Font f = new Font("Arial", 7);
            SizeF textSize = g.MeasureString(multiplierText, f);
            RectangleF rf = new RectangleF(new PointF(), textSize);
            // Inflate moves the origin to -2,-2 and adds 4 to each dimension; a 20x11 text becomes
            // a 24x15 rectangle before size correction.
            rf.Inflate(2, 2);

            rf.Size = GenericObject.CorrectTextureSize(rf.Size);

            bm.Dispose();
            g.Dispose();
            bm = new Bitmap((int)rf.Width, (int)rf.Height);
            g = Graphics.FromImage(bm);

            StringFormat format = new StringFormat();
            // Bottom-right alignment keeps the text against the badge's lower right edge whatever
            // size correction added.
            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Far;
            g.DrawString(multiplierText, f, Brushes.White, rf, format);

            Texture res = dxArea.Bitmap2Texture(bm, device);
            f.Dispose();
            format.Dispose();
            g.Dispose();
            bm.Dispose();

            return res;
        }
        #region IObject Members
        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);

            if (ContainerDxArea != null)
            {
                Sprite s = ContainerDxArea.StaticSprite;
                s.Begin(SpriteFlags.AlphaBlend);
                float cx = 0;
                float cy = 0;
                if (this.Animated)
                {
                    if (ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                        base.DrawHalo(this.p);
                }


                if (_tValue != null && !_tValue.IsDisposed)
                {


                    // Centres the readout on p using half its level-0 size.
                    cx = _tValue.GetLevelDescription(0).Width / 2;
                    cy = _tValue.GetLevelDescription(0).Height / 2;
                    s.Transform = Matrix.Translation(-cx, -cy, 0) * Matrix.Translation(new Vector3(this.p.X, this.p.Y, 0));
                    s.Draw(_tValue, myGraphics.getBGRA(this.AccentColor));
                }

                // The badge is skipped for a factor of exactly 1, so the default of 1 shows no
                // badge.
                if (this._moltiplier != 1)
                {
                    if (_tMoltiplier != null && !_tMoltiplier.IsDisposed)
                    {
                        // With a 64x64 readout and a 32x16 badge, cx is 32 - 32 - 15 = -15 and cy
                        // is 64 - 16 - 10 = 38, placing the badge's top-left corner at p offset by
                        // -15, -38.
                        cx = (_tValue.GetLevelDescription(0).Width / 2) - _tMoltiplier.GetLevelDescription(0).Width - 15;
                        cy = (_tValue.GetLevelDescription(0).Height) - _tMoltiplier.GetLevelDescription(0).Height - 10;
                        s.Transform = Matrix.Translation(cx, -cy, 0) * Matrix.Translation(new Vector3(this.p.X, this.p.Y, 0));
                        s.Draw(_tMoltiplier, myGraphics.getBGRA(this.AccentColor));
                    }
                }

                // The history graph uses the measured Size and the centre p.
                HistoricalDataManager.DrawGraph(s, Size, this.device, p);


                s.End();
            }
        }

        #endregion IObjecs Members
    }
}
