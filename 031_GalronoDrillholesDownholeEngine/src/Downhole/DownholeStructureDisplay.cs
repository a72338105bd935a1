namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// A tick across the trace for each structure reading, turned by its dip (Field) against the
    /// trace. DipDirectionField holds the dip direction; ColorField with ColorPattern colours it.
    /// </summary>
    public class DownholeStructureDisplay : DownholeDisplay
    {
        [System.Xml.Serialization.XmlType("StructurePositions")]
        public enum Positions
        {
            TOP,
            CENTER,
            BOTTOM
        }

        public enum DipTypes
        {
            DipTrueOrAbsolute,
            ApparentDipParallelToCore,
            ApparentDipPerpToCore
        }

        private string _penClause = "Pen (1, 2, 0)";
        private double _tickLength = 5.0;

        public override DownholeDisplayType DownholeType
        {
            get { return DownholeDisplayType.Structure; }
        }

        public Positions Position { get; set; }
        public string DipDirectionField { get; set; }
        public DipTypes DipType { get; set; }
        /// <summary>Length of the tick in mm on paper.</summary>
        public double TickLength { get { return _tickLength; } set { _tickLength = value; } }
        public string PenClause { get { return _penClause; } set { _penClause = value; } }
        public string ColorField { get; set; }
        public string ColorPattern { get; set; }
    }
}
