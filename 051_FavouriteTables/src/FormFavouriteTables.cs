/*
 * Keeps three lists of favourites (tables, workspaces and MBX files), shows each in its own tab
 * through a BindingSource, and opens the chosen entries through the `_mapInfo` connection. The
 * constructor builds the three storage file paths. The Load handler reads each file into its list
 * and binds the grids. The Close handler writes each list back to its file. Every action is routed
 * by CurrentType, the selected tab index, to the matching list, grid and binding source.
 * Selections are turned into list items by row index, so the grid rows must stay in the same order
 * as their list.
 */
using Galrono;
using Galrono.Windows.Forms;
using FavouriteTables.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FavouriteTables
{
    public partial class FormFavouriteTables : UtilityForm
    {
        /// <summary>
        /// Each list is the data source of one BindingSource below. Edits go to the list first and
        /// are then pushed to the grid with ResetBindings.
        /// </summary>
        List<FavouriteInfo> _favouriteTables = new List<FavouriteInfo>();
        List<FavouriteInfo> _favouriteWorkspaces = new List<FavouriteInfo>();
        List<FavouriteInfo> _favouriteMBXs = new List<FavouriteInfo>();
        /// <summary>
        /// These paths are set in the constructor and stay fixed for the form's lifetime. The same
        /// path is used for both loading on Load and saving on FormClosing.
        /// </summary>
        String _favouriteTableFile = null;
        String _favouriteWorkspaceFile = null;
        String _favouriteMBXFile = null;
        System.Windows.Forms.BindingSource _tableBS = new System.Windows.Forms.BindingSource();
        System.Windows.Forms.BindingSource _workspaceBS = new System.Windows.Forms.BindingSource();
        System.Windows.Forms.BindingSource _mbxBS = new System.Windows.Forms.BindingSource();

        /// <summary>
        /// The `_mapInfo` connection must be created and connected before the file paths are built,
        /// because all three paths are taken from its config directory.
        /// </summary>
        public FormFavouriteTables()
        {
            InitializeComponent();
            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
            _favouriteTableFile = Path.Combine(_mapInfo.GetDiscoverConfigDirectory(), "UserTabs.tab");
            _favouriteWorkspaceFile = Path.Combine(_mapInfo.GetDiscoverConfigDirectory(), "UserWor.tab");
            _favouriteMBXFile = Path.Combine(_mapInfo.GetDiscoverConfigDirectory(), "UserMbx.tab");
        }

        /// <summary>
        /// Copies the items one by one into the existing list instead of replacing it. This keeps
        /// the same list instance that the binding sources and the identity checks in
        /// FillFavouritesList refer to.
        /// </summary>
        private void AddRange(List<FavouriteInfo> list, FavouriteInfo[] items)
        {
            foreach (FavouriteInfo item in items)
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Copies the list into a new array in the same order. SaveFavourites then writes rows in
        /// the current display order.
        /// </summary>
        private FavouriteInfo[] ToArray(List<FavouriteInfo> list)
        {
            FavouriteInfo[] array = new FavouriteInfo[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                array[i] = list[i];
            }
            return array;
        }

        /// <summary>
        /// Casts the tab index straight to FavouriteType and back. The tab order set in the
        /// designer (tables, workspaces, MBXs) must therefore match the enum's numeric values.
        /// </summary>
        public FavouriteType CurrentType
        {
            get
            {
                return (FavouriteType)tabControl.SelectedIndex;
            }
            set
            {
                tabControl.SelectedIndex = (int)value;
            }
        }

        #region Form Handlers
        private void FormFavouriteTables_Load(object sender, System.EventArgs e)
        {
            // The lists are filled before binding. A missing or unreadable file adds nothing and
            // leaves that list empty.
            AddRange(_favouriteTables, LoadFavourites(_favouriteTableFile));
            AddRange(_favouriteWorkspaces, LoadFavourites(_favouriteWorkspaceFile));
            AddRange(_favouriteMBXs, LoadFavourites(_favouriteMBXFile));

            // Index 2 makes RestoreTable's option 2 (the front mapper case) the default way tables
            // are opened.
            comboBoxView.SelectedIndex = 2;

            // Turning off auto-generation keeps only the designer's columns. Those columns bind by
            // DataPropertyName to FavImage, Description and File.
            dataGridViewTables.AutoGenerateColumns = false;
            dataGridViewWorkspaces.AutoGenerateColumns = false;
            dataGridViewMBXs.AutoGenerateColumns = false;

            _tableBS.DataSource = _favouriteTables;
            _workspaceBS.DataSource = _favouriteWorkspaces;
            _mbxBS.DataSource = _favouriteMBXs;

            dataGridViewTables.DataSource = _tableBS;
            dataGridViewWorkspaces.DataSource = _workspaceBS;
            dataGridViewMBXs.DataSource = _mbxBS;

            // A List<T> does not raise change notifications, so each grid is refreshed by a
            // ResetBindings call after it is bound and after every later change.
            FillFavouritesList(dataGridViewTables, _favouriteTables);
            FillFavouritesList(dataGridViewWorkspaces, _favouriteWorkspaces);
            FillFavouritesList(dataGridViewMBXs, _favouriteMBXs);
        }

        private void FormFavouriteTables_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Each list is saved and its file is then closed, one type after another. The three
            // saves are independent, so a failed save for one type does not stop the others.
            SaveFavourites(_favouriteTableFile, ToArray(_favouriteTables));
            _mapInfo.CloseTabFile(_favouriteTableFile);

            SaveFavourites(_favouriteWorkspaceFile, ToArray(_favouriteWorkspaces));
            _mapInfo.CloseTabFile(_favouriteWorkspaceFile);

            SaveFavourites(_favouriteMBXFile, ToArray(_favouriteMBXs));
            _mapInfo.CloseTabFile(_favouriteMBXFile);
        }

        /// <summary>
        /// Returns null when CurrentType matches none of the three types.
        /// CurrentFavouriteCollection below follows the same rule.
        /// </summary>
        private System.Windows.Forms.DataGridView CurrentDataGridView()
        {
            if (CurrentType == FavouriteType.Table)
            {
                return dataGridViewTables;
            }
            else if (CurrentType == FavouriteType.Workspace)
            {
                return dataGridViewWorkspaces;
            }
            else if (CurrentType == FavouriteType.MBX)
            {
                return dataGridViewMBXs;
            }
            return null;
        }

        private List<FavouriteInfo> CurrentFavouriteCollection()
        {
            if (CurrentType == FavouriteType.Table)
            {
                return _favouriteTables;
            }
            else if (CurrentType == FavouriteType.Workspace)
            {
                return _favouriteWorkspaces;
            }
            else if (CurrentType == FavouriteType.MBX)
            {
                return _favouriteMBXs;
            }
            return null;
        }

        /// <summary>
        /// Refreshes only the grid of the selected tab. buttonEdit_Click calls this after changing
        /// an item in place.
        /// </summary>
        private void FillFavouritesList()
        {
            switch (CurrentType)
            {
                case FavouriteType.Table:
                    FillFavouritesList(dataGridViewTables, _favouriteTables);
                    break;
                case FavouriteType.Workspace:
                    FillFavouritesList(dataGridViewWorkspaces, _favouriteWorkspaces);
                    break;
                case FavouriteType.MBX:
                    FillFavouritesList(dataGridViewMBXs, _favouriteMBXs);
                    break;
            }
        }

        /// <summary>
        /// The grid argument is not used. The binding source is chosen by comparing the contents
        /// list by reference with the three fields, so a list that is not one of those fields
        /// refreshes nothing.
        /// </summary>
        private void FillFavouritesList(System.Windows.Forms.DataGridView list, List<FavouriteInfo> contents)
        {
            if (contents == _favouriteTables)
            {
                // Passing false tells the BindingSource that only values changed and the schema
                // did not. The rows are re-read from the list, which now reflects adds, removals
                // and reordering.
                _tableBS.ResetBindings(false);
            }
            else if (contents == _favouriteWorkspaces)
            {
                _workspaceBS.ResetBindings(false);
            }
            else if (contents == _favouriteMBXs)
            {
                _mbxBS.ResetBindings(false);
            }
        }

        /// <summary>
        /// Takes the first selected row's Index as a position in the list. Any exception, such as
        /// an index past the list's end, gives null, and callers then show the select-an-item
        /// alert.
        /// </summary>
        private FavouriteInfo CurrentSelectedItem()
        {
            FavouriteInfo item = null;
            try
            {
                if (CurrentType == FavouriteType.Table)
                {
                    if (dataGridViewTables.SelectedRows.Count > 0)
                    {
                        item = _favouriteTables[dataGridViewTables.SelectedRows[0].Index];
                    }
                }
                else if (CurrentType == FavouriteType.Workspace)
                {
                    if (dataGridViewWorkspaces.SelectedRows.Count > 0)
                    {
                        item = _favouriteWorkspaces[dataGridViewWorkspaces.SelectedRows[0].Index];
                    }
                }
                else if (CurrentType == FavouriteType.MBX)
                {
                    if (dataGridViewMBXs.SelectedRows.Count > 0)
                    {
                        item = _favouriteMBXs[dataGridViewMBXs.SelectedRows[0].Index];
                    }
                }
            }
            catch
            {
                item = null;
            }
            return item;
        }

        /// <summary>
        /// Collects every selected row's list item, in the order SelectedRows yields them. If an
        /// exception occurs, the items gathered so far are still returned. The result is never
        /// null; it is empty when nothing is selected.
        /// </summary>
        private FavouriteInfo[] CurrentSelectedItemArray()
        {
            List<FavouriteInfo> itemList = new List<FavouriteInfo>();
            try
            {
                if (CurrentType == FavouriteType.Table)
                {
                    if (dataGridViewTables.SelectedRows.Count > 0)
                    {
                        for (int i = 0; i < dataGridViewTables.SelectedRows.Count; i++)
                        {
                            itemList.Add(_favouriteTables[dataGridViewTables.SelectedRows[i].Index]);
                        }
                    }
                }
                else if (CurrentType == FavouriteType.Workspace)
                {
                    if (dataGridViewWorkspaces.SelectedRows.Count > 0)
                    {
                        for (int i = 0; i < dataGridViewWorkspaces.SelectedRows.Count; i++)
                        {
                            itemList.Add(_favouriteWorkspaces[dataGridViewWorkspaces.SelectedRows[i].Index]);
                        }
                    }
                }
                else if (CurrentType == FavouriteType.MBX)
                {
                    if (dataGridViewMBXs.SelectedRows.Count > 0)
                    {
                        for (int i = 0; i < dataGridViewMBXs.SelectedRows.Count; i++)
                        {
                            itemList.Add(_favouriteMBXs[dataGridViewMBXs.SelectedRows[i].Index]);
                        }
                    }
                }
            }
            catch
            {
            }
            return itemList.ToArray();
        }

        /// <summary>
        /// Double-clicking a cell acts the same as the tab's load button.
        /// </summary>
        private void dataGridViewTables_CellContentDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            buttonLoadTable_Click(sender, e);
        }

        private void dataGridViewWorkspaces_CellContentDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            buttonLoadWorkspace_Click(sender, e);
        }

        private void dataGridViewMBXs_CellContentDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            buttonLoadMBX_Click(sender, e);
        }

        /// <summary>
        /// Tables allow several selected rows and open together. The view option is the combo box
        /// index, which RestoreTable interprets.
        /// </summary>
        private void buttonLoadTable_Click(object sender, System.EventArgs e)
        {
            FavouriteInfo[] favourites = CurrentSelectedItemArray();
            if (favourites != null && favourites.Length > 0)
            {
                RestoreTable(favourites, comboBoxView.SelectedIndex);
            }
            else
            {
                AlertUser(Resources.ErrorSelectItem);
            }
        }

        /// <summary>
        /// Workspaces and MBXs use CurrentSelectedItem, so only the first selected row is opened.
        /// Their grids also have MultiSelect turned off.
        /// </summary>
        private void buttonLoadWorkspace_Click(object sender, System.EventArgs e)
        {
            FavouriteInfo workspace = CurrentSelectedItem();
            if (workspace != null)
            {
                RestoreWorkspace(workspace);
            }
            else
            {
                AlertUser(Resources.ErrorSelectItem);
            }
        }

        private void buttonLoadMBX_Click(object sender, System.EventArgs e)
        {
            FavouriteInfo mbx = CurrentSelectedItem();
            if (mbx != null)
            {
                RestoreMBX(mbx);
            }
            else
            {
                AlertUser(Resources.ErrorSelectItem);
            }
        }

        /// <summary>
        /// AddOrEditFavourite returns null when the dialog is cancelled, so nothing is added. A
        /// confirmed entry goes to the end of the current tab's list.
        /// </summary>
        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            FavouriteInfo favourite = AddOrEditFavourite(null);
            if (favourite != null)
            {
                switch (CurrentType)
                {
                    case FavouriteType.Table:
                        _favouriteTables.Add(favourite);
                        FillFavouritesList(dataGridViewTables, _favouriteTables);
                        break;
                    case FavouriteType.Workspace:
                        _favouriteWorkspaces.Add(favourite);
                        FillFavouritesList(dataGridViewWorkspaces, _favouriteWorkspaces);
                        break;
                    case FavouriteType.MBX:
                        _favouriteMBXs.Add(favourite);
                        FillFavouritesList(dataGridViewMBXs, _favouriteMBXs);
                        break;
                }
            }
        }

        /// <summary>
        /// FavouriteInfo is a reference type and the dialog writes into the selected object itself,
        /// so the list needs no replacement, only a refresh. After a cancel the item is unchanged
        /// and the refresh is harmless.
        /// </summary>
        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            FavouriteInfo favourite = CurrentSelectedItem();
            if (favourite != null)
            {
                AddOrEditFavourite(favourite);
                FillFavouritesList();
            }
            else
            {
                AlertUser(Resources.ErrorSelectItem);
            }
        }

        /// <summary>
        /// Example confirmation text: for items described A, B and C it reads "A, B, C". The first
        /// name comes from Description and the rest from AppendFormat, which calls ToString, and
        /// ToString also returns the description.
        /// </summary>
        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            FavouriteInfo[] favourites = CurrentSelectedItemArray();
            if (favourites != null && favourites.Length > 0)
            {
                System.Text.StringBuilder favouriteNames = new System.Text.StringBuilder();
                favouriteNames.Append(favourites[0].Description);
                for (int i = 1; i < favourites.Length; i++)
                {
                    favouriteNames.AppendFormat(", {0}", favourites[i]);
                }
                DialogResult answer = AlertUser(string.Format(Resources.ConfirmDelete_0, favouriteNames.ToString()), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (answer == DialogResult.Yes)
                {
                    // Items are removed by reference from the current tab's list, and the grid is
                    // refreshed after each removal.
                    foreach (FavouriteInfo item in favourites)
                    {
                        if (CurrentType == FavouriteType.Table)
                        {
                            _favouriteTables.Remove(item);
                            FillFavouritesList(dataGridViewTables, _favouriteTables);
                        }
                        else if (CurrentType == FavouriteType.Workspace)
                        {
                            _favouriteWorkspaces.Remove(item);
                            FillFavouritesList(dataGridViewWorkspaces, _favouriteWorkspaces);
                        }
                        else if (CurrentType == FavouriteType.MBX)
                        {
                            _favouriteMBXs.Remove(item);
                            FillFavouritesList(dataGridViewMBXs, _favouriteMBXs);
                        }
                    }
                }
            }
            else
            {
                AlertUser(Resources.ErrorSelectItem);
            }
        }

        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            MoveSelectedDown();
        }

        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            MoveSelectedUp();
        }

        /// <summary>
        /// Moves each selected item one place toward the top, one item at a time in the array's
        /// order. Example: [A,B,C] with B selected gives index 1→0; removal gives [A,C]; insertion
        /// at 0 gives [B,A,C]. An item already at index 0 is removed and put back at 0, so nothing
        /// changes.
        /// </summary>
        private void MoveSelectedUp()
        {
            FavouriteInfo[] selectedFavourites = CurrentSelectedItemArray();
            List<FavouriteInfo> favourites = CurrentFavouriteCollection();
            System.Windows.Forms.DataGridView favouriteGrid = CurrentDataGridView();
            foreach (FavouriteInfo item in selectedFavourites)
            {
                int index = favourites.IndexOf(item);
                if (index > 0)
                {
                    index--;
                }
                favourites.Remove(item);
                favourites.Insert(index, item);
            }
            // The grid must be refreshed before SetSelected runs, because SetSelected finds rows
            // by their new list positions.
            FillFavouritesList(favouriteGrid, favourites);
            SetSelected(selectedFavourites, favourites, favouriteGrid);
        }

        /// <summary>
        /// Example: [A,B,C] with B selected gives index 1→2; removal gives [A,C]; insertion at 2
        /// appends, giving [A,C,B]. For the last item the index stays at Count-1. After removal
        /// that index equals the shorter count, so the insert appends the item back where it was.
        /// </summary>
        private void MoveSelectedDown()
        {
            FavouriteInfo[] selectedFavourites = CurrentSelectedItemArray();
            List<FavouriteInfo> favourites = CurrentFavouriteCollection();
            System.Windows.Forms.DataGridView favouriteGrid = CurrentDataGridView();
            foreach (FavouriteInfo item in selectedFavourites)
            {
                int index = favourites.IndexOf(item);
                if (index < (favourites.Count - 1))
                {
                    index++;
                }
                favourites.Remove(item);
                favourites.Insert(index, item);
            }
            FillFavouritesList(favouriteGrid, favourites);
            SetSelected(selectedFavourites, favourites, favouriteGrid);
        }

        /// <summary>
        /// Clears the grid's selection, then selects each moved item again at its new list index.
        /// This relies on grid rows matching list order one to one.
        /// </summary>
        private void SetSelected(FavouriteInfo[] selectedFavourites, List<FavouriteInfo> favourites, System.Windows.Forms.DataGridView favouriteGrid)
        {
            favouriteGrid.ClearSelection();
            foreach (FavouriteInfo item in selectedFavourites)
            {
                int index = favourites.IndexOf(item);
                favouriteGrid.Rows[index].Selected = true;
            }
        }

        private void cancelBtn_Click(object sender, System.EventArgs e)
        {
            Close();
        }
        #endregion

        #region MapInfo
        /// <summary>
        /// Opens every favourite first and sorts the open tables into mappable and browse-only. It
        /// then places them in windows according to option, the combo box index. An empty table
        /// name from OpenTable is treated as a failed open: the last error is shown and that entry
        /// is skipped.
        /// </summary>
        private void RestoreTable(FavouriteInfo[] favourites, int option)
        {
            List<string> mappableTables = new List<string>();
            List<string> browsableTables = new List<string>();
            string currentTable = null;

            for (int i = 0; i < favourites.Length; i++)
            {
                currentTable = this._mapInfo.OpenTable(favourites[i].File);
                if (currentTable.Length < 1)        // File has been deleted or unauthorised access.
                {
                    AlertUser(this._mapInfo.LastErrorDescription());
                }
                else if (this._mapInfo.GetTableMappable(currentTable))
                {
                    mappableTables.Add(currentTable);
                }
                else
                {
                    browsableTables.Add(currentTable);
                }
            }
            // If we're putting all mappable tables onto a map we need at least one mappable table to do it
            if (option < 3 && mappableTables.Count == 0)
            {
                // Example: option 2 with only browse-only tables becomes option 3, so each table
                // gets a browser instead of an empty mapper.
                option = 3;
            }
            // Any option not handled below, such as index 4 or -1 with nothing chosen, falls to
            // default. Those tables are opened but get no window.
            switch (option)
            {
                default:
                    break;
                // Best
                case 0:
                    // Some mappable, some not
                    if (!this._mapInfo.NewMapper(mappableTables.ToArray()))
                    {
                        for (int i = 0; i < mappableTables.Count; i++)
                        {
                            if (!this._mapInfo.NewMapper(mappableTables[i]))
                            {
                                this._mapInfo.NewBrowser(mappableTables[i]);
                            }
                        }
                    }
                    for (int i = 0; i < browsableTables.Count; i++)
                    {
                        this._mapInfo.NewBrowser(browsableTables[i]);
                    }
                    break;
                // Each table
                case 1:
                    for (int i = 0; i < mappableTables.Count; i++)
                    {
                        if (!this._mapInfo.NewMapper(mappableTables[i]))
                        {
                            this._mapInfo.NewBrowser(mappableTables[i]);
                        }
                    }
                    for (int i = 0; i < browsableTables.Count; i++)
                    {
                        this._mapInfo.NewBrowser(browsableTables[i]);
                    }
                    break;
                // Front Mapper
                case 2:
                    // Layers are added to the front window only when it is a mapper. Otherwise one
                    // new mapper is made for all mappable tables, and that call's result is not
                    // checked.
                    int frontMap = this._mapInfo.GetFrontWindowID();
                    if (this._mapInfo.GetWindowType(frontMap) == WindowType.Mapper)
                    {
                        for (int i = 0; i < mappableTables.Count; i++)
                        {
                            this._mapInfo.AddLayersToMapper(frontMap, new string[] { mappableTables[i] });
                        }
                    }
                    else
                    {
                        this._mapInfo.NewMapper(mappableTables.ToArray());
                    }
                    for (int i = 0; i < browsableTables.Count; i++)
                    {
                        this._mapInfo.NewBrowser(browsableTables[i]);
                    }
                    break;
                case 3:
                    for (int i = 0; i < mappableTables.Count; i++)
                    {
                        // Tables of unknown type are opened but get no browser (TableType has no Invisible).
                        if (this._mapInfo.GetTableType(mappableTables[i]) != TableType.Unknown)
                        {
                            this._mapInfo.NewBrowser(mappableTables[i]);
                        }
                    }
                    for (int i = 0; i < browsableTables.Count; i++)
                    {
                        this._mapInfo.NewBrowser(browsableTables[i]);
                    }
                    break;
            }
        }

        /// <summary>
        /// RunApplication is given the workspace path directly. A false result shows the
        /// connection's last error.
        /// </summary>
        private void RestoreWorkspace(FavouriteInfo favourite)
        {
            if (!this._mapInfo.RunApplication(favourite.File))
            {
                AlertUser(this._mapInfo.LastErrorDescription());
            }
        }

        private void RestoreMBX(FavouriteInfo favourite)
        {
            // An MBX already running is not started again; an alert naming just the file is shown
            // instead. SetMapInfoFront runs only after a successful start, because a failure
            // returns early.
            if (!this._mapInfo.IsMBXRunning(favourite.File))
            {
                if (!this._mapInfo.RunApplication(favourite.File))
                {
                    AlertUser(this._mapInfo.LastErrorDescription());
                    return;
                }
                this._mapInfo.SetMapInfoFront();
            }
            else
            {
                AlertUser(string.Format(Resources.ErrorAlreadyRunning_0, Path.GetFileName(favourite.File)));
            }
        }

        /// <summary>
        /// Opens the add/edit dialog, prefilled when editing. On OK the values are copied into the
        /// given object, or into a new one when adding. On cancel the argument is returned
        /// unchanged, which is null for an add.
        /// </summary>
        private FavouriteInfo AddOrEditFavourite(FavouriteInfo favourite)
        {
            FormAddFavourite form = new FormAddFavourite();
            if (favourite != null)
            {
                form.Description = favourite.Description;
                form.FilePath = favourite.File;
            }
            form.CurrentType = this.CurrentType;
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // new table favourite entry
                if (favourite == null)
                {
                    favourite = new FavouriteInfo();
                }
                favourite.Description = form.Description;
                favourite.File = form.FilePath;
                return favourite;
            }
            return favourite;
        }

        /// <summary>
        /// Returns an empty array when the file does not exist. Otherwise each row of the Desc and
        /// TabPath fields becomes one entry, read by matching index.
        /// </summary>
        private FavouriteInfo[] LoadFavourites(string favouriteFile)
        {
            List<FavouriteInfo> favourites = new List<FavouriteInfo>();
            if (File.Exists(favouriteFile))
            {
                try
                {
                    FavouriteInfo favourite;
                    string table = this._mapInfo.OpenTable(favouriteFile);
                    this._mapInfo.PackTable(table);
                    if (table.Length > 0)
                    {
                        string[] descriptions = this._mapInfo.GetTableFieldValueArray(table, "Desc");
                        string[] tables = this._mapInfo.GetTableFieldValueArray(table, "TabPath");
                        // The loop runs over the descriptions' length and indexes tables with the
                        // same i. Any exception is swallowed, keeping the entries built so far,
                        // and the file is closed in either case.
                        for (int i = 0; i < descriptions.Length; i++)
                        {
                            favourite = new FavouriteInfo();
                            favourite.Description = descriptions[i];
                            favourite.File = tables[i];
                            favourites.Add(favourite);
                        }
                    }
                }
                catch
                {
                }
                this._mapInfo.CloseTabFile(favouriteFile);
            }
            return favourites.ToArray();
        }

        /// <summary>
        /// Creates the file with two 254-character fields only when it is missing. It then reopens
        /// the file, empties it and writes one row per favourite in array order before saving and
        /// packing. If creation fails, the method returns false at once.
        /// </summary>
        private bool SaveFavourites(string favouriteFile, FavouriteInfo[] favourites)
        {
            bool saved = false;
            // This name is only the table name given to CreateTable. After that, the name returned
            // by OpenTable is used in its place.
            string table = "UserTabs";
            string[] fieldNames = { "Desc", "TabPath" };
            ColumnType[] typeNames = { ColumnType.Char, ColumnType.Char };
            string[] fieldLengths = { "254", "254" };
            // One two-element buffer is reused for every row. Its values are rewritten before each
            // InsertTableFieldValue call.
            string[] fieldValues = new string[2];

            try
            {
                if (!File.Exists(favouriteFile) && !this._mapInfo.CreateTable(table, favouriteFile, fieldNames, typeNames, fieldLengths))
                {
                    return false;
                }
                table = this._mapInfo.OpenTable(favouriteFile);
                this._mapInfo.ClearTable(table);
                foreach (FavouriteInfo favourite in favourites)
                {
                    fieldValues[0] = favourite.Description;
                    fieldValues[1] = favourite.File;
                    this._mapInfo.InsertTableFieldValue(table, fieldNames, fieldValues);
                }
                this._mapInfo.SaveTable(table);
                this._mapInfo.PackTable(table);
                saved = true;
            }
            catch
            {
                saved = false;
            }
            this._mapInfo.CloseTabFile(favouriteFile);
            return saved;
        }
        #endregion

        /// <summary>
        /// Holds a description and a file path for one favourite. The grids bind to its
        /// Description, File and FavImage properties by name.
        /// </summary>
        private class FavouriteInfo
        {
            private string _description;
            private string _file;

            public string Description
            {
                get
                {
                    return this._description;
                }
                set
                {
                    this._description = value;
                }
            }

            public string File
            {
                get
                {
                    return this._file;
                }
                set
                {
                    this._file = value;
                }
            }

            /// <summary>
            /// The icon is computed from the file path each time it is read, so it follows any edit
            /// to File. Nothing is cached.
            /// </summary>
            public Bitmap FavImage
            {
                get
                {
                    return MIConnection.GetTabIcon(_file);
                }
            }

            /// <summary>
            /// Returning the description lets string formatting, as in the delete confirmation,
            /// show the favourite's name.
            /// </summary>
            public override string ToString()
            {
                return this._description;
            }
        }

        /// <summary>
        /// Shows the help topic for the selected tab. The final else uses the same topic as the
        /// tables tab.
        /// </summary>
        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            if (tabControl.SelectedTab == tabPageTables)
            {
                System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath(), System.Windows.Forms.HelpNavigator.TopicId, "601064");
            }
            else if (tabControl.SelectedTab == tabPageWorkspaces)
            {
                System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath(), System.Windows.Forms.HelpNavigator.TopicId, "601065");
            }
            else if (tabControl.SelectedTab == tabPageMBXs)
            {
                System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath(), System.Windows.Forms.HelpNavigator.TopicId, "601066");
            }
            else
            {
                System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath(), System.Windows.Forms.HelpNavigator.TopicId, "601064");
            }
        }
    }
}
