using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Graphing
{
    /// <summary>Builds a graph from chosen fields: the graph kind, then the table's X, Y, Z, group and filter fields.</summary>
    public class FormGraphBuilder : OptionsForm
    {
        private readonly ComboBox _type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _table = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox[] _fields = new ComboBox[5];
        /// <summary>
        /// This order fixes the indices read in Accept: 0 X, 1 Y, 2 Z, 3 Group, 4 Filter.
        /// </summary>
        private static readonly string[] FieldNames = { "X", "Y", "Z", "Group", "Filter" };

        public FormGraphBuilder()
        {
            Text = "Graph Builder";
            Prompt = "Choose the kind of graph, the table and its fields:";
            ClientSize = new Size(320, 290);
            foreach (GraphType type in Enum.GetValues(typeof(GraphType)))
                _type.Items.Add(type);
            AddRow("Graph", _type, 0);
            AddRow("Table", _table, 1);
            foreach (DataManagerItem item in DataManager.Instance.Items)
                _table.Items.Add(item.Table.Name);
            for (int i = 0; i < _fields.Length; i++)
            {
                _fields[i] = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                // Rows 0 and 1 hold the graph kind and the table, so field rows start at 2.
                AddRow(FieldNames[i], _fields[i], i + 2);
            }
            // This handler is attached before the current table is preselected below, so that
            // preselection fills the field lists.
            _table.SelectedIndexChanged += (s, e) =>
            {
                DataManagerItem item = DataManager.Instance[_table.Text];
                foreach (ComboBox field in _fields)
                {
                    field.Items.Clear();
                    // The empty first entry lets a field be left unset. Accept reads Text, so an
                    // unset field is an empty string.
                    field.Items.Add(string.Empty);
                    if (item != null)
                        for (int c = 0; c < item.Table.Columns.Count; c++)
                            field.Items.Add(item.Table.Columns[c].Name);
                    field.SelectedIndex = 0;
                }
            };
            if (DataManager.Instance.CurrentTable != null)
                _table.SelectedItem = DataManager.Instance.CurrentTable.Table.Name;
            // Empty rather than null until the dialog is accepted.
            Forms = new GraphDisplayForm[0];
        }

        private void AddRow(string label, ComboBox combo, int row)
        {
            Content.Controls.Add(new Label { Text = label, Bounds = new Rectangle(8, 8 + row * 30, 60, 20) });
            // Rows are 30 pixels apart.
            combo.SetBounds(80, 6 + row * 30, 228, 21);
            Content.Controls.Add(combo);
        }

        public GraphType GraphType
        {
            // With no kind chosen, the graph is a scatter.
            get { return _type.SelectedItem == null ? GraphType.Scatter : (GraphType)_type.SelectedItem; }
            set { _type.SelectedItem = value; }
        }

        /// <summary>The windows built when the dialog was accepted.</summary>
        public GraphDisplayForm[] Forms { get; private set; }

        protected override bool Accept()
        {
            if (_table.SelectedItem == null)
            {
                Util.AlertUser(Resource.SelectALoadedTable);
                return false;
            }
            GraphAxisAssignment field = new GraphAxisAssignment(_table.Text, _fields[0].Text, _fields[1].Text)
            {
                Z = _fields[2].Text,
                Group = _fields[3].Text,
                Filter = _fields[4].Text,
                AllowGeoLocatedWindowGroupCreation = false
            };
            // At least an X or a Y field is required.
            if (field.X.Length == 0 && field.Y.Length == 0)
            {
                Util.AlertUser(Resource.ErrorNoFieldSelectedForOperation);
                return false;
            }
            field.AutoAssign(true, true, GraphType == GraphType.Threeway);
            // A false return keeps the dialog open without building anything.
            if (!field.ChooseDateGrouping())
                return false;
            // A null result from the factory becomes an empty array, so Forms is never null.
            Forms = Create(GraphType, field) ?? new GraphDisplayForm[0];
            return true;
        }

        private static GraphDisplayForm[] Create(GraphType type, GraphAxisAssignment field)
        {
            switch (type)
            {
                case GraphType.Map: return GraphFactory.NewMap(field, GraphingForm.Progress);
                case GraphType.Line: return GraphFactory.NewLine(GraphingForm.Progress, false, field);
                // Several kinds share one factory: Lines with LineGroupSets, Histogram with
                // VerticalHistogram, and Stereo with Stereogram. Any kind not listed builds a
                // scatter.
                case GraphType.Lines:
                case GraphType.LineGroupSets: return GraphFactory.NewLines(GraphingForm.Progress, field);
                case GraphType.VerticalBar: return GraphFactory.NewVerticalBar(GraphingForm.Progress, false, field);
                case GraphType.HorizontalBar: return GraphFactory.NewHorizontalBar(GraphingForm.Progress, false, field);
                case GraphType.Histogram:
                case GraphType.VerticalHistogram: return GraphFactory.NewVerticalHistogram(GraphingForm.Progress, false, field);
                case GraphType.HorizontalHistogram: return GraphFactory.NewHorizontalHistogram(GraphingForm.Progress, false, field);
                case GraphType.Bubble: return GraphFactory.NewBubble(GraphingForm.Progress, false, field);
                case GraphType.BoxAndWisker: return GraphFactory.NewBoxAndWisker(GraphingForm.Progress, false, field);
                case GraphType.Pie: return GraphFactory.NewPie(GraphingForm.Progress, false, field);
                case GraphType.Probability: return GraphFactory.NewProbability(GraphingForm.Progress, false, field);
                case GraphType.Clock: return GraphFactory.NewClock(GraphingForm.Progress, false, field);
                case GraphType.RectClock: return GraphFactory.NewRectClock(GraphingForm.Progress, false, field);
                case GraphType.Rose: return GraphFactory.NewRose(GraphingForm.Progress, false, field);
                case GraphType.Ternary: return GraphFactory.NewTernary(GraphingForm.Progress, false, field);
                case GraphType.Stereo:
                case GraphType.Stereogram: return GraphFactory.NewStero(GraphingForm.Progress, false, field);
                default: return GraphFactory.NewScatter(GraphingForm.Progress, false, field);
            }
        }
    }
}
