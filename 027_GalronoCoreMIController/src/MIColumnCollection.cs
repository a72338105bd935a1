using System;
using System.Collections.Generic;
using System.Text;

namespace Galrono.Core.MIController
{
	/// <summary>
	/// Column list of one table, filled lazily from the application and emptied before any change
	/// to the table's structure, so the next read counts the columns again.
	/// </summary>
	public class MIColumnCollection : ICollection<MIColumn>
	{
		#region Private Member

		MIProConnection _connection;
		MITable _table;
		List<MIColumn> _columnList;

		#endregion
		public MIColumnCollection(MITable table)
		{
			_table = table;
			_connection = table.Connection;
			_columnList = new List<MIColumn>();
		}

		#region Derived Class Supported

		public MIProConnection Connection
		{
			get
			{
				return _connection;
			}
		}

		public MITable Table
		{
			get
			{
				return _table;
			}
		}

		/// <summary>
		/// Returns a MIColumn at the desginated index.
		/// </summary>
		/// <param name="index">The index of the column</param>
		/// <returns></returns>
		public MIColumn this[int index]
		{
			get
			{
				// Fills the list on first use; an out of range index throws from the list and is
				// not checked here.
				LoadColumnList();
				return _columnList[index];
			}
		}

		/// <summary>
		/// Returns a MIColumn with the specified column name.
		/// This method will not throw an exception if the
		/// column is not found - rather, it will return a
		/// null value.
		/// </summary>
		/// <param name="columnName">The column name</param>
		/// <returns></returns>
		public MIColumn this[string columnName]
		{
			get
			{
				this.LoadColumnList();
				foreach (MIColumn column in _columnList)
				{
					if (String.Compare(column.ColumnName, columnName, StringComparison.OrdinalIgnoreCase) == 0)
						return column;
				}
				return null;
			}
		}

		public int IndexOf(string columnName)
		{
			int index;

			// ColumnInfo numbers columns from 1, so one is subtracted to give a zero based index;
			// an empty reply is taken to mean the column was not found and gives -1.
			string result = _connection.EvalRaw(string.Format(System.Globalization.CultureInfo.InvariantCulture, "ColumnInfo({0}, {1}, {2})", _table.Name, columnName, 2));
			if (string.IsNullOrEmpty(result))
				index = -1;
			else
				index = Convert.ToInt32(result, System.Globalization.CultureInfo.InvariantCulture) - 1;
			return index;
		}
		/// <summary>
		/// Adds a column to the current table.
		/// </summary>
		/// <param name="columnName">The name of the column to add</param>
		/// <param name="columnType">The type of column to add, in native syntax.</param>
		/// <returns></returns>
		public bool Add(string columnName, string columnType)
		{
			// The cache is emptied before the command runs, so it is rebuilt on next access even
			// if the command fails.
			this.ClearColumnList();
			string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Alter Table {0} (Add {1} {2})", _table.Name, columnName, columnType);
			return _connection.DoRaw(cmd);
		}

		/// <summary>
		/// Removes a column with the given name.
		/// </summary>
		/// <param name="columnName"></param>
		/// <returns></returns>
		public bool Remove(string columnName)
		{
			this.ClearColumnList();
			string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Alter Table {0} (Drop {1})", _table.Name, columnName);
			return _connection.DoRaw(cmd);
		}

		public bool RemoveAt(int index)
		{
			LoadColumnList();
			string columnName = _columnList[index].ColumnName;

			// Remove already empties the cache before dropping, so this second clear only matters
			// if something refilled it in between.
			bool ret = this.Remove(columnName);
			if (ret)
				this.ClearColumnList();
			return ret;
		}

		public bool AddTemp(string columnName, string columnType, MITable sourceTable, string expression)
		{
			this.ClearColumnList();
			// Adds a column to this table whose values come from an expression over sourceTable.
			string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Add Column {0} ({1} {2}) From {3} Set To {4}", this._table.Name, columnName, columnType, sourceTable.Name, expression);
			return _connection.DoRaw(cmd);
		}

		/// <summary>
		/// This is used to reorder the table columns.
		/// </summary>
		/// <param name="fieldsInOrder">Params array of column names in their new order in the table</param>
		/// <returns></returns>
		public bool SetOrder(params string[] fieldsInOrder)
		{
			ClearColumnList();
			StringBuilder bld = new StringBuilder();
			bld.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "Alter Table {0} (Order ", this._table.Name);

