/*
 * Writes a DataTable, or selected rows of one, out as a new MapInfo .tab table, and wraps a few
 * MapBasic table commands. SaveDataTableAs creates the file through the MITAB functions. It
 * defines one field per column and writes one feature per row. When the table's OrigFile property
 * names a source, each row's geometry is copied from the matching live source feature. If MITAB
 * cannot open that source, the save is handed to SaveDataTableBasedOnMapInfoAs, which writes
 * through MapInfoTable and copies geometry via MapInfo objects. SaveDataRowsAs repeats the MITAB
 * steps for a row array, using GetLiveFeatureIds to pair each row with a source feature by its
 * position in the table.
 */
using Galrono;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Interop.MapInfo;
using System.Drawing;

namespace Galrono
{
        public partial class MIConnection
        {
			public bool SaveDataTableAs(System.Data.DataTable dataTable, string strNewTablePath, IProgressCallback progressCallback)
			{
				bool bReturn = false;

				switch (2)
				{
					case 1:
						int columnCount = dataTable.Columns.Count;
						string[] columnNames = new string[columnCount];
						string[] columnWidths = new string[columnCount];
						string strTempTable = "_NewLeveledTable";

						ColumnType[] columnTypes = new ColumnType[columnCount];
						int i = 0;

						foreach (DataColumn dataColumn in dataTable.Columns)
						{
							columnNames[i] = dataColumn.ColumnName;
							columnTypes[i] = SystemTypeToColumnType(dataColumn.DataType)[0];

							if (columnTypes[i] == ColumnType.Char)
							{
								columnWidths[i] = dataColumn.MaxLength.ToString();
							}
							else
							{
								columnWidths[i] = "";
							}
							++i;
						}

						CloseTable(strTempTable);

                        bReturn = CreateTable(strTempTable, strNewTablePath, columnNames, columnTypes, columnWidths);

						if (bReturn == true)
                            bReturn = SaveTable(strTempTable);

						if (bReturn == true)
                            bReturn = CloseTable(strTempTable);

						if (bReturn == true)
                            strTempTable = OpenTable(strNewTablePath);

						if (bReturn == true)
						{
							if (progressCallback != null)
							{
								progressCallback.Begin(0, dataTable.Rows.Count);
								progressCallback.SetText(string.Format("Saving {0}", strNewTablePath));
							}

							foreach (DataRow row in dataTable.Rows)
							{
								if (progressCallback != null)
								{
									if (progressCallback.IsAborting == true)
										bReturn = false;

									progressCallback.Increment(1);
								}

                                bReturn = InsertTableFieldValue(strTempTable, columnNames, row.ItemArray);
							}

							if (progressCallback != null)
								progressCallback.End();

						}

						if (bReturn == true) { bReturn = SaveTable(strTempTable); }
						break;
					case 2:
						{

							IntPtr phMifile = IntPtr.Zero;
							IntPtr phMifileSource = IntPtr.Zero;
							int dwFields = 0;
							int dwPrecision = 1;
							int dwUnique = 0;
							int nFeatureId = -1;
							int nRecordNo = 0;
							bool useCoordSys = false;
							string tabTableName = "";
							string copyObjectName = "_copyObj";
							bool bForceCopyOrigTable = false;
							String strOrigFilePath = "";
							int progressStep = 1;

							// OrigFile names the table the rows came from, and its features supply
							// the new rows' geometry. A native table is opened directly by MITAB.
							// Any other table is first saved as a temporary .tab copy that MITAB
							// can read.
							if (dataTable.ExtendedProperties.ContainsKey("OrigFile"))
							{
								string strOrigFile = (string)dataTable.ExtendedProperties["OrigFile"];

								//  if its a native file no need to copy it first
								if (IsNativeTable(strOrigFile))
								{
									phMifileSource = MiTab.mitab_mfal_c_open(strOrigFile);

									// If MITAB cannot read the source, the table is opened in
									// MapInfo instead and the whole save goes to the MapInfoTable
									// writer.
									if (phMifileSource == IntPtr.Zero)
									{
										tabTableName = OpenTable(strOrigFile);
										return SaveDataTableBasedOnMapInfoAs(dataTable, strNewTablePath, progressCallback);
									}
								}
								else
								{
									// Path.GetTempFileName creates an empty file such as X.tmp, so
									// the copy is written as X.tmp.tab. DeleteTempTableFiles later
									// removes X.tmp together with the X.tmp.* files the copy
									// produced.
									strOrigFilePath = string.Format("{0}.tab", Path.GetTempFileName());
									string strPathName = GetTablePathName(strOrigFile);

									// When SaveTableAs returns false, phMifileSource stays zero,
									// and the check below takes the MapInfo fallback.
									bForceCopyOrigTable = SaveTableAs(strPathName, strOrigFilePath);

									if (bForceCopyOrigTable)
									{
										strOrigFile = strOrigFilePath;
										phMifileSource = MiTab.mitab_mfal_c_open(strOrigFile);
									}

									if (phMifileSource == IntPtr.Zero)
									{
										// The temporary copy is removed before the fallback opens
										// the table in MapInfo.
										DeleteTempTableFiles(strOrigFilePath);

										tabTableName = OpenTable(strOrigFile);
										return SaveDataTableBasedOnMapInfoAs(dataTable, strNewTablePath, progressCallback);
									}
								}
							}

							// CoordSys makes the new table mappable. MinX, MinY, MaxX and MaxY are
							// optional and default to 0. Without CoordSys the file gets no
							// coordinate system, and rows become unvisualized features unless a
							// source feature is copied.
							if (dataTable.ExtendedProperties.ContainsKey("CoordSys"))
							{
								string strCoordSys = (string)dataTable.ExtendedProperties["CoordSys"];
								double minX = 0, minY = 0, maxX = 0, maxY = 0;

								if (dataTable.ExtendedProperties.ContainsKey("MinX"))
									minX = (double)dataTable.ExtendedProperties["MinX"];

								if (dataTable.ExtendedProperties.ContainsKey("MinY"))
									minY = (double)dataTable.ExtendedProperties["MinY"];

								if (dataTable.ExtendedProperties.ContainsKey("MaxX"))
									maxX = (double)dataTable.ExtendedProperties["MaxX"];

								if (dataTable.ExtendedProperties.ContainsKey("MaxY"))
									maxY = (double)dataTable.ExtendedProperties["MaxY"];

								// The bounds are passed in the order maxY, minY, maxX, minX, and
								// the same string is also given to SetCoordSys.
								phMifile = MiTab.mitab_mfal_c_create(strNewTablePath, "tab", strCoordSys, maxY, minY, maxX, minX);
								useCoordSys = true;
								SetCoordSys(strCoordSys);
							}
							else
							{
								phMifile = MiTab.mitab_mfal_c_create(strNewTablePath, "tab", null, 0, 0, 0, 0);
								useCoordSys = false;
							}

							// If creation fails, the open source handle and any temporary copy are
							// released before returning false; the progress callback is never
							// started.
							if (phMifile == IntPtr.Zero) 
							{
								if (phMifileSource != IntPtr.Zero)
									MiTab.mitab_mfal_c_close(phMifileSource);

								if (strOrigFilePath.Length > 0)
									DeleteTempTableFiles(strOrigFilePath);

								return false;
							}

							if (progressCallback != null)
							{
								progressCallback.Begin(0, dataTable.Rows.Count);
								progressCallback.SetText(string.Format("Saving {0}", strNewTablePath));
								// Progress is reported about 50 times. With 1200 rows the step is
								// 24, so StepTo fires on records 0, 24, 48 and so on. Fewer than
								// 50 rows give 0, which is raised to 1 so the modulo below never
								// divides by zero.
								progressStep = dataTable.Rows.Count / 50;
								if (progressStep == 0)
									progressStep = 1;
							}

							bReturn = true;

							// Keeps each column's MITAB field type by ordinal, so the row loop can
							// pick the text format for date and time fields.
							int[] rgColumnTypes = new int[dataTable.Columns.Count];

							foreach (DataColumn dataColumn in dataTable.Columns)
							{
								int dwType;
								int dwWidth;

								dwType = MiTab.ColumnTypeToMiTabType(dataColumn)[0];
								rgColumnTypes[dataColumn.Ordinal] = dwType;

								if (dwType == MiTab.FTString)
								{
									dwWidth = dataColumn.MaxLength;

									// For string columns, a MaxLength outside 1..100 (it is -1
									// when unlimited) is replaced by the longest value's text
									// length plus 5. A longest value of 37 gives 42. MaxLength 150
									// with a longest value of 120 gives 125. If every value is
									// empty, the width stays unchanged.
									if (dwWidth > 100 || dwWidth < 1)
									{
										if (dataColumn.DataType == typeof(string))
										{
											//  Width -1 is unlimited which messes up our shape files.  So we figure out the max width here
											int maxstringLength = 0;
											int ordinal = dataColumn.Ordinal;

											foreach (DataRow row in dataTable.Rows)
											{
												if (row[ordinal].ToString().Length > maxstringLength)
												{
													maxstringLength = row[ordinal].ToString().Length;
												}
											}
											//  Don't make it bigger just because we can!
											if (maxstringLength > 0 && (maxstringLength < dwWidth || dwWidth < 1))
											{
												//  Some attribute data could still be bigger than 100 characters
												dwWidth = maxstringLength + 5;
											}
										}
										else if (dwWidth == -1 && dataColumn.DataType == typeof(Color))
										{
											//  This is possible from mitab_mfal.cpp
											dwWidth = 50;
										}
									}
								}
								else if (dwType == MiTab.FTDecimal)
								{
									// Decimal fields default to width 8 and precision 2. The
									// column's Width and Precision extended properties override
									// these and must hold boxed int values, or the cast throws.
									dwWidth = 8;
									dwPrecision = 2;

									if (dataColumn.ExtendedProperties.Contains("Precision") == true)
									{
										dwPrecision = (int)dataColumn.ExtendedProperties["Precision"];
									}

									if (dataColumn.ExtendedProperties.Contains("Width") == true)
									{
										dwWidth = (int)dataColumn.ExtendedProperties["Width"];
									}
								}
								else
								{
									dwWidth = 0;
								}

								// Every width is capped at 254, including widths from the Width
								// property or from the string scan.
								if (dwWidth > 254)
								{
									dwWidth = 254; //  For shapefiles
								}
								MiTab.mitab_mfal_c_add_field(phMifile, dataColumn.ColumnName, dwType, dwWidth, dwPrecision, dwFields, dwUnique);
							}

							// Fields must be committed before any feature is created or written.
							MiTab.mitab_mfal_c_commit_fields(phMifile);

							if (phMifileSource != IntPtr.Zero)
							{
								// Passing -1 returns the first source feature id. A negative
								// result means the source has no features, and every row then
								// becomes an unvisualized feature.
								nFeatureId = MiTab.mitab_mfal_c_next_feature_id(phMifileSource, -1);
							}

							// Rows are paired in order with source features. Each pass reads the
							// current feature, skips deleted ones, and moves nFeatureId on after
							// writing.
							foreach (DataRow row in dataTable.Rows)
							{
								IntPtr featureSource = IntPtr.Zero;
								IntPtr phFeatureRecord;

								if (progressCallback != null)
								{
									if (progressCallback.IsAborting == true)
									{
										bReturn = false;
										break;
									}

									// With progress enabled, StepTo receives the zero-based record
									// number on every progressStep-th row.
									if ((nRecordNo % progressStep) == 0)
									{
										if (progressCallback != null)
										{
											progressCallback.StepTo(nRecordNo);
										}
									}
								}

								if (nFeatureId >= 0)
								{
									featureSource = MiTab.mitab_mfal_c_read_feature(phMifileSource, nFeatureId);
									// Deleted source features are destroyed and skipped until a
									// live one turns up. If the source runs out, phFeatureRecord
									// stays zero, and the save stops with the MITAB error.
									while (MiTab.mitab_mfal_c_get_deleted(featureSource))
									{
										//  We want to skip deleted features
										MiTab.mitab_mfal_c_destroy_feature(featureSource);
										nFeatureId = MiTab.mitab_mfal_c_next_feature_id(phMifileSource, nFeatureId);
										if (nFeatureId < 0)
										{
											//  No more features to copy
											break;
										}
										featureSource = MiTab.mitab_mfal_c_read_feature(phMifileSource, nFeatureId);
									}

									if (nFeatureId >= 0)
									{
										// The new record is created with the source feature's
										// type. CopyFeature then copies from the source handle
										// into it, and only after that is the source handle
										// destroyed.
										phFeatureRecord = MiTab.mitab_mfal_c_create_feature(phMifile, (int)MiTab.mitab_mfal_c_get_type(featureSource));
										MiTab.CopyFeature(featureSource, phFeatureRecord);
										MiTab.mitab_mfal_c_destroy_feature(featureSource);
									}
									else
									{
										phFeatureRecord = IntPtr.Zero;
									}
								}
								else if (useCoordSys && tabTableName.Length > 0)
								{
									//  Copy the feature over
									SetTableCurrentRec(tabTableName, nRecordNo);
									LoadObject(copyObjectName, tabTableName);
									phFeatureRecord = MiTab.mitab_mfal_c_create_feature(phMifile, (int)MiTab.ObjectTypeToMiTabFeatureType(GetObjectType(copyObjectName))[0]);

									MiTab.CopyFeature(this, copyObjectName, phFeatureRecord);

								}
								else
								{
									// With no source feature, the record carries attributes only.
									phFeatureRecord = MiTab.mitab_mfal_c_create_feature(phMifile, MiTab.FeatureTypeUnvisualized);
								}

								if (phFeatureRecord == IntPtr.Zero)
								{
									string strError = MiTab.mitab_mfal_c_getlasterrormsg();
									m_strLastError = strError;
									bReturn = false;
									break;
								}

								// Each value becomes text for mitab_mfal_c_set_field according to
								// its runtime type. DBNull has no branch of its own and goes
								// through Convert.ToString.
								for (i = 0; i < row.ItemArray.Length; i++)
								{
									string strText;
									Type type = row.ItemArray[i].GetType();

									if (type == typeof(bool))
									{
										if ((bool)row.ItemArray[i] == true)
											strText = "T";
										else
											strText = "F";
									}
									else if (type == typeof(DateTime))
									{
										// DateTime.MinValue is written as an empty field.
										// Otherwise the field type picks the layout: FTDate writes
										// year, month and day as 8 digits. FTTime writes hour,
										// minute, second and milliseconds as 9 digits, so
										// 09:05:03.007 becomes 090503007. FTDateTime writes all 17
										// digits. Any other type gets the 8-digit date.
										if ((DateTime)row.ItemArray[i] == DateTime.MinValue)
										{
											strText = "";
										}
										else
										{
											switch (rgColumnTypes[i])
											{
												case MiTab.FTDate:
													strText = string.Format("{0:0000}{1:00}{2:00}", ((DateTime)row.ItemArray[i]).Year, ((DateTime)row.ItemArray[i]).Month, ((DateTime)row.ItemArray[i]).Day);
													break;
												case MiTab.FTTime:
													strText = string.Format("{0:00}{1:00}{2:00}{3:000}", ((DateTime)row.ItemArray[i]).Hour, ((DateTime)row.ItemArray[i]).Minute, ((DateTime)row.ItemArray[i]).Second, ((DateTime)row.ItemArray[i]).Millisecond);
													break;
												case MiTab.FTDateTime:
													strText = string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}", ((DateTime)row.ItemArray[i]).Year, ((DateTime)row.ItemArray[i]).Month, ((DateTime)row.ItemArray[i]).Day, ((DateTime)row.ItemArray[i]).Hour, ((DateTime)row.ItemArray[i]).Minute, ((DateTime)row.ItemArray[i]).Second, ((DateTime)row.ItemArray[i]).Millisecond);
													break;
												default:
													strText = string.Format("{0:0000}{1:00}{2:00}", ((DateTime)row.ItemArray[i]).Year, ((DateTime)row.ItemArray[i]).Month, ((DateTime)row.ItemArray[i]).Day);
													break;
											}
										}
									}
									else if (type == typeof(float))
									{
										// NaN values, float or double, are both written as
										// Single.MinValue in round-trip "R" format. Other numbers
										// are formatted with US_CULTURE.
										if (Single.IsNaN((float)row[i]) == true)
											strText = Single.MinValue.ToString("R", US_CULTURE);
										else
											strText = Convert.ToString(row[i], US_CULTURE);
									}
									else if (type == typeof(double))
									{
										if (Double.IsNaN((double)row[i]) == true)
											strText = Single.MinValue.ToString("R", US_CULTURE);
										else
											strText = Convert.ToString(row[i], US_CULTURE);
									}
									else
									{
										strText = Convert.ToString(row[i], US_CULTURE);
									}

									MiTab.mitab_mfal_c_set_field(phFeatureRecord, i, strText);
								}

								// A zero return from the write means failure. The record is
								// destroyed and the MITAB error text is stored in m_strLastError
								// before the loop stops.
								if (MiTab.mitab_mfal_c_write_feature(phMifile, phFeatureRecord) == IntPtr.Zero)
								{
									string strError = MiTab.mitab_mfal_c_getlasterrormsg();
									m_strLastError = strError;
									MiTab.mitab_mfal_c_destroy_feature(phFeatureRecord);
									bReturn = false;
									break;
								}

								MiTab.mitab_mfal_c_destroy_feature(phFeatureRecord);

								// The source cursor moves to the next feature id only after this
								// row's record has been written.
								if (phMifileSource != IntPtr.Zero)
								{
									nFeatureId = MiTab.mitab_mfal_c_next_feature_id(phMifileSource, nFeatureId);
								}
								++nRecordNo;
							}

							// This cleanup runs whether the loop finished, was aborted or hit an
							// error.
							if (phMifileSource != IntPtr.Zero)
								MiTab.mitab_mfal_c_close(phMifileSource);

							MiTab.mitab_mfal_c_close(phMifile);

							// A table created without a coordinate system is reopened in MapInfo
							// so DeleteMap can be called on it, and is then closed again.
							if (useCoordSys == false)
							{
								tabTableName = OpenTable(strNewTablePath);
								DeleteMap(tabTableName);
								CloseTable(tabTableName);
							}

							// A temporary source copy is removed only after its MITAB handle has
							// been closed above.
							if (strOrigFilePath.Length > 0)
								DeleteTempTableFiles(strOrigFilePath);

							if (progressCallback != null)
								progressCallback.End();
						}
						break;
				}

