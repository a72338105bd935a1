/*
 * Computes three-dimensional positions along drillholes from a collar table and a downhole survey
 * table, and writes those positions back into survey and interval tables. GetSurveyTable and
 * GetCollarTable return either a cached DataTable or a MapInfo table name, and most methods branch
 * on that type: MapInfo SQL queries for table names, DataTable.Select filters for in-memory
 * copies. GetHoleXYZAtDepth is the core. It first tries to interpolate stored XE/XN/XR/MIDPNT
 * values through GetPeCalcHoleXYZAtDepth, otherwise walks survey stations down from the collar,
 * and can store segment midpoints back into the survey table. DesurveyTable applies it to the from
 * and to depths of every interval row, GetHoleDepthAtXYZ inverts it for an elevation, and
 * SaveUpdatedSurveyTable persists in-memory survey edits flagged by GetHoleXYZAtDepth.
 */
using System;
using System.Windows.Forms;
using MapInfo;
using System.Data;
using System.Globalization;

namespace Galrono
{
    public class Drillhole
    {
        /// <summary>
        /// Connection through which every table lookup, query, field read and write, metadata read
        /// and save in this class is made.
        /// </summary>
        MIConnection mapInfo;

        /// <summary>
        /// Passed to GetHoleXYZAtDepth; every call in this class passes AtMidPoint.
        /// </summary>
        public enum DesurveyType
        {
            AtVertex = 0,
            AtMidPoint = 1
        }

        /// <summary>
        /// Outcome of the most recent DesurveyTable run: set to Success when it starts and to
        /// AbortedByUser when the progress callback asks to abort.
        /// </summary>
        public Result ErrorCode
        {
            get { return _nLastResult; }
        }

        private Result _nLastResult = Result.Success;


        /// <summary>
        /// Message of the last exception caught by DesurveyTable, GetHoleXYZAtDepth or
        /// GetPeCalcHoleXYZAtDepth, which otherwise report failure only through their bool result.
        /// </summary>
        string m_strLastError;
        /// <summary>
        /// Drillhole project that was current when _surveyDataTable was last loaded successfully;
        /// when the current project differs, GetSurveyTable loads the survey table again.
        /// </summary>
        private string _strCurrentProject = "";
        /// <summary>
        /// Drillhole project that was current when _collarDataTable was last loaded successfully;
        /// when the current project differs, GetCollarTable loads the collar table again.
        /// </summary>
        private string _strCollarProject = "";
        /// <summary>
        /// In-memory copy of the survey table, shared by all methods through GetSurveyTable and
        /// written to by GetHoleXYZAtDepth when it stores midpoints.
        /// </summary>
        private DataTable _surveyDataTable;
        private DataTable _collarDataTable;
        /// <summary>
        /// Set when GetHoleXYZAtDepth writes midpoint positions into the in-memory survey copy
        /// rather than a MapInfo table; SaveUpdatedSurveyTable clears it after saving.
        /// </summary>
        private bool _bSurveyTableChanged;

        public Drillhole(MIConnection mapInfoData)
        {
            mapInfo = mapInfoData;
        }

