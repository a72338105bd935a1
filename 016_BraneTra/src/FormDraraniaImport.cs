/*
 * Runs a two-step dialog that imports a SQL Server table or filtered query into the mapping host
 * as a .tab file. Load restores the saved projection, output folder, table exclusion list and last
 * connection, then fills the database list. Picking a database fills the table list. Picking a
 * table samples one row, which supplies the query builder's columns and decides whether
 * longitude/latitude columns allow a mappable result. Next moves to the output step. OK then
 * optionally writes a map catalog entry, registers or links the table through raw commands, and
 * opens it in a map or browser window.
 */
using BraneTra.Database;
using BraneTra.Properties;
using Galrono;
using Galrono.Windows;
using Galrono.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;

namespace BraneTra
{
	/// <summary>
	/// Depends on UtilityForm for the mapping connection (_mapInfo), the error provider, alert
	/// helpers and the settings save that the handlers below call.
	/// </summary>
	public class FormDraraniaImport : UtilityForm
	{
		private IContainer components;

		private BrandedTitleBar brandedTitleBar;

		private Button buttonCancel;

		private Button buttonOK;

		private GroupBox groupBoxSelectTables;

		private ComboBox comboBoxDatabase;

		private Label label1;

		private ComboBox comboBoxTable;

		private Label label7;

		private GroupBox groupBoxFilter;

		private QueryBuilderPanel queryBuilderPanel;

		private Panel panelFilter;

		private Panel panelOutput;

		private GroupBox groupBox2;

		private Label labelProjection;

		private Button buttonProjection;

		private CheckBox checkBoxMappable;

		private TextBox textBoxOutput;

		private Button buttonSave;

		private Label label11;

		private GroupBox groupBox1;

		private RadioButton radioButtonDownload;

		private CheckBox checkBoxCache;

		private RadioButton radioButtonLive;

		private Button buttonPrevious;

		private Button buttonNext;

		private SaveFileDialog saveFileDialog;

		private Button buttonAdvancedFilter;

		private Label labelSpatialDefined;

		private Label labelMappableWarning;

		private Label labelSymbol;

		private Galrono.Windows.PickSymbolButton pickSymbolButton;

		private CheckBox checkBoxMakeDefault;

		private string _defaultDirectory;

		/// <summary>
		/// Projection clause handed to the map catalog entry. Load replaces it with the saved
		/// default, and the projection picker or an existing catalog entry can overwrite it later.
		/// </summary>
		private string _projection = "Earth Projection 1, 104";

		private string _projectionNiceName = "Longitude / Latitude (WGS 84)";

		/// <summary>
		/// Holds a row only when SetAllowMappable found an existing catalog entry for _table.
		/// ImportTable writes a new entry only while this is null.
		/// </summary>
		private DataTable _mapCatalogEntry;

		private ServerConnection _connection;

		private string _table;

		private string _filename;

		/// <summary>
		/// Holds lowercased names, so UpdateTableList's lookup against lowercased table names
		/// ignores case.
		/// </summary>
		private List<string> _tableExclusionList = new List<string>();

		/// <summary>
		/// Both column names must match exactly, including case, among the sampled columns before
		/// the mappable option is enabled.
		/// </summary>
		private string _xCoord = "Longitude";

		private string _yCoord = "Latitude";

		private GroupBox groupBox3;

		/// <summary>
		/// Cleared when the saved connection lacked SQL credentials and the user was prompted.
		/// ImportTable then builds the ODBC string without the password.
		/// </summary>
		private bool _savePassword = true;

		public ServerConnection ServerConnection
		{
			get
			{
				return this._connection;
			}
			set
			{
				this._connection = value;
			}
		}

		public string Table
		{
			get
			{
				return this._table;
			}
			set
			{
				this._table = value;
				this.comboBoxTable.Text = value;
			}
		}

		public string Filename
		{
			get
			{
				return this._filename;
			}
			set
			{
				this._filename = value;
				this.textBoxOutput.Text = value;
			}
		}

		public FormDraraniaImport()
		{
			this.InitializeComponent();
			// The mapping connection is created here rather than in Load because the help and
			// projection handlers call into it.
			base._mapInfo = new MIConnection(false);
			base._mapInfo.InitConnection(false);
			base.ConnectMapInfo(true);
		}

		private void brandedTitleBar_HelpClick(object sender, EventArgs e)
		{
			Help.ShowHelp(this, base._mapInfo.HelpPath(), HelpNavigator.TopicId, "601009");
		}

