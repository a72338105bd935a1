namespace DownholeDataDisplay
{
    partial class FormDownholeDepthLabel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDownholeDepthLabel));
            this.groupBoxTicks = new System.Windows.Forms.GroupBox();
            this.checkBoxDepthTicks = new System.Windows.Forms.CheckBox();
            this.panelTicks = new System.Windows.Forms.Panel();
            this.checkBoxShowLabels = new System.Windows.Forms.CheckBox();
            this.textBoxDepthInterval = new System.Windows.Forms.TextBox();
            this.labelDepthIntervalUnit = new System.Windows.Forms.Label();
            this.panelDepthLabels = new System.Windows.Forms.Panel();
            this.textBoxLabelOffset = new System.Windows.Forms.NumericUpDown();
            this.checkBoxShowDistFromPlane = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.labelLabelOffsetUnits = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.comboBoxNthLabel = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panelscale = new System.Windows.Forms.Panel();
            this.checkBoxMapScale = new System.Windows.Forms.CheckBox();
            this.labelScaleMM = new System.Windows.Forms.Label();
            this.pickFontButton = new Galrono.Windows.PickFontButton();
            this.numericScaleMM = new System.Windows.Forms.NumericUpDown();
            this.numericMapScale = new System.Windows.Forms.NumericUpDown();
            this.labelMapScale = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonTrenchBottomIntersectLabel = new System.Windows.Forms.Button();
            this.imageListTabs = new System.Windows.Forms.ImageList(this.components);
            this.buttonTrenchTopIntersectLabel = new System.Windows.Forms.Button();
            this.buttonTrenchCollarLabel = new System.Windows.Forms.Button();
            this.buttonTrenchBottomLabel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonBottomIntersectLabel = new System.Windows.Forms.Button();
            this.buttonTopIntersectLabel = new System.Windows.Forms.Button();
            this.buttonBottomLabel = new System.Windows.Forms.Button();
            this.buttonCollarLabel = new System.Windows.Forms.Button();
            this.checkBoxBottomIntersectLabel = new System.Windows.Forms.CheckBox();
            this.checkBoxTopIntersectLabel = new System.Windows.Forms.CheckBox();
            this.checkBoxShowDepthIntersectionSymbol = new System.Windows.Forms.CheckBox();
            this.checkBoxBottomLabel = new System.Windows.Forms.CheckBox();
            this.checkBoxCollarLabel = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBoxTicks.SuspendLayout();
            this.panelTicks.SuspendLayout();
            this.panelDepthLabels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLabelOffset)).BeginInit();
            this.panelscale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericScaleMM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxTicks
            // 
            resources.ApplyResources(this.groupBoxTicks, "groupBoxTicks");
            this.groupBoxTicks.Controls.Add(this.checkBoxDepthTicks);
            this.groupBoxTicks.Controls.Add(this.panelTicks);
            this.groupBoxTicks.Name = "groupBoxTicks";
            this.groupBoxTicks.TabStop = false;
            // 
            // checkBoxDepthTicks
            // 
            resources.ApplyResources(this.checkBoxDepthTicks, "checkBoxDepthTicks");
            this.checkBoxDepthTicks.Name = "checkBoxDepthTicks";
            this.checkBoxDepthTicks.UseVisualStyleBackColor = true;
            this.checkBoxDepthTicks.CheckedChanged += new System.EventHandler(this.checkBoxDepthTicks_CheckedChanged);
            // 
            // panelTicks
            // 
            this.panelTicks.Controls.Add(this.checkBoxShowLabels);
            this.panelTicks.Controls.Add(this.textBoxDepthInterval);
            this.panelTicks.Controls.Add(this.labelDepthIntervalUnit);
            this.panelTicks.Controls.Add(this.panelDepthLabels);
            this.panelTicks.Controls.Add(this.label16);
            resources.ApplyResources(this.panelTicks, "panelTicks");
            this.panelTicks.Name = "panelTicks";
            // 
            // checkBoxShowLabels
            // 
            resources.ApplyResources(this.checkBoxShowLabels, "checkBoxShowLabels");
            this.checkBoxShowLabels.Name = "checkBoxShowLabels";
            this.checkBoxShowLabels.UseVisualStyleBackColor = true;
            this.checkBoxShowLabels.CheckedChanged += new System.EventHandler(this.checkBoxShowLabels_CheckedChanged);
            // 
            // textBoxDepthInterval
            // 
            resources.ApplyResources(this.textBoxDepthInterval, "textBoxDepthInterval");
            this.textBoxDepthInterval.Name = "textBoxDepthInterval";
            // 
            // labelDepthIntervalUnit
            // 
            resources.ApplyResources(this.labelDepthIntervalUnit, "labelDepthIntervalUnit");
            this.labelDepthIntervalUnit.Name = "labelDepthIntervalUnit";
            // 
            // panelDepthLabels
            // 
            resources.ApplyResources(this.panelDepthLabels, "panelDepthLabels");
            this.panelDepthLabels.Controls.Add(this.textBoxLabelOffset);
            this.panelDepthLabels.Controls.Add(this.checkBoxShowDistFromPlane);
            this.panelDepthLabels.Controls.Add(this.label15);
            this.panelDepthLabels.Controls.Add(this.labelLabelOffsetUnits);
            this.panelDepthLabels.Controls.Add(this.label14);
            this.panelDepthLabels.Controls.Add(this.comboBoxNthLabel);
            this.panelDepthLabels.Name = "panelDepthLabels";
            // 
            // textBoxLabelOffset
            // 
            resources.ApplyResources(this.textBoxLabelOffset, "textBoxLabelOffset");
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
            // 
            // checkBoxShowDistFromPlane
            // 
            resources.ApplyResources(this.checkBoxShowDistFromPlane, "checkBoxShowDistFromPlane");
            this.checkBoxShowDistFromPlane.Name = "checkBoxShowDistFromPlane";
            this.checkBoxShowDistFromPlane.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // labelLabelOffsetUnits
            // 
            resources.ApplyResources(this.labelLabelOffsetUnits, "labelLabelOffsetUnits");
            this.labelLabelOffsetUnits.Name = "labelLabelOffsetUnits";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // comboBoxNthLabel
            // 
            this.comboBoxNthLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNthLabel.FormattingEnabled = true;
            this.comboBoxNthLabel.Items.AddRange(new object[] {
            resources.GetString("comboBoxNthLabel.Items"),
            resources.GetString("comboBoxNthLabel.Items1"),
            resources.GetString("comboBoxNthLabel.Items2"),
            resources.GetString("comboBoxNthLabel.Items3"),
            resources.GetString("comboBoxNthLabel.Items4"),
            resources.GetString("comboBoxNthLabel.Items5"),
            resources.GetString("comboBoxNthLabel.Items6"),
            resources.GetString("comboBoxNthLabel.Items7"),
            resources.GetString("comboBoxNthLabel.Items8"),
            resources.GetString("comboBoxNthLabel.Items9")});
            resources.ApplyResources(this.comboBoxNthLabel, "comboBoxNthLabel");
            this.comboBoxNthLabel.Name = "comboBoxNthLabel";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panelscale
            // 
            resources.ApplyResources(this.panelscale, "panelscale");
            this.panelscale.Controls.Add(this.label3);
            this.panelscale.Controls.Add(this.checkBoxMapScale);
            this.panelscale.Controls.Add(this.labelScaleMM);
            this.panelscale.Controls.Add(this.pickFontButton);
            this.panelscale.Controls.Add(this.numericScaleMM);
            this.panelscale.Controls.Add(this.numericMapScale);
            this.panelscale.Controls.Add(this.labelMapScale);
            this.panelscale.Name = "panelscale";
            // 
            // checkBoxMapScale
            // 
            resources.ApplyResources(this.checkBoxMapScale, "checkBoxMapScale");
            this.checkBoxMapScale.Name = "checkBoxMapScale";
            this.checkBoxMapScale.UseVisualStyleBackColor = true;
            this.checkBoxMapScale.CheckedChanged += new System.EventHandler(this.checkBoxMapScale_CheckedChanged);
            // 
            // labelScaleMM
            // 
            resources.ApplyResources(this.labelScaleMM, "labelScaleMM");
            this.labelScaleMM.Name = "labelScaleMM";
            // 
            // pickFontButton
            // 
            this.pickFontButton.FontClause = null;
            resources.ApplyResources(this.pickFontButton, "pickFontButton");
            this.pickFontButton.Name = "pickFontButton";
            // 
            // numericScaleMM
            // 
            resources.ApplyResources(this.numericScaleMM, "numericScaleMM");
            this.numericScaleMM.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numericScaleMM.Name = "numericScaleMM";
            // 
            // numericMapScale
            // 
            resources.ApplyResources(this.numericMapScale, "numericMapScale");
            this.numericMapScale.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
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
            1,
            0,
            0,
            0});
            // 
            // labelMapScale
            // 
            resources.ApplyResources(this.labelMapScale, "labelMapScale");
            this.labelMapScale.Name = "labelMapScale";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.FlatAppearance.BorderSize = 0;
            this.buttonHelp.Image = global::DownholeDataDisplay.Properties.Resources.Help;
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonTrenchBottomIntersectLabel);
            this.groupBox1.Controls.Add(this.buttonTrenchTopIntersectLabel);
            this.groupBox1.Controls.Add(this.buttonTrenchCollarLabel);
            this.groupBox1.Controls.Add(this.buttonTrenchBottomLabel);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.buttonBottomIntersectLabel);
            this.groupBox1.Controls.Add(this.buttonTopIntersectLabel);
            this.groupBox1.Controls.Add(this.buttonBottomLabel);
            this.groupBox1.Controls.Add(this.buttonCollarLabel);
            this.groupBox1.Controls.Add(this.checkBoxBottomIntersectLabel);
            this.groupBox1.Controls.Add(this.checkBoxTopIntersectLabel);
            this.groupBox1.Controls.Add(this.checkBoxShowDepthIntersectionSymbol);
            this.groupBox1.Controls.Add(this.checkBoxBottomLabel);
            this.groupBox1.Controls.Add(this.checkBoxCollarLabel);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonTrenchBottomIntersectLabel
            // 
            resources.ApplyResources(this.buttonTrenchBottomIntersectLabel, "buttonTrenchBottomIntersectLabel");
            this.buttonTrenchBottomIntersectLabel.ImageList = this.imageListTabs;
            this.buttonTrenchBottomIntersectLabel.Name = "buttonTrenchBottomIntersectLabel";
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
            resources.ApplyResources(this.buttonTrenchTopIntersectLabel, "buttonTrenchTopIntersectLabel");
            this.buttonTrenchTopIntersectLabel.ImageList = this.imageListTabs;
            this.buttonTrenchTopIntersectLabel.Name = "buttonTrenchTopIntersectLabel";
            this.buttonTrenchTopIntersectLabel.UseVisualStyleBackColor = true;
            this.buttonTrenchTopIntersectLabel.Click += new System.EventHandler(this.buttonTrenchTopIntersectLabel_Click);
            // 
            // buttonTrenchCollarLabel
            // 
            resources.ApplyResources(this.buttonTrenchCollarLabel, "buttonTrenchCollarLabel");
            this.buttonTrenchCollarLabel.ImageList = this.imageListTabs;
            this.buttonTrenchCollarLabel.Name = "buttonTrenchCollarLabel";
            this.buttonTrenchCollarLabel.UseVisualStyleBackColor = true;
            this.buttonTrenchCollarLabel.Click += new System.EventHandler(this.buttonTrenchCollarLabel_Click);
            // 
            // buttonTrenchBottomLabel
            // 
            resources.ApplyResources(this.buttonTrenchBottomLabel, "buttonTrenchBottomLabel");
            this.buttonTrenchBottomLabel.ImageList = this.imageListTabs;
            this.buttonTrenchBottomLabel.Name = "buttonTrenchBottomLabel";
            this.buttonTrenchBottomLabel.UseVisualStyleBackColor = true;
            this.buttonTrenchBottomLabel.Click += new System.EventHandler(this.buttonTrenchBottomLabel_Click);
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
            // buttonBottomIntersectLabel
            // 
            resources.ApplyResources(this.buttonBottomIntersectLabel, "buttonBottomIntersectLabel");
            this.buttonBottomIntersectLabel.ImageList = this.imageListTabs;
            this.buttonBottomIntersectLabel.Name = "buttonBottomIntersectLabel";
            this.buttonBottomIntersectLabel.UseVisualStyleBackColor = true;
            this.buttonBottomIntersectLabel.Click += new System.EventHandler(this.buttonBottomIntersectLabel_Click);
            // 
            // buttonTopIntersectLabel
            // 
            resources.ApplyResources(this.buttonTopIntersectLabel, "buttonTopIntersectLabel");
            this.buttonTopIntersectLabel.ImageList = this.imageListTabs;
            this.buttonTopIntersectLabel.Name = "buttonTopIntersectLabel";
            this.buttonTopIntersectLabel.UseVisualStyleBackColor = true;
            this.buttonTopIntersectLabel.Click += new System.EventHandler(this.buttonTopIntersectLabel_Click);
            // 
            // buttonBottomLabel
            // 
            resources.ApplyResources(this.buttonBottomLabel, "buttonBottomLabel");
            this.buttonBottomLabel.ImageList = this.imageListTabs;
            this.buttonBottomLabel.Name = "buttonBottomLabel";
            this.buttonBottomLabel.UseVisualStyleBackColor = true;
            this.buttonBottomLabel.Click += new System.EventHandler(this.buttonBottomLabel_Click);
            // 
            // buttonCollarLabel
            // 
            resources.ApplyResources(this.buttonCollarLabel, "buttonCollarLabel");
            this.buttonCollarLabel.ImageList = this.imageListTabs;
            this.buttonCollarLabel.Name = "buttonCollarLabel";
            this.buttonCollarLabel.UseVisualStyleBackColor = true;
            this.buttonCollarLabel.Click += new System.EventHandler(this.buttonCollarLabel_Click);
            // 
            // checkBoxBottomIntersectLabel
            // 
            resources.ApplyResources(this.checkBoxBottomIntersectLabel, "checkBoxBottomIntersectLabel");
            this.checkBoxBottomIntersectLabel.Name = "checkBoxBottomIntersectLabel";
            this.checkBoxBottomIntersectLabel.UseVisualStyleBackColor = true;
            this.checkBoxBottomIntersectLabel.CheckedChanged += new System.EventHandler(this.checkBoxBottomIntersectLabel_CheckedChanged);
            // 
            // checkBoxTopIntersectLabel
            // 
            resources.ApplyResources(this.checkBoxTopIntersectLabel, "checkBoxTopIntersectLabel");
            this.checkBoxTopIntersectLabel.Name = "checkBoxTopIntersectLabel";
            this.checkBoxTopIntersectLabel.UseVisualStyleBackColor = true;
            this.checkBoxTopIntersectLabel.CheckedChanged += new System.EventHandler(this.checkBoxTopIntersectLabel_CheckedChanged);
            // 
            // checkBoxShowDepthIntersectionSymbol
            // 
            resources.ApplyResources(this.checkBoxShowDepthIntersectionSymbol, "checkBoxShowDepthIntersectionSymbol");
            this.checkBoxShowDepthIntersectionSymbol.Name = "checkBoxShowDepthIntersectionSymbol";
            this.checkBoxShowDepthIntersectionSymbol.UseVisualStyleBackColor = true;
            // 
            // checkBoxBottomLabel
            // 
            resources.ApplyResources(this.checkBoxBottomLabel, "checkBoxBottomLabel");
            this.checkBoxBottomLabel.Name = "checkBoxBottomLabel";
            this.checkBoxBottomLabel.UseVisualStyleBackColor = true;
            this.checkBoxBottomLabel.CheckedChanged += new System.EventHandler(this.checkBoxBottomLabel_CheckedChanged);
            // 
            // checkBoxCollarLabel
            // 
            resources.ApplyResources(this.checkBoxCollarLabel, "checkBoxCollarLabel");
            this.checkBoxCollarLabel.Name = "checkBoxCollarLabel";
            this.checkBoxCollarLabel.UseVisualStyleBackColor = true;
            this.checkBoxCollarLabel.CheckedChanged += new System.EventHandler(this.checkBoxCollarLabel_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.panelscale);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // FormDownholeDepthLabel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBoxTicks);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDownholeDepthLabel";
            this.Load += new System.EventHandler(this.FormDownholeDepthLabel_Load);
            this.groupBoxTicks.ResumeLayout(false);
            this.groupBoxTicks.PerformLayout();
            this.panelTicks.ResumeLayout(false);
            this.panelTicks.PerformLayout();
            this.panelDepthLabels.ResumeLayout(false);
            this.panelDepthLabels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxLabelOffset)).EndInit();
            this.panelscale.ResumeLayout(false);
            this.panelscale.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericScaleMM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Galrono.MIConnection _mapInfo = Galrono.MIConnection.Instance;
        private Galrono.IO.Drillholes.MapInfoDrillholeProject _drillholeProject = (Galrono.IO.Drillholes.MapInfoDrillholeProject)Galrono.IO.Drillholes.DrillholeProject.DefaultProject;
        private Galrono.Drillholes.Downhole.DownholeDepthDisplay _data;
        private System.Windows.Forms.GroupBox groupBoxTicks;
        private System.Windows.Forms.Panel panelDepthLabels;
        private System.Windows.Forms.CheckBox checkBoxShowDistFromPlane;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label labelLabelOffsetUnits;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox comboBoxNthLabel;
        private System.Windows.Forms.CheckBox checkBoxShowLabels;
        private System.Windows.Forms.Label labelDepthIntervalUnit;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBoxDepthInterval;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelscale;
        private System.Windows.Forms.CheckBox checkBoxMapScale;
        private System.Windows.Forms.Label labelScaleMM;
        private System.Windows.Forms.NumericUpDown numericScaleMM;
        private System.Windows.Forms.NumericUpDown numericMapScale;
        private System.Windows.Forms.Label labelMapScale;
        private Galrono.Windows.PickFontButton pickFontButton;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxShowDepthIntersectionSymbol;
        private System.Windows.Forms.Button buttonBottomLabel;
        private System.Windows.Forms.Button buttonCollarLabel;
        private System.Windows.Forms.CheckBox checkBoxBottomLabel;
        private System.Windows.Forms.CheckBox checkBoxCollarLabel;
        private System.Windows.Forms.Button buttonBottomIntersectLabel;
        private System.Windows.Forms.Button buttonTopIntersectLabel;
        private System.Windows.Forms.CheckBox checkBoxBottomIntersectLabel;
        private System.Windows.Forms.CheckBox checkBoxTopIntersectLabel;
        private System.Windows.Forms.CheckBox checkBoxDepthTicks;
        private System.Windows.Forms.ImageList imageListTabs;
        private System.Windows.Forms.NumericUpDown textBoxLabelOffset;
        private System.Windows.Forms.Button buttonTrenchBottomIntersectLabel;
        private System.Windows.Forms.Button buttonTrenchTopIntersectLabel;
        private System.Windows.Forms.Button buttonTrenchCollarLabel;
        private System.Windows.Forms.Button buttonTrenchBottomLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelTicks;
    }
}
