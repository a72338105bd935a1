namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A plain 2D point of doubles, e.g. a vertex of a section line.
    /// </summary>
    public class DPoint : IPoint2D
    {
        public double X { get; set; }
        public double Y { get; set; }

        public DPoint()
        {
        }

        public DPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
