/*
 * Reads MapInfo tables through native MiTab calls into ADO.NET DataTables, and writes new tables
 * one feature at a time. The static ReadAll path opens a file, turns the native field types into
 * typed columns, walks feature ids in increasing order and fills one row per feature, optionally
 * keeping only rows whose chosen field matches a value. An instance holds one native table handle
 * in _table, set by Open or Create and released by Close or Dispose. Reading goes Open, then
 * repeated ReadNext and CurrentFeature. Writing goes Create, then AddField for each field in
 * order, then AddFeature, which applies the instance's current pen, symbol, fill and font
 * settings.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

namespace Galrono.Core.MIController
{
	public class MapInfoNativeTable : IDisposable
	{
		#region Static Methods

		/// <summary>
		/// Loads every feature with no filter; returns null when the file cannot be opened.
		/// </summary>
		public static DataTable ReadAll(string fileName, IProgressCallback progressCallback)
		{
			return ReadAll(fileName, null, null, progressCallback);
		}

		/// <summary>
		/// Opens, reads and closes the native table within one call, so no handle outlives it. If
		/// compareField names no column, or compareValue is null, every feature is loaded.
		/// </summary>
		public static DataTable ReadAll(string fileName, string compareField, object compareValue, IProgressCallback progressCallback)
		{
			IntPtr table = MiTab.mitab_mfal_c_open(fileName);

			if (table == IntPtr.Zero)
			{
				// Returns null rather than an empty table, so callers must tell "cannot open"
				// apart from "no rows".
				return null;
			}

			DataTable dataTable = new DataTable(Path.GetFileNameWithoutExtension(fileName));
			dataTable.Locale = CultureInfo.InvariantCulture;

			int count = MiTab.mitab_mfal_c_get_feature_count(table);
			int progressStep = 1;

			if (progressCallback != null)
			{
				progressCallback.Begin(0, count);
				progressCallback.SetText(string.Format(CultureInfo.InvariantCulture, "Loading {0}", fileName));

				// Progress is reported about 100 times per load: for 250 features the step is 2,
				// so StepTo runs on every second feature. For 50 features 50/100 is 0, which is
				// raised to 1 to avoid a modulo by zero.
				progressStep = count / 100;
        
				if (progressStep == 0)
				{
					progressStep = 1;
				}
			}

			// BeginLoadData suspends notifications and constraint checks while rows are added;
			// EndLoadData below restores them.
			dataTable.BeginLoadData();

			MiTab.FieldType[] fieldTypes = CreateColumns(table, dataTable);
			int compareIndex = -1;
			string compareString = null;

			if (!string.IsNullOrEmpty(compareField) && compareValue != null)
			{
				foreach (DataColumn column in dataTable.Columns)
				{
					// Matching ignores case, and the column's ordinal is then used as the native
					// field index.
					if (string.Compare(compareField, column.ColumnName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						compareIndex = column.Ordinal;
						// The filter compares strings: the native field text must equal
						// compareValue.ToString() exactly, so 5 only matches a field that reads
						// back as "5".
						compareString = compareValue.ToString();
						break;
					}
				}				
			}

			bool doCompare = compareIndex != -1;
			int featureCounter = 0;

			// iIndex = -1 means: begin with first id in the file
			int iIndex = MiTab.mitab_mfal_c_next_feature_id(table, -1);
			int iLastIndex = -1;
			IntPtr hFeature;

			// Loop all features with increasing index. Must be done this way,
			// because there might be features in the map file, which return false
			// in mitab_mfal_c_feature_exists, but the values still increase.
			while (iIndex >= 0 && iIndex > iLastIndex)
			{
				if (progressCallback != null && featureCounter % progressStep == 0)
				{
					if (progressCallback.IsAborting)
					{
						// An abort ends the loop early. The partly filled table is still finished,
						// the native table closed and the table returned.
						break;
					}
					progressCallback.StepTo(featureCounter);
				}

				// A feature is read for every id, and destroyed after its row is copied, whether
				// or not it passed the filter.
				hFeature = MiTab.mitab_mfal_c_read_feature(table, iIndex);

				if (!doCompare || MiTab.mitab_mfal_c_get_field_as_string(hFeature, compareIndex) == compareString)
				{
					LoadOneRow(dataTable, fieldTypes, hFeature);
				}

				MiTab.mitab_mfal_c_destroy_feature(hFeature);
				// Remembering the last id lets the loop condition stop when next_feature_id
				// returns a negative id or one that is not larger.
				iLastIndex = iIndex;
				featureCounter++;
				iIndex = MiTab.mitab_mfal_c_next_feature_id(table, iIndex);
			}

			dataTable.EndLoadData();
			MiTab.mitab_mfal_c_close(table);

			return dataTable;
		}

		/// <summary>
		/// Fills one row by position: fieldTypes comes from CreateColumns, so fieldIndex addresses
		/// both the native field and the DataRow column. A field type with no case leaves that cell
		/// at the column default.
		/// </summary>
		private static void LoadOneRow(DataTable dataTable, MiTab.FieldType[] fieldTypes, IntPtr hFeature)
		{
			DataRow row = dataTable.NewRow();
			int fieldCount = fieldTypes.Length;

			for (int fieldIndex = 0; fieldIndex < fieldCount; fieldIndex++)
			{
				string value;

				switch (fieldTypes[fieldIndex])
				{
					case MiTab.FieldType.TYPE_STRING:
						row[fieldIndex] = MiTab.mitab_mfal_c_get_field_as_string(hFeature, fieldIndex);
						break;
					case MiTab.FieldType.TYPE_INTEGER:
						// Numeric fields are fetched as double and cast, so the fractional part is
						// cut off: 3.9 becomes 3 for integer and small integer fields.
						row[fieldIndex] = (int)MiTab.mitab_mfal_c_get_field_as_double(hFeature, fieldIndex);
						break;
					case MiTab.FieldType.TYPE_SMALLINT:
						row[fieldIndex] = (short)MiTab.mitab_mfal_c_get_field_as_double(hFeature, fieldIndex);
						break;
					case MiTab.FieldType.TYPE_DECIMAL:
						row[fieldIndex] = (decimal)MiTab.mitab_mfal_c_get_field_as_double(hFeature, fieldIndex);
						break;
					case MiTab.FieldType.TYPE_FLOAT:
						row[fieldIndex] = (float)MiTab.mitab_mfal_c_get_field_as_double(hFeature, fieldIndex);
						break;
					case MiTab.FieldType.TYPE_DATE:
						// Format: YYYYMMDD
						value = MiTab.mitab_mfal_c_get_field_as_string(hFeature, fieldIndex);
						// An empty date string becomes DBNull. A non-empty string shorter than 8
						// characters makes Substring throw, which aborts the whole load.
						if (value.Length == 0)
						{
							row[fieldIndex] = DBNull.Value;
						}
						else
						{
							// Characters 0-3 give the year, 4-5 the month and 6-7 the day; each
							// part goes through the invariant culture.
							row[fieldIndex] = new DateTime(
								Convert.ToInt32(value.Substring(0, 4), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(4, 2), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(6, 2), CultureInfo.InvariantCulture));
						}
						break;
					case MiTab.FieldType.TYPE_LOGICAL:
						value = MiTab.mitab_mfal_c_get_field_as_string(hFeature, fieldIndex);
						// Only the exact string "T" counts as true; empty or any other text is
						// false.
						row[fieldIndex] = (value == "T") ? "true" : "false";
						break;
					case MiTab.FieldType.TYPE_TIME:
						// Format: HHMMSSmmm
						value = MiTab.mitab_mfal_c_get_field_as_string(hFeature, fieldIndex);
						if (value.Length == 0)
						{
							row[fieldIndex] = DBNull.Value;
						}
						else
						{
							// Time-only values are stored on the fixed day 1901-01-01. The
							// 9-character string "090503007" becomes 09:05:03.007.
							row[fieldIndex] = new DateTime(1901, 1, 1,
								Convert.ToInt32(value.Substring(0, 2), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(2, 2), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(4, 2), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(6, 3), CultureInfo.InvariantCulture));
						}
						break;
					case MiTab.FieldType.TYPE_DATETIME:
						// Format: YYYYMMDDHHMMSSmmm
						value = MiTab.mitab_mfal_c_get_field_as_string(hFeature, fieldIndex);
						if (value.Length == 0)
						{
							row[fieldIndex] = DBNull.Value;
						}
						else
						{
							// Needs 17 characters: date in 0-7, hour 8-9, minute 10-11, second
							// 12-13, milliseconds 14-16.
							row[fieldIndex] = new DateTime(
								Convert.ToInt32(value.Substring(0, 4), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(4, 2), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(6, 2), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(8, 2), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(10, 2), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(12, 2), CultureInfo.InvariantCulture),
								Convert.ToInt32(value.Substring(14, 3), CultureInfo.InvariantCulture));
						}
						break;
				}
			}

			dataTable.Rows.Add(row);
		}

		/// <summary>
		/// Adds one column per native field in field order and returns the field types, which
		/// LoadOneRow needs to pick a conversion per cell.
		/// </summary>
		private static MiTab.FieldType[] CreateColumns(IntPtr table, DataTable dataTable)
		{
			int fieldCount = MiTab.mitab_mfal_c_get_field_count(table);
			MiTab.FieldType[] fieldTypes = new MiTab.FieldType[fieldCount];

			for (int fieldIndex = 0; fieldIndex < fieldCount; fieldIndex++)
			{
				fieldTypes[fieldIndex] = MiTab.mitab_mfal_c_get_field_type(table, fieldIndex);
				string fieldName = MiTab.mitab_mfal_c_get_field_name(table, fieldIndex);
				DataColumn column = null;

				switch (fieldTypes[fieldIndex])
				{
					case MiTab.FieldType.TYPE_STRING:
						int stringWidth = MiTab.mitab_mfal_c_get_field_width(table, fieldIndex);
						column = dataTable.Columns.Add(fieldName, typeof(string));
						// The native field width caps string length in the DataTable, so longer
						// values are rejected when a row is added.
						column.MaxLength = stringWidth;
						break;
					case MiTab.FieldType.TYPE_INTEGER:
						column = dataTable.Columns.Add(fieldName, typeof(int));
						break;
					case MiTab.FieldType.TYPE_SMALLINT:
						column = dataTable.Columns.Add(fieldName, typeof(short));
						break;
					case MiTab.FieldType.TYPE_DECIMAL:
						column = dataTable.Columns.Add(fieldName, typeof(decimal));
						int decimalWidth = MiTab.mitab_mfal_c_get_field_width(table, fieldIndex);
						int decimalPrecision = MiTab.mitab_mfal_c_get_field_precision(table, fieldIndex);
						// Decimal precision and width have no place in a DataColumn, so they
						// travel in ExtendedProperties for later consumers.
						column.ExtendedProperties.Add("Precision", decimalPrecision);
						column.ExtendedProperties.Add("Width", decimalWidth);
						break;
					case MiTab.FieldType.TYPE_FLOAT:
						column = dataTable.Columns.Add(fieldName, typeof(float));
						break;
					case MiTab.FieldType.TYPE_DATE:
						column = dataTable.Columns.Add(fieldName, typeof(DateTime));
						// Date, time and datetime fields all become DateTime columns; only the
						// DateOnly, TimeOnly or DateTime flag tells them apart.
						column.ExtendedProperties.Add("DateOnly", true);
						break;
					case MiTab.FieldType.TYPE_LOGICAL:
						column = dataTable.Columns.Add(fieldName, typeof(bool));
						break;
					case MiTab.FieldType.TYPE_TIME:
						column = dataTable.Columns.Add(fieldName, typeof(DateTime));
						column.ExtendedProperties.Add("TimeOnly", true);
						break;
					case MiTab.FieldType.TYPE_DATETIME:
						column = dataTable.Columns.Add(fieldName, typeof(DateTime));
						column.ExtendedProperties.Add("DateTime", true);
						break;
				}
			}

			return fieldTypes;
		}

		#endregion

		#region Creator and Destructor

		public MapInfoNativeTable()
		{
		}

		/// <summary>
		/// The finalizer passes disposing = false, and Dispose(bool) acts only when disposing is
		/// true.
		/// </summary>
		~MapInfoNativeTable()
		{
			Dispose(false);
		}

		#endregion


		#region Properties

		public int PenColor
		{
			get { return this._penColor; }
			set { this._penColor = value; }
		}
		public float PenWidth
		{
			get { return this._penWidth; }
			set { this._penWidth = value; }
		}
		public int PenPattern
		{
			get { return this._penPattern; }
			set { this._penPattern = value; }
		}

		public int SymbolId
		{
			get { return this._nSymbolID; }
			set { this._nSymbolID = value; }
		}
		public float SymbolSize
		{
			get { return this._symbolSize; }
			set { this._symbolSize = value; }
		}
		public int SymbolColor
		{
			get { return this._symbolColor; }
			set { this._symbolColor = value; }
		}

		public int FillForegroundColor
		{
			get { return this._fillForeground; }
			set { this._fillForeground = value; }
		}
		public int FillBackgroundColor
		{
			get { return this._fillBackground; }
			set { this._fillBackground = value; }
		}
		public int FillPattern
		{
			get { return this._fillPattern; }
			set { this._fillPattern = value; }
		}

		public int FontForegroundColor
		{
			get { return this._fontForeColor; }
			set { this._fontForeColor = value; }
		}
		public int FontBackgroundColor
		{
			get { return this._fontBackColor; }
			set { this._fontBackColor = value; }
		}
		public float FontPointSize
		{
			get { return this._fontPointSize; }
			set { this._fontPointSize = value; }
		}
		public string FontFamily
		{
			get { return this._fontFamily; }
			set { this._fontFamily = value; }
		}
		public float FontAngle
		{
			get { return this._fontAngle; }
			set { this._fontAngle = value; }
		}
		/// <summary>
		/// Holds -1 until Open succeeds; Create leaves it unchanged.
		/// </summary>
		public int Count
		{
			get { return this._recCount; }
		}
		/// <summary>
		/// Holds the id last reached by ReadNext; -1 means before the first feature.
		/// </summary>
		public int CurrentRecord
		{
			get { return this._recCurrent; }
		}


		#endregion

		#region Private Members

		/// <summary>
		/// Native table handle; IntPtr.Zero means no table is open. Open, Create and Close all
		/// replace it.
		/// </summary>
		private IntPtr _table = IntPtr.Zero;
		//		
		// Objekteigenschaften:
		//		
		private float _penWidth = 1.0f; // float erlaubt


		//
		// Aktuelle Pen-Einstellungen für AddXXXX:
		// 

		// [Set]Pen: width Breit in Pixel
		private int _penPattern = 2; // line pattern
		/// <summary>
		/// Pen, symbol, fill and font fields only take effect when SetFeatureXY runs for a matching
		/// feature type.
		/// </summary>
		private int _penColor = 0;   // as RGB
		//				
		// Aktuelle Symbol-Einstellungen für AddXXXX:
		//				

		// mitab_set_symbol
		private int _nSymbolID = 32; // [1,...70] The index of the symbol within the current symbol set (-1 = Default)
		/// <summary>
		/// Cast to int when passed to mitab_mfal_c_set_symbol, so 8.5 is written as 8.
		/// </summary>
		private float _symbolSize = 8.0f; // [pt] (nSize=-1: aktuelle symbolgröße im objekt)
		private int _symbolColor = 0; // as RGB [-1 = Default]

		//				
		// Aktuelle Füll-Einstellungen für AddXXXX:
		//
		private int _fillForeground; // FillForegroundColor:	as RGB [-1 = Default]
		/// <summary>
		/// 16777215 is 0xFFFFFF, all three RGB bytes at full value.
		/// </summary>
		private int _fillBackground = 16777215; // FillBackgroundColor:	as RGB [-1 = Default]
		private int _fillPattern = 1; // Flächenmuster

		// Text und Schriftzeichen richten sich nach folgenden Eigenschaften: 
		private string _fontFamily = "Arial";
		private float _fontPointSize = 10.0f;
		private int _fontBackColor = 16777215; // as RGB white
		private float _fontAngle;
		private int _fontForeColor;

		// MITAB:
		private int _recCount = -1; // total number of features in current dataset, or -1 if unknown.
		/// <summary>
		/// Starts at -1 so that the first ReadNext asks next_feature_id for the id after -1, which
		/// is the first feature.
		/// </summary>
		private int _recCurrent = -1;


		/// <summary>
		/// These lists run parallel to the native field order, and SetFeatureAttributes picks each
		/// value's conversion by the same position.
		/// </summary>
		List<MiTab.FieldType> _fieldTypes = new List<MiTab.FieldType>();
		List<string> _fieldNames = new List<string>();
		#endregion
		#region	Methoden

		/// <summary>
		/// Returns false and leaves the counters as they were if the native open fails.
		/// </summary>
		public bool Open(string fileName)
		{
			_table = MiTab.mitab_mfal_c_open(fileName);

			if (_table != IntPtr.Zero)
			{
				// Lese Anzahl der Objekte:
				_recCount = MiTab.mitab_mfal_c_get_feature_count(_table);
				// Setzte auf erstem Object-ID (-1 + 1)
				_recCurrent = -1;

				return true;
			}
			else
			{
				return false;
			}
		}

		public void Close()
		{
			if (_table != IntPtr.Zero)
			{
				MiTab.mitab_mfal_c_close(_table);
				// Zeroing the handle makes Close repeatable: a second Close, or Dispose after
				// Close, skips the native call.
				_table = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Setzt den Zeiger auf die nächste Objekt-ID. Liefert false, wenn kein weiteres
		/// Objekt mehr gefunden wird.
		/// </summary>
		public bool ReadNext()
		{
			// mitab_nextfeatureid liefert alle folgende Objekt-IDs zurück auch wenn
			// mitab_feature_exists falsch liefert. Wenn keine (existierende) Objekt-ID
			// mehr gefunden wird, dann wird den selben Wert liefert.
			int iNewObjId = MiTab.mitab_mfal_c_next_feature_id(_table, _recCurrent);
			// The cursor moves only when the new id is larger than the current one. Getting the
			// same or a smaller id back is taken as the end, and the cursor stays on the last
			// feature.
			bool bMoreObjFound = iNewObjId > _recCurrent;

			if (bMoreObjFound)
			{
				_recCurrent = iNewObjId;
			}

			return bMoreObjFound;
		}

		/// <summary>
		/// Reads the feature at the current id; call ReadNext at least once first, since the cursor
		/// starts at -1.
		/// </summary>
		public MapInfoNativeFeature CurrentFeature()
		{
			IntPtr feature = MiTab.mitab_mfal_c_read_feature(_table, _recCurrent);
			MapInfoNativeFeature miFeature = new MapInfoNativeFeature(feature);

			// The native feature is destroyed before this returns, so MapInfoNativeFeature can use
			// the handle only inside its constructor.
			MiTab.mitab_mfal_c_destroy_feature(feature);

			return miFeature;
		}

		public bool Create(string fileName)
		{
			// Creates with no projection and all bounds zero.
			return Create(fileName, null, 0, 0, 0, 0);
		}

		public bool Create(string fileName, string projection, double minX, double minY, double maxX, double maxY)
		{
			// The native call gets the bounds as maxY, minY, maxX, minX, and "tab" picks the
			// output format.
			this._table = MiTab.mitab_mfal_c_create(fileName, "tab", projection, maxY, minY, maxX, minX);

			if (this._table != IntPtr.Zero)
			{
				return true;
			}

			return false;
		}

		public bool AddField(string fieldName, MiTab.FieldType type)
		{
			return AddField(fieldName, type, 0, 0, false, false);
		}

		public bool AddField(string fieldName, MiTab.FieldType type, int width)
		{
			return AddField(fieldName, type, width, 0, false, false);
		}

		/// <summary>
		/// Fields must be added in the order their values will appear in AddFeature arrays. Only
		/// fields the native call accepts (result &gt;= 0) are recorded, so the lists stay aligned
		/// with the native fields.
		/// </summary>
		public bool AddField(string fieldName, MiTab.FieldType type, int width, int precision, bool indexed, bool unique)
		{
			int iIndex = (indexed == true) ? 1 : 0;
			int iUnique = (unique == true) ? 1 : 0;

			int field = MiTab.mitab_mfal_c_add_field(this._table, fieldName, (int)type, width, precision, iIndex, iUnique);

			if (field >= 0)
			{
				_fieldTypes.Add(type);
				_fieldNames.Add(fieldName);

				return true;
			}
			else
			{
				return false;
			}
		}

		public bool AddFeature(ArrayList fieldValues)
		{
			// NoGeometry with null coordinate arrays makes SetFeatureXY do nothing, so only
			// attributes are written.
			return AddFeature(MiTab.FeatureType.NoGeometry, fieldValues, null, null);
		}

		public bool AddFeature(object[] fieldValues)
		{
			return AddFeature(MiTab.FeatureType.NoGeometry, fieldValues, null, null);
		}

		public bool AddFeature(MiTab.FeatureType type, ArrayList fieldValues, double[] xArray, double[] yArray)
		{
			// An ArrayList is copied to object[]; null stays null, so no attributes are set.
			return AddFeature(type, fieldValues == null ? null : fieldValues.ToArray(), xArray, yArray, null);
		}

		public bool AddFeature(MiTab.FeatureType type, ArrayList fieldValues, double[] xArray, double[] yArray, string text)
		{
			return AddFeature(type, fieldValues == null ? null : fieldValues.ToArray(), xArray, yArray, text);
		}

		public bool AddFeature(MiTab.FeatureType type, object[] fieldValues, double[] xArray, double[] yArray)
		{
			return AddFeature(type, fieldValues, xArray, yArray, null);
		}

		/// <summary>
		/// Creates the native feature, sets geometry and style, then attributes, then writes it.
		/// The feature is destroyed after the write whether or not it succeeded. Returns false if
		/// either creation or writing fails.
		/// </summary>
		public bool AddFeature(MiTab.FeatureType type, object[] fieldValues, double[] xArray, double[] yArray, string text)
		{
			bool retValue = false;
			int featureInt = (int)type;

			// Feature-Objekt erstellen
			IntPtr hNewFeature = MiTab.mitab_mfal_c_create_feature(this._table, featureInt);

			if (hNewFeature != IntPtr.Zero)
			{
				// Feature-XY
				SetFeatureXY(hNewFeature, type, xArray, yArray, text);
				// Feature-Attributes
				SetFeatureAttributes(hNewFeature, fieldValues);

				// The write call signals success with a non-zero pointer.
				if (MiTab.mitab_mfal_c_write_feature(this._table, hNewFeature) != IntPtr.Zero)
				{
					retValue = true;
				}
				else
				{
					retValue = false;
				}

				MiTab.mitab_mfal_c_destroy_feature(hNewFeature);

				return retValue;
			}
			else
			{
				return retValue;
			}
		}

		/// <summary>
		/// Values are matched to fields by position. Values beyond the recorded field list are
		/// still sent, as plain ToString text, to that native index.
		/// </summary>
		private void SetFeatureAttributes(IntPtr hNewFeature, object[] fieldValues)
		{
			// Attributes
			if (fieldValues != null)
			{
				for (int fieldIndex = 0; fieldIndex < fieldValues.Length; fieldIndex++)
				{
					if (fieldIndex < this._fieldTypes.Count)
					{
						try
						{
							MiTab.FieldType fieldType = this._fieldTypes[fieldIndex];

							switch (fieldType)
							{
								case MiTab.FieldType.TYPE_STRING:
								case MiTab.FieldType.TYPE_INTEGER:
								case MiTab.FieldType.TYPE_SMALLINT:
								case MiTab.FieldType.TYPE_DECIMAL:
								case MiTab.FieldType.TYPE_FLOAT:
								case MiTab.FieldType.TYPE_LOGICAL:
									// These types are sent as invariant-culture text; a bool is
									// written as "True" or "False", and a null value as an empty
									// string.
									MiTab.mitab_mfal_c_set_field(hNewFeature, fieldIndex, Convert.ToString(fieldValues[fieldIndex], CultureInfo.InvariantCulture));
									break;
								case MiTab.FieldType.TYPE_DATE:
									DateTime dt = Convert.ToDateTime(fieldValues[fieldIndex], CultureInfo.InvariantCulture);
									// Writes yyyyMMdd, the same layout LoadOneRow parses when
									// reading.
									string dtStr = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}", dt.Year, dt.Month, dt.Day);
									MiTab.mitab_mfal_c_set_field(hNewFeature, fieldIndex, dtStr);
									break;
								case MiTab.FieldType.TYPE_TIME:
									DateTime tm = Convert.ToDateTime(fieldValues[fieldIndex], CultureInfo.InvariantCulture);
									// Writes HHmmssfff: 09:05:03.007 becomes "090503007".
									string tmStr = string.Format(CultureInfo.InvariantCulture, "{0:00}{1:00}{2:00}{3:000}", tm.Hour, tm.Minute, tm.Second, tm.Millisecond);
									MiTab.mitab_mfal_c_set_field(hNewFeature, fieldIndex, tmStr);
									break;
								case MiTab.FieldType.TYPE_DATETIME:
									DateTime dtm = Convert.ToDateTime(fieldValues[fieldIndex], CultureInfo.InvariantCulture);
									string dtmStr = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}", dtm.Year, dtm.Month, dtm.Day, dtm.Hour, dtm.Minute, dtm.Second, dtm.Millisecond);
									MiTab.mitab_mfal_c_set_field(hNewFeature, fieldIndex, dtmStr);
									break;
								default:
									// just to be safe
									MiTab.mitab_mfal_c_set_field(hNewFeature, fieldIndex, fieldValues[fieldIndex].ToString());
									break;
							}
						}
						catch
						{
							// If the value cannot be converted, for example a DateTime field given
							// non-date text, the raw text is written instead of failing the whole
							// feature.
							MiTab.mitab_mfal_c_set_field(hNewFeature, fieldIndex, Convert.ToString(fieldValues[fieldIndex], CultureInfo.InvariantCulture));
						}
					}
					else
					{
						// Calls ToString on the value itself, so a null value here throws
						// NullReferenceException, which this method does not catch.
						MiTab.mitab_mfal_c_set_field(hNewFeature, fieldIndex, fieldValues[fieldIndex].ToString());
					}
				}
			}
		}

		/// <summary>
		/// Sets nothing unless both coordinate arrays are given. The point count comes from xArray
		/// alone, so yArray must be at least as long.
		/// </summary>
		private void SetFeatureXY(IntPtr hNewFeature, MiTab.FeatureType type, double[] xArray, double[] yArray, string text)
		{
			// Set values:
			if (xArray != null && yArray != null)
			{
				int iNumPoints = xArray.Length;

				switch (type)
				{
					case MiTab.FeatureType.Point:
						// Current settings are copied onto the feature at write time; later
						// property changes do not affect features already written.
						MiTab.mitab_mfal_c_set_symbol(hNewFeature, _nSymbolID, (int)_symbolSize, _symbolColor);
						break;

					case MiTab.FeatureType.Font:
					case MiTab.FeatureType.FontRotateToLine:
						MiTab.mitab_mfal_c_set_font(hNewFeature, _fontFamily);
						MiTab.mitab_mfal_c_set_symbol(hNewFeature, _nSymbolID, (int)_symbolSize, _symbolColor);
						break;

					case MiTab.FeatureType.Line:
						// Pen width is cast to int, so a width of 1.5 is written as 1.
						MiTab.mitab_mfal_c_set_pen(hNewFeature, (int)_penWidth, _penPattern, _penColor);
						break;

					case MiTab.FeatureType.Rectangle:
					case MiTab.FeatureType.Ellipse:
						MiTab.mitab_mfal_c_set_pen(hNewFeature, (int)_penWidth, _penPattern, _penColor);
						MiTab.mitab_mfal_c_set_brush(hNewFeature, _fillForeground, _fillBackground, _fillPattern, 0);
						break;

					case MiTab.FeatureType.Text:
						if (text != null)
						{
							double angle = _fontAngle;

							// Text size comes from the first two points, so at least two are
							// required. From (0,0) and (30,5) the height is 5 and the width 30.
							double dHeight = Math.Abs(yArray[1] - yArray[0]);
							double dWidth = Math.Abs(xArray[1] - xArray[0]);
							// In einzelnen Fällen ist die obige Annahme nicht in Ordnung, weil die x,y-werte
							// schon in der selben Stelle sind, da wird dann keine Breite und Höhe ermittelt:

							if (dHeight < 0.00001 && dWidth < 0.00001)
							{
								// When both points coincide, the font point size is used as the
								// height.
								dHeight = this._fontPointSize;
							}

							if (dWidth < dHeight)
							{
								// A width smaller than the height is replaced by an estimate of
								// half the height per character: height 10 and "ABCD" give width
								// 20.
								dWidth = text.Length * (dHeight / 2.0);
							}

							MiTab.mitab_mfal_c_set_font(hNewFeature, _fontFamily);
							MiTab.mitab_mfal_c_set_text(hNewFeature, text);
							MiTab.mitab_mfal_c_set_text_display(hNewFeature, angle, dHeight, dWidth, 
																	_fontForeColor,
																	_fontBackColor,
																	0, // mb_justification,
																	0, // mb_spacing,
																	0); // mb_line				
						}
						break;
				}

				// Points are set even for Text without a string, in which case no font or text is
				// applied.
				MiTab.mitab_mfal_c_set_points(hNewFeature, 0, iNumPoints, xArray, yArray);
			}

		}

		/// <summary>
		/// Feature type and geometry come from the MIObject via MiTab2. This path does not call
		/// SetFeatureXY, so the instance's style properties are not applied here.
		/// </summary>
		public bool AddFeature(object[] fieldValues, MIObject mapInfoObject)
		{
			IntPtr hNewFeature = IntPtr.Zero;
			bool bSuccess = false;

			// Create new feature in table

			hNewFeature = MiTab.mitab_mfal_c_create_feature(_table, (int)MiTab2.ObjectToMiTabFeatureType(mapInfoObject));

			if (hNewFeature != IntPtr.Zero)
			{
				// Set feature values:

				MiTab2.CopyFeature(mapInfoObject, hNewFeature);

				if (fieldValues != null)
				{
					SetFeatureAttributes(hNewFeature, fieldValues);
				}

				// Write feature object

				if (MiTab.mitab_mfal_c_write_feature(_table, hNewFeature) != IntPtr.Zero)
				{
					bSuccess = true;
				}
				else
				{
					bSuccess = false;
				}

				MiTab.mitab_mfal_c_destroy_feature(hNewFeature);
				return bSuccess;
			}
			else
			{
				return bSuccess;
			}
		}

		#endregion

		#region Dispose

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the disposing path closes the table; Close is safe to reach more than once because
		/// it zeroes the handle.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Close();
			}
		}

		#endregion

	  
	}
}
