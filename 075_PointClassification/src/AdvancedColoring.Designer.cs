using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Galrono;
using Galrono.Windows.Forms;
using PointClassification.Properties;

namespace PointClassification {
    public class AdvancedColoring : UserControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedColoring));
            this.lutLabel = new System.Windows.Forms.Label();
            this.comboBoxLUT = new System.Windows.Forms.ComboBox();
            this.buttonRemoveAll = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxMethod = new System.Windows.Forms.ComboBox();
            this.comboBoxColumns = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonSaveColor = new System.Windows.Forms.Button();
            this.buttonLoadColor = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // lutLabel
            // 
            resources.ApplyResources(this.lutLabel, "lutLabel");
            this.lutLabel.Name = "lutLabel";
            // 
            // comboBoxLUT
            // 
            resources.ApplyResources(this.comboBoxLUT, "comboBoxLUT");
            this.comboBoxLUT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLUT.FormattingEnabled = true;
            this.comboBoxLUT.Name = "comboBoxLUT";
            this.comboBoxLUT.SelectedIndexChanged += new System.EventHandler(this.comboBoxLUT_SelectedIndexChanged);
            // 
            // buttonRemoveAll
            // 
            resources.ApplyResources(this.buttonRemoveAll, "buttonRemoveAll");
            this.buttonRemoveAll.Image = global::PointClassification.Properties.Resources.sign_forbidden;
            this.buttonRemoveAll.Name = "buttonRemoveAll";
            this.toolTip.SetToolTip(this.buttonRemoveAll, resources.GetString("buttonRemoveAll.ToolTip"));
            this.buttonRemoveAll.UseVisualStyleBackColor = true;
            this.buttonRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Image = global::PointClassification.Properties.Resources.delete16;
            this.buttonRemove.Name = "buttonRemove";
            this.toolTip.SetToolTip(this.buttonRemove, resources.GetString("buttonRemove.ToolTip"));
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Image = global::PointClassification.Properties.Resources.add16;
            this.buttonAdd.Name = "buttonAdd";
            this.toolTip.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_CellValidating);
            this.dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
            this.dataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView_UserDeletedRow);
            this.dataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView_UserDeletingRow);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxMethod
            // 
            resources.ApplyResources(this.comboBoxMethod, "comboBoxMethod");
            this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMethod.FormattingEnabled = true;
            this.comboBoxMethod.Name = "comboBoxMethod";
            this.comboBoxMethod.DropDown += new System.EventHandler(this.comboBoxMethod_DropDown);
            this.comboBoxMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxMethod_SelectedIndexChanged);
            // 
            // comboBoxColumns
            // 
            this.comboBoxColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxColumns, "comboBoxColumns");
            this.comboBoxColumns.FormattingEnabled = true;
            this.comboBoxColumns.Name = "comboBoxColumns";
            this.comboBoxColumns.SelectedIndexChanged += new System.EventHandler(this.comboBoxColumns_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonSaveColor
            // 
            resources.ApplyResources(this.buttonSaveColor, "buttonSaveColor");
            this.buttonSaveColor.Image = global::PointClassification.Properties.Resources.MI_ICON_SAVE_FILE_16;
            this.buttonSaveColor.Name = "buttonSaveColor";
            this.toolTip.SetToolTip(this.buttonSaveColor, resources.GetString("buttonSaveColor.ToolTip"));
            this.buttonSaveColor.Click += new System.EventHandler(this.buttonSaveColor_Click);
            // 
            // buttonLoadColor
            // 
            resources.ApplyResources(this.buttonLoadColor, "buttonLoadColor");
            this.buttonLoadColor.Image = global::PointClassification.Properties.Resources.MI_ICON_OPEN_FILE_16;
            this.buttonLoadColor.Name = "buttonLoadColor";
            this.toolTip.SetToolTip(this.buttonLoadColor, resources.GetString("buttonLoadColor.ToolTip"));
            this.buttonLoadColor.Click += new System.EventHandler(this.buttonLoadColor_Click);
            // 
            // AdvancedColoring
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.buttonSaveColor);
            this.Controls.Add(this.buttonLoadColor);
            this.Controls.Add(this.lutLabel);
            this.Controls.Add(this.comboBoxLUT);
            this.Controls.Add(this.buttonRemoveAll);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.comboBoxColumns);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxMethod);
            resources.ApplyResources(this, "$this");
            this.Name = "AdvancedColoring";
            this.Load += new System.EventHandler(this.AdvancedColoring_Load);
            this.EnabledChanged += new System.EventHandler(this.AdvancedColoring_EnabledChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private static string _columnDesc = Resources.ColumnDescription;
        private static string _columnLBound = Resources.ColumnLowerBound;
        private static string _columnUBound = Resources.ColumnUpperBound;
        private static string _columnCount = Resources.ColumnCount;
        private static string _columnPercent = Resources.ColumnPercent;
        private static string _columnColour = Resources.ColumnColor;
        private LUBPair[] _breakIndexs = null;
        private DataRow[] _rows;
        private SizeType _formatType = SizeType.Unknown;
        private string _strLUTDirectory;
        private Label lutLabel;
        private ComboBox comboBoxLUT;

        /// <summary>
        /// Raised when the user selects a new data column to colour nodes by.
        /// </summary>
        public event EventHandler FieldChanged;

        private Button buttonRemoveAll;
        private Button buttonRemove;
        private Button buttonAdd;
        private DataGridView dataGridView;
        private Label label2;
        private ComboBox comboBoxMethod;
        private ComboBox comboBoxColumns;
        private Label label1;
        private ToolTip toolTip;
        private Button buttonSaveColor;
        private Button buttonLoadColor;

        /// <summary>
        /// Raised when a loaded legend is missing the "Color" column.
        /// The string argument is the name of the missing column.
        /// </summary>
        public event EventHandler<string> BadLegend;

        /// <summary>
        /// The source DataTable of this control.
        /// </summary>
        public DataTable DataTable {
            get { return _dataTable; }
            set {
                _dataTable = value;
                UpdateDisplay();
            }
        }

        private DataTable _dataTable;

        /// <summary>
        /// The data column currently bound to colour nodes.
        /// </summary>
        public string Field {
            get { return _field; }
            set {
                _field = value;
                UpdateDisplay();
            }
        }

        private string _field;
        private int _range;
        private string _filter = "";
        private string _group = "";
        private string _subQuery = "";
        private System.Drawing.Color[] _colorTable = null;

        /// <summary>
        /// The number of legend categories to use.
        /// </summary>
        public int Range {
            get { return _range; }
            set { _range = value; }
        }

        /// <summary>
        /// The current filter query.
        /// </summary>
        public string Filter {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// The current group query.
        /// </summary>
        public string Group {
            get { return _group; }
            set { _group = value; }
        }

        /// <summary>
        /// The current subquery query.
        /// </summary>
        public string SubQuery {
            get { return _subQuery; }
            set { _subQuery = value; }
        }

        /// <summary>
        /// The colour table to use when creating legends.
        /// </summary>
        public Color[] ColorTable {
            get { return _colorTable; }
            set { _colorTable = value; }
        }

        /// <summary>
        /// The currently selected LegendCreationMethod.
        /// </summary>
        public LegendCreationMethod Method {
            get { return (LegendCreationMethod)comboBoxMethod.SelectedItem; }
        }

        /// <summary>
        /// DataTable representing the current legend.
        /// </summary>
        public DataTable RangeTable {
            get { return _rangeTable; }
        }

        private DataTable _rangeTable = new DataTable("Method Details");
        private List<LegendCreationMethod> _presets = new List<LegendCreationMethod>();
        private bool _showGroupWarning = true;

        /// <summary>
        /// Creates a new instance of AdvancedColoring,
        /// intializing the built-in LegendCreationMethod
        /// items.
        /// </summary>
        public AdvancedColoring() {
            InitializeComponent();

            _strLUTDirectory = Util.GetRegistryString("Software\\Galrono\\Common",
                                                     "LUT_PATH",
                                                     "C:\\Program Files\\Galrono\\Common\\LUT\\");

            _presets.Add(new LegendCreationMethod(Resources.ColorCustom, SizeType.Unknown, -1));
            _presets.Add(new LegendCreationMethod(Resources.ColorLinear, SizeType.Linear, 10));
            _presets.Add(new LegendCreationMethod(Resources.ColorRank, SizeType.Rank, 32));
            _presets.Add(new LegendCreationMethod(Resources.ColorGroup, SizeType.Group, 0));
            _presets.Add(new LegendCreationMethod(Resources.ColorLog, SizeType.Log, 10));
            _presets.Add(new LegendCreationMethod(Resources.ColorExp, SizeType.Exponential, 10));
            _presets.Add(new LegendCreationMethod(Resources.ColorMean, SizeType.Mean, 0));
            _presets.Add(new LegendCreationMethod(Resources.ColorStdDev, SizeType.StandardDeviation, 0));
            _presets.Add(new LegendCreationMethod(Resources.ColorPercent4, SizeType.Percentile, -4));
            _presets.Add(new LegendCreationMethod(Resources.ColorPercent5, SizeType.Percentile, -5));
            _presets.Add(new LegendCreationMethod(Resources.ColorPercent10, SizeType.Percentile, -10));
            _presets.Add(new LegendCreationMethod(Resources.ColorPercentAdj, SizeType.Percentile, 5));
            _presets.Add(new LegendCreationMethod(Resources.ColorUTale6, SizeType.UpperTail, -6));
            _presets.Add(new LegendCreationMethod(Resources.ColorUTale8, SizeType.UpperTail, -8));

            SetupDataGrid();
        }

        /// <summary>
        /// Creates a DataTable with the same columns as the one
        /// used for storing legend data in the UI.
        /// </summary>
        /// <param name="table">DataTable to use for storing the schema</param>
        public static void SetupDataTableStructure(DataTable table) {
            table.Columns.Add(_columnDesc, typeof(String));
            table.Columns.Add(_columnLBound, typeof(Double));
            table.Columns.Add(_columnUBound, typeof(Double));
            table.Columns.Add(_columnCount, typeof(Int32));
            table.Columns.Add(_columnPercent, typeof(Double));
            table.Columns.Add(_columnColour, typeof(Color));
        }

        /// <summary>
        /// Initializes the DataGridView by reporting the
        /// columns it should expect.
        /// </summary>
        private void SetupDataGrid() {
            SetupDataTableStructure(_rangeTable);

            DataGridViewTextBoxColumn col0 = new DataGridViewTextBoxColumn();
            col0.DataPropertyName = _columnDesc;
            col0.Name = _columnDesc;
            col0.HeaderText = Resources.LabelDescription;
            col0.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridView.Columns.Add(col0);

            DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
            col1.DataPropertyName = _columnLBound;
            col1.Name = _columnLBound;
            col1.HeaderText = Resources.LabelGreaterThanEqualToo;
            col1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col1.Width = 50;
            dataGridView.Columns.Add(col1);

            DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn();
            col2.DataPropertyName = _columnUBound;
            col2.Name = _columnUBound;
            col2.HeaderText = Resources.LabelLessThan;
            col2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col2.Width = 50;
            dataGridView.Columns.Add(col2);

            DataGridViewTextBoxColumn col3 = new DataGridViewTextBoxColumn();
            col3.DataPropertyName = _columnCount;
            col3.Name = _columnCount;
            col3.HeaderText = Resources.LabelCount;
            col3.ReadOnly = true;
            col3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col3.Width = 70;
            dataGridView.Columns.Add(col3);

            DataGridViewTextBoxColumn col4 = new DataGridViewTextBoxColumn();
            col4.DataPropertyName = _columnPercent;
            col4.Name = _columnPercent;
            col4.HeaderText = Resources.LabelPercent;
            col4.ReadOnly = true;
            col4.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col4.Width = 50;
            dataGridView.Columns.Add(col4);
            
            DataGridViewColorColumn col5 = new DataGridViewColorColumn();
            col5.DataPropertyName = _columnColour;
            col5.Name = _columnColour;
            col5.HeaderText = Resources.LabelColour;
            col5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            col5.Width = 50;
            dataGridView.Columns.Add(col5);

            dataGridView.DataSource = _rangeTable;
        }

        /// <summary>
        /// Adds a new method to the list of available presets.
        /// </summary>
        /// <param name="method">LegendCreationMethod to add.</param>
        public void AddMethod(LegendCreationMethod method) {
            int i = comboBoxMethod.Items.Add(method);
            comboBoxMethod.SelectedIndex = i;
        }

        private void AdvancedColoring_Load(object sender, EventArgs e) {
            if(DesignMode == true) {
                return;
            }

            Util.LoadLUTStore(_strLUTDirectory, comboBoxLUT);

            foreach(LegendCreationMethod method in _presets) {
                comboBoxMethod.Items.Add(method);
            }

            comboBoxMethod.SelectedIndex = 1;

            UpdateDisplay();
        }

        private void UpdateDisplay() {
            if(DesignMode == true) {
                return;
            }

            if(_dataTable != null) {
                comboBoxColumns.Items.Clear();

                foreach(DataColumn col in _dataTable.Columns) {
                    comboBoxColumns.Items.Add(col.ColumnName);
                }

                if(String.IsNullOrEmpty(_field) == false) {
                    comboBoxColumns.SelectedItem = _field;

                    if(comboBoxColumns.SelectedIndex >= 0) {
                        LegendCreationMethod method = (LegendCreationMethod)comboBoxMethod.SelectedItem;
                        CreateAuto(_dataTable, _field, _subQuery, method);
                    } else {
                        _rangeTable.Rows.Clear();
                    }
                } else {
                    _rangeTable.Rows.Clear();
                }
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e) {
            LegendCreationMethod preset = (LegendCreationMethod)comboBoxMethod.SelectedItem;

            if(preset != null && preset.SizeType != SizeType.Unknown) {
                if(preset.Range <= 0) {
                    UtilityForm.AlertUser(null, Resources.ErrorCannotAdjustRanges);
                    return;
                }

                preset.Range += 1;
                CreateAuto(_dataTable, _field, _subQuery, preset);
            } else {
                // custom
                double ubound = 0;

                SetCustom();
                if(_rangeTable.Rows.Count > 0) {
                    ubound = Convert.ToDouble(_rangeTable.Rows[_rangeTable.Rows.Count - 1][_columnUBound]);
                }

                try {
                    AddRow(Resources.LabelNewItem, ubound, ubound + 1, 0, 0);
                } catch(Exception e1) {
                    UtilityForm.AlertUser(null, e1.Message);
                }
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e) {
            if(dataGridView.SelectedRows.Count > 0) {
                LegendCreationMethod preset = (LegendCreationMethod)comboBoxMethod.SelectedItem;

                if(preset != null && preset.SizeType != SizeType.Unknown) {
                    if(preset.Range <= 0) {
                        UtilityForm.AlertUser(null, Resources.ErrorCannotAdjustRanges);
                        return;
                    }

                    if(preset.Range > 1) {
                        preset.Range -= 1;
                    }

                    CreateAuto(_dataTable, _field, _subQuery, preset);
                } else {
                    SetCustom();
                    int selectedIndex = dataGridView.SelectedRows[0].Index;
                    // deleting a row here raises no grid event, so the delete handlers run here
                    bool hasField = _dataTable != null && !string.IsNullOrEmpty(_field);
                    if(hasField && _breakIndexs != null && selectedIndex < _breakIndexs.Length)
                        dataGridView_UserDeletingRow(this, new DataGridViewRowCancelEventArgs(dataGridView.Rows[selectedIndex]));
                    _rangeTable.Rows[selectedIndex].Delete();
                    if(hasField)
                        dataGridView_UserDeletedRow(this, null);
                }
            }
        }

        private void buttonRemoveAll_Click(object sender, EventArgs e) {
            _rangeTable.Rows.Clear();
            SetCustom();
        }

        private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e) {
            CreateAuto(_dataTable, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
        }

        private void comboBoxColumns_SelectedIndexChanged(object sender, EventArgs e) {
            _field = comboBoxColumns.SelectedItem.ToString();

            if(FieldChanged != null) {
                FieldChanged(this, new System.EventArgs());
            }

            CreateAuto(_dataTable, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
        }

        private void SetCustom() {
            comboBoxMethod.SelectedIndex = 0;
        }

        private void CreateAuto(DataTable table, string field, string subQuery, LegendCreationMethod preset) {
            SizeType type = SizeType.Unknown;

            if(table == null || field == null || field.Length < 1 || preset == null || Enabled == false) {
                return;
            }

            for(int i = 0; i < dataGridView.Columns.Count; i++) {
                dataGridView.Columns[i].Visible = true;
            }

            if(table.Columns[field].DataType == typeof(string)) {
                type = SizeType.Group;
            } else {
                type = preset.SizeType;
            }

            switch(type) {
                case SizeType.Linear:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(
                            table,
                            field,
                            _filter,
                            subQuery,
                            Math.Abs(preset.Range),
                            AdvCalcEngine.LinearSizeType.Value,
                            out _rows,
                            AddRow);
                    SetAutoColor();
                    break;
                case SizeType.Group:
                    _rangeTable.Rows.Clear();
                    dataGridView.Columns[_columnLBound].Visible = false;
                    dataGridView.Columns[_columnUBound].Visible = false;
                    _breakIndexs = AdvCalcEngine.GroupGroup(
                            table,
                            field,
                            _filter,
                            subQuery,
                            out _rows,
                            AddRow);
                    SetAutoColor();
                    break;
                case SizeType.Log:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(
                            table,
                            field,
                            _filter,
                            subQuery,
                            Math.Abs(preset.Range),
                            AdvCalcEngine.LinearSizeType.Log,
                            out _rows,
                            AddRow);
                    SetAutoColor();
                    break;
                case SizeType.Exponential:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(
                            table,
                            field,
                            _filter,
                            subQuery,
                            Math.Abs(preset.Range),
                            AdvCalcEngine.LinearSizeType.Exp,
                            out _rows,
                            AddRow);
                    SetAutoColor();
                    break;
                case SizeType.Mean:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupMean(
                            table,
                            field,
                            _filter,
                            subQuery,
                            out _rows,
                            AddRow);
                    SetAutoColor();
                    break;
                case SizeType.Percentile:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupPercentile(
                            table,
                            field,
                            _filter,
                            subQuery,
                            Math.Abs(preset.Range),
                            out _rows,
                            AddRow);
                    SetAutoColor();
                    break;
                case SizeType.StandardDeviation:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupStdDev(
                            table,
                            field,
                            _filter,
                            subQuery,
                            out _rows,
                            AddRow);
                    SetAutoColor();
                    break;
                case SizeType.UpperTail:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupUpperTail(
                            table,
                            field,
                            _filter,
                            subQuery,
                            Math.Abs(preset.Range),
                            out _rows,
                            AddRow);
                    SetAutoColor();
                    break;
                case SizeType.Rank:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupRank(
                            table,
                            field,
                            _filter,
                            subQuery,
                            Math.Abs(preset.Range),
                            out _rows,
                            AddRow);
                    SetAutoColor();
                    break;
            }

            if(preset.DataTable != null) {
                _rangeTable.Rows.Clear();
                _rangeTable.Merge(preset.DataTable, false);

                if(_rangeTable.Columns.IndexOf(Resources.ColumnSymbol) >= 0) {
                    _rangeTable.Columns.Remove(Resources.ColumnSymbol);
                }

                if(_rangeTable.Columns.IndexOf(Resources.ColumnSize) >= 0) {
                    _rangeTable.Columns.Remove(Resources.ColumnSize);
                }
            }

            _formatType = type;

            // special case if the preset has an embedded datatable.  apply those ranges manually
            if(preset.DataTable != null && type != SizeType.Exponential &&
                    type != SizeType.Group && type != SizeType.Log && type != SizeType.Rank) {
                _breakIndexs = CreateCustomFromGrid(_dataTable, _field, subQuery, _formatType, out _rows);
            }
        }

        private void AddRow(string description, double lowerBound, double upperBound, double percent, int count) {
            try {
                DataRow row = _rangeTable.NewRow();
                row[_columnDesc] = description;
                row[_columnLBound] = Math.Round(lowerBound, 3);
                row[_columnUBound] = Math.Round(upperBound, 3);
                row[_columnPercent] = Math.Round(percent * 100.0, 1);
                row[_columnCount] = count;
                row[_columnColour] = Color.Transparent;
                _rangeTable.Rows.Add(row);
            } catch { }
        }

        private void SetAutoColor() {
            float shift = Util.GetColorIndexShift(_colorTable, _rangeTable.Rows.Count);
            float current = 0;

            foreach(DataRow row in _rangeTable.Rows) {
                row[_columnColour] = Util.GetColorAtIndex(_colorTable, current);
                current += shift;
            }
        }

        /// <summary>
        /// Applies legend colours to the nodes in the map layer using
        /// the current DataGridView settings.
        /// </summary>
        /// <param name="mapInfo">MIConnection object for the map the layer belongs to.</param>
        /// <param name="createNew">
        /// If true, the nodes will have their colours applied only to their Cls object.
        /// This allows the node colours generation to be deferred to some other thread until
        /// it is given the go-ahead. This is essential for doing print templates without
        /// thread-safety issues.
        /// If false, nodes will have their colours applied and the map will recalculate.
        /// </param>
        /// <param name="symbolInfos">SymbolInfo object array to store symbol metadata in.</param>
        public void ApplyColor(MIConnection mapInfo, string outputTable, string classField, string nullSymbol, bool createNew, SymbolInfo[] symbolInfos, IProgressCallback progressCallback) {
            if(_group.Length > 0) {
                // burst apart the results and fill in legends one group at a time
                LegendCreationMethod method = (LegendCreationMethod)comboBoxMethod.SelectedItem;
                string[] subQueries = _subQuery.Replace(" OR ", "|").Split('|');

                foreach(string q in subQueries) {
                    CreateAuto(_dataTable, _field, q, method);
                    ApplyColor(mapInfo, outputTable, classField, _rows, _breakIndexs, nullSymbol, createNew,
                            symbolInfos, progressCallback);
                }
            } else {
                // directly apply since we're ungrouped
                ApplyColor(mapInfo, outputTable, classField, _rows, _breakIndexs, nullSymbol, createNew,
                        symbolInfos, progressCallback);
            }
        }

        private bool ApplyColor(MIConnection mapInfo, string outputTable, string classField, DataRow[] rows, LUBPair[] breakIndexs, string nullSymbol, bool createNew, SymbolInfo[] symbolInfos, IProgressCallback progressCallback) {
            bool b = false;
            string objVar = "_objectToColor";
            bool updateObjField;
            int cr;
            string legendName;

            int nullColour = -1;
            bool recolorNulls = false;

            if(String.IsNullOrEmpty(nullSymbol) == false) {
                recolorNulls = true;
                nullColour = mapInfo.GetSymbolColor(nullSymbol);
            }

            if(rows == null || breakIndexs == null || _dataTable == null) {
                return b;
            }

            if(String.Compare(classField, "obj", true) == 0) {
                updateObjField = true;
            } else {
                updateObjField = false;
            }

            mapInfo.CreateObjectVariable(objVar);

            if(progressCallback != null) {
                progressCallback.Begin(0, breakIndexs.Length);
            }

            int overall;
            int end;
            int tableIndex;

            for(int i = 0; i < breakIndexs.Length; i++) {
                if(_rangeTable.Rows.Count > i) {
                    cr = MIConnection.ColorToRGB((Color)_rangeTable.Rows[i][_columnColour]);

                    for(overall = breakIndexs[i].LBound, end = breakIndexs[i].UBound; overall <= end; overall++) {
                        if(overall >= rows.Length || overall >= _dataTable.Rows.Count) {
                            break;
                        }

                        tableIndex = _dataTable.Rows.IndexOf(rows[overall]);

                        if(createNew == true) {
                            if(symbolInfos[tableIndex] == null) {
                                symbolInfos[tableIndex] = new SymbolInfo();
                            }

                            object val = rows[overall][_field];

                            if(recolorNulls == true && val.GetType() == typeof(double) && Double.IsNaN((double)val)) {
                                symbolInfos[tableIndex].Color = nullColour;
                            } else {
                                symbolInfos[tableIndex].Color = cr;
                            }
                        } else {
                            if(mapInfo.SetTableCurrentRec(outputTable, tableIndex) == false)
                                continue;

                            if(updateObjField == true) {
                                b = mapInfo.LoadObject(objVar, outputTable, false, false);
                                b = mapInfo.SetObjectColor(objVar, cr);
                                b = mapInfo.SetTableFieldValue(outputTable, "Obj", objVar, tableIndex);
                            } else {
                                legendName = mapInfo.GetTableFieldValue(outputTable, classField);
                                legendName = legendName.Replace('\'', '"');
                                legendName = mapInfo.SetSymbolColor(legendName, cr);
                                legendName = legendName.Replace('"', '\'');
                                mapInfo.SetTableFieldValue(outputTable, classField, String.Format("\"{0}\"", legendName), tableIndex);
                            }
                        }
                    }
                }

                if(progressCallback != null) {
                    progressCallback.StepTo(i);
                    System.Windows.Forms.Application.DoEvents();
                }
            }

            b = true;

            return b;
        }

        public void ApplyNullColor(MIConnection mapInfo, string outputTable, string classField, string nullSymbol, IProgressCallback progressCallback) {
            string objVar = "_objectToColor";
            int cr = mapInfo.GetSymbolColor(nullSymbol);

            mapInfo.CreateObjectVariable(objVar);

            foreach(DataRow row in _dataTable.Rows) {
                object value = row[_field];
                if(value != DBNull.Value && !(value is double && Double.IsNaN((double)value))) {
                    continue;
                }

                int tableIndex = _dataTable.Rows.IndexOf(row);
                
                if(mapInfo.SetTableCurrentRec(outputTable, tableIndex) == false) {
                    continue;
                }

                mapInfo.LoadObject(objVar, outputTable, false, false);
                mapInfo.SetObjectColor(objVar, cr);
                mapInfo.SetTableFieldValue(outputTable, "Obj", objVar, tableIndex);
            }
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            if(e.ColumnIndex == 1 || e.ColumnIndex == 2) {
                _breakIndexs = CreateCustomFromGrid(_dataTable, _field, _subQuery, _formatType, out _rows);
            }
        }

        private LUBPair[] CreateCustomFromGrid(DataTable table, string field, string subQuery, SizeType type, out DataRow[] rows) {
            double overallLowerBound, overallUpperBound, lbound, ubound;
            double[] uppers = new double[_rangeTable.Rows.Count];
            LUBPair[] result = new LUBPair[_rangeTable.Rows.Count];
            int counter = 0;

            if(_group.Length > 0 && _showGroupWarning == true) {
                UtilityForm.AlertUser(null, Resources.WarningNoCustumStyleOnGroups);
                _showGroupWarning = false;
            }

            overallLowerBound = Double.MaxValue;
            overallUpperBound = Double.MinValue;

            // In the case of Custom we need to pull out the minimum value and the maximum
            // values from the table. These values will be used to bound the ranges of custom 
            // values which don't have any lbound or ubound.
            for(counter = 0; counter < _rangeTable.Rows.Count; counter++) {
                uppers[counter] = Convert.ToDouble(_rangeTable.Rows[counter][_columnUBound]);

                lbound = Convert.ToDouble(_rangeTable.Rows[counter][_columnLBound]);

                if(lbound < overallLowerBound) {
                    overallLowerBound = lbound;
                }

                if(uppers[counter] > overallUpperBound) {
                    overallUpperBound = uppers[counter];
                }
            }

            if(type == SizeType.Percentile) {
                result = AdvCalcEngine.GetPercentileBreaks(
                        table,
                        field,
                        _filter,
                        subQuery,
                        uppers,
                        out rows,
                        null
                        );

                for(int i = 0; i < result.Length; i++) {
                    int count = result[i].UBound - result[i].LBound;
                    double percent = (double)count / (double)rows.Length;
                    _rangeTable.Rows[i][_columnPercent] = percent * 100.0;
                    _rangeTable.Rows[i][_columnCount] = count;
                }
            } else {
                double[] unfilteredData;

                // get all values if the filter is applied, so we can grab percentages
                if(_filter.Length > 0) {
                    unfilteredData = DatabaseView.GetFieldValueArray(
                            table,
                            field,
                            subQuery,
                            field,
                            Double.NaN,
                            out rows,
                            DataViewRowState.Added);
                } else {
                    unfilteredData = DatabaseView.GetFieldValueArray(
                            table,
                            field,
                            subQuery,
                            field,
                            Double.NaN,
                            out rows);
                }

                // skip NaN and pre-range values
                for(counter = 0; counter < unfilteredData.Length && (unfilteredData[counter] < overallLowerBound || Double.IsNaN(unfilteredData[counter])); counter++)
                    ;

                for(int i = 0; i < result.Length; i++) {
                    int count = 0;

                    result[i] = new LUBPair(counter, counter);

                    for(ubound = uppers[i]; counter < unfilteredData.Length && unfilteredData[counter] < ubound; counter++) {
                        count++;
                    }

                    // bump past the upper ranges if possible to get a good upper bound on the last legend
                    if(i == result.Length - 1 && counter < unfilteredData.Length) {
                        counter++;
                    }

                    result[i].UBound = counter;

                    double percent = (double)count / (double)unfilteredData.Length;
                    _rangeTable.Rows[i][_columnPercent] = percent * 100.0;
                    _rangeTable.Rows[i][_columnCount] = count;
                }
            }

            return result;
        }

        private void comboBoxLUT_SelectedIndexChanged(object sender, EventArgs e) {
            string strFile = comboBoxLUT.SelectedItem.ToString();

            if(strFile == Resources.DefaultLut) {
                LoadColorLUT("");
            } else {
                string path = Path.Combine(_strLUTDirectory, strFile);
                LoadColorLUT(path);
                SetAutoColor();
            }
        }

        private bool LoadColorLUT(string filename) {
            bool b = false;

            if(DesignMode == false) {
                try {
                    this.ColorTable = Grid.LoadColorTable(MIConnection.Instance, filename, true);
                    b = true;
                } catch {
                    b = false;
                }
            }

            return b;
        }

        private void dataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e) {
            if(_dataTable.Columns[_field].DataType != typeof(string)) {
                _breakIndexs = CreateCustomFromGrid(_dataTable, _field, _subQuery, _formatType, out _rows);
            }
        }

        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e) {
            // delete in the actual (not formatted) view as well
            if(_dataTable.Columns[_field].DataType == typeof(string)) {
                List<LUBPair> temp = new List<LUBPair>();

                temp.AddRange(_breakIndexs);
                temp.RemoveAt(e.Row.Index);
                _breakIndexs = temp.ToArray();
            }
        }

        private void comboBoxMethod_DropDown(object sender, EventArgs e) {
            InterfaceHelpers.SetComboBoxWidthToLongestItem(comboBoxMethod);
        }

        private void AdvancedColoring_EnabledChanged(object sender, EventArgs e) {
            if(this.Enabled == true) {
                UpdateDisplay();
            } else {
                _rangeTable.Rows.Clear();
            }
        }

        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            UtilityForm.AlertUser(this.FindForm(), e.Exception.Message);
        }

        private void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            if(e.FormattedValue == null || e.FormattedValue as String == "") {
                if(_dataTable.Columns[_field].DataType != typeof(string)) {
                    e.Cancel = true;
                }
            }
        }

        private void buttonLoadColor_Click(object sender, EventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Title = Resources.PromptLoadLegend;
            dlg.Filter = Resources.FileSpecLegendColour;
            dlg.DefaultExt = Resources.FileSpecLegendColourExt;

            if(dlg.ShowDialog() == DialogResult.OK) {
                LegendCreationMethod loadedMethod = LegendCreationMethod.Load(dlg.FileName);
                if(loadedMethod != null) {
                    loadedMethod.Name = Path.GetFileNameWithoutExtension(dlg.FileName);

                    if(loadedMethod.DataTable.Columns.IndexOf(Resources.ColumnColor) != -1) {
                        AddMethod(loadedMethod);
                    } else {
                        EventHandler<string> badLegend = BadLegend;
                        if(badLegend != null) {
                            badLegend(this, Resources.ColumnColor);
                        }
                    }
                }
            }
        }

        private void buttonSaveColor_Click(object sender, EventArgs e) {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.Title = Resources.PromptSaveLegend;
            dlg.FileName = this.Field + "_" + this.Method.SizeType.ToString();
            dlg.Filter = Resources.FileSpecLegendColour;
            dlg.DefaultExt = Resources.FileSpecLegendColourExt;

            if(dlg.ShowDialog() == DialogResult.OK) {
                LegendCreationMethod method = this.Method;
                DataTable currentLegend = this.RangeTable;

                if(method != null) {
                    LegendCreationMethod clone = new LegendCreationMethod(method);
                    clone.DataTable = currentLegend;
                    clone.Save(dlg.FileName);
                }
            }
        }
    }
}
