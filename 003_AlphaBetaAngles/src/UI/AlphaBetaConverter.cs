using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using AlphaBetaAngles.Properties;
using AlphaBetaAngles.Survey;

namespace AlphaBetaAngles.UI
{
    /// <summary>
    /// Converts the core-relative alpha and beta angles of a structure table of the open drillhole
    /// project into dip and dip direction, using the survey azimuth and dip at each measurement's
    /// depth from the project's downhole cache, and writes them into two new columns.
    /// </summary>
    public class AlphaBetaConverter : UtilityForm
    {
        /// <summary>
        /// This is the longest name ValidateColumnName accepts for a new dip or dip direction
        /// column.
        /// </summary>
        private const int MaxColumnLength = 27;

        private BrandedTitleBar brandedTitleBar;
        private Label labelStructure;
        private ComboBox structureCombo;
        private Label labelHole;
        private ComboBox holeCombo;
        private Label labelDepth;
        private ComboBox depthCombo;
        private Label labelAlpha;
        private ComboBox alphaCombo;
        private Label labelBeta;
        private ComboBox betaCombo;
        private Label labelDip;
        private TextBox dipEdit;
        private Label labelDipDir;
        private TextBox dipDirEdit;
        private PictureBox waitPicture;
        private Button createButton;
        private Button closeButton;

        public AlphaBetaConverter()
        {
            InitializeComponent();

            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        private void AlphaBetaConverter_Load(object sender, EventArgs e)
        {
            // Both the table list and the survey cache come from the drillhole module, so without
            // it the form closes at once.
            if (!_mapInfo.GetDrillholeModuleRunning())
            {
                AlertUser(Resources.DrillholeMustBeRunning);
                Close();
                return;
            }

            string[] tables = _mapInfo.GetDrillholeDownholeTableArray();
            // An empty list is only reported. The form stays open with nothing to pick.
            if (tables.Length == 0)
            {
                AlertUser(Resources.NoDownHoleTables);
            }
            structureCombo.Items.AddRange(tables);
        }

        private void structureCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            string table = (string)structureCombo.SelectedItem;
            string[] fields = _mapInfo.GetTableFieldArray(table);
            string[] numericFields = _mapInfo.GetTableNumericFieldArray(table);

            holeCombo.Items.Clear();
            // Any field may hold the hole ID. Depth, alpha and beta are offered only numeric
            // fields, with null entries dropped.
            holeCombo.Items.AddRange(fields);
            foreach (ComboBox combo in new ComboBox[] { depthCombo, alphaCombo, betaCombo })
            {
                combo.Items.Clear();
                combo.Items.AddRange(Array.FindAll(numericFields, delegate(string field) { return field != null; }));
            }
        }

