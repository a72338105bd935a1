using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.Graph;
using Galrono.Graph.PointData;
using Microsoft.Win32;

namespace Graphing
{
    /// <summary>
    /// Shared helpers of the graphing program: messages, file names, symbol/size/colour-table
    /// pickers, selection edits and table export.
    /// </summary>
    public static class Util
    {
        /// <summary>Number of progress updates over a long pass.</summary>
        public const int DEFAULT_UPDATE_COUNT = 100;
        /// <summary>Number of progress updates over a short pass.</summary>
        public const int SMALL_UPDATE_COUNT = 20;

        private const string SymbolPattern = "*.bmp;*.png;*.gif";
        private const string DefaultSymbolName = "(default)";

        public static DialogResult AlertUser(string message)
        {
            return AlertUser(message, MessageBoxButtons.OK);
        }

        public static DialogResult AlertUser(string message, MessageBoxButtons buttons)
        {
            IWin32Window owner = GraphingForm.Instance;
            // OK-only messages get the information icon; any other buttons get the question icon.
            MessageBoxIcon icon = buttons == MessageBoxButtons.OK ? MessageBoxIcon.Information : MessageBoxIcon.Question;
            // Before the main form exists the message box has no owner.
            return owner != null
                ? MessageBox.Show(owner, message, Application.ProductName, buttons, icon)
                : MessageBox.Show(message, Application.ProductName, buttons, icon);
        }

        /// <summary>A file name with the characters a file system refuses replaced by '_'.</summary>
        public static string NiceFilename(string filename)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                filename = filename.Replace(c, '_');
            return filename;
        }

