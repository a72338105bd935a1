/*
 * Builds a new drillhole project from a chosen subset of the current project's holes. On load, the
 * form fills one list with collar IDs from the collar table and any separate trench collar table,
 * and a second list with the optional tables that can be exported. It also suggests a new project
 * name and a sibling output directory. When OK is pressed, the selected IDs are written to a
 * temporary one-column table. Each collar, survey and downhole table is then filtered against that
 * table through SaveTableSubset, while plan and other tables are copied whole. Each collar,
 * survey, downhole and plan output is registered in xs_projects, and the new project is registered
 * in xs_mngr; progress lines go to the report box, which is coloured at the end.
 */
using Galrono;
using Galrono.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SubsetDrillholes {
	/// <summary>
	/// Summary description for SubsetDrillholeForm.
	/// </summary>
	public class SubsetDrillholeForm : UtilityForm {
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button okBtn;
		/// <summary>
		/// Holds every collar ID from the collar table and any separate trench collar table; the
		/// selected items become the rows of the temporary subset table.
		/// </summary>
		private System.Windows.Forms.ListBox drillholeListBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox projectNameText;
		private System.Windows.Forms.GroupBox reportGroupBox;
		private System.Windows.Forms.RichTextBox reportTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox projectDirectoryText;
		private System.Windows.Forms.Button selectDirBtn;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private System.Windows.Forms.TextBox suffixText;
		private System.Windows.Forms.Label suffixLabel;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Holds table names, not paths, except for the section-line entry; okBtn_Click keeps an
		/// optional table only if its name is still selected here.
		/// </summary>
		private System.Windows.Forms.ListBox includedFilesList;
		private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
		private System.ComponentModel.IContainer components;

		#region Non-Generated Member Variables
		/// <summary>
		/// The drillhole project name read at load time; used to detect a project switch on
		/// activation and to build the SectionLines_&lt;name&gt;.tab file name.
		/// </summary>
		private string _strProjectName = "";
		/// <summary>
		/// Stays true unless loading fails while the form is owner parented, in which case the form
		/// is kept open and callers read LoadedSuccessfully instead.
		/// </summary>
		private bool _loadedSuccessfully = true;
		#endregion

		public SubsetDrillholeForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Constructor must ensure that Discover and the Drillhole module are running
			_mapInfo = new MIConnection();
			// The connection must exist before the module check, and Load also relies on it; if
			// the drillhole module is not running, the message is shown and the application is
			// asked to exit straight from the constructor.
			ConnectMapInfo(true);
			if (!_mapInfo.GetDrillholeModuleRunning()) {
				AlertUser(Resource.DrillholeMustBeRunning);
				Application.Exit();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Only managed components are released here; the base class disposes the rest.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubsetDrillholeForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.drillholeListBox = new System.Windows.Forms.ListBox();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okBtn = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.includedFilesList = new System.Windows.Forms.ListBox();
			this.label3 = new System.Windows.Forms.Label();
			this.suffixText = new System.Windows.Forms.TextBox();
			this.suffixLabel = new System.Windows.Forms.Label();
			this.selectDirBtn = new System.Windows.Forms.Button();
			this.projectDirectoryText = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.projectNameText = new System.Windows.Forms.TextBox();
			this.reportGroupBox = new System.Windows.Forms.GroupBox();
			this.reportTextBox = new System.Windows.Forms.RichTextBox();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.reportGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.drillholeListBox);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// drillholeListBox
			// 
			resources.ApplyResources(this.drillholeListBox, "drillholeListBox");
			this.drillholeListBox.Name = "drillholeListBox";
			this._toolTip.SetToolTip(this.drillholeListBox, resources.GetString("drillholeListBox.ToolTip"));
			this.drillholeListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.toolTip.SetToolTip(this.drillholeListBox, resources.GetString("drillholeListBox.ToolTip1"));
			// 
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// okBtn
			// 
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.Name = "okBtn";
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.includedFilesList);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.suffixText);
			this.groupBox2.Controls.Add(this.suffixLabel);
			this.groupBox2.Controls.Add(this.selectDirBtn);
			this.groupBox2.Controls.Add(this.projectDirectoryText);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.projectNameText);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// includedFilesList
			// 
			resources.ApplyResources(this.includedFilesList, "includedFilesList");
			this.includedFilesList.Name = "includedFilesList";
			this._toolTip.SetToolTip(this.includedFilesList, resources.GetString("includedFilesList.ToolTip"));
			this.includedFilesList.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.toolTip.SetToolTip(this.includedFilesList, resources.GetString("includedFilesList.ToolTip1"));
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Name = "label3";
			// 
			// suffixText
			// 
			resources.ApplyResources(this.suffixText, "suffixText");
			this.suffixText.Name = "suffixText";
			this.toolTip.SetToolTip(this.suffixText, resources.GetString("suffixText.ToolTip"));
			this._toolTip.SetToolTip(this.suffixText, resources.GetString("suffixText.ToolTip1"));
			// 
			// suffixLabel
			// 
			resources.ApplyResources(this.suffixLabel, "suffixLabel");
			this.suffixLabel.Name = "suffixLabel";
			// 
			// selectDirBtn
			// 
			resources.ApplyResources(this.selectDirBtn, "selectDirBtn");
			this.selectDirBtn.ImageList = this._imageList;
			this.selectDirBtn.Name = "selectDirBtn";
			this._toolTip.SetToolTip(this.selectDirBtn, resources.GetString("selectDirBtn.ToolTip"));
			this.toolTip.SetToolTip(this.selectDirBtn, resources.GetString("selectDirBtn.ToolTip1"));
			this.selectDirBtn.Click += new System.EventHandler(this.selectDirBtn_Click);
			// 
			// projectDirectoryText
			// 
			resources.ApplyResources(this.projectDirectoryText, "projectDirectoryText");
			this.projectDirectoryText.Name = "projectDirectoryText";
			this.toolTip.SetToolTip(this.projectDirectoryText, resources.GetString("projectDirectoryText.ToolTip"));
			this._toolTip.SetToolTip(this.projectDirectoryText, resources.GetString("projectDirectoryText.ToolTip1"));
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// projectNameText
			// 
			resources.ApplyResources(this.projectNameText, "projectNameText");
			this.projectNameText.Name = "projectNameText";
			this.toolTip.SetToolTip(this.projectNameText, resources.GetString("projectNameText.ToolTip"));
			this._toolTip.SetToolTip(this.projectNameText, resources.GetString("projectNameText.ToolTip1"));
			this.projectNameText.TextChanged += new System.EventHandler(this.projectNameText_TextChanged);
			// 
			// reportGroupBox
			// 
			resources.ApplyResources(this.reportGroupBox, "reportGroupBox");
			this.reportGroupBox.Controls.Add(this.reportTextBox);
			this.reportGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.reportGroupBox.Name = "reportGroupBox";
			this.reportGroupBox.TabStop = false;
			// 
			// reportTextBox
			// 
			resources.ApplyResources(this.reportTextBox, "reportTextBox");
			this.reportTextBox.Name = "reportTextBox";
			this.reportTextBox.ReadOnly = true;
			this.toolTip.SetToolTip(this.reportTextBox, resources.GetString("reportTextBox.ToolTip"));
			this._toolTip.SetToolTip(this.reportTextBox, resources.GetString("reportTextBox.ToolTip1"));
			// 
			// folderBrowserDialog
			// 
			resources.ApplyResources(this.folderBrowserDialog, "folderBrowserDialog");
			// 
			// toolTip
			// 
			this.toolTip.ShowAlways = true;
			// 
			// brandedTitleBar
			// 
			this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Drillholes;
			resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
			this.brandedTitleBar.Image = global::SubsetDrillholes.Resource.SubsetDrillhole;
			this.brandedTitleBar.ImageWidth = 70;
			this.brandedTitleBar.Name = "brandedTitleBar";
			this.brandedTitleBar.ShowHelp = true;
			this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
			this.brandedTitleBar.HelpClick += new System.EventHandler(this.helpBtn_Click);
			// 
			// SubsetDrillholeForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.brandedTitleBar);
			this.Controls.Add(this.reportGroupBox);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okBtn);
			this.Name = "SubsetDrillholeForm";
			this.Activated += new System.EventHandler(this.SubsetDrillholeForm_Activated);
			this.Load += new System.EventHandler(this.SubsetDrillholeForm_Load);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.reportGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		private void okBtn_Click(object sender, System.EventArgs e) {
			#region Declare and Initialize Variables

			// Table names from the drillhole module; an entry is blanked rather than removed when
			// it is unchecked, so later loops skip blank entries by length.
			string[] strDownholeArray;
			string[] strOtherArray;
			List<string> completeList = new List<string>();
			string strCollarTable, strSurveyTable, strTopoPlanTable, strGeologyPlanTable;
			// Name of the temporary table that holds the selected collar IDs; it is closed first,
			// recreated, filled and deleted at the end of this handler.
			string strCollarSubset = "_CollarSubsetSelection";
			string strWhere = "";
			string strColumnName;
			// The column arrays line up position by position with arrFieldValues; index 0 keeps
			// the project name for every insert, while indexes 1 and 2 are overwritten for each
			// exported table.
			string[] projectColumnNames = { "Project_Name", "Table_Name", "Table_Type" };
			string[] managerColumnNames = { "Project", "Path", "Section" };
			object[] arrFieldValues = new object[3];
			const string PROJECTS_TABLE = "xs_projects";
			const string MANAGER_TABLE = "xs_mngr";
			const string MATCHING_PROJECTS_TABLE = "_matchingProjects";
			int nProjectRows;
			string strTrenchCollar;
			string strTrenchSurveyTable;
			int nDownholeTable;
			int iOtherTables;
			int m;
			// Every file in this list is copied during clean up with the old project name in its
			// file name swapped for the new one, and copy errors are ignored.
			List<string> uncopyableFiles = new List<string>();
			string strNewTable;
			string strError;
			string[] sTableFiles;
			string strConnectTable;
			string strShapeTable;
			string strShapeTablePath;

			#endregion Declare and Initialize Variables

			#region Validate Input

			// Validate Input
			if (drillholeListBox.SelectedItems.Count < 1) {
				// Each check returns early before anything is written, so a rejected click leaves
				// the tables and the disk untouched.
				AlertUser(Resource.MissingCollarSelection);
				return;
			}
			if (projectNameText.Text.Length < 1) {
				AlertUser(Resource.MissingProjectName);
				return;
			}

			if(projectDirectoryText.Text.Length < 1)
			{
				AlertUser(Resource.MissingProjectDir);
				return;
			}

			strWhere = string.Format("SELECT * FROM {0} WHERE Project_Name = \"{1}\"", PROJECTS_TABLE, projectNameText.Text.Replace("\"", "\"\""));
			if (!_mapInfo.CreateTableQuery(strWhere, MATCHING_PROJECTS_TABLE)) {
				AlertUser(Resource.ProjectTableNoOpen);
				return;
			}
			else
			{
				// A non-zero count means the project name is already registered, and the user must
				// confirm before the old rows are replaced.
				nProjectRows = _mapInfo.GetTableRowCount(MATCHING_PROJECTS_TABLE);

				if (nProjectRows > 0)
				{
					if (AlertUser(Resource.ProjectExists, MessageBoxButtons.OKCancel) == DialogResult.OK)
					{
						// The matching rows are removed once the output files are known not to
						// exist yet.
					}
					else
					{
						// On cancel the query table is closed before returning, so the next
						// attempt can recreate MATCHING_PROJECTS_TABLE under the same name.
						_mapInfo.CloseTable(MATCHING_PROJECTS_TABLE);

						return;
					}
				}

				_mapInfo.CloseTable(MATCHING_PROJECTS_TABLE);
			}

			#endregion Validate Input

			#region Environment Setup

			// The trench collar table is not part of the file list, so it is never blanked; only
			// the trench survey table depends on the user's selection.
			strTrenchCollar = _mapInfo.GetDrillholeTrenchCollarTable();
			strTrenchSurveyTable = _mapInfo.GetDrillholeTrenchSurveyTable();
			// only consider the trench survey table if it was checked in the file list
			if(!String.IsNullOrEmpty(strTrenchSurveyTable) && includedFilesList.SelectedItems.IndexOf(strTrenchSurveyTable) < 0) {
				strTrenchSurveyTable = "";
			}
			// The main collar table is always exported when it is set, since it never appears in
			// includedFilesList.
			strCollarTable = _mapInfo.GetDrillholeCollarTable();
			strSurveyTable = _mapInfo.GetDrillholeSurveyTable();
			// if not checked in file list, clear this
			if(includedFilesList.SelectedItems.IndexOf(strSurveyTable) < 0) {
				strSurveyTable = ""; 
			}
			strTopoPlanTable = _mapInfo.GetDrillholeTopographyPlanTable();
			// if not checked in file list, clear this
			if(includedFilesList.SelectedItems.IndexOf(strTopoPlanTable) < 0) {
				strTopoPlanTable = ""; 
			}
			strGeologyPlanTable = _mapInfo.GetDrillholeGeologyPlanTable();
			// if not checked in file list, clear this
			if(includedFilesList.SelectedItems.IndexOf(strGeologyPlanTable) < 0) {
				strGeologyPlanTable = ""; 
			}
			strDownholeArray = _mapInfo.GetDrillholeDownholeTableArray();
			for(nDownholeTable = 0; nDownholeTable < strDownholeArray.Length; nDownholeTable++) {
				if(includedFilesList.SelectedItems.IndexOf(strDownholeArray[nDownholeTable]) < 0) {
					strDownholeArray[nDownholeTable] = "";
				}
			}
			strOtherArray = _mapInfo.GetDrillholeOtherTableArray();
			for(iOtherTables = 0; iOtherTables < strOtherArray.Length; iOtherTables++) {
				if(includedFilesList.SelectedItems.IndexOf(strOtherArray[iOtherTables]) < 0) {
					strOtherArray[iOtherTables] = "";
				}
			}

			// get the full list of files that need to be checked for existance
			completeList = new List<string>();
			#region Start completeList
			// Every output path follows one rule: the output directory, the source file name
			// without its extension, the suffix, and then .tab. For example, the directory
			// C:\Proj\Alpha_sub, the source C:\Data\Collars.TAB and the suffix _s give
			// C:\Proj\Alpha_sub\Collars_s.tab.
			if(!string.IsNullOrEmpty(strCollarTable)) {
				completeList.Add(projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strCollarTable)) + suffixText.Text + ".tab");
			}
			if(!String.IsNullOrEmpty(strSurveyTable)) {
				completeList.Add(projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strSurveyTable)) + suffixText.Text + ".tab");
			}
			if(!String.IsNullOrEmpty(strTrenchCollar)) {
				completeList.Add(projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strTrenchCollar)) + suffixText.Text + ".tab");
			}
			if(!String.IsNullOrEmpty(strTrenchSurveyTable)) {
				completeList.Add(projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strTrenchSurveyTable)) + suffixText.Text + ".tab");
			}
			foreach(string t in strDownholeArray) {
				if(t.Length > 0) {
					completeList.Add(projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(t)) + suffixText.Text + ".tab");
				}
			}

			foreach(string t in strOtherArray) {
				if(t.Length > 0) {
					completeList.Add(projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(t)) + suffixText.Text + ".tab");
				}
			}
			if(!String.IsNullOrEmpty(strTopoPlanTable)) {
				completeList.Add(projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strTopoPlanTable)) + suffixText.Text + ".tab");
			}
			if(!String.IsNullOrEmpty(strGeologyPlanTable)) {
				completeList.Add(projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strGeologyPlanTable)) + suffixText.Text + ".tab");
			}
			// only care about linework if it's getting copied
			strConnectTable = Path.Combine(_mapInfo.GetDrillholeProjectPath(), "SectionLines_" + _strProjectName + ".tab");
			// Returns an empty string when no section-line table is open for the current project,
			// and that skips the linework entirely.
			strShapeTable = _mapInfo.GetTablePathName(strConnectTable);
			if(!String.IsNullOrEmpty(strShapeTable)) {
				if(includedFilesList.SelectedItems.IndexOf(strShapeTable) >= 0) {
					completeList.Add(projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strShapeTable)) + suffixText.Text + ".tab");
				}
			}
			#endregion

			// make sure none of the files exist yet
			foreach(string name in completeList) {
				// A single existing target stops the whole run, because the exports below save
				// with overwrite enabled and would otherwise replace the file without asking.
				if(File.Exists(name)) {
					AlertUser(Resource.OneOrMoreFilesExist);
					return;
				}
			}

			// The query is run again because the table was closed earlier; only now, after the
			// targets are known to be free, are the old project's rows cleared and xs_projects
			// saved.
			if (nProjectRows > 0 && _mapInfo.CreateTableQuery(strWhere, MATCHING_PROJECTS_TABLE)) {
				_mapInfo.ClearTable(MATCHING_PROJECTS_TABLE);
				_mapInfo.SaveTable(PROJECTS_TABLE);
				_mapInfo.CloseTable(MATCHING_PROJECTS_TABLE);
			}

			reportTextBox.Clear();

			// Creates the whole directory chain if needed, so a typed path with missing parent
			// folders still works.
			if (!Directory.Exists(projectDirectoryText.Text))
			{
				Directory.CreateDirectory(projectDirectoryText.Text);
			}

			// The temporary table is closed first in case an earlier run left it open under the
			// same name; otherwise the CreateTable call below could fail.
			_mapInfo.CloseTable(strCollarSubset);

			// A single Char(50) column; SaveTableSubset reads it as COL1, so this must stay the
			// first column. If it can't be created, the run stops after the manager and project
			// rows have already been changed.
			if (!_mapInfo.CreateTable(strCollarSubset, string.Format("{0}\\{1}.TAB", Path.GetTempPath(), strCollarSubset), new string[] { "COLLAR_ID" }, new ColumnType[] { ColumnType.Char }, new string[] { "50" }))
			{
				strError = String.Format(Resource.ReportCreateCollor_ERROR_0_1, strCollarSubset, _mapInfo.LastErrorDescription());
				AddReportLine(strError);
				AlertUser(strError);
				return;
			}

			foreach(string t in drillholeListBox.SelectedItems) {
				// Each ID is inserted as a quoted string literal with embedded quotes doubled; a
				// failed insert is reported, and the loop goes on, so that hole is simply missing
				// from the subset.
				strWhere = string.Format("\"{0}\"", t.Replace("\"", "\"\""));
				if(!_mapInfo.InsertTableFieldValue(strCollarSubset, "COLLAR_ID", strWhere)) {
					AddReportLine(string.Format(Resource.ReportSELECT_ERROR_0_1, strWhere, _mapInfo.LastErrorDescription()));
				}
			}

			// save this new table so there are no issues later
			_mapInfo.SaveTable(strCollarSubset);

			// The manager row stores the directory with a trailing separator and an empty Section
			// value.
			arrFieldValues[0] = projectNameText.Text;
			arrFieldValues[1] = projectDirectoryText.Text + Path.DirectorySeparatorChar;
			arrFieldValues[2] = "";
			
			if (!_mapInfo.InsertTableFieldValue(MANAGER_TABLE, managerColumnNames, arrFieldValues))
			{
				AddReportLine(string.Format(Resource.ReportINSERT_ERROR_0_1, arrFieldValues[1].ToString(), _mapInfo.LastErrorDescription()));
			}

			#endregion Environment Setup

			#region Clip and Export Tables

			if(!string.IsNullOrEmpty(strCollarTable)) {
				// The key column is found from table metadata and prefixed with COL, which gives
				// the name that the subset query filters on.
				strColumnName = string.Format("COL{0}", _mapInfo.GetTableMetadata(strCollarTable, "\\Discover\\xsects\\collar\\CH"));
				strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strCollarTable)) + suffixText.Text + ".tab";
				SaveTableSubset(strCollarSubset, strCollarTable, strColumnName, strNewTable);
				arrFieldValues[1] = strNewTable;
				// When the trench collar table is the same as the collar table, this row is
				// recorded with type -1 and the trench collar block below is skipped, so the table
				// is exported only once.
				if(strCollarTable != strTrenchCollar) {
					arrFieldValues[2] = 1;
				}
				else {
					arrFieldValues[2] = -1;
				}

				if(!_mapInfo.InsertTableFieldValue(PROJECTS_TABLE, projectColumnNames, arrFieldValues)) {
					AddReportLine(string.Format(Resource.ReportINSERT_ERROR_0_1, strNewTable, _mapInfo.LastErrorDescription()));
				}

			}
			if(!string.IsNullOrEmpty(strSurveyTable)) {
				strColumnName = string.Format("COL{0}", _mapInfo.GetTableMetadata(strSurveyTable, "\\Discover\\xsects\\dhsurvey\\DSH"));
				strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strSurveyTable)) + suffixText.Text + ".tab";
				SaveTableSubset(strCollarSubset, strSurveyTable, strColumnName, strNewTable);
				arrFieldValues[1] = strNewTable;
				arrFieldValues[2] = 2;

				if (!_mapInfo.InsertTableFieldValue(PROJECTS_TABLE, projectColumnNames, arrFieldValues))
				{
					AddReportLine(string.Format(Resource.ReportINSERT_ERROR_0_1, strNewTable, _mapInfo.LastErrorDescription()));
				}
			}
			// Runs only for a separate trench collar table, for the reason given at the collar
			// block above.
			if(!String.IsNullOrEmpty(strTrenchCollar) && strTrenchCollar != strCollarTable) {
				strColumnName = string.Format("COL{0}", _mapInfo.GetTableMetadata(strTrenchCollar, "\\Discover\\xsects\\collar\\CH"));
				strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strTrenchCollar)) + suffixText.Text + ".tab";
				SaveTableSubset(strCollarSubset, strTrenchCollar, strColumnName, strNewTable);
				arrFieldValues[1] = strNewTable;
				arrFieldValues[2] = -1;

				if(!_mapInfo.InsertTableFieldValue(PROJECTS_TABLE, projectColumnNames, arrFieldValues)) {
					AddReportLine(string.Format(Resource.ReportINSERT_ERROR_0_1, strNewTable, _mapInfo.LastErrorDescription()));
				}
			}
			if(!string.IsNullOrEmpty(strTrenchSurveyTable)) {
				strColumnName = string.Format("COL{0}", _mapInfo.GetTableMetadata(strTrenchSurveyTable, "\\Discover\\xsects\\dhsurvey\\DSH"));
				strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strTrenchSurveyTable)) + suffixText.Text + ".tab";
				SaveTableSubset(strCollarSubset, strTrenchSurveyTable, strColumnName, strNewTable);
				arrFieldValues[1] = strNewTable;
				arrFieldValues[2] = -2;

				if(!_mapInfo.InsertTableFieldValue(PROJECTS_TABLE, projectColumnNames, arrFieldValues)) {
					AddReportLine(string.Format(Resource.ReportINSERT_ERROR_0_1, strNewTable, _mapInfo.LastErrorDescription()));
				}
			}
			for(nDownholeTable = 0; nDownholeTable < strDownholeArray.Length; nDownholeTable++) {
				if(strDownholeArray[nDownholeTable].Length > 0) {
					strColumnName = string.Format("COL{0}", _mapInfo.GetTableMetadata(strDownholeArray[nDownholeTable], "\\Discover\\xsects\\dhdata\\DH"));
					strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strDownholeArray[nDownholeTable])) + suffixText.Text + ".tab";
					SaveTableSubset(strCollarSubset, strDownholeArray[nDownholeTable], strColumnName, strNewTable);
					arrFieldValues[1] = strNewTable;
					arrFieldValues[2] = 3;

					if(!_mapInfo.InsertTableFieldValue(PROJECTS_TABLE, projectColumnNames, arrFieldValues)) {
						AddReportLine(string.Format(Resource.ReportINSERT_ERROR_0_1, strNewTable, _mapInfo.LastErrorDescription()));
					}
				}
			}
			// Plan tables are copied whole rather than filtered by collar. strTopoPlanTable is
			// never null here, because it was either returned by the module or set to an empty
			// string above.
			if(strTopoPlanTable.Length > 0) {
				// A shapefile table is backed by several files, so every file that shares the base
				// name is copied with the suffix added. The .tab file is then written over them by
				// SaveTableAs.
				if(_mapInfo.GetTableType(strTopoPlanTable) == TableType.ShapeFile) {
					strShapeTablePath = _mapInfo.GetTablePath(strTopoPlanTable);
					strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strTopoPlanTable)) + suffixText.Text + ".tab";
					// need to copy all files, not just SHP
					sTableFiles = Directory.GetFiles(Path.GetDirectoryName(strShapeTablePath), string.Format("{0}.*", Path.GetFileNameWithoutExtension(strShapeTablePath)));
					// copy them and rename
					foreach(string file in sTableFiles) {
						// Keeps each source extension, so that, for example, Topo.shp and Topo.dbf
						// become Topo_s.shp and Topo_s.dbf next to the new .tab.
						strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strTopoPlanTable)) + suffixText.Text + Path.GetExtension(file);
						System.IO.File.Copy(file, strNewTable, true);
						AddReportLine(string.Format(Resource.ReportCOPIED_0_1, Path.GetFileName(file), strNewTable));
					}
					// to finish, save the info of the new table
					strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strTopoPlanTable)) + suffixText.Text + ".tab";
					_mapInfo.SaveTableAs(strTopoPlanTable, strNewTable, true);
				}
				else {
					// non shape files
					strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strTopoPlanTable)) + suffixText.Text + ".tab";
					_mapInfo.SaveTableAs(strTopoPlanTable, strNewTable, true);
					AddReportLine(string.Format(Resource.ReportCOPIED_0_1, strTopoPlanTable, strNewTable));
				}
				// strNewTable holds the .tab path in both branches, so the project row always
				// points at the table file, not at one of the copied shapefile parts.
				arrFieldValues[1] = strNewTable;
				arrFieldValues[2] = 4;

				if (!_mapInfo.InsertTableFieldValue(PROJECTS_TABLE, projectColumnNames, arrFieldValues))
				{
					AddReportLine(string.Format(Resource.ReportINSERT_ERROR_0_1, strNewTable, _mapInfo.LastErrorDescription()));
				}
				
			}
			if(strGeologyPlanTable.Length > 0) {
				strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strGeologyPlanTable)) + suffixText.Text + ".tab";
				_mapInfo.SaveTableAs(strGeologyPlanTable, strNewTable, true);
				AddReportLine(string.Format(Resource.ReportCOPIED_0_1, strGeologyPlanTable, strNewTable));
				arrFieldValues[1] = strNewTable;
				arrFieldValues[2] = 5;

				if (!_mapInfo.InsertTableFieldValue(PROJECTS_TABLE, projectColumnNames, arrFieldValues))
				{
					AddReportLine(string.Format(Resource.ReportINSERT_ERROR_0_1, strNewTable, _mapInfo.LastErrorDescription()));
				}
			}
			// Other tables are copied in the same way as plan tables, but no xs_projects row is
			// added for them.
			for(iOtherTables = 0; iOtherTables < strOtherArray.Length; iOtherTables++) {
				if(strOtherArray[iOtherTables].Length > 0) {
					if(_mapInfo.GetTableType(strOtherArray[iOtherTables]) == TableType.ShapeFile) {
						strShapeTablePath = _mapInfo.GetTablePath(strOtherArray[iOtherTables]);
						strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strOtherArray[iOtherTables])) + suffixText.Text + ".tab";
						// need to copy all files, not just SHP
						sTableFiles = Directory.GetFiles(Path.GetDirectoryName(strShapeTablePath), string.Format("{0}.*", Path.GetFileNameWithoutExtension(strShapeTablePath)));
						// copy them and rename
						foreach(string file in sTableFiles) {
							strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strOtherArray[iOtherTables])) + suffixText.Text + Path.GetExtension(file);
							File.Copy(file, strNewTable, true);
							AddReportLine(string.Format(Resource.ReportCOPIED_0_1, Path.GetFileName(file), strNewTable));
						}
						// to finish, save the info of the new table
						strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strOtherArray[iOtherTables])) + suffixText.Text + ".tab";
						_mapInfo.SaveTableAs(strOtherArray[iOtherTables], strNewTable, true);
					}
					else {
						// non shape files
						strNewTable = projectDirectoryText.Text + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strOtherArray[iOtherTables])) + suffixText.Text + ".tab";
						_mapInfo.SaveTableAs(strOtherArray[iOtherTables], strNewTable, true);
						AddReportLine(string.Format(Resource.ReportCOPIED_0_1, strOtherArray[iOtherTables], strNewTable));
					}
				}
			}

			#endregion Clip and Export Tables

			#region Clean Up

			for(m = 0; m < uncopyableFiles.Count; m++) {
				// Replace swaps every occurrence of the old project name in the file name, not
				// only the first one.
				strNewTable = Path.Combine(projectDirectoryText.Text, Path.GetFileName(uncopyableFiles[m]).Replace(_strProjectName, projectNameText.Text));
				try {
					File.Copy(uncopyableFiles[m], strNewTable);
					AddReportLine(string.Format(Resource.ReportCOPIED_0_1, uncopyableFiles[m], strNewTable));
				}
				catch { }
			}
			// Uses the same check as the existence scan, so linework is saved only when its entry
			// is still selected; a failure is silently ignored and not reported.
			if(!String.IsNullOrEmpty(strShapeTable) && includedFilesList.SelectedItems.IndexOf(strShapeTable) >= 0) {
				strNewTable = Path.Combine(projectDirectoryText.Text, Path.GetFileNameWithoutExtension(_mapInfo.GetTablePath(strShapeTable)) + suffixText.Text + ".tab");
				try {
					_mapInfo.SaveTableAs(strShapeTable, strNewTable, true);
					AddReportLine(string.Format(Resource.ReportCOPIED_0_1, strConnectTable, strNewTable));
				}
				catch { }
			}

			// Both registry tables are saved last, so rows inserted during the export above are
			// written in one step.
			_mapInfo.SaveTable(MANAGER_TABLE);
			_mapInfo.SaveTable(PROJECTS_TABLE);

			_mapInfo.DeleteTable(strCollarSubset);

			AddReportLine(Resource.ReportSUBSET_FINISHED);

			// Colouring is applied once, after all lines are written, because it works on the full
			// text of the box.
			ColorRichOutput();
			reportTextBox.Select(reportTextBox.TextLength, 0);
			reportTextBox.ScrollToCaret();

			#endregion Clean Up
		}

		#endregion

		#region OutputFunctions

		/// <summary>
		/// Copies the rows of strBaseTable whose key is one of the IDs in the subset table to a new
		/// file. The result is reported with the row counts of the source table and the subset, and
		/// the method returns whether the save succeeded.
		/// </summary>
		private bool SaveTableSubset(string strCollarSubset, string strBaseTable, string strBaseKeyField, string strNewTablePath) {
			
			string strQuery;
			string strWorking = "_TableSubset";
			bool bSaved = false;
			// Create a work table
			_mapInfo.CloseTable(strWorking);

			// The subquery reads COL1, the first column of the subset table, so only rows whose
			// key matches one of the selected IDs are kept.
			strQuery = string.Format("SELECT * FROM {0} WHERE {1} IN (SELECT COL1 FROM {2})", strBaseTable, strBaseKeyField, strCollarSubset);
			if (!_mapInfo.CreateTableQuery(strQuery, strWorking)) {
				// A failed query is not reported here and returns false; okBtn_Click ignores the
				// result and still adds the project row.
				return bSaved;
			}
			// Because Discover is weird overloading loading,lining and grids with the project flag, 
			// the formatting must be based on a table with that format code in place.
			bSaved = _mapInfo.SaveTableAs(strWorking, strNewTablePath, true, strBaseTable);
			if (bSaved) {
				AddReportLine(string.Format(Resource.ReportSUBSET_OK_0_1_2_3, strBaseTable, strNewTablePath, _mapInfo.GetTableRowCount(strBaseTable), _mapInfo.GetTableRowCount(strWorking)));
			}
			else {
				AddReportLine(string.Format(Resource.ReportSUBSET_ERROR_0_1, strBaseTable, _mapInfo.LastErrorDescription()));
			}
			// Closing the working table releases the name for the next call.
			_mapInfo.CloseTable(strWorking);
			return bSaved;
		}

		/// <summary>
		/// Appends one line and scrolls to the end. Focus is set before scrolling so the box moves
		/// to the caret, and DoEvents lets the box repaint between the long table operations in
		/// okBtn_Click.
		/// </summary>
		private void AddReportLine(string strMessage) {
			reportTextBox.AppendText(strMessage);
			reportTextBox.AppendText("\n");
			reportTextBox.Focus();
			reportTextBox.Select(reportTextBox.TextLength, 0);
			reportTextBox.ScrollToCaret();
			Application.DoEvents();
		}
		/// <summary>
		/// Each pass reselects and colours parts of the whole text. Later passes win where ranges
		/// overlap, so an error keyword inside parentheses ends up red rather than green.
		/// </summary>
		private void ColorRichOutput() {
			ColorAllTextBetween("(", ")", Color.Green);
			ColorAllText(Resource.KeyTextSUBSETTED, Color.Blue);
			ColorAllText(Resource.KeyTextCOPIED, Color.Blue);
			ColorAllText(Resource.KeyTextINTO, Color.Blue);
			ColorAllText(Resource.KeyTextERROR, Color.Red);
		}
		/// <summary>
		/// Colours every occurrence of strMessage. Each search resumes just past the previous
		/// match, and Black from ColorText means no further match; for example, in "ERROR x ERROR"
		/// the first match starts at 0, ends at 5, and the next search starts at 6 and finds index
		/// 8.
		/// </summary>
		private void ColorAllText(string strMessage, Color color) {
			int nStartSearch = 0;
			int nStartColor;
			int nEndColor;
			Color result = Color.Black;

			result = ColorText(strMessage, nStartSearch, out nStartColor, out nEndColor);
			while (result != Color.Black) {
				nStartSearch = nEndColor + 1;
				reportTextBox.Select(nStartColor, nEndColor - nStartColor + 1);
				reportTextBox.SelectionColor = color;
				result = ColorText(strMessage, nStartSearch, out nStartColor, out nEndColor);
			}
		}
		/// <summary>
		/// Black is used only as a not-found signal; any other return means nStartColor and
		/// nEndColor hold a match. The colour that is applied comes from the caller.
		/// </summary>
		private Color ColorText(string strMessage, int nStartSearch, out int nStartColor, out int nEndColor) {
			Color color = Color.Green;

			nStartColor = reportTextBox.Text.IndexOf(strMessage, nStartSearch);
			if (nStartColor < 0) {
				nEndColor = -1;
				return Color.Black;
			}
			// The end index is the start plus the length, so for a five-letter keyword at 8 it is
			// 13.
			nEndColor = nStartColor + strMessage.Length;

			return color;
		}
		/// <summary>
		/// Colours each span from an opening parenthesis to a closing one, using the same
		/// Black-as-not-found loop as ColorAllText.
		/// </summary>
		private void ColorAllTextBetween(string strStart, string strEnd, Color color) {
			int nStartSearch = 0;
			int nStartColor;
			int nEndColor;
			Color result = Color.Black;

			result = ColorTextBetween("(", ")", nStartSearch, out nStartColor, out nEndColor);
			while (result != Color.Black) {
				nStartSearch = nEndColor + 1;
				reportTextBox.Select(nStartColor, nEndColor - nStartColor + 1);
				reportTextBox.SelectionColor = color;
				result = ColorTextBetween("(", ")", nStartSearch, out nStartColor, out nEndColor);
			}
		}
		private Color ColorTextBetween(string strStart, string strEnd, int nStartSearch, out int nStartColor, out int nEndColor) {
			Color color = Color.Green;

			nStartColor = reportTextBox.Text.IndexOf(strStart, nStartSearch);
			if (nStartColor >= 0) {
				// The closing mark is searched from nStartSearch, and the span counts only if it
				// lies after the opening mark; otherwise Black ends the caller's loop.
				nEndColor = reportTextBox.Text.IndexOf(strEnd, nStartSearch);
			}
			else {
				nEndColor = -1;
			}
			if (nStartColor >= 0 && nEndColor >= 0 && nEndColor > nStartColor) {
				return color;
			} else {
				return Color.Black;
			}
		}

		#endregion
		

		#region Non-Generated Functions

		/// <summary>
		/// Launches Help for this application.
		/// </summary>
		private void helpBtn_Click(object sender, EventArgs e) {
			// Opens a fixed topic in the help file whose path comes from the connection.
			Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601029");
		}

		/// <summary>
		/// Closes this form
		/// </summary>
		private void cancelBtn_Click(object sender, EventArgs e) {
			Close();
		}

		private void SubsetDrillholeForm_Activated(object sender, EventArgs e) {
			// A non-empty name that no longer matches the loaded project means the user switched
			// projects while the form was open; the name is cleared first so the activation that
			// follows the message box does not repeat the check.
			if (!string.IsNullOrEmpty(_strProjectName) && _strProjectName != _mapInfo.GetDrillholeProject()) {
				_strProjectName = "";
				AlertUser(Resource.DrillholeProjectChanged);
				Close();
				Application.Exit();
			}
		}

		#endregion

		#region Non-Generated Properties

		/// <summary>
		/// If the form is owner parented and it was not loaded successfully, it will return False. 
		/// At no other time will this function return False. 
		/// Developers can check this property after creating the form and owner parenting it to another form. 
		/// If False, reject the parenting by showing this form with the ShowByOwnerParenting interface
		/// </summary>
		public bool LoadedSuccessfully {
			// Stays true unless Load fails while UseOwnerParenting is set.
			get {
				return _loadedSuccessfully;
			}
		}

		#endregion

		private void SubsetDrillholeForm_Load(object sender, System.EventArgs e) {
			string strCollarTable;
			string strProjectLine;
			string strLineTablePath;

			// Kept in the field so that Activated can compare it later and both handlers can build
			// the section-line table name.
			_strProjectName = _mapInfo.GetDrillholeProject();
			if (_strProjectName == "") {
				Text = Resource.FrameTitleNoProject;
			}
			else {
				Text = string.Format(Resource.FrameTitleWithProject_0, _strProjectName);
			}

			strCollarTable = _mapInfo.GetDrillholeCollarTable();
			if (string.IsNullOrEmpty(strCollarTable)) {
				AlertUser(Resource.LoadDrillholeProjectFirst);
				// When owner parented, the form is not closed here; the failure is reported
				// through LoadedSuccessfully instead.
				if (UseOwnerParenting) {
					_loadedSuccessfully = false;
				}
				else {
					Close();
				}
				return;
			}
			// The collar table must be open as well as configured, because LoadCollar reads its
			// rows.
			if (!_mapInfo.GetTableOpen(strCollarTable)) {
				AlertUser(Resource.DrillholeFilesNotOpen);
				if (UseOwnerParenting) {
					_loadedSuccessfully = false;
				}
				else {
					Close();
				}
				return;
			}

			// Load the list of available holes
			LoadCollar(strCollarTable);

			// Check for Trench collars
			strCollarTable = _mapInfo.GetDrillholeTrenchCollarTable();
			// A trench collar table that is the collar table itself is skipped, so its IDs are not
			// listed twice.
			if (!string.IsNullOrEmpty(strCollarTable) && strCollarTable != _mapInfo.GetDrillholeCollarTable()) {
				LoadCollar(strCollarTable);
			}

			// Load up a list of files that can be exported
			if (!string.IsNullOrEmpty(_mapInfo.GetDrillholeSurveyTable())) {
				includedFilesList.Items.Add(_mapInfo.GetDrillholeSurveyTable());
			}
			if (!string.IsNullOrEmpty(_mapInfo.GetDrillholeTrenchSurveyTable())) {
				includedFilesList.Items.Add(_mapInfo.GetDrillholeTrenchSurveyTable());
			}
			// Downhole and other arrays are added without a check for empty names, matching the
			// way okBtn_Click tests their selection by name.
			includedFilesList.Items.AddRange(_mapInfo.GetDrillholeDownholeTableArray());
			if (!string.IsNullOrEmpty(_mapInfo.GetDrillholeTopographyPlanTable())) {
				includedFilesList.Items.Add(_mapInfo.GetDrillholeTopographyPlanTable());
			}
			if (!string.IsNullOrEmpty(_mapInfo.GetDrillholeGeologyPlanTable())) {
				includedFilesList.Items.Add(_mapInfo.GetDrillholeGeologyPlanTable());
			}
			includedFilesList.Items.AddRange(_mapInfo.GetDrillholeOtherTableArray());

			// Load up lines
			strProjectLine = Path.Combine(_mapInfo.GetDrillholeProjectPath(), "SectionLines_" + _strProjectName + ".tab");
			// The full path of the open section-line table is listed, and okBtn_Click looks up the
			// same value when deciding whether to copy the linework.
			strLineTablePath = _mapInfo.GetTablePathName(strProjectLine);
			if (!string.IsNullOrEmpty(strLineTablePath)) {
				includedFilesList.Items.Add(strLineTablePath);
			}

			// just check 'em all - now that we know the datatypes
			for (int i = 0; i < includedFilesList.Items.Count; i++) {
				// Every exportable table starts selected, so by default the subset includes all
				// related data.
				includedFilesList.SetSelected(i, true);
			}

			// Setting the name also raises TextChanged, which sets the directory; the explicit
			// call next repeats that with the same arguments.
			projectNameText.Text = _strProjectName + Resource.SubsetPostfix;
			SetDirectoryBasedOnName(_mapInfo.GetDrillholeProjectPath(), projectNameText.Text);
		}

		/// <summary>
		/// Reads all available collars and configures the list of available holes and which of them are already selected in Discover
		/// </summary>
		/// <param name="strCollarTable">The table to read collar IDs from</param>
		private void LoadCollar(string strCollarTable) {
			// The collar ID column comes from table metadata; its value is prefixed with COL to
			// name the field.
			string strCollarField = string.Format("COL{0}", _mapInfo.GetTableMetadata(strCollarTable, "\\Discover\\xsects\\collar\\CH"));
			string[] strDrillholeIDs = _mapInfo.GetTableFieldValueArray(strCollarTable, strCollarField);

			if (strDrillholeIDs.Length > 0) {
				drillholeListBox.Items.AddRange(strDrillholeIDs);
			}

			// select the sites?
			if (_mapInfo.GetSelectionBaseTable() == strCollarTable) {
				strDrillholeIDs = _mapInfo.GetTableFieldValueArray(_mapInfo.GetSelectionName(), strCollarField);
				for (int i = 0; i < strDrillholeIDs.Length; i++) {
					drillholeListBox.SetSelected(drillholeListBox.Items.IndexOf(strDrillholeIDs[i]), true);
				}
			}
			else {
				// default to all holes
				for (int i = 0; i < drillholeListBox.Items.Count; i++) {
					drillholeListBox.SetSelected(i, true);
				}
			}
		}

		/// <summary>
		/// Updates the output directory path when the Project Name is changed
		/// </summary>
		private void projectNameText_TextChanged(object sender, EventArgs e) {
			// Rebuilds the directory on every keystroke, so a folder chosen with the browse button
			// is replaced once the name is edited.
			SetDirectoryBasedOnName(_mapInfo.GetDrillholeProjectPath(), projectNameText.Text);
		}

		/// <summary>
		/// Sets the output directory based on the project name and drillhole path in the initial project. 
		/// It automatically preceeds the output directory with the parent directory of the initial drillhole project directory, so it will be placed at the same level.
		/// </summary>
		/// <param name="strInitalProjectDir">The current Discover project directory</param>
		/// <param name="strNewProjectName">The name provided or suggested as the new project name</param>
		private void SetDirectoryBasedOnName(string strInitalProjectDir, string strNewProjectName) {
			string strParentDir;
			// Validate input
			if (strInitalProjectDir.EndsWith("\\")) {
				strParentDir = Path.GetDirectoryName(Path.GetDirectoryName(strInitalProjectDir));
			}
			else {
				strParentDir = Path.GetDirectoryName(strInitalProjectDir);
			}
			// Create path
			projectDirectoryText.Text = strParentDir + Path.DirectorySeparatorChar + strNewProjectName;
			// Moves the caret to the end so that the project folder name stays visible in the text
			// box.
			projectDirectoryText.SelectionStart = projectDirectoryText.Text.Length;
		}

		/// <summary>
		/// Opens the folder picker and generates a new folder path
		/// </summary>
		private void selectDirBtn_Click(object sender, EventArgs e) {
			try {
				// A folder that does not exist yet opens the dialog at its parent; text that can't
				// be parsed as a path falls back to no starting folder.
				if (Directory.Exists(projectDirectoryText.Text)) {
					folderBrowserDialog.SelectedPath = projectDirectoryText.Text;
				}
				else {
					folderBrowserDialog.SelectedPath = Path.GetDirectoryName(projectDirectoryText.Text);
				}
			}
			catch {
				folderBrowserDialog.SelectedPath = "";
			}
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK) {
				// The chosen folder replaces the directory text as it is and is not combined with
				// the project name.
				projectDirectoryText.Text = folderBrowserDialog.SelectedPath;
				projectDirectoryText.SelectionStart = projectDirectoryText.Text.Length;
			}
		}

	}
}
