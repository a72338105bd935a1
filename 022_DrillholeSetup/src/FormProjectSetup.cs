using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;
using DrillholeSetup.Properties;

namespace DrillholeSetup
{
    /// <summary>
    /// Project setup wizard: the project's name, folder and options, and the host tables and fields that hold its
    /// drillholes, downhole data, topography, geology polygons, surfaces, costeans and section lines.
    /// FormProjectManager sets the properties before ShowDialog and reads them back on OK. The host's table and
    /// field lists are read in Load and when a table is picked.
    /// </summary>
    public class FormProjectSetup : Form
    {
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly Button _ok = new Button { Text = "OK" }, _back = new Button { Text = "< Back" }, _cancel = new Button { Text = "Cancel" };
        private readonly Label _help = new Label { AutoSize = true, MaximumSize = new System.Drawing.Size(480, 0) };
        private readonly List<ComboBox> _tableCombos = new List<ComboBox>();
        /// <summary>
        /// Holds the elevation field per surface table name. Unchecking a table keeps its entry, so
        /// checking it again offers the earlier pick.
        /// </summary>
        private readonly Dictionary<string, string> _surfaceFields = new Dictionary<string, string>();
        private TextBox _name, _description, _path;
        private ComboBox _depthUnits, _dhCollar, _dhSurvey, _topography, _polygon, _csCollar, _csSurvey, _sectionLine, _surveyType, _segmentType;
        private ComboBox[] _dhCollarF, _dhSurveyF, _downholeF, _topographyF, _polygonF, _csCollarF, _csSurveyF, _sectionLineF;
        private CheckBox _validate, _downDipNegative, _manageNew, _manageSubDirs, _importSectionLines;
        private CheckedListBox _downhole, _surfaces;
        private NumericUpDown _costeanOffset;
        private bool _wizardMode;

