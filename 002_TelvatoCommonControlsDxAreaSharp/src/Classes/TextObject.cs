/*
 * A text label drawn on a filled background with a one-pixel drop shadow, using a Direct3D font
 * built from Arial at FontSize. The font is rebuilt whenever the size changes or textures are
 * reinitialised, and it is released together with the other DirectX objects, so it exists only
 * while a device is set. ToXml and ParseXml persist the text, the three colours as ARGB integers
 * and the font size; ParseXml also accepts older attribute-style data. Each time Draw runs, it
 * resizes the object to its measured text.
 */
using SharpDX;
using SharpDX.Direct3D9;
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Linq;
using Color = System.Drawing.Color;


namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    [Serializable]
    public class TextObject : GenericObject
    {
        private Color m_Backcolor;
        private System.Drawing.Font m_Font;
        private Color m_Forecolor;
        private int m_Opacity;
        private Color m_Shadowcolor;
        private StringAlignment m_StringAlignment;
        private string m_Text;
        private float _fontSize;
        protected SharpDX.Direct3D9.Font _font;

        /// <summary>
        /// Costructor
        /// </summary>
        public TextObject()
        {
            // The parameterless constructor sets only the object type; no device is known yet, so
            // no font is created here.
            ObjectType = dxArea.ObjectType.TextBox;
        }

        public TextObject(Device device, Vector3 CenterPoint, dxArea containerDxArea)
            : base(device)
        {
            ContainerDxArea = containerDxArea;

            this.CenterPoint = CenterPoint;
            this.device = device;
            Size = new Size2F(32, 32);
            ObjectType = dxArea.ObjectType.TextBox;
            CanShowFocusRect = true;
            // The size is set on the field, so the font is built once by the InitFont call below
            // rather than also by the FontSize setter.
            _fontSize = 8f;

            InitFont();
        }

        public static string getObjectStringType()
        {
            return getObjectStringType(dxArea.ObjectType.TextBox);
        }

        /// <summary>
        /// Init textures
        /// </summary>
        public override void InitTexture()
        {
            base.InitTexture();

            InitFont();
        }

        public override void DisposeDxObjects()
        {
            base.DisposeDxObjects();

            DisposeFont();
        }

        public Color Backcolor { get; set; }

        public System.Drawing.Font Font { get; set; }

        public Color Forecolor { get; set; }

        public int Opacity { get; set; }

        public Color Shadowcolor { get; set; }

        public StringAlignment StringAlignment { get; set; }

        public string Text { get; set; }

        public float FontSize
        {
            get
            {
                return _fontSize;
            }

            set
            {
                // Sizes below 7 are raised to 7, so 5 becomes 7. Every assignment rebuilds the
                // font, even when the size is unchanged.
                if (value < 7)
                {
                    value = 7;
                }

                _fontSize = value;
                InitFont();
            }
        }

        private void InitFont()
        {
            // The previous font is released first; without a device, no new font is created.
            DisposeFont();

            if (device != null)
            {
                _font = new SharpDX.Direct3D9.Font(device, new System.Drawing.Font("Arial", _fontSize));
            }

        }

        /// <summary>
        /// Hides the base DisposeFont, so calls from this class release the text font before the
        /// base font.
        /// </summary>
        private new void DisposeFont()
        {
            if (_font != null)
            {
                _font.Dispose();
            }
            base.DisposeFont();
        }

        public override string ToXml()
        {
            var resultDoc = new XDocument();

            var xdoc = GetXDocument_Commons();
            resultDoc.Add(xdoc.Root);

            //build case specific xml structure
            var props = new XElement("SpecificProperties");
            resultDoc.Root.Add(props);

            // Colours are written as signed ARGB integers and the size through XmlConvert, so the
            // numbers read back the same in any culture. A null Text becomes an empty element.
            props.Add(new XElement("Backcolor", Backcolor.ToArgb().ToString()));
            props.Add(new XElement("ForeColor", Forecolor.ToArgb().ToString()));
            props.Add(new XElement("Shadowcolor", Shadowcolor.ToArgb().ToString()));
            props.Add(new XElement("FontSize", XmlConvert.ToString(FontSize)));
            if (Text != null)
            {
                props.Add(new XElement("Text", Text));
            }
            else
            {
                props.Add(new XElement("Text", ""));
            }
            
            return resultDoc.ToString();
        }

        public override void ParseXml(string xml)
        {
            try
            {
                XDocument xd = XDocument.Parse(xml);
                SetXDocument_Commons(xd);

                // These defaults apply when a value is absent: empty text, size 10, a
                // CornflowerBlue background, a transparent shadow and white text.
                string text = "";
                float fontsize = 10;
                int backcolor = Color.CornflowerBlue.ToArgb();
                int shadowcolor = Color.Transparent.ToArgb();
                int forecolor = Color.White.ToArgb();

                //Retro compatibility

                if (xd.Root.Element("Aspect").Attribute("Text") != null)
                {
                    text = xd.Root.Element("Aspect").Attribute("Text").Value;
                }
                if (xd.Root.Element("Aspect").Attribute("Backcolor") != null)
                {
                    backcolor = XmlConvert.ToInt32(xd.Root.Element("Aspect").Attribute("Backcolor").Value);
                }
                if (xd.Root.Element("Aspect").Attribute("Shadowcolor") != null)
                {
                    shadowcolor = XmlConvert.ToInt32(xd.Root.Element("Aspect").Attribute("Shadowcolor").Value);
                }
                if (xd.Root.Element("Aspect").Attribute("ForeColor") != null)
                {
                    forecolor = XmlConvert.ToInt32(xd.Root.Element("Aspect").Attribute("ForeColor").Value);
                }
                if (xd.Root.Element("Aspect").Attribute("FontSize") != null)
                {
                    fontsize = XmlConvert.ToSingle(xd.Root.Element("Aspect").Attribute("FontSize").Value);
                }

                if (xd.Root.Element("SpecificProperties") != null)
                {
                    var props = xd.Root.Element("SpecificProperties");

                    if (props.Element("Text") != null)
                    {
                        text = props.Element("Text").Value;
                    }
                    if (props.Element("Backcolor") != null)
                    {
                        backcolor = XmlConvert.ToInt32(props.Element("Backcolor").Value);
                    }

                    if (props.Element("Shadowcolor") != null)
                    {
                        shadowcolor = XmlConvert.ToInt32(props.Element("Shadowcolor").Value);
                    }

                    if (props.Element("ForeColor") != null)
                    {
                        forecolor = XmlConvert.ToInt32(props.Element("ForeColor").Value);
                    }

                    if (props.Element("FontSize") != null)
                    {
                        fontsize = XmlConvert.ToSingle(props.Element("FontSize").Value);
                    }

                }

                // All values are assigned only after every read has succeeded, so a parse failure
                // changes none of them. FontSize goes through its setter, which applies the
                // 7-point minimum and rebuilds the font.
                Text = text;
                Backcolor = Color.FromArgb(backcolor);
                Shadowcolor = Color.FromArgb(shadowcolor);
                Forecolor = Color.FromArgb(forecolor);
                FontSize = fontsize;

            }
            catch (Exception)
            {

            }

        }

        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);

            // The focus rectangle is allowed only in design mode.
            if (ContainerDxArea.ActualMode == dxArea.ActiveMode.DesignMode)
            {
                CanShowFocusRect = true;
            }
            else
            {
                CanShowFocusRect = false;
            }

            string localText = Text;
            ColorBGRA foreColor = myGraphics.getBGRA(Forecolor);
            ColorBGRA backColor = myGraphics.getBGRA(Backcolor);
            ColorBGRA shadowColor = myGraphics.getBGRA(Shadowcolor);

            Sprite sprite = ContainerDxArea.StaticSprite;

            // A null text is displayed as the placeholder "Text". An empty string still draws the
            // background but no characters.
            if (localText == null) localText = "Text";

            //Calculate TextRectangle
            SharpDX.RectangleF textRect = _font.MeasureText(sprite, localText, FontDrawFlags.Center | FontDrawFlags.VerticalCenter).ToRectangleF();
            // The current bounds are enlarged by 5 on each side horizontally and by 3 vertically
            // before Size is set to the measured text, and the enlarged rectangle sizes the
            // background. For example, bounds of 40x12 become 50x18.
            SharpDX.RectangleF maxTextRectangle = Bounds2D;
            maxTextRectangle.Inflate(5f, 3f);
            Bounds2D = maxTextRectangle;
            Size = textRect.Size;

            sprite.Begin(SpriteFlags.AlphaBlend);

            //CalculateRectangle at last time
            textRect = _font.MeasureText(sprite, localText, FontDrawFlags.Center | FontDrawFlags.VerticalCenter).ToRectangleF();

            // The background is centred on p with integer truncation: a 50x18 rectangle at p =
            // (100, 100) starts at (75, 91).
            SharpDX.Rectangle drawRectangle = new
            SharpDX.Rectangle((int)p.X - (int)(maxTextRectangle.Width / 2f), (int)p.Y - (int)(maxTextRectangle.Height / 2f),
                (int)maxTextRectangle.Width, (int)maxTextRectangle.Height);

            ContainerDxArea.DrawRectangle2d(sprite, drawRectangle, backColor, backColor);

            if (localText != "")
            {
                // The shadow is drawn first, one pixel left and one pixel down, and the foreground
                // goes on top of it. For 40x12 text at p = (100, 100), the text starts at (80, 94)
                // and its shadow at (79, 95).
                _font.DrawText(sprite, localText, (int)p.X - (int)(textRect.Width / 2f) - 1,
                (int)p.Y - (int)(textRect.Height / 2f) + 1, shadowColor);

                _font.DrawText(sprite, localText, (int)p.X - (int)(textRect.Width / 2f),
                    (int)p.Y - (int)(textRect.Height / 2f), foreColor);
            }

            sprite.End();
        }
    }
}
