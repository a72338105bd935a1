using System;
using System.Collections;
using System.Drawing;

namespace Galrono.GraphicsStream
{
	/// <summary>
	/// One stage of a graphics stream chain: style state and drawing calls, handed on to Next.
	/// </summary>
	public interface IGraphicsStream
	{
		/// <summary>
		/// Calls are handed on along this chain; GSClip and GSXamlOutput pass each shape to the
		/// base after handling it.
		/// </summary>
		IGraphicsStream Next { get; set; }
		bool SupressFinish { get; set; }
		/// <summary>
		/// Style is read when a shape is drawn, e.g. GSXamlOutput reads PenColor in Line, so set it
		/// before the call.
		/// </summary>
		Color PenColor { get; set; }
		float PenWidth { get; set; }
		int PenPattern { get; set; }
		int SymbolID { get; set; }
		float SymbolSize { get; set; }
		Color SymbolColor { get; set; }
		bool SymbolUseFont { get; set; }
		Color FillForegroundColor { get; set; }
		Color FillBackgroundColor { get; set; }
		int FillPattern { get; set; }
		Color FontForegroundColor { get; set; }
		Color FontBackgroundColor { get; set; }
		float FontPointSize { get; set; }
		string FontFamily { get; set; }
		/// <summary>
		/// GSXamlOutput writes this negated as a RotateTransform angle.
		/// </summary>
		float FontAngle { get; set; }

		bool NewField(string name, Type type, int size);
		/// <summary>
		/// Start and Finish bracket a run of drawing calls; GSXamlOutput writes its file in Finish.
		/// </summary>
		bool Start();
		bool Finish();
		/// <summary>
		/// Drawing calls answer whether the shape went on; GSClip answers false for a shape it
		/// drops. Metadata is passed along unchanged.
		/// </summary>
		bool Point(IGSPoint point, ArrayList metadata);
		bool Point(float x1, float y1, ArrayList metadata);
		bool Point(double x1, double y1, ArrayList metadata);
		bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata);
		bool Line(float x1, float y1, float x2, float y2, ArrayList metadata);
		bool Line(double x1, double y1, double x2, double y2, ArrayList metadata);
		bool Polyline(IGSPoint[] points, ArrayList metadata);
		bool Polygon(IGSPoint[] points, ArrayList metadata);
		bool Point3D(IGSPoint3D point, ArrayList metadata);
		bool Point3D(float x1, float y1, float z1, ArrayList metadata);
		bool Point3D(double x1, double y1, double z1, ArrayList metadata);
		bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata);
		bool Line3D(float x1, float y1, float z1, float x2, float y2, float z2, ArrayList metadata);
		bool Line3D(double x1, double y1, double z1, double x2, double y2, double z2, ArrayList metadata);
		bool Polyline3D(IGSPoint3D[] points, ArrayList metadata);
		bool Polygon3D(IGSPoint3D[] points, ArrayList metadata);
		bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata);
		bool Text(float x1, float y1, float x2, float y2, string strText, ArrayList metadata);
		bool Text(double x1, double y1, double x2, double y2, string strText, ArrayList metadata);
		bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, string strText, ArrayList metadata);
		bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata);
		bool Text3D(float x1, float y1, float z1, float x2, float y2, float z2, string strText, ArrayList metadata);
		bool Text3D(double x1, double y1, double z1, double x2, double y2, double z2, string strText, ArrayList metadata);
		bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4, string strText, ArrayList metadata);
		bool Image(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, Bitmap bitmap, ArrayList metadata);
	}
}
