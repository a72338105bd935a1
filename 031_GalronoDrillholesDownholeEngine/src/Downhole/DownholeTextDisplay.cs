namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// The field's value written as text beside each interval. Angle holds the text angle for
    /// Specified, 0 for Horizontal, and the codes -1001 (along the hole) and -1002 (across it).
    /// </summary>
    public class DownholeTextDisplay : DownholeDisplay, IDownholeDisplayRanged
    {
        private int _decimation = 1;
        public enum Angles
        {
            Horizontal,
            AlongHole,
            CrossHole,
            Specified
        }

        [System.Xml.Serialization.XmlType("TextPositions")]
        public enum Positions
        {
            Top,
            Center,
            Bottom
        }

        private string _fontClause = "Font(\"Arial\", 0, 8, 0)";
        private double _fontScaleMM = 8.0;
        private int _numDecimals = -1;
        private Positions _position = Positions.Center;

        public override DownholeDisplayType DownholeType
        {
            get { return DownholeDisplayType.Text; }
        }

        public string FontClause { get { return _fontClause; } set { _fontClause = value; } }
        /// <summary>Text size in points, used when AutoScaleLabels is off.</summary>
        public double FontScaleMM { get { return _fontScaleMM; } set { _fontScaleMM = value; } }
        /// <summary>Sizes the text to the smallest interval of the table on the section.</summary>
        public bool AutoScaleLabels { get; set; }
        /// <summary>A .leg legend colouring the text by value.</summary>
        public string ColorPattern { get; set; }
        /// <summary>Writes the legend's comment for a value instead of the value.</summary>
        public bool UseAbbreviation { get; set; }
        public Angles AngleType { get; set; }
        public double Angle { get; set; }
        /// <summary>Distance of the text from the trace in mm on paper; the sign picks the side.</summary>
        public override double Offset { get; set; }
        /// <summary>Where along the interval the text stands.</summary>
        public Positions Position { get { return _position; } set { _position = value; } }
        /// <summary>Decimal places for numbers; -1 writes the value as it is.</summary>
        public int NumDecimals { get { return _numDecimals; } set { _numDecimals = value; } }
        public double MinDisplayValue { get; set; }
        public double MaxDisplayValue { get; set; }
        public bool UseDecimation { get; set; }
        /// <summary>With UseDecimation, one label in this many readings is drawn.</summary>
        public int Decimation { get { return _decimation; } set { _decimation = value; } }
    }
}
