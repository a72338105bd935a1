using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using WinLoGImporter.Properties;

namespace WinLoGImporter
{
    /// <summary>
    /// The importer's window: the WinLoG database, its collar and survey tables and fields, the downhole tables
    /// with their hole id and depth fields, the output folder and the drillhole project. Import
    /// runs WinLoGImporter on a worker thread behind a progress window.
    /// </summary>
    public class FormWinLoG : UtilityForm
    {
        private BrandedTitleBar brandedTitleBar;
        private TextBox databaseEdit, outputEdit, projectEdit;
        private const string None = "(none)";
        private ComboBox collarTableCombo, holeIDCombo, xCombo, yCombo, zCombo, lengthCombo;
        private ComboBox surveyTableCombo, surveyHoleIDCombo, depthCombo, inclinationCombo, azimuthCombo;
        private Label projectionLabel;
        private DataGridView downholeGrid;
        private CheckBox projectCheck;
        private DbConnection _database;
        private Dictionary<string, List<string>> _tableFields = new Dictionary<string, List<string>>();
        /// <summary>
        /// This is the projection used until one is picked with Projection..., and it matches the
        /// initial label "Non-Earth (meters)".
        /// </summary>
        private string _projection = "NonEarth Units \"m\" Bounds (-10000000,-10000000) (10000000,10000000)";

        public FormWinLoG()
        {
            InitializeComponent();
            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        private void databaseBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "WinLoG databases (*.mdb)|*.mdb|All files (*.*)|*.*";
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // The Jet 4.0 OLE DB provider only loads in a 32-bit process. If opening fails, the
            // previous database and field lists stay in place.
            if (!OpenDatabase(new OleDbConnection(String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", dialog.FileName))))
            {
                AlertUser(Resources.ErrorNotValidFile);
                return;
            }
            databaseEdit.Text = dialog.FileName;
            // The output folder and project name default from the database path, so "Site.mdb"
            // gives project "Site" in the same folder.
            outputEdit.Text = Path.GetDirectoryName(dialog.FileName);
            projectEdit.Text = Path.GetFileNameWithoutExtension(dialog.FileName);
        }

        /// <summary>
        /// Reads the database's tables and their fields, then offers them as the collar table and
        /// as downhole tables. False when the database cannot be read.
        /// </summary>
        private bool OpenDatabase(DbConnection connection)
        {
            Dictionary<string, List<string>> tableFields = new Dictionary<string, List<string>>();
            try
            {
                connection.Open();
                // The fourth restriction is the table type, so only "TABLE" entries are listed and
                // views and system tables are left out.
                foreach (DataRow row in connection.GetSchema("Tables", new string[] { null, null, null, "TABLE" }).Rows)
                {
                    List<string> fields = new List<string>();
                    DbCommand command = connection.CreateCommand();
                    command.CommandText = String.Format("SELECT * FROM [{0}]", row["TABLE_NAME"]);
                    // SchemaOnly reads just the column names, without fetching any rows.
                    using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                        for (int i = 0; i < reader.FieldCount; i++)
                            fields.Add(reader.GetName(i));
                    tableFields.Add((string)row["TABLE_NAME"], fields);
                }
                // The connection is kept closed in _database.
                connection.Close();
            }
            catch (Exception)
            {
                // Any failure rejects the whole database, including one table that cannot be
                // queried.
                return false;
            }

            // Form state is replaced only after every table has been read.
            _database = connection;
            _tableFields = tableFields;
            collarTableCombo.Items.Clear();
            collarTableCombo.Items.Add(None);
            surveyTableCombo.Items.Clear();
            surveyTableCombo.Items.Add(None);
            downholeGrid.Rows.Clear();
            foreach (KeyValuePair<string, List<string>> table in tableFields)
            {
                collarTableCombo.Items.Add(table.Key);
                surveyTableCombo.Items.Add(table.Key);
                // Cells hold: 0 the tick, 1 the table name, and 2 to 4 the hole ID, from and to
                // fields. Rows.Add returns the new row's index.
                DataGridViewRow row = downholeGrid.Rows[downholeGrid.Rows.Add(false, table.Key)];
                for (int i = 2; i < 5; i++)
                    row.Cells[i].Value = Choose(((DataGridViewComboBoxCell)row.Cells[i]).Items, table.Value, null, false);
            }
            // Selecting None raises SelectedIndexChanged. Since "(none)" has no field entry, the
            // collar and survey field lists are emptied.
            collarTableCombo.SelectedItem = None;
            surveyTableCombo.SelectedItem = None;
            return true;
        }

        /// <summary>
        /// Fills a list with the fields (after "(none)" when it may stay unset) and returns the
        /// field to show first.
        /// </summary>
        private static object Choose(IList items, List<string> fields, string preferred, bool withNone)
        {
            items.Clear();
            if (withNone)
                items.Add(None);
            foreach (string field in fields)
                items.Add(field);
            // With no preferred field, this gives "(none)" when it was added, else the first
            // field, or null for a table with no fields.
            return fields.Contains(preferred) ? preferred : items.Count > 0 ? items[0] : null;
        }

        private void collarTableCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<string> fields;
            // "(none)" or any unknown table empties the field combos.
            if (!_tableFields.TryGetValue((string)collarTableCombo.SelectedItem, out fields))
                fields = new List<string>();
            foreach (ComboBox combo in new ComboBox[] { holeIDCombo, xCombo, yCombo, zCombo, lengthCombo })
                combo.SelectedItem = Choose(combo.Items, fields, null, false);
        }

        private void surveyTableCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<string> fields;
            if (!_tableFields.TryGetValue((string)surveyTableCombo.SelectedItem, out fields))
                fields = new List<string>();
            foreach (ComboBox combo in new ComboBox[] { surveyHoleIDCombo, depthCombo, inclinationCombo, azimuthCombo })
                combo.SelectedItem = Choose(combo.Items, fields, null, false);
        }

        private void projectionBtn_Click(object sender, EventArgs e)
        {
            string projection, niceName;
            if (_mapInfo.GetProjection(out projection, out niceName))
            {
                _projection = projection;
                projectionLabel.Text = niceName;
            }
        }

        private void outputBtn_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = outputEdit.Text;
            if (dialog.ShowDialog(this) == DialogResult.OK)
                outputEdit.Text = dialog.SelectedPath;
        }

