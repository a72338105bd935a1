namespace TableValidator.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Data;
    using Galrono;
    using IView;

    /// <summary>
    /// A class for controlling the Select Tables dialog.
    /// </summary>
    public class SelectTables
    {
        /// <summary>
        /// Interface for writing to MapInfo.
        /// </summary>
        private MIConnection MICon;

        /// <summary>
        /// The view being cotrolled.
        /// </summary>
        private ISelectTables selectTables;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectTables"/> class.
        /// </summary>
        /// <param name="selectTables">An object encapsulating the dialog being controlled</param>
        /// <param name="displayMode">The display mode</param>
        public SelectTables(ISelectTables selectTables, Mode displayMode)
        {
            this.selectTables = selectTables;
            // One connection is opened per controller and is used for every table query, save and
            // window close that this dialog makes.
            this.MICon = new MIConnection(true, true);

            // The mode is fixed for the life of the controller because its setter is private.
            this.DisplayMode = displayMode;
        }

        /// <summary>
        /// The list of displayed Modes for the dialog.
        /// </summary>
        public enum Mode
        {
            /// <summary>
            /// Single selection mode.
            /// </summary>
            SingleSelect,

            /// <summary>
            /// Multi selection mode.
            /// </summary>
            Multiselect
        }

        /// <summary>
        /// Gets the display mode being used to display the dialog.
        /// </summary>
        public Mode DisplayMode { get; private set; }

        #region Methods

        /// <summary>
        /// Gets or sets the list of tables already selected
        /// </summary>
        internal List<string> SelectedTables { get; set; }

        /// <summary>
        /// Adds the tables to the list.
        /// </summary>
        internal void populateTableList()
        {
            // The list is rebuilt from the open tables on every call, so flags set on an earlier
            // list are lost and are reapplied below from SelectedTables.
            var source = this.getTablesList();
            // SelectedTables must be set before this runs; a null list throws at Any().
            if (this.DisplayMode.Equals(Mode.Multiselect))
            {
                if (this.SelectedTables.Any())
                {
                    // In multi-select mode, tables that were already chosen stay ticked and are
                    // disabled so that they cannot be unticked.
                    var tables = from SelectedTable entry in source
                                 where this.SelectedTables.Contains(entry.TableName)
                                 select entry;

                    if (tables != null && tables.Any())
                    {
                        foreach (var table in tables)
                        {
                            table.IsEnabled = false;
                            table.IsSelected = true;
                        }
                    }
                }
            }
            else if (this.SelectedTables.Any())
            {
                // In single-select mode, the earlier choices are ticked but stay enabled.
                var tables = from SelectedTable entry in source
                             where this.SelectedTables.Contains(entry.TableName)
                             select entry;

                if (tables != null && tables.Any())
                {
                    foreach (var table in tables)
                    {
                        table.IsSelected = true;
                    }
                }
            }
            else if (source.Count > 0)
            {
                // When nothing was chosen before, the first table in name order is preselected, so
                // the dialog never opens with nothing selected unless the list is empty.
                source[0].IsSelected = true;
            }

            this.selectTables.Datasource = source;
        }

        /// <summary>
        /// Opens a table dialog.
        /// </summary>
        internal void openTable()
        {
            // The selection is read before the open-table dialog runs, because that dialog can
            // reload the list and so clear the ticks that are restored below.
            var selectedTables = this.selectTables.Selectedtables;
            this.selectTables.chooseOpenTable();

            foreach (var currentTable in selectedTables)
            {
                // Matching is by table name, so every entry with the same name in the new list is
                // ticked again.
                var tables = from SelectedTable entry in this.selectTables.Datasource
                             where currentTable.TableName.Equals(entry.TableName)
                             select entry;

                if (tables != null && tables.Any())
                {
                    foreach (var table in tables)
                    {
                        table.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the named table.
        /// </summary>
        /// <param name="tableName">Table to be opened</param>
        internal void openTable(string tableName)
        {
            // An empty name, as from a cancelled dialog, opens nothing and leaves the list as it
            // is; a null name throws.
            if (!tableName.Equals(string.Empty))
            {
                this.MICon.OpenTable(tableName);

                // we need to update the tablelist to include this new table
                this.populateTableList();
            }
        }

        /// <summary>
        /// Handles the result of the user warning dialog.
        /// </summary>
        /// <param name="dr">The result from the warning dialog</param>
        /// <param name="browsers">List of table names whose browsers are open</param>
        internal void warningResult(DialogResult dr, IList<string> browsers)
        {
            if (dr.Equals(DialogResult.OK))
            {
                this.close(browsers);
            }
        }

        /// <summary>
        /// A table counts as read only if its file is read only, if its metadata flag is anything
        /// other than the configured "false" value, or if its type is unknown, remote or a view. An
        /// available table also counts as read only.
        /// </summary>
        internal bool IsTableReadOnly(string tableName, string tablePath)
        {
            bool isReadOnly = false;

            try
            {
                // Check that the table is an existing table which is not read only in the Windows file system
                FileInfo tableFileInfo = new FileInfo(tablePath);
                // Errors from FileInfo, such as an empty or invalid path, are swallowed, so the
                // checks below still run.
                if (tableFileInfo.IsReadOnly)
                {
                    isReadOnly = true;
                }
            }
            catch (Exception)
            {
            }

            if (!isReadOnly)
            {
                // Now check the table metadata to see if it has the IsReadOnly flag against it
                string tableState = this.MICon.GetTableMetadata(
                    tableName, Properties.Settings.Default.MetadataIsReadOnlyKey);
                // The comparison is case-sensitive, and a missing metadata value also marks the
                // table read only.
                if (string.Compare(tableState, Properties.Settings.Default.MetadataIsReadOnlyValueFalse, false) != 0)
                {
                    // The table is read only
                    isReadOnly = true;
                }
            }

            if (!isReadOnly)
            {
                // Now check the table to see it is of acceoptable type
                bool tableIsAvailable, tableIsRemote, tableIsView, isMapInfoStandardTable;
                bool ok = this.MICon.GetTableType(
                    tablePath, out tableIsAvailable, out tableIsRemote, out tableIsView, out isMapInfoStandardTable);

                // When the type lookup fails, the table is treated as read only.
                if (!ok || (tableIsAvailable || tableIsRemote || tableIsView))
                {
                    isReadOnly = true;
                }
            }

            return isReadOnly;
        }

        /// <summary>
        /// Handles an Ok button click event
        /// </summary>
        internal void accept()
        {
            // Check that none of the selected tables are read only tables
            if ((this.selectTables.Selectedtables.Count > 0) &&
                this.selectTables.Selectedtables.Any(t => t.IsReadOnly))
            {
                // The first read-only selected table is named. Since OK is the only button, this
                // return always takes place and the dialog stays open.
                DialogResult dr = MessageBox.Show(
                    string.Format(Properties.Resources.MsgBoxReadOnlyTableBody, this.selectTables.Selectedtables.First(t => t.IsReadOnly).TableName),
                    Properties.Resources.MsgBoxReadOnlyTableTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                if (dr.Equals(DialogResult.OK))
                {
                    return;
                }
            }

            // Get a list of all the table"that have been edited and not saved.
            var unsaved = this.getTablesNeedingSave();

            // if unsaved is not empty them throw up a warning
            if (unsaved.Any())
            {
                // The view is expected to report the user's answer through warningResult, and only
                // OK goes on to save and close.
                this.selectTables.showWarning(unsaved);
            }
            else
            {
                // Close the dialog and 'return' the selected tables
                this.close(null);
            }
        }

        /// <summary>
        /// Closes the table dialog
        /// </summary>
        /// <param name="closeBrowsers">Table list whose browsers should be closed</param>
        private void close(IList<string> closeBrowsers)
        {
            // Save all the edited tables.
            foreach (var table in this.selectTables.Selectedtables)
            {
                // The tables are saved before the dialog closes, so an exception during a save
                // leaves the dialog open. The browser list passed in is not used here.
                this.MICon.SaveTable(table.TableName);
            }

            // hide the dialog
            this.selectTables.closeDialog(DialogResult.OK);
        }

        /// <summary>
        /// Gets a list of tables needing saving
        /// </summary>
        /// <returns>A List of table names which need saving</returns>
        private IList<string> getTablesNeedingSave()
        {
            var unSaved = new List<string>();
            foreach (var item in this.selectTables.Selectedtables)
            {
                if (this.MICon.GetTableEdited(item.TableName))
                {
                    unSaved.Add(item.TableName);
                }
            }

            return unSaved;
        }

        /// <summary>
        /// Gets a list of all the currently open browser windows
        /// </summary>
        /// <returns>List of opened browsers</returns>
        private IList<string> getTableOpenBrowsers()
        {
            bool save = false;
            string containedTable = string.Empty;
            bool winopen = false;

            var tablesBrowser = new List<string>();
            try
            {
                // The last argument differs from the one in getTablesList and is passed straight
                // through to the connection.
                var tables = this.MICon.GetTableArray(true, true, false, false, true);

                foreach (var table in tables)
                {
                    if (this.MICon.GetTableBrowserID(table) > 0)
                    {
                        bool matches;

                        var path = this.MICon.GetTablePath(table);
                        // A table with no file path is matched by selecting its first row and
                        // reading the base table of that selection.
                        if (path.Equals(string.Empty))
                        {
                            // selectable table need a different check
                            if (!save)
                            {
                                // Get the selected elements
                                StyleDisplay.saveSelection(out containedTable, out winopen);
                                this.MICon.RunMenuCommand(MenuCommand.QueryUnselectAll);
                                save = true;
                            }

                            this.MICon.Select(string.Format("Select * from {0} where rowID = 1", table));

                            // The match uses the table name for tables without a path and the file
                            // path for all others.
                            matches = this.selectTables.Selectedtables.Where(e => e.TableName.Equals(this.MICon.GetSelectionBaseTable())).Any();
                        }
                        else
                        {
                            matches = this.selectTables.Selectedtables.Where(e => e.Path.Equals(path)).Any();
                        }

                        if (matches)
                        {
                            tablesBrowser.Add(table);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (save)
                {
                    // restore the previously selected elements.
                    StyleDisplay.restoreSelection(containedTable, winopen);
                }
            }

            return tablesBrowser;
        }

        /// <summary>
        /// Closes all browsers of a table.
        /// </summary>
        /// <param name="table">Table whose browsers are to be closed</param>
        private void closeOpenBrowsers(string table)
        {
            int bID = this.MICon.GetTableBrowserID(table);

            // The browser ID is read again after each close because a table can have several
            // browser windows; the loop stops once the ID is zero or less.
            while (bID > 0)
            {
                this.MICon.CloseWindow(bID);

                bID = this.MICon.GetTableBrowserID(table);
            }
        }

        /// <summary>
        /// Gets a list of tables that the current user has access to.
        /// </summary>
        /// <returns>List of tables already converted to a viewable format</returns>
        private IList<SelectedTable> getTablesList()
        {
            // This one-pixel bitmap only fills the image slot in the constructor and is replaced
            // by the icon in the loop below.
            Bitmap dummy = new Bitmap(1, 1);

            var tables = this.MICon.GetTableArray(true, true, false, false, false);

            var tableList = tables.Select(table => new SelectedTable(
                table,
                this.getValidatedTable(table),
                this.MICon.GetTableMappable(table),
                this.MICon.GetTablePath(table),
                this.GetTableFriendlyCoordSys(table),
                dummy,
                this.MICon.IsNativeTable(this.MICon.GetTablePath(table)),
                this.IsTableReadOnly(table, this.MICon.GetTablePath(table)),
                this.MICon.IsTableLive(this.MICon.GetTablePath(table)))).ToList();

            foreach (var table in tableList)
            {
                table.Image = this.getTableImage(
                    table.TableName, table.IsValidated, table.IsMappable, table.IsReadOnly);
            }

            // The list is sorted by name using the current culture, so "first table" in
            // populateTableList means the first by name.
            tableList.Sort(new Comparison<SelectedTable>((x, y) => string.Compare(x.TableName, y.TableName)));
            return tableList;
        }

        private string GetTableFriendlyCoordSys(string tableName)
        {
            string coordSystem = string.Empty;
            // If the lookup leaves nothing, the method returns whatever the out parameter holds,
            // which starts as an empty string.
            MICon.GetTableCoordSys(tableName, out coordSystem);
            return coordSystem;
        }

        /// <summary>
        /// Gets the type of a table.
        /// </summary>
        /// <param name="tableName">Table to test</param>
        /// <returns>Table type</returns>
        private TableType getTableType(string tableName)
        {
            return this.MICon.GetTableType(tableName);
        }

        /// <summary>
        /// Tests whether a table has previously been validated.
        /// </summary>
        /// <param name="tableName">Table to test</param>
        /// <returns>Whether a table has previously been validated</returns>
        private bool getValidatedTable(string tableName)
        {
            var tableMetadata = this.MICon.GetTableMetadata(tableName);
            foreach (DictionaryEntry metaData in tableMetadata)
            {
                // A table counts as validated when any metadata key begins with the configured
                // rule root. The cast throws if a key is not a string.
                if (((string)metaData.Key).StartsWith(Properties.Settings.Default.MetadataRuleRootNode))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets an image for a table based on its properties
        /// </summary>
        /// <param name="tableName">The table to generate an image for</param>
        /// <param name="isValidated">Is the table validated</param>
        /// <param name="isMappable">Is the table mappable</param>
        /// <param name="isReadOnly">Is the table read only</param>
        /// <returns>A rendered table image.</returns>
        private Bitmap getTableImage(string tableName, bool isValidated, bool isMappable, bool isReadOnly)
        {
            Bitmap retVal = null;

            // The read-only icon replaces the validated icon, so a validated table that is read
            // only does not show as validated.
            if (isMappable)
            {
                // spatial
                if (!isReadOnly)
                {
                    retVal = isValidated ? global::TableValidator.Properties.Resources.vectorValid
                                         : global::TableValidator.Properties.Resources.vectorNoValid;
                }
                else
                {
                    retVal = global::TableValidator.Properties.Resources.ReadOnlyTab_Mapper_24;
                }
            }
            else
            {
                // non-spatial
                if (!isReadOnly)
                {
                    retVal = isValidated ? global::TableValidator.Properties.Resources.browserValid
                                         : global::TableValidator.Properties.Resources.browserNoValid;
                }
                else
                {
                    retVal = global::TableValidator.Properties.Resources.ReadOnlyTab_Browser_24;
                }
            }

            return retVal;
        }

        #endregion Methods
   }
}
