using System;
using System.Threading;
using System.Text;
using System.Collections;
using System.IO;

namespace Galrono
{
	/// <summary>
	/// This object provides RGB classification functionality for
	/// MapInfo.  The classification is performed synchronously in
	/// the same thread that calls the CreateClassification
	/// method.  When the application wants to provide
	/// a visual progress bar it must use 
	/// asynchronous delegates.
	/// </summary>
	/// <remarks>
	/// The Galrono.Classifier object provides functionality to perform
	/// classification of RGB tables.  Once the tables have been 
	/// identified.  The Galrono.Classifier.CreateClassification 
	/// method performs the classification and creates a new theme in
	/// MapInfo with the classified result and provides the user the
	/// ability to save that as a MapInfo MapCatalog entry.
	/// </remarks>
	public class Classifier 
	{
		/// <summary>
		/// Category label for log output. The spelling is kept as is, because anything filtering on
		/// it matches the exact string.
		/// </summary>
		private const String _logCategory = "Classifer";
		private MIConnection mapInfo;
		private String m_strInputTable;
		private String m_strRedChannel;
		private String m_strGreenChannel;
		private String m_strBlueChannel;
		private Double m_dRedThreshold;
		private Double m_dGreenThreshold;
		private Double m_dBlueThreshold;
		private Double m_dRedPercentageThreshold;
		private Double m_dGreenPercentageThreshold;
		private Double m_dBluePercentageThreshold;
		private String m_strOutputTable;
		private String m_strClassField;
		private String[] _themeSymbols;
		private Result m_nLastResult;
		private Boolean m_bProcessing;
		private Boolean _createMapInfoLegend;
		private Boolean _createCustomLegend;
		private ArrayList _outputFieldArray;

		/// <summary>
		/// Initializes a new instance of the Classifier object by connecting to
		/// a MapInfo application connection.  
		/// </summary>
		/// <param name="mapInfoConnection">should be a valid MapInfo connection object</param>
		public Classifier (MIConnection mapInfoConnection)
		{
			mapInfo = mapInfoConnection;
			// "THEME" is the default output. It means the class field is written into the input
			// table itself and a theme of values is built on it, rather than a new table being
			// saved.
			m_strOutputTable = "THEME";
		}
		
		#region Properties

		/// <summary>
		/// ReadOnly property.  True while the Classifier object is doing work.
		/// </summary>
		public Boolean Processing
		{
			get{ return m_bProcessing;}
		}

		/// <summary>
		/// ReadOnly property.  Returns the last error code returned during classification.
		/// </summary>
		public Result ErrorCode
		{
			get{return m_nLastResult;}
		}

		/// <summary>
		/// Property used to determine if a MapInfo legend should be created or updated.
		/// </summary>
		public Boolean CreateMapInfoLegend
		{
			get{ return _createMapInfoLegend;}
			set{ _createMapInfoLegend = value;}
		}

		/// <summary>
		/// Property used to determine if a custom legend should be created or updated.
		/// </summary>
		public Boolean CreateCustomLegend
		{
			get{ return _createCustomLegend;}
			set{ _createCustomLegend = value;}
		}

		/// <summary>
		/// Classification Field Property.  Used to set the classification field of
		/// a MapInfo theme.
		/// </summary>
		public String ClassField
		{
			get{return m_strClassField;}
			set{m_strClassField = value;}
		}

		/// <summary>
		/// Input table property.
		/// </summary>
		public String InputTable
		{
			get{return m_strInputTable;}
			set{m_strInputTable = value;}
		}

		/// <summary>
		/// Output table property.
		/// </summary>
		public String OutputTable
		{
			get{return m_strOutputTable;}
			set{m_strOutputTable = value;}
		}

		/// <summary>
		/// The output fields used to create the new classified table.
		/// </summary>
		public ArrayList OutputFields
		{
			get{return _outputFieldArray;}
			set{_outputFieldArray = value;}
		}

		/// <summary>
		/// Specifies the red channel.  Red Channel should be a MapInfo Integer column.
		/// </summary>
		public String RedChannel
		{
			get{return m_strRedChannel;}
			set{m_strRedChannel = value;}
		}

		/// <summary>
		/// Specifies the green channel.  Green Channel should be a MapInfo Integer column.
		/// </summary>
		public String GreenChannel
		{
			get{return m_strGreenChannel;}
			set{m_strGreenChannel = value;}
		}

