using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using Galrono.Projections;

namespace Galrono
{
    /// <summary>
    /// Row and field values, coordinate systems, the window list, mapper layers and the drillhole
    /// field mappings. Rows are counted from 0 as in SetTableCurrentRec; the host counts RowIDs
    /// from 1. An int field is the 0-based column index that GetTableFieldNumber gives.
    /// </summary>
    public partial class MIConnection
    {
        #region Field values

        public string GetTableFieldValue(string strTable, string strField)
        {
            return Eval(String.Format("{0}.{1}", strTable, strField));
        }

        public string GetTableFieldValue(string strTable, int nField)
        {
            // Field numbers are 0-based but COLn is 1-based: field 0 reads COL1.
            return GetTableFieldValue(strTable, String.Format("COL{0}", nField + 1));
        }

        public string GetTableFieldValue(string strTable, string strField, int nRow)
        {
            // Moves the table's current record, which stays moved after the call.
            SetTableCurrentRec(strTable, nRow);
            return GetTableFieldValue(strTable, strField);
        }

        public string GetTableFieldValue(string strTable, int nField, int nRow)
        {
            SetTableCurrentRec(strTable, nRow);
            return GetTableFieldValue(strTable, nField);
        }

        /// <summary>
        /// Unboxing stubs like GetTableRowCount(object): a DataTable or DataRow[] is read from
        /// memory, anything else is a host table name.
        /// </summary>
        public object GetTableFieldValue(object table, string strField, int nRow)
        {
            DataRow row = GetDataRow(table, nRow);
            // Anything that is not a DataTable or DataRow[] must be the string name of a table, or
            // the cast throws.
            return row != null ? row[strField] : GetTableFieldValue((string)table, strField, nRow);
        }

        public object GetTableFieldValue(object table, int nField, int nRow)
        {
            DataRow row = GetDataRow(table, nRow);
            return row != null ? row[nField] : GetTableFieldValue((string)table, nField, nRow);
        }

        static DataRow GetDataRow(object table, int nRow)
        {
            if (table is DataTable)
                return ((DataTable)table).Rows[nRow];
            if (table is DataRow[])
                return ((DataRow[])table)[nRow];
            return null;
        }

        public double GetTableFieldDoubleValue(string strTable, string strField)
        {
            // Str$ writes numbers with a '.' whatever the locale, and passes text through.
            return Statistics.ToDouble(Eval(String.Format("Str$({0}.{1})", strTable, strField)));
        }

        public double GetTableFieldDoubleValue(string strTable, string strField, int nRow)
        {
            SetTableCurrentRec(strTable, nRow);
            return GetTableFieldDoubleValue(strTable, strField);
        }

        /// <summary>
        /// A value as MapBasic reads it: text is quoted (unless it is already quoted or goes into
        /// the Obj column, where it names an object variable), logicals are 1/0, dates are
        /// yyyyMMdd, times HHmmssfff and date-times yyyyMMddHHmmssfff; null stays null.
        /// </summary>
        static string ToMapBasicValue(string strField, object value)
        {
            // A null result means "leave this field out": Insert drops it and Update skips it.
            if (value == null || value is DBNull)
                return null;
            if (value is string)
            {
                string s = (string)value;
                // Obj values are passed verbatim because they name an object variable, not a text
                // value.
                if (s.StartsWith("\"") || String.Compare(strField.Trim(), "Obj", StringComparison.OrdinalIgnoreCase) == 0)
                    return s;
                // Inner quotes are doubled: He said "hi" becomes "He said ""hi""".
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            }
            if (value is bool)
                return (bool)value ? "1" : "0";
            // A NaN or infinite double is written as 0.0, so it is stored as zero.
            if (value is double && (double.IsNaN((double)value) || double.IsInfinity((double)value)))
                return "0.0";
            if (value is DateTime)
            {
                DateTime dt = (DateTime)value;
                // A DateTime in TIME_ONLY_YEAR is written as a time.
                if (dt.Year == TIME_ONLY_YEAR)
                    return "\"" + ToMapInfoTimeNumber(dt) + "\"";
                // A DateTime at exactly midnight is written as a date only, and its time is
                // dropped.
                if (dt.TimeOfDay == TimeSpan.Zero)
                    return "\"" + ToMapInfoDateNumber(dt) + "\"";
                return "\"" + ToMapInfoDateTimeNumber(dt) + "\"";
            }
            // Other values are formatted with US_CULTURE, not the current culture.
            return String.Format(US_CULTURE, "{0}", value);
        }

