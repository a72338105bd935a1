using System;
using System.Collections;

namespace Galrono.GraphicsStream
{
    /// <summary>
    /// Passes on only what lies inside a rectangle: points and text inside it, and the parts of
    /// lines (and of polylines' segments) inside it; polygons pass when a corner is inside.
    /// IsClipping false passes everything.
    /// </summary>
    public class GSClip : GraphicsStream
    {
        public GSClip(IGraphicsStream nextExporter) : base(nextExporter)
        {
            // Clipping is on from the start with all bounds 0, so only points at the origin pass
            // until the bounds are set.
            IsClipping = true;
        }

        public bool IsClipping { get; set; }
        public double ClipMinX { get; set; }
        public double ClipMinY { get; set; }
        public double ClipMaxX { get; set; }
        public double ClipMaxY { get; set; }

        private bool Inside(double x, double y)
        {
            // Bounds are inclusive: a point on the edge is inside.
            return !IsClipping || (x >= ClipMinX && x <= ClipMaxX && y >= ClipMinY && y <= ClipMaxY);
        }

        public override bool Point(IGSPoint point, ArrayList metadata)
        {
            return Inside(point.X, point.Y) && base.Point(point, metadata);
        }

        public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
        {
            // Text is judged by its first point only.
            return Inside(point1.X, point1.Y) && base.Text(point1, point2, strText, metadata);
        }

        /// <summary>Liang-Barsky clipping of the segment to the rectangle.</summary>
        public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
        {
            if (!IsClipping)
                return base.Line(point1, point2, metadata);
            // The segment is P(t) = P0 + t·d with t in [0,1], and [t0,t1] is the part still
            // inside.
            double x0 = point1.X, y0 = point1.Y, dx = point2.X - x0, dy = point2.Y - y0;
            double t0 = 0, t1 = 1;
            // The four pairs belong to the left, right, bottom and top edges.
            double[] p = { -dx, dx, -dy, dy };
            double[] q = { x0 - ClipMinX, ClipMaxX - x0, y0 - ClipMinY, ClipMaxY - y0 };
            for (int i = 0; i < 4; i++)
            {
                // A segment parallel to an edge and outside it is dropped entirely.
                if (p[i] == 0)
                {
                    if (q[i] < 0)
                        return false;
                    continue;
                }
                double t = q[i] / p[i];
                // A negative p means entering, which raises t0; a positive p means leaving, which
                // lowers t1. Example: from (-5,5) to (15,5) in 0..10 gives t0=0.25 and t1=0.75, so
                // the segment becomes (0,5) to (10,5).
                if (p[i] < 0)
                    t0 = Math.Max(t0, t);
                else
                    t1 = Math.Min(t1, t);
                if (t0 > t1)
                    return false;
            }
            // New points are sent; the caller's points are not changed.
            return base.Line(new GSPoint(x0 + t0 * dx, y0 + t0 * dy), new GSPoint(x0 + t1 * dx, y0 + t1 * dy), metadata);
        }

        public override bool Polyline(IGSPoint[] points, ArrayList metadata)
        {
            if (!IsClipping)
                return base.Polyline(points, metadata);
            bool any = false;
            // Each segment goes on as its own Line, so later stages get lines, not a polyline.
            // Fewer than two points gives false.
            for (int i = 1; i < points.Length; i++)
                any |= Line(points[i - 1], points[i], metadata);
            return any;
        }

        public override bool Polygon(IGSPoint[] points, ArrayList metadata)
        {
            // The polygon passes whole and unclipped if any corner is inside. One whose corners
            // all lie outside is dropped even if it covers the rectangle.
            foreach (IGSPoint point in points)
                if (Inside(point.X, point.Y))
                    return base.Polygon(points, metadata);
            return false;
        }
    }
}