				return bReturn;
			}

			/// <summary>
			/// Removes a temporary .tab and its companions. For X.tmp.tab, ChangeExtension deletes
			/// X.tmp, the file GetTempFileName created. The pattern X.tmp.* then matches the .tab
			/// and every other file written beside it in the same directory.
			/// </summary>
			private static void DeleteTempTableFiles(string strTabPath)
			{
				File.Delete(Path.ChangeExtension(strTabPath, null));
				string strPattern = Path.GetFileNameWithoutExtension(strTabPath) + ".*";
				foreach (string strFile in Directory.GetFiles(Path.GetDirectoryName(strTabPath), strPattern))
					File.Delete(strFile);
			}

			/// <summary>
			/// Walks the source from id -1 and returns the ids of non-deleted features in file
			/// order. For features 1, 2 and 3 with 2 deleted, the result is [1, 3], so list index n
			/// is the nth live feature. Each feature read here is destroyed after its deleted flag
			/// is checked.
			/// </summary>
			private static List<int> GetLiveFeatureIds(IntPtr phMifileSource)
			{
				List<int> liveFeatureIds = new List<int>();
				int nFeatureId = MiTab.mitab_mfal_c_next_feature_id(phMifileSource, -1);
				while (nFeatureId >= 0)
				{
					IntPtr phFeature = MiTab.mitab_mfal_c_read_feature(phMifileSource, nFeatureId);
					if (!MiTab.mitab_mfal_c_get_deleted(phFeature))
						liveFeatureIds.Add(nFeatureId);
					MiTab.mitab_mfal_c_destroy_feature(phFeature);
					nFeatureId = MiTab.mitab_mfal_c_next_feature_id(phMifileSource, nFeatureId);
				}
				return liveFeatureIds;
			}

