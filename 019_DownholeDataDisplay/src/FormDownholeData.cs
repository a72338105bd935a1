/*
 * Lets the user build a list of downhole displays (text, line graph, histogram, trace shade,
 * structure and depth label), edit them in a virtual-mode grid, and apply them to the drillhole
 * sections selected in a list box. The single DownholeStore in `_settings` is the shared state:
 * the grid reads it through CellValueNeeded and writes it through CellValuePushed, and any edit
 * that goes through EditableStore renames it to the custom-setting label. On load the form finds
 * the drillhole project and checks that its folder is writable; on each activation it reloads the
 * section list when the set of open tables has changed. Applying runs on a BackgroundWorker, or
 * directly when Ctrl is held, and on success writes per-section and last-applied XML copies of the
 * settings. A preview tab builds one-hole copies of a section's tables and renders the current
 * displays into a picture box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

using Galrono;
using Galrono.Drillholes.Downhole;
using Galrono.Drillholes.Downhole.Engine;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;
using DownholeDataDisplay.Properties;
using System.ComponentModel;

namespace DownholeDataDisplay
{
    public partial class FormDownholeData : UtilityForm
    {
        #region Enumerations

        /// <summary>
        /// Cell handlers cast e.ColumnIndex straight to this enum, so the member order must match
        /// the order the columns are added to dataGridView: Index 0 through Edit 6. Offset is 3,
        /// the literal that CellBeginEdit checks.
        /// </summary>
        private enum GridColumnMapping
        {
            Index,
            Image,
            Active,
            Offset,
            Table,
            Field,
            Edit
        }

        #endregion Enumerations

        /// <summary>
        /// Base name for the preview tables; RecreatePreview appends the last character of each
        /// source table name, so "XS1D" becomes "PreviewDownholeD".
        /// </summary>
        public const string PREVIEW_NAME = "PreviewDownhole";

        /// <summary>
        /// Each Add button refuses a new display once the store holds this many or more.
        /// </summary>
        private const int MaxItems = 16;

        #region Members

        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed form.
        /// </summary>
        private static FormDownholeData _instance = null;
        private MapInfoDrillholeProject _drillholeProject;
        private DataStore _dataStore = null;
        /// <summary>
        /// Names of the tables built by RecreatePreview; null until the first preview, and handed
        /// to ClosePreview before the next one is built.
        /// </summary>
        private string[] _previewTables = null;
        /// <summary>
        /// Together with `_previewHoleID`, lets the hole combo skip rebuilding when the same
        /// section and hole are picked again.
        /// </summary>
        private MapInfoDrillholeSection _previewSection;
        private string _previewHoleID;
        /// <summary>
        /// Interval tables in the preview keep only rows whose FROM value is below this.
        /// </summary>
        private double _previewMaxHoleLength = 100.0;

        /// <summary>
        /// The one store shown in the grid and applied by OK; CurrentStore swaps it out and
        /// EditableStore renames it before handing it back.
        /// </summary>
        private DownholeStore _settings = new DownholeStore(Resources.LabelCustomSetting);

        /// <summary>
        /// Set after an apply, a save or a remove; FormClosing then calls Util.ExportDiscoverCfg on
        /// the settings folder.
        /// </summary>
        private bool _settingsDirty = false;
        private string _savedSettingsPath;
        /// <summary>
        /// Open-table names from the previous NeedsUpdate call, kept in the host's order.
        /// </summary>
        private string[] _openTables;
        /// <summary>
        /// Assay table names rebuilt by LoadSectionList; cell painting marks a display's table as
        /// missing when it is not in this array.
        /// </summary>
        private string[] _assayTables;
        /// <summary>
        /// Project name captured at the end of Load; Activated closes the form if the host later
        /// reports a different one.
        /// </summary>
        private string _currentDrillholeProject = null;
        /// <summary>
        /// Width of the sections panel remembered by ShowHidePanel; the form grows or shrinks by
        /// this many pixels, 100 until the panel has been measured.
        /// </summary>
        private int _sizeChange = 100;
        /// <summary>
        /// Once true, Activated does nothing; set when the project is read-only or has changed.
        /// </summary>
        private bool _closing = false;
        /// <summary>
        /// Guards LoadSectionList against re-entry while it rebuilds the list.
        /// </summary>
        private bool _loadingSections = false;
        /// <summary>
        /// Maps a table name to its string[] of field names for IsFieldOfTable; cleared each time
        /// the section list is reloaded.
        /// </summary>
        private Hashtable _tableFieldLookup = new Hashtable();
        private object _loadingLock = new object();
        /// <summary>
        /// Cleared instead of closing the form when no project is found and the form is
        /// owner-parented.
        /// </summary>
        private bool _loadedSuccessfully = true;

        #endregion Members

        #region Delegates

        private delegate void VoidVoid();

        #endregion Delegates

        #region Properties

        public static FormDownholeData Instance
        {
            get { return _instance; }
        }

        public MapInfoDrillholeProject DrillholeProject
        {
            get { return _drillholeProject; }
        }

        public bool LoadedSuccessfully
        {
            get { return _loadedSuccessfully; }
        }

        public string SavedSettingsPath
        {
            get { return _savedSettingsPath; }
            set { _savedSettingsPath = value; }
        }

        /// <summary>
        /// The value lives in the user settings; the setter pushes it into the store's GlobalScale
        /// only when they differ, and because that goes through EditableStore it also renames the
        /// store to the custom label.
        /// </summary>
        public double BaseScale
        {
            get { return Properties.Settings.Default.BaseScale; }
            set
            {
                Properties.Settings.Default.BaseScale = value;
                if (CurrentStore.GlobalScale != value)
                {
                    EditableStore.GlobalScale = value;
                }
            }
        }

        /// <summary>
        /// Copies the multi-selected section names into a new array each time it is read.
        /// </summary>
        public string[] SelectedSections
        {
            get
            {
                List<string> tables = new List<string>();
                foreach (string item in listBoxSections.SelectedItems)
                {
                    tables.Add(item);
                }
                return tables.ToArray();
            }
        }

        public string[] PreviewTables
        {
            get { return _previewTables; }
        }

        /// <summary>
        /// Swapping the store shows its name and, when its GlobalScale differs from BaseScale,
        /// copies that scale to BaseScale and the scale box, then resets the grid row count. For a
        /// store saved at 2500 while the box shows 1000, BaseScale becomes 2500; since the new
        /// store already holds 2500, EditableStore is not touched and the loaded name is kept.
        /// </summary>
        public DownholeStore CurrentStore
        {
            get { return _settings; }
            set
            {
                _settings = value;
                textBoxSetting.Text = _settings.Name;
                if (BaseScale != _settings.GlobalScale)
                {
                    BaseScale = _settings.GlobalScale;
                    numericMapScale.Value = (decimal)_settings.GlobalScale;
                }
                UpdateGrid();
            }
        }

        /// <summary>
        /// Every read resets the name shown for the store to the custom label, so code uses this
        /// only on paths that change the store; pure reads go through CurrentStore to keep a loaded
        /// setting's name.
        /// </summary>
        public DownholeStore EditableStore
        {
            get
            {
                _settings.Name = Resources.LabelCustomSetting;
                textBoxSetting.Text = _settings.Name;
                return _settings;
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// The connection is created and connected here, before Load runs, because Load, PickStore
        /// and Activated all query it.
        /// </summary>
        public FormDownholeData()
        {
            _instance = this;

            InitializeComponent();
            this._mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        #endregion Constructor

        #region Event Handlers

        /// <summary>
        /// Tests writability by deleting any leftover probe file, writing a one-line file and
        /// deleting it again. Any exception, or the file being absent after the write, returns
        /// false.
        /// </summary>
        private  bool CanWriteTo(string DirectoryPath)
        {
            string tempFileName = Path.Combine(DirectoryPath, "_galrono_tmp.txt");

            try
            {
                if (File.Exists(tempFileName))
                    File.Delete(tempFileName);
                StreamWriter sw = new StreamWriter(tempFileName);
                sw.WriteLine("test");
                sw.Close();
                if (File.Exists(tempFileName))
                    File.Delete(tempFileName);
                else
                    return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Needs a project first; without one the form is either flagged as failed or closed,
        /// depending on how it is parented.
        /// </summary>
        private void FormDownholeData_Load(object sender, EventArgs e)
        {
            if (!PickStore())
            {
                AlertUser(Resources.ErrorNoDrillholeProject);
                // When owner-parented, the form is left open with LoadedSuccessfully false so the
                // caller can decide what to do; otherwise it closes itself.
                if (this.UseOwnerParenting)
                {
                    this._loadedSuccessfully = false;
                }
                else
                {
                    this.Close();
                }
                return;
            }
            // An empty project path skips the probe. A read-only folder leaves the form open but
            // disables editing, OK and Options, and sets `_closing` so Activated never reloads
            // sections.
            string outputDir = this._mapInfo.GetDrillholeProjectPath();
            if (!String.IsNullOrEmpty(outputDir) && !CanWriteTo(outputDir))
            {
                AlertUser(Resources.ReadOnlyDrillholeProject, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.splitContainer.Enabled = false;
                this.okBtn.Enabled = false;
                this.buttonOptions.Enabled = false;
                this._closing = true;
                return;
            }

            InitSettingsDir();

            this.tabControl.SelectedTab = this.tabPageSection;

            // Offsets in the grid are limited to the range -100 to 100.
            ColumnOffset.Maximum = 100;
            ColumnOffset.Minimum = -100;

            // Only a positive saved scale is copied, since the scale box's minimum is 1 and
            // NumericUpDown throws when Value is set outside its range.
            if (BaseScale > 0)
            {
                numericMapScale.Value = (decimal)BaseScale;
            }

            textBoxSetting.Text = Resources.LabelCustomSetting;
            // Calling Activated directly loads the section list now. `_currentDrillholeProject` is
            // still null at this point, so the project-change check is skipped on this call.
            FormDownholeData_Activated(this, null);

            UpdateDataGridViewSelectionDependentControls(dataGridView.SelectedRows.Count);

            // Captured only after the first activation, so later activations compare against this
            // name.
            _currentDrillholeProject = _mapInfo.GetDrillholeProject();

            // A saved default depth annotation, if there is one, becomes the first display in the
            // new store.
            DownholeDepthDisplay defaultAnnotation = Galrono.Drillholes.Downhole.Util.LoadDefaultAnnotation(_drillholeProject, false);
            if (defaultAnnotation != null)
            {
                _settings.Add(defaultAnnotation);
                UpdateGrid();
            }
        }

        /// <summary>
        /// Chooses the folder for saved settings: a fixed subfolder of the host configuration
        /// directory, or the folder set in Options.
        /// </summary>
        private void InitSettingsDir()
        {
            if (Properties.Settings.Default.UseDefaultSettingsDir)
            {
                _savedSettingsPath = Path.Combine(_mapInfo.GetDiscoverConfigDirectory(), "Downhole Data Display Settings");
            }
            else
            {
                _savedSettingsPath = Properties.Settings.Default.SettingsDir;
            }

            // A failure to create the folder is ignored; later saves into it then fail on their
            // own.
            if (!Directory.Exists(_savedSettingsPath))
            {
                try
                {
                    Directory.CreateDirectory(_savedSettingsPath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Rebuilds the section list from the sections the host has open, re-selecting any that
        /// were selected before by name, then refreshes the assay table names and empties the field
        /// cache, because the tables behind them may have changed.
        /// </summary>
        private void LoadSectionList()
        {
            if (_loadingSections == true) return;
            _loadingSections = true;
            List<String> prevSelected = new List<string>();
            foreach (string item in listBoxSections.SelectedItems)
            {
                prevSelected.Add(item);
            }
            listBoxSections.BeginUpdate();
            listBoxSections.Items.Clear();
            foreach (string item in MapInfoDrillholeSectionManager.OpenSectionNames(_drillholeProject))
            {
                int i = listBoxSections.Items.Add(item);

                if (prevSelected.Contains(item))
                {
                    listBoxSections.SetSelected(i, true);
                }
            }
            listBoxSections.EndUpdate();
            this._assayTables = new string[this._drillholeProject.AssayTables.Length];
            for (int j = 0; j < this._drillholeProject.AssayTables.Length; j++)
            {
                this._assayTables[j] = this._drillholeProject.AssayTables[j].Name;
            }
            _tableFieldLookup.Clear();
            _loadingSections = false;
        }

        /// <summary>
        /// Connects a new DataStore to "DRILLHOLE" and asks the connection for the project path; an
        /// empty path means no project and returns false. On success the project is also handed to
        /// the cache refresh button.
        /// </summary>
        private bool PickStore()
        {
            this._dataStore = new DataStore(Galrono.IO.MapInfoProvider.MapInfoProvider.Instance);
            this._dataStore.Connect("DRILLHOLE");
            String path = ((Galrono.IO.MapInfoProvider.MapInfoConnection)this._dataStore.Connection).DrillholeProject();
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            this._drillholeProject = new MapInfoDrillholeProject(this._dataStore, path);
            this.crtRefresh.DrillHoleProject = this._drillholeProject;
            return true;
        }

        /// <summary>
        /// Runs whenever the form gains focus. It closes the form when the drillhole module has
        /// stopped or a different project is open, and otherwise reloads sections only when the
        /// open-table list has changed.
        /// </summary>
        private void FormDownholeData_Activated(object sender, EventArgs e)
        {
            if (_closing) return;
            if (this._drillholeProject != null)
            {
                if (_currentDrillholeProject != null)
                {
                    if (!_mapInfo.GetDrillholeModuleRunning() ||
                        _currentDrillholeProject != _mapInfo.GetDrillholeProject())
                    {
                        _closing = true;
                        AlertUser(Resources.ErrorDrillholeProjectChanged);
                        Close();
                        return;
                    }
                }
                if (NeedsUpdate())
                {
                    if (!_loadingSections)
                    {
                        LoadSectionList();
                    }
                }
            }
        }

        /// <summary>
        /// Compares the host's open tables with the last snapshot, in order. The first call, a
        /// different count or any position that differs stores the new list and returns true;
        /// ["A","B"] against ["B","A"] counts as a change.
        /// </summary>
        private bool NeedsUpdate()
        {
            string[] tables = _mapInfo.GetTableArray();
            if (_openTables == null)
            {
                _openTables = tables;
                return true;
            }
            if (_openTables.Length != tables.Length)
            {
                _openTables = tables;
                return true;
            }
            for (int i = 0; i < tables.Length; i++)
            {
                if (_openTables[i] != tables[i])
                {
                    _openTables = tables;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the current store to every selected section. With no section selected it opens
        /// the sections panel and alerts instead.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (listBoxSections.SelectedItems.Count < 1)
            {
                ShowHidePanel(true);
                AlertUser(Resources.ErrorSelectSectionsToApplyTo);
                return;
            }
            var list = new List<string>();

            // The host module variable set to "T" means the overwrite warning is wanted. The
            // dialog's checkbox choice is sent back as a show or hide command, and answering No
            // stops the apply.
            bool bShowDatarWarning = (this._mapInfo.GetMBXVariable(this._mapInfo.GetMainMbx(), "g_bShowDisplayDataWarning") == "T");

            if (bShowDatarWarning)
            {
                using (FormWarning f = new FormWarning())
                {
                    DialogResult ret = f.ShowDialog(this);
                    if (f.ShowWarning)
                    {
                        this._mapInfo.DoMBXCommand(this._mapInfo.GetMainMbx(), "ShowDisplayDataOverwriteWarning");
                    }
                    else
                    {
                        this._mapInfo.DoMBXCommand(this._mapInfo.GetMainMbx(), "HideDisplayDataOverwriteWarning");
                    }

                    if (ret == DialogResult.No)
                    {
                        return;
                    }
                }
            }

            foreach (var item in listBoxSections.SelectedItems)
            {
                list.Add(item.ToString());
            }

            // Before applying, each display without its own scale gets the base scale, and the
            // legend and histogram-scale options are copied from the user settings.
            var settings = CurrentStore;
            SetScale(settings, this.BaseScale);
            settings.HistogramScale = Properties.Settings.Default.ShowHistogramScale;
            settings.DataLegend = Properties.Settings.Default.ShowDataLegend;

            bool bResult = false;
            // Holding Ctrl applies synchronously through the store itself, with no progress bar;
            // the normal path hands the work to the background worker.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                bResult = settings.ApplySectionDownholeData(MIConnection.Instance, list, checkBoxRefreshAll.Checked, null);
                DownholeDisplayApplied(settings, bResult);
            }
            else
            {

                var engine = new DownholeDisplayEngine(_mapInfo, _drillholeProject);

                // Progress Bar
                panelBottomExtra.Visible = false;
                // While the worker runs, the progress bar replaces the extra options, OK and the
                // cache button are hidden, and Cancel is relabelled; cancelBtn_Click then only
                // requests an abort.
                progressBar.Value = progressBar.Minimum;
                progressBar.Visible = true;
                progressBar.IsAborting = false;
                okBtn.Visible = false;
                crtRefresh.Visible = false;
                cancelBtn.Text = Resources.CancelButtonText;

                // The progress bar is passed as the engine's progress callback; true is the
                // ResetDirty flag that DoWork forwards to the engine.
                var parameters = new DownholeDisplayParameters(engine,
                        list, true, checkBoxRefreshAll.Checked,
                        checkBoxMultipleLayers.Checked,
                        progressBar, settings);

                backgroundWorker.RunWorkerAsync(parameters);
            }
        }

        /// <summary>
        /// On success, saves a copy of the settings next to each selected section's table, records
        /// the last-applied settings, marks the settings dirty and stores the first depth display
        /// as the default annotation; on failure it only alerts.
        /// </summary>
        private void DownholeDisplayApplied(DownholeStore settings, bool bResult)
        {
            if (bResult)
            {
                foreach (var item in listBoxSections.SelectedItems)
                {
                    if (item is string section)
                    {
                        // The section's "D" table is tried first, then its "A" table; for section
                        // "XS1" the file goes into the folder holding "XS1D", named by
                        // SettingsPathTemplate_0. A section with neither table is skipped.
                        string path = _mapInfo.GetTablePath(string.Format("{0}D", section));
                        if (string.IsNullOrEmpty(path))
                        {
                            path = _mapInfo.GetTablePath(string.Format("{0}A", section));
                        }
                        if (!string.IsNullOrEmpty(path))
                        {
                            string folder = Path.GetDirectoryName(path);
                            string cfg = Path.Combine(folder, string.Format(Resources.SettingsPathTemplate_0, section));
                            Galrono.Drillholes.Downhole.Util.SaveToXML(settings, cfg);
                        }
                    }
                }
                UpdateLastAppliedSettings(settings);
                _settingsDirty = true;

                DownholeDepthDisplay defaultAnnotation = null;
                foreach (IDownholeDisplay downhole in settings.Items)
                {
                    // Exact type comparison, so only a plain DownholeDepthDisplay is picked, never
                    // a subclass; the first match wins.
                    if (downhole.GetType() == typeof(DownholeDepthDisplay))
                    {
                        defaultAnnotation = downhole as DownholeDepthDisplay;
                        break;
                    }
                }

                if (null != defaultAnnotation)
                {
                    Galrono.Drillholes.Downhole.Util.SaveDefaultAnnotation(defaultAnnotation, _drillholeProject, false);
                }
            }
            else
            {
                AlertUser(Resources.ErrorApplyingDownholeData);
            }
        }


        /// <summary>
        /// Overwrites MapScale on every display whose MapScaleOverride is false; displays with an
        /// override keep their own scale.
        /// </summary>
        private void SetScale(DownholeStore settings, double mapScale)
        {
            foreach (IDownholeDisplay item in settings.Items)
            {
                if (!item.MapScaleOverride)
                {
                    item.MapScale = mapScale;
                }
            }
        }

        /// <summary>
        /// Writes the store to "&lt;LabelLastSetting&gt;.downhole" in the saved-settings folder,
        /// replacing the previous copy.
        /// </summary>
        private void UpdateLastAppliedSettings(DownholeStore settings)
        {
            Galrono.Drillholes.Downhole.Util.SaveToXML(settings, Path.Combine(this.SavedSettingsPath, string.Format("{0}.downhole", Resources.LabelLastSetting)));
        }

        /// <summary>
        /// While the worker is busy this only sets the progress bar's abort flag and keeps the form
        /// open; otherwise the form is hidden and closed.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                this.progressBar.IsAborting = true;
                return;
            }
            Hide();
            Close();
        }

        /// <summary>
        /// The options are copied back only when the dialog returns OK, and the settings folder is
        /// then chosen again, because either folder option may have changed.
        /// </summary>
        private void buttonOptions_Click(object sender, EventArgs e)
        {
            FormOptions f = new FormOptions();
            f.DataLegend = Properties.Settings.Default.ShowDataLegend;
            f.HistogramScale = Properties.Settings.Default.ShowHistogramScale;
            f.SettingsDir = Properties.Settings.Default.SettingsDir;
            f.UseDefaultSettingsDir = Properties.Settings.Default.UseDefaultSettingsDir;
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                Properties.Settings.Default.ShowDataLegend = f.DataLegend;
                Properties.Settings.Default.ShowHistogramScale = f.HistogramScale;
                Properties.Settings.Default.SettingsDir = f.SettingsDir;
                Properties.Settings.Default.UseDefaultSettingsDir = f.UseDefaultSettingsDir;
                InitSettingsDir();
            }
        }

        private void RemoveAll()
        {
            EditableStore.Clear();

            UpdateGrid();
        }

        /// <summary>
        /// Each Add handler follows the same steps: check the item cap, append a new display
        /// through EditableStore, resize the grid, select the new last row and open its editor. The
        /// new display stays in the store even if the editor is cancelled.
        /// </summary>
        private void buttonAddText_Click(object sender, EventArgs e)
        {
            if (EditableStore.Count >= MaxItems)
            {
                AlertUser(Resources.ErrorMaxItems);
                return;
            }

            var display = new DownholeTextDisplay();

            EditableStore.Add(display);
            UpdateGrid();
            dataGridView.ClearSelection();
            dataGridView.Rows[CurrentStore.Count - 1].Selected = true;
            dataGridView.CurrentCell = dataGridView.Rows[CurrentStore.Count - 1].Cells[0];
            ShowOptions(display);
        }

        private void buttonAddLinegraph_Click(object sender, EventArgs e)
        {
            if (EditableStore.Count >= MaxItems)
            {
                AlertUser(Resources.ErrorMaxItems);
                return;
            }

            var display = new DownholeLinegraphDisplay();

            EditableStore.Add(display);
            UpdateGrid();
            dataGridView.ClearSelection();
            dataGridView.Rows[CurrentStore.Count - 1].Selected = true;
            dataGridView.CurrentCell = dataGridView.Rows[CurrentStore.Count - 1].Cells[0];
            ShowOptions(display);
        }

        private void buttonAddHistogram_Click(object sender, EventArgs e)
        {
            if (EditableStore.Count >= MaxItems)
            {
                AlertUser(Resources.ErrorMaxItems);
                return;
            }

            var display = new DownholeHistogramDisplay();

            EditableStore.Add(display);
            UpdateGrid();
            dataGridView.ClearSelection();
            dataGridView.Rows[CurrentStore.Count - 1].Selected = true;
            dataGridView.CurrentCell = dataGridView.Rows[CurrentStore.Count - 1].Cells[0];
            ShowOptions(display);
        }

        private void buttonAddTraceShade_Click(object sender, EventArgs e)
        {
            if (EditableStore.Count >= MaxItems)
            {
                AlertUser(Resources.ErrorMaxItems);
                return;
            }

            var display = new DownholeTraceShadeDisplay();
            EditableStore.Add(display);
            UpdateGrid();
            dataGridView.ClearSelection();
            dataGridView.Rows[CurrentStore.Count - 1].Selected = true;
            dataGridView.CurrentCell = dataGridView.Rows[CurrentStore.Count - 1].Cells[0];
            ShowOptions(display);
        }

        private void buttonAddStructure_Click(object sender, EventArgs e)
        {
            if (EditableStore.Count >= MaxItems)
            {
                AlertUser(Resources.ErrorMaxItems);
                return;
            }

            var display = new DownholeStructureDisplay();
            EditableStore.Add(display);
            UpdateGrid();
            dataGridView.ClearSelection();
            dataGridView.Rows[CurrentStore.Items.Length - 1].Selected = true;
            dataGridView.CurrentCell = dataGridView.Rows[CurrentStore.Count - 1].Cells[0];
            ShowOptions(display);
        }


        private void buttonAddDepthLabel_Click(object sender, EventArgs e)
        {
            if (EditableStore.Count >= MaxItems)
            {
                AlertUser(Resources.ErrorMaxItems);
                return;
            }

            var display = new DownholeDepthDisplay();
            EditableStore.Add(display);
            UpdateGrid();
            dataGridView.ClearSelection();
            dataGridView.Rows[CurrentStore.Items.Length - 1].Selected = true;
            dataGridView.CurrentCell = dataGridView.Rows[CurrentStore.Count - 1].Cells[0];
            ShowOptions(display);
        }

        /// <summary>
        /// In virtual mode the grid holds no data: setting RowCount and refreshing makes it ask
        /// CellValueNeeded again for every visible cell. The current cell then moves to the first
        /// selected row so keyboard focus follows the selection.
        /// </summary>
        public void UpdateGrid()
        {

            dataGridView.RowCount = CurrentStore.Count;
            dataGridView.Refresh();
            if (dataGridView.SelectedRows.Count > 0)
            {
                dataGridView.CurrentCell = dataGridView.Rows[dataGridView.SelectedRows[0].Index].Cells[0];
            }
        }

        /// <summary>
        /// Stamps the base scale onto the display unless it has its own scale, then opens the
        /// editor form that matches its type; a type with no case opens nothing. The grid is
        /// repainted only when the editor returns OK.
        /// </summary>
        private void ShowOptions(IDownholeDisplay downholeDisplay)
        {
            Form downholeForm = null;

            if (!downholeDisplay.MapScaleOverride)
            {
                downholeDisplay.MapScale = this.BaseScale;
            }

            switch (downholeDisplay.DownholeType)
            {
                case (DownholeDisplayType.Histogram):
                    downholeForm = new FormDownholeHistogram((DownholeHistogramDisplay)downholeDisplay);
                    break;
                case (DownholeDisplayType.Linegraph):
                    downholeForm = new FormDownholeLine((DownholeLinegraphDisplay)downholeDisplay);
                    break;
                case (DownholeDisplayType.Structure):
                    downholeForm = new FormDownholeStructure((DownholeStructureDisplay)downholeDisplay);
                    break;
                case (DownholeDisplayType.Text):
                    downholeForm = new FormDownholeText((DownholeTextDisplay)downholeDisplay);
                    break;
                case (DownholeDisplayType.Traceshade):
                    downholeForm = new FormDownholeTraceShade((DownholeTraceShadeDisplay)downholeDisplay);
                    break;
                case (DownholeDisplayType.DepthLabel):
                    downholeForm = new FormDownholeDepthLabel((DownholeDepthDisplay)downholeDisplay);
                    break;
            }
            if (downholeForm != null && downholeForm.ShowDialog(this) == DialogResult.OK)
            {
                this.dataGridView.Refresh();
            }
        }


        /// <summary>
        /// Requests for rows past the end of the store are ignored, which covers the moment between
        /// a store change and the RowCount update. The Index column shows a 1-based position, so
        /// row 0 displays 1.
        /// </summary>
        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DownholeStore displayList = CurrentStore;
            if (e.RowIndex >= displayList.Count) return;

            switch ((GridColumnMapping)e.ColumnIndex)
            {
                case GridColumnMapping.Index:
                    e.Value = e.RowIndex + 1;
                    break;
                case GridColumnMapping.Image:
                    e.Value = DisplayIcon(displayList[e.RowIndex].DownholeType);
                    break;
                case GridColumnMapping.Active:
                    e.Value = displayList[e.RowIndex].Active;
                    break;
                case GridColumnMapping.Offset:
                    e.Value = displayList[e.RowIndex].Offset;
                    break;
                case GridColumnMapping.Table:
                    e.Value = displayList[e.RowIndex].Table;
                    break;
                case GridColumnMapping.Field:
                    e.Value = displayList[e.RowIndex].Field;
                    break;
                case GridColumnMapping.Edit:
                    e.Value = Resources.SettingsSmall;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes edited cells back through EditableStore, so any edit renames the store to the
        /// custom label, and marks the changed display dirty. `row` holds the column index here.
        /// </summary>
        private void dataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= CurrentStore.Count) return;

            int index = e.RowIndex;
            int row = e.ColumnIndex;
            object value = e.Value;
            DownholeStore displayList = EditableStore;
            switch ((GridColumnMapping)row)
            {
                case GridColumnMapping.Active:
                    displayList[index].Active = (bool)value;
                    displayList[index].IsDirty = true;
                    break;
                case GridColumnMapping.Offset:
                    // The edited offset is converted with the current culture, matching how the
                    // numeric cell formats it.
                    displayList[index].Offset = Convert.ToDouble(value, System.Globalization.CultureInfo.CurrentCulture);
                    displayList[index].IsDirty = true;
                    break;
                case GridColumnMapping.Table:
                    // A table name is taken only when the project indexer finds it; ranged
                    // displays then recompute their min and max, and the editor opens once both
                    // table and field are set.
                    if (_drillholeProject[value.ToString()] != null)
                    {
                        displayList[index].Table = value.ToString();
                        displayList[index].IsDirty = true;
                        if (CurrentStore[index] is IDownholeDisplayRanged)
                        {
                            ((IDownholeDisplayRanged)CurrentStore[index]).UpdateMinMax();
                        }
                        if (displayList[index].Table != null && displayList[index].Table.Length > 0 &&
                            displayList[index].Field != null && displayList[index].Field.Length > 0)
                        {
                            ShowOptions(displayList[index]);
                        }
                    }
                    break;
                case GridColumnMapping.Field:
                    if (value != null)
                    {
                        displayList[index].Field = value.ToString();
                        displayList[index].IsDirty = true;
                        if (displayList[index] is IDownholeDisplayRanged)
                        {
                            ((IDownholeDisplayRanged)CurrentStore[index]).UpdateMinMax();
                        }
                        if (displayList[index].Table != null && displayList[index].Table.Length > 0 &&
                            displayList[index].Field != null && displayList[index].Field.Length > 0)
                        {
                            ShowOptions(displayList[index]);
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// For the Table and Field columns, draws the normal cell and then lays text over it: a
        /// grey hint when the value is empty, centred in the cell less 20 pixels on the right, or a
        /// red right-aligned marker when the table is not an assay table or the field is not in its
        /// table. Depth displays get the not-applicable hint instead of a prompt. Text is drawn
        /// only when the content foreground is requested, and any exception falls back to default
        /// painting.
        /// </summary>
        private void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            DownholeStore displayList = CurrentStore;
            if (e.RowIndex >= 0)
            {
                try
                {
                    switch ((GridColumnMapping)e.ColumnIndex)
                    {
                        case GridColumnMapping.Table:
                            if (displayList[e.RowIndex].Table == null ||
                                displayList[e.RowIndex].Table.Length == 0)
                            {
                                if ((e.PaintParts & DataGridViewPaintParts.ContentForeground) != 0)
                                {
                                    StringFormat format = new StringFormat();
                                    format.Alignment = StringAlignment.Center;
                                    format.LineAlignment = StringAlignment.Center;
                                    Rectangle rect = e.CellBounds;
                                    rect.Width = rect.Width - 20;

                                    e.Paint(e.ClipBounds, e.PaintParts);
                                    if (displayList[e.RowIndex].GetType() == typeof(DownholeDepthDisplay))
                                    {
                                        e.Graphics.DrawString(Resources.LabelNotApplicable, this.Font, SystemBrushes.GrayText, rect, format);
                                    }
                                    else
                                    {
                                        e.Graphics.DrawString(Resources.LabelSelectTable, this.Font, SystemBrushes.GrayText, rect, format);
                                    }
                                    e.Handled = true;
                                }
                            }
                            else if (Array.IndexOf(_assayTables, displayList[e.RowIndex].Table) == -1)
                            {
                                if ((e.PaintParts & DataGridViewPaintParts.ContentForeground) != 0)
                                {
                                    StringFormat format = new StringFormat();
                                    format.Alignment = StringAlignment.Far;
                                    format.LineAlignment = StringAlignment.Center;
                                    e.Paint(e.ClipBounds, e.PaintParts);
                                    e.Graphics.DrawString(Resources.LabelMissing, this.Font, Brushes.Red, e.CellBounds, format);
                                    e.Handled = true;
                                }
                            }
                            break;
                        case GridColumnMapping.Field:
                            if (displayList[e.RowIndex].Field == null ||
                                displayList[e.RowIndex].Field.Length == 0)
                            {
                                if ((e.PaintParts & DataGridViewPaintParts.ContentForeground) != 0)
                                {
                                    StringFormat format = new StringFormat();
                                    format.Alignment = StringAlignment.Center;
                                    format.LineAlignment = StringAlignment.Center;
                                    Rectangle rect = e.CellBounds;
                                    rect.Width = rect.Width - 20;
                                    e.Paint(e.ClipBounds, e.PaintParts);

                                    if (displayList[e.RowIndex].GetType() == typeof(DownholeDepthDisplay))
                                    {
                                        e.Graphics.DrawString(Resources.LabelNotApplicable, this.Font, SystemBrushes.GrayText, rect, format);
                                    }
                                    else
                                    {
                                        e.Graphics.DrawString(Resources.LabelSelectField, this.Font, SystemBrushes.GrayText, rect, format);
                                    }
                                    e.Handled = true;
                                }
                            }
                            else if (!IsFieldOfTable(displayList[e.RowIndex].Table, displayList[e.RowIndex].Field))
                            {
                                if ((e.PaintParts & DataGridViewPaintParts.ContentForeground) != 0)
                                {
                                    StringFormat format = new StringFormat();
                                    format.Alignment = StringAlignment.Far;
                                    format.LineAlignment = StringAlignment.Center;
                                    e.Paint(e.ClipBounds, e.PaintParts);
                                    e.Graphics.DrawString(Resources.LabelMissing, this.Font, Brushes.Red, e.CellBounds, format);
                                    e.Handled = true;
                                }
                            }
                            break;
                    }
                }
                catch
                {
                    e.Handled = false;
                }
            }
        }

        /// <summary>
        /// Empty table or field names return false without a lookup. Field lists are cached per
        /// table, but only non-empty ones, so a table with no fields is queried again on each call.
        /// </summary>
        private bool IsFieldOfTable(string table, string field)
        {
            if (table == null || table.Length == 0) return false;
            if (field == null || field.Length == 0) return false;
            string[] fieldList;
            if (_tableFieldLookup.Contains(table))
            {
                fieldList = (string[])_tableFieldLookup[table];
            }
            else
            {
                fieldList = _mapInfo.GetTableFieldArray(table);
                if (fieldList != null && fieldList.Length > 0)
                {
                    _tableFieldLookup.Add(table, fieldList);
                }
            }

            if (fieldList.Contains(field))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ranged displays show their type with the min and max display values; histograms are
        /// labelled "Bargraph" in that tooltip. Other displays show only their type.
        /// </summary>
        private void dataGridView_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (CurrentStore[e.RowIndex] is IDownholeDisplayRanged)
                {
                    if (CurrentStore[e.RowIndex].DownholeType.ToString() == "Histogram")
                    {
                        e.ToolTipText =
                          string.Format(CultureInfo.CurrentCulture, Resources.ToolTip_DownholeDisplayRanged_0_1_2, "Bargraph",
                                       ((IDownholeDisplayRanged)CurrentStore[e.RowIndex]).MinDisplayValue, ((IDownholeDisplayRanged)CurrentStore[e.RowIndex]).MaxDisplayValue);

                    }
                    else
                    {
                        e.ToolTipText =
                          string.Format(CultureInfo.CurrentCulture, Resources.ToolTip_DownholeDisplayRanged_0_1_2, CurrentStore[e.RowIndex].DownholeType,
                                       ((IDownholeDisplayRanged)CurrentStore[e.RowIndex]).MinDisplayValue, ((IDownholeDisplayRanged)CurrentStore[e.RowIndex]).MaxDisplayValue);
                    }
                }
                else
                {
                    e.ToolTipText =
                      string.Format(CultureInfo.CurrentCulture, Resources.ToolTip_DownholeDisplay_0, CurrentStore[e.RowIndex].DownholeType);
                }
            }
        }

        /// <summary>
        /// Only a click in the Edit column opens the editor; other columns rely on the grid's own
        /// editing.
        /// </summary>
        private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            if (e.RowIndex < 0)
            {
                return;
            }
            IDownholeDisplay downholeDisplay;
            int index = e.RowIndex;
            GridColumnMapping row = (GridColumnMapping)e.ColumnIndex;
            switch (row)
            {
                case GridColumnMapping.Edit:
                    downholeDisplay = EditableStore[index];
                    ShowOptions(downholeDisplay);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Double-clicking any cell except Offset opens the editor, leaving Offset to its numeric
        /// editor.
        /// </summary>
        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            if (e.ColumnIndex == (int)GridColumnMapping.Offset) return;
            int index = e.RowIndex;
            ShowOptions(EditableStore[index]);
        }

        /// <summary>
        /// Runs after the grid has dropped the row, resyncing RowCount with the store that
        /// UserDeletingRow has already shrunk.
        /// </summary>
        private void dataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            UpdateGrid();
        }

        /// <summary>
        /// Removes the display from the store before the grid deletes the row, then marks every
        /// later display dirty because each one has moved up one position.
        /// </summary>
        private void dataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            int row = e.Row.Index;
            var displayList = EditableStore;
            displayList.RemoveAt(row);
            while (row < displayList.Count)
            {
                displayList.Items[row].IsDirty = true;
                row++;
            }
        }

        /// <summary>
        /// Selected indices are sorted and removed from the highest down, so each removal leaves
        /// the lower indices valid; with rows 1 and 3 selected, 3 goes first and then 1. A removal
        /// that throws is skipped, and every remaining display is marked dirty.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (AlertUser(Resources.AskConfirmDelete, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                var displayList = EditableStore;
                List<int> rowIndices = new List<int>();
                foreach (DataGridViewRow row in this.dataGridView.SelectedRows)
                {
                    rowIndices.Add(row.Index);
                }
                rowIndices.Sort();
                for (int i = rowIndices.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        displayList.RemoveAt(rowIndices[i]);
                    }
                    catch
                    {
                    }
                }

                foreach (var item in displayList.Items)
                {
                    item.IsDirty = true;
                }

                dataGridView.ClearSelection();
                UpdateGrid();
            }
        }

        /// <summary>
        /// Column 3 is Offset; structure displays refuse an offset, so the edit is cancelled with
        /// an alert.
        /// </summary>
        private void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.ColumnIndex == 3)
            {
                var downholeDisplay = EditableStore[e.RowIndex];
                if (downholeDisplay.DownholeType == DownholeDisplayType.Structure)
                {
                    AlertUser(Resources.ErrorCannotSetOffset);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Handling the event with no action keeps the grid from showing its default data-error
        /// dialog.
        /// </summary>
        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            return;
        }

        private void listBoxSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            object selected = listBoxSections.SelectedItem;
        }

        /// <summary>
        /// Rebuilds the hole combo from the distinct HOLE_ID values in each selected section's "D"
        /// table, re-selecting the previous hole by value, or else the first entry.
        /// </summary>
        private void FillHoleIDPreviewList()
        {
            string holeID = null;
            if (comboBoxHoles.SelectedIndex != -1)
            {
                holeID = comboBoxHoles.SelectedItem.ToString();
            }
            comboBoxHoles.Items.Clear();
            foreach (var selectedSectionName in listBoxSections.SelectedItems)
            {
                string sectionName = selectedSectionName.ToString();
                string[] holeIDs = _mapInfo.GetTableFieldDistinctArray(sectionName + "D", "HOLE_ID");
                if (holeIDs != null)
                {
                    comboBoxHoles.Items.AddRange(holeIDs);
                }
            }
            if (holeID != null)
            {
                comboBoxHoles.SelectedItem = holeID;
            }
            else if (comboBoxHoles.Items.Count > 0)
            {
                comboBoxHoles.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds the preview only when the chosen hole sits in a different section, or differs
        /// from the hole last previewed; the old preview tables are closed before the new ones are
        /// created.
        /// </summary>
        private void comboBoxHoles_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (comboBoxHoles.SelectedItem != null)
            {
                string selectedID = comboBoxHoles.SelectedItem as string;
                MapInfoDrillholeSection section = GetSectionWithHoleID(selectedID);
                if (section != null)
                {
                    if (_previewSection == null || _previewSection.Name != section.Name || _previewHoleID != selectedID)
                    {
                        ClosePreview(_previewTables);
                        _previewTables = RecreatePreview(PREVIEW_NAME, section, selectedID);
                        _previewSection = section;
                        _previewHoleID = selectedID;
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the preview when a hole is chosen and preview tables exist; with no hole chosen
        /// it switches to the section tab and alerts.
        /// </summary>
        private void buttonRefreshPreview_Click(object sender, EventArgs e)
        {
            if (comboBoxHoles.SelectedItem != null)
            {
                if (_previewTables != null)
                {
                    UpdatePreview();
                }
            }
            else
            {
                tabControl.SelectedTab = tabPageSection;
                AlertUser(Resources.ErrorSelectCollarAndSectionForPreview);
            }
        }

        /// <summary>
        /// Checked shows the preview at its natural size; unchecked stretches it to the box.
        /// </summary>
        private void checkOneToOne_CheckedChanged(object sender, EventArgs e)
        {
            if (checkOneToOne.Checked)
            {
                pictureBoxPreview.ImageSizeMode = SizeMode.Normal;
            }
            else
            {
                pictureBoxPreview.ImageSizeMode = SizeMode.Stretch;
            }
        }

        // The grid's icon for each kind of display.
        private static Image DisplayIcon(DownholeDisplayType type)
        {
            switch (type)
            {
                case DownholeDisplayType.Depth: return Resources.DownholeDepth;
                case DownholeDisplayType.Histogram: return Resources.DownholeHistogram;
                case DownholeDisplayType.Linegraph: return Resources.DownholeLinegraph;
                case DownholeDisplayType.Text: return Resources.DownholeText;
                case DownholeDisplayType.Structure: return Resources.DownholeStructure;
                case DownholeDisplayType.TraceShade: return Resources.DownholeTraceshade;
                default: return null;
            }
        }

        /// <summary>
        /// Returns a section object for the first selected section whose "D" table lists the hole,
        /// or null when none does.
        /// </summary>
        private MapInfoDrillholeSection GetSectionWithHoleID(string holeID)
        {

            foreach (object selectedSectionName in listBoxSections.SelectedItems)
            {
                string[] holeIDs = _mapInfo.GetTableFieldDistinctArray(selectedSectionName + "D", "HOLE_ID");
                if (holeIDs.Contains(holeID))
                {
                    return new MapInfoDrillholeSection(_drillholeProject, selectedSectionName.ToString());
                }
            }
            return null;
        }

        /// <summary>
        /// With no list, closes a fixed set of preview names: the "A" and "D" tables and the
        /// numbered ones 1 to 6, so any tables left under those names are closed before new ones
        /// are built. With a list, closes exactly the names given.
        /// </summary>
        private void ClosePreview(string[] previewTables)
        {
            if (previewTables == null)
            {

                _mapInfo.CloseTable("PreviewDownholeA");
                _mapInfo.CloseTable("PreviewDownholeD");
                _mapInfo.CloseTable("PreviewDownhole1");
                _mapInfo.CloseTable("PreviewDownhole2");
                _mapInfo.CloseTable("PreviewDownhole3");
                _mapInfo.CloseTable("PreviewDownhole4");
                _mapInfo.CloseTable("PreviewDownhole5");
                _mapInfo.CloseTable("PreviewDownhole6");
            }
            else
            {
                foreach (string item in previewTables)
                {
                    _mapInfo.CloseTable(item);
                }
            }
        }

        /// <summary>
        /// Builds one preview table per section file, named from the base name plus the source
        /// table's last character, so "XS1D" gives "PreviewDownholeD" and "XS12" gives
        /// "PreviewDownhole2". "A" tables are filtered on ID with a fixed value, "D" tables on
        /// HOLE_ID, and all others on HOLE_ID and FROM below `_previewMaxHoleLength`. Only queries
        /// that succeed are saved and returned.
        /// </summary>
        private string[] RecreatePreview(string previewSection,
           MapInfoDrillholeSection section, string holeID)
        {

            List<string> previewTables = new List<string>();
            // Doubling embedded double quotes keeps the hole ID inside the quoted string literal,
            // so A"1 is written as A""1.
            string quotedHoleID = holeID == null ? null : holeID.Replace("\"", "\"\"");

            for (int i = 0; i < section.Files.Length; i++)
            {
                string tableName = _mapInfo.GetTablePathTableName(section.Files[i]);

                string previewTableName = string.Format("{0}{1}",
                    previewSection, tableName[tableName.Length - 1]);

                string query;
                if (tableName[tableName.Length - 1] == 'A')
                {
                    query = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = {2}",
                        tableName, "ID", -10);

                    if (_mapInfo.CreateTableQuery(query, previewTableName))
                    {
                        SaveTableQueryCopy(previewSection, tableName, previewTableName);
                        previewTables.Add(previewTableName);
                    }
                }
                else if (tableName[tableName.Length - 1] == 'D')
                {
                    query = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = \"{2}\"",
                     tableName, "HOLE_ID", quotedHoleID);

                    if (_mapInfo.CreateTableQuery(query, previewTableName))
                    {
                        SaveTableQueryCopy(previewSection, tableName, previewTableName);
                        previewTables.Add(previewTableName);
                    }
                }
                else
                {
                    query = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM {0} WHERE {1} = \"{2}\" AND {3} < {4}",
                tableName, "HOLE_ID", quotedHoleID, "FROM", _previewMaxHoleLength);

                    if (_mapInfo.CreateTableQuery(query, previewTableName))
                    {
                        SaveTableQueryCopy(previewSection, tableName, previewTableName);
                        previewTables.Add(previewTableName);
                    }
                }
            }
            return previewTables.ToArray();
        }

        /// <summary>
        /// Reads the source table's metadata first, saves the query result to a .tab file in the
        /// temp folder, and reopens it under the same name so that name refers to the saved file.
        /// It then records the preview base name under the section-name metadata key and writes the
        /// metadata onto it. If the save fails, the query table is left as it is.
        /// </summary>
        private void SaveTableQueryCopy(string previewSection, string tableName, string previewTableName)
        {
            string saveTablePath;
            Hashtable metadata = _mapInfo.GetTableMetadata(tableName);
            saveTablePath = Path.Combine(_mapInfo.GetTempDirectory(), string.Format("{0}.tab", previewTableName));
            if (_mapInfo.SaveTableAs(previewTableName, saveTablePath))
            {
                metadata["\\Discover\\xsects\\name"] = previewSection;
                _mapInfo.CloseTable(previewTableName);
                _mapInfo.OpenTableAs(saveTablePath, previewTableName);
                _mapInfo.SetTableMetadata(previewTableName, metadata, @"\", false);
            }
        }

        /// <summary>
        /// Renders every display in the current store into the preview box.
        /// </summary>
        private bool UpdatePreview()
        {
            return Util.UpdatePreview(this.pictureBoxPreview, this.CurrentStore.Items.ToArray());
        }

        private void pictureBoxPreview_Click(object sender, EventArgs e)
        {
            Util.UpdatePreviewBitmap(pictureBoxPreview);
        }

        /// <summary>
        /// Rows are moved in ascending order so that a block moves as a unit; rows 2 and 3 end at 1
        /// and 2. MoveUp returns false for a row that cannot move, and that row's selection is left
        /// alone. Both swapped displays are marked dirty.
        /// </summary>
        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                List<int> selected = new List<int>();
                foreach (DataGridViewRow item in dataGridView.SelectedRows)
                {
                    selected.Add(item.Index);
                }
                selected.Sort();
                var displayList = EditableStore;
                foreach (int selectedIndex in selected)
                {
                    if (displayList.MoveUp(selectedIndex))
                    {
                        displayList[selectedIndex].IsDirty = true;
                        displayList[selectedIndex - 1].IsDirty = true;
                        dataGridView.Rows[selectedIndex].Selected = false;
                        dataGridView.Rows[selectedIndex - 1].Selected = true;
                    }
                }
                UpdateGrid();
            }
        }

        /// <summary>
        /// Rows are moved from the highest index down for the same reason; rows 2 and 3 end at 3
        /// and 4.
        /// </summary>
        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedRows.Count > 0)
            {
                List<int> selected = new List<int>();
                foreach (DataGridViewRow item in dataGridView.SelectedRows)
                {
                    selected.Add(item.Index);
                }
                selected.Sort();
                selected.Reverse();
                var displayList = EditableStore;
                foreach (int selectedIndex in selected)
                {
                    if (displayList.MoveDown(selectedIndex))
                    {
                        displayList[selectedIndex].IsDirty = true;
                        displayList[selectedIndex + 1].IsDirty = true;
                        dataGridView.Rows[selectedIndex].Selected = false;
                        dataGridView.Rows[selectedIndex + 1].Selected = true;
                    }
                }
                UpdateGrid();
            }
        }

        /// <summary>
        /// While the worker runs, a user close is refused with a prompt, and any other close reason
        /// requests an abort and lets the close go ahead. Otherwise the form's settings are saved,
        /// and the settings folder is exported when anything was applied, saved or removed.
        /// </summary>
        private void FormDownholeData_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    AlertUser(Resources.ClosingFormPrompt);
                    e.Cancel = true;
                }
                else
                {
                    this.progressBar.IsAborting = true;
                }
                return;
            }
            SaveGalronoSettings(Properties.Settings.Default);

            if (_settingsDirty)
            {
                Util.ExportDiscoverCfg(this.SavedSettingsPath);
            }
        }

        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            UpdateDataGridViewSelectionDependentControls(dataGridView.SelectedRows.Count);
        }

        /// <summary>
        /// Move and delete need at least one selected row.
        /// </summary>
        private void UpdateDataGridViewSelectionDependentControls(int numSelected)
        {
            var enabled = (numSelected != 0);
            buttonMoveUp.Enabled = enabled;
            buttonMoveDown.Enabled = enabled;
            buttonDelete.Enabled = enabled;
        }

        private void splitContainer_Click(object sender, EventArgs e)
        {
            ShowHidePanel(null);
        }

        /// <summary>
        /// Null toggles the sections panel, while true or false forces a state; the call returns
        /// when the panel already matches. The panel width is remembered before it collapses, and
        /// the form shrinks or grows by that amount: with a 180-pixel panel, an 800-pixel form
        /// becomes 620.
        /// </summary>
        private void ShowHidePanel(bool? show)
        {
            var isShow = !splitContainer.Panel2Collapsed;
            if (show == null) show = splitContainer.Panel2Collapsed;
            if (isShow == show) return;

            if (splitContainer.Panel2.Width > 0)
            {
                this._sizeChange = splitContainer.Panel2.Width;
            }

            splitContainer.Panel2Collapsed = !show.Value;

            if (splitContainer.Panel2Collapsed)
            {
                buttonTogglePanel.Text = Resources.LabelShow;
                this.Width = this.Width - this._sizeChange;
            }
            else
            {
                buttonTogglePanel.Text = Resources.LabelHide;
                this.Width = this.Width + this._sizeChange;
            }
        }

        private void buttonTogglePanel_Click(object sender, EventArgs e)
        {
            ShowHidePanel(null);
        }

        /// <summary>
        /// Keeps the form at least 635 by 293, with the width limit reduced by the remembered panel
        /// width while the panel is collapsed. Setting Size raises another resize, so the base
        /// handler is skipped on the pass that clamps.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (splitContainer != null)
            {
                Size minSize;
                if (splitContainer.Panel2Collapsed)
                {
                    minSize = new Size(635 - this._sizeChange, 293);
                }
                else
                {
                    minSize = new Size(635, 293);
                }
                if (this.Size.Width < minSize.Width || this.Size.Height < minSize.Height)
                {
                    Size actualSize = this.Size;
                    if (actualSize.Width < minSize.Width)
                    {
                        actualSize.Width = minSize.Width;
                    }
                    if (actualSize.Height < minSize.Height)
                    {
                        actualSize.Height = minSize.Height;
                    }
                    this.Size = actualSize;
                    return;
                }
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Stores the new scale through BaseScale, then re-stamps the displays without their own
        /// scale when the store's global scale still differs.
        /// </summary>
        private void numericMapScale_ValueChanged(object sender, EventArgs e)
        {
            BaseScale = (double)numericMapScale.Value;
            if (CurrentStore.GlobalScale != BaseScale)
            {
                SetScale(EditableStore, BaseScale);
            }
        }

        /// <summary>
        /// Loads a saved setting chosen in the tree selector into the current store object. Every
        /// loaded display is marked dirty, and the default depth annotation is added first only
        /// when the loaded setting has no depth display of its own.
        /// </summary>
        private void buttonOpenSetting_Click(object sender, EventArgs e)
        {
            FormTreeSelector f = new FormTreeSelector();
            f.AvailableSections = listBoxSections.Items.Cast<string>();
            f.ShowButtonPanel = false;
            f.ShowOK = false;
            f.ShowApply = true;

            if (f.ShowDialog(this) == DialogResult.OK)
            {
                var hasDepthDisplay = false;
                foreach (IDownholeDisplay item in f.SelectedStore.Items)
                {
                    item.IsDirty = true;
                    if (typeof(DownholeDepthDisplay) == item.GetType())
                    {
                        hasDepthDisplay = true;
                    }
                }
                CurrentStore.Clear();
                DownholeDepthDisplay defaultAnnotation = null;
                if (!hasDepthDisplay)
                {
                    defaultAnnotation = Galrono.Drillholes.Downhole.Util.LoadDefaultAnnotation(_drillholeProject, false);
                    if (null != defaultAnnotation)
                    {
                        CurrentStore.Add(defaultAnnotation);
                    }
                }

                CurrentStore.AddRange(f.SelectedStore.Items);
                this.UpdateGrid();
            }
        }

        /// <summary>
        /// Opens the tree selector in delete-only mode on the current store; the settings are
        /// marked dirty whatever the user did.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            FormTreeSelector f = new FormTreeSelector();
            f.SelectedStore = _settings;
            f.ShowRename = false;
            f.ShowNewFolder = false;
            f.ShowImport = false;
            f.ShowSystemSettings = false;
            f.ShowOK = false;
            f.ShowDelete = false;
            f.ShowButtonPanel = false;
            f.ShowDelete2 = true;
            f.Text = Resources.LabelDeleteSettings;

            f.ShowDialog(this);

            _settingsDirty = true;
        }

        /// <summary>
        /// Leading backslashes are trimmed from the entered name, which is formatted into a file
        /// name in the saved-settings folder. The store takes the file's name without its
        /// extension, and the name box changes only when the save succeeds; the dirty flag is set
        /// even when the dialog is cancelled.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            FormTreeSelector f = new FormTreeSelector();
            f.SelectedStore = _settings;
            f.ShowImport = false;
            f.ShowSystemSettings = false;
            f.ShowNewName = true;
            f.NewName = Resources.ItemDefaultNewStoreName;
            f.Text = Resources.LabelSaveSettings;
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                string filename;
                filename = f.NewName.TrimStart('\\');
                filename = Path.Combine(SavedSettingsPath, string.Format(CultureInfo.CurrentCulture, Resources.ItemDownholeFile_0, filename));
                var downholeStore = CurrentStore;
                downholeStore.Name = Path.GetFileNameWithoutExtension(filename);
                if (Galrono.Drillholes.Downhole.Util.SaveToXML(CurrentStore, filename))
                {
                    textBoxSetting.Text = downholeStore.Name;
                }
            }
            _settingsDirty = true;
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            Help.ShowHelp(this, this._mapInfo.HelpPath(), HelpNavigator.TopicId, "601032");
        }

        /// <summary>
        /// Runs on the worker thread. The drillhole cache must be ready before the engine applies
        /// the displays; when it is not, the result is false and the run is marked cancelled.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (crtRefresh.ReadyCache())
            {
                var parameters = e.Argument as DownholeDisplayParameters;
                DownholeDisplayEngine engine = parameters.Engine;
                e.Result = engine.ApplySectionDownholeData(parameters.SectionNames,
                                    parameters.ResetDirty, parameters.RegenerateAll, parameters.MultipleLayers,
                                    parameters.ProgressCallback, parameters.Settings);
            }
            else
            {
                e.Result = false;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs back on the UI thread. Result is read only when the run was not cancelled and did
        /// not fail, since RunWorkerCompletedEventArgs throws when Result is read in either case. A
        /// false result just restores the controls; only an exception is shown to the user.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool result = false;
            if (!e.Cancelled && e.Error == null)
            {
                result = (bool)e.Result;
            }
            if (result)
            {
                DownholeDisplayApplied(CurrentStore, result);
            }
            //	Hide progress bar
            progressBar.Visible = false;
            progressBar.IsAborting = false;
            panelBottomExtra.Visible = true;
            okBtn.Visible = true;
            crtRefresh.Visible = true;
            cancelBtn.Text = Resources.CloseButtonText;

            if (e.Error != null)
            {
                AlertUser(e.Error.ToString());
            }
        }

        #endregion Event Handlers
    }
}
