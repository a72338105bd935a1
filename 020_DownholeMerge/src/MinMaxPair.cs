namespace DownholeMerge
{
    /// <summary>
    /// One from/to interval of a hole, as CreateIntervals writes it into _MERGE_TEMP_.
    /// </summary>
    public class MinMaxPair
    {
        public MinMaxPair(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; private set; }
        public double Max { get; private set; }
    }
}
