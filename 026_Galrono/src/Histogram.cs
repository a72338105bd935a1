using System;
using System.Xml;
using System.IO;

namespace Galrono
{
	/// <summary>
	/// Histogram - a bare-bones histogram class to build histograms over float data
	/// Supports equalising as well, if needed.
	/// </summary>
	public class Histogram
	{
		/// <summary>
		/// Create a histogram with numBins buckets and a value range from minValue to maxValue.
		/// Maximum value must be larger than minimum value - you cannot create a bucket with a span of zero,
		/// neither can you create a histogram where the maximum value is lower than minimum value.
		/// </summary>
		/// <param name="numBins">number of bins in the histogram</param>
		/// <param name="minValue">minimum value in the range</param>
		/// <param name="maxValue">maximum value in the range</param>
		public Histogram(int numBins, double minValue, double maxValue)
		{
			Init(numBins,minValue,maxValue);
		}
	
		/// <summary>
		/// Create a histogram based on grid statistics file data
		/// </summary>
		/// <param name="gridStatisticsFileGHX">A grid statistics file created using ET Grid Tools</param>
		public Histogram(string gridStatisticsFileGHX)
		{
			InitFromGridStatisticsFile(gridStatisticsFileGHX,1);	
		}

		/// <summary>
		/// Create a histogram based on grid statistics file data
		/// </summary> 
		/// <param name="gridStatisticsFileGHX">A grid statistics file created using ET Grid Tools</param>
		/// <param name="nBandOneBased">Extract the histogram infomation for the band with this number</param>
		public Histogram(string gridStatisticsFileGHX,int nBandOneBased)
		{
			InitFromGridStatisticsFile(gridStatisticsFileGHX,nBandOneBased);	
		}

		/// <summary>
		/// Create a histogram with a particular numBins, from a statistics field with a different 
		/// number of bins
		/// </summary>
		/// <param name="gridStatisticsFileGHX">A grid statistics file created using ET Grid Tools</param>
		/// <param name="numBins">The new number of bins for the histogram</param>
		/// <param name="minValue">The new minimum value</param>
		/// <param name="maxValue">The new maximum value</param>
		public Histogram(string gridStatisticsFileGHX, int numBins, double minValue, double maxValue)
		{
			InitFromGridStatisticsFile(gridStatisticsFileGHX,numBins,minValue,maxValue,1);	
		}

		/// <summary>
		/// Create a histogram with a particular numBins, from a statistics field with a different 
		/// number of bins
		/// </summary>
		/// <param name="gridStatisticsFileGHX">A grid statistics file created using ET Grid Tools</param>
		/// <param name="numBins">The new number of bins for the histogram</param>
		/// <param name="minValue">The new minimum value</param>
		/// <param name="maxValue">The new maximum value</param>
		/// <param name="nBandOneBased">Extract the histogram infomation for the band with this number</param>
		public Histogram(string gridStatisticsFileGHX, int numBins, double minValue, double maxValue,int nBandOneBased)
		{
			InitFromGridStatisticsFile(gridStatisticsFileGHX,numBins,minValue,maxValue,nBandOneBased);	
		}
	
		/// <summary>
		/// You can specify an array of bin boundaries; the number of bins will be the length of the binBoundaries -1
		/// The nth bin will be formed from the n-1th bin boundary to the nth bin boundary.
		/// </summary>
		/// <param name="binBoundaries"> The bin boundaries. Length must be greater than or equal to 2. Must be in ascending order.</param>
		public Histogram(double[] binBoundaries)
		{
			//the bin boundaries must be in ascending order
			CheckBinBoundaries(binBoundaries);

			// Copy the caller's boundaries so later changes to their array cannot shift this
			// histogram's bins.
			_binBoundaries = new double[binBoundaries.Length];
			Array.Copy(binBoundaries,_binBoundaries,binBoundaries.Length);
			
			// Boundaries mark both edges of every bin, so n boundaries give n-1 bins; for example
			// {0, 10, 20, 50} gives three bins.
			_binCounts = new int[_binBoundaries.Length-1];		
		}

		/// <summary>
		/// You can specify an array of data values and a number of bins to produce a histogram with evenly spaced bins over the data range.
		/// </summary>
		/// <param name="numBins"> The number of bins</param>
		/// <param name="data"> The data</param>
		public Histogram(int numBins,double[] data)
		{
			//create a sorted copy of the data
			double[] sortedData = new double[data.Length];
			Array.Copy(data,sortedData,data.Length);
			// Sorting is required because AddSortedData walks the data and the bins together in
			// one forward pass.
			Array.Sort(sortedData);

			//create the bins
			_binCounts = new int[numBins];

			//create evenly spaced bin boundaries over the range of the data
			CalcBinBoundaries(numBins,sortedData[0],sortedData[data.Length-1]);

			//check the bin boundaries
			CheckBinBoundaries(_binBoundaries);

			//populate the histogram
			AddSortedData(sortedData);
		}

