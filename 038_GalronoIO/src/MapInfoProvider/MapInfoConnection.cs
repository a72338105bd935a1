namespace Galrono.IO.MapInfoProvider {

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Linq;

	/// <summary>
	/// The provider's connection: commands run in the host through Galrono.MIConnection, which is
	/// taken on first use. Open and Close only change State; the host link is the shared one.
	/// </summary>
	public class MapInfoConnection : DbConnection, IMapInfoConnection {

		/// <summary>
		/// Numbers built into host commands use this culture, so 1.5 is sent as "1.5" in any
		/// locale.
		/// </summary>
		public static CultureInfo US_CULTURE = ConnectionEnums.US_CULTURE;

		/// <summary>The parts of a native table; other files of the same base name are associated.</summary>
		private static readonly string[] TABLE_PARTS = { ".tab", ".dat", ".map", ".id", ".ind" };

		private string _connectionString = string.Empty;
		private ConnectionState _state = ConnectionState.Closed;
		private MIConnection _mapInfo;

		public MapInfoConnection() { }

		public MapInfoConnection(string connectionString) {
			_connectionString = connectionString;
		}

		protected virtual MIConnection MapInfo {
			// The shared host link is taken on first use. Overriding this property redirects every
			// host call made by this class.
			get { return _mapInfo ?? (_mapInfo = MIConnection.Instance); }
		}

		#region DbConnection

		public override string ConnectionString {
			get { return _connectionString; }
			// A null value is stored as empty, so ConnectionString is never null.
			set { _connectionString = value ?? string.Empty; }
		}

		/// <summary>The connection string names the database, e.g. "DRILLHOLE".</summary>
		public override string Database {
			get { return _connectionString; }
		}

		public override string DataSource {
			get { return "MapInfo"; }
		}

		public override string ServerVersion {
			get { return MapInfo.GetMapInfoVersion().ToString(US_CULTURE); }
		}

		public override ConnectionState State {
			get { return _state; }
		}

		public override void ChangeDatabase(string databaseName) {
			_connectionString = databaseName;
		}

		/// <summary>
		/// The host is not contacted here, so a missing host only shows at the first command.
		/// </summary>
		public override void Open() {
			_state = ConnectionState.Open;
		}

		public override void Close() {
			_state = ConnectionState.Closed;
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) {
			throw new NotSupportedException();
		}

		protected override DbCommand CreateDbCommand() {
			return new MapInfoCommand("", this);
		}

		#endregion

		#region Commands

		public virtual bool Do(string command) {
			return MapInfo.DoRaw(command);
		}

		public virtual string Eval(string command) {
			return MapInfo.EvalRaw(command);
		}

		public bool DoMBXCommand(string strMbx, string command) {
			return MapInfo.DoMBXCommand(strMbx, command);
		}

		public string GetMBXQuery(string strMbx, string variableName) {
			return MapInfo.DoMBXQuery(strMbx, variableName);
		}

		public string GetMBXVariable(string strMbx, string variableName) {
			return MapInfo.GetMBXVariable(strMbx, variableName);
		}

		public bool IsMBXRunning(string strMbx) {
			return MapInfo.IsMBXRunning(strMbx);
		}

		public void ShowProgress(bool show) {
			Do(show ? "Set ProgressBars On" : "Set ProgressBars Off");
		}

		#endregion

		#region Host settings

		public string ConfigDirectory {
			get { return MapInfo.GetConfigDirectory(); }
		}

		public string CurrentUserConfigDirectory {
			get { return MapInfo.GetCurrentUserConfigDirectory(); }
		}

		public string ProgramDirectory {
			get { return MapInfo.GetProgramDirectory(); }
		}

		public string TempDirectory {
			get { return MapInfo.GetTempDirectory(); }
		}

		public string Shell {
			get { return MapInfo.ShellName(); }
		}

		public string Version {
			get { return MapInfo.GetVersion(); }
		}

		public string DrillholeProject() {
			return MapInfo.GetDrillholeProject();
		}

		public string ReadIniValue(string section, string key, string path) {
			return new IniFile(path).ReadValue(section, key);
		}

		public void WriteIniValue(string section, string key, string value, string path) {
			new IniFile(path).WriteValue(section, key, value);
		}

		#endregion

		#region Tables

		public IEnumerable<string> Tables() {
			return MapInfo.GetTableArray();
		}

		public IEnumerable<string> Columns(string table) {
			return MapInfo.GetTableFieldArray(table, false);
		}

		public bool IsTableOpen(string table) {
			return MapInfo.GetTableOpen(table);
		}

		public string OpenTable(string tablePath) {
			return MapInfo.OpenTable(tablePath);
		}

		public string OpenTable(string tablePath, string tableAlias) {
			return MapInfo.OpenTableAs(tablePath, tableAlias);
		}

		public string OpenTable(string tablePath, string tableAlias, bool hide) {
			return MapInfo.OpenTableAs(tablePath, tableAlias, hide);
		}

		/// <summary>
		/// Every path is tried even after a failure. A path counts as opened when the host returns
		/// a non-empty alias. No paths gives true.
		/// </summary>
		public bool OpenTables(params string[] tablePaths) {
			bool result = true;
			foreach (string tablePath in tablePaths) {
				result &= OpenTable(tablePath).Length > 0;
			}
			return result;
		}

		public bool CloseTable(params string[] tables) {
			bool result = true;
			foreach (string table in tables) {
				// The name goes into the command exactly as given. Every table is tried, and the
				// result is true only if all of them closed.
				result &= Do(string.Format("Close Table {0}", table));
			}
			return result;
		}

		public bool CloseTableInteractive(params string[] tables) {
			bool result = true;
			foreach (string table in tables) {
				result &= MapInfo.CloseTable(table, true);
			}
			return result;
		}

		public bool DeleteTable(string tablePath) {
			return MapInfo.DeleteTable(tablePath);
		}

		public bool PackTable(string tableName) {
			return MapInfo.PackTable(tableName);
		}

		public bool SaveTable(string table) {
			return MapInfo.SaveTable(table);
		}

		public string FilenameToTableName(string strTablePath) {
			return MapInfo.TableNameFromFilename(strTablePath);
		}

		public string TablePath(string table) {
			return MapInfo.GetTablePath(table);
		}

		public int TableRowCount(string table) {
			return MapInfo.GetTableRowCount(table);
		}

		public string TableCoordSys(string table) {
			string niceName;
			// Only the CoordSys clause is returned. The readable name is dropped, and
			// TableCoordSysName returns it instead.
			return MapInfo.GetTableCoordSys(table, out niceName);
		}

		public string TableCoordSysName(string table) {
			string niceName;
			MapInfo.GetTableCoordSys(table, out niceName);
			return niceName;
		}

		public string[] GetTableFileParts(string tablePath) {
			return GetTableFileParts(tablePath, false);
		}

		/// <summary>
		/// The existing files of the table (.tab, .dat, .map, .id, .ind); with includeAssociated,
		/// every other file of the same base name as well (e.g. .wor, .tda).
		/// </summary>
		public string[] GetTableFileParts(string tablePath, bool includeAssociated) {
			// GetFullPath runs first so that a bare file name resolves against the current
			// directory instead of giving an empty directory.
			string directory = Path.GetDirectoryName(Path.GetFullPath(tablePath));
			string baseName = Path.GetFileNameWithoutExtension(tablePath);
			if (!Directory.Exists(directory)) {
				return new string[0];
			}
			// The pattern "base.*" also matches names such as "base.old.tab". The base-name check,
			// which ignores case, removes those. Extensions are lowered so that ".TAB" still
			// counts.
			return Directory.GetFiles(directory, baseName + ".*")
				.Where(f => string.Compare(Path.GetFileNameWithoutExtension(f), baseName, true) == 0
					&& (includeAssociated || Array.IndexOf(TABLE_PARTS, Path.GetExtension(f).ToLowerInvariant()) >= 0))
				.ToArray();
		}

		#endregion

		#region Metadata

		public string GetTableMetadata(string strTable, string strMetaDataKey, string strDefaultValue) {
			return MapInfo.GetTableMetadata(strTable, strMetaDataKey, strDefaultValue);
		}

		public Hashtable GetTabMetadata(string strTablePath) {
			return MapInfo.GetTableFileMetadata(strTablePath);
		}

		public bool SetTableMetadata(string strTable, Hashtable metadataStore, string strBaseKey, bool bRemoveExisting) {
			return MapInfo.SetTableMetadata(strTable, metadataStore, strBaseKey, bRemoveExisting);
		}

		public bool SetTableMetadata(string strTable, string strMetaDataKey, object objValue) {
			return MapInfo.SetTableMetadata(strTable, strMetaDataKey, objValue);
		}

		public bool DeleteTableMetadata(string strTable, string strMetaDataKey, bool bHierarchical) {
			return MapInfo.DeleteTableMetadata(strTable, strMetaDataKey, bHierarchical);
		}

		public bool SetFileMetadata(string tabPath, string strMetaDataKey, object objValue) {
			return MapInfo.SetTableFileMetadata(tabPath, new Hashtable { { strMetaDataKey, objValue } }, false);
		}

		public bool ReplaceFileMetadata(string tabPath, string strMetaDataKey, object objValue) {
			return MapInfo.SetTableFileMetadata(tabPath, new Hashtable { { strMetaDataKey, objValue } }, true);
		}

		#endregion

		#region Windows

		/// <summary>The layers of every open map window.</summary>
		public IEnumerable<string> Layers() {
			// This runs lazily: the host is queried only when enumeration starts. A layer shown in
			// several maps is yielded once per map.
			string[] names;
			int[] ids;
			MapInfo.GetMapperArray(out names, out ids);
			foreach (int id in ids) {
				foreach (string layer in MapInfo.GetMapperLayerArray(id)) {
					yield return layer;
				}
			}
		}

		/// <summary>The first map window showing every one of the layers, else 0.</summary>
		public int MapperContainingTables(params string[] layers) {
			string[] names;
			int[] ids;
			MapInfo.GetMapperArray(out names, out ids);
			foreach (int id in ids) {
				string[] mapperLayers = MapInfo.GetMapperLayerArray(id);
				// Names are compared without case. An empty layer list matches the first map.
				if (layers.All(l => mapperLayers.Any(m => string.Compare(m, l, true) == 0))) {
					return id;
				}
			}
			return 0;
		}

		public int NewMapper(params string[] layers) {
			return NewMapper(string.Empty, layers);
		}

		public int NewMapper(double xLoc, double yLoc, params string[] layers) {
			// The leading space is needed because placement is appended directly after the layer
			// list. For example, 1.5 and 2 give "Map From A, B Position (1.5, 2)".
			return NewMapper(string.Format(US_CULTURE, " Position ({0}, {1})", xLoc, yLoc), layers);
		}

		public int NewMapper(double xLoc, double yLoc, double width, double height, params string[] layers) {
			return NewMapper(string.Format(US_CULTURE, " Position ({0}, {1}) Width {2} Height {3}", xLoc, yLoc, width, height), layers);
		}

		/// <summary>Opens a map of the layers and returns its window ID, or 0 when none opened.</summary>
		private int NewMapper(string placement, string[] layers) {
			// An empty list returns 0 without any host call.
			if (layers.Length == 0 || !Do(string.Format("Map From {0}{1}", string.Join(", ", layers), placement))) {
				return 0;
			}
			int winID;
			// The new map becomes the front window. A reply that is not a number gives 0.
			return int.TryParse(Eval("FrontWindow()"), out winID) ? winID : 0;
		}

		public bool ZoomEntireMapper(int mapperID) {
			return Do(string.Format("Set Map Window {0} Zoom Entire", mapperID));
		}

		public void CloseWindow(int winID) {
			MapInfo.CloseWindow(winID);
		}

		public Image WindowImage(int nWinID, double dpiScaling) {
			return MapInfo.GetMapperImage(nWinID, dpiScaling);
		}

		#endregion
	}
}
