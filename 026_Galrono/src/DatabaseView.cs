using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using ZedGraph;

namespace Galrono
{
	/// <summary>
	/// Summary description for DatabaseView.
	/// </summary>
	public class DatabaseView
	{
		private	MIConnection mapInfo;
		private string m_strDatabaseDir;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="mapInfoData"></param>
		public DatabaseView(MIConnection mapInfoData)
		{
			this.mapInfo = mapInfoData;
			m_strDatabaseDir = Path.GetTempPath();
		}

		public DataTable GetDataSet(string strTable)
		{
			return GetDataSet(strTable, "");
		}

		public DataTable GetDataSet(string strTable, string strSQLQuery)
		{
			// The table is first exported by MapInfo to a temporary Access file named after the
			// table, and the query then runs against that file. If the export fails, nothing is
			// queried and null is returned.
			string	strDatabasePath	= GetDatabasePath(strTable);
			DataTable dataTable	= null;

			if (this.mapInfo.SaveTableAsAccess(strTable, strDatabasePath))
			{
				// Create a MicroSoft Access Database Engine and the Connection string
				string strConnectionString		= GetConnectionString(strTable);

				OleDbConnection myConnection	= new OleDbConnection(strConnectionString);

				// Create a DataTable 
				dataTable	= new DataTable(strTable);

				//Create the query string
				string strQuery;
				// A null or empty query reads the whole table. Any other text is run exactly as
				// given, so it must name the table the way Jet expects.
				if (strSQLQuery == null || strSQLQuery == "")
				{
					strQuery	= string.Format("Select * FROM {0}", strTable);
				}
				else
				{
					strQuery	= strSQLQuery;
				}

				OleDbCommand myCommand			= new OleDbCommand();
				myCommand.Connection			= myConnection;
				myCommand.CommandText			= strQuery;

				OleDbDataAdapter myAdapter		= new OleDbDataAdapter();
				myAdapter.SelectCommand			= myCommand;

				// Fill the local DataTable with the query
				myConnection.Open();
				// The connection is closed even when Fill throws, but the exception still reaches
				// the caller.
				try
				{
					myAdapter.Fill(dataTable);
				}
				finally
				{
					myConnection.Close();
				}

			}
			return dataTable;
		}

		/****************************************************************************
		 * ACCESS TO RAW EXCEL FILES							            			*
		 ****************************************************************************/
		/// <summary>
		/// Returns the tables of an excel spreadsheet.
		/// </summary>
		/// <param name="strFilePath">The file location.</param>
		/// <returns>A string array containing the name of each sheet starting from sheet 0</returns>
		public static string[] GetExcelTableArray(String strFilePath)
		{
			DataTable dataTable = null;
			string[] strReturn = null;
			try
			{
				dataTable = new DataTable(Path.GetFileName(strFilePath));

				//Build the Connection String
				System.Text.StringBuilder strConnectionString = new System.Text.StringBuilder();
				// Jet reads workbooks through its Excel 8.0 driver. The extended properties are
				// wrapped in double quotes (character 34) because they contain their own
				// semicolons.
				strConnectionString.Append("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=");
				strConnectionString.Append(strFilePath);
				strConnectionString.Append(";Extended Properties=");
				strConnectionString.Append(Convert.ToChar(34));
				strConnectionString.Append("Excel 8.0;HDR=Yes");
				// IMEX=1 makes the driver read mixed-type columns as text instead of dropping the
				// values that don't match the guessed type.
				strConnectionString.Append(";IMEX=1");
				strConnectionString.Append(Convert.ToChar(34));

				OleDbConnection myConnection = new OleDbConnection(strConnectionString.ToString());

				myConnection.Open();
				try
				{
					// The restriction array filters the schema to objects of type "Table", which
					// for a workbook are the sheets and named ranges.
					dataTable = myConnection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables,
									new object[] {null, null, null, "Table"});
				}
				finally
				{
					myConnection.Close();
				}

				strReturn = new string[dataTable.Rows.Count];
				for(int iCount = 0; iCount < strReturn.Length; iCount++)
				{
					// Column 2 of the tables schema is TABLE_NAME. Sheet names usually come back
					// with a trailing '$', as in "Links$".
					strReturn[iCount] = dataTable.Rows[iCount][2].ToString();
				}
			}
			catch(Exception)
			{
				// On any failure the method returns null, not an empty array, so callers must
				// check for null.
				dataTable = null;
			}
			return strReturn;

		}

