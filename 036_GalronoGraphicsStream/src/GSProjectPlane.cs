using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Galrono.Core.Geometry;

namespace Galrono.GraphicsStream
{
	public class GSProjectPlane : GraphicsStream
	{
		#region Variables

		private const double TOLERANCE = 0.001f;
		/// <summary>
		/// Degrees-to-radians factor, e.g. 90 * DTOR is about 1.5708.
		/// </summary>
		public const double DTOR = 0.0174533f;

		/// <summary>
		/// basisa gives eye X (length), basisb eye Y (depth along the view) and basisc eye Z
		/// (height).
		/// </summary>
		private double _tanthetah, _tanthetav;
		private XYZ _basisa, _basisb, _basisc;
		private Camera _camera;
		private Screen _screen;
		private bool _negativeZUp; // in a CAD-World (i.e. z-Ontop) this should be false

		private double _envelopeWidth;
		private double _envelopeLength;
		private double _orientationFromNorthDeg;

		#endregion

		#region Public Types
		/// <summary>
		/// Raised once for each end of a segment that was cut.
		/// </summary>
		public delegate void LineClipEventHandler(object obj, GSProjectPlaneLineClipEventArgs args);
		public delegate void LineOutputEventHandler(object obj, GSProjectPlaneLineOutputEventArgs args);

		/// <summary>
		/// (3d) Point Type
		/// </summary>
		public struct XYZ : IGSPoint3D, IGSPoint
		{
			public double X, Y, Z;

			double IPoint2D.X
			{
				get
				{
					return X;
				}
				set
				{
					X = value;
				}
			}

			double IPoint2D.Y
			{
				get
				{
					return Y;
				}
				set
				{
					Y = value;
				}
			}

			double IPoint3D.Z
			{
				get
				{
					return Z;
				}
				set
				{
					Z = value;
				}
			}
		}

		/// <summary>
		/// 2D-Point Type
		/// </summary>
		public struct XY
		{
			public double X, Y;
		}

		/// <summary>
		/// Virtual Camera for the projection
		/// </summary>
		public struct Camera
		{
			public XYZ from, to, up;
			public double front, back, left, right, angleh, anglev;
		}

		/// <summary>
		/// A Screen Type
		/// </summary>
		public struct Screen
		{
			public System.Drawing.Point center;
			public System.Drawing.Size size;
		}

		public event LineClipEventHandler OnLineClipped;
		public event LineOutputEventHandler OnLineOutput;

		#endregion

		#region Properties

		/// <summary>
		/// Returns the current screen
		/// </summary>
		public Screen CurrentScreen
		{
			get
			{
				return _screen;
			}
		}
		/// <summary>
		/// Returns the current camera
		/// </summary>
		public Camera CurrentCamera
		{
			get
			{
				return _camera;
			}
		}

		/// <summary>
		/// The plane width +/-
		/// </summary>
		public double EnvelopeWidth
		{
			get
			{
				return _envelopeWidth;
			}
		}

		/// <summary>
		/// The maximum plane length the (X) direction.
		/// </summary>
		public double EnvelopeLength
		{
			get
			{
				return _envelopeLength;
			}
		}

		/// <summary>
		/// The north-based orientation of the plane.
		/// The plane length direction is parallel 
		/// to this azimuth-angle.
		/// </summary>
		public double OrientationFromNorthDeg
		{
			get
			{
				return _orientationFromNorthDeg;
			}
		}

		/// <summary>
		/// Indicates whether or Z goes up (false) or down (true)
		/// </summary>
		public bool NegativeZUp
		{
			get
			{
				return _negativeZUp;
			}
			// SetPlane reads this when it builds the up vector, so a change takes effect only at
			// the next SetPlane call.
			set
			{
				_negativeZUp = value;
			}
		}

		/// <summary>
		/// Enables clipping
		/// WARNING: THIS DEFAULTS TO TRUE
		/// </summary>
		public bool AllowClipping
		{
			get
			{
				return _allowClipping;
			}
			set
			{
				_allowClipping = value;
			}
		}

		/// <summary>
		/// Enables clipping at plane start
		/// </summary>
		public bool ClipAtPlaneStart
		{
			get
			{
				return _clipAtPlaneStart;
			}
			set
			{
				_clipAtPlaneStart = value;
			}
		}

		/// <summary>
		/// Enables clipping at plane end
		/// </summary>
		public bool ClipAtPlaneEnd
		{
			get
			{
				return _clipAtPlaneEnd;
			}
			set
			{
				_clipAtPlaneEnd = value;
			}
		}

		/// <summary>
		/// Enables clipping at front width
		/// </summary>
		public bool ClipAtPlaneFront
		{
			get
			{
				return _clipAtPlaneFront;
			}
			set
			{
				_clipAtPlaneFront = value;
			}
		}

		/// <summary>
		/// Enables clipping at back width
		/// </summary>
		public bool ClipAtPlaneBack
		{
			get
			{
				return _clipAtPlaneBack;
			}
			set
			{
				_clipAtPlaneBack = value;
			}
		}

