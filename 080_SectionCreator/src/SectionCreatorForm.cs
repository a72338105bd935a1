/*
 * Hosts the window that configures and previews drillhole sections and plans over a MapInfo
 * session. On load it binds a SectionCreatorEngine to the current drillhole project, checks that
 * the project folder can be written, copies saved settings into the engine and fills the controls
 * from it. The engine is the shared state: LoadSettings pushes stored preferences into it, the
 * preview reads it, and SaveSettings writes it back when the form closes unless Ctrl is held.
 * Preview requests go through UpdatePreview, which either draws at once or restarts a single-shot
 * 800 ms timer, so a burst of edits produces one redraw. Each time the form is activated it checks
 * that the drillhole module still has the same project open, and closes itself if not.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using CreateDrillholeCache;
using Galrono;
using Galrono.Core;
using Galrono.Core.Geometry;
using Galrono.Drillholes.Core;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.Downhole;
using Galrono.Drillholes.SectionCreator;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using Galrono.Windows;
using Galrono.Windows.Forms;
using SectionCreator.Properties;

namespace SectionCreator
{
  public partial class SectionCreatorForm : UtilityForm
  {
    private const int                       MAX_SECTION_NAME_SIZE = 25;
    /// <summary>
    /// Starts null and is passed to SectionCreatorEngine.LineEnumerator for every preview draw,
    /// whether the draw is immediate or timed.
    /// </summary>
    private SectionLine[]                   _selectedLines;
    private SectionCreatorEngine            _sectionEngine;
    /// <summary>
    /// Starts as an empty list and is handed to Utils.ShowPreview on every preview draw.
    /// </summary>
    private List<string>                    _collarsInEnvelope = new List<string>();
    /// <summary>
    /// Exposed as is through CollarsInProject, and used during Load to fill the filter window's
    /// envelope list.
    /// </summary>
    private List<string>                    _collarsInProject;
    private DataStore                       _dataStore;
    private bool                            _multiSectionOffsetManuallyEdited;
    private bool                            _multiPlanOffsetManuallyEdited;
    private bool                            _sectionNameManuallyEdited;
    /// <summary>
    /// While this is set, both UpdatePreview and the timer handler return without drawing anything.
    /// </summary>
    private bool                            _tryingToApply;
    /// <summary>
    /// Single-shot debounce timer created near the end of Load. Until then it is null, and
    /// UpdatePreview does nothing beyond setting the orientation.
    /// </summary>
    private System.Timers.Timer             _previewUpdateTimer;
    private MapInfoDrillholeProject         _drillholeProject;
    /// <summary>
    /// Defaults to true, but Load replaces it with the section manager's own setting once the
    /// project is known.
    /// </summary>
    private bool                            _addNewSectionsInSubDirectory = true;
    /// <summary>
    /// Stays true unless Load finds no drillhole project while the form is parented by an owner. In
    /// that case the owner reads this flag through LoadedSuccessfully instead of the form closing
    /// itself.
    /// </summary>
    private bool                            _loadedSuccessfully = true;

    /// <summary>
    /// Set when the project is read-only or when Activated finds the project has changed. Once it
    /// is set, Activated does nothing more.
    /// </summary>
    private bool                            _closing;
    private FormFilter                      _formFilter;        // Popup window - the method of filtering by drillholes in a region.
    private FormPreview3D                   _formPreview;
    private static SectionCreatorForm       _instance;          // Allow access to a Form level field.
    private string                          _collarUnits;       // Variable to store formation about the collar coordinate system.
    private bool                            _userEditableSection;
    private int                             _orienRight;
    private int                             _orienLeft;

    /// <summary>
    /// Connected at the end of Load and disconnected when the form closes.
    /// </summary>
    private DrillholeEventBroker            _drillholeEventBroker;

    private System.ComponentModel.IContainer                   components;
    private Galrono.Windows.Forms.BrandedTitleBar                brandedTitleBar;
    private System.Windows.Forms.TabControl                    tabControl;
    private System.Windows.Forms.TabPage                       tabPageDefine;
    private System.Windows.Forms.GroupBox                      groupBoxOutputSection;
    private System.Windows.Forms.ComboBox                      comboBoxNameSection;
    private System.Windows.Forms.Label                         labelNameSection;
    private System.Windows.Forms.GroupBox                      groupBoxManualHoleSelection;
    private System.Windows.Forms.CheckBox                      checkBoxIncludeIntersectionsAtDepth;
    private System.Windows.Forms.CheckBox                      checkBoxCompleteHoleTraces;
    private System.Windows.Forms.GroupBox                      groupBoxEnvelope;
    private System.Windows.Forms.Button                        buttonLoadSelectedLine;
    private System.Windows.Forms.Label                         labelViewDirection;
    private System.Windows.Forms.Label                         labelEnvelopeWidth;
    private System.Windows.Forms.TextBox                       textBoxEnvelopeLength;
    private System.Windows.Forms.Label                         labelEnvelopeLength;
    private System.Windows.Forms.TextBox                       textBoxEnvelopeOrientation;
    private System.Windows.Forms.Label                         labelEnvelopeOrientation;
    private System.Windows.Forms.TextBox                       textBoxEnvelopeOriginN;
    private System.Windows.Forms.Label                         labelEnvelopeOriginN;
    private System.Windows.Forms.TextBox                       textBoxEnvelopeOriginE;
    private System.Windows.Forms.Label                         labelEnvelopeOriginE;
    private System.Windows.Forms.GroupBox                      groupBoxDisplayType;
    private System.Windows.Forms.RadioButton                   radioButtonHorizontal;
    private System.Windows.Forms.RadioButton                   radioButtonVertical;
    private System.Windows.Forms.TabPage                       tabPageAnnotate;
    private System.Windows.Forms.GroupBox                      groupBoxLabels;
    private System.Windows.Forms.CheckBox                      checkBoxBottomLabel;
    private System.Windows.Forms.Button                        buttonCollarLabel;
    private System.Windows.Forms.CheckBox                      checkBoxCollarLabel;
    private System.Windows.Forms.GroupBox                      groupBoxTicks;
    private System.Windows.Forms.Label                         label15;
    private System.Windows.Forms.ComboBox                      comboBoxNthLabel;
    private System.Windows.Forms.CheckBox                      checkBoxDepthTicks;
    private System.Windows.Forms.Label                         label14;
    private System.Windows.Forms.CheckBox                      checkBoxShowDistFromPlane;
    private System.Windows.Forms.TextBox                       textBoxDepthInterval;
    private System.Windows.Forms.Label                         label16;
    private System.Windows.Forms.GroupBox                      groupBoxScaling;
    private System.Windows.Forms.Label                         labelPreferedScale;
    private System.Windows.Forms.TabPage                       tabPageMultiple;
    private System.Windows.Forms.CheckBox                      checkBoxGenerateMultipleSections;
    private System.Windows.Forms.GroupBox                      groupBoxGenerateMultipleSections;
    private System.Windows.Forms.Label                         labelOffsetMultiSectionUnits;
    private System.Windows.Forms.Label                         labelNumMultiSections;
    private System.Windows.Forms.Label                         labelMultiSectNameSuffix;
    private System.Windows.Forms.ComboBox                      comboBoxMultiSectNameSuffix;
    private System.Windows.Forms.TextBox                       textBoxOffsetMultiSection;
    private System.Windows.Forms.Label                         labelOffsetMutliSection;
    private System.Windows.Forms.TabPage                       tabPageDownholeData;
    private System.Windows.Forms.GroupBox                      groupBoxDownholeDataDisplay;
    private Galrono.Windows.Forms.ItemSelect                     itemSelectDownholeTables;
    private System.Windows.Forms.ComboBox                      comboBoxDownholeDisplay;
    private System.Windows.Forms.CheckBox                      checkBoxDownholeDisplay;
    private System.Windows.Forms.TabPage                       tabPageSurfaces;
    private System.Windows.Forms.GroupBox                      groupBoxOtherSurface;
    private System.Windows.Forms.Label                         labelSurfaceOptions;
    private System.Windows.Forms.Panel                         panelOtherSurfaceOptions;
    private System.Windows.Forms.TextBox                       textBoxSurfaceScale;
    private System.Windows.Forms.TextBox                       textBoxSurfaceOffset;
    private System.Windows.Forms.Button                        buttonStyle;
    private System.Windows.Forms.Label                         label31;
    private System.Windows.Forms.RadioButton                   radioButtonSpecifyScale;
    private System.Windows.Forms.RadioButton                   radioButtonAutoScale;
    private System.Windows.Forms.RadioButton                   radioButtonSpecifyOffset;
    private System.Windows.Forms.RadioButton                   radioButtonAutoOffset;
    private System.Windows.Forms.RadioButton                   radioButtonRelativePosition;
    private System.Windows.Forms.RadioButton                   radioButtonAbsolutePosition;
    private System.Windows.Forms.CheckedListBox                checkedListBoxSurfaces;
    private System.Windows.Forms.GroupBox                      groupBoxTopo;
    private System.Windows.Forms.Button                        buttonTopoLineStyle;
    private System.Windows.Forms.Label                         label28;
    private System.Windows.Forms.CheckBox                      checkBoxTopoLine;
    private System.Windows.Forms.Button                        buttonClose;
    private System.Windows.Forms.Button                        buttonGenerate;
    private System.Windows.Forms.GroupBox                      groupBoxPlan;
    private System.Windows.Forms.TextBox                       textBoxElevationWidth;
    private System.Windows.Forms.CheckBox                      checkBoxDesurveyAll;
    private System.Windows.Forms.Label                         labelElevationWidth;
    private System.Windows.Forms.CheckBox                      checkBoxUseElevationRange;
    private System.Windows.Forms.TextBox                       textBoxCentralElevation;
    private System.Windows.Forms.Label                         labelCentralElevation;
    private System.Windows.Forms.GroupBox                      groupBoxDefineBy;
    private System.Windows.Forms.RadioButton                   radioButtonSelectManual;
    private System.Windows.Forms.RadioButton                   radioButtonSelectEnvelope;
    private System.Windows.Forms.GroupBox                      groupBoxEnvelopeHoles;
    private System.Windows.Forms.ComboBox                      comboBoxEnvelopeWidth;
    private System.Windows.Forms.GroupBox                      groupBoxPlanHoles;
    private System.Windows.Forms.Button                        buttonSelectCollarsFromMapInfo;
    private System.Windows.Forms.Panel                         panelUseElevationRange;
    private System.Windows.Forms.GroupBox                      groupBoxOutputPlan;
    private System.Windows.Forms.Label                         labelOutputPlan;
    private System.Windows.Forms.Panel                         panelMultiSectCreate;
    private System.Windows.Forms.Panel                         panelDepthTicks;
    private System.Windows.Forms.Button                        buttonBottomLabel;
    private System.Windows.Forms.Button                        buttonPopulateFromMapInfo;
    private System.Windows.Forms.ImageList                     imageListTabs;
    private System.Windows.Forms.Label                         label3;
    private System.Windows.Forms.Panel                         panelSurfaceOffset;
    private System.Windows.Forms.Panel                         panelSurfacePosition;
    private System.Windows.Forms.Panel                         panelSurfaceScale;
    private System.Windows.Forms.Label                         labelLabelOffsetUnits;
    private System.Windows.Forms.Label                         labelDepthIntervalUnit;
    private System.Windows.Forms.Label                         labelStatus;
    private System.Windows.Forms.ListBox                       listBoxEnvelopeHoles;
    private System.Windows.Forms.TextBox                       textBoxNamePlan;
    private Galrono.Windows.Forms.ItemSelect                     itemSelectPlanHoles;
    private Galrono.Windows.Forms.ItemSelect                     itemSelectManualHoles;
    private Galrono.Windows.Forms.ProgressBar                    progressBar;
    private System.ComponentModel.BackgroundWorker             backgroundWorker;
    private System.Windows.Forms.Label                         labelDefaultLabelSize;
    private System.Windows.Forms.Label                         labelDefaultTextStyle;
    private System.Windows.Forms.Label                         label4;
    private System.Windows.Forms.FontDialog                    fontDialog;
    private System.Windows.Forms.ComboBox                      comboBoxMultiPlanNameSuffix;
    private System.Windows.Forms.TextBox                       textBoxOffsetMultiPlan;
    private System.Windows.Forms.ContextMenuStrip              contextMenuStripExisting;
    private Galrono.Windows.PickFontButton                       buttonDefaultTextStyle;
    private System.Windows.Forms.Button                        buttonLoadSettings;
    private System.Windows.Forms.CheckBox                      checkBoxShowLabels;
    private System.Windows.Forms.Panel                         panelDepthLabels;
    private System.Windows.Forms.Button                        buttonOptions;
    private System.Windows.Forms.TextBox                       textBoxPrefix;
    private System.Windows.Forms.Label                         labelMultiSuffix;
    private System.Windows.Forms.Label                         labelOptional;
    private System.Windows.Forms.NumericUpDown                 numericUpDownNumMultiSections;
    private System.Windows.Forms.CheckBox                      checkBoxFilter;
    private System.Windows.Forms.Button                        buttonFilter;
    private System.Windows.Forms.Label                         labelDownholeData;
    private System.Windows.Forms.Button                        buttonBottomIntersectLabel;
    private System.Windows.Forms.CheckBox                      checkBoxBottomIntersect;
    private System.Windows.Forms.Button                        buttonTopIntersectLabel;
    private System.Windows.Forms.CheckBox                      checkBoxTopIntersect;
    private System.Windows.Forms.RadioButton                   radioButtonTable;
    private System.Windows.Forms.RadioButton                   radioButtonManual;
    private System.Windows.Forms.Panel                         panelSectionEnvelopeManual;
    private System.Windows.Forms.Panel                         panelSectionEnvelopeTable;
    private Galrono.Windows.Forms.ItemSelect                     itemSelectSectionLines;
    private System.Windows.Forms.Button                        buttonTablePopulateFromSelectedLines;
    private System.Windows.Forms.CheckBox                      checkBoxShowDepthIntersectionSymbol;
    private System.Windows.Forms.NumericUpDown                 textBoxLabelOffset;
    private System.Windows.Forms.NumericUpDown                 textBoxDefaultLabelSize;
    private System.Windows.Forms.NumericUpDown                 textBoxScale;
    private System.Windows.Forms.Button                        buttonTrenchBottomIntersectLabel;
    private System.Windows.Forms.Button                        buttonTrenchTopIntersectLabel;
    private System.Windows.Forms.Button                        buttonTrenchCollarLabel;
    private System.Windows.Forms.Button                        buttonTrenchBottomLabel;
    private System.Windows.Forms.Label                         label2;
    private System.Windows.Forms.Label                         label1;
    private System.Windows.Forms.RadioButton                   towardsLeftRB;
    private System.Windows.Forms.RadioButton                   towardsRightRB;
    private System.Windows.Forms.RadioButton                   offsetTowardsRightRB;
    private System.Windows.Forms.RadioButton                   offsetTowardsLeftRB;
    private CreateDrillholeCache.CacheRefreshToggleButton      crtRefresh;

    #region Properties
    /// <summary>
    /// Returns the form built most recently by the constructor, or null before any has been built.
    /// </summary>
    public static SectionCreatorForm Instance
    {
      get { return _instance; }
    }

    public bool LoadedSuccessfully
    {
      get { return _loadedSuccessfully; }
    }

    public string CollarUnits
    {
      get { return _collarUnits; }
    }

    /// <summary>
    /// Reads through the engine, so it is only usable after PickStore has created _sectionEngine.
    /// SetupUnitLabels relies on this during Load.
    /// </summary>
    public string DepthUnits
    {
      get { return _sectionEngine.DrillholeProject.DepthUnits; }
    }

    /// <summary>
    /// Returns the form's own list rather than a copy, so changes a caller makes to it show up in
    /// the form.
    /// </summary>
    public List<string> CollarsInProject
    {
      get { return _collarsInProject; }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// InitializeComponent runs first so the designer controls exist. _mapInfo is then assigned
    /// before the base ConnectMapInfo call, and the new form becomes the one returned by Instance.
    /// </summary>
    public SectionCreatorForm()
    {
      this.InitializeComponent();
      _mapInfo = new Galrono.MIConnection();
      base.ConnectMapInfo(true);
      _instance = this;
    }
    #endregion

    #region CheckCanWriteDrillholeProject

    /// <summary>
    /// Probes write access by creating a small text file in the folder and deleting it again. Any
    /// exception during the delete, write or cleanup yields false. Only a successful write followed
    /// by a successful delete returns true.
    /// </summary>
    private bool CanWriteTo(string DirectoryPath)
    {
      // create some dummy data to check whether we can write it...

      string testFilename = Path.Combine(DirectoryPath, "_tmp_write_test.txt");

      try
      {
        // An existing probe file is deleted first, so the later File.Exists check only sees the
        // file written by this call.
        if (File.Exists(testFilename))
        {
          File.Delete(testFilename);
        }

        StreamWriter sw = new StreamWriter(testFilename);
        sw.WriteLine("test");
        sw.Close();

        // A probe that cannot be found after writing counts as not writable.
        if (File.Exists(testFilename))
        {
          File.Delete(testFilename);
        }
        else
        {
          return false;
        }
      }
      catch
      {
        return false;
      }

      return true;
    }

    #endregion

    #region SectionCreatorForm_Load
    /// <summary>
    /// Order matters here. PickStore creates the engine that every later step reads, and the write
    /// check runs before anything is bound to the project. The preview timer is created only after
    /// the controls are filled, so any UpdatePreview triggered while filling them finds a null
    /// timer and draws nothing.
    /// </summary>
    private void SectionCreatorForm_Load(object sender, EventArgs e)
    {
      #region PickStore
      // Without a project no engine exists. An owner-parented form stays open but reports the
      // failure through LoadedSuccessfully; otherwise the form closes itself.
      if (!PickStore())
      {
        AlertUser(Resources.ErrorNoDrillholeProject);

        if (UseOwnerParenting)
        {
          _loadedSuccessfully = false;
        }
        else
        {
          Close();
        }

        return;
      }
      #endregion
      #region CanWriteTo
      string drillProjectPath = _mapInfo.GetDrillholeProjectPath();

      // An empty or null path skips the write test, and Load continues as it would for a writable
      // project.
      if (!string.IsNullOrEmpty(drillProjectPath))
      {
        // For a read-only project the controls are disabled, _closing is set and _drillholeProject
        // stays null. As a result the Activated check is skipped, and SaveSettings returns early
        // when the form closes.
        if (!CanWriteTo(drillProjectPath))
        {
          AlertUser(Resources.ReadOnlyDrillholeProject, MessageBoxButtons.OK, MessageBoxIcon.Information);
          tabControl.Enabled = false;
          buttonGenerate.Enabled = false;
          buttonOptions.Enabled = false;
          _closing = true;
          return;
        }
      }
      #endregion
      // The filter window and the cache refresh button are bound to the same engine and project as
      // this form.
      _formFilter = new FormFilter(_mapInfo, _sectionEngine);
      _drillholeProject = (MapInfoDrillholeProject)_sectionEngine.DrillholeProject;
      this.crtRefresh.DrillHoleProject = _drillholeProject;

      // The cast assumes the project's section manager is a MapInfoDrillholeSectionManager; any
      // other type throws InvalidCastException here.
      _addNewSectionsInSubDirectory = ((MapInfoDrillholeSectionManager)_drillholeProject.SectionManager).AddNewSectionsInSubDirectory;

      #region Misc Inits

      // Settings are copied into the engine before the controls are filled. The collar list and
      // unit labels are prepared before the item selectors and the envelope list use them.
      LoadSettings();
      InitCollarsInProject();
      SetupUnitLabels();
      #endregion

      // The form starts with vertical sections chosen by envelope, and the plan name starts from
      // the resource default.
      radioButtonVertical.Checked = true;
      radioButtonSelectEnvelope.Checked = true;
      textBoxNamePlan.Text = Resources.LabelDefaultPlanName;
      #region ItemSelector Customisations

      CustomiseItemSelector(itemSelectPlanHoles);
      CustomiseItemSelector(itemSelectManualHoles);
      #endregion
      // UpdateInterface is given the engine after LoadSettings, so the controls reflect the values
      // just loaded.
      UpdateInterface(_sectionEngine, null);
      // Both name suffix combos start on their first entry.
      comboBoxMultiSectNameSuffix.SelectedIndex = 0;
      comboBoxMultiPlanNameSuffix.SelectedIndex = 0;

      // Fills the filter window's envelope list from the project's collars.
      UpdateInterface_ListBoxPreservingUnselectedItems(_formFilter.itemSelectEnvelope, _collarsInProject);
      // Assay tables start out selected in the downhole table list.
      itemSelectDownholeTables.SelectedItems = _sectionEngine.DrillholeProject.AssayTables;

      #region Get surfaces
      // Each surface table becomes a SurfaceOptions entry named after the table. Its Z field is
      // taken from the table's Tag when that is a string, and is null otherwise. The engine's list
      // then fills the checked list box; with no surface tables, both stay as they are.
      DrillholeTable[] surfaces = _sectionEngine.DrillholeProject.SurfaceTables;

      if (surfaces != null && surfaces.Length > 0)
      {
        foreach (DrillholeTable surface in surfaces)
        {
          SurfaceOptions options = new SurfaceOptions();
          options.Name = surface.Name;
          options.ZField = surface.Tag as string;

          _sectionEngine.AdditionalSurfaces.Add(options);
        }

        checkedListBoxSurfaces.Items.AddRange(_sectionEngine.AdditionalSurfaces.ToArray());
      }
      #endregion

      LoadDownholeSettings();

      // The timer waits 800 ms and fires once, because AutoReset is false. SynchronizingObject
      // makes Elapsed run on the form's UI thread, which the handler needs because it updates
      // controls.
      _previewUpdateTimer = new System.Timers.Timer();
      _previewUpdateTimer.Enabled = false;
      _previewUpdateTimer.SynchronizingObject = this;
      _previewUpdateTimer.AutoReset = false;
      _previewUpdateTimer.Interval = 800;
      _previewUpdateTimer.Elapsed += new ElapsedEventHandler(PreviewUpdateTimer_Elapsed);

      // The selected line is loaded and a timed preview is scheduled before the form subscribes to
      // the event broker.
      LoadSelectedLine(false);
      UpdatePreview();

      ConnectToEventBroker();
    }
    #endregion

    #region UpdatePreview
    /// <summary>
    /// Schedules a timed preview rather than drawing at once.
    /// </summary>
    private void UpdatePreview()
    {
      UpdatePreview(false);
    }

    /// <summary>
    /// Copies the orientation radio choice into the engine, then cancels any pending timed preview.
    /// With immediate set to true, the preview is drawn now. Otherwise the single-shot timer is
    /// restarted, so edits less than 800 ms apart collapse into one draw 800 ms after the last one.
    /// For example, edits at 0, 300 and 600 ms give a single draw at about 1400 ms.
    /// </summary>
    private void UpdatePreview(bool immediate)
    {
      if (_tryingToApply)
      {
        return;
      }
      // check the state of radio buttons to orient the sections
      if (towardsRightRB.Checked)
      {
        // If neither radio button is checked, the engine keeps its previous orientation string.
        _sectionEngine.SectOrientationStr = "right";
      }
      else if (towardsLeftRB.Checked)
      {
        _sectionEngine.SectOrientationStr = "left";
      }

      if (_previewUpdateTimer != null)
      {
        // Stop any pending preview updates
        if (_previewUpdateTimer.Enabled)
        {
          _previewUpdateTimer.Stop();
        }

        if (immediate)
        {
          // ShowPreview receives the preview display options, the engine, the lines enumerated
          // from _selectedLines and the envelope collar list. The envelope hole list is refreshed
          // only when it returns true.
          if (Utils.ShowPreview(_mapInfo,
                                Settings.Default.ShowPreviewEnvelope,
                                Settings.Default.ShowPreviewCenterLine,
                                _sectionEngine,
                                SectionCreatorEngine.LineEnumerator(_mapInfo, _sectionEngine, _selectedLines),
                                _collarsInEnvelope))
          {
            UpdateInterface_EnvelopeHoles();
          }
        }
        else
        {
          // start a timer for a preview update in the near future.
          _previewUpdateTimer.Start();
        }
      }
    }

    /// <summary>
    /// Runs on the UI thread through SynchronizingObject. _tryingToApply is checked again because
    /// it can become set after the timer was started. The orientation string set when the timer was
    /// scheduled is used as it stands.
    /// </summary>
    private void PreviewUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      if (_tryingToApply)
      {
        return;
      }

      // show the preview object.
      if (Utils.ShowPreview(_mapInfo,
                            Settings.Default.ShowPreviewEnvelope,
                            Settings.Default.ShowPreviewCenterLine,
                            _sectionEngine,
                            SectionCreatorEngine.LineEnumerator(_mapInfo, _sectionEngine, _selectedLines),
                            _collarsInEnvelope))
      {
        UpdateInterface_EnvelopeHoles();
      }
    }

    #endregion

    #region SetupUnitLabels
    /// <summary>
    /// Collar units come from the coordinate system of the drillhole collar table, then from the
    /// costean collar table if there is no drillhole one, and are "m" when neither exists.
    /// Horizontal quantities (origin, length, width and multi-section offset) are labelled in
    /// collar units, and elevation and depth quantities in the project's depth units.
    /// </summary>
    private void SetupUnitLabels()
    {
      string errorMessage;
      if (_sectionEngine.DrillholeProject.DrillholeCollarTable != null)
      {
        // The error text returned by GetTableCoordSys is not examined here.
        _collarUnits = _mapInfo.GetCoordSysUnits(_mapInfo.GetTableCoordSys(_sectionEngine.DrillholeProject.DrillholeCollarTable.Name, out errorMessage));
      }
      else if (_sectionEngine.DrillholeProject.CosteanCollarTable != null)
      {
        _collarUnits = _mapInfo.GetCoordSysUnits(_mapInfo.GetTableCoordSys(_sectionEngine.DrillholeProject.CosteanCollarTable.Name, out errorMessage));
      }
      else
      {
        _collarUnits = "m";
      }

      labelEnvelopeOriginE.Text = string.Format(Resources.LabelSectionStartE_0, _collarUnits);
      labelEnvelopeOriginN.Text = string.Format(Resources.LabelSectionStartN_0, _collarUnits);
      labelEnvelopeLength.Text = string.Format(Resources.LabelSectionLength_0, _collarUnits);
      labelEnvelopeWidth.Text = string.Format(Resources.LabelSectionWidth_0, _collarUnits);
      labelCentralElevation.Text = string.Format(Resources.LabelPlanCentralElevation_0, DepthUnits);
      labelElevationWidth.Text = string.Format(Resources.LabelPlanElevationWidth_0, DepthUnits);
      labelOffsetMultiSectionUnits.Text = _collarUnits;
      labelDepthIntervalUnit.Text = DepthUnits;
    }

    #endregion

    #region LoadDownholeSettings
    /// <summary>
    /// Fills the downhole display combo with the setting names found in the display directory and
    /// selects the first one. When none are found, the combo has no selection.
    /// </summary>
    private void LoadDownholeSettings()
    {
      string path = SectionCreatorEngine.GetDownholeDisplayDirectory(_mapInfo);
      string[] settings = SectionCreatorEngine.GetDownholeDisplaySettings(path);

      comboBoxDownholeDisplay.Items.AddRange(settings);

      if (comboBoxDownholeDisplay.Items.Count > 0)
      {
        comboBoxDownholeDisplay.SelectedIndex = 0;
      }
    }

    #endregion

    #region CustomiseItemSelector
    /// <summary>
    /// Relies on the selected list's parent being a TableLayoutPanel that holds buttons named
    /// buttonSelectAll and buttonUnSelectAll; if either is missing, the [0] index throws. Both
    /// buttons get short arrow captions, tooltips and one shared font one point smaller, so 8.25
    /// becomes 7.25. Column 1 is fixed at 35 pixels to fit them.
    /// </summary>
    private void CustomiseItemSelector(ItemSelect itemSelector)
    {
      System.Windows.Forms.TableLayoutPanel tableLayout = (System.Windows.Forms.TableLayoutPanel)itemSelector.SelectedListBox.Parent;
      Button button1 = (Button)tableLayout.Controls.Find("buttonSelectAll", true)[0];
      Button button2 = (Button)tableLayout.Controls.Find("buttonUnSelectAll", true)[0];
      Font newFont = new Font(button1.Font.FontFamily, button1.Font.Size - 1);

      button1.Text = ">>";
      button1.Font = newFont;
      _toolTip.SetToolTip(button1, Resources.LabelSelectAll);

      button2.Text = "<<";
      button2.Font = newFont;
      _toolTip.SetToolTip(button2, Resources.LabelSelectNone);

      tableLayout.Controls.Find("buttonSelectAll", true);

      tableLayout.ColumnStyles[1].SizeType = SizeType.Absolute;
      tableLayout.ColumnStyles[1].Width = 35;
    }

    #endregion

    #region PickStore
    /// <summary>
    /// Connects a DataStore for DRILLHOLE data and asks the connection for the current drillhole
    /// project name. An empty or null name returns false without creating the engine; otherwise the
    /// engine is built on a MapInfoDrillholeProject for that name.
    /// </summary>
    private bool PickStore()
    {
      _dataStore = new DataStore(Galrono.IO.MapInfoProvider.MapInfoProvider.Instance);
      _dataStore.Connect("DRILLHOLE");
      string drillholeProject = ((MapInfoConnection)_dataStore.Connection).DrillholeProject();
      if (string.IsNullOrEmpty(drillholeProject)) return false;

      _sectionEngine = new SectionCreatorEngine(_mapInfo, new Galrono.IO.Drillholes.MapInfoDrillholeProject(_dataStore, drillholeProject));

      return true;
    }

    #endregion

    #region SectionCreatorForm_FormClosing
    /// <summary>
    /// The preview table is removed and the settings are saved before the event broker is
    /// disconnected.
    /// </summary>
    private void SectionCreatorForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      Utils.RemovePreviewTable(_mapInfo);
      SaveSettings();

      DisconnectFromEventBroker();

    }

    #endregion

    #region SaveSettings
    /// <summary>
    /// Writes the engine's current values back to the application settings and persists them.
    /// Holding Ctrl when the form closes skips the whole write, leaving the stored settings
    /// unchanged.
    /// </summary>
    private void SaveSettings()
    {
      // The null check also covers a failed PickStore, where no engine was ever created.
      // A null _drillholeProject means Load stopped before the settings were loaded.
      if (_sectionEngine == null || _drillholeProject == null)	/* this can happen if the form is closed with OK, after updating the record... */
      {
        return;
      }

      if (!NativeWIN32.IsKeyDown(System.Windows.Forms.Keys.ControlKey))
      {
        Settings.Default.UseNewSectionEngine = _sectionEngine.UseNewSectionEngine;
        Settings.Default.DesurveyAssayTables = true;
        Settings.Default.ProcessDrillholes = true;
        Settings.Default.ProcessCosteans = true;
        Settings.Default.SectionTop = _sectionEngine.SectionOriginZ;

        // A negative width is not stored, so the previous setting is kept; zero is stored.
        if (_sectionEngine.SectionEnvelopeWidth >= 0)
          Settings.Default.EnvelopeWidth = _sectionEngine.SectionEnvelopeWidth;

        if (_sectionEngine.PlanElevationWidth >= 0)
          Settings.Default.PlanEnvelopeWidth = _sectionEngine.PlanElevationWidth;

        Settings.Default.IncludeIntersectionsAtDepth = _sectionEngine.IncludeIntersectionsAtDepth;
        Settings.Default.ClipToSectionEnvelope = _sectionEngine.ClipToSectionEnvelope;
        Settings.Default.PreferredScale = _sectionEngine.PreferedScale;
        Settings.Default.VerticalExageration = _sectionEngine.VerticalExaggeration;
        Settings.Default.DefaultLabelFont = _sectionEngine.LabelFontClause;
        Settings.Default.ShowCollarLabel = _sectionEngine.ShowCollarLabel;
        Settings.Default.ShowEOHLabel = _sectionEngine.ShowEOHCollarLabel;
        Settings.Default.ShowTopIntersect = _sectionEngine.ShowTopIntersectLabel;
        Settings.Default.ShowBottomInterset = _sectionEngine.ShowBottomIntersectLabel;
        Settings.Default.ShowEOHIntersections = _sectionEngine.ShowEOHLabelAndTick;
        Settings.Default.CollarLabelTemplate = _sectionEngine.CollarLabelTemplate;
        Settings.Default.EOHLabelTemplate = _sectionEngine.EOHLabelTemplate;
        Settings.Default.ShowDepthTicksAndLabels = _sectionEngine.ShowDepthTicks;
        Settings.Default.ShowDepthLabels = _sectionEngine.ShowDepthLabel;
        Settings.Default.ShowDistanceFromSectionPlane = _sectionEngine.ShowPlaneDistance;
        Settings.Default.DepthTickInterval = _sectionEngine.DepthTickInterval;
        Settings.Default.NthLabel = _sectionEngine.TickLabelEveryNth;
        Settings.Default.LabelOffset = _sectionEngine.TickLabelOffset;
        Settings.Default.ShowSurfaceLine = _sectionEngine.SurfaceLine;
        // The line style is stored as its pen clause string, which LoadSettings applies back only
        // when the string is not empty.
        Settings.Default.SurfaceLineStyle = _sectionEngine.SurfaceLineStyle.PenClause;
        Settings.Default.ShowPolylineInflections = false;
        Settings.Default.ShowPolylineOverlaps = false;

        SaveGalronoSettings(Settings.Default);
      }
    }
    #endregion

    #region LoadSettings
    /// <summary>
    /// Utils.SetDefaults fills the engine first. Anything not overwritten below keeps its default
    /// value, and so does everything when Ctrl is held during load.
    /// </summary>
    private void LoadSettings()
    {
      Utils.SetDefaults(_sectionEngine);

      if (!NativeWIN32.IsKeyDown(Keys.ControlKey))
      {
        _sectionEngine.UseNewSectionEngine = Settings.Default.UseNewSectionEngine;
        _sectionEngine.DesurveyAssayTables = Settings.Default.DesurveyAssayTables;

        // The survey mode is a flag set built from two settings. Both true gives Downhole |
        // Costean, one true gives that flag alone, and neither leaves mode 0.
        Galrono.Drillholes.Desurvey.SurveyModes mode = 0;
        if (Settings.Default.ProcessDrillholes)
          mode |= Galrono.Drillholes.Desurvey.SurveyModes.Downhole;
        if (Settings.Default.ProcessCosteans)
          mode |= Galrono.Drillholes.Desurvey.SurveyModes.Costean;

        _sectionEngine.SurveyMode = mode;

        _sectionEngine.SectionOriginZ = 0; // always set to 0

        _sectionEngine.SectionEnvelopeWidth = Settings.Default.EnvelopeWidth;
        _sectionEngine.PlanElevationWidth = Settings.Default.PlanEnvelopeWidth;

        _sectionEngine.IncludeIntersectionsAtDepth = Settings.Default.IncludeIntersectionsAtDepth;
        _sectionEngine.ClipToSectionEnvelope = Settings.Default.ClipToSectionEnvelope;
        _sectionEngine.PreferedScale = Settings.Default.PreferredScale;
        _sectionEngine.VerticalExaggeration = Settings.Default.VerticalExageration;

        // An empty stored font or line style string leaves the engine's default in place.
        if (!string.IsNullOrEmpty(Settings.Default.DefaultLabelFont))
          _sectionEngine.LabelFontClause = Settings.Default.DefaultLabelFont;

        _sectionEngine.ShowCollarLabel = Settings.Default.ShowCollarLabel;
        _sectionEngine.ShowEOHCollarLabel = Settings.Default.ShowEOHLabel;
        _sectionEngine.ShowTopIntersectLabel = Settings.Default.ShowTopIntersect;
        _sectionEngine.ShowBottomIntersectLabel = Settings.Default.ShowBottomInterset;
        _sectionEngine.ShowEOHLabelAndTick = Settings.Default.ShowEOHIntersections;
        _sectionEngine.CollarLabelTemplate = Settings.Default.CollarLabelTemplate;
        _sectionEngine.EOHLabelTemplate = Settings.Default.EOHLabelTemplate;
        _sectionEngine.ShowDepthTicks = Settings.Default.ShowDepthTicksAndLabels;
        _sectionEngine.ShowDepthLabel = Settings.Default.ShowDepthLabels;
        _sectionEngine.ShowPlaneDistance = Settings.Default.ShowDistanceFromSectionPlane;
        _sectionEngine.DepthTickInterval = Settings.Default.DepthTickInterval;
        _sectionEngine.TickLabelEveryNth = Settings.Default.NthLabel;
        _sectionEngine.TickLabelOffset = Settings.Default.LabelOffset;
        _sectionEngine.SurfaceLine = Settings.Default.ShowSurfaceLine;

        if (!string.IsNullOrEmpty(Settings.Default.SurfaceLineStyle))
          _sectionEngine.SurfaceLineStyle.PenClause = Settings.Default.SurfaceLineStyle;

        _sectionEngine.ShowMultiSectionPlaneBreaks = Settings.Default.ShowPolylineInflections;
        _sectionEngine.ShowMultiSectionPlaneOverlaps = Settings.Default.ShowPolylineOverlaps;

        // Downhole depth label defaults are loaded last, after every other stored value has been
        // applied.
        _sectionEngine.LoadDownholeDepthLabelDefaults();
      }
    }

    #endregion

    #region SectionCreatorForm_Activated
    /// <summary>
    /// Each activation checks that the drillhole module still runs and still has the same project
    /// open. If not, the form warns the user and closes.
    /// </summary>
    private void SectionCreatorForm_Activated(object sender, EventArgs e)
    {
      if (_closing) return;

      // Only test if the current drillhole project has not already formed a fatal exception.
      if (_drillholeProject != null)
      {
        if (!_mapInfo.GetDrillholeModuleRunning() || _sectionEngine.DrillholeProject.Name != _mapInfo.GetDrillholeProject())
        {
          // _closing is set before the alert, so the Activated event raised again when the message
          // box closes returns at once instead of alerting twice.
          _closing = true;
          AlertUser(Resources.ErrorDrillholeProjectChanged);
          this.Close();
        }
      }
    }

    #endregion
  }
}
