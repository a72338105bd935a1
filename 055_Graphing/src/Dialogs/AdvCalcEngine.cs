using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Galrono.Graph.PointData;

namespace Graphing.Dialogs
{
    /// <summary>
    /// Classes the points of a table by a field: equal ranges (of values, logs or exponents),
    /// distinct values, about the mean, by standard deviations, percentiles, the upper tail or
    /// rank. Each method orders the points by the field, returns where each class starts in
    /// that order and reports every class (description, bounds, share, count) through addRow.
    /// </summary>
    public static class AdvCalcEngine
    {
        /// <summary>
        /// percent is a fraction from 0 to 1 (count / number of valued points), not a value from 0
        /// to 100.
        /// </summary>
        public delegate void AddRowDelegate(string description, double lowerBound, double upperBound, double percent, int count);

        /// <summary>The points (of the sub query, when given) with a value, ordered by it.</summary>
        private static IPointData[] Ordered(DataManagerItem item, IEnumerable<IPointData> points, string field, string subQuery, out double[] values)
        {
            int column = item.Table.Columns.IndexOf(field);
            item.CacheColumn(field);
            if (!string.IsNullOrEmpty(subQuery))
            {
                DataTableBackingStore store = item.Table as DataTableBackingStore;
                if (store != null)
                {
                    DataTable table = store.Table;
                    // The rows matching the sub query go into a set, so each point is tested by
                    // its row without rescanning the selection.
                    HashSet<DataRow> rows = new HashSet<DataRow>(table.Select(subQuery));
                    // A point's Key is its row index. Keys at or past the row count are dropped
                    // rather than indexed.
                    points = points.Where(p => p.Key < table.Rows.Count && rows.Contains(table.Rows[p.Key]));
                }
            }
            // NaN and infinite values are dropped, so every method below works on finite values
            // sorted ascending, and values[i] belongs to ordered[i].
            IPointData[] ordered = points.Where(p => !float.IsNaN(p[column]) && !float.IsInfinity(p[column])).OrderBy(p => p[column]).ToArray();
            values = ordered.Select(p => (double)p[column]).ToArray();
            return ordered;
        }

        /// <summary>Cuts the ordered values at the upper bounds (the last class takes the rest) and reports the classes.</summary>
        private static int[] Classes(double[] values, double[] upperBounds, string[] names, AddRowDelegate addRow)
        {
            int[] breaks = new int[upperBounds.Length];
            int start = 0;
            // With no values the first lower bound is reported as 0.
            double lower = values.Length > 0 ? values[0] : 0;
            for (int c = 0; c < upperBounds.Length; c++)
            {
                // breaks[c] is the index in the ordered points where class c starts. An empty
                // class repeats the start of the next one.
                breaks[c] = start;
                int end = start;
                bool last = c == upperBounds.Length - 1;
                // A class takes values strictly below its upper bound, so a value equal to a bound
                // falls into the next class. The last class takes all that remain, whatever its
                // bound.
                while (end < values.Length && (last || values[end] < upperBounds[c]))
                    end++;
                if (addRow != null)
                    addRow(names[c], lower, upperBounds[c], values.Length == 0 ? 0 : (double)(end - start) / values.Length, end - start);
                // The next class's reported lower bound is this upper bound, not its own smallest
                // value.
                lower = upperBounds[c];
                start = end;
            }
            return breaks;
        }

