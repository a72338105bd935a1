/*
 * Builds downhole composites from interval samples and writes them as rows to an output DataTable,
 * in one of three modes: grade at or above a cut-off with limited low-grade dilution, grouping of
 * contiguous samples that share an attribute value, or slicing by elevation or depth.
 * CreateComposite walks each hole's samples from CompositeUsingTable in start order. For each
 * sample, CheckSampleInclusion decides whether it joins, starts or ends a composite,
 * AddSampleToComposite merges it through Composite, and SaveValidComposite flushes the finished
 * candidates. SaveComposite turns the chosen candidate into output rows, and
 * ComputeOutputFieldComposite averages the IncludedCompositeFields over overlapping
 * CompositeInputTable rows, weighted by overlap length. The tables, field names, hole list and
 * IncludedCompositeFields must all be set before CreateComposite runs, and ErrorCode is read
 * afterwards.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Galrono
{
	/// <summary>
	/// All settings live in instance fields that CreateComposite and its helpers read while they
	/// run, so changing a property while Processing is true affects the run in progress.
	/// </summary>
	public class Compositing
	{
        private const string _logCategory = "Compositing";

		/// <summary>
		/// Selects the rule set used in CheckSampleInclusion, CheckCompositeInclusion and
		/// SaveComposite. CutOffGrade reads ValueField as a number, Attribute reads it as text for
		/// grouping, and Elevation ignores it when reading samples.
		/// </summary>
		public enum CompositeType
		{
			CutOffGrade = 0,
			Elevation = 1,
            Attribute = 2,
		}
		private MIConnection mapInfo;
		/// <summary>
		/// Supplies the desurvey and the depth-to-XYZ and XYZ-to-depth lookups used by elevation
		/// slicing and by the thickness test.
		/// </summary>
		Drillhole _drillholeEngine;

		
		
		/// <summary>
		/// One sample, or a merged composite, as it moves through the pipeline. Because this is a
		/// struct, assigning or passing it copies every field, but the secondary-value array is a
		/// reference that all copies share.
		/// </summary>
		private struct CompositeItem
		{
            /// <summary>
            /// True when the item ends in a run of below-cut-off samples accepted only as dilution.
            /// CheckCompositeInclusion refuses to save such an item.
            /// </summary>
            public bool bLowGrade;
			public string strHoleID;
            /// <summary>
            /// Attribute value in Attribute mode, compared as text to decide merging; empty in the
            /// other modes.
            /// </summary>
            public string strGroupID;
			public double dStartInterval;
			public double dEndInterval;
            public double dValue;
			/// <summary>
			/// Percentage of the composite made of below-cut-off samples, maintained by
			/// GetLowGradePercentage.
			/// </summary>
			public double dPercentLowGrade;
            /// <summary>
            /// Start of the trailing low-grade run, or NaN while there is none. Its distance to the
            /// item's end is the run length checked against MaximumLowGradeLength.
            /// </summary>
            public double dLastLowGradeStartInterval;
            /// <summary>
            /// Length-weighted grade of the trailing low-grade run, or NaN when there is none.
            /// </summary>
            public double dLowGradeCompositeValue;
            /// <summary>
            /// Allocated once in CreateComposite and shared by every copy of the struct.
            /// ComputeOutputFieldComposite overwrites it for each output row, and SaveComposite
            /// reads it straight after.
            /// </summary>
            public double [] dSecondaryFieldValueArray;
		}

		private double _dMinGrade;
		private double _dMaxGrade;
        private double _dMinLength;
		private double _dMinThickness;
		private double _dLowGradePercentAllowance;
		private double _dMinLowGrade;
		/// <summary>
		/// Longest low-grade run allowed inside a composite (the MaximumLowGradeLength property).
		/// It is doubled when the edge-grade allowance applies.
		/// </summary>
		private double _dMinLowGradeLength;
        /// <summary>
        /// NaN turns the edge-grade allowance off in CheckSampleInclusion.
        /// </summary>
        private double _dEdgeGrade;
		private double _dMinDepth;
		private double _dMaxDepth;
		/// <summary>
		/// Slice size for elevation mode when CompositeAtElevationIntervals is set.
		/// </summary>
		private double _bElevationIntervals;
		private bool _bMinDepthIncludeOverlap;
		private bool _bMaxDepthIncludeOverlap;
		private bool _bUseMinDepth;
		private bool _bUseMaxDepth;
		private bool _bCompositeByElevationAtIntervals;
		/// <summary>
		/// When true, elevation mode works on the Z values in the XFR/XTR columns of the desurveyed
		/// input instead of on the depth fields.
		/// </summary>
		private bool _bDepthIsInRL = true;
		/// <summary>
		/// When true, a below-cut-off sample can be taken as dilution whatever its grade. When
		/// false, the sample must reach MinimumLowGrade.
		/// </summary>
		private bool _bUseMinDilutionComposite = true;
        private string _strHoleIDField;
        private string _strValueField;
        private string _strIntervalStartField;
        private string _strIntervalEndField;
		private Result _nLastResult;
		private bool _bProcessing;
		private bool _bClearCharColumns;
		private CompositeType _eCompositeType;
		/// <summary>
		/// Holes are processed in this order; a hole with no rows in the using table produces no
		/// output.
		/// </summary>
		private string[] _strHoleArray;
		private string[] _strIncludedCompositeFieldArray;
		/// <summary>
		/// Samples whose values decide where composites start and end.
		/// </summary>
		private DataTable _compositeUsingTable;
		/// <summary>
		/// Rows averaged and copied into the output rows. In elevation mode on Z, this table must
		/// carry XFR and XTR columns.
		/// </summary>
		private DataTable _inputTable;
		/// <summary>
		/// Every row written here sets HoleIDField, IntervalStartField, IntervalEndField and each
		/// IncludedCompositeFields column by name, so the table must contain all of them.
		/// </summary>
		private DataTable _outputTable;

        /// <summary>
        /// Defaults are no upper grade cap, MinimumLowGrade 5, a zero low-grade run length, the
        /// edge allowance off and no depth limits. Everything else starts at the type defaults.
        /// </summary>
        public Compositing(MIConnection mapInfoData, Drillhole mapInfoDrillhole)
		{
			mapInfo = mapInfoData;
			_drillholeEngine = mapInfoDrillhole;
			_bUseMinDepth = false;
			_bUseMaxDepth = false;
			_dMinLowGradeLength = 0;
			_dMinLowGrade = 5.0;
			_dMaxGrade = double.MaxValue;
            _dEdgeGrade = double.NaN;
		}
		
		public DataTable CompositeUsingTable
		{
			get {return _compositeUsingTable;}
			set {_compositeUsingTable = value;}
		}
		public DataTable CompositeInputTable
		{
			get {return _inputTable;}
			set {_inputTable = value;}
		}
		public DataTable CompositeOutputTable
		{
			get {return _outputTable;}
			set {_outputTable = value;}
		}

		public bool Processing {get{return _bProcessing;}}
		public Result ErrorCode {get{return _nLastResult;}}
		public bool ClearCharacterColumns {get{return _bClearCharColumns;}set{_bClearCharColumns = value;}}
		public bool EvaluateDilutionsUsingComposite {get{return _bUseMinDilutionComposite;}set{_bUseMinDilutionComposite = value;}}
		public CompositeType Type {get{return _eCompositeType;}set{_eCompositeType = value;}}
		public string HoleIDField {get{return _strHoleIDField;}set{_strHoleIDField = value;}}
		public string[] HoleProcessingArray {get{return _strHoleArray;}set{_strHoleArray = value;}}
        public string[] IncludedCompositeFields { get { return _strIncludedCompositeFieldArray; } set { _strIncludedCompositeFieldArray = value; } }
		public string ValueField {get{return _strValueField;}set{_strValueField = value;}}
		public string IntervalStartField {get{return _strIntervalStartField;}set{_strIntervalStartField = value;}}
		public string IntervalEndField {get{return _strIntervalEndField;}set{_strIntervalEndField = value;}}
		public double MinimumGrade {get{return _dMinGrade;}set{_dMinGrade = value;}}
		public double MaximumGrade {get{return _dMaxGrade;}set{_dMaxGrade = value;}}
		public double MinimumLowGrade {get{return _dMinLowGrade;}set{_dMinLowGrade = value;}}
        public double EdgeGrade { get { return _dEdgeGrade; } set { _dEdgeGrade = value; } }
		public double MinimumLength {get{return _dMinLength;}set{_dMinLength = value;}}
		/// <summary>
		/// Reads and writes _dMinLowGradeLength, which the low-grade checks use as an upper bound
		/// on run length.
		/// </summary>
		public double MaximumLowGradeLength {get{return _dMinLowGradeLength;}set{_dMinLowGradeLength = value;}}
		public double MinimumThickness {get{return _dMinThickness;}set{_dMinThickness = value;}}
		public double LowGradePercentAllowance {get{return _dLowGradePercentAllowance;}set{_dLowGradePercentAllowance = value;}}
		public bool CompositeAtElevationIntervals {get{return _bCompositeByElevationAtIntervals;}set{_bCompositeByElevationAtIntervals = value;}}
		public double ElevationInterval {get{return _bElevationIntervals;}set{_bElevationIntervals = value;}}



		public bool DepthInRL {get { return _bDepthIsInRL; } set { _bDepthIsInRL = value; }}
		public bool UseStartDepth {get{return _bUseMinDepth;}set{_bUseMinDepth = value;}}
		public bool UseEndDepth {get{return _bUseMaxDepth;}set{_bUseMaxDepth = value;}}
		/// <summary>
		/// Setting StartDepth or EndDepth also switches the matching limit on. UseStartDepth or
		/// UseEndDepth must be set after them to turn the limit off again.
		/// </summary>
		public double StartDepth {get{return _dMinDepth;}set{_dMinDepth = value; _bUseMinDepth = true;}}
		public double EndDepth {get{return _dMaxDepth;}set{_dMaxDepth = value; _bUseMaxDepth = true;}}
		public bool StartDepthIncludeOverlap {get{return _bMinDepthIncludeOverlap;}set{_bMinDepthIncludeOverlap = value;}}
		public bool EndDepthIncludeOverlap {get{return _bMaxDepthIncludeOverlap;}set{_bMaxDepthIncludeOverlap = value;}}


		/// <summary>
		/// Runs the whole compositing pass. status is used only when it implements
		/// IProgressCallback; it then gets one Increment per sample and can stop the run through
		/// IsAborting. ErrorCode becomes Success only if every hole finishes. On an abort or a read
		/// error the method returns early, and the finally block still calls End and clears
		/// Processing.
		/// </summary>
		public void CreateComposite(object status)
		{
			IProgressCallback statusCallback = status as IProgressCallback;

			try
			{
				int nHole;
				int nItem;

				// The progress total counts every row of the using table, including rows of holes
				// not listed in HoleProcessingArray.
				int nRecordCount = _compositeUsingTable.Rows.Count;
				int nHoleRecordCount;

				
				ArrayList compositeArray;
				CompositeItem compositeItem;

				bool bLastSampleHasBeenIncluded = false;
				bool bAddToExistingCompisite;
				bool bIncludeSample;
				bool bLowGradeSample;
				string strHoleFilter;
				DataRow[] foundRows;
				
				// This is the array shared by every CompositeItem copy made below. It is sized
				// from IncludedCompositeFields, so that property must be set, even to an empty
				// array, before the call.
				compositeItem.dSecondaryFieldValueArray = new double[_strIncludedCompositeFieldArray.Length];

				_bProcessing = true;
				if (statusCallback != null)
				{
					statusCallback.Begin(0, nRecordCount);
					statusCallback.SetText(string.Format("Create Composite for {0}\nInto {1}", _compositeUsingTable.TableName, _outputTable.TableName));
				}

				
				for (nHole = 0; nHole < _strHoleArray.Length; nHole++)
				{
					strHoleFilter = string.Format("{0} = '{1}'", _strHoleIDField, _strHoleArray[nHole]);

					// Slicing on Z needs the hole's input rows desurveyed first. If the desurvey
					// leaves no XTR column, the input table is rebuilt and reloaded by name
					// through mapInfo.
					if (_eCompositeType == Compositing.CompositeType.Elevation && _bDepthIsInRL)
					{
						_drillholeEngine.DesurveyTable(_inputTable, _strHoleArray[nHole], false, null);
						if (_inputTable.Columns.IndexOf("XTR") < 0)
						{
							string tableName =  _inputTable.TableName;
							_inputTable = mapInfo.CreateDataTableBasedOnTable(tableName);
							mapInfo.GetTable(tableName, _inputTable);
						}
					}
					// Ascending start order is required, because continuity and merging compare
					// each sample only with the last array entry.
					foundRows = _compositeUsingTable.Select(strHoleFilter, _strIntervalStartField + " ASC");
					if (foundRows.Length > 0)
					{
						// Holds snapshots of the composite being built. The last entry is the
						// longest candidate, and earlier entries are the same composite before
						// each low-grade run was added.
						compositeArray = new ArrayList();
						nHoleRecordCount = foundRows.Length;
						if (statusCallback != null)
						{
							statusCallback.SetText(string.Format("Create Composite for {0} ({2})\nInto {1}", _compositeUsingTable.TableName, _outputTable.TableName, _strHoleArray[nHole]));
						}
						// Reset for each hole so a composite never carries over into the next
						// hole.
						bLastSampleHasBeenIncluded = false;
						for (nItem = 0; nItem < nHoleRecordCount; nItem++)
						{
							if (statusCallback != null)
							{
								if (statusCallback.IsAborting)
								{
									// Returning here leaves the composite still being built for
									// this hole unsaved.
									_nLastResult = Result.AbortedByUser;
									_bProcessing = false;
                                    return;
								}
								statusCallback.Increment(1);
							}
							try
							{
								compositeItem.bLowGrade = false;
								compositeItem.strHoleID = _strHoleArray[nHole];
								compositeItem.dStartInterval = Convert.ToDouble(foundRows[nItem][_strIntervalStartField]);
								compositeItem.dEndInterval = Convert.ToDouble(foundRows[nItem][_strIntervalEndField]);



								// The low-grade fields are cleared for each raw sample. Only
								// AddSampleToComposite and Composite set them.
								compositeItem.dPercentLowGrade = 0.0;
								compositeItem.dLastLowGradeStartInterval = double.NaN;
								compositeItem.dLowGradeCompositeValue = double.NaN;
								switch (_eCompositeType)
								{
									case CompositeType.Attribute:
										compositeItem.dValue = double.NaN;
										compositeItem.strGroupID = foundRows[nItem][_strValueField].ToString();
										break;
									case CompositeType.CutOffGrade:
										// Grades above MaximumGrade are capped before any merging,
										// so one very high sample adds at most MaximumGrade times
										// its length.
										compositeItem.dValue = Convert.ToDouble(foundRows[nItem][_strValueField]);
										if (compositeItem.dValue > _dMaxGrade)
											compositeItem.dValue = _dMaxGrade;
										compositeItem.strGroupID = "";
										break;
									case CompositeType.Elevation:
									default:
										compositeItem.dValue = double.NaN;
										compositeItem.strGroupID = "";
										break;
								}
							}
							catch (Exception exception)
							{
								MessageBox.Show(string.Format("Could not read values from record ID {0} Item {1}. [{2}]", _strHoleArray[nHole], nItem, exception.Message));
								_nLastResult = Result.ErrorProcessingValue;
								_bProcessing = false;
								return;
							}
							
							
							// Besides including or excluding the sample, this reports through
							// bAddToExistingCompisite whether the sample extends the current
							// composite or starts a new one.
							bIncludeSample = CheckSampleInclusion(compositeItem, compositeArray, bLastSampleHasBeenIncluded, out bAddToExistingCompisite, out bLowGradeSample);
							
							// When a new composite starts while one is pending, the pending one is
							// flushed first, so the sample lands in an empty array.
							if (bIncludeSample)
							{
								// switching from Include to Exclude?
								if (bLastSampleHasBeenIncluded && ! bAddToExistingCompisite)
								{
									// so write composite to table
									SaveValidComposite(compositeArray);
								}
							}
							


							if (bIncludeSample)
							{
								// AddSampleToComposite always returns true, so after this the run
								// counts as in progress.
								bLastSampleHasBeenIncluded = AddSampleToComposite(compositeItem, compositeArray, bAddToExistingCompisite, bLowGradeSample);
							}
							// By precedence this reads as (an excluded sample after an included
							// run) OR (the hole's last sample, something pending, and this sample
							// included). The first case flushes when a run ends, and the second
							// flushes at the end of the hole.
							if (! bIncludeSample && bLastSampleHasBeenIncluded == true || nItem == nHoleRecordCount - 1 && compositeArray.Count > 0 && bIncludeSample == true)
							{
								SaveValidComposite(compositeArray);
								bLastSampleHasBeenIncluded = false;
							}
						}
					}

				}

				_nLastResult = Result.Success;
			}
			catch (System.Threading.ThreadAbortException)
			{
				// Thread is being aborted, no other processing
			}
			catch (System.Threading.ThreadInterruptedException)
			{
				// Thread is being interrupted, no other processing
			}
			catch (Exception exception)
			{
				// Any other failure is shown to the user and reported as ErrorProcessingValue.
				// Rows already added to the output table stay there.
				MessageBox.Show(exception.Message);
				_nLastResult = Result.ErrorProcessingValue;
			}
			finally
			{
				if (statusCallback != null)
				{
					statusCallback.End();
				}
				_bProcessing = false;
			}
		}


		/// <summary>
		/// Tries the candidates from the longest back to the shortest and saves the first one that
		/// CheckCompositeInclusion accepts. A trailing low-grade run, or a diluted composite that
		/// breaks the rules, is therefore dropped in favour of the earlier snapshot. The array is
		/// always empty on return, and the result is true when a row was saved. Example: with
		/// entries 0–2 at grade 5 and 0–5 at 2.6 and a cut-off of 3, the 0–5 entry is removed and
		/// 0–2 is saved.
		/// </summary>
		private bool SaveValidComposite(ArrayList compositeArray)
		{
			bool bSaveSuccess = false;
			CompositeItem compositeItem;
			
			while (compositeArray.Count > 0)
			{
				compositeItem = (CompositeItem)compositeArray[compositeArray.Count - 1];
				if (this.CheckCompositeInclusion(compositeItem))
				{
					this.SaveComposite(compositeItem);
					compositeArray.Clear();
					bSaveSuccess = true;
				}
				else
				{
					compositeArray.RemoveAt(compositeArray.Count - 1);
				}
			}
			return bSaveSuccess;
		}
		
		
		/// <summary>
		/// Elevation mode slices the composite into ElevationInterval-sized pieces, or one piece
		/// when interval slicing is off; the other modes write a single row. Columns still empty
		/// are then filled by position from the first overlapping input row, so output and input
		/// columns are paired by index and need the same order. Returns true on every path.
		/// </summary>
		private bool SaveComposite(CompositeItem compositeItem)
		{
			bool bSaveSuccess = true;
			DataRow newRow;
			string[] dataValuesFromInput;

            int nItem;

			if (_eCompositeType == CompositeType.Elevation)
			{
				double dDepth;
				double dIntervalSize;

                CompositeItem savedItem;

				if (_bCompositeByElevationAtIntervals)
				{
					dIntervalSize = _bElevationIntervals;
				}
				else
				{
					// With double.MaxValue, each slicing loop below produces a single slice
					// covering the whole composite.
					dIntervalSize = double.MaxValue;
				}
				
				if (_bDepthIsInRL)
				{
					double dStartDepthX, dStartDepthY, dStartDepthZ, dEndDepthX, dEndDepthY, dEndDepthZ;
					

					dStartDepthX = 0;
					dStartDepthY = 0;
					dStartDepthZ = 0;
                    dEndDepthX = 0;
                    dEndDepthY = 0;
                    dEndDepthZ = 0;
					savedItem.bLowGrade = false;
                    savedItem.strGroupID = compositeItem.strGroupID;
					savedItem.strHoleID = compositeItem.strHoleID;
					savedItem.dSecondaryFieldValueArray = compositeItem.dSecondaryFieldValueArray;
                    savedItem.dValue = compositeItem.dValue;
                    savedItem.dPercentLowGrade = compositeItem.dPercentLowGrade;
                    savedItem.dLastLowGradeStartInterval = double.NaN;
                    savedItem.dLowGradeCompositeValue = double.NaN;

					// Depth limits clamp the Z range: a start Z above StartDepth is lowered to it,
					// and an end Z below EndDepth is raised to it.
					if (_bUseMinDepth)
					{
                        _drillholeEngine.GetHoleXYZAtDepth(compositeItem.strHoleID, compositeItem.dStartInterval, ref dStartDepthX, ref dStartDepthY, ref dStartDepthZ, Drillhole.DesurveyType.AtMidPoint, true);
						if (dStartDepthZ > _dMinDepth)
							dStartDepthZ = _dMinDepth;
					}
					else
					{
                        _drillholeEngine.GetHoleXYZAtDepth(compositeItem.strHoleID, compositeItem.dStartInterval, ref dStartDepthX, ref dStartDepthY, ref dStartDepthZ, Drillhole.DesurveyType.AtMidPoint, true);
					}


					if (_bUseMaxDepth)
					{
                        _drillholeEngine.GetHoleXYZAtDepth(compositeItem.strHoleID, compositeItem.dEndInterval, ref dEndDepthX, ref dEndDepthY, ref dEndDepthZ, Drillhole.DesurveyType.AtMidPoint, true);
						if (dEndDepthZ < _dMaxDepth)
							dEndDepthZ = _dMaxDepth;
					}
					else
					{
                        _drillholeEngine.GetHoleXYZAtDepth(compositeItem.strHoleID, compositeItem.dEndInterval, ref dEndDepthX, ref dEndDepthY, ref dEndDepthZ, Drillhole.DesurveyType.AtMidPoint, true);
					}


                    double dDirection;


                    // The sign of the step follows whether Z falls or rises from the composite's
                    // start to its end.
                    if (dEndDepthZ < dStartDepthZ)
					{
						dDirection = -dIntervalSize;
					}
					else
					{
                        dDirection = dIntervalSize;
					}


					// The loop runs only while Z descends, so a composite whose end Z is not below
					// its start Z writes no rows. Example: start Z 100, end Z 87 and interval 5
					// give slices 100–95, 95–90 and 90–87, the last one clamped to the end Z.
					dDepth = dStartDepthZ;
					while (dDepth > dEndDepthZ)
					{

						savedItem.dStartInterval = dDepth;
						savedItem.dEndInterval = dDepth + dDirection;
						if (savedItem.dEndInterval < dEndDepthZ)
							savedItem.dEndInterval = dEndDepthZ;

						// Returns null when no input row overlaps the slice, and the slice is then
						// skipped. The call also fills the shared secondary-value array that is
						// copied below.
						dataValuesFromInput = ComputeOutputFieldComposite(savedItem);
						if (dataValuesFromInput != null)
						{
							newRow = _outputTable.NewRow();
							// Copy hole ID into the hole ID column
							newRow[_strHoleIDField] = savedItem.strHoleID;
							// Converts the slice's start Z back to a downhole depth. It looks for
							// an input row whose XFR–XTR range contains that Z, and retries 0.1
							// lower if none does.
							string strRowFilter = string.Format(MIConnection.US_CULTURE, "({0} = '{1}') AND (XFR >= {2}) AND (XTR <= {2})", _strHoleIDField, compositeItem.strHoleID, savedItem.dStartInterval);
							DataRow [] foundRows = _inputTable.Select(strRowFilter);
							if (foundRows.Length == 0)
							{
								strRowFilter = string.Format(MIConnection.US_CULTURE, "({0} = '{1}') AND (XFR >= {2}) AND (XTR <= {2})", _strHoleIDField, compositeItem.strHoleID, savedItem.dStartInterval - .1);
								foundRows = _inputTable.Select(strRowFilter);
							}
							if (foundRows.Length > 0)
							{
								double dPercentage;

                                // Interpolates linearly within that row: fraction = (XFR − Z)/(XFR
                                // − XTR), and depth = start + (end − start) × fraction. Example: a
                                // row from 10 to 20 with XFR 100, XTR 90 and Z 95 gives 0.5, so
                                // the depth is 15.
                                dPercentage = (Convert.ToDouble(foundRows[0]["XFR"]) - savedItem.dStartInterval);
                                dPercentage = dPercentage / (Convert.ToDouble(foundRows[0]["XFR"]) - Convert.ToDouble(foundRows[0]["XTR"]));
                                newRow[_strIntervalStartField] = Convert.ToDouble(foundRows[0][_strIntervalStartField]) + (Convert.ToDouble(foundRows[0][_strIntervalEndField]) - Convert.ToDouble(foundRows[0][_strIntervalStartField])) * dPercentage;
                            }
							else
							{
								// Without a containing row, the drillhole engine is asked for the
								// depth at this Z, and -1 marks a failed lookup.
								double dRptDepth = 0;
								if (_drillholeEngine.GetHoleDepthAtXYZ(compositeItem.strHoleID, savedItem.dStartInterval, ref dRptDepth))
								{
									newRow[_strIntervalStartField] = dRptDepth;
								}
								else
								{
									newRow[_strIntervalStartField] = -1;
								}

							}

							// Same conversion for the slice end, except that the fallback search
							// moves 0.1 up instead of down.
							strRowFilter = string.Format(MIConnection.US_CULTURE, "({0} = '{1}') AND (XFR >= {2}) AND (XTR <= {2})", _strHoleIDField, compositeItem.strHoleID, savedItem.dEndInterval);
							foundRows = _inputTable.Select(strRowFilter);
							if (foundRows.Length == 0)
							{
								strRowFilter = string.Format(MIConnection.US_CULTURE, "({0} = '{1}') AND (XFR >= {2}) AND (XTR <= {2})", _strHoleIDField, compositeItem.strHoleID, savedItem.dEndInterval + .1);
								foundRows = _inputTable.Select(strRowFilter);
							}
							if (foundRows.Length > 0)
							{
								double dPercentage;

                                dPercentage = (Convert.ToDouble(foundRows[0]["XFR"]) - savedItem.dEndInterval);
                                dPercentage = dPercentage / (Convert.ToDouble(foundRows[0]["XFR"]) - Convert.ToDouble(foundRows[0]["XTR"]));
                                newRow[_strIntervalEndField] = Convert.ToDouble(foundRows[0][_strIntervalStartField]) + (Convert.ToDouble(foundRows[0][_strIntervalEndField]) - Convert.ToDouble(foundRows[0][_strIntervalStartField])) * dPercentage;
                            }
							else
							{
								double dRptDepth = 0;
								if (_drillholeEngine.GetHoleDepthAtXYZ(compositeItem.strHoleID, savedItem.dEndInterval, ref dRptDepth))
								{
									newRow[_strIntervalEndField] = dRptDepth;
								}
								else
								{
									newRow[_strIntervalEndField] = -1;
								}

							}

							// Copy query fields
							for (nItem = 0; nItem < compositeItem.dSecondaryFieldValueArray.Length; nItem++)
							{
								newRow[_strIncludedCompositeFieldArray[nItem]] = savedItem.dSecondaryFieldValueArray[nItem];
							}
							// Each column still empty is filled by position. With
							// ClearCharacterColumns, string columns get an empty string. Otherwise
							// the text from the first overlapping input row is used, and an empty
							// DateTime is left as DBNull.
							for (nItem = 0; nItem < newRow.ItemArray.Length; nItem++)
							{
								if (newRow[nItem] == System.DBNull.Value)
								{
									if (_bClearCharColumns && nItem < _inputTable.Columns.Count && _inputTable.Columns[nItem].DataType == typeof(string))
									{
										newRow[nItem] = "";
									}
									else if (nItem < dataValuesFromInput.Length)
									{
										if (_inputTable.Columns[nItem].DataType == typeof(DateTime) && dataValuesFromInput[nItem].Length == 0)
										{
											newRow[nItem] = System.DBNull.Value;
										}
										else
										{
											newRow[nItem] = dataValuesFromInput[nItem];
										}
									}
								}
							}
							_outputTable.Rows.Add(newRow);
						}
						// Steps by the signed interval. With double.MaxValue the next value lies
						// far below any end Z, so the loop ends.
						dDepth = dDepth + dDirection;
					}


				}
				else
				{
					savedItem.bLowGrade = false;
					savedItem.strGroupID = compositeItem.strGroupID;
					savedItem.strHoleID = compositeItem.strHoleID;
					savedItem.dSecondaryFieldValueArray = compositeItem.dSecondaryFieldValueArray;
                    savedItem.dValue = compositeItem.dValue;
                    savedItem.dPercentLowGrade = compositeItem.dPercentLowGrade;
                    savedItem.dLastLowGradeStartInterval = double.NaN;
                    savedItem.dLowGradeCompositeValue = double.NaN;
					// On depth, the limits replace the composite's bounds outright instead of
					// clamping them.
					if (_bUseMinDepth)
					{
						compositeItem.dStartInterval = _dMinDepth;
					}
					if (_bUseMaxDepth)
					{
						compositeItem.dEndInterval = _dMaxDepth;
					}

					// Example: bounds 0–12 with interval 5 give slices 0–5, 5–10 and 10–12.
					savedItem.dStartInterval = compositeItem.dStartInterval;
					savedItem.dEndInterval = savedItem.dStartInterval + dIntervalSize;
					while (savedItem.dStartInterval < compositeItem.dEndInterval)
					{

						savedItem.dEndInterval = savedItem.dStartInterval + dIntervalSize;
						if (savedItem.dEndInterval > compositeItem.dEndInterval)
							savedItem.dEndInterval = compositeItem.dEndInterval;

						dataValuesFromInput = ComputeOutputFieldComposite(savedItem);
						if (dataValuesFromInput != null)
						{
							newRow = _outputTable.NewRow();
							// Copy hole ID into the hole ID column
							newRow[_strHoleIDField] = savedItem.strHoleID;
							newRow[_strIntervalStartField] = savedItem.dStartInterval;
							newRow[_strIntervalEndField] = savedItem.dEndInterval;
							// Copy query fields
							for (nItem = 0; nItem < compositeItem.dSecondaryFieldValueArray.Length; nItem++)
							{
								newRow[_strIncludedCompositeFieldArray[nItem]] = savedItem.dSecondaryFieldValueArray[nItem];
							}
							for (nItem = 0; nItem < newRow.ItemArray.Length; nItem++)
							{
								if (newRow[nItem] == System.DBNull.Value)
								{
									if (_bClearCharColumns && nItem < _inputTable.Columns.Count && _inputTable.Columns[nItem].DataType == typeof(string))
									{
										newRow[nItem] = "";
									}
									else if (nItem < dataValuesFromInput.Length)
									{
										if (_inputTable.Columns[nItem].DataType == typeof(DateTime) && dataValuesFromInput[nItem].Length == 0)
										{
											newRow[nItem] = System.DBNull.Value;
										}
										else
										{
											newRow[nItem] = dataValuesFromInput[nItem];
										}
									}
								}
							}
							_outputTable.Rows.Add(newRow);
						}
						savedItem.dStartInterval = savedItem.dStartInterval + dIntervalSize;
						savedItem.dEndInterval = savedItem.dStartInterval + dIntervalSize;
					}

				}
			}
			else
			{
				// Cut-off and attribute composites are written as one row with the composite's own
				// bounds.
				newRow = _outputTable.NewRow();
				// Copy hole ID into the hole ID column
				newRow[_strHoleIDField] = compositeItem.strHoleID;
				newRow[_strIntervalStartField] = compositeItem.dStartInterval;
				newRow[_strIntervalEndField] = compositeItem.dEndInterval;
				// This may return null when no input row overlaps. The row is still written,
				// holding only the fields set here.
				dataValuesFromInput = ComputeOutputFieldComposite(compositeItem);

				// Copy query fields
				for (nItem = 0; nItem < compositeItem.dSecondaryFieldValueArray.Length; nItem++)
				{
					newRow[_strIncludedCompositeFieldArray[nItem]] = compositeItem.dSecondaryFieldValueArray[nItem];
				}
				for (nItem = 0; nItem < newRow.ItemArray.Length; nItem++)
				{
					if (newRow[nItem] == System.DBNull.Value)
					{
						if (_bClearCharColumns && nItem < _inputTable.Columns.Count && _inputTable.Columns[nItem].DataType == typeof(string))
						{
							newRow[nItem] = "";
						}
						else if (dataValuesFromInput !=null && nItem < dataValuesFromInput.Length)
						{
							if (_inputTable.Columns[nItem].DataType == typeof(DateTime))
							{
								if (dataValuesFromInput[nItem].Length > 0)
								{
									newRow[nItem] = dataValuesFromInput[nItem];
								}
								else
								{
									newRow[nItem] = System.DBNull.Value;
								}							
							}
							else
							{
								newRow[nItem] = dataValuesFromInput[nItem];
							}
						}
						else if (_outputTable.Columns[nItem].ColumnName == _strValueField)
						{
							newRow[nItem] = compositeItem.strGroupID;
						}
					}
				}
				_outputTable.Rows.Add(newRow);

			}

			return bSaveSuccess;
		}

		/// <summary>
		/// Finds the input rows that overlap the item's interval and returns the first one's values
		/// as strings, or null when none overlap. It also writes into the shared secondary-value
		/// array the overlap-weighted average of each IncludedCompositeFields column. The sum is
		/// divided by the full item length, so any part of the interval with no input row counts as
		/// zero. Example: item 10–14 with rows 9–11 at 2 and 11–15 at 4 gives overlaps 1 and 3, so
		/// (2 + 12)/4 = 3.5.
		/// </summary>
		private string[] ComputeOutputFieldComposite(CompositeItem compositeItem)
		{
			string strRowFilter;
			string strStart;
			string strEnd;
			double upperValue;
			double lowerValue;
			double intervalOverlap;
			DataRow[] foundRows;
            int nField, nRecord;
			bool bReverse = false;
			string[] dataValuesFromInput = null;

			// On Z, the start is the higher value, so the tests are mirrored: a row overlaps when
			// XTR is below the start and XFR is above the end.
			if (_eCompositeType == Compositing.CompositeType.Elevation && _bDepthIsInRL)
			{
				strStart = "XFR";
				strEnd =  "XTR";
				bReverse = true;
				strRowFilter = string.Format(MIConnection.US_CULTURE, "({0} = '{1}') AND ({2} < {3}) AND ({4} > {5})", _strHoleIDField, compositeItem.strHoleID, strEnd, compositeItem.dStartInterval, strStart, compositeItem.dEndInterval);
			}
			else
			{
				strStart = _strIntervalStartField;
				strEnd =  _strIntervalEndField;
				bReverse = false;
				// Strict comparisons leave out rows that only touch the interval at an end point.
				strRowFilter = string.Format(MIConnection.US_CULTURE, "({0} = '{1}') AND ({2} > {3}) AND ({4} < {5})", _strHoleIDField, compositeItem.strHoleID, strEnd, compositeItem.dStartInterval, strStart, compositeItem.dEndInterval);
			}
			
			foundRows = _inputTable.Select(strRowFilter);
			if (foundRows.Length > 0)
			{
				dataValuesFromInput = new string[_inputTable.Columns.Count];
				for (int nItem = 0; nItem < _inputTable.Columns.Count; nItem++)
				{
					// Values come from the first row Select returns, which is not necessarily the
					// row with the largest overlap.
					dataValuesFromInput[nItem] = foundRows[0][nItem].ToString();
				}
			}
			// Copy query fields
			for (nField = 0; nField < compositeItem.dSecondaryFieldValueArray.Length; nField++)
			{
				double dSumVal = 0;
				for (nRecord = 0; nRecord < foundRows.Length; nRecord++)
				{
					if (bReverse)
					{
						intervalOverlap = System.Math.Min(Convert.ToDouble(foundRows[nRecord][strStart]), compositeItem.dStartInterval) - System.Math.Max(Convert.ToDouble(foundRows[nRecord][strEnd]), compositeItem.dEndInterval);
					}
					else
					{
						intervalOverlap = System.Math.Min(Convert.ToDouble(foundRows[nRecord][strEnd]), compositeItem.dEndInterval) - System.Math.Max(Convert.ToDouble(foundRows[nRecord][strStart]), compositeItem.dStartInterval);
					}
					double dValue = Convert.ToDouble(foundRows[nRecord][_strIncludedCompositeFieldArray[nField]]);
					// Cut-off grades are capped at MaximumGrade here as well, but only for the
					// column that is ValueField.
					if (_eCompositeType == Compositing.CompositeType.CutOffGrade && dValue > _dMaxGrade && _strIncludedCompositeFieldArray[nField] == _strValueField)
					{
						dValue = _dMaxGrade;
					}
					dSumVal += intervalOverlap * dValue;
					
				}
				// With no overlapping rows, the average comes out as 0 for a non-zero length.
				if (bReverse)
				{
					dSumVal = dSumVal / (compositeItem.dStartInterval - compositeItem.dEndInterval);
				}
				else
				{
					dSumVal = dSumVal / (compositeItem.dEndInterval - compositeItem.dStartInterval);
				}
				compositeItem.dSecondaryFieldValueArray[nField] = dSumVal;
			}

			return dataValuesFromInput;
		}



		/// <summary>
		/// Final test for a candidate before it is saved. A candidate ending in a low-grade tail
		/// always fails. In cut-off mode, the average must reach MinimumGrade and the length must
		/// reach MinimumLength, and when MinimumThickness is positive the vertical thickness must
		/// reach it too. Elevation and attribute candidates pass.
		/// </summary>
		private bool CheckCompositeInclusion(CompositeItem compositeItem)
		{
			bool bIsIncluded = true;

			// already thrown out based on low grade rules
			if (compositeItem.bLowGrade)
			{
				return false;
			}

			
			switch (_eCompositeType)
			{
				case CompositeType.CutOffGrade:
					if (compositeItem.dValue < _dMinGrade)
					{
						bIsIncluded = false;
					}
					else if (compositeItem.dEndInterval - compositeItem.dStartInterval < _dMinLength)
					{
						bIsIncluded = false;
					}
					else if (_dMinThickness > 0)
					{
						double x1 = 0;
						double y1 = 0;
						double x2 = 0;
						double y2 = 0;
						double d1;
						double d2;
						double z1 = 0;
						double z2 = 0;


						if (_drillholeEngine.GetHoleXYZAtDepth(compositeItem.strHoleID, compositeItem.dStartInterval, ref x1, ref y1, ref z1, Drillhole.DesurveyType.AtMidPoint, true))
						{
							if (_drillholeEngine.GetHoleXYZAtDepth(compositeItem.strHoleID, compositeItem.dEndInterval, ref x2, ref y2, ref z2, Drillhole.DesurveyType.AtMidPoint, true))
							{
								d1 = z1;
								d2 = z2;
								// Thickness is the absolute difference in Z between the two ends, so
								// it does not depend on the direction in which Z runs down the hole.
								// If either position lookup fails, the thickness test is skipped.
								if (System.Math.Abs(d2 - d1) < _dMinThickness)
								{
									bIsIncluded = false;
								}
							}
						}
					}
					break;
	
				case CompositeType.Elevation:
					bIsIncluded = true;
					break;

				case CompositeType.Attribute:
					bIsIncluded = true;
					break;
			}

			return bIsIncluded;
		}

		
		
		
		
		
		
		
		/// <summary>
		/// Applies the per-sample rules against the last array entry, which is the composite so
		/// far, and returns whether the sample is used. bAddToExistingCompisite tells the caller to
		/// merge (true) or to flush and start anew (false). bLowGrade marks a below-cut-off sample
		/// accepted as dilution.
		/// </summary>
		private bool CheckSampleInclusion(	CompositeItem compositeItem, 
											ArrayList compositeArray, 
											bool bLastSampleIncluded, 
											out bool bAddToExistingCompisite, 
											out bool bLowGrade)
		{
			bool bIsIncluded = false;
			CompositeItem previousItem;
			bool bIntervalIsNotContinuous = false;
			double dLowGradeLength;

			bLowGrade = false;
			if (bLastSampleIncluded)
			{
				bAddToExistingCompisite = true;
				previousItem = (CompositeItem)compositeArray[compositeArray.Count - 1];
				// A gap above 0.001 between the previous end and this start breaks continuity, so
				// tiny rounding differences still count as contiguous.
				if (compositeItem.dStartInterval - previousItem.dEndInterval > .001)
				{
					bIntervalIsNotContinuous = true;
				}
			}
			else
			{
				previousItem = new CompositeItem();
				bAddToExistingCompisite = false;
			}
			

			switch (_eCompositeType)
			{
				case CompositeType.CutOffGrade:
					// A sample at or above cut-off is always used. The only question is whether it
					// may join across a preceding low-grade run.
					if (compositeItem.dValue >= _dMinGrade)
					{
						bIsIncluded = true;
						if (bLastSampleIncluded)
						{
							if (bIntervalIsNotContinuous)
							{
								bAddToExistingCompisite = false;
							}
							else
							{
								bool bValidLowGrade;
								// A low-grade run can be bridged only if its grade reaches
								// MinimumLowGrade and its length stays within
								// MaximumLowGradeLength. Failing that, a composite whose average
								// reaches EdgeGrade may have a run up to twice that length. A
								// composite whose diluted average has already fallen below cut-off
								// is not extended. Example: limit 2 and a run from 10 to 13 fail
								// the first test, but with the edge allowance the limit becomes 4
								// and the run passes.
								if (previousItem.bLowGrade)
								{
									dLowGradeLength = _dMinLowGradeLength;
									if (double.IsNaN(previousItem.dLowGradeCompositeValue))
									{
										bValidLowGrade = previousItem.dValue >= _dMinLowGrade;
									}
									else
									{
										bValidLowGrade = previousItem.dLowGradeCompositeValue >= _dMinLowGrade;
									}

									if (bValidLowGrade && previousItem.dEndInterval - previousItem.dLastLowGradeStartInterval > dLowGradeLength)
									{
										bValidLowGrade = false;
									}
									if (!bValidLowGrade)
									{
										// check if edge allowance applies
										bool bHasValidGrade = ! double.IsNaN(_dEdgeGrade);
										if (bHasValidGrade)
										{
											if (previousItem.dValue >= _dEdgeGrade)
											{
												dLowGradeLength = _dMinLowGradeLength * 2;
												if (previousItem.dEndInterval - previousItem.dLastLowGradeStartInterval <= dLowGradeLength)
												{
													bValidLowGrade = true;
												}
                                            }
                                        }
                                    }
									if (bValidLowGrade && previousItem.dValue < _dMinGrade)
									{
										bValidLowGrade = false;
									}
									if (!bValidLowGrade)
									{
										bAddToExistingCompisite = false;
									}
								}
							}
						}
					}
					else
					{
						// A below-cut-off sample is used only to extend a continuous run in
						// progress; it never starts a composite.
						if (bLastSampleIncluded && !bIntervalIsNotContinuous)
						{
							bool bHasValidGrade;

							dLowGradeLength = _dMinLowGradeLength;
							if (_bUseMinDilutionComposite)
							{
								bHasValidGrade = true;
							}
							else
							{
								bHasValidGrade = compositeItem.dValue >= _dMinLowGrade;
							}


							// The sample must be no longer than MaximumLowGradeLength. When a
							// low-grade run is already open, the run from its start to this
							// sample's end must also fit. Example: with limit 2 and an open run
							// starting at 20, sample 21–22 gives 2 and is accepted, while 21–22.5
							// gives 2.5 and is not.
							if (bHasValidGrade && compositeItem.dEndInterval - compositeItem.dStartInterval <= dLowGradeLength)
							{
								if (previousItem.bLowGrade)
								{
									if (compositeItem.dEndInterval - previousItem.dLastLowGradeStartInterval <= dLowGradeLength)
									{
										bIsIncluded = true;
										bLowGrade = true;
									}

								}
								else
								{
									bIsIncluded = true;
									bLowGrade = true;
								}
							}
							// With EdgeGrade set, an open run whose grade is above
							// MinimumLowGrade, and a sample at or above EdgeGrade, the run may
							// reach twice MaximumLowGradeLength. A NaN run grade fails the
							// comparison, so the allowance does not apply.
							if (! bIsIncluded)
							{
								// check if grades qualify and edge allowance applies
								if (previousItem.bLowGrade)
								{
									bHasValidGrade = ! double.IsNaN(_dEdgeGrade);
									if (bHasValidGrade)
									{
										// check for existing low grade check
										if (previousItem.dLowGradeCompositeValue > _dMinLowGrade)
										{
											if (compositeItem.dValue >= _dEdgeGrade)
											{
												dLowGradeLength = _dMinLowGradeLength * 2;
												if (compositeItem.dEndInterval - previousItem.dLastLowGradeStartInterval <= dLowGradeLength)
												{
													bIsIncluded = true;
													bLowGrade = true;
												}
											}
										}
									}
								}
							}
						}
					}
					break;
	
				// Every sample is taken, and bAddToExistingCompisite stays true after the first
				// one. All of a hole's samples therefore merge into one composite regardless of
				// gaps, and SaveComposite slices it afterwards.
				case CompositeType.Elevation:
					bIsIncluded = true;
					break;

				// Only continuous samples with the same group ID text merge; a change of value or
				// a gap starts a new composite.
				case CompositeType.Attribute:
					bIsIncluded = true;
					if (bLastSampleIncluded)
					{
						if (! bIntervalIsNotContinuous && previousItem.strGroupID == compositeItem.strGroupID)
						{
							bAddToExistingCompisite = true;
						}
						else
						{
							bAddToExistingCompisite = false;
						}
					}
					break;
			}

			return bIsIncluded;
		}
		
		
		
		
		
		/// <summary>
		/// Merges the sample into the last array entry or appends it as a new entry. When a
		/// low-grade sample merges onto a composite with no open low-grade run, the merged result
		/// is appended instead of replacing the entry. This leaves the pre-dilution composite as a
		/// fallback for SaveValidComposite, and the new run starts from this sample's start and
		/// value. Always returns true.
		/// </summary>
		private bool AddSampleToComposite(	CompositeItem compositeItem, 
											ArrayList compositeArray, 
											bool bAddToExistingCompisite, 
											bool bLowGradeSample)
		{
			bool bIncluded = true;
			int previousIndex;

			if (bAddToExistingCompisite)
			{
				previousIndex = compositeArray.Count - 1;
				// Must be set before Composite is called, because Composite ANDs the two flags to
				// decide whether the run stays low grade.
				compositeItem.bLowGrade = bLowGradeSample;
				CompositeItem  newComposite = Composite((CompositeItem)compositeArray[previousIndex], compositeItem);
				if (bLowGradeSample && !newComposite.bLowGrade)
				{
					newComposite.bLowGrade = true;
					newComposite.dLastLowGradeStartInterval = compositeItem.dStartInterval;
					newComposite.dLowGradeCompositeValue = compositeItem.dValue;
					compositeArray.Add(newComposite);
				}
				else
				{
					compositeArray[previousIndex] = newComposite;
				}
			}
			else
			{
				compositeArray.Add(compositeItem);
			}
			

			return bIncluded;
		}



		/// <summary>
		/// Merges two items into one that spans both. The grade is the length-weighted average, the
		/// low-grade flag holds only if both items are low grade, and the open run starts at the
		/// earlier known start. Example: 0–2 at 5 and 2–3 at 1 give (10 + 1)/3 ≈ 3.67 over 0–3.
		/// </summary>
		private CompositeItem Composite(CompositeItem compositeItem1, CompositeItem compositeItem2)
		{
			double dValue;
			double dDiluted;
			CompositeItem newItem;

			dValue = (compositeItem1.dEndInterval -  compositeItem1.dStartInterval) * compositeItem1.dValue;
			dValue += (compositeItem2.dEndInterval -  compositeItem2.dStartInterval) * compositeItem2.dValue;
			dDiluted = (compositeItem1.dEndInterval -  compositeItem1.dStartInterval) + (compositeItem2.dEndInterval -  compositeItem2.dStartInterval);
	
			// Starts as a copy of the first item, keeping its hole, its group ID and the shared
			// array.
			newItem = compositeItem1;
			newItem.dValue = dValue / dDiluted;
			newItem.dPercentLowGrade = GetLowGradePercentage(compositeItem1, compositeItem2);
			newItem.dStartInterval = System.Math.Min(compositeItem1.dStartInterval, compositeItem2.dStartInterval);
			newItem.dEndInterval = System.Math.Max(compositeItem1.dEndInterval, compositeItem2.dEndInterval);
			newItem.bLowGrade = compositeItem1.bLowGrade && compositeItem2.bLowGrade;
			if (double.IsNaN(compositeItem1.dLastLowGradeStartInterval))
			{
                newItem.dLastLowGradeStartInterval = compositeItem2.dLastLowGradeStartInterval;
			}
			else if (double.IsNaN(compositeItem2.dLastLowGradeStartInterval))
			{
                newItem.dLastLowGradeStartInterval = compositeItem1.dLastLowGradeStartInterval;
			}
			else
			{
                newItem.dLastLowGradeStartInterval = System.Math.Min(compositeItem1.dLastLowGradeStartInterval, compositeItem2.dLastLowGradeStartInterval);
			}

			// While the run continues, its grade is the length-weighted average over each item's
			// run part (end minus run start). Missing values are filled from the item's own start
			// and grade; the parameters are copies, so these fills do not reach the caller.
			// Example: an open run 2–3 at 1 plus a low-grade sample 3–4 at 2 gives (1 + 2)/2 =
			// 1.5.
			if (newItem.bLowGrade && (!double.IsNaN(compositeItem1.dLowGradeCompositeValue) || !double.IsNaN(compositeItem2.dLowGradeCompositeValue)))
			{
				double dCompositeValue;
				if (double.IsNaN(compositeItem1.dLowGradeCompositeValue))
				{
					compositeItem1.dLowGradeCompositeValue = compositeItem1.dValue;
				}
				if (double.IsNaN(compositeItem2.dLowGradeCompositeValue))
				{
					compositeItem2.dLowGradeCompositeValue = compositeItem2.dValue;
				}
				if (double.IsNaN(compositeItem1.dLastLowGradeStartInterval))
				{
                    compositeItem1.dLastLowGradeStartInterval = compositeItem1.dStartInterval;
				}
				if (double.IsNaN(compositeItem2.dLastLowGradeStartInterval))
				{
                    compositeItem2.dLastLowGradeStartInterval = compositeItem2.dStartInterval;
				}

                dValue = (compositeItem1.dEndInterval - compositeItem1.dLastLowGradeStartInterval) * compositeItem1.dLowGradeCompositeValue;
				dValue += (compositeItem2.dEndInterval -  compositeItem2.dLastLowGradeStartInterval) * compositeItem2.dLowGradeCompositeValue;
				dDiluted = (compositeItem1.dEndInterval -  compositeItem1.dLastLowGradeStartInterval) + (compositeItem2.dEndInterval -  compositeItem2.dLastLowGradeStartInterval);
				dCompositeValue = dValue / dDiluted;

				newItem.dLowGradeCompositeValue = dCompositeValue;
			}
			else
			{
				// Otherwise the run grade comes from whichever item is low grade, or is NaN when
				// neither is.
				if (compositeItem1.bLowGrade)
				{
					newItem.dLowGradeCompositeValue = compositeItem1.dValue;
				}
				else if (compositeItem2.bLowGrade)
				{
					newItem.dLowGradeCompositeValue = compositeItem2.dValue;
				}
				else
				{
					newItem.dLowGradeCompositeValue = double.NaN;
				}
			}



			return newItem;
		}



		/// <summary>
		/// Rescales the existing percentage to the merged span, from the existing start to the new
		/// end. When the new sample is below cut-off, it also adds the new part's share. Example:
		/// 0–3 at 0% plus a below-cut-off 3–4 gives 0 + 100 − 75 = 25; adding an at-or-above
		/// cut-off 4–8 then gives 25 × 4/8 = 12.5.
		/// </summary>
		private double GetLowGradePercentage(CompositeItem existingItem, CompositeItem newItem)
		{
			double percentLowGrade;

			
			percentLowGrade = existingItem.dPercentLowGrade * ((existingItem.dEndInterval - existingItem.dStartInterval) / (newItem.dEndInterval - existingItem.dStartInterval));

			if (newItem.dValue < _dMinGrade)
			{
				percentLowGrade += 100 - (existingItem.dEndInterval - existingItem.dStartInterval) / (newItem.dEndInterval - existingItem.dStartInterval) * 100;
			}
			return percentLowGrade;
		}

    }
}
