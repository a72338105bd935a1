using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Galrono;
using Galrono.Graph.PointData;

namespace Graphing
{
    // The form's handlers that the designer parts wire, and the window, tool, recent file and
    // field-choice helpers the other parts call.
    public partial class GraphingForm
    {
        #region Windows
        /// <summary>
        /// True when at least one window was added or was already kept. A null array adds nothing
        /// and gives false.
        /// </summary>
        public bool WindowAdd(Form[] forms)
        {
            bool added = false;
            if (forms != null)
                foreach (Form form in forms)
                    added |= WindowAdd(form);
            return added;
        }

        /// <summary>Shows a graph or table window (inside the main window in MDI mode) and keeps it in the layout.</summary>
        public bool WindowAdd(Form form)
        {
            if (form == null)
                return false;
            // A window already in the layout is not added or shown again, and still counts as
            // added.
            if (_layouts.Any(l => l.Form == form))
                return true;
            _layouts.Add(new LayoutForm(form));
            // In MDI mode the window is a child of the main window. Otherwise it floats, owned by
            // it.
            if (_mdiMode)
                form.MdiParent = this;
            else
                form.Owner = this;
            form.Show();
            // Tiling after Show includes the new window.
            if (_autoTile && _mdiMode)
                LayoutMdi(MdiLayout.TileVertical);
            GraphDisplayForm graphForm = form as GraphDisplayForm;
            if (graphForm != null)
            {
                graphForm.ShowTabs = buttonItemWindowTabs.Checked;
                if (graphForm.ActiveDisplay != null)
                    SetActiveGraphDisplay(graphForm, graphForm.ActiveDisplay);
            }
            return true;
        }

        /// <summary>Forgets a closed window.</summary>
        public void WindowClosed(Form form)
        {
            _layouts.RemoveAll(l => l.Form == form);
            if (_lastActiveGraphDisplayForm == form)
            {
                // Only when the closed window was the active one are its displays dropped from the
                // selection and the graph commands disabled.
                _selectedGraphDisplays.RemoveAll(d => ((GraphDisplayForm)form).GraphDisplayArray.Contains(d));
                _lastActiveGraphDisplayForm = null;
                _lastActiveGraphDisplay = null;
                SetGraphContextTabState();
            }
        }

        /// <summary>The display the ribbon's graph commands act on.</summary>
        public void SetActiveGraphDisplay(GraphDisplayForm form, IGraphDisplay display)
        {
            // Choosing the active display again does nothing, so the change event is not raised
            // twice.
            if (_lastActiveGraphDisplay == display)
                return;
            if (_lastActiveGraphDisplay != null)
                _lastActiveGraphDisplay.Selected = false;
            _lastActiveGraphDisplayForm = form;
            _lastActiveGraphDisplay = display;
            // The pen is set before Selected so the selected display draws with the current pen.
            display.SelectedPen = _currentDisplayPen;
            display.Selected = true;
            // Activating one display replaces any multiple selection.
            _selectedGraphDisplays.Clear();
            _selectedGraphDisplays.Add(display);
            SetGraphContextTabState();
            if (OnActiveGraphDisplayChanged != null)
                OnActiveGraphDisplayChanged(this, EventArgs.Empty);
        }

        /// <summary>Shows what was selected (status, statistics, bins and the sample point).</summary>
        public void SelectionChanged()
        {
            StatusUpdateSelection();
            SelectionStatPanel.UpdateStats(_dataManager.CurrentTable);
            // The sample is the first selected point of the first table, in item order, that has
            // one.
            IPointData first = _dataManager.Items.SelectMany(i => i.Points.Selected).FirstOrDefault();
            if (first != null)
                SetCurrentSelectionSample(first);
            PositionFormatBar(Cursor.Position);
        }

        private void WindowsCloseAll()
        {
            // A copy is walked so the layout list can change while windows close. Entries for
            // windows already disposed are dropped by the Clear.
            foreach (LayoutForm layout in _layouts.ToArray())
                if (layout.Form != null && !layout.Form.IsDisposed)
                    layout.Form.Close();
            _layouts.Clear();
        }

        /// <summary>Closes the graph windows drawing points of the table.</summary>
        private void WindowCloseDependent(ITableStore table)
        {
            foreach (LayoutForm layout in _layouts.ToArray())
            {
                GraphDisplayForm form = layout.Form as GraphDisplayForm;
                // Graph windows close if any graph draws the table. Table windows are matched by a
                // title equal to the table name.
                if (form != null && form.GraphDisplayArray.Any(d => d.Graphs.Cast<IGraph>().Any(g => g.GetPointBackingStore() == table)))
                    form.Close();
                else if (layout.Form is TableViewForm && layout.Form.Text == table.Name)
                    layout.Form.Close();
            }
        }

