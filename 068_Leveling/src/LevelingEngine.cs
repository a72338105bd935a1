using Galrono;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Leveling
{
	/// <summary>
	/// <para>
	/// Normalizes values of data table fields, optionally within groups.
	/// </para>
	/// </summary>
	public class LevelingEngine
	{
		/// <summary>
		/// Is a leveling operation running.
		/// </summary>
		public bool Processing
		{
			get
			{
				return m_bProcessing;
			}
		}

		/// <summary>
		/// Is method to calculate the leveling factor.
		/// </summary>
		/// <param name="dValueArray">Value array.</param>
		/// <returns>Leveling factor.</returns>
		public delegate double LevelingFactorDelegate(double[] dValueArray);
		/// <summary>
		/// <para>
		/// Defines various leveling methods.
		/// </para>
		/// </summary>
		public enum LevelingType
		{
			/// <summary>
			/// <para>
			/// Divide each value by the mean of its group.
			/// </para>
			/// </summary>
			[Description("Mean")]
			Mean,
			/// <summary>
			/// <para>
			/// Divide the log of each value by the mean of the log values of its group.
			/// </para>
			/// </summary>
			[Description("Log-Mean")]
			Log_Mean,
			/// <summary>
			/// <para>
			/// Subtract the mean and then divide by the standard deviation of each value in its group.
			/// </para>
			/// </summary>
			[Description("Z-Score")]
			Zscore,
			/// <summary>
			/// <para>
			/// Take the log of each value, then subtract the mean and divide by the standard deviation of the log values in its group.
			/// </para>
			/// </summary>
			[Description("Log(Z)-Score")]
			LogZscore,
			/// <summary>
			/// <para>
			/// Divide each value by the median of its group.
			/// </para>
			/// </summary>
			[Description("Median")]
			Median,
			/// <summary>
			/// <para>
			/// Subtract each value by the median and divide by the MAD of a group.
			/// </para>
			/// </summary>
			[Description("Median-MAD")]
			MedianMAD,
			/// <summary>
			/// <para>
			/// Computes the rank of each value in a group and then converts to a percentile ranging from 1 to 100 percent.
			/// </para>
			/// </summary>
			[Description("Rank-Percentile")]
			Percentile,
			/// <summary>
			/// <para>
			/// Computes the rank of each value in a group, converts it to Percentile, and then converts this percentile
			/// into Z-score equivalent, assuming a normal distribution.
			/// </para>
			/// </summary>
			[Description("Rank-Gauss")]
			Gauss,
			/// <summary>
			/// <para>Divide each value by the group standard deviation.</para>
			/// </summary>
			[Description("Standard Deviation")]
			StandardDeviation,
			/// <summary>
			/// <para>Divide each value by the group variance.</para>
			/// </summary>
			[Description("Variance")]
			Variance,
			/// <summary>
			/// <para>Take the log10 of each value.</para>
			/// </summary>
			[Description("Log")]
			LogTransform
		};

		/// <summary>
		/// This is a sentinel name used in place of a group field to mean that all rows form one
		/// group. A real column with the same name would be treated as no grouping.
		/// </summary>
		private readonly string _strNoGroupingFlag = global::Leveling.Properties.Resources.ItemAllData;
		double _nullOutputValue = double.NaN;

		/// <summary>
		/// Creates an engine that works with the given connection.
		/// </summary>
		/// <param name="mapInfoData">Database connection object.</param>
		public LevelingEngine(MIConnection mapInfoData)
		{
			this._mapInfo = mapInfoData;
			this.statsEngine = new Galrono.Statistics(this._mapInfo);
		}

		/// <summary>
		/// Gets a description for a given value.
		/// </summary>
		/// <param name="value">A value to look up the description.</param>
		/// <returns>Text description for the value.</returns>
		private static string GetDescription(Enum value)
		{
			// Enum values are looked up by name, so the Description attribute is read from the
			// enum member's field.
			FieldInfo fieldInfo = value.GetType().GetField(value.ToString());

			DescriptionAttribute[] attributes = (DescriptionAttribute[])fieldInfo
				.GetCustomAttributes(typeof(DescriptionAttribute), false);

			if (attributes.Length > 0)
				return attributes[0].Description;
			else
				return value.ToString();
		}

		/// <summary>
		/// The connection to the database.
		/// </summary>
		private MIConnection _mapInfo;
		/// <summary>
		/// The last operation results.
		/// </summary>
		Result m_nLastResult;

		/// <summary>
		/// The data in the file or table.
		/// </summary>
		private DataTable _inputTable;

		/// <summary>
		/// The table to level.
		/// </summary>
		public DataTable InputTable
		{
			get
			{
				return this._inputTable;
			}
			set
			{
				this._inputTable = value;
			}
		}
		/// <summary>
		/// An array of selected field names to level with.
		/// </summary>
		private string[] m_strLevelFieldsArray;

		private DataTable _outputTable;

		/// <summary>
		/// The table generated.
		/// </summary>
		public DataTable OutputTable
		{
			get
			{
				return this._outputTable;
			}
			set
			{
				this._outputTable = value;
			}
		}
		/// <summary>
		/// An array of names of fields to level.
		/// </summary>
		public string[] LevelFieldsArray
		{
			get
			{
				return this.m_strLevelFieldsArray;
			}
			set
			{
				this.m_strLevelFieldsArray = value;
			}
		}
		/// <summary>
		/// An array of names of fields to group by.
		/// </summary>
		string[] m_strGroupFieldsArray;
		public string[] GroupFieldsArray
		{
			get
			{
				return this.m_strGroupFieldsArray;
			}
			set
			{
				this.m_strGroupFieldsArray = value;
			}
		}
		/// <summary>
		/// An array of LevelingTypes.
		/// </summary>
		LevelingType[] m_eLevelingTypeArray;
		/// <summary>
		/// How the leveling is to be calculated.
		/// </summary>
		public LevelingType[] LevelingOperationsArray
		{
			get
			{
				return this.m_eLevelingTypeArray;
			}
			set
			{
				this.m_eLevelingTypeArray = value;
			}
		}
		/// <summary>
		/// Descriptions for all available LevelingOperations.
		/// </summary>
		public string[] AvailableLevelingsDescriptions
		{
			get
			{
				// Read the available levelings from the enum and return a text description for each.
				LevelingType[] possibleLevels = (LevelingEngine.LevelingType[])Enum.GetValues(typeof(LevelingType));
				string[] ret = new string[possibleLevels.Length];
				for (int lev = 0; lev < possibleLevels.Length; lev++)
				{
					ret[lev] = GetDescription(possibleLevels[lev]);
				}
				return ret;
			}
		}

		bool _bIncludeSummaryColumns;
		double _threshold;

		/// <summary>
		/// Threshold of normalization above which net difference from input is summarized.
		/// </summary>
		public double Threshold
		{
			get
			{
				return this._threshold;
			}
			set
			{
				this._threshold = value;
			}
		}

		bool _bMatchToInput;

		/// <summary>
		/// Should it scale outputs to match distribution of input column.
		/// </summary>
		public bool MatchInput
		{
			get
			{
				return this._bMatchToInput;
			}
			set
			{
				this._bMatchToInput = value;
			}
		}

		/// <summary>
		/// Decides whether to add columns for summary of normalization done.
		/// </summary>
		public bool IncludeSummaryColumns
		{
			get
			{
				return this._bIncludeSummaryColumns;
			}
			set
			{
				this._bIncludeSummaryColumns = value;
			}
		}
		/// <summary>
		/// The null output value, to denote that the Leveling calculation caused an error.
		/// Default value is NaN.
		/// </summary>
		public double NullOutputValue
		{
			get
			{
				return this._nullOutputValue;
			}
			set
			{
				this._nullOutputValue = value;
			}
		}
		/// <summary>
		/// The result of the last operation.
		/// </summary>
		public Result ErrorCode
		{
			get
			{
				return this.m_nLastResult;
			}
		}
		/// <summary>
		/// Is a Leveling operation running.
		/// </summary>
		private bool m_bProcessing;

		private Statistics statsEngine;

		/// <summary>
		/// Adds leveled columns to the input table for each level field, group field
		/// and leveling type, and optionally summary columns.
		/// </summary>
		/// <param name="status"><para>An IProgressCallback object that receives
		/// progress and status updates.</para>
		/// <para>Use null to run without progress reporting.</para></param>
		public void CreateLeveling(object status)
		{
			Stopwatch levelingStopwatch = new Stopwatch();
			levelingStopwatch.Start();
			try
			{
				_mapInfo.WorkerStarted();
				IProgressCallback statusInterface = status as IProgressCallback;
				string[] strGroupFieldDistinctList;
				double[] valueArray;
				double[] logValueArray = null;
				int nRecords = this._inputTable.Rows.Count;

				DatabaseView allDbView = new DatabaseView(_mapInfo);

				// With no group fields, the list is replaced by the single no-grouping flag. This
				// changes GroupFieldsArray for later calls as well.
				if (this.m_strGroupFieldsArray.Length == 0)
				{
					this.m_strGroupFieldsArray = new string[1];
					this.m_strGroupFieldsArray[0] = _strNoGroupingFlag;
				}
				try
				{
					double[] outputValueArray = null;
					string strLevelingType;
					DataRow[] dataRowArray;
					string strLevelFieldName = null;
					string strGroupField = null;
					string strOutputDBFieldName;
					int nGroup = 0;
					bool bGroupFieldNumeric;
					bool bGroupFieldDate;

					m_bProcessing = true;

					if (statusInterface != null)
					{
						// One progress step is counted per level field and group field pair, which
						// matches the Increment call at the end of the inner loop.
						statusInterface.Begin(0, this.m_strLevelFieldsArray.Length * this.m_strGroupFieldsArray.Length);
						statusInterface.SetText(string.Format(global::Leveling.Properties.Resources.LevelingProgressStatus_0_1, this._inputTable.TableName, this._outputTable.TableName));
					}
					foreach (string levelField in this.m_strLevelFieldsArray)
					{
						strLevelFieldName = this._inputTable.Columns[levelField].Caption;
						if (statusInterface != null)
						{
							statusInterface.SetText(string.Format(global::Leveling.Properties.Resources.LevelingProgressFieldStatus_0_1_2, this._inputTable.
												TableName, strLevelFieldName, this._outputTable.TableName));
						}
						foreach (string groupField in this.m_strGroupFieldsArray)
						{
							outputValueArray = null;
							strGroupField = groupField;
							if (strGroupField == this._strNoGroupingFlag)
							{
								strGroupFieldDistinctList = new string[1];
								strGroupFieldDistinctList[0] = this._strNoGroupingFlag;
								bGroupFieldNumeric = false;
								bGroupFieldDate = false;
							}
							else
							{
								bGroupFieldNumeric = MIConnection.IsNumericColumn(this._mapInfo.SystemTypeToColumnType(
									new Type[] { this._inputTable.Columns[strGroupField].DataType })[0]);
								bGroupFieldDate = this._inputTable.Columns[strGroupField].DataType == typeof(DateTime);

								strGroupFieldDistinctList = DatabaseView.GetFieldDistinctArray(this._inputTable, strGroupField);
							}
							foreach (LevelingType levelCalcType in this.m_eLevelingTypeArray)
							{
								// The column suffix comes from resources. The same name pattern is
								// rebuilt in the write loop and the summary section, so all three
								// places must stay in step.
								strLevelingType = TrimLevelingType(levelCalcType);
								if (strGroupField == this._strNoGroupingFlag)
								{
									strOutputDBFieldName = String.Format("{0}_{1}", strLevelFieldName, (strLevelingType));
								}
								else
								{
									strOutputDBFieldName = String.Format("{0}_{1}_{2}", strLevelFieldName, strGroupField,
																		strLevelingType);
								}
								// The output columns for every type are added before any values
								// are written. DataColumnCollection.Add throws if the name already
								// exists, for example when the same leveling is run again on this
								// table, and the catch below then reports that error.
								this._inputTable.Columns.Add(strOutputDBFieldName, typeof(double));
							}

							this.PrecalcStatisticsOfCategories(strGroupFieldDistinctList, strGroupField, bGroupFieldNumeric, bGroupFieldDate,
															   levelField);

							for (nGroup = 0; nGroup < strGroupFieldDistinctList.Length; nGroup++)
							{
								// The cached arrays are indexed by the same group position as
								// strGroupFieldDistinctList, so nGroup must not be reordered
								// against that list.
								dataRowArray = this._rowsOfCategories[nGroup];

								if (dataRowArray.Length > 0)
								{
									valueArray = this._valuesOfCategories[nGroup];
									if (this._logValuesOfCategories != null)
									{
										logValueArray = this._logValuesOfCategories[nGroup];
									}
									else
									{
										logValueArray = null;
									}
									foreach (LevelingType levelCalcType in this.m_eLevelingTypeArray)
									{
										strLevelingType = TrimLevelingType(levelCalcType);
										if (strGroupField == this._strNoGroupingFlag)
										{
											strOutputDBFieldName = String.Format("{0}_{1}", strLevelFieldName, (strLevelingType));
										}
										else
										{
											strOutputDBFieldName = String.Format("{0}_{1}_{2}", strLevelFieldName, strGroupField,
																				strLevelingType);
										}

										switch (levelCalcType)
										{
											case LevelingType.Mean:
												{
													outputValueArray = this.MakeMean(valueArray, nGroup);
													break;
												}
											case LevelingType.Log_Mean:
												{
													outputValueArray = this.MakeLogMean(logValueArray, nGroup);
													break;
												}
											case LevelingType.Zscore:
												{
													outputValueArray = this.MakeZScore(valueArray, nGroup);
													break;
												}
											case LevelingType.LogZscore:
												{
													outputValueArray = this.MakeLogZScore(logValueArray, nGroup);
													break;
												}
											case LevelingType.Median:
												{
													outputValueArray = this.MakeMedian(valueArray, nGroup);
													break;
												}
											case LevelingType.MedianMAD:
												{
													outputValueArray = this.MakeMedianMAD(valueArray, nGroup);
													break;
												}
											case LevelingType.Percentile:
												{
													outputValueArray = this.MakeRank(valueArray, nGroup, true);
													break;
												}
											case LevelingType.Gauss:
												{
													outputValueArray = this.MakeRank(valueArray, nGroup, false);
													break;
												}
											case LevelingType.StandardDeviation:
												{
													outputValueArray = this.MakeStandardDeviation(valueArray, nGroup);
													break;
												}
											case LevelingType.Variance:
												{
													outputValueArray = this.MakeVariance(valueArray, nGroup);
													break;
												}
											case LevelingType.LogTransform:
												{
													outputValueArray = new double[logValueArray.Length];
													logValueArray.CopyTo(outputValueArray, 0);
													break;
												}
											default:
												{
													outputValueArray = new double[valueArray.Length];
													valueArray.CopyTo(outputValueArray, 0);
													break;
												}
										}
										// Each output value is written back to the row at the same
										// position. This only holds if the method returned exactly
										// one value per selected row.
										if ((outputValueArray == null) || (dataRowArray.Length != outputValueArray.Length))
										{
											MessageBox.Show(global::Leveling.Properties.Resources.LevelingErrorArrayMismatch);
										}
										else
										{
											for (int i = 0; i < outputValueArray.Length; i++)
											{
												// NaN results are replaced by the configurable
												// NullOutputValue.
												if (Double.IsNaN(outputValueArray[i]))
												{
													dataRowArray[i][strOutputDBFieldName] = this._nullOutputValue;
												}
												else
												{
													dataRowArray[i][strOutputDBFieldName] = outputValueArray[i];
												}
											}
										}
										outputValueArray = null;
									}
								}
							}
							// Only the rank types are rescaled here, over the whole table, to take
							// the input column's mean and standard deviation. The other types take
							// match-to-input into account inside their Make methods.
							if (this._bMatchToInput)
							{
								foreach (LevelingType levelCalcType in this.m_eLevelingTypeArray)
								{
									strLevelingType = TrimLevelingType(levelCalcType);
									if (strGroupField == this._strNoGroupingFlag)
									{
										strOutputDBFieldName = String.Format("{0}_{1}", strLevelFieldName, (strLevelingType));
									}
									else
									{
										strOutputDBFieldName = String.Format("{0}_{1}_{2}", strLevelFieldName, strGroupField,
																			strLevelingType);
									}

									switch (levelCalcType)
									{
										case LevelingType.Percentile:
										case LevelingType.Gauss:
											{
												break;
											}
										default:
											{
												continue;
											}
									}

									valueArray = Galrono.DatabaseView.GetFieldValueArray(this._inputTable, levelField, "", Double.NaN);
									outputValueArray = Galrono.DatabaseView.GetFieldValueArray(this._inputTable, strOutputDBFieldName, "", Double.NaN);
									double inputMean = Statistics.Mean(valueArray);
									double outputMean = Statistics.Mean(outputValueArray);
									double inputSigma = Statistics.StandardDeviation(valueArray);
									double outputSigma = Statistics.StandardDeviation(outputValueArray);
									// The ratio of the input standard deviation to the output
									// standard deviation. For example, 10 / 2 = 5 stretches each
									// output value's distance from the output mean by five, and
									// the input mean is then added.
									outputSigma = inputSigma / outputSigma;
									for (int idx = 0; idx < outputValueArray.Length; idx++)
									{
										outputValueArray[idx] = ((outputValueArray[idx] - outputMean) * outputSigma + inputMean);
									}
									for (int iRow = 0; iRow < outputValueArray.Length; iRow++)
									{
										// Row index iRow is used directly, because both arrays
										// were read from the whole table in row order.
										this._inputTable.Rows[iRow][strOutputDBFieldName] = outputValueArray[iRow];
									}
								}
							}
							if (statusInterface != null)
							{
								// Abort is checked only after a whole group field is finished.
								// Columns already added and filled stay in the table, and the
								// result is NO_CHANGE.
								if (statusInterface.IsAborting)
								{
									this.m_nLastResult = Result.AbortedByUser;
									this.m_bProcessing = false;
									return; ;
								}
								statusInterface.Increment(1);
							}
						}
					}

					//Summary Columns for records affected.
					if (this._bIncludeSummaryColumns)
					{
						foreach (string groupField in this.m_strGroupFieldsArray)
						{
							// Only the first selected leveling type feeds the summary columns. Its
							// output columns must already exist from the loop above, under the
							// same name pattern.
							LevelingType levelCalcType = this.m_eLevelingTypeArray[0];
							strLevelingType = TrimLevelingType(levelCalcType);
							string strSummaryOutputField;
							if (groupField == this._strNoGroupingFlag)
							{
								strSummaryOutputField = String.Format(global::Leveling.Properties.Resources.FieldSummary_0_1, strLevelingType,
																  this._threshold);
							}
							else
							{
								strSummaryOutputField = String.Format(global::Leveling.Properties.Resources.FieldSummaryGrouped_0_1_2,
																  groupField, strLevelingType, this._threshold);
							}
							this._inputTable.Columns.Add(strSummaryOutputField, typeof(string));

							string strRawFieldOutputField;
							if (groupField == this._strNoGroupingFlag)
							{
								strRawFieldOutputField = String.Format(global::Leveling.Properties.Resources.FieldSummaryRaw_0_1, strLevelingType,
																	 this._threshold);
							}
							else
							{
								strRawFieldOutputField = String.Format(global::Leveling.Properties.Resources.FieldSummaryRawGrouped_0_1_2,
																	  groupField, strLevelingType, this._threshold);
							}
							this._inputTable.Columns.Add(strRawFieldOutputField, typeof(string));

							// There is one SummaryInfo per level field. The objects are reused for
							// every row, with their values overwritten before the list is sorted.
							List<SummaryInfo> translationList = new List<SummaryInfo>(m_strLevelFieldsArray.Length);
							foreach (string levelField in this.m_strLevelFieldsArray)
							{
								SummaryInfo summaryItem = new SummaryInfo();
								summaryItem.LevelFieldName = this._inputTable.Columns[levelField].Caption;
								if (groupField == this._strNoGroupingFlag)
								{
									summaryItem.LevelOutputFieldName = String.Format("{0}_{1}", summaryItem.LevelFieldName, strLevelingType);
								}
								else
								{
									summaryItem.LevelOutputFieldName = String.Format("{0}_{1}_{2}", summaryItem.LevelFieldName, groupField,
																			strLevelingType);
								}
								translationList.Add(summaryItem);
							}

							double parseValue;
							SummaryInfo[] unsortedInfos = translationList.ToArray();
							foreach (DataRow levelingRow in this._inputTable.Rows)
							{
								for (int li = 0; li < unsortedInfos.Length; li++)
								{
									SummaryInfo info = unsortedInfos[li];
									// Missing or non-numeric cells are read as 0. A NaN output
									// written as NullOutputValue therefore only passes the
									// threshold test if it parses to a number above it.
									if (double.TryParse(levelingRow[info.LevelOutputFieldName].ToString(), out parseValue))
									{
										info.LevelOutputValue = parseValue;
									}
									else
									{
										info.LevelOutputValue = 0;
									}
									if (double.TryParse(levelingRow[this.m_strLevelFieldsArray[li]].ToString(), out parseValue))
									{
										info.LevelFieldValue = parseValue;
									}
									else
									{
										info.LevelFieldValue = 0;
									}
								}
								// The list is assumed to sort with values above the threshold
								// first. The loop below stops at the first entry not above the
								// threshold, so any entries after it are never listed.
								translationList.Sort();
								StringBuilder levelledValues = new StringBuilder();
								StringBuilder rawValues = new StringBuilder();
								for (int tr = 0; tr < translationList.Count; tr++)
								{
									SummaryInfo info = translationList[tr];
									if (info.LevelOutputValue > this.Threshold)
									{
										// Values of 0.01 and below are written unformatted,
										// because the four-decimal format would show them as 0.
										if (info.LevelOutputValue > 0.01)
										{
											levelledValues.AppendFormat("{0}({1:0.####}),", info.LevelFieldName, info.LevelOutputValue);
										}
										else
										{
											levelledValues.AppendFormat("{0}({1}),", info.LevelFieldName, info.LevelOutputValue);
										}
										if (info.LevelFieldValue > 0.01)
										{
											rawValues.AppendFormat("{0}({1:0.####}),", info.LevelFieldName, info.LevelFieldValue);

										}
										else
										{
											rawValues.AppendFormat("{0}({1}),", info.LevelFieldName, info.LevelFieldValue);
										}
									}
									else
									{
										break;
									}
								}
								//remove last character comma.
								if (levelledValues.Length > 1)
								{
									levelledValues.Remove(levelledValues.Length - 1, 1);
									rawValues.Remove(rawValues.Length - 1, 1);
									// Text longer than 254 characters is cut to 253 characters and
									// ended with ">" to show that it was truncated, giving 254
									// characters in all.
									if (levelledValues.Length > 254)
									{
										levelledValues.Remove(253, levelledValues.Length - 253);
										levelledValues.Append(">");
									}
									if (rawValues.Length > 254)
									{
										rawValues.Remove(253, rawValues.Length - 253);
										rawValues.Append(">");
									}
									levelingRow[strSummaryOutputField] = levelledValues.ToString();
									levelingRow[strRawFieldOutputField] = rawValues.ToString();
								}
							}
						}
					}
					m_nLastResult = Result.Success;
				}
				catch (ThreadAbortException) { }
				catch (ThreadInterruptedException) { }
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
					m_nLastResult = Result.ErrorProcessingValue;
				}
				finally
				{
					if (statusInterface != null)
					{
						statusInterface.End();
					}
					m_bProcessing = false;
				}
			}
			finally
			{
				// WorkerFinished is paired with WorkerStarted in every exit path, including the
				// early return on abort.
				_mapInfo.WorkerFinished();
			}
			// TimeTaken is only updated when the method returns normally. This includes an abort,
			// but not an exception that escapes.
			levelingStopwatch.Stop();
			_timeTaken = levelingStopwatch.ElapsedMilliseconds;
		}

		double _timeTaken;

		/// <summary>
		/// Gets how many milliseconds one leveling operation
		/// last ran.
		/// </summary>
		public double TimeTaken
		{
			get
			{
				return this._timeTaken;
			}
		}

		/// <summary>
		/// Converts a LevelingType enumeration to appropriate columnname suffix.
		/// </summary>
		/// <param name="levelCalcType">Enumeration to convert.</param>
		/// <returns>Converted string value for scale.</returns>
		private static String TrimLevelingType(LevelingType levelCalcType)
		{
			string strLevelingType;
			switch (levelCalcType)
			{
				case LevelingType.Mean:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldMean;
						break;
					}
				case LevelingType.Log_Mean:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldLog_Mean;
						break;
					}
				case LevelingType.Zscore:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldZscore;
						break;
					}
				case LevelingType.LogZscore:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldLogZscore;
						break;
					}
				case LevelingType.Median:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldMedian;
						break;
					}
				case LevelingType.MedianMAD:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldMedianMAD;
						break;
					}
				case LevelingType.Percentile:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldPercentile;
						break;
					}
				case LevelingType.Gauss:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldGauss;
						break;
					}
				case LevelingType.StandardDeviation:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldStandardDeviation;
						break;
					}
				case LevelingType.Variance:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldVariance;
						break;
					}
				case LevelingType.LogTransform:
					{
						strLevelingType = global::Leveling.Properties.Resources.FieldLogTransform;
						break;
					}
				default:
					{
						strLevelingType = levelCalcType.ToString();
						break;
					}
			}
			return strLevelingType;
		}

		#region private methods

		/// <summary>
		/// Makes scaled leveling value array by dividing each value in the array by the leveling factor.
		/// </summary>
		/// <param name="valueArray">An array of double values whose level 
		/// needs to be level removed.</param>
		/// <param name="calcLevelingFactor">A method that computes the leveling factor.</param>
		/// <returns>An array of scaled leveling-removed double values.</returns>
		public double[] MakeScaledLeveling(double[] valueArray, LevelingFactorDelegate calcLevelingFactor)
		{
			double[] ret = new double[valueArray.Length];
			double leveling = calcLevelingFactor(valueArray);
			if (leveling == 0)
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = 0;
				}
			}
			else
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = valueArray[iArr] / leveling;
				}
			}
			return ret;
		}

		/// <summary>
		/// Makes mean-Leveling value of input array of double Values.
		/// </summary>
		/// <param name="valueArray">An array of double values.</param>
		/// <param name="nCategoryIndex">The index of the category whose level need to be removed.</param>
		/// <returns>An array of double values now "mean-leveling free".</returns>
		public double[] MakeMean(double[] valueArray, int nCategoryIndex)
		{
			double[] ret = new double[valueArray.Length];
			double meanValue = this._meanOfCategories[nCategoryIndex];
			// When matching input, the group mean is taken relative to the mean of all group
			// means. For example, a group mean of 20 with an overall mean of 10 gives a divisor of
			// 2, so the values keep the overall level.
			if (this._bMatchToInput)
			{
				double allMeanValue = Statistics.Mean(this._meanOfCategories);
				if (allMeanValue != 0)
				{
					meanValue = meanValue / allMeanValue;
				}
			}
			if (meanValue == 0)
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = 0;
				}
			}
			else
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = valueArray[iArr] / meanValue;
				}
			}
			return ret;
		}
		/// <summary>
		/// Divide the log10 of each double in input array by the mean of that group.
		/// </summary>
		/// <param name="valueArray">Values in double.</param>
		/// <returns>double array whose level has been removed.</returns>
		public double[] MakeLogMean(double[] valueArray, int nCategoryIndex)
		{
			double[] ret = new double[valueArray.Length];
			double meanValue = this._logMeanOfCategories[nCategoryIndex];
			if (this._bMatchToInput)
			{
				double allMeanValue = Statistics.Mean(this._logMeanOfCategories);
				if (allMeanValue != 0)
				{
					meanValue = meanValue / allMeanValue;
				}
			}
			if (meanValue == 0)
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = 0;
				}
			}
			else
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = valueArray[iArr] / meanValue;
				}
			}
			return ret;
		}
		/// <summary>
		/// Makes Z-Score of values in input array by subtracting group Mean and dividing by
		///	 standard deviation of the group.
		/// </summary>
		/// <param name="valueArray">Values of which to make Z-score.</param>
		/// <returns>Array of Z-scores.</returns>
		public double[] MakeZScore(double[] valueArray, int nCategoryIndex)
		{
			double[] ret = new double[valueArray.Length];
			double meanValue = this._meanOfCategories[nCategoryIndex];
			double stdDevValue = this._stdDevOfCategories[nCategoryIndex];
			if (this._bMatchToInput)
			{
				// Groups with fewer than two values are counted as zero before the overall mean
				// and spread are averaged, because their standard deviation carries no spread. The
				// array length is unchanged, so these groups still count in the divisor.
				double[] validMeans = new double[this._meanOfCategories.Length];
				double[] validStdDevs = new double[this._stdDevOfCategories.Length];
				this._meanOfCategories.CopyTo(validMeans, 0);
				this._stdDevOfCategories.CopyTo(validStdDevs, 0);
				for (int i = 0; i < validMeans.Length; i++)
				{
					if (this._valuesOfCategories[i].Length < 2)
					{
						validMeans[i] = 0;
						validStdDevs[i] = 0;
					}
				}
				double overallMean = Statistics.Mean(validMeans);
				double overallStd = Statistics.Mean(validStdDevs);
				// When the average spread is zero, the group's own mean and deviation are used
				// unchanged.
				if (overallStd != 0)
				{
					meanValue -= overallMean;
					stdDevValue /= overallStd;
				}
			}
			// A single-value group can give a NaN deviation. Both NaN and zero give all zeros
			// instead of infinite or NaN scores.
			if (stdDevValue == 0 || double.IsNaN(stdDevValue))
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = 0;
				}
			}
			else
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = (valueArray[iArr] - meanValue) / stdDevValue;
				}
			}
			return ret;
		}

		/// <summary>
		/// Makes Z-Score of log values in input array by subtracting group log Mean and dividing by
		///	 log standard deviation of the group.
		/// </summary>
		/// <param name="valueArray">Values of which to make Z-score.</param>
		/// <returns>Array of Z-scores.</returns>
		public double[] MakeLogZScore(double[] valueArray, int nCategoryIndex)
		{
			double[] ret = new double[valueArray.Length];
			double meanValue = this._logMeanOfCategories[nCategoryIndex];
			double stdDevValue = this._logStdDevOfCategories[nCategoryIndex];
			if (this._bMatchToInput)
			{
				double[] validMeans = new double[this._logMeanOfCategories.Length];
				double[] validStdDevs = new double[this._logStdDevOfCategories.Length];
				this._logMeanOfCategories.CopyTo(validMeans, 0);
				this._logStdDevOfCategories.CopyTo(validStdDevs, 0);
				for (int i = 0; i < validMeans.Length; i++)
				{
					if (this._valuesOfCategories[i].Length < 2)
					{
						validMeans[i] = 0;
						validStdDevs[i] = 0;
					}
				}
				double overallMean = Statistics.Mean(validMeans);
				double overallStd = Statistics.Mean(validStdDevs);
				if (overallStd != 0)
				{
					meanValue -= overallMean;
					stdDevValue /= overallStd;
				}
			}
			if (stdDevValue == 0)
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = 0;
				}
			}
			else
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = (valueArray[iArr] - meanValue) / stdDevValue;
				}
			}
			return ret;
		}
		/// <summary>
		/// Divide the values by the median of each group.
		/// </summary>
		/// <param name="valueArray">Input Values.</param>
		/// <returns>Values whose level has been removed.</returns>
		public double[] MakeMedian(double[] valueArray, int nCategoryIndex)
		{
			double[] ret = new double[valueArray.Length];
			double medianValue = this._medianOfCategories[nCategoryIndex];
			double scaleRatio;
			if (this._bMatchToInput)
			{
				// The ratio multiplies the per-group result back to the average median level.
				// Without match-to-input it is 1, so the values are only divided by the median.
				scaleRatio = Statistics.Mean(this._medianOfCategories);
			}
			else
			{
				scaleRatio = 1;
			}
			{
				for (int iArr = 0; iArr < ret.Length; iArr++)
				{
					ret[iArr] = (valueArray[iArr] / medianValue) * scaleRatio;
				}
			}
			return ret;
		}
		/// <summary>
		/// Median -MAD makes the values within each group so that the median is zero and the MAD is 1.
		/// </summary>
		/// <param name="valueArray">Values before correction.</param>
		/// <returns>Corrected values with median at 0 and MAD at 1.</returns>
		public double[] MakeMedianMAD(double[] valueArray, int nCategoryIndex)
		{
			double[] ret = new double[valueArray.Length];
			double medValue = this._medianOfCategories[nCategoryIndex];
			double madValue = this._madOfCategories[nCategoryIndex];
			for (int i = 0; i < ret.Length; i++)
			{
				// NaN inputs stay NaN. The caller later writes them as NullOutputValue.
				if (double.IsNaN(valueArray[i]))
				{
					ret[i] = double.NaN;
				}
				else
				{
					ret[i] = (valueArray[i] - medValue) / madValue;
				}
			}
			// The values are mapped back from median 0 and MAD 1 to the average median and the
			// average MAD over all groups.
			if (this._bMatchToInput)
			{
				double meanMedian = Statistics.Mean(this._medianOfCategories);
				double meanMAD = Statistics.Mean(this._madOfCategories);
				for (int i = 0; i < ret.Length; i++)
				{
					if (!double.IsNaN(valueArray[i]))
					{
						ret[i] = (ret[i] * meanMAD) + meanMedian;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Computes the percentile or the Gaussian equivalent of each value from its rank among the valid values.
		/// </summary>
		/// <param name="valueArray">Values for which to compute percentile or rank.</param>
		/// <param name="bPercentile">If true, converts into percentile, else into Gaussian equivalent.</param>
		/// <returns>Ranked values.</returns>
		public double[] MakeRank(double[] valueArray, int nCategoryIndex, bool bPercentile)
		{
			double[] ret = new double[valueArray.Length];
			// Ranks are taken only among the non-NaN values. NaN inputs keep NaN in their
			// position, so the output still lines up with the rows.
			double[] validArray = Statistics.GetNonNullArray(valueArray, true);
			{
				double rank;
				for (int i = 0; i < ret.Length; i++)
				{
					if (Double.IsNaN(valueArray[i]))
					{
						ret[i] = Double.NaN;
					}
					else
					{
						rank = Statistics.Rank(validArray, valueArray[i]);
						if (bPercentile)
						{
							// Rank is multiplied by 100 to give a percentage. A rank of 0.25
							// becomes 25.
							ret[i] = rank * 100;
						}
						else
						{
							ret[i] = Statistics.Gauss(rank);
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Divide the values by the StandardDeviation of each group.
		/// </summary>
		/// <param name="valueArray">Input Values.</param>
		/// <returns>Values whose level has been removed.</returns>
		public double[] MakeStandardDeviation(double[] valueArray, int nCategoryIndex)
		{
			double[] ret = new double[valueArray.Length];
			double stdValue = this._stdDevOfCategories[nCategoryIndex];
			if (this._bMatchToInput)
			{
				stdValue /= Statistics.Mean(this._stdDevOfCategories);
			}
			for (int iArr = 0; iArr < ret.Length; iArr++)
			{
				ret[iArr] = valueArray[iArr] / stdValue;
			}
			return ret;
		}
		/// <summary>
		/// Divide the values by the Variance of each group.
		/// </summary>
		/// <param name="valueArray">Input Values.</param>
		/// <returns>Values whose level has been removed.</returns>
		public double[] MakeVariance(double[] valueArray, int nCategoryIndex)
		{
			double[] ret = new double[valueArray.Length];
			// The variance is the square of the cached standard deviation, so this type depends on
			// the standard deviation being computed in the precalculation.
			double varianceValue = this._stdDevOfCategories[nCategoryIndex] * this._stdDevOfCategories[nCategoryIndex];
			if (this._bMatchToInput)
			{
				double[] validArray = new double[this._stdDevOfCategories.Length];
				this._stdDevOfCategories.CopyTo(validArray, 0);
				for (int i = 0; i < validArray.Length; i++)
				{
					// Each group's deviation is squared so that the divisor is the mean of the
					// group variances and not the square of the mean deviation. For deviations 1
					// and 3, that is (1 + 9) / 2 = 5 rather than 4.
					validArray[i] = validArray[i] * validArray[i];
				}
				varianceValue /= Statistics.Mean(validArray);
			}
			for (int iArr = 0; iArr < ret.Length; iArr++)
			{
				ret[iArr] = valueArray[iArr] / varianceValue;
			}
			return ret;
		}
		#endregion

		/// <summary>
		/// These are per-group caches filled by PrecalcStatisticsOfCategories for the current level
		/// field and group field. Each is indexed by group position.
		/// </summary>
		double[] _meanOfCategories;
		double[] _logMeanOfCategories;
		double[] _stdDevOfCategories;
		double[] _logStdDevOfCategories;
		double[] _medianOfCategories;
		double[] _madOfCategories;
		double[][] _valuesOfCategories;
		double[][] _logValuesOfCategories;
		DataRow[][] _rowsOfCategories = null;

		/// <summary>
		/// Fills the per-group caches that the Make methods read by group index, so it must run
		/// before them for each level field and group field. Only the statistics needed by the
		/// selected leveling types are computed. An array for a type that is not selected is not
		/// reallocated here, so it keeps whatever size and contents it had before. Returns false if
		/// any group's row selection or statistics failed; that group then keeps whatever was
		/// stored before the failure.
		/// </summary>
		private bool PrecalcStatisticsOfCategories(string[] strGroupArray, string strGroupField, bool bNumericGroupField, bool bDateGroupField,
													string strLevelField)
		{
			bool bRetVar = true;
			int countGroup = 0;
			string sqlFindWhere;
			bool bNeedMean = false, bNeedLogMean = false, bNeedZscore = false,
											bNeedLogZscore = false, bNeedMedian = false, bMAD = false, bLogValues = false;
			foreach (LevelingType levelCalcType in this.m_eLevelingTypeArray)
			{
				switch (levelCalcType)
				{
					case LevelingType.Mean:
						{
							bNeedMean = true;
							break;
						}
					case LevelingType.Log_Mean:
						{
							bNeedLogMean = true;
							bLogValues = true;
							break;
						}
					case LevelingType.Zscore:
						{
							bNeedMean = true;
							bNeedZscore = true;
							break;
						}
					case LevelingType.LogZscore:
						{
							bNeedLogMean = true;
							bNeedLogZscore = true;
							bLogValues = true;
							break;
						}
					case LevelingType.Median:
						{
							bNeedMedian = true;
							break;
						}
					case LevelingType.MedianMAD:
						{
							bNeedMedian = true;
							bMAD = true;
							break;
						}
					case LevelingType.Percentile:
						{
							if (this._bMatchToInput)
							{
								bNeedMean = true;
							}
							break;
						}
					case LevelingType.Gauss:
						{
							if (this._bMatchToInput)
							{
								bNeedMean = true;
							}
							break;
						}
					case LevelingType.StandardDeviation:
						{
							bNeedZscore = true;
							break;
						}
					case LevelingType.Variance:
						{
							bNeedZscore = true;
							break;
						}
					case LevelingType.LogTransform:
						{
							bLogValues = true;
							break;
						}
				}
			}
			if (bNeedMean)
				this._meanOfCategories = new double[strGroupArray.Length];
			if (bNeedLogMean)
				this._logMeanOfCategories = new double[strGroupArray.Length];
			if (bNeedZscore)
				this._stdDevOfCategories = new double[strGroupArray.Length];
			if (bNeedLogZscore)
				this._logStdDevOfCategories = new double[strGroupArray.Length];
			if (bNeedMedian)
				this._medianOfCategories = new double[strGroupArray.Length];
			if (bMAD)
				this._madOfCategories = new double[strGroupArray.Length];
			// The row and value arrays are always rebuilt, because the main loop reads them for
			// every group whatever leveling types are selected.
			this._rowsOfCategories = new DataRow[strGroupArray.Length][];
			this._valuesOfCategories = new double[strGroupArray.Length][];
			if (bLogValues)
			{
				// When no selected type needs log values, this array is set to null, which the
				// caller's null check covers.
				this._logValuesOfCategories = new double[strGroupArray.Length][];
			}
			else
			{
				this._logValuesOfCategories = null;
			}
			// The group index counts up with the distinct list. Slot n of every cache therefore
			// belongs to strGroupArray[n], which is the index the Make methods receive as
			// nCategoryIndex.
			foreach (string groupField in strGroupArray)
			{
				if (strGroupField == this._strNoGroupingFlag)
				{
					// An empty filter makes DataTable.Select return every row, so the single "all
					// data" group covers the whole table.
					sqlFindWhere = "";
				}
				else if (bNumericGroupField)
				{
					sqlFindWhere = String.Format("{0} = {1}", strGroupField, (groupField));
				}
				else if (bDateGroupField)
				{
					// An empty distinct value stands for a missing date, so it is matched with Is
					// NULL rather than by an equality test.
					if (groupField == String.Empty || groupField.Length < 1)
					{
						sqlFindWhere = String.Format("{0} Is NULL", strGroupField);
					}
					else
					{
						// The date is rewritten in a US format so that the DataTable filter
						// expression parses it the same way whatever the current culture is.
						string tempDBStringDate = MIConnection.ToUSDateTimeString(MIConnection.FromDateTimeString(groupField));

						sqlFindWhere = string.Format("{0} = {1}", strGroupField, tempDBStringDate);
					}
				}
				else
				{
					// Single quotes are doubled so that a text value such as O'Neil stays one
					// literal in the filter expression, giving Name = 'O''Neil'.
					string tempString = String.Format("'{0}'", (groupField ?? string.Empty).Replace("'", "''"));
					sqlFindWhere = string.Format("{0} = {1}", strGroupField, tempString);
				}
				try
				{
					this._rowsOfCategories[countGroup] = this._inputTable.Select(sqlFindWhere);
					if (this._rowsOfCategories[countGroup].Length > 0)
					{
						this._valuesOfCategories[countGroup] = Galrono.DatabaseView.GetFieldValueArray(this._inputTable, strLevelField,
							this._rowsOfCategories[countGroup], Double.NaN);
						if (bLogValues)
						{
							this._logValuesOfCategories[countGroup] = Statistics.Log10(this._valuesOfCategories[countGroup]);
						}
						if (bNeedMean)
						{
							this._meanOfCategories[countGroup] = Galrono.Statistics.Mean(this._valuesOfCategories[countGroup]);
						}
						if (bNeedLogMean)
						{
							this._logMeanOfCategories[countGroup] = Galrono.Statistics.Mean(this._logValuesOfCategories[countGroup]);
						}
						if (bNeedZscore)
						{
							this._stdDevOfCategories[countGroup] = Galrono.Statistics.StandardDeviation(this._valuesOfCategories[countGroup]);
						}
						if (bNeedLogZscore)
						{
							this._logStdDevOfCategories[countGroup] = Galrono.Statistics.StandardDeviation(this._logValuesOfCategories[countGroup]);
						}
						if (bNeedMedian)
						{
							this._medianOfCategories[countGroup] = Galrono.Statistics.Median(this._valuesOfCategories[countGroup]);
						}
						if (bMAD)
						{
							this._madOfCategories[countGroup] = Galrono.Statistics.MAD(this._valuesOfCategories[countGroup]);
						}
					}
					else
					{
						// Empty groups get empty value arrays and zero statistics. The main loop
						// skips groups with no rows, but the match-to-input averages still include
						// these zeros.
						this._valuesOfCategories[countGroup] = new double[0];
						if (bLogValues)
						{
							this._logValuesOfCategories[countGroup] = new double[0];
						}
						if (bNeedMean)
						{
							this._meanOfCategories[countGroup] = 0;
						}
						if (bNeedLogMean)
						{
							this._logMeanOfCategories[countGroup] = 0;
						}
						if (bNeedZscore)
						{
							this._stdDevOfCategories[countGroup] = 0;
						}
						if (bNeedLogZscore)
						{
							this._logStdDevOfCategories[countGroup] = 0;
						}
						if (bNeedMedian)
						{
							this._medianOfCategories[countGroup] = 0;
						}
						if (bMAD)
						{
							this._madOfCategories[countGroup] = 0;
						}
					}
				}
				catch (Exception e)
				{
					string message = e.Message;
					// If Select itself threw, the slot is given an empty row array. The main loop
					// then reads Length == 0 and skips the group instead of meeting a null.
					if (this._rowsOfCategories[countGroup] == null)
					{
						this._rowsOfCategories[countGroup] = new DataRow[0];
					}
					bRetVar = false;
				}
				countGroup += 1;
			}
			return bRetVar;
		}
	}
}
