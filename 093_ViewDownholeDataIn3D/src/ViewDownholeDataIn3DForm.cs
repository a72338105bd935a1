/*
 * Lets the user pick one of the drillhole project's assay tables and a point position along each
 * interval (top, midpoint or bottom), then writes those rows to an output table of points and can
 * send it to 3D display. On load, PickStore connects to the drillhole data store and
 * LoadDownholeTableList fills the table drop-down; each later Activated event checks that the same
 * project is still open and rebuilds the list. Changing the table or the position rebuilds the
 * default output path through SetOutputFileName. The OK handler validates the inputs, refreshes
 * the drillhole cache, then DoViewDownholeDataIn3D reads the cached rows, saves them, adds
 * midpoint fields, creates point objects and writes a companion .ehf file naming the coordinate
 * fields. The _loadingSections flag keeps list rebuilds from nesting or from resetting the output
 * name part way through.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Galrono;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.SqlCompact;
using Galrono.IO.MapInfoProvider;
using Galrono.Drillholes.Desurvey;
using Galrono.Windows.Forms;
using CreateDrillholeCache;

namespace ViewDownholeDataIn3D
{
	public partial class ViewDownholeDataIn3DForm : UtilityForm
	{
		DataStore _dataStore;
		MapInfoDrillholeProject _drillholeProject;
		/// <summary>
		/// Project name captured at load; Activated compares it with the currently open project to
		/// detect that a different project has replaced it.
		/// </summary>
		string _currentDrillholeProject;
		/// <summary>
		/// Set once Activated decides to close, so the Activated event raised again when the alert
		/// is dismissed returns at once instead of repeating the check.
		/// </summary>
		bool _closing =	false;
		/// <summary>
		/// Snapshot of the open table names used by NeedsUpdate; null until its first call.
		/// </summary>
		string[] _openTables;
		/// <summary>
		/// Assay table names from the last list rebuild; DoViewDownholeDataIn3D uses membership
		/// here to choose between the full point-building path and a plain table copy.
		/// </summary>
		List<string> _assayTables;
		/// <summary>
		/// True while the drop-down is being rebuilt; blocks nested rebuilds and stops
		/// SelectedIndexChanged from resetting the output name for each intermediate selection.
		/// </summary>
		bool _loadingSections = false;

		/// <summary>
		/// Becomes false only when Load finds no drillhole project while UseOwnerParenting is set;
		/// in that case the form does not close itself, so the caller has to read this flag.
		/// </summary>
		public bool LoadedSuccessfully
		{
			get { return _loadedSuccessfully;  }
		}
		bool _loadedSuccessfully = true;


		//Default constructor for Form
		public	ViewDownholeDataIn3DForm()
		{	
			// _mapInfo is created and connected here, before Load fires, because PickStore and
			// every later handler query it.
			InitializeComponent();			
			_mapInfo = new MIConnection();
			this.ConnectMapInfo(true);
		}//End of constructor

		/// <summary>
		/// Turns the form into a coordinates-only run: the hidden checkbox makes
		/// DoViewDownholeDataIn3D skip the 3D command (it tests Visible and Checked) and makes the
		/// help button open the other help file and topic.
		/// </summary>
		public void SetCalculate3DCoordMode()
		{
			checkBoxViewIn3D.Checked = false;
			checkBoxViewIn3D.Visible = false;
		}

		private void fileSelectBtn_Click(object sender, EventArgs e)
		{
			// Path parsing can throw on malformed text; the fallback then hands the raw text to
			// the dialog as the file name.
			try
			{
				this.saveFileDialog.InitialDirectory = Path.GetDirectoryName(this.outputFileEdit.Text);
				this.saveFileDialog.FileName = (Path.GetFileName(this.outputFileEdit.Text));
			}
			catch
			{
				this.saveFileDialog.FileName = this.outputFileEdit.Text;
			}

			if( this.saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.outputFileEdit.Text = this.saveFileDialog.FileName;
				// Moves the caret past the end of the text so the file-name end of a long path is
				// in view.
				this.outputFileEdit.SelectionStart = 999;
				// Setting Text in code does not raise Validating, so it is called directly to
				// refresh the warning icons and normalise the name.
				this.outputFileEdit_Validating(	this.outputFileEdit, new System.ComponentModel.CancelEventArgs() );
			}		
		}

		#region Form handling
		private	void ViewDownholeDataIn3DForm_Load(object sender, EventArgs e)
		{

			if ( PickStore() == false)
			{						
				this.AlertUser(Properties.Resources.ErrorNoDrillholeProject);
				
				// When hosted under an owner the form stays open and reports failure through
				// LoadedSuccessfully; otherwise it closes itself.
				if (this.UseOwnerParenting)
				{
					_loadedSuccessfully = false;
					return;
				}
				else
				{
					this.Close();
					return;
				}					
			}			

			// Recorded only after PickStore succeeds, so Activated never compares against a
			// missing project.
			_currentDrillholeProject = _mapInfo.GetDrillholeProject();
			this.LoadDownholeTableList();

		}

		bool PickStore()
		{
			// Returns false when the store reports an empty project connection string, meaning no
			// drillhole project is open; on success the project is also handed to the cache
			// refresh button, which the OK handler relies on.
			_dataStore = new DataStore(MapInfoProvider.Instance);
			_dataStore.Connect("DRILLHOLE");
			string connectionString = ((MapInfoConnection)_dataStore.Connection).DrillholeProject();

			if (string.IsNullOrEmpty(connectionString))
			{
				return false;
			}
			_drillholeProject = new MapInfoDrillholeProject(_dataStore, connectionString);
			if (_drillholeProject == null)
			{
				return false;
			}

			this.crtRefresh.DrillHoleProject = _drillholeProject;

			return true;
		}

		private void ViewDownholeDataIn3DForm_Activated(object sender, EventArgs e)
		{
			if (_closing) 
				return;

			if (_drillholeProject != null)
			{
				// Check if the drillhole module exited and a different drillhole
				// project was loaded in its place
				if (_currentDrillholeProject  !=  null)
				{
					// The form closes if the drillhole module has stopped or a project with a
					// different name is now open, since its table list and cache would belong to
					// the old project.
					if (_mapInfo.GetDrillholeModuleRunning() == false || _currentDrillholeProject != _mapInfo.GetDrillholeProject())
					{
						_closing = true;
						this.AlertUser(Properties.Resources.ErrorDrillholeProjectChanged);
						this.Close();
						return;
					}
				}


				// If there is a drillhole project, and we aren't currently loading the
				// section lists, then reload the lists, because they may have changed
				// in the drillhole project.
				if (!_loadingSections)
				{
					// Rebuilt on every activation because assay tables may have been added or
					// removed in the project while the form was in the background.
					this.LoadDownholeTableList();
				}
			}
		}

		private bool NeedsUpdate()
		{
			// Compares the current table list with the snapshot element by element; any difference
			// in length or order replaces the snapshot and returns true, and the first call always
			// returns true. For example [A, B] against a snapshot of [B, A] returns true.
			string[] tableArray = _mapInfo.GetTableArray();
			if (_openTables == null)
			{
				_openTables = tableArray;
				return true;
			}
			else
			{
				if (_openTables.Length != tableArray.Length)
				{
					_openTables = tableArray;
					return true;
				}
				for (int index = 0; index < tableArray.Length; index++)
				{
					if (_openTables[index] != tableArray[index])
					{
						_openTables = tableArray;
						return true;
					}
				}
			}
			return false;
		}

		private void LoadDownholeTableList()
		{
			if (_loadingSections || _drillholeProject == null)
			{
				return;
			}
		
			_loadingSections = true;
			try
			{
        
				// Set-up the table list drop-down
				string oldTable = string.Empty;
				// The previous selection is remembered so it can be restored after the items are
				// cleared and re-added.
				if (tableListComboBox.SelectedIndex >= 0)
				{
					oldTable = tableListComboBox.SelectedItem as string;
				}

				tableListComboBox.BeginUpdate();
				tableListComboBox.Items.Clear();
				int assayTableCount = _drillholeProject.AssayTables.Length;
				_assayTables = new List<string>(assayTableCount);
				for (int index = 0; index < assayTableCount; index++)
				{
					// Add the table to the lists of tables which can be imported
					string table = _drillholeProject.AssayTables[index].Name;
					_assayTables.Add(table);

					// Add the table to the Assay table list
					int itemIndex = tableListComboBox.Items.Add(table);
					if (oldTable == table)
					{
						tableListComboBox.SelectedIndex = itemIndex;
					}
				}

				// Falls back to the first item when the old table no longer exists or nothing was
				// selected before.
				if (tableListComboBox.SelectedIndex == -1 && tableListComboBox.Items.Count > 0)
				{
					tableListComboBox.SelectedIndex = 0;
				}    

				tableListComboBox.EndUpdate();

				// The output name is only reset when the rebuilt list ends up on a different table.
				string newTable = tableListComboBox.SelectedItem as string ?? string.Empty;
				// On the first load oldTable is empty, so the name is set as soon as any table is
				// selected; with no tables newTable is also empty and the existing text is left
				// alone.
				if (newTable != oldTable)
				{
					SetOutputFileName();
				}
        
			}
			finally
			{
				_loadingSections = false;
			}
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion

		private void tableListComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Changes raised during a rebuild are ignored; the rebuild calls SetOutputFileName
			// itself once at the end.
			if (!_loadingSections)
			{
				SetOutputFileName();
			}
		}

		private void SetOutputFileName()
		{
			// Builds "<table>_<From|Mid|To>3D.tab" in the project folder; for table Assay with
			// Midpoint chosen that gives "Assay_Mid3D.tab" there. If the folder is missing the
			// text is not touched at all.
			string projectPath = _mapInfo.GetDrillholeProjectPath();
			if (!string.IsNullOrEmpty(projectPath) && Directory.Exists(projectPath))
			{
				if (this.tableListComboBox.SelectedIndex > -1)
				{
					string pointPositionName;
					PointPosition pp = this.GetPointPosition();
					if (pp == PointPosition.Top)
					{
						pointPositionName = "From";
					}
					else if (pp == PointPosition.Midpoint)
					{
						pointPositionName = "Mid";
					}
					else
					{
						pointPositionName = "To";
					}
					string outputFilename = this.tableListComboBox.Text + "_" + pointPositionName + "3D.tab";
					this.outputFileEdit.Text = Path.Combine(projectPath, outputFilename);
					// Re-validated so the file-exists warning matches the new name.
					this.outputFileEdit_Validating(this.outputFileEdit, new CancelEventArgs());
				}
				else
				{
					this.outputFileEdit.Text = string.Empty;
				}
			}
		}
		#region Import Code
		private async void okButton_Click(object sender, EventArgs e)
		{
			// ValidateChildren runs outputFileEdit_Validating, which cancels on an empty name, so
			// an empty path stops here before the later checks.
			if (this.ValidateChildren())
			{
				if (this.tableListComboBox.Items.Count > 0)
				{
					string selectedTable = string.Empty;
					if (tableListComboBox.SelectedIndex == -1)
					{
						this.AlertUser(Properties.Resources.PleaseSelectATable);
						return;
					}
					else
					{
						selectedTable = this.tableListComboBox.Text;
					}

					// Process the output file
					string outputFilename = this.outputFileEdit.Text;
					if (string.IsNullOrEmpty(outputFilename))
					{
						this.AlertUser(Properties.Resources.PleaseSetOutputTable);
						return;
					}

					if (outputFilename.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
					{
						this.AlertUser(Properties.Resources.InvalidPathFileName);
						return;
					}
					// If the file exists, close it in mapinfo so we can overwrite it
					if (File.Exists(outputFilename))
					{
						// An existing output may still be open, so it is closed first to let the
						// save overwrite it.
						this._mapInfo.CloseTabFile(outputFilename);
					}
					else
					{
						// Check that a file name isn't missing and/or the directory name doesn't exists,
						FileInfo fileInfo = new FileInfo(outputFilename);
						// A new file needs an existing folder and a name free of invalid file-name
						// characters; an existing file already proved both.
						if (fileInfo.Directory.Exists == false)
						{
							this.AlertUser(Properties.Resources.NonExistsDirectory);
							return;
						}

						if (fileInfo.Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
						{
							this.AlertUser(Properties.Resources.InvalidPathFileName);
							return;
						}
					}

					// Get the point Position
					PointPosition pp = this.GetPointPosition();

					// Drillhole Creation Cache Update
					this.crtRefresh.Visible = false;
					// Both buttons are hidden while the asynchronous cache refresh runs so the
					// import cannot be started a second time mid-refresh.
					this.okButton.Visible = false;
					bool cacheUpdated = await crtRefresh.RefreshCacheAsync();
					this.crtRefresh.Visible = true;
					this.okButton.Visible = true;

					// The import only runs on an up-to-date cache; a refresh that does not
					// complete ends the click here.
					if (cacheUpdated == false)
					{
						return;
					}

					// Import the downhole data from the data sources .... 
					if (!this.DoViewDownholeDataIn3D(selectedTable, pp, outputFilename))
					{
						return;
					}
				
				}
			}
		}

		/// <summary>
		/// Bottom is the result whenever neither Top nor Midpoint is checked.
		/// </summary>
		private PointPosition GetPointPosition()
		{
			PointPosition pp;
			if (this.radioButtonTop.Checked)
			{
				pp = PointPosition.Top;
			}
			else if (this.radioButtonMidpoint.Checked)
			{
				pp = PointPosition.Midpoint;
			}
			else
			{
				pp = PointPosition.Bottom;
			}
			return pp;
		}

		/// <summary>
		/// Joins every drillhole and costean collar ID into one OR chain, doubling single quotes
		/// and turning null IDs into empty strings. For IDs A and O'B the result is " where
		/// CollarID_DB = 'A' or CollarID_DB = 'O''B'". With no IDs it returns an empty string, so
		/// the query reads every row.
		/// </summary>
		private string CollarIDsWhereCase()
		{
			var collarIDs = new List<string>();

			var collarList = _drillholeProject.CollarList();

			var collarCosteanList = _drillholeProject.CosteanCollarList();

			if (collarList != null && collarList.Count() > 0)
			{
				collarIDs.AddRange(collarList);
			}

			if (collarCosteanList != null && collarCosteanList.Count() > 0)
			{
				collarIDs.AddRange(collarCosteanList);
			}

			if (collarIDs.Count() == 0)
			{
				return "";
			}

			var result = " where ";
			for (int i = 0; i < collarIDs.Count(); i++)
			{
				result = result + "CollarID_DB = '" + (collarIDs[i] ?? string.Empty).Replace("'", "''") + "'";
				if (i != collarIDs.Count() - 1)
				{
					result = result + " or ";
				}
			}

			return result;
		}

		private bool DoViewDownholeDataIn3D(string inputTable, PointPosition pp, string outputTable)
		{
			// Only assay tables go through the cache and point creation; any other table is copied
			// as is to the output path.
			bool isAssayTable = _assayTables.Contains(inputTable);

			if (isAssayTable)
			{
				Cursor.Current = Cursors.WaitCursor;

                // Rows come from the local cache database at the project's cache path, which the
                // OK handler has just refreshed.
                string _cacheConenctionString = SqlCompact.DefaultConnectionString(_drillholeProject.CachePath);
                using (DbConnection connection = SqlCompact.CreateDbConnection(_cacheConenctionString))
                {
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }
                    DbCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT * FROM " + inputTable + CollarIDsWhereCase();

                    DbDataReader reader = cmd.ExecuteReader(CommandBehavior.Default);

                    DataTable dataTable = new DataTable();
                    dataTable.Load(reader);

                    // Columns are renamed before saving so the output carries the original field
                    // names; the returned collar ID name is later written into the .ehf file.
                    string collarIDFieldName = SetupOutputFieldsFromTable(dataTable, connection, inputTable);

                    if (this._mapInfo.SaveDataTableAs(dataTable, outputTable))
                    {
                        // Get Coordinate System
                        string coordSys;
                        // The coordinate system comes from the drillhole collar table, or from the
                        // costean collar table when the project has no drillhole collar table.
                        if (_drillholeProject.DrillholeCollarTable != null)
                        {
                            coordSys = _mapInfo.GetTableCoordSysWithoutBounds(_drillholeProject.DrillholeCollarTable.Name);
                        }
                        else
                        {
                            coordSys = _mapInfo.GetTableCoordSysWithoutBounds(_drillholeProject.CosteanCollarTable.Name);
                        }

                        string outputTableHandle = this._mapInfo.OpenTable(outputTable);
                        if (!string.IsNullOrEmpty(outputTableHandle))
                        {
                            // The midpoint fields are created only when absent, so overwriting an
                            // earlier output reuses them; each is the average of its From and To
                            // value, e.g. FromX 100 and ToX 110 give MidX 105.
                            if (_mapInfo.GetTableFieldNumber(outputTableHandle, "MidX_DB") == -1)
                            {
                                _mapInfo.CreateTableField(outputTableHandle, "MidX_DB", "Float");
                            }
                            if (_mapInfo.GetTableFieldNumber(outputTableHandle, "MidY_DB") == -1)
                            {
                                _mapInfo.CreateTableField(outputTableHandle, "MidY_DB", "Float");
                            }
                            if (_mapInfo.GetTableFieldNumber(outputTableHandle, "MidZ_DB") == -1)
                            {
                                _mapInfo.CreateTableField(outputTableHandle, "MidZ_DB", "Float");
                            }

                            _mapInfo.SetTableFieldValues(outputTableHandle, "MidX_DB", "(FromX_DB + ToX_DB) / 2");
                            _mapInfo.SetTableFieldValues(outputTableHandle, "MidY_DB", "(FromY_DB + ToY_DB) / 2");
                            _mapInfo.SetTableFieldValues(outputTableHandle, "MidZ_DB", "(FromZ_DB + ToZ_DB) / 2");

                            this._mapInfo.SaveTable(outputTableHandle);

                            // Points are created from the X and Y pair matching the chosen
                            // position; the table is mapped first because points need a coordinate
                            // system.
                            if (_mapInfo.CreateTableMap(outputTableHandle, coordSys))
                            {
                                _mapInfo.SetCoordSysTable(outputTableHandle);
                                
                                if (pp == PointPosition.Top)
                                {
                                    _mapInfo.CreateTablePointsUseExpression(outputTableHandle, "FromX_DB", "FromY_DB");
                                }
                                else if (pp == PointPosition.Bottom)
                                {
                                    _mapInfo.CreateTablePointsUseExpression(outputTableHandle, "ToX_DB", "ToY_DB");
                                }
                                else
                                {
                                    _mapInfo.CreateTablePointsUseExpression(outputTableHandle, "MidX_DB", "MidY_DB");
                                }

                                this._mapInfo.SaveTable(outputTableHandle);

                                this._mapInfo.DeleteTableField(outputTableHandle, "__Key_DB");

                                // add _3D suffix to Galrono reservided field names
                                string[] outputTableFields = _mapInfo.GetTableFieldArray(outputTableHandle);
                                // Fields whose names are in the reserved list get a _3D suffix;
                                // CreateEhfFile refers to the coordinate fields by their _3D
                                // names, so it must run after this rename.
                                for (int i = 0; i < outputTableFields.Length; i++)
                                {
                                    if (Galrono.Drillholes.QueryFactory.reservedFieldNames.Contains(outputTableFields[i]))
                                    {
                                        _mapInfo.RenameTableField(outputTableHandle, outputTableFields[i], outputTableFields[i] + "_3D");
                                    }
                                }

                                this._mapInfo.SaveTable(outputTableHandle);

                                // Create Mapper
                                if (_mapInfo.GetTableMapperID(outputTableHandle) <= 0)
                                {
                                    // A mapper is opened only when the table has none, and
                                    // DoEvents lets it appear before the .ehf file and the 3D
                                    // command follow.
                                    this._mapInfo.NewMapper(outputTableHandle);
                                    Application.DoEvents();
                                }

                                CreateEhfFile(outputTable, pp, collarIDFieldName);

                                if (checkBoxViewIn3D.Visible && checkBoxViewIn3D.Checked)
                                {
                                    // Create 3D points of DISC3D
                                    string cmd3D = "Create3DPoints;" + outputTableHandle;
                                    _mapInfo.DoMBXCommand("disc3d.mbx", cmd3D);
                                }
                            }
                        }
                    }
                    connection.Close();
                }

                Cursor.Current = Cursors.Default;
			}
			else
			{
				this._mapInfo.SaveTableAs(inputTable, outputTable);
			}

			return true;
		}

		/// <summary>
		/// The .ehf file sits beside the output and replaces its last three characters, e.g.
		/// Assay_Mid3D.tab becomes Assay_Mid3D.ehf; any earlier file is deleted first. The Line
		/// entry is the collar ID field name, which is empty when the source table had no metadata.
		/// </summary>
		private void CreateEhfFile(string outputTable, PointPosition pp, string collarIDFieldName)
		{
            string xField, yField, zField;
            
			if (pp == PointPosition.Top)
			{
				xField = "FromX_DB_3D";
				yField = "FromY_DB_3D";
				zField = "FromZ_DB_3D";
			}
			else if (pp == PointPosition.Bottom)
			{
				xField = "ToX_DB_3D";
				yField = "ToY_DB_3D";
				zField = "ToZ_DB_3D";
			}
			else
			{
				xField = "MidX_DB_3D";
				yField = "MidY_DB_3D";
				zField = "MidZ_DB_3D";
			}

			// Create an ehf file, to load this data in 3Dprocessor
			string ehfFileName = outputTable.Substring(0, outputTable.Length - 3) + "ehf";
			if (File.Exists(ehfFileName))
			{
				File.Delete(ehfFileName);
			}
			using (StreamWriter sw = new StreamWriter(ehfFileName))
			{
				sw.WriteLine("Version = 1.000000");
				sw.WriteLine("SpatialCoords Begin");
				sw.WriteLine(string.Format("\tX = \"{0}\"", xField));
				sw.WriteLine(string.Format("\tY = \"{0}\"", yField));
				sw.WriteLine(string.Format("\tZ = \"{0}\"", zField));
				sw.WriteLine("SpatialCoords End");
				sw.WriteLine("SpecialFields Begin");
				sw.WriteLine("\tLine = \"" + collarIDFieldName + "\"");
				sw.WriteLine("SpecialFields End");
				sw.Close();
			}
		}

		#endregion

		private void brandedTitleBar_HelpClick(object sender, EventArgs e)
		{
			// A hidden checkbox marks the coordinates-only mode set by SetCalculate3DCoordMode,
			// which uses its own help file and topic.
			if (this.checkBoxViewIn3D.Visible == false)
			{
				Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601111");
			}
			else
			{
				Help.ShowHelp(this, _mapInfo.HelpPath3D(), HelpNavigator.TopicId, "601112");
			}
		}

		/// <summary>
		/// Returns the selection name only when its base table is one of the project's assay
		/// tables; otherwise, or before any list has loaded, it returns an empty string.
		/// </summary>
		private string GetSelectionTable()
		{
			string tableName = string.Empty;

			// Is something selected?
			if (this._mapInfo.GetSelectionCount() > 0)
			{
				string selection = this._mapInfo.GetSelectionName();
				string baseTable = this._mapInfo.GetSelectionBaseTable();

				if (!string.IsNullOrEmpty(baseTable))
				{
					// Is the base table a valid assay table for the drillholes project?
					if (this._assayTables != null && this._assayTables.Contains(baseTable))
					{
						tableName = selection;
					}
				}
			}

			return tableName;
		}

		#region Validation code

		// Warn if the output file already exists and require a file name
		private void outputFileEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// An existing file only raises a warning, while an empty name raises an error and
			// cancels validation; a name that passes is replaced by the _mapInfo.ValidFilename
			// form of itself.
			string fileName = this.outputFileEdit.Text;
			if (File.Exists(fileName))
			{
				this._warningProvider.SetError(this.fileSelectBtn, Properties.Resources.WarningFileExists);
			}
			else
			{
				this._warningProvider.SetError(this.fileSelectBtn, string.Empty);
			}

			if (fileName.Length < 1)
			{
				this._errorProvider.SetError(this.fileSelectBtn, Properties.Resources.ErrorNoFilename);
				e.Cancel = true;
			}
			else
			{
				this._errorProvider.SetError(this.fileSelectBtn, string.Empty);
			}

			if (!e.Cancel)
			{
				this.outputFileEdit.Text = this._mapInfo.ValidFilename(fileName);
			}
		}

		#endregion

		/// <summary>
		/// Renames each column to the original field name held in the cache metadata, defaulting to
		/// its current name; when the table has no metadata nothing is renamed and an empty collar
		/// ID name is returned.
		/// </summary>
		private string SetupOutputFieldsFromTable(DataTable dataTable, DbConnection connection, string baseTable)
		{
			string collarIDFieldName = string.Empty;
			using (DbCommand cmd = connection.CreateCommand())
			{
				PropertyCollection propertyCollection = new PropertyCollection();
				int metadataResult = DbMetadata.GetTableMetadata(connection, baseTable, propertyCollection);

				//don't rename fields, if there are no metadata
				if (0 != metadataResult)
				{

					for (int i = 0; i < dataTable.Columns.Count; i++)
					{
						string currentFieldName = dataTable.Columns[i].ColumnName;
						string outputFieldName = (string)DbMetadata.GetMetadata(connection, baseTable, currentFieldName, DbMetadata.METADATA_ORIG_FIELD, currentFieldName);
						if (!string.IsNullOrEmpty(outputFieldName))
						{
							if ("CollarID_DB" == currentFieldName)
							{
								collarIDFieldName = outputFieldName;
							}
							dataTable.Columns[i].ColumnName = outputFieldName;
						}
					}
				}
			}

			return collarIDFieldName;
		}

		/// <summary>
		/// Shared by all three radio buttons and raised for both the button being cleared and the
		/// one being set, so the name is rebuilt twice per switch with the same result.
		/// </summary>
		private void radioButtonTop_CheckedChanged(object sender, EventArgs e)
		{
			SetOutputFileName();
		}

		private enum PointPosition
		{
			Top = 0,
			Midpoint = 1,
			Bottom = 2,
		}
	}
}
