namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A 2D point used by the line and segment computations.
    /// </summary>
    public class Point2D : IPoint2D
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point2D()
        {
        }

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Point2D Copy()
        {
            return new Point2D(X, Y);
        }

        /// <summary>
        /// The comparison is exact, with no tolerance, so points a rounding error apart are
        /// unequal. A null other throws.
        /// </summary>
        public bool EqualsPoint(Point2D other)
        {
            return X == other.X && Y == other.Y;
        }

        public double DistanceTo(double x, double y)
        {
            double dx = x - X;
            double dy = y - Y;
            return System.Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
