/*
 * Fills Windows Forms list controls from the state of a MapInfo session reached through
 * MIConnection: open tables filtered by type, mappable vector tables, a table's fields, mapper
 * windows, field type names, and grid or image raster tables. Most loaders follow one pattern:
 * read the control's SelectedIndex, clear and refill the caller's items list, reselect that index
 * if it is still in range, then enable or disable the control depending on whether the session
 * reported anything. Overload chains supply defaults and forward to the fullest version. Selection
 * checks compare against items.Count, so items is expected to be the collection the control
 * displays.
 */
using Galrono;
using MapInfo;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Galrono
{
    public class InterfaceHelpers
    {

        #region "Load Combo Boxes"
        /// <summary>
        /// Pseudo-entry appended after the real tables when MapInfo has an active selection;
        /// LoadTableFieldsIntoList maps it back to the selection's base table.
        /// </summary>
        public const string strSelectionTableName = "* Selection *";
        public const string ObjectFieldName = "Obj";

        /// <summary>
        /// Defaults down this chain: include the selection entry, manage Enabled, no preferred
        /// table, a preferred table overrides a previous pick, and auto-select is on.
        /// </summary>
        public static int LoadTablesIntoList(MIConnection mapInfo, 
                                             ListControl listCtrl, 
                                             IList      items)
        {
            return LoadTablesIntoList(mapInfo, listCtrl, items, true, true);
        }

        public static int LoadTablesIntoList(MIConnection mapInfo, 
                                             ListControl listCtrl, 
                                             IList      items, 
                                             bool       bIncludeSelection)
        {
            return LoadTablesIntoList(mapInfo, listCtrl, items, bIncludeSelection, true);
        }

        public static int LoadTablesIntoList(MIConnection mapInfo, 
                                             ListControl listCtrl, 
                                             IList      items, 
                                             bool       bIncludeSelection, 
                                             bool       bEnableDisable)
        {
            return LoadTablesIntoList(mapInfo, listCtrl, items, bIncludeSelection, bEnableDisable, "");
        }

        public static int LoadTablesIntoList(MIConnection mapInfo, 
                                             ListControl listCtrl, 
                                             IList      items, 
                                             bool       bIncludeSelection, 
                                             bool       bEnableDisable, 
                                             string     tableToSelect)
        {
            return LoadTablesIntoList(mapInfo, listCtrl, items, bIncludeSelection, bEnableDisable, tableToSelect, true);
        }

        public static int LoadTablesIntoList(MIConnection mapInfo, 
                                             ListControl listCtrl, 
                                             IList      items, 
                                             bool       bIncludeSelection, 
                                             bool       bEnableDisable, 
                                             string     tableToSelect, 
                                             bool       selectTableOverPreviousSelection)
        {
            return LoadTablesIntoList(mapInfo, listCtrl, items, bIncludeSelection, bEnableDisable, tableToSelect, selectTableOverPreviousSelection, true);
        }

        public static int LoadTablesIntoList(MIConnection mapInfo, 
                                             ListControl listCtrl, 
                                             IList      items, 
                                             bool       bIncludeSelection, 
                                             bool       bEnableDisable, 
                                             string     tableToSelect, 
                                             bool       selectTableOverPreviousSelection,
                                             bool       autoSelect)
        {
            // The session's table list is read once up front; both the filtering and the return
            // value come from this array.
            string[] tables            = mapInfo.GetTableArray();
            // The current index is captured before items.Clear() so the user's previous position
            // can be put back after the refill.
            int      nCurSel           = listCtrl.SelectedIndex;
            bool     bSelectionPresent = mapInfo.GetSelectionCount() > 0;
            bool     bHadSelection;
            
            // With no previous pick the index falls back to 0, so the first entry is chosen by
            // default, and bHadSelection records that the user never chose anything.
            if (nCurSel < 0)
            {
                bHadSelection = false;
                nCurSel = 0;
            }
            else
            {
                bHadSelection = true;
            }

            items.Clear();
            
            if (tables.Length > 0)
            {
                TableType tt;
                foreach (string strTable in tables)
                {
                    tt = mapInfo.GetTableType(strTable);
                    // Image, unknown, tile server and WMS tables are left out; every other type is
                    // listed, query result tables included.
                    if (tt != TableType.Image && tt != TableType.Unknown && tt != TableType.TileServer && tt != TableType.WMS)
                    {
                        items.Add(strTable);
                    }
                }

                // The selection pseudo-entry goes last, so it never shifts the indexes of the real
                // tables in front of it.
                if (bSelectionPresent && bIncludeSelection)
                    items.Add(strSelectionTableName);

                // The overloads pass an empty string to mean no preferred table, so that case and
                // null both skip this block.
                if (tableToSelect != null && tableToSelect.Length > 0)
                {
                    // A preferred table replaces an earlier user pick only when
                    // selectTableOverPreviousSelection is set. Example: the user had index 2 and
                    // "Roads" now sits at 0; with the flag false the index stays 2, with it true
                    // it becomes 0. A name missing from items gives -1 and leaves nCurSel
                    // untouched.
                    if (!bHadSelection || selectTableOverPreviousSelection)
                    {
                        int nNewTableIndex;
                        nNewTableIndex = items.IndexOf(tableToSelect);
                        if (nNewTableIndex >= 0)
                        {
                            nCurSel = nNewTableIndex;
                        }
                    }
                }

                // The old index may point past the refilled list if tables were closed: with a
                // previous index of 5 and only 3 items, no index is set.
                if (autoSelect && nCurSel >= 0 && nCurSel < items.Count)
                {
                    listCtrl.SelectedIndex = nCurSel;
                }
                
                // Enabled follows whether any table is open, not whether any survived the filter,
                // so a session holding only images leaves an enabled but empty control.
                if (bEnableDisable)
                {
                    listCtrl.Enabled = true;
                }
            }
            else if (bEnableDisable)
            {
                listCtrl.Enabled = false;
            }
        
            // Returns the number of open tables in the session, not the number of entries added to
            // items.
            return tables.Length;
        }

        /// <summary>
        /// Lists every open table with no type filtering. Here tableToSelect applies only when the
        /// control had no previous selection, and the match is exact, case-sensitive string
        /// equality.
        /// </summary>
        public static int LoadAllTablesIntoList(MIConnection mapInfo, 
                                                ListControl listCtrl, 
                                                IList      items, 
                                                bool       bIncludeSelection, 
                                                bool       bEnableDisable, 
                                                string     tableToSelect)
        {
            string[] tables            = mapInfo.GetTableArray();
            int      nCurSel           = listCtrl.SelectedIndex;
            bool     bSelectionPresent = mapInfo.GetSelectionCount() > 0;
            bool     bHadSelection;
            int      nNew              = 0;

            if (nCurSel < 0)
            {
                bHadSelection = false;
                nCurSel = 0;
            }
            else
            {
                bHadSelection = true;
            }

            items.Clear();

            if (tables.Length > 0)
            {
                foreach (string strTable in tables)
                {
                    // IList.Add returns the position of the new entry, so a match records where
                    // the table landed in items.
                    nNew = items.Add(strTable);
                    if (!bHadSelection && strTable == tableToSelect)
                    {
                        nCurSel = nNew;
                    }
                }

                if (bSelectionPresent && bIncludeSelection)
                {
                    items.Add(strSelectionTableName);
                }

                // Unlike LoadTablesIntoList there is no auto-select switch; an in-range index is
                // always applied.
                if (nCurSel >= 0 && nCurSel < items.Count)
                {
                    listCtrl.SelectedIndex = nCurSel;
                }

                if (bEnableDisable)
                {
                    listCtrl.Enabled = true;
                }
            }
            else if (bEnableDisable)
            {
                listCtrl.Enabled = false;
            }

            // As in the other table loaders, the count is that of all open tables.
            return tables.Length;
        }

        /// <summary>
        /// Defaults down this chain: include the selection entry, manage Enabled, no preferred
        /// table, include query results, and auto-select on.
        /// </summary>
        public static int LoadVectorTablesIntoList(MIConnection mapInfo, 
                                                   ListControl listCtrl, 
                                                   IList      items)
        {
            return LoadVectorTablesIntoList(mapInfo, listCtrl, items, true, true);
        }

        public static int LoadVectorTablesIntoList(MIConnection mapInfo, 
                                                   ListControl listCtrl, 
                                                   IList      items, 
                                                   bool       bIncludeSelection)
        {
            return LoadVectorTablesIntoList(mapInfo, listCtrl, items, bIncludeSelection, true);
        }

        public static int LoadVectorTablesIntoList(MIConnection mapInfo, 
                                                   ListControl listCtrl, 
                                                   IList      items, 
                                                   bool       bIncludeSelection, 
                                                   bool       bEnableDisable)
        {
            return LoadVectorTablesIntoList(mapInfo, listCtrl, items, bIncludeSelection, bEnableDisable, "");
        }

        public static int LoadVectorTablesIntoList(MIConnection mapInfo, 
                                                   ListControl listCtrl, 
                                                   IList      items, 
                                                   bool       bIncludeSelection, 
                                                   bool       bEnableDisable, 
                                                   string     tableToSelect)
        {
            return LoadVectorTablesIntoList(mapInfo, listCtrl, items, bIncludeSelection, bEnableDisable, tableToSelect, true);
        }

        public static int LoadVectorTablesIntoList(MIConnection mapInfo, 
                                                   ListControl listCtrl, 
                                                   IList      items, 
                                                   bool       bIncludeSelection, 
                                                   bool       bEnableDisable, 
                                                   string     tableToSelect,
                                                   bool       includeQueries)
        {
            return LoadVectorTablesIntoList(mapInfo, listCtrl, items, bIncludeSelection, bEnableDisable, tableToSelect, includeQueries, true);
        }

        public static int LoadVectorTablesIntoList(MIConnection mapInfo,
                                                   ListControl listCtrl,
                                                   IList      items,
                                                   bool       bIncludeSelection,
                                                   bool       bEnableDisable,
                                                   string     tableToSelect,
                                                   bool       includeQueries,
                                                   bool       autoSelectFirst)
        {
            // Same capture-clear-refill-restore flow as LoadTablesIntoList, with a stricter filter
            // for tables that can be drawn as vectors.
            string[] tables            = mapInfo.GetTableArray();
            int      nCurSel           = listCtrl.SelectedIndex;
            bool     bSelectionPresent = mapInfo.GetSelectionCount() > 0;
            bool     bHadSelection;
            int      nNew              = 0;

            if (nCurSel < 0)
            {
                bHadSelection = false;
                nCurSel = 0;
            }
            else
            {
                bHadSelection = true;
            }

            items.Clear();

            if (tables.Length > 0)
            {
                TableType tt;
                foreach (string strTable in tables)
                {
                    tt = mapInfo.GetTableType(strTable);
                    // Image, tile server and WMS tables are dropped outright; every other type,
                    // Unknown included, still has to pass the mappable test below.
                    switch (tt)
                    {
                        case TableType.Image:
                        case TableType.TileServer:
                        case TableType.WMS:
                            break;
                        default:
                            // A table is kept only if MapInfo reports it as mappable and its name
                            // does not start with "Autogrd"; IndexOf returning 0 means the text is
                            // a prefix, and the comparison is case-sensitive.
                            if (mapInfo.GetTableMappable(strTable) && strTable.IndexOf("Autogrd") != 0)
                            {
                                // Query result tables are listed only when includeQueries is true.
                                if (includeQueries || tt != TableType.Result)
                                {
                                    nNew = items.Add(strTable);
                                    // The preferred table counts only if the user had no earlier
                                    // pick, and nNew is its position in the filtered list, so
                                    // skipped tables never throw the index off.
                                    if (!bHadSelection && strTable == tableToSelect)
                                    {
                                        nCurSel = nNew;
                                    }
                                }
                            }
                            break;
                    }
                }

                if (bSelectionPresent && bIncludeSelection)
                {
                    items.Add(strSelectionTableName);
                }

                // With autoSelectFirst false the control's selection is not touched after the
                // refill.
                if (autoSelectFirst && nCurSel >= 0 && nCurSel < items.Count)
                {
                    listCtrl.SelectedIndex = nCurSel;
                }

                if (bEnableDisable)
                {
                    listCtrl.Enabled = true;
                }
            }
            else if (bEnableDisable)
            {
                listCtrl.Enabled = false;
            }


            // Returns the count of all open tables, including those the filters dropped.
            return tables.Length;
        }

        public static void SetComboBoxWidthToLongestItem(ComboBox senderComboBox)
        {
            SetComboBoxWidthToLongestItem(senderComboBox, 0);
        }

        /// <summary>
        /// The drop-down width starts from its current value and only ever grows, so repeated calls
        /// never shrink it.
        /// </summary>
        public static void SetComboBoxWidthToLongestItem(ComboBox senderComboBox, int nExtraPadding)
        {
            int width = senderComboBox.DropDownWidth;
            // A Graphics object for the control is needed so MeasureString measures text in the
            // control's own font and device context.
            System.Drawing.Graphics g = senderComboBox.CreateGraphics();
            System.Drawing.Font font = senderComboBox.Font;
            // The scrollbar width is added only when there are more items than MaxDropDownItems,
            // because only then does the drop-down scroll.
            int vertScrollBarWidth =
                (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems)
                ? SystemInformation.VerticalScrollBarWidth : 0;

            int newWidth;
            foreach (var s in senderComboBox.Items)
            {
                // The measured float width is truncated by the int cast. Example: an item
                // measuring 120.7 with a 17-pixel scrollbar and padding 5 gives 120 + 17 + 5 =
                // 142.
                newWidth = (int)g.MeasureString(s.ToString(), font).Width + vertScrollBarWidth + nExtraPadding;
                if (width < newWidth)
                    width = newWidth;
            }

            senderComboBox.DropDownWidth = width;
        }

        /// <summary>
        /// Defaults: select the first field, manage Enabled, exclude no column types.
        /// </summary>
        public static int LoadTableFieldsIntoList(MIConnection mapInfo, string strTable, ListControl listCtrl, IList items)
        {
            return LoadTableFieldsIntoList(mapInfo, strTable, listCtrl, items, 0, true);
        }

        public static int LoadTableFieldsIntoList(MIConnection mapInfo, string strTable, ListControl listCtrl, IList items, int nDefaultSelection)
        {
            return LoadTableFieldsIntoList(mapInfo, strTable, listCtrl, items, nDefaultSelection, true);
        }

        public static int LoadTableFieldsIntoList(MIConnection mapInfo, string strTable, ListControl listCtrl, IList items, int nDefaultSelection, bool bEnableDisable)
        {
            return LoadTableFieldsIntoList(mapInfo, strTable, listCtrl, items, nDefaultSelection, bEnableDisable, null);
        }

        /// <summary>
        /// The default field name is looked up in items as it stands before the reload, and becomes
        /// -1 when it is null or not found.
        /// </summary>
        public static int LoadTableFieldsIntoList(MIConnection mapInfo, string strTable, ListControl listCtrl, IList items, string strDefaultSelection, bool bEnableDisable, ColumnType[] excludeTypes)
        {
            int nDefaultSelection = -1;
            if (strDefaultSelection != null)
            {
                nDefaultSelection = items.IndexOf(strDefaultSelection);
            }

            return LoadTableFieldsIntoList(mapInfo, strTable, listCtrl, items, nDefaultSelection, bEnableDisable, excludeTypes);
        }

        public static int LoadTableFieldsIntoList(MIConnection mapInfo, string strTable, ListControl listCtrl, IList items, int nDefaultSelection, bool bEnableDisable, ColumnType[] excludeTypes)
        {
            int nNumCols;
            int nCurSel = listCtrl.SelectedIndex;
            string[] fields;
            ColumnType[] types;

            // The selection pseudo-entry is not a real table, so its fields come from the base
            // table the selection was made from.
            if (strTable == strSelectionTableName)
            {
                strTable = mapInfo.GetSelectionBaseTable();
            }

            // Field names and field types come back as parallel arrays, so index i in one matches
            // index i in the other.
            fields = mapInfo.GetTableFieldArray(strTable);
            nNumCols = fields.Length;

            types = mapInfo.GetTableFieldTypeArray(strTable);

            // A choice the user already made wins over the default index.
            if (nCurSel < 0)         // User did not have a selection in the list?
            {
                nCurSel = nDefaultSelection;
            }

            items.Clear();


            if (nNumCols > 0)         // Any fields for the table?
            {
                for (int i = 0; i < nNumCols; i++)
                {
                    // Fields whose type appears in excludeTypes are skipped, so list positions
                    // refer to the filtered fields, not to column numbers in the table.
                    if ((excludeTypes == null) || (Array.IndexOf<ColumnType>(excludeTypes, types[i]) < 0))
                    {
                        items.Add(fields[i]);
                    }
                }

                // If the kept index no longer fits, the default is tried next. Example: previous
                // index 4, three fields kept, default 0: index 0 is selected.
                if (nCurSel >= 0 && nCurSel < items.Count)
                {
                    listCtrl.SelectedIndex = nCurSel;
                }
                else if (items.Count > 0 && nDefaultSelection >= 0 && nDefaultSelection < items.Count)
                {
                    listCtrl.SelectedIndex = nDefaultSelection;
                }

                if (bEnableDisable)
                {
                    listCtrl.Enabled = true;
                }
            }
            else if (bEnableDisable)
            {
                listCtrl.Enabled = false;
            }

            // Returns the table's full column count, excluded types included.
            return nNumCols;
        }

        /// <summary>
        /// Lists MapInfo's mapper windows; unlike the table loaders there is no flag here, so
        /// Enabled is always set from whether any mapper exists.
        /// </summary>
        public static int LoadMappersIntoList(MIConnection mapInfo, ListControl listCtrl, IList items)
        {
            
            string[] tables = mapInfo.GetMapperArray();
            int nCurSel = listCtrl.SelectedIndex;

            // With no previous pick the first mapper is selected.
            if (nCurSel < 0)
            {
                nCurSel = 0;
            }

            items.Clear();

            if (tables.Length > 0)
            {
                foreach (string strTable in tables)
                {
                    items.Add(strTable);
                }

                // Restore selection
                if (nCurSel >= 0 && nCurSel < items.Count)
                {
                    listCtrl.SelectedIndex = nCurSel;
                }

                listCtrl.Enabled = true;
            }
            else
            {
                listCtrl.Enabled = false;
            }

            return tables.Length;
        }

        /// <summary>
        /// Appends the type names without clearing items first, so calling it twice on the same
        /// list produces duplicates.
        /// </summary>
        public static void LoadFieldTypes(MIConnection mapInfo, ListControl listCtrl, IList items)
        {
            items.Add("Char");
            items.Add("Integer");
            items.Add("SmallInt");
            items.Add("Float");
            items.Add("Decimal");            
            items.Add("Date");
            items.Add("Logical");
            // Time and DateTime are added only when the reported MapInfo version is at least 900.
            if (mapInfo.GetMapInfoVersion() >= 900)
            {
                items.Add("Time");
                items.Add("DateTime");
            }

        }

        #endregion

        
        #region Image helpers
        /// <summary>
        /// Defaults to clearing the list before loading grids, with the caller left at its default.
        /// </summary>
        public static int LoadGridsIntoList(MIConnection mapInfo, ListControl listCtrl, IList items)
        {
            return LoadGridsIntoList(mapInfo, listCtrl, items, true);
        }

        /// <summary>
        /// Loads raster grid tables. With caller "colorgrid", grids whose Galrono Type metadata is
        /// "Grid Legend" are skipped. Returns the count added here, not the list length.
        /// </summary>
        public static int LoadGridsIntoList(MIConnection mapInfo, ListControl listCtrl, IList items, bool bClearCurrentContents, string caller = "blank")
        {
            string[] tables = mapInfo.GetTableArray();
            // With no previous pick the first entry is selected after loading.
            int nCurSel     = listCtrl.SelectedIndex;
            int nLoaded     = 0;

            if (nCurSel < 0)
            {
                nCurSel = 0;
            }

            // When not clearing, grids are appended after the existing entries and the range check
            // below uses the combined length.
            if (bClearCurrentContents)
            {
                items.Clear();
            }

            if (tables.Length > 0)
            {
                foreach (string strTable in tables)
                {
                    // A grid is an image table that MapInfo also reports as a grid table; plain
                    // rasters are handled by LoadImagesIntoList.
                    if (mapInfo.GetTableType(strTable) == TableType.Image && mapInfo.IsGridTable(strTable))
                    {
                        if (caller != "colorgrid" || mapInfo.GetTableMetadata(strTable, "\\Galrono\\Type") != "Grid Legend")
                        {
                            items.Add(strTable);
                            nLoaded++;
                        }
                    }
                }
                
                if (nCurSel >= 0 && nCurSel < items.Count)
                {
                    listCtrl.SelectedIndex = nCurSel;
                }

                // Enabled follows whether any table is open at all, even if no grid was found.
                listCtrl.Enabled = true;
            }
            else
            {
                listCtrl.Enabled = false;
            }

            return nLoaded;

        }

        /// <summary>
        /// Lists image tables that are not grids. The ECW extension check is lowercased, and
        /// because of short-circuiting the image file path is read only when bExcludeECW is true.
        /// </summary>
        public static int LoadImagesIntoList(MIConnection mapInfo, ListControl listCtrl, IList items, bool bEnableDisable, bool bSelectFirst, bool bExcludeECW)
        {
            string[] tables = mapInfo.GetTableArray();
            int nCurSel     = listCtrl.SelectedIndex;
            int nLoaded     = 0;

            // Without bSelectFirst an unselected control stays at -1, which fails the range check,
            // so no entry is selected.
            if (bSelectFirst && nCurSel < 0)
            {
                nCurSel = 0;
            }

            items.Clear();

            if (tables.Length > 0)
            {
                foreach (string strTable in tables)
                {
                    if (mapInfo.GetTableType(strTable) == TableType.Image && !mapInfo.IsGridTable(strTable))
                    {
                        // If excluding ECWs be sure table type isn't one of ECWs
                        if (!bExcludeECW || System.IO.Path.GetExtension(mapInfo.GetTableImageFile(strTable, true).ToLower()) != ".ecw")
                        {
                            items.Add(strTable);
                            nLoaded++;
                        }
                    }
                }

                // An earlier pick is kept only while it still falls within the refilled list.
                if (nCurSel >= 0 && nCurSel < items.Count)
                {
                    listCtrl.SelectedIndex = nCurSel;
                }

                if (bEnableDisable)
                {
                    listCtrl.Enabled = true;
                }
            }
            else if (bEnableDisable)
            {
                listCtrl.Enabled = false;
            }

            // Returns the number of images added, not the number of open tables.
            return nLoaded;
        }

        /// <summary>
        /// Excludes ECW images by default.
        /// </summary>
        public static int LoadImagesIntoList(MIConnection mapInfo, ListControl listCtrl, IList items, bool bEnableDisable, bool bSelectFirst)
        {
            return LoadImagesIntoList(mapInfo, listCtrl, items, bEnableDisable, bSelectFirst, true);
        }
        #endregion

        /// <summary>
        /// Defaults: manage Enabled, select the first image when nothing was chosen, and exclude
        /// ECW images.
        /// </summary>
        public static int LoadImagesIntoList(MIConnection mapInfo, ListControl listCtrl, IList items)
        {
            return LoadImagesIntoList(mapInfo, listCtrl, items, true, true, true);
        }
    }
}
