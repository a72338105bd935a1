using System.Collections.Generic;
using System.Drawing;

namespace Graphing
{
	/// <summary>
	/// Cuts a simple polygon into triangles by ear clipping; Polygons(i) is the i-th triangle.
	/// </summary>
	public class PolygonTriangulation
	{
		private List<PointF> _points;
		private List<PointF[]> _triangles = new List<PointF[]>();

		public PolygonTriangulation(PointF[] points)
		{
			_points = new List<PointF>(points);
		}

		public int CountPolygons { get { return _triangles.Count; } }

		public PointF[] Polygons(int index) { return _triangles[index]; }

		/// <summary>False when the polygon can't be cut (self-crossing or degenerate).</summary>
		public bool CutEar()
		{
			_triangles.Clear();
			List<PointF> poly = new List<PointF>(_points);
			// A closing point equal to the first is dropped, so the ring has no zero-length last
			// edge and that corner is not tested twice.
			if (poly.Count > 1 && poly[0] == poly[poly.Count - 1])
				poly.RemoveAt(poly.Count - 1);
			double area = 0;
			for (int i = 0; i < poly.Count; i++)
			{
				PointF a = poly[i], b = poly[(i + 1) % poly.Count];
				area += (double)a.X * b.Y - (double)b.X * a.Y;
			}
			// Shoelace sum (twice the signed area). It is negative for a clockwise ring, which is
			// reversed so that convex corners give a positive Cross. Example:
			// (0,0),(1,0),(1,1),(0,1) sums to 2.
			if (area < 0)
				poly.Reverse();
			while (poly.Count > 3)
			{
				bool cut = false;
				for (int i = 0; i < poly.Count && !cut; i++)
				{
					PointF a = poly[(i + poly.Count - 1) % poly.Count], b = poly[i], c = poly[(i + 1) % poly.Count];
					// Reflex and collinear corners are never cut.
					if (Cross(a, b, c) <= 0)
						continue;
					bool empty = true;
					// A point on the candidate triangle's edge counts as inside, so that ear is
					// refused.
					foreach (PointF p in poly)
						if (p != a && p != b && p != c && Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0)
						{ empty = false; break; }
					if (!empty)
						continue;
					_triangles.Add(new PointF[] { a, b, c });
					poly.RemoveAt(i);
					cut = true;
				}
				// A full pass with no ear means no progress is possible.
				if (!cut)
					return false;
			}
			if (poly.Count == 3)
				_triangles.Add(poly.ToArray());
			// Fewer than three points gives false.
			return _triangles.Count > 0;
		}

		private static double Cross(PointF a, PointF b, PointF c)
		{
			return ((double)b.X - a.X) * ((double)c.Y - a.Y) - ((double)b.Y - a.Y) * ((double)c.X - a.X);
		}
	}
}
