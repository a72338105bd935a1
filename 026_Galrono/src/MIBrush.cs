/*
 * MIBrush stores a fill pattern number with a foreground and a background color and converts them
 * to and from a text clause of the form Brush(pattern,foreground,background). Colors are written
 * as integers taken from Color.FromArgb(0, c).ToArgb(), so the alpha byte is always zero. A
 * background treated as transparent is written as -1. The string constructor and the BrushClause
 * setter both go through TryParse, so they accept the same clauses.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Galrono
{
    public class MIBrush
    {
        public enum KnownPatterns
        { Empty = 1, Solid = 2, HorizontalLines = 3, VerticalLines = 4,
            DiagonialLinesRight = 5, DiagonialLinesLeft = 6, CrossHash = 7, DiagonalHash = 8,
            Woven = 55, Wall = 59, VerticalWall = 71
        };

        public string BrushClause
        {
            get
            {
                // When the background matches any of these tests, the third argument is written as
                // -1, which TryParse reads back as Color.Transparent.
                if (_background.Name == "ffffffff" || (_background.Name == Color.Transparent.ToString() || _background == Color.Transparent))
                {
                    return String.Format("Brush({0},{1},{2})", _pattern, Color.FromArgb(0, _foreground).ToArgb(), -1);
                }
                else
                {
                    return String.Format("Brush({0},{1},{2})", _pattern, Color.FromArgb(0, _foreground).ToArgb(), Color.FromArgb(0, _background).ToArgb());
                }
            }
            set
            {
                if (!TryParse( value, out _pattern, out _foreground, out _background))
                    throw new ArgumentException("Could not parse brush clause");
            }
        }

        public string ToGenericBrushClause()
        {
            // This uses struct equality, so only a background equal to Color.Transparent drops the
            // third argument, and TryParse maps a two-argument clause back to Transparent.
            if (_background == Color.Transparent)
                return String.Format("Brush({0},{1})", _pattern, Color.FromArgb(0, _foreground).ToArgb());
            else
                return String.Format("Brush({0},{1},{2})", _pattern, Color.FromArgb(0, _foreground).ToArgb(), Color.FromArgb(0, _background).ToArgb());
        }

        int _pattern;
        Color _foreground;
        Color _background;

        /// <summary>
        /// The three properties are left out of XML; BrushClause is a public read/write property,
        /// so XmlSerializer carries the brush as one clause string.
        /// </summary>
        [XmlIgnore]
        public int Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }
        [XmlIgnore]
        public Color Foreground
        {
            get { return _foreground; }
            set { _foreground = value; }
        }
        [XmlIgnore]
        public Color Background
        {
            get { return _background; }
            set { _background = value; }
        }

        /// <summary>
        /// The defaults are pattern 2 (Solid), black foreground and transparent background.
        /// </summary>
        public MIBrush()
            : this(2, Color.Black, Color.Transparent)
        { }

        public MIBrush(KnownPatterns pattern)
            : this((int)pattern, Color.Black, Color.Transparent)
        { }

        public MIBrush(int pattern)
            : this(pattern, Color.Black, Color.Transparent)
        { }

        public MIBrush(int pattern, Color foreground)
            : this(pattern, foreground, Color.Transparent)
        { }

        public MIBrush(int pattern, Color foreground, Color background)
        {
            _pattern = pattern;
            _foreground = foreground;
            _background = background;

        }
        public MIBrush(string brushClause)
        {
            if (!TryParse(brushClause, out _pattern, out _foreground, out _background))
                throw new ArgumentException("Could not parse brush clause");                
        }

        public override string ToString()
        {
            return BrushClause;
        }

        /// <summary>
        /// For example, "Brush(2,255,-1)" splits into Brush, 2, 255, -1 and an empty trailing
        /// field, giving five fields. "Brush(2,255)" gives four fields, and its empty fields[3]
        /// becomes -1. Any other count sets the defaults and returns false. Non-numeric fields make
        /// Convert.ToInt32 throw rather than return false.
        /// </summary>
        static bool TryParse(string brushClause, out int pattern, out Color foreground, out Color background)
        {
            //Tokenize on the delimiters ',', '(' and ')'
            char[] delimiterChars = { ',', '(', ')' };
            string[] fields = brushClause.Split(delimiterChars);

            switch (fields.Length)
            {
                case 4:
                case 5:
                    pattern = Convert.ToInt32(fields[1]);
                    // Alpha is forced to zero, so parsed colors match what BrushClause writes.
                    foreground = Color.FromArgb(0, Color.FromArgb(Convert.ToInt32(fields[2])));
                    if (String.IsNullOrEmpty(fields[3]))
                        fields[3] = "-1";

                    // Both -1 and the ARGB value of Color.Transparent stand for no background
                    // color.
                    if ((Convert.ToInt32(fields[3]) == -1) || (Convert.ToInt32(fields[3]) == Color.Transparent.ToArgb()))
                    {
                        background = Color.Transparent;
                    }
                    else
                    {
                        background = Color.FromArgb(0, Color.FromArgb(Convert.ToInt32(fields[3])));
                    }
                    return true;
                default:
                    pattern = (int)KnownPatterns.Solid;
                    foreground = Color.Black;
                    background = Color.Transparent;
                    return false;
            }
        }
    }
}
