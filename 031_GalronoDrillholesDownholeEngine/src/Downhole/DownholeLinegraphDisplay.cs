namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// A line beside the trace. Values equal to NumericNullValue break it; out-of-range values are
    /// capped where MinCap/MaxCap are set and dropped otherwise.
    /// </summary>
    public class DownholeLinegraphDisplay : DownholeGraphDisplay
    {
        private double _numericNullValue = -999.0;

        public override DownholeDisplayType DownholeType
        {
            get { return DownholeDisplayType.Linegraph; }
        }

        public bool ContinuousLine { get; set; }
        public bool UseMaxGap { get; set; }
        public double MaxGap { get; set; }
        public bool MinCap { get; set; }
        public bool MaxCap { get; set; }
        public double NumericNullValue { get { return _numericNullValue; } set { _numericNullValue = value; } }
    }
}
