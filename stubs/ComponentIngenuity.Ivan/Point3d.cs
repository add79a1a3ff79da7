// Stand-in for ComponentIngenuity.Ivan.Point3d (a point of the CAD library, which can't be had here).
namespace ComponentIngenuity.Ivan
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}