        /// <summary>Insert Into table (fields) Values (values); the values are MapBasic expressions.</summary>
        public bool InsertTableFieldValue(string strTable, string strFields, string strValues)
        {
            return Do(String.Format("Insert Into {0} ({1}) Values ({2})", strTable, strFields, strValues));
        }

        public bool InsertTableFieldValue(string strTable, string[] strFields, object[] values)
        {
            List<string> fields = new List<string>();
            List<string> expressions = new List<string>();
            // A field and its value are dropped together, which keeps the two lists paired; a null
            // column is left out of the insert.
            for (int i = 0; i < strFields.Length; i++)
            {
                string expression = ToMapBasicValue(strFields[i], values[i]);
                if (expression == null)
                    continue;
                fields.Add(strFields[i]);
                expressions.Add(expression);
            }
            return InsertTableFieldValue(strTable, String.Join(", ", fields.ToArray()), String.Join(", ", expressions.ToArray()));
        }

        /// <summary>Update table Set field = expression, on every row of the table.</summary>
        public bool SetTableFieldValues(string strTable, string strField, string strExpression)
        {
            // There is no Where clause, so every row gets the expression.
            return Do(String.Format("Update {0} Set {1} = {2}", strTable, strField, strExpression));
        }

        /// <summary>Updates every row of the table (a query names the rows to change).</summary>
        public bool SetTableFieldValues(string strTable, string[] strFields, object[] values)
        {
            return UpdateTable(strTable, strFields, FormatValues(strFields, values), "");
        }

        public bool SetTableFieldValue(string strTable, string strField, string strValue, int nRow)
        {
            return SetTableFieldValues(strTable, new string[] { strField }, new string[] { strValue }, nRow);
        }

        /// <summary>The values are MapBasic expressions (quoted text, numbers, object variables).</summary>
        public bool SetTableFieldValues(string strTable, string[] strFields, string[] strValues, int nRow)
        {
            // Rows are 0-based here and RowID is 1-based: row 0 updates RowID 1.
            return UpdateTable(strTable, strFields, strValues, String.Format(" Where RowID = {0}", nRow + 1));
        }

        public bool SetTableFieldValues(string strTable, string[] strFields, double[] values, int nRow)
        {
            string[] strValues = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
                strValues[i] = ToMapBasicValue(strFields[i], values[i]);
            return SetTableFieldValues(strTable, strFields, strValues, nRow);
        }

        public bool SetTableFieldValues(object table, string[] strFields, double[] values, int nRow)
        {
            DataRow row = GetDataRow(table, nRow);
            if (row == null)
                return SetTableFieldValues((string)table, strFields, values, nRow);
            for (int i = 0; i < strFields.Length; i++)
                row[strFields[i]] = values[i];
            return true;
        }

        public bool SetTableFieldValues(string strTable, string[] strFields, object[] values, int nRow)
        {
            return SetTableFieldValues(strTable, strFields, FormatValues(strFields, values), nRow);
        }

        static string[] FormatValues(string[] strFields, object[] values)
        {
            string[] strValues = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
                strValues[i] = ToMapBasicValue(strFields[i], values[i]);
            return strValues;
        }

