namespace SectionCreator
{
    partial class FormOptions
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.GroupBox groupBoxSection;
        private System.Windows.Forms.GroupBox groupBoxPreview;
        private System.Windows.Forms.CheckBox checkBoxPreviewCenterLine;
        private System.Windows.Forms.CheckBox checkBoxPreview;
        private System.Windows.Forms.TextBox textBoxEnvelopeTop;
        private System.Windows.Forms.Label labelEnvelopeTop;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.CheckBox checkBoxUseNewSectionEngine;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxDeSurveyAssayTables;
        private System.Windows.Forms.CheckBox checkBoxProcessCostean;
        private System.Windows.Forms.CheckBox checkBoxProcessDrillholes;
        private System.Windows.Forms.CheckBox checkBoxPreview3D;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.CheckBox checkBoxPolylineOverlap;
        private System.Windows.Forms.CheckBox checkBoxPolylineInflections;
        private System.Windows.Forms.TextBox textBoxVertExaggeration;
        private System.Windows.Forms.Label labelVertExag;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxSection = new System.Windows.Forms.GroupBox();
            this.checkBoxPolylineOverlap = new System.Windows.Forms.CheckBox();
            this.textBoxVertExaggeration = new System.Windows.Forms.TextBox();
            this.checkBoxPolylineInflections = new System.Windows.Forms.CheckBox();
            this.labelVertExag = new System.Windows.Forms.Label();
            this.textBoxEnvelopeTop = new System.Windows.Forms.TextBox();
            this.labelEnvelopeTop = new System.Windows.Forms.Label();
            this.groupBoxPreview = new System.Windows.Forms.GroupBox();
            this.checkBoxPreviewCenterLine = new System.Windows.Forms.CheckBox();
            this.checkBoxPreview3D = new System.Windows.Forms.CheckBox();
            this.checkBoxPreview = new System.Windows.Forms.CheckBox();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.checkBoxUseNewSectionEngine = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxDeSurveyAssayTables = new System.Windows.Forms.CheckBox();
            this.buttonImport = new System.Windows.Forms.Button();
            this.checkBoxProcessCostean = new System.Windows.Forms.CheckBox();
            this.checkBoxProcessDrillholes = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBoxSection.SuspendLayout();
            this.groupBoxPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(189, 224);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 21;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(108, 224);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 20;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBoxSection
            // 
            this.groupBoxSection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSection.Controls.Add(this.checkBoxPolylineOverlap);
            this.groupBoxSection.Controls.Add(this.textBoxVertExaggeration);
            this.groupBoxSection.Controls.Add(this.checkBoxPolylineInflections);
            this.groupBoxSection.Controls.Add(this.labelVertExag);
            this.groupBoxSection.Location = new System.Drawing.Point(12, 12);
            this.groupBoxSection.Name = "groupBoxSection";
            this.groupBoxSection.Size = new System.Drawing.Size(251, 108);
            this.groupBoxSection.TabIndex = 22;
            this.groupBoxSection.TabStop = false;
            this.groupBoxSection.Text = "Sections";
            // 
            // checkBoxPolylineOverlap
            // 
            this.checkBoxPolylineOverlap.AutoSize = true;
            this.checkBoxPolylineOverlap.Location = new System.Drawing.Point(25, 72);
            this.checkBoxPolylineOverlap.Name = "checkBoxPolylineOverlap";
            this.checkBoxPolylineOverlap.Size = new System.Drawing.Size(135, 17);
            this.checkBoxPolylineOverlap.TabIndex = 34;
            this.checkBoxPolylineOverlap.Text = "Show Polyline overlaps";
            this.checkBoxPolylineOverlap.UseVisualStyleBackColor = true;
            // 
            // textBoxVertExaggeration
            // 
            this.textBoxVertExaggeration.Location = new System.Drawing.Point(150, 23);
            this.textBoxVertExaggeration.Name = "textBoxVertExaggeration";
            this.textBoxVertExaggeration.Size = new System.Drawing.Size(70, 20);
            this.textBoxVertExaggeration.TabIndex = 71;
            this.textBoxVertExaggeration.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxVertExaggeration_Validating);
            // 
            // checkBoxPolylineInflections
            // 
            this.checkBoxPolylineInflections.AutoSize = true;
            this.checkBoxPolylineInflections.Location = new System.Drawing.Point(25, 49);
            this.checkBoxPolylineInflections.Name = "checkBoxPolylineInflections";
            this.checkBoxPolylineInflections.Size = new System.Drawing.Size(142, 17);
            this.checkBoxPolylineInflections.TabIndex = 33;
            this.checkBoxPolylineInflections.Text = "Show Polyline inflections";
            this.checkBoxPolylineInflections.UseVisualStyleBackColor = true;
            // 
            // labelVertExag
            // 
            this.labelVertExag.AutoSize = true;
            this.labelVertExag.Location = new System.Drawing.Point(25, 26);
            this.labelVertExag.Name = "labelVertExag";
            this.labelVertExag.Size = new System.Drawing.Size(119, 13);
            this.labelVertExag.TabIndex = 72;
            this.labelVertExag.Text = "Vertical Exaggeration 1:";
            this.labelVertExag.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxEnvelopeTop
            // 
            this.textBoxEnvelopeTop.Location = new System.Drawing.Point(162, 460);
            this.textBoxEnvelopeTop.Name = "textBoxEnvelopeTop";
            this.textBoxEnvelopeTop.Size = new System.Drawing.Size(70, 20);
            this.textBoxEnvelopeTop.TabIndex = 7;
            this.textBoxEnvelopeTop.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxEnvelopeTop_Validating);
            // 
            // labelEnvelopeTop
            // 
            this.labelEnvelopeTop.AutoSize = true;
            this.labelEnvelopeTop.Location = new System.Drawing.Point(37, 463);
            this.labelEnvelopeTop.Name = "labelEnvelopeTop";
            this.labelEnvelopeTop.Size = new System.Drawing.Size(82, 13);
            this.labelEnvelopeTop.TabIndex = 6;
            this.labelEnvelopeTop.Text = "Section Top (m)";
            this.labelEnvelopeTop.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBoxPreview
            // 
            this.groupBoxPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxPreview.Controls.Add(this.checkBoxPreviewCenterLine);
            this.groupBoxPreview.Controls.Add(this.checkBoxPreview);
            this.groupBoxPreview.Location = new System.Drawing.Point(12, 126);
            this.groupBoxPreview.Name = "groupBoxPreview";
            this.groupBoxPreview.Size = new System.Drawing.Size(251, 81);
            this.groupBoxPreview.TabIndex = 23;
            this.groupBoxPreview.TabStop = false;
            this.groupBoxPreview.Text = "Preview";
            // 
            // checkBoxPreviewCenterLine
            // 
            this.checkBoxPreviewCenterLine.AutoSize = true;
            this.checkBoxPreviewCenterLine.Location = new System.Drawing.Point(25, 44);
            this.checkBoxPreviewCenterLine.Name = "checkBoxPreviewCenterLine";
            this.checkBoxPreviewCenterLine.Size = new System.Drawing.Size(105, 17);
            this.checkBoxPreviewCenterLine.TabIndex = 1;
            this.checkBoxPreviewCenterLine.Text = "Show center line";
            this.checkBoxPreviewCenterLine.UseVisualStyleBackColor = true;
            // 
            // checkBoxPreview3D
            // 
            this.checkBoxPreview3D.AutoSize = true;
            this.checkBoxPreview3D.Location = new System.Drawing.Point(31, 299);
            this.checkBoxPreview3D.Name = "checkBoxPreview3D";
            this.checkBoxPreview3D.Size = new System.Drawing.Size(111, 17);
            this.checkBoxPreview3D.TabIndex = 31;
            this.checkBoxPreview3D.Text = "Show 3D Preview";
            this.checkBoxPreview3D.UseVisualStyleBackColor = true;
            this.checkBoxPreview3D.Visible = false;
            // 
            // checkBoxPreview
            // 
            this.checkBoxPreview.AutoSize = true;
            this.checkBoxPreview.Location = new System.Drawing.Point(25, 21);
            this.checkBoxPreview.Name = "checkBoxPreview";
            this.checkBoxPreview.Size = new System.Drawing.Size(100, 17);
            this.checkBoxPreview.TabIndex = 0;
            this.checkBoxPreview.Text = "Show envelope";
            this.checkBoxPreview.UseVisualStyleBackColor = true;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // checkBoxUseNewSectionEngine
            // 
            this.checkBoxUseNewSectionEngine.AutoSize = true;
            this.checkBoxUseNewSectionEngine.Checked = true;
            this.checkBoxUseNewSectionEngine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUseNewSectionEngine.Location = new System.Drawing.Point(141, 365);
            this.checkBoxUseNewSectionEngine.Name = "checkBoxUseNewSectionEngine";
            this.checkBoxUseNewSectionEngine.Size = new System.Drawing.Size(181, 17);
            this.checkBoxUseNewSectionEngine.TabIndex = 24;
            this.checkBoxUseNewSectionEngine.Text = "Use Enhanced Desurvey Engine";
            this.checkBoxUseNewSectionEngine.UseVisualStyleBackColor = true;
            this.checkBoxUseNewSectionEngine.Visible = false;
            this.checkBoxUseNewSectionEngine.CheckedChanged += new System.EventHandler(this.checkBoxUseNewSectionEngine_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.checkBoxDeSurveyAssayTables);
            this.groupBox1.Location = new System.Drawing.Point(12, 388);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(252, 66);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Downhole Data";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(44, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(171, 13);
            this.label1.TabIndex = 28;
            this.label1.Text = "(for Sectional Resource Calculator)";
            // 
            // checkBoxDeSurveyAssayTables
            // 
            this.checkBoxDeSurveyAssayTables.AutoSize = true;
            this.checkBoxDeSurveyAssayTables.Checked = true;
            this.checkBoxDeSurveyAssayTables.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDeSurveyAssayTables.Enabled = false;
            this.checkBoxDeSurveyAssayTables.Location = new System.Drawing.Point(25, 23);
            this.checkBoxDeSurveyAssayTables.Name = "checkBoxDeSurveyAssayTables";
            this.checkBoxDeSurveyAssayTables.Size = new System.Drawing.Size(185, 17);
            this.checkBoxDeSurveyAssayTables.TabIndex = 27;
            this.checkBoxDeSurveyAssayTables.Text = "Generate downhole 1, 2, ... layers";
            this.checkBoxDeSurveyAssayTables.UseVisualStyleBackColor = true;
            // 
            // buttonImport
            // 
            this.buttonImport.Location = new System.Drawing.Point(12, 359);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(123, 23);
            this.buttonImport.TabIndex = 32;
            this.buttonImport.Text = "Run Import Now";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Visible = false;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // checkBoxProcessCostean
            // 
            this.checkBoxProcessCostean.AutoSize = true;
            this.checkBoxProcessCostean.Location = new System.Drawing.Point(25, 42);
            this.checkBoxProcessCostean.Name = "checkBoxProcessCostean";
            this.checkBoxProcessCostean.Size = new System.Drawing.Size(112, 17);
            this.checkBoxProcessCostean.TabIndex = 30;
            this.checkBoxProcessCostean.Text = "Process Trenches";
            this.checkBoxProcessCostean.UseVisualStyleBackColor = true;
            // 
            // checkBoxProcessDrillholes
            // 
            this.checkBoxProcessDrillholes.AutoSize = true;
            this.checkBoxProcessDrillholes.Location = new System.Drawing.Point(25, 19);
            this.checkBoxProcessDrillholes.Name = "checkBoxProcessDrillholes";
            this.checkBoxProcessDrillholes.Size = new System.Drawing.Size(109, 17);
            this.checkBoxProcessDrillholes.TabIndex = 29;
            this.checkBoxProcessDrillholes.Text = "Process Drillholes";
            this.checkBoxProcessDrillholes.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBoxProcessDrillholes);
            this.groupBox2.Controls.Add(this.checkBoxProcessCostean);
            this.groupBox2.Location = new System.Drawing.Point(12, 497);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(252, 69);
            this.groupBox2.TabIndex = 26;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Collar Type";
            // 
            // FormOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(275, 259);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.checkBoxPreview3D);
            this.Controls.Add(this.checkBoxUseNewSectionEngine);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.textBoxEnvelopeTop);
            this.Controls.Add(this.labelEnvelopeTop);
            this.Controls.Add(this.groupBoxPreview);
            this.Controls.Add(this.groupBoxSection);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.FormOptions_Load);
            this.groupBoxSection.ResumeLayout(false);
            this.groupBoxSection.PerformLayout();
            this.groupBoxPreview.ResumeLayout(false);
            this.groupBoxPreview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