        /// <summary>
        /// Doubles each double quote so the value can be placed inside a double-quoted MapInfo SQL
        /// string literal; for example A"1 becomes A""1. A null value is returned as null.
        /// </summary>
        private static string EscapeMapInfoValue(string strValue)
        {
            return strValue == null ? strValue : strValue.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Doubles each single quote so the value can be placed inside a single-quoted DataTable
        /// filter expression; for example A'1 becomes A''1. A null value is returned as null.
        /// </summary>
        private static string EscapeFilterValue(string strValue)
        {
            return strValue == null ? strValue : strValue.Replace("'", "''");
        }

        /// <summary>
        /// Registers a table in xs_projects under the current drillhole project with the given type
        /// code. It returns true when a row was inserted or a matching row already exists, and
        /// false when the drillhole module is not running or no project is open.
        /// </summary>
        public bool AddTableToProject(string strTable, int nType)
        {
            bool bResult = false;

            // The table is recorded by its full path from GetTablePath, so the duplicate check
            // below compares paths, not short table names.
            string strTableName = mapInfo.GetTablePath(strTable);
            string strSql;
            string strQueryTable = "_DupFile";

            if (!mapInfo.GetDrillholeModuleRunning())
                return false;

            string strProject = mapInfo.GetDrillholeProject();

            if (strProject == "")
                return false;

            // Looks for an existing row with the same project, path and type; the temporary query
            // result is named _DupFile and is closed after the check.
            strSql =
                String.Format(
                    "SELECT * FROM xs_projects where Project_Name = \"{0}\" AND Table_Name = \"{1}\" AND Table_Type = {2}",
                    EscapeMapInfoValue(strProject), EscapeMapInfoValue(strTableName), nType);

            mapInfo.CreateTableQuery(strSql, strQueryTable);

            // Inserts and saves only when no match exists, so repeated calls do not create
            // duplicate rows; the result of InsertTableFieldValue becomes the return value.
            if (mapInfo.GetTableRowCount(strQueryTable) == 0)
            {
                bResult = mapInfo.InsertTableFieldValue("xs_projects", "Project_Name, Table_Name, Table_Type",
                    String.Format("\"{0}\", \"{1}\", {2}", EscapeMapInfoValue(strProject),
                        EscapeMapInfoValue(strTableName), nType));
                mapInfo.SaveTable("xs_projects");

            }
            else
            {
                // An existing registration counts as success.
                bResult = true;
            }

            // The temporary query is closed on both the insert path and the already-registered
            // path.
            mapInfo.CloseTable(strQueryTable);

            return bResult;
        }

        /// <summary>
        /// Returns the azimuth of the shallowest survey row for the hole, with rows ordered by the
        /// depth column that the DSTo metadata names. It returns 90 when there is no survey table
        /// or the hole has no rows. GetHoleXYZAtDepth calls it when the collar table has no azimuth
        /// column.
        /// </summary>
        public double GetDefaultCollarAzimuth(object surveyTable, string strHoleName)
        {
            double retValue = 90;
            string strTempTable, strSql;
            string strField = "";
            string strField2 = "";
            string strDepthFrom = "";
            string strDepthTo = "";
            object result;


            // A null argument means the project survey table is used; if the project has none
            // either, the default of 90 is returned.
            if (surveyTable == null)
            {
                surveyTable = GetSurveyTable();
                if (surveyTable == null)
                    return retValue;
            }

            // For a MapInfo table name, columns are addressed as COLn using the column numbers
            // stored in table metadata (DSH hole, DSTo depth, DA azimuth). Metadata "3" gives COL3
            // in the SQL, while GetTableFieldValue takes index 3 - 1 = 2.
            if (surveyTable.GetType() == typeof(string))
            {
                strDepthFrom = mapInfo.GetTableMetadata(surveyTable.ToString(),
                    "\\Discover\\xsects\\dhsurvey\\DSH");
                strDepthTo = mapInfo.GetTableMetadata(surveyTable.ToString(), "\\Discover\\xsects\\dhsurvey\\DSTo");
                strField = String.Format("COL{0}", strDepthFrom);
                strField2 = String.Format("COL{0}", strDepthTo);
                strTempTable = "_DiscDefaultAzimuth";
                strSql = String.Format("Select * from {0} where {1} = \"{2}\" Order by {3}", surveyTable, strField,
                    EscapeMapInfoValue(strHoleName), strField2);
                // The field read only happens if the query was created; row 0 is the shallowest
                // station because of the Order by clause, and the temporary query is closed in
                // either case.
                if (mapInfo.CreateTableQuery(strSql, strTempTable))
                {
                    if (mapInfo.GetTableRowCount(strTempTable) > 0)
                    {
                        retValue = Convert.ToDouble(mapInfo.GetTableFieldValue(strTempTable,
                            Convert.ToInt32(mapInfo.GetTableMetadata(surveyTable.ToString(),
                                "\\Discover\\xsects\\dhsurvey\\DA")) - 1, 0));
                    }
                    mapInfo.CloseTable(strTempTable);
                }
            }
            else
            {
                // For a DataTable, the stored column numbers are turned into field names by
                // zero-based index, and the hole is matched with a filter expression sorted by
                // depth. Select returns a DataRow array, which the mapInfo row-count and field
                // helpers then read like a table.
                strDepthFrom = mapInfo.GetTableMetadata(surveyTable.ToString(),
                    "\\Discover\\xsects\\dhsurvey\\DSH");
                strDepthTo = mapInfo.GetTableMetadata(surveyTable.ToString(), "\\Discover\\xsects\\dhsurvey\\DSTo");
                strField = mapInfo.GetTableFieldName(surveyTable.ToString(), Convert.ToInt32(strDepthFrom) - 1);
                strField2 = mapInfo.GetTableFieldName(surveyTable.ToString(), Convert.ToInt32(strDepthTo) - 1);

                strSql = String.Format("{0} = '{1}'", strField, EscapeFilterValue(strHoleName));
                result = ((DataTable)surveyTable).Select(strSql, strField2);
                if (mapInfo.GetTableRowCount(result) > 0)
                {
                    retValue = Convert.ToDouble(mapInfo.GetTableFieldValue(result,
                        Convert.ToInt32(mapInfo.GetTableMetadata(surveyTable.ToString(),
                            "\\Discover\\xsects\\dhsurvey\\DA")) - 1, 0));
                }
            }

            return retValue;
        }

        /// <summary>
        /// Dip counterpart of GetDefaultCollarAzimuth: it reads the column named by the DD metadata
        /// from the shallowest survey row of the hole, and returns 90 when there is no survey table
        /// or no row.
        /// </summary>
        public double GetDefaultCollarDip(object surveyTable, string strHoleName)
        {
            int m_nVertShift = 1;
            double retValue = 90;
            string strTempTable, strSql, strField, strField2, strDepthFrom, strDepthTo;
            object result;

            if (surveyTable == null)
                surveyTable = GetSurveyTable();
            if (surveyTable == null)
                return retValue;

            if (surveyTable.GetType() == typeof(string))
            {
                strDepthFrom = mapInfo.GetTableMetadata(surveyTable.ToString(),
                    "\\Discover\\xsects\\dhsurvey\\DSH");
                strDepthTo = mapInfo.GetTableMetadata(surveyTable.ToString(), "\\Discover\\xsects\\dhsurvey\\DSTo");
                strField = String.Format("COL{0}", strDepthFrom);
                strField2 = String.Format("COL{0}", strDepthTo);
                strTempTable = "_DiscDefaultDip";
                strSql = String.Format("Select * from {0} where {1} = \"{2}\" Order by {3}", surveyTable, strField,
                    EscapeMapInfoValue(strHoleName), strField2);
                if (mapInfo.CreateTableQuery(strSql, strTempTable))
                {
                    if (mapInfo.GetTableRowCount(strTempTable) > 0)
                    {
                        retValue = Convert.ToDouble(mapInfo.GetTableFieldValue(strTempTable,
                            Convert.ToInt32(mapInfo.GetTableMetadata(surveyTable.ToString(),
                                "\\Discover\\xsects\\dhsurvey\\DD")) - 1, 0));
                    }
                    mapInfo.CloseTable(strTempTable);
                }
            }
            else
            {
                strDepthFrom = mapInfo.GetTableMetadata(surveyTable.ToString(),
                    "\\Discover\\xsects\\dhsurvey\\DSH");
                strDepthTo = mapInfo.GetTableMetadata(surveyTable.ToString(), "\\Discover\\xsects\\dhsurvey\\DSTo");
                strField = mapInfo.GetTableFieldName(surveyTable.ToString(), Convert.ToInt32(strDepthFrom) - 1);
                strField2 = mapInfo.GetTableFieldName(surveyTable.ToString(), Convert.ToInt32(strDepthTo) - 1);

                strSql = String.Format("{0} = '{1}'", strField, EscapeFilterValue(strHoleName));
                result = ((DataTable)surveyTable).Select(strSql, strField2);
                if (mapInfo.GetTableRowCount(result) > 0)
                {
                    retValue = Convert.ToDouble(mapInfo.GetTableFieldValue(result,
                        Convert.ToInt32(mapInfo.GetTableMetadata(surveyTable.ToString(),
                            "\\Discover\\xsects\\dhsurvey\\DD")) - 1, 0));
                }
            }

            return retValue*m_nVertShift;
        }
        /// <summary>
        /// Desurveys a named MapInfo table without overwriting existing results and without
        /// progress reporting; an empty hole name processes every row.
        /// </summary>
        public bool DesurveyTable(string strTable, string strHoleName)
        {
            return DesurveyTable(strTable, strHoleName, false);
        }
        /// <summary>
        /// Same as the four-argument overload with no progress callback.
        /// </summary>
        public bool DesurveyTable(string strTable, string strHoleName, bool bOverwrite)
        {
            return DesurveyTable(strTable, strHoleName, bOverwrite, null);
        }

        /// <summary>
        /// Fills the from and to position columns of an interval table (a MapInfo table name or a
        /// DataTable) by desurveying each row's from and to depths through GetHoleXYZAtDepth. It
        /// returns false when no rows match, on abort, or on an exception. It returns true when
        /// positions were written or when existing results were left in place.
        /// </summary>
        public bool DesurveyTable(object table, string strHoleName, bool bOverwrite, object status)
        {
            bool bResult = true;

            // The status argument is optional: anything that is not an IProgressCallback,
            // including null, simply disables progress reporting and abort checks.
            IProgressCallback progressCB = status as IProgressCallback;
            double[] pt = new double[3];
            string[] sNames = new string[3];
            string[] sNames2 = new string[3];
            bool bInitResults = false;
            bool bCloseQuery = false;
            bool bFileTable = false;

            // Output columns: sNames receives the position at the from depth and sNames2 the
            // position at the to depth, each in the X, Y, Z order that GetHoleXYZAtDepth fills pt.
            sNames[0] = "XFE";
            sNames[1] = "XFN";
            sNames[2] = "XFR";
            sNames2[0] = "XTE";
            sNames2[1] = "XTN";
            sNames2[2] = "XTR";


            // Only a table name or a DataTable is accepted; any other type throws before any
            // column is created.
            if (table.GetType() == typeof (System.String))
                bFileTable = true;
            else if (table.GetType() == typeof (DataTable))
                bFileTable = false;
            else
                throw new Exception("Unsupported type in DesurveyTable");


            _nLastResult = Result.Success;

            // Missing output columns are created as Float before anything is read or written, so
            // the writes in the loop have a target; existing columns are left as they are.
            for (int i = 0; i < 3; i++)
            {
                if (mapInfo.GetTableFieldNumber(table, sNames[i]) < 0)
                    mapInfo.CreateTableField(table, sNames[i], "Float");
            }

            for (int i = 0; i < 3; i++)
            {
                if (mapInfo.GetTableFieldNumber(table, sNames2[i]) < 0)
                    mapInfo.CreateTableField(table, sNames2[i], "Float");
            }

            try
            {
                // The hole, from and to columns are located through the DH, DFrom and DTo metadata
                // entries, each holding a one-based column number.
                string strHoleField = mapInfo.GetTableFieldName(table.ToString(),
                    Convert.ToInt32(mapInfo.GetTableMetadata(table.ToString(), "\\Discover\\xsects\\dhdata\\DH")) - 1);
                string strFromField =
                    mapInfo.GetTableFieldName(table.ToString(),
                        Convert.ToInt32(mapInfo.GetTableMetadata(table.ToString(), "\\Discover\\xsects\\dhdata\\DFrom")) -
                        1);
                string strToField = mapInfo.GetTableFieldName(table.ToString(),
                    Convert.ToInt32(mapInfo.GetTableMetadata(table.ToString(), "\\Discover\\xsects\\dhdata\\DTo")) - 1);
                double dFrom, dTo;

                object queryTable;
                string strSql;


                // Query table
                if (bFileTable)
                {
                    // An empty hole name processes the whole table directly, so there is no
                    // temporary query to close; otherwise the hole's rows go into
                    // tmpDesurveyQuery, which must be closed afterwards.
                    if (strHoleName == "")
                    {
                        queryTable = table;
                    }
                    else
                    {
                        bCloseQuery = true;
                        queryTable = "tmpDesurveyQuery";
                        strSql = String.Format("Select * from {0} where {1} = \"{2}\"", (string)table, strHoleField,
                            EscapeMapInfoValue(strHoleName));
                        mapInfo.CreateTableQuery(strSql, (string)queryTable);
                    }
                }
                else
                {
                    // For a DataTable an empty filter string selects every row, so an empty hole
                    // name again covers the whole table.
                    if (strHoleName == "")
                        strSql = "";
                    else
                        strSql = String.Format("{0} = '{1}'", strHoleField, EscapeFilterValue(strHoleName));

                    queryTable = ((DataTable)table).Select(strSql);
                }

                int rowCount = mapInfo.GetTableRowCount(queryTable);
                // With no matching rows nothing is written and the method returns false, closing
                // the temporary query first if one was made.
                if (rowCount < 1)
                {
                    if (bCloseQuery)
                        mapInfo.CloseTable((string)queryTable);
                    return false;
                }

                if (progressCB != null)
                {
                    progressCB.Begin(0, rowCount);
                    progressCB.SetText(String.Format("Desurveying table {0}", table.ToString()));
                }

                // Check to see if we're actually overwriting desurveyed data
                if (bOverwrite == true)
                    bInitResults = true;
                else
                {
                    // Unless overwriting, the first row's to-position is checked: if it reads as
                    // numbers and is not all zero, the table is treated as already desurveyed,
                    // nothing is written, and the method still returns true. A read failure or a
                    // 0,0,0 triple starts the calculation.
                    bInitResults = false;
                    try
                    {
                        pt[0] = Convert.ToDouble(mapInfo.GetTableFieldValue(queryTable, sNames2[0], 0));
                        pt[1] = Convert.ToDouble(mapInfo.GetTableFieldValue(queryTable, sNames2[1], 0));
                        pt[2] = Convert.ToDouble(mapInfo.GetTableFieldValue(queryTable, sNames2[2], 0));
                    }
                    catch
                    {
                        bInitResults = true;
                    }
                    if (bInitResults == false)
                        if ((pt[0] == 0) && (pt[1] == 0) && (pt[2] == 0))
                            bInitResults = true;
                }

                if (bInitResults)
                {
                    // Fast edit is switched on only for MapInfo tables during the bulk writes,
                    // then switched off and the table saved after the loop.
                    if (bFileTable)
                        mapInfo.SetTableFastEdit((string)table, true);

                    for (int i = 0; i < rowCount; i++)
                    {
                        // The hole name is reread for each row because an empty filter can span
                        // many holes; this replaces the strHoleName argument from here on.
                        strHoleName = mapInfo.GetTableFieldValue(queryTable, strHoleField, i).ToString();
                        dFrom = Convert.ToDouble(mapInfo.GetTableFieldValue(queryTable, strFromField, i));
                        // Passing true for bSaveToTable means each call also recomputes and stores
                        // midpoint positions in the survey table for that hole.
                        GetHoleXYZAtDepth(strHoleName, dFrom, ref pt[0], ref pt[1], ref pt[2], DesurveyType.AtMidPoint,
                            true);
                        mapInfo.SetTableFieldValues(queryTable, sNames, pt, i);
                        dTo = Convert.ToDouble(mapInfo.GetTableFieldValue(queryTable, strToField, i));
                        GetHoleXYZAtDepth(strHoleName, dTo, ref pt[0], ref pt[1], ref pt[2], DesurveyType.AtMidPoint,
                            true);
                        mapInfo.SetTableFieldValues(queryTable, sNames2, pt, i);
                        if (progressCB != null)
                        {
                            // The abort request is checked after the row has been written. On
                            // abort the method returns false with _nLastResult set to
                            // AbortedByUser, and rows already processed keep their new values; the
                            // finally block still calls End.
                            if (progressCB.IsAborting == true)
                            {
                                _nLastResult = Result.AbortedByUser;
                                return false;
                            }
                            progressCB.Increment(1);
                        }
                    }

                    if (bFileTable)
                    {
                        mapInfo.SetTableFastEdit((string)table, false);
                        mapInfo.SaveTable((string)table);
                    }

                    if (bCloseQuery)
                        mapInfo.CloseTable((string)queryTable);
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from a metadata value that does not convert to a
                // number, is recorded in m_strLastError and turns the result into false; End still
                // runs in the finally block.
                m_strLastError = e.Message;
                bResult = false;
            }
            finally
            {
                if (progressCB != null)
                    progressCB.End();
            }

            return bResult;
        }

        /// <summary>
        /// Estimates the downhole depth at which the hole reaches elevation dZCoord and returns it
        /// through dDepth. For an in-memory survey table it interpolates between stored XR
        /// (elevation) and MIDPNT (depth) values that GetHoleXYZAtDepth saved; otherwise it assumes
        /// a straight hole using positions at depth 0 and 100.
        /// </summary>
        public bool GetHoleDepthAtXYZ(string strHoleName, double dZCoord, ref double dDepth)
        {
            bool bResult = true;
            bool bTableFile = false;
            bool bResultFound = false;

            double x1 = 0, y1 = 0;
            double x2 = 0, y2 = 0;

            object surveyTable = GetSurveyTable();

            // Without a survey table bResult stays false, which sends control to the straight-hole
            // estimate in the final else branch.
            if (surveyTable == null)
                bResult = false;
            else
            {
                if (surveyTable.GetType() == typeof (string))
                    bTableFile = true;
                else if (surveyTable.GetType() == typeof (DataTable))
                    bTableFile = false;
                else
                    throw new Exception("Unsupported type in SurveyTable");
            }

            if (bResult && bTableFile == false)
            {
                string strHoleField = mapInfo.GetTableFieldName(surveyTable.ToString(),
                    Convert.ToInt32(mapInfo.GetTableMetadata(surveyTable.ToString(),
                        "\\Discover\\xsects\\dhsurvey\\DSH")) - 1);
                string strDepthField = mapInfo.GetTableFieldName(surveyTable.ToString(),
                    Convert.ToInt32(mapInfo.GetTableMetadata(surveyTable.ToString(),
                        "\\Discover\\xsects\\dhsurvey\\DSTo")) - 1);

                if (bTableFile == false)
                {
                    string strSql;
                    DataRow[] above, below;

                    // above holds rows at or over the target elevation, sorted deepest first, so
                    // above[0] is the closest station above; below holds rows at or under it,
                    // sorted shallowest first, so below[0] is the closest station beneath.
                    // InvariantCulture keeps a decimal point in the filter whatever the current
                    // locale.
                    strSql = String.Format("({0} = '{1}') AND (XR >= {2})", strHoleField,
                        EscapeFilterValue(strHoleName), dZCoord.ToString(CultureInfo.InvariantCulture));
                    above = ((DataTable)surveyTable).Select(strSql, strDepthField + " DESC");
                    strSql = String.Format("({0} = '{1}') AND (XR <= {2})", strHoleField,
                        EscapeFilterValue(strHoleName), dZCoord.ToString(CultureInfo.InvariantCulture));
                    below = ((DataTable)surveyTable).Select(strSql, strDepthField + " ASC");
                    // When the elevation is bracketed, the two nearest stations are used. Example:
                    // above XR 100 at MIDPNT 10 and below XR 80 at MIDPNT 30, with target 90, give
                    // ratio 0.5 and depth 20.
                    if ((above.Length > 0) && (below.Length > 0))
                    {
                        x1 = Convert.ToDouble(above[0]["XR"]);
                        x2 = Convert.ToDouble(below[0]["XR"]);
                        y1 = Convert.ToDouble(above[0]["MIDPNT"]);
                        y2 = Convert.ToDouble(below[0]["MIDPNT"]);
                    }
                    else if (above.Length > 1)
                    {
                        x1 = Convert.ToDouble(above[1]["XR"]);
                        x2 = Convert.ToDouble(above[0]["XR"]);
                        y1 = Convert.ToDouble(above[1]["MIDPNT"]);
                        y2 = Convert.ToDouble(above[0]["MIDPNT"]);
                    }
                    else if (below.Length > 1)
                    {
                        x1 = Convert.ToDouble(below[0]["XR"]);
                        x2 = Convert.ToDouble(below[1]["XR"]);
                        y1 = Convert.ToDouble(below[0]["MIDPNT"]);
                        y2 = Convert.ToDouble(below[1]["MIDPNT"]);
                    }
                    else
                    {
                        //special case where queries return only 1 value
                        if ((above.Length == 1) || (below.Length == 1))
                        {
                            double dXCoordBase = 0;
                            double dYCoordBase = 0;
                            double dZCoordBase = 0;
                            double dXCoordEnd = 0;
                            double dYCoordEnd = 0;
                            double dZCoordEnd = 0;

                            if (GetHoleXYZAtDepth(strHoleName, 0, ref dXCoordBase, ref dYCoordBase, ref dZCoordBase,
                                DesurveyType.AtMidPoint, false)
                                && GetHoleXYZAtDepth(strHoleName, 100, ref dXCoordEnd, ref dYCoordEnd, ref dZCoordEnd,
                                    DesurveyType.AtMidPoint, false))
                            {
                                // Depth scales linearly with elevation drop over the first 100
                                // units. Example: base Z 500, Z at 100 is 420, target 460, giving
                                // ratio 40/80 = 0.5 and depth 50.
                                var ratioAlongH1 = (dZCoordBase - dZCoord)/(dZCoordBase - dZCoordEnd);
                                dDepth = 100*ratioAlongH1;
                                bResultFound = true;
                            }
                            return true;
                        }
                        else return false;
                    }

                    // Linear interpolation of depth against elevation between the two chosen
                    // stations; a ratio outside 0 to 1 extrapolates beyond them.
                    double dRatio = (x1 - dZCoord)/(x1 - x2);
                    dDepth = y1 + (y2 - y1)*dRatio;
                    bResultFound = true;
                }
            }
            else
            {
                // Used for a MapInfo survey table or when there is no survey table: same
                // straight-line estimate from the positions at depths 0 and 100, with the result
                // depending on both position calls succeeding.
                double dXCoordBase = 0;
                double dYCoordBase = 0;
                double dZCoordBase = 0;
                double dXCoordEnd = 0;
                double dYCoordEnd = 0;
                double dZCoordEnd = 0;

                if (GetHoleXYZAtDepth(strHoleName, 0, ref dXCoordBase, ref dYCoordBase, ref dZCoordBase,
                    DesurveyType.AtMidPoint, false)
                    && GetHoleXYZAtDepth(strHoleName, 100, ref dXCoordEnd, ref dYCoordEnd, ref dZCoordEnd,
                        DesurveyType.AtMidPoint, false))
                {
                    var ratioAlongH1 = (dZCoordBase - dZCoord)/(dZCoordBase - dZCoordEnd);
                    dDepth = 100*ratioAlongH1;
                    bResultFound = true;
                }
            }

            return bResultFound;
        }

        /// <summary>
        /// Convenience overload that desurveys at the midpoint setting and also stores the hole's
        /// midpoint positions in the survey table.
        /// </summary>
        public bool GetHoleXYZAtDepth(string strHoleName, double dDepth, ref double dXCoord, ref double dYCoord,
            ref double dZCoord)
        {
            return GetHoleXYZAtDepth(strHoleName, dDepth, ref dXCoord, ref dYCoord, ref dZCoord,
                DesurveyType.AtMidPoint, true);
        }

        /// <summary>
        /// Returns the X, Y, Z position of the hole at dDepth. Stored positions are tried first;
        /// otherwise the position comes from the collar location plus straight segments between
        /// survey stations, each following the azimuth and dip of its top station. With
        /// bSaveToTable it also writes each survey row's XE/XN/XR/MIDPNT from the segment
        /// midpoints. It returns false when the module is off, the collar table or hole is missing,
        /// or the hole has no survey rows.
        /// </summary>
        public bool GetHoleXYZAtDepth(string strHoleName, double dDepth, ref double dXCoord, ref double dYCoord,
            ref double dZCoord,
            DesurveyType eType, bool bSaveToTable)
        {
            double dXCollar, dYCollar, dZCollar, dXEnd, dYEnd, dZEnd;
            double[] dDepths, dAzimuth, dDip;
            double dCollarAzimuth, dCollarDip;
            double dZero, dDeltaDepth, dSegment;
            int nDepthToPoint, nNumValues, nArrayCount, nVertShift, nOffset;
            string strWhere;
            object collarTable, querySurvey;
            object querySelTable = null;
            string strHoleField, strXField, strYField, strZField;
            string strAzField, strDipField;
            string strSurveyHoleField, strSurveyDepthField, strSurveyDipField, strSurveyAzField;
            int nTablePts, nTableXCoord, nTableYCoord, nTableZCoord;
            bool bResult = false;
            bool atSurfaceSurvey = false;
            bool bPECalcAvailable = true;
            bool bIsFileTable;

            // nVertShift becomes -1 when the first dip is negative, so that holes recorded with
            // positive-down and negative-down dips both move Z downward.
            nVertShift = 1;

            if (!mapInfo.GetDrillholeModuleRunning())
                return false;

            collarTable = GetCollarTable();

            if (collarTable == null)
                return false;

            if (collarTable.GetType()==typeof(String))
                bIsFileTable = true;
            else if (collarTable.GetType() == typeof (DataTable))
                bIsFileTable = false;
            else
                throw new Exception("Unsupported type in CollarTable");

            // Without a survey table no stored positions exist and nothing can be saved, so the
            // hole is treated as straight along the collar azimuth and dip.
            querySurvey = GetSurveyTable();        
            if (querySurvey == null)
            {
                bPECalcAvailable = false;
                bSaveToTable = false;
            }
            else
            {
                // From here bIsFileTable reflects the survey table whenever one exists, and the
                // collar query below follows that value too.
                if (querySurvey.GetType() == typeof (string))
                    bIsFileTable = true;
                else if (querySurvey.GetType() == typeof (DataTable))
                    bIsFileTable = false;
                else
                    throw new Exception("Unsupported type in SurveyTable");
            }

            if (bPECalcAvailable)
            {
                // GetTableFieldNumber gives -1 for a missing column; only when all four
                // stored-position columns exist is the interpolation shortcut tried.
                nTableXCoord = mapInfo.GetTableFieldNumber(querySurvey, "XE");
                nTableYCoord = mapInfo.GetTableFieldNumber(querySurvey, "XN");
                nTableZCoord = mapInfo.GetTableFieldNumber(querySurvey, "XR");
                nTablePts = mapInfo.GetTableFieldNumber(querySurvey, "MIDPNT");
                //x, y, z and midpoint all exist, try PE Calc
                if (nTableXCoord >= 0 && nTableYCoord >= 0 && nTableZCoord >= 0 && nTablePts >= 0)
                {
                    // On success the stored positions answer the request directly and nothing is
                    // recalculated or saved; on failure the full desurvey below runs.
                    if (GetPeCalcHoleXYZAtDepth(strHoleName, dDepth, ref dXCoord, ref dYCoord, ref dZCoord))
                        return true;
                }
            }
            else
            {
                nTableZCoord = nTableYCoord = nTableXCoord = nTablePts = -1;
            }

            if (bSaveToTable)
            {
                if (bPECalcAvailable)
                {
                    bool bSaveTable = false;

                    // Missing stored-position columns are created before the desurvey so the
                    // midpoint write at the end has somewhere to go; a MapInfo table is saved
                    // after the columns are added.
                    if (nTableXCoord < 0)
                        bSaveTable = mapInfo.CreateTableField(querySurvey, "XE", "Float");
                    if (nTableYCoord < 0)
                        bSaveTable = mapInfo.CreateTableField(querySurvey, "XN", "Float");
                    if (nTableZCoord < 0)
                        mapInfo.CreateTableField(querySurvey, "XR", "Float");
                    if (nTablePts < 0)
                        bSaveTable = mapInfo.CreateTableField(querySurvey, "MIDPNT", "Float");
                    if (bSaveTable)
                        if (bIsFileTable)
                            mapInfo.SaveTable((string)querySurvey);
                }
            }

            // Collar columns come from the CH, CE, CN and CR metadata entries. CA and CD are
            // optional, and when either is empty the azimuth or dip falls back to the first survey
            // row or 90.
            strHoleField = mapInfo.GetTableFieldName(collarTable.ToString(),
                Convert.ToInt32(mapInfo.GetTableMetadata(collarTable.ToString(), "\\Discover\\xsects\\collar\\CH")) - 1);
            strXField = mapInfo.GetTableFieldName(collarTable.ToString(),
                Convert.ToInt32(mapInfo.GetTableMetadata(collarTable.ToString(), "\\Discover\\xsects\\collar\\CE")) - 1);
            strYField = mapInfo.GetTableFieldName(collarTable.ToString(),
                Convert.ToInt32(mapInfo.GetTableMetadata(collarTable.ToString(), "\\Discover\\xsects\\collar\\CN")) - 1);
            strZField = mapInfo.GetTableFieldName(collarTable.ToString(),
                Convert.ToInt32(mapInfo.GetTableMetadata(collarTable.ToString(), "\\Discover\\xsects\\collar\\CR")) - 1);

            string tempStr = mapInfo.GetTableMetadata(collarTable.ToString(), "\\Discover\\xsects\\collar\\CA");
            if (!(string.IsNullOrEmpty(tempStr)))
                strAzField = mapInfo.GetTableFieldName(collarTable.ToString(), Convert.ToInt32(tempStr) - 1);
            else strAzField = string.Empty;

            tempStr = mapInfo.GetTableMetadata(collarTable.ToString(), "\\Discover\\xsects\\collar\\CD");
            if (!(string.IsNullOrEmpty(tempStr)))
                strDipField = mapInfo.GetTableFieldName(collarTable.ToString(), Convert.ToInt32(tempStr) - 1);
            else strDipField = string.Empty;


            // Survey hole, depth, dip and azimuth columns come from the DSH, DSTo, DD and DA
            // metadata; they are left empty when there is no survey table.
            if (bPECalcAvailable)
            {
                strSurveyHoleField =
                    mapInfo.GetTableFieldName(querySurvey.ToString(),
                        Convert.ToInt32(mapInfo.GetTableMetadata(querySurvey.ToString(),
                            "\\Discover\\xsects\\dhsurvey\\DSH")) - 1);
                strSurveyDepthField =
                    mapInfo.GetTableFieldName(querySurvey.ToString(),
                        Convert.ToInt32(mapInfo.GetTableMetadata(querySurvey.ToString(),
                            "\\Discover\\xsects\\dhsurvey\\DSTo")) - 1);
                strSurveyDipField =
                    mapInfo.GetTableFieldName(querySurvey.ToString(),
                        Convert.ToInt32(mapInfo.GetTableMetadata(querySurvey.ToString(),
                            "\\Discover\\xsects\\dhsurvey\\DD")) - 1);
                strSurveyAzField =
                    mapInfo.GetTableFieldName(querySurvey.ToString(),
                        Convert.ToInt32(mapInfo.GetTableMetadata(querySurvey.ToString(),
                            "\\Discover\\xsects\\dhsurvey\\DA")) - 1);
            }
            else
            {
                strSurveyAzField = strSurveyDipField = strSurveyDepthField = strSurveyHoleField = "";
            }

            try
            {
                // Query collar table for location and azimuth and dip
                if (bIsFileTable)
                {
                    // A MapInfo collar lookup goes through the tmpSelDrillhole query, which is
                    // closed once the collar values are read.
                    querySelTable = "tmpSelDrillhole";
                    strWhere = String.Format("Select * from {0} where {1} = \"{2}\"", collarTable.ToString(), strHoleField,
                        EscapeMapInfoValue(strHoleName));
                    mapInfo.CreateTableQuery(strWhere, querySelTable.ToString());
                }
                else
                {
                    strWhere = String.Format("{0} = '{1}'", strHoleField, EscapeFilterValue(strHoleName));
                    querySelTable = ((DataTable)collarTable).Select(strWhere);
                }

                // A hole absent from the collar table shows a warning, zeroes the outputs and
                // returns false.
                if (mapInfo.GetTableRowCount(querySelTable) < 1)
                {
                    MessageBox.Show("Warning, missing holeID (" + strHoleName + ") in collar table. Check your data.");

                    dXCoord = 0;
                    dYCoord = 0;
                    dZCoord = 0;
                    if (bIsFileTable)
                        mapInfo.CloseTable(querySelTable.ToString());

                    return false;
                }
                dXCollar = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, strXField, 0));
                dYCollar = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, strYField, 0));
                dZCollar = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, strZField, 0));
                // A collar table without an azimuth or dip column takes the value from the
                // shallowest survey row via the default methods, which return 90 when nothing is
                // found.
                if (strAzField == "")
                    dCollarAzimuth = GetDefaultCollarAzimuth(querySurvey, strHoleName);
                else
                    dCollarAzimuth = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, strAzField, 0));
                if (strDipField == "")
                    dCollarDip = GetDefaultCollarDip(querySurvey, strHoleName);
                else
                    dCollarDip = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, strDipField, 0));

                if (bIsFileTable)
                    mapInfo.CloseTable(querySelTable.ToString());

                if (bPECalcAvailable)
                {
                    if (bIsFileTable)
                    {
                        querySelTable = "tmpSelSurvey";
                        strWhere = String.Format("Select * from {0} where {1} = \"{2}\" order by {3}", querySurvey,
                            strSurveyHoleField,
                            EscapeMapInfoValue(strHoleName), strSurveyDepthField);
                        mapInfo.CreateTableQuery(strWhere, querySelTable.ToString());
                    }
                    else
                    {
                        strWhere = String.Format("{0} = '{1}'", strSurveyHoleField, EscapeFilterValue(strHoleName));
                        querySelTable = ((DataTable)(querySurvey)).Select(strWhere, strSurveyDepthField);
                    }

                    atSurfaceSurvey = false;
                    // Stations are read in depth order into parallel depth, azimuth and dip
                    // arrays; a hole with no survey rows returns false here.
                    nNumValues = mapInfo.GetTableRowCount(querySelTable);
                    if (nNumValues > 0)
                    {
                        nOffset = 0;
                        dZero = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, strSurveyDepthField, nOffset));
                        // If the first survey is not at depth 0, a collar station at depth 0 with
                        // the collar azimuth and dip is placed in front. Example: surveys at 30
                        // and 60 give depths 0, 30, 60, and atSurfaceSurvey records the shift of
                        // one.
                        if (dZero == 0)
                        {
                            nArrayCount = nNumValues;
                            dDepths = new double[nArrayCount];
                            dAzimuth = new double[nArrayCount];
                            dDip = new double[nArrayCount];
                            nDepthToPoint = 0;
                        }
                        else
                        {
                            nArrayCount = nNumValues + 1;
                            dDepths = new double[nArrayCount];
                            dAzimuth = new double[nArrayCount];
                            dDip = new double[nArrayCount];
                            dDepths[0] = 0;
                            dAzimuth[0] = dCollarAzimuth;
                            dDip[0] = dCollarDip;
                            nDepthToPoint = 1;
                            atSurfaceSurvey = true;
                        }

                        for (nOffset = 0; nOffset < nNumValues; nOffset++)
                        {
                            dDepths[nDepthToPoint] =
                                Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, strSurveyDepthField, nOffset));
                            dAzimuth[nDepthToPoint] =
                                Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, strSurveyAzField, nOffset));
                            dDip[nDepthToPoint] =
                                Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, strSurveyDipField, nOffset));
                            nDepthToPoint++;
                        }
                        // The sign of the first station's dip chooses the vertical convention for
                        // the whole hole.
                        if (dDip[0] < 0)
                            nVertShift *= -1;
                        // A requested depth past the last station appends one more station at that
                        // depth, copying the last azimuth and dip, so the walk below always
                        // reaches it. Example: stations 0, 30, 60 and depth 80 give 0, 30, 60, 80.
                        if (dDepth > dDepths[dDepths.Length - 1])
                        {
                            double[] pTemp = new double[nArrayCount + 1];
                            double[] pTemp1 = new double[nArrayCount + 1];
                            double[] pTemp2 = new double[nArrayCount + 1];
                            for (int nSubscript = 0; nSubscript < nArrayCount; nSubscript++)
                            {
                                pTemp[nSubscript] = dDepths[nSubscript];
                                pTemp1[nSubscript] = dAzimuth[nSubscript];
                                pTemp2[nSubscript] = dDip[nSubscript];
                            }
                            dDepths = (double[])pTemp.Clone();
                            dAzimuth = (double[])pTemp1.Clone();
                            dDip = (double[])pTemp2.Clone();
                            nArrayCount++;
                            dDepths[nArrayCount - 1] = dDepth;
                            dAzimuth[nArrayCount - 1] = dAzimuth[nArrayCount - 2];
                            dDip[nArrayCount - 1] = dDip[nArrayCount - 2];
                        }
                    }
                    else
                        return false;
                }
                else
                {
                    // Without survey data the hole is a single straight segment from depth 0 to
                    // the requested depth along the collar azimuth and dip.
                    nArrayCount = 2;
                    dDepths = new double[nArrayCount];
                    dAzimuth = new double[nArrayCount];
                    dDip = new double[nArrayCount];
                    dDepths[0] = 0;
                    dAzimuth[0] = dCollarAzimuth;
                    dDip[0] = dCollarDip;
                    dDepths[1] = dDepth;
                    dAzimuth[1] = dCollarAzimuth;
                    dDip[1] = dCollarDip;
                    if (dDip[0] < 0)
                        nVertShift *= -1;
                }


                // dXCollar, dYCollar and dZCollar are advanced to each segment's end as the walk
                // proceeds, and dZero holds the depth at the top of the current segment.
                dXEnd = dXCollar;
                dYEnd = dYCollar;
                dZEnd = dZCollar;
                dZero = 0;
                dDeltaDepth = 0;

                double[] pDepthX;
                double[] pDepthY;
                double[] pDepthZ;
                double[] pDepth;

                // Midpoint arrays are needed only when saving; index 0 will hold the collar and
                // index k+1 the midpoint of segment k.
                if (bSaveToTable)
                {
                    pDepthX = new double[nArrayCount];
                    pDepthY = new double[nArrayCount];
                    pDepthZ = new double[nArrayCount];
                    pDepth = new double[nArrayCount];
                }
                else
                {
                    pDepthX = null;
                    pDepthY = null;
                    pDepthZ = null;
                    pDepth = null;
                }

                nDepthToPoint = nArrayCount - 1;
                for (int nSubscript = 0; nSubscript < nDepthToPoint; nSubscript++)
                {
                    // Tangent step from the segment's top station: east gains seg·cos(dip)·sin(az)
                    // and north gains seg·cos(dip)·cos(az). Example: seg 10, dip 60, az 90 moves
                    // east by 5, north by about 0, and down by 8.66.
                    dSegment = dDepths[nSubscript + 1] - dDepths[nSubscript];
                    dXEnd = dXCollar + dSegment*Math.Cos(dDip[nSubscript]*Math.PI/180.0)
                            *Math.Cos(Math.PI/2 - dAzimuth[nSubscript]*Math.PI/180);
                    dYEnd = dYCollar + dSegment*Math.Cos(dDip[nSubscript]*Math.PI/180)
                            *Math.Sin(Math.PI/2 - dAzimuth[nSubscript]*Math.PI/180);
                    dZEnd = dZCollar - dSegment*Math.Sin(dDip[nSubscript]*Math.PI/180)*nVertShift;

                    dDeltaDepth = dDepths[nSubscript + 1];

                    // The segment containing the requested depth gives the answer by linear
                    // interpolation along it; a depth of 0 or less matches the first segment, so
                    // depth 0 returns the collar.
                    if ((dDepth <= dDeltaDepth && dDepth >= dZero) || (dDepth <= 0))
                    {
                        double dRatio;
                        // A zero-length segment, from two stations at the same depth, uses ratio 1
                        // instead of dividing by zero.
                        if (dDeltaDepth - dZero == 0)
                            dRatio = 1;
                        else
                            dRatio = (dDepth - dZero)/(dDeltaDepth - dZero);

                        // Example: a segment from depth 0 to 50 and a requested depth of 20 give
                        // ratio 0.4 of the way from the segment start to its end.
                        dXCoord = dXCollar + dRatio*(dXEnd - dXCollar);
                        dYCoord = dYCollar + dRatio*(dYEnd - dYCollar);
                        dZCoord = dZCollar + dRatio*(dZEnd - dZCollar);
                        bResult = true;

                        // Without saving, the first matching segment ends the method, closing the
                        // survey query for MapInfo tables first.
                        if (!bSaveToTable)
                        {
                            if (bIsFileTable)
                                mapInfo.CloseTable((string)querySelTable);
                            return bResult;
                        }
                    }

                    // When saving, the walk continues past the match so every segment's midpoint,
                    // at half its length and depth, is collected.
                    if (bSaveToTable)
                    {
                        if (nSubscript == 0)
                        {
                            pDepthX[nSubscript] = dXCollar;
                            pDepthY[nSubscript] = dYCollar;
                            pDepthZ[nSubscript] = dZCollar;
                            pDepth[nSubscript] = dDepths[0];
                        }

                        pDepthX[nSubscript + 1] = dXCollar + 0.5*(dXEnd - dXCollar);
                        pDepthY[nSubscript + 1] = dYCollar + 0.5*(dYEnd - dYCollar);
                        pDepthZ[nSubscript + 1] = dZCollar + 0.5*(dZEnd - dZCollar);
                        pDepth[nSubscript + 1] = dDepths[nSubscript] + 0.5*dSegment;
                    }

                    dXCollar = dXEnd;
                    dYCollar = dYEnd;
                    dZCollar = dZEnd;
                    dZero = dDeltaDepth;
                }

                // Reached only when no segment matched, for example a single survey row at depth 0
                // with nothing to walk; Z is then offset straight down by the depth beyond the
                // last station.
                if (!bResult)
                {
                    dXCoord = dXEnd;
                    dYCoord = dYEnd;
                    dZCoord = dZEnd - (dDepth - dDeltaDepth);
                    bResult = true;
                }

                if (bSaveToTable)
                {
                    double[] pt = new double[4];
                    string[] sNames = new string[4];

                    sNames[0] = "XE";
                    sNames[1] = "XN";
                    sNames[2] = "XR";
                    sNames[3] = "MIDPNT";
                    nDepthToPoint = 0;

                    // When a collar station was placed in front, survey row 0 takes array index 1.
                    // Each row thus receives the midpoint of the segment that ends at its own
                    // depth, and the first row at depth 0 receives the collar.
                    int nSubscript = atSurfaceSurvey ? nDepthToPoint + 1 : nDepthToPoint;
                    int nSurveyRows = mapInfo.GetTableRowCount(querySelTable);
                    // Writing stops at the survey row count, so an appended station past the last
                    // survey is never written.
                    while (nSubscript < pDepthX.Length && nDepthToPoint < nSurveyRows)
                    {
                        pt[0] = pDepthX[nSubscript];
                        pt[1] = pDepthY[nSubscript];
                        pt[2] = pDepthZ[nSubscript];
                        pt[3] = pDepth[nSubscript];

                        mapInfo.SetTableFieldValues(querySelTable, sNames, pt, nDepthToPoint);
                        nSubscript++;
                        nDepthToPoint++;
                    }

                    // A MapInfo survey table is saved at once; an in-memory copy is only flagged
                    // for SaveUpdatedSurveyTable.
                    if (bIsFileTable)
                        mapInfo.SaveTable(querySurvey);
                    else 
                        _bSurveyTableChanged = true;

                }

                if (bIsFileTable)
                    mapInfo.CloseTable((string)querySelTable);
            }
            catch (Exception e)
            {
                // Exceptions are recorded and the method returns whatever bResult held, which is
                // true if a position had already been computed.
                m_strLastError = e.Message;
            }

            return bResult;
        }

        /// <summary>
        /// Returns the cached in-memory survey DataTable, loading it when there is none or the
        /// drillhole project has changed. It returns the table name when loading into memory fails,
        /// and null when the project names no survey table.
        /// </summary>
        public object GetSurveyTable()
        {
            if (_surveyDataTable == null || _strCurrentProject != mapInfo.GetDrillholeProject())
            {
                string strTable = mapInfo.GetDrillholeSurveyTable();
                if (strTable == "")
                    return null;

                // A new DataTable with the table's structure is created and filled; only a
                // successful fill records the project, so a later call with another project tries
                // again.
                _surveyDataTable = mapInfo.CreateDataTableBasedOnTable(strTable);
                if (mapInfo.GetTable(strTable, _surveyDataTable) == true)
                {
                    _strCurrentProject = mapInfo.GetDrillholeProject();
                    return _surveyDataTable;
                }

                return (strTable);
            }

            return _surveyDataTable;
        }

        /// <summary>
        /// Collar counterpart of GetSurveyTable, with the same caching by project, table-name
        /// fallback and null for no collar table.
        /// </summary>
        public object GetCollarTable()
        {
            if (_collarDataTable == null || _strCollarProject != mapInfo.GetDrillholeProject())
            {
                string strTable = mapInfo.GetDrillholeCollarTable();
                if (strTable == "")
                    return null;

                _collarDataTable = mapInfo.CreateDataTableBasedOnTable(strTable);
                if (mapInfo.GetTable(strTable, _collarDataTable) == true)
                {
                    _strCollarProject = mapInfo.GetDrillholeProject();
                    return _collarDataTable;
                }

                return (strTable);
            }

            return _collarDataTable;
        }

        /// <summary>
        /// Interpolates a position from XE/XN/XR/MIDPNT values already stored in the survey rows of
        /// the hole, ordered by depth. It returns false when fewer than two rows exist, values
        /// cannot be read, the earlier row's stored position is 0,0,0, or an exception occurs, so
        /// the caller falls back to a full desurvey.
        /// </summary>
        public bool GetPeCalcHoleXYZAtDepth(string strHoleName, double dDepth, ref double dXCoord, ref double dYCoord,
            ref double dZCoord)
        {
            string strHoleField, strxField, strWhere;
            object querySurvey;
            object querySelTable = null;
            String tempTable = "tmpSelSurvey";
            int nTableXCoord, nTableYCoord, nTableZCoord, nTablePts, nNumValues;
            double dX, dY, dZ, dXC, dYC, dZC, dPts, dPct;
            bool bIsFileTable;
            bool bCloseSelTable = false;

            //x, y, z and midpoint may exist
            querySurvey = GetSurveyTable();
            if (querySurvey == null)
                return false;
            if (querySurvey.GetType() == typeof (string))
                bIsFileTable = true;
            else if (querySurvey.GetType() == typeof (DataTable))
                bIsFileTable = false;
            else
                throw new Exception("Unsupported type in SurveyTable");
            try
            {
                strHoleField = mapInfo.GetTableFieldName(querySurvey.ToString(),
                    Convert.ToInt32(mapInfo.GetTableMetadata(querySurvey.ToString(),
                        "\\Discover\\xsects\\dhsurvey\\DSH")) - 1);
                strxField = mapInfo.GetTableFieldName(querySurvey.ToString(),
                    Convert.ToInt32(mapInfo.GetTableMetadata(querySurvey.ToString(),
                        "\\Discover\\xsects\\dhsurvey\\DSTo")) - 1);

                // Column indexes are used for the stored values; a missing column gives -1, and
                // the caller only comes here when all four exist.
                nTableXCoord = mapInfo.GetTableFieldNumber(querySurvey, "XE");
                nTableYCoord = mapInfo.GetTableFieldNumber(querySurvey, "XN");
                nTableZCoord = mapInfo.GetTableFieldNumber(querySurvey, "XR");
                nTablePts = mapInfo.GetTableFieldNumber(querySurvey, "MIDPNT");

                // For a MapInfo survey table the rows go into the tmpSelSurvey query, which is
                // closed before returning.
                if (bIsFileTable)
                {
                    bCloseSelTable = true;
                    querySelTable = "tmpSelSurvey";
                    strWhere = String.Format("Select * from {0} where {1} = \"{2}\" order by {3}", querySurvey,
                        strHoleField, EscapeMapInfoValue(strHoleName), strxField);
                    mapInfo.CreateTableQuery(strWhere, (string)querySelTable);
                }
                else
                {
                    strWhere = String.Format("{0} = '{1}'", strHoleField, EscapeFilterValue(strHoleName));
                    querySelTable = ((DataTable)querySurvey).Select(strWhere, strxField);
                }

                nNumValues = mapInfo.GetTableRowCount(querySelTable);
                // The scan starts at row 1 because each match interpolates between row i-1 and row
                // i.
                for (int i = 1; i < nNumValues; i++)
                {
                    dPts = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, nTablePts, i));
                    // The first row whose stored MIDPNT reaches the requested depth is used, or
                    // the last row when none does, so deeper requests are extrapolated from the
                    // last two rows.
                    if ((dPts >= dDepth) || (i == nNumValues - 1))
                    {
                        //dDepth is found in current samples
                        try
                        {
                            dX = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, nTableXCoord, i));
                            dY = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, nTableYCoord, i));
                            dZ = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, nTableZCoord, i));
                            dXC = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, nTableXCoord, i - 1));
                            dYC = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, nTableYCoord, i - 1));
                            dZC = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, nTableZCoord, i - 1));
                            dPct = Convert.ToDouble(mapInfo.GetTableFieldValue(querySelTable, nTablePts, i - 1));
                        }
                        catch
                        {
                            // Field probably doesn't have a value or is non-numeric.
                            mapInfo.CloseTable(tempTable);
                            return false;
                        }
                        // An earlier row whose stored position is all zero counts as not yet
                        // desurveyed.
                        if ((dXC == 0) && (dYC == 0) && (dZC == 0))
                        {
                            //results not in table, do a standard desurvey
                            mapInfo.CloseTable(tempTable);
                            return false;
                        }

                        double dRatio;
                        // Example: MIDPNT 0 and 25 with a requested depth of 10 give ratio 0.4;
                        // two rows with equal MIDPNT use ratio 1.
                        if (dPts - dPct == 0)
                            dRatio = 1;
                        else
                            dRatio = (dDepth - dPct)/(dPts - dPct);

                        dXCoord = dXC + dRatio*(dX - dXC);
                        dYCoord = dYC + dRatio*(dY - dYC);
                        dZCoord = dZC + dRatio*(dZ - dZC);
                        if (bCloseSelTable)
                        {
                            mapInfo.CloseTable((string)querySelTable);
                        }

                        return true;
                    }
                }

                // No matching pair of rows, for example fewer than two rows, leads to a false
                // result after the query is closed.
                if (bCloseSelTable)
                {
                    mapInfo.CloseTable((string)querySelTable);
                }
            }
            catch (Exception e)
            {
                m_strLastError = e.Message;
            }

            return false;
        }

        /// <summary>
        /// Writes the in-memory survey copy back only when GetHoleXYZAtDepth changed it and its
        /// OrigFile extended property names a native table; the flag is cleared after saving. It
        /// returns true in every case.
        /// </summary>
        public bool SaveUpdatedSurveyTable()
        {
            if (_bSurveyTableChanged && _surveyDataTable != null &&
                mapInfo.IsNativeTable((string) _surveyDataTable.ExtendedProperties["OrigFile"]))
            {
                mapInfo.SaveTable(_surveyDataTable);
                _bSurveyTableChanged = false;
            }

            return true;
        }
    }
}
