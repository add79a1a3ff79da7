/*
 * Draws a map pin as a circle in the base colour, with a white pin icon on top, centred on the
 * object's point p. The constructor assigns the container before calling InitTexture, because
 * InitTexture fetches Circle32 and Pin16w from the container's texture manager and also fixes the
 * size at 32×32. Draw does nothing beyond base.Draw when there is no container.
 */
using System;
using System.Xml.Linq;
using SharpDX;
using SharpDX.Direct3D9;
using System.Drawing;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    [Serializable]
    public class Pin : GenericObject
    {
        private Texture _tCircle;
        private Texture _tNormal;
        public System.Drawing.Color m_PinHeadColor;
        private float m_PinAngle;
        private float m_PinHeadRadius;
        private float m_PinLenght;

        public override void InitTexture()
        {
            base.InitTexture();
            _tCircle = ContainerDxArea.TexturesManager.getTexture("Circle32");
            _tNormal = ContainerDxArea.TexturesManager.getTexture("Pin16w");
            Size = new Size2F(32f, 32f);
            CanShowFocusRect = true;
        }
        
        public Pin(Device device, Vector3 CenterPoint, dxArea Container) : base(device)
        {
            ObjectType = dxArea.ObjectType.Pin;
            this.CenterPoint = CenterPoint;
            ContainerDxArea = Container;
            InitTexture();
        }

       
        /// <summary>
        /// Only stored here; neither Draw nor InitTexture reads it.
        /// </summary>
        public bool IsLocked { get; set; }



        public override void Draw(Vector3 overrideCenterPoint)
        {
            base.Draw(overrideCenterPoint);
            
            if (ContainerDxArea != null)
            {
                Sprite protectedStaticSprite = ContainerDxArea.StaticSprite;
                protectedStaticSprite.Begin(SpriteFlags.AlphaBlend);
                if(this.Animated && this.ContainerDxArea.ActualMode == dxArea.ActiveMode.RunMode)
                {
                    this.DrawHalo(this.p);
                }
               
                // The pin icon is centred using its own half size. The circle just below is
                // centred using the circle's size, so both share the centre p.
                float x = (float)(_tNormal.GetLevelDescription(0).Width / 2.0);
                float y = (float)(_tNormal.GetLevelDescription(0).Height / 2.0);
                if (_tCircle != null)
                {
                    protectedStaticSprite.Transform = Matrix.Translation(-(float)(_tCircle.GetLevelDescription(0).Width / 2.0), -(float)(_tCircle.GetLevelDescription(0).Height / 2.0), 0.0f) * Matrix.Translation(new Vector3(p.X, p.Y, 0.0f));
                    // The circle colour is built from Opacity and the BaseColor converted by
                    // getBGRA. The pin icon on top is drawn in white at the same opacity.
                    protectedStaticSprite.Draw(_tCircle, myGraphics.getBGRA(this.Opacity, myGraphics.getBGRA(this.BaseColor)));
                }
               
                protectedStaticSprite.Transform = Matrix.Translation(-x, -y, 0.0f) * Matrix.Translation(new Vector3(p.X, p.Y, 0f));
                if (protectedStaticSprite != null)
                {
                    protectedStaticSprite.Draw(_tNormal, myGraphics.getBGRA(this.Opacity, System.Drawing.Color.White));
                }
                protectedStaticSprite.End();
            }
        }
    }
}
