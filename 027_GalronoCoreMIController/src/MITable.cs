using Galrono.Core.Enum;
using Galrono.Core.Geometry;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;

namespace Galrono.Core.MIController
{
    using WindowType = Galrono.Core.Enum.WindowType;

    /// <summary>
    /// Represents a table within MapInfo Professional.
    /// </summary>
    public class MITable
    {
        public const string MISelectionTableName = "* Selection *";

        private MIProConnection _connection;
        private string _tableName;

        private MIColumnCollection _columns;
        private MIRowCollection _rows;

        /// <summary>
        /// Creates the class.
        /// </summary>
        /// <param name="connection">
        /// Valid connection to MapInfo.
        /// </param>
        /// <param name="name">
        /// Name of table. Can be table name, alias name, *Selection*, "* Selection *", * Selection *, etc
        /// </param>
        public MITable(MIProConnection connection, string name)
        {
            _connection = connection;
            _tableName = name;
        }
        /// <summary>
        /// Creates the class.
        /// </summary>
        /// <param name="table">
        /// Existing table for which to create a new object.
        /// </param>
        public MITable(MITable table)
        {
            _connection = table.Connection;
            _tableName = table.Name;
        }

        /// <summary>
        /// The name of the table in MapInfo. Often an alias.
        /// </summary>
        public string Name
        {
            get { return _tableName; }
        }

        public MIProConnection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// Creates a new table based on this existing table. Does not include data or row values.
        /// </summary>
        /// <param name="newTableName">
        /// Name for the new table in MapInfo.
        /// </param>
        /// <param name="newTablePath">
        /// Path to the new table.
        /// </param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool CreateTableBasedOn(string newTableName, string newTablePath)
        {
            string cmd;

            // "Create Table cozstemp Using cozsension File "C:\mapinfo\cozstemp.tab""
            cmd = string.Format(CultureInfo.InvariantCulture, "Create Table {0} Using {1} File \"{2}\"", newTableName, _tableName, newTablePath);
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Creates a mappable layer based on table point values.
        /// CreatePoints should be called to initialize the Obj column.
        /// </summary>
        /// <param name="coordSys">
        /// Desired coord sys. If null the table's coordsys will be used.
        /// </param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool CreateMap(MICoordSys coordSys)
        {
            string cmd;

            // "Create Map For shop Coordsys Earth Projection 1, 0"
            cmd = "Create Map For " + _tableName;
            // With no coordinate system given, the clause is left out and MapInfo uses the table's
            // own one.
            if (coordSys != null)
            {
                cmd += " " + coordSys.ToString();
            }
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Initializes the Obj column based based on the X/Y columns. Allows creation of a mappable layer.
        /// CreateMap should be called on the resulting table.
        /// </summary>
        /// <param name="columnX">
        /// Name of the column for Longitude in degrees.
        /// </param>
        /// <param name="columnY">
        /// Name of the column for Latitude in degrees.
        /// </param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool CreatePoints(string columnX, string columnY)
        {
            string cmd;

            // Update shop Set Obj = CreatePoint(ShopLon, ShopLat)
            cmd = string.Format(CultureInfo.InvariantCulture, "Update {0} Set Obj = CreatePoint({1}, {2})", _tableName, columnX, columnY);
            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Renames this table in MapInfo to a new name.
        /// </summary>
        /// <param name="newTableSpec">New name or path of the table in MapInfo.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool Rename(string newTableSpec)
        {
            string alias, cmd;
            bool renamed;

            // Get alias before rename.
            alias = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 2 /*tab_info_alias*/));

            cmd = string.Format(CultureInfo.InvariantCulture, "Rename Table {0} As \"{1}\"", _tableName, newTableSpec);
            renamed = _connection.DoRaw(cmd);

            // We need to get the new name since new name may be too long or contain bad characters.
            if (renamed)
            {
                // Who knows what MapInfo will allow for the new table name. We will use the new alias.
                _tableName = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", alias, 1 /*tab_info_name*/));
            }

            return renamed;
        }

        /// <summary>
        /// Saves tablular data from memory (RAM) to the existing data file.
        /// </summary>
        /// <returns>True if successful, otherwise false.</returns>
        public bool Save()
        {
            return _connection.DoRaw("Commit Table " + _tableName);
        }

        /// <summary>
        /// Saves tablular data from memory (RAM) to a new data file.
        /// </summary>
        /// <param name="newTablePath">Path to the new table file.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool SaveAs(string newTablePath)
        {
            return SaveAs(newTablePath, false, null);
        }

        /// <summary>
        /// Saves tablular data from memory (RAM) to a new data file.
        /// </summary>
        /// <param name="newTablePath">Path to the new table file.</param>
        /// <param name="copyMetadata">If true, the metadata of this table will be transfered into the new file.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool SaveAs(string newTablePath, bool copyMetadata)
        {
            return SaveAs(newTablePath, copyMetadata, null);
        }

        /// <summary>
        /// Saves tablular data from memory (RAM) to a new data file.
        /// </summary>
        /// <param name="newTablePath">Path to the new table file.</param>
        /// <param name="copyMetadata">If true, the metadata of this table will be transfered into the new file.</param>
        /// <param name="tableForMetadata">A specific table to use for metadata.</param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool SaveAs(string newTablePath, bool copyMetadata, MITable tableForMetadata)
        {
            string cmd;
            bool saved;

            cmd = string.Format(CultureInfo.InvariantCulture, "Commit Table {0} As \"{1}\"", _tableName, newTablePath);
            saved = _connection.DoRaw(cmd);

            if (saved)
            {
                if (copyMetadata)
                {
                    // Metadata is copied onto the newly written file, which is opened and then
                    // closed again. This object still refers to the original table.
                    MITabFile tab = new MITabFile(_connection, newTablePath);
                    MITable newTable = tab.OpenTable();
                    Hashtable mdStore;

                    if (tableForMetadata != null)
                    {
                        mdStore = tableForMetadata.GetAllMetadata();
                    }
                    else
                    {
                        mdStore = this.GetAllMetadata();
                    }
                    // The root key with removeExisting set means all metadata in the new table is
                    // dropped before the copied keys are written.
                    newTable.SetMetadata(mdStore, @"\", true);
                    newTable.Close();
                }
            }
            return saved;
        }

        private int GetFieldCount()
        {
            int fields = 0;

            try
            {
                // Any failure in the lookup or the conversion gives 0, and callers then see a
                // table with no columns.
                fields = Convert.ToInt32(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 4)));//tab_info_NumCols
            }
            catch
            {
            }
            return fields;
        }

