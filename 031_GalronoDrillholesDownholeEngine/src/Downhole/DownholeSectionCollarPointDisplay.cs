namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// One symbol per hole on the section (at the collar, end of hole, or where the trace enters
    /// or leaves the section), written to "&lt;section&gt;&lt;TableSuffix&gt;.tab" with the
    /// collar table's fields.
    /// </summary>
    public class DownholeSectionCollarPointDisplay : DownholeDisplay
    {
        [System.Xml.Serialization.XmlType("CollarPointPositions")]
        public enum Positions
        {
            Collar,
            EOH,
            Entry,
            Exit
        }

        /// <summary>
        /// How a hole's trace meets the section envelope; the names are the values the desurvey
        /// engine writes in each collar reading.
        /// </summary>
        public enum collarEnvelopRelations
        {
            fullyInside,
            topClippedBottomInside,
            topInsideBottomClipped,
            topAndBottomClipped
        }

        private string _symbolClause = "Symbol (34, 255, 8)";
        private string _tableSuffix = "_CP";

        public override DownholeDisplayType DownholeType
        {
            get { return DownholeDisplayType.CollarPoint; }
        }

        public Positions Position { get; set; }
        public string SymbolClause { get { return _symbolClause; } set { _symbolClause = value; } }
        public string TableSuffix { get { return _tableSuffix; } set { _tableSuffix = value; } }
        /// <summary>Set by the engine when a section gave no collar point.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool ShowWarningMsg { get; set; }
    }
}
