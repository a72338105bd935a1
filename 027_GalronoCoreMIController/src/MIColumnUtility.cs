/*
 * Converts between the column-type enum, .NET types, type-name strings and DataColumn metadata,
 * and between DateTime and the raw and display strings used for dates and times. Raw values are
 * digit strings whose trimmed length marks a date (8), a time (9) or a date-time (17). ToDateTime
 * parses them, and the value-array extension methods call it. Time-only values sit on January 1 of
 * TimeOnlyYear, which lets ToDateTimeString(DateTime) recognise them. DateTime.MinValue stands for
 * an empty or unreadable value throughout.
 */
using System;
using System.Data;

namespace Galrono.Core.MIController
{
	public static class MIColumnUtility
	{
		/// <summary>
		/// ToDateTime and FromDateTimeString put time-only values in this year, and
		/// ToDateTimeString(DateTime) prints any value in this year as a time alone.
		/// </summary>
		public const int TimeOnlyYear = 1901;

		/// <summary>
		/// Keys that GetColumnType looks for in DataColumn.ExtendedProperties to tell Date, Time
		/// and DateTime apart; only the presence of a key is checked, not its value.
		/// </summary>
		public const string DataColumnDateOnlyMarker = "DateOnly";
		public const string DataColumnTimeOnlyMarker = "TimeOnly";
		public const string DataColumnDateTimeMarker = "DateTime";

		/// <summary>
		/// Returns an empty string, a default DateTime (equal to DateTime.MinValue), 0.0 for
		/// Decimal, Float and Graphic, 0, or false. SmallInt yields a boxed int, while
		/// ColumnTypeToSystemType maps SmallInt to short. Kinds not listed return null.
		/// </summary>
		public static object ColumnTypeNullValue(ColumnType type)
		{
			switch (type)
			{
				case ColumnType.Char:
					{
						return string.Empty;
					}

				case ColumnType.Date:
				case ColumnType.Time:
				case ColumnType.DateTime:
					{
						return new DateTime();
					}

				case ColumnType.Decimal:
					{
						return default(double);
					}

				case ColumnType.Float:
					{
						return default(double);
					}

				case ColumnType.Graphic:
					{
						return default(double);
					}

				case ColumnType.Integer:
					{
						return default(int);
					}

				case ColumnType.Logical:
					{
						return default(bool);
					}

				case ColumnType.SmallInt:
					{
						return default(int);
					}
			}

			return null;
		}

		/// <summary>
		/// Writes one .NET type per input at the same index. Date, Time and DateTime all become
		/// DateTime, so that distinction is lost, and unlisted kinds become double.
		/// </summary>
		public static Type[] ColumnTypeToSystemType(params ColumnType[] typeArray)
		{
			Type[] rslt;

			int resultIndex = 0;

			rslt = new Type[typeArray.Length];

			foreach (ColumnType type in typeArray)
			{
				switch (type)
				{
					case ColumnType.Char:
						{
							rslt[resultIndex] = typeof(string);
							break;
						}

					case ColumnType.Date:
					case ColumnType.Time:
					case ColumnType.DateTime:
						{
							rslt[resultIndex] = typeof(DateTime);
							break;
						}

					case ColumnType.Decimal:
						{
							rslt[resultIndex] = typeof(double);
							break;
						}

					case ColumnType.Float:
						{
							rslt[resultIndex] = typeof(double);
							break;
						}

					case ColumnType.Graphic:
						{
							rslt[resultIndex] = typeof(double);
							break;
						}

					case ColumnType.Integer:
						{
							rslt[resultIndex] = typeof(int);
							break;
						}

					case ColumnType.Logical:
						{
							rslt[resultIndex] = typeof(bool);
							break;
						}

					case ColumnType.SmallInt:
						{
							rslt[resultIndex] = typeof(short);
							break;
						}

					default:
						{
							rslt[resultIndex] = typeof(double);
							break;
						}
				}

				++resultIndex;
			}

			return rslt;
		}

