namespace DrillholeValidation
{
    partial class FormProjectValidation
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProjectValidation));
            this.buttonOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.listBoxAssayFields = new System.Windows.Forms.ListBox();
            this.textBoxMaxGap = new System.Windows.Forms.TextBox();
            this.textBoxMaxDipChange = new System.Windows.Forms.TextBox();
            this.textBoxMaxAzimuthChange = new System.Windows.Forms.TextBox();
            this.checkBoxLargeAzimuthChanges = new System.Windows.Forms.CheckBox();
            this.checkBoxLargeDipChanges = new System.Windows.Forms.CheckBox();
            this.checkBoxDuplicateSampleNumbers = new System.Windows.Forms.CheckBox();
            this.checkBoxSampleIntervalGaps = new System.Windows.Forms.CheckBox();
            this.checkBoxDuplicateDepthValues = new System.Windows.Forms.CheckBox();
            this.checkBoxSurveyEOHMismatch = new System.Windows.Forms.CheckBox();
            this.checkBoxAssayCollarNameMismatch = new System.Windows.Forms.CheckBox();
            this.checkBoxDuplicateCollars = new System.Windows.Forms.CheckBox();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.checkBoxInvalidCollarPoints = new System.Windows.Forms.CheckBox();
            this.checkBoxCollarNull = new System.Windows.Forms.CheckBox();
            this.checkBoxDuplicateCollarLocations = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxAzimuthRange = new System.Windows.Forms.CheckBox();
            this.checkBoxDipRange = new System.Windows.Forms.CheckBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageCollarOptions = new System.Windows.Forms.TabPage();
            this.groupBoxCollars = new System.Windows.Forms.GroupBox();
            this.checkBoxInvalidCollarChars = new System.Windows.Forms.CheckBox();
            this.tabPageCollarReport = new System.Windows.Forms.TabPage();
            this.filteredErrorReportCollar = new DrillholeValidation.FilteredErrorReport();
            this.tabPageSurveyOptions = new System.Windows.Forms.TabPage();
            this.groupBoxSurvey = new System.Windows.Forms.GroupBox();
            this.labelCurrentDip = new System.Windows.Forms.Label();
            this.checkBoxSurveyCollarNameMismatch = new System.Windows.Forms.CheckBox();
            this.checkBoxDipDescrepancy = new System.Windows.Forms.CheckBox();
            this.tabPageSurveyReport = new System.Windows.Forms.TabPage();
            this.filteredErrorReportSurvey = new DrillholeValidation.FilteredErrorReport();
            this.tabPageAssayOptions = new System.Windows.Forms.TabPage();
            this.groupBoxDownhole = new System.Windows.Forms.GroupBox();
            this.checkBoxOverlappingSamples = new System.Windows.Forms.CheckBox();
            this.checkBoxAssayEOHMismatch = new System.Windows.Forms.CheckBox();
            this.tabPageAssayReport = new System.Windows.Forms.TabPage();
            this.filteredErrorReportAssay = new DrillholeValidation.FilteredErrorReport();
            this.tabPageFinished = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.buttonReport = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelStatusCollar = new System.Windows.Forms.Label();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.labelCollar = new System.Windows.Forms.Label();
            this.labelStatusAssay = new System.Windows.Forms.Label();
            this.labelStatusSurvey = new System.Windows.Forms.Label();
            this.labelDownhole = new System.Windows.Forms.Label();
            this.labelSurvey = new System.Windows.Forms.Label();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl.SuspendLayout();
            this.tabPageCollarOptions.SuspendLayout();
            this.groupBoxCollars.SuspendLayout();
            this.tabPageCollarReport.SuspendLayout();
            this.tabPageSurveyOptions.SuspendLayout();
            this.groupBoxSurvey.SuspendLayout();
            this.tabPageSurveyReport.SuspendLayout();
            this.tabPageAssayOptions.SuspendLayout();
            this.groupBoxDownhole.SuspendLayout();
            this.tabPageAssayReport.SuspendLayout();
            this.tabPageFinished.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listBoxAssayFields
            // 
            resources.ApplyResources(this.listBoxAssayFields, "listBoxAssayFields");
            this.listBoxAssayFields.FormattingEnabled = true;
            this.listBoxAssayFields.Name = "listBoxAssayFields";
            this.listBoxAssayFields.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // textBoxMaxGap
            // 
            resources.ApplyResources(this.textBoxMaxGap, "textBoxMaxGap");
            this.textBoxMaxGap.Name = "textBoxMaxGap";
            // 
            // textBoxMaxDipChange
            // 
            resources.ApplyResources(this.textBoxMaxDipChange, "textBoxMaxDipChange");
            this.textBoxMaxDipChange.Name = "textBoxMaxDipChange";
            // 
            // textBoxMaxAzimuthChange
            // 
            resources.ApplyResources(this.textBoxMaxAzimuthChange, "textBoxMaxAzimuthChange");
            this.textBoxMaxAzimuthChange.Name = "textBoxMaxAzimuthChange";
            // 
            // checkBoxLargeAzimuthChanges
            // 
            resources.ApplyResources(this.checkBoxLargeAzimuthChanges, "checkBoxLargeAzimuthChanges");
            this.checkBoxLargeAzimuthChanges.Name = "checkBoxLargeAzimuthChanges";
            this.checkBoxLargeAzimuthChanges.UseVisualStyleBackColor = true;
            this.checkBoxLargeAzimuthChanges.CheckedChanged += new System.EventHandler(this.checkBoxLargeAzimuthChanges_CheckedChanged);
            // 
            // checkBoxLargeDipChanges
            // 
            resources.ApplyResources(this.checkBoxLargeDipChanges, "checkBoxLargeDipChanges");
            this.checkBoxLargeDipChanges.Name = "checkBoxLargeDipChanges";
            this.checkBoxLargeDipChanges.UseVisualStyleBackColor = true;
            this.checkBoxLargeDipChanges.CheckedChanged += new System.EventHandler(this.checkBoxLargeDipChanges_CheckedChanged);
            // 
            // checkBoxDuplicateSampleNumbers
            // 
            resources.ApplyResources(this.checkBoxDuplicateSampleNumbers, "checkBoxDuplicateSampleNumbers");
            this.checkBoxDuplicateSampleNumbers.Name = "checkBoxDuplicateSampleNumbers";
            this.checkBoxDuplicateSampleNumbers.UseVisualStyleBackColor = true;
            this.checkBoxDuplicateSampleNumbers.CheckedChanged += new System.EventHandler(this.checkBoxDuplicateSampleNumbers_CheckedChanged);
            // 
            // checkBoxSampleIntervalGaps
            // 
            resources.ApplyResources(this.checkBoxSampleIntervalGaps, "checkBoxSampleIntervalGaps");
            this.checkBoxSampleIntervalGaps.Name = "checkBoxSampleIntervalGaps";
            this.checkBoxSampleIntervalGaps.UseVisualStyleBackColor = true;
            this.checkBoxSampleIntervalGaps.CheckedChanged += new System.EventHandler(this.checkBoxSampleIntervalGaps_CheckedChanged);
            // 
            // checkBoxDuplicateDepthValues
            // 
            resources.ApplyResources(this.checkBoxDuplicateDepthValues, "checkBoxDuplicateDepthValues");
            this.checkBoxDuplicateDepthValues.Name = "checkBoxDuplicateDepthValues";
            this.checkBoxDuplicateDepthValues.UseVisualStyleBackColor = true;
            this.checkBoxDuplicateDepthValues.CheckedChanged += new System.EventHandler(this.checkBoxMandatory_CheckedChanged);
            // 
            // checkBoxSurveyEOHMismatch
            // 
            resources.ApplyResources(this.checkBoxSurveyEOHMismatch, "checkBoxSurveyEOHMismatch");
            this.checkBoxSurveyEOHMismatch.Name = "checkBoxSurveyEOHMismatch";
            this.checkBoxSurveyEOHMismatch.UseVisualStyleBackColor = true;
            this.checkBoxSurveyEOHMismatch.CheckedChanged += new System.EventHandler(this.checkBoxMandatory_CheckedChanged);
            // 
            // checkBoxAssayCollarNameMismatch
            // 
            resources.ApplyResources(this.checkBoxAssayCollarNameMismatch, "checkBoxAssayCollarNameMismatch");
            this.checkBoxAssayCollarNameMismatch.Name = "checkBoxAssayCollarNameMismatch";
            this.checkBoxAssayCollarNameMismatch.UseVisualStyleBackColor = true;
            // 
            // checkBoxDuplicateCollars
            // 
            resources.ApplyResources(this.checkBoxDuplicateCollars, "checkBoxDuplicateCollars");
            this.checkBoxDuplicateCollars.Name = "checkBoxDuplicateCollars";
            this.checkBoxDuplicateCollars.UseVisualStyleBackColor = true;
            this.checkBoxDuplicateCollars.CheckedChanged += new System.EventHandler(this.checkBoxMandatory_CheckedChanged);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.IsAborting = true;
            ((System.Windows.Forms.Control)this.progressBar).Name = "progressBar";
            // 
            // checkBoxInvalidCollarPoints
            // 
            resources.ApplyResources(this.checkBoxInvalidCollarPoints, "checkBoxInvalidCollarPoints");
            this.checkBoxInvalidCollarPoints.Name = "checkBoxInvalidCollarPoints";
            this.checkBoxInvalidCollarPoints.UseVisualStyleBackColor = true;
            this.checkBoxInvalidCollarPoints.CheckedChanged += new System.EventHandler(this.checkBoxMandatory_CheckedChanged);
            // 
            // checkBoxCollarNull
            // 
            resources.ApplyResources(this.checkBoxCollarNull, "checkBoxCollarNull");
            this.checkBoxCollarNull.Name = "checkBoxCollarNull";
            this.checkBoxCollarNull.UseVisualStyleBackColor = true;
            // 
            // checkBoxDuplicateCollarLocations
            // 
            resources.ApplyResources(this.checkBoxDuplicateCollarLocations, "checkBoxDuplicateCollarLocations");
            this.checkBoxDuplicateCollarLocations.Name = "checkBoxDuplicateCollarLocations";
            this.checkBoxDuplicateCollarLocations.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // checkBoxAzimuthRange
            // 
            resources.ApplyResources(this.checkBoxAzimuthRange, "checkBoxAzimuthRange");
            this.checkBoxAzimuthRange.Name = "checkBoxAzimuthRange";
            this.checkBoxAzimuthRange.UseVisualStyleBackColor = true;
            this.checkBoxAzimuthRange.CheckedChanged += new System.EventHandler(this.checkBoxMandatory_CheckedChanged);
            // 
            // checkBoxDipRange
            // 
            resources.ApplyResources(this.checkBoxDipRange, "checkBoxDipRange");
            this.checkBoxDipRange.Name = "checkBoxDipRange";
            this.checkBoxDipRange.UseVisualStyleBackColor = true;
            this.checkBoxDipRange.CheckedChanged += new System.EventHandler(this.checkBoxMandatory_CheckedChanged);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPageCollarOptions);
            this.tabControl.Controls.Add(this.tabPageCollarReport);
            this.tabControl.Controls.Add(this.tabPageSurveyOptions);
            this.tabControl.Controls.Add(this.tabPageSurveyReport);
            this.tabControl.Controls.Add(this.tabPageAssayOptions);
            this.tabControl.Controls.Add(this.tabPageAssayReport);
            this.tabControl.Controls.Add(this.tabPageFinished);
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageCollarOptions
            // 
            this.tabPageCollarOptions.Controls.Add(this.groupBoxCollars);
            resources.ApplyResources(this.tabPageCollarOptions, "tabPageCollarOptions");
            this.tabPageCollarOptions.Name = "tabPageCollarOptions";
            this.tabPageCollarOptions.UseVisualStyleBackColor = true;
            // 
            // groupBoxCollars
            // 
            resources.ApplyResources(this.groupBoxCollars, "groupBoxCollars");
            this.groupBoxCollars.Controls.Add(this.checkBoxInvalidCollarChars);
            this.groupBoxCollars.Controls.Add(this.checkBoxDuplicateCollars);
            this.groupBoxCollars.Controls.Add(this.checkBoxCollarNull);
            this.groupBoxCollars.Controls.Add(this.checkBoxInvalidCollarPoints);
            this.groupBoxCollars.Controls.Add(this.checkBoxDuplicateCollarLocations);
            this.groupBoxCollars.Name = "groupBoxCollars";
            this.groupBoxCollars.TabStop = false;
            // 
            // checkBoxInvalidCollarChars
            // 
            resources.ApplyResources(this.checkBoxInvalidCollarChars, "checkBoxInvalidCollarChars");
            this.checkBoxInvalidCollarChars.Name = "checkBoxInvalidCollarChars";
            this.checkBoxInvalidCollarChars.UseVisualStyleBackColor = true;
            // 
            // tabPageCollarReport
            // 
            this.tabPageCollarReport.Controls.Add(this.filteredErrorReportCollar);
            resources.ApplyResources(this.tabPageCollarReport, "tabPageCollarReport");
            this.tabPageCollarReport.Name = "tabPageCollarReport";
            this.tabPageCollarReport.UseVisualStyleBackColor = true;
            // 
            // filteredErrorReportCollar
            // 
            resources.ApplyResources(this.filteredErrorReportCollar, "filteredErrorReportCollar");
            this.filteredErrorReportCollar.Errors = new Galrono.Drillholes.Desurvey.Validation.IValidationError[0];
            this.filteredErrorReportCollar.Name = "filteredErrorReportCollar";
            this.filteredErrorReportCollar.ShowAutoFixButton = true;
            this.filteredErrorReportCollar.ShowFixColumn = false;
            this.filteredErrorReportCollar.ShowTableFilter = false;
            this.filteredErrorReportCollar.OnAutoFixClicked += new System.EventHandler(this.buttonAutoFix_Click);
            // 
            // tabPageSurveyOptions
            // 
            this.tabPageSurveyOptions.Controls.Add(this.groupBoxSurvey);
            resources.ApplyResources(this.tabPageSurveyOptions, "tabPageSurveyOptions");
            this.tabPageSurveyOptions.Name = "tabPageSurveyOptions";
            this.tabPageSurveyOptions.UseVisualStyleBackColor = true;
            // 
            // groupBoxSurvey
            // 
            resources.ApplyResources(this.groupBoxSurvey, "groupBoxSurvey");
            this.groupBoxSurvey.Controls.Add(this.labelCurrentDip);
            this.groupBoxSurvey.Controls.Add(this.checkBoxSurveyCollarNameMismatch);
            this.groupBoxSurvey.Controls.Add(this.checkBoxDuplicateDepthValues);
            this.groupBoxSurvey.Controls.Add(this.checkBoxDipDescrepancy);
            this.groupBoxSurvey.Controls.Add(this.checkBoxLargeDipChanges);
            this.groupBoxSurvey.Controls.Add(this.textBoxMaxAzimuthChange);
            this.groupBoxSurvey.Controls.Add(this.label6);
            this.groupBoxSurvey.Controls.Add(this.checkBoxSurveyEOHMismatch);
            this.groupBoxSurvey.Controls.Add(this.checkBoxLargeAzimuthChanges);
            this.groupBoxSurvey.Controls.Add(this.checkBoxAzimuthRange);
            this.groupBoxSurvey.Controls.Add(this.label7);
            this.groupBoxSurvey.Controls.Add(this.label1);
            this.groupBoxSurvey.Controls.Add(this.textBoxMaxDipChange);
            this.groupBoxSurvey.Controls.Add(this.checkBoxDipRange);
            this.groupBoxSurvey.Controls.Add(this.label2);
            this.groupBoxSurvey.Name = "groupBoxSurvey";
            this.groupBoxSurvey.TabStop = false;
            // 
            // labelCurrentDip
            // 
            resources.ApplyResources(this.labelCurrentDip, "labelCurrentDip");
            this.labelCurrentDip.Name = "labelCurrentDip";
            // 
            // checkBoxSurveyCollarNameMismatch
            // 
            resources.ApplyResources(this.checkBoxSurveyCollarNameMismatch, "checkBoxSurveyCollarNameMismatch");
            this.checkBoxSurveyCollarNameMismatch.Name = "checkBoxSurveyCollarNameMismatch";
            this.checkBoxSurveyCollarNameMismatch.UseVisualStyleBackColor = true;
            // 
            // checkBoxDipDescrepancy
            // 
            resources.ApplyResources(this.checkBoxDipDescrepancy, "checkBoxDipDescrepancy");
            this.checkBoxDipDescrepancy.Name = "checkBoxDipDescrepancy";
            this.checkBoxDipDescrepancy.UseVisualStyleBackColor = true;
            // 
            // tabPageSurveyReport
            // 
            this.tabPageSurveyReport.Controls.Add(this.filteredErrorReportSurvey);
            resources.ApplyResources(this.tabPageSurveyReport, "tabPageSurveyReport");
            this.tabPageSurveyReport.Name = "tabPageSurveyReport";
            this.tabPageSurveyReport.UseVisualStyleBackColor = true;
            // 
            // filteredErrorReportSurvey
            // 
            resources.ApplyResources(this.filteredErrorReportSurvey, "filteredErrorReportSurvey");
            this.filteredErrorReportSurvey.Errors = new Galrono.Drillholes.Desurvey.Validation.IValidationError[0];
            this.filteredErrorReportSurvey.Name = "filteredErrorReportSurvey";
            this.filteredErrorReportSurvey.ShowAutoFixButton = true;
            this.filteredErrorReportSurvey.ShowFixColumn = false;
            this.filteredErrorReportSurvey.ShowTableFilter = true;
            this.filteredErrorReportSurvey.OnAutoFixClicked += new System.EventHandler(this.buttonAutoFix_Click);
            // 
            // tabPageAssayOptions
            // 
            this.tabPageAssayOptions.Controls.Add(this.groupBoxDownhole);
            resources.ApplyResources(this.tabPageAssayOptions, "tabPageAssayOptions");
            this.tabPageAssayOptions.Name = "tabPageAssayOptions";
            this.tabPageAssayOptions.UseVisualStyleBackColor = true;
            // 
            // groupBoxDownhole
            // 
            resources.ApplyResources(this.groupBoxDownhole, "groupBoxDownhole");
            this.groupBoxDownhole.Controls.Add(this.checkBoxOverlappingSamples);
            this.groupBoxDownhole.Controls.Add(this.checkBoxAssayEOHMismatch);
            this.groupBoxDownhole.Controls.Add(this.textBoxMaxGap);
            this.groupBoxDownhole.Controls.Add(this.listBoxAssayFields);
            this.groupBoxDownhole.Controls.Add(this.checkBoxAssayCollarNameMismatch);
            this.groupBoxDownhole.Controls.Add(this.checkBoxSampleIntervalGaps);
            this.groupBoxDownhole.Controls.Add(this.label5);
            this.groupBoxDownhole.Controls.Add(this.checkBoxDuplicateSampleNumbers);
            this.groupBoxDownhole.Name = "groupBoxDownhole";
            this.groupBoxDownhole.TabStop = false;
            // 
            // checkBoxOverlappingSamples
            // 
            resources.ApplyResources(this.checkBoxOverlappingSamples, "checkBoxOverlappingSamples");
            this.checkBoxOverlappingSamples.Checked = true;
            this.checkBoxOverlappingSamples.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxOverlappingSamples.Name = "checkBoxOverlappingSamples";
            this.checkBoxOverlappingSamples.UseVisualStyleBackColor = true;
            // 
            // checkBoxAssayEOHMismatch
            // 
            resources.ApplyResources(this.checkBoxAssayEOHMismatch, "checkBoxAssayEOHMismatch");
            this.checkBoxAssayEOHMismatch.Name = "checkBoxAssayEOHMismatch";
            this.checkBoxAssayEOHMismatch.UseVisualStyleBackColor = true;
            // 
            // tabPageAssayReport
            // 
            this.tabPageAssayReport.Controls.Add(this.filteredErrorReportAssay);
            resources.ApplyResources(this.tabPageAssayReport, "tabPageAssayReport");
            this.tabPageAssayReport.Name = "tabPageAssayReport";
            this.tabPageAssayReport.UseVisualStyleBackColor = true;
            // 
            // filteredErrorReportAssay
            // 
            resources.ApplyResources(this.filteredErrorReportAssay, "filteredErrorReportAssay");
            this.filteredErrorReportAssay.Errors = new Galrono.Drillholes.Desurvey.Validation.IValidationError[0];
            this.filteredErrorReportAssay.Name = "filteredErrorReportAssay";
            this.filteredErrorReportAssay.ShowAutoFixButton = true;
            this.filteredErrorReportAssay.ShowFixColumn = false;
            this.filteredErrorReportAssay.ShowTableFilter = true;
            this.filteredErrorReportAssay.OnAutoFixClicked += new System.EventHandler(this.buttonAutoFix_Click);
            // 
            // tabPageFinished
            // 
            this.tabPageFinished.Controls.Add(this.label3);
            resources.ApplyResources(this.tabPageFinished, "tabPageFinished");
            this.tabPageFinished.Name = "tabPageFinished";
            this.tabPageFinished.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "collar.png");
            this.imageList.Images.SetKeyName(1, "Costean.png");
            this.imageList.Images.SetKeyName(2, "DownholeHistogram.png");
            // 
            // buttonReport
            // 
            resources.ApplyResources(this.buttonReport, "buttonReport");
            this.buttonReport.Name = "buttonReport";
            this.toolTip.SetToolTip(this.buttonReport, resources.GetString("buttonReport.ToolTip"));
            this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelStatusCollar
            // 
            resources.ApplyResources(this.labelStatusCollar, "labelStatusCollar");
            this.labelStatusCollar.AutoEllipsis = true;
            this.labelStatusCollar.Name = "labelStatusCollar";
            this.labelStatusCollar.Click += new System.EventHandler(this.labelStatus_Click);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = ((System.Drawing.Image)(resources.GetObject("brandedTitleBar.Image")));
            this.brandedTitleBar.ImageWidth = 40;
            ((System.Windows.Forms.Control)this.brandedTitleBar).Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // labelCollar
            // 
            resources.ApplyResources(this.labelCollar, "labelCollar");
            this.labelCollar.Name = "labelCollar";
            // 
            // labelStatusAssay
            // 
            resources.ApplyResources(this.labelStatusAssay, "labelStatusAssay");
            this.labelStatusAssay.AutoEllipsis = true;
            this.labelStatusAssay.Name = "labelStatusAssay";
            this.labelStatusAssay.Click += new System.EventHandler(this.labelStatus_Click);
            // 
            // labelStatusSurvey
            // 
            resources.ApplyResources(this.labelStatusSurvey, "labelStatusSurvey");
            this.labelStatusSurvey.AutoEllipsis = true;
            this.labelStatusSurvey.Name = "labelStatusSurvey";
            this.labelStatusSurvey.Click += new System.EventHandler(this.labelStatus_Click);
            // 
            // labelDownhole
            // 
            resources.ApplyResources(this.labelDownhole, "labelDownhole");
            this.labelDownhole.Name = "labelDownhole";
            // 
            // labelSurvey
            // 
            resources.ApplyResources(this.labelSurvey, "labelSurvey");
            this.labelSurvey.Name = "labelSurvey";
            // 
            // buttonFilter
            // 
            resources.ApplyResources(this.buttonFilter, "buttonFilter");
            this.buttonFilter.Name = "buttonFilter";
            this.toolTip.SetToolTip(this.buttonFilter, resources.GetString("buttonFilter.ToolTip"));
            this.buttonFilter.Click += new System.EventHandler(this.buttonFilter_Click);
            // 
            // panelStatus
            // 
            resources.ApplyResources(this.panelStatus, "panelStatus");
            this.panelStatus.Controls.Add(this.labelCollar);
            this.panelStatus.Controls.Add(this.labelStatusAssay);
            this.panelStatus.Controls.Add(this.labelSurvey);
            this.panelStatus.Controls.Add(this.labelStatusSurvey);
            this.panelStatus.Controls.Add(this.labelStatusCollar);
            this.panelStatus.Controls.Add(this.labelDownhole);
            this.panelStatus.Name = "panelStatus";
            // 
            // buttonRefresh
            // 
            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.Name = "buttonRefresh";
            this.toolTip.SetToolTip(this.buttonRefresh, resources.GetString("buttonRefresh.ToolTip"));
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // FormProjectValidation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.buttonFilter);
            this.Controls.Add(this.buttonReport);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonOK);
            this.Name = "FormProjectValidation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormProjectValidation_FormClosing);
            this.Load += new System.EventHandler(this.FormProjectValidation_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageCollarOptions.ResumeLayout(false);
            this.groupBoxCollars.ResumeLayout(false);
            this.groupBoxCollars.PerformLayout();
            this.tabPageCollarReport.ResumeLayout(false);
            this.tabPageSurveyOptions.ResumeLayout(false);
            this.groupBoxSurvey.ResumeLayout(false);
            this.groupBoxSurvey.PerformLayout();
            this.tabPageSurveyReport.ResumeLayout(false);
            this.tabPageAssayOptions.ResumeLayout(false);
            this.groupBoxDownhole.ResumeLayout(false);
            this.groupBoxDownhole.PerformLayout();
            this.tabPageAssayReport.ResumeLayout(false);
            this.tabPageFinished.ResumeLayout(false);
            this.tabPageFinished.PerformLayout();
            this.panelStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.CheckBox checkBoxLargeDipChanges;
        private System.Windows.Forms.CheckBox checkBoxDuplicateSampleNumbers;
        private System.Windows.Forms.CheckBox checkBoxSampleIntervalGaps;
        private System.Windows.Forms.CheckBox checkBoxDuplicateDepthValues;
        private System.Windows.Forms.CheckBox checkBoxSurveyEOHMismatch;
        private System.Windows.Forms.CheckBox checkBoxAssayCollarNameMismatch;
        private System.Windows.Forms.CheckBox checkBoxDuplicateCollars;
        private System.Windows.Forms.CheckBox checkBoxLargeAzimuthChanges;
        private System.Windows.Forms.ListBox listBoxAssayFields;
        private System.Windows.Forms.TextBox textBoxMaxGap;
        private System.Windows.Forms.TextBox textBoxMaxDipChange;
        private System.Windows.Forms.TextBox textBoxMaxAzimuthChange;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageAssayReport;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label labelStatusCollar;
        private System.Windows.Forms.CheckBox checkBoxAzimuthRange;
        private System.Windows.Forms.CheckBox checkBoxDipRange;
        private System.Windows.Forms.CheckBox checkBoxDuplicateCollarLocations;
        private System.Windows.Forms.CheckBox checkBoxCollarNull;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox checkBoxInvalidCollarPoints;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.CheckBox checkBoxDipDescrepancy;
        private System.Windows.Forms.CheckBox checkBoxSurveyCollarNameMismatch;
        private System.Windows.Forms.CheckBox checkBoxAssayEOHMismatch;
        private System.Windows.Forms.Button buttonReport;
        private System.Windows.Forms.TabPage tabPageCollarOptions;
        private System.Windows.Forms.TabPage tabPageSurveyOptions;
        private System.Windows.Forms.TabPage tabPageAssayOptions;
        private System.Windows.Forms.TabPage tabPageCollarReport;
        private System.Windows.Forms.TabPage tabPageSurveyReport;
        private FilteredErrorReport filteredErrorReportAssay;
        private FilteredErrorReport filteredErrorReportCollar;
        private FilteredErrorReport filteredErrorReportSurvey;
        private System.Windows.Forms.Label labelCollar;
        private System.Windows.Forms.Label labelDownhole;
        private System.Windows.Forms.Label labelSurvey;
        private System.Windows.Forms.Label labelStatusAssay;
        private System.Windows.Forms.Label labelStatusSurvey;
        private System.Windows.Forms.Button buttonFilter;
        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.GroupBox groupBoxCollars;
        private System.Windows.Forms.GroupBox groupBoxSurvey;
        private System.Windows.Forms.GroupBox groupBoxDownhole;
        private System.Windows.Forms.TabPage tabPageFinished;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelCurrentDip;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox checkBoxOverlappingSamples;
        private System.Windows.Forms.CheckBox checkBoxInvalidCollarChars;
    }
}