		/// <summary>
		/// Specifies the blue channel.  Blue Channel should be a MapInfo Integer column.
		/// </summary>
		public String BlueChannel
		{
			get{return m_strBlueChannel;}
			set{m_strBlueChannel = value;}
		}

		/// <summary>
		/// Specifies the red threshold.  If the value for a data
		/// point is greater than the threshold it is a 1 otherwise it
		/// is a 0.  Note: These thresholds must be in the range of the
		/// data or you'll get no result.
		/// </summary>
		public Double RedThreshold
		{
			get{return m_dRedThreshold;}
			set{m_dRedThreshold = value;}
		}

		/// <summary>
		/// Specifies the green threshold.  If the value for a data
		/// point is greater than the threshold it is a 1 otherwise it
		/// is a 0.  Note: These thresholds must be in the range of the
		/// data or you'll get no result.
		/// </summary>
		public Double GreenThreshold
		{
			get{return m_dGreenThreshold;}
			set{m_dGreenThreshold = value;}
		}

		/// <summary>
		/// Specifies the blue threshold.  If the value for a data
		/// point is greater than the threshold it is a 1 otherwise it
		/// is a 0.  Note: These thresholds must be in the range of the
		/// data or you'll get no result.
		/// </summary>
		public Double BlueThreshold
		{
			get{return m_dBlueThreshold;}
			set{m_dBlueThreshold = value;}
		}

		/// <summary>
		/// Specifies the red threshold to be displayed in the legend.
		/// This is a percentage value.  There is no correlation between
		/// the actual threshold and the percentage.
		/// </summary>
		public Double RedThresholdPercentage
		{
			get{ return m_dRedPercentageThreshold;}
			set{m_dRedPercentageThreshold = value;}
		}

		/// <summary>
		/// Specifies the green threshold to be displayed in the legend.
		/// This is a percentage value.  There is no correlation between
		/// the actual threshold and the percentage.
		/// </summary>
		public Double GreenThresholdPercentage
		{
			get{ return m_dGreenPercentageThreshold;}
			set{m_dGreenPercentageThreshold = value;}
		}

		/// <summary>
		/// Specifies the blue threshold to be displayed in the legend.
		/// This is a percentage value.  There is no correlation between
		/// the actual threshold and the percentage.
		/// </summary>
		public Double BlueThresholdPercentage
		{
			get{ return m_dBluePercentageThreshold;}
			set{m_dBluePercentageThreshold = value;}
		}

		/// <summary>
		/// An array of symbols to be used for a custom classification.
		/// </summary>
		/// <remarks>NOTE: Each element of the array must be valid MapInfo
		/// symbol string.</remarks>
		public String[] ThemeSymbols
		{
			get{ return _themeSymbols;}
			set{ _themeSymbols = value;}
		}

		#endregion