		/// <summary>
		/// Branch order matters. Char and Decimal match anywhere in the name, so "Char(20)" gives
		/// Char and "Decimal(10,2)" gives Decimal. The rest need an exact case-insensitive match,
		/// so "datetime" is not caught by the "date" test. Unrecognised names become Float.
		/// </summary>
		public static ColumnType[] ColumnTypeToColumnType(params string[] typeArray)
		{
			ColumnType[] rslt;

			int resultIndex = 0;

			rslt = new ColumnType[typeArray.Length];

			foreach (string type in typeArray)
			{
				if (type.IndexOf("Char", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					rslt[resultIndex] = ColumnType.Char;
				}
				else if (string.Compare(type, "date", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = ColumnType.Date;
				}
				else if (string.Compare(type, "time", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = ColumnType.Time;
				}
				else if (string.Compare(type, "datetime", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = ColumnType.DateTime;
				}
				else if (type.IndexOf("Decimal", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					rslt[resultIndex] = ColumnType.Decimal;
				}
				else if (string.Compare(type, "float", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = ColumnType.Float;
				}
				else if (string.Compare(type, "graphic", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = ColumnType.Graphic;
				}
				else if (string.Compare(type, "integer", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = ColumnType.Integer;
				}
				else if (string.Compare(type, "logical", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = ColumnType.Logical;
				}
				else if (string.Compare(type, "smallint", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = ColumnType.SmallInt;
				}
				else
				{
					rslt[resultIndex] = ColumnType.Float;
				}

				++resultIndex;
			}

			return rslt;
		}

		/// <summary>
		/// Uses the same matching order as ColumnTypeToColumnType but returns .NET types;
		/// unrecognised names become double.
		/// </summary>
		public static Type[] ColumnTypeToSystemType(params string[] typeArray)
		{
			Type[] rslt;

			int resultIndex = 0;

			rslt = new Type[typeArray.Length];

			foreach (string type in typeArray)
			{
				if (type.IndexOf("Char", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					rslt[resultIndex] = typeof(string);
				}
				else if (string.Compare(type, "date", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = typeof(DateTime);
				}
				else if (string.Compare(type, "time", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = typeof(DateTime);
				}
				else if (string.Compare(type, "datetime", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = typeof(DateTime);
				}
				else if (type.IndexOf("Decimal", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					rslt[resultIndex] = typeof(double);
				}
				else if (string.Compare(type, "float", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = typeof(double);
				}
				else if (string.Compare(type, "graphic", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = typeof(double);
				}
				else if (string.Compare(type, "integer", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = typeof(int);
				}
				else if (string.Compare(type, "logical", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = typeof(bool);
				}
				else if (string.Compare(type, "smallint", StringComparison.OrdinalIgnoreCase) == 0)
				{
					rslt[resultIndex] = typeof(short);
				}
				else
				{
					rslt[resultIndex] = typeof(double);
				}

				++resultIndex;
			}

			return rslt;
		}

		public static ColumnType[] SystemTypeToColumnType(params Type[] typeArray)
		{
			ColumnType[] rslt;

			int resultIndex = 0;

			rslt = new ColumnType[typeArray.Length];

			foreach (Type type in typeArray)
			{
				if (type == typeof(string))
				{
					rslt[resultIndex] = ColumnType.Char;
				}
				else if (type == typeof(DateTime))
				{
					// Reads the shared connection's MapInfoVersion for every DateTime element: 900
					// or above maps to DateTime, below that to Date.
					if (GalronoConnection.Instance.MapInfoVersion >= 900)
					{
						rslt[resultIndex] = ColumnType.DateTime;	
					}
					else
					{
						rslt[resultIndex] = ColumnType.Date;
					}
					
				}
				else if (type == typeof(double))
				{
					rslt[resultIndex] = ColumnType.Float;
				}
				else if (type == typeof(int))
				{
					rslt[resultIndex] = ColumnType.Integer;
				}
				else if (type == typeof(bool))
				{
					rslt[resultIndex] = ColumnType.Logical;
				}
				else if (type == typeof(short))
				{
					rslt[resultIndex] = ColumnType.SmallInt;
				}
				else
				{
					rslt[resultIndex] = ColumnType.Char;
				}

				++resultIndex;
			}

			return rslt;
		}

		/// <summary>
		/// Checks the markers in the order DateOnly, TimeOnly, DateTime, so a column carrying
		/// several takes the first one found. A DateTime column with no marker counts as Date, and
		/// unlisted types become Char.
		/// </summary>
		public static ColumnType GetColumnType(DataColumn column)
		{
			Type type = column.DataType;
			ColumnType rslt;

			if (type == typeof(string))
			{
				rslt = ColumnType.Char;
			}
			else if (type == typeof(DateTime))
			{
				if (column.ExtendedProperties.Contains(DataColumnDateOnlyMarker))
				{
					rslt = ColumnType.Date;
				}
				else if (column.ExtendedProperties.Contains(DataColumnTimeOnlyMarker))
				{
					rslt = ColumnType.Time;
				}
				else if (column.ExtendedProperties.Contains(DataColumnDateTimeMarker))
				{
					rslt = ColumnType.DateTime;
				}
				else
				{
					rslt = ColumnType.Date;
				}
			}
			else if (type == typeof(double))
			{
				rslt = ColumnType.Float;
			}
			else if (type == typeof(int))
			{
				rslt = ColumnType.Integer;
			}
			else if (type == typeof(bool))
			{
				rslt = ColumnType.Logical;
			}
			else if (type == typeof(short))
			{
				rslt = ColumnType.SmallInt;
			}
			else
			{
				rslt = ColumnType.Char;
			}

			return rslt;
		}

		/// <summary>
		/// MinValue gives an empty string, and year TimeOnlyYear gives the time alone. Exact
		/// midnight to the second gives the short date, and anything else gives the short date, a
		/// space and the time.
		/// </summary>
		public static string ToDateTimeString(DateTime dateTime)
		{
			if (dateTime == DateTime.MinValue)
			{
				return string.Empty;
			}

			string rslt;

			if (dateTime.Year == TimeOnlyYear)
			{
				TimeSpan ts = dateTime.TimeOfDay;
				rslt = ts.ToString();
				// TimeSpan.ToString shows seven fractional digits when there is a fraction, and
				// dropping the last four keeps milliseconds: 13:45:30.1230000 becomes
				// 13:45:30.123.
				if (rslt.IndexOf('.') > 0)
				{
					rslt = rslt.Substring(0, rslt.Length - 4);
				}
				return rslt;
			}
			else if (dateTime.Hour == 0 && dateTime.Minute == 0 && dateTime.Second == 0)
			{
				return dateTime.ToShortDateString();
			}
			else
			{
				string ts;
				ts = dateTime.TimeOfDay.ToString();
				if (ts.IndexOf('.') > 0)
				{
					ts = ts.Substring(0, ts.Length - 4);
				}
				return dateTime.ToShortDateString() + " " + ts;
			}
		}

		/// <summary>
		/// NoCurrentDateDefault gives a time-only string the date 0001-01-01 instead of today, and
		/// adding 1900 years moves it into TimeOnlyYear. For example "14:30" becomes 14:30 in 1901,
		/// which ToDateTimeString prints as a time. Null or empty input returns MinValue;
		/// unparsable text throws FormatException.
		/// </summary>
		public static DateTime FromDateTimeString(string dateTime)
		{
			if (string.IsNullOrEmpty(dateTime))
			{
				return DateTime.MinValue;
			}

			DateTime rslt = DateTime.Parse(dateTime, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.NoCurrentDateDefault);
			
			if (rslt.Year == 1 && rslt.Month == 1 && rslt.Day == 1)
			{
				rslt = rslt.AddYears(1900);
			}

			return rslt;
		}

		/// <summary>
		/// Wraps a month-first, 24-hour value with milliseconds in '#' signs; invariant culture
		/// keeps the separators fixed.
		/// </summary>
		public static string ToUSDateTimeString(DateTime dateTime)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "#{0:MM/dd/yyyy HH:mm:ss.fff}#", dateTime);
		}

		public static string ToDateTimeString(string mapInfoDateTimeValue)
		{
			DateTime dateTime = ToDateTime(mapInfoDateTimeValue);

			if (dateTime == DateTime.MinValue)
			{
				return string.Empty;
			}

			// The trimmed length selects the output format: 8 is a date, 9 a time, 17 a date and time.
			switch (mapInfoDateTimeValue.Trim().Length)
			{
				case 8:
					{
						// Date.
						return dateTime.ToShortDateString();
					}

				case 9:
					{
						// Time.
						return dateTime.ToShortTimeString();
					}

				case 17:
					{
						// DateTime.
						return dateTime.ToString();
					}

				default:
					{
						return dateTime.ToString();
					}
			}
		}

		/// <summary>
		/// Reads digits by position after trimming. Eight characters are yyyyMMdd, nine are
		/// HHmmssfff on January 1 of TimeOnlyYear, and seventeen are yyyyMMddHHmmssfff; "143005250"
		/// gives 14:30:05.250. Empty input or any other length returns MinValue. Non-digits throw
		/// FormatException from Convert.ToInt32, and out-of-range parts throw
		/// ArgumentOutOfRangeException from the DateTime constructor.
		/// </summary>
		public static DateTime ToDateTime(string mapInfoDateTimeValue)
		{
			DateTime rslt;

			string val = mapInfoDateTimeValue.Trim();

			switch (val.Length)
			{
				case 8:
					{
						// Date.
						rslt = new DateTime(

							Convert.ToInt32(val.Substring(0, 4), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(4, 2), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(6, 2), System.Globalization.CultureInfo.InvariantCulture));

						break;
					}

				case 9:
					{
						// Time.
						rslt = new DateTime(
							TimeOnlyYear,
							1,
							1,
							Convert.ToInt32(val.Substring(0, 2), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(2, 2), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(4, 2), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(6, 3), System.Globalization.CultureInfo.InvariantCulture));

						break;
					}

				case 17:
					{
						// DateTime.
						rslt = new DateTime(

							Convert.ToInt32(val.Substring(0, 4), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(4, 2), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(6, 2), System.Globalization.CultureInfo.InvariantCulture),

							Convert.ToInt32(val.Substring(8, 2), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(10, 2), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(12, 2), System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToInt32(val.Substring(14, 3), System.Globalization.CultureInfo.InvariantCulture));

						break;
					}

				default:
					{
						rslt = DateTime.MinValue;
						break;
					}
			}

			return rslt;
		}
	}
}