        private static string Range(double low, double high)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0:G6} - {1:G6}", low, high);
        }

        public static int[] GroupLinear(DataManagerItem item, IEnumerable<IPointData> points, string field, string subQuery, int numRanges, LinearSizeType type, out IEnumerable<IPointData> ordered, AddRowDelegate addRow)
        {
            double[] values;
            ordered = Ordered(item, points, field, subQuery, out values);
            // Null when there are no values or no ranges, so callers must handle null.
            if (values.Length == 0 || numRanges < 1)
                return null;
            Func<double, double> to = v => v, from = v => v;
            if (type == LinearSizeType.Log)
            {
                // Values at or below zero are shifted so the minimum maps to 1. For example, a
                // minimum of -4 gives a shift of 5, and -4..96 becomes log10 of 1..101, which is
                // 0..2.004.
                double shift = values[0] <= 0 ? 1 - values[0] : 0;
                to = v => Math.Log10(v + shift);
                from = v => Math.Pow(10, v) - shift;
            }
            else if (type == LinearSizeType.Exp)
            {
                // Exponents are taken relative to the maximum, so the largest value maps to e^0 =
                // 1 and large values cannot overflow. With a maximum of 100, the value 90 maps to
                // e^-10.
                to = v => Math.Exp(v - values[values.Length - 1]);
                from = v => Math.Log(v) + values[values.Length - 1];
            }
            // Bounds are spaced equally in the transformed scale, then mapped back with from.
            double min = to(values[0]), max = to(values[values.Length - 1]);
            double[] bounds = new double[numRanges];
            string[] names = new string[numRanges];
            double low = values[0];
            for (int i = 0; i < numRanges; i++)
            {
                // The last bound is the maximum itself, avoiding round-trip error through from.
                // For example, linear values 0..10 in 4 ranges give bounds 2.5, 5, 7.5 and 10.
                bounds[i] = i == numRanges - 1 ? values[values.Length - 1] : from(min + (max - min) * (i + 1) / numRanges);
                names[i] = Range(low, bounds[i]);
                low = bounds[i];
            }
            return Classes(values, bounds, names, addRow);
        }

        /// <summary>One class per distinct value.</summary>
        public static int[] GroupGroup(DataManagerItem item, IEnumerable<IPointData> points, string field, string subQuery, out IEnumerable<IPointData> ordered, AddRowDelegate addRow)
        {
            double[] values;
            ordered = Ordered(item, points, field, subQuery, out values);
            double[] distinct = values.Distinct().ToArray();
            // Each distinct value's bound is the next distinct value, so a class holds exactly the
            // points equal to it. For example, 1, 1, 2, 5 gives bounds 2, 5, 5 and counts 2, 1, 1.
            double[] bounds = distinct.Select((v, i) => i + 1 < distinct.Length ? distinct[i + 1] : v).ToArray();
            return Classes(values, bounds, distinct.Select(v => v.ToString("G6", CultureInfo.CurrentCulture)).ToArray(), addRow);
        }

        /// <summary>Below and above the mean.</summary>
        public static int[] GroupMean(DataManagerItem item, IEnumerable<IPointData> points, string field, string subQuery, out IEnumerable<IPointData> ordered, AddRowDelegate addRow)
        {
            double[] values;
            ordered = Ordered(item, points, field, subQuery, out values);
            if (values.Length == 0)
                return null;
            double mean = values.Average();
            // A value equal to the mean counts as above the mean, because bounds are exclusive.
            return Classes(values, new[] { mean, values[values.Length - 1] }, new[] { "Below mean", "Above mean" }, addRow);
        }

        /// <summary>Minimum to mean - SD, to mean + SD, to mean + 2 SD, to maximum.</summary>
        public static int[] GroupStdDev(DataManagerItem item, IEnumerable<IPointData> points, string field, string subQuery, out IEnumerable<IPointData> ordered, AddRowDelegate addRow)
        {
            double[] values;
            ordered = Ordered(item, points, field, subQuery, out values);
            if (values.Length == 0)
                return null;
            double mean = values.Average();
            // Sample standard deviation (divided by n - 1). Math.Max keeps a single value from
            // dividing by zero and gives an SD of 0.
            double sd = Math.Sqrt(values.Sum(v => (v - mean) * (v - mean)) / Math.Max(1, values.Length - 1));
            return Classes(values, new[] { mean - sd, mean + sd, mean + 2 * sd, values[values.Length - 1] },
                new[] { "Minimum to mean - SD", "Mean - SD to mean + SD", "Mean + SD to mean + 2 SD", "Mean + 2 SD to maximum" }, addRow);
        }

        /// <summary>
        /// Interpolates linearly between the closest ranks. For 5 values at 0.3, the position is
        /// 1.2, giving sorted[1] + 0.2 * (sorted[2] - sorted[1]).
        /// </summary>
        private static double Percentile(double[] sorted, double fraction)
        {
            if (sorted.Length == 0)
                return double.NaN;
            double position = fraction * (sorted.Length - 1);
            int below = (int)Math.Floor(position);
            // Clamped so a fraction of 1 reads the last value without going past the end.
            int above = Math.Min(sorted.Length - 1, below + 1);
            return sorted[below] + (sorted[above] - sorted[below]) * (position - below);
        }

        /// <summary>Classes of equal counts (numRanges quantiles).</summary>
        public static int[] GroupPercentile(DataManagerItem item, IEnumerable<IPointData> points, string field, string subQuery, int numRanges, out IEnumerable<IPointData> ordered, AddRowDelegate addRow)
        {
            double[] values;
            ordered = Ordered(item, points, field, subQuery, out values);
            if (values.Length == 0 || numRanges < 1)
                return null;
            // The bound at i/numRanges for i = 1..numRanges, so the last one is the maximum. Ties
            // at a bound move to the next class, so counts can differ.
            double[] bounds = Enumerable.Range(1, numRanges).Select(i => Percentile(values, (double)i / numRanges)).ToArray();
            // Integer percentages, so 3 ranges give 0-33%, 33-66% and 66-100%.
            string[] names = Enumerable.Range(0, numRanges).Select(i => string.Format("{0}-{1}%", 100 * i / numRanges, 100 * (i + 1) / numRanges)).ToArray();
            return Classes(values, bounds, names, addRow);
        }

        /// <summary>The classes 0-60, 60-80, 80-90, 90-95, 95-98, 98-100 % (6), or 0-30 ... 99-100 % (8).</summary>
        public static int[] GroupUpperTail(DataManagerItem item, IEnumerable<IPointData> points, string field, string subQuery, int numRanges, out IEnumerable<IPointData> ordered, AddRowDelegate addRow)
        {
            double[] values;
            ordered = Ordered(item, points, field, subQuery, out values);
            int[] cuts;
            // Only 6 or 8 classes are supported. Any other count returns null.
            if (numRanges == 6)
                cuts = new[] { 0, 60, 80, 90, 95, 98, 100 };
            else if (numRanges == 8)
                cuts = new[] { 0, 30, 60, 80, 90, 95, 98, 99, 100 };
            else
                return null;
            // The leading 0 is skipped, because each class is given by its upper cut only.
            double[] bounds = cuts.Skip(1).Select(c => Percentile(values, c / 100.0)).ToArray();
            string[] names = Enumerable.Range(0, numRanges).Select(i => string.Format("{0}-{1}%", cuts[i], cuts[i + 1])).ToArray();
            return Classes(values, bounds, names, addRow);
        }

        /// <summary>Classes of equal rank spans (equal counts, ties kept together).</summary>
        public static int[] GroupRank(DataManagerItem item, IEnumerable<IPointData> points, string field, string subQuery, int numRanges, out IEnumerable<IPointData> ordered, AddRowDelegate addRow)
        {
            double[] values;
            ordered = Ordered(item, points, field, subQuery, out values);
            if (values.Length == 0 || numRanges < 1)
                return null;
            double[] bounds = new double[numRanges];
            string[] names = new string[numRanges];
            for (int i = 0; i < numRanges; i++)
            {
                // For 10 distinct values in 3 ranges, the ranks are 4 and 7, so the classes hold
                // indices 0-3, 4-6 and 7-9. Values tied with the bound value go to the next class.
                int rank = Math.Min(values.Length - 1, (int)Math.Ceiling((double)values.Length * (i + 1) / numRanges));
                bounds[i] = i == numRanges - 1 ? values[values.Length - 1] : values[rank];
                names[i] = string.Format("Rank {0}-{1}", values.Length * i / numRanges + 1, values.Length * (i + 1) / numRanges);
            }
            return Classes(values, bounds, names, addRow);
        }

        /// <summary>Classes ending at the given percentiles (0-100).</summary>
        public static int[] GetPercentileBreaks(DataManagerItem item, IEnumerable<IPointData> points, string field, string subQuery, double[] percentiles, out IEnumerable<IPointData> ordered, AddRowDelegate addRow)
        {
            double[] values;
            ordered = Ordered(item, points, field, subQuery, out values);
            // Percentiles are given from 0 to 100. There is one class per entry, and the last one
            // takes the rest whatever its value.
            double[] bounds = percentiles.Select(p => Percentile(values, p / 100.0)).ToArray();
            string[] names = percentiles.Select(p => p.ToString("G4", CultureInfo.CurrentCulture) + "%").ToArray();
            return Classes(values, bounds, names, addRow);
        }
    }
}
