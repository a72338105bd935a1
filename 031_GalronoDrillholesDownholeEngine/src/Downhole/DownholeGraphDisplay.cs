namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// What histograms and line graphs share: a value field drawn beside the trace at a scale in
    /// mm on paper, capped to a display range, optionally log10 and decimated.
    /// </summary>
    public abstract class DownholeGraphDisplay : DownholeDisplay, IDownholeDisplayRanged
    {
        private string _penClause = "Pen (1, 2, 0)";
        private double _scale = 1.0;
        private int _decimation = 1;

        public string PenClause { get { return _penClause; } set { _penClause = value; } }
        /// <summary>Distance of the graph base from the trace in mm on paper; the sign picks the side.</summary>
        public override double Offset { get; set; }
        /// <summary>mm on paper per unit of value.</summary>
        public double Scale { get { return _scale; } set { _scale = value; } }
        public DownholePlotSide PlotSide { get; set; }
        public double MinDisplayValue { get; set; }
        public double MaxDisplayValue { get; set; }
        public bool LogTransform { get; set; }
        public bool UseDecimation { get; set; }
        /// <summary>With UseDecimation, one value in this many readings is read.</summary>
        public int Decimation { get { return _decimation; } set { _decimation = value; } }
    }
}