		private void FormDraraniaImport_Load(object sender, EventArgs e)
		{
			string[] recentFiles;
			this._projection = Properties.Settings.Default.ProjectionDefault;
			this._projectionNiceName = Properties.Settings.Default.ProjectionDefaultNiceName;
			this.labelProjection.Text = this._projectionNiceName;
			this.SetAllowMappable(this.checkBoxMappable.Checked);
			this._defaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// RecentFiles is semicolon-separated, and its last entry supplies the default folder
			// if that folder still exists. For example, "a.tab;D:\Maps\b.tab" gives D:\Maps.
			// Otherwise the Personal folder is kept.
			if (Properties.Settings.Default.RecentFiles.Length > 0)
			{
				recentFiles = Properties.Settings.Default.RecentFiles.Split(new char[]
                {
					';'
				});
				string directoryName = System.IO.Path.GetDirectoryName(recentFiles[recentFiles.Length - 1]);
				if (System.IO.Directory.Exists(directoryName))
				{
					this._defaultDirectory = directoryName;
				}
			}
			this.LoadTableExclusionList();
			this._connection = new ServerConnection();
			if (Properties.Settings.Default.LastDatabase != null && Properties.Settings.Default.LastDatabase.Length > 0)
			{
				this._connection.SetConnectionStringEncrypted(Properties.Settings.Default.LastDatabase);
				// A saved SQL-login connection missing its user or password prompts for both.
				// Whether or not the prompt succeeds, the password is then kept out of the stored
				// import string.
				if (!this._connection.IntegratedSecurity && (this._connection.UserName == string.Empty || this._connection.Password == string.Empty))
				{
					string userName = this._connection.UserName;
					string password = string.Empty;
					if (ServerUtils.GetSQLAuthentication(this, ref userName, ref password))
					{
						this._connection.UserName = userName;
						this._connection.Password = password;
					}
					this._savePassword = false;
				}
				this.UpdateDatabaseList(this._connection);
			}
		}

		/// <summary>
		/// Reads the exclusion file beside the application, one name per line, skipping empty lines
		/// and lines starting with '#'. Any read error, such as a missing file, leaves the list as
		/// it was.
		/// </summary>
		private void LoadTableExclusionList()
		{
			try
			{
				string path = System.IO.Path.Combine(base.CurrentApplicationPath, "DraraNiaExclusions.txt");
				string[] lines = System.IO.File.ReadAllLines(path);
				for (int i = 0; i < lines.Length; i++)
				{
					string line = lines[i];
					if (line.Length > 0 && line[0] != '#')
					{
						this._tableExclusionList.Add(line.ToLower());
					}
				}
			}
			catch
			{
			}
		}

		private void UpdateDatabaseList(ServerConnection connection)
		{
			string[] databases = connection.GetDatabases();
			this.comboBoxDatabase.Items.Clear();
			if (databases != null)
			{
				for (int i = 0; i < databases.Length; i++)
				{
					string databaseName = databases[i];
					// Skips names beginning with lowercase "sys" and the exact name "msdb".
					// Reselecting the connection's database afterwards raises
					// SelectedIndexChanged, which loads that database's tables.
					if (!(databaseName.IndexOf("sys") == 0))
					{
						if (databaseName == null || !(databaseName == "msdb"))
						{
							this.comboBoxDatabase.Items.Add(databaseName);
						}
					}
				}
			}
			this.comboBoxDatabase.SelectedItem = connection.DatabaseName;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Runs the Validating handlers below, which require a selected table and a non-empty
			// output path.
			if (!base.ValidateChildren())
			{
				return;
			}
			if (this._connection == null)
			{
				base.AlertUser(Resources.ErrorBadConnection);
				return;
			}
			// The import result is not checked. Settings are saved and the form closes even on
			// failure, whose causes ImportTable or CreateDatabaseTable have already reported by
			// alert.
			this.ImportTable();
			base.SaveGalronoSettings(Properties.Settings.Default);
			base.Close();
		}

