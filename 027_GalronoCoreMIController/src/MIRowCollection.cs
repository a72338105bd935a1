using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Globalization;
using System.Linq;

namespace Galrono.Core.MIController
{
	/// <summary>
	/// This class represents the row collection of a specific table.
	/// The interface was designed to simulate the style of the 
	/// DataReader, but provides support for adding, removing and
	/// updating the records on the table.
	/// </summary>
	public class MIRowCollection : IEnumerable<MICurrentRow>
	{
		#region Private Member
		MITable _table;
		MIProConnection _connection;
		MICurrentRow _currentRow;
		MIObject _currentObject;
		#endregion Private Member
		
		internal MIRowCollection(MITable table)
		{
			_table = table;
			_connection = _table.Connection;
			_currentRow = new MICurrentRow(_table);
		}

		/// <summary>
		/// This method adds a row to the table.
		/// Both input strings must contain names of existing columns, 
		/// and must properly match for syntax.
		/// </summary>
		/// <param name="columnNames">A comma delimited string of column names</param>
		/// <param name="columnValues">A comma delimited string of their associated values</param>
		/// <returns></returns>
		public bool Add(string columnNames, string columnValues)
		{
			string cmd = string.Format(CultureInfo.InvariantCulture, 
				"Insert Into {0} ({1}) Values ({2})", _table.Name, columnNames, columnValues);

			return _connection.DoRaw(cmd);
		}

		public bool Add(MIColumn[] columns, object[] columnValues)
		{
			return Add(columns, columnValues, null);
		}