		#region Methods
		/// <summary>
		/// Performs the classification of the data contained within a table.  
		/// <para>Processing</para>
		/// <list type="bullet">
		/// <item>
		/// <description>
		/// This method will perform classification in the calling thread synchronously.
		/// If the function is called in the main/GUI thread then the application will be
		/// unresponsive while classification is taking place.  The preferred method of 
		/// performing classification is to use this method as a callback delegate
		/// so that the calling thread isn't blocked while MapInfo is performing 
		/// the classification.
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// The value of the Processing property will be true while classification
		/// processing is taking place.
		/// </description>
		/// </item>
		/// <item>
		/// <description>
		/// When the classification completes successfully the ErrorCode property
		/// will be Result.Success.  Otherwise, the ErrorCode will be some other
		/// value of the enumeration Galrono.Result
		/// </description>
		/// </item>
		/// </list>
		/// </summary>
		/// <param name="status">This can be any object or null.  
		///  If it is valid IProgressCallback pointer then it will be used
		/// to update the progress bar state until the classification is complete.
		/// </param>
		/// <example>
		/// This example assumes we already have a valid MIConnection to MapInfo
		/// and the tables we are using for classification are already open.  This
		/// example is based on an Wave enabled environment.  In this example, 
		/// channel1 would be: U565; channel2 would be U643 and channel3 would 
		/// be U829.
		/// <code>
		/// Classifier   classification;
		/// classification = new Classifier(mapInfo);
		///	classificatoin.InputTable = "HYSPEC";
		///	classification.OutputTable = "RGB565_643_829";
		///	classification.ClassField = "Class";
		///	classification.CreateMapInfoLegend = true;
		///	classification.CreateCustomLegend = true;
		///	classification.RedChannel = channel1;
		///	classification.GreenChannel = channel2;
		///	classification.BlueChannel = channel3;
		///	classification.RedThreshold = 40.5;
		///	classification.GreenThreshold = 20.5;
		///	classification.BlueThreshold = 28;
		///	classification.RedThresholdPercentage = 40;
		///	classification.GreenThresholdPercentage = 3;
		///	classification.BlueThresholdPercentage = 21;
		/// classification.OutputFields = new ArrayList();
		/// classification.OutputFields.Add(new String("Point"));
		/// classification.OutputFields.Add(new String(channel1));
		/// classification.OutputFields.Add(new String(channel2));
		/// classification.OutputFields.Add(new String(channel3));
		/// classification.CreateClassification(null);
		/// if (classification.ErrorCode != Result.Succes){
		///		// This is not the best way to do the error handling - but
		///		// you should get the idea of a basic error handling method.
		///		// with the classification engine
		///		Console.Write(string.Format
		///		   ("Classification failed:\n{0}", 
		///	          classification.ErrorCode.ToString()))
		/// }
		/// </code>
		/// </example>
		public void CreateClassification(Object status)
		{
			IProgressCallback progress = status as IProgressCallback;
			String strClassField = "Char (20)"; // should be a string
			String strTableValue;
			String strTableName;
			String[] rgstrClusterID;
			ArrayList arrClusterValues = new ArrayList();
			String[] strObjColors;
			Double dCurveValue;
			Double dX=0;
			Double dY=0;
			Int32 nCurveColor;
			Int32 r=0;
			Int32 g=0;
			Int32 b=0;
			Int32 nObjRefColor;
			Int32 iSpectra;
			// The row count is read from the input table before any work starts. It drives the
			// progress range and the main loop even when the rows are written to a separate output
			// table.
			Int32 nCount = mapInfo.GetTableRowCount(m_strInputTable);
			String strClassObj = "ClassObj";

			try
			{
				// From here until the finally block, Processing reports true. The finally block
				// always clears it and turns event processing back on, even on an early return.
				m_bProcessing = true;
				mapInfo.SetEventProcessing(false);

				/**
				 * This is not a really nice way to define these
				 * however, it is what it is.
				 */
				arrClusterValues.Add("\"000\"");// index 0
				arrClusterValues.Add("\"001\"");// index 1
				arrClusterValues.Add("\"010\"");// index 2
				arrClusterValues.Add("\"100\"");// index 3
				arrClusterValues.Add("\"011\"");// index 4
				arrClusterValues.Add("\"110\"");// index 5
				arrClusterValues.Add("\"101\"");// index 6
				arrClusterValues.Add("\"111\"");// index 7

				// In-place mode covers the default "THEME" output and an output name equal to the
				// input table. In both cases only the class field is added to the input table, and
				// no copy is made.
				if (m_strOutputTable == @"THEME" ||
					m_strOutputTable == m_strInputTable)
				{
					if (progress != null)
					{ 
						// each table row is a step from the beginning to the total count
						// so create one extra step in case we are aborted.
						progress.Begin(0, nCount+5);
						progress.SetText(String.Format("Classifying {0}\nTo {1}",
							m_strInputTable, m_strOutputTable));
					}
					strTableName = m_strInputTable;
					mapInfo.SetTableFastEdit(strTableName, true);

					// The field is created only if it is missing. An existing field of that name
					// is reused and overwritten row by row, whatever its type.
					if (!mapInfo.GetTableFieldExist(m_strInputTable, m_strClassField))
					{
						
						
						if (!mapInfo.CreateTableField(m_strInputTable, m_strClassField, 
							strClassField))
						{
							m_nLastResult = Result.ErrorCreatingField;
							m_bProcessing = false;
							return;
						}
						
						// Make sure we have a mapper for the input table
						if (mapInfo.GetTableWindowID(m_strInputTable) == 0)
						{
							mapInfo.NewMapper(m_strInputTable);
						}
						
						// Turn off Mapper redraw so the screen doesn't flash
						// for each record
						mapInfo.SetMapRedraw(mapInfo.GetTableWindowID(m_strInputTable), false);
					}
				}
				else
				{
					// Copy mode builds a select of OutputFields, or of every column when
					// OutputFields is null. It saves the result under the output name and reopens
					// it as the table to write to.
					StringBuilder sb = new StringBuilder("SELECT ");
					if (progress != null)
					{
						progress.Begin(0, nCount);
						progress.SetText(String.Format("Classifying {0}\nTo {1}", 
							m_strInputTable, m_strOutputTable));
					}
					// The entries are joined as they are, separated by commas, so each must
					// already be a valid column expression for the input table. An empty non-null
					// list produces "SELECT  FROM ...".
					if (this._outputFieldArray != null)
					{
						for (int i = 0; i < this._outputFieldArray.Count; i++)
						{
							if (i > 0)
								sb.Append(",");
							sb.Append(this._outputFieldArray[i].ToString());
						}
					}
					else
					{
						sb.Append("*");
					}
					sb.Append(String.Format(" FROM {0}", m_strInputTable));
					if (!mapInfo.CreateTableQuery(sb.ToString(), "_TempTableQuery"))
					{
						m_nLastResult = Result.ErrorSavingTable;
						m_bProcessing = false;
						return;
					}

					// Any open table with the output name is closed first, so that saving over it
					// can go ahead.
					mapInfo.CloseTabFile(m_strOutputTable);

					if (!mapInfo.SaveTableAs("_TempTableQuery", m_strOutputTable))
					{
						m_nLastResult = Result.ErrorSavingTable;
						m_bProcessing = false;
						return;
					}
					mapInfo.CloseTable("_TempTableQuery");

					// OpenTable may return a name that differs from m_strOutputTable. All later
					// writes use strTableName for this reason. An empty name is treated as a save
					// failure.
					strTableName = mapInfo.OpenTable(m_strOutputTable);

					if (strTableName == "")
					{
						m_nLastResult = Result.ErrorSavingTable;
						m_bProcessing = false;
						return;
					}

					mapInfo.SetTableFastEdit(strTableName, true);
					if (!mapInfo.GetTableFieldExist(strTableName, m_strClassField))
					{
						if (!mapInfo.CreateTableField(strTableName, m_strClassField, 
							strClassField))
						{
							m_nLastResult = Result.ErrorCreatingField;
							m_bProcessing = false;
							return;
						}
					}

					// The new class field is saved before the row loop starts. A failure here is
					// reported as ErrorCreatingField, not as a save error.
					if (!mapInfo.SaveTable(strTableName))
					{
						m_nLastResult = Result.ErrorCreatingField;
						m_bProcessing = false;
						return;
					}
				}

				// Values are read from row iSpectra of the input table and written to row iSpectra
				// of strTableName. In copy mode this relies on the saved copy keeping the input's
				// row order and count.
				for (iSpectra = 0; iSpectra < nCount; iSpectra++)
				{
					if (progress != null)
					{
						// An abort leaves the rows classified so far in place. It returns without
						// saving and without building a theme or legend, and the finally block
						// still runs.
						if (progress.IsAborting)
						{
							m_nLastResult = Result.AbortedByUser;
							m_bProcessing = false;
							return;
						}
						progress.StepTo(iSpectra);
					}

					mapInfo.SetTableCurrentRec(m_strInputTable, iSpectra);
					
					try
					{
						// Get each of the channel table values
						dX = System.Convert.ToDouble(mapInfo.GetTableFieldValue(m_strInputTable, 
							m_strRedChannel));

						dY = System.Convert.ToDouble(mapInfo.GetTableFieldValue(m_strInputTable, 
							m_strGreenChannel));

						dCurveValue = System.Convert.ToDouble(mapInfo.GetTableFieldValue(m_strInputTable, 
							m_strBlueChannel));

						// The channel value is greater than the threshold so its 
						// a 1 - otherwise a 0.
						if (dX > m_dRedThreshold)
							r = 1;
						else
							r = 0;

						if (dY > m_dGreenThreshold)
							g = 1;
						else
							g = 0;

						if (dCurveValue > m_dBlueThreshold)
							b = 1;
						else
							b = 0;

						// Class of the record
						strTableValue = String.Format("\"{0}{1}{2}\"", r, g, b);

						// Determine if theme is using the same colors as the CC
						nObjRefColor = arrClusterValues.IndexOf(strTableValue);
					}
					catch  
					{
						// In case we have a bad table value for the channel value
						strTableValue = @"""???""";
						r = g = b = 0;
						nObjRefColor = -1;
					}
					mapInfo.SetTableFieldValue(strTableName, m_strClassField, 
						strTableValue, iSpectra);

					// If we aren't changing the original table
					// or if we didn't choose a custom theme, then make a color object
					if (m_strOutputTable != @"THEME" 
						&& strTableValue != @"""???""" 
						&& mapInfo.LoadObject(strClassObj, strTableName))
					{

						// A custom symbol is used only for point objects when ThemeSymbols is set.
						// In that case ThemeSymbols must hold at least eight entries, because the
						// index can be as high as 7. Any other object type is given a colour
						// instead.
						if (_themeSymbols != null && nObjRefColor >= 0
							&& mapInfo.GetObjectType(strClassObj) == ObjectType.Point)
						{
							// The point is rebuilt at its own location, because only the symbol
							// changes. dX and dY are overwritten here, and their channel values
							// are no longer needed.
							mapInfo.GetPointObjectLocation(strClassObj, out dX, out dY);
							mapInfo.CreatePoint(strClassObj, dX, dY, _themeSymbols[nObjRefColor]);
						}
						else
						{
							// Each 0/1 flag is scaled to a full channel, so class "101" becomes
							// RGB(255, 0, 255).
							r *= 255;
							g *= 255;
							b *= 255;

							nCurveColor = mapInfo.RGB(r, g, b);
						
							mapInfo.SetObjectColor(strClassObj, nCurveColor);
						}
						// The rebuilt or recoloured object is written back into the row's Obj
						// column.
						mapInfo.SetTableFieldValue(strTableName, @"Obj", 
							strClassObj, iSpectra);
					}
				}

				if (m_strOutputTable == @"THEME")
				{
					// Color the theme according to our global palette
					String strSymbol = @"Symbol(32, ";
					String strFill = @", 12)";
					strObjColors = new String[8];
					// These colours are listed in the same order as the class codes. Each one is
					// the code read as red, green, blue at 0 or 255, so index 4, code "011", is
					// RGB(0, 255, 255).
					strObjColors[0] = String.Format("{0}", mapInfo.RGB(0,0,0));
					strObjColors[1] = String.Format("{0}", mapInfo.RGB(0,0,255));
					strObjColors[2] = String.Format("{0}", mapInfo.RGB(0,255,0));
					strObjColors[3] = String.Format("{0}", mapInfo.RGB(255,0,0));
					strObjColors[4] = String.Format("{0}", mapInfo.RGB(0,255,255));
					strObjColors[5] = String.Format("{0}", mapInfo.RGB(255,255,0));
					strObjColors[6] = String.Format("{0}", mapInfo.RGB(255,0,255));
					strObjColors[7] = String.Format("{0}", mapInfo.RGB(255,255,255));
					rgstrClusterID = new String[8];

					// Custom symbols replace the default colours only when exactly eight are
					// given. Any other count falls back to symbol 32 in the class colour at size
					// 12.
					if (_themeSymbols != null && _themeSymbols.Length == 8)
					{
						for (iSpectra = 0; iSpectra < 8; iSpectra++)
							rgstrClusterID[iSpectra] = String.Format("{0} {1}",
								arrClusterValues[iSpectra], _themeSymbols[iSpectra]);
					}
					else
					{
						for (iSpectra = 0; iSpectra < 8; iSpectra++)
							rgstrClusterID[iSpectra] = String.Format("{0} {1}{2}{3}",
								arrClusterValues[iSpectra], strSymbol, strObjColors[iSpectra], 
								strFill);
					}

					if (progress != null)
					{
						progress.SetText(@"Creating Theme");
						// iSpectra is 8 after either loop, so this steps the bar to 10.
						progress.StepTo(iSpectra+2);
					}

					mapInfo.CreateTableThemeOfValues(strTableName, m_strClassField, 
						rgstrClusterID);
				}
				else if (mapInfo.GetTableWindowID(strTableName) == 0)
				{
					mapInfo.NewMapper(strTableName);
				}

				if( _createMapInfoLegend )
					mapInfo.CreateLegend(mapInfo.GetTableWindowID(strTableName));

				if (_createCustomLegend)
				{
					// The legend table goes next to the classified table. Its name is the table's
					// file name followed by _Legend, so C:\data\out.tab becomes
					// C:\data\out_Legend.tab.
					String tabPath = mapInfo.GetTablePath(strTableName);

					tabPath = 
						String.Format("{0}{1}{2}_Legend.tab", 
						Path.GetDirectoryName(tabPath),
						Path.DirectorySeparatorChar,
						Path.GetFileNameWithoutExtension(tabPath));
					
					CreateClassificationLegend(strTableName, tabPath);

				}

				// blast the cache
				mapInfo.SetTableFastEdit(strTableName, false);
				mapInfo.SaveTable(strTableName);
				// Success is set only when every step has been reached. ThreadAbort and
				// ThreadInterrupted are caught and leave ErrorCode with its earlier value.
				m_nLastResult = Result.Success;
			}
				
			catch (ThreadAbortException)
			{
				// We ignore thread aborts
			}
			catch (ThreadInterruptedException)
			{
				// We ignore thread interrupts
			}
			finally
			{
				mapInfo.SetEventProcessing(true);
				// The same test as the in-place branch. Redraw is turned back on for the input
				// table's window whether or not it was turned off.
				if (m_strOutputTable == @"THEME" 
					|| m_strOutputTable == m_strInputTable)
				{
					// Return the mapper redraw to normal
					mapInfo.SetMapRedraw(mapInfo.GetTableWindowID(m_strInputTable), true);
				}
				if (progress != null)
					progress.End();
				m_bProcessing = false;
			}
		}

