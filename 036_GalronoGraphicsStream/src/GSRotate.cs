/*
 * Rotates drawing coordinates about the origin by an angle in degrees, then passes each primitive
 * on to the next stream. Each point's X and Y are overwritten in place before forwarding, so the
 * caller's point objects hold the rotated values afterwards. The 3D methods reuse the 2D ones, so
 * Z is left untouched and the next stream receives 2D calls.
 */
using System;
using System.Collections;
using System.Drawing;
namespace Galrono.GraphicsStream
{
  public class GSRotate:GraphicsStream
  {
    private double _dAngle;
    /// <summary>
    /// Radian value of the angle, cached by the Angle setter. It is 0 until Angle is set, which
    /// makes the rotation an identity.
    /// </summary>
    private double _dAngleRad;

    public double Angle
    {
      get { return _dAngle; }
      set
      {
        _dAngle = value;
        // Example: Angle = 90 gives π/180 · 90 = π/2.
        _dAngleRad = Math.PI / 180 * _dAngle;
      }
    }

    public GSRotate(GraphicsStream nextExporter):base(nextExporter)
    {}
    private void Rotate(double x, double y, out double newX, out double newY)
    {
      newX = Math.Cos(_dAngleRad) * x - Math.Sin(_dAngleRad) * y;
      newY = Math.Cos(_dAngleRad) * y + Math.Sin(_dAngleRad) * x;
    }
    /// <summary>
    /// Reads both coordinates before writing either, because the new Y needs the old X; writing X
    /// first would corrupt Y. With Angle 90, (1, 0) becomes (0, 1), which is a counterclockwise
    /// turn when Y points up.
    /// </summary>
    private void Rotate(IGSPoint point)
    {
      double tNewX;
      double tNewY;
      double tX;
      double tY;
      tX = point.X;
      tY = point.Y;

      tNewX = Math.Cos(_dAngleRad) * tX - Math.Sin(_dAngleRad) * tY;
      tNewY = Math.Cos(_dAngleRad) * tY + Math.Sin(_dAngleRad) * tX;

      point.X = tNewX;
      point.Y = tNewY;
    }
    #region Abstract methods
    public override bool Point(IGSPoint point, ArrayList metadata)
    {
      bool ret = false;

      Rotate(point);

      if (_nextGS != null)
        ret = _nextGS.Point(point, metadata);

      return ret;
    }
    public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
    {
      bool ret = false;

      Rotate(point1);
      Rotate(point2);

      if (_nextGS != null)
        ret = _nextGS.Line(point1, point2, metadata);

      return ret;
    }
    public override bool Polyline(IGSPoint[] points, ArrayList metadata)
    {
      bool ret = false;

      for(int i=0;i<points.Length;i++)
        Rotate(points[i]);

      if (_nextGS != null)
        ret = _nextGS.Polyline(points, metadata);

      return ret;
    }
    public override bool Polygon(IGSPoint[] points, ArrayList metadata)
    {
      bool ret = false;

      for(int i=0;i<points.Length;i++)
        Rotate(points[i]);

      if (_nextGS != null)
        ret = _nextGS.Polygon(points, metadata);
      return ret;
    }
    /// <summary>
    /// The 3D calls are delivered through the 2D overloads, so the next stream receives Point,
    /// Line, Polyline or Polygon rather than the 3D variant.
    /// </summary>
    public override bool Point3D(IGSPoint3D point, ArrayList metadata)
    {
      return Point(point, metadata);
    }
    public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
    {
      return Line(point1, point2, metadata);
    }
    public override bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
    {
      return Polyline(points, metadata);
    }
    public override bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
    {
      return Polygon(points, metadata);
    }
    public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
    {
      bool ret = false;

      Rotate(point1);
      Rotate(point2);

      if (_nextGS != null)
        ret = _nextGS.Text(point1, point2, strText, metadata);

      return ret;
    }
    /// <summary>
    /// Forwarded as 2D text, so the next stream's Text is called, not Text3D, and the Z values are
    /// not used.
    /// </summary>
    public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata)
    {
      return Text(point1, point2, strText, metadata);
    }
    public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4,
      string strText, ArrayList metadata)
    {
      return Text(point1, point2, point3, point4, strText, metadata);
    }
    public override bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4,
      string strText, ArrayList metadata)
    {
      bool ret = false;
      Rotate(point1);
      Rotate(point2);
      Rotate(point3);
      Rotate(point4);

      if (_nextGS != null)
        ret = _nextGS.Text(point1, point2, point3, point4, strText, metadata);
      return ret;
    }
    /// <summary>
    /// Only the four corner points are rotated; the bitmap itself is passed on unchanged.
    /// </summary>
    public override bool Image(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, 
      Bitmap bitmap, ArrayList metadata)
    {
      bool ret = false;
      Rotate(point1);
      Rotate(point2);
      Rotate(point3);
      Rotate(point4);

      if (_nextGS != null)
        ret = _nextGS.Image(point1, point2, point3, point4, bitmap, metadata);
      return ret;
    }
    #endregion
  }
}
