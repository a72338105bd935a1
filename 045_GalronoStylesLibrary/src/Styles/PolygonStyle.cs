using System;
using System.Drawing;
using Galrono.StylesLibrary.BaseLibrary;

namespace Galrono.StylesLibrary.Styles
{
    /// <summary>
    /// A region style: a Brush clause for the fill and a Pen clause for the border. Colours are
    /// packed RGB numbers, and a back colour of -1 means no background.
    /// </summary>
    public class PolygonStyle : StyleBase, IEquatable<PolygonStyle>
    {
        private int _pattern;
        private int _foreColour;
        private int _backColour;
        private int _borderWidth;
        private int _borderStyle;
        private int _borderColour;

        public int Pattern { get { return _pattern; } }
        public int ForeColour { get { return _foreColour; } }
        public int BackColour { get { return _backColour; } }
        public int BorderWidth { get { return _borderWidth; } }
        public int BorderStyle { get { return _borderStyle; } }
        public int BorderColour { get { return _borderColour; } }

        public string BrushClause
        {
            get { return string.Format("Brush({0},{1},{2})", _pattern, _foreColour, _backColour); }
            set
            {
                MIBrush brush = new MIBrush(value);
                _pattern = brush.Pattern;
                _foreColour = brush.Foreground.ToArgb();
                _backColour = brush.Background == Color.Transparent ? -1 : brush.Background.ToArgb();
                MarkModified();
            }
        }

        public string PenClause
        {
            get { return new MIPen(_borderWidth, _borderStyle, Color.FromArgb(_borderColour)).ToString(); }
            set
            {
                MIPen pen = new MIPen(value);
                _borderWidth = pen.Width;
                _borderStyle = pen.Pattern;
                _borderColour = Color.FromArgb(0, pen.Foreground).ToArgb();
                MarkModified();
            }
        }

        /// <summary>
        /// Index 0 is the brush clause, 1 the pen clause.
        /// </summary>
        public string this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0:
                        return BrushClause;
                    case 1:
                        return PenClause;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        public PolygonStyle(string description, string comment, int pattern, int foreColour, int backColour, int borderWidth, int borderStyle, int borderColour, bool isNew, string group)
            : base(description, comment, isNew, group)
        {
            _pattern = pattern;
            _foreColour = foreColour;
            _backColour = backColour;
            _borderWidth = borderWidth;
            _borderStyle = borderStyle;
            _borderColour = borderColour;
        }

        public PolygonStyle(string description, string comment, string brushClause, string penClause, bool isNew, string group = "")
            : base(description, comment, isNew, group)
        {
            BrushClause = brushClause;
            PenClause = penClause;
            SetEntityState(isNew ? EntityStateType.Added : EntityStateType.Unchanged);
        }

        public override string ToString()
        {
            return BrushClause + " " + PenClause;
        }

        public bool Equals(PolygonStyle other)
        {
            return other != null && Description == other.Description && Comment == other.Comment && Group == other.Group
                && BrushClause == other.BrushClause && PenClause == other.PenClause;
        }
    }
}
