namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// One symbol where each interval of the table pierces the section, written to its own table
    /// "&lt;section&gt;&lt;TableSuffix&gt;.tab" with the interval's fields. A true value in Field
    /// swaps the position to its opposite.
    /// </summary>
    public class DownholePiercePointDisplay : DownholeDisplay
    {
        [System.Xml.Serialization.XmlType("PiercePointPositions")]
        public enum Positions
        {
            MidPoint,
            Top,
            Bottom,
            HighestRL,
            LowestRL,
            Closest,
            Furthest
        }

        private string _symbolClause = "Symbol (34, 16711680, 8)";
        private string _tableSuffix = "_PP";

        public override DownholeDisplayType DownholeType
        {
            get { return DownholeDisplayType.PiercePoint; }
        }

        public Positions Position { get; set; }
        public string SymbolClause { get { return _symbolClause; } set { _symbolClause = value; } }
        public string TableSuffix { get { return _tableSuffix; } set { _tableSuffix = value; } }
        public bool Create3DCoordinates { get; set; }
    }
}
