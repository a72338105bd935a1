using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>Statistics (count, minimum, maximum, mean) of the selected points of a table, per numeric column.</summary>
    public class SelectionStatPanel : UserControl
    {
        /// <summary>
        /// One row per numeric column of the table; a blank statistic means the selection has no
        /// value in that column.
        /// </summary>
        private readonly ListView _list = new ListView();

        public SelectionStatPanel()
        {
            _list.Dock = DockStyle.Fill;
            _list.View = View.Details;
            _list.FullRowSelect = true;
            foreach (string header in new[] { "Column", "Count", "Minimum", "Maximum", "Mean" })
                _list.Columns.Add(header, 70);
            Controls.Add(_list);
        }

        /// <summary>Shows the statistics of the table's selection; null clears the panel.</summary>
        public void UpdateStats(DataManagerItem item)
        {
            // The list is cleared first, so a null item or null points leaves the panel empty.
            _list.Items.Clear();
            if (item == null || item.Points == null)
                return;
            IPointData[] selected = item.Points.Selected.ToArray();
            for (short c = 0; c < item.Table.Columns.Count; c++)
            {
                if (!DataOperations.IsNumericType(item.Table.Columns[c].DataType))
                    continue;
                // NaN values are skipped, so Count is the number of selected points with a value,
                // not the size of the selection. The lambda reads the loop variable, and ToArray
                // runs it at once, so it sees this iteration's column.
                float[] values = selected.Select(p => p[c]).Where(v => !float.IsNaN(v)).ToArray();
                ListViewItem row = new ListViewItem(item.Table.Columns[c].Name);
                row.SubItems.Add(values.Length.ToString());
                // Min, Max and Average throw on an empty sequence, which is why each is guarded by
                // the length.
                row.SubItems.Add(values.Length > 0 ? values.Min().ToString("G6") : string.Empty);
                row.SubItems.Add(values.Length > 0 ? values.Max().ToString("G6") : string.Empty);
                row.SubItems.Add(values.Length > 0 ? values.Average().ToString("G6") : string.Empty);
                _list.Items.Add(row);
            }
        }
    }

    /// <summary>The relations between the open tables; a double click edits them.</summary>
    public class RelationsPanel : UserControl
    {
        private readonly ListBox _list = new ListBox();

        public RelationsPanel()
        {
            _list.Dock = DockStyle.Fill;
            // GraphingForm.Instance must exist by the time the user double clicks.
            _list.DoubleClick += (s, e) => GraphingForm.Instance.EditTableRelationships();
            Controls.Add(_list);
            ((TableRelationshipCollection)DataManager.Instance.Database.Relationships).CollectionChanged += (s, e) => UpdateList();
        }

        /// <summary>
        /// Rebuilt in full on every change of the relationship collection.
        /// </summary>
        private void UpdateList()
        {
            _list.Items.Clear();
            foreach (ITableRelation relation in DataManager.Instance.Database.Relationships)
                _list.Items.Add(string.Format("{0}: {1}.{2} - {3}.{4}", relation.Name, relation.ParentTable.Name,
                    relation.ParentColumns[0].Name, relation.ChildTable.Name, relation.ChildColumns[0].Name));
        }
    }

    /// <summary>The properties of the active graph window's display and graphs.</summary>
    public class PropertiesPanel : UserControl
    {
        private readonly ComboBox _objects = new ComboBox();
        private readonly PropertyGrid _grid = new PropertyGrid();

        public PropertiesPanel()
        {
            _objects.Dock = DockStyle.Top;
            _objects.DropDownStyle = ComboBoxStyle.DropDownList;
            _objects.SelectedIndexChanged += (s, e) =>
            {
                // With nothing selected the cast gives null, and the grid is cleared.
                KeyValuePair<string, object>? choice = _objects.SelectedItem as KeyValuePair<string, object>?;
                _grid.SelectedObject = choice.HasValue ? choice.Value.Value : null;
            };
            // Shows the pair's key (the name) instead of the pair's ToString text.
            _objects.DisplayMember = "Key";
            _grid.Dock = DockStyle.Fill;
            // Any edit redraws the last active display, whichever entry is chosen.
            _grid.PropertyValueChanged += (s, e) =>
            {
                IGraphDisplay display = GraphingForm.Instance.LastActiveGraphDisplay;
                if (display != null)
                    display.UpdateGraphs();
            };
            // The Fill grid is added before the Top combo so that docking gives the combo its
            // strip first and the grid the rest.
            Controls.Add(_grid);
            Controls.Add(_objects);
        }

        /// <summary>Lists the active display and its graphs.</summary>
        public void UpdateObjectList()
        {
            _objects.Items.Clear();
            // With no active display, the combo and the grid both stay empty.
            _grid.SelectedObject = null;
            IGraphDisplay display = GraphingForm.Instance.LastActiveGraphDisplay;
            if (display == null)
                return;
            // The display is always entry 0; an untitled display is listed as "Display". System
            // graphs are left out.
            _objects.Items.Add(new KeyValuePair<string, object>(string.IsNullOrEmpty(display.Title) ? "Display" : display.Title, display.UserProperties));
            foreach (IGraph graph in display.Graphs)
                if (!graph.System)
                    _objects.Items.Add(new KeyValuePair<string, object>(graph.Name, graph.UserProperties));
            // Setting the index raises SelectedIndexChanged, which puts the display's properties
            // in the grid.
            _objects.SelectedIndex = 0;
        }
    }
}
