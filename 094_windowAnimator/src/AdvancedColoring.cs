/*
 * Lets the user pick a column of a bound DataTable and a legend-building method, then fills a
 * range table of description, lower bound, upper bound, count and percent rows that the grid shows
 * and lets the user edit. Presets are filtered by column type into the method combo. Changing the
 * column, method, date subset, enabled state or sort order runs CreateAuto, which clears the range
 * table and calls an AdvCalcEngine grouping routine, passing AddRow as the row-writing callback.
 * Hand edits to bounds and row deletions recount through CreateCustomFromGrid. Both paths store
 * the resulting break pairs and matched source rows in _breakIndexs and _rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Galrono;
using System.Collections.Generic;
using Galrono.Windows.Forms;
using System.Reflection;

namespace windowAnimator
{
    /// <summary>
    /// Used with the symbology selection in the Theme and Shade Map dialog boxes.
    /// </summary>
    public class AdvancedColoring : UserControl
    {
        /// <summary>
        /// Column names shared by the range table and the grid columns. SetupDataTableStructure,
        /// AddRow and the grid lookups all key on these names, so the grid's DataPropertyName
        /// bindings only work while they stay identical.
        /// </summary>
        private static string _columnDesc = Resource.ColumnDescription;
        private static string _columnLBound = Resource.ColumnLowerBound;
        private static string _columnUBound = Resource.ColumnUpperBound;
        private static string _columnCount = Resource.ColumnCount;
        private static string _columnPercent = Resource.ColumnPercent;

        #region  private variables

        /// <summary>
        /// Break index pairs from the last grouping or grid recount, one per range row. For string
        /// fields, deleting a row removes the matching entry so that positions stay aligned with
        /// the grid rows.
        /// </summary>
        private LUBPair[] _breakIndexs = null;
        /// <summary>
        /// Source rows matched by the last calculation, filled through the out parameter of every
        /// grouping call.
        /// </summary>
        private DataRow[] _rows = null;
        /// <summary>
        /// SizeType applied by the last CreateAuto. Bound edits and deletions pass it to
        /// CreateCustomFromGrid, which uses it to tell percentile grids from all others.
        /// </summary>
        private SizeType _formatType = SizeType.Unknown;
        private string _product = "";
        /// <summary>
        /// Date subset narrowing every calculation through ToDataTableQuery. A fresh one is created
        /// whenever a DataTable is assigned, and it is replaced when FormSubset returns OK.
        /// </summary>
        private FieldDateRange _fieldDateRange;
        /// <summary>
        /// Sort direction for date and time groupings. It is passed to GroupByDateTime and mirrored
        /// by the glyph on the description column header.
        /// </summary>
        private System.Windows.Forms.SortOrder _sortOrder;
        private DataTable _dataTable;
        private string _field = "";
        /// <summary>
        /// Starts as None, so the first SetField with any other type and an existing column differs
        /// from it and fills the method combo.
        /// </summary>
        private ColumnType _fieldType = ColumnType.None;
        private int _range = 0;
        private System.ComponentModel.IContainer components;
        private Button buttonRemoveAll;
        private Button buttonRemove;
        private Button buttonAdd;
        private DataGridView dataGridView;
        private Label label2;
        private ComboBox comboBoxMethod;
        private ComboBox comboBoxColumns;
        private Label label1;
        private System.Windows.Forms.ToolTip toolTip;
        private Button buttonSubset;
        private TextBox textBoxSubset;
        /// <summary>
        /// Backs the grid. It is built once by SetupDataGrid and then cleared, refilled or merged
        /// into, but never reassigned in this class, so the grid's DataSource binding stays on the
        /// same object.
        /// </summary>
        private DataTable _rangeTable = new DataTable("Method Details");
        /// <summary>
        /// Full preset list. The method combo holds only the presets that accept the current field
        /// type, plus any method added through AddMethod.
        /// </summary>
        private List<LegendCreationMethod> _presets = new List<LegendCreationMethod>();
        /// <summary>
        /// Makes the custom-style-on-groups warning appear once per control instance.
        /// </summary>
        private bool _showGroupWarning = true;
        /// <summary>
        /// Passed to every AdvCalcEngine call. In CreateCustomFromGrid, a non-empty filter also
        /// makes the value lookup pass DataViewRowState.Added.
        /// </summary>
        private string _filter = "";
        private string _group = "";

        #endregion

        /// <summary>
        /// When the tree value field changes.
        /// </summary>
        public event EventHandler FieldChanged;

        /// <summary>
        /// Gets the mi pro query from the subset control.
        /// </summary>
        public string SubQuery
        {
            // Gives the date subset in its ToMiProQuery form. The calculations in this class use
            // the ToDataTableQuery form instead.
            get
            {
                return _fieldDateRange.ToMiProQuery();
            }
        }

        /// <summary>
        /// Arbitrary data table with one or more data columns intended
        /// to be used in tree map or shade map symbology.
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                return _dataTable;
            }
            // Assigning a table, even the same one again, discards any date subset, then rebuilds
            // the column list and the ranges.
            set
            {
                _dataTable = value;
                _fieldDateRange = new FieldDateRange();
                UpdateDisplay();
            }
        }

        /// <summary>
        /// InitializeComponent must come first because SetupDataGrid adds columns to the grid it
        /// creates. Presets must exist before SetField calls FillMethodComboByType.
        /// </summary>
        public AdvancedColoring()
        {
            InitializeComponent();
            SetupLegendCreationMethod();
            SetupDataGrid();
            _fieldDateRange = new FieldDateRange();
        }

        /// <summary>
        /// Sets the data field name and column type.
        /// </summary>
        public void SetField(string name, ColumnType type)
        {
            // The name is stored even if the table lacks it. UpdateDisplay then fails to select it
            // in the column combo and clears the ranges.
            _field = name;
            ColumnType newType = type;

            // The type only changes when a table is set, the field exists in it and the type
            // differs. Otherwise _fieldType and the method combo keep their previous state.
            // Refilling the combo changes its selection, which runs CreateAuto through
            // comboBoxMethod_SelectedIndexChanged.
            if (!string.IsNullOrEmpty(_field) && _dataTable != null && _dataTable.Columns.Contains(_field) &&
                _fieldType != newType)
            {
                _fieldType = newType;
                FillMethodComboByType(_fieldType);
            }

            // Date, Time and DateTime fields start ascending. Any other type gets None, so no sort
            // glyph shows.
            if (_fieldType == ColumnType.Date |
                _fieldType == ColumnType.Time |
                _fieldType == ColumnType.DateTime)
            {
                _sortOrder = System.Windows.Forms.SortOrder.Ascending;
            }
            else
            {
                _sortOrder = System.Windows.Forms.SortOrder.None;
            }

            // UpdateDisplay reaches CreateAuto with the order just chosen, and the header glyph is
            // then set to match it.
            UpdateDisplay();
            dataGridView.Columns[_columnDesc].HeaderCell.SortGlyphDirection = _sortOrder;
        }

        /// <summary>
        /// Gets or sets the range value.
        /// </summary>
        public int Range
        {
            get
            {
                return _range;
            }
            set
            {
                _range = value;
            }
        }

        /// <summary>
        /// Gets or sets a valid filter for the arbitrary datatable being used for symbology.
        /// </summary>
        public string Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
            }
        }

        /// <summary>
        /// Gets of sets a query that will reduce the symbology information to a particular set of values
        /// when group by type symbology is used.
        /// </summary>
        public string Group
        {
            get
            {
                return _group;
            }
            set
            {
                _group = value;
            }
        }

        /// <summary>
        /// Returns the selected method. If you set additional range information, remember to apply this
        /// to the selected SymbologyPreset object.
        /// </summary>
        public LegendCreationMethod Method
        {
            get
            {
                return (LegendCreationMethod)comboBoxMethod.SelectedItem;
            }
        }

        /// <summary>
        /// Gets the table holding the symbology ranges.
        /// </summary>
        public DataTable RangeTable
        {
            get
            {
                return _rangeTable;
            }
        }

        #region public methods

        /// <summary>
        /// Creates the db column structure for holding "symbology ranges".
        /// </summary>
        /// <param name="table"></param>
        public static void SetupDataTableStructure(DataTable table)
        {
            // The grid columns are added in this same order, so grid column indexes 1 and 2 are
            // the two bounds that dataGridView_CellEndEdit checks.
            table.Columns.Add(_columnDesc, typeof(string));
            table.Columns.Add(_columnLBound, typeof(double));
            table.Columns.Add(_columnUBound, typeof(double));
            table.Columns.Add(_columnCount, typeof(int));
            table.Columns.Add(_columnPercent, typeof(double));
        }

        /// <summary>
        /// The last argument of each preset is a range count. CreateAuto uses Math.Abs of it, while
        /// the Add and Remove buttons refuse to step any value of zero or less. So Linear 10 can go
        /// to 11 with Add, but Percentile -4 always gives 4 groups and Add shows
        /// ErrorCannotAdjustRanges. Mean and StdDev, with 0, cannot be stepped either. The order of
        /// the Add calls is the order in the combo, so Custom comes first whenever it applies.
        /// </summary>
        private void SetupLegendCreationMethod()
        {
            // Each preset gets one of these type lists. FillMethodComboByType keeps only the
            // presets for which IsApplyToColumnType accepts the field type. DateTime appears in
            // every list, so a DateTime field is offered the custom, numeric-list, date, time,
            // unique and group presets.
            ColumnType[] dataColumns = 
            { 
                ColumnType.Integer, 
                ColumnType.Float, 
                ColumnType.Char, 
                ColumnType.Logical, 
                ColumnType.Decimal,
                ColumnType.DateTime
            };

            ColumnType[] normalColumns = 
            { 
                ColumnType.Integer,
                ColumnType.Float, 
                ColumnType.Char, 
                ColumnType.Logical, 
            };

            ColumnType[] dateColumns = { ColumnType.Date, ColumnType.DateTime };
            ColumnType[] timeColumns = { ColumnType.Time, ColumnType.DateTime };
            ColumnType[] customColumns = { ColumnType.Time, ColumnType.Date, ColumnType.DateTime };

            _presets.Add(new LegendCreationMethod(Resource.ColorCustom, SizeType.Unknown, -1, dataColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorLinear, SizeType.Linear, 10, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorRank, SizeType.Rank, 32, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorLog, SizeType.Log, 10, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorExp, SizeType.Exponential, 10, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorMean, SizeType.Mean, 0, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorStdDev, SizeType.StandardDeviation, 0, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorPercent4, SizeType.Percentile, -4, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorPercent5, SizeType.Percentile, -5, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorPercent10, SizeType.Percentile, -10, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorPercentAdj, SizeType.Percentile, 5, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorUTale6, SizeType.UpperTail, -6, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorUTale8, SizeType.UpperTail, -8, normalColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorYear, SizeType.Year, 0, dateColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorYearMonth, SizeType.YearMonth, 0, dateColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorYearWeek, SizeType.YearWeek, 0, dateColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorMonth, SizeType.Month, 0, dateColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorDayOfMonth, SizeType.DayOfMonth, 0, dateColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorDayOfWeek, SizeType.DayOfWeek, 0, dateColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorAMPM, SizeType.AmPm, 0, timeColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorHour, SizeType.Hour, 0, timeColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorMinute, SizeType.Minute, 0, timeColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorSecond, SizeType.Second, 0, timeColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorUnique, SizeType.Unique, 0, customColumns));
            _presets.Add(new LegendCreationMethod(Resource.ColorGroup, SizeType.Group, 0, dataColumns));
        }

        /// <summary>
        /// Every column uses Programmatic sort mode, so clicking a header never reorders rows by
        /// itself. Only dataGridView_ColumnHeaderMouseClick reacts, and only for the description
        /// column of date-like fields. Count and percent are read-only because CreateCustomFromGrid
        /// and AddRow compute them.
        /// </summary>
        private void SetupDataGrid()
        {
            SetupDataTableStructure(_rangeTable);

            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = _columnDesc;
            column.Name = _columnDesc;
            column.HeaderText = Resource.LabelDescription;
            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column.SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridView.Columns.Add(column);

            DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
            column2.DataPropertyName = _columnLBound;
            column2.Name = _columnLBound;
            column2.HeaderText = Resource.LabelGreaterThanEqualToo;
            column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column2.Width = 50;
            column2.SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridView.Columns.Add(column2);

            DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
            column3.DataPropertyName = _columnUBound;
            column3.Name = _columnUBound;
            column3.HeaderText = Resource.LabelLessThan;
            column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column3.Width = 50;
            column3.SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridView.Columns.Add(column3);

            DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
            column4.DataPropertyName = _columnCount;
            column4.Name = _columnCount;
            column4.HeaderText = Resource.LabelCount;
            column4.ReadOnly = true;
            column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column4.Width = 70;
            column4.SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridView.Columns.Add(column4);

            DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
            column5.DataPropertyName = _columnPercent;
            column5.Name = _columnPercent;
            column5.HeaderText = Resource.LabelPercent;
            column5.ReadOnly = true;
            column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column5.Width = 50;
            column5.SortMode = DataGridViewColumnSortMode.Programmatic;
            dataGridView.Columns.Add(column5);

            // Binding comes after the named columns are added, so they attach to the table columns
            // through DataPropertyName.
            dataGridView.DataSource = _rangeTable;
        }

        /// <summary>
        /// Adds a new method button to the available build methods and
        /// sets the list to the newly added methods.
        /// </summary>
        /// <param name="method"></param>
        public void AddMethod(LegendCreationMethod method)
        {
            // The method is appended to the combo but not to _presets, so the next
            // FillMethodComboByType drops it. Its new index always differs from the current one,
            // so selecting it runs CreateAuto with it.
            int i = comboBoxMethod.Items.Add(method);
            comboBoxMethod.SelectedIndex = i;
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Example: for an Integer field, index 0 is Custom and index 1, Linear, gets selected. A
        /// Date field selects index 0, the first preset that accepts it. A field with no matching
        /// preset gets -1, and CreateAuto then returns early on the null item.
        /// </summary>
        private void FillMethodComboByType(ColumnType fieldType)
        {
            comboBoxMethod.Items.Clear();

            foreach (LegendCreationMethod p in _presets)
            {
                if (p.IsApplyToColumnType(fieldType))
                {
                    comboBoxMethod.Items.Add(p);
                }
            }

            int presetCnt = comboBoxMethod.Items.Count;

            switch (fieldType)
            {
                case ColumnType.Date:
                case ColumnType.Time:
                case ColumnType.DateTime:
                    comboBoxMethod.SelectedIndex = 0;
                    break;
                default:
                    if (presetCnt > 1)
                    {
                        comboBoxMethod.SelectedIndex = 1;
                    }
                    else if (presetCnt > 0)
                    {
                        comboBoxMethod.SelectedIndex = 0;
                    }
                    else
                    {
                        comboBoxMethod.SelectedIndex = -1;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns at design time. With no table set it changes nothing, including the subset text.
        /// </summary>
        private void UpdateDisplay()
        {
            if (DesignMode) { return; }

            if (_dataTable != null)
            {
                comboBoxColumns.Items.Clear();

                foreach (DataColumn column in _dataTable.Columns)
                    comboBoxColumns.Items.Add(column.ColumnName);

                if (!string.IsNullOrEmpty(_field))
                {
                    // Changing the selection raises comboBoxColumns_SelectedIndexChanged, which
                    // raises FieldChanged and runs CreateAuto. The call below then runs CreateAuto
                    // once more.
                    comboBoxColumns.SelectedItem = _field;

                    if (comboBoxColumns.SelectedIndex >= 0)
                    {
                        CreateAuto((LegendCreationMethod)comboBoxMethod.SelectedItem);
                    }
                    else
                    {
                        _rangeTable.Rows.Clear();
                    }
                }
                else
                {
                    _rangeTable.Rows.Clear();
                }

                // The subset text box is refreshed on every rebuild that has a table.
                textBoxSubset.Text = _fieldDateRange.ToDescription();
            }
        }

        #endregion private methods

        #region events handling

        #region data grid manipulation methods

        /// <summary>
        /// For an automatic method with a positive range, one more group is requested, for example
        /// Linear 10 becomes 11 before regrouping. The increment is stored on the shared preset
        /// object, so it persists when that method is chosen again. Otherwise a new custom row is
        /// appended, running from the last row's upper bound to one above it, for example 25 to 26,
        /// with count and percent 0.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            LegendCreationMethod legendCreationMethod = (LegendCreationMethod)comboBoxMethod.SelectedItem;
            if (legendCreationMethod != null && legendCreationMethod.SizeType != SizeType.Unknown)
            {
                if (legendCreationMethod.Range <= 0)
                {
                    UtilityForm.AlertUser(null, Resource.ErrorCannotAdjustRanges,
                    _product, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                legendCreationMethod.Range += 1;
                CreateAuto(legendCreationMethod);
            }
            else
            {
                double lbound = 0;
                // Switching to the first method happens before the new row is appended, so a
                // selection change there regroups first.
                SetCustom();
                if (_rangeTable.Rows.Count > 0)
                {
                    lbound = Convert.ToDouble(
                        _rangeTable.Rows[_rangeTable.Rows.Count - 1][_columnUBound]);
                }

                try
                {
                    // An exception raised here is shown to the user rather than propagated.
                    AddRow(Resource.LabelNewItem, lbound, lbound + 1, 0, 0);
                }
                catch (Exception ex)
                {
                    UtilityForm.AlertUser(null, ex.Message, _product, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Works only with a selected row. Automatic methods step their range down but never below
        /// 1, so 2 becomes 1 and 1 stays 1, then regroup. Custom grids delete the selected row.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                LegendCreationMethod legendCreationMethod = (LegendCreationMethod)comboBoxMethod.SelectedItem;
                if (legendCreationMethod != null && legendCreationMethod.SizeType != SizeType.Unknown)
                {
                    if (legendCreationMethod.Range <= 0)
                    {
                        UtilityForm.AlertUser(null, Resource.ErrorCannotAdjustRanges,
                            _product, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    if (legendCreationMethod.Range > 1)
                    {
                        legendCreationMethod.Range -= 1;
                    }

                    CreateAuto(legendCreationMethod);
                }
                else
                {
                    SetCustom();
                    int rowIndex = dataGridView.SelectedRows[0].Index;
                    // A programmatic delete raises no UserDeletingRow/UserDeletedRow, so both
                    // handlers run here.
                    bool hasField = _dataTable != null && !string.IsNullOrEmpty(_field);
                    // The index check keeps the RemoveAt inside the deleting handler within the
                    // break list. hasField protects both handlers' lookup of
                    // _dataTable.Columns[_field].
                    if (hasField && _breakIndexs != null && rowIndex < _breakIndexs.Length)
                        dataGridView_UserDeletingRow(this, new DataGridViewRowCancelEventArgs(dataGridView.Rows[rowIndex]));
                    // Rows added through AddRow are in the Added state, so Delete removes them
                    // from the collection at once.
                    _rangeTable.Rows[rowIndex].Delete();
                    if (hasField)
                        dataGridView_UserDeletedRow(this, null);
                }
            }
        }

        /// <summary>
        /// Clears every range and switches to the first method in the combo.
        /// </summary>
        private void buttonRemoveAll_Click(object sender, EventArgs e)
        {
            _rangeTable.Rows.Clear();
            SetCustom();
        }

        /// <summary>
        /// Choosing a method resets the sort order of date-like fields to ascending, discarding a
        /// descending order set from the header.
        /// </summary>
        private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fieldType == ColumnType.Date |
                _fieldType == ColumnType.Time |
                _fieldType == ColumnType.DateTime)
            {
                _sortOrder = System.Windows.Forms.SortOrder.Ascending;
            }
            else
            {
                _sortOrder = System.Windows.Forms.SortOrder.None;
            }

            CreateAuto((LegendCreationMethod)comboBoxMethod.SelectedItem);
            dataGridView.Columns[_columnDesc].HeaderCell.SortGlyphDirection = _sortOrder;
        }

        /// <summary>
        /// Only _field changes here. _fieldType stays as the last type given to SetField, so the
        /// method list keeps following that type. FieldChanged subscribers are notified before the
        /// ranges are recalculated.
        /// </summary>
        private void comboBoxColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            _field = comboBoxColumns.SelectedItem.ToString();
            if (FieldChanged != null)
            {
                FieldChanged(this, new EventArgs());
            }
            CreateAuto((LegendCreationMethod)comboBoxMethod.SelectedItem);
        }

        /// <summary>
        /// The first entry is the Custom preset whenever that preset was kept for the field type,
        /// because it is the first one added.
        /// </summary>
        private void SetCustom()
        {
            comboBoxMethod.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns without changes when there is no table, field or preset, or while the control is
        /// disabled. Each case clears the range table and calls an AdvCalcEngine routine that
        /// returns break pairs and matched rows and receives AddRow as its callback. Unknown, the
        /// Custom method, matches no case, so the existing rows are kept.
        /// </summary>
        private void CreateAuto(LegendCreationMethod preset)
        {
            SizeType newSizeType = SizeType.Unknown;

            if (_dataTable == null || string.IsNullOrEmpty(_field) ||
                preset == null || this.Enabled == false)
                return;

            // The Group and date/time cases hide the bound columns, so they are made visible again
            // first. Without this they would stay hidden after switching back to a numeric method.
            for (int i = 0; i < dataGridView.Columns.Count; i++)
            {
                dataGridView.Columns[i].Visible = true;
            }

            // A string column is always grouped by value, whatever preset is selected.
            if (_dataTable.Columns[_field].DataType == typeof(string))
            {
                newSizeType = SizeType.Group;
            }
            else
            {
                newSizeType = preset.SizeType;
            }

            // Cells edit on enter by default. Only the date/time cases switch to programmatic
            // editing.
            dataGridView.EditMode = DataGridViewEditMode.EditOnEnter;

            switch (newSizeType)
            {
                case SizeType.Linear:
                    _rangeTable.Rows.Clear();
                    // Math.Abs turns a fixed-count preset such as -4 into a count of 4.
                    _breakIndexs = AdvCalcEngine.GroupLinear(_dataTable, _field, _filter, _fieldDateRange.ToDataTableQuery(),
                        Math.Abs(preset.Range), AdvCalcEngine.LinearSizeType.Value, out _rows, AddRow);
                    break;

                case SizeType.Group:
                    _rangeTable.Rows.Clear();
                    // Value groups show no bounds, so both bound columns are hidden.
                    dataGridView.Columns[_columnLBound].Visible = false;
                    dataGridView.Columns[_columnUBound].Visible = false;
                    _breakIndexs = AdvCalcEngine.GroupGroup(_dataTable, _field, _filter, _fieldDateRange.ToDataTableQuery(),
                        out _rows, AddRow);
                    break;

                case SizeType.Log:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(_dataTable, _field, _filter, _fieldDateRange.ToDataTableQuery(),
                        Math.Abs(preset.Range), AdvCalcEngine.LinearSizeType.Log, out _rows, AddRow);
                    break;

                case SizeType.Exponential:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(_dataTable, _field, _filter, _fieldDateRange.ToDataTableQuery(),
                        Math.Abs(preset.Range), AdvCalcEngine.LinearSizeType.Exp, out _rows, AddRow);
                    break;

                case SizeType.Mean:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupMean(_dataTable, _field, _filter, _fieldDateRange.ToDataTableQuery(),
                    out _rows, AddRow);
                    break;

                case SizeType.Percentile:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupPercentile(_dataTable, _field, _filter, _fieldDateRange.ToDataTableQuery(),
                        Math.Abs(preset.Range), out _rows, AddRow);
                    break;

                case SizeType.StandardDeviation:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupStdDev(
                        _dataTable, _field, _filter, _fieldDateRange.ToDataTableQuery(), out _rows, AddRow);
                    break;

                case SizeType.UpperTail:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupUpperTail(_dataTable, _field, _filter, _fieldDateRange.ToDataTableQuery(),
                        Math.Abs(preset.Range), out _rows, AddRow);
                    break;

                case SizeType.Rank:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupRank(_dataTable, _field, _filter, _fieldDateRange.ToDataTableQuery(),
                        Math.Abs(preset.Range), out _rows, AddRow);
                    break;

                case SizeType.Year:
                case SizeType.Month:
                case SizeType.YearWeek:
                case SizeType.YearMonth:
                case SizeType.DayOfMonth:
                case SizeType.DayOfWeek:
                case SizeType.AmPm:
                case SizeType.Hour:
                case SizeType.Minute:
                case SizeType.Second:
                case SizeType.Unique:
                    _rangeTable.Rows.Clear();
                    dataGridView.Columns[_columnLBound].Visible = false;
                    dataGridView.Columns[_columnUBound].Visible = false;
                    dataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
                    // The only case that receives the field type and the sort order.
                    _breakIndexs = AdvCalcEngine.GroupByDateTime(
                        _dataTable, _field, _fieldType, _filter, _fieldDateRange.ToDataTableQuery(),
                        out _rows, AddRow, newSizeType, _sortOrder);
                    break;
            }

            // A preset carrying its own table replaces the computed rows with that table's rows.
            // Symbol and Size columns, if the merge added them, are removed so the grid keeps its
            // five bound columns.
            if (preset.DataTable != null)
            {
                _rangeTable.Rows.Clear();
                _rangeTable.Merge(preset.DataTable, false);

                if (_rangeTable.Columns.IndexOf(Resource.ColumnSymbol) >= 0)
                    _rangeTable.Columns.Remove(Resource.ColumnSymbol);

                if (_rangeTable.Columns.IndexOf(Resource.ColumnSize) >= 0)
                    _rangeTable.Columns.Remove(Resource.ColumnSize);
            }

            //convert custom definition to range map
            _formatType = newSizeType;
            // For such presets, every type except Exponential, Group, Log and Rank gets its counts
            // and break pairs recomputed from the merged bounds. _formatType is also set in all
            // cases so that later bound edits recount with the same type.
            if (preset.DataTable != null &&
                newSizeType != SizeType.Exponential &&
                newSizeType != SizeType.Group &&
                newSizeType != SizeType.Log &&
                newSizeType != SizeType.Rank)
            {
                _breakIndexs = CreateCustomFromGrid(_dataTable, _field, _fieldDateRange.ToDataTableQuery(),
                    _formatType, out _rows);
            }
        }

        //add a row to the data grid
        private void AddRow(string description, double lowerBound, double upperBound, double percent, int count)
        {
            try
            {
                // Bounds are rounded to three decimals. The percent argument is a fraction, so
                // 0.12345 is stored as 12.3. The percent parameter comes before count, unlike the
                // column order.
                DataRow row = _rangeTable.NewRow();
                row[_columnDesc] = description;
                row[_columnLBound] = Math.Round(lowerBound, 3);
                row[_columnUBound] = Math.Round(upperBound, 3);
                row[_columnPercent] = Math.Round((percent * 100), 1);
                row[_columnCount] = count;
                _rangeTable.Rows.Add(row);
            }
            catch
            {
                //just for creating the table structure
            }
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only edits to the lower and upper bound columns recount. Description edits do not.
            if (e.ColumnIndex == 1 || e.ColumnIndex == 2)
            {
                _breakIndexs = CreateCustomFromGrid(_dataTable, _field, _fieldDateRange.ToDataTableQuery(),
                    _formatType, out _rows);
            }
        }

        /// <summary>
        /// Each row's upper bound is a break value, and the smallest lower bound is where counting
        /// starts. Percentile grids get their pairs from GetPercentileBreaks, with count = UBound -
        /// LBound. Other grids walk the value array forward once. Example: values 1,3,5,7,9 with
        /// rows 2–4 and 4–8. The walk starts at 3. Row one counts 3, giving pair (1,2). Row two
        /// counts 5 and 7, then, as the last row, steps past 9, giving pair (2,5) with count 2 and
        /// 40%.
        /// </summary>
        private LUBPair[] CreateCustomFromGrid(DataTable table, string field, string subQuery, SizeType type,
            out DataRow[] rows)
        {
            double[] breakValues = new double[_rangeTable.Rows.Count];
            int fieldIndex = 0;

            // Shown only when a group query is set, and only once per instance.
            if (_group.Length > 0 && _showGroupWarning)
            {
                UtilityForm.AlertUser(null, Resource.WarningNoCustumStyleOnGroups,
                    _product, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _showGroupWarning = false;                
            }

            double minVal = double.MaxValue;
            double maxVal = double.MinValue;
            fieldIndex = 0;

            for (int r = 0; r < _rangeTable.Rows.Count; r++)
            {
                breakValues[r] = Convert.ToDouble(_rangeTable.Rows[r][_columnUBound]);
                double lbound = Convert.ToDouble(_rangeTable.Rows[r][_columnLBound]);
                if (lbound < minVal) minVal = lbound;
                if (breakValues[r] > maxVal) maxVal = breakValues[r];
            }

            LUBPair[] pairs = new LUBPair[_rangeTable.Rows.Count];

            if (type == SizeType.Percentile)
            {
                // Percent here is relative to the matched rows returned by the engine.
                pairs = AdvCalcEngine.GetPercentileBreaks(table, field, _filter, subQuery, breakValues, out rows, null);

                for (int p = 0; p < pairs.Length; p++)
                {
                    int count = pairs[p].UBound - pairs[p].LBound;
                    double percent = (double)count / (double)rows.Length;
                    _rangeTable.Rows[p][_columnPercent] = percent * 100;
                    _rangeTable.Rows[p][_columnCount] = count;
                }
            }
            else
            {
                double[] fieldValues;

                // A non-empty filter adds DataViewRowState.Added to the lookup.
                if (_filter.Length > 0)
                {
                    fieldValues = DatabaseView.GetFieldValueArray(table, field, subQuery,
                        field, double.NaN, out rows, DataViewRowState.Added);
                }
                else
                {
                    fieldValues = DatabaseView.GetFieldValueArray(table, field, subQuery,
                        field, double.NaN, out rows);
                }

                for (fieldIndex = 0; fieldIndex < fieldValues.Length; fieldIndex++)
                {
                    // Skips leading values below the smallest lower bound. NaN compares false, so
                    // a NaN value never stops the scan on its own.
                    if (fieldValues[fieldIndex] >= minVal && !double.IsNaN(fieldValues[fieldIndex])) break;
                }

                for (int p = 0; p < pairs.Length; p++)
                {
                    int count = 0;
                    // A pair starts and ends at the current position, so a range containing no
                    // values stays empty, for example (4,4).
                    pairs[p] = new LUBPair(fieldIndex, fieldIndex);

                    for (double breakVal = breakValues[p];
                        (fieldIndex < fieldValues.Length && fieldValues[fieldIndex] < breakVal);
                        fieldIndex++)
                    {
                        count++;
                    }

                    // The last row also takes the next value past its break. This moves UBound by
                    // one without changing the count.
                    if (p == pairs.Length - 1 && fieldIndex < fieldValues.Length)
                    {
                        fieldIndex++;
                    }

                    pairs[p].UBound = fieldIndex;
                    // The denominator is every value, including those skipped below the smallest
                    // bound. An empty array gives 0/0, which is NaN.
                    double percent = (double)count / (double)fieldValues.Length;
                    _rangeTable.Rows[p][_columnPercent] = percent * 100;
                    _rangeTable.Rows[p][_columnCount] = count;
                }
            }
            return pairs;
        }

        /// <summary>
        /// Non-string fields recount breaks from the remaining rows. buttonRemove_Click calls this
        /// with a null e, which is never read.
        /// </summary>
        private void dataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (_dataTable.Columns[_field].DataType != typeof(string))
            {
                _breakIndexs = CreateCustomFromGrid(_dataTable, _field, _fieldDateRange.ToDataTableQuery(),
                    _formatType, out _rows);
            }
        }

        /// <summary>
        /// String fields are grouped by value, not by bounds, so instead of recounting, the pair at
        /// the deleted row's index is removed.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (_dataTable.Columns[_field].DataType == typeof(string))
            {
                List<LUBPair> tempPairs = new List<LUBPair>();
                tempPairs.AddRange(_breakIndexs);
                tempPairs.RemoveAt(e.Row.Index);
                _breakIndexs = tempPairs.ToArray();
            }
        }

        #endregion

        #region bulk action methods

        private void comboBoxMethod_DropDown(object sender, EventArgs e)
        {
            // Widens the drop-down list so the longest method name fits.
            InterfaceHelpers.SetComboBoxWidthToLongestItem(comboBoxMethod);
        }

        private void AdvancedColoring_EnabledChanged(object sender, EventArgs e)
        {
            // Re-enabling rebuilds the ranges. Disabling clears them, and CreateAuto refuses to
            // run while the control is disabled.
            if (Enabled)
            {
                UpdateDisplay();
            }
            else
            {
                _rangeTable.Rows.Clear();
            }
        }

        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Reports grid parse and format failures, such as non-numeric text in a bound cell,
            // instead of letting the grid raise them.
            UtilityForm.AlertUser(FindForm(), e.Exception.Message, _product, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Canceling keeps the focus in the cell until a non-empty value is entered.
            if (e.FormattedValue == null || e.FormattedValue as string == "")
            {
                e.Cancel = true;
            }
        }

        private void AdvancedColoring_Load(object sender, EventArgs e)
        {
            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(
                typeof(AssemblyProductAttribute), false);
            // Reads the product name used as the caption of every alert. Alerts raised before Load
            // get an empty caption.
            _product = ((AssemblyProductAttribute)attributes[0]).Product;
        }

        #endregion

        #region subset methods

        /// <summary>
        /// Requires a table. It offers only DateTime columns not marked TimeOnly in their extended
        /// properties, and only an OK result replaces the subset and rebuilds.
        /// </summary>
        private void buttonSubset_Click(object sender, EventArgs e)
        {
            if (_dataTable == null)
            {
                UtilityForm.AlertUser(FindForm(), Resource.SelectTableFirst, _product,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            List<DataColumn> dateCols = new List<DataColumn>();

            foreach (DataColumn colmn in _dataTable.Columns)
            {
                if (colmn.DataType == typeof(DateTime))
                {
                    if (colmn.ExtendedProperties == null ||
                        !colmn.ExtendedProperties.ContainsKey("TimeOnly"))
                    {
                        dateCols.Add(colmn);
                    }
                }
            }

            if (dateCols.Count == 0)
            {
                UtilityForm.AlertUser(null, Resource.NoDateOrDateTimeFieldInTable, _product,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            FormSubset f = new FormSubset();
            f.FieldList = dateCols;
            f.DateRange = _fieldDateRange;

            if (f.ShowDialog(FindForm()) == DialogResult.OK)
            {
                _fieldDateRange = f.DateRange;
                UpdateDisplay();
            }
        }

        #endregion

        #region sorting methods for symbology/route build tables

        /// <summary>
        /// Only the description column of date-like fields reacts. None or Ascending becomes
        /// Descending, Descending becomes Ascending, and the groups are rebuilt in the new order.
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                if (_fieldType == ColumnType.DateTime ||
                    _fieldType == ColumnType.Date ||
                    _fieldType == ColumnType.Time)
                {
                    if (_sortOrder == System.Windows.Forms.SortOrder.Descending)
                    {
                        _sortOrder = System.Windows.Forms.SortOrder.Ascending;
                    }
                    else
                    {
                        _sortOrder = System.Windows.Forms.SortOrder.Descending;
                    }

                    CreateAuto((LegendCreationMethod)comboBoxMethod.SelectedItem);
                    dataGridView.Columns[_columnDesc].HeaderCell.SortGlyphDirection = _sortOrder;
                }

            }
        }
        #endregion

        #endregion events handling

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer-created components container, which owns the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the grid with user row adding off and single full-row selection, so rows come
        /// only from AddRow or Merge and SelectedRows[0] in buttonRemove_Click is the one chosen
        /// row. Wires every event handler of this class.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AdvancedColoring));
            buttonRemoveAll = new Button();
            buttonRemove = new Button();
            buttonAdd = new Button();
            dataGridView = new DataGridView();
            label2 = new Label();
            comboBoxMethod = new ComboBox();
            comboBoxColumns = new ComboBox();
            label1 = new Label();
            toolTip = new System.Windows.Forms.ToolTip(components);
            buttonSubset = new Button();
            textBoxSubset = new TextBox();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // buttonRemoveAll
            // 
            resources.ApplyResources(buttonRemoveAll, "buttonRemoveAll");
            buttonRemoveAll.Name = "buttonRemoveAll";
            toolTip.SetToolTip(buttonRemoveAll, resources.GetString("buttonRemoveAll.ToolTip"));
            buttonRemoveAll.UseVisualStyleBackColor = true;
            buttonRemoveAll.Click += new EventHandler(buttonRemoveAll_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(buttonRemove, "buttonRemove");
            buttonRemove.Name = "buttonRemove";
            toolTip.SetToolTip(buttonRemove, resources.GetString("buttonRemove.ToolTip"));
            buttonRemove.UseVisualStyleBackColor = true;
            buttonRemove.Click += new EventHandler(buttonRemove_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(buttonAdd, "buttonAdd");
            buttonAdd.Name = "buttonAdd";
            toolTip.SetToolTip(buttonAdd, resources.GetString("buttonAdd.ToolTip"));
            buttonAdd.UseVisualStyleBackColor = true;
            buttonAdd.Click += new EventHandler(buttonAdd_Click);
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(dataGridView, "dataGridView");
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.UserDeletingRow += new DataGridViewRowCancelEventHandler(dataGridView_UserDeletingRow);
            dataGridView.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(dataGridView_ColumnHeaderMouseClick);
            dataGridView.UserDeletedRow += new DataGridViewRowEventHandler(dataGridView_UserDeletedRow);
            dataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(dataGridView_CellValidating);
            dataGridView.CellEndEdit += new DataGridViewCellEventHandler(dataGridView_CellEndEdit);
            dataGridView.DataError += new DataGridViewDataErrorEventHandler(dataGridView_DataError);
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // comboBoxMethod
            // 
            resources.ApplyResources(comboBoxMethod, "comboBoxMethod");
            comboBoxMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMethod.FormattingEnabled = true;
            comboBoxMethod.Name = "comboBoxMethod";
            comboBoxMethod.SelectedIndexChanged += new EventHandler(comboBoxMethod_SelectedIndexChanged);
            comboBoxMethod.DropDown += new EventHandler(comboBoxMethod_DropDown);
            // 
            // comboBoxColumns
            // 
            resources.ApplyResources(comboBoxColumns, "comboBoxColumns");
            comboBoxColumns.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxColumns.FormattingEnabled = true;
            comboBoxColumns.Name = "comboBoxColumns";
            comboBoxColumns.SelectedIndexChanged += new EventHandler(comboBoxColumns_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // buttonSubset
            // 
            resources.ApplyResources(buttonSubset, "buttonSubset");
            buttonSubset.Name = "buttonSubset";
            buttonSubset.UseVisualStyleBackColor = true;
            buttonSubset.Click += new EventHandler(buttonSubset_Click);
            // 
            // textBoxSubset
            // 
            resources.ApplyResources(textBoxSubset, "textBoxSubset");
            textBoxSubset.Name = "textBoxSubset";
            textBoxSubset.ReadOnly = true;
            // 
            // AdvancedColoring
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(buttonSubset);
            Controls.Add(buttonRemoveAll);
            Controls.Add(buttonRemove);
            Controls.Add(buttonAdd);
            Controls.Add(label1);
            Controls.Add(dataGridView);
            Controls.Add(comboBoxColumns);
            Controls.Add(label2);
            Controls.Add(comboBoxMethod);
            Controls.Add(textBoxSubset);
            resources.ApplyResources(this, "$this");
            Name = "AdvancedColoring";
            Load += new EventHandler(AdvancedColoring_Load);
            EnabledChanged += new EventHandler(AdvancedColoring_EnabledChanged);
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
