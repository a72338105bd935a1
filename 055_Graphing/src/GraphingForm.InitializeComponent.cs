/*
 * Builds the ribbon window's interface: it creates every ribbon bar, button, dock bar, dialog and
 * menu, suspends their layout, configures the graph ribbon's first buttons with resources,
 * shortcuts and click handlers, then calls five further setup parts in order.
 */
#region

using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using ColorPickerDropDown = DevComponents.DotNetBar.ColorPickerDropDown;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;

#endregion

namespace Graphing
{
    public partial class GraphingForm : Office2007RibbonForm, Galrono.IProgressCallback
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Every item is instantiated before any is configured, so AddRange can add items whose own
        /// setup comes later, as itemContainer1 takes buttonItemXAxis before that button's
        /// properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GraphingForm));
            openFileDialog = new OpenFileDialog();
            ribbonControl = new RibbonControl();
            ribbonPanelGraphs = new RibbonPanel();
            ribbonBarOtherGraphs = new RibbonBar();
            buttonItemTernaryGraph = new ButtonItem();
            buttonItemStereogramGraph = new ButtonItem();
            buttonItemRose = new ButtonItem();
            buttonItemClock = new ButtonItem();
            buttonItemRectClock = new ButtonItem();
            ribbonBarGraphs = new RibbonBar();
            buttonItemGraphBuilder = new ButtonItem();
            buttonItemMap = new ButtonItem();
            buttonItemPointScatter = new ButtonItem();
            buttonItemLineGraph = new ButtonItem();
            buttonItemBarGraph = new ButtonItem();
            buttonItem3DScatter = new ButtonItem();
            buttonItemBubble = new ButtonItem();
            buttonItemTable = new ButtonItem();
            ribbonBarAxis = new RibbonBar();
            itemContainer1 = new ItemContainer();
            buttonItemXAxis = new ButtonItem();
            buttonItemYAxis = new ButtonItem();
            buttonItemZAxis = new ButtonItem();
            itemContainer2 = new ItemContainer();
            buttonItemGroupAxis = new ButtonItem();
            buttonItemFilterAxis = new ButtonItem();
            buttonItemOrderAxis = new ButtonItem();
            buttonItemClearAxis = new ButtonItem();
            ribbonBarGroupGraphs = new RibbonBar();
            buttonItemMultiLineGraph = new ButtonItem();
            buttonItemHistCountGraph = new ButtonItem();
            buttonItemBoxGraph = new ButtonItem();
            buttonItemPieGraph = new ButtonItem();
            ribbonBarStatGraphs = new RibbonBar();
            buttonItemScatterMatrix = new ButtonItem();
            buttonItemProbabilityGraph = new ButtonItem();
            ribbonPanelGraph = new RibbonPanel();
            ribbonBarHistogram = new RibbonBar();
            itemContainer18 = new ItemContainer();
            checkBoxItemHistCumulative = new CheckBoxItem();
            checkBoxItem1 = new CheckBoxItem();
            checkBoxItemHistFrequency = new CheckBoxItem();
            labelItem9 = new LabelItem();
            itemContainer19 = new ItemContainer();
            labelItem11 = new LabelItem();
            itemContainer20 = new ItemContainer();
            buttonItemBinSize = new ButtonItem();
            buttonItemBinNum = new ButtonItem();
            itemContainer14 = new ItemContainer();
            textBoxItemBinSize = new TextBoxItem();
            ribbonBarShow = new RibbonBar();
            itemContainer13 = new ItemContainer();
            buttonItemGrid = new ButtonItem();
            buttonItemGridX = new ButtonItem();
            buttonItemGridY = new ButtonItem();
            buttonItemGridZ = new ButtonItem();
            buttonItemLog = new ButtonItem();
            buttonItemLogX = new ButtonItem();
            buttonItemLogY = new ButtonItem();
            buttonItemLogZ = new ButtonItem();
            buttonItemTitle = new ButtonItem();
            buttonItemTitleX = new ButtonItem();
            buttonItemTitleY = new ButtonItem();
            buttonItemTitleZ = new ButtonItem();
            labelItem7 = new LabelItem();
            itemContainer11 = new ItemContainer();
            checkBoxItemToolTips = new CheckBoxItem();
            checkBoxItemTitles = new CheckBoxItem();
            buttonItemWindowTabs = new ButtonItem();
            ribbonBarGraphAdditions = new RibbonBar();
            itemContainer16 = new ItemContainer();
            buttonItemDisplaySetBackground = new ButtonItem();
            buttonItemDisplaySetSelection = new ButtonItem();
            buttonItemRegression = new ButtonItem();
            buttonItemAddRegression = new ButtonItem();
            buttonItemCreateResidules = new ButtonItem();
            ribbonBarGeneralDisplay = new RibbonBar();
            itemContainer15 = new ItemContainer();
            buttonItemResetExtents = new ButtonItem();
            buttonItemDisplayCopy = new ButtonItem();
            buttonItemGraphProperties = new ButtonItem();
            ribbonBar3DNav = new RibbonBar();
            itemContainer3 = new ItemContainer();
            labelItem3 = new LabelItem();
            buttonItemSpinLeft = new ButtonItem();
            buttonItemScale3D = new ButtonItem();
            itemContainer5 = new ItemContainer();
            buttonItemSpinUp = new ButtonItem();
            buttonItemSpinStop = new ButtonItem();
            buttonItemSpinDown = new ButtonItem();
            itemContainer7 = new ItemContainer();
            labelItem4 = new LabelItem();
            buttonItemSpinRight = new ButtonItem();
            buttonItem3DTarget = new ButtonItem();
            ribbonBarAxisFormat = new RibbonBar();
            buttonItemAxisColour = new ButtonItem();
            labelItem5 = new LabelItem();
            colorPickerDropDownGraphBG = new ColorPickerDropDown();
            colorPickerDropDownGridColor = new ColorPickerDropDown();
            labelItem6 = new LabelItem();
            colorPickerDropDownAxisFG = new ColorPickerDropDown();
            colorPickerDropDownTitleTextColor = new ColorPickerDropDown();
            colorPickerDropDownScaleTextColor = new ColorPickerDropDown();
            colorPickerDropDownAxisBG = new ColorPickerDropDown();
            ribbonBarEditing = new RibbonBar();
            buttonItemDeleteSelection = new ButtonItem();
            buttonItemPointTable = new ButtonItem();
            ribbonBarGraphPanels = new RibbonBar();
            buttonItemLeftPanel = new ButtonItem();
            buttonItemRightPanel = new ButtonItem();
            buttonItemBottomPanel = new ButtonItem();
            ribbonPanelWindows = new RibbonPanel();
            ribbonBarWindows = new RibbonBar();
            buttonItemShowTabs = new ButtonItem();
            closeAllBtn = new ButtonItem();
            buttonItemWindowList = new ButtonItem();
            labelItemWindowList = new LabelItem();
            mdiWindowListItem = new MdiWindowListItem();
            buttonItemWindowsManager = new ButtonItem();
            ribbonBarSideBars = new RibbonBar();
            buttonItemShowDataWindow = new ButtonItem();
            buttonItemShowLegendWindow = new ButtonItem();
            buttonItemShowSelectionStatsWindow = new ButtonItem();
            buttonItemShowTableRelationsWindow = new ButtonItem();
            buttonItemShowPropertiesWindow = new ButtonItem();
            ribbonBarLayout = new RibbonBar();
            tileBtn = new ButtonItem();
            cascadeBtn = new ButtonItem();
            buttonItemAutoTile = new ButtonItem();
            buttonItemInsideOutside = new ButtonItem();
            ribbonPanelSettings = new RibbonPanel();
            ribbonBar1 = new RibbonBar();
            buttonItemWinsSeperate = new ButtonItem();
            buttonItemWinsInTabs = new ButtonItem();
            ribbonBarSettings = new RibbonBar();
            buttonItemSettings = new ButtonItem();
            buttonItemReset = new ButtonItem();
            ribbonBarMouseOperations = new RibbonBar();
            buttonItemDropLeft = new ButtonItem();
            itemContainerLeft = new ItemContainer();
            buttonItemSelectRectLeft = new ButtonItem();
            buttonItemSelectRegionLeft = new ButtonItem();
            buttonItemSelectRectLiveLeft = new ButtonItem();
            buttonItemSelectGraphLeft = new ButtonItem();
            buttonItemZoomInLeft = new ButtonItem();
            buttonItemZoomOutLeft = new ButtonItem();
            buttonItemPanLeft = new ButtonItem();
            buttonItem3DNavLeft = new ButtonItem();
            buttonItemAddPolygonLeft = new ButtonItem();
            buttonItemDropMiddle = new ButtonItem();
            itemContainerMiddle = new ItemContainer();
            buttonItemSelectRectMiddle = new ButtonItem();
            buttonItemSelectRegionMiddle = new ButtonItem();
            buttonItemSelectRectLiveMiddle = new ButtonItem();
            buttonItemSelectGraphMiddle = new ButtonItem();
            buttonItemZoomInMiddle = new ButtonItem();
            buttonItemZoomOutMiddle = new ButtonItem();
            buttonItemPanMiddle = new ButtonItem();
            buttonItem3DNavMiddle = new ButtonItem();
            buttonItemAddPolygonMiddle = new ButtonItem();
            buttonItemDropRight = new ButtonItem();
            itemContainerRight = new ItemContainer();
            buttonItemSelectRectRight = new ButtonItem();
            buttonItemSelectRegionRight = new ButtonItem();
            buttonItemSelectRectLiveRight = new ButtonItem();
            buttonItemSelectGraphRight = new ButtonItem();
            buttonItemZoomInRight = new ButtonItem();
            buttonItemZoomOutRight = new ButtonItem();
            buttonItemPanRight = new ButtonItem();
            buttonItem3DNavRight = new ButtonItem();
            buttonItemAddPolygonRight = new ButtonItem();
            ribbonPanelView = new RibbonPanel();
            ribbonBar3 = new RibbonBar();
            buttonItemTableRelationships = new ButtonItem();
            buttonItemShowTable = new ButtonItem();
            ribbonBarFields = new RibbonBar();
            buttonItemDerrivedColumns = new ButtonItem();
            buttonItemAddDerrivedCustom = new ButtonItem();
            buttonItemAddDerrivedLog10 = new ButtonItem();
            buttonItemAddDerrivedSqrt = new ButtonItem();
            buttonItemAddDerrivedExp = new ButtonItem();
            buttonItemPreconditionData = new ButtonItem();
            buttonItemDeleteColumn = new ButtonItem();
            ribbonBarSelection = new RibbonBar();
            itemContainer4 = new ItemContainer();
            buttonItemSelectAll = new ButtonItem();
            buttonItemSelectClear = new ButtonItem();
            buttonItemSelectInvert = new ButtonItem();
            buttonItemSaveSelection = new ButtonItem();
            ribbonBarMapInfo = new RibbonBar();
            itemContainer6 = new ItemContainer();
            buttonItemMapInfoSelectIn = new ButtonItem();
            buttonItemMapInfoSelectFrom = new ButtonItem();
            ribbonPanelDisplay = new RibbonPanel();
            ribbonBarVisibility = new RibbonBar();
            itemContainer21 = new ItemContainer();
            itemContainerVisibleField = new ItemContainer();
            labelItemVisibilityField = new LabelItem();
            comboBoxItemVisibleField = new ComboBoxItem();
            sliderItemVisible = new SliderItem();
            labelItemVisibleGroup = new LabelItem();
            itemContainerVisibilityPlayback = new ItemContainer();
            itemContainer31 = new ItemContainer();
            buttonItemPlayBackwards = new ButtonItem();
            buttonItemPlayStop = new ButtonItem();
            buttonItemPlay = new ButtonItem();
            buttonItemPlayOptions = new ButtonItem();
            itemContainerVisibilityType = new ItemContainer();
            itemContainer22 = new ItemContainer();
            buttonItemShowBelow = new ButtonItem();
            buttonItemShowUnique = new ButtonItem();
            buttonItemShowAbove = new ButtonItem();
            buttonItemVisibilityAdv = new ButtonItem();
            ribbonBarColour = new RibbonBar();
            buttonItemColorGroup = new ButtonItem();
            buttonItemColorRank = new ButtonItem();
            buttonItemColorAdv = new ButtonItem();
            itemContainerColor = new ItemContainer();
            colorPickerDropDown = new ColorPickerDropDown();
            labelItemColorPatch = new LabelItem();
            ribbonBarClear = new RibbonBar();
            buttonItemColorClear = new ButtonItem();
            labelItemClear = new LabelItem();
            buttonItemClearColor = new ButtonItem();
            buttonItemClearSize = new ButtonItem();
            buttonItemClearSymbol = new ButtonItem();
            buttonItemClearAll = new ButtonItem();
            ribbonBarSize = new RibbonBar();
            buttonItemSizeGroup = new ButtonItem();
            buttonItemSizeRank = new ButtonItem();
            buttonItemSizeAdv = new ButtonItem();
            itemContainer12 = new ItemContainer();
            labelItemSetSize = new LabelItem();
            comboBoxItemSize = new ComboBoxItem();
            ribbonBarSymbol = new RibbonBar();
            buttonItemSymbolGroup = new ButtonItem();
            itemContainer17 = new ItemContainer();
            labelItemSetSymbol = new LabelItem();
            comboBoxItemSymbol = new ComboBoxItem();
            ribbonBarLegend = new RibbonBar();
            buttonItemLegendFile = new ButtonItem();
            buttonItemLoadLegend = new ButtonItem();
            buttonItemSaveLegend = new ButtonItem();
            buttonItemLegendColumn = new ButtonItem();
            buttonItemColorToColumn = new ButtonItem();
            buttonItemSizeToColumn = new ButtonItem();
            buttonItemSymbolToColumn = new ButtonItem();
            buttonItemLegendFromColumn = new ButtonItem();
            buttonItemFile = new Office2007StartButton();
            superTabControlBackstage = new SuperTabControl();
            superTabControlPanelMapInfo = new SuperTabControlPanel();
            panelExMapInfo = new PanelEx();
            itemPanelMapInfo = new ItemPanel();
            panelEx6 = new PanelEx();
            checkBoxOverwrite = new CheckBoxX();
            labelXMapInfo = new LabelX();
            panelExFileOpen = new PanelEx();
            panelEx5 = new PanelEx();
            labelX11 = new LabelX();
            labelX12 = new LabelX();
            buttonXOpenWorkspsace = new ButtonX();
            panelEx4 = new PanelEx();
            labelX9 = new LabelX();
            labelX10 = new LabelX();
            buttonXOpenFromFile = new ButtonX();
            superTabItemOpen = new SuperTabItem();
            superTabControlPanelSave = new SuperTabControlPanel();
            panelEx3 = new PanelEx();
            labelX7 = new LabelX();
            labelX8 = new LabelX();
            buttonXSaveLegend = new ButtonX();
            panelEx2 = new PanelEx();
            labelX5 = new LabelX();
            labelX6 = new LabelX();
            buttonXExportTable = new ButtonX();
            buttonItemExportTab = new ButtonItem();
            buttonItemExportCSV = new ButtonItem();
            panelEx1 = new PanelEx();
            labelX3 = new LabelX();
            labelX4 = new LabelX();
            buttonXExportGraphs = new ButtonX();
            buttonItemExGrTab = new ButtonItem();
            buttonItemExGrBmp = new ButtonItem();
            buttonItemExGrXaml = new ButtonItem();
            panelExSaveWorkspace = new PanelEx();
            labelX2 = new LabelX();
            labelX1 = new LabelX();
            buttonX1 = new ButtonX();
            buttonItemSaveSessionOnly = new ButtonItem();
            buttonItemSaveSessionAndData = new ButtonItem();
            superTabItemSave = new SuperTabItem();
            superTabControlPanelRecent = new SuperTabControlPanel();
            panelExRecentPlaces = new PanelEx();
            recentPlacesItemsPanel = new ItemPanel();
            labelXRecentPlaces = new LabelX();
            panelExRecentDocs = new PanelEx();
            recentDocsItemPane = new ItemPanel();
            labelXRecentDocs = new LabelX();
            superTabItemRecent = new SuperTabItem();
            buttonItemPrinter = new ButtonItem();
            buttonItemCloseTables = new ButtonItem();
            buttonItemHelp2 = new ButtonItem();
            buttonItemOptions = new ButtonItem();
            buttonItemQuit = new ButtonItem();
            itemContainerMainMenuPanel = new ItemContainer();
            itemContainerMenuAndRecent = new ItemContainer();
            itemContainerMainMenu = new ItemContainer();
            buttonItemOpenMapInfo = new ButtonItem();
            buttonItemOpenFile = new ButtonItem();
            buttonItemLoadSession = new ButtonItem();
            buttonItemSaveSession = new ButtonItem();
            itemContainerSaveWorkspace = new ItemContainer();
            labelItemSaveWorkspace = new LabelItem();
            buttonItemSaveWorkspace = new ButtonItem();
            buttonItemSaveWorkspaceAndData = new ButtonItem();
            buttonItemPrint = new ButtonItem();
            buttonItemExportGraph = new ButtonItem();
            itemContainerExportGraph = new ItemContainer();
            labelItem8 = new LabelItem();
            buttonItemExportGraphTab = new ButtonItem();
            buttonItemExportGraphImage = new ButtonItem();
            buttonItemExportXAML = new ButtonItem();
            buttonItemExportData = new ButtonItem();
            itemContainerSaveData = new ItemContainer();
            labelItemSaveDataAs = new LabelItem();
            buttonItemExportDataTab = new ButtonItem();
            buttonItemExportDataCSV = new ButtonItem();
            buttonItemSaveLegendToMapInfo = new ButtonItem();
            buttonItemClose = new ButtonItem();
            itemContainerRecent = new ItemContainer();
            labelItemRecentDocuments = new LabelItem();
            itemContainerMainMenuBottomPanel = new ItemContainer();
            buttonItemFileOptions = new ButtonItem();
            buttonItemExit = new ButtonItem();
            office2007StartButton1 = new Office2007StartButton();
            itemContainer23 = new ItemContainer();
            itemContainer24 = new ItemContainer();
            itemContainer25 = new ItemContainer();
            buttonItem2 = new ButtonItem();
            buttonItem3 = new ButtonItem();
            buttonItem4 = new ButtonItem();
            buttonItem5 = new ButtonItem();
            itemContainer26 = new ItemContainer();
            labelItem12 = new LabelItem();
            buttonItem6 = new ButtonItem();
            buttonItem7 = new ButtonItem();
            buttonItem8 = new ButtonItem();
            buttonItem9 = new ButtonItem();
            itemContainer27 = new ItemContainer();
            labelItem13 = new LabelItem();
            buttonItem10 = new ButtonItem();
            buttonItem11 = new ButtonItem();
            buttonItem12 = new ButtonItem();
            buttonItem13 = new ButtonItem();
            itemContainer28 = new ItemContainer();
            labelItem14 = new LabelItem();
            buttonItem14 = new ButtonItem();
            buttonItem15 = new ButtonItem();
            buttonItem16 = new ButtonItem();
            buttonItem17 = new ButtonItem();
            itemContainer29 = new ItemContainer();
            labelItem15 = new LabelItem();
            itemContainer30 = new ItemContainer();
            buttonItem18 = new ButtonItem();
            buttonItem19 = new ButtonItem();
            ribbonTabGraphs = new RibbonTabItem();
            ribbonTabDisplay = new RibbonTabItem();
            ribbonTabData = new RibbonTabItem();
            ribbonTabSettings = new RibbonTabItem();
            ribbonTabWindows = new RibbonTabItem();
            ribbonTabItemGraphContext = new RibbonTabItem();
            ribbonTabItemGroupGraph = new RibbonTabItemGroup();
            buttonItemHelp = new ButtonItem();
            qatCustomizeItem1 = new QatCustomizeItem();
            ribbonTabItemGroupTable = new RibbonTabItemGroup();
            clearMenuStrip = new ContextMenuStrip(components);
            clearColourToolStripMenuItem = new ToolStripMenuItem();
            clearSymbolToolStripMenuItem = new ToolStripMenuItem();
            clearSizeToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator6 = new ToolStripSeparator();
            clearAllToolStripMenuItem = new ToolStripMenuItem();
            comboItem1 = new ComboItem();
            comboItem2 = new ComboItem();
            comboItem3 = new ComboItem();
            comboItem4 = new ComboItem();
            comboItem5 = new ComboItem();
            comboItem6 = new ComboItem();
            comboItem7 = new ComboItem();
            comboItem8 = new ComboItem();
            comboItem9 = new ComboItem();
            openLUTFileDialog = new OpenFileDialog();
            colorMenuStrip = new ContextMenuStrip(components);
            dotNetBarManager = new DotNetBarManager(components);
            barBottomDockSite = new DockSite();
            selectionStatsDock = new Bar();
            panelDockContainer3 = new PanelDockContainer();
            selectionStatPanel = new SelectionStatPanel();
            SelectionStatsDockContainer = new DockContainerItem();
            barLeftDockSite = new DockSite();
            dataDock = new Bar();
            panelDockContainer1 = new PanelDockContainer();
            tablePanel = new TablePanel();
            FileDockContainer = new DockContainerItem();
            legendDock = new Bar();
            panelDockContainer4 = new PanelDockContainer();
            colorPanel = new ColorPanel();
            ColourDockContainer = new DockContainerItem();
            tableRelationsDock = new Bar();
            panelDockContainer2 = new PanelDockContainer();
            relationsPanel = new RelationsPanel();
            TableRelationsDockContainer = new DockContainerItem();
            barRightDockSite = new DockSite();
            propertiesDock = new Bar();
            panelDockContainer5 = new PanelDockContainer();
            propertiesPanel = new PropertiesPanel();
            PropertiesDockContainer = new DockContainerItem();
            dockSite4 = new DockSite();
            dockSite1 = new DockSite();
            dockSite2 = new DockSite();
            dockSite3 = new DockSite();
            barTopDockSite = new DockSite();
            labelItem10 = new LabelItem();
            itemContainer8 = new ItemContainer();
            itemContainer9 = new ItemContainer();
            itemContainer10 = new ItemContainer();
            labelItem1 = new LabelItem();
            comboItem10 = new ComboItem();
            comboItem11 = new ComboItem();
            comboItem12 = new ComboItem();
            comboItem13 = new ComboItem();
            comboItem14 = new ComboItem();
            comboItem15 = new ComboItem();
            comboItem16 = new ComboItem();
            comboItem17 = new ComboItem();
            comboItem18 = new ComboItem();
            colorPickerDropDown2 = new ColorPickerDropDown();
            tabStrip = new TabStrip();
            contextMenuStripTab = new ContextMenuStrip(components);
            contextMenuStripColorAdvanced = new ContextMenuStrip(components);
            loadFromFileToolStripMenuItem = new ToolStripMenuItem();
            saveToFiileToolStripMenuItem = new ToolStripMenuItem();
            loadFromCOlumnToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStripSymbolAdvanced = new ContextMenuStrip(components);
            toolStripSeparator1 = new ToolStripSeparator();
            advancedSymboltoolStripMenuItem = new ToolStripMenuItem();
            saveFileDialog = new SaveFileDialog();
            controlContainerItem1 = new ControlContainerItem();
            barStatus = new Bar();
            labelStatus = new LabelItem();
            progressBarItem = new ProgressBarItem();
            labelSelection = new LabelItem();
            labelPositionX = new LabelItem();
            labelPositionY = new LabelItem();
            labelPositionZ = new LabelItem();
            labelItem2 = new LabelItem();
            superTooltip = new SuperTooltip();
            ddeListener = new Galrono.Windows.Forms.DDEListener(components);
            styleManager = new StyleManager(components);
            buttonItemOpenFromFile = new ButtonItem();
            buttonItem1 = new ButtonItem();
            ribbonControl.SuspendLayout();
            ribbonPanelGraphs.SuspendLayout();
            ribbonPanelGraph.SuspendLayout();
            ribbonPanelWindows.SuspendLayout();
            ribbonPanelSettings.SuspendLayout();
            ribbonPanelView.SuspendLayout();
            ribbonPanelDisplay.SuspendLayout();
            ((ISupportInitialize)(superTabControlBackstage)).BeginInit();
            superTabControlBackstage.SuspendLayout();
            superTabControlPanelMapInfo.SuspendLayout();
            panelExMapInfo.SuspendLayout();
            panelEx6.SuspendLayout();
            panelExFileOpen.SuspendLayout();
            panelEx5.SuspendLayout();
            panelEx4.SuspendLayout();
            superTabControlPanelSave.SuspendLayout();
            panelEx3.SuspendLayout();
            panelEx2.SuspendLayout();
            panelEx1.SuspendLayout();
            panelExSaveWorkspace.SuspendLayout();
            superTabControlPanelRecent.SuspendLayout();
            panelExRecentPlaces.SuspendLayout();
            panelExRecentDocs.SuspendLayout();
            clearMenuStrip.SuspendLayout();
            barBottomDockSite.SuspendLayout();
            ((ISupportInitialize)(selectionStatsDock)).BeginInit();
            selectionStatsDock.SuspendLayout();
            panelDockContainer3.SuspendLayout();
            barLeftDockSite.SuspendLayout();
            ((ISupportInitialize)(dataDock)).BeginInit();
            dataDock.SuspendLayout();
            panelDockContainer1.SuspendLayout();
            ((ISupportInitialize)(legendDock)).BeginInit();
            legendDock.SuspendLayout();
            panelDockContainer4.SuspendLayout();
            ((ISupportInitialize)(tableRelationsDock)).BeginInit();
            tableRelationsDock.SuspendLayout();
            panelDockContainer2.SuspendLayout();
            barRightDockSite.SuspendLayout();
            ((ISupportInitialize)(propertiesDock)).BeginInit();
            propertiesDock.SuspendLayout();
            panelDockContainer5.SuspendLayout();
            contextMenuStripColorAdvanced.SuspendLayout();
            contextMenuStripSymbolAdvanced.SuspendLayout();
            ((ISupportInitialize)(barStatus)).BeginInit();
            SuspendLayout();
            // 
            // openFileDialog
            // 
            resources.ApplyResources(openFileDialog, "openFileDialog");
            openFileDialog.RestoreDirectory = true;
            // 
            // ribbonControl
            // 
            ribbonControl.BackgroundStyle.Class = "";
            ribbonControl.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonControl.CaptionVisible = true;
            ribbonControl.Controls.Add(ribbonPanelGraphs);
            ribbonControl.Controls.Add(ribbonPanelGraph);
            ribbonControl.Controls.Add(ribbonPanelWindows);
            ribbonControl.Controls.Add(ribbonPanelSettings);
            ribbonControl.Controls.Add(ribbonPanelView);
            ribbonControl.Controls.Add(ribbonPanelDisplay);
            resources.ApplyResources(ribbonControl, "ribbonControl");
            ribbonControl.Items.AddRange(new BaseItem[]
            {
                buttonItemFile,
                ribbonTabGraphs,
                ribbonTabDisplay,
                ribbonTabData,
                ribbonTabSettings,
                ribbonTabWindows,
                ribbonTabItemGraphContext,
                buttonItemHelp
            });
            ribbonControl.KeyTipsFont = new System.Drawing.Font("Tahoma",
                7F);
            ribbonControl.Name = "ribbonControl";
            ribbonControl.QuickToolbarItems.AddRange(new BaseItem[]
            {
                qatCustomizeItem1
            });
            ribbonControl.Style = eDotNetBarStyle.Office2010;
            ribbonControl.SystemText.MaximizeRibbonText =
                resources.GetString("ribbonControl.SystemText.MaximizeRibbonText");
            ribbonControl.SystemText.MinimizeRibbonText =
                resources.GetString("ribbonControl.SystemText.MinimizeRibbonText");
            ribbonControl.SystemText.QatAddItemText = resources.GetString("ribbonControl.SystemText.QatAddItemText");
            ribbonControl.SystemText.QatCustomizeMenuLabel =
                resources.GetString("ribbonControl.SystemText.QatCustomizeMenuLabel");
            ribbonControl.SystemText.QatCustomizeText =
                resources.GetString("ribbonControl.SystemText.QatCustomizeText");
            ribbonControl.SystemText.QatDialogAddButton =
                resources.GetString("ribbonControl.SystemText.QatDialogAddButton");
            ribbonControl.SystemText.QatDialogCancelButton =
                resources.GetString("ribbonControl.SystemText.QatDialogCancelButton");
            ribbonControl.SystemText.QatDialogCaption =
                resources.GetString("ribbonControl.SystemText.QatDialogCaption");
            ribbonControl.SystemText.QatDialogCategoriesLabel =
                resources.GetString("ribbonControl.SystemText.QatDialogCategoriesLabel");
            ribbonControl.SystemText.QatDialogOkButton =
                resources.GetString("ribbonControl.SystemText.QatDialogOkButton");
            ribbonControl.SystemText.QatDialogPlacementCheckbox =
                resources.GetString("ribbonControl.SystemText.QatDialogPlacementCheckbox");
            ribbonControl.SystemText.QatDialogRemoveButton =
                resources.GetString("ribbonControl.SystemText.QatDialogRemoveButton");
            ribbonControl.SystemText.QatPlaceAboveRibbonText =
                resources.GetString("ribbonControl.SystemText.QatPlaceAboveRibbonText");
            ribbonControl.SystemText.QatPlaceBelowRibbonText =
                resources.GetString("ribbonControl.SystemText.QatPlaceBelowRibbonText");
            ribbonControl.SystemText.QatRemoveItemText =
                resources.GetString("ribbonControl.SystemText.QatRemoveItemText");
            ribbonControl.TabGroupHeight = 14;
            ribbonControl.TabGroups.AddRange(new[]
            {
                ribbonTabItemGroupGraph,
                ribbonTabItemGroupTable
            });
            ribbonControl.TabGroupsVisible = true;
            ribbonControl.BeforeQatCustomizeDialog += ribbonControl_BeforeQatCustomizeDialog;
            // 
            // ribbonPanelGraphs
            // 
            ribbonPanelGraphs.ColorSchemeStyle = eDotNetBarStyle.Office2010;
            ribbonPanelGraphs.Controls.Add(ribbonBarOtherGraphs);
            ribbonPanelGraphs.Controls.Add(ribbonBarGraphs);
            ribbonPanelGraphs.Controls.Add(ribbonBarAxis);
            ribbonPanelGraphs.Controls.Add(ribbonBarGroupGraphs);
            ribbonPanelGraphs.Controls.Add(ribbonBarStatGraphs);
            resources.ApplyResources(ribbonPanelGraphs, "ribbonPanelGraphs");
            ribbonPanelGraphs.Name = "ribbonPanelGraphs";
            ribbonPanelGraphs.Style.Class = "";
            ribbonPanelGraphs.Style.CornerType = eCornerType.Square;
            ribbonPanelGraphs.StyleMouseDown.Class = "";
            ribbonPanelGraphs.StyleMouseDown.CornerType = eCornerType.Square;
            ribbonPanelGraphs.StyleMouseOver.Class = "";
            ribbonPanelGraphs.StyleMouseOver.CornerType = eCornerType.Square;
            // 
            // ribbonBarOtherGraphs
            // 
            ribbonBarOtherGraphs.AutoOverflowEnabled = true;
            ribbonBarOtherGraphs.BackgroundMouseOverStyle.Class = "";
            ribbonBarOtherGraphs.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonBarOtherGraphs.BackgroundStyle.Class = "";
            ribbonBarOtherGraphs.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonBarOtherGraphs.ContainerControlProcessDialogKey = true;
            ribbonBarOtherGraphs.Items.AddRange(new BaseItem[]
            {
                buttonItemTernaryGraph,
                buttonItemStereogramGraph,
                buttonItemRose,
                buttonItemClock,
                buttonItemRectClock
            });
            ribbonBarOtherGraphs.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(ribbonBarOtherGraphs, "ribbonBarOtherGraphs");
            ribbonBarOtherGraphs.Name = "ribbonBarOtherGraphs";
            ribbonBarOtherGraphs.OverflowButtonImage = Properties.Resources.stereogramGraph;
            ribbonBarOtherGraphs.ResizeOrderIndex = 2;
            ribbonBarOtherGraphs.Style = eDotNetBarStyle.Office2010;
            ribbonBarOtherGraphs.TitleStyle.Class = "";
            ribbonBarOtherGraphs.TitleStyle.CornerType = eCornerType.Square;
            ribbonBarOtherGraphs.TitleStyleMouseOver.Class = "";
            ribbonBarOtherGraphs.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // buttonItemTernaryGraph
            // 
            buttonItemTernaryGraph.Image = Properties.Resources.ternaryGraph;
            buttonItemTernaryGraph.ImagePosition = eImagePosition.Top;
            buttonItemTernaryGraph.Name = "buttonItemTernaryGraph";
            buttonItemTernaryGraph.Shortcuts.Add(eShortcut.CtrlF3);
            resources.ApplyResources(buttonItemTernaryGraph, "buttonItemTernaryGraph");
            buttonItemTernaryGraph.Click += ternaryPlot_Click;
            // 
            // buttonItemStereogramGraph
            // 
            buttonItemStereogramGraph.Image = Properties.Resources.stereogramGraph;
            buttonItemStereogramGraph.ImagePosition = eImagePosition.Top;
            buttonItemStereogramGraph.Name = "buttonItemStereogramGraph";
            buttonItemStereogramGraph.Shortcuts.Add(eShortcut.CtrlF4);
            resources.ApplyResources(buttonItemStereogramGraph, "buttonItemStereogramGraph");
            buttonItemStereogramGraph.Click += sterogramPlot_Click;
            // 
            // buttonItemRose
            // 
            buttonItemRose.Image = Properties.Resources.roseGraph;
            buttonItemRose.ImagePosition = eImagePosition.Top;
            buttonItemRose.Name = "buttonItemRose";
            buttonItemRose.Shortcuts.Add(eShortcut.CtrlF5);
            resources.ApplyResources(buttonItemRose, "buttonItemRose");
            buttonItemRose.Click += rosePlot_Click;
            // 
            // buttonItemClock
            // 
            buttonItemClock.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItemClock.Image = Properties.Resources.clockChart;
            buttonItemClock.ImagePosition = eImagePosition.Top;
            buttonItemClock.Name = "buttonItemClock";
            buttonItemClock.Shortcuts.Add(eShortcut.CtrlF6);
            buttonItemClock.SubItemsExpandWidth = 14;
            resources.ApplyResources(buttonItemClock, "buttonItemClock");
            buttonItemClock.Click += clockPlot_Click;
            // 
            // buttonItemRectClock
            // 
            buttonItemRectClock.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItemRectClock.Image = Properties.Resources.rectClockChart;
            buttonItemRectClock.ImagePosition = eImagePosition.Top;
            buttonItemRectClock.Name = "buttonItemRectClock";
            buttonItemRectClock.SubItemsExpandWidth = 14;
            resources.ApplyResources(buttonItemRectClock, "buttonItemRectClock");
            buttonItemRectClock.Click += rectClockPlot_Click;
            // 
            // ribbonBarGraphs
            // 
            ribbonBarGraphs.AutoOverflowEnabled = true;
            ribbonBarGraphs.BackgroundMouseOverStyle.Class = "";
            ribbonBarGraphs.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonBarGraphs.BackgroundStyle.Class = "";
            ribbonBarGraphs.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonBarGraphs.ContainerControlProcessDialogKey = true;
            ribbonBarGraphs.Items.AddRange(new BaseItem[]
            {
                buttonItemGraphBuilder,
                buttonItemMap,
                buttonItemPointScatter,
                buttonItemLineGraph,
                buttonItemBarGraph,
                buttonItem3DScatter,
                buttonItemBubble,
                buttonItemTable
            });
            ribbonBarGraphs.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(ribbonBarGraphs, "ribbonBarGraphs");
            ribbonBarGraphs.Name = "ribbonBarGraphs";
            ribbonBarGraphs.OverflowButtonImage = Properties.Resources.scatterMatrixGraph;
            ribbonBarGraphs.Style = eDotNetBarStyle.Office2010;
            ribbonBarGraphs.TitleStyle.Class = "";
            ribbonBarGraphs.TitleStyle.CornerType = eCornerType.Square;
            ribbonBarGraphs.TitleStyleMouseOver.Class = "";
            ribbonBarGraphs.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // buttonItemGraphBuilder
            // 
            buttonItemGraphBuilder.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItemGraphBuilder.Image = Properties.Resources.GraphBuilder;
            buttonItemGraphBuilder.ImagePosition = eImagePosition.Top;
            buttonItemGraphBuilder.Name = "buttonItemGraphBuilder";
            buttonItemGraphBuilder.Shortcuts.Add(eShortcut.F1);
            resources.ApplyResources(buttonItemGraphBuilder, "buttonItemGraphBuilder");
            buttonItemGraphBuilder.Click += buttonItemGraphBuilder_Click;
            // 
            // buttonItemMap
            // 
            buttonItemMap.BeginGroup = true;
            buttonItemMap.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItemMap.Image = Properties.Resources.mapGraph;
            buttonItemMap.ImagePosition = eImagePosition.Top;
            buttonItemMap.Name = "buttonItemMap";
            buttonItemMap.Shortcuts.Add(eShortcut.F2);
            resources.ApplyResources(buttonItemMap, "buttonItemMap");
            buttonItemMap.Click += newMapBtn_Click;
            // 
            // buttonItemPointScatter
            // 
            buttonItemPointScatter.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItemPointScatter.Image = Properties.Resources.scatter;
            buttonItemPointScatter.ImagePosition = eImagePosition.Top;
            buttonItemPointScatter.Name = "buttonItemPointScatter";
            buttonItemPointScatter.Shortcuts.Add(eShortcut.F3);
            resources.ApplyResources(buttonItemPointScatter, "buttonItemPointScatter");
            buttonItemPointScatter.Click += newScatterBtn_Click;
            // 
            // buttonItemLineGraph
            // 
            buttonItemLineGraph.Image = Properties.Resources.lineGraph;
            buttonItemLineGraph.ImagePosition = eImagePosition.Top;
            buttonItemLineGraph.Name = "buttonItemLineGraph";
            buttonItemLineGraph.Shortcuts.Add(eShortcut.F4);
            resources.ApplyResources(buttonItemLineGraph, "buttonItemLineGraph");
            buttonItemLineGraph.Click += newLineBtn_Click;
            // 
            // buttonItemBarGraph
            // 
            buttonItemBarGraph.Image = Properties.Resources.barGraph;
            buttonItemBarGraph.ImagePaddingVertical = 3;
            buttonItemBarGraph.ImagePosition = eImagePosition.Top;
            buttonItemBarGraph.Name = "buttonItemBarGraph";
            buttonItemBarGraph.Shortcuts.Add(eShortcut.F5);
            resources.ApplyResources(buttonItemBarGraph, "buttonItemBarGraph");
            buttonItemBarGraph.Click += newBarBtn_Click;
            // 
            // buttonItem3DScatter
            // 
            buttonItem3DScatter.Image = Properties.Resources.threedGraph;
            buttonItem3DScatter.ImagePaddingVertical = 3;
            buttonItem3DScatter.ImagePosition = eImagePosition.Top;
            buttonItem3DScatter.Name = "buttonItem3DScatter";
            buttonItem3DScatter.Shortcuts.Add(eShortcut.F6);
            resources.ApplyResources(buttonItem3DScatter, "buttonItem3DScatter");
            buttonItem3DScatter.Click += new3DScatterBtn_Click;
            // 
            // buttonItemBubble
            // 
            buttonItemBubble.Image = Properties.Resources.GraphBubble;
            buttonItemBubble.ImagePosition = eImagePosition.Top;
            buttonItemBubble.Name = "buttonItemBubble";
            buttonItemBubble.Shortcuts.Add(eShortcut.F7);
            resources.ApplyResources(buttonItemBubble, "buttonItemBubble");
            buttonItemBubble.Click += buttonItemBubble_Click;
            // 
            // buttonItemTable
            // 
            buttonItemTable.Image = Properties.Resources.table;
            buttonItemTable.ImagePosition = eImagePosition.Top;
            buttonItemTable.Name = "buttonItemTable";
            buttonItemTable.Shortcuts.Add(eShortcut.F8);
            resources.ApplyResources(buttonItemTable, "buttonItemTable");
            buttonItemTable.Click += newTableBtn_Click;
            // 
            // ribbonBarAxis
            // 
            ribbonBarAxis.AutoOverflowEnabled = true;
            ribbonBarAxis.BackgroundMouseOverStyle.Class = "";
            ribbonBarAxis.BackgroundMouseOverStyle.CornerType = eCornerType.Square;
            ribbonBarAxis.BackgroundStyle.Class = "";
            ribbonBarAxis.BackgroundStyle.CornerType = eCornerType.Square;
            ribbonBarAxis.ContainerControlProcessDialogKey = true;
            ribbonBarAxis.Items.AddRange(new BaseItem[]
            {
                itemContainer1,
                itemContainer2,
                buttonItemClearAxis
            });
            ribbonBarAxis.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(ribbonBarAxis, "ribbonBarAxis");
            ribbonBarAxis.Name = "ribbonBarAxis";
            ribbonBarAxis.OverflowButtonImage = Properties.Resources.yGraph;
            ribbonBarAxis.OverflowButtonText = "Axis";
            ribbonBarAxis.Style = eDotNetBarStyle.Office2010;
            ribbonBarAxis.TitleStyle.Class = "";
            ribbonBarAxis.TitleStyle.CornerType = eCornerType.Square;
            ribbonBarAxis.TitleStyleMouseOver.Class = "";
            ribbonBarAxis.TitleStyleMouseOver.CornerType = eCornerType.Square;
            // 
            // itemContainer1
            // 
            itemContainer1.BackgroundStyle.Class = "";
            itemContainer1.BackgroundStyle.CornerType = eCornerType.Square;
            itemContainer1.LayoutOrientation = eOrientation.Vertical;
            itemContainer1.Name = "itemContainer1";
            itemContainer1.SubItems.AddRange(new BaseItem[]
            {
                buttonItemXAxis,
                buttonItemYAxis,
                buttonItemZAxis
            });
            // 
            // buttonItemXAxis
            // 
            buttonItemXAxis.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItemXAxis.Image = Properties.Resources.X;
            buttonItemXAxis.ImagePaddingVertical = 2;
            buttonItemXAxis.Name = "buttonItemXAxis";
            resources.ApplyResources(buttonItemXAxis, "buttonItemXAxis");
            buttonItemXAxis.Click += assignXBtn_Click;
            // 
            // buttonItemYAxis
            // 
            buttonItemYAxis.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItemYAxis.Image = Properties.Resources.Y;
            buttonItemYAxis.ImagePaddingVertical = 2;
            buttonItemYAxis.Name = "buttonItemYAxis";
            resources.ApplyResources(buttonItemYAxis, "buttonItemYAxis");
            buttonItemYAxis.Click += assignYBtn_Click;
            // 
            // buttonItemZAxis
            // 
            buttonItemZAxis.ButtonStyle = eButtonStyle.ImageAndText;
            buttonItemZAxis.Image = Properties.Resources.Z;
            buttonItemZAxis.ImagePaddingVertical = 2;
            buttonItemZAxis.Name = "buttonItemZAxis";
            resources.ApplyResources(buttonItemZAxis, "buttonItemZAxis");
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
            InitializeComponentPart5();
            InitializeComponentPart6();
        }

        #endregion
    }
}
