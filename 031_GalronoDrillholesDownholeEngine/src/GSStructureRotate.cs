/*
 * Wraps the next graphics stream in a chain, and changes only two-point lines. When Angle is
 * non-zero, Line spins both endpoints by Angle degrees counter-clockwise about the segment's
 * midpoint and then passes them on. Every other primitive is forwarded unchanged. Each call
 * returns the next stream's result, or false when there is no next stream. Set Angle before
 * drawing, since the radian value used by Rotate is only refreshed by its setter.
 */
using System;
using Galrono.GraphicsStream;
using System.Collections;
using Galrono.Core.Geometry;

namespace Galrono.Drillholes.Downhole.Engine
{
	using GraphicsStream = Galrono.GraphicsStream.GraphicsStream;
	//-------------------------------------------------------------------
	// The main purpose of this class is to produce the graphics output as per
	// the graphics parameter block when it is rotated about the cursor
	// position as needed.
	//-------------------------------------------------------------------
	public class GSStructureRotate : GraphicsStream
	{
		/// <summary>
		/// Angle in degrees; the setter is the only place the cached radian copy is updated, so
		/// always change it through this property.
		/// </summary>
		public double Angle
		{
			get
			{
				return _dAngle;
			}
			set
			{
				_dAngle = value;
				_dAngleRad = (Math.PI / 180.0) * _dAngle;
			}
		}

		private double _dAngle;
		private double _dAngleRad;

		public GSStructureRotate(GraphicsStream nextExporter)
			: base(nextExporter)
		{
		}

		/// <summary>
		/// Applies the standard counter-clockwise rotation about the origin, so callers must first
		/// shift the point so the pivot sits at the origin. At 90 degrees, (1,0) becomes roughly
		/// (0,1), within cosine rounding.
		/// </summary>
		private void Rotate(IGSPoint point)
		{
			// Both original coordinates are copied first because the new Y still needs the old X
			// after point.X has been overwritten.
			double x_i = point.X;
			double y_i = point.Y;
			point.X = Math.Cos(_dAngleRad) * x_i - Math.Sin(_dAngleRad) * y_i;
			point.Y = Math.Cos(_dAngleRad) * y_i + Math.Sin(_dAngleRad) * x_i;
		}

		private void Translate(IGSPoint point, double dXTrans, double dYTrans)
		{
			point.X = point.X + dXTrans;
			point.Y = point.Y + dYTrans;
		}

		public override bool Point(IGSPoint point, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Point(point, metadata);
			}
			return ret;
		}

		/// <summary>
		/// The rotated coordinates are written back into point1 and point2 before forwarding, so
		/// the caller's points are changed.
		/// </summary>
		public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
		{
			bool ret = false;
			// This is an exact comparison, so any non-zero angle, even 360, takes the rotation
			// path.
			if (_dAngle != 0)
			{
				// Example: (0,0)-(2,0) at 90 degrees has midpoint (1,0). It shifts to
				// (-1,0),(1,0), rotates to (0,-1),(0,1), then shifts back to (1,-1),(1,1): a
				// vertical segment with the same centre and length.
				double Tx = point1.X + ((point2.X - point1.X) / 2.0);
				double Ty = point1.Y + ((point2.Y - point1.Y) / 2.0);
				Translate(point1, -Tx, -Ty);
				Translate(point2, -Tx, -Ty);
				Rotate(point1);
				Rotate(point2);
				Translate(point1, Tx, Ty);
				Translate(point2, Tx, Ty);
			}
			if (null != _nextGS)
			{
				ret = _nextGS.Line(point1, point2, metadata);
			}
			return ret;
		}

		public override bool Polyline(IGSPoint[] points, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Polyline(points, metadata);
			}
			return ret;
		}

		public override bool Polygon(IGSPoint[] points, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Polygon(points, metadata);
			}
			return ret;
		}

		public override bool Point3D(IGSPoint3D point, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Point3D(point, metadata);
			}
			return ret;
		}

		public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Line3D(point1, point2, metadata);
			}
			return ret;
		}

		public override bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Polyline3D(points, metadata);
			}
			return ret;
		}

		public override bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Polygon3D(points, metadata);
			}
			return ret;
		}

		public override bool Text(IGSPoint point1, IGSPoint point2,
		  string strText, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Text(point1, point2, strText, metadata);
			}
			return ret;
		}

		public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2,
		  string strText, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Text3D(point1, point2, strText, metadata);
			}
			return ret;
		}
		public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4,
		  string strText, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Text3D(point1, point2, point3, point4, strText, metadata);
			}
			return ret;
		}

		public override bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4,
		  string strText, ArrayList metadata)
		{
			bool ret = false;
			if (null != _nextGS)
			{
				ret = _nextGS.Text(point1, point2, point3, point4, strText, metadata);
			}
			return ret;
		}
	}
}
