using System.Collections.Generic;
using System.Linq;

using Galrono.Core.Geometry;

namespace Galrono.Drillholes.Desurvey
{
    /// <summary>
    /// Defines a line strung through apparently arbitrary points and offsets by a specified width. 
    /// The offset lines are stitched together, yielding a closed polyline with at least 5 vertices.
    /// As an example:  if given a 2-point line (the minumum allowable), the return is an inside-out
    /// rectangle with 5 points.
    /// </summary>
    public class SectionEnvelope
    {
        private IPoint2D[] _line = null;
        private double _width = 100.0;

        public IPoint2D[] Line
        {
            get { return _line; }
            set { _line = value; }
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public SectionEnvelope() { }

        public SectionEnvelope(IPoint2D[] line, double envelopeWidth)
        {
            _line = line;
            _width = envelopeWidth;
        }

        public Point2D[] GetEnvelopePoints()
        {
            // Fewer than two points gives no segment to offset, so the caller gets null rather
            // than an empty outline.
            if (_line == null || _line.Length < 2) return null;

            List<Point2D> points = new List<Point2D>();
            List<LineSegment2D> segments = new List<LineSegment2D>();
            List<LineSegment2D> offsets = new List<LineSegment2D>();

            // A line of n points gives n-1 segments. The outline then has 2n+1 vertices, for
            // example 5 for 2 points and 7 for 3 points.
            for (int i = 0; i < _line.Length - 1; i++)
            {
                segments.Add(new LineSegment2D(_line[i], _line[i + 1]));
            }

            Point2D intersectionPt;
            offsets.Clear();
            foreach (LineSegment2D segment in segments)
                offsets.Add(segment.OffsetLine(_width));

            // On each side, consecutive offset segments are joined at their intersection so that
            // the corners meet. Only the two ends use the raw offset endpoints.
            points.Add(offsets[0].StartPoint.Copy());
            for (int i = 0; i < offsets.Count - 1; i++)
            {
                intersectionPt = GetIntersection(offsets[i], offsets[i + 1]);
                points.Add(intersectionPt);
            }
            points.Add(offsets[offsets.Count - 1].EndPoint.Copy());

            // The second side is offset by the negated width and walked from the last segment back
            // to the first. This keeps the vertex order continuous around the outline.
            offsets.Clear();
            foreach (LineSegment2D segment in segments)
                offsets.Add(segment.OffsetLine(-_width));
            points.Add(offsets[offsets.Count - 1].EndPoint.Copy());
            for (int i = offsets.Count - 1; i > 0; i--)
            {
                intersectionPt = GetIntersection(offsets[i], offsets[i - 1]);
                points.Add(intersectionPt);
            }
            points.Add(offsets[0].StartPoint.Copy());
            // Repeating the first vertex closes the polyline, so the first and last entries are
            // equal.
            points.Add(points[0].Copy());

            return points.ToArray();
        }

        private bool GetOffsetRightOrDown(LineSegment2D segment)
        {
            return true;
        }

        private Point2D GetIntersection(LineSegment2D line1, LineSegment2D line2)
        {
            Point2D result = null;
            if (line1.IsVertical)
                result = new Point2D(line1.StartPoint.X, line2.GetY(line1.StartPoint.X));
            else if (line2.IsVertical)
                result = new Point2D(line2.StartPoint.X, line1.GetY(line2.StartPoint.X));
            else
                result = line1.IntersectionWith(line2);

            // Parallel neighbouring offsets can give infinite coordinates (undefined ones when both
            // are vertical). The joint is then taken as the end of line1 that meets line2.
            if (double.IsInfinity(result.X) || double.IsInfinity(result.Y) || double.IsNaN(result.Y))
                result = GetSharedEnd(line1, line2);

            return result;
        }

        private Point2D GetSharedEnd(LineSegment2D line1, LineSegment2D line2)
        {
            double dxEnd = line1.EndPoint.X - line2.StartPoint.X;
            double dyEnd = line1.EndPoint.Y - line2.StartPoint.Y;
            double dxStart = line1.StartPoint.X - line2.EndPoint.X;
            double dyStart = line1.StartPoint.Y - line2.EndPoint.Y;
            if (dxEnd * dxEnd + dyEnd * dyEnd <= dxStart * dxStart + dyStart * dyStart)
                return line1.EndPoint.Copy();
            return line1.StartPoint.Copy();
        }
    }
}
