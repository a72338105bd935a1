using System;
using System.Drawing;
using Galrono.StylesLibrary.BaseLibrary;

namespace Galrono.StylesLibrary.Styles
{
    /// <summary>
    /// A line style: the width, pattern and colour of a Pen clause.
    /// </summary>
    public class LineStyle : StyleBase, IEquatable<LineStyle>
    {
        private int _width;
        private int _style;
        private int _lineColour;

        public int Width { get { return _width; } }
        public int Style { get { return _style; } }
        public int LineColour { get { return _lineColour; } }

        /// <summary>
        /// The Pen clause; setting it replaces width, pattern and colour.
        /// </summary>
        public string Clause
        {
            get { return new MIPen(_width, _style, Color.FromArgb(_lineColour)).ToString(); }
            set
            {
                SetFrom(new MIPen(value));
                MarkModified();
            }
        }

        public LineStyle(string description, string comment, int width, int style, int lineColour, bool isNew, string group)
            : base(description, comment, isNew, group)
        {
            _width = width;
            _style = style;
            _lineColour = lineColour;
        }

        public LineStyle(string description, string comment, string penClause, bool isNew, string group = "")
            : base(description, comment, isNew, group)
        {
            SetFrom(new MIPen(penClause));
        }

        private void SetFrom(MIPen pen)
        {
            _width = pen.Width;
            _style = pen.Pattern;
            _lineColour = Color.FromArgb(0, pen.Foreground).ToArgb();
        }

        public override string ToString()
        {
            return Clause;
        }

        public bool Equals(LineStyle other)
        {
            return other != null && Description == other.Description && Comment == other.Comment && Group == other.Group
                && Width == other.Width && Style == other.Style && LineColour == other.LineColour;
        }
    }
}
