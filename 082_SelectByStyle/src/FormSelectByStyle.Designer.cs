namespace SelectByStyle
{
    partial class FormSelectByStyle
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectByStyle));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.panelType = new System.Windows.Forms.Panel();
            this.labelObjectType = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelRegion = new System.Windows.Forms.Panel();
            this.labelRegionPattern = new System.Windows.Forms.Label();
            this.labelRegionBackground = new System.Windows.Forms.Label();
            this.labelRegionForeground = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxRegionPattern = new System.Windows.Forms.CheckBox();
            this.checkBoxRegionBackground = new System.Windows.Forms.CheckBox();
            this.checkBoxRegionForeground = new System.Windows.Forms.CheckBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.panelLine = new System.Windows.Forms.Panel();
            this.labelLineWidth = new System.Windows.Forms.Label();
            this.labelLinePattern = new System.Windows.Forms.Label();
            this.labelLineColor = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.checkBoxLineColor = new System.Windows.Forms.CheckBox();
            this.checkBoxLineWidth = new System.Windows.Forms.CheckBox();
            this.checkBoxLinePattern = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelSymbol = new System.Windows.Forms.Panel();
            this.labelSymbolFont = new System.Windows.Forms.Label();
            this.labelSymbolRotation = new System.Windows.Forms.Label();
            this.labelSymbolStyle = new System.Windows.Forms.Label();
            this.checkBoxSymbolRotation = new System.Windows.Forms.CheckBox();
            this.checkBoxSymbolStyle = new System.Windows.Forms.CheckBox();
            this.checkBoxSymbolFont = new System.Windows.Forms.CheckBox();
            this.labelSymbolColor = new System.Windows.Forms.Label();
            this.labelSymbolSize = new System.Windows.Forms.Label();
            this.labelSymbolChar = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.checkBoxSymbolSize = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxSymbolChar = new System.Windows.Forms.CheckBox();
            this.checkBoxSymbolForeground = new System.Windows.Forms.CheckBox();
            this.panelText = new System.Windows.Forms.Panel();
            this.labelTextBackground = new System.Windows.Forms.Label();
            this.labelTextForeground = new System.Windows.Forms.Label();
            this.labelTextSize = new System.Windows.Forms.Label();
            this.labelTextStyle = new System.Windows.Forms.Label();
            this.labelTextType = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.checkBoxTextFont = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxTextSize = new System.Windows.Forms.CheckBox();
            this.checkBoxTextStyle = new System.Windows.Forms.CheckBox();
            this.checkBoxTextBackground = new System.Windows.Forms.CheckBox();
            this.checkBoxTextForeground = new System.Windows.Forms.CheckBox();
            this.labelOptionsHint = new System.Windows.Forms.Label();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.buttonGetStyle = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxName = new System.Windows.Forms.CheckBox();
            this.checkBoxCreateMap = new System.Windows.Forms.CheckBox();
            this.checkBoxZoomMap = new System.Windows.Forms.CheckBox();
            this.checkBoxBrowse = new System.Windows.Forms.CheckBox();
            this.outputTableEdit = new System.Windows.Forms.TextBox();
            this.tableList = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel.SuspendLayout();
            this.panelType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelRegion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panelLine.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panelSymbol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.panelText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.flowLayoutPanel);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Controls.Add(this.panelType);
            this.flowLayoutPanel.Controls.Add(this.panelRegion);
            this.flowLayoutPanel.Controls.Add(this.panelLine);
            this.flowLayoutPanel.Controls.Add(this.panelSymbol);
            this.flowLayoutPanel.Controls.Add(this.panelText);
            this.flowLayoutPanel.Controls.Add(this.labelOptionsHint);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // panelType
            // 
            resources.ApplyResources(this.panelType, "panelType");
            this.panelType.Controls.Add(this.labelObjectType);
            this.panelType.Controls.Add(this.label9);
            this.panelType.Controls.Add(this.pictureBox1);
            this.panelType.Name = "panelType";
            // 
            // labelObjectType
            // 
            resources.ApplyResources(this.labelObjectType, "labelObjectType");
            this.labelObjectType.Name = "labelObjectType";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox1.Image = global::SelectByStyle.Properties.Resources.compareversionsHS;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panelRegion
            // 
            resources.ApplyResources(this.panelRegion, "panelRegion");
            this.panelRegion.Controls.Add(this.labelRegionPattern);
            this.panelRegion.Controls.Add(this.labelRegionBackground);
            this.panelRegion.Controls.Add(this.labelRegionForeground);
            this.panelRegion.Controls.Add(this.label2);
            this.panelRegion.Controls.Add(this.checkBoxRegionPattern);
            this.panelRegion.Controls.Add(this.checkBoxRegionBackground);
            this.panelRegion.Controls.Add(this.checkBoxRegionForeground);
            this.panelRegion.Controls.Add(this.pictureBox3);
            this.panelRegion.Name = "panelRegion";
            // 
            // labelRegionPattern
            // 
            resources.ApplyResources(this.labelRegionPattern, "labelRegionPattern");
            this.labelRegionPattern.Name = "labelRegionPattern";
            // 
            // labelRegionBackground
            // 
            resources.ApplyResources(this.labelRegionBackground, "labelRegionBackground");
            this.labelRegionBackground.Name = "labelRegionBackground";
            // 
            // labelRegionForeground
            // 
            resources.ApplyResources(this.labelRegionForeground, "labelRegionForeground");
            this.labelRegionForeground.Name = "labelRegionForeground";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBoxRegionPattern
            // 
            resources.ApplyResources(this.checkBoxRegionPattern, "checkBoxRegionPattern");
            this.checkBoxRegionPattern.Checked = true;
            this.checkBoxRegionPattern.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRegionPattern.Name = "checkBoxRegionPattern";
            this.checkBoxRegionPattern.UseVisualStyleBackColor = true;
            // 
            // checkBoxRegionBackground
            // 
            resources.ApplyResources(this.checkBoxRegionBackground, "checkBoxRegionBackground");
            this.checkBoxRegionBackground.Checked = true;
            this.checkBoxRegionBackground.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRegionBackground.Name = "checkBoxRegionBackground";
            this.checkBoxRegionBackground.UseVisualStyleBackColor = true;
            // 
            // checkBoxRegionForeground
            // 
            resources.ApplyResources(this.checkBoxRegionForeground, "checkBoxRegionForeground");
            this.checkBoxRegionForeground.Checked = true;
            this.checkBoxRegionForeground.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRegionForeground.Name = "checkBoxRegionForeground";
            this.checkBoxRegionForeground.UseVisualStyleBackColor = true;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox3.Image = global::SelectByStyle.Properties.Resources.RecolorPictureHS;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // panelLine
            // 
            resources.ApplyResources(this.panelLine, "panelLine");
            this.panelLine.Controls.Add(this.labelLineWidth);
            this.panelLine.Controls.Add(this.labelLinePattern);
            this.panelLine.Controls.Add(this.labelLineColor);
            this.panelLine.Controls.Add(this.pictureBox2);
            this.panelLine.Controls.Add(this.checkBoxLineColor);
            this.panelLine.Controls.Add(this.checkBoxLineWidth);
            this.panelLine.Controls.Add(this.checkBoxLinePattern);
            this.panelLine.Controls.Add(this.label1);
            this.panelLine.Name = "panelLine";
            // 
            // labelLineWidth
            // 
            resources.ApplyResources(this.labelLineWidth, "labelLineWidth");
            this.labelLineWidth.Name = "labelLineWidth";
            // 
            // labelLinePattern
            // 
            resources.ApplyResources(this.labelLinePattern, "labelLinePattern");
            this.labelLinePattern.Name = "labelLinePattern";
            // 
            // labelLineColor
            // 
            resources.ApplyResources(this.labelLineColor, "labelLineColor");
            this.labelLineColor.Name = "labelLineColor";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox2.Image = global::SelectByStyle.Properties.Resources.LineColorHS;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // checkBoxLineColor
            // 
            resources.ApplyResources(this.checkBoxLineColor, "checkBoxLineColor");
            this.checkBoxLineColor.Checked = true;
            this.checkBoxLineColor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLineColor.Name = "checkBoxLineColor";
            this.checkBoxLineColor.UseVisualStyleBackColor = true;
            // 
            // checkBoxLineWidth
            // 
            resources.ApplyResources(this.checkBoxLineWidth, "checkBoxLineWidth");
            this.checkBoxLineWidth.Checked = true;
            this.checkBoxLineWidth.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLineWidth.Name = "checkBoxLineWidth";
            this.checkBoxLineWidth.UseVisualStyleBackColor = true;
            // 
            // checkBoxLinePattern
            // 
            resources.ApplyResources(this.checkBoxLinePattern, "checkBoxLinePattern");
            this.checkBoxLinePattern.Checked = true;
            this.checkBoxLinePattern.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLinePattern.Name = "checkBoxLinePattern";
            this.checkBoxLinePattern.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelSymbol
            // 
            resources.ApplyResources(this.panelSymbol, "panelSymbol");
            this.panelSymbol.Controls.Add(this.labelSymbolFont);
            this.panelSymbol.Controls.Add(this.labelSymbolRotation);
            this.panelSymbol.Controls.Add(this.labelSymbolStyle);
            this.panelSymbol.Controls.Add(this.checkBoxSymbolRotation);
            this.panelSymbol.Controls.Add(this.checkBoxSymbolStyle);
            this.panelSymbol.Controls.Add(this.checkBoxSymbolFont);
            this.panelSymbol.Controls.Add(this.labelSymbolColor);
            this.panelSymbol.Controls.Add(this.labelSymbolSize);
            this.panelSymbol.Controls.Add(this.labelSymbolChar);
            this.panelSymbol.Controls.Add(this.pictureBox5);
            this.panelSymbol.Controls.Add(this.checkBoxSymbolSize);
            this.panelSymbol.Controls.Add(this.label4);
            this.panelSymbol.Controls.Add(this.checkBoxSymbolChar);
            this.panelSymbol.Controls.Add(this.checkBoxSymbolForeground);
            this.panelSymbol.Name = "panelSymbol";
            // 
            // labelSymbolFont
            // 
            resources.ApplyResources(this.labelSymbolFont, "labelSymbolFont");
            this.labelSymbolFont.Name = "labelSymbolFont";
            // 
            // labelSymbolRotation
            // 
            resources.ApplyResources(this.labelSymbolRotation, "labelSymbolRotation");
            this.labelSymbolRotation.Name = "labelSymbolRotation";
            // 
            // labelSymbolStyle
            // 
            resources.ApplyResources(this.labelSymbolStyle, "labelSymbolStyle");
            this.labelSymbolStyle.Name = "labelSymbolStyle";
            // 
            // checkBoxSymbolRotation
            // 
            resources.ApplyResources(this.checkBoxSymbolRotation, "checkBoxSymbolRotation");
            this.checkBoxSymbolRotation.Checked = true;
            this.checkBoxSymbolRotation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSymbolRotation.Name = "checkBoxSymbolRotation";
            this.checkBoxSymbolRotation.UseVisualStyleBackColor = true;
            // 
            // checkBoxSymbolStyle
            // 
            resources.ApplyResources(this.checkBoxSymbolStyle, "checkBoxSymbolStyle");
            this.checkBoxSymbolStyle.Checked = true;
            this.checkBoxSymbolStyle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSymbolStyle.Name = "checkBoxSymbolStyle";
            this.checkBoxSymbolStyle.UseVisualStyleBackColor = true;
            // 
            // checkBoxSymbolFont
            // 
            resources.ApplyResources(this.checkBoxSymbolFont, "checkBoxSymbolFont");
            this.checkBoxSymbolFont.Checked = true;
            this.checkBoxSymbolFont.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSymbolFont.Name = "checkBoxSymbolFont";
            this.checkBoxSymbolFont.UseVisualStyleBackColor = true;
            // 
            // labelSymbolColor
            // 
            resources.ApplyResources(this.labelSymbolColor, "labelSymbolColor");
            this.labelSymbolColor.Name = "labelSymbolColor";
            // 
            // labelSymbolSize
            // 
            resources.ApplyResources(this.labelSymbolSize, "labelSymbolSize");
            this.labelSymbolSize.Name = "labelSymbolSize";
            // 
            // labelSymbolChar
            // 
            resources.ApplyResources(this.labelSymbolChar, "labelSymbolChar");
            this.labelSymbolChar.Name = "labelSymbolChar";
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox5.Image = global::SelectByStyle.Properties.Resources.PushpinHS;
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // checkBoxSymbolSize
            // 
            resources.ApplyResources(this.checkBoxSymbolSize, "checkBoxSymbolSize");
            this.checkBoxSymbolSize.Checked = true;
            this.checkBoxSymbolSize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSymbolSize.Name = "checkBoxSymbolSize";
            this.checkBoxSymbolSize.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkBoxSymbolChar
            // 
            resources.ApplyResources(this.checkBoxSymbolChar, "checkBoxSymbolChar");
            this.checkBoxSymbolChar.Checked = true;
            this.checkBoxSymbolChar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSymbolChar.Name = "checkBoxSymbolChar";
            this.checkBoxSymbolChar.UseVisualStyleBackColor = true;
            // 
            // checkBoxSymbolForeground
            // 
            resources.ApplyResources(this.checkBoxSymbolForeground, "checkBoxSymbolForeground");
            this.checkBoxSymbolForeground.Checked = true;
            this.checkBoxSymbolForeground.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSymbolForeground.Name = "checkBoxSymbolForeground";
            this.checkBoxSymbolForeground.UseVisualStyleBackColor = true;
            // 
            // panelText
            // 
            resources.ApplyResources(this.panelText, "panelText");
            this.panelText.Controls.Add(this.labelTextBackground);
            this.panelText.Controls.Add(this.labelTextForeground);
            this.panelText.Controls.Add(this.labelTextSize);
            this.panelText.Controls.Add(this.labelTextStyle);
            this.panelText.Controls.Add(this.labelTextType);
            this.panelText.Controls.Add(this.pictureBox4);
            this.panelText.Controls.Add(this.checkBoxTextFont);
            this.panelText.Controls.Add(this.label3);
            this.panelText.Controls.Add(this.checkBoxTextSize);
            this.panelText.Controls.Add(this.checkBoxTextStyle);
            this.panelText.Controls.Add(this.checkBoxTextBackground);
            this.panelText.Controls.Add(this.checkBoxTextForeground);
            this.panelText.Name = "panelText";
            // 
            // labelTextBackground
            // 
            resources.ApplyResources(this.labelTextBackground, "labelTextBackground");
            this.labelTextBackground.Name = "labelTextBackground";
            // 
            // labelTextForeground
            // 
            resources.ApplyResources(this.labelTextForeground, "labelTextForeground");
            this.labelTextForeground.Name = "labelTextForeground";
            // 
            // labelTextSize
            // 
            resources.ApplyResources(this.labelTextSize, "labelTextSize");
            this.labelTextSize.Name = "labelTextSize";
            // 
            // labelTextStyle
            // 
            resources.ApplyResources(this.labelTextStyle, "labelTextStyle");
            this.labelTextStyle.Name = "labelTextStyle";
            // 
            // labelTextType
            // 
            resources.ApplyResources(this.labelTextType, "labelTextType");
            this.labelTextType.Name = "labelTextType";
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox4.Image = global::SelectByStyle.Properties.Resources.Color_fontHS;
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // checkBoxTextFont
            // 
            resources.ApplyResources(this.checkBoxTextFont, "checkBoxTextFont");
            this.checkBoxTextFont.Checked = true;
            this.checkBoxTextFont.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTextFont.Name = "checkBoxTextFont";
            this.checkBoxTextFont.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkBoxTextSize
            // 
            resources.ApplyResources(this.checkBoxTextSize, "checkBoxTextSize");
            this.checkBoxTextSize.Checked = true;
            this.checkBoxTextSize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTextSize.Name = "checkBoxTextSize";
            this.checkBoxTextSize.UseVisualStyleBackColor = true;
            // 
            // checkBoxTextStyle
            // 
            resources.ApplyResources(this.checkBoxTextStyle, "checkBoxTextStyle");
            this.checkBoxTextStyle.Checked = true;
            this.checkBoxTextStyle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTextStyle.Name = "checkBoxTextStyle";
            this.checkBoxTextStyle.UseVisualStyleBackColor = true;
            // 
            // checkBoxTextBackground
            // 
            resources.ApplyResources(this.checkBoxTextBackground, "checkBoxTextBackground");
            this.checkBoxTextBackground.Checked = true;
            this.checkBoxTextBackground.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTextBackground.Name = "checkBoxTextBackground";
            this.checkBoxTextBackground.UseVisualStyleBackColor = true;
            // 
            // checkBoxTextForeground
            // 
            resources.ApplyResources(this.checkBoxTextForeground, "checkBoxTextForeground");
            this.checkBoxTextForeground.Checked = true;
            this.checkBoxTextForeground.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTextForeground.Name = "checkBoxTextForeground";
            this.checkBoxTextForeground.UseVisualStyleBackColor = true;
            // 
            // labelOptionsHint
            // 
            resources.ApplyResources(this.labelOptionsHint, "labelOptionsHint");
            this.labelOptionsHint.Name = "labelOptionsHint";
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = global::SelectByStyle.Properties.Resources.SelectDown;
            this.brandedTitleBar.ImageWidth = 47;
            this.brandedTitleBar.MinimumSize = new System.Drawing.Size(328, 41);
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.helpBtn_Click);
            // 
            // buttonGetStyle
            // 
            resources.ApplyResources(this.buttonGetStyle, "buttonGetStyle");
            this.buttonGetStyle.Image = global::SelectByStyle.Properties.Resources.Pointer;
            this.buttonGetStyle.Name = "buttonGetStyle";
            this.buttonGetStyle.UseVisualStyleBackColor = true;
            this.buttonGetStyle.Click += new System.EventHandler(this.buttonGetStyle_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.checkBoxName);
            this.groupBox2.Controls.Add(this.checkBoxCreateMap);
            this.groupBox2.Controls.Add(this.checkBoxZoomMap);
            this.groupBox2.Controls.Add(this.checkBoxBrowse);
            this.groupBox2.Controls.Add(this.outputTableEdit);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBoxName
            // 
            resources.ApplyResources(this.checkBoxName, "checkBoxName");
            this.checkBoxName.Checked = true;
            this.checkBoxName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxName.Name = "checkBoxName";
            this.checkBoxName.UseVisualStyleBackColor = true;
            this.checkBoxName.CheckedChanged += new System.EventHandler(this.checkBoxName_CheckedChanged);
            // 
            // checkBoxCreateMap
            // 
            resources.ApplyResources(this.checkBoxCreateMap, "checkBoxCreateMap");
            this.checkBoxCreateMap.Name = "checkBoxCreateMap";
            this.checkBoxCreateMap.UseVisualStyleBackColor = true;
            // 
            // checkBoxZoomMap
            // 
            resources.ApplyResources(this.checkBoxZoomMap, "checkBoxZoomMap");
            this.checkBoxZoomMap.Name = "checkBoxZoomMap";
            this.checkBoxZoomMap.UseVisualStyleBackColor = true;
            // 
            // checkBoxBrowse
            // 
            resources.ApplyResources(this.checkBoxBrowse, "checkBoxBrowse");
            this.checkBoxBrowse.Name = "checkBoxBrowse";
            this.checkBoxBrowse.UseVisualStyleBackColor = true;
            // 
            // outputTableEdit
            // 
            resources.ApplyResources(this.outputTableEdit, "outputTableEdit");
            this.outputTableEdit.Name = "outputTableEdit";
            this.outputTableEdit.Validating += new System.ComponentModel.CancelEventHandler(this.outputTableEdit_Validating);
            // 
            // tableList
            // 
            resources.ApplyResources(this.tableList, "tableList");
            this.tableList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tableList.Name = "tableList";
            this.tableList.Sorted = true;
            this.tableList.SelectedIndexChanged += new System.EventHandler(this.tableList_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // FormSelectByStyle
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.Controls.Add(this.tableList);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.buttonGetStyle);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.cancelBtn);
            this.Name = "FormSelectByStyle";
            this.Load += new System.EventHandler(this.FormSelectByStyle_Load);
            this.Activated += new System.EventHandler(this.FormSelectByStyle_Activated);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.flowLayoutPanel.ResumeLayout(false);
            this.panelType.ResumeLayout(false);
            this.panelType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelRegion.ResumeLayout(false);
            this.panelRegion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panelLine.ResumeLayout(false);
            this.panelLine.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panelSymbol.ResumeLayout(false);
            this.panelSymbol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.panelText.ResumeLayout(false);
            this.panelText.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Panel panelRegion;
        private System.Windows.Forms.Label labelRegionPattern;
        private System.Windows.Forms.Label labelRegionBackground;
        private System.Windows.Forms.Label labelRegionForeground;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxRegionPattern;
        private System.Windows.Forms.CheckBox checkBoxRegionBackground;
        private System.Windows.Forms.CheckBox checkBoxRegionForeground;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Panel panelLine;
        private System.Windows.Forms.Label labelLineWidth;
        private System.Windows.Forms.Label labelLinePattern;
        private System.Windows.Forms.Label labelLineColor;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox checkBoxLineColor;
        private System.Windows.Forms.CheckBox checkBoxLineWidth;
        private System.Windows.Forms.CheckBox checkBoxLinePattern;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelSymbol;
        private System.Windows.Forms.Label labelSymbolFont;
        private System.Windows.Forms.Label labelSymbolRotation;
        private System.Windows.Forms.Label labelSymbolStyle;
        private System.Windows.Forms.CheckBox checkBoxSymbolRotation;
        private System.Windows.Forms.CheckBox checkBoxSymbolStyle;
        private System.Windows.Forms.CheckBox checkBoxSymbolFont;
        private System.Windows.Forms.Label labelSymbolColor;
        private System.Windows.Forms.Label labelSymbolSize;
        private System.Windows.Forms.Label labelSymbolChar;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.CheckBox checkBoxSymbolSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxSymbolChar;
        private System.Windows.Forms.CheckBox checkBoxSymbolForeground;
        private System.Windows.Forms.Panel panelText;
        private System.Windows.Forms.Label labelTextBackground;
        private System.Windows.Forms.Label labelTextForeground;
        private System.Windows.Forms.Label labelTextSize;
        private System.Windows.Forms.Label labelTextStyle;
        private System.Windows.Forms.Label labelTextType;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.CheckBox checkBoxTextFont;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox checkBoxTextSize;
        private System.Windows.Forms.CheckBox checkBoxTextStyle;
        private System.Windows.Forms.CheckBox checkBoxTextBackground;
        private System.Windows.Forms.CheckBox checkBoxTextForeground;
        private System.Windows.Forms.Label labelOptionsHint;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button buttonOK;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private System.Windows.Forms.Button buttonGetStyle;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxName;
        private System.Windows.Forms.CheckBox checkBoxCreateMap;
        private System.Windows.Forms.CheckBox checkBoxZoomMap;
        private System.Windows.Forms.CheckBox checkBoxBrowse;
        private System.Windows.Forms.TextBox outputTableEdit;
        private System.Windows.Forms.ComboBox tableList;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panelType;
        private System.Windows.Forms.Label labelObjectType;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