			/// <summary>
			/// Writes the table through MapInfoTable instead of raw MITAB calls. Row geometry is
			/// loaded from the OrigFile table as a MapInfo object named _copyObject. Returns false
			/// on a field or feature error, an abort request or an exception.
			/// </summary>
			private bool SaveDataTableBasedOnMapInfoAs(System.Data.DataTable dataTable, string strNewTablePath, IProgressCallback progressCallback)
			{
				Galrono.MapInfoTable newMapInfoTable = new Galrono.MapInfoTable();
				bool bReturn = true;
				bool useCoordSys = false;
				int width = 10;
				System.Collections.ArrayList dataPointsForFeature = new ArrayList();
				string tabTableName = "";
				string copyObjectName = "_copyObject";

				if (dataTable.ExtendedProperties.ContainsKey("CoordSys"))
				{
					string strCoordSys = (string)dataTable.ExtendedProperties["CoordSys"];
					double minX = 0, minY = 0, maxX = 0, maxY = 0;

					if (dataTable.ExtendedProperties.ContainsKey("MinX"))
						minX = (double)dataTable.ExtendedProperties["MinX"];

					if (dataTable.ExtendedProperties.ContainsKey("MinY"))
						minY = (double)dataTable.ExtendedProperties["MinY"];

					if (dataTable.ExtendedProperties.ContainsKey("MaxX"))
						maxX = (double)dataTable.ExtendedProperties["MaxX"];

					if (dataTable.ExtendedProperties.ContainsKey("MaxY"))
						maxY = (double)dataTable.ExtendedProperties["MaxY"];

					//  Trim of bounds
					int boundsIndex = strCoordSys.IndexOf("Bounds");
					if (boundsIndex > 0)
					{
						// Drops the Bounds clause and the character before it. For "CoordSys Earth
						// Projection 1, 104 Bounds (...)" the result is "CoordSys Earth Projection
						// 1, 104". The bounds are then passed separately to Create. A string that
						// starts with "Bounds" is left whole.
						strCoordSys = strCoordSys.Substring(0, boundsIndex - 1);
					}
					newMapInfoTable.Create(strNewTablePath, strCoordSys, minX, minY, maxX, maxY);
					this.SetCoordSys(strCoordSys);
					// Geometry is copied only when OrigFile is present and OpenTable returns a
					// non-empty table name; otherwise rows get attributes only.
					if (dataTable.ExtendedProperties.ContainsKey("OrigFile"))
					{
						string origTableFile = (string)dataTable.ExtendedProperties["OrigFile"];
						tabTableName = OpenTable(origTableFile);

						if (tabTableName.Length > 0)
						{
							useCoordSys = true;
						}
					}
				}
				else
				{
					newMapInfoTable.Create(strNewTablePath);
				}

				foreach (System.Data.DataColumn dataColumn in dataTable.Columns)
				{
					// Only string columns pass their MaxLength as the width, which may be -1 for
					// unlimited columns.
					if (dataColumn.DataType == typeof(string))
					{
						width = dataColumn.MaxLength;
					}
					else
					{
						//  Only string fields make use of width parameter
						width = 0;
					}

					// When MapInfoTable rejects a field, the MITAB error text is shown in a
					// message box and the method returns before writing any row.
					if (newMapInfoTable.AddField(dataColumn.ColumnName, dataColumn.DataType, width) == false)
					{
						MessageBox.Show(MiTab.mitab_mfal_c_getlasterrormsg());
						bReturn = false;
						return bReturn;
					}
					// Holds one text slot per column and is reused for every row, so each slot is
					// overwritten on every pass.
					dataPointsForFeature.Add("");
				}

				try
				{
					for (int i = 0; i < dataTable.Rows.Count; i++)
					{
						if (progressCallback != null)
						{
							if (progressCallback.IsAborting == true)
							{
								bReturn = false;
								break;
							}

							progressCallback.Increment(1);
						}

						for (int j = 0; j < dataTable.Rows[i].ItemArray.Length; j++)
						{
							//  Populate with non-string data
							if (dataTable.Rows[i].IsNull(j))
							{
								dataPointsForFeature[j] = "";
							}
							else if (dataTable.Columns[j].DataType == typeof(bool))
							{
								if ((bool)dataTable.Rows[i].ItemArray[j] == true)
									dataPointsForFeature[j] = "1";
								else
									dataPointsForFeature[j] = "0";
							}
							else if (dataTable.Columns[j].DataType == typeof(DateTime))
							{
								dataPointsForFeature[j] = string.Format("{0:0000}{1:00}{2:00}", ((DateTime)dataTable.Rows[i].ItemArray[j]).Year, ((DateTime)dataTable.Rows[i].ItemArray[j]).Month, ((DateTime)dataTable.Rows[i].ItemArray[j]).Day);
							}
							else
							{
								dataPointsForFeature[j] = Convert.ToString(dataTable.Rows[i].ItemArray[j], US_CULTURE);
							}
						}

						if (useCoordSys == true)
						{
							// Positions the original table at index i and loads that record's
							// object, so row i gets the geometry at the same position in the
							// source.
							SetTableCurrentRec(tabTableName, i);
							LoadObject(copyObjectName, tabTableName);
							if (newMapInfoTable.AddFeature(dataPointsForFeature.ToArray(), copyObjectName, this) == false)
							{
								string strError = MiTab.mitab_mfal_c_getlasterrormsg();
								m_strLastError = strError;
								bReturn = false;
								break;
							}
						}
						else
						{
							newMapInfoTable.AddFeature(dataPointsForFeature.ToArray());
						}
					}
				}
				catch (System.Exception ex)
				{
					// Any exception during the row loop is shown in a message box and turns the
					// result false. Close still runs after the try block.
					MessageBox.Show(ex.Message);
					bReturn = false;
				}

				newMapInfoTable.Close();

				return bReturn;

			}

