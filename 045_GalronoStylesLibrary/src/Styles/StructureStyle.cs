using System;
using Galrono.StylesLibrary.BaseLibrary;

namespace Galrono.StylesLibrary.Styles
{
    /// <summary>
    /// A structural-geology symbol: a TrueType font character with the code it stands for.
    /// </summary>
    public class StructureStyle : StyleBase, IEquatable<StructureStyle>
    {
        private readonly PointStyle _symbol;
        private int _discoverCode;

        public SymbolType PointStyleType { get { return _symbol.PointStyleType; } }
        public int Shape { get { return _symbol.Shape; } }
        public int Colour { get { return _symbol.Colour; } }
        public int Size { get { return _symbol.Size; } }
        public string FontName { get { return _symbol.FontName; } }
        public int FontStyle { get { return _symbol.FontStyle; } }
        public float Rotation { get { return _symbol.Rotation; } }

        public int DiscoverCode
        {
            get { return _discoverCode; }
            set { if (_discoverCode != value) { _discoverCode = value; MarkModified(); } }
        }

        public string Clause
        {
            get { return _symbol.Clause; }
            set
            {
                _symbol.SetFrom(new MISymbol(value));
                MarkModified();
            }
        }

        public StructureStyle(string description, string comment, int shape, int colour, int size, string fontName, int fontStyle, float rotation, int discoverCode, bool isNew, string group)
            : base(description, comment, isNew, group)
        {
            _symbol = PointStyle.CreateTrueType(description, comment, shape, colour, size, fontName, fontStyle, rotation, isNew, group);
            _discoverCode = discoverCode;
        }

        /// <summary>
        /// The same symbol as a point style.
        /// </summary>
        public PointStyle AsPointStyle()
        {
            return PointStyle.CreatePointFromClause(Description, Comment, Clause, EntityState == EntityStateType.Added, Group);
        }

        public override string ToString()
        {
            return Clause;
        }

        public bool Equals(StructureStyle other)
        {
            return other != null && Description == other.Description && Comment == other.Comment
                && DiscoverCode == other.DiscoverCode && Clause == other.Clause;
        }
    }
}
