/*
 * Writes a set of drillhole tables out as .tab files in one directory, one table at a time, and
 * sets each table's OutputTAB and TempExportOK so callers can tell which files were written. A
 * collar table must be among the inputs. It supplies extents and coordinate metadata for its own
 * output, the source data for a derived Survey table, and the azimuth and dip for surface rows
 * added to survey tables. Each table is read either straight from a native file through
 * MapInfoTable.ReadAll or through the _mapInfo connection. It is then reshaped as a DataTable, its
 * columns are renamed to field aliases, and it is saved through _mapInfo. An optional progress
 * callback is stepped once per table and can abort the run between tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Data;
using System.IO;
using System.Data.OleDb;

namespace Galrono.Export.ProcessTables
{
    /// <summary>
    /// Export drives the work; the private members are helpers that act on the DataTable being
    /// built for the current table.
    /// </summary>
    public class TableInfoExport
    {
        /// <summary>
        /// Used to test for native tables, read non-native ones, query collar extents and save
        /// every output; Export calls it without a null check, so it must be set.
        /// </summary>
        private MIConnection _mapInfo = null;

        public TableInfoExport(MIConnection mapInfo)
        {
            _mapInfo = mapInfo;
        }

        /// <summary>
        /// Renames each column whose name exactly matches a field's Name (case-sensitive compare)
        /// to that field's Alias. Unmatched columns and fields with an empty alias are left alone.
        /// It runs last because earlier steps look columns up by Name.
        /// </summary>
        private void SetupColumnAliases(DataTable dt, FieldInfoCollection fields)
        {
            string fieldAlias = string.Empty;
            foreach (DataColumn col in dt.Columns)
            {
                fieldAlias = fields.Where(x => string.Compare(x.Name, col.ColumnName) == 0).Select(y => y.Alias).FirstOrDefault<string>();
                if (string.IsNullOrEmpty(fieldAlias) == false)
                {
                    col.ColumnName = fieldAlias;
                }
            }
        }

        /// <summary>
        /// Joins the directory, a backslash, the table name and ".tab", so directory "out" and
        /// table "Collar" give "out\Collar.tab"; the directory text is used as given.
        /// </summary>
        private string SetOutputPathForTab(string outputDirectory, string tableName)
        {
            return string.Format("{0}{1}{2}{3}", outputDirectory, "\\", tableName, ".tab");
        }

        /// <summary>
        /// Adding a column with a default fills that value into every existing row, which is how
        /// the derived Survey table gets Depth 0 on each row.
        /// </summary>
        private void AddNewColumn(DataTable dt, string columnName, Type dataType, object defaultValue)
        {
            DataColumn dcNew = new DataColumn(columnName, dataType);
            dcNew.DefaultValue = defaultValue;
            dt.Columns.Add(dcNew);
        }

        /// <summary>
        /// Flips the sign of each dip value in place, so 60 becomes -60 and -45 becomes 45. Values
        /// that don't parse as the column's numeric kind, such as DBNull (which reads as an empty
        /// string), stay as they are. Columns of any other type are not touched.
        /// </summary>
        private void UpdateDipDownForTable(DataTable dt, FieldInfo dipField)
        {
            if (dipField == null || dt == null)
                return;

            switch (dipField.ColType)
            {
                case ColumnType.Float:
                case ColumnType.Decimal:
                    double valueDouble = 0;
                    foreach (DataRow row in dt.Rows)
                    {
                        if (double.TryParse(Convert.ToString(row[dipField.Name]), out valueDouble))
                        {
                            if (valueDouble >= 0.0)
                                row[dipField.Name] = (double)(valueDouble * -1.0);
                            else
                                row[dipField.Name] = (double)(Math.Abs(valueDouble));
                        }
                    }
                    break;
                case ColumnType.SmallInt:
                case ColumnType.Integer:
                    int valueInt = 0;
                    foreach (DataRow row in dt.Rows)
                    {
                        if (int.TryParse(Convert.ToString(row[dipField.Name]), out valueInt))
                        {
                            if (valueInt >= 0)
                                row[dipField.Name] = (int)(valueInt * -1);
                            else
                                row[dipField.Name] = (int)(Math.Abs(valueInt));
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Non-drillhole entries are ignored. Nothing is written and no flag changes unless there
        /// is at least one drillhole table, one of them is Collar, and outputDirectory exists.
        /// </summary>
        public void Export(List<TableInfo> tables, bool isNegativeDipDown, string outputDirectory, IProgressCallback progressCallback)
        {
            if (tables == null || tables.Count == 0)
                return;
            if (tables.OfType<TableInfoDrillhole>() == null || tables.OfType<TableInfoDrillhole>().Count() == 0)
                return;
            if (Directory.Exists(outputDirectory) == false)
                return;

            List<TableInfoDrillhole> listTables = tables.OfType<TableInfoDrillhole>().ToList<TableInfoDrillhole>();
            // The first collar found is the one that every survey step below draws on.
            TableInfoDrillhole info = listTables.FirstOrDefault(x => x.Type == TableInfoDrillhole.TableType.Collar);
            if (info == null)
                return;

            // Progress runs from 0 to the last index and is stepped to the loop index before each
            // table is processed.
            if (progressCallback != null)
                progressCallback.Begin(0, listTables.Count - 1);

            TableInfoDrillhole tableInfo = null;
            DataTable dt = null;
            string pathOutFileTemp = string.Empty;
            
            // A failure on one table only clears that table's TempExportOK; the loop carries on
            // with the next table.
            for (int i = 0; i < listTables.Count; i++)
            {
                try
                {
                    tableInfo = listTables[i];
                    // The output path and success flag are set before any work, so each later
                    // failure only has to clear the flag. A CollarToNewSurveyTable source replaces
                    // the path with Survey.tab further down.
                    pathOutFileTemp = SetOutputPathForTab(outputDirectory, tableInfo.TableName);
                    tableInfo.OutputTAB = pathOutFileTemp;
                    tableInfo.TempExportOK = true;

                    if (progressCallback != null)
                    {
                        // Abort is honoured only between tables, and End is still called before
                        // returning.
                        if (progressCallback.IsAborting)
                        {
                            progressCallback.End();
                            return;
                        }

                        progressCallback.StepTo(i);
                    }

                    if (tableInfo.Type == TableInfoDrillhole.TableType.Downhole ||
                        tableInfo.Type == TableInfoDrillhole.TableType.Collar)
                    {
                        // Native tables are read straight from their file; others are loaded
                        // through the connection into a DataTable shaped from that table's
                        // columns.
                        if (_mapInfo.IsNativeTable(tableInfo.PathFileTAB))
                        {
                            dt = MapInfoTable.ReadAll(tableInfo.PathFileTAB, null);
                        }
                        else
                        {
                            dt = _mapInfo.CreateDataTableBasedOnTable(tableInfo.TableName);
                            _mapInfo.GetTable(tableInfo.TableName, dt);
                        }

                        if (dt == null)
                        {
                            tableInfo.TempExportOK = false;
                            continue;
                        }

                        // Only the collar output carries the coordinate system and data extents,
                        // stored as DataTable extended properties; any values already present from
                        // the read are kept.
                        if (tableInfo.Type == TableInfoDrillhole.TableType.Collar)
                        {
                            if (dt.ExtendedProperties.Contains("CoordSys") == false)
                                dt.ExtendedProperties.Add("CoordSys", tableInfo.CoordSysTAB);

                            double minX, minY, maxX, maxY;
                            _mapInfo.GetTableDataExtents(tableInfo.TableName, out minX, out minY, out maxX, out maxY);

                            if (dt.ExtendedProperties.Contains("MinX") == false)
                                dt.ExtendedProperties.Add("MinX", minX);
                            if (dt.ExtendedProperties.Contains("MinY") == false)
                                dt.ExtendedProperties.Add("MinY", minY);
                            if (dt.ExtendedProperties.Contains("MaxX") == false)
                                dt.ExtendedProperties.Add("MaxX", maxX);
                            if (dt.ExtendedProperties.Contains("MaxY") == false)
                                dt.ExtendedProperties.Add("MaxY", maxY);
                        }
                    }
                    else
                    {
                        // The dip field is found by the alias "Dip" (case-insensitive) and is used
                        // both for inserted collar rows and for sign flipping; it is null when no
                        // field has that alias.
                        FieldInfo dipField = tableInfo.FieldsInfo.Where(x => string.Compare(x.Alias, "Dip", true) == 0).FirstOrDefault<FieldInfo>();

                        string pathTab = tableInfo.PathFileTAB;
                        string sourceTableName = tableInfo.TableName;
                        // A survey built from the collar reads the collar's data but writes to
                        // Survey.tab in the output directory.
                        if (tableInfo.SourceTo == TableInfoDrillhole.Source.CollarToNewSurveyTable)
                        {
                            pathTab = info.PathFileTAB;
                            sourceTableName = info.TableName;
                            pathOutFileTemp = SetOutputPathForTab(outputDirectory, "Survey");
                            tableInfo.OutputTAB = pathOutFileTemp;
                        }

                        if (_mapInfo.IsNativeTable(pathTab))
                        {
                            dt = MapInfoTable.ReadAll(pathTab, null);
                        }
                        else
                        {
                            dt = _mapInfo.CreateDataTableBasedOnTable(sourceTableName);
                            _mapInfo.GetTable(sourceTableName, dt);
                        }

                        if (dt == null)
                        {
                            tableInfo.TempExportOK = false;
                            continue;
                        }

                        // There are three survey sources. SurveyTableOnly exports the rows as
                        // read. CollarToNewSurveyTable builds a survey from collar columns. Any
                        // other source adds a surface row, taken from the collar, to each hole
                        // whose survey doesn't start at 0.
                        if (tableInfo.SourceTo != TableInfoDrillhole.Source.SurveyTableOnly)
                        {
                            if (tableInfo.SourceTo == TableInfoDrillhole.Source.CollarToNewSurveyTable)
                            {
                                using (DataView view = new DataView(dt))
                                {
                                    // Keeps every collar row but only the columns named in this
                                    // survey's fields, leaving out Depth (case-insensitive); Depth
                                    // is added next as a double column defaulting to 0.
                                    dt = view.ToTable(false, tableInfo.FieldsInfo.Where(x => string.Compare(x.Name, "Depth", true) != 0).Select(x => x.Name).ToArray<string>());
                                }

                                //add Depth column
                                AddNewColumn(dt, "Depth", typeof(double), 0);
                                //set new table name 
                                dt.TableName = "Survey";
                            }
                            else
                            {
                                // An empty survey table is exported as it is.
                                if (dt.Rows.Count > 0)
                                {
                                    DataTable dtCollarSource = null;
                                    // The collar data is read again here for lookups, separately
                                    // from the collar's own export; if that read fails, this
                                    // survey table is marked failed.
                                    if (_mapInfo.IsNativeTable(info.PathFileTAB))
                                    {
                                        dtCollarSource = MapInfoTable.ReadAll(info.PathFileTAB, null);
                                    }
                                    else
                                    {
                                        dtCollarSource = _mapInfo.CreateDataTableBasedOnTable(info.TableName);
                                        _mapInfo.GetTable(info.TableName, dtCollarSource);
                                    }

                                    if (dtCollarSource == null)
                                    {
                                        tableInfo.TempExportOK = false;
                                        continue;
                                    }

                                    // Column names are resolved from the aliases Bhid, At and Brg,
                                    // case-insensitive.
                                    string bhidAlias = tableInfo.FieldsInfo.Where(x => string.Compare(x.Alias, "Bhid", true) == 0).Select(y => y.Name).FirstOrDefault<string>();
                                    string atAlias = tableInfo.FieldsInfo.Where(x => string.Compare(x.Alias, "At", true) == 0).Select(y => y.Name).FirstOrDefault<string>();
                                    string brgAlias = tableInfo.FieldsInfo.Where(x => string.Compare(x.Alias, "Brg", true) == 0).Select(y => y.Name).FirstOrDefault<string>();
                                    string dipAlias = dipField.Name;

                                    bool isChanged = false;
                                    string bhidValue = string.Empty;
                                    string atValue = string.Empty;

                                    // Sorting by hole and then by At puts each hole's smallest At
                                    // first, which the loop below relies on.
                                    dt.DefaultView.Sort = string.Format("{0}, {1} ASC", bhidAlias, atAlias);
                                    dt = dt.DefaultView.ToTable();

                                    // Only the first row of each hole is checked; later rows with
                                    // the same Bhid (case-insensitive) are skipped. Rows appended
                                    // in this loop are also visited, and each carries At 0.
                                    for (int j = 0; j < dt.Rows.Count; j++)
                                    {
                                        if (j == 0)
                                        {
                                            bhidValue = Convert.ToString(dt.Rows[j][bhidAlias]);
                                            atValue = Convert.ToString(dt.Rows[j][atAlias]);
                                        }
                                        else
                                        {
                                            if (string.Compare(Convert.ToString(dt.Rows[j][bhidAlias]), bhidValue, true) == 0)
                                                continue;

                                            bhidValue = Convert.ToString(dt.Rows[j][bhidAlias]);
                                            atValue = Convert.ToString(dt.Rows[j][atAlias]);
                                        }

                                        // A hole whose first At isn't the text "0", for example
                                        // "15", gets a new row at At 0. Its Brg and Dip are copied
                                        // from the collar's Azimuth and Dip fields, matched on the
                                        // collar's Bhid field.
                                        if (string.CompareOrdinal(atValue, "0") != 0)
                                        {
                                            string collarAzimuth = info.FieldsInfo.Where(x => string.Compare(x.Alias, "Azimuth", true) == 0).Select(y => y.Name).FirstOrDefault<string>();
                                            string collarDip = info.FieldsInfo.Where(x => string.Compare(x.Alias, "Dip", true) == 0).Select(y => y.Name).FirstOrDefault<string>();
                                            string collarBhid = info.FieldsInfo.Where(x => string.Compare(x.Alias, "Bhid", true) == 0).Select(y => y.Name).FirstOrDefault<string>();

                                            // Single quotes in the hole id are doubled for the
                                            // filter expression, so DH'1 becomes 'DH''1'. Holes
                                            // with no matching collar row are left unchanged.
                                            DataRow collarRow = dtCollarSource.Select(string.Format("{0} = '{1}'", collarBhid, bhidValue.Replace("'", "''"))).FirstOrDefault<DataRow>();
                                            if (collarRow != null)
                                            {
                                                DataRow rowToInsert = dt.NewRow();
                                                rowToInsert[bhidAlias] = bhidValue;
                                                rowToInsert[brgAlias] = collarRow[collarAzimuth];
                                                rowToInsert[dipAlias] = collarRow[collarDip];
                                                rowToInsert[atAlias] = 0;
                                                dt.Rows.Add(rowToInsert);

                                                isChanged = true;
                                            }
                                        }

                                    }

                                    // Re-sorting moves each inserted surface row ahead of that
                                    // hole's other rows.
                                    if (isChanged)
                                    {
                                        dt.DefaultView.Sort = string.Format("{0}, {1} ASC", bhidAlias, atAlias);
                                        dt = dt.DefaultView.ToTable();
                                    }

                                    if (dtCollarSource != null)
                                        dtCollarSource.Dispose();
                                }
                            }
                        }


                        // The sign flip applies to every survey source and runs after any collar
                        // rows are inserted, so copied collar dips are flipped too; collar and
                        // downhole tables are never flipped.
                        if (isNegativeDipDown)
                            UpdateDipDownForTable(dt, dipField);
                    }
                    
                    // Columns take their alias names only now, just before saving; a false return
                    // from SaveDataTableAs marks the table failed.
                    SetupColumnAliases(dt, tableInfo.FieldsInfo);
                    if (_mapInfo.SaveDataTableAs(dt, pathOutFileTemp) == false)
                        tableInfo.TempExportOK = false;
                }
                catch (Exception)
                {
                    // Any exception, including one from a read, marks only this table failed.
                    tableInfo.TempExportOK = false;
                }
                finally
                {
                    // The current DataTable is disposed after every iteration, including the
                    // continue and exception paths.
                    if (dt != null)
                        dt.Dispose();
                }
            }
            if (progressCallback != null)
                progressCallback.End();
        }
    }
}
