/*
 * Handles the main graphing form's workspace files, dock-window toggling, recent-file settings and
 * ribbon commands for graph displays. To save a workspace, DataManager.xml, Bins.xml, Layouts.xml,
 * GraphingFormSize.xml and, if asked, the table data are written into a temp folder named after
 * the workspace file, and that folder is then zipped into the target file. Loading does the
 * reverse: it extracts the archive into the same temp location and adds that folder to the file
 * search paths while the data manager, bins and layouts reload, in that order. The window buttons
 * use GetBarShowing to find the bar and container behind a panel, then ShowBar to flip its
 * visibility and keep the button's check mark in step. Most graph commands act on the last active
 * graph display or its form and do nothing when none is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Galrono.Graph.PointData;
using Galrono.Graph;
using Galrono.IO;
using Galrono.Windows;
using System.Xml.Serialization;
using System.Resources;
using Galrono.IO.Zip;
using DevComponents.AdvTree;
using DevComponents.Editors;

namespace Graphing
{
    public partial class GraphingForm
    {
        #region recent file code
        /// <summary>
        /// Opens a file picked from the recent-files menu. The item's Tag holds the full path, and
        /// the file menu is collapsed before the file is opened.
        /// </summary>
        private void RecentPlaceButtonItem_Click(object sender, EventArgs e)
        {
            ButtonItem btnItem = sender as ButtonItem;
            if (btnItem != null)
            {
                buttonItemFile.Expanded = false; 
                string filename = (string)btnItem.Tag;
                OpenFileBrowser(filename);
            }
        }

        /// <summary>
        /// Rebuilds the recent-file list from a semicolon-separated setting. For example,
        /// "a.gmw;;b.tab" adds a.gmw and b.tab only if each still exists on disk, and skips the
        /// empty middle entry. Entries are appended to whatever _recentFiles already holds, and
        /// then the menu items are recreated.
        /// </summary>
        private void RecentFileSetSetting(string setting)
        {            
            string[] files = setting.Split(';');
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i].Length > 0 && File.Exists(files[i]))
                    _recentFiles.Add(files[i]);
            }
            RecentFileCreateMenuItems();
        }

        /// <summary>
        /// Joins _recentFiles with ';' and no trailing separator, the form RecentFileSetSetting
        /// splits. ["a","b"] gives "a;b", and an empty list gives an empty string.
        /// </summary>
        private string RecentFileGetSetting()
        {
            StringBuilder settingBuilder = new StringBuilder();
            for (int i = 0; i < _recentFiles.Count; i++)
            {
                if (i == 0)
                    settingBuilder.Append(_recentFiles[i]);
                else
                {
                    settingBuilder.Append(";");
                    settingBuilder.Append(_recentFiles[i]);
                }
            }

            return settingBuilder.ToString();
        }
        #endregion
      
        /// <summary>
        /// Closes the file menu and opens the help file returned by _mapInfo.HelpPath() at a fixed
        /// topic ID.
        /// </summary>
        private void buttonItemHelpGraph_Click(object sender, EventArgs e)
        {
            buttonItemFile.Expanded = false;
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId,"601041");
        }

        /// <summary>
        /// Keeps the show-window buttons in step when the user closes a dock bar. Each bar name, in
        /// either its container spelling or its dock spelling, maps to one button, which is
        /// unchecked. Unknown names leave every button alone.
        /// </summary>
        private void dotNetBarManager_BarClosing(object sender, BarClosingEventArgs e)
        {
            Bar bar = sender as Bar;
            if (bar != null)
            {
                ButtonItem buttonItem;
                switch (bar.Name)
                {
                    case "FileDockContainer":
                    case "dataDock":
                        buttonItem = buttonItemShowDataWindow;
                        break;
                    case "ColourDockContainer":
                    case "legendDock":
                        buttonItem = buttonItemShowLegendWindow;
                        break;
                    case "SelectionStatsDockContainer":
                    case "selectionStatsDock":
                        buttonItem = buttonItemShowSelectionStatsWindow;
                        break;
                    case "TableRelationsDockContainer":
                    case "tableRelationsDock":
                        buttonItem = buttonItemShowTableRelationsWindow;
                        break;
                    case "PropertiesDockContainer":
                    case "propertiesDock":
                        buttonItem = buttonItemShowPropertiesWindow;
                        break;
                    default:
                        buttonItem = null;
                        break;
                }
                
                if (buttonItem != null)
                    buttonItem.Checked = false;
            }
        }

        /// <summary>
        /// Toggles the data window. GetBarShowing reports whether the table panel shows now, and
        /// ShowBar is asked for the opposite state. The next four handlers do the same for their
        /// own panels.
        /// </summary>
        private void buttonItemShowDataWindow_Click(object sender, EventArgs e)
        {
            Bar bar;
            DockContainerItem dockContainerItem;

            bool show = !GetBarShowing(this.TablePanel, out dockContainerItem, out bar);

            ShowBar(bar, dockContainerItem, show);
        }

        /// <summary>
        /// Toggles the legend (colour) panel the same way.
        /// </summary>
        private void buttonItemShowLegendWindow_Click(object sender, EventArgs e)
        {
            Bar bar;
            DockContainerItem dockContainerItem;

            bool show = !GetBarShowing(this.ColorPanel, out dockContainerItem, out bar);

            ShowBar(bar, dockContainerItem, show);
        }

        /// <summary>
        /// Toggles the selection statistics panel the same way.
        /// </summary>
        private void buttonItemShowSelectionStatsWindow_Click(object sender, EventArgs e)
        {
            Bar bar;
            DockContainerItem dockContainerItem;

            bool show = !GetBarShowing(this.SelectionStatPanel, out dockContainerItem, out bar);

            ShowBar(bar, dockContainerItem, show);
        }

        /// <summary>
        /// Toggles the table relations panel the same way.
        /// </summary>
        private void buttonItemShowTableRelationsWindow_Click(object sender, EventArgs e)
        {
            Bar bar;
            DockContainerItem dockContainerItem;

            bool show = !GetBarShowing(this.RelationsPanel, out dockContainerItem, out bar);

            ShowBar(bar, dockContainerItem, show);
        }

        /// <summary>
        /// Toggles the properties panel the same way.
        /// </summary>
        private void buttonItemShowPropertiesWindow_Click(object sender, EventArgs e)
        {
            Bar bar;
            DockContainerItem dockContainerItem;

            bool show = !GetBarShowing(propertiesPanel, out dockContainerItem, out bar);

            ShowBar(bar, dockContainerItem, show);
        }

        /// <summary>
        /// Finds the dock container and bar that host a panel. The five known panels map to fixed
        /// containers, and any other control must carry its container in its Tag. The panel counts
        /// as showing only when both lookups succeed, the bar is visible or auto-hidden, and the
        /// container itself is visible.
        /// </summary>
        private bool GetBarShowing(Control control, out DockContainerItem dockContainerItem, out Bar bar)
        {
            bool isShowing = false;

            if (control == tablePanel)
                dockContainerItem = FileDockContainer;
            else if (control == colorPanel)
                dockContainerItem = ColourDockContainer;
            else if (control == selectionStatPanel)
                dockContainerItem = SelectionStatsDockContainer;
            else if (control == relationsPanel)
                dockContainerItem = TableRelationsDockContainer;
            else if (control == propertiesPanel)
                dockContainerItem = PropertiesDockContainer;
            else
                dockContainerItem = control.Tag as DockContainerItem;

            // The panel may sit directly in the bar or one level further down, so the parent is
            // tried first and then the grandparent.
            bar = control.Parent as Bar;

            if (bar == null)
                bar = control.Parent.Parent as Bar;

            if (bar != null && dockContainerItem != null)
            {
                if (bar.AutoHide || bar.Visible)
                {
                    if (dockContainerItem.Visible)
                        isShowing = true;
                }
            }
            // A failed lookup alerts the user but still returns false, the same answer as a hidden
            // panel.
            if (dockContainerItem == null || bar == null)
            {
                Util.AlertUser("Null BAR or dock container");
            }

            return isShowing;
        }

        /// <summary>
        /// Shows or hides one dock container. To show it, a hidden bar that is not auto-hide is
        /// made visible, the container is made visible and selected as the bar's tab, and an
        /// auto-hide bar is slid out. The matching show-window button then takes the new state, and
        /// the bar lays itself out again.
        /// </summary>
        private void ShowBar(Bar bar, DockContainerItem dockContainerItem, bool show)
        {           
            if (show)
            {
                if (!bar.AutoHide && !bar.Visible)
                    bar.Visible = true;

                BarUtilities.SetDockContainerVisible(dockContainerItem, true);
                // The selected tab is switched only when the bar already has a selected tab and it
                // belongs to another container.
                if (bar.SelectedDockTab >= 0 && bar.SelectedDockContainerItem != dockContainerItem)
                    bar.SelectedDockContainerItem = dockContainerItem;
               
                // An auto-hide bar stays collapsed even when its container is visible, so
                // AutoHideVisible pops it out.
                if (bar.AutoHide)
                    bar.AutoHideVisible = true;
            }
            else
                BarUtilities.SetDockContainerVisible(dockContainerItem, false);

            ButtonItem buttonItem;
            // Uses the same name-to-button mapping as dotNetBarManager_BarClosing. A new dock
            // window needs an entry in both switches.
            switch (dockContainerItem.Name)
            {
                case "FileDockContainer":
                case "dataDock":
                    buttonItem = buttonItemShowDataWindow;
                    break;
                case "ColourDockContainer":
                case "legendDock":
                    buttonItem = buttonItemShowLegendWindow;
                    break;
                case "SelectionStatsDockContainer":
                case "selectionStatsDock":
                    buttonItem = buttonItemShowSelectionStatsWindow;
                    break;
                case "TableRelationsDockContainer":
                case "tableRelationsDock":
                    buttonItem = buttonItemShowTableRelationsWindow;
                    break;
                case "PropertiesDockContainer":
                case "propertiesDock":
                    buttonItem = buttonItemShowPropertiesWindow;
                    break;
                default:
                    buttonItem = null;
                    break;
            }

            if (buttonItem != null)
                buttonItem.Checked = show;

            // Applies the visibility changes to the bar's layout.
            bar.RecalcLayout();
        }

        /// <summary>
        /// Saves a workspace that refers to table files instead of embedding them. At least one
        /// table must be loaded. If any column carries 888 in its extended properties, the user is
        /// warned that the workspace will not hold everything and can cancel.
        /// </summary>
        private void buttonItemSaveSession_Click(object sender, EventArgs e)
        {
            if (_dataManager.Count == 0)
            {
                Util.AlertUser(Resource.SelectALoadedTable);
                return;
            }

            if (!CheckSessionSelfContained())
            {
                if (Util.AlertUser(Resource.WarningWorkspaceWillNotContainEverything, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    return;
            }

            saveFileDialog.Title = Resource.PromptSaveWorkspace;
            saveFileDialog.Filter = Resource.FileSpec_workspace;
            saveFileDialog.DefaultExt = "gmw";
            // The default name comes from the first loaded table. A table "Assays" becomes
            // "Assays.gmw", passed through Util.NiceFilename.
            saveFileDialog.FileName = Util.NiceFilename(string.Format("{0}.gmw", _dataManager[0].Table.Name));

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                SaveWorkspace(saveFileDialog.FileName, false);
        }

        // Check if the current session contains only data tables with a backing store. If they don't then these
        // tables need to be saved to the workspace.
        private bool CheckSessionSelfContained()
        {

            foreach (DataManagerItem table in _dataManager.Items)
            {
                foreach (IColumnInfo column in table.Table.Columns)
                {
                    // Returns false at the first column, in any table, whose ExtendedProperties
                    // contains 888. With no tables or columns it returns true.
                    if(column.ExtendedProperties.Contains(888))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Like buttonItemSaveSession_Click, but it always embeds the table data (includeData true)
        /// and skips the self-contained check.
        /// </summary>
        private void buttonItemSaveSessionAndData_Click(object sender, EventArgs e)
        {
            if (_dataManager.Count == 0)
            {
                Util.AlertUser(Resource.SelectALoadedTable);
                return;
            }
 
            saveFileDialog.Title = Resource.PromptSaveWorkspace;
            saveFileDialog.Filter = Resource.FileSpec_workspace;
            saveFileDialog.DefaultExt = "gmw";
            saveFileDialog.FileName = Util.NiceFilename(string.Format("{0}.gmw", _dataManager[0].Table.Name));

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                SaveWorkspace(saveFileDialog.FileName, true);
        }

        /// <summary>
        /// Loads a chosen workspace on the calling thread, since loadInThread is false.
        /// </summary>
        private void buttonItemLoadSession_Click(object sender, EventArgs e)
        {
            openFileDialog.Title = Resource.PromptLoadWorkspace;
            openFileDialog.Filter = Resource.FileSpec_workspace;
            openFileDialog.DefaultExt = "gmw";
            openFileDialog.FileName = "";

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                LoadWorkspace(openFileDialog.FileName, false);
        }

        /// <summary>
        /// Create a Graphing Workspace.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="includeData"></param>
        /// <returns></returns>
        private bool SaveWorkspace(string filename, bool includeData)
        {
            // The temp folder takes the workspace name without its extension. C:\x\Survey.gmw, for
            // example, uses %TEMP%\Survey.
            bool success = true;

            // Create a temp directory where the workspace will be created.
            string directory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileNameWithoutExtension(filename));
            // Collects the paths of the table files written into the temp folder, in data manager
            // order. They are handed to _dataManager.SaveTo together with includeData.
            List<String> backingStoreFile = new List<string>();
            try
            {

                // The existing target file and any old temp folder of the same name are removed
                // first, so the archive is built only from files written by this save.
                if (File.Exists(filename))
                    File.Delete(filename);

                if (Directory.Exists(directory))
                    Directory.Delete(directory, true);

                // Points the data manager at the temp folder before any table files are written.
                _dataManager.CreateDirectory = directory;
                Directory.CreateDirectory(directory);

                if (success)
                {
                    if (includeData)
                    {
                        foreach (DataManagerItem dataTable in _dataManager.Items)
                        {

                            // OrigFile and CoordSys are removed from each loaded table itself, not
                            // from a copy, so they stay gone after the save.
                            if (dataTable.Table.ExtendedProperties.ContainsKey("OrigFile"))
                                dataTable.Table.ExtendedProperties.Remove("OrigFile");
                            if (dataTable.Table.ExtendedProperties.ContainsKey("CoordSys"))
                                dataTable.Table.ExtendedProperties.Remove("CoordSys");


                            // A DatabaseCacheBackingStore table is saved by copying its existing
                            // file (dataTable.Filename) to <name>.gCache. A failed copy alerts the
                            // user and marks the save as failed, but the loop goes on to the next
                            // table. A failed .tab export stops the loop.
                            if (dataTable.Table is DatabaseCacheBackingStore)
                            {
                                try
                                {
                                    backingStoreFile.Add(System.IO.Path.Combine(directory, string.Format("{0}.gCache", dataTable.Table.Name)));
                                    System.IO.File.Copy(dataTable.Filename, backingStoreFile[backingStoreFile.Count - 1]);
                                }
                                catch (Exception ex)
                                {                                
                                    Util.AlertUser(ex.Message);
                                    success = false;
                                }

                                continue;
                            }

                            // Other tables are exported as <name>.tab. For example, table "Holes"
                            // is written to %TEMP%\Survey\Holes.tab, with progress reported.
                            backingStoreFile.Add(System.IO.Path.Combine(directory, string.Format("{0}.tab", dataTable.Table.Name)));
                            if (!Util.SaveTableAsTab(dataTable.Table, backingStoreFile[backingStoreFile.Count - 1], Progress))
                            {
                                success = false;
                                break;
                            }
                        }
                    }
                }

                // Four progress steps: data manager, bins, layouts with form size, and the zip.
                Progress.SetText(Resource.ProgressSaveWorkspace);
                Progress.Begin(0, 4);

                // Each later step runs only if every earlier one succeeded, but the progress bar
                // still advances past skipped steps.
                if (success)
                    success = _dataManager.SaveTo(System.IO.Path.Combine(directory, "DataManager.xml"), includeData, backingStoreFile.ToArray());
                Progress.Increment(1);
               
                if (success)
                    success = BinManager.Instance.SaveTo(System.IO.Path.Combine(directory, "Bins.xml"));
                Progress.Increment(1);

                if (success)
                {
                    // Minimized graph windows are restored to Normal before the layouts are
                    // written, and they stay restored on screen afterward.
                    for (int i = 0; i < _layouts.Count; i++)
                    {
                        GraphDisplayForm graph = _layouts[i].Form as GraphDisplayForm;
                        if (graph != null && graph.WindowState == FormWindowState.Minimized)
                            graph.WindowState = FormWindowState.Normal;
                    }
                    success = _layouts.SaveTo(System.IO.Path.Combine(directory, "Layouts.xml"));
                }

                if (success)
                    success = SaveSizeTo(System.IO.Path.Combine(directory, "GraphingFormSize.xml"));


                Progress.Increment(1);

                if (success)
                {
                    // The archive is written only when every earlier step succeeded.
                    using (ZipFile zipFile = new ZipFile(filename))
                    {
                        zipFile.AddDirectory(directory, directory);
                        zipFile.Save();
                    }                   
                }

                Progress.Increment(1);

                // Holding Ctrl at this point leaves the temp folder on disk. Otherwise it is
                // deleted, whether or not the save succeeded.
                if (!Galrono.NativeWIN32.IsKeyDown(Keys.ControlKey))       
                    Directory.Delete(directory, true);                
            }
            catch (Exception e)
            {
                // Any exception alerts the user and returns false. Progress.End runs in every
                // case.
                Util.AlertUser(e.Message);

                success = false;
            }
            finally
            {
                Progress.End();
            }          
 
            return success;
        }

        /// <summary>
        /// Serializes the form's size and window state as FormSizeAndStateInfo XML. A minimized
        /// form is stored as Normal, so loading the workspace never minimizes the main form. The
        /// writer is created outside the try, so an exception there reaches the caller, where
        /// SaveWorkspace catches it.
        /// </summary>
        private bool SaveSizeTo(string filename)
        {
            bool success = false;
            TextWriter textWriter = new StreamWriter(filename);
            try
            {
                FormSizeAndStateInfo winSize = new FormSizeAndStateInfo();              
                winSize.Size = this.Size;
                if (this.WindowState != FormWindowState.Minimized)
                    winSize.WindowState = this.WindowState;
                else
                    winSize.WindowState = System.Windows.Forms.FormWindowState.Normal;

                XmlSerializer serializer = new XmlSerializer(typeof(FormSizeAndStateInfo));
                serializer.Serialize(textWriter, winSize);

                success = true;
            }
            catch (Exception e)
            {
                Util.AlertUser(e.Message);

                success = false;
            }
            finally
            {
                textWriter.Close();
            }
            
            return success;
        }
       
        /// <summary>
        /// Resolves the path with DataManager.FindFile and adds it to the recent files. It then
        /// loads either inline or on a worker thread through the delegate's BeginInvoke, with
        /// LoadWorkspaceFinished as the callback. The threaded path returns true at once, whatever
        /// the outcome of the load.
        /// </summary>
        public bool LoadWorkspace(string filename, bool loadInThread)
        {
            bool success = true;

            filename = DataManager.FindFile(filename);
            RecentFileAdd(filename);

            if (loadInThread)
            {
                // Binds the delegate to the private LoadWorkspace(string) overload and passes the
                // delegate itself as the async state, so the callback can call EndInvoke on it.
                BoolString loadWorkspace = new BoolString(LoadWorkspace);
                loadWorkspace.BeginInvoke(filename, new AsyncCallback(LoadWorkspaceFinished), loadWorkspace);
            }
            else
            {
                // _supressRecentFileAdditions is set only for the duration of the inline load. The
                // field list and bin display are refreshed afterward.
                _supressRecentFileAdditions = true;
                success = LoadWorkspace(filename);
                TablePanel.UpdateFieldList();
                ColorPanel.UpdateBinDisplay();
                _supressRecentFileAdditions = false;              
            }

            return success;
        }

        /// <summary>
        /// Extracts the archive into %TEMP%\&lt;name without extension&gt;, after deleting any old
        /// folder there. It then loads the form size, DataManager.xml, Bins.xml and Layouts.xml in
        /// turn, each only if the earlier steps succeeded. Any exception alerts the user and
        /// returns false.
        /// </summary>
        private bool LoadWorkspace(string filename)
        {
            bool success = true;
            string directory = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(filename));
   
            try
            {
                if (Directory.Exists(directory))
                    Directory.Delete(directory, true);

                using (ZipFile zip = ZipFile.Read(filename))
                {
                    zip.ExtractAll(directory, true);
                }

                // The extracted folder is added to both the data manager's and FileLocator's
                // search paths while loading, and removed again further down.
                _dataManager.FileSearchPaths.Add(directory);
                FileLocator.FileSearchPaths.Add(directory);

                // The size file is loaded only if it is present. Without it, the form keeps its
                // current size.
                if (success && File.Exists(Path.Combine(directory, "GraphingFormSize.xml")))
                    success = LoadSizeFrom(Path.Combine(directory, "GraphingFormSize.xml"));

                if (success)
                    success = _dataManager.LoadFrom(Path.Combine(directory, "DataManager.xml"));
                              
                if (success)
                {
                    int errorLoadingBinsCount;
                    // Bins are loaded against the point and ID arrays of the data just loaded, so
                    // this step must follow _dataManager.LoadFrom. Bins that fail to load are
                    // reported as a count but do not fail the workspace load by themselves.
                    success = BinManager.Instance.LoadFrom(Path.Combine(directory, "Bins.xml"), _dataManager.GetPointsArray(), _dataManager.GetPointsIDArray(), out errorLoadingBinsCount);
                    if (errorLoadingBinsCount > 0)
                        Util.AlertUser(string.Format(Resource.ErrorLoadingBinReport_0, errorLoadingBinsCount));
                }
 
                if (success)
                    success = _layouts.LoadFrom(Path.Combine(directory, "Layouts.xml"));

                // The search paths are removed once the loading steps finish, whether they
                // succeeded or not.
                _dataManager.FileSearchPaths.Remove(directory);
                FileLocator.FileSearchPaths.Remove(directory);

                // Holding Ctrl keeps the extracted folder on disk. Errors while deleting it are
                // ignored.
                if (!Galrono.NativeWIN32.IsKeyDown(Keys.ControlKey))
                {
                    try
                    {
                        if (Directory.Exists(directory))
                            Directory.Delete(directory, true);
                    }
                    catch { }
                }
            }
            catch (Exception e)
            {
                Util.AlertUser(e.Message);
                success = false;
            }

            return success;
        }

        // Pass in the filename to load from, set the size of the form based on the serilized Object stored in the file.
        public bool LoadSizeFrom(string filename)
        {
            // The file is opened outside the try, so a missing or locked file throws to the
            // caller. Deserialization errors alert the user and return false, and the stream is
            // closed in every case.
            bool isSuccessful = false;

            FileStream fs = new FileStream(filename, FileMode.Open);

            try
            {
                XmlSerializer winSize = new XmlSerializer(typeof(FormSizeAndStateInfo));
                Object winSizeObject = winSize.Deserialize(fs);

                FormSizeAndStateInfo sz = (FormSizeAndStateInfo)winSizeObject;
                SetSize(sz);

                isSuccessful = true;
            }
            catch (Exception e)
            {
                Util.AlertUser(e.Message);
                isSuccessful = false;
            }
            finally
            {
                fs.Close();
            }
     
            return isSuccessful;            
        }

        /// <summary>
        /// Can be reached from the worker thread during a threaded load, so it re-calls itself on
        /// the UI thread with a synchronous Invoke. DoEvents lets the form handle pending messages
        /// from the resize before returning.
        /// </summary>
        public void SetSize(FormSizeAndStateInfo sz)
        {
            if (InvokeRequired)
            {
                Invoke(new VoidFormSizeAndStateInfo(SetSize), new object[] { sz });
                return;
            }

            this.Size = sz.Size;
            this.WindowState = sz.WindowState;

            Application.DoEvents();
        }

        /// <summary>
        /// Runs on the worker thread when a threaded load ends. EndInvoke completes the call and
        /// rethrows any exception from it, and its result is not checked. The status text and panel
        /// refreshes are marshalled to the UI thread through GraphingForm.Instance.
        /// </summary>
        private void LoadWorkspaceFinished(IAsyncResult ar)
        {
            BoolString loadWorkspace = (BoolString)ar.AsyncState;
            loadWorkspace.EndInvoke(ar);

            VoidVoid updateInInvokeThread = delegate
            {
                GraphingForm.Instance.StatusUpdateText(Resource.StatusWorkspaceLoaded);
                TablePanel.UpdateFieldList();
                ColorPanel.UpdateBinDisplay();
            };
            GraphingForm.Instance.Invoke(updateInInvokeThread);
        }

        /// <summary>
        /// Spin buttons pass fixed pairs to Spin3D: up (0,10), down (0,-10), left (10,0), right
        /// (-10,0) and stop (0,0).
        /// </summary>
        private void buttonItemSpinUp_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplayForm != null)
                _lastActiveGraphDisplayForm.Spin3D(0, 10);
        }

        private void buttonItemSpinLeft_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplayForm != null)
                _lastActiveGraphDisplayForm.Spin3D(10, 0);
        }

        private void buttonItemSpinStop_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplayForm != null)
                _lastActiveGraphDisplayForm.Spin3D(0, 0);
        }

        private void buttonItemSpinDown_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplayForm != null)
                _lastActiveGraphDisplayForm.Spin3D(0, -10);
        }

        private void buttonItemSpinRight_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplayForm != null)
                _lastActiveGraphDisplayForm.Spin3D(-10, 0);
        }

        /// <summary>
        /// The panel buttons move the last active graph window to the left, main or bottom area,
        /// then refresh the graph context tab to match.
        /// </summary>
        private void buttonItemLeftPanel_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplayForm != null)
            {
                _lastActiveGraphDisplayForm.SendToLeft();
                SetGraphContextTabState();
            }
        }

        private void buttonItemRightPanel_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplayForm != null)
            {
                _lastActiveGraphDisplayForm.SendToMain();
                SetGraphContextTabState();
            }
        }

        private void buttonItemBottomPanel_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplayForm != null)
            {
                _lastActiveGraphDisplayForm.SendToBottom();
                SetGraphContextTabState();
            }
        }

        private void buttonItemSaveSelection_Click(object sender, EventArgs e)
        {
            SaveSelectionToColumn();
        }

        private void buttonItemTableRelationships_Click(object sender, EventArgs e)
        {
            EditTableRelationships();
        }

        /// <summary>
        /// Opens the table relationships editor as a modal dialog owned by this form.
        /// </summary>
        public void EditTableRelationships()
        {
            FormTableRelationships frm = new FormTableRelationships();
            frm.ShowDialog(this);
        }

        private void buttonItemDerrivedColumns_Click(object sender, EventArgs e)
        {
            // Starts a derived column with an empty expression.
            TablePanel.AddDerrivedColumn("");
        }

        /// <summary>
        /// Adds one derived column per selected field from a template in which {0} stands for the
        /// column name. Selecting "Cu", for example, gives Log10([Cu]). At least one field must be
        /// selected.
        /// </summary>
        private void buttonItemAddDerrivedLog10_Click(object sender, EventArgs e)
        {
            string[] columnNames = TablePanel.SelectedColumns;

            if (columnNames.Length < 1)
            {
                Util.AlertUser(Resource.ErrorNoFieldSelectedForOperation);
                return;
            }

            TablePanel.AddDerrivedColumns(columnNames, "Log10([{0}])");
        }

        /// <summary>
        /// Same pattern as Log10, with the Sqrt template.
        /// </summary>
        private void buttonItemAddDerrivedSqrt_Click(object sender, EventArgs e)
        {
           string[] columnNames = TablePanel.SelectedColumns;

            if (columnNames.Length < 1)
            {
                Util.AlertUser(Resource.ErrorNoFieldSelectedForOperation);
                return;
            }

            TablePanel.AddDerrivedColumns(columnNames, "Sqrt([{0}])");
        }

        /// <summary>
        /// Same pattern as Log10, with the Exp template.
        /// </summary>
        private void buttonItemAddDerrivedExp_Click(object sender, EventArgs e)
        {
            string[] columnNames = TablePanel.SelectedColumns;

            if (columnNames.Length < 1)
            {
                Util.AlertUser(Resource.ErrorNoFieldSelectedForOperation);
                return;
            }

            TablePanel.AddDerrivedColumns(columnNames, "Exp([{0}])");            
        }
     
        /// <summary>
        /// Runs on mouse down. It lists the current table's columns, leaving out those whose
        /// extended properties contain "strBaseColumn" or 777, and lets the user pick several. Each
        /// pick is paired with a new name &lt;name&gt;_PC, so "Au" maps to "Au_PC", and the pairs
        /// go to AddNullHandlingColumn.
        /// </summary>
        private void buttonItemPreconditionData_MouseDown(object sender, MouseEventArgs e)
        {
            string tableName = TablePanel.CurrentTable;
            // The indexer returns null when no loaded table has this name, and then nothing else
            // is done.
            if (_dataManager[tableName] == null)
            {
                Util.AlertUser(Resource.NoCurrentTableSet);
                return;
            }

            ItemSelectForm frm = new ItemSelectForm();

            List<string> columns = new List<string>();
            for (int i = 0; i < _dataManager[tableName].Table.Columns.Count; i++)
            {
                if (!(_dataManager[tableName].Table.Columns[i].ExtendedProperties.Contains("strBaseColumn"))
                    && !(_dataManager[tableName].Table.Columns[i].ExtendedProperties.Contains(777)))
                {                
                    columns.Add(_dataManager[tableName].Table.Columns[i].Name);
                }
            }

            frm.ItemArray = columns.ToArray();
            frm.AutoOK = false;
            frm.MultiSelect = true;
            frm.Prompt = Resource.PromptSelectPreconditionColumns;
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Pressing OK with nothing selected adds no columns.
                if (frm.SelectedIndexs.Length == 0)
                    return;

                List<KeyValuePair<string, string>> renameValues = new List<KeyValuePair<string, string>>();
                foreach (string columnName in frm.SelectedItems)
                    renameValues.Add(new KeyValuePair<string, string>(columnName, string.Format("{0}_PC", columnName)));

                TablePanel.AddNullHandlingColumn(renameValues.ToArray());
            }          
        }
        #region buttonItemDeleteColumn_Click

        /// <summary>
        /// Builds a menu of the current table's fields at the cursor, with each item wired to
        /// buttonItemDeleteColumn_Click. With no current table, the user is alerted instead.
        /// </summary>
        private void buttonItemDeleteColumn_MouseDown(object sender, MouseEventArgs e)
        {

            string tableName = TablePanel.CurrentTable;
            if (tableName.Length > 0)
            {
                CreateMenuOfFieldValues(colorMenuStrip, tableName, true, "", new EventHandler(buttonItemDeleteColumn_Click));                
                colorMenuStrip.Show(Cursor.Position);
            }
            else
                Util.AlertUser(Resource.NoCurrentTableSet);

        }

        /// <summary>
        /// This is connected to a menustrip event.  Handles menu operation of removing data from table
        /// </summary>
        private void buttonItemDeleteColumn_Click(object sender, EventArgs e)
        {
            // The current table is read again at click time, and the clicked item's text is taken
            // as the column name.
            DataManagerItem dataItem = _dataManager[TablePanel.CurrentTable];
            if (dataItem == null)
                return;

            //cast sender into a valid object
            if (sender.GetType() != typeof(ToolStripMenuItem))
                return;
    
            string columnName = ((ToolStripMenuItem)sender).Text;

            // The column is deleted and the field list refreshed only if the user answers Yes.
            if (Util.AlertUser(string.Format(Resource.AreYouSureDelete_0, columnName), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _dataManager.DeleteColumn(dataItem.Table.Name, columnName);

                TablePanel.UpdateFieldList();
            }
        }
        #endregion        
        
        /// <summary>
        /// The log-axis buttons flip their own check state and apply it to one axis. With no active
        /// display, the check state is left unchanged.
        /// </summary>
        private void buttonItemLogX_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                ((ButtonItem)sender).Checked = !((ButtonItem)sender).Checked;
                DisplayUtil.LogX(_lastActiveGraphDisplay, ((ButtonItem)sender).Checked);
            }
        }

        /// <summary>
        /// Same toggle as LogX, for the Y axis.
        /// </summary>
        private void buttonItemLogY_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                ((ButtonItem)sender).Checked = !((ButtonItem)sender).Checked;
                DisplayUtil.LogY(_lastActiveGraphDisplay, ((ButtonItem)sender).Checked);
            }
        }

        /// <summary>
        /// Same toggle as LogX, for the Z axis.
        /// </summary>
        private void buttonItemLogZ_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                ((ButtonItem)sender).Checked = !((ButtonItem)sender).Checked;
                DisplayUtil.LogZ(_lastActiveGraphDisplay, ((ButtonItem)sender).Checked);
            }
        }

        /// <summary>
        /// The grid buttons flip their check state, set IsShowGrid on one axis, and redraw the
        /// display.
        /// </summary>
        private void buttonItemGridX_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                ((ButtonItem)sender).Checked = !((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.XAxis.IsShowGrid = ((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.InvalidateDisplay(true, true);
            }
        }

        /// <summary>
        /// Same toggle as the X grid, for the Y axis.
        /// </summary>
        private void buttonItemGridY_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                ((ButtonItem)sender).Checked = !((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.YAxis.IsShowGrid = ((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.InvalidateDisplay(true, true);
            }
        }

        /// <summary>
        /// Same toggle as the X grid, for the Z axis.
        /// </summary>
        private void buttonItemGridZ_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                ((ButtonItem)sender).Checked = !((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.ZAxis.IsShowGrid = ((ButtonItem)sender).Checked;
                _lastActiveGraphDisplay.InvalidateDisplay(true, true);
            }
        }

        private void buttonItemDisplayProperties_Click(object sender, EventArgs e)
        {
            ShowProperties();
        }

        /// <summary>
        /// Tooltips and titles copy the matching checkbox's current state to the last active graph
        /// form instead of flipping it.
        /// </summary>
        private void buttonItemDisplayTooltips_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplayForm != null)
                _lastActiveGraphDisplayForm.Tooltips = checkBoxItemToolTips.Checked;
        }

        private void buttonItemGraphTitles_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
                _lastActiveGraphDisplayForm.ShowTitles = checkBoxItemTitles.Checked;
        }

        /// <summary>
        /// Flips the window-tabs button and applies its new state to the last active graph form.
        /// </summary>
        private void buttonItemWindowTabs_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                buttonItemWindowTabs.Checked = !buttonItemWindowTabs.Checked;
                _lastActiveGraphDisplayForm.ShowTabs = buttonItemWindowTabs.Checked;
            }           
        }

        /// <summary>
        /// Resets the active display's camera.
        /// </summary>
        private void buttonItemResetExtents_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
                _lastActiveGraphDisplay.ResetCamera();
        }

        /// <summary>
        /// Renders the active display to a bitmap and places it on the clipboard. The second
        /// argument, true, keeps the data on the clipboard after the application exits. The bitmap
        /// is disposed right after being placed there, and a null render copies nothing.
        /// </summary>
        private void buttonItemDisplayCopy_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                Bitmap image = _lastActiveGraphDisplay.RenderToBitmap();
                if (image != null)
                {
                    Clipboard.SetDataObject(image, true);
                    image.Dispose();
                }
            }
        }
    
        /// <summary>
        /// Sets the selection overlay on the active display.
        /// </summary>
        private void buttonItemDisplaySetSelection_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
                Util.SetSelectionOverlay(_lastActiveGraphDisplay);
        }

        /// <summary>
        /// Opens a map window as the active display's background.
        /// </summary>
        private void buttonItemDisplaySetBackground_Click(object sender, EventArgs e)
        {           
            if(_lastActiveGraphDisplay != null)
                MapInfoUtilities.OpenMapInfoWindowAsBackground(_lastActiveGraphDisplay);      
        }
              
        /// <summary>
        /// Adds a regression line to the active display.
        /// </summary>
        private void buttonItemAddRegression_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
                DisplayUtil.AddRegressionLine(_lastActiveGraphDisplay);
        }

        private void buttonItemCreateResidules_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                // CreateResiduals returns false when the display has no regression line, and the
                // user is told so.
                if(!DisplayUtil.CreateResiduals(_lastActiveGraphDisplay))                    
                    Util.AlertUser("There must be a Regression Line for this operation.");
            }
        }

        /// <summary>
        /// Sets the 3D target on the last active graph form.
        /// </summary>
        private void buttonItem3DTarget_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
                _lastActiveGraphDisplayForm.Set3DTarget();
        }

        /// <summary>
        /// Scales the 3D axes of the last active graph form.
        /// </summary>
        private void buttonItemScale3D_Click(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
                _lastActiveGraphDisplayForm.Scale3DAxis();
        }

        /// <summary>
        /// The axis background is the display's own Control back colour, so the display is cast to
        /// Control.
        /// </summary>
        private void colorPickerDropDownAxisBG_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
                ((Control)_lastActiveGraphDisplay).BackColor = colorPickerDropDownAxisBG.SelectedColor;
        }

        private void colorPickerDropDownAxisFG_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                // The axis colour is applied to the X and Y axes only, then the display is
                // redrawn.
                _lastActiveGraphDisplay.XAxis.Color = colorPickerDropDownAxisFG.SelectedColor;
                _lastActiveGraphDisplay.YAxis.Color = colorPickerDropDownAxisFG.SelectedColor;
                _lastActiveGraphDisplay.InvalidateDisplay(false, true);
            }
        }

        private void colorPickerDropDownGraphBG_SelectedColorChanged(object sender, EventArgs e)
        {
            // The graph area background is set separately from the axis background above.
            if (_lastActiveGraphDisplay != null)
                _lastActiveGraphDisplay.BackColorGraph = colorPickerDropDownGraphBG.SelectedColor;
        }

        private void colorPickerDropDownGridColor_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_lastActiveGraphDisplay != null)
            {
                // The grid colour is likewise applied to the X and Y axes only, then the display
                // is redrawn.
                _lastActiveGraphDisplay.XAxis.GridColor = colorPickerDropDownGridColor.SelectedColor;
                _lastActiveGraphDisplay.YAxis.GridColor = colorPickerDropDownGridColor.SelectedColor;
                _lastActiveGraphDisplay.InvalidateDisplay(false, true);
            }
        }

    }
}
