namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// The roles of a costean (trench) collar table's columns (Galrono.DrillholeTrenchCollarColumns
    /// under the project's names).
    /// </summary>
    public enum CosteanCollarFields
    {
        HoleID, X, Y, Z, Bearing, Length
    }
}
