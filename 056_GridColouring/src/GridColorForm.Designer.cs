namespace GridColouring
{
    public partial class GridColorForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.openLutFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openGridFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveLutFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.histogramContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStripMethod = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.naturalBreaksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meanStandardDeviationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.equalIntervalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createHistWorker = new System.ComponentModel.BackgroundWorker();
            this.readGridInfoWorker = new System.ComponentModel.BackgroundWorker();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.gridLabel = new System.Windows.Forms.Label();
            this.textboxGridList = new System.Windows.Forms.TextBox();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.labelPrimary = new System.Windows.Forms.Label();
            this.labelCurrent = new System.Windows.Forms.Label();
            this.textCurrent = new System.Windows.Forms.TextBox();
            this.btnSettingLoad = new System.Windows.Forms.Button();
            this.btnSettingSave = new System.Windows.Forms.Button();
            this.btnSettingDelete = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.autoApplyCheck = new System.Windows.Forms.CheckBox();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.labelLoading = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.colorPage = new System.Windows.Forms.TabPage();
            this.sunPage = new System.Windows.Forms.TabPage();
            this.histPage = new System.Windows.Forms.TabPage();
            this.currentDisplayText = new System.Windows.Forms.Label();
            this.comboLUT = new System.Windows.Forms.ComboBox();
            this.btnLUTEdit = new System.Windows.Forms.Button();
            this.newBtn = new System.Windows.Forms.Button();
            this.btnLUTFactory = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.colorPalette = new Galrono.Windows.Forms.ColorPalette();
            this.minLabel = new System.Windows.Forms.Label();
            this.maxLabel = new System.Windows.Forms.Label();
            this.optionsGroup = new System.Windows.Forms.GroupBox();
            this.radioAutoClip = new System.Windows.Forms.RadioButton();
            this.radioEqualization = new System.Windows.Forms.RadioButton();
            this.radioPercentile = new System.Windows.Forms.RadioButton();
            this.radioData = new System.Windows.Forms.RadioButton();
            this.radioAdvanced = new System.Windows.Forms.RadioButton();
            this.radioRGB = new System.Windows.Forms.RadioButton();
            this.panelStretch = new System.Windows.Forms.Panel();
            this.labelMinClip = new System.Windows.Forms.Label();
            this.labelMaxClip = new System.Windows.Forms.Label();
            this.radioKeyGrid = new System.Windows.Forms.RadioButton();
            this.textMinGrid = new System.Windows.Forms.TextBox();
            this.textMaxGrid = new System.Windows.Forms.TextBox();
            this.radioKeyValue = new System.Windows.Forms.RadioButton();
            this.textMinValue = new System.Windows.Forms.TextBox();
            this.textMaxValue = new System.Windows.Forms.TextBox();
            this.radioKeyPercentage = new System.Windows.Forms.RadioButton();
            this.textMinPercentage = new System.Windows.Forms.TextBox();
            this.textMaxPercentage = new System.Windows.Forms.TextBox();
            this.radioKeyPercentile = new System.Windows.Forms.RadioButton();
            this.textMinPercentile = new System.Windows.Forms.TextBox();
            this.textMaxPercentile = new System.Windows.Forms.TextBox();
            this.btn100 = new System.Windows.Forms.Button();
            this.btn99age = new System.Windows.Forms.Button();
            this.btn999age = new System.Windows.Forms.Button();
            this.btn99ile = new System.Windows.Forms.Button();
            this.btn999ile = new System.Windows.Forms.Button();
            this.checkClipTransparent = new System.Windows.Forms.CheckBox();
            this.datagridValue = new System.Windows.Forms.DataGrid();
            this.datagridPercentage = new System.Windows.Forms.DataGrid();
            this.datagridPercentile = new System.Windows.Forms.DataGrid();
            this.panelTable = new System.Windows.Forms.Panel();
            this.comboGenerate = new System.Windows.Forms.ComboBox();
            this.checkInterpolate = new System.Windows.Forms.CheckBox();
            this.datagridBreaks = new System.Windows.Forms.DataGrid();
            this.panelRGB = new System.Windows.Forms.Panel();
            this.labelRed = new System.Windows.Forms.Label();
            this.comboBoxBandRed = new System.Windows.Forms.ComboBox();
            this.labelGreen = new System.Windows.Forms.Label();
            this.comboBoxBandGreen = new System.Windows.Forms.ComboBox();
            this.labelBlue = new System.Windows.Forms.Label();
            this.comboBoxBandBlue = new System.Windows.Forms.ComboBox();
            this.labelIntensity = new System.Windows.Forms.Label();
            this.comboBoxBandIntensity = new System.Windows.Forms.ComboBox();
            this.radioRGBLinear = new System.Windows.Forms.RadioButton();
            this.radioRGBEqualized = new System.Windows.Forms.RadioButton();
            this.transparencyGroup = new System.Windows.Forms.GroupBox();
            this.transparencyCheck = new System.Windows.Forms.CheckBox();
            this.transparencySlider = new System.Windows.Forms.TrackBar();
            this.transLabel1 = new System.Windows.Forms.Label();
            this.transLabel2 = new System.Windows.Forms.Label();
            this.sunCheck = new System.Windows.Forms.CheckBox();
            this.angleBtn = new Galrono.Windows.Forms.AngleButton();
            this.sunMarker = new System.Windows.Forms.PictureBox();
            this.highlightMarker = new System.Windows.Forms.PictureBox();
            this.label15 = new System.Windows.Forms.Label();
            this.sunShadeGroup = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.sunAngleText = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.sunElevationText = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.sunSaturationText = new System.Windows.Forms.TextBox();
            this.sunSaturationBar = new System.Windows.Forms.TrackBar();
            this.label6 = new System.Windows.Forms.Label();
            this.sunIntensityText = new System.Windows.Forms.TextBox();
            this.sunIntensityBar = new System.Windows.Forms.TrackBar();
            this.label9 = new System.Windows.Forms.Label();
            this.sunShadowText = new System.Windows.Forms.TextBox();
            this.sunShadowBar = new System.Windows.Forms.TrackBar();
            this.specCheck = new System.Windows.Forms.CheckBox();
            this.sunHighlightGroup = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.specAngleText = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.specElevationText = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.specSaturationText = new System.Windows.Forms.TextBox();
            this.specSaturationBar = new System.Windows.Forms.TrackBar();
            this.label11 = new System.Windows.Forms.Label();
            this.specIntensityText = new System.Windows.Forms.TextBox();
            this.specIntensityBar = new System.Windows.Forms.TrackBar();
            this.methodGroupBox = new System.Windows.Forms.GroupBox();
            this.labelHistMethod = new System.Windows.Forms.Label();
            this.coloringTypeCombo = new System.Windows.Forms.ComboBox();
            this.comboGenerateH = new System.Windows.Forms.ComboBox();
            this.panelHistogram = new HistogramChart();
            this.labelMinHist = new System.Windows.Forms.Label();
            this.labelMaxHist = new System.Windows.Forms.Label();
            this.labelMinHistG = new System.Windows.Forms.Label();
            this.labelMaxHistG = new System.Windows.Forms.Label();
            this.labelMinHistB = new System.Windows.Forms.Label();
            this.labelMaxHistB = new System.Windows.Forms.Label();
            this.labelLowClip = new System.Windows.Forms.Label();
            this.textMinHist = new System.Windows.Forms.TextBox();
            this.labelHighClip = new System.Windows.Forms.Label();
            this.textMaxHist = new System.Windows.Forms.TextBox();
            this.zoomHistogram = new System.Windows.Forms.CheckBox();
            this.recomputeHistBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // brandedTitleBar
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.SetBounds(0, 0, 600, 48);
            this.brandedTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.brandedTitleBar.Description = "Colour grid layers";
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            this.Controls.Add(this.brandedTitleBar);
            // gridLabel
            this.gridLabel.Name = "gridLabel";
            this.gridLabel.SetBounds(8, 58, 60, 20);
            this.gridLabel.Text = "Grid(s):";
            this.Controls.Add(this.gridLabel);
            // textboxGridList
            this.textboxGridList.Name = "textboxGridList";
            this.textboxGridList.SetBounds(70, 56, 330, 20);
            this.textboxGridList.ReadOnly = true;
            this.Controls.Add(this.textboxGridList);
            // buttonSelect
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.SetBounds(406, 54, 80, 23);
            this.buttonSelect.Text = "Select...";
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            this.Controls.Add(this.buttonSelect);
            // labelPrimary
            this.labelPrimary.Name = "labelPrimary";
            this.labelPrimary.SetBounds(492, 58, 100, 20);
            this.labelPrimary.Text = "(primary first)";
            this.labelPrimary.Visible = false;
            this.Controls.Add(this.labelPrimary);
            // labelCurrent
            this.labelCurrent.Name = "labelCurrent";
            this.labelCurrent.SetBounds(8, 86, 60, 20);
            this.labelCurrent.Text = "Settings:";
            this.Controls.Add(this.labelCurrent);
            // textCurrent
            this.textCurrent.Name = "textCurrent";
            this.textCurrent.SetBounds(70, 84, 250, 20);
            this.textCurrent.ReadOnly = true;
            this.Controls.Add(this.textCurrent);
            // btnSettingLoad
            this.btnSettingLoad.Name = "btnSettingLoad";
            this.btnSettingLoad.SetBounds(326, 82, 80, 23);
            this.btnSettingLoad.Text = "Load...";
            this.btnSettingLoad.Click += new System.EventHandler(this.btnSettingLoad_Click);
            this.Controls.Add(this.btnSettingLoad);
            // btnSettingSave
            this.btnSettingSave.Name = "btnSettingSave";
            this.btnSettingSave.SetBounds(410, 82, 80, 23);
            this.btnSettingSave.Text = "Save...";
            this.btnSettingSave.Click += new System.EventHandler(this.btnSettingSave_Click);
            this.Controls.Add(this.btnSettingSave);
            // btnSettingDelete
            this.btnSettingDelete.Name = "btnSettingDelete";
            this.btnSettingDelete.SetBounds(494, 82, 80, 23);
            this.btnSettingDelete.Text = "Delete...";
            this.btnSettingDelete.Click += new System.EventHandler(this.btnSettingDelete_Click);
            this.Controls.Add(this.btnSettingDelete);
            // tabControl
            this.tabControl.Name = "tabControl";
            this.tabControl.SetBounds(8, 112, 584, 500);
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.OnTab);
            this.Controls.Add(this.tabControl);
            // autoApplyCheck
            this.autoApplyCheck.Name = "autoApplyCheck";
            this.autoApplyCheck.SetBounds(8, 622, 90, 22);
            this.autoApplyCheck.Text = "Auto apply";
            this.autoApplyCheck.CheckedChanged += new System.EventHandler(this.autoApplyCheck_CheckedChanged);
            this.Controls.Add(this.autoApplyCheck);
            // progressBar
            this.progressBar.Name = "progressBar";
            this.progressBar.SetBounds(104, 622, 150, 20);
            this.progressBar.Visible = false;
            this.Controls.Add(this.progressBar);
            // labelLoading
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.SetBounds(260, 625, 150, 20);
            this.labelLoading.Text = "Loading...";
            this.labelLoading.Visible = false;
            this.Controls.Add(this.labelLoading);
            // okButton
            this.okButton.Name = "okButton";
            this.okButton.SetBounds(426, 620, 80, 23);
            this.okButton.Text = "Apply";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            this.Controls.Add(this.okButton);
            // closeButton
            this.closeButton.Name = "closeButton";
            this.closeButton.SetBounds(512, 620, 80, 23);
            this.closeButton.Text = "Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            this.Controls.Add(this.closeButton);
            // colorPage
            this.colorPage.Name = "colorPage";
            this.colorPage.Text = "Colour";
            this.tabControl.Controls.Add(this.colorPage);
            // sunPage
            this.sunPage.Name = "sunPage";
            this.sunPage.Text = "Sun Shading";
            this.tabControl.Controls.Add(this.sunPage);
            // histPage
            this.histPage.Name = "histPage";
            this.histPage.Text = "Histogram";
            this.tabControl.Controls.Add(this.histPage);
            // currentDisplayText
            this.currentDisplayText.Name = "currentDisplayText";
            this.currentDisplayText.SetBounds(6, 10, 80, 20);
            this.currentDisplayText.Text = "Colour table:";
            this.colorPage.Controls.Add(this.currentDisplayText);
            // comboLUT
            this.comboLUT.Name = "comboLUT";
            this.comboLUT.SetBounds(90, 7, 220, 21);
            this.comboLUT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLUT.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboLUT.SelectedIndexChanged += new System.EventHandler(this.OnLUT);
            this.comboLUT.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboLUT_DrawItem);
            this.colorPage.Controls.Add(this.comboLUT);
            // btnLUTEdit
            this.btnLUTEdit.Name = "btnLUTEdit";
            this.btnLUTEdit.SetBounds(316, 6, 75, 23);
            this.btnLUTEdit.Text = "Open...";
            this.btnLUTEdit.Click += new System.EventHandler(this.loadBtn_Click);
            this.colorPage.Controls.Add(this.btnLUTEdit);
            // newBtn
            this.newBtn.Name = "newBtn";
            this.newBtn.SetBounds(396, 6, 75, 23);
            this.newBtn.Text = "Editor...";
            this.newBtn.Click += new System.EventHandler(this.newBtn_Click);
            this.colorPage.Controls.Add(this.newBtn);
            // btnLUTFactory
            this.btnLUTFactory.Name = "btnLUTFactory";
            this.btnLUTFactory.SetBounds(476, 6, 90, 23);
            this.btnLUTFactory.Text = "Save as table";
            this.btnLUTFactory.Click += new System.EventHandler(this.btnSaveColorBar_Click);
            this.colorPage.Controls.Add(this.btnLUTFactory);
            // pictureBox1
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.SetBounds(6, 36, 560, 2);
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorPage.Controls.Add(this.pictureBox1);
            // colorPalette
            this.colorPalette.Name = "colorPalette";
            this.colorPalette.SetBounds(90, 42, 380, 20);
            this.colorPage.Controls.Add(this.colorPalette);
            // minLabel
            this.minLabel.Name = "minLabel";
            this.minLabel.SetBounds(6, 45, 80, 18);
            this.minLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.colorPage.Controls.Add(this.minLabel);
            // maxLabel
            this.maxLabel.Name = "maxLabel";
            this.maxLabel.SetBounds(476, 45, 90, 18);
            this.colorPage.Controls.Add(this.maxLabel);
            // optionsGroup
            this.optionsGroup.Name = "optionsGroup";
            this.optionsGroup.SetBounds(6, 68, 560, 48);
            this.optionsGroup.Text = "Method";
            this.colorPage.Controls.Add(this.optionsGroup);
            // radioAutoClip
            this.radioAutoClip.Name = "radioAutoClip";
            this.radioAutoClip.SetBounds(8, 18, 90, 22);
            this.radioAutoClip.Text = "Linear";
            this.radioAutoClip.CheckedChanged += new System.EventHandler(this.OnMethod);
            this.optionsGroup.Controls.Add(this.radioAutoClip);
            // radioEqualization
            this.radioEqualization.Name = "radioEqualization";
            this.radioEqualization.SetBounds(99, 18, 90, 22);
            this.radioEqualization.Text = "Equalization";
            this.radioEqualization.CheckedChanged += new System.EventHandler(this.OnMethod);
            this.optionsGroup.Controls.Add(this.radioEqualization);
            // radioPercentile
            this.radioPercentile.Name = "radioPercentile";
            this.radioPercentile.SetBounds(190, 18, 90, 22);
            this.radioPercentile.Text = "Percentages";
            this.radioPercentile.CheckedChanged += new System.EventHandler(this.OnMethod);
            this.optionsGroup.Controls.Add(this.radioPercentile);
            // radioData
            this.radioData.Name = "radioData";
            this.radioData.SetBounds(281, 18, 90, 22);
            this.radioData.Text = "Values";
            this.radioData.CheckedChanged += new System.EventHandler(this.OnMethod);
            this.optionsGroup.Controls.Add(this.radioData);
            // radioAdvanced
            this.radioAdvanced.Name = "radioAdvanced";
            this.radioAdvanced.SetBounds(372, 18, 90, 22);
            this.radioAdvanced.Text = "Percentiles";
            this.radioAdvanced.CheckedChanged += new System.EventHandler(this.OnMethod);
            this.optionsGroup.Controls.Add(this.radioAdvanced);
            // radioRGB
            this.radioRGB.Name = "radioRGB";
            this.radioRGB.SetBounds(463, 18, 90, 22);
            this.radioRGB.Text = "RGB";
            this.radioRGB.CheckedChanged += new System.EventHandler(this.OnMethod);
            this.optionsGroup.Controls.Add(this.radioRGB);
            // panelStretch
            this.panelStretch.Name = "panelStretch";
            this.panelStretch.SetBounds(6, 120, 560, 230);
            this.colorPage.Controls.Add(this.panelStretch);
            // labelMinClip
            this.labelMinClip.Name = "labelMinClip";
            this.labelMinClip.SetBounds(110, 2, 90, 18);
            this.labelMinClip.Text = "Minimum";
            this.panelStretch.Controls.Add(this.labelMinClip);
            // labelMaxClip
            this.labelMaxClip.Name = "labelMaxClip";
            this.labelMaxClip.SetBounds(210, 2, 90, 18);
            this.labelMaxClip.Text = "Maximum";
            this.panelStretch.Controls.Add(this.labelMaxClip);
            // radioKeyGrid
            this.radioKeyGrid.Name = "radioKeyGrid";
            this.radioKeyGrid.SetBounds(2, 22, 100, 22);
            this.radioKeyGrid.Text = "Grid";
            this.radioKeyGrid.CheckedChanged += new System.EventHandler(this.OnClipKey);
            this.panelStretch.Controls.Add(this.radioKeyGrid);
            // textMinGrid
            this.textMinGrid.Name = "textMinGrid";
            this.textMinGrid.SetBounds(110, 22, 90, 20);
            this.textMinGrid.ReadOnly = true;
            this.panelStretch.Controls.Add(this.textMinGrid);
            // textMaxGrid
            this.textMaxGrid.Name = "textMaxGrid";
            this.textMaxGrid.SetBounds(210, 22, 90, 20);
            this.textMaxGrid.ReadOnly = true;
            this.panelStretch.Controls.Add(this.textMaxGrid);
            // radioKeyValue
            this.radioKeyValue.Name = "radioKeyValue";
            this.radioKeyValue.SetBounds(2, 48, 100, 22);
            this.radioKeyValue.Text = "Value";
            this.radioKeyValue.CheckedChanged += new System.EventHandler(this.OnClipKey);
            this.panelStretch.Controls.Add(this.radioKeyValue);
            // textMinValue
            this.textMinValue.Name = "textMinValue";
            this.textMinValue.SetBounds(110, 48, 90, 20);
            this.textMinValue.Validating += new System.ComponentModel.CancelEventHandler(this.OnClipField);
            this.panelStretch.Controls.Add(this.textMinValue);
            // textMaxValue
            this.textMaxValue.Name = "textMaxValue";
            this.textMaxValue.SetBounds(210, 48, 90, 20);
            this.textMaxValue.Validating += new System.ComponentModel.CancelEventHandler(this.OnClipField);
            this.panelStretch.Controls.Add(this.textMaxValue);
            // radioKeyPercentage
            this.radioKeyPercentage.Name = "radioKeyPercentage";
            this.radioKeyPercentage.SetBounds(2, 74, 100, 22);
            this.radioKeyPercentage.Text = "Percentage";
            this.radioKeyPercentage.CheckedChanged += new System.EventHandler(this.OnClipKey);
            this.panelStretch.Controls.Add(this.radioKeyPercentage);
            // textMinPercentage
            this.textMinPercentage.Name = "textMinPercentage";
            this.textMinPercentage.SetBounds(110, 74, 90, 20);
            this.textMinPercentage.Validating += new System.ComponentModel.CancelEventHandler(this.OnClipField);
            this.panelStretch.Controls.Add(this.textMinPercentage);
            // textMaxPercentage
            this.textMaxPercentage.Name = "textMaxPercentage";
            this.textMaxPercentage.SetBounds(210, 74, 90, 20);
            this.textMaxPercentage.Validating += new System.ComponentModel.CancelEventHandler(this.OnClipField);
            this.panelStretch.Controls.Add(this.textMaxPercentage);
            // radioKeyPercentile
            this.radioKeyPercentile.Name = "radioKeyPercentile";
            this.radioKeyPercentile.SetBounds(2, 100, 100, 22);
            this.radioKeyPercentile.Text = "Percentile";
            this.radioKeyPercentile.CheckedChanged += new System.EventHandler(this.OnClipKey);
            this.panelStretch.Controls.Add(this.radioKeyPercentile);
            // textMinPercentile
            this.textMinPercentile.Name = "textMinPercentile";
            this.textMinPercentile.SetBounds(110, 100, 90, 20);
            this.textMinPercentile.Validating += new System.ComponentModel.CancelEventHandler(this.OnClipField);
            this.panelStretch.Controls.Add(this.textMinPercentile);
            // textMaxPercentile
            this.textMaxPercentile.Name = "textMaxPercentile";
            this.textMaxPercentile.SetBounds(210, 100, 90, 20);
            this.textMaxPercentile.Validating += new System.ComponentModel.CancelEventHandler(this.OnClipField);
            this.panelStretch.Controls.Add(this.textMaxPercentile);
            // btn100
            this.btn100.Name = "btn100";
            this.btn100.SetBounds(320, 22, 74, 23);
            this.btn100.Text = "100%";
            this.btn100.Click += new System.EventHandler(this.btnAutoClip_Click);
            this.panelStretch.Controls.Add(this.btn100);
            // btn99age
            this.btn99age.Name = "btn99age";
            this.btn99age.SetBounds(398, 22, 74, 23);
            this.btn99age.Text = "99%";
            this.btn99age.Click += new System.EventHandler(this.btnAutoClip_Click);
            this.panelStretch.Controls.Add(this.btn99age);
            // btn999age
            this.btn999age.Name = "btn999age";
            this.btn999age.SetBounds(476, 22, 74, 23);
            this.btn999age.Text = "99.9%";
            this.btn999age.Click += new System.EventHandler(this.btnAutoClip_Click);
            this.panelStretch.Controls.Add(this.btn999age);
            // btn99ile
            this.btn99ile.Name = "btn99ile";
            this.btn99ile.SetBounds(320, 48, 74, 23);
            this.btn99ile.Text = "99 ile";
            this.btn99ile.Click += new System.EventHandler(this.btnAutoClip_Click);
            this.panelStretch.Controls.Add(this.btn99ile);
            // btn999ile
            this.btn999ile.Name = "btn999ile";
            this.btn999ile.SetBounds(398, 48, 74, 23);
            this.btn999ile.Text = "99.9 ile";
            this.btn999ile.Click += new System.EventHandler(this.btnAutoClip_Click);
            this.panelStretch.Controls.Add(this.btn999ile);
            // checkClipTransparent
            this.checkClipTransparent.Name = "checkClipTransparent";
            this.checkClipTransparent.SetBounds(2, 130, 250, 22);
            this.checkClipTransparent.Text = "Clipped cells transparent";
            this.checkClipTransparent.Click += new System.EventHandler(this.OnClipTransparent);
            this.panelStretch.Controls.Add(this.checkClipTransparent);
            // datagridValue
            this.datagridValue.Name = "datagridValue";
            this.datagridValue.SetBounds(2, 156, 180, 70);
            this.datagridValue.Visible = false;
            this.panelStretch.Controls.Add(this.datagridValue);
            // datagridPercentage
            this.datagridPercentage.Name = "datagridPercentage";
            this.datagridPercentage.SetBounds(188, 156, 180, 70);
            this.datagridPercentage.Visible = false;
            this.panelStretch.Controls.Add(this.datagridPercentage);
            // datagridPercentile
            this.datagridPercentile.Name = "datagridPercentile";
            this.datagridPercentile.SetBounds(374, 156, 180, 70);
            this.datagridPercentile.Visible = false;
            this.panelStretch.Controls.Add(this.datagridPercentile);
            // panelTable
            this.panelTable.Name = "panelTable";
            this.panelTable.SetBounds(6, 120, 560, 230);
            this.panelTable.Visible = false;
            this.colorPage.Controls.Add(this.panelTable);
            // comboGenerate
            this.comboGenerate.Name = "comboGenerate";
            this.comboGenerate.SetBounds(2, 2, 250, 21);
            this.comboGenerate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboGenerate.SelectedIndexChanged += new System.EventHandler(this.OnGenerateA);
            this.panelTable.Controls.Add(this.comboGenerate);
            // checkInterpolate
            this.checkInterpolate.Name = "checkInterpolate";
            this.checkInterpolate.SetBounds(262, 2, 200, 22);
            this.checkInterpolate.Text = "Interpolate colours";
            this.checkInterpolate.Click += new System.EventHandler(this.interpolateColorCheck_Click);
            this.panelTable.Controls.Add(this.checkInterpolate);
            // datagridBreaks
            this.datagridBreaks.Name = "datagridBreaks";
            this.datagridBreaks.SetBounds(2, 28, 554, 198);
            this.panelTable.Controls.Add(this.datagridBreaks);
            // panelRGB
            this.panelRGB.Name = "panelRGB";
            this.panelRGB.SetBounds(6, 120, 560, 230);
            this.panelRGB.Visible = false;
            this.colorPage.Controls.Add(this.panelRGB);
            // labelRed
            this.labelRed.Name = "labelRed";
            this.labelRed.SetBounds(2, 6, 70, 20);
            this.labelRed.Text = "Red:";
            this.panelRGB.Controls.Add(this.labelRed);
            // comboBoxBandRed
            this.comboBoxBandRed.Name = "comboBoxBandRed";
            this.comboBoxBandRed.SetBounds(76, 3, 220, 21);
            this.comboBoxBandRed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBandRed.Items.AddRange(new object[] { "none" });
            this.comboBoxBandRed.SelectedIndexChanged += new System.EventHandler(this.OnBandChange);
            this.panelRGB.Controls.Add(this.comboBoxBandRed);
            // labelGreen
            this.labelGreen.Name = "labelGreen";
            this.labelGreen.SetBounds(2, 34, 70, 20);
            this.labelGreen.Text = "Green:";
            this.panelRGB.Controls.Add(this.labelGreen);
            // comboBoxBandGreen
            this.comboBoxBandGreen.Name = "comboBoxBandGreen";
            this.comboBoxBandGreen.SetBounds(76, 31, 220, 21);
            this.comboBoxBandGreen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBandGreen.Items.AddRange(new object[] { "none" });
            this.comboBoxBandGreen.SelectedIndexChanged += new System.EventHandler(this.OnBandChange);
            this.panelRGB.Controls.Add(this.comboBoxBandGreen);
            // labelBlue
            this.labelBlue.Name = "labelBlue";
            this.labelBlue.SetBounds(2, 62, 70, 20);
            this.labelBlue.Text = "Blue:";
            this.panelRGB.Controls.Add(this.labelBlue);
            // comboBoxBandBlue
            this.comboBoxBandBlue.Name = "comboBoxBandBlue";
            this.comboBoxBandBlue.SetBounds(76, 59, 220, 21);
            this.comboBoxBandBlue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBandBlue.Items.AddRange(new object[] { "none" });
            this.comboBoxBandBlue.SelectedIndexChanged += new System.EventHandler(this.OnBandChange);
            this.panelRGB.Controls.Add(this.comboBoxBandBlue);
            // labelIntensity
            this.labelIntensity.Name = "labelIntensity";
            this.labelIntensity.SetBounds(2, 90, 70, 20);
            this.labelIntensity.Text = "Intensity:";
            this.panelRGB.Controls.Add(this.labelIntensity);
            // comboBoxBandIntensity
            this.comboBoxBandIntensity.Name = "comboBoxBandIntensity";
            this.comboBoxBandIntensity.SetBounds(76, 87, 220, 21);
            this.comboBoxBandIntensity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBandIntensity.Items.AddRange(new object[] { "none" });
            this.comboBoxBandIntensity.SelectedIndexChanged += new System.EventHandler(this.OnBandChange);
            this.panelRGB.Controls.Add(this.comboBoxBandIntensity);
            // radioRGBLinear
            this.radioRGBLinear.Name = "radioRGBLinear";
            this.radioRGBLinear.SetBounds(320, 4, 150, 22);
            this.radioRGBLinear.Text = "Linear stretch";
            this.radioRGBLinear.CheckedChanged += new System.EventHandler(this.OnRGBStretch);
            this.panelRGB.Controls.Add(this.radioRGBLinear);
            // radioRGBEqualized
            this.radioRGBEqualized.Name = "radioRGBEqualized";
            this.radioRGBEqualized.SetBounds(320, 30, 150, 22);
            this.radioRGBEqualized.Text = "Equalized";
            this.radioRGBEqualized.CheckedChanged += new System.EventHandler(this.OnRGBStretch);
            this.panelRGB.Controls.Add(this.radioRGBEqualized);
            // transparencyGroup
            this.transparencyGroup.Name = "transparencyGroup";
            this.transparencyGroup.SetBounds(6, 356, 560, 110);
            this.transparencyGroup.Text = "Transparency";
            this.colorPage.Controls.Add(this.transparencyGroup);
            // transparencyCheck
            this.transparencyCheck.Name = "transparencyCheck";
            this.transparencyCheck.SetBounds(8, 18, 200, 22);
            this.transparencyCheck.Text = "Transparency";
            this.transparencyCheck.CheckedChanged += new System.EventHandler(this.transparencyCheck_CheckedChanged);
            this.transparencyGroup.Controls.Add(this.transparencyCheck);
            // transparencySlider
            this.transparencySlider.Name = "transparencySlider";
            this.transparencySlider.SetBounds(8, 42, 420, 45);
            this.transparencySlider.Maximum = 100;
            this.transparencySlider.TickFrequency = 10;
            this.transparencySlider.Scroll += new System.EventHandler(this.transparencySlider_Scroll);
            this.transparencyGroup.Controls.Add(this.transparencySlider);
            // transLabel1
            this.transLabel1.Name = "transLabel1";
            this.transLabel1.SetBounds(8, 86, 60, 18);
            this.transLabel1.Text = "0%";
            this.transparencyGroup.Controls.Add(this.transLabel1);
            // transLabel2
            this.transLabel2.Name = "transLabel2";
            this.transLabel2.SetBounds(388, 86, 60, 18);
            this.transLabel2.Text = "100%";
            this.transparencyGroup.Controls.Add(this.transLabel2);
            // sunCheck
            this.sunCheck.Name = "sunCheck";
            this.sunCheck.SetBounds(6, 6, 200, 22);
            this.sunCheck.Text = "Sun shading";
            this.sunCheck.CheckedChanged += new System.EventHandler(this.sunCheck_CheckedChanged);
            this.sunPage.Controls.Add(this.sunCheck);
            // angleBtn
            this.angleBtn.Name = "angleBtn";
            this.angleBtn.SetBounds(376, 10, 180, 180);
            this.angleBtn.OnMarkerChanged += new Galrono.Windows.Forms.AngleButton.MarkerChangedEventHandler(this.angleBtn_OnMarkerChanged);
            this.sunPage.Controls.Add(this.angleBtn);
            // sunMarker
            this.sunMarker.Name = "sunMarker";
            this.sunMarker.SetBounds(0, 0, 12, 12);
            this.sunMarker.BackColor = System.Drawing.Color.Gold;
            this.sunMarker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sunMarker.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sunMarker_MouseDown);
            // highlightMarker
            this.highlightMarker.Name = "highlightMarker";
            this.highlightMarker.SetBounds(0, 0, 12, 12);
            this.highlightMarker.BackColor = System.Drawing.Color.White;
            this.highlightMarker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.highlightMarker.MouseDown += new System.Windows.Forms.MouseEventHandler(this.highlightMarker_MouseDown);
            // label15
            this.label15.Name = "label15";
            this.label15.SetBounds(376, 194, 180, 36);
            this.label15.Text = "Drag the markers to set direction and elevation.";
            this.sunPage.Controls.Add(this.label15);
            // sunShadeGroup
            this.sunShadeGroup.Name = "sunShadeGroup";
            this.sunShadeGroup.SetBounds(6, 32, 360, 200);
            this.sunShadeGroup.Text = "Sun";
            this.sunPage.Controls.Add(this.sunShadeGroup);
            // label8
            this.label8.Name = "label8";
            this.label8.SetBounds(8, 22, 90, 20);
            this.label8.Text = "Azimuth:";
            this.sunShadeGroup.Controls.Add(this.label8);
            // sunAngleText
            this.sunAngleText.Name = "sunAngleText";
            this.sunAngleText.SetBounds(100, 18, 50, 20);
            this.sunAngleText.Validating += new System.ComponentModel.CancelEventHandler(this.sunAngleText_Validating);
            this.sunAngleText.TextChanged += new System.EventHandler(this.sunAngleText_TextChanged);
            this.sunShadeGroup.Controls.Add(this.sunAngleText);
            // label10
            this.label10.Name = "label10";
            this.label10.SetBounds(8, 56, 90, 20);
            this.label10.Text = "Elevation:";
            this.sunShadeGroup.Controls.Add(this.label10);
            // sunElevationText
            this.sunElevationText.Name = "sunElevationText";
            this.sunElevationText.SetBounds(100, 52, 50, 20);
            this.sunElevationText.Validating += new System.ComponentModel.CancelEventHandler(this.sunElevationText_Validating);
            this.sunElevationText.TextChanged += new System.EventHandler(this.sunElevationText_TextChanged);
            this.sunShadeGroup.Controls.Add(this.sunElevationText);
            // label7
            this.label7.Name = "label7";
            this.label7.SetBounds(8, 90, 90, 20);
            this.label7.Text = "Saturation:";
            this.sunShadeGroup.Controls.Add(this.label7);
            // sunSaturationText
            this.sunSaturationText.Name = "sunSaturationText";
            this.sunSaturationText.SetBounds(100, 86, 50, 20);
            this.sunSaturationText.Validating += new System.ComponentModel.CancelEventHandler(this.sunSaturationText_Validating);
            this.sunSaturationText.TextChanged += new System.EventHandler(this.sunSaturationText_TextChanged);
            this.sunShadeGroup.Controls.Add(this.sunSaturationText);
            // sunSaturationBar
            this.sunSaturationBar.Name = "sunSaturationBar";
            this.sunSaturationBar.SetBounds(156, 82, 190, 30);
            this.sunSaturationBar.Minimum = 0;
            this.sunSaturationBar.Maximum = 100;
            this.sunSaturationBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sunSaturationBar.Scroll += new System.EventHandler(this.sunSaturationBar_Scroll);
            this.sunShadeGroup.Controls.Add(this.sunSaturationBar);
            // label6
            this.label6.Name = "label6";
            this.label6.SetBounds(8, 124, 90, 20);
            this.label6.Text = "Intensity:";
            this.sunShadeGroup.Controls.Add(this.label6);
            // sunIntensityText
            this.sunIntensityText.Name = "sunIntensityText";
            this.sunIntensityText.SetBounds(100, 120, 50, 20);
            this.sunIntensityText.Validating += new System.ComponentModel.CancelEventHandler(this.sunIntensityText_Validating);
            this.sunIntensityText.TextChanged += new System.EventHandler(this.sunIntensityText_TextChanged);
            this.sunShadeGroup.Controls.Add(this.sunIntensityText);
            // sunIntensityBar
            this.sunIntensityBar.Name = "sunIntensityBar";
            this.sunIntensityBar.SetBounds(156, 116, 190, 30);
            this.sunIntensityBar.Minimum = 20;
            this.sunIntensityBar.Maximum = 100;
            this.sunIntensityBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sunIntensityBar.Scroll += new System.EventHandler(this.sunIntensityBar_Scroll);
            this.sunShadeGroup.Controls.Add(this.sunIntensityBar);
            // label9
            this.label9.Name = "label9";
            this.label9.SetBounds(8, 158, 90, 20);
            this.label9.Text = "Shadow:";
            this.sunShadeGroup.Controls.Add(this.label9);
            // sunShadowText
            this.sunShadowText.Name = "sunShadowText";
            this.sunShadowText.SetBounds(100, 154, 50, 20);
            this.sunShadowText.Validating += new System.ComponentModel.CancelEventHandler(this.sunShadowText_Validating);
            this.sunShadowText.TextChanged += new System.EventHandler(this.sunShadowText_TextChanged);
            this.sunShadeGroup.Controls.Add(this.sunShadowText);
            // sunShadowBar
            this.sunShadowBar.Name = "sunShadowBar";
            this.sunShadowBar.SetBounds(156, 150, 190, 30);
            this.sunShadowBar.Minimum = 0;
            this.sunShadowBar.Maximum = 100;
            this.sunShadowBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sunShadowBar.Scroll += new System.EventHandler(this.sunShadowBar_Scroll);
            this.sunShadeGroup.Controls.Add(this.sunShadowBar);
            // specCheck
            this.specCheck.Name = "specCheck";
            this.specCheck.SetBounds(6, 240, 200, 22);
            this.specCheck.Text = "Highlight";
            this.specCheck.CheckedChanged += new System.EventHandler(this.specCheck_CheckedChanged);
            this.sunPage.Controls.Add(this.specCheck);
            // sunHighlightGroup
            this.sunHighlightGroup.Name = "sunHighlightGroup";
            this.sunHighlightGroup.SetBounds(6, 266, 360, 166);
            this.sunHighlightGroup.Text = "Highlight";
            this.sunPage.Controls.Add(this.sunHighlightGroup);
            // label14
            this.label14.Name = "label14";
            this.label14.SetBounds(8, 22, 90, 20);
            this.label14.Text = "Azimuth:";
            this.sunHighlightGroup.Controls.Add(this.label14);
            // specAngleText
            this.specAngleText.Name = "specAngleText";
            this.specAngleText.SetBounds(100, 18, 50, 20);
            this.specAngleText.Validating += new System.ComponentModel.CancelEventHandler(this.specAngleText_Validating);
            this.specAngleText.TextChanged += new System.EventHandler(this.specAngleText_TextChanged);
            this.sunHighlightGroup.Controls.Add(this.specAngleText);
            // label13
            this.label13.Name = "label13";
            this.label13.SetBounds(8, 56, 90, 20);
            this.label13.Text = "Elevation:";
            this.sunHighlightGroup.Controls.Add(this.label13);
            // specElevationText
            this.specElevationText.Name = "specElevationText";
            this.specElevationText.SetBounds(100, 52, 50, 20);
            this.specElevationText.Validating += new System.ComponentModel.CancelEventHandler(this.specElevationText_Validating);
            this.specElevationText.TextChanged += new System.EventHandler(this.specElevationText_TextChanged);
            this.sunHighlightGroup.Controls.Add(this.specElevationText);
            // label12
            this.label12.Name = "label12";
            this.label12.SetBounds(8, 90, 90, 20);
            this.label12.Text = "Saturation:";
            this.sunHighlightGroup.Controls.Add(this.label12);
            // specSaturationText
            this.specSaturationText.Name = "specSaturationText";
            this.specSaturationText.SetBounds(100, 86, 50, 20);
            this.specSaturationText.Validating += new System.ComponentModel.CancelEventHandler(this.specSaturationText_Validating);
            this.specSaturationText.TextChanged += new System.EventHandler(this.specSaturationText_TextChanged);
            this.sunHighlightGroup.Controls.Add(this.specSaturationText);
            // specSaturationBar
            this.specSaturationBar.Name = "specSaturationBar";
            this.specSaturationBar.SetBounds(156, 82, 190, 30);
            this.specSaturationBar.Minimum = 0;
            this.specSaturationBar.Maximum = 100;
            this.specSaturationBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.specSaturationBar.Scroll += new System.EventHandler(this.specSaturationBar_Scroll);
            this.sunHighlightGroup.Controls.Add(this.specSaturationBar);
            // label11
            this.label11.Name = "label11";
            this.label11.SetBounds(8, 124, 90, 20);
            this.label11.Text = "Intensity:";
            this.sunHighlightGroup.Controls.Add(this.label11);
            // specIntensityText
            this.specIntensityText.Name = "specIntensityText";
            this.specIntensityText.SetBounds(100, 120, 50, 20);
            this.specIntensityText.Validating += new System.ComponentModel.CancelEventHandler(this.specIntensityText_Validating);
            this.specIntensityText.TextChanged += new System.EventHandler(this.specIntensityText_TextChanged);
            this.sunHighlightGroup.Controls.Add(this.specIntensityText);
            // specIntensityBar
            this.specIntensityBar.Name = "specIntensityBar";
            this.specIntensityBar.SetBounds(156, 116, 190, 30);
            this.specIntensityBar.Minimum = 0;
            this.specIntensityBar.Maximum = 100;
            this.specIntensityBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.specIntensityBar.Scroll += new System.EventHandler(this.specIntensityBar_Scroll);
            this.sunHighlightGroup.Controls.Add(this.specIntensityBar);
            // methodGroupBox
            this.methodGroupBox.Name = "methodGroupBox";
            this.methodGroupBox.SetBounds(6, 4, 560, 50);
            this.methodGroupBox.Text = "Method";
            this.histPage.Controls.Add(this.methodGroupBox);
            // labelHistMethod
            this.labelHistMethod.Name = "labelHistMethod";
            this.labelHistMethod.SetBounds(8, 20, 150, 20);
            this.methodGroupBox.Controls.Add(this.labelHistMethod);
            // coloringTypeCombo
            this.coloringTypeCombo.Name = "coloringTypeCombo";
            this.coloringTypeCombo.SetBounds(162, 17, 150, 21);
            this.coloringTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.coloringTypeCombo.Visible = false;
            this.coloringTypeCombo.SelectedIndexChanged += new System.EventHandler(this.coloringTypeCombo_SelectedIndexChanged);
            this.methodGroupBox.Controls.Add(this.coloringTypeCombo);
            // comboGenerateH
            this.comboGenerateH.Name = "comboGenerateH";
            this.comboGenerateH.SetBounds(318, 17, 234, 21);
            this.comboGenerateH.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboGenerateH.SelectedIndexChanged += new System.EventHandler(this.OnGenerateH);
            this.methodGroupBox.Controls.Add(this.comboGenerateH);
            // panelHistogram
            this.panelHistogram.Name = "panelHistogram";
            this.panelHistogram.SetBounds(6, 60, 560, 300);
            this.panelHistogram.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHistogram.GridColorModelChanged += new HistogramChart.HistogramChartEventHandler(this.panelHistogram_GridColorModelChanged);
            this.histPage.Controls.Add(this.panelHistogram);
            // labelMinHist
            this.labelMinHist.Name = "labelMinHist";
            this.labelMinHist.SetBounds(6, 364, 100, 18);
            this.histPage.Controls.Add(this.labelMinHist);
            // labelMaxHist
            this.labelMaxHist.Name = "labelMaxHist";
            this.labelMaxHist.SetBounds(466, 364, 100, 18);
            this.labelMaxHist.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.histPage.Controls.Add(this.labelMaxHist);
            // labelMinHistG
            this.labelMinHistG.Name = "labelMinHistG";
            this.labelMinHistG.SetBounds(6, 382, 100, 18);
            this.histPage.Controls.Add(this.labelMinHistG);
            // labelMaxHistG
            this.labelMaxHistG.Name = "labelMaxHistG";
            this.labelMaxHistG.SetBounds(466, 382, 100, 18);
            this.labelMaxHistG.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.histPage.Controls.Add(this.labelMaxHistG);
            // labelMinHistB
            this.labelMinHistB.Name = "labelMinHistB";
            this.labelMinHistB.SetBounds(6, 400, 100, 18);
            this.histPage.Controls.Add(this.labelMinHistB);
            // labelMaxHistB
            this.labelMaxHistB.Name = "labelMaxHistB";
            this.labelMaxHistB.SetBounds(466, 400, 100, 18);
            this.labelMaxHistB.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.histPage.Controls.Add(this.labelMaxHistB);
            // labelLowClip
            this.labelLowClip.Name = "labelLowClip";
            this.labelLowClip.SetBounds(6, 428, 60, 18);
            this.labelLowClip.Text = "Low clip:";
            this.histPage.Controls.Add(this.labelLowClip);
            // textMinHist
            this.textMinHist.Name = "textMinHist";
            this.textMinHist.SetBounds(70, 426, 90, 20);
            this.textMinHist.Validating += new System.ComponentModel.CancelEventHandler(this.OnClipField);
            this.histPage.Controls.Add(this.textMinHist);
            // labelHighClip
            this.labelHighClip.Name = "labelHighClip";
            this.labelHighClip.SetBounds(170, 428, 60, 18);
            this.labelHighClip.Text = "High clip:";
            this.histPage.Controls.Add(this.labelHighClip);
            // textMaxHist
            this.textMaxHist.Name = "textMaxHist";
            this.textMaxHist.SetBounds(234, 426, 90, 20);
            this.textMaxHist.Validating += new System.ComponentModel.CancelEventHandler(this.OnClipField);
            this.histPage.Controls.Add(this.textMaxHist);
            // zoomHistogram
            this.zoomHistogram.Name = "zoomHistogram";
            this.zoomHistogram.SetBounds(334, 426, 110, 22);
            this.zoomHistogram.Text = "Zoom to clips";
            this.zoomHistogram.Click += new System.EventHandler(this.zoomHistogram_Click);
            this.histPage.Controls.Add(this.zoomHistogram);
            // recomputeHistBtn
            this.recomputeHistBtn.Name = "recomputeHistBtn";
            this.recomputeHistBtn.SetBounds(456, 424, 110, 23);
            this.recomputeHistBtn.Text = "Recompute";
            this.recomputeHistBtn.Click += new System.EventHandler(this.recomputeHistBtn_Click);
            this.histPage.Controls.Add(this.recomputeHistBtn);
            this.openLutFileDialog.Filter = "Colour tables (*.clr;*.lut;*.tbl;*.vcp)|*.clr;*.lut;*.tbl;*.vcp";
            this.saveLutFileDialog.Filter = "Colour table (*.clr)|*.clr";
            this.openGridFileDialog.Filter = "Grids (*.grd;*.ers)|*.grd;*.ers|All files (*.*)|*.*";
            this.naturalBreaksToolStripMenuItem.Text = "Natural Breaks";
            this.meanStandardDeviationToolStripMenuItem.Text = "Mean / Standard Deviation";
            this.equalIntervalToolStripMenuItem.Text = "Equal Interval";
            this.contextMenuStripMethod.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.naturalBreaksToolStripMenuItem, this.meanStandardDeviationToolStripMenuItem, this.equalIntervalToolStripMenuItem });
            this.createHistWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.createHistWorker_DoWork);
            this.createHistWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.createHistWorker_RunWorkerCompleted);
            // GridColorForm
            this.ClientSize = new System.Drawing.Size(600, 652);
            this.Name = "GridColorForm";
            this.Text = "Colour Grid";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.closeButton;
            this.Load += new System.EventHandler(this.GridColorForm_Load);
            this.Activated += new System.EventHandler(this.GridColorForm_Activated);
            this.ResumeLayout(false);
        }
    }
}
