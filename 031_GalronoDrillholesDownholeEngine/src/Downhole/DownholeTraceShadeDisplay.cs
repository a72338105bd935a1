namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// A band of width Scale (mm on paper) along the trace, filled by the field's value through
    /// the colour pattern (a .leg legend), or with the brush where no pattern or entry matches.
    /// </summary>
    public class DownholeTraceShadeDisplay : DownholeDisplay
    {
        private string _brushClause = "Brush (2, 8421504, 16777215)";
        private string _penClause = "Pen (1, 2, 0)";
        private double _scale = 2.0;

        public override DownholeDisplayType DownholeType
        {
            get { return DownholeDisplayType.TraceShade; }
        }

        public double Scale { get { return _scale; } set { _scale = value; } }
        /// <summary>Distance of the band from the trace in mm on paper; the sign picks the side.</summary>
        public override double Offset { get; set; }
        public string ColorPattern { get; set; }
        public string BrushClause { get { return _brushClause; } set { _brushClause = value; } }
        public string PenClause { get { return _penClause; } set { _penClause = value; } }
    }
}
