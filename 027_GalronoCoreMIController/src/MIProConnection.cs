using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Galrono.Core.Enum;

namespace Galrono.Core.MIController
{
    using WindowType = Galrono.Core.Enum.WindowType;

    /// <summary>
    /// A connection to MapInfo Professional for the object model (MITable, MIWindow, MIObject...)
    /// and the tools: MIConnCore does the wire work, the rest is 026 MIConnection's call surface
    /// in this library's types. Host variables that the objects Dim are kept in a cache and
    /// UnDim'd on Dispose.
    /// </summary>
    public class MIProConnection : IDisposable
    {
        private readonly MIConnCore _core = new MIConnCore();
        private readonly Dictionary<string, object> _cache = new Dictionary<string, object>();
        private string _mainMbx;
        private string _programDir = string.Empty;
        private string _configDir = string.Empty;
        private string _tempDir = string.Empty;

        /// <summary>
        /// With initConnection the host is found (MIConnCore.InitMapInfoConnection, which throws
        /// GalronoFatalErrorException when that fails) and the shell's directories are read from
        /// the first of discover, engage3d, engage and utilities that reports them.
        /// </summary>
        public MIProConnection(bool initConnection)
        {
            // Without initConnection, nothing is asked of the host. The directories stay empty and
            // _mainMbx stays null, and Version, GetProject and GetDiscoverPickListDirectory then
            // pass that null on.
            if (initConnection)
            {
                _core.InitMapInfoConnection(true);
                // This order decides which shell wins when more than one reports its directories.
                string[] shells = { "discover.mbx", "engage3d.mbx", "engage.mbx", "utilities.mbx" };
                foreach (string mbx in shells)
                {
                    _mainMbx = mbx;
                    _programDir = _core.GetMBXVariable(mbx, "DiscoDir");
                    _configDir = _core.GetMBXVariable(mbx, "CfgDir");
                    _tempDir = _core.GetMBXVariable(mbx, "TmpDir");
                    // Only the program and config directories decide; TmpDir may be empty. When no
                    // shell reports both, the values read from the last one, utilities.mbx, are
                    // kept.
                    if (_programDir != "" && _configDir != "")
                        break;
                }
            }
        }

        #region Commands

        public string EvalRaw(string strCommand)
        {
            return _core.Eval(strCommand);
        }

        public bool DoRaw(string strCommand)
        {
            return _core.Do(strCommand);
        }

        public bool Select(string strSelectQuery)
        {
            return DoRaw(strSelectQuery);
        }

        public string DoMbxQuery(string strMbx, string strQuery)
        {
            return _core.DoMBXQuery(strMbx, strQuery);
        }

        public bool DoMbxCommand(string strMbx, string strCommand)
        {
            return _core.DoMBXCommand(strMbx, strCommand);
        }

        public string GetMbxVariable(string strMbx, string strVariableName)
        {
            return _core.GetMBXVariable(strMbx, strVariableName);
        }

        internal bool IsMBXRunning(string strMbx)
        {
            return _core.IsMBXRunning(strMbx);
        }

        public bool SetProgressBars(bool on)
        {
            return DoRaw(on ? "Set ProgressBars On" : "Set ProgressBars Off");
        }

        public void SetMapInfoFront()
        {
            // The host's main window (SYS_INFO_MAPINFOWND); an unreadable reply gives no window.
            int handle;
            IntPtr mainWindow = int.TryParse(EvalRaw("SystemInfo(9)"), out handle) ? new IntPtr(handle) : IntPtr.Zero;
            NativeWIN32.SetForegroundWindow(mainWindow);
            NativeWIN32.SetFocus(mainWindow);
        }

        #endregion Commands

        #region Session

        public int MapInfoVersion
        {
            // Convert throws on an empty or non-numeric reply, unlike TableCount and
            // SelectionCount, which read an empty reply as 0.
            get { return Convert.ToInt32(EvalRaw("SystemInfo(3)"), CultureInfo.InvariantCulture); }
        }

        /// <summary>The session CoordSys (SessionInfo 1); the setter sends "Set CoordSys ...".</summary>
        public MICoordSys CoordSys
        {
            get { return new MICoordSys(EvalRaw("SessionInfo(1)"), string.Empty); }
            // The setter relies on MICoordSys.ToString starting with the CoordSys clause.
            set { DoRaw("Set " + value.ToString()); }
        }

