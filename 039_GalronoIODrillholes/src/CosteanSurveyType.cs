namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// Same values as Galrono.TrenchSurveyType.
    /// </summary>
    public enum CosteanSurveyType
    {
        XYZ = 0,
        DistanceBearing = 1
    }
}
