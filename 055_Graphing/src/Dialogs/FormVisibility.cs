/*
 * Builds a table of value ranges for one column of the current data table and, on Apply, turns
 * those ranges into groups of point keys for VisibilityManager. On load the column and method
 * combo boxes are filled and the filtered points are cached. Any change of column or method runs
 * CreateAuto, which clears _rangeTable, has AdvCalcEngine refill it through the AddRow callback,
 * and keeps the returned break indices and ordered points. Editing bounds or deleting rows
 * recomputes counts and breaks through CreateCustomFromGrid instead. Row i of _rangeTable,
 * _breakIndexs[i] and the slice of _points that starts there must stay aligned, because
 * ApplyVisibility pairs them by index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Galrono.Core;
using Galrono.Graph.PointData;
using Galrono.Windows;
using Graphing.Properties;

namespace Graphing.Dialogs
{
	public partial class FormVisibility : Form
	{
        /// <summary>
        /// Data source of the grid; each row is one bucket, in the same order as _breakIndexs.
        /// </summary>
        readonly DataTable _rangeTable = new DataTable("Method Details");
        /// <summary>
        /// Index 0 must stay the custom entry, because SetCustom selects the custom method by
        /// index.
        /// </summary>
        readonly List<LegendCreationMethod> _presets = new List<LegendCreationMethod>();

        /// <summary>
        /// These are static because the static SetupDataTableStructure uses them; the grid columns
        /// bind to the same names through DataPropertyName.
        /// </summary>
        static string _columnDesc  = "Description";
        static string _columnLBound = "LowerBound";
        static string _columnUBound = "UpperBound";
        static string _columnCount  = "Count";
        static string _columnPercent  = "Percent";

        /// <summary>
        /// Cleared after the first warning, so the group warning appears at most once per dialog
        /// instance.
        /// </summary>
        bool _showGroupWarning = true;

        DataManagerItem _dataItem;
        /// <summary>
        /// For each bucket, the index in _points of its first point; the bucket runs up to the next
        /// break, or to the end of the list for the last one.
        /// </summary>
        int[] _breakIndexs;
        IEnumerable<IPointData> _points;
        /// <summary>
        /// Group type of the last CreateAuto run; CreateCustomFromGrid uses it to choose between
        /// percentile counting and value counting.
        /// </summary>
        GroupType _formatType;
        /// <summary>
        /// Computed once in Load from _filter; CreateAuto does nothing while this is null.
        /// </summary>
        IEnumerable<IPointData> _filteredPoints;

        /// <summary>
        /// Set by the caller before the dialog is shown; a non-empty _group makes Apply run once
        /// per OR term of _subQuery.
        /// </summary>
        string _filter = "";
        string _group  = "";
        string _field;
        /// <summary>
        /// Written by CreateAuto, so after the dialog closes it reports the type actually used,
        /// which is Group for string columns whatever the preset.
        /// </summary>
        GroupType _method;
        int _range;
		string _subQuery = "";

        public string Field      { get { return _field; }      set { _field = value;} }
        public GroupType Method      { get { return _method; }      set { _method = value;} }
        public int    Range      { get { return _range; }      set { _range = value;} }
        public string Filter     { get { return _filter; }     set { _filter = value;} }
        public string Group      { get { return _group; }      set { _group = value;} }
		public string SubQuery   { get { return _subQuery; }   set { _subQuery = value;} }

        public int[] BreakIndexs { get { return _breakIndexs; } }

        public IEnumerable<IPointData> Points { get { return _points; } }

        /// <summary>
        /// InitializeComponent must run before SetupDataGrid, because SetupDataGrid adds columns to
        /// dataGridView.
        /// </summary>
        public FormVisibility()
        {
            InitializeComponent();
            // Range holds the bucket count; CreateAuto passes its absolute value. A zero or
            // negative Range also locks the preset against Add and Remove, so Percentile -4 builds
            // 4 fixed buckets while Percentile 5 can be resized.
            _presets.Add(new LegendCreationMethod(Resource.VisibilityCustom, GroupType.Unknown, -1));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityLinear, GroupType.Linear, 10));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityRank, GroupType.Rank, 32));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityGroup, GroupType.Group, 0));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityLog, GroupType.Log, 10));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityExp, GroupType.Exponential, 10));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityMean, GroupType.Mean, 0));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityStdDev, GroupType.StandardDeviation, 0));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityPercent4, GroupType.Percentile, -4));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityPercent5, GroupType.Percentile, -5));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityPercent10, GroupType.Percentile, -10));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityPercentAdj, GroupType.Percentile, 5));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityUTale6, GroupType.UpperTail, -6));
            _presets.Add(new LegendCreationMethod(Resource.VisibilityUTale8, GroupType.UpperTail, -8));
            SetupDataGrid();
        }

        /// <summary>
        /// Adds the five bucket columns; a second call on the same table throws, because DataTable
        /// rejects duplicate column names.
        /// </summary>
        public static void SetupDataTableStructure(DataTable table)
        {
            table.Columns.Add(_columnDesc, typeof(string));
            table.Columns.Add(_columnLBound, typeof(double));
            table.Columns.Add(_columnUBound, typeof(double));
            table.Columns.Add(_columnCount, typeof(int));
            table.Columns.Add(_columnPercent, typeof(double));
        }

        /// <summary>
        /// The bound headers "&gt;=" and "&lt;" describe half-open ranges, lower inclusive and
        /// upper exclusive, which matches the strict &lt; test in CreateCustomFromGrid.
        /// </summary>
        private void SetupDataGrid()
        {
            SetupDataTableStructure(_rangeTable);

            var columnDesc = new DataGridViewTextBoxColumn
            {
                DataPropertyName = _columnDesc,
                Name = _columnDesc,
                HeaderText = "Description",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
            };
            dataGridView.Columns.Add(columnDesc);

            var columnLower = new DataGridViewTextBoxColumn
            {
                DataPropertyName = _columnLBound,
                Name = _columnLBound,
                HeaderText = ">=",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Width = 50
            };
            dataGridView.Columns.Add(columnLower);

            var columnUpper = new DataGridViewTextBoxColumn
            {
                DataPropertyName = _columnUBound,
                Name = _columnUBound,
                HeaderText = "<",
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Width = 50
            };
            dataGridView.Columns.Add(columnUpper);

            // Count and percent are read-only because the code recomputes them from the bounds.
            var columnCount = new DataGridViewTextBoxColumn
            {
                DataPropertyName = _columnCount,
                Name = _columnCount,
                HeaderText = "Count",
                ReadOnly = true,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Width = 70
            };
            dataGridView.Columns.Add(columnCount);

            var columnPercent = new DataGridViewTextBoxColumn
            {
                DataPropertyName = _columnPercent,
                Name = _columnPercent,
                HeaderText = " % ",
                ReadOnly = true,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Width = 50
            };
            dataGridView.Columns.Add(columnPercent);

            dataGridView.DataSource = _rangeTable;
        }

        /// <summary>
        /// Setting the column selection raises comboBoxColumns_SelectedIndexChanged while the
        /// method box is still empty, so CreateAuto returns early; the table is first built at the
        /// SelectedIndex = 0 below, once _filteredPoints exists.
        /// </summary>
        private void FormVisibility_Load(object sender, EventArgs e)
        {
            _dataItem = DataManager.Instance.CurrentTable;
            if (_dataItem != null)
            {
                foreach (IColumnInfo col in _dataItem.Table.Columns)
                {
                    comboBoxColumns.Items.Add(col.Name);
                }
                // If _field is null or names no column, the selection stays at -1 and falls back
                // to the first column.
                comboBoxColumns.SelectedItem = _field;
                if (comboBoxColumns.SelectedIndex < 0)
                {
                    comboBoxColumns.SelectedIndex = 0;
                }
                foreach (var method in _presets)
                {
                    comboBoxMethod.Items.Add(method);
                }
                _filteredPoints = DataOperations.FilteredPoints(_dataItem, _filter); 
                // Index 0 is the custom preset: for numeric columns CreateAuto matches no case and
                // leaves the grid empty, and for string columns it still builds groups.
                comboBoxMethod.SelectedIndex = 0;
            }
		    // A non-empty sub-query only changes the title through a resource format string.
		    if (_subQuery.Length > 0)
		    {
			    this.Text = string.Format(Resource.LabelAdvDataSubset_0, this.Text);
		    }
        }
		
		/// <summary>
		/// Preset methods grow by one bucket and are rebuilt. Custom mode appends a row that starts
		/// at the last upper bound and is one unit wide, for example 25 to 26 after a row ending at
		/// 25.
		/// </summary>
		private void buttonAdd_Click(object sender, EventArgs e)
		{
			LegendCreationMethod method = comboBoxMethod.SelectedItem as LegendCreationMethod;
			
			if (method != null && method.SizeType != GroupType.Unknown)
			{
				if (method.Range <= 0)
				{
					Util.AlertUser(Resource.ErrorCannotAdjustRanges);
					return;
				}
				// This changes the shared preset object in _presets, so the new count remains if
				// the preset is selected again later.
				method.Range += 1;
				CreateAuto(_dataItem, _field, _subQuery, method);
			}
			else
			{	
				double newLowerBound = 0;
				SetCustom();
				if (_rangeTable.Rows.Count > 0)
				{
                    newLowerBound = Convert.ToDouble(_rangeTable.Rows[_rangeTable.Rows.Count - 1][_columnUBound]);
				}
				try
				{
					// Count and percent start at zero, and _breakIndexs is not rebuilt here; both
					// update when a bound cell is edited.
					AddRow(Resource.LabelAdvNewItem, newLowerBound, newLowerBound + 1, 0, 0);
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
                LegendCreationMethod method = comboBoxMethod.SelectedItem as LegendCreationMethod;
                if (method != null && method.SizeType != GroupType.Unknown)
                {
                    if (method.Range <= 0)
                    {
                        Util.AlertUser(Resource.ErrorCannotAdjustRanges);
                        return;
                    }
                    // Range never drops below 1, so removing from a one-bucket preset only
                    // rebuilds it.
                    if (method.Range > 1)
                    {
                        method.Range -= 1;
                    }
                    CreateAuto(_dataItem, _field, _subQuery, method);
                }
                else
                {
                    SetCustom();
                    // A programmatic delete raises neither UserDeletingRow nor UserDeletedRow, so both run here.
                    dataGridView_UserDeletingRow(this, new DataGridViewRowCancelEventArgs(dataGridView.SelectedRows[0]));
                    _rangeTable.Rows[dataGridView.SelectedRows[0].Index].Delete();
                    dataGridView_UserDeletedRow(this, null);
                }
            }
        }

        /// <summary>
        /// _breakIndexs and _points are left unchanged; with no rows, ApplyVisibility still sizes
        /// its arrays from the breaks but fills no slot.
        /// </summary>
        private void buttonRemoveAll_Click(object sender, EventArgs e)
        {
            _rangeTable.Rows.Clear();
            SetCustom();
        }
		
        /// <summary>
        /// Every item is a LegendCreationMethod, so the cast holds; with no selection it passes
        /// null, and CreateAuto returns.
        /// </summary>
        private void comboBoxMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            CreateAuto(_dataItem, _field, _subQuery, (LegendCreationMethod) comboBoxMethod.SelectedItem);
        }
		
        private void comboBoxColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
			// _field follows the combo box, so every later recompute and Apply uses the new
			// column.
			_field = comboBoxColumns.SelectedItem.ToString();
            CreateAuto(_dataItem, _field, _subQuery, (LegendCreationMethod) comboBoxMethod.SelectedItem);
        }

        /// <summary>
        /// A change of index raises SelectedIndexChanged and runs CreateAuto with the custom
        /// preset, which keeps hand-edited rows for numeric columns. If the index is already 0, no
        /// event is raised.
        /// </summary>
        private void SetCustom()
        {
            comboBoxMethod.SelectedIndex = 0;
        }

		/// <summary>
		/// Regenerates rows, breaks and ordered points for one preset. It does nothing when the
		/// item, field, preset or cached points are missing.
		/// </summary>
		private void CreateAuto(DataManagerItem item, string field, string subQuery, LegendCreationMethod preset)
        {
            var formatType = GroupType.Unknown;
            if (item == null || field == null || field.Length < 1 || preset == null || _filteredPoints == null)
            {
                return;
            }
            // Makes the bound columns visible again, because the Group case hides them.
            for (int i = 0; i < dataGridView.Columns.Count; i++)
            {
                dataGridView.Columns[i].Visible = true;
            }
            // String columns can only be grouped by distinct value, so the preset type is ignored
            // for them.
            if (item.Table.Columns[field].DataType == typeof(string))
            {
                formatType = GroupType.Group;
            }
            else
            {
                formatType = preset.SizeType;
            }
            _method = formatType;
            // GroupType.Unknown (custom) matches no case, so rows, _breakIndexs and _points keep
            // their previous values.
            switch (formatType)
            {
                case GroupType.Linear:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), LinearSizeType.Value, out _points, AddRow);
                    break;
                case GroupType.Group:
                    _rangeTable.Rows.Clear();
                    dataGridView.Columns[_columnLBound].Visible = false;
                    dataGridView.Columns[_columnUBound].Visible = false;
                    _breakIndexs = AdvCalcEngine.GroupGroup(item, _filteredPoints, field, subQuery, out _points, AddRow);
                    break;
                case GroupType.Log:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), LinearSizeType.Log, out _points, AddRow);
                    break;
                case GroupType.Exponential:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupLinear(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), LinearSizeType.Exp, out _points, AddRow);
                    break;
                case GroupType.Mean:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupMean(item, _filteredPoints, field, subQuery, out _points, AddRow);
                    break;
                case GroupType.Percentile:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupPercentile(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), out _points, AddRow);
                    break;
                case GroupType.StandardDeviation:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupStdDev(item, _filteredPoints, field, subQuery, out _points, AddRow);
                    break;
                case GroupType.UpperTail:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupUpperTail(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), out _points, AddRow);
                    break;
                case GroupType.Rank:
                    _rangeTable.Rows.Clear();
                    _breakIndexs = AdvCalcEngine.GroupRank(item, _filteredPoints, field, subQuery, Math.Abs(preset.Range), out _points, AddRow);
                    break;
            }
			// A preset loaded from a file brings its own rows, which replace the computed ones,
			// while _breakIndexs still comes from the switch. Merge adds columns missing from the
			// target, so a stored Size column is dropped again because the grid has no place for
			// it.
			if (preset.DataTable != null)
			{
				_rangeTable.Rows.Clear();
				_rangeTable.Merge(preset.DataTable, false);
				if (_rangeTable.Columns.IndexOf("Size") >= 0)
				{
					_rangeTable.Columns.Remove("Size");
				}
			}
            _formatType = formatType;
        }
        
        /// <summary>
        /// AddRow is the callback AdvCalcEngine calls once per bucket. Bounds are rounded to 3
        /// decimals, and the percent arrives as a fraction and is stored as a percentage: 0.12345
        /// becomes 12.3.
        /// </summary>
        private void AddRow(string description, double lowerBound, double upperBound, double percent, int count)
        {
        	// Any failure drops that single row without stopping the engine's loop.
        	try
        	{
	            DataRow row = _rangeTable.NewRow();
	            row[_columnDesc] = description;
	            row[_columnLBound] = Math.Round(lowerBound, 3);
	            row[_columnUBound] = Math.Round(upperBound, 3);
	            row[_columnPercent] = Math.Round(percent * 100, 1);
	            row[_columnCount] = count;
	            _rangeTable.Rows.Add(row);
        	}
        	catch {}
        }

        private void applyBtn_Click(object sender, EventArgs e)
        {
            // With a group set, _subQuery is split on " OR ": "A OR B" gives "A" and "B". Each
            // part is rebuilt and applied in turn, so the last part's groups are what
            // VisibilityManager holds at the end. An empty sub-query gives a single empty part.
            if (_group.Length > 0)
            {
                var method = (LegendCreationMethod)comboBoxMethod.SelectedItem;
                var sql = _subQuery.Replace(" OR ", "|");
                var parts = sql.Split('|');
                foreach (var part in parts)
                {
                    CreateAuto(_dataItem, _field, part, method);
                    ApplyVisibility(_points, _breakIndexs);
                }
            }
            else
            {
                ApplyVisibility(_points, _breakIndexs);
            }
        }

        /// <summary>
        /// Builds, for each bucket that has a row, an array of point keys taken from the slice
        /// between consecutive breaks. For example, breaks {0, 3, 7} over 10 points take 3, 4 and 3
        /// keys. Names and groups are set on VisibilityManager before UpdateVisibility is called.
        /// </summary>
        private bool ApplyVisibility(IEnumerable<IPointData> points, int[] breakIndexs)
        {
            bool applied = false;
            if (points == null || breakIndexs == null || _dataItem == null)
            {
                return applied;
            }
            var cursor = new WaitCursor();
            int start = 0;
            int end;
            var newGroupings = new object[breakIndexs.Length];
            var newGroupNames = new object[breakIndexs.Length];
            var ptList2 = new List<IPointData>(points);
            for (int i = 0; i < breakIndexs.Length; i++)
            {
                // Breaks without a matching row leave both their name and their group slot null.
                if (_rangeTable.Rows.Count > i)
                {
                    newGroupNames[i] = _rangeTable.Rows[i][_columnDesc];
                    start = breakIndexs[i];
                    if (i < breakIndexs.Length - 1)
                    {
                        end = breakIndexs[i + 1];
                    }
                    else
                    {
                        end = ptList2.Count;
                    }
                    var subList = new int[end - start + 1];
                    newGroupings[i] = subList;
                    for (int j = start; j < end; j++)
                    {
                        subList[j - start] = ptList2[j].Key;
                    }
                }
            }
            VisibilityManager.Instance.VisibleGroupingsNames = newGroupNames;
            VisibilityManager.Instance.VisibleTable = _dataItem.Table.Name;
            VisibilityManager.Instance.VisibleField = _field;
            VisibilityManager.Instance.VisibleGroupings = newGroupings;
            VisibilityManager.Instance.UpdateVisibility(true, _dataItem.Table.Name, _field, 0);
            applied = true;
            return applied;
        }

        /// <summary>
        /// Columns 1 and 2 are the lower and upper bounds, in the order SetupDataGrid added them;
        /// editing a description recomputes nothing.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1 || e.ColumnIndex == 2)
            {
                _breakIndexs = CreateCustomFromGrid(_dataItem, _field, _subQuery, _formatType, out _points);
            }
        }

        /// <summary>
        /// Only upper bounds are read: each bucket runs from the previous row's upper bound to its
        /// own. The method writes count and percent back into the rows and returns the new break
        /// indices, with the ordered points through the out parameter.
        /// </summary>
        private int[] CreateCustomFromGrid(DataManagerItem table, string field, string subQuery, GroupType type, out IEnumerable<IPointData> points)
        {
            var bounds = new double[_rangeTable.Rows.Count];
            int i = 0;
            int count;
            double percent;
            int[] breaks = new int[_rangeTable.Rows.Count];
            int totalCount = table.Table.RowCount;

            // The warning is shown once, but the recompute goes on.
            if (_group.Length > 0)
            {
                if (_showGroupWarning)
                {
                    Util.AlertUser(Resource.WarningNoCustumStyleOnGroups);
                    _showGroupWarning = false;
                }
            }

            i = 0;
            for (; i < _rangeTable.Rows.Count; i++)
            {
                bounds[i] = Convert.ToDouble(_rangeTable.Rows[i][_columnUBound]);
            }

            // Counts in this branch are relative to the filtered points. The last row runs up to
            // that total.
            if (type == GroupType.Percentile)
            {
                breaks = AdvCalcEngine.GetPercentileBreaks(table, _filteredPoints, field, subQuery, bounds, out points, null);
                totalCount = points.Count();
                for (int j = 0; j < breaks.Length; j++)
                {
                    if (j < breaks.Length - 1)
                    {
                        count = breaks[j + 1] - breaks[j];
                    }
                    else
                    {
                        count = totalCount - breaks[j];
                    }
                    percent = (double)count / (double)totalCount;
                    _rangeTable.Rows[j][_columnPercent] = percent * 100;
                    _rangeTable.Rows[j][_columnCount] = count;
                }
            }
            else
            {
                // Example: upper bounds {10, 20} and values {2, 5, 10, 15, 19.5}. After the shim
                // the bounds are {10, 21}; bucket 0 takes 2 and 5 (break 0, 40%), and bucket 1
                // takes 10, 15 and 19.5 (break 2, 60%).
                if (bounds.Length > 0)
                {
                    bounds[bounds.Length - 1] += 1; // Shim to make the last bucket include the last value (just below the real max) 
                }
                // This branch reads points by _filter alone, so subQuery and _filteredPoints do
                // not affect these counts.
                points = DataOperations.OrderedFilteredPoints(table, field, _filter);
                var vals = DataOperations.GetValues(points, field, false);
                i = 0;
                for (int j = 0; j < breaks.Length; j++)
                {
                    count = 0;
                    breaks[j] = i;
                    double upper = bounds[j];
                    // A single forward pass, so it needs vals in ascending order. Values at or
                    // above the last shimmed bound fall into no bucket.
                    while (i < vals.Length && vals[i] < upper)
                    {
                        count++;
                        i++;
                    }
                    // With no values this is 0.0 / 0.0, which gives NaN. Unlike AddRow, the
                    // percentage is stored unrounded.
                    percent = (double)count / (double)vals.Length;
                    _rangeTable.Rows[j][_columnPercent] = percent * 100;
                    _rangeTable.Rows[j][_columnCount] = count;
                }
            }
            return breaks;
        }

        /// <summary>
        /// String columns cannot be rebuilt from bounds; for them the break was already dropped in
        /// UserDeletingRow. The event args are not used, so the Remove button passes null.
        /// </summary>
        private void dataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (_dataItem.Table.Columns[_field].DataType != typeof(string))
            {
                _breakIndexs = CreateCustomFromGrid(_dataItem, _field, _subQuery, _formatType, out _points);
            }
        }

        /// <summary>
        /// This runs before the row goes, so e.Row.Index still names the break to drop, which keeps
        /// the breaks aligned with the remaining group rows.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (_dataItem.Table.Columns[_field].DataType == typeof(string))
            {
                var list = new List<int>();
                list.AddRange(_breakIndexs);
                list.RemoveAt(e.Row.Index);
                _breakIndexs = list.ToArray();
            }
        }

        /// <summary>
        /// Opens a fixed help topic, using the help path supplied by the connection that
        /// GraphingForm holds.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, GraphingForm.Instance.MapInfoConnection.HelpPath(), HelpNavigator.TopicId, "601044");
        }

        /// <summary>
        /// The loaded method is named after its file and added to the combo box only, not to
        /// _presets. Selecting it runs CreateAuto, which merges its stored table.
        /// </summary>
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            var openDlg = new OpenFileDialog();
            openDlg.Title = Resource.LabelOpenLegend;
            openDlg.Filter = Resource.FileSpec_Legend_Visibility;
            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                var method = LegendCreationMethod.Load(openDlg.FileName);
                if (method != null)
                {
                    method.Name = Path.GetFileNameWithoutExtension(openDlg.FileName);
                    int added = comboBoxMethod.Items.Add(method);
                    comboBoxMethod.SelectedIndex = added;
                }
            }
        }

        /// <summary>
        /// Saves a copy of the selected preset that carries the current rows, so custom edits are
        /// stored. The default file name is column plus type, for example "Price_Linear".
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            var formatType = comboBoxMethod.SelectedItem as LegendCreationMethod;
            if (formatType != null)
            {
                var saveDlg = new SaveFileDialog();
                saveDlg.Title = Resource.LabelSaveLegend;
                saveDlg.Filter = Resource.FileSpec_Legend_Visibility;
                saveDlg.FileName = comboBoxColumns.Text + "_" + formatType.SizeType;
                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    var modified = new LegendCreationMethod(formatType);
                    modified.DataTable = _rangeTable;
                    modified.Save(saveDlg.FileName);
                }
            }
        }
    }
}
