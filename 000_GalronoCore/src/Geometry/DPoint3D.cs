namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A plain 3D point of doubles, with the distance between two 3D points.
    /// </summary>
    public class DPoint3D : IPoint3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public DPoint3D()
        {
        }

        public DPoint3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public DPoint3D(IPoint3D point)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
        }

        /// <summary>
        /// Straight-line distance between two points.
        /// </summary>
        public static double Distance(IPoint3D a, IPoint3D b)
        {
            return Distance(a, b, 1.0);
        }

        /// <summary>
        /// Distance between two points with the Z difference scaled by the vertical exaggeration.
        /// </summary>
        public static double Distance(IPoint3D a, IPoint3D b, double verticalExaggeration)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double dz = (b.Z - a.Z) * verticalExaggeration;
            return System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }
}
