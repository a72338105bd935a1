using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Galrono.Core.MIController
{
	/// <summary>
	/// Represents active tables in MapInfo.
	/// </summary>
	public class MITabFile
	{
		#region local fields

		/// <summary>
		/// Attribute codes passed to the session's TableInfo function: 1 gives the table name, 19
		/// the tab file path.
		/// </summary>
		private const int TableInfoName = 1;
		private const int TableInfoTabFile = 19;

		private MIProConnection _connection;
		private string _filePathName;

		#endregion

		#region public properties

		public string FilePathName
		{
			get { return _filePathName; }
		}

		#endregion

		#region constructors

		/// <summary>
		/// Only keeps the session and the path; nothing is opened or checked until a member needs
		/// it.
		/// </summary>
		public MITabFile(MIProConnection connection, string tablePath)
		{
			_connection = connection;
			_filePathName = tablePath;
		}

		#endregion

		#region public properties

		/// <summary>
		///	Gets whether a specified table is open
		/// in the MapInfo instance.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				const int tabFilePathName = TableInfoTabFile;
				// Paths are compared with ordinal upper-case matching, so case differences don't
				// matter, but a relative path or a different separator will not match.
				string tableName = _filePathName.ToUpperInvariant();
				int tableCount = _connection.TableCount;
				for (int i = 0; i < tableCount; i++)
				{
					// TableInfo counts tables from 1, so the loop index is shifted by one.
					string tabFilePathName2UserDefinedAlias = _connection.EvalRaw(string.Format(System.Globalization.CultureInfo.InvariantCulture, "TableInfo({0}, {1})", i + 1, tabFilePathName));
					if (tableName == tabFilePathName2UserDefinedAlias.ToUpperInvariant())
						return true;
				}
				return false;
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Gets the open table from the collection of open tables in
		/// the MapInfo instance.
		/// </summary>
		/// <returns>An MITable instance if the file
		/// is found; otherwise null.</returns>
		public MITable GetOpenTable()
		{
			string tableName = _filePathName.ToUpperInvariant();
			foreach (MITable table in _connection.Tables)
			{
				string tableName2 = table.TabFilePathName.ToUpperInvariant();
				if (tableName2 == tableName)
					return table;
			}
			return null;
		}

		/// <summary>
		/// Opens this tab FileSpec in MapInfo with the
		/// specified table alias.
		/// </summary>
		/// <param name="tableAlias"></param>
		/// <returns>An MITable instance for table manipulation.</returns>
		public MITable OpenTableAs(string tableAlias)
		{
			string mapBasicCommand = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Open Table \"{0}\" As {1}",
				_filePathName, tableAlias);
			bool success = _connection.DoRaw(mapBasicCommand);
			if (success)
			{
				// the table just opened is the most recently opened table
				mapBasicCommand = string.Format(System.Globalization.CultureInfo.InvariantCulture, "TableInfo(0, {0})", TableInfoName);
				// Table number 0 asks the session about the table opened most recently, so this
				// call has to follow the open at once.
				string tableIndex = _connection.EvalRaw(mapBasicCommand);
				return new MITable(_connection, tableIndex);
			}

			// there's no more we can do with the failure
			return null;
		}

		public MITable OpenTable()
		{
			string mapBasicCommand = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Open Table \"{0}\"",
				_filePathName);
			bool success = _connection.DoRaw(mapBasicCommand);
			if (success)
			{
				// the table just opened is the most recently opened table
				mapBasicCommand = string.Format(System.Globalization.CultureInfo.InvariantCulture, "TableInfo(0, {0})", TableInfoName);
				string tableIndex = _connection.EvalRaw(mapBasicCommand);
				return new MITable(_connection, tableIndex);
			}

			// the table may already be open, so get it from the list of open tables
			return GetOpenTable();
		}

		/// <summary>
		/// Closes the specified table.
		/// </summary>
		/// <returns>True if MapInfo reports success,
		/// otherwise false.</returns>
		public bool CloseTabFile()
		{
			// With no argument, the full path has to match.
			return this.CloseTabFile(false);
		}

		public bool CloseTabFile(bool compareWithoutPath)
		{
			bool result = false;
			string tableName = _filePathName.ToUpperInvariant();

			if (compareWithoutPath)
			{
				// Comparing by file name alone closes the first open table with that name, even if
				// it lives in another folder.
				tableName = Path.GetFileName(tableName);
			}

			foreach (MITable table in _connection.Tables)
			{
				if (compareWithoutPath)
				{
					if (Path.GetFileName(table.TabFilePathName.ToUpperInvariant()) == tableName)
					{
						result = table.Close();
						break;
					}
				}
				else
				{
					if (table.TabFilePathName.ToUpperInvariant() == tableName)
					{
						result = table.Close();
						break;
					}
				}
			}
			return result;
		}

		public bool IsNativeTable()
		{
			bool isNative = false;

			using (StreamReader sr = new StreamReader(_filePathName, System.Text.Encoding.Default))
			{
				String line = null;
				String tmpline = null;

				while ((line = sr.ReadLine()) != null && !isNative)
				{
					tmpline = line.ToUpperInvariant();
					// The scan stops once either marker turns up; the text is upper-cased first,
					// so the match ignores case.
					if (tmpline.IndexOf("TYPE NATIVE", StringComparison.Ordinal) >= 0)
					{
						isNative = true;
						continue;
					}
					if (tmpline.IndexOf("!VERSION 100", StringComparison.Ordinal) >= 0)
					{
						isNative = true;
						continue;
					}
				}
				sr.Close();
			}

			return isNative;
		}

		public bool IsGridTab()
		{
			bool isGrid = false;

			using (StreamReader sr = new StreamReader(_filePathName, System.Text.Encoding.Default))
			{
				String line = null;
				String tmpline = null;

				while ((line = sr.ReadLine()) != null && !isGrid)
				{
					tmpline = line.ToUpperInvariant();

					if (tmpline.IndexOf("RASTERSTYLE 6 1", StringComparison.Ordinal) >= 0)
					{
						isGrid = true;
					}
				}

				sr.Close();
			}

			return isGrid;
		}

		public int ImageTabTransparentColor
		{
			get
			{
				// When the file has no RasterStyle 7 line the result is white, 0x00FFFFFF.
				int resultValue = 0x00FFFFFF;
				bool foundLine = false;

				using (StreamReader sr = new StreamReader(_filePathName, System.Text.Encoding.Default))
				{
					String line = null;
					String tmpline = null;

					while ((line = sr.ReadLine()) != null && !foundLine)
					{
						tmpline = line.ToUpperInvariant();

						if (tmpline.IndexOf("RASTERSTYLE 7 ", StringComparison.Ordinal) >= 0)
						{
							string[] values = tmpline.Trim().Split(' ');
							// The file stores the colour with its bytes in a different order from
							// the caller's value, so it is swapped on reading; the setter swaps it
							// back when writing.
							resultValue = GalronoUtilities.SwapRedGreen(Convert.ToInt32(values[2], System.Globalization.CultureInfo.InvariantCulture));
							foundLine = true;
						}
					}

					sr.Close();
				}

				return resultValue;
			}
		}

		public int SetImageTabTransparentColor(int color)
		{
			const string refresh = "RASTERSTYLE 4 ";
			const string newlineRefresh = "   RasterStyle 4 1";
			string match = "RASTERSTYLE 7 ";
			string newline = String.Format(System.Globalization.CultureInfo.InvariantCulture, "   RasterStyle 7 {0}", GalronoUtilities.SwapRedGreen(color));

			int numResults = 0;

			// first try to update the raster to the non-grid mode (RasterStyle 4 1)
			RewriteTabWithChangedLine(refresh, newlineRefresh, false, true);

			numResults = RewriteTabWithChangedLine(match, newline, false, false);

			// if there aren't any matches for RasterStyle 7, then add it
			if (numResults == 0)
			{
				RewriteTabWithChangedLine(refresh, newlineRefresh, false, true);

				// The second pass is asked to add the line, so it always reports at least one
				// result.
				numResults = RewriteTabWithChangedLine(match, newline, false, true);
			}

			return numResults;
		}

		public int ImageTabTransparentPercent
		{
			get
			{
				int resultValue = 0;
				bool foundLine = false;

				using (StreamReader sr = new StreamReader(_filePathName, System.Text.Encoding.Default))
				{
					String line = null;
					String tmpline = null;

					while ((line = sr.ReadLine()) != null && !foundLine)
					{
						tmpline = line.ToUpperInvariant();

						if (tmpline.IndexOf("RASTERSTYLE 8 ", StringComparison.Ordinal) >= 0)
						{
							string[] values = tmpline.Trim().Split(' ');
							// The file holds opacity from 0 to 255, and this turns it into a
							// transparency percentage: a stored 51 gives 255 - 51 = 204, then 204
							// / 255 * 100 = 80. If the value won't parse, the result is 0 and the
							// scan goes on.
							if (int.TryParse(values[2], out resultValue))
							{
								// there are two steps required to convert our value to the one that MapInfo uses
								resultValue = 255 - resultValue;
								resultValue = (int)((double)resultValue / (double)255 * 100);

								foundLine = true;
							}
						}
					}

					sr.Close();
				}

				return resultValue;
			}
		}

		public bool SetImageTabTransparentPercent(int transparencyPercent)
		{
			// prevent negative transparency percent
			if (transparencyPercent < 0)
				transparencyPercent = 0;

			// 80 percent gives 204, which is stored as 255 - 204 = 51; anything over 100 percent
			// is capped at 255, so it is stored as 0.
			double transparency = ((double)transparencyPercent / 100) * 255;

			// prevent too-high transparency percent
			if (transparency > 255)
				transparency = 255;

			// now convert the percent trans to what mapinfo uses
			int transparencyValue = (int)(255 - transparency);

			if (RewriteTabWithChangedLine("RASTERSTYLE 8 ", String.Format(System.Globalization.CultureInfo.InvariantCulture, "   RasterStyle 8 {0}", transparencyValue), false, true) > 0)
				return true;
			else
				return false;
		}


		public string GetTabImageFile(bool returnFullPath)
		{
			string imageFilePathName = "";

			using (StreamReader sr = new StreamReader(_filePathName, System.Text.Encoding.Default))
			{
				String line = null;
				String tmpline = null;

				while ((line = sr.ReadLine()) != null)
				{
					tmpline = line.ToUpperInvariant();

					// Only the first line containing "FILE " counts, and the name is taken as the
					// text between its first pair of double quotes.
					if (tmpline.IndexOf("FILE ", StringComparison.Ordinal) >= 0)
					{
						string[] parts = line.Split('"');

						imageFilePathName = parts[1];	// pull out filename part

						// now see if can get the full filename (path)
						if (returnFullPath)
						{
							// A name holding a separator after its first character is resolved
							// against the tab file's folder unless it is already rooted;
							// a bare name is joined to the tab file's folder.
							if (imageFilePathName.IndexOf("/", StringComparison.Ordinal) > 0 || imageFilePathName.IndexOf("\\", StringComparison.Ordinal) > 0)
							{
								imageFilePathName = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(this._filePathName)), imageFilePathName));
							}
							else
							{
								imageFilePathName = Path.GetDirectoryName(this._filePathName) + Path.DirectorySeparatorChar + imageFilePathName;
							}
						}
						break;
					}
				}

				sr.Close();
			}

			return imageFilePathName;
		}

		#endregion

		/// <summary>
		/// Determines what kind of file
		/// </summary>
		/// <remarks>
		/// Tables must:
		///		Have a Type line
		///		Have a "FIELDS" line
		/// </remarks>
		public MITabInfo TabInfo
		{
			get
			{
				MITabInfo tabFileType = new MITabInfo();
				
				using (StreamReader sr = new StreamReader(_filePathName, System.Text.Encoding.Default))
				{
					string data = sr.ReadToEnd();
					sr.Close();

					data = data.ToUpperInvariant();

					//we don't want to evaluate the 'metadata', just the 'definition'
					int positionToStopAt = data.IndexOf("BEGIN_METADATA", StringComparison.Ordinal);
					if(positionToStopAt == -1)
					{
						// Without a metadata block the cut-off is Int16.MaxValue, so markers past
						// 32767 characters are ignored.
						positionToStopAt = Int16.MaxValue;
					}

					//is raster (ALL grids are rasters, but not all rasters are grids)
					int typeIndex = data.IndexOf("TYPE \"RASTER\"", StringComparison.Ordinal);
					if(typeIndex >= 0 && typeIndex < positionToStopAt)
					{
						//we know it is a raster, but it is a grid or image?!
						int gridIndex = data.IndexOf("RASTERSTYLE 6 1", StringComparison.Ordinal);
						if(gridIndex >= 0 && gridIndex < positionToStopAt)
						{
							tabFileType.IsGrid = true;
						}
						else
						{
							tabFileType.IsImage = true;
						}
					}
						
					//is native
					if(data.IndexOf("TYPE NATIVE", StringComparison.Ordinal) > 0 || data.IndexOf("!VERSION 100", StringComparison.Ordinal) > 0)
					{
						tabFileType.IsNative = true;
					}


					//is table
					int fieldsIndex = data.IndexOf("FIELDS", StringComparison.Ordinal);
					if(fieldsIndex >= 0 &&  fieldsIndex < positionToStopAt)
					{
						tabFileType.IsTable = true;
					}

					//is vector
					string mapFilePathName = Path.ChangeExtension(this._filePathName, "map");
					// A table counts as vector only if a .map file with the same base name sits
					// next to it.
					if(File.Exists(mapFilePathName))
					{
						tabFileType.IsVector = true;
					}
				}
				return tabFileType;
			}
		}

		/// <summary>
		/// Reads key and value pairs from the lines after Begin_Metadata. A missing file gives an
		/// empty table. For a duplicate key the first value wins, and empty values are left out.
		/// </summary>
		public Hashtable GetTabFileMetadata()
		{
			Hashtable metadata = new Hashtable();
		
			if (!File.Exists(this._filePathName))
			{
				return metadata;
			}
		
			using (StreamReader sr = new StreamReader(this._filePathName))
			{
				string line;
				const int quoteCount = 2;

				//Read all lines until we get to "Begin_Metadata" in the TAB File
				bool beginMetadataTransactionBegun = false;
				while ((line = sr.ReadLine()) != null)
				{
					if (!beginMetadataTransactionBegun && line.ToUpperInvariant().IndexOf("BEGIN_METADATA", StringComparison.Ordinal) != -1)
					{
						beginMetadataTransactionBegun = true;
					}
					else if (beginMetadataTransactionBegun)
					{
						line = line.Trim();
					
						int lineLength = line.Length;
						// Lines of four characters or fewer are skipped; longer ones lose their
						// first and last characters before the key is split from the value.
						if (lineLength > (quoteCount * 2))					
						{
							line = line.Substring(1, line.Length-2);
							
							int keyQuoteStart = line.IndexOf('\"');
							if (keyQuoteStart > 0)
							{
								int keyQuoteEnd = line.IndexOf('\"', keyQuoteStart+1);
								if ((keyQuoteEnd > keyQuoteStart) && (keyQuoteEnd < (line.Length - 1)))
								{
									string key = line.Substring(0, keyQuoteStart);
									string val = line.Substring(keyQuoteEnd+1);
									
									if (!metadata.ContainsKey(key) && !string.IsNullOrEmpty(val))
									{
										// Doubled quotes inside a value are turned back into
										// single quotes.
										string encodedVal = val.Replace("\"\"", "\"");
										metadata.Add(key, encodedVal);
									}
								}
							}
						}
					}
				}
			}

			return metadata;
		}

		#region private methods

		/// <summary>
		/// Replaces every line containing match (with spaces trimmed) by newLine, or drops those
		/// lines when newLine is null, then rewrites the whole file, in the default encoding on
		/// reading. It returns the number of lines replaced, plus one if a line was added.
		/// </summary>
		private int RewriteTabWithChangedLine(string match, string newLine, bool caseSensitive, bool addIfNoMatch)
		{
			int results = 0;
			match = match.Trim();
			if (String.IsNullOrEmpty(match))
				return results;

			List<string> outputData = new List<string>();

			using (StreamReader sr = new StreamReader(_filePathName, System.Text.Encoding.Default))
			{
				string line;

				bool found = false;
				string cmpMatch;
				if (caseSensitive)
					cmpMatch = match;
				else
					cmpMatch = match.ToUpperInvariant();
				while ((line = sr.ReadLine()) != null)
				{
					if (caseSensitive)
						found = line.IndexOf(cmpMatch, StringComparison.Ordinal) >= 0;
					else
						found = line.ToUpperInvariant().IndexOf(cmpMatch, StringComparison.Ordinal) >= 0;

					if (found)
					{
						++results;
						if (newLine != null)
						{
							outputData.Add(newLine);
						}
					}
					else
					{
						outputData.Add(line);
					}
				}

				sr.Close();
			}

			if (addIfNoMatch && results == 0)
			{
				// A line that is added goes before a line reading just ReadOnly, otherwise before
				// Begin_Metadata, otherwise at the end.
				int indexLight = outputData.FindIndex(s => string.Equals(s, "ReadOnly", StringComparison.OrdinalIgnoreCase));
				if (indexLight >= 0)
				{
					outputData.Insert(indexLight, newLine);
				}
				else
				{
					int indexMetadata = outputData.FindIndex(s => string.Equals(s, "begin_metadata", StringComparison.OrdinalIgnoreCase));
					if (indexMetadata >= 0)
					{
						outputData.Insert(indexMetadata, newLine);
					}
					else
					{
						outputData.Add(newLine);
					}
				}
				++results;
			}

			// now write the entire file to disk (overwriting)
			if (results > 0)
			{
				// The new content is written to a side file first and then swapped in, so a failed
				// write leaves the original file as it was.
				string tempPath = _filePathName + ".tmp";
				using (StreamWriter sw = GalronoUtilities.CreateText(tempPath))
				{
					for (int i = 0; i < outputData.Count; i++)
						sw.WriteLine(outputData[i]);
					sw.Close();
				}
				File.Replace(tempPath, _filePathName, null);
			}

			return results;
		}

		#endregion
	}
	/// <summary>
	/// Allows mapbasic to determine what kind of file
	/// this actually is.
	/// </summary>
	public class MITabInfo
	{
		#region local fields

		private bool _isTable;
		private bool _isVector;
		private bool _isGrid;
		private bool _isImage;
		private bool _isNative;

		#endregion

		#region constructors

		public MITabInfo()
		{
		}

		public MITabInfo(bool isTable, bool isVector, bool isGrid, bool isImage, bool isNative)
		{
			_isTable = isTable;
			_isVector = isVector;
			_isGrid = isGrid;
			_isImage = isImage;
			_isNative = isNative;
		}

		#endregion

		#region public properties

		public bool IsTable
		{
			get { return _isTable; }
			set { _isTable = value; }
		}

		public bool IsVector
		{
			get { return _isVector; }
			set { _isVector = value; }
		}

		public bool IsGrid
		{
			get { return _isGrid; }
			set { _isGrid = value; }
		}

		public bool IsImage
		{
			get { return _isImage; }
			set { _isImage = value; }
		}

		public bool IsNative
		{
			get { return _isNative; }
			set { _isNative = value; }
		}
		#endregion
	}
}
