using System;

namespace Galrono.Core.Geometry
{
    /// <summary>
    /// Point and segment tests against a polygon given as vertex arrays; the polygon is closed
    /// from its last vertex back to its first.
    /// </summary>
    public static class Polygon2D
    {
        /// <summary>
        /// 1 when (x, y) is inside the polygon, -1 when it lies within tolerance of an edge,
        /// 0 when it is outside.
        /// </summary>
        public static int PointInPolygonNEW1(double x, double y, double[] polyX, double[] polyY, double tolerance)
        {
            return PointInPolygon(x, y, polyX, polyY, 0, polyX.Length - 1, tolerance);
        }

        /// <summary>
        /// As PointInPolygonNEW1, for the polygon made of the vertices first to last (inclusive).
        /// </summary>
        public static int PointInPolygon(double x, double y, double[] polyX, double[] polyY, int first, int last, double tolerance)
        {
            bool inside = false;
            for (int i = first, j = last; i <= last; j = i++)
            {
                if (DistanceToSegment(x, y, polyX[j], polyY[j], polyX[i], polyY[i]) <= tolerance)
                {
                    return -1;
                }
                if ((polyY[i] > y) != (polyY[j] > y) &&
                    x < (polyX[j] - polyX[i]) * (y - polyY[i]) / (polyY[j] - polyY[i]) + polyX[i])
                {
                    inside = !inside;
                }
            }
            return inside ? 1 : 0;
        }

        /// <summary>
        /// True when the segment (x1, y1)-(x2, y2) crosses or touches an edge of the polygon.
        /// </summary>
        public static bool LineSegmentIntersectPolygon(double x1, double y1, double x2, double y2, double[] polyX, double[] polyY)
        {
            int n = polyX.Length;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                if (SegmentsIntersect(x1, y1, x2, y2, polyX[j], polyY[j], polyX[i], polyY[i]))
                {
                    return true;
                }
            }
            return false;
        }

        static bool SegmentsIntersect(double ax, double ay, double bx, double by, double cx, double cy, double dx, double dy)
        {
            double d1 = Cross(cx, cy, dx, dy, ax, ay);
            double d2 = Cross(cx, cy, dx, dy, bx, by);
            double d3 = Cross(ax, ay, bx, by, cx, cy);
            double d4 = Cross(ax, ay, bx, by, dx, dy);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
            {
                return true;
            }
            return (d1 == 0 && OnSegment(cx, cy, dx, dy, ax, ay)) || (d2 == 0 && OnSegment(cx, cy, dx, dy, bx, by)) ||
                   (d3 == 0 && OnSegment(ax, ay, bx, by, cx, cy)) || (d4 == 0 && OnSegment(ax, ay, bx, by, dx, dy));
        }

        static double Cross(double ax, double ay, double bx, double by, double px, double py)
        {
            return (bx - ax) * (py - ay) - (by - ay) * (px - ax);
        }

        static bool OnSegment(double ax, double ay, double bx, double by, double px, double py)
        {
            return Math.Min(ax, bx) <= px && px <= Math.Max(ax, bx) && Math.Min(ay, by) <= py && py <= Math.Max(ay, by);
        }

        static double DistanceToSegment(double px, double py, double ax, double ay, double bx, double by)
        {
            double dx = bx - ax, dy = by - ay;
            double len2 = dx * dx + dy * dy;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((px - ax) * dx + (py - ay) * dy) / len2));
            double ex = ax + t * dx - px, ey = ay + t * dy - py;
            return Math.Sqrt(ex * ex + ey * ey);
        }
    }
}
