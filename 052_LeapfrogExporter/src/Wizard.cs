/*
 * Runs a five-step export wizard over the tables of one map window. The first step sets the output
 * folder, project name, target projection and output formats; the next four pick vector tables,
 * grids, grids to render as images, and images. Wizard_Load collects the map's tables and sorts
 * them into the selection lists, and btnOK_Click and btnBack_Click move between the tab pages. The
 * final OK calls doProcessing, which validates the choices into shared fields and starts a
 * BackgroundWorker. The worker exports each table through native utility calls, records outputs in
 * m_listProcessOut and a failure in m_nError, and a UI timer reads the progress fields it updates.
 * On completion the map's extent is reprojected, a project XML file listing the outputs is
 * written, and an error or success message is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using System.IO;
using Galrono.Core.Geometry;
using System.Threading;
using Galrono.Export.ProcessTables;
using Galrono.Export.ProcessTables.UI;
using LeapfrogExporter.Properties;
using Galrono.CHelperUtilities;
using SynelinExporter;
using System.Linq;

namespace LeapfrogExporter
{
    /// <summary>
    /// Progress fields such as m_nTaskCurrent, m_nPercentageTask and m_nError are written on the
    /// worker thread and read on the UI thread by timer_Tick and the completion handler. m_bHalt
    /// goes the other way: Cancel sets it on the UI thread, and the worker loop and MyCallback read
    /// it.
    /// </summary>
    public class Wizard : UtilityForm
    {

        #region Used for UI multi-tab
        #region Tabs

        /// <summary>
        /// Page indices in the same order the tab pages are added to mainTabControl. The Next and
        /// Back handlers step _currentTabIndex by one, so these values must stay consecutive and in
        /// this order.
        /// </summary>
        private const int PROJECT_TAB = 0;
        private const int VECTOR_TAB = 1;
        private const int GRID_TAB = 2;
        private const int GRID_IMAGE_TAB = 3;
        private const int IMAGE_TAB = 4;

        /// <summary>
        /// Timer period in milliseconds. The same value, 100, is also used as the upper limit for
        /// the resample percentage and for the overall progress value.
        /// </summary>
        private const int TIMER_INTERVAL = 100;

        /// <summary>
        /// The page currently shown. The tab headers are hidden, so only the OK and Back handlers
        /// change this.
        /// </summary>
        private int _currentTabIndex = PROJECT_TAB;

        #endregion
        /// <summary>
        /// Id of the map window whose tables are exported. It stays 0 when the window-choice dialog
        /// is cancelled, and that makes Wizard_Load skip all loading.
        /// </summary>
        private int _activeMapperWindowID;

        #endregion

        #region Member variables
        /// <summary>
        /// The directory output where new tables are saved.
        /// </summary>
        string m_sDirectoryOut = "";

        /// <summary>
        /// The output coordinate system/projection used for saved tables.
        /// </summary>
        string m_sProcessCoordSysDst;

        /// <summary>
        /// The output format for grids. One of: 
        /// "asc", "grd", or "ers"
        /// </summary>
        string m_sGridExt;

        /// <summary>
        /// The output format for images.
        /// </summary>
        string m_sImageExt;

        /// <summary>
        /// Interpolation type for reprojection.
        /// </summary>
        int m_nInterpolationMethod = 0;

        /// <summary>
        /// Used with images, the color that eminates as 'no-data'
        /// </summary>
        int m_nNullRGB;

        /// <summary>
        /// Used with images, to the opacity of the no-data color.
        /// </summary>
        int m_nNullOpacity;

        /// <summary>
        /// Should this application perform a reprojection with a grid shift.
        /// </summary>
        bool m_bGridShiftRequested;

        /// <summary>
        /// The resample percentage applied to grids and images.
        /// </summary>
        int m_nResamplePercent;

        /// <summary>
        /// The source input tables prior to reprojection.
        /// </summary>
        List<Galrono.Export.ProcessTables.TableInfo> m_listProcess;

        /// <summary>
        /// The reprojected output tables from reprojection.
        /// </summary>
        List<Galrono.Export.ProcessTables.TableInfo> m_listProcessOut = new List<Galrono.Export.ProcessTables.TableInfo>();

        /// <summary>
        /// The number of files to be processed.
        /// </summary>
        int m_nTaskTotal = 0;

        /// <summary>
        /// The index of the active file being processed.
        /// </summary>
        int m_nTaskCurrent = 0;

        /// <summary>
        /// The last error received during reprojection.
        /// </summary>
        int m_nError = 0;

        /// <summary>
        /// Whether the user has signaled to stop file processing.
        /// </summary>
        bool m_bHalt = false;

        /// <summary>
        /// Whether files are being reprojected currently.
        /// </summary>
        bool m_bInProcessing = false;

        /// <summary>
        /// What percentage of the current file has been reprojected.
        /// </summary>
        int m_nPercentageTask = 0;

        /// <summary>
        /// What percentage of all files have been reprojected.
        /// </summary>
        int m_nPercentageAll = 0;
        
        /// <summary>
        /// File-wise message log.
        /// </summary>
        List<string> listMessageLog = new List<string>();

        /// <summary>
        /// Timer used to poll the background worker for status information.
        /// </summary>
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Table picked in the vector list when exactly one is selected, otherwise null. The
        /// field-selection button edits this table's fields.
        /// </summary>
        private TableInfo selectedVector = null;

        private BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Temporary folder taken from the map connection. It holds split vector files and
        /// intermediate grid images.
        /// </summary>
        private string m_sTempDir;
        #endregion
        #region Constructors
        public Wizard()
        {
            InitializeComponent();
            // Wizard_Load and all export code call through _mapInfo, so it is set here, before the
            // form loads.
            _mapInfo = new Galrono.MIConnection(true, true);
            base.ConnectMapInfo(true);

            btnBack.Visible = false;
            UpdateTitleBar(Resources.PROJECT_HEADER);
            // Flat buttons with a one-pixel fixed item height hide the tab headers, so the user
            // can change pages only through Next and Back.
            mainTabControl.Appearance = TabAppearance.FlatButtons;
            mainTabControl.ItemSize = new Size(0, 1);
            mainTabControl.SizeMode = TabSizeMode.Fixed;

            // The timer runs for the whole life of the form. timer_Tick returns at once unless an
            // export is in progress.
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = TIMER_INTERVAL;
            timer.Enabled = true;
            timer.Start();

            // Cancellation support is switched on here, but stopping is driven by m_bHalt, which
            // the export loop and MyCallback check.
            backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
        }

        /// <summary>
        /// Picks the map window, fills the selection lists, sets the default project path and name,
        /// and copies the window's projection into the reprojection options. With exactly one map
        /// window it is used directly. Otherwise the user chooses one; cancelling closes the form
        /// and leaves _activeMapperWindowID at 0.
        /// </summary>
        private void Wizard_Load(object sender, EventArgs e)
        {
            m_sTempDir = _mapInfo.GetTempDirectory();
            string[] sapszMapNames;
            int[] panMapperIds;
            _mapInfo.GetMapperArray(out sapszMapNames, out panMapperIds);

            // When there are no map windows at all, this also goes to the chooser dialog, which
            // then receives empty arrays.
            if (sapszMapNames.Length == 1)
            {
                _activeMapperWindowID = panMapperIds[0];
            }
            else
            {
                MapperWindows dlg = new MapperWindows();
                dlg.LoadMapWindows(sapszMapNames, panMapperIds);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _activeMapperWindowID = dlg.GetSelectedMapWindowIndex;
                }
                else
                {
                    this.Close();
                }
            }

            // Skips everything below after a cancelled choice.
            if (_activeMapperWindowID > 0)
            {
                LoadByMapperId(_activeMapperWindowID);

                // The tables are loaded a second time here, separately from LoadByMapperId, to
                // read the first table's name and the grid names.
                TableInfoLoader loader = new TableInfoLoader(_mapInfo);
                var infos = loader.Load(_activeMapperWindowID);

                // ValidateUserInput saves the last used output folder to settings. The temp
                // directory is the fallback when no folder has been saved yet.
                if (string.IsNullOrEmpty(Settings.Default.TableExportTempPath))
                {
                    Project.ProjectPath = _mapInfo.GetTempDirectory();
                }
                else
                {
                    Project.ProjectPath = Settings.Default.TableExportTempPath;
                }


                // With no tables, the path becomes the root of drive C and the project name keeps
                // its designer value, an empty string. Otherwise the first table's name becomes
                // the project name.
                if(infos.Count == 0)
                {
                    Project.ProjectPath = @"c:\";
                }
                else
                {
                    var info = infos[0];
                    var name = info.TableName;
                    var file = info.PathFileTAB;
                    var path = Path.GetDirectoryName(file);
                    
                    Project.ProjectName = name;
                }



                string strInputProjection, strInputProjectionNice;

                // The map window's coordinate system becomes both the original projection and the
                // default target projection.
                strInputProjection = _mapInfo.GetMapperCoordSys(_activeMapperWindowID, out strInputProjectionNice);
                if (strInputProjection != null && strInputProjection.Length > 0)
                {
                    CUtilities.STRINGBUFFER strCategory = new CUtilities.STRINGBUFFER();
                    CUtilities.STRINGBUFFER strMember = new CUtilities.STRINGBUFFER();

                    // A result of 1 means the coordinate system string was found in a category
                    // list. Its category and member are then selected in the options control, and
                    // the member text replaces the nice name.
                    int nResult = CUtilities.ETCS_FindCoordSys(strInputProjection, ref strCategory, ref strMember);
                    if (nResult == 1)
                    {
                        ReprojectOptions.setCategoryMember(strCategory.szText, strMember.szText);
                        strInputProjectionNice = strMember.szText;
                    }
                }

                ReprojectOptions.OriginalProjectionNiceName = strInputProjectionNice;
                ReprojectOptions.ProjectionCoordSys = strInputProjection;
                ReprojectOptions.ProjectionNiceName = strInputProjectionNice;

                // Only non-image rasters are offered in the grid combo box. The first one is
                // preselected when any exist.
                cboSelectGrid.Items.Clear();
                int n = 0;
                foreach (TableInfo tabinfo in infos)
                {
                    if (!(tabinfo is TableInfoRaster))
                        continue;
                    TableInfoRaster tableinfo = (TableInfoRaster)tabinfo;
                    if (tableinfo.bImage)
                        continue;
                    cboSelectGrid.Items.Add(tableinfo.TableName);
                    n++;
                }
                if (n > 0)
                    cboSelectGrid.SelectedIndex = 0;

                // The vector list's selection change is hooked only after a window was chosen and
                // the lists were filled.
                lstSelectTablesForVector.SelectedTablesListSelectChanged += this.lstSelectTablesForVector_SelectedTablesListSelectChanged;
            }
        }

        /// <summary>
        /// A single selection enables field editing for the table at e.Index in SelectedTables. Any
        /// other selection disables the button and clears selectedVector.
        /// </summary>
        private void lstSelectTablesForVector_SelectedTablesListSelectChanged(object sender, STLSCEventArgs e)
        {
            var selected = e.Index;
            if (e.IsSingle)
            {
                btnFieldSelect.Enabled = true;
                selectedVector = lstSelectTablesForVector.SelectedTables.ElementAt(selected); 
            }
            else
            {
                btnFieldSelect.Enabled = false;
                selectedVector = null; 
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }
        #endregion
            #region Event Handlers

        /// <summary>
        /// Information about getting additional help for this dialog.
        /// </summary>
        private void helpBtn_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId,
                "601078");
        }

        /// <summary>
        /// Makes necessary changes to the title bar for the UI.
        /// </summary>
        private void UpdateTitleBar(string newTitle, Image image = null)
        {
            // A null image falls back to the default thumbnail, which the constructor and the
            // first page use.
            image = image ?? Resources._thumb_157448;
            brandedTitleBar.Description = newTitle;
            brandedTitleBar.Refresh();
            brandedTitleBar.ImageWidth = image.Width;
            brandedTitleBar.Image = image ?? Resources._thumb_157448;
            brandedTitleBar.Invalidate();
        }
        #endregion
        #region Windows Forms Design Code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It builds the five tab pages, footer buttons and title bar, applies
        /// localized resources, and wires the OK, Back, Cancel, field-select, help and Load
        /// handlers. The reprojection control starts with a non-earth metre coordinate system,
        /// which Wizard_Load replaces with the map window's.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Wizard));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.ProjectTabItem = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.OutputOptions = new SynelinExporter.OutputOptions();
            this.grpReprojectionOptions = new System.Windows.Forms.GroupBox();
            this.ReprojectOptions = new LeapfrogExporter.ReprojectOptions();
            this.grpProject = new System.Windows.Forms.GroupBox();
            this.Project = new LeapfrogExporter.Project();
            this.VectorTabItem = new System.Windows.Forms.TabPage();
            this.btnFieldSelect = new System.Windows.Forms.Button();
            this.lstSelectTablesForVector = new SynelinExporter.SelectAvailableTables();
            this.GridTabItem = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cboSelectGrid = new System.Windows.Forms.ComboBox();
            this.lblSelectGrid = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lstSelectTablesGG = new SynelinExporter.SelectAvailableTables();
            this.GridImageTabItem = new System.Windows.Forms.TabPage();
            this.lstSelectTablesGI = new SynelinExporter.SelectAvailableTables();
            this.ImageTabItem = new System.Windows.Forms.TabPage();
            this.panelImage = new System.Windows.Forms.Panel();
            this.lstSelectTablesImage = new SynelinExporter.SelectAvailableTables();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.progressBarAll = new System.Windows.Forms.ProgressBar();
            this.btnBack = new System.Windows.Forms.Button();
            this.panelTitleBar = new System.Windows.Forms.Panel();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.panelMain.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.ProjectTabItem.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpReprojectionOptions.SuspendLayout();
            this.grpProject.SuspendLayout();
            this.VectorTabItem.SuspendLayout();
            this.GridTabItem.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.GridImageTabItem.SuspendLayout();
            this.ImageTabItem.SuspendLayout();
            this.panelImage.SuspendLayout();
            this.panelFooter.SuspendLayout();
            this.panelTitleBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // _warningProvider
            // 
            resources.ApplyResources(this._warningProvider, "_warningProvider");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.SystemColors.Control;
            this.panelMain.Controls.Add(this.mainTabControl);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.ProjectTabItem);
            this.mainTabControl.Controls.Add(this.VectorTabItem);
            this.mainTabControl.Controls.Add(this.GridTabItem);
            this.mainTabControl.Controls.Add(this.GridImageTabItem);
            this.mainTabControl.Controls.Add(this.ImageTabItem);
            resources.ApplyResources(this.mainTabControl, "mainTabControl");
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            // 
            // ProjectTabItem
            // 
            this.ProjectTabItem.BackColor = System.Drawing.SystemColors.Control;
            this.ProjectTabItem.Controls.Add(this.groupBox1);
            this.ProjectTabItem.Controls.Add(this.grpReprojectionOptions);
            this.ProjectTabItem.Controls.Add(this.grpProject);
            resources.ApplyResources(this.ProjectTabItem, "ProjectTabItem");
            this.ProjectTabItem.Name = "ProjectTabItem";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.OutputOptions);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // OutputOptions
            // 
            resources.ApplyResources(this.OutputOptions, "OutputOptions");
            this.OutputOptions.Name = "OutputOptions";
            // 
            // grpReprojectionOptions
            // 
            resources.ApplyResources(this.grpReprojectionOptions, "grpReprojectionOptions");
            this.grpReprojectionOptions.Controls.Add(this.ReprojectOptions);
            this.grpReprojectionOptions.Name = "grpReprojectionOptions";
            this.grpReprojectionOptions.TabStop = false;
            // 
            // ReprojectOptions
            // 
            resources.ApplyResources(this.ReprojectOptions, "ReprojectOptions");
            this.ReprojectOptions.Interpolation = 0;
            this.ReprojectOptions.Name = "ReprojectOptions";
            this.ReprojectOptions.OriginalProjectionNiceName = "";
            this.ReprojectOptions.ProjectionCoordSys = "NonEarth Units \"m\" Bounds (-10000000,-10000000) (10000000,10000000)";
            this.ReprojectOptions.ProjectionNiceName = "Non-Earth (meters)";
            // 
            // grpProject
            // 
            resources.ApplyResources(this.grpProject, "grpProject");
            this.grpProject.Controls.Add(this.Project);
            this.grpProject.Name = "grpProject";
            this.grpProject.TabStop = false;
            // 
            // Project
            // 
            resources.ApplyResources(this.Project, "Project");
            this.Project.Name = "Project";
            this.Project.ProjectName = "";
            this.Project.ProjectPath = "";
            // 
            // VectorTabItem
            // 
            this.VectorTabItem.BackColor = System.Drawing.SystemColors.Control;
            this.VectorTabItem.Controls.Add(this.btnFieldSelect);
            this.VectorTabItem.Controls.Add(this.lstSelectTablesForVector);
            resources.ApplyResources(this.VectorTabItem, "VectorTabItem");
            this.VectorTabItem.Name = "VectorTabItem";
            // 
            // btnFieldSelect
            // 
            resources.ApplyResources(this.btnFieldSelect, "btnFieldSelect");
            this.btnFieldSelect.Image = global::LeapfrogExporter.Properties.Resources.table_column_preferences;
            this.btnFieldSelect.Name = "btnFieldSelect";
            this._toolTip.SetToolTip(this.btnFieldSelect, resources.GetString("btnFieldSelect.ToolTip"));
            this.btnFieldSelect.UseVisualStyleBackColor = true;
            this.btnFieldSelect.Click += new System.EventHandler(this.btnFieldSelect_Click);
            // 
            // lstSelectTablesForVector
            // 
            this.lstSelectTablesForVector.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.lstSelectTablesForVector, "lstSelectTablesForVector");
            this.lstSelectTablesForVector.Name = "lstSelectTablesForVector";
            // 
            // GridTabItem
            // 
            this.GridTabItem.BackColor = System.Drawing.SystemColors.Control;
            this.GridTabItem.Controls.Add(this.panel3);
            this.GridTabItem.Controls.Add(this.panel4);
            resources.ApplyResources(this.GridTabItem, "GridTabItem");
            this.GridTabItem.Name = "GridTabItem";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.Control;
            this.panel3.Controls.Add(this.cboSelectGrid);
            this.panel3.Controls.Add(this.lblSelectGrid);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // cboSelectGrid
            // 
            resources.ApplyResources(this.cboSelectGrid, "cboSelectGrid");
            this.cboSelectGrid.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSelectGrid.FormattingEnabled = true;
            this.cboSelectGrid.Name = "cboSelectGrid";
            // 
            // lblSelectGrid
            // 
            resources.ApplyResources(this.lblSelectGrid, "lblSelectGrid");
            this.lblSelectGrid.Name = "lblSelectGrid";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.Control;
            this.panel4.Controls.Add(this.lstSelectTablesGG);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // lstSelectTablesGG
            // 
            resources.ApplyResources(this.lstSelectTablesGG, "lstSelectTablesGG");
            this.lstSelectTablesGG.Name = "lstSelectTablesGG";
            // 
            // GridImageTabItem
            // 
            this.GridImageTabItem.Controls.Add(this.lstSelectTablesGI);
            resources.ApplyResources(this.GridImageTabItem, "GridImageTabItem");
            this.GridImageTabItem.Name = "GridImageTabItem";
            this.GridImageTabItem.UseVisualStyleBackColor = true;
            // 
            // lstSelectTablesGI
            // 
            resources.ApplyResources(this.lstSelectTablesGI, "lstSelectTablesGI");
            this.lstSelectTablesGI.Name = "lstSelectTablesGI";
            // 
            // ImageTabItem
            // 
            this.ImageTabItem.BackColor = System.Drawing.SystemColors.Control;
            this.ImageTabItem.Controls.Add(this.panelImage);
            resources.ApplyResources(this.ImageTabItem, "ImageTabItem");
            this.ImageTabItem.Name = "ImageTabItem";
            // 
            // panelImage
            // 
            this.panelImage.Controls.Add(this.lstSelectTablesImage);
            resources.ApplyResources(this.panelImage, "panelImage");
            this.panelImage.Name = "panelImage";
            // 
            // lstSelectTablesImage
            // 
            resources.ApplyResources(this.lstSelectTablesImage, "lstSelectTablesImage");
            this.lstSelectTablesImage.Name = "lstSelectTablesImage";
            // 
            // panelFooter
            // 
            this.panelFooter.BackColor = System.Drawing.SystemColors.Control;
            this.panelFooter.Controls.Add(this.progressBarAll);
            this.panelFooter.Controls.Add(this.btnBack);
            this.panelFooter.Controls.Add(this.btnCancel);
            this.panelFooter.Controls.Add(this.btnOK);
            resources.ApplyResources(this.panelFooter, "panelFooter");
            this.panelFooter.Name = "panelFooter";
            // 
            // progressBarAll
            // 
            resources.ApplyResources(this.progressBarAll, "progressBarAll");
            this.progressBarAll.Name = "progressBarAll";
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // panelTitleBar
            // 
            this.panelTitleBar.Controls.Add(this.brandedTitleBar);
            resources.ApplyResources(this.panelTitleBar, "panelTitleBar");
            this.panelTitleBar.Name = "panelTitleBar";
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.SegvsServices;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = global::LeapfrogExporter.Properties.Resources._thumb_157448;
            this.brandedTitleBar.ImageWidth = 60;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // Wizard
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTitleBar);
            this.Controls.Add(this.panelFooter);
            this.Name = "Wizard";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.Wizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.mainTabControl.ResumeLayout(false);
            this.ProjectTabItem.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.grpReprojectionOptions.ResumeLayout(false);
            this.grpProject.ResumeLayout(false);
            this.VectorTabItem.ResumeLayout(false);
            this.GridTabItem.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.GridImageTabItem.ResumeLayout(false);
            this.ImageTabItem.ResumeLayout(false);
            this.panelImage.ResumeLayout(false);
            this.panelFooter.ResumeLayout(false);
            this.panelTitleBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Buttons Handling
        /// <summary>
        /// Each click advances one page and updates the header text and image. The index is
        /// incremented rather than assigned, so this relies on the page constants being
        /// consecutive.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            switch (_currentTabIndex)
            {
                case PROJECT_TAB:
                    mainTabControl.SelectedIndex = VECTOR_TAB;
                    btnBack.Visible = true;
                    UpdateTitleBar(Resources.VECTOR_HEADER, Resources.Vector_Buffer);
                    _currentTabIndex++;
                    break;
                case VECTOR_TAB:
                    mainTabControl.SelectedIndex = GRID_TAB;
                    UpdateTitleBar(Resources.GRID_HEADER, Resources.Grid_Overlay_Buffer);
                    btnBack.Visible = true;
                    _currentTabIndex++;
                    break;
                case GRID_TAB:
                    mainTabControl.SelectedIndex = GRID_IMAGE_TAB;
                    UpdateTitleBar(Resources.GRID_IMAGE_HEADER, Resources.GridImageOverlay);
                    btnBack.Visible = true;
                    _currentTabIndex++;
                    break;
                case GRID_IMAGE_TAB:
                    mainTabControl.SelectedIndex = IMAGE_TAB;
                    UpdateTitleBar(Resources.IMAGE_HEADER, Resources.photo_landscape_buffer);
                    // Only the step onto the last page changes the caption to OK. btnBack_Click
                    // restores the Next caption.
                    btnOK.Text = Resources.BUTTON_OK;
                    btnBack.Visible = true;
                    _currentTabIndex++;
                    break;
                case IMAGE_TAB:
                    // The wizard stays on the image page. doProcessing disables OK until the
                    // export ends or validation fails.
                    doProcessing();
                    break;
            }
        }

        /// <summary>
        /// Mirror of btnOK_Click: moves back one page, restores the Next caption, and hides Back
        /// again on the first page. doProcessing also hides Back while an export runs.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            switch (_currentTabIndex)
            {
                case IMAGE_TAB:
                    mainTabControl.SelectedIndex = GRID_IMAGE_TAB;
                    UpdateTitleBar(Resources.GRID_IMAGE_HEADER, Resources.GridImageOverlay);
                    _currentTabIndex--;
                    btnBack.Visible = true;
                    btnOK.Text = Resources.BUTTON_NEXT;
                    break;
                case GRID_IMAGE_TAB:
                    mainTabControl.SelectedIndex = GRID_TAB;
                    UpdateTitleBar(Resources.GRID_HEADER, Resources.Grid_Overlay_Buffer);
                    _currentTabIndex--;
                    btnBack.Visible = true;
                    btnOK.Text = Resources.BUTTON_NEXT;
                    break;
                case GRID_TAB:
                    mainTabControl.SelectedIndex = VECTOR_TAB;
                    UpdateTitleBar(Resources.VECTOR_HEADER, Resources.Vector_Buffer);
                    _currentTabIndex--;
                    btnBack.Visible = true;
                    btnOK.Text = Resources.BUTTON_NEXT;
                    break;
                case VECTOR_TAB:
                    mainTabControl.SelectedIndex = PROJECT_TAB;
                    UpdateTitleBar(Resources.PROJECT_HEADER, Resources._thumb_157448);
                    _currentTabIndex--;
                    btnBack.Visible = false;
                    btnOK.Text = Resources.BUTTON_NEXT;
                    break;
                case PROJECT_TAB:
                    break;
            }
        }

        /// <summary>
        /// While exporting, Cancel only raises m_bHalt. The loop then stops before the next table,
        /// and MyCallback returns 1 to the running native call. The form closes only when no export
        /// is running.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (m_bInProcessing)
            {
                m_bHalt = true;
            }
            else
            {
                Close();
            }
        }

        #endregion

        /// <summary>
        /// Sorts the map window's tables into the four selection lists. Each non-image raster goes
        /// into both the grid list and the grid-to-image list. Rasters flagged bImage go only to
        /// the image list, and tables of any other type are left out.
        /// </summary>
        private void LoadByMapperId(int nMapperId)
        {
            TableInfoLoader loader = new TableInfoLoader(_mapInfo);
            var infos = loader.Load(nMapperId);

            List<TableInfo> vectors = new List<TableInfo>();
            List<TableInfo> grids = new List<TableInfo>();
            List<TableInfo> gridsGI = new List<TableInfo>();
            List<TableInfo> images = new List<TableInfo>();
            foreach (TableInfo info in infos)
            {
                if (info is TableInfoVector)
                    vectors.Add(info);
                else if (info is TableInfoRaster)
                {
                    TableInfoRaster grid = (TableInfoRaster)info;
                    if (grid.bImage)
                    {
                        images.Add(info);
                        continue;
                    }
                    grids.Add(info);
                    gridsGI.Add(info);
                }
            }
            lstSelectTablesForVector.LoadAvailableTables(vectors);
            lstSelectTablesGI.LoadAvailableTables(gridsGI);
            lstSelectTablesGG.LoadAvailableTables(grids);
            lstSelectTablesImage.LoadAvailableTables(images);
        }
        #region Reproject and Save
        /// <summary>
        /// Makes sure that the user has provided all the settings necessary. This also starts reprojection
        /// by reading in the necessary tables into a list object in memory.
        /// 
        /// Reprojection occurs asynchronously to not block the user's UI during this time.
        /// </summary>
        public bool ValidateUserInput()
        {
            // The native utility library version is checked before anything else; only version 1
            // is accepted.
            int utilitiesVersion = CUtilities.GetSynelinUtilitiesVersion();

            if (utilitiesVersion != 1)
            {
                MessageBox.Show("Error. Required: SynelinUtilities.dll version 1");
                return false;
            }

            var vectors = lstSelectTablesForVector.SelectedTables;
            var grids = lstSelectTablesGG.SelectedTables;
            var gridsI = lstSelectTablesGI.SelectedTables;
            var images = lstSelectTablesImage.SelectedTables;

            // LoadByMapperId fills both grid lists from the same objects, so the grid-to-image
            // flag is set on fresh copies rather than on the originals. Each copy carries only the
            // paths and projection fields set here.
            List<TableInfo> gridsIVerified = new List<TableInfo>();
            foreach (TableInfo tinfo in gridsI)
            {
                TableInfoRaster raster = (TableInfoRaster)tinfo;
                TableInfoRaster newRaster = new TableInfoRaster();
                newRaster.bImageOut = true;
                newRaster.CoordSysTAB = raster.CoordSysTAB;
                newRaster.PathFileTAB = raster.PathFileTAB;
                newRaster.ProjNiceTAB = raster.ProjNiceTAB;
                newRaster.strPathFileSrc = raster.strPathFileSrc;
                gridsIVerified.Add(newRaster);
            }
            
            // The processing order is fixed: vectors, grids, grid-to-image copies, then images. If
            // nothing is selected on any page, validation stops here with a message.
            m_listProcess = new List<Galrono.Export.ProcessTables.TableInfo>();
            m_listProcess.AddRange(vectors);
            m_listProcess.AddRange(grids);
            m_listProcess.AddRange(gridsIVerified);
            m_listProcess.AddRange(images);
            m_nTaskTotal = m_listProcess.Count;

            if (m_nTaskTotal == 0)
            {
                MessageBox.Show(Resources.NO_TABLES, Text);
                return false;
            }

            // A missing output folder is created. If creation throws, the message names the folder
            // and validation ends.
            m_sDirectoryOut = Project.ProjectPath;

            if (!Directory.Exists(m_sDirectoryOut))
            {
                try
                {
                    Directory.CreateDirectory(m_sDirectoryOut);
                }
                catch (Exception)
                {
                    string strMsg;
                    strMsg = string.Format(Resources.CREATE_DIR_FAIL, m_sDirectoryOut);
                    MessageBox.Show(strMsg, Text);
                    return false;
                }
            }

            // The folder is written to settings as soon as it exists, so it is remembered even if
            // a later check fails.
            Settings.Default.TableExportTempPath = m_sDirectoryOut;
            Settings.Default.Save();


            m_sDirectoryOut = Project.ProjectPath;

            // The options control's index 0, 1 or 2 becomes method 1, 2 or 3 for the native calls.
            // Any other index leaves the previous value, which starts at 0.
            switch (ReprojectOptions.Interpolation)
            {
                case 0: m_nInterpolationMethod = 1; break;
                case 1: m_nInterpolationMethod = 2; break;
                case 2: m_nInterpolationMethod = 3; break;
            }

            m_sProcessCoordSysDst = ReprojectOptions.ProjectionCoordSys;
            string strDstCoordSys = m_sProcessCoordSysDst;

            m_bGridShiftRequested = ReprojectOptions.IsNTv2GridShift;

            // The resample percentage must be 1 to 100, with TIMER_INTERVAL (100) as the upper
            // bound. For example, 50 passes and later becomes a scale of 0.5.
            m_nResamplePercent = OutputOptions.ResampleInput;
            if (m_nResamplePercent < 1 || TIMER_INTERVAL < m_nResamplePercent)
            {
                MessageBox.Show(Resources.RESAMPLE_INPUT, Text);
                return false;
            }

            // Grid output defaults to grd. The selected type name is searched for asc, then grd,
            // then ers, and the first match wins.
            m_sGridExt = "grd";

            string gridType = OutputOptions.SelectedGridType;
            if (gridType != null)
            {
                if (gridType.Contains("asc")) m_sGridExt = "asc";
                else if (gridType.Contains("grd")) m_sGridExt = "grd";
                else if (gridType.Contains("ers")) m_sGridExt = "ers";
            }

            // The selected image type is used as the extension for every image output.
            m_sImageExt = OutputOptions.SelectedImageType;

            // The no-data colour is packed as 0xRRGGBB. A fully transparent colour (alpha 0) keeps
            // white, 0xFFFFFF. Otherwise the chosen channels are shifted in; for example R=10,
            // G=20, B=30 gives (10<<16)|(20<<8)|30 = 660510. The alpha becomes the no-data
            // opacity.
            System.Drawing.Color color;
            color = OutputOptions.Colour;
            int r = 0x00FF0000;
            int g = 0x0000FF00;
            int b = 0x000000FF;

            m_nNullRGB = r | g | b;
            m_nNullOpacity = color.A;

            if(m_nNullOpacity != 0)
            {
                r = color.R;
                r <<= 16;
                g = color.G;
                g <<= 8;
                b = color.B;
                m_nNullRGB = r | g | b;
            }

            // Each queued table is checked against the target. Its folder must differ from the
            // output folder, compared without case, and it must have a non-blank coordinate
            // system.
            foreach (TableInfo ph in m_listProcess)
            {
                string fin = ph.PathFileTAB;
                string cin = ph.CoordSysTAB;
                string dirname = Path.GetDirectoryName(fin);
                if (dirname.Equals(m_sDirectoryOut, StringComparison.OrdinalIgnoreCase))
                {
                    string strMsg = string.Format(Resources.INPUT_PATH_OUTPUT, dirname, m_sDirectoryOut);
                    MessageBox.Show(strMsg, Text);
                    return false;
                }

                if (cin == null || cin.Trim().Length == 0)
                {
                    MessageBox.Show("ISSUE: Empty CoordSys for " + fin);
                    return false;
                }

                bool bEqualProj, bCanReproj, bGridShift;

                // The native checks return nonzero for true. Tables already in the target
                // projection skip both reprojection checks. Other tables must be reprojectable
                // and, when a grid shift was requested, must support one.
                bEqualProj = CUtilities.EqualProjection(cin, strDstCoordSys) != 0 ? true : false;
                bCanReproj = CUtilities.CanReproject(cin, strDstCoordSys) != 0 ? true : false;
                bGridShift = CUtilities.GridShiftSupported(cin, strDstCoordSys) != 0 ? true : false;

                if (!bEqualProj)
                {
                    if (!bCanReproj)
                    {
                        string strMsg;
                        strMsg = string.Format(Resources.CANT_REPROJECT, cin, strDstCoordSys);
                        MessageBox.Show(strMsg, Text);
                        return false;
                    }
                    else if (m_bGridShiftRequested && !bGridShift)
                    {
                        string strMsg;
                        strMsg = string.Format(Resources.GRID_SHIFT_NOT_SUPPORTED, cin, strDstCoordSys);
                        MessageBox.Show(strMsg, Text);
                        return false;
                    }
                }

                if (ph is TableInfoRaster)
                {
                    TableInfoRaster thi = (TableInfoRaster)ph;
                    if (thi.bImage)
                    {
                        // Source images are accepted by the ending of their lower-cased file path.
                        // On failure, the message appends each accepted ending followed by a
                        // space.
                        string[] accepted = new string[]
                        {
                            "png", "jpg", "jpeg", "bmp", "tif", "tiff"
                        };

                        string check = thi.strPathFileSrc.ToLower();
                        bool ok = false;
                        foreach (string a in accepted)
                        {
                            if (check.EndsWith(a))
                            {
                                ok = true;
                                break;
                            }
                        }
                        if (!ok)
                        {
                            string strMsg = string.Format(Resources.IMAGE_FORMAT, thi.strPathFileSrc);
                            foreach (string a in accepted)
                            {
                                strMsg += a + " ";
                            }
                            MessageBox.Show(strMsg, Text);
                            return false;
                        }
                    }
                }
            }
            // All checks passed; the worker reads the fields set above.
            return true;
        }

        /// <summary>
        /// Handles a few administrative tasks of reprojection.
        /// -starts a background thread to do the reprojection.
        /// -handles UI release and lock.
        /// </summary>
        public void doProcessing()
        {
            // The flag is raised before validation, so a Cancel click handled during DoEvents sets
            // m_bHalt instead of closing the form. m_bHalt is cleared again just before the worker
            // starts, and a validation failure lowers the flag and re-enables OK.
            m_bInProcessing = true;
            m_bHalt = false;

            btnOK.Enabled = false;
            // DoEvents lets the disabled button repaint before validation starts.
            Application.DoEvents();

            if (!ValidateUserInput())
            {
                m_bInProcessing = false;
                btnOK.Enabled = true;
                return;
            }

            // The error code and output list are reset for each run. The worker fills the output
            // list, and the completion handler reads it.
            m_nError = 0;
            m_listProcessOut.Clear();

            btnBack.Visible = false;

            Cursor = Cursors.WaitCursor;

            m_bHalt = false;
            progressBarAll.Visible = true;
            // The bar starts at 1 so it shows at once; timer_Tick only ever raises the value.
            progressBarAll.Value = 1;
            Application.DoEvents();

            // The argument reaches TimeConsumingOperation as sleepPeriod.
            backgroundWorker1.RunWorkerAsync(2000);
            return;
        }

        /// <summary>
        /// Where the UI release begins. the background worker invokes this method
        /// where reprojection is performed. Future improvements in thread management
        /// are ideal for usability of this application.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            //        This event handler is where the actual,
            //        potentially time-consuming work is done.

            // Get the BackgroundWorker that raised this event.
            BackgroundWorker worker = sender as BackgroundWorker;

            // Assign the result of the computation
            // to the Result property of the DoWorkEventArgs
            // object. This is will be available to the 
            // RunWorkerCompleted eventhandler.
            int nCommand = (int)e.Argument;
            // The operation's return value becomes the worker result. Export errors themselves
            // travel in m_nError, which the completion handler reads.
            e.Result = TimeConsumingOperation(worker, nCommand);

            // If the operation was canceled by the user, 
            // set the DoWorkEventArgs.Cancel property to true.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The workhorse of this application. Exports and reprojects
        /// each table in the process list.
        /// </summary>
        /// <param name="bw">The background worker invoking this method.</param>
        /// <param name="sleepPeriod">delay for the thread.</param>
        /// <returns>An error code mapped to parseable constants via CUtilities.GetDatumEngineErrors()</returns>
        private int TimeConsumingOperation(BackgroundWorker bw, int sleepPeriod)
        {
            // The suffix is read from the options control on each run. The other settings are
            // copied from the fields ValidateUserInput filled.
            var suffix = OutputOptions.Suffix;
            TabUtilities tabUtils = new TabUtilities(_mapInfo);
            int nReturn = 0;

            int nTasks = m_listProcess.Count;
            string strDstCoordSys = m_sProcessCoordSysDst;
            string sDirectoryOut = m_sDirectoryOut;

            // The grid-shift choice becomes 0 or 1 for the native calls.
            int nGridShift = m_bGridShiftRequested == true ? 1 : 0;
            int nInterpolation = m_nInterpolationMethod;

            // The percentage becomes a scale factor; for example, 50 gives 0.5. A value above 1.0,
            // which validation already excludes, would become 0.
            double dScale = ((double)m_nResamplePercent) / 100.0;
            if (dScale > 1.0) dScale = 0;


            bool bReproject = true;

            if (!bReproject) return 0;

            // Tables run one at a time in m_listProcess order. m_nTaskCurrent tells timer_Tick
            // which table is active.
            for (int i = 0; i < nTasks; i++)
            {
                m_nTaskCurrent = i;

                // Halt is checked only between tables; inside a table, MyCallback handles it.
                if (m_bHalt)
                {
                    break;
                }

                TableInfo src = m_listProcess[i];
                int nResult = 0;
                m_nTaskCurrent = i;
                // A vector table may produce several outputs, and all of them are added.
                // ExportVector sets m_nError on a native failure, and the loop then stops.
                if (src is TableInfoVector)
                {
                    m_listProcessOut.AddRange(ExportVector(suffix, tabUtils, sDirectoryOut, strDstCoordSys, nGridShift, src));
                    if (m_nError != 0)
                    {
                        break;
                    }
                }
                else if (src is TableInfoRaster)
                {
                    TableInfoRaster raster = (TableInfoRaster) src;
                    string strLog;

                    // Three raster cases are chosen by flags. Neither flag means grid to grid.
                    // bImageOut, set only on the copies made in ValidateUserInput, means grid to
                    // image. bImage means image to image.
                    if (!raster.bImage && !raster.bImageOut)
                    {
                        strLog = "Processing <grid> to <grid>";
                        listMessageLog.Add(strLog);
                        string fin = src.PathFileTAB;
                        string gridin = raster.strPathFileSrc;
                        string onlytabname = Path.GetFileNameWithoutExtension(fin);
                        // The output path is built from the output folder, the input TAB's base
                        // name plus the suffix, and the chosen grid extension. The matching TAB
                        // path is recorded on the source info.
                        string gridout = Galrono.PathBuilder.create(sDirectoryOut, onlytabname + suffix, m_sGridExt);
                        src.OutputTAB = Path.ChangeExtension(gridout, "TAB");
                        nResult = CUtilities.ExportGridToGrid(gridin, fin, gridout, dScale, strDstCoordSys, nGridShift, nInterpolation, true, MyCallback);
                    }
                    else if (!raster.bImage && raster.bImageOut)
                    {
                        strLog = "Processing <grid> to <image>";
                        listMessageLog.Add(strLog);
                        string fin = src.PathFileTAB;
                        string gridin = raster.strPathFileSrc;
                        var name = Path.GetFileNameWithoutExtension(fin);
                        // The _g2i marker keeps these names apart from grid-to-grid outputs of the
                        // same table, which share the base name and suffix.
                        string imageout = Galrono.PathBuilder.create(sDirectoryOut, name + "_g2i" + suffix, m_sImageExt);
                        src.OutputTAB = Path.ChangeExtension(imageout, "TAB");

                        string cin = raster.CoordSysTAB;

                        bool bEqualProj = CUtilities.EqualProjection(cin, m_sProcessCoordSysDst) != 0 ? true : false;

                        if(bEqualProj)
                        {
                            // This call's result is stored, so a failure stops the loop on this path.
                            nResult = CUtilities.ExportGridToImage(gridin, fin, imageout, 0, dScale, true, MyCallback);
                        }
                        else
                        {
                            // When the projection differs, the grid is first rendered to a TIF in
                            // the temp folder in its own projection. That image is then
                            // reprojected into the output, and both temp files are deleted.
                            var tempfile = Galrono.PathBuilder.create(m_sTempDir, name + "_temp", "tif");
                            var temptab = Galrono.PathBuilder.create(m_sTempDir, name + "_temp", "tab");
                            nResult = CUtilities.ExportGridToImage(gridin, fin, tempfile, 0, dScale, true, MyCallback);
                            nResult = CUtilities.ImageUtilExport(tempfile, temptab, imageout, strDstCoordSys, m_sTempDir, m_nInterpolationMethod, nGridShift, m_nNullRGB, m_nNullOpacity, dScale, MyCallback);
                            File.Delete(tempfile);
                            File.Delete(temptab);
                        }
                    }
                    else if (raster.bImage)
                    {
                        strLog = "Processing <image> to <image>";
                        listMessageLog.Add(strLog);
                        string fin = src.PathFileTAB;
                        string imgin = raster.strPathFileSrc;
                        string onlytabname = Path.GetFileNameWithoutExtension(fin);
                        string imageout = Galrono.PathBuilder.create(sDirectoryOut, onlytabname + suffix, m_sImageExt);
                        src.OutputTAB = Path.ChangeExtension(imageout, "TAB");

                        // Images go straight through the image export with reprojection, the
                        // no-data colour and opacity, and the scale.
                        nResult = CUtilities.ImageUtilExport(imgin, fin, imageout, strDstCoordSys, m_sTempDir, m_nInterpolationMethod, nGridShift, m_nNullRGB, m_nNullOpacity, dScale, MyCallback);
                    }

                    // Any nonzero native result is kept in m_nError and ends the loop; the failed
                    // table gets no output entry.
                    if (nResult != 0)
                    {
                        m_nError = nResult;
                        break;
                    }
                    else
                    {
                        // On success, an info for the new TAB is added. It is flagged as an image
                        // when the output is an image, which covers both grid to image and image
                        // to image.
                        TableInfoRaster trr = CreateTableInfo(src.OutputTAB, raster);
                        trr.bImage = raster.bImageOut || raster.bImage;
                        m_listProcessOut.Add(trr);
                    }
                }


                // With several tables, the overall percentage is set after each one; for example,
                // table 2 of 4 gives round(100*2/4) = 50.
                if (nTasks > 1)
                {
                    m_nPercentageAll = (int)Math.Round(100.0 * (i + 1) / nTasks);
                    Thread.Sleep(200);
                }
            }
            // Setting the current index to the total lets timer_Tick's baseline reach 100 for runs
            // with several tables.
            m_nTaskCurrent = m_nTaskTotal;
            listMessageLog.Add("Done.");
            return nReturn;
        }

        /// <summary>
        /// For a given TableInfoVector (wrapped by TableInfo) provided by the wizard,
        /// uses a TabUtilities to split it into it's member features. Reprojects and saves
        /// each of these tables for the given output projection.
        /// </summary>
        /// <returns>The table infos of the exported tables.</returns>        
        private List<TableInfo> ExportVector(string suffix, TabUtilities tabUtils, string sDirectoryOut, string sCoordSysDst, int nGridShift, TableInfo ph)
        {
            // Collects the info of each exported piece. The list is returned even when a failure
            // stops the loop partway.
            List<TableInfo> imp = new List<TableInfo>();
            string strLog;

            strLog = "Processing <vector> to <vector>";
            listMessageLog.Add(strLog);

            TableInfoVector thi = (TableInfoVector)ph;
            string tabin = thi.PathFileTAB;
            string onlytabnamein = Path.GetFileNameWithoutExtension(tabin);
            // tabout is the output name used when the split yields a single file, and it is
            // recorded on the source info either way.
            string temptabout = Galrono.PathBuilder.create(m_sTempDir, onlytabnamein + "_temp", "tab");
            string tabout = Galrono.PathBuilder.create(sDirectoryOut, onlytabnamein + suffix, "TAB");
            ph.OutputTAB = tabout;
                     
            // The destination system the user requests output in.
            string OutProj = sCoordSysDst;
            // The output coordinate system the driving map is currently in.
            string strMapperProj2, strMapperName;
            strMapperProj2 = _mapInfo.GetMapperCoordSys(_activeMapperWindowID, out strMapperName);
            
            // The source coordiante system the current table is in.
            string tableName = _mapInfo.GetTablePathTableName(tabin);
            string strTableProj;
            string strTableBounds = _mapInfo.GetTableCoordSys(tableName, out strTableProj);


            // The table is split in the temp folder. Only the names of fields marked Selected in
            // FieldsInfo are passed, and the field dialog edits those marks.
            List<string> listTabFilesNoTypes = tabUtils.SplitTabByType(tabin, m_sTempDir, thi.FieldsInfo.Where(f => f.Selected).Select(f => f.Name).ToList());
            foreach(string tabNoType in listTabFilesNoTypes)
            {
                // With one split file, the planned output name is used. With several, each output
                // takes its split file's base name plus the suffix.
                string tout = listTabFilesNoTypes.Count == 1 ? tabout : Galrono.PathBuilder.create(sDirectoryOut, Path.GetFileNameWithoutExtension(tabNoType) + suffix, "TAB");
                // When the table's projection already matches the target, text-wise and ignoring
                // case, the split file is moved instead of re-exported. This compares the table's
                // projection, not the map's.
                if (thi.CoordSysTAB.ToUpper().Equals(OutProj.ToUpper()))
                {
                    MoveTab(tabNoType, tout);
                }
                else
                {
                    // On failure, the error is stored, the current split file is removed, and the
                    // remaining pieces are not processed.
                    int nResult = CUtilities.ExportTABtoTAB(tabNoType, tout, sCoordSysDst, nGridShift, MyCallback);
                    if (nResult != 0)
                    {
                        m_nError = nResult;
                        DeleteTab(tabNoType);
                        break;
                    }
                }
                // After a move this finds nothing left to remove. After an export, it removes the
                // split file and its companion files.
                DeleteTab(tabNoType);
                // The new info is built from the source info with the output path.
                imp.Add(CreateTableInfo<TableInfoVector>(tout, thi));
            }
            return imp;
        }

        /// <summary>
        /// Copies the metadata fields of baseInfo into a new instance and points both its input and
        /// output path at newFile.
        /// </summary>
        private T CreateTableInfo<T>(string newFile, T baseInfo) where T : TableInfo, new()
        {
            T t = new T();

            t.CoordSysTAB = baseInfo.CoordSysTAB ;
            t.DoublePrecision = baseInfo.DoublePrecision ;
            t.FieldsInfo = baseInfo.FieldsInfo ;
            t.OutputTAB = newFile ;
            t.PathFileTAB = newFile ;
            t.ProjNiceTAB = baseInfo.ProjNiceTAB ;
            t.Required = baseInfo.Required ;
            t.Selected = baseInfo.Selected ;
            t.TableName = baseInfo.TableName;

            return t;
        }
        /// <summary>
        /// Removes a TAB and its DAT, ID, MAP and IND companions, each only if present. Errors are
        /// ignored.
        /// </summary>
        private void DeleteTab(string tabFile)
        {
            DeleteIfExists(tabFile);
            DeleteIfExists(Path.ChangeExtension(tabFile, "DAT"));
            DeleteIfExists(Path.ChangeExtension(tabFile, "ID"));
            DeleteIfExists(Path.ChangeExtension(tabFile, "MAP"));
            DeleteIfExists(Path.ChangeExtension(tabFile, "IND"));
        }

        /// <summary>
        /// Moves the TAB and each existing companion to the destination's base path, replacing
        /// files already there.
        /// </summary>
        private void MoveTab(string tabFile, string destination)
        {
            MoveIfExists(tabFile, destination);
            MoveIfExists(Path.ChangeExtension(tabFile, "DAT"), Path.ChangeExtension(destination, "DAT"));
            MoveIfExists(Path.ChangeExtension(tabFile, "ID"), Path.ChangeExtension(destination, "ID"));
            MoveIfExists(Path.ChangeExtension(tabFile, "MAP"), Path.ChangeExtension(destination, "MAP"));
            MoveIfExists(Path.ChangeExtension(tabFile, "IND"), Path.ChangeExtension(destination, "IND"));
        }

        /// <summary>
        /// The destination is deleted first because File.Move throws when the target exists. Any
        /// exception, including a failed move, is swallowed.
        /// </summary>
        private void MoveIfExists(string tabFile, string destination)
        {
            try
            {
                if (File.Exists(tabFile))
                {
                    DeleteIfExists(destination);
                    File.Move(tabFile, destination);
                }
            }
            catch
            {
            }
        }

        private void DeleteIfExists(string file)
        {
            try
            {
                if (File.Exists(file))
                    File.Delete(file);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Progress callback handed to each native export; it runs on the worker thread. The
        /// progress is stored for timer_Tick as an integer, truncated, so 42.9 gives 42. It returns
        /// 1 once m_bHalt is set and 0 otherwise.
        /// </summary>
        public int MyCallback(int nCallbackData, float fProgress, int nStage)
        {
            m_nPercentageTask = (int)fProgress;

            if (m_bHalt)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Runs every 100 ms on the UI thread but does work only during an export. With one table,
        /// the bar follows that table's percentage. With several, each table is worth 100/total,
        /// the finished tables form a baseline, and the current table's share is added; for
        /// example, 4 tables, current index 1, task at 40% gives 25 + 10 = 35. The bar only ever
        /// moves forward.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (!m_bInProcessing)
                return;

            int nCurrentValue;

            if (m_nTaskTotal == 1)
            {
                int nPrev = progressBarAll.Value;
                nCurrentValue = m_nPercentageTask;

                if (nCurrentValue > nPrev)
                {
                    progressBarAll.Value = nCurrentValue;
                }
            }
            else if (m_nTaskTotal > 1)
            {
                double x = 100.0 / m_nTaskTotal;
                int nBaseLine = (int)Math.Round(x * m_nTaskCurrent);
                int nDelta = (int)Math.Round(x * m_nPercentageTask / 100.0);

                m_nPercentageAll = nBaseLine + nDelta;

                // Capped at 100.
                if (m_nPercentageAll > TIMER_INTERVAL)
                    m_nPercentageAll = TIMER_INTERVAL;

                int nPrev = progressBarAll.Value;
                nCurrentValue = m_nPercentageAll;

                if (nCurrentValue > nPrev)
                {
                    progressBarAll.Value = nCurrentValue;
                }
            }
        }

        /// <summary>
        /// Hides and clears the progress bar and gives back the cursor and the OK button.
        /// </summary>
        private void ResetProgress()
        {
            progressBarAll.Value = 0;
            progressBarAll.Visible = false;
            Cursor = Cursors.Default;
            btnOK.Enabled = true;
        }

        /// <summary>
        /// Runs on the UI thread after the worker ends. An exception thrown in the worker resets
        /// the UI and shows its message. Otherwise the map window's extent is reprojected to the
        /// target and saved with m_listProcessOut as the project XML. This happens after a halt or
        /// a failed table too, before any message is shown.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(
            object sender, RunWorkerCompletedEventArgs e)
        {
            if (e != null && e.Error != null)
            {
                ResetProgress();
                m_bInProcessing = false;
                MessageBox.Show(e.Error.Message, "Error");
                return;
            }
            {
                string strTableName = Project.ProjectName;
                string strTableDir = Project.ProjectPath;
                string strInputProjection, strInputProjectionNice;

                strInputProjection = _mapInfo.GetMapperCoordSys(_activeMapperWindowID, out strInputProjectionNice);
                // The session's coordinate system is saved, set to the map window's while the
                // extents are read, and then restored.
                string os = _mapInfo.GetCoordSys();
                _mapInfo.SetCoordSys(strInputProjection);
                double xmin, ymin, xmax, ymax;

                _mapInfo.GetMapperExtents(_activeMapperWindowID, out xmin, out ymin, out xmax, out ymax);
                DRect original = new DRect(xmin, ymin, xmax, ymax);
                _mapInfo.SetCoordSys(os);
                DRect box = CUtilities.ReprojectRectangle(original, strInputProjection, m_sProcessCoordSysDst,
                    m_bGridShiftRequested);
                
                ProjectToXML p = new ProjectToXML();
                p.Save(strTableName, strTableDir, m_sProcessCoordSysDst, box, m_listProcessOut, true);
                Application.DoEvents();
                Thread.Sleep(200);
                Application.DoEvents();
                ResetProgress();

                Application.DoEvents();
                // Processing is marked finished only after the progress UI is reset.
                m_bInProcessing = false;

                // A halted run ends without a message, and the form stays open.
                if (m_bHalt)
                {
                    return;
                }
                else
                {

                    string mesg = null;

                    // Known native error codes map to a message and leave the form open. When no
                    // code matches, the success message is shown and the form closes.
                    switch (m_nError)
                    {
                        case -19: mesg = "Can't use a non-rectified image. Use Images>Rectify Image to correct the registration of the image."; break;
                        case 30: mesg = "Error. Synelin error. Failed Read"; break;
                        case 31: mesg = "Error. Synelin error. Failed Write"; break;
                        case 32: mesg = "Error. Can't reproject"; break;
                        case 40: mesg = "Error. Export. Can't read grid"; break;
                        case 41: mesg = "Error. Export. Can't write grid"; break;
                        case 42: mesg = "Error. Can't read TAB"; break;
                        case 43: mesg = "Error. Can't write TAB"; break;
                        case 44: mesg = "Error. Can't reproject"; break;
                        case -1: mesg = "Bad Scale. Need 0 < Scale <= 100%"; break;
                        case -2: mesg = "Failed to recognize input image format"; break;
                        case -5: mesg = "Can't open input grid for phase 2 processing"; break;
                        case -6: mesg = "Can't open output grid for phase 2 processing"; break;
                        case -7: mesg = "Can't resolve output image type"; break;
                        case -8: mesg = "Failed to [de]compress image"; break;

                    }

                    if (mesg != null)
                    {
                        MessageBox.Show(mesg, "Error");
                    }
                    else
                    {
                        MessageBox.Show(Resources.FILES_EXPORT_SUCCESS, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Close();
                    }
                }
            }
        }
        #endregion

        private void ReprojectOptions_Load(object sender, EventArgs e)
        {

        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601128");
        }

        /// <summary>
        /// Acts only when a single vector table is selected.
        /// </summary>
        private void btnFieldSelect_Click(object sender, EventArgs e)
        {
            if (selectedVector != null)
            {
                if (selectedVector is TableInfoVector)
                {
                    LoadTableFields((TableInfoBaseExport)selectedVector);
                }
            }
        }

        /// <summary>
        /// Shows the field editor bound directly to the table's FieldsInfo. A collection built from
        /// the fields beforehand is assigned back unless the dialog returns OK, so cancelling drops
        /// the edits. ExportVector later exports only the fields left Selected.
        /// </summary>
        private void LoadTableFields(TableInfoBaseExport tab)
        {
            var backup = new FieldInfoCollection(tab.FieldsInfo);
            TableFields tf = new TableFields(false);
            tf.SetDataSource(tab.FieldsInfo);
            tf.Title = string.Format(Resources.ModifyFieldsTitle, tab.TableName);

            if (tf.ShowDialog() != DialogResult.OK)
            {
                tab.FieldsInfo = backup;
            }
        }

        /// <summary>
        /// Has the same signature as MyCallback.
        /// </summary>
        public delegate int ProgressCallback(int nCallbackData, float fPercent, int nStage);

        #region MEMBERS
        IContainer components = null;
        private Button btnOK;
        private Button btnCancel;
        private Panel panelMain;
        private Panel panelFooter;
        private Button btnBack;
        private Panel panelTitleBar;
        private BrandedTitleBar brandedTitleBar;
        private TabControl mainTabControl;
        private TabPage ProjectTabItem;
        private TabPage VectorTabItem;
        private SelectAvailableTables lstSelectTablesForVector;
        private TabPage GridTabItem;
        private Panel panel4;
        private Panel panel3;

        #endregion
        private TabPage ImageTabItem;
        private Panel panelImage;
        private SelectAvailableTables lstSelectTablesImage;
        private SelectAvailableTables lstSelectTablesGG;
        private ComboBox cboSelectGrid;
        private Label lblSelectGrid;
        private TabPage GridImageTabItem;
        private SelectAvailableTables lstSelectTablesGI;
        private System.Windows.Forms.ProgressBar progressBarAll;
        private GroupBox groupBox1;
        private GroupBox grpReprojectionOptions;
        private GroupBox grpProject;
        private OutputOptions OutputOptions;
        private ReprojectOptions ReprojectOptions;
        private Project Project;
        private Button btnFieldSelect;
    }
}
