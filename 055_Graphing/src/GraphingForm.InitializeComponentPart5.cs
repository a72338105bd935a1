namespace Graphing
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using Galrono;
    using Galrono.IO;
    using Galrono.Windows;

    using DevComponents.DotNetBar;

    public partial class GraphingForm : Office2007RibbonForm, IProgressCallback
    {
        private void InitializeComponentPart5()
        {
            System.ComponentModel.ComponentResourceManager applicationResources = new System.ComponentModel.ComponentResourceManager(typeof(GraphingForm));

            this.panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx2.Controls.Add(this.labelX5);
            this.panelEx2.Controls.Add(this.labelX6);
            this.panelEx2.Controls.Add(this.buttonXExportTable);
            applicationResources.ApplyResources(this.panelEx2, "panelEx2");
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx2.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelEx2.Style.BorderColor.Color = System.Drawing.Color.Gray;
            this.panelEx2.Style.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.panelEx2.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Top;
            this.panelEx2.Style.BorderWidth = 2;
            this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx2.Style.GradientAngle = 90;

            // 
            // labelX5
            // 
            this.labelX5.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            applicationResources.ApplyResources(this.labelX5, "labelX5");
            this.labelX5.Name = "labelX5";
            this.labelX5.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX5.WordWrap = true;
            // 
            // labelX6
            // 
            this.labelX6.BackgroundStyle.BorderBottomColor = System.Drawing.Color.Gray;
            this.labelX6.BackgroundStyle.BorderBottomWidth = 1;
            this.labelX6.BackgroundStyle.BorderTopColor = System.Drawing.Color.Gray;
            this.labelX6.BackgroundStyle.BorderTopWidth = 1;
            this.labelX6.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            applicationResources.ApplyResources(this.labelX6, "labelX6");
            this.labelX6.ForeColor = System.Drawing.Color.DimGray;
            this.labelX6.Name = "labelX6";
            // 
            // buttonXExportTable
            // 
            this.buttonXExportTable.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXExportTable.AutoExpandOnClick = true;
            this.buttonXExportTable.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonXExportTable.Image = global::Graphing.Properties.Resources.table;
            this.buttonXExportTable.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            applicationResources.ApplyResources(this.buttonXExportTable, "buttonXExportTable");
            this.buttonXExportTable.Name = "buttonXExportTable";
            this.buttonXExportTable.PopupSide = DevComponents.DotNetBar.ePopupSide.Bottom;
            this.buttonXExportTable.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXExportTable.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemExportTab,
            this.buttonItemExportCSV});
            // 
            // buttonItemExportTab
            // 
            this.buttonItemExportTab.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExportTab.Image = global::Graphing.Properties.Resources.mapInfo_save_small;
            this.buttonItemExportTab.Name = "buttonItemExportTab";
            applicationResources.ApplyResources(this.buttonItemExportTab, "buttonItemExportTab");
            this.buttonItemExportTab.Click += new System.EventHandler(this.buttonItemExportTab_Click);
            // 
            // buttonItemExportCSV
            // 
            this.buttonItemExportCSV.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExportCSV.Image = global::Graphing.Properties.Resources.CVS;
            this.buttonItemExportCSV.Name = "buttonItemExportCSV";
            applicationResources.ApplyResources(this.buttonItemExportCSV, "buttonItemExportCSV");
            this.buttonItemExportCSV.Click += new System.EventHandler(this.buttonItemExportCSV_Click);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.labelX4);
            this.panelEx1.Controls.Add(this.buttonXExportGraphs);
            applicationResources.ApplyResources(this.panelEx1, "panelEx1");
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.Gray;
            this.panelEx1.Style.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.panelEx1.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Top;
            this.panelEx1.Style.BorderWidth = 2;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;

            // 
            // labelX3
            // 
            this.labelX3.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            applicationResources.ApplyResources(this.labelX3, "labelX3");
            this.labelX3.Name = "labelX3";
            this.labelX3.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX3.WordWrap = true;
            // 
            // labelX4
            // 
            this.labelX4.BackgroundStyle.BorderBottomColor = System.Drawing.Color.Gray;
            this.labelX4.BackgroundStyle.BorderBottomWidth = 1;
            this.labelX4.BackgroundStyle.BorderTopColor = System.Drawing.Color.Gray;
            this.labelX4.BackgroundStyle.BorderTopWidth = 1;
            this.labelX4.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            applicationResources.ApplyResources(this.labelX4, "labelX4");
            this.labelX4.ForeColor = System.Drawing.Color.DimGray;
            this.labelX4.Name = "labelX4";
            // 
            // buttonXExportGraphs
            // 
            this.buttonXExportGraphs.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXExportGraphs.AutoExpandOnClick = true;
            this.buttonXExportGraphs.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonXExportGraphs.Image = global::Graphing.Properties.Resources.GroupMultiWin;
            this.buttonXExportGraphs.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            applicationResources.ApplyResources(this.buttonXExportGraphs, "buttonXExportGraphs");
            this.buttonXExportGraphs.Name = "buttonXExportGraphs";
            this.buttonXExportGraphs.PopupSide = DevComponents.DotNetBar.ePopupSide.Bottom;
            this.buttonXExportGraphs.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonXExportGraphs.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemExGrTab,
            this.buttonItemExGrBmp,
            this.buttonItemExGrXaml});
            // 
            // buttonItemExGrTab
            // 
            this.buttonItemExGrTab.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExGrTab.Image = global::Graphing.Properties.Resources.ExportToMapInfo;
            this.buttonItemExGrTab.Name = "buttonItemExGrTab";
            applicationResources.ApplyResources(this.buttonItemExGrTab, "buttonItemExGrTab");
            this.buttonItemExGrTab.Click += new System.EventHandler(this.exportTabBtn_Click);
            // 
            // buttonItemExGrBmp
            // 
            this.buttonItemExGrBmp.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExGrBmp.Image = global::Graphing.Properties.Resources.ExportImage;
            this.buttonItemExGrBmp.Name = "buttonItemExGrBmp";
            applicationResources.ApplyResources(this.buttonItemExGrBmp, "buttonItemExGrBmp");
            this.buttonItemExGrBmp.Click += new System.EventHandler(this.exportBitmapBtn_Click);
            // 
            // buttonItemExGrXaml
            // 
            this.buttonItemExGrXaml.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExGrXaml.Image = global::Graphing.Properties.Resources.xaml;
            this.buttonItemExGrXaml.Name = "buttonItemExGrXaml";
            applicationResources.ApplyResources(this.buttonItemExGrXaml, "buttonItemExGrXaml");
            this.buttonItemExGrXaml.Click += new System.EventHandler(this.buttonItemExportXAML_Click);
            // 
            // panelExSaveWorkspace
            // 
            this.panelExSaveWorkspace.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelExSaveWorkspace.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelExSaveWorkspace.Controls.Add(this.labelX2);
            this.panelExSaveWorkspace.Controls.Add(this.labelX1);
            this.panelExSaveWorkspace.Controls.Add(this.buttonX1);
            applicationResources.ApplyResources(this.panelExSaveWorkspace, "panelExSaveWorkspace");
            this.panelExSaveWorkspace.Name = "panelExSaveWorkspace";
            this.panelExSaveWorkspace.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelExSaveWorkspace.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelExSaveWorkspace.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
            this.panelExSaveWorkspace.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.None;
            this.panelExSaveWorkspace.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelExSaveWorkspace.Style.GradientAngle = 90;

            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            applicationResources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            this.labelX2.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelX2.WordWrap = true;
            // 
            // labelX1
            // 
            this.labelX1.BackgroundStyle.BorderBottomColor = System.Drawing.Color.Gray;
            this.labelX1.BackgroundStyle.BorderBottomWidth = 1;
            this.labelX1.BackgroundStyle.BorderTopColor = System.Drawing.Color.Gray;
            this.labelX1.BackgroundStyle.BorderTopWidth = 1;
            this.labelX1.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            applicationResources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.ForeColor = System.Drawing.Color.DimGray;
            this.labelX1.Name = "labelX1";
            // 
            // buttonX1
            // 
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.AutoExpandOnClick = true;
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonX1.Image = global::Graphing.Properties.Resources.scatterMatrixGraph;
            this.buttonX1.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            applicationResources.ApplyResources(this.buttonX1, "buttonX1");
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.PopupSide = DevComponents.DotNetBar.ePopupSide.Bottom;
            this.buttonX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.buttonX1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSaveSessionOnly,
            this.buttonItemSaveSessionAndData});
            // 
            // buttonItemSaveSessionOnly
            // 
            this.buttonItemSaveSessionOnly.GlobalItem = false;
            this.buttonItemSaveSessionOnly.Image = global::Graphing.Properties.Resources.saveSession;
            this.buttonItemSaveSessionOnly.Name = "buttonItemSaveSessionOnly";
            applicationResources.ApplyResources(this.buttonItemSaveSessionOnly, "buttonItemSaveSessionOnly");
            this.buttonItemSaveSessionOnly.Click += new System.EventHandler(this.buttonItemSaveSession_Click);
            // 
            // buttonItemSaveSessionAndData
            // 
            this.buttonItemSaveSessionAndData.GlobalItem = false;
            this.buttonItemSaveSessionAndData.Image = global::Graphing.Properties.Resources.TableLinkSmall;
            this.buttonItemSaveSessionAndData.Name = "buttonItemSaveSessionAndData";
            applicationResources.ApplyResources(this.buttonItemSaveSessionAndData, "buttonItemSaveSessionAndData");
            this.buttonItemSaveSessionAndData.Click += new System.EventHandler(this.buttonItemSaveSessionAndData_Click);
            // 
            // superTabItemSave
            // 
            this.superTabItemSave.AttachedControl = this.superTabControlPanelSave;
            this.superTabItemSave.GlobalItem = false;
            this.superTabItemSave.KeyTips = "S";
            this.superTabItemSave.Name = "superTabItemSave";
            applicationResources.ApplyResources(this.superTabItemSave, "superTabItemSave");
            // 
            // superTabControlPanelRecent
            // 
            applicationResources.ApplyResources(this.superTabControlPanelRecent, "superTabControlPanelRecent");
            this.superTabControlPanelRecent.BackgroundImagePosition = DevComponents.DotNetBar.eStyleBackgroundImage.BorderArt;
            this.superTabControlPanelRecent.Controls.Add(this.panelExRecentPlaces);
            this.superTabControlPanelRecent.Controls.Add(this.panelExRecentDocs);
            this.superTabControlPanelRecent.Name = "superTabControlPanelRecent";
            this.superTabControlPanelRecent.TabItem = this.superTabItemRecent;
            // 
            // panelExRecentPlaces
            // 
            this.panelExRecentPlaces.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelExRecentPlaces.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelExRecentPlaces.Controls.Add(this.recentPlacesItemsPanel);
            this.panelExRecentPlaces.Controls.Add(this.labelXRecentPlaces);
            applicationResources.ApplyResources(this.panelExRecentPlaces, "panelExRecentPlaces");
            this.panelExRecentPlaces.Name = "panelExRecentPlaces";
            this.panelExRecentPlaces.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelExRecentPlaces.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelExRecentPlaces.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelExRecentPlaces.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Right;
            this.panelExRecentPlaces.Style.GradientAngle = 90;
            // 
            // recentPlacesItemsPanel
            // 
            applicationResources.ApplyResources(this.recentPlacesItemsPanel, "recentPlacesItemsPanel");
            this.recentPlacesItemsPanel.BackgroundStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.recentPlacesItemsPanel.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.recentPlacesItemsPanel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.recentPlacesItemsPanel.ContainerControlProcessDialogKey = true;
            this.recentPlacesItemsPanel.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.recentPlacesItemsPanel.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.recentPlacesItemsPanel.Name = "recentPlacesItemsPanel";
            // 
            // labelXRecentPlaces
            // 
            this.labelXRecentPlaces.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Dash;
            this.labelXRecentPlaces.BackgroundStyle.BorderBottomColor = System.Drawing.Color.Gray;
            this.labelXRecentPlaces.BackgroundStyle.BorderBottomWidth = 1;
            this.labelXRecentPlaces.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.labelXRecentPlaces.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            applicationResources.ApplyResources(this.labelXRecentPlaces, "labelXRecentPlaces");
            this.labelXRecentPlaces.ForeColor = System.Drawing.Color.DimGray;
            this.labelXRecentPlaces.Name = "labelXRecentPlaces";
            // 
            // panelExRecentDocs
            // 
            this.panelExRecentDocs.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelExRecentDocs.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelExRecentDocs.Controls.Add(this.recentDocsItemPane);
            this.panelExRecentDocs.Controls.Add(this.labelXRecentDocs);
            applicationResources.ApplyResources(this.panelExRecentDocs, "panelExRecentDocs");
            this.panelExRecentDocs.Name = "panelExRecentDocs";
            this.panelExRecentDocs.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelExRecentDocs.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelExRecentDocs.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelExRecentDocs.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Right;
            this.panelExRecentDocs.Style.GradientAngle = 90;
            // 
            // recentDocsItemPane
            // 
            applicationResources.ApplyResources(this.recentDocsItemPane, "recentDocsItemPane");
            this.recentDocsItemPane.BackgroundStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.recentDocsItemPane.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.recentDocsItemPane.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.recentDocsItemPane.ContainerControlProcessDialogKey = true;
            this.recentDocsItemPane.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.recentDocsItemPane.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.recentDocsItemPane.Name = "recentDocsItemPane";
            // 
            // labelXRecentDocs
            // 
            this.labelXRecentDocs.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Dash;
            this.labelXRecentDocs.BackgroundStyle.BorderBottomColor = System.Drawing.Color.Gray;
            this.labelXRecentDocs.BackgroundStyle.BorderBottomWidth = 1;
            this.labelXRecentDocs.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.labelXRecentDocs.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            applicationResources.ApplyResources(this.labelXRecentDocs, "labelXRecentDocs");
            this.labelXRecentDocs.ForeColor = System.Drawing.Color.DimGray;
            this.labelXRecentDocs.Name = "labelXRecentDocs";
            // 
            // superTabItemRecent
            // 
            this.superTabItemRecent.AttachedControl = this.superTabControlPanelRecent;
            this.superTabItemRecent.GlobalItem = false;
            this.superTabItemRecent.KeyTips = "R";
            this.superTabItemRecent.Name = "superTabItemRecent";
            applicationResources.ApplyResources(this.superTabItemRecent, "superTabItemRecent");
            // 
            // buttonItemPrinter
            // 
            this.buttonItemPrinter.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemPrinter.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonItemPrinter.Image = global::Graphing.Properties.Resources.print;
            this.buttonItemPrinter.ImagePaddingHorizontal = 5;
            this.buttonItemPrinter.ImagePaddingVertical = 10;
            this.buttonItemPrinter.Name = "buttonItemPrinter";
            this.buttonItemPrinter.Stretch = true;
            applicationResources.ApplyResources(this.buttonItemPrinter, "buttonItemPrinter");
            this.buttonItemPrinter.Click += new System.EventHandler(this.buttonItemPrint_Click);
            // 
            // buttonItemCloseTables
            // 
            this.buttonItemCloseTables.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemCloseTables.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonItemCloseTables.Image = ((System.Drawing.Image)(applicationResources.GetObject("buttonItemCloseTables.Image")));
            this.buttonItemCloseTables.ImagePaddingHorizontal = 18;
            this.buttonItemCloseTables.ImagePaddingVertical = 10;
            this.buttonItemCloseTables.KeyTips = "C";
            this.buttonItemCloseTables.Name = "buttonItemCloseTables";
            this.buttonItemCloseTables.Stretch = true;
            applicationResources.ApplyResources(this.buttonItemCloseTables, "buttonItemCloseTables");
            this.buttonItemCloseTables.Click += new System.EventHandler(this.menuCloseFile_Click);
            // 
            // buttonItemHelp2
            // 
            this.buttonItemHelp2.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemHelp2.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonItemHelp2.Image = global::Graphing.Properties.Resources.Help;
            this.buttonItemHelp2.ImagePaddingHorizontal = 18;
            this.buttonItemHelp2.ImagePaddingVertical = 10;
            this.buttonItemHelp2.KeyTips = "T";
            this.buttonItemHelp2.Name = "buttonItemHelp2";
            this.buttonItemHelp2.Stretch = true;
            applicationResources.ApplyResources(this.buttonItemHelp2, "buttonItemHelp2");
            this.buttonItemHelp2.Click += new System.EventHandler(this.buttonItemHelpGraph_Click);
            // 
            // buttonItemOptions
            // 
            this.buttonItemOptions.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemOptions.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonItemOptions.Image = ((System.Drawing.Image)(applicationResources.GetObject("buttonItemOptions.Image")));
            this.buttonItemOptions.ImagePaddingHorizontal = 18;
            this.buttonItemOptions.ImagePaddingVertical = 10;
            this.buttonItemOptions.KeyTips = "T";
            this.buttonItemOptions.Name = "buttonItemOptions";
            this.buttonItemOptions.Stretch = true;
            applicationResources.ApplyResources(this.buttonItemOptions, "buttonItemOptions");
            this.buttonItemOptions.Click += new System.EventHandler(this.globalSettingsBtn_Click);
            // 
            // buttonItemQuit
            // 
            this.buttonItemQuit.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemQuit.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.buttonItemQuit.Image = ((System.Drawing.Image)(applicationResources.GetObject("buttonItemQuit.Image")));
            this.buttonItemQuit.ImagePaddingHorizontal = 18;
            this.buttonItemQuit.ImagePaddingVertical = 10;
            this.buttonItemQuit.KeyTips = "X";
            this.buttonItemQuit.Name = "buttonItemQuit";
            this.buttonItemQuit.Stretch = true;
            applicationResources.ApplyResources(this.buttonItemQuit, "buttonItemQuit");
            this.buttonItemQuit.Click += new System.EventHandler(this.exit_Click);
            // 
            // itemContainerMainMenuPanel
            // 
            this.itemContainerMainMenuPanel.BackgroundStyle.Class = "RibbonFileMenuContainer";
            this.itemContainerMainMenuPanel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerMainMenuPanel.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerMainMenuPanel.Name = "itemContainerMainMenuPanel";
            this.itemContainerMainMenuPanel.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerMenuAndRecent,
            this.itemContainerMainMenuBottomPanel});
            // 
            // itemContainerMenuAndRecent
            // 
            this.itemContainerMenuAndRecent.BackgroundStyle.Class = "RibbonFileMenuTwoColumnContainer";
            this.itemContainerMenuAndRecent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerMenuAndRecent.BackgroundStyle.PaddingBottom = 2;
            this.itemContainerMenuAndRecent.BackgroundStyle.PaddingLeft = 2;
            this.itemContainerMenuAndRecent.BackgroundStyle.PaddingRight = 2;
            this.itemContainerMenuAndRecent.BackgroundStyle.PaddingTop = 2;
            this.itemContainerMenuAndRecent.ItemSpacing = 0;
            this.itemContainerMenuAndRecent.Name = "itemContainerMenuAndRecent";
            this.itemContainerMenuAndRecent.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerMainMenu,
            this.itemContainerRecent});
            // 
            // itemContainerMainMenu
            // 
            this.itemContainerMainMenu.BackgroundStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.itemContainerMainMenu.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemContainerMainMenu.BackgroundStyle.BorderRightColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.itemContainerMainMenu.BackgroundStyle.BorderRightWidth = 1;
            this.itemContainerMainMenu.BackgroundStyle.Class = "RibbonFileMenuColumnOneContainer";
            this.itemContainerMainMenu.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerMainMenu.BackgroundStyle.PaddingRight = 1;
            this.itemContainerMainMenu.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerMainMenu.MinimumSize = new System.Drawing.Size(120, 0);
            this.itemContainerMainMenu.Name = "itemContainerMainMenu";
            this.itemContainerMainMenu.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemOpenMapInfo,
            this.buttonItemOpenFile,
            this.buttonItemLoadSession,
            this.buttonItemSaveSession,
            this.buttonItemPrint,
            this.buttonItemExportGraph,
            this.buttonItemExportData,
            this.buttonItemSaveLegendToMapInfo,
            this.buttonItemClose});
            // 
            // buttonItemOpenMapInfo
            // 
            this.buttonItemOpenMapInfo.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemOpenMapInfo.Image = global::Graphing.Properties.Resources.mapInfo_Open_small;
            this.buttonItemOpenMapInfo.Name = "buttonItemOpenMapInfo";
            this.buttonItemOpenMapInfo.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItemOpenMapInfo, "buttonItemOpenMapInfo");
            this.buttonItemOpenMapInfo.Click += new System.EventHandler(this.openMapInfo_Click);
            // 
            // buttonItemOpenFile
            // 
            this.buttonItemOpenFile.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemOpenFile.Image = global::Graphing.Properties.Resources.openHS;
            this.buttonItemOpenFile.Name = "buttonItemOpenFile";
            this.buttonItemOpenFile.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItemOpenFile, "buttonItemOpenFile");
            this.buttonItemOpenFile.Click += new System.EventHandler(this.openGraph_Click);
            // 
            // buttonItemLoadSession
            // 
            this.buttonItemLoadSession.BeginGroup = true;
            this.buttonItemLoadSession.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemLoadSession.Image = global::Graphing.Properties.Resources.openSession;
            this.buttonItemLoadSession.Name = "buttonItemLoadSession";
            applicationResources.ApplyResources(this.buttonItemLoadSession, "buttonItemLoadSession");
            this.buttonItemLoadSession.Click += new System.EventHandler(this.buttonItemLoadSession_Click);
            // 
            // buttonItemSaveSession
            // 
            this.buttonItemSaveSession.AutoExpandOnClick = true;
            this.buttonItemSaveSession.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemSaveSession.Image = global::Graphing.Properties.Resources.saveSession;
            this.buttonItemSaveSession.Name = "buttonItemSaveSession";
            this.buttonItemSaveSession.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerSaveWorkspace});
            applicationResources.ApplyResources(this.buttonItemSaveSession, "buttonItemSaveSession");
            this.buttonItemSaveSession.ExpandChange += new System.EventHandler(this.buttonItemSaveSession_ExpandChange);
            // 
            // itemContainerSaveWorkspace
            // 
            this.itemContainerSaveWorkspace.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.itemContainerSaveWorkspace.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerSaveWorkspace.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerSaveWorkspace.Name = "itemContainerSaveWorkspace";
            this.itemContainerSaveWorkspace.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemSaveWorkspace,
            this.buttonItemSaveWorkspace,
            this.buttonItemSaveWorkspaceAndData});
            // 
            // labelItemSaveWorkspace
            // 
            this.labelItemSaveWorkspace.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItemSaveWorkspace.BorderType = DevComponents.DotNetBar.eBorderType.DashLine;
            this.labelItemSaveWorkspace.Name = "labelItemSaveWorkspace";
            applicationResources.ApplyResources(this.labelItemSaveWorkspace, "labelItemSaveWorkspace");
            // 
            // buttonItemSaveWorkspace
            // 
            this.buttonItemSaveWorkspace.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemSaveWorkspace.Image = global::Graphing.Properties.Resources.ThumbnailView;
            this.buttonItemSaveWorkspace.Name = "buttonItemSaveWorkspace";
            applicationResources.ApplyResources(this.buttonItemSaveWorkspace, "buttonItemSaveWorkspace");
            this.buttonItemSaveWorkspace.Click += new System.EventHandler(this.buttonItemSaveSession_Click);
            // 
            // buttonItemSaveWorkspaceAndData
            // 
            this.buttonItemSaveWorkspaceAndData.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemSaveWorkspaceAndData.Image = global::Graphing.Properties.Resources.TableLinkSmall;
            this.buttonItemSaveWorkspaceAndData.Name = "buttonItemSaveWorkspaceAndData";
            applicationResources.ApplyResources(this.buttonItemSaveWorkspaceAndData, "buttonItemSaveWorkspaceAndData");
            this.buttonItemSaveWorkspaceAndData.Click += new System.EventHandler(this.buttonItemSaveSessionAndData_Click);
            // 
            // buttonItemPrint
            // 
            this.buttonItemPrint.BeginGroup = true;
            this.buttonItemPrint.Name = "buttonItemPrint";
            applicationResources.ApplyResources(this.buttonItemPrint, "buttonItemPrint");
            this.buttonItemPrint.Click += new System.EventHandler(this.buttonItemPrint_Click);
            // 
            // buttonItemExportGraph
            // 
            this.buttonItemExportGraph.AutoExpandOnClick = true;
            this.buttonItemExportGraph.BeginGroup = true;
            this.buttonItemExportGraph.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExportGraph.Name = "buttonItemExportGraph";
            this.buttonItemExportGraph.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerExportGraph});
            this.buttonItemExportGraph.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItemExportGraph, "buttonItemExportGraph");
            this.buttonItemExportGraph.ExpandChange += new System.EventHandler(this.buttonItemExportGraph_ExpandChange);
            // 
            // itemContainerExportGraph
            // 
            this.itemContainerExportGraph.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.itemContainerExportGraph.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerExportGraph.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerExportGraph.Name = "itemContainerExportGraph";
            this.itemContainerExportGraph.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem8,
            this.buttonItemExportGraphTab,
            this.buttonItemExportGraphImage,
            this.buttonItemExportXAML});
            // 
            // labelItem8
            // 
            this.labelItem8.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItem8.BorderType = DevComponents.DotNetBar.eBorderType.DashLine;
            this.labelItem8.Name = "labelItem8";
            applicationResources.ApplyResources(this.labelItem8, "labelItem8");
            // 
            // buttonItemExportGraphTab
            // 
            this.buttonItemExportGraphTab.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExportGraphTab.Image = global::Graphing.Properties.Resources.ExportToMapInfo;
            this.buttonItemExportGraphTab.Name = "buttonItemExportGraphTab";
            applicationResources.ApplyResources(this.buttonItemExportGraphTab, "buttonItemExportGraphTab");
            this.buttonItemExportGraphTab.Click += new System.EventHandler(this.exportTabBtn_Click);
            // 
            // buttonItemExportGraphImage
            // 
            this.buttonItemExportGraphImage.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExportGraphImage.Image = global::Graphing.Properties.Resources.ExportImage;
            this.buttonItemExportGraphImage.Name = "buttonItemExportGraphImage";
            applicationResources.ApplyResources(this.buttonItemExportGraphImage, "buttonItemExportGraphImage");
            this.buttonItemExportGraphImage.Click += new System.EventHandler(this.exportBitmapBtn_Click);
            // 
            // buttonItemExportXAML
            // 
            this.buttonItemExportXAML.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExportXAML.Image = global::Graphing.Properties.Resources.xaml;
            this.buttonItemExportXAML.Name = "buttonItemExportXAML";
            applicationResources.ApplyResources(this.buttonItemExportXAML, "buttonItemExportXAML");
            this.buttonItemExportXAML.Click += new System.EventHandler(this.buttonItemExportXAML_Click);
            // 
            // buttonItemExportData
            // 
            this.buttonItemExportData.AutoExpandOnClick = true;
            this.buttonItemExportData.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExportData.Name = "buttonItemExportData";
            this.buttonItemExportData.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerSaveData});
            this.buttonItemExportData.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItemExportData, "buttonItemExportData");
            this.buttonItemExportData.ExpandChange += new System.EventHandler(this.buttonItemExportData_ExpandChange);
            // 
            // itemContainerSaveData
            // 
            this.itemContainerSaveData.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.itemContainerSaveData.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerSaveData.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerSaveData.Name = "itemContainerSaveData";
            this.itemContainerSaveData.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemSaveDataAs,
            this.buttonItemExportDataTab,
            this.buttonItemExportDataCSV});
            // 
            // labelItemSaveDataAs
            // 
            this.labelItemSaveDataAs.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItemSaveDataAs.BorderType = DevComponents.DotNetBar.eBorderType.DashLine;
            this.labelItemSaveDataAs.Name = "labelItemSaveDataAs";
            applicationResources.ApplyResources(this.labelItemSaveDataAs, "labelItemSaveDataAs");
            // 
            // buttonItemExportDataTab
            // 
            this.buttonItemExportDataTab.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExportDataTab.Image = global::Graphing.Properties.Resources.mapInfo_save_small;
            this.buttonItemExportDataTab.Name = "buttonItemExportDataTab";
            applicationResources.ApplyResources(this.buttonItemExportDataTab, "buttonItemExportDataTab");
            this.buttonItemExportDataTab.Click += new System.EventHandler(this.buttonItemExportTab_Click);
            // 
            // buttonItemExportDataCSV
            // 
            this.buttonItemExportDataCSV.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExportDataCSV.Image = global::Graphing.Properties.Resources.CVS;
            this.buttonItemExportDataCSV.Name = "buttonItemExportDataCSV";
            applicationResources.ApplyResources(this.buttonItemExportDataCSV, "buttonItemExportDataCSV");
            this.buttonItemExportDataCSV.Click += new System.EventHandler(this.buttonItemExportCSV_Click);
            // 
            // buttonItemSaveLegendToMapInfo
            // 
            this.buttonItemSaveLegendToMapInfo.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemSaveLegendToMapInfo.Image = global::Graphing.Properties.Resources.colour;
            this.buttonItemSaveLegendToMapInfo.Name = "buttonItemSaveLegendToMapInfo";
            applicationResources.ApplyResources(this.buttonItemSaveLegendToMapInfo, "buttonItemSaveLegendToMapInfo");
            this.buttonItemSaveLegendToMapInfo.Click += new System.EventHandler(this.buttonItemSaveLegendToMapInfo_Click);
            // 
            // buttonItemClose
            // 
            this.buttonItemClose.BeginGroup = true;
            this.buttonItemClose.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemClose.Image = global::Graphing.Properties.Resources.CloseFile;
            this.buttonItemClose.Name = "buttonItemClose";
            this.buttonItemClose.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItemClose, "buttonItemClose");
            this.buttonItemClose.Click += new System.EventHandler(this.menuCloseFile_Click);
            // 
            // itemContainerRecent
            // 
            this.itemContainerRecent.BackgroundStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(234)))), ((int)(((byte)(238)))));
            this.itemContainerRecent.BackgroundStyle.Class = "RibbonFileMenuColumnTwoContainer";
            this.itemContainerRecent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerRecent.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerRecent.MinimumSize = new System.Drawing.Size(200, 0);
            this.itemContainerRecent.Name = "itemContainerRecent";
            this.itemContainerRecent.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemRecentDocuments});
            // 
            // labelItemRecentDocuments
            // 
            this.labelItemRecentDocuments.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItemRecentDocuments.BorderType = DevComponents.DotNetBar.eBorderType.DashLine;
            this.labelItemRecentDocuments.CanCustomize = false;
            this.labelItemRecentDocuments.Name = "labelItemRecentDocuments";
            this.labelItemRecentDocuments.PaddingBottom = 2;
            this.labelItemRecentDocuments.PaddingTop = 2;
            this.labelItemRecentDocuments.Stretch = true;
            applicationResources.ApplyResources(this.labelItemRecentDocuments, "labelItemRecentDocuments");
            // 
            // itemContainerMainMenuBottomPanel
            // 
            this.itemContainerMainMenuBottomPanel.BackgroundStyle.Class = "RibbonFileMenuBottomContainer";
            this.itemContainerMainMenuBottomPanel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainerMainMenuBottomPanel.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Right;
            this.itemContainerMainMenuBottomPanel.Name = "itemContainerMainMenuBottomPanel";
            this.itemContainerMainMenuBottomPanel.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemFileOptions,
            this.buttonItemExit});
            // 
            // buttonItemFileOptions
            // 
            this.buttonItemFileOptions.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemFileOptions.Image = global::Graphing.Properties.Resources.cog;
            this.buttonItemFileOptions.Name = "buttonItemFileOptions";
            this.buttonItemFileOptions.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItemFileOptions, "buttonItemFileOptions");
            this.buttonItemFileOptions.Click += new System.EventHandler(this.globalSettingsBtn_Click);
            // 
            // buttonItemExit
            // 
            this.buttonItemExit.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemExit.Image = ((System.Drawing.Image)(applicationResources.GetObject("buttonItemExit.Image")));
            this.buttonItemExit.Name = "buttonItemExit";
            this.buttonItemExit.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItemExit, "buttonItemExit");
            this.buttonItemExit.Click += new System.EventHandler(this.exit_Click);
            // 
            // office2007StartButton1
            // 
            this.office2007StartButton1.AutoExpandOnClick = true;
            this.office2007StartButton1.BackstageTab = this.superTabControlBackstage;
            this.office2007StartButton1.CanCustomize = false;
            this.office2007StartButton1.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.office2007StartButton1.Image = global::Graphing.Properties.Resources.GalronoStar;
            this.office2007StartButton1.ImageFixedSize = new System.Drawing.Size(16, 16);
            this.office2007StartButton1.ImagePaddingHorizontal = 0;
            this.office2007StartButton1.ImagePaddingVertical = 0;
            this.office2007StartButton1.Name = "office2007StartButton1";
            this.office2007StartButton1.ShowSubItems = false;
            this.office2007StartButton1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer23});
            applicationResources.ApplyResources(this.office2007StartButton1, "office2007StartButton1");
            // 
            // itemContainer23
            // 
            this.itemContainer23.BackgroundStyle.Class = "RibbonFileMenuContainer";
            this.itemContainer23.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer23.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer23.Name = "itemContainer23";
            this.itemContainer23.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer24,
            this.itemContainer30});
            // 
            // itemContainer24
            // 
            this.itemContainer24.BackgroundStyle.Class = "RibbonFileMenuTwoColumnContainer";
            this.itemContainer24.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer24.BackgroundStyle.PaddingBottom = 2;
            this.itemContainer24.BackgroundStyle.PaddingLeft = 2;
            this.itemContainer24.BackgroundStyle.PaddingRight = 2;
            this.itemContainer24.BackgroundStyle.PaddingTop = 2;
            this.itemContainer24.ItemSpacing = 0;
            this.itemContainer24.Name = "itemContainer24";
            this.itemContainer24.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer25,
            this.itemContainer29});
            // 
            // itemContainer25
            // 
            this.itemContainer25.BackgroundStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.itemContainer25.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemContainer25.BackgroundStyle.BorderRightColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.itemContainer25.BackgroundStyle.BorderRightWidth = 1;
            this.itemContainer25.BackgroundStyle.Class = "RibbonFileMenuColumnOneContainer";
            this.itemContainer25.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer25.BackgroundStyle.PaddingRight = 1;
            this.itemContainer25.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer25.MinimumSize = new System.Drawing.Size(120, 0);
            this.itemContainer25.Name = "itemContainer25";
            this.itemContainer25.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem2,
            this.buttonItem3,
            this.buttonItem4,
            this.buttonItem5,
            this.buttonItem8,
            this.buttonItem9,
            this.buttonItem13,
            this.buttonItem16,
            this.buttonItem17});
            // 
            // buttonItem2
            // 
            this.buttonItem2.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem2.Image = global::Graphing.Properties.Resources.mapInfo_Open_small;
            this.buttonItem2.Name = "buttonItem2";
            this.buttonItem2.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItem2, "buttonItem2");
            // 
            // buttonItem3
            // 
            this.buttonItem3.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem3.Image = global::Graphing.Properties.Resources.openHS;
            this.buttonItem3.Name = "buttonItem3";
            this.buttonItem3.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItem3, "buttonItem3");
            // 
            // buttonItem4
            // 
            this.buttonItem4.BeginGroup = true;
            this.buttonItem4.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem4.Image = global::Graphing.Properties.Resources.openSession;
            this.buttonItem4.Name = "buttonItem4";
            applicationResources.ApplyResources(this.buttonItem4, "buttonItem4");
            // 
            // buttonItem5
            // 
            this.buttonItem5.AutoExpandOnClick = true;
            this.buttonItem5.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem5.Image = global::Graphing.Properties.Resources.saveSession;
            this.buttonItem5.Name = "buttonItem5";
            this.buttonItem5.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer26});
            applicationResources.ApplyResources(this.buttonItem5, "buttonItem5");
            // 
            // itemContainer26
            // 
            this.itemContainer26.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.itemContainer26.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer26.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer26.Name = "itemContainer26";
            this.itemContainer26.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem12,
            this.buttonItem6,
            this.buttonItem7});
            // 
            // labelItem12
            // 
            this.labelItem12.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItem12.BorderType = DevComponents.DotNetBar.eBorderType.DashLine;
            this.labelItem12.Name = "labelItem12";
            applicationResources.ApplyResources(this.labelItem12, "labelItem12");
            // 
            // buttonItem6
            // 
            this.buttonItem6.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem6.Image = global::Graphing.Properties.Resources.ThumbnailView;
            this.buttonItem6.Name = "buttonItem6";
            applicationResources.ApplyResources(this.buttonItem6, "buttonItem6");
            // 
            // buttonItem7
            // 
            this.buttonItem7.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem7.Image = global::Graphing.Properties.Resources.TableLinkSmall;
            this.buttonItem7.Name = "buttonItem7";
            applicationResources.ApplyResources(this.buttonItem7, "buttonItem7");
            // 
            // buttonItem8
            // 
            this.buttonItem8.BeginGroup = true;
            this.buttonItem8.Name = "buttonItem8";
            applicationResources.ApplyResources(this.buttonItem8, "buttonItem8");
            // 
            // buttonItem9
            // 
            this.buttonItem9.AutoExpandOnClick = true;
            this.buttonItem9.BeginGroup = true;
            this.buttonItem9.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem9.Name = "buttonItem9";
            this.buttonItem9.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer27});
            this.buttonItem9.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItem9, "buttonItem9");
            // 
            // itemContainer27
            // 
            this.itemContainer27.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.itemContainer27.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer27.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer27.Name = "itemContainer27";
            this.itemContainer27.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem13,
            this.buttonItem10,
            this.buttonItem11,
            this.buttonItem12});
            // 
            // labelItem13
            // 
            this.labelItem13.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItem13.BorderType = DevComponents.DotNetBar.eBorderType.DashLine;
            this.labelItem13.Name = "labelItem13";
            applicationResources.ApplyResources(this.labelItem13, "labelItem13");
            // 
            // buttonItem10
            // 
            this.buttonItem10.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem10.Image = global::Graphing.Properties.Resources.ExportToMapInfo;
            this.buttonItem10.Name = "buttonItem10";
            applicationResources.ApplyResources(this.buttonItem10, "buttonItem10");
            // 
            // buttonItem11
            // 
            this.buttonItem11.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem11.Image = global::Graphing.Properties.Resources.ExportImage;
            this.buttonItem11.Name = "buttonItem11";
            applicationResources.ApplyResources(this.buttonItem11, "buttonItem11");
            // 
            // buttonItem12
            // 
            this.buttonItem12.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem12.Image = global::Graphing.Properties.Resources.xaml;
            this.buttonItem12.Name = "buttonItem12";
            applicationResources.ApplyResources(this.buttonItem12, "buttonItem12");
            // 
            // buttonItem13
            // 
            this.buttonItem13.AutoExpandOnClick = true;
            this.buttonItem13.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem13.Name = "buttonItem13";
            this.buttonItem13.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainer28});
            this.buttonItem13.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItem13, "buttonItem13");
            // 
            // itemContainer28
            // 
            this.itemContainer28.BackgroundStyle.Class = global::Graphing.Properties.Resources.Empty;
            this.itemContainer28.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer28.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer28.Name = "itemContainer28";
            this.itemContainer28.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem14,
            this.buttonItem14,
            this.buttonItem15});
            // 
            // labelItem14
            // 
            this.labelItem14.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
            this.labelItem14.BorderType = DevComponents.DotNetBar.eBorderType.DashLine;
            this.labelItem14.Name = "labelItem14";
            applicationResources.ApplyResources(this.labelItem14, "labelItem14");
            // 
            // buttonItem14
            // 
            this.buttonItem14.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem14.Image = global::Graphing.Properties.Resources.mapInfo_save_small;
            this.buttonItem14.Name = "buttonItem14";
            applicationResources.ApplyResources(this.buttonItem14, "buttonItem14");
            // 
            // buttonItem15
            // 
            this.buttonItem15.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem15.Image = global::Graphing.Properties.Resources.CVS;
            this.buttonItem15.Name = "buttonItem15";
            applicationResources.ApplyResources(this.buttonItem15, "buttonItem15");
            // 
            // buttonItem16
            // 
            this.buttonItem16.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem16.Image = global::Graphing.Properties.Resources.colour;
            this.buttonItem16.Name = "buttonItem16";
            applicationResources.ApplyResources(this.buttonItem16, "buttonItem16");
            // 
            // buttonItem17
            // 
            this.buttonItem17.BeginGroup = true;
            this.buttonItem17.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem17.Image = global::Graphing.Properties.Resources.CloseFile;
            this.buttonItem17.Name = "buttonItem17";
            this.buttonItem17.SubItemsExpandWidth = 24;
            applicationResources.ApplyResources(this.buttonItem17, "buttonItem17");
            // 
            // itemContainer29
            // 
            this.itemContainer29.BackgroundStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(234)))), ((int)(((byte)(238)))));
            this.itemContainer29.BackgroundStyle.Class = "RibbonFileMenuColumnTwoContainer";
            this.itemContainer29.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.itemContainer29.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainer29.MinimumSize = new System.Drawing.Size(200, 0);
            this.itemContainer29.Name = "itemContainer29";
        }
    }
}
