namespace DownholeDataDisplay
{
   partial class FormDownholeText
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDownholeText));
         this.okBtn = new System.Windows.Forms.Button();
         this.cancelBtn = new System.Windows.Forms.Button();
         this.groupBoxPreview = new System.Windows.Forms.GroupBox();
         this.checkOneToOne = new System.Windows.Forms.CheckBox();
         this.pictureBoxPreview = new Galrono.Windows.Forms.GalronoPictureBox();
         this.buttonUpdatePreview = new System.Windows.Forms.Button();
         this.groupBoxScaleColor = new System.Windows.Forms.GroupBox();
         this.label3 = new System.Windows.Forms.Label();
         this.panelscale = new System.Windows.Forms.Panel();
         this.checkBoxMapScale = new System.Windows.Forms.CheckBox();
         this.labelScaleMM = new System.Windows.Forms.Label();
         this.numericScaleMM = new System.Windows.Forms.NumericUpDown();
         this.numericMapScale = new System.Windows.Forms.NumericUpDown();
         this.labelMapScale = new System.Windows.Forms.Label();
         this.buttonEditColourPattern = new System.Windows.Forms.Button();
         this.pickFontButton = new Galrono.Windows.PickFontButton();
         this.labelColorPattern = new System.Windows.Forms.Label();
         this.comboBoxColourPattern = new System.Windows.Forms.ComboBox();
         this.checkBoxAutoScaleLabels = new System.Windows.Forms.CheckBox();
         this.checkBoxReplaceWithAbbrevations = new System.Windows.Forms.CheckBox();
         this.groupBoxOrientation = new System.Windows.Forms.GroupBox();
         this.comboBoxOrientation = new System.Windows.Forms.ComboBox();
         this.numericAngle = new System.Windows.Forms.NumericUpDown();
         this.groupBoxPosition = new System.Windows.Forms.GroupBox();
         this.radioButtonBottom = new System.Windows.Forms.RadioButton();
         this.radioButtonCenter = new System.Windows.Forms.RadioButton();
         this.radioButtonTop = new System.Windows.Forms.RadioButton();
         this.splitButtonSetOffset = new Galrono.Windows.Forms.SplitButton();
         this.contextMenuStripOffset = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.farLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.nearLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.nearRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.farRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.label4 = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.numericOffset = new System.Windows.Forms.NumericUpDown();
         this.numericDecimalPlaces = new System.Windows.Forms.NumericUpDown();
         this.groupBoxSource = new System.Windows.Forms.GroupBox();
         this.buttonDataHandlingOptions = new System.Windows.Forms.Button();
         this.labelField = new System.Windows.Forms.Label();
         this.labelTable = new System.Windows.Forms.Label();
         this.comboBoxField = new System.Windows.Forms.ComboBox();
         this.comboBoxTable = new System.Windows.Forms.ComboBox();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         this.groupBoxFormat = new System.Windows.Forms.GroupBox();
         this.checkBoxForceDecimals = new System.Windows.Forms.CheckBox();
         this.buttonOpenAbbrev = new System.Windows.Forms.Button();
         this.buttonHelp = new System.Windows.Forms.Button();
         this.groupBoxPreview.SuspendLayout();
         this.groupBoxScaleColor.SuspendLayout();
         this.panelscale.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numericScaleMM)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).BeginInit();
         this.groupBoxOrientation.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numericAngle)).BeginInit();
         this.groupBoxPosition.SuspendLayout();
         this.contextMenuStripOffset.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numericOffset)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.numericDecimalPlaces)).BeginInit();
         this.groupBoxSource.SuspendLayout();
         this.groupBoxFormat.SuspendLayout();
         this.SuspendLayout();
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
         // groupBoxScaleColor
         // 
         resources.ApplyResources(this.groupBoxScaleColor, "groupBoxScaleColor");
         this.groupBoxScaleColor.Controls.Add(this.label3);
         this.groupBoxScaleColor.Controls.Add(this.panelscale);
         this.groupBoxScaleColor.Controls.Add(this.buttonEditColourPattern);
         this.groupBoxScaleColor.Controls.Add(this.pickFontButton);
         this.groupBoxScaleColor.Controls.Add(this.labelColorPattern);
         this.groupBoxScaleColor.Controls.Add(this.comboBoxColourPattern);
         this.groupBoxScaleColor.Controls.Add(this.checkBoxAutoScaleLabels);
         this.groupBoxScaleColor.Name = "groupBoxScaleColor";
         this.groupBoxScaleColor.TabStop = false;
         // 
         // label3
         // 
         resources.ApplyResources(this.label3, "label3");
         this.label3.Name = "label3";
         // 
         // panelscale
         // 
         this.panelscale.Controls.Add(this.checkBoxMapScale);
         this.panelscale.Controls.Add(this.labelScaleMM);
         this.panelscale.Controls.Add(this.numericScaleMM);
         this.panelscale.Controls.Add(this.numericMapScale);
         this.panelscale.Controls.Add(this.labelMapScale);
         resources.ApplyResources(this.panelscale, "panelscale");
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
         // numericScaleMM
         // 
         resources.ApplyResources(this.numericScaleMM, "numericScaleMM");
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
         // pickFontButton
         // 
         this.pickFontButton.FontClause = null;
         resources.ApplyResources(this.pickFontButton, "pickFontButton");
         this.pickFontButton.Name = "pickFontButton";
         this.toolTip.SetToolTip(this.pickFontButton, resources.GetString("pickFontButton.ToolTip"));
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
         this.comboBoxColourPattern.Items.AddRange(new object[] {
            resources.GetString("comboBoxColourPattern.Items"),
            resources.GetString("comboBoxColourPattern.Items1"),
            resources.GetString("comboBoxColourPattern.Items2"),
            resources.GetString("comboBoxColourPattern.Items3")});
         resources.ApplyResources(this.comboBoxColourPattern, "comboBoxColourPattern");
         this.comboBoxColourPattern.Name = "comboBoxColourPattern";
         this.comboBoxColourPattern.Sorted = true;
         this.comboBoxColourPattern.DropDown += new System.EventHandler(this.comboBoxColourPattern_DropDown);
         // 
         // checkBoxAutoScaleLabels
         // 
         resources.ApplyResources(this.checkBoxAutoScaleLabels, "checkBoxAutoScaleLabels");
         this.checkBoxAutoScaleLabels.Name = "checkBoxAutoScaleLabels";
         this.checkBoxAutoScaleLabels.UseVisualStyleBackColor = true;
         this.checkBoxAutoScaleLabels.CheckedChanged += new System.EventHandler(this.checkBoxAutoScaleLabels_CheckedChanged);
         // 
         // checkBoxReplaceWithAbbrevations
         // 
         resources.ApplyResources(this.checkBoxReplaceWithAbbrevations, "checkBoxReplaceWithAbbrevations");
         this.checkBoxReplaceWithAbbrevations.Name = "checkBoxReplaceWithAbbrevations";
         this.checkBoxReplaceWithAbbrevations.UseVisualStyleBackColor = true;
         // 
         // groupBoxOrientation
         // 
         resources.ApplyResources(this.groupBoxOrientation, "groupBoxOrientation");
         this.groupBoxOrientation.Controls.Add(this.comboBoxOrientation);
         this.groupBoxOrientation.Controls.Add(this.numericAngle);
         this.groupBoxOrientation.Name = "groupBoxOrientation";
         this.groupBoxOrientation.TabStop = false;
         // 
         // comboBoxOrientation
         // 
         this.comboBoxOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxOrientation.FormattingEnabled = true;
         this.comboBoxOrientation.Items.AddRange(new object[] {
            resources.GetString("comboBoxOrientation.Items"),
            resources.GetString("comboBoxOrientation.Items1"),
            resources.GetString("comboBoxOrientation.Items2"),
            resources.GetString("comboBoxOrientation.Items3")});
         resources.ApplyResources(this.comboBoxOrientation, "comboBoxOrientation");
         this.comboBoxOrientation.Name = "comboBoxOrientation";
         this.comboBoxOrientation.SelectedIndexChanged += new System.EventHandler(this.comboBoxOrientation_SelectedIndexChanged);
         // 
         // numericAngle
         // 
         resources.ApplyResources(this.numericAngle, "numericAngle");
         this.numericAngle.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
         this.numericAngle.Name = "numericAngle";
         // 
         // groupBoxPosition
         // 
         resources.ApplyResources(this.groupBoxPosition, "groupBoxPosition");
         this.groupBoxPosition.Controls.Add(this.radioButtonBottom);
         this.groupBoxPosition.Controls.Add(this.radioButtonCenter);
         this.groupBoxPosition.Controls.Add(this.radioButtonTop);
         this.groupBoxPosition.Controls.Add(this.splitButtonSetOffset);
         this.groupBoxPosition.Controls.Add(this.label4);
         this.groupBoxPosition.Controls.Add(this.label1);
         this.groupBoxPosition.Controls.Add(this.numericOffset);
         this.groupBoxPosition.Name = "groupBoxPosition";
         this.groupBoxPosition.TabStop = false;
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
         this.farLeftToolStripMenuItem.Tag = "-8";
         // 
         // nearLeftToolStripMenuItem
         // 
         this.nearLeftToolStripMenuItem.Name = "nearLeftToolStripMenuItem";
         resources.ApplyResources(this.nearLeftToolStripMenuItem, "nearLeftToolStripMenuItem");
         this.nearLeftToolStripMenuItem.Tag = "-5";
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
         // label4
         // 
         resources.ApplyResources(this.label4, "label4");
         this.label4.Name = "label4";
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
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
         // numericDecimalPlaces
         // 
         resources.ApplyResources(this.numericDecimalPlaces, "numericDecimalPlaces");
         this.numericDecimalPlaces.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
         this.numericDecimalPlaces.Name = "numericDecimalPlaces";
         // 
         // groupBoxSource
         // 
         resources.ApplyResources(this.groupBoxSource, "groupBoxSource");
         this.groupBoxSource.Controls.Add(this.buttonDataHandlingOptions);
         this.groupBoxSource.Controls.Add(this.labelField);
         this.groupBoxSource.Controls.Add(this.labelTable);
         this.groupBoxSource.Controls.Add(this.comboBoxField);
         this.groupBoxSource.Controls.Add(this.comboBoxTable);
         this.groupBoxSource.Name = "groupBoxSource";
         this.groupBoxSource.TabStop = false;
         // 
         // buttonDataHandlingOptions
         // 
         resources.ApplyResources(this.buttonDataHandlingOptions, "buttonDataHandlingOptions");
         this.buttonDataHandlingOptions.Name = "buttonDataHandlingOptions";
         this.buttonDataHandlingOptions.UseVisualStyleBackColor = true;
         this.buttonDataHandlingOptions.Click += new System.EventHandler(this.buttonDataHandlingOptions_Click);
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
         // groupBoxFormat
         // 
         resources.ApplyResources(this.groupBoxFormat, "groupBoxFormat");
         this.groupBoxFormat.Controls.Add(this.checkBoxForceDecimals);
         this.groupBoxFormat.Controls.Add(this.buttonOpenAbbrev);
         this.groupBoxFormat.Controls.Add(this.checkBoxReplaceWithAbbrevations);
         this.groupBoxFormat.Controls.Add(this.numericDecimalPlaces);
         this.groupBoxFormat.Name = "groupBoxFormat";
         this.groupBoxFormat.TabStop = false;
         // 
         // checkBoxForceDecimals
         // 
         resources.ApplyResources(this.checkBoxForceDecimals, "checkBoxForceDecimals");
         this.checkBoxForceDecimals.Name = "checkBoxForceDecimals";
         this.checkBoxForceDecimals.UseVisualStyleBackColor = true;
         this.checkBoxForceDecimals.CheckedChanged += new System.EventHandler(this.checkBoxForceDecimals_CheckedChanged);
         // 
         // buttonOpenAbbrev
         // 
         resources.ApplyResources(this.buttonOpenAbbrev, "buttonOpenAbbrev");
         this.buttonOpenAbbrev.Name = "buttonOpenAbbrev";
         this.buttonOpenAbbrev.UseVisualStyleBackColor = true;
         this.buttonOpenAbbrev.Click += new System.EventHandler(this.buttonOpenAbbrev_Click);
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
         // FormDownholeText
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.buttonHelp);
         this.Controls.Add(this.groupBoxSource);
         this.Controls.Add(this.groupBoxScaleColor);
         this.Controls.Add(this.okBtn);
         this.Controls.Add(this.groupBoxPreview);
         this.Controls.Add(this.groupBoxFormat);
         this.Controls.Add(this.cancelBtn);
         this.Controls.Add(this.groupBoxPosition);
         this.Controls.Add(this.groupBoxOrientation);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "FormDownholeText";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.Load += new System.EventHandler(this.FormDownholeText_Load);
         this.groupBoxPreview.ResumeLayout(false);
         this.groupBoxPreview.PerformLayout();
         this.groupBoxScaleColor.ResumeLayout(false);
         this.groupBoxScaleColor.PerformLayout();
         this.panelscale.ResumeLayout(false);
         this.panelscale.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.numericScaleMM)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).EndInit();
         this.groupBoxOrientation.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.numericAngle)).EndInit();
         this.groupBoxPosition.ResumeLayout(false);
         this.groupBoxPosition.PerformLayout();
         this.contextMenuStripOffset.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.numericOffset)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.numericDecimalPlaces)).EndInit();
         this.groupBoxSource.ResumeLayout(false);
         this.groupBoxFormat.ResumeLayout(false);
         this.groupBoxFormat.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.Button okBtn;
      private System.Windows.Forms.Button cancelBtn;
      private System.Windows.Forms.GroupBox groupBoxPreview;
      private System.Windows.Forms.GroupBox groupBoxScaleColor;
      private System.Windows.Forms.NumericUpDown numericMapScale;
      private System.Windows.Forms.NumericUpDown numericScaleMM;
      private System.Windows.Forms.Label labelMapScale;
      private System.Windows.Forms.Label labelScaleMM;
      private System.Windows.Forms.Label labelColorPattern;
      private System.Windows.Forms.ComboBox comboBoxColourPattern;
      private System.Windows.Forms.CheckBox checkBoxAutoScaleLabels;
      private System.Windows.Forms.CheckBox checkBoxReplaceWithAbbrevations;
      private System.Windows.Forms.GroupBox groupBoxOrientation;
      private System.Windows.Forms.GroupBox groupBoxPosition;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.NumericUpDown numericOffset;
      private Galrono.Windows.PickFontButton pickFontButton;
      private System.Windows.Forms.NumericUpDown numericAngle;
      private System.Windows.Forms.GroupBox groupBoxSource;
      private System.Windows.Forms.ComboBox comboBoxTable;
      private System.Windows.Forms.ComboBox comboBoxField;
      private System.Windows.Forms.Label labelField;
      private System.Windows.Forms.Label labelTable;
      private Galrono.Windows.Forms.SplitButton splitButtonSetOffset;
      private System.Windows.Forms.ContextMenuStrip contextMenuStripOffset;
      private System.Windows.Forms.ToolStripMenuItem farLeftToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem nearLeftToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem nearRightToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem farRightToolStripMenuItem;
      private System.Windows.Forms.Button buttonEditColourPattern;
      private System.Windows.Forms.Button buttonUpdatePreview;
      private System.Windows.Forms.NumericUpDown numericDecimalPlaces;
      private Galrono.Windows.Forms.GalronoPictureBox pictureBoxPreview;
      private System.Windows.Forms.CheckBox checkOneToOne;
      private System.Windows.Forms.ToolTip toolTip;
      private System.Windows.Forms.ComboBox comboBoxOrientation;
      private System.Windows.Forms.GroupBox groupBoxFormat;
      private System.Windows.Forms.Panel panelscale;
      private System.Windows.Forms.Button buttonOpenAbbrev;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.CheckBox checkBoxMapScale;
      private System.Windows.Forms.RadioButton radioButtonBottom;
      private System.Windows.Forms.RadioButton radioButtonCenter;
      private System.Windows.Forms.RadioButton radioButtonTop;
      private System.Windows.Forms.Button buttonHelp;
      private System.Windows.Forms.CheckBox checkBoxForceDecimals;
      private System.Windows.Forms.Button buttonDataHandlingOptions;
   }
}