		/// <summary>
		/// Create the custom legend table for an integer hyperspectral classification
		/// table.  If you've created your own custom symbols that are variations
		/// on a square this function handles that.  If not then you must
		/// create your own legend table
		/// </summary>
		/// <param name="strBaseTable">The table used for the classification base</param>
		/// <param name="strPath">The path for the legend table</param>
		/// <returns>Boolean</returns>
		/// <remarks>This method will override any existing table specified by the strPath
		/// parameter.  If the classification has already been performed and it is decided
		/// that the legend should be updated this is the function to call to do that.
		/// </remarks>
		/// <example>
		/// <code>
		/// CreateClassificationLegend("test2", "c:\\data\\test2_legend.tab");
		/// </code>
		/// </example>
		public Boolean CreateClassificationLegend(String strBaseTable, String strPath)
		{
			// rc ends up as the result of the last insert only, and it stays false when the table
			// or its map cannot be created. The mapper below is opened only when rc is true.
			Boolean rc = false;
			String strLegendName = String.Format("Legend_{0}", strBaseTable);
			String strObj = "_PntObj";
			String strFontObj = "_FontObj";
			String sbuff;
			Double x,y;
			Int32 nRowID = 0;
			int i;
			// Shown in the first, second and third columns wherever a channel is 0 for that class.
			String strRedSym = @"Symbol(40,0,5)";    // Black square
			String strQMarkSym = @"Symbol(35,0,6,""MapInfo Symbols"",0,0)"; // Question mark symbol

			// Without custom symbols there is nothing to build the legend from.
			if (_themeSymbols == null)
				return false;

			// An open table with the target path, or an earlier legend with the same name, is
			// closed so the legend can be recreated over it.
			mapInfo.CloseTabFile(strPath);
			mapInfo.CloseTable(strLegendName);

			// Create a legend table with a generic CoordSys
			if (mapInfo.CreateTable(strLegendName, strPath, 
				new String[]{"ID"}, 
				new ColumnType[]{ColumnType.Integer}, 
				new String[]{"0"})
				&& mapInfo.CreateTableMap(strLegendName, 
				"Coordsys NonEarth Units \"cm\" Bounds (-100,-100)(100,100)"))
			{
				x = .5;
				y = 10;

				mapInfo.SetCoordSysTable(strLegendName);

				// Create the custom symbols
				for (i = 0; i < _themeSymbols.Length; i++)
				{
					mapInfo.CreatePoint(strObj, x, y, _themeSymbols[i]);
					// Rows go down the page one unit at a time, starting at y = 10.
					y--; // Decrease position each time
					mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
						String.Format("{0}, {1}", nRowID, strObj));
					// IDs are given out in blocks of ten per column: 0, 10, 20, 30, then 40, 50
					// and 60 for the headings and thresholds. The IDs stay distinct only while
					// there are at most ten symbols.
					nRowID++;
				}

				// Start second column
				nRowID = 10;
				x = x + 1.5;
				y = 10;

				// Set the color to Red
				strQMarkSym = mapInfo.SetSymbolColor(strQMarkSym, 
					mapInfo.RGB(255, 0, 0));

				// Create the symbols for the 
				// red channel legend string
				for (i = 0; i < _themeSymbols.Length; i++)
				{
					// The red column marks the classes whose first digit is 1. These are index 3
					// (100), 5 (110), 6 (101) and 7 (111).
					if (i == 3 || i >= 5)
						mapInfo.CreatePoint(strObj, x, y, strQMarkSym);
					else
						mapInfo.CreatePoint(strObj, x, y, strRedSym);
					y--; // Decrease position each time
					rc = mapInfo.InsertTableFieldValue(strLegendName, 
						@"ID, Obj", 
						String.Format("{0}, {1}", nRowID, strObj));
					nRowID++;
				}

				// Start third column
				nRowID = 20;
				x = x + 1;
				y = 10;

				// Set the color to Green
				strQMarkSym = mapInfo.SetSymbolColor(strQMarkSym, 
					mapInfo.RGB(0, 255, 0));

				for (i = 0; i < _themeSymbols.Length; i++)
				{
					// The green column marks the classes whose middle digit is 1. These are index
					// 2 (010), 4 (011), 5 (110) and 7 (111).
					if (i == 2 || i == 4 || i == 5 || i == 7)
						mapInfo.CreatePoint(strObj, x, y, strQMarkSym);
					else
						mapInfo.CreatePoint(strObj, x, y, strRedSym);
					y--;
					rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
						String.Format("{0}, {1}", nRowID, strObj));
					nRowID++;
				}
				
