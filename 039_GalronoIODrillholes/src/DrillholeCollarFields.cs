namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// The roles a drillhole collar table's columns are mapped to (Galrono.DrillholeCollarColumns
    /// under the project's names: X/Y/Z for Easting/Northing/RL, Length for TotalDepth).
    /// </summary>
    public enum DrillholeCollarFields
    {
        HoleID, X, Y, Z, Azimuth, Dip, Length
    }
}
