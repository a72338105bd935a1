/*
 * Configures ribbon bars and buttons, nesting items in containers and attaching click handlers.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Graphing.Properties;

#pragma warning disable 649

#endregion

namespace Graphing
{
    public partial class GraphingForm
    {
        /// <summary>
        /// ApplyResources loads each item's localized settings, looked up by the given name.
        /// </summary>
        private void InitializeComponentPart2()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphingForm));
            // buttonItemZAxis
            this.buttonItemZAxis.Click += new System.EventHandler(this.assignZBtn_Click);
            // itemContainer2
            this.itemContainer2.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer2.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer2.Name = "itemContainer2";
            this.itemContainer2.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemGroupAxis,
            this.buttonItemFilterAxis,
            this.buttonItemOrderAxis});
            // buttonItemGroupAxis
            this.buttonItemGroupAxis.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemGroupAxis.Image = Resources.group;
            this.buttonItemGroupAxis.ImagePaddingVertical = 2;
            this.buttonItemGroupAxis.Name = "buttonItemGroupAxis";
            resources.ApplyResources(this.buttonItemGroupAxis, "buttonItemGroupAxis");
            this.buttonItemGroupAxis.Click += new System.EventHandler(this.assignGroupBtn_Click);
            // buttonItemFilterAxis
            this.buttonItemFilterAxis.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemFilterAxis.Image = Resources.filter;
            this.buttonItemFilterAxis.ImagePaddingVertical = 2;
            this.buttonItemFilterAxis.Name = "buttonItemFilterAxis";
            resources.ApplyResources(this.buttonItemFilterAxis, "buttonItemFilterAxis");
            this.buttonItemFilterAxis.Click += new System.EventHandler(this.assignFilterBtn_Click);
            // buttonItemOrderAxis
            this.buttonItemOrderAxis.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemOrderAxis.Image = Resources.SortHS;
            this.buttonItemOrderAxis.ImagePaddingVertical = 2;
            this.buttonItemOrderAxis.Name = "buttonItemOrderAxis";
            this.buttonItemOrderAxis.SubItemsExpandWidth = 14;
            resources.ApplyResources(this.buttonItemOrderAxis, "buttonItemOrderAxis");
            this.buttonItemOrderAxis.Click += new System.EventHandler(this.assignOrderBtn_Click);
            // buttonItemClearAxis
            this.buttonItemClearAxis.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemClearAxis.Image = Resources.table;
            this.buttonItemClearAxis.ImagePaddingHorizontal = 18;
            this.buttonItemClearAxis.ImagePaddingVertical = 3;
            this.buttonItemClearAxis.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemClearAxis.Name = "buttonItemClearAxis";
            resources.ApplyResources(this.buttonItemClearAxis, "buttonItemClearAxis");
            this.buttonItemClearAxis.Click += new System.EventHandler(this.assignClearBtn_Click);
            // ribbonBarGroupGraphs
            this.ribbonBarGroupGraphs.AutoOverflowEnabled = true;
            this.ribbonBarGroupGraphs.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarGroupGraphs.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGroupGraphs.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBarGroupGraphs.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGroupGraphs.ContainerControlProcessDialogKey = true;
            this.ribbonBarGroupGraphs.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemMultiLineGraph,
            this.buttonItemHistCountGraph,
            this.buttonItemBoxGraph,
            this.buttonItemPieGraph});
            this.ribbonBarGroupGraphs.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarGroupGraphs, "ribbonBarGroupGraphs");
            this.ribbonBarGroupGraphs.Name = "ribbonBarGroupGraphs";
            this.ribbonBarGroupGraphs.OverflowButtonImage = Resources.pieGraph;
            this.ribbonBarGroupGraphs.ResizeOrderIndex = 1;
            this.ribbonBarGroupGraphs.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarGroupGraphs.TitleStyle.Class = Resources.Empty;
            this.ribbonBarGroupGraphs.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGroupGraphs.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBarGroupGraphs.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // buttonItemMultiLineGraph
            this.buttonItemMultiLineGraph.Image = Resources.multiLineGraph;
            this.buttonItemMultiLineGraph.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemMultiLineGraph.Name = "buttonItemMultiLineGraph";
            this.buttonItemMultiLineGraph.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F9);
            resources.ApplyResources(this.buttonItemMultiLineGraph, "buttonItemMultiLineGraph");
            this.buttonItemMultiLineGraph.Click += new System.EventHandler(this.newMultiLineBtn_Click);
            // buttonItemHistCountGraph
            this.buttonItemHistCountGraph.Image = Resources.histGraph;
            this.buttonItemHistCountGraph.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemHistCountGraph.Name = "buttonItemHistCountGraph";
            this.buttonItemHistCountGraph.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F10);
            resources.ApplyResources(this.buttonItemHistCountGraph, "buttonItemHistCountGraph");
            this.buttonItemHistCountGraph.Click += new System.EventHandler(this.newHistBtn_Click);
            // buttonItemBoxGraph
            this.buttonItemBoxGraph.Image = Resources.boxGraph;
            this.buttonItemBoxGraph.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemBoxGraph.Name = "buttonItemBoxGraph";
            this.buttonItemBoxGraph.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F11);
            resources.ApplyResources(this.buttonItemBoxGraph, "buttonItemBoxGraph");
            this.buttonItemBoxGraph.Click += new System.EventHandler(this.newBoxPlotBtn_Click);
            // buttonItemPieGraph
            this.buttonItemPieGraph.Image = Resources.pieGraph;
            this.buttonItemPieGraph.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemPieGraph.Name = "buttonItemPieGraph";
            this.buttonItemPieGraph.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.F12);
            resources.ApplyResources(this.buttonItemPieGraph, "buttonItemPieGraph");
            this.buttonItemPieGraph.Click += new System.EventHandler(this.newPiePlotBtn_Click);
            // ribbonBarStatGraphs
            this.ribbonBarStatGraphs.AutoOverflowEnabled = true;
            this.ribbonBarStatGraphs.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarStatGraphs.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarStatGraphs.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBarStatGraphs.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarStatGraphs.ContainerControlProcessDialogKey = true;
            this.ribbonBarStatGraphs.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemScatterMatrix,
            this.buttonItemProbabilityGraph});
            this.ribbonBarStatGraphs.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarStatGraphs, "ribbonBarStatGraphs");
            this.ribbonBarStatGraphs.Name = "ribbonBarStatGraphs";
            this.ribbonBarStatGraphs.OverflowButtonImage = Resources.probabilityGraph;
            this.ribbonBarStatGraphs.ResizeOrderIndex = 2;
            this.ribbonBarStatGraphs.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarStatGraphs.TitleStyle.Class = Resources.Empty;
            this.ribbonBarStatGraphs.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarStatGraphs.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBarStatGraphs.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // buttonItemScatterMatrix
            this.buttonItemScatterMatrix.GlobalName = "ScatterMatrix";
            this.buttonItemScatterMatrix.Image = Resources.scatterMatrixGraph;
            this.buttonItemScatterMatrix.ImagePaddingVertical = 3;
            this.buttonItemScatterMatrix.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemScatterMatrix.Name = "buttonItemScatterMatrix";
            this.buttonItemScatterMatrix.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlF1);
            resources.ApplyResources(this.buttonItemScatterMatrix, "buttonItemScatterMatrix");
            this.buttonItemScatterMatrix.Click += new System.EventHandler(this.scatterMatixToolStripMenuItem_Click);
            // buttonItemProbabilityGraph
            this.buttonItemProbabilityGraph.Image = Resources.probabilityGraph;
            this.buttonItemProbabilityGraph.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemProbabilityGraph.Name = "buttonItemProbabilityGraph";
            this.buttonItemProbabilityGraph.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlF2);
            resources.ApplyResources(this.buttonItemProbabilityGraph, "buttonItemProbabilityGraph");
            this.buttonItemProbabilityGraph.Click += new System.EventHandler(this.probabiltyPlot_Click);
            // ribbonPanelGraph
            this.ribbonPanelGraph.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonPanelGraph.Controls.Add(this.ribbonBarHistogram);
            this.ribbonPanelGraph.Controls.Add(this.ribbonBarShow);
            this.ribbonPanelGraph.Controls.Add(this.ribbonBarGraphAdditions);
            this.ribbonPanelGraph.Controls.Add(this.ribbonBarGeneralDisplay);
            this.ribbonPanelGraph.Controls.Add(this.ribbonBar3DNav);
            this.ribbonPanelGraph.Controls.Add(this.ribbonBarAxisFormat);
            this.ribbonPanelGraph.Controls.Add(this.ribbonBarEditing);
            this.ribbonPanelGraph.Controls.Add(this.ribbonBarGraphPanels);
            resources.ApplyResources(this.ribbonPanelGraph, "ribbonPanelGraph");
            this.ribbonPanelGraph.Name = "ribbonPanelGraph";
            this.ribbonPanelGraph.Style.Class = Resources.Empty;
            this.ribbonPanelGraph.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanelGraph.StyleMouseDown.Class = Resources.Empty;
            this.ribbonPanelGraph.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanelGraph.StyleMouseOver.Class = Resources.Empty;
            this.ribbonPanelGraph.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // ribbonBarHistogram
            this.ribbonBarHistogram.AutoOverflowEnabled = true;
            this.ribbonBarHistogram.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarHistogram.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarHistogram.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBarHistogram.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarHistogram.ContainerControlProcessDialogKey = true;
            this.ribbonBarHistogram.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer18,
            this.labelItem9,
            this.itemContainer19});
            this.ribbonBarHistogram.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarHistogram, "ribbonBarHistogram");
            this.ribbonBarHistogram.Name = "ribbonBarHistogram";
            this.ribbonBarHistogram.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarHistogram.TitleStyle.Class = Resources.Empty;
            this.ribbonBarHistogram.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarHistogram.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBarHistogram.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // itemContainer18
            this.itemContainer18.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer18.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer18.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer18.Name = "itemContainer18";
            this.itemContainer18.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.checkBoxItemHistCumulative,
            this.checkBoxItemHistFrequency});
            // checkBoxItemHistCumulative
            this.checkBoxItemHistCumulative.Name = "checkBoxItemHistCumulative";
            this.checkBoxItemHistCumulative.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.checkBoxItem1});
            resources.ApplyResources(this.checkBoxItemHistCumulative, "checkBoxItemHistCumulative");
            this.checkBoxItemHistCumulative.Click += new System.EventHandler(this.checkBoxItemHistCumulative_Click);
            // checkBoxItem1
            this.checkBoxItem1.Name = "checkBoxItem1";
            resources.ApplyResources(this.checkBoxItem1, "checkBoxItem1");
            // checkBoxItemHistFrequency
            this.checkBoxItemHistFrequency.Name = "checkBoxItemHistFrequency";
            resources.ApplyResources(this.checkBoxItemHistFrequency, "checkBoxItemHistFrequency");
            this.checkBoxItemHistFrequency.Click += new System.EventHandler(this.checkBoxItemHistFrequency_Click);
            // labelItem9
            this.labelItem9.BeginGroup = true;
            this.labelItem9.CanCustomize = false;
            this.labelItem9.Name = "labelItem9";
            // itemContainer19
            this.itemContainer19.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer19.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer19.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer19.Name = "itemContainer19";
            this.itemContainer19.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem11,
            this.itemContainer20,
            this.itemContainer14});
            // labelItem11
            this.labelItem11.Name = "labelItem11";
            resources.ApplyResources(this.labelItem11, "labelItem11");
            // itemContainer20
            this.itemContainer20.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer20.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer20.BeginGroup = true;
            this.itemContainer20.Name = "itemContainer20";
            this.itemContainer20.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemBinSize,
            this.buttonItemBinNum});
            // buttonItemBinSize
            this.buttonItemBinSize.Checked = true;
            this.buttonItemBinSize.Name = "buttonItemBinSize";
            resources.ApplyResources(this.buttonItemBinSize, "buttonItemBinSize");
            this.buttonItemBinSize.Click += new System.EventHandler(this.buttonItemBinSize_Click);
            // buttonItemBinNum
            this.buttonItemBinNum.Name = "buttonItemBinNum";
            resources.ApplyResources(this.buttonItemBinNum, "buttonItemBinNum");
            this.buttonItemBinNum.Click += new System.EventHandler(this.buttonItemBinNum_Click);
            // itemContainer14
            this.itemContainer14.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer14.Name = "itemContainer14";
            this.itemContainer14.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.textBoxItemBinSize});
            // textBoxItemBinSize
            resources.ApplyResources(this.textBoxItemBinSize, "textBoxItemBinSize");
            this.textBoxItemBinSize.Name = "textBoxItemBinSize";
            this.textBoxItemBinSize.TextBoxWidth = 75;
            this.textBoxItemBinSize.WatermarkColor = System.Drawing.SystemColors.GrayText;
            this.textBoxItemBinSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxItemBinSize_KeyPress);
            this.textBoxItemBinSize.LostFocus += new System.EventHandler(this.textBoxItemBinSize_LostFocus);
            // ribbonBarShow
            this.ribbonBarShow.AutoOverflowEnabled = true;
            this.ribbonBarShow.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarShow.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarShow.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBarShow.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarShow.ContainerControlProcessDialogKey = true;
            this.ribbonBarShow.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer13,
            this.labelItem7,
            this.itemContainer11});
            this.ribbonBarShow.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarShow, "ribbonBarShow");
            this.ribbonBarShow.Name = "ribbonBarShow";
            this.ribbonBarShow.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarShow.TitleStyle.Class = Resources.Empty;
            this.ribbonBarShow.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarShow.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBarShow.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // itemContainer13
            this.itemContainer13.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer13.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer13.Name = "itemContainer13";
            this.itemContainer13.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemGrid,
            this.buttonItemLog,
            this.buttonItemTitle});
            // buttonItemGrid
            this.buttonItemGrid.AutoExpandOnClick = true;
            this.buttonItemGrid.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemGrid.Image = Resources.ShowGridlines;
            this.buttonItemGrid.ImagePaddingVertical = 3;
            this.buttonItemGrid.Name = "buttonItemGrid";
            this.buttonItemGrid.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemGridX,
            this.buttonItemGridY,
            this.buttonItemGridZ});
            resources.ApplyResources(this.buttonItemGrid, "buttonItemGrid");
            this.buttonItemGrid.PopupOpen += new DevComponents.DotNetBar.DotNetBarManager.PopupOpenEventHandler(this.buttonItemGrid_PopupOpen);
            // buttonItemGridX
            this.buttonItemGridX.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemGridX.Image = Resources.X;
            this.buttonItemGridX.Name = "buttonItemGridX";
            resources.ApplyResources(this.buttonItemGridX, "buttonItemGridX");
            this.buttonItemGridX.Click += new System.EventHandler(this.buttonItemGridX_Click);
            // buttonItemGridY
            this.buttonItemGridY.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemGridY.Image = Resources.Y;
            this.buttonItemGridY.Name = "buttonItemGridY";
            resources.ApplyResources(this.buttonItemGridY, "buttonItemGridY");
            this.buttonItemGridY.Click += new System.EventHandler(this.buttonItemGridY_Click);
            // buttonItemGridZ
            this.buttonItemGridZ.Image = Resources.Z;
            this.buttonItemGridZ.Name = "buttonItemGridZ";
            resources.ApplyResources(this.buttonItemGridZ, "buttonItemGridZ");
            this.buttonItemGridZ.Click += new System.EventHandler(this.buttonItemGridZ_Click);
            // buttonItemLog
            this.buttonItemLog.AutoExpandOnClick = true;
            this.buttonItemLog.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemLog.Image = Resources.LogAxis;
            this.buttonItemLog.ImagePaddingVertical = 3;
            this.buttonItemLog.Name = "buttonItemLog";
            this.buttonItemLog.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemLogX,
            this.buttonItemLogY,
            this.buttonItemLogZ});
            resources.ApplyResources(this.buttonItemLog, "buttonItemLog");
            this.buttonItemLog.PopupOpen += new DevComponents.DotNetBar.DotNetBarManager.PopupOpenEventHandler(this.buttonItemLog_PopupOpen);
            // buttonItemLogX
            this.buttonItemLogX.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemLogX.Image = Resources.X;
            this.buttonItemLogX.Name = "buttonItemLogX";
            resources.ApplyResources(this.buttonItemLogX, "buttonItemLogX");
            this.buttonItemLogX.Click += new System.EventHandler(this.buttonItemLogX_Click);
            // buttonItemLogY
            this.buttonItemLogY.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemLogY.Image = Resources.Y;
            this.buttonItemLogY.Name = "buttonItemLogY";
            resources.ApplyResources(this.buttonItemLogY, "buttonItemLogY");
            this.buttonItemLogY.Click += new System.EventHandler(this.buttonItemLogY_Click);
            // buttonItemLogZ
            this.buttonItemLogZ.Image = Resources.Z;
            this.buttonItemLogZ.Name = "buttonItemLogZ";
            resources.ApplyResources(this.buttonItemLogZ, "buttonItemLogZ");
            this.buttonItemLogZ.Click += new System.EventHandler(this.buttonItemLogZ_Click);
            // buttonItemTitle
            this.buttonItemTitle.AutoExpandOnClick = true;
            this.buttonItemTitle.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemTitle.Image = Resources.table_small;
            this.buttonItemTitle.ImagePaddingVertical = 3;
            this.buttonItemTitle.Name = "buttonItemTitle";
            this.buttonItemTitle.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemTitleX,
            this.buttonItemTitleY,
            this.buttonItemTitleZ});
            resources.ApplyResources(this.buttonItemTitle, "buttonItemTitle");
            this.buttonItemTitle.PopupOpen += new DevComponents.DotNetBar.DotNetBarManager.PopupOpenEventHandler(this.buttonItemTitle_PopupOpen);
            // buttonItemTitleX
            this.buttonItemTitleX.Image = Resources.X;
            this.buttonItemTitleX.Name = "buttonItemTitleX";
            resources.ApplyResources(this.buttonItemTitleX, "buttonItemTitleX");
            this.buttonItemTitleX.Click += new System.EventHandler(this.buttonItemTitleX_Click);
            // buttonItemTitleY
            this.buttonItemTitleY.Image = Resources.Y;
            this.buttonItemTitleY.Name = "buttonItemTitleY";
            resources.ApplyResources(this.buttonItemTitleY, "buttonItemTitleY");
            this.buttonItemTitleY.Click += new System.EventHandler(this.buttonItemTitleY_Click);
            // buttonItemTitleZ
            this.buttonItemTitleZ.Image = Resources.Z;
            this.buttonItemTitleZ.Name = "buttonItemTitleZ";
            resources.ApplyResources(this.buttonItemTitleZ, "buttonItemTitleZ");
            this.buttonItemTitleZ.Click += new System.EventHandler(this.buttonItemTitleZ_Click);
            // labelItem7
            this.labelItem7.BeginGroup = true;
            this.labelItem7.CanCustomize = false;
            this.labelItem7.Name = "labelItem7";
            // itemContainer11
            this.itemContainer11.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer11.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer11.Name = "itemContainer11";
            this.itemContainer11.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.checkBoxItemToolTips,
            this.checkBoxItemTitles,
            this.buttonItemWindowTabs});
            // checkBoxItemToolTips
            this.checkBoxItemToolTips.Name = "checkBoxItemToolTips";
            this.checkBoxItemToolTips.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlO);
            resources.ApplyResources(this.checkBoxItemToolTips, "checkBoxItemToolTips");
            this.checkBoxItemToolTips.Click += new System.EventHandler(this.buttonItemDisplayTooltips_Click);
            // checkBoxItemTitles
            this.checkBoxItemTitles.Name = "checkBoxItemTitles";
            resources.ApplyResources(this.checkBoxItemTitles, "checkBoxItemTitles");
            this.checkBoxItemTitles.Click += new System.EventHandler(this.buttonItemGraphTitles_Click);
            // buttonItemWindowTabs
            this.buttonItemWindowTabs.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemWindowTabs.Image = Resources.InsertTabControlHS;
            this.buttonItemWindowTabs.ImagePaddingVertical = 3;
            this.buttonItemWindowTabs.Name = "buttonItemWindowTabs";
            resources.ApplyResources(this.buttonItemWindowTabs, "buttonItemWindowTabs");
            this.buttonItemWindowTabs.Click += new System.EventHandler(this.buttonItemWindowTabs_Click);
            // ribbonBarGraphAdditions
            this.ribbonBarGraphAdditions.AutoOverflowEnabled = true;
            this.ribbonBarGraphAdditions.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarGraphAdditions.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGraphAdditions.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBarGraphAdditions.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGraphAdditions.ContainerControlProcessDialogKey = true;
            this.ribbonBarGraphAdditions.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer16});
            this.ribbonBarGraphAdditions.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarGraphAdditions, "ribbonBarGraphAdditions");
            this.ribbonBarGraphAdditions.Name = "ribbonBarGraphAdditions";
            this.ribbonBarGraphAdditions.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarGraphAdditions.TitleStyle.Class = Resources.Empty;
            this.ribbonBarGraphAdditions.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGraphAdditions.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBarGraphAdditions.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // itemContainer16
            this.itemContainer16.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer16.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer16.Name = "itemContainer16";
            this.itemContainer16.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemDisplaySetBackground,
            this.buttonItemDisplaySetSelection,
            this.buttonItemRegression});
            // buttonItemDisplaySetBackground
            this.buttonItemDisplaySetBackground.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemDisplaySetBackground.Image = Resources.mapInfo_small;
            this.buttonItemDisplaySetBackground.ImagePaddingVertical = 3;
            this.buttonItemDisplaySetBackground.Name = "buttonItemDisplaySetBackground";
            resources.ApplyResources(this.buttonItemDisplaySetBackground, "buttonItemDisplaySetBackground");
            this.buttonItemDisplaySetBackground.Click += new System.EventHandler(this.buttonItemDisplaySetBackground_Click);
            // buttonItemDisplaySetSelection
            this.buttonItemDisplaySetSelection.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemDisplaySetSelection.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDisplaySetSelection.Image")));
            this.buttonItemDisplaySetSelection.ImagePaddingVertical = 3;
            this.buttonItemDisplaySetSelection.Name = "buttonItemDisplaySetSelection";
            resources.ApplyResources(this.buttonItemDisplaySetSelection, "buttonItemDisplaySetSelection");
            this.buttonItemDisplaySetSelection.Click += new System.EventHandler(this.buttonItemDisplaySetSelection_Click);
            // buttonItemRegression
            this.buttonItemRegression.AutoExpandOnClick = true;
            this.buttonItemRegression.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemRegression.Image = Resources.Regression;
            this.buttonItemRegression.ImagePaddingVertical = 3;
            this.buttonItemRegression.Name = "buttonItemRegression";
            this.buttonItemRegression.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemAddRegression,
            this.buttonItemCreateResidules});
            resources.ApplyResources(this.buttonItemRegression, "buttonItemRegression");
            // buttonItemAddRegression
            this.buttonItemAddRegression.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemAddRegression.Image = Resources.Regression;
            this.buttonItemAddRegression.Name = "buttonItemAddRegression";
            resources.ApplyResources(this.buttonItemAddRegression, "buttonItemAddRegression");
            this.buttonItemAddRegression.Click += new System.EventHandler(this.buttonItemAddRegression_Click);
            // buttonItemCreateResidules
            this.buttonItemCreateResidules.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemCreateResidules.Image = Resources.Residual;
            this.buttonItemCreateResidules.Name = "buttonItemCreateResidules";
            resources.ApplyResources(this.buttonItemCreateResidules, "buttonItemCreateResidules");
            this.buttonItemCreateResidules.Click += new System.EventHandler(this.buttonItemCreateResidules_Click);
            // ribbonBarGeneralDisplay
            this.ribbonBarGeneralDisplay.AutoOverflowEnabled = true;
            this.ribbonBarGeneralDisplay.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarGeneralDisplay.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGeneralDisplay.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBarGeneralDisplay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGeneralDisplay.ContainerControlProcessDialogKey = true;
            this.ribbonBarGeneralDisplay.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer15});
            this.ribbonBarGeneralDisplay.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarGeneralDisplay, "ribbonBarGeneralDisplay");
            this.ribbonBarGeneralDisplay.Name = "ribbonBarGeneralDisplay";
            this.ribbonBarGeneralDisplay.OverflowButtonImage = Resources.GraphBuilder;
            this.ribbonBarGeneralDisplay.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarGeneralDisplay.TitleStyle.Class = Resources.Empty;
            this.ribbonBarGeneralDisplay.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGeneralDisplay.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBarGeneralDisplay.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // itemContainer15
            this.itemContainer15.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer15.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer15.Name = "itemContainer15";
            this.itemContainer15.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemResetExtents,
            this.buttonItemDisplayCopy,
            this.buttonItemGraphProperties});
            // buttonItemResetExtents
            this.buttonItemResetExtents.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemResetExtents.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemResetExtents.Image")));
            this.buttonItemResetExtents.ImagePaddingVertical = 3;
            this.buttonItemResetExtents.Name = "buttonItemResetExtents";
            this.buttonItemResetExtents.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlT);
            resources.ApplyResources(this.buttonItemResetExtents, "buttonItemResetExtents");
            this.buttonItemResetExtents.Click += new System.EventHandler(this.buttonItemResetExtents_Click);
            // buttonItemDisplayCopy
            this.buttonItemDisplayCopy.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemDisplayCopy.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemDisplayCopy.Image")));
            this.buttonItemDisplayCopy.ImagePaddingVertical = 3;
            this.buttonItemDisplayCopy.Name = "buttonItemDisplayCopy";
            this.buttonItemDisplayCopy.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlC);
            resources.ApplyResources(this.buttonItemDisplayCopy, "buttonItemDisplayCopy");
            this.buttonItemDisplayCopy.Click += new System.EventHandler(this.buttonItemDisplayCopy_Click);
            // buttonItemGraphProperties
            this.buttonItemGraphProperties.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemGraphProperties.Image = Resources.PropertiesHS;
            this.buttonItemGraphProperties.ImagePaddingVertical = 3;
            this.buttonItemGraphProperties.Name = "buttonItemGraphProperties";
            resources.ApplyResources(this.buttonItemGraphProperties, "buttonItemGraphProperties");
            this.buttonItemGraphProperties.Click += new System.EventHandler(this.buttonItemDisplayProperties_Click);
            // ribbonBar3DNav
            this.ribbonBar3DNav.AutoOverflowEnabled = true;
            this.ribbonBar3DNav.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBar3DNav.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3DNav.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBar3DNav.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3DNav.ContainerControlProcessDialogKey = true;
            this.ribbonBar3DNav.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer3,
            this.itemContainer5,
            this.itemContainer7});
            this.ribbonBar3DNav.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBar3DNav, "ribbonBar3DNav");
            this.ribbonBar3DNav.Name = "ribbonBar3DNav";
            this.ribbonBar3DNav.OverflowButtonImage = Resources.Target;
            this.ribbonBar3DNav.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBar3DNav.TitleStyle.Class = Resources.Empty;
            this.ribbonBar3DNav.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3DNav.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBar3DNav.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // itemContainer3
            this.itemContainer3.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer3.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer3.Name = "itemContainer3";
            this.itemContainer3.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem3,
            this.buttonItemSpinLeft,
            this.buttonItemScale3D});
            // labelItem3
            this.labelItem3.CanCustomize = false;
            this.labelItem3.Name = "labelItem3";
            this.labelItem3.PaddingBottom = 8;
            // buttonItemSpinLeft
            this.buttonItemSpinLeft.Image = Resources.NavBack;
            this.buttonItemSpinLeft.ImagePaddingHorizontal = 5;
            this.buttonItemSpinLeft.ImagePaddingVertical = 2;
            this.buttonItemSpinLeft.Name = "buttonItemSpinLeft";
            resources.ApplyResources(this.buttonItemSpinLeft, "buttonItemSpinLeft");
            this.buttonItemSpinLeft.Click += new System.EventHandler(this.buttonItemSpinLeft_Click);
            // buttonItemScale3D
            this.buttonItemScale3D.Image = Resources.ResetGraph;
            this.buttonItemScale3D.ImagePaddingVertical = 3;
            this.buttonItemScale3D.Name = "buttonItemScale3D";
            resources.ApplyResources(this.buttonItemScale3D, "buttonItemScale3D");
            this.buttonItemScale3D.Click += new System.EventHandler(this.buttonItemScale3D_Click);
            // itemContainer5
            this.itemContainer5.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer5.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer5.Name = "itemContainer5";
            this.itemContainer5.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSpinUp,
            this.buttonItemSpinStop,
            this.buttonItemSpinDown});
            // buttonItemSpinUp
            this.buttonItemSpinUp.Image = Resources.previous;
            this.buttonItemSpinUp.ImagePaddingHorizontal = 5;
            this.buttonItemSpinUp.ImagePaddingVertical = 3;
            this.buttonItemSpinUp.Name = "buttonItemSpinUp";
            resources.ApplyResources(this.buttonItemSpinUp, "buttonItemSpinUp");
            this.buttonItemSpinUp.Click += new System.EventHandler(this.buttonItemSpinUp_Click);
            // buttonItemSpinStop
            this.buttonItemSpinStop.ImagePaddingVertical = 5;
            this.buttonItemSpinStop.Name = "buttonItemSpinStop";
            resources.ApplyResources(this.buttonItemSpinStop, "buttonItemSpinStop");
            this.buttonItemSpinStop.Click += new System.EventHandler(this.buttonItemSpinStop_Click);
            // buttonItemSpinDown
            this.buttonItemSpinDown.Image = Resources.Next;
            this.buttonItemSpinDown.ImagePaddingHorizontal = 5;
            this.buttonItemSpinDown.ImagePaddingVertical = 3;
            this.buttonItemSpinDown.Name = "buttonItemSpinDown";
            resources.ApplyResources(this.buttonItemSpinDown, "buttonItemSpinDown");
            this.buttonItemSpinDown.Click += new System.EventHandler(this.buttonItemSpinDown_Click);
            // itemContainer7
            this.itemContainer7.BackgroundStyle.Class = Resources.Empty;
            this.itemContainer7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer7.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer7.Name = "itemContainer7";
            this.itemContainer7.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem4,
            this.buttonItemSpinRight,
            this.buttonItem3DTarget});
            // labelItem4
            this.labelItem4.CanCustomize = false;
            this.labelItem4.Name = "labelItem4";
            this.labelItem4.PaddingBottom = 8;
            // buttonItemSpinRight
            this.buttonItemSpinRight.Image = Resources.NavForward;
            this.buttonItemSpinRight.ImagePaddingHorizontal = 5;
            this.buttonItemSpinRight.ImagePaddingVertical = 2;
            this.buttonItemSpinRight.Name = "buttonItemSpinRight";
            resources.ApplyResources(this.buttonItemSpinRight, "buttonItemSpinRight");
            this.buttonItemSpinRight.Click += new System.EventHandler(this.buttonItemSpinRight_Click);
            // buttonItem3DTarget
            this.buttonItem3DTarget.Image = Resources.Target;
            this.buttonItem3DTarget.ImagePaddingHorizontal = 6;
            this.buttonItem3DTarget.ImagePaddingVertical = 3;
            this.buttonItem3DTarget.Name = "buttonItem3DTarget";
            resources.ApplyResources(this.buttonItem3DTarget, "buttonItem3DTarget");
            this.buttonItem3DTarget.Click += new System.EventHandler(this.buttonItem3DTarget_Click);
            // ribbonBarAxisFormat
            this.ribbonBarAxisFormat.AutoOverflowEnabled = true;
            this.ribbonBarAxisFormat.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarAxisFormat.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarAxisFormat.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBarAxisFormat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarAxisFormat.ContainerControlProcessDialogKey = true;
            this.ribbonBarAxisFormat.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemAxisColour});
            this.ribbonBarAxisFormat.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarAxisFormat, "ribbonBarAxisFormat");
            this.ribbonBarAxisFormat.Name = "ribbonBarAxisFormat";
            this.ribbonBarAxisFormat.OverflowButtonImage = Resources.xGraph;
            this.ribbonBarAxisFormat.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarAxisFormat.TitleStyle.Class = Resources.Empty;
            this.ribbonBarAxisFormat.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarAxisFormat.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBarAxisFormat.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // buttonItemAxisColour
            this.buttonItemAxisColour.AutoExpandOnClick = true;
            this.buttonItemAxisColour.Image = Resources.AxisColour;
            this.buttonItemAxisColour.ImagePaddingVertical = 3;
            this.buttonItemAxisColour.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemAxisColour.Name = "buttonItemAxisColour";
            this.buttonItemAxisColour.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem5,
            this.colorPickerDropDownGraphBG,
            this.colorPickerDropDownGridColor,
            this.labelItem6,
            this.colorPickerDropDownAxisFG,
            this.colorPickerDropDownTitleTextColor,
            this.colorPickerDropDownScaleTextColor,
            this.colorPickerDropDownAxisBG});
            resources.ApplyResources(this.buttonItemAxisColour, "buttonItemAxisColour");
            // labelItem5
            this.labelItem5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.labelItem5.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItem5.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.labelItem5.CanCustomize = false;
            this.labelItem5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.labelItem5.Name = "labelItem5";
            this.labelItem5.PaddingBottom = 1;
            this.labelItem5.PaddingLeft = 10;
            this.labelItem5.PaddingTop = 1;
            this.labelItem5.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            resources.ApplyResources(this.labelItem5, "labelItem5");
            // colorPickerDropDownGraphBG
            this.colorPickerDropDownGraphBG.ImagePaddingVertical = 3;
            this.colorPickerDropDownGraphBG.Name = "colorPickerDropDownGraphBG";
            resources.ApplyResources(this.colorPickerDropDownGraphBG, "colorPickerDropDownGraphBG");
            this.colorPickerDropDownGraphBG.SelectedColorChanged += new System.EventHandler(this.colorPickerDropDownGraphBG_SelectedColorChanged);
            // colorPickerDropDownGridColor
            this.colorPickerDropDownGridColor.Name = "colorPickerDropDownGridColor";
            resources.ApplyResources(this.colorPickerDropDownGridColor, "colorPickerDropDownGridColor");
            this.colorPickerDropDownGridColor.SelectedColorChanged += new System.EventHandler(this.colorPickerDropDownGridColor_SelectedColorChanged);
            // labelItem6
            this.labelItem6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.labelItem6.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItem6.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.labelItem6.CanCustomize = false;
            this.labelItem6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(21)))), ((int)(((byte)(110)))));
            this.labelItem6.Name = "labelItem6";
            this.labelItem6.PaddingBottom = 1;
            this.labelItem6.PaddingLeft = 10;
            this.labelItem6.PaddingTop = 1;
            this.labelItem6.SingleLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            resources.ApplyResources(this.labelItem6, "labelItem6");
            // colorPickerDropDownAxisFG
            this.colorPickerDropDownAxisFG.Name = "colorPickerDropDownAxisFG";
            resources.ApplyResources(this.colorPickerDropDownAxisFG, "colorPickerDropDownAxisFG");
            this.colorPickerDropDownAxisFG.SelectedColorChanged += new System.EventHandler(this.colorPickerDropDownAxisFG_SelectedColorChanged);
            // colorPickerDropDownTitleTextColor
            this.colorPickerDropDownTitleTextColor.Name = "colorPickerDropDownTitleTextColor";
            resources.ApplyResources(this.colorPickerDropDownTitleTextColor, "colorPickerDropDownTitleTextColor");
            this.colorPickerDropDownTitleTextColor.SelectedColorChanged += new System.EventHandler(this.colorPickerDropDownTitleTextColor_SelectedColorChanged);
            // colorPickerDropDownScaleTextColor
            this.colorPickerDropDownScaleTextColor.Name = "colorPickerDropDownScaleTextColor";
            resources.ApplyResources(this.colorPickerDropDownScaleTextColor, "colorPickerDropDownScaleTextColor");
            this.colorPickerDropDownScaleTextColor.SelectedColorChanged += new System.EventHandler(this.colorPickerDropDownScaleTextColor_SelectedColorChanged);
            // colorPickerDropDownAxisBG
            this.colorPickerDropDownAxisBG.Name = "colorPickerDropDownAxisBG";
            resources.ApplyResources(this.colorPickerDropDownAxisBG, "colorPickerDropDownAxisBG");
            this.colorPickerDropDownAxisBG.SelectedColorChanged += new System.EventHandler(this.colorPickerDropDownAxisBG_SelectedColorChanged);
            // ribbonBarEditing
            this.ribbonBarEditing.AutoOverflowEnabled = true;
            this.ribbonBarEditing.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarEditing.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarEditing.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBarEditing.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarEditing.ContainerControlProcessDialogKey = true;
            this.ribbonBarEditing.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemDeleteSelection,
            this.buttonItemPointTable});
            this.ribbonBarEditing.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.ribbonBarEditing.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarEditing, "ribbonBarEditing");
            this.ribbonBarEditing.Name = "ribbonBarEditing";
            this.ribbonBarEditing.OverflowButtonImage = Resources.deleteLarge;
            this.ribbonBarEditing.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarEditing.TitleStyle.Class = Resources.Empty;
            this.ribbonBarEditing.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarEditing.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBarEditing.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // buttonItemDeleteSelection
            this.buttonItemDeleteSelection.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemDeleteSelection.Image = Resources.delete;
            this.buttonItemDeleteSelection.ImagePaddingVertical = 3;
            this.buttonItemDeleteSelection.Name = "buttonItemDeleteSelection";
            resources.ApplyResources(this.buttonItemDeleteSelection, "buttonItemDeleteSelection");
            this.buttonItemDeleteSelection.Click += new System.EventHandler(this.deleteSelectionBtn_Click);
            // buttonItemPointTable
            this.buttonItemPointTable.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemPointTable.Image = Resources.table_small;
            this.buttonItemPointTable.ImagePaddingVertical = 3;
            this.buttonItemPointTable.Name = "buttonItemPointTable";
            resources.ApplyResources(this.buttonItemPointTable, "buttonItemPointTable");
            this.buttonItemPointTable.Click += new System.EventHandler(this.buttonItemPointTable_Click);
            // ribbonBarGraphPanels
            this.ribbonBarGraphPanels.AutoOverflowEnabled = true;
            this.ribbonBarGraphPanels.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarGraphPanels.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGraphPanels.BackgroundStyle.Class = Resources.Empty;
            this.ribbonBarGraphPanels.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGraphPanels.ContainerControlProcessDialogKey = true;
            this.ribbonBarGraphPanels.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemLeftPanel,
            this.buttonItemRightPanel,
            this.buttonItemBottomPanel});
            this.ribbonBarGraphPanels.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            resources.ApplyResources(this.ribbonBarGraphPanels, "ribbonBarGraphPanels");
            this.ribbonBarGraphPanels.Name = "ribbonBarGraphPanels";
            this.ribbonBarGraphPanels.OverflowButtonImage = Resources.PanelLeft;
            this.ribbonBarGraphPanels.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBarGraphPanels.TitleStyle.Class = Resources.Empty;
            this.ribbonBarGraphPanels.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBarGraphPanels.TitleStyleMouseOver.Class = Resources.Empty;
            this.ribbonBarGraphPanels.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // buttonItemLeftPanel
            this.buttonItemLeftPanel.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemLeftPanel.Image = Resources.PanelLeft;
            this.buttonItemLeftPanel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemLeftPanel.Name = "buttonItemLeftPanel";
            resources.ApplyResources(this.buttonItemLeftPanel, "buttonItemLeftPanel");
            this.buttonItemLeftPanel.Click += new System.EventHandler(this.buttonItemLeftPanel_Click);
            // buttonItemRightPanel
            this.buttonItemRightPanel.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemRightPanel.Image = Resources.PanelRight;
            this.buttonItemRightPanel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemRightPanel.Name = "buttonItemRightPanel";
            resources.ApplyResources(this.buttonItemRightPanel, "buttonItemRightPanel");
            this.buttonItemRightPanel.Click += new System.EventHandler(this.buttonItemRightPanel_Click);
            // buttonItemBottomPanel
            this.buttonItemBottomPanel.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemBottomPanel.Image = Resources.PanelBottom;
            this.buttonItemBottomPanel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemBottomPanel.Name = "buttonItemBottomPanel";
            resources.ApplyResources(this.buttonItemBottomPanel, "buttonItemBottomPanel");
            this.buttonItemBottomPanel.Click += new System.EventHandler(this.buttonItemBottomPanel_Click);
            // ribbonPanelWindows
            this.ribbonPanelWindows.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonPanelWindows.Controls.Add(this.ribbonBarWindows);
            this.ribbonPanelWindows.Controls.Add(this.ribbonBarSideBars);
            this.ribbonPanelWindows.Controls.Add(this.ribbonBarLayout);
            resources.ApplyResources(this.ribbonPanelWindows, "ribbonPanelWindows");
            this.ribbonPanelWindows.Name = "ribbonPanelWindows";
            this.ribbonPanelWindows.Style.Class = Resources.Empty;
            this.ribbonPanelWindows.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanelWindows.StyleMouseDown.Class = Resources.Empty;
            this.ribbonPanelWindows.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanelWindows.StyleMouseOver.Class = Resources.Empty;
            this.ribbonPanelWindows.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // ribbonBarWindows
            this.ribbonBarWindows.AutoOverflowEnabled = true;
            this.ribbonBarWindows.BackgroundMouseOverStyle.Class = Resources.Empty;
            this.ribbonBarWindows.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        }
    }
}
