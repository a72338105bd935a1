// Stands in for netDxf's polylines in netDxf.Entities: IPolyline, Polyline (a 2D LWPOLYLINE or
// POLYLINE) and Polyline3d (a POLYLINE with the 3D flag), with their vertices.
using System.Collections.Generic;

namespace netDxf.Entities
{
    /// <summary>Any polyline held in DxfDocument.Polylines.</summary>
    public interface IPolyline
    {
    }

    /// <summary>A vertex of a 2D polyline.</summary>
    public class PolylineVertex
    {
        public Vector2 Location { get; set; }
    }

    /// <summary>A 2D polyline (LWPOLYLINE, or POLYLINE without the 3D/mesh flags).</summary>
    public class Polyline : IPolyline
    {
        public AciColor Color { get; set; }
        public List<PolylineVertex> Vertexes { get; } = new List<PolylineVertex>();
    }

    /// <summary>A vertex of a 3D polyline.</summary>
    public class Polyline3dVertex
    {
        public Vector3 Location { get; set; }
    }

    /// <summary>A 3D polyline (POLYLINE with flag 8).</summary>
    public class Polyline3d : IPolyline
    {
        public AciColor Color { get; set; }
        public List<Polyline3dVertex> Vertexes { get; } = new List<Polyline3dVertex>();
    }
}