        public string[] GetFieldArray(bool includeObj)
        {
            string[] fieldList;

            if (_tableName == null)
            {
                fieldList = new string[0];
                return fieldList;
            }

            string strFieldID;
            int fieldCount = GetFieldCount();

            // Find out if this table has an object field
            int objIndex;
            // The Obj entry is added only when asked for and the table is mappable. It always goes
            // last, after COL1..COLn.
            if (includeObj && IsMappable)
            {
                fieldCount += 1;

                // The last entry is the object field
                objIndex = fieldCount - 1;
            }
            else
            {
                objIndex = -1;
            }

            fieldList = new string[fieldCount];
            for (int i = 0; i < fieldCount; i++)
            {
                if (i == objIndex)
                {
                    fieldList[i] = "Obj";
                    continue;
                }

                // Columns are 1-based in MapInfo, so array index i maps to COL(i+1).
                strFieldID = "COL" + (i + 1);
                fieldList[i] = _connection.EvalRaw(string.Format("ColumnInfo({0}, {1}, {2})", _tableName, strFieldID, 1));
            }
            return fieldList;
        }

        /// <summary>
        /// The data type of each column, in column order.
        /// </summary>
        public ColumnType[] GetColumnDataTypeArray()
        {
            ColumnType[] types = new ColumnType[GetFieldCount()];
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = Columns[i].DataType;
            }
            return types;
        }

        public string GetFieldName(int nField)
        {
            string strFieldName;
            int fieldCount = GetFieldCount();

            // Check for a valid field number
            if (nField >= 0 && nField < fieldCount)
            {
                strFieldName = "COL" + (nField + 1);
                strFieldName = _connection.EvalRaw(string.Format("ColumnInfo({0}, {1}, {2})", _tableName, strFieldName, 1));
            }
            else
            {
                strFieldName = "";
            }
            return strFieldName;
        }

        public bool SaveAsAccess(string databasePath)
        {
            string table;
            string cmd;
            bool saved;

            // cmd = "Commit Table table1 As "C:\dtd\turn\Biz.tab" Type Access Database "C:\dtd\turn\db1.mdb" Version 4.0 Table table1"
            table = Path.ChangeExtension(databasePath, ".tab");
            cmd = string.Format(CultureInfo.InvariantCulture, "Commit Table {0} As \"{1}\" Type Access Database \"{2}\" Version 4.0 Table {0}", _tableName, table, databasePath);
            saved = _connection.DoRaw(cmd);
            return saved;
        }

        /// <summary>
        /// Discards tablular data in memory (RAM) without writing it to the data file.
        /// Tables that contain object data cannot use Rollback. Instead use undo.
        /// </summary>
        /// <returns>True if successful, otherwise false.</returns>
        public bool Rollback()
        {
            return _connection.DoRaw("Rollback Table " + _tableName);
        }

        /// <summary>
        /// Packs the associated data file. Rewrites only valid data blocks. Also writes Save and Rollback.
        /// </summary>
        /// <returns>True if successful, otherwise false.</returns>
        public bool Pack()
        {
            return _connection.DoRaw("Pack Table " + _tableName + " Graphic Data");
        }

        /// <summary>
        /// Deletes the table from disk and memory.
        /// </summary>
        /// <returns>True if successful, otherwise false.</returns>
        public bool Delete()
        {
            return _connection.DoRaw("Drop Table " + _tableName);
        }

        /// <summary>
        /// Deletes the spatial definition (mif) from MapInfo.
        /// </summary>
        /// <returns>True if successful, otherwise false.</returns>
        public bool DeleteMap()
        {
            return _connection.DoRaw("Drop Map " + _tableName);
        }

        /// <summary>
        /// Closes the table and removes it from MapInfo.
        /// </summary>
        /// <returns>True if successful, otherwise false.</returns>
        public bool Close()
        {
            return _connection.DoRaw("Close Table " + _tableName);
        }

