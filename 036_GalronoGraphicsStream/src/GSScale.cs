/*
 * Multiplies drawing coordinates by separate X, Y and Z factors and passes each primitive on to
 * the next stream. 2D primitives have X and Y scaled; 3D primitives also have Z scaled and go on
 * through the 3D methods. Points are changed in place, so a point sent through twice is scaled
 * twice. Symbol and font sizes can also be scaled by the mean of the X and Y factors, at the
 * moment the size is assigned.
 */
using System.Collections;
using System.Drawing;
namespace Galrono.GraphicsStream
{
  public class GSScale:GraphicsStream
  {
    /// <summary>
    /// All three factors default to 1, so a new instance leaves coordinates unchanged until ScaleX,
    /// ScaleY or ScaleZ is set.
    /// </summary>
    private double _dXScale=1;
    private double _dYScale=1;
    private double _dZScale=1;
    /// <summary>
    /// Symbol sizes pass through unscaled by default, while font sizes are scaled by default.
    /// </summary>
    private bool _scaleSymbols=false;
    private bool _scaleFonts=true;

    /// <summary>
    /// Scaling happens once, when the size is assigned, using the factors in effect at that moment;
    /// changing ScaleX or ScaleY later does not adjust a stored size. The getter returns the
    /// already scaled value, so assigning it back scales it again.
    /// </summary>
    public override float SymbolSize{
      get{return base.SymbolSize;}
      set{
        if(_scaleSymbols)
        {
          // Uses the mean of the X and Y factors and ignores ScaleZ. Example: with ScaleX 2 and
          // ScaleY 4, a size of 10 becomes 10 · 3 = 30.
          double d = value*((_dXScale + _dYScale)/2);
          base.SymbolSize=(float)d;
        }
        else
          base.SymbolSize=value;
      }
    }
    public override float FontPointSize{
      get{return base.FontPointSize;}
      set{
        if(_scaleFonts)
        {
          // Uses the same averaging as SymbolSize, so with ScaleX 2 and ScaleY 4 a 12-point font
          // becomes 36.
          double d = value*((_dXScale + _dYScale)/2);
          base.FontPointSize=(float)d;
        }
        else
          base.FontPointSize=value;
      }
    }

    public bool ScaleSymbols
    {
      get { return _scaleSymbols; }
      set { _scaleSymbols = value; }
    }

    public bool ScaleFonts
    {
      get { return _scaleFonts; }
      set { _scaleFonts = value; }
    }

    /// <summary>
    /// Setting a factor affects only coordinates drawn afterwards and sizes assigned afterwards.
    /// </summary>
    public double ScaleX
    {
      get { return _dXScale; }
      set 
      { 
        _dXScale = value;
      }
    }
    public double ScaleY
    {
      get {return _dYScale; }
      set { _dYScale = value; }
    }
    public double ScaleZ
    {
      get { return _dZScale; }
      set { _dZScale = value; }
    }

