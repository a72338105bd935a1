using System;
using System.Windows.Forms;

namespace Graphing
{
    /// <summary>The fields of a table a graph is made of (as offered to plug-ins).</summary>
    public interface IGraphAxisAssignment
    {
        string Table { get; }
        string X { get; set; }
        string Y { get; set; }
        string Z { get; set; }
        string Group { get; set; }
        string Filter { get; set; }
        string Order { get; set; }
    }

    /// <summary>
    /// The fields of a table a graph is made of: X, Y and Z axes, a group (one graph per value
    /// or class), a filter (a true/false field) and an order; "" when not assigned.
    /// </summary>
    public class GraphAxisAssignment : IGraphAxisAssignment
    {
        private string _x = string.Empty, _y = string.Empty, _z = string.Empty;
        private string _group = string.Empty, _filter = string.Empty, _order = string.Empty;

        public GraphAxisAssignment()
        {
            AllowGeoLocatedWindowGroupCreation = true;
        }

        public GraphAxisAssignment(string table) : this()
        {
            Table = table;
        }

        public GraphAxisAssignment(string table, string x, string y) : this(table)
        {
            X = x;
            Y = y;
        }

        public string Table { get; set; }
        public string X { get { return _x; } set { _x = value ?? string.Empty; } }
        public string Y { get { return _y; } set { _y = value ?? string.Empty; } }
        public string Z { get { return _z; } set { _z = value ?? string.Empty; } }
        public string Group { get { return _group; } set { _group = value ?? string.Empty; } }
        public string Filter { get { return _filter; } set { _filter = value ?? string.Empty; } }
        public string Order { get { return _order; } set { _order = value ?? string.Empty; } }
        /// <summary>When the table is mappable, a group may open one map window per group.</summary>
        public bool AllowGeoLocatedWindowGroupCreation { get; set; }
        /// <summary>How the date values of the axis are binned (Unknown: not dates, or not binned).</summary>
        public DateTimeGrouping DateGrouping { get; set; }

        public DataManagerItem Item { get { return DataManager.Instance[Table]; } }

        /// <summary>
        /// Fills the axes asked for that have no field: an empty axis takes the order field, else
        /// the other axis's field (so a single field is plotted against itself).
        /// </summary>
        public void AutoAssign(bool x, bool y, bool z)
        {
            if (x && X.Length == 0)
                X = Order.Length > 0 ? Order : Y;
            if (y && Y.Length == 0)
                Y = Order.Length > 0 ? Order : X;
            if (z && Z.Length == 0)
                Z = Y;
        }

        /// <summary>
        /// When the X field holds dates, asks how to bin them; false when the user cancels.
        /// </summary>
        public bool ChooseDateGrouping()
        {
            DataManagerItem item = Item;
            if (item == null || X.Length == 0 || item.Table.Columns.IndexOf(X) < 0 || item.Table.Columns[X].DataType != typeof(DateTime))
                return true;
            using (FormGroupOptions form = new FormGroupOptions(item, Filter, X, false))
            {
                if (form.ShowDialog(GraphingForm.Instance) != DialogResult.OK)
                    return false;
                DateGrouping = form.GroupingType;
            }
            return true;
        }
    }
}