        /// <summary>
        /// Closes the table and removes it from MapInfo.
        /// </summary>
        /// <param name="askAboutUnsavedEdits">
        /// True to confirm close operation with user.
        /// </param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool Close(bool askAboutUnsavedEdits)
        {
            string cmd;

            cmd = "Close Table " + _tableName;
            if (askAboutUnsavedEdits)
            {
                // ... Interactive [All User Table] to close user tables only
                cmd += " Interactive";
                // MapInfo is brought to the front so the user can see the prompt raised by
                // Interactive.
                _connection.SetMapInfoFront();
            }

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Returns the table type of the table.
        /// </summary>
        public TableType TableType
        {
            get
            {
                string strTableType;
                // This test matches only the exact word "Selection", ignoring case. Other
                // selection spellings go on to TableInfo.
                if (String.Compare(_tableName, "Selection", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return TableType.Selection;
                }

                strTableType = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 3 /*tab_info_type*/));

                if (!string.IsNullOrEmpty(strTableType))
                {
                    return (TableType)Convert.ToInt32(strTableType, CultureInfo.InvariantCulture);
                }

                // Unknown; return something...
                return TableType.Selection;
            }
        }
        /// <summary>
        /// Is true if a MapInfo table is open.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                bool isOpen = false;

                // Tables are numbered from 1 in TableInfo, hence ii + 1.
                for (int ii = 0, count = this._connection.TableCount; ii < count; ii++)
                {
                    string name;

                    name = this._connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", ii + 1, 1 /*tab_info_name*/));

                    if (String.Compare(this._tableName, name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        isOpen = true;
                        break;
                    }
                }

                // Did not find in open tables. It might still be accessible from within QRY.TAB
                if (!isOpen && !string.IsNullOrEmpty(this.TabFilePathName))
                {
                    isOpen = true;
                }

                return isOpen;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                string readOnly;

                readOnly = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 6 /*tab_info_readonly*/));

                return readOnly == "T";
            }
        }

        public bool IsMappable
        {
            get
            {
                string mappable;

                mappable = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 5 /*tab_info_mappable*/));

                return mappable == "T";
            }
        }

        public bool IsEdited
        {
            get
            {
                string edited;

                // ... tab_info_Edited
                edited = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 9));

                return edited == "T";
            }
        }

        public bool IsGridTable
        {
            get
            {
                MITabFile tbFile = this.TabFile;
                // TabFile is evaluated a second time here, which means another round trip to
                // MapInfo.
                return (tbFile != null) && (this.TabFile.IsGridTab());
            }
        }

        public bool IsInUse
        {
            get
            {
                foreach (MIWindow win in _connection.Windows)
                {
                    if (win.WindowType == WindowType.Mapper)
                    {
                        MIMapper miWin = new MIMapper(_connection, win.WindowId);

                        // A negative layer id means the table is not a layer in this mapper. A
                        // match on the cosmetic layer name also counts as in use.
                        if (miWin.GetTableLayerId(this) >= 0)
                        {
                            return true;
                        }
                        else if (miWin.CosmeticLayerName == this._tableName)
                        {
                            return true;
                        }
                    }
                    else if (win.WindowType == WindowType.Browser && win.WindowTableName == this._tableName)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsInWindow(MIWindow window)
        {
            // Only mappers are checked, so browser windows and cosmetic layers always give false
            // here.
            if (window.WindowType == WindowType.Mapper)
            {
                MIMapper miWin = new MIMapper(_connection, window.WindowId);

                if (miWin.GetTableLayerId(this) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        public string TabFilePathName
        {
            get
            {
                string path;

                path = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 19 /*tab_info_TabFileName*/));

                return path;
            }
        }

        public MITabFile TabFile
        {
            get
            {
                string tabFile;

                tabFile = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 19));

                if (string.IsNullOrEmpty(tabFile))
                {
                    return null;
                }
                else
                {
                    return new MITabFile(_connection, tabFile);
                }
            }
        }

        /// <summary>
        /// Returns the number of rows. This includes rows that were deleted but are available to Rollback.
        /// </summary>
        public int AllRowCount
        {
            get
            {
                int count;

                // The selection count comes from the connection instead of TableInfo. Only the
                // exact constant spelling takes this path.
                if (_tableName == MISelectionTableName)
                {
                    return _connection.SelectionCount;
                }

                // A reply that does not parse, such as an empty one, gives 0 rows instead of an
                // exception.
                if (int.TryParse(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 8)), out count))
                {
                    return count;
                }
                return 0;
            }
        }

        public MICoordSys CoordSys
        {
            get
            {
                string csys;
                string units;

                csys = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 29 /*tab_info_CoordInfo*/));
                units = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", _tableName, 30 /*tab_info_CoordInfo*/));

                // Units are read but dropped when the coordinate-system string is empty. The
                // result is then null.
                if (!string.IsNullOrEmpty(csys))
                {
                    return new MICoordSys(csys, units);
                }

                return null;
            }
        }

        public Galrono.Core.Geometry.IRectangle2D CoordSysCapacity
        {
            get
            {
                double minX, minY, maxX, maxY;

                // Format$ fixes the bounds to ten decimals, so invariant parsing does not depend
                // on how MapInfo prints doubles.
                minX = Convert.ToDouble(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "Format$(TableInfo({0}, {1}), \"0.0000000000\")", _tableName, 25 /*tab_info_mbr_xmin*/)), CultureInfo.InvariantCulture);
                minY = Convert.ToDouble(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "Format$(TableInfo({0}, {1}), \"0.0000000000\")", _tableName, 26 /*tab_info_mbr_ymin*/)), CultureInfo.InvariantCulture);
                maxX = Convert.ToDouble(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "Format$(TableInfo({0}, {1}), \"0.0000000000\")", _tableName, 27 /*tab_info_mbr_xmax*/)), CultureInfo.InvariantCulture);
                maxY = Convert.ToDouble(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "Format$(TableInfo({0}, {1}), \"0.0000000000\")", _tableName, 28 /*tab_info_mbr_ymax*/)), CultureInfo.InvariantCulture);

                return new DRect(minX, minY, maxX, maxY);
            }
        }

        public Galrono.Core.Geometry.IRectangle2D DataBounds
        {
            get
            {
                double minX, minY, maxX, maxY;

                // A table that is not mappable reports a zero rectangle rather than querying
                // bounds it does not have.
                if (IsMappable)
                {
                    minX = Convert.ToDouble(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "Format$(TableInfo({0}, {1}), \"0.0000000000\")", _tableName, 20 /*tab_info_MapperInfo*/)), CultureInfo.InvariantCulture);
                    minY = Convert.ToDouble(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "Format$(TableInfo({0}, {1}), \"0.0000000000\")", _tableName, 21 /*tab_info_MapperInfo*/)), CultureInfo.InvariantCulture);
                    maxX = Convert.ToDouble(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "Format$(TableInfo({0}, {1}), \"0.0000000000\")", _tableName, 22 /*tab_info_MapperInfo*/)), CultureInfo.InvariantCulture);
                    maxY = Convert.ToDouble(_connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "Format$(TableInfo({0}, {1}), \"0.0000000000\")", _tableName, 23 /*tab_info_MapperInfo*/)), CultureInfo.InvariantCulture);
                }
                else
                {
                    minX = 0.0;
                    minY = 0.0;
                    maxX = 0.0;
                    maxY = 0.0;
                }
                return new DRect(minX, minY, maxX, maxY);
            }
        }

        /// <summary>
        /// Sets or gets if fast editing is to be used. When enabled, all tables which are opened (and their tab files) are locked for all users. New tables can't be created either.
        /// </summary>
        public bool FastEdit
        {
            get
            {
                bool enabled;

                enabled = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0},{1})", _tableName, 10 /*tab_info_FastEdit*/)) == "T";

                return enabled;
            }
            set
            {
                string cmd;

                if (value)
                {
                    cmd = "Set Table {0} FastEdit On";
                }
                else
                {
                    cmd = "Set Table {0} FastEdit Off";
                }
                _connection.DoRaw(string.Format(CultureInfo.InvariantCulture, cmd, _tableName));
            }
        }

        /// <summary>
        /// Sets or gets if edits can be undone for a specified base table.
        /// Ensure that Edit->Preferences->"Use FastEdit by default and whenever possible where Undo function is not required" =FALSE.
        /// </summary>
        public bool Undoable
        {
            get
            {
                bool enabled;

                enabled = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0},{1})", _tableName, 11 /*tab_info_undo*/)) == "T";

                return enabled;
            }
            set
            {
                string cmd;

                if (value)
                {
                    cmd = "Set Table " + _tableName + " Undo On";
                }
                else
                {
                    cmd = "Set Table " + _tableName + " Undo Off";
                }
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// Sets or gets if the MapInfo address matching user interface is enabled for use on the specified table.
        /// When enabled, the MapInfo geocoding user interface appears when the Mapper window is refreshed.
        /// </summary>
        public bool UserBrowse
        {
            get
            {
                bool enabled;

                enabled = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0},{1})", _tableName, 14 /*tab_info_UserBrowse*/)) == "T";

                return enabled;
            }
            set
            {
                string cmd;

                if (value)
                {
                    cmd = "Set Table " + _tableName + " UserBrowse On";
                }
                else
                {
                    cmd = "Set Table " + _tableName + " UserBrowse Off";
                }
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// Sets or gets if the MapInfo close function is enabled for use on the specified table.
        /// Once off, the close function (the X in the window title bar and the corresponding 'Close' menu button) for detached windows of the specified table type will be disabled.
        /// </summary>
        public bool UserClose
        {
            get
            {
                bool enabled;

                enabled = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0},{1})", _tableName, 15 /*tab_info_UserClose*/)) == "T";

                return enabled;
            }
            set
            {
                string cmd;

                if (value)
                {
                    cmd = "Set Table " + _tableName + " UserClose On";
                }
                else
                {
                    cmd = "Set Table " + _tableName + " UserClose Off";
                }
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// Sets or gets if the MapInfo Mapper mapping window is enabled for use on the specified table.
        /// </summary>
        public bool UserDisplayMap
        {
            get
            {
                bool enabled;

                enabled = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0},{1})", _tableName, 18 /*tab_info_UserDisplayMap*/)) == "T";

                return enabled;
            }
            set
            {
                string cmd;

                if (value)
                {
                    cmd = "Set Table " + _tableName + " UserDisplayMap On";
                }
                else
                {
                    cmd = "Set Table " + _tableName + " UserDisplayMap Off";
                }
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// Sets or gets if data can be entered into the specified table.
        /// </summary>
        public bool UserEditable
        {
            get
            {
                bool enabled;

                enabled = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0},{1})", _tableName, 16 /*tab_info_UserEdit*/)) == "T";

                return enabled;
            }
            set
            {
                string cmd;

                if (value)
                {
                    cmd = "Set Table " + _tableName + " UserEdit On";
                }
                else
                {
                    cmd = "Set Table " + _tableName + " UserEdit Off";
                }
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// Sets or gets if the MapInfo maps menu items are enabled for use on the specified table.
        /// </summary>
        public bool UserMap
        {
            get
            {
                bool enabled;

                enabled = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0},{1})", _tableName, 13 /*tab_info_UserMap*/)) == "T";

                return enabled;
            }
            set
            {
                string cmd;

                if (value)
                {
                    cmd = "Set Table " + _tableName + " UserMap On";
                }
                else
                {
                    cmd = "Set Table " + _tableName + " UserMap Off";
                }
                _connection.DoRaw(cmd);
            }
        }

        /// <summary>
        /// Returns the first available mapper with this table.
        /// </summary>
        /// <returns>
        /// Returns the MIMapper which first possesses the layer, or null if not found.
        /// </returns>
        public MIMapper GetFirstMapperIn()
        {
            foreach (MIWindow win in _connection.Windows)
            {
                if (win.WindowType == WindowType.Mapper)
                {
                    MIMapper miWin = new MIMapper(_connection, win.WindowId);

                    if (miWin.GetTableLayerId(this) >= 0)
                    {
                        return miWin;
                    }
                    else if (miWin.CosmeticLayerName == this._tableName)
                    {
                        return miWin;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches all documents to determine which mappers have a reference to this table.
        /// </summary>
        /// <param name="windowIdArray">An array of MIMappers with the table.</param>
        /// <param name="windowPositionArray">An array of file numbers/IDs with the layer.</param>
        /// <returns>Returns the number of mappers found.</returns>
        public int GetMapperUsage(Collection<MIMapper> windowIdArray, Collection<int> windowPositionArray)
        {
            int layerPos;
            // Null collections are rejected before anything is cleared.
            if (windowIdArray == null || windowPositionArray == null)
            {
                throw new GalronoInvalidParameterException();
            }

            // Both collections are emptied first, so the two stay index-aligned and the return
            // value is the match count.
            windowIdArray.Clear();
            windowPositionArray.Clear();

            foreach (MIWindow win in _connection.Windows)
            {
                if (win.WindowType == WindowType.Mapper)
                {
                    MIMapper miWin = new MIMapper(_connection, win.WindowId);

                    layerPos = miWin.GetTableLayerId(this);

                    if (layerPos >= 0)
                    {
                        windowIdArray.Add(miWin);
                        // Stored positions are 1-based, matching what Reopen expects.
                        windowPositionArray.Add(layerPos + 1);
                    }
                }
            }
            return windowIdArray.Count;
        }

        /// <summary>
        /// Closes the layer from mappers and reopens with MapInfo in this session. Useful when the tab file is updated with graphical renderers or labels.
        /// </summary>
        public void CloseAndReopen()
        {
            string path;
            int mapperCount;
            Collection<MIMapper> mappers;
            Collection<int> positions;
            MITabFile tabFile;

            // The path is read before Close, because TableInfo cannot answer once the table is
            // closed.
            path = TabFilePathName;
            tabFile = new MITabFile(Connection, path);
            mappers = new Collection<MIMapper>();
            positions = new Collection<int>();

            // Mapper usage must be captured before Close, because closing the table takes its
            // layers out of every mapper.
            mapperCount = GetMapperUsage(mappers, positions);

            Close();
            // The name is read back from the reopen, because the open may give the table a
            // different name than the one requested.
            _tableName = tabFile.OpenTableAs(_tableName).Name;

            if (mapperCount > 0)
            {
                Reopen(mappers, positions);
            }
        }

        /// <summary>
        /// Adds the layer back to mappers on top.
        /// </summary>
        /// <param name="windowIdArray">An array of MIMappers to add this layer.</param>
        /// <param name="windowPositionArray">An array of file numbers/IDs to inorder to try to restore the layer to the original position.</param>
        public void Reopen(Collection<MIMapper> windowIdArray, Collection<int> windowPositionArray)
        {
            for (int ii = 0; ii < windowIdArray.Count; ii++)
            {
                // A mapper that is no longer valid gets a new mapper holding only this table, and
                // its old layer position is not used.
                if (!windowIdArray[ii].IsValid)
                {
                    this._connection.NewMapper(new MITable[] { this });
                }
                else
                {
                    windowIdArray[ii].AddLayerOnTop(this);

                    // A stored position of 1 means the table was already on top, which
                    // AddLayerOnTop has just restored.
                    if (windowPositionArray[ii] != 1)
                    {
                        // The layer was just added on top, so it is layer 1 here. The array maps
                        // each slot to a current layer number and is sized after the add, so it
                        // already includes this table.
                        int[] layerOrder = new int[windowIdArray[ii].LayerCount];
                        // Move the table to the original spot.
                        if (windowPositionArray[ii] <= layerOrder.Length)
                        {
                            // Positions are 1-based. For example, a stored position of 3 in a
                            // 4-layer mapper gives {2, 3, 1, 4}: slot 2 holds 1 for this table,
                            // and the other slots count up from 2.
                            layerOrder[windowPositionArray[ii] - 1] = 1;

                            // Reorder other layers.
                            int otherLayerPosition = 2;
                            for (int jj = 0; jj < layerOrder.Length; jj++)
                            {
                                if (jj != windowPositionArray[ii] - 1)
                                {
                                    layerOrder[jj] = otherLayerPosition++;
                                }
                            }
                            windowIdArray[ii].SetLayerOrder(layerOrder);
                        }
                    }
                }
            }
        }

        public int ImageTransparentColor
        {
            get
            {
                return this.TabFile.ImageTabTransparentColor;
            }
            set
            {
                // The table is reopened only when the tab file reports a change, so mappers pick
                // up the new transparency.
                if (this.TabFile.SetImageTabTransparentColor(value) > 0)
                {
                    this.CloseAndReopen();
                }
            }
        }

        public int ImageTransparentPercent
        {
            get
            {
                return this.TabFile.ImageTabTransparentPercent;
            }
            set
            {
                if (this.TabFile.SetImageTabTransparentPercent(value))
                {
                    this.CloseAndReopen();
                }
            }
        }

        public string GetImageFile(bool returnFullPath)
        {
            return TabFile.GetTabImageFile(returnFullPath);
        }

        /// <summary>
        /// Count the number of MapInfo objects in the table. Also fills an integer array with counts by type.
        /// </summary>
        /// <param name="objectCounts">
        /// Array counts for types.
        /// Key Term: Index
        /// Value: Description
        /// [0] = Total Objects
        /// [1] = Point
        /// [2] = Line
        /// [3] = Region
        /// [4] = Arc
        /// [5] = Ellipse
        /// [6] = Rectangle
        /// [7] = Rounded Rectangle
        /// [8] = Text
        /// [9] = Multipoint
        /// [10] = Collection
        /// [11] = FrameObj
        /// [12] = InvisibleNode
        ///</param>
        ///<returns>The number of objects.</returns>
        public int GetObjectCount(out int[] objectCounts)
        {
            return GetObjectCount(out objectCounts, int.MaxValue);
        }

        public int GetObjectCount(out int[] objectCounts, int maxObjectsToCheck)
        {
            int iObjectCount = 0;
            // The row count is taken once, before the loop, so it is not re-read on every step.
            int rowCount = this.Rows.Count;
            objectCounts = new int[13];
            for (int i = 0; i < 13; i++)
            {
                objectCounts[i] = 0;
            }

            // Slot 0 holds the full row count even when the table is not mappable, and the method
            // then returns 0.
            objectCounts[0] = rowCount;

            if (this.IsMappable)
            {
                this.Rows.MoveFirst();
                for (int iCurrRow = 0; iCurrRow < rowCount; iCurrRow++)
                {
                    int objectType = (int)this.Rows.CurrentObject.ObjectType;
                    // Type 0 and any type outside 0..12 are not counted per type. Slot 0 holds the
                    // row count that was set above.
                    if (objectType > 0 && objectType < objectCounts.Length)
                    {
                        objectCounts[objectType]++;
                    }
                    iObjectCount++;
                    // The check comes after the count, so up to maxObjectsToCheck + 1 rows are
                    // examined. For example, a limit of 0 still counts one row.
                    if (iCurrRow >= maxObjectsToCheck)
                    {
                        break;
                    }
                    this.Rows.MoveNext();
                }
            }
            return iObjectCount;
        }

        public MIColumnCollection Columns
        {
            get
            {
                if (this._columns == null)
                {
                    this._columns = new MIColumnCollection(this);
                }
                return this._columns;
            }
        }
        public MIRowCollection Rows
        {
            get
            {
                if (this._rows == null)
                {
                    this._rows = new MIRowCollection(this);
                }
                return this._rows;
            }
        }

        /// <summary>
        /// Deletes a metadata key from table.
        /// </summary>
        /// <param name="metadataKey">
        /// Name key in table metadata.
        /// </param>
        /// <param name="hierarchical">
        /// Is the key path hierarchical.
        /// </param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool DeleteMetadata(string metadataKey, bool hierarchical)
        {
            string cmd;

            // MetaData Table MITAB_Freeways_Richmond DropKey "TABLE\MAPINFO\SITEINSPECTION" [Hierarchical]
            cmd = string.Format(CultureInfo.InvariantCulture, "MetaData Table {0} DropKey \"{1}\"", _tableName, metadataKey);

            if (hierarchical)
            {
                cmd += " Hierarchical";
            }

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Gets all supported metadata from the this instance of MITable.
        /// </summary>
        /// <returns>
        /// Returns a hash table of string key and string value. Both key and value are metadata values. Metadata is indexed by key.
        /// </returns>
        public Hashtable GetAllMetadata()
        {
            MITabFile tabfile;
            Hashtable metatdataStore;

            tabfile = TabFile;

            metatdataStore = tabfile.GetTabFileMetadata();

            return metatdataStore;
        }

        /// <summary>
        /// Sets metadata on a table.
        /// </summary>
        /// <param name="metadataStore">
        /// Hash table of metadata.
        /// </param>
        /// <param name="baseKey">
        /// The base key for the metadata. Should be \ or \MAPINFO
        /// </param>
        /// <param name="removeExisting">
        /// If true, metadata with key base key will be deleted before applying values.
        /// </param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool SetMetadata(Hashtable metadataStore, string baseKey, bool removeExisting)
        {
            bool copiedOk = true;

            if (removeExisting)
            {
                // The whole subtree under baseKey is dropped first, so keys missing from the store
                // do not survive.
                DeleteMetadata(baseKey, true);
            }

            foreach (string mdKey in metadataStore.Keys)
            {
                // Ignore other keys. Could be style on fixed table...
                if (mdKey.IndexOf(baseKey, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Only the result of the last written key is kept. An empty store, or one with
                    // no matching keys, returns true.
                    copiedOk = SetMetadata(mdKey, Convert.ToString(metadataStore[mdKey]));
                    // No reason to return false for with selective metadata setting.
                    // Metadata can be overwritten and sometimes will always fail even though the metadata is set.
                }
            }
            return copiedOk;
        }

        /// <summary>
        /// Gets if the metadata key or return the default value if the key does not exist.
        /// </summary>
        /// <param name="metadataKey">
        /// Name key in table metadata.
        /// </param>
        /// <param name="defaultValue">
        /// Value to return if key does not exist.
        /// </param>
        /// <returns>The value of the key, or the default value.</returns>
        public string GetMetadata(string metadataKey, string defaultValue)
        {
            string metadataValue = GetMetadata(metadataKey);

            // An empty value is treated the same as a missing key, so a key that is set to an
            // empty string also returns the default.
            if (string.IsNullOrEmpty(metadataValue))
            {
                metadataValue = defaultValue;
            }

            return metadataValue;
        }

        /// <summary>
        /// Gets if the metadata key.
        /// </summary>
        /// <param name="metadataKey">
        /// Name key in table metadata.
        /// </param>
        /// <returns>The value of the key. Returns null if key is not found.</returns>
        public string GetMetadata(string metadataKey)
        {
            string metadataValue;

            metadataValue = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "GetMetaData$({0}, \"{1}\")", _tableName, metadataKey));

            return metadataValue;
        }

        /// <summary>
        /// Sets metadata on the active table. If the metadata key exists, the value will be replaced with the new value.
        /// </summary>
        /// <param name="metadataKey">
        /// Name key in table metadata.
        /// </param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool SetMetadata(string metadataKey, object value)
        {
            // A null value throws here, before the string overload can map null to an empty
            // string.
            return SetMetadata(metadataKey, value.ToString());
        }

        /// <summary>
        /// Sets metadata on the active table. If the metadata key exists, the value will be replaced with the new value.
        /// </summary>
        /// <param name="metadataKey">
        /// Name key in table metadata.
        /// </param>
        /// <param name="value">
        /// Text value for metadata.
        /// </param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool SetMetadata(string metadataKey, string value)
        {
            string cmd;

            // A null or empty key returns false and sends nothing to MapInfo.
            if (string.IsNullOrEmpty(metadataKey))
            {
                return false;
            }

            if (value == null)
            {
                value = string.Empty;
            }

            // Replace " with "".
            value = value.Replace("\"", "\"\"");

            cmd = string.Format(CultureInfo.InvariantCulture, "MetaData Table {0} SetKey \"{1}\" To \"{2}\"", _tableName, metadataKey, value);

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Performs an insert command on the table.
        /// <para>Insert Into liststates (state) Select state From states Where col2 = brand</para>
        /// </summary>
        /// <param name="command">Command, select statement, or expression to execute.<para>Insert Into liststates (state) Select state From states Where col2 = brand</para></param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool InsertCommand(string command)
        {
            string cmd;

            cmd = string.Format(CultureInfo.InvariantCulture, "Insert Into {0} {1}", _tableName, command);

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Performs an delete command on the table.
        /// <para>Delete From liststates Where state = "Virginia"</para>
        /// </summary>
        /// <param name="command">Command, select statement, or expression to execute.<para>Delete From liststates Where state = "Virginia"</para></param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool DeleteCommand(string command)
        {
            string cmd;

            cmd = string.Format(CultureInfo.InvariantCulture, "DELETE FROM {0} {1}", _tableName, command);

            return _connection.DoRaw(cmd);
        }

        /// <summary>
        /// Performs an update command on the table.
        /// <para>Update FoodIns SET DisplayFull = Right(btrim(InspDate),5) + " " + Left(btrim(FoodIns.InspDate), 4), DisplayShort = Right(btrim(InspDate),5)</para>
        /// </summary>
        /// <param name="command">Command, select statement, or expression to execute.<para>Update FoodIns SET DisplayFull = Right(btrim(InspDate),5) + " " + Left(btrim(FoodIns.InspDate), 4), DisplayShort = Right(btrim(InspDate),5)</para></param>
        /// <returns>True if successful, otherwise false.</returns>
        public bool UpdateCommand(string command)
        {
            string cmd;

            cmd = string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1}", _tableName, command);

            return _connection.DoRaw(cmd);
        }

        public string GetQueryPseudoPath()
        {
            string path;

            // Compares against the exact constant, so other spellings of the selection name fall
            // through and use this table's own tab path.
            if (this._tableName == MITable.MISelectionTableName)
            {
                path = _connection.SelectionBaseTable.TabFilePathName;
            }
            else
            {
                path = this.TabFilePathName;
            }

            // In Mem RAM table and no path.
            if (string.IsNullOrEmpty(path))
            {
                // A table held only in memory has no path, so a .tab name in the user's documents
                // folder is made up instead. This file may not exist.
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), this._tableName + ".tab");
            }
            return path;
        }

        /// <summary>
        /// Creates a new MapInfo object which is a union of selected objects in a layer.
        /// <para>Usage:     - Assigns the shape to variable ‘CompleteArea’</para>
        /// <para>MapInfo Maps Create Object As Union From FreewaysNoPlanned Into Variable CompleteArea</para>
        /// </summary>
        /// <param name="value">Returns the MapInfo object.</param>
        /// <returns>Returns true if successful, otherwise false.</returns>
        public bool CreateObjectUnion(MIObject value)
        {
            string cmd;

            cmd = "Create Object As Union From " + _tableName + " Into Variable " + value.Name;

            return _connection.DoRaw(cmd);
        }

        public bool CreateObjectBuffer(MIObject value, double bufferWidth, DistanceUnit unit)
        {
            string cmd;

            cmd = "Create Object As Buffer From " + _tableName + " Into Variable " + value.Name;

            // Invariant formatting keeps a decimal point in the width, whatever the current
            // culture is.
            cmd += string.Format(CultureInfo.InvariantCulture, " Width {0}", bufferWidth);

            // The Units clause is left out for the default unit, which leaves the unit choice to
            // MapInfo.
            if (unit != DistanceUnit.Default)
            {
                cmd += string.Format(CultureInfo.InvariantCulture, " Units {0}", GalronoUtilities.DistanceUnitToString(unit));
            }

            return _connection.DoRaw(cmd);
        }

        ///<summary>
        ///Create Object As Intersect
        ///
        ///Creates a new object which is the intersection of selected objects in table into variable [ var ].
        ///
        ///Syntax
        ///Create Object As Intersect From ttable Into Variable [ var ]
        ///
        ///Parameters
        ///ttable     name of target table
        ///var        object pointer variable
        ///
        ///Returns
        ///Returns true if successful, otherwise false.
        ///</summary>
        public bool CreateObjectIntersect(MIObject value)
        {
            string cmd;

            cmd = "Create Object As Intersect From " + _tableName + " Into Variable " + value.Name;

            return _connection.DoRaw(cmd);
        }

        ///<summary>
        ///Create Object As Merge
        ///
        ///Creates a new object which is the merger of selected objects in table into variable [ var ].
        ///Syntax
        ///Create Object As Merge From ttable Into Variable [ var ]
        ///
        ///Parameters
        ///ttable     name of target table
        ///var        object pointer variable
        ///
        ///Returns
        ///Returns true if successful, otherwise false.
        ///</summary>
        public bool CreateObjectMerge(MIObject value)
        {
            string cmd;

            cmd = "Create Object As Merge From " + _tableName + " Into Variable " + value.Name;

            return _connection.DoRaw(cmd);
        }

        ///<summary>
        ///Create Object As ConvexHull
        ///
        ///Create Object As ConvexHull
        ///
        ///Creates a convex hull polygon around the selected objects in table and places it in the variable [ var ].
        ///
        ///Syntax
        ///Create Object As ConvexHull From ttable Into Variable [ var ]
        ///
        ///Parameters
        ///ttable     name of target table
        ///var        object pointer variable
        ///
        ///Returns
        ///Returns true if successful, otherwise false.
        ///</summary>
        public bool CreateObjectConvexHull(MIObject value)
        {
            string cmd;

            cmd = "Create Object As ConvexHull From " + _tableName + " Into Variable " + value.Name;

            return _connection.DoRaw(cmd);
        }

        ///<summary>
        ///Create Object As Voronoi
        ///
        ///Create Object As Voronoi
        ///
        ///Creates a Voronoi diagram around the selected objects in table and places it in the variable [ var ].
        ///
        ///Syntax
        ///Create Object As Voronoi From ttable Into Variable [ var ]
        ///
        ///Parameters
        ///ttable     name of target table
        ///var        object pointer variable
        ///
        ///Returns
        ///Returns true if successful, otherwise false.
        ///</summary>
        public bool CreateObjectVoronoi(MIObject value)
        {
            string cmd;

            cmd = "Create Object As Voronoi From " + _tableName + " Into Variable " + value.Name;

            return _connection.DoRaw(cmd);
        }

        ///<summary>
        ///Shade = Create Theme
        ///
        ///Assigns Unique colors to each unique value in field.
        ///
        ///Assigns colors to each unique value in field in the ttable table.
        ///
        ///Syntax
        ///Shade ttable With col Values val1, val2, val3
        ///
        ///Parameters
        ///ttable     the table in which shading should be applied.
        ///col        column from which unique values should be taken
        ///val_expr   list of values and the colors to apply to them. If valX is left blank then the color for blank values will be considered. You can specify up to 256 values to shade.
        ///
        ///Returns
        ///Returns true if successful, otherwise false.
        ///</summary>
        public bool CreateThemeOfValues(MIColumn column, string[] items)
        {
            string cmd;

            cmd = string.Format(CultureInfo.InvariantCulture, "Shade {0} With {1} Values ", _tableName, column.ColumnName);

            ColumnType columnType = column.DataType;

            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0)
                {
                    cmd += ",";
                }
                if (columnType == ColumnType.Character)
                {
                    // Character values are quoted and their inner quotes doubled. All other types
                    // are inserted as they are, so they must already be valid MapBasic literals.
                    cmd += string.Format(CultureInfo.InvariantCulture, "\"{0}\"", items[i].Replace("\"", "\"\""));
                }
                else
                {
                    cmd += string.Format(CultureInfo.InvariantCulture, "{0}", items[i]);
                }
            }

            return _connection.DoRaw(cmd);
        }
    }
}
