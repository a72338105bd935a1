// Stands in for netDxf's entity classes in netDxf.Entities: Line, Point, Solid and Face3d
// (DXF LINE, POINT, SOLID and 3DFACE), each with its colour resolved from its layer when ByLayer.
namespace netDxf.Entities
{
    /// <summary>A DXF LINE.</summary>
    public class Line
    {
        public AciColor Color { get; set; }
        public Vector3 StartPoint { get; set; }
        public Vector3 EndPoint { get; set; }
    }

    /// <summary>A DXF POINT.</summary>
    public class Point
    {
        public AciColor Color { get; set; }
        public Vector3 Location { get; set; }
        public double Thickness { get; set; }
    }

    /// <summary>A DXF SOLID (a filled triangle or quadrilateral).</summary>
    public class Solid
    {
        public AciColor Color { get; set; }
        public double Thickness { get; set; }
        public Vector3 FirstVertex { get; set; }
        public Vector3 SecondVertex { get; set; }
        public Vector3 ThirdVertex { get; set; }
        public Vector3 FourthVertex { get; set; }
    }

    /// <summary>A DXF 3DFACE.</summary>
    public class Face3d
    {
        public AciColor Color { get; set; }
        public Vector3 FirstVertex { get; set; }
        public Vector3 SecondVertex { get; set; }
        public Vector3 ThirdVertex { get; set; }
        public Vector3 FourthVertex { get; set; }
    }
}
