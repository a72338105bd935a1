namespace PointClassification
{
    /// <summary>
    /// The ways a field's values are classified into ranges.
    /// </summary>
    public enum SizeType
    {
        Unknown,
        Linear,
        Group,
        Log,
        Exponential,
        Mean,
        StandardDeviation,
        Percentile,
        UpperTail,
        Rank
    }
}