        public DistanceUnit DistanceUnits
        {
            get { return GalronoUtilities.StringToDistanceUnit(EvalRaw("SessionInfo(2)")); }
            set { DoRaw(string.Format(CultureInfo.InvariantCulture, "Set Distance Units \"{0}\"", GalronoUtilities.DistanceUnitToString(value))); }
        }

        public PaperUnit PaperUnits
        {
            get
            {
                string name = EvalRaw("SessionInfo(4)");
                foreach (PaperUnit unit in System.Enum.GetValues(typeof(PaperUnit)))
                {
                    if (string.Compare(GalronoUtilities.PaperUnitToString(unit), name, StringComparison.OrdinalIgnoreCase) == 0)
                        return unit;
                }
                // A unit name from the host that matches no PaperUnit falls back to inches.
                return PaperUnit.PAPER_UNIT_INCH;
            }
            set { DoRaw(string.Format(CultureInfo.InvariantCulture, "Set Paper Units \"{0}\"", GalronoUtilities.PaperUnitToString(value))); }
        }

        public string Version
        {
            // The query goes to the shell chosen in the constructor.
            get { return DoMbxQuery(_mainMbx, "GetVersion;"); }
        }

        public string TempDirectory
        {
            get { return _tempDir; }
        }

        public string DiscoverConfigDirectory
        {
            get { return _configDir; }
        }

        public string LasTemplateDirectory()
        {
            // With no config directory, this is the bare relative folder name.
            return Path.Combine(_configDir, "LAS Templates");
        }

        public string GetDiscoverPickListDirectory()
        {
            return GetMbxVariable(_mainMbx, "PickListDir");
        }

        /// <summary>The shell's help file; an unknown shell gets Discover's.</summary>
        public string HelpPath
        {
            get
            {
                // The shell names are compared exactly as the constructor lists them. A '/' is
                // appended whatever separator _programDir uses.
                if (_mainMbx == "engage3d.mbx")
                    return _programDir + @"/Engage3D.chm";
                if (_mainMbx == "engage.mbx")
                    return _programDir + @"/Engage.chm";
                if (_mainMbx == "utilities.mbx")
                    return _programDir + @"/CrimeProfiler.chm";
                return _programDir + @"/Discover.chm";
            }
        }

        /// <summary>The current project's name, as the shell answers "GetProject;".</summary>
        public string GetProject()
        {
            return DoMbxQuery(_mainMbx, "GetProject;");
        }

        #endregion Session

        #region Tables

        public int TableCount
        {
            get
            {
                string strRetVal = EvalRaw("NumTables()");
                // An empty reply counts as no tables.
                return strRetVal.Length == 0 ? 0 : Convert.ToInt32(strRetVal, CultureInfo.InvariantCulture);
            }
        }

        public MITable[] Tables
        {
            get
            {
                // The count is read once. Tables are indexed from 1, and each MITable is built
                // from its name.
                MITable[] tables = new MITable[TableCount];
                for (int i = 0; i < tables.Length; i++)
                    tables[i] = new MITable(this, EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, 1)", i + 1)));
                return tables;
            }
        }

        /// <summary>
        /// The open tables of the kinds asked for: base and linked tables by mappable (vector) or
        /// not (table), images by grid or raster, queries only with includeQuery.
        /// </summary>
        public MITable[] GetTableArray(bool includeTable, bool includeVector, bool includeRaster, bool includeGrid, bool includeQuery)
        {
            List<MITable> tables = new List<MITable>();
            foreach (MITable table in Tables)
            {
                bool include;
                switch (table.TableType)
                {
                    case TableType.Image:
                        include = table.IsGridTable ? includeGrid : includeRaster;
                        break;
                    case TableType.Result:
                    case TableType.View:
                        // Query results are kept only when queries are asked for and their
                        // mappable kind is asked for too.
                        include = includeQuery && (table.IsMappable ? includeVector : includeTable);
                        break;
                    case TableType.Base:
                    case TableType.Linked:
                        include = table.IsMappable ? includeVector : includeTable;
                        break;
                    default:
                        // Other table types are never returned.
                        include = false;
                        break;
                }
                if (include)
                    tables.Add(table);
            }
            return tables.ToArray();
        }

