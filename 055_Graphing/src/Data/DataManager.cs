using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Galrono;
using Galrono.Graph;
using Galrono.Graph.PointData;
using Galrono.IO.Csv;

namespace Graphing
{
    /// <summary>
    /// The open tables of the program: opens them from the host, from files or from the data
    /// cache, makes their points, keeps the current table and saves/restores the list in a workspace.
    /// </summary>
    public class DataManager
    {
        private static DataManager _instance;
        private readonly List<DataManagerItem> _items = new List<DataManagerItem>();
        private readonly VirtualDatabase _database = new VirtualDatabase();
        private readonly List<string> _fileSearchPaths = new List<string>();
        private DataManagerItem _currentTable;

        public event EventHandler<TableEventArgs> OnTableOpened;
        public event EventHandler<TableEventArgs> OnTableStructureChanged;
        public event EventHandler OnTableClosed;
        public event EventHandler<TableEventArgs> OnCurrentTableChanged;

        public static DataManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new DataManager();
                return _instance;
            }
        }

        public List<DataManagerItem> Items { get { return _items; } }
        public int Count { get { return _items.Count; } }
        public ITablesStore Database { get { return _database; } }
        /// <summary>Folders searched for files named in a workspace.</summary>
        public List<string> FileSearchPaths { get { return _fileSearchPaths; } }
        /// <summary>The folder a workspace is being written to.</summary>
        public string CreateDirectory { get; set; }

        public DataManagerItem this[int index] { get { return index >= 0 && index < _items.Count ? _items[index] : null; } }
        public DataManagerItem this[string tableName] { get { return this[IndexOf(tableName)]; } }

        /// <summary>The table the panels and dialogs work on (the last one opened or chosen).</summary>
        public DataManagerItem CurrentTable
        {
            get { return _currentTable; }
            set
            {
                _currentTable = value;
                if (OnCurrentTableChanged != null)
                    OnCurrentTableChanged(this, new TableEventArgs(value));
            }
        }

        public int IndexOf(string tableName)
        {
            // Names match ignoring case, so "Holes" and "HOLES" are the same table; Add replaces
            // on this basis.
            lock (_items)
                return _items.FindIndex(i => string.Equals(i.Table.Name, tableName, StringComparison.OrdinalIgnoreCase));
        }

        public DataManagerItem GetByID(int id)
        {
            return _items.FirstOrDefault(i => i.ID == id);
        }

        /// <summary>Starts watching the open tables' columns, so a column added or removed is announced.</summary>
        public void HooksInit()
        {
            foreach (DataManagerItem item in _items)
            {
                // Removing before adding keeps a second HooksInit from attaching the handler
                // twice.
                item.Table.ColumnChanged -= Table_ColumnChanged;
                item.Table.ColumnChanged += Table_ColumnChanged;
            }
            // Tables opened after this point are hooked in Add.
            _hooked = true;
        }

        private bool _hooked;

        private void Table_ColumnChanged(object sender, EventArgsTableChanged e)
        {
            // The sender is matched by reference to the item's store.
            DataManagerItem item = _items.FirstOrDefault(i => i.Table == sender);
            if (item != null && OnTableStructureChanged != null)
                OnTableStructureChanged(this, new TableEventArgs(item));
        }

        /// <summary>True when the host table (or file) is already open.</summary>
        public bool IsBaseTableOpen(string tableName)
        {
            // Either the host table name or the table's own name counts as open.
            return _items.Any(i => string.Equals(i.BaseTable, tableName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(i.Table.Name, tableName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A file as named, else by its name in the search folders (see FileLocator).</summary>
        public static string FindFile(string filename)
        {
            if (File.Exists(filename))
                return filename;
            foreach (string directory in Instance._fileSearchPaths)
            {
                // Only the file name is kept, so "D:\old\holes.tab" is looked for as "holes.tab"
                // in each search folder.
                string path = Path.Combine(directory, Path.GetFileName(filename));
                if (File.Exists(path))
                    return path;
            }
            return FileLocator.FindFile(filename);
        }

        #region Opening
        public void OpenTableFromMapInfoInThread(string[] tables, bool autoCache)
        {
            // As a background thread it does not keep the process alive. The opened and
            // current-table events are raised on this thread, not the caller's.
            Thread thread = new Thread(() => OpenTableFromMapInfo(tables, autoCache));
            thread.IsBackground = true;
            thread.Start();
        }

        public void OpenTableFromMapInfo(string[] tables, bool autoCache)
        {
            OpenTableFromMapInfo(tables, autoCache, false);
        }

        /// <summary>
        /// Opens host tables (by the file behind each) or files given by path. With autoCache the
        /// table is read from its data cache beside the file, which is made first when missing or
        /// when overwrite is set.
        /// </summary>
        public void OpenTableFromMapInfo(string[] tables, bool autoCache, bool overwrite)
        {
            foreach (string table in tables)
            {
                string filename = table;
                string baseTable = null;
                // A name that is not an existing file is taken as a host table. The return stops
                // the remaining tables as well.
                if (!File.Exists(table))
                {
                    MIConnection mapInfo = GraphingForm.Instance != null ? GraphingForm.Instance.MapInfoConnection : null;
                    if (mapInfo == null)
                    {
                        Util.AlertUser(Resource.MapInfoMustBeRunning);
                        return;
                    }
                    filename = mapInfo.GetTablePath(table);
                    baseTable = table;
                }
                try
                {
                    if (autoCache && !IsCacheFile(filename))
                    {
                        // The cache sits beside the source, e.g. "holes.tab" gives "holes.gCache".
                        string cache = Path.ChangeExtension(filename, ".gCache");
                        // An existing cache is used as it stands unless overwrite is set.
                        if (overwrite || !File.Exists(cache))
                            SQLCEDataRetriever.CreateCache(ReadTable(filename), cache);
                        filename = cache;
                    }
                    DataManagerItem item = Open(filename);
                    if (item != null)
                        item.BaseTable = baseTable;
                }
                catch (Exception ex)
                {
                    // A failed table is reported and the loop goes on to the next one.
                    Util.AlertUser(string.Format(Resource.ErrorFileDoesNotExist_0, filename) + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>Opens a data file (MapInfo .TAB, delimited text or a data cache).</summary>
        public bool OpenFile(string filename, bool loadInThread)
        {
            filename = FindFile(filename);
            if (!File.Exists(filename))
            {
                Util.AlertUser(string.Format(Resource.ErrorFileDoesNotExist_0, filename));
                return false;
            }
            if (loadInThread)
            {
                // This returns true before the table is read. Failures are reported from the
                // thread.
                OpenTableFromMapInfoInThread(new[] { filename }, false);
                return true;
            }
            try
            {
                return Open(filename) != null;
            }
            catch (Exception ex)
            {
                Util.AlertUser(ex.Message);
                return false;
            }
        }

        private static bool IsCacheFile(string filename)
        {
            string ext = Path.GetExtension(filename).ToLowerInvariant();
            return ext == ".gcache" || ext == ".sdf";
        }

        /// <summary>Reads a table file into memory.</summary>
        public static DataTable ReadTable(string filename)
        {
            string ext = Path.GetExtension(filename).ToLowerInvariant();
            if (ext == ".tab")
            {
                DataTable table = MapInfoTable.ReadAll(filename, GraphingForm.Progress);
                if (table == null)
                    throw new IOException(string.Format(Resource.ErrorFileDoesNotExist_0, filename));
                return table;
            }
            return ReadText(filename);
        }

        /// <summary>Reads delimited text with a header row; a column whose values are all numbers is numeric.</summary>
        public static DataTable ReadText(string filename)
        {
            // Only a .txt whose first line holds a tab is tab-delimited; any other file uses
            // commas. An empty .txt throws here because it has no first line.
            char delimiter = Path.GetExtension(filename).ToLowerInvariant() == ".txt" && File.ReadLines(filename).First().Contains('\t') ? '\t' : ',';
            List<string[]> rows = new List<string[]>();
            string[] headers;
            using (CsvReader reader = new CsvReader(new StreamReader(filename), true, delimiter, '"', '"', '#', true))
            {
                headers = reader.GetFieldHeaders();
                while (reader.Read())
                {
                    // Each row is given exactly one value per header.
                    string[] values = new string[headers.Length];
                    for (int i = 0; i < headers.Length; i++)
                        values[i] = Convert.ToString(reader.GetValue(i));
                    rows.Add(values);
                }
            }
            DataTable table = new DataTable(Path.GetFileNameWithoutExtension(filename));
            for (int c = 0; c < headers.Length; c++)
            {
                double d;
                // A column is numeric only if every non-empty value parses in the invariant
                // culture and at least one value is non-empty. So "1,5" or an all-empty column
                // stays text.
                bool numeric = rows.All(r => string.IsNullOrEmpty(r[c]) || double.TryParse(r[c], NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    && rows.Any(r => !string.IsNullOrEmpty(r[c]));
                table.Columns.Add(headers[c], numeric ? typeof(double) : typeof(string));
            }
            foreach (string[] values in rows)
            {
                DataRow row = table.NewRow();
                for (int c = 0; c < headers.Length; c++)
                {
                    if (table.Columns[c].DataType == typeof(double))
                        row[c] = string.IsNullOrEmpty(values[c]) ? (object)DBNull.Value : double.Parse(values[c], NumberStyles.Float, CultureInfo.InvariantCulture);
                    else
                        row[c] = values[c];
                }
                table.Rows.Add(row);
            }
            return table;
        }

        private DataManagerItem Open(string filename)
        {
            ITableStore store;
            if (IsCacheFile(filename))
            {
                SQLCEDataRetriever retriever = new SQLCEDataRetriever(filename);
                SQLCEDatabaseCache cache = new SQLCEDatabaseCache(retriever, 1000, 2);
                store = new DatabaseCacheBackingStore(_database, cache, retriever.Columns);
            }
            else
            {
                store = new DataTableBackingStore(_database, ReadTable(filename));
            }
            return Add(store, filename);
        }

        /// <summary>Adds a table already in memory (as from a plug-in or a test) and announces it.</summary>
        public DataManagerItem OpenDataTable(DataTable table, string filename)
        {
            return Add(new DataTableBackingStore(_database, table), filename);
        }

        private DataManagerItem Add(ITableStore store, string filename)
        {
            // A table of the same name replaces the one open.
            if (IndexOf(store.Name) >= 0)
                CloseDataTable(store.Name);

            DataManagerItem item = new DataManagerItem(store, filename);
            // Bins and points are made before the item is listed, so handlers of the events below
            // find them in place.
            BinManager.Instance.AddBinCollection(item.ID);
            item.CreatePoints(GraphingForm.Instance);
            // The same lock as IndexOf and CloseDataTable keeps _items and the database's tables
            // in step while tables open from a background thread.
            lock (_items)
            {
                _items.Add(item);
                _database.Tables.Add(store);
            }
            if (_hooked)
                store.ColumnChanged += Table_ColumnChanged;
            item.Loaded = true;
            // Each open makes the new table current, so OnCurrentTableChanged fires before
            // OnTableOpened.
            CurrentTable = item;
            if (OnTableOpened != null)
                OnTableOpened(this, new TableEventArgs(item));
            return item;
        }
        #endregion

        public void CloseDataTable(string tableName)
        {
            DataManagerItem item = this[tableName];
            if (item == null)
                return;
            // Unhooked first, so a closed table raises no structure events.
            item.Table.ColumnChanged -= Table_ColumnChanged;
            lock (_items)
            {
                _items.Remove(item);
                _database.Tables.Remove(item.Table);
            }
            BinManager.Instance.RemoveBinCollection(item.ID);
            if (item.Points != null)
                item.Points.Dispose();
            item.Table.Close();
            // When the current table closes, the most recently added remaining table takes its
            // place, or null when none is left.
            if (_currentTable == item)
                CurrentTable = _items.Count > 0 ? _items[_items.Count - 1] : null;
            if (OnTableClosed != null)
                OnTableClosed(this, EventArgs.Empty);
        }

        public void DeleteColumn(string tableName, string columnName)
        {
            DataManagerItem item = this[tableName];
            // The event fires only when a column was really removed.
            if (item != null && item.Table.Columns.Remove(columnName) && OnTableStructureChanged != null)
                OnTableStructureChanged(this, new TableEventArgs(item));
        }

        public Points[] GetPointsArray()
        {
            return _items.Select(i => i.Points).ToArray();
        }

        public int[] GetPointsIDArray()
        {
            return _items.Select(i => i.ID).ToArray();
        }

        #region Selection
        /// <summary>Selects (or deselects) the points of a bin.</summary>
        public void SelectByBin(BinData bin, bool selected)
        {
            foreach (IPointData point in bin.Points.ToArray())
                point.Selected = selected;
        }

        /// <summary>Saves the selection as a true/false column (a filter).</summary>
        public void SaveSelectionAsFilter(DataManagerItem item, string column, IProgressCallback progress)
        {
            SaveSelection(item, column, typeof(bool), p => p.Selected, progress);
        }

        /// <summary>Writes the group value into the column for the selected points.</summary>
        public void SaveSelectionAsGroup(DataManagerItem item, string column, string group, IProgressCallback progress)
        {
            SaveSelection(item, column, typeof(string), p => p.Selected ? group : null, progress);
        }

        private void SaveSelection(DataManagerItem item, string column, Type type, Func<IPointData, object> value, IProgressCallback progress)
        {
            ITableStore table = item.Table;
            int index = table.Columns.IndexOf(column);
            if (index < 0)
            {
                table.Columns.Add(column, type);
                index = table.Columns.IndexOf(column);
            }
            if (progress != null)
                progress.Begin(0, item.Points.Count);
            table.BeginUpdate();
            try
            {
                int n = 0;
                foreach (IPointData point in item.Points)
                {
                    object v = value(point);
                    // For a group, unselected points keep their old value. A filter writes true or
                    // false to every point.
                    if (v != null || type == typeof(bool))
                        table[point.Key, index] = v;
                    // Progress steps about DEFAULT_UPDATE_COUNT times. E.g. if Count /
                    // DEFAULT_UPDATE_COUNT is 10, it steps at every 10th point. Max(1, …) avoids a
                    // modulo by zero when there are fewer points than that.
                    if (progress != null && ++n % Math.Max(1, item.Points.Count / Util.DEFAULT_UPDATE_COUNT) == 0)
                        progress.StepTo(n);
                }
            }
            finally
            {
                // EndUpdate runs even when a write throws, so the table never stays in update
                // mode.
                table.EndUpdate();
                if (progress != null)
                    progress.End();
            }
            // Raised even when the column already existed, because its values have changed.
            if (OnTableStructureChanged != null)
                OnTableStructureChanged(this, new TableEventArgs(item));
        }
        #endregion

        #region Workspace
        /// <summary>One open table in DataManager.xml.</summary>
        public class TableEntry
        {
            public string Name;
            public string Filename;
            public string BaseTable;
            public string MapX;
            public string MapY;
        }

        /// <summary>
        /// Writes the list of open tables. With data, each table is named by its copy in the
        /// workspace (backingStoreFiles, in the order of the tables); else by the file it came from.
        /// </summary>
        public bool SaveTo(string filename, bool includeData, string[] backingStoreFiles)
        {
            try
            {
                TableEntry[] entries = new TableEntry[_items.Count];
                for (int i = 0; i < _items.Count; i++)
                {
                    DataManagerItem item = _items[i];
                    entries[i] = new TableEntry
                    {
                        Name = item.Table.Name,
                        Filename = includeData ? Path.GetFileName(backingStoreFiles[i]) : item.Filename,
                        BaseTable = includeData ? null : item.BaseTable,
                        MapX = item.MapX,
                        MapY = item.MapY
                    };
                }
                using (StreamWriter writer = new StreamWriter(filename))
                    new XmlSerializer(typeof(TableEntry[])).Serialize(writer, entries);
                return true;
            }
            catch (Exception ex)
            {
                Util.AlertUser(ex.Message);
                return false;
            }
        }

        /// <summary>Opens the tables listed by SaveTo (files are looked for in FileSearchPaths too).</summary>
        public bool LoadFrom(string filename)
        {
            TableEntry[] entries;
            try
            {
                using (StreamReader reader = new StreamReader(filename))
                    entries = (TableEntry[])new XmlSerializer(typeof(TableEntry[])).Deserialize(reader);
            }
            catch (Exception ex)
            {
                Util.AlertUser(ex.Message);
                return false;
            }
            bool success = true;
            foreach (TableEntry entry in entries)
            {
                string file = FindFile(entry.Filename);
                // A missing file falls back to the host table when one was saved. Failure on this
                // path does not clear success.
                if (!File.Exists(file) && entry.BaseTable != null)
                {
                    OpenTableFromMapInfo(new[] { entry.BaseTable }, false);
                }
                else if (!OpenFile(file, false))
                {
                    success = false;
                    continue;
                }
                // When no table has the saved name, the last table added is used.
                DataManagerItem item = this[entry.Name] ?? (_items.Count > 0 ? _items[_items.Count - 1] : null);
                if (item != null)
                {
                    item.MapX = entry.MapX;
                    item.MapY = entry.MapY;
                    // A saved base table replaces what opening set; otherwise the value from
                    // opening stays.
                    if (entry.BaseTable != null)
                        item.BaseTable = entry.BaseTable;
                }
            }
            return success;
        }
        #endregion
    }
}