    public GSScale(GraphicsStream nextExporter):base(nextExporter)
    { }
    #region Abstract methods
    /// <summary>
    /// A factor of 0 collapses every point onto the other axis, and a negative factor mirrors the
    /// coordinate.
    /// </summary>
    public override bool Point(IGSPoint point, ArrayList metadata)
    {
      bool ret = false;
      point.X *= _dXScale;
      point.Y *= _dYScale;

      if (_nextGS != null)
        ret = _nextGS.Point(point, metadata);

      return ret;
    }
    public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
    {
      bool ret = false;

      point1.X *= _dXScale;
      point1.Y *= _dYScale;
      point2.X *= _dXScale;
      point2.Y *= _dYScale;

      if (_nextGS != null)
        ret = _nextGS.Line(point1, point2, metadata);
      
      return ret;
    }
    public override bool Polyline(IGSPoint[] points, ArrayList metadata)
    {
      bool ret = false;

      for (int i = 0; i < points.Length; i++)
      {
        points[i].X *= _dXScale;
        points[i].Y *= _dYScale;
      }

      if (_nextGS != null)
        ret = _nextGS.Polyline(points, metadata);

      return ret;
    }
    public override bool Polygon(IGSPoint[] points, ArrayList metadata)
    {
      bool ret = false;

      for (int i = 0; i < points.Length; i++)
      {
        points[i].X *= _dXScale;
        points[i].Y *= _dYScale;
      }

      if (_nextGS != null)
        ret = _nextGS.Polygon(points, metadata);

      return ret;
    }
    /// <summary>
    /// 3D points also have Z multiplied by ScaleZ and are forwarded to the next stream's 3D method,
    /// so depth is kept.
    /// </summary>
    public override bool Point3D(IGSPoint3D point, ArrayList metadata)
    {
      bool ret = false;
      point.X *= _dXScale;
      point.Y *= _dYScale;
      point.Z *= _dZScale;

      if (_nextGS != null)
        ret = _nextGS.Point3D(point, metadata);

      return ret;
    }
    public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
    {
      bool ret = false;

      point1.X *= _dXScale;
      point1.Y *= _dYScale;
      point1.Z *= _dZScale;
      point2.X *= _dXScale;
      point2.Y *= _dYScale;
      point2.Z *= _dZScale;

      if (_nextGS != null)
        ret = _nextGS.Line3D(point1, point2, metadata);

      return ret;
    }
    public override bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
    {
      bool ret = false;

      for (int i = 0; i < points.Length; i++)
      {
        points[i].X *= _dXScale;
        points[i].Y *= _dYScale;
        points[i].Z *= _dZScale;
      }

      if (_nextGS != null)
        ret = _nextGS.Polyline3D(points, metadata);

      return ret;
    }
    public override bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
    {
      bool ret = false;

      for (int i = 0; i < points.Length; i++)
      {
        points[i].X *= _dXScale;
        points[i].Y *= _dYScale;
        points[i].Z *= _dZScale;
      }

      if (_nextGS != null)
        ret = _nextGS.Polygon3D(points, metadata);

      return ret;
    }
    /// <summary>
    /// Both anchor points of the text are scaled. The font size is not changed here; it depends on
    /// the FontPointSize setter instead.
    /// </summary>
    public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
    {
      bool ret = false;

      point1.X *= _dXScale;
      point1.Y *= _dYScale;
      point2.X *= _dXScale;
      point2.Y *= _dYScale;

      if (_nextGS != null)
        ret = _nextGS.Text(point1, point2, strText, metadata);

      return ret;
    }
    public override bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4,
      string strText, ArrayList metadata)
    {
      bool ret = false;
      point1.X *= _dXScale;
      point1.Y *= _dYScale;
      point2.X *= _dXScale;
      point2.Y *= _dYScale;
      point3.X *= _dXScale;
      point3.Y *= _dYScale;
      point4.X *= _dXScale;
      point4.Y *= _dYScale;

      if (_nextGS != null)
        ret = _nextGS.Text(point1, point2, point3, point4, strText, metadata);
      return ret;
    }
    public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata)
    {
      bool ret = false;

      point1.X *= _dXScale;
      point1.Y *= _dYScale;
      point1.Z *= _dZScale;
      point2.X *= _dXScale;
      point2.Y *= _dYScale;
      point2.Z *= _dZScale;

      if (_nextGS != null)
        ret = _nextGS.Text3D(point1, point2, strText, metadata);
      return ret;
    }
    public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4,
      string strText, ArrayList metadata)
    {
      bool ret = false;

      point1.X *= _dXScale;
      point1.Y *= _dYScale;
      point1.Z *= _dZScale;
      point2.X *= _dXScale;
      point2.Y *= _dYScale;
      point2.Z *= _dZScale;
      point3.X *= _dXScale;
      point3.Y *= _dYScale;
      point3.Z *= _dZScale;
      point4.X *= _dXScale;
      point4.Y *= _dYScale;
      point4.Z *= _dZScale;

      if (_nextGS != null)
        ret = _nextGS.Text3D(point1, point2, point3, point4, strText, metadata);

      return ret;
    }
    /// <summary>
    /// Only the four corner positions are scaled; the bitmap pixels are passed on unchanged.
    /// </summary>
    public override bool Image(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4, 
      Bitmap bitmap, ArrayList metadata)
    {
      bool ret = false;

      point1.X *= _dXScale;
      point1.Y *= _dYScale;
      point2.X *= _dXScale;
      point2.Y *= _dYScale;
      point3.X *= _dXScale;
      point3.Y *= _dYScale;
      point4.X *= _dXScale;
      point4.Y *= _dYScale;
      if (_nextGS != null)
        ret = _nextGS.Image(point1, point2, point3, point4, bitmap, metadata);
      return ret;
    }
    #endregion
  }
}
