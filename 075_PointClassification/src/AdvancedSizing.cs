using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using Galrono;
using Galrono.Windows;
using Galrono.Windows.Forms;

namespace PointClassification
{
    public partial class AdvancedSizing : UserControl
    {
        #region Data Members

        /// <summary>
        /// Column names come from resources and are shared by every table built by
        /// SetupDataTableStructure. Saved legends must use the same names to load.
        /// </summary>
        private static string _columnDesc = PointClassification.Properties.Resources.ColumnDescription;
        private static string _columnLBound = PointClassification.Properties.Resources.ColumnLowerBound;
        private static string _columnUBound = PointClassification.Properties.Resources.ColumnUpperBound;
        private static string _columnCount = PointClassification.Properties.Resources.ColumnCount;
        private static string _columnPercent = PointClassification.Properties.Resources.ColumnPercent;
        private static string _columnSize = PointClassification.Properties.Resources.ColumnSize;

        /// <summary>
        /// Break indexes from the table.
        /// </summary>
        private LUBPair[] _breakIndexs = null;

        /// <summary>
        /// Rows of interest from the table.
        /// </summary>
        private DataRow[] _rows = null;

        /// <summary>
        /// Data table to work with.
        /// </summary>
        private DataTable _dataTable;

        /// <summary>
        /// Field in the data table of interest.
        /// </summary>
        private string _field = "";
        
        /// <summary>
        /// Range selected by the user.
        /// </summary>
        private int _range = 0;

        /// <summary>
        /// SizeType of the data in the RangeTable.
        /// </summary>
        private SizeType _formatType = SizeType.Unknown;

        /// <summary>
        /// Data Table containing LowerBound, UpperBound, Count, Percent, and Size fields.
        /// </summary>
        private DataTable _rangeTable = new DataTable("Method Details");

        /// <summary>
        /// Preset methods
        /// </summary>
        private List<LegendCreationMethod> _presets = new List<LegendCreationMethod>();

        /// <summary>
        /// If true, we should warn the user that the table is grouped and may be Misrepresented.
        /// </summary>
        private bool _showGroupWarning = true;

        /// <summary>
        /// SQL style filter to use.
        /// </summary>
        private string _filter = "";

        /// <summary>
        /// Group field name.
        /// </summary>
        private string _group = "";

        /// <summary>
        /// Subquery related to currently selected groups.
        /// </summary>
        private string _subQuery = "";

        #endregion

        #region Event Members
        /// <summary>
        /// Called when the field has changed.
        /// </summary>
        public event EventHandler FieldChanged;

        /// <summary>
        /// Raised if selected columns have errors.
        /// </summary>
        public event EventHandler<String> BadLegend;
        #endregion

        #region Properties
        /// <summary>
        /// Gets/Sets the table to sync with.
        /// </summary>
        public DataTable DataTable
        {
            // Assigning a table refreshes the column list and regenerates the classes.
            get { return _dataTable; }
            set { _dataTable = value; UpdateDisplay();}
        }

        /// <summary>
        /// Gets/Sets the column name that this class symbolizes.
        /// </summary>
        public string Field
        {
            get { return _field; }
            // Assigning a field regenerates the classes when the column exists in the table.
            set { _field = value; UpdateDisplay();}
        }

        /// <summary>
        /// Gets/Sets the number of odd breaks that this class creates.
        /// </summary>
        public int Range
        {
            get { return _range; }
            // Setting Range does not regenerate the classes.
            set { _range = value; }
        }

        /// <summary>
        /// Gets/Sets the filter used to select the table.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// Gets/Sets the group we are currently looking at.
        /// </summary>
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

        public LegendCreationMethod Method
        {
            get { return (LegendCreationMethod)comboBoxMethod.SelectedItem; }
        }

        /// <summary>
        /// Gets the range table.
        /// </summary>
        public DataTable RangeTable
        {
            get { return _rangeTable; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// AdvancedSizing Constructor
        /// </summary>
        public AdvancedSizing()
        {
            InitializeComponent();

            // Custom must stay at index 0 because SetCustom selects that index. Linear must stay
            // at index 1 because the Load handler selects that index. A range of zero or less
            // makes Add and Remove refuse to change the class count.
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeCustom, SizeType.Unknown, -1 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeLinear, SizeType.Linear, 10 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeRank, SizeType.Rank, 10 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeGroup, SizeType.Group, 0 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeLog, SizeType.Log, 10 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeExp, SizeType.Exponential, 10 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeMean, SizeType.Mean, 0 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeStdDev, SizeType.StandardDeviation, 0 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizePercent4, SizeType.Percentile, -4 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizePercent5, SizeType.Percentile, -5 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizePercent10, SizeType.Percentile, -10 ) );
            // This is the only percentile preset with a positive range, so it is the one whose
            // class count Add and Remove can change.
            _presets.Add(new LegendCreationMethod(PointClassification.Properties.Resources.SizePercentAdj, SizeType.Percentile, 5));
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeUTale6, SizeType.UpperTail, -6 ) );
            _presets.Add ( new LegendCreationMethod ( PointClassification.Properties.Resources.SizeUTale8, SizeType.UpperTail, -8 ) );