		/// <summary>
		/// Collects the step-two choices, creates the table, opens it as a map when mappable or as
		/// a browser otherwise, and records the file in RecentFiles. Returns true only if the
		/// window opened.
		/// </summary>
		private bool ImportTable()
		{
			this._filename = this.textBoxOutput.Text;
			string sqlQuery = this.queryBuilderPanel.SQLQuery;
			bool liveConnection = this.radioButtonLive.Checked;
			bool cacheLiveData = this.checkBoxCache.Checked;
			bool makeMappable = this.checkBoxMappable.Checked;
			string symbol = this.pickSymbolButton.Symbol;
			bool result = false;
			DataColumn[] columns = this.queryBuilderPanel.Columns;
			string connectionString;
			// Chooses the ODBC string that is embedded in the .tab file and used by the host.
			if (this._savePassword)
			{
				connectionString = this._connection.ConnectionStringODBC;
			}
			else
			{
				connectionString = this._connection.ConnectionStringODBCWithoutPassword;
			}
			// A new point catalog entry is written only for mappable imports of tables without
			// one. A failure is reported but the import still proceeds.
			if (makeMappable && this._mapCatalogEntry == null && !this._connection.SetMapCatalogEntryForPoints(this._table, this._projection, this._xCoord, this._yCoord, symbol))
			{
				base.AlertUser(Resources.ErrorCannotUpdateMapCatalog);
			}
			if (FormDraraniaImport.CreateDatabaseTable(this._filename, sqlQuery, connectionString, columns, liveConnection, cacheLiveData, makeMappable))
			{
				string tableAlias = MIConnection.Instance.OpenTable(this._filename);
				if (tableAlias.Length > 0)
				{
					if (makeMappable)
					{
						if (MIConnection.Instance.NewMapper(tableAlias))
						{
							result = true;
						}
					}
					else if (MIConnection.Instance.NewBrowser(tableAlias))
					{
						result = true;
					}
				}
				else
				{
					UtilityForm.AlertUser(null, MIConnection.Instance.LastErrorDescription());
				}
				// Appends the file with a ';' separator unless the text already occurs anywhere in
				// the list. That is a substring test, not an entry-by-entry match.
				if (Properties.Settings.Default.RecentFiles == null)
				{
					Properties.Settings.Default.RecentFiles = "";
				}
				if (Properties.Settings.Default.RecentFiles.IndexOf(this._filename) == -1)
				{
					if (Properties.Settings.Default.RecentFiles.Length > 0)
					{
						Properties.Settings.Default.RecentFiles += ";";
					}
					Properties.Settings.Default.RecentFiles += this._filename;
				}
				// The checkbox can only be checked when a new catalog entry was needed (see
				// SetAllowMappable), so only a projection the user could choose is saved.
				if (this.checkBoxMakeDefault.Checked)
				{
					Properties.Settings.Default.ProjectionDefault = this._projection;
					Properties.Settings.Default.ProjectionDefaultNiceName = this._projectionNiceName;
				}
			}
			return result;
		}

		/// <summary>
		/// Builds a raw host command from the query and runs it. The host table name is derived
		/// from the file name. The result is true when the command reports success.
		/// </summary>
		public static bool CreateDatabaseTable(string filename, string sqlQuery, string connectionString, DataColumn[] columns, bool liveConnection, bool cacheLiveData, bool makeMappable)
		{
			bool result = false;
			MIConnection instance = MIConnection.Instance;
			string tableName = instance.TableNameFromFilename(filename);
			string query;
			if (makeMappable)
			{
				// Adds the spatial column after the select list. Every " FROM " is replaced, so
				// "SELECT [A] FROM [T]" becomes "SELECT [A],[OBJECT] FROM [T]".
				query = sqlQuery.Replace(" FROM ", ",[OBJECT] FROM ");
			}
			else
			{
				query = sqlQuery;
			}
			// Each bracket becomes two double quotes, turning the example into ""A"",""OBJECT""
			// FROM ""T"". That form can sit inside the double-quoted TABLE or Server Link argument
			// below.
			query = query.Replace("[", "\"\"");
			query = query.Replace("]", "\"\"");
			// Live mode registers a table that reads through ODBC, with caching on or off.
			// Otherwise Server Link Table downloads the rows into the file.
			if (liveConnection)
			{
				string cacheSetting = cacheLiveData ? "ON" : "OFF";
				string registerCommand = string.Format("Register Table \"{0}\" TYPE ODBC TABLE \"{1}\" CONNECTION \"{2}\" toolkit \"ODBC\" CACHE {3} Autokey ON Versioned Off Into \"{4}\"", tableName, query, connectionString, cacheSetting, filename);
				result = instance.DoRaw(registerCommand);
				if (!result)
				{
					UtilityForm.AlertUser(null, instance.LastErrorDescription());
				}
			}
			else
			{
				string linkCommand = string.Format("Server Link Table \"{0}\" Using \"{1}\" Toolkit \"ODBC\" Into \"{2}\" Autokey ON File \"{3}\"", query, connectionString, tableName, filename);
				result = instance.DoRaw(linkCommand);
				if (!result)
				{
					UtilityForm.AlertUser(null, instance.LastErrorDescription());
				}
			}
			return result;
		}