        /// <summary>Enables the graph commands when there is an active display, checking its options.</summary>
        private void SetGraphContextTabState()
        {
            bool active = _lastActiveGraphDisplay != null;
            ribbonTabDisplay.Enabled = active;
            ribbonTabItemGraphContext.Visible = active;
            if (active && _lastActiveGraphDisplayForm != null)
            {
                checkBoxItemToolTips.Checked = _lastActiveGraphDisplayForm.Tooltips;
                checkBoxItemTitles.Checked = _lastActiveGraphDisplayForm.ShowTitles;
                buttonItemWindowTabs.Checked = _lastActiveGraphDisplayForm.ShowTabs;
                GraphVerticalHistogram histogram = _lastActiveGraphDisplay.Graphs.FirstGraphOfType(typeof(GraphVerticalHistogram)) as GraphVerticalHistogram;
                // The histogram controls are enabled only when the display has a histogram, and
                // they show its first one.
                checkBoxItemHistCumulative.Enabled = checkBoxItemHistFrequency.Enabled = textBoxItemBinSize.Enabled = histogram != null;
                if (histogram != null)
                {
                    checkBoxItemHistCumulative.Checked = histogram.Cumulative;
                    checkBoxItemHistFrequency.Checked = histogram.Frequency;
                    // Written in the current culture, the same culture ApplyBinSize parses with.
                    textBoxItemBinSize.Text = histogram.BinSize.ToString();
                }
            }
        }

        private void ShowGraphContextTab(GraphDisplayForm form)
        {
            SetActiveGraphDisplay(form, form.ActiveDisplay);
            ribbonTabItemGraphContext.Visible = true;
            ribbonTabItemGraphContext.Checked = true;
        }

        private void tabStrip_SelectedTabChanged(object sender, TabStripTabChangedEventArgs e)
        {
            GraphDisplayForm form = e.NewTab == null ? null : e.NewTab.AttachedControl as GraphDisplayForm;
            if (form != null && form.ActiveDisplay != null)
                SetActiveGraphDisplay(form, form.ActiveDisplay);
        }

        private void closeAllGraphsBtn_Click(object sender, EventArgs e)
        {
            WindowsCloseAll();
        }

        private void tileWinBtn_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void cascadeWinBtn_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void buttonItemAutoTile_Click(object sender, EventArgs e)
        {
            _autoTile = !_autoTile;
            buttonItemAutoTile.Checked = _autoTile;
            if (_autoTile)
                LayoutMdi(MdiLayout.TileVertical);
        }

        private void buttonItemShowTabs_Click(object sender, EventArgs e)
        {
            buttonItemShowTabs.Checked = !buttonItemShowTabs.Checked;
            tabStrip.Visible = buttonItemShowTabs.Checked;
        }

        /// <summary>Moves the graph windows between inside the main window and floating.</summary>
        private void buttonItemInsideOutside_Click(object sender, EventArgs e)
        {
            // The button is checked when the windows float.
            _mdiMode = !_mdiMode;
            buttonItemInsideOutside.Checked = !_mdiMode;
            foreach (LayoutForm layout in _layouts)
            {
                if (layout.Form == null || layout.Form.IsDisposed)
                    continue;
                if (_mdiMode)
                {
                    // An MDI child is not top-level and cannot have an owner, so the owner is
                    // cleared before MdiParent is set, and MdiParent before Owner.
                    layout.Form.Owner = null;
                    layout.Form.MdiParent = this;
                }
                else
                {
                    layout.Form.MdiParent = null;
                    layout.Form.Owner = this;
                }
                layout.Form.Show();
            }
        }

        /// <summary>Lists the open windows; the one chosen comes to the front.</summary>
        private void buttonItemWindowsManager_Click(object sender, EventArgs e)
        {
            // The chosen list index maps back to this array, so both keep the same order.
            Form[] forms = _layouts.Select(l => l.Form).Where(f => f != null && !f.IsDisposed).ToArray();
            ItemSelectForm select = new ItemSelectForm();
            select.Text = buttonItemWindowsManager.Text;
            select.ItemArray = forms.Select(f => f.Text).ToArray();
            select.AutoOK = true;
            if (select.ShowDialog(this) == DialogResult.OK && select.SelectedIndexs.Length > 0)
                forms[select.SelectedIndexs[0]].Activate();
        }

        /// <summary>Lets the user pick among displays (the preselected ones chosen).</summary>
        private IGraphDisplay[] SelectGraphs(IGraphDisplay[] all, IGraphDisplay[] preselected, string prompt)
        {
            // A single display is used without asking. Cancel gives null, and a dialog closed with
            // nothing chosen falls back to the preselected displays.
            if (all.Length == 1)
                return all;
            ItemSelectForm select = new ItemSelectForm();
            select.Prompt = prompt;
            select.MultiSelect = true;
            // Displays without a title are listed by their 1-based position.
            select.ItemArray = all.Select((d, i) => string.IsNullOrEmpty(d.Title) ? (i + 1).ToString() : d.Title).ToArray();
            if (select.ShowDialog(this) != DialogResult.OK)
                return null;
            IGraphDisplay[] chosen = select.SelectedIndexs.Select(i => all[i]).ToArray();
            return chosen.Length > 0 ? chosen : preselected;
        }

