/*
 * Splits sorted values into a chosen number of contiguous ranges whose members lie close together.
 * DataRange records a range's bounds, both as values and as array indexes, together with its sum,
 * mean, variance and standard deviation, each also multiplied by the record count.
 * CalcNaturalBreaks starts from ranges of equal record count. It then repeatedly moves one
 * boundary value out of the range with the largest weighted standard deviation toward the range
 * with the smallest, keeping a move only if the total weighted standard deviation drops.
 * Optionally it finally puts each boundary halfway between neighbouring ranges.
 */
using System;
using System.Collections;
namespace GridColouring
{
    /// <summary>
    /// Summary description for DataRange.
    /// </summary>
    public class DataRange
    {
        public DataRange()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copy"></param>
        public DataRange(DataRange copy)
        {
            this.copy(copy);
        }

        /// <summary>
        /// Copy function.
        /// </summary>
        /// <param name="copy"></param>
        public void copy(DataRange copy)
        {
            // Copies every field, so a copy can be changed as a trial without touching the
            // original.
            dFrom = copy.dFrom;
            nFrom = copy.nFrom;
            dLast = copy.dLast;
            nLast = copy.nLast;
            dTo = copy.dTo;
            nTo = copy.nTo;
            nRecs = copy.nRecs;

            dSum = copy.dSum;
            dSumSquares = copy.dSumSquares;
            dMean = copy.dMean;
            dVariance = copy.dVariance;
            dVarianceW = copy.dVarianceW;
            dStdDev = copy.dStdDev;
            dStdDevW = copy.dStdDevW;
        }

        /// <summary>
        /// From is the first value in the range, Last the last one it holds, and To the first value
        /// of the next range, or the midpoint after a nice split. The n fields are the matching
        /// indexes into the values array; for the last range nTo is -1.
        /// </summary>
        public double dFrom;
        public int nFrom;
        public double dLast;
        public int nLast;
        public double dTo;
        public int nTo;
        public int nRecs;

        public double dSum;
        public double dSumSquares;
        public double dMean;
        public double dVariance;
        /// <summary>
        /// Weighted forms are the plain ones times nRecs, which makes dVarianceW the sum of squared
        /// deviations from the mean.
        /// </summary>
        public double dVarianceW; // Weighted.
        public double dStdDev;
        public double dStdDevW; // Weighted.

        public void CalcStats(double[] values, int nStartIndex, int nRecords)
        {
            // A null array or a non-positive record count leaves the range as it was.
            if (values == null)
                return;

            int nValues = values.Length;
            if (nRecords <= 0)
                return;

            dFrom = values[nStartIndex];
            nFrom = nStartIndex;

            dLast = values[nStartIndex + nRecords - 1];
            nLast = nStartIndex + nRecords - 1;

            // A range that ends at the last value keeps its existing dTo and nTo.
            if (nStartIndex + nRecords < nValues)
            {
                dTo = values[nStartIndex + nRecords];
                nTo = nStartIndex + nRecords;
            }

            nRecs = nRecords;

            // Compute sum of values.
            for (int n = 0; n < nRecords; n++)
            {
                // The sums are added to, not reset, so the statistics are meant for a fresh range.
                int nIndex = nStartIndex + n;
                double d = values[nIndex];
                dSum += d;
                dSumSquares += (d * d);
            }

            // Example: values 2, 4 and 6 give sum 12, sum of squares 56 and mean 4. The variance
            // is 56/3 - 16, about 2.67, the weighted variance is 8 and the standard deviation is
            // about 1.63.
            dMean = dSum / nRecords;
      
            // Population variance as the mean of squares minus the squared mean. Math.Max stops
            // rounding from making it slightly negative.
            dVariance = Math.Max(0.0, (dSumSquares / nRecords) - (dMean * dMean));
            dVarianceW = dVariance * nRecords;

            dStdDev = System.Math.Sqrt(dVariance);
            dStdDevW = dStdDev * nRecords;
        }
    }

