/*
 * Manages the form's tables and its graph-creation commands. It closes one or all data tables, and
 * it opens tables from a MapInfo connection through either a selection dialog or a backstage list
 * of buttons. Almost every graph handler follows one pattern: ask GraphFactory.GetFields for axis
 * assignments, return when it gives null, adjust each assignment for the graph type, then hand the
 * new window to WindowAdd. The last part keeps the status bar and the floating format toolbar in
 * step with the current point selection across all open tables. Closing a table always closes its
 * dependent windows and clears the selection statistics before the data manager drops it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Galrono;
using Galrono.Windows;
using Graphing.PlugIn;
using Galrono.Graph.PointData;

using Graphing.Properties;
using Graphing.Panels;

using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;


using System.Runtime.Remoting.Messaging;

using System.Reflection;

namespace Graphing
{
    public partial class GraphingForm : Office2007RibbonForm, IProgressCallback
    {
        /// <summary>
        /// Closes a table, so long as no graphs are using it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuCloseFile_Click(object sender, EventArgs e)
        {
            // The dialog shows the name of each open table, collected in data manager order.
            ItemSelectForm form = new ItemSelectForm();
            // Collapses the File menu before the dialog opens.
            buttonItemFile.Expanded = false;
            string[] tables = new string[_dataManager.Count];
            for (int i = 0; i < _dataManager.Count; i++)
                tables[i] = _dataManager[i].Table.Name;

            form.Prompt = Resource.SelectTablesToClose;
            form.ItemArray = tables;
            form.AutoOK = true;
            if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Close each file selected
                string[] choiceSelection = form.SelectedItems as string[];
                // Each chosen name goes through CloseDataTable, so that table's windows close
                // before the table is released.
                foreach (string d in choiceSelection)
                    CloseDataTable(d);
            }

            // These refreshes run whether the dialog was accepted or cancelled, so the panels
            // always match the tables still open; a full garbage collection is then forced.
            this.TablePanel.UpdateFieldList();
            this.ColorPanel.UpdateBinDisplay();
            GC.Collect();
            StatusUpdateText(Resource.StatusDefault);
        }

        /// <summary>
        /// Expects tableName to be an open table, because the indexer's result is used without a
        /// null check. Dependent windows close while the table can still be looked up, and only
        /// then does the data manager release it.
        /// </summary>
        public void CloseDataTable(string tableName)
        {
            WindowCloseDependent(_dataManager[tableName].Table);
            this.SelectionStatPanel.UpdateStats(null);

            _dataManager.CloseDataTable(tableName);
            this.ColorPanel.UpdateBinDisplay();
        }

        public void CloseAllDataTable()
        {
            // Unlike CloseDataTable, this closes every window at once instead of only the windows
            // of each table.
            WindowsCloseAll();
            this.SelectionStatPanel.UpdateStats(null);

            // Names are taken in one pass before any table is closed, so the closing loop never
            // indexes the data manager while its contents change.
            string[] tableNames = new string[_dataManager.Count];
            for (int i = 0; i < _dataManager.Count; i++)
                tableNames[i] = _dataManager[i].Table.Name;

            for (int i = 0; i < tableNames.Length; i++)
            {
                // always closing items from the beginning
                _dataManager.CloseDataTable(tableNames[i]);
            }

            this.ColorPanel.UpdateBinDisplay();
        }

        private void openMapInfo_Click(object sender, EventArgs e)
        {
            OpenTableFromMapInfo();
        }

        /// <summary>
        /// Returns how many tables the user chose. It is 0 when there is no MapInfo connection or
        /// the dialog is cancelled. The count does not show whether the data manager managed to
        /// open them.
        /// </summary>
        private int OpenTableFromMapInfo()
        {
            ItemSelectForm form = new ItemSelectForm();
            int tablesOpened = 0;
            if (!MapInfoConnectionAvailable())
            {
                Util.AlertUser(Resource.MapInfoMustBeRunning);
                return tablesOpened;
            }
            form.Title = Resource.ItemSelectTitleOpenMapInfo;
            form.Prompt = Resource.ItemSelectPromptOpenMapInfo;
            form.MultiSelect = true;

            // Uses the same GetTableArray arguments as OpenMapInfoCreateMenuItems, so the dialog
            // and the backstage list offer the same tables.
            form.ItemArray = MapInfoConnection.GetTableArray(true, true, false, false, true);
            
            if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                // Copies the selection into a string array; tablesOpened ends equal to
                // SelectedItems.Length.
                string[] choiceSelection = new string[form.SelectedItems.Length];
                int i = 0;

                foreach (string d in form.SelectedItems)
                {
                    choiceSelection[i++] = d;
                    tablesOpened++;
                }

                // This path passes no overwrite flag, whereas the backstage button passes
                // checkBoxOverwrite.Checked.
                _dataManager.OpenTableFromMapInfo(choiceSelection, Settings.Default.AutoCacheCreateOnLoad);
            }
            return tablesOpened;
        }

        private void superTabControlBackstage_BeforeTabDisplay(object sender, SuperTabStripBeforeTabDisplayEventArgs e)
        {
            // The MapInfo list is rebuilt every time the Open tab is displayed, so it reflects the
            // tables open at that moment. Any exception is swallowed; if GetTableArray throws, the
            // list from the last display stays.
            if (e.Tab == this.superTabItemOpen)
            {
                try
                {
                    OpenMapInfoCreateMenuItems();
                }
                catch { }
            }
        }

        private void OpenMapInfoCreateMenuItems()
        {
            string[] tables = MapInfoConnection.GetTableArray(true, true, false, false, true);
            // Clearing happens only after the table array was fetched, so a failed fetch leaves
            // the old items in place.
            this.itemPanelMapInfo.Items.Clear();

            foreach (string table in tables)
            {
                this.itemPanelMapInfo.Items.Add( CreateMapInfoTableView( MapInfoConnection, table ));
            }
        }

        private BaseItem CreateMapInfoTableView(MIConnection mapInfo, string table)
        {
            // Each entry is a dock container holding one button. The local buttonItemFile here is
            // a new button for this table and is separate from the form's field of the same name.
            ItemDockContainer item = new ItemDockContainer();
            item.LastChildFill = true;

            ButtonItem buttonItemFile = new ButtonItem();

            buttonItemFile.ForeColor = Color.Black;

            // Setup the appearance properties of the left button
            buttonItemFile.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItemFile.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;

            string tablePath = mapInfo.GetTablePath(table);
            // The button text uses markup to show the table name, with its path in gray on a
            // second line.
            buttonItemFile.Text = table + "<br/><font color=\"Gray\">" + tablePath + "</font>";

            if (mapInfo.GetTableMappable(table))
            {
                buttonItemFile.Image = Resources.mapGraph;
            }
            else
            {
                buttonItemFile.Image = Resources.table;
            }

            // The Tag carries the table name, which OpenFromMapInfoButtonItem_Click reads back.
            buttonItemFile.Tag = table;
            buttonItemFile.Click += new EventHandler(OpenFromMapInfoButtonItem_Click);
            item.SubItems.Add(buttonItemFile);

            return item;
        }

        void OpenFromMapInfoButtonItem_Click(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;
            if (item != null)
            {
                // This collapses the form's File menu through its buttonItemFile field, not the
                // per-table button that raised the click.
                buttonItemFile.Expanded = false;
                string tableName = item.Tag as string;
                // A table that is already open as a base table is refused with an alert and not
                // reopened.
                if (_dataManager.IsBaseTableOpen(tableName))
                {
                    Util.AlertUser(String.Format(Resource.SelectedTableAlreadyOpen_0, tableName));
                }
                else
                {
                    AutoMap = true;
                    _dataManager.OpenTableFromMapInfo(new string[] { tableName }, Settings.Default.AutoCacheCreateOnLoad, checkBoxOverwrite.Checked);
                }
            }
        }

        /// <summary>
        /// Launches the custom Graph Bulder Form for chart creation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemGraphBuilder_Click(object sender, EventArgs e)
        {
            // The GetTable result is only used as a gate: null ends the command, otherwise the
            // builder opens with Scatter preselected.
            GraphAxisAssignment xyMapTable = GraphFactory.GetTable(true);
            if (xyMapTable == null)
            {
                return;
            }
            else
            {
                NewBuilder(GraphType.Scatter);
            }
        }

        public void NewBuilder( GraphType graphType )
        {
            // On OK, every form the builder produced becomes sizable and is grown to at least 400
            // by 200 before WindowAdd. For example, 300x150 becomes 400x200 and 500x150 becomes
            // 500x200. The first form is selected and its context tab is shown. On cancel, any
            // forms the builder created are closed.
            FormGraphBuilder formGraph = new FormGraphBuilder();
            bool inTabs = buttonItemWinsInTabs.Checked;
            Size minSize = new Size(400, 200);

            formGraph.GraphType = graphType;

            if (formGraph.ShowDialog(this) == DialogResult.OK)
            {
                // Node images in the table panel are cleared before the new windows are added.
                this.TablePanel.ClearAllNodeImages();
                GraphDisplayForm form = null;
                foreach (GraphDisplayForm f in formGraph.Forms)
                {
                    f.FormBorderStyle = FormBorderStyle.Sizable;
                    if (f.Width < minSize.Width)
                        f.Width = minSize.Width;
                    if (f.Height < minSize.Height)
                        f.Height = minSize.Height;
                    WindowAdd(f);

                    // Only the first form in the builder's list is remembered for selection.
                    if (form == null)
                        form = f;
                }

                if (form != null)
                {
                    form.Select();
                    ShowGraphContextTab(form);
                }
            } 
            else
            {
                if ( formGraph != null && formGraph.Forms != null )
                foreach ( GraphDisplayForm f in formGraph.Forms )
                {
                    f.Close();
                }
            }
        }

        public void newMapBtn_Click(object sender, EventArgs e)
        {
            bool inTabs = buttonItemWinsInTabs.Checked;
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Map, null, null, null, false, null, null, false, false);
            // The map table is the current table in the table panel. It is looked up before the
            // null check on fields, and the command stops when either is missing.
            DataManagerItem mapTable = _dataManager[this.TablePanel.CurrentTable];

            // Both the assignments and the current table are needed; a missing current table ends
            // the command with no alert.
            if (fields == null || mapTable == null)
            {
                return;
            } else if ( fields.Length > 0 
                && fields[0].X.Length > 0 
                && fields[0].Y.Length > 0 )
            {
                // The stored map columns are only considered for change when the first assignment
                // names both X and Y and differs from them.
                if ( fields[0].X != mapTable.MapX 
                    || fields[0].Y != mapTable.MapY )
                {
                    // Because && binds tighter than ||, this reads as (no columns stored) or (user
                    // answered Yes). For example, stored "" and "" are replaced silently. Stored E
                    // and N against a choice of Lon and Lat triggers the prompt, and No keeps E
                    // and N.
                    if ( mapTable.MapX.Length == 0 
                        && mapTable.MapY.Length == 0 
                        || Util.AlertUser( String.Format( Resource.GraphMapXYAssignment_0_1_2_3, mapTable.MapX, mapTable.MapY, fields[0].X, fields[0].Y ), MessageBoxButtons.YesNo )
                            == DialogResult.Yes)
                    {                    
                        mapTable.MapX = fields[0].X;
                        mapTable.MapY = fields[0].Y;
                    }
                }
            }

            // Make sure we are using the currently assigned value from the list instead of the column selection
            if ( mapTable.Table.Columns.IndexOf( mapTable.MapX ) < 0 
                || mapTable.Table.Columns.IndexOf(mapTable.MapY) < 0 )
            {
                Util.AlertUser(Resource.GraphRequiresMapXY);
                return;
            }

            // The map always uses the table's stored columns; only filter and group are taken from
            // the first assignment, and any further assignments are ignored.
            GraphAxisAssignment mapAssignment = new GraphAxisAssignment(mapTable.Table.Name, mapTable.MapX, mapTable.MapY);
            if ( fields.Length > 0)
            {
                mapAssignment.Filter = fields[0].Filter; 
                mapAssignment.Group = fields[0].Group;
                mapAssignment.AllowGeoLocatedWindowGroupCreation = false;
            }

            WindowAdd(GraphFactory.NewMap(mapAssignment, Progress));
        }

        private void newScatterBtn_Click(object sender, EventArgs e)
        {
            // Scatter assignments are auto-assigned on the first two flags only.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Scatter, true, null, null, null, null, null, false);
            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                field.AutoAssign(true, true, false);
            }

            // A tab flag is passed only when the option is on and there is more than one
            // assignment; a single assignment always passes false.
            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
            WindowAdd(GraphFactory.NewScatter(Progress, inTabs, fields));
        }

        private void buttonItemBubble_Click(object sender, EventArgs e)
        {
            // Works like scatter, but geo-located window group creation is turned off for every
            // assignment.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Bubble, true, null, null, null, null, null, false);
            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                field.AutoAssign(true, true, false);
                field.AllowGeoLocatedWindowGroupCreation = false;
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
            WindowAdd(GraphFactory.NewBubble(Progress, inTabs, fields));
        }

        private void newTableBtn_Click(object sender, EventArgs e)
        {
            // A single table assignment is requested; a null result means nothing is opened.
            GraphAxisAssignment currentField = GraphFactory.GetTable(true);
            if (currentField != null)
                WindowAdd(GraphFactory.NewTable(currentField));
        }

        private void newLineBtn_Click(object sender, EventArgs e)
        {
            // Line graphs follow the scatter pattern, including the rule that tabs need more than
            // one assignment.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Line, true, null, null, null, null, null, null  );
            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                field.AutoAssign(true, true, false);
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
            WindowAdd(GraphFactory.NewLine(Progress, inTabs, fields));
        }

        private void newBarBtn_Click(object sender, EventArgs e)
        {
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.HorizontalBar, true);

            if (fields == null)
            {
                return;
            }

            // Orientation comes from which axis the user filled. X only gives a horizontal bar and
            // Y only gives a vertical bar. An assignment with both axes or neither is left as it
            // is and does not change the orientation. The last matching assignment wins, so an
            // X-only assignment followed by a Y-only one gives a vertical bar.
            bool isHorz = false;
            foreach (GraphAxisAssignment field in fields)
            {
                if (field.X.Length > 0 && field.Y.Length < 1)
                {
                    field.AutoAssign(true, true, false);
                    isHorz = true;
                }
                else if (field.X.Length < 1 && field.Y.Length > 0)
                {
                    field.AutoAssign(true, true, false);
                    isHorz = false;
                }
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
                if (isHorz)
                {
                    WindowAdd(GraphFactory.NewHorizontalBar(Progress, inTabs, fields));
                }
                else
                {
                    WindowAdd(GraphFactory.NewVerticalBar(Progress, inTabs, fields));
                }

        }
        private void buttonItemBarVertGraph_Click(object sender, EventArgs e)
        {
            // This fixed-orientation button skips the axis test in newBarBtn_Click and always
            // builds a vertical bar; it passes different GetFields flags from the horizontal
            // button.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.VerticalBar, false, false, true ); 
            if (fields == null)
            {
                return;
            }
            foreach (GraphAxisAssignment field in fields)
            {
                field.AutoAssign(true, true, false);
            }
            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
            WindowAdd(GraphFactory.NewVerticalBar(Progress, inTabs, fields));
        }
        private void buttonItemBarHorizGraph_Click(object sender, EventArgs e)
        {
            // This is the horizontal counterpart of buttonItemBarVertGraph_Click, with the
            // GetFields flags arranged the other way round.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.HorizontalBar, false, true, false); 
            if (fields == null)
            {
                return;
            }
            foreach (GraphAxisAssignment field in fields)
            {
                field.AutoAssign(true, true, false);
            }
            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
            WindowAdd(GraphFactory.NewHorizontalBar(Progress, inTabs, fields));
        }

        private void new3DScatterBtn_Click(object sender, EventArgs e)
        {
            // The 3D scatter passes true as the third AutoAssign flag and is created by the same
            // NewScatter call as the 2D scatter.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Threeway, false, null, null, true, null, null, false);
            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                field.AutoAssign(true, true, true);
                field.AllowGeoLocatedWindowGroupCreation = false;
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
            WindowAdd(GraphFactory.NewScatter(Progress, inTabs, fields));
        }

        private void newMultiLineBtn_Click(object sender, EventArgs e)
        {
            // Unlike the single-line button, NewLines receives no tab flag, so the tabs option
            // does not reach the factory here.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.LineGroupSets, true, null, null, null, null, null, null);

            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                field.AutoAssign( true, true, false);
                field.AllowGeoLocatedWindowGroupCreation = false;
            }

            bool inTabs = buttonItemWinsInTabs.Checked;
            WindowAdd(GraphFactory.NewLines(Progress, fields));
        }

        private void newHistBtn_Click(object sender, EventArgs e)
        {
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Histogram, true);

            if (fields == null)
            {
                return;
            }

            // A field with X only gives a vertical histogram, and a field with Y only gives a
            // horizontal one.
            bool isHorz = false;
            // This mapping is the reverse of newBarBtn_Click, where X only gives a horizontal bar.
            // As there, the last matching assignment decides the orientation.
            foreach (GraphAxisAssignment field in fields)
            {
                if ( field.X.Length > 0 && field.Y.Length < 1 )
                {
                    field.AutoAssign(true, true, false);
                    isHorz = false;
                }
                else if ( field.X.Length < 1 && field.Y.Length > 0 )
                {
                    field.AutoAssign(true, true, false);
                    isHorz = true;
                }

                // If date grouping is declined for any assignment, the whole command ends and no
                // window is created, even for assignments already adjusted.
                if (!field.ChooseDateGrouping())
                {
                    return;
                }
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
                if (!isHorz)
                {
                    WindowAdd(GraphFactory.NewVerticalHistogram(Progress, inTabs, fields));
                }
                else
                {
                    WindowAdd(GraphFactory.NewHorizontalHistogram(Progress, inTabs, fields));
                }
        }

        private void newPiePlotBtn_Click(object sender, EventArgs e)
        {
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Pie, true);

            if (fields == null)
            {
                return;
            }

            // A pie is always built from X alone. A Y value moves into an empty X; otherwise it is
            // dropped. For example, X "" and Y "Type" become X "Type" and Y "", while X "A" and Y
            // "B" become X "A" and Y "".
            foreach( GraphAxisAssignment field in fields)
            {
                if (field.Y.Length > 0)
                {
                    if ( field.X.Length < 1 )
                    {
                        field.X = field.Y;
                    }
                    field.Y = "";
                }

                // Declining date grouping for any assignment cancels the whole pie.
                if (!field.ChooseDateGrouping())
                {
                    return;
                }
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;

            WindowAdd(GraphFactory.NewPie(Progress, inTabs, fields));
        }

        private void newBoxPlotBtn_Click(object sender, EventArgs e)
        {
            // Box plots get no AutoAssign step; only geo-located window group creation is turned
            // off.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.BoxAndWisker, false, null, true);

            if (fields == null)
            {
                return;
            }
            foreach (GraphAxisAssignment field in fields)
            {
                field.AllowGeoLocatedWindowGroupCreation = false;
            }


            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
            
            WindowAdd(GraphFactory.NewBoxAndWisker(Progress, inTabs, fields));
        }

        public void newMeshBtn_Click(object sender, EventArgs e)
        {
            // The form's shared file dialog is reset every time, so settings left by earlier uses
            // do not carry over.
            openFileDialog.Title = "Load Mesh";
            openFileDialog.Filter = "Mesh (*.x)|*.x|All files (*.*)|*.*";
            openFileDialog.DefaultExt = "x";
            openFileDialog.FileName = "";

            // Open a mesh file _USING_ Windows Directx
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                WindowAdd(GraphFactory.NewMesh(openFileDialog.FileName));
            }

        }

        private void scatterMatixToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool inTabs = buttonItemWinsInTabs.Checked;

            // All assignments go to a single NewScatterMatrix call, which takes no tab flag.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Scatter, true, null, null, null, false, null, false);
            if (fields == null)
            {
                return;
            }
            foreach (GraphAxisAssignment field in fields)
            {
                field.AutoAssign(true, true, false);
                field.AllowGeoLocatedWindowGroupCreation = false;
            }

            WindowAdd(GraphFactory.NewScatterMatrix(fields, Progress));
        }

        private void probabiltyPlot_Click(object sender, EventArgs e)
        {
            // Probability plots pass the assignments through unchanged.
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Probability, false, false, true);

            if (fields == null)
            {
                return;
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;
            WindowAdd(GraphFactory.NewProbability(Progress, inTabs, fields));
        }

        private void clockPlot_Click(object sender, EventArgs e)
        {
            List<KeyValue> plotPeriod = new List<KeyValue>();

            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Clock, true, null, null, null, null, null, false);
            
            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                // Both axes end up filled. An empty X takes Y, then an empty Y takes X. For
                // example, X "" and Y "Time" become X "Time" and Y "Time", and X "Hour" and Y ""
                // become both "Hour". Unlike pie, Y is kept.
                if (field.Y.Length > 0 && field.X.Length < 1)
                {
                    field.X = field.Y;
                }
                field.AllowGeoLocatedWindowGroupCreation = false;

                if (field.Y.Length == 0)
                    field.Y = field.X;

                // Declining date grouping for any assignment cancels the clock plot.
                if (!field.ChooseDateGrouping())
                {
                    return;
                }
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;

            WindowAdd(GraphFactory.NewClock(Progress, inTabs, fields));
        }

        private void rectClockPlot_Click(object sender, EventArgs e)
        {
            List<KeyValue> plotPeriod = new List<KeyValue>();

            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.RectClock, true); 
            
            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                // Uses the same axis filling as clockPlot_Click, so both axes end up with a value.
                if (field.Y.Length > 0 && field.X.Length < 1)
                {
                    field.X = field.Y;
                }
                field.AllowGeoLocatedWindowGroupCreation = false;
                
                if (field.Y.Length == 0)
                    field.Y = field.X;

                // Declining date grouping for any assignment cancels the rectangular clock plot.
                if (!field.ChooseDateGrouping())
                {
                    return;
                }
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;

            WindowAdd(GraphFactory.NewRectClock(Progress, inTabs, fields));
        }

        private void rosePlot_Click(object sender, EventArgs e)
        {
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Rose, true);

            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                // Rose plots, like pie, keep only X: a Y value moves into an empty X and is then
                // cleared. No date grouping is asked for.
                if (field.Y.Length > 0)
                {
                    if (field.X.Length < 1)
                    {
                        field.X = field.Y;
                    }
                    field.Y = "";
                }
                field.AllowGeoLocatedWindowGroupCreation = false;
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;

            WindowAdd(GraphFactory.NewRose(Progress, inTabs, fields));
        }

        private void ternaryPlot_Click(object sender, EventArgs e)
        {
            GraphAxisAssignment[] fields = GraphFactory.GetFields(GraphType.Ternary, false, true, true, true);
            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                // Ternary assignments only have geo-located window group creation turned off
                // before NewTernary.
                field.AllowGeoLocatedWindowGroupCreation = false;
            }
            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;

            WindowAdd(GraphFactory.NewTernary(Progress, inTabs, fields));
        }

        private void sterogramPlot_Click(object sender, EventArgs e)
        {
            GraphAxisAssignment[] fields = GraphFactory.GetFields( GraphType.Stereogram, true, true, true, false, null, null, false, true, true);
            if (fields == null)
            {
                return;
            }

            foreach (GraphAxisAssignment field in fields)
            {
                // Stereogram assignments are handled like ternary ones and go to NewStero.
                field.AllowGeoLocatedWindowGroupCreation = false;
            }

            bool inTabs = buttonItemWinsInTabs.Checked && fields.Length > 1;

            WindowAdd(GraphFactory.NewStero(Progress, inTabs, fields));
        }

        internal void ShowFormatBar()
        {
            // Does nothing when the selection operations bar setting is off.
            if (_defaultSettings.Graphs[Resource.SettingShowSelectionOperationsBar])
            {
                // The active form is captured before the toolbar is activated and is reactivated
                // afterwards, which returns activation to the window that was active before.
                Form originalForm = Form.ActiveForm;

                _popupToolbar.Active = true;

                try {
                    this._popupToolbar.CurrentColor = this.labelItemColorPatch.BackColor;
                    this._popupToolbar.CurrentSymbol = this.comboBoxItemSymbol.SelectedIndex;
                    this._popupToolbar.CurrentSize = Convert.ToDouble(this.comboBoxItemSize.Text);
                } catch { }

                if (originalForm != null)
                {
                    originalForm.Activate();
                }
            }
        }

        internal void HideFormatBar()
        {
            // The toolbar is deactivated when the setting is on or when it is still active. This
            // covers a toolbar left showing after the setting was switched off.
            if ( _defaultSettings.Graphs[Resource.SettingShowSelectionOperationsBar] || _popupToolbar.Active )
            {
                _popupToolbar.Active = false;   
            }
        }

        internal void PositionFormatBar(Point location)
        {
            // Moves are ignored while the setting is off.
            if (_defaultSettings.Graphs[Resource.SettingShowSelectionOperationsBar])
            {
                _popupToolbar.Location = location;
            }
        }

        /// <summary>
        /// Sets the current selection to the target values.  This is required for ColorPicker
        /// and TextureSelector because they are placed within a separate ItemContainer and thus
        /// can only be attached to multiple graph types if using an event to force a change.
        /// </summary>
        /// <param name="point"></param>
        public void SetCurrentSelectionSample(IPointData point)
        {
            // The flag stays raised while the ribbon controls are written and is lowered at the
            // end.
            _ignoreSelectionBinChanges = true;

            colorPickerDropDown.SelectedColor = point.Color;
            labelItemColorPatch.BackColor = point.Color;
            // Symbol combo entry 0 stands for a negative texture index; any other index is shifted
            // up by one, so texture 0 maps to entry 1 and texture 3 to entry 4.
            if (point.TextureIndex < 0)
            {
                comboBoxItemSymbol.SelectedIndex = 0;
            }
            else
            {
                comboBoxItemSymbol.SelectedIndex = point.TextureIndex + 1;
            }
            comboBoxItemSize.Text = point.Size.ToString();

            // The toolbar is updated only while it is active; the same parse failure is caught as
            // in ShowFormatBar.
            if (_popupToolbar.Active)
            {
                try
                {
                    this._popupToolbar.CurrentColor = this.labelItemColorPatch.BackColor;
                    this._popupToolbar.CurrentSymbol = this.comboBoxItemSymbol.SelectedIndex;
                    this._popupToolbar.CurrentSize = Convert.ToDouble(this.comboBoxItemSize.Text);
                } catch { }
            }

            _ignoreSelectionBinChanges = false;
        }

        public int StatusUpdateSelection()
        {
            int selected;
            int totalSelected = 0;
            int selectedTables = 0;
            StringBuilder tooltip = null;

            // Counts the selected points of each table and adds one tooltip line, separated by
            // newlines, for each table with a selection. For example, A with 5 of 100 and B with 3
            // of 50 gives a total of 8 across 2 tables.
            foreach (DataManagerItem item in _dataManager.Items)
            {
                selected = item.Points.Selected.Count;
                if (selected > 0)
                {
                    if (tooltip == null)
                    {
                        tooltip = new StringBuilder();
                        tooltip.AppendFormat(Resource.LabelSelectionStatus_0_1_2, item.Table.Name, selected, item.Points.Count);
                    }
                    else
                    {
                        tooltip.Append("\n");
                        tooltip.AppendFormat(Resource.LabelSelectionStatus_0_1_2, item.Table.Name, selected, item.Points.Count);
                    }

                    totalSelected += selected;
                    selectedTables++;
                }
            }

            // Two or more tables use the two-argument status format and one table uses the single
            // count. Any selection enables saving and shows the format bar; none clears the label,
            // disables saving and hides the bar.
            if (totalSelected > 0)
            {
                if (selectedTables > 1)
                {
                    labelSelection.Text = String.Format(Resource.SelectionStatus_0_1, totalSelected, selectedTables);
                    labelSelection.Tooltip = tooltip.ToString();
                }
                else
                {
                    labelSelection.Text = String.Format(Resource.SelectionStatus_0, totalSelected);
                    labelSelection.Tooltip = tooltip.ToString();
                }
                buttonItemSaveSelection.Enabled = true;

                ShowFormatBar();
            }
            else
            {
                labelSelection.Text = string.Empty;
                labelSelection.Tooltip = "No Selection";
                buttonItemSaveSelection.Enabled = false;

                HideFormatBar();
            }

            return totalSelected;
        }

        /// <summary>
        /// Status update of a text message, visual alert false
        /// </summary>
        /// <param name="statusMessage"></param>
        public void StatusUpdateText(string statusMessage)
        {
            labelStatus.Text = statusMessage;
        }

        /// <summary>
        /// Status update of a text message
        /// </summary>
        /// <param name="statusMessage"></param>
        public void StatusUpdateText(string statusMessage, bool visualAlert)
        {
            labelStatus.Text = statusMessage;
        }

        /// <summary>
        /// Position update for x, y and z.
        /// </summary>
        /// <param name="posX"></param>
        /// <param name="posY"></param>
        /// <param name="posZ"></param>
        public void StatusUpdatePosition(float posX, float posY, float posZ)
        {
            // Values are formatted with float.ToString, so they follow the current culture.
            labelPositionX.Text = posX.ToString();
            labelPositionY.Text = posY.ToString();
            labelPositionZ.Text = posZ.ToString();
        }

        /// <summary>
        /// Position update for x and y, z is empty string.
        /// </summary>
        /// <param name="posX"></param>
        /// <param name="posY"></param>
        public void StatusUpdatePosition(float posX, float posY)
        {
            labelPositionX.Text = posX.ToString();
            labelPositionY.Text = posY.ToString();
            // The Z label is blanked for two-dimensional positions.
            labelPositionZ.Text = string.Empty;
        }

        /// <summary>
        /// Removes all selected items from the current datatable
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteSelectionBtn_Click(object sender, EventArgs e)
        {
            // Deletion acts on the last active graph display, not on the table panel's current
            // table, and does nothing when there is none.
            IGraphDisplay form = LastActiveGraphDisplay;
            if (form != null)
                Util.DeleteSelection(form, Progress);
        }

        /// <summary>
        /// Saves all the selected items to the specified column name
        /// </summary>
        public bool SaveSelectionToColumn()
        {
            // Requires a current table in the table panel; without one the user is alerted and
            // false is returned.
            int index = _dataManager.IndexOf(this.TablePanel.CurrentTable);
            bool saved = false;

            if (index < 0)
            {
                Util.AlertUser(Resource.NoCurrentTableSetForSelection);
                return saved;
            }

            SaveSelectionForm form = new SaveSelectionForm();
            form.DataItem = _dataManager[index];

            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // A Bool save type writes the selection as a filter column; any other type writes
                // a group column using the dialog's group.
                if (form.Type == SaveSelectionForm.SaveSelectionType.Bool)
                {
                    DataManager.Instance.SaveSelectionAsFilter(_dataManager[index], form.Column, this);
                }
                else
                {
                    DataManager.Instance.SaveSelectionAsGroup(_dataManager[index], form.Column, form.Group, this);
                }

                // The field list is refreshed so the new column appears. True is returned only
                // when the dialog was accepted.
                this.TablePanel.UpdateFieldList();

                saved = true;
            }
            return saved;
        }

        private void colorClear_Click(object sender, EventArgs e)
        {
            // Clearing colors needs an open current table; otherwise the user is alerted.
            DataManagerItem dataInfo = _dataManager[this.TablePanel.CurrentTable];
            if ( dataInfo == null )
            {
                Util.AlertUser(Resource.NoCurrentTableSetForColouring);
                return;
            }
            this.ColorPanel.ColorClear(dataInfo, this);
        }
    }
}
