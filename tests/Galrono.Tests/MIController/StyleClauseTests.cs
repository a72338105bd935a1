using Xunit;

namespace Galrono.Tests.MIController
{
    using Galrono.Core.MIController;

    public class StyleClauseTests
    {
        [Fact]
        public void PenParsesAndRebuildsClause()
        {
            // Spaces in the clause are accepted on parse, but ToString writes none.
            var pen = new MIPen("Pen (2, 5, 255)");
            Assert.Equal(new[] { 2, 5, 255 }, new[] { pen.Width, pen.Pattern, pen.Color });
            pen.Color = 16711680;
            Assert.Equal("Pen(2,5,16711680)", pen.ToString());
            // A pen clause needs all three parts.
            Assert.Throws<GalronoInvalidParameterException>(() => new MIPen("Pen(1,2)"));
        }

        [Fact]
        public void BrushBackColorIsOptional()
        {
            var brush = new MIBrush("Brush(2, 255)");
            // An omitted back color reads as -1 and is still written out.
            Assert.Equal(-1, brush.BackColor);
            Assert.Equal("Brush(2,255,-1)", brush.ToString());
            brush.BackColor = 65535;
            Assert.Equal("Brush(2,255,65535)", brush.ToString());
            Assert.Throws<GalronoInvalidParameterException>(() => new MIBrush("Brush(2)"));
        }

        [Fact]
        public void SymbolKindFollowsPartCount()
        {
            // The part count decides the kind: three parts make a simple symbol and six, with a
            // font name, make a font symbol.
            Assert.Equal(SymbolType.Simple, new MISymbol("Symbol(35,0,12)").SymbolType);
            var font = new MISymbol("Symbol(40,255,14,\"MapInfo Symbols\",0,0)");
            Assert.Equal(SymbolType.Font, font.SymbolType);
            Assert.Equal("MakeFontSymbol(40,255,14,\"MapInfo Symbols\",0,0)", font.ToMakeSymbolString());
            // A quoted name in first place makes a custom symbol.
            var custom = new MISymbol("Symbol(\"PIN1-32\",255,24,0)");
            Assert.Equal(SymbolType.Custom, custom.SymbolType);
            // The conversion keeps the color (255) and size (24).
            Assert.Equal("Symbol(32,255,24)", custom.GetSymbolAsType(SymbolType.Simple).ToString());
            Assert.Throws<GalronoInvalidParameterException>(() => new MISymbol("Symbol(1,2)"));
        }

        [Fact]
        public void FontNameIsUnquotedAndBackColorOptional()
        {
            var font = new MIFont("Font(\"Arial\",1,10,0)");
            Assert.Equal("Arial", font.FontName);
            Assert.Equal("Font(\"Arial\",1,10,0,-1)", font.ToString());
            // A name given with its quotes is accepted, and 0xffffff as the back color comes back
            // as -1, while 255 is kept.
            Assert.Equal(-1, MIFont.CreateFont("\"Arial\"", 1, 10, 0, 0xffffff).BackColor);
            Assert.Equal("Font(\"Arial\",1,10,0,255)", MIFont.CreateFont("Arial", 1, 10, 0, 255).ToString());
        }
    }
}