    public class NaturalBreaks
    {
        /// <summary>
        /// Natural breaks function.
        /// </summary>
        /// <param name="values">We access the sorted values directly so class needs to own/lock access to this data array.</param>
        /// <param name="nRanges"></param>
        /// <returns>Array of DataRange objects.</returns>
        public static ArrayList CalcNaturalBreaks(double[] values, int nRanges, bool bNiceSplit)
        {
            ArrayList ranges = new ArrayList();
            int nValues = values.Length;

            if (nValues == 0)
                return ranges;

            int n, n1, n2;
            double dPrevious, dLast, dNext;
            DataRange dataRange;

            // With fewer values than ranges, each adjacent pair of values becomes one range with
            // only its value bounds and nRecs set. That gives nValues - 1 ranges, and a single
            // value gives an empty list.
            if (nValues < nRanges) // Too few values for the ranges.
            {
                for (n = 0; n < nValues - 1; n++)
                {
                    dPrevious = values[n];
                    dLast = values[n];
                    dNext = values[n + 1];

                    dataRange = new DataRange();

                    dataRange.dFrom = dPrevious;
                    dataRange.dLast = dLast;
                    dataRange.dTo = dNext;
                    dataRange.nRecs = 1;

                    ranges.Add(dataRange);
                }
                return ranges;
            }

            // First step, divide into equal ranges.
            for (n = 0; n < nRanges; n++)
            {
                // Example: 10 values in 3 ranges give index spans 0-2, 3-5 and 6-9, so 3, 3 and 4
                // records. Because nValues is at least nRanges here, every range gets at least one
                // record.
                n1 = (int)Math.Floor((nValues * n) / (double)nRanges);
                n2 = (int)Math.Floor((nValues * (n + 1)) / (double)nRanges);
                
                bool bLastRange = (n == nRanges - 1);
                
                dataRange = new DataRange();
                
                dataRange.nFrom = n1;
                dataRange.dFrom = values[n1];
                
                dataRange.nLast = n2 - 1;
                dataRange.dLast = values[n2 - 1];
                
                dataRange.nTo = bLastRange ? -1 : n2;
                dataRange.dTo = bLastRange ? 0 : values[n2];
                
                dataRange.nRecs = n2 - n1;
                
                dataRange.CalcStats(values, dataRange.nFrom, dataRange.nRecs);
                
                ranges.Add(dataRange);
            }

            // Now compute Mean and Standard deviation for each range and total.
            double dTotalVariance = 0;
            double dTotalVarianceW = 0; // Weighted.
            double dTotalStdDev = 0;
            double dTotalStdDevW = 0; // Weighted.

            // Of these totals only dTotalStdDevW decides whether a move is kept; the others are
            // just carried along.
            for (n = 0; n < nRanges; n++)
            {
                dataRange = (DataRange)ranges[n];

                dTotalVariance += dataRange.dVariance;
                dTotalVarianceW += dataRange.dVarianceW;

                dTotalStdDev += dataRange.dStdDev;
                dTotalStdDevW += dataRange.dStdDevW;
            }            

            bool bAgainFrom;
            double dPreviousBestStdW;
     
            do
            {
                // Each pass starts with no ceiling, so the range with the largest weighted
                // deviation is tried first. When a move is rejected, the ceiling drops to that
                // range's deviation and the next-largest range is tried. An accepted move restarts
                // the search from the top.
                dPreviousBestStdW = 1e+30;
                bAgainFrom = false;

                while (true)
                {
                    // Find largest and smallest standard deviation.
                    double dLargerStdW;
                    double dSmallerStdW;

                    dLargerStdW = 0;
                    dSmallerStdW = 1e+20;

                    int nIndexLarger;
                    int nIndexSmaller;

                    nIndexLarger = -1;
                    nIndexSmaller = -1;

                    for (n = 0; n < nRanges; n++)
                    {
                        dataRange = (DataRange)ranges[n];

                        if (dataRange.dStdDevW < dSmallerStdW)
                        {
                            // Smaller.
                            dSmallerStdW = dataRange.dStdDevW;
                            nIndexSmaller = n;
                        }

                        if (dataRange.dStdDevW > dLargerStdW)
                        {
                            if (dataRange.dStdDevW < dPreviousBestStdW)
                            {
                                // Larger, but not previous.
                                dLargerStdW = dataRange.dStdDevW;
                                nIndexLarger = n;
                            }
                        }
                    }

                    // Sanity checks.
                    if (nIndexSmaller == -1 || nIndexLarger == -1 || nIndexSmaller == nIndexLarger)
                        break; // No more progress.
                    
                    // Since the optimal solution for having the same value within
                    // one class is not always the same as the optimal solution to
                    // having the "value breaks" being mutually exclusive (i.e.
                    // that a given value cannot appear in more than one value
                    // range), we always move the "lower end" of one range into the
                    // next range, and never move the "upper end" of one range into
                    // the prior range. 

                    bool bDirectionDown = nIndexLarger < nIndexSmaller;
                    
                    // The larger range always gives up one edge value, to the neighbour on the
                    // side of the smaller range. A donor with a single record therefore ends the
                    // search.
                    DataRange rangeLarger = (DataRange)ranges[nIndexLarger];
                    
                    if (rangeLarger.nRecs <= 1) // Don't let ranges be eliminated.
                    {
                        break;
                    }
                    
                    int nIndexRange1;
                    int nIndexRange2;
                    
                    // The neighbour index stays in bounds. Moving down means the smaller range
                    // lies above, so nIndexLarger + 1 exists; moving up means it lies below, so
                    // nIndexLarger - 1 is at least 0. range1 is always the lower range of the
                    // pair.
                    if (bDirectionDown)
                    {
                        nIndexRange1 = nIndexLarger;
                        nIndexRange2 = nIndexLarger + 1;
                    }
                    else
                    {
                        nIndexRange2 = nIndexLarger;
                        nIndexRange1 = nIndexLarger - 1;
                    }


                    DataRange range1Trial = (DataRange)ranges[nIndexRange1];
                    DataRange range2Trial = (DataRange)ranges[nIndexRange2];
                    
                    // Trials are made on copies, so a rejected move leaves the list untouched.
                    DataRange range1 = new DataRange(range1Trial);
                    DataRange range2 = new DataRange(range2Trial);
                    
                    double d2;

                    if (bDirectionDown)
                    {
                        // We are moving the last value in NDataRanges[nIndexRange1] down
                        // to be the first value in NDataRanges[nIndexRange2].
                        
                        range1.nLast--;
                        range1.dLast = values[range1.nLast];
                        range1.nTo--;
                        range1.dTo = values[range1.nTo];
                        
                        range2.nFrom--;
                        range2.dFrom = values[range2.nFrom];
                        d2 = range2.dFrom;
                    
                        // The statistics are updated incrementally from the moved value d2 rather
                        // than recomputed over the range. The donor had at least two records, so
                        // nRecs never reaches zero here.
                        range1.nRecs--;
                        range1.dSum -= d2;
                        range1.dSumSquares -= (d2 * d2);

                        range1.dMean = range1.dSum / range1.nRecs;
                                    
                        range1.dVariance = Math.Max(0.0, (range1.dSumSquares / range1.nRecs) - (range1.dMean * range1.dMean));
                        range1.dVarianceW = range1.dVariance * range1.nRecs;

                        range1.dStdDev = System.Math.Sqrt(range1.dVariance);
                        range1.dStdDevW = range1.dStdDev * range1.nRecs;

                        range2.nRecs++;
                        range2.dSum += d2;
                        range2.dSumSquares += (d2 * d2);
                    
                        range2.dMean = range2.dSum / range2.nRecs;
                                    
                        range2.dVariance = Math.Max(0.0, (range2.dSumSquares / range2.nRecs) - (range2.dMean * range2.dMean));
                        range2.dVarianceW = range2.dVariance * range2.nRecs;

                        range2.dStdDev = System.Math.Sqrt(range2.dVariance);
                        range2.dStdDevW = range2.dStdDev * range2.nRecs;
                    
                    }
                    else
                    {
                        // We are moving the first value in NDataRanges[nIndexRange2] to be the
                        // last value in NDataRanges[nIndexRange1].

                        range1.nLast++;
                        range1.dLast = values[range1.nLast];
                        range1.nTo++;
                        range1.dTo = values[range1.nTo];

                        range2.nFrom++;
                        range2.dFrom = values[range2.nFrom];
                        // d2 is the moved value, which is now the last value of range1.
                        d2 = range1.dLast;

                        range1.nRecs++;
                        range1.dSum += d2;
                        range1.dSumSquares += (d2 * d2);
                    
                        range1.dMean = range1.dSum / range1.nRecs;
                                    
                        range1.dVariance = Math.Max(0.0, (range1.dSumSquares / range1.nRecs) - (range1.dMean * range1.dMean));
                        range1.dVarianceW = range1.dVariance * range1.nRecs;

                        range1.dStdDev = System.Math.Sqrt(range1.dVariance);
                        range1.dStdDevW = range1.dStdDev * range1.nRecs;

                        range2.nRecs--;
                        range2.dSum -= d2;
                        range2.dSumSquares -= (d2 * d2);

                        range2.dMean = range2.dSum / range2.nRecs;
                                    
                        range2.dVariance = Math.Max(0.0, (range2.dSumSquares / range2.nRecs) - (range2.dMean * range2.dMean));
                        range2.dVarianceW = range2.dVariance * range2.nRecs;

                        range2.dStdDev = System.Math.Sqrt(range2.dVariance);
                        range2.dStdDevW = range2.dStdDev * range2.nRecs;
                    }
                    
                    // Now total the ranges and see if we've improved our score.

                    double dAlter1 = 0;
                    double dAlter1W = 0;

                    double dAlter2 = 0;
                    double dAlter2W = 0;

                    // Totals every range, substituting the two trial ranges for their stored
                    // versions.
                    for (int nRange = 0; nRange < nRanges; nRange++)
                    {
                        if (nRange == nIndexRange1)
                        {
                            dAlter1 += range1.dVariance;
                            dAlter1W += range1.dVarianceW;

                            dAlter2 += range1.dStdDev;
                            dAlter2W += range1.dStdDevW;
                        }
                        else if (nRange == nIndexRange2)
                        {
                            dAlter1 += range2.dVariance;
                            dAlter1W += range2.dVarianceW;

                            dAlter2 += range2.dStdDev;
                            dAlter2W += range2.dStdDevW;
                        }
                        else
                        {
                            DataRange rangeMiddle = (DataRange)ranges[nRange];
                            dAlter1 += rangeMiddle.dVariance;
                            dAlter1W += rangeMiddle.dVarianceW;

                            dAlter2 += rangeMiddle.dStdDev;
                            dAlter2W += rangeMiddle.dStdDevW;
                        }
                    }

                    // A move is kept only when the summed weighted standard deviation strictly
                    // drops. Copying the trials back into the list objects commits it.
                    if (dAlter2W < dTotalStdDevW)
                    {
                        // This move improved our sum of the standard deviations.
                        dTotalVariance = dAlter1;
                        dTotalVarianceW = dAlter1W;

                        dTotalStdDev = dAlter2;
                        dTotalStdDevW = dAlter2W;

                        range1Trial.copy(range1);
                        range2Trial.copy(range2);
                        bAgainFrom = true; // We did improve things, so iterate again.
                        break;
                    }

                    dPreviousBestStdW = dLargerStdW;
                }
            }
            while (bAgainFrom);

            if (bNiceSplit == true)
            {
                // Make all class splits exactly 50% between the last value in one range, and
                // the first value in the next higher range.

                int ranges_Length = ranges.Count;

                // Example: a range whose last value is 4, followed by one starting at 6, gets a
                // shared boundary of 5. Only the upper range's dFrom and the lower range's dTo
                // change; the indexes do not.
                for (n = 0; n < ranges_Length - 1; n++)
                {
                    DataRange range1 = (DataRange)ranges[n];
                    DataRange range2 = (DataRange)ranges[n + 1];

                    double d1 = range1.dLast;
                    double d2 = range1.dTo;

                    double dAvg = (d1 + d2) * 0.5;
                   
                    range1.dTo = dAvg;
                   
                    range2.dFrom = dAvg;
                }
            }

            // Ranges come back in ascending order as DataRange objects in an ArrayList.
            return ranges;
        }
    }
}
