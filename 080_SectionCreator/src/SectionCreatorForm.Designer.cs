#region Using Directives
using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.Windows;
using Galrono.Windows.Forms;
using Galrono.Windows.Drillhole;

using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.Downhole;
using Galrono.Drillholes.SectionCreator;

// CreateDrillholeCache
using CreateDrillholeCache;


#endregion

namespace SectionCreator
{
    public partial class SectionCreatorForm : UtilityForm
    {
        /// <summary>
        /// Designer-built layout: suspends layout on every container before setting children, then
        /// resumes in one pass; several group boxes share one location and are shown or hidden by
        /// display type.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionCreatorForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageDefine = new System.Windows.Forms.TabPage();
            this.groupBoxPlan = new System.Windows.Forms.GroupBox();
            this.panelUseElevationRange = new System.Windows.Forms.Panel();
            this.textBoxElevationWidth = new System.Windows.Forms.TextBox();
            this.labelElevationWidth = new System.Windows.Forms.Label();
            this.checkBoxDesurveyAll = new System.Windows.Forms.CheckBox();
            this.checkBoxUseElevationRange = new System.Windows.Forms.CheckBox();
            this.textBoxCentralElevation = new System.Windows.Forms.TextBox();
            this.labelCentralElevation = new System.Windows.Forms.Label();
            this.groupBoxDisplayType = new System.Windows.Forms.GroupBox();
            this.buttonLoadSettings = new System.Windows.Forms.Button();
            this.radioButtonHorizontal = new System.Windows.Forms.RadioButton();
            this.radioButtonVertical = new System.Windows.Forms.RadioButton();
            this.groupBoxOutputSection = new System.Windows.Forms.GroupBox();
            this.comboBoxNameSection = new System.Windows.Forms.ComboBox();
            this.labelNameSection = new System.Windows.Forms.Label();
            this.groupBoxEnvelopeHoles = new System.Windows.Forms.GroupBox();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.checkBoxFilter = new System.Windows.Forms.CheckBox();
            this.checkBoxCompleteHoleTraces = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeIntersectionsAtDepth = new System.Windows.Forms.CheckBox();
            this.listBoxEnvelopeHoles = new System.Windows.Forms.ListBox();
            this.groupBoxManualHoleSelection = new System.Windows.Forms.GroupBox();
            this.buttonPopulateFromMapInfo = new System.Windows.Forms.Button();
            this.itemSelectManualHoles = new Galrono.Windows.Forms.ItemSelect();
            this.groupBoxPlanHoles = new System.Windows.Forms.GroupBox();
            this.buttonSelectCollarsFromMapInfo = new System.Windows.Forms.Button();
            this.itemSelectPlanHoles = new Galrono.Windows.Forms.ItemSelect();
            this.groupBoxEnvelope = new System.Windows.Forms.GroupBox();
            this.radioButtonTable = new System.Windows.Forms.RadioButton();
            this.radioButtonManual = new System.Windows.Forms.RadioButton();
            this.panelSectionEnvelopeTable = new System.Windows.Forms.Panel();
            this.buttonTablePopulateFromSelectedLines = new System.Windows.Forms.Button();
            this.itemSelectSectionLines = new Galrono.Windows.Forms.ItemSelect();
            this.panelSectionEnvelopeManual = new System.Windows.Forms.Panel();
            this.towardsLeftRB = new System.Windows.Forms.RadioButton();
            this.towardsRightRB = new System.Windows.Forms.RadioButton();
            this.comboBoxEnvelopeWidth = new System.Windows.Forms.ComboBox();
            this.labelViewDirection = new System.Windows.Forms.Label();
            this.buttonLoadSelectedLine = new System.Windows.Forms.Button();
            this.labelEnvelopeWidth = new System.Windows.Forms.Label();
            this.labelEnvelopeLength = new System.Windows.Forms.Label();
            this.labelEnvelopeOrientation = new System.Windows.Forms.Label();
            this.textBoxEnvelopeLength = new System.Windows.Forms.TextBox();
            this.labelEnvelopeOriginN = new System.Windows.Forms.Label();
            this.textBoxEnvelopeOrientation = new System.Windows.Forms.TextBox();
            this.labelEnvelopeOriginE = new System.Windows.Forms.Label();
            this.textBoxEnvelopeOriginN = new System.Windows.Forms.TextBox();
            this.textBoxEnvelopeOriginE = new System.Windows.Forms.TextBox();
            this.groupBoxDefineBy = new System.Windows.Forms.GroupBox();
            this.radioButtonSelectManual = new System.Windows.Forms.RadioButton();
            this.radioButtonSelectEnvelope = new System.Windows.Forms.RadioButton();
            this.groupBoxOutputPlan = new System.Windows.Forms.GroupBox();
            this.textBoxNamePlan = new System.Windows.Forms.TextBox();
            this.labelOutputPlan = new System.Windows.Forms.Label();
            this.tabPageMultiple = new System.Windows.Forms.TabPage();
            this.groupBoxGenerateMultipleSections = new System.Windows.Forms.GroupBox();
            this.panelMultiSectCreate = new System.Windows.Forms.Panel();
            this.offsetTowardsLeftRB = new System.Windows.Forms.RadioButton();
            this.offsetTowardsRightRB = new System.Windows.Forms.RadioButton();
            this.numericUpDownNumMultiSections = new System.Windows.Forms.NumericUpDown();
            this.labelOptional = new System.Windows.Forms.Label();
            this.textBoxPrefix = new System.Windows.Forms.TextBox();
            this.labelMultiSuffix = new System.Windows.Forms.Label();
            this.labelMultiSectNameSuffix = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelNumMultiSections = new System.Windows.Forms.Label();
            this.labelOffsetMutliSection = new System.Windows.Forms.Label();
            this.textBoxOffsetMultiSection = new System.Windows.Forms.TextBox();
            this.labelOffsetMultiSectionUnits = new System.Windows.Forms.Label();
            this.textBoxOffsetMultiPlan = new System.Windows.Forms.TextBox();
            this.comboBoxMultiSectNameSuffix = new System.Windows.Forms.ComboBox();
            this.comboBoxMultiPlanNameSuffix = new System.Windows.Forms.ComboBox();
            this.checkBoxGenerateMultipleSections = new System.Windows.Forms.CheckBox();
            this.tabPageAnnotate = new System.Windows.Forms.TabPage();
            this.groupBoxTicks = new System.Windows.Forms.GroupBox();
            this.checkBoxDepthTicks = new System.Windows.Forms.CheckBox();
            this.panelDepthTicks = new System.Windows.Forms.Panel();
            this.panelDepthLabels = new System.Windows.Forms.Panel();
            this.textBoxLabelOffset = new System.Windows.Forms.NumericUpDown();
            this.checkBoxShowDistFromPlane = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.labelLabelOffsetUnits = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.comboBoxNthLabel = new System.Windows.Forms.ComboBox();
            this.checkBoxShowLabels = new System.Windows.Forms.CheckBox();
            this.labelDepthIntervalUnit = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxDepthInterval = new System.Windows.Forms.TextBox();
            this.groupBoxScaling = new System.Windows.Forms.GroupBox();
            this.textBoxScale = new System.Windows.Forms.NumericUpDown();
            this.textBoxDefaultLabelSize = new System.Windows.Forms.NumericUpDown();
            this.labelPreferedScale = new System.Windows.Forms.Label();
            this.buttonDefaultTextStyle = new Galrono.Windows.PickFontButton();
            this.labelDefaultTextStyle = new System.Windows.Forms.Label();
            this.labelDefaultLabelSize = new System.Windows.Forms.Label();
            this.groupBoxLabels = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonTrenchBottomIntersectLabel = new System.Windows.Forms.Button();
            this.imageListTabs = new System.Windows.Forms.ImageList(this.components);
            this.buttonTrenchTopIntersectLabel = new System.Windows.Forms.Button();
            this.buttonTrenchCollarLabel = new System.Windows.Forms.Button();
            this.buttonTrenchBottomLabel = new System.Windows.Forms.Button();
            this.checkBoxShowDepthIntersectionSymbol = new System.Windows.Forms.CheckBox();
            this.buttonBottomIntersectLabel = new System.Windows.Forms.Button();
            this.checkBoxBottomIntersect = new System.Windows.Forms.CheckBox();
            this.buttonTopIntersectLabel = new System.Windows.Forms.Button();
            this.checkBoxTopIntersect = new System.Windows.Forms.CheckBox();
            this.buttonCollarLabel = new System.Windows.Forms.Button();
            this.buttonBottomLabel = new System.Windows.Forms.Button();
            this.checkBoxBottomLabel = new System.Windows.Forms.CheckBox();
            this.checkBoxCollarLabel = new System.Windows.Forms.CheckBox();
            this.tabPageDownholeData = new System.Windows.Forms.TabPage();
            this.groupBoxDownholeDataDisplay = new System.Windows.Forms.GroupBox();
            this.labelDownholeData = new System.Windows.Forms.Label();
            this.itemSelectDownholeTables = new Galrono.Windows.Forms.ItemSelect();
            this.comboBoxDownholeDisplay = new System.Windows.Forms.ComboBox();
            this.checkBoxDownholeDisplay = new System.Windows.Forms.CheckBox();
            this.tabPageSurfaces = new System.Windows.Forms.TabPage();
            this.groupBoxOtherSurface = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panelOtherSurfaceOptions = new System.Windows.Forms.Panel();
            this.panelSurfaceOffset = new System.Windows.Forms.Panel();
            this.radioButtonAutoOffset = new System.Windows.Forms.RadioButton();
            this.radioButtonSpecifyOffset = new System.Windows.Forms.RadioButton();
            this.textBoxSurfaceOffset = new System.Windows.Forms.TextBox();
            this.panelSurfaceScale = new System.Windows.Forms.Panel();
            this.radioButtonAutoScale = new System.Windows.Forms.RadioButton();
            this.radioButtonSpecifyScale = new System.Windows.Forms.RadioButton();
            this.textBoxSurfaceScale = new System.Windows.Forms.TextBox();
            this.panelSurfacePosition = new System.Windows.Forms.Panel();
            this.radioButtonAbsolutePosition = new System.Windows.Forms.RadioButton();
            this.radioButtonRelativePosition = new System.Windows.Forms.RadioButton();
            this.buttonStyle = new System.Windows.Forms.Button();
            this.labelSurfaceOptions = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.checkedListBoxSurfaces = new System.Windows.Forms.CheckedListBox();
            this.groupBoxTopo = new System.Windows.Forms.GroupBox();
            this.buttonTopoLineStyle = new System.Windows.Forms.Button();
            this.label28 = new System.Windows.Forms.Label();
            this.checkBoxTopoLine = new System.Windows.Forms.CheckBox();
            this.contextMenuStripExisting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonGenerate = new System.Windows.Forms.Button();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.labelStatus = new System.Windows.Forms.Label();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.buttonOptions = new System.Windows.Forms.Button();
            this.crtRefresh = new CreateDrillholeCache.CacheRefreshToggleButton();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageDefine.SuspendLayout();
            this.groupBoxPlan.SuspendLayout();
            this.panelUseElevationRange.SuspendLayout();
            this.groupBoxDisplayType.SuspendLayout();
            this.groupBoxOutputSection.SuspendLayout();
            this.groupBoxEnvelopeHoles.SuspendLayout();
            this.groupBoxManualHoleSelection.SuspendLayout();
            this.groupBoxPlanHoles.SuspendLayout();
            this.groupBoxEnvelope.SuspendLayout();
            this.panelSectionEnvelopeTable.SuspendLayout();
            this.panelSectionEnvelopeManual.SuspendLayout();
            this.groupBoxDefineBy.SuspendLayout();
            this.groupBoxOutputPlan.SuspendLayout();
            this.tabPageMultiple.SuspendLayout();
            this.groupBoxGenerateMultipleSections.SuspendLayout();
            this.panelMultiSectCreate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumMultiSections)).BeginInit();
            this.tabPageAnnotate.SuspendLayout();
            this.groupBoxTicks.SuspendLayout();
            this.panelDepthTicks.SuspendLayout();
            this.panelDepthLabels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLabelOffset)).BeginInit();
            this.groupBoxScaling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDefaultLabelSize)).BeginInit();
            this.groupBoxLabels.SuspendLayout();
            this.tabPageDownholeData.SuspendLayout();
            this.groupBoxDownholeDataDisplay.SuspendLayout();
            this.tabPageSurfaces.SuspendLayout();
            this.groupBoxOtherSurface.SuspendLayout();
            this.panelOtherSurfaceOptions.SuspendLayout();
            this.panelSurfaceOffset.SuspendLayout();
            this.panelSurfaceScale.SuspendLayout();
            this.panelSurfacePosition.SuspendLayout();
            this.groupBoxTopo.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageDefine);
            this.tabControl.Controls.Add(this.tabPageMultiple);
            this.tabControl.Controls.Add(this.tabPageAnnotate);
            this.tabControl.Controls.Add(this.tabPageDownholeData);
            this.tabControl.Controls.Add(this.tabPageSurfaces);
            this.tabControl.ImageList = this.imageListTabs;
            this.tabControl.Location = new System.Drawing.Point(12, 37);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(640, 301);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageDefine
            // 
            this.tabPageDefine.Controls.Add(this.groupBoxPlan);
            this.tabPageDefine.Controls.Add(this.groupBoxDisplayType);
            this.tabPageDefine.Controls.Add(this.groupBoxOutputSection);
            this.tabPageDefine.Controls.Add(this.groupBoxEnvelopeHoles);
            this.tabPageDefine.Controls.Add(this.groupBoxManualHoleSelection);
            this.tabPageDefine.Controls.Add(this.groupBoxPlanHoles);
            this.tabPageDefine.Controls.Add(this.groupBoxEnvelope);
            this.tabPageDefine.Controls.Add(this.groupBoxDefineBy);
            this.tabPageDefine.Controls.Add(this.groupBoxOutputPlan);
            this.tabPageDefine.ImageIndex = 3;
            this.tabPageDefine.Location = new System.Drawing.Point(4, 27);
            this.tabPageDefine.Name = "tabPageDefine";
            this.tabPageDefine.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDefine.Size = new System.Drawing.Size(632, 270);
            this.tabPageDefine.TabIndex = 6;
            this.tabPageDefine.Text = "Define";
            this.tabPageDefine.UseVisualStyleBackColor = true;
            // 
            // groupBoxPlan
            // 
            this.groupBoxPlan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxPlan.Controls.Add(this.panelUseElevationRange);
            this.groupBoxPlan.Controls.Add(this.checkBoxDesurveyAll);
            this.groupBoxPlan.Controls.Add(this.checkBoxUseElevationRange);
            this.groupBoxPlan.Controls.Add(this.textBoxCentralElevation);
            this.groupBoxPlan.Controls.Add(this.labelCentralElevation);
            this.groupBoxPlan.Location = new System.Drawing.Point(160, 6);
            this.groupBoxPlan.Name = "groupBoxPlan";
            this.groupBoxPlan.Size = new System.Drawing.Size(247, 248);
            this.groupBoxPlan.TabIndex = 67;
            this.groupBoxPlan.TabStop = false;
            this.groupBoxPlan.Text = "Plan Options";
            this.groupBoxPlan.Visible = false;
            this.groupBoxPlan.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxPlan_Validating);
            // 
            // panelUseElevationRange
            // 
            this.panelUseElevationRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUseElevationRange.Controls.Add(this.textBoxElevationWidth);
            this.panelUseElevationRange.Controls.Add(this.labelElevationWidth);
            this.panelUseElevationRange.Enabled = false;
            this.panelUseElevationRange.Location = new System.Drawing.Point(26, 56);
            this.panelUseElevationRange.Name = "panelUseElevationRange";
            this.panelUseElevationRange.Size = new System.Drawing.Size(217, 44);
            this.panelUseElevationRange.TabIndex = 73;
            // 
            // textBoxElevationWidth
            // 
            this.textBoxElevationWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxElevationWidth.Location = new System.Drawing.Point(124, 8);
            this.textBoxElevationWidth.Name = "textBoxElevationWidth";
            this.textBoxElevationWidth.Size = new System.Drawing.Size(70, 20);
            this.textBoxElevationWidth.TabIndex = 1;
            // 
            // labelElevationWidth
            // 
            this.labelElevationWidth.AutoSize = true;
            this.labelElevationWidth.Location = new System.Drawing.Point(5, 11);
            this.labelElevationWidth.Name = "labelElevationWidth";
            this.labelElevationWidth.Size = new System.Drawing.Size(101, 13);
            this.labelElevationWidth.TabIndex = 71;
            this.labelElevationWidth.Text = "Envelope height (m)";
            this.labelElevationWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // checkBoxDesurveyAll
            // 
            this.checkBoxDesurveyAll.AutoSize = true;
            this.checkBoxDesurveyAll.Location = new System.Drawing.Point(12, 203);
            this.checkBoxDesurveyAll.Name = "checkBoxDesurveyAll";
            this.checkBoxDesurveyAll.Size = new System.Drawing.Size(147, 17);
            this.checkBoxDesurveyAll.TabIndex = 66;
            this.checkBoxDesurveyAll.Text = "Include all downhole data";
            this._toolTip.SetToolTip(this.checkBoxDesurveyAll, "Slower but required for displaying downhole data");
            this.checkBoxDesurveyAll.UseVisualStyleBackColor = true;
            this.checkBoxDesurveyAll.Visible = false;
            this.checkBoxDesurveyAll.CheckedChanged += new System.EventHandler(this.checkBoxDesurveyAll_CheckedChanged);
            // 
            // checkBoxUseElevationRange
            // 
            this.checkBoxUseElevationRange.AutoSize = true;
            this.checkBoxUseElevationRange.Location = new System.Drawing.Point(9, 67);
            this.checkBoxUseElevationRange.Name = "checkBoxUseElevationRange";
            this.checkBoxUseElevationRange.Size = new System.Drawing.Size(15, 14);
            this.checkBoxUseElevationRange.TabIndex = 67;
            this.checkBoxUseElevationRange.UseVisualStyleBackColor = true;
            this.checkBoxUseElevationRange.CheckedChanged += new System.EventHandler(this.checkBoxUseElevationRange_CheckedChanged);
            // 
            // textBoxCentralElevation
            // 
            this.textBoxCentralElevation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCentralElevation.Location = new System.Drawing.Point(150, 26);
            this.textBoxCentralElevation.Name = "textBoxCentralElevation";
            this.textBoxCentralElevation.Size = new System.Drawing.Size(70, 20);
            this.textBoxCentralElevation.TabIndex = 0;
            this.textBoxCentralElevation.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxCentralElevation_Validating);
            // 
            // labelCentralElevation
            // 
            this.labelCentralElevation.AutoSize = true;
            this.labelCentralElevation.Location = new System.Drawing.Point(31, 29);
            this.labelCentralElevation.Name = "labelCentralElevation";
            this.labelCentralElevation.Size = new System.Drawing.Size(103, 13);
            this.labelCentralElevation.TabIndex = 69;
            this.labelCentralElevation.Text = "Central elevation (m)";
            this.labelCentralElevation.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBoxDisplayType
            // 
            this.groupBoxDisplayType.Controls.Add(this.buttonLoadSettings);
            this.groupBoxDisplayType.Controls.Add(this.radioButtonHorizontal);
            this.groupBoxDisplayType.Controls.Add(this.radioButtonVertical);
            this.groupBoxDisplayType.Location = new System.Drawing.Point(6, 6);
            this.groupBoxDisplayType.Name = "groupBoxDisplayType";
            this.groupBoxDisplayType.Size = new System.Drawing.Size(148, 103);
            this.groupBoxDisplayType.TabIndex = 0;
            this.groupBoxDisplayType.TabStop = false;
            this.groupBoxDisplayType.Text = "Display Type";
            this.groupBoxDisplayType.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxDisplayType_Validating);
            // 
            // buttonLoadSettings
            // 
            this.buttonLoadSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLoadSettings.ImageIndex = 0;
            this.buttonLoadSettings.ImageList = this._imageList;
            this.buttonLoadSettings.Location = new System.Drawing.Point(9, 72);
            this.buttonLoadSettings.Name = "buttonLoadSettings";
            this.buttonLoadSettings.Size = new System.Drawing.Size(133, 23);
            this.buttonLoadSettings.TabIndex = 2;
            this.buttonLoadSettings.Text = "Load Parameters...";
            this.buttonLoadSettings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonLoadSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonLoadSettings.UseVisualStyleBackColor = true;
            this.buttonLoadSettings.Click += new System.EventHandler(this.buttonLoadSettings_Click);
            // 
            // radioButtonHorizontal
            // 
            this.radioButtonHorizontal.Image = global::SectionCreator.Properties.Resources.collar;
            this.radioButtonHorizontal.Location = new System.Drawing.Point(29, 45);
            this.radioButtonHorizontal.Name = "radioButtonHorizontal";
            this.radioButtonHorizontal.Size = new System.Drawing.Size(86, 24);
            this.radioButtonHorizontal.TabIndex = 1;
            this.radioButtonHorizontal.Text = "Plan";
            this.radioButtonHorizontal.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._toolTip.SetToolTip(this.radioButtonHorizontal, "Horizontal Plan");
            this.radioButtonHorizontal.UseVisualStyleBackColor = true;
            this.radioButtonHorizontal.CheckedChanged += new System.EventHandler(this.displayType_CheckedChanged);
            // 
            // radioButtonVertical
            // 
            this.radioButtonVertical.Image = global::SectionCreator.Properties.Resources.Sect18;
            this.radioButtonVertical.Location = new System.Drawing.Point(29, 19);
            this.radioButtonVertical.Name = "radioButtonVertical";
            this.radioButtonVertical.Size = new System.Drawing.Size(90, 24);
            this.radioButtonVertical.TabIndex = 0;
            this.radioButtonVertical.Text = "Section";
            this.radioButtonVertical.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._toolTip.SetToolTip(this.radioButtonVertical, "Vertical Section");
            this.radioButtonVertical.UseVisualStyleBackColor = true;
            this.radioButtonVertical.CheckedChanged += new System.EventHandler(this.displayType_CheckedChanged);
            // 
            // groupBoxOutputSection
            // 
            this.groupBoxOutputSection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxOutputSection.Controls.Add(this.comboBoxNameSection);
            this.groupBoxOutputSection.Controls.Add(this.labelNameSection);
            this.groupBoxOutputSection.Location = new System.Drawing.Point(6, 191);
            this.groupBoxOutputSection.Name = "groupBoxOutputSection";
            this.groupBoxOutputSection.Size = new System.Drawing.Size(147, 63);
            this.groupBoxOutputSection.TabIndex = 2;
            this.groupBoxOutputSection.TabStop = false;
            this.groupBoxOutputSection.Text = "Output";
            this.groupBoxOutputSection.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxOutput_Validating);
            // 
            // comboBoxNameSection
            // 
            this.comboBoxNameSection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxNameSection.DropDownWidth = 220;
            this.comboBoxNameSection.FormattingEnabled = true;
            this.comboBoxNameSection.Items.AddRange(new object[] {
            "\"Some Name\" from field \"X\"",
            "\"Some Other Name\" form field \"Y\"",
            "\"Or something else\" from field \"Z\"",
            "(loaded from selected line if has fields)"});
            this.comboBoxNameSection.Location = new System.Drawing.Point(6, 34);
            this.comboBoxNameSection.Name = "comboBoxNameSection";
            this.comboBoxNameSection.Size = new System.Drawing.Size(124, 21);
            this.comboBoxNameSection.TabIndex = 0;
            this.comboBoxNameSection.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxNameSection_KeyPress);
            // 
            // labelNameSection
            // 
            this.labelNameSection.AutoSize = true;
            this.labelNameSection.Location = new System.Drawing.Point(6, 16);
            this.labelNameSection.Name = "labelNameSection";
            this.labelNameSection.Size = new System.Drawing.Size(72, 13);
            this.labelNameSection.TabIndex = 35;
            this.labelNameSection.Text = "Section name";
            // 
            // groupBoxEnvelopeHoles
            // 
            this.groupBoxEnvelopeHoles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxEnvelopeHoles.Controls.Add(this.buttonFilter);
            this.groupBoxEnvelopeHoles.Controls.Add(this.checkBoxFilter);
            this.groupBoxEnvelopeHoles.Controls.Add(this.checkBoxCompleteHoleTraces);
            this.groupBoxEnvelopeHoles.Controls.Add(this.checkBoxIncludeIntersectionsAtDepth);
            this.groupBoxEnvelopeHoles.Controls.Add(this.listBoxEnvelopeHoles);
            this.groupBoxEnvelopeHoles.Location = new System.Drawing.Point(413, 6);
            this.groupBoxEnvelopeHoles.Name = "groupBoxEnvelopeHoles";
            this.groupBoxEnvelopeHoles.Size = new System.Drawing.Size(213, 248);
            this.groupBoxEnvelopeHoles.TabIndex = 4;
            this.groupBoxEnvelopeHoles.TabStop = false;
            this.groupBoxEnvelopeHoles.Text = "Select Collars to Display";
            this.groupBoxEnvelopeHoles.Visible = false;
            this.groupBoxEnvelopeHoles.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxEnvelopeHoles_Validating);
            // 
            // buttonFilter
            // 
            this.buttonFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFilter.Enabled = false;
            this.buttonFilter.Image = global::SectionCreator.Properties.Resources.Filter2HS;
            this.buttonFilter.Location = new System.Drawing.Point(169, 17);
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.Size = new System.Drawing.Size(28, 23);
            this.buttonFilter.TabIndex = 1;
            this._toolTip.SetToolTip(this.buttonFilter, "Edit filter");
            this.buttonFilter.UseVisualStyleBackColor = true;
            this.buttonFilter.Click += new System.EventHandler(this.buttonFilter_Click);
            // 
            // checkBoxFilter
            // 
            this.checkBoxFilter.AutoSize = true;
            this.checkBoxFilter.Location = new System.Drawing.Point(8, 21);
            this.checkBoxFilter.Name = "checkBoxFilter";
            this.checkBoxFilter.Size = new System.Drawing.Size(121, 17);
            this.checkBoxFilter.TabIndex = 0;
            this.checkBoxFilter.Text = "Filter available holes";
            this.checkBoxFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBoxFilter.UseVisualStyleBackColor = true;
            this.checkBoxFilter.CheckedChanged += new System.EventHandler(this.checkBoxFilter_CheckedChanged);
            // 
            // checkBoxCompleteHoleTraces
            // 
            this.checkBoxCompleteHoleTraces.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxCompleteHoleTraces.AutoSize = true;
            this.checkBoxCompleteHoleTraces.Location = new System.Drawing.Point(8, 203);
            this.checkBoxCompleteHoleTraces.Name = "checkBoxCompleteHoleTraces";
            this.checkBoxCompleteHoleTraces.Size = new System.Drawing.Size(161, 17);
            this.checkBoxCompleteHoleTraces.TabIndex = 3;
            this.checkBoxCompleteHoleTraces.Text = "Display complete hole traces";
            this._toolTip.SetToolTip(this.checkBoxCompleteHoleTraces, "Don’t terminate at envelope");
            this.checkBoxCompleteHoleTraces.UseVisualStyleBackColor = true;
            this.checkBoxCompleteHoleTraces.CheckedChanged += new System.EventHandler(this.checkBoxCompleteHoleTraces_CheckedChanged);
            // 
            // checkBoxIncludeIntersectionsAtDepth
            // 
            this.checkBoxIncludeIntersectionsAtDepth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxIncludeIntersectionsAtDepth.AutoSize = true;
            this.checkBoxIncludeIntersectionsAtDepth.Location = new System.Drawing.Point(8, 225);
            this.checkBoxIncludeIntersectionsAtDepth.Name = "checkBoxIncludeIntersectionsAtDepth";
            this.checkBoxIncludeIntersectionsAtDepth.Size = new System.Drawing.Size(180, 17);
            this.checkBoxIncludeIntersectionsAtDepth.TabIndex = 4;
            this.checkBoxIncludeIntersectionsAtDepth.Text = "Show holes intersecting at depth";
            this._toolTip.SetToolTip(this.checkBoxIncludeIntersectionsAtDepth, "Include holes that intersect the envelope at depth");
            this.checkBoxIncludeIntersectionsAtDepth.UseVisualStyleBackColor = true;
            this.checkBoxIncludeIntersectionsAtDepth.CheckedChanged += new System.EventHandler(this.checkBoxIncludeIntersectionsAtDepth_CheckedChanged);
            // 
            // listBoxEnvelopeHoles
            // 
            this.listBoxEnvelopeHoles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxEnvelopeHoles.FormattingEnabled = true;
            this.listBoxEnvelopeHoles.Location = new System.Drawing.Point(8, 47);
            this.listBoxEnvelopeHoles.Name = "listBoxEnvelopeHoles";
            this.listBoxEnvelopeHoles.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listBoxEnvelopeHoles.Size = new System.Drawing.Size(199, 147);
            this.listBoxEnvelopeHoles.TabIndex = 2;
            // 
            // groupBoxManualHoleSelection
            // 
            this.groupBoxManualHoleSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxManualHoleSelection.Controls.Add(this.buttonPopulateFromMapInfo);
            this.groupBoxManualHoleSelection.Controls.Add(this.itemSelectManualHoles);
            this.groupBoxManualHoleSelection.Location = new System.Drawing.Point(413, 6);
            this.groupBoxManualHoleSelection.Name = "groupBoxManualHoleSelection";
            this.groupBoxManualHoleSelection.Size = new System.Drawing.Size(213, 248);
            this.groupBoxManualHoleSelection.TabIndex = 65;
            this.groupBoxManualHoleSelection.TabStop = false;
            this.groupBoxManualHoleSelection.Text = "Select Collars to Display";
            this.groupBoxManualHoleSelection.Visible = false;
            this.groupBoxManualHoleSelection.VisibleChanged += new System.EventHandler(this.groupBoxManualHoleSelection_VisibleChanged);
            this.groupBoxManualHoleSelection.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxManualHoleSelection_Validating);
            // 
            // buttonPopulateFromMapInfo
            // 
            this.buttonPopulateFromMapInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPopulateFromMapInfo.Image = global::SectionCreator.Properties.Resources.SelectFromMapInfo;
            this.buttonPopulateFromMapInfo.Location = new System.Drawing.Point(8, 19);
            this.buttonPopulateFromMapInfo.Name = "buttonPopulateFromMapInfo";
            this.buttonPopulateFromMapInfo.Size = new System.Drawing.Size(199, 27);
            this.buttonPopulateFromMapInfo.TabIndex = 0;
            this.buttonPopulateFromMapInfo.Text = "Load MapInfo Selection";
            this.buttonPopulateFromMapInfo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonPopulateFromMapInfo.UseVisualStyleBackColor = true;
            this.buttonPopulateFromMapInfo.Click += new System.EventHandler(this.buttonPopulateFromMapInfo_Click);
            // 
            // itemSelectManualHoles
            // 
            this.itemSelectManualHoles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.itemSelectManualHoles.ItemDisplayMember = "";
            this.itemSelectManualHoles.Location = new System.Drawing.Point(1, 52);
            this.itemSelectManualHoles.Margin = new System.Windows.Forms.Padding(4);
            this.itemSelectManualHoles.Name = "itemSelectManualHoles";
            this.itemSelectManualHoles.Selected_SelectedItem = null;
            this.itemSelectManualHoles.SelectedItems = new object[0];
            this.itemSelectManualHoles.SelectedLabel = "Selected";
            this.itemSelectManualHoles.Size = new System.Drawing.Size(211, 196);
            this.itemSelectManualHoles.TabIndex = 1;
            this.itemSelectManualHoles.UnSelected_SelectedItem = null;
            this.itemSelectManualHoles.UnSelectedItems = new object[0];
            this.itemSelectManualHoles.UnSelectedLabel = "Available";
            this.itemSelectManualHoles.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.ItemSelected_DoubleClick);
            this.itemSelectManualHoles.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.ItemUnSelected_DoubleClick);
            // 
            // groupBoxPlanHoles
            // 
            this.groupBoxPlanHoles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxPlanHoles.Controls.Add(this.buttonSelectCollarsFromMapInfo);
            this.groupBoxPlanHoles.Controls.Add(this.itemSelectPlanHoles);
            this.groupBoxPlanHoles.Location = new System.Drawing.Point(413, 6);
            this.groupBoxPlanHoles.Name = "groupBoxPlanHoles";
            this.groupBoxPlanHoles.Size = new System.Drawing.Size(213, 248);
            this.groupBoxPlanHoles.TabIndex = 70;
            this.groupBoxPlanHoles.TabStop = false;
            this.groupBoxPlanHoles.Text = "Holes to Show in Plan";
            this.groupBoxPlanHoles.Visible = false;
            this.groupBoxPlanHoles.VisibleChanged += new System.EventHandler(this.groupBoxPlanHoles_VisibleChanged);
            this.groupBoxPlanHoles.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxPlanHoles_Validating);
            // 
            // buttonSelectCollarsFromMapInfo
            // 
            this.buttonSelectCollarsFromMapInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelectCollarsFromMapInfo.Image = global::SectionCreator.Properties.Resources.SelectFromMapInfo;
            this.buttonSelectCollarsFromMapInfo.Location = new System.Drawing.Point(8, 19);
            this.buttonSelectCollarsFromMapInfo.Name = "buttonSelectCollarsFromMapInfo";
            this.buttonSelectCollarsFromMapInfo.Size = new System.Drawing.Size(199, 27);
            this.buttonSelectCollarsFromMapInfo.TabIndex = 0;
            this.buttonSelectCollarsFromMapInfo.Text = "Load MapInfo Selection";
            this.buttonSelectCollarsFromMapInfo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._toolTip.SetToolTip(this.buttonSelectCollarsFromMapInfo, "Populate from MapInfo selection");
            this.buttonSelectCollarsFromMapInfo.UseVisualStyleBackColor = true;
            this.buttonSelectCollarsFromMapInfo.Click += new System.EventHandler(this.buttonSelectCollarsFromMapInfo_Click);
            // 
            // itemSelectPlanHoles
            // 
            this.itemSelectPlanHoles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.itemSelectPlanHoles.ItemDisplayMember = "";
            this.itemSelectPlanHoles.Location = new System.Drawing.Point(1, 52);
            this.itemSelectPlanHoles.Margin = new System.Windows.Forms.Padding(4);
            this.itemSelectPlanHoles.Name = "itemSelectPlanHoles";
            this.itemSelectPlanHoles.Selected_SelectedItem = null;
            this.itemSelectPlanHoles.SelectedItems = new object[0];
            this.itemSelectPlanHoles.SelectedLabel = "Selected";
            this.itemSelectPlanHoles.Size = new System.Drawing.Size(211, 196);
            this.itemSelectPlanHoles.TabIndex = 1;
            this.itemSelectPlanHoles.UnSelected_SelectedItem = null;
            this.itemSelectPlanHoles.UnSelectedItems = new object[0];
            this.itemSelectPlanHoles.UnSelectedLabel = "Available";
            this.itemSelectPlanHoles.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.ItemSelected_DoubleClick);
            this.itemSelectPlanHoles.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.ItemUnSelected_DoubleClick);
            // 
            // groupBoxEnvelope
            // 
            this.groupBoxEnvelope.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxEnvelope.Controls.Add(this.radioButtonTable);
            this.groupBoxEnvelope.Controls.Add(this.radioButtonManual);
            this.groupBoxEnvelope.Controls.Add(this.panelSectionEnvelopeTable);
            this.groupBoxEnvelope.Controls.Add(this.panelSectionEnvelopeManual);
            this.groupBoxEnvelope.Location = new System.Drawing.Point(160, 6);
            this.groupBoxEnvelope.Name = "groupBoxEnvelope";
            this.groupBoxEnvelope.Size = new System.Drawing.Size(247, 248);
            this.groupBoxEnvelope.TabIndex = 3;
            this.groupBoxEnvelope.TabStop = false;
            this.groupBoxEnvelope.Text = "Section Envelope";
            this.groupBoxEnvelope.Visible = false;
            this.groupBoxEnvelope.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxEnvelope_Validating);
            // 
            // radioButtonTable
            // 
            this.radioButtonTable.AutoSize = true;
            this.radioButtonTable.Location = new System.Drawing.Point(138, 19);
            this.radioButtonTable.Name = "radioButtonTable";
            this.radioButtonTable.Size = new System.Drawing.Size(52, 17);
            this.radioButtonTable.TabIndex = 15;
            this.radioButtonTable.Text = "Table";
            this.radioButtonTable.UseVisualStyleBackColor = true;
            // 
            // radioButtonManual
            // 
            this.radioButtonManual.AutoSize = true;
            this.radioButtonManual.Checked = true;
            this.radioButtonManual.Location = new System.Drawing.Point(24, 19);
            this.radioButtonManual.Name = "radioButtonManual";
            this.radioButtonManual.Size = new System.Drawing.Size(60, 17);
            this.radioButtonManual.TabIndex = 14;
            this.radioButtonManual.TabStop = true;
            this.radioButtonManual.Text = "Manual";
            this.radioButtonManual.UseVisualStyleBackColor = true;
            this.radioButtonManual.CheckedChanged += new System.EventHandler(this.radioButtonManual_CheckedChanged);
            // 
            // panelSectionEnvelopeTable
            // 
            this.panelSectionEnvelopeTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelSectionEnvelopeTable.Controls.Add(this.buttonTablePopulateFromSelectedLines);
            this.panelSectionEnvelopeTable.Controls.Add(this.itemSelectSectionLines);
            this.panelSectionEnvelopeTable.Location = new System.Drawing.Point(3, 41);
            this.panelSectionEnvelopeTable.Name = "panelSectionEnvelopeTable";
            this.panelSectionEnvelopeTable.Size = new System.Drawing.Size(238, 201);
            this.panelSectionEnvelopeTable.TabIndex = 16;
            this.panelSectionEnvelopeTable.Visible = false;
            // 
            // buttonTablePopulateFromSelectedLines
            // 
            this.buttonTablePopulateFromSelectedLines.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTablePopulateFromSelectedLines.Image = global::SectionCreator.Properties.Resources.Section16;
            this.buttonTablePopulateFromSelectedLines.Location = new System.Drawing.Point(0, 8);
            this.buttonTablePopulateFromSelectedLines.Name = "buttonTablePopulateFromSelectedLines";
            this.buttonTablePopulateFromSelectedLines.Size = new System.Drawing.Size(239, 27);
            this.buttonTablePopulateFromSelectedLines.TabIndex = 4;
            this.buttonTablePopulateFromSelectedLines.Text = "Populate from Selected Section Line(s)";
            this.buttonTablePopulateFromSelectedLines.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonTablePopulateFromSelectedLines.UseVisualStyleBackColor = true;
            this.buttonTablePopulateFromSelectedLines.Click += new System.EventHandler(this.buttonTablePopulateFromSelectedLines_Click);
            // 
            // itemSelectSectionLines
            // 
            this.itemSelectSectionLines.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.itemSelectSectionLines.ItemDisplayMember = "";
            this.itemSelectSectionLines.Location = new System.Drawing.Point(6, 43);
            this.itemSelectSectionLines.Margin = new System.Windows.Forms.Padding(4);
            this.itemSelectSectionLines.Name = "itemSelectSectionLines";
            this.itemSelectSectionLines.Selected_SelectedItem = null;
            this.itemSelectSectionLines.SelectedItems = new object[0];
            this.itemSelectSectionLines.SelectedLabel = "Selected:";
            this.itemSelectSectionLines.Size = new System.Drawing.Size(229, 151);
            this.itemSelectSectionLines.TabIndex = 3;
            this.itemSelectSectionLines.UnSelected_SelectedItem = null;
            this.itemSelectSectionLines.UnSelectedItems = new object[0];
            this.itemSelectSectionLines.UnSelectedLabel = "Unselected:";
            this.itemSelectSectionLines.ItemSelected += new System.ComponentModel.CancelEventHandler(this.itemSelectSectionLines_ItemSelected);
            this.itemSelectSectionLines.ItemUnSelected += new System.ComponentModel.CancelEventHandler(this.itemSelectSectionLines_ItemUnSelected);
            // 
            // panelSectionEnvelopeManual
            // 
            this.panelSectionEnvelopeManual.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelSectionEnvelopeManual.Controls.Add(this.towardsLeftRB);
            this.panelSectionEnvelopeManual.Controls.Add(this.towardsRightRB);
            this.panelSectionEnvelopeManual.Controls.Add(this.comboBoxEnvelopeWidth);
            this.panelSectionEnvelopeManual.Controls.Add(this.labelViewDirection);
            this.panelSectionEnvelopeManual.Controls.Add(this.buttonLoadSelectedLine);
            this.panelSectionEnvelopeManual.Controls.Add(this.labelEnvelopeWidth);
            this.panelSectionEnvelopeManual.Controls.Add(this.labelEnvelopeLength);
            this.panelSectionEnvelopeManual.Controls.Add(this.labelEnvelopeOrientation);
            this.panelSectionEnvelopeManual.Controls.Add(this.textBoxEnvelopeLength);
            this.panelSectionEnvelopeManual.Controls.Add(this.labelEnvelopeOriginN);
            this.panelSectionEnvelopeManual.Controls.Add(this.textBoxEnvelopeOrientation);
            this.panelSectionEnvelopeManual.Controls.Add(this.labelEnvelopeOriginE);
            this.panelSectionEnvelopeManual.Controls.Add(this.textBoxEnvelopeOriginN);
            this.panelSectionEnvelopeManual.Controls.Add(this.textBoxEnvelopeOriginE);
            this.panelSectionEnvelopeManual.Location = new System.Drawing.Point(2, 41);
            this.panelSectionEnvelopeManual.Name = "panelSectionEnvelopeManual";
            this.panelSectionEnvelopeManual.Size = new System.Drawing.Size(239, 202);
            this.panelSectionEnvelopeManual.TabIndex = 13;
            // 
            // towardsLeftRB
            // 
            this.towardsLeftRB.AutoSize = true;
            this.towardsLeftRB.Location = new System.Drawing.Point(193, 168);
            this.towardsLeftRB.Name = "towardsLeftRB";
            this.towardsLeftRB.Size = new System.Drawing.Size(43, 17);
            this.towardsLeftRB.TabIndex = 14;
            this.towardsLeftRB.Text = "Left";
            this.towardsLeftRB.UseVisualStyleBackColor = true;
            this.towardsLeftRB.CheckedChanged += new System.EventHandler(this.viewDirectionRadioButton_clickChanged);
            // 
            // towardsRightRB
            // 
            this.towardsRightRB.AutoSize = true;
            this.towardsRightRB.Checked = true;
            this.towardsRightRB.Location = new System.Drawing.Point(134, 168);
            this.towardsRightRB.Name = "towardsRightRB";
            this.towardsRightRB.Size = new System.Drawing.Size(50, 17);
            this.towardsRightRB.TabIndex = 13;
            this.towardsRightRB.TabStop = true;
            this.towardsRightRB.Text = "Right";
            this.towardsRightRB.UseVisualStyleBackColor = true;
            this.towardsRightRB.CheckedChanged += new System.EventHandler(this.viewDirectionRadioButton_clickChanged);
            // 
            // comboBoxEnvelopeWidth
            // 
            this.comboBoxEnvelopeWidth.DropDownWidth = 220;
            this.comboBoxEnvelopeWidth.FormattingEnabled = true;
            this.comboBoxEnvelopeWidth.Items.AddRange(new object[] {
            "Assign from \"XYZ\" field",
            "Assign from \"ABC\" field"});
            this.comboBoxEnvelopeWidth.Location = new System.Drawing.Point(135, 41);
            this.comboBoxEnvelopeWidth.Name = "comboBoxEnvelopeWidth";
            this.comboBoxEnvelopeWidth.Size = new System.Drawing.Size(100, 21);
            this.comboBoxEnvelopeWidth.TabIndex = 1;
            this.comboBoxEnvelopeWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.validate_OnKeyPressEnter);
            this.comboBoxEnvelopeWidth.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxEnvelope_Validating);
            // 
            // labelViewDirection
            // 
            this.labelViewDirection.Location = new System.Drawing.Point(16, 171);
            this.labelViewDirection.Name = "labelViewDirection";
            this.labelViewDirection.Size = new System.Drawing.Size(118, 14);
            this.labelViewDirection.TabIndex = 12;
            this.labelViewDirection.Text = "View direction towards";
            this.labelViewDirection.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // buttonLoadSelectedLine
            // 
            this.buttonLoadSelectedLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonLoadSelectedLine.Image = global::SectionCreator.Properties.Resources.Section16;
            this.buttonLoadSelectedLine.Location = new System.Drawing.Point(19, 8);
            this.buttonLoadSelectedLine.Name = "buttonLoadSelectedLine";
            this.buttonLoadSelectedLine.Size = new System.Drawing.Size(199, 27);
            this.buttonLoadSelectedLine.TabIndex = 0;
            this.buttonLoadSelectedLine.Text = "Populate from Selected Line(s)";
            this.buttonLoadSelectedLine.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonLoadSelectedLine.UseVisualStyleBackColor = true;
            this.buttonLoadSelectedLine.Click += new System.EventHandler(this.buttonLoadSelectedLine_Click);
            // 
            // labelEnvelopeWidth
            // 
            this.labelEnvelopeWidth.Location = new System.Drawing.Point(18, 44);
            this.labelEnvelopeWidth.Name = "labelEnvelopeWidth";
            this.labelEnvelopeWidth.Size = new System.Drawing.Size(114, 15);
            this.labelEnvelopeWidth.TabIndex = 10;
            this.labelEnvelopeWidth.Text = "Envelope width ( m)";
            this.labelEnvelopeWidth.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelEnvelopeLength
            // 
            this.labelEnvelopeLength.Location = new System.Drawing.Point(18, 147);
            this.labelEnvelopeLength.Name = "labelEnvelopeLength";
            this.labelEnvelopeLength.Size = new System.Drawing.Size(114, 15);
            this.labelEnvelopeLength.TabIndex = 8;
            this.labelEnvelopeLength.Text = "Section length (m)";
            this.labelEnvelopeLength.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelEnvelopeOrientation
            // 
            this.labelEnvelopeOrientation.Location = new System.Drawing.Point(18, 121);
            this.labelEnvelopeOrientation.Name = "labelEnvelopeOrientation";
            this.labelEnvelopeOrientation.Size = new System.Drawing.Size(114, 15);
            this.labelEnvelopeOrientation.TabIndex = 6;
            this.labelEnvelopeOrientation.Text = "Section orientation";
            this.labelEnvelopeOrientation.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxEnvelopeLength
            // 
            this.textBoxEnvelopeLength.Location = new System.Drawing.Point(135, 145);
            this.textBoxEnvelopeLength.Name = "textBoxEnvelopeLength";
            this.textBoxEnvelopeLength.Size = new System.Drawing.Size(100, 20);
            this.textBoxEnvelopeLength.TabIndex = 5;
            this.textBoxEnvelopeLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.validate_OnKeyPressEnter);
            this.textBoxEnvelopeLength.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxEnvelope_Validating);
            // 
            // labelEnvelopeOriginN
            // 
            this.labelEnvelopeOriginN.Location = new System.Drawing.Point(18, 96);
            this.labelEnvelopeOriginN.Name = "labelEnvelopeOriginN";
            this.labelEnvelopeOriginN.Size = new System.Drawing.Size(114, 15);
            this.labelEnvelopeOriginN.TabIndex = 2;
            this.labelEnvelopeOriginN.Text = "Section start m N";
            this.labelEnvelopeOriginN.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxEnvelopeOrientation
            // 
            this.textBoxEnvelopeOrientation.Location = new System.Drawing.Point(135, 119);
            this.textBoxEnvelopeOrientation.Name = "textBoxEnvelopeOrientation";
            this.textBoxEnvelopeOrientation.Size = new System.Drawing.Size(100, 20);
            this.textBoxEnvelopeOrientation.TabIndex = 4;
            this.textBoxEnvelopeOrientation.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.validate_OnKeyPressEnter);
            this.textBoxEnvelopeOrientation.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxEnvelope_Validating);
            // 
            // labelEnvelopeOriginE
            // 
            this.labelEnvelopeOriginE.Location = new System.Drawing.Point(18, 70);
            this.labelEnvelopeOriginE.Name = "labelEnvelopeOriginE";
            this.labelEnvelopeOriginE.Size = new System.Drawing.Size(114, 15);
            this.labelEnvelopeOriginE.TabIndex = 0;
            this.labelEnvelopeOriginE.Text = "Section start m E";
            this.labelEnvelopeOriginE.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxEnvelopeOriginN
            // 
            this.textBoxEnvelopeOriginN.Location = new System.Drawing.Point(135, 94);
            this.textBoxEnvelopeOriginN.Name = "textBoxEnvelopeOriginN";
            this.textBoxEnvelopeOriginN.Size = new System.Drawing.Size(100, 20);
            this.textBoxEnvelopeOriginN.TabIndex = 3;
            this.textBoxEnvelopeOriginN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.validate_OnKeyPressEnter);
            this.textBoxEnvelopeOriginN.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxEnvelope_Validating);
            // 
            // textBoxEnvelopeOriginE
            // 
            this.textBoxEnvelopeOriginE.Location = new System.Drawing.Point(135, 68);
            this.textBoxEnvelopeOriginE.Name = "textBoxEnvelopeOriginE";
            this.textBoxEnvelopeOriginE.Size = new System.Drawing.Size(100, 20);
            this.textBoxEnvelopeOriginE.TabIndex = 2;
            this.textBoxEnvelopeOriginE.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.validate_OnKeyPressEnter);
            this.textBoxEnvelopeOriginE.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxEnvelope_Validating);
            // 
            // groupBoxDefineBy
            // 
            this.groupBoxDefineBy.Controls.Add(this.radioButtonSelectManual);
            this.groupBoxDefineBy.Controls.Add(this.radioButtonSelectEnvelope);
            this.groupBoxDefineBy.Location = new System.Drawing.Point(6, 115);
            this.groupBoxDefineBy.Name = "groupBoxDefineBy";
            this.groupBoxDefineBy.Size = new System.Drawing.Size(148, 70);
            this.groupBoxDefineBy.TabIndex = 1;
            this.groupBoxDefineBy.TabStop = false;
            this.groupBoxDefineBy.Text = "Define Section";
            this.groupBoxDefineBy.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxDefineBy_Validating);
            // 
            // radioButtonSelectManual
            // 
            this.radioButtonSelectManual.AutoSize = true;
            this.radioButtonSelectManual.Location = new System.Drawing.Point(15, 44);
            this.radioButtonSelectManual.Name = "radioButtonSelectManual";
            this.radioButtonSelectManual.Size = new System.Drawing.Size(86, 17);
            this.radioButtonSelectManual.TabIndex = 1;
            this.radioButtonSelectManual.Text = "Long section";
            this.radioButtonSelectManual.UseVisualStyleBackColor = true;
            this.radioButtonSelectManual.CheckedChanged += new System.EventHandler(this.defineBy_CheckedChanged);
            // 
            // radioButtonSelectEnvelope
            // 
            this.radioButtonSelectEnvelope.AutoSize = true;
            this.radioButtonSelectEnvelope.Location = new System.Drawing.Point(15, 21);
            this.radioButtonSelectEnvelope.Name = "radioButtonSelectEnvelope";
            this.radioButtonSelectEnvelope.Size = new System.Drawing.Size(107, 17);
            this.radioButtonSelectEnvelope.TabIndex = 0;
            this.radioButtonSelectEnvelope.Text = "Envelope section";
            this.radioButtonSelectEnvelope.UseVisualStyleBackColor = true;
            this.radioButtonSelectEnvelope.CheckedChanged += new System.EventHandler(this.defineBy_CheckedChanged);
            // 
            // groupBoxOutputPlan
            // 
            this.groupBoxOutputPlan.Controls.Add(this.textBoxNamePlan);
            this.groupBoxOutputPlan.Controls.Add(this.labelOutputPlan);
            this.groupBoxOutputPlan.Location = new System.Drawing.Point(6, 115);
            this.groupBoxOutputPlan.Name = "groupBoxOutputPlan";
            this.groupBoxOutputPlan.Size = new System.Drawing.Size(148, 65);
            this.groupBoxOutputPlan.TabIndex = 71;
            this.groupBoxOutputPlan.TabStop = false;
            this.groupBoxOutputPlan.Text = "Output";
            this.groupBoxOutputPlan.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxOutput_Validating);
            // 
            // textBoxNamePlan
            // 
            this.textBoxNamePlan.Location = new System.Drawing.Point(6, 33);
            this.textBoxNamePlan.Name = "textBoxNamePlan";
            this.textBoxNamePlan.Size = new System.Drawing.Size(124, 20);
            this.textBoxNamePlan.TabIndex = 38;
            // 
            // labelOutputPlan
            // 
            this.labelOutputPlan.AutoSize = true;
            this.labelOutputPlan.Location = new System.Drawing.Point(6, 17);
            this.labelOutputPlan.Name = "labelOutputPlan";
            this.labelOutputPlan.Size = new System.Drawing.Size(57, 13);
            this.labelOutputPlan.TabIndex = 35;
            this.labelOutputPlan.Text = "Plan name";
            // 
            // tabPageMultiple
            // 
            this.tabPageMultiple.Controls.Add(this.groupBoxGenerateMultipleSections);
            this.tabPageMultiple.ImageIndex = 0;
            this.tabPageMultiple.Location = new System.Drawing.Point(4, 27);
            this.tabPageMultiple.Name = "tabPageMultiple";
            this.tabPageMultiple.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMultiple.Size = new System.Drawing.Size(632, 270);
            this.tabPageMultiple.TabIndex = 2;
            this.tabPageMultiple.Text = "Offset Multiple";
            this.tabPageMultiple.UseVisualStyleBackColor = true;
            // 
            // groupBoxGenerateMultipleSections
            // 
            this.groupBoxGenerateMultipleSections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxGenerateMultipleSections.Controls.Add(this.panelMultiSectCreate);
            this.groupBoxGenerateMultipleSections.Controls.Add(this.checkBoxGenerateMultipleSections);
            this.groupBoxGenerateMultipleSections.Location = new System.Drawing.Point(6, 6);
            this.groupBoxGenerateMultipleSections.Name = "groupBoxGenerateMultipleSections";
            this.groupBoxGenerateMultipleSections.Size = new System.Drawing.Size(620, 176);
            this.groupBoxGenerateMultipleSections.TabIndex = 68;
            this.groupBoxGenerateMultipleSections.TabStop = false;
            this.groupBoxGenerateMultipleSections.Text = "Generate Multiple Sections";
            this.groupBoxGenerateMultipleSections.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxGenerateMultipleSections_Validating);
            // 
            // panelMultiSectCreate
            // 
            this.panelMultiSectCreate.Controls.Add(this.offsetTowardsLeftRB);
            this.panelMultiSectCreate.Controls.Add(this.offsetTowardsRightRB);
            this.panelMultiSectCreate.Controls.Add(this.numericUpDownNumMultiSections);
            this.panelMultiSectCreate.Controls.Add(this.labelOptional);
            this.panelMultiSectCreate.Controls.Add(this.textBoxPrefix);
            this.panelMultiSectCreate.Controls.Add(this.labelMultiSuffix);
            this.panelMultiSectCreate.Controls.Add(this.labelMultiSectNameSuffix);
            this.panelMultiSectCreate.Controls.Add(this.label4);
            this.panelMultiSectCreate.Controls.Add(this.labelNumMultiSections);
            this.panelMultiSectCreate.Controls.Add(this.labelOffsetMutliSection);
            this.panelMultiSectCreate.Controls.Add(this.textBoxOffsetMultiSection);
            this.panelMultiSectCreate.Controls.Add(this.labelOffsetMultiSectionUnits);
            this.panelMultiSectCreate.Controls.Add(this.textBoxOffsetMultiPlan);
            this.panelMultiSectCreate.Controls.Add(this.comboBoxMultiSectNameSuffix);
            this.panelMultiSectCreate.Controls.Add(this.comboBoxMultiPlanNameSuffix);
            this.panelMultiSectCreate.Enabled = false;
            this.panelMultiSectCreate.Location = new System.Drawing.Point(66, 41);
            this.panelMultiSectCreate.Name = "panelMultiSectCreate";
            this.panelMultiSectCreate.Size = new System.Drawing.Size(455, 132);
            this.panelMultiSectCreate.TabIndex = 82;
            // 
            // offsetTowardsLeftRB
            // 
            this.offsetTowardsLeftRB.AutoSize = true;
            this.offsetTowardsLeftRB.Location = new System.Drawing.Point(187, 55);
            this.offsetTowardsLeftRB.Name = "offsetTowardsLeftRB";
            this.offsetTowardsLeftRB.Size = new System.Drawing.Size(43, 17);
            this.offsetTowardsLeftRB.TabIndex = 88;
            this.offsetTowardsLeftRB.Text = "Left";
            this.offsetTowardsLeftRB.UseVisualStyleBackColor = true;
            // 
            // offsetTowardsRightRB
            // 
            this.offsetTowardsRightRB.AutoSize = true;
            this.offsetTowardsRightRB.Checked = true;
            this.offsetTowardsRightRB.Location = new System.Drawing.Point(131, 55);
            this.offsetTowardsRightRB.Name = "offsetTowardsRightRB";
            this.offsetTowardsRightRB.Size = new System.Drawing.Size(50, 17);
            this.offsetTowardsRightRB.TabIndex = 87;
            this.offsetTowardsRightRB.TabStop = true;
            this.offsetTowardsRightRB.Text = "Right";
            this.offsetTowardsRightRB.UseVisualStyleBackColor = true;
            // 
            // numericUpDownNumMultiSections
            // 
            this.numericUpDownNumMultiSections.Location = new System.Drawing.Point(132, 2);
            this.numericUpDownNumMultiSections.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownNumMultiSections.Name = "numericUpDownNumMultiSections";
            this.numericUpDownNumMultiSections.Size = new System.Drawing.Size(59, 20);
            this.numericUpDownNumMultiSections.TabIndex = 0;
            this.numericUpDownNumMultiSections.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownNumMultiSections.ValueChanged += new System.EventHandler(this.numericUpDownNumMultiSections_ValueChanged);
            this.numericUpDownNumMultiSections.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.validate_OnKeyPressEnter);
            this.numericUpDownNumMultiSections.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxGenerateMultipleSectionsSubItem_Validating);
            // 
            // labelOptional
            // 
            this.labelOptional.AutoSize = true;
            this.labelOptional.Location = new System.Drawing.Point(271, 111);
            this.labelOptional.Name = "labelOptional";
            this.labelOptional.Size = new System.Drawing.Size(50, 13);
            this.labelOptional.TabIndex = 86;
            this.labelOptional.Text = "(optional)";
            // 
            // textBoxPrefix
            // 
            this.textBoxPrefix.Location = new System.Drawing.Point(131, 108);
            this.textBoxPrefix.Name = "textBoxPrefix";
            this.textBoxPrefix.Size = new System.Drawing.Size(134, 20);
            this.textBoxPrefix.TabIndex = 4;
            // 
            // labelMultiSuffix
            // 
            this.labelMultiSuffix.Location = new System.Drawing.Point(3, 111);
            this.labelMultiSuffix.Name = "labelMultiSuffix";
            this.labelMultiSuffix.Size = new System.Drawing.Size(122, 13);
            this.labelMultiSuffix.TabIndex = 84;
            this.labelMultiSuffix.Text = "Section name prefix";
            this.labelMultiSuffix.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelMultiSectNameSuffix
            // 
            this.labelMultiSectNameSuffix.Location = new System.Drawing.Point(8, 84);
            this.labelMultiSectNameSuffix.Name = "labelMultiSectNameSuffix";
            this.labelMultiSectNameSuffix.Size = new System.Drawing.Size(118, 18);
            this.labelMultiSectNameSuffix.TabIndex = 74;
            this.labelMultiSectNameSuffix.Text = "Section name suffix";
            this.labelMultiSectNameSuffix.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(27, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(99, 16);
            this.label4.TabIndex = 80;
            this.label4.Text = "Offset distance";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelNumMultiSections
            // 
            this.labelNumMultiSections.Location = new System.Drawing.Point(5, 4);
            this.labelNumMultiSections.Name = "labelNumMultiSections";
            this.labelNumMultiSections.Size = new System.Drawing.Size(121, 15);
            this.labelNumMultiSections.TabIndex = 76;
            this.labelNumMultiSections.Text = "Number of sections";
            this.labelNumMultiSections.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelOffsetMutliSection
            // 
            this.labelOffsetMutliSection.Location = new System.Drawing.Point(27, 57);
            this.labelOffsetMutliSection.Name = "labelOffsetMutliSection";
            this.labelOffsetMutliSection.Size = new System.Drawing.Size(99, 16);
            this.labelOffsetMutliSection.TabIndex = 71;
            this.labelOffsetMutliSection.Text = "Offset towards";
            this.labelOffsetMutliSection.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxOffsetMultiSection
            // 
            this.textBoxOffsetMultiSection.Location = new System.Drawing.Point(132, 28);
            this.textBoxOffsetMultiSection.Name = "textBoxOffsetMultiSection";
            this.textBoxOffsetMultiSection.Size = new System.Drawing.Size(59, 20);
            this.textBoxOffsetMultiSection.TabIndex = 1;
            this.textBoxOffsetMultiSection.Text = "50";
            this.textBoxOffsetMultiSection.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxOffsetMultiSection_KeyDown);
            this.textBoxOffsetMultiSection.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.validate_OnKeyPressEnter);
            this.textBoxOffsetMultiSection.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxGenerateMultipleSectionsSubItem_Validating);
            // 
            // labelOffsetMultiSectionUnits
            // 
            this.labelOffsetMultiSectionUnits.AutoSize = true;
            this.labelOffsetMultiSectionUnits.Location = new System.Drawing.Point(197, 31);
            this.labelOffsetMultiSectionUnits.Name = "labelOffsetMultiSectionUnits";
            this.labelOffsetMultiSectionUnits.Size = new System.Drawing.Size(15, 13);
            this.labelOffsetMultiSectionUnits.TabIndex = 79;
            this.labelOffsetMultiSectionUnits.Text = "m";
            // 
            // textBoxOffsetMultiPlan
            // 
            this.textBoxOffsetMultiPlan.Location = new System.Drawing.Point(132, 28);
            this.textBoxOffsetMultiPlan.Name = "textBoxOffsetMultiPlan";
            this.textBoxOffsetMultiPlan.Size = new System.Drawing.Size(59, 20);
            this.textBoxOffsetMultiPlan.TabIndex = 83;
            this.textBoxOffsetMultiPlan.Text = "50";
            this.textBoxOffsetMultiPlan.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxOffsetMultiPlan_KeyDown);
            this.textBoxOffsetMultiPlan.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.validate_OnKeyPressEnter);
            this.textBoxOffsetMultiPlan.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxGenerateMultipleSectionsSubItem_Validating);
            // 
            // comboBoxMultiSectNameSuffix
            // 
            this.comboBoxMultiSectNameSuffix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMultiSectNameSuffix.FormattingEnabled = true;
            this.comboBoxMultiSectNameSuffix.Items.AddRange(new object[] {
            "Northing",
            "Easting",
            "A ... Z",
            "1 ... 20"});
            this.comboBoxMultiSectNameSuffix.Location = new System.Drawing.Point(132, 81);
            this.comboBoxMultiSectNameSuffix.Name = "comboBoxMultiSectNameSuffix";
            this.comboBoxMultiSectNameSuffix.Size = new System.Drawing.Size(133, 21);
            this.comboBoxMultiSectNameSuffix.TabIndex = 3;
            this.comboBoxMultiSectNameSuffix.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxGenerateMultipleSectionsSubItem_Validating);
            // 
            // comboBoxMultiPlanNameSuffix
            // 
            this.comboBoxMultiPlanNameSuffix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMultiPlanNameSuffix.FormattingEnabled = true;
            this.comboBoxMultiPlanNameSuffix.Items.AddRange(new object[] {
            "RL",
            "A ... Z",
            "1 ... 20"});
            this.comboBoxMultiPlanNameSuffix.Location = new System.Drawing.Point(132, 81);
            this.comboBoxMultiPlanNameSuffix.Name = "comboBoxMultiPlanNameSuffix";
            this.comboBoxMultiPlanNameSuffix.Size = new System.Drawing.Size(133, 21);
            this.comboBoxMultiPlanNameSuffix.TabIndex = 82;
            // 
            // checkBoxGenerateMultipleSections
            // 
            this.checkBoxGenerateMultipleSections.AutoSize = true;
            this.checkBoxGenerateMultipleSections.Location = new System.Drawing.Point(48, 22);
            this.checkBoxGenerateMultipleSections.Name = "checkBoxGenerateMultipleSections";
            this.checkBoxGenerateMultipleSections.Size = new System.Drawing.Size(137, 17);
            this.checkBoxGenerateMultipleSections.TabIndex = 0;
            this.checkBoxGenerateMultipleSections.Text = "Create multiple sections";
            this.checkBoxGenerateMultipleSections.UseVisualStyleBackColor = true;
            this.checkBoxGenerateMultipleSections.CheckedChanged += new System.EventHandler(this.checkBoxGenerateMultipleSections_CheckedChanged);
            // 
            // tabPageAnnotate
            // 
            this.tabPageAnnotate.Controls.Add(this.groupBoxTicks);
            this.tabPageAnnotate.Controls.Add(this.groupBoxScaling);
            this.tabPageAnnotate.Controls.Add(this.groupBoxLabels);
            this.tabPageAnnotate.ImageIndex = 1;
            this.tabPageAnnotate.Location = new System.Drawing.Point(4, 27);
            this.tabPageAnnotate.Name = "tabPageAnnotate";
            this.tabPageAnnotate.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAnnotate.Size = new System.Drawing.Size(632, 270);
            this.tabPageAnnotate.TabIndex = 1;
            this.tabPageAnnotate.Text = "Annotate";
            this.tabPageAnnotate.UseVisualStyleBackColor = true;
            // 
            // groupBoxTicks
            // 
            this.groupBoxTicks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxTicks.Controls.Add(this.checkBoxDepthTicks);
            this.groupBoxTicks.Controls.Add(this.panelDepthTicks);
            this.groupBoxTicks.Location = new System.Drawing.Point(260, 60);
            this.groupBoxTicks.Name = "groupBoxTicks";
            this.groupBoxTicks.Size = new System.Drawing.Size(366, 204);
            this.groupBoxTicks.TabIndex = 2;
            this.groupBoxTicks.TabStop = false;
            this.groupBoxTicks.Text = "Ticks";
            this.groupBoxTicks.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxTicks_Validating);
            // 
            // checkBoxDepthTicks
            // 
            this.checkBoxDepthTicks.AutoSize = true;
            this.checkBoxDepthTicks.Location = new System.Drawing.Point(23, 24);
            this.checkBoxDepthTicks.Name = "checkBoxDepthTicks";
            this.checkBoxDepthTicks.Size = new System.Drawing.Size(108, 17);
            this.checkBoxDepthTicks.TabIndex = 0;
            this.checkBoxDepthTicks.Text = "Show depth ticks";
            this.checkBoxDepthTicks.UseVisualStyleBackColor = true;
            this.checkBoxDepthTicks.CheckedChanged += new System.EventHandler(this.checkBoxDepthTicks_CheckedChanged);
            // 
            // panelDepthTicks
            // 
            this.panelDepthTicks.Controls.Add(this.panelDepthLabels);
            this.panelDepthTicks.Controls.Add(this.checkBoxShowLabels);
            this.panelDepthTicks.Controls.Add(this.labelDepthIntervalUnit);
            this.panelDepthTicks.Controls.Add(this.label16);
            this.panelDepthTicks.Controls.Add(this.textBoxDepthInterval);
            this.panelDepthTicks.Enabled = false;
            this.panelDepthTicks.Location = new System.Drawing.Point(18, 40);
            this.panelDepthTicks.Name = "panelDepthTicks";
            this.panelDepthTicks.Size = new System.Drawing.Size(342, 148);
            this.panelDepthTicks.TabIndex = 75;
            // 
            // panelDepthLabels
            // 
            this.panelDepthLabels.Controls.Add(this.textBoxLabelOffset);
            this.panelDepthLabels.Controls.Add(this.checkBoxShowDistFromPlane);
            this.panelDepthLabels.Controls.Add(this.label15);
            this.panelDepthLabels.Controls.Add(this.labelLabelOffsetUnits);
            this.panelDepthLabels.Controls.Add(this.label14);
            this.panelDepthLabels.Controls.Add(this.comboBoxNthLabel);
            this.panelDepthLabels.Location = new System.Drawing.Point(3, 60);
            this.panelDepthLabels.Name = "panelDepthLabels";
            this.panelDepthLabels.Size = new System.Drawing.Size(336, 98);
            this.panelDepthLabels.TabIndex = 77;
            // 
            // textBoxLabelOffset
            // 
            this.textBoxLabelOffset.Location = new System.Drawing.Point(148, 31);
            this.textBoxLabelOffset.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.textBoxLabelOffset.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.textBoxLabelOffset.Name = "textBoxLabelOffset";
            this.textBoxLabelOffset.Size = new System.Drawing.Size(51, 20);
            this.textBoxLabelOffset.TabIndex = 78;
            // 
            // checkBoxShowDistFromPlane
            // 
            this.checkBoxShowDistFromPlane.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxShowDistFromPlane.Location = new System.Drawing.Point(2, 56);
            this.checkBoxShowDistFromPlane.Name = "checkBoxShowDistFromPlane";
            this.checkBoxShowDistFromPlane.Size = new System.Drawing.Size(289, 39);
            this.checkBoxShowDistFromPlane.TabIndex = 2;
            this.checkBoxShowDistFromPlane.Text = "Show distance in front/behind of plane for sections\r\nand show elevation for plans " +
                "";
            this.checkBoxShowDistFromPlane.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(28, 6);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(106, 13);
            this.label15.TabIndex = 74;
            this.label15.Text = "Show every nth label";
            this.label15.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelLabelOffsetUnits
            // 
            this.labelLabelOffsetUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLabelOffsetUnits.AutoSize = true;
            this.labelLabelOffsetUnits.Location = new System.Drawing.Point(205, 33);
            this.labelLabelOffsetUnits.Name = "labelLabelOffsetUnits";
            this.labelLabelOffsetUnits.Size = new System.Drawing.Size(23, 13);
            this.labelLabelOffsetUnits.TabIndex = 76;
            this.labelLabelOffsetUnits.Text = "mm";
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(28, 34);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(62, 13);
            this.label14.TabIndex = 71;
            this.label14.Text = "Label offset";
            this.label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBoxNthLabel
            // 
            this.comboBoxNthLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxNthLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNthLabel.FormattingEnabled = true;
            this.comboBoxNthLabel.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.comboBoxNthLabel.Location = new System.Drawing.Point(148, 3);
            this.comboBoxNthLabel.Name = "comboBoxNthLabel";
            this.comboBoxNthLabel.Size = new System.Drawing.Size(51, 21);
            this.comboBoxNthLabel.TabIndex = 0;
            // 
            // checkBoxShowLabels
            // 
            this.checkBoxShowLabels.AutoSize = true;
            this.checkBoxShowLabels.Location = new System.Drawing.Point(5, 37);
            this.checkBoxShowLabels.Name = "checkBoxShowLabels";
            this.checkBoxShowLabels.Size = new System.Drawing.Size(83, 17);
            this.checkBoxShowLabels.TabIndex = 1;
            this.checkBoxShowLabels.Text = "Show labels";
            this.checkBoxShowLabels.UseVisualStyleBackColor = true;
            this.checkBoxShowLabels.CheckedChanged += new System.EventHandler(this.checkBoxShowLabels_CheckedChanged);
            // 
            // labelDepthIntervalUnit
            // 
            this.labelDepthIntervalUnit.AutoSize = true;
            this.labelDepthIntervalUnit.Location = new System.Drawing.Point(208, 11);
            this.labelDepthIntervalUnit.Name = "labelDepthIntervalUnit";
            this.labelDepthIntervalUnit.Size = new System.Drawing.Size(15, 13);
            this.labelDepthIntervalUnit.TabIndex = 75;
            this.labelDepthIntervalUnit.Text = "m";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(31, 11);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(73, 13);
            this.label16.TabIndex = 69;
            this.label16.Text = "Depth interval";
            this.label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxDepthInterval
            // 
            this.textBoxDepthInterval.Location = new System.Drawing.Point(151, 8);
            this.textBoxDepthInterval.Name = "textBoxDepthInterval";
            this.textBoxDepthInterval.Size = new System.Drawing.Size(51, 20);
            this.textBoxDepthInterval.TabIndex = 0;
            // 
            // groupBoxScaling
            // 
            this.groupBoxScaling.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxScaling.Controls.Add(this.textBoxScale);
            this.groupBoxScaling.Controls.Add(this.textBoxDefaultLabelSize);
            this.groupBoxScaling.Controls.Add(this.labelPreferedScale);
            this.groupBoxScaling.Controls.Add(this.buttonDefaultTextStyle);
            this.groupBoxScaling.Controls.Add(this.labelDefaultTextStyle);
            this.groupBoxScaling.Controls.Add(this.labelDefaultLabelSize);
            this.groupBoxScaling.Location = new System.Drawing.Point(6, 6);
            this.groupBoxScaling.Name = "groupBoxScaling";
            this.groupBoxScaling.Size = new System.Drawing.Size(620, 48);
            this.groupBoxScaling.TabIndex = 0;
            this.groupBoxScaling.TabStop = false;
            this.groupBoxScaling.Text = "Scaling";
            this.groupBoxScaling.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxScaling_Validating);
            // 
            // textBoxScale
            // 
            this.textBoxScale.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.textBoxScale.Location = new System.Drawing.Point(108, 19);
            this.textBoxScale.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.textBoxScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.textBoxScale.Name = "textBoxScale";
            this.textBoxScale.Size = new System.Drawing.Size(85, 20);
            this.textBoxScale.TabIndex = 87;
            this.textBoxScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.textBoxScale.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxScaling_Validating);
            // 
            // textBoxDefaultLabelSize
            // 
            this.textBoxDefaultLabelSize.Location = new System.Drawing.Point(464, 19);
            this.textBoxDefaultLabelSize.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.textBoxDefaultLabelSize.Name = "textBoxDefaultLabelSize";
            this.textBoxDefaultLabelSize.Size = new System.Drawing.Size(39, 20);
            this.textBoxDefaultLabelSize.TabIndex = 86;
            this.textBoxDefaultLabelSize.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxLabels_Validating);
            // 
            // labelPreferedScale
            // 
            this.labelPreferedScale.AutoSize = true;
            this.labelPreferedScale.Location = new System.Drawing.Point(28, 22);
            this.labelPreferedScale.Name = "labelPreferedScale";
            this.labelPreferedScale.Size = new System.Drawing.Size(46, 13);
            this.labelPreferedScale.TabIndex = 68;
            this.labelPreferedScale.Text = "Scale 1:";
            this.labelPreferedScale.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // buttonDefaultTextStyle
            // 
            this.buttonDefaultTextStyle.FontClause = null;
            this.buttonDefaultTextStyle.Location = new System.Drawing.Point(304, 12);
            this.buttonDefaultTextStyle.Margin = new System.Windows.Forms.Padding(4);
            this.buttonDefaultTextStyle.Name = "buttonDefaultTextStyle";
            this.buttonDefaultTextStyle.Size = new System.Drawing.Size(30, 30);
            this.buttonDefaultTextStyle.TabIndex = 3;
            this._toolTip.SetToolTip(this.buttonDefaultTextStyle, "Edit text style");
            this.buttonDefaultTextStyle.FontClauseChanged += new System.EventHandler(this.buttonDefaultTextStyle_FontClauseChanged);
            // 
            // labelDefaultTextStyle
            // 
            this.labelDefaultTextStyle.AutoSize = true;
            this.labelDefaultTextStyle.Location = new System.Drawing.Point(246, 22);
            this.labelDefaultTextStyle.Name = "labelDefaultTextStyle";
            this.labelDefaultTextStyle.Size = new System.Drawing.Size(52, 13);
            this.labelDefaultTextStyle.TabIndex = 85;
            this.labelDefaultTextStyle.Text = "Text style";
            this.labelDefaultTextStyle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelDefaultLabelSize
            // 
            this.labelDefaultLabelSize.AutoSize = true;
            this.labelDefaultLabelSize.Location = new System.Drawing.Point(381, 22);
            this.labelDefaultLabelSize.Name = "labelDefaultLabelSize";
            this.labelDefaultLabelSize.Size = new System.Drawing.Size(75, 13);
            this.labelDefaultLabelSize.TabIndex = 0;
            this.labelDefaultLabelSize.Text = "Label font size";
            this.labelDefaultLabelSize.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBoxLabels
            // 
            this.groupBoxLabels.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxLabels.Controls.Add(this.label2);
            this.groupBoxLabels.Controls.Add(this.label1);
            this.groupBoxLabels.Controls.Add(this.buttonTrenchBottomIntersectLabel);
            this.groupBoxLabels.Controls.Add(this.buttonTrenchTopIntersectLabel);
            this.groupBoxLabels.Controls.Add(this.buttonTrenchCollarLabel);
            this.groupBoxLabels.Controls.Add(this.buttonTrenchBottomLabel);
            this.groupBoxLabels.Controls.Add(this.checkBoxShowDepthIntersectionSymbol);
            this.groupBoxLabels.Controls.Add(this.buttonBottomIntersectLabel);
            this.groupBoxLabels.Controls.Add(this.checkBoxBottomIntersect);
            this.groupBoxLabels.Controls.Add(this.buttonTopIntersectLabel);
            this.groupBoxLabels.Controls.Add(this.checkBoxTopIntersect);
            this.groupBoxLabels.Controls.Add(this.buttonCollarLabel);
            this.groupBoxLabels.Controls.Add(this.buttonBottomLabel);
            this.groupBoxLabels.Controls.Add(this.checkBoxBottomLabel);
            this.groupBoxLabels.Controls.Add(this.checkBoxCollarLabel);
            this.groupBoxLabels.Location = new System.Drawing.Point(6, 60);
            this.groupBoxLabels.Name = "groupBoxLabels";
            this.groupBoxLabels.Size = new System.Drawing.Size(246, 204);
            this.groupBoxLabels.TabIndex = 1;
            this.groupBoxLabels.TabStop = false;
            this.groupBoxLabels.Text = "Labels";
            this.groupBoxLabels.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxLabels_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(199, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 96;
            this.label2.Text = "Trench";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(169, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 13);
            this.label1.TabIndex = 95;
            this.label1.Text = "Drill";
            // 
            // buttonTrenchBottomIntersectLabel
            // 
            this.buttonTrenchBottomIntersectLabel.Enabled = false;
            this.buttonTrenchBottomIntersectLabel.ImageIndex = 1;
            this.buttonTrenchBottomIntersectLabel.ImageList = this.imageListTabs;
            this.buttonTrenchBottomIntersectLabel.Location = new System.Drawing.Point(206, 130);
            this.buttonTrenchBottomIntersectLabel.Name = "buttonTrenchBottomIntersectLabel";
            this.buttonTrenchBottomIntersectLabel.Size = new System.Drawing.Size(24, 23);
            this.buttonTrenchBottomIntersectLabel.TabIndex = 94;
            this.buttonTrenchBottomIntersectLabel.UseVisualStyleBackColor = true;
            this.buttonTrenchBottomIntersectLabel.Click += new System.EventHandler(this.buttonTrenchBottomIntersectLabel_Click);
            // 
            // imageListTabs
            // 
            this.imageListTabs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabs.ImageStream")));
            this.imageListTabs.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTabs.Images.SetKeyName(0, "cascade.png");
            this.imageListTabs.Images.SetKeyName(1, "label.png");
            this.imageListTabs.Images.SetKeyName(2, "ModifyGrid.png");
            this.imageListTabs.Images.SetKeyName(3, "SectionSmall.png");
            this.imageListTabs.Images.SetKeyName(4, "DownholeData.png");
            // 
            // buttonTrenchTopIntersectLabel
            // 
            this.buttonTrenchTopIntersectLabel.Enabled = false;
            this.buttonTrenchTopIntersectLabel.ImageIndex = 1;
            this.buttonTrenchTopIntersectLabel.ImageList = this.imageListTabs;
            this.buttonTrenchTopIntersectLabel.Location = new System.Drawing.Point(206, 101);
            this.buttonTrenchTopIntersectLabel.Name = "buttonTrenchTopIntersectLabel";
            this.buttonTrenchTopIntersectLabel.Size = new System.Drawing.Size(24, 23);
            this.buttonTrenchTopIntersectLabel.TabIndex = 93;
            this.buttonTrenchTopIntersectLabel.UseVisualStyleBackColor = true;
            this.buttonTrenchTopIntersectLabel.Click += new System.EventHandler(this.buttonTrenchTopIntersectLabel_Click);
            // 
            // buttonTrenchCollarLabel
            // 
            this.buttonTrenchCollarLabel.ImageIndex = 1;
            this.buttonTrenchCollarLabel.ImageList = this.imageListTabs;
            this.buttonTrenchCollarLabel.Location = new System.Drawing.Point(206, 43);
            this.buttonTrenchCollarLabel.Name = "buttonTrenchCollarLabel";
            this.buttonTrenchCollarLabel.Size = new System.Drawing.Size(24, 23);
            this.buttonTrenchCollarLabel.TabIndex = 91;
            this.buttonTrenchCollarLabel.UseVisualStyleBackColor = true;
            this.buttonTrenchCollarLabel.Click += new System.EventHandler(this.buttonTrenchCollarLabel_Click);
            // 
            // buttonTrenchBottomLabel
            // 
            this.buttonTrenchBottomLabel.Enabled = false;
            this.buttonTrenchBottomLabel.ImageIndex = 1;
            this.buttonTrenchBottomLabel.ImageList = this.imageListTabs;
            this.buttonTrenchBottomLabel.Location = new System.Drawing.Point(206, 72);
            this.buttonTrenchBottomLabel.Name = "buttonTrenchBottomLabel";
            this.buttonTrenchBottomLabel.Size = new System.Drawing.Size(24, 23);
            this.buttonTrenchBottomLabel.TabIndex = 92;
            this.buttonTrenchBottomLabel.UseVisualStyleBackColor = true;
            this.buttonTrenchBottomLabel.Click += new System.EventHandler(this.buttonTrenchBottomLabel_Click);
            // 
            // checkBoxShowDepthIntersectionSymbol
            // 
            this.checkBoxShowDepthIntersectionSymbol.AutoSize = true;
            this.checkBoxShowDepthIntersectionSymbol.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxShowDepthIntersectionSymbol.Location = new System.Drawing.Point(31, 163);
            this.checkBoxShowDepthIntersectionSymbol.Name = "checkBoxShowDepthIntersectionSymbol";
            this.checkBoxShowDepthIntersectionSymbol.Size = new System.Drawing.Size(198, 17);
            this.checkBoxShowDepthIntersectionSymbol.TabIndex = 90;
            this.checkBoxShowDepthIntersectionSymbol.Text = "Show EOH and Intersection symbols";
            this.checkBoxShowDepthIntersectionSymbol.UseVisualStyleBackColor = true;
            // 
            // buttonBottomIntersectLabel
            // 
            this.buttonBottomIntersectLabel.Enabled = false;
            this.buttonBottomIntersectLabel.ImageIndex = 1;
            this.buttonBottomIntersectLabel.ImageList = this.imageListTabs;
            this.buttonBottomIntersectLabel.Location = new System.Drawing.Point(169, 130);
            this.buttonBottomIntersectLabel.Name = "buttonBottomIntersectLabel";
            this.buttonBottomIntersectLabel.Size = new System.Drawing.Size(24, 23);
            this.buttonBottomIntersectLabel.TabIndex = 89;
            this.buttonBottomIntersectLabel.UseVisualStyleBackColor = true;
            this.buttonBottomIntersectLabel.Click += new System.EventHandler(this.buttonBottomIntersectLabel_Click);
            // 
            // checkBoxBottomIntersect
            // 
            this.checkBoxBottomIntersect.AutoSize = true;
            this.checkBoxBottomIntersect.Location = new System.Drawing.Point(31, 134);
            this.checkBoxBottomIntersect.Name = "checkBoxBottomIntersect";
            this.checkBoxBottomIntersect.Size = new System.Drawing.Size(132, 17);
            this.checkBoxBottomIntersect.TabIndex = 88;
            this.checkBoxBottomIntersect.Text = "Bottom Intersect Label";
            this.checkBoxBottomIntersect.UseVisualStyleBackColor = true;
            this.checkBoxBottomIntersect.CheckedChanged += new System.EventHandler(this.checkBoxBottomIntersect_CheckedChanged);
            // 
            // buttonTopIntersectLabel
            // 
            this.buttonTopIntersectLabel.Enabled = false;
            this.buttonTopIntersectLabel.ImageIndex = 1;
            this.buttonTopIntersectLabel.ImageList = this.imageListTabs;
            this.buttonTopIntersectLabel.Location = new System.Drawing.Point(169, 101);
            this.buttonTopIntersectLabel.Name = "buttonTopIntersectLabel";
            this.buttonTopIntersectLabel.Size = new System.Drawing.Size(24, 23);
            this.buttonTopIntersectLabel.TabIndex = 87;
            this.buttonTopIntersectLabel.UseVisualStyleBackColor = true;
            this.buttonTopIntersectLabel.Click += new System.EventHandler(this.buttonTopIntersectLabel_Click);
            // 
            // checkBoxTopIntersect
            // 
            this.checkBoxTopIntersect.AutoSize = true;
            this.checkBoxTopIntersect.Location = new System.Drawing.Point(31, 105);
            this.checkBoxTopIntersect.Name = "checkBoxTopIntersect";
            this.checkBoxTopIntersect.Size = new System.Drawing.Size(118, 17);
            this.checkBoxTopIntersect.TabIndex = 86;
            this.checkBoxTopIntersect.Text = "Top Intersect Label";
            this.checkBoxTopIntersect.UseVisualStyleBackColor = true;
            this.checkBoxTopIntersect.CheckedChanged += new System.EventHandler(this.checkBoxTopIntersect_CheckedChanged);
            // 
            // buttonCollarLabel
            // 
            this.buttonCollarLabel.ImageIndex = 1;
            this.buttonCollarLabel.ImageList = this.imageListTabs;
            this.buttonCollarLabel.Location = new System.Drawing.Point(169, 43);
            this.buttonCollarLabel.Name = "buttonCollarLabel";
            this.buttonCollarLabel.Size = new System.Drawing.Size(24, 23);
            this.buttonCollarLabel.TabIndex = 0;
            this.buttonCollarLabel.UseVisualStyleBackColor = true;
            this.buttonCollarLabel.Click += new System.EventHandler(this.buttonCollarLabel_Click);
            // 
            // buttonBottomLabel
            // 
            this.buttonBottomLabel.Enabled = false;
            this.buttonBottomLabel.ImageIndex = 1;
            this.buttonBottomLabel.ImageList = this.imageListTabs;
            this.buttonBottomLabel.Location = new System.Drawing.Point(169, 72);
            this.buttonBottomLabel.Name = "buttonBottomLabel";
            this.buttonBottomLabel.Size = new System.Drawing.Size(24, 23);
            this.buttonBottomLabel.TabIndex = 0;
            this.buttonBottomLabel.UseVisualStyleBackColor = true;
            this.buttonBottomLabel.Click += new System.EventHandler(this.buttonBottomLabel_Click);
            // 
            // checkBoxBottomLabel
            // 
            this.checkBoxBottomLabel.AutoSize = true;
            this.checkBoxBottomLabel.Location = new System.Drawing.Point(31, 76);
            this.checkBoxBottomLabel.Name = "checkBoxBottomLabel";
            this.checkBoxBottomLabel.Size = new System.Drawing.Size(78, 17);
            this.checkBoxBottomLabel.TabIndex = 4;
            this.checkBoxBottomLabel.Text = "EOH Label";
            this.checkBoxBottomLabel.UseVisualStyleBackColor = true;
            this.checkBoxBottomLabel.CheckedChanged += new System.EventHandler(this.checkBoxBottomLabel_CheckedChanged);
            // 
            // checkBoxCollarLabel
            // 
            this.checkBoxCollarLabel.AutoSize = true;
            this.checkBoxCollarLabel.Location = new System.Drawing.Point(31, 47);
            this.checkBoxCollarLabel.Name = "checkBoxCollarLabel";
            this.checkBoxCollarLabel.Size = new System.Drawing.Size(81, 17);
            this.checkBoxCollarLabel.TabIndex = 0;
            this.checkBoxCollarLabel.Text = "Collar Label";
            this.checkBoxCollarLabel.UseVisualStyleBackColor = true;
            this.checkBoxCollarLabel.CheckedChanged += new System.EventHandler(this.checkBoxCollarLabel_CheckedChanged);
            // 
            // tabPageDownholeData
            // 
            this.tabPageDownholeData.Controls.Add(this.groupBoxDownholeDataDisplay);
            this.tabPageDownholeData.ImageIndex = 4;
            this.tabPageDownholeData.Location = new System.Drawing.Point(4, 27);
            this.tabPageDownholeData.Name = "tabPageDownholeData";
            this.tabPageDownholeData.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDownholeData.Size = new System.Drawing.Size(632, 270);
            this.tabPageDownholeData.TabIndex = 3;
            this.tabPageDownholeData.Text = "Downhole Data";
            this.tabPageDownholeData.UseVisualStyleBackColor = true;
            // 
            // groupBoxDownholeDataDisplay
            // 
            this.groupBoxDownholeDataDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxDownholeDataDisplay.Controls.Add(this.labelDownholeData);
            this.groupBoxDownholeDataDisplay.Controls.Add(this.itemSelectDownholeTables);
            this.groupBoxDownholeDataDisplay.Controls.Add(this.comboBoxDownholeDisplay);
            this.groupBoxDownholeDataDisplay.Controls.Add(this.checkBoxDownholeDisplay);
            this.groupBoxDownholeDataDisplay.Location = new System.Drawing.Point(6, 6);
            this.groupBoxDownholeDataDisplay.Name = "groupBoxDownholeDataDisplay";
            this.groupBoxDownholeDataDisplay.Size = new System.Drawing.Size(620, 250);
            this.groupBoxDownholeDataDisplay.TabIndex = 0;
            this.groupBoxDownholeDataDisplay.TabStop = false;
            this.groupBoxDownholeDataDisplay.Text = "Downhole Data Display";
            this.groupBoxDownholeDataDisplay.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxDownholeDataDisplay_Validating);
            // 
            // labelDownholeData
            // 
            this.labelDownholeData.AutoSize = true;
            this.labelDownholeData.Location = new System.Drawing.Point(53, 71);
            this.labelDownholeData.Name = "labelDownholeData";
            this.labelDownholeData.Size = new System.Drawing.Size(167, 13);
            this.labelDownholeData.TabIndex = 82;
            this.labelDownholeData.Text = "Downhole 1,2... layer selection list";
            // 
            // itemSelectDownholeTables
            // 
            this.itemSelectDownholeTables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.itemSelectDownholeTables.ItemDisplayMember = "";
            this.itemSelectDownholeTables.Location = new System.Drawing.Point(56, 91);
            this.itemSelectDownholeTables.Margin = new System.Windows.Forms.Padding(4);
            this.itemSelectDownholeTables.Name = "itemSelectDownholeTables";
            this.itemSelectDownholeTables.Selected_SelectedItem = null;
            this.itemSelectDownholeTables.SelectedItems = new object[0];
            this.itemSelectDownholeTables.SelectedLabel = "Selected:";
            this.itemSelectDownholeTables.Size = new System.Drawing.Size(493, 153);
            this.itemSelectDownholeTables.TabIndex = 2;
            this.itemSelectDownholeTables.UnSelected_SelectedItem = null;
            this.itemSelectDownholeTables.UnSelectedItems = new object[0];
            this.itemSelectDownholeTables.UnSelectedLabel = "Unselected:";
            this.itemSelectDownholeTables.ItemSelectionChanged += new System.EventHandler(this.itemSelectDownholeTables_ItemSelectionChanged);
            this.itemSelectDownholeTables.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.ItemSelected_DoubleClick);
            this.itemSelectDownholeTables.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.ItemUnSelected_DoubleClick);
            // 
            // comboBoxDownholeDisplay
            // 
            this.comboBoxDownholeDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDownholeDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDownholeDisplay.Enabled = false;
            this.comboBoxDownholeDisplay.FormattingEnabled = true;
            this.comboBoxDownholeDisplay.Location = new System.Drawing.Point(255, 40);
            this.comboBoxDownholeDisplay.Name = "comboBoxDownholeDisplay";
            this.comboBoxDownholeDisplay.Size = new System.Drawing.Size(294, 21);
            this.comboBoxDownholeDisplay.TabIndex = 1;
            this.comboBoxDownholeDisplay.SelectedIndexChanged += new System.EventHandler(this.comboBoxDownholeDisplay_SelectedIndexChanged);
            // 
            // checkBoxDownholeDisplay
            // 
            this.checkBoxDownholeDisplay.AutoSize = true;
            this.checkBoxDownholeDisplay.Location = new System.Drawing.Point(56, 42);
            this.checkBoxDownholeDisplay.Name = "checkBoxDownholeDisplay";
            this.checkBoxDownholeDisplay.Size = new System.Drawing.Size(187, 17);
            this.checkBoxDownholeDisplay.TabIndex = 0;
            this.checkBoxDownholeDisplay.Text = "Use downhole data display setting";
            this.checkBoxDownholeDisplay.UseVisualStyleBackColor = true;
            this.checkBoxDownholeDisplay.CheckedChanged += new System.EventHandler(this.checkBoxDownholeDisplay_CheckedChanged);
            // 
            // tabPageSurfaces
            // 
            this.tabPageSurfaces.Controls.Add(this.groupBoxOtherSurface);
            this.tabPageSurfaces.Controls.Add(this.groupBoxTopo);
            this.tabPageSurfaces.ImageIndex = 2;
            this.tabPageSurfaces.Location = new System.Drawing.Point(4, 27);
            this.tabPageSurfaces.Name = "tabPageSurfaces";
            this.tabPageSurfaces.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSurfaces.Size = new System.Drawing.Size(632, 270);
            this.tabPageSurfaces.TabIndex = 4;
            this.tabPageSurfaces.Text = "Surfaces";
            this.tabPageSurfaces.UseVisualStyleBackColor = true;
            // 
            // groupBoxOtherSurface
            // 
            this.groupBoxOtherSurface.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxOtherSurface.Controls.Add(this.label3);
            this.groupBoxOtherSurface.Controls.Add(this.panelOtherSurfaceOptions);
            this.groupBoxOtherSurface.Controls.Add(this.checkedListBoxSurfaces);
            this.groupBoxOtherSurface.Location = new System.Drawing.Point(6, 62);
            this.groupBoxOtherSurface.Name = "groupBoxOtherSurface";
            this.groupBoxOtherSurface.Size = new System.Drawing.Size(620, 184);
            this.groupBoxOtherSurface.TabIndex = 1;
            this.groupBoxOtherSurface.TabStop = false;
            this.groupBoxOtherSurface.Text = "Additional Profiles";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(178, 13);
            this.label3.TabIndex = 78;
            this.label3.Text = "Enable additional surfaces to display";
            // 
            // panelOtherSurfaceOptions
            // 
            this.panelOtherSurfaceOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelOtherSurfaceOptions.Controls.Add(this.panelSurfaceOffset);
            this.panelOtherSurfaceOptions.Controls.Add(this.panelSurfaceScale);
            this.panelOtherSurfaceOptions.Controls.Add(this.panelSurfacePosition);
            this.panelOtherSurfaceOptions.Controls.Add(this.buttonStyle);
            this.panelOtherSurfaceOptions.Controls.Add(this.labelSurfaceOptions);
            this.panelOtherSurfaceOptions.Controls.Add(this.label31);
            this.panelOtherSurfaceOptions.Enabled = false;
            this.panelOtherSurfaceOptions.Location = new System.Drawing.Point(167, 35);
            this.panelOtherSurfaceOptions.Name = "panelOtherSurfaceOptions";
            this.panelOtherSurfaceOptions.Size = new System.Drawing.Size(415, 138);
            this.panelOtherSurfaceOptions.TabIndex = 77;
            this.panelOtherSurfaceOptions.Validating += new System.ComponentModel.CancelEventHandler(this.panelOtherSurfaceOptions_Validating);
            // 
            // panelSurfaceOffset
            // 
            this.panelSurfaceOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSurfaceOffset.Controls.Add(this.radioButtonAutoOffset);
            this.panelSurfaceOffset.Controls.Add(this.radioButtonSpecifyOffset);
            this.panelSurfaceOffset.Controls.Add(this.textBoxSurfaceOffset);
            this.panelSurfaceOffset.Location = new System.Drawing.Point(21, 48);
            this.panelSurfaceOffset.Name = "panelSurfaceOffset";
            this.panelSurfaceOffset.Size = new System.Drawing.Size(378, 23);
            this.panelSurfaceOffset.TabIndex = 83;
            // 
            // radioButtonAutoOffset
            // 
            this.radioButtonAutoOffset.AutoSize = true;
            this.radioButtonAutoOffset.Checked = true;
            this.radioButtonAutoOffset.Location = new System.Drawing.Point(3, 3);
            this.radioButtonAutoOffset.Name = "radioButtonAutoOffset";
            this.radioButtonAutoOffset.Size = new System.Drawing.Size(116, 17);
            this.radioButtonAutoOffset.TabIndex = 0;
            this.radioButtonAutoOffset.TabStop = true;
            this.radioButtonAutoOffset.Text = "Auto Vertical Offset";
            this.radioButtonAutoOffset.UseVisualStyleBackColor = true;
            // 
            // radioButtonSpecifyOffset
            // 
            this.radioButtonSpecifyOffset.AutoSize = true;
            this.radioButtonSpecifyOffset.Location = new System.Drawing.Point(129, 3);
            this.radioButtonSpecifyOffset.Name = "radioButtonSpecifyOffset";
            this.radioButtonSpecifyOffset.Size = new System.Drawing.Size(91, 17);
            this.radioButtonSpecifyOffset.TabIndex = 1;
            this.radioButtonSpecifyOffset.TabStop = true;
            this.radioButtonSpecifyOffset.Text = "Specify Offset";
            this.radioButtonSpecifyOffset.UseVisualStyleBackColor = true;
            this.radioButtonSpecifyOffset.CheckedChanged += new System.EventHandler(this.otherSurfaceOffset_CheckedChanged);
            // 
            // textBoxSurfaceOffset
            // 
            this.textBoxSurfaceOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSurfaceOffset.Enabled = false;
            this.textBoxSurfaceOffset.Location = new System.Drawing.Point(237, 1);
            this.textBoxSurfaceOffset.Name = "textBoxSurfaceOffset";
            this.textBoxSurfaceOffset.Size = new System.Drawing.Size(119, 20);
            this.textBoxSurfaceOffset.TabIndex = 2;
            // 
            // panelSurfaceScale
            // 
            this.panelSurfaceScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSurfaceScale.Controls.Add(this.radioButtonAutoScale);
            this.panelSurfaceScale.Controls.Add(this.radioButtonSpecifyScale);
            this.panelSurfaceScale.Controls.Add(this.textBoxSurfaceScale);
            this.panelSurfaceScale.Location = new System.Drawing.Point(21, 75);
            this.panelSurfaceScale.Name = "panelSurfaceScale";
            this.panelSurfaceScale.Size = new System.Drawing.Size(378, 23);
            this.panelSurfaceScale.TabIndex = 82;
            // 
            // radioButtonAutoScale
            // 
            this.radioButtonAutoScale.AutoSize = true;
            this.radioButtonAutoScale.Checked = true;
            this.radioButtonAutoScale.Location = new System.Drawing.Point(3, 3);
            this.radioButtonAutoScale.Name = "radioButtonAutoScale";
            this.radioButtonAutoScale.Size = new System.Drawing.Size(115, 17);
            this.radioButtonAutoScale.TabIndex = 0;
            this.radioButtonAutoScale.TabStop = true;
            this.radioButtonAutoScale.Text = "Auto Vertical Scale";
            this.radioButtonAutoScale.UseVisualStyleBackColor = true;
            // 
            // radioButtonSpecifyScale
            // 
            this.radioButtonSpecifyScale.AutoSize = true;
            this.radioButtonSpecifyScale.Location = new System.Drawing.Point(128, 3);
            this.radioButtonSpecifyScale.Name = "radioButtonSpecifyScale";
            this.radioButtonSpecifyScale.Size = new System.Drawing.Size(102, 17);
            this.radioButtonSpecifyScale.TabIndex = 1;
            this.radioButtonSpecifyScale.TabStop = true;
            this.radioButtonSpecifyScale.Text = "Specify Scale 1:";
            this.radioButtonSpecifyScale.UseVisualStyleBackColor = true;
            this.radioButtonSpecifyScale.CheckedChanged += new System.EventHandler(this.otherSurfaceScale_CheckedChanged);
            // 
            // textBoxSurfaceScale
            // 
            this.textBoxSurfaceScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSurfaceScale.Enabled = false;
            this.textBoxSurfaceScale.Location = new System.Drawing.Point(237, 2);
            this.textBoxSurfaceScale.Name = "textBoxSurfaceScale";
            this.textBoxSurfaceScale.Size = new System.Drawing.Size(119, 20);
            this.textBoxSurfaceScale.TabIndex = 2;
            // 
            // panelSurfacePosition
            // 
            this.panelSurfacePosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSurfacePosition.Controls.Add(this.radioButtonAbsolutePosition);
            this.panelSurfacePosition.Controls.Add(this.radioButtonRelativePosition);
            this.panelSurfacePosition.Location = new System.Drawing.Point(21, 21);
            this.panelSurfacePosition.Name = "panelSurfacePosition";
            this.panelSurfacePosition.Size = new System.Drawing.Size(378, 23);
            this.panelSurfacePosition.TabIndex = 82;
            // 
            // radioButtonAbsolutePosition
            // 
            this.radioButtonAbsolutePosition.AutoSize = true;
            this.radioButtonAbsolutePosition.Checked = true;
            this.radioButtonAbsolutePosition.Location = new System.Drawing.Point(3, 3);
            this.radioButtonAbsolutePosition.Name = "radioButtonAbsolutePosition";
            this.radioButtonAbsolutePosition.Size = new System.Drawing.Size(106, 17);
            this.radioButtonAbsolutePosition.TabIndex = 0;
            this.radioButtonAbsolutePosition.TabStop = true;
            this.radioButtonAbsolutePosition.Text = "Absolute Position";
            this.radioButtonAbsolutePosition.UseVisualStyleBackColor = true;
            this.radioButtonAbsolutePosition.CheckedChanged += new System.EventHandler(this.radioButtonAbsolutePosition_CheckedChanged);
            // 
            // radioButtonRelativePosition
            // 
            this.radioButtonRelativePosition.AutoSize = true;
            this.radioButtonRelativePosition.Location = new System.Drawing.Point(129, 3);
            this.radioButtonRelativePosition.Name = "radioButtonRelativePosition";
            this.radioButtonRelativePosition.Size = new System.Drawing.Size(104, 17);
            this.radioButtonRelativePosition.TabIndex = 1;
            this.radioButtonRelativePosition.TabStop = true;
            this.radioButtonRelativePosition.Text = "Relative Position";
            this.radioButtonRelativePosition.UseVisualStyleBackColor = true;
            // 
            // buttonStyle
            // 
            this.buttonStyle.Location = new System.Drawing.Point(59, 101);
            this.buttonStyle.Name = "buttonStyle";
            this.buttonStyle.Size = new System.Drawing.Size(76, 23);
            this.buttonStyle.TabIndex = 1;
            this.buttonStyle.Text = "Line Style...";
            this.buttonStyle.UseVisualStyleBackColor = true;
            this.buttonStyle.Click += new System.EventHandler(this.buttonStyle_Click);
            // 
            // labelSurfaceOptions
            // 
            this.labelSurfaceOptions.AutoSize = true;
            this.labelSurfaceOptions.Location = new System.Drawing.Point(21, 5);
            this.labelSurfaceOptions.Name = "labelSurfaceOptions";
            this.labelSurfaceOptions.Size = new System.Drawing.Size(159, 13);
            this.labelSurfaceOptions.TabIndex = 0;
            this.labelSurfaceOptions.Text = "Select surface to display options";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(23, 106);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(30, 13);
            this.label31.TabIndex = 2;
            this.label31.Text = "Style";
            // 
            // checkedListBoxSurfaces
            // 
            this.checkedListBoxSurfaces.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
            this.checkedListBoxSurfaces.FormattingEnabled = true;
            this.checkedListBoxSurfaces.Location = new System.Drawing.Point(18, 35);
            this.checkedListBoxSurfaces.Name = "checkedListBoxSurfaces";
            this.checkedListBoxSurfaces.Size = new System.Drawing.Size(143, 124);
            this.checkedListBoxSurfaces.TabIndex = 0;
            this.checkedListBoxSurfaces.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxSurfaces_ItemCheck);
            this.checkedListBoxSurfaces.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxSurfaces_SelectedIndexChanged);
            this.checkedListBoxSurfaces.DoubleClick += new System.EventHandler(this.checkedListBoxSurfaces_DoubleClick);
            // 
            // groupBoxTopo
            // 
            this.groupBoxTopo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxTopo.Controls.Add(this.buttonTopoLineStyle);
            this.groupBoxTopo.Controls.Add(this.label28);
            this.groupBoxTopo.Controls.Add(this.checkBoxTopoLine);
            this.groupBoxTopo.Location = new System.Drawing.Point(6, 6);
            this.groupBoxTopo.Name = "groupBoxTopo";
            this.groupBoxTopo.Size = new System.Drawing.Size(620, 50);
            this.groupBoxTopo.TabIndex = 0;
            this.groupBoxTopo.TabStop = false;
            this.groupBoxTopo.Text = "Topographic Profile";
            // 
            // buttonTopoLineStyle
            // 
            this.buttonTopoLineStyle.Location = new System.Drawing.Point(381, 17);
            this.buttonTopoLineStyle.Name = "buttonTopoLineStyle";
            this.buttonTopoLineStyle.Size = new System.Drawing.Size(76, 23);
            this.buttonTopoLineStyle.TabIndex = 1;
            this.buttonTopoLineStyle.Text = "Line Style...";
            this.buttonTopoLineStyle.UseVisualStyleBackColor = true;
            this.buttonTopoLineStyle.Click += new System.EventHandler(this.buttonTopoLineStyle_Click);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(345, 22);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(30, 13);
            this.label28.TabIndex = 75;
            this.label28.Text = "Style";
            // 
            // checkBoxTopoLine
            // 
            this.checkBoxTopoLine.AutoSize = true;
            this.checkBoxTopoLine.Location = new System.Drawing.Point(54, 21);
            this.checkBoxTopoLine.Name = "checkBoxTopoLine";
            this.checkBoxTopoLine.Size = new System.Drawing.Size(217, 17);
            this.checkBoxTopoLine.TabIndex = 0;
            this.checkBoxTopoLine.Text = "Display topographic/DEM surface profile";
            this.checkBoxTopoLine.UseVisualStyleBackColor = true;
            this.checkBoxTopoLine.CheckedChanged += new System.EventHandler(this.checkBoxTopoLine_CheckedChanged);
            // 
            // contextMenuStripExisting
            // 
            this.contextMenuStripExisting.Name = "contextMenuStripExisting";
            this.contextMenuStripExisting.Size = new System.Drawing.Size(61, 4);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.CausesValidation = false;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(571, 344);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(81, 26);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonGenerate
            // 
            this.buttonGenerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonGenerate.Location = new System.Drawing.Point(484, 344);
            this.buttonGenerate.Name = "buttonGenerate";
            this.buttonGenerate.Size = new System.Drawing.Size(81, 26);
            this.buttonGenerate.TabIndex = 2;
            this.buttonGenerate.Text = "Generate";
            this.buttonGenerate.UseVisualStyleBackColor = true;
            this.buttonGenerate.Click += new System.EventHandler(this.buttonGenerate_Click);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Section;
            this.brandedTitleBar.Description = "Create new sections or plans from the current drillhole project";
            this.brandedTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.brandedTitleBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
            this.brandedTitleBar.Image = global::SectionCreator.Properties.Resources.SectionSmall;
            this.brandedTitleBar.ImageWidth = 40;
            this.brandedTitleBar.Location = new System.Drawing.Point(0, 0);
            this.brandedTitleBar.Margin = new System.Windows.Forms.Padding(4);
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.Size = new System.Drawing.Size(664, 33);
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar.TabIndex = 59;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            this.brandedTitleBar.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxEnvelope_Validating);
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatus.Location = new System.Drawing.Point(99, 344);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(379, 23);
            this.labelStatus.TabIndex = 65;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._toolTip.SetToolTip(this.labelStatus, "Click status to expand");
            this.labelStatus.Click += new System.EventHandler(this.labelStatus_Click);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBar.IsAborting = true;
            this.progressBar.Location = new System.Drawing.Point(102, 344);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(379, 26);
            this.progressBar.TabIndex = 66;
            this.progressBar.Visible = false;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // fontDialog
            // 
            this.fontDialog.AllowScriptChange = false;
            this.fontDialog.Color = System.Drawing.SystemColors.ControlText;
            this.fontDialog.ShowEffects = false;
            // 
            // buttonOptions
            // 
            this.buttonOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOptions.Location = new System.Drawing.Point(12, 344);
            this.buttonOptions.Name = "buttonOptions";
            this.buttonOptions.Size = new System.Drawing.Size(81, 26);
            this.buttonOptions.TabIndex = 1;
            this.buttonOptions.Text = "Options...";
            this.buttonOptions.UseVisualStyleBackColor = true;
            this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
            // 
            // crtRefresh
            // 
            this.crtRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.crtRefresh.DrillHoleProject = null;
            this.crtRefresh.Location = new System.Drawing.Point(451, 344);
            this.crtRefresh.MinimumSize = new System.Drawing.Size(16, 16);
            this.crtRefresh.Name = "crtRefresh";
            this.crtRefresh.Size = new System.Drawing.Size(26, 26);
            this.crtRefresh.TabIndex = 67;
            // 
            // SectionCreatorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(664, 376);
            this.Controls.Add(this.crtRefresh);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.buttonOptions);
            this.Controls.Add(this.buttonGenerate);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelStatus);
            this.MinimumSize = new System.Drawing.Size(642, 398);
            this.Name = "SectionCreatorForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Section and Plan Creator";
            this.Activated += new System.EventHandler(this.SectionCreatorForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SectionCreatorForm_FormClosing);
            this.Load += new System.EventHandler(this.SectionCreatorForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageDefine.ResumeLayout(false);
            this.groupBoxPlan.ResumeLayout(false);
            this.groupBoxPlan.PerformLayout();
            this.panelUseElevationRange.ResumeLayout(false);
            this.panelUseElevationRange.PerformLayout();
            this.groupBoxDisplayType.ResumeLayout(false);
            this.groupBoxOutputSection.ResumeLayout(false);
            this.groupBoxOutputSection.PerformLayout();
            this.groupBoxEnvelopeHoles.ResumeLayout(false);
            this.groupBoxEnvelopeHoles.PerformLayout();
            this.groupBoxManualHoleSelection.ResumeLayout(false);
            this.groupBoxPlanHoles.ResumeLayout(false);
            this.groupBoxEnvelope.ResumeLayout(false);
            this.groupBoxEnvelope.PerformLayout();
            this.panelSectionEnvelopeTable.ResumeLayout(false);
            this.panelSectionEnvelopeManual.ResumeLayout(false);
            this.panelSectionEnvelopeManual.PerformLayout();
            this.groupBoxDefineBy.ResumeLayout(false);
            this.groupBoxDefineBy.PerformLayout();
            this.groupBoxOutputPlan.ResumeLayout(false);
            this.groupBoxOutputPlan.PerformLayout();
            this.tabPageMultiple.ResumeLayout(false);
            this.groupBoxGenerateMultipleSections.ResumeLayout(false);
            this.groupBoxGenerateMultipleSections.PerformLayout();
            this.panelMultiSectCreate.ResumeLayout(false);
            this.panelMultiSectCreate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumMultiSections)).EndInit();
            this.tabPageAnnotate.ResumeLayout(false);
            this.groupBoxTicks.ResumeLayout(false);
            this.groupBoxTicks.PerformLayout();
            this.panelDepthTicks.ResumeLayout(false);
            this.panelDepthTicks.PerformLayout();
            this.panelDepthLabels.ResumeLayout(false);
            this.panelDepthLabels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLabelOffset)).EndInit();
            this.groupBoxScaling.ResumeLayout(false);
            this.groupBoxScaling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxDefaultLabelSize)).EndInit();
            this.groupBoxLabels.ResumeLayout(false);
            this.groupBoxLabels.PerformLayout();
            this.tabPageDownholeData.ResumeLayout(false);
            this.groupBoxDownholeDataDisplay.ResumeLayout(false);
            this.groupBoxDownholeDataDisplay.PerformLayout();
            this.tabPageSurfaces.ResumeLayout(false);
            this.groupBoxOtherSurface.ResumeLayout(false);
            this.groupBoxOtherSurface.PerformLayout();
            this.panelOtherSurfaceOptions.ResumeLayout(false);
            this.panelOtherSurfaceOptions.PerformLayout();
            this.panelSurfaceOffset.ResumeLayout(false);
            this.panelSurfaceOffset.PerformLayout();
            this.panelSurfaceScale.ResumeLayout(false);
            this.panelSurfaceScale.PerformLayout();
            this.panelSurfacePosition.ResumeLayout(false);
            this.panelSurfacePosition.PerformLayout();
            this.groupBoxTopo.ResumeLayout(false);
            this.groupBoxTopo.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
