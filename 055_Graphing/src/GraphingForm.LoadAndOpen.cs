/*
 * Sets up the main ribbon window of the graphing program and runs its start-up, settings
 * persistence, shutdown and data-file opening. The constructor records the form as the static
 * instance, checks for a MapInfo connection and configures the Direct3D device. The Load handler
 * then either exits because no connection was found, or loads settings, hooks data-manager and
 * visibility events, and opens tables. Settings written at close are read back by LoadSettings on
 * the next start, and holding Ctrl at either point switches to default layouts. Files are opened
 * through OpenMRUFile, which sends workspaces and data tables down separate paths.
 */
namespace Graphing
{
	using System;
	using System.IO;
	using System.Data.SqlServerCe;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Configuration;
	using System.Collections.Generic;
	using System.Threading;
	using System.Linq;

	using Galrono;
	using Galrono.Core;
	using Galrono.Core.Geometry;
	using Galrono.Windows.Forms;
	using Galrono.Windows;
    using Galrono.IO;

	using Graphing.Panels;
	using DevComponents.DotNetBar;
	using DevComponents.DotNetBar.Rendering;
    using DevComponents.Editors;
	using Graphing.Splash;
    using Galrono.GraphicsStream;

	public partial class GraphingForm : Office2007RibbonForm, IProgressCallback
	{
		/// <summary>
		/// Declared here for subscribers; it is not raised anywhere in this part of the class.
		/// </summary>
		public event EventHandler OnActiveGraphDisplayChanged;

		public PluginManager Plugins { get { return _plugInManager; } }
		public VisibilityManager VisibilityManager { get { return _visibilityManager; } }
		public bool MDIMode { get { return _mdiMode; } set { _mdiMode = value; } }
		public bool AutoMap { get { return _autoMap; } set { _autoMap = value; } }
		public bool AskForTable { get { return _askForTable; } set { _askForTable = value; } }
		public List<string> AutoLoadFiles { get { return _autoLoadFiles; } }
		public MIConnection MapInfoConnection { get { return _mapInfo; } }
        public IGraph GraphCopy { get { return _graphCoppied; } set { _graphCoppied = value; } }
		public string GraphKey { get { return "__Key"; } }

		/// <summary>
		/// Set in the constructor before any other setup runs, so the static properties below and
		/// code such as the theme switch in LoadSettings can reach the form.
		/// </summary>
		public static GraphingForm Instance { get { return _instance; } }
		/// <summary>
		/// The form itself acts as the progress sink, so this is the same object as Instance viewed
		/// through IProgressCallback.
		/// </summary>
		public static IProgressCallback Progress { get { return _instance; } }

		public static Tool ToolModeLeft { get { return _toolModeLeft; }
			// The field is assigned only when the value differs, but UpdateToolLeft runs on every
			// set, so assigning the current tool still refreshes the UI.
			set { if (value != _toolModeLeft) { _toolModeLeft = value; } ; Instance.UpdateToolLeft(_toolModeLeft); } }

		public static Tool ToolModeRight { get { return _toolModeRight; }
			set { if (value != _toolModeRight) { _toolModeRight = value; } ; Instance.UpdateToolRight(_toolModeRight); } }

		public static Tool ToolModeMiddle { get { return _toolModeMiddle; }
			set { if (value != _toolModeMiddle) { _toolModeMiddle = value; } ; Instance.UpdateToolMiddle(_toolModeMiddle); } }

		/// <summary>
		/// Builds a new array on each call by walking every layout and taking only forms that are
		/// GraphDisplayForm. Null slots in a form's GraphDisplayArray are skipped, so the count can
		/// be smaller than the total number of slots.
		/// </summary>
		public IGraphDisplay[] AllGraphDisplays
		{
			get
			{
				List<IGraphDisplay> displays = new List<IGraphDisplay>();
				for (int i = 0; i < _layouts.Count; i++)
				{
					GraphDisplayForm form = _layouts[i].Form as GraphDisplayForm;
					if(form != null)
						foreach (var display in form.GraphDisplayArray)
							if(display != null)
								displays.Add(display);
				}
				return displays.ToArray(); 
			}
		}
		/// <summary>
		/// Returns a copy, so callers can enumerate it while the selection list changes.
		/// </summary>
		public IGraphDisplay[] SelectedGraphDisplays	{	get { return _selectedGraphDisplays.ToArray();	}}
		public IGraphDisplay LastActiveGraphDisplay		{	get { return _lastActiveGraphDisplay;	}}
		public GraphDisplayForm LastActiveGraphDisplayForm		{	get { return _lastActiveGraphDisplayForm;	}}
		public Layouts Layouts { get { return _layouts; } }
		public AppSettings UserSettings { get { return _defaultSettings; } }