				// Start fourth column
				nRowID = 30;
				x = x + 1;
				y = 10;

				// Set the color for the fourth column to Blue
				strQMarkSym = mapInfo.SetSymbolColor(strQMarkSym,
					mapInfo.RGB(0, 0, 255));

				for (i = 0; i < _themeSymbols.Length; i++)
				{
					// The blue column marks the classes whose last digit is 1. These are index 1
					// (001), 4 (011), 6 (101) and 7 (111).
					if (i == 1 || i == 4 || i == 6 || i == 7)
						mapInfo.CreatePoint(strObj, x, y, strQMarkSym);
					else
						mapInfo.CreatePoint(strObj, x, y, strRedSym);
					y--;
					rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
						String.Format("{0}, {1}", nRowID, strObj));
					nRowID++;
				}

				// Add headings to first column
				Single fFontPointsHeight = .4f;
				// The R, G and B headings sit side by side at y = 11, each 0.3 wide, above the
				// symbol column.
				x = 0;
				y = 11;
				nRowID = 40;

				// Make a font for the R character
				strFontObj = mapInfo.CreateFont("Arial", 0, (Int16)10, 
					mapInfo.RGB(255, 0, 0), 
					mapInfo.RGB(255, 255, 255));

				// Create the R character and insert the row
				mapInfo.CreateText(strObj, x, y, x + .3, y + fFontPointsHeight, "R", 
					strFontObj, false);
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;