        /// <summary>
        /// Equals handles an unset cell, whose value is null, without a cast.
        /// </summary>
        private static bool IsTicked(DataGridViewRow row)
        {
            return true.Equals(row.Cells[0].Value);
        }

        /// <summary>
        /// A collar field chosen twice, or the collar or survey table ticked as a downhole table,
        /// gives the error to show; null when the choices can be imported.
        /// </summary>
        private string CheckMapping()
        {
            List<object> used = new List<object>();
            // Collar roles are checked only when a collar table is chosen. A field assigned to two
            // roles is refused, for example Hole ID and Easting both set to "EAST".
            if ((string)collarTableCombo.SelectedItem != None)
            {
                foreach (ComboBox combo in new ComboBox[] { holeIDCombo, xCombo, yCombo, zCombo, lengthCombo })
                {
                    if (used.Contains(combo.SelectedItem) && (string)combo.SelectedItem != None)
                        return String.Format(Resources.ErrorFieldAlreadyAssigned_0, combo.SelectedItem);
                    used.Add(combo.SelectedItem);
                }
            }
            foreach (DataGridViewRow row in downholeGrid.Rows)
            {
                // A table ticked as downhole cannot also be the collar or survey table.
                if (IsTicked(row) && (string)row.Cells[1].Value == (string)collarTableCombo.SelectedItem)
                    return String.Format(Resources.ErrorCollarTableAsDownholeTable_0, row.Cells[1].Value);
                if (IsTicked(row) && (string)row.Cells[1].Value == (string)surveyTableCombo.SelectedItem)
                    return String.Format(Resources.ErrorSurveyTableAsDownholeTable_0, row.Cells[1].Value);
            }
            return null;
        }

