using System.Data;
using System.Globalization;
using System.Threading;
using Xunit;
using SurveyDrillhole = Compositing.Drillhole;

namespace Galrono.Tests.CompositingTests
{
    public class DrillholeTests
    {
        // A desurveyed survey table: one row a station, its depth, the length from the station
        // above and its elevation. "O'Neil" runs straight down from RL 100; "H2" is another hole.
        private static DataTable Surveys(bool upwards = false)
        {
            DataTable table = new DataTable("Survey");
            table.Columns.Add("CollarID_DB", typeof(string));
            table.Columns.Add("Depth_DB", typeof(double));
            table.Columns.Add("MidZ_DB", typeof(double));
            table.Columns.Add("SegmentLength_DB", typeof(double));
            // H2's stations come first, so a lookup has to filter by hole id rather than take the
            // first rows. The apostrophe in "O'Neil" has to get through that filter.
            table.Rows.Add("H2", 0.0, 500.0, 0.0);
            table.Rows.Add("H2", 50.0, 450.0, 50.0);
            for (int i = 0; i < 4; i++)
                table.Rows.Add("O'Neil", 10.0 * i, upwards ? 100.0 + 10 * i : 100.0 - 10 * i, i == 0 ? 0.0 : 10.0);
            return table;
        }

        [Fact]
        public void TheRLAtADepthIsInterpolatedAlongTheHoleAndExtrapolatedPastItsEnd()
        {
            DataTable table = Surveys();
            double z = 0;
            Assert.True(SurveyDrillhole.GetHoleRLAtDepth(table, "O'Neil", 15, ref z));
            // Depth 15 lies halfway between RL 90 at depth 10 and RL 80 at depth 20, giving 85.
            Assert.Equal(85.0, z, 6);
            Assert.True(SurveyDrillhole.GetHoleRLAtDepth(table, "O'Neil", 40, ref z));
            // Depth 40 is past the last station at 30. The last two stations drop 10 per 10, so 70
            // - 10 = 60.
            Assert.Equal(60.0, z, 6);
            // Fewer than two stations give no line to follow.
            table.Rows.Add("One", 0.0, 10.0, 0.0);
            Assert.False(SurveyDrillhole.GetHoleRLAtDepth(table, "One", 5, ref z));
            Assert.False(SurveyDrillhole.GetHoleRLAtDepth(table, "None", 5, ref z));
        }

        [Fact]
        public void TheDepthAtAnRLIsInterpolatedExtrapolatedAndHeldAtTheCollar()
        {
            double depth = -1;
            Assert.True(SurveyDrillhole.GetHoleDepthAtRL(Surveys(), "O'Neil", 85, ref depth, false));
            Assert.Equal(15.0, depth, 6);
            // Below the end of the hole the last two stations are extrapolated.
            Assert.True(SurveyDrillhole.GetHoleDepthAtRL(Surveys(), "O'Neil", 60, ref depth, false));
            Assert.Equal(40.0, depth, 6);
            // Above the collar the depth is held at 0.
            Assert.True(SurveyDrillhole.GetHoleDepthAtRL(Surveys(), "O'Neil", 105, ref depth, false));
            // RL 105 would be depth -5, which is held at 0.
            Assert.Equal(0.0, depth, 6);
            // In an upward hole the elevation rises with depth.
            Assert.True(SurveyDrillhole.GetHoleDepthAtRL(Surveys(true), "O'Neil", 115, ref depth, true));
            // RL 115 lies between 110 at depth 10 and 120 at depth 20, giving 15.
            Assert.Equal(15.0, depth, 6);
            Assert.False(SurveyDrillhole.GetHoleDepthAtRL(Surveys(), "None", 85, ref depth, false));
        }

        [Fact]
        public void AFractionalRLIsReadTheSameWhereTheDecimalSeparatorIsAComma()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma. The culture is restored in finally so later
            // tests keep their own.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                double depth = -1;
                Assert.True(SurveyDrillhole.GetHoleDepthAtRL(Surveys(), "O'Neil", 85.5, ref depth, false));
                Assert.Equal(14.5, depth, 6);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheSurveyDepthRangeIsTheHolesOwnAndUnsetWithoutRows()
        {
            double min, max;
            SurveyDrillhole.GetSurveyMinMaxLength(Surveys(), "O'Neil", out min, out max);
            Assert.Equal(0.0, min);
            Assert.Equal(30.0, max);
            SurveyDrillhole.GetSurveyMinMaxLength(Surveys(), "None", out min, out max);
            // With no rows the range keeps its start values, so min ends up above max.
            Assert.Equal(int.MaxValue, min);
            Assert.Equal(int.MinValue, max);
        }
    }
}