		/// <summary>
		/// Maps a .NET column type to a host column type string. A string column with no length
		/// limit (MaxLength below 1) is given MaxLength 100, which changes the passed column, and
		/// becomes Char(100). Unlisted types, such as decimal or long, become Char(255).
		/// </summary>
		public static string ColumnTypeForDataColumn(DataColumn column)
		{
			Type dataType = column.DataType;
			if (dataType == typeof(string))
			{
				if (column.MaxLength < 1)
				{
					column.MaxLength = 100;
				}
				return string.Format("Char({0})", column.MaxLength);
			}
			if (dataType == typeof(DateTime))
			{
				return "Date";
			}
			if (dataType == typeof(double))
			{
				return "Float";
			}
			if (dataType == typeof(int))
			{
				return "Integer";
			}
			if (dataType == typeof(bool))
			{
				return "Logical";
			}
			if (dataType == typeof(short))
			{
				return "SmallInt";
			}
			return string.Format("Char({0})", 255);
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void comboBoxDatabase_SelectedIndexChanged(object sender, EventArgs e)
		{
			string databaseName = this.comboBoxDatabase.SelectedItem as string;
			if (databaseName != null)
			{
				this._connection.DatabaseName = databaseName;
				this.UpdateTableList(this._connection);
			}
		}

		private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Fires whenever the table selection changes. Stores the chosen table and points the
			// query builder at it.
			string tableName = this.comboBoxTable.SelectedItem.ToString();
			SqlDataAdapter sqlDataAdapter = null;
			DataSet dataSet = null;
			List<DataColumn> list = new List<DataColumn>();
			this.queryBuilderPanel.DbConnection = this._connection.Connection(false);
			this.queryBuilderPanel.Table = this.comboBoxTable.SelectedItem.ToString();
			try
			{
				try
				{
					this.Cursor = Cursors.WaitCursor;
					// Reads at most one row just to get the schema. Closing brackets are doubled
					// for bracket quoting, so Q]1 becomes [Q]]1]. If this fails, the alert shows
					// and the column list stays empty, which also disables the mappable option.
					sqlDataAdapter = new SqlDataAdapter(string.Format("SELECT TOP 1 * FROM [{0}]", tableName.Replace("]", "]]")), this._connection.ConnectionString);
					dataSet = new DataSet();
					sqlDataAdapter.Fill(dataSet, 0, 1, tableName);
					sqlDataAdapter.Dispose();
					sqlDataAdapter = null;
					foreach (DataColumn dataColumn in dataSet.Tables[0].Columns)
					{
						list.Add(dataColumn);
					}
				}
				catch (Exception ex)
				{
					base.AlertUser(ex.Message);
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
				if (sqlDataAdapter != null)
				{
					sqlDataAdapter.Dispose();
				}
				if (dataSet != null)
				{
					dataSet.Dispose();
				}
			}
			this._table = tableName;
			// Warns when either of these two table names is chosen, compared without case.
			if (string.Compare(tableName, "Profile", true) == 0 || string.Compare(tableName, "ProfileNumeric", true) == 0)
			{
				base.AlertUser(string.Format(Resources.WarningLargeTable_0, tableName));
			}
			this.queryBuilderPanel.Columns = list.ToArray();
			bool hasXColumn = false;
			bool hasYColumn = false;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].ColumnName == this._xCoord)
				{
					hasXColumn = true;
				}
				if (list[i].ColumnName == this._yCoord)
				{
					hasYColumn = true;
				}
			}
			// Setting Checked raises CheckedChanged when the value changes, so SetAllowMappable
			// refreshes the projection controls for the new table.
			this.checkBoxMappable.Enabled = (hasXColumn && hasYColumn);
			this.checkBoxMappable.Checked = this.checkBoxMappable.Enabled;
		}

		/// <summary>
		/// Rebuilds the table list in this order: exclusion file, the "sys"/"Sys" prefix rule, the
		/// fixed skip list, then the type filters from the advanced settings.
		/// </summary>
		private void UpdateTableList(ServerConnection connection)
		{
			DataSet tables = connection.GetTables();
			bool showDatabaseTables = Properties.Settings.Default.ShowDatabaseTables;
			bool showSystemTables = Properties.Settings.Default.ShowSystemTables;
			bool showViewTables = Properties.Settings.Default.ShowViewTables;
			this.comboBoxTable.Items.Clear();
			if (tables != null)
			{
				bool isSystemTable = false;
				foreach (DataRow dataRow in tables.Tables[0].Rows)
				{
					string tableName = dataRow[0].ToString();
					if (!this._tableExclusionList.Contains(tableName.ToLower()))
					{
						// Tables whose names start with "sys" or "Sys" are dropped unless system
						// tables are shown. When shown, they bypass the TABLE_TYPE check below.
						if (tableName.IndexOf("sys") == 0 || tableName.IndexOf("Sys") == 0)
						{
							if (!showSystemTables)
							{
								continue;
							}
							isSystemTable = true;
						}
						else
						{
							isSystemTable = false;
						}
						if (tableName != null && (tableName == "AuditLog" || tableName == "dsAdmin" || tableName == "Event" || tableName == "Tasks" || tableName == "ImportSpec" || tableName == "ImportSpecFields" || tableName == "rbFIELD" || tableName == "rbFOLDER" || tableName == "rbITEM" || tableName == "rbJOIN" || tableName == "rbTABLE"))
						{
							continue;
						}
						if (showSystemTables && isSystemTable != false)
						{
							this.comboBoxTable.Items.Add(tableName);
						}
						else
						{
							// A table that is neither a system table nor shown by its TABLE_TYPE
							// containing BASE or VIEW is left out.
							if (showDatabaseTables && dataRow["TABLE_TYPE"].ToString().IndexOf("BASE") >= 0)
							{
								this.comboBoxTable.Items.Add(tableName);
								continue;
							}
							if (showViewTables && dataRow["TABLE_TYPE"].ToString().IndexOf("VIEW") >= 0)
							{
								this.comboBoxTable.Items.Add(tableName);
							}
						}
					}
				}
			}
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			if (this.comboBoxTable.SelectedItem == null)
			{
				base.AlertUser(Resources.ErrorSelectTableAndField);
				return;
			}
			string tableName = this.comboBoxTable.SelectedItem.ToString();
			if (tableName == null || tableName.Length < 1)
			{
				base.AlertUser(Resources.ErrorSelectTableAndField);
				return;
			}
			// An empty query from the builder blocks step two, with the same message as a missing
			// table.
			if (this.queryBuilderPanel.SQLQuery.Length < 1)
			{
				base.AlertUser(Resources.ErrorSelectTableAndField);
				return;
			}
			if (this.textBoxOutput.Text.Length < 1)
			{
				// Only an empty output box gets the default name, for example
				// Documents\Parcels.tab for table Parcels. A path the user entered earlier
				// survives Previous and Next.
				this.textBoxOutput.Text = System.IO.Path.Combine(this._defaultDirectory, string.Format("{0}.tab", tableName));
				this.textBoxOutput.SelectionStart = this.textBoxOutput.Text.Length;
			}
			this.panelFilter.Visible = false;
			this.buttonNext.Visible = false;
			this.panelOutput.Visible = true;
			this.buttonPrevious.Visible = true;
			this.Text = Resources.ImportDialogTitleStep2;
			this.buttonOK.Visible = true;
			// Re-applies the mappable state, since the catalog lookup depends on the table chosen
			// in step one.
			this.SetAllowMappable(this.checkBoxMappable.Checked);
		}

		private void buttonPrevious_Click(object sender, EventArgs e)
		{
			this.panelOutput.Visible = false;
			this.buttonPrevious.Visible = false;
			this.buttonOK.Visible = false;
			this.panelFilter.Visible = true;
			this.buttonNext.Visible = true;
			this.Text = Resources.ImportDialogTitleStep1;
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			this.saveFileDialog.FileName = this.textBoxOutput.Text;
			if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.textBoxOutput.Text = this.saveFileDialog.FileName;
				this.textBoxOutput.SelectionStart = 999;
			}
		}

		private void buttonProjection_Click(object sender, EventArgs e)
		{
			string projection;
			string projectionNiceName;
			if (this._mapInfo.GetProjection(out projection, out projectionNiceName))
			{
				this._projection = projection;
				this._projectionNiceName = projectionNiceName;
				// Picker values without "nonearth", in any case, get the "Earth Projection"
				// prefix. For example, "n, m" becomes "Earth Projection n, m".
				if (this._projection.ToLower().IndexOf("nonearth") == -1)
				{
					this._projection = string.Format("Earth Projection {0}", this._projection);
				}
				this.labelProjection.Text = this._projectionNiceName;
			}
		}

		private void checkBoxMappable_CheckedChanged(object sender, EventArgs e)
		{
			this.SetAllowMappable(this.checkBoxMappable.Checked);
		}

		/// <summary>
		/// With mappable on, looks up the table's catalog entry. An existing entry supplies the
		/// projection from its first row's COORDINATESYSTEM, shows the already-defined label, and
		/// locks the projection, symbol and default controls. A missing entry enables those
		/// controls and shows the warning. With mappable off, the projection label is hidden and
		/// these controls are disabled.
		/// </summary>
		private void SetAllowMappable(bool allowMappable)
		{
			bool newCatalogEntry = false;
			if (allowMappable)
			{
				if (!this._connection.GetMapCatalogEntry(this._table, out this._mapCatalogEntry))
				{
					this.labelSpatialDefined.Visible = false;
					newCatalogEntry = true;
					this._mapCatalogEntry = null;
				}
				else
				{
					this._projection = this._mapCatalogEntry.Rows[0]["COORDINATESYSTEM"].ToString();
					this._projectionNiceName = this._projection;
					this.labelProjection.Text = this._projectionNiceName;
					newCatalogEntry = false;
					this.labelSpatialDefined.Visible = true;
				}
			}
			else
			{
				newCatalogEntry = false;
			}
			this.buttonProjection.Enabled = newCatalogEntry;
			this.labelProjection.Visible = allowMappable;
			this.labelProjection.Enabled = newCatalogEntry;
			this.labelSymbol.Enabled = newCatalogEntry;
			this.pickSymbolButton.Enabled = newCatalogEntry;
			this.checkBoxMakeDefault.Enabled = newCatalogEntry;
			if (!this.checkBoxMakeDefault.Enabled)
			{
				// Unchecking here keeps ImportTable from saving a projection default the user
				// could not edit.
				this.checkBoxMakeDefault.Checked = false;
			}
			this.labelMappableWarning.Visible = newCatalogEntry;
			this.labelMappableWarning.Enabled = allowMappable;
		}

		private void radioButtonLive_CheckedChanged(object sender, EventArgs e)
		{
			// Caching applies only to live registration, so the option is usable only in that
			// mode.
			this.checkBoxCache.Enabled = this.radioButtonLive.Checked;
		}

		private void buttonAdvancedFilter_Click(object sender, EventArgs e)
		{
			FormAdvancedTableFilter formAdvancedTableFilter = new FormAdvancedTableFilter();
			formAdvancedTableFilter.ShowDatabaseTables = Properties.Settings.Default.ShowDatabaseTables;
			formAdvancedTableFilter.ShowSystemTables = Properties.Settings.Default.ShowSystemTables;
			formAdvancedTableFilter.ShowViewTables = Properties.Settings.Default.ShowViewTables;
			// The filter settings change only on OK, after which the table list is rebuilt with
			// them.
			if (formAdvancedTableFilter.ShowDialog(this) == DialogResult.OK)
			{
				Properties.Settings.Default.ShowDatabaseTables = formAdvancedTableFilter.ShowDatabaseTables;
				Properties.Settings.Default.ShowSystemTables = formAdvancedTableFilter.ShowSystemTables;
				Properties.Settings.Default.ShowViewTables = formAdvancedTableFilter.ShowViewTables;
				this.UpdateTableList(this._connection);
			}
		}

		private void textBoxOutput_Validating(object sender, CancelEventArgs e)
		{
			if (this.textBoxOutput.Text.Length < 1)
			{
				// Cancelling the event makes ValidateChildren in buttonOK_Click fail, so OK does
				// nothing while the path is empty.
				this._errorProvider.SetError(this.textBoxOutput, Resources.ErrorOutputTableBad);
				e.Cancel = true;
				return;
			}
			this._errorProvider.SetError(this.textBoxOutput, string.Empty);
		}

		private void comboBoxTable_Validating(object sender, CancelEventArgs e)
		{
			// SelectedIndex is -1 when nothing is chosen, which blocks OK the same way.
			if (this.comboBoxTable.SelectedIndex < 0)
			{
				this._errorProvider.SetError(this.comboBoxTable, Resources.ErrorTableMissing);
				e.Cancel = true;
				return;
			}
			this._errorProvider.SetError(this.comboBoxTable, string.Empty);
		}

		private void comboBoxPointX_Validating(object sender, CancelEventArgs e)
		{
		}

		private void comboBoxPointY_Validating(object sender, CancelEventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only on explicit disposal, not from a finalizer.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sizes, positions and texts come from the form's resources. AutoValidate
		/// EnableAllowFocusChange lets focus leave an invalid field, and the ValidateChildren call
		/// on OK still enforces the checks. Download mode is preselected, so the cache checkbox is
		/// only enabled once Live is chosen.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDraraniaImport));
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxSelectTables = new System.Windows.Forms.GroupBox();
			this.buttonAdvancedFilter = new System.Windows.Forms.Button();
			this.comboBoxDatabase = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxTable = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBoxFilter = new System.Windows.Forms.GroupBox();
			this.queryBuilderPanel = new BraneTra.Database.QueryBuilderPanel();
			this.panelFilter = new System.Windows.Forms.Panel();
			this.panelOutput = new System.Windows.Forms.Panel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBoxMakeDefault = new System.Windows.Forms.CheckBox();
			this.labelSymbol = new System.Windows.Forms.Label();
			this.pickSymbolButton = new Galrono.Windows.PickSymbolButton();
			this.labelMappableWarning = new System.Windows.Forms.Label();
			this.labelSpatialDefined = new System.Windows.Forms.Label();
			this.labelProjection = new System.Windows.Forms.Label();
			this.buttonProjection = new System.Windows.Forms.Button();
			this.checkBoxMappable = new System.Windows.Forms.CheckBox();
			this.textBoxOutput = new System.Windows.Forms.TextBox();
			this.buttonSave = new System.Windows.Forms.Button();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButtonDownload = new System.Windows.Forms.RadioButton();
			this.checkBoxCache = new System.Windows.Forms.CheckBox();
			this.radioButtonLive = new System.Windows.Forms.RadioButton();
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)this._errorProvider).BeginInit();
			((System.ComponentModel.ISupportInitialize)this._warningProvider).BeginInit();
			this.groupBoxSelectTables.SuspendLayout();
			this.groupBoxFilter.SuspendLayout();
			this.panelFilter.SuspendLayout();
			this.panelOutput.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this._imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("_imageList.ImageStream");
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
			this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Trimble;
			resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
			this.brandedTitleBar.Image = Resources.drarania;
			this.brandedTitleBar.ImageWidth = 47;
			this.brandedTitleBar.Name = "brandedTitleBar";
			this.brandedTitleBar.ShowHelp = true;
			this.brandedTitleBar.SizeMode = PictureBoxSizeMode.Zoom;
			this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
			this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			resources.ApplyResources(this.groupBoxSelectTables, "groupBoxSelectTables");
			this.groupBoxSelectTables.Controls.Add(this.buttonAdvancedFilter);
			this.groupBoxSelectTables.Controls.Add(this.comboBoxDatabase);
			this.groupBoxSelectTables.Controls.Add(this.label1);
			this.groupBoxSelectTables.Controls.Add(this.comboBoxTable);
			this.groupBoxSelectTables.Controls.Add(this.label7);
			this.groupBoxSelectTables.Name = "groupBoxSelectTables";
			this.groupBoxSelectTables.TabStop = false;
			resources.ApplyResources(this.buttonAdvancedFilter, "buttonAdvancedFilter");
			this.buttonAdvancedFilter.Name = "buttonAdvancedFilter";
			this.buttonAdvancedFilter.UseVisualStyleBackColor = true;
			this.buttonAdvancedFilter.Click += new System.EventHandler(this.buttonAdvancedFilter_Click);
			resources.ApplyResources(this.comboBoxDatabase, "comboBoxDatabase");
			this.comboBoxDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDatabase.FormattingEnabled = true;
			this.comboBoxDatabase.Name = "comboBoxDatabase";
			this.comboBoxDatabase.SelectedIndexChanged += new System.EventHandler(this.comboBoxDatabase_SelectedIndexChanged);
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Name = "label1";
			resources.ApplyResources(this.comboBoxTable, "comboBoxTable");
			this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTable.FormattingEnabled = true;
			this.comboBoxTable.Name = "comboBoxTable";
			this.comboBoxTable.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxTable_Validating);
			this.comboBoxTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxTable_SelectedIndexChanged);
			resources.ApplyResources(this.label7, "label7");
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Name = "label7";
			resources.ApplyResources(this.groupBoxFilter, "groupBoxFilter");
			this.groupBoxFilter.Controls.Add(this.queryBuilderPanel);
			this.groupBoxFilter.Name = "groupBoxFilter";
			this.groupBoxFilter.TabStop = false;
			resources.ApplyResources(this.queryBuilderPanel, "queryBuilderPanel");
			this.queryBuilderPanel.BackColor = System.Drawing.Color.Transparent;
			this.queryBuilderPanel.Columns = null;
			this.queryBuilderPanel.DbConnection = null;
			this.queryBuilderPanel.Name = "queryBuilderPanel";
			this.queryBuilderPanel.SelectedColumns = new string[0];
			this.queryBuilderPanel.Table = "";
			resources.ApplyResources(this.panelFilter, "panelFilter");
			this.panelFilter.Controls.Add(this.groupBoxSelectTables);
			this.panelFilter.Controls.Add(this.groupBoxFilter);
			this.panelFilter.Name = "panelFilter";
			resources.ApplyResources(this.panelOutput, "panelOutput");
			this.panelOutput.Controls.Add(this.groupBox2);
			this.panelOutput.Controls.Add(this.groupBox1);
			this.panelOutput.Name = "panelOutput";
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.checkBoxMakeDefault);
			this.groupBox2.Controls.Add(this.labelSymbol);
			this.groupBox2.Controls.Add(this.pickSymbolButton);
			this.groupBox2.Controls.Add(this.labelMappableWarning);
			this.groupBox2.Controls.Add(this.labelSpatialDefined);
			this.groupBox2.Controls.Add(this.labelProjection);
			this.groupBox2.Controls.Add(this.buttonProjection);
			this.groupBox2.Controls.Add(this.checkBoxMappable);
			this.groupBox2.Controls.Add(this.textBoxOutput);
			this.groupBox2.Controls.Add(this.buttonSave);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			resources.ApplyResources(this.checkBoxMakeDefault, "checkBoxMakeDefault");
			this.checkBoxMakeDefault.Name = "checkBoxMakeDefault";
			this.checkBoxMakeDefault.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.labelSymbol, "labelSymbol");
			this.labelSymbol.Name = "labelSymbol";
			resources.ApplyResources(this.pickSymbolButton, "pickSymbolButton");
			this.pickSymbolButton.Name = "pickSymbolButton";
			this.pickSymbolButton.Symbol = "Symbol(50,32896,11,\"MapInfo Symbols\", 0, 0)";
			resources.ApplyResources(this.labelMappableWarning, "labelMappableWarning");
			this.labelMappableWarning.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelMappableWarning.Name = "labelMappableWarning";
			resources.ApplyResources(this.labelSpatialDefined, "labelSpatialDefined");
			this.labelSpatialDefined.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.labelSpatialDefined.Name = "labelSpatialDefined";
			resources.ApplyResources(this.labelProjection, "labelProjection");
			this.labelProjection.Name = "labelProjection";
			resources.ApplyResources(this.buttonProjection, "buttonProjection");
			this.buttonProjection.Name = "buttonProjection";
			this.buttonProjection.UseVisualStyleBackColor = true;
			this.buttonProjection.Click += new System.EventHandler(this.buttonProjection_Click);
			resources.ApplyResources(this.checkBoxMappable, "checkBoxMappable");
			this.checkBoxMappable.Name = "checkBoxMappable";
			this.checkBoxMappable.UseVisualStyleBackColor = true;
			this.checkBoxMappable.CheckedChanged += new System.EventHandler(this.checkBoxMappable_CheckedChanged);
			resources.ApplyResources(this.textBoxOutput, "textBoxOutput");
			this.textBoxOutput.Name = "textBoxOutput";
			this.textBoxOutput.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxOutput_Validating);
			resources.ApplyResources(this.buttonSave, "buttonSave");
			this.buttonSave.Image = Resources.saveHS;
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			resources.ApplyResources(this.label11, "label11");
			this.label11.BackColor = System.Drawing.Color.Transparent;
			this.label11.Name = "label11";
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.radioButtonDownload);
			this.groupBox1.Controls.Add(this.checkBoxCache);
			this.groupBox1.Controls.Add(this.radioButtonLive);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			resources.ApplyResources(this.radioButtonDownload, "radioButtonDownload");
			this.radioButtonDownload.BackColor = System.Drawing.Color.Transparent;
			this.radioButtonDownload.Checked = true;
			this.radioButtonDownload.Name = "radioButtonDownload";
			this.radioButtonDownload.TabStop = true;
			this.radioButtonDownload.UseVisualStyleBackColor = false;
			resources.ApplyResources(this.checkBoxCache, "checkBoxCache");
			this.checkBoxCache.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxCache.Name = "checkBoxCache";
			this.checkBoxCache.UseVisualStyleBackColor = false;
			resources.ApplyResources(this.radioButtonLive, "radioButtonLive");
			this.radioButtonLive.BackColor = System.Drawing.Color.Transparent;
			this.radioButtonLive.Name = "radioButtonLive";
			this.radioButtonLive.UseVisualStyleBackColor = false;
			this.radioButtonLive.CheckedChanged += new System.EventHandler(this.radioButtonLive_CheckedChanged);
			resources.ApplyResources(this.buttonPrevious, "buttonPrevious");
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.UseVisualStyleBackColor = true;
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			resources.ApplyResources(this.buttonNext, "buttonNext");
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			this.saveFileDialog.DefaultExt = "TAB";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			base.Controls.Add(this.groupBox3);
			base.Controls.Add(this.buttonPrevious);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.brandedTitleBar);
			base.Controls.Add(this.buttonOK);
			base.Controls.Add(this.buttonNext);
			base.Controls.Add(this.panelOutput);
			base.Controls.Add(this.panelFilter);
			base.Name = "FormDraraniaImport";
			this.Load += new System.EventHandler(this.FormDraraniaImport_Load);
			((System.ComponentModel.ISupportInitialize)this._errorProvider).EndInit();
			((System.ComponentModel.ISupportInitialize)this._warningProvider).EndInit();
			this.groupBoxSelectTables.ResumeLayout(false);
			this.groupBoxSelectTables.PerformLayout();
			this.groupBoxFilter.ResumeLayout(false);
			this.panelFilter.ResumeLayout(false);
			this.panelOutput.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