		/// <summary>
		/// Returns all points (2D) of the last projection
		/// Number of return points is 2 for lines, 
		/// number of input points + 1 for polyline and polygons
		/// </summary>
		public IGSPoint[] LastProjectedPoints
		{
			// Returns a copy of the list; for Point3D, Line3D and Text3D the entries are the same
			// objects sent downstream.
			get { return _lastProjectedPoints.ToArray(); }
		}

		/// <summary>
		/// Gets or Sets the Plane ID.
		/// The plane ID is just for your identification,
		/// you can use it to distinguish different plances
		/// </summary>
		public int PlaneID
		{
			get { return _planeID; }
			set { _planeID = value; }
		}

		private bool _allowClipping = true;
		private bool _clipAtPlaneBack = true;
		private bool _clipAtPlaneFront = true;
		private bool _clipAtPlaneEnd = true;
		private bool _clipAtPlaneStart = true;
		private List<IGSPoint> _lastProjectedPoints = new List<IGSPoint>();
		private int _planeID = -1;

		#endregion

		/// <summary>
		/// Initialises the Project-Plane class, 
		/// This is the main constructor.
		/// </summary>
		/// <param name="nextExporter">The next exporter.</param>
		public GSProjectPlane(GraphicsStream nextExporter)
			: base(nextExporter)
		{
			// Until SetPlane succeeds, the basis vectors are zero, so every point lands at eye
			// (0,0,0) and projects to (0,0).
			_screen.center = new Point(50, 50);
			_screen.size = new Size(100, 100);
		}

		/// <summary>
		/// Sets the projection plane of the stream. 
		/// This sets the camera parameters afterwards.
		/// </summary>
		/// <param name="x">The x-coordinate of the plane origin.</param>
		/// <param name="y">The y-coordinate of the plane origin.</param>
		/// <param name="z">The z-coordinate of the plane origin.</param>
		/// <param name="envelopeWidth">Total plane width, measured from the 0 plane,</param>
		/// <param name="envelopeLength">The total plane length. This is the independenc (X) coordinate.</param>
		/// <param name="orientationFromNorthDeg">The plane orientation is the X-axis orientation.
		/// The azimuth angle from north, e.g North is 0, East is 90, South is 180, West is 270.</param>
		/// <returns>Returns true after succesfully initialising the plane. False can result from no given camera (after a constructor or reset)
		/// or a totally irregular camera.</returns>
		public bool SetPlane(double x, double y, double z, double envelopeWidth, 
			double envelopeLength, double orientationFromNorthDeg)
		{
			#region Camera Position

			// The envelope fields are stored before the camera is checked, so they change even
			// when this returns false.
			_envelopeWidth = envelopeWidth;
			_envelopeLength = envelopeLength;
			_orientationFromNorthDeg = orientationFromNorthDeg;

			// The view direction is turned 90 degrees off the orientation so that basisa, built as
			// up x view, points back along the orientation. Eye X then measures distance along the
			// plane and eye Y the depth across it.
			double plane_angle_m = Utilities.NorthBasedDegToMathBasedDeg(orientationFromNorthDeg);
			plane_angle_m -= 90; // maker the plane orintation be along the X-axis (the plane's horizontal length).
			// now convert it to radians and start acting it out.
			plane_angle_m *= DTOR; 

			// Worked example: if the converted angle is 90, t is 0 after the shift. The view runs
			// along world +X and basisa along world +Y. A point 5 units along +Y and 2 above the
			// origin projects to (5, 2), and a point 3 along +X has depth 3.
			_camera.from.X = x;
			_camera.from.Y = y;
			_camera.from.Z = z;
			// The factor 10 only sets a distance; Trans_Initialise normalises the view vector, so
			// only the direction counts.
			_camera.to.X = _camera.from.X + 10 * Math.Cos(plane_angle_m);
			_camera.to.Y = _camera.from.Y + 10 * Math.Sin(plane_angle_m);
			_camera.to.Z = _camera.from.Z;

			#endregion

			_camera.up.X = 0;
			_camera.up.Y = 0;
			// A downward up vector negates both basisa and basisc. The length axis then reverses
			// and projected heights change sign.
			if (_negativeZUp == true)
			{
				_camera.up.Z = -1;
			}
			else
			{
				_camera.up.Z = 1;
			}
			_camera.angleh = 90;
			_camera.anglev = 90;
			// The envelope is a slab of depth front..back, e.g. width 5 keeps depth -5..5. A width
			// of 0 or below gives back <= front, and Trans_Initialise returns false.
			_camera.front = -envelopeWidth;
			_camera.back = envelopeWidth;
			_camera.left = 0;
			// Only points from the origin forward along the orientation, up to the length, lie
			// inside the start and end bounds.
			_camera.right = envelopeLength;

			return Trans_Initialise(_camera);
		}

