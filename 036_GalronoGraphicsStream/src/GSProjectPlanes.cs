/*
 * Routes drawing calls across an array of GSProjectPlane objects. Each 3D primitive goes to the
 * first plane whose camera holds a chosen vertex, after that vertex is converted to eye
 * coordinates, within its front/back limits and its left/right (or per-plane length) limits. 2D
 * primitives skip the planes and go straight to the next stream. Style setters keep the value and
 * push it to every plane in the array at that time. LastPlaneUsed records the plane that took the
 * latest successful 3D dispatch or ClipLine, and it is left unchanged when no plane matches.
 */
using System.Collections;
using System.Drawing;
namespace Galrono.GraphicsStream
{
  public class GSProjectPlanes:GraphicsStream
  {
    /// <summary>
    /// Starts as an empty array rather than null, so the style fan-out loops and Start can run
    /// before any planes are assigned.
    /// </summary>
    private GSProjectPlane[] _planes = new GSProjectPlane[0];
    /// <summary>
    /// Written only when a 3D call or ClipLine finds a plane, so it stays null until then.
    /// </summary>
    private GSProjectPlane _lastPlaneUsed;
    /// <summary>
    /// Optional per-plane upper limit for the eye-space X test, indexed like _planes. When it is
    /// null, each camera's own right edge is used instead.
    /// </summary>
    private double[] _planeCheckLength;

    #region Properties
    /// <summary>
    /// Replacing the array does not push the current style values to the new planes; only later
    /// style assignments reach them.
    /// </summary>
    public GSProjectPlane[] Planes
    {
      get { return _planes; }
      set { _planes = value; }
    }
    public GSProjectPlane LastPlaneUsed
    {
      get { return _lastPlaneUsed; }
    }
    public double[] PlaneCheckLength
    {
      get { return _planeCheckLength; }
      set { _planeCheckLength = value; }
    }
    /// <summary>
    /// Stored on this stream only; unlike the style properties below, it is not copied to the
    /// planes.
    /// </summary>
    public override bool SupressFinish
    {
      get { return _supressFinish; }
      set { _supressFinish = value; }
    }
    /// <summary>
    /// Each style setter below follows the same pattern: keep the value for this stream, then copy
    /// it to every plane currently in _planes.
    /// </summary>
    public override Color PenColor
    {
      get { return _penColor; }
      set
      {
        _penColor = value;
        foreach (GSProjectPlane plane in _planes)
          plane.PenColor = _penColor;
      }
    }
    public override float PenWidth
    {
      get { return _penWidth; }
      set
      {
        _penWidth = value;
        foreach (GSProjectPlane plane in _planes)
          plane.PenWidth = _penWidth;
      }
    }
    public override int PenPattern
    {
      get { return _penPattern; }
      set
      {
        _penPattern = value;
        foreach (GSProjectPlane plane in _planes)
          plane.PenPattern = _penPattern;
      }
    }
    public override int SymbolID
    {
      get { return _nSymbolID; }
      set
      {
        _nSymbolID = value;
        foreach (GSProjectPlane plane in _planes)
          plane.SymbolID = _nSymbolID;
      }
    }
    public override float SymbolSize
    {
      get { return _symbolSize; }
      set
      {
        _symbolSize = value;
        foreach (GSProjectPlane plane in _planes)
          plane.SymbolSize = _symbolSize;
      }
    }
    public override Color SymbolColor
    {
      get { return _symbolColor; }
      set
      {
        _symbolColor = value;
        foreach (GSProjectPlane plane in _planes)
          plane.SymbolColor = _symbolColor;
      }
    }
    public override bool SymbolUseFont
    {
      get { return _symbolUseFont; }
      set
      {
        _symbolUseFont = value;
        foreach (GSProjectPlane plane in _planes)
          plane.SymbolUseFont = _symbolUseFont;
      }
    }
    public override Color FillForegroundColor
    {
      get { return _fillForeground; }
      set
      {
        _fillForeground = value;
        foreach (GSProjectPlane plane in _planes)
          plane.FillForegroundColor = _fillForeground;
      }
    }
    public override Color FillBackgroundColor
    {
      get { return _fillBackground; }
      set
      {
        _fillBackground = value;
        foreach (GSProjectPlane plane in _planes)
          plane.FillBackgroundColor = _fillBackground;
      }
    }
    public override int FillPattern
    {
      get { return _fillPattern; }
      set
      {
        _fillPattern = value;
        foreach (GSProjectPlane plane in _planes)
          plane.FillPattern = _fillPattern;
      }
    }
    public override Color FontForegroundColor
    {
      get { return _fontForeColor; }
      set
      {
        _fontForeColor = value;
        foreach (GSProjectPlane plane in _planes)
          plane.FontForegroundColor = _fontForeColor;
      }
    }
    public override Color FontBackgroundColor
    {
      get { return _fontBackColor; }
      set
      {
        _fontBackColor = value;
        foreach (GSProjectPlane plane in _planes)
          plane.FontBackgroundColor = _fontBackColor;
      }
    }
    public override float FontPointSize
    {
      get { return _fontPointSize; }
      set
      {
        _fontPointSize = value;
        foreach (GSProjectPlane plane in _planes)
          plane.FontPointSize = _fontPointSize;
      }
    }
    public override string FontFamily
    {
      get { return _fontFamily; }
      set
      {
        _fontFamily = value;
        foreach (GSProjectPlane plane in _planes)
          plane.FontFamily = _fontFamily;
      }
    }
    public override float FontAngle
    {
      get { return _fontAngle; }
      set
      {
        _fontAngle = value;
        foreach (GSProjectPlane plane in _planes)
          plane.FontAngle = _fontAngle;
      }
    }
    #endregion