		public bool Add(MIColumn[] columns, object[] columnValues, MIObject objectValue)
		{
			string cmd;

			bool ret;
			string sColumns, sArgs, s;

			StringBuilder bldArgs = new StringBuilder();
			sColumns = string.Empty;

			for (int i = 0; i < columns.Length; i++)
			{
				// A DBNull value leaves its column out of the insert, so the application fills it
				// with its default. columnValues must be at least as long as columns, and a null
				// entry throws here.
				if (columnValues[i].GetType() != typeof(DBNull))
				{
					string colname = columns[i].ColumnName;
					if (string.IsNullOrEmpty(sColumns))
						sColumns = colname;
					else
						sColumns = sColumns + "," + colname;
				}
			}
			// The object goes into the special Obj column, given by variable name and placed last
			// in both lists.
			if (objectValue != null)
			{
				if (string.IsNullOrEmpty(sColumns))
					sColumns = "Obj";
				else
					sColumns += ",Obj";
			}

			// This loop must skip the same entries as the name loop above, or names and values
			// fall out of line.
			for (int i = 0; i < columnValues.Length; i++)
			{
				if (columnValues[i].GetType() != typeof(DBNull))
				{
					object val = columnValues[i];
					Type valType = val.GetType();
					if (valType == typeof(string))
					{
						if (String.Compare(columns[i].ColumnName, "Obj", StringComparison.OrdinalIgnoreCase) == 0)
							//  this is the strange scenario where we add a name 
							//  variable of a variable pointing to an object
							s = string.Format(CultureInfo.InvariantCulture, "{0}", val);
						else
						{
							//  if this is an embedded MITab expression, then
							//  dont put it in quotes, otherwise, do put it in
							//  quotes.
							if (val.ToString().IndexOf(@"""", StringComparison.Ordinal) == 0)
								//  This is an MITab expression - the condition
								//  is met if the entire statement is wrapped in
								//  qotes.
								s = string.Format(CultureInfo.InvariantCulture, "{0}", val);
							else
								s = @"""" + val.ToString().Replace(@"""", @"""""") + @"""";
						}
					}
					else if (valType == typeof(Boolean))
					{
						if ((Boolean)val == true)
							s = "1";
						else
							s = "0";
					}
					else if (valType == typeof(double))
					{
						double tmp = (double)val;
						// NaN and both infinities are written as 0.0, as the command syntax has no
						// literal for them.
						if (double.IsNaN(tmp))
							s = "0.0";
						else if (double.IsNegativeInfinity(tmp))
							s = "0.0";
						else if (double.IsPositiveInfinity(tmp))
							s = "0.0";
						else
							s = string.Format(CultureInfo.InvariantCulture, "{0}", val);
					}
					else if (valType == typeof(float))
					{
						s = string.Format(CultureInfo.InvariantCulture, "{0}", val);
					}
					else if (valType == typeof(decimal))
					{
						s = string.Format(CultureInfo.InvariantCulture, "{0}", val);
					}
					else if (valType == typeof(DateTime))
					{
						DateTime dt = (DateTime)val;
						// Dates become yyyyMMdd text, for example 2021-03-05 gives 20210305. Time
						// columns get HHmmssfff, and any other column gets the two joined.
						if (columns[i].DataType == ColumnType.Date)
							s = string.Format(CultureInfo.InvariantCulture, @"{0:0000}{1:00}{2:00}", dt.Year, dt.Month, dt.Day);
						else if (columns[i].DataType == ColumnType.Time)
							s = string.Format(CultureInfo.InvariantCulture, "{0:00}{1:00}{2:00}{3:000}", dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
						else
							s = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}",
												dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
					}
					else
						s = string.Format(CultureInfo.InvariantCulture, "{0}", val);


					if (bldArgs.Length > 0)
						bldArgs.Append(",");
					bldArgs.Append(s);
				}
			}

			if (objectValue != null)
			{
				if (bldArgs.Length > 0)
					bldArgs.Append(",");
				bldArgs.Append(objectValue.Name);
			}

			cmd = string.Format(CultureInfo.InvariantCulture,
				"Insert Into {0} ({1}) Values ({2})", _table.Name, sColumns, bldArgs.ToString());

			ret = _connection.DoRaw(cmd);
			return ret;
		}

		/// <summary>
		/// Deletes the row represented by this bookmark.
		/// </summary>
		/// <param name="bookmark">The bookmark to delete</param>
		/// <returns></returns>
		public bool Delete(MIBookmark bookmark)
		{
			string cmd = string.Format(CultureInfo.InvariantCulture,
				"Delete From {0} Where Rowid = {1}", _table.Name, bookmark.RowId + 1);

			return _connection.DoRaw(cmd);
		}
		/// <summary>
		/// Deletes the row at the absolute index.
		/// Not recommended, as the row id of each row
		/// is not guaranteed to be in order.
		/// </summary>
		/// <param name="index">Th row id</param>
		/// <returns></returns>
		public bool DeleteAbsolute(int index)
		{
			// Blocks index + 1 from overflowing; negative indexes are not rejected.
			if (index < Int32.MaxValue)
			{
				string cmd = string.Format(CultureInfo.InvariantCulture,
					"Delete From {0} Where Rowid = {1}", this._table.Name, index + 1);

				return _connection.DoRaw(cmd);
			}
			else
				return false;
		}
		/// <summary>
		/// Deletes a collection of rows that meet the
		/// specified criteria.
		/// </summary>
		/// <param name="whereClause">The where clause defines which rows to delete</param>
		/// <returns></returns>
		public bool DeleteWhere(string whereClause)
		{
			bool ret = false;
			string sCreateName = "_DeleteWhere";
			// The matching rows are selected into a temporary query, cleared, and the query is
			// closed. A null query means nothing is deleted and false is returned.
			MITable table = _connection.CreateTableQuery(
				string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1}", this._table.Name, whereClause),
				sCreateName
			);
			if (table != null)
			{
				ret = table.Rows.Clear();
				table.Close();
			}
			return ret;
		}
		/// <summary>
		/// Clears the entire contents of the current table.
		/// </summary>
		/// <returns></returns>
		public bool Clear()
		{
			return _connection.DoRaw("Delete From " + _table.Name);
		}

		/// <summary>
		/// This gives access to the current row of the table.
		/// </summary>
		public MICurrentRow CurrentRow
		{
			get
			{
				return _currentRow;
			}
		}

		/// <summary>
		/// This gives access to the current MIObject in the table, if
		/// any such member exists.
		/// </summary>
		public MIObject CurrentObject
		{
			get
			{
				if (_currentObject == null)
					_currentObject = new MIObject(this._connection);
				_currentObject.LoadObject(this._table);
				return _currentObject;
			}
		}
		/// <summary>
		/// Sets the record marker to the first record in the table.
		/// </summary>
		public void MoveFirst()
		{
			
			_connection.DoRaw("Fetch First From " + _table.Name);
			// After a relative fetch the position is unknown here, so RowId is set to -1, and a
			// Bookmark taken now carries -1.
			_currentRow.RowId = -1;
		}
		/// <summary>
		/// Sets the record marker to the last record in the table.
		/// </summary>
		public void MoveLast()
		{
			
			
			_connection.DoRaw("Fetch Last From " + _table.Name);
			_currentRow.RowId = -1;
		}
		/// <summary>
		/// Sets the record marker to the next record in the table.
		/// </summary>
		public void MoveNext()
		{
			_connection.DoRaw("Fetch Next From " + _table.Name);
			_currentRow.RowId = -1;
		}
		/// <summary>
		/// Sets the record marker to the previous record in the table.
		/// </summary>
		public void MovePrevious()
		{
			_connection.DoRaw("Fetch Prev From " + _table.Name);
			_currentRow.RowId = -1;
		}
		/// <summary>
		/// Sets the record marker to the record of the specified index.
		/// Valid range values include any integer from 0 to (Count - 1), 
		/// including 0 and Count - 1.
		/// </summary>
		public bool MoveAbsolute(int index)
		{
			bool ret = false;
			if (index < Int32.MaxValue)
			{
				ret = _connection.DoRaw(
					string.Format(CultureInfo.InvariantCulture, "Fetch Rec {0} From {1}", index + 1, _table.Name));
				// RowId is set even when the fetch fails.
				_currentRow.RowId = index;
			}
			else
				throw new ArgumentOutOfRangeException("index", Resource.ErrorIndexOutOfRange);
			return ret;
		}
		/// <summary>
		/// Moves to a specific bookmark position, that was obtained earlier
		/// by accessing the Bookmark property.
		/// </summary>
		/// <param name="bookmark">The bookmark to move to</param>
		public void MoveTo(MIBookmark bookmark)
		{	
			_connection.DoRaw(string.Format(CultureInfo.InvariantCulture, "Fetch Rec {0} From {1}", (bookmark.RowId + 1), _table.Name));
			_currentRow.RowId = bookmark.RowId;
		}

		/// <summary>
		/// True if the end of the table has been reached
		/// while iterating through the current table.
		/// </summary>
		public bool EndOfTable
		{
			get
			{
				return _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "EOT({0})", _table.Name)) == "T";
			}
		}