		/// <summary>
		/// Alternative PlaneSetup for a vertical (Y-Z) plane
		/// </summary>
		/// <param name="z">The elevation of the plane</param>
		/// <param name="envelopeWidth">Thhe width measured from (0)</param>
		/// <returns></returns>
		public bool SetPlane(double z, double envelopeWidth)
		{
			_envelopeWidth = envelopeWidth;
			// MaxValue keeps the end bound out of reach. Left stays 0, so ClipAtPlaneStart still
			// cuts everything with negative eye X.
			_envelopeLength = Double.MaxValue; // no length restrictions
			_orientationFromNorthDeg = 0;

			_camera.from.X = 0;
			_camera.from.Y = 0;
			// Looking along +Z, depth is the height above z, so the envelope keeps z - width to z
			// + width.
			_camera.from.Z = z;
			_camera.to.X = _camera.from.X;
			_camera.to.Y = _camera.from.Y;
			_camera.to.Z = _camera.from.Z + 10;

			_camera.up.X = 0;

			if (_negativeZUp == true)
			{
				_camera.up.Y = -1;
			}
			else
			{
				_camera.up.Y = 1;
			}

			_camera.up.Z = 0;
			
			_camera.angleh = 90;
			_camera.anglev = 90;
			_camera.front = -envelopeWidth;
			_camera.back = envelopeWidth;
			_camera.left = 0;
			_camera.right = _envelopeLength;

			return Trans_Initialise(_camera);
		}