		/// <summary>
		/// Gets an excel spreadsheet as a MI Like DataTable
		/// </summary>
		/// <param name="strFilePath"></param>
		/// <param name="strTable"></param>
		/// <param name="strSQLQuery"></param>
		/// <param name="bFirstRowHasHeaders"></param>
		/// <param name="strError"></param>
		/// <returns></returns>
		public static DataTable GetExcelDataTable(string strFilePath, string strTable, string strSQLQuery,
			bool bFirstRowHasHeaders, ref string strError)
		{
			DataTable dataTable	= null;
			try
			{
				// Create a DataTable 
				dataTable	= new DataTable(strTable);

				//Query String, should end up
				//sQueryString = "SELECT * FROM [TemperatureLinks$]
				//Build the Connection String
				string strQuery;
				System.Text.StringBuilder strConnectionString = new System.Text.StringBuilder();
				strConnectionString.Append("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=");
				strConnectionString.Append(strFilePath);
				strConnectionString.Append(";Extended Properties=");
				strConnectionString.Append(Convert.ToChar(34));
				// HDR decides whether the first row supplies the column names or is read as data,
				// with generated names F1, F2 and so on.
				strConnectionString.Append("Excel 8.0;HDR=");
				if(bFirstRowHasHeaders)
					strConnectionString.Append("Yes");
				else
					strConnectionString.Append("No");
				strConnectionString.Append(";IMEX=1");
				strConnectionString.Append(Convert.ToChar(34));

				OleDbConnection myConnection = new OleDbConnection(strConnectionString.ToString());
				if (strSQLQuery == null || strSQLQuery == "")
				{
					//Generic queryString
					//Get whole table
					strQuery	= string.Format("SELECT * FROM [{0}$]", strTable);
				}
				else
				{
					//Just take what they have sent
					strQuery	= strSQLQuery;
				}
				//Create Command
				OleDbCommand myCommand	= new OleDbCommand();
				myCommand.Connection	= myConnection;
				myCommand.CommandText	= strQuery;

				//Create Adapter
				OleDbDataAdapter myAdapter	= new OleDbDataAdapter();
				myAdapter.SelectCommand		= myCommand;

				// Fill the local DataTable with the query
				myConnection.Open();
				try
				{
					myAdapter.Fill(dataTable);
					//Now that the column widths and lengths are both unknown lets update the datset columns widths
					//to be the max columns lengths.
					for(int iCount = 0; iCount < dataTable.Columns.Count; iCount++)
					{
						// A MaxLength of -1 means no limit. It is replaced by the longest value
						// actually read, so a later export gets a fixed width. A column of only
						// empty strings gets 0.
						if(dataTable.Columns[iCount].DataType == typeof(string) && dataTable.Columns[iCount].MaxLength == -1)
						{
							int iMaxWidth = GetFieldMaxWidth(dataTable, dataTable.Columns[iCount].ColumnName);
							dataTable.Columns[iCount].MaxLength = iMaxWidth;
						}
					}
				}
				finally
				{
					myConnection.Close();
				}
			}
			catch(Exception e)
			{
				// Errors are reported through strError and a null table rather than thrown.
				strError = e.Message;
				dataTable = null;
			}
			return dataTable;
		}


		/// <summary>
		/// This expects GetDataSet to have run first for the same table, because it writes into the
		/// temporary Access file that call created.
		/// </summary>
		public bool SetDataSet(DataSet dsTable, string strTable)
		{
			//Get Database
			string	strConnectionString	= GetConnectionString(strTable);
			OleDbConnection	myConnection		= new OleDbConnection(strConnectionString);

			string strDatabasePath = GetDatabasePath(strTable);
			// The MapInfo path must be read now, while the table is still open, because the table
			// is deleted and saved back to this path below.
			string	strTablePath		= mapInfo.GetTablePath(strTable);
			string strMAX;

			bool bSuccess = true;

			//Create the query string
			string strQuery		= string.Format("Select * FROM {0}", strTable);

			// Create the OleBb commands
			OleDbCommand myCommand				= new OleDbCommand();
			myCommand.Connection				= myConnection;
			myCommand.CommandText				= strQuery;

			// Add the command to the adapter
			OleDbDataAdapter myAdapter			= new OleDbDataAdapter();
			myAdapter.SelectCommand				= myCommand;

			// Create a update command
			OleDbCommandBuilder commandBuilder	= new OleDbCommandBuilder(myAdapter);
			commandBuilder.RefreshSchema();
			// The generated update command is replaced by the one from GetUpdateCommand before
			// Update runs.
			myAdapter.UpdateCommand				= GetUpdateCommand(commandBuilder);

			// Open the connection to the database
			myConnection.Open();

			// Write the DataSet back to the database, for mapinfo at least its the
			// only way I could find to add new colummns.
			try
			{
				// Update writes the added, changed and deleted rows of the set to the Access file.
				// A failure is shown to the user and stops the method before MapInfo is touched.
				myAdapter.Update(dsTable);
			}
			catch(Exception e)
			{
				bSuccess = false;
				MessageBox.Show(e.Message);
			}
			finally
			{
				myConnection.Close();
			}

			if(!bSuccess)
				return bSuccess;

			//Open the path we just made
			strMAX	= this.mapInfo.OpenTable(strDatabasePath);

			//Return if it didnt load
			if(strMAX == "")
				return false;

			//Delete the current mapinfo table
			this.mapInfo.DeleteTable(strTable);
			//Save the table as the new mapinfo table
			this.mapInfo.SaveTableAs(strMAX, strTablePath);
			//Delete the temporary table
			this.mapInfo.DeleteTable(strMAX);

			//Open the mapinfo table finally, last chance for an error to
			//Occur before completeing the op.
			strTable = this.mapInfo.OpenTable(strTablePath);
			// bSuccess is already true at this point, so an empty name from the final open still
			// returns true.
			if(strTable != "")
				bSuccess = true;

			return bSuccess;
		}