			for (int i = 0; i < fieldsInOrder.Length; i++)
			{
				// Each name is passed as a format string, so a name containing braces would be
				// read as a format item.
				bld.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, fieldsInOrder[i]);
				if (i < fieldsInOrder.Length - 1)
					bld.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ", ");
			}
			bld.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ")");
			return _connection.DoRaw(bld.ToString());
		}

		#endregion

		#region ICollection Implementation

		public int Count
		{
			get
			{
				// The selection pseudo table reports the column count of the selection's base
				// table instead of querying itself.
				if (_table.Name == "* Selection *")
					return _connection.SelectionBaseTable.Columns.Count;
				LoadColumnList();
				return _columnList.Count;
			}
		}
		//  Dynamic method to populate the internal columnList.
		private void LoadColumnList()
		{
			// An empty list is read as "not loaded", so a table with no columns asks the
			// application again on every access.
			if (_columnList.Count == 0)
			{
				// TableInfo attribute 4 is read as the column count; a non numeric reply makes
				// Convert throw.
				int count = Convert.ToInt32(
						this._connection.EvalRaw(string.Format(System.Globalization.CultureInfo.InvariantCulture, "TableInfo({0}, {1})", this._table.Name, 4)),
						System.Globalization.CultureInfo.InvariantCulture);
				for (int i = 0; i < count; i++)
				{
					this._columnList.Add(new MIColumn(_table, i));
				}
			}
		}

		public List<MIColumn> ColumnList
		{
			get
			{
				return _columnList;
			}
		}
		//  Clear the column list, forcing the next property iteration
		//  to refresh the column collection.
		private void ClearColumnList()
		{
			this._columnList.Clear();
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return new MIDataColumnEnum(this);
		}

		#endregion

		#region ICollection<MIColumn> Members

		public void Add(MIColumn item)
		{
			throw new NotSupportedException();
		}

		public void Clear()
		{
			throw new NotSupportedException();
		}

		public bool Contains(MIColumn item)
		{
			// Only columns of a table with the same name, ignoring case, can match; the column
			// name is also compared ignoring case.
			if (String.Compare(item.Table.Name, _table.Name, StringComparison.OrdinalIgnoreCase) == 0)
			{
				this.LoadColumnList();
				string sItem = item.ColumnName.ToUpperInvariant();
				foreach (MIColumn column in _columnList)
				{
					if (column.ColumnName.ToUpperInvariant() == sItem)
						return true;
				}
			}
			return false;
		}

		public void CopyTo(MIColumn[] array, int arrayIndex)
		{
			// No bounds check is made, so a short array throws part way through after some
			// elements are already written.
			foreach (MIColumn column in this)
			{
				array.SetValue(column, arrayIndex);
				arrayIndex++;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return _table.IsReadOnly;
			}
		}

		public bool Remove(MIColumn item)
		{
			ClearColumnList();
			string cmd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Alter Table {0} (Drop {1})", _table.Name, item.ColumnName);
			return _connection.DoRaw(cmd);
		}

		#endregion

		#region IEnumerable<MIColumn> Members

		IEnumerator<MIColumn> IEnumerable<MIColumn>.GetEnumerator()
		{
			LoadColumnList();
			return _columnList.GetEnumerator();
		}

		#endregion

		#region MIDataColumnEnum Class
		internal class MIDataColumnEnum : System.Collections.IEnumerator
		{
			private int _currentIndex;
			private int _count;
			private MIColumnCollection _collection;

			public MIDataColumnEnum(MIColumnCollection collection)
			{
				_collection = collection;
				// The count is taken once when the enumerator is made, so columns added or dropped
				// later are not seen by it.
				_count = _collection.Count;
				_currentIndex = -1;
			}
			#region IEnumerator Members

			public object Current
			{
				get
				{
					return _collection[_currentIndex];
				}
			}

			public bool MoveNext()
			{
				_currentIndex++;
				if (_currentIndex >= _count)
					return false;
				return true;
			}

			public void Reset()
			{
				_currentIndex = -1;
			}

			#endregion
		}
		#endregion
	}
}