        bool UpdateTable(string strTable, string[] strFields, string[] strValues, string strWhere)
        {
            StringBuilder set = new StringBuilder();
            for (int i = 0; i < strFields.Length; i++)
            {
                // A null value leaves that field out of the Set list.
                if (strValues[i] == null)
                    continue;
                if (set.Length > 0)
                    set.Append(", ");
                set.AppendFormat("{0} = {1}", strFields[i], strValues[i]);
            }
            return Do(String.Format("Update {0} Set {1}{2}", strTable, set, strWhere));
        }

        public bool DeleteTableRow(string strTable, int nRow)
        {
            // Row 0 deletes RowID 1.
            return DeleteTableRowsWhere(strTable, String.Format("RowID = {0}", nRow + 1));
        }

        public bool DeleteTableRowsWhere(string strTable, string strWhere)
        {
            return Do(String.Format("Delete From {0} Where {1}", strTable, strWhere));
        }

        public bool ClearTable(string strTable)
        {
            return Do(String.Format("Delete From {0}", strTable));
        }

        public bool SetTableFastEdit(string strTable, bool bFastEdit)
        {
            return Do(String.Format("Set Table {0} FastEdit {1}", strTable, bFastEdit ? "On" : "Off"));
        }

        /// <summary>The rows of the query are appended to the table.</summary>
        public bool InsertTableQuery(string strTable, string strSelectQuery)
        {
            return Do(String.Format("Insert Into {0} {1}", strTable, strSelectQuery));
        }

        public bool SetTableUserAccess(string strTable, bool bUserMap, bool bUserBrowse, bool bUserClose, bool bUserEdit, bool bUserRemoveMap, bool bUserDisplayMap)
        {
            return Do(String.Format("Set Table {0} UserMap {1} UserBrowse {2} UserClose {3} UserEdit {4} UserRemoveMap {5} UserDisplayMap {6}",
                strTable, OnOff(bUserMap), OnOff(bUserBrowse), OnOff(bUserClose), OnOff(bUserEdit), OnOff(bUserRemoveMap), OnOff(bUserDisplayMap)));
        }

        static string OnOff(bool b)
        {
            return b ? "On" : "Off";
        }

        /// <summary>The objects of the source table are combined into one, added to the destination table.</summary>
        public bool CreateObjectUnion(string strSourceTable, string strDestTable)
        {
            // The whole source table adds a single row to the destination, holding the combined
            // object.
            return Do(String.Format("Insert Into {0} (Obj) Select AggregateCombine(Obj) From {1}", strDestTable, strSourceTable));
        }

