/*
 * Declares a connection contract that extends IDbConnection. Implementers keep the standard open,
 * close and command members and add string-command execution (Do, Eval), table lifecycle
 * operations, table and window queries, metadata and INI access, and calls into named MBX
 * programs. Tables are mostly referred to by name, and some calls take a file path instead
 * (DeleteTable, GetTabMetadata, the file-metadata setters). Windows are passed around as int
 * identifiers. NewMapper produces such an int, and CloseWindow, WindowImage and ZoomEntireMapper
 * consume one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Galrono.IO.MapInfoProvider
{
	public interface IMapInfoConnection : IDbConnection
	{
		/// <summary>
		/// The params arrays let callers pass any number of tables, including none; the bool result
		/// reports the outcome.
		/// </summary>
		bool CloseTable(params string[] tables);

		bool CloseTableInteractive(params string[] tables);

		void CloseWindow(int winID);

		IEnumerable<string> Columns(String table);

		string ConfigDirectory { get; }

		string CurrentUserConfigDirectory { get; }

		/// <summary>
		/// IDbConnection lacks DataSource, ServerVersion and GetSchema, so they are redeclared here
		/// for callers holding only this interface.
		/// </summary>
		string DataSource { get; }

		bool DeleteTable(string tablePath);

		bool DeleteTableMetadata(String strTable, String strMetaDataKey, Boolean bHierarchical);

		bool Do(string command);

		bool DoMBXCommand(String strMbx, String command);

		string DrillholeProject();

		string Eval(string command);

		string FilenameToTableName(String strTablePath);
		string GetMBXQuery(String strMbx, String variableName);
		string GetMBXVariable(String strMbx, String variableName);

		DataTable GetSchema();

		DataTable GetSchema(string collectionName);

		DataTable GetSchema(string collectionName, string[] restrictionValues);

		string[] GetTableFileParts(String tablePath);

		string[] GetTableFileParts(String tablePath, Boolean includeAssociated);

		string GetTableMetadata(String strTable, String strMetaDataKey, String strDefaultValue);
		Hashtable GetTabMetadata(String strTablePath);

		bool IsMBXRunning(String strMbx);

		bool IsTableOpen(string table);

		IEnumerable<string> Layers();
		int MapperContainingTables(params string[] layers);

		/// <summary>
		/// The three overloads add an optional position and then an optional size ahead of the
		/// layer list. Each returns an int of the same kind that CloseWindow and ZoomEntireMapper
		/// accept.
		/// </summary>
		int NewMapper(params string[] layers);

		int NewMapper(double xLoc, double yLoc, params string[] layers);

		int NewMapper(double xLoc, double yLoc, double width, double height, params string[] layers);

		String OpenTable(String tablePath);

		string OpenTable(String tablePath, String tableAlias);

		String OpenTable(String tablePath, String tableAlias, Boolean hide);

		bool OpenTables(params string[] tablePaths);

		bool PackTable(string tableName);

		string ProgramDirectory { get; }
		string ReadIniValue(String section, String key, String path);

		bool ReplaceFileMetadata(String tabPath, String strMetaDataKey, Object objValue);

		bool SaveTable(String table);

		string ServerVersion { get; }

		bool SetFileMetadata(String tabPath, String strMetaDataKey, Object objValue);

		/// <summary>
		/// Takes a whole Hashtable of values under one base key. The flag decides whether entries
		/// already present are removed first.
		/// </summary>
		bool SetTableMetadata(String strTable, Hashtable metadataStore, String strBaseKey, Boolean bRemoveExisting);

		bool SetTableMetadata(String strTable, String strMetaDataKey, Object objValue);

		String Shell { get; }

		void ShowProgress(bool show);

		string TableCoordSys(String table);

		string TableCoordSysName(String table);

		string TablePath(string table);

		int TableRowCount(String table);

		IEnumerable<string> Tables();

		string TempDirectory { get; }

		string Version { get; }
		/// <summary>
		/// Takes a window identifier together with a scaling factor for the rendered image.
		/// </summary>
		Image WindowImage(int nWinID, double dpiScaling);
		void WriteIniValue(String section, String key, String value, String path);

		bool ZoomEntireMapper(int mapperID);
	}
}