		public DotNetBarManager DotNetBarManager { get { return dotNetBarManager; } }
		public RibbonControl Ribbon { get { return ribbonControl; } }
		public TablePanel TablePanel { get { return tablePanel; } }
		public ColorPanel ColorPanel { get { return colorPanel; } }
		public RelationsPanel RelationsPanel { get { return relationsPanel; } }
		public SelectionStatPanel SelectionStatPanel { get { return selectionStatPanel; } }
		public PropertiesPanel PropertiesPanel { get { return propertiesPanel; } }
        public String SymbolDirectory { get { return _strSymbolDirectory; } }
        /// <summary>
        /// Resolved against the executable's folder rather than the working directory, giving a
        /// relative path under the install folder.
        /// </summary>
        public String OverlayDirectory { get { return Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _strLineworkDirectory); } }
        public String LUTDirectory { get { return _strLUTDirectory; } }
        public Boolean CreateWindowsInTabs { get { return buttonItemWinsInTabs.Checked; } }

		/// <summary>
		/// Replaces the ribbon's built-in captions and quick-access-toolbar dialog texts with the
		/// localised strings from DNBResources.
		/// </summary>
		private void SetupLocalisation()
		{
			ribbonControl.SystemText.MaximizeRibbonText = DNBResources.MaximizeTheRibbon;
			ribbonControl.SystemText.MinimizeRibbonText = DNBResources.MinimizeTheRibbon;
			ribbonControl.SystemText.QatAddItemText = DNBResources.QatAddItemText;
			ribbonControl.SystemText.QatCustomizeMenuLabel = DNBResources.QatCustomizeMenuLabel;
			ribbonControl.SystemText.QatCustomizeText = DNBResources.QatCustomizeText;
			ribbonControl.SystemText.QatDialogAddButton = DNBResources.QatDialogAddButton;
			ribbonControl.SystemText.QatDialogCancelButton = DNBResources.QatDialogCancelButton;
			ribbonControl.SystemText.QatDialogCaption = DNBResources.QatDialogCaption;
			ribbonControl.SystemText.QatDialogCategoriesLabel = DNBResources.QatDialogCategoriesLabel;
			ribbonControl.SystemText.QatDialogOkButton = DNBResources.QatDialogOkButton;
			ribbonControl.SystemText.QatDialogPlacementCheckbox = DNBResources.QatDialogPlacementCheckbox;
			ribbonControl.SystemText.QatDialogRemoveButton = DNBResources.QatDialogRemoveButton;
			ribbonControl.SystemText.QatPlaceAboveRibbonText = DNBResources.QatPlaceAboveRibbonText;
			ribbonControl.SystemText.QatPlaceBelowRibbonText = DNBResources.QatPlaceBelowRibbonText;
			ribbonControl.SystemText.QatRemoveItemText = DNBResources.QatRemoveItemText;
		}

		/// <summary>
		/// Reports whether a usable MapInfo connection exists, creating one if needed. A cached
		/// connection whose MapInfo handle is IntPtr.Zero counts as dead and is dropped. A new
		/// connection is made only when the shell is running, and otherwise false is returned at
		/// once.
		/// </summary>
		public bool MapInfoConnectionAvailable()
		{
			try
			{
				// Example: MapInfo was closed after connecting, so GetMapInfoHandle returns
				// IntPtr.Zero, _mapInfo becomes null, and the next step tries to reconnect.
				if (_mapInfo != null && _mapInfo.GetMapInfoHandle() == IntPtr.Zero)
					_mapInfo = null;

				if (_mapInfo == null)
				{
					if (MIConnection.IsGalronoShellRunning())
						_mapInfo = new MIConnection();
					else
						return false;
				}
			}
			catch (Exception ex)
			{
				// Any failure is shown to the user in a dialog rather than thrown. The method then
				// still returns whatever state _mapInfo was left in.
				ExceptionForm exceptionForm = new ExceptionForm(ex);
				exceptionForm.ShowDialog();
			}
			return _mapInfo != null;
		}

