using System.Globalization;
using System.Threading;
using Galrono;
using Xunit;

namespace Galrono.Tests.Library
{
    public class SymbolTests
    {
        [Fact]
        public void AFontSymbolWithAFractionalRotationKeepsItsClauseOnACommaDecimalMachine()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // With a comma as the decimal separator, 22.5 would split into two clause arguments.
            // The clause has to keep a point and parse back to the same rotation.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string clause = new MISymbol(35, 255, 12, "MapInfo Symbols", 0, 22.5f).ToString();

                Assert.Equal("Symbol(35,255,12,\"MapInfo Symbols\",0,22.5)", clause);
                Assert.Equal(22.5f, new MISymbol(clause).Rotation);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
