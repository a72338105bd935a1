using System;
using System.Collections.Generic;
using System.Globalization;

namespace Galrono
{
    /// <summary>
    /// Number conversion and descriptive statistics over value arrays. A null value is held as
    /// NaN; the array statistics skip NaN values.
    /// </summary>
    public class Statistics
    {
        MIConnection _mapInfo;

        /// <summary>Statistics over the fields of host tables.</summary>
        public Statistics(MIConnection mapInfo)
        {
            _mapInfo = mapInfo;
        }

        /// <summary>The value at percentile (0..100) of a host table's field, nulls left out.</summary>
        public double Percentile(string strTable, string strField, double dPercentile)
        {
            // Null field values arrive as NaN and are dropped before sorting, so the percentile
            // rests on the non-null values only. A field with no non-null values gives NaN.
            double[] values = GetNonNullArray(_mapInfo.GetTableFieldValueArray(strTable, strField, double.NaN), true);
            // The percent becomes a fraction here: 25 gives 0.25.
            return PercentileOfSorted(values, dPercentile / 100);
        }

        /// <summary>A number as MapBasic writes it ('.' decimals); like MapBasic's Val, text that is no number gives 0.</summary>
        public static double ToDouble(string value)
        {
            double result;
            // Only the invariant culture is read, so "1,5" is no number and gives 0.
            // NumberStyles.Float takes a sign and an exponent but no thousands separator. Null
            // also gives 0.
            if (value != null && double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return result;
            return 0.0;
        }

        /// <summary>The non-NaN values, sorted ascending when sort is true.</summary>
        public static double[] GetNonNullArray(double[] values, bool sort)
        {
            List<double> list = new List<double>(values.Length);
            foreach (double v in values)
                if (!double.IsNaN(v)) list.Add(v);
            if (sort) list.Sort();
            return list.ToArray();
        }

        /// <summary>
        /// Infinities count as values here. With no non-NaN value, min and max both stay NaN.
        /// </summary>
        public static void MinMax(double[] values, out double min, out double max)
        {
            min = double.NaN;
            max = double.NaN;
            foreach (double v in values)
            {
                if (double.IsNaN(v)) continue;
                // A NaN min or max means no value has been seen yet, so the first value sets both.
                if (double.IsNaN(min) || v < min) min = v;
                if (double.IsNaN(max) || v > max) max = v;
            }
        }

        /// <summary>Minimum and maximum of the finite values; returns their span.</summary>
        public static double MinMaxNonInfinite(double[] values, out double min, out double max)
        {
            min = double.NaN;
            max = double.NaN;
            foreach (double v in values)
            {
                if (double.IsNaN(v) || double.IsInfinity(v)) continue;
                if (double.IsNaN(min) || v < min) min = v;
                if (double.IsNaN(max) || v > max) max = v;
            }
            // With no finite values, min, max and the span are all NaN. Example: {2, Infinity, -1}
            // gives min -1, max 2 and span 3.
            return max - min;
        }

        /// <summary>
        /// Zero gives negative infinity and a negative value gives NaN. The array statistics then
        /// skip the NaN, and MinMaxNonInfinite also skips the infinities.
        /// </summary>
        public static double[] Log10(double[] values)
        {
            double[] result = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
                result[i] = Math.Log10(values[i]);
            return result;
        }

        public static double Mean(double[] values)
        {
            double sum = 0;
            int n = 0;
            foreach (double v in values)
            {
                if (double.IsNaN(v)) continue;
                sum += v;
                n++;
            }
            // Empty or all-NaN input gives NaN instead of dividing by zero.
            return n == 0 ? double.NaN : sum / n;
        }

        /// <summary>Sample variance (n - 1).</summary>
        public static double Variance(double[] values)
        {
            double mean = Mean(values), sum = 0;
            int n = 0;
            foreach (double v in values)
            {
                if (double.IsNaN(v)) continue;
                sum += (v - mean) * (v - mean);
                n++;
            }
            // Fewer than two values give NaN, since n - 1 would be zero. Example: {1, 2, 3} has
            // mean 2 and a squared sum of 2, so the variance is 1.
            return n < 2 ? double.NaN : sum / (n - 1);
        }

        public static double StandardDeviation(double[] values)
        {
            return StandardDeviation(Variance(values));
        }

        public static double StandardDeviation(double variance)
        {
            // A NaN variance, from fewer than two values, gives NaN.
            return Math.Sqrt(variance);
        }

        public static double RMS(double[] values)
        {
            // A NaN stays NaN when squared, so Mean still skips it.
            double[] squares = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
                squares[i] = values[i] * values[i];
            return Math.Sqrt(Mean(squares));
        }

        public static double Skewness(double[] values, double stdDev, double mean)
        {
            return MeanPower(values, stdDev, mean, 3);
        }

        /// <summary>Excess kurtosis (0 for a normal distribution).</summary>
        public static double Kurtosis(double[] values, double stdDev, double mean)
        {
            return MeanPower(values, stdDev, mean, 4) - 3;
        }

        /// <summary>
        /// The caller supplies mean and stdDev, and this returns the mean of the standardized
        /// values raised to power. Mean skips NaN values. With a zero stdDev, every term becomes an
        /// infinity, or NaN where the value equals the mean.
        /// </summary>
        static double MeanPower(double[] values, double stdDev, double mean, int power)
        {
            double[] terms = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
                terms[i] = Math.Pow((values[i] - mean) / stdDev, power);
            return Mean(terms);
        }

        /// <summary>The value at fraction p (0..1) of sorted values, interpolated between neighbours.</summary>
        public static double PercentileOfSorted(double[] sorted, double p)
        {
            if (sorted.Length == 0) return double.NaN;
            // Example: four values and p 0.25 give pos 0.75, so the result lies three quarters of
            // the way from sorted[0] to sorted[1].
            double pos = p * (sorted.Length - 1);
            int lower = (int)Math.Floor(pos);
            // This also covers p at or above 1 and a single value, so sorted[lower + 1] is never
            // read past the end.
            if (lower >= sorted.Length - 1) return sorted[sorted.Length - 1];
            // A p below 0 clamps to the first value.
            if (lower < 0) return sorted[0];
            return sorted[lower] + (pos - lower) * (sorted[lower + 1] - sorted[lower]);
        }

        public static double MedianOfSorted(double[] sorted)
        {
            return PercentileOfSorted(sorted, 0.5);
        }

        public static double Median(double[] values)
        {
            return MedianOfSorted(GetNonNullArray(values, true));
        }

        /// <summary>Median absolute deviation from the median.</summary>
        public static double MAD(double[] values)
        {
            double median = Median(values);
            // NaN values give NaN deviations, which the second Median drops again.
            double[] deviations = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
                deviations[i] = Math.Abs(values[i] - median);
            return Median(deviations);
        }

        public static double InterquartilRangeOfSorted(double[] sorted)
        {
            return PercentileOfSorted(sorted, 0.75) - PercentileOfSorted(sorted, 0.25);
        }

        /// <summary>The most frequent value of sorted values (the lowest of equally frequent ones).</summary>
        public static double ModeOfSorted(double[] sorted)
        {
            double mode = double.NaN;
            int best = 0;
            // Runs of equal values are counted in one pass, which needs ascending order. Empty
            // input gives NaN.
            for (int i = 0; i < sorted.Length; )
            {
                int j = i;
                while (j < sorted.Length && sorted[j] == sorted[i]) j++;
                // The strict comparison keeps the earlier, lower run when two counts tie.
                if (j - i > best)
                {
                    best = j - i;
                    mode = sorted[i];
                }
                // NaN never equals itself, so a NaN leaves j at i. Math.Max keeps the loop moving.
                i = Math.Max(j, i + 1);
            }
            return mode;
        }

        /// <summary>1-based rank of each value among the non-NaN values (ties share the lowest rank); NaN stays NaN.</summary>
        public static double[] Rank(double[] values)
        {
            double[] sorted = GetNonNullArray(values, true);
            double[] ranks = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
                ranks[i] = double.IsNaN(values[i]) ? double.NaN : CountBelow(sorted, values[i]) + 1;
            return ranks;
        }

        /// <summary>Fraction (0..1) of the sorted values below value, counting equal values half.</summary>
        public static double Rank(double[] sorted, double value)
        {
            int below = CountBelow(sorted, value);
            int equal = CountBelow(sorted, value, true) - below;
            // Example: sorted {1, 2, 2, 3} and value 2 give (1 + 0.5 * 2) / 4 = 0.5. An empty
            // array gives NaN.
            return (below + 0.5 * equal) / sorted.Length;
        }

        /// <summary>
        /// Binary search over ascending, NaN-free values. It returns the count strictly below
        /// value, or below or equal with orEqual.
        /// </summary>
        static int CountBelow(double[] sorted, double value, bool orEqual = false)
        {
            int lo = 0, hi = sorted.Length;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (sorted[mid] < value || (orEqual && sorted[mid] == value)) lo = mid + 1;
                else hi = mid;
            }
            return lo;
        }

