/*
 * Shows the bins of the current data table in a virtual-mode grid and lets the user edit a bin's
 * description, colour, size and symbol. UpdateBins is the central step: it rebuilds _rowBinKeys, a
 * list with one entry per grid row, each entry holding the BinIDs shown in that row, and then sets
 * the grid's row count. The grid then asks for cell values through CellValueNeeded, which reads
 * the first bin of each row, while edits come back through CellValuePushed and are applied to
 * every bin in the row. When any column is hidden, bins that agree on every visible attribute
 * share one row. Column visibility, sort order, the description mode and table changes all lead
 * back to UpdateBins.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galrono.Graph.PointData;
using Galrono.Windows.Forms;

namespace Graphing
{
    public partial class BinDisplay : UserControl
    {
        /// <summary>
        /// Identifies one bin by its table and its key. UpdateBins fills binKey from the bin's
        /// GetHashCode(), and GetBin passes it to the table's collection indexer.
        /// </summary>
        public struct BinID
        {
            public int binKey;
            public int tableKey;

            public BinID(int key, int tableID)
            {
                binKey = key;
                tableKey = tableID;
            }
        }

        /// <summary>
        /// Chooses which description text GetBinDescription shows and SetBinDescription writes.
        /// SetBinDescription has no Combined case, so edits made in Combined mode are not stored.
        /// </summary>
        public enum DesciptionColumn
        {
            Combined = 0,
            Color = 1,
            Size = 2,
            Texture = 3,
        }

        /// <summary>
        /// Sort order applied at the end of UpdateBins. None keeps the order in which the
        /// collection lists its bins.
        /// </summary>
        private enum SortColumn
        {
            None = 0,
            Color = 1,
            Size = 2,
            Texture = 3,
            Table = 4,
        }

        /// <summary>
        /// Symbol popup, created on the first click in the symbol column and reused afterwards. Its
        /// Tag holds the grid row it was opened for.
        /// </summary>
        private ContextMenuStrip _symbolMenu;
        private int _tableID;
        /// <summary>
        /// Defaults to Combined, the zero value.
        /// </summary>
        private DesciptionColumn _showDescriptionType;
        /// <summary>
        /// These three flags default to false, so the constructor's UpdateColumnFilters call hides
        /// the size, symbol and table columns until they are switched on.
        /// </summary>
        private bool _showSize;
        private bool _showTexture;
        private bool _showTable;
        /// <summary>
        /// Set while this control pushes a row selection to DataManager, so that the next
        /// OnSelectionChanged call keeps the grid selection instead of clearing it.
        /// </summary>
        private bool _bIgnore;

        private BinManager _binManager = BinManager.Instance;
        /// <summary>
        /// Index i holds the bins shown in grid row i. Every list has at least one element, because
        /// UpdateBins adds a key to each list it creates, and element 0 supplies the row's
        /// displayed values.
        /// </summary>
        private List<List<BinID>> _rowBinKeys = new List<List<BinID>>();
        private SortColumn _sortBy = SortColumn.Color;
        private bool _showDescription = true;
        private bool _showColor = true;

        /// <summary>
        /// Reads or writes a grid cell by column and row index. Because the grid is in virtual
        /// mode, the value comes from CellValueNeeded and writes reach CellValuePushed.
        /// </summary>
        public object this[int col, int row]
        {
            get { return dataGrid[col, row].Value; }
            set { dataGrid[col, row].Value = value; }
        }

        public List<List<BinID>> RowBinKeys
        {
            get { return _rowBinKeys; }
        }

        /// <summary>
        /// Headers of the visible columns in designer order (description, colour, size, symbol,
        /// table). It is built from the _show flags, so it lines up entry by entry with
        /// ColumnWidths.
        /// </summary>
        public string[] ColumnHeaders
        {
            get
            {
                List<string> headers = new List<string>();
                if (_showDescription)
                {
                    headers.Add(DescriptionCol.HeaderText);
                }
                if (_showColor)
                {
                    headers.Add(ColourCol.HeaderText);
                }
                if (_showSize)
                {
                    headers.Add(SizeCol.HeaderText);
                }
                if (_showTexture)
                {
                    headers.Add(SymbolCol.HeaderText);
                }
                if (_showTable)
                {
                    headers.Add(TableCol.HeaderText);
                }
                return headers.ToArray();
            }
        }

        public int[] ColumnWidths
        {
            get
            {
                List<int> widths = new List<int>();
                if (_showDescription)
                {
                    widths.Add(DescriptionCol.Width);
                }
                if (_showColor)
                {
                    widths.Add(ColourCol.Width);
                }
                if (_showSize)
                {
                    widths.Add(SizeCol.Width);
                }
                if (_showTexture)
                {
                    widths.Add(SymbolCol.Width);
                }
                if (_showTable)
                {
                    widths.Add(TableCol.Width);
                }
                return widths.ToArray();
            }
        }

        /// <summary>
        /// Returns the column header height, not the height of a data row.
        /// </summary>
        public int RowHeight
        {
            get { return dataGrid.ColumnHeadersHeight; }
        }

        public int RowCount
        {
            get { return dataGrid.RowCount; }
        }

        /// <summary>
        /// True only when all five columns are shown and no sort is set. In that state UpdateBins
        /// puts each bin in its own row and skips both the row-matching scan and the insertion
        /// sorts. Each of those costs grows with the square of the bin count.
        /// </summary>
        public bool SpeedOptimised
        {
            get
            {
                if (!_showDescription || !_showColor || !_showSize || !_showTexture || !_showTable || _sortBy != SortColumn.None)
                {
                    return false;
                }
                return true;
            }
            set
            {
                // Setting false changes nothing. Setting true clears the sort, shows every column
                // and rebuilds the rows.
                if (value)
                {
                    _sortBy = SortColumn.None;
                    _showDescription = true;
                    _showColor = true;
                    _showSize = true;
                    _showTexture = true;
                    _showTable = true;
                    UpdateColumnFilters(!_showDescription, !_showColor, !_showSize, !_showTexture, !_showTable);
                }
            }
        }

        public DesciptionColumn ShowDescriptionType
        {
            get { return _showDescriptionType; }
            // The description mode also decides how rows merge, because GetBinMatchingRow compares
            // descriptions, so a change triggers a rebuild.
            set
            {
                // An unchanged value returns early and skips a full rebuild.
                if (_showDescriptionType == value)
                {
                    return;
                }
                _showDescriptionType = value;
                // At design time the grid is left as it is, so no bin data is read.
                if (!DesignMode)
                {
                    UpdateColumnFilters(!_showDescription, !_showColor, !_showSize, !_showTexture, !_showTable);
                }
            }
        }

        public bool ShowDescription
        {
            get { return _showDescription; }
            set
            {
                if (_showDescription == value)
                {
                    return;
                }
                _showDescription = value;
                if (!DesignMode)
                {
                    UpdateColumnFilters(!_showDescription, !_showColor, !_showSize, !_showTexture, !_showTable);
                }
            }
        }

        public bool ShowSize
        {
            get { return _showSize; }
            set
            {
                if (_showSize == value)
                {
                    return;
                }
                _showSize = value;
                if (!DesignMode)
                {
                    UpdateColumnFilters(!_showDescription, !_showColor, !_showSize, !_showTexture, !_showTable);
                }
            }
        }

        public bool ShowColor
        {
            get { return _showColor; }
            set
            {
                if (_showColor == value)
                {
                    return;
                }
                _showColor = value;
                if (!DesignMode)
                {
                    UpdateColumnFilters(!_showDescription, !_showColor, !_showSize, !_showTexture, !_showTable);
                }
            }
        }

        public bool ShowTexture
        {
            get { return _showTexture; }
            set
            {
                if (_showTexture == value)
                {
                    return;
                }
                _showTexture = value;
                if (!DesignMode)
                {
                    UpdateColumnFilters(!_showDescription, !_showColor, !_showSize, !_showTexture, !_showTable);
                }
            }
        }

        public bool ShowTable
        {
            get { return _showTable; }
            set
            {
                if (_showTable == value)
                {
                    return;
                }
                _showTable = value;
                if (!DesignMode)
                {
                    UpdateColumnFilters(!_showDescription, !_showColor, !_showSize, !_showTexture, !_showTable);
                }
            }
        }

        public BinDataCollection CurrentBinDataCollection
        {
            get { return _binManager.GetCollection(_tableID); }
        }

        /// <summary>
        /// Write-only. Setting it switches the displayed table and rebuilds the rows at once.
        /// </summary>
        public int TableID
        {
            set
            {
                _tableID = value;
                UpdateBins();
            }
        }

        public BinDisplay()
        {
            InitializeComponent();
            // DesignMode is not yet set inside a constructor, so the process name is checked to
            // skip the initial filter and rebuild when hosted by the designer.
            if (Process.GetCurrentProcess().ProcessName != "devenv")
            {
                UpdateColumnFilters(!_showDescription, !_showColor, !_showSize, !_showTexture, !_showTable);
            }
            // Follows the application's current table, so the grid rebuilds whenever another table
            // becomes current.
            DataManager.Instance.OnCurrentTableChanged += new EventHandler<TableEventArgs>(DataManager_OnCurrentTableChanged);
        }

        private void DataManager_OnCurrentTableChanged(object sender, TableEventArgs e)
        {
            // A null item keeps the previous table and rows.
            if (e.DataManagerItem != null)
            {
                _tableID = e.DataManagerItem.ID;
                UpdateBins();
            }
        }

        /// <summary>
        /// Called from outside after a selection change. A change started by
        /// dataGrid_RowStateChanged has set _bIgnore, so that call only resets the flag and keeps
        /// the grid selection. Any other call deselects every grid row.
        /// </summary>
        public void OnSelectionChanged()
        {
            if (!_bIgnore)
            {
                foreach (DataGridViewRow row in dataGrid.SelectedRows)
                {
                    row.Selected = false;
                }
            }
            else
            {
                _bIgnore = false;
            }
        }

        public void UpdateBins()
        {
            // Merging is needed only when at least one column is hidden. Otherwise every bin is
            // distinct on the shown columns anyway.
            bool mergeRows = !DescriptionCol.Visible || !SizeCol.Visible || !ColourCol.Visible || !SymbolCol.Visible || !TableCol.Visible;
            dataGrid.Rows.Clear();
            _rowBinKeys.Clear();
            // Stays -1 when merging is off, so each bin below gets a new row of its own.
            int rowIndex = -1;
            try
            {
                List<BinID> rowKeys;
                BinDataCollection collection = _binManager.GetCollection(_tableID);
                if (collection == null)
                {
                    // With no collection the grid stays empty, since the rows were cleared above.
                    return;
                }
                int count = collection.Count;
                // Above 5000 bins merging is skipped, because GetBinMatchingRow scans every row
                // built so far for each bin.
                if (count > 5000)
                {
                    mergeRows = false;
                }
                foreach (BinData bin in collection.Items)
                {
                    if (mergeRows)
                    {
                        rowIndex = GetBinMatchingRow(bin);
                    }
                    if (rowIndex >= 0)
                    {
                        rowKeys = BinsForRowIndex(rowIndex);
                    }
                    else
                    {
                        rowKeys = new List<BinID>();
                        _rowBinKeys.Add(rowKeys);
                    }
                    // Example: with Size and Description hidden, two red bins with the same symbol
                    // and sizes 2 and 5 end up in one row of two BinIDs. Its tooltip then reports
                    // 2 bins.
                    rowKeys.Add(new BinID(bin.GetHashCode(), _tableID));
                }
                switch (_sortBy)
                {
                    case SortColumn.Color:
                        SortBinByColor();
                        break;
                    case SortColumn.Size:
                        SortBinBySize();
                        break;
                    case SortColumn.Texture:
                        SortBinByTexture();
                        break;
                    case SortColumn.Table:
                        SortBinByTable();
                        break;
                }
                // Setting RowCount last makes the grid request cell values for the finished,
                // sorted list.
                dataGrid.RowCount = _rowBinKeys.Count;
            }
            catch
            {
                // Any failure during the rebuild leaves an empty grid rather than a partial one.
                dataGrid.RowCount = 0;
            }
        }

        /// <summary>
        /// Insertion sort that puts rows in descending order of their colour's position in the
        /// ColorPanel palette. Rows with equal positions keep their earlier order. Rows whose
        /// colour is not in the palette get key -1 and go after all palette colours. If more than
        /// 10 such rows turn up, or no panel or palette is available, the method returns without
        /// replacing _rowBinKeys, so the rows keep their unsorted order.
        /// </summary>
        private void SortBinByColor()
        {
            List<List<BinID>> sorted = new List<List<BinID>>();
            List<int> sortKeys = new List<int>();
            ColorPanel colorPanel = GraphingForm.Instance.ColorPanel;
            int unknownCount = 0;
            if (colorPanel == null)
            {
                return;
            }
            Color[] colorTable = colorPanel.ColorTable;
            if (colorTable == null)
            {
                return;
            }
            for (int i = 0; i < _rowBinKeys.Count; i++)
            {
                List<BinID> rowKeys = _rowBinKeys[i];
                BinData bin = _binManager.GetCollection(rowKeys[0].tableKey)[rowKeys[0].binKey];
                int colorIndex = Array.IndexOf<Color>(colorTable, bin.Color);
                if (colorIndex >= 0)
                {
                    int position = 0;
                    for (; position < sortKeys.Count; position++)
                    {
                        // Example: with keys [5,3], a new key 4 fails 4>5, passes 4>3 and is
                        // inserted at position 1, giving [5,4,3].
                        if (colorIndex > sortKeys[position])
                        {
                            break;
                        }
                    }
                    sorted.Insert(position, rowKeys);
                    sortKeys.Insert(position, colorIndex);
                }
                else
                {
                    unknownCount++;
                    sorted.Add(rowKeys);
                    sortKeys.Add(colorIndex);
                    if (unknownCount > 10)
                    {
                        return;
                    }
                }
            }
            _rowBinKeys = sorted;
        }

        /// <summary>
        /// Insertion sort by size, ascending and stable. A new row goes before the first row with a
        /// strictly larger key.
        /// </summary>
        private void SortBinBySize()
        {
            List<List<BinID>> sorted = new List<List<BinID>>();
            List<int> sortKeys = new List<int>();
            for (int i = 0; i < _rowBinKeys.Count; i++)
            {
                List<BinID> rowKeys = _rowBinKeys[i];
                BinData bin = _binManager.GetCollection(rowKeys[0].tableKey)[rowKeys[0].binKey];
                // Size is scaled by ten and truncated, so the key keeps one decimal. For example
                // 1.25 and 1.21 both give 12, and those rows keep their input order.
                int size = (int)(bin.Size * 10f);
                int position = 0;
                for (; position < sortKeys.Count; position++)
                {
                    if (size < sortKeys[position])
                    {
                        break;
                    }
                }
                sorted.Insert(position, rowKeys);
                sortKeys.Insert(position, size);
            }
            _rowBinKeys = sorted;
        }

        /// <summary>
        /// Ascending by symbol index, so bins with index -1, which are drawn with the default point
        /// image, come first.
        /// </summary>
        private void SortBinByTexture()
        {
            List<List<BinID>> sorted = new List<List<BinID>>();
            List<int> sortKeys = new List<int>();
            for (int i = 0; i < _rowBinKeys.Count; i++)
            {
                List<BinID> rowKeys = _rowBinKeys[i];
                BinData bin = _binManager.GetCollection(rowKeys[0].tableKey)[rowKeys[0].binKey];
                int texture = bin.TextureIndex;
                int position = 0;
                for (; position < sortKeys.Count; position++)
                {
                    if (texture < sortKeys[position])
                    {
                        break;
                    }
                }
                sorted.Insert(position, rowKeys);
                sortKeys.Insert(position, texture);
            }
            _rowBinKeys = sorted;
        }

        /// <summary>
        /// Ascending by table ID. This reads only the BinID, not the bin itself.
        /// </summary>
        private void SortBinByTable()
        {
            List<List<BinID>> sorted = new List<List<BinID>>();
            List<int> sortKeys = new List<int>();
            for (int i = 0; i < _rowBinKeys.Count; i++)
            {
                List<BinID> rowKeys = _rowBinKeys[i];
                int table = rowKeys[0].tableKey;
                int position = 0;
                for (; position < sortKeys.Count; position++)
                {
                    if (table < sortKeys[position])
                    {
                        break;
                    }
                }
                sorted.Insert(position, rowKeys);
                sortKeys.Insert(position, table);
            }
            _rowBinKeys = sorted;
        }

        /// <summary>
        /// Returns the first existing row whose representative bin matches this bin on every
        /// visible column, or -1 if none does. Hidden columns are ignored. Size is compared as an
        /// exact float.
        /// </summary>
        private int GetBinMatchingRow(BinData bin)
        {
            for (int row = 0; row < _rowBinKeys.Count; row++)
            {
                BinID id = BinsForRowIndex(row)[0];
                BinData rowBin = _binManager.GetCollection(id.tableKey)[id.binKey];
                // Fully transparent bins all merge into the first transparent row, whatever their
                // other attributes.
                if (rowBin.Color.A == 0 && bin.Color.A == 0)
                {
                    return row;
                }
                if ((!DescriptionCol.Visible || GetBinDescription(rowBin) == GetBinDescription(bin))
                    && (!SizeCol.Visible || rowBin.Size == bin.Size)
                    && (!ColourCol.Visible || rowBin.Color == bin.Color)
                    && (!SymbolCol.Visible || rowBin.TextureIndex == bin.TextureIndex))
                {
                    return row;
                }
            }
            return -1;
        }

        /// <summary>
        /// Syncs four menu checks with the flags as they are at load time. The designer checks all
        /// five items by default.
        /// </summary>
        private void BinDisplay_Load(object sender, EventArgs e)
        {
            showDescriptionToolStripMenuItem.Checked = _showDescription;
            showColourToolStripMenuItem.Checked = _showColor;
            showSizeToolStripMenuItem.Checked = _showSize;
            showTextureToolStripMenuItem.Checked = _showTexture;
        }

        private void dataGrid_RowUnshared(object sender, DataGridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// Returns null for a negative index, which the grid uses for the header row. Callers test
        /// for null. An index at or above the row count makes the List indexer throw.
        /// </summary>
        public List<BinID> BinsForRowIndex(int rowIndex)
        {
            List<BinID> rowKeys = null;
            if (rowIndex < 0)
            {
                return rowKeys;
            }
            rowKeys = _rowBinKeys[rowIndex];
            return rowKeys;
        }

        /// <summary>
        /// Total number of points across the given bins. Bins that can no longer be found are
        /// skipped, and a null list gives 0.
        /// </summary>
        public int GetBinListCount(List<BinID> binKeys)
        {
            int count = 0;
            if (binKeys != null)
            {
                for (int i = 0; i < binKeys.Count; i++)
                {
                    BinData bin = GetBin(binKeys[i]);
                    if (bin != null)
                    {
                        count += bin.PointCount;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Used both for display and for row matching, so the same text that merges rows is the
        /// text the user sees.
        /// </summary>
        public string GetBinDescription(BinData bin)
        {
            switch (_showDescriptionType)
            {
                case DesciptionColumn.Color:
                    // A transparent bin shows a fixed resource text instead of its stored colour
                    // description.
                    if (bin.Color.A == 0)
                    {
                        return Resource.ItemBinTransparent;
                    }
                    return bin.DescriptionColor;
                case DesciptionColumn.Size:
                    return bin.DescriptionSize;
                case DesciptionColumn.Texture:
                    return bin.DescriptionTexture;
                case DesciptionColumn.Combined:
                    return bin.DescriptionCombined;
                default:
                    return bin.DescriptionCombined;
            }
        }

        /// <summary>
        /// Writes the description chosen by the current mode. In Color mode a transparent bin is
        /// skipped, because its shown text is the fixed resource text and not a stored value.
        /// </summary>
        private void SetBinDescription(BinData bin, string value)
        {
            switch (_showDescriptionType)
            {
                case DesciptionColumn.Color:
                    if (bin.Color.A != 0)
                    {
                        bin.DescriptionColor = value;
                    }
                    break;
                case DesciptionColumn.Size:
                    bin.DescriptionSize = value;
                    break;
                case DesciptionColumn.Texture:
                    bin.DescriptionTexture = value;
                    break;
            }
        }

        /// <summary>
        /// Returns null when the bin's table has no collection.
        /// </summary>
        public BinData GetBin(BinID bin)
        {
            BinDataCollection collection = _binManager.GetCollection(bin.tableKey);
            if (collection == null)
            {
                return null;
            }
            return collection[bin.binKey];
        }

        /// <summary>
        /// Fills a cell from the row's first bin. Column indexes follow the designer's column
        /// collection: description, colour, size, symbol, table. They are not affected when the
        /// user drags columns into another display order.
        /// </summary>
        private void dataGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            List<BinID> rowKeys = BinsForRowIndex(e.RowIndex);
            if (rowKeys == null)
            {
                return;
            }
            BinData bin = GetBin(rowKeys[0]);
            if (bin == null)
            {
                e.Value = null;
                return;
            }
            switch (e.ColumnIndex)
            {
                case 0:
                    e.Value = GetBinDescription(bin);
                    break;
                case 1:
                    // Transparent bins are drawn as white in the colour column.
                    if (bin.Color.A == 0)
                    {
                        e.Value = Color.White;
                    }
                    else
                    {
                        e.Value = bin.Color;
                    }
                    break;
                case 2:
                    e.Value = bin.Size;
                    break;
                case 3:
                    // A negative symbol index shows the built-in point image instead of a texture
                    // bitmap.
                    if (bin.TextureIndex >= 0)
                    {
                        e.Value = ResourceManager.Instance.GetTextureNode(bin.TextureIndex).Bitmap;
                    }
                    else
                    {
                        e.Value = Properties.Resources.Point_2;
                    }
                    break;
                case 4:
                    e.Value = DataManager.Instance.GetByID(rowKeys[0].tableKey).Table.Name;
                    break;
                default:
                    e.Value = "";
                    break;
            }
        }

        /// <summary>
        /// Applies an edit to every bin of the row, so changing a merged row changes all of its
        /// bins. The loop stops at the first bin that cannot be found, and bins before it keep the
        /// new value. Edits in the symbol and table columns are ignored here, since symbols change
        /// through the popup menu.
        /// </summary>
        private void dataGrid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            List<BinID> rowKeys = BinsForRowIndex(e.RowIndex);
            if (rowKeys == null)
            {
                return;
            }
            for (int i = 0; i < rowKeys.Count; i++)
            {
                BinData bin = GetBin(rowKeys[i]);
                if (bin == null)
                {
                    return;
                }
                switch (e.ColumnIndex)
                {
                    case 0:
                        if (e.Value == null)
                        {
                            SetBinDescription(bin, string.Empty);
                        }
                        else
                        {
                            SetBinDescription(bin, e.Value.ToString());
                        }
                        break;
                    case 1:
                        bin.Color = (Color)e.Value;
                        break;
                    case 2:
                        // Converts through double so any numeric value type from the editor can be
                        // stored as a float.
                        bin.Size = (float)Convert.ToDouble(e.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Shared Click handler for all five menu items. It copies the check states into the flags
        /// and rebuilds.
        /// </summary>
        private void showColorColumnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // At least one column must stay visible. If all are unchecked, the user is warned and
            // the colour column is turned back on.
            if (!showDescriptionToolStripMenuItem.Checked && !showColourToolStripMenuItem.Checked && !showSizeToolStripMenuItem.Checked && !showTextureToolStripMenuItem.Checked && !showTableToolStripMenuItem.Checked)
            {
                Util.AlertUser(Resource.BinMustShowOneColumn);
                showColourToolStripMenuItem.Checked = true;
            }
            _showDescription = showDescriptionToolStripMenuItem.Checked;
            _showColor = showColourToolStripMenuItem.Checked;
            _showSize = showSizeToolStripMenuItem.Checked;
            _showTexture = showTextureToolStripMenuItem.Checked;
            _showTable = showTableToolStripMenuItem.Checked;
            UpdateColumnFilters(!showDescriptionToolStripMenuItem.Checked, !showColourToolStripMenuItem.Checked, !showSizeToolStripMenuItem.Checked, !showTextureToolStripMenuItem.Checked, !showTableToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Each parameter means hide that column. Visibility is set before UpdateBins because
        /// UpdateBins reads Visible to decide whether to merge rows.
        /// </summary>
        private void UpdateColumnFilters(bool filterDescription, bool filterColor, bool filterSize, bool filterSymbol, bool filterTable)
        {
            DescriptionCol.Visible = !filterDescription;
            ColourCol.Visible = !filterColor;
            SizeCol.Visible = !filterSize;
            SymbolCol.Visible = !filterSymbol;
            TableCol.Visible = !filterTable;
            UpdateBins();
        }

        private void dataGrid_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            List<BinID> rowKeys = BinsForRowIndex(e.RowIndex);
            if (rowKeys != null)
            {
                // The tooltip reports how many bins the row merges and how many points they hold.
                e.ToolTipText = string.Format(Resource.BinTooltip_0_1, rowKeys.Count, GetBinListCount(rowKeys));
            }
        }

        /// <summary>
        /// Forwards a grid row's selection to DataManager, one call per bin of the row, to select
        /// or deselect that bin's points. Only selection changes are handled. Exceptions are
        /// swallowed, so a failed lookup leaves the grid's selection as it is.
        /// </summary>
        private void dataGrid_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.StateChanged != DataGridViewElementStates.Selected)
            {
                return;
            }
            try
            {
                List<BinID> rowKeys = BinsForRowIndex(e.Row.Index);
                if (rowKeys != null)
                {
                    for (int i = 0; i < rowKeys.Count; i++)
                    {
                        BinData bin = GetBin(rowKeys[i]);
                        if (bin != null)
                        {
                            // Set before each call so that the OnSelectionChanged triggered by
                            // DataManager keeps this grid selection.
                            _bIgnore = true;
                            DataManager.Instance.SelectByBin(bin, e.Row.Selected);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void dataGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clears every sort arrow first, so at most one column shows one.
            foreach (DataGridViewColumn column in dataGrid.Columns)
            {
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            switch (e.ColumnIndex)
            {
                // Clicking the description header removes sorting, so rows follow collection
                // order.
                case 0:
                    _sortBy = SortColumn.None;
                    // Programmatic sort mode lets a sort arrow be shown while the ordering itself
                    // is done by UpdateBins.
                    dataGrid.Columns[e.ColumnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
                    break;
                case 1:
                    _sortBy = SortColumn.Color;
                    dataGrid.Columns[e.ColumnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
                    dataGrid.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                    break;
                case 2:
                    _sortBy = SortColumn.Size;
                    dataGrid.Columns[e.ColumnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
                    dataGrid.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                    break;
                case 3:
                    _sortBy = SortColumn.Texture;
                    dataGrid.Columns[e.ColumnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
                    dataGrid.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                    break;
            }
            // Any other column leaves _sortBy unchanged. The rows are rebuilt in either case.
            UpdateBins();
        }

        /// <summary>
        /// Opens the symbol popup at the cursor for clicks in the symbol column. The clicked row is
        /// stored in the menu's Tag. A header click stores -1, which later matches no row.
        /// </summary>
        private void dataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 3)
            {
                if (_symbolMenu == null)
                {
                    _symbolMenu = Util.CreateSymbolPopup(GraphingForm.Instance.SymbolDirectory);
                    _symbolMenu.ShowCheckMargin = false;
                    _symbolMenu.ItemClicked += new ToolStripItemClickedEventHandler(symbolMenu_ItemClicked);
                }
                _symbolMenu.Tag = e.RowIndex;
                _symbolMenu.Show(Cursor.Position);
            }
        }

        private void symbolMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            List<BinID> rowKeys = BinsForRowIndex((int)_symbolMenu.Tag);
            if (rowKeys != null)
            {
                for (int i = 0; i < rowKeys.Count; i++)
                {
                    BinData bin = GetBin(rowKeys[i]);
                    if (bin == null)
                    {
                        return;
                    }
                    // The symbol index is the item's position minus one, so the first item gives
                    // -1. CellValueNeeded draws -1 as the default point image.
                    bin.TextureIndex = _symbolMenu.Items.IndexOf(e.ClickedItem) - 1;
                }
            }
            // Redraws the control, so the changed symbol images are shown.
            Refresh();
        }

        private void dataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete asks for confirmation and, after OK, moves the points of the selected rows
            // into another bin. The points are moved before the rebuild because UpdateBins clears
            // the rows and their selection.
            if (e.KeyCode == Keys.Delete && Util.AlertUser(Resource.WarningSettingToDefaultGroup, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                MergeSelectedIntoBin();
                UpdateBins();
            }
        }

        /// <summary>
        /// For every bin in every selected row, reassigns each of its points to the bin that
        /// BinManager.GetBin returns for that bin's table.
        /// </summary>
        private void MergeSelectedIntoBin()
        {
            for (int i = 0; i < dataGrid.SelectedRows.Count; i++)
            {
                List<BinID> rowKeys = BinsForRowIndex(dataGrid.SelectedRows[i].Index);
                if (rowKeys == null)
                {
                    continue;
                }
                for (int j = 0; j < rowKeys.Count; j++)
                {
                    BinData bin = GetBin(rowKeys[j]);
                    BinData defaultBin = BinManager.GetBin(rowKeys[j].tableKey);
                    if (bin != null)
                    {
                        // Iterates over an array copy, so the loop does not depend on whether
                        // reassigning a point changes bin.Points.
                        foreach (IPointData point in bin.Points.ToArray())
                        {
                            point.Bin = defaultBin;
                        }
                    }
                }
            }
        }

        private void dataGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only the colour column's editor passes this cast. Other editing controls are left
            // unchanged.
            DataGridViewColorEditingControl colorControl = e.Control as DataGridViewColorEditingControl;
            if (colorControl != null)
            {
                colorControl.Automatic = "Transparent";
            }
        }

        /// <summary>
        /// Because a handler is attached, the grid does not show its default error dialog for bad
        /// cell values.
        /// </summary>
        private void dataGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
    }
}
