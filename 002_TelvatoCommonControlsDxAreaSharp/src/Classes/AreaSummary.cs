/*
 * Draws a framed box of text sized to fit its Text, and saves or reads that Text in XML. Draw runs
 * the base drawing first, then stops unless ContainerDxArea is set, because the sprite and font
 * come from the container. Each frame it measures the text, resizes Size from that measure, and
 * draws the rectangle, the text and the description in one sprite batch. ToXml and ParseXml add or
 * read a SpecificProperties/Text element next to the common properties handled by
 * GetXDocument_Commons and SetXDocument_Commons.
 */
using System;
using System.Xml.Linq;
using SharpDX;
using SharpDX.Direct3D9;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    /// <summary>
    /// A box of summary text about the area, which the host fills in: drawn as a framed label in
    /// the accent colour.
    /// </summary>
    [Serializable]
    public class AreaSummary : GenericObject
    {
        /// <summary>
        /// Sets only ObjectType, so until a container is assigned, Draw does nothing past the base
        /// drawing.
        /// </summary>
        public AreaSummary()
        {
            ObjectType = dxArea.ObjectType.AreaSummary;
        }

        public AreaSummary(Device device, dxArea Container) : base(device)
        {
            ObjectType = dxArea.ObjectType.AreaSummary;
            ContainerDxArea = Container;
            // Only a starting size; the first Draw replaces it with the measured text plus
            // margins.
            Size = new Size2F(32, 32);
            CanShowFocusRect = true;
            InitTexture();
            InitFont();
        }

        public string Text { get; set; }

        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);
            if (ContainerDxArea == null)
                return;

            Sprite sprite = ContainerDxArea.StaticSprite;
            Font font = ContainerDxArea._fontCommandButton2D;
            string text = Text ?? "";
            SharpDX.Rectangle textRect = font.MeasureText(sprite, text, FontDrawFlags.Left | FontDrawFlags.Top);
            // The box keeps a margin of 8 pixels around the text.
            Size = new Size2F(textRect.Width + 16, textRect.Height + 16);
            // Worked example: text measuring 100x20 gives Size 116x36, so the box starts 58 left
            // of p.X and 18 above p.Y, and the text sits 8 inside that corner.
            var box = new SharpDX.Rectangle((int)(p.X - Size.Width / 2), (int)(p.Y - Size.Height / 2), (int)Size.Width, (int)Size.Height);

            // DrawDescription is called before End, so it runs inside the same alpha-blended
            // batch.
            sprite.Begin(SpriteFlags.AlphaBlend);
            ContainerDxArea.DrawRectangle2d(sprite, box, myGraphics.getBGRA(160, System.Drawing.Color.Black), myGraphics.getBGRA(Opacity, AccentColor));
            font.DrawText(sprite, text, box.Left + 8, box.Top + 8, myGraphics.getBGRA(Opacity, System.Drawing.Color.White));
            DrawDescription();
            sprite.End();
        }

        public override string ToXml()
        {
            var doc = GetXDocument_Commons();
            // A null Text is saved as an empty element, so reading it back gives "" and not null.
            doc.Root.Add(new XElement("SpecificProperties", new XElement("Text", Text ?? "")));
            return doc.ToString();
        }

        public override void ParseXml(string xml)
        {
            XDocument doc = XDocument.Parse(xml);
            SetXDocument_Commons(doc);
            XElement props = doc.Root.Element("SpecificProperties");
            // A missing SpecificProperties or Text element leaves the current Text unchanged.
            if (props != null && props.Element("Text") != null)
                Text = props.Element("Text").Value;
        }
    }
}
