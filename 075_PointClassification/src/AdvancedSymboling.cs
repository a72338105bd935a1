/*
 * Lets the user pick a field of a source DataTable and a classification method, fills a grid of
 * ranges (description, bounds, count, percent, symbol clause), and writes the chosen symbols back
 * to an output table through an MIConnection. Setting the table or field, or changing the method
 * or column, runs CreateAuto. CreateAuto clears _rangeTable and asks AdvCalcEngine for break pairs
 * and matching rows. The engine builds grid rows through the AddRow callback, and SetAutoSymbols
 * then assigns stepped shape codes. Manual edits switch the method to the custom preset, and
 * CreateCustomFromGrid rebuilds the breaks from the grid bounds. ApplySymbols pairs range-table
 * row i with _breakIndexs[i], so both must come from the same calculation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows;
using Galrono.Windows.Forms;

namespace PointClassification
{
  public class AdvancedSymboling : UserControl
  {
    /// <summary>
    /// Column names come from resources and serve as the DataTable column names, the grid column
    /// names and their DataPropertyName, so the grid binds to _rangeTable by name.
    /// </summary>
    private static string _columnDesc = Properties.Resources.ColumnDescription;
    private static string _columnLBound = Properties.Resources.ColumnLowerBound;
    private static string _columnUBound = Properties.Resources.ColumnUpperBound;
    private static string _columnCount = Properties.Resources.ColumnCount;
    private static string _columnPercent = Properties.Resources.ColumnPercent;
    private static string _columnSymbol = Properties.Resources.ColumnSymbol;

    /// <summary>
    /// Assigned in Load, not the constructor; SetAutoSymbols, the cell painter and the null-symbol
    /// lookup all call it.
    /// </summary>
    private MIConnection _mapInfo;
    /// <summary>
    /// One pair per range-table row; LBound and UBound are positions in _rows, not in _dataTable.
    /// </summary>
    private LUBPair[] _breakIndexs;
    /// <summary>
    /// The source rows returned with the breaks; ApplySymbols maps each one back to its _dataTable
    /// index to find the record to change.
    /// </summary>
    private DataRow[] _rows;
    private DataTable _rangeTable = new DataTable("Method Details");
    private List<LegendCreationMethod> _presets = new List<LegendCreationMethod>();
    /// <summary>
    /// The size type last used by CreateAuto; CreateCustomFromGrid reads it after grid edits to
    /// choose percentile breaks or value walking.
    /// </summary>
    private SizeType _formatType;
    /// <summary>
    /// Cleared after the first group warning, so the alert appears at most once per control
    /// instance.
    /// </summary>
    private bool _showGroupWarning = true;

    /// <summary>
    /// Fired when the field is changed and triggers and update of the data.
    /// </summary>
    public event EventHandler FieldChanged;

    /// <summary>
    /// Fired when the legend format XML has a bad format - no Symbol column.
    /// </summary>
    public event EventHandler<string> BadLegend;

    #region Constructor/Initialization

    public AdvancedSymboling()
    {
      InitializeComponent();

      //order dependent
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolCustom, SizeType.Unknown, -1));
      // Order matters: index 0 must stay the custom preset because SetCustom selects it, and Load
      // selects index 1, so Linear is the starting method.
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolLinear, SizeType.Linear, 10));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolRank, SizeType.Rank, 32));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolGroup, SizeType.Group, 0));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolLog, SizeType.Log, 10));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolExp, SizeType.Exponential, 10));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolMean, SizeType.Mean, 0));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolStdDev, SizeType.StandardDeviation, 0));
      // A negative range gives a fixed band count: CreateAuto uses Math.Abs, so -4 yields 4 bands,
      // but the add and remove buttons refuse to adjust any Range <= 0.
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolPercent4, SizeType.Percentile, -4));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolPercent5, SizeType.Percentile, -5));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolPercent10, SizeType.Percentile, -10));
      // A positive range can be adjusted; pressing add turns this 5 into 6 and recalculates.
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolPercentAdj, SizeType.Percentile, 5));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolUTale6, SizeType.UpperTail, -6));
      _presets.Add(new LegendCreationMethod(Properties.Resources.SymbolUTale8, SizeType.UpperTail, -8));

      // Must follow InitializeComponent, because it adds columns to the grid that the designer
      // code creates.
      SetupDataGrid();
    }

    /// <summary>
    /// Adds six typed columns. Grid code relies on their positions: indices 1 and 2 are the bounds
    /// and 5 is the symbol. Calling it twice on the same table throws on the duplicate names.
    /// </summary>
    public static void SetupDataTableStructure(DataTable table)
    {
      table.Columns.Add(_columnDesc, typeof(string));
      table.Columns.Add(_columnLBound, typeof(double));
      table.Columns.Add(_columnUBound, typeof(double));
      table.Columns.Add(_columnCount, typeof(int));
      table.Columns.Add(_columnPercent, typeof(double));
      table.Columns.Add(_columnSymbol, typeof(string));
    }

    private void SetupDataGrid()
    {
      // The grid columns below are added in the same order as the table columns, so grid column
      // indices match table column indices.
      SetupDataTableStructure(_rangeTable);

      DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
      col1.DataPropertyName = _columnDesc;
      col1.Name = _columnDesc;
      col1.HeaderText = Properties.Resources.LabelDescription;
      col1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.dataGridView.Columns.Add(col1);

      DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn();
      col2.DataPropertyName = _columnLBound;
      col2.Name = _columnLBound;
      col2.HeaderText = Properties.Resources.LabelGreaterThanEqualToo;
      col2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col2.Width = 50;
      this.dataGridView.Columns.Add(col2);

      DataGridViewTextBoxColumn col3 = new DataGridViewTextBoxColumn();
      col3.DataPropertyName = _columnUBound;
      col3.Name = _columnUBound;
      col3.HeaderText = Properties.Resources.LabelLessThan;
      col3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col3.Width = 50;
      this.dataGridView.Columns.Add(col3);

      DataGridViewTextBoxColumn col4 = new DataGridViewTextBoxColumn();
      col4.DataPropertyName = _columnCount;
      col4.Name = _columnCount;
      col4.HeaderText = Properties.Resources.LabelCount;
      // Count and Percent are computed by the engine or CreateCustomFromGrid, so the user cannot
      // edit them.
      col4.ReadOnly = true;
      col4.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col4.Width = 70;
      this.dataGridView.Columns.Add(col4);

      DataGridViewTextBoxColumn col5 = new DataGridViewTextBoxColumn();
      col5.DataPropertyName = _columnPercent;
      col5.Name = _columnPercent;
      col5.HeaderText = Properties.Resources.LabelPercent;
      col5.ReadOnly = true;
      col5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col5.Width = 50;
      this.dataGridView.Columns.Add(col5);

      DataGridViewTextBoxColumn col6 = new DataGridViewTextBoxColumn();
      col6.DataPropertyName = _columnSymbol;
      col6.Name = _columnSymbol;
      col6.HeaderText = Properties.Resources.LabelSymbol;
      // The symbol cell is read-only text; it is changed only through the picker opened in
      // dataGridView_CellClick.
      col6.ReadOnly = true;
      col6.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col6.Width = 50;
      this.dataGridView.Columns.Add(col6);

      // After binding, rows added to _rangeTable appear in the grid, and bound edits write back
      // into the table.
      this.dataGridView.DataSource = _rangeTable;
    }

    /// <summary>
    /// Called to add a new method to the combo box .. this could be from a file, for example.
    /// </summary>
    /// <param name="method"></param>
    public void AddMethod(LegendCreationMethod method)
    {
      // Selecting the new item raises SelectedIndexChanged, so CreateAuto runs at once with the
      // added method.
      int index = this.comboBoxMethod.Items.Add(method);
      comboBoxMethod.SelectedIndex = index;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets and sets the symbol source datatable.
    /// </summary>
    public DataTable DataTable
    {
      get { return _dataTable; }
      // Both setters recalculate through UpdateDisplay; Filter, Group and SubQuery do not, and are
      // only read on the next calculation.
      set { _dataTable = value; UpdateDisplay(); }
    }

    /// <summary>
    /// Gets and sets the field name.
    /// </summary>
    public string Field
    {
      get { return _field; }
      set { _field = value; UpdateDisplay(); }
    }

    /// <summary>
    /// Gets and sets the current range.
    /// </summary>
    public int Range
    {
      get { return _range; }
      set { _range = value; }
    }

    /// <summary>
    /// Gets and sets the filter.
    /// </summary>
    public string Filter
    {
      get { return _filter; }
      set { _filter = value; }
    }

    /// <summary>
    /// Gets or sets the current group query.
    /// </summary>
    public string Group
    {
      // A non-empty group makes ApplySymbols split SubQuery and recalculate per part, and makes
      // custom breaks show a one-time warning.
      get { return _group; }
      set { _group = value; }
    }

    /// <summary>
    /// Gets or sets the current sub query.
    /// </summary>
    public string SubQuery
    {
      get { return _subQuery; }
      set { _subQuery = value; }
    }
    
    /// <summary>
    /// Gets the selected creation method.
    /// </summary>
    public LegendCreationMethod Method
    {
      // Null when nothing is selected.
      get { return (LegendCreationMethod)comboBoxMethod.SelectedItem; }
    }

    /// <summary>
    /// Gets teh internal represenation of the symobl ranges.
    /// </summary>
    public DataTable RangeTable
    {
      get { return _rangeTable; }
    }

    private DataTable _dataTable;
    private string _field;
    private int _range;
    private string _filter = "";
    private string _group = "";
    private string _subQuery = "";

    #endregion

    #region Event Handlers

    /// <summary>
    /// Fills the method list here rather than in the constructor, and skips all of it in the
    /// designer. Setting SelectedIndex to 1 fires comboBoxMethod_SelectedIndexChanged, which does
    /// nothing until a table and field exist.
    /// </summary>
    private void AdvancedSymboling_Load(object sender, EventArgs e)
    {
      if (this.DesignMode) return;

      // Set first, because the font selection below can reach SetAutoSymbols, which calls it.
      _mapInfo = MIConnection.Instance;

      foreach (LegendCreationMethod preset in _presets)
      {
        this.comboBoxMethod.Items.Add(preset);
      }

      comboBoxMethod.SelectedIndex = 1;

      fontComboBox.Populate(true);
      fontComboBox.SelectedItem = Properties.Resources.ItemDefaultFont;

      UpdateDisplay();
    }

    /// <summary>
    /// Rebuilds the column list from the current table. Setting SelectedItem can fire
    /// comboBoxColumns_SelectedIndexChanged, which raises FieldChanged and recalculates before the
    /// explicit CreateAuto below.
    /// </summary>
    private void UpdateDisplay()
    {
      if (this.DesignMode) return;

      if (_dataTable != null)
      {
        // Show available fields
        comboBoxColumns.Items.Clear();

        foreach (DataColumn column in _dataTable.Columns)
        {
          comboBoxColumns.Items.Add(column.ColumnName);
        }

        if (!string.IsNullOrEmpty(_field))
        {
          comboBoxColumns.SelectedItem = _field;

          // If the stored field is not a column of this table, SelectedIndex stays -1 and the
          // ranges are emptied instead of calculated.
          if (comboBoxColumns.SelectedIndex >= 0)
          {
            CreateAuto(_dataTable, _field, this._subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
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
      }
    }

    /// <summary>
    /// With an adjustable auto method, adds a band by raising the shared preset's Range (Linear 10
    /// becomes 11) and recalculating. With the custom preset or no selection, it appends one row
    /// instead.
    /// </summary>
    private void buttonAdd_Click(object sender, EventArgs e)
    {
      LegendCreationMethod selected = (LegendCreationMethod)comboBoxMethod.SelectedItem;

      //are we custom?
      if ((selected != null) && (selected.SizeType != SizeType.Unknown))
      {
        // Fixed-count presets such as the percentile and upper-tail ones carry negative ranges,
        // and Group, Mean and StdDev carry 0; all of these are refused here.
        if (selected.Range <= 0)
        {
          UtilityForm.AlertUser(null, Properties.Resources.ErrorCannotAdjustRanges);
          return;
        }
        selected.Range += 1;
        CreateAuto(_dataTable, _field, _subQuery, selected);
        return;
      }
      else
      {
        double upperBound = 0;

        // Selecting the custom preset reruns CreateAuto with SizeType.Unknown. That matches no
        // case, so rows are kept for numeric fields; string fields are still regrouped.
        SetCustom();

        if (_rangeTable.Rows.Count > 0)
        {
          // The new row starts where the last one ends: a last upper bound of 50 gives a row of
          // [50, 51), and an empty table gives [0, 1).
          upperBound = Convert.ToDouble(_rangeTable.Rows[_rangeTable.Rows.Count - 1][_columnUBound]);
        }

        try
        {
          AddRow(Properties.Resources.LabelNewItem, upperBound, upperBound + 1, 0, 0);
        }
        catch (Exception ex)
        {
          UtilityForm.AlertUser(null, ex.Message);
        }
      }
    }

    /// <summary>
    /// Mirrors buttonAdd_Click. Auto methods lose one band, never going below 1, and recalculate;
    /// custom rows are deleted from the grid selection.
    /// </summary>
    private void buttonRemove_Click(object sender, EventArgs e)
    {
      if (dataGridView.SelectedRows.Count > 0)
      {
        LegendCreationMethod selected = (LegendCreationMethod)comboBoxMethod.SelectedItem;

        //are we custom?
        if ((selected != null) && (selected.SizeType != SizeType.Unknown))
        {
          if (selected.Range <= 0)
          {
            UtilityForm.AlertUser(null, Properties.Resources.ErrorCannotAdjustRanges);
            return;
          }
          // A Range of 1 stays at 1, so the recalculation repeats the same single band.
          if (selected.Range > 1) selected.Range -= 1;
          CreateAuto(_dataTable, _field, _subQuery, selected);
          return;
        }
        else
        {
          SetCustom();
          //deleting row raises no cell edit event or UserDeletingRow/UserDeletedRow, so both run here.
          int rowIndex = dataGridView.SelectedRows[0].Index;
          bool hasField = (_dataTable != null) && !string.IsNullOrEmpty(_field);
          // The deleting handler must run before Delete, while the grid row still exists, so
          // string fields can drop the matching pair. The length check keeps RemoveAt in range.
          if (hasField && (_breakIndexs != null) && (rowIndex < _breakIndexs.Length))
            dataGridView_UserDeletingRow(this, new DataGridViewRowCancelEventArgs(dataGridView.Rows[rowIndex]));
          _rangeTable.Rows[rowIndex].Delete();
          // Runs after the delete so numeric fields rebuild breaks from the remaining bounds; both
          // handlers need _dataTable and _field, hence hasField.
          if (hasField)
            dataGridView_UserDeletedRow(this, null);
        }
      }
    }

    /// <summary>
    /// Empties the grid and switches to the custom preset; for numeric fields the resulting
    /// CreateAuto leaves the table empty.
    /// </summary>
    private void buttonRemoveAll_Click(object sender, EventArgs e)
    {
      _rangeTable.Rows.Clear();
      SetCustom();
    }

    private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e)
    {
      CreateAuto(_dataTable, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
    }

    private void comboBoxColumns_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Stores the chosen column before raising FieldChanged, so listeners reading Field see the
      // new name.
      this._field = this.comboBoxColumns.SelectedItem.ToString();

      if (FieldChanged != null)
      {
        FieldChanged(this, new EventArgs());
      }

      CreateAuto(_dataTable, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
    }

    #endregion

    private void SetCustom()
    {
      comboBoxMethod.SelectedIndex = 0;
    }

    /// <summary>
    /// Clears and rebuilds the ranges for one preset, unless the table, field or preset is missing
    /// or the control is disabled. Each case passes AddRow so the engine appends rows, takes the
    /// breaks and rows back through out parameters, then overwrites the symbols with stepped
    /// shapes. SizeType.Unknown matches no case and leaves rows and breaks untouched.
    /// </summary>
    private void CreateAuto(DataTable table, string field, string subQuery, LegendCreationMethod preset)
    {
      SizeType effectiveSizeType = SizeType.Unknown;

      if ((table == null) || (field == null) || (field.Length < 1) ||
        (preset == null) || (this.Enabled == false)) return;

      // Group hides the bound columns, so every other method must show them again first.
      for (int i = 0; i < dataGridView.Columns.Count; i++)
      {
        dataGridView.Columns[i].Visible = true;
      }

      // String fields are always grouped by value, whatever the preset says.
      if (table.Columns[field].DataType == typeof(string))
      {
        effectiveSizeType = SizeType.Group;
      }
      else
      {
        effectiveSizeType = preset.SizeType;
      }

      switch (effectiveSizeType)
      {
        case SizeType.Linear:
          {
            _rangeTable.Rows.Clear();
            _breakIndexs = AdvCalcEngine.GroupLinear(table, field, this._filter, subQuery,
              Math.Abs(preset.Range), AdvCalcEngine.LinearSizeType.Value,
        out _rows, new AdvCalcEngine.AddRowDelegate(AddRow));
            SetAutoSymbols((string)this.fontComboBox.SelectedItem,
              (int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
            break;
          }
        case SizeType.Group:
          {
            _rangeTable.Rows.Clear();
            dataGridView.Columns[_columnLBound].Visible = false;
            dataGridView.Columns[_columnUBound].Visible = false;
            _breakIndexs = AdvCalcEngine.GroupGroup(table, field, this._filter, subQuery,
              out _rows, new AdvCalcEngine.AddRowDelegate(AddRow));
            SetAutoSymbols((string)this.fontComboBox.SelectedItem,
              (int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
            break;
          }
        case SizeType.Log:
          {
            _rangeTable.Rows.Clear();
            _breakIndexs = AdvCalcEngine.GroupLinear(table, field, this._filter, subQuery,
              Math.Abs(preset.Range), AdvCalcEngine.LinearSizeType.Log,
              out _rows, new AdvCalcEngine.AddRowDelegate(AddRow));
            SetAutoSymbols((string)this.fontComboBox.SelectedItem,
              (int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
            break;
          }
        case SizeType.Exponential:
          {
            _rangeTable.Rows.Clear();
            _breakIndexs = AdvCalcEngine.GroupLinear(table, field, this._filter, subQuery,
              Math.Abs(preset.Range), AdvCalcEngine.LinearSizeType.Exp,
              out _rows, new AdvCalcEngine.AddRowDelegate(AddRow));
            SetAutoSymbols((string)this.fontComboBox.SelectedItem,
              (int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
            break;
          }
        case SizeType.Mean:
          {
            _rangeTable.Rows.Clear();
            _breakIndexs = AdvCalcEngine.GroupMean(table, field, this._filter, subQuery,
              out _rows, new AdvCalcEngine.AddRowDelegate(AddRow));
            SetAutoSymbols((string)this.fontComboBox.SelectedItem,
              (int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
            break;
          }
        case SizeType.Percentile:
          {
            _rangeTable.Rows.Clear();
            _breakIndexs = AdvCalcEngine.GroupPercentile(table, field, this._filter, subQuery,
              Math.Abs(preset.Range), out _rows, new AdvCalcEngine.AddRowDelegate(AddRow));
            SetAutoSymbols((string)this.fontComboBox.SelectedItem,
              (int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
            break;
          }
        case SizeType.StandardDeviation:
          {
            _rangeTable.Rows.Clear();
            _breakIndexs = AdvCalcEngine.GroupStdDev(table, field, this._filter, subQuery,
              out _rows, new AdvCalcEngine.AddRowDelegate(AddRow));
            SetAutoSymbols((string)this.fontComboBox.SelectedItem,
              (int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
            break;
          }
        case SizeType.UpperTail:
          {
            _rangeTable.Rows.Clear();
            _breakIndexs = AdvCalcEngine.GroupUpperTail(table, field, this._filter, subQuery,
              Math.Abs(preset.Range), out _rows, new AdvCalcEngine.AddRowDelegate(AddRow));
            SetAutoSymbols((string)this.fontComboBox.SelectedItem,
              (int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
            break;
          }
        case SizeType.Rank:
          {
            _rangeTable.Rows.Clear();
            _breakIndexs = AdvCalcEngine.GroupRank(table, field, this._filter, subQuery,
              Math.Abs(preset.Range), out _rows, new AdvCalcEngine.AddRowDelegate(AddRow));
            SetAutoSymbols((string)this.fontComboBox.SelectedItem,
              (int)numericUpDownMin.Value, (int)numericUpDownMax.Value, (int)numericUpDownStep.Value);
            break;
          }
      }

      // A preset loaded from file replaces the computed rows with its saved ones. Merge adds any
      // columns the saved table carries, so the Color and Size columns are removed again to keep
      // the six-column layout.
      if (preset.DataTable != null)
      {
        _rangeTable.Rows.Clear();
        _rangeTable.Merge(preset.DataTable, false);

        if (_rangeTable.Columns.IndexOf(Properties.Resources.ColumnColor) >= 0)
        {
          _rangeTable.Columns.Remove(Properties.Resources.ColumnColor);
        }

        if (_rangeTable.Columns.IndexOf(Properties.Resources.ColumnSize) >= 0)
        {
          _rangeTable.Columns.Remove(Properties.Resources.ColumnSize);
        }
      }

      _formatType = effectiveSizeType;

      // For saved tables, breaks are rebuilt from the saved bounds. The exception is Exponential,
      // Group, Log and Rank, which keep the breaks from the calculation above.
      if ((preset.DataTable != null) &&
        (effectiveSizeType != SizeType.Exponential) &&
        (effectiveSizeType != SizeType.Group) &&
        (effectiveSizeType != SizeType.Log) &&
        (effectiveSizeType != SizeType.Rank))
      {
        _breakIndexs = this.CreateCustomFromGrid(_dataTable, _field, subQuery, _formatType, out _rows);
      }
    }

    /// <summary>
    /// Engine callback for one band. It rounds bounds to 3 decimals and turns the fraction into a
    /// percentage with 1 decimal: 0.12345 becomes 12.3. The symbol clause here is provisional,
    /// since SetAutoSymbols overwrites it. Any exception is swallowed, so a row that fails to build
    /// is simply left out.
    /// </summary>
    private void AddRow(string description, double lowerBound, double upperBound, double percent, int count)
    {
      try
      {
        DataRow row = _rangeTable.NewRow();

        string symbolString = string.Format("Symbol({0}, 0, 10, \"{1}\", 0, 0)",
          (int)numericUpDownMin.Value, (string)fontComboBox.SelectedItem);

        row[_columnDesc] = description;
        row[_columnLBound] = Math.Round(lowerBound, 3);
        row[_columnUBound] = Math.Round(upperBound, 3);
        row[_columnPercent] = Math.Round(percent * 100, 1);
        row[_columnCount] = count;
        row[_columnSymbol] = symbolString;

        _rangeTable.Rows.Add(row);
      }
      catch
      {
        //ignore.
      }
    }

    /// <summary>
    /// Gives row n the shape code min + n*step, capped at max, in the chosen font. With min 90,
    /// step 5 and max 100 the codes are 90, 95, 100, 100. If min exceeds max, the first row keeps
    /// min and the rest get max. A null font falls back to the default font resource.
    /// </summary>
    private void SetAutoSymbols(string fontName, int min, int max, int step)
    {
      string symbolClause;

      int size = min;

      if (fontName == null)
      {
        fontName = Properties.Resources.ItemDefaultFont;
      }

      symbolClause = string.Format("Symbol(32, 0, 10, \"{0}\", 0, 0)", fontName);

      foreach (DataRow row in _rangeTable.Rows)
      {
        row[_columnSymbol] = _mapInfo.SetSymbolShape(symbolClause, size);
        size += step;
        if (size > max) size = max;
      }
    }

    /// <summary>
    /// Each spinner or font change reapplies stepped symbols to every row, replacing any symbol
    /// picked by hand in the grid.
    /// </summary>
    private void numericUpDownMin_ValueChanged(object sender, EventArgs e)
    {
      SetAutoSymbols((string)this.fontComboBox.SelectedItem, 
        (int)this.numericUpDownMin.Value, (int)this.numericUpDownMax.Value, (int)this.numericUpDownStep.Value);
    }

    private void numericUpDownMax_ValueChanged(object sender, EventArgs e)
    {
      SetAutoSymbols((string)this.fontComboBox.SelectedItem, 
        (int)this.numericUpDownMin.Value, (int)this.numericUpDownMax.Value, (int)this.numericUpDownStep.Value);
    }

    private void numericUpDownStep_ValueChanged(object sender, EventArgs e)
    {
      SetAutoSymbols((string)this.fontComboBox.SelectedItem, 
        (int)this.numericUpDownMin.Value, (int)this.numericUpDownMax.Value, (int)this.numericUpDownStep.Value);
    }

    /// <summary>
    /// Same refresh for the font; Load sets the default font here, which triggers it once.
    /// </summary>
    private void fontComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      SetAutoSymbols((string)this.fontComboBox.SelectedItem, 
        (int)this.numericUpDownMin.Value, (int)this.numericUpDownMax.Value, (int)this.numericUpDownStep.Value);
    }

    /// <summary>
    /// Without a group, applies the breaks from the last calculation. With a group, SubQuery is
    /// split on " OR ", so "A=1 OR B=2" gives "A=1" and "B=2". Each part is recalculated and
    /// applied in turn, leaving _breakIndexs and _rows from the last part.
    /// </summary>
    public void ApplySymbols(MIConnection mapInfo, string outputTable, string classField, string nullSymbol,
      bool createNew, SymbolInfo[] symbolInfos, IProgressCallback progressCallback)
    {
      if (_group.Length > 0)
      {
        LegendCreationMethod selected = (LegendCreationMethod)comboBoxMethod.SelectedItem;

        string parsedSubQuery = _subQuery.Replace(" OR ", "|");
        string[] subQueries = parsedSubQuery.Split('|');

        foreach (string query in subQueries)
        {
          CreateAuto(_dataTable, _field, query, selected);         
          ApplySymbols(mapInfo, outputTable, classField, _rows, _breakIndexs, nullSymbol, createNew, symbolInfos, progressCallback);
        }
      }
      else
      {
        ApplySymbols(mapInfo, outputTable, classField, _rows, _breakIndexs, nullSymbol, createNew, symbolInfos, progressCallback);
      }
    }

    /// <summary>
    /// Returns false when there are no rows, breaks or table; otherwise true. For band b it reads
    /// the font and shape from range-table row b. It then visits positions LBound..UBound inclusive
    /// in rows, mapping each to its _dataTable index, which is used as the record index in
    /// outputTable or in symbolInfos.
    /// </summary>
    private bool ApplySymbols(MIConnection mapInfo, string outputTable, string classField,
      DataRow[] rows, LUBPair[] breakIndexs, string nullSymbol,
      bool createNew, SymbolInfo[] symbolInfos, IProgressCallback progressCallback)
    {
      bool result = false;
      string objVariable = "_objectToSymbol", legend;
      bool objSetting = false;
      string fontName, fontString = string.Empty;
      int shapeCode, nullShapeCode = -1;
      bool nullIsSet = false;

      // The null symbol's font and shape are resolved once, before the early return, and are used
      // only when creating new symbol infos.
      if (!string.IsNullOrEmpty(nullSymbol))
      {
        nullIsSet = true;
        string miFontName = mapInfo.GetSymbolFont(nullSymbol);
        fontString = miFontName.Trim(' ', '"');
        nullShapeCode = mapInfo.GetSymbolShape(nullSymbol);
      }

      if ((rows == null) || (breakIndexs == null) || (_dataTable == null)) return result;

      // A class field of "obj", in any case, means the symbol is written into each map object; any
      // other name is a text column holding a symbol clause.
      if (String.Compare(classField, "obj", true) == 0)
      {
        objSetting = true;
      }

      //create variables
      mapInfo.CreateObjectVariable(objVariable);

      if (progressCallback != null)
      {
        progressCallback.Begin(0, breakIndexs.Length);
      }

      int lowerBound = 0;

      for (int boundIndex = 0; boundIndex < breakIndexs.Length; boundIndex++)
      {
        // Bands without a matching range-table row are skipped, but progress still advances for
        // them.
        if (_rangeTable.Rows.Count > boundIndex)
        {
          legend = (string)_rangeTable.Rows[boundIndex][_columnSymbol];
          fontName = mapInfo.GetSymbolFont(legend);
          shapeCode = mapInfo.GetSymbolShape(legend);

          lowerBound = breakIndexs[boundIndex].LBound;
          for (int i = lowerBound, upperBound = breakIndexs[boundIndex].UBound; i <= upperBound; i++)
          {
            if (i >= rows.Length || i >= _dataTable.Rows.Count) break;

            // We need to check the index in the data table as it may not exactly match the index in the view.
            int recIndex = _dataTable.Rows.IndexOf(rows[i]);

            // When creating new entries, symbolInfos is indexed by the data-table row and must be
            // at least that long. Double NaN values get the null symbol if one was given.
            if (createNew)
            {
              int symbolIndex = recIndex;
              if (symbolInfos[symbolIndex] == null) symbolInfos[symbolIndex] = new SymbolInfo();

              object val = rows[i][_field];
              if (nullIsSet && val.GetType() == typeof(double) && double.IsNaN((double)val))
              {
                symbolInfos[symbolIndex].Family = fontString;
                symbolInfos[symbolIndex].Code = nullShapeCode;
              }
              else
              {
                symbolInfos[symbolIndex].Family = fontName.Trim(' ', '"');
                symbolInfos[symbolIndex].Code = shapeCode;
              }
            }
            else
            {
              // Moving the current record must succeed before anything is read or written for that
              // index.
              if (mapInfo.SetTableCurrentRec(outputTable, recIndex))
              {
                if (objSetting)
                {
                  // Loads the object, converts its symbol to a TrueType form so font and shape can
                  // be set, then stores the object back in the Obj column.
                  mapInfo.LoadObject(objVariable, outputTable, false, false);
                  legend = mapInfo.GetObjectSymbol(objVariable);
                  legend = mapInfo.GetSymbolAsTrueTypeSymbol(legend);
                  legend = mapInfo.SetSymbolFont(legend, fontName);
                  legend = mapInfo.SetSymbolShape(legend, shapeCode);
                  mapInfo.SetObjectSymbol(objVariable, legend);
                  mapInfo.SetTableFieldValue(outputTable, "Obj", objVariable, recIndex);
                }
                else
                {
                  // column settings must be given special treatment as they are in a string list ...
                  //
                  legend = mapInfo.GetTableFieldValue(outputTable, classField);
                  // The column stores single quotes. They become double quotes around the font and
                  // shape edits, then single again, and the result is wrapped in double quotes for
                  // SetTableFieldValue.
                  legend = legend.Replace("'", "\"");
                  legend = mapInfo.SetSymbolFont(legend, fontName);
                  legend = mapInfo.SetSymbolShape(legend, shapeCode);
                  legend = legend.Replace("\"", "'");
                  mapInfo.SetTableFieldValue(outputTable, classField, string.Format("\"{0}\"", legend), recIndex);
                }
              }
            }
          }
        }

        if (progressCallback != null)
        {
          progressCallback.StepTo(boundIndex);
          // DoEvents lets the progress display repaint between bands.
          Application.DoEvents();
        }
      }

      result = true;
      return result;
    }

    /// <summary>
    /// Gives the null symbol to every record whose symbolised field value is empty or NaN. The
    /// record index is taken as the data table row index.
    /// </summary>
    public void ApplyNullSymbols(MIConnection mapInfo, string outputTable,
      string classField, string nullSymbol, IProgressCallback progressCallback)
    {
      // Unlike ApplySymbols, this always edits the object in the Obj column. It covers DBNull as
      // well as NaN, and needs _dataTable and _field to be set.
      string legend, objVariable = "_objectToColor";
      string fontName = mapInfo.GetSymbolFont(nullSymbol);
      int shapeCode = mapInfo.GetSymbolShape(nullSymbol);

      mapInfo.CreateObjectVariable(objVariable);

      foreach (DataRow row in _dataTable.Rows)
      {
        object value = row[_field];
        if ((value == DBNull.Value) || ((value is double) && double.IsNaN((double)value)))
        {
          int legendIndex = _dataTable.Rows.IndexOf(row);

          if (mapInfo.SetTableCurrentRec(outputTable, legendIndex))
          {
            mapInfo.LoadObject(objVariable, outputTable, false, false);
            legend = mapInfo.GetObjectSymbol(objVariable);
            legend = mapInfo.GetSymbolAsTrueTypeSymbol(legend);
            legend = mapInfo.SetSymbolFont(legend, fontName);
            legend = mapInfo.SetSymbolShape(legend, shapeCode);
            mapInfo.SetObjectSymbol(objVariable, legend);
            mapInfo.SetTableFieldValue(outputTable, "Obj", objVariable, legendIndex);
          }
        }
      }
    }

    #region Data Grid Handlers

    /// <summary>
    /// Grid columns 1 and 2 are the lower and upper bounds; editing either rebuilds breaks, counts
    /// and percents.
    /// </summary>
    private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      if (e.ColumnIndex == 1 || e.ColumnIndex == 2)
      {
        _breakIndexs = CreateCustomFromGrid(_dataTable, _field, _subQuery, _formatType, out _rows);
      }
    }

    /// <summary>
    /// Rebuilds one break pair per grid row from the edited bounds and rewrites the Count and
    /// Percent cells. Only the smallest lower bound and each row's upper bound matter; the other
    /// lower bounds are ignored. An empty range table gives an empty array.
    /// </summary>
    private LUBPair[] CreateCustomFromGrid(DataTable table, string field, string subQuery, SizeType type, out DataRow[] rows)
    {
      double[] fieldValueArray;

      double[] upperBounds = new double[_rangeTable.Rows.Count];

      int index = 0;

      double effectiveLowerBound, effectiveUpperBound, currentLowerBound, currentUpperBound;

      int labelCount;

      double percent;

      LUBPair[] breakIndex = new LUBPair[_rangeTable.Rows.Count];

      if (this._group.Length > 0 && this._showGroupWarning == true)
      {
        UtilityForm.AlertUser(null, Properties.Resources.WarningNoCustumStyleOnGroups);

        _showGroupWarning = false;
      }

      effectiveLowerBound = double.MaxValue; // smallest
      effectiveUpperBound = double.MinValue; // largest

      for (index = 0; index < _rangeTable.Rows.Count; index++)
      {
        upperBounds[index] = Convert.ToDouble(_rangeTable.Rows[index][_columnUBound]);

        currentLowerBound = Convert.ToDouble(_rangeTable.Rows[index][_columnLBound]);

        if (currentLowerBound < effectiveLowerBound) effectiveLowerBound = currentLowerBound;

        if (upperBounds[index] > effectiveUpperBound) effectiveUpperBound = upperBounds[index];
      }

      // For percentiles the upper bounds go to the engine as percentile limits; count is UBound -
      // LBound and percent is count over all returned rows.
      if (type == SizeType.Percentile)
      {
        breakIndex = AdvCalcEngine.GetPercentileBreaks(table, field, this._filter, subQuery, upperBounds, out rows, null);

        for (index = 0; index < breakIndex.Length; index++)
        {
          labelCount = breakIndex[index].UBound - breakIndex[index].LBound;
          percent = (double)labelCount / (double)rows.Length;
          _rangeTable.Rows[index][_columnPercent] = percent * 100;
          _rangeTable.Rows[index][_columnCount] = labelCount;
        }
      }
      else
      {
        // With a filter, only rows in the Added state are read.
        if (this._filter.Length > 0)
        {
          fieldValueArray = Galrono.DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows,
            System.Data.DataViewRowState.Added);
        }
        else
        {
          fieldValueArray = Galrono.DatabaseView.GetFieldValueArray(table, field, subQuery, field, double.NaN, out rows);
        }

        index = 0;

        // The walk treats the values as ascending. It skips leading values below the smallest
        // lower bound, and NaN values, before the first band starts.
        while (index < fieldValueArray.Length && (fieldValueArray[index] < effectiveLowerBound || double.IsNaN(fieldValueArray[index])))
        {
          index++;
        }

        // Example: values 1, 2, 3, 5, 8 with bands [0,3) and [3,6). Band 0 counts 1 and 2, giving
        // pair (0,2). Band 1 counts 3 and 5, then as the last band takes one extra position,
        // giving pair (2,5). Each band shows 2 values and 40 percent. The 8 lies inside the last
        // pair but is not counted.
        for (int indexUBs = 0; indexUBs < breakIndex.Length; indexUBs++)
        {
          labelCount = 0;
          breakIndex[indexUBs] = new LUBPair(index, index);

          for (currentUpperBound = upperBounds[indexUBs];
            index < fieldValueArray.Length && fieldValueArray[index] < currentUpperBound; index++)
          {
            labelCount++;
          }

          if (indexUBs == breakIndex.Length - 1 && index < fieldValueArray.Length) index++;

          breakIndex[indexUBs].UBound = index;

          // With no values at all, 0/0 makes the percent NaN.
          percent = (double)labelCount / (double)fieldValueArray.Length;
          _rangeTable.Rows[indexUBs][_columnPercent] = percent * 100;
          _rangeTable.Rows[indexUBs][_columnCount] = labelCount;
        }
      }
      return breakIndex;
    }

    /// <summary>
    /// Numeric fields rebuild breaks from the remaining bounds; string fields were already adjusted
    /// in dataGridView_UserDeletingRow.
    /// </summary>
    private void dataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
    {
      if (this._dataTable.Columns[this._field].DataType != typeof(string))
      {
        _breakIndexs = CreateCustomFromGrid(_dataTable, _field, _subQuery, _formatType, out _rows);
      }
    }

    /// <summary>
    /// Grouped string fields have no bounds to recompute from, so the pair at the deleted index is
    /// removed, keeping the remaining pairs aligned with the remaining rows.
    /// </summary>
    private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
    {
      if (this._dataTable.Columns[this._field].DataType == typeof(string))
      {
        List<LUBPair> _currentPairs = new List<LUBPair>();

        _currentPairs.AddRange(_breakIndexs);

        _currentPairs.RemoveAt(e.Row.Index);

        _breakIndexs = _currentPairs.ToArray();
      }
    }

    /// <summary>
    /// Draws the symbol column as its glyph instead of the clause text. The clause's font, stripped
    /// of quotes and spaces, is used at 11 points, and the shape code becomes a character, so code
    /// 65 draws "A". Handled stops the default text painting.
    /// </summary>
    private void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
    {
      if ((e.ColumnIndex == 5) && (e.RowIndex >= 0))
      {
        StringFormat format = new StringFormat();

        string legend = e.Value.ToString();

        string miFontName = _mapInfo.GetSymbolFont(legend);

        string fontName = miFontName.Trim('"', ' ');

        string symbolText = System.Convert.ToChar(_mapInfo.GetSymbolShape(legend)).ToString();

        format.Alignment = StringAlignment.Center;

        format.LineAlignment = StringAlignment.Center;

        using (Font font = new Font(fontName, 11))
        {
          e.PaintBackground(e.CellBounds, true);

          e.Graphics.DrawString(symbolText, font, Brushes.Black, e.CellBounds, format);

          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// The only way to change a symbol. The picker locks color and size, and the clause is written
    /// back only on OK; the painter then shows the new glyph.
    /// </summary>
    private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      if ((e.ColumnIndex == 5) && (e.RowIndex >= 0))
      {
        PickSymbolForm symbolPicker = new PickSymbolForm();
        symbolPicker.AllowColorChange = false;
        symbolPicker.AllowSizeChange = false;
        symbolPicker.SymbolClause = dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString();

        if (symbolPicker.ShowDialog(this) == DialogResult.OK)
        {
          dataGridView[e.ColumnIndex, e.RowIndex].Value = symbolPicker.SymbolClause;
        }
      }
    }

    #endregion

    private void comboBoxMethod_DropDown(object sender, EventArgs e)
    {
      InterfaceHelpers.SetComboBoxWidthToLongestItem(comboBoxMethod);
    }

    /// <summary>
    /// CreateAuto ignores calls while disabled, so re-enabling recalculates; disabling empties the
    /// grid.
    /// </summary>
    private void AdvancedSymboling_EnabledChanged(object sender, EventArgs e)
    {
      if (this.Enabled)
      {
        UpdateDisplay();
      }
      else
      {
        _rangeTable.Rows.Clear();        
      }
    }

    /// <summary>
    /// Bad cell input, such as text in a bound cell, is reported through an alert instead of the
    /// grid's default error dialog.
    /// </summary>
    private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      UtilityForm.AlertUser(this.FindForm(), e.Exception.Message);
    }

    /// <summary>
    /// Empty cells are refused for numeric fields in any column; string fields allow them because
    /// their bound columns are hidden.
    /// </summary>
    private void dataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      if (e.FormattedValue == null || (e.FormattedValue as string) == "")
      {
        if (this._dataTable.Columns[this._field].DataType != typeof(string))
        {
          e.Cancel = true;
        }
      }
    }

    #region Legend Save / Loade

    /// <summary>
    /// The loaded method takes the file's name. It is added only if its table has a Symbol column;
    /// otherwise BadLegend receives that column name. Adding it selects it, so CreateAuto merges
    /// its saved rows.
    /// </summary>
    private void buttonLoadSymbol_Click(object sender, EventArgs e)
    {
      OpenFileDialog dialog = new OpenFileDialog();

      dialog.Title = Properties.Resources.PromptLoadLegend;
      dialog.Filter = Properties.Resources.FileSpecLegendSymbol;
      dialog.DefaultExt = Properties.Resources.FileSpecLegendSymbolExt;

      if (dialog.ShowDialog() == DialogResult.OK)
      {
        LegendCreationMethod method = LegendCreationMethod.Load(dialog.FileName);

        if (method != null)
        {
          method.Name = System.IO.Path.GetFileNameWithoutExtension(dialog.FileName);

          if (method.DataTable.Columns.IndexOf(Properties.Resources.ColumnSymbol) != -1)
          {
            this.AddMethod(method);
          }
          else
          {
            if (this.BadLegend != null)
            {
              this.BadLegend(this, Properties.Resources.ColumnSymbol);
            }
          }
        }
      }
    }

    private void buttonSaveSymbol_Click(object sender, EventArgs e)
    {
      SaveFileDialog dialog = new SaveFileDialog();

      dialog.Title = Properties.Resources.PromptSaveLegend;
      // The suggested name joins field and size type, such as "POP_Linear".
      dialog.FileName = this.Field + "_" + this.Method.SizeType.ToString();
      dialog.Filter = Properties.Resources.FileSpecLegendSymbol;
      dialog.DefaultExt = Properties.Resources.FileSpecLegendSymbolExt;

      if (dialog.ShowDialog() == DialogResult.OK)
      {
        LegendCreationMethod method = this.Method;

        DataTable table = this.RangeTable;

        if (method != null)
        {
          // A copy of the selected method is saved, carrying the current range table, so the
          // preset in the list is left unchanged.
          LegendCreationMethod newMethod = new LegendCreationMethod(method);

          newMethod.DataTable = table;

          newMethod.Save(dialog.FileName);
        }
      }
    }

    #endregion

    #region Component Designer generated code

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button buttonRemoveAll;
    private System.Windows.Forms.Button buttonRemove;
    private System.Windows.Forms.Button buttonAdd;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.DataGridView dataGridView;
    private System.Windows.Forms.ComboBox comboBoxColumns;
    private Galrono.Windows.Forms.FontComboBox fontComboBox;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.NumericUpDown numericUpDownStep;
    private System.Windows.Forms.NumericUpDown numericUpDownMin;
    private System.Windows.Forms.NumericUpDown numericUpDownMax;
    private System.Windows.Forms.Label labelFont;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox comboBoxMethod;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Button buttonSaveSymbol;
    private System.Windows.Forms.Button buttonLoadSymbol;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Wires every event handler used above. The spinner defaults make the first auto symbol shape
    /// 33, stepping by 1 up to 100.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedSymboling));
      this.buttonRemoveAll = new System.Windows.Forms.Button();
      this.buttonRemove = new System.Windows.Forms.Button();
      this.buttonAdd = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.dataGridView = new System.Windows.Forms.DataGridView();
      this.comboBoxColumns = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.numericUpDownStep = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownMin = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownMax = new System.Windows.Forms.NumericUpDown();
      this.labelFont = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.comboBoxMethod = new System.Windows.Forms.ComboBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.buttonSaveSymbol = new System.Windows.Forms.Button();
      this.buttonLoadSymbol = new System.Windows.Forms.Button();
      this.fontComboBox = new Galrono.Windows.Forms.FontComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStep)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMin)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMax)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonRemoveAll
      // 
      resources.ApplyResources(this.buttonRemoveAll, "buttonRemoveAll");
      this.buttonRemoveAll.Image = Properties.Resources.sign_forbidden;
      this.buttonRemoveAll.Name = "buttonRemoveAll";
      this.toolTip.SetToolTip(this.buttonRemoveAll, resources.GetString("buttonRemoveAll.ToolTip"));
      this.buttonRemoveAll.UseVisualStyleBackColor = true;
      this.buttonRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
      // 
      // buttonRemove
      // 
      resources.ApplyResources(this.buttonRemove, "buttonRemove");
      this.buttonRemove.Image = Properties.Resources.delete16;
      this.buttonRemove.Name = "buttonRemove";
      this.toolTip.SetToolTip(this.buttonRemove, resources.GetString("buttonRemove.ToolTip"));
      this.buttonRemove.UseVisualStyleBackColor = true;
      this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
      // 
      // buttonAdd
      // 
      resources.ApplyResources(this.buttonAdd, "buttonAdd");
      this.buttonAdd.Image = Properties.Resources.add16;
      this.buttonAdd.Name = "buttonAdd";
      this.toolTip.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
      this.buttonAdd.UseVisualStyleBackColor = true;
      this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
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
      this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellClick);
      this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
      this.dataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridView_CellPainting);
      this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_CellValidating);
      this.dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
      this.dataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView_UserDeletedRow);
      this.dataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView_UserDeletingRow);
      // 
      // comboBoxColumns
      // 
      this.comboBoxColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.comboBoxColumns, "comboBoxColumns");
      this.comboBoxColumns.FormattingEnabled = true;
      this.comboBoxColumns.Name = "comboBoxColumns";
      this.comboBoxColumns.SelectedIndexChanged += new System.EventHandler(this.comboBoxColumns_SelectedIndexChanged);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // numericUpDownStep
      // 
      resources.ApplyResources(this.numericUpDownStep, "numericUpDownStep");
      this.numericUpDownStep.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
      this.numericUpDownStep.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.numericUpDownStep.Name = "numericUpDownStep";
      this.numericUpDownStep.Value = new decimal(new int[] { 1, 0, 0, 0 });
      this.numericUpDownStep.ValueChanged += new System.EventHandler(this.numericUpDownStep_ValueChanged);
      // 
      // numericUpDownMin
      // 
      resources.ApplyResources(this.numericUpDownMin, "numericUpDownMin");
      this.numericUpDownMin.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.numericUpDownMin.Name = "numericUpDownMin";
      this.numericUpDownMin.Value = new decimal(new int[] { 33, 0, 0, 0 });
      this.numericUpDownMin.ValueChanged += new System.EventHandler(this.numericUpDownMin_ValueChanged);
      // 
      // numericUpDownMax
      // 
      resources.ApplyResources(this.numericUpDownMax, "numericUpDownMax");
      this.numericUpDownMax.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
      this.numericUpDownMax.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.numericUpDownMax.Name = "numericUpDownMax";
      this.numericUpDownMax.Value = new decimal(new int[] { 100, 0, 0, 0 });
      this.numericUpDownMax.ValueChanged += new System.EventHandler(this.numericUpDownMax_ValueChanged);
      // 
      // labelFont
      // 
      resources.ApplyResources(this.labelFont, "labelFont");
      this.labelFont.Name = "labelFont";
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
      // buttonSaveSymbol
      // 
      resources.ApplyResources(this.buttonSaveSymbol, "buttonSaveSymbol");
      this.buttonSaveSymbol.Image = Properties.Resources.MI_ICON_SAVE_FILE_16;
      this.buttonSaveSymbol.Name = "buttonSaveSymbol";
      this.toolTip.SetToolTip(this.buttonSaveSymbol, resources.GetString("buttonSaveSymbol.ToolTip"));
      this.buttonSaveSymbol.Click += new System.EventHandler(this.buttonSaveSymbol_Click);
      // 
      // buttonLoadSymbol
      // 
      resources.ApplyResources(this.buttonLoadSymbol, "buttonLoadSymbol");
      this.buttonLoadSymbol.Image = Properties.Resources.MI_ICON_OPEN_FILE_16;
      this.buttonLoadSymbol.Name = "buttonLoadSymbol";
      this.toolTip.SetToolTip(this.buttonLoadSymbol, resources.GetString("buttonLoadSymbol.ToolTip"));
      this.buttonLoadSymbol.Click += new System.EventHandler(this.buttonLoadSymbol_Click);
      // 
      // fontComboBox
      // 
      resources.ApplyResources(this.fontComboBox, "fontComboBox");
      this.fontComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
      this.fontComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.fontComboBox.FormattingEnabled = true;
      this.fontComboBox.Name = "fontComboBox";
      this.fontComboBox.SamplePointSize = 9;
      this.fontComboBox.SampleText = " - Sample";
      this.fontComboBox.SelectedIndexChanged += new System.EventHandler(this.fontComboBox_SelectedIndexChanged);
      // 
      // AdvancedSymboling
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.buttonSaveSymbol);
      this.Controls.Add(this.buttonLoadSymbol);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.comboBoxMethod);
      this.Controls.Add(this.numericUpDownStep);
      this.Controls.Add(this.numericUpDownMin);
      this.Controls.Add(this.numericUpDownMax);
      this.Controls.Add(this.fontComboBox);
      this.Controls.Add(this.buttonRemoveAll);
      this.Controls.Add(this.buttonRemove);
      this.Controls.Add(this.buttonAdd);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.dataGridView);
      this.Controls.Add(this.comboBoxColumns);
      this.Controls.Add(this.labelFont);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      resources.ApplyResources(this, "$this");
      this.Name = "AdvancedSymboling";
      this.Load += new System.EventHandler(this.AdvancedSymboling_Load);
      this.EnabledChanged += new System.EventHandler(this.AdvancedSymboling_EnabledChanged);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStep)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMin)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMax)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
