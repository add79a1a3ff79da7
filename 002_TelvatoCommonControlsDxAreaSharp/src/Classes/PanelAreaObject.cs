/*
 * Stores a zone marker's area link and state, draws it, and serialises its area link to XML. The
 * constructor must set ContainerDxArea before calling InitTexture, which loads the circle
 * background and one texture for each area state from the container's texture manager. Draw picks
 * the state texture, then in one sprite pass draws an optional halo, a tinted circle, the state
 * icon, an optional warning badge and the description. XML keeps the common properties plus
 * AreaId; AreaStatus is not serialised, so it has to be set at run time.
 */
using System;
using System.Xml.Linq;
using SharpDX;
using SharpDX.Direct3D9;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    /// <summary>
    /// Map marker for a zone; AreaId links it to its zone and AreaStatus holds the zone state.
    /// Drawing uses the texture of the status: "ZoneOn", "ZoneTempOn", else "DZone".
    /// </summary>
    [Serializable]
    public class PanelAreaObject : GenericObject
    {
        /// <summary>
        /// An AreaStatus that was never set holds Off (0), the enum default, not Unknown. Unknown
        /// and Off both draw with the DZone texture.
        /// </summary>
        public enum enumAreaStatus
        {
            Unknown = -1,
            Off = 0,
            On = 1,
            TempOn = 2
        }


        public PanelAreaObject()
        {
            ObjectType = dxArea.ObjectType.PanelAreaObject;
        }

        public static string getObjectStringType()
        {
            return getObjectStringType(dxArea.ObjectType.PanelAreaObject);
        }

        /// <summary>
        /// Rotation is enabled with a starting angle of 0. HoverRotationGrab is off, the scale is 1
        /// and the base colour is white.
        /// </summary>
        public PanelAreaObject(Device device, Vector3 CenterPoint, dxArea Container) : base(device)
        {
            ContainerDxArea = Container;
            m_Scale = 1f;
            this.CenterPoint = CenterPoint;
            this.device = device;
            Size = new Size2F(32f, 32f);
            ObjectType = dxArea.ObjectType.PanelAreaObject;
            CanRotate = true;
            HoverRotationGrab = false;

            Rotation = 0.0F;
            CanShowFocusRect = true;
            
            BaseColor = System.Drawing.Color.White;
            InitTexture();
            InitFont();
                    
        }
        public enumAreaStatus AreaStatus { get; set; }
        public System.Guid AreaId { get; set; }

        private Texture _tCircle;
        private Texture _tOff;
        private Texture _tOn;
        private Texture _tTempOn;
        
        /// <summary>
        /// Runs after base.InitTexture and reads ContainerDxArea.TexturesManager, so the container
        /// must already be assigned. Circle32 is requested without the device argument, while the
        /// three state textures pass this.device.
        /// </summary>
        public override void InitTexture()
        {
            base.InitTexture();
            
            _tCircle = ContainerDxArea.TexturesManager.getTexture("Circle32");
            _tOff = ContainerDxArea.TexturesManager.getTexture("DZone", this.device);
            _tOn = ContainerDxArea.TexturesManager.getTexture("ZoneOn", this.device);
            _tTempOn = ContainerDxArea.TexturesManager.getTexture("ZoneTempOn", this.device);
            
        }

        

        #region serialize

        /// <summary>
        /// The common properties document becomes the root, and AreaId is written under a
        /// SpecificProperties child.
        /// </summary>
        public override string ToXml()
        {
            XDocument xd = new XDocument();
            XDocument xd_Commons = GetXDocument_Commons();

            xd.Add(xd_Commons.Root);
            var element = new XElement("SpecificProperties");
            xd.Root.Add(element);
            element.Add(new XElement("AreaId", AreaId.ToString()));

            return xd.ToString();
        }

        /// <summary>
        /// Accepts AreaId either directly under the root or under SpecificProperties, and checks
        /// the direct position first. Any exception, such as a malformed Guid, is swallowed, so
        /// values set before the failure stay.
        /// </summary>
        public override void ParseXml(string xml)
        {
            try
            {
                XDocument xd = XDocument.Parse(xml);
                this.SetXDocument_Commons(xd);
                if (xd.Root.Element("AreaId") != null)
                {
                    AreaId = Guid.Parse(xd.Root.Element("AreaId").Value);
                }

                else if (xd.Root.Element("SpecificProperties") != null && xd.Root.Element("SpecificProperties").Element("AreaId") != null)
                {
                    AreaId = Guid.Parse(xd.Root.Element("SpecificProperties").Element("AreaId").Value);
                }
            }
            catch (Exception e)
            { }

        }

        #endregion

        /// <summary>
        /// Does nothing after base.Draw when ContainerDxArea is null. Otherwise all layers are
        /// drawn between one Begin and End on the shared static sprite.
        /// </summary>
        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);
            System.Drawing.Color baseColor = this.BaseColor;
            Texture texture = this._tOff;
            if (this.AreaStatus == enumAreaStatus.On)
            {
                texture = this._tOn;
            }
            else if (this.AreaStatus == enumAreaStatus.TempOn)
            {
                texture = this._tTempOn;
            }
            if (ContainerDxArea != null)
            {
                Sprite protectedStaticSprite = ContainerDxArea.StaticSprite;
                protectedStaticSprite.Begin(SpriteFlags.AlphaBlend);
                if (this.Animated && this.ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                {
                    this.DrawHalo(this.p);
                }
                
                // Half the size of the chosen state texture. It also centres the circle, so the
                // circle is placed by the state icon's size and not by its own.
                float x = (float)(texture.GetLevelDescription(0).Width / 2.0);
                float y = (float)(texture.GetLevelDescription(0).Height / 2.0);
                protectedStaticSprite.Transform = Matrix.Translation(-x, -y, 0.0f) * Matrix.Translation(new Vector3(p.X, p.Y, 0f));

                if (this._tCircle != null)
                {

                    // In run mode the circle takes the base colour; in design mode it is gray.
                    // Both use the object's opacity.
                    if (this.ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                    {
                        protectedStaticSprite.Draw(this._tCircle, myGraphics.getBGRA(this.Opacity, baseColor));
                    }
                    else
                    {
                        protectedStaticSprite.Draw(this._tCircle, myGraphics.getBGRA(this.Opacity, System.Drawing.Color.Gray));
                    }
                }
                
                protectedStaticSprite.Transform = Matrix.Translation(-x, -y, 0.0f) * Matrix.Translation(new Vector3(p.X, p.Y, 0f));
                if (protectedStaticSprite != null)
                {
                    protectedStaticSprite.Draw(texture, myGraphics.getBGRA(this.Opacity, System.Drawing.Color.White));
                }
                if (this.ShowWarning && this.ErrorTexture != null)
                {
                    // Centres the warning texture on the state icon's lower-right corner. With a
                    // 32 px icon (x = 16) and a 16 px badge, the left edge is at p.X + 16 - 8 =
                    // p.X + 8, so the badge centre is at p.X + 16.
                    protectedStaticSprite.Transform = Matrix.Translation(p.X + x - (float) (this.ErrorTexture.GetLevelDescription(0).Width / 2.0), p.Y + y - (float) (this.ErrorTexture.GetLevelDescription(0).Height / 2.0), 0.0f);
                    protectedStaticSprite.Draw(this.ErrorTexture, myGraphics.getBGRA(System.Drawing.Color.White));
                }
                this.DrawDescription();
                protectedStaticSprite.End();
            }
        }

    }

}