    public GSProjectPlanes(GraphicsStream nextExporter):base(nextExporter)
    {}

    #region Abstract methods
    /// <summary>
    /// 2D primitives are not projected. They go unchanged to the next stream, and the method
    /// returns false when there is no next stream.
    /// </summary>
    public override bool Point(IGSPoint point, ArrayList metadata)
    {
      bool ret = false;
      if (_nextGS != null)
        ret = _nextGS.Point(point, metadata);
      return ret;
    }
    public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
    {
      bool ret = false;
      if (_nextGS != null)
        ret = _nextGS.Line(point1, point2, metadata);
      return ret;
    }
    public override bool Polyline(IGSPoint[] points, ArrayList metadata)
    {
      bool ret = false;
      if (_nextGS != null)
        ret = _nextGS.Polyline(points, metadata);
      return ret;
    }
    public override bool Polygon(IGSPoint[] points, ArrayList metadata)
    {
      bool ret = false;
      if (_nextGS != null)
        ret = _nextGS.Polygon(points, metadata);
      return ret;
    }
    /// <summary>
    /// The plane is chosen from this single point; if the point lies in no plane's range, nothing
    /// is drawn and false is returned.
    /// </summary>
    public override bool Point3D(IGSPoint3D point, ArrayList metadata)
    {
      bool ret = false;
      GSProjectPlane plane = PickClosestPlane(point);

      if (plane != null)
      {
        ret = plane.Point3D(point, metadata);
        _lastPlaneUsed = plane;
      }
      return ret;
    }
    public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata)
    {
      bool ret = false;

      // Tries the first endpoint, then the midpoint, then the second endpoint, so a segment whose
      // ends both fall outside every range can still be placed if its middle is inside. Example:
      // for (0,0,0) to (10,4,2), the midpoint (5,2,1) is tested second.
      GSProjectPlane plane = PickClosestPlane(point1);
      
      if (plane==null)
        plane = PickClosestPlane(new GSPoint3D(point1.X+(point2.X-point1.X)/2,point1.Y+(point2.Y-point1.Y)/2,point1.Z+(point2.Z-point1.Z)/2));

      if (plane == null)
        plane = PickClosestPlane(point2);

      if (plane != null)
      {
        ret = plane.Line3D(point1, point2, metadata);
        _lastPlaneUsed = plane;
      }
      return ret;
    }
    public override bool Polyline3D(IGSPoint3D[] points, ArrayList metadata)
    {
      bool ret = false;

      GSProjectPlane plane = null;

      // The first vertex in array order that lies in any plane decides the plane for the whole
      // polyline; later vertices are not tested, and all of them go to that plane. An empty array
      // leaves plane null and returns false.
      for (int i = 0; i < points.Length; i++)
      {
        plane = PickClosestPlane(points[i]);
        if (plane != null)
          break;
      }

      if (plane != null)
      {
        ret = plane.Polyline3D(points, metadata);
        _lastPlaneUsed = plane;
      }
      return ret;
    }
    public override bool Polygon3D(IGSPoint3D[] points, ArrayList metadata)
    {
      bool ret = false;
      GSProjectPlane plane = null;

      // Uses the same selection as Polyline3D: the first vertex found inside any plane picks the
      // plane for all vertices.
      for (int i = 0; i < points.Length; i++)
      {
        plane = PickClosestPlane(points[i]);
        if (plane != null)
          break;
      }

      if (plane != null)
      {
        ret = plane.Polygon3D(points, metadata);
        _lastPlaneUsed = plane;
      }
      return ret;
    }
    public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
    {
      bool ret = false;
      if (_nextGS != null)
        ret = _nextGS.Text(point1, point2, strText, metadata);
      return ret;
    }
    public override bool Text(IGSPoint point1, IGSPoint point2, IGSPoint point3, IGSPoint point4,
      string strText, ArrayList metadata)
    {
      bool ret = false;
      if (_nextGS != null)
        ret = _nextGS.Text(point1, point2, point3, point4, strText, metadata);
      return ret;
    }
    public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata)
    {
      bool ret = false;
      // Only the first anchor point chooses the plane; point2 may lie outside that plane's range.
      GSProjectPlane plane = PickClosestPlane(point1);

      if (plane != null)
      {
        ret = plane.Text3D(point1, point2, strText, metadata);
        _lastPlaneUsed = plane;
      }
      return ret;
    }
    public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4,
      string strText, ArrayList metadata)
    {
      bool ret = false;
      // As in the two-point form, only point1 decides the plane.
      GSProjectPlane plane = PickClosestPlane(point1);

      if (plane != null)
      {
        ret = plane.Text3D(point1, point2, point3, point4, strText, metadata);
        _lastPlaneUsed = plane;
      }
      return ret;
    }
    #endregion


    /// <summary>
    /// Returns the first plane in array order whose range test passes; it does not compare
    /// distances, so earlier planes win where ranges overlap. Eye-space Z is not checked. Returns
    /// null when _planes is null or no plane matches.
    /// </summary>
    public GSProjectPlane PickClosestPlane(IGSPoint3D point)
    {
      if (_planes != null)
      {
        // Copies the point into the plane's XYZ type because Trans_World2Eye takes that type.
        GSProjectPlane.XYZ p = new GSProjectPlane.XYZ();

        p.X = point.X;
        p.Y = point.Y;
        p.Z = point.Z;
        GSProjectPlane.XYZ t = new GSProjectPlane.XYZ();
        GSProjectPlane.Camera cam;

        // When PlaneCheckLength is set, it needs at least as many entries as _planes, because
        // entry i replaces cam.right for plane i.
        if (_planeCheckLength != null)
        {
          for (int i = 0; i < _planes.Length; i++)
          {
            cam = _planes[i].CurrentCamera;
            // Each plane converts the point with its own current camera, so the same world point
            // gives different eye coordinates for each plane.
            _planes[i].Trans_World2Eye(p, out t, cam);

            // Eye Y must lie between the camera's front and back, and eye X between left and the
            // plane's check length; all bounds are inclusive.
            if (t.Y >= cam.front && t.Y <= cam.back
              && t.X >= cam.left && t.X <= _planeCheckLength[i])
              return _planes[i];
          }
        }
        else
        {
          for (int i = 0; i < _planes.Length; i++)
          {
            cam = _planes[i].CurrentCamera;
            _planes[i].Trans_World2Eye(p, out t, cam);

            if (t.Y >= cam.front && t.Y <= cam.back
              && t.X >= cam.left && t.X <= cam.right)
              return _planes[i];
          }
        }
      }
      return null;
    }
    /// <summary>
    /// Mirrors PickClosestPlane but scans from the last plane to the first, so where ranges overlap
    /// the later plane is returned.
    /// </summary>
    public GSProjectPlane PickClosestPlaneReverse(IGSPoint3D point)
    {
      if (_planes != null)
      {
        GSProjectPlane.XYZ p = new GSProjectPlane.XYZ();
        p.X = point.X;
        p.Y = point.Y;
        p.Z = point.Z;
        GSProjectPlane.XYZ t = new GSProjectPlane.XYZ();
        GSProjectPlane.Camera cam;

        if (_planeCheckLength != null)
        {
          for (int i = _planes.Length - 1; i >= 0; i--)
          {
            cam = _planes[i].CurrentCamera;
            _planes[i].Trans_World2Eye(p, out t, cam);

            if (t.Y >= cam.front && t.Y <= cam.back
              && t.X >= cam.left && t.X <= _planeCheckLength[i])
              return _planes[i];
          }
        }
        else
        {
          for (int i = _planes.Length - 1; i >= 0; i--)
          {
            cam = _planes[i].CurrentCamera;
            _planes[i].Trans_World2Eye(p, out t, cam);

            if (t.Y >= cam.front && t.Y <= cam.back
              && t.X >= cam.left && t.X <= cam.right)
              return _planes[i];
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Picks a plane in the same order as Line3D (first endpoint, midpoint, second endpoint) and
    /// lets that plane clip w1 and w2 in place. When no plane matches, the points are left as they
    /// are, both clipped flags are set to true, and false is returned.
    /// </summary>
    public bool ClipLine(ref GSProjectPlane.XYZ w1, ref GSProjectPlane.XYZ w2, out bool w1Clipped, out bool w2Clipped)
    {
      bool ret = false;
      GSProjectPlane plane = PickClosestPlane(w1);
      if (plane == null)
        plane = PickClosestPlane(new GSPoint3D(w1.X+(w2.X-w1.X)/2,w1.Y+(w2.Y-w1.Y)/2,w1.Z+(w2.Z-w1.Z)/2));
      
      if (plane == null)
        plane = PickClosestPlane(w2);
      
      if (plane != null)
      {
        ret = plane.ClipLine(ref w1, ref w2, out w1Clipped, out w2Clipped);
        _lastPlaneUsed = plane;
        return ret;
      }
      else
      {
        w1Clipped = true;
        w2Clipped = true;
        return false;
      }
    }
    /// <summary>
    /// Starts the next stream if one exists. Only when there is no next stream is the first plane
    /// started, and the other planes are not started here. Returns false when there is neither.
    /// </summary>
    public override bool Start()
    {
      bool ret = false;
      if (_nextGS != null)
        ret = _nextGS.Start();
      else if (_planes.Length > 0)
        ret = _planes[0].Start();
      return ret;
    }
  }
}
