/*
 * A user control that collects a project name in an editable text box and a folder path in a
 * read-only text box, which is filled only through a folder picker. Both properties read and write
 * the text boxes directly, so the control keeps no state apart from its child controls.
 */
using System;
using System.Windows.Forms;

namespace LeapfrogExporter
{
    public class Project : UserControl
    {
        private Button btnBrowseFolder;
        private TextBox txtProjectPath;
        private Label lblProjectPath;
        private TextBox txtProjectName;
        private Label lblProjectName;
        private FolderBrowserDialog folderBrowserDialog1;
        private System.ComponentModel.IContainer components = null;

        public Project()
        {
            this.InitializeComponent();
        }

        public string ProjectName
        {
            get => this.txtProjectName.Text;
            set => this.txtProjectName.Text = value;
        }

        public string ProjectPath
        {
            get => this.txtProjectPath.Text;
            set => this.txtProjectPath.Text = value;
        }

        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            // Opens the dialog at the folder already shown; if the user cancels, the path stays as
            // it was.
            this.folderBrowserDialog1.SelectedPath = this.ProjectPath ?? "";
            DialogResult result = this.folderBrowserDialog1.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                this.ProjectPath = this.folderBrowserDialog1.SelectedPath;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnBrowseFolder = new Button();
            this.txtProjectPath = new TextBox();
            this.lblProjectPath = new Label();
            this.txtProjectName = new TextBox();
            this.lblProjectName = new Label();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowseFolder.Image = Properties.Resources.MI_ICON_OPEN_FILE_16;
            this.btnBrowseFolder.ImeMode = ImeMode.NoControl;
            this.btnBrowseFolder.Location = new System.Drawing.Point(406, 39);
            this.btnBrowseFolder.Name = "btnBrowseFolder";
            this.btnBrowseFolder.Size = new System.Drawing.Size(25, 25);
            this.btnBrowseFolder.TabIndex = 28;
            this.btnBrowseFolder.UseVisualStyleBackColor = true;
            this.btnBrowseFolder.Click += new EventHandler(this.btnBrowseFolder_Click);
            // 
            // txtProjectPath
            // 
            this.txtProjectPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProjectPath.Location = new System.Drawing.Point(120, 39);
            this.txtProjectPath.Name = "txtProjectPath";
            this.txtProjectPath.ReadOnly = true;
            this.txtProjectPath.Size = new System.Drawing.Size(280, 20);
            this.txtProjectPath.TabIndex = 27;
            // 
            // lblProjectPath
            // 
            this.lblProjectPath.AutoSize = true;
            this.lblProjectPath.ImeMode = ImeMode.NoControl;
            this.lblProjectPath.Location = new System.Drawing.Point(69, 39);
            this.lblProjectPath.Name = "lblProjectPath";
            this.lblProjectPath.Size = new System.Drawing.Size(36, 13);
            this.lblProjectPath.TabIndex = 26;
            this.lblProjectPath.Text = "Folder";
            // 
            // txtProjectName
            // 
            this.txtProjectName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProjectName.Location = new System.Drawing.Point(120, 13);
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.Size = new System.Drawing.Size(280, 20);
            this.txtProjectName.TabIndex = 25;
            // 
            // lblProjectName
            // 
            this.lblProjectName.AutoSize = true;
            this.lblProjectName.ImeMode = ImeMode.NoControl;
            this.lblProjectName.Location = new System.Drawing.Point(34, 16);
            this.lblProjectName.Name = "lblProjectName";
            this.lblProjectName.Size = new System.Drawing.Size(71, 13);
            this.lblProjectName.TabIndex = 24;
            this.lblProjectName.Text = "Project Name";
            // 
            // Project
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnBrowseFolder);
            this.Controls.Add(this.txtProjectPath);
            this.Controls.Add(this.lblProjectPath);
            this.Controls.Add(this.txtProjectName);
            this.Controls.Add(this.lblProjectName);
            this.Name = "Project";
            this.Size = new System.Drawing.Size(451, 70);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
