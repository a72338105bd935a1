using System.Collections.Generic;
using System.Data;
using PointClassification;
using Xunit;

namespace Galrono.Tests.PointClassificationTests
{
    public class AdvCalcEngineTests
    {
        private static DataTable Values(params double[] values)
        {
            DataTable table = new DataTable();
            table.Columns.Add("V", typeof(double));
            foreach (double v in values)
                table.Rows.Add(v);
            return table;
        }

        /// <summary>
        /// Matches the grouping methods, so each test can pass its own arguments through one
        /// helper.
        /// </summary>
        private delegate LUBPair[] Builder(DataTable table, out DataRow[] rows, AdvCalcEngine.AddRowDelegate add);

        // The class counts the builder reports, checked against the row bounds it returns.
        private static List<int> Counts(DataTable table, Builder build)
        {
            List<int> counts = new List<int>();
            DataRow[] rows;
            // The callback records the count of each class as it is added.
            LUBPair[] pairs = build(table, out rows, (d, lo, hi, p, count) => counts.Add(count));
            for (int i = 0; i < pairs.Length; i++)
                Assert.Equal(counts[i], pairs[i].UBound - pairs[i].LBound);
            return counts;
        }

        [Fact]
        public void LinearAndLogSplitTheSpanIntoEqualWidths()
        {
            DataTable oneToTen = Values(10, 9, 8, 7, 6, 5, 4, 3, 2, 1);
            // Values 1 to 10 span 9, in widths of 3: 1-3, 4-6, then 7-10 with the maximum in the
            // top class.
            Assert.Equal(new[] { 3, 3, 4 }, Counts(oneToTen, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupLinear(t, "V", "", "", 3, AdvCalcEngine.LinearSizeType.Value, out r, a)));
            DataTable decades = Values(1000, 1, 100, 10);
            // Logs 0 to 3 in widths of 1: {1}, {10}, {100, 1000}.
            Assert.Equal(new[] { 1, 1, 2 }, Counts(decades, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupLinear(t, "V", "", "", 3, AdvCalcEngine.LinearSizeType.Log, out r, a)));
        }

        [Fact]
        public void RankSplitsByPositionNotValue()
        {
            DataTable skewed = Values(1, 2, 3, 100, 1000);
            // Five rows in two classes by position: 2 and 3.
            Assert.Equal(new[] { 2, 3 }, Counts(skewed, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupRank(t, "V", "", "", 2, out r, a)));
            // By value, the half-way point 500.5 leaves 1, 2, 3 and 100 below it and 1000 above.
            Assert.Equal(new[] { 4, 1 }, Counts(skewed, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupLinear(t, "V", "", "", 2, AdvCalcEngine.LinearSizeType.Value, out r, a)));
        }

        [Fact]
        public void StdDevBreaksAtOneAndTwoDeviationsFromTheMean()
        {
            // Mean 5.5, deviation about 2.9: below 2.6, up to 8.4, up to 11.3, then above.
            DataTable oneToTen = Values(1, 2, 3, 4, 5, 6, 7, 8, 9, 10);
            Assert.Equal(new[] { 2, 6, 2, 0 }, Counts(oneToTen, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupStdDev(t, "V", "", "", out r, a)));
        }

        [Fact]
        public void UpperTailAndPercentileBreaks_SpanTheValuedRowsAfterTheNullRowsSortedFirst()
        {
            DataTable table = Values(5, 1, 3, 2, 4, 6, 7, 8, 9, 10);
            table.Rows.Add(System.DBNull.Value);
            table.Rows.Add(System.DBNull.Value);
            DataRow[] rows;
            // The two null rows sort first, so the first class starts at row 2.
            LUBPair[] tail = AdvCalcEngine.GroupUpperTail(table, "V", "", "", 6, out rows, (d, lo, hi, p, count) => { });
            // The callback may be null here.
            LUBPair[] halves = AdvCalcEngine.GetPercentileBreaks(table, "V", "", "", new double[] { 50, 100 }, out rows, null);
            foreach (LUBPair[] pairs in new[] { tail, halves })
            {
                Assert.Equal(2, pairs[0].LBound);
                // The last class ends at the row count, 12.
                Assert.Equal(rows.Length, pairs[pairs.Length - 1].UBound);
            }
        }

        [Fact]
        public void MeanClassesHoldEveryValue_TheTopOneRunsPastTheMaximum()
        {
            // Mean 6.75 of values from 1: below it eight, above it the rest, the outlier 40 too.
            DataTable au = Values(1, 1, 1, 1, 1, 1, 1, 1, 10, 11, 12, 40);
            Assert.Equal(new[] { 8, 4 }, Counts(au, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupMean(t, "V", "", "", out r, a)));
        }
    }
}
