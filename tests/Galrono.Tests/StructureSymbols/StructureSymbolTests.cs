/*
 * Tests the rules for choosing structure symbols and the MapBasic that draws them. The rules that
 * need no map run on a StructureSymbol created without its constructor. The drawing tests build a
 * real symbol on an MIConnection whose host is the Host class. Host answers a fixed set of Eval
 * expressions and records every Do command, so the assertions can inspect the MapBasic that was
 * sent.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using Interop.MapInfo;
using Galrono.StructureSymbols;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;
using Xunit;

namespace Galrono.Tests.StructureSymbols
{
    public class StructureSymbolTests
    {
        // Plays the host's part: Structures is a layer of map window 3, the front window, and
        // its rows load; the MapBasic sent is recorded.
        private class Host : DMapInfo
        {
            /// <summary>
            /// Every command passed to Do, in order; the drawing tests search it afterwards.
            /// </summary>
            public List<string> Done = new List<string>();
            /// <summary>
            /// Keys must match the sent expression text character for character; any other
            /// expression gets the empty string from Eval.
            /// </summary>
            public Dictionary<string, string> Answers = new Dictionary<string, string>
            {
                { "FrontWindow()", "3" }, { "WindowInfo(3, 3)", "1" }, { "MapperInfo(3, 9)", "1" }, { "LayerInfo(3, 1, 1)", "Structures" },
            };

            public string Eval(string expression)
            {
                string answer;
                return Answers.TryGetValue(expression, out answer) ? answer : "";
            }

            public void Do(string command) { Done.Add(command); }

            public object MBApplications { get { return null; } }
        }

        /// <summary>
        /// Hosts.WithoutHost supplies the connection, and its private host field is then pointed at
        /// the given Host so that every Eval and Do call lands there.
        /// </summary>
        private static MIConnection Connect(Host host)
        {
            MIConnection mapInfo = Hosts.WithoutHost();
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            return mapInfo;
        }

        // The constructors draw on the host's map at once; these rules need no host, so the
        // symbol is made without running a constructor.
        private static StructureSymbol NoHost()
        {
            // GetUninitializedObject leaves every field at its default, so only members that use
            // no instance state can be called on the result.
            return (StructureSymbol)FormatterServices.GetUninitializedObject(typeof(StructureSymbol));
        }

        [Fact]
        public void SymbolLookup_PicksTheCharacterForCodeAndDip()
        {
            StructureSymbol symbol = NoHost();

            // Code 1 picks a bedding character by dip: 0 gives the horizontal one, 90 the vertical
            // one and 45, between them, the plain one; an unknown code such as 999 gives Unknown.
            Assert.Equal(StructureSymbol.SymbolAsciiCode.BeddingHorizontal, symbol.GetSymbolAsciiCodeForDiscoverCode(1, 0));
            Assert.Equal(StructureSymbol.SymbolAsciiCode.BeddingVertical, symbol.GetSymbolAsciiCodeForDiscoverCode(1, 90));
            Assert.Equal(StructureSymbol.SymbolAsciiCode.Bedding, symbol.GetSymbolAsciiCodeForDiscoverCode(1, 45));
            Assert.Equal(StructureSymbol.SymbolAsciiCode.Unknown, symbol.GetSymbolAsciiCodeForDiscoverCode(999, 45));
        }

        [Fact]
        public void DipAndDipDirection_AreCheckedAndTurnedForTheUsaFont()
        {
            StructureSymbol symbol = NoHost();
            // With the plain font 300 is accepted; after the USA-font call the ref value reads 30.
            double azimuth = 300;

            Assert.True(symbol.isDipValid(-99));
            Assert.False(symbol.isDipValid(91));
            Assert.True(symbol.isDipDirectionValid(18, "ET Structural", ref azimuth));
            Assert.True(symbol.isDipDirectionValid(18, "ET Structural USA", ref azimuth));
            Assert.Equal(30, azimuth);
            // 361 is past a full turn and is rejected.
            azimuth = 361;
            Assert.False(symbol.isDipDirectionValid(36, "ET Structural", ref azimuth));
            // false for 71 and true for 33.
            Assert.False(StructureSymbol.PlotDipForStruct(71));
            Assert.True(StructureSymbol.PlotDipForStruct(33));
        }

        [Fact]
        public void ProcessTable_WithNothingToDraw_StopsBeforeTheMap()
        {
            StylesCollection<StructureStyle> symbols = new StylesCollection<StructureStyle>();
            // Both calls run on a symbol with no connection set. The second call adds a style
            // first, so in that call the null table, not an empty style list, is what makes
            // ProcessTable return false.
            Assert.False(NoHost().ProcessTable(new DataTable(), "Dip", "Azimuth", "Code", symbols));
            symbols.Add(new StructureStyle("Bedding", "", 33, 0, 24, "ET Structural", 0, 0f, 1, true, ""));
            Assert.False(NoHost().ProcessTable(null, "Dip", "Azimuth", "Code", symbols));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ProcessTable_DrawsTheSymbols_ThenPutsTheUsersFontBack(bool processingTable)
        {
            Host host = new Host();
            // processingTable is passed to the constructor both ways, and the result and the font
            // bracketing below must hold either way.
            StructureSymbol symbol = new StructureSymbol(Connect(host), "Structures", processingTable);
            DataTable table = new DataTable();
            table.Columns.Add("Dip", typeof(double));
            table.Columns.Add("Azimuth", typeof(double));
            table.Columns.Add("Code", typeof(int));
            // One row with dip 45, azimuth 120 and code 1; the Bedding style below carries 1 in
            // the same position where a StructureStyle carries its DiscoverCode.
            table.Rows.Add(45.0, 120.0, 1);
            StylesCollection<StructureStyle> symbols = new StylesCollection<StructureStyle>();
            symbols.Add(new StructureStyle("Bedding", "", 33, 0, 24, "ET Structural", 0, 0f, 1, true, ""));

            Assert.True(symbol.ProcessTable(table, "Dip", "Azimuth", "Code", symbols));
            // The drawn symbol is written into row 1 of the Structures layer by an Update command.
            Assert.Contains("Update Structures Set Obj = symbObj Where RowID = 1", host.Done);
            // Only the commands that mention Font are kept: the first must save the user's font
            // and the last must restore it, so everything drawn in between uses the symbol font.
            List<string> fonts = host.Done.Where(c => c.Contains("Font")).ToList();
            Assert.Equal("currentFont=CurrentFont()", fonts.First());
            Assert.Equal("Set Style Font currentFont", fonts.Last());
        }

        [Fact]
        public void UpdateSymbol_WritesAFractionalRotationWithAPointInAnyCulture()
        {
            Host host = new Host();
            StructureSymbol symbol = new StructureSymbol(Connect(host), "Structures");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture formats 120.5 with a decimal comma, but the MapBasic command must
            // still use a point.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The rotation passed is 120.5, and the command below carries 360 - 120.5 = 239.5.
                Assert.True(symbol.UpdateSymbol(1, 33, 0, 24, "ET Structural", 0, 120.5));
            }
            finally
            {
                // The culture is restored in finally, so a failed assertion does not leave later
                // tests running in German culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Contains(host.Done, c => c.EndsWith("MakeFontSymbol(33, 0, 24, \"ET Structural\", 0, 239.5)"));
        }
    }
}
