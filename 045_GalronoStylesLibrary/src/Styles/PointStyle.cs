using System;
using Galrono.StylesLibrary.BaseLibrary;

namespace Galrono.StylesLibrary.Styles
{
    /// <summary>
    /// A point symbol: a built-in shape, a TrueType font character or a bitmap file, kept as the
    /// parts of its Symbol clause.
    /// </summary>
    public class PointStyle : StyleBase, IEquatable<PointStyle>
    {
        private SymbolType _pointStyleType;
        private int _shape;
        private int _colour;
        private int _size;
        private string _fontName;
        private int _fontStyle;
        private float _rotation;
        private string _fileName;
        private int _customStyle;

        public SymbolType PointStyleType { get { return _pointStyleType; } }
        public int Shape { get { return _shape; } }
        public int Colour { get { return _colour; } }
        public int Size { get { return _size; } }
        public string FontName { get { return _fontName; } }
        public int FontStyle { get { return _fontStyle; } }
        public float Rotation { get { return _rotation; } }
        public string FileName { get { return _fileName; } }
        public int CustomStyle { get { return _customStyle; } }

        /// <summary>
        /// The Symbol clause; setting it replaces every part of the symbol.
        /// </summary>
        public string Clause
        {
            get { return ToSymbol().ToString(); }
            set
            {
                SetFrom(new MISymbol(value));
                MarkModified();
            }
        }

        protected PointStyle(string description, string comment, bool isNew, string group)
            : base(description, comment, isNew, group)
        {
        }

        public static PointStyle CreateMapInfo(string description, string comment, int shape, int colour, int size, bool isNew, string group)
        {
            PointStyle style = new PointStyle(description, comment, isNew, group);
            style.SetFrom(new MISymbol(shape, colour, size));
            return style;
        }

        public static PointStyle CreateTrueType(string description, string comment, int shape, int colour, int size, string fontName, int fontStyle, float rotation, bool isNew, string group)
        {
            PointStyle style = new PointStyle(description, comment, isNew, group);
            style.SetFrom(new MISymbol(shape, colour, size, fontName, fontStyle, rotation));
            return style;
        }

        public static PointStyle CreateBitMap(string description, string comment, string fileName, int colour, int size, int customStyle, bool isNew, string group)
        {
            PointStyle style = new PointStyle(description, comment, isNew, group);
            style.SetFrom(new MISymbol(fileName, colour, size, customStyle));
            return style;
        }

        public static PointStyle CreatePointFromClause(string description, string comment, string symbolClause, bool isNew, string group = "")
        {
            PointStyle style = new PointStyle(description, comment, isNew, group);
            style.SetFrom(new MISymbol(symbolClause));
            return style;
        }

        internal void SetFrom(MISymbol symbol)
        {
            _pointStyleType = symbol.SymbolType;
            _shape = symbol.Shape;
            _colour = symbol.Color;
            _size = symbol.Size;
            _fontName = symbol.FontName;
            _fontStyle = symbol.FontStyle;
            _rotation = symbol.Rotation;
            _fileName = symbol.FileName;
            _customStyle = symbol.CustomStyle;
        }

        internal MISymbol ToSymbol()
        {
            switch (_pointStyleType)
            {
                case SymbolType.TrueType:
                    return new MISymbol(_shape, _colour, _size, _fontName, _fontStyle, _rotation);
                case SymbolType.Bitmap:
                    return new MISymbol(_fileName, _colour, _size, _customStyle);
                default:
                    return new MISymbol(_shape, _colour, _size);
            }
        }

        public override string ToString()
        {
            return Clause;
        }

        public bool Equals(PointStyle other)
        {
            return other != null && Description == other.Description && Comment == other.Comment && Group == other.Group
                && Clause == other.Clause;
        }
    }
}