		#region constants
	    /// <summary>
	    /// Fallback quick-access-toolbar layout, used when no saved layout exists, when Ctrl is
	    /// held at start-up, and by ResetSettings.
	    /// </summary>
	    readonly string  _defaultQatLayout = Resource.DefaultQATLayout;
		readonly List<string>  _recentFiles = new List<string>(7);
    	#endregion

		private int _progressMinInc = 1;
		private DataManager _dataManager = DataManager.Instance;
		private Layouts _layouts = new Layouts();
		/// <summary>
		/// Relative to the executable's folder. OverlayDirectory combines it with that folder and
		/// adds the result to the file search paths.
		/// </summary>
		private string _strLineworkDirectory = "Graphing\\Overlay";
		private string _strSymbolDirectory = "Graphing\\Symbols";
		private List<IGraphDisplay> _selectedGraphDisplays = new List<IGraphDisplay>();
		private bool _mdiMode = true;
		private List<string> _autoLoadFiles = new List<string>();
		private Pen _currentDisplayPen = Pens.LightBlue;
		private Pen _selectedDisplayPen = Pens.Red;
		private VisibilityManager _visibilityManager = Graphing.VisibilityManager.Instance;
		private Cursor _cursorBeforeWait = Cursors.Default;

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphingForm"/> class.
		/// </summary>
		public GraphingForm()
        {
            // Makes resource lookups follow the user's regional culture, so localised strings
            // match the number and date formats in use.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // _mdiMode has already been set by its field initializer, so the form starts as an MDI
            // container by default.
            IsMdiContainer = _mdiMode;
			GraphingForm._instance = this;

			// A missing connection does not stop construction. The flag makes GraphingForm_Load
			// show a message and exit, and it stops FormClosing from saving settings.
			if (!MapInfoConnectionAvailable())
				_exitingAbnormal = true;

			InitializeComponent();

        	// Each tooltip shows only a preview image, with empty header, body and footer text.
        	superTooltip.SetSuperTooltip(buttonItemShowTable, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewTable, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemTernaryGraph, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewTernary, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemStereogramGraph, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewStereogram, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemRose, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewRose, null, eTooltipColor.Office2003));
            superTooltip.SetSuperTooltip(buttonItemClock, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewClock, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemGraphBuilder, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewBuilder, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemMap, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewMap, null, eTooltipColor.Office2003));
            superTooltip.SetSuperTooltip(buttonItemPointScatter, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewScatter, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemLineGraph, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewLine, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemBarGraph, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewBar, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItem3DScatter, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.Preview3D, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemBubble, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewBubble, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemTable, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewTable, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemMultiLineGraph, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewLines, null, eTooltipColor.Office2003));
            superTooltip.SetSuperTooltip(buttonItemHistCountGraph, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewHistogram, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemBoxGraph, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewBox, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemPieGraph, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewPie, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemScatterMatrix, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewScatterMatrix, null, eTooltipColor.Office2003));
        	superTooltip.SetSuperTooltip(buttonItemProbabilityGraph, new SuperTooltipInfo(String.Empty, String.Empty, String.Empty, Graphing.Properties.Resources.PreviewProbability, null, eTooltipColor.Office2003));

		    (DeviceManager.Instance).ToString();
            // The device options are set from saved settings before StartDirect3D below, so they
            // take effect when the device is created.
            DeviceManager.Instance.Viewport = this;
            DeviceManager.Instance.ForceSoftwareDrivers = Graphing.Properties.Settings.Default.GeneralUseSoftwareDevice;
            DeviceManager.Instance.HardwareAccelerate = Graphing.Properties.Settings.Default.GeneralUseHardwareAcceleration;
            DeviceManager.Instance.UsePureDeviceIfAvailable = Graphing.Properties.Settings.Default.GeneralUsePureDevice;
            DeviceManager.Instance.InvalidateDeviceObjects += new EventHandler(Direct3D_InvalidateDeviceObjects);
		    
			SetupLocalisation();

			DeviceManager.Instance.StartDirect3D();

		    // The popup toolbar is built only at run time, not when the form is hosted in the
		    // designer.
		    if (!DesignMode)
				_popupToolbar = new PopupToolbar();
        }

        private void Direct3D_InvalidateDeviceObjects(object sender, EventArgs e)
        {

        }

        private void GraphingForm_Load(object sender, EventArgs e)
		{
			// Set by the constructor when no MapInfo connection was available. The splash is
			// hidden first so the message box is not covered.
			if (_exitingAbnormal == true)
			{
				SplashWindow.Current.Hide(this);
				MessageBox.Show(Resource.CannotRunThisPluginStandalone, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				Application.Exit();
				return;
			}

			// The window title is built from the file name, without extension, of the path
			// returned by MapInfoConnection.HelpPath.
			Text = string.Format("{0} GraphMap", Path.GetFileNameWithoutExtension(MapInfoConnection.HelpPath()));
			ribbonTabGraphs.Checked = true;
			comboBoxItemSize.Text = "2";
            // Raised while the point-size and symbol combo boxes are filled, so selection handlers
            // that check it ignore those programmatic changes.
            _ignoreSelectionBinChanges = true;
            Util.LoadPointSizePreview(comboBoxItemSize.ComboBoxEx);
			Util.LoadSymbolStore(_strSymbolDirectory, comboBoxItemSymbol.ComboBoxEx);
            _ignoreSelectionBinChanges = false;
        	_visibilityManager.LoadVisibilityFields(comboBoxItemVisibleField.ComboBoxEx);
			
			tabStrip.MdiForm = this;

			_popupColorBtn = new ColorButton();
			_popupColorBtn.Width = 100;
			_popupColorBtn.Changed += popupColorBtn_Changed;
			// Index 0 puts the colour picker at the top of the tab context menu.
			// ToolStripControlHost lets a plain control sit inside a ToolStrip menu.
			contextMenuStripTab.Items.Insert(0, new ToolStripControlHost(_popupColorBtn));

			progressBarItem.Visible = false;
			// Runs before the data-manager hooks and event handlers are attached, so settings such
			// as the overlay search path and default bin are in place before any table opens.
			LoadSettings();
	
			_dataManager.HooksInit();

			_dataManager.OnTableOpened += _dataManager_OnTableOpened;
			// A structure change reuses the table-opened handler, so the visibility field list is
			// rebuilt in both cases.
			_dataManager.OnTableStructureChanged += _dataManager_OnTableOpened;
			_dataManager.OnTableClosed += _dataManager_OnTableClosed;
			_visibilityManager.OnStatusChanged += visibilityManager_OnStatusChanged;
        	_visibilityManager.OnNumGroupsChanged += visibilityManager_OnNumGroupsChanged;
			_visibilityManager.OnCustomGroupsSet += visibilityManager_OnCustomGroupsSet;

			FileLocator.FileSearchPaths.Add(OverlayDirectory);
			FileLocator.FileSearchPaths.Add(LUTDirectory);

			ResourceManager.Instance.AddFont("Arial", 12);

			// Files given for auto-loading are opened on a background thread, using the
			// AutoCacheCreateOnLoad setting. Otherwise, when AskForTable is set and the MapInfo
			// prompt opens fewer than one table, auto-mapping is turned off.
			if (AutoLoadFiles.Count > 0)
			{
				var asFiles = AutoLoadFiles.ToArray();
				_dataManager.OpenTableFromMapInfoInThread(asFiles, Graphing.Properties.Settings.Default.AutoCacheCreateOnLoad);
			}
			else 
				if (AskForTable && (OpenTableFromMapInfo() < 1))
					_autoMap = false;

			Util.ResetBinQueryName();
			// Plugins are created only after tables and settings are set up, and the splash is
			// hidden last so it stays up through the whole load.
			_plugInManager = new PluginManager();
			SplashWindow.Current.Hide(this);
		}

		private void _dataManager_OnTableClosed(object sender, EventArgs e)
		{
			_visibilityManager.LoadVisibilityFields(comboBoxItemVisibleField.ComboBoxEx);
		}

		/// <summary>
		/// Refreshes the visible-field list for the newly opened table. When auto-mapping is on, it
		/// opens a map for the first table that MapInfo reports as mappable, or that has both MapX
		/// and MapY columns set.
		/// </summary>
		private void _dataManager_OnTableOpened(object sender, TableEventArgs e)
		{
			_visibilityManager.LoadVisibilityFields(comboBoxItemVisibleField.ComboBoxEx);
			if (_autoMap)
			{
				// Cleared before the test, so auto-mapping fires at most once per arming even when
				// the table turns out not to be mappable.
				_autoMap = false;
				if (MapInfoConnection.GetTableMappable(MapInfoConnection.TableNameFromFilename(e.DataManagerItem.Filename)) ||
					(!String.IsNullOrEmpty(e.DataManagerItem.MapX) && !String.IsNullOrEmpty(e.DataManagerItem.MapY)))
				{
					// Invoke runs the map button handler on the form's UI thread, so it also works
					// when the event is raised from a worker thread.
					this.Invoke((VoidVoid)delegate { newMapBtn_Click(null, null); });
				}
			}
		}

		private void GraphingForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The plugin manager is created only at the end of a normal load, so it may still be
			// null when the form closes after an abnormal start.
			if(_plugInManager != null)
				_plugInManager.UnLoadPlugins();
			this.SelectionStatPanel.UpdateStats(null);
			CloseAllDataTable();
			ResourceManager.Instance.Dispose();

			// Settings are not saved after an abnormal start, so a run without MapInfo does not
			// overwrite the user's saved window and layout settings.
			if (!_exitingAbnormal)
			{
		        SaveSettings();
			}
			DeviceManager.Instance.StopDirect3D();
			// Any earlier cancellation is cleared, so closing always goes ahead once this handler
			// has torn down plugins, tables and the Direct3D device.
			if (e.Cancel)
		        e.Cancel = false;
		}

        #region Property Settings

		/// <summary>
		/// Stores QAT, dock layout, application settings, window bounds and recent files.
		/// LoadSettings reads them back on the next start.
		/// </summary>
		void SaveSettings()
		{
			// A minimized window has no useful Location or Size, so it is restored first and the
			// bounds saved below are real.
			if (WindowState == FormWindowState.Minimized)
				WindowState = FormWindowState.Normal;
			try
			{
				// The QAT layout is written only when the ribbon flags it as changed. LoadSettings
				// and ResetSettings set the flag when they apply the default, so that default gets
				// saved.
				if (ribbonControl.QatLayoutChanged)
					Graphing.Properties.Settings.Default.QATLayout = ribbonControl.QatLayout;

				Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming);
				// The dock layout file sits beside the per-user roaming config file, which is the
				// same path LoadSettings reads. Any failure here is ignored, so the settings below
				// are still saved.
				String path = Path.Combine(Path.GetDirectoryName(config.FilePath), "dotNetBarLayout.xml");
				dotNetBarManager.SaveLayout(path);
			}
			catch
			{
			}

			_defaultSettings.SaveTo(Properties.Settings.Default);

            Properties.Settings.Default.WindowMaximised = WindowState == FormWindowState.Maximized;
			// When maximised, RestoreBounds holds the normal-state bounds, so the saved size is
			// the one to return to after un-maximising.
			if(Properties.Settings.Default.WindowMaximised)
			{
				Properties.Settings.Default.WindowPos = RestoreBounds.Location;
				Properties.Settings.Default.WindowSize = RestoreBounds.Size;
			}
			else
			{
				Properties.Settings.Default.WindowPos = Location;
				Properties.Settings.Default.WindowSize = Size;
			}

			Graphing.Properties.Settings.Default.RecentFiles = RecentFileGetSetting();

			Properties.Settings.Default.Save();

			// Holding Ctrl while closing also writes the dock layout to defaultLayout.xml beside
			// the executable. That is the file ResetSettings loads.
			if (NativeWIN32.IsKeyDown(Keys.ControlKey))
			{
				try
				{
					String path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "defaultLayout.xml");
					dotNetBarManager.SaveLayout(path);
				}
				catch
				{
				}
			}
		}

		void LoadSettings()
		{
			// The third argument is the fallback path, used when the registry value is not found.
			_strLUTDirectory = Util.GetRegistryString("Software\\Galrono\\Common", "LUT_PATH", "C:\\Program Files\\Galrono\\Common\\LUT\\");
			// When no overlay path is stored, a folder under the user's Documents is created if
			// needed and saved as the overlay path. It is added to both search-path lists only in
			// this case.
			if (Properties.Settings.Default.OverlayPath == null || Properties.Settings.Default.OverlayPath.Length < 1)
			{
				String x = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Galrono GraphMap");
				if (!Directory.Exists(x))
					Directory.CreateDirectory(x);
				Properties.Settings.Default.OverlayPath = x;

				_dataManager.FileSearchPaths.Add(x);	
				FileLocator.FileSearchPaths.Add(x);
			}

			_defaultSettings = new AppSettings();

			// Holding Ctrl at start-up skips every saved preference and takes the defaults branch
			// below.
			if (!NativeWIN32.IsKeyDown(Keys.ControlKey))	//if allowed to, then load saved settings
			{
				try
				{
					// Themes other than the three listed leave the ribbon colour scheme unchanged.
					if (Properties.Settings.Default.GeneralTheme == Resource.ItemThemeBlue)
						RibbonPredefinedColorSchemes.ChangeOffice2010ColorTable(Instance, eOffice2010ColorScheme.Blue);
					else if (Properties.Settings.Default.GeneralTheme == Resource.ItemThemeBlack)
						RibbonPredefinedColorSchemes.ChangeOffice2010ColorTable(Instance, eOffice2010ColorScheme.Black);
					else if (Properties.Settings.Default.GeneralTheme == Resource.ItemThemeSilver)
						RibbonPredefinedColorSchemes.ChangeOffice2010ColorTable(Instance, eOffice2010ColorScheme.Silver);

					if (Properties.Settings.Default.QATLayout != null && Properties.Settings.Default.QATLayout.Length > 0)
						ribbonControl.QatLayout = Properties.Settings.Default.QATLayout;
					else
						ribbonControl.QatLayout = _defaultQatLayout;

					System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoaming);
				    String path = Path.Combine(Path.GetDirectoryName(config.FilePath), "dotNetBarLayout.xml");
					// Loads the dock layout saved by SaveSettings. Any failure in this block, such
					// as a missing file, is swallowed, and the ribbon keeps its designer layout.
					dotNetBarManager.LoadLayout(path);

					DockContainerItem item; Bar bar;
					// The properties panel's bar and item are looked up and passed to ShowBar with
					// false.
					GetBarShowing(PropertiesPanel, out item, out bar);
					ShowBar(bar, item, false);

					// The ribbon toggle buttons are synced with whether each panel is showing in
					// the loaded layout.
					buttonItemShowDataWindow.Checked = GetBarShowing(TablePanel, out item, out bar);
					buttonItemShowLegendWindow.Checked = GetBarShowing(ColorPanel, out item, out bar);
					buttonItemShowSelectionStatsWindow.Checked = GetBarShowing(SelectionStatPanel, out item, out bar);
					buttonItemShowTableRelationsWindow.Checked = GetBarShowing(RelationsPanel, out item, out bar);
					buttonItemShowPropertiesWindow.Checked = GetBarShowing(PropertiesPanel, out item, out bar);

					// Sending the ribbon and status bar to the back changes their docking order
					// relative to the docked panels.
					ribbonControl.SendToBack();
					barStatus.SendToBack();
				}
				catch
				{
				}

				_defaultSettings.LoadFrom(Properties.Settings.Default);
				RecentFileSetSetting(Properties.Settings.Default.RecentFiles);

				try
				{
					// Restore Window Size and Position
					var originalPos = Properties.Settings.Default.WindowPos;
					var originalsize = Properties.Settings.Default.WindowSize;
					var useSize = Properties.Settings.Default.WindowSize;

					// A stored size is used only when both width and height are at least 200. For
					// example, a saved 150 x 600 size is ignored and the form keeps its designer
					// size and position.
					if ((useSize.Width >= 200) && (Properties.Settings.Default.WindowSize.Height >= 200))
					{
						Location = Properties.Settings.Default.WindowPos;
						Size = Properties.Settings.Default.WindowSize;

						if (Properties.Settings.Default.WindowMaximised)
						{
							WindowState = FormWindowState.Maximized;
						}
					}
				}
				catch
				{
				}
			}
			else 							// defaults settings if CTRL-key held down
			{
				ribbonControl.QatLayout = _defaultQatLayout;
                // Marking the default QAT as changed makes SaveSettings write it at close,
                // replacing the previously saved layout.
                ribbonControl.QatLayoutChanged = true;
                _defaultSettings.OverlayDirectory = Graphing.Properties.Settings.Default.OverlayPath;
			}
			// Runs on both paths, whether saved settings were loaded or defaults were used.
			_defaultSettings.ApplyDefaultBin();

			//Cannot allow window to be created in a minimised state
			if (WindowState == FormWindowState.Minimized)
			{
				WindowState = FormWindowState.Normal;
				Location = new Point(100, 100);
				Size = new Size(500, 500);
			}
		}

		/// <summary>
		/// Restores the default QAT and loads defaultLayout.xml from the executable folder, which
		/// is written by a Ctrl-held close. It then resyncs the panel toggle buttons. If the file
		/// is absent, the user is alerted and only the QAT is reset.
		/// </summary>
		void ResetSettings()
		{
			ribbonControl.QatLayout = _defaultQatLayout;
			ribbonControl.QatLayoutChanged = true;

			String path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "defaultLayout.xml");
			if (File.Exists(path))
			{
				dotNetBarManager.LoadLayout(path);
				DockContainerItem item; Bar bar;
				buttonItemShowDataWindow.Checked = GetBarShowing(TablePanel, out item, out bar);
				buttonItemShowLegendWindow.Checked = GetBarShowing(ColorPanel, out item, out bar);
				buttonItemShowSelectionStatsWindow.Checked = GetBarShowing(SelectionStatPanel, out item, out bar);
				buttonItemShowTableRelationsWindow.Checked = GetBarShowing(RelationsPanel, out item, out bar);
				buttonItemShowPropertiesWindow.Checked = GetBarShowing(PropertiesPanel, out item, out bar);
			}
			else
				Util.AlertUser(String.Format(Resource.ErrorFileDoesNotExist_0, path));
		}

		#endregion

		private void GraphingForm_Activated(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void exit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

        /// <summary>
        /// Opens a recent or browsed file. Files ending in .gmw, matched case-insensitively (for
        /// example DATA.GMW), are loaded as workspaces. Any other file is opened as a data table,
        /// and the result reports success.
        /// </summary>
        public bool OpenMRUFile(String strFileName)
        {
			if (0 == String.Compare(Path.GetExtension(strFileName), ".gmw", true))
				return LoadWorkspace(strFileName, false);
			else if (_dataManager.Items.Count == 0)
				_autoMap = true;
			return _dataManager.OpenFile(strFileName, true);
        }

		private void openGraph_Click(object sender, System.EventArgs e)
		{
			OpenFileBrowser(null);
		}

		/// <summary>
		/// Shows the open-data dialog, or does nothing when any table is still loading. A base
		/// directory is used only if it exists; otherwise the dialog keeps its previous folder.
		/// </summary>
		private void OpenFileBrowser(string baseDirectory)
		{
			foreach (DataManagerItem item in _dataManager.Items)
			{
				if (item.Loaded == false)
				{
					Util.AlertUser(Resource.StillLoadingDatatable);
					return;
				}
			}
			openFileDialog.Title = Resource.PromptOpenData;
			openFileDialog.Filter = Resource.FileSpec_OpenData;
			if (baseDirectory != null && Directory.Exists(baseDirectory))
				openFileDialog.InitialDirectory = baseDirectory;

			if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				OpenMRUFile(openFileDialog.FileName);
		}
	}
}
