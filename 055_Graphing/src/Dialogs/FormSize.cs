/*
 * Builds a table of value ranges for one column of the current data table, shows each range's
 * point count and percent, gives each range a point size and writes those sizes onto the points.
 * FormSize_Load fills both combo boxes, computes _filteredPoints and selects a method, and that
 * selection runs CreateAuto. CreateAuto clears _rangeTable, has an AdvCalcEngine routine add rows
 * through AddRow and return break indexes and ordered points into _breakIndexs and _points, then
 * SetAutoSizes fills the sizes. Grid edits and deletions recount through CreateCustomFromGrid, and
 * Apply walks _breakIndexs over _points to set sizes. Field, Filter, SubQuery and Group must be
 * set before the form loads, because Load reads them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.IO;

using System.Drawing;
using System.Windows.Forms;

using Galrono.Graph;
using Galrono.Graph.PointData;
using Galrono.Core;
using Galrono.Windows;
using Galrono.Windows.Forms;

namespace Graphing.Dialogs
{
  /// <summary>
  /// Dialog for assigning point sizes by grouping the values of a column into ranges.
  /// </summary>
  public partial class FormSize : Form
  {
    /// <summary>
    /// Column names come from resources and are shared by the grid, SetupDataTableStructure and
    /// every row access, so a row's cells are always looked up by these names.
    /// </summary>
    private static string _columnDesc       = Resource.ColumnDescription;
    private static string _columnLBound     = Resource.ColumnLowerBound;
    private static string _columnUBound     = Resource.ColumnUpperBound;
    private static string _columnCount      = Resource.ColumnCount;
    private static string _columnPercent    = Resource.ColumnPercent;
    private static string _columnSize       = Resource.ColumnSize;

    #region Properties
    /// <summary>
    /// Read at Load to preselect the column; the column combo's change handler overwrites it, so
    /// after Load it always names a listed column.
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
    /// Passed to DataOperations.FilteredPoints at Load and to OrderedFilteredPoints when counts are
    /// recomputed from the grid.
    /// </summary>
    public string Filter
    {
      get { return _filter; }
      set { _filter = value; }
    }

    /// <summary>
    /// When non-empty, Apply runs once per OR-separated part of SubQuery, and the first recount
    /// from grid edits shows a warning.
    /// </summary>
    public string Group
    {
      get { return _group; }
      set { _group = value; }
    }

    /// <summary>
    /// A non-empty value retitles the dialog at Load and is passed to every grouping call.
    /// </summary>
    public string SubQuery
    {
      get { return _subQuery; }
      set { _subQuery = value; }
    }
    #endregion

    DataManagerItem        _dataItem;
    /// <summary>
    /// Start index in _points of each range row: row x covers positions from _breakIndexs[x] up to
    /// _breakIndexs[x + 1], and the last row runs to the end of the points.
    /// </summary>
    int[]                  _breakIndexs;
    /// <summary>
    /// Bound to the grid in SetupDataGrid, so rows added or removed here appear in the grid
    /// directly.
    /// </summary>
    DataTable              _rangeTable  = new DataTable("Method Details");
    List<LegendCreationMethod>  _presets       = new List<LegendCreationMethod>();
    /// <summary>
    /// Points in the order that the break indexes refer to; set by each grouping call or recount.
    /// </summary>
    IEnumerable<IPointData>  _points;
    /// <summary>
    /// The grouping type that CreateAuto actually used, which is Group for string columns whatever
    /// the preset; grid recounts reuse it.
    /// </summary>
    GroupType              _formatType;
    
    int                    _groupMethodIndex;
    /// <summary>
    /// Cleared after the first warning, so the warning appears at most once per dialog.
    /// </summary>
    bool                   _showGroupWarning = true;

    IEnumerable<IPointData>  _filteredPoints;
    string                 _filter      = "";
    string                 _group       = "";
    string                 _subQuery    = "";
    string                 _field;
    GroupType              _method;
    int                    _range;

    public FormSize()
    {
      InitializeComponent();

      // Custom must stay at index 0, since SetCustom and Load select index 0 to mean Custom. A
      // positive range can be changed with Add and Remove; zero or negative ranges are fixed, and
      // CreateAuto uses their absolute value, so -4 gives four ranges.
      _presets.Add(new LegendCreationMethod(Resource.SizeCustom, GroupType.Unknown, -1));
      _presets.Add(new LegendCreationMethod(Resource.SizeLinear, GroupType.Linear, 10));
      _presets.Add(new LegendCreationMethod(Resource.SizeRank, GroupType.Rank, 10));
      _presets.Add(new LegendCreationMethod(Resource.SizeGroup, GroupType.Group, 0));
      // Taken right after the Group preset is added, so it holds that preset's index, 3.
      _groupMethodIndex = _presets.Count - 1;
      _presets.Add(new LegendCreationMethod(Resource.SizeLog, GroupType.Log, 10));
      _presets.Add(new LegendCreationMethod(Resource.SizeExp, GroupType.Exponential, 10));
      _presets.Add(new LegendCreationMethod(Resource.SizeMean, GroupType.Mean, 0));
      _presets.Add(new LegendCreationMethod(Resource.SizeStdDev, GroupType.StandardDeviation, 0));
      _presets.Add(new LegendCreationMethod(Resource.SizePercent4, GroupType.Percentile, -4));
      _presets.Add(new LegendCreationMethod(Resource.SizePercent5, GroupType.Percentile, -5));
      _presets.Add(new LegendCreationMethod(Resource.SizePercent10, GroupType.Percentile, -10));
      _presets.Add(new LegendCreationMethod(Resource.SizePercentAdj, GroupType.Percentile, 5));
      _presets.Add(new LegendCreationMethod(Resource.SizeUTale6, GroupType.UpperTail, -6));
      _presets.Add(new LegendCreationMethod(Resource.SizeUTale8, GroupType.UpperTail, -8));

      SetupDataGrid();

    }

    /// <summary>
    /// Sets up the the default table structure needed for the range table to operate
    /// </summary>
    /// <param name="table">Data table to set up structure in</param>
    public static void SetupDataTableStructure(DataTable table)
    {
      // Column order matters: the grid adds its columns in this order, and CellEndEdit tests
      // column indexes 1 and 2 for the lower and upper bounds.
      table.Columns.Add(_columnDesc, typeof(string));
      table.Columns.Add(_columnLBound, typeof(double));
      table.Columns.Add(_columnUBound, typeof(double));
      table.Columns.Add(_columnCount, typeof(int));
      table.Columns.Add(_columnPercent, typeof(double));
      table.Columns.Add(_columnSize, typeof(int));
    }

    /// <summary>
    /// Sets up the DataGridView and it's bindings
    /// </summary>
    private void SetupDataGrid()
    {
      // The table needs its columns before the grid is bound to it below.
      SetupDataTableStructure(_rangeTable); // set up

      // Description Column
      DataGridViewTextBoxColumn col0 = new DataGridViewTextBoxColumn();
      col0.DataPropertyName = _columnDesc;
      col0.Name = _columnDesc;
      col0.HeaderText = Resource.LabelDescription;
      col0.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      dataGridView.Columns.Add(col0);

      // Lower Bound Column
      DataGridViewTextBoxColumn col1 = new DataGridViewTextBoxColumn();
      col1.DataPropertyName = _columnLBound;
      col1.Name = _columnLBound;
      col1.HeaderText = Resource.LabelGreaterThanEqualToo;
      col1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col1.Width = 50;
      dataGridView.Columns.Add(col1);

      // Upper Bound Column
      DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn();
      col2.DataPropertyName = _columnUBound;
      col2.Name = _columnUBound;
      col2.HeaderText = Resource.LabelLessThan;
      col2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col2.Width = 50;
      dataGridView.Columns.Add(col2);

      // Count Column
      DataGridViewTextBoxColumn col3 = new DataGridViewTextBoxColumn();
      col3.DataPropertyName = _columnCount;
      col3.Name = _columnCount;
      col3.HeaderText = Resource.LabelCount;
      // Count and Percent are read-only because AddRow and CreateCustomFromGrid compute them.
      col3.ReadOnly = true;
      col3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col3.Width = 70;
      dataGridView.Columns.Add(col3);

      // Percent Column
      DataGridViewTextBoxColumn col4 = new DataGridViewTextBoxColumn();
      col4.DataPropertyName = _columnPercent;
      col4.Name = _columnPercent;
      col4.HeaderText = Resource.LabelPercent;
      col4.ReadOnly = true;
      col4.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col4.Width = 50;
      dataGridView.Columns.Add(col4);

      // Size Column
      DataGridViewNumericUpDownColumn col5 = new DataGridViewNumericUpDownColumn();
      col5.DataPropertyName = _columnSize;
      col5.Name = _columnSize;
      col5.HeaderText = Resource.LabelSize;
      col5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
      col5.Width = 40;
      dataGridView.Columns.Add(col5);
      // bind
      dataGridView.DataSource = _rangeTable;
    }

    private void FormSize_Load(object sender, EventArgs e)
    {
      // Without a current table the combo boxes stay empty and every CreateAuto call returns at
      // its first check.
      _dataItem = DataManager.Instance.CurrentTable;

      if(_dataItem != null)
      {
        foreach(IColumnInfo li in _dataItem.Table.Columns)
        {
          comboBoxColumns.Items.Add(li.Name);
        }
        // If _field is null or not a column, nothing is selected and index 0 is chosen; each
        // selection change runs comboBoxColumns_SelectedIndexChanged, which sets _field.
        // CreateAuto returns early then, because the method combo is still empty.
        comboBoxColumns.SelectedItem = _field;
        if(comboBoxColumns.SelectedIndex < 0)
        {
          comboBoxColumns.SelectedIndex = 0;
        }

        // fill up the presats for computing the sizes.
        foreach(LegendCreationMethod preset in _presets)
        {
          comboBoxMethod.Items.Add(preset);
        }

        // Must run before the method is selected, because CreateAuto returns early while
        // _filteredPoints is null.
        _filteredPoints = DataOperations.FilteredPoints(_dataItem, _filter);

        // select default
        if(_dataItem.Table.Columns[_field].DataType == typeof(string))
        {
          // Text columns start on the Group preset, and other columns start on Custom (index 0).
          // Custom's Unknown type matches no case in CreateAuto.
          comboBoxMethod.SelectedIndex = _groupMethodIndex;
        }
        else
        {
          comboBoxMethod.SelectedIndex = 0;
        }
      }

      if(_subQuery.Length > 0)
      {
        this.Text = string.Format(Resource.LabelAdvDataSubset_0, this.Text);
      }
    }

    private void buttonAdd_Click(object sender, System.EventArgs e)
    {
      // The preset in the combo is the same object as in _presets, so changing its Range here
      // lasts for the rest of the dialog's life.
      LegendCreationMethod preset = (LegendCreationMethod)comboBoxMethod.SelectedItem;

      if(preset != null && preset.SizeType != GroupType.Unknown)
      {
        // Fixed presets such as Group (0) or the percentile presets with negative ranges cannot
        // gain a range.
        if(preset.Range <= 0)
        {
          Util.AlertUser(Resource.ErrorCannotAdjustRanges);
          return;
        }
        // One more range, then a full rebuild, for example Linear going from 10 to 11 ranges.
        preset.Range += 1;
        CreateAuto(_dataItem, _field, _subQuery, preset);
      }
      else
      {
        double lowerBound = 0;
        // Switches to Custom, also when the preset is null. For a numeric column CreateAuto then
        // keeps the existing rows, because Unknown matches no case.
        SetCustom();
        if(_rangeTable.Rows.Count > 0)
        {
          // The new row starts at the last row's upper bound and is one unit wide: after a last
          // upper bound of 25 it spans 25 to 26, and in an empty table it spans 0 to 1.
          lowerBound = Convert.ToDouble(_rangeTable.Rows[_rangeTable.Rows.Count - 1][_columnUBound]);
        }
        try
        {
          AddRow("new item", lowerBound, lowerBound + 1, 0, 0);
        }
        catch(Exception exc)
        {
          Util.AlertUser(exc.Message);
        }
      }
    }

    private void buttonRemove_Click(object sender, System.EventArgs e)
    {
      // Does nothing unless a row is selected.
      if(dataGridView.SelectedRows.Count > 0)
      {
        LegendCreationMethod preset = (LegendCreationMethod)comboBoxMethod.SelectedItem;

        if(preset != null && preset.SizeType != GroupType.Unknown)
        {
          if(preset.Range <= 0)
          {
            Util.AlertUser(Resource.ErrorCannotAdjustRanges);
            return;
          }
          // The count never drops below one: 2 becomes 1, and at 1 the table is rebuilt with one
          // range.
          if(preset.Range > 1)
          {
            preset.Range -= 1;
          }
          CreateAuto(_dataItem, _field, _subQuery, preset);
        }
        else
        {
          SetCustom();
          // A programmatic delete raises neither UserDeletingRow nor UserDeletedRow, so both run here.
          dataGridView_UserDeletingRow(this, new DataGridViewRowCancelEventArgs(dataGridView.SelectedRows[0]));
          // The grid's row index is used directly as the table row index. The deleting handler
          // runs first, while that index still names the row.
          _rangeTable.Rows[dataGridView.SelectedRows[0].Index].Delete();
          dataGridView_UserDeletedRow(this, null);
        }
      }
    }

    private void buttonRemoveAll_Click(object sender, System.EventArgs e)
    {
      // Clearing the rows leaves _breakIndexs as it was; ApplySize then applies nothing, because
      // it skips break indexes past the row count.
      _rangeTable.Rows.Clear();
      SetCustom();
    }

    private void comboBoxMethod_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Also runs when SetCustom, Load or buttonLoad_Click change the selection.
      CreateAuto(_dataItem, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
    }

    private void comboBoxColumns_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Runs during Load before the method combo has items; CreateAuto then gets a null preset and
      // returns.
      _field = comboBoxColumns.SelectedItem.ToString();
      CreateAuto(_dataItem, _field, _subQuery, (LegendCreationMethod)comboBoxMethod.SelectedItem);
    }

    private void SetCustom()
    {
      // Raises SelectedIndexChanged, and so CreateAuto, only if the index actually changes.
      comboBoxMethod.SelectedIndex = 0;
    }

    /// <summary>
    /// Creates a decimal table for sizes
    /// </summary>
    /// <param name="item">Table to get information from</param>
    /// <param name="field">Field whose values are broken up</param>
    /// <param name="subQuery">Sub query limiting the points</param>
    /// <param name="preset">Information needed to break the table</param>

    private void CreateAuto(DataManagerItem item, string field, string subQuery, LegendCreationMethod preset)
    {
      GroupType type = GroupType.Unknown;

      // sanity checks
      if(item == null || field == null || field.Length < 1 || preset == null || _filteredPoints == null)
      {
        // Returns, for example, during Load while the method combo is still empty or before
        // _filteredPoints is set.
        return;
      }

      // Shows again the bound columns that an earlier Group run hid.
      for(int i = 0; i < dataGridView.Columns.Count; i++)
      {
        dataGridView.Columns[i].Visible = true;
      }

      // short-circut test
      if(item.Table.Columns[field].DataType == typeof(string))
      {
        // Text columns can only be grouped by value, so any other preset, Custom included, raises
        // an alert and is replaced by Group.
        if(preset.SizeType != GroupType.Group)
        {
          Util.AlertUser(Resource.ErrorMismatchedFieldAndGroupTypes);
        }
        type = GroupType.Group;
      }
      else
      {
        type = preset.SizeType;
	    }

      // Each case clears the rows, lets the engine add rows through AddRow, takes back break
      // indexes and ordered points, then replaces AddRow's default size of 2. Unknown (Custom)
      // matches no case, so rows, _breakIndexs and _points stay as they were.
      switch(type)
      {
        case GroupType.Linear:
          _rangeTable.Rows.Clear();
          // Math.Abs turns a fixed negative range into a count, so -6 asks for 6 ranges.
          _breakIndexs = AdvCalcEngine.GroupLinear(item, _filteredPoints, field, subQuery,
            Math.Abs(preset.Range), LinearSizeType.Value, out _points,
            new AdvCalcEngine.AddRowDelegate(AddRow));

          SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
            (int)numericUpDownSizeStep.Value);

          break;
        case GroupType.Group:
          _rangeTable.Rows.Clear();
          // Groups of text values have no numeric bounds, so those columns are hidden until the
          // next CreateAuto.
          dataGridView.Columns[_columnLBound].Visible = false;
          dataGridView.Columns[_columnUBound].Visible = false;

          _breakIndexs = AdvCalcEngine.GroupGroup(item, _filteredPoints, field, subQuery, 
            out _points, new AdvCalcEngine.AddRowDelegate(AddRow));

          SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
            (int)numericUpDownSizeStep.Value);

          break;
        case GroupType.Log:
          _rangeTable.Rows.Clear();
          // Log and Exponential use the same linear routine with a different LinearSizeType.
          _breakIndexs = AdvCalcEngine.GroupLinear(item, _filteredPoints, field, subQuery,
            Math.Abs(preset.Range), LinearSizeType.Log, out _points,
            new AdvCalcEngine.AddRowDelegate(AddRow));

          SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
            (int)numericUpDownSizeStep.Value);

          break;
        case GroupType.Exponential:
          _rangeTable.Rows.Clear();
          _breakIndexs = AdvCalcEngine.GroupLinear(item, _filteredPoints, field, subQuery,
            Math.Abs(preset.Range), LinearSizeType.Exp, out _points,
            new AdvCalcEngine.AddRowDelegate(AddRow));

          SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
            (int)numericUpDownSizeStep.Value);

          break;
        case GroupType.Mean:
          _rangeTable.Rows.Clear();
          _breakIndexs = AdvCalcEngine.GroupMean(item, _filteredPoints, field, subQuery,
            out _points, new AdvCalcEngine.AddRowDelegate(AddRow));

          SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
            (int)numericUpDownSizeStep.Value);

          break;
        case GroupType.Percentile:
          _rangeTable.Rows.Clear();
          _breakIndexs = AdvCalcEngine.GroupPercentile(item, _filteredPoints, field, subQuery,
            Math.Abs(preset.Range), out _points, 
            new AdvCalcEngine.AddRowDelegate(AddRow));

          SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
            (int)numericUpDownSizeStep.Value);

          break;
        case GroupType.StandardDeviation:
          _rangeTable.Rows.Clear();
          _breakIndexs = AdvCalcEngine.GroupStdDev(item, _filteredPoints, field, subQuery, out _points,
            new AdvCalcEngine.AddRowDelegate(AddRow));

          SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
            (int)numericUpDownSizeStep.Value);

          break;
        case GroupType.UpperTail:
          _rangeTable.Rows.Clear();
          _breakIndexs = AdvCalcEngine.GroupUpperTail(item, _filteredPoints, field, subQuery,
            Math.Abs(preset.Range), out _points, 
            new AdvCalcEngine.AddRowDelegate(AddRow));

          SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
            (int)numericUpDownSizeStep.Value);

          break;
        case GroupType.Rank:
          _rangeTable.Rows.Clear();
          _breakIndexs = AdvCalcEngine.GroupRank(item, _filteredPoints, field, subQuery,
            Math.Abs(preset.Range), out _points, new AdvCalcEngine.AddRowDelegate(AddRow));

          SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
            (int)numericUpDownSizeStep.Value);

          break;
      }

      // A preset that carries a table, such as one loaded from a file, replaces the generated rows
      // with its own. Merge adds columns the merged table has and this one lacks, so a Colour
      // column is removed to keep the table's own columns.
      if(preset.DataTable != null)
      {
        // clear out and populate any custom breaks
        _rangeTable.Rows.Clear();
        _rangeTable.Merge(preset.DataTable, false);
        if(_rangeTable.Columns.IndexOf("Colour") >= 0)
        {
          _rangeTable.Columns.Remove("Colour");
        }
      }

      // Recorded after the merge, so later grid recounts use the effective type and not the
      // preset's.
      _formatType = type;
    }

    /// <summary>
    /// Matches AdvCalcEngine.AddRowDelegate. Bounds are rounded to 3 decimals, and percent arrives
    /// as a fraction: 0.1234 is stored as 12.3. A row that fails to add is dropped without notice.
    /// </summary>
    private void AddRow(string description, double lowerBound, double upperBound, double percent, int count)
    {
      try
      {
        DataRow row = _rangeTable.NewRow();
        row[_columnDesc] = description;
        row[_columnLBound] = Math.Round(lowerBound, 3);
        row[_columnUBound] = Math.Round(upperBound, 3);
        row[_columnPercent] = Math.Round(percent * 100, 1);
        row[_columnCount] = count;
        row[_columnSize] = 2;
        _rangeTable.Rows.Add(row);
      }
      catch { }
    }

    /// <summary>
    /// Sizes go in row order from min, rising by step and capped at max. With min 2, max 10, step 3
    /// and five rows, the sizes are 2, 5, 8, 10, 10. If min is above max, the first row keeps min
    /// and the rest get max.
    /// </summary>
    private void SetAutoSizes(int min, int max, int step)
    {
      int current = min;

      foreach(DataRow row in _rangeTable.Rows)
      {
        row[_columnSize] = current;
        current += step;

        if(current > max)
        {
          current = max;
        }
      }
    }

    /// <summary>
    /// Each of the three spinners reapplies sizes to every row, overwriting sizes typed into the
    /// grid.
    /// </summary>
    private void numericUpDownSizeMin_ValueChanged(object sender, EventArgs e)
    {
      SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
        (int)numericUpDownSizeStep.Value);
    }

    private void numericUpDownSizeMax_ValueChanged(object sender, EventArgs e)
    {
      SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
        (int)numericUpDownSizeStep.Value);
    }

    private void numericUpDownSizeStep_ValueChanged(object sender, EventArgs e)
    {
      SetAutoSizes((int)numericUpDownSizeMin.Value, (int)numericUpDownSizeMax.Value,
        (int)numericUpDownSizeStep.Value);
    }

    private void applyBtn_Click(object sender, EventArgs e)
    {
      // With a group, each OR-separated part of SubQuery gets its own pass: "A = 1 OR B = 2" runs
      // CreateAuto and ApplySize for "A = 1" and then for "B = 2", each applying the rows and
      // breaks that CreateAuto left.
      if(_group.Length > 0)
      {
        LegendCreationMethod preset = (LegendCreationMethod)comboBoxMethod.SelectedItem;

        // advanced query
        string queryWorking = _subQuery.Replace(" OR ", "|");
        string[] queries = queryWorking.Split('|');

        foreach(string query in queries)
        {
          CreateAuto(_dataItem, _field, query, preset);
          ApplySize(_points, _breakIndexs);
        }
      }
      else
      {
        ApplySize(_points, _breakIndexs);
      }
    }

    /// <summary>
    /// Returns false without changes when nothing has been computed yet or there is no data table.
    /// </summary>
    private bool ApplySize(IEnumerable<IPointData> points, int[] breakIndexs)
    {
      bool applied = false;

      // sanity checks
      if(points == null || breakIndexs == null || _dataItem == null)
      {
        return applied;
      }

      WaitCursor cursor = new WaitCursor();

      IPointData point;
      int i = 0, breakIndex;
      // A list, so points can be reached by break position.
      List<IPointData> list = points.ToList();

      // With breaks [0, 3, 7] and 10 points, row 0 sizes points 0 to 2, row 1 points 3 to 6, and
      // row 2 points 7 to 9. Breaks without a matching table row are skipped.
      for(int x = 0; x < breakIndexs.Length; x++)
      {
        if(_rangeTable.Rows.Count > x)
        {
          i = breakIndexs[x];

          if(x < breakIndexs.Length - 1) // all but max
          {
            breakIndex = breakIndexs[x + 1];
          }
          else // max
          {
            breakIndex = points.Count();
          }

          for(int z = i; z < breakIndex; z++)
          {
            point = list[z];
            if(point != null)
            {
              // Each point takes its row's size and description, so rows edited in the grid apply
              // without a rebuild.
              point.Size = (int)_rangeTable.Rows[x][_columnSize];
              point.Bin.DescriptionSize = (string)_rangeTable.Rows[x][_columnDesc];
            }
          }
        }
      }

      // Afterwards the color panel is switched to show size bins for the field and refreshed.
      GraphingForm.Instance.ColorPanel.SetBinBar(
        ColorPanel.ColoringType.Group,
        ColorPanel.BinElementType.Size,
        _field);

      GraphingForm.Instance.ColorPanel.UpdateBinDisplay();
      applied = true;
      return applied;
    }

    private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      // Only edits to the bound columns change which points fall in each row; description and size
      // are read straight from the table at Apply.
      if(e.ColumnIndex == 1 || e.ColumnIndex == 2)
      {
        _breakIndexs = CreateCustomFromGrid(_dataItem, _field, _subQuery, _formatType, out _points);
      }
    }

    /// <summary>
    /// Recomputes break indexes, counts and percents from the upper bounds in the table. Lower
    /// bounds are not read when counting.
    /// </summary>
    private int[] CreateCustomFromGrid(DataManagerItem table, string field, string subQuery, GroupType type, out IEnumerable<IPointData> points)
    {
      double colourValue;
      double[] uBound = new double[_rangeTable.Rows.Count];
      int i = 0, count = 0;
      double percent;
      int[] breakIndexs = new int[_rangeTable.Rows.Count];
      int total = 0;

      if(_group.Length > 0)
      {
        if(_showGroupWarning)
        {
          Util.AlertUser(Resource.WarningNoCustumStyleOnGroups);
          _showGroupWarning = false;
        }
      }

      // lowrt value
      double min = _rangeTable.Rows.Count > 0 ? Convert.ToDouble(_rangeTable.Rows[i][_columnLBound]) : 0;
      // get all the blurbs for custom
      for(i = 0; i < _rangeTable.Rows.Count; i++)
      {
        uBound[i] = Convert.ToDouble(_rangeTable.Rows[i][_columnUBound]);
      }

      // Percentile upper bounds are given to the engine as cutoffs. Counts are the gaps between
      // breaks: breaks [0, 25, 50, 75] over 100 points give 25 in each row.
      if(type == GroupType.Percentile)
      {
        breakIndexs = AdvCalcEngine.GetPercentileBreaks(table, _filteredPoints, field, subQuery, uBound, out points, null);
        total = points.Count();
        for(int x = 0; x < breakIndexs.Length; x++)
        {
          if(x < breakIndexs.Length - 1) // all but max
          {
            count = breakIndexs[x + 1] - breakIndexs[x];
          }
          else // max
          {
            // For percentile ranges, the last count runs to the end of the point list. Percent is
            // count / total.
            count = total - breakIndexs[x];
          }
          percent = (double)count / (double)total;
          // Stored as a percentage without the rounding that AddRow applies.
          _rangeTable.Rows[x][_columnPercent] = percent * 100;
          _rangeTable.Rows[x][_columnCount] = count;
        }
      }
      else
      {
        // Points are reordered by the field; the walk below needs the values to ascend in that
        // same order.
        points = DataOperations.OrderedFilteredPoints(table, field, _filter);
        double[] values = DataOperations.GetValues(points, field, false);
        i = 0;
        for(int x = 0; x < breakIndexs.Length; x++)
        {
          count = 0;
          // Each row starts where the previous row stopped counting, so values below the first
          // row's bounds fall into the first row.
          breakIndexs[x] = i;
          // Upper bounds are exclusive, matching the "less than" column header.
          colourValue = uBound[x];

          // if last item then count past hi
          if(x == breakIndexs.Length - 1)
          {
            // Raising the last bound by one includes values equal to the top bound. Upper bounds
            // 10, 20, 30 over values 5, 12, 15, 30 give breaks 0, 1, 3 and counts 1, 2, 1.
            colourValue++;
          }

          while(i < values.Length && values[i] < colourValue)
          {
            count++;
            i++;
          }

          // With no values this divides zero by zero and the percent becomes NaN.
          percent = (double)count / (double)values.Length;
          _rangeTable.Rows[x][_columnPercent] = percent * 100;
          _rangeTable.Rows[x][_columnCount] = count;
        }
      }
      return breakIndexs;
    }

    /// <summary>
    /// Called with null args by buttonRemove_Click; the args are not used. Text columns are handled
    /// before the delete, in dataGridView_UserDeletingRow.
    /// </summary>
    private void dataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
    {
      // if the user did it manually we need to update out numbers!
      if(_dataItem.Table.Columns[_field].DataType != typeof(string))
      {
        _breakIndexs = CreateCustomFromGrid(_dataItem, _field, _subQuery, _formatType, out _points);
      }
    }

    private void dataGridView_UserDeletingRow(object sender, System.Windows.Forms.DataGridViewRowCancelEventArgs e)
    {
      // if group, we need to remove custom colorings
      if(_dataItem.Table.Columns[_field].DataType == typeof(string))
      {
        List<int> list = new List<int>();
        list.AddRange(_breakIndexs);
        // Runs while e.Row.Index still names the row being deleted. Removing that break merges the
        // deleted row's points into the previous row: breaks [0, 4, 9] become [0, 9], so row 0 now
        // sizes points 0 to 8.
        list.RemoveAt(e.Row.Index);
        _breakIndexs = list.ToArray();
      }
    }

    private void buttonHelp_Click(object sender, EventArgs e)
    {
      // Opens a topic by id from the help file whose path the host application provides.
      Help.ShowHelp (this, GraphingForm.Instance.MapInfoConnection.HelpPath(), HelpNavigator.TopicId, "601043");
    }

    private void buttonLoad_Click(object sender, EventArgs e)
    {
      OpenFileDialog diag = new OpenFileDialog();
      diag.Title = Resource.LabelOpenLegend;
      diag.Filter = Resource.FileSpec_Legend_Size;

      if(diag.ShowDialog() == DialogResult.OK)
      {
        // A loaded preset is added only to the combo, not to _presets. Selecting it runs
        // CreateAuto, whose table merge fills the rows.
        LegendCreationMethod item = LegendCreationMethod.Load(diag.FileName);
        if(item != null)
        {
          item.Name = Path.GetFileNameWithoutExtension(diag.FileName);
          int index = comboBoxMethod.Items.Add(item);
          comboBoxMethod.SelectedIndex = index;
        }
      }
    }

    private void buttonSave_Click(object sender, EventArgs e)
    {
      LegendCreationMethod preset = (LegendCreationMethod)comboBoxMethod.SelectedItem;

      if(preset != null)
      {
        SaveFileDialog diag = new SaveFileDialog();
        diag.Title = Resource.LabelSaveLegend;
        diag.Filter = Resource.FileSpec_Legend_Size;
        // The default file name joins the column and the grouping type, for example
        // "Height_Linear".
        diag.FileName =comboBoxColumns.Text + "_" + preset.SizeType.ToString();

        if(diag.ShowDialog() == DialogResult.OK)
        {
          LegendCreationMethod p = new LegendCreationMethod(preset);
          // The copy is given the live range table, so what gets saved is the grid as it stands,
          // custom edits included.
          p.DataTable = _rangeTable;
          p.Save(diag.FileName);
        }
      }
    }
  }
}
