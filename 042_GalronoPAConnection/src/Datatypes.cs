using System;
using System.Linq;
using System.Runtime.InteropServices;       // for the ComImport and ClassInterface attributes


namespace Galrono.PAConnection
{
  /// <summary>
  /// Ties a COM interface to its event sink type and the guid of its events interface. Every
  /// constructor degrades to null or Guid.Empty instead of throwing when a type or guid cannot be
  /// resolved.
  /// </summary>
  [System.AttributeUsage(System.AttributeTargets.Interface,
                         Inherited = false,
                         AllowMultiple = false)]
  public sealed class ComEventsAttribute : System.Attribute
  {
    private System.Type _eventSinkType;
    private System.Guid _eventsGuid;

    public static ComEventsAttribute GetAttribute(System.Type interfaceType)
    {
      if (null == interfaceType)
      {
        throw new ArgumentNullException("interfaceType");
      }

      System.Type t = typeof(Galrono.PAConnection.ComEventsAttribute);
      object[] a = interfaceType.GetCustomAttributes(t, false);
      // Only the first level of base interfaces is searched, and GetInterfaces order is
      // unspecified, so when several bases carry the attribute the one returned is not fixed.
      if (a == null || (a.Length == 0))
      {
        // maybe the interface is inherited.
        foreach (System.Type iface in interfaceType.GetInterfaces())
        {
          // Reassigning the parameter is harmless here, since only the attribute array is used
          // after the loop.
          interfaceType = iface;

          a = interfaceType.GetCustomAttributes(t, false);
          if (a != null && (a.Length != 0)) break;
        }
      }

      // Null means neither the interface nor any of its bases carries the attribute; callers must
      // handle that rather than expect an exception.
      if (a == null || (a.Length == 0)) return null;
      return (Galrono.PAConnection.ComEventsAttribute)a[0];
    }

    // this method will extract the guid from the interface.
    private static System.Guid GetGuid(System.Type interfaceType)
    {
      // check for null, or for non-interfases; return Guid.Empty in either case
      if (null == interfaceType || !interfaceType.IsInterface) return System.Guid.Empty;

      // get the attrs
      object[] a = interfaceType.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);

      // check that the attr exists
      if (a == null || (a.Length == 0)) return System.Guid.Empty;

      // extract the attr and get the guid value
      System.Runtime.InteropServices.GuidAttribute g = (System.Runtime.InteropServices.GuidAttribute)a[0];
      // Guid.Empty doubles as the "no guid" marker, so callers cannot tell a missing attribute
      // from a malformed one.
      if (g == null || g.Value == null || g.Value.Length == 0) return System.Guid.Empty;

      // convert the guid value into an actual guid instance and return it
      try
      {
        // The Guid constructor accepts the usual string formats, with or without braces or
        // hyphens; anything else throws FormatException and falls through to Guid.Empty.
        return new System.Guid(g.Value);
      }
      catch (System.FormatException) { }
      return System.Guid.Empty;
    }

    /// <summary>
    /// The string is tried first as a guid and only then as a type name, so a type name that
    /// happens to parse as a guid is never looked up.
    /// </summary>
    private static System.Guid GetGuid(string guid)
    {
      // check for null or empty, return Guid.Empty
      if (guid == null || guid.Length == 0) return System.Guid.Empty;

      // convert the guid value into an actual guid instance and return it
      try
      {
        return new System.Guid(guid);
      }
      catch (System.FormatException) { }

      // ok, maybe the string is the type name of the interface
      // see if we can load the interface class and get the guid from it.
      System.Type t = System.Type.GetType(guid);
      // Type.GetType without an assembly-qualified name only finds types in the calling assembly
      // or mscorlib; otherwise it returns null and the guid stays empty.
      if (null != t) return GetGuid(t);

      // failed again - else, return Guid.Empty;
      return System.Guid.Empty;
    }

    // construct the attribute by passing the key information as Type and Guid.
    public ComEventsAttribute(System.Type eventSinkType, System.Guid eventsGuid)
    {
      _eventSinkType = eventSinkType;
      _eventsGuid = eventsGuid;
    }

    // construct the attribute by passing the key information as Type and guid-as-string.
    public ComEventsAttribute(System.Type eventSinkType, string eventsGuid)
    {
      _eventSinkType = eventSinkType;
      // An unparseable string yields Guid.Empty silently.
      _eventsGuid = GetGuid(eventsGuid);
    }

    // construct the attribute by passing the key information as typename-as-string and Guid.
    public ComEventsAttribute(string eventSinkType, System.Guid eventsGuid)
    {
      // A type name that cannot be resolved leaves EventSinkType null rather than failing at
      // attribute construction.
      _eventSinkType = System.Type.GetType(eventSinkType);
      _eventsGuid = eventsGuid;
    }

    // construct the attribute by passing the guid as string, and name of the interface type as name string.
    public ComEventsAttribute(string eventSinkType, string eventsGuid)
    {
      _eventSinkType = System.Type.GetType(eventSinkType);
      _eventsGuid = GetGuid(eventsGuid);
    }

    // construct the attribute by passing the type of the event sink and the type of the
    // interface with guid.
    public ComEventsAttribute(System.Type eventSinkType, Type interfaceType)
    {
      _eventSinkType = eventSinkType;
      _eventsGuid = GetGuid(interfaceType);
    }