				// Move over a little bit, reset font and create
				// the G character
				x = x + .3;
				strFontObj = mapInfo.CreateFont("Arial", 0, (Int16)10,
					mapInfo.RGB(0, 255, 0),
					mapInfo.RGB(255, 255, 255));
				mapInfo.CreateText(strObj, x, y, x + .30, y + fFontPointsHeight, "G",
					strFontObj, false);
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;
				
				// Reset x and change color of text and write B character
				// for blue.
				x = x + .3;
				strFontObj = mapInfo.CreateFont("Arial", 0, (Int16)10,
					mapInfo.RGB(0, 0, 255),
					mapInfo.RGB(255, 255, 255));
				mapInfo.CreateText(strObj, x, y, x + .30, y + fFontPointsHeight , "B",
					strFontObj, false);
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;

				Boolean boolUseChannelNames = false;

				// Second row headings for the three channels,
				// and install the band names for each channel
				x = 1.7;
				y = 11;
				nRowID = 50;

				// Determine if we should be displaying channel band names
				// or Red, Green and Blue for Channel 1, 2 and 3.
				if (m_strRedChannel.Length <= 5 && 
					m_strGreenChannel.Length <= 5 && 
					m_strBlueChannel.Length <= 5)
					boolUseChannelNames = true;

				// Decide what to write for the Channel 1 text and red coloring
				if (boolUseChannelNames)
					sbuff = m_strRedChannel;
				else
					sbuff = "Red";
				
