using System.Data;
using System.Runtime.Serialization;
using Galrono.StructureSymbols;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;
using Xunit;

namespace Galrono.Tests.StructureSymbols
{
    public class StructureSymbolTests
    {
        // The constructors draw on the host's map at once; these rules need no host, so the
        // symbol is made without running a constructor.
        private static StructureSymbol NoHost()
        {
            return (StructureSymbol)FormatterServices.GetUninitializedObject(typeof(StructureSymbol));
        }

        [Fact]
        public void SymbolLookup_PicksTheCharacterForCodeAndDip()
        {
            StructureSymbol symbol = NoHost();

            Assert.Equal(StructureSymbol.SymbolAsciiCode.BeddingHorizontal, symbol.GetSymbolAsciiCodeForDiscoverCode(1, 0));
            Assert.Equal(StructureSymbol.SymbolAsciiCode.BeddingVertical, symbol.GetSymbolAsciiCodeForDiscoverCode(1, 90));
            Assert.Equal(StructureSymbol.SymbolAsciiCode.Bedding, symbol.GetSymbolAsciiCodeForDiscoverCode(1, 45));
            Assert.Equal(StructureSymbol.SymbolAsciiCode.Unknown, symbol.GetSymbolAsciiCodeForDiscoverCode(999, 45));
        }

        [Fact]
        public void DipAndDipDirection_AreCheckedAndTurnedForTheUsaFont()
        {
            StructureSymbol symbol = NoHost();
            double azimuth = 300;

            Assert.True(symbol.isDipValid(-99));
            Assert.False(symbol.isDipValid(91));
            Assert.True(symbol.isDipDirectionValid(18, "ET Structural", ref azimuth));
            Assert.False(symbol.isDipDirectionValid(18, "ET Structural USA", ref azimuth));
            Assert.Equal(390, azimuth);
            Assert.False(StructureSymbol.PlotDipForStruct(71));
            Assert.True(StructureSymbol.PlotDipForStruct(33));
        }

        [Fact]
        public void ProcessTable_WithNothingToDraw_StopsBeforeTheMap()
        {
            StylesCollection<StructureStyle> symbols = new StylesCollection<StructureStyle>();
            Assert.False(NoHost().ProcessTable(new DataTable(), "Dip", "Azimuth", "Code", symbols));
            symbols.Add(new StructureStyle("Bedding", "", 33, 0, 24, "ET Structural", 0, 0f, 1, true, ""));
            Assert.False(NoHost().ProcessTable(null, "Dip", "Azimuth", "Code", symbols));
        }
    }
}
