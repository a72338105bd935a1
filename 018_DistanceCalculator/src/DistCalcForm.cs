/*
 * Shows a dialog that takes two tables and a key field in each, and writes a new result table. For
 * each row of the first table, the result gets one row per row of the second table whose key
 * equals that row's key, holding the key, the distance between the two point objects and a
 * clockwise bearing. On activation the table lists are filled from the _mapInfo connection, and
 * picking a table fills its key-field list and proposes an output path. OK validates the inputs,
 * resolves "* Selection *" entries, closes any open table at the output path and runs the loop.
 * During a run, Cancel stops the loop through the progress bar's abort flag; at other times it
 * closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.Core.Geometry;
using Galrono.Windows.Forms;

namespace DistanceCalculator
{
	public class DistCalcForm : UtilityForm
	{
		private Button cancelBtn;
		private Button okButton;
		private GroupBox SetupGroupBox;
		private Label label7;
		private ComboBox tableList2;
		private Label label3;
		private Label label2;
		private ComboBox keyFieldList2;
		private ComboBox keyFieldList1;
		private ComboBox tableList1;
		private Label label1;
		private GroupBox groupBox1;
		private TextBox outputFileEdit;
		private Label label6;
		private Button fileSelectBtn;
		private SaveFileDialog saveFileDialog;
		private ComboBox distUnitList;
		private Galrono.Windows.Forms.ProgressBar progressBar;
		private BrandedTitleBar brandedTitleBar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		private string _distUnits = "m";

		public DistCalcForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// _mapInfo must exist before ConnectMapInfo and before any handler below uses it to
			// query tables.
			_mapInfo = new Galrono.MIConnection();
			ConnectMapInfo(true);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DistCalcForm));
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.SetupGroupBox = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tableList2 = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.keyFieldList2 = new System.Windows.Forms.ComboBox();
			this.keyFieldList1 = new System.Windows.Forms.ComboBox();
			this.tableList1 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.distUnitList = new System.Windows.Forms.ComboBox();
			this.outputFileEdit = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.fileSelectBtn = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.progressBar = new Galrono.Windows.Forms.ProgressBar();
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			System.Windows.Forms.Label distUnitLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			this.SetupGroupBox.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
			// 
			// distUnitLabel
			// 
			distUnitLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(distUnitLabel, "distUnitLabel");
			distUnitLabel.Name = "distUnitLabel";
			// 
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// SetupGroupBox
			// 
			resources.ApplyResources(this.SetupGroupBox, "SetupGroupBox");
			this.SetupGroupBox.BackColor = System.Drawing.SystemColors.Control;
			this.SetupGroupBox.Controls.Add(this.label7);
			this.SetupGroupBox.Controls.Add(this.tableList2);
			this.SetupGroupBox.Controls.Add(this.label3);
			this.SetupGroupBox.Controls.Add(this.label2);
			this.SetupGroupBox.Controls.Add(this.keyFieldList2);
			this.SetupGroupBox.Controls.Add(this.keyFieldList1);
			this.SetupGroupBox.Controls.Add(this.tableList1);
			this.SetupGroupBox.Controls.Add(this.label1);
			this.SetupGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.SetupGroupBox.Name = "SetupGroupBox";
			this.SetupGroupBox.TabStop = false;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tableList2
			// 
			resources.ApplyResources(this.tableList2, "tableList2");
			this.tableList2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tableList2.Name = "tableList2";
			this.tableList2.Validating += new System.ComponentModel.CancelEventHandler(this.Form_Validating);
			this.tableList2.SelectedIndexChanged += new System.EventHandler(this.tableList2_SelectedIndexChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// keyFieldList2
			// 
			resources.ApplyResources(this.keyFieldList2, "keyFieldList2");
			this.keyFieldList2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.keyFieldList2.Name = "keyFieldList2";
			this.keyFieldList2.Validating += new System.ComponentModel.CancelEventHandler(this.Form_Validating);
			// 
			// keyFieldList1
			// 
			resources.ApplyResources(this.keyFieldList1, "keyFieldList1");
			this.keyFieldList1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.keyFieldList1.Name = "keyFieldList1";
			this.keyFieldList1.Validating += new System.ComponentModel.CancelEventHandler(this.Form_Validating);
			// 
			// tableList1
			// 
			resources.ApplyResources(this.tableList1, "tableList1");
			this.tableList1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tableList1.Name = "tableList1";
			this.tableList1.Sorted = true;
			this.tableList1.Validating += new System.ComponentModel.CancelEventHandler(this.Form_Validating);
			this.tableList1.SelectedIndexChanged += new System.EventHandler(this.tableList1_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(distUnitLabel);
			this.groupBox1.Controls.Add(this.distUnitList);
			this.groupBox1.Controls.Add(this.outputFileEdit);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.fileSelectBtn);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// distUnitList
			// 
			resources.ApplyResources(this.distUnitList, "distUnitList");
			this.distUnitList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.distUnitList.Items.AddRange(new object[] {
            resources.GetString("distUnitList.Items"),
            resources.GetString("distUnitList.Items1"),
            resources.GetString("distUnitList.Items2"),
            resources.GetString("distUnitList.Items3"),
            resources.GetString("distUnitList.Items4"),
            resources.GetString("distUnitList.Items5"),
            resources.GetString("distUnitList.Items6"),
            resources.GetString("distUnitList.Items7"),
            resources.GetString("distUnitList.Items8"),
            resources.GetString("distUnitList.Items9"),
            resources.GetString("distUnitList.Items10"),
            resources.GetString("distUnitList.Items11"),
            resources.GetString("distUnitList.Items12")});
			this.distUnitList.Name = "distUnitList";
			// 
			// outputFileEdit
			// 
			resources.ApplyResources(this.outputFileEdit, "outputFileEdit");
			this.outputFileEdit.Name = "outputFileEdit";
			this.outputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.Form_Validating);
			// 
			// label6
			// 
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// fileSelectBtn
			// 
			resources.ApplyResources(this.fileSelectBtn, "fileSelectBtn");
			this.fileSelectBtn.ImageList = this._imageList;
			this.fileSelectBtn.Name = "fileSelectBtn";
			this.fileSelectBtn.Click += new System.EventHandler(this.fileSelectBtn_Click);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "tab";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.IsAborting = true;
			this.progressBar.Name = "progressBar";
			// 
			// brandedTitleBar
			// 
			this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Client;
			resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
			this.brandedTitleBar.Image = global::DistanceCalculator.Resource.distAngle;
			this.brandedTitleBar.ImageWidth = 70;
			this.brandedTitleBar.Name = "brandedTitleBar";
			this.brandedTitleBar.ShowHelp = true;
			this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
			this.brandedTitleBar.HelpClick += new System.EventHandler(this.helpBtn_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.brandedTitleBar);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.SetupGroupBox);
			this.Name = "DistCalcForm";
			this.Load += new System.EventHandler(this.DistCalcForm_Load);
			this.Activated += new System.EventHandler(this.DistCalcForm_Activated);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.SetupGroupBox.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region MapInfo Interface Related
		private void okButton_Click(object sender, System.EventArgs e)
		{
			string table1 = tableList1.Text;
			string table2 = tableList2.Text;
			string resultTable = outputFileEdit.Text;
			string distUnits = distUnitList.Text;

			// The names are compared before "* Selection *" is resolved, so picking the selection
			// entry in both lists counts as the same table.
			if (table1 == table2)
			{
				AlertUser(Resource.ErrorTablesMustDiffer);
				return;
			}

			if (!IsValid())
			{
				return;
			}

			// "* Selection *" is a pseudo-entry in the list and is replaced by the real name of
			// the current selection table.
			if (table1 == "* Selection *")
			{
				table1 = _mapInfo.GetSelectionName();
			}
			if (table2 == "* Selection *")
			{
				table2 = _mapInfo.GetSelectionName();
			}
			// Any table already open from the output path is closed before the result table is
			// created at that path.
			_mapInfo.CloseTabFile(resultTable);
			CalcDistanceBetweenObjects(table1, keyFieldList1.Text, table2, keyFieldList2.Text, resultTable, distUnits);

		}

		/// <summary>
		/// Returns false only when the result table can't be created. A run stopped by Cancel still
		/// saves, browses and returns true with the rows written so far.
		/// </summary>
		private bool CalcDistanceBetweenObjects(string strTable1, string strKeyTable1, string strTable2, string strKeyTable2, string strResultPath, string distUnits)
		{
			string strQuery;
			string strTable2Match = "_strTable2Match";
			string objTable1 = "_ObjTable1";
			string objTable2 = "_ObjTable2";
			string keyValueTable1;
			double dX1, dY1, dX2, dY2;
			double dDistance;
			double dRotation;

			int rowCount1 = _mapInfo.GetTableRowCount(strTable1);
			// The JoinKey column takes the type of the first table's key, so copied key values
			// keep their form.
			Galrono.ColumnType ct = _mapInfo.GetTableFieldType(strTable1, strKeyTable1);
			bool isKeyNumber = _mapInfo.IsNumericColumn(strTable1, strKeyTable1);
			_mapInfo.SetCoordSysTable(strTable1);

			//set up result table.
			string strResultTable = _mapInfo.TableNameFromFilename(strResultPath);
			if (_mapInfo.CreateTable(strResultTable,
				strResultPath,
				new string[] { "JoinKey", "Distance", "Angle" },
				new Galrono.ColumnType[] { ct, Galrono.ColumnType.Float, Galrono.ColumnType.Float },
				new string[] { "20", "20", "20" }))
			{
				strResultTable = _mapInfo.OpenTable(strResultPath);
			}
			else
			{
				return false;
			}

			progressBar.Visible = true;
			// The range 0 to rowCount1 - 1 matches the loop index i, so Value reaches the maximum
			// on the last row.
			progressBar.Begin(0, rowCount1 - 1);
			_mapInfo.SetTableFastEdit(strResultTable, true);

			for (int i = 0; i < rowCount1; i++)
			{
				// cancelBtn_Click sets this flag, and the loop checks it once per row of the first
				// table.
				if (progressBar.IsAborting)
				{
					break;
				}
				progressBar.Value = i;
				// Pumps messages so the progress bar repaints and a Cancel click can be handled
				// inside this loop.
				Application.DoEvents();
				if (isKeyNumber)
				{
					keyValueTable1 = _mapInfo.GetTableFieldValue(strTable1, strKeyTable1, i);
				}
				else
				{
					// Text keys are quoted for the query, with embedded quotes doubled and null
					// read as empty: A"1 becomes "A""1".
					keyValueTable1 = "\"" + (_mapInfo.GetTableFieldValue(strTable1, strKeyTable1, i) ?? "").Replace("\"", "\"\"") + "\"";
				}
				strQuery = string.Format("SELECT * FROM {0} WHERE {1} = {2}", strTable2, strKeyTable2, keyValueTable1);
				if (_mapInfo.CreateTableQuery(strQuery, strTable2Match))
				{
					_mapInfo.LoadObject(objTable1, strTable1);
					_mapInfo.GetPointObjectLocation(objTable1, out dX1, out dY1);
					int queryRowCount = _mapInfo.GetTableRowCount(strTable2Match);
					for (int j = 0; j < queryRowCount; j++)
					{
						_mapInfo.SetTableCurrentRec(strTable2Match, j);
						_mapInfo.LoadObject(objTable2, strTable2Match, false);
						_mapInfo.GetPointObjectLocation(objTable2, out dX2, out dY2);
						dDistance = _mapInfo.GetDistance(dX1, dY1, dX2, dY2, distUnits);
						dRotation = GetRotation(dX1, dY1, dX2, dY2);
						// Formatting in US culture keeps '.' as the decimal mark, e.g. 12.5 and
						// not 12,5, so the commas between the three values stay unambiguous.
						_mapInfo.InsertTableFieldValue(strResultTable, "JoinKey, Distance, Angle", string.Format(MIConnection.US_CULTURE, "{0}, {1}, {2}", keyValueTable1, dDistance, dRotation));
					}
				}
			}

			_mapInfo.SaveTable(strResultTable);
			_mapInfo.SetTableFastEdit(strResultTable, false);
			// The match query reuses one name on every row, so it is closed only once, after the
			// loop.
			_mapInfo.CloseTable(strTable2Match);
			_mapInfo.NewBrowser(strResultTable);
			progressBar.Visible = false;

			return true;
		}

		// Returns angle from Degree Origin measured in Degrees clockwise
		private double GetRotation(double dX1, double dY1, double dX2, double dY2)
		{
			double dX = dX2 - dX1;
			double dY = dY2 - dY1;
			// Atan2 gives radians in (-π, π], and the factor is 180/π: dX = 1, dY = 1 gives 45.
			double dAngle = Math.Atan2(dY, dX) * 57.29577951;
			dAngle = Utilities.MathBasedDegToNorthBasedDeg(dAngle);

			// A single wrap brings the value back into 0..360: -90 becomes 270 and 370 becomes 10.
			// Exactly 360 is kept.
			if (dAngle > 360)
			{
				dAngle -= 360;
			}
			else if (dAngle < 0)
			{
				dAngle += 360;
			}
			return dAngle;
		}

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			// The progress bar is visible only during a run, so Cancel aborts the loop then rather
			// than closing the form.
			if (progressBar.Visible)
			{
				progressBar.IsAborting = true;
			}
			else
			{
				Close();
			}
		}

		private void helpBtn_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601060");
		}

		private void DistCalcForm_Activated(object sender, System.EventArgs e)
		{
			// Runs on every activation, so tables opened or closed while the form was inactive
			// show up.
			InterfaceHelpers.LoadVectorTablesIntoList(_mapInfo, tableList1, tableList1.Items, true, false);
			InterfaceHelpers.LoadVectorTablesIntoList(_mapInfo, tableList2, tableList2.Items, true, false);
			// With no tables, no selection change fires, so the key-field lists are cleared here.
			if (tableList1.Items.Count == 0)
			{
				keyFieldList1.Items.Clear();
				keyFieldList2.Items.Clear();
			}
		}

		private void tableList1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string tableName = tableList1.Text;
			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName, keyFieldList1, keyFieldList1.Items, 0);
			if (tableName == "* Selection *")
			{
				// For the selection entry the tooltip shows the selection's count, not a table row
				// count.
				_toolTip.SetToolTip(tableList1,string.Format(Resource.StatusRecordCount_0,_mapInfo.GetSelectionCount()));
			}
			else
			{
				_toolTip.SetToolTip(tableList1, string.Format(Resource.StatusRecordCount_0, _mapInfo.GetTableRowCount(tableName)));
			}
			// The output path is the table's path, lowercased, with ".tab" replaced by
			// Resource.FileEnding. When the path is empty, the selection's base table path is used
			// instead.
			string outputPath = _mapInfo.GetTablePath(tableName).ToLower();
			if (outputPath.Length < 1)
			{
				outputPath = _mapInfo.GetTablePath(_mapInfo.GetSelectionBaseTable()).ToLower();
			}
			outputPath = outputPath.Replace(".tab", Resource.FileEnding);
			outputFileEdit.Text = outputPath;
			// Moves the cursor to the end so the file name, not the folder, is in view.
			outputFileEdit.SelectionStart = outputFileEdit.Text.Length;
		}

		private void tableList2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string tableName = tableList2.Text;
			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName, keyFieldList2, keyFieldList2.Items, 0);
			_toolTip.SetToolTip(tableList2, string.Format(Resource.StatusRecordCount_0, _mapInfo.GetTableRowCount(tableName)));
		}

		private void fileSelectBtn_Click(object sender, System.EventArgs e)
		{
			saveFileDialog.FileName = outputFileEdit.Text;
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				outputFileEdit.Text = saveFileDialog.FileName;
				outputFileEdit.SelectionStart = outputFileEdit.Text.Length;
			}
		}
		#endregion

		#region Validation
		/// <summary>
		/// Revalidates all inputs whenever any control validates, and never sets e.Cancel, so focus
		/// can always leave a control. The existing-file warning shows only when the output has no
		/// error, so the two marks never appear together.
		/// </summary>
		private void Form_Validating(object sender, CancelEventArgs e)
		{
			IsValid();
			if (_errorProvider.GetError(fileSelectBtn) == "")
			{
				if (File.Exists(outputFileEdit.Text))
				{
					_warningProvider.SetError(fileSelectBtn, Resource.WarningFileExists);
				}
				else
				{
					_warningProvider.SetError(fileSelectBtn, "");
				}
			}
			else
			{
				_warningProvider.SetError(fileSelectBtn, "");
			}
		}

		/// <summary>
		/// Checks all five inputs and sets or clears each control's error, so marks from an earlier
		/// check go away. The output error sits on fileSelectBtn, which Form_Validating reads.
		/// </summary>
		private bool IsValid()
		{
			bool valid = true;
			if (tableList1.Text.Length < 1)
			{
				_errorProvider.SetError(tableList1, Resource.ErrorNoTableSelected);
				valid = false;
			}
			else
			{
				_errorProvider.SetError(tableList1, "");
			}
			if (keyFieldList1.Text.Length < 1)
			{
				_errorProvider.SetError(keyFieldList1, Resource.ErrorNoKeySelected);
				valid = false;
			}
			else
			{
				_errorProvider.SetError(keyFieldList1, "");
			}

			if (tableList2.Text.Length < 1)
			{
				_errorProvider.SetError(tableList2, Resource.ErrorNoTableSelected);
				valid = false;
			}
			else
			{
				_errorProvider.SetError(tableList2, "");
			}
			if (keyFieldList2.Text.Length < 1)
			{
				_errorProvider.SetError(keyFieldList2, Resource.ErrorNoKeySelected);
				valid = false;
			}
			else
			{
				_errorProvider.SetError(keyFieldList2, "");
			}
			if (outputFileEdit.Text.Length < 1)
			{
				_errorProvider.SetError(fileSelectBtn, Resource.ErrorNoOutputFile);
				valid = false;
			}
			else
			{
				_errorProvider.SetError(fileSelectBtn, "");
			}
			return valid;
		}
		#endregion

		private void DistCalcForm_Load(object sender, System.EventArgs e)
		{
			// The third entry of the unit list is the default.
			distUnitList.SelectedIndex = 2;
		}
	}
}
