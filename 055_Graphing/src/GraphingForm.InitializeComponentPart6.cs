/*
 * Sets up the form's ribbon tabs, dock panels, context menus, status bar and event handlers, then
 * resumes layout and ends initialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using Galrono.Graph;
using Galrono.IO;

namespace Graphing
{
	public partial class GraphingForm : DevComponents.DotNetBar.Office2007RibbonForm, Galrono.IProgressCallback
	{
		private void InitializeComponentPart6()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphingForm));
			// 
			// itemContainer29
			// 
			this.itemContainer29.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.labelItem15});
			// 
			// labelItem15
			// 
			this.labelItem15.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
			this.labelItem15.BorderType = DevComponents.DotNetBar.eBorderType.Etched;
			this.labelItem15.CanCustomize = false;
			this.labelItem15.Name = "labelItem15";
			this.labelItem15.PaddingBottom = 2;
			this.labelItem15.PaddingTop = 2;
			this.labelItem15.Stretch = true;
			resources.ApplyResources(this.labelItem15, "labelItem15");
			// 
			// itemContainer30
			// 
			this.itemContainer30.BackgroundStyle.Class = "RibbonFileMenuBottomContainer";
			this.itemContainer30.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainer30.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Right;
			this.itemContainer30.Name = "itemContainer30";
			this.itemContainer30.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.buttonItem18,
				this.buttonItem19});
			// 
			// buttonItem18
			// 
			this.buttonItem18.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItem18.Image = global::Graphing.Properties.Resources.cog;
			this.buttonItem18.Name = "buttonItem18";
			this.buttonItem18.SubItemsExpandWidth = 24;
			resources.ApplyResources(this.buttonItem18, "buttonItem18");
			// 
			// buttonItem19
			// 
			this.buttonItem19.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItem19.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem19.Image")));
			this.buttonItem19.Name = "buttonItem19";
			this.buttonItem19.SubItemsExpandWidth = 24;
			resources.ApplyResources(this.buttonItem19, "buttonItem19");
			// 
			// ribbonTabGraphs
			// 
			this.ribbonTabGraphs.Checked = true;
			this.ribbonTabGraphs.Name = "ribbonTabGraphs";
			this.ribbonTabGraphs.Panel = this.ribbonPanelGraphs;
			resources.ApplyResources(this.ribbonTabGraphs, "ribbonTabGraphs");
			// 
			// ribbonTabDisplay
			// 
			this.ribbonTabDisplay.Name = "ribbonTabDisplay";
			this.ribbonTabDisplay.Panel = this.ribbonPanelDisplay;
			resources.ApplyResources(this.ribbonTabDisplay, "ribbonTabDisplay");
			// 
			// ribbonTabData
			// 
			this.ribbonTabData.Name = "ribbonTabData";
			this.ribbonTabData.Panel = this.ribbonPanelView;
			resources.ApplyResources(this.ribbonTabData, "ribbonTabData");
			// 
			// ribbonTabSettings
			// 
			this.ribbonTabSettings.Name = "ribbonTabSettings";
			this.ribbonTabSettings.Panel = this.ribbonPanelSettings;
			resources.ApplyResources(this.ribbonTabSettings, "ribbonTabSettings");
			// 
			// ribbonTabWindows
			// 
			this.ribbonTabWindows.Name = "ribbonTabWindows";
			this.ribbonTabWindows.Panel = this.ribbonPanelWindows;
			resources.ApplyResources(this.ribbonTabWindows, "ribbonTabWindows");
			// 
			// ribbonTabItemGraphContext
			// 
			this.ribbonTabItemGraphContext.Group = this.ribbonTabItemGroupGraph;
			this.ribbonTabItemGraphContext.Name = "ribbonTabItemGraphContext";
			this.ribbonTabItemGraphContext.Panel = this.ribbonPanelGraph;
			resources.ApplyResources(this.ribbonTabItemGraphContext, "ribbonTabItemGraphContext");
			this.ribbonTabItemGraphContext.Visible = false;
			// 
			// ribbonTabItemGroupGraph
			// 
			this.ribbonTabItemGroupGraph.Color = DevComponents.DotNetBar.eRibbonTabGroupColor.Green;
			resources.ApplyResources(this.ribbonTabItemGroupGraph, "ribbonTabItemGroupGraph");
			this.ribbonTabItemGroupGraph.Name = "ribbonTabItemGroupGraph";
			this.ribbonTabItemGroupGraph.Style.BackColor = System.Drawing.Color.FromArgb(174, 109, 148);
			this.ribbonTabItemGroupGraph.Style.BackColor2 = System.Drawing.Color.FromArgb(144, 72, 123);
			this.ribbonTabItemGroupGraph.Style.BackColorGradientAngle = 90;
			this.ribbonTabItemGroupGraph.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ribbonTabItemGroupGraph.Style.BorderBottomWidth = 1;
			this.ribbonTabItemGroupGraph.Style.BorderColor = System.Drawing.Color.FromArgb(154, 58, 59);
			this.ribbonTabItemGroupGraph.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ribbonTabItemGroupGraph.Style.BorderLeftWidth = 1;
			this.ribbonTabItemGroupGraph.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ribbonTabItemGroupGraph.Style.BorderRightWidth = 1;
			this.ribbonTabItemGroupGraph.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ribbonTabItemGroupGraph.Style.BorderTopWidth = 1;
			this.ribbonTabItemGroupGraph.Style.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonTabItemGroupGraph.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonTabItemGroupGraph.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.ribbonTabItemGroupGraph.Style.TextColor = System.Drawing.Color.White;
			this.ribbonTabItemGroupGraph.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.ribbonTabItemGroupGraph.Style.TextShadowColor = System.Drawing.Color.Black;
			this.ribbonTabItemGroupGraph.Style.TextShadowOffset = new System.Drawing.Point(1, 1);
			// 
			// buttonItemHelp
			// 
			this.buttonItemHelp.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemHelp.Image = global::Graphing.Properties.Resources.Help;
			this.buttonItemHelp.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
			this.buttonItemHelp.Name = "buttonItemHelp";
			resources.ApplyResources(this.buttonItemHelp, "buttonItemHelp");
			this.buttonItemHelp.Click += new System.EventHandler(this.buttonItemHelpGraph_Click);
			// 
			// qatCustomizeItem1
			// 
			this.qatCustomizeItem1.Name = "qatCustomizeItem1";
			// 
			// ribbonTabItemGroupTable
			// 
			resources.ApplyResources(this.ribbonTabItemGroupTable, "ribbonTabItemGroupTable");
			this.ribbonTabItemGroupTable.Name = "ribbonTabItemGroupTable";
			this.ribbonTabItemGroupTable.Style.BackColor = System.Drawing.Color.FromArgb(174, 109, 148);
			this.ribbonTabItemGroupTable.Style.BackColor2 = System.Drawing.Color.FromArgb(144, 72, 123);
			this.ribbonTabItemGroupTable.Style.BackColorGradientAngle = 90;
			this.ribbonTabItemGroupTable.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ribbonTabItemGroupTable.Style.BorderBottomWidth = 1;
			this.ribbonTabItemGroupTable.Style.BorderColor = System.Drawing.Color.FromArgb(154, 58, 59);
			this.ribbonTabItemGroupTable.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ribbonTabItemGroupTable.Style.BorderLeftWidth = 1;
			this.ribbonTabItemGroupTable.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ribbonTabItemGroupTable.Style.BorderRightWidth = 1;
			this.ribbonTabItemGroupTable.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.ribbonTabItemGroupTable.Style.BorderTopWidth = 1;
			this.ribbonTabItemGroupTable.Style.Class = global::Graphing.Properties.Resources.Empty;
			this.ribbonTabItemGroupTable.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ribbonTabItemGroupTable.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.ribbonTabItemGroupTable.Style.TextColor = System.Drawing.Color.White;
			this.ribbonTabItemGroupTable.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			this.ribbonTabItemGroupTable.Style.TextShadowColor = System.Drawing.Color.Black;
			this.ribbonTabItemGroupTable.Style.TextShadowOffset = new System.Drawing.Point(1, 1);
			// 
			// clearMenuStrip
			// 
			this.clearMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.clearColourToolStripMenuItem,
				this.clearSymbolToolStripMenuItem,
				this.clearSizeToolStripMenuItem,
				this.toolStripSeparator6,
				this.clearAllToolStripMenuItem});
			this.clearMenuStrip.Name = "clearMenuStrip";
			resources.ApplyResources(this.clearMenuStrip, "clearMenuStrip");
			// 
			// clearColourToolStripMenuItem
			// 
			this.clearColourToolStripMenuItem.Name = "clearColourToolStripMenuItem";
			resources.ApplyResources(this.clearColourToolStripMenuItem, "clearColourToolStripMenuItem");
			this.clearColourToolStripMenuItem.Click += new System.EventHandler(this.clearColourToolStripMenuItem_Click);
			// 
			// clearSymbolToolStripMenuItem
			// 
			this.clearSymbolToolStripMenuItem.Name = "clearSymbolToolStripMenuItem";
			resources.ApplyResources(this.clearSymbolToolStripMenuItem, "clearSymbolToolStripMenuItem");
			this.clearSymbolToolStripMenuItem.Click += new System.EventHandler(this.clearSymbolToolStripMenuItem_Click);
			// 
			// clearSizeToolStripMenuItem
			// 
			this.clearSizeToolStripMenuItem.Name = "clearSizeToolStripMenuItem";
			resources.ApplyResources(this.clearSizeToolStripMenuItem, "clearSizeToolStripMenuItem");
			this.clearSizeToolStripMenuItem.Click += new System.EventHandler(this.clearSizeToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			// 
			// clearAllToolStripMenuItem
			// 
			this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
			resources.ApplyResources(this.clearAllToolStripMenuItem, "clearAllToolStripMenuItem");
			this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
			// 
			// comboItem1
			// 
			resources.ApplyResources(this.comboItem1, "comboItem1");
			// 
			// comboItem2
			// 
			resources.ApplyResources(this.comboItem2, "comboItem2");
			// 
			// comboItem3
			// 
			resources.ApplyResources(this.comboItem3, "comboItem3");
			// 
			// comboItem4
			// 
			resources.ApplyResources(this.comboItem4, "comboItem4");
			// 
			// comboItem5
			// 
			resources.ApplyResources(this.comboItem5, "comboItem5");
			// 
			// comboItem6
			// 
			resources.ApplyResources(this.comboItem6, "comboItem6");
			// 
			// comboItem7
			// 
			resources.ApplyResources(this.comboItem7, "comboItem7");
			// 
			// comboItem8
			// 
			resources.ApplyResources(this.comboItem8, "comboItem8");
			// 
			// comboItem9
			// 
			resources.ApplyResources(this.comboItem9, "comboItem9");
			// 
			// openLUTFileDialog
			// 
			resources.ApplyResources(this.openLUTFileDialog, "openLUTFileDialog");
			// 
			// colorMenuStrip
			// 
			this.colorMenuStrip.Name = "colorMenuStrip";
			resources.ApplyResources(this.colorMenuStrip, "colorMenuStrip");
			// 
			// dotNetBarManager
			// 
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.F1);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlC);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlA);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlV);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlX);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlZ);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlY);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Del);
			this.dotNetBarManager.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Ins);
			this.dotNetBarManager.BottomDockSite = this.barBottomDockSite;
			this.dotNetBarManager.LeftDockSite = this.barLeftDockSite;
			this.dotNetBarManager.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			this.dotNetBarManager.ParentForm = this;
			this.dotNetBarManager.RightDockSite = this.barRightDockSite;
			this.dotNetBarManager.ShowResetButton = true;
			this.dotNetBarManager.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.dotNetBarManager.ToolbarBottomDockSite = this.dockSite4;
			this.dotNetBarManager.ToolbarLeftDockSite = this.dockSite1;
			this.dotNetBarManager.ToolbarRightDockSite = this.dockSite2;
			this.dotNetBarManager.ToolbarTopDockSite = this.dockSite3;
			this.dotNetBarManager.TopDockSite = this.barTopDockSite;
			this.dotNetBarManager.UseGlobalColorScheme = true;
			this.dotNetBarManager.BarClosing += new DevComponents.DotNetBar.DotNetBarManager.BarClosingEventHandler(this.dotNetBarManager_BarClosing);
			// 
			// barBottomDockSite
			// 
			this.barBottomDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barBottomDockSite.BackColor2 = System.Drawing.Color.White;
			this.barBottomDockSite.Controls.Add(this.selectionStatsDock);
			resources.ApplyResources(this.barBottomDockSite, "barBottomDockSite");
			this.barBottomDockSite.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer(new DevComponents.DotNetBar.DocumentBaseContainer[] {
				new DevComponents.DotNetBar.DocumentBarContainer(this.selectionStatsDock, 1177, 64)}, DevComponents.DotNetBar.eOrientation.Vertical);
			this.barBottomDockSite.Name = "barBottomDockSite";
			this.barBottomDockSite.TabStop = false;
			// 
			// selectionStatsDock
			// 
			resources.ApplyResources(this.selectionStatsDock, "selectionStatsDock");
			this.selectionStatsDock.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.selectionStatsDock.AutoSyncBarCaption = true;
			this.selectionStatsDock.CanHide = true;
			this.selectionStatsDock.Controls.Add(this.panelDockContainer3);
			this.selectionStatsDock.DockOffset = 228;
			this.selectionStatsDock.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
			this.selectionStatsDock.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.SelectionStatsDockContainer});
			this.selectionStatsDock.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
			this.selectionStatsDock.Name = "selectionStatsDock";
			this.selectionStatsDock.Stretch = true;
			this.selectionStatsDock.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.selectionStatsDock.TabStop = false;
			// 
			// panelDockContainer3
			// 
			this.panelDockContainer3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.panelDockContainer3.Controls.Add(this.selectionStatPanel);
			resources.ApplyResources(this.panelDockContainer3, "panelDockContainer3");
			this.panelDockContainer3.Name = "panelDockContainer3";
			this.panelDockContainer3.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelDockContainer3.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.panelDockContainer3.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.panelDockContainer3.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.panelDockContainer3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.panelDockContainer3.Style.GradientAngle = 90;
			// 
			// selectionStatPanel
			// 
			resources.ApplyResources(this.selectionStatPanel, "selectionStatPanel");
			this.selectionStatPanel.Name = "selectionStatPanel";
			// 
			// SelectionStatsDockContainer
			// 
			this.SelectionStatsDockContainer.Control = this.panelDockContainer3;
			this.SelectionStatsDockContainer.GlobalName = "SelectionStatsDockContainer";
			this.SelectionStatsDockContainer.Name = "SelectionStatsDockContainer";
			resources.ApplyResources(this.SelectionStatsDockContainer, "SelectionStatsDockContainer");
			// 
			// barLeftDockSite
			// 
			this.barLeftDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barLeftDockSite.BackColor2 = System.Drawing.Color.White;
			this.barLeftDockSite.Controls.Add(this.dataDock);
			this.barLeftDockSite.Controls.Add(this.legendDock);
			this.barLeftDockSite.Controls.Add(this.tableRelationsDock);
			resources.ApplyResources(this.barLeftDockSite, "barLeftDockSite");
			this.barLeftDockSite.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer(new DevComponents.DotNetBar.DocumentBaseContainer[] {
				new DevComponents.DotNetBar.DocumentBarContainer(this.dataDock, 229, 123),
				new DevComponents.DotNetBar.DocumentBarContainer(this.legendDock, 229, 109),
				new DevComponents.DotNetBar.DocumentBarContainer(this.tableRelationsDock, 229, 142)}, DevComponents.DotNetBar.eOrientation.Vertical);
			this.barLeftDockSite.Name = "barLeftDockSite";
			this.barLeftDockSite.TabStop = false;
			// 
			// dataDock
			// 
			resources.ApplyResources(this.dataDock, "dataDock");
			this.dataDock.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.dataDock.AutoSyncBarCaption = true;
			this.dataDock.CanHide = true;
			this.dataDock.Controls.Add(this.panelDockContainer1);
			this.dataDock.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
			this.dataDock.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.FileDockContainer});
			this.dataDock.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
			this.dataDock.Name = "dataDock";
			this.dataDock.Stretch = true;
			this.dataDock.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.dataDock.TabStop = false;
			// 
			// panelDockContainer1
			// 
			this.panelDockContainer1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.panelDockContainer1.Controls.Add(this.tablePanel);
			resources.ApplyResources(this.panelDockContainer1, "panelDockContainer1");
			this.panelDockContainer1.Name = "panelDockContainer1";
			this.panelDockContainer1.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelDockContainer1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.panelDockContainer1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.panelDockContainer1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.panelDockContainer1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.panelDockContainer1.Style.GradientAngle = 90;
			// 
			// tablePanel
			// 
			resources.ApplyResources(this.tablePanel, "tablePanel");
			this.tablePanel.Name = "tablePanel";
			this.tablePanel.View = System.Windows.Forms.View.SmallIcon;
			// 
			// FileDockContainer
			// 
			this.FileDockContainer.Control = this.panelDockContainer1;
			this.FileDockContainer.GlobalName = "FileDockContainer";
			this.FileDockContainer.Name = "FileDockContainer";
			resources.ApplyResources(this.FileDockContainer, "FileDockContainer");
			// 
			// legendDock
			// 
			resources.ApplyResources(this.legendDock, "legendDock");
			this.legendDock.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.legendDock.AutoSyncBarCaption = true;
			this.legendDock.CanHide = true;
			this.legendDock.Controls.Add(this.panelDockContainer4);
			this.legendDock.DockOffset = 342;
			this.legendDock.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
			this.legendDock.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.ColourDockContainer});
			this.legendDock.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
			this.legendDock.Name = "legendDock";
			this.legendDock.Stretch = true;
			this.legendDock.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.legendDock.TabStop = false;
			// 
			// panelDockContainer4
			// 
			this.panelDockContainer4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.panelDockContainer4.Controls.Add(this.colorPanel);
			resources.ApplyResources(this.panelDockContainer4, "panelDockContainer4");
			this.panelDockContainer4.Name = "panelDockContainer4";
			this.panelDockContainer4.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelDockContainer4.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.panelDockContainer4.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.panelDockContainer4.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.panelDockContainer4.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.panelDockContainer4.Style.GradientAngle = 90;
			// 
			// colorPanel
			// 
			this.colorPanel.ColorTable = null;
			this.colorPanel.ColorTableLoaded = false;
			this.colorPanel.ColorTableMaxSize = 32;
			resources.ApplyResources(this.colorPanel, "colorPanel");
			this.colorPanel.Name = "colorPanel";
			// 
			// ColourDockContainer
			// 
			this.ColourDockContainer.Control = this.panelDockContainer4;
			this.ColourDockContainer.GlobalName = "ColourDockContainer";
			this.ColourDockContainer.Name = "ColourDockContainer";
			resources.ApplyResources(this.ColourDockContainer, "ColourDockContainer");
			// 
			// tableRelationsDock
			// 
			resources.ApplyResources(this.tableRelationsDock, "tableRelationsDock");
			this.tableRelationsDock.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.tableRelationsDock.AutoSyncBarCaption = true;
			this.tableRelationsDock.CanHide = true;
			this.tableRelationsDock.Controls.Add(this.panelDockContainer2);
			this.tableRelationsDock.DockOffset = 114;
			this.tableRelationsDock.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
			this.tableRelationsDock.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.TableRelationsDockContainer});
			this.tableRelationsDock.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
			this.tableRelationsDock.Name = "tableRelationsDock";
			this.tableRelationsDock.Stretch = true;
			this.tableRelationsDock.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.tableRelationsDock.TabStop = false;
			// 
			// panelDockContainer2
			// 
			this.panelDockContainer2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.panelDockContainer2.Controls.Add(this.relationsPanel);
			resources.ApplyResources(this.panelDockContainer2, "panelDockContainer2");
			this.panelDockContainer2.Name = "panelDockContainer2";
			this.panelDockContainer2.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelDockContainer2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.panelDockContainer2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.panelDockContainer2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.panelDockContainer2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.panelDockContainer2.Style.GradientAngle = 90;
			// 
			// relationsPanel
			// 
			resources.ApplyResources(this.relationsPanel, "relationsPanel");
			this.relationsPanel.Name = "relationsPanel";
			// 
			// TableRelationsDockContainer
			// 
			this.TableRelationsDockContainer.Control = this.panelDockContainer2;
			this.TableRelationsDockContainer.GlobalName = "TableRelationsDockContainer";
			this.TableRelationsDockContainer.Name = "TableRelationsDockContainer";
			resources.ApplyResources(this.TableRelationsDockContainer, "TableRelationsDockContainer");
			// 
			// barRightDockSite
			// 
			this.barRightDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barRightDockSite.BackColor2 = System.Drawing.Color.White;
			this.barRightDockSite.Controls.Add(this.propertiesDock);
			resources.ApplyResources(this.barRightDockSite, "barRightDockSite");
			this.barRightDockSite.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer(new DevComponents.DotNetBar.DocumentBaseContainer[] {
				new DevComponents.DotNetBar.DocumentBarContainer(this.propertiesDock, 225, 380)}, DevComponents.DotNetBar.eOrientation.Horizontal);
			this.barRightDockSite.Name = "barRightDockSite";
			this.barRightDockSite.TabStop = false;
			// 
			// propertiesDock
			// 
			resources.ApplyResources(this.propertiesDock, "propertiesDock");
			this.propertiesDock.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.propertiesDock.AutoSyncBarCaption = true;
			this.propertiesDock.CanHide = true;
			this.propertiesDock.Controls.Add(this.panelDockContainer5);
			this.propertiesDock.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
			this.propertiesDock.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.PropertiesDockContainer});
			this.propertiesDock.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
			this.propertiesDock.Name = "propertiesDock";
			this.propertiesDock.Stretch = true;
			this.propertiesDock.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.propertiesDock.TabStop = false;
			// 
			// panelDockContainer5
			// 
			this.panelDockContainer5.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.panelDockContainer5.Controls.Add(this.propertiesPanel);
			resources.ApplyResources(this.panelDockContainer5, "panelDockContainer5");
			this.panelDockContainer5.Name = "panelDockContainer5";
			this.panelDockContainer5.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelDockContainer5.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.panelDockContainer5.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.panelDockContainer5.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.panelDockContainer5.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.panelDockContainer5.Style.GradientAngle = 90;
			// 
			// propertiesPanel
			// 
			resources.ApplyResources(this.propertiesPanel, "propertiesPanel");
			this.propertiesPanel.Name = "propertiesPanel";
			// 
			// PropertiesDockContainer
			// 
			this.PropertiesDockContainer.Control = this.panelDockContainer5;
			this.PropertiesDockContainer.Name = "PropertiesDockContainer";
			resources.ApplyResources(this.PropertiesDockContainer, "PropertiesDockContainer");
			// 
			// dockSite4
			// 
			this.dockSite4.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			resources.ApplyResources(this.dockSite4, "dockSite4");
			this.dockSite4.Name = "dockSite4";
			this.dockSite4.TabStop = false;
			// 
			// dockSite1
			// 
			this.dockSite1.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			resources.ApplyResources(this.dockSite1, "dockSite1");
			this.dockSite1.Name = "dockSite1";
			this.dockSite1.TabStop = false;
			// 
			// dockSite2
			// 
			this.dockSite2.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			resources.ApplyResources(this.dockSite2, "dockSite2");
			this.dockSite2.Name = "dockSite2";
			this.dockSite2.TabStop = false;
			// 
			// dockSite3
			// 
			this.dockSite3.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			resources.ApplyResources(this.dockSite3, "dockSite3");
			this.dockSite3.Name = "dockSite3";
			this.dockSite3.TabStop = false;
			// 
			// barTopDockSite
			// 
			this.barTopDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barTopDockSite.BackColor2 = System.Drawing.Color.White;
			resources.ApplyResources(this.barTopDockSite, "barTopDockSite");
			this.barTopDockSite.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
			this.barTopDockSite.Name = "barTopDockSite";
			this.barTopDockSite.TabStop = false;
			// 
			// labelItem10
			// 
			this.labelItem10.BackColor = System.Drawing.Color.FromArgb(221, 231, 238);
			this.labelItem10.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
			this.labelItem10.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.labelItem10.ForeColor = System.Drawing.Color.FromArgb(0, 21, 110);
			this.labelItem10.Name = "labelItem10";
			this.labelItem10.PaddingBottom = 1;
			this.labelItem10.PaddingLeft = 10;
			this.labelItem10.PaddingTop = 1;
			this.labelItem10.SingleLineColor = System.Drawing.Color.FromArgb(197, 197, 197);
			resources.ApplyResources(this.labelItem10, "labelItem10");
			// 
			// itemContainer8
			// 
			this.itemContainer8.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.itemContainer8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainer8.Name = "itemContainer8";
			// 
			// itemContainer9
			// 
			this.itemContainer9.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.itemContainer9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainer9.Name = "itemContainer9";
			// 
			// itemContainer10
			// 
			this.itemContainer10.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.itemContainer10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.itemContainer10.Name = "itemContainer10";
			// 
			// labelItem1
			// 
			this.labelItem1.Name = "labelItem1";
			resources.ApplyResources(this.labelItem1, "labelItem1");
			// 
			// comboItem10
			// 
			resources.ApplyResources(this.comboItem10, "comboItem10");
			// 
			// comboItem11
			// 
			resources.ApplyResources(this.comboItem11, "comboItem11");
			// 
			// comboItem12
			// 
			resources.ApplyResources(this.comboItem12, "comboItem12");
			// 
			// comboItem13
			// 
			resources.ApplyResources(this.comboItem13, "comboItem13");
			// 
			// comboItem14
			// 
			resources.ApplyResources(this.comboItem14, "comboItem14");
			// 
			// comboItem15
			// 
			resources.ApplyResources(this.comboItem15, "comboItem15");
			// 
			// comboItem16
			// 
			resources.ApplyResources(this.comboItem16, "comboItem16");
			// 
			// comboItem17
			// 
			resources.ApplyResources(this.comboItem17, "comboItem17");
			// 
			// comboItem18
			// 
			resources.ApplyResources(this.comboItem18, "comboItem18");
			// 
			// colorPickerDropDown2
			// 
			this.colorPickerDropDown2.Name = "colorPickerDropDown2";
			resources.ApplyResources(this.colorPickerDropDown2, "colorPickerDropDown2");
			// 
			// tabStrip
			// 
			this.tabStrip.AutoSelectAttachedControl = true;
			this.tabStrip.CanReorderTabs = true;
			this.tabStrip.CloseButtonVisible = true;
			this.tabStrip.ContextMenuStrip = this.contextMenuStripTab;
			resources.ApplyResources(this.tabStrip, "tabStrip");
			this.tabStrip.MdiForm = this;
			this.tabStrip.MdiTabbedDocuments = true;
			this.tabStrip.Name = "tabStrip";
			this.tabStrip.SelectedTab = null;
			this.tabStrip.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.tabStrip.ShowMdiChildIcon = false;
			this.tabStrip.Style = DevComponents.DotNetBar.eTabStripStyle.Metro;
			this.tabStrip.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Bottom;
			this.tabStrip.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.Normal;
			this.tabStrip.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(this.tabStrip_SelectedTabChanged);
			// 
			// contextMenuStripTab
			// 
			this.contextMenuStripTab.Name = "contextMenuStripTab";
			resources.ApplyResources(this.contextMenuStripTab, "contextMenuStripTab");
			this.contextMenuStripTab.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTab_Opening);
			// 
			// contextMenuStripColorAdvanced
			// 
			this.contextMenuStripColorAdvanced.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.loadFromFileToolStripMenuItem,
				this.saveToFiileToolStripMenuItem,
				this.loadFromCOlumnToolStripMenuItem});
			this.contextMenuStripColorAdvanced.Name = "contextMenuStripColorAdvanced";
			resources.ApplyResources(this.contextMenuStripColorAdvanced, "contextMenuStripColorAdvanced");
			// 
			// loadFromFileToolStripMenuItem
			// 
			this.loadFromFileToolStripMenuItem.Image = global::Graphing.Properties.Resources.openHS;
			this.loadFromFileToolStripMenuItem.Name = "loadFromFileToolStripMenuItem";
			resources.ApplyResources(this.loadFromFileToolStripMenuItem, "loadFromFileToolStripMenuItem");
			this.loadFromFileToolStripMenuItem.Click += new System.EventHandler(this.loadThemeBtn_Click);
			// 
			// saveToFiileToolStripMenuItem
			// 
			this.saveToFiileToolStripMenuItem.Image = global::Graphing.Properties.Resources.saveHS;
			this.saveToFiileToolStripMenuItem.Name = "saveToFiileToolStripMenuItem";
			resources.ApplyResources(this.saveToFiileToolStripMenuItem, "saveToFiileToolStripMenuItem");
			this.saveToFiileToolStripMenuItem.Click += new System.EventHandler(this.saveThemeBtn_Click);
			// 
			// loadFromCOlumnToolStripMenuItem
			// 
			this.loadFromCOlumnToolStripMenuItem.Image = global::Graphing.Properties.Resources.colorFrom_Col;
			this.loadFromCOlumnToolStripMenuItem.Name = "loadFromCOlumnToolStripMenuItem";
			resources.ApplyResources(this.loadFromCOlumnToolStripMenuItem, "loadFromCOlumnToolStripMenuItem");
			this.loadFromCOlumnToolStripMenuItem.Click += new System.EventHandler(this.colorFromColBtn_MouseDown);
			// 
			// contextMenuStripSymbolAdvanced
			// 
			this.contextMenuStripSymbolAdvanced.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripSeparator1,
				this.advancedSymboltoolStripMenuItem});
			this.contextMenuStripSymbolAdvanced.Name = "contextMenuStripSizeAdvanced";
			resources.ApplyResources(this.contextMenuStripSymbolAdvanced, "contextMenuStripSymbolAdvanced");
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// advancedSymboltoolStripMenuItem
			// 
			this.advancedSymboltoolStripMenuItem.Image = global::Graphing.Properties.Resources.AdvancedProperties;
			this.advancedSymboltoolStripMenuItem.Name = "advancedSymboltoolStripMenuItem";
			resources.ApplyResources(this.advancedSymboltoolStripMenuItem, "advancedSymboltoolStripMenuItem");
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "tab";
			this.saveFileDialog.FileName = "export.tab";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// controlContainerItem1
			// 
			this.controlContainerItem1.AllowItemResize = true;
			this.controlContainerItem1.MenuVisibility = DevComponents.DotNetBar.eMenuVisibility.VisibleAlways;
			this.controlContainerItem1.Name = "controlContainerItem1";
			// 
			// barStatus
			// 
			resources.ApplyResources(this.barStatus, "barStatus");
			this.barStatus.AccessibleRole = System.Windows.Forms.AccessibleRole.StatusBar;
			this.barStatus.AntiAlias = true;
			this.barStatus.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.ResizeHandle;
			this.barStatus.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
				this.labelStatus,
				this.progressBarItem,
				this.labelSelection,
				this.labelPositionX,
				this.labelPositionY,
				this.labelPositionZ});
			this.barStatus.ItemSpacing = 2;
			this.barStatus.Name = "barStatus";
			this.barStatus.SaveLayoutChanges = false;
			this.barStatus.Stretch = true;
			this.barStatus.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.barStatus.TabStop = false;
			// 
			// labelStatus
			// 
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.PaddingLeft = 2;
			this.labelStatus.PaddingRight = 2;
			this.labelStatus.SingleLineColor = System.Drawing.Color.FromArgb(59, 97, 156);
			this.labelStatus.Stretch = true;
			resources.ApplyResources(this.labelStatus, "labelStatus");
			// 
			// progressBarItem
			// 
			this.progressBarItem.BackStyle.Class = global::Graphing.Properties.Resources.Empty;
			this.progressBarItem.BackStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.progressBarItem.ChunkColor = System.Drawing.Color.FromArgb(252, 151, 61);
			this.progressBarItem.ChunkColor2 = System.Drawing.Color.FromArgb(255, 184, 94);
			this.progressBarItem.ChunkGradientAngle = 90F;
			this.progressBarItem.ColorTable = DevComponents.DotNetBar.eProgressBarItemColor.Paused;
			this.progressBarItem.Height = 12;
			this.progressBarItem.MenuVisibility = DevComponents.DotNetBar.eMenuVisibility.VisibleAlways;
			this.progressBarItem.Name = "progressBarItem";
			this.progressBarItem.RecentlyUsed = false;
			this.progressBarItem.Width = 400;
			// 
			// labelSelection
			// 
			this.labelSelection.Name = "labelSelection";
			resources.ApplyResources(this.labelSelection, "labelSelection");
			this.labelSelection.Width = 100;
			// 
			// labelPositionX
			// 
			this.labelPositionX.Name = "labelPositionX";
			this.labelPositionX.PaddingLeft = 2;
			this.labelPositionX.PaddingRight = 2;
			this.labelPositionX.SingleLineColor = System.Drawing.Color.FromArgb(59, 97, 156);
			resources.ApplyResources(this.labelPositionX, "labelPositionX");
			this.labelPositionX.Width = 80;
			// 
			// labelPositionY
			// 
			this.labelPositionY.Name = "labelPositionY";
			resources.ApplyResources(this.labelPositionY, "labelPositionY");
			this.labelPositionY.Width = 80;
			// 
			// labelPositionZ
			// 
			this.labelPositionZ.Name = "labelPositionZ";
			resources.ApplyResources(this.labelPositionZ, "labelPositionZ");
			this.labelPositionZ.Width = 80;
			// 
			// labelItem2
			// 
			this.labelItem2.Name = "labelItem2";
			this.labelItem2.PaddingLeft = 2;
			this.labelItem2.PaddingRight = 2;
			this.labelItem2.SingleLineColor = System.Drawing.Color.FromArgb(59, 97, 156);
			this.labelItem2.Width = 100;
			// 
			// superTooltip
			// 
			this.superTooltip.DefaultFont = new System.Drawing.Font("Tahoma", 8.25F);
			this.superTooltip.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			this.superTooltip.MinimumTooltipSize = new System.Drawing.Size(150, 50);
			// 
			// ddeListener
			// 
			this.ddeListener.ActionName = "System";
			this.ddeListener.AppName = "GraphMap";
			this.ddeListener.OnDDEExecute += new Galrono.Windows.Forms.DDEExecuteEventHandler(this.ddeListener_OnDDEExecute);
			// 
			// styleManager
			// 
			this.styleManager.ManagerStyle = DevComponents.DotNetBar.eStyle.Office2007Black;
			this.styleManager.MetroColorParameters = new DevComponents.DotNetBar.Metro.ColorTables.MetroColorGeneratorParameters(System.Drawing.Color.White, System.Drawing.Color.FromArgb(255, 163, 26));
			// 
			// buttonItemOpenFromFile
			// 
			this.buttonItemOpenFromFile.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemOpenFromFile.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonItemOpenFromFile.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemOpenFromFile.Image")));
			this.buttonItemOpenFromFile.ImagePaddingHorizontal = 18;
			this.buttonItemOpenFromFile.ImagePaddingVertical = 10;
			this.buttonItemOpenFromFile.KeyTips = "O";
			this.buttonItemOpenFromFile.Name = "buttonItemOpenFromFile";
			this.buttonItemOpenFromFile.Stretch = true;
			resources.ApplyResources(this.buttonItemOpenFromFile, "buttonItemOpenFromFile");
			// 
			// buttonItem1
			// 
			this.buttonItem1.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItem1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonItem1.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem1.Image")));
			this.buttonItem1.ImagePaddingHorizontal = 18;
			this.buttonItem1.ImagePaddingVertical = 10;
			this.buttonItem1.KeyTips = "O";
			this.buttonItem1.Name = "buttonItem1";
			this.buttonItem1.Stretch = true;
			resources.ApplyResources(this.buttonItem1, "buttonItem1");
			// 
			// GraphingForm
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.FromArgb(252, 252, 252);
			this.Controls.Add(this.superTabControlBackstage);
			this.Controls.Add(this.tabStrip);
			this.Controls.Add(this.barLeftDockSite);
			this.Controls.Add(this.barTopDockSite);
			this.Controls.Add(this.barRightDockSite);
			this.Controls.Add(this.barBottomDockSite);
			this.Controls.Add(this.ribbonControl);
			this.Controls.Add(this.barStatus);
			this.Controls.Add(this.dockSite1);
			this.Controls.Add(this.dockSite2);
			this.Controls.Add(this.dockSite3);
			this.Controls.Add(this.dockSite4);
			this.FlattenMDIBorder = false;
			this.IsMdiContainer = true;
			this.Name = "GraphingForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Activated += new System.EventHandler(this.GraphingForm_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GraphingForm_FormClosing);
			this.Load += new System.EventHandler(this.GraphingForm_Load);
			this.ribbonControl.ResumeLayout(false);
			this.ribbonControl.PerformLayout();
			this.ribbonPanelGraphs.ResumeLayout(false);
			this.ribbonPanelGraph.ResumeLayout(false);
			this.ribbonPanelWindows.ResumeLayout(false);
			this.ribbonPanelSettings.ResumeLayout(false);
			this.ribbonPanelView.ResumeLayout(false);
			this.ribbonPanelDisplay.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.superTabControlBackstage)).EndInit();
			this.superTabControlBackstage.ResumeLayout(false);
			this.superTabControlPanelMapInfo.ResumeLayout(false);
			this.panelExMapInfo.ResumeLayout(false);
			this.panelEx6.ResumeLayout(false);
			this.panelEx6.PerformLayout();
			this.panelExFileOpen.ResumeLayout(false);
			this.panelEx5.ResumeLayout(false);
			this.panelEx4.ResumeLayout(false);
			this.superTabControlPanelSave.ResumeLayout(false);
			this.panelEx3.ResumeLayout(false);
			this.panelEx2.ResumeLayout(false);
			this.panelEx1.ResumeLayout(false);
			this.panelExSaveWorkspace.ResumeLayout(false);
			this.superTabControlPanelRecent.ResumeLayout(false);
			this.panelExRecentPlaces.ResumeLayout(false);
			this.panelExRecentDocs.ResumeLayout(false);
			this.clearMenuStrip.ResumeLayout(false);
			this.barBottomDockSite.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.selectionStatsDock)).EndInit();
			this.selectionStatsDock.ResumeLayout(false);
			this.panelDockContainer3.ResumeLayout(false);
			this.barLeftDockSite.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataDock)).EndInit();
			this.dataDock.ResumeLayout(false);
			this.panelDockContainer1.ResumeLayout(false);
			this.panelDockContainer1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.legendDock)).EndInit();
			this.legendDock.ResumeLayout(false);
			this.panelDockContainer4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tableRelationsDock)).EndInit();
			this.tableRelationsDock.ResumeLayout(false);
			this.panelDockContainer2.ResumeLayout(false);
			this.barRightDockSite.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertiesDock)).EndInit();
			this.propertiesDock.ResumeLayout(false);
			this.panelDockContainer5.ResumeLayout(false);
			this.panelDockContainer5.PerformLayout();
			this.contextMenuStripColorAdvanced.ResumeLayout(false);
			this.contextMenuStripSymbolAdvanced.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.barStatus)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