        private void contextMenuStripTab_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GraphDisplayForm form = tabStrip.SelectedTab == null ? null : tabStrip.SelectedTab.AttachedControl as GraphDisplayForm;
            // The tab menu opens only for a graph window with an active display.
            if (form == null || form.ActiveDisplay == null)
            {
                e.Cancel = true;
                return;
            }
            _popupColorBtn.Color = form.ActiveDisplay.BackColorGraph;
        }

        /// <summary>Colours the background of the graphs of the window whose tab was clicked.</summary>
        private void popupColorBtn_Changed(object sender, EventArgs e)
        {
            GraphDisplayForm form = tabStrip.SelectedTab == null ? null : tabStrip.SelectedTab.AttachedControl as GraphDisplayForm;
            if (form == null)
                return;
            foreach (IGraphDisplay display in form.GraphDisplayArray)
            {
                display.BackColorGraph = _popupColorBtn.Color;
                display.InvalidateDisplay(true, true);
            }
        }
        #endregion

        #region Tools
        /// <summary>
        /// Senders must be named "buttonItem" + tool + side, for example "buttonItemZoomInLeft"
        /// gives "ZoomIn" and "Left". A name ending in neither Left nor Middle counts as Right.
        /// Unknown tools give null.
        /// </summary>
        private static Tool? ToolOf(object sender, out string side)
        {
            string name = ((BaseItem)sender).Name;
            side = name.EndsWith("Left") ? "Left" : name.EndsWith("Middle") ? "Middle" : "Right";
            string tool = name.Substring("buttonItem".Length, name.Length - "buttonItem".Length - side.Length);
            switch (tool)
            {
                case "SelectRect": return Tool.SelectRect;
                case "SelectRectLive": return Tool.SelectRectLive;
                // Button names and tool names differ here: SelectRegion, AddPolygon and 3DNav map
                // to SelectFree, AddPoly and Spin.
                case "SelectRegion": return Tool.SelectFree;
                case "AddPolygon": return Tool.AddPoly;
                case "SelectGraph": return Tool.SelectGraph;
                case "Pan": return Tool.Pan;
                case "3DNav": return Tool.Spin;
                case "ZoomIn": return Tool.ZoomIn;
                case "ZoomOut": return Tool.ZoomOut;
            }
            return null;
        }

        private void SetTool(object sender)
        {
            string side;
            Tool? tool = ToolOf(sender, out side);
            if (tool == null)
                return;
            if (side == "Left")
                ToolModeLeft = tool.Value;
            else if (side == "Middle")
                ToolModeMiddle = tool.Value;
            else
                ToolModeRight = tool.Value;
        }