		/// <summary>
		/// DBNull is checked first because DBNull.Equals would give true only for another DBNull,
		/// and a null on either side must not reach Equals. Equals on boxed values also compares
		/// type, so a boxed int 1 and a boxed long 1 are not equal.
		/// </summary>
		private static bool ColumnEqual(Object A, Object B)
		{
			if(A == DBNull.Value && B == DBNull.Value) //both are DBNull.Value
				return true;
			if(A == DBNull.Value || B == DBNull.Value ) //only one is DBNull.Value
				return false;
			return (A.Equals(B));  // value type standard comparison
		}

		public bool AddColumn(DataTable sourceTable, string strTable, string strNewColumn, ColumnType columnType)
		{
			bool bSuccess = true;
			string	strConnectionString	= GetConnectionString(strTable);
			OleDbConnection	myConnection		= new OleDbConnection(strConnectionString);
			Type type;
			string sqlType;
			// Only these three kinds are handled. Any other value returns false before the
			// DataTable is changed.
			switch(columnType)
			{
				case ColumnType.Char:
					type = typeof(string);
					sqlType = "char(100)";
					break;
				case ColumnType.Integer:
					type = typeof(int);
					sqlType = "Integer";
					break;
				case ColumnType.Float:
					type = typeof(double);
					sqlType = "double";
					break;
				default:
					return false;
			}
			// The column is added to the in-memory table before the ALTER runs. If the ALTER
			// fails, the column stays in the DataTable and the method returns false.
			sourceTable.Columns.Add(strNewColumn, type);

			try
			{
				myConnection.Open();
				// The table and column names are placed into the statement text as given, so they
				// must already be valid Jet identifiers.
				string queryString = string.Format("ALTER TABLE {0} ADD {1} {2}", strTable, strNewColumn, sqlType);
				OleDbCommand command = new OleDbCommand(queryString, myConnection);
				command.ExecuteNonQuery();
			}
			catch
			{
				bSuccess = false;
			}
			finally
			{
				myConnection.Close();
			}
			return bSuccess;
		}
		/**********************************************************
		 * Database Query Functions								  *
		 **********************************************************/

		/// <summary>
		/// Returns an array of the distinct fields in a column
		/// associates the field distinct[x] to the index of its
		/// start. This refrences the row index in rows.
		/// </summary>
		/// <param name="sourceTable">DataTable to query</param>
		/// <param name="strField">String name of column in sourceTable's Columns collection.</param>
		/// <param name="rows">Row indices in sourceTable for the new sort order of each distinct value.</param>
		/// <returns></returns>
		public static int[] GetFieldDistinctArray(DataTable sourceTable, string strField, out DataRow[] rows)
		{
			// Passing None selects rows without a state filter, through the two-argument Select.
			return GetFieldDistinctArray(sourceTable, strField, "", "", out rows, DataViewRowState.None);
		}


		public static int[] GetFieldDistinctArray(DataTable sourceTable, string strField, string subQuery, out DataRow[] rows)
		{
			return GetFieldDistinctArray(sourceTable, strField, "", subQuery, out rows, DataViewRowState.None);
		}


		public static int[] GetFieldDistinctArray(DataTable sourceTable, string strField, out DataRow[] rows, DataViewRowState rowState)
		{
			return GetFieldDistinctArray(sourceTable, strField, "", "", out rows, rowState);
		}


		public static int[] GetFieldDistinctArray(DataTable sourceTable, string strField, string subQuery, out DataRow[] rows, DataViewRowState rowState)
		{
			return GetFieldDistinctArray(sourceTable, strField, "", subQuery, out rows, rowState);
		}

