/*
 * A link in a singly linked chain of graphics streams, which passes every drawing call and field
 * declaration to the next link. Each style setter stores its value locally and then copies it to
 * the successor, so links attached at the time of the set share the same style. A link with no
 * successor does nothing and reports false. The static helpers build and rewire chains. The
 * coordinate overloads wrap their numbers in GSPoint or GSPoint3D and call the virtual
 * interface-point overload, so a subclass that overrides that one overload sees every form.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Galrono.GraphicsStream
{
	public class GraphicsStream : IGraphicsStream
	{
		/// <summary>
		/// Successor link; null marks the end of the chain, where forwarded calls return false.
		/// </summary>
		protected IGraphicsStream _nextGS;
		/// <summary>
		/// Starting style values, reported by the getters until set; none are pushed downstream
		/// until a setter runs.
		/// </summary>
		protected Color _penColor = Color.Black;
		protected float _penWidth = 1.0f;
		protected int _penPattern =2;
		protected int _nSymbolID = 32;
		protected float _symbolSize = 8.0f;
		protected Color _symbolColor = Color.Black;
		/// <summary>
		/// When true, Finish stops at this link and returns false, so no link below it receives
		/// Finish either.
		/// </summary>
		protected bool _supressFinish;
		protected Color _fillForeground = Color.Black;
		protected Color _fillBackground = Color.White;
		protected int _fillPattern =1;
		protected string _fontFamily = "Arial";
		protected float _fontPointSize = 10.0f;
		protected Color _fontForeColor = Color.Black;
		protected Color _fontBackColor = Color.White;
		protected bool _symbolUseFont;
		protected float _fontAngle;
		
		/// <summary>
		/// Plain reassignment with no style copy: a newly attached successor keeps its own style
		/// values until the next setter call on this link.
		/// </summary>
		public virtual IGraphicsStream Next
		{
			get
			{
				return _nextGS;
			}
			set
			{
				_nextGS = value;
			}
		}
		public virtual bool SupressFinish
		{
			set
			{
				_supressFinish = value;
			}
			get
			{
				return _supressFinish;
			}
		}
		public virtual Color PenColor
		{
			set
			{
				_penColor = value;
				// If the successor is also a GraphicsStream, its setter forwards again, so one
				// assignment on the head walks the value down to the tail.
				if (_nextGS != null)
				{
					_nextGS.PenColor = _penColor;
				}
			}
			get
			{
				// Returns this link's copy, which can differ from lower links if one of them was
				// set directly.
				return _penColor;
			}
		}
		public virtual float PenWidth
		{
			set
			{
				_penWidth = value;
				if (_nextGS != null)
				{
					_nextGS.PenWidth = _penWidth;
				}
			}
			get
			{
				return _penWidth;
			}
		}
		public virtual int PenPattern
		{
			set
			{
				_penPattern = value;
				if (_nextGS != null)
				{
					_nextGS.PenPattern = _penPattern;
				}
			}
			get
			{
				return _penPattern;
			}
		}
		public virtual int SymbolID
		{
			set
			{
				_nSymbolID = value;
				if (_nextGS != null)
				{
					_nextGS.SymbolID = _nSymbolID;
				}
			}
			get
			{
				return _nSymbolID;
			}
		}
		public virtual float SymbolSize
		{
			set
			{
				_symbolSize = value;
				if (_nextGS != null)
				{
					_nextGS.SymbolSize = _symbolSize;
				}
			}
			get
			{
				return _symbolSize;
			}
		}
		public virtual Color SymbolColor
		{
			set
			{
				_symbolColor = value;
				if (_nextGS != null)
				{
					_nextGS.SymbolColor = _symbolColor;
				}
			}
			get
			{
				return _symbolColor;
			}
		}

		public virtual bool SymbolUseFont
		{
			set
			{
				_symbolUseFont = value;
				if (_nextGS != null)
				{
					_nextGS.SymbolUseFont = _symbolUseFont;
				}
			}
			get
			{
				return _symbolUseFont;
			}
		}

		public virtual Color FillForegroundColor
		{
			set
			{
				_fillForeground = value;
				if (_nextGS != null)
				{
					_nextGS.FillForegroundColor = _fillForeground;
				}
			}
			get
			{
				return _fillForeground;
			}
		}
		public virtual Color FillBackgroundColor
		{
			set
			{
				_fillBackground = value;
				if (_nextGS != null)
				{
					_nextGS.FillBackgroundColor = _fillBackground;
				}
			}
			get
			{
				return _fillBackground;
			}
		}
		public virtual int FillPattern
		{
			set
			{
				_fillPattern = value;
				if (_nextGS != null)
				{
					_nextGS.FillPattern = _fillPattern;
				}
			}
			get
			{
				return _fillPattern;
			}
		}

		public virtual Color FontForegroundColor
		{
			set
			{
				_fontForeColor = value;
				if (_nextGS != null)
				{
					_nextGS.FontForegroundColor = _fontForeColor;
				}
			}
			get
			{
				return _fontForeColor;
			}
		}
		public virtual Color FontBackgroundColor
		{
			set
			{
				_fontBackColor = value;
				if (_nextGS != null)
				{
					_nextGS.FontBackgroundColor = _fontBackColor;
				}
			}
			get
			{
				return _fontBackColor;
			}
		}

		public virtual float FontPointSize
		{
			set
			{
				_fontPointSize = value;
				if (_nextGS != null)
				{
					_nextGS.FontPointSize = _fontPointSize;
				}
			}
			get
			{
				return _fontPointSize;
			}
		}
		public virtual string FontFamily
		{
			set
			{
				// A null family is stored and forwarded as is.
				_fontFamily = value;
				if (_nextGS != null)
				{
					_nextGS.FontFamily = _fontFamily;
				}
			}
			get
			{
				return _fontFamily;
			}
		}
		public virtual float FontAngle
		{
			set
			{
				_fontAngle = value;
				if (_nextGS != null)
				{
					_nextGS.FontAngle = _fontAngle;
				}
			}
			get
			{
				return _fontAngle;
			}
		}
		/// <summary>
		/// Passing null makes this link the end of the chain.
		/// </summary>
		public GraphicsStream(IGraphicsStream nextExporter)
		{
			_nextGS = nextExporter;
		}
		/// <summary>
		/// Splices newGS directly after gsBefore and returns gsBefore; with A→B, InsertAfter(A, N)
		/// gives A→N→B, and any successor N already had is discarded.
		/// </summary>
		public static IGraphicsStream InsertAfter(IGraphicsStream gsBefore, IGraphicsStream newGS)
		{
			newGS.Next = gsBefore.Next;
			gsBefore.Next = newGS;
			return gsBefore;
		}
		/// <summary>
		/// Walks to the tail of gsBefore's chain and hangs newGS there with its own successors
		/// intact; with A→B and N→M the result is A→B→N→M, returned as A.
		/// </summary>
		public static IGraphicsStream AppendAfter(IGraphicsStream gsBefore, IGraphicsStream newGS)
		{
			IGraphicsStream gs = gsBefore;
			while (gs.Next != null)
			{
				gs = gs.Next;
			}
			gs.Next = newGS;
			return gsBefore;
		}
		/// <summary>
		/// Replaces the successor outright, so everything that followed gsBefore is detached from
		/// it.
		/// </summary>
		public static IGraphicsStream SetNext(IGraphicsStream gsBefore, IGraphicsStream nextGS)
		{
			gsBefore.Next = nextGS;
			return gsBefore;
		}
		/// <summary>
		/// Links the arguments in order and returns the first; (A, B, C) gives A→B→C with C's
		/// successor cleared, a single stream just has its successor cleared, and an empty array
		/// throws on the last-index access.
		/// </summary>
		public static IGraphicsStream ConstructStream(params IGraphicsStream[] gsArray)
		{
			for (int n = 0; n < gsArray.Length-1; n++)
			{
				gsArray[n].Next =gsArray[n+1];
			}
			gsArray[gsArray.Length-1].Next = null;
			return gsArray[0];
		}
		/// <summary>
		/// The result is whatever the successor returns, or false when there is none.
		/// </summary>
		public virtual bool NewField(string name, Type type, int size)
		{
			System.Boolean result = false;
			
			if (_nextGS != null)
			{
				result = _nextGS.NewField(name, type, size);
			}
			
			return result;
		}
		/// <summary>
		/// Not affected by SupressFinish; Start passes down whenever a successor exists.
		/// </summary>
		public virtual bool Start()
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Start();
			}
			return bSuccess;
		}
		public virtual bool Finish()
		{
			// Checked before forwarding, so a suppressed link returns false even when its
			// successor would have succeeded.
			if (_supressFinish == true)
			{
				return false;
			}
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Finish();
			}
			return bSuccess;
		}
		/// <summary>
		/// Forwards the same point and metadata objects, so any link can see changes another link
		/// makes to them.
		/// </summary>
		public virtual bool Point(IGSPoint point, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Point(point, metadata);
			}
			return bSuccess;
		}
		/// <summary>
		/// Builds a GSPoint and goes through the virtual IGSPoint overload, so overriding that
		/// overload alone also catches float and double calls.
		/// </summary>
		public virtual bool Point(float x1, float y1, ArrayList metadata)
		{
			return Point(new GSPoint(x1, y1), metadata);
		}
		public virtual bool Point(double x1, double y1, ArrayList metadata)
		{
			return Point(new GSPoint(x1, y1), metadata);
		}
		/// <summary>
		/// Same forwarding rule as Point: false when there is no successor.
		/// </summary>
		public virtual bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Line(point1, point2, metadata);
			}
			return bSuccess;
		}
		public virtual bool Line(float x1, float y1, float x2, float y2, ArrayList metadata)
		{
			// Both endpoints are wrapped in GSPoint, with float values widened to double.
			return Line(new GSPoint(x1, y1), new GSPoint(x2, y2), metadata);
		}
		public virtual bool Line(double x1, double y1, double x2, double y2, ArrayList metadata)
		{
			return Line(new GSPoint(x1, y1), new GSPoint(x2, y2), metadata);
		}
		/// <summary>
		/// The array itself is passed down, so every link works on the caller's points.
		/// </summary>
		public virtual bool Polyline(IGSPoint[] points, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Polyline(points, metadata);
			}
			return bSuccess;
		}

		/// <summary>
		/// GSExtensions arrives here when the stream it is given is a GraphicsStream.
		/// </summary>
		public virtual bool Polygon(IGSPoint[] points, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Polygon(points, metadata);
			}
			return bSuccess;
		}



		/// <summary>
		/// The 3D calls mirror the 2D ones, with GSPoint3D built by the coordinate overloads.
		/// </summary>
		public virtual bool Point3D(IGSPoint3D point, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Point3D(point, metadata);
			}
			return bSuccess;
		}
		public virtual bool Point3D(float x1, float y1, float z1, ArrayList metadata)
		{
			return Point3D(new GSPoint3D(x1, y1, z1), metadata);
		}
		public virtual bool Point3D(double x1, double y1, double z1, ArrayList metadata)
		{
			return Point3D(new GSPoint3D(x1, y1, z1), metadata);
		}
		public virtual bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Line3D(point1, point2, metadata);
			}
			return bSuccess;
		}
		public virtual bool Line3D(float x1, float y1, float z1, float x2, float y2, float z2, ArrayList metadata)
		{
			return Line3D(new GSPoint3D(x1, y1, z1), new GSPoint3D(x2, y2, z2), metadata);
		}
		public virtual bool Line3D(double x1, double y1, double z1, double x2, double y2, double z2, ArrayList metadata)
		{
			return Line3D(new GSPoint3D(x1, y1, z1), new GSPoint3D(x2, y2, z2), metadata);
		}
		public virtual bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Polyline3D(points, metadata);
			}
			return bSuccess;
		}

		public virtual bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Polygon3D(points, metadata);
			}
			return bSuccess;
		}

		/// <summary>
		/// Two-point text form; the string is forwarded unchanged with the points.
		/// </summary>
		public virtual bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Text(point1, point2, strText, metadata);
			}
			return bSuccess;
		}
		public virtual bool Text(float x1, float y1, float x2, float y2, string strText, ArrayList metadata)
		{
			return Text(new GSPoint(x1, y1), new GSPoint(x2, y2), strText, metadata);
		}
		public virtual bool Text(double x1, double y1, double x2, double y2, string strText, ArrayList metadata)
		{
			return Text(new GSPoint(x1, y1), new GSPoint(x2, y2), strText, metadata);
		}
		/// <summary>
		/// The four-point text form has no coordinate overloads, so callers supply IGSPoint values
		/// directly.
		/// </summary>
		public virtual bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, string strText, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Text(point1, point2, point3, point4, strText, metadata);
			}
			return bSuccess;
		}

		/// <summary>
		/// 3D text forwards like its 2D counterpart, including the four-point form below.
		/// </summary>
		public virtual bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Text3D(point1, point2, strText, metadata);
			}
			return bSuccess;
		}
		public virtual bool Text3D(float x1, float y1, float z1, float x2, float y2, float z2, string strText, ArrayList metadata)
		{
			return Text3D(new GSPoint3D(x1, y1, z1), new GSPoint3D(x2, y2, z2), strText, metadata);
		}
		public virtual bool Text3D(double x1, double y1, double z1, double x2, double y2, double z2, string strText, ArrayList metadata)
		{
			return Text3D(new GSPoint3D(x1, y1, z1), new GSPoint3D(x2, y2, z2), strText, metadata);
		}
		public virtual bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4, string strText, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Text3D(point1, point2, point3, point4, strText, metadata);
			}
			return bSuccess;
		}
		/// <summary>
		/// The bitmap reference goes down the chain with the four corner points; nothing here
		/// copies or disposes it.
		/// </summary>
		public virtual bool Image(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, Bitmap bitmap, ArrayList metadata)
		{
			bool bSuccess = false;
			if (_nextGS != null)
			{
				bSuccess = _nextGS.Image(point1, point2, point3, point4, bitmap, metadata);
			}
			return bSuccess;
		}

	}
}
