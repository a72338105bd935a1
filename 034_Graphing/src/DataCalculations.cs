using System;
using Galrono.Graph.PointData;

namespace Graphing
{
	/// <summary>
	/// Value clean-ups on a column of a table store, the store-side counterparts of
	/// Galrono.DatabaseView's DataTable ones. The value array is the column read as numbers
	/// (GetFieldValueArray), lined up with the rows; the methods write the replaced values back and
	/// keep the array in step. A table store has no row states, so every row is open to change.
	/// </summary>
	public static class DataCalculations
	{
		/// <summary>The column as numbers; a value that doesn't convert reads as nullValue.</summary>
		public static double[] GetFieldValueArray(ITableStore table, string columnName, double nullValue)
		{
			int columnIndex = table.Columns.IndexOf(columnName);
			double[] values = new double[table.RowCount];
			for (int j = 0; j < values.Length; j++)
			{
				try { values[j] = Convert.ToDouble(table[j, columnIndex]); }
				catch { values[j] = nullValue; }
			}
			return values;
		}

		private static int Replace(ITableStore table, double[] values, string field, Func<double, bool> test, Func<double, double> replace)
		{
			int columnIndex = table.Columns.IndexOf(field);
			int count = 0;
			for (int j = 0; j < values.Length; j++)
			{
				if (test(values[j]))
				{
					values[j] = replace(values[j]);
					table[j, columnIndex] = values[j];
					count++;
				}
			}
			return count;
		}

		public static int DataTableReplaceNegatives(ITableStore table, double[] values, string field, double replaceWith, bool dontChangeModifiedRows)
		{
			return Replace(table, values, field, v => v < 0.0, v => replaceWith);
		}

		/// <summary>Negative values times scale, e.g. -4 with 0.5 becomes -2.</summary>
		public static int DataTableScaleNegatives(ITableStore table, double[] values, string field, double scale, bool dontChangeModifiedRows)
		{
			return Replace(table, values, field, v => v < 0.0, v => v * scale);
		}

		/// <summary>Values that are not numbers (NaN); date columns are left as they are.</summary>
		public static int DataTableReplaceNonNumeric(ITableStore table, double[] values, string field, double replaceWith, bool dontChangeModifiedRows)
		{
			if (table.Columns[field].DataType == typeof(DateTime))
				return 0;
			return Replace(table, values, field, v => double.IsNaN(v), v => replaceWith);
		}

		public static int DataTableReplaceValue(ITableStore table, double[] values, string field, double testValue, double replaceWith, bool dontChangeModifiedRows)
		{
			return Replace(table, values, field, v => v == testValue, v => replaceWith);
		}

		/// <summary>Cells whose text equals testValue take replaceWith, converted to the column's type.</summary>
		public static int DataTableReplaceValue(ITableStore table, string field, string testValue, string replaceWith, bool dontChangeModifiedRows)
		{
			int columnIndex = table.Columns.IndexOf(field);
			Type type = table.Columns[columnIndex].DataType;
			int count = 0;
			for (int j = 0; j < table.RowCount; j++)
			{
				object value = table[j, columnIndex];
				if (value != null && value != DBNull.Value && Convert.ToString(value) == testValue)
				{
					table[j, columnIndex] = Convert.ChangeType(replaceWith, type);
					count++;
				}
			}
			return count;
		}
	}
}
