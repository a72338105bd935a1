using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>A small dialog with OK and Cancel below its content.</summary>
    public class OptionsForm : Form
    {
        protected readonly Label PromptLabel = new Label();
        protected readonly Panel Content = new Panel();

        public OptionsForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 300);
            PromptLabel.Dock = DockStyle.Top;
            PromptLabel.Height = 32;
            Content.Dock = DockStyle.Fill;
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            // The buttons are anchored right, so they stay at the right edge when a subclass
            // changes ClientSize.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 6), Size = new Size(75, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 6), Size = new Size(75, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            // A false result from Accept resets DialogResult to None, which cancels the close that
            // the OK button's DialogResult would cause.
            ok.Click += (s, e) => { if (!Accept()) DialogResult = DialogResult.None; };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            // Docking is laid out from the last added control to the first. So the prompt takes
            // the top, the buttons take the bottom, and Content, added first, fills what is left.
            Controls.Add(Content);
            Controls.Add(buttons);
            Controls.Add(PromptLabel);
            // Enter clicks OK, and so runs Accept. Escape cancels.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Takes the choices; false keeps the dialog open.</summary>
        protected virtual bool Accept()
        {
            return true;
        }

        public string Prompt { get { return PromptLabel.Text; } set { PromptLabel.Text = value; } }
        public string Title { get { return Text; } set { Text = value; } }
    }

    /// <summary>Choose one or more items from a list (a double click chooses at once when AutoOK).</summary>
    public class ItemSelectForm : OptionsForm
    {
        private readonly ListBox _list = new ListBox();

        public ItemSelectForm()
        {
            _list.Dock = DockStyle.Fill;
            // Lets the docked list fill its panel exactly, instead of snapping to whole item
            // heights.
            _list.IntegralHeight = false;
            _list.DoubleClick += (s, e) =>
            {
                // A double click closes without running Accept. ItemSelectForm keeps the base
                // Accept, which always returns true.
                if (AutoOK && _list.SelectedIndex >= 0)
                    DialogResult = DialogResult.OK;
            };
            Content.Controls.Add(_list);
        }

        public string[] ItemArray
        {
            get { return _list.Items.Cast<object>().Select(i => i.ToString()).ToArray(); }
            // A null value leaves the list empty.
            set { _list.Items.Clear(); if (value != null) _list.Items.AddRange(value); }
        }

        public bool MultiSelect
        {
            get { return _list.SelectionMode == SelectionMode.MultiExtended; }
            set { _list.SelectionMode = value ? SelectionMode.MultiExtended : SelectionMode.One; }
        }

        public bool AutoOK { get; set; }
        public string[] SelectedItems { get { return _list.SelectedItems.Cast<object>().Select(i => i.ToString()).ToArray(); } }
        public int[] SelectedIndexs { get { return _list.SelectedIndices.Cast<int>().ToArray(); } }
    }

    /// <summary>Where the selection is saved: a true/false column, or a group value written into a column.</summary>
    public class SaveSelectionForm : OptionsForm
    {
        public enum SaveSelectionType { Bool, Group }

        /// <summary>
        /// The default editable style lets a new column name be typed.
        /// </summary>
        private readonly ComboBox _column = new ComboBox();
        private readonly RadioButton _bool = new RadioButton { Text = "True/false (a filter)", Checked = true };
        private readonly RadioButton _group = new RadioButton { Text = "Group value:" };
        private readonly TextBox _groupValue = new TextBox();
        private DataManagerItem _item;

        public SaveSelectionForm()
        {
            Text = "Save Selection";
            Prompt = "Column to save the selection in (a new name adds one):";
            _column.SetBounds(8, 8, 300, 21);
            _bool.SetBounds(8, 40, 300, 20);
            _group.SetBounds(8, 64, 100, 20);
            _groupValue.SetBounds(110, 64, 198, 20);
            Content.Controls.AddRange(new Control[] { _column, _bool, _group, _groupValue });
        }

        public DataManagerItem DataItem
        {
            get { return _item; }
            set
            {
                _item = value;
                _column.Items.Clear();
                // value must not be null, because its table is read at once.
                for (int i = 0; i < value.Table.Columns.Count; i++)
                    _column.Items.Add(value.Table.Columns[i].Name);
            }
        }

        public string Column { get { return _column.Text; } }
        public string Group { get { return _groupValue.Text; } }
        public SaveSelectionType Type { get { return _bool.Checked ? SaveSelectionType.Bool : SaveSelectionType.Group; } }

        protected override bool Accept()
        {
            // Only a column name is required. The group value may be empty.
            return Column.Length > 0;
        }
    }

    /// <summary>How to bin the dates of a field.</summary>
    public class FormGroupOptions : OptionsForm
    {
        protected readonly ComboBox Grouping = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public FormGroupOptions(DataManagerItem item, string filter, string field, bool visibility)
            : this(item, filter, field, visibility, Enum.GetValues(typeof(DateTimeGrouping)).Cast<DateTimeGrouping>().Where(g => g != DateTimeGrouping.Unknown))
        {
        }

        protected FormGroupOptions(DataManagerItem item, string filter, string field, bool visibility, IEnumerable<DateTimeGrouping> choices)
        {
            Text = field;
            Prompt = visibility ? string.Format("Show the points of {0} a group at a time, grouped by:", field) : string.Format("Group the dates of {0} by:", field);
            ClientSize = new Size(320, 110);
            Grouping.SetBounds(8, 8, 300, 21);
            foreach (DateTimeGrouping choice in choices)
                Grouping.Items.Add(choice);
            // Needs at least one choice, and GroupingType casts whatever is selected.
            Grouping.SelectedIndex = 0;
            Content.Controls.Add(Grouping);
        }

        public DateTimeGrouping GroupingType { get { return (DateTimeGrouping)Grouping.SelectedItem; } }
    }

    /// <summary>How to bin the time spans of an aoristic field.</summary>
    public class FormAoristicGroupOptions : FormGroupOptions
    {
        public FormAoristicGroupOptions(DataManagerItem item, string filter, string field, bool visibility)
            : base(item, filter, field, visibility, Enum.GetValues(typeof(DateTimeGrouping)).Cast<DateTimeGrouping>()
                  .Where(g => g != DateTimeGrouping.Unknown && g != DateTimeGrouping.Unique))
        {
        }
    }

    /// <summary>Which values of a text field make the groups (in the order listed).</summary>
    public class FormStringGroupOptions : OptionsForm
    {
        private readonly CheckedListBox _values = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public FormStringGroupOptions(DataManagerItem item, string filter, string field)
        {
            Text = field;
            Prompt = string.Format("Values of {0} to show a group at a time:", field);
            int column = item.Table.Columns.IndexOf(field);
            // Every distinct text value of the filtered points is listed, sorted and checked at
            // the start.
            foreach (string value in DataOperations.FilteredPoints(item, filter).Select(p => Convert.ToString(p.DataSource[column])).Distinct().OrderBy(v => v))
                _values.Items.Add(value, true);
            Content.Controls.Add(_values);
        }

        /// <summary>
        /// The checked values are returned in list order, which sets the group order.
        /// </summary>
        public string[] SelectedGroups { get { return _values.CheckedItems.Cast<string>().ToArray(); } }
    }

    /// <summary>The relations between the open tables: add (parent table and column to child table and column) or remove.</summary>
    public class FormTableRelationships : OptionsForm
    {
        private readonly ListBox _relations = new ListBox();
        private readonly ComboBox _parent = new ComboBox(), _parentColumn = new ComboBox(), _child = new ComboBox(), _childColumn = new ComboBox();

        public FormTableRelationships()
        {
            Text = "Table Relationships";
            Prompt = "Relations (a row of the parent relates to the rows of the child with the same value):";
            ClientSize = new Size(420, 320);
            _relations.SetBounds(8, 4, 400, 150);
            _parent.SetBounds(8, 164, 195, 21);
            _parentColumn.SetBounds(213, 164, 195, 21);
            _child.SetBounds(8, 192, 195, 21);
            _childColumn.SetBounds(213, 192, 195, 21);
            Button add = new Button { Text = "Add", Bounds = new Rectangle(8, 220, 75, 24) };
            Button remove = new Button { Text = "Remove", Bounds = new Rectangle(90, 220, 75, 24) };
            foreach (DataManagerItem item in DataManager.Instance.Items)
            {
                _parent.Items.Add(item.Table.Name);
                _child.Items.Add(item.Table.Name);
            }
            _parent.SelectedIndexChanged += (s, e) => Columns(_parent, _parentColumn);
            _child.SelectedIndexChanged += (s, e) => Columns(_child, _childColumn);
            add.Click += (s, e) =>
            {
                DataManagerItem parent = DataManager.Instance[_parent.Text], child = DataManager.Instance[_child.Text];
                // An incomplete choice is ignored without a message.
                if (parent == null || child == null || _parentColumn.Text.Length == 0 || _childColumn.Text.Length == 0)
                    return;
                DataManager.Instance.Database.Relationships.Add(new TableRelationship(
                    string.Format("{0}_{1}", parent.Table.Name, child.Table.Name), parent.Table, _parentColumn.Text, child.Table, _childColumn.Text));
                List();
            };
            remove.Click += (s, e) =>
            {
                if (_relations.SelectedIndex >= 0)
                    DataManager.Instance.Database.Relationships.Remove(DataManager.Instance.Database.Relationships[_relations.SelectedIndex]);
                List();
            };
            Content.Controls.AddRange(new Control[] { _relations, _parent, _parentColumn, _child, _childColumn, add, remove });
            List();
        }

        private static void Columns(ComboBox table, ComboBox columns)
        {
            columns.Items.Clear();
            DataManagerItem item = DataManager.Instance[table.Text];
            if (item != null)
                for (int i = 0; i < item.Table.Columns.Count; i++)
                    columns.Items.Add(item.Table.Columns[i].Name);
        }

        private void List()
        {
            _relations.Items.Clear();
            foreach (ITableRelation relation in DataManager.Instance.Database.Relationships)
                _relations.Items.Add(string.Format("{0}.{1} - {2}.{3}", relation.ParentTable.Name, relation.ParentColumns[0].Name, relation.ChildTable.Name, relation.ChildColumns[0].Name));
        }
    }

    /// <summary>Which ribbon commands sit on the quick access toolbar.</summary>
    public class FormQATCustomise : OptionsForm
    {
        private readonly CheckedListBox _commands = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly List<DevComponents.DotNetBar.BaseItem> _items = new List<DevComponents.DotNetBar.BaseItem>();

        public FormQATCustomise()
        {
            Text = "Customize Quick Access Toolbar";
            Prompt = "Commands on the quick access toolbar:";
            DevComponents.DotNetBar.RibbonControl ribbon = GraphingForm.Instance.Ribbon;
            // Walks the whole ribbon, keeping only button items that have text and a name.
            foreach (DevComponents.DotNetBar.BaseItem item in All(ribbon.Items).OfType<DevComponents.DotNetBar.ButtonItem>())
            {
                if (string.IsNullOrEmpty(item.Text) || item.Name == null)
                    continue;
                // _items and _commands are filled together, so index i in Accept refers to the
                // same command in both.
                _items.Add(item);
                // Ampersands are stripped from the shown text. An item starts checked when a
                // toolbar item with the same Name exists.
                _commands.Items.Add(item.Text.Replace("&", string.Empty), ribbon.QuickToolbarItems.Any(q => q.Name == item.Name));
            }
            Content.Controls.Add(_commands);
        }

        private static IEnumerable<DevComponents.DotNetBar.BaseItem> All(IEnumerable<DevComponents.DotNetBar.BaseItem> items)
        {
            foreach (DevComponents.DotNetBar.BaseItem item in items)
            {
                yield return item;
                // Depth first, with each item yielded before its sub items.
                foreach (DevComponents.DotNetBar.BaseItem sub in All(item.SubItems))
                    yield return sub;
            }
        }

        protected override bool Accept()
        {
            DevComponents.DotNetBar.RibbonControl ribbon = GraphingForm.Instance.Ribbon;
            for (int i = 0; i < _items.Count; i++)
            {
                DevComponents.DotNetBar.BaseItem onBar = ribbon.QuickToolbarItems.FirstOrDefault(q => q.Name == _items[i].Name);
                if (_commands.GetItemChecked(i) && onBar == null)
                {
                    // The toolbar gets a copy, and its Click forwards to the ribbon item.
                    DevComponents.DotNetBar.ButtonItem copy = new DevComponents.DotNetBar.ButtonItem(_items[i].Name, _items[i].Text);
                    copy.Image = _items[i].Image;
                    // Copied to a local so the handler keeps this item, not the loop index.
                    DevComponents.DotNetBar.BaseItem original = _items[i];
                    copy.Click += (s, e) => original.RaiseClick();
                    ribbon.QuickToolbarItems.Add(copy);
                }
                else if (!_commands.GetItemChecked(i) && onBar != null)
                    ribbon.QuickToolbarItems.Remove(onBar);
            }
            // The layout is rebuilt from the toolbar names in their current order, joined with
            // commas.
            ribbon.QatLayout = string.Join(",", ribbon.QuickToolbarItems.Select(q => q.Name).ToArray());
            ribbon.QatLayoutChanged = true;
            return true;
        }
    }
}