			/// <summary>
			/// Writes only the given rows, each taking its geometry from the live source feature at
			/// the row's position in its table. dataRows must hold at least one row, and all rows
			/// are treated as belonging to the first row's table.
			/// </summary>
			public bool SaveDataRowsAs(System.Data.DataRow[] dataRows, string strNewTablePath)
			{
				bool bReturn = false;
				int fieldCount = dataRows[0].Table.Columns.Count;

				IntPtr phMifile = IntPtr.Zero;
				IntPtr phMifileSource = IntPtr.Zero;
				int dwFields = 0;
				int dwPrecision = 1;
				int dwUnique = 0;
				int nFeatureId = -1;
				bool useCoordSys = false;

				System.Data.DataTable dataTable = dataRows[0].Table;
				

				if (dataTable.ExtendedProperties.ContainsKey("CoordSys"))
				{
					string strCoordSys = (string)dataTable.ExtendedProperties["CoordSys"];
					double minX = 0, minY = 0, maxX = 0, maxY = 0;

					if (dataTable.ExtendedProperties.ContainsKey("MinX"))
						minX = (double)dataTable.ExtendedProperties["MinX"];

					if (dataTable.ExtendedProperties.ContainsKey("MinY"))
						minY = (double)dataTable.ExtendedProperties["MinY"];

					if (dataTable.ExtendedProperties.ContainsKey("MaxX"))
						maxX = (double)dataTable.ExtendedProperties["MaxX"];

					if (dataTable.ExtendedProperties.ContainsKey("MaxY"))
						maxY = (double)dataTable.ExtendedProperties["MaxY"];

					// Bounds use the same maxY, minY, maxX, minX order as SaveDataTableAs.
					// SetCoordSys is not called on this path.
					phMifile = MiTab.mitab_mfal_c_create(strNewTablePath, "tab", strCoordSys, maxY, minY, maxX, minX);
					useCoordSys = true;
				}
				else
				{
					phMifile = MiTab.mitab_mfal_c_create(strNewTablePath, "tab", null, 0, 0, 0, 0);
					useCoordSys = false;
				}

				if (phMifile == IntPtr.Zero) 
				{
					return false;
				}

				bReturn = true;

				Dictionary<int, int> dictTypes = new Dictionary<int, int>(dataTable.Columns.Count);

				foreach (DataColumn dataColumn in dataTable.Columns)
				{
					int dwType;
					int dwWidth;

					dwType = MiTab.ColumnTypeToMiTabType(dataColumn)[0];
					dictTypes.Add(dataColumn.Ordinal, dwType);

					// String fields use MaxLength unchanged here, and every field gets precision
					// 1.
					if (dwType == MiTab.FTString)
					{
						dwWidth = dataColumn.MaxLength;
					}
					else
					{
						dwWidth = 0;
					}

					MiTab.mitab_mfal_c_add_field(
						phMifile,
						dataColumn.ColumnName,
						dwType,
						dwWidth,
						dwPrecision,
						dwFields,
						dwUnique);
				}

				MiTab.mitab_mfal_c_commit_fields(phMifile);


				// A source is opened only when the table has both CoordSys and OrigFile. The path
				// goes straight to MITAB, with no native-table check or temporary copy.
				if (useCoordSys &&
					dataTable.ExtendedProperties.ContainsKey("OrigFile"))
				{
					string strOrigFile = (string)dataTable.ExtendedProperties["OrigFile"];
					phMifileSource = MiTab.mitab_mfal_c_open(strOrigFile);
				}

				List<int> liveFeatureIds = null;
				if (phMifileSource != IntPtr.Zero)
				{
					liveFeatureIds = GetLiveFeatureIds(phMifileSource);
				}

				foreach (DataRow row in dataRows)
				{
					IntPtr phFeatureSource = IntPtr.Zero;
					IntPtr phFeatureRecord;

					// Each row takes the live source feature at its own place in the table.
					if (liveFeatureIds != null)
					{
						// The row's index in its table selects the live feature. With live ids [1,
						// 3], the row at index 1 copies feature 3. A row missing from the table,
						// or one past the live count, gets -1 and becomes an unvisualized feature.
						int nRowIndex = dataTable.Rows.IndexOf(row);
						nFeatureId = (nRowIndex >= 0 && nRowIndex < liveFeatureIds.Count) ? liveFeatureIds[nRowIndex] : -1;
					}

					if (nFeatureId >= 0)
					{
						phFeatureSource = MiTab.mitab_mfal_c_read_feature(phMifileSource, nFeatureId);
						while (MiTab.mitab_mfal_c_get_deleted(phFeatureSource))
						{
							//  We want to skip deleted features
							MiTab.mitab_mfal_c_destroy_feature(phFeatureSource);
							nFeatureId = MiTab.mitab_mfal_c_next_feature_id(phMifileSource, nFeatureId);
							if (nFeatureId < 0)
							{
								//  No more features to copy
								break;
							}
							phFeatureSource = MiTab.mitab_mfal_c_read_feature(phMifileSource, nFeatureId);
						}
						if (nFeatureId >= 0)
						{
							phFeatureRecord = MiTab.mitab_mfal_c_create_feature(phMifile, (int)MiTab.mitab_mfal_c_get_type(phFeatureSource));
							MiTab.CopyFeature(phFeatureSource, phFeatureRecord);
							MiTab.mitab_mfal_c_destroy_feature(phFeatureSource);
						}
						else
						{
							phFeatureRecord = IntPtr.Zero;
						}
					}
					else
					{
						phFeatureRecord = MiTab.mitab_mfal_c_create_feature(phMifile, MiTab.FeatureTypeUnvisualized);
					}

					// Unlike SaveDataTableAs, this method does not store a MITAB error in
					// m_strLastError before stopping.
					if (phFeatureRecord == IntPtr.Zero)
					{
						bReturn = false;
						break;
					}

					for (int i = 0; i < row.ItemArray.Length; i++)
					{
						string strText;
						Type type = row.ItemArray[i].GetType();

						// DBNull values are written as empty fields before any type-specific
						// formatting.
						if (type == typeof(System.DBNull))
						{
							strText = "";
						}
						else if (type == typeof(bool))
						{
							if ((bool)row.ItemArray[i] == true)
								strText = "T";
							else
								strText = "F";
						}
						else if (type == typeof(DateTime))
						{
							if ((DateTime)row.ItemArray[i] == DateTime.MinValue)
							{
								strText = "";
							}
							else
							{
								switch (dictTypes[i])
								{
									case MiTab.FTDate:
										strText = string.Format("{0:0000}{1:00}{2:00}", ((DateTime)row.ItemArray[i]).Year, ((DateTime)row.ItemArray[i]).Month, ((DateTime)row.ItemArray[i]).Day);
										break;
									case MiTab.FTTime:
										strText = string.Format("{0:00}{1:00}{2:00}{3:000}", ((DateTime)row.ItemArray[i]).Hour, ((DateTime)row.ItemArray[i]).Minute, ((DateTime)row.ItemArray[i]).Second, ((DateTime)row.ItemArray[i]).Millisecond);
										break;
									case MiTab.FTDateTime:
										strText = string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}", ((DateTime)row.ItemArray[i]).Year, ((DateTime)row.ItemArray[i]).Month, ((DateTime)row.ItemArray[i]).Day, ((DateTime)row.ItemArray[i]).Hour, ((DateTime)row.ItemArray[i]).Minute, ((DateTime)row.ItemArray[i]).Second, ((DateTime)row.ItemArray[i]).Millisecond);
										break;
									default:
										strText = string.Format("{0:0000}{1:00}{2:00}", ((DateTime)row.ItemArray[i]).Year, ((DateTime)row.ItemArray[i]).Month, ((DateTime)row.ItemArray[i]).Day);
										break;
								}
							}
						}
						else if (type == typeof(float))
						{
							if (Single.IsNaN((float)row[i]) == true)
								strText = Single.MinValue.ToString("R", US_CULTURE);
							else
								strText = Convert.ToString(row[i], US_CULTURE);
						}
						else if (type == typeof(double))
						{
							if (Double.IsNaN((double)row[i]) == true)
								strText = Single.MinValue.ToString("R", US_CULTURE);
							else
								strText = Convert.ToString(row[i], US_CULTURE);
						}
						else
						{
							strText = Convert.ToString(row[i], US_CULTURE);
						}

						MiTab.mitab_mfal_c_set_field(phFeatureRecord, i, strText);
					}

					if (MiTab.mitab_mfal_c_write_feature(phMifile, phFeatureRecord) == IntPtr.Zero)
					{
						MiTab.mitab_mfal_c_destroy_feature(phFeatureRecord);
						bReturn = false;
						break;
					}

					MiTab.mitab_mfal_c_destroy_feature(phFeatureRecord);

					if (phMifileSource != IntPtr.Zero)
					{
						nFeatureId = MiTab.mitab_mfal_c_next_feature_id(phMifileSource, nFeatureId);
					}
				}

