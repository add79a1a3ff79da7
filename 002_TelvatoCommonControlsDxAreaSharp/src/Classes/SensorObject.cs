/*
 * A rotatable sensor symbol drawn with sprites, using textures looked up by name in the
 * container's texture manager. The constructors funnel into the three-argument one, which sets a
 * 32x32 default size and then loads the font and textures. Textures are only loaded once a
 * container is present. The symbol path, persisted by ToXml and ParseXml, selects the main texture
 * and, through getPathBg and getPathFg, optional background and foreground layers. Draw stacks the
 * background, main, foreground and warning images inside one sprite Begin/End pair.
 */
using System;
using System.Xml.Linq;
using SharpDX;
using SharpDX.Direct3D9;
using System.Drawing;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    [Serializable]
    public class SensorObject : GenericObject
    {
        private bool m_ShowRotateGrabberIfSelected;
        private Texture texture;
        private Texture texture_bg;
        private Texture texture_fg;

        public static string getObjectStringType()
        {
            return getObjectStringType(dxArea.ObjectType.Sensor);
        }

        public SensorObject()
        {

        }

        public SensorObject(dxArea Container)
            : this(null, new Vector3(), Container)
        {
        }

        public SensorObject(Device device, dxArea Container)
            : this(device, new Vector3(), Container)
        {
        }

        public SensorObject(Device device) :
            this(device, new Vector3(), null)
        {
        }

        public override void InitTexture()
        {
            // Without a container there is no texture manager yet; dxArea calls this again when it
            // takes the object in.
            if (ContainerDxArea == null)
            {
                return;
            }
            base.InitTexture();
            InitCustomTexture();
        }

        void InitCustomTexture()
        {
            //if device is disposed return
            if (device == null || device.IsDisposed)
            {
                return;
            }

            // Records whether the built-in "Sensor" texture was used, because only then does a
            // missing foreground fall back to "Sensor_fg".
            bool default_texture = false;
            texture = null;

            // A null or empty path skips the lookup, and a path the manager does not know also
            // yields null; both cases fall back to the "Sensor" texture.
            if (Path_MainTexture != null && Path_MainTexture != "")
            {
                texture = ContainerDxArea.TexturesManager.getTexture(Path_MainTexture);
            }

            if (texture == null)
            {
                texture = ContainerDxArea.TexturesManager.getTexture("Sensor");
                default_texture = true;
            }

            texture_bg = ContainerDxArea.TexturesManager.getTexture(getPathBg(Path_MainTexture));
            texture_fg = ContainerDxArea.TexturesManager.getTexture(getPathFg(Path_MainTexture));

            if (texture_fg == null & default_texture)
            {
                texture_fg = ContainerDxArea.TexturesManager.getTexture("Sensor_fg");
            }

            // The size follows the main texture's top level plus 10 in each dimension, so a 32x32
            // image gives 42x42, replacing the 32x32 set in the constructor. The surface is
            // disposed right after its description is read.
            var surface = texture.GetSurfaceLevel(0);
            Size = new Size2F(surface.Description.Width + 10, surface.Description.Height + 10);
            surface.Dispose();
        }

        public SensorObject(Device device, Vector3 CenterPoint, dxArea Container)
            : base(device)
        {
            // Scale starts at 1. The container is assigned before InitTexture runs, because
            // InitTexture returns early without one.
            m_Scale = 1;
            
            ContainerDxArea = Container;

            this.CenterPoint = CenterPoint;
            this.device = device;
            Size = new Size2F(32, 32);
            ObjectType = dxArea.ObjectType.Sensor;
            CanShowFocusRect = true;
            CanRotate = true;
            m_ShowRotateGrabberIfSelected = true;

            InitFont();
            InitTexture();
        }

        public override string ToXml()
        {
            XDocument resultDoc = new XDocument();
            var xdoc = GetXDocument_Commons();
            resultDoc.Add(xdoc.Root);

            var props = new XElement("SpecificProperties");
            resultDoc.Root.Add(props);

            props.Add(new XElement("Symbol"));
            // A null path is written as an empty Path element, and the object keeps the empty
            // string afterwards.
            if (Path_MainTexture == null)
                Path_MainTexture = "";
            props.Element("Symbol").Add(new XElement("Path", Path_MainTexture));

            return resultDoc.ToString();
        }

        public override void ParseXml(string xml)
        {
            try
            {
                // Any exception in this block, for instance when the document has no Aspect
                // element, is swallowed. Path_MainTexture then keeps its old value, while the
                // common properties set above may already have been applied.
                XDocument xd = XDocument.Parse(xml);
                SetXDocument_Commons(xd);

                // The older Aspect/Image form is checked first. If an Image element exists but has
                // no Path attribute, SpecificProperties is not consulted and the path stays empty.
                string path_main = "";
                if (xd.Root.Element("Aspect").Element("Image") != null)
                {
                    if (xd.Root.Element("Aspect").Element("Image").Attribute("Path") != null)
                    {
                        //Simple symbol
                        path_main = xd.Root.Element("Aspect").Element("Image").Attribute("Path").Value;
                    }
                }
                else if (xd.Root.Element("SpecificProperties") != null &&
                    xd.Root.Element("SpecificProperties").Element("Symbol") != null &&
                    xd.Root.Element("SpecificProperties").Element("Symbol").Element("Path") != null)
                {
                    //Dx Symbol
                    path_main = xd.Root.Element("SpecificProperties").Element("Symbol").Element("Path").Value;
                }

                Path_MainTexture = path_main;
            }
            catch (Exception)
            {

            }
        }

        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);

            // Without a container there is no sprite, so only the rotation grabber is drawn.
            if (ContainerDxArea != null)
            {
                Sprite sprite = ContainerDxArea.StaticSprite;
                sprite.Begin(SpriteFlags.AlphaBlend);

                float delta_x = 0;
                float delta_y = 0;

                // The halo is drawn only for animated objects in run mode, before any layer, so it
                // sits underneath them.
                if (Animated && ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                {
                    DrawHalo(p);
                }

                if (texture_bg != null && !texture_bg.IsDisposed)
                {
                    // Each layer is centred on p: it is shifted by half its size minus one,
                    // rotated by -Rotation about that centre, then moved to p. A 32-pixel-wide
                    // texture gives delta_x = 15.
                    delta_x = texture_bg.GetLevelDescription(0).Width / 2f - 1;
                    delta_y = texture_bg.GetLevelDescription(0).Height / 2f - 1;
                    sprite.Transform = Matrix.Translation(-delta_x, -delta_y, 0) * Matrix.RotationZ(-Rotation) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    sprite.Draw(texture_bg, myGraphics.getBGRA(Opacity, System.Drawing.Color.White));
                }

                if (sprite != null)
                {
                    delta_x = texture.GetLevelDescription(0).Width / 2f - 1;
                    delta_y = texture.GetLevelDescription(0).Height / 2f - 1;
                    sprite.Transform = Matrix.Translation(-delta_x, -delta_y, 0) * Matrix.RotationZ(-Rotation) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    // In run mode the main symbol is tinted with BaseColor at the object's
                    // opacity; in any other mode it is drawn gray.
                    if (ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                    {
                        sprite.Draw(texture, myGraphics.getBGRA(Opacity, BaseColor));
                    }
                    else
                    {
                        sprite.Draw(texture, (ColorBGRA)SharpDX.Color.Gray);
                    }
                }

                if (texture_fg != null && !texture_fg.IsDisposed)
                {
                    delta_x = texture_fg.GetLevelDescription(0).Width / 2f - 1;
                    delta_y = texture_fg.GetLevelDescription(0).Height / 2f - 1;
                    sprite.Transform = Matrix.Translation(-delta_x, -delta_y, 0) * Matrix.RotationZ(-Rotation) * Matrix.Translation(new Vector3(p.X, p.Y, 0));
                    sprite.Draw(texture_fg, myGraphics.getBGRA(Opacity, System.Drawing.Color.White));
                }

                if (ShowWarning && ErrorTexture != null)
                {
                    // delta_x and delta_y still hold the half-size of the last layer drawn, so the
                    // unrotated warning image is offset right and down from p. delta_x is raised
                    // to at least 10, while delta_y is left as is. For example, a 20x20 last layer
                    // gives deltas of 9, which become (10, 9), and the warning is centred at p
                    // plus (10, 9).
                    if (delta_x < 10)
                    {
                        delta_x = 10;
                    }
                    sprite.Transform = Matrix.Translation(p.X + delta_x - ErrorTexture.GetLevelDescription(0).Width / 2f,
                        p.Y + delta_y - ErrorTexture.GetLevelDescription(0).Height / 2f, 0);
                    sprite.Draw(ErrorTexture, myGraphics.getBGRA(System.Drawing.Color.White));
                }
                DrawDescription();
                sprite.End();
            }

            DrawRotationGrab();
        }
    }
}
