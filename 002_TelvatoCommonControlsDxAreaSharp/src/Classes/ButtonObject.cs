/*
 * Draws a two-state text button in two layers and saves or reads its Text and State in XML. Draw
 * needs ContainerDxArea for its sprite, font and coordinate conversion, and stops after the base
 * drawing without it. It first resizes Size from the measured text, then draws a glass button in
 * map space at that size and lays a mouse-state texture over it in screen space. Last it draws the
 * text, in the accent colour when State is On and in white otherwise. ToXml and ParseXml keep Text
 * and State under SpecificProperties, next to the common properties.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using SharpDX;
using SharpDX.Direct3D9;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    /// <summary>
    /// Two-state command button: a glass button sized to its text, the text lit in the accent
    /// colour while the state is On.
    /// </summary>
    [Serializable]
    public class ButtonObject : GenericObject
    {
        /// <summary>
        /// State is saved as its int value (Off 0, On 1), so reordering the members changes what
        /// saved XML reads back as.
        /// </summary>
        public enum enumBiStateState
        {
            Off,
            On
        }

        public ButtonObject()
        {
            ObjectType = dxArea.ObjectType.CommandButtonBiState;
        }

        public ButtonObject(Device device, string text, Vector3 CenterPoint, dxArea Container) : base(device)
        {
            ObjectType = dxArea.ObjectType.CommandButtonBiState;
            ContainerDxArea = Container;
            this.CenterPoint = CenterPoint;
            Text = text;
            // Only a starting size; the first Draw replaces it with the text size plus 24 across
            // and 12 down.
            Size = new Size2F(96, 32);
            CanShowFocusRect = true;
            InitTexture();
            InitFont();
        }

        public string Text { get; set; }

        public enumBiStateState State { get; set; }

        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);
            if (ContainerDxArea == null)
                return;

            Sprite sprite = ContainerDxArea.StaticSprite;
            Font font = ContainerDxArea._fontCommandButton2D;
            string text = Text ?? "";
            SharpDX.Rectangle textRect = font.MeasureText(sprite, text, FontDrawFlags.Center | FontDrawFlags.VerticalCenter);
            // The button keeps a margin of 12 pixels around its text; the new size takes effect on
            // Bounds2D from the next frame.
            Size = new Size2F(textRect.Width + 24, textRect.Height + 12);

            // The glass button is drawn in map space, so its size on screen is turned into map units.
            Vector3 center = ContainerDxArea.Point2Space(new SharpDX.Point((int)p.X, (int)p.Y));
            // Worked example: a button 120 wide puts this point 60 pixels right of the centre, and
            // the doubled map distance gives the full width.
            Vector3 corner = ContainerDxArea.Point2Space(new SharpDX.Point((int)(p.X + Size.Width / 2), (int)(p.Y + Size.Height / 2)));
            float width = (corner.X - center.X) * 2;
            // Y is subtracted in the opposite order to X; the height comes out positive only when
            // Point2Space gives lower screen points a smaller Y.
            float height = (center.Y - corner.Y) * 2;
            System.Drawing.Color color = State == enumBiStateState.On ? AccentColor : System.Drawing.Color.White;
            // Depth comes from CenterPoint.Z and not from the converted point; the last argument
            // is a twentieth of the height.
            myGraphics.DrawGlassButton(device, color, new Vector3(center.X, center.Y, CenterPoint.Z), width, height, height / 20);

            // Pressed takes precedence over Hover, and neither one gives Normal.
            TextureGenerator.MouseState mouseState = Pressed ? TextureGenerator.MouseState.Down
                : (Hover ? TextureGenerator.MouseState.Hover : TextureGenerator.MouseState.Normal);
            Texture texture = TextureGenerator.getButtonTexture(mouseState, ContainerDxArea.ActualMode == dxArea.ActiveMode.DesignMode);
            sprite.Begin(SpriteFlags.AlphaBlend);
            if (texture != null)
            {
                // Stretches the texture's level-0 size onto Size. For example, a 64x32 texture on
                // a 120x32 button scales by 1.875 by 1, then shifts so its top-left corner sits
                // half the size up and left of p.
                sprite.Transform = Matrix.Scaling(Size.Width / texture.GetLevelDescription(0).Width, Size.Height / texture.GetLevelDescription(0).Height, 1)
                    * Matrix.Translation(p.X - Size.Width / 2, p.Y - Size.Height / 2, 0);
                sprite.Draw(texture, myGraphics.getBGRA(Opacity, System.Drawing.Color.White));
                // The transform is reset so the text and description drawn next are not scaled.
                sprite.Transform = Matrix.Identity;
            }
            // Centres the text on p using the measured size, in the same colour as the glass
            // button.
            font.DrawText(sprite, text, (int)p.X - textRect.Width / 2, (int)p.Y - textRect.Height / 2, myGraphics.getBGRA(color));
            DrawDescription();
            sprite.End();
        }

        public override string ToXml()
        {
            var doc = GetXDocument_Commons();
            var props = new XElement("SpecificProperties");
            props.Add(new XElement("Text", Text ?? ""));
            props.Add(new XElement("State", (int)State));
            doc.Root.Add(props);
            return doc.ToString();
        }

        public override void ParseXml(string xml)
        {
            XDocument doc = XDocument.Parse(xml);
            SetXDocument_Commons(doc);
            XElement props = doc.Root.Element("SpecificProperties");
            // With no SpecificProperties element, both Text and State keep their current values.
            if (props == null)
                return;
            if (props.Element("Text") != null)
                Text = props.Element("Text").Value;
            // XmlConvert.ToInt32 throws on text that is not an integer, and any integer is cast to
            // the enum without a range check.
            if (props.Element("State") != null)
                State = (enumBiStateState)XmlConvert.ToInt32(props.Element("State").Value);
        }
    }
}
