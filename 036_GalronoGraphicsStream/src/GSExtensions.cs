/*
 * Turns System.Drawing rectangles and PointF arrays into GSPoint arrays and passes them to the
 * stream's Polygon. This lets callers that hold float drawing types feed a graphics stream, and
 * they get back whatever Boolean the stream returns.
 */
using System.Drawing;
using System.Collections;
using Galrono.Core.Geometry;
using Galrono.GraphicsStream;

namespace Galrono.GraphicsStream
{
	public static class GSExtensions
	{
		public static bool RectangleF(this IGraphicsStream gs, RectangleF rect, ArrayList metadata)
		{
			// Corners run top-left, top-right, bottom-right, bottom-left; a rectangle at (0,0)
			// with width 10 and height 5 gives (0,0), (10,0), (10,5), (0,5).
			GSPoint[] arrPt = new GSPoint[4];
			arrPt[0] = new GSPoint(rect.Left, rect.Top);
			arrPt[1] = new GSPoint(rect.Right, rect.Top);
			arrPt[2] = new GSPoint(rect.Right, rect.Bottom);
			arrPt[3] = new GSPoint(rect.Left, rect.Bottom);
			return gs.Polygon(arrPt, metadata);
		}
		public static bool Polygon(this IGraphicsStream gs, PointF[] points, ArrayList metadata)
		{
			// Float coordinates are widened to double in order; an empty array yields an empty
			// polygon, and a null array throws on reading Length.
			GSPoint[] arrPt = new GSPoint[points.Length];
			for (int n = 0; n < points.Length; n++)
			{
				arrPt[n] = new GSPoint(points[n].X, points[n].Y);
			}
			return gs.Polygon(arrPt, metadata);
		}
	}
}
