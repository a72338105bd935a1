using System.Collections.Generic;
using System.Data;
using windowAnimator;
using Xunit;

namespace Galrono.Tests.WindowAnimatorTests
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
        /// A named delegate is needed because a lambda with an out parameter must have typed
        /// parameters.
        /// </summary>
        private delegate LUBPair[] Builder(DataTable table, out DataRow[] rows, AdvCalcEngine.AddRowDelegate add);

        // The class counts the builder reports, checked against the row bounds it returns.
        private static List<int> Counts(DataTable table, Builder build)
        {
            List<int> counts = new List<int>();
            DataRow[] rows;
            // The add callback receives each class's count, in class order.
            LUBPair[] pairs = build(table, out rows, (d, lo, hi, p, count) => counts.Add(count));
            for (int i = 0; i < pairs.Length; i++)
                Assert.Equal(counts[i], pairs[i].UBound - pairs[i].LBound);
            return counts;
        }

        [Fact]
        public void LinearAndLogSplitTheSpanIntoEqualWidths()
        {
            // The rows are sorted before grouping. The span 1 to 10 gives widths of 3: 1 to 4, 4
            // to 7, then 7 to 10, with the top bound in the last class.
            DataTable oneToTen = Values(10, 9, 8, 7, 6, 5, 4, 3, 2, 1);
            Assert.Equal(new[] { 3, 3, 4 }, Counts(oneToTen, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupLinear(t, "V", "", "", 3, AdvCalcEngine.LinearSizeType.Value, out r, a)));
            // In log terms the span is 0 to 3, one decade per class: 1, 10, then 100 and 1000
            // together.
            DataTable decades = Values(1000, 1, 100, 10);
            Assert.Equal(new[] { 1, 1, 2 }, Counts(decades, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupLinear(t, "V", "", "", 3, AdvCalcEngine.LinearSizeType.Log, out r, a)));
        }

        [Fact]
        public void RankSplitsByPositionNotValue()
        {
            DataTable skewed = Values(1, 2, 3, 100, 1000);
            // Five rows split into 2 by position give 2 and 3, with the extra row in the last
            // class.
            Assert.Equal(new[] { 2, 3 }, Counts(skewed, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupRank(t, "V", "", "", 2, out r, a)));
            // By value, the span 1 to 1000 breaks at 500.5, so only 1000 lands above it.
            Assert.Equal(new[] { 4, 1 }, Counts(skewed, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupLinear(t, "V", "", "", 2, AdvCalcEngine.LinearSizeType.Value, out r, a)));
        }

        [Fact]
        public void StdDevBreaksAtOneAndTwoDeviationsFromTheMean()
        {
            // Mean 5.5, deviation about 2.9: below 2.6, up to 8.4, up to 11.3, then above.
            DataTable oneToTen = Values(1, 2, 3, 4, 5, 6, 7, 8, 9, 10);
            // The empty top class is still reported, with a count of 0.
            Assert.Equal(new[] { 2, 6, 2, 0 }, Counts(oneToTen, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupStdDev(t, "V", "", "", out r, a)));
        }

        [Fact]
        public void MeanPutsTheLargestValuesAboveTheMean()
        {
            // Mean 20.8: four values below, and 100 (past twice the mean) above it.
            DataTable skewed = Values(1, 1, 1, 1, 100);
            Assert.Equal(new[] { 4, 1 }, Counts(skewed, (DataTable t, out DataRow[] r, AdvCalcEngine.AddRowDelegate a) =>
                AdvCalcEngine.GroupMean(t, "V", "", "", out r, a)));
        }
    }
}
