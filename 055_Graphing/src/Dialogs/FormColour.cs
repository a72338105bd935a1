/*
 * A dialog that splits one column of the current data table into value ranges, gives each range a
 * colour and writes those colours onto the filtered points. On load it fills the column and method
 * lists, takes the filtered points once from Filter, and selecting a method runs CreateAuto.
 * CreateAuto calls an AdvCalcEngine grouping routine, which fills _rangeTable row by row through
 * AddRow and returns break indexes into an ordered point sequence; SetAutoColor then colours the
 * rows from the shared ColorPanel. Editing bounds or deleting rows recounts the breaks through
 * CreateCustomFromGrid, and Apply uses the breaks to colour each point. Field, Filter, SubQuery
 * and Group must be set before the form loads, because Load and the grouping read them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galrono.Graph.PointData;
using Galrono.Windows.Forms;
using System.IO;
using System.Xml.Linq;

namespace Graphing.Dialogs
{
    public partial class FormColour : Form
    {
        /// <summary>
        /// Set from DataManager's current table on load; while it is null the combo boxes stay
        /// empty and both CreateAuto and ApplyColor return early.
        /// </summary>
        private DataManagerItem _dataItem = null;

        // int indexer into the _points collection for where each
        // grouping ends (the end point is not included in the grouping)
        private int[] _breakIndexs = null;
        /// <summary>
        /// The ordered points that _breakIndexs index into, set as an out value by each grouping
        /// call and by CreateCustomFromGrid; row i of _rangeTable covers the points from
        /// _breakIndexs[i] up to the next break or the end.
        /// </summary>
        IEnumerable<IPointData> _points = null;
        /// <summary>
        /// The group type CreateAuto actually used, which can differ from the selected preset
        /// because text columns are forced to Group; CreateCustomFromGrid reads it to choose
        /// between percentile and value recounting.
        /// </summary>
        private GroupType _formatType;

        /// <summary>
        /// One row per range, bound to the grid; its column layout comes from
        /// SetupDataTableStructure.
        /// </summary>
        private DataTable _rangeTable = new DataTable("Method Details");
        /// <summary>
        /// These resource strings serve as both the DataTable column names and the grid column
        /// names, so CreateAuto can hide grid columns by the same names it uses for row values.
        /// </summary>
        private static string _columnDesc = Resource.ColumnDescription;
        private static string _columnLBound = Resource.ColumnLowerBound;
        private static string _columnUBound = Resource.ColumnUpperBound;
        private static string _columnCount = Resource.ColumnCount;
        private static string _columnPercent = Resource.ColumnPercent;
        private static string _columnColour = Resource.ColumnColor;
        /// <summary>
        /// Filled in the constructor; index 0 must stay the Custom preset, because SetCustom
        /// selects index 0.
        /// </summary>
        private List<LegendCreationMethod> _presets = new List<LegendCreationMethod>();
        private int _groupMethodIndex;
        /// <summary>
        /// Keeps the custom-ranges-on-groups warning to one showing per dialog instance.
        /// </summary>
        private bool _showGroupWarning = true;

        // the point collection filter (query)
        private IEnumerable<IPointData> _filteredPoints = null;

        /// <summary>
        /// Read once on load to build _filteredPoints, and again by the value recount in
        /// CreateCustomFromGrid.
        /// </summary>
        private string _filter = "";
        /// <summary>
        /// A non-empty value makes Apply regroup and colour once for each part of SubQuery, and
        /// raises the warning in CreateCustomFromGrid.
        /// </summary>
        private string _group = "";
        private string _field = "";
        /// <summary>
        /// Passed to every grouping call; Apply splits it on " OR ", and a non-empty value also
        /// changes the window title on load.
        /// </summary>
        private string _subQuery = "";
        private GroupType _method = GroupType.Unknown;
        private int _range = 1;

        /// <summary>
        /// The column to group on; Load selects it in the column list, falling back to the first
        /// column when it is not found.
        /// </summary>
        public string Field
        {
            get { return _field; }
            set { _field = value; }
        }

        public GroupType Method
        {
            get { return _method; }
            set { _method = value; }
        }

        public int Range
        {
            get { return _range; }
            set { _range = value; }
        }

        /// <summary>
        /// Must be set before the form loads, because _filteredPoints is computed from it only
        /// once, in FormColour_Load.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public string Group
        {
            get { return _group; }
            set { _group = value; }
        }

        public string SubQuery
        {
            get { return _subQuery; }
            set { _subQuery = value; }
        }

        /// <summary>
        /// Preset ranges with a positive value can be changed with Add and Remove, while zero or
        /// negative ones are fixed; grouping uses the absolute value, so the Percentile preset with
        /// -4 makes 4 fixed ranges.
        /// </summary>
        public FormColour()
        {
            InitializeComponent();
            _presets.Add(new LegendCreationMethod(Resource.ColorCustom, GroupType.Unknown, -1));
            _presets.Add(new LegendCreationMethod(Resource.ColorLinear, GroupType.Linear, 10));
            _presets.Add(new LegendCreationMethod(Resource.ColorRank, GroupType.Rank, 32));
            _presets.Add(new LegendCreationMethod(Resource.ColorGroup, GroupType.Group, 0));
            // Taken as Count - 1 right after the Group preset is added, so it stays correct if
            // presets are inserted before it.
            _groupMethodIndex = _presets.Count - 1;
            _presets.Add(new LegendCreationMethod(Resource.ColorLog, GroupType.Log, 10));
            _presets.Add(new LegendCreationMethod(Resource.ColorExp, GroupType.Exponential, 10));
            _presets.Add(new LegendCreationMethod(Resource.ColorMean, GroupType.Mean, 0));
            _presets.Add(new LegendCreationMethod(Resource.ColorStdDev, GroupType.StandardDeviation, 0));
            _presets.Add(new LegendCreationMethod(Resource.ColorPercent4, GroupType.Percentile, -4));
            _presets.Add(new LegendCreationMethod(Resource.ColorPercent5, GroupType.Percentile, -5));
            _presets.Add(new LegendCreationMethod(Resource.ColorPercent10, GroupType.Percentile, -10));
            _presets.Add(new LegendCreationMethod(Resource.ColorPercentAdj, GroupType.Percentile, 5));
            _presets.Add(new LegendCreationMethod(Resource.ColorUTale6, GroupType.UpperTail, -6));
            _presets.Add(new LegendCreationMethod(Resource.ColorUTale8, GroupType.UpperTail, -8));

            // Must follow InitializeComponent, since it adds columns to the designer-created grid.
            SetupDataGrid();
        }

        /// <summary>
        /// Public and static so a table with the same six columns can be built outside the dialog;
        /// the colour column holds Color values rather than text.
        /// </summary>
        public static void SetupDataTableStructure(DataTable table)
        {
            table.Columns.Add(_columnDesc, typeof(string));
            table.Columns.Add(_columnLBound, typeof(double));
            table.Columns.Add(_columnUBound, typeof(double));
            table.Columns.Add(_columnCount, typeof(int));
            table.Columns.Add(_columnPercent, typeof(double));
            table.Columns.Add(_columnColour, typeof(Color));
        }

        /// <summary>
        /// Grid column order matters: the lower and upper bounds become columns 1 and 2, which
        /// dataGridView_CellEndEdit checks by index.
        /// </summary>
        private void SetupDataGrid()
        {
            // setup internal DataTable
            SetupDataTableStructure(_rangeTable);

            // setup DataGridView columns to show vars in DataTable
            DataGridViewTextBoxColumn columnDesc = new DataGridViewTextBoxColumn();
            columnDesc.DataPropertyName = _columnDesc;
            columnDesc.Name = _columnDesc;
            columnDesc.HeaderText = "Description";
            columnDesc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridView.Columns.Add(columnDesc);

            DataGridViewTextBoxColumn columnLB = new DataGridViewTextBoxColumn();
            columnLB.DataPropertyName = _columnLBound;
            columnLB.Name = _columnLBound;
            columnLB.HeaderText = ">=";
            columnLB.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            columnLB.Width = 50;
            dataGridView.Columns.Add(columnLB);

            DataGridViewTextBoxColumn columnUB = new DataGridViewTextBoxColumn();
            columnUB.DataPropertyName = _columnUBound;
            columnUB.Name = _columnUBound;
            columnUB.HeaderText = "<";
            columnUB.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            columnUB.Width = 50;
            dataGridView.Columns.Add(columnUB);

            DataGridViewTextBoxColumn columnCount = new DataGridViewTextBoxColumn();
            columnCount.DataPropertyName = _columnCount;
            columnCount.Name = _columnCount;
            columnCount.HeaderText = "Count";
            // Count and percent are computed by the grouping and recount code, so the user cannot
            // edit them.
            columnCount.ReadOnly = true;
            columnCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            columnCount.Width = 70;
            dataGridView.Columns.Add(columnCount);

            DataGridViewTextBoxColumn columnSize = new DataGridViewTextBoxColumn();
            columnSize.DataPropertyName = _columnPercent;
            columnSize.Name = _columnPercent;
            columnSize.HeaderText = " % ";
            columnSize.ReadOnly = true;
            columnSize.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            columnSize.Width = 50;
            dataGridView.Columns.Add(columnSize);

            DataGridViewColorColumn columnColour = new DataGridViewColorColumn();
            columnColour.DataPropertyName = _columnColour;
            columnColour.Name = _columnColour;
            columnColour.HeaderText = "Colour";
            columnColour.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            columnColour.Width = 50;
            dataGridView.Columns.Add(columnColour);

            // Bound only after every column exists, so each grid column finds its table column
            // through DataPropertyName.
            dataGridView.DataSource = _rangeTable;
        }

        /// <summary>
        /// The order here matters: selecting the field fires comboBoxColumns_SelectedIndexChanged
        /// while the method list is still empty, so that CreateAuto call returns early, and the
        /// real grouping runs only when the method index is set after _filteredPoints exists.
        /// </summary>
        private void FormColour_Load(object sender, EventArgs e)
        {
            _dataItem = DataManager.Instance.CurrentTable;

            Util.LoadLUTStore(GraphingForm.Instance.LUTDirectory, comboBoxLUT);

            if (_dataItem != null)
            {
                foreach (IColumnInfo ci in _dataItem.Table.Columns)
                {
                    comboBoxColumns.Items.Add(ci.Name);
                }

                comboBoxColumns.SelectedItem = _field;
                if (comboBoxColumns.SelectedIndex < 0)
                {
                    // Moving from -1 to 0 fires the column handler, which sets _field to the first
                    // column before the type check below reads it.
                    comboBoxColumns.SelectedIndex = 0;
                }

                foreach (LegendCreationMethod method in _presets)
                {
                    comboBoxMethod.Items.Add(method);
                }

                _filteredPoints = DataOperations.FilteredPoints(_dataItem, _filter);

                // Text columns start on the Group preset and other columns on Custom; Custom
                // matches no grouping case, so on first load its table starts empty.
                if (_dataItem.Table.Columns[_field].DataType == typeof(string))
                {
                    comboBoxMethod.SelectedIndex = _groupMethodIndex;
                }
                else
                {
                    comboBoxMethod.SelectedIndex = 0;
                }
            }

            if (_subQuery.Length > 0)
            {
                // Marks the title when the dialog works on a subset defined by SubQuery.
                this.Text = string.Format(Resource.LabelAdvDataSubset_0, this.Text);
            }
        }

        // Add a new empty range row giving the ability to enter a custom range
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Add on an automatic method asks for one more range and regroups; Add on Custom
            // appends an editable row.
            LegendCreationMethod method = (LegendCreationMethod)comboBoxMethod.SelectedItem;
            if (method != null && method.SizeType != GroupType.Unknown)
            {
                if (method.Range <= 0)
                {
                    Util.AlertUser(Resource.ErrorCannotAdjustRanges);
                    return;
                }

                // This changes the preset object held in _presets, so the new count stays for the
                // rest of the dialog's life, e.g. Linear going from 10 to 11 ranges.
                method.Range += 1;
                CreateAuto(_dataItem, _field, _subQuery, method);
            }
            else
            {
                double lastSize = 0;
                SetCustom();
                if (_rangeTable.Rows.Count > 0)
                {
                    // A new custom row starts where the last one ends, e.g. a last upper bound of
                    // 25 gives a new row from 25 to 26; on an empty table it runs from 0 to 1.
                    lastSize = Convert.ToDouble(_rangeTable.Rows[_rangeTable.Rows.Count - 1][_columnUBound]);
                }

                try
                {
                    // Count and percent start at 0 and are filled only when a bound edit triggers
                    // CreateCustomFromGrid.
                    AddRow(Resource.LabelAdvNewItem, lastSize, (lastSize + 1), 0, 0);
                }
                catch (Exception ex)
                {
                    Util.AlertUser(ex.Message);
                }
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                LegendCreationMethod method = (LegendCreationMethod)comboBoxMethod.SelectedItem;
                if (method != null && method.SizeType != GroupType.Unknown)
                {
                    if (method.Range <= 0)
                    {
                        Util.AlertUser(Resource.ErrorCannotAdjustRanges);
                        return;
                    }

                    // The range count never drops below 1 through this button.
                    if (method.Range > 1)
                    {
                        method.Range -= 1;
                    }
                    CreateAuto(_dataItem, _field, _subQuery, method);
                }
                else
                {
                    SetCustom();
                    // The grid row index is used as the table row index, which holds only while
                    // the grid keeps the table's row order.
                    // A programmatic delete raises neither UserDeletingRow nor UserDeletedRow, so both run here.
                    dataGridView_UserDeletingRow(this, new DataGridViewRowCancelEventArgs(dataGridView.SelectedRows[0]));
                    _rangeTable.Rows[dataGridView.SelectedRows[0].Index].Delete();
                    // The handler does not read its event argument, so passing null is enough
                    // here.
                    dataGridView_UserDeletedRow(this, null);
                }
            }
        }

        /// <summary>
        /// Rows are cleared before switching to Custom; on a text column that switch runs
        /// CreateAuto, which still regroups by value and shows a type mismatch alert, so the rows
        /// come back.
        /// </summary>
        private void buttonRemoveAll_Click(object sender, EventArgs e)
        {
            _rangeTable.Rows.Clear();
            SetCustom();
        }

        private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            CreateAuto(_dataItem, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
        }

        /// <summary>
        /// _field is updated first because CreateAuto and the delete handlers all read it.
        /// </summary>
        private void comboBoxColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            _field = comboBoxColumns.SelectedItem.ToString();
            CreateAuto(_dataItem, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
        }

        /// <summary>
        /// Selecting index 0 fires comboBoxMethod_SelectedIndexChanged only when the index actually
        /// changes; on a numeric column the Custom preset matches no grouping case, so the current
        /// rows are kept and _formatType becomes Unknown.
        /// </summary>
        private void SetCustom()
        {
            comboBoxMethod.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds _rangeTable and _breakIndexs for the chosen column and preset, then sets
        /// colours; it is the single path that the method, column, Add, Remove and Apply actions
        /// use to regroup.
        /// </summary>
        private void CreateAuto(DataManagerItem item, string field, string subQuery, LegendCreationMethod preset)
        {
            GroupType colType = GroupType.Unknown;

            WaitCursor cur = new WaitCursor();

            // A null preset happens on load, before the method list is filled.
            if (item == null || field == null || field.Length < 1 || preset == null || _filteredPoints == null)
            {
                return;
            }

            // data source caching optimization
            item.CacheColumn(field);

            // reset the datagrid layout
            for (int i = 0; i < dataGridView.Columns.Count; i++)
            {
                // Every column is shown again first because the Group case hides both bound
                // columns.
                dataGridView.Columns[i].Visible = true;
            }

            if (item.Table.Columns[field].DataType == typeof(string))
            {
                // Text columns can only be grouped by value, so any other preset is replaced by
                // Group after the alert.
                if (preset.SizeType != GroupType.Group)
                {
                    Util.AlertUser(Resource.ErrorMismatchedFieldAndGroupTypes);
                    
                } 
                colType = GroupType.Group;
            }
            else
            {
                colType = preset.SizeType;
            }

            Cursor.Current = Cursors.WaitCursor;
            // Each case clears the rows and lets the engine refill them through the AddRow
            // callback; Unknown has no case, so custom rows and their breaks stay as they were.
            switch (colType)
            {
                case GroupType.Linear:
                    _rangeTable.Rows.Clear();
                    // Linear, Log and Exponential share GroupLinear and differ only in the
                    // LinearSizeType passed.
                    _breakIndexs = AdvCalcEngine.GroupLinear(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), LinearSizeType.Value, out _points, AddRow);
                    SetAutoColor();
                    break;

                case GroupType.Group:
                    _rangeTable.Rows.Clear();
                    dataGridView.Columns[_columnLBound].Visible = false;
                    dataGridView.Columns[_columnUBound].Visible = false;
                    _breakIndexs = AdvCalcEngine.GroupGroup(item, _filteredPoints, field, subQuery, out _points, AddRow);
                    SetAutoColor();
                    break;

                case GroupType.Log:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), LinearSizeType.Log, out _points, AddRow);
                    SetAutoColor();
                    break;

                case GroupType.Exponential:
                     _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), LinearSizeType.Exp, out _points, AddRow);
                    SetAutoColor();
                    break;

                case GroupType.Mean:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupMean(item, _filteredPoints, field, subQuery, out _points, AddRow);
                    SetAutoColor();
                    break;

                case GroupType.Percentile:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupPercentile(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), out _points, AddRow);
                    SetAutoColor();
                    break;

                case GroupType.StandardDeviation:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupStdDev(item, _filteredPoints, field, subQuery, out _points, AddRow);
                    SetAutoColor();
                    break;

                case GroupType.UpperTail:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupUpperTail(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), out _points, AddRow);
                    SetAutoColor();
                    break;

                case GroupType.Rank:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupRank(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), out _points, AddRow);
                    SetAutoColor();
                    break;
            }

            // A preset loaded from a file carries its saved rows, which replace the computed ones
            // by position while the computed breaks are kept.
            if (preset.DataTable != null)
            {
                _rangeTable.Rows.Clear();
                _rangeTable.Merge(preset.DataTable, false);
                // Merge by default adds columns that _rangeTable lacks, so an extra Size column
                // from a stored table is removed to keep the table's six-column layout.
                if (_rangeTable.Columns.IndexOf("Size") >= 0)
                {
                    _rangeTable.Columns.Remove("Size");
                }
            }

            _formatType = colType;
        }

        /// <summary>
        /// Row sink handed to the AdvCalcEngine grouping routines; any exception while building a
        /// row is swallowed, so that row is left out.
        /// </summary>
        private void AddRow(string description, double lowerBound, double upperBound, double percent, int count)
        {
            try
            {
                DataRow row = _rangeTable.NewRow();
                row[_columnDesc] = description;
                row[_columnLBound] = Math.Round(lowerBound, 3);
                row[_columnUBound] = Math.Round(upperBound, 3);
                // Percent arrives as a fraction, e.g. 0.12345 is stored as 12.3.
                row[_columnPercent] = Math.Round(percent * 100, 1);
                row[_columnCount] = count;
                // A placeholder until SetAutoColor assigns the real colour.
                row[_columnColour] = Color.Transparent;
                _rangeTable.Rows.Add(row);
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Overwrites every row's colour, including colours picked in the grid, by stepping through
        /// the ColorPanel table in equal steps from index 0, with the step taken from
        /// GetColorIndexShift for the row count.
        /// </summary>
        private void SetAutoColor()
        {
            ColorPanel colorPanel = GraphingForm.Instance.ColorPanel;
            colorPanel.InitColorTable(_rangeTable.Rows.Count);
            float shift = colorPanel.GetColorIndexShift(_rangeTable.Rows.Count);
            float colorIndex = 0.0f;
            foreach (DataRow row in _rangeTable.Rows)
            {
                row[_columnColour] = colorPanel.GetColorAtIndex(colorIndex);
                colorIndex += shift;
            }
        }

        private void applyBtn_Click(object sender, EventArgs e)
        {
            if (_group.Length > 0)
            {
                LegendCreationMethod method = (LegendCreationMethod)comboBoxMethod.SelectedItem;
                // With a group set, each part of the subquery is regrouped and coloured in turn,
                // e.g. "A OR B" gives the parts "A" and "B"; each pass rebuilds the rows, so grid
                // edits are replaced and the last part's rows remain.
                string[] values = _subQuery.Replace(" OR ", "|").Split('|');
                foreach (string filter in values)
                {
                    CreateAuto(_dataItem, _field, filter, method);
                    ApplyColor(_points, _breakIndexs);
                }

                return;
            }

            ApplyColor(_points, _breakIndexs);     
        }

        /// <summary>
        /// Colours points by range: break i starts row i's span and the next break ends it, e.g.
        /// breaks [0,4,9] over 12 points colour points 0-3, 4-8 and 9-11 from rows 0, 1 and 2.
        /// </summary>
        private bool ApplyColor(IEnumerable<IPointData> points, int[] breakIndexs)
        {
            bool result = false;

            if (points == null || breakIndexs == null || _dataItem == null)
            {
                return result;
            }

            WaitCursor cur = new WaitCursor();

            IPointData pt;
            int start = 0;
            int end;

            // Copied to a list once so the spans can be read by position.
            List<IPointData> ptsOrderedList = points.ToList();

            for (int index = 0; index < breakIndexs.Length; index++)
            {
                // Breaks without a matching table row are skipped, so their points keep their old
                // colour.
                if (_rangeTable.Rows.Count > index)
                {
                    start = breakIndexs[index];
                    if (index < (breakIndexs.Length - 1))
                    {
                        end = breakIndexs[index + 1]; // the nextpoint fails the query
                    }
                    else
                    {
                        end = points.Count();
                    }

                    for (int pRowIndex = start; pRowIndex < end; pRowIndex++)
                    {
                        pt = ptsOrderedList[pRowIndex];

                        if (pt != null)
                        {
                            pt.Color = (Color)_rangeTable.Rows[index][_columnColour];
                            pt.Bin.DescriptionColor = (string)_rangeTable.Rows[index][_columnDesc];
                        }
                    }
                }
            }

            // After all points are coloured, the colour panel is switched to group colouring on
            // this field and redrawn.
            GraphingForm.Instance.ColorPanel.SetBinBar(ColorPanel.ColoringType.Group, ColorPanel.BinElementType.Color, _field);
            GraphingForm.Instance.ColorPanel.UpdateBinDisplay();

            result = true;

            return result;
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Columns 1 and 2 are the lower and upper bound columns set up in SetupDataGrid; other
            // edits, such as colour or description, do not need a recount.
            if (e.ColumnIndex == 1 || e.ColumnIndex == 2)
            {
                _breakIndexs = CreateCustomFromGrid(_dataItem, _field, _subQuery, _formatType, out _points);
            }
        }

        /// <summary>
        /// Rebuilds the breaks and the count and percent columns from the bounds in the grid,
        /// keeping the existing rows; it needs at least one row, since row 0 is read before the
        /// loop.
        /// </summary>
        private int[] CreateCustomFromGrid(DataManagerItem table, string field, string subQuery, GroupType type, out IEnumerable<IPointData> points)
        {
            double[] sizes = new double[_rangeTable.Rows.Count];
            int index = 0;
            int lastIndex;
            int count;
            double percentage;
            int[] breakIndexes = new int[_rangeTable.Rows.Count];
            int totalCount = table.Table.RowCount;
            double min;
            double current;

            if (_group.Length > 0 && _showGroupWarning)
            {
                Util.AlertUser(Resource.WarningNoCustumStyleOnGroups);
                _showGroupWarning = false;
            }

            // Only the upper bounds in sizes drive the breaks below.
            min = Convert.ToDouble(_rangeTable.Rows[index][_columnLBound]);
            for (index = 0; index < _rangeTable.Rows.Count; index++)
            {
                sizes[index] = Convert.ToDouble(_rangeTable.Rows[index][_columnUBound]);
            }

            if (type == GroupType.Percentile)
            {
                // In percentile mode the upper bounds are passed to the engine as cut points, and
                // the counts come from differences between breaks, e.g. breaks [0,3,8] over 10
                // points give 3, 5 and 2, or 30, 50 and 20 percent.
                breakIndexes = AdvCalcEngine.GetPercentileBreaks(table, _filteredPoints, field, subQuery, sizes, out points, null);
                totalCount = points.Count();

                // recalcs %
                for (int i = 0; i < breakIndexes.Length; i++)
                {
                    if (i < (breakIndexes.Length - 1))
                    {
                        count = breakIndexes[i + 1] - breakIndexes[i];
                    }
                    else
                    {
                        // Percent here is relative to the filtered points (totalCount).
                        count = totalCount - breakIndexes[i];
                    }

                    percentage = (double)count / (double)totalCount;
                    _rangeTable.Rows[i][_columnPercent] = percentage * 100;
                    _rangeTable.Rows[i][_columnCount] = count;
                }
            }
            else
            {
                // The value path orders the points by the field using _filter alone, so subQuery
                // has no effect here.
                points = DataOperations.OrderedFilteredPoints(table, field, _filter);
                double[] values = DataOperations.GetValues(points, field, false);

                index = 0;

                // The ordered values are walked once, and each row takes the values below its
                // upper bound; e.g. values [1,2,5,7,9] with upper bounds [3,8,9] give breaks
                // [0,2,4] and counts 2, 2 and 1, and values under row 0's lower bound still fall
                // into row 0.
                for (int i = 0; i < breakIndexes.Length; i++)
                {
                    count = 0;
                    breakIndexes[i] = index;
                    current = sizes[i];
                    if (i == (breakIndexes.Length - 1))
                    {
                        // Adding 1 to the last bound lets a maximum equal to that bound, such as 9
                        // above, land in the last row; values beyond the bound plus 1 fall in no
                        // row.
                        current += 1; // fudge to ensure a pass
                    }

                    while (index < values.Length && values[index] < current)
                    {
                        count++;
                        index++;
                    }

                    // Unlike AddRow, the percent is stored without rounding, e.g. 2 of 5 values is
                    // written as 40.
                    percentage = (double)count / (double)values.Length;
                    _rangeTable.Rows[i][_columnPercent] = percentage * 100;
                    _rangeTable.Rows[i][_columnCount] = count;
                }
            }

            return breakIndexes;
        }

        // applies a range of colors from the look up table evenly distrubuted accross the range
        private void comboBoxLUT_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The default entry resets the colour panel and leaves the row colours unchanged; any
            // other entry loads that file from the LUT directory and recolours every row.
            string LUTname = comboBoxLUT.SelectedItem.ToString();

            if (LUTname == Resource.DefaultLut)
            {
                // this means to revert back to the default LUT
                GraphingForm.Instance.ColorPanel.LoadColorLUT("");
            }
            else
            {
                string path = System.IO.Path.Combine(GraphingForm.Instance.LUTDirectory, LUTname);
                GraphingForm.Instance.ColorPanel.LoadColorLUT(path);

                SetAutoColor();
            }
        }

        /// <summary>
        /// Numeric columns recount their breaks from the remaining bounds; text column breaks were
        /// already adjusted in dataGridView_UserDeletingRow, and an empty table is skipped because
        /// the recount needs a row.
        /// </summary>
        private void dataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (_dataItem.Table.Columns[_field].DataType != typeof(string) && _rangeTable.Rows.Count > 0)
            {
                _breakIndexs = CreateCustomFromGrid(_dataItem, _field, _subQuery, _formatType, out _points);
            }
        }

        /// <summary>
        /// For text columns the deleted row's break is removed so row i still matches break i; e.g.
        /// breaks [0,3,7] with row 1 deleted become [0,7], so the old row 1 points join row 0,
        /// while deleting row 0 leaves points 0-2 uncoloured by ApplyColor.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (_dataItem.Table.Columns[_field].DataType == typeof(string))
            {
                List<int> list = new List<int>();
                list.AddRange(_breakIndexs);
                list.RemoveAt(e.Row.Index);
                _breakIndexs = list.ToArray();
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the help file at the path given by the connection, at a fixed topic id.
            Help.ShowHelp(this, GraphingForm.Instance.MapInfoConnection.HelpPath(), HelpNavigator.TopicId, "601042");
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = Resource.LabelOpenLegend;
            ofd.Filter = Resource.FileSpec_Legend_Color;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // A null result from Load is ignored; otherwise the preset is named after the
                // file, added to the list and selected, which regroups and then loads its saved
                // rows.
                LegendCreationMethod method = LegendCreationMethod.Load(ofd.FileName);
                if (method != null)
                {
                    method.Name = Path.GetFileNameWithoutExtension(ofd.FileName);
                    int index = comboBoxMethod.Items.Add(method);
                    comboBoxMethod.SelectedIndex = index;
                }
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            LegendCreationMethod method = (LegendCreationMethod)comboBoxMethod.SelectedItem;
            if (method != null)
            {
                SaveFileDialog ofd = new SaveFileDialog();
                ofd.Title = Resource.LabelSaveLegend;
                ofd.Filter = Resource.FileSpec_Legend_Color;
                // The default file name joins the column and the group type, e.g. "Height_Linear".
                ofd.FileName = comboBoxColumns.Text + "_" + method.SizeType.ToString();
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // A copy is saved so the preset in the list keeps no table, while the current
                    // range table is attached to the copy for writing.
                    method = new LegendCreationMethod(method);
                    method.DataTable = _rangeTable;
                    method.Save(ofd.FileName);
                }
            }
        }
    }
}