        /// <summary>
        /// Loads the rows of a host table into the DataTable (its columns are made from the table
        /// when it has none). With objXField and objYField the centroid of each row's object goes
        /// into those columns (NaN for a row without object). The table's file, CoordSys and bounds
        /// go into the ExtendedProperties OrigFile, CoordSys, MinX, MinY, MaxX and MaxY. Returns
        /// false when the user aborts.
        /// </summary>
        public Boolean GetTable(string strTable, DataTable dataTable, IProgressCallback progressCallback, string objXField, string objYField)
        {
            // Columns are copied by name and type into new DataColumn objects, because a
            // DataColumn can belong to only one table. A table that already has columns is loaded
            // as it is.
            if (dataTable.Columns.Count == 0)
            {
                foreach (DataColumn column in CreateDataTableBasedOnTable(strTable).Columns)
                    dataTable.Columns.Add(column.ColumnName, column.DataType);
            }
            // Both names must be non-empty to fill the centroid columns; empty strings turn this
            // off.
            bool useObjectXY = objXField.Length > 0 && objYField.Length > 0;
            string[] fields = GetTableFieldArray(strTable);
            int rowCount = GetTableRowCount(strTable);
            // Progress and abort are checked about every 1% of rows: 250 rows gives a step of 2.
            // Under 100 rows every row is checked.
            int step = Math.Max(1, rowCount / 100);
            bool completed = true;

            if (progressCallback != null)
            {
                progressCallback.Begin(0, rowCount);
                progressCallback.SetText(String.Format("Loading {0}", strTable));
            }
            // BeginLoadData suspends notifications, index upkeep and constraints until
            // EndLoadData.
            dataTable.BeginLoadData();
            for (int row = 0; row < rowCount; row++)
            {
                if (progressCallback != null && row % step == 0)
                {
                    if (progressCallback.IsAborting)
                    {
                        completed = false;
                        // An abort keeps the rows read so far; EndLoadData and the properties
                        // below still run.
                        break;
                    }
                    progressCallback.StepTo(row);
                }
                // The current record must be set first, because the reads below read the current
                // record.
                SetTableCurrentRec(strTable, row);
                DataRow dataRow = dataTable.NewRow();
                // Host fields and DataTable columns are paired by position, up to the shorter of
                // the two.
                for (int col = 0; col < fields.Length && col < dataTable.Columns.Count; col++)
                {
                    DataColumn column = dataTable.Columns[col];
                    // The centroid columns are not read from fields; they are filled from the
                    // object below.
                    if (useObjectXY && (column.ColumnName == objXField || column.ColumnName == objYField))
                        continue;
                    dataRow[col] = ToColumnValue(GetTableFieldValue(strTable, fields[col]), column.DataType);
                }
                if (useObjectXY)
                {
                    // An empty Str$ of Obj means the row has no object.
                    bool hasObject = Eval(String.Format("Str$({0}.Obj)", strTable)).Length > 0;
                    dataRow[objXField] = hasObject ? ObjectCentroid("CentroidX", strTable) : float.NaN;
                    dataRow[objYField] = hasObject ? ObjectCentroid("CentroidY", strTable) : float.NaN;
                }
                dataTable.Rows.Add(dataRow);
            }
            dataTable.EndLoadData();
            if (progressCallback != null)
                progressCallback.End();

            dataTable.ExtendedProperties["OrigFile"] = GetTablePath(strTable);
            string strCoordSys = GetTableCoordSysWithoutBounds(strTable);
            double minX, minY, maxX, maxY;
            // CoordSys and the bounds are stored only together, when the table has a CoordSys and
            // its bounds could be read; otherwise any earlier values stay.
            if (strCoordSys.Length > 0 && GetTableBounds(strTable, out minX, out minY, out maxX, out maxY))
            {
                dataTable.ExtendedProperties["CoordSys"] = strCoordSys;
                dataTable.ExtendedProperties["MinX"] = minX;
                dataTable.ExtendedProperties["MinY"] = minY;
                dataTable.ExtendedProperties["MaxX"] = maxX;
                dataTable.ExtendedProperties["MaxY"] = maxY;
            }
            // false only on abort, and then the table holds only part of the rows.
            return completed;
        }

        float ObjectCentroid(string strFunction, string strTable)
        {
            return (float)Statistics.ToDouble(Eval(String.Format("Str$({0}({1}.Obj))", strFunction, strTable)));
        }

        static object ToColumnValue(string value, Type type)
        {
            // String columns keep empty text; in other types an empty value becomes DBNull.
            if (type == typeof(string))
                return value;
            if (value.Length == 0)
                return DBNull.Value;
            if (type == typeof(DateTime))
            {
                DateTime dateTime;
                return ToDateTime(value, out dateTime) ? (object)dateTime : DBNull.Value;
            }
            if (type == typeof(bool))
                return value == "T";
            try
            {
                // A value that does not parse as the column's type becomes DBNull.
                return Convert.ChangeType(value, type, US_CULTURE);
            }
            catch (FormatException)
            {
                return DBNull.Value;
            }
        }

        #endregion

        #region Coordinate systems

        /// <summary>The session's CoordSys clause (SessionInfo(SESSION_INFO_COORDSYS_CLAUSE)).</summary>
        public string GetCoordSys()
        {
            return Eval("SessionInfo(1)");
        }

        public bool SetCoordSys(string strCoordSysClause)
        {
            return Do("Set " + strCoordSysClause);
        }

