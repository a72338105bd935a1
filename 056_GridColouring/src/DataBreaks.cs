/*
 * Computes break values for colouring a range of data, where each break is the upper end of a
 * class. The breaks come from equal-width intervals, from whole standard-deviation steps aligned
 * on the mean, or from natural breaks. For natural breaks, GetValueSamples first reduces a large
 * input to a sorted random sample. A dynamic program then fills two tables built by
 * CreateJaggedArrays and seeded by InitArray, and walks them backwards to recover the breaks.
 */
using System;
using System.Collections.Generic;
using Galrono;

namespace GridColouring
{
    public class DataBreaks
    {
        /// <summary>
        /// Returns equal breaks
        /// Example: if minimum is zero and maximum is 100, and
        /// N = 5, then return array { 20, 40, 60, 80, 100 }
        /// </summary>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        /// <param name="numBreaks"></param>
        /// <returns></returns>
        public static double[] GetEqualIntervalBreaks(double minimum, double maximum, int numBreaks)
        {
            // Each break is the top of its interval, so the last one lands on maximum, up to
            // rounding. Example: minimum 10, maximum 20 and numBreaks 4 give a stride of 2.5 and
            // breaks 12.5, 15, 17.5, 20. A numBreaks of zero returns an empty array.
            double dStride = (maximum - minimum) / numBreaks;
            double[] dBreaks = new double[numBreaks];

            for (int i = 0; i < numBreaks; i++)
                dBreaks[i] = minimum + (i + 1) * dStride;

            return dBreaks;
        }

        public static double[] GetMeanStandardDeviationBreaks(double[] values, double minimum, double maximum)
        {
            // Interval is the MEAN
            double mean = Statistics.Mean(values);

            // A standard deviation
            double stdDev = Statistics.StandardDeviation(values);

            List<double> breaksList = new List<double>();

            // Steps down from the mean by whole standard deviations until at or below the minimum,
            // so breaks align with the mean. A zero deviation takes no steps here.
            double start = mean;
            while (stdDev > 0 && start > minimum) 
            {
                start = start - stdDev;
            }

            // Example: mean 50, deviation 20, minimum 0 and maximum 100. The loop above stops at
            // -10, so the breaks run 10, 30, 50, 70, 90. 110 is not below maximum, so it is not
            // added, and maximum is appended last, giving {10, 30, 50, 70, 90, 100}. A zero
            // deviation yields just { maximum }.
            double current = start + stdDev;
            while (stdDev > 0 && current < maximum)
            {
                breaksList.Add(current);
                current = current + stdDev;
            }

            breaksList.Add(maximum);

            return breaksList.ToArray();
        }

        // The values ARE assumed to be in sorted order from low to high
        public static double[] GetNaturalBreaks(double[] values, int numBreaks, double minimum, double maximum, int maximumSize)
        {
            // Fewer than one break still gives one class ending at maximum. When the requested
            // count reaches the number of values, the input array itself is returned, so each
            // value becomes its own break.
            if (numBreaks < 1)
                return new double[] { maximum };

            if (numBreaks >= values.Length)
            {
                return values;
            }

            // Use only a sample of candidate breaks if too big
            // (faster computation time)
            double[] samples = GetValueSamples(values, minimum, maximum, maximumSize);
            return GetNaturalBreaks(samples, numBreaks, minimum, maximum);
        }