        /// <summary>The normal score of a rank (0..1): the inverse of the standard normal distribution (Acklam's approximation).</summary>
        public static double Gauss(double p)
        {
            double[] a = { -3.969683028665376e+01, 2.209460984245205e+02, -2.759285104469687e+02, 1.383577518672690e+02, -3.066479806614716e+01, 2.506628277459239e+00 };
            double[] b = { -5.447609879822406e+01, 1.615858368580409e+02, -1.556989798598866e+02, 6.680131188771972e+01, -1.328068155288572e+01 };
            double[] c = { -7.784894002430293e-03, -3.223964580411365e-01, -2.400758277161838e+00, -2.549732539343734e+00, 4.374664141464968e+00, 2.938163982698783e+00 };
            double[] d = { 7.784695709041462e-03, 3.224671290700398e-01, 2.445134137142996e+00, 3.754408661907416e+00 };
            // The ends are returned as infinities so that the logarithm below never sees zero.
            if (p <= 0) return double.NegativeInfinity;
            if (p >= 1) return double.PositiveInfinity;
            double q, r;
            // The tails use their own rational function. The upper tail is mirrored through 1 - p,
            // and its sign is flipped.
            if (p < 0.02425 || p > 1 - 0.02425)
            {
                q = Math.Sqrt(-2 * Math.Log(p < 0.5 ? p : 1 - p));
                double x = (((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5]) / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
                return p < 0.5 ? x : -x;
            }
            // In the central region, p 0.5 gives q 0 and so a result of 0.
            q = p - 0.5;
            r = q * q;
            return (((((a[0] * r + a[1]) * r + a[2]) * r + a[3]) * r + a[4]) * r + a[5]) * q / (((((b[0] * r + b[1]) * r + b[2]) * r + b[3]) * r + b[4]) * r + 1);
        }
    }
}
