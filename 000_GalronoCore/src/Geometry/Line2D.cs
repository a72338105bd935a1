namespace Galrono.Core.Geometry
{
    /// <summary>
    /// The infinite line through two points.
    /// </summary>
    public class Line2D
    {
        public Point2D StartPoint { get; set; }
        public Point2D EndPoint { get; set; }

        public Line2D(Point2D startPoint, Point2D endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public bool IsVertical
        {
            get { return StartPoint.X == EndPoint.X; }
        }

        /// <summary>
        /// Y of the line at x; infinite or NaN for a vertical line.
        /// </summary>
        public double GetY(double x)
        {
            return StartPoint.Y + (x - StartPoint.X) * (EndPoint.Y - StartPoint.Y) / (EndPoint.X - StartPoint.X);
        }

        /// <summary>
        /// Where this line meets the other one, both taken as infinite. Parallel lines give a point
        /// with infinite coordinates.
        /// </summary>
        public Point2D IntersectionWith(Line2D other)
        {
            double dx1 = EndPoint.X - StartPoint.X;
            double dy1 = EndPoint.Y - StartPoint.Y;
            double dx2 = other.EndPoint.X - other.StartPoint.X;
            double dy2 = other.EndPoint.Y - other.StartPoint.Y;
            double denom = dx1 * dy2 - dy1 * dx2;
            if (denom == 0)
            {
                return new Point2D(double.PositiveInfinity, double.PositiveInfinity);
            }
            double t = ((other.StartPoint.X - StartPoint.X) * dy2 - (other.StartPoint.Y - StartPoint.Y) * dx2) / denom;
            return new Point2D(StartPoint.X + t * dx1, StartPoint.Y + t * dy1);
        }
    }
}