        /// <summary>
        /// Opens a .TAB and returns its table name; when the open fails, the name of an open table
        /// with that file, or "".
        /// </summary>
        public string OpenTable(string strTablePath)
        {
            // After a successful open, TableInfo(0, 1) names the table just opened.
            if (DoRaw(string.Format(CultureInfo.InvariantCulture, "Open Table \"{0}\"", strTablePath)))
                return EvalRaw("TableInfo(0, 1)");
            foreach (MITable table in Tables)
            {
                // The path is compared as text, ignoring only case, so another spelling of the
                // same file does not match.
                if (string.Compare(table.TabFilePathName, strTablePath, StringComparison.OrdinalIgnoreCase) == 0)
                    return table.Name;
            }
            return "";
        }

        public bool CloseTable(string strTable)
        {
            return DoRaw("Close Table " + strTable);
        }

        public int GetTableRowCount(string strTable)
        {
            // The selection's row count comes from SelectionInfo rather than TableInfo.
            if (strTable == MITable.MISelectionTableName)
                return SelectionCount;
            int rowCount;
            // A reply that is no number gives 0.
            return int.TryParse(EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, 8)", strTable)), out rowCount) ? rowCount : 0;
        }

        /// <summary>
        /// Column types are written as the host names them; Char and Decimal take their width from
        /// columnTypeParams. Returns the new table, or null when the host refuses it.
        /// </summary>
        public MITable CreateTable(string strNewTableName, string strNewTablePath, string[] strColumnNames, ColumnType[] columnTypes, string[] columnTypeParams)
        {
            // Progress bars stay off while the table is created. They are switched on afterwards,
            // whatever state they had before.
            DoRaw("Set ProgressBars Off");
            string strCmd = string.Format(CultureInfo.InvariantCulture, "Create Table {0} (", strNewTableName);
            for (int i = 0; i < strColumnNames.Length; i++)
            {
                strCmd += strColumnNames[i] + " ";
                // columnTypes and columnTypeParams must be at least as long as strColumnNames.
                // Example: names {"A", "B"}, types {Char, Float} and params {"20", null} give
                // Create Table T (A Char(20),B Float) File "path".
                switch (columnTypes[i])
                {
                    case ColumnType.Char:
                        strCmd += string.Format(CultureInfo.InvariantCulture, "Char({0})", columnTypeParams[i]);
                        break;
                    case ColumnType.Decimal:
                        strCmd += string.Format(CultureInfo.InvariantCulture, "Decimal({0})", columnTypeParams[i]);
                        break;
                    case ColumnType.Date:
                    case ColumnType.Float:
                    case ColumnType.Integer:
                    case ColumnType.Logical:
                    case ColumnType.SmallInt:
                    case ColumnType.Time:
                    case ColumnType.DateTime:
                        // The enum member names are sent as the MapBasic type keywords.
                        strCmd += columnTypes[i].ToString();
                        break;
                }
                if (i + 1 < strColumnNames.Length)
                    strCmd += ",";
            }
            strCmd += string.Format(CultureInfo.InvariantCulture, ") File \"{0}\"", strNewTablePath);

            bool bOk = DoRaw(strCmd);
            DoRaw("Set ProgressBars On");
            return bOk ? new MITable(this, strNewTableName) : null;
        }

        /// <summary>Runs the select into the named query table; null when the host refuses it.</summary>
        public MITable CreateTableQuery(string strSelectQuery, string strQueryName)
        {
            // NoSelect keeps the result from becoming the current selection.
            string strCmd = string.Format(CultureInfo.InvariantCulture, "{0} into {1} NoSelect", strSelectQuery, strQueryName);
            return DoRaw(strCmd) ? new MITable(this, strQueryName) : null;
        }

        public bool SetCoordSysTable(MITable table)
        {
            return DoRaw("Set CoordSys Table " + table.Name);
        }

        public int SelectionCount
        {
            get
            {
                string queryResult = EvalRaw("SelectionInfo(3)");
                return queryResult.Length == 0 ? 0 : Convert.ToInt32(queryResult, CultureInfo.InvariantCulture);
            }
        }

        public MITable SelectionBaseTable
        {
            get { return new MITable(this, EvalRaw("SelectionInfo(1)")); }
        }

        #endregion Tables

        #region Windows