        private void createButton_Click(object sender, EventArgs e)
        {
            string table = (string)structureCombo.SelectedItem;
            if (table == null)
            {
                AlertUser(labelStructure.Text + " " + Resources.structureUnselected);
                return;
            }
            if (holeCombo.SelectedItem == null)
            {
                AlertUser(Resources.AlertNoDH);
                return;
            }
            foreach (ComboBox combo in new ComboBox[] { depthCombo, alphaCombo, betaCombo })
            {
                if (combo.SelectedItem == null)
                {
                    AlertUser(string.Format(Resources.invalidCol, combo.Text));
                    return;
                }
            }

            string dipColumn = dipEdit.Text;
            string dipDirColumn = dipDirEdit.Text;
            // Each name is checked against the other so the two new columns cannot share a name.
            // Both errors are set before returning.
            string dipError = ValidateColumnName(dipColumn, dipDirColumn);
            string dipDirError = ValidateColumnName(dipDirColumn, dipColumn);
            // An empty string clears an earlier error on that box.
            _errorProvider.SetError(dipEdit, dipError ?? "");
            _errorProvider.SetError(dipDirEdit, dipDirError ?? "");
            if (dipError != null || dipDirError != null)
            {
                return;
            }

            // The survey comes from the project's downhole cache, which the cache builder writes
            // and holds open while it runs.
            string cachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                string.Format("Galrono\\" + _mapInfo.ShellName() + "\\{0}.sdf", _mapInfo.GetDrillholeProject()));
            if (!File.Exists(cachePath))
            {
                AlertUser(Resources.CacheingIncomplete);
                return;
            }
            try
            {
                // An IOException here is taken to mean the cache builder still has the file open.
                // The wait picture is shown instead of reading a partial cache.
                File.Open(cachePath, FileMode.Open, FileAccess.Read, FileShare.Read).Dispose();
                waitPicture.Visible = false;
            }
            catch (IOException)
            {
                waitPicture.Visible = true;
                AlertUser(Resources.WaitForCache, Resources.WaitForCacheCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                foreach (string column in new string[] { dipColumn, dipDirColumn })
                {
                    // Existing columns are reused, and only missing ones are created as Float.
                    if (!_mapInfo.GetTableFieldExist(table, column) && !_mapInfo.CreateTableField(table, column, "Float"))
                    {
                        AlertUser(Resources.failure);
                        return;
                    }
                }
                _mapInfo.SaveTable(table);

                DataTable structures = _mapInfo.CreateDataTableBasedOnTable(table);
                _mapInfo.GetTable(table, structures);

                string surveyTable = _mapInfo.GetDrillholeSurveyTable();
                List<string> errors = new List<string>();
                int converted;
                using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + cachePath + "'"))
                {
                    connection.Open();
                    SqlCeCommand command = connection.CreateCommand();
                    // The sort by collar and then depth is the order ConvertStructures expects
                    // from the reader.
                    command.CommandText = "SELECT CollarID_DB, SegmentLength_DB, Azimuth_DB, Dip_DB FROM [" + surveyTable + "] ORDER BY CollarID_DB, Depth_DB";
                    IDataReader reader;
                    try
                    {
                        reader = command.ExecuteReader();
                    }
                    catch (Exception ex)
                    {
                        AlertUser(string.Format(Resources.UniqueValueError, surveyTable) + Environment.NewLine + ex.Message);
                        return;
                    }
                    using (reader)
                    {
                        converted = ConvertStructures(reader, structures, (string)holeCombo.SelectedItem, (string)depthCombo.SelectedItem,
                            (string)alphaCombo.SelectedItem, (string)betaCombo.SelectedItem, dipColumn, dipDirColumn, errors);
                    }
                }

                // Nothing is written when no row converted, but the columns created and saved
                // above remain.
                if (converted == 0)
                {
                    AlertUser(Resources.NullValueOutput);
                    return;
                }
                // Only the converted rows are written; the others are left as they are.
                for (int i = 0; i < structures.Rows.Count; i++)
                {
                    DataRow row = structures.Rows[i];
                    // Rows are written by their index i, so the DataTable must keep the table's
                    // row order.
                    if (!row.IsNull(dipColumn) && !_mapInfo.SetTableFieldValues(table, new string[] { dipColumn, dipDirColumn },
                        new object[] { row[dipColumn], row[dipDirColumn] }, i))
                    {
                        AlertUser(Resources.failure);
                        return;
                    }
                }
                _mapInfo.SaveTable(table);