        public bool SetCoordSysTable(string strTable)
        {
            return Do(String.Format("Set CoordSys Table {0}", strTable));
        }

        public bool SetCoordSysWindow(int nWinID)
        {
            return Do(String.Format("Set CoordSys Window {0}", nWinID));
        }

        public bool GetEPSGFromTableName(string strTable, out int nEPSG)
        {
            // Fail gives -1 when the reply is not an integer.
            return int.TryParse(Eval(String.Format("CoordSysStringToEPSG(TableInfo({0}, {1}))", strTable, (int)TableInfo.CoordSysClauseWithoutBounds)), out nEPSG)
                || Fail(out nEPSG);
        }

        /// <summary>The EPSG code of a projection named in the host's MAPINFOW.PRJ.</summary>
        public bool GetEPSGFromProjectionCoordSysName(string strCoordSysName, out int nEPSG)
        {
            // The first matching projection with a positive EPSG code wins; the others are
            // skipped.
            foreach (ProjectionInfo projection in ProjectionManager.LoadMatchingProjections(Path.Combine(GetMapInfoProgramDirectory(), "MAPINFOW.PRJ"), strCoordSysName))
            {
                nEPSG = projection.EPSG;
                if (nEPSG > 0)
                    return true;
            }
            return Fail(out nEPSG);
        }

        static bool Fail(out int nValue)
        {
            nValue = -1;
            return false;
        }

        #endregion

        #region Windows

        public string SelectionName
        {
            get { return GetSelectionName(); }
        }

        public int GetNumWindows()
        {
            return Convert.ToInt32(Eval("NumWindows()"));
        }

        public int GetWindowCount()
        {
            return GetNumWindows();
        }

        /// <summary>The ID of the nth window (from 1); 0 gives the most recently opened one.</summary>
        public int GetWindowID(int nIndex)
        {
            int nWinID;
            // -1 when the reply is not an integer.
            return int.TryParse(Eval(String.Format("WindowID({0})", nIndex)), out nWinID) ? nWinID : -1;
        }

        public int GetLastOpenedWindowID()
        {
            return GetWindowID(0);
        }

        public int GetFrontWindowID()
        {
            int nWinID;
            // 0 when the reply is not a number.
            return int.TryParse(Eval("FrontWindow()"), out nWinID) ? nWinID : 0;
        }

        public int GetNumMappers()
        {
            int count = 0;
            // Windows are numbered from 1, and the count is asked again on every pass.
            for (int i = 1; i <= GetNumWindows(); i++)
                if (GetWindowType(GetWindowID(i)) == WindowType.Mapper)
                    count++;
            return count;
        }

        public bool IsValidWindow(int nWinID)
        {
            for (int i = 1; i <= GetNumWindows(); i++)
                if (GetWindowID(i) == nWinID)
                    return true;
            return false;
        }

