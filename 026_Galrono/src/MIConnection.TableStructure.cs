/*
 * Drives MapInfo tables, columns, labels and map layers by building MapBasic statements with
 * string.Format, running them through Do and returning its boolean, while Eval reads values back
 * such as column names, counts and a window's clone statement. Column helpers address columns as
 * COL1..COLn, turning the zero-based indexes used here into MapInfo's one-based numbers. Several
 * queries write into fixed temporary names (_TableMinMax, _distinctItems) and close them before
 * returning, so later calls can reuse those names. Many structure-changing commands are wrapped in
 * Set ProgressBars Off/On. The save routines write DataTable rows back into an open MapInfo table
 * or into a delimited text file, reporting through an optional IProgressCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Galrono;
using MapInfo;


namespace Galrono
{
    /// <summary>
    /// Wraps the OLE Automation interface for MapInfo.
    /// </summary>
    /// <remarks>
    /// There are wrapper functions for working with Tables, Fields and Queries.
    /// </remarks>
    public partial class MIConnection
    {
        /// <summary>
        /// Sets the label of a single map object; rowID is zero-based here and is sent as rowID + 1
        /// because MapInfo numbers rows from 1, so rowID 0 labels object 1. position and labelFont
        /// are inserted verbatim, so they must already be valid MapBasic clauses.
        /// </summary>
        public bool SetTableCustomLabel(int nWinID, string strTable, int rowID, string position, int angle, int offset, string labelFont)
        {
            bool bOk = false;
            bOk = Do(string.Format("Set Map window {0} layer {1} label Object {2} position {3} Font {4} angle {5} offset {6}",
                nWinID, strTable, rowID + 1, position, labelFont, angle, offset));
            return bOk;
        }

        /// <summary>
        /// Switches automatic labelling of a layer on or off; when turning on, strExpression
        /// becomes the label text, for example a column name or a quoted string expression.
        /// </summary>
        public bool SetTableCustomLabel(int nWinID, string strTable, string strExpression, bool bOn)
        {
            bool bOk = false;
            if (bOn)
            {
                // Visibility and the offset of 6 are set first. This call's result is not checked,
                // so the return value reflects only the Label With ... Auto On statement.
                Do(string.Format("Set Map Window {0} Layer {1} Label Visibility On Offset 6", nWinID, strTable));
                bOk = Do(string.Format("Set Map Window {0} Layer {1} Label With {2} Auto On", nWinID, strTable, strExpression));
            }
            else
            {
                bOk = Do(string.Format("Set Map Window {0} Layer {1} Label Auto Off", nWinID, strTable));
            }

            return bOk;
        }

        /// <summary>
        /// strInflections is appended verbatim after the layer clause, so the caller supplies the
        /// complete MapBasic fragment that follows "Layer {1}".
        /// </summary>
        public bool SetTableInflections(int nWinID, string strTable, string strInflections)
        {
            bool bOk = false;
            bOk = Do(string.Format("Set Map Window {0} Layer {1} {2}", nWinID, strTable, strInflections));
            return bOk;
        }

        /// <summary>
        /// Reads a layer's transparency as a percentage by parsing the window's clone statement
        /// text (uppercased), not by asking for a single property. It returns 0 when nWinID is 0 or
        /// when neither TRANSLUCENCY nor ALPHA appears.
        /// </summary>
        public int GetTableTransparency(int nWinID, string strTable)
        {
            string strWinInfo = Eval(string.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.CloneWindow)).ToUpper();
            int nTrans = 0;
            int nStart;
            int nEnd;
            if (nWinID == 0)
                return nTrans;
            int nPos;
            // With more than one layer, the statement is cut down to the section for this table's
            // layer, so values from other layers are not picked up.
            if (GetMapperNumLayers(nWinID) > 1)
            {
                // Falls back to layer 1 when the table is not found among the windows reported by
                // GetTableMapperUsage.
                int nLayer = 1;
                int[] winIDs;
                int[] winLayers;
                GetTableMapperUsage(strTable, out winIDs, out winLayers);
                for (int i = 0; i < winIDs.Length; i++)
                {
                    if (winIDs[i] == nWinID)
                    {
                        nLayer = winLayers[i];
                        break;
                    }
                }
                string strSearch = string.Format("LAYER {0}", nLayer);
                nStart = strWinInfo.IndexOf(strSearch);
                nEnd = strWinInfo.IndexOf("LAYER ", nStart + 1);
                // IndexOf returns -1 when no later "LAYER " follows, which is below nStart, so the
                // section then runs to the end of the statement.
                if (nEnd < nStart)
                    nEnd = strWinInfo.Length - 1;
                strWinInfo = strWinInfo.Substring(nStart, nEnd - nStart + 1);
            }
            // "TRANSLUCENCY " is 13 characters long, so the number starts at nPos + 13 and up to
            // five characters are parsed as the percentage.
            nPos = strWinInfo.IndexOf("TRANSLUCENCY ");
            if (nPos > 0)
                nTrans = int.Parse(strWinInfo.Substring(nPos + 13, 5), NumberStyles.Any);

            // ALPHA takes precedence if both are present: an opacity of 0..255 is turned into
            // percent transparency, for example alpha 128 gives (255 - 128) / 255 * 100 = 49.8,
            // truncated to 49.
            nPos = strWinInfo.IndexOf("ALPHA ");
            if (nPos > 0)
                nTrans = (int)((255 - Statistics.ToDouble(strWinInfo.Substring(nPos + 6, 5))) / (double)255 * 100);

            return nTrans;
        }

        /// <summary>
        /// nTransparency is passed as a percentage to the TRANSLUCENCY clause, the same scale
        /// GetTableTransparency returns.
        /// </summary>
        public bool SetTableTransparency(int nWinID, string strTable, int nTransparency)
        {
            bool bOk = false;
            bOk = Do(string.Format("Set Map Window {0} Layer {1} TRANSLUCENCY {2}", nWinID, strTable, nTransparency));
            return bOk;
        }

        /// <summary>
        /// Places labels once for the given layer through MapInfo's AutoLabel statement; the
        /// trailing space in the command is harmless.
        /// </summary>
        public bool SetTableAutoLabel(int nWinID, string strTable)
        {
            return Do(string.Format("AutoLabel Window {0} Layer {1} ", nWinID, strTable));
        }

        /// <summary>
        /// Treats every type except the five listed text, date, time and graphic types as numeric,
        /// so Logical, Integer, SmallInt, Decimal, Float and any other value count as numeric.
        /// </summary>
        public static bool IsNumericColumn(ColumnType colType)
        {
            switch (colType)
            {
                case ColumnType.Char:
                case ColumnType.Date:
                case ColumnType.Graphic:
                case ColumnType.Time:
                case ColumnType.DateTime:
                    return false;
                default:
                    return true;
            }
        }
        public static bool IsDateColumn(Galrono.ColumnType colType) { return colType == ColumnType.Date ? true : false; }
        public static bool IsDateTimeColumn(Galrono.ColumnType colType) { return colType == ColumnType.DateTime ? true : false; }
        public static bool IsTimeColumn(Galrono.ColumnType colType) { return colType == ColumnType.Time ? true : false; }

        /// <summary>
        /// Looks up the column's type in MapInfo and then applies the static classification, so
        /// each call costs one round trip to MapInfo.
        /// </summary>
        public bool IsNumericColumn(string strTable, string strField)
        {
            ColumnType colType = GetTableFieldType(strTable, strField);
            return IsNumericColumn(colType);
        }

        /// <summary>
        /// Computes the minimum and maximum of a column in one Select whose result goes to the
        /// temporary query _TableMinMax. Each value is passed through Str$ and then Val so the
        /// aggregates are taken over numbers.
        /// </summary>
        public bool GetTableFieldRange(string strTable, string strField, out double dMin, out double dMax)
        {
            string strQry;
            bool bOk = false;
            strQry = string.Format("Select Min(Val(Str$({0}))), Max(Val(Str$({0}))) From {1} into _TableMinMax NoSelect",
                strField, strTable);

            if (Do(strQry))
            {
                try
                {
                    // MapInfo returns the numbers with a period as decimal separator, so they are
                    // parsed with US_CULTURE regardless of the user's locale.
                    dMin = Convert.ToDouble(Eval("_TableMinMax.Col1"), US_CULTURE);
                    dMax = Convert.ToDouble(Eval("_TableMinMax.Col2"), US_CULTURE);
                    bOk = true;
                }
                catch
                {
                    dMin = 0.0;
                    dMax = 0.0;
                    bOk = false;
                }
                CloseTable("_TableMinMax");
            }
            else
            {
                // Out parameters must be assigned on every path, so a failed query yields 0, 0 and
                // false.
                dMin = 0.0;
                dMax = 0.0;
            }

            return bOk;
        }

        /// <summary>
        /// Same as the overload above but ignores rows equal to nullValue, for example a sentinel
        /// of -9999, so that value does not become the minimum.
        /// </summary>
        public bool GetTableFieldRange(string strTable, string strField, short nullValue, out double dMin, out double dMax)
        {
            string strQry;
            bool bOk = false;
            strQry = string.Format("Select Min(Val(Str$({0}))), Max(Val(Str$({0}))) From {1} Where {0} <> {2} into _TableMinMax NoSelect",
           strField, strTable, nullValue);

            if (Do(strQry))
            {
                try
                {
                    dMin = Convert.ToDouble(Eval("_TableMinMax.Col1"), US_CULTURE);
                    dMax = Convert.ToDouble(Eval("_TableMinMax.Col2"), US_CULTURE);
                    bOk = true;
                }
                catch
                {
                    dMin = 0.0;
                    dMax = 0.0;
                    bOk = false;
                }
                CloseTable("_TableMinMax");
            }
            else
            {
                dMin = 0.0;
                dMax = 0.0;
            }

            return bOk;
        }

        /// <summary>
        /// Delegates to GetFieldDistinctArray with the same arguments.
        /// </summary>
        public string[] GetTableFieldDistinctArray(string strTable, string strField)
        {
            return GetFieldDistinctArray(strTable, strField);
        }

        /// <summary>
        /// Returns the distinct values of a column as strings, or null when the grouping query
        /// cannot be created. Values come from a GROUP BY query stored as _distinctItems, are read
        /// with a reader chosen by the column's type in the source table, and are then converted to
        /// text.
        /// </summary>
        public string[] GetFieldDistinctArray(string strTable, string strField)
        {
            ArrayList arrField = new ArrayList();
            string strDistinctTable = "_distinctItems";
            string strDistinct = "";

            if (!CreateTableQuery(string.Format("SELECT {0} FROM {1} GROUP BY {0}", strField, strTable), strDistinctTable))
                return null;

            string[] values;
            switch (GetTableFieldType(strTable, strField))
            {
                case ColumnType.Decimal:
                case ColumnType.Float:
                    // Floating and decimal columns are read as doubles with NaN as the fallback
                    // and turned into strings with the current culture.
                    double[] dvals = GetTableFieldValueArray(strDistinctTable, strField, double.NaN);
                    values = Array.ConvertAll(dvals, n => n.ToString());
                    break;

                case ColumnType.Date:
                    DateTime[] tvals = GetTableFieldValueArray<DateTime>(strDistinctTable, strField, DateTime.MinValue);
                    // DateTime.MinValue is the fallback for unreadable values and becomes an empty
                    // string rather than a formatted date.
                    values = Array.ConvertAll(tvals, n => n == DateTime.MinValue ? string.Empty : n.ToShortDateString());
                    break;

                case ColumnType.Time:
                    DateTime[] ttvals = GetTableFieldValueArray<DateTime>(strDistinctTable, strField, DateTime.MinValue);
                    values = Array.ConvertAll(ttvals, n => n == DateTime.MinValue ? string.Empty : n.ToShortTimeString());
                    break;

                case ColumnType.DateTime:
                    DateTime[] dtvals = GetTableFieldValueArray<DateTime>(strDistinctTable, strField, DateTime.MinValue);
                    values = Array.ConvertAll(dtvals, n => n == DateTime.MinValue ? string.Empty : n.ToString());
                    break;

                default:
                    values = GetTableFieldValueArray(strDistinctTable, strField);
                    break;
            }
            
            // Drops a value that equals the one before it, because converting to text can make
            // neighbouring groups look identical; only adjacent repeats are removed, for example
            // A, A, B gives A, B.
            for (int i = 0; i < values.Length; i++)
            {
                if (i == 0) 
                {
                    strDistinct = values[i];
                    arrField.Add(strDistinct);
                }
                else if (strDistinct != values[i])
                {
                    strDistinct = values[i];
                    arrField.Add(strDistinct);
                }
            }

            // Closes the temporary query so the fixed name _distinctItems is free for the next
            // call.
            CloseTable(strDistinctTable);

            return (string[])arrField.ToArray(typeof(string));
        }

        /// <summary>
        /// Sorted variant: sortBy is appended verbatim as the ORDER BY clause, and all date and
        /// time kinds are formatted with ToDateTimeString instead of type-specific short formats.
        /// </summary>
        public string[] GetFieldDistinctArray(string strTable, string strField, string sortBy)
        {
            ArrayList arrField = new ArrayList();
            string strDistinctTable = "_distinctItems";
            string strDistinct = "";

            if (!CreateTableQuery(string.Format("SELECT {0} FROM {1} GROUP BY {0} ORDER BY {2}", strField, strTable, sortBy), strDistinctTable))
                return null;

            string[] values;
            switch (GetTableFieldType(strTable, strField))
            {
                case ColumnType.Decimal:
                case ColumnType.Float:
                    double[] dvals = GetTableFieldValueArray(strDistinctTable, strField, double.NaN);
                    values = Array.ConvertAll(dvals, n => n.ToString());
                    break;

                case ColumnType.Date:
                case ColumnType.Time:
                case ColumnType.DateTime:
                    DateTime[] tvals = GetTableFieldValueArray<DateTime>(strDistinctTable, strField, DateTime.MinValue);
                    values = Array.ConvertAll(tvals, n => n == DateTime.MinValue ? string.Empty : ToDateTimeString(n));
                    break;

                default:
                    values = GetTableFieldValueArray(strDistinctTable, strField);
                    break;
            }
            
            // Same adjacent-duplicate filter as the unsorted version; because the rows are sorted,
            // equal strings usually sit next to each other.
            for (int i = 0; i < values.Length; i++)
            {
                if (i == 0)
                {
                    strDistinct = values[i];
                    arrField.Add(strDistinct);
                }
                else if (strDistinct != values[i])
                {
                    strDistinct = values[i];
                    arrField.Add(strDistinct);
                }
            }

            CloseTable(strDistinctTable);

            return (string[])arrField.ToArray(typeof(string));
        }

        /// <summary>
        /// Returns column names only, without the Obj entry for mappable tables.
        /// </summary>
        public string[] GetTableFieldArray(string strTable)
        {
            return GetTableFieldArray(strTable, false);
        }

        /// <summary>
        /// Fills three parallel arrays of the same length, one entry per column in table order,
        /// with the name, type and width text reported by the GetTableFieldType overload. The extra
        /// Obj entry is never included.
        /// </summary>
        public void GetTableFields(string tableName, out string[] fieldNames, out Galrono.ColumnType[] fieldTypes, out string[] fieldWidths)
        {
            fieldNames = GetTableFieldArray(tableName, false);
            fieldWidths = new string[fieldNames.Length];
            fieldTypes = new ColumnType[fieldNames.Length];
            ColumnType fieldType;
            string fieldWidth;
            for (int index = 0; index < fieldNames.Length; ++index)
            {
                GetTableFieldType(tableName, fieldNames[index], out fieldType, out fieldWidth);
                fieldTypes[index] = fieldType;
                fieldWidths[index] = fieldWidth;
            }
        }

        /// <summary>
        /// Returns column names in table order; a null table name gives an empty array rather than
        /// an exception.
        /// </summary>
        public string[] GetTableFieldArray(string strTable, bool includeObj)
        {
            string[] fieldArray;
            if (strTable == null)
            {
                fieldArray = new string[0];
                return fieldArray;
            }

            string strField;
            int nCount = GetTableFieldCount(strTable);

            int objIndex;
            // For a mappable table with includeObj set, one extra slot is added at the end for the
            // pseudo-column "Obj", for example three columns give a, b, c, Obj.
            if (includeObj && GetTableMappable(strTable))
            {
                ++nCount;
                objIndex = nCount - 1;
            }
            else
            {
                objIndex = -1;
            }

            fieldArray = new string[nCount];
            for (int i = 0; i < nCount; i++)
            {
                if (i == objIndex)
                    fieldArray[i] = "Obj";
                else
                {
                    // Columns are addressed by position as COL1, COL2 and so on, so index i maps
                    // to COL(i + 1).
                    strField = string.Format("COL{0}", i + 1);
                    fieldArray[i] = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.Name));
                }
            }

            return fieldArray;
        }

        /// <summary>
        /// Maps a zero-based index to a column name; any index outside 0..count-1 returns an empty
        /// string instead of throwing.
        /// </summary>
        public string GetTableFieldName(string strTable, int nField)
        {
            string strField;
            string strFieldName;
            int nCount = GetTableFieldCount(strTable);
            if (nField >= 0 && nField < nCount)
            {
                strField = string.Format("COL{0}", nField + 1);
                strFieldName = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.Name));
            }
            else
            {
                strFieldName = "";
            }

            return strFieldName;
        }

        /// <summary>
        /// Returns the zero-based position of a column, or -1 when MapInfo returns an empty string
        /// for the lookup.
        /// </summary>
        public int GetTableFieldNumber(string strTable, string strField)
        {
            string strColumnNumber = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.Num));
            int nColumnNumber;
            if (strColumnNumber == "")
            {
                nColumnNumber = -1;
            }
            else
            {
                // For example, a MapInfo column number of 3 gives 2.
                nColumnNumber = Convert.ToInt32(strColumnNumber) - 1; // MapInfo counts columns from 1
            }
            return nColumnNumber;
        }

        /// <summary>
        /// DataTable.Columns.IndexOf also returns -1 for a missing column, so both overloads report
        /// absence the same way.
        /// </summary>
        public int GetTableFieldNumber(DataTable table, string strField)
        {
            return table.Columns.IndexOf(strField);
        }

        /// <summary>
        /// Dispatches on the exact runtime type: a DataTable goes to the in-memory overload,
        /// anything else is cast to string and treated as a MapInfo table name, and the cast throws
        /// for other types.
        /// </summary>
        public int GetTableFieldNumber(object table, string strField)
        {
            if (table.GetType() == typeof(DataTable))
            {
                return GetTableFieldNumber((DataTable)table, strField);
            }
            else
            {
                return GetTableFieldNumber((string)table, strField);
            }

        }

        /// <summary>
        /// Compares names with ==, so the match is exact and case-sensitive against the names
        /// MapInfo reports.
        /// </summary>
        public bool GetTableFieldExist(string strTable, string strField)
        {

            foreach (string fld in GetTableFieldArray(strTable))
                if (fld == strField)
                    return true;

            return false;
        }

        /// <summary>
        /// The result has one slot per column in table order; slots for non-numeric columns are
        /// left null, so callers must skip null entries.
        /// </summary>
        public string[] GetTableNumericFieldArray(string strTable)
        {
            string[] fieldArray;
            string strField;
            int nCount = GetTableFieldCount(strTable);
            fieldArray = new string[nCount];
            for (int i = 0; i < nCount; i++)
            {
                strField = string.Format("COL{0}", i + 1);
                if (this.IsNumericColumn(strTable, strField))
                {
                    fieldArray[i] = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.Name));
                }
            }

            return fieldArray;
        }

        /// <summary>
        /// Creates and shows a legend window for the given map window.
        /// </summary>
        public bool CreateLegend(int nWinID)
        {
            bool bOk = true;
            string strCmd = string.Format("Create Legend From Window {0} Show", nWinID);

            bOk = Do(strCmd);
            return bOk;
        }

        /// <summary>
        /// Builds a value-theme command such as "Shade T With F Values a, b, c"; items are inserted
        /// verbatim, so string values must already carry their quotes, and an empty array produces
        /// no Values clause.
        /// </summary>
        public bool CreateTableThemeOfValues(string strTable, string strField, string[] strItems)
        {
            bool bOk = true;
            string strCmd = string.Format("Shade {0} With {1}", strTable, strField);
            for (int i = 0; i < strItems.Length; i++)
            {
                if (i == 0)
                    strCmd += string.Format(" Values {0}", strItems[i]);
                else
                    strCmd += string.Format(", {0}", strItems[i]);
            }

            bOk = Do(strCmd);

            return bOk;
        }

        /// <summary>
        /// Adds a derived column filled from another table: strFrom names the source table and
        /// strExpression is the MapBasic value assigned to each row.
        /// </summary>
        public bool CreateTableTempField(string strTable, string strField, string strType, string strFrom, string strExpression)
        {
            bool bOk = true;
            string strCmd = string.Format("Add Column {0} ({1} {2}) From {3} Set To {4}",
            strTable, strField, strType, strFrom, strExpression);

            bOk = Do(strCmd);

            return bOk;
        }

        /// <summary>
        /// Adds a permanent column through Alter Table; progress bars are turned off for the
        /// command and turned back on whatever its result.
        /// </summary>
        public bool CreateTableField(string strTable, string strField, string strType)
        {
            bool bOk = true;
            Do("Set ProgressBars Off");
            string strCmd = string.Format("Alter Table {0} (Add {1} {2})",
            strTable, strField, strType);

            bOk = Do(strCmd);

            Do("Set ProgressBars On");
            return bOk;
        }

        /// <summary>
        /// In-memory counterpart: the MapInfo type string is mapped to a .NET type via
        /// ColumnTypeToSystemType, and any failure of Columns.Add, such as a duplicate name,
        /// returns false.
        /// </summary>
        public bool CreateTableField(DataTable table, string strField, string strType)
        {
            Type newcolumntype = ColumnTypeToSystemType(new string[] { strType })[0];
            bool retvalue = true;
            try
            {
                table.Columns.Add(strField, newcolumntype);
            }
            catch
            {
                retvalue = false;
            }
            return retvalue;
        }

        /// <summary>
        /// Same dispatch as GetTableFieldNumber(object, string): an exact DataTable type goes in
        /// memory, anything else is cast to a table name.
        /// </summary>
        public bool CreateTableField(object table, string strField, string strType)
        {
            if (table.GetType() == typeof(DataTable))
            {
                return CreateTableField((DataTable)table, strField, strType);
            }
            else
            {
                return CreateTableField((string)table, strField, strType);
            }

        }

        /// <summary>
        /// Removes a column with Alter Table Drop, with progress bars suppressed during the
        /// command.
        /// </summary>
        public bool DeleteTableField(string strTable, string strField)
        {
            bool bOk = true;
            Do("Set ProgressBars Off");
            string strCmd = string.Format("Alter Table {0} (Drop {1})",
            strTable, strField);

            bOk = Do(strCmd);

            Do("Set ProgressBars On");
            return bOk;
        }

        /// <summary>
        /// Renames a column in place; the new name is not validated here, so ValidFieldName can be
        /// used first.
        /// </summary>
        public bool RenameTableField(string strTable, string strFieldExisingName, string strFieldNewName)
        {
            bool bOk = true;
            Do("Set ProgressBars Off");
            string strCmd = string.Format("Alter Table {0} (Rename {1} {2})",
            strTable, strFieldExisingName, strFieldNewName);

            bOk = Do(strCmd);

            Do("Set ProgressBars On");
            return bOk;
        }

        /// <summary>
        /// Changes a column's type; strType is the MapBasic type text, for example Char(20) or
        /// Decimal(8,2).
        /// </summary>
        public bool ModifyTableFieldType(string strTable, string strField, string strType)
        {
            bool bOk = true;
            Do("Set ProgressBars Off");
            string strCmd = string.Format("Alter Table {0} (Modify {1} {2})",
            strTable, strField, strType);

            bOk = Do(strCmd);

            Do("Set ProgressBars On");
            return bOk;
        }

        /// <summary>
        /// Reorders columns, for example fields b, a give "Alter Table T (Order b, a)"; the names
        /// are joined with commas and no trailing separator.
        /// </summary>
        public bool SetTableFieldOrder(string strTable, params string[] fieldsInOrder)
        {
            var bOk = true;
            var strCmd = new StringBuilder();
            Do("Set ProgressBars Off");
            strCmd.AppendFormat("Alter Table {0} (Order ", strTable);
            for (var i = 0; i < fieldsInOrder.Length; i++)
            {
                strCmd.AppendFormat(fieldsInOrder[i]);
                if (i < (fieldsInOrder.Length - 1))
                {
                    strCmd.AppendFormat(", ");
                }
            }

            strCmd.AppendFormat(")");

            bOk = Do(strCmd.ToString());

            Do("Set ProgressBars On");

            return bOk;
        }

        /// <summary>
        /// Issues a Drop Table for the given table name.
        /// </summary>
        public bool DeleteTable(string strTable)
        {
            bool bOk;
            string strCmd = string.Format("Drop Table {0}", strTable);

            bOk = Do(strCmd);

            return bOk;
        }

        /// <summary>
        /// Issues a Drop Map for the given table name.
        /// </summary>
        public bool DeleteMap(string strTable)
        {
            bool bOk;
            string strCmd = string.Format("Drop Map {0}", strTable);

            bOk = Do(strCmd);

            return bOk;
        }
        /// <summary>
        /// Lets MapInfo derive the table alias it would use for a file path; the path is wrapped in
        /// double quotes inside the expression.
        /// </summary>
        public string TableNameFromFilename(string strTablePath)
        {
            return Eval(string.Format("PathToTableName$(\"{0}\")", strTablePath));
        }

        /// <summary>
        /// Makes a path usable as a file name: invalid path characters are removed from the folder
        /// part and invalid file name characters in the name are replaced with underscores, for
        /// example C:\data\a?b.tab becomes C:\data\a_b.tab.
        /// </summary>
        public string ValidFilename(string strTablePath)
        {
            string strTmp = strTablePath;
            int nPos;
            string strName = Path.GetFileName(strTablePath);
            string strFolder = "";
            // If the folder cannot be extracted, strFolder stays empty and only the cleaned file
            // name is returned.
            try
            {
                strFolder = Path.GetDirectoryName(strTablePath);
            }
            catch
            {
            }
            while ((nPos = strFolder.IndexOfAny(Path.GetInvalidPathChars())) >= 0)
            {
                strFolder = strFolder.Remove(nPos, 1);
            }
            while ((nPos = strName.IndexOfAny(Path.GetInvalidFileNameChars())) >= 0)
            {
                // Replace swaps every occurrence of the offending character at once, so each
                // distinct invalid character costs one loop pass.
                strName = strName.Replace(strName[nPos].ToString(), "_");
            }
            strTmp = Path.Combine(strFolder, strName);
            return strTmp;
        }

        /// <summary>
        /// Makes text usable as a column name: a leading digit gets an underscore prefix and
        /// invalid path and file name characters are removed, for example 1st/col becomes _1stcol.
        /// </summary>
        public string ValidFieldName(string strFieldName)
        {
            string strTmp = strFieldName;
            int nPos;
            if (strTmp.Length > 0 && Char.IsDigit(strTmp[0]))
            {
                strTmp = strTmp.Insert(0, "_");
            }
            while ((nPos = strTmp.IndexOfAny(Path.GetInvalidPathChars())) >= 0)
            {
                strTmp = strTmp.Remove(nPos, 1);
            }
            while ((nPos = strTmp.IndexOfAny(Path.GetInvalidFileNameChars())) >= 0)
            {
                strTmp = strTmp.Remove(nPos, 1);
            }

            return strTmp;
        }

        /// <summary>
        /// Finds which open table was loaded from a given file by comparing full paths
        /// case-insensitively; returns an empty string when none matches.
        /// </summary>
        public string TableNameOfFilename(string strTableFilename)
        {
            string[] tableNames = GetTableArray();
            string name2check = strTableFilename.ToUpper();
            for (int i = 0; i < tableNames.Length; i++)
            {
                if (GetTablePath(tableNames[i]).ToUpper() == name2check)
                    return tableNames[i];
            }
            return "";
        }



        /// <summary>
        /// Runs a Select into a named result with NoSelect, so the query can be read like a table
        /// without changing the current selection; the caller is expected to close it.
        /// </summary>
        public bool CreateTableQuery(string strSelectQuery, string strQueryName)
        {
            string strCmd;
            bool bOk = false;

            strCmd = string.Format("{0} into {1} NoSelect", strSelectQuery, strQueryName);
            bOk = Do(strCmd);

            return bOk;
        }

        /// <summary>
        /// Runs the statement unchanged, so the current selection is replaced by the result.
        /// </summary>
        public bool Select(string strSelectQuery)
        {
            string strCmd;
            bool bOk = false;

            strCmd = string.Format("{0}", strSelectQuery);
            bOk = Do(strCmd);

            return bOk;
        }

        /// <summary>
        /// Declares resultObj as a MapBasic Object variable and assigns it the result of
        /// OverlayNodes on the two objects; only the assignment's outcome is returned.
        /// </summary>
        public bool OverlayNodes(string inputObj, string overlayObj, string resultObj)
        {
            string strCmd;
            bool bOk = false;

            strCmd = string.Format("Dim {0} As Object", resultObj);
            Do(strCmd);
            strCmd = string.Format("{2} = OverlayNodes({0},{1})", inputObj, overlayObj, resultObj);
            bOk = Do(strCmd);

            return bOk;
        }

        /// <summary>
        /// Creates an empty table with the same structure as strBaseTable at the given file path.
        /// </summary>
        public bool CreateTableBasedOn(string strNewTable, string strNewTablePath, string strBaseTable)
        {
            bool bOk;
            string strCmd;
            Do("Set ProgressBars Off");
            strCmd = string.Format("Create Table {0} Using {1} File \"{2}\"", strNewTable, strBaseTable, strNewTablePath);
            bOk = Do(strCmd);
            Do("Set ProgressBars On");
            return bOk;
        }

        /// <summary>
        /// Builds a Create Table statement from three parallel arrays that must be at least as long
        /// as strColumnNames; columnTypeParams is read only for Char and Decimal, for example types
        /// Integer and Char with params null and "20" give "Create Table T (Id Integer,Name
        /// Char(20)) File ...".
        /// </summary>
        public bool CreateTable(string strNewTableName, string strNewTablePath, string[] strColumnNames, ColumnType[] columnTypes, string[] columnTypeParams)
        {
            Do("Set ProgressBars Off");
            bool bOk;
            string strCmd = string.Format("Create Table {0} (", strNewTableName);
            for (int i = 0; i < strColumnNames.Length; i++)
            {
                strCmd += strColumnNames[i];
                strCmd += " ";
                switch (columnTypes[i])
                {
                    case ColumnType.Char:
                        strCmd += string.Format("Char({0})", columnTypeParams[i]);
                        break;
                    case ColumnType.Date:
                        strCmd += "Date";
                        break;
                    case ColumnType.Decimal:
                        strCmd += string.Format("Decimal({0})", columnTypeParams[i]);
                        break;
                    case ColumnType.Float:
                        strCmd += "Float";
                        break;
                    case ColumnType.Integer:
                        strCmd += "Integer";
                        break;
                    case ColumnType.Logical:
                        strCmd += "Logical";
                        break;
                    case ColumnType.SmallInt:
                        strCmd += "SmallInt";
                        break;
                    case ColumnType.Time:
                        strCmd += "Time";
                        break;
                    case ColumnType.DateTime:
                        // DateTime columns use the class constant DATACOLUMN_DATETIME_MARKER as
                        // their type text.
                        strCmd += DATACOLUMN_DATETIME_MARKER;
                        break;
                    case ColumnType.Graphic:
                        break;
                    default:
                        break;
                }
                // A comma goes between columns but not after the last one.
                if (i + 1 < strColumnNames.Length)
                    strCmd += ",";
            }
            strCmd += string.Format(") File \"{0}\"", strNewTablePath);

            bOk = Do(strCmd);
            Do("Set ProgressBars On");
            return bOk;
        }

        /// <summary>
        /// Creates the table under the fixed alias __Galrono__create_table_, closes it, and reopens
        /// the file, so the returned name is whatever OpenTable assigns rather than the temporary
        /// alias.
        /// </summary>
        public string CreateTable(string strNewTablePath, string[] strColumnNames, ColumnType[] columnTypes, string[] columnTypeParams)
        {
            string newTable = "__Galrono__create_table_";
            this.CreateTable(newTable, strNewTablePath, strColumnNames, columnTypes, columnTypeParams);
            this.CloseTable(newTable);
            return this.OpenTable(strNewTablePath);
        }

        /// <summary>
        /// Discards unsaved edits to the table.
        /// </summary>
        public bool RollbackTable(string strTable)
        {
            bool bOk;
            string strCmd = string.Format("Rollback Table {0}", strTable);

            bOk = Do(strCmd);

            return bOk;
        }

        /// <summary>
        /// strNewTableSpec is placed in double quotes, so it is passed as a path or name string
        /// rather than a bare alias.
        /// </summary>
        public bool RenameTable(string strTable, string strNewTableSpec)
        {
            bool bOk;
            Do("Set ProgressBars Off");
            string strCmd = string.Format("Rename Table {0} As \"{1}\"", strTable, strNewTableSpec);

            bOk = Do(strCmd);
            Do("Set ProgressBars On");
            return bOk;
        }

        /// <summary>
        /// Saves a copy without copying metadata.
        /// </summary>
        public bool SaveTableAs(string strTable, string strNewTablePath)
        {
            return SaveTableAs(strTable, strNewTablePath, false, "");
        }

        /// <summary>
        /// Optionally copies metadata from the source table to the saved copy.
        /// </summary>
        public bool SaveTableAs(string strTable, string strNewTablePath, bool bCopyMetadata)
        {
            return SaveTableAs(strTable, strNewTablePath, bCopyMetadata, "");
        }

        /// <summary>
        /// Commits the table to a new file. When bCopyMetadata is set and the commit succeeded, the
        /// new file is opened, receives the metadata of strTableForMetaData (or of strTable when
        /// that is empty), and is closed again.
        /// </summary>
        public bool SaveTableAs(string strTable, string strNewTablePath, bool bCopyMetadata, string strTableForMetaData)
        {
            Do("Set ProgressBars Off");
            bool bOk;
            string strCmd = string.Format("Commit Table {0} As \"{1}\"", strTable, strNewTablePath);

            bOk = Do(strCmd);
            Do("Set ProgressBars On");
            if (bOk)
            {
                if (bCopyMetadata)
                {
                    Hashtable metadata;
                    string table = OpenTable(strNewTablePath);
                    if (strTableForMetaData.Length > 0)
                    {
                        metadata = GetTableMetadata(strTableForMetaData);
                    }
                    else
                    {
                        metadata = GetTableMetadata(strTable);
                    }
                    SetTableMetadata(table, metadata, "\\", true);
                    CloseTable(table);
                }
            }

            return bOk;
        }

        /// <summary>
        /// strCoordSys is appended verbatim after the quoted path, so it must be a complete
        /// CoordSys clause for the copy.
        /// </summary>
        public bool SaveTableAs(string strTable, string strNewTablePath, string strCoordSys)
        {
            Do("Set ProgressBars Off");
            bool bOk;
            string strCmd = string.Format("Commit Table {0} As \"{1}\" {2}", strTable, strNewTablePath, strCoordSys);

            bOk = Do(strCmd);

            Do("Set ProgressBars On");
            return bOk;
        }

        /// <summary>
        /// Writes selected columns of a DataTable back into the MapInfo table it came from, found
        /// through the file path stored in the table's OrigFile extended property; returns false
        /// when no open table matches that file.
        /// </summary>
        public bool SaveDataTableField(DataTable dataTable, string[] strFields, IProgressCallback progressCallback)
        {
            bool bOk = true;
            int RespOption = 2;
            string strFile = (string)dataTable.ExtendedProperties["OrigFile"];
            string srcTable = GetTablePathName(strFile);
            if (srcTable == "")
                return false;

            if (IsNativeTable(strFile))
            {
                RespOption = 1;
            }
            else
            {
                RespOption = 1;
            }

            switch (RespOption)
            {
                case 1:
                    #region Update Table from command interface
                    bool[] isnum;
                    string[] values;

                    isnum = new bool[strFields.Length];
                    values = new string[strFields.Length];

                    if (progressCallback != null)
                    {
                        progressCallback.Begin(0, dataTable.Rows.Count);
                        progressCallback.SetText(string.Format("Saving {0}", strFile));
                    }

                    // Numeric status is looked up once per field before the row loop, so MapInfo
                    // is not queried again for every row.
                    for (int i = 0; i < strFields.Length; i++)
                    {
                        isnum[i] = this.IsNumericColumn(srcTable, strFields[i]);
                    }

                    bOk = true;

                    // Event processing is switched off for the bulk update and restored after the
                    // loop.
                    SetEventProcessing(false);

                    // The loop stops at the first failed write or when the callback reports an
                    // abort; row index i of the DataTable is written to the table row at the same
                    // position.
                    for (int index = 0; index < dataTable.Rows.Count && bOk == true; index++)
                    {
                        if (progressCallback != null)
                        {
                            if (progressCallback.IsAborting)
                            {
                                bOk = false;
                                break;
                            }

                            progressCallback.Increment(1);
                        }

                        for (int i = 0; i < strFields.Length; i++)
                        {
                            if (isnum[i])
                            {
                                // Numbers are formatted with US_CULTURE so MapBasic receives a
                                // period as the decimal separator.
                                values[i] = string.Format(US_CULTURE, "{0}", dataTable.Rows[index][strFields[i]]);
                            }
                            else
                                values[i] = string.Format("\"{0}\"", dataTable.Rows[index][strFields[i]].ToString().Replace("\"", "\"\""));
                        }

                        bOk = SetTableFieldValues(srcTable, strFields, values, index);
                    }

                    SetEventProcessing(true);


                    if (progressCallback != null)
                        progressCallback.End();

                    // The table is saved only when every row was written and no abort occurred.
                    if (bOk == true)
                        bOk = SaveTable(srcTable);
                    #endregion
                    break;

                case 2:
                    #region Update Table from MiTAB
                    IntPtr hFeatureLayer = IntPtr.Zero;
                    IntPtr hFeature;
                    int feature;

                    int progressdiv = 1;
                    int step = 0;
                    bOk = true;

                    hFeatureLayer = MiTab.mitab_mfal_c_open(strFile);
                    if (hFeatureLayer == IntPtr.Zero)
                        return false;

                    if (progressCallback != null)
                    {
                        progressCallback.Begin(0, dataTable.Rows.Count);
                        progressCallback.SetText(string.Format("Saving {0}", strFile));

                        progressdiv = dataTable.Rows.Count / 50;
                        if (progressdiv == 0)
                            progressdiv = 1;
                    }

                    int[] cols = new int[strFields.Length];
                    for (int i = 0; i < strFields.Length; i++)
                    {
                        cols[i] = dataTable.Columns.IndexOf(strFields[i]);
                    }

                    feature = MiTab.mitab_mfal_c_next_feature_id(hFeatureLayer, -1);
                    foreach (DataRow row in dataTable.Rows)
                    {
                        if (progressCallback != null)
                        {
                            if (progressCallback.IsAborting)
                                bOk = false;

                            if (step % progressdiv == 0 && progressCallback != null)
                                progressCallback.StepTo(step);

                            step++;
                        }

                        if (feature >= 0)
                        {
                            hFeature = MiTab.mitab_mfal_c_read_feature(hFeatureLayer, feature);

                            while (MiTab.mitab_mfal_c_get_deleted(hFeature) == true)
                            {
                                MiTab.mitab_mfal_c_destroy_feature(hFeature);
                                feature = MiTab.mitab_mfal_c_next_feature_id(hFeatureLayer, feature);
                                if (feature < 0)
                                    break;

                                hFeature = MiTab.mitab_mfal_c_read_feature(hFeatureLayer, feature);
                            }
                            if (feature >= 0)
                            {
                                for (int i = 0; i < strFields.Length; i++)
                                {
                                    MiTab.mitab_mfal_c_set_field(hFeature, cols[i], row[cols[i]].ToString());
                                }

                                MiTab.mitab_mfal_c_destroy_feature(hFeature);
                                feature = MiTab.mitab_mfal_c_next_feature_id(hFeatureLayer, feature);
                            }
                        }
                    }

                    MiTab.mitab_mfal_c_close(hFeatureLayer);

                    if (progressCallback != null)
                        progressCallback.End();
                    #endregion
                    break;

                default:
                    break;
            }

            return bOk;
        }

        /// <summary>
        /// Writes the DataTable as delimited text: a header line of quoted column names, then one
        /// line per row; any exception gives false.
        /// </summary>
        public bool SaveDataTableAsDelimited(DataTable table, string filename, string delimiter, IProgressCallback progress)
        {
            bool retval = false;
            int step_interval = 1;
            if (progress != null)
            {
                progress.Begin(0, table.Rows.Count);
                // The progress bar is advanced about 50 times: 1000 rows give a step of 20, and
                // fewer than 50 rows give 0, raised to 1.
                step_interval = table.Rows.Count / 50;

                if (step_interval < 1)
                    step_interval = 1;
            }

            try
            {
                StreamWriter s = CreateText(filename);
                int numColumns = table.Columns.Count;
                int progress_counter = 0;
                bool[] isString = new bool[numColumns];
                bool[] isColor = new bool[numColumns];
                int col = 0;
                while (col < numColumns)
                {
                    // Decides per column whether values are quoted: strings and other classes are
                    // quoted, primitives are not, and remaining value types such as DateTime and
                    // decimal, which are structs but not primitives, are quoted too.
                    if (table.Columns[col].DataType == typeof(string))
                        isString[col] = true;
                    else if (table.Columns[col].DataType.IsClass) // Class but not string typically means complex data type; in this case, Write as string
                        isString[col] = true;
                    else if (table.Columns[col].DataType.IsPrimitive)
                        isString[col] = false;
                    else
                        isString[col] = true;

                    // Color columns are written as their ARGB integer so they can be read back as
                    // numbers.
                    if (table.Columns[col].DataType == typeof(System.Drawing.Color)) // Colors are Complex data; Color type has no intrinsic string representation, but has a direct Int representation
                        isColor[col] = true;
                    else
                        isColor[col] = false;

                    s.Write(string.Format("\"{0}\"", table.Columns[col]));
                    if (col < numColumns - 1)
                        s.Write(delimiter);
                    col++;
                }
                s.Write(s.NewLine);
                foreach (DataRow row in table.Rows)
                {
                    col = 0;
                    while (col < numColumns)
                    {
                        // DBNull values produce an empty field, but the delimiter is still written
                        // so the columns stay aligned.
                        if (!Convert.IsDBNull(row[col]))
                        {
                            if (isColor[col]) // Write colors as ints
                                s.Write(string.Format("{0}", ((System.Drawing.Color)row[col]).ToArgb()));
                            else if (isString[col]) // Write strings as strings
                                s.Write(string.Format("\"{0}\"", row[col].ToString().Replace("\"", "\"\"")));
                            else
                                s.Write(string.Format("{0}", row[col])); // Write numeric types as numeric, with no special encoding
                        }
                        if (col < numColumns - 1)
                            s.Write(delimiter);
                        col++;
                    }
                    s.Write(s.NewLine);
                    progress_counter++;
                    if (progress != null && progress_counter % step_interval == 0)
                        progress.StepTo(progress_counter);
                }
                s.Close();
                retval = true;
            }
            catch
            {
                retval = false;
            }
            if (progress != null)
                progress.End();

            return retval;
        }

        /// <summary>
        /// Forwards to the three-argument overload with null as the third argument.
        /// </summary>
        public bool SaveDataTableAs(DataTable dataTable, string strNewTablePath)
        {
            return SaveDataTableAs(dataTable, strNewTablePath, null);
        }
    }
}