    // construct the attribute by passing the type of the event sink and the type of the
    // interface with guid.
    public ComEventsAttribute(string eventSinkType, System.Type interfaceType)
    {
      _eventSinkType = System.Type.GetType(eventSinkType);
      _eventsGuid = GetGuid(interfaceType);
    }

    // an instance of this attribute will expose the following attributes.
    public System.Type EventSinkType { get { return _eventSinkType; } }
    public System.Guid EventsGuid { get { return _eventsGuid; } }
  }
  /// <summary>
  /// Lookup follows the same rule as ComEventsAttribute: the interface first, then its direct base
  /// interfaces, with null when none is found.
  /// </summary>
  [System.AttributeUsage(AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
  public sealed class ComProgIdAttribute : System.Attribute
  {
    private string _value;

    public static ComProgIdAttribute GetAttribute(System.Type interfaceType)
    {
      if (null == interfaceType)
      {
        throw new ArgumentNullException("interfaceType");
      }

      System.Type t = typeof(Galrono.PAConnection.ComProgIdAttribute);
      object[] a = interfaceType.GetCustomAttributes(t, false);
      if (a == null || (a.Length == 0))
      {
        foreach (System.Type iface in interfaceType.GetInterfaces())
        {
          interfaceType = iface;
          a = interfaceType.GetCustomAttributes(t, false);
          if (a != null && (a.Length != 0)) break;
        }
      }

      if (a == null || (a.Length == 0)) return null;
      return (Galrono.PAConnection.ComProgIdAttribute)a[0];
    }

    public ComProgIdAttribute(string value) { _value = value; }
    public string Value { get { return _value; } }
  }

  /// <summary>
  /// No ordering is enforced, so Minimum may exceed Maximum and Delta may be negative, e.g. min 5,
  /// max 2 gives Delta -3.
  /// </summary>
  public class PACBand
  {
    private double dMin;
    private double dMax;

    public double Minimum
    {
      get { return dMin; }
      set { dMin = value; }
    }

    public double Maximum
    {
      get { return dMax; }
      set { dMax = value; }
    }

    public double Delta
    {
      get { return dMax - dMin; }
    }

    /// <summary>
    /// The default band is 0 to 1, giving Delta 1.
    /// </summary>
    public PACBand()
    {
      dMin = 0.0;
      dMax = 1.0;
    }

    public PACBand(double min, double max)
    {
      dMin = min;
      dMax = max;
    }

    public override String ToString()
    {
      String str = "";
      // Values use the current culture's number format, e.g. "BandRange: 0,5 to 1" under a
      // comma-decimal culture.
      str = string.Format("BandRange: {0} to {1}", dMin, dMax);
      return str;
    }
  }

  public class PACLayer
  {
    /// <summary>
    /// An index of -1 only survives until the constructor, which always overwrites it; it is used
    /// solely by ToString.
    /// </summary>
    private int index = -1;
    private string name;
    private RCTreeSeries type = RCTreeSeries.NONE;
    private bool state;
    public string Name
    {
      set
      {
        name = value;
      }
      get
      {
        return name;
      }
    }

    public RCTreeSeries Type
    {
      set { type = value; }
      get { return type; }
    }

    public bool State
    {
      get { return state; }
      set { state = value; }
    }

    /// <summary>
    /// Each call returns whatever the resource accessor produces; several layer types share an
    /// icon, e.g. both vector series map to the vector image.
    /// </summary>
    public System.Drawing.Bitmap Image
    {
      get
      {
        switch (type)
        {
          case RCTreeSeries.SUBIMAGE: return Properties.Resources.image;
          case RCTreeSeries.MAP: return Properties.Resources.map;
          case RCTreeSeries.GRID_GROUP_SERIES: return Properties.Resources.surface;
          case RCTreeSeries.VECTOR_2D_SERIES: return Properties.Resources.vector;
          case RCTreeSeries.VECTOR_3D_SERIES: return Properties.Resources.vector;
          case RCTreeSeries.VOXEL_MODEL_SERIES: return Properties.Resources.voxel;
          case RCTreeSeries.DRILLHOLE_GROUP_SERIES: return Properties.Resources.drill;
          case RCTreeSeries.LOCATED_BITMAP_2D_SERIES: return Properties.Resources.image;
          case RCTreeSeries.LOCATED_BITMAP_3D_SERIES: return Properties.Resources.image;
          case RCTreeSeries.POINT_CLOUD_SERIES: return Properties.Resources.points;
          case RCTreeSeries.LINE_SERIES: return Properties.Resources.lines;
          case RCTreeSeries.ANNOTATION_3D: return Properties.Resources.axis;
          case RCTreeSeries.FEATURE: return Properties.Resources.feature;
          // Any type not listed, including NONE, falls back to the default icon.
          default: return Properties.Resources._default;
        }
      }
    }

    public PACLayer(string name, RCTreeSeries type, bool state, int index)
    {
      Name = name;
      Type = type;
      State = state;
      this.index = index;
    }

    public override String ToString()
    {
      String str = "";
      str = string.Format("Layer: idx:{0} name:{1} type:{2} state:{3}",
                              index, name, type, state);
      return str;
    }
  }

}