        public static double[] GetNaturalBreaks(double[] sortedSamples, int numBreaks, double minimum, double maximum)
        {
            if (numBreaks < 1)
                return new double[] { maximum };

            if (numBreaks >= sortedSamples.Length)
            {
                return sortedSamples;
            }


            int numSamples = sortedSamples.Length;
            double ssm = 0.0;

            double v;
            double v2;
            double s1;
            double s2;
            double w;
            int i2;

            int numSamplesPlus = numSamples + 1;
            int numBreaksPlus = numBreaks + 1;


            // Both tables are indexed [sample count][class count] from 1. ssmtable[i][j] holds the
            // least total within-class sum of squared deviations for the first i samples split
            // into j classes. k[i][j] holds the 1-based position of the first sample of the last
            // of those classes.
            int[][] k = CreateJaggedArrays<int>(numSamplesPlus, numBreaksPlus, 0);
            double[][] ssmtable = CreateJaggedArrays<double>(numSamplesPlus, numBreaksPlus, 0.0);

            // Row 1, a single sample, starts with zero cost and class start 1. Later rows start at
            // Double.MaxValue, so the first candidate tested in the loop below always replaces
            // them.
            InitArray<int>(k, numSamplesPlus, numBreaksPlus, 1, 0);
            InitArray<double>(ssmtable, numSamplesPlus, numBreaksPlus, 0.0, Double.MaxValue);

            for (int outer = 2; outer < numSamplesPlus; outer++)
            {
                s1 = 0.0;
                s2 = 0.0;
                w = 0.0;

                // Grows the last class backwards one sample at a time. i2 is the 1-based first
                // sample of a class ending at outer, and s1, s2 and w hold its sum, sum of squares
                // and count. That makes ssm its sum of squared deviations. Example: samples 10 and
                // 12 give s2 244, s1 22, w 2 and ssm 2.
                for (int inner = 1; inner < outer + 1; inner++)
                {
                    i2 = outer - inner + 1;
                    v = sortedSamples[i2 - 1];
                    v2 = v * v;
                    s2 = s2 + v2;
                    s1 = s1 + v;
                    w += 1.0;

                    ssm = s2 - s1 * s1 / w;

                    int si = i2 - 1;
                    // si is how many samples lie before this class; at zero none are left for
                    // earlier classes. The >= test lets a later, smaller i2 replace an equal cost,
                    // so ties go to the longer last class.
                    if (si != 0)
                    {
                        for (int j = 2; j < numBreaksPlus; j++)
                        {
                            if (ssmtable[outer][j] >= (ssm + ssmtable[si][j - 1]))
                            {
                                k[outer][j] = i2;
                                ssmtable[outer][j] = ssm + ssmtable[si][j - 1];
                            }
                        }
                    }
                }
                // By now ssm covers samples 1 to outer, which is the cost of a single class.
                k[outer][1] = 1;
                ssmtable[outer][1] = ssm;
            }

            double[] ssBreaks = new double[numBreaks];
            for (int b = 0; b < numBreaks; b++)
                ssBreaks[b] = 0.0;

            // The last break is always the largest sample. Walking back, k[countNum][j] - 2 is the
            // 0-based index of the top of the class below the last one. countNum then drops to the
            // samples left for the remaining classes. Example: {1, 2, 10, 11} with two breaks
            // gives k[4][2] = 3 and breaks {2, 11}.
            ssBreaks[numBreaks - 1] = sortedSamples[sortedSamples.Length - 1];

            int countNum = numSamples;

            for (int j = numBreaks; j > 1; j--)
            {
                int id = k[countNum][j] - 2;
                ssBreaks[j - 2] = sortedSamples[id];

                countNum = k[countNum][j] - 1;
            }

            return ssBreaks;
        }


        // Not very efficient use of memory
        public static double[] GetValueSamples(double[] values, double minimum, double maximum, int maximumSize)
        {
            int numValues = values.Length;
            double[] samples;


            if (numValues > maximumSize)
            {
                // The sample keeps at least maximumSize values and at least a tenth of the input.
                // For example, 50,000 values with maximumSize 1,000 give 5,000 samples.
                numValues = Math.Max(maximumSize, (int)(numValues * 0.1));
                samples = new double[numValues];

                // The last two samples must be the minumum and
                // maximum values <--> That is what User's See.
                samples[numValues - 1] = minimum;
                samples[numValues - 2] = maximum;

                // A new Random on each call means two calls on the same input can return different
                // samples.
                Random random = new Random();

                for (int i = 0; i < numValues - 2; i++)
                {
                    // Get sample within i and value near the end
                    // part (so not truncated)
                    int index = random.Next(values.Length - i);
                    // Slot i draws from values[i] to the end of the array, so the same value can
                    // be drawn more than once.
                    samples[i] = values[i + index];
                }
            }
            else
            {
                // A small input is not copied, so the caller's own array is sorted in place and
                // returned.
                samples = values;
            }

            Array.Sort(samples);
            return samples;
        }

        private static void InitArray<T>(T[][] matrix, int dim1, int dim2, T firstValue, T otherValues)
        {
            // Row 1 gets firstValue and rows 2 onward get otherValues. Row 0 and column 0 keep
            // what CreateJaggedArrays set.
            for (int i = 1; i < dim2; i++)
            {
                matrix[1][i] = firstValue;
                for (int j = 2; j < dim1; j++)
                {
                    matrix[j][i] = otherValues;
                }
            }
        }

        private static T[][] CreateJaggedArrays<T>(int dim1, int dim2, T defaultValue)
        {
            T[][] jaggedArray = new T[dim1][];

            for (int i = 0; i < dim1; i++)
            {
                T[] dim = new T[dim2];

                // Need to set default value for each element
                for (int j = 0; j < dim2; j++ )
                    dim[j] = defaultValue;

                jaggedArray[i] = dim;
            }
            return jaggedArray;
        }
    }
}
