/*
 * Splits one column of a DataTable into ranges for a breakdown. The numeric methods walk the
 * values in order and record each range as a LUBPair of indices into the rows array they return
 * through their out parameter. GroupGroup builds its ranges from the run starts that
 * GetFieldDistinctArray returns. GroupByDateTime buckets rows with LINQ and rebuilds the rows
 * array so that each bucket is contiguous. Every method reports each range to the AddRowDelegate
 * callback as a label, two bounds, a fraction and a count. The date helpers give each date a group
 * key, a sort key and a label, and DescriptionToString turns that label back into a compact value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using Galrono;

namespace windowAnimator
{
    /// <summary>
    /// Holds no state. Each call reads the table again, so its result depends only on its
    /// arguments, the table contents and the current culture.
    /// </summary>
    public class AdvCalcEngine
    {
        /// <summary>
        /// Called once per range, in range order. It receives a label, a lower and upper bound, the
        /// range's share of the counted values as a fraction from 0 to 1, and the number of values
        /// in the range. Depending on the method, the bounds are data values, percent points, range
        /// positions or yyyymmdd week numbers.
        /// </summary>
        public delegate void AddRowDelegate(string description, double lowerBound, double upperBound, double percent, int count);
        /// <summary>
        /// The transform GroupLinear applies before cutting ranges: raw value, base-10 logarithm or
        /// natural exponential.
        /// </summary>
        public enum LinearSizeType { Value, Log, Exp};

        #region Grouping, Ranges, etc.
        /// <summary>
        /// Cuts the values at fixed percentiles that get narrower toward the top, so most ranges
        /// fall in the upper tail. Only 6 or 8 ranges are supported. Any other count returns null
        /// after the read and before the callback is ever called.
        /// </summary>
        public static LUBPair[] GroupUpperTail(DataTable table, string field, string filter, string subQuery, int numRanges, out DataRow[] rows, AddRowDelegate addRowDelegate)
        {
            LUBPair[] pairs;
            double minValue, maxValue;
            double lowBound;
            double upBound;

            double[] values;

            int start = 0, nullCount = 0, i;
            int numSame;

            double[] percentiles = new double[numRanges];
            string[] rangeNames = new string[numRanges];

            // Only the filter's length matters here: a non-empty filter makes the read pass
            // DataViewRowState.Added.
            if (filter.Length > 0)
            {
                // Null cells come back as NaN through the double.NaN default argument, and the NaN
                // checks below rely on that.
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows, DataViewRowState.Added);
            }
            else
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows);
            }
            // Counts the leading NaN run before the nulls are removed. Each pair is offset by this
            // count, so its indices point into rows, where those null rows still sit at the front.
            while (nullCount < values.Length && double.IsNaN(values[nullCount]))
            {
                nullCount++;
            }
            //moved off of the column, now get rid of nulls;
            values = Statistics.GetNonNullArray(values, true);

            // The minimum becomes the lower bound of the first range and of its label.
            Statistics.MinMaxNonInfinite(values, out minValue, out maxValue);

            pairs = new LUBPair[numRanges];
            if (numRanges == 6)
            {
                // Each cut is the value at that cumulative fraction, giving ranges of 0–60%,
                // 60–80%, 80–90%, 90–95%, 95–98% and 98–100%.
                percentiles[0] = Statistics.PercentileOfSorted(values, 0.60);
                percentiles[1] = Statistics.PercentileOfSorted(values, 0.80);
                percentiles[2] = Statistics.PercentileOfSorted(values, 0.90);
                percentiles[3] = Statistics.PercentileOfSorted(values, 0.95);
                percentiles[4] = Statistics.PercentileOfSorted(values, 0.98);
                // The top cut sits above the maximum so that the strict "< upBound" test below
                // still takes the maximum. The loop then adds one more, ending the last range at
                // maxValue + 2.
                percentiles[5] = maxValue + 1;

                rangeNames[0] = Resource.Item0_60;
                rangeNames[1] = Resource.Item60_80;
                rangeNames[2] = Resource.Item80_90;
                rangeNames[3] = Resource.Item90_95;
                rangeNames[4] = Resource.Item95_98;
                rangeNames[5] = Resource.Item98_100;
            }
            else if (numRanges == 8)
            {
                // The 8-range layout adds a 0–30% split at the bottom and a 99–100% split at the
                // top.
                percentiles[0] = Statistics.PercentileOfSorted(values, 0.30);
                percentiles[1] = Statistics.PercentileOfSorted(values, 0.60);
                percentiles[2] = Statistics.PercentileOfSorted(values, 0.80);
                percentiles[3] = Statistics.PercentileOfSorted(values, 0.90);
                percentiles[4] = Statistics.PercentileOfSorted(values, 0.95);
                percentiles[5] = Statistics.PercentileOfSorted(values, 0.98);
                percentiles[6] = Statistics.PercentileOfSorted(values, 0.99);
                percentiles[7] = maxValue + 1;

                rangeNames[0] = Resource.Item0_30;
                rangeNames[1] = Resource.Item30_60;
                rangeNames[2] = Resource.Item60_80;
                rangeNames[3] = Resource.Item80_90;
                rangeNames[4] = Resource.Item90_95;
                rangeNames[5] = Resource.Item95_98;
                rangeNames[6] = Resource.Item98_99;
                rangeNames[7] = Resource.Item99_100;
            }
            else
            {
                return null;
            }

            //catch maybe null values
            while (start < values.Length && double.IsNaN(values[start]))
            {
                start++;
            }

            lowBound = minValue;
            upBound = minValue;

            // Each pass takes the next contiguous run of values from start, so ranges never
            // overlap. A run matches a value range only when the values are in ascending order.
            for (int pairIndex = 0; pairIndex < pairs.Length; pairIndex++)
            {
                numSame = 0;
                // LBound is fixed here and UBound is set after the scan. Both are row indices
                // offset by nullCount, and the range is half-open [LBound, UBound).
                pairs[pairIndex] = new LUBPair(nullCount + start, nullCount + start);

                upBound = percentiles[pairIndex];
                if (pairIndex == pairs.Length - 1)
                {
                    upBound++;
                }

                //same lbound & upper bind
                if (lowBound == upBound)
                {
                    // When a percentile equals the previous bound, as with heavy duplicates, the
                    // strict test would give an empty range. This branch instead takes the run of
                    // values equal to the bound. Example: values 1,1,1,1,5 with minimum 1 and the
                    // 60th percentile at 1 give lowBound = upBound = 1, so the loop takes the four
                    // 1s and reports 4 values, 0.8.
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] == upBound)
                            continue;
                        else
                            break;
                    }
                }
                else
                {
                    // Takes every remaining value below the cut. A value equal to the cut goes to
                    // the next range.
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] < upBound)
                            continue;
                        else
                            break;
                    }
                }

                // start now points at the first value not taken, so UBound is exclusive.
                pairs[pairIndex].UBound = nullCount + start;
                // Share of the non-null values. With no non-null values this is 0/0, which is NaN
                // in double arithmetic.
                double myPercent = ((double)numSame) / values.Length;

                addRowDelegate(rangeNames[pairIndex], lowBound, upBound, myPercent, numSame);
                // The next range starts where this one ended, so the reported bounds chain without
                // gaps.
                lowBound = upBound;
            }
            return pairs;
        }

        /// <summary>
        /// Cuts four ranges at mean − sd, mean + sd, mean + 2·sd and above the maximum. Example:
        /// mean 10 and sd 3 give [min,7), [7,13), [13,16) and [16, max+2).
        /// </summary>
        public static LUBPair[] GroupStdDev(DataTable table, string field, string filter, string subQuery, out DataRow[] rows, AddRowDelegate addRowDelegate)
        {
            LUBPair[] pairs;
            double minValue, maxValue;
            double lowBound;
            double upBound;

            double[] values;

            int start = 0, i;
            int numSame;

            int numRanges = 4;
            double[] boundaries = new double[numRanges];

            if (filter.Length > 0)
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows, DataViewRowState.Added);
            }
            else
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows);
            }

            // Nulls are not stripped here, unlike in GroupUpperTail. The NaN markers stay in
            // values and are passed to the statistics as they are, and the indices below map onto
            // rows with no null offset.
            double stdDev = Statistics.StandardDeviation(values);
            double mean = Statistics.Mean(values);
            Statistics.MinMaxNonInfinite(values, out minValue, out maxValue);

            pairs = new LUBPair[numRanges];

            // If mean − sd falls below the minimum, the first range has its lower bound above its
            // upper bound. Its "< upBound" scan then takes nothing, and a zero-count row is
            // reported.
            boundaries[0] = mean - stdDev;           
            boundaries[1] = mean + stdDev;
            boundaries[2] = mean + (2 * stdDev);
            boundaries[3] = maxValue + 1;

            //catch maybe null values
            while (start < values.Length && double.IsNaN(values[start]))
            {
                // Skips the leading NaN markers so the scan begins at the first real value. The
                // skipped rows belong to no pair.
                start++;
            }

            lowBound = minValue;
            upBound = minValue;

            for (int pairIndex = 0; pairIndex < pairs.Length; pairIndex++)
            {
                numSame = 0;
                // No nullCount offset here, because start already counts the skipped NaNs.
                pairs[pairIndex] = new LUBPair(start, start);

                upBound = boundaries[pairIndex];
                if (pairIndex == pairs.Length - 1)
                {
                    upBound++;
                }

                //same lbound & upper bind
                if (upBound == lowBound)
                {
                    // Same duplicate handling as in GroupUpperTail: when the cut equals the
                    // previous bound, the range takes the values equal to it.
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] == upBound)
                            continue;
                        else
                            break;
                    }
                }
                else
                {
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] < upBound)
                            continue;
                        else
                            break;
                    }
                }

                // Exclusive end, as a plain index into values and rows.
                pairs[pairIndex].UBound = start;

                string rangeName;
                // The label is chosen by position. With numRanges fixed at 4, the default case is
                // not reached.
                switch (pairIndex)
                {
                    case 0:
                        rangeName = Resource.ItemMinimum_MeanStDev;
                        break;
                    case 1:
                        rangeName = Resource.ItemMeanStDev_MeanStDev;
                        break;
                    case 2:
                        rangeName = Resource.ItemMeanStDev_Mean2StDev;
                        break;
                    case 3:
                        rangeName = Resource.ItemMean2StDev_Maximum;
                        break;
                    default :
                        rangeName = "";
                        break;
                }

                double myPercent = ((double)numSame) / values.Length;

                addRowDelegate(rangeName, lowBound, upBound, myPercent, numSame);
                lowBound = upBound;
            }
            return pairs;
        }

        /// <summary>
        /// Splits the values into numRanges slices of equal share. Slice k ends at the value at
        /// cumulative fraction k/numRanges. Example: 4 ranges cut at 25%, 50%, 75% and 100%, with
        /// the last cut raised by one, and are labelled 0–25, 25–50, 50–75 and 75–100.
        /// </summary>
        public static LUBPair[] GroupPercentile(DataTable table, string field, string filter, string subQuery, int numRanges, out DataRow[] rows, AddRowDelegate addRowDelegate)
        {
            LUBPair[] pairs;
            double minValue, maxValue;
            double lowBound;
            double upBound;

            double[] values;

            int start = 0, nullCount = 0, i;
            int numSame;

            double percentBegin = 0.000;
            // Width of each slice as a fraction, for example 0.25 for 4 ranges.
            double percentageRange = 1d / numRanges;
            double percentage;

            if (filter.Length > 0)
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows, DataViewRowState.Added);
            }
            else
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows);
            }

            //catch maybe null values
            while (nullCount < values.Length && double.IsNaN(values[nullCount]))
            {
                // Counts the leading nulls so the pairs can be offset into rows after the nulls
                // are removed.
                nullCount++;
            }

            //moved off the column, now get rid of nulls;
            values = Statistics.GetNonNullArray(values, true);

            Statistics.MinMaxNonInfinite(values, out minValue, out maxValue);

            pairs = new LUBPair[numRanges];

            lowBound = minValue;
            upBound = minValue;

            for (int pairIndex = 0; pairIndex < pairs.Length; pairIndex++)
            {
                numSame = 0;
                pairs[pairIndex] = new LUBPair(nullCount + start, nullCount + start);

                // percentage keeps this slice's lower fraction for the label, before percentBegin
                // moves on to the upper fraction.
                percentage = percentBegin;
                percentBegin = percentBegin + percentageRange;
                upBound = Statistics.PercentileOfSorted(values, percentBegin);

                if (pairIndex == pairs.Length - 1)
                {
                    // Raises the last cut by one so that values equal to the top percentile still
                    // pass the strict test below.
                    upBound++;
                }

                //same lbound & upper bind
                if (upBound == lowBound)
                {
                    // When the cut equals the previous one, takes the run of values equal to it
                    // rather than giving an empty slice.
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] == upBound)
                            continue;
                        else
                            break;
                    }
                }
                else
                {
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] < upBound)
                            continue;
                        else
                            break;
                    }
                }

                // Row index of the slice's exclusive end, offset by the nulls that remain at the
                // front of rows.
                pairs[pairIndex].UBound = nullCount + start;

                double myPercent = ((double)numSame) / values.Length;

                // Unlike the value-based groupings, the reported bounds are percent points, for
                // example 25 and 50 for the second of four slices.
                string rangeName = string.Format(Resource.ItemCustomPercentileRange_0_1, (percentage * 100), (percentBegin * 100));
                addRowDelegate(rangeName, percentage * 100.0, percentBegin * 100.0, myPercent, numSame);
                lowBound = upBound;
            }
            return pairs;
        }

        /// <summary>
        /// One range per caller-supplied cumulative percent cut, each between 0 and 100. Example:
        /// {50, 90, 100} gives 0–50, 50–90 and 90–100. The cuts need to be ascending for the
        /// contiguous scan to line up with them.
        /// </summary>
        public static LUBPair[] GetPercentileBreaks(DataTable table, string field, string filter, string subQuery, double[] percentiles, out DataRow[] rows, AddRowDelegate addRowDelegate)
        {
            LUBPair[] pairs;
            double minValue, maxValue;
            double lowBound;
            double upBound;

            double[] values;

            int start = 0, nullCount = 0, i;
            int numSame;

            double percentage;

            if (filter.Length > 0)
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows, DataViewRowState.Added);
            }
            else
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows);
            }

            while (nullCount < values.Length && double.IsNaN(values[nullCount]))
            {
                nullCount++;
            }
            //moved off the column, now get rid of nulls;
            values = Statistics.GetNonNullArray(values, true);

            Statistics.MinMaxNonInfinite(values, out minValue, out maxValue);
            // percentage holds the previous cut as a fraction. It starts at 0, so the first label
            // begins at 0.
            percentage = 0.0;
            pairs = new LUBPair[percentiles.Length];

            //catch maybe null values
            while (start < values.Length && double.IsNaN(values[start]))
            {
                start++;
            }

            lowBound = minValue;
            upBound = minValue;

            for (int pairIndex = 0; pairIndex < pairs.Length; pairIndex++)
            {
                numSame = 0;
                pairs[pairIndex] = new LUBPair(nullCount + start, nullCount + start);

                double myPercentileTop = percentage;
                // Turns the percent into the fraction that PercentileOfSorted takes.
                percentage = (percentiles[pairIndex] / 100.0);
                upBound = Statistics.PercentileOfSorted(values, percentage);

                if (pairIndex == pairs.Length - 1)
                {
                    // Raises the last cut by one so values equal to it still fall in the final
                    // range.
                    upBound++;
                }

                //same lbound & upper bind
                if (upBound == lowBound)
                {
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] == upBound)
                            continue;
                        else
                            break;
                    }
                }
                else
                {
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] < upBound)
                            continue;
                        else
                            break;
                    }
                }

                pairs[pairIndex].UBound = nullCount + start;

                double myPercent = ((double)numSame) / values.Length;

                // The callback is optional here, so the method can be used only to get the pairs.
                if (addRowDelegate != null)
                {
                    string rangeName = string.Format(Resource.ItemCustomPercentileRange_0_1, (myPercentileTop * 100.0), (percentage * 100.0));
                    // The bounds are reported in percent points, from the previous cut to this
                    // one.
                    addRowDelegate(rangeName, myPercentileTop * 100.0, percentage * 100.0, myPercent, numSame);
                }

                lowBound = upBound;
            }
            return pairs;
        }

        //disregards range breakdown demands..always does this grouping
        public static LUBPair[] GroupMean(DataTable table, string field, string filter, string subQuery, out DataRow[] rows, AddRowDelegate addRowDelegate)
        {
            LUBPair[] pairs;
            double minValue, maxValue;
            double lowBound;
            double upBound;
            double range;

            double[] values;

            int start = 0, i;
            int numSame;

            // Exactly two ranges: below the mean, and from the mean upward.
            int numRanges = 2;

            if (filter.Length > 0)
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows, DataViewRowState.Added);
            }
            else
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows);
            }
            // Nulls are not stripped, so indices into values match rows directly.
            Statistics.MinMaxNonInfinite(values, out minValue, out maxValue);
            // range = mean − min, so the first cut is min + range, which is the mean.
            range = Statistics.Mean(values) - minValue;

            pairs = new LUBPair[numRanges];

            //catch maybe null values
            while (start < values.Length && double.IsNaN(values[start]))
            {
                // Skips leading NaN markers, which stay outside both pairs.
                start++;
            }

            lowBound = minValue;
            upBound = minValue;

            for (int pairIndex = 0; pairIndex < pairs.Length; pairIndex++)
            {
                numSame = 0;
                pairs[pairIndex] = new LUBPair(start, start);
                // Cuts build up from the minimum: first the mean, then mean + (mean − min).
                upBound = upBound + range;

                if (pairIndex == pairs.Length - 1)
                {
                    // Math.Max makes the last range reach past the maximum even when mean + (mean
                    // − min) is below it. Example: min 2, mean 5 and max 20 give cuts of 5 and
                    // then max(8, 20) + 1 = 21.
                    upBound = Math.Max(upBound, maxValue) + 1;
                }

                //same lbound & upper bind
                if (upBound == lowBound)
                {
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] == upBound)
                            continue;
                        else
                            break;
                    }
                }
                else
                {
                    for (i = start; i < values.Length; i++, start++, numSame++)
                    {
                        if (values[start] < upBound)
                            continue;
                        else
                            break;
                    }
                }

                pairs[pairIndex].UBound = start;
                double myPercent = ((double)numSame) / values.Length;

                // The first range is labelled as below the mean and the second as above it.
                if (pairIndex == 0)
                {
                    addRowDelegate(Resource.ItemBelowMean, lowBound, upBound, myPercent, numSame);
                }
                else
                {
                    addRowDelegate(Resource.ItemAboveMean, lowBound, upBound, myPercent, numSame);
                }

                lowBound = upBound;
            }
            return pairs;
        }


        /// <summary>
        /// One range per distinct value. Each entry of distVals serves as both the range's start
        /// and the row whose field value labels it, so it is read as the row index where that
        /// value's run begins.
        /// </summary>
        public static LUBPair[] GroupGroup(DataTable table, string field, string filter, string subQuery, out DataRow[] rows, AddRowDelegate addRowDelegate)
        {
            int length, rStart, rEnd, rangeSize;
            LUBPair[] r;
            double p;

            int[] distVals;

            if (filter.Length > 0)
            {
                distVals = DatabaseView.GetFieldDistinctArray(table, field, subQuery, out rows, DataViewRowState.Added);
            }
            else
            {
                distVals = DatabaseView.GetFieldDistinctArray(table, field, subQuery, out rows);
            }

            length = distVals.Length;
            r = new LUBPair[length];

            for (int rIndex = 0; rIndex < length; rIndex++)
            {
                r[rIndex] = new LUBPair(distVals[rIndex], distVals[rIndex]);
                if (rIndex < length - 1)
                {
                    // The next run's start is this run's exclusive end.
                    r[rIndex].UBound = distVals[rIndex + 1];
                }
                else
                {
                    // The last pair ends at rows.Length − 1, which is inclusive, unlike the other
                    // pairs, so its size gets one added below. Example: 10 rows with starts 0, 3
                    // and 7 give (0,3), (3,7) and (7,9), with sizes 3, 4 and 9 − 7 + 1 = 3.
                    r[rIndex].UBound = rows.Length - 1;
                }
            }

            for (int rangesLength = r.Length, rIndex = 0; rIndex < rangesLength; rIndex++)
            {
                rStart = r[rIndex].LBound;
                rEnd = r[rIndex].UBound;
                rangeSize = rEnd - rStart;
                if (rIndex == rangesLength - 1)
                {
                    rangeSize = rangeSize + 1;
                }
                // Share of all returned rows.
                p = ((double)rangeSize) / ((double)(rows.Length));

                //if its a date type decode the time
                if (rows[rStart][field].GetType() == typeof(DateTime))
                {
                    // Both bounds are the range's position, not a value. The label comes from the
                    // first row of the run.
                    addRowDelegate(MIConnection.ToDateTimeString(((DateTime)rows[rStart][field])), rIndex, rIndex, p, rangeSize);
                }
                else
                {
                    // Non-date cells are labelled with ToString, and a DBNull cell gives an empty
                    // label.
                    addRowDelegate(rows[rStart][field].ToString(), rIndex, rIndex, p, rangeSize);
                }
            }

            return r;
        }

        /// <summary>
        /// Builds equal-width ranges over rank values rather than raw values.
        /// </summary>
        public static LUBPair[] GroupRank(DataTable table, string field, string filter, string subQuery, int numRanges, out DataRow[] rows, AddRowDelegate addRowDelegate)
        {
            int rStart = 0, rangeSize;
            LUBPair[] r;
            double minValue, maxValue, spread;
            double p;

            double[] values;
            double start = 0, end = 0;

            if (filter.Length > 0)
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows, DataViewRowState.Added);
            }
            else
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows);
            }

            // With no values the method returns null before the callback is ever called.
            if (values.Length == 0)
            {
                return null;
            }

            // The values are replaced by their ranks from Statistics.Rank, and everything below
            // works on the ranks.
            values = Statistics.Rank(values);
            spread = Statistics.MinMaxNonInfinite(values, out minValue, out maxValue);

            r = new LUBPair[numRanges];

            // Divides the span returned by MinMaxNonInfinite into numRanges equal steps. Example:
            // span 9, 3 ranges and minimum 1 give width 3 and cuts of 4, 7 and 10 + 1 = 11.
            spread = (spread / numRanges);

            //catch maybe null values
            while (rStart < values.Length && double.IsNaN(values[rStart]))
            {
                // Skips leading NaN markers. The pairs index values from there, with no null
                // offset.
                rStart++;
            }

            start = minValue;
            end = minValue;

            for (int rIndex = 0; rIndex < r.Length; rIndex++)
            {
                rangeSize = 0;
                r[rIndex] = new LUBPair(rStart, rStart);
                end = end + spread;
                if (rIndex == r.Length - 1)
                {
                    // The last cut gets one added so the largest rank passes the strict test.
                    end = end + 1;
                }

                //same lbound & upper bind
                if (end == start)
                {
                    // A zero-width step takes the run of values equal to the cut.
                    for (; rStart < values.Length; rStart++, rangeSize++)
                    {
                        if (values[rStart] == end)
                            continue;
                        else
                            break;
                    }
                }
                else
                {
                    for (; rStart < values.Length; rStart++, rangeSize++)
                    {
                        if (values[rStart] < end)
                            continue;
                        else
                            break;
                    }
                }

                r[rIndex].UBound = rStart;
                p = ((double)rangeSize) / ((double)(values.Length));
                // The label is the range's lower bound with two decimals.
                addRowDelegate(start.ToString("0.00"), start, end, p, rangeSize);
                start = end;
            }
            return r;
        }

        /// <summary>
        /// Builds equal-width ranges over raw, log10 or exp-transformed values. The width is the
        /// span divided by numRanges.
        /// </summary>
        public static LUBPair[] GroupLinear(DataTable table, string field, string filter, string subQuery, int numRanges, LinearSizeType type, out DataRow[] rows, AddRowDelegate addRowDelegate)
        {
            int rStart = 0, rangeSize;
            LUBPair[] r;
            double minValue, maxValue, spread;
            double p;

            double[] values;
            double start = 0, end = 0;

            
            if (filter.Length > 0)
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows, DataViewRowState.Added);
            }
            else
            {
                values = DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows);
            }

            if (values.Length == 0)
            {
                return null;
            }

            // Transforms the array in place. NaN null markers stay NaN under both Log10 and Exp,
            // so null skipping still works. Log10 gives negative infinity for 0 and NaN for
            // negative inputs.
            switch (type)
            {
                case LinearSizeType.Log:
                    for (int i = 0; i < values.Length; i++)
                        values[i] = Math.Log10(values[i]);
                    break;
                case LinearSizeType.Exp:
                    for (int i = 0; i < values.Length; i++)
                        values[i] = Math.Exp(values[i]);
                    break;
                case LinearSizeType.Value:
                default:
                    break;
            }

            spread = Statistics.MinMaxNonInfinite(values, out minValue, out maxValue);

            r = new LUBPair[numRanges];

            // Example: minimum 0, span 100 and 4 ranges give cuts of 25, 50, 75 and 100 + 1 = 101.
            spread = (spread / numRanges);

            //catch maybe null values
            while (rStart < values.Length && double.IsNaN(values[rStart]))
            {
                // Skips leading NaN markers before the scan.
                rStart++;
            }

            start = minValue;
            end = minValue;

            for (int rIndex = 0; rIndex < r.Length; rIndex++)
            {
                rangeSize = 0;
                r[rIndex] = new LUBPair(rStart, rStart);
                end = end + spread;

                if (rIndex == r.Length - 1)
                {
                    // The last cut gets one added so the maximum still passes "< end".
                    end = end + 1;
                }

                //same lbound & upper bind
                if (end == start)
                {
                    for (; rStart < values.Length; rStart++, rangeSize++)
                    {
                        if (values[rStart] == end)
                            continue;
                        else
                            break;
                    }
                }
                else
                {
                    for (; rStart < values.Length; rStart++, rangeSize++)
                    {
                        if (values[rStart] < end)
                            continue;
                        else
                            break;
                    }
                }

                r[rIndex].UBound = rStart;
                p = ((double)rangeSize) / ((double)(values.Length));
                // On a DateTime column with no transform, the doubles are read as ZedGraph XLDate
                // day numbers and turned back into DateTime for the label.
                if (type == LinearSizeType.Value && table.Columns[field].DataType == typeof(DateTime))
                {
                    addRowDelegate(MIConnection.ToDateTimeString(ZedGraph.XDate.XLDateToDateTime(start)), start, end, p, rangeSize);
                }
                else
                {
                    // Otherwise the label is the lower bound, after any transform, with two
                    // decimals.
                    addRowDelegate(start.ToString("0.00"), start, end, p, rangeSize);
                }

                start = end;
            }
            return r;
        }
        #endregion

        #region DateTime Group Code

        /// <summary>
        /// Unlike the numeric groupings, rows is rebuilt in group order. Each returned pair is a
        /// half-open [LBound, UBound) slice of that new array, and sortOrder decides the order of
        /// the groups.
        /// </summary>
        public static LUBPair[] GroupByDateTime(DataTable table, string field, ColumnType fieldType, string filter, string subQuery, out DataRow[] rows, AddRowDelegate addRowDelegate, SizeType sizeType, SortOrder sortOrder)
        {
            // get the results of the rows and grouped by ordered by datetime
            var grouper = GetDateTimeGroups(table, field, subQuery, sizeType, sortOrder);

            // create new lists of the results that are more direct to use for the group
            // split the list up by type and the index ranges
            var groupedRows = new List<DataRow>();
            var groupRanges = new List<LUBPair>();

            int startRange;

            // Enumerating the groups here runs the deferred query built by GetDateTimeGroups, and
            // it is enumerated only this once.
            foreach (var grouping in grouper)
            {
                // Each group is appended whole, so its rows occupy [startRange, Count). Example:
                // groups of 3 and 2 rows give (0,3) and (3,5).
                startRange = groupedRows.Count;
                groupedRows.AddRange(grouping);
                groupRanges.Add(new LUBPair(startRange, groupedRows.Count));
            }

            // clear the list of rows and store the group records
            rows = groupedRows.ToArray();
            // ToArray copies the list, so clearing it leaves rows and ranges intact.
            groupedRows.Clear();

            // get the single array of range indexes
            LUBPair[] ranges = groupRanges.ToArray();
            groupRanges.Clear();

            int rangesCount = ranges.Length;
            int rangeSize;
            double percent;
            object firstObject;
            int weekStart, weekEnd;

            for (int i = 0; i < rangesCount; i++)
            {
                // determine the group size, and percentage of the whole
                rangeSize = (ranges[i].UBound - ranges[i].LBound);
                // Share of every grouped row. With no rows the loop does not run.
                percent = rangeSize / ((double)rows.Length);

                // build the description from the first result
                firstObject = rows[ranges[i].LBound][field];
                // All rows in a group share its key, so the first row is enough to describe the
                // whole group.
                if (sizeType == SizeType.YearWeek)
                {
                    // For weeks, the bounds are yyyymmdd integers of that week's Sunday and the
                    // following Sunday. Other sizes pass the group's position as both bounds.
                    GetWeekStartEndDates(firstObject, sizeType, fieldType, out weekStart, out weekEnd);
                    addRowDelegate(DateTimeToDescription(firstObject, sizeType, fieldType), weekStart, weekEnd, percent, rangeSize);
                }
                else
                {
                    addRowDelegate(DateTimeToDescription(firstObject, sizeType, fieldType), i, i, percent, rangeSize);
                }
            }

            return ranges;
        }

        /// <summary>
        /// Returns a deferred LINQ query. Rows are read and grouped only when the caller enumerates
        /// it.
        /// </summary>
        private static IEnumerable<IGrouping<object, DataRow>> GetDateTimeGroups(DataTable table, string strGroupField, string subQuery, SizeType groupType, SortOrder sortOrder)
        {
            // get the column index of the group column
            int column = table.Columns.IndexOf(strGroupField);

            // get the rows to group. subquery reduces the number of results before the group
            List<DataRow> rows = new List<DataRow>();
            // subQuery is a DataTable.Select filter expression. An empty one means every row.
            if (!string.IsNullOrEmpty(subQuery))
            {
                rows.AddRange(table.Select(subQuery));
            }
            else
            {
                foreach (DataRow row in table.Rows)
                {
                    rows.Add(row);
                }
            }

            // create the group objects
            IEnumerable<IGrouping<object, DataRow>> grouper;
            // Any order other than Descending, including None, sorts ascending.
            if (sortOrder != SortOrder.Descending)
            {
                // Groups by the GroupDateTime key and orders the groups by the OrderDateTime value
                // of each group's first row.
                grouper = from point in rows
                              group point by GroupDateTime(point[column], groupType) into grouping
                              orderby OrderDateTime(grouping.First()[column], groupType)
                              select grouping;
            }
            else
            {
                grouper = from point in rows
                              group point by GroupDateTime(point[column], groupType) into grouping
                              orderby OrderDateTime(grouping.First()[column], groupType) descending
                              select grouping;
            }

            return grouper;
        }

        /// <summary>
        /// Returns a boxed group key. Keys compare with Equals, so the group key type must match
        /// across rows.
        /// </summary>
        private static object GroupDateTime(object obj, SizeType grouping)
        {
            // Null cells get a sentinel outside the range of real keys for that size, such as
            // month 13, hour 25, minute or second 60, or year-week 99999999, so they form their
            // own group.
            if (obj == DBNull.Value)
            {
                switch (grouping)
                {
                    case SizeType.Year: return 9999; //year
                    case SizeType.Month: return 13; // month
                    case SizeType.DayOfWeek: return 8; // dow
                    case SizeType.DayOfMonth: return 32; // dom
                    case SizeType.YearMonth: return 999913; // year-month
                    case SizeType.YearWeek: return 99999999; // year-week
                    case SizeType.AmPm: return "ZZ"; // ampm
                    case SizeType.Hour: return 25; // hour
                    case SizeType.Minute: return 60; // minute
                    case SizeType.Second: return 60; // second
                    default: return DateTime.MaxValue;
                }
            }

            // A non-null cell must hold a DateTime, or this cast throws InvalidCastException.
            DateTime dt = (DateTime)obj;

            switch (grouping)
            {
                // single value groups
                case SizeType.Year: return dt.Year; //year
                case SizeType.Month: return dt.Month; // month
                case SizeType.DayOfWeek: return dt.DayOfWeek;  // dow
                case SizeType.DayOfMonth: return dt.Day; // dom

                // multi values
                case SizeType.YearMonth: return (dt.Year * 100) + (dt.Month); // year-month
                // Keys each row by the Sunday that starts its week.
                case SizeType.YearWeek:
                    var myCI = CultureInfo.CurrentCulture;
                    var myCal = myCI.Calendar;
                    var myCWR = myCI.DateTimeFormat.CalendarWeekRule;
                    DayOfWeek firstDOW = DayOfWeek.Sunday;
                    // DayOfWeek.Sunday is 0, so this moves back to the Sunday on or before dt. A
                    // Wednesday (3), for example, moves back 3 days. Encoding the key as
                    // year·10000 + month·100 + day keeps keys in date order.
                    var dtThisWeekStart = dt.AddDays(firstDOW - dt.DayOfWeek);
                    return (dtThisWeekStart.Year * 100 + dtThisWeekStart.Month) * 100 + dtThisWeekStart.Day; // year-week

                // time groups
                case SizeType.AmPm: return dt.Hour >= 12 ? Resource.LabelPM : Resource.LabelAM; // ampm
                case SizeType.Hour: return dt.Hour; // hour
                case SizeType.Minute: return dt.Minute; // minute
                case SizeType.Second: return dt.Second; // second

                // return the object if the size is not a datetime size
                default: return dt;
            };
        }

        /// <summary>
        /// Numeric sort key for a group, matching the GroupDateTime buckets, so the groups order by
        /// time rather than by label text.
        /// </summary>
        private static long OrderDateTime(object obj, SizeType grouping)
        {
            // Null sentinels are at or above the largest real key, so null groups sort last when
            // ascending and first when descending.
            if (obj == DBNull.Value)
            {
                switch (grouping)
                {
                    case SizeType.Year: return 9999L; //year
                    case SizeType.Month: return 13L; // month
                    case SizeType.DayOfWeek: return 8L; // dow
                    case SizeType.DayOfMonth: return 32L; // dom
                    case SizeType.YearMonth: return 999913L; // year-month
                    case SizeType.YearWeek: return 99999999L; // year-week
                    // AM and PM sort by 1 and 2 rather than by their localized labels, and null
                    // comes after them at 3.
                    case SizeType.AmPm: return 3L; // ampm
                    case SizeType.Hour: return 25L; // hour
                    case SizeType.Minute: return 60L; // minute
                    case SizeType.Second: return 60L; // second
                    default: return DateTime.MaxValue.Ticks;
                }
            }

            DateTime dt = (DateTime)obj;

            switch (grouping)
            {
                // single value groups
                case SizeType.Year: return dt.Year; //year
                case SizeType.Month: return dt.Month; // month
                // Cast so weekdays order from Sunday (0) to Saturday (6).
                case SizeType.DayOfWeek: return (int)dt.DayOfWeek;  // dow
                case SizeType.DayOfMonth: return dt.Day; // dom

                // multi values
                case SizeType.YearMonth: return (dt.Year * 100) + (dt.Month); // year-month
                case SizeType.YearWeek:
                    var myCI = CultureInfo.CurrentCulture;
                    var myCal = myCI.Calendar;
                    var myCWR = myCI.DateTimeFormat.CalendarWeekRule;
                    DayOfWeek firstDOW = DayOfWeek.Sunday;
                    var dtThisWeekStart = dt.AddDays(firstDOW - dt.DayOfWeek);
                    // The same yyyymmdd encoding of the week's Sunday as the group key, so weeks
                    // sort by date.
                    return (dtThisWeekStart.Year * 100 + dtThisWeekStart.Month) * 100 + dtThisWeekStart.Day; // year-week

                // time groups
                case SizeType.AmPm: return dt.Hour >= 12 ? 2L : 1L; // ampm
                case SizeType.Hour: return dt.Hour; // hour
                case SizeType.Minute: return dt.Minute; // minute
                case SizeType.Second: return dt.Second; // second

                // return the object if the size is not a datetime size
                default: return dt.Ticks;
            };
        }

        /// <summary>
        /// Display label for a group, built from the group's first value using current-culture
        /// formats.
        /// </summary>
        private static string DateTimeToDescription(object obj, SizeType grouping, ColumnType fieldType)
        {
            if (obj == DBNull.Value)
            {
                // DescriptionToString recognizes this label and turns it into an empty string.
                return Resource.LabelNull;
            }

            DateTime dt = (DateTime)obj;

            switch (grouping)
            {
                case SizeType.Year: return dt.Year.ToString(); //year
                // "MMMM" gives the full month name, "dddd" the full weekday name and "y" the
                // year-month pattern, all in the current culture.
                case SizeType.Month: return dt.ToString("MMMM"); // month
                case SizeType.DayOfWeek: return dt.ToString("dddd"); // dow
                case SizeType.DayOfMonth: return dt.Day.ToString(); // dom
                case SizeType.YearMonth: return dt.ToString("y"); // year-month
                case SizeType.YearWeek:
                    var myCI = CultureInfo.CurrentCulture;
                    var myCal = myCI.Calendar;
                    var myCWR = myCI.DateTimeFormat.CalendarWeekRule;
                    DayOfWeek firstDOW = DayOfWeek.Sunday;
                    var dtThisWeekStart = dt.AddDays(firstDOW - dt.DayOfWeek);
                    // The label spans Sunday to Saturday, six days on, while GetWeekStartEndDates
                    // ends its bounds at the next Sunday.
                    var dtThisWeekEnd = dtThisWeekStart.AddDays(6);
                    return dtThisWeekStart.ToString("d") + " - " + dtThisWeekEnd.ToString("d");
                case SizeType.AmPm: return dt.Hour >= 12 ? Resource.LabelPM : Resource.LabelAM; // ampm
                case SizeType.Hour: return dt.Hour.ToString(); // hour
                case SizeType.Minute: return dt.Minute.ToString(); // minute
                case SizeType.Second: return dt.Second.ToString(); // second
                default:
                    if (fieldType == ColumnType.Date)
                    {
                        return dt.ToString("d");
                    }
                    else if (fieldType == ColumnType.Time)
                    {
                        // "FFF" drops trailing zeros from the fraction of a second.
                        // DescriptionToString parses with the same pattern.
                        return dt.ToString("HH:mm:ss.FFF");
                    }
                    else
                    {
                        string format = DateTimeFormatInfo.CurrentInfo.FullDateTimePattern;
                        // Inserts milliseconds after the seconds in the full pattern. ":ss" is
                        // tried before ":s" so two-digit seconds are not split. Example: "h:mm:ss
                        // tt" becomes "h:mm:ss.fff tt".
                        format = Regex.Replace(format, "(:ss|:s)", "$1.fff");

                        return dt.ToString(format);
                    }
            };
        }

        /// <summary>
        /// Gives a week's bounds as yyyymmdd integers: its Sunday, and the next Sunday as an
        /// exclusive end.
        /// </summary>
        public static void GetWeekStartEndDates(object obj, SizeType grouping, ColumnType fieldType, out int weekStart, out int weekEnd)
        {
            if (obj == DBNull.Value)
            {
                // Null cells get 0 for both bounds.
                weekStart = 0;
                weekEnd = 0;
                return;
            }

            DateTime dt = (DateTime)obj;

            var myCI = CultureInfo.CurrentCulture;
            var myCal = myCI.Calendar;
            var myCWR = myCI.DateTimeFormat.CalendarWeekRule;
            DayOfWeek firstDOW = DayOfWeek.Sunday;
            var dtThisWeekStart = dt.AddDays(firstDOW - dt.DayOfWeek);
            // Adds seven days so the end is exclusive. DateTime arithmetic handles month and year
            // rollovers before the encoding.
            var dtThisWeekEnd = dtThisWeekStart.AddDays(7);
            weekStart = (dtThisWeekStart.Year * 100 + dtThisWeekStart.Month) * 100 + dtThisWeekStart.Day;
            weekEnd = (dtThisWeekEnd.Year * 100 + dtThisWeekEnd.Month) * 100 + dtThisWeekEnd.Day;          
        }

        /// <summary>
        /// Reverses DateTimeToDescription, turning a label into a compact, ordered string. It
        /// parses with the current culture, so the label must come from the same culture, and
        /// ParseExact throws FormatException on a label that does not match.
        /// </summary>
        public static string DescriptionToString(string disc, SizeType grouping, ColumnType fieldType)
        {
            if (disc == Resource.LabelNull)
            {
                return string.Empty;
            }

            switch (grouping)
            {
                case SizeType.Year: return disc; //year
                // A full month name becomes its number, 1 to 12.
                case SizeType.Month: return DateTime.ParseExact(disc, "MMMM", CultureInfo.CurrentCulture).Month.ToString(); // month
                case SizeType.DayOfWeek:
                    // DayNames starts at Sunday, so Sunday becomes "1" and Saturday "7", which
                    // differs from the 0–6 order in OrderDateTime. A name that is not found gives
                    // an empty string.
                    string[] dayNames = DateTimeFormatInfo.CurrentInfo.DayNames;
                    for (int i = 0; i < 7; i++)
                    {
                        if (dayNames[i] == disc)
                        {
                            return (i + 1).ToString();
                        }
                    }
                    return string.Empty; // dow
                case SizeType.DayOfMonth: return disc; // dom
                case SizeType.YearMonth:
                    DateTime dYM = DateTime.ParseExact(disc, "y", CultureInfo.CurrentCulture);
                    // A year-month label becomes yyyyMM, for example 6 digits with the month
                    // zero-padded.
                    return dYM.ToString("yyyyMM"); // year-month
                // The week label is returned unchanged.
                case SizeType.YearWeek: return disc; // year-week
                // Gives the fixed text "PM" or "AM" whatever the localized labels are.
                case SizeType.AmPm: return Resource.LabelPM == disc ? "PM" : "AM"; // ampm
                case SizeType.Hour: return disc; // hour
                case SizeType.Minute: return disc; // minute
                case SizeType.Second: return disc; // second
                default:
                    if (fieldType == ColumnType.Date)
                    {
                        DateTime dDate = DateTime.ParseExact(disc, "d", CultureInfo.CurrentCulture);
                        // A date label becomes yyyyMMdd.
                        return dDate.ToString("yyyyMMdd");
                    }
                    else if (fieldType == ColumnType.Time)
                    {
                        DateTime dTime = DateTime.ParseExact(disc, "HH:mm:ss.FFF", CultureInfo.CurrentCulture);
                        // A time label, with its optional fraction, becomes HHmmssfff.
                        return dTime.ToString("HHmmssfff");
                    }
                    else
                    {
                        // Rebuilds the same millisecond pattern as DateTimeToDescription so the
                        // label parses back, then returns yyyyMMddHHmmssfff.
                        string format = DateTimeFormatInfo.CurrentInfo.FullDateTimePattern;
                        format = Regex.Replace(format, "(:ss|:s)", "$1.fff");

                        DateTime dDateTime = DateTime.ParseExact(disc, format, CultureInfo.CurrentCulture);

                        return dDateTime.ToString("yyyyMMddHHmmssfff");
                    }
            };
        }

        /// <summary>
        /// Maps a size to a fixed function name. AmPm shares "Hour" because AM or PM comes from the
        /// hour. YearMonth, YearWeek and any other size give an empty string.
        /// </summary>
        public static string GetGroupFunctionName(SizeType grouping)
        {
            switch (grouping)
            {
                case SizeType.Year: return "Year";
                case SizeType.Month: return "Month";
                case SizeType.DayOfWeek: return "Weekday";
                case SizeType.DayOfMonth: return "Day";
                case SizeType.AmPm: return "Hour";
                case SizeType.Hour: return "Hour";
                case SizeType.Minute: return "Minute";
                case SizeType.Second: return "Second";
                default: return string.Empty;
            };
        }
        #endregion
    }
}
