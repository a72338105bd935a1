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

        [Fact]
        public void ASectionLineRunsAlongItsNorthBasedOrientation()
        {
            object engine = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Galrono.Drillholes.DeSurveyEngine));
            var end = (Galrono.Core.Geometry.IPoint2D)((System.Array)Reflect.Call(engine, "CreateSectionLine", 100.0, 200.0, 50.0, 90.0)).GetValue(1);
            Assert.Equal(150.0, end.X, 3);
            Assert.Equal(200.0, end.Y, 3);
        }
    }
}
