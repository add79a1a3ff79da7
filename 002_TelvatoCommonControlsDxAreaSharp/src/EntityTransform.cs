/*
 * Holds an entity's translation, rotation and scale, storing the translation twice, as a 3D point
 * and a 2D vector; each translation setter rewrites the other copy so both stay in step.
 */
using ComponentIngenuity.Ivan;

namespace Telvato.CommonControls.DxAreaSharp
{
    public class EntityTransform
    {
        private Point3d _translation3d;
        private SharpDX.Vector2 _translation;

        public Point3d Translation3d
        {
            get => _translation3d;
            set
            {
                _translation3d = value;
                // Z is dropped and the coordinates are narrowed to float, so a later set of
                // Translation resets Z to 0.
                _translation = new SharpDX.Vector2((float)value.X, (float)value.Y);
            }
        }
        public double Rotation { get; set; }
        public SharpDX.Vector2 Scale { get; set; }
        public SharpDX.Vector2 Translation
        {
            get => _translation;
            set
            {
                _translation = value;
                _translation3d = new Point3d(value.X, value.Y, 0d);
            }
        }

        public EntityTransform()
        {
            _translation3d = new Point3d();
            _translation = new SharpDX.Vector2();
            Rotation = 0d;
            Scale = new SharpDX.Vector2(1.0f, 1.0f);
        }
    }

}