		/// <summary>
		/// This gets/sets a bookmark for the current row.
		/// A bookmark can be used to jump over to a row, using the
		/// MoveTo member function.
		/// </summary>
		public MIBookmark Bookmark
		{
			get
			{
				return new MIBookmark(_currentRow.RowId);
			}
			set
			{
				string cmd = string.Format(CultureInfo.InvariantCulture,
						"Fetch Rec {0} From {1}", value.RowId + 1, this._table.Name);
				_connection.DoRaw(cmd);
				_currentRow.RowId = value.RowId;
			}
		}
		/// <summary>
		/// Gets the total number of records in the current table.
		/// </summary>
		public int Count
		{
			get
			{
				int ret = 0;
				// The count goes through a scratch table that is closed afterwards; if the select
				// fails the count is 0.
				if (_connection.DoRaw("Select Count(*) From " + _table.Name + " Into _DataRowsetCount NoSelect"))
				{
					ret = int.Parse(_connection.EvalRaw("_DataRowsetCount.Col1"), CultureInfo.InvariantCulture);
					_connection.DoRaw("Close Table _DataRowsetCount");
				}
				return ret;
			}
		}

		public IEnumerator<MICurrentRow> Enumerate()
		{
			// The count is taken up front; the same _currentRow object is yielded each time, so
			// keep its values rather than the object.
			int count = this.Count;
			this.MoveFirst();
			for (int i = 0; i < count; i++)
			{
				yield return this._currentRow;
				this.MoveNext();
			}
		}

		#region IEnumerable<MICurrentRow> Members

		public IEnumerator<MICurrentRow> GetEnumerator()
		{
			return Enumerate();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return Enumerate();
		}

		#endregion
	}
}