		/// <summary>
		/// Copy serializable grid statistics from histogram properties, and build a new summary histogram
		/// </summary>
		/// <param name="copy">The histogram to copy</param>
		/// <param name="nBins">The number of bins of the new histogram</param>
		public void Copy(Histogram copy,int nBins)
		{
			// to remap input histogram copy to another number of bins
			if(copy == null || nBins <= 0)
				return;

			// A source with no bins leaves this histogram and its sampled statistics untouched.
			if(copy._binCounts == null || copy._binCounts.Length <= 0)
				return;

			_dSampledPercent	 = copy._dSampledPercent ;
			_nSampledDefined	 = copy._nSampledDefined ;	 
			_nSampledUndefined	 = copy._nSampledUndefined;	
			_dSampledMin		 = copy._dSampledMin     ;	 
			_dSampledMax		 = copy._dSampledMax     ;	 
			_dSampledMean		 = copy._dSampledMean    ;	 
			_dSampledStddev		 = copy._dSampledStddev  ;

			_binCounts			 = new int[nBins];
			// The new bins span the sampled min and max rather than the source's boundaries, so
			// counts are redistributed by bin position only.
			CalcBinBoundaries(nBins,_dSampledMin,_dSampledMax);
			int nOldBins = copy._binCounts.Length;
			int binNumber = 0;
			int newBinNumber = 0;
			int iCount;

			for(binNumber=0; binNumber < nOldBins; binNumber++)
			{
				iCount = copy._binCounts[binNumber];
				// Old bins map to new ones by relative position; for example with 10 old bins and
				// 4 new ones, old bin 7 goes to floor(0.7 * 4) = 2.
				newBinNumber = (int)Math.Floor(((double)binNumber / nOldBins)*nBins);
				// This clamps the index to the last bin, although binNumber / nOldBins stays below
				// 1.
				if(newBinNumber >= nBins)
					newBinNumber = nBins - 1;

				_binCounts[newBinNumber] += iCount;
			}
		}

		/// <summary>
		/// Create a histogram based on grid statistics file data
		/// </summary>
		/// <param name="gridStatisticsFileGHX">A grid statistics file created using ET Grid Tools</param>
		/// <param name="nBandOneBased">Extract the histogram infomation for the band with this number.
		/// (computer science numbering - starting at 1 for human stuff)</param>
		public void InitFromGridStatisticsFile(string gridStatisticsFileGHX,int nBandOneBased)
		{
			// A bin count of 0 and NaN limits mean "take bins, min and max from the file", which
			// the bins case below checks for.
			InitFromGridStatisticsFile(gridStatisticsFileGHX, 0, double.NaN, double.NaN, nBandOneBased);
		}

