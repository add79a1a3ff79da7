/*
 * Draws the empty icon texture, 64 by 64, at CenterPoint with its own object-space sprite, which
 * the constructor creates and DisposeDxObjects releases.
 */
using System;
using SharpDX.Direct3D9;
using SharpDX;

namespace Telvato.CommonControls.DxAreaSharp.Classes
{
    [Serializable()]
    public class IconObject: GenericObject {

        Sprite ObjectSprite;

        public IconObject(Device device, Vector3 CenterPoint) : base()
        {

            this.CenterPoint = CenterPoint;                    
            this.device = device;
            Size = new Size2F(64, 64);
            ObjectType = dxArea.ObjectType.Icon;
            CanShowFocusRect = true;            

            ObjectSprite = new Sprite(device);
        }

        /// <summary>
        /// The icon takes the view scale set by the area, as the other objects do.
        /// </summary>
        public override void Draw()
        {
            Draw(new Vector3(Scale, Scale, 1), false);
        }

        public override void DisposeDxObjects()
        {
            base.DisposeDxObjects();
            ObjectSprite.Dispose();
        }

        public void Draw(Vector3 ScaleVector)
        {
            Draw(ScaleVector, false);            
        }
        public void Draw(Vector3 ScaleVector, bool EditMode)
        {                        

            ObjectSprite.Begin(SpriteFlags.AlphaBlend | SpriteFlags.ObjectSpace);
            // Scaling applies first, then the Y axis is flipped, then the icon moves to
            // CenterPoint.
            ObjectSprite.Transform = Matrix.Scaling(ScaleVector) * Matrix.Scaling(1, -1, 1) * Matrix.Translation(this.CenterPoint);

            // The (32, 32) centre puts the texture's middle at the transformed origin, at depth 3.
            ObjectSprite.Draw(TextureGenerator.getEmptyIconTexture(), myGraphics.getBGRA(System.Drawing.Color.White), null, new Vector3(32, 32, 0), new Vector3(0, 0, 3));
            ObjectSprite.End();
        }        
    }
}