        public MIWindow[] Windows
        {
            get
            {
                // Convert throws on an empty reply. Windows are indexed from 1.
                MIWindow[] windows = new MIWindow[Convert.ToInt32(EvalRaw("NumWindows()"), CultureInfo.InvariantCulture)];
                for (int i = 0; i < windows.Length; i++)
                    windows[i] = new MIWindow(this, Convert.ToInt32(EvalRaw(string.Format(CultureInfo.InvariantCulture, "WindowID({0})", i + 1)), CultureInfo.InvariantCulture));
                return windows;
            }
        }

        /// <summary>The topmost document window, or null when there is none.</summary>
        public MIWindow FrontWindow
        {
            get { return WindowFromId(EvalRaw("FrontWindow()")); }
        }

        /// <summary>The most recently opened window (WindowID(0)), or null.</summary>
        public MIWindow LastOpenedWindow
        {
            get { return WindowFromId(EvalRaw("WindowID(0)")); }
        }

        private MIWindow WindowFromId(string id)
        {
            int winID;
            // A non-numeric reply, or ID 0 for no window, gives null.
            return int.TryParse(id, out winID) && winID > 0 ? new MIWindow(this, winID) : null;
        }

        public bool NewMapper(MITable[] tables)
        {
            string[] names = new string[tables.Length];
            for (int i = 0; i < tables.Length; i++)
                names[i] = tables[i].Name;
            return DoRaw("Map From " + string.Join(",", names));
        }

        public bool NewBrowser(MITable table)
        {
            return DoRaw("Browse * From " + table.Name);
        }

        /// <summary>The ID of the first browser showing the table, or 0.</summary>
        public int GetTableBrowserID(string strTable)
        {
            foreach (MIWindow window in Windows)
            {
                // Table names are compared case-sensitively, and the first match wins.
                if (window.WindowType == WindowType.Browser && window.WindowTableName == strTable)
                    return window.WindowId;
            }
            return 0;
        }

        public string[] GetMapperNameArray()
        {
            List<string> names = new List<string>();
            foreach (MIWindow window in Windows)
            {
                if (window.WindowType == WindowType.Mapper)
                    names.Add(window.Name);
            }
            return names.ToArray();
        }

        /// <summary>The first mapper with this window name, or null.</summary>
        public MIMapper GetMapperByName(string name)
        {
            foreach (MIWindow window in Windows)
            {
                if (window.WindowType == WindowType.Mapper && window.Name == name)
                    return new MIMapper(this, window.WindowId);
            }
            return null;
        }

        #endregion Windows

        #region Drillhole project (xsects.mbx)

        public string GetDrillholeProject()
        {
            return GetMbxVariable("xsects.mbx", "g_strCurrentProjectName");
        }

        public string GetDrillholeProjectPath()
        {
            return GetMbxVariable("xsects.mbx", "DrillPath");
        }

        /// <summary>The project's downhole tables, asked of xsects.mbx by 1-based index.</summary>
        public string[] GetDrillholeDownholeTableArray()
        {
            // Convert throws on an empty or non-numeric count. Each query text is only the 1-based
            // index.
            string[] tables = new string[Convert.ToInt32(GetMbxVariable("xsects.mbx", "NumDHTabs"), CultureInfo.InvariantCulture)];
            for (int i = 0; i < tables.Length; ++i)
                tables[i] = DoMbxQuery("xsects.mbx", (i + 1).ToString(CultureInfo.InvariantCulture));
            return tables;
        }

        public bool SetDrillholeProject(string projectName)
        {
            return DoMbxCommand("xsects.mbx", "OpenProject;" + projectName);
        }

        #endregion Drillhole project (xsects.mbx)

        #region Host variable cache

        /// <summary>Records a host variable (Dim'd by an MIObject or MIAlias) and its owner.</summary>
        public void AddToCache(string name, object owner)
        {
            // The indexer overwrites, so caching the same name twice keeps one entry and leads to
            // one UnDim.
            _cache[name] = owner;
        }

        public void RemoveFromCache(string name)
        {
            _cache.Remove(name);
        }

        /// <summary>UnDims the cached host variables and drops the host objects.</summary>
        public void Dispose()
        {
            // The UnDims go through the connection, so they must run before it is released.
            foreach (string name in _cache.Keys)
                DoRaw("UnDim " + name);
            _cache.Clear();
            _core.ReleaseMapInfoConnection();
        }

        #endregion Host variable cache
    }
}