        /// <summary>
        /// The importer set up with the chosen tables and fields; each downhole table brings all
        /// its fields.
        /// </summary>
        private WinLoGImporter CreateImporter()
        {
            WinLoGImporter importer = new WinLoGImporter(_mapInfo);
            importer.Database = _database;
            if ((string)collarTableCombo.SelectedItem != None)
            {
                importer.CollarTable = (string)collarTableCombo.SelectedItem;
                importer.CollarHoleID = (string)holeIDCombo.SelectedItem;
                importer.CollarX = (string)xCombo.SelectedItem;
                importer.CollarY = (string)yCombo.SelectedItem;
                importer.CollarZ = (string)zCombo.SelectedItem;
                importer.CollarLength = (string)lengthCombo.SelectedItem;
                // The projection applies to the collar coordinates only.
                importer.CollarProjection = _projection;
            }
            if ((string)surveyTableCombo.SelectedItem != None)
            {
                importer.SurveyTable = (string)surveyTableCombo.SelectedItem;
                importer.SurveyHoleID = (string)surveyHoleIDCombo.SelectedItem;
                importer.SurveyDepth = (string)depthCombo.SelectedItem;
                importer.SurveyInclination = (string)inclinationCombo.SelectedItem;
                importer.SurveyAzimuth = (string)azimuthCombo.SelectedItem;
            }
            List<WinLoGImporter.DownholeTable> tables = new List<WinLoGImporter.DownholeTable>();
            foreach (DataGridViewRow row in downholeGrid.Rows)
            {
                if (!IsTicked(row))
                    continue;
                WinLoGImporter.DownholeTable table;
                table.Table = (string)row.Cells[1].Value;
                table.HoleID = (string)row.Cells[2].Value;
                table.StartDepth = (string)row.Cells[3].Value;
                table.EndDepth = (string)row.Cells[4].Value;
                // Every field of the downhole table is passed, not only the mapped ones.
                table.Fields = _tableFields[table.Table];
                tables.Add(table);
            }
            importer.DownholeTables = tables.ToArray();
            importer.OutputDirectory = outputEdit.Text;
            importer.CreateDrillholeProject = projectCheck.Checked;
            importer.DrillholeProjectName = projectEdit.Text;
            return importer;
        }

        private void importBtn_Click(object sender, EventArgs e)
        {
            if (_database == null)
            {
                AlertUser(Resources.ErrorNoTableOpen);
                return;
            }
            string error = CheckMapping();
            if (error != null)
            {
                AlertUser(error);
                return;
            }
            // The user is asked before reusing an existing project name, and any answer but Yes
            // stops the import. The name match is exact and case-sensitive.
            if (projectCheck.Checked && Array.IndexOf(_mapInfo.GetDrillholeProjectArray(), projectEdit.Text) >= 0
                && AlertUser(String.Format(Resources.AskOverwriteProject_0, projectEdit.Text), MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            WinLoGImporter importer = CreateImporter();
            ProgressWindow progress = new ProgressWindow();
            progress.Text = Text;
            // The progress window is the work item's state. ShowDialog keeps this form blocked
            // until that window closes.
            ThreadPool.QueueUserWorkItem(new WaitCallback(importer.ImportWinLog), progress);
            progress.ShowDialog(this);
        }

        private void helpBtn_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, Resources.HelpPage);
        }

        /// <summary>
        /// The label sits 3 pixels lower to line up with the combo's text. DropDownList means only
        /// listed fields can be chosen.
        /// </summary>
        private ComboBox AddCombo(GroupBox group, string label, int y)
        {
            Label text = new Label();
            text.Text = label;
            text.SetBounds(10, y + 3, 110, 18);
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.SetBounds(125, y, 200, 21);
            group.Controls.Add(text);
            group.Controls.Add(combo);
            return combo;
        }

        private Button AddButton(Control parent, string text, int x, int y, int width, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, width, 23);
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            brandedTitleBar = new BrandedTitleBar();
            brandedTitleBar.Branding = BrandedTitleBar.Brand.Galrono;
            brandedTitleBar.Image = Resources.WinLoG;
            brandedTitleBar.Description = "Import a WinLoG database into tables and a drillhole project.";
            brandedTitleBar.ShowHelp = true;
            brandedTitleBar.HelpClick += new EventHandler(helpBtn_Click);
            brandedTitleBar.SetBounds(0, 0, 600, 50);
            Controls.Add(brandedTitleBar);

