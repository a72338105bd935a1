/*
 * Splits the values of one table field into classes and reports each class through a callback.
 * Each grouping method fetches the field's values from DatabaseView, and the matching rows through
 * its out parameter, using the added-rows variant when a filter string is given. It then picks
 * class breaks by its own rule: fixed upper-tail percentiles, standard deviations, equal
 * percentile steps, caller percentiles, the mean, distinct groups, ranks or equal intervals. Every
 * method except GroupGroup then scans the values once in order, fills one LUBPair of start and end
 * positions per class, and calls AddRowDelegate with a label, the bounds, a fraction and a count.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Windows.Forms;
using PointClassification.Properties;
using Galrono;

namespace PointClassification
{
	public class AdvCalcEngine
	{
		/// <summary>
		/// Called once per class, in class order, with the class label, its lower and upper bound,
		/// the fraction of values it holds (0 to 1, not 0 to 100) and the number of values in it.
		/// </summary>
		public delegate void AddRowDelegate(string description, double lowerBound, double upperBound, double percent, int count);
		/// <summary>
		/// Transform that GroupLinear applies to every value before it sets equal-width breaks:
		/// none, base-10 logarithm or e to the power of the value.
		/// </summary>
		public enum LinearSizeType { Value, Log, Exp };

		/// <summary>
		/// Builds classes that narrow towards the top of the data (0–60, 60–80 and so on up to 100
		/// percent), so the highest values are split more finely than the bulk. Only numRanges of 6
		/// or 8 is supported.
		/// </summary>
		public static LUBPair[] GroupUpperTail(DataTable table, string field, string filter, string subQuery, int numRanges, out DataRow[] rows, AdvCalcEngine.AddRowDelegate addRowDelegate)
		{
            double min, max, upper, lower;
            double[] fieldArray;
            int count = 0;
			int i;
			double[] ranges = new double[numRanges];
			string[] descs = new string[numRanges];

			if(filter.Length>0)
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows,DataViewRowState.Added);
			}
			else
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows);
			}

			// Leading NaN entries are counted first so that the LUBPair positions below can be
			// offset by nanCount and still match positions in the array as fetched, before the NaN
			// entries are stripped.
			int nanCount = 0;
			while(nanCount<fieldArray.Length && Double.IsNaN(fieldArray[nanCount]))
			{
				nanCount++;
			}

			fieldArray = Statistics.GetNonNullArray(fieldArray,true);
			Statistics.MinMaxNonInfinite(fieldArray,out min, out max);

			LUBPair[] lubPairs = new LUBPair[numRanges];

			// Breaks sit at the 60th, 80th, 90th, 95th and 98th percentiles of the sorted values,
			// and the last class runs to the maximum.
			if(numRanges == 6)
			{
				ranges[0] = Statistics.PercentileOfSorted(fieldArray,0.6);
				ranges[1] = Statistics.PercentileOfSorted(fieldArray,0.8);
				ranges[2] = Statistics.PercentileOfSorted(fieldArray,0.9);
				ranges[3] = Statistics.PercentileOfSorted(fieldArray,0.95);
				ranges[4] = Statistics.PercentileOfSorted(fieldArray,0.98);
				ranges[5] = max+1;
				descs[0] = Resources.Item0_60;
				descs[1] = Resources.Item60_80;
				descs[2] = Resources.Item80_90;
				descs[3] = Resources.Item90_95;
				descs[4] = Resources.Item95_98;
				descs[5] = Resources.Item98_100;
			}
			else if(numRanges == 8)
			{
				ranges[0] = Statistics.PercentileOfSorted(fieldArray,0.3);
				ranges[1] = Statistics.PercentileOfSorted(fieldArray,0.6);
				ranges[2] = Statistics.PercentileOfSorted(fieldArray,0.8);
				ranges[3] = Statistics.PercentileOfSorted(fieldArray,0.9);
				ranges[4] = Statistics.PercentileOfSorted(fieldArray,0.95);
				ranges[5] = Statistics.PercentileOfSorted(fieldArray,0.98);
				ranges[6] = Statistics.PercentileOfSorted(fieldArray,0.99);
				ranges[7] = max+1;
				descs[0] = Resources.Item0_30;
				descs[1] = Resources.Item30_60;
				descs[2] = Resources.Item60_80;
				descs[3] = Resources.Item80_90;
				descs[4] = Resources.Item90_95;
				descs[5] = Resources.Item95_98;
				descs[6] = Resources.Item98_99;
				descs[7] = Resources.Item99_100;
			}
			else
			{
				// Any other class count yields null, but rows has already been filled by the fetch
				// above.
				return null;
			}

			while(count<fieldArray.Length && Double.IsNaN(fieldArray[count]))
			{
				count++;
			}

			lower = min;
			upper = min;
			// The class loop: count is never reset, so each class starts where the previous one
			// stopped and no value is counted twice. Example with values 1, 2, 2, 5, 9 and breaks
			// 2, 6, 10: the first class takes 1 (i = 1), the second takes 2, 2, 5 (i = 3) and the
			// third takes 9 (i = 1).
			for(int j = 0;j<lubPairs.Length;j++)
			{
				i = 0;
				lubPairs[j] = new LUBPair(nanCount+count,nanCount+count);
				upper = ranges[j];

				// The strict "<" test below would leave out a value equal to the last break, so
				// the last upper bound is raised by one. Here the last break is already max + 1,
				// so upper ends at max + 2.
				if(j==lubPairs.Length-1)
					upper++;

				// When a break equals the previous one (many equal values, or a first break equal
				// to min), a "<" test would take nothing, so the class takes the values equal to
				// the break instead.
				if(lower == upper)
				{
					while(count < fieldArray.Length && fieldArray[count]==upper)
					{
						i++;
						count++;
					}
				}
				else
				{
					while(count < fieldArray.Length && fieldArray[count]<upper)
					{
						i++;
						count++;
					}
				}
				
				lubPairs[j].UBound = nanCount+count;

				// The fraction is taken over all values in the array, so the fractions of all
				// classes add up to the share of values that were placed.
				double percent = (double)i / (double)fieldArray.Length;

				addRowDelegate(descs[j],lower,upper, percent, i);
				lower = upper;
			}

			return lubPairs;
		}

		/// <summary>
		/// Builds four classes around the mean: minimum to mean − σ, mean − σ to mean + σ, mean + σ
		/// to mean + 2σ, and mean + 2σ to the maximum.
		/// </summary>
		public static LUBPair[] GroupStdDev(DataTable table, string field, string filter, string subQuery, out DataRow[] rows, AdvCalcEngine.AddRowDelegate addRowDelegate)
		{
            double min, max, upper, lower;
            double[] fieldArray;
            int count = 0;
			int i;
			double[] ranges = new double[4];

			if(filter.Length>0)
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows,DataViewRowState.Added);
			}
			else
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows);
			}

			double std = Statistics.StandardDeviation(fieldArray);
			double mean = Statistics.Mean(fieldArray);

			Statistics.MinMaxNonInfinite(fieldArray,out min, out max);
			
			LUBPair[] lubPairs = new LUBPair[4];

			// Example with mean 10 and σ 2: the breaks are 8, 12 and 14, then max + 1. If mean − σ
			// is below min, the first class gets no values.
			ranges[0] = mean-std;
			ranges[1] = mean+std;
			ranges[2] = mean+(2*std);
			ranges[3] = max+1;


			// NaN entries are skipped but not removed here, so the LUBPair positions index the
			// fetched array directly and need no nanCount offset.
			while(count<fieldArray.Length && Double.IsNaN(fieldArray[count]))
			{
				count++;
			}

			lower = min;
			upper = min;
			string desc;

			for(int j = 0;j<lubPairs.Length;j++)
			{
				i = 0;
				lubPairs[j] = new LUBPair(count,count);

				upper = ranges[j];

				if(j==lubPairs.Length-1)
					upper++;

				if(upper == lower)
				{
					while(count < fieldArray.Length && fieldArray[count]==upper)
					{
						i++;
						count++;
					}
				}
				else
				{
					while(count < fieldArray.Length && fieldArray[count]<upper)
					{
						i++;
						count++;
					}
				}
				
				lubPairs[j].UBound = count;

				switch(j)
				{
					case 0:
						desc = Resources.ItemMinimum_MeanStDev;
						break;
					case 1:
						desc = Resources.ItemMeanStDev_MeanStDev;
						break;
					case 2:
						desc = Resources.ItemMeanStDev_Mean2StDev;
						break;
					case 3:
						desc = Resources.ItemMean2StDev_Maximum;
						break;
					default:
						desc = "";
						break;
				}

				// The divisor is the full array length, including any NaN entries skipped above.
				double percent = (double)i / (double)fieldArray.Length;

				addRowDelegate(desc,lower,upper, percent, i);
				lower = upper;
			}

			return lubPairs;
		}


		/// <summary>
		/// Builds numRanges classes of equal percentile width. Each break is the value at the
		/// cumulative percentile of the sorted, NaN-free values.
		/// </summary>
		public static LUBPair[] GroupPercentile(DataTable table, string field, string filter, string subQuery, int numRanges, out DataRow[] rows, AdvCalcEngine.AddRowDelegate addRowDelegate)
		{
            double min, max, upper, lower;
            double[] fieldArray;
            int count = 0;
			int i;
			double pLower, pUpper, pIncr;
			string desc;
			int nanCount = 0;

			if(filter.Length>0)
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows,DataViewRowState.Added);
			}
			else
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows);
			}

			while(nanCount<fieldArray.Length && Double.IsNaN(fieldArray[nanCount]))
			{
				nanCount++;
			}

			fieldArray = Statistics.GetNonNullArray(fieldArray,true);
			Statistics.MinMaxNonInfinite(fieldArray,out min, out max);

			pUpper = 0;
			// Example with numRanges = 4: pUpper steps through 0.25, 0.5, 0.75 and 1.0.
			pIncr = 1.0/numRanges;

			LUBPair[] lubPairs = new LUBPair[numRanges];

			lower = min;
			upper = min;
			for(int j = 0;j<lubPairs.Length;j++)
			{
				i = 0;
				lubPairs[j] = new LUBPair(nanCount+count,nanCount+count);

				pLower = pUpper;
				pUpper+= pIncr;

				upper = Statistics.PercentileOfSorted(fieldArray,pUpper);

				if(j==lubPairs.Length-1)
				{
					upper++;
				}

				if(upper == lower)
				{
					while(count < fieldArray.Length && fieldArray[count]==upper)
					{
						i++;
						count++;
					}
				}
				else
				{
					while(count < fieldArray.Length && fieldArray[count]<upper)
					{
						i++;
						count++;
					}
				}
				
				lubPairs[j].UBound = nanCount+count;

				double percent = (double)i / (double)fieldArray.Length;

				desc = String.Format(Resources.ItemCustomPercentileRange_0_1,pLower*100,pUpper*100);

				// The bounds passed here are the percentiles times 100 (for example 25 and 50),
				// not data values.
				addRowDelegate(desc,pLower*100,pUpper*100, percent, i);
				lower = upper;
			}

			return lubPairs;
		}

		/// <summary>
		/// Like GroupPercentile, but the caller gives the cumulative percentiles, on a 0–100 scale,
		/// one per class, in ascending order. For example, 25, 50, 100 gives three classes.
		/// </summary>
		public static LUBPair[] GetPercentileBreaks(DataTable table, string field, string filter, string subQuery, double[] percentiles, out DataRow[] rows, AdvCalcEngine.AddRowDelegate addRowDelegate)
		{
            double min, max, upper, lower;
            double[] fieldArray;
            int count = 0;
			int i;
			double pLower, pUpper;
			string desc;

			if(filter.Length>0)
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows,DataViewRowState.Added);
			}
			else
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows);
			}

			int nanCount = 0;
			while(nanCount<fieldArray.Length && Double.IsNaN(fieldArray[nanCount]))
			{
				nanCount++;
			}

			fieldArray = Statistics.GetNonNullArray(fieldArray,true);
			Statistics.MinMaxNonInfinite(fieldArray,out min, out max);

			pUpper = 0;

			LUBPair[] lubPairs = new LUBPair[percentiles.Length];

			while(count<fieldArray.Length && Double.IsNaN(fieldArray[count]))
			{
				count++;
			}

			lower = min;
			upper = min;
			for(int j = 0;j<lubPairs.Length;j++)
			{
				i = 0;
				lubPairs[j] = new LUBPair(nanCount+count,nanCount+count);

				pLower = pUpper;
				// Converts percent to a fraction. The float literal widens to double, so 25
				// becomes 0.25.
				pUpper = percentiles[j]/100.0F;

				upper = Statistics.PercentileOfSorted(fieldArray,pUpper);

				if(j==lubPairs.Length-1)
				{
					upper++;
				}

				if(upper == lower)
				{
					while(count < fieldArray.Length && fieldArray[count]==upper)
					{
						i++;
						count++;
					}
				}
				else
				{
					while(count < fieldArray.Length && fieldArray[count]<upper)
					{
						i++;
						count++;
					}
				}

				lubPairs[j].UBound = nanCount+count;

				// Unlike the other grouping methods, this one accepts a null callback: the breaks
				// and LUBPairs are still produced.
				if(addRowDelegate!=null)
				{
					double percent = (double)i / (double)fieldArray.Length;

					desc = String.Format(Resources.ItemCustomPercentileRange_0_1,pLower*100,pUpper*100);

					addRowDelegate(desc,pLower*100,pUpper*100, percent, i);
				}
				lower = upper;
			}

			return lubPairs;
		}


		/// <summary>
		/// Two classes split at the mean: values below it, and values from the mean up to the
		/// maximum.
		/// </summary>
		public static LUBPair[] GroupMean(DataTable table, string field, string filter, string subQuery, out DataRow[] rows, AdvCalcEngine.AddRowDelegate addRowDelegate)
		{
            double min, max, upper, lower;
            double[] fieldArray;
            int count = 0;
			int i;
			double increment;
			int numRanges = 2;

			if(filter.Length>0)
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows,DataViewRowState.Added);
			}
			else
			{
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows);
			}

			Statistics.MinMaxNonInfinite(fieldArray,out min, out max);

			// The step is the distance from min to mean, so the first break falls at the mean. The
			// top class runs past the maximum.
			increment = Statistics.Mean(fieldArray) - min;

			LUBPair[] lubPairs = new LUBPair[numRanges];

			while(count<fieldArray.Length && Double.IsNaN(fieldArray[count]))
			{
				count++;
			}

			lower = min;
			upper = min;
			for(int j = 0;j<lubPairs.Length;j++)
			{
				i = 0;
				lubPairs[j] = new LUBPair(count,count);

				// Example with min 1, mean 3.8 and max 9: increment is 2.8, so the first upper
				// bound is 3.8. The second is replaced by 9 + 1 = 10.
				upper+= increment;

				if(j==lubPairs.Length-1)
				{
					upper = max;
					upper++;
				}

				if(upper == lower)
				{
					while(count < fieldArray.Length && fieldArray[count]==upper)
					{
						i++;
						count++;
					}
				}
				else
				{
					while(count < fieldArray.Length && fieldArray[count]<upper)
					{
						i++;
						count++;
					}
				}
				
				lubPairs[j].UBound = count;

				double percent = (double)i / (double)fieldArray.Length;

				if(j==0)
					addRowDelegate(Resources.ItemBelowMean,lower,upper, percent, i);
				else
					addRowDelegate(Resources.ItemAboveMean,lower,upper, percent, i);

				lower = upper;
			}

			return lubPairs;
		}


		/// <summary>
		/// One class per distinct value of the field. The fetched array gives, for each group, the
		/// position in rows of its first row, and the classes are built from those positions, not
		/// from value breaks.
		/// </summary>
		public static LUBPair[] GroupGroup(DataTable table, string field, string filter, string subQuery, out DataRow[] rows, AdvCalcEngine.AddRowDelegate addRowDelegate)
		{
			LUBPair[] lubPairs;
			int lower, upper, i;
			double percent;

			int[] fieldArray;

			if(filter.Length>0)
			{
				fieldArray = DatabaseView.GetFieldDistinctArray(table,field,subQuery,out rows,DataViewRowState.Added);
			}
			else
			{
				fieldArray = DatabaseView.GetFieldDistinctArray(table,field,subQuery,out rows);
			}

			int numRanges = fieldArray.Length;

			lubPairs = new LUBPair[numRanges];
			// Each class ends where the next group starts. The last class ends at the last row
			// position, which is inclusive, unlike the other ends, which are exclusive.
			for(int j = 0;j<numRanges;j++)
			{
				lubPairs[j] = new LUBPair(fieldArray[j],fieldArray[j]);
				if(j<numRanges-1)
				{
					lubPairs[j].UBound = fieldArray[j+1];
				}
				else
				{
					lubPairs[j].UBound = rows.Length-1;
				}
			}
			for(int j = 0,l = lubPairs.Length; j<l; j++)
			{
				lower = lubPairs[j].LBound;
				upper = lubPairs[j].UBound;

				// Example with six rows and group starts 0, 2, 5: the counts are 2 − 0 = 2, then 5
				// − 2 = 3, then 5 − 5 + 1 = 1 for the last class, which adds up to the six rows.
				i = upper-lower;

				if(j==l-1)
					i++;

				percent = (double)i/(double)rows.Length;
				// The label is the field value of the group's first row. The class index j is
				// passed as both bounds.
				if(rows[lower][field].GetType() == typeof(DateTime))
				{
					addRowDelegate(MIConnection.ToDateTimeString((DateTime)rows[lower][field]),j,j,percent,i);
				}
				else
				{
					addRowDelegate(rows[lower][field].ToString(),j,j,percent,i);
				}
			}

			return lubPairs;
		}

		/// <summary>
		/// Replaces each value by its rank, as computed by Statistics.Rank, and then splits the
		/// ranks into numRanges classes of equal width.
		/// </summary>
		public static LUBPair[] GroupRank(DataTable table, string field, string filter, string subQuery, int numRanges, out DataRow[] rows, AdvCalcEngine.AddRowDelegate addRowDelegate)
		{
			LUBPair[] lubPairs;
            double min,max,upper,range, lower;
            int i, count = 0;

			double pIncr;

			double[] fieldArray;

			if(filter.Length>0)
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows,DataViewRowState.Added);
			else
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows);

			// An empty field yields null before any ranking, with rows already filled.
			if(fieldArray.Length==0)
				return null;

			fieldArray = Statistics.Rank(fieldArray);

			range = Statistics.MinMaxNonInfinite(fieldArray,out min, out max);

			// The range returned by MinMaxNonInfinite is split into equal steps. For example, a
			// range of 9 with 3 classes gives breaks at min + 3, min + 6 and min + 9 + 1.
			pIncr = range/numRanges;

			lubPairs = new LUBPair[numRanges];
			while(count < fieldArray.Length && Double.IsNaN(fieldArray[count]))
			{
				count++;
			}

			lower = min;
			upper = min;
			for(int j = 0;j<lubPairs.Length;j++)
			{
				i = 0;
				lubPairs[j] = new LUBPair(count,count);

				upper+= pIncr;

				if(j==lubPairs.Length-1)
				{
					upper++;
				}
				if(upper == lower)
				{
					while(count < fieldArray.Length && fieldArray[count]==upper)
					{
						i++;
						count++;
					}
				}
				else
				{
					while(count < fieldArray.Length && fieldArray[count]<upper)
					{
						i++;
						count++;
					}
				}
				lubPairs[j].UBound = count;

				double percent = (double)i / (double)fieldArray.Length;

				// Each class is labelled with its lower bound to two decimals.
				addRowDelegate(lower.ToString("0.00"),lower,upper,percent,i);
				lower = upper;
			}

			return lubPairs;
		}

		/// <summary>
		/// Equal-interval classes over the values, or over their log10 or exp when type asks for
		/// it. The breaks and the bounds passed to the callback are in the transformed scale.
		/// </summary>
		public static LUBPair[] GroupLinear(DataTable table, string field, string filter, string subQuery, int numRanges, LinearSizeType type, out DataRow[] rows, AdvCalcEngine.AddRowDelegate addRowDelegate)
		{
			LUBPair[] lubPairs;
            double min,max,upper,range,lower;
            int count = 0;
            int i;

			double[] fieldArray;

			if(filter.Length>0)
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows,DataViewRowState.Added);
			else
				fieldArray = DatabaseView.GetFieldValueArray(table,field,subQuery,field,Double.NaN,out rows);

			if(fieldArray.Length==0)
				return null;

			// The transform overwrites the fetched array in place. Math.Log10 gives −Infinity for
			// 0 and NaN for negative values.
			switch(type)
			{
				case LinearSizeType.Log:
					for(int i2 =0;i2<fieldArray.Length;i2++)
					{
						fieldArray[i2] = Math.Log10(fieldArray[i2]);
					}
					break;
				case LinearSizeType.Exp:
					for(int i2 =0;i2<fieldArray.Length;i2++)
					{
						fieldArray[i2] = Math.Exp(fieldArray[i2]);
					}
					break;
			}

			range = Statistics.MinMaxNonInfinite(fieldArray,out min, out max);

			double pIncr;

			pIncr = range/numRanges;

			lubPairs = new LUBPair[numRanges];
			while(count < fieldArray.Length && Double.IsNaN(fieldArray[count]))
			{
				count++;
			}

			lower = min;
			upper = min;
			for(int j = 0;j<lubPairs.Length;j++)
			{
				i = 0;
				lubPairs[j] = new LUBPair(count,count);

				upper+= pIncr;

				if(j==lubPairs.Length-1)
				{
					upper++;
				}
				if(upper == lower)
				{
					while(count < fieldArray.Length && fieldArray[count]==upper)
					{
						i++;
						count++;
					}
				}
				else
				{
					while(count < fieldArray.Length && fieldArray[count]<upper)
					{
						i++;
						count++;
					}
				}
				lubPairs[j].UBound = count;

				double percent = (double)i / (double)fieldArray.Length;
				// For an untransformed DateTime column, the lower bound is a numeric date, which
				// ZedGraph's XDate turns back into a date for the label.
				if(type == LinearSizeType.Value && table.Columns[field].DataType==typeof(DateTime))
				{
					addRowDelegate(MIConnection.ToDateTimeString(ZedGraph.XDate.XLDateToDateTime(lower)),lower,upper,percent,i);
				}
				else
				{
					addRowDelegate(lower.ToString("0.00"),lower,upper,percent,i);
				}

				lower = upper;
			}

			return lubPairs;
		}
	}
}