		/// <summary>
		/// Returns an array of the distinct fields in a column
		/// associates the field distinct[x] to the index of its
		/// start. This refrences the row index in rows. Allows
		/// an initial sort by strSortBy
		/// </summary>
		/// <param name="sourceTable">DataTable to query</param>
		/// <param name="strField">String name of column in sourceTable's Columns collection.</param>
		/// <param name="strSortBy">String name of column to sort by in sourceTable's Columns collection</param>
		/// <param name="rows">Row indices in sourceTable for the new sort order of each distinct value.</param>
		/// <returns></returns>
		public static int[] GetFieldDistinctArray(DataTable sourceTable, string strField, string strSortBy, string subQuery, out DataRow[] rows, DataViewRowState rowState)
		{
			// The return value lists the index in rows where each run of equal values begins.
			// Sorting by strField first puts equal values next to each other. For sorted values A,
			// A, B, C, C the result is {0, 2, 3}.
			List<int> distinctArray	= new List<int>();
			Object pLastField				= null;
			string strSort = strField;
			// A secondary sort only orders rows within each run of equal values. It does not
			// change where the runs begin.
			if(strSortBy != null && strSortBy.Length > 0)
				strSort = string.Format("{0}, {1}", strField, strSortBy);
			else
				strSort = strField;
			if(rowState == DataViewRowState.None)
				rows = sourceTable.Select(subQuery, strSort);

			else
				rows = sourceTable.Select(subQuery, strSort, rowState);

			// With an empty field name the rows are still selected and sorted by subQuery alone,
			// and one run starting at 0 is reported.
			if(strField.Length < 1)
			{
				distinctArray.Add(0);
				return distinctArray.ToArray();
			}
			for (int iCount = 0; iCount < rows.Length; iCount++)
			{
				// Null serves only as the "no row seen yet" marker. DBNull is a real object, so a
				// leading run of DBNull values is still recorded.
				if(pLastField == null || !ColumnEqual(pLastField, rows[iCount][strField]))
				{
					pLastField = rows[iCount][strField];
					distinctArray.Add(iCount);
				}
			}

			return distinctArray.ToArray();
		}

		/// <summary>
		/// Returns an array of distinct field values
		/// </summary>
		/// <param name="sourceTable">DataTable to query</param>
		/// <param name="strField">String name of column in sourceTable's Columns collection.</param>
		/// <returns></returns>
		public static string[] GetFieldDistinctArray(DataTable sourceTable, string strField)
		{
			return GetFieldDistinctArray(sourceTable, strField, DataViewRowState.None);
		}


		public static string[] GetFieldDistinctArray(DataTable sourceTable, string strField, DataViewRowState rowState)
		{
			List<string> distinctArray	= new List<string>();
			object pLastField				= null;
			DataRow[] dataRows;
			if(rowState == DataViewRowState.None)
				dataRows = sourceTable.Select("", strField);

			else
				dataRows = sourceTable.Select("", strField, rowState);

			// Dates are formatted through MIConnection.ToDateTimeString instead of ToString, so
			// the text matches MapInfo's date format. DBNull becomes an empty string.
			bool bDate = sourceTable.Columns[strField].DataType == typeof(DateTime);
			foreach(DataRow currentRow in dataRows)
			{
				if (pLastField == null || !ColumnEqual(pLastField, currentRow[strField]))
				{
					pLastField = currentRow[strField];
					if(pLastField == DBNull.Value)
						distinctArray.Add(string.Empty);
					else if(bDate)
						distinctArray.Add(MIConnection.ToDateTimeString((DateTime)pLastField));
					else
						distinctArray.Add(pLastField.ToString());
				}
			}
			return distinctArray.ToArray();
		}

		/// <summary>
		/// Returns an array of distinct field values
		/// </summary>
		/// <param name="sourceTable">DataTable to query</param>
		/// <param name="strField">String name of column in sourceTable's Columns collection.</param>
		/// <param name="formatProvider">IFormatProvider for converting to strings using string.Format.</param>
		/// <returns></returns>
		public static string[] GetFieldDistinctArray(DataTable sourceTable, string strField, DataViewRowState rowState, IFormatProvider formatProvider)
		{
			List<string> distinctArray	= new List<string>();
			object pLastField				= null;
			DataRow[] dataRows;
			if(rowState == DataViewRowState.None)
				dataRows = sourceTable.Select("", strField);
			else
				dataRows = sourceTable.Select("", strField, rowState);

			foreach(DataRow currentRow in dataRows)
			{
				if (pLastField == null || !ColumnEqual(pLastField, currentRow[strField]))
				{
					pLastField = currentRow[strField];
					// The format provider controls culture-dependent text such as decimal
					// separators. DBNull formats as an empty string.
					distinctArray.Add(string.Format(formatProvider, "{0}", pLastField));
				}
			}
			return distinctArray.ToArray();
		}

