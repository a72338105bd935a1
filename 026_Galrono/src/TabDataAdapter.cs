using System;
using System.Data;
using MapInfo;

namespace Galrono
{
	public class TabDataAdapter: System.Data.IDataAdapter
	{
		private MIConnection		mapInfo;		// Local reference to MapInfo session
		private string				m_strTableName;
		private string				m_strFilename;
		private string[]			m_strHeaderArray;
		
		// Constructor
		public TabDataAdapter(MIConnection mapInfoData, string tablename)
		{
			mapInfo = mapInfoData;
			m_strTableName = tablename;
			// Resolved once here; setting TableName later leaves FileName as it was.
			m_strFilename = mapInfo.GetTablePath(m_strTableName);
		}

		//===================================================================
		// Public Properties
		//===================================================================

		//-------------------------------------------------------------------
		public string FileName
		{
			get
			{
				return m_strFilename;
			}
			set
			{
				m_strFilename = value;
			}
		}
		
		//-------------------------------------------------------------------
		public string TableName
		{
			get
			{
				return m_strTableName;
			}
			set
			{
				m_strTableName = value;
			}
		}

		//===================================================================
		// Public Methods
		//===================================================================

		//-------------------------------------------------------------------
		// Summary: Gets rows from the MapInfo table and fills the DataSet.
		//			Return value is the number rows retrieved.
		public int Fill(DataSet dataSet)
		{
			return Fill(dataSet, m_strTableName);
		}
			
		//-------------------------------------------------------------------
		public int Fill(DataSet dataSet, string tableName)
		{			
			DataTable		dt;
			int				rowCount;
			int				i;
			ColumnType[]	colTypeArray;
			Type[]			sysTypeArray;
			// Adding a table whose name the DataSet already holds throws, so filling the same
			// DataSet twice fails.
			dt = dataSet.Tables.Add(tableName);
		
			// Get (and store) number of rows in this table
			rowCount = mapInfo.GetTableRowCount(tableName);
			// Get header info for this table
			m_strHeaderArray = mapInfo.GetTableFieldArray(tableName);
			colTypeArray = mapInfo.GetTableFieldTypeArray(tableName);
			sysTypeArray = mapInfo.ColumnTypeToSystemType(colTypeArray);
			
			// Add columns
			i=0;
			foreach (string colHeader in m_strHeaderArray)
			{
				DataColumn dc;			// Used to create a new column in the dataset table	
				dc = dt.Columns.Add(colHeader);
				// Types are set before any rows are loaded, since a column's DataType cannot
				// change once it holds data; sysTypeArray must follow m_strHeaderArray's order.
				dc.DataType = sysTypeArray[i];
				dc.AllowDBNull = true;
				i++;
			}  
			
			//Fill the dataset with data values from the MapInfo table
			mapInfo.GetTable(tableName, dt);

			// tell the dataset that all rows of this table have been committed
			dt.AcceptChanges();

			// The session's row count, read before loading.
			return rowCount;
		}
		
		
		//-------------------------------------------------------------------
		ITableMappingCollection System.Data.IDataAdapter.TableMappings
		{
			get
			{
				return null;
			}
		}
		
		//-------------------------------------------------------------------
		MissingSchemaAction System.Data.IDataAdapter.MissingSchemaAction
		{
			get
			{
				return MissingSchemaAction.Add;
			}
			set
			{}
		}

		//-------------------------------------------------------------------
		MissingMappingAction System.Data.IDataAdapter.MissingMappingAction
		{
			get
			{
				return MissingMappingAction.Passthrough;
			}
			set
			{}
		}

		//-------------------------------------------------------------------
		IDataParameter[] System.Data.IDataAdapter.GetFillParameters()
		{
			return null;
		}
			
		//-------------------------------------------------------------------
		DataTable[] System.Data.IDataAdapter.FillSchema(DataSet dataSet, SchemaType schemaType)
		{
			return null;
		}

		//-------------------------------------------------------------------
		public int Update (DataSet dataSet)
		{
			// Changes are always written to TableName, whatever table name the DataSet uses.
			return Update(dataSet, m_strTableName);
		}
		
		//-------------------------------------------------------------------
		public int Update (DataSet dataSet, string srcTable)
		{
			if (dataSet.HasChanges() == false)
			{
				return 0;
			}
			
			// This function updates the underlying table with changes made
			// to the dataset.
			
			DataTable dt;			// Table object ref, which obtained via ADO.NET
			int modifyCounter = 0;	// Number of changed items
			int rowNumber = 0;		// row counter
				
			// First check to see if the table exists in the data set
			try
			{
				dt = dataSet.Tables[srcTable];
			}
			catch
			{
				throw new ArgumentException("srcTable does not exist in specified dataSet");
			}
			
			//  Check each row in the DataTable, looking for updated items
			foreach(DataRow dr in dt.Rows)
			{
				switch(dr.RowState)
				{
					case DataRowState.Deleted:
						// rowNumber counts every row of dt.Rows, whatever its state, and is passed
						// as the MapInfo row position; ItemArray is not read for a deleted row
						// because its current values cannot be accessed.
						mapInfo.DeleteTableRow(m_strTableName, rowNumber);
						modifyCounter++;
						break;

					case DataRowState.Modified:
						// Uses the column names stored by Fill, so Fill must run on this adapter
						// before Update.
						mapInfo.SetTableFieldValues(m_strTableName, m_strHeaderArray, dr.ItemArray, rowNumber);
						modifyCounter++;
						break;
						
					// If the item is newly inserted, but not yet updated
					case DataRowState.Added:
						mapInfo.InsertTableFieldValue(m_strTableName, m_strHeaderArray, dr.ItemArray);
						modifyCounter++;
						break;
				
					// If the row is Unchanged, then no operation is necessary
					default:
						break;
				}
				rowNumber++;
			}

			// Marks all rows Unchanged and drops deleted rows, so a repeat call writes nothing and
			// returns 0.
			dt.AcceptChanges();
			return modifyCounter;
		}
	}
}