		#region Implementation of IGraphicsStream
		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="point">A 2D point</param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Point(IGSPoint point, ArrayList metadata)
		{
			// 2D input passes through unchanged, does not touch LastProjectedPoints, and returns
			// false without a next stage.
			bool ret = false;
			if (_nextGS != null)
			{
				ret = _nextGS.Point(point, metadata);
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="point1">A 2D point</param>
		/// <param name="point2">A 2D point</param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
		{
			bool ret = false;
			if (_nextGS != null)
			{
				ret = _nextGS.Line(point1, point2, metadata);
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="points">A list of 2D points</param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Polyline(IGSPoint[] points, ArrayList metadata)
		{
			bool ret = false;
			if (_nextGS != null)
			{
				ret = _nextGS.Polyline(points, metadata);
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="points">A list of 2D points</param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Polygon(IGSPoint[] points, ArrayList metadata)
		{
			bool ret = false;
			if (_nextGS != null)
			{
				ret = _nextGS.Polygon(points, metadata);
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="point">A 3D point</param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Point3D(IGSPoint3D point, ArrayList metadata)
		{
			// On failure, nothing is sent and LastProjectedPoints keeps its previous contents.
			bool ret = false;

			XYZ pt3d;
			pt3d.X = point.X;
			pt3d.Y = point.Y;
			pt3d.Z = point.Z;

			XY pt2d;
			if (Trans_Point(pt3d, out pt2d, _screen, _camera) == false)
			{
				return false;
			}

			point.X = pt2d.X;
			point.Y = pt2d.Y;

			_lastProjectedPoints.Clear();
			_lastProjectedPoints.Add(point);

			if (_nextGS != null)
			{
				ret = _nextGS.Point(point, metadata);				
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="point1">A 3D point</param>
		/// <param name="point2">A 3D point</param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
		{
			// The clip flags must start false, as Trans_ClipEye never clears them.
			bool ret = false;

			XYZ pt1;
			pt1.X = point1.X;
			pt1.Y = point1.Y;
			pt1.Z = point1.Z;

			XYZ pt2;
			pt2.X = point2.X;
			pt2.Y = point2.Y;
			pt2.Z = point2.Z;

			XY projected_pt1, projected_pt2;

			bool p1Clipped = false;
			bool p2Clipped = false;
			if (Trans_Line(pt1, pt2, out projected_pt1, out projected_pt2, _screen, _camera, ref p1Clipped, ref p2Clipped) == false)
			{
				return false;
			}
			if (OnLineClipped != null)
			{
				if (p1Clipped == true)
				{
					// Index 0 or 1 tells which end was cut. The event carries the original world
					// point and its clipped projected position.
					OnLineClipped(this, new GSProjectPlaneLineClipEventArgs(pt1.X, pt1.Y, pt1.Z, projected_pt1.X, projected_pt1.Y, 0)); 
				}
				if (p2Clipped == true)
				{
					OnLineClipped(this, new GSProjectPlaneLineClipEventArgs(pt2.X, pt2.Y, pt2.Z, projected_pt2.X, projected_pt2.Y, 1));
				}
			}

			if (OnLineOutput != null)
			{
				// Sent before point1 and point2 are overwritten, so it still holds their world
				// coordinates.
				OnLineOutput(this, new GSProjectPlaneLineOutputEventArgs(
					point1.X, point1.Y, point1.Z,
					point2.X, point2.Y, point2.Z,
					projected_pt1.X, projected_pt1.Y, projected_pt2.X, projected_pt2.Y));
			}

			// The caller's point objects are overwritten in place with plane coordinates, with Z
			// left as it was, and these same objects go downstream.
			point1.X = projected_pt1.X;
			point1.Y = projected_pt1.Y;
			point2.X = projected_pt2.X;
			point2.Y = projected_pt2.Y;

			_lastProjectedPoints.Clear();
			_lastProjectedPoints.Add(point1);
			_lastProjectedPoints.Add(point2);

			if (_nextGS != null)
			{
				ret = _nextGS.Line(point1, point2, metadata);
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="points">A list of 3D points</param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
		{
			// Each segment is projected on its own. A run of points goes out as one polyline when
			// a segment's end was clipped, as the line leaves the envelope, or at the final
			// segment. A line crossing the envelope several times yields several polylines. Fewer
			// than two points send nothing and return false.
			bool ret = false;

			XYZ pt1, pt2;
			XY projected_pt1, projected_pt2;

			bool p1Clipped = false;
			bool p2Clipped = false;

			List<IGSPoint> projected_points = new List<IGSPoint>();
			for (int i = 1; i < points.Length; i++)
			{
				p1Clipped = false;
				p2Clipped = false;
				pt1.X = points[i - 1].X;
				pt1.Y = points[i - 1].Y;
				pt1.Z = points[i - 1].Z;

				pt2.X = points[i].X;
				pt2.Y = points[i].Y;
				pt2.Z = points[i].Z;

				if (Trans_Line(pt1, pt2, out projected_pt1, out projected_pt2, _screen, _camera, ref p1Clipped, ref p2Clipped) == false)
				{
					continue;
				}
				if (OnLineClipped != null)
				{
					if (p1Clipped == true)
					{
						OnLineClipped(this, new GSProjectPlaneLineClipEventArgs(pt1.X, pt1.Y, pt1.Z, projected_pt1.X, projected_pt1.Y, 0));
					}
					if (p2Clipped == true)
					{
						OnLineClipped(this, new GSProjectPlaneLineClipEventArgs(pt2.X, pt2.Y, pt2.Z, projected_pt2.X, projected_pt2.Y, 1));
					}
				}

				// Only the start of each segment is added, since an unclipped end reappears as the
				// next segment's start.
				projected_points.Add(new GSPoint(projected_pt1.X, projected_pt1.Y));
				if (p2Clipped == true
					|| i == points.Length - 1) // the last and a not necessariily new segment!
				{
					projected_points.Add(new GSPoint(projected_pt2.X, projected_pt2.Y));
					_lastProjectedPoints.Clear();
					_lastProjectedPoints.AddRange(projected_points);

					if (_nextGS != null)
					{
						// True if any piece was accepted. Each piece replaces LastProjectedPoints,
						// so only the last one remains.
						ret |= _nextGS.Polyline(projected_points.ToArray(), metadata);
					}
					projected_points.Clear();
				}
			}

			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="points">A list of 3D points</param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
		{
			// Only consecutive input pairs are projected; no edge from the last point back to the
			// first is added here.
			bool ret = false;

			XYZ pt1, pt2;
			XY projected_pt1, projected_pt2, start_pt; // start_pt = for polygon closing only, as we have no lines enabled.
			pt1 = new XYZ();
			pt2 = new XYZ();
			projected_pt1 = new XY();
			projected_pt2 = new XY();
			start_pt = new XY();

			bool p1Clipped = false;
			bool p2Clipped = false;

			List<IGSPoint> projected_points = new List<IGSPoint>();
			for (int i = 1; i < points.Length; i++)
			{
				p1Clipped = false;
				p2Clipped = false;
				pt1.X = points[i - 1].X;
				pt1.Y = points[i - 1].Y;
				pt1.Z = points[i - 1].Z;

				pt2.X = points[i].X;
				pt2.Y = points[i].Y;
				pt2.Z = points[i].Z;

				if (Trans_Line(pt1, pt2, out projected_pt1, out projected_pt2, _screen, _camera, ref p1Clipped, ref p2Clipped) == false)
				{
					continue;
				}

				start_pt = projected_pt2; // for the end of the polygon...

				if (OnLineClipped != null)
				{
					if (p1Clipped == true)
					{
						OnLineClipped(this, new GSProjectPlaneLineClipEventArgs(pt1.X, pt1.Y, pt1.Z, projected_pt1.X, projected_pt1.Y, 0));
					}
					if (p2Clipped == true)
					{
						OnLineClipped(this, new GSProjectPlaneLineClipEventArgs(pt2.X, pt2.Y, pt2.Z, projected_pt2.X, projected_pt2.Y, 1));
					}
				}

				projected_points.Add(new GSPoint(projected_pt1.X, projected_pt1.Y));
				// A clipped end is added at once, so the outline follows the envelope cut.
				if (p2Clipped == true)
				{
					projected_points.Add(new GSPoint(start_pt.X, start_pt.Y));
				}
			}
			if (projected_points.Count > 2) // a polygon has no no lines!
			{
				// The end of the last accepted segment closes the list.
				projected_points.Add(new GSPoint(start_pt.X, start_pt.Y));
				_lastProjectedPoints.Clear();
				_lastProjectedPoints.AddRange(projected_points);

				if (_nextGS != null)
				{
					ret |= _nextGS.Polygon(projected_points.ToArray(), metadata);
				}
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="point1">A 2D point</param>
		/// <param name="point2">A 2D point</param>
		/// <param name="strText"></param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
		{
			bool ret = false;
			if (_nextGS != null)
			{
				ret = _nextGS.Text(point1, point2, strText, metadata);
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="point1">A 2D point</param>
		/// <param name="point2">A 2D point</param>
		/// <param name="point3">A 2D point</param>
		/// <param name="point4">A 2D point</param>
		/// <param name="strText"></param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, string strText, ArrayList metadata)
		{
			bool ret = false;
			if (_nextGS != null)
			{
				ret = _nextGS.Text(point1, point2, point3, point4, strText, metadata);
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="point1">A 3D point</param>
		/// <param name="point2">A 3D point</param>
		/// <param name="strText"></param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata)
		{
			// The text is dropped only when both anchors fail. A failed anchor is still written,
			// as (0,0), because Trans_Point resets its output first.
			bool ret = false;

			XYZ pt1;
			pt1.X = point1.X;
			pt1.Y = point1.Y;
			pt1.Z = point1.Z;
			XY projected_pt1;
			bool p1valid = Trans_Point(pt1, out projected_pt1, _screen, _camera);

			XYZ pt2;
			pt2.X = point2.X;
			pt2.Y = point2.Y;
			pt2.Z = point2.Z;
			XY projected_pt2;
			bool p2valid = Trans_Point(pt2, out projected_pt2, _screen, _camera);


			if (p1valid == false && p2valid == false)
			{
				return false;
			}

			point1.X = projected_pt1.X;
			point1.Y = projected_pt1.Y;
			point2.X = projected_pt2.X;
			point2.Y = projected_pt2.Y;

			_lastProjectedPoints.Clear();
			_lastProjectedPoints.Add(point1);
			_lastProjectedPoints.Add(point2);

			if (_nextGS != null)
			{
				ret = _nextGS.Text(point1, point2, strText, metadata);
			}
			return ret;
		}

		/// <summary>
		/// Implementation of <see cref="!:Galrono.GraphicsStream.IGraphicsStream" />	
		/// </summary>
		/// <param name="point1">A 3D point</param>
		/// <param name="point2">A 3D point</param>
		/// <param name="point3">A 3D point</param>
		/// <param name="point4">A 3D point</param>
		/// <param name="strText"></param>
		/// <param name="metadata"></param>
		/// <returns></returns>
		public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4, string strText, ArrayList metadata)
		{
			// The same rule applies to four anchors: the text is dropped only if all of them fail,
			// and each failed one becomes (0,0).
			bool ret = false;

			XYZ pt1;
			pt1.X = point1.X;
			pt1.Y = point1.Y;
			pt1.Z = point1.Z;
			XY projected_pt1;
			bool p1valid = Trans_Point(pt1, out projected_pt1, _screen, _camera);

			XYZ pt2;
			pt2.X = point2.X;
			pt2.Y = point2.Y;
			pt2.Z = point2.Z;
			XY projected_pt2;
			bool p2valid = Trans_Point(pt2, out projected_pt2, _screen, _camera);

			XYZ pt3;
			pt3.X = point3.X;
			pt3.Y = point3.Y;
			pt3.Z = point3.Z;
			XY projected_pt3;
			bool p3valid = Trans_Point(pt3, out projected_pt3, _screen, _camera);

			XYZ pt4;
			pt4.X = point4.X;
			pt4.Y = point4.Y;
			pt4.Z = point4.Z;
			XY projected_pt4;
			bool p4valid = Trans_Point(pt4, out projected_pt4, _screen, _camera);


			if (p1valid == false && p2valid == false && p3valid == false && p4valid == false)
			{
				return false;
			}

			point1.X = projected_pt1.X;
			point1.Y = projected_pt1.Y;
			point2.X = projected_pt2.X;
			point2.Y = projected_pt2.Y;
			point3.X = projected_pt3.X;
			point3.Y = projected_pt3.Y;
			point4.X = projected_pt4.X;
			point4.Y = projected_pt4.Y;

			_lastProjectedPoints.Clear();
			_lastProjectedPoints.Add(point1);
			_lastProjectedPoints.Add(point2);
			_lastProjectedPoints.Add(point3);
			_lastProjectedPoints.Add(point4);

			if (_nextGS != null)
			{
				ret = _nextGS.Text(point1, point2, point3, point4, strText, metadata);
			}
			return ret;
		}

		#endregion

		#region Projection

		/// <summary>
		/// Initialises the Projector. This is Quite Important!!!
		/// </summary>
		/// <param name="camera"></param>
		/// <returns></returns>
		private bool Trans_Initialise(Camera camera)
		{
			XYZ nullvec;
			// A change here alters the stored basis and tangents even if a later check returns
			// false.
			nullvec.X = 0;
			nullvec.Y = 0;
			nullvec.Z = 0;

			if (EqualVertex(camera.to, camera.from))
			{
				return false;	// to and from can't be the same.
			}

			if (EqualVertex(camera.up, nullvec))
			{
				return false;	// for some reason this can't be null;
			}

			_basisb.X = camera.to.X - camera.from.X;
			_basisb.Y = camera.to.Y - camera.from.Y;
			_basisb.Z = camera.to.Z - camera.from.Z;
			// The check above keeps to and from more than TOLERANCE apart on some axis, so this
			// length is not zero.
			Normalise(ref _basisb);
			CrossProduct(camera.up, _basisb, out _basisa);

			// If up is parallel to the view, the product is zero and Normalise leaves NaN
			// components. basisa is then reset to world X.
			if(Normalise(ref _basisa) == 0)
			{
				_basisa.X = 1;
				_basisa.Y = 0;
				_basisa.Z = 0;
			}

			if (EqualVertex(_basisa, nullvec)) // again, can't be null
			{
				return false;
			}

			CrossProduct(_basisb, _basisa, out _basisc);

			// These checks run after the basis fields are written, so a false return leaves them
			// changed.
			if (camera.angleh < TOLERANCE || camera.anglev < TOLERANCE)
			{
				return false;	// can't be null.
			}

			_tanthetah = Math.Tan(camera.angleh * DTOR / 2);
			_tanthetav = Math.Tan(camera.anglev * DTOR / 2);

			if (camera.back <= camera.front)
			{
				return false;	// so it can't be null;
			}

			return true;
		}



		/// <summary>
		/// Transforms from Eye (Camera) to Normalised Screen (-1...1). 
		/// This is the important Projection.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="n"></param>
		/// <param name="camera"></param>
		private void Trans_Eye2Norm(XYZ e, out XYZ n, Camera camera)
		{
			n.X = e.X / _tanthetah;
			n.Y = e.Y;	// Y = depth, unchanged (yet).
			n.Z = e.Z / _tanthetav;
		}

		/// <summary>
		/// Transforms a point (3D) to a projection plane (2D) point. 
		/// It means e.g. tranfsorm a world point to a 2D projected point on the plane.
		/// </summary>
		/// <param name="w"></param>
		/// <param name="p"></param>
		/// <param name="screen"></param>
		/// <param name="camera"></param>
		/// <returns></returns>
		public bool Trans_Point(XYZ w, out XY p, Screen screen, Camera camera)
		{
			// Strict comparisons keep a point lying exactly on a bound. The depth eye.Y is dropped
			// from the result; X is length and Y is height.
			p = new XY();

			XYZ eye;
			Trans_World2Eye(w, out eye, camera);

			if (_allowClipping == true
				&& ((_clipAtPlaneFront == true && eye.Y < camera.front)
				|| (_clipAtPlaneBack == true && eye.Y > camera.back)
				|| (_clipAtPlaneStart == true && eye.X < camera.left)
				|| (_clipAtPlaneEnd == true && eye.X > camera.right)))
			{
				return false;
			}
			else
			{
				p.X = eye.X;
				p.Y = eye.Z;
				return true;
			}
		}

		/// <summary>
		/// Clips a normalised line (2D) along the X and Y axes
		/// </summary>
		/// <param name="n1"></param>
		/// <param name="n2"></param>
		/// <returns></returns>
		private static bool Trans_ClipNorm(ref XYZ n1, ref XYZ n2)
		{
			double factor;

			if (n1.X >= 1 && n2.X >= 1)
			{
				return false;
			}

			if (n1.X <= -1 && n2.X <= -1)
			{
				return false;
			}

			if ((n1.X > 1.0 && n2.X < 1.0)
				|| (n1.X < 1.0 && n2.X > 1.0))
			{
				factor = (1.0f - n1.X) / (n2.X - n1.X);
				if (n1.X < 1.0)
				{
					n2.Z = n1.Z + factor * (n2.Z - n1.Z);
					n2.X = 1.0f;
				}
				else
				{
					n1.Z = n1.Z + factor * (n2.Z - n1.Z);
					n1.X = 1.0f;
				}
			}                    

			if ((n1.X < -1.0 && n2.X > -1.0)
				|| (n1.X > -1.0 && n2.X < -1.0))
			{
				factor = (-1.0f - n1.X) / (n2.X - n1.X);
				if (n1.X > -1.0)
				{
					n2.Z = n1.Z + factor * (n2.Z - n1.Z);
					n2.X = -1.0f;
				}
				else
				{
					n1.Z = n1.Z + factor * (n2.Z - n1.Z);
					n1.X = -1.0f;
				}
			}                    

			if (n1.Z >= 1 && n2.Z >= 1)
			{
				return false;
			}

			if (n1.Z <= -1 && n2.Z <= -1)
			{
				return false;
			}

			if ((n1.Z > 1.0 && n2.Z < 1.0)
				|| (n1.Z < 1.0 && n2.Z > 1.0))
			{
				factor = (1.0f - n1.Z) / (n2.Z - n1.Z);
				if (n1.Z < 1.0)
				{
					n2.X = n1.X + factor * (n2.X - n1.X);
					n2.Z = 1.0f;
				}
				else
				{
					n1.X = n1.X + factor * (n2.X - n1.X);
					n1.Z = 1.0f;
				}
			}                    

			if ((n1.Z < -1.0 && n2.Z > -1.0)
				|| (n1.Z > -1.0 && n2.Z < -1.0))
			{
				factor = (-1.0f - n1.Z) / (n2.Z - n1.Z);

				if (n1.Z > -1.0)
				{
					n2.X = n1.X + factor * (n2.X - n1.X);
					n2.Z = -1.0f;
				}
				else
				{
					n1.X = n1.X + factor * (n2.X - n1.X);
					n1.Z = -1.0f;
				}
			}
			return true;
		}

		/// <summary>
		/// Clips an eye-line
		/// </summary>
		/// <param name="e1"></param>
		/// <param name="e2"></param>
		/// <param name="camera"></param>
		/// <returns></returns>
		private bool Trans_ClipEye(ref XYZ e1, ref XYZ e2, Camera camera, ref bool e1Clipped, ref bool e2Clipped)
		{
			// Cuts an eye-space segment to the enabled bounds, depth first, then length. Returns
			// false when the segment lies wholly outside a bound. The flags are only ever set to
			// true here, so callers must start them false.
			double factor;

			if (_clipAtPlaneFront == true)
			{
				// The test is inclusive, so a segment lying exactly on the bound is dropped, while
				// Trans_Point keeps a single point there.
				if (e1.Y <= camera.front && e2.Y <= camera.front)
				{
					return false;
				}
			}

			if (_clipAtPlaneBack == true)
			{
				if (e1.Y >= camera.back && e2.Y >= camera.back)
				{
					return false;
				}
			}

			if (_clipAtPlaneFront == true)
			{
				if ((e1.Y < camera.front && e2.Y > camera.front)
					|| (e1.Y > camera.front && e2.Y < camera.front))
				{
					// The straddle test guarantees e2.Y differs from e1.Y. Example: e1.Y -15, e2.Y
					// 5, front -10 gives factor 0.25, so e1 moves a quarter of the way to e2.
					factor = (camera.front - e1.Y) / (e2.Y - e1.Y);
					if (e1.Y < camera.front)
					{
						e1.X = e1.X + factor * (e2.X - e1.X);
						e1.Z = e1.Z + factor * (e2.Z - e1.Z);
						e1.Y = camera.front;
						e1Clipped = true;
					}
					else
					{
						e2.X = e1.X + factor * (e2.X - e1.X);
						e2.Z = e1.Z + factor * (e2.Z - e1.Z);
						e2.Y = camera.front;
						e2Clipped = true;
					}
				}
			}

			if (_clipAtPlaneBack == true)
			{
				if ((e1.Y < camera.back && e2.Y > camera.back)
					|| (e1.Y > camera.back && e2.Y < camera.back))
				{
					factor = (camera.back - e1.Y) / (e2.Y - e1.Y);
					if (e1.Y < camera.back)
					{
						e2.X = e1.X + factor * (e2.X - e1.X);
						e2.Z = e1.Z + factor * (e2.Z - e1.Z);
						e2.Y = camera.back;
						e2Clipped = true;
					}
					else
					{
						e1.X = e1.X + factor * (e2.X - e1.X);
						e1.Z = e1.Z + factor * (e2.Z - e1.Z);
						e1.Y = camera.back;
						e1Clipped = true;
					}
				}
			}

			// The length bounds are tested after the depth cut, so they see the shortened segment.
			if (_clipAtPlaneStart == true)
			{
				if (e1.X <= camera.left && e2.X <= camera.left)
				{
					return false;
				}
			}

			if (_clipAtPlaneEnd == true)	
			{
				if (e1.X >= camera.right && e2.X >= camera.right)
				{
					return false;
				}
			}

			if (_clipAtPlaneStart == true)
			{
				if ((e1.X < camera.left && e2.X > camera.left)
					|| (e1.X > camera.left && e2.X < camera.left))
				{
					// Y is interpolated too, so the end stays on the segment already cut in depth.
					factor = (camera.left - e1.X) / (e2.X - e1.X);
					if (e1.X < camera.left)
					{
						e1.X = camera.left;
						e1.Z = e1.Z + factor * (e2.Z - e1.Z);
						e1.Y = e1.Y + factor * (e2.Y - e1.Y);
						e1Clipped = true;
					}
					else
					{
						e2.X = camera.left;
						e2.Z = e1.Z + factor * (e2.Z - e1.Z);
						e2.Y = e1.Y + factor * (e2.Y - e1.Y);
						e2Clipped = true;
					}
				}
			}

			if (_clipAtPlaneEnd == true)
			{
				if ((e1.X < camera.right && e2.X > camera.right)
					|| (e1.X > camera.right && e2.X < camera.right))
				{
					factor = (camera.right - e1.X) / (e2.X - e1.X);
					if (e1.X < camera.right)
					{
						e2.X = camera.right;
						e2.Z = e1.Z + factor * (e2.Z - e1.Z);
						e2.Y = e1.Y + factor * (e2.Y - e1.Y);
						e2Clipped = true;
					}
					else
					{
						e1.X = camera.right;
						e1.Z = e1.Z + factor * (e2.Z - e1.Z);
						e1.Y = e1.Y + factor * (e2.Y - e1.Y);
						e1Clipped = true;
					}
				}
			}
			return true;
		}

		private double GetLength(double xDiff, double yDiff, double zDiff)
		{
			return Math.Sqrt(xDiff * xDiff + yDiff * yDiff + zDiff * zDiff);
		}

		private double GetLength(XYZ p1, XYZ p2)
		{
			double xdiff = p2.X - p1.X;
			double ydiff = p2.Y - p1.Y;
			double zdiff = p2.Z - p1.Z;

			return Math.Sqrt(xdiff * xdiff + ydiff * ydiff + zdiff * zdiff);
		}

		/// <summary>
		/// Clips a world line.
		/// </summary>
		/// <param name="w1"></param>
		/// <param name="w2"></param>
		/// <returns></returns>
		public bool ClipLine(ref XYZ w1, ref XYZ w2, out bool w1Clipped, out bool w2Clipped)
		{
			// Unlike Trans_Line, this ignores AllowClipping; only the per-side flags decide. Only
			// clipped ends are converted back, so unclipped ends keep their exact input values. On
			// false, w1 and w2 are unchanged.
			w1Clipped = false;
			w2Clipped = false;
			XYZ p1, p2;
			Trans_World2Eye(w1, out p1, _camera);
			Trans_World2Eye(w2, out p2, _camera);

			if (Trans_ClipEye(ref p1, ref p2, _camera, ref w1Clipped, ref w2Clipped) == true)
			{
				if (w1Clipped == true)
				{
					Trans_Eye2World(p1, out w1, _camera);
				}
				if (w2Clipped == true)
				{
					Trans_Eye2World(p2, out w2, _camera);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// "Main" transformation module for 3D to 2D point-based projection.
		/// </summary>
		/// <param name="w1"></param>
		/// <param name="w2"></param>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <param name="screen"></param>
		/// <param name="camera"></param>
		/// <returns></returns>
		public bool Trans_Line(XYZ w1, XYZ w2, out XY p1, out XY p2, Screen screen, Camera camera, ref bool w1Clipped, ref bool w2Clipped)
		{
			p1 = new XY();
			p2 = new XY();

			XYZ eye1, eye2;
			Trans_World2Eye(w1, out eye1, camera);
			Trans_World2Eye(w2, out eye2, camera);

			// With clipping off, Trans_ClipEye is skipped, the flags stay untouched, and the line
			// is always accepted.
			if (_allowClipping == false || Trans_ClipEye(ref eye1, ref eye2, camera, ref w1Clipped, ref w2Clipped))
			{
				p1.X = eye1.X;
				p1.Y = eye1.Z;
				p2.X = eye2.X;
				p2.Y = eye2.Z;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Transforms Normalised to Screen. This function does only calculate a realtive Screen-Point.
		/// </summary>
		/// <param name="norm"></param>
		/// <param name="projected"></param>
		/// <param name="screen"></param>
		private static void Trans_Norm2Screen(XYZ norm, ref XY projected, Screen screen)
		{
			projected.X = (screen.center.X - ((screen.size.Width * (norm.X)) / 2));
			projected.Y = (screen.center.Y - ((screen.size.Height * (norm.Y)) / 2));
		}

		/// <summary>
		/// Transforms a world point to an Eye (Camera) projection
		/// </summary>
		/// <param name="w"></param>
		/// <param name="e"></param>
		/// <param name="camera"></param>
		public void Trans_World2Eye(XYZ w, out XYZ e, Camera camera)
		{
			// w is a copy, so the caller's point is not moved.
			w.X = w.X - camera.from.X;
			w.Y = w.Y - camera.from.Y;
			w.Z = w.Z - camera.from.Z;

			e.X = w.X * _basisa.X + w.Y * _basisa.Y + w.Z * _basisa.Z;
			e.Y = w.X * _basisb.X + w.Y * _basisb.Y + w.Z * _basisb.Z;
			e.Z = w.X * _basisc.X + w.Y * _basisc.Y + w.Z * _basisc.Z;
		}

		/// <summary>
		/// Transforms an Eye (Camera) projection to world (view) point.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="w"></param>
		/// <param name="camera"></param>
		public void Trans_Eye2World(XYZ e, out XYZ w, Camera camera)
		{
			// This undoes Trans_World2Eye as long as the three basis vectors are orthonormal.
			w.X = e.X * _basisa.X + e.Y * _basisb.X + e.Z * _basisc.X;
			w.X = w.X + camera.from.X;

			w.Y = e.X * _basisa.Y + e.Y * _basisb.Y + e.Z * _basisc.Y;
			w.Y = w.Y + camera.from.Y;

			w.Z = e.X * _basisa.Z + e.Y * _basisb.Z + e.Z * _basisc.Z;
			w.Z = w.Z + camera.from.Z;
		}
		#endregion

		#region Auxiliary

		/// <summary>
		/// Normalizes a vector
		/// returns the length
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		private static double Normalise(ref XYZ v)
		{
			// A zero-length vector yields NaN components and a return of 0. Callers must test the
			// return before using v.
			double length = (double)(Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z));

			v.X = v.X / length;
			v.Y = v.Y / length;
			v.Z = v.Z / length;
			return length;
		}

		/// <summary>
		/// Trans_Initialise builds the eye basis from this product: basisa = up x view and basisc =
		/// view x basisa. With up (0,0,1) and view (cos t, sin t, 0), it gives basisa (-sin t, cos
		/// t, 0) and basisc (0,0,1).
		/// </summary>
		private static void CrossProduct(XYZ p1, XYZ p2, out XYZ p3)
		{
			p3.X = p1.Y * p2.Z - p1.Z * p2.Y;
			p3.Y = p1.Z * p2.X - p1.X * p2.Z;
			p3.Z = p1.X * p2.Y - p1.Y * p2.X;
		}

		private static bool EqualVertex(XYZ p1, XYZ p2)
		{
			// The tolerance applies per axis, a box rather than a sphere: (0,0,0) and
			// (0.0009,0.0009,0.0009) count as equal.
			if (Math.Abs(p1.X - p2.X) > TOLERANCE)
			{
				return false;
			}
			if (Math.Abs(p1.Y - p2.Y) > TOLERANCE)
			{
				return false;
			}
			if (Math.Abs(p1.Z - p2.Z) > TOLERANCE)
			{
				return false;
			}
			return true;
		}
		#endregion
	}
}