		/// <summary>
		/// Returns an array of values based on a strSelect query made to the sourceTable
		/// NOTE: rows[] does need to be created before-hand.
		/// </summary>
		/// <param name="sourceTable"></param>
		/// <param name="strField"></param>
		/// <param name="strSelect"></param>
		/// <param name="strSort"></param>
		/// <param name="dErrorValue"></param>
		/// <param name="rows"></param>
		/// <returns></returns>
		public static double[] GetFieldValueArray(DataTable sourceTable, string strField, string strSelect,
						string strSort, double dErrorValue, out DataRow[] rows)
		{
			return GetFieldValueArray(sourceTable, strField, strSelect, strSort, dErrorValue, out rows, DataViewRowState.None);
		}

		/// <summary>
		/// Returns an array of values based on a strSelect query made to the sourceTable
		/// NOTE: rows[] does need to be created before-hand.
		/// </summary>
		/// <param name="sourceTable"></param>
		/// <param name="strField"></param>
		/// <param name="strSelect"></param>
		/// <param name="strSort"></param>
		/// <param name="dErrorValue"></param>
		/// <param name="rows"></param>
		/// <param name="rowState"></param>
		/// <returns></returns>
		public static double[] GetFieldValueArray(DataTable sourceTable, string strField, string strSelect,
						string strSort, double dErrorValue, out DataRow[] rows, DataViewRowState rowState)
		{
			if(rowState == DataViewRowState.None)
				rows = sourceTable.Select(strSelect, strSort);
			else
				rows = sourceTable.Select(strSelect, strSort, rowState);
			return GetFieldValueArray(rows, strField, dErrorValue);
		}

		/// <summary>
		/// Returns an array of values based on a strSelect query made to the sourceTable
		/// </summary>
		/// <param name="sourceTable"></param>
		/// <param name="strField"></param>
		/// <param name="strSelect"></param>
		/// <param name="dErrorValue"></param>
		/// <returns></returns>
		public static double[] GetFieldValueArray(DataTable sourceTable, string strField, string strSelect,
			double dErrorValue)
		{
			DataRow[] dataRowArray = sourceTable.Select(strSelect);
			return GetFieldValueArray(dataRowArray, strField, dErrorValue);
		}

		public static double[] GetFieldValueArray(DataTable sourceTable, string strField, DataRow[] dataRowArray, double dErrorValue)
		{
			return GetFieldValueArray(dataRowArray, strField, dErrorValue);
		}

		/// <summary>
		/// Returns an array of values that are equal to the dataRowArray
		/// </summary>
		/// <param name="dataRowArray"></param>
		/// <param name="strField"></param>
		/// <param name="dErrorValue"></param>
		/// <returns></returns>
		public static double[] GetFieldValueArray(DataRow[] dataRowArray, string strField, double dErrorValue)
		{
			// The result always has one entry per input row, in the same order. An empty input
			// returns an empty array before the column lookup, which reads the table from row 0.
			double[] rarrFieldValues	 = new double[dataRowArray.Length];
			int iParseErrorMax			 = 0;
			if(dataRowArray.Length < 1)
				return rarrFieldValues;

			int dataColumnIndex		= dataRowArray[0].Table.Columns.IndexOf(strField);
			Type dataType			= dataRowArray[0].Table.Columns[dataColumnIndex].DataType;

			// Dates become serial day numbers through XDate, so they can be used as numbers.
			// DBNull gives dErrorValue.
			if(dataType == typeof(DateTime))
				for(int iRow = 0; iRow < dataRowArray.Length; iRow++)
				{
					if(dataRowArray[iRow][dataColumnIndex] == DBNull.Value)
						rarrFieldValues[iRow] = dErrorValue;
					else
						rarrFieldValues[iRow]	= XDate.DateTimeToXLDate((DateTime)dataRowArray[iRow][dataColumnIndex]);
				}

			else if(dataType == typeof(String))
				for(int iRow = 0; iRow < dataRowArray.Length; iRow++)
				{
					// A DBNull value in a string column is not null. It turns into an empty
					// string, fails TryParse and so also gives dErrorValue.
					if(dataRowArray[iRow][dataColumnIndex] == null)
						rarrFieldValues[iRow] = dErrorValue;
					else
						if(double.TryParse(dataRowArray[iRow][dataColumnIndex].ToString(), out rarrFieldValues[iRow]) == false)
							rarrFieldValues[iRow] = dErrorValue;
				}
			else
				for(int iRow = 0; iRow < dataRowArray.Length; iRow++)
				{
					if(dataRowArray[iRow][dataColumnIndex] == null)
						rarrFieldValues[iRow] = dErrorValue;
					else if(iParseErrorMax > 50)
					{
						if(double.TryParse(dataRowArray[iRow][dataColumnIndex].ToString(), out rarrFieldValues[iRow]) == false)
							rarrFieldValues[iRow]	= dErrorValue;
					}
					else
					{
						try
						{
							rarrFieldValues[iRow]	= Convert.ToDouble(dataRowArray[iRow][dataColumnIndex]);
						}
						catch
						{
							rarrFieldValues[iRow]	= dErrorValue;
							iParseErrorMax++;
						}
					}
				}
			return rarrFieldValues;
		}