        /// <summary>Checks the tool's button of a mouse button's drop-down and shows its picture on the drop-down.</summary>
        private void UpdateTool(Tool tool, string side)
        {
            // The drop-down is found by its field name, "buttonItemDrop" + side. Renaming that
            // field makes GetField return null and this line throw.
            ButtonItem drop = (ButtonItem)GetType().GetField("buttonItemDrop" + side, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(this);
            // Buttons on the drop-down's first and second levels are all checked or unchecked.
            foreach (ButtonItem button in drop.SubItems.SelectMany(c => c.SubItems.Cast<BaseItem>().Concat(new[] { c })).OfType<ButtonItem>())
            {
                string buttonSide;
                Tool? buttonTool = ToolOf(button, out buttonSide);
                button.Checked = buttonTool == tool;
                if (buttonTool == tool && button.Image != null)
                    drop.Image = button.Image;
            }
        }

        private void UpdateToolLeft(Tool tool) { UpdateTool(tool, "Left"); }
        private void UpdateToolMiddle(Tool tool) { UpdateTool(tool, "Middle"); }
        private void UpdateToolRight(Tool tool) { UpdateTool(tool, "Right"); }

        private void selectRectBtn_Click(object sender, EventArgs e) { SetTool(sender); }
        private void selectRectLiveBtn_Click(object sender, EventArgs e) { SetTool(sender); }
        private void selectFreeBtn_Click(object sender, EventArgs e) { SetTool(sender); }
        private void addPolyBtn_Click(object sender, EventArgs e) { SetTool(sender); }
        private void selectGraphBtn_Click(object sender, EventArgs e) { SetTool(sender); }
        private void buttonItemPan_Click(object sender, EventArgs e) { SetTool(sender); }
        private void buttonItem3DNav_Click(object sender, EventArgs e) { SetTool(sender); }
        private void zoomInBtn_click(object sender, EventArgs e) { SetTool(sender); }
        private void zoomOutBtn_Click(object sender, EventArgs e) { SetTool(sender); }
        #endregion

        #region Field assignment
        private void assignXBtn_Click(object sender, EventArgs e) { TablePanel.Assign("X"); }
        private void assignYBtn_Click(object sender, EventArgs e) { TablePanel.Assign("Y"); }
        private void assignZBtn_Click(object sender, EventArgs e) { TablePanel.Assign("Z"); }
        private void assignGroupBtn_Click(object sender, EventArgs e) { TablePanel.Assign("Group"); }
        private void assignFilterBtn_Click(object sender, EventArgs e) { TablePanel.Assign("Filter"); }
        private void assignOrderBtn_Click(object sender, EventArgs e) { TablePanel.Assign("Order"); }
        private void assignClearBtn_Click(object sender, EventArgs e) { TablePanel.Assign(null); }

        /// <summary>Fills a menu with the fields of a table (only numeric ones unless allTypes), the chosen field checked.</summary>
        private void CreateMenuOfFieldValues(ContextMenuStrip menu, string tableName, bool allTypes, string checkedField, EventHandler onClick)
        {
            menu.Items.Clear();
            DataManagerItem item = _dataManager[tableName];
            if (item == null)
                return;
            for (int i = 0; i < item.Table.Columns.Count; i++)
            {
                IColumnInfo column = item.Table.Columns[i];
                if (!allTypes && !DataOperations.IsNumericType(column.DataType))
                    continue;
                ToolStripMenuItem field = new ToolStripMenuItem(column.Name, null, onClick);
                field.Checked = column.Name == checkedField;
                menu.Items.Add(field);
            }
        }

        private string AskField(string prompt, Func<IColumnInfo, bool> accept)
        {
            DataManagerItem item = _dataManager.CurrentTable;
            if (item == null)
                return string.Empty;
            // With no current table, no accepted field, or a cancelled choice, "" means none.
            string[] fields = Enumerable.Range(0, item.Table.Columns.Count).Select(i => item.Table.Columns[i]).Where(accept).Select(c => c.Name).ToArray();
            if (fields.Length == 0)
                return string.Empty;
            ItemSelectForm select = new ItemSelectForm();
            select.Prompt = prompt;
            select.ItemArray = fields;
            select.AutoOK = true;
            if (select.ShowDialog(this) != DialogResult.OK || select.SelectedItems.Length == 0)
                return string.Empty;
            return select.SelectedItems[0];
        }

        /// <summary>A true/false field to filter by, or "" (none).</summary>
        private string AskOptionalFilter()
        {
            return AskField("Filter by (Cancel: no filter):", c => c.DataType == typeof(bool));
        }

        /// <summary>A field to group by, or "" (none).</summary>
        private string AskOptionalGroup()
        {
            return AskField("Group by (Cancel: no group):", c => true);
        }

        /// <summary>The condition of one group (chosen from the group field's values) and the filter; null when cancelled.</summary>
        private string GetGroupQuery(string tableName, string filter, string group)
        {
            DataManagerItem item = _dataManager[tableName];
            int column = item.Table.Columns.IndexOf(group);
            // Values are offered as text, and the chosen text goes into the condition as is.
            string[] values = DataOperations.GetDistinct(item.Table, group, true).Select(v => Convert.ToString(v)).ToArray();
            ItemSelectForm select = new ItemSelectForm();
            select.Prompt = string.Format("{0}:", group);
            select.ItemArray = values;
            select.AutoOK = true;
            if (select.ShowDialog(this) != DialogResult.OK || select.SelectedItems.Length == 0)
                return null;
            string value = select.SelectedItems[0];
            bool numeric = DataOperations.IsNumericType(item.Table.Columns[column].DataType);
            // Numbers go in unquoted. Text is quoted with single quotes doubled, so the value it's
            // becomes [Field] = 'it''s'. A ']' in a field name is escaped with a backslash.
            string query = string.Format(numeric ? "[{0}] = {1}" : "[{0}] = '{1}'", group.Replace("]", "\\]"), value.Replace("'", "''"));
            if (!string.IsNullOrEmpty(filter))
                query = string.Format("({0}) AND [{1}] = TRUE", query, filter.Replace("]", "\\]"));
            return query;
        }
        #endregion

        #region Colour, size and symbol
        private DataManagerItem CurrentTableOrAlert()
        {
            DataManagerItem item = _dataManager.CurrentTable;
            if (item == null)
                Util.AlertUser(Resource.NoCurrentTableSetForColouring);
            return item;
        }

        private void ShowFieldMenu(bool allTypes, Action<DataManagerItem, string> apply)
        {
            DataManagerItem item = CurrentTableOrAlert();
            if (item == null)
                return;
            // Fields are listed numeric only unless allTypes. A click applies the choice to the
            // table shown when the menu opened and then refreshes the bins.
            CreateMenuOfFieldValues(colorMenuStrip, item.Table.Name, allTypes, string.Empty, (s, e) =>
            {
                apply(item, ((ToolStripMenuItem)s).Text);
                ColorPanel.UpdateBinDisplay();
            });
            colorMenuStrip.Show(Cursor.Position);
        }

        private void colorGroupBtn_MouseDown(object sender, EventArgs e)
        {
            ShowFieldMenu(true, (item, field) => DataOperations.ColorByGroup(item, field, string.Empty, Progress));
        }

        private void colorRankBtn_MouseDown(object sender, EventArgs e)
        {
            ShowFieldMenu(false, (item, field) => DataOperations.ColorByRank(item, field, string.Empty, Progress));
        }

        /// <summary>Colours each point by the colour (a number, as the host stores colours) in a field.</summary>
        private void colorFromColBtn_MouseDown(object sender, EventArgs e)
        {
            ShowFieldMenu(false, (item, field) =>
            {
                int column = item.Table.Columns.IndexOf(field);
                foreach (IPointData point in item.Points)
                {
                    object value = point.DataSource[column];
                    if (value != null && !(value is DBNull))
                    {
                        // The field holds 0xRRGGBB and the top byte is ignored. Alpha is always
                        // 255, so 0xFF8000 gives red 255, green 128, blue 0. Null and DBNull leave
                        // the point's colour unchanged.
                        int rgb = Convert.ToInt32(value);
                        point.Color = Color.FromArgb(255, (rgb >> 16) & 255, (rgb >> 8) & 255, rgb & 255);
                    }
                }
                ColorPanel.SetBinBar(ColorPanel.ColoringType.Group, ColorPanel.BinElementType.Color, field);
            });
        }

        private void sizeGroupBtn_MouseDown(object sender, EventArgs e)
        {
            ShowFieldMenu(true, (item, field) => DataOperations.SizeByGroup(item, field, string.Empty, 2, 2, 32, Progress));
        }

        private void sizeRankBtn_MouseDown(object sender, EventArgs e)
        {
            ShowFieldMenu(false, (item, field) => DataOperations.SizeByRank(item, field, string.Empty, 2, 16, Progress));
        }

        private void symbolGroupBtn_MouseDown(object sender, EventArgs e)
        {
            ShowFieldMenu(true, (item, field) => DataOperations.SymbolByGroup(item, field, string.Empty, Progress));
        }

        /// <summary>Opens the colour legend dialog for the current table (with an optional filter and group).</summary>
        private void advancedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentTableOrAlert() == null)
                return;
            Dialogs.FormColour form = new Dialogs.FormColour();
            form.Filter = AskOptionalFilter();
            form.Group = AskOptionalGroup();
            // A group is optional. Cancelling the choice of its value opens no dialog, while
            // cancelling the filter only means no filter.
            if (form.Group.Length > 0)
            {
                form.SubQuery = GetGroupQuery(_dataManager.CurrentTable.Table.Name, form.Filter, form.Group);
                if (form.SubQuery == null)
                    return;
            }
            form.ShowDialog(this);
        }

        /// <summary>Opens the size legend dialog for the current table.</summary>
        private void advancedSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentTableOrAlert() == null)
                return;
            Dialogs.FormSize form = new Dialogs.FormSize();
            form.Filter = AskOptionalFilter();
            form.Group = AskOptionalGroup();
            if (form.Group.Length > 0)
            {
                form.SubQuery = GetGroupQuery(_dataManager.CurrentTable.Table.Name, form.Filter, form.Group);
                if (form.SubQuery == null)
                    return;
            }
            form.ShowDialog(this);
        }

        private void ribbonBarColour_DialogLauncherMouseDown(object sender, MouseEventArgs e)
        {
            contextMenuStripColorAdvanced.Show(Cursor.Position);
        }

        private void ribbonBarSymbol_DialogLauncherMouseDown(object sender, MouseEventArgs e)
        {
            contextMenuStripSymbolAdvanced.Show(Cursor.Position);
        }

        private void ClearPoints(bool colour, bool size, bool symbol)
        {
            DataManagerItem item = CurrentTableOrAlert();
            if (item == null)
                return;
            if (colour)
                ColorPanel.ColorClear(item, Progress);
            if (size)
                DataOperations.SetSize(item, BinManager.DefaultSize, Progress);
            if (symbol)
                DataOperations.SetSymbol(item, BinManager.DefaultTextureIndex, Progress);
            ColorPanel.UpdateBinDisplay();
        }

        private void clearAllToolStripMenuItem_Click(object sender, EventArgs e) { ClearPoints(true, true, true); }
        private void clearColourToolStripMenuItem_Click(object sender, EventArgs e) { ClearPoints(true, false, false); }
        private void clearSizeToolStripMenuItem_Click(object sender, EventArgs e) { ClearPoints(false, true, false); }
        private void clearSymbolToolStripMenuItem_Click(object sender, EventArgs e) { ClearPoints(false, false, true); }

        /// <summary>Colours the selection with the picked colour.</summary>
        private void colorButton_Changed(object sender, EventArgs e)
        {
            labelItemColorPatch.BackColor = colorPickerDropDown.SelectedColor;
            // The patch always follows the picker. The selection is recoloured only when the flag
            // is not set.
            if (!_ignoreSelectionBinChanges)
                ColorPanel.SelectionColor(colorPickerDropDown.SelectedColor, Progress);
        }

        /// <summary>Colours the selection with the colour shown.</summary>
        private void labelItemColorPatch_Click(object sender, EventArgs e)
        {
            ColorPanel.SelectionColor(labelItemColorPatch.BackColor, Progress);
        }

        private void sizeBtn_ValueChanged(object sender, EventArgs e)
        {
            float size;
            if (!_ignoreSelectionBinChanges && float.TryParse(comboBoxItemSize.Text, out size))
                ColorPanel.SelectionSize(size, Progress);
        }

        private void symbolBtn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_ignoreSelectionBinChanges && comboBoxItemSymbol.SelectedIndex >= 0)
                ColorPanel.SelectionTexture(comboBoxItemSymbol.SelectedIndex - 1, Progress);
        }

        /// <summary>Saves the bins (colours, sizes, symbols and their descriptions) to a file.</summary>
        private void saveThemeBtn_Click(object sender, EventArgs e)
        {
            saveFileDialog.Title = Resource.LabelSaveLegend;
            saveFileDialog.Filter = "Legend (*.xml)|*.xml";
            saveFileDialog.DefaultExt = "xml";
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK && !BinManager.Instance.SaveTo(saveFileDialog.FileName))
                Util.AlertUser(string.Format(Resource.ErrorSavingLegendMethod_0, BinManager.Instance.LastError));
        }

        /// <summary>Loads bins saved for the open tables.</summary>
        private void loadThemeBtn_Click(object sender, EventArgs e)
        {
            openFileDialog.Title = Resource.LabelOpenLegend;
            openFileDialog.Filter = "Legend (*.xml)|*.xml";
            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            int errors;
            if (!BinManager.Instance.LoadFrom(openFileDialog.FileName, _dataManager.GetPointsArray(), _dataManager.GetPointsIDArray(), out errors))
                Util.AlertUser(string.Format(Resource.ErrorLoadingLegendMethod_0, BinManager.Instance.LastError));
            else if (errors > 0)
                Util.AlertUser(string.Format(Resource.ErrorLoadingBinReport_0, errors));
            ColorPanel.UpdateBinDisplay();
        }

        /// <summary>Writes the current table's colour bins (description and colour) to a host table and opens it.</summary>
        private void buttonItemSaveLegendToMapInfo_Click(object sender, EventArgs e)
        {
            DataManagerItem item = CurrentTableOrAlert();
            if (item == null)
                return;
            if (!MapInfoConnectionAvailable())
            {
                Util.AlertUser(Resource.MapInfoMustBeRunning);
                return;
            }
            saveFileDialog.Title = Resource.LabelSaveLegend;
            saveFileDialog.Filter = "MapInfo table (*.tab)|*.tab";
            saveFileDialog.DefaultExt = "tab";
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            MapInfoTable legend = new MapInfoTable();
            if (!legend.Create(saveFileDialog.FileName))
                return;
            legend.AddField("Description", typeof(string));
            legend.AddField("Colour", typeof(int));
            legend.AddField("Points", typeof(int));
            foreach (BinData bin in BinManager.Instance.GetCollection(item.ID).Items)
                legend.AddFeature(new object[] { bin.DescriptionColor, bin.Color.ToArgb() & 0xFFFFFF, bin.PointCount });
            legend.Close();
            _mapInfo.DoRaw(string.Format("Open Table \"{0}\"", saveFileDialog.FileName));
        }
        #endregion

        #region Selection
        private void selectAllBtn_Click(object sender, EventArgs e)
        {
            foreach (DataManagerItem item in _dataManager.Items)
                item.Points.SelectAll();
            SelectionChanged();
        }

        private void selectClearBtn_Click(object sender, EventArgs e)
        {
            ColorPanel.SelectionClear();
            SelectionChanged();
        }

        private void selectInvertBtn_Click(object sender, EventArgs e)
        {
            ColorPanel.SelectionInvert();
            SelectionChanged();
        }

        private void selectFromMapInfoBtn_Click(object sender, EventArgs e)
        {
            if (!MapInfoConnectionAvailable())
            {
                Util.AlertUser(Resource.MapInfoMustBeRunning);
                return;
            }
            MapInfoUtilities.LoadMapInfoSelection(MapInfoConnection);
            SelectionChanged();
        }

        private void selectInMapInfo_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
                MapInfoUtilities.SaveMapInfoSelectionTable(GraphDisplayForm.FirstSelectableGraph(_lastActiveGraphDisplay));
        }
        #endregion

        #region Histograms
        private GraphVerticalHistogram ActiveHistogram
        {
            get { return _lastActiveGraphDisplay == null ? null : _lastActiveGraphDisplay.Graphs.FirstGraphOfType(typeof(GraphVerticalHistogram)) as GraphVerticalHistogram; }
        }

        private void checkBoxItemHistCumulative_Click(object sender, EventArgs e)
        {
            GraphVerticalHistogram histogram = ActiveHistogram;
            if (histogram == null)
                return;
            histogram.Cumulative = checkBoxItemHistCumulative.Checked;
            _lastActiveGraphDisplay.SetupBounds();
            _lastActiveGraphDisplay.InvalidateDisplay(true, true);
        }

        private void checkBoxItemHistFrequency_Click(object sender, EventArgs e)
        {
            GraphVerticalHistogram histogram = ActiveHistogram;
            if (histogram == null)
                return;
            histogram.Frequency = checkBoxItemHistFrequency.Checked;
            _lastActiveGraphDisplay.SetupBounds();
            _lastActiveGraphDisplay.InvalidateDisplay(true, true);
        }

        private void buttonItemBinSize_Click(object sender, EventArgs e)
        {
            buttonItemBinSize.Checked = true;
            buttonItemBinNum.Checked = false;
        }

        private void buttonItemBinNum_Click(object sender, EventArgs e)
        {
            buttonItemBinNum.Checked = true;
            buttonItemBinSize.Checked = false;
        }

        /// <summary>Sets the histogram's bin size, or (bin number chosen) the size that gives that many bins.</summary>
        private void ApplyBinSize()
        {
            GraphVerticalHistogram histogram = ActiveHistogram;
            float value;
            // Text that does not parse, zero or a negative number leaves the histogram unchanged.
            // This also keeps the bin count below from being zero.
            if (histogram == null || !float.TryParse(textBoxItemBinSize.Text, out value) || value <= 0)
                return;
            if (buttonItemBinNum.Checked)
            {
                double minX, minY, minZ, maxX, maxY, maxZ;
                if (!histogram.DataBounds(out minX, out minY, out minZ, out maxX, out maxY, out maxZ))
                    return;
                // A bin count becomes a size: X from 0 to 100 with 4 bins gives 25. If the data
                // bounds are not available, nothing changes.
                value = (float)((maxX - minX) / value);
            }
            histogram.BinSize = value;
            _lastActiveGraphDisplay.SetupBounds();
            _lastActiveGraphDisplay.InvalidateDisplay(true, true);
        }

        private void textBoxItemBinSize_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                ApplyBinSize();
                // Marked handled so Enter is not processed further by the text box.
                e.Handled = true;
            }
        }

        private void textBoxItemBinSize_LostFocus(object sender, EventArgs e)
        {
            ApplyBinSize();
        }
        #endregion

        #region Export
        /// <summary>Saves the active graph as a picture.</summary>
        private void exportBitmapBtn_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay == null)
            {
                Util.AlertUser(Resource.NoCurrentGraph);
                return;
            }
            saveFileDialog.Title = buttonItemExportGraphImage.Text;
            saveFileDialog.Filter = "PNG image (*.png)|*.png|Bitmap (*.bmp)|*.bmp|Metafile (*.emf)|*.emf";
            saveFileDialog.DefaultExt = "png";
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                _lastActiveGraphDisplay.SaveImage(saveFileDialog.FileName, Path.GetExtension(saveFileDialog.FileName).ToLowerInvariant() == ".emf");
        }

        /// <summary>Saves the rows of the active graph's points to a MapInfo table.</summary>
        private void exportTabBtn_Click(object sender, EventArgs e)
        {
            ITableStore table = Util.GetGraphBackingStore(GraphDisplayForm.FirstNonSystemSelectableGraph(_lastActiveGraphDisplay));
            if (table == null)
            {
                Util.AlertUser(string.Format(Resource.ErrorExportingGraph_0, Resource.ErrorNoDataTable));
                return;
            }
            ExportTab(table);
        }

        private void ExportTab(ITableStore table)
        {
            saveFileDialog.Title = buttonItemExportTab.Text;
            saveFileDialog.Filter = "MapInfo table (*.tab)|*.tab";
            saveFileDialog.DefaultExt = "tab";
            saveFileDialog.FileName = Util.NiceFilename(table.Name + ".tab");
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                Util.SaveTableAsTab(table, saveFileDialog.FileName, Progress);
            }
            catch (Exception ex)
            {
                Util.AlertUser(ex.Message);
            }
            finally
            {
                // Ending in finally closes the progress even when saving throws and the error is
                // shown.
                Progress.End();
            }
        }

        private void buttonItemExportTab_Click(object sender, EventArgs e)
        {
            DataManagerItem item = _dataManager.CurrentTable;
            if (item == null)
                Util.AlertUser(Resource.SelectALoadedTable);
            else
                ExportTab(item.Table);
        }

        /// <summary>Saves the current table as comma separated text (a header row, then a row per record).</summary>
        private void buttonItemExportCSV_Click(object sender, EventArgs e)
        {
            DataManagerItem item = _dataManager.CurrentTable;
            if (item == null)
            {
                Util.AlertUser(Resource.SelectALoadedTable);
                return;
            }
            saveFileDialog.Title = buttonItemExportCSV.Text;
            saveFileDialog.Filter = "CSV (*.csv)|*.csv";
            saveFileDialog.DefaultExt = "csv";
            saveFileDialog.FileName = Util.NiceFilename(item.Table.Name + ".csv");
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                WriteCsv(item.Table, saveFileDialog.FileName);
        }

        /// <summary>Writes a table as comma separated text, quoting values that need it.</summary>
        public static void WriteCsv(ITableStore table, string filename)
        {
            Func<object, string> quote = v =>
            {
                // Null and DBNull become empty fields. The invariant culture keeps numbers and
                // dates the same on every locale.
                string text = v == null || v is DBNull ? string.Empty : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                // Values holding a comma, quote or line break are quoted with inner quotes
                // doubled: a"b,c becomes "a""b,c".
                return text.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
            };
            using (StreamWriter writer = new StreamWriter(filename))
            {
                writer.WriteLine(string.Join(",", Enumerable.Range(0, table.Columns.Count).Select(c => quote(table.Columns[c].Name)).ToArray()));
                for (int r = 0; r < table.RowCount; r++)
                    writer.WriteLine(string.Join(",", Enumerable.Range(0, table.Columns.Count).Select(c => quote(table[r, c])).ToArray()));
            }
        }

        /// <summary>Saves the chosen graphs as XAML layouts into a folder.</summary>
        private void buttonItemExportXAML_Click(object sender, EventArgs e)
        {
            IGraphDisplay[] graphs = SelectGraphs(AllGraphDisplays, SelectedGraphDisplays, Resource.PromptSelectGraph);
            if (graphs == null || graphs.Length == 0)
                return;
            saveFileDialog.Title = buttonItemExportXAML.Text;
            saveFileDialog.Filter = "XAML (*.xaml)|*.xaml";
            saveFileDialog.DefaultExt = "xaml";
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            // Null means nothing was saved. Otherwise each display's file is moved to the chosen
            // place.
            string[] paths = XamlUtilities.SaveXAML(graphs, Progress);
            if (paths == null)
                return;
            string target = saveFileDialog.FileName;
            for (int i = 0; i < paths.Length; i++)
            {
                // The first file takes the chosen name and later ones are numbered from 2:
                // graph.xaml, graph_2.xaml, graph_3.xaml.
                string destination = i == 0 ? target : Path.Combine(Path.GetDirectoryName(target), string.Format("{0}_{1}.xaml", Path.GetFileNameWithoutExtension(target), i + 1));
                // An existing file is overwritten, then the saved copy is deleted.
                File.Copy(paths[i], destination, true);
                File.Delete(paths[i]);
            }
        }
        #endregion

        #region Settings and recent files
        /// <summary>The global settings: the graph options, then the display device options.</summary>
        private void globalSettingsBtn_Click(object sender, EventArgs e)
        {
            buttonItemFile.Expanded = false;
            using (Form form = new Form())
            {
                form.Text = buttonItemOptions.Text;
                form.StartPosition = FormStartPosition.CenterParent;
                form.Size = new Size(420, 480);
                PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = _defaultSettings };
                CheckBox software = new CheckBox { Dock = DockStyle.Bottom, Text = "Software display device", Checked = Properties.Settings.Default.GeneralUseSoftwareDevice };
                CheckBox hardware = new CheckBox { Dock = DockStyle.Bottom, Text = "Hardware acceleration", Checked = Properties.Settings.Default.GeneralUseHardwareAcceleration };
                Button ok = new Button { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };
                form.Controls.AddRange(new Control[] { grid, software, hardware, ok });
                form.AcceptButton = ok;
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                // Nothing is kept when the dialog is closed without OK. The property grid edits
                // _defaultSettings directly, so those edits are not undone.
                Properties.Settings.Default.GeneralUseSoftwareDevice = software.Checked;
                Properties.Settings.Default.GeneralUseHardwareAcceleration = hardware.Checked;
                // The default bin is applied, the options are copied into the settings, and only
                // then are the settings saved.
                _defaultSettings.ApplyDefaultBin();
                _defaultSettings.SaveTo(Properties.Settings.Default);
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>Puts a workspace at the top of the recent files (unless a workspace load is adding its own files).</summary>
        private void RecentFileAdd(string filename)
        {
            if (_supressRecentFileAdditions)
                return;
            // Names differing only in case count as the same file. The file moves to the top
            // instead of appearing twice.
            _recentFiles.RemoveAll(f => string.Equals(f, filename, StringComparison.OrdinalIgnoreCase));
            _recentFiles.Insert(0, filename);
            // The oldest entries are dropped from the end: with a limit of 4, adding a fifth file
            // removes the last one.
            while (_recentFiles.Count > _maxRecentFiles)
                _recentFiles.RemoveAt(_recentFiles.Count - 1);
            RecentFileCreateMenuItems();
        }

        /// <summary>Lists the recent files and their folders on the backstage.</summary>
        private void RecentFileCreateMenuItems()
        {
            recentDocsItemPane.Items.Clear();
            recentPlacesItemsPanel.Items.Clear();
            foreach (string file in _recentFiles)
            {
                ButtonItem doc = new ButtonItem(null, Path.GetFileName(file));
                doc.Tooltip = file;
                doc.Tag = file;
                // The file is read from the button's Tag when clicked.
                doc.Click += (s, e) => { buttonItemFile.Expanded = false; OpenMRUFile((string)((ButtonItem)s).Tag); };
                recentDocsItemPane.Items.Add(doc);
            }
            // Folders appear once each, ignoring case, in the order of their first recent file.
            foreach (string directory in _recentFiles.Select(Path.GetDirectoryName).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                ButtonItem place = new ButtonItem(null, directory);
                place.Tag = directory;
                place.Click += RecentPlaceButtonItem_Click;
                recentPlacesItemsPanel.Items.Add(place);
            }
        }
        #endregion
    }
}