		/// <summary>
		/// Create a histogram for specific band based on grid statistics file data
		/// </summary> 
		/// <param name="gridStatisticsFileGHX">A grid statistics file created using ET Grid Tools</param>
		/// <param name="numBins">The new number of bins for the histogram</param>
		/// <param name="minValue">The new minimum value</param>
		/// <param name="maxValue">The new maximum value</param>
		/// <param name="nBandOneBased">Extract the histogram infomation for the band with this number.
		/// (computer science numbering - starting at 1 for human stuff)</param>
		public void InitFromGridStatisticsFile(string gridStatisticsFileGHX, int numBins, double minValue, double maxValue, int nBandOneBased)
		{
			//check the parameters
			if(nBandOneBased <= 0)
				return;
			
			//load the file
			XmlDocument document = new XmlDocument();
			// With no resolver, loading the file never fetches external DTDs or entities.
			document.XmlResolver = null;
			using (FileStream fileReadStream = new FileStream(gridStatisticsFileGHX,FileMode.Open,FileAccess.Read))
			{
				document.Load(fileReadStream);
			}

			//grab the band node so we know how many bands we are working with
			XmlNodeList nodeListAllBands = document.GetElementsByTagName("bands");
			// This assumes the file has a bands element; without one, elementBands is null and the
			// next line throws.
			XmlElement elementBands = (XmlElement)nodeListAllBands.Item(0);
			XmlNodeList nodeListBand = elementBands.GetElementsByTagName("band");
			int nBandCount = nodeListBand.Count;

			//check we are trying to retrieve a valid band description
			if(nBandOneBased > nBandCount)
				return;
			
			//get the band for which we want the histogram data
			XmlElement elementBand = (XmlElement)nodeListBand.Item(nBandOneBased-1);

			//histogram attributes we have to get from sibling nodes
			int numHistogramBins = 0;
			int numDefinedValues = 0;
			double dHistogramMin = double.NaN;
			double dHistogramMax = double.NaN;

			//get the sampled statistics node
			XmlNodeList nodeListStatistics = elementBand.GetElementsByTagName("statistics");

			if (nodeListStatistics.Count > 0)
			{
				//grab the children - min max etc
				XmlNodeList nodeListStatsData = nodeListStatistics.Item(0).ChildNodes;
	
				//iterate the child nodes and get what we need
				foreach(XmlNode nodeData in nodeListStatsData)
				{
					switch(nodeData.Name)
					{
					case "sampled":
						{
							string sPct = nodeData.InnerText;
							// The sampled value may carry a trailing percent sign, which is
							// stripped before parsing.
							if (sPct != null && sPct.EndsWith ("%"))
								sPct = sPct.Substring (0, sPct.Length-1);
							_dSampledPercent = Statistics.ToDouble(sPct) ;
							break;
						}
					case "undefined":
						{
							// A value that fails TryParse sets the field to 0.
							Int64.TryParse(nodeData.InnerText,out _nSampledUndefined);
							break;
						}
					case "defined":
						{
							Int64.TryParse(nodeData.InnerText,out _nSampledDefined);
							break;
						}
					case "min":
						{
							_dSampledMin = Statistics.ToDouble(nodeData.InnerText) ;	 
							break;
						}
					case "max":
						{
							_dSampledMax = Statistics.ToDouble(nodeData.InnerText);	 
							break;
						}
					case "avg":
						{
							_dSampledMean = Statistics.ToDouble(nodeData.InnerText);	 
							break;
						}
					case "stddev":
						{
							_dSampledStddev = Statistics.ToDouble(nodeData.InnerText) ;
							break;
						}
					}
				}
			}

			//grab the histogram node and its children		
			XmlNodeList nodeListHistogram = elementBand.GetElementsByTagName("histogram");

			if (!(nodeListHistogram.Count > 0))
				return;

			// search for 100% clipped rather than any 0.2,1,2 or whatever clipping
			int nHistogramIndex = 0;
			// If several histograms exist, the last one whose clip truncates to 100 wins;
			// otherwise the first is used.
			if (nodeListHistogram.Count > 1)
			{
				double dClip;
				for(int i=0; i<nodeListHistogram.Count;i++)
				{
					XmlNodeList nodeListHistData = nodeListHistogram.Item(i).ChildNodes ;

					foreach(XmlNode nodeData in nodeListHistData)
					{
						switch(nodeData.Name)
						{
							case "clip":
							{
								if (Double.TryParse (nodeData.InnerText, System.Globalization.NumberStyles.Any,
									System.Globalization.CultureInfo.InvariantCulture, out dClip))
								{
									// A clip of 100.4 also truncates to 100 and matches.
									if ((int) dClip == 100)
										nHistogramIndex = i;
								}
								break;
							}
						}
					}
				}

			}
			
			//grab the children - min,max,median etc 
			XmlNodeList nodeListHistData2 = nodeListHistogram.Item(nHistogramIndex).ChildNodes;	
			
			//iterate the child noes and get what we need
			foreach(XmlNode nodeData in nodeListHistData2)
			{
				switch(nodeData.Name)
				{
					case "min":
						dHistogramMin = Statistics.ToDouble(nodeData.InnerText);
						break;
					case "max":
						dHistogramMax = Statistics.ToDouble(nodeData.InnerText);
						break;
					// When the histogram is rebinned below, these file counts are the starting
					// values for the out-of-range totals.
					case "definedlow":
						Int32.TryParse(nodeData.InnerText,out _smallerCount);
						break;
					case "defined":
					{
						Int32.TryParse(nodeData.InnerText,out numDefinedValues);
						break;
					}
					case "definedhigh":
						Int32.TryParse(nodeData.InnerText,out _largerCount);
						break;
					case "nbins":
					{
						Int32.TryParse(nodeData.InnerText,out numHistogramBins);
						break;
					}
					// Reading bins relies on nbins, min and max coming before bins among the
					// children; if they do not, the bins are skipped and the histogram stays
					// empty.
					case "bins":
					{
						//check we have the necessary inforation first
						if(numHistogramBins <= 0 || double.IsNaN(dHistogramMin) || double.IsNaN(dHistogramMax))
							continue;

						//split the string of values that is the actual bins data and iterate through it
						string[] strBinData = nodeData.InnerText.Split(new char[] {' ','\n','\r','\t'});
						int binNumber = 0;
						int iCount = 0;
						bool bFromBinMinMax = false;

						if(double.IsNaN(minValue))
							minValue = dHistogramMin;
						else
							bFromBinMinMax = true; 

						if(double.IsNaN(maxValue))
							maxValue = dHistogramMax;
						else
							bFromBinMinMax = true; 

						if(numBins == 0)
							numBins = numHistogramBins;
						else
							bFromBinMinMax = true; 
						//create an empty histogram with the requested set-up
						Init(numBins, minValue, maxValue);
						// Any explicit bin count, min or max means each source bin's count is
						// moved to a new bin, based on the value it represents.
						if (bFromBinMinMax)
						{
							// this might not work very well for floating point values since we don't 
							// really know where in the bin the bucket was collected
							double dOrigDifference = dHistogramMax-dHistogramMin;
							double dValueDifference = maxValue-minValue;
							// The source bins split the range from min to max evenly, and each
							// is represented by its centre. For example, min 0, max 100 and 10
							// bins give a spacing of 10.
							double dOrigInterval = dOrigDifference/numHistogramBins;
							double dValue = dHistogramMin+dOrigInterval/2.0;
							
							foreach(string sBinCount in strBinData)
							{
								if (Int32.TryParse(sBinCount,out iCount))
								{
									if (dValue<minValue)
										_smallerCount += iCount;
									else if (dValue>maxValue)
										_largerCount += iCount;
									else
									{
										// A value is rounded to the nearest of numBins points
										// spread across the new range. For example, new range
										// 0..100 with 11 bins places the value 37 at floor(37 /
										// 100 * 10 + 0.5) = 4.
										int binTo = (int)Math.Floor((dValue-minValue)/dValueDifference*(numBins-1) + 0.5);
										_binCounts[binTo] += iCount;
									}
										
									dValue += dOrigInterval;
								}
								
								// binNumber is never incremented on this path, so this check never
								// ends the loop; every token is read.
								if (binNumber >= numBins)
									break;
							}

						}
						else
						{
							foreach(string sBinCount in strBinData)
							{
								if (Int32.TryParse(sBinCount,out iCount))
								{
									// With no rebinning, file bins are copied one for one, and any
									// extra tokens past numBins are ignored.
									_binCounts[binNumber] = iCount;			
									binNumber++;
								}
								
								if (binNumber >= numBins)
									break;
							}
						}
						
						int nBinCount = _binCounts.Length;
						// The running totals feed GetPercentile and GetValueOfPercentile.
						// Histograms built any other way leave _binAccum null, and those methods
						// then return their fallbacks.
						_binAccum = new long[nBinCount];
						long nAccum = 0;
						for (int j = 0; j < nBinCount; j++)
						{
							nAccum += (long)_binCounts[j];
							_binAccum[j] = nAccum;
						}
						break;
					}
					default:
						continue;
					
				}//switch data name
			}//for each child
		}

