using System;
using Galrono.StylesLibrary.BaseLibrary;

namespace Galrono.StylesLibrary.Styles
{
    /// <summary>
    /// A text style: the parts of a Font clause. Text picklists also hold plain values with a
    /// fixed font.
    /// </summary>
    public class TextStyle : StyleBase, IEquatable<TextStyle>
    {
        private string _fontName;
        private int _fontStyle;
        private int _size;
        private int _foreColour;
        private int _backColour;

        public string FontName { get { return _fontName; } }
        public int FontStyle { get { return _fontStyle; } }
        public int Size { get { return _size; } }
        public int ForeColour { get { return _foreColour; } }
        public int BackColour { get { return _backColour; } }

        /// <summary>
        /// The Font clause; setting it replaces every part of the font.
        /// </summary>
        public string Clause
        {
            get { return MIFont.CreateFont(_fontName ?? string.Empty, _fontStyle, _size, _foreColour, _backColour).ToString(); }
            set
            {
                SetFrom(new MIFont(value));
                MarkModified();
            }
        }

        public TextStyle(string description, string comment, string fontName, int fontStyle, int size, int foreColour, int backColour, bool isNew, string group)
            : base(description, comment, isNew, group)
        {
            _fontName = fontName;
            _fontStyle = fontStyle;
            _size = size;
            _foreColour = foreColour;
            _backColour = backColour;
        }

        public TextStyle(string description, string comment, string fontClause, bool isNew, string group)
            : base(description, comment, isNew, group)
        {
            SetFrom(new MIFont(fontClause));
        }

        private void SetFrom(MIFont font)
        {
            _fontName = font.FontName;
            _fontStyle = font.Style;
            _size = font.Size;
            _foreColour = font.ForeColor;
            _backColour = font.BackColor;
        }

        public override string ToString()
        {
            return Clause;
        }

        public bool Equals(TextStyle other)
        {
            return other != null && Description == other.Description && Comment == other.Comment && Group == other.Group
                && Clause == other.Clause;
        }
    }
}