				strFontObj = mapInfo.CreateFont("Arial", 0, (Int16)10,
					mapInfo.RGB(255, 0, 0),
					mapInfo.RGB(255, 255, 255));
				mapInfo.CreateText(strObj, x, y, x + 1, 
					y + fFontPointsHeight, sbuff, strFontObj, true);
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;


				// Show next column for green channel label
				x = 2.6;
				
				// Decide what to write for the Channel 2 text and green colorning
				if (boolUseChannelNames)
					sbuff = m_strGreenChannel;
				else
					sbuff = "Green";
				strFontObj = mapInfo.CreateFont("Arial", 0, (Int16)10,
					mapInfo.RGB(0, 255, 0),
					mapInfo.RGB(255, 255, 255));
				mapInfo.CreateText(strObj, x, y, x + 1, 
					y + fFontPointsHeight, sbuff, strFontObj, true);
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;

				// Show next column for bluse channel label
				x = 3.8;

				// Determine what to write for Channel 3 Text and blue coloring
				if (boolUseChannelNames)
					sbuff = m_strBlueChannel;
				else
					sbuff = "Blue";
				strFontObj = mapInfo.CreateFont("Arial", 0, (Int16)10,
					mapInfo.RGB(0, 0, 255),
					mapInfo.RGB(255, 255, 255));
				mapInfo.CreateText(strObj, x, y, x + 1, 
					y + fFontPointsHeight, sbuff, strFontObj, true);
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;

