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

namespace gINTImporter
{
    /// <summary>
    /// The importer's window: the gINT database, its collar table and fields, the downhole tables
    /// with their hole id and depth fields, the output folder and the drillhole project. Import
    /// runs gINTImporter on a worker thread behind a progress window.
    /// </summary>
    public class FormgINT : UtilityForm
    {
        private BrandedTitleBar brandedTitleBar;
        private TextBox databaseEdit, outputEdit, projectEdit;
        private ComboBox collarTableCombo, holeIDCombo, xCombo, yCombo, zCombo, lengthCombo, inclinationCombo, azimuthCombo;
        private Label projectionLabel;
        private DataGridView downholeGrid;
        private CheckBox projectCheck;
        private DbConnection _database;
        private Dictionary<string, List<string>> _tableFields = new Dictionary<string, List<string>>();
        /// <summary>
        /// This is used until a projection is picked, and it matches the label's starting text
        /// "Non-Earth (meters)".
        /// </summary>
        private string _projection = "NonEarth Units \"m\" Bounds (-10000000,-10000000) (10000000,10000000)";

        public FormgINT()
        {
            InitializeComponent();
            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        private void databaseBtn_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "gINT projects (*.gpj;*.mdb)|*.gpj;*.mdb|All files (*.*)|*.*";
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;
            // If the file cannot be read, the earlier database, lists and paths stay as they were,
            // because OpenDatabase changes nothing on failure.
            if (!OpenDatabase(new OleDbConnection(String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", dialog.FileName))))
            {
                AlertUser(Resource.ErrorNotValidFile);
                return;
            }
            databaseEdit.Text = dialog.FileName;
            // The output folder and project name are reset to the database's folder and file name
            // each time a database is opened.
            outputEdit.Text = Path.GetDirectoryName(dialog.FileName);
            projectEdit.Text = Path.GetFileNameWithoutExtension(dialog.FileName);
        }

        /// <summary>
        /// Reads the database's tables and their fields, then offers them as the collar table and
        /// as downhole tables. False when the database cannot be read.
        /// </summary>
        private bool OpenDatabase(DbConnection connection)
        {
            // The fields are built into a local dictionary, so a failure partway through leaves
            // _tableFields untouched.
            Dictionary<string, List<string>> tableFields = new Dictionary<string, List<string>>();
            try
            {
                connection.Open();
                // The fourth restriction is TABLE_TYPE. "TABLE" keeps user tables and leaves out
                // views and system tables.
                foreach (DataRow row in connection.GetSchema("Tables", new string[] { null, null, null, "TABLE" }).Rows)
                {
                    List<string> fields = new List<string>();
                    DbCommand command = connection.CreateCommand();
                    // The brackets allow table names with spaces. SchemaOnly returns the column
                    // names without reading any rows.
                    command.CommandText = String.Format("SELECT * FROM [{0}]", row["TABLE_NAME"]);
                    using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                        for (int i = 0; i < reader.FieldCount; i++)
                            fields.Add(reader.GetName(i));
                    // A duplicate table name throws, and the catch turns that into a false return.
                    tableFields.Add((string)row["TABLE_NAME"], fields);
                }
                // The connection is closed after reading, but it is kept in _database for the
                // importer to use later.
                connection.Close();
            }
            catch (Exception)
            {
                return false;
            }

            _database = connection;
            _tableFields = tableFields;
            collarTableCombo.Items.Clear();
            // NONE comes first so the collar table can be left unset.
            collarTableCombo.Items.Add(Resource.NONE);
            downholeGrid.Rows.Clear();
            foreach (KeyValuePair<string, List<string>> table in tableFields)
            {
                collarTableCombo.Items.Add(table.Key);
                // Each table gets an unticked row. Its hole id, from and to cells default to the
                // preferred field names when the table has them.
                DataGridViewRow row = downholeGrid.Rows[downholeGrid.Rows.Add(false, table.Key)];
                row.Cells[2].Value = Choose(((DataGridViewComboBoxCell)row.Cells[2]).Items, table.Value, Resource.FieldDefaultMappingPointID, false);
                row.Cells[3].Value = Choose(((DataGridViewComboBoxCell)row.Cells[3]).Items, table.Value, Resource.FieldDefaultMappingStartDepth, false);
                row.Cells[4].Value = Choose(((DataGridViewComboBoxCell)row.Cells[4]).Items, table.Value, Resource.FieldDefaultMappingEndDepth, false);
            }
            // Clearing the items reset the selection, so this assignment raises
            // SelectedIndexChanged. That refills the collar field lists.
            collarTableCombo.SelectedItem = tableFields.ContainsKey(Resource.FieldDefaultTable) ? Resource.FieldDefaultTable : Resource.NONE;
            return true;
        }

        /// <summary>
        /// Fills a list with the fields (after "(none)" when it may stay unset) and returns the
        /// field to show first: the preferred one when the table has it.
        /// </summary>
        private static object Choose(IList items, List<string> fields, string preferred, bool withNone)
        {
            items.Clear();
            if (withNone)
                items.Add(Resource.NONE);
            foreach (string field in fields)
                items.Add(field);
            // Returns the preferred field if present, else the first item (NONE when withNone),
            // else null for a table with no fields.
            return fields.Contains(preferred) ? preferred : items.Count > 0 ? items[0] : null;
        }

        private void collarTableCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            List<string> fields;
            // NONE, or a name not in the dictionary, empties every collar field list.
            if (!_tableFields.TryGetValue((string)collarTableCombo.SelectedItem, out fields))
                fields = new List<string>();
            holeIDCombo.SelectedItem = Choose(holeIDCombo.Items, fields, Resource.FieldDefaultPointID, false);
            xCombo.SelectedItem = Choose(xCombo.Items, fields, Resource.FieldDefaultX, false);
            yCombo.SelectedItem = Choose(yCombo.Items, fields, Resource.FieldDefaultY, false);
            zCombo.SelectedItem = Choose(zCombo.Items, fields, Resource.FieldDefaultZ, false);
            lengthCombo.SelectedItem = Choose(lengthCombo.Items, fields, Resource.FieldDefaultLength, false);
            // Only dip and azimuth may stay at NONE. The other collar fields always take a field
            // when the table has any.
            inclinationCombo.SelectedItem = Choose(inclinationCombo.Items, fields, Resource.FieldDefaultInclination, true);
            azimuthCombo.SelectedItem = Choose(azimuthCombo.Items, fields, Resource.FieldDefaultAzimuth, true);
        }

        private void projectionBtn_Click(object sender, EventArgs e)
        {
            string projection, niceName;
            // When the picker is cancelled, the previous projection and label are kept.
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

        private static bool IsTicked(DataGridViewRow row)
        {
            // A cell that was never ticked holds null, and true.Equals treats that as unticked.
            return true.Equals(row.Cells[0].Value);
        }

        /// <summary>
        /// A collar field chosen twice, or the collar table ticked as a downhole table, gives the
        /// error to show; null when the choices can be imported.
        /// </summary>
        private string CheckMapping()
        {
            List<object> used = new List<object>();
            // The field checks apply only when a collar table is chosen. Repeated NONE choices are
            // allowed, but X and Y both set to "EAST" gives an error naming EAST.
            if ((string)collarTableCombo.SelectedItem != Resource.NONE)
            {
                foreach (ComboBox combo in new ComboBox[] { holeIDCombo, xCombo, yCombo, zCombo, lengthCombo, inclinationCombo, azimuthCombo })
                {
                    if (used.Contains(combo.SelectedItem) && (string)combo.SelectedItem != Resource.NONE)
                        return String.Format(Resource.ErrorFieldAlreadyAssigned_0, combo.SelectedItem);
                    used.Add(combo.SelectedItem);
                }
            }
            // Both sides are cast to string, so == compares the names by value.
            foreach (DataGridViewRow row in downholeGrid.Rows)
                if (IsTicked(row) && (string)row.Cells[1].Value == (string)collarTableCombo.SelectedItem)
                    return String.Format(Resource.ErrorCollarTableAsDownholeTable_0, row.Cells[1].Value);
            return null;
        }

        /// <summary>
        /// The importer set up with the chosen tables and fields; each downhole table brings all
        /// its fields.
        /// </summary>
        private gINTImporter CreateImporter()
        {
            gINTImporter importer = new gINTImporter(_mapInfo);
            importer.Database = _database;
            if ((string)collarTableCombo.SelectedItem != Resource.NONE)
            {
                importer.CollarTable = (string)collarTableCombo.SelectedItem;
                importer.CollarHoleID = (string)holeIDCombo.SelectedItem;
                importer.CollarX = (string)xCombo.SelectedItem;
                importer.CollarY = (string)yCombo.SelectedItem;
                importer.CollarZ = (string)zCombo.SelectedItem;
                importer.CollarLength = (string)lengthCombo.SelectedItem;
                importer.SurveyInclination = (string)inclinationCombo.SelectedItem;
                importer.SurveyAzimuth = (string)azimuthCombo.SelectedItem;
                importer.CollarProjection = _projection;
            }
            List<gINTImporter.DownholeTable> tables = new List<gINTImporter.DownholeTable>();
            foreach (DataGridViewRow row in downholeGrid.Rows)
            {
                if (!IsTicked(row))
                    continue;
                // DownholeTable is declared without new, so every field must be assigned before it
                // is added.
                gINTImporter.DownholeTable table;
                table.Table = (string)row.Cells[1].Value;
                table.HoleID = (string)row.Cells[2].Value;
                table.StartDepth = (string)row.Cells[3].Value;
                table.EndDepth = (string)row.Cells[4].Value;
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
                AlertUser(Resource.ErrorNoTableOpen);
                return;
            }
            string error = CheckMapping();
            if (error != null)
            {
                AlertUser(error);
                return;
            }
            // An existing project name triggers a question first. Any answer but Yes cancels the
            // import.
            if (projectCheck.Checked && Array.IndexOf(_mapInfo.GetDrillholeProjectArray(), projectEdit.Text) >= 0
                && AlertUser(String.Format(Resource.AskOverwriteProject_0, projectEdit.Text), MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            gINTImporter importer = CreateImporter();
            ProgressWindow progress = new ProgressWindow();
            progress.Text = Text;
            // The import runs on a pool thread and receives the progress window as its state.
            // ShowDialog blocks this window until the progress window closes.
            ThreadPool.QueueUserWorkItem(new WaitCallback(importer.ImportgINT), progress);
            progress.ShowDialog(this);
        }

        private void helpBtn_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, Resource.HelpPage);
        }

        private ComboBox AddCombo(GroupBox group, string label, int y)
        {
            Label caption = new Label();
            caption.Text = label;
            caption.SetBounds(10, y + 3, 110, 18);
            ComboBox combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.SetBounds(125, y, 200, 21);
            group.Controls.Add(caption);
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
            brandedTitleBar.Image = Properties.Resources.gINT;
            brandedTitleBar.Description = "Import a gINT database into tables and a drillhole project.";
            brandedTitleBar.ShowHelp = true;
            brandedTitleBar.HelpClick += new EventHandler(helpBtn_Click);
            brandedTitleBar.SetBounds(0, 0, 600, 50);
            Controls.Add(brandedTitleBar);

            Label databaseLabel = new Label();
            databaseLabel.Text = "gINT database:";
            databaseLabel.SetBounds(12, 63, 110, 18);
            databaseEdit = new TextBox();
            databaseEdit.ReadOnly = true;
            databaseEdit.SetBounds(125, 60, 420, 20);
            Controls.Add(databaseLabel);
            Controls.Add(databaseEdit);
            AddButton(this, "...", 551, 59, 37, new EventHandler(databaseBtn_Click));

            GroupBox collarGroup = new GroupBox();
            collarGroup.Text = "Collar table";
            collarGroup.SetBounds(12, 90, 576, 250);
            collarTableCombo = AddCombo(collarGroup, "Table:", 20);
            collarTableCombo.SelectedIndexChanged += new EventHandler(collarTableCombo_SelectedIndexChanged);
            holeIDCombo = AddCombo(collarGroup, "Hole ID:", 47);
            xCombo = AddCombo(collarGroup, "Easting:", 74);
            yCombo = AddCombo(collarGroup, "Northing:", 101);
            zCombo = AddCombo(collarGroup, "Elevation:", 128);
            lengthCombo = AddCombo(collarGroup, "Total depth:", 155);
            inclinationCombo = AddCombo(collarGroup, "Dip:", 182);
            azimuthCombo = AddCombo(collarGroup, "Azimuth:", 209);
            AddButton(collarGroup, "Projection...", 340, 19, 100, new EventHandler(projectionBtn_Click));
            projectionLabel = new Label();
            projectionLabel.Text = "Non-Earth (meters)";
            projectionLabel.SetBounds(340, 50, 225, 36);
            collarGroup.Controls.Add(projectionLabel);
            Controls.Add(collarGroup);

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
            downholeGrid.SetBounds(12, 350, 576, 170);
            Controls.Add(downholeGrid);

            Label outputLabel = new Label();
            outputLabel.Text = "Output folder:";
            outputLabel.SetBounds(12, 533, 110, 18);
            outputEdit = new TextBox();
            outputEdit.SetBounds(125, 530, 420, 20);
            Controls.Add(outputLabel);
            Controls.Add(outputEdit);
            AddButton(this, "...", 551, 529, 37, new EventHandler(outputBtn_Click));

            projectCheck = new CheckBox();
            projectCheck.Text = "Create drillhole project:";
            projectCheck.SetBounds(12, 560, 160, 20);
            projectEdit = new TextBox();
            projectEdit.SetBounds(175, 560, 200, 20);
            Controls.Add(projectCheck);
            Controls.Add(projectEdit);

            AcceptButton = AddButton(this, "Import", 432, 595, 75, new EventHandler(importBtn_Click));
            CancelButton = AddButton(this, "Close", 513, 595, 75, delegate { Close(); });

            ClientSize = new System.Drawing.Size(600, 630);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "gINT Importer";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