        public static string GetRegistryString(string key, string name, string def)
        {
            // The current user's value wins over the machine's; a value that is not a string
            // counts as absent, and def is returned when neither has one.
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey k = root.OpenSubKey(key))
                {
                    // OpenSubKey gives null when the key does not exist.
                    string value = k == null ? null : k.GetValue(name) as string;
                    if (value != null)
                        return value;
                }
            }
            return def;
        }

        private static string[] SymbolFiles(string directory)
        {
            // A relative directory is taken from the program's folder, not from the current
            // directory.
            if (!Path.IsPathRooted(directory))
                directory = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), directory);
            if (!Directory.Exists(directory))
                return new string[0];
            // Sorted by full path across all the patterns, so the order stays the same between
            // calls; LoadSymbolStore depends on it.
            return SymbolPattern.Split(';').SelectMany(p => Directory.GetFiles(directory, p)).OrderBy(f => f).ToArray();
        }

        /// <summary>
        /// Fills a symbol picker: entry 0 is the default point, entry n the texture n - 1 (the
        /// symbol files are registered as textures in that order).
        /// </summary>
        public static void LoadSymbolStore(string directory, ComboBox combo)
        {
            combo.Items.Clear();
            combo.Items.Add(DefaultSymbolName);
            foreach (string file in SymbolFiles(directory))
            {
                ResourceManager.Instance.AddTexture(Path.GetFileNameWithoutExtension(file), file);
                combo.Items.Add(Path.GetFileNameWithoutExtension(file));
            }
            combo.SelectedIndex = 0;
        }

        /// <summary>The symbol menu of the bin grid: the default point, then each symbol file.</summary>
        public static ContextMenuStrip CreateSymbolPopup(string directory)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(DefaultSymbolName);
            foreach (string file in SymbolFiles(directory))
            {
                ResourceManager.Instance.AddTexture(Path.GetFileNameWithoutExtension(file), file);
                Image image = null;
                // A file that cannot be read as an image still gets a menu item, with no picture.
                try { image = Image.FromFile(file); } catch { }
                menu.Items.Add(Path.GetFileNameWithoutExtension(file), image);
            }
            return menu;
        }

        /// <summary>The point sizes offered in a size picker.</summary>
        public static void LoadPointSizePreview(ComboBox combo)
        {
            combo.Items.Clear();
            // Added as strings, not numbers.
            foreach (int size in new[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 16, 20, 24, 32 })
                combo.Items.Add(size.ToString());
        }

        /// <summary>Lists the default colour table, then the colour table files in the directory.</summary>
        public static void LoadLUTStore(string directory, ComboBox combo)
        {
            combo.Items.Clear();
            combo.Items.Add(Resource.DefaultLut);
            if (Directory.Exists(directory))
            {
                // Files are listed extension by extension, as file names only; entry 0 is always
                // the default table.
                foreach (string ext in new[] { "*.clr", "*.lut", "*.tbl", "*.vcp" })
                    foreach (string file in Directory.GetFiles(directory, ext))
                        combo.Items.Add(Path.GetFileName(file));
            }
            combo.SelectedIndex = 0;
        }

        /// <summary>Gives the default bin its (localised) description.</summary>
        public static void ResetBinQueryName()
        {
            BinManager.DefaultDescription = Resource.DefaultBinLabel;
        }

        /// <summary>The table behind a graph's points, or null.</summary>
        public static ITableStore GetGraphBackingStore(IGraph graph)
        {
            return graph == null ? null : graph.GetPointBackingStore();
        }

        /// <summary>Removes the selected points from every graph of the display.</summary>
        public static void DeleteSelection(IGraphDisplay graphDisplay, IProgressCallback progress)
        {
            // Graphs can share one point source; each source is cleared only once.
            List<Points> done = new List<Points>();
            foreach (IGraph graph in graphDisplay.Graphs)
            {
                Points points = graph.DataSource;
                if (points == null || done.Contains(points))
                    continue;
                done.Add(points);
                // A copy, because Remove changes the collection being read.
                IPointData[] selected = points.Selected.ToArray();
                if (progress != null)
                    progress.Begin(0, selected.Length);
                for (int i = 0; i < selected.Length; i++)
                {
                    points.Remove(selected[i]);
                    // Steps about 20 times: 1000 points step every 50. Below 20 points Math.Max
                    // keeps the divisor at 1, so the modulo never divides by zero.
                    if (progress != null && i % Math.Max(1, selected.Length / SMALL_UPDATE_COUNT) == 0)
                        progress.StepTo(i);
                }
                graph.Changed = true;
            }
            if (progress != null)
                progress.End();
            graphDisplay.UpdateGraphs();
        }

        /// <summary>Makes the display's selection its overlay: the selected points are drawn on top.</summary>
        public static void SetSelectionOverlay(IGraphDisplay graphDisplay)
        {
            foreach (IGraph graph in graphDisplay.Graphs)
            {
                Points points = graph.DataSource;
                // Graphs without a selection keep their drawing order.
                if (points == null || points.Selected.IsEmpty)
                    continue;
                IPointData[] all = points.ToArray();
                // OrderBy is stable, so unselected points keep their order, followed by the
                // selected ones. Flags [T, F, T, F] give the order [1, 3, 0, 2].
                int[] order = Enumerable.Range(0, all.Length).OrderBy(i => all[i].Selected ? 1 : 0).ToArray();
                points.Order = order;
                graph.Changed = true;
            }
            graphDisplay.UpdateGraphs();
        }

        /// <summary>Writes a table to a MapInfo .TAB file (points where the table has map columns).</summary>
        public static bool SaveTableAsTab(ITableStore table, string filename, IProgressCallback progress)
        {
            MapInfoTable tab = new MapInfoTable();
            // A failed Create returns before the try; every later return passes the finally, so
            // the file is closed.
            if (!tab.Create(filename))
                return false;
            try
            {
                // Holds the table's column indices of the written fields, so row values line up
                // with the fields.
                List<int> columns = new List<int>();
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    IColumnInfo column = table.Columns[c];
                    if (column.ExtendedProperties.Contains(777))
                        continue;
                    // Object columns are written as string fields.
                    Type type = column.DataType == typeof(object) ? typeof(string) : column.DataType;
                    // File name characters that are not allowed, and spaces, become '_' in field
                    // names.
                    if (!tab.AddField(NiceFilename(column.Name).Replace(' ', '_'), type))
                        return false;
                    columns.Add(c);
                }
                if (progress != null)
                    progress.Begin(0, table.RowCount);
                for (int r = 0; r < table.RowCount; r++)
                {
                    object[] values = new object[columns.Count];
                    for (int c = 0; c < columns.Count; c++)
                        values[c] = table[r, columns[c]];
                    if (!tab.AddFeature(values))
                        return false;
                    // Steps about 100 times over the rows, at least once per row when there are
                    // fewer than 100.
                    if (progress != null && r % Math.Max(1, table.RowCount / DEFAULT_UPDATE_COUNT) == 0)
                        progress.StepTo(r);
                }
                return true;
            }
            finally
            {
                tab.Close();
            }
        }

        /// <summary>
        /// Makes an aoristic grouping column of the current table: the user picks the fields
        /// holding the start and the end of each record's time span; the new column holds the
        /// start and names the two fields in its metadata.
        /// </summary>
        public static void AdvancedGrouping()
        {
            DataManagerItem item = DataManager.Instance.CurrentTable;
            if (item == null)
                return;
            // Only DateTime columns are offered as the start or the end.
            string[] dateColumns = Enumerable.Range(0, item.Table.Columns.Count).Select(i => item.Table.Columns[i])
                .Where(c => c.DataType == typeof(DateTime)).Select(c => c.Name).ToArray();
            string from = PickOne(dateColumns, "Field holding the start of each time span:");
            if (from == null)
                return;
            string to = PickOne(dateColumns, "Field holding the end of each time span:");
            if (to == null)
                return;
            string name = Microsoft.VisualBasic.Interaction.InputBox("Name of the new column:", Application.ProductName, from + "_" + to);
            if (string.IsNullOrEmpty(name))
                return;
            // An existing column of that name is reused and its values are overwritten.
            if (item.Table.Columns.IndexOf(name) < 0)
                item.Table.Columns.Add(name, typeof(DateTime));
            // The index is read after the Add, so it is valid for both a new and a reused column.
            int index = item.Table.Columns.IndexOf(name), fromIndex = item.Table.Columns.IndexOf(from);
            IColumnInfo column = item.Table.Columns[index];
            column.ExtendedProperties[Key.AoristicGroupKey] = true;
            column.ExtendedProperties[Key.AoristicGroupFromKey] = from;
            column.ExtendedProperties[Key.AoristicGroupToKey] = to;
            column.ExtendedProperties[(int)Galrono.GraphicsStream.Metadata.DateType] = true;
            item.Table.BeginUpdate();
            for (int r = 0; r < item.Table.RowCount; r++)
                item.Table[r, index] = item.Table[r, fromIndex];
            item.Table.EndUpdate();
            GraphingForm.Instance.TablePanel.UpdateFieldList();
        }

        private static string PickOne(string[] items, string prompt)
        {
            ItemSelectForm form = new ItemSelectForm();
            form.ItemArray = items;
            form.Prompt = prompt;
            form.MultiSelect = false;
            form.AutoOK = true;
            if (form.ShowDialog(GraphingForm.Instance) != DialogResult.OK || form.SelectedItems.Length == 0)
                return null;
            return (string)form.SelectedItems[0];
        }
    }
}
