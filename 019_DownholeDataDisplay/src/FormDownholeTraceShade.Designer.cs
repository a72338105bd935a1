namespace DownholeDataDisplay
{
    partial class FormDownholeTraceShade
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownholeDataDisplay.FormDownholeTraceShade));
            this.groupBoxPreview = new System.Windows.Forms.GroupBox();
            this.checkOneToOne = new System.Windows.Forms.CheckBox();
            this.pictureBoxPreview = new Galrono.Windows.Forms.GalronoPictureBox();
            this.buttonUpdatePreview = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.splitButtonSetOffset = new Galrono.Windows.Forms.SplitButton();
            this.contextMenuStripOffset = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.farLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nearLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nearRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.farRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.numericOffset = new System.Windows.Forms.NumericUpDown();
            this.groupBoxPattern = new System.Windows.Forms.GroupBox();
            this.pickBrushButton = new Galrono.Windows.PickBrushButton();
            this.label1 = new System.Windows.Forms.Label();
            this.labelWidthUnit = new System.Windows.Forms.Label();
            this.checkBoxMapScale = new System.Windows.Forms.CheckBox();
            this.buttonEditColourPattern = new System.Windows.Forms.Button();
            this.numericScaleMM = new System.Windows.Forms.NumericUpDown();
            this.numericMapScale = new System.Windows.Forms.NumericUpDown();
            this.labelWidthMM = new System.Windows.Forms.Label();
            this.labelMapScale = new System.Windows.Forms.Label();
            this.labelColorPattern = new System.Windows.Forms.Label();
            this.comboBoxColourPattern = new System.Windows.Forms.ComboBox();
            this.groupBoxSource = new System.Windows.Forms.GroupBox();
            this.labelField = new System.Windows.Forms.Label();
            this.labelTable = new System.Windows.Forms.Label();
            this.comboBoxField = new System.Windows.Forms.ComboBox();
            this.comboBoxTable = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxPreview.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.contextMenuStripOffset.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericOffset)).BeginInit();
            this.groupBoxPattern.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericScaleMM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).BeginInit();
            this.groupBoxSource.SuspendLayout();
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
            this.pictureBoxPreview.ImageSizeMode = Galrono.Windows.Forms.SizeMode.Zoom;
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
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.splitButtonSetOffset);
            this.groupBox2.Controls.Add(this.numericOffset);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // splitButtonSetOffset
            // 
            this.splitButtonSetOffset.ContextMenuStrip = this.contextMenuStripOffset;
            resources.ApplyResources(this.splitButtonSetOffset, "splitButtonSetOffset");
            this.splitButtonSetOffset.Name = "splitButtonSetOffset";
            this.splitButtonSetOffset.UseVisualStyleBackColor = true;
            this.splitButtonSetOffset.Click += new System.EventHandler(this.splitButtonSetOffset_Click);
            // 
            // contextMenuStripOffset
            // 
            this.contextMenuStripOffset.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.farLeftToolStripMenuItem,
            this.nearLeftToolStripMenuItem,
            this.nearRightToolStripMenuItem,
            this.farRightToolStripMenuItem});
            this.contextMenuStripOffset.Name = "contextMenuStripOffset";
            resources.ApplyResources(this.contextMenuStripOffset, "contextMenuStripOffset");
            this.contextMenuStripOffset.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripOffset_ItemClicked);
            // 
            // farLeftToolStripMenuItem
            // 
            this.farLeftToolStripMenuItem.Name = "farLeftToolStripMenuItem";
            resources.ApplyResources(this.farLeftToolStripMenuItem, "farLeftToolStripMenuItem");
            this.farLeftToolStripMenuItem.Tag = "-5";
            // 
            // nearLeftToolStripMenuItem
            // 
            this.nearLeftToolStripMenuItem.Name = "nearLeftToolStripMenuItem";
            resources.ApplyResources(this.nearLeftToolStripMenuItem, "nearLeftToolStripMenuItem");
            this.nearLeftToolStripMenuItem.Tag = "-1";
            // 
            // nearRightToolStripMenuItem
            // 
            this.nearRightToolStripMenuItem.Name = "nearRightToolStripMenuItem";
            resources.ApplyResources(this.nearRightToolStripMenuItem, "nearRightToolStripMenuItem");
            this.nearRightToolStripMenuItem.Tag = "1";
            // 
            // farRightToolStripMenuItem
            // 
            this.farRightToolStripMenuItem.Name = "farRightToolStripMenuItem";
            resources.ApplyResources(this.farRightToolStripMenuItem, "farRightToolStripMenuItem");
            this.farRightToolStripMenuItem.Tag = "5";
            // 
            // numericOffset
            // 
            this.numericOffset.DecimalPlaces = 1;
            resources.ApplyResources(this.numericOffset, "numericOffset");
            this.numericOffset.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericOffset.Name = "numericOffset";
            // 
            // groupBoxPattern
            // 
            resources.ApplyResources(this.groupBoxPattern, "groupBoxPattern");
            this.groupBoxPattern.Controls.Add(this.pickBrushButton);
            this.groupBoxPattern.Controls.Add(this.label1);
            this.groupBoxPattern.Controls.Add(this.labelWidthUnit);
            this.groupBoxPattern.Controls.Add(this.checkBoxMapScale);
            this.groupBoxPattern.Controls.Add(this.buttonEditColourPattern);
            this.groupBoxPattern.Controls.Add(this.numericScaleMM);
            this.groupBoxPattern.Controls.Add(this.numericMapScale);
            this.groupBoxPattern.Controls.Add(this.labelWidthMM);
            this.groupBoxPattern.Controls.Add(this.labelMapScale);
            this.groupBoxPattern.Controls.Add(this.labelColorPattern);
            this.groupBoxPattern.Controls.Add(this.comboBoxColourPattern);
            this.groupBoxPattern.Name = "groupBoxPattern";
            this.groupBoxPattern.TabStop = false;
            // 
            // pickBrushButton
            // 
            this.pickBrushButton.Brush = "Brush (2, 16777215, 16777215)";
            resources.ApplyResources(this.pickBrushButton, "pickBrushButton");
            this.pickBrushButton.Name = "pickBrushButton";
            this.pickBrushButton.Pen = "Pen(1, 2, 0)";
            this.pickBrushButton.ShowPenPicker = true;
            this.toolTip.SetToolTip(this.pickBrushButton, resources.GetString("pickBrushButton.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelWidthUnit
            // 
            resources.ApplyResources(this.labelWidthUnit, "labelWidthUnit");
            this.labelWidthUnit.Name = "labelWidthUnit";
            // 
            // checkBoxMapScale
            // 
            resources.ApplyResources(this.checkBoxMapScale, "checkBoxMapScale");
            this.checkBoxMapScale.Name = "checkBoxMapScale";
            this.checkBoxMapScale.UseVisualStyleBackColor = true;
            this.checkBoxMapScale.CheckedChanged += new System.EventHandler(this.checkBoxMapScale_CheckedChanged);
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
            // numericScaleMM
            // 
            resources.ApplyResources(this.numericScaleMM, "numericScaleMM");
            this.numericScaleMM.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericScaleMM.Name = "numericScaleMM";
            this.numericScaleMM.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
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
            // labelWidthMM
            // 
            resources.ApplyResources(this.labelWidthMM, "labelWidthMM");
            this.labelWidthMM.Name = "labelWidthMM";
            // 
            // labelMapScale
            // 
            resources.ApplyResources(this.labelMapScale, "labelMapScale");
            this.labelMapScale.Name = "labelMapScale";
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
            // 
            // comboBoxTable
            // 
            this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTable.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTable, "comboBoxTable");
            this.comboBoxTable.Name = "comboBoxTable";
            this.comboBoxTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxTable_SelectedIndexChanged);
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
            // FormDownholeTraceShade
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.groupBoxSource);
            this.Controls.Add(this.groupBoxPattern);
            this.Controls.Add(this.groupBoxPreview);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBox2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDownholeTraceShade";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormDownholeTraceShade_Load);
            this.groupBoxPreview.ResumeLayout(false);
            this.groupBoxPreview.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.contextMenuStripOffset.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericOffset)).EndInit();
            this.groupBoxPattern.ResumeLayout(false);
            this.groupBoxPattern.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericScaleMM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).EndInit();
            this.groupBoxSource.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Galrono.Windows.Forms.GalronoPictureBox pictureBoxPreview;
        private System.Windows.Forms.Button buttonUpdatePreview;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox groupBoxPreview;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NumericUpDown numericOffset;
        private System.Windows.Forms.Label label4;
        private Galrono.Windows.Forms.SplitButton splitButtonSetOffset;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripOffset;
        private System.Windows.Forms.ToolStripMenuItem farLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nearLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nearRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem farRightToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkOneToOne;
        private System.Windows.Forms.GroupBox groupBoxPattern;
        private System.Windows.Forms.NumericUpDown numericMapScale;
        private System.Windows.Forms.NumericUpDown numericScaleMM;
        private System.Windows.Forms.Label labelMapScale;
        private System.Windows.Forms.Label labelWidthMM;
        private System.Windows.Forms.Label labelColorPattern;
        private System.Windows.Forms.ComboBox comboBoxColourPattern;
        private System.Windows.Forms.GroupBox groupBoxSource;
        private System.Windows.Forms.Label labelField;
        private System.Windows.Forms.Label labelTable;
        private System.Windows.Forms.ComboBox comboBoxField;
        private System.Windows.Forms.ComboBox comboBoxTable;
        private System.Windows.Forms.Button buttonEditColourPattern;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox checkBoxMapScale;
        private System.Windows.Forms.Label labelWidthUnit;
        private System.Windows.Forms.Button buttonHelp;
        private Galrono.Windows.PickBrushButton pickBrushButton;
        private System.Windows.Forms.Label label1;
    }
}