		/// <summary>
		/// create a histogram to hold some values.
		/// </summary>
		/// <param name="numBins">number of bins</param>
		/// <param name="minValue">minimum value</param>
		/// <param name="maxValue">maximum value</param>
		public void Init(int numBins, double minValue, double maxValue)
		{        
			// Equal limits would give zero-width bins. Reversed limits are accepted and swapped.
			if (minValue == maxValue)
				throw new ArgumentException("Maximum and minimum values are equal");

			//create the histogram bins and bin boundaries
			_binCounts     = new int[numBins];

			if(maxValue > minValue)
				CalcBinBoundaries(numBins,minValue,maxValue);
			else
				CalcBinBoundaries(numBins,maxValue,minValue);

			// This check still throws if numBins is 0 or less, or if a limit is NaN.
			CheckBinBoundaries(_binBoundaries);
		}		

		/// <summary>
		/// Count the number of values in a histogram bin
		/// </summary>
		/// <param name="binNumber"> The index of the histogram bin - zero based</param>
		/// <returns> The number of values in the specified histogram bin</returns>
		public int Count(int binNumber)
		{
			return _binCounts[binNumber];
		}

		/// <summary>
		/// add a data value into the histogram. The histogram will put the value
		/// in the correct bin, or, if it's out of range, in the min or max count
		/// for irregular data values.
		/// </summary>
		/// <param name="d">the data value to add the histogram</param>
		public void AddData(double d)
		{
			//bin the data
			if(d < _binBoundaries[0])
			{
				_smallerCount++;
			}
			else if (d > _binBoundaries[_binBoundaries.Length - 1])
			{
				_largerCount++;
			}
			else
			{
				//note, we count from one
				int x = 1;
				// A value on a boundary belongs to the bin above it. Only MaxValue itself lands in
				// the last bin, which includes its upper edge.
				while ((x < _binBoundaries.Length) && (d >= _binBoundaries[x]))
					x++;

				//if we got the to the end of the array, we know we got to or very close to the
				//upper end of the range, and that we are in the last bin
				if ( x == _binBoundaries.Length)
				{
					_binCounts[_binCounts.Length -1]++;
				}
				else
					_binCounts[x-1]++;
			}
		}
		
