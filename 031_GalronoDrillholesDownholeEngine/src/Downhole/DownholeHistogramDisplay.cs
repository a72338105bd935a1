namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// Bars beside the trace, filled from the colour pattern (a .leg legend) or the brush.
    /// </summary>
    public class DownholeHistogramDisplay : DownholeGraphDisplay
    {
        private string _brushClause = "Brush (2, 0, 16777215)";

        public override DownholeDisplayType DownholeType
        {
            get { return DownholeDisplayType.Histogram; }
        }

        public string BrushClause { get { return _brushClause; } set { _brushClause = value; } }
        public string ColorPattern { get; set; }
    }
}
