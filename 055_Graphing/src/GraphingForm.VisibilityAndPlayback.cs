/*
 * Ribbon and backstage event handlers for the main graphing form. Most handlers act on the last
 * active graph display and do nothing, or cancel their popup, when there is none. The visibility
 * part sends combo and slider choices into _visibilityManager through a grouping dialog picked by
 * column type. The manager's events then update the slider, its label and the combo, with flags
 * and equality checks so the two directions don't retrigger each other. Playback buttons hand off
 * to the same manager, and printing goes through temporary XAML files that are deleted afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using Galrono;
using Galrono.Core.Geometry;
using Galrono.Graph;
using Galrono.Graph.PointData;
using Graphing.Support;
using Task = System.Threading.Tasks.Task;
namespace Graphing
{
    public partial class GraphingForm : Office2007RibbonForm, IProgressCallback
    {
        #region Delegates

        /// <summary>
        /// Delegate types are named by return type and then parameter types; for example,
        /// VoidIntInt takes two ints and returns nothing.
        /// </summary>
        private delegate bool BoolString(string value);
        private delegate int IntInt(int value);
        private delegate string StringInt(int value);
        private delegate string StringVoid();
        private delegate void VoidFormSizeAndStateInfo(FormSizeAndStateInfo value);
        private delegate void VoidInt(int value);
        private delegate void VoidIntInt(int value1, int value2);
        private delegate void VoidString(string value);
        private delegate void VoidStringArrayBool(string[] strArray, bool value);
        private delegate void VoidVoid();

        #endregion
        #region Fields

        private static GraphingForm _instance = null;
        /// <summary>
        /// These are static, so the tool for each mouse button is shared by every instance. By
        /// default, left selects a rectangle, right pans and middle spins.
        /// </summary>
        public static Tool _toolModeLeft = Tool.SelectRect;
        public static Tool _toolModeRight = Tool.Pan;
        public static Tool _toolModeMiddle = Tool.Spin;

        #endregion
        #region Properties => Controls

        /// <summary>
        /// Applies the picked color to the X and Y axis titles of the last active graph, then
        /// redraws it.
        /// </summary>
        private void colorPickerDropDownTitleTextColor_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                _lastActiveGraphDisplay.XAxis.TitleFontSpec.FontColor = colorPickerDropDownTitleTextColor.SelectedColor;
                _lastActiveGraphDisplay.YAxis.TitleFontSpec.FontColor = colorPickerDropDownTitleTextColor.SelectedColor;
                _lastActiveGraphDisplay.InvalidateDisplay(false, true);
            }
        }
        /// <summary>
        /// Same as the title handler but for scale labels, reading the color from the sender, which
        /// must therefore be a ColorPickerDropDown.
        /// </summary>
        private void colorPickerDropDownScaleTextColor_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                _lastActiveGraphDisplay.XAxis.ScaleFontSpec.FontColor = ((ColorPickerDropDown)sender).SelectedColor;
                _lastActiveGraphDisplay.YAxis.ScaleFontSpec.FontColor = ((ColorPickerDropDown)sender).SelectedColor;
                _lastActiveGraphDisplay.InvalidateDisplay(false, true);
            }
        }
        /// <summary>
        /// The button's own check state is flipped and copied to the axis. With no active graph,
        /// the click leaves the check mark unchanged, so it stays in step with the axis.
        /// </summary>
        private void buttonItemTitleX_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                ((ButtonItem)sender).Checked = !((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.XAxis.IsShowTitle = ((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.Update3DAxis();
                _lastActiveGraphDisplay.InvalidateDisplay(false, true);
            }
        }
        private void buttonItemTitleY_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                ((ButtonItem)sender).Checked = !((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.YAxis.IsShowTitle = ((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.Update3DAxis();
                _lastActiveGraphDisplay.InvalidateDisplay(false, true);
            }
        }
        private void buttonItemTitleZ_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                ((ButtonItem)sender).Checked = !((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.ZAxis.IsShowTitle = ((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.Update3DAxis();
                _lastActiveGraphDisplay.InvalidateDisplay(false, true);
            }
        }
        /// <summary>
        /// Check marks are re-read from the active graph each time the menu opens, since the active
        /// graph can change between openings. The Z entry is shown only when 3D data is present,
        /// and with no active graph the popup is cancelled.
        /// </summary>
        private void buttonItemGrid_PopupOpen(object sender, PopupOpenEventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                buttonItemGridX.Checked = _lastActiveGraphDisplay.XAxis.IsShowGrid;
                buttonItemGridY.Checked = _lastActiveGraphDisplay.YAxis.IsShowGrid;
                buttonItemGridZ.Visible = _lastActiveGraphDisplay.Is3DDataPresent();
                buttonItemGridZ.Checked = _lastActiveGraphDisplay.ZAxis.IsShowGrid;
            }
            else
                e.Cancel = true;
        }
        /// <summary>
        /// Same sync as the grid menu, with log state read through DisplayUtil.
        /// </summary>
        private void buttonItemLog_PopupOpen(object sender, PopupOpenEventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                buttonItemLogX.Checked = DisplayUtil.LogX(_lastActiveGraphDisplay);
                buttonItemLogY.Checked = DisplayUtil.LogY(_lastActiveGraphDisplay);
                buttonItemLogZ.Visible = _lastActiveGraphDisplay.Is3DDataPresent();
                buttonItemLogZ.Checked = DisplayUtil.LogZ(_lastActiveGraphDisplay);
            }
            else
                e.Cancel = true;
        }
        /// <summary>
        /// Same sync as the grid menu, for axis title visibility.
        /// </summary>
        private void buttonItemTitle_PopupOpen(object sender, PopupOpenEventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                buttonItemTitleX.Checked = _lastActiveGraphDisplay.XAxis.IsShowTitle;
                buttonItemTitleY.Checked = _lastActiveGraphDisplay.YAxis.IsShowTitle;
                buttonItemTitleZ.Visible = _lastActiveGraphDisplay.Is3DDataPresent();
                buttonItemTitleZ.Checked = _lastActiveGraphDisplay.ZAxis.IsShowTitle;
            }
            else
                e.Cancel = true;
        }
        private void buttonItemPointTable_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
                DisplayUtil.NewGraphTable(_lastActiveGraphDisplay);
        }
        private void buttonItemColorToColumn_Click(object sender, EventArgs e)
        {
            ColorPanel.SaveColorGroupsToColumn();
        }
        private void buttonItemSizeToColumn_Click(object sender, EventArgs e)
        {
            ColorPanel.SaveSizeGroupsToColumn();
        }
        private void buttonItemSymbolToColumn_Click(object sender, EventArgs e)
        {
            ColorPanel.SaveSymbolGroupsToColumn();
        }

        /// <summary>
        /// Makes the properties panel's bar visible and selects it, then refreshes the panel's
        /// object list.
        /// </summary>
        public void ShowProperties()
        {
            Bar bar;
            DockContainerItem dockContainerItem;
            GetBarShowing(propertiesPanel, out dockContainerItem, out bar);
            ShowBar(bar, dockContainerItem, true);
            bar.Select();
            PropertiesPanel.UpdateObjectList();
        }
        /// <summary>
        /// Shows a custom quick access toolbar dialog modally. Setting Cancel after it closes stops
        /// the ribbon's built-in dialog from also appearing.
        /// </summary>
        private void ribbonControl_BeforeQatCustomizeDialog(object sender, QatCustomizeDialogEventArgs e)
        {
            FormQATCustomise qatCustomise = new FormQATCustomise();
            qatCustomise.ShowDialog();
            e.Cancel = true;
        }
        /// <summary>
        /// Each command is a semicolon-separated string whose first field names the action and
        /// whose second field, where used, names the table. For example, "CLOSETABLE;Roads" splits
        /// into [CLOSETABLE, Roads] and closes that table. Unrecognised actions are ignored.
        /// </summary>
        private void ddeListener_OnDDEExecute(object sender, string[] commands)
        {
            char[] sep = new char[] { ';' };
            string[] command;

            foreach (var item in commands)
            {
                command = item.Split(sep);
                if (command.Length >= 1)
                {
                    switch (command[0])
                    {
                        case "CLOSEALL":
                            CloseAllDataTable();
                            break;
                        case "CLOSETABLE":
                            CloseDataTable(command[1]);
                            break;
                        case "OPENTABLE":
                            // The AutoCacheCreateOnLoad setting is passed straight through to the
                            // data manager.
                            _dataManager.OpenTableFromMapInfo(new string[] { command[1] }, Graphing.Properties.Settings.Default.AutoCacheCreateOnLoad);
                            break;
                        case "CLOSEGRAPHMAP":
                            this.Close();
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Settings are reset only after the user answers Yes to the confirmation.
        /// </summary>
        private void buttonItemReset_Click(object sender, EventArgs e)
        {
            if (Util.AlertUser(Resource.AskResetBars, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                ResetSettings();
            }
        }
        private void controlContainerItemBinNumeric_ContainerLoadControl(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// When the submenu opens, it is placed at the recent-files container's location and made
        /// at least that container's size, so it occupies the same backstage area. Refresh then
        /// redraws the main menu with that layout.
        /// </summary>
        private void buttonItemSaveSession_ExpandChange(object sender, EventArgs e)
        {
            if (buttonItemSaveSession.Expanded)
            {
                buttonItemSaveSession.PopupLocation = itemContainerRecent.DisplayRectangle.Location;
                itemContainerSaveWorkspace.MinimumSize = itemContainerRecent.DisplayRectangle.Size;
                itemContainerMainMenu.Refresh();
            }
        }
        /// <summary>
        /// Same placement as the save-session submenu.
        /// </summary>
        private void buttonItemExportGraph_ExpandChange(object sender, EventArgs e)
        {
            if (buttonItemExportGraph.Expanded)
            {
                buttonItemExportGraph.PopupLocation = itemContainerRecent.DisplayRectangle.Location;
                itemContainerExportGraph.MinimumSize = itemContainerRecent.DisplayRectangle.Size;
                itemContainerMainMenu.Refresh();
            }
        }
        /// <summary>
        /// Same placement as the save-session submenu.
        /// </summary>
        private void buttonItemExportData_ExpandChange(object sender, EventArgs e)
        {
            if (buttonItemExportData.Expanded)
            {
                buttonItemExportData.PopupLocation = itemContainerRecent.DisplayRectangle.Location;
                itemContainerSaveData.MinimumSize = itemContainerRecent.DisplayRectangle.Size;
                itemContainerMainMenu.Refresh();
            }
        }
        /// <summary>
        /// A combo item's Tag holds [field, table] for a specific field. An entry without such a
        /// tag opens the general visibility dialog instead.
        /// </summary>
        private void buttonItemVisibilityAdv_Click(object sender, EventArgs e)
        {
            string[] items = ((ComboItem)comboBoxItemVisibleField.Items[comboBoxItemVisibleField.SelectedIndex]).Tag as string[];
            if (items != null)
                SetVisibilityGroups(items[1], items[0]);
            else
                SetAdvancedVisibilityGroups();
        }

        /// <summary>
        /// Chooses a grouping by column type. DateTime columns carrying DateType metadata get
        /// aoristic grouping, other DateTime columns get date grouping, and strings get group
        /// selection. Any other type opens the advanced dialog for that field.
        /// </summary>
        private void SetVisibilityGroups(string table, string field)
        {
            DataManagerItem tableInfo = DataManager.Instance[table];
            var column = tableInfo.Table.Columns[field];

            if (column.DataType == typeof(DateTime))
            {
                if (column.ExtendedProperties.ContainsKey((int)Galrono.GraphicsStream.Metadata.DateType))
                    SetAoristicVisibilityGroups(tableInfo, column);
                else
                    SetDateTimeVisibilityGroups(tableInfo, column);
            }
            else if (column.DataType == typeof(string))
            {
                SetStringVisibilityGroups(tableInfo, column);
            }
            else
            {
                SetAdvancedVisibilityGroups(field);
            }
        }

        /// <summary>
        /// If the dialog is not accepted, visibility reverts to normal and the combo returns to its
        /// first entry, so it doesn't keep showing a field whose grouping was cancelled.
        /// </summary>
        private void SetAoristicVisibilityGroups(DataManagerItem tableInfo, IColumnInfo column)
        {
            FormAoristicGroupOptions uniqueVisibleOptions = new FormAoristicGroupOptions(tableInfo, "", column.Name, true);
            if (uniqueVisibleOptions.ShowDialog(Instance) != DialogResult.OK)
            {
                _visibilityManager.SetVisibilityNormal();
                comboBoxItemVisibleField.SelectedIndex = 0;
                return;
            }

            _visibilityManager.SetVisibilityAoristic(tableInfo.Table.Name, column.Name, uniqueVisibleOptions.GroupingType);
        }

        /// <summary>
        /// The same cancel handling as the aoristic case applies here.
        /// </summary>
        private void SetDateTimeVisibilityGroups(DataManagerItem tableInfo, IColumnInfo column)
        {
            FormGroupOptions uniqueVisibleOptions = new FormGroupOptions(tableInfo, "", column.Name, true);
            if (uniqueVisibleOptions.ShowDialog(Instance) != DialogResult.OK)
            {
                _visibilityManager.SetVisibilityNormal();
                comboBoxItemVisibleField.SelectedIndex = 0;
                return;
            }

            _visibilityManager.SetVisibilityDateTime(tableInfo.Table.Name, column.Name, uniqueVisibleOptions.GroupingType);
        }
        private void SetStringVisibilityGroups(DataManagerItem tableInfo, IColumnInfo column)
        {
            FormStringGroupOptions selectGroupsOptions = new FormStringGroupOptions(tableInfo, "", column.Name);
            if (selectGroupsOptions.ShowDialog(Instance) != DialogResult.OK)
            {
                _visibilityManager.SetVisibilityNormal();
                comboBoxItemVisibleField.SelectedIndex = 0;
                return;
            }

            // Accepting the dialog with no groups selected is treated like cancelling.
            if (selectGroupsOptions.SelectedGroups.Length == 0)
            {
                _visibilityManager.SetVisibilityNormal();
                comboBoxItemVisibleField.SelectedIndex = 0;
                return;
            }

            _visibilityManager.SetVisibilityString(tableInfo.Table.Name, column.Name, selectGroupsOptions.SelectedGroups);
        }

        /// <summary>
        /// Asks for an optional filter and group first. When a group is given, a subquery is built
        /// for the current table, and a null subquery ends the call without showing the dialog.
        /// Field is set only when a caller names one.
        /// </summary>
        private void SetAdvancedVisibilityGroups(string field = null)
        {
            var visibilityGroups = new Graphing.Dialogs.FormVisibility();

            visibilityGroups.Filter = AskOptionalFilter();
            visibilityGroups.Group = AskOptionalGroup();
            if (field != null)
                visibilityGroups.Field = field;

            if (visibilityGroups.Group.Length > 0)
            {
                visibilityGroups.SubQuery = GetGroupQuery(DataManager.Instance.CurrentTable.Table.Name, visibilityGroups.Filter, visibilityGroups.Group);
                if (visibilityGroups.SubQuery == null)
                    return;
            }

            visibilityGroups.ShowDialog(this);
        }
        /// <summary>
        /// This comparison stops a feedback loop. The status handler sets the slider from
        /// SelectedGroup, which raises this event again, but the values then match.
        /// </summary>
        private void sliderItemVisible_ValueChanged(object sender, EventArgs e)
        {
            if (_visibilityManager.SelectedGroup != sliderItemVisible.Value)
                _visibilityManager.UpdateVisibility(false, sliderItemVisible.Value);
        }
        /// <summary>
        /// Shared by the filter buttons. Below takes precedence over Above, and with neither
        /// checked each group is shown on its own.
        /// </summary>
        private void visibleType_CheckedChanged(object sender, EventArgs e)
        {
            if (buttonItemShowBelow.Checked)
                _visibilityManager.VisibilityType = VisibilityManager.VisibilityFilter.AllBelow;
            else if (buttonItemShowAbove.Checked)
                _visibilityManager.VisibilityType = VisibilityManager.VisibilityFilter.AllAbove;
            else
                _visibilityManager.VisibilityType = VisibilityManager.VisibilityFilter.Unique;

            _visibilityManager.UpdateVisibility(true, sliderItemVisible.Value);
        }
        /// <summary>
        /// A SelectedGroup of -1 means no group is selected, and the slider then stays where it is.
        /// </summary>
        private void visibilityManager_OnStatusChanged(object sender, EventArgs e)
        {
            labelItemVisibleGroup.Text = _visibilityManager.Status;
            if (_visibilityManager.SelectedGroup != -1 && sliderItemVisible.Value != _visibilityManager.SelectedGroup)
                sliderItemVisible.Value = _visibilityManager.SelectedGroup;
        }
        private void visibilityManager_OnCustomGroupsSet(object sender, EventArgs e)
        {
            string table = _visibilityManager.VisibleTable;
            string field = _visibilityManager.VisibleField;

            SelectVisibleCombo(table, field);
        }

        /// <summary>
        /// The flag makes the SelectedIndexChanged handler return at once while the selection is
        /// set in code, so matching the combo to groups already set does not reopen a grouping
        /// dialog. Items without a [field, table] tag are skipped, and if nothing matches, the
        /// selection is left unchanged.
        /// </summary>
        private void SelectVisibleCombo(string table, string field)
        {
            foreach (var item in comboBoxItemVisibleField.Items)
            {
                if (item is ComboItem)
                {
                    string[] items = ((ComboItem)item).Tag as string[];
                    if (items != null && items[0] == field && items[1] == table)
                    {
                        _ignoreVisibleFieldChange = true;
                        comboBoxItemVisibleField.SelectedItem = item;
                        _ignoreVisibleFieldChange = false;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Follows SetVisibilityGroups, except that non-date, non-string columns get
        /// SetVisibilityUnique instead of the advanced dialog. If that returns false, or the entry
        /// has no tag, visibility reverts to normal and the combo goes back to its first entry.
        /// </summary>
        private void comboBoxItemVisibleField_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ignoreVisibleFieldChange)
                return;

            string[] items = ((ComboItem)comboBoxItemVisibleField.Items[comboBoxItemVisibleField.SelectedIndex]).Tag as string[];
            if (items != null)
            {
                DataManagerItem tableInfo = DataManager.Instance[items[1]];
                var column = tableInfo.Table.Columns[items[0]];

                if (column.DataType == typeof(DateTime))
                {
                    if (column.ExtendedProperties.ContainsKey((int)Galrono.GraphicsStream.Metadata.DateType))
                    {
                        SetAoristicVisibilityGroups(tableInfo, column);
                    }
                    else
                        SetDateTimeVisibilityGroups(tableInfo, column);
                }
                else if (column.DataType == typeof(string))
                    SetStringVisibilityGroups(tableInfo, column);
                else
                {
                    if (!_visibilityManager.SetVisibilityUnique(items[1], items[0]))
                    {
                        _visibilityManager.SetVisibilityNormal();
                        comboBoxItemVisibleField.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                _visibilityManager.SetVisibilityNormal();
                comboBoxItemVisibleField.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// The slider range is 0 to NumGroups - 1; for example, 5 groups give 0..4. The slider
        /// restarts at the first group.
        /// </summary>
        private void visibilityManager_OnNumGroupsChanged(object sender, EventArgs e)
        {
            sliderItemVisible.Maximum = _visibilityManager.NumGroups - 1;
            sliderItemVisible.Value = 0;
        }
        /// <summary>
        /// With no tables loaded, the backstage always opens on the Open tab. Whenever that tab is
        /// showing as the backstage appears, its MapInfo menu items are rebuilt and the control is
        /// repainted.
        /// </summary>
        private void superTabControlBackstage_VisibleChanged(object sender, EventArgs e)
        {
            if (superTabControlBackstage.Visible)
            {
                if (DataManager.Instance.Count == 0)
                    superTabControlBackstage.SelectedTab = superTabItemOpen;

                if (superTabControlBackstage.SelectedTab == superTabItemOpen)
                {
                    OpenMapInfoCreateMenuItems();
                    superTabControlBackstage.Invalidate();
                }
            }
        }
        /// <summary>
        /// One options window is reused. A new one is created only when none exists or the previous
        /// one was disposed, and Show(this) makes it owned by this form.
        /// </summary>
        private void buttonItemPlayOptions_Click(object sender, EventArgs e)
        {
            if (_playerOptions == null || _playerOptions.IsDisposed)
                _playerOptions = new PlayerSettingForm();

            if (!_playerOptions.Visible)
                _playerOptions.Show(this);
        }
        /// <summary>
        /// Playback stepping is handled entirely by the visibility manager, as are stop and forward
        /// play below.
        /// </summary>
        private void buttonItemPlayBackwards_Click(object sender, EventArgs e)
        {
            _visibilityManager.AnimateBackward();
        }
        private void buttonItemPlayStop_Click(object sender, EventArgs e)
        {
            _visibilityManager.AnimateStop();
        }
        private void buttonItemPlay_Click(object sender, EventArgs e)
        {
            _visibilityManager.AnimateForward();
        }

        /// <summary>
        /// Selected graphs, or else the last active one, are offered as the preselection in a graph
        /// picker. With neither, the user is alerted and nothing is printed.
        /// </summary>
        private void buttonItemPrint_Click(object sender, EventArgs e)
        {
            string[] paths = null;
            IGraphDisplay[] graphs = null;

            if (SelectedGraphDisplays.Length > 0)
                graphs = SelectGraphs(AllGraphDisplays, SelectedGraphDisplays, Resource.PromptSelectGraphsForPrinting);
            else if (LastActiveGraphDisplayForm != null && LastActiveGraphDisplay != null)
                graphs = SelectGraphs(AllGraphDisplays, new IGraphDisplay[] { LastActiveGraphDisplay }, Resource.PromptSelectGraphsForPrinting);
            else
                Util.AlertUser(Resource.NoCurrentGraph);

            if (graphs == null || graphs.Length == 0)
                return;

            // titles[i] is taken from graphs[i], in the same order the graphs are passed to
            // SaveXAML.
            string[] titles = new string[graphs.Length];
            for (int i = 0; i < graphs.Length; i++)
                titles[i] = graphs[i].Title;

            // Nothing is printed if saving yields no files.
            paths = XamlUtilities.SaveXAML(graphs, Progress);
            if (paths == null || paths.Length < 1)
                return;

            XamlUtilities.Print(paths, titles, Progress);

            //cleanup
            foreach (var item in paths)
                File.Delete(item);
        }
        #endregion

        /// <summary>
        /// GetTable(true) has to return an assignment before advanced grouping runs; a null result
        /// ends the click without grouping.
        /// </summary>
        private void buttonItemAdvancedGrouping_Click(object sender, EventArgs e)
        {
            GraphAxisAssignment gaa = GraphFactory.GetTable(true);

            if (gaa == null)
                return;

            Util.AdvancedGrouping();
        }
    }
}