		/// <summary>
		/// Use the equilization map to calculate the data values which correspond to the cut off points for
		/// the break percentages. Equilization maps tell you the proportion of each number of bins
		/// needed to get the selected distribution. So this function
		/// tells you the actual data values which define the start of each bin, based on the
		/// required distribution. You can then take, eg, data values, and produce a new
		/// break scheme where we delete the lowest 10% of data, then assign equal numbers
		/// of data items to each colour bin.  We could, of course, use a normal distribution
		/// or whatever we liked to split colours among the data the data.
		/// </summary>
		/// <param name="percentileBreaks">The percentile breaks we want to apply.</param>
		/// <returns></returns>
		public double[] CalcValuesForPercentileBreaks(params double[] percentileBreaks)
		{
			// The map is cumulative: each entry is the fraction of all values, including
			// out-of-range ones, that fall at or below the end of that bin.
			double[] map = GetEquilizationMap();
			double[] values = new double[percentileBreaks.Length];

			//scale the map to 100% so we can work out our splits 
			int mapLen = map.Length;
			int iPos, iPos2;
			bool bPosFound = false;
			for (int i = 0; i < mapLen; i++)
				map[i] *= 100.0;

			for(int i = 0; i < percentileBreaks.Length; i++)
			{
				//initialize to an invalid value
				values[i] = Double.NaN;

				bPosFound = false;
				for (int j = 0; j < mapLen; j++)
				{
					if (j == 0)
					{
						// This reads map[1], so a histogram with a single bin throws here.
						if (percentileBreaks[i] >= 0 && percentileBreaks[i] < map[j+1])
							bPosFound = true;

					}
					else if (j == mapLen-1)
					{
						// This test mixes && and || without brackets, so a break of exactly 100
						// always matches the last entry.
						if (percentileBreaks[i] > map[j-1] && percentileBreaks[i] <= 100 || percentileBreaks[i] == 100)
							bPosFound = true;
					}
					else if (percentileBreaks[i] > map[j-1] && percentileBreaks[i] < map[j+1])
						bPosFound = true;

					if (bPosFound)
					{
						iPos = j;
						iPos2 = j;
						//bias the same values to the top of the range, rather than at the bottom
						for (int k = iPos+1; k < mapLen; k++)
						{
							if (map[k] != map[iPos])
								break;

							iPos2++;
						}
						// This returns the upper edge of the chosen bin, taken from its position
						// in the range. For example, with 10 bins over 0..50, iPos2 = 3 gives 0 +
						// 50 * 4/10 = 20.
						values[i] = MinValue + (MaxValue - MinValue)*((iPos2 + 1)/(double)mapLen);
						break;
					}
				}
			}

			return values;
		}

		/// <summary>
		/// Use the equilization map to calculate the percentile (in histogram) which corresponds to each break
		/// </summary>
		/// <param name="valueBreaks"> The values break we want the percentile for.</param>
		/// <returns></returns>
		public double[] CalcPercentileForValuesBreaks(params double[] valueBreaks)
		{
			double[] map = GetEquilizationMap();
			double[] percentiles = new double[valueBreaks.Length];

			//scale the map to 100% so we can work out our splits 
			int mapLen = map.Length;
			for (int i = 0; i < mapLen; i++)
				map[i] *= 100.0;

			for(int i = 0; i < valueBreaks.Length; i++)
			{
				//initialize to an invalid value
				percentiles[i] = Double.NaN;

				for (int j = 0; j < mapLen; j++)
				{
					// This uses boundary j+1, which exists for every j because there is one more
					// boundary than there are bins. A value equal to MaxValue matches no bin and
					// keeps NaN.
					if (valueBreaks[i] >= _binBoundaries[j] && valueBreaks[i] < _binBoundaries[j+1])
					{
						percentiles[i] = map[j];
						break;
					}
				}
			}

			return percentiles;
		}

		/// <summary>
		/// convert a data value to a bin number
		/// </summary>
		/// <param name="d">the data value</param>
		/// <param name="binNum">the bin number</param>
		/// <returns> returns false if out of range</returns>
		public bool ValueToBinMapping(double d,out int binNum)
		{
			//bin the data
			if(d < _binBoundaries[0])
			{
				// Below the range the result is -1 and above it is NumBins, so the caller can tell
				// which side was missed.
				binNum = -1;
				return false;
			}
			
			if(d > _binBoundaries[_binBoundaries.Length - 1])
			{
				binNum = _binCounts.Length;
				return false;
			}

			// get bin number
			//note, we count from one
			int x = 1;
			while ((x < _binBoundaries.Length) && (d >= _binBoundaries[x]))
				x++;

			//if we got the to the end of the array, we know we got to or very close to the
			//upper end of the range, and that we are in the last bin
			if ( x == _binBoundaries.Length)
			{
				binNum = _binCounts.Length -1;
			}
			else
			{
				binNum = x-1;
			}
			
			return true;
		}
		
		/// <summary>
		/// calculate an equilization map - a distribution which tells you how many bins
		/// you need to split up data based on its histogram
		/// </summary>
		/// <returns>an equilization map</returns>
		public double[] GetEquilizationMap()
		{
			double[] map;
			// If the total is zero, the divisions give NaN entries.
			map = EquilizationMap(_binCounts,TotalValueCount);			
			return map;
		}

