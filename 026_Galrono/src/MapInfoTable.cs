using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Drawing;
using System.Globalization;

namespace Galrono
{
	/// <summary>
	/// This class is used to read and write MapInfo .TAB files (based loosely
	/// upon <c>LiDatasource</c>). When this class is instantiated, a .NET
	/// <c>DataTable</c> is created to store attribute data, and it is optionally
	/// filled with the data from a .TAB file. The geometry and field values
	/// can be modified in memory, and the file can then be written back to disk
	/// if desired. This class also keeps track of how it is drawn on a MapInfo
	/// map field (colors, fonts, patterns, etc) when it is being written to disk.
	/// </summary>
	public class MapInfoTable
	{
		/// <summary>
		/// Year used for values read from time only fields.
		/// </summary>
		public const int TIME_ONLY_YEAR = 1901;

		#region Constructor
		/// <summary>
		/// Creates a <c>MapInfoTable</c> object with no file opened.
		/// </summary>
		unsafe public MapInfoTable()
		{
			_table = IntPtr.Zero;
			_recCount = -1;
			_recCurrent = -1;
			_fieldTypes = new List<MiTab.FieldType>();
			_fieldNames = new List<string>();
		}
		#endregion

		#region Private fields

		/// <summary>
		/// _table is the native handle from open or create. It is IntPtr.Zero until Open or Create
		/// succeeds.
		/// </summary>
		private IntPtr _table;
		private int _recCount, _recCurrent;
		private List<MiTab.FieldType> _fieldTypes;
		private List<string> _fieldNames;
		/// <summary>
		/// When true, the field list is fixed and AddField returns false.
		/// </summary>
		private bool bFieldsCommitted;

		#endregion

		#region Properties

		/// <summary>
		/// Pen color
		/// </summary>
		public Color PenColor
		{
			get { return _penColor; }
			set { _penColor = value; }
		}

		/// <summary>
		/// Pen width
		/// </summary>
		public float PenWidth
		{
			get { return _penWidth; }
			set { _penWidth = value; }
		}

		/// <summary>
		/// Pen type
		/// </summary>
		public int PenPattern
		{
			get { return _penPattern; }
			set { _penPattern = value; }
		}

		/// <summary>
		/// Symbol id to use for point(s)
		/// </summary>
		public int SymbolID
		{
			get { return _nSymbolID; }
			set { _nSymbolID = value; }
		}

		/// <summary>
		/// Point width
		/// </summary>
		public float SymbolSize
		{
			get { return _symbolSize; }
			set { _symbolSize = value; }
		}

		/// <summary>
		/// Symbol/Marker color
		/// </summary>
		public Color SymbolColor
		{
			get { return _symbolColor; }
			set { _symbolColor = value; }
		}

		/// <summary>
		/// Foreground color of the fill
		/// </summary>
		public Color FillForegroundColor
		{
			get { return _fillForeground; }
			set { _fillForeground = value; }
		}

		/// <summary>
		/// Background color of the fill
		/// </summary>
		public Color FillBackgroundColor
		{
			get { return _fillBackground; }
			set { _fillBackground = value; }
		}

		/// <summary>
		/// Pattern of the fill
		/// </summary>
		public int FillPattern
		{
			get { return _fillPattern; }
			set { _fillPattern = value; }
		}

		/// <summary>
		/// Font foreground color
		/// </summary>
		public Color FontForegroundColor
		{
			get { return _fontForeColor; }
			set { _fontForeColor = value; }
		}

		/// <summary>
		/// Font background color
		/// </summary>
		public Color FontBackgroundColor
		{
			get { return _fontBackColor; }
			set { _fontBackColor = value; }
		}

		/// <summary>
		/// Font size to use for text features
		/// </summary>
		public float FontPointSize
		{
			get { return _fontPointSize; }
			set { _fontPointSize = value; }
		}

		/// <summary>
		/// Font family to use for text features
		/// </summary>
		public string FontFamily
		{
			get { return _fontFamily; }
			set { _fontFamily = value; }
		}

		/// <summary>
		/// Text angle
		/// </summary>
		public float FontAngle
		{
			get { return _fontAngle; }
			set { _fontAngle = value; }
		}