                // Per-row errors are reported after the save, so the converted values are already
                // stored.
                if (errors.Count > 0)
                {
                    AlertUser(Resources.ErrorsDetected + Environment.NewLine + string.Join(Environment.NewLine, errors.ToArray())
                        + Environment.NewLine + Resources.WarnSave, Resources.ErrorsDetectedCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                AlertUser(string.Format("{0} {1}, {2}", Resources.success, dipColumn, dipDirColumn));
            }
            catch (KeyNotFoundException ex)
            {
                AlertUser(string.Format(Resources.KeyNotFoundError, ex.Message));
            }
            catch (Exception ex)
            {
                AlertUser(string.Format(Resources.NullValueError, ex.Message));
            }
            finally
            {
                // The cursor is restored on every exit, including the early returns inside the
                // try.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns why name cannot be a new column (null when it can): it must be given, have no
        /// spaces, be at most 27 characters, start with a letter or underscore, hold only letters,
        /// digits and underscores, and differ from the other new column.
        /// </summary>
        public static string ValidateColumnName(string name, string otherName)
        {
            // The rules are checked in order and only the first failure is returned.
            if (string.IsNullOrEmpty(name))
            {
                return Resources.ZeroNull;
            }
            if (name.IndexOf(' ') >= 0)
            {
                return Resources.newCol;
            }
            if (name.Length > MaxColumnLength)
            {
                return name + " " + Resources.tooLong;
            }
            // The digit check comes before the letter check so a leading digit gets its own
            // message.
            if (char.IsDigit(name[0]))
            {
                return string.Format(Resources.StartsWithNumber, name);
            }
            if (!char.IsLetter(name[0]) && name[0] != '_')
            {
                return Resources.invalidChar;
            }
            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                {
                    return string.Format(Resources.invalidCol, name);
                }
            }
            // The comparison ignores case, so "Dip" and "DIP" count as a duplicate.
            if (string.Equals(name, otherName, StringComparison.OrdinalIgnoreCase))
            {
                return name + " " + Resources.Duplicate;
            }
            return null;
        }

        /// <summary>
        /// Fills the dip and dip direction columns of each structure row from its alpha and beta
        /// and the survey azimuth and dip of its hole at its depth. The survey reader gives
        /// CollarID_DB, SegmentLength_DB, Azimuth_DB and Dip_DB, sorted by collar and depth. Rows
        /// that cannot be converted keep DBNull and add a line to errors. Returns the number of
        /// rows converted.
        /// </summary>
        public static int ConvertStructures(IDataReader surveyReader, DataTable structures, string holeField, string depthField,
            string alphaField, string betaField, string dipColumn, string dipDirColumn, List<string> errors)
        {
            SurveyDepth survey = new SurveyDepth(surveyReader);
            // Columns are added only when absent. A row that is not converted keeps whatever its
            // column already held.
            if (!structures.Columns.Contains(dipColumn))
            {
                structures.Columns.Add(dipColumn, typeof(double));
            }
            if (!structures.Columns.Contains(dipDirColumn))
            {
                structures.Columns.Add(dipDirColumn, typeof(double));
            }

            int converted = 0;
            bool missingSurvey = false;
            for (int i = 0; i < structures.Rows.Count; i++)
            {
                DataRow row = structures.Rows[i];
                double depth, alpha, beta, dipDir, dip;
                // A row lacking a depth, alpha or beta is skipped silently, with no error line.
                if (!TryGetDouble(row[depthField], out depth) || !TryGetDouble(row[alphaField], out alpha) || !TryGetDouble(row[betaField], out beta))
                {
                    continue;
                }

                SurveyEntry station = survey.GetAzDip(Convert.ToString(row[holeField]), depth);
                if (station == null)
                {
                    // A missing survey adds one shared error after the loop, not one per row.
                    missingSurvey = true;
                    continue;
                }
                // Alpha must be 0 to 90 and beta 0 to 360, both inclusive. Rows outside these
                // ranges get an error line.
                if (alpha < 0 || alpha > 90 || beta < 0 || beta > 360)
                {
                    errors.Add(string.Format("{0} {1}: {2}", row[holeField], depth, Resources.AlphaBetaRangeError));
                    continue;
                }
                // NaN results count as a failed conversion even when GeneratePlane returns true.
                if (!Foliation.GeneratePlane(station.Az, station.Dip, alpha, beta, out dipDir, out dip) || double.IsNaN(dip) || double.IsNaN(dipDir))
                {
                    errors.Add(string.Format("{0} {1}: {2}", row[holeField], depth, Resources.ConvertError));
                    continue;
                }
                row[dipColumn] = dip;
                row[dipDirColumn] = dipDir;
                converted++;
            }
            if (missingSurvey)
            {
                errors.Add(Resources.NullValueInput);
            }
            return converted;
        }

        /// <summary>
        /// Values are formatted and parsed with the invariant culture, so "2.5" gives 2.5 while
        /// "2,5" fails. Null and DBNull give false.
        /// </summary>
        private static bool TryGetDouble(object value, out double result)
        {
            result = 0;
            return value != null && value != DBNull.Value
                && double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.brandedTitleBar = new BrandedTitleBar();
            this.labelStructure = new Label();
            this.structureCombo = new ComboBox();
            this.labelHole = new Label();
            this.holeCombo = new ComboBox();
            this.labelDepth = new Label();
            this.depthCombo = new ComboBox();
            this.labelAlpha = new Label();
            this.alphaCombo = new ComboBox();
            this.labelBeta = new Label();
            this.betaCombo = new ComboBox();
            this.labelDip = new Label();
            this.dipEdit = new TextBox();
            this.labelDipDir = new Label();
            this.dipDirEdit = new TextBox();
            this.waitPicture = new PictureBox();
            this.createButton = new Button();
            this.closeButton = new Button();
            this.SuspendLayout();
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = BrandedTitleBar.Brand.Drillholes;
            this.brandedTitleBar.Description = "Convert alpha and beta core angles into dip and dip direction";
            this.brandedTitleBar.Dock = DockStyle.Top;
            this.brandedTitleBar.Image = Resources.Alpha_Beta_Icon;
            this.brandedTitleBar.ImageWidth = 48;
            this.brandedTitleBar.Size = new System.Drawing.Size(400, 50);
            // 
            // fields
            // 
            Label[] labels = { labelStructure, labelHole, labelDepth, labelAlpha, labelBeta, labelDip, labelDipDir };
            Control[] edits = { structureCombo, holeCombo, depthCombo, alphaCombo, betaCombo, dipEdit, dipDirEdit };
            string[] captions = { "Structure table", "Hole ID", "Depth", "Alpha", "Beta", "Dip column", "Dip direction column" };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].Text = captions[i];
                labels[i].Location = new System.Drawing.Point(12, 64 + i * 28);
                labels[i].Size = new System.Drawing.Size(130, 18);
                edits[i].Location = new System.Drawing.Point(150, 61 + i * 28);
                edits[i].Size = new System.Drawing.Size(200, 21);
                ComboBox combo = edits[i] as ComboBox;
                if (combo != null)
                {
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                }
                this.Controls.Add(labels[i]);
                this.Controls.Add(edits[i]);
            }
            this.structureCombo.SelectedIndexChanged += new EventHandler(this.structureCombo_SelectedIndexChanged);
            this.dipEdit.Text = "Dip";
            this.dipDirEdit.Text = "DipDir";
            this._toolTip.SetToolTip(this.dipEdit, Resources.newCol);
            this._toolTip.SetToolTip(this.dipDirEdit, Resources.newCol);
            // 
            // waitPicture
            // 
            this.waitPicture.Image = Resources.waitingForCache;
            this.waitPicture.Location = new System.Drawing.Point(12, 262);
            this.waitPicture.Size = new System.Drawing.Size(32, 32);
            this.waitPicture.SizeMode = PictureBoxSizeMode.Zoom;
            this.waitPicture.Visible = false;
            this._toolTip.SetToolTip(this.waitPicture, Resources.WaitForCache);
            // 
            // buttons
            // 
            this.createButton.Text = Resources.CreateColumns;
            this.createButton.Location = new System.Drawing.Point(164, 266);
            this.createButton.Size = new System.Drawing.Size(110, 26);
            this.createButton.Click += new EventHandler(this.createButton_Click);
            this.closeButton.Text = "Close";
            this.closeButton.Location = new System.Drawing.Point(280, 266);
            this.closeButton.Size = new System.Drawing.Size(75, 26);
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // AlphaBetaConverter
            // 
            this.Controls.Add(this.waitPicture);
            this.Controls.Add(this.createButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.brandedTitleBar);
            this.AcceptButton = this.createButton;
            this.ClientSize = new System.Drawing.Size(367, 304);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Resources.WaitForCacheCaption;
            this.Load += new EventHandler(this.AlphaBetaConverter_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
