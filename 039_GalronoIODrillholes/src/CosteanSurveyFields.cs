namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// The roles of a costean survey table's columns: Bearing/Inclination/Length for a
    /// DistanceBearing survey, X/Y/Z for an XYZ survey.
    /// </summary>
    public enum CosteanSurveyFields
    {
        HoleID, Order, Bearing, Length, Inclination, X, Y, Z,
        AzimuthCorrection, AzimuthCorrected, DipCorrection, DipCorrected
    }
}