        public WindowType GetWindowType(int nWinID)
        {
            int nType;
            return int.TryParse(Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.Type)), out nType) ? (WindowType)nType : WindowType.Unknown;
        }

        public string GetWindowName(int nWinID)
        {
            return Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.Name));
        }

        public string GetWindowTable(int nWinID)
        {
            return Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.Table));
        }

        public WindowState GetWindowState(int nWinID)
        {
            int nState;
            return int.TryParse(Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.State)), out nState) ? (WindowState)nState : WindowState.Unknown;
        }

        public IntPtr GetWindowHandle(int nWinID)
        {
            long hWnd;
            // Parsed as long so a 64-bit handle fits.
            return long.TryParse(Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.hWnd)), out hWnd) ? new IntPtr(hWnd) : IntPtr.Zero;
        }

        /// <summary>The ID of the window with this handle, or -1.</summary>
        public int GetWindowFromHandle(IntPtr hWnd)
        {
            // Each window costs two host calls, so the scan grows with the number of windows.
            for (int i = 1; i <= GetNumWindows(); i++)
            {
                int nWinID = GetWindowID(i);
                if (GetWindowHandle(nWinID) == hWnd)
                    return nWinID;
            }
            return -1;
        }

        /// <summary>The MapBasic statements that recreate the window (WIN_INFO_CLONEWINDOW).</summary>
        public string GetWindowDefinition(int nWinID)
        {
            return Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.CloneWindow));
        }

        public string GetMapperState(int nWinID)
        {
            return GetWindowDefinition(nWinID);
        }

        public bool CloseWindow(int nWinID)
        {
            return Do(String.Format("Close Window {0}", nWinID));
        }

        public Bitmap GetMapperImage(int nWinID)
        {
            return GetMapperImage(nWinID, 1.0);
        }

        public Bitmap GetMapperImage(int nWinID, bool bExportBorder)
        {
            return GetMapperImage(nWinID, 1.0, bExportBorder);
        }

        public Bitmap GetMapperImage(int nWinID, double dpiScaling)
        {
            return GetMapperImage(nWinID, dpiScaling, false);
        }

        /// <summary>
        /// Saves the window as a PNG at 96 dpi times the scaling and reads it back; null when the
        /// host could not save it. The window's export border is put back afterwards.
        /// </summary>
        Bitmap GetMapperImage(int nWinID, double dpiScaling, bool bExportBorder)
        {
            string tempFilename = Path.GetTempFileName();
            Bitmap image = null;
            // The current border is read before it is turned off so it can be put back.
            string border = Eval(String.Format("WindowInfo({0}, {1})", nWinID, (int)WindowInfo.ExportBorder));
            if (!bExportBorder)
                Do(String.Format("Set Window {0} Export Border Off", nWinID));
            // The resolution is truncated to whole dpi: a scaling of 1.3 gives 124, not 124.8.
            bool ok = Do(String.Format(US_CULTURE, "Save Window {0} As \"{1}\" Type \"PNG\" Resolution {2}", nWinID, tempFilename, (int)(dpiScaling * 96)));
            // The border is restored only when it was turned off here and the host reported a
            // value.
            if (!bExportBorder && border.Length > 0)
                Do(String.Format("Set Window {0} Export Border {1}", nWinID, border));
            // GetTempFileName creates an empty file, so a length of 0 means the save wrote
            // nothing.
            if (ok && new FileInfo(tempFilename).Length > 0)
            {
                using (System.Drawing.Image img = System.Drawing.Image.FromFile(tempFilename))
                    image = new Bitmap(img);
            }
            // The temp file is deleted whether or not the save worked.
            File.Delete(tempFilename);
            return image;
        }

        #endregion

        #region Mapper layers

        int GetMapperLayerIndex(int nMapperID, string strLayer)
        {
            // Host layers count from 1, so a layer that is not found gives 0.
            return Array.IndexOf(GetMapperLayerArray(nMapperID), strLayer) + 1;
        }

        public bool GetMapperLayerEditable(int nMapperID, string strLayer)
        {
            // The host prints a logical true as "T".
            return Eval(String.Format("LayerInfo({0}, {1}, {2})", nMapperID, GetMapperLayerIndex(nMapperID, strLayer), (int)LayerInfo.Editable)) == "T";
        }

        public bool SetMapperLayerEditable(int nMapperID, string strLayer, bool bEditable)
        {
            return Do(String.Format("Set Map Window {0} Layer {1} Editable {2}", nMapperID, strLayer, OnOff(bEditable)));
        }

        public bool SetMapperLayerSelectable(int nMapperID, string strLayer, bool bSelectable)
        {
            return Do(String.Format("Set Map Window {0} Layer {1} Selectable {2}", nMapperID, strLayer, OnOff(bSelectable)));
        }

        public LayerInfoDisplay GetMapperLayerDisplay(int nMapperID, string strLayer)
        {
            int nDisplay;
            // Off when the reply is not a number.
            return int.TryParse(Eval(String.Format("LayerInfo({0}, {1}, {2})", nMapperID, GetMapperLayerIndex(nMapperID, strLayer), (int)LayerInfo.Display)), out nDisplay) ? (LayerInfoDisplay)nDisplay : LayerInfoDisplay.Off;
        }

        public bool SetMapperLayerDisplay(int nMapperID, string strLayer, LayerInfoDisplay display)
        {
            // display is written by its enum name, so the member names must be the keywords the
            // statement takes.
            return Do(String.Format("Set Map Window {0} Layer {1} Display {2}", nMapperID, strLayer, display));
        }

        public LayerInfoType GetMapperLayerType(int nMapperID, string strLayer)
        {
            int nType;
            return int.TryParse(Eval(String.Format("LayerInfo({0}, {1}, {2})", nMapperID, GetMapperLayerIndex(nMapperID, strLayer), (int)LayerInfo.Type)), out nType) ? (LayerInfoType)nType : LayerInfoType.Normal;
        }

        /// <summary>The layers, by their present 1-based positions, in their new order; layers left out go to the bottom.</summary>
        public bool SetMapperLayerOrder(int nMapperID, int[] layerOrder)
        {
            // For example, {3, 1, 2} gives "Order 3,1,2".
            string[] positions = Array.ConvertAll(layerOrder, n => n.ToString());
            return Do(String.Format("Set Map Window {0} Order {1}", nMapperID, String.Join(",", positions)));
        }

        #endregion

        #region Drillhole projects and field mappings

        const string DRILLHOLE_PROJECT_TABLE = "xs_projects";
        const string DRILLHOLE_SECTION_MANAGER_TABLE = "xs_mngr";

        /// <summary>Opens xs_projects.tab of the config folder (hidden) unless it is open.</summary>
        public bool OpenDrillholeProjectTable()
        {
            return OpenConfigTable(DRILLHOLE_PROJECT_TABLE);
        }

        public bool OpenDrillholeSectionManagerTable()
        {
            return OpenConfigTable(DRILLHOLE_SECTION_MANAGER_TABLE);
        }

        bool OpenConfigTable(string strTable)
        {
            // The open result is checked again, so a failed open returns false.
            if (!GetTableOpen(strTable))
                OpenTableAs(Path.Combine(GetDiscoverConfigDirectory(), strTable + ".tab"), strTable, true);
            return GetTableOpen(strTable);
        }

        /// <summary>The project names in xs_projects, sorted.</summary>
        public string[] GetDrillholeProjectArray()
        {
            const string strQuery = "_GalronoProjects";
            // An empty array when the table cannot be opened or the query fails.
            if (!OpenDrillholeProjectTable()
                || !CreateTableQuery("Select Project_Name From xs_projects Group By Project_Name Order By Project_Name", strQuery))
                return new string[0];
            string[] projects = GetTableFieldValueArray(strQuery, "Project_Name");
            // The query table is closed once its values are read.
            CloseTable(strQuery);
            return projects;
        }

        public bool InsertDrillholeProjectTable(string projectName, string tablePath, DrillholeProjectTableType type)
        {
            OpenDrillholeProjectTable();
            return InsertTableFieldValue(DRILLHOLE_PROJECT_TABLE, new string[] { "Project_Name", "Table_Name", "Table_Type" },
                new object[] { projectName, tablePath, (int)type });
        }

        public string GetDrillholeColorTablePath()
        {
            return Path.Combine(GetDiscoverConfigDirectory(), "xs_colr.tab");
        }

        static string DrillholeMetaDataKey(DrillholeCollarColumns column)
        {
            switch (column)
            {
                case DrillholeCollarColumns.HoleID: return "\\Discover\\xsects\\collar\\CH";
                case DrillholeCollarColumns.Easting: return "\\Discover\\xsects\\collar\\CE";
                case DrillholeCollarColumns.Northing: return "\\Discover\\xsects\\collar\\CN";
                case DrillholeCollarColumns.RL: return "\\Discover\\xsects\\collar\\CR";
                case DrillholeCollarColumns.Azimuth: return "\\Discover\\xsects\\collar\\CA";
                case DrillholeCollarColumns.Dip: return "\\Discover\\xsects\\collar\\CD";
                case DrillholeCollarColumns.TotalDepth: return "\\Discover\\xsects\\collar\\CB";
                // Columns not listed share the DS key, which SetDrillholeCollarDipDownNegative
                // also writes.
                default: return "\\Discover\\xsects\\collar\\DS";
            }
        }

        static string DrillholeMetaDataKey(DrillholeSurveyColumns column)
        {
            switch (column)
            {
                case DrillholeSurveyColumns.HoleID: return "\\Discover\\xsects\\dhsurvey\\DSH";
                case DrillholeSurveyColumns.To: return "\\Discover\\xsects\\dhsurvey\\DSTo";
                case DrillholeSurveyColumns.Azimuth: return "\\Discover\\xsects\\dhsurvey\\DA";
                // Columns not listed share the DD key.
                default: return "\\Discover\\xsects\\dhsurvey\\DD";
            }
        }

        public string GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns column)
        {
            switch (column)
            {
                case DrillholeAssayColumns.HoleID: return "\\Discover\\xsects\\dhdata\\DH";
                case DrillholeAssayColumns.From: return "\\Discover\\xsects\\dhdata\\DFrom";
                default: return "\\Discover\\xsects\\dhdata\\DTo";
            }
        }

        /// <summary>Stores the field's 1-based column number under the key; a field the table lacks removes the key.</summary>
        bool SetDrillholeField(string strTable, string strMetaDataKey, string strField)
        {
            // The stored number is 1-based: column index 0 stores "1". An empty field, or one the
            // table lacks (-1), removes the key.
            int nColumn = String.IsNullOrEmpty(strField) ? -1 : GetTableFieldNumber(strTable, strField);
            if (nColumn < 0)
                return DeleteTableMetadata(strTable, strMetaDataKey, false);
            return SetTableMetadata(strTable, strMetaDataKey, (nColumn + 1).ToString());
        }

        public bool SetDrillholeCollarField(string strTable, DrillholeCollarColumns column, string strField)
        {
            return SetDrillholeField(strTable, DrillholeMetaDataKey(column), strField);
        }

        public bool SetDrillholeSurveyField(string strTable, DrillholeSurveyColumns column, string strField)
        {
            return SetDrillholeField(strTable, DrillholeMetaDataKey(column), strField);
        }

        public bool SetDrillholeDownholeField(string strTable, DrillholeAssayColumns column, string strField)
        {
            return SetDrillholeField(strTable, GetDrillholeDownholeMetaDataKey(column), strField);
        }

        public bool GetDrillholeDownholeField(string strTable, DrillholeAssayColumns column, out string strField)
        {
            int nColumn;
            strField = "";
            // A missing key, a non-number or a value below 1 returns false with an empty field.
            if (!int.TryParse(GetTableMetadata(strTable, GetDrillholeDownholeMetaDataKey(column), ""), out nColumn) || nColumn < 1)
                return false;
            // The stored 1-based number is turned back into a field name through COLn.
            strField = Eval(String.Format("ColumnInfo({0}, \"COL{1}\", {2})", strTable, nColumn, (int)ColumnInfo.Name));
            return strField.Length > 0;
        }

        public bool SetDrillholeCollarDepthUnits(string strTable, string strUnits)
        {
            return SetTableMetadata(strTable, "\\Discover\\xsects\\collar\\DU", strUnits);
        }

        /// <summary>"-1" when dips down are negative, else "1".</summary>
        public bool SetDrillholeCollarDipDownNegative(string strTable, bool bNegative)
        {
            // For example, true stores "-1" and false stores "1".
            return SetTableMetadata(strTable, "\\Discover\\xsects\\collar\\DS", bNegative ? "-1" : "1");
        }

        #endregion
    }
}