		/// <summary>
		/// this	Queries the datatable for an array of a field from begining to end.
		/// </summary>
		/// <param name="sourceTable"></param>
		/// <param name="strField">the column to be queried</param>
		/// <returns>returns the columns of a type dependent on the type of the column.</returns>
		public static double[] GetFieldValueArray(DataTable sourceTable, string strField, double dErrorValue)
		{
			// This reads sourceTable.Rows directly, so element i always matches Rows[i].
			int rowCount = sourceTable.Rows.Count;
			double[] rarrFieldValues	 = new double[rowCount];
			int iParseErrorMax			 = 0;
			if(rowCount < 1)
				return rarrFieldValues;

			int dataColumnIndex		= sourceTable.Columns.IndexOf(strField);
			Type dataType			= sourceTable.Columns[dataColumnIndex].DataType;

			if(dataType == typeof(DateTime))
				for(int iRow = 0; iRow < rowCount; iRow++)
				{
					// Unlike the row-array overload, this one also treats DBNull as an error value
					// for dates.
					if(sourceTable.Rows[iRow][dataColumnIndex] == null || sourceTable.Rows[iRow][dataColumnIndex] == DBNull.Value)
						rarrFieldValues[iRow] = dErrorValue;
					else
						rarrFieldValues[iRow]	= XDate.DateTimeToXLDate((DateTime)sourceTable.Rows[iRow][dataColumnIndex]);
				}

			else if(dataType == typeof(String))
				for(int iRow = 0; iRow < rowCount; iRow++)
				{
					if(sourceTable.Rows[iRow][dataColumnIndex] == null)
						rarrFieldValues[iRow] = dErrorValue;
					else
						if(double.TryParse(sourceTable.Rows[iRow][dataColumnIndex].ToString(),out rarrFieldValues[iRow])==false)
							rarrFieldValues[iRow] = dErrorValue;
				}
			else
				for(int iRow = 0; iRow < rowCount; iRow++)
				{
					if(sourceTable.Rows[iRow][strField] == null)
						rarrFieldValues[iRow] = dErrorValue;
					else if(iParseErrorMax > 50)
					{
						if(double.TryParse(sourceTable.Rows[iRow][strField].ToString(), out rarrFieldValues[iRow])==false)
							rarrFieldValues[iRow]	= dErrorValue;
					}
					else
					{
						try
						{
							rarrFieldValues[iRow]	= Convert.ToDouble(sourceTable.Rows[iRow][strField]);
						}
						catch
						{
							rarrFieldValues[iRow]	= dErrorValue;
							iParseErrorMax++;
						}
					}
				}
			return rarrFieldValues;
		}

		/// <summary>
		/// Returns the value of the widest string for a given dataset field.
		/// NOTE: Subject to change based on non-english alphabetic characters.
		/// </summary>
		/// <param name="sourceTable"></param>
		/// <param name="strField"></param>
		public static int GetFieldMaxWidth(DataTable sourceTable, string strField)
		{
			int iMaxWidth = 0;
			// DBNull turns into an empty string and counts as width 0. The width is counted in
			// characters, not bytes.
			for(int iCount = 0; iCount < sourceTable.Rows.Count; iCount++)
			{
				string strValue = sourceTable.Rows[iCount][strField].ToString();
				if(strValue.Length > iMaxWidth)
					iMaxWidth = strValue.Length;
			}
			return iMaxWidth;
		}

		/// <summary>
		/// Returns true if the column values in strField are only of the types in validTypes and conversions
		/// (if bAllowConvert is true).
		/// </summary>
		public static bool GetFieldTypeOnly(DataTable sourceTable, string strField, bool bAllowConvert, params Type[] validTypes)
		{
			bool bSuccess = true;
			object pLast;
			// The scan stops at the first row whose value fits none of the types. An empty table
			// returns true.
			for(int iCount = 0; iCount < sourceTable.Rows.Count && bSuccess != false; iCount++)
			{
				try
				{
					pLast = sourceTable.Rows[iCount][strField];
					bSuccess = false;
					// The check is on the exact runtime type. A subtype or DBNull does not match
					// unless it is listed in validTypes.
					for(int iType = 0; iType < validTypes.Length && !bSuccess; iType++)
						if(pLast.GetType() == validTypes[iType])
							bSuccess = true;
					if(!bSuccess)
					{
						if(bAllowConvert)
						{
							for(int iType = 0; iType < validTypes.Length && !bSuccess; iType++)
							{
								// A row passes as soon as Convert.ChangeType succeeds for any one
								// of the types. The converted value is not written back.
								bSuccess = true;
								try
								{
									pLast = Convert.ChangeType(pLast, validTypes[iType]);
								}
								catch
								{
									bSuccess = false;
								}
							}
						}
					}
				}
				catch{bSuccess = false; }
			}
			return bSuccess;
		}

