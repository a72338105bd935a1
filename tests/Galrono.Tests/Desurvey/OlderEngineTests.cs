using Xunit;

namespace Galrono.Tests.DesurveyTests
{
    public class OlderEngineTests
    {
        [Fact]
        public void DepthsAreScaledFromTheirUnitsToTheTableUnits()
        {
            Assert.Equal(0.3048, Galrono.Drillholes.DeSurveyEngine.DepthConversionFactor("m", "ft"), 9);
            Assert.Equal(1 / 0.3048, Galrono.Drillholes.DeSurveyEngine.DepthConversionFactor("FT", "m"), 9);
            Assert.Equal(1.0, Galrono.Drillholes.DeSurveyEngine.DepthConversionFactor("ft", "fathoms"));
        }
    }
}