        public FormProjectSetup(DrillholeProjectManager projectManager)
        {
            Text = "Drillhole Project Setup";
            Size = new System.Drawing.Size(560, 680);
            StartPosition = FormStartPosition.CenterParent;

            // Row 0 of the first page holds the help text across both columns, and RowCount 1
            // makes the first Row land below it.
            TableLayoutPanel page = Page("Project");
            page.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            page.RowCount = 1;
            page.Controls.Add(_help, 0, 0);
            page.SetColumnSpan(_help, 2);
            _name = Row(page, "Project name", new TextBox());
            _description = Row(page, "Description", new TextBox());
            _path = Row(page, "Project folder", new TextBox());
            Button browse = Row(page, "", new Button { Text = "Browse...", Dock = DockStyle.None });
            browse.Click += delegate
            {
                // The browser opens at the folder already typed.
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { Description = Resources.LabelProjectFolderPicker, SelectedPath = _path.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        _path.Text = dialog.SelectedPath;
            };
            _depthUnits = Row(page, "Depth units", new ComboBox());
            _depthUnits.Items.AddRange(new object[] { "m", "ft" });
            // Index 0 makes "m" the default unit.
            _depthUnits.SelectedIndex = 0;
            _downDipNegative = Row(page, "", new CheckBox { Text = "Negative dip points down the hole", Checked = true });
            _validate = Row(page, "", new CheckBox { Text = "Validate the project before import" });
            _manageNew = Row(page, "", new CheckBox { Text = "Add new sections to the project automatically" });
            _manageSubDirs = Row(page, "", new CheckBox { Text = "Add new sections in a subfolder" });

            page = Page("Drillholes");
            _dhCollar = Table(page, "Collar table");
            _dhCollarF = Fields(page, _dhCollar, "Hole ID", "Easting", "Northing", "Elevation", "Azimuth", "Dip", "Total depth");
            _dhSurvey = Table(page, "Survey table");
            _dhSurveyF = Fields(page, _dhSurvey, "Hole ID", "Azimuth", "Dip", "Depth");

            page = Page("Downhole");
            _downhole = Row(page, "Downhole tables", new CheckedListBox { Height = 150, CheckOnClick = true });
            // No table combo is passed, so picking does nothing here; the downhole list fills
            // these lists instead.
            _downholeF = Fields(page, null, "Hole ID", "Depth from", "Depth to");
            // ItemCheck fires before CheckedItems changes, so the refill is posted to run after
            // the check lands. The field lists follow the first checked table, and with none
            // checked they are emptied.
            _downhole.ItemCheck += delegate { BeginInvoke(new MethodInvoker(delegate { FillFields(_downhole.CheckedItems.Count > 0 ? (string)_downhole.CheckedItems[0] : "", _downholeF); })); };

            page = Page("Surfaces");
            _topography = Table(page, "Topography table");
            _topographyF = Fields(page, _topography, "Elevation");
            _polygon = Table(page, "Geology polygon table");
            _polygonF = Fields(page, _polygon, "Code");
            _surfaces = Row(page, "Surface (contour) tables", new CheckedListBox { Height = 150, CheckOnClick = true });
            _surfaces.ItemCheck += surfaces_ItemCheck;

            page = Page("Costeans");
            _csCollar = Table(page, "Costean collar table");
            _csCollarF = Fields(page, _csCollar, "Hole ID", "Easting", "Northing", "Elevation", "Bearing", "Total length");
            _costeanOffset = Row(page, "Surface offset", new NumericUpDown { Minimum = -10000, Maximum = 10000, DecimalPlaces = 2 });
            _csSurvey = Table(page, "Costean survey table");
            _csSurveyF = Fields(page, _csSurvey, "Hole ID", "Order", "Bearing", "Distance", "Inclination", "X", "Y", "Z");
            _surveyType = Row(page, "Survey type", Choice(CosteanSurveyType.DistanceBearing));
            _segmentType = Row(page, "Segment lengths", Choice(CosteanSegmentLengthType.Segments));

            page = Page("Section lines");
            _importSectionLines = Row(page, "", new CheckBox { Text = "Import section lines from a table" });
            _sectionLine = Table(page, "Section line table");
            _sectionLineF = Fields(page, _sectionLine, "Section name", "Envelope width", "Description");

            // Each page gets a last empty row that takes all spare height, so the auto-sized rows
            // stay packed at the top.
            foreach (TabPage tab in _tabs.TabPages)
            {
                TableLayoutPanel grid = (TableLayoutPanel)tab.Controls[0];
                grid.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
                grid.Controls.Add(new Label(), 0, grid.RowCount++);
            }
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // The panel flows right to left, so the first control added sits rightmost and the
            // buttons read Back, OK, Cancel.
            buttons.Controls.AddRange(new Control[] { _cancel, _ok, _back });
            Controls.Add(_tabs);
            Controls.Add(buttons);
            AcceptButton = _ok;
            CancelButton = _cancel;
            _ok.Click += ok_Click;
            // Back never goes before the first page.
            _back.Click += delegate { _tabs.SelectedIndex = Math.Max(0, _tabs.SelectedIndex - 1); };
            _cancel.Click += delegate
            {
                // Cancel closes only on Yes; No leaves the dialog open with nothing changed.
                if (UtilityForm.AlertUser(this, Resources.AskConfirmCancelWizard, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    DialogResult = DialogResult.Cancel;
            };
            _tabs.SelectedIndexChanged += delegate { UpdateButtons(); };
            Load += FormProjectSetup_Load;
        }

        #region Properties

        /// <summary>In wizard mode OK reads Next and walks the pages; the last page finishes.</summary>
        public bool WizardMode { get { return _wizardMode; } set { _wizardMode = value; UpdateButtons(); } }
        /// <summary>Names the project may not take (compared without case).</summary>
        public string[] ExistingProjects { get; set; }
        /// <summary>
        /// The name and folder are trimmed on read, so CheckEntries and the caller both see the
        /// trimmed text.
        /// </summary>
        public string ProjectName { get { return _name.Text.Trim(); } set { _name.Text = value; } }
        public string ProjectDescription { get { return _description.Text; } set { _description.Text = value; } }
        public string ProjectPath { get { return _path.Text.Trim(); } set { _path.Text = value; } }
        public bool ProjectValidate { get { return _validate.Checked; } set { _validate.Checked = value; } }
        public bool ManageNewSections { get { return _manageNew.Checked; } set { _manageNew.Checked = value; } }
        public bool ManageSectionsInSubDirectories { get { return _manageSubDirs.Checked; } set { _manageSubDirs.Checked = value; } }
        public string DepthUnits { get { return _depthUnits.Text; } set { _depthUnits.Text = value; } }
        public bool DownDipIsNegative { get { return _downDipNegative.Checked; } set { _downDipNegative.Checked = value; } }

        public string DrillholeCollarTable { get { return _dhCollar.Text; } set { _dhCollar.Text = value; } }
        public string DrillholeCollarHoleIDField { get { return _dhCollarF[0].Text; } set { _dhCollarF[0].Text = value; } }
        public string DrillholeCollarEastingField { get { return _dhCollarF[1].Text; } set { _dhCollarF[1].Text = value; } }
        public string DrillholeCollarNorthingField { get { return _dhCollarF[2].Text; } set { _dhCollarF[2].Text = value; } }
        public string DrillholeCollarElevationField { get { return _dhCollarF[3].Text; } set { _dhCollarF[3].Text = value; } }
        public string DrillholeCollarAzimuthField { get { return _dhCollarF[4].Text; } set { _dhCollarF[4].Text = value; } }
        public string DrillholeCollarDipField { get { return _dhCollarF[5].Text; } set { _dhCollarF[5].Text = value; } }
        public string DrillholeCollarTotalDepthField { get { return _dhCollarF[6].Text; } set { _dhCollarF[6].Text = value; } }
        public string DrillholeSurveyTable { get { return _dhSurvey.Text; } set { _dhSurvey.Text = value; } }
        public string DrillholeSurveyHoleIDField { get { return _dhSurveyF[0].Text; } set { _dhSurveyF[0].Text = value; } }
        public string DrillholeSurveyAzimuthField { get { return _dhSurveyF[1].Text; } set { _dhSurveyF[1].Text = value; } }
        public string DrillholeSurveyDipField { get { return _dhSurveyF[2].Text; } set { _dhSurveyF[2].Text = value; } }
        public string DrillholeSurveyDepthField { get { return _dhSurveyF[3].Text; } set { _dhSurveyF[3].Text = value; } }

        public string[] DownholeTables
        {
            get { return _downhole.CheckedItems.Cast<string>().ToArray(); }
            // Adds each table as checked without clearing the list. Set it before Load, which then
            // adds only the host tables not yet listed.
            set { foreach (string table in value ?? new string[0]) _downhole.Items.Add(table, true); }
        }
        public string DownholeHoleIDField { get { return _downholeF[0].Text; } set { _downholeF[0].Text = value; } }
        public string DownholeDepthFromField { get { return _downholeF[1].Text; } set { _downholeF[1].Text = value; } }
        public string DownholeDepthToField { get { return _downholeF[2].Text; } set { _downholeF[2].Text = value; } }

        public string TopographyTable { get { return _topography.Text; } set { _topography.Text = value; } }
        public string TopographyElevationField { get { return _topographyF[0].Text; } set { _topographyF[0].Text = value; } }
        public string PolygonTable { get { return _polygon.Text; } set { _polygon.Text = value; } }
        public string PolygonCodeField { get { return _polygonF[0].Text; } set { _polygonF[0].Text = value; } }

        /// <summary>The checked surface tables; each Tag holds the table's elevation field.</summary>
        public DrillholeTable[] SurfaceTables
        {
            // Every checked table has an entry: a preset stores one, and a check made while the
            // form shows stands only after the dialog stores one.
            get { return _surfaces.CheckedItems.Cast<string>().Select(t => new DrillholeTable { Name = t, Tag = _surfaceFields[t] }).ToArray(); }
            set
            {
                foreach (DrillholeTable table in value ?? new DrillholeTable[0])
                {
                    // A Tag that is not a string stores a null field.
                    _surfaceFields[table.Name] = table.Tag as string;
                    _surfaces.Items.Add(table.Name, true);
                }
            }
        }

        public string CosteanCollarTable { get { return _csCollar.Text; } set { _csCollar.Text = value; } }
        public string CosteanCollarHoleIDField { get { return _csCollarF[0].Text; } set { _csCollarF[0].Text = value; } }
        public string CosteanCollarEastingField { get { return _csCollarF[1].Text; } set { _csCollarF[1].Text = value; } }
        public string CosteanCollarNorthingField { get { return _csCollarF[2].Text; } set { _csCollarF[2].Text = value; } }
        public string CosteanCollarElevationField { get { return _csCollarF[3].Text; } set { _csCollarF[3].Text = value; } }
        public string CosteanCollarBearingField { get { return _csCollarF[4].Text; } set { _csCollarF[4].Text = value; } }
        public string CosteanCollarTotalLengthField { get { return _csCollarF[5].Text; } set { _csCollarF[5].Text = value; } }
        /// <summary>
        /// The box takes only -10000 to 10000; a value outside that range makes the NumericUpDown
        /// setter throw.
        /// </summary>
        public double CosteanSurfaceOffset { get { return (double)_costeanOffset.Value; } set { _costeanOffset.Value = (decimal)value; } }
        public string CosteanSurveyTable { get { return _csSurvey.Text; } set { _csSurvey.Text = value; } }
        public string CosteanSurveyHoleIDField { get { return _csSurveyF[0].Text; } set { _csSurveyF[0].Text = value; } }
        public string CosteanSurveyOrderField { get { return _csSurveyF[1].Text; } set { _csSurveyF[1].Text = value; } }
        public string CosteanSurveyBearingField { get { return _csSurveyF[2].Text; } set { _csSurveyF[2].Text = value; } }
        public string CosteanSurveyDistanceField { get { return _csSurveyF[3].Text; } set { _csSurveyF[3].Text = value; } }
        public string CosteanSurveyInclinationField { get { return _csSurveyF[4].Text; } set { _csSurveyF[4].Text = value; } }
        public string CosteanSurveyXField { get { return _csSurveyF[5].Text; } set { _csSurveyF[5].Text = value; } }
        public string CosteanSurveyYField { get { return _csSurveyF[6].Text; } set { _csSurveyF[6].Text = value; } }
        public string CosteanSurveyZField { get { return _csSurveyF[7].Text; } set { _csSurveyF[7].Text = value; } }
        public CosteanSurveyType CosteanSurveyType { get { return (CosteanSurveyType)_surveyType.SelectedItem; } set { _surveyType.SelectedItem = value; } }
        public CosteanSegmentLengthType CosteanSegmentLengthType { get { return (CosteanSegmentLengthType)_segmentType.SelectedItem; } set { _segmentType.SelectedItem = value; } }

        public bool ImportSectionLineFromTable { get { return _importSectionLines.Checked; } set { _importSectionLines.Checked = value; } }
        public string SectionLineTable { get { return _sectionLine.Text; } set { _sectionLine.Text = value; } }
        public string SectionLineSectionNameField { get { return _sectionLineF[0].Text; } set { _sectionLineF[0].Text = value; } }
        public string SectionLineEnvelopeWidthField { get { return _sectionLineF[1].Text; } set { _sectionLineF[1].Text = value; } }
        public string SectionLineDescriptionField { get { return _sectionLineF[2].Text; } set { _sectionLineF[2].Text = value; } }

        #endregion

        /// <summary>The items of all that are not in remove.</summary>
        public static string[] SubsetArray(string[] all, string[] remove)
        {
            // The all null reads as empty. The match is exact and case-sensitive, and remove must
            // not be null because Array.IndexOf throws on a null array.
            return (all ?? new string[0]).Where(item => Array.IndexOf(remove, item) < 0).ToArray();
        }

        /// <summary>
        /// The first thing that stops the project being saved, or null: a name that is missing, holds characters a
        /// file name may not, or is taken; a folder that is missing, badly formed, absent or not writable; neither
        /// drillhole nor costean collars.
        /// </summary>
        public string CheckEntries()
        {
            // The checks run in this order and only the first failure is reported. For example, a
            // missing folder is only reported once the name is valid and free.
            if (ProjectName.Length == 0)
                return Resources.ErrorProjectNameNotDefined;
            if (ProjectName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return Resources.ErrorInvalidProjectName;
            // The comparison ignores case, so "Pit1" is taken when "PIT1" exists.
            if ((ExistingProjects ?? new string[0]).Any(p => string.Equals(p, ProjectName, StringComparison.OrdinalIgnoreCase)))
                return string.Format(Resources.ErrorProjectExists, ProjectName);
            if (ProjectPath.Length == 0 || ProjectPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return Resources.ErrorInvalidPathName;
            // The folder's characters are checked first, so Directory.Exists only sees a
            // well-formed path.
            if (!Directory.Exists(ProjectPath))
                return string.Format(Resources.ErrorProjectPathDoesNotExist, ProjectPath);
            if (!GalronoDirectoryUtility.CanWriteTo(ProjectPath))
                return Resources.DrillholeDirectoryNotWritable;
            // Either collar table is enough; a project may have costeans and no drillholes.
            if (DrillholeCollarTable.Length == 0 && CosteanCollarTable.Length == 0)
                return Resources.ErrorMustHaveDrillholeOrCostean;
            return null;
        }

        private void FormProjectSetup_Load(object sender, EventArgs e)
        {
            _help.Text = _wizardMode ? Resources.HelpPageWizard : Resources.HelpPageSetup;
            // The host's table list is read once here; tables opened later do not show.
            string[] tables = MIConnection.Instance.GetTableArray();
            // The preset texts are set again once the lists exist, so that they show.
            foreach (ComboBox combo in _tabs.TabPages.Cast<TabPage>().SelectMany(tab => tab.Controls[0].Controls.OfType<ComboBox>()).Where(c => c.DropDownStyle == ComboBoxStyle.DropDown))
            {
                string text = combo.Text;
                // Only the table combos list the host tables; field combos are filled when a table
                // is picked.
                if (_tableCombos.Contains(combo))
                    combo.Items.AddRange(tables);
                combo.Text = null;
                combo.Text = text;
            }
            foreach (CheckedListBox list in new[] { _downhole, _surfaces })
                list.Items.AddRange(tables.Where(t => !list.Items.Contains(t)).ToArray());
            // The lists for a preset downhole table are filled here, because the ItemCheck refill
            // only follows later clicks.
            if (_downhole.CheckedItems.Count > 0)
                FillFields((string)_downhole.CheckedItems[0], _downholeF);
            UpdateButtons();
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // In wizard mode OK just moves to the next page; entries are checked only on the last
            // one. Outside wizard mode any page checks them.
            if (_wizardMode && _tabs.SelectedIndex < _tabs.TabCount - 1)
            {
                _tabs.SelectedIndex++;
                return;
            }
            string error = CheckEntries();
            if (error != null)
            {
                // On an error the dialog stays open on the current page.
                UtilityForm.AlertUser(this, error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A surface table is kept only with the elevation field picked for it in FormElevationOfContourLine.
        /// </summary>
        private void surfaces_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Only checking asks for a field; unchecking passes. While the form is hidden, presets
            // pass without the dialog.
            if (e.NewValue != CheckState.Checked || !Visible)
                return;
            string table = (string)_surfaces.Items[e.Index];
            string field;
            // field stays null for a table with no earlier pick.
            _surfaceFields.TryGetValue(table, out field);
            FormElevationOfContourLine dialog = new FormElevationOfContourLine { Table = table, Fields = MIConnection.Instance.GetTableFieldArray(table), Field = field };
            if (dialog.ShowDialog(this) == DialogResult.OK)
                _surfaceFields[table] = dialog.Field;
            else
                e.NewValue = CheckState.Unchecked;
        }

        private void UpdateButtons()
        {
            _back.Visible = _wizardMode;
            // "Next >" shows on every page but the last.
            _ok.Text = _wizardMode && _tabs.SelectedIndex < _tabs.TabCount - 1 ? "Next >" : "OK";
        }

        private static void FillFields(string table, ComboBox[] fields)
        {
            // An empty table name empties the lists without asking the host.
            string[] names = string.IsNullOrEmpty(table) ? new string[0] : MIConnection.Instance.GetTableFieldArray(table);
            foreach (ComboBox field in fields)
            {
                // The text is kept across the refill, so a preset or typed field survives even
                // when the new table lacks it.
                string text = field.Text;
                field.Items.Clear();
                field.Items.AddRange(names);
                field.Text = text;
            }
        }

        #region Layout

        private TableLayoutPanel Page(string title)
        {
            // RowCount starts at 0 because Row uses it as the next free row.
            TableLayoutPanel grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 0, AutoScroll = true, Padding = new Padding(6) };
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            TabPage tab = new TabPage(title);
            tab.Controls.Add(grid);
            _tabs.TabPages.Add(tab);
            return grid;
        }

        private static T Row<T>(TableLayoutPanel grid, string label, T control) where T : Control
        {
            // Reads the next free row and grows the grid by one.
            int row = grid.RowCount++;
            grid.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            grid.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Top | AnchorStyles.Left, Margin = new Padding(3, 6, 3, 0) }, 0, row);
            // Buttons keep their own size; other controls fill the second column.
            if (control.Dock == DockStyle.None && !(control is Button))
                control.Dock = DockStyle.Fill;
            grid.Controls.Add(control, 1, row);
            return control;
        }

        private static ComboBox Choice(Enum selected)
        {
            ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            // The items are the boxed enum values, which the property getters cast back.
            combo.Items.AddRange(Enum.GetValues(selected.GetType()).Cast<object>().ToArray());
            combo.SelectedItem = selected;
            return combo;
        }

        private ComboBox Table(TableLayoutPanel grid, string label)
        {
            ComboBox combo = Row(grid, label, new ComboBox());
            _tableCombos.Add(combo);
            return combo;
        }

        /// <summary>One field list per label; picking a table fills them with its fields.</summary>
        private static ComboBox[] Fields(TableLayoutPanel grid, ComboBox table, params string[] labels)
        {
            // The three leading spaces indent each field label under its table.
            ComboBox[] fields = labels.Select(label => Row(grid, "   " + label + " field", new ComboBox())).ToArray();
            if (table != null)
                table.SelectedIndexChanged += delegate { FillFields(table.Text, fields); };
            return fields;
        }

        #endregion
    }
}