		public string GetConnectionString(string strTable)
		{
			return (string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}",GetDatabasePath(strTable)));
		}

		public string GetDatabasePath(string strTable)
		{
			// GetTempPath ends with a directory separator, so a table named Roads maps to a path
			// like "C:\Temp\Roads.mdb". Every call for the same table uses this same file.
			return (string.Format("{0}{1}.mdb", m_strDatabaseDir, strTable));
		}

		// The default Update command from the Command Builder sets certain paramters
		// that can't be accessed by jet4 (ie. Identity, Autoincrement, Hidden).
		// You have to redine the command with paramters of your own using the current update command as a basis
		protected OleDbCommand GetUpdateCommand(OleDbCommandBuilder commandBuilder)
		{
			// Get the current command
			OleDbCommand curCmd = commandBuilder.GetUpdateCommand();

			// Determine the where the true update portion of the command string ends
			string oldSql		 = curCmd.CommandText;
			// The builder's WHERE clause compares every column. Cutting at the first " AND " keeps
			// only the first comparison, and " )" closes the bracket that was cut off. The
			// generated text must contain " AND ", or Substring is given -1 and throws.
			int end				 = oldSql.IndexOf(" AND ");
			string newSql		 = oldSql.Substring(0,end);

			// Create a new command
			OleDbCommand cmd	 = new OleDbCommand(newSql + " )");

			// Build the command and add new parameters
			cmd.Connection		 = curCmd.Connection;
			cmd.Transaction		 = curCmd.Transaction;

			// Get Paramaters from old command
			for(int iCount=0;iCount < curCmd.Parameters.Count; iCount++)
			{
				OleDbParameter oldParam = curCmd.Parameters[iCount];
				// Every parameter is rebuilt as nullable and in the same order, so positional OLE
				// DB binding still lines up with the kept text.
				bool isNullable	    = true;

				// Create a new paramater with the null attribute set to true
				OleDbParameter newParam = new OleDbParameter(
					oldParam.ParameterName,
					oldParam.OleDbType,
					oldParam.Size,
					oldParam.Direction,
					isNullable,
					oldParam.Precision,
					oldParam.Scale,
					oldParam.SourceColumn,
					oldParam.SourceVersion,
					oldParam.Value);

				cmd.Parameters.Add(newParam);
			}

			return cmd;
		}
	#region Value Replace Functions
		/// <summary>
		/// Replaces each owner of the value strReplace, in strField, with the value strReplaceWith
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="strField"></param>
		/// <param name="strReplace"></param>
		/// <param name="strReplaceWith"></param>
		/// <returns>The number of instances of strReplace within the modified table.</returns>
		public static int DataTableReplaceValue(
			DataTable dataTable,
			string strField,
			string strReplace,
			string strReplaceWith,
			bool bDontChangeModifedRows
			)
		{
			int iReturn = 0;
			string strQuery;
			DataRow[] dataRows = null;
			// String values are quoted, dates are wrapped in '#', and other types are placed in
			// the filter as bare text. A date column also accepts "NULL", in any case, to match
			// empty cells. Any other unparsable date replaces nothing and returns 0.
			if(dataTable.Columns[strField].DataType == typeof(string))
				strQuery = string.Format("([{0}] = '{1}')", strField, strReplace.Replace("'", "''"));
			else if(dataTable.Columns[strField].DataType == typeof(DateTime))
			{
				DateTime dtParse;
				if(DateTime.TryParse(strReplace, out dtParse))
					strQuery = string.Format("([{0}] = #{1}#)", strField, dtParse.ToString(System.Globalization.CultureInfo.InvariantCulture));
				else if(strReplace.ToUpper() == "NULL")
				{
					strQuery = string.Format("([{0}] Is Null)", strField);
				}
				else
					return 0;
			}
			else
				strQuery = string.Format("([{0}] = {1})", strField, strReplace);

			// Selecting only Unchanged rows leaves rows that were already edited, added or deleted
			// as they are.
			if(bDontChangeModifedRows)
				dataRows = dataTable.Select(strQuery, string.Empty, DataViewRowState.Unchanged);
			else
				dataRows = dataTable.Select(strQuery, string.Empty, DataViewRowState.CurrentRows);

			foreach(DataRow currentRow in dataRows)
			{
				// The replacement is given as a string, and the DataRow converts it to the column
				// type on assignment.
				currentRow[strField] = strReplaceWith;
				iReturn++;
			}
			return iReturn;
		}

