namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// The roles of a downhole survey table's columns; MidPoint and X/Y/Z hold the desurveyed
    /// midpoints.
    /// </summary>
    public enum DrillholeSurveyFields
    {
        HoleID, Depth, Azimuth, Dip, MidPoint, X, Y, Z,
        AzimuthCorrection, AzimuthCorrected, DipCorrection, DipCorrected, MagneticDeclination
    }
}