		/// <summary>
		/// Number of features in the opened file
		/// </summary>
		public int Count
		{
			get { return _recCount; }
		}

		/// <summary>
		/// Feature id of the current record
		/// </summary>
		public int CurrentRec
		{
			get { return _recCurrent; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Read the MapInfo .TAB file specified (options, i.e search only set true)
		/// </summary>
		/// <param name="filename">MapInfo .TAB file to read</param>
		/// <param name="progressCallback">Progress interface for progress bar updates (this can be null)</param>
		/// <returns>A .NET DataTable with all requested data</returns>
		public static DataTable ReadAll(string filename, IProgressCallback progressCallback = null)
		{
			return ReadAll(filename, null, null, progressCallback);
		}

		/// <summary>
		/// Read the MapInfo .TAB file specified (options, i.e search only set true), complete
		/// a search based on column and value.
		/// </summary>
		/// <param name="filename">MapInfo .TAB file to read</param>
		/// <param name="compareField">Column name to find value in</param>
		/// <param name="compareValue">Value to use to filter the result</param>
		/// <param name="progressCallback">Progress interface for progress bar updates (this can be null)</param>
		/// <returns>A .NET DataTable with all requested data</returns>
		public static DataTable ReadAll(string filename, string compareField, object compareValue, IProgressCallback progressCallback = null)
		{
			IntPtr m = MiTab.mitab_mfal_c_open(filename);

			// A file that cannot be opened gives null rather than an empty table.
			if (m == IntPtr.Zero) return null;

			DataTable dt = new DataTable(Path.GetFileNameWithoutExtension(filename));
			DataColumn col;

			int fldCount = MiTab.mitab_mfal_c_get_field_count(m);
			int recCount = MiTab.mitab_mfal_c_get_feature_count(m);

			string name;
			int printProgressEvery=1;
			int charWidth = 0;

			MiTab.FieldType[] fTypes = new MiTab.FieldType[fldCount];

			bool search = compareField != null && compareValue != null;
			int compareIndex = -1;
			string compareString = null;

			if (progressCallback != null)
			{
				progressCallback.Begin(0, recCount);
				progressCallback.SetText(string.Format("Loading {0}", filename));

				// Progress is reported about once per percent. With 250 records the step is 250 /
				// 100 = 2; below 100 records the division gives 0, so every record is reported.
				printProgressEvery = recCount / 100;

				if (printProgressEvery == 0)
				{
					printProgressEvery = 1;
				}
			}

			// Loading is wrapped in Begin/EndLoadData so that notifications and constraints are
			// held off while rows are added.
			dt.BeginLoadData();

			int i;
			
			for(i=0; i<fldCount; i++)
			{
				fTypes[i] = MiTab.mitab_mfal_c_get_field_type(m, i);
				name = MiTab.mitab_mfal_c_get_field_name(m, i);

				// The column name is matched without regard to case. If no column matches,
				// compareIndex stays -1 and every row that is not deleted is kept.
				if (search && string.Compare(compareField, name, true) == 0)
				{
					compareIndex = i;
					compareString = compareValue.ToString();
				}

				switch (fTypes[i])
				{
					case MiTab.FieldType.TABFT_Char:
						charWidth = MiTab.mitab_mfal_c_get_field_width(m, i);
						col = dt.Columns.Add(name, typeof(string));
						col.MaxLength = charWidth;
						break;
					case MiTab.FieldType.TABFT_Integer:
						col = dt.Columns.Add(name, typeof(int));
						break;
					case MiTab.FieldType.TABFT_SmallInt:
						col = dt.Columns.Add(name, typeof(short));
						break;
					case MiTab.FieldType.TABFT_Decimal:
						col = dt.Columns.Add(name, typeof(decimal));
						int nWidth = MiTab.mitab_mfal_c_get_field_width(m, i);
						int nPrecision = MiTab.mitab_mfal_c_get_field_precision(m, i);
						col.ExtendedProperties.Add("Precision", nPrecision);
						col.ExtendedProperties.Add("Width", nWidth);
						break;
					case MiTab.FieldType.TABFT_Float:
						col = dt.Columns.Add(name, typeof(double));
						break;
					case MiTab.FieldType.TABFT_Date:
						col = dt.Columns.Add(name, typeof(DateTime));
						break;
					case MiTab.FieldType.TABFT_Logical: // boolean..
						col = dt.Columns.Add(name, typeof(bool));
						break;
					case MiTab.FieldType.TABFT_Time: // time only..
						col = dt.Columns.Add(name, typeof(DateTime));
						break;
					case MiTab.FieldType.TABFT_DateTime: // date time..
						col = dt.Columns.Add(name, typeof(DateTime));
						break;
					// Unknown field types get no column, which shifts the column positions
					// relative to the field indexes used when filling rows.
					default:
						break;
				}
			}
			
			if (recCount > 0)
			{
				IntPtr readFeat = IntPtr.Zero;
				int featID = 0, currFeatID = -1, currRecord = 0;
				bool addFeature = true;

                // Only continue while feature ids keep increasing.
                featID = MiTab.mitab_mfal_c_next_feature_id(m, -1);
                while (featID >= 0 && featID > currFeatID)
				{
					if (progressCallback != null && currRecord % printProgressEvery == 0)
					{
						if (progressCallback.IsAborting) break;
						progressCallback.StepTo(currRecord);
					}

					readFeat = MiTab.mitab_mfal_c_read_feature(m, featID);

					if (!MiTab.mitab_mfal_c_get_deleted(readFeat))
					{
						if (search && compareIndex != -1)
						{
							// The match compares the native string form of the field with
							// compareValue.ToString(), exactly and with case, so numbers must be
							// formatted the same way on both sides.
							if (MiTab.mitab_mfal_c_get_field_as_string(readFeat, compareIndex) == compareString)
							{
								addFeature = true;
							}
							else
							{
								addFeature = false;
							}
						}

						if (addFeature)
						{
							DataRow dr = dt.NewRow();

							for (i = 0; i < fldCount; i++)
							{
								switch (fTypes[i])
								{
									case MiTab.FieldType.TABFT_Char:
										dr[i] = MiTab.mitab_mfal_c_get_field_as_string(readFeat, i);
										break;
									case MiTab.FieldType.TABFT_Integer:
										// Integers are read through a double and cast, so any
										// fraction is cut off toward zero.
										dr[i] = (int)MiTab.mitab_mfal_c_get_field_as_double(readFeat, i);
										break;
									case MiTab.FieldType.TABFT_SmallInt:
										dr[i] = (short)MiTab.mitab_mfal_c_get_field_as_double(readFeat, i);
										break;
									case MiTab.FieldType.TABFT_Decimal:
										dr[i] = (decimal)MiTab.mitab_mfal_c_get_field_as_double(readFeat, i);
										break;
									case MiTab.FieldType.TABFT_Float:
										dr[i] = MiTab.mitab_mfal_c_get_field_as_double(readFeat, i);
										break;
									case MiTab.FieldType.TABFT_Date:
										string tempString = MiTab.mitab_mfal_c_get_field_as_string(readFeat, i);

										// An empty date gives DBNull. Otherwise the first eight
										// characters are read as YYYYMMDD, and a shorter value
										// throws.
										if (tempString.Length == 0)
										{
											dr[i] = DBNull.Value;
										}
										else
										{
											// Specifications for tab file reader say format should be: YYYYMMDD
											dr[i] = new DateTime(Convert.ToInt32(tempString.Substring(0, 4)),
																 Convert.ToInt32(tempString.Substring(4, 2)),
																 Convert.ToInt32(tempString.Substring(6, 2)));
										}
										break;
									case MiTab.FieldType.TABFT_Logical:
										string tempBool = MiTab.mitab_mfal_c_get_field_as_string(readFeat, i);

										// Only "T" becomes true; any other value, including an
										// empty one, becomes false. The DataTable turns the text
										// into the bool column's type.
										if (tempBool == "T")
										{
											tempBool = "true";
										}
										else
										{
											tempBool = "false";
										}

										dr[i] = tempBool;
										break;
									case MiTab.FieldType.TABFT_Time:
										// Another edge case... Time only!
										// Format should be as follows: HHMMSSsss
										string strTime = MiTab.mitab_mfal_c_get_field_as_string(readFeat, i);

										// The time is placed on 1 January of TIME_ONLY_YEAR. For
										// example, "134507250" becomes 13:45:07.250.
										if (strTime.Length == 0)
										{
											dr[i] = DBNull.Value;
										}
										else
										{
											dr[i] = new DateTime(TIME_ONLY_YEAR,
																1,
																1,
																Convert.ToInt32(strTime.Substring(0, 2)),
																Convert.ToInt32(strTime.Substring(2, 2)),
																Convert.ToInt32(strTime.Substring(4, 2)),
																Convert.ToInt32(strTime.Substring(6, 3)));

										}
										break;
									case MiTab.FieldType.TABFT_DateTime:
										// Format should be as follows: YYYYMMDDHHMMSSsss
										string tempDateTime = MiTab.mitab_mfal_c_get_field_as_string(readFeat, i);

										// Seventeen characters are needed: YYYYMMDDHHMMSS followed
										// by three digits of milliseconds.
										if (tempDateTime.Length == 0)
										{
											dr[i] = DBNull.Value;
										}
										else
										{
											dr[i] = new DateTime(Convert.ToInt32(tempDateTime.Substring(0, 4)),
																 Convert.ToInt32(tempDateTime.Substring(4, 2)),
																 Convert.ToInt32(tempDateTime.Substring(6, 2)),
																 Convert.ToInt32(tempDateTime.Substring(8, 2)),
																 Convert.ToInt32(tempDateTime.Substring(10, 2)),
																 Convert.ToInt32(tempDateTime.Substring(12, 2)),
																 Convert.ToInt32(tempDateTime.Substring(14, 3)));
										}
										break;
									default:
										break;
								}
							}

							dt.Rows.Add(dr);
						}
					}

					MiTab.mitab_mfal_c_destroy_feature(readFeat);

					currFeatID = featID;
					currRecord++;

					featID = MiTab.mitab_mfal_c_next_feature_id(m, featID);
				}
			}

			dt.EndLoadData();

			// The native handle is closed only on this path. A return or exception before this
			// point leaves it open.
			MiTab.mitab_mfal_c_close(m);

			return dt;
		}

		/// <summary>
		/// Open the MapInfo .TAB file specified (this is to write data to the file)
		/// </summary>
		/// <param name="strFilename">MapInfo .TAB file to write data to</param>
		/// <returns>true if opened properly on local machine, otherwise, false</returns>
		public bool Open(string strFilename)
		{
			// An opened table counts as having its fields committed, so AddField on an existing
			// file always returns false.
			this.bFieldsCommitted = true;

			_table = MiTab.mitab_mfal_c_open(strFilename);

			if (_table != IntPtr.Zero)
			{
				_recCount = MiTab.mitab_mfal_c_get_feature_count(_table);
				_recCurrent = -1;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Attempt to read next feature from .TAB file
		/// </summary>
		/// <returns>true if next feature being placed in memory is valid (there is a next feature to read)</returns>
		public bool ReadNext()
		{
			// Reading starts from -1 and moves only forward. When the next id is not greater than
			// the current id, reading stops and the position stays where it was.
			int nextID = MiTab.mitab_mfal_c_next_feature_id(_table, _recCurrent);
			bool valid = nextID > _recCurrent ? true : false;

			if (valid) _recCurrent = nextID;

			return valid;
		}

		/// <summary>
		/// Get current feature from file
		/// </summary>
		/// <returns><c>MapInfoTableFeature</c> object that represents current feature</returns>
		public MapInfoTableFeature CurrentFeature()
		{
			MapInfoTableFeature mif = null;
			IntPtr read_feat = IntPtr.Zero;

			// Deleted features give null. The native feature is destroyed right after the wrapper
			// is built, so the wrapper cannot keep using that handle.
			read_feat = MiTab.mitab_mfal_c_read_feature(_table, _recCurrent);

			if (!MiTab.mitab_mfal_c_get_deleted(read_feat))
			{
				mif = new MapInfoTableFeature(read_feat);
			}

			MiTab.mitab_mfal_c_destroy_feature(read_feat);

			return mif;
		}

		/// <summary>
		/// Creates a named .TAB file
		/// </summary>
		/// <returns>true if created properly on local machine, otherwise, false</returns>
		public bool Create(string strFilename)
		{
			return Create(strFilename, null, 0, 0, 0, 0);
		}

		/// <summary>
		/// Creates a named .TAB file with the given projection and bounds
		/// </summary>
		/// <returns>true if created properly on local machine, otherwise, false</returns>
		public bool Create(string strFilename, string strProjection, double minX, double minY, double maxX, double maxY)
		{
			// A new table starts with uncommitted fields, so AddField is accepted until the first
			// feature is written or the table is closed.
			this.bFieldsCommitted = false;

			// The native call takes the bounds as maxY, minY, maxX, minX, which is the reverse of
			// this method's parameter order. Keep this mapping if the signature changes.
			_table = MiTab.mitab_mfal_c_create(strFilename, "tab", strProjection, maxY, minY, maxX, minX);

			if (_table != IntPtr.Zero)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Adds a field to the named .TAB file
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddField(string strFieldName, Type type)
		{
			return AddField(strFieldName, type, 0, 0, false, false);
		}

		/// <summary>
		/// Adds a field to the named .TAB file
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddField(string strFieldName, Type type, int nWidth)
		{
			return AddField(strFieldName, type, nWidth, 0, false, false);
		}

		/// <summary>
		/// Adds a field to the named .TAB file
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddField(string strFieldName, Type type, int nWidth, int nPrecision, bool indexed, bool unique)
		{
			if (this.bFieldsCommitted)
			{
				return false;
			}

			// The .NET type is mapped to a MITAB field type through a one-element array.
			int fieldType = MiTab.SystemTypeToMiTabType(new Type[] { type })[0];

			int nIndexed = (indexed) ? 1 : 0;
			int nUnique = (unique) ? 1 : 0;

			int result = MiTab.mitab_mfal_c_add_field(_table, strFieldName, fieldType, nWidth, nPrecision, nIndexed, nUnique);

			// A field is recorded locally only when the native add succeeds, so _fieldTypes keeps
			// the same order as the file's fields.
			if (result >= 0)
			{
				_fieldTypes.Add((MiTab.FieldType)fieldType);
				_fieldNames.Add(strFieldName);

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Adds a field to the named .TAB file
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddField(string strFieldName, MiTab.FieldType type, int nWidth, int nPrecision, bool indexed, bool unique)
		{
			if (this.bFieldsCommitted)
			{
				return false;
			}

			int nIndexed = (indexed) ? 1 : 0;
			int nUnique = (unique) ? 1 : 0;

			int result = MiTab.mitab_mfal_c_add_field(_table, strFieldName, (int)type, nWidth, nPrecision, nIndexed, nUnique);

			if (result >= 0)
			{
				_fieldTypes.Add(type);
				_fieldNames.Add(strFieldName);

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Adds a generic feature to the named .TAB file
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddFeature(ArrayList fieldValues)
		{
			return AddFeature(MiTab.FeatureType.TABFC_NoGeom, fieldValues, null, null);
		}

		/// <summary>
		/// Adds a generic feature to the named .TAB file
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddFeature(object[] fieldValues)
		{
			return AddFeature(MiTab.FeatureType.TABFC_NoGeom, fieldValues, null, null);
		}

		/// <summary>
		/// Adds a point, line, or region to the named .TAB file 
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddFeature(MiTab.FeatureType type, ArrayList fieldValues, double[] dXArray, double[] dYArray)
		{
			return AddFeature(type, (fieldValues != null) ? fieldValues.ToArray() : null, dXArray, dYArray, null);
		}

		/// <summary>
		/// Adds a point, line, or region to the named .TAB file 
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddFeature(MiTab.FeatureType type, ArrayList fieldValues, double[] dXArray, double[] dYArray, string strText)
		{
			return AddFeature(type, (fieldValues != null) ? fieldValues.ToArray() : null, dXArray, dYArray, strText);
		}

		/// <summary>
		/// Adds a point, line, or region to the named .TAB file 
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddFeature(MiTab.FeatureType type, object[] fieldValues, double[] dXArray, double[] dYArray)
		{
			return AddFeature(type, fieldValues, dXArray, dYArray, null);
		}

		/// <summary>
		/// Adds a point, line, or region (with object of type <c>string</c>) to the named .TAB file 
		/// </summary>
		/// <returns>true if added properly on local machine, otherwise, false</returns>
		public bool AddFeature(MiTab.FeatureType type, object[] fieldValues, double[] dXArray, double[] dYArray, string strText)
		{
			// The first feature written commits the field list. Any AddField call after that
			// returns false, so every field must be added before the first feature.
			if (this.bFieldsCommitted == false)
			{
				this.bFieldsCommitted = MiTab.mitab_mfal_c_commit_fields(_table);

				if (this.bFieldsCommitted == false)
				{
					return false;
				}
			}

			IntPtr feat = IntPtr.Zero;
			int i = 0;
			bool valid = false;

			feat = MiTab.mitab_mfal_c_create_feature(_table, (int)type);

			if (feat != IntPtr.Zero)
			{
				int nCount = 0;

				if ((dXArray != null) && (dYArray != null))
				{
					nCount = dXArray.Length;

					switch (type)
					{
						case MiTab.FeatureType.TABFC_Point:
							{
								// The symbol size is cut to an int, so a size of 8.7 becomes 8.
								MiTab.mitab_mfal_c_set_symbol(feat, _nSymbolID, (int)_symbolSize, MIConnection.ColorToRGB(_symbolColor));
							} break;

						case MiTab.FeatureType.TABFC_FontPoint:
							{
								MiTab.mitab_mfal_c_set_font(feat, _fontFamily);
								MiTab.mitab_mfal_c_set_symbol(feat, _nSymbolID, (int)_symbolSize, MIConnection.ColorToRGB(_symbolColor));
							} break;

						case MiTab.FeatureType.TABFC_MultiPoint:
							{
							} break;

						case MiTab.FeatureType.TABFC_Text:
							{
								if (strText != null)
								{
									double dAngle = _fontAngle;

									//
									// Try to make text fit in polygon, if features height and width are close to zero..
									//

									double dHeight = Math.Abs(dYArray[1] - dYArray[0]);
									double dWidth = Math.Abs(dXArray[1] - dXArray[0]);
									bool bSet = false;

									// Set min text height to font size..
									if ((dHeight < 0.00001) && (dWidth < 0.00001))
									{
										dHeight = _fontPointSize;
										bSet = true;
									}

									// If width is less than its height... just scale out a bit..
									if (dWidth < dHeight)
									{
										dWidth = strText.Length * (dHeight / 2);
									}

									// A rebuilt box is written back into the caller's arrays, so
									// the same arrays hold the enlarged corner once this returns.
									if (bSet)
									{
										dXArray[1] = dXArray[0] + dWidth;
										dYArray[1] = dYArray[0] + dHeight;
									}

									MiTab.mitab_mfal_c_set_font(feat, _fontFamily);
									MiTab.mitab_mfal_c_set_text(feat, strText);
									MiTab.mitab_mfal_c_set_text_display(feat, dAngle, dHeight, dWidth, MIConnection.ColorToRGB(_fontForeColor), MIConnection.ColorToRGB(_fontBackColor), 0, 0, 0);
								}
							} break;

						case MiTab.FeatureType.TABFC_Polyline:
							{
								// The pen width is cut to an int before it is passed.
								MiTab.mitab_mfal_c_set_pen(feat, (int)_penWidth, _penPattern, MIConnection.ColorToRGB(_penColor));
							} break;

						case MiTab.FeatureType.TABFC_Region:
						case MiTab.FeatureType.TABFC_Ellipse:
							{
								MiTab.mitab_mfal_c_set_pen(feat, (int)_penWidth, _penPattern, MIConnection.ColorToRGB(_penColor));

								// Allow a check, if interior is transparent.. if only foreground has been set..
								if (MIConnection.ColorToRGB(_fillBackground) == -1)
								{
									MiTab.mitab_mfal_c_set_brush(feat, MIConnection.ColorToRGB(_fillForeground), MIConnection.ColorToRGB(_fillBackground), _fillPattern, 1);
								}
								else
								{
									MiTab.mitab_mfal_c_set_brush(feat, MIConnection.ColorToRGB(_fillForeground), MIConnection.ColorToRGB(_fillBackground), _fillPattern, 0);
								}
							} break;

						default:
							{
							} break;
					}

					// set features geometry, NO holes in shape at this time..
					MiTab.mitab_mfal_c_set_points(feat, i, nCount, dXArray, dYArray);
				}

				if (fieldValues != null)
				{
					for (i = 0; i < fieldValues.Length; i++)
					{
						if (i < _fieldTypes.Count)
						{
							try
							{
								switch (_fieldTypes[i])
								{
									case MiTab.FieldType.TABFT_Char:
									case MiTab.FieldType.TABFT_Integer:
									case MiTab.FieldType.TABFT_SmallInt:
									case MiTab.FieldType.TABFT_Logical:
										{
											MiTab.mitab_mfal_c_set_field(feat, i, fieldValues[i].ToString());
										} break;

									case MiTab.FieldType.TABFT_Decimal:
										{
											// Decimal values are formatted with the invariant
											// culture, like the float values below.
											MiTab.mitab_mfal_c_set_field(feat, i, ((decimal)fieldValues[i]).ToString(CultureInfo.InvariantCulture));
										} break;

									case MiTab.FieldType.TABFT_Float:
										{
											try
											{
												if (fieldValues[i] is double)
												{
													MiTab.mitab_mfal_c_set_field(feat, i, ((double)fieldValues[i]).ToString(CultureInfo.InvariantCulture));
												}
												else if (fieldValues[i] is float)
												{
													MiTab.mitab_mfal_c_set_field(feat, i, ((float)fieldValues[i]).ToString(CultureInfo.InvariantCulture));
												}
												else if (fieldValues[i] is string)
												{
													// Assume string is already using the correct format - this would happen when dealing with decimal type columns..
													MiTab.mitab_mfal_c_set_field(feat, i, (string)fieldValues[i]);
												}
												else
												{
													MiTab.mitab_mfal_c_set_field(feat, i, ((double)fieldValues[i]).ToString(CultureInfo.InvariantCulture));
												}
											}
											catch
											{
												MiTab.mitab_mfal_c_set_field(feat, i, ((float)fieldValues[i]).ToString(CultureInfo.InvariantCulture));
											}
										} break;

									case MiTab.FieldType.TABFT_Date:
										{
											// Format should be: YYYYMMDD
											DateTime dt = Convert.ToDateTime(fieldValues[i]);

											// The date is written as YYYYMMDD, the same layout
											// ReadAll parses.
											string strDate = String.Format("{0:0000}{1:00}{2:00}", dt.Year, dt.Month, dt.Day);

											MiTab.mitab_mfal_c_set_field(feat, i, strDate);
										} break;

									case MiTab.FieldType.TABFT_Time:
										{
											// Format should be as follows: HHMMSSsss
											DateTime dt = Convert.ToDateTime(fieldValues[i]);

											// Milliseconds are written as three digits, so 7 ms
											// becomes "007" and fits the HHMMSSsss layout.
											string strTime = String.Format("{0:00}{1:00}{2:00}{3:000}", dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
											MiTab.mitab_mfal_c_set_field(feat, i, strTime);
										} break;

									case MiTab.FieldType.TABFT_DateTime:
										{
											// Format should be as follows: YYYYMMDDHHMMSSsss
											DateTime dt = Convert.ToDateTime(fieldValues[i]);

											string strDateTime = String.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
											MiTab.mitab_mfal_c_set_field(feat, i, strDateTime);
										} break;

									default:
										{
											MiTab.mitab_mfal_c_set_field(feat, i, fieldValues[i].ToString());
										} break;
								}
							}
							catch
							{
								MiTab.mitab_mfal_c_set_field(feat, i, fieldValues[i].ToString());
							}
						}
						else
						{
							MiTab.mitab_mfal_c_set_field(feat, i, fieldValues[i].ToString());
						}
					}
				}

				// A nonzero return is treated as a successful write. Either way the feature handle
				// is destroyed before returning.
				IntPtr strFailure = MiTab.mitab_mfal_c_write_feature(_table, feat);

				if (strFailure != (IntPtr)0)
				{
					valid = true;
				}
				else
				{
					valid = false;
				}

				MiTab.mitab_mfal_c_destroy_feature(feat);
				return valid;
			}

			return valid;
		}

		/// <summary>
		/// Add's feature from MapInfo object specified to file, clone off attributes also specified
		/// </summary>
		/// <param name="fieldValues">Attributes for the specified feature</param>
		/// <param name="strMapInfoObject">Name of MapInfo object to export to .TAB file</param>
		/// <param name="mapInfo">MIAdmin instance, primary connection to MapInfo</param>
		/// <returns>true if the feature was added successfully, false if not</returns>
		public bool AddFeature(object[] fieldValues, string strMapInfoObject, MIConnection mapInfo)
		{
			IntPtr feat = IntPtr.Zero;
			int i = 0;
			bool valid = false;

			// Fields are committed on the first write, just as in the other AddFeature, so
			// AddField calls after this point return false.
			if (this.bFieldsCommitted == false)
			{
				this.bFieldsCommitted = MiTab.mitab_mfal_c_commit_fields(_table);
			}

			if (this.bFieldsCommitted == false)
			{
				return false;
			}

			// The feature type is taken from the live object, so the new feature matches whatever
			// kind of object the running session holds.
			feat = MiTab.mitab_mfal_c_create_feature(_table, (int)MiTab.ObjectTypeToMiTabFeatureType(new ObjectType[] { mapInfo.GetObjectType(strMapInfoObject) })[0]);

			if (feat != IntPtr.Zero)
			{
				MiTab.CopyFeature(mapInfo, strMapInfoObject, feat);

				// Only the caller's attribute values are written here, each as plain text through
				// ToString in the given order; the geometry and style come from the named MapInfo
				// object.
				if (fieldValues != null)
				{
					for (i = 0; i < fieldValues.Length; i++)
					{
						MiTab.mitab_mfal_c_set_field(feat, i, fieldValues[i].ToString());
					}
				}

				IntPtr strFailure = MiTab.mitab_mfal_c_write_feature(_table, feat);

				if (strFailure != (IntPtr)0)
				{
					valid = true;
				}
				else
				{
					valid = false;
				}

				MiTab.mitab_mfal_c_destroy_feature(feat);
				return valid;
			}

			return valid;
		}

		/// <summary>
		/// Closes the named .TAB file
		/// </summary>
		public void Close()
		{
			// Uncommitted fields are committed before closing, so a table created with fields but
			// no features still gets its columns.
			if (_table == IntPtr.Zero)
			{
				new Exception("Table is not open");
			}

			if (this.bFieldsCommitted == false)
			{
				// Doesn't hurt to call (if there are no fields committed)...
				bFieldsCommitted = MiTab.mitab_mfal_c_commit_fields(_table);
			}

			MiTab.mitab_mfal_c_close(_table);
		}
		#endregion

		#region Drawing style fields

		// Pen color
		protected static Color _penColor = Color.Black;
		// Pen width
		protected static float _penWidth = 1;
		// Pen type
		protected static int _penPattern = 2;

		// Symbol id to use for point(s)
		protected static int _nSymbolID = 32;
		// Point width
		protected static float _symbolSize = 8;
		// Symbol/Marker color
		protected static Color _symbolColor = Color.Black;

		// Foreground color of the fill
		protected static Color _fillForeground = Color.Black;
		// Background color of the fill
		protected static Color _fillBackground = Color.White;
		// Pattern of the fill
		protected static int _fillPattern = 1;

		// Font family to use for text features..
		protected static string _fontFamily = "Arial";
		// Font size to use for text features..
		protected static float _fontPointSize = 10;
		// Text angle
		protected static float _fontAngle = 0f;
		// Font foreground color
		protected static Color _fontForeColor = Color.Black;
		// Font background color
		protected static Color _fontBackColor = Color.White;

		#endregion
	}
}