		/// <summary>
		/// Replaces each owner of the value strReplace, in strField, with the value strReplaceWith
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="strField"></param>
		/// <param name="strQuery"></param>
		/// <param name="strReplaceWith"></param>
		/// <returns>The number of instances of strReplace within the modified table.</returns>
		public static int DataTableReplaceRange(
			DataTable dataTable,
			string strField,
			string strQuery,
			string strReplaceWith,
			bool bDontChangeModifedRows
			)
		{
			int	iReturn = 0;
			DataRow[] dataRows = dataTable.Select(strQuery);

			foreach(DataRow currentRow in dataRows)
			{
				// Only rows in the Modified state are skipped. Added rows are still replaced.
				if(!bDontChangeModifedRows || currentRow.RowState != DataRowState.Modified)
				{
					currentRow[strField] = strReplaceWith;
					iReturn++;
				}
			}
			return iReturn;
		}

		/// <summary>
		/// Replaces all non-numeric values NaN with the numeric value in dReplaceWith
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="strField"></param>
		/// <param name="dReplaceWith"></param>
		/// <param name="bDontChangeModifedRows"></param>
		/// <returns>The number of instances of strReplace within the modified table.</returns>
		public static int DataTableReplaceNonNumeric(
			DataTable dataTable,
			string strField,
			double dReplaceWith,
			bool bDontChangeModifedRows
			)
		{
			int	iReturn = 0;
			// A NaN error value marks entries that failed to convert. The array lines up with
			// the selected rows by index.
			DataRow[] dataRows;
			double[] dblValues = DatabaseView.GetFieldValueArray(dataTable, strField, string.Empty, string.Empty, double.NaN, out dataRows);
			for(int iCount = 0; iCount < dblValues.Length; iCount++)
			{
				if(!bDontChangeModifedRows || dataRows[iCount].RowState != DataRowState.Modified)
				{
					// A date entry is NaN only when the value is empty, and a double cannot be
					// stored in a date column, so date columns are never replaced.
					if(double.IsNaN(dblValues[iCount]) &&
						dataTable.Columns[strField].DataType != typeof(DateTime))
					{
						dataRows[iCount][strField] = dReplaceWith;
						iReturn++;
					}
				}
			}
			return iReturn;
		}

		/// <summary>
		/// Replaces all negative values with the value in dReplaceWith
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="strField"></param>
		/// <param name="dReplaceWith"></param>
		/// <param name="bDontChangeModifedRows"></param>
		/// <returns>The number of instances of strReplace within the modified table.</returns>
		public static int DataTableReplaceNegatives(
			DataTable dataTable,
			string strField,
			double dReplaceWith,
			bool bDontChangeModifedRows
			)
		{
			int	iReturn = 0;
			DataRow[] dataRows;
			double[] dblValues = DatabaseView.GetFieldValueArray(dataTable, strField, string.Empty, string.Empty, double.NaN, out dataRows);
			for(int iCount = 0; iCount < dblValues.Length; iCount++)
			{
				if(!bDontChangeModifedRows || dataRows[iCount].RowState != DataRowState.Modified)
				{
					// NaN entries compare false, so values that failed to convert are left
					// unchanged.
					if(dblValues[iCount] < 0.0)
					{
						dataRows[iCount][strField] = dReplaceWith;
						iReturn++;
					}
				}
			}
			return iReturn;
		}

		/// <summary>
		/// Multiplies all negative values by a scale and sets them accordingly
		/// </summary>
		/// <param name="dataTable"></param>
		/// <param name="strField"></param>
		/// <param name="dScale"></param>
		/// <param name="bDontChangeModifedRows"></param>
		/// <returns>The number of instances of strReplace within the modified table.</returns>
		public static int DataTableScaleNegatives(
			DataTable dataTable,
			string strField,
			double dScale,
			bool bDontChangeModifedRows
			)
		{
			int	iReturn = 0;
			DataRow[] dataRows;
			double[] dblValues = DatabaseView.GetFieldValueArray(dataTable, strField, string.Empty, string.Empty, double.NaN, out dataRows);
			for(int iCount = 0; iCount < dblValues.Length; iCount++)
			{
				if(!bDontChangeModifedRows || dataRows[iCount].RowState != DataRowState.Modified)
				{
					if(dblValues[iCount] < 0.0)
					{
						// The new value is the old one times the scale. For example, -4 with a
						// scale of 0.5 becomes -2.
						dataRows[iCount][strField] = dblValues[iCount] * dScale;
						iReturn++;
					}
				}
			}
			return iReturn;
		}
		#endregion
	}

}
