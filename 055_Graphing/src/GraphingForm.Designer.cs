using DevComponents.DotNetBar;
using Galrono;
namespace Graphing{
	public partial class GraphingForm : Office2007RibbonForm, IProgressCallback{
		#region Methods(1) 

		// Private Methods (1) 

		private void InitializeComponentPart3(){
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphingForm));
			//
			// ribbonBarWindows
			// 
			this.ribbonBarWindows.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarWindows.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarWindows.ContainerControlProcessDialogKey = true;
			this.ribbonBarWindows.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemShowTabs,
            this.closeAllBtn,
            this.buttonItemWindowList});
			this.ribbonBarWindows.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.ribbonBarWindows.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBarWindows, "ribbonBarWindows");
			this.ribbonBarWindows.Name = "ribbonBarWindows";
		        this.ribbonBarWindows.OverflowButtonImage = global::Graphing.Properties.Resources.ThumbnailView;
			this.ribbonBarWindows.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBarWindows.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarWindows.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarWindows.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarWindows.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// buttonItemShowTabs
			// 
			this.buttonItemShowTabs.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemShowTabs.Checked = true;
			this.buttonItemShowTabs.Image = global::Graphing.Properties.Resources.InsertTabControlHS;
			this.buttonItemShowTabs.ImagePaddingVertical = 2;
			this.buttonItemShowTabs.Name = "buttonItemShowTabs";
			resources.ApplyResources(this.buttonItemShowTabs, "buttonItemShowTabs");
			this.buttonItemShowTabs.Click += new System.EventHandler(this.buttonItemShowTabs_Click);
			// 
			// closeAllBtn
			// 
			this.closeAllBtn.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.closeAllBtn.Image = global::Graphing.Properties.Resources.delete;
			this.closeAllBtn.ImagePaddingVertical = 2;
			this.closeAllBtn.Name = "closeAllBtn";
			resources.ApplyResources(this.closeAllBtn, "closeAllBtn");
			this.closeAllBtn.Click += new System.EventHandler(this.closeAllGraphsBtn_Click);
			// 
			// buttonItemWindowList
			// 
			this.buttonItemWindowList.AutoExpandOnClick = true;
			this.buttonItemWindowList.ImagePaddingVertical = 2;
			this.buttonItemWindowList.Name = "buttonItemWindowList";
			this.buttonItemWindowList.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemWindowList,
            this.mdiWindowListItem,
            this.buttonItemWindowsManager});
			resources.ApplyResources(this.buttonItemWindowList, "buttonItemWindowList");
			// 
			// labelItemWindowList
			// 
			this.labelItemWindowList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
			this.labelItemWindowList.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
			this.labelItemWindowList.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.labelItemWindowList.CanCustomize = false;
			this.labelItemWindowList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
			this.labelItemWindowList.Name = "labelItemWindowList";
			this.labelItemWindowList.PaddingBottom = 1;
			this.labelItemWindowList.PaddingLeft = 10;
			this.labelItemWindowList.PaddingTop = 1;
			this.labelItemWindowList.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
			resources.ApplyResources(this.labelItemWindowList, "labelItemWindowList");
			// 
			// mdiWindowListItem
			// 
			this.mdiWindowListItem.Name = "mdiWindowListItem";
			this.mdiWindowListItem.ShowWindowIcons = true;
			// 
			// buttonItemWindowsManager
			// 
			this.buttonItemWindowsManager.Name = "buttonItemWindowsManager";
			resources.ApplyResources(this.buttonItemWindowsManager, "buttonItemWindowsManager");
			this.buttonItemWindowsManager.Click += new System.EventHandler(this.buttonItemWindowsManager_Click);
			// 
			// ribbonBarSideBars
			// 
			this.ribbonBarSideBars.AutoOverflowEnabled = true;
			this.ribbonBarSideBars.BackgroundMouseOverStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSideBars.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarSideBars.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSideBars.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarSideBars.ContainerControlProcessDialogKey = true;
			this.ribbonBarSideBars.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemShowDataWindow,
            this.buttonItemShowLegendWindow,
            this.buttonItemShowSelectionStatsWindow,
            this.buttonItemShowTableRelationsWindow,
            this.buttonItemShowPropertiesWindow});
			this.ribbonBarSideBars.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBarSideBars, "ribbonBarSideBars");
			this.ribbonBarSideBars.Name = "ribbonBarSideBars";
		        this.ribbonBarSideBars.OverflowButtonImage = global::Graphing.Properties.Resources.TileWindowsHorizontallyHS;
			this.ribbonBarSideBars.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBarSideBars.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSideBars.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarSideBars.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSideBars.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// buttonItemShowDataWindow
			// 
			this.buttonItemShowDataWindow.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemShowDataWindow.Checked = true;
			this.buttonItemShowDataWindow.Image = global::Graphing.Properties.Resources.table;
			this.buttonItemShowDataWindow.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemShowDataWindow.Name = "buttonItemShowDataWindow";
			this.buttonItemShowDataWindow.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlD);
			resources.ApplyResources(this.buttonItemShowDataWindow, "buttonItemShowDataWindow");
			this.buttonItemShowDataWindow.Click += new System.EventHandler(this.buttonItemShowDataWindow_Click);
			// 
			// buttonItemShowLegendWindow
			// 
			this.buttonItemShowLegendWindow.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemShowLegendWindow.Checked = true;
			this.buttonItemShowLegendWindow.Image = global::Graphing.Properties.Resources.Legend;
			this.buttonItemShowLegendWindow.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemShowLegendWindow.Name = "buttonItemShowLegendWindow";
			this.buttonItemShowLegendWindow.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlL);
			resources.ApplyResources(this.buttonItemShowLegendWindow, "buttonItemShowLegendWindow");
			this.buttonItemShowLegendWindow.Click += new System.EventHandler(this.buttonItemShowLegendWindow_Click);
			// 
			// buttonItemShowSelectionStatsWindow
			// 
			this.buttonItemShowSelectionStatsWindow.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemShowSelectionStatsWindow.Image = global::Graphing.Properties.Resources.SelectionStatBar;
			this.buttonItemShowSelectionStatsWindow.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemShowSelectionStatsWindow.Name = "buttonItemShowSelectionStatsWindow";
			this.buttonItemShowSelectionStatsWindow.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlS);
			resources.ApplyResources(this.buttonItemShowSelectionStatsWindow, "buttonItemShowSelectionStatsWindow");
			this.buttonItemShowSelectionStatsWindow.Click += new System.EventHandler(this.buttonItemShowSelectionStatsWindow_Click);
			// 
			// buttonItemShowTableRelationsWindow
			// 
			this.buttonItemShowTableRelationsWindow.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemShowTableRelationsWindow.Image = global::Graphing.Properties.Resources.TableRelationsBar;
			this.buttonItemShowTableRelationsWindow.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemShowTableRelationsWindow.Name = "buttonItemShowTableRelationsWindow";
			this.buttonItemShowTableRelationsWindow.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlR);
			resources.ApplyResources(this.buttonItemShowTableRelationsWindow, "buttonItemShowTableRelationsWindow");
			this.buttonItemShowTableRelationsWindow.Click += new System.EventHandler(this.buttonItemShowTableRelationsWindow_Click);
			// 
			// buttonItemShowPropertiesWindow
			// 
			this.buttonItemShowPropertiesWindow.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemShowPropertiesWindow.Image = global::Graphing.Properties.Resources.Properties;
			this.buttonItemShowPropertiesWindow.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemShowPropertiesWindow.Name = "buttonItemShowPropertiesWindow";
			this.buttonItemShowPropertiesWindow.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlP);
			resources.ApplyResources(this.buttonItemShowPropertiesWindow, "buttonItemShowPropertiesWindow");
			this.buttonItemShowPropertiesWindow.Click += new System.EventHandler(this.buttonItemShowPropertiesWindow_Click);
			// 
			// ribbonBarLayout
			// 
			this.ribbonBarLayout.AutoOverflowEnabled = true;
			this.ribbonBarLayout.BackgroundMouseOverStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarLayout.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarLayout.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarLayout.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarLayout.ContainerControlProcessDialogKey = true;
			this.ribbonBarLayout.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.tileBtn,
            this.cascadeBtn,
            this.buttonItemAutoTile,
            this.buttonItemInsideOutside});
			this.ribbonBarLayout.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBarLayout, "ribbonBarLayout");
			this.ribbonBarLayout.Name = "ribbonBarLayout";
		        this.ribbonBarLayout.OverflowButtonImage = global::Graphing.Properties.Resources.tile;
			this.ribbonBarLayout.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBarLayout.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarLayout.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarLayout.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarLayout.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// tileBtn
			// 
			this.tileBtn.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.tileBtn.Image = global::Graphing.Properties.Resources.tile;
			this.tileBtn.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.tileBtn.Name = "tileBtn";
			resources.ApplyResources(this.tileBtn, "tileBtn");
			this.tileBtn.Click += new System.EventHandler(this.tileWinBtn_Click);
			// 
			// cascadeBtn
			// 
			this.cascadeBtn.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.cascadeBtn.Image = global::Graphing.Properties.Resources.cascade;
			this.cascadeBtn.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.cascadeBtn.Name = "cascadeBtn";
			resources.ApplyResources(this.cascadeBtn, "cascadeBtn");
			this.cascadeBtn.Click += new System.EventHandler(this.cascadeWinBtn_Click);
			// 
			// buttonItemAutoTile
			// 
			this.buttonItemAutoTile.BeginGroup = true;
			this.buttonItemAutoTile.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemAutoTile.Image = global::Graphing.Properties.Resources.tile;
			this.buttonItemAutoTile.ImagePaddingVertical = 3;
			this.buttonItemAutoTile.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemAutoTile.Name = "buttonItemAutoTile";
			resources.ApplyResources(this.buttonItemAutoTile, "buttonItemAutoTile");
			this.buttonItemAutoTile.Click += new System.EventHandler(this.buttonItemAutoTile_Click);
			// 
			// buttonItemInsideOutside
			// 
			this.buttonItemInsideOutside.BeginGroup = true;
			this.buttonItemInsideOutside.Image = global::Graphing.Properties.Resources.TableOutside;
			this.buttonItemInsideOutside.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemInsideOutside.Name = "buttonItemInsideOutside";
			resources.ApplyResources(this.buttonItemInsideOutside, "buttonItemInsideOutside");
			this.buttonItemInsideOutside.Click += new System.EventHandler(this.buttonItemInsideOutside_Click);
			// 
			// ribbonPanelSettings
			// 
			this.ribbonPanelSettings.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonPanelSettings.Controls.Add(this.ribbonBar1);
			this.ribbonPanelSettings.Controls.Add(this.ribbonBarSettings);
			this.ribbonPanelSettings.Controls.Add(this.ribbonBarMouseOperations);
			resources.ApplyResources(this.ribbonPanelSettings, "ribbonPanelSettings");
			this.ribbonPanelSettings.Name = "ribbonPanelSettings";
			this.ribbonPanelSettings.Style.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonPanelSettings.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonPanelSettings.StyleMouseDown.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonPanelSettings.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonPanelSettings.StyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonPanelSettings.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// ribbonBar1
			// 
			this.ribbonBar1.AutoOverflowEnabled = true;
			this.ribbonBar1.BackgroundMouseOverStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBar1.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBar1.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBar1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBar1.ContainerControlProcessDialogKey = true;
			this.ribbonBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemWinsSeperate,
            this.buttonItemWinsInTabs});
			this.ribbonBar1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.ribbonBar1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBar1, "ribbonBar1");
			this.ribbonBar1.Name = "ribbonBar1";
			this.ribbonBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBar1.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBar1.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBar1.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBar1.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// buttonItemWinsSeperate
			// 
			this.buttonItemWinsSeperate.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemWinsSeperate.Checked = true;
			this.buttonItemWinsSeperate.Image = global::Graphing.Properties.Resources.TileWindowsHorizontallyHS;
			this.buttonItemWinsSeperate.ImagePaddingVertical = 2;
			this.buttonItemWinsSeperate.Name = "buttonItemWinsSeperate";
			this.buttonItemWinsSeperate.OptionGroup = "MultiWindowCreation";
			resources.ApplyResources(this.buttonItemWinsSeperate, "buttonItemWinsSeperate");
			// 
			// buttonItemWinsInTabs
			// 
			this.buttonItemWinsInTabs.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemWinsInTabs.Image = global::Graphing.Properties.Resources.InsertTabControlHS;
			this.buttonItemWinsInTabs.ImagePaddingVertical = 2;
			this.buttonItemWinsInTabs.Name = "buttonItemWinsInTabs";
			this.buttonItemWinsInTabs.OptionGroup = "MultiWindowCreation";
			resources.ApplyResources(this.buttonItemWinsInTabs, "buttonItemWinsInTabs");
			// 
			// ribbonBarSettings
			//
			this.ribbonBarSettings.AutoOverflowEnabled = true;
			this.ribbonBarSettings.BackgroundMouseOverStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSettings.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarSettings.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSettings.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarSettings.ContainerControlProcessDialogKey = true;
			this.ribbonBarSettings.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSettings,
            this.buttonItemReset});
			this.ribbonBarSettings.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBarSettings, "ribbonBarSettings");
			this.ribbonBarSettings.Name = "ribbonBarSettings";
			this.ribbonBarSettings.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBarSettings.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSettings.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarSettings.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSettings.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// buttonItemSettings
			// 
			this.buttonItemSettings.Image = global::Graphing.Properties.Resources.Settings;
			this.buttonItemSettings.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemSettings.Name = "buttonItemSettings";
			resources.ApplyResources(this.buttonItemSettings, "buttonItemSettings");
			this.buttonItemSettings.Click += new System.EventHandler(this.globalSettingsBtn_Click);
			//
			// buttonItemReset
			//
			this.buttonItemReset.Image = global::Graphing.Properties.Resources.deleteLarge;
			this.buttonItemReset.ImagePaddingVertical = 3;
			this.buttonItemReset.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemReset.Name = "buttonItemReset";
			resources.ApplyResources(this.buttonItemReset, "buttonItemReset");
			this.buttonItemReset.Click += new System.EventHandler(this.buttonItemReset_Click);
			// 
			// ribbonBarMouseOperations
			//
			this.ribbonBarMouseOperations.AutoOverflowEnabled = true;
			this.ribbonBarMouseOperations.BackgroundMouseOverStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarMouseOperations.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarMouseOperations.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarMouseOperations.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarMouseOperations.ContainerControlProcessDialogKey = true;
			this.ribbonBarMouseOperations.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemDropLeft,
            this.buttonItemDropMiddle,
            this.buttonItemDropRight});
			this.ribbonBarMouseOperations.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBarMouseOperations, "ribbonBarMouseOperations");
			this.ribbonBarMouseOperations.Name = "ribbonBarMouseOperations";
		        this.ribbonBarMouseOperations.OverflowButtonImage = global::Graphing.Properties.Resources.MouseLeft;
			this.ribbonBarMouseOperations.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBarMouseOperations.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarMouseOperations.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarMouseOperations.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarMouseOperations.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// buttonItemDropLeft
			//
			this.buttonItemDropLeft.AutoExpandOnClick = true;
			this.buttonItemDropLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemDropLeft.Image = global::Graphing.Properties.Resources.MouseLeft;
			this.buttonItemDropLeft.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemDropLeft.Name = "buttonItemDropLeft";
			this.buttonItemDropLeft.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerLeft});
			resources.ApplyResources(this.buttonItemDropLeft, "buttonItemDropLeft");
			// 
			// itemContainerLeft
			//
			this.itemContainerLeft.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.itemContainerLeft.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainerLeft.BeginGroup = true;
			this.itemContainerLeft.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.itemContainerLeft.Name = "itemContainerLeft";
			this.itemContainerLeft.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSelectRectLeft,
            this.buttonItemSelectRegionLeft,
            this.buttonItemSelectRectLiveLeft,
            this.buttonItemSelectGraphLeft,
            this.buttonItemZoomInLeft,
            this.buttonItemZoomOutLeft,
            this.buttonItemPanLeft,
            this.buttonItem3DNavLeft,
            this.buttonItemAddPolygonLeft});
			// 
			// buttonItemSelectRectLeft
			//
			this.buttonItemSelectRectLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemSelectRectLeft, "buttonItemSelectRectLeft");
			this.buttonItemSelectRectLeft.Checked = true;
			this.buttonItemSelectRectLeft.Image = global::Graphing.Properties.Resources.PointerRect;
			this.buttonItemSelectRectLeft.Name = "buttonItemSelectRectLeft";
			this.buttonItemSelectRectLeft.OptionGroup = "Controls";
			this.buttonItemSelectRectLeft.Click += new System.EventHandler(this.selectRectBtn_Click);
			// 
			// buttonItemSelectRegionLeft
			//
			this.buttonItemSelectRegionLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemSelectRegionLeft, "buttonItemSelectRegionLeft");
			this.buttonItemSelectRegionLeft.Image = global::Graphing.Properties.Resources.PointerFree;
			this.buttonItemSelectRegionLeft.Name = "buttonItemSelectRegionLeft";
			this.buttonItemSelectRegionLeft.OptionGroup = "Controls";
			this.buttonItemSelectRegionLeft.Click += new System.EventHandler(this.selectFreeBtn_Click);
			// 
			// buttonItemSelectRectLiveLeft
			//
			this.buttonItemSelectRectLiveLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemSelectRectLiveLeft, "buttonItemSelectRectLiveLeft");
			this.buttonItemSelectRectLiveLeft.Image = global::Graphing.Properties.Resources.PointerRectLive;
			this.buttonItemSelectRectLiveLeft.Name = "buttonItemSelectRectLiveLeft";
			this.buttonItemSelectRectLiveLeft.OptionGroup = "Controls";
			this.buttonItemSelectRectLiveLeft.Click += new System.EventHandler(this.selectRectLiveBtn_Click);
			// 
			// buttonItemSelectGraphLeft
			//
			this.buttonItemSelectGraphLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemSelectGraphLeft.Image = global::Graphing.Properties.Resources.PointerGraph;
			this.buttonItemSelectGraphLeft.Name = "buttonItemSelectGraphLeft";
			resources.ApplyResources(this.buttonItemSelectGraphLeft, "buttonItemSelectGraphLeft");
			this.buttonItemSelectGraphLeft.Click += new System.EventHandler(this.selectGraphBtn_Click);
			// 
			// buttonItemZoomInLeft
			//
			this.buttonItemZoomInLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemZoomInLeft, "buttonItemZoomInLeft");
			this.buttonItemZoomInLeft.Image = global::Graphing.Properties.Resources.ZoomIn;
			this.buttonItemZoomInLeft.Name = "buttonItemZoomInLeft";
			this.buttonItemZoomInLeft.OptionGroup = "Controls";
			this.buttonItemZoomInLeft.Click += new System.EventHandler(this.zoomInBtn_click);
			// 
			// buttonItemZoomOutLeft
			//
			this.buttonItemZoomOutLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemZoomOutLeft, "buttonItemZoomOutLeft");
			this.buttonItemZoomOutLeft.Image = global::Graphing.Properties.Resources.ZoomOut;
			this.buttonItemZoomOutLeft.Name = "buttonItemZoomOutLeft";
			this.buttonItemZoomOutLeft.OptionGroup = "Controls";
			this.buttonItemZoomOutLeft.Click += new System.EventHandler(this.zoomOutBtn_Click);
			// 
			// buttonItemPanLeft
			//
			this.buttonItemPanLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemPanLeft, "buttonItemPanLeft");
			this.buttonItemPanLeft.Image = global::Graphing.Properties.Resources.ToolPan;
			this.buttonItemPanLeft.Name = "buttonItemPanLeft";
			this.buttonItemPanLeft.OptionGroup = "Controls";
			this.buttonItemPanLeft.Click += new System.EventHandler(this.buttonItemPan_Click);
			// 
			// buttonItem3DNavLeft
			//
			this.buttonItem3DNavLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItem3DNavLeft, "buttonItem3DNavLeft");
			this.buttonItem3DNavLeft.Image = global::Graphing.Properties.Resources.Tool3D;
			this.buttonItem3DNavLeft.Name = "buttonItem3DNavLeft";
			this.buttonItem3DNavLeft.OptionGroup = "Controls";
			this.buttonItem3DNavLeft.Click += new System.EventHandler(this.buttonItem3DNav_Click);
			// 
			// buttonItemAddPolygonLeft
			//
			this.buttonItemAddPolygonLeft.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemAddPolygonLeft, "buttonItemAddPolygonLeft");
			this.buttonItemAddPolygonLeft.Image = global::Graphing.Properties.Resources.PointerAddPoly;
			this.buttonItemAddPolygonLeft.Name = "buttonItemAddPolygonLeft";
			this.buttonItemAddPolygonLeft.OptionGroup = "Controls";
			this.buttonItemAddPolygonLeft.Click += new System.EventHandler(this.addPolyBtn_Click);
			// 
			// buttonItemDropMiddle
			//
			this.buttonItemDropMiddle.AutoExpandOnClick = true;
			this.buttonItemDropMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemDropMiddle.Image = global::Graphing.Properties.Resources.MouseMiddle;
			this.buttonItemDropMiddle.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemDropMiddle.Name = "buttonItemDropMiddle";
			this.buttonItemDropMiddle.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerMiddle});
			resources.ApplyResources(this.buttonItemDropMiddle, "buttonItemDropMiddle");
			// 
			// itemContainerMiddle
			//
			this.itemContainerMiddle.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.itemContainerMiddle.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainerMiddle.BeginGroup = true;
			this.itemContainerMiddle.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.itemContainerMiddle.Name = "itemContainerMiddle";
			this.itemContainerMiddle.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSelectRectMiddle,
            this.buttonItemSelectRegionMiddle,
            this.buttonItemSelectRectLiveMiddle,
            this.buttonItemSelectGraphMiddle,
            this.buttonItemZoomInMiddle,
            this.buttonItemZoomOutMiddle,
            this.buttonItemPanMiddle,
            this.buttonItem3DNavMiddle,
            this.buttonItemAddPolygonMiddle});
			// 
			// buttonItemSelectRectMiddle
			//
			this.buttonItemSelectRectMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemSelectRectMiddle, "buttonItemSelectRectMiddle");
			this.buttonItemSelectRectMiddle.Image = global::Graphing.Properties.Resources.PointerRect;
			this.buttonItemSelectRectMiddle.Name = "buttonItemSelectRectMiddle";
			this.buttonItemSelectRectMiddle.OptionGroup = "Controls";
			this.buttonItemSelectRectMiddle.Click += new System.EventHandler(this.selectRectBtn_Click);
			// 
			// buttonItemSelectRegionMiddle
			//
			this.buttonItemSelectRegionMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemSelectRegionMiddle, "buttonItemSelectRegionMiddle");
			this.buttonItemSelectRegionMiddle.Image = global::Graphing.Properties.Resources.PointerFree;
			this.buttonItemSelectRegionMiddle.Name = "buttonItemSelectRegionMiddle";
			this.buttonItemSelectRegionMiddle.OptionGroup = "Controls";
			this.buttonItemSelectRegionMiddle.Click += new System.EventHandler(this.selectFreeBtn_Click);
			// 
			// buttonItemSelectRectLiveMiddle
			//
			this.buttonItemSelectRectLiveMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemSelectRectLiveMiddle, "buttonItemSelectRectLiveMiddle");
			this.buttonItemSelectRectLiveMiddle.Image = global::Graphing.Properties.Resources.PointerRectLive;
			this.buttonItemSelectRectLiveMiddle.Name = "buttonItemSelectRectLiveMiddle";
			this.buttonItemSelectRectLiveMiddle.OptionGroup = "Controls";
			this.buttonItemSelectRectLiveMiddle.Click += new System.EventHandler(this.selectRectLiveBtn_Click);
			// 
			// buttonItemSelectGraphMiddle
			//
			this.buttonItemSelectGraphMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemSelectGraphMiddle.Image = global::Graphing.Properties.Resources.PointerGraph;
			this.buttonItemSelectGraphMiddle.Name = "buttonItemSelectGraphMiddle";
			resources.ApplyResources(this.buttonItemSelectGraphMiddle, "buttonItemSelectGraphMiddle");
			this.buttonItemSelectGraphMiddle.Click += new System.EventHandler(this.selectGraphBtn_Click);
			// 
			// buttonItemZoomInMiddle
			//
			this.buttonItemZoomInMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemZoomInMiddle, "buttonItemZoomInMiddle");
			this.buttonItemZoomInMiddle.Image = global::Graphing.Properties.Resources.ZoomIn;
			this.buttonItemZoomInMiddle.Name = "buttonItemZoomInMiddle";
			this.buttonItemZoomInMiddle.OptionGroup = "Controls";
			this.buttonItemZoomInMiddle.Click += new System.EventHandler(this.zoomInBtn_click);
			// 
			// buttonItemZoomOutMiddle
			//
			this.buttonItemZoomOutMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemZoomOutMiddle, "buttonItemZoomOutMiddle");
			this.buttonItemZoomOutMiddle.Image = global::Graphing.Properties.Resources.ZoomOut;
			this.buttonItemZoomOutMiddle.Name = "buttonItemZoomOutMiddle";
			this.buttonItemZoomOutMiddle.OptionGroup = "Controls";
			this.buttonItemZoomOutMiddle.Click += new System.EventHandler(this.zoomOutBtn_Click);
			// 
			// buttonItemPanMiddle
			//
			this.buttonItemPanMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemPanMiddle, "buttonItemPanMiddle");
			this.buttonItemPanMiddle.Image = global::Graphing.Properties.Resources.ToolPan;
			this.buttonItemPanMiddle.Name = "buttonItemPanMiddle";
			this.buttonItemPanMiddle.OptionGroup = "Controls";
			this.buttonItemPanMiddle.Click += new System.EventHandler(this.buttonItemPan_Click);
			// 
			// buttonItem3DNavMiddle
			//
			this.buttonItem3DNavMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItem3DNavMiddle, "buttonItem3DNavMiddle");
			this.buttonItem3DNavMiddle.Checked = true;
			this.buttonItem3DNavMiddle.Image = global::Graphing.Properties.Resources.Tool3D;
			this.buttonItem3DNavMiddle.Name = "buttonItem3DNavMiddle";
			this.buttonItem3DNavMiddle.OptionGroup = "Controls";
			this.buttonItem3DNavMiddle.Click += new System.EventHandler(this.buttonItem3DNav_Click);
			// 
			// buttonItemAddPolygonMiddle
			//
			this.buttonItemAddPolygonMiddle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemAddPolygonMiddle, "buttonItemAddPolygonMiddle");
			this.buttonItemAddPolygonMiddle.Image = global::Graphing.Properties.Resources.PointerAddPoly;
			this.buttonItemAddPolygonMiddle.Name = "buttonItemAddPolygonMiddle";
			this.buttonItemAddPolygonMiddle.OptionGroup = "Controls";
			this.buttonItemAddPolygonMiddle.Click += new System.EventHandler(this.addPolyBtn_Click);
			// 
			// buttonItemDropRight
			//
			this.buttonItemDropRight.AutoExpandOnClick = true;
			this.buttonItemDropRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemDropRight.Image = global::Graphing.Properties.Resources.MouseRight;
			this.buttonItemDropRight.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemDropRight.Name = "buttonItemDropRight";
			this.buttonItemDropRight.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerRight});
			resources.ApplyResources(this.buttonItemDropRight, "buttonItemDropRight");
			// 
			// itemContainerRight
			//
			this.itemContainerRight.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.itemContainerRight.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainerRight.BeginGroup = true;
			this.itemContainerRight.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.itemContainerRight.Name = "itemContainerRight";
			this.itemContainerRight.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSelectRectRight,
            this.buttonItemSelectRegionRight,
            this.buttonItemSelectRectLiveRight,
            this.buttonItemSelectGraphRight,
            this.buttonItemZoomInRight,
            this.buttonItemZoomOutRight,
            this.buttonItemPanRight,
            this.buttonItem3DNavRight,
            this.buttonItemAddPolygonRight});
			// 
			// buttonItemSelectRectRight
			//
			this.buttonItemSelectRectRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemSelectRectRight, "buttonItemSelectRectRight");
			this.buttonItemSelectRectRight.Image = global::Graphing.Properties.Resources.PointerRect;
			this.buttonItemSelectRectRight.Name = "buttonItemSelectRectRight";
			this.buttonItemSelectRectRight.OptionGroup = "Controls";
			this.buttonItemSelectRectRight.Click += new System.EventHandler(this.selectRectBtn_Click);
			// 
			// buttonItemSelectRegionRight
			//
			this.buttonItemSelectRegionRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemSelectRegionRight, "buttonItemSelectRegionRight");
			this.buttonItemSelectRegionRight.Image = global::Graphing.Properties.Resources.PointerFree;
			this.buttonItemSelectRegionRight.Name = "buttonItemSelectRegionRight";
			this.buttonItemSelectRegionRight.OptionGroup = "Controls";
			this.buttonItemSelectRegionRight.Click += new System.EventHandler(this.selectFreeBtn_Click);
			// 
			// buttonItemSelectRectLiveRight
			//
			this.buttonItemSelectRectLiveRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemSelectRectLiveRight, "buttonItemSelectRectLiveRight");
			this.buttonItemSelectRectLiveRight.Image = global::Graphing.Properties.Resources.PointerRectLive;
			this.buttonItemSelectRectLiveRight.Name = "buttonItemSelectRectLiveRight";
			this.buttonItemSelectRectLiveRight.OptionGroup = "Controls";
			this.buttonItemSelectRectLiveRight.Click += new System.EventHandler(this.selectRectLiveBtn_Click);
			// 
			// buttonItemSelectGraphRight
			//
			this.buttonItemSelectGraphRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemSelectGraphRight.Image = global::Graphing.Properties.Resources.PointerGraph;
			this.buttonItemSelectGraphRight.Name = "buttonItemSelectGraphRight";
			resources.ApplyResources(this.buttonItemSelectGraphRight, "buttonItemSelectGraphRight");
			this.buttonItemSelectGraphRight.Click += new System.EventHandler(this.selectGraphBtn_Click);
			// 
			// buttonItemZoomInRight
			//
			this.buttonItemZoomInRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemZoomInRight, "buttonItemZoomInRight");
			this.buttonItemZoomInRight.Image = global::Graphing.Properties.Resources.ZoomIn;
			this.buttonItemZoomInRight.Name = "buttonItemZoomInRight";
			this.buttonItemZoomInRight.OptionGroup = "Controls";
			this.buttonItemZoomInRight.Click += new System.EventHandler(this.zoomInBtn_click);
			// 
			// buttonItemZoomOutRight
			//
			this.buttonItemZoomOutRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemZoomOutRight, "buttonItemZoomOutRight");
			this.buttonItemZoomOutRight.Image = global::Graphing.Properties.Resources.ZoomOut;
			this.buttonItemZoomOutRight.Name = "buttonItemZoomOutRight";
			this.buttonItemZoomOutRight.OptionGroup = "Controls";
			this.buttonItemZoomOutRight.Click += new System.EventHandler(this.zoomOutBtn_Click);
			// 
			// buttonItemPanRight
			//
			this.buttonItemPanRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemPanRight, "buttonItemPanRight");
			this.buttonItemPanRight.Checked = true;
			this.buttonItemPanRight.Image = global::Graphing.Properties.Resources.ToolPan;
			this.buttonItemPanRight.Name = "buttonItemPanRight";
			this.buttonItemPanRight.OptionGroup = "Controls";
			this.buttonItemPanRight.Click += new System.EventHandler(this.buttonItemPan_Click);
			// 
			// buttonItem3DNavRight
			//
			this.buttonItem3DNavRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItem3DNavRight, "buttonItem3DNavRight");
			this.buttonItem3DNavRight.Image = global::Graphing.Properties.Resources.Tool3D;
			this.buttonItem3DNavRight.Name = "buttonItem3DNavRight";
			this.buttonItem3DNavRight.OptionGroup = "Controls";
			this.buttonItem3DNavRight.Click += new System.EventHandler(this.buttonItem3DNav_Click);
			// 
			// buttonItemAddPolygonRight
			//
			this.buttonItemAddPolygonRight.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemAddPolygonRight, "buttonItemAddPolygonRight");
			this.buttonItemAddPolygonRight.Image = global::Graphing.Properties.Resources.PointerAddPoly;
			this.buttonItemAddPolygonRight.Name = "buttonItemAddPolygonRight";
			this.buttonItemAddPolygonRight.OptionGroup = "Controls";
			this.buttonItemAddPolygonRight.Click += new System.EventHandler(this.addPolyBtn_Click);
			// 
			// ribbonPanelView
			// 
			this.ribbonPanelView.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonPanelView.Controls.Add(this.ribbonBar3);
			this.ribbonPanelView.Controls.Add(this.ribbonBarFields);
			this.ribbonPanelView.Controls.Add(this.ribbonBarSelection);
			this.ribbonPanelView.Controls.Add(this.ribbonBarMapInfo);
			resources.ApplyResources(this.ribbonPanelView, "ribbonPanelView");
			this.ribbonPanelView.Name = "ribbonPanelView";
			this.ribbonPanelView.Style.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonPanelView.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonPanelView.StyleMouseDown.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonPanelView.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonPanelView.StyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonPanelView.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// ribbonBar3
			// 
			this.ribbonBar3.AutoOverflowEnabled = true;
			this.ribbonBar3.BackgroundMouseOverStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBar3.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBar3.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBar3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBar3.ContainerControlProcessDialogKey = true;
			this.ribbonBar3.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemTableRelationships,
            this.buttonItemShowTable});
			this.ribbonBar3.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBar3, "ribbonBar3");
			this.ribbonBar3.Name = "ribbonBar3";
		        this.ribbonBar3.OverflowButtonImage = global::Graphing.Properties.Resources.TableRelationsBar;
			this.ribbonBar3.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBar3.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBar3.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBar3.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBar3.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// buttonItemTableRelationships
			// 
			this.buttonItemTableRelationships.Image = global::Graphing.Properties.Resources.TableRelationsBar;
			this.buttonItemTableRelationships.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemTableRelationships.Name = "buttonItemTableRelationships";
			resources.ApplyResources(this.buttonItemTableRelationships, "buttonItemTableRelationships");
			this.buttonItemTableRelationships.Click += new System.EventHandler(this.buttonItemTableRelationships_Click);
			// 
			// buttonItemShowTable
			// 
			this.buttonItemShowTable.Image = global::Graphing.Properties.Resources.table;
			this.buttonItemShowTable.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemShowTable.Name = "buttonItemShowTable";
			resources.ApplyResources(this.buttonItemShowTable, "buttonItemShowTable");
			this.buttonItemShowTable.Click += new System.EventHandler(this.newTableBtn_Click);
			// 
			// ribbonBarFields
			//
			this.ribbonBarFields.AutoOverflowEnabled = true;
			this.ribbonBarFields.BackgroundMouseOverStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarFields.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarFields.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarFields.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarFields.ContainerControlProcessDialogKey = true;
			this.ribbonBarFields.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemDerrivedColumns,
            this.buttonItemPreconditionData,
            this.buttonItemDeleteColumn});
			this.ribbonBarFields.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.ribbonBarFields.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBarFields, "ribbonBarFields");
			this.ribbonBarFields.Name = "ribbonBarFields";
		        this.ribbonBarFields.OverflowButtonImage = global::Graphing.Properties.Resources.insertCol_small;
			this.ribbonBarFields.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBarFields.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarFields.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarFields.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarFields.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// buttonItemDerrivedColumns
			//
			this.buttonItemDerrivedColumns.AutoExpandOnClick = true;
			this.buttonItemDerrivedColumns.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemDerrivedColumns.Image = global::Graphing.Properties.Resources.FunctionAdd;
			this.buttonItemDerrivedColumns.ImagePaddingVertical = 2;
			this.buttonItemDerrivedColumns.Name = "buttonItemDerrivedColumns";
			this.buttonItemDerrivedColumns.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemAddDerrivedCustom,
            this.buttonItemAddDerrivedLog10,
            this.buttonItemAddDerrivedSqrt,
            this.buttonItemAddDerrivedExp});
			resources.ApplyResources(this.buttonItemDerrivedColumns, "buttonItemDerrivedColumns");
			// 
			// buttonItemAddDerrivedCustom
			//
			this.buttonItemAddDerrivedCustom.Name = "buttonItemAddDerrivedCustom";
			resources.ApplyResources(this.buttonItemAddDerrivedCustom, "buttonItemAddDerrivedCustom");
			this.buttonItemAddDerrivedCustom.Click += new System.EventHandler(this.buttonItemDerrivedColumns_Click);
			// 
			// buttonItemAddDerrivedLog10
			//
			this.buttonItemAddDerrivedLog10.BeginGroup = true;
			this.buttonItemAddDerrivedLog10.Name = "buttonItemAddDerrivedLog10";
			resources.ApplyResources(this.buttonItemAddDerrivedLog10, "buttonItemAddDerrivedLog10");
			this.buttonItemAddDerrivedLog10.Click += new System.EventHandler(this.buttonItemAddDerrivedLog10_Click);
			// 
			// buttonItemAddDerrivedSqrt
			//
			this.buttonItemAddDerrivedSqrt.Name = "buttonItemAddDerrivedSqrt";
			resources.ApplyResources(this.buttonItemAddDerrivedSqrt, "buttonItemAddDerrivedSqrt");
			this.buttonItemAddDerrivedSqrt.Click += new System.EventHandler(this.buttonItemAddDerrivedSqrt_Click);
			// 
			// buttonItemAddDerrivedExp
			//
			this.buttonItemAddDerrivedExp.Name = "buttonItemAddDerrivedExp";
			resources.ApplyResources(this.buttonItemAddDerrivedExp, "buttonItemAddDerrivedExp");
			this.buttonItemAddDerrivedExp.Click += new System.EventHandler(this.buttonItemAddDerrivedExp_Click);
			// 
			// buttonItemPreconditionData
			// 
			this.buttonItemPreconditionData.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemPreconditionData.Image = global::Graphing.Properties.Resources.PreconditionData;
			this.buttonItemPreconditionData.ImagePaddingVertical = 2;
			this.buttonItemPreconditionData.Name = "buttonItemPreconditionData";
			resources.ApplyResources(this.buttonItemPreconditionData, "buttonItemPreconditionData");
			this.buttonItemPreconditionData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonItemPreconditionData_MouseDown);
			//
			// buttonItemDeleteColumn
			//
			this.buttonItemDeleteColumn.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemDeleteColumn.Image = global::Graphing.Properties.Resources.delete;
			this.buttonItemDeleteColumn.ImagePaddingVertical = 2;
			this.buttonItemDeleteColumn.Name = "buttonItemDeleteColumn";
			resources.ApplyResources(this.buttonItemDeleteColumn, "buttonItemDeleteColumn");
			this.buttonItemDeleteColumn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonItemDeleteColumn_MouseDown);
			// 
			// ribbonBarSelection
			//
			this.ribbonBarSelection.AutoOverflowEnabled = true;
			this.ribbonBarSelection.BackgroundMouseOverStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSelection.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarSelection.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSelection.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarSelection.ContainerControlProcessDialogKey = true;
			this.ribbonBarSelection.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer4,
            this.buttonItemSaveSelection});
			this.ribbonBarSelection.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBarSelection, "ribbonBarSelection");
			this.ribbonBarSelection.Name = "ribbonBarSelection";
		        this.ribbonBarSelection.OverflowButtonImage = global::Graphing.Properties.Resources.selectNone;
			this.ribbonBarSelection.ResizeOrderIndex = 9;
			this.ribbonBarSelection.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBarSelection.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSelection.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarSelection.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarSelection.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// itemContainer4
			// 
			this.itemContainer4.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.itemContainer4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainer4.Name = "itemContainer4";
			this.itemContainer4.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSelectAll,
            this.buttonItemSelectClear,
            this.buttonItemSelectInvert});
			// 
			// buttonItemSelectAll
			// 
			this.buttonItemSelectAll.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemSelectAll.Image = global::Graphing.Properties.Resources.selectAll;
			this.buttonItemSelectAll.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemSelectAll.Name = "buttonItemSelectAll";
			resources.ApplyResources(this.buttonItemSelectAll, "buttonItemSelectAll");
			this.buttonItemSelectAll.Click += new System.EventHandler(this.selectAllBtn_Click);
			// 
			// buttonItemSelectClear
			// 
			this.buttonItemSelectClear.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemSelectClear.Image = global::Graphing.Properties.Resources.selectNone;
			this.buttonItemSelectClear.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemSelectClear.Name = "buttonItemSelectClear";
			resources.ApplyResources(this.buttonItemSelectClear, "buttonItemSelectClear");
			this.buttonItemSelectClear.Click += new System.EventHandler(this.selectClearBtn_Click);
			// 
			// buttonItemSelectInvert
			//
			this.buttonItemSelectInvert.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemSelectInvert.Image = global::Graphing.Properties.Resources.invert;
			this.buttonItemSelectInvert.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemSelectInvert.Name = "buttonItemSelectInvert";
			resources.ApplyResources(this.buttonItemSelectInvert, "buttonItemSelectInvert");
			this.buttonItemSelectInvert.Click += new System.EventHandler(this.selectInvertBtn_Click);
			// 
			// buttonItemSaveSelection
			//
			this.buttonItemSaveSelection.BeginGroup = true;
			this.buttonItemSaveSelection.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemSaveSelection.Image = global::Graphing.Properties.Resources.SaveSelection;
			this.buttonItemSaveSelection.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			this.buttonItemSaveSelection.Name = "buttonItemSaveSelection";
			resources.ApplyResources(this.buttonItemSaveSelection, "buttonItemSaveSelection");
			this.buttonItemSaveSelection.Click += new System.EventHandler(this.buttonItemSaveSelection_Click);
			// 
			// ribbonBarMapInfo
			//
			this.ribbonBarMapInfo.AutoOverflowEnabled = true;
			this.ribbonBarMapInfo.BackgroundMouseOverStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarMapInfo.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarMapInfo.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarMapInfo.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarMapInfo.ContainerControlProcessDialogKey = true;
			this.ribbonBarMapInfo.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer6});
			this.ribbonBarMapInfo.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			resources.ApplyResources(this.ribbonBarMapInfo, "ribbonBarMapInfo");
			this.ribbonBarMapInfo.Name = "ribbonBarMapInfo";
		        this.ribbonBarMapInfo.OverflowButtonImage = global::Graphing.Properties.Resources.mapInfo_small;
			this.ribbonBarMapInfo.ResizeOrderIndex = 9;
			this.ribbonBarMapInfo.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
			this.ribbonBarMapInfo.TitleStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarMapInfo.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonBarMapInfo.TitleStyleMouseOver.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonBarMapInfo.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			// 
			// itemContainer6
			//
			this.itemContainer6.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.itemContainer6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainer6.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.itemContainer6.Name = "itemContainer6";
			this.itemContainer6.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemMapInfoSelectIn,
            this.buttonItemMapInfoSelectFrom});
			// 
			// buttonItemMapInfoSelectIn
			//
			this.buttonItemMapInfoSelectIn.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemMapInfoSelectIn.Image = global::Graphing.Properties.Resources.SelectInMapInfo;
			this.buttonItemMapInfoSelectIn.Name = "buttonItemMapInfoSelectIn";
			resources.ApplyResources(this.buttonItemMapInfoSelectIn, "buttonItemMapInfoSelectIn");
			this.buttonItemMapInfoSelectIn.Click += new System.EventHandler(this.selectInMapInfo_Click);
			// 
			// buttonItemMapInfoSelectFrom
			//
			this.buttonItemMapInfoSelectFrom.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemMapInfoSelectFrom.Image = global::Graphing.Properties.Resources.SelectFromMapInfo;
		}
		#endregion Methods
	}
}
