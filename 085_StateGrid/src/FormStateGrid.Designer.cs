namespace StateGrid
{
    partial class FormStateGrid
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStateGrid));
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonAGD66 = new System.Windows.Forms.RadioButton();
            this.radioButtonAGD84 = new System.Windows.Forms.RadioButton();
            this.radioButtonGDA94 = new System.Windows.Forms.RadioButton();
            this.panelStates = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.groupBoxAppTables = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonBrowser = new System.Windows.Forms.Button();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.buttonSetting = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelProgressMsg = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBoxAppTables.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(190, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Select State";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // radioButtonAGD66
            // 
            this.radioButtonAGD66.AutoSize = true;
            this.radioButtonAGD66.Location = new System.Drawing.Point(62, 29);
            this.radioButtonAGD66.Name = "radioButtonAGD66";
            this.radioButtonAGD66.Size = new System.Drawing.Size(225, 17);
            this.radioButtonAGD66.TabIndex = 0;
            this.radioButtonAGD66.TabStop = true;
            this.radioButtonAGD66.Tag = "AGD66";
            this.radioButtonAGD66.Text = "Australian Geodetic Datum 1966 (AGD 66)";
            this.radioButtonAGD66.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.radioButtonAGD66.UseVisualStyleBackColor = true;
            this.radioButtonAGD66.CheckedChanged += new System.EventHandler(this.radioButtonDatum_CheckedChanged);
            // 
            // radioButtonAGD84
            // 
            this.radioButtonAGD84.AutoSize = true;
            this.radioButtonAGD84.Location = new System.Drawing.Point(62, 52);
            this.radioButtonAGD84.Name = "radioButtonAGD84";
            this.radioButtonAGD84.Size = new System.Drawing.Size(225, 17);
            this.radioButtonAGD84.TabIndex = 1;
            this.radioButtonAGD84.TabStop = true;
            this.radioButtonAGD84.Tag = "AGD84";
            this.radioButtonAGD84.Text = "Australian Geodetic Datum 1984 (AGD 84)";
            this.radioButtonAGD84.UseVisualStyleBackColor = true;
            this.radioButtonAGD84.CheckedChanged += new System.EventHandler(this.radioButtonDatum_CheckedChanged);
            // 
            // radioButtonGDA94
            // 
            this.radioButtonGDA94.AutoSize = true;
            this.radioButtonGDA94.Location = new System.Drawing.Point(62, 75);
            this.radioButtonGDA94.Name = "radioButtonGDA94";
            this.radioButtonGDA94.Size = new System.Drawing.Size(240, 17);
            this.radioButtonGDA94.TabIndex = 2;
            this.radioButtonGDA94.TabStop = true;
            this.radioButtonGDA94.Tag = "GDA94";
            this.radioButtonGDA94.Text = "Geocentric Datum of Australia 1994 (GDA 94)";
            this.radioButtonGDA94.UseVisualStyleBackColor = true;
            this.radioButtonGDA94.CheckedChanged += new System.EventHandler(this.radioButtonDatum_CheckedChanged);
            // 
            // panelStates
            // 
            this.panelStates.BackColor = System.Drawing.Color.White;
            this.panelStates.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelStates.BackgroundImage")));
            this.panelStates.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panelStates.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelStates.Location = new System.Drawing.Point(12, 110);
            this.panelStates.Name = "panelStates";
            this.panelStates.Size = new System.Drawing.Size(190, 186);
            this.panelStates.TabIndex = 2;
            this._toolTip.SetToolTip(this.panelStates, "Map");
            this.panelStates.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelStates_MouseMove);
            this.panelStates.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelStates_MouseClick);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(392, 315);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(473, 315);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.MapInfo;
            this.brandedTitleBar.Description = "Create graticular state reference grid";
            this.brandedTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.brandedTitleBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.brandedTitleBar.Image = global::StateGrid.Properties.Resources.Australian_State_Grid;
            this.brandedTitleBar.ImageWidth = 116;
            this.brandedTitleBar.Location = new System.Drawing.Point(0, 0);
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.Padding = new System.Windows.Forms.Padding(0, 2, 0, 5);
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.Size = new System.Drawing.Size(560, 86);
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
            this.brandedTitleBar.TabIndex = 0;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(62, 25);
            this.textBoxName.MaxLength = 24;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(218, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // groupBoxAppTables
            // 
            this.groupBoxAppTables.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxAppTables.Controls.Add(this.label3);
            this.groupBoxAppTables.Controls.Add(this.label1);
            this.groupBoxAppTables.Controls.Add(this.buttonBrowser);
            this.groupBoxAppTables.Controls.Add(this.textBoxFolder);
            this.groupBoxAppTables.Controls.Add(this.textBoxName);
            this.groupBoxAppTables.Location = new System.Drawing.Point(218, 209);
            this.groupBoxAppTables.Name = "groupBoxAppTables";
            this.groupBoxAppTables.Size = new System.Drawing.Size(330, 87);
            this.groupBoxAppTables.TabIndex = 4;
            this.groupBoxAppTables.TabStop = false;
            this.groupBoxAppTables.Text = "Region";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 54);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(36, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Folder";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            // 
            // buttonBrowser
            // 
            this.buttonBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowser.Image = global::StateGrid.Properties.Resources.Save;
            this.buttonBrowser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonBrowser.Location = new System.Drawing.Point(286, 49);
            this.buttonBrowser.Name = "buttonBrowser";
            this.buttonBrowser.Size = new System.Drawing.Size(26, 23);
            this.buttonBrowser.TabIndex = 4;
            this.buttonBrowser.UseVisualStyleBackColor = true;
            this.buttonBrowser.Click += new System.EventHandler(this.buttonBrowser_Click);
            // 
            // textBoxFolder
            // 
            this.textBoxFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFolder.Location = new System.Drawing.Point(62, 51);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new System.Drawing.Size(218, 20);
            this.textBoxFolder.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonGDA94);
            this.groupBox1.Controls.Add(this.radioButtonAGD84);
            this.groupBox1.Controls.Add(this.radioButtonAGD66);
            this.groupBox1.Location = new System.Drawing.Point(218, 92);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(330, 111);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select a Datum";
            // 
            // buttonSetting
            // 
            this.buttonSetting.Location = new System.Drawing.Point(44, 314);
            this.buttonSetting.Name = "buttonSetting";
            this.buttonSetting.Size = new System.Drawing.Size(100, 23);
            this.buttonSetting.TabIndex = 6;
            this.buttonSetting.Text = "Setting";
            this.buttonSetting.UseVisualStyleBackColor = true;
            this.buttonSetting.Click += new System.EventHandler(this.buttonSetting_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 323);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(374, 14);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 5;
            this.progressBar1.Visible = false;
            // 
            // labelProgressMsg
            // 
            this.labelProgressMsg.AutoSize = true;
            this.labelProgressMsg.Location = new System.Drawing.Point(145, 307);
            this.labelProgressMsg.Name = "labelProgressMsg";
            this.labelProgressMsg.Size = new System.Drawing.Size(150, 13);
            this.labelProgressMsg.TabIndex = 7;
            this.labelProgressMsg.Text = "Generating grid, please wait ...";
            this.labelProgressMsg.Visible = false;
            // 
            // FormStateGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 350);
            this.Controls.Add(this.labelProgressMsg);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.buttonSetting);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxAppTables);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panelStates);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.brandedTitleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStateGrid";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "State Grid";
            this.Load += new System.EventHandler(this.FormStateGrid_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBoxAppTables.ResumeLayout(false);
            this.groupBoxAppTables.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonAGD66;
        private System.Windows.Forms.RadioButton radioButtonAGD84;
        private System.Windows.Forms.RadioButton radioButtonGDA94;
        private System.Windows.Forms.Panel panelStates;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.GroupBox groupBoxAppTables;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonBrowser;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button buttonSetting;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelProgressMsg;
    }
}
