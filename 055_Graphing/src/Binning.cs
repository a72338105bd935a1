using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>A group key made of several bins (the bins a record's time span covers).</summary>
    public interface IBinResult
    {
        int Count { get; }
        object this[int index] { get; }
        bool Contains(string description);
    }

    /// <summary>The time bins (their start times) a record's span covers, first to last.</summary>
    public class BinResult : IBinResult
    {
        public BinResult(object[] items)
        {
            Items = items;
        }

        /// <summary>The bins' start times (DateTime).</summary>
        public object[] Items { get; private set; }
        public int Count { get { return Items.Length; } }
        public object this[int index] { get { return Items[index]; } }

        public bool Contains(string description)
        {
            return Items.Any(i => i.ToString() == description);
        }

        public override bool Equals(object obj)
        {
            BinResult other = obj as BinResult;
            return other != null && Items.SequenceEqual(other.Items);
        }

        public override int GetHashCode()
        {
            int hash = Items.Length;
            foreach (object item in Items)
                hash = hash * 31 + item.GetHashCode();
            return hash;
        }
    }

    /// <summary>Compares group keys as equal when they cover the same bins.</summary>
    public class BinResultComparer : IEqualityComparer<object>
    {
        public new bool Equals(object x, object y)
        {
            return object.Equals(x, y);
        }

        public int GetHashCode(object obj)
        {
            return obj == null ? 0 : obj.GetHashCode();
        }
    }

    /// <summary>A named range of values.</summary>
    public class BinRange
    {
        public BinRange(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    /// <summary>A group key made of several ranges.</summary>
    public class BinRangeResult
    {
        public BinRangeResult(BinRange[] items)
        {
            Items = items;
        }

        public BinRange[] Items { get; private set; }

        public bool Contains(string description)
        {
            return Items.Any(i => i.Description == description);
        }
    }

    /// <summary>A group whose members are added after it is made, under a key that can be changed.</summary>
    public class MutliGrouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        private readonly List<TElement> _elements = new List<TElement>();

        public TKey Key { get; set; }

        public void AddRange(IEnumerable<TElement> elements)
        {
            _elements.AddRange(elements);
        }

        public IEnumerator<TElement> GetEnumerator()
        {
            return _elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Orders cell values: nulls first, then numbers by value, then dates, then text.</summary>
    public class GroupComparer : IComparer<object>
    {
        private static int Rank(object value)
        {
            if (value == null || value is DBNull)
                return 0;
            if (DataOperations.IsNumericType(value.GetType()))
                return 1;
            if (value is DateTime)
                return 2;
            return 3;
        }

        public int Compare(object x, object y)
        {
            int rx = Rank(x), ry = Rank(y);
            if (rx != ry)
                return rx.CompareTo(ry);
            switch (rx)
            {
                case 0: return 0;
                case 1: return Convert.ToDouble(x).CompareTo(Convert.ToDouble(y));
                case 2: return ((DateTime)x).CompareTo((DateTime)y);
                default: return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }
    }

    /// <summary>Colour models.</summary>
    public static class ColorSpace
    {
        /// <summary>A colour by hue (0-360), saturation and lightness (0-1).</summary>
        public class HSL
        {
            public HSL(float hue, float saturation, float lightness)
            {
                Hue = hue;
                Saturation = saturation;
                Lightness = lightness;
            }

            public float Hue { get; set; }
            public float Saturation { get; set; }
            public float Lightness { get; set; }

            public Color RGB
            {
                get
                {
                    float c = (1 - Math.Abs(2 * Lightness - 1)) * Saturation;
                    float h = (Hue % 360) / 60f;
                    float x = c * (1 - Math.Abs(h % 2 - 1));
                    float r = 0, g = 0, b = 0;
                    if (h < 1) { r = c; g = x; }
                    else if (h < 2) { r = x; g = c; }
                    else if (h < 3) { g = c; b = x; }
                    else if (h < 4) { g = x; b = c; }
                    else if (h < 5) { r = x; b = c; }
                    else { r = c; b = x; }
                    float m = Lightness - c / 2;
                    return Color.FromArgb((int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255));
                }
            }
        }
    }

    /// <summary>
    /// Puts date and time values into bins: a bin is named by its start; the cyclic bins (month
    /// of year, day of week, hour of day ...) use the year 1901, as AoristicGroupedPlot lists them.
    /// </summary>
    public static class BinningMethods
    {
        public static readonly string[] MONTHS = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames.Take(12).ToArray();
        public static readonly string[] WEEKDAYS = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;

        private static bool TryDate(object value, out DateTime date)
        {
            date = DateTime.MinValue;
            if (value == null || value is DBNull)
                return false;
            if (value is DateTime)
            {
                date = (DateTime)value;
                return true;
            }
            return DateTime.TryParse(value.ToString(), out date);
        }

        /// <summary>The start of the bin the time falls in.</summary>
        public static DateTime BinStart(DateTime dt, DateTimeGrouping grouping)
        {
            switch (grouping)
            {
                case DateTimeGrouping.Year: return new DateTime(dt.Year, 1, 1);
                case DateTimeGrouping.Months: return new DateTime(dt.Year, dt.Month, 1);
                case DateTimeGrouping.Weeks:
                    DateTime week = dt.Date;
                    while (week.DayOfWeek != DayOfWeek.Monday)
                        week = week.AddDays(-1);
                    return week;
                case DateTimeGrouping.Days: return dt.Date;
                case DateTimeGrouping.Hours: return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
                case DateTimeGrouping.Minutes: return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
                case DateTimeGrouping.Month: return new DateTime(1901, dt.Month, 1);
                case DateTimeGrouping.DayOfYear: return new DateTime(1901, 1, 1).AddDays(dt.DayOfYear - 1);
                case DateTimeGrouping.DayOfMonth: return new DateTime(1901, 12, dt.Day);
                case DateTimeGrouping.DayOfWeek: return new DateTime(1901, 1, 6).AddDays((int)dt.DayOfWeek);
                case DateTimeGrouping.AmPm: return new DateTime(1901, 1, 1, dt.Hour < 12 ? 0 : 12, 1, 0);
                case DateTimeGrouping.Hour: return new DateTime(1901, 1, 1, dt.Hour, 0, 0);
                case DateTimeGrouping.Minute: return new DateTime(1901, 1, 1, 0, dt.Minute, 0);
                case DateTimeGrouping.Second: return new DateTime(1901, 1, 1, 0, 0, dt.Second);
                default: return dt;
            }
        }

        /// <summary>The start of the bin after the one starting at start.</summary>
        public static DateTime NextBin(DateTime start, DateTimeGrouping grouping)
        {
            switch (grouping)
            {
                case DateTimeGrouping.Year: return start.AddYears(1);
                case DateTimeGrouping.Months:
                case DateTimeGrouping.Month: return start.AddMonths(1);
                case DateTimeGrouping.Weeks: return start.AddDays(7);
                case DateTimeGrouping.AmPm: return start.AddHours(12);
                case DateTimeGrouping.Hours:
                case DateTimeGrouping.Hour: return start.AddHours(1);
                case DateTimeGrouping.Minutes:
                case DateTimeGrouping.Minute: return start.AddMinutes(1);
                case DateTimeGrouping.Second: return start.AddSeconds(1);
                default: return start.AddDays(1);
            }
        }

        /// <summary>The bin of a value; a value that is no time gives the null label.</summary>
        public static object BinDateTime(object value, DateTimeGrouping grouping)
        {
            DateTime dt;
            if (!TryDate(value, out dt))
                return Resource.NullLabel;
            return grouping == DateTimeGrouping.Unique ? dt : BinStart(dt, grouping);
        }

        /// <summary>
        /// The bins a span from..to covers (a missing end is the start), as a BinResult; a span
        /// without a start gives the null label. Cyclic bins run on past the end of the cycle.
        /// </summary>
        public static object BinDateTimeAoristic(object from, object to, DateTimeGrouping grouping)
        {
            DateTime start, end;
            if (!TryDate(from, out start))
                return Resource.NullLabel;
            if (!TryDate(to, out end) || end < start)
                end = start;
            List<object> items = new List<object>();
            DateTime bin = BinStart(start, grouping);
            DateTime real = BinStart(start, grouping == DateTimeGrouping.Unique ? grouping : RealGrouping(grouping));
            do
            {
                items.Add(bin);
                bin = NextBin(bin, grouping);
                real = NextBin(real, RealGrouping(grouping));
            } while (real <= end && grouping != DateTimeGrouping.Unique);
            return new BinResult(items.ToArray());
        }

        /// <summary>The calendar grouping that steps like a cyclic one.</summary>
        private static DateTimeGrouping RealGrouping(DateTimeGrouping grouping)
        {
            switch (grouping)
            {
                case DateTimeGrouping.Month: return DateTimeGrouping.Months;
                case DateTimeGrouping.DayOfYear:
                case DateTimeGrouping.DayOfMonth:
                case DateTimeGrouping.DayOfWeek: return DateTimeGrouping.Days;
                case DateTimeGrouping.Hour: return DateTimeGrouping.Hours;
                case DateTimeGrouping.Minute: return DateTimeGrouping.Minutes;
                default: return grouping;
            }
        }

        /// <summary>Groups the points by the bins their from..to span covers.</summary>
        public static IEnumerable<IGrouping<object, IPointData>> InitAoristicFilterQuery(IEnumerable<IPointData> points, ITableStore table, string fromField, string toField, DateTimeGrouping grouping)
        {
            int from = table.Columns.IndexOf(fromField);
            int to = table.Columns.IndexOf(toField);
            return points.GroupBy(p => BinDateTimeAoristic(p.DataSource[from], to < 0 ? null : p.DataSource[to], grouping), new BinResultComparer());
        }

        /// <summary>True when the bin at key (of keySize) overlaps the bin at groupBase (of groupSize).</summary>
        public static bool IsInRange(DateTime key, DateTimeGrouping keySize, DateTime groupBase, DateTimeGrouping groupSize)
        {
            return key < NextBin(groupBase, groupSize) && NextBin(key, keySize) > groupBase;
        }
    }

    /// <summary>Makes the point collections of derived graphs.</summary>
    public static class PointsFactory
    {
        public static Points CreatePoints(string name, int size)
        {
            return new Points(GraphingForm.Instance, name, size);
        }

        public static Points CreateAoristicPoints(string name, int size)
        {
            return new AoristicPoints(GraphingForm.Instance, name, size);
        }
    }
}
