/*
 * Draws a pin sensor whose frame colour, pulse and rotation follow the area mode and the object's
 * animation state, and sends clicks made in run mode to the container. InitTexture must run before
 * Draw, because Draw reads the pin texture's size to set Size and to centre the sprite. Both
 * textures come from the container's texture manager. Draw uses the container's shared
 * StaticSprite between Begin and End, and AlarmCounter alone drives the arrows' angle and scale.
 * ToXml writes the common settings plus an Image path, and ParseXml reads Description back from
 * Aspect.
 */
using System;
using System.Collections.Generic;
using SharpDX.Direct3D9;
using SharpDX;
using System.Xml.Linq;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    /// <summary>
    /// Pin-shaped sensor that, while animated or in design mode, draws four arrows pulsing and
    /// rotating around its centre.
    /// </summary>
    [Serializable()]
    public class GeoZoneSensorObject : SensorObject, ISensorGroup
    {
        /// <summary>
        /// The arrow sprite, drawn four times around the pin, comes from the "Arrow" key in
        /// InitCustomTextures.
        /// </summary>
        private Texture _textureArrow;
        /// <summary>
        /// The pin texture comes from the "Pin32" key. Draw uses its level-0 size for Size and for
        /// the centring offset.
        /// </summary>
        private Texture _textureMain;

        public List<SensorData> SensorList { get; set; }        

        /// <summary>
        /// Sets only the object type. Device, container, size and font stay unset, and Draw needs
        /// the container and device.
        /// </summary>
        public GeoZoneSensorObject():base()
        {            
            ObjectType = dxArea.ObjectType.GeoZoneSensor;
        }

        /// <summary>
        /// The starting size of 32 by 32 lasts only until the first Draw, which replaces it with
        /// the pin texture's size plus a margin.
        /// </summary>
        public GeoZoneSensorObject(Device device, Vector3 CenterPoint, dxArea ContainerDxArea):base(device, CenterPoint, ContainerDxArea)
        {
            this.ContainerDxArea = ContainerDxArea;
            this.CenterPoint = CenterPoint;
            this.device = device;            
            Size = new Size2F(32, 32);
            ObjectType = dxArea.ObjectType.GeoZoneSensor;
            CanShowFocusRect = true;
            InitFont();
        }
        public static string getObjectStringType()
        {
            return GenericObject.getObjectStringType(dxArea.ObjectType.GeoZoneSensor);
        }
        /// <summary>
        /// The base parse runs first, then Description is taken from Aspect when present. The XML
        /// must contain an Aspect element, or the lookup throws.
        /// </summary>
        public override void ParseXml(string xml)
        {
            base.ParseXml(xml);

            XDocument doc = XDocument.Parse(xml);

            if (doc.Root.Element("Aspect").Element("Description") != null)
            {
                Description = doc.Root.Element("Aspect").Element("Description").Value;
            }            
        }

        /// <summary>
        /// Writes the common settings that the base reads back, and the image path.
        /// </summary>
        public override string ToXml()
        {
            XDocument doc = GetXDocument_Commons();

            doc.Root.Element("Aspect").Add(new XElement("Image"));

            // XAttribute rejects a null value, so a missing path becomes an empty string, and the
            // field keeps that empty string afterwards.
            if (Path_MainTexture == null) Path_MainTexture = "";                        

            doc.Root.Element("Aspect").Element("Image").Add(new XAttribute("Path", Path_MainTexture));

            return doc.ToString();
        }
        public override void Draw(SharpDX.Vector3 overrideCenterPoint)
        {            
            base.Draw(overrideCenterPoint);

            // Adds 10 pixels to the texture's width and height, so a 32 by 32 pin gives 42 by 42.
            Size = new SharpDX.Size2F(_textureMain.GetLevelDescription(0).Width + 10, _textureMain.GetLevelDescription(0).Height + 10);

            System.Drawing.Color FrameColor;

            if (this.ContainerDxArea.ActualMode == dxArea.ActiveMode.DesignMode)
                FrameColor = System.Drawing.Color.LightGray;
            else
                FrameColor = this.BaseColor;

            // Outside design mode the object is only shown while animated; otherwise it is
            // hidden and cannot show a focus rectangle.
            if (Animated || ContainerDxArea.ActualMode == dxArea.ActiveMode.DesignMode)
            {                                                
                CanShowFocusRect = true;
                this.Visible = true;

                // The angle, in radians, grows with AlarmCounter. k = sin(angle) + 1 runs from 0
                // to 2, so the scale pulses between 0.5 and 2.5. For example, a counter of 15
                // gives about 1.571, sin 1 and scale 2.5, and a counter of 45 gives about 4.712,
                // sin -1 and scale 0.5.
                float angle = (float)(0.10471975511965977 * AlarmCounter);
                Matrix WV = device.GetTransform(TransformState.World);
                Matrix m = Matrix.Translation(CenterPoint.X + WV.M41, CenterPoint.Y + WV.M42, 0);                

                float k;
                k = ((float)(Math.Sin(angle)) + 1);
                float ElasticFactor = 1;
                float scale = 0.5f + k * ElasticFactor;
                Matrix scaleMatrix = Matrix.Scaling(scale, scale, 1);

                // Each arrow is moved by (10, -16) before it is rotated, so it sits off the centre
                // and swings around it.
                Matrix offsetMatrix = Matrix.Translation(10, -16, 0);

                Matrix rotatematrix_temp;
                                
                float cx = (_textureMain.GetLevelDescription(0).Width / 2f) - 1;
                float cy = (_textureMain.GetLevelDescription(0).Height / 2f) - 1;

                // This is the container's shared sprite, so this Begin must be matched by the End
                // below.
                Sprite ObjectSprite = ContainerDxArea.StaticSprite;
                ObjectSprite.Begin(SpriteFlags.AlphaBlend);

                if (_textureMain != null)
                {
                    cx = _textureMain.GetLevelDescription(0).Width / 2f - 1;
                    cy = _textureMain.GetLevelDescription(0).Height / 2f - 1;
                    // Shifting by half the texture size, less one pixel, puts the pin's middle at
                    // (p.X, p.Y).
                    ObjectSprite.Transform = Matrix.Translation(new Vector3(p.X - cx, p.Y - cy, 0));
                    ObjectSprite.Draw(_textureMain, myGraphics.getBGRA(FrameColor));
                }

                // The arrows are placed relative to (p.X, p.Y) as well, so they circle the pin's
                // middle.
                m = Matrix.Translation(new Vector3(p.X, p.Y, 0));
                Color SensorColor;
                // Gray in design mode; otherwise a visible halo colour wins over the base
                // colour.
                if (this.ContainerDxArea.ActualMode == dxArea.ActiveMode.DesignMode)
                    SensorColor = Color.Gray;
                else
                    if (this.HaloColor.A > 0)
                        SensorColor = (Color)myGraphics.getBGRA(this.HaloColor);
                    else
                        SensorColor = (Color)myGraphics.getBGRA(BaseColor);

                // With row vectors the product applies the offset first, then the rotation about
                // the origin, then the pulse scale, then the move to the pin. The four draws
                // differ only by a quarter turn added to the shared angle, so the arrows stay
                // evenly spaced as they turn.
                rotatematrix_temp = Matrix.RotationZ(0 + angle);
                ObjectSprite.Transform = offsetMatrix * rotatematrix_temp * scaleMatrix * m;                                
                ObjectSprite.Draw(_textureArrow, myGraphics.getBGRA((Color4)SensorColor));

                rotatematrix_temp = Matrix.RotationZ((float)(Math.PI / 2) + angle);
                ObjectSprite.Transform = offsetMatrix * rotatematrix_temp * scaleMatrix * m;
                ObjectSprite.Draw(_textureArrow, myGraphics.getBGRA((Color4)SensorColor));

                rotatematrix_temp = Matrix.RotationZ((float)Math.PI + angle);
                ObjectSprite.Transform = offsetMatrix * rotatematrix_temp * scaleMatrix * m;
                ObjectSprite.Draw(_textureArrow, myGraphics.getBGRA((Color4)SensorColor));

                rotatematrix_temp = Matrix.RotationZ(3 * (float)Math.PI / 2 + angle);
                ObjectSprite.Transform = offsetMatrix * rotatematrix_temp * scaleMatrix * m;
                ObjectSprite.Draw(_textureArrow, myGraphics.getBGRA((Color4)SensorColor));

                DrawDescription();

                ObjectSprite.End();                
            }
            else
            {
                CanShowFocusRect = false;
                this.Visible = false;
            }
        }

        /// <summary>
        /// Both lookups use fixed keys, and Draw needs the pin texture to be set before it runs.
        /// </summary>
        void InitCustomTextures()
        {
            _textureArrow = ContainerDxArea.TexturesManager.getTexture("Arrow");
            _textureMain = ContainerDxArea.TexturesManager.getTexture("Pin32");
        }

        /// <summary>
        /// The base textures load before the two custom ones.
        /// </summary>
        public override void InitTexture()
        {
            base.InitTexture();
            InitCustomTextures();
        }
        /// <summary>
        /// Beyond the base handling, only an animated sensor in run mode reacts: it is selected by
        /// Name first, then the container raises its item right-mouse-up event with the same point.
        /// </summary>
        public override void ManageMouseDown(Point p)
        {
            base.ManageMouseDown(p);

            if (this.Animated && ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
            {
                ContainerDxArea.SelectItem(Name);
                ContainerDxArea.Raise_ItemRightMouseUp(p);
            }


        }
    }
}
