namespace DownholeDataDisplay
{
    partial class FormDownholeData
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDownholeData));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.buttonAddDepthLabel = new System.Windows.Forms.Button();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.ColumnInclude = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnOffset = new Galrono.Windows.Forms.DataGridViewNumericUpDownColumn();
            this.ColumnTable = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnField = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnEdit = new System.Windows.Forms.DataGridViewImageColumn();
            this.buttonAddText = new System.Windows.Forms.Button();
            this.groupBoxSetting = new System.Windows.Forms.GroupBox();
            this.buttonOpenSetting = new System.Windows.Forms.Button();
            this.textBoxSetting = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonRemoveSettings = new System.Windows.Forms.Button();
            this.buttonSaveSettings = new System.Windows.Forms.Button();
            this.buttonAddLinegraph = new System.Windows.Forms.Button();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.buttonAddHistogram = new System.Windows.Forms.Button();
            this.buttonAddTraceShade = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonAddStructure = new System.Windows.Forms.Button();
            this.groupBoxSections = new System.Windows.Forms.GroupBox();
            this.listBoxSections = new System.Windows.Forms.ListBox();
            this.checkBoxRefreshAll = new System.Windows.Forms.CheckBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.buttonOptions = new System.Windows.Forms.Button();
            this.buttonRefreshPreview = new System.Windows.Forms.Button();
            this.comboBoxHoles = new System.Windows.Forms.ComboBox();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageSection = new System.Windows.Forms.TabPage();
            this.labelCollar = new System.Windows.Forms.Label();
            this.tabPagePreview = new System.Windows.Forms.TabPage();
            this.checkOneToOne = new System.Windows.Forms.CheckBox();
            this.pictureBoxPreview = new Galrono.Windows.Forms.GalronoPictureBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.crtRefresh = new CreateDrillholeCache.CacheRefreshToggleButton();
            this.panelBottomExtra = new System.Windows.Forms.Panel();
            this.checkBoxMultipleLayers = new System.Windows.Forms.CheckBox();
            this.numericMapScale = new System.Windows.Forms.NumericUpDown();
            this.labelMapScale = new System.Windows.Forms.Label();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.buttonTogglePanel = new System.Windows.Forms.Button();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewComboBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.groupBoxSetting.SuspendLayout();
            this.groupBoxSections.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageSection.SuspendLayout();
            this.tabPagePreview.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelBottomExtra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).BeginInit();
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
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.buttonAddDepthLabel);
            this.splitContainer.Panel1.Controls.Add(this.dataGridView);
            this.splitContainer.Panel1.Controls.Add(this.buttonAddText);
            this.splitContainer.Panel1.Controls.Add(this.groupBoxSetting);
            this.splitContainer.Panel1.Controls.Add(this.buttonAddLinegraph);
            this.splitContainer.Panel1.Controls.Add(this.buttonMoveDown);
            this.splitContainer.Panel1.Controls.Add(this.buttonMoveUp);
            this.splitContainer.Panel1.Controls.Add(this.buttonAddHistogram);
            this.splitContainer.Panel1.Controls.Add(this.buttonAddTraceShade);
            this.splitContainer.Panel1.Controls.Add(this.buttonDelete);
            this.splitContainer.Panel1.Controls.Add(this.buttonAddStructure);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.groupBoxSections);
            resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
            this.splitContainer.Click += new System.EventHandler(this.splitContainer_Click);
            // 
            // buttonAddDepthLabel
            // 
            this.buttonAddDepthLabel.Image = global::DownholeDataDisplay.Properties.Resources.DownholeDepth;
            resources.ApplyResources(this.buttonAddDepthLabel, "buttonAddDepthLabel");
            this.buttonAddDepthLabel.Name = "buttonAddDepthLabel";
            this.buttonAddDepthLabel.UseVisualStyleBackColor = true;
            this.buttonAddDepthLabel.Click += new System.EventHandler(this.buttonAddDepthLabel_Click);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToOrderColumns = true;
            this.dataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridView, "dataGridView");
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnIndex,
            this.ColumnIcon,
            this.ColumnInclude,
            this.ColumnOffset,
            this.ColumnTable,
            this.ColumnField,
            this.ColumnEdit});
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.VirtualMode = true;
            this.dataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView_CellBeginEdit);
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellClick);
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellDoubleClick);
            this.dataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridView_CellPainting);
            this.dataGridView.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dataGridView_CellToolTipTextNeeded);
            this.dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
            this.dataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValuePushed);
            this.dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_DataError);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
            this.dataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView_UserDeletedRow);
            this.dataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView_UserDeletingRow);
            // 
            // ColumnIndex
            // 
            this.ColumnIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnIndex.FillWeight = 15F;
            resources.ApplyResources(this.ColumnIndex, "ColumnIndex");
            this.ColumnIndex.Name = "ColumnIndex";
            this.ColumnIndex.ReadOnly = true;
            // 
            // ColumnIcon
            // 
            resources.ApplyResources(this.ColumnIcon, "ColumnIcon");
            this.ColumnIcon.Name = "ColumnIcon";
            this.ColumnIcon.ReadOnly = true;
            // 
            // ColumnInclude
            // 
            resources.ApplyResources(this.ColumnInclude, "ColumnInclude");
            this.ColumnInclude.Name = "ColumnInclude";
            // 
            // ColumnOffset
            // 
            this.ColumnOffset.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnOffset.DecimalPlaces = 1;
            this.ColumnOffset.FillWeight = 25.51985F;
            resources.ApplyResources(this.ColumnOffset, "ColumnOffset");
            this.ColumnOffset.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.ColumnOffset.Name = "ColumnOffset";
            // 
            // ColumnTable
            // 
            this.ColumnTable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnTable.FillWeight = 85.06616F;
            resources.ApplyResources(this.ColumnTable, "ColumnTable");
            this.ColumnTable.Name = "ColumnTable";
            this.ColumnTable.ReadOnly = true;
            this.ColumnTable.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnTable.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnField
            // 
            this.ColumnField.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnField.FillWeight = 85.06616F;
            resources.ApplyResources(this.ColumnField, "ColumnField");
            this.ColumnField.Name = "ColumnField";
            this.ColumnField.ReadOnly = true;
            this.ColumnField.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnField.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnEdit
            // 
            resources.ApplyResources(this.ColumnEdit, "ColumnEdit");
            this.ColumnEdit.Image = ((System.Drawing.Image)(resources.GetObject("ColumnEdit.Image")));
            this.ColumnEdit.Name = "ColumnEdit";
            this.ColumnEdit.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // buttonAddText
            // 
            this.buttonAddText.Image = global::DownholeDataDisplay.Properties.Resources.DownholeText;
            resources.ApplyResources(this.buttonAddText, "buttonAddText");
            this.buttonAddText.Name = "buttonAddText";
            this.buttonAddText.UseVisualStyleBackColor = true;
            this.buttonAddText.Click += new System.EventHandler(this.buttonAddText_Click);
            // 
            // groupBoxSetting
            // 
            resources.ApplyResources(this.groupBoxSetting, "groupBoxSetting");
            this.groupBoxSetting.Controls.Add(this.buttonOpenSetting);
            this.groupBoxSetting.Controls.Add(this.textBoxSetting);
            this.groupBoxSetting.Controls.Add(this.label1);
            this.groupBoxSetting.Controls.Add(this.buttonRemoveSettings);
            this.groupBoxSetting.Controls.Add(this.buttonSaveSettings);
            this.groupBoxSetting.Name = "groupBoxSetting";
            this.groupBoxSetting.TabStop = false;
            // 
            // buttonOpenSetting
            // 
            resources.ApplyResources(this.buttonOpenSetting, "buttonOpenSetting");
            this.buttonOpenSetting.Image = global::DownholeDataDisplay.Properties.Resources.open22;
            this.buttonOpenSetting.Name = "buttonOpenSetting";
            this._toolTip.SetToolTip(this.buttonOpenSetting, resources.GetString("buttonOpenSetting.ToolTip"));
            this.buttonOpenSetting.UseVisualStyleBackColor = true;
            this.buttonOpenSetting.Click += new System.EventHandler(this.buttonOpenSetting_Click);
            // 
            // textBoxSetting
            // 
            resources.ApplyResources(this.textBoxSetting, "textBoxSetting");
            this.textBoxSetting.Name = "textBoxSetting";
            this.textBoxSetting.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonRemoveSettings
            // 
            resources.ApplyResources(this.buttonRemoveSettings, "buttonRemoveSettings");
            this.buttonRemoveSettings.Image = global::DownholeDataDisplay.Properties.Resources.delete22;
            this.buttonRemoveSettings.Name = "buttonRemoveSettings";
            this._toolTip.SetToolTip(this.buttonRemoveSettings, resources.GetString("buttonRemoveSettings.ToolTip"));
            this.buttonRemoveSettings.UseVisualStyleBackColor = true;
            this.buttonRemoveSettings.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonSaveSettings
            // 
            resources.ApplyResources(this.buttonSaveSettings, "buttonSaveSettings");
            this.buttonSaveSettings.Image = global::DownholeDataDisplay.Properties.Resources.save22;
            this.buttonSaveSettings.Name = "buttonSaveSettings";
            this._toolTip.SetToolTip(this.buttonSaveSettings, resources.GetString("buttonSaveSettings.ToolTip"));
            this.buttonSaveSettings.UseVisualStyleBackColor = true;
            this.buttonSaveSettings.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonAddLinegraph
            // 
            this.buttonAddLinegraph.Image = global::DownholeDataDisplay.Properties.Resources.DownholeLinegraph;
            resources.ApplyResources(this.buttonAddLinegraph, "buttonAddLinegraph");
            this.buttonAddLinegraph.Name = "buttonAddLinegraph";
            this.buttonAddLinegraph.UseVisualStyleBackColor = true;
            this.buttonAddLinegraph.Click += new System.EventHandler(this.buttonAddLinegraph_Click);
            // 
            // buttonMoveDown
            // 
            this.buttonMoveDown.Image = global::DownholeDataDisplay.Properties.Resources.Next;
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.Name = "buttonMoveDown";
            this._toolTip.SetToolTip(this.buttonMoveDown, resources.GetString("buttonMoveDown.ToolTip"));
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // buttonMoveUp
            // 
            this.buttonMoveUp.Image = global::DownholeDataDisplay.Properties.Resources.previous;
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.Name = "buttonMoveUp";
            this._toolTip.SetToolTip(this.buttonMoveUp, resources.GetString("buttonMoveUp.ToolTip"));
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // buttonAddHistogram
            // 
            this.buttonAddHistogram.Image = global::DownholeDataDisplay.Properties.Resources.DownholeHistogram;
            resources.ApplyResources(this.buttonAddHistogram, "buttonAddHistogram");
            this.buttonAddHistogram.Name = "buttonAddHistogram";
            this.buttonAddHistogram.UseVisualStyleBackColor = true;
            this.buttonAddHistogram.Click += new System.EventHandler(this.buttonAddHistogram_Click);
            // 
            // buttonAddTraceShade
            // 
            this.buttonAddTraceShade.Image = global::DownholeDataDisplay.Properties.Resources.DownholeTraceshade;
            resources.ApplyResources(this.buttonAddTraceShade, "buttonAddTraceShade");
            this.buttonAddTraceShade.Name = "buttonAddTraceShade";
            this.buttonAddTraceShade.UseVisualStyleBackColor = true;
            this.buttonAddTraceShade.Click += new System.EventHandler(this.buttonAddTraceShade_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Image = global::DownholeDataDisplay.Properties.Resources.deleteGosford;
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this._toolTip.SetToolTip(this.buttonDelete, resources.GetString("buttonDelete.ToolTip"));
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonAddStructure
            // 
            this.buttonAddStructure.Image = global::DownholeDataDisplay.Properties.Resources.DownholeStructure;
            resources.ApplyResources(this.buttonAddStructure, "buttonAddStructure");
            this.buttonAddStructure.Name = "buttonAddStructure";
            this.buttonAddStructure.UseVisualStyleBackColor = true;
            this.buttonAddStructure.Click += new System.EventHandler(this.buttonAddStructure_Click);
            // 
            // groupBoxSections
            // 
            this.groupBoxSections.Controls.Add(this.listBoxSections);
            resources.ApplyResources(this.groupBoxSections, "groupBoxSections");
            this.groupBoxSections.Name = "groupBoxSections";
            this.groupBoxSections.TabStop = false;
            // 
            // listBoxSections
            // 
            resources.ApplyResources(this.listBoxSections, "listBoxSections");
            this.listBoxSections.FormattingEnabled = true;
            this.listBoxSections.Name = "listBoxSections";
            this.listBoxSections.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxSections.Sorted = true;
            this.listBoxSections.SelectedIndexChanged += new System.EventHandler(this.listBoxSections_SelectedIndexChanged);
            // 
            // checkBoxRefreshAll
            // 
            resources.ApplyResources(this.checkBoxRefreshAll, "checkBoxRefreshAll");
            this.checkBoxRefreshAll.Checked = true;
            this.checkBoxRefreshAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRefreshAll.Name = "checkBoxRefreshAll";
            this.checkBoxRefreshAll.UseVisualStyleBackColor = true;
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // buttonOptions
            // 
            resources.ApplyResources(this.buttonOptions, "buttonOptions");
            this.buttonOptions.Image = global::DownholeDataDisplay.Properties.Resources.SettingsSmall;
            this.buttonOptions.Name = "buttonOptions";
            this._toolTip.SetToolTip(this.buttonOptions, resources.GetString("buttonOptions.ToolTip"));
            this.buttonOptions.UseVisualStyleBackColor = true;
            this.buttonOptions.Click += new System.EventHandler(this.buttonOptions_Click);
            // 
            // buttonRefreshPreview
            // 
            resources.ApplyResources(this.buttonRefreshPreview, "buttonRefreshPreview");
            this.buttonRefreshPreview.Name = "buttonRefreshPreview";
            this.buttonRefreshPreview.UseVisualStyleBackColor = true;
            this.buttonRefreshPreview.Click += new System.EventHandler(this.buttonRefreshPreview_Click);
            // 
            // comboBoxHoles
            // 
            resources.ApplyResources(this.comboBoxHoles, "comboBoxHoles");
            this.comboBoxHoles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHoles.FormattingEnabled = true;
            this.comboBoxHoles.Name = "comboBoxHoles";
            this.comboBoxHoles.SelectedIndexChanged += new System.EventHandler(this.comboBoxHoles_SelectedIndexChanged);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = ((System.Drawing.Image)(resources.GetObject("brandedTitleBar.Image")));
            this.brandedTitleBar.ImageWidth = 51;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPageSection);
            this.tabControl.Controls.Add(this.tabPagePreview);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageSection
            // 
            this.tabPageSection.Controls.Add(this.labelCollar);
            this.tabPageSection.Controls.Add(this.comboBoxHoles);
            resources.ApplyResources(this.tabPageSection, "tabPageSection");
            this.tabPageSection.Name = "tabPageSection";
            this.tabPageSection.UseVisualStyleBackColor = true;
            // 
            // labelCollar
            // 
            resources.ApplyResources(this.labelCollar, "labelCollar");
            this.labelCollar.Name = "labelCollar";
            // 
            // tabPagePreview
            // 
            this.tabPagePreview.Controls.Add(this.checkOneToOne);
            this.tabPagePreview.Controls.Add(this.pictureBoxPreview);
            this.tabPagePreview.Controls.Add(this.buttonRefreshPreview);
            resources.ApplyResources(this.tabPagePreview, "tabPagePreview");
            this.tabPagePreview.Name = "tabPagePreview";
            this.tabPagePreview.UseVisualStyleBackColor = true;
            // 
            // checkOneToOne
            // 
            resources.ApplyResources(this.checkOneToOne, "checkOneToOne");
            this.checkOneToOne.Name = "checkOneToOne";
            this.checkOneToOne.UseVisualStyleBackColor = true;
            this.checkOneToOne.CheckedChanged += new System.EventHandler(this.checkOneToOne_CheckedChanged);
            // 
            // pictureBoxPreview
            // 
            resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
            this.pictureBoxPreview.BackColor = System.Drawing.Color.White;
            this.pictureBoxPreview.Image = null;
            this.pictureBoxPreview.ImageSizeMode = Galrono.Windows.Forms.SizeMode.Stretch;
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.Click += new System.EventHandler(this.pictureBoxPreview_Click);
            this.pictureBoxPreview.DoubleClick += new System.EventHandler(this.pictureBoxPreview_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.crtRefresh);
            this.panelBottom.Controls.Add(this.okBtn);
            this.panelBottom.Controls.Add(this.cancelBtn);
            this.panelBottom.Controls.Add(this.panelBottomExtra);
            this.panelBottom.Controls.Add(this.progressBar);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // crtRefresh
            // 
            resources.ApplyResources(this.crtRefresh, "crtRefresh");
            this.crtRefresh.DrillHoleProject = null;
            this.crtRefresh.Name = "crtRefresh";
            // 
            // panelBottomExtra
            // 
            this.panelBottomExtra.Controls.Add(this.checkBoxMultipleLayers);
            this.panelBottomExtra.Controls.Add(this.numericMapScale);
            this.panelBottomExtra.Controls.Add(this.labelMapScale);
            this.panelBottomExtra.Controls.Add(this.checkBoxRefreshAll);
            this.panelBottomExtra.Controls.Add(this.buttonOptions);
            resources.ApplyResources(this.panelBottomExtra, "panelBottomExtra");
            this.panelBottomExtra.Name = "panelBottomExtra";
            // 
            // checkBoxMultipleLayers
            // 
            resources.ApplyResources(this.checkBoxMultipleLayers, "checkBoxMultipleLayers");
            this.checkBoxMultipleLayers.Name = "checkBoxMultipleLayers";
            this.checkBoxMultipleLayers.UseVisualStyleBackColor = true;
            // 
            // numericMapScale
            // 
            this.numericMapScale.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            resources.ApplyResources(this.numericMapScale, "numericMapScale");
            this.numericMapScale.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.numericMapScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericMapScale.Name = "numericMapScale";
            this.numericMapScale.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericMapScale.ValueChanged += new System.EventHandler(this.numericMapScale_ValueChanged);
            // 
            // labelMapScale
            // 
            resources.ApplyResources(this.labelMapScale, "labelMapScale");
            this.labelMapScale.Name = "labelMapScale";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.IsAborting = false;
            this.progressBar.Name = "progressBar";
            // 
            // buttonTogglePanel
            // 
            resources.ApplyResources(this.buttonTogglePanel, "buttonTogglePanel");
            this.buttonTogglePanel.Name = "buttonTogglePanel";
            this._toolTip.SetToolTip(this.buttonTogglePanel, resources.GetString("buttonTogglePanel.ToolTip"));
            this.buttonTogglePanel.UseVisualStyleBackColor = true;
            this.buttonTogglePanel.Click += new System.EventHandler(this.buttonTogglePanel_Click);
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewComboBoxColumn1, "dataGridViewComboBoxColumn1");
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewComboBoxColumn2
            // 
            this.dataGridViewComboBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewComboBoxColumn2, "dataGridViewComboBoxColumn2");
            this.dataGridViewComboBoxColumn2.Name = "dataGridViewComboBoxColumn2";
            this.dataGridViewComboBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // FormDownholeData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonTogglePanel);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.panelBottom);
            this.Name = "FormDownholeData";
            this.Activated += new System.EventHandler(this.FormDownholeData_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDownholeData_FormClosing);
            this.Load += new System.EventHandler(this.FormDownholeData_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.groupBoxSetting.ResumeLayout(false);
            this.groupBoxSetting.PerformLayout();
            this.groupBoxSections.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageSection.ResumeLayout(false);
            this.tabPageSection.PerformLayout();
            this.tabPagePreview.ResumeLayout(false);
            this.tabPagePreview.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottomExtra.ResumeLayout(false);
            this.panelBottomExtra.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.ListBox listBoxSections;
        private System.Windows.Forms.Button buttonOptions;
        private System.Windows.Forms.Button buttonAddText;
        private System.Windows.Forms.Button buttonAddLinegraph;
        private System.Windows.Forms.Button buttonAddHistogram;
        private System.Windows.Forms.Button buttonAddTraceShade;
        private System.Windows.Forms.Button buttonAddStructure;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.ComboBox comboBoxHoles;
        private System.Windows.Forms.Button buttonRefreshPreview;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPagePreview;
        private System.Windows.Forms.TabPage tabPageSection;
        private System.Windows.Forms.Label labelCollar;
        private System.Windows.Forms.Button buttonSaveSettings;
        private System.Windows.Forms.Button buttonRemoveSettings;
        private Galrono.Windows.Forms.GalronoPictureBox pictureBoxPreview;
        private System.Windows.Forms.CheckBox checkOneToOne;
        private System.Windows.Forms.GroupBox groupBoxSections;
        private System.Windows.Forms.Button buttonMoveUp;
        private System.Windows.Forms.Button buttonMoveDown;
        private System.Windows.Forms.GroupBox groupBoxSetting;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxRefreshAll;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonTogglePanel;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
        private System.Windows.Forms.NumericUpDown numericMapScale;
        private System.Windows.Forms.Label labelMapScale;
        private System.Windows.Forms.Button buttonOpenSetting;
        private System.Windows.Forms.TextBox textBoxSetting;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnIndex;
        private System.Windows.Forms.DataGridViewImageColumn ColumnIcon;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnInclude;
        private Galrono.Windows.Forms.DataGridViewNumericUpDownColumn ColumnOffset;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTable;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnField;
        private System.Windows.Forms.DataGridViewImageColumn ColumnEdit;
        private System.Windows.Forms.Button buttonAddDepthLabel;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Panel panelBottomExtra;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.CheckBox checkBoxMultipleLayers;
        private CreateDrillholeCache.CacheRefreshToggleButton crtRefresh;
    }
}