		/// <summary>
		/// Convert a histogram into an equilization map, where increasing values in
		/// the map reduces the need for colours from 1 to zero. (the map is incremental)
		/// The map says "if d=0, you need 256 colours, if d=1 you need 255"
		/// so reduction = need - mapNext given d
		/// </summary>
		/// <param name="histogram">A histogram</param>
		/// <returns>An equilization map</returns>
		public static double[] EquilizationMap(int[] histogram,long numPixel)
		{
			double[] equilizationMap = new double[histogram.Length];

			//create an equilization map with increasing values
			//which specify the proportion of each bin you need, to make the histogram smooth
			equilizationMap[0]=(double)histogram[0]/(double)numPixel;
			// The running total is a long so a large count of values cannot overflow int.
			long cumulativeValue = histogram[0];
			for(int i=1;i<equilizationMap.Length;i++)
			{
				cumulativeValue+=histogram[i];
				equilizationMap[i]=(double)cumulativeValue/(double)numPixel;
			}

			return equilizationMap;
		}

		/// <summary>
		/// add an array of data values to the histogram
		/// </summary>
		/// <param name="data">array of data values</param>
		public void AddData(double[] data)
		{
			//create a sorted copy of the data           
			double[] sortedData = (double[])data.Clone();
			// Clone keeps the caller's array unsorted.
			Array.Sort(sortedData);
			AddSortedData(sortedData);
		}

		/// <summary>
		/// set all the bin counts to zero
		/// </summary>
		public void Reset()
		{
			//reset the bin counts
			_smallerCount  = 0;
			_largerCount   = 0;
			// Only counts are cleared. Boundaries, sampled statistics and _binAccum stay as they
			// are.
			for(int i = 0; i < _binCounts.Length; i++)
			{
				_binCounts[i] = 0;
			}
		}

		/// <summary>
		/// Get the bin boundaries
		/// </summary> 
		public double[] BinBoundaries
		{
			// This returns the internal array itself, so changes made by the caller alter the
			// histogram.
			get { return _binBoundaries; }
		}

		/// <summary>
		/// Return whether histogram is empty.
		/// </summary>
		/// <returns>True if all counts are 0, false otherwise</returns>
		public bool IsEmpty
		{
			get
			{
				if(null == _binCounts) return true;
				if(null == _binBoundaries) return true;
				if(0 == _binCounts.Length) return true;
				if(0 == _binBoundaries.Length) return true;

				for(int i = 0;i < _binCounts.Length;++i)
				{
					if(_binCounts[i] > 0) return false;
				}
				if(_smallerCount > 0) return false;
				if(_largerCount > 0) return false;
				
				return true;
			}
		}

		/// <summary>
		/// Get the bin counts
		/// </summary>
		public int[] BinCounts	
		{
			get { return _binCounts;}
		}

		/// <summary>
		/// Get the bin accumulation counts
		/// </summary>
		public long[] BinAccum	
		{
			get { return _binAccum;}
		}

		/// <summary>
		/// Get the histogram equalised bin counts
		/// A flat line for flat data, so clearer distinction of near-flat data
		/// Uses vert step roundup from scaled cumulative
		/// </summary>
		public int[] HistEqualisedBinCounts
		{
			get
			{
                // Each bin's count is moved to the position of its cumulative fraction, which
                // spreads dense regions apart. For example, with 5 bins, a cumulative 0.6 goes to
                // floor(0.6 * 4 + 0.5) = 2.
                double[] equilizationMap = EquilizationMap (_binCounts, TotalValueCount);
                _equalisedBinCounts = new int[ _binCounts.Length];
                for (int i = 0; i < _binCounts.Length; i++)
                    _equalisedBinCounts[i] = 0;

                for (int i = 0; i < _binCounts.Length; i++)
                {
                    // A total of zero gives NaN here, which casts to an unspecified int and can
                    // make the index invalid.
                    int iBin1 = (int)Math.Floor (equilizationMap[i]*(_binCounts.Length-1) + 0.5);
                        _equalisedBinCounts[iBin1] += _binCounts[i];
                }

				return _equalisedBinCounts;
			}
		}

		/// <summary>
		/// Get the number of bins
		/// </summary>
		public int NumBins
		{
			get { return _binCounts.Length;}
		}
		private double[] _binBoundaries = null;			//bin boundaries
		private int[] _binCounts = null;					//bin counts
		private long[] _binAccum = null;					//bin counts accumulated
		private int[] _equalisedBinCounts = null;			//bin counts equalised, accumulated, and converted back to integer
		private int _smallerCount = 0;						// number of values smaller than bin min
		private int _largerCount = 0;							// number of values larger than bin max

		public int SmallerCount
		{
			get{ return _smallerCount;}
			set{_smallerCount = value;}
		}
		public int LargerCount
		{
			get {return _largerCount;}
			set {_largerCount = value;}
		}
		public long TotalValueCount
		{
			get{
				long totalValueCount = 0;
				// Out-of-range counts are added so fractions are measured against every value that
				// was added.
				foreach(int k in _binCounts)
					totalValueCount+=k;

				totalValueCount += _smallerCount;
				totalValueCount += _largerCount;
				
				return totalValueCount;
			}
		}

		public double MinValue
		{
			get{return _binBoundaries[0];}
		}

		public double MaxValue
		{
			get{return _binBoundaries[_binBoundaries.Length-1];}
		}

