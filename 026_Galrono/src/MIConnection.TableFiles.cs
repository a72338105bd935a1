namespace Galrono
{
	using System;
	using System.IO;
	using System.Data;
	using System.Text;
	using System.Windows.Forms;
	using System.Globalization;
	using System.Collections;	
	
	using MapInfo;

	public partial class MIConnection
	{
		// Save edits in table to disk (focus on process needing tab file saved and grid saved
		public bool SaveTable(Object table)
		{
			// Check for Datatable - call SaveTable(DataTable) overload
			// otherwise call SaveTable(MapInfo Table)
			if (table.GetType() == typeof(String)) 
			{
				return SaveTable((String)table);
			} 
			else if (table.GetType() == typeof(DataTable)) 
			{
				return SaveTable((DataTable)table);
			} 
			
			return false;
		}

		public bool SaveTable(string strTable)
		{
			// Turn progress bars off
			Do("Set ProgressBars Off");

			bool bRetVal;
			string s = String.Format("Commit Table {0}", strTable);
			bRetVal = Do(s);

			// Turn progress bars on
			Do("Set ProgressBars On");

			return bRetVal;
		}

		public bool SaveTable(DataTable table)
		{
			// Initiaite SaveTable without progress indication
			return SaveTable(table, false);
		}

		// Save grid back to tab file on disk (need progress bar for this process)
		public bool SaveTable(DataTable table, bool bSaveEvenNonNative)
		{
			// Initiate SaveTable with null ProgressdCallback
			return SaveTable(table, bSaveEvenNonNative, null);
		}

        public bool SaveTable(DataTable table, bool bSaveEvenNonNative, IProgressCallback progressCallback)
        {
            // Get MapInfo path and see if it is a native table;
            //  if it isn't, bail unless asked to save non-native tables too
            string strPath = GetTablePath(table.TableName);

            // Non-native tables are refused unless the caller asks for them explicitly, and in
            // that case nothing is closed or written.
            if (!bSaveEvenNonNative && !IsNativeTable(strPath))
            {
                return false;
            }

            // Save table metadata before attempting to save
            Hashtable metadata = GetTableMetadata(table.TableName);

            // Close the current table
            CloseTable(table.TableName);

            bool azZapOrigFile = false;
            bool bRetVal;
            string sTempPath = "_Galrono_PBS_Temp_";

            // if table was sourced from a tab file on disk
            if (table.ExtendedProperties.ContainsKey("OrigFile"))
            {
                // Check if it's this tab file
                string origStr = (string)table.ExtendedProperties["OrigFile"];
                // The comparison ignores case, matching Windows file paths.
                if (String.Compare(origStr, strPath, true) == 0)
                {
                    azZapOrigFile = true;
                }
            }

            string tmpTabPath = String.Empty;

            // MapInfo cannot handle when we save over the same source table that we opened from..
            if (azZapOrigFile)
            {
                FileInfo fi = new FileInfo(strPath);
                string tmpTabFilename = sTempPath + ".tab";

                tmpTabPath = Path.Combine(fi.DirectoryName, tmpTabFilename);

                bRetVal = SaveDataTableAs(table, tmpTabPath, progressCallback);
            }
            else
            {
                bRetVal = SaveDataTableAs(table, strPath, progressCallback);
            }

            // On failure nothing is reopened, so the table stays closed in MapInfo.
            if (bRetVal)
            {
                if (azZapOrigFile)
                {
                    // Open the temporary table under the temporary alias
                    OpenTableAs(tmpTabPath, sTempPath);

                    // Set the metadata... must be done on the open table (MapInfo removes
                    //  the metadata on registering of new table type)
                    SetTableMetadata(sTempPath, metadata, "", false);

                    // Rename the temporary table to the original path
                    RenameTable(sTempPath, strPath);

                    // If the table name of the file differs from the DataTable name,
                    // reopen it under the DataTable name
                    string strNewTableName = TableNameOfFilename(strPath);

                    // A rename leaves the table open under the alias derived from the file name.
                    // It is reopened under the DataTable name only if that alias differs, ignoring
                    // case.
                    if (String.Compare(table.TableName, strNewTableName, true) != 0)
                    {
                        CloseTable(strNewTableName);
                        OpenTableAs(strPath, table.TableName);
                    }
                }
                else
                {
                    OpenTableAs(strPath, table.TableName);
                    SetTableMetadata(table.TableName, metadata, "", false);
                }
            }

            return bRetVal;
        }

		// From Miadm.s:AsOpenTable
		public string OpenTableAs(string strTablePath, string strTableAlias)
		{
			return OpenTableAs(strTablePath, strTableAlias, false);
		}

		public string OpenTableAs(string strTablePath, string strTableAlias, bool hide)
		{
			bool bRetVal;
			string s = String.Format("Open Table \"{0}\" As {1}", strTablePath, strTableAlias);
			
			if (hide) 
			{
				s += " Hide";
			}

			bRetVal = Do(s);
			
			if (bRetVal) 
			{
				// TableInfo with table 0 refers to the most recently opened table, and attribute 1
				// is its name. That name may differ from the requested alias if MapInfo assigned
				// another.
				s = String.Format("TableInfo(0, {0})", (int)TableInfo.Name);
				return Eval(s);
			} 
			
			return "";
		}

		// From Miadm.s:AsOpenTable - this is the method to use in miadm to open tables with auto-alias
		//  (safe to assume tab, which is all that is should be doing, as this is all MapInfo supports).
		public string OpenTable(string strTablePath)
		{
			bool bRetVal;
			string s = String.Format("Open Table \"{0}\"", strTablePath);
			bRetVal = Do(s);
			
			if (bRetVal) 
			{
				s = String.Format("TableInfo(0, {0})", (int)TableInfo.Name);
				return Eval(s); 
			} 
			
			// When the open fails, the name derived from the path is returned anyway, so a
			// non-empty result does not prove that the table is open.
			return GetTablePathTableName(strTablePath);
		}
		
		// Import a file into a MapInfo table
		public string ImportTable(string strImportSourcePath, string strDestTable, string strType, bool bOverwrite)
		{
			bool bRetVal = false;
			StringBuilder sb = new StringBuilder();

			// Dialog may be from Loadbase or another process
			SetMapInfoFront();
			
			// Import into the destination table, optionally overwriting it
			sb.AppendFormat("Import \"{0}\" Type \"{1}\" Into \"{2}\"", strImportSourcePath, strType, strDestTable);
			
			if (bOverwrite) 
			{
				sb.Append(" Overwrite");
			}

			bRetVal = Do(sb.ToString());
			
			if (bRetVal) 
			{
				return Eval("TableInfo(0, " + 1 + ")");
			} 

			return "";
		}
		
		// Register shapefile, based more or less on Miadm.s:AsRegAsciiFile
		public string RegisterEsri(string strShapePath, string strCoordSys)
		{
			bool bRetVal;
			string strNewTablename;
			string s;
			
			// The .tab file is expected beside the shapefile with the same base name, and it is
			// opened from there once registration succeeds.
			string strNewTablePath =  Path.ChangeExtension(strShapePath, ".tab");
			s = String.Format("Register Table \"{0}\" Type \"SHAPEFILE\"", strShapePath);
			
			// A clause that already contains "CoordSys" is appended as it is; one containing
			// "Earth" only gets the "CoordSys" keyword; anything else is treated as the projection
			// arguments. The check ignores case.
			if (strCoordSys != "") 
			{
				string strCoordSysUpper = strCoordSys.ToUpper();
				
				if (strCoordSysUpper.IndexOf("COORDSYS") >= 0) 
				{
					s += String.Format(" {0}", strCoordSys);
				} 
				else if (strCoordSysUpper.IndexOf("EARTH") >= 0) 
				{
					s += String.Format(" CoordSys {0}", strCoordSys);
				} 
				else  
				{
					s += String.Format(" CoordSys Earth Projection {0}", strCoordSys);
				}
			} 
			else 
			{
                // Default to a non-earth coordinate system in metres
				s += " CoordSys NonEarth Units \"m\" Bounds (-1000000,-10000000) (1000000,10000000)";
			}
			
			bRetVal = Do(s);
			
			if (bRetVal) 
			{
				strNewTablename = OpenTable(strNewTablePath);
			} 
			else
			{
				strNewTablename = "";
			}

			return strNewTablename;
		}

		// Register image with control points
		public string RegisterImage(string strImagePath, string strCoordSys, int[] arrayPixelX, int[] arrayPixelY, 
			double[] arrayWorldX, double[] arrayWorldY)
		{
			bool bRetVal;
			string strNewTablename;
			string s;
			string strNewTablePath =  Path.ChangeExtension(strImagePath, ".tab");
			
			// Register image
			s = String.Format("Register Table \"{0}\" Type \"RASTER\"", strImagePath);
			
			// With no control points the ControlPoints clause is left out entirely. The world and
			// pixel arrays must be at least as long as arrayPixelX.
			if (arrayPixelX.Length > 0) 
			{
				s += " ControlPoints ";
				
				for (int i = 0; i < arrayPixelX.Length; i++) 
				{
                    // Each point is written as (worldX,worldY) (pixelX,pixelY). World values use
                    // US culture with up to 10 decimals, so the separator is always '.', e.g.
                    // 1234.5 becomes "(1234.5,...)" even on a comma-decimal locale.
                    s += String.Format(US_CULTURE, "({0:0.##########},{1:0.##########}) ({2},{3})", arrayWorldX[i], arrayWorldY[i], arrayPixelX[i], arrayPixelY[i]);
					
					// There is a comma between points but none after the last one.
					if (i + 1 < arrayPixelX.Length) 
					{
						s += ",";
					}
				}
			}
			
			if (strCoordSys != "") 
			{
				// Append the coordinate system
				string strCoordSysUpper = strCoordSys.ToUpper();
				
				if (strCoordSysUpper.IndexOf("COORDSYS") >= 0) 
				{
					s += String.Format(" {0}", strCoordSys);
				} 
				else if (strCoordSysUpper.IndexOf("EARTH") >= 0) 
				{
					s += String.Format(" CoordSys {0}", strCoordSys);
				} 
				else 
				{
					s += String.Format(" CoordSys Earth Projection {0}", strCoordSys);
				}
			}
			
			// Output into "_Raster.tab"...required to prevent importer from doing a select first to "_Raster"
			s += String.Format(" Into \"{0}\"", strNewTablePath);
			
			bRetVal = Do(s);
			
			if (bRetVal) 
			{
				strNewTablename = OpenTable(strNewTablePath);
			} 
			else
			{
				strNewTablename = "";
			}

			return strNewTablename;
		}

		public string RegisterGrid(string strImagePath, string strCoordSys, int[] arrayPixelX, int[] arrayPixelY, double[] arrayWorldX, double[] arrayWorldY)
		{
			return RegisterRaster(strImagePath, strCoordSys, arrayPixelX, arrayPixelY, arrayWorldX, arrayWorldY, true);
		}

        // Creates a world file that accompanies an image
        // strImagePath - image the world file belongs to
        public bool CreateWorldFile(string strImagePath, double topLeftX, double topLeftY, double cellSizeX, double cellSizeY)
        {
            bool ret = true;

            // Generate file name of world file to create 
            string ext = Path.GetExtension(strImagePath);
            // The world file name is built from the first and last letters of the extension plus
            // 'w', e.g. "a.tif" gives "a.tfw" and "b.jpeg" gives "b.jgw". The image path must have
            // an extension of at least one character after the dot, or indexing ext fails.
            string wwwFilename = Path.Combine(Path.GetDirectoryName(strImagePath), Path.GetFileNameWithoutExtension(strImagePath) + '.' + ext[1] + ext[ext.Length - 1] + 'w');

            using (StreamWriter wwwFile = CreateText(wwwFilename))
            {
                try
                {
                    // The six lines are x cell size, two zero rotation terms, negative y cell
                    // size, then the centre of the top-left cell. For example, topLeftX 1000 with
                    // cellSizeX 10 writes 1005.
                    wwwFile.WriteLine(String.Format(US_CULTURE, "{0}", cellSizeX));
                    wwwFile.WriteLine(String.Format(US_CULTURE, "0"));
                    wwwFile.WriteLine(String.Format(US_CULTURE, "0"));
                    // The value is negated because rows run downward while world Y increases
                    // upward.
                    wwwFile.WriteLine(String.Format(US_CULTURE, "{0}", -cellSizeY));
                    wwwFile.WriteLine(String.Format(US_CULTURE, "{0}", topLeftX + (cellSizeX / 2.0)));
                    wwwFile.WriteLine(String.Format(US_CULTURE, "{0}", topLeftY - (cellSizeY / 2.0)));
                }
                catch
                {
                    ret = false;
                }
                wwwFile.Close();
            }

            return ret;
        }

		// Writes a raster tab file with control points and opens it
		public string RegisterRaster(string strImagePath, string strCoordSys, int[] arrayPixelX, int[] arrayPixelY, double[] arrayWorldX, double[] arrayWorldY, bool bGrid)
		{
			bool bRetVal = true;
			string strCoordSysFormatted;
			string strTableExtension;
			
			string strNewTablePath =  Path.ChangeExtension(strImagePath, ".tab");
			
			// An empty coordinate system is passed through unchanged and so ends up as an empty
			// line in the tab file.
			if (strCoordSys.Length > 0) 
			{
				string s = strCoordSys.ToUpper();

				if (s.IndexOf("COORDSYS") >= 0) 
				{
					strCoordSysFormatted = strCoordSys;
				} 
				else if (s.IndexOf("EARTH") >= 0) 
				{
					strCoordSysFormatted = String.Format("CoordSys {0}", strCoordSys);
				} 
				else 
				{
					strCoordSysFormatted = String.Format("CoordSys Earth Projection {0}", strCoordSys);
				}
			} 
			else 
			{
				strCoordSysFormatted = strCoordSys;
			}

			// Lat/long systems are given degree units; every other system takes its units from the
			// coordinate system clause.
			if (GetCoordSysLatLong(strCoordSysFormatted)) 
			{
				strTableExtension = "degree";
			} 
			else 
			{
				strTableExtension = GetCoordSysUnits(strCoordSysFormatted);
			}

			// The tab file is written by hand instead of through a Register command, and is then
			// opened like any other table.
			using (StreamWriter tabFile = CreateText(strNewTablePath))
			{
				try
				{
					tabFile.WriteLine("!table");
					tabFile.WriteLine("!version 550");
					tabFile.WriteLine("!charset WindowsLatin1");
					tabFile.WriteLine("");
					
					tabFile.WriteLine("Definition Table");				
					tabFile.WriteLine("  File \"{0}\"", Path.GetFileName(strImagePath));				
					tabFile.WriteLine("  Type \"RASTER\"");				

					// Points are labelled from "Pt 1". Every line but the last ends with a comma,
					// because the point list is comma separated.
					for (int i = 0; i < arrayPixelX.Length; i++) 
					{
						if (i != arrayPixelX.Length - 1) 
						{
							tabFile.WriteLine(String.Format(US_CULTURE, "  ({1},{2}) ({3},{4}) Label \"Pt {0}\",", i + 1, arrayWorldX[i], arrayWorldY[i], arrayPixelX[i], arrayPixelY[i]));
						} 
						else 
						{
							tabFile.WriteLine(String.Format(US_CULTURE, "  ({1},{2}) ({3},{4}) Label \"Pt {0}\"", i + 1, arrayWorldX[i], arrayWorldY[i], arrayPixelX[i], arrayPixelY[i]));
						}
					}
			
					tabFile.WriteLine("  {0}", strCoordSysFormatted);				
					tabFile.WriteLine(String.Format("  Units \"{0}\"", strTableExtension));

					// This style line is written only for grids; plain images get none.
					if (bGrid)
					{
						tabFile.WriteLine("  RasterStyle 6 1");
					}
				}
				catch 
				{ 
					bRetVal = false;
				}

				tabFile.Close();
			}

			string tableName;

            // If writing failed, the partially written tab file stays on disk but is not opened.
            if (bRetVal)
			{
				tableName = OpenTable(strNewTablePath);
			} 
			else
			{
				tableName = "";
			}

			return tableName;
		}

		// Close table in MapInfo
		public bool CloseTable(string strTable)
		{
			bool bRetVal;
			string s = String.Format("Close Table {0}", strTable);
			bRetVal = Do(s);
			
			return bRetVal;
		}

		// Close table in MapInfo
		public bool CloseTable(string strTable, bool askAboutUnsavedEdits)
		{
			bool bRetVal;
			string s = String.Format("Close Table {0}", strTable);

			if (askAboutUnsavedEdits)
			{
				s += " Interactive";
				// Bring MapInfo to focus - CloseTable may put up dialog
				SetMapInfoFront();
			}
			
			bRetVal = Do(s);
			return bRetVal;
		}

		// Close a ".tab" file given path and filename and return result
		public bool CloseTabFile(string strTableFilename)
		{
			// From Miadm.s:AsClose
			return CloseTabFile(strTableFilename, false, false);
		}

		public bool CloseTabFile(string strTableFilename, bool bCompareWithoutPath)
		{
			// From Miadm.s:AsClose
			return CloseTabFile(strTableFilename, bCompareWithoutPath, false);
		}

		public bool CloseTabFileInteractive(string strTableFilename)
		{
			return CloseTabFile(strTableFilename, false, true);
		}

		/// <summary>
		/// Every open table whose path matches is closed, not just the first. The result reflects
		/// only the last close attempted, and it is false when nothing matched.
		/// </summary>
		public bool CloseTabFile(string strTableFilename, bool bCompareWithoutPath, bool askAboutUnsavedEdits)
		{
			bool bRetVal = false;
			string[] arrayTables;
			arrayTables = GetTableArray();
			string s = strTableFilename.ToUpper();
			
			// From Miadm.s:AsClose
			if (bCompareWithoutPath) 
			{
				// In file-name mode, tables in different directories with the same file name all
				// match.
				s = Path.GetFileName(s);
			}
			
			for (int i = 0; i < arrayTables.Length; i++) 
			{
				if (bCompareWithoutPath) 
				{
					if (Path.GetFileName(GetTablePath(arrayTables[i]).ToUpper()) == s) 
					{
						bRetVal = CloseTable(arrayTables[i], askAboutUnsavedEdits);
					}
				} 
				else 
				{
					if (GetTablePath(arrayTables[i]).ToUpper() == s) 
					{
						bRetVal = CloseTable(arrayTables[i], askAboutUnsavedEdits);
					}
				}
			}

			return bRetVal;
		}

		// Make specified record in MapInfo table the current one
		public bool SetTableCurrentRec(string strTable, int nRec)
		{
			bool bRetVal;
			// Callers pass a zero-based index; MapInfo records start at 1, so index 0 fetches
			// record 1.
			int nAbsRec = nRec + 1;
			string s = String.Format("Fetch Rec {0} From {1}", nAbsRec, strTable);
			bRetVal = Do(s);

			return bRetVal;
		}

		// Get an array of strings for a field
		public string[] GetTableFieldValueArray(string strTable, string strField)
		{
			int nRowCount = GetTableRowCount(strTable);
			string[] arrayField;
			arrayField = new string[nRowCount];

			// Each value is read by moving the table's current record, so the current record is
			// changed on return.
			for (int i = 0; i < nRowCount; i++) 
			{
				SetTableCurrentRec(strTable, i);
				arrayField[i] = Eval(String.Format("{0}.{1}", strTable, strField));
			}
			
			return arrayField;
		}

        public static string ToDateTimeString(DateTime dateTime)
        {
            if (dateTime == DateTime.MinValue)
            {
                return String.Empty;
            }

            if (dateTime.Year.Equals(TIME_ONLY_YEAR))
            {
                // Time only value - return the time of day
                TimeSpan timeOfDay = dateTime.TimeOfDay;
                String strTime = timeOfDay.ToString();

                if (strTime.IndexOf('.') > 0)
                {
                    // TimeSpan prints 7 fractional digits; dropping the last 4 leaves
                    // milliseconds, e.g. "12:34:56.1234567" becomes "12:34:56.123".
                    strTime = strTime.Substring(0, strTime.Length - 4);
                }

                return strTime;
            }

            // A value at exactly midnight is shown as a date alone, so any milliseconds are not
            // displayed.
            if ((dateTime.Hour == 0) && (dateTime.Minute == 0) && (dateTime.Second == 0))
            {
                return dateTime.ToShortDateString();
            }

            // Date and Time...
            String strTimeToo = dateTime.TimeOfDay.ToString();

            if (strTimeToo.IndexOf('.') > 0)
            {
                strTimeToo = strTimeToo.Substring(0, strTimeToo.Length - 4);
            }

            return dateTime.ToShortDateString() + " " + strTimeToo;
        }

        // Parses a date/time string in the current culture
        public static DateTime FromDateTimeString(String dateTime)
        {
            if (dateTime == String.Empty)
            {
                return DateTime.MinValue;
            }

            // NoCurrentDateDefault makes a time-only string parse to 1 January of year 1 instead
            // of today.
            DateTime retVal = DateTime.Parse(dateTime, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault);

            // A time without a date gets the time only year
            if ((retVal.Year == 1) && (retVal.Month == 1) && (retVal.Day == 1))
            {
                // Adding 1900 years moves year 1 to 1901.
                retVal = retVal.AddYears(1900);
            }

            return retVal;
        }

        // Returns a MapInfo date/time literal
        public static string ToUSDateTimeString(DateTime dateTime)
        {
            // The format is fixed month/day/year, independent of the current culture, and the
            // value is wrapped in '#'.
            return "#" + dateTime.ToString("MM/dd/yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture) + "#";
        }

        public static string ToMapInfoDateNumber(DateTime dt)
        {
            return dt.ToString("yyyyMMdd");
        }

        public static string ToMapInfoTimeNumber(DateTime dt)
        {
            return dt.ToString("HHmmssfff");
        }

        public static string ToMapInfoDateTimeNumber(DateTime dt)
        {
            return dt.ToString("yyyyMMddHHmmssfff");
        }

        // Converts a MapInfo date/time number string (date, time or date and time)
        // to a localized display string
        private static string ToDateTimeString(string mapInfoDateTimeString)
        {
            DateTime dateTime;
            ToDateTime(mapInfoDateTimeString, out dateTime);

            if (dateTime == System.DateTime.MinValue)
            {
                return String.Empty;
            }

            // The output form follows the input length: 8 is date only, 9 is time only, and 17 is
            // date and time. Any other length has already produced MinValue and an empty string.
            switch (mapInfoDateTimeString.Length)
            {
                case 8:
                    // Date 
                    return dateTime.ToShortDateString();
                case 9:
                    return dateTime.ToShortTimeString();
                case 17:
                    return dateTime.ToString();
            }
            return dateTime.ToString();
        }

        public static DateTime ToDateTime(string mapInfoDateTimeString)
        {
            DateTime dateTime;
            ToDateTime(mapInfoDateTimeString, out dateTime);
            return dateTime;
        }

        private static bool ToDateTime(string mapInfoDateTimeString, out DateTime dateTime)
        {
            bool retVal;

            try
            {
                string strDateTime = mapInfoDateTimeString.Trim();

                // For example, "20110523" is a date; "025504554" is 02:55:04.554 on
                // TIME_ONLY_YEAR; "20110523025504554" is both. Out-of-range parts or non-digits
                // throw, and are turned into MinValue with false.
                switch (strDateTime.Length)
                {
                    case 8:
                        // Date
                        dateTime = new DateTime(Convert.ToInt32(strDateTime.Substring(0, 4)), Convert.ToInt32(strDateTime.Substring(4, 2)), Convert.ToInt32(strDateTime.Substring(6, 2)));
                        retVal = true;
                        break;
                    case 9:
                        // Time 
                        dateTime = new DateTime(TIME_ONLY_YEAR, 1, 1, Convert.ToInt32(strDateTime.Substring(0, 2)), Convert.ToInt32(strDateTime.Substring(2, 2)), Convert.ToInt32(strDateTime.Substring(4, 2)), Convert.ToInt32(strDateTime.Substring(6, 3)));
                        retVal = true;
                        break;
                    case 17:
                        // Date & Time 
                        dateTime = new DateTime(Convert.ToInt32(strDateTime.Substring(0, 4)), Convert.ToInt32(strDateTime.Substring(4, 2)), Convert.ToInt32(strDateTime.Substring(6, 2)), Convert.ToInt32(strDateTime.Substring(8, 2)), Convert.ToInt32(strDateTime.Substring(10, 2)), Convert.ToInt32(strDateTime.Substring(12, 2)), Convert.ToInt32(strDateTime.Substring(14, 3)));
                        retVal = true;
                        break;
                    default:
                        dateTime = DateTime.MinValue;
                        retVal = false;
                        break;
                }
            }
            catch
            {
                dateTime = DateTime.MinValue;
                retVal = false;
            }

            return retVal;
        }

        // Date/Time values come from MapInfo as number strings,
        // e.g. 20110523025504554
        public T[] GetTableFieldValueArray<T>(string strTable, string strField, T defaultValue)
        {
            Type primitiveType = typeof(T);

            bool convertToDateTime;

            if (primitiveType == typeof(DateTime))
            {
                convertToDateTime = true;
            }
            else
            {
                convertToDateTime = false;
            }

            int nRowCount = GetTableRowCount(strTable);
            T[] arrayField = new T[nRowCount];

            for (int i = 0; i < nRowCount; i++)
            {
                SetTableCurrentRec(strTable, i);
                String value = Eval(String.Format("{0}.{1}", strTable, strField));

                try
                {
                    if (convertToDateTime)
                    {
                        DateTime dateTime;

                        if (ToDateTime(value, out dateTime))
                        {
                            // ChangeType from DateTime to DateTime only boxes the parsed value;
                            // the culture does not affect it.
                            arrayField[i] = (T)Convert.ChangeType(dateTime, primitiveType, MIConnection.US_CULTURE);
                        }
                        else
                        {
                            arrayField[i] = defaultValue;
                        }
                    }
                    else
                    {
                        arrayField[i] = (T)Convert.ChangeType(value, primitiveType, MIConnection.US_CULTURE);
                    }
                }
                catch
                {
                    arrayField[i] = defaultValue;
                }
            }

            return arrayField;
        }

		// Get an array of doubles for a field
		public double[] GetTableFieldValueArray(string strTable, string strField, double dErrorValue)
		{
			int nRowCount = GetTableRowCount(strTable);
			double[] arrayField;
			arrayField = new double[nRowCount];

			for (int i = 0; i < nRowCount; i++) 
			{
				SetTableCurrentRec(strTable, i);
				string s = Eval(String.Format("{0}.{1}", strTable, strField));
				try 
				{
					arrayField[i] = Convert.ToDouble(s, MIConnection.US_CULTURE);
				} 
				catch 
				{
					arrayField[i] = dErrorValue;
				}
			}
			return arrayField;
		}

		// Get an array of values of the given type for a field
		public Array GetTableFieldValueArray(string strTable, string strField, Type eType, object dErrorValue)
		{		
			int nRowCount = GetTableRowCount(strTable);
			object[] arrayField;
			arrayField = new object[nRowCount];

			for (int i = 0; i < nRowCount; i++) 
			{
				SetTableCurrentRec(strTable, i);
				string s = Eval(String.Format("{0}.{1}", strTable, strField));
				
				try 
				{
					// Unlike the other overloads, no culture is given here, so numbers are parsed
					// with the current culture. The result is an object[], not an array of eType.
					arrayField[i] = Convert.ChangeType(s, eType);
				} 
				catch 
				{
					arrayField[i] = dErrorValue;
				}
			}
			
			return arrayField;
		}

		// Return the values of the current record as strings
		public String[] GetTableFieldValueArray(string strTable)
		{
            return GetTableFieldValueArray(strTable, false);
        }

        // This will get a MapInfo table such that there is no difference between
        // the live data in the grid and the MapInfo table - by downgrading precision of 
        // Date/Time and oddball Float values on import
        public String[] GetTableFieldValueArray(string strTable, bool highPrecision)
        {
            int numCols = GetTableFieldCount(strTable);
            ColumnType[] arrayFieldType = GetTableFieldTypeArray(strTable);
            string[] arrayField;
            arrayField = new string[numCols];

            for (int nCol = 0; nCol < numCols; nCol++)
            {
                // Data (Columns) are reference from index 1, but our array offset index is be referenced from 0, thus offset by one
                string col = string.Format("Col({0})", nCol + 1);

                arrayField[nCol] = null;

                switch (arrayFieldType[nCol])
                {
                    // MapInfo "Date/Time" data types
                    case ColumnType.Date:
                    case ColumnType.Time:
                    case ColumnType.DateTime:

                        if (highPrecision)
                        {
                            DateTime dt;
                            bool retVal = ToDateTime(Eval(string.Format("{0}.{1}", strTable, col)), out dt);
                            arrayField[nCol] = retVal ? dt.ToString() : string.Empty;
                        }
                        else
                        {
                            // Convert MapInfo date string to .NET DateTime and then
                            // a localized display string
                            arrayField[nCol] = ToDateTimeString(Eval(string.Format("{0}.{1}", strTable, col)).ToString());
                        }
                        break;

                    case ColumnType.Decimal:
                        // Downgrade the precision of decimal values (5 = column decimal places)
                        int colDecimals = Convert.ToInt32(Eval(string.Format("ColumnInfo(\"{0}\",\"Col{1}\",{2})", strTable, nCol + 1, (int)ColumnInfo.DecimalPlaces)));

                        // For example, 3 decimal places give the pattern "#.###". The value is
                        // rounded to the column's own precision so that it matches what the grid
                        // holds.
                        string sDp = "#.".PadRight(colDecimals + 2, '#');

                        arrayField[nCol] = Eval(string.Format("Format$({0}.{1}, \"{2}\")", strTable, col, sDp));
                        break;

                    case ColumnType.Float:

                        if (highPrecision)
                        {
                            string int_part = Eval(string.Format("Fix({0}.{1})", strTable, col));

                            // The digits before and after the point are kept together within about
                            // 14 significant digits, below the roughly 15 a double holds exactly.
                            // For example, 123.456 has scale 11, giving "123.45600000000".
                            int scale = 14;

                            // A zero integer part uses no digits, so all 14 go to the fraction.
                            if (!int_part.Equals("0"))
                                scale -= int_part.Length;

                            string frac_part = "0";

                            // scale that sucker up to _almost_ above .NET precision of 15
                            if (scale > 0)
                            {
                                StringBuilder sb = new StringBuilder("1");

                                for (int j = 0; j < scale; j++)
                                {
                                    sb.Append("0");
                                }

                                // The fraction is read by subtracting the integer part inside
                                // MapInfo and scaling by 10^scale. For example, 0.05 with scale 14
                                // gives 5000000000000.
                                frac_part = Math.Round(Convert.ToDouble(Eval(string.Format("(({0}.{1})-{2})*{3}", strTable, col, int_part, sb.ToString())).ToString(), MIConnection.US_CULTURE)).ToString();
                            }

                            // Between 0 and -1 the integer part carries no sign, so the sign is
                            // taken from the fraction instead.
                            var neg_sign = int_part.StartsWith("0") && frac_part.StartsWith("-") ? "-" : "";

                            // Ok, this esoteric condition only occurs when Eval scentific notation is generated
                            // and a conversion to decimal is not possible either
                            if (frac_part.ToUpper().Contains("E"))
                            {
                                // Use legal MapInfo Eval integer
                                arrayField[nCol] = Eval(string.Format("Format$({0}.{1}, \"{2}\")", strTable, col, '#'));
                            }
                            else
                            {
                                // PadLeft restores leading zeros lost by rounding, e.g.
                                // 5000000000000 padded to 14 digits gives "0.05000000000000".
                                arrayField[nCol] = string.Format("{0}{1}.{2}", neg_sign, int_part, frac_part.TrimStart(new char[] { '-' }).PadLeft(scale, '0'));
                            }
                        }

                        break;
                }
                // Default case, cover the non-scaled value case done above

                if (arrayField[nCol] == null)
                {
                    // This covers every other type, and Float when high precision is off.
                    arrayField[nCol] = Eval(string.Format("{0}.{1}", strTable, col));
                }
            }

            return arrayField;
        }

		// Get DataTable
		public DataTable CreateDataTableBasedOnTable(string strTable)
		{
			DataTable dt = new DataTable(strTable);
			string[] arrayField = GetTableFieldArray(strTable);
			ColumnType[] arrayFieldType = GetTableFieldTypeArray(strTable);
            Type[] arrayColumnType = ColumnTypeToSystemType(arrayFieldType);

            for (Int32 col = 0; col < arrayField.Length; col++)
            {
                DataColumn dataColumn = dt.Columns.Add(arrayField[col], arrayColumnType[col]);

                if (dataColumn.DataType == typeof(String))
                {
                    // Column widths are looked up by position, because the name argument is "COL"
                    // plus the one-based index.
                    dataColumn.MaxLength = GetTableFieldWidth(strTable, String.Format("COL{0}", col + 1));
                }

                // The markers keep whether a column was date, time or date-time, since all three
                // may map to the same .NET type.
                switch (arrayFieldType[col])
                {
                    case ColumnType.Date:
                        dataColumn.ExtendedProperties.Add(DATACOLUMN_DATEONLY_MARKER, true);
                        break;
                    case ColumnType.Time:
                        dataColumn.ExtendedProperties.Add(DATACOLUMN_TIMEONLY_MARKER, true);
                        break;
                    case ColumnType.DateTime:
                        dataColumn.ExtendedProperties.Add(DATACOLUMN_DATETIME_MARKER, true);
                        break;
                }
            }

			return dt;
		}

        // Get MapInfo table into DataTable
        public Boolean GetTable(string strTable, DataTable dataTable)
        {
            return GetTable(strTable, dataTable, null);
        }

        // Get MapInfo table into DataTable
        // Show progress bar of filling grid with file data
        public Boolean GetTable(string strTable, DataTable dataTable, IProgressCallback progressCallback)
        {
            return GetTable(strTable, dataTable, progressCallback, "", "");
        }
    }	
}
