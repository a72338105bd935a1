using System;

namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A line segment from StartPoint to EndPoint, with its length, points along it and parallel
    /// offsets. Intersections are those of the infinite lines (see Line2D).
    /// </summary>
    public class LineSegment2D : Line2D
    {
        public LineSegment2D(IPoint2D startPoint, IPoint2D endPoint)
            : base(new Point2D(startPoint.X, startPoint.Y), new Point2D(endPoint.X, endPoint.Y))
        {
        }

        /// <summary>
        /// The segment of the given length from startPoint along a bearing in radians, measured
        /// clockwise from north (Y).
        /// </summary>
        public LineSegment2D(Point2D startPoint, double orientationFromNorthRad, double length)
            : base(startPoint.Copy(), new Point2D(startPoint.X + length * Math.Sin(orientationFromNorthRad), startPoint.Y + length * Math.Cos(orientationFromNorthRad)))
        {
        }

        public double SegmentLength
        {
            get { return StartPoint.DistanceTo(EndPoint.X, EndPoint.Y); }
        }

        /// <summary>
        /// The point at the given distance from StartPoint towards EndPoint.
        /// </summary>
        public Point2D PointAlongLine(double distance)
        {
            double f = distance / SegmentLength;
            return new Point2D(StartPoint.X + (EndPoint.X - StartPoint.X) * f, StartPoint.Y + (EndPoint.Y - StartPoint.Y) * f);
        }

        /// <summary>
        /// The parallel segment moved by offset to the right of the direction of travel (to the
        /// left for a negative offset).
        /// </summary>
        public LineSegment2D OffsetLine(double offset)
        {
            double length = SegmentLength;
            double ox = (EndPoint.Y - StartPoint.Y) / length * offset;
            double oy = -(EndPoint.X - StartPoint.X) / length * offset;
            return new LineSegment2D(new Point2D(StartPoint.X + ox, StartPoint.Y + oy), new Point2D(EndPoint.X + ox, EndPoint.Y + oy));
        }
    }
}