            Label databaseLabel = new Label();
            databaseLabel.Text = "WinLoG database:";
            databaseLabel.SetBounds(12, 63, 110, 18);
            databaseEdit = new TextBox();
            databaseEdit.ReadOnly = true;
            databaseEdit.SetBounds(125, 60, 420, 20);
            Controls.Add(databaseLabel);
            Controls.Add(databaseEdit);
            AddButton(this, "...", 551, 59, 37, new EventHandler(databaseBtn_Click));

            GroupBox collarGroup = new GroupBox();
            collarGroup.Text = "Collar table";
            collarGroup.SetBounds(12, 90, 576, 196);
            collarTableCombo = AddCombo(collarGroup, "Table:", 20);
            collarTableCombo.SelectedIndexChanged += new EventHandler(collarTableCombo_SelectedIndexChanged);
            holeIDCombo = AddCombo(collarGroup, "Hole ID:", 47);
            xCombo = AddCombo(collarGroup, "Easting:", 74);
            yCombo = AddCombo(collarGroup, "Northing:", 101);
            zCombo = AddCombo(collarGroup, "Elevation:", 128);
            lengthCombo = AddCombo(collarGroup, "Total depth:", 155);
            AddButton(collarGroup, "Projection...", 340, 19, 100, new EventHandler(projectionBtn_Click));
            projectionLabel = new Label();
            projectionLabel.Text = "Non-Earth (meters)";
            projectionLabel.SetBounds(340, 50, 225, 36);
            collarGroup.Controls.Add(projectionLabel);
            Controls.Add(collarGroup);

            GroupBox surveyGroup = new GroupBox();
            surveyGroup.Text = "Survey table";
            surveyGroup.SetBounds(12, 290, 576, 160);
            surveyTableCombo = AddCombo(surveyGroup, "Table:", 20);
            surveyTableCombo.SelectedIndexChanged += new EventHandler(surveyTableCombo_SelectedIndexChanged);
            surveyHoleIDCombo = AddCombo(surveyGroup, "Hole ID:", 47);
            depthCombo = AddCombo(surveyGroup, "Depth:", 74);
            inclinationCombo = AddCombo(surveyGroup, "Inclination:", 101);
            azimuthCombo = AddCombo(surveyGroup, "Azimuth:", 128);
            Controls.Add(surveyGroup);

            downholeGrid = new DataGridView();
            downholeGrid.AllowUserToAddRows = false;
            downholeGrid.AllowUserToDeleteRows = false;
            downholeGrid.RowHeadersVisible = false;
            downholeGrid.Columns.Add(new DataGridViewCheckBoxColumn());
            downholeGrid.Columns.Add("Table", "Downhole table");
            downholeGrid.Columns[1].ReadOnly = true;
            foreach (string header in new string[] { "Hole ID", "From", "To" })
            {
                DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
                column.HeaderText = header;
                downholeGrid.Columns.Add(column);
            }
            downholeGrid.Columns[0].Width = 30;
            downholeGrid.Columns[1].Width = 160;
            downholeGrid.SetBounds(12, 460, 576, 170);
            Controls.Add(downholeGrid);

            Label outputLabel = new Label();
            outputLabel.Text = "Output folder:";
            outputLabel.SetBounds(12, 643, 110, 18);
            outputEdit = new TextBox();
            outputEdit.SetBounds(125, 640, 420, 20);
            Controls.Add(outputLabel);
            Controls.Add(outputEdit);
            AddButton(this, "...", 551, 639, 37, new EventHandler(outputBtn_Click));

            projectCheck = new CheckBox();
            projectCheck.Text = "Create drillhole project:";
            projectCheck.SetBounds(12, 670, 160, 20);
            projectEdit = new TextBox();
            projectEdit.SetBounds(175, 670, 200, 20);
            Controls.Add(projectCheck);
            Controls.Add(projectEdit);

            AcceptButton = AddButton(this, "Import", 432, 705, 75, new EventHandler(importBtn_Click));
            CancelButton = AddButton(this, "Close", 513, 705, 75, delegate { Close(); });

            ClientSize = new System.Drawing.Size(600, 740);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "WinLoG Importer";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