		public double	_dSampledPercent	= 0;
		public long  	_nSampledDefined	= 0;	 
		public long	 	_nSampledUndefined	= 0;
		public double	_dSampledMin		= 0;
		public double	_dSampledMax		= 0;
		public double	_dSampledMean		= 0;
		public double	_dSampledStddev		= 0;

		private void AddSortedData(double[] data)
		{
			//we know the data is sorted, and we know it has a lower bound, use those two bits of information to 
			//only check for the lower bound once. That's an economy. How much more could be gained by  
			//fixing the upper bound too?
			
			int binNumber = 0;
			int moveToSmall = 0;
			
            // take care of small values, which are below the histogram range
			while(moveToSmall < data.Length && data[moveToSmall] < _binBoundaries[0])
			{		
				_smallerCount++;
				moveToSmall++;
			}

			//place the majority of data bins by counting how many there are that are smaller than the upper numbin limit
			// put them in the bin if not at end of data list
			for(binNumber = 0; binNumber < _binCounts.Length; binNumber++)
			{

				// Once all the data is used up, the remaining bins are left untouched.
				if(data.Length - moveToSmall <= 0)
					break;

				while(moveToSmall < data.Length)
				{
					//the last bin is inclusive of its upper boundary
					if(!(data[moveToSmall] < _binBoundaries[binNumber + 1]) &&
						!(binNumber == _binCounts.Length - 1 && data[moveToSmall] <= _binBoundaries[binNumber + 1]))
						break;
				
					_binCounts[binNumber]++;
					moveToSmall++;
				}
			}

			//take care of the remainder, which will be out of range, higher numbers
			if(moveToSmall < data.Length)
			{				
				// Anything left over is above MaxValue, since the last bin would have taken
				// everything up to and including it.
				_largerCount += data.Length - moveToSmall;
			}
		}
		
		//evenly divides a range of values into defined number of histogram boundaries. 
		private void CalcBinBoundaries(int numBins, double minValue, double maxValue)
		{
			//create the bin boundaries
			_binBoundaries = new double[numBins+1];
			
			//and the bin min/max values
			_binBoundaries[0] = minValue;
			// The last boundary is set directly rather than computed, so MaxValue is exactly
			// maxValue and not affected by rounding error.
			_binBoundaries[_binBoundaries.Length-1]  = maxValue;
			double internalInterval = (maxValue - minValue)/numBins;
			for (int i = 1; i < _binBoundaries.Length-1; i++)
				_binBoundaries[i] = _binBoundaries[0] + (i * internalInterval);
		}

		//checks that boundaries are valid i.e. ascending.
		private void CheckBinBoundaries(double[] boundaries)
		{
			// The check is strict, so duplicate boundaries are rejected along with descending
			// ones.
			for(int i = 0; i < boundaries.Length-1; i++)
			{
				if(boundaries[i] >= boundaries[i+1])
				{
					string error = string.Format("Bin boundary {0} is >= bin boundary {1}",boundaries[i],boundaries[i+1]);
					throw new ArgumentException(error);
				}				
			}
		}

		/// <summary>
		/// Returns percentage of dValue between Sampled Min and Sampled Max
		/// </summary>
		/// <param name="dValue"> The value of interst.</param>
		/// <returns>Returns percentage of dValue between Sampled Min and Sampled Max.</returns>
		public double GetPercentage (double dValue)
		{
			// Comparing with NaN using == is always false, so NaN limits are not caught here. Both
			// limits being 0 counts as "no statistics".
			if (_dSampledMin == double.NaN || _dSampledMax == double.NaN ||
				_dSampledMin == 0 && _dSampledMax == 0)
				return 0;

			if (!(_dSampledMin < _dSampledMax))
				return 0;

			if(dValue <= _dSampledMin)
				return 0;

			if(dValue >= _dSampledMax)
				return 100;

			// This is a linear position within the sampled range. For example, min 10, max 30 and
			// value 15 give 25.
			return 100*(dValue-_dSampledMin)/(_dSampledMax-_dSampledMin);
		}

		/// <summary>
		/// Returns percentage of dValue in the histogram
		/// </summary>
		/// <param name="dValue"> The value of interst.</param>
		/// <returns>Returns percentage of dValue in the histogram.</returns>
		public double GetPercentile (double dValue)
		{
			double dPercentage = GetPercentage(dValue)/100;

			if (dPercentage <= 0)
				return 0;

			if(dPercentage >= 1)
				return 100;

			if (_binAccum == null || _binAccum.Length == 0)
				return 0;

			int nLength = _binAccum.Length;
			// The value's position in the range picks an accumulated bin. For example, 37% of the
			// range over 10 bins reads _binAccum[3].
			int nPos = (int)Math.Floor (dPercentage*nLength);
			if (nPos >= nLength)
				nPos = nLength-1;

			long nHistPos = _binAccum[nPos];
			long nTotal = _binAccum[nLength-1];
			// A zero total gives NaN here.
			return 100.0*nHistPos/nTotal;
		}

