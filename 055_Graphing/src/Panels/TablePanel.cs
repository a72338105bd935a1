using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// The table panel: the columns of every open table, one group per table. Choosing a column
    /// makes its table the current one; derived columns are added from here.
    /// </summary>
    public class TablePanel : ListView
    {
        public TablePanel()
        {
            View = View.List;
            // Keeps the chosen columns highlighted while the panel does not have focus.
            HideSelection = false;
            ShowGroups = true;
            SmallImageList = new ImageList();
            // The image keys are the assignment names, so SetAssignment can use the assignment
            // itself as ImageKey.
            SmallImageList.Images.Add("X", Properties.Resources.X);
            SmallImageList.Images.Add("Y", Properties.Resources.Y);
            SmallImageList.Images.Add("Z", Properties.Resources.Z);
            SmallImageList.Images.Add("Group", Properties.Resources.group);
            SmallImageList.Images.Add("Filter", Properties.Resources.filter);
            SmallImageList.Images.Add("Order", Properties.Resources.SortHS);
            SelectedIndexChanged += TablePanel_SelectedIndexChanged;
            // These events may be raised off the UI thread; UpdateFieldList moves itself onto the
            // UI thread.
            DataManager.Instance.OnTableOpened += (s, e) => UpdateFieldList();
            DataManager.Instance.OnTableStructureChanged += (s, e) => UpdateFieldList();
            DataManager.Instance.OnTableClosed += (s, e) => UpdateFieldList();
        }

        /// <summary>The name of the current table, or "" when none is open.</summary>
        public string CurrentTable
        {
            get
            {
                DataManagerItem item = DataManager.Instance.CurrentTable;
                return item == null ? string.Empty : item.Table.Name;
            }
        }

        /// <summary>The chosen columns of the current table.</summary>
        public string[] SelectedColumns
        {
            get
            {
                return SelectedItems.Cast<ListViewItem>()
                    .Where(i => i.Group != null && i.Group.Name == CurrentTable)
                    .Select(i => i.Name).ToArray();
            }
        }

        private void TablePanel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first chosen column decides which table becomes current.
            if (SelectedItems.Count == 0 || SelectedItems[0].Group == null)
                return;
            DataManagerItem item = DataManager.Instance[SelectedItems[0].Group.Name];
            if (item != null && item != DataManager.Instance.CurrentTable)
                DataManager.Instance.CurrentTable = item;
        }

        /// <summary>Lists the columns of the open tables again.</summary>
        public void UpdateFieldList()
        {
            // BeginInvoke returns at once, so a caller on another thread does not wait for the
            // rebuild.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)UpdateFieldList);
                return;
            }
            // Items.Clear drops the assignments kept in the Tags, so they are saved first under
            // "table\ncolumn" and given back to columns that still exist. Assignments of closed
            // tables or removed columns are dropped.
            Dictionary<string, string> assigned = new Dictionary<string, string>();
            foreach (ListViewItem item in Items)
                if (item.Tag is string && item.Group != null)
                    assigned[item.Group.Name + "\n" + item.Name] = (string)item.Tag;
            BeginUpdate();
            Items.Clear();
            Groups.Clear();
            // Iterates over a copy of the open tables.
            foreach (DataManagerItem item in DataManager.Instance.Items.ToArray())
            {
                // The group's name is the table name; the selection handler and SelectedColumns
                // look tables up by it.
                ListViewGroup group = new ListViewGroup(item.Table.Name, item.Table.Name);
                Groups.Add(group);
                for (int i = 0; i < item.Table.Columns.Count; i++)
                {
                    string name = item.Table.Columns[i].Name;
                    ListViewItem column = new ListViewItem(name, group);
                    // Name stays the plain column name while Text gains an " [X]" style suffix;
                    // lookups use Name.
                    column.Name = name;
                    string assignment;
                    if (assigned.TryGetValue(item.Table.Name + "\n" + name, out assignment))
                        SetAssignment(column, assignment);
                    Items.Add(column);
                }
            }
            EndUpdate();
        }

        /// <summary>Marks the chosen columns with an axis (X, Y, Z, Group, Filter, Order; null clears).</summary>
        public void Assign(string assignment)
        {
            foreach (ListViewItem item in SelectedItems)
            {
                // Z, group, filter and order take one field per table.
                if (assignment != null && assignment != "X" && assignment != "Y")
                    foreach (ListViewItem other in Items)
                        if (other.Group == item.Group && (string)other.Tag == assignment)
                            SetAssignment(other, null);
                // With several columns chosen and a one-per-table axis, only the last of them
                // keeps it.
                SetAssignment(item, assignment);
            }
        }

        private void SetAssignment(ListViewItem item, string assignment)
        {
            item.Tag = assignment;
            // An empty key shows no image.
            item.ImageKey = assignment ?? string.Empty;
            item.Text = assignment == null ? item.Name : string.Format("{0} [{1}]", item.Name, assignment);
        }

        /// <summary>The columns of a table by their axis.</summary>
        public Dictionary<string, List<string>> Assignments(string table)
        {
            Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
            foreach (ListViewItem item in Items)
            {
                string assignment = item.Tag as string;
                // An axis without columns has no key in the result rather than an empty list.
                if (assignment == null || item.Group == null || item.Group.Name != table)
                    continue;
                if (!result.ContainsKey(assignment))
                    result[assignment] = new List<string>();
                result[assignment].Add(item.Name);
            }
            return result;
        }

        /// <summary>Clears the axis marks of all columns.</summary>
        public void ClearAllNodeImages()
        {
            // Clears the assignments themselves, not only the images.
            foreach (ListViewItem item in Items)
                SetAssignment(item, null);
        }

        /// <summary>Adds a column of the current table calculated from an expression the user gives (expression as the start).</summary>
        public void AddDerrivedColumn(string expression)
        {
            DataManagerItem item = DataManager.Instance.CurrentTable;
            if (item == null)
            {
                Util.AlertUser(Resource.NoCurrentTableSet);
                return;
            }
            // InputBox returns an empty string on Cancel, which ends the command.
            string name = Microsoft.VisualBasic.Interaction.InputBox("Name of the new column:", Application.ProductName, "Derived");
            if (string.IsNullOrEmpty(name))
                return;
            expression = Microsoft.VisualBasic.Interaction.InputBox("Expression (columns as [name]):", Application.ProductName, expression);
            if (string.IsNullOrEmpty(expression))
                return;
            AddColumn(item, name, expression);
            UpdateFieldList();
        }

        /// <summary>Adds one calculated column per column named, from an expression format ({0} is the column).</summary>
        public void AddDerrivedColumns(string[] columnNames, string expressionFormat)
        {
            DataManagerItem item = DataManager.Instance.CurrentTable;
            if (item == null)
                return;
            // The format must contain '('; the function name is the text before it. For example
            // "Log([{0}])" with column Depth gives the column Depth_Log with the expression
            // "Log([Depth])".
            string function = expressionFormat.Substring(0, expressionFormat.IndexOf('('));
            foreach (string column in columnNames)
                AddColumn(item, string.Format("{0}_{1}", column, function), string.Format(expressionFormat, column));
            UpdateFieldList();
        }

        private static bool AddColumn(DataManagerItem item, string name, string expression)
        {
            // A column of that name already present is reused and its values are recalculated;
            // only a new column is typed double.
            if (item.Table.Columns.IndexOf(name) < 0)
                item.Table.Columns.Add(name, typeof(double));
            DynamicColumn column = new DynamicColumn(item.Table, name);
            if (!column.Init(expression))
            {
                // A failed expression shows the parser's errors and the caller gets false.
                item.Table.Columns.Remove(name);
                Util.AlertUser(column.Errors);
                return false;
            }
            column.UpdateColumn(GraphingForm.Progress);
            return true;
        }

        /// <summary>
        /// Adds preconditioned copies of columns (pairs of column and new name): negative values
        /// (below detection) become half their size, and values that are not numbers become null.
        /// </summary>
        public void AddNullHandlingColumn(KeyValuePair<string, string>[] columns)
        {
            DataManagerItem item = DataManager.Instance.CurrentTable;
            if (item == null)
                return;
            // Key is the source column and Value the new column's name; an existing column of that
            // name is reused.
            foreach (KeyValuePair<string, string> pair in columns)
            {
                if (item.Table.Columns.IndexOf(pair.Value) < 0)
                    item.Table.Columns.Add(pair.Value, typeof(double));
                DynamicColumn column = new DynamicColumn(item.Table, pair.Value);
                // Marks the column in its metadata as a null-handling column.
                item.Table.Columns[pair.Value].ExtendedProperties[DynamicColumn.NULL_HANDLING_COLUMN] = true;
                column.InitNullHandling(pair.Value, pair.Key, false, string.Empty, true, "-0.5", true, string.Empty,
                    false, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty, false, typeof(double), string.Empty);
                column.UpdateColumn(GraphingForm.Progress);
            }
            // The list is rebuilt once, after all the columns have been added.
            UpdateFieldList();
        }
    }
}
