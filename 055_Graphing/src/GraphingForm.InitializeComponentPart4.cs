namespace Graphing {
    public partial class GraphingForm : DevComponents.DotNetBar.Office2007RibbonForm, Galrono.IProgressCallback {
        private void InitializeComponentPart4()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphingForm));
            this.buttonItemMapInfoSelectFrom.Name = "buttonItemMapInfoSelectFrom";
            resources.ApplyResources(this.buttonItemMapInfoSelectFrom, "buttonItemMapInfoSelectFrom");
            this.buttonItemMapInfoSelectFrom.Click += new System.EventHandler(this.selectFromMapInfoBtn_Click);
            // 
            // ribbonPanelDisplay
            // 
            // 
            // 
            // 
            this.ribbonPanelDisplay.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonPanelDisplay.Controls.Add(this.ribbonBarVisibility);
            this.ribbonPanelDisplay.Controls.Add(this.ribbonBarColour);
            this.ribbonPanelDisplay.Controls.Add(this.ribbonBarClear);
            this.ribbonPanelDisplay.Controls.Add(this.ribbonBarSize);
            this.ribbonPanelDisplay.Controls.Add(this.ribbonBarSymbol);
            this.ribbonPanelDisplay.Controls.Add(this.ribbonBarLegend);
            resources.ApplyResources(this.ribbonPanelDisplay, "ribbonPanelDisplay");
            this.ribbonPanelDisplay.Name = "ribbonPanelDisplay";
            // 
            // 
            // 
            this.ribbonPanelDisplay.Style.Class = Graphing.Properties.Resources.Empty;
            this.ribbonPanelDisplay.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanelDisplay.StyleMouseDown.Class = Graphing.Properties.Resources.Empty;
            this.ribbonPanelDisplay.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonPanelDisplay.StyleMouseOver.Class = Graphing.Properties.Resources.Empty;
            this.ribbonPanelDisplay.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // ribbonBarVisibility
            // 
            this.ribbonBarVisibility.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBarVisibility.BackgroundMouseOverStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarVisibility.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarVisibility.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarVisibility.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarVisibility.ContainerControlProcessDialogKey = true;
            this.ribbonBarVisibility.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer21,
            this.itemContainerVisibilityPlayback,
            this.itemContainerVisibilityType});
            this.ribbonBarVisibility.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarVisibility, "ribbonBarVisibility");
            this.ribbonBarVisibility.Name = "ribbonBarVisibility";
            this.ribbonBarVisibility.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // 
            // 
            this.ribbonBarVisibility.TitleStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarVisibility.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarVisibility.TitleStyleMouseOver.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarVisibility.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // itemContainer21
            // 
            // 
            // 
            // 
            this.itemContainer21.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemContainer21.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer21.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer21.Name = "itemContainer21";
            this.itemContainer21.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerVisibleField,
            this.sliderItemVisible,
            this.labelItemVisibleGroup});
            // 
            // itemContainerVisibleField
            // 
            // 
            // 
            // 
            this.itemContainerVisibleField.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemContainerVisibleField.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerVisibleField.Name = "itemContainerVisibleField";
            this.itemContainerVisibleField.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemVisibilityField,
            this.comboBoxItemVisibleField});
            // 
            // labelItemVisibilityField
            // 
            this.labelItemVisibilityField.Name = "labelItemVisibilityField";
            resources.ApplyResources(this.labelItemVisibilityField, "labelItemVisibilityField");
            // 
            // comboBoxItemVisibleField
            // 
            resources.ApplyResources(this.comboBoxItemVisibleField, "comboBoxItemVisibleField");
            this.comboBoxItemVisibleField.ComboWidth = 150;
            this.comboBoxItemVisibleField.DropDownHeight = 200;
            this.comboBoxItemVisibleField.DropDownWidth = 200;
            this.comboBoxItemVisibleField.ItemHeight = 17;
            this.comboBoxItemVisibleField.Name = "comboBoxItemVisibleField";
            this.comboBoxItemVisibleField.SelectedIndexChanged += new System.EventHandler(this.comboBoxItemVisibleField_SelectedIndexChanged);
            // 
            // sliderItemVisible
            // 
            resources.ApplyResources(this.sliderItemVisible, "sliderItemVisible");
            this.sliderItemVisible.LabelVisible = false;
            this.sliderItemVisible.Name = "sliderItemVisible";
            this.sliderItemVisible.Value = 0;
            this.sliderItemVisible.ValueChanged += new System.EventHandler(this.sliderItemVisible_ValueChanged);
            // 
            // labelItemVisibleGroup
            // 
            this.labelItemVisibleGroup.Name = "labelItemVisibleGroup";
            resources.ApplyResources(this.labelItemVisibleGroup, "labelItemVisibleGroup");
            this.labelItemVisibleGroup.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // itemContainerVisibilityPlayback
            // 
            // 
            // 
            // 
            this.itemContainerVisibilityPlayback.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemContainerVisibilityPlayback.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerVisibilityPlayback.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerVisibilityPlayback.Name = "itemContainerVisibilityPlayback";
            this.itemContainerVisibilityPlayback.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer31,
            this.buttonItemPlayOptions});
            // 
            // itemContainer31
            // 
            // 
            // 
            // 
            this.itemContainer31.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemContainer31.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer31.Name = "itemContainer31";
            this.itemContainer31.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemPlayBackwards,
            this.buttonItemPlayStop,
            this.buttonItemPlay});
            // 
            // buttonItemPlayBackwards
            // 
            this.buttonItemPlayBackwards.Image = global::Graphing.Properties.Resources.PlayBackward;
            this.buttonItemPlayBackwards.Name = "buttonItemPlayBackwards";
            resources.ApplyResources(this.buttonItemPlayBackwards, "buttonItemPlayBackwards");
            this.buttonItemPlayBackwards.Click += new System.EventHandler(this.buttonItemPlayBackwards_Click);
            // 
            // buttonItemPlayStop
            // 
            this.buttonItemPlayStop.Image = global::Graphing.Properties.Resources.Stop;
            this.buttonItemPlayStop.Name = "buttonItemPlayStop";
            resources.ApplyResources(this.buttonItemPlayStop, "buttonItemPlayStop");
            this.buttonItemPlayStop.Click += new System.EventHandler(this.buttonItemPlayStop_Click);
            // 
            // buttonItemPlay
            // 
            this.buttonItemPlay.Image = global::Graphing.Properties.Resources.Play;
            this.buttonItemPlay.Name = "buttonItemPlay";
            resources.ApplyResources(this.buttonItemPlay, "buttonItemPlay");
            this.buttonItemPlay.Click += new System.EventHandler(this.buttonItemPlay_Click);
            // 
            // buttonItemPlayOptions
            // 
            this.buttonItemPlayOptions.Name = "buttonItemPlayOptions";
            resources.ApplyResources(this.buttonItemPlayOptions, "buttonItemPlayOptions");
            this.buttonItemPlayOptions.Click += new System.EventHandler(this.buttonItemPlayOptions_Click);
            // 
            // itemContainerVisibilityType
            // 
            // 
            // 
            // 
            this.itemContainerVisibilityType.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemContainerVisibilityType.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerVisibilityType.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerVisibilityType.Name = "itemContainerVisibilityType";
            this.itemContainerVisibilityType.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer22,
            this.buttonItemVisibilityAdv});
            // 
            // itemContainer22
            // 
            // 
            // 
            // 
            this.itemContainer22.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemContainer22.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer22.Name = "itemContainer22";
            this.itemContainer22.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemShowBelow,
            this.buttonItemShowUnique,
            this.buttonItemShowAbove});
            // 
            // buttonItemShowBelow
            // 
            this.buttonItemShowBelow.AutoCheckOnClick = true;
            this.buttonItemShowBelow.Image = global::Graphing.Properties.Resources.NavBack;
            this.buttonItemShowBelow.ImagePaddingVertical = 3;
            this.buttonItemShowBelow.Name = "buttonItemShowBelow";
            this.buttonItemShowBelow.OptionGroup = "VisibleType";
            resources.ApplyResources(this.buttonItemShowBelow, "buttonItemShowBelow");
            this.buttonItemShowBelow.CheckedChanged += new System.EventHandler(this.visibleType_CheckedChanged);
            // 
            // buttonItemShowUnique
            // 
            this.buttonItemShowUnique.AutoCheckOnClick = true;
            this.buttonItemShowUnique.Checked = true;
            this.buttonItemShowUnique.Image = global::Graphing.Properties.Resources.one2one;
            this.buttonItemShowUnique.ImagePaddingVertical = 3;
            this.buttonItemShowUnique.Name = "buttonItemShowUnique";
            this.buttonItemShowUnique.OptionGroup = "VisibleType";
            resources.ApplyResources(this.buttonItemShowUnique, "buttonItemShowUnique");
            this.buttonItemShowUnique.CheckedChanged += new System.EventHandler(this.visibleType_CheckedChanged);
            // 
            // buttonItemShowAbove
            // 
            this.buttonItemShowAbove.AutoCheckOnClick = true;
            this.buttonItemShowAbove.Image = global::Graphing.Properties.Resources.NavForward;
            this.buttonItemShowAbove.ImagePaddingVertical = 3;
            this.buttonItemShowAbove.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.buttonItemShowAbove.Name = "buttonItemShowAbove";
            this.buttonItemShowAbove.OptionGroup = "VisibleType";
            resources.ApplyResources(this.buttonItemShowAbove, "buttonItemShowAbove");
            this.buttonItemShowAbove.CheckedChanged += new System.EventHandler(this.visibleType_CheckedChanged);
            // 
            // buttonItemVisibilityAdv
            // 
            this.buttonItemVisibilityAdv.Image = global::Graphing.Properties.Resources.Transparent;
            this.buttonItemVisibilityAdv.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemVisibilityAdv.Name = "buttonItemVisibilityAdv";
            this.buttonItemVisibilityAdv.SubItemsExpandWidth = 14;
            resources.ApplyResources(this.buttonItemVisibilityAdv, "buttonItemVisibilityAdv");
            this.buttonItemVisibilityAdv.Click += new System.EventHandler(this.buttonItemVisibilityAdv_Click);
            // 
            // ribbonBarColour
            // 
            this.ribbonBarColour.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBarColour.BackgroundMouseOverStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarColour.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarColour.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarColour.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarColour.ContainerControlProcessDialogKey = true;
            this.ribbonBarColour.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemColorGroup,
            this.buttonItemColorRank,
            this.buttonItemColorAdv,
            this.itemContainerColor});
            this.ribbonBarColour.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarColour, "ribbonBarColour");
            this.ribbonBarColour.Name = "ribbonBarColour";
            this.ribbonBarColour.OverflowButtonImage = global::Graphing.Properties.Resources.colourLinear;
            this.ribbonBarColour.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // 
            // 
            this.ribbonBarColour.TitleStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarColour.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarColour.TitleStyleMouseOver.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarColour.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // DialogLauncherMouseDown
            // 
            this.ribbonBarColour.DialogLauncherMouseDown += new System.Windows.Forms.MouseEventHandler(this.ribbonBarColour_DialogLauncherMouseDown);
            // 
            // buttonItemColorGroup
            // 
            this.buttonItemColorGroup.Image = global::Graphing.Properties.Resources.colourGroup;
            this.buttonItemColorGroup.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemColorGroup.Name = "buttonItemColorGroup";
            resources.ApplyResources(this.buttonItemColorGroup, "buttonItemColorGroup");
            this.buttonItemColorGroup.Click += new System.EventHandler(this.colorGroupBtn_MouseDown);
            // 
            // buttonItemColorRank
            // 
            this.buttonItemColorRank.Image = global::Graphing.Properties.Resources.colourLinear;
            this.buttonItemColorRank.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemColorRank.Name = "buttonItemColorRank";
            resources.ApplyResources(this.buttonItemColorRank, "buttonItemColorRank");
            this.buttonItemColorRank.Click += new System.EventHandler(this.colorRankBtn_MouseDown);
            // 
            // buttonItemColorAdv
            // 
            this.buttonItemColorAdv.Image = global::Graphing.Properties.Resources.colourAdv;
            this.buttonItemColorAdv.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemColorAdv.Name = "buttonItemColorAdv";
            resources.ApplyResources(this.buttonItemColorAdv, "buttonItemColorAdv");
            this.buttonItemColorAdv.Click += new System.EventHandler(this.advancedToolStripMenuItem_Click);
            // 
            // itemContainerColor
            // 
            // 
            // 
            // 
            this.itemContainerColor.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemContainerColor.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerColor.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerColor.Name = "itemContainerColor";
            this.itemContainerColor.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.colorPickerDropDown,
            this.labelItemColorPatch});
            // 
            // colorPickerDropDown
            // 
            this.colorPickerDropDown.AutoExpandOnClick = true;
            this.colorPickerDropDown.Name = "colorPickerDropDown";
            resources.ApplyResources(this.colorPickerDropDown, "colorPickerDropDown");
            this.colorPickerDropDown.SelectedColorChanged+=new System.EventHandler(this.colorButton_Changed);
            // 
            // labelItemColorPatch
            // 
            this.labelItemColorPatch.BackColor = System.Drawing.Color.Blue;
            this.labelItemColorPatch.BorderType = DevComponents.DotNetBar.eBorderType.FreeTransparent;
            this.labelItemColorPatch.CanCustomize = false;
            this.labelItemColorPatch.Name = "labelItemColorPatch";
            this.labelItemColorPatch.PaddingTop = 5;
            this.labelItemColorPatch.TextAlignment = System.Drawing.StringAlignment.Center;
            this.labelItemColorPatch.Width = 50;
            this.labelItemColorPatch.Click += new System.EventHandler(this.labelItemColorPatch_Click);
            // 
            // ribbonBarClear
            // 
            this.ribbonBarClear.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBarClear.BackgroundMouseOverStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarClear.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarClear.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarClear.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarClear.ContainerControlProcessDialogKey = true;
            this.ribbonBarClear.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemColorClear});
            this.ribbonBarClear.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarClear, "ribbonBarClear");
            this.ribbonBarClear.Name = "ribbonBarClear";
            this.ribbonBarClear.OverflowButtonImage = global::Graphing.Properties.Resources.delete;
            this.ribbonBarClear.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBarClear.TitleStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarClear.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarClear.TitleStyleMouseOver.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarClear.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // buttonItemColorClear
            // 
            this.buttonItemColorClear.AutoExpandOnClick = true;
            this.buttonItemColorClear.Image = global::Graphing.Properties.Resources.deleteLarge;
            this.buttonItemColorClear.ImagePaddingVertical = 3;
            this.buttonItemColorClear.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemColorClear.Name = "buttonItemColorClear";
            this.buttonItemColorClear.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemClear,
            this.buttonItemClearColor,
            this.buttonItemClearSize,
            this.buttonItemClearSymbol,
            this.buttonItemClearAll});
            resources.ApplyResources(this.buttonItemColorClear, "buttonItemColorClear");
            // 
            // labelItemClear
            // 
            this.labelItemClear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.labelItemClear.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItemClear.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.labelItemClear.CanCustomize = false;
            this.labelItemClear.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.labelItemClear.Name = "labelItemClear";
            this.labelItemClear.PaddingBottom = 1;
            this.labelItemClear.PaddingLeft = 10;
            this.labelItemClear.PaddingTop = 1;
            this.labelItemClear.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            resources.ApplyResources(this.labelItemClear, "labelItemClear");
            // 
            // buttonItemClearColor
            // 
            this.buttonItemClearColor.Image = global::Graphing.Properties.Resources.colour;
            this.buttonItemClearColor.Name = "buttonItemClearColor";
            resources.ApplyResources(this.buttonItemClearColor, "buttonItemClearColor");
            this.buttonItemClearColor.Click += new System.EventHandler(this.colorClear_Click);
            // 
            // buttonItemClearSize
            // 
            this.buttonItemClearSize.Image = global::Graphing.Properties.Resources.size;
            this.buttonItemClearSize.Name = "buttonItemClearSize";
            resources.ApplyResources(this.buttonItemClearSize, "buttonItemClearSize");
            this.buttonItemClearSize.Click += new System.EventHandler(this.clearSizeToolStripMenuItem_Click);
            // 
            // buttonItemClearSymbol
            // 
            this.buttonItemClearSymbol.Image = global::Graphing.Properties.Resources.symbol;
            this.buttonItemClearSymbol.Name = "buttonItemClearSymbol";
            resources.ApplyResources(this.buttonItemClearSymbol, "buttonItemClearSymbol");
            this.buttonItemClearSymbol.Click += new System.EventHandler(this.clearSymbolToolStripMenuItem_Click);
            // 
            // buttonItemClearAll
            // 
            this.buttonItemClearAll.Image = global::Graphing.Properties.Resources.delete;
            this.buttonItemClearAll.Name = "buttonItemClearAll";
            resources.ApplyResources(this.buttonItemClearAll, "buttonItemClearAll");
            this.buttonItemClearAll.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
            // 
            // ribbonBarSize
            // 
            this.ribbonBarSize.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBarSize.BackgroundMouseOverStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarSize.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarSize.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarSize.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarSize.ContainerControlProcessDialogKey = true;
            this.ribbonBarSize.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSizeGroup,
            this.buttonItemSizeRank,
            this.buttonItemSizeAdv,
            this.itemContainer12});
            this.ribbonBarSize.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarSize, "ribbonBarSize");
            this.ribbonBarSize.Name = "ribbonBarSize";
            this.ribbonBarSize.OverflowButtonImage = global::Graphing.Properties.Resources.sizeRank;
            this.ribbonBarSize.ResizeOrderIndex = 1;
            this.ribbonBarSize.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // 
            // 
            this.ribbonBarSize.TitleStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarSize.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarSize.TitleStyleMouseOver.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarSize.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // buttonItemSizeGroup
            // 
            this.buttonItemSizeGroup.Image = global::Graphing.Properties.Resources.sizeGroup;
            this.buttonItemSizeGroup.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemSizeGroup.Name = "buttonItemSizeGroup";
            resources.ApplyResources(this.buttonItemSizeGroup, "buttonItemSizeGroup");
            this.buttonItemSizeGroup.Click += new System.EventHandler(this.sizeGroupBtn_MouseDown);
            // 
            // buttonItemSizeRank
            // 
            this.buttonItemSizeRank.Image = global::Graphing.Properties.Resources.sizeRank;
            this.buttonItemSizeRank.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemSizeRank.Name = "buttonItemSizeRank";
            resources.ApplyResources(this.buttonItemSizeRank, "buttonItemSizeRank");
            this.buttonItemSizeRank.Click += new System.EventHandler(this.sizeRankBtn_MouseDown);
            // 
            // buttonItemSizeAdv
            // 
            this.buttonItemSizeAdv.Image = global::Graphing.Properties.Resources.sizeAdv;
            this.buttonItemSizeAdv.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemSizeAdv.Name = "buttonItemSizeAdv";
            resources.ApplyResources(this.buttonItemSizeAdv, "buttonItemSizeAdv");
            this.buttonItemSizeAdv.Click += new System.EventHandler(this.advancedSizeToolStripMenuItem_Click);
            // 
            // itemContainer12
            // 
            // 
            // 
            // 
            this.itemContainer12.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemContainer12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer12.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer12.Name = "itemContainer12";
            this.itemContainer12.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemSetSize,
            this.comboBoxItemSize});
            // 
            // labelItemSetSize
            // 
            this.labelItemSetSize.CanCustomize = false;
            this.labelItemSetSize.Name = "labelItemSetSize";
            this.labelItemSetSize.PaddingLeft = 4;
            this.labelItemSetSize.PaddingTop = 5;
            resources.ApplyResources(this.labelItemSetSize, "labelItemSetSize");
            // 
            // comboBoxItemSize
            // 
            resources.ApplyResources(this.comboBoxItemSize, "comboBoxItemSize");
            this.comboBoxItemSize.ComboWidth = 55;
            this.comboBoxItemSize.DropDownHeight = 106;
            this.comboBoxItemSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBoxItemSize.ItemHeight = 16;
            this.comboBoxItemSize.Name = "comboBoxItemSize";
            this.comboBoxItemSize.Click += new System.EventHandler(this.sizeBtn_ValueChanged);
            this.comboBoxItemSize.TextChanged += new System.EventHandler(this.sizeBtn_ValueChanged);
            // 
            // ribbonBarSymbol
            // 
            this.ribbonBarSymbol.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBarSymbol.BackgroundMouseOverStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarSymbol.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarSymbol.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarSymbol.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarSymbol.ContainerControlProcessDialogKey = true;
            this.ribbonBarSymbol.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSymbolGroup,
            this.itemContainer17});
            this.ribbonBarSymbol.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarSymbol, "ribbonBarSymbol");
            this.ribbonBarSymbol.Name = "ribbonBarSymbol";
            this.ribbonBarSymbol.OverflowButtonImage = global::Graphing.Properties.Resources.symbolGroup;
            this.ribbonBarSymbol.ResizeOrderIndex = 2;
            this.ribbonBarSymbol.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // 
            // 
            this.ribbonBarSymbol.TitleStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarSymbol.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarSymbol.TitleStyleMouseOver.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarSymbol.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarSymbol.DialogLauncherMouseDown += new System.Windows.Forms.MouseEventHandler(this.ribbonBarSymbol_DialogLauncherMouseDown);
            // 
            // buttonItemSymbolGroup
            // 
            this.buttonItemSymbolGroup.Image = global::Graphing.Properties.Resources.symbolGroup;
            this.buttonItemSymbolGroup.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemSymbolGroup.Name = "buttonItemSymbolGroup";
            resources.ApplyResources(this.buttonItemSymbolGroup, "buttonItemSymbolGroup");
            this.buttonItemSymbolGroup.Click += new System.EventHandler(this.symbolGroupBtn_MouseDown);
            // 
            // itemContainer17
            // 
            // 
            // 
            // 
            this.itemContainer17.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemContainer17.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer17.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer17.Name = "itemContainer17";
            this.itemContainer17.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemSetSymbol,
            this.comboBoxItemSymbol});
            // 
            // labelItemSetSymbol
            // 
            this.labelItemSetSymbol.CanCustomize = false;
            this.labelItemSetSymbol.Name = "labelItemSetSymbol";
            this.labelItemSetSymbol.PaddingLeft = 4;
            this.labelItemSetSymbol.PaddingTop = 5;
            resources.ApplyResources(this.labelItemSetSymbol, "labelItemSetSymbol");
            // 
            // comboBoxItemSymbol
            // 
            resources.ApplyResources(this.comboBoxItemSymbol, "comboBoxItemSymbol");
            this.comboBoxItemSymbol.ComboWidth = 50;
            this.comboBoxItemSymbol.DropDownHeight = 106;
            this.comboBoxItemSymbol.ItemHeight = 16;
            this.comboBoxItemSymbol.Name = "comboBoxItemSymbol";
            this.comboBoxItemSymbol.Click += new System.EventHandler(this.symbolBtn_SelectedIndexChanged);
            this.comboBoxItemSymbol.TextChanged += new System.EventHandler(this.symbolBtn_SelectedIndexChanged);
            // 
            // ribbonBarLegend
            // 
            this.ribbonBarLegend.AutoOverflowEnabled = true;
            // 
            // 
            // 
            this.ribbonBarLegend.BackgroundMouseOverStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarLegend.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarLegend.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarLegend.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarLegend.ContainerControlProcessDialogKey = true;
            this.ribbonBarLegend.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemLegendFile,
            this.buttonItemLegendColumn});
            this.ribbonBarLegend.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.ribbonBarLegend.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarLegend, "ribbonBarLegend");
            this.ribbonBarLegend.Name = "ribbonBarLegend";
            this.ribbonBarLegend.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // 
            // 
            this.ribbonBarLegend.TitleStyle.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarLegend.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.ribbonBarLegend.TitleStyleMouseOver.Class = Graphing.Properties.Resources.Empty;
            this.ribbonBarLegend.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // buttonItemLegendFile
            // 
            this.buttonItemLegendFile.AutoExpandOnClick = true;
            this.buttonItemLegendFile.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemLegendFile.Image = global::Graphing.Properties.Resources.InsertTabControlHS;
            this.buttonItemLegendFile.ImagePaddingVertical = 4;
            this.buttonItemLegendFile.Name = "buttonItemLegendFile";
            this.buttonItemLegendFile.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemLoadLegend,
            this.buttonItemSaveLegend});
            resources.ApplyResources(this.buttonItemLegendFile, "buttonItemLegendFile");
            // 
            // buttonItemLoadLegend
            // 
            this.buttonItemLoadLegend.Image = global::Graphing.Properties.Resources.openHS;
            this.buttonItemLoadLegend.Name = "buttonItemLoadLegend";
            resources.ApplyResources(this.buttonItemLoadLegend, "buttonItemLoadLegend");
            this.buttonItemLoadLegend.Click += new System.EventHandler(this.loadThemeBtn_Click);
            // 
            // buttonItemSaveLegend
            // 
            this.buttonItemSaveLegend.Image = global::Graphing.Properties.Resources.saveHS;
            this.buttonItemSaveLegend.Name = "buttonItemSaveLegend";
            resources.ApplyResources(this.buttonItemSaveLegend, "buttonItemSaveLegend");
            this.buttonItemSaveLegend.Click += new System.EventHandler(this.saveThemeBtn_Click);
            // 
            // buttonItemLegendColumn
            // 
            this.buttonItemLegendColumn.AutoExpandOnClick = true;
            this.buttonItemLegendColumn.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemLegendColumn.Image = global::Graphing.Properties.Resources.insertCol_small;
            this.buttonItemLegendColumn.ImagePaddingVertical = 4;
            this.buttonItemLegendColumn.Name = "buttonItemLegendColumn";
            this.buttonItemLegendColumn.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemColorToColumn,
            this.buttonItemSizeToColumn,
            this.buttonItemSymbolToColumn,
            this.buttonItemLegendFromColumn});
            resources.ApplyResources(this.buttonItemLegendColumn, "buttonItemLegendColumn");
            // 
            // buttonItemColorToColumn
            // 
            this.buttonItemColorToColumn.Image = global::Graphing.Properties.Resources.saveHS;
            this.buttonItemColorToColumn.Name = "buttonItemColorToColumn";
            resources.ApplyResources(this.buttonItemColorToColumn, "buttonItemColorToColumn");
            this.buttonItemColorToColumn.Click += new System.EventHandler(this.buttonItemColorToColumn_Click);
            // 
            // buttonItemSizeToColumn
            // 
            this.buttonItemSizeToColumn.Image = global::Graphing.Properties.Resources.saveHS;
            this.buttonItemSizeToColumn.Name = "buttonItemSizeToColumn";
            resources.ApplyResources(this.buttonItemSizeToColumn, "buttonItemSizeToColumn");
            this.buttonItemSizeToColumn.Click += new System.EventHandler(this.buttonItemSizeToColumn_Click);
            // 
            // buttonItemSymbolToColumn
            // 
            this.buttonItemSymbolToColumn.Image = global::Graphing.Properties.Resources.saveHS;
            this.buttonItemSymbolToColumn.Name = "buttonItemSymbolToColumn";
            resources.ApplyResources(this.buttonItemSymbolToColumn, "buttonItemSymbolToColumn");
            this.buttonItemSymbolToColumn.Click += new System.EventHandler(this.buttonItemSymbolToColumn_Click);
            // 
            // buttonItemLegendFromColumn
            // 
            this.buttonItemLegendFromColumn.Image = global::Graphing.Properties.Resources.colorFrom_Col;
            this.buttonItemLegendFromColumn.Name = "buttonItemLegendFromColumn";
            resources.ApplyResources(this.buttonItemLegendFromColumn, "buttonItemLegendFromColumn");
            this.buttonItemLegendFromColumn.Click += new System.EventHandler(this.colorFromColBtn_MouseDown);
            // 
            // buttonItemFile
            // 
            this.buttonItemFile.AutoExpandOnClick = true;
            this.buttonItemFile.BackstageTab = this.superTabControlBackstage;
            this.buttonItemFile.CanCustomize = false;
            this.buttonItemFile.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.buttonItemFile.Image = global::Graphing.Properties.Resources.GalronoStar;
            this.buttonItemFile.ImageFixedSize = new System.Drawing.Size(16, 16);
            this.buttonItemFile.ImagePaddingHorizontal = 0;
            this.buttonItemFile.ImagePaddingVertical = 0;
            this.buttonItemFile.Name = "buttonItemFile";
            this.buttonItemFile.ShowSubItems = false;
            this.buttonItemFile.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerMainMenuPanel,
            this.office2007StartButton1});
            resources.ApplyResources(this.buttonItemFile, "buttonItemFile");
            // 
            // superTabControlBackstage
            // 
            resources.ApplyResources(this.superTabControlBackstage, "superTabControlBackstage");
            // 
            // superTabControlBackstage.ControlBox.CloseBox
            // 
            this.superTabControlBackstage.ControlBox.CloseBox.Name = global::Graphing.Properties.Resources.Empty;
            // 
            // superTabControlBackstage.ControlBox.MenuBox
            // 
            this.superTabControlBackstage.ControlBox.MenuBox.Name = global::Graphing.Properties.Resources.Empty;
            // 
            // superTabControlBackstage.ControlBox
            // 
            this.superTabControlBackstage.ControlBox.Name = global::Graphing.Properties.Resources.Empty;
            this.superTabControlBackstage.ControlBox.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.superTabControlBackstage.ControlBox.MenuBox,
            this.superTabControlBackstage.ControlBox.CloseBox});
            this.superTabControlBackstage.ControlBox.Visible = false;
            this.superTabControlBackstage.Controls.Add(this.superTabControlPanelMapInfo);
            this.superTabControlBackstage.Controls.Add(this.superTabControlPanelSave);
            this.superTabControlBackstage.Controls.Add(this.superTabControlPanelRecent);
            this.superTabControlBackstage.ItemPadding.Left = 6;
            this.superTabControlBackstage.ItemPadding.Right = 4;
            this.superTabControlBackstage.ItemPadding.Top = 4;
            this.superTabControlBackstage.Name = "superTabControlBackstage";
            this.superTabControlBackstage.ReorderTabsEnabled = false;
            this.superTabControlBackstage.SelectedTabIndex = 0;
            this.superTabControlBackstage.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Left;
            this.superTabControlBackstage.TabHorizontalSpacing = 16;
            this.superTabControlBackstage.Tabs.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.superTabItemOpen,
            this.superTabItemRecent,
            this.superTabItemSave,
            this.buttonItemPrinter,
            this.buttonItemCloseTables,
            this.buttonItemHelp2,
            this.buttonItemOptions,
            this.buttonItemQuit});
            this.superTabControlBackstage.TabStyle = DevComponents.DotNetBar.eSuperTabStyle.Office2010BackstageBlue;
            this.superTabControlBackstage.TabVerticalSpacing = 8;
            this.superTabControlBackstage.BeforeTabDisplay += new System.EventHandler<DevComponents.DotNetBar.SuperTabStripBeforeTabDisplayEventArgs>(this.superTabControlBackstage_BeforeTabDisplay);
            this.superTabControlBackstage.VisibleChanged += new System.EventHandler(this.superTabControlBackstage_VisibleChanged);
            //// 
            //// superTabControlPanelMapInfo
            //// 
            this.superTabControlPanelMapInfo.Controls.Add(this.panelExMapInfo);
            this.superTabControlPanelMapInfo.Controls.Add(this.panelExFileOpen);
            resources.ApplyResources(this.superTabControlPanelMapInfo, "superTabControlPanelMapInfo");
            this.superTabControlPanelMapInfo.Name = "superTabControlPanelMapInfo";
            this.superTabControlPanelMapInfo.TabItem = this.superTabItemOpen;
            //// 
            //// panelExMapInfo
            //// 
            this.panelExMapInfo.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelExMapInfo.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelExMapInfo.Controls.Add(this.itemPanelMapInfo);
            this.panelExMapInfo.Controls.Add(this.panelEx6);
            resources.ApplyResources(this.panelExMapInfo, "panelExMapInfo");
            this.panelExMapInfo.Name = "panelExMapInfo";
            // 
            // 
            // 
            this.panelExMapInfo.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelExMapInfo.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelExMapInfo.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelExMapInfo.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Right;
            this.panelExMapInfo.Style.GradientAngle = 90;
            //// 
            //// itemPanelMapInfo
            //// 
            // 
            // 
            // 
            resources.ApplyResources(this.itemPanelMapInfo, "itemPanelMapInfo");
            this.itemPanelMapInfo.BackgroundStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.itemPanelMapInfo.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.itemPanelMapInfo.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemPanelMapInfo.ContainerControlProcessDialogKey = true;
            this.itemPanelMapInfo.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemPanelMapInfo.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.itemPanelMapInfo.Name = "itemPanelMapInfo";
            //// 
            //// panelEx6
            //// 
            this.panelEx6.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx6.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx6.Controls.Add(this.checkBoxOverwrite);
            this.panelEx6.Controls.Add(this.labelXMapInfo);
            resources.ApplyResources(this.panelEx6, "panelEx6");
            this.panelEx6.Name = "panelEx6";
            // 
            // 
            // 
            this.panelEx6.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx6.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelEx6.Style.BackColor2.Color = System.Drawing.Color.Transparent;
            this.panelEx6.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx6.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx6.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.panelEx6.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx6.Style.GradientAngle = 90;
            // 
            // checkBoxOverwrite
            // 
            // 
            // 
            // 
            this.checkBoxOverwrite.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.checkBoxOverwrite.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.checkBoxOverwrite, "checkBoxOverwrite");
            this.checkBoxOverwrite.Name = "checkBoxOverwrite";
            this.checkBoxOverwrite.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            // 
            // 
            // 
            this.labelXMapInfo.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.labelXMapInfo.BackgroundStyle.BorderBottomColor = System.Drawing.Color.Gray;
            this.labelXMapInfo.BackgroundStyle.BorderBottomWidth = 1;
            this.labelXMapInfo.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.labelXMapInfo.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelXMapInfo, "labelXMapInfo");
            this.labelXMapInfo.ForeColor = System.Drawing.Color.DimGray;
            this.labelXMapInfo.Name = "labelXMapInfo";
            //// 
            //// panelExFileOpen
            //// 
            this.panelExFileOpen.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelExFileOpen.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelExFileOpen.Controls.Add(this.panelEx5);
            this.panelExFileOpen.Controls.Add(this.panelEx4);
            resources.ApplyResources(this.panelExFileOpen, "panelExFileOpen");
            this.panelExFileOpen.Name = "panelExFileOpen";
            // 
            // 
            // 
            this.panelExFileOpen.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelExFileOpen.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelExFileOpen.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelExFileOpen.Style.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.panelExFileOpen.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Right;
            this.panelExFileOpen.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelExFileOpen.Style.GradientAngle = 90;
            //// 
            //// panelEx5
            //// 
            this.panelEx5.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx5.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx5.Controls.Add(this.labelX11);
            this.panelEx5.Controls.Add(this.labelX12);
            this.panelEx5.Controls.Add(this.buttonXOpenWorkspsace);
            resources.ApplyResources(this.panelEx5, "panelEx5");
            this.panelEx5.Name = "panelEx5";
            // 
            // 
            // 
            this.panelEx5.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx5.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelEx5.Style.BorderColor.Color = System.Drawing.Color.Gray;
            this.panelEx5.Style.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.panelEx5.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Top;
            this.panelEx5.Style.BorderWidth = 2;
            this.panelEx5.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx5.Style.GradientAngle = 90;
            // 
            // 
            // 
            this.labelX11.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.labelX11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX11, "labelX11");
            this.labelX11.Name = "labelX11";
            this.labelX11.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX11.WordWrap = true;
            // 
            // 
            // 
            this.labelX12.BackgroundStyle.BorderBottomColor = System.Drawing.Color.Gray;
            this.labelX12.BackgroundStyle.BorderBottomWidth = 1;
            this.labelX12.BackgroundStyle.BorderTopColor = System.Drawing.Color.Gray;
            this.labelX12.BackgroundStyle.BorderTopWidth = 1;
            this.labelX12.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.labelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX12, "labelX12");
            this.labelX12.ForeColor = System.Drawing.Color.DimGray;
            this.labelX12.Name = "labelX12";
            // 
            // 
            // 
            this.buttonXOpenWorkspsace.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXOpenWorkspsace.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXOpenWorkspsace.Image = global::Graphing.Properties.Resources.openSession;
            this.buttonXOpenWorkspsace.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            resources.ApplyResources(this.buttonXOpenWorkspsace, "buttonXOpenWorkspsace");
            this.buttonXOpenWorkspsace.Name = "buttonXOpenWorkspsace";
            this.buttonXOpenWorkspsace.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXOpenWorkspsace.Click += new System.EventHandler(this.buttonItemLoadSession_Click);
            //// 
            //// panelEx4
            //// 
            this.panelEx4.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx4.Controls.Add(this.labelX9);
            this.panelEx4.Controls.Add(this.labelX10);
            this.panelEx4.Controls.Add(this.buttonXOpenFromFile);
            resources.ApplyResources(this.panelEx4, "panelEx4");
            this.panelEx4.Name = "panelEx4";
            // 
            // 
            // 
            this.panelEx4.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx4.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelEx4.Style.BorderColor.Color = System.Drawing.Color.Gray;
            this.panelEx4.Style.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.panelEx4.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Top;
            this.panelEx4.Style.BorderWidth = 2;
            this.panelEx4.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx4.Style.GradientAngle = 90;
            // 
            // 
            // 
            this.labelX9.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX9, "labelX9");
            this.labelX9.Name = "labelX9";
            this.labelX9.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX9.WordWrap = true;
            // 
            // 
            // 
            this.labelX10.BackgroundStyle.BorderBottomColor = System.Drawing.Color.Gray;
            this.labelX10.BackgroundStyle.BorderBottomWidth = 1;
            this.labelX10.BackgroundStyle.BorderTopColor = System.Drawing.Color.Gray;
            this.labelX10.BackgroundStyle.BorderTopWidth = 1;
            this.labelX10.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX10, "labelX10");
            this.labelX10.ForeColor = System.Drawing.Color.DimGray;
            this.labelX10.Name = "labelX10";
            // 
            // 
            // 
            this.buttonXOpenFromFile.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXOpenFromFile.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXOpenFromFile.Image = global::Graphing.Properties.Resources.OpenExistingPlace;
            this.buttonXOpenFromFile.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            resources.ApplyResources(this.buttonXOpenFromFile, "buttonXOpenFromFile");
            this.buttonXOpenFromFile.Name = "buttonXOpenFromFile";
            this.buttonXOpenFromFile.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXOpenFromFile.Click += new System.EventHandler(this.openGraph_Click);
            //// 
            //// superTabItemOpen
            //// 
            this.superTabItemOpen.AttachedControl = this.superTabControlPanelMapInfo;
            this.superTabItemOpen.GlobalItem = false;
            this.superTabItemOpen.KeyTips = "O";
            this.superTabItemOpen.Name = "superTabItemOpen";
            resources.ApplyResources(this.superTabItemOpen, "superTabItemOpen");
            //// 
            //// superTabControlPanelSave
            //// 
            this.superTabControlPanelSave.Controls.Add(this.panelEx3);
            this.superTabControlPanelSave.Controls.Add(this.panelEx2);
            this.superTabControlPanelSave.Controls.Add(this.panelEx1);
            this.superTabControlPanelSave.Controls.Add(this.panelExSaveWorkspace);
            resources.ApplyResources(this.superTabControlPanelSave, "superTabControlPanelSave");
            this.superTabControlPanelSave.Name = "superTabControlPanelSave";
            this.superTabControlPanelSave.TabItem = this.superTabItemSave;
            //// 
            //// panelEx3
            //// 
            this.panelEx3.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx3.Controls.Add(this.labelX7);
            this.panelEx3.Controls.Add(this.labelX8);
            this.panelEx3.Controls.Add(this.buttonXSaveLegend);
            resources.ApplyResources(this.panelEx3, "panelEx3");
            this.panelEx3.Name = "panelEx3";
            // 
            // 
            // 
            this.panelEx3.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.Gray;
            this.panelEx3.Style.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.panelEx3.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Top;
            this.panelEx3.Style.BorderWidth = 2;
            this.panelEx3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx3.Style.GradientAngle = 90;
            // 
            // 
            // 
            this.labelX7.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX7, "labelX7");
            this.labelX7.Name = "labelX7";
            this.labelX7.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX7.WordWrap = true;
            // 
            // 
            // 
            this.labelX8.BackgroundStyle.BorderBottomColor = System.Drawing.Color.Gray;
            this.labelX8.BackgroundStyle.BorderBottomWidth = 1;
            this.labelX8.BackgroundStyle.BorderTopColor = System.Drawing.Color.Gray;
            this.labelX8.BackgroundStyle.BorderTopWidth = 1;
            this.labelX8.BackgroundStyle.Class = Graphing.Properties.Resources.Empty;
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            resources.ApplyResources(this.labelX8, "labelX8");
            this.labelX8.ForeColor = System.Drawing.Color.DimGray;
            this.labelX8.Name = "labelX8";
            // 
            // 
            // 
            this.buttonXSaveLegend.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXSaveLegend.AutoExpandOnClick = true;
            this.buttonXSaveLegend.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.buttonXSaveLegend.Image = global::Graphing.Properties.Resources.Legend;
            this.buttonXSaveLegend.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            resources.ApplyResources(this.buttonXSaveLegend, "buttonXSaveLegend");
            this.buttonXSaveLegend.Name = "buttonXSaveLegend";
            this.buttonXSaveLegend.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXSaveLegend.Click += new System.EventHandler(this.buttonItemSaveLegendToMapInfo_Click);
            //// 
            //// panelEx2
            //// 
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
        }
    }
}
