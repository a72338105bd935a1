using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.Editors;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// Shows the points of a table a group at a time (by value, date bin, time span or chosen
    /// text), steps or plays through the groups, and tells the ribbon its state.
    /// </summary>
    public class VisibilityManager
    {
        /// <summary>
        /// Unique shows only the selected group; AllBelow shows groups 0 to the selected one;
        /// AllAbove shows the selected group to the last.
        /// </summary>
        public enum VisibilityFilter { Unique, AllBelow, AllAbove }

        /// <summary>
        /// Created on the first read of Instance; every caller then shares this one object.
        /// </summary>
        private static VisibilityManager _instance;
        /// <summary>
        /// A Windows Forms timer, so Step runs on the UI thread that pumps messages, like the other
        /// calls here.
        /// </summary>
        private readonly Timer _timer = new Timer();
        /// <summary>
        /// Added to the selected index on each tick: +1 plays forward, -1 backward.
        /// </summary>
        private int _step;
        /// <summary>
        /// -1 means no group is shown; Status is then empty.
        /// </summary>
        private int _selectedGroup = -1;

        public event EventHandler OnStatusChanged;
        public event EventHandler OnNumGroupsChanged;
        public event EventHandler OnCustomGroupsSet;

        private VisibilityManager()
        {
            AnimationInterval = 1000;
            _timer.Tick += (s, e) => Step();
        }

        public static VisibilityManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new VisibilityManager();
                return _instance;
            }
        }

        public VisibilityFilter VisibilityType { get; set; }
        public string VisibleTable { get; set; }
        public string VisibleField { get; set; }
        /// <summary>Per group, the keys (int[]) of its points.</summary>
        public object[] VisibleGroupings { get; set; }
        public object[] VisibleGroupingsNames { get; set; }
        public int NumGroups { get { return VisibleGroupings == null ? 0 : VisibleGroupings.Length; } }
        public int SelectedGroup { get { return _selectedGroup; } }
        /// <summary>Milliseconds between groups when playing.</summary>
        public int AnimationInterval { get; set; }
        /// <summary>When playing, start again at the other end.</summary>
        public bool AnimationLoop { get; set; }

        public string Status
        {
            get
            {
                // Empty when nothing is selected or the index is past the current groups.
                if (_selectedGroup < 0 || _selectedGroup >= NumGroups)
                    return string.Empty;
                // Name "A" at index 2 of 7 groups gives "A (3/7)". VisibleGroupingsNames must be
                // at least as long as VisibleGroupings.
                return string.Format("{0} ({1}/{2})", VisibleGroupingsNames[_selectedGroup], _selectedGroup + 1, NumGroups);
            }
        }

        /// <summary>Lists "none" and every column of the open tables (Tag: field, table).</summary>
        public void LoadVisibilityFields(ComboBox combo)
        {
            // Combo items may only be changed on the control's own thread, so the call is re-run
            // there.
            if (combo.InvokeRequired)
            {
                combo.Invoke((MethodInvoker)delegate { LoadVisibilityFields(combo); });
                return;
            }
            combo.Items.Clear();
            // Index 0 has no Tag and stands for showing every point.
            combo.Items.Add(new ComboItem { Text = "(all visible)" });
            foreach (DataManagerItem item in DataManager.Instance.Items.ToArray())
                for (int i = 0; i < item.Table.Columns.Count; i++)
                    combo.Items.Add(new ComboItem { Text = item.Table.Name + "." + item.Table.Columns[i].Name, Tag = new[] { item.Table.Columns[i].Name, item.Table.Name } });
            combo.SelectedIndex = 0;
        }

        /// <summary>Shows all points again.</summary>
        public void SetVisibilityNormal()
        {
            // Playback stops first so no tick steps through groups that are being cleared.
            AnimateStop();
            // VisibleTable is null when no grouping is active, and then there is nothing to
            // restore.
            DataManagerItem item = VisibleTable == null ? null : DataManager.Instance[VisibleTable];
            if (item != null)
                DataOperations.SetAllVisiblity(item, true, GraphingForm.Progress);
            SetGroups(null, null, null, null);
        }

        /// <summary>
        /// Replaces the groups, storing each as an int[] of point keys with a parallel name. The
        /// selection is reset; with groups, OnNumGroupsChanged fires and group 0 is shown,
        /// otherwise only OnStatusChanged fires.
        /// </summary>
        private void SetGroups(string table, string field, IEnumerable<IGrouping<object, IPointData>> groups, Func<object, object> name)
        {
            VisibleTable = table;
            VisibleField = field;
            if (groups == null)
            {
                VisibleGroupings = null;
                VisibleGroupingsNames = null;
            }
            else
            {
                // Enumerated once so a lazy grouping or ordering does not run twice, and keys and
                // names come from the same order.
                IGrouping<object, IPointData>[] list = groups.ToArray();
                VisibleGroupings = list.Select(g => (object)g.Select(p => p.Key).ToArray()).ToArray();
                VisibleGroupingsNames = list.Select(g => name(g.Key)).ToArray();
            }
            _selectedGroup = -1;
            if (NumGroups > 0)
            {
                if (OnNumGroupsChanged != null)
                    OnNumGroupsChanged(this, EventArgs.Empty);
                UpdateVisibility(true, 0);
            }
            else if (OnStatusChanged != null)
                OnStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// An unknown table gives no points rather than null.
        /// </summary>
        private static IEnumerable<IPointData> Points(string table)
        {
            DataManagerItem item = DataManager.Instance[table];
            return item == null ? Enumerable.Empty<IPointData>() : item.Points;
        }

        /// <summary>One group per distinct value of the field, in order; false when the field has no values.</summary>
        public bool SetVisibilityUnique(string table, string field)
        {
            DataManagerItem item = DataManager.Instance[table];
            if (item == null)
                return false;
            int column = item.Table.Columns.IndexOf(field);
            // Grouped on the raw cell value. ToArray lets the empty check and SetGroups share one
            // evaluation.
            var groups = item.Points.GroupBy(p => p.DataSource[column]).OrderBy(g => g.Key, new GroupComparer()).ToArray();
            if (groups.Length == 0)
                return false;
            SetGroups(table, field, groups, k => k);
            return true;
        }

        public void SetVisibilityDateTime(string table, string field, DateTimeGrouping grouping)
        {
            // DateTime keys are named through the grouping; any other key is shown as it is.
            var groups = DataOperations.GetDateTimeGroups(Points(table), field, grouping).OrderBy(g => g.Key, new GroupComparer());
            SetGroups(table, field, groups, k => k is DateTime ? AoristicGroupedPlot.GetDescripton(k, grouping) : k);
        }

        public void SetVisibilityAoristic(string table, string field, DateTimeGrouping grouping)
        {
            // Aoristic groups keep the order DataOperations returns.
            SetGroups(table, field, DataOperations.GetDateTimeAoristicGroups(Points(table), field, grouping, false), k => k);
        }

        /// <summary>One group per chosen text value.</summary>
        public void SetVisibilityString(string table, string field, string[] selectedGroups)
        {
            DataManagerItem item = DataManager.Instance[table];
            int column = item.Table.Columns.IndexOf(field);
            // Values are compared as text. Only values in selectedGroups are kept, ordered by
            // their position there; a chosen value with no points gives no group.
            var groups = item.Points.GroupBy(p => Convert.ToString(p.DataSource[column]))
                .Where(g => selectedGroups.Contains(g.Key))
                .OrderBy(g => Array.IndexOf(selectedGroups, g.Key))
                .Select(g => g.GroupBy(p => (object)g.Key).First());
            SetGroups(table, field, groups, k => k);
        }

        /// <summary>Shows the group (or the groups up to or from it, by VisibilityType).</summary>
        public void UpdateVisibility(bool force, int group)
        {
            // Without force, asking again for the group already shown does nothing.
            if (NumGroups == 0 || (!force && group == _selectedGroup))
                return;
            // Clamped: 9 with 5 groups selects 4, and a negative index selects 0.
            _selectedGroup = Math.Max(0, Math.Min(NumGroups - 1, group));
            DataManagerItem item = DataManager.Instance[VisibleTable];
            if (item != null)
            {
                object[] visible;
                switch (VisibilityType)
                {
                    // Selected 2 gives groups 0 to 2; for AllAbove, selected 2 of 5 gives groups 2
                    // to 4.
                    case VisibilityFilter.AllBelow: visible = VisibleGroupings.Take(_selectedGroup + 1).ToArray(); break;
                    case VisibilityFilter.AllAbove: visible = VisibleGroupings.Skip(_selectedGroup).ToArray(); break;
                    default: visible = new[] { VisibleGroupings[_selectedGroup] }; break;
                }
                DataOperations.SetGroupVisibility(item, VisibleField, GraphingForm.Progress, visible);
            }
            if (OnStatusChanged != null)
                OnStatusChanged(this, EventArgs.Empty);
        }

        /// <summary>Applies groups set from outside (VisibleGroupings by the visibility dialog).</summary>
        public void UpdateVisibility(bool force, string table, string field, int group)
        {
            // VisibleGroupings and VisibleGroupingsNames are left as they are; the caller must set
            // both beforehand.
            VisibleTable = table;
            VisibleField = field;
            // Reset so any group other than -1 is applied, even without force.
            _selectedGroup = -1;
            if (OnNumGroupsChanged != null && NumGroups > 0)
                OnNumGroupsChanged(this, EventArgs.Empty);
            if (OnCustomGroupsSet != null)
                OnCustomGroupsSet(this, EventArgs.Empty);
            UpdateVisibility(force, group);
        }

        public void AnimateForward()
        {
            _step = 1;
            // A Windows Forms timer rejects intervals below 1 ms, so the interval is clamped to at
            // least 1.
            _timer.Interval = Math.Max(1, AnimationInterval);
            _timer.Start();
        }

        public void AnimateBackward()
        {
            _step = -1;
            _timer.Interval = Math.Max(1, AnimationInterval);
            _timer.Start();
        }

        public void AnimateStop()
        {
            _timer.Stop();
        }

        /// <summary>
        /// Moves one group in the _step direction; past either end it stops, or wraps when
        /// AnimationLoop is set.
        /// </summary>
        private void Step()
        {
            if (NumGroups == 0)
            {
                AnimateStop();
                return;
            }
            // With nothing selected (-1), forward gives 0, and backward gives -2, which wraps to
            // the last group or stops.
            int next = _selectedGroup + _step;
            if (next < 0 || next >= NumGroups)
            {
                if (!AnimationLoop)
                {
                    AnimateStop();
                    return;
                }
                // With 5 groups, forward from 4 wraps to 0 and backward from 0 wraps to 4.
                next = next < 0 ? NumGroups - 1 : 0;
            }
            UpdateVisibility(true, next);
        }
    }
}