		/// <summary>
		/// Returns value at the given percentage between Sampled Min and Sampled Max
		/// </summary>
		/// <param name="dPercentage"> Percentage.</param>
		/// <returns>Value of Sampled parameters at given percentage.</returns>
		public double GetValueOfPercentage (double dPercentage)
		{
			if (_dSampledMin == double.NaN || _dSampledMax == double.NaN ||
				_dSampledMin == 0 && _dSampledMax == 0)
				return 0;

			if (!(_dSampledMin < _dSampledMax))
				return 0;

			if(dPercentage <= 0)
				return _dSampledMin;

			if(dPercentage >= 100)
				return _dSampledMax;

			return (_dSampledMin + dPercentage/100*(_dSampledMax-_dSampledMin));
		}

		/// <summary>
		/// Returns value at the given percentage of the elements of the histogram sorted in ascending order.
		/// </summary>
		/// <param name="dPercentile"> Percentage of values in the histogram (sorted in ascending order).</param>
		/// <returns>Value in the histogram at given percentage.</returns>
		public double GetValueOfPercentile (double dPercentile)
		{
			double dPercentage = dPercentile/100;

			if (dPercentage <= 0)
				return _dSampledMin;

			if(dPercentage >= 1)
				return _dSampledMax;

			if (_binAccum == null || _binAccum.Length == 0)
				return 0;

			int nLength = _binAccum.Length;
			long nCountTotal = _binAccum[nLength - 1];
			// The loop below stops at the first bin whose running total reaches this count.
			long nCountToFind = (long)Math.Floor (dPercentage*nCountTotal);
			int nPos=0;
			for (int i = 0; i < nLength; i++)
			{
				nPos = i;
				if (_binAccum[i] >= nCountToFind)
					break;
			}

			// Any positive percentile moves at least one bin up from the minimum.
			if (dPercentile > 0 && nPos == 0)
				nPos = 1;

			// The bin position is turned back into a value by linear interpolation across the
			// sampled min and max. For example, bin 3 of 10 gives the value 30% of the way along.
			double dPercentile2 = (double)nPos/nLength;
			if (dPercentile2 > 1)
				dPercentile2 = 1;
			
			return GetValueOfPercentage(dPercentile2*100);					
		}

		/// <summary>
		/// calculate the count between a range of values 
		/// </summary>
		/// <param name="dFrom">In the range start value.</param>
		/// <param name="dTo">In the Range end value.</param>
		/// <param name="bTruedUp">Whether the value should be corrected based smapled percent.</param>
		/// <param name="nCountCells">The count within the given range.</param>
		/// <param name="dCountPercent">The count as a percentage of the sampled defined values</param>
		public void GetCount(double dFrom, double dTo, bool bTruedUp, out long nCountCells, out double dCountPercent)
		{
			if (dFrom == dTo)
			{
				nCountCells = 0;
				dCountPercent = 0;
				return;
			}

			int nBinFrom = 0;
			int nBinTo = 0;

			ValueToBinMapping(dFrom, out nBinFrom);
			ValueToBinMapping(dTo, out nBinTo);

			// When both ends fall in the same bin, that one bin is counted.
			if (nBinFrom == nBinTo)
				nBinTo++;

			if (nBinFrom < 0)
				nBinFrom = 0;
			else if (nBinFrom > _binCounts.Length)
				nBinFrom = _binCounts.Length;

			if (nBinTo < 0)
				nBinTo = 0;
			else if (nBinTo >= _binCounts.Length || dTo >= MaxValue)
				nBinTo = _binCounts.Length;

			long nCount = 0;
			double dPercent = 0;
			// The upper bin is excluded, so the count covers bins from nBinFrom up to but not
			// including nBinTo.
			for (int i = nBinFrom; i < nBinTo; i++)
				nCount += _binCounts[i];

			// The percentage is worked out before any scaling up, so it stays relative to the
			// defined values that were sampled.
			if (_nSampledDefined > 0)
				dPercent = 100.0*nCount/_nSampledDefined;

			if (bTruedUp && 0 < _dSampledPercent && _dSampledPercent < 100)
			{
				double iCorrectFactor = 100/_dSampledPercent;
				// This scales the count up by the sampling rate. For example, 25% sampled and 40
				// counted gives 160. The cast to int limits the result to the int range.
				nCount = (int)Math.Floor(iCorrectFactor*nCount);
			}

			nCountCells = nCount;
			dCountPercent = dPercent;

		}

		/// <summary>
		/// Gets the maximum height of any bin in histogram.
		/// </summary>
		/// <returns>Number of counts of the bin with heighest count.</returns>
		public double GetMaxHeight ()
		{
			double dMaxHeight = 0;
			int nCount = _binCounts.Length;
			for (int i = 0; i < nCount; i++)
			{
				// The count is held as a double so the result fits callers that scale bar heights.
				double dBinHeight = _binCounts[i];
				if (dBinHeight > dMaxHeight)
					dMaxHeight = dBinHeight;
			}

			return dMaxHeight;
		}

	}
}
