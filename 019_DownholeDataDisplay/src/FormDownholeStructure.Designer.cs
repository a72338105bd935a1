namespace DownholeDataDisplay
{
    partial class FormDownholeStructure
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDownholeStructure));
            this.groupBoxPreview = new System.Windows.Forms.GroupBox();
            this.checkOneToOne = new System.Windows.Forms.CheckBox();
            this.pictureBoxPreview = new Galrono.Windows.Forms.GalronoPictureBox();
            this.buttonUpdatePreview = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.groupBoxParams = new System.Windows.Forms.GroupBox();
            this.panelApparnetDip = new System.Windows.Forms.Panel();
            this.radioButtonDipParallelToCore = new System.Windows.Forms.RadioButton();
            this.radioButtonDipPerpToCore = new System.Windows.Forms.RadioButton();
            this.radioButtonApparentDip = new System.Windows.Forms.RadioButton();
            this.labelDipDir = new System.Windows.Forms.Label();
            this.comboBoxDipField = new System.Windows.Forms.ComboBox();
            this.radioButtonDipTrue = new System.Windows.Forms.RadioButton();
            this.buttonEditColourPattern = new System.Windows.Forms.Button();
            this.numericMapScale = new System.Windows.Forms.NumericUpDown();
            this.numericTickLengthMM = new System.Windows.Forms.NumericUpDown();
            this.labelMapScale = new System.Windows.Forms.Label();
            this.labelTickLength = new System.Windows.Forms.Label();
            this.labelColorPattern = new System.Windows.Forms.Label();
            this.comboBoxColourPattern = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxColorField = new System.Windows.Forms.ComboBox();
            this.labelTickPlotLocation = new System.Windows.Forms.Label();
            this.groupBoxSource = new System.Windows.Forms.GroupBox();
            this.labelField = new System.Windows.Forms.Label();
            this.labelTable = new System.Windows.Forms.Label();
            this.comboBoxField = new System.Windows.Forms.ComboBox();
            this.comboBoxTable = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pickPenButton = new Galrono.Windows.PickPenButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonPen = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonBottom = new System.Windows.Forms.RadioButton();
            this.radioButtonCenter = new System.Windows.Forms.RadioButton();
            this.radioButtonTop = new System.Windows.Forms.RadioButton();
            this.labelTickLengthUnits = new System.Windows.Forms.Label();
            this.checkBoxMapScale = new System.Windows.Forms.CheckBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxPreview.SuspendLayout();
            this.groupBoxParams.SuspendLayout();
            this.panelApparnetDip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericTickLengthMM)).BeginInit();
            this.groupBoxSource.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxPreview
            // 
            resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
            this.groupBoxPreview.Controls.Add(this.checkOneToOne);
            this.groupBoxPreview.Controls.Add(this.pictureBoxPreview);
            this.groupBoxPreview.Controls.Add(this.buttonUpdatePreview);
            this.groupBoxPreview.Name = "groupBoxPreview";
            this.groupBoxPreview.TabStop = false;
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
            this.pictureBoxPreview.ImageSizeMode = Galrono.Windows.Forms.SizeMode.Normal;
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            // 
            // buttonUpdatePreview
            // 
            resources.ApplyResources(this.buttonUpdatePreview, "buttonUpdatePreview");
            this.buttonUpdatePreview.Name = "buttonUpdatePreview";
            this.buttonUpdatePreview.UseVisualStyleBackColor = true;
            this.buttonUpdatePreview.Click += new System.EventHandler(this.buttonUpdatePreview_Click);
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
            // groupBoxParams
            // 
            resources.ApplyResources(this.groupBoxParams, "groupBoxParams");
            this.groupBoxParams.Controls.Add(this.panelApparnetDip);
            this.groupBoxParams.Controls.Add(this.radioButtonApparentDip);
            this.groupBoxParams.Controls.Add(this.labelDipDir);
            this.groupBoxParams.Controls.Add(this.comboBoxDipField);
            this.groupBoxParams.Controls.Add(this.radioButtonDipTrue);
            this.groupBoxParams.Name = "groupBoxParams";
            this.groupBoxParams.TabStop = false;
            // 
            // panelApparnetDip
            // 
            this.panelApparnetDip.Controls.Add(this.radioButtonDipParallelToCore);
            this.panelApparnetDip.Controls.Add(this.radioButtonDipPerpToCore);
            resources.ApplyResources(this.panelApparnetDip, "panelApparnetDip");
            this.panelApparnetDip.Name = "panelApparnetDip";
            // 
            // radioButtonDipParallelToCore
            // 
            resources.ApplyResources(this.radioButtonDipParallelToCore, "radioButtonDipParallelToCore");
            this.radioButtonDipParallelToCore.Checked = true;
            this.radioButtonDipParallelToCore.Name = "radioButtonDipParallelToCore";
            this.radioButtonDipParallelToCore.TabStop = true;
            this.radioButtonDipParallelToCore.UseVisualStyleBackColor = true;
            // 
            // radioButtonDipPerpToCore
            // 
            resources.ApplyResources(this.radioButtonDipPerpToCore, "radioButtonDipPerpToCore");
            this.radioButtonDipPerpToCore.Name = "radioButtonDipPerpToCore";
            this.radioButtonDipPerpToCore.UseVisualStyleBackColor = true;
            // 
            // radioButtonApparentDip
            // 
            resources.ApplyResources(this.radioButtonApparentDip, "radioButtonApparentDip");
            this.radioButtonApparentDip.Checked = true;
            this.radioButtonApparentDip.Name = "radioButtonApparentDip";
            this.radioButtonApparentDip.TabStop = true;
            this.radioButtonApparentDip.UseVisualStyleBackColor = true;
            this.radioButtonApparentDip.CheckedChanged += new System.EventHandler(this.radioButtonApparentDip_CheckedChanged);
            // 
            // labelDipDir
            // 
            resources.ApplyResources(this.labelDipDir, "labelDipDir");
            this.labelDipDir.Name = "labelDipDir";
            // 
            // comboBoxDipField
            // 
            this.comboBoxDipField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxDipField, "comboBoxDipField");
            this.comboBoxDipField.FormattingEnabled = true;
            this.comboBoxDipField.Name = "comboBoxDipField";
            this.comboBoxDipField.SelectedIndexChanged += new System.EventHandler(this.comboBoxDipField_SelectedIndexChanged);
            // 
            // radioButtonDipTrue
            // 
            resources.ApplyResources(this.radioButtonDipTrue, "radioButtonDipTrue");
            this.radioButtonDipTrue.Name = "radioButtonDipTrue";
            this.radioButtonDipTrue.UseVisualStyleBackColor = true;
            this.radioButtonDipTrue.CheckedChanged += new System.EventHandler(this.radioButtonDipTrue_CheckedChanged);
            // 
            // buttonEditColourPattern
            // 
            this.buttonEditColourPattern.FlatAppearance.BorderSize = 0;
            this.buttonEditColourPattern.Image = global::DownholeDataDisplay.Properties.Resources.LegendEditor;
            resources.ApplyResources(this.buttonEditColourPattern, "buttonEditColourPattern");
            this.buttonEditColourPattern.Name = "buttonEditColourPattern";
            this.toolTip.SetToolTip(this.buttonEditColourPattern, resources.GetString("buttonEditColourPattern.ToolTip"));
            this.buttonEditColourPattern.UseVisualStyleBackColor = true;
            this.buttonEditColourPattern.Click += new System.EventHandler(this.buttonEditColourPattern_Click);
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
            // numericTickLengthMM
            // 
            resources.ApplyResources(this.numericTickLengthMM, "numericTickLengthMM");
            this.numericTickLengthMM.Name = "numericTickLengthMM";
            // 
            // labelMapScale
            // 
            resources.ApplyResources(this.labelMapScale, "labelMapScale");
            this.labelMapScale.Name = "labelMapScale";
            // 
            // labelTickLength
            // 
            resources.ApplyResources(this.labelTickLength, "labelTickLength");
            this.labelTickLength.Name = "labelTickLength";
            // 
            // labelColorPattern
            // 
            resources.ApplyResources(this.labelColorPattern, "labelColorPattern");
            this.labelColorPattern.Name = "labelColorPattern";
            // 
            // comboBoxColourPattern
            // 
            this.comboBoxColourPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColourPattern.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxColourPattern, "comboBoxColourPattern");
            this.comboBoxColourPattern.Name = "comboBoxColourPattern";
            this.comboBoxColourPattern.Sorted = true;
            this.comboBoxColourPattern.DropDown += new System.EventHandler(this.comboBoxColourPattern_DropDown);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxColorField
            // 
            this.comboBoxColorField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColorField.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxColorField, "comboBoxColorField");
            this.comboBoxColorField.Name = "comboBoxColorField";
            this.comboBoxColorField.SelectedIndexChanged += new System.EventHandler(this.comboBoxColorField_SelectedIndexChanged);
            // 
            // labelTickPlotLocation
            // 
            resources.ApplyResources(this.labelTickPlotLocation, "labelTickPlotLocation");
            this.labelTickPlotLocation.Name = "labelTickPlotLocation";
            // 
            // groupBoxSource
            // 
            resources.ApplyResources(this.groupBoxSource, "groupBoxSource");
            this.groupBoxSource.Controls.Add(this.labelField);
            this.groupBoxSource.Controls.Add(this.labelTable);
            this.groupBoxSource.Controls.Add(this.comboBoxField);
            this.groupBoxSource.Controls.Add(this.comboBoxTable);
            this.groupBoxSource.Name = "groupBoxSource";
            this.groupBoxSource.TabStop = false;
            // 
            // labelField
            // 
            resources.ApplyResources(this.labelField, "labelField");
            this.labelField.Name = "labelField";
            // 
            // labelTable
            // 
            resources.ApplyResources(this.labelTable, "labelTable");
            this.labelTable.Name = "labelTable";
            // 
            // comboBoxField
            // 
            this.comboBoxField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxField.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxField, "comboBoxField");
            this.comboBoxField.Name = "comboBoxField";
            this.comboBoxField.SelectedIndexChanged += new System.EventHandler(this.comboBoxField_SelectedIndexChanged);
            // 
            // comboBoxTable
            // 
            this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTable.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTable, "comboBoxTable");
            this.comboBoxTable.Name = "comboBoxTable";
            this.comboBoxTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxTable_SelectedIndexChanged);
            // 
            // pickPenButton
            // 
            resources.ApplyResources(this.pickPenButton, "pickPenButton");
            this.pickPenButton.Name = "pickPenButton";
            this.pickPenButton.PenClause = "Pen (1, 2, 0)";
            this.toolTip.SetToolTip(this.pickPenButton, resources.GetString("pickPenButton.ToolTip"));
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.buttonPen);
            this.groupBox1.Controls.Add(this.pickPenButton);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.radioButtonBottom);
            this.groupBox1.Controls.Add(this.radioButtonCenter);
            this.groupBox1.Controls.Add(this.radioButtonTop);
            this.groupBox1.Controls.Add(this.labelTickLengthUnits);
            this.groupBox1.Controls.Add(this.checkBoxMapScale);
            this.groupBox1.Controls.Add(this.buttonEditColourPattern);
            this.groupBox1.Controls.Add(this.numericMapScale);
            this.groupBox1.Controls.Add(this.numericTickLengthMM);
            this.groupBox1.Controls.Add(this.labelMapScale);
            this.groupBox1.Controls.Add(this.labelTickPlotLocation);
            this.groupBox1.Controls.Add(this.labelTickLength);
            this.groupBox1.Controls.Add(this.comboBoxColorField);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.comboBoxColourPattern);
            this.groupBox1.Controls.Add(this.labelColorPattern);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonPen
            // 
            resources.ApplyResources(this.buttonPen, "buttonPen");
            this.buttonPen.Name = "buttonPen";
            this.buttonPen.UseVisualStyleBackColor = true;
            this.buttonPen.Click += new System.EventHandler(this.buttonPen_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioButtonBottom
            // 
            resources.ApplyResources(this.radioButtonBottom, "radioButtonBottom");
            this.radioButtonBottom.Image = global::DownholeDataDisplay.Properties.Resources.Bottom;
            this.radioButtonBottom.Name = "radioButtonBottom";
            this.radioButtonBottom.TabStop = true;
            this.radioButtonBottom.UseVisualStyleBackColor = true;
            // 
            // radioButtonCenter
            // 
            resources.ApplyResources(this.radioButtonCenter, "radioButtonCenter");
            this.radioButtonCenter.Image = global::DownholeDataDisplay.Properties.Resources.Center;
            this.radioButtonCenter.Name = "radioButtonCenter";
            this.radioButtonCenter.TabStop = true;
            this.radioButtonCenter.UseVisualStyleBackColor = true;
            // 
            // radioButtonTop
            // 
            resources.ApplyResources(this.radioButtonTop, "radioButtonTop");
            this.radioButtonTop.Image = global::DownholeDataDisplay.Properties.Resources.Top;
            this.radioButtonTop.Name = "radioButtonTop";
            this.radioButtonTop.TabStop = true;
            this.radioButtonTop.UseVisualStyleBackColor = true;
            // 
            // labelTickLengthUnits
            // 
            resources.ApplyResources(this.labelTickLengthUnits, "labelTickLengthUnits");
            this.labelTickLengthUnits.Name = "labelTickLengthUnits";
            // 
            // checkBoxMapScale
            // 
            resources.ApplyResources(this.checkBoxMapScale, "checkBoxMapScale");
            this.checkBoxMapScale.Name = "checkBoxMapScale";
            this.checkBoxMapScale.UseVisualStyleBackColor = true;
            this.checkBoxMapScale.CheckedChanged += new System.EventHandler(this.checkBoxMapScale_CheckedChanged);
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
            // FormDownholeStructure
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxSource);
            this.Controls.Add(this.groupBoxParams);
            this.Controls.Add(this.groupBoxPreview);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDownholeStructure";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormDownholeStructure_Load);
            this.groupBoxPreview.ResumeLayout(false);
            this.groupBoxPreview.PerformLayout();
            this.groupBoxParams.ResumeLayout(false);
            this.groupBoxParams.PerformLayout();
            this.panelApparnetDip.ResumeLayout(false);
            this.panelApparnetDip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericTickLengthMM)).EndInit();
            this.groupBoxSource.ResumeLayout(false);
            this.groupBoxSource.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxPreview;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox groupBoxParams;
        private System.Windows.Forms.RadioButton radioButtonDipPerpToCore;
        private System.Windows.Forms.RadioButton radioButtonDipParallelToCore;
        private System.Windows.Forms.RadioButton radioButtonDipTrue;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxColorField;
        private System.Windows.Forms.Label labelTickPlotLocation;
        private System.Windows.Forms.Label labelColorPattern;
        private System.Windows.Forms.ComboBox comboBoxColourPattern;
        private System.Windows.Forms.NumericUpDown numericMapScale;
        private System.Windows.Forms.NumericUpDown numericTickLengthMM;
        private System.Windows.Forms.Label labelMapScale;
        private System.Windows.Forms.Label labelTickLength;
        private System.Windows.Forms.ComboBox comboBoxDipField;
        private System.Windows.Forms.GroupBox groupBoxSource;
        private System.Windows.Forms.Label labelField;
        private System.Windows.Forms.Label labelTable;
        private System.Windows.Forms.ComboBox comboBoxField;
        private System.Windows.Forms.ComboBox comboBoxTable;
        private System.Windows.Forms.Button buttonEditColourPattern;
        private System.Windows.Forms.Button buttonUpdatePreview;
        private Galrono.Windows.Forms.GalronoPictureBox pictureBoxPreview;
        private System.Windows.Forms.CheckBox checkOneToOne;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.RadioButton radioButtonApparentDip;
        private System.Windows.Forms.Label labelDipDir;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panelApparnetDip;
        private System.Windows.Forms.Label labelTickLengthUnits;
        private System.Windows.Forms.CheckBox checkBoxMapScale;
        private System.Windows.Forms.RadioButton radioButtonBottom;
        private System.Windows.Forms.RadioButton radioButtonCenter;
        private System.Windows.Forms.RadioButton radioButtonTop;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Label label1;
        private Galrono.Windows.PickPenButton pickPenButton;
        private System.Windows.Forms.Button buttonPen;
        
    }
}
