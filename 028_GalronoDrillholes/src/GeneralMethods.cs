/*
 * Adds or removes the row in the xs_projects table that links a MapInfo table's path and type to
 * the current drillhole project, working only through the MIConnection calls. It returns false
 * without touching the table when the drillhole module is not running or no project is open.
 */
using System;

namespace Galrono.Drillholes {	
	public class GeneralMethods {

		/// <summary>
		/// Updates the project table.
		/// </summary>
		/// <param name="strTable">The table.</param>
		/// <param name="nType">1=Planar, 2=Strucutral.</param>
		/// <param name="addToProject">if set to <c>true</c> add to the project; otherwise remove from project.</param>
		/// <param name="_mapInfo">The map info connection.</param>
		public static bool UpdateTableToProject(string strTable, int nType, bool addToProject, MIConnection _mapInfo) {
			bool success = false;
			string tablePath = _mapInfo.GetTablePath(strTable);
			string query;
			string tempTable = "_DupFile";

			// Both guards return before any query runs, so xs_projects is left unchanged in these
			// cases.
			if (!_mapInfo.GetDrillholeModuleRunning()) { return false; }
			string projectName = _mapInfo.GetDrillholeProject();
			if (projectName == "") { return false; }

			// Each embedded double quote is doubled so the values can sit inside the double-quoted
			// literals of the query and insert text.
			string safeProjectName = EscapeString(projectName);
			string safeTablePath = EscapeString(tablePath);

			if (addToProject) {
				query = string.Format("SELECT * FROM xs_projects where Project_Name = \"{0}\" AND Table_Name = \"{1}\" AND Table_Type = {2}", safeProjectName, safeTablePath, nType);
				_mapInfo.CreateTableQuery(query, tempTable);
				// When a matching row already exists, nothing is inserted and success is still
				// true, so repeated adds keep a single row.
				if (_mapInfo.GetTableRowCount(tempTable) == 0) 
				{
					success = _mapInfo.InsertTableFieldValue("xs_projects", "Project_Name, Table_Name, Table_Type", string.Format("\"{0}\", \"{1}\", {2}", safeProjectName, safeTablePath, nType));
					_mapInfo.SaveTable("xs_projects");
				} 
				else 
				{
					success = true;
				}
				// The temporary query table is closed whichever branch ran.
				_mapInfo.CloseTable(tempTable);
			} else {
				query = string.Format("Project_Name = \"{0}\" AND Table_Name = \"{1}\" AND Table_Type = {2}", safeProjectName, safeTablePath, nType);
				success = _mapInfo.DeleteTableRowsWhere("xs_projects", query);
				_mapInfo.SaveTable("xs_projects");
			}

			return success;
		}

		/// <summary>
		/// A null value comes back as null, and a"b becomes a""b.
		/// </summary>
		private static string EscapeString(string value) {
			if (value == null) { return value; }
			return value.Replace("\"", "\"\"");
		}
	}
}
