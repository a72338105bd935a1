/*
 * Manages drillhole project definitions kept in two tables reached through the mapping connection.
 * The projects table holds one row per member table (Project_Name, Table_Name, Table_Type), and
 * the sections table gives a project's folder in the row whose Section is empty. Saving deletes
 * the project's rows in both tables, re-inserts one projects row per table, writes per-table field
 * metadata, and then packs and reopens the table. Preview PNGs are read from and written to the
 * project folder. The last-used project is stored in xsects.ini as its position in the sorted name
 * list plus 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galrono.IO;
using Galrono.IO.MapInfoProvider;
using Galrono.IO.Drillholes;
using System.Drawing;
using System.IO;
using System.Data.Common;
using System.Data.Odbc;
using System.Drawing.Imaging;
using Galrono.Core.Geometry;



namespace Galrono.IO.Drillholes {
	public class MapInfoDrillholeProjectManager : DrillholeProjectManager {
		/// <summary>
		/// Set with an `as` cast in the constructor, so it is null when the data store's connection
		/// is of another type; every query and table call below goes through it.
		/// </summary>
		MapInfoConnection _connection;
		/// <summary>
		/// Holds the 1-based column position from the most recent assay table whose HoleID field
		/// resolved; 0 until one does. Later assay tables use it as a fallback, across SaveProject
		/// calls on this instance.
		/// </summary>
		private int _lastGoodAssayHoleIDIndex;
		/// <summary>
		/// Holds the 1-based From column position, kept in the same way as
		/// _lastGoodAssayHoleIDIndex.
		/// </summary>
		private int _lastGoodAssayFromIndex;
		/// <summary>
		/// Holds the 1-based To column position, kept in the same way as _lastGoodAssayHoleIDIndex.
		/// </summary>
		private int _lastGoodAssayToIndex;

		public override string LastUsedProject {
			get {
				return base.LastUsedProject;
			}
			// The base value is always updated, but the ini file is written only when the name is
			// in the freshly queried project list.
			set {
				base.LastUsedProject = value;
				SetLastUsedProject(value);
			}
		}

		/// <summary>
		/// The connection must be assigned first, because both calls that follow query through it.
		/// </summary>
		public MapInfoDrillholeProjectManager(DataStore dataStore) : base(dataStore) {
			_connection = dataStore.Connection as MapInfoConnection;
			_projectNames = GetDrillholeProjectArray();
			_lastUsedProject = GetLastUsedProject();
		}

		/// <summary>
		/// Doubles each double quote so the value can sit inside a double-quoted literal in the
		/// query text; for example a"b becomes a""b. Null is returned unchanged.
		/// </summary>
		private static string EscapeQuotes(string value) {
			return value == null ? value : value.Replace("\"", "\"\"");
		}

		/// <summary>
		/// Finds the project folder, then saves the image there as {projectName}.preview.png, or
		/// deletes that file when preview is null. Returns false when the name is null, when no
		/// section row has an empty Section, or when anything throws.
		/// </summary>
		public override bool SetProjectPreviewImage(string projectName, Image preview) {
			bool result = false;

			try {
				if(projectName != null) {
					string projectsTable = ProjectsTable(_connection);
					string sectionsTable = MapInfoDrillholeSectionManager.SectionsTable(_connection);
					string projectPath = string.Empty;

					using(DbCommand cmd = _connection.CreateCommand()) {
						cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\"", sectionsTable, EscapeQuotes(projectName));

						using(DbDataReader reader = cmd.ExecuteReader()) {
							while(reader.Read()) {
								// Only a row with an empty Section gives the project folder. The
								// projectPath check makes the first such row win, so a later
								// matching row cannot write a second file.
								if(reader["Section"].ToString().Length < 1 && projectPath.Length < 1) {
									projectPath = reader["Path"].ToString();
									string previewPath = Path.Combine(projectPath, string.Format("{0}.preview.png", projectName));

									if(preview == null) {
										File.Delete(previewPath);
									} else {
										preview.Save(previewPath, ImageFormat.Png);
									}

									result = true;
								}
							}
						}
					}
				}
			} catch {
				// Any failure in the query, the delete or the save turns the result false, even if
				// the file was already written.
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Every out value gets its default first, so the early paths still return defined values.
		/// The steps run in order: the folder from the sections table, a count of section names
		/// under it, collar and costean counts and the projection from the projects table, an
		/// optional preview, and finally the created, modified and description values from the
		/// metadata file.
		/// </summary>
		public override bool ProjectStats(string projectName, bool autoCreatePreview, out int numHoles, out int numCostean, out int numSections, out string projection, out string description, out string projectPath, out DateTime created, out DateTime modified, bool createPreview, out Image preview) {
			bool result = false;
			numHoles = 0;
			numCostean = 0;
			numSections = 0;
			projection = string.Empty;
			description = string.Empty;
			projectPath = string.Empty;
			created = DateTime.MinValue;
			modified = DateTime.MinValue;
			preview = null;

			if(projectName != null) {
				string projectsTable = ProjectsTable(_connection);
				string sectionsTable = MapInfoDrillholeSectionManager.SectionsTable(_connection);

				using(DbCommand cmd = _connection.CreateCommand()) {
					cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\"", sectionsTable, EscapeQuotes(projectName));

					using(DbDataReader reader = cmd.ExecuteReader()) {
						while(reader.Read()) {
							if(reader["Section"].ToString().Length < 1 && projectPath.Length < 1) {
								projectPath = reader["Path"].ToString();
								break;
							}
						}

						// Set as soon as the sections query completes, even when no row matched,
						// so true does not prove that the project has a folder.
						result = true;
					}

					foreach(string f in MapInfoDrillholeSectionManager.SectionNames(projectPath)) {
						numSections++;
					}
				}

				using(DbCommand cmd = _connection.CreateCommand()) {
					// Builds the layer order passed to CreatePreviewImage. For rows in the order
					// costean, topography, collar, geology: [C], [C,T], [D,C,T], then geology is
					// inserted at 1, giving [D,G,C,T].
					List<string> table_list = new List<string>();
					int table_type;

					cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project_Name = \"{1}\"", projectsTable, EscapeQuotes(projectName));

					using(DbDataReader assoc_reader = cmd.ExecuteReader()) {
						while(assoc_reader.Read()) {
							// Rows whose Table_Type does not parse as an integer are skipped.
							if(Int32.TryParse(assoc_reader["Table_Type"].ToString(), out table_type)) {
								switch(MapInfoDrillholeProject.MapInfoTypeToTableUsage(table_type)) {
								case DrillholeTable.TableUsage.DrillholeCollar: {
									string table_name = assoc_reader["Table_Name"].ToString();
									string mi_table_name = _connection.FilenameToTableName(table_name);
									// Tables this method opens are closed again, so the
									// connection's open tables end up as they were found.
									bool was_table_open = _connection.IsTableOpen(mi_table_name);
									table_list.Insert(0, table_name);

									if(!was_table_open) {
										mi_table_name = _connection.OpenTable(table_name);
									}

									numHoles = _connection.TableRowCount(mi_table_name);
									// The collar case always overwrites projection, so the
									// collar's coordinate system wins whatever the row order; the
									// costean case only fills it while it is empty.
									projection = _connection.TableCoordSysName(mi_table_name);

									if(!was_table_open) {
										_connection.CloseTable(mi_table_name);
									}

									result = true;
								}
								break;

								case DrillholeTable.TableUsage.CosteanCollar: {
									string table_name = assoc_reader["Table_Name"].ToString();
									string mi_table_name = _connection.FilenameToTableName(table_name);
									bool was_table_open = _connection.IsTableOpen(mi_table_name);
									table_list.Add(table_name);

									if(!was_table_open) {
										mi_table_name = _connection.OpenTable(table_name);
									}

									numCostean = _connection.TableRowCount(mi_table_name);

									if(String.IsNullOrEmpty(projection)) {
										projection = _connection.TableCoordSysName(mi_table_name);
									}

									if(!was_table_open) {
										_connection.CloseTable(mi_table_name);
									}
								}
								break;

								case DrillholeTable.TableUsage.GeologyPlan: {
									string table_name = assoc_reader["Table_Name"].ToString();

									if(table_list.Count > 0) {
										table_list.Insert(1, table_name);
									} else {
										table_list.Add(table_name);
									}
								}
								break;

								case DrillholeTable.TableUsage.Topography: {
									string table_name = assoc_reader["Table_Name"].ToString();
									table_list.Add(table_name);
								}
								break;
								}
							}
						}
					}

					// An existing preview file is loaded. A new one is rendered at 10 by 10 and
					// saved only when autoCreatePreview is set and the load failed; otherwise
					// preview can stay null.
					if(createPreview) {
						string previewPath = Path.Combine(projectPath, string.Format("{0}.preview.png", projectName));
						bool invalid_preview = false;

						invalid_preview = !TryLoadPreview(previewPath, out preview);

						if(autoCreatePreview) {
							if(invalid_preview) {
								preview = CreatePreviewImage(_connection, table_list.ToArray(), 10.0, 10.0, previewPath);
							}
						}
					}
				}

				{
					// See if metadata exists for this projects collar file:
					MapInfoDrillholeProject proj = MapInfoDrillholeProject.LoadMetadata(projectPath, projectName);

					// When no metadata is found, created and modified stay DateTime.MinValue and
					// description stays empty.
					if(proj != null) {
						created = proj.Created;
						modified = proj.Modified;
						description = proj.Description;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Copies the file into a new 32-bpp bitmap and disposes the loaded image. Image.FromFile
		/// keeps its file locked until disposed, so the copy leaves the file free for later
		/// deletion or overwrite. Any load error is swallowed and gives false.
		/// </summary>
		public static bool TryLoadPreview(string previewPath, out Image preview) {
			preview = null;

			if(File.Exists(previewPath)) {
				// preview path is a Bitmap image
				// Load the image but make it 32-bpp for rendering purposes.
				try {
					using(Image i = Image.FromFile(previewPath)) {
						Bitmap b = new Bitmap(i.Width, i.Height, PixelFormat.Format32bppArgb);

						using(Graphics g = Graphics.FromImage(b)) {
							g.DrawImageUnscaled(i, 0, 0);
						}

						preview = b;
					}
				} catch { }
			}

			return preview != null;
		}

		/// <summary>
		/// Opens each listed table that is not already open, renders a mapper window of the given
		/// size, captures it at scale 1.0, closes the window, saves a PNG when the folder exists,
		/// and finally closes only the tables it opened. Returns null when no window is created.
		/// </summary>
		public static Image CreatePreviewImage(IMapInfoConnection connection, string[] previewFileList, double width, double height, string previewPath) {
			Image result = null;
			List<bool> was_table_open = new List<bool>();
			List<string> mi_previewFileList = new List<string>();
			bool newMapper = false;

			// Builds parallel lists: entry i is the table name for file i and whether that table
			// was already open. One entry is added per pass, so Count - 1 equals i.
			for(int i = 0; i < previewFileList.Length; i++) {
				mi_previewFileList.Add(connection.FilenameToTableName(previewFileList[i]));
				was_table_open.Add(connection.IsTableOpen(mi_previewFileList[i]));

				if(!was_table_open[i]) {
					mi_previewFileList[mi_previewFileList.Count - 1] = connection.OpenTable(previewFileList[i]);
				}
			}

			// newMapper becomes true if any listed file has a sibling .id file with a size above
			// 0. In that case the window is zoomed to its full extent before capture.
			for(int i = 0; i < mi_previewFileList.Count; i++) {
				if(!newMapper) {
					if(MapInfoDrillholeSection.FileSize(Path.ChangeExtension(previewFileList[i], "id")) > 0) {
						newMapper = true;
					}
				}
			}

			int windowID = connection.NewMapper(-100, -100, width, height, mi_previewFileList.ToArray());

			// A window ID of 0 means no window, so result stays null. The tables are still closed
			// below.
			if(windowID != 0) {
				if(newMapper) {
					connection.ZoomEntireMapper(windowID);
				}

				result = connection.WindowImage(windowID, 1.0);
				connection.CloseWindow(windowID);
			}

			// Save errors are swallowed, and the rendered image is still returned.
			try {
				string pathPrev = Path.GetDirectoryName(previewPath);

				if(!String.IsNullOrEmpty(previewPath) && Directory.Exists(pathPrev) && result != null) {
					result.Save(previewPath, ImageFormat.Png);
				}
			} catch { }

			for(int i = 0; i < was_table_open.Count; i++) {
				if(!was_table_open[i]) {
					connection.CloseTable(mi_previewFileList[i]);
				}
			}

			return result;
		}

		/// <summary>
		/// Compares the connection's row count with a Count(*) query. wasTableOpen is set true on
		/// the branch where this method opens the table itself. Only then is a mismatch packed,
		/// closed and reported as false. A table that was already open is only reported, for
		/// example 120 against 117 gives true, and it stays open.
		/// </summary>
		public static bool IsTableNeedPacking(string strPathTable) {
			string strTable;
			bool wasTableOpen;

			if(MIConnection.Instance.GetTablePathOpen(strPathTable)) {
				strTable = MIConnection.Instance.GetTablePathName(strPathTable);
				wasTableOpen = false;
			} else {
				strTable = MIConnection.Instance.OpenTable(strPathTable);
				wasTableOpen = true;
			}

			int nCountRow1 = MIConnection.Instance.GetTableRowCount(strTable);

			// The temporary query table is closed first so that its name is free for
			// CreateTableQuery.
			if(MIConnection.Instance.GetTableOpen("Galrono_DM_TEMP_TAB_PACK")) {
				MIConnection.Instance.CloseTable("Galrono_DM_TEMP_TAB_PACK");
			}

			MIConnection.Instance.CreateTableQuery("Select Count(*) From " + strTable, "Galrono_DM_TEMP_TAB_PACK");
			// The query yields one row with one column. Field 0 of record 0 is the count, and
			// Int32.Parse throws if it is not numeric.
			MIConnection.Instance.SetTableCurrentRec("Galrono_DM_TEMP_TAB_PACK", 0);
			int nCountRow2 = Int32.Parse(MIConnection.Instance.GetTableFieldValue("Galrono_DM_TEMP_TAB_PACK", 0));

			MIConnection.Instance.CloseTable("Galrono_DM_TEMP_TAB_PACK");

			bool bNeedPacking = (nCountRow1 != nCountRow2);

			if(wasTableOpen) {
				if(nCountRow1 != nCountRow2) {
					MIConnection.Instance.PackTable(strTable);
					bNeedPacking = false;
				}

				MIConnection.Instance.CloseTable(strTable);
			}

			return bNeedPacking;
		}

		/// <summary>
		/// Returns false for a null name. Otherwise the result is true only when the folder exists,
		/// every listed file exists, and each collar table present has a .map file and needs no
		/// packing. Checking goes on after the first failure so that every out list and flag is
		/// filled.
		/// </summary>
		public override bool CheckProjectIntegrity(string projectName, out string projectPath, out List<KeyValuePair<string, string>> missingSectionList, out List<KeyValuePair<string, string>> missingSectionFileList, out List<KeyValuePair<string, string>> missingFileList, out bool isCollarMappable, out bool isCosteanCollarMappable, out bool isCollarTableNeedPacking, out bool isTrenchCollarTableNeedPacking, out string collarTable, out string trenchCollarTable) {
			isCollarMappable = true;
			isCosteanCollarMappable = true;
			isCollarTableNeedPacking = false;
			isTrenchCollarTableNeedPacking = false;
			collarTable = string.Empty;
			trenchCollarTable = string.Empty;
			missingSectionList = new List<KeyValuePair<string, string>>();
			missingFileList = new List<KeyValuePair<string, string>>();
			missingSectionFileList = new List<KeyValuePair<string, string>>();
			projectPath = string.Empty;

			if(projectName != null) {
				bool result = true;
				string projectsTable = ProjectsTable(_connection);
				string sectionsTable = MapInfoDrillholeSectionManager.SectionsTable(_connection);

				using(DbCommand cmd = _connection.CreateCommand()) {
					cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\"", sectionsTable, EscapeQuotes(projectName));

					using(DbDataReader reader = cmd.ExecuteReader()) {
						while(reader.Read()) {
							if(reader["Section"].ToString().Length < 1 && projectPath.Length < 1) {
								projectPath = reader["Path"].ToString();

								// Only the first row with an empty Section sets the path and is
								// checked against the disk.
								if(!Directory.Exists(projectPath)) {
									result = false;
								}
							}
						}
					}
				}

				// No matching row leaves the path empty and fails the check, but the table checks
				// still run.
				if(projectPath == string.Empty) {
					result = false;
				}

				using(DbCommand cmd = _connection.CreateCommand()) {
					cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project_Name = \"{1}\"", projectsTable, EscapeQuotes(projectName));

					using(DbDataReader reader = cmd.ExecuteReader()) {
						while(reader.Read()) {
							int tableType;

							if(Int32.TryParse(reader["Table_Type"].ToString(), out tableType)) {
								switch(MapInfoDrillholeProject.MapInfoTypeToTableUsage(tableType)) {
								case DrillholeTable.TableUsage.DrillholeCollar: {
									string tableName = reader["Table_Name"].ToString();

									if(!File.Exists(tableName)) {
										missingFileList.Add(new KeyValuePair<string, string>("DrillholeCollar", tableName));
									}

									// Swaps the last three characters for "map", so
									// C:\p\collar.tab becomes C:\p\collar.map. The .tab path is
									// rebuilt from it for the packing check. A name of 3
									// characters or fewer skips both tests.
									if(!String.IsNullOrEmpty(tableName) && tableName.Length > 3) {
										tableName = tableName.Substring(0, tableName.Length - 3);
										tableName += "map";

										if(!File.Exists(tableName)) {
											isCollarMappable = false;
											result = false;
										} else {
											collarTable = Path.ChangeExtension(tableName, "tab");

											// IsTableNeedPacking can pack the table as a side
											// effect and then report false here.
											isCollarTableNeedPacking = IsTableNeedPacking(collarTable);

											if(isCollarTableNeedPacking) {
												result = false;
											}
										}
									}
								}
								break;

								// The remaining usages only check that the file exists, and each
								// is labelled with its usage name; unmatched types are labelled
								// "Unknown".
								case DrillholeTable.TableUsage.DrillholeSurvey: {
									string tableName = reader["Table_Name"].ToString();

									if(!File.Exists(tableName)) {
										missingFileList.Add(new KeyValuePair<string, string>("DrillholeSurvey", tableName));
									}
								}
								break;

								case DrillholeTable.TableUsage.CosteanCollar: {
									string tableName = reader["Table_Name"].ToString();

									if(!File.Exists(tableName)) {
										missingFileList.Add(new KeyValuePair<string, string>("CosteanCollar", tableName));
									}

									if(!String.IsNullOrEmpty(tableName) && tableName.Length > 3) {
										tableName = tableName.Substring(0, tableName.Length - 3);
										tableName += "map";

										if(!File.Exists(tableName)) {
											isCosteanCollarMappable = false;
											result = false;
										} else {
											trenchCollarTable = Path.ChangeExtension(tableName, "tab");

											isTrenchCollarTableNeedPacking = IsTableNeedPacking(trenchCollarTable);

											if(isTrenchCollarTableNeedPacking) {
												result = false;
											}
										}
									}
								}
								break;

								case DrillholeTable.TableUsage.CosteanSurvey: {
									string tableName = reader["Table_Name"].ToString();

									if(!File.Exists(tableName)) {
										missingFileList.Add(new KeyValuePair<string, string>("CosteanSurvey", tableName));
									}
								}
								break;

								case DrillholeTable.TableUsage.GeologyPlan: {
									string tableName = reader["Table_Name"].ToString();

									if(!File.Exists(tableName)) {
										missingFileList.Add(new KeyValuePair<string, string>("GeologyPlan", tableName));
									}
								}
								break;

								case DrillholeTable.TableUsage.Topography: {
									string tableName = reader["Table_Name"].ToString();

									if(!File.Exists(tableName)) {
										missingFileList.Add(new KeyValuePair<string, string>("Topography", tableName));
									}
								}
								break;

								case DrillholeTable.TableUsage.Assay: {
									string tableName = reader["Table_Name"].ToString();

									if(!File.Exists(tableName)) {
										missingFileList.Add(new KeyValuePair<string, string>("Assay", tableName));
									}
								}
								break;

								case DrillholeTable.TableUsage.Surface: {
									string tableName = reader["Table_Name"].ToString();

									if(!File.Exists(tableName)) {
										missingFileList.Add(new KeyValuePair<string, string>("Surface", tableName));
									}
								}
								break;

								default: {
									string tableName = reader["Table_Name"].ToString();

									if(!File.Exists(tableName)) {
										missingFileList.Add(new KeyValuePair<string, string>("Unknown", tableName));
									}
								}
								break;
								}
							}
						}
					}

					// Any missing file fails the check, even when every other test passed.
					if(missingFileList.Count > 0) {
						result = false;
					}

					return result;
				}
			}

			return false;
		}

		/// <summary>
		/// Lists the names of tables that are already open from a different file than the one the
		/// project lists, comparing paths case-insensitively. Files that no longer exist on disk
		/// are skipped. Two rows deriving the same table name can both add it.
		/// </summary>
		public List<string> GetProjectTableConflictList(string projectName) {
			MIConnection miConn = MIConnection.Instance;
			string projectsTable = ProjectsTable(_connection);
			List<string> result = new List<string>();

			using(DbCommand cmd = _connection.CreateCommand()) {
				cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project_Name = \"{1}\"", projectsTable, EscapeQuotes(projectName));

				using(DbDataReader reader = cmd.ExecuteReader()) {
					while(reader.Read()) {
						string table_name = reader["Table_Name"].ToString();

						if(File.Exists(table_name)) {
							string miname = miConn.TableNameFromFilename(table_name);

							if(miConn.GetTableOpen(miname)) {
								if(miConn.GetTablePath(miname).ToLower() != table_name.ToLower()) {
									// Add the conflict:
									result.Add(miname);
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Hands the open request to xsects.mbx, then returns a project only if the connection
		/// reports that name as its current project afterwards; otherwise returns null.
		/// </summary>
		public override DrillholeProject OpenProject(string projectName) {
			MapInfoDrillholeProject result = null;

			_connection.GetMBXQuery("xsects.mbx", string.Format("OpenProject;{0}", projectName));

			if(_connection.DrillholeProject() == projectName) {
				result = new MapInfoDrillholeProject(_dataStore, projectName);
			}

			return result;
		}

		/// <summary>
		/// Opens the collar table and puts it first, opens the costean collar table and appends it,
		/// then brings the first table's window to the front or creates a mapper with all of them.
		/// Returns true only when a collar row exists. Tables opened here are not closed.
		/// </summary>
		private bool OpenProjectMapper(string projectName, MIConnection mapInfo) {
			bool result = false;

			if(!String.IsNullOrEmpty(projectName)) {
				string projectsTable = ProjectsTable(_connection);

				using(DbCommand cmd = _connection.CreateCommand()) {
					int tableType;
					string tableName;
					string miTableName;
					bool was_table_open;
					List<string> tableList = new List<string>();

					cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project_Name = \"{1}\"", projectsTable, EscapeQuotes(projectName));

					using(DbDataReader reader = cmd.ExecuteReader()) {
						while(reader.Read()) {
							if(Int32.TryParse(reader["Table_Type"].ToString(), out tableType)) {
								switch(MapInfoDrillholeProject.MapInfoTypeToTableUsage(tableType)) {
								case DrillholeTable.TableUsage.DrillholeCollar:
									tableName = reader["Table_Name"].ToString();
									miTableName = mapInfo.GetTablePathTableName(tableName);
									was_table_open = _connection.IsTableOpen(miTableName);

									if(!was_table_open) {
										miTableName = _connection.OpenTable(tableName);
									}

									tableList.Insert(0, miTableName);

									result = true;
									break;

								case DrillholeTable.TableUsage.CosteanCollar:
									tableName = reader["Table_Name"].ToString();
									miTableName = mapInfo.GetTablePathTableName(tableName);
									was_table_open = _connection.IsTableOpen(miTableName);

									if(!was_table_open) {
										miTableName = _connection.OpenTable(tableName);
									}

									tableList.Add(miTableName);
									break;
								}
							}
						}

						string table_name = tableList[0];

						int window_id = mapInfo.GetTableWindowID(table_name);
						if(window_id <= 0) {
							mapInfo.NewMapper(tableList.ToArray());
						}
						else {
							mapInfo.SetWindowFront(window_id);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Builds the object only; nothing is written to the tables until SaveProject.
		/// </summary>
		public override DrillholeProject NewProject(string projectName) {
			return new MapInfoDrillholeProject(_dataStore, projectName);
		}

		/// <summary>
		/// Saving replaces the project's rows rather than editing them. After the rows and metadata
		/// are written, the folder move, the section refresh, the timestamp updates, OnSave and
		/// SaveMetadata follow in that order. The casts throw for a project that is not a
		/// MapInfoDrillholeProject.
		/// </summary>
		public override bool SaveProject(DrillholeProject project) {
			bool result = false;

			if(project != null) {
				string projectsTable = ProjectsTable(_connection);
				// Checked before DeleteProject runs, because after the delete every project would
				// look new and Created would always be reset.
				bool newProject = !IsProjectDefined(project.Name);
				List<DrillholeTable> delayedSaveTableList = new List<DrillholeTable>();

				using(DbCommand cmd = _connection.CreateCommand()) {
					// DeleteProject also removes this project's rows from the sections table and
					// refreshes _projectNames.
					DeleteProject(project.Name);

					foreach(DrillholeTable t in project.Tables()) {
						cmd.CommandText = Queries.Format("INSERT INTO {T0} (Project_Name, Table_Name, Table_Type) VALUES (\"{1}\", \"{2}\", {3})", projectsTable, EscapeQuotes(project.Name), EscapeQuotes(t.Path), MapInfoDrillholeProject.TableUsageToMapInfoType(t.Usage));
						cmd.ExecuteNonQuery();


						// Only assay tables can fail here, when one of their three fields did not
						// resolve. The retry runs after every table is inserted, so an assay table
						// saved later can supply fallbacks. For example, if table A lacks From and
						// B has From at column 2, A first stores 0, then stores 2 on the retry.
						// The retry's result is ignored.
						if(!SaveTableMetaData(project, t)) {
							delayedSaveTableList.Add(t);
						}
					}

					foreach(DrillholeTable t in delayedSaveTableList) {
						SaveTableMetaData(project, t);
					}

					// After packing, the table is closed and ProjectsTable opens it again, so the
					// fixed name refers to an open table for later calls.
					_connection.PackTable(projectsTable);
					_connection.CloseTable(projectsTable);
					projectsTable = ProjectsTable(_connection);

					result = true;
				}

				((MapInfoDrillholeProject)project).MoveProjectPath(((MapInfoDrillholeProject)project).ProjectPath, MapInfoDrillholeSection.FileOperation.Move);
				((MapInfoDrillholeProject)project).RefreshSections();

				// Created is set only for a project that had no rows before this save; Modified is
				// updated on every save.
				if(newProject) {
					project.Created = DateTime.Now;
				}

				project.Modified = DateTime.Now;

				project.OnSave();
			}

			if(project != null) {
				((MapInfoDrillholeProject)project).SaveMetadata();
			}

			if(result) {
				_projectNames = GetDrillholeProjectArray();
			}

			return result;
		}

		/// <summary>
		/// The result comes from the interactive section close, but the project tables are closed
		/// and the xsects.mbx close request is sent whatever that result is. A project of another
		/// type gives false and nothing is closed.
		/// </summary>
		public bool CloseProject(DrillholeProject project) {
			bool result = true;

			if(project as MapInfoDrillholeProject != null) {
				result = (project.SectionManager as MapInfoDrillholeSectionManager).CloseAllSectionsInteractive();
				(project as MapInfoDrillholeProject).CloseProjectTablesInteractive();

				MapBasicCloseProject(_connection);
			} else {
				result = false;
			}

			return result;
		}

		public static void MapBasicCloseProject(MapInfoConnection connection) {
			connection.GetMBXQuery("xsects.mbx", "CloseProject;");
		}


		/// <summary>
		/// Selects the matching rows into a named result table, reads its row count and closes it;
		/// the project is defined when at least one row matched.
		/// </summary>
		public bool IsProjectDefined(string projectName) {
			string projectsTable = ProjectsTable(_connection);
			bool result = false;
			string proj_counter = "_MarkedFoCount";

			using(DbCommand cmd = _connection.CreateCommand()) {
				cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project_Name = \"{1}\" INTO {2} NoSelect", projectsTable, EscapeQuotes(projectName), proj_counter);
				cmd.ExecuteNonQuery();

				if(_connection.TableRowCount(proj_counter) > 0) {
					result = true;
				} else {
					result = false;
				}

				_connection.CloseTable(proj_counter);
			}

			return result;
		}

		/// <summary>
		/// Writes field positions and flags as table metadata for each usage. Only the Assay case
		/// can return false, and usages without a case write nothing and return true.
		/// </summary>
		private bool SaveTableMetaData(DrillholeProject project, DrillholeTable table) {
			bool result = true;
			string[] fields = null;

			switch(table.Usage) {
			case DrillholeTable.TableUsage.DrillholeCollar:
				fields = table.FieldNames;

				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.HoleID), project[DrillholeCollarFields.HoleID], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.Length), project[DrillholeCollarFields.Length], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.X), project[DrillholeCollarFields.X], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.Y), project[DrillholeCollarFields.Y], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.Z), project[DrillholeCollarFields.Z], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.Azimuth), project[DrillholeCollarFields.Azimuth], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.Dip), project[DrillholeCollarFields.Dip], fields);

				// The two flags mark which kind of collar the table is. The topography name is
				// written empty when the project has none, so an old value does not survive.
				_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.IsDrillholeCollar), "1");
				_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.IsCosteanCollar), "0");

				if(project.TopographyTable == null) {
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.DrillholeCollarTopoFile), string.Empty);
				} else {
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.DrillholeCollarTopoFile), project.TopographyTable.Name);
				}
				break;

			case DrillholeTable.TableUsage.DrillholeSurvey:
				fields = table.FieldNames;

				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeSurveyFields.HoleID), project[DrillholeSurveyFields.HoleID], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeSurveyFields.Azimuth), project[DrillholeSurveyFields.Azimuth], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeSurveyFields.Depth), project[DrillholeSurveyFields.Depth], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(DrillholeSurveyFields.Dip), project[DrillholeSurveyFields.Dip], fields);

				_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.IsDrillholeSurvey), "1");
				break;

			case DrillholeTable.TableUsage.Assay:
				fields = table.FieldNames;

				int holeIDIndex;
				int fromIndex;
				int toIndex;

				string holeIDField, fromField, toField;

				project.GetAssayFieldAssignments(table.Name, out holeIDField, out fromField, out toField);

				string storedHoleIDName = project[table.Name, AssayFields.HoleID];
				string storedFromName = project[table.Name, AssayFields.From];
				string storedToName = project[table.Name, AssayFields.To];

				// If field does not exist in table, revert back to default:
				if(Array.IndexOf(fields, storedHoleIDName) == -1) {
					storedHoleIDName = holeIDField;
				}

				if(Array.IndexOf(fields, storedFromName) == -1) {
					storedFromName = fromField;
				}

				if(Array.IndexOf(fields, storedToName) == -1) {
					storedToName = toField;
				}

				// The returned indices are 1-based, and 0 means that neither the name nor the
				// remembered fallback resolved.
				holeIDIndex = SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(AssayFields.HoleID), storedHoleIDName, fields, _lastGoodAssayHoleIDIndex);
				fromIndex = SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(AssayFields.From), storedFromName, fields, _lastGoodAssayFromIndex);
				toIndex = SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(AssayFields.To), storedToName, fields, _lastGoodAssayToIndex);

				// Only positive indices are remembered, so a failed lookup never wipes a good
				// fallback.
				if(holeIDIndex > 0) _lastGoodAssayHoleIDIndex = holeIDIndex;
				if(fromIndex > 0) _lastGoodAssayFromIndex = fromIndex;
				if(toIndex > 0) _lastGoodAssayToIndex = toIndex;
				
				if(holeIDIndex <= 0 || fromIndex <= 0 || toIndex <= 0) {
					result = false;
				}
				break;

			case DrillholeTable.TableUsage.CosteanCollar:
				fields = table.FieldNames;

				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanCollarFields.HoleID), project[CosteanCollarFields.HoleID], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanCollarFields.Length), project[CosteanCollarFields.Length], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanCollarFields.X), project[CosteanCollarFields.X], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanCollarFields.Y), project[CosteanCollarFields.Y], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanCollarFields.Z), project[CosteanCollarFields.Z], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanCollarFields.Bearing), project[CosteanCollarFields.Bearing], fields);

				_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.IsDrillholeCollar), "0");
				_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.IsCosteanCollar), "1");

				if(project.TopographyTable == null) {
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.ConsteanCollarTopoFile), string.Empty);
				} else {
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.ConsteanCollarTopoFile), project.TopographyTable.Name);
				}
				break;

			case DrillholeTable.TableUsage.CosteanSurvey:
				fields = table.FieldNames;

				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.HoleID), project[CosteanSurveyFields.HoleID], fields);
				SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Order), project[CosteanSurveyFields.Order], fields);

				// Writes one group of fields and blanks the other; a survey type other than these
				// two writes neither group.
				switch(project.CosteanSurveyType) {
				case CosteanSurveyType.DistanceBearing:
					SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Bearing), project[CosteanSurveyFields.Bearing], fields);
					SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Inclination), project[CosteanSurveyFields.Inclination], fields);
					SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Length), project[CosteanSurveyFields.Length], fields);

					// reset these names. They are generated within this component.
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.X), "");
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Y), "");
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Z), "");
					break;

				case CosteanSurveyType.XYZ:
					SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.X), project[CosteanSurveyFields.X], fields);
					SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Y), project[CosteanSurveyFields.Y], fields);
					SetMetaDataField(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Z), project[CosteanSurveyFields.Z], fields);

					// reset these names. They are generated within this component.
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Bearing), "");
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Inclination), "");
					_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(CosteanSurveyFields.Length), "");
					break;
				}

				_connection.SetTableMetadata(table.Name, MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.IsCosteanSurvey), "1");
				break;
			}

			return result;
		}

		/// <summary>
		/// Matches case-insensitively and stores the 1-based position. With fields
		/// ["Hole","From","To"] and fieldName "from", FindIndex gives 1 and 2 is stored. When there
		/// is no match, FindIndex gives -1, which becomes 0, and defaultIndex is stored in its
		/// place. Returns the value written.
		/// </summary>
		private int SetMetaDataField(string tableName, string key, string fieldName, string[] fields, int defaultIndex) {
			int i = Array.FindIndex<string>(fields, delegate(string f) { return (String.Compare(f, fieldName, true) == 0); });
			i++;

			if(i <= 0) {
				i = defaultIndex;
			}

			_connection.SetTableMetadata(tableName, key, i);

			return i;
		}

		/// <summary>
		/// Uses a fallback of 0, so an unmatched field is stored as 0.
		/// </summary>
		private int SetMetaDataField(string tableName, string key, string fieldName, string[] fields) {
			return SetMetaDataField(tableName, key, fieldName, fields, 0);
		}

		/// <summary>
		/// For each table in turn, selects the project's rows into the markDelete result, counts
		/// them, runs DELETE on that result, closes it, then packs, closes and reopens the base
		/// table. Returns true if either table had matching rows.
		/// </summary>
		public override bool DeleteProject(string projectName) {
			bool result = false;

			if(projectName != null) {
				string projectsTable = ProjectsTable(_connection);
				string sectionsTable = MapInfoDrillholeSectionManager.SectionsTable(_connection);
				string markDelete = "_MarkedForDeletetion";
				int counter = 0;

				using(DbCommand cmd = _connection.CreateCommand()) {
					cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project_Name = \"{1}\" INTO {2} NoSelect", projectsTable, EscapeQuotes(projectName), markDelete);
					cmd.ExecuteNonQuery();

					counter = _connection.TableRowCount(markDelete);
					cmd.CommandText = Queries.Format("DELETE FROM {0}", markDelete);
					cmd.ExecuteNonQuery();
					_connection.CloseTable(markDelete);

					if(counter > 0) {
						result = true;
					}

					_connection.PackTable(projectsTable);
					_connection.CloseTable(projectsTable);
					projectsTable = ProjectsTable(_connection);
				}

				using(DbCommand cmd = _connection.CreateCommand()) {
					cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\" INTO {2} NoSelect", sectionsTable, EscapeQuotes(projectName), markDelete);
					cmd.ExecuteNonQuery();

					counter = _connection.TableRowCount(markDelete);
					cmd.CommandText = Queries.Format("DELETE FROM {0}", markDelete);
					cmd.ExecuteNonQuery();
					_connection.CloseTable(markDelete);

					if(counter > 0) {
						result = true;
					}

					_connection.PackTable(sectionsTable);
					_connection.CloseTable(sectionsTable);
					sectionsTable = MapInfoDrillholeSectionManager.SectionsTable(_connection);
				}
			}

			if(result) {
				_projectNames = GetDrillholeProjectArray();
			}

			return result;
		}

		/// <summary>
		/// Refreshes the cached names from the projects table, for callers that changed it outside
		/// this class.
		/// </summary>
		public void ReLoadProjectNames() {
			_projectNames = GetDrillholeProjectArray();
		}

		/// <summary>
		/// GROUP BY gives one entry per project and ORDER BY sorts them. The ini index in
		/// GetLastUsedProject and SetLastUsedProject depends on this exact order.
		/// </summary>
		private string[] GetDrillholeProjectArray() {
			List<string> result = new List<string>();
			string projectsTable = ProjectsTable(_connection);

			using(DbCommand cmd = _connection.CreateCommand()) {
				cmd.CommandText = Queries.Format("SELECT Project_Name FROM {0} GROUP BY Project_Name ORDER BY Project_Name", projectsTable);

				using(DbDataReader reader = cmd.ExecuteReader()) {
					while(reader.Read()) {
						result.Add(reader[0].ToString());
					}
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// The stored number minus 2 is the list position. With [A,B,C], "2" gives A and "3" gives
		/// B, while "5" falls out of range and gives "". A value that is not an integer gives the
		/// first name, or "" when the list is empty.
		/// </summary>
		private string GetLastUsedProject() {
			string[] nameList = GetDrillholeProjectArray();
			string lastUsedIndex = _connection.ReadIniValue("Main Settings", "Project", Path.Combine(_connection.CurrentUserConfigDirectory, "xsects.ini"));

			int lastUsed;
			if(Int32.TryParse(lastUsedIndex, out lastUsed)) {
				lastUsed -= 2;

				if(lastUsed >= 0 && lastUsed < nameList.Length) {
					return nameList[lastUsed];
				}
			} else if(nameList.Length > 0) {
				return nameList[0];
			}

			return string.Empty;
		}

		/// <summary>
		/// The inverse of GetLastUsedProject: B at position 1 in [A,B,C] is written as "3". A name
		/// not in the list writes nothing and returns false.
		/// </summary>
		private bool SetLastUsedProject(string projectName) {
			bool result = false;
			string[] nameList = GetDrillholeProjectArray();
			int projIndex = Array.IndexOf(nameList, projectName);

			if(projIndex >= 0) {
				projIndex += 2;

				_connection.WriteIniValue("Main Settings", "Project", projIndex.ToString(), Path.Combine(_connection.CurrentUserConfigDirectory, "xsects.ini"));
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Returns the fixed alias on every branch. The table is opened from ConfigDirectory under
		/// that alias only when it is not already open.
		/// </summary>
		public static string ProjectsTable(IMapInfoConnection connection) {
			const string projTableName = "xs_projects";

			if(connection.IsTableOpen(projTableName)) {
				return projTableName;
			}

			string strTable = connection.OpenTable(Path.Combine(connection.ConfigDirectory, "xs_projects.tab"), projTableName, true);
			if(strTable.Length > 0) {
				return projTableName;
			}

			return projTableName;
		}
	}
}