				// There is a bug in MapInfo that does not allow us to set the
				// Color of a font accurately so we make use of the "Symbol" Wingding
				// font to get those colors to appear correctly.

				// OK - Lets do those pesky threshold values

				// Write Symbol font so it looks right
				x = -.1;
				// The Symbol label sits between the two threshold rows, at y = 10.7 and y = 10.4,
				// on the left.
				y = 10.5;
				nRowID = 60;

				// Use default CreateFont
				mapInfo.CreateText(strObj, x, y, x + 1, y + fFontPointsHeight, 
					@"Symbol", "", true);
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;
				
				// Red Channel Threshold -- Absolute
				x = 1.7;
				y = 10.7;
				sbuff = 
					String.Format("{0:0.##}", this.m_dRedThreshold);
				mapInfo.CreateText(strObj, x, y, x + .5, y + fFontPointsHeight * .6,
					sbuff, "", true);  // use default font
				rc = mapInfo.InsertTableFieldValue(strLegendName, 
					@"ID, Obj", String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;

				// Green Channel Threshold -- Absolute
				x = 2.6;
				sbuff = 
					String.Format("{0:0.##}", this.m_dGreenThreshold);
				mapInfo.CreateText(strObj, x, y, x + .5, y + fFontPointsHeight * .6,
					sbuff, "", true);  // use default font
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;
				
				// Blue Channel Threshold -- Absolute
				x = 3.8;
				sbuff = 
					String.Format("{0:0.##}", this.m_dBlueThreshold);
				mapInfo.CreateText(strObj, x, y, x + .5, y + fFontPointsHeight * .6,
					sbuff, "", true);  // use default font
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;

				// Red Channel Threshold -- Relative
				x = 1.7;
				y = 10.4;
				// The percentages are display values only. The classification never reads them.
				sbuff = String.Format("{0:0.##}%", this.m_dRedPercentageThreshold);
				mapInfo.CreateText(strObj, x, y, x + .5, y + fFontPointsHeight * .6,
					sbuff, "", true);  // use default font
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;

				// Green Channel Threshold -- Relative
				x = 2.6;
				sbuff = String.Format("{0:0.##}%", 
					this.m_dGreenPercentageThreshold);
				mapInfo.CreateText(strObj, x, y, x + .5, y + fFontPointsHeight * .6,
					sbuff, "", true);  // use default font
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;

				// Blue Channel Threshold -- Relative
				x = 3.8;
				sbuff = String.Format("{0:0.##}%", 
					this.m_dBluePercentageThreshold);
				mapInfo.CreateText(strObj, x, y, x + .5, y + fFontPointsHeight * .6,
					sbuff, "", true); // use default font
				rc = mapInfo.InsertTableFieldValue(strLegendName, @"ID, Obj", 
					String.Format("{0}, {1}", nRowID, strObj));
				nRowID++;


				// get that cache pushed out to disk
				mapInfo.SaveTable(strLegendName);

			}

			// if we were successful then let's make it a mapper
			if (rc == true)
			{
				mapInfo.NewMapper(strLegendName);

				// Get the mapper usage
				Int32[] rgnMapperIDs, rgnMapperSizes;
				mapInfo.GetTableMapperUsage( strLegendName, 
					out rgnMapperIDs, out rgnMapperSizes );

				// Change the zoom of the mapper to the entire layer and set the size
				// such that it fills the printable area of the page.
				if ( rgnMapperIDs.Length > 0 )
				{
					mapInfo.SetWindowSize( rgnMapperIDs[0], 6.0, 10.0 );
					mapInfo.SetMapperZoomEntireLayer( rgnMapperIDs[0], rgnMapperSizes[0] );
				}
			}

			return rc;

		}
		#endregion

		}

		}