            SetupDataGrid();
        }

        /// <summary>
        /// Sets up the structure of the data table passed in.
        /// </summary>
        /// <param name="table">Table to setup.</param>
        public static void SetupDataTableStructure ( DataTable table )
        {
            // Count is an int and Size an int. ApplySize casts the size cell straight to int.
            table.Columns.Add ( _columnDesc, typeof(string) );
            table.Columns.Add ( _columnLBound, typeof(double) );
            table.Columns.Add ( _columnUBound, typeof(double) );
            table.Columns.Add ( _columnCount, typeof(int) );
            table.Columns.Add ( _columnPercent, typeof(double) );
            table.Columns.Add ( _columnSize, typeof(int) );
        }

        /// <summary>
        /// Sets up the data grid with the needed columns.
        /// </summary>
        private void SetupDataGrid()
        {
            SetupDataTableStructure ( _rangeTable );

            // setup columns
            DataGridViewTextBoxColumn descCol = new DataGridViewTextBoxColumn();
            descCol.DataPropertyName = _columnDesc;
            descCol.Name = _columnDesc;
            descCol.HeaderText = PointClassification.Properties.Resources.LabelDescription;
            descCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridView.Columns.Add ( descCol );

            DataGridViewTextBoxColumn lBoundCol = new DataGridViewTextBoxColumn();
            lBoundCol.DataPropertyName = _columnLBound;
            lBoundCol.Name = _columnLBound;
            lBoundCol.HeaderText = PointClassification.Properties.Resources.LabelGreaterThanEqualToo;
            lBoundCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            lBoundCol.Width = 50;
            dataGridView.Columns.Add ( lBoundCol );

            DataGridViewTextBoxColumn uBoundCol = new DataGridViewTextBoxColumn();
            uBoundCol.DataPropertyName = _columnUBound;
            uBoundCol.Name = _columnUBound;
            uBoundCol.HeaderText = PointClassification.Properties.Resources.LabelLessThan;
            uBoundCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            uBoundCol.Width = 50;
            dataGridView.Columns.Add ( uBoundCol );


            DataGridViewTextBoxColumn countCol = new DataGridViewTextBoxColumn();
            countCol.DataPropertyName = _columnCount;
            countCol.Name = _columnCount;
            countCol.HeaderText = PointClassification.Properties.Resources.LabelCount;
            countCol.ReadOnly = true;
            countCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            countCol.Width = 70;
            dataGridView.Columns.Add ( countCol );

            DataGridViewTextBoxColumn pctCol = new DataGridViewTextBoxColumn();
            pctCol.DataPropertyName = _columnPercent;
            pctCol.Name = _columnPercent;
            pctCol.HeaderText = PointClassification.Properties.Resources.LabelPercent;
            pctCol.ReadOnly = true;
            pctCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            pctCol.Width = 50;
            dataGridView.Columns.Add ( pctCol );

            DataGridViewNumericUpDownColumn sizeCol = new DataGridViewNumericUpDownColumn();
            sizeCol.DataPropertyName = AdvancedSizing._columnSize;
            sizeCol.Name = AdvancedSizing._columnSize;
            sizeCol.HeaderText = PointClassification.Properties.Resources.LabelSize;
            sizeCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            sizeCol.Width = 40;
            dataGridView.Columns.Add ( sizeCol );

            // set data grid data source
            dataGridView.DataSource = _rangeTable;
        }

        /// <summary>
        /// Adds a new preset.
        /// </summary>
        /// <param name="method">Method to add.</param>
        public void AddMethod(LegendCreationMethod method)
        {
            // Selecting the new method raises SelectedIndexChanged, which regenerates the classes
            // and merges in the method's table.
            int index = comboBoxMethod.Items.Add(method);
            comboBoxMethod.SelectedIndex = index;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when the form loads.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void AdvancedSizing_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            foreach ( LegendCreationMethod preset in _presets )
            {
                comboBoxMethod.Items.Add(preset);
            }

            comboBoxMethod.SelectedIndex = 1; // linear

            UpdateDisplay();
        }

        /// <summary>
        /// Updates the availabe list of columns.
        /// </summary>
        private void UpdateDisplay()
        {
            if (DesignMode)
                return;

            if ( _dataTable != null )
            {
                // Update data and filter drop downs
                comboBoxColumns.Items.Clear();

                foreach ( DataColumn column in _dataTable.Columns )
                {
                    comboBoxColumns.Items.Add ( column.ColumnName );
                }

                if ( !string.IsNullOrEmpty ( _field ) )
                {
                    // Setting SelectedItem raises comboBoxColumns_SelectedIndexChanged when the
                    // selection changes, so the classes can be built twice on one update.
                    comboBoxColumns.SelectedItem = _field;

                    if ( comboBoxColumns.SelectedIndex >= 0 )
                    {
                        CreateAuto ( _dataTable, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem );
                    }
                    else // column selected but does not exist in the table
                    {
                        // The stored field name is not among this table's columns, so the stale
                        // classes are cleared.
                        _rangeTable.Rows.Clear();
                    }
                }
                else // no column currently selected
                {
                    _rangeTable.Rows.Clear();
                }
            }
        }

        /// <summary>
        /// Adds a new category.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            LegendCreationMethod method = (LegendCreationMethod)comboBoxMethod.SelectedItem;

            if ( method != null && method.SizeType != SizeType.Unknown)
            {
                if ( method.Range <= 0 )
                {
                    UtilityForm.AlertUser(null, PointClassification.Properties.Resources.ErrorCannotAdjustRanges);
                    return;
                }

                // This changes the preset object held in the method list, so the new class count
                // stays with that preset for later selections.
                method.Range++;
                CreateAuto(_dataTable, _field, _subQuery, method);
            }
            else
            {
                double lastRange = 0.0;

                // Switching to Custom raises SelectedIndexChanged. For a numeric field, Unknown
                // matches no case in CreateAuto, so the existing rows stay for manual editing.
                SetCustom();

                if (_rangeTable.Rows.Count > 0)
                {
                    // A new custom class starts at the last class's upper bound and is one unit
                    // wide. With an empty table it covers 0 to 1.
                    lastRange = Convert.ToDouble(_rangeTable.Rows[_rangeTable.Rows.Count - 1][_columnUBound]);
                }

                try
                {
                    AddRow(PointClassification.Properties.Resources.LabelNewItem, lastRange, lastRange + 1, 0.0, 0);
                }
                catch (Exception ex)
                {
                    UtilityForm.AlertUser(null, ex.Message);
                }
            }
        }

        /// <summary>
        /// Removes a category.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if ( dataGridView.SelectedRows.Count > 0 )
            {
                LegendCreationMethod method = (LegendCreationMethod)comboBoxMethod.SelectedItem;

                if (method != null && method.SizeType != SizeType.Unknown)
                {
                    if (method.Range <= 0)
                    {
                        UtilityForm.AlertUser(null, PointClassification.Properties.Resources.ErrorCannotAdjustRanges);
                        return;
                    }

                    // The class count never drops below 1. At 1, Remove still rebuilds the classes
                    // without changing the count.
                    if (method.Range > 1)
                        method.Range--;

                    CreateAuto(_dataTable, _field, _subQuery, method);
                }
                else
                {
                    SetCustom();
                    // The grid's row index is used as the range table index. The grid is bound
                    // directly to _rangeTable.
                    int rowIndex = dataGridView.SelectedRows[0].Index;
                    // A programmatic delete raises neither UserDeletingRow nor UserDeletedRow, so
                    // both handlers run here.
                    bool hasField = _dataTable != null && !string.IsNullOrEmpty(_field);
                    if (hasField && _breakIndexs != null && rowIndex < _breakIndexs.Length)
                        dataGridView_UserDeletingRow(this, new DataGridViewRowCancelEventArgs(dataGridView.Rows[rowIndex]));
                    _rangeTable.Rows[rowIndex].Delete();
                    if (hasField)
                        dataGridView_UserDeletedRow(this, null);
                }
            }
        }

        /// <summary>
        /// Removes all categories.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void buttonRemoveAll_Click(object sender, EventArgs e)
        {
            _rangeTable.Rows.Clear();
            SetCustom();
        }

        /// <summary>
        /// Changes the method used to create the class breaks.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            CreateAuto(_dataTable, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
        }

        /// <summary>
        /// Called when the column index changes. This recreates the class breaks for the new field.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void comboBoxColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            _field = comboBoxColumns.SelectedItem.ToString();

            if (FieldChanged != null)
            {
                FieldChanged(this, new EventArgs());
            }
            CreateAuto(_dataTable, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
        }

        #endregion

        #region AutoCreation

        /// <summary>
        /// Sets custom mode.
        /// </summary>
        private void SetCustom()
        {
            comboBoxMethod.SelectedIndex = 0;
        }

        /// <summary>
        /// Creates the chart based off a particular style.
        /// </summary>
        /// <param name="table">Table to use.</param>
        /// <param name="field">Field to symbolize.</param>
        /// <param name="subQuery">Subquery to filter the data.</param>
        /// <param name="preset">Preset to follow.</param>
        private void CreateAuto(DataTable table, string field, string subQuery, LegendCreationMethod preset)
        {
            SizeType useType = SizeType.Unknown;

            // While the panel is disabled nothing is regenerated. The EnabledChanged handler
            // clears the rows on disable and calls UpdateDisplay again on enable.
            if (table == null || field == null || field.Length < 1 || preset == null || !Enabled )
                return;

            // The Group case hides the bound columns, so every run first makes all columns visible
            // again.
            for ( int i = 0; i < dataGridView.Columns.Count; i++ )
            {
                dataGridView.Columns[i].Visible = true;
            }

            // A text column can only be grouped by value, so it always uses Group whatever preset
            // is chosen.
            if (table.Columns[field].DataType == typeof(string))
            {
                useType = SizeType.Group;
            }
            else
            {
                useType = preset.SizeType;
            }

            switch (useType)
            {
                #region case SizeType.Linear:

                case SizeType.Linear:
                    _rangeTable.Rows.Clear();
                    // Negative preset ranges mark class counts the user may not adjust, so the
                    // absolute value is the actual class count. For example, -4 gives 4 percentile
                    // classes.
                    _breakIndexs = AdvCalcEngine.GroupLinear(table, field, _filter, subQuery, Math.Abs(preset.Range),
                        AdvCalcEngine.LinearSizeType.Value, out _rows, new AdvCalcEngine.AddRowDelegate(this.AddRow));
                    SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
                    break;

                #endregion

                #region case SizeType.Group:

                case SizeType.Group:
                    _rangeTable.Rows.Clear();
                    // Text classes have no numeric bounds, so the bound columns are hidden. They
                    // are restored on the next run.
                    dataGridView.Columns[_columnLBound].Visible = false;
                    dataGridView.Columns[_columnUBound].Visible = false;
                    _breakIndexs = AdvCalcEngine.GroupGroup(table, field, _filter, subQuery,
                        out _rows, new AdvCalcEngine.AddRowDelegate(this.AddRow));
                    SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
                    break;
                #endregion

                #region case SizeType.Log:

                case SizeType.Log:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(table, field, _filter, subQuery, Math.Abs(preset.Range),
                        AdvCalcEngine.LinearSizeType.Log, out _rows, new AdvCalcEngine.AddRowDelegate(this.AddRow));
                    SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
                    break;
                #endregion

                #region case SizeType.Exponential:

                case SizeType.Exponential:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(table, field, _filter, subQuery, Math.Abs(preset.Range),
                        AdvCalcEngine.LinearSizeType.Exp, out _rows, new AdvCalcEngine.AddRowDelegate(this.AddRow));
                    SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
                    break;
                #endregion

                #region case SizeType.Mean:

                case SizeType.Mean:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupMean(table, field, _filter, subQuery,
                        out _rows, new AdvCalcEngine.AddRowDelegate(this.AddRow));
                    SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
                    break;
                #endregion

                #region case SizeType.Percentile:

                case SizeType.Percentile:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupPercentile(table, field, _filter, subQuery, Math.Abs(preset.Range),
                        out _rows, new AdvCalcEngine.AddRowDelegate(this.AddRow));
                    SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
                    break;
                #endregion

                #region case SizeType.StandardDeviation:

                case SizeType.StandardDeviation:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupStdDev(table, field, _filter, subQuery,
                        out _rows, new AdvCalcEngine.AddRowDelegate(this.AddRow));
                    SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
                    break;
                #endregion

                #region case SizeType.UpperTail:

                case SizeType.UpperTail:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupUpperTail(table, field, _filter, subQuery, Math.Abs(preset.Range),
                        out _rows, new AdvCalcEngine.AddRowDelegate(this.AddRow));
                    SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
                    break;
                #endregion

                #region case SizeType.Rank:

                case SizeType.Rank:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupRank(table, field, _filter, subQuery, Math.Abs(preset.Range),
                        out _rows, new AdvCalcEngine.AddRowDelegate(this.AddRow));
                    SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
                    break;
                #endregion
            }

            // Merge the incoming user defined table if we have one
            if (preset.DataTable != null)
            {
                // A loaded legend replaces the rows just generated. The Color and Symbol columns
                // the merge may bring in are removed so the range table keeps only the six sizing
                // columns it was built with.
                _rangeTable.Rows.Clear();
                _rangeTable.Merge ( preset.DataTable, false ); // Remove Extended Style Methods

                // Clean up the table
                if (_rangeTable.Columns.IndexOf(PointClassification.Properties.Resources.ColumnColor) >= 0)
                {
                    _rangeTable.Columns.Remove(PointClassification.Properties.Resources.ColumnColor);
                }

                if (_rangeTable.Columns.IndexOf(PointClassification.Properties.Resources.ColumnSymbol) >= 0)
                {
                    _rangeTable.Columns.Remove(PointClassification.Properties.Resources.ColumnSymbol);
                }
            }

            _formatType = useType;

            // if we are using a custom / supplied table, create a custom break list
            if (preset.DataTable != null && 
                useType != SizeType.Exponential && useType != SizeType.Group && 
                useType != SizeType.Log && useType != SizeType.Rank)
            {
                _breakIndexs = CreateCustomFromGrid(_dataTable, _field, subQuery, 
                    _formatType, out _rows);
            }
        }

        /// <summary>
        /// Custom field delegate.
        /// </summary>
        /// <param name="description">Description to show.</param>
        /// <param name="lowerBound">Lower Bound to use.</param>
        /// <param name="upperBound">Upper Bound to use.</param>
        /// <param name="percent">Percent to how to the user (0.0 - 1.0). Not Expressed as 1-100.</param>
        /// <param name="count">Number of items in this category.</param>
        private void AddRow(string description, double lowerBound, double upperBound, double percent, int count)
        {
            try
            {
                DataRow row = _rangeTable.NewRow();

                row[_columnDesc] = description;
                row[_columnLBound] = Math.Round(lowerBound,3);
                row[_columnUBound] = Math.Round(upperBound,3);
                // percent arrives as a fraction and is stored as a percentage with one decimal, so
                // 0.12345 becomes 12.3. Bounds keep three decimals, so 1.23456 becomes 1.235.
                row[_columnPercent] = Math.Round(percent*100.0, 1);
                row[_columnCount] = count;
                // This placeholder size is overwritten by SetAutoSizes whenever a preset generates
                // the rows.
                row[_columnSize] = 2; // default to 2mm
                _rangeTable.Rows.Add(row);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the autosize values in the grid based on the values passed in from the
        /// menu options...
        /// </summary>
        /// <param name="min">Minimum value in millimeters.</param>
        /// <param name="max">Maximum value in millimeters.</param>
        /// <param name="step">Step to increments by.</param>
        private void SetAutoSizes(int min, int max, int step)
        {
            // Sizes step up row by row and are capped at max. For example, min 2, max 10 and step
            // 3 give 2, 5, 8, 10, 10. If min is above max, the first row gets min and every later
            // row gets max.
            int start = min;

            foreach (DataRow row in _rangeTable.Rows)
            {
                row[_columnSize] = start;
                start += step;

                if (start > max)
                    start = max;
            }
        }

        private void numericUpDownMin_ValueChanged(object sender, EventArgs e)
        {
            SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
        }

        private void numericUpDownMax_ValueChanged(object sender, EventArgs e)
        {
            SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
        }

        private void numericUpDownStep_ValueChanged(object sender, EventArgs e)
        {
            SetAutoSizes((int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
        }

        #endregion

        #region Render

        /// <summary>
        /// Applies the class sizes to the specified table with the specified field name.
        /// </summary>
        /// <param name="mapInfo">The MapInfo connection object to use.</param>
        /// <param name="outputTable">The output table on which to try and render.</param>
        /// <param name="classField">The classification field to use.</param>
        /// <param name="nullSymbol">The symbol to use for nulls.</param>
        /// <param name="createNew">True to write the sizes into symbolInfos. False to write them to the output table.</param>
        /// <param name="symbolInfos">The table to render to (assuming createNew is true).</param>
        /// <param name="progressCallback">The progress callback to use.</param>
        public void ApplySize(MIConnection mapInfo, string outputTable, string classField, string nullSymbol, bool createNew, SymbolInfo[] symbolInfos,
            IProgressCallback progressCallback)
        {
            // With groups selected, each OR term of the subquery is classified and sized on its
            // own. The range table is left showing the classes of the last term only.
            if (_group.Length > 0)
            {
                LegendCreationMethod method = (LegendCreationMethod)comboBoxMethod.SelectedItem;
                // break our subquery into the appropriate value list
                string temp = _subQuery.Replace(" OR ", "|");
                string[] filters = temp.Split('|');

                foreach (string filter in filters)
                {
                    // Create the standard list
                    CreateAuto(_dataTable, _field, filter, method);

                    // Render the elements
                    ApplySize(mapInfo, outputTable, classField, _rows,
                        _breakIndexs, nullSymbol, createNew, symbolInfos, progressCallback);
                }
            }
            else
                ApplySize(mapInfo, outputTable, classField, _rows,
                    _breakIndexs, nullSymbol, createNew, symbolInfos, progressCallback);
        }

        /// <summary>
        /// Applies the class sizes to the specified table with the specified field name.
        /// </summary>
        /// <param name="mapInfo">The MapInfo connection object to use.</param>
        /// <param name="outputTable">The output table on which to try and render.</param>
        /// <param name="classField">The classification field to use.</param>
        /// <param name="rows">Row indexes to use for record keeping.</param>
        /// <param name="breakIndexs">Array of break indexes, one per row of the range table.</param>
        /// <param name="nullSymbol">The symbol to use for nulls.</param>
        /// <param name="createNew">True to write the sizes into symbolInfos. False to write them to the output table.</param>
        /// <param name="symbolInfos">The table to render to (assuming createNew is true).</param>
        /// <param name="progressCallback">The progress callback to use.</param>
        /// <returns>True if it worked, false if it didn't.</returns>
        private bool ApplySize(MIConnection mapInfo, string outputTable, string classField,
            DataRow[] rows, LUBPair[] breakIndexs, string nullSymbol, bool createNew, SymbolInfo[] symbolInfos,
            IProgressCallback progressCallback)
        {
            // validate input...
            bool retVal = false;
            // The same object variable name is used in ApplyNullSize, so both work through one
            // variable.
            const string objVar = "_objectToColor";
            string s = "";
            int curSymbolSize, curIndex;
            bool isObjField;
            bool hasNullSymbol = false;
            int nullSymbolSize = -1;
            string objSym;

            // Try to use the null symbol if we can
            if (!string.IsNullOrEmpty(nullSymbol))
            {
                hasNullSymbol = true;
                // The null symbol size is read before the input checks, so a null symbol is
                // queried even when nothing is applied.
                nullSymbolSize = mapInfo.GetSymbolSize(nullSymbol);
            }

            // Returns false when no classification has been computed or no data table is set.
            if (rows == null || breakIndexs == null || _dataTable == null)
                return retVal;

            // figure out if we are editing by object
            if (string.Compare(classField, "obj", true) == 0)
                isObjField = true;
            else
                isObjField = false;

            mapInfo.CreateObjectVariable(objVar);

            if (progressCallback != null)
                progressCallback.Begin(0, breakIndexs.Length);

            // apply the classification
            int idx;
            for (int j = 0; j < breakIndexs.Length; j++)
            {
                // Breaks beyond the number of grid rows have no size to apply. They are skipped,
                // but progress still advances for them.
                if (_rangeTable.Rows.Count > j)
                {
                    curSymbolSize = (int)_rangeTable.Rows[j][_columnSize];

                    for (int i = breakIndexs[j].LBound; i <= breakIndexs[j].UBound; i++)
                    {
                        if (i >= rows.Length || i >= _dataTable.Rows.Count)
                        {
                            break;
                        }

                        // The row's position in the whole data table serves both as the
                        // symbolInfos index and as the output table record. symbolInfos must
                        // therefore be at least as long as the data table.
                        curIndex = _dataTable.Rows.IndexOf(rows[i]);

                        if (createNew)
                        {
                            idx = curIndex;
                            if (symbolInfos[idx] == null)
                                symbolInfos[idx] = new SymbolInfo();

                            object v = rows[i][_field];
                            // Only cells holding a boxed double NaN get the null size. Cells of
                            // any other type always get the class size.
                            if (hasNullSymbol && v.GetType() == typeof(double) && double.IsNaN((double)v))
                            {
                                symbolInfos[idx].Size = nullSymbolSize;
                            }
                            else
                            {
                                symbolInfos[idx].Size = curSymbolSize;
                            }
                        }
                        else
                        {
                            if (mapInfo.SetTableCurrentRec(outputTable, curIndex))
                            {
                                if (isObjField)
                                {
                                    mapInfo.LoadObject(objVar, outputTable, false, false);
                                    s = mapInfo.GetObjectSymbol(objVar);
                                    s = mapInfo.SetSymbolSize(s, curSymbolSize);
                                    mapInfo.SetObjectSymbol(objVar, s);

                                    // The edited symbol is written back through the object column,
                                    // whatever name classField has in any letter case.
                                    mapInfo.SetTableFieldValue(outputTable, "Obj", objVar, curIndex);
                                }
                                else
                                {
                                    objSym = mapInfo.GetTableFieldValue(outputTable, classField);
                                    // The symbol text is edited with double quotes and then turned
                                    // back to single quotes, so it can sit inside the
                                    // double-quoted value written below.
                                    objSym = objSym.Replace("'", "\"");
                                    objSym = mapInfo.SetSymbolSize(objSym, curSymbolSize);
                                    objSym = objSym.Replace("\"","'");
                                    mapInfo.SetTableFieldValue(outputTable, classField,
                                        string.Format("\"{0}\"",objSym), curIndex);
                                }
                            }
                        }
                    }
                }

                if (progressCallback != null)
                {
                    progressCallback.StepTo(j);
                    // Pumping messages here lets the progress display repaint during long runs. It
                    // also lets user input be handled mid-loop.
                    System.Windows.Forms.Application.DoEvents();
                }
            }

            retVal = true;

            return retVal;
        }

        /// <summary>
        /// Applies the null symbol size.
        /// </summary>
        /// <param name="mapInfo">The MapInfo connection object.</param>
        /// <param name="outputTable">The output table to render to.</param>
        /// <param name="classField">The classification field.</param>
        /// <param name="nullSymbol">The symbol to use for nulls.</param>
        /// <param name="progressCallback">The progress callback to use.</param>
        public void ApplyNullSize(MIConnection mapInfo, string outputTable, string classField,
            string nullSymbol, IProgressCallback progressCallback)
        {
            string s;
            const string objVar = "_objectToColor";
            int nullSymbolSize = mapInfo.GetSymbolSize(nullSymbol);
            int curIndex;

            mapInfo.CreateObjectVariable(objVar);

            foreach (DataRow row in _dataTable.Rows)
            {
                // Empty cells and cells holding a boxed double NaN in the sized field get the null size.
                object v = row [ _field ];
                if ( v == null || v == DBNull.Value || ( v is double && double.IsNaN ( (double)v ) ) )
                {
                    curIndex = _dataTable.Rows.IndexOf(row);

                    if (mapInfo.SetTableCurrentRec(outputTable, curIndex))
                    {
                        mapInfo.LoadObject(objVar, outputTable, false, false);
                        s = mapInfo.GetObjectSymbol(objVar);
                        s = mapInfo.SetSymbolSize(s, nullSymbolSize);
                        mapInfo.SetObjectSymbol(objVar, s);

                        mapInfo.SetTableFieldValue(outputTable, "Obj", objVar, curIndex);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Called when the cell finishes being edited.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Cell event args.</param>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Indexes 1 and 2 are the lower and upper bound columns, in the order SetupDataGrid
            // adds them. Reordering those columns changes which edits rebuild the breaks.
            switch (e.ColumnIndex)
            {
                case 1:
                case 2:
                    _breakIndexs = CreateCustomFromGrid(_dataTable, _field, _subQuery, _formatType, out _rows);
                    break;
                default:
                    break;
            }
        }
        
        /// <summary>
        /// Creates a custom break index table and row table from the passed in table.
        /// Typically this is called _after_ our data grid has been filled.
        /// </summary>
        /// <param name="table">Table to work from.</param>
        /// <param name="field">Field to create bounds from.</param>
        /// <param name="subQuery">Sub query to filter data on. Use "" to avoid filtering.</param>
        /// <param name="type">SizeType of the data.</param>
        /// <param name="rows">Row array of row handles for the data (with the matching break indexes).</param>
        /// <returns>LUBPair array for the type.</returns>
        private LUBPair[] CreateCustomFromGrid(DataTable table, string field, string subQuery,
            SizeType type, out DataRow[] rows)
        {
            // Starting at MaxValue means the first lower bound always replaces it. min ends as the
            // smallest lower bound and is used to skip values below every class.
            double min = double.MaxValue; // used to trim NaNs
            double max = double.MinValue; // used to make sure we don't take all the end values found (see the trimming below)
            double lowerBound, upperBound;
            // Both arrays follow the grid's row count, so an empty grid yields an empty break
            // list.
            double[] upperBounds = new double[_rangeTable.Rows.Count];
            int i = 0;
            int count;
            double percent;
            LUBPair[] retVal = new LUBPair[_rangeTable.Rows.Count];
            double[] values;

            // Warn the user, since, custom display is misleading, and may not represent the information as they want it (it will show bad max/min
            // and is not technically custom display but inferred from the input (which for us might be fine but for the user might not be ok.)
            if (_group.Length > 0 && _showGroupWarning)
            {
                UtilityForm.AlertUser(null, PointClassification.Properties.Resources.WarningNoCustumStyleOnGroups);
                _showGroupWarning = false;
            }

            // get the lower bounds, first...
            foreach (DataRow row in _rangeTable.Rows)
            {
                upperBounds[i] = Convert.ToDouble(row[_columnUBound]);
                lowerBound = Convert.ToDouble(row[_columnLBound]);

                // see if we match a high / low value from the table at this time
                if ( lowerBound < min )
                    min = lowerBound;

                if ( upperBounds[i] > max )
                    max = upperBounds[i];

                i++;
            }

            // we know the upper bounds, we have to search them out...
            // For these bounds, we use a slightly different search method from the linear
            // AutoCalc breaks...
            if (type == SizeType.Percentile)
            {
                retVal = AdvCalcEngine.GetPercentileBreaks(table, field, _filter, subQuery, 
                    upperBounds, out rows, null);

                for (i = 0; i < retVal.Length; i++)
                {
                    // The percentile branch takes its counts from the break span and its shares
                    // against the full row array. Unlike AddRow, these values are stored
                    // unrounded.
                    count = retVal[i].UBound - retVal[i].LBound;
                    percent = (double)count / (double)rows.Length;
                    _rangeTable.Rows[i][_columnPercent] = percent * 100.0;
                    _rangeTable.Rows[i][_columnCount] = count;
                }
            }
            else // we use a normal search method -- for custom types
            {
                // When a filter is set, the value lookup is limited to DataViewRowState.Added
                // rows.
                if (_filter.Length > 0)
                {
                    values = Galrono.DatabaseView.GetFieldValueArray(table, field, subQuery, field, 
                        double.NaN, out rows, DataViewRowState.Added);
                }
                else
                {
                    values = Galrono.DatabaseView.GetFieldValueArray(table, field, subQuery, field,
                        double.NaN, out rows);
                }

                // initialize values
                i = 0;

                // get rid of NaNs and search through for the range of values (we do this to get rid of bad values)
                for (; i < values.Length && (values[i] < min || double.IsNaN(values[i])); i++) ;
                
                // now pass thru the final values and get the UBound out...
                for (int j = 0; j < retVal.Length; j++)
                {
                    count = 0;
                    // Each class starts where the previous one stopped, so classes never overlap
                    // in the index walk. A class whose upper bound is not above the next value
                    // gets LBound equal to UBound and a count of zero.
                    retVal[j] = new LUBPair(i,i);
                    upperBound = upperBounds[j];

                    // search for our UBound
                    for (; i < values.Length && values[i] < upperBound; i++)
                    {
                        count++;
                    }

                    // if we are the last element and we have some unused values, add those to this bound
                    if (j == retVal.Length - 1 && i < values.Length)
                    {
                        i++;
                    }

                    // UBound holds the index one past the last value counted. ApplySize walks
                    // LBound to UBound inclusive and stops at the end of rows.
                    retVal[j].UBound = i;
                    // The share is taken against every value returned, including the NaNs and low
                    // values skipped above, so the shares can total less than 100.
                    percent = (double)count / (double)values.Length;
                    _rangeTable.Rows[j][_columnPercent] = percent * 100.0;
                    _rangeTable.Rows[j][_columnCount] = count;
                }
            }

            return retVal;
        }

        #region Manually Updating on Value Change
        /// <summary>
        /// Called when a user deletes a row from the table. Causes us to remake the break table.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Row event.</param>
        private void dataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // For numeric columns the break list is rebuilt from the bounds left in the grid after
            // the row is gone. Text columns were already handled in UserDeletingRow.
            if (_dataTable.Columns[_field].DataType != typeof(string))
            {
                _breakIndexs = CreateCustomFromGrid(_dataTable, _field, _subQuery,
                    _formatType, out _rows);
            }
        }

        /// <summary>
        /// Called when the row is being deleted.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (_dataTable.Columns[_field].DataType == typeof(string))
            {
                List<LUBPair> pairs = new List<LUBPair>();

                pairs.AddRange(_breakIndexs);

                // For a text column the classes have no numeric bounds to rebuild from, so the
                // deleted row's break is dropped directly from the break list. This handler runs
                // before the grid removes the row, so e.Row.Index still lines up with
                // _breakIndexs.
                pairs.RemoveAt(e.Row.Index);

                _breakIndexs = pairs.ToArray();
            }
        }

        /// <summary>
        /// Sets the width of this item.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void comboBoxMethod_DropDown(object sender, EventArgs e)
        {
            InterfaceHelpers.SetComboBoxWidthToLongestItem(comboBoxMethod);
        }

        /// <summary>
        /// Called when this thing is enabled / disabled.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void AdvancedSizing_EnabledChanged(object sender, EventArgs e)
        {
            if (Enabled)
                UpdateDisplay();
            else
            {
                // Disabling the panel drops the classes. They are rebuilt when the panel is
                // enabled again.
                _rangeTable.Rows.Clear();
            }
        }

        /// <summary>
        /// Called when there is a data error. Alerts the user.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Arguments.</param>
        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            UtilityForm.AlertUser(this.FindForm(), e.Exception.Message);
        }

        /// <summary>
        /// Called when validating the cells.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // An empty cell is rejected for numeric fields. Text fields accept it.
            if ( e.FormattedValue == null || e.FormattedValue as string == "" )
            {
                if ( _dataTable.Columns[_field].DataType != typeof(string) )
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion

        #region Loading and Saving

        /// <summary>
        /// Loads a custom legend.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void buttonLoadSize_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Title = PointClassification.Properties.Resources.PromptLoadLegend;
            dlg.Filter = PointClassification.Properties.Resources.FileSpecLegendSize;
            dlg.DefaultExt = PointClassification.Properties.Resources.FileSpecLegendSizeExt;
            
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                LegendCreationMethod m = LegendCreationMethod.Load(dlg.FileName);

                if (m != null)
                {
                    // The file name becomes the method's display name in the list.
                    m.Name = Path.GetFileNameWithoutExtension(dlg.FileName);

                    // A loaded legend must carry a size column to be offered. If it does not,
                    // BadLegend is raised with that column's name.
                    if (m.DataTable.Columns.IndexOf(PointClassification.Properties.Resources.ColumnSize) != -1)
                    {
                        AddMethod(m);
                    }
                    else
                    {
                        EventHandler<string> temp = BadLegend;

                        if (temp != null)
                        {
                            temp(this, PointClassification.Properties.Resources.ColumnSize);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current legend to a file.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event args.</param>
        private void buttonSaveSize_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.Title = PointClassification.Properties.Resources.PromptSaveLegend;
            // The suggested file name joins the field and the method type, for example
            // "Population_Linear".
            dlg.FileName = Field + "_" + Method.SizeType.ToString();
            dlg.Filter = PointClassification.Properties.Resources.FileSpecLegendSize;
            dlg.DefaultExt = PointClassification.Properties.Resources.FileSpecLegendSizeExt;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                LegendCreationMethod method = Method;
                DataTable table = RangeTable;

                if (method != null)
                {
                    // The selected method is copied with the current grid attached, so the saved
                    // file carries the classes as the user edited them.
                    LegendCreationMethod saveMethod = new LegendCreationMethod(method);

                    saveMethod.DataTable = table;
                    saveMethod.Save(dlg.FileName);
                }
            }
        }

        #endregion

    }
}
