#pragma warning disable 1591, 1587

namespace DrillholeSetup
{
    partial class FormLoadSession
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLoadSession));
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textBoxSessionDescription = new System.Windows.Forms.TextBox();
            this.textBoxSessionModified = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxSessionComments = new System.Windows.Forms.TextBox();
            this.brandedTitleBar1 = new Galrono.Windows.Forms.BrandedTitleBar();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.splitButtonOptions = new Galrono.Windows.Forms.SplitButton();
            this.contextMenuStripMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonSave = new System.Windows.Forms.Button();
            this.textBoxSessionCount = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.buttonNew = new System.Windows.Forms.Button();
            this.comboBoxSessions = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.comboBoxProjects = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.contextMenuStripMore.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxPreview
            // 
            resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
            this._toolTip.SetToolTip(this.pictureBoxPreview, resources.GetString("pictureBoxPreview.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            // 
            // labelCreated
            // 
            resources.ApplyResources(this.labelCreated, "labelCreated");
            // 
            // labelNumCostean
            // 
            resources.ApplyResources(this.labelNumCostean, "labelNumCostean");
            // 
            // labelNumSections
            // 
            resources.ApplyResources(this.labelNumSections, "labelNumSections");
            // 
            // labelNumHoles
            // 
            resources.ApplyResources(this.labelNumHoles, "labelNumHoles");
            // 
            // labelProjection
            // 
            resources.ApplyResources(this.labelProjection, "labelProjection");
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            // 
            // labelModified
            // 
            resources.ApplyResources(this.labelModified, "labelModified");
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            // 
            // labelDirectory
            // 
            resources.ApplyResources(this.labelDirectory, "labelDirectory");
            // 
            // labelMsg
            // 
            resources.ApplyResources(this.labelMsg, "labelMsg");
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this._toolTip.SetToolTip(this.okButton, resources.GetString("okButton.ToolTip"));
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.textBoxSessionDescription);
            this.groupBox2.Controls.Add(this.textBoxSessionModified);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.textBoxSessionComments);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // textBoxSessionDescription
            // 
            resources.ApplyResources(this.textBoxSessionDescription, "textBoxSessionDescription");
            this.textBoxSessionDescription.Name = "textBoxSessionDescription";
            this.textBoxSessionDescription.ReadOnly = true;
            // 
            // textBoxSessionModified
            // 
            resources.ApplyResources(this.textBoxSessionModified, "textBoxSessionModified");
            this.textBoxSessionModified.Name = "textBoxSessionModified";
            this.textBoxSessionModified.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBoxSessionComments
            // 
            this.textBoxSessionComments.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxSessionComments, "textBoxSessionComments");
            this.textBoxSessionComments.Name = "textBoxSessionComments";
            this.textBoxSessionComments.ReadOnly = true;
            // 
            // brandedTitleBar1
            // 
            this.brandedTitleBar1.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Surpac;
            resources.ApplyResources(this.brandedTitleBar1, "brandedTitleBar1");
            this.brandedTitleBar1.Image = global::DrillholeSetup.Properties.Resources.DrillholeSession;
            this.brandedTitleBar1.ImageWidth = 34;
            this.brandedTitleBar1.Name = "brandedTitleBar1";
            this.brandedTitleBar1.ShowHelp = true;
            this.brandedTitleBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar1.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar1.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar1.HelpClick += new System.EventHandler(this.brandedTitleBar1_HelpClick);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.splitButtonOptions);
            this.groupBox3.Controls.Add(this.buttonSave);
            this.groupBox3.Controls.Add(this.textBoxSessionCount);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.buttonNew);
            this.groupBox3.Controls.Add(this.comboBoxSessions);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.comboBoxProjects);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // splitButtonOptions
            // 
            resources.ApplyResources(this.splitButtonOptions, "splitButtonOptions");
            this.splitButtonOptions.ContextMenuStrip = this.contextMenuStripMore;
            this.splitButtonOptions.Image = global::DrillholeSetup.Properties.Resources.gear;
            this.splitButtonOptions.Name = "splitButtonOptions";
            this.splitButtonOptions.UseVisualStyleBackColor = true;
            this.splitButtonOptions.Click += new System.EventHandler(this.splitButtonOptions_Click);
            // 
            // contextMenuStripMore
            // 
            this.contextMenuStripMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStripMore.Name = "contextMenuStripMore";
            resources.ApplyResources(this.contextMenuStripMore, "contextMenuStripMore");
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Image = global::DrillholeSetup.Properties.Resources.notebook_edit;
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::DrillholeSetup.Properties.Resources.DELETE_16;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Image = global::DrillholeSetup.Properties.Resources.MI_ICON_SAVE_FILE_16;
            this.buttonSave.Name = "buttonSave";
            this._toolTip.SetToolTip(this.buttonSave, resources.GetString("buttonSave.ToolTip"));
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // textBoxSessionCount
            // 
            resources.ApplyResources(this.textBoxSessionCount, "textBoxSessionCount");
            this.textBoxSessionCount.Name = "textBoxSessionCount";
            this.textBoxSessionCount.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // buttonNew
            // 
            resources.ApplyResources(this.buttonNew, "buttonNew");
            this.buttonNew.Image = global::DrillholeSetup.Properties.Resources.ADD_16;
            this.buttonNew.Name = "buttonNew";
            this._toolTip.SetToolTip(this.buttonNew, resources.GetString("buttonNew.ToolTip"));
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // comboBoxSessions
            // 
            resources.ApplyResources(this.comboBoxSessions, "comboBoxSessions");
            this.comboBoxSessions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSessions.FormattingEnabled = true;
            this.comboBoxSessions.Name = "comboBoxSessions";
            this.comboBoxSessions.DropDown += new System.EventHandler(this.comboBoxSessions_DropDown);
            this.comboBoxSessions.SelectedIndexChanged += new System.EventHandler(this.comboBoxSessions_SelectedIndexChanged);
            this.comboBoxSessions.DropDownClosed += new System.EventHandler(this.comboBoxSessions_DropDownClosed);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Name = "label13";
            // 
            // comboBoxProjects
            // 
            resources.ApplyResources(this.comboBoxProjects, "comboBoxProjects");
            this.comboBoxProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProjects.FormattingEnabled = true;
            this.comboBoxProjects.Name = "comboBoxProjects";
            this.comboBoxProjects.SelectedIndexChanged += new System.EventHandler(this.comboBoxProjects_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // FormLoadSession
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.brandedTitleBar1);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupBox2);
            this.Name = "FormLoadSession";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLoadSession_FormClosing);
            this.Load += new System.EventHandler(this.FormLoadSession_Load);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.cancelBtn, 0);
            this.Controls.SetChildIndex(this.brandedTitleBar1, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.labelMsg, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.contextMenuStripMore.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox textBoxSessionComments;
        private System.Windows.Forms.TextBox textBoxSessionDescription;
        private System.Windows.Forms.TextBox textBoxSessionModified;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ComboBox comboBoxProjects;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxSessions;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBoxSessionCount;
        private System.Windows.Forms.Button buttonSave;
        private Galrono.Windows.Forms.SplitButton splitButtonOptions;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripMore;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
    }
}