				if (phMifileSource != IntPtr.Zero)
					MiTab.mitab_mfal_c_close(phMifileSource);

				MiTab.mitab_mfal_c_close(phMifile);

				return bReturn;
			}

            /// <summary>
            /// Commits a MapInfo table as an Access table of the same name through a MapBasic
            /// statement. The .tab path is the database path with its extension changed, so x.mdb
            /// gives x.tab. The result of the Commit statement is returned.
            /// </summary>
            public bool SaveTableAsAccess(string strTable, string strDatabasePath)
            {
                bool bReturn;

				string strTablePath = Path.ChangeExtension(strDatabasePath, ".tab");

                // Progress bars are off only while the statement runs; they are switched back on
                // whether or not it succeeded.
                Do("Set ProgressBars Off");                                                                             //  Let's turn off the progress bars

                string strQuery = string.Format("Commit Table {0} As \"{1}\" Type Access Database \"{2}\" Version 4.0 Table {0}",
                    strTable, strTablePath, strDatabasePath);

                bReturn = Do(strQuery);

                Do("Set ProgressBars On");                                                                              //  And turn them back on

                return bReturn;
            }

            /// <summary>
            /// Reports whether the table holds deleted rows. A Select Count(*) gives the live row
            /// count in _LiveRowCount, and GetTableRowCount gives the total, which includes deleted
            /// rows. Any difference means packing is required.
            /// </summary>
            public bool PackTableRequired(string strTable)
            {
                bool retVal = false;
                string CommandStr = string.Format("SELECT Count(*) FROM {0} INTO _LiveRowCount NoSelect", strTable);

                Do(CommandStr);
                int LiveRowCount = Convert.ToInt32(Eval("_LiveRowCount.Col1"), US_CULTURE);

                int TotalRowCount = GetTableRowCount(strTable);

                try
                {
                    // Math.Abs throws OverflowException only when the difference is int.MinValue.
                    // The catch leaves retVal false, and the finally block still closes
                    // _LiveRowCount.
                    if (Math.Abs(LiveRowCount - TotalRowCount) == 0)
                    {
                        retVal = false;
                    }
                    else
                    {
                        retVal = true;
                    }
                }
                catch (System.OverflowException)
                {

                }
                finally
                {
                    CloseTable("_LiveRowCount");
                }
                return retVal;
            }

            /// <summary>
            /// Runs the MapBasic Pack Table statement with Graphic Data on the named table, with
            /// progress bars off, and returns that statement's result.
            /// </summary>
            public bool PackTable(string strTable)
            {
                bool bReturn;
                Do("Set ProgressBars Off");                                                                             //  Let's turn off the progress bars

                string strQuery = string.Format("Pack Table {0} Graphic Data", strTable);
                bReturn = Do(strQuery);

                Do("Set ProgressBars On");                                                                              //  And turn them back on

                return bReturn;
            }
        }
}
