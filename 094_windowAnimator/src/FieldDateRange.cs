/*
 * Builds filter text for a date column limited by an optional start and end date, in three forms:
 * a MIPro-style condition, a DataTable filter expression and a readable description. BuildString
 * creates all three together on first request, and the results are cached in fields.
 * DateTime.MinValue or MaxValue for either bound means that side is open. GetColumnType decides
 * whether the MIPro form wraps the column in GetDate, based on marker keys in the column's
 * ExtendedProperties.
 */
namespace windowAnimator
{
    using System;
    using System.Data;
    using Galrono;

    public class FieldDateRange
    {
        private DateTime _startDate;
        private DateTime _endDate;
        private DataColumn _rangeField;
        private string _subQueryMIPro;
        private string _subQueryDataTable;
        private string _description;

        public DataColumn RangeField
        {
            get { return _rangeField; }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
        }

        /// <summary>
        /// Defaults to a fully open range with no column; for this state every query string stays
        /// empty.
        /// </summary>
        public FieldDateRange()
        {
            _startDate = DateTime.MinValue;
            _endDate = DateTime.MaxValue;
            _rangeField = null;
        }

        /// <summary>
        /// Constructor for Field Date Range
        /// </summary>
        /// <param name="field">Date field</param>
        /// <param name="start">Date for start. If equal System.DateTime.MinValue it means construct query without start</param>
        /// <param name="end">Date for end. If equal System.DateTime.MaxValue it means construct query without end</param>
        public FieldDateRange(DataColumn field, DateTime start, DateTime end)
        {
            _rangeField = field;
            _startDate = start;
            _endDate = end;
        }

        /// <summary>
        /// The column is concatenated through DataColumn.ToString, which gives its ColumnName when
        /// no Expression is set. A bound equal to either sentinel becomes an empty string, so that
        /// side is left out.
        /// </summary>
        private void BuildString(ColumnType coltype)
        {
            string start;
            if (_startDate != DateTime.MinValue && _startDate != DateTime.MaxValue)
                start = _startDate.ToString("yyyyMMdd");
            else
                start = string.Empty;

            string end;
            if (_endDate != DateTime.MaxValue && _endDate != DateTime.MinValue)
                end = _endDate.ToString("yyyyMMdd");
            else
                end = string.Empty;

            _subQueryMIPro = string.Empty;
            _subQueryDataTable = string.Empty;

            if (_rangeField != null)
            {
                if (string.IsNullOrEmpty(start) == false || string.IsNullOrEmpty(end) == false)
                {
                    // Equal non-empty bounds produce a single-day match. For a DateTime column D
                    // the MIPro text is GetDate(D) = "yyyyMMdd", and the DataTable text spans
                    // 00:00:00.000 to 23:59:59.999 of that day.
                    if (start == end)
                    {
                        if (coltype == ColumnType.DateTime)
                            _subQueryMIPro = "GetDate(" + _rangeField + ") = \"" + start + "\"";
                        else
                            _subQueryMIPro = _rangeField + " = \"" + start + "\"";

                        // The DataTable form compares full timestamps, so the end bound reaches
                        // the last millisecond of its day and includes any time later on that day.
                        _subQueryDataTable = _rangeField + " >= '" + _startDate.ToString("yyyy-MM-dd 00:00:00.000") + "' AND " + _rangeField + " <= '" + _endDate.ToString("yyyy-MM-dd 23:59:59.999") + "'";

                        _description = _rangeField + " = " + _startDate.ToString("d");
                    }
                    else
                    {
                        // Both bounds set: a closed range whose two comparisons are joined with
                        // AND.
                        if (string.IsNullOrEmpty(start) == false && string.IsNullOrEmpty(end) == false)
                        {
                            if (coltype == ColumnType.DateTime)
                                _subQueryMIPro = "GetDate(" + _rangeField + ") >= \"" + start + "\" AND GetDate(" + _rangeField + ") <= \"" + end + "\"";
                            else
                                _subQueryMIPro = _rangeField + " >= \"" + start + "\" AND " + _rangeField + " <= \"" + end + "\"";

                            _subQueryDataTable = _rangeField + " >= '" + _startDate.ToString("yyyy-MM-dd 00:00:00.000") + "' AND " + _rangeField + " <= '" + _endDate.ToString("yyyy-MM-dd 23:59:59.999") + "'";

                            _description = _rangeField + " >= " + _startDate.ToString("d") + " AND " + _rangeField + " <= " + _endDate.ToString("d");
                        }
                        else if (string.IsNullOrEmpty(start) == false && string.IsNullOrEmpty(end))
                        {
                            // Only the start is set: the range is open upward.
                            if (coltype == ColumnType.DateTime)
                                _subQueryMIPro = "GetDate(" + _rangeField + ") >= \"" + start + "\"";
                            else
                                _subQueryMIPro = _rangeField + " >= \"" + start + "\"";

                            _subQueryDataTable = _rangeField + " >= '" + _startDate.ToString("yyyy-MM-dd 00:00:00.000") + "'";

                            _description = _rangeField + " >= " + _startDate.ToString("d");
                        }
                        else
                        {
                            // Only the end is set, because the enclosing check guarantees that at
                            // least one bound is non-empty here.
                            if (coltype == ColumnType.DateTime)
                                _subQueryMIPro = "GetDate(" + _rangeField + ") <= \"" + end + "\"";
                            else
                                _subQueryMIPro = _rangeField + " <= \"" + end + "\"";

                            _subQueryDataTable = _rangeField + " <= '" + _endDate.ToString("yyyy-MM-dd 23:59:59.999") + "'";

                            _description = _rangeField + " <= " + _endDate.ToString("d");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds on the first call and then returns the cached text; with no column the result
        /// stays empty and is rebuilt on every call.
        /// </summary>
        public string ToMiProQuery()
        {
            if (string.IsNullOrEmpty(_subQueryMIPro))
            {
                BuildString(GetColumnType(_rangeField));
            }

            return _subQueryMIPro;
        }

        public string ToDataTableQuery()
        {
            if (string.IsNullOrEmpty(_subQueryMIPro))
            {
                BuildString(GetColumnType(_rangeField));
            }

            return _subQueryDataTable;
        }

        public string ToDescription()
        {
            if (string.IsNullOrEmpty(_description))
            {
                BuildString(GetColumnType(_rangeField));
            }

            return _description;
        }

        /// <summary>
        /// The checks run in order, so a column carrying several markers resolves to DateTime
        /// first, then Date, then Time.
        /// </summary>
        public static ColumnType GetColumnType(DataColumn col)
        {
            if (col != null)
            {
                if (col.ExtendedProperties.ContainsKey("DateTime"))
                    return ColumnType.DateTime;

                if (col.ExtendedProperties.ContainsKey("DateOnly"))
                    return ColumnType.Date;

                if (col.ExtendedProperties.ContainsKey("TimeOnly"))
                    return ColumnType.Time;
            }

            // A null column or one with no recognized marker yields -1, which BuildString treats
            // like any non-DateTime type: no GetDate wrapper.
            return (ColumnType)(-1);
        }
    }
}
