namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// ID: the geology plan polygon code column; Z: the topography (or surface) elevation column.
    /// </summary>
    public enum PolygonFields
    {
        ID, Z
    }
}
