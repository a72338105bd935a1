/*
 * Reads every row of a column's table into arrays, converting each raw string to a requested type
 * and using a fallback value for rows that fail to convert. The distinct-value methods run a GROUP
 * BY query through the table's connection into a temporary table. They reuse the value-array
 * overloads to turn the result column into strings, then close that table. The range method runs a
 * Min/Max query the same way. Two overloads walk the rows with the table's MoveFirst/MoveNext
 * cursor and so move it; the others enumerate the row collection.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Galrono.Core.MIController
{
	public static class MIColumnExtension
	{
		/// <summary>
		/// Returns each row's raw string for this column in enumeration order; an empty table gives
		/// an empty array.
		/// </summary>
		public static string[] GetValueArray(this MIColumn column)
		{
			string columnName = column.ColumnName;
			MIRowCollection rowCollection = column.Table.Rows;
			List<string> values = new List<string>();

			foreach (MICurrentRow row in rowCollection)
			{
				values.Add(row.GetStringValue(columnName));
			}

			return values.ToArray();
		}

		/// <summary>
		/// Converts each row with invariant culture. A DateTime target goes through
		/// MIColumnUtility.ToDateTime, and a MinValue result (unrecognised length) becomes
		/// defaultValue. Other types go through Convert.ChangeType. Only the four caught exception
		/// types fall back to defaultValue; any other exception ends the whole call.
		/// </summary>
		public static T[] GetValueArray<T>(this MIColumn column, T defaultValue)
		{
			MITable table = column.Table;
			string columnName = column.ColumnName;

			Type objType = typeof(T);

			string value;
			bool isDateTime = objType == typeof(DateTime);

			DateTime dateTimeValue;

			MIRowCollection rowCollection = table.Rows;
			
			int rowCnt = rowCollection.Count;
			T[] resultValues = new T[rowCnt];

			int rowIndex = 0;
			foreach (MICurrentRow row in rowCollection)
			{
				value = row.GetStringValue(columnName);

				try
				{
					if (isDateTime)
					{
						dateTimeValue = MIColumnUtility.ToDateTime(value);

						if (dateTimeValue != DateTime.MinValue)
						{
							resultValues[rowIndex] = (T)(Convert.ChangeType(dateTimeValue, objType, System.Globalization.CultureInfo.InvariantCulture));
						}
						else
						{
							resultValues[rowIndex] = defaultValue;
						}
					}
					else
					{
						// InvalidCastException, ArgumentNullException, FormatException and
						// OverflowException all fall back to the default for that row.
						resultValues[rowIndex] = (T)(Convert.ChangeType(value, objType, System.Globalization.CultureInfo.InvariantCulture));
					}
				}
				catch (InvalidCastException)
				{
					resultValues[rowIndex] = defaultValue;
				}
				catch (ArgumentNullException)
				{
					resultValues[rowIndex] = defaultValue;
				}
				catch (FormatException)
				{
					resultValues[rowIndex] = defaultValue;
				}
				catch (OverflowException)
				{
					resultValues[rowIndex] = defaultValue;
				}

				++rowIndex;
			}

			return resultValues;
		}

		/// <summary>
		/// C# prefers this non-generic overload over GetValueArray&lt;T&gt; for a double argument
		/// such as double.NaN. NumberStyles.Any with invariant culture reads "1,234.5" as 1234.5; a
		/// row that fails to parse gets errorValue.
		/// </summary>
		public static double[] GetValueArray(this MIColumn column, double errorValue)
		{
			MITable table = column.Table;
			string columnName = column.ColumnName;

			int rowCnt = table.Rows.Count;
			double[] resultValues = new double[rowCnt];

			// Rewinds the table's shared row cursor; the loop then advances it once per row, so it
			// is left moved after the call.
			table.Rows.MoveFirst();

			for (int i = 0; i < rowCnt; ++i)
			{
				string value = table.Rows.CurrentRow.GetStringValue(columnName);

				if (double.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out resultValues[i]) == false)
				{
					resultValues[i] = errorValue;
				}

				table.Rows.MoveNext();
			}

			return resultValues;
		}

		/// <summary>
		/// Fills an object[] returned as Array, so elements are boxed converted values or
		/// errorValue rather than a typed array.
		/// </summary>
		public static Array GetValueArray(this MIColumn column, Type type, object errorValue)
		{
			MITable table = column.Table;
			string columnName = column.ColumnName;

			int rowCnt = table.Rows.Count;
			object[] resultValues = new object[rowCnt];

			table.Rows.MoveFirst();

			for (int i = 0; i < rowCnt; ++i)
			{
				string value = table.Rows.CurrentRow.GetStringValue(columnName);

				try
				{
					resultValues[i] = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
				}
				catch (InvalidCastException)
				{
					resultValues[i] = errorValue;
				}
				catch (ArgumentNullException)
				{
					resultValues[i] = errorValue;
				}
				catch (FormatException)
				{
					resultValues[i] = errorValue;
				}
				catch (OverflowException)
				{
					resultValues[i] = errorValue;
				}

				table.Rows.MoveNext();
			}

			return resultValues;
		}

		/// <summary>
		/// Returns null when the query yields no table. Decimal and Float become invariant strings,
		/// and rows that cannot be parsed become "NaN". Date, Time and DateTime use current-culture
		/// formats, with MinValue shown as an empty string. Other kinds keep their raw strings.
		/// </summary>
		public static string[] GetDistinctValueArray(this MIColumn column)
		{
			MITable table = column.Table;
			string columnName = column.ColumnName;

			string[] rslt;

			System.Collections.ArrayList values = new System.Collections.ArrayList();

			string distinctAlias = "_distinctItems";
			string distinctValue = "";

			// Column and table names are inserted into the query text as they stand.
			string query = string.Format(System.Globalization.CultureInfo.InvariantCulture, "SELECT {0} FROM {1} GROUP BY {0}", columnName, table.Name);
			MITable result = table.Connection.CreateTableQuery(query, distinctAlias);

			if (result == null)
			{
				return null;
			}

			MIColumn resultColumn = result.Columns[columnName];
			double[] decimalValueArray;
			DateTime[] dateValueArray;
			DateTime[] dateTimeValueArray;
			DateTime[] timeValueArray;
			int i;

			switch (resultColumn.DataType)
			{
				case ColumnType.Decimal:
				case ColumnType.Float:
					{
						decimalValueArray = resultColumn.GetValueArray(double.NaN);
						rslt = Array.ConvertAll(decimalValueArray, n => n.ToString(System.Globalization.CultureInfo.InvariantCulture));
						break;
					}
				case ColumnType.Date:
					{
						// Binds to GetValueArray<T> with T as DateTime, so raw values go through
						// MIColumnUtility.ToDateTime.
						dateValueArray = resultColumn.GetValueArray(DateTime.MinValue);
						rslt = Array.ConvertAll(dateValueArray, n => (n != DateTime.MinValue) ? n.ToShortDateString() : string.Empty);
						break;
					}
				case ColumnType.Time:
					{
						timeValueArray = resultColumn.GetValueArray(DateTime.MinValue);
						rslt = Array.ConvertAll(timeValueArray, n => (n != DateTime.MinValue) ? n.ToShortTimeString() : string.Empty);
						break;
					}
				case ColumnType.DateTime:
					{
						dateTimeValueArray = resultColumn.GetValueArray(DateTime.MinValue);
						rslt = Array.ConvertAll(dateTimeValueArray, n => (n != DateTime.MinValue) ? n.ToString() : string.Empty);
						break;
					}
				default:
					{
						rslt = resultColumn.GetValueArray();
						break;
					}
			}

			// Adds a value only when it differs from the one before it, so only adjacent repeats
			// collapse, such as equal strings produced by formatting: ["", "", "x"] becomes ["",
			// "x"]. The first entry is always added.
			for (i = 0; i < rslt.Length; ++i)
			{
				if (i == 0 || distinctValue != rslt[i])
				{
					distinctValue = rslt[i];
					values.Add(distinctValue);
				}
			}

			result.Close();

			return (string[])values.ToArray(typeof(string));
		}

		/// <summary>
		/// Follows the same steps as GetDistinctValueArray, with sortBy appended as the ORDER BY
		/// clause. All three date and time kinds are formatted by MIColumnUtility.ToDateTimeString.
		/// </summary>
		public static string[] GetSortedDistinctValueArray(this MIColumn column, string sortBy)
		{
			MITable table = column.Table;
			string columnName = column.ColumnName;

			string[] rslt;

			System.Collections.ArrayList values = new System.Collections.ArrayList();

			string distinctAlias = "_distinctItems";
			string distinctValue = "";

			string query = string.Format(System.Globalization.CultureInfo.InvariantCulture, "SELECT {0} FROM {1} GROUP BY {0} ORDER BY {2}", columnName, table.Name, sortBy);
			MITable result = table.Connection.CreateTableQuery(query, distinctAlias);

			if (result == null)
			{
				return null;
			}

			MIColumn resultColumn = result.Columns[columnName];
			double[] decimalValueArray;
			DateTime[] dateTimeValueArray;
			int i;

			switch (resultColumn.DataType)
			{
				case ColumnType.Decimal:
				case ColumnType.Float:
					{
						decimalValueArray = resultColumn.GetValueArray(double.NaN);
						rslt = Array.ConvertAll(decimalValueArray, n => n.ToString(System.Globalization.CultureInfo.InvariantCulture));
						break;
					}
				case ColumnType.Date:
				case ColumnType.Time:
				case ColumnType.DateTime:
					{
						dateTimeValueArray = resultColumn.GetValueArray(DateTime.MinValue);
						rslt = Array.ConvertAll(dateTimeValueArray, n => (n != DateTime.MinValue) ? MIColumnUtility.ToDateTimeString(n) : string.Empty);
						break;
					}
				default:
					{
						rslt = resultColumn.GetValueArray();
						break;
					}
			}

			for (i = 0; i < rslt.Length; ++i)
			{
				if (i == 0 || distinctValue != rslt[i])
				{
					distinctValue = rslt[i];
					values.Add(distinctValue);
				}
			}

			result.Close();

			return (string[])values.ToArray(typeof(string));
		}

		/// <summary>
		/// Each value passes through Str$ then Val before Min and Max; the two results are read
		/// back from "_TableMinMax" by column name with EvalRaw. If the query gives no table, both
		/// outs are 0.0 and the result is false. A conversion failure propagates, but the finally
		/// block still closes the table.
		/// </summary>
		public static bool GetValueRange(this MIColumn column, out double minValue, out double maxValue)
		{
			MITable table = column.Table;
			string columnName = column.ColumnName;
			bool rslt = false;

			string query =
				string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"Select Min(Val(Str$({0}))), Max(Val(Str$({0}))) From {1}",
				columnName, table.Name);
			MITable result = table.Connection.CreateTableQuery(query, "_TableMinMax");

			if (result != null)
			{
				try
				{
					minValue = Convert.ToDouble(table.Connection.EvalRaw("_TableMinMax.Col1"), System.Globalization.CultureInfo.InvariantCulture);
					maxValue = Convert.ToDouble(table.Connection.EvalRaw("_TableMinMax.Col2"), System.Globalization.CultureInfo.InvariantCulture);
					rslt = true;
				}
				finally
				{
					result.Close();
				}
			}
			else
			{
				minValue = 0.0;
				maxValue = 0.0;
				rslt = false;
			}

			return rslt;
		}
	}
}
