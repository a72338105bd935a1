namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// Depth ticks and labels along the trace, and the collar, end-of-hole and section-intersect
    /// labels. The templates take the [HOLE_NAME], [DEPTH] and [DEPTH_UNITS] tags.
    /// </summary>
    public class DownholeDepthDisplay : DownholeDisplay
    {
        private bool _showDepthTicks = true;
        private bool _showLabels = true;
        private double _depthInterval = 50.0;
        /// <summary>
        /// The clause is split by DepthLabelRender.GetFontParts; the family name keeps its quotes
        /// inside the clause.
        /// </summary>
        private string _fontClause = "Font(\"Arial\", 1, 12, 0)";
        private double _fontScaleMM = 12.0;
        private int _showEveryNthLabel = 1;
        private double _offset = 10.0;
        private bool _showCollarLabel = true;
        private bool _showEOHLabelAndTick = true;
        private string _collarLabelTemplate = "[HOLE_NAME]";
        private string _eohLabelTemplate = "EOH [HOLE_NAME]";
        /// <summary>
        /// The "\n" makes a two-line label, with the hole name above the depth.
        /// </summary>
        private string _topIntersectLabelTemplate = "[HOLE_NAME]\n[DEPTH] [DEPTH_UNITS]";
        private string _bottomIntersectLabelTemplate = "[DEPTH] [DEPTH_UNITS]";
        /// <summary>
        /// Trenches have their own template set. Its defaults equal the drillhole ones, so both
        /// draw alike until one set is changed.
        /// </summary>
        private string _trenchCollarLabelTemplate = "[HOLE_NAME]";
        private string _trenchEohLabelTemplate = "EOH [HOLE_NAME]";
        private string _trenchTopIntersectLabelTemplate = "[HOLE_NAME]\n[DEPTH] [DEPTH_UNITS]";
        private string _trenchBottomIntersectLabelTemplate = "[DEPTH] [DEPTH_UNITS]";

        /// <summary>
        /// This value is what marks the display as a depth display rather than another downhole
        /// kind.
        /// </summary>
        public override DownholeDisplayType DownholeType
        {
            get { return DownholeDisplayType.Depth; }
        }

        public bool ShowDepthTicks { get { return _showDepthTicks; } set { _showDepthTicks = value; } }
        public bool ShowLabels { get { return _showLabels; } set { _showLabels = value; } }
        public double DepthInterval { get { return _depthInterval; } set { _depthInterval = value; } }
        public string FontClause { get { return _fontClause; } set { _fontClause = value; } }
        /// <summary>Label size in points; 0 is drawn as 8.</summary>
        public double FontScaleMM { get { return _fontScaleMM; } set { _fontScaleMM = value; } }
        public bool ShowDistanceFromSectionPlane { get; set; }
        public int ShowEveryNthLabel { get { return _showEveryNthLabel; } set { _showEveryNthLabel = value; } }
        /// <summary>Distance of the labels from the trace in mm on paper; the sign picks the side.</summary>
        public override double Offset { get { return _offset; } set { _offset = value; } }
        /// <summary>
        /// TickLength has no initialiser, so it starts at 0.
        /// </summary>
        public double TickLength { get; set; }
        public bool ShowCollarLabel { get { return _showCollarLabel; } set { _showCollarLabel = value; } }
        public bool ShowEOHCollarLabel { get; set; }
        public bool ShowEOHLabelAndTick { get { return _showEOHLabelAndTick; } set { _showEOHLabelAndTick = value; } }
        /// <summary>
        /// These are auto-properties, so the intersect labels start switched off, while the collar
        /// and end-of-hole labels start on.
        /// </summary>
        public bool ShowTopIntersectLabel { get; set; }
        public bool ShowBottomIntersectLabel { get; set; }
        public string CollarLabelTemplate { get { return _collarLabelTemplate; } set { _collarLabelTemplate = value; } }
        public string EOHLabelTemplate { get { return _eohLabelTemplate; } set { _eohLabelTemplate = value; } }
        public string TopIntersectLabelTemplate { get { return _topIntersectLabelTemplate; } set { _topIntersectLabelTemplate = value; } }
        public string BottomIntersectLabelTemplate { get { return _bottomIntersectLabelTemplate; } set { _bottomIntersectLabelTemplate = value; } }
        public string TrenchCollarLabelTemplate { get { return _trenchCollarLabelTemplate; } set { _trenchCollarLabelTemplate = value; } }
        public string TrenchEOHLabelTemplate { get { return _trenchEohLabelTemplate; } set { _trenchEohLabelTemplate = value; } }
        public string TrenchTopIntersectLabelTemplate { get { return _trenchTopIntersectLabelTemplate; } set { _trenchTopIntersectLabelTemplate = value; } }
        public string TrenchBottomIntersectLabelTemplate { get { return _trenchBottomIntersectLabelTemplate; } set { _trenchBottomIntersectLabelTemplate = value; } }
    }
}
