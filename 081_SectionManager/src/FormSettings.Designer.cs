namespace SectionManager
{
    partial class FormSettings
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.buttonOK = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.groupBoxSectionManager = new System.Windows.Forms.GroupBox();
            this.radioButtonAddInDirectory = new System.Windows.Forms.RadioButton();
            this.radioButtonAddToRoot = new System.Windows.Forms.RadioButton();
            this.checkBoxAddNewToSectionManager = new System.Windows.Forms.CheckBox();
            this.groupBoxProject = new System.Windows.Forms.GroupBox();
            this.buttonProjectPath = new System.Windows.Forms.Button();
            this.textBoxProjectPath = new System.Windows.Forms.TextBox();
            this.textBoxProjectName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxSectionManager.SuspendLayout();
            this.groupBoxProject.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // groupBoxSectionManager
            // 
            resources.ApplyResources(this.groupBoxSectionManager, "groupBoxSectionManager");
            this.groupBoxSectionManager.Controls.Add(this.radioButtonAddInDirectory);
            this.groupBoxSectionManager.Controls.Add(this.radioButtonAddToRoot);
            this.groupBoxSectionManager.Controls.Add(this.checkBoxAddNewToSectionManager);
            this.groupBoxSectionManager.Name = "groupBoxSectionManager";
            this.groupBoxSectionManager.TabStop = false;
            // 
            // radioButtonAddInDirectory
            // 
            resources.ApplyResources(this.radioButtonAddInDirectory, "radioButtonAddInDirectory");
            this.radioButtonAddInDirectory.Name = "radioButtonAddInDirectory";
            this.radioButtonAddInDirectory.TabStop = true;
            this.radioButtonAddInDirectory.UseVisualStyleBackColor = true;
            // 
            // radioButtonAddToRoot
            // 
            resources.ApplyResources(this.radioButtonAddToRoot, "radioButtonAddToRoot");
            this.radioButtonAddToRoot.Name = "radioButtonAddToRoot";
            this.radioButtonAddToRoot.TabStop = true;
            this.radioButtonAddToRoot.UseVisualStyleBackColor = true;
            // 
            // checkBoxAddNewToSectionManager
            // 
            resources.ApplyResources(this.checkBoxAddNewToSectionManager, "checkBoxAddNewToSectionManager");
            this.checkBoxAddNewToSectionManager.Name = "checkBoxAddNewToSectionManager";
            this.checkBoxAddNewToSectionManager.UseVisualStyleBackColor = true;
            this.checkBoxAddNewToSectionManager.CheckedChanged += new System.EventHandler(this.checkBoxAddNewToSectionManager_CheckedChanged);
            // 
            // groupBoxProject
            // 
            resources.ApplyResources(this.groupBoxProject, "groupBoxProject");
            this.groupBoxProject.Controls.Add(this.buttonProjectPath);
            this.groupBoxProject.Controls.Add(this.textBoxProjectPath);
            this.groupBoxProject.Controls.Add(this.textBoxProjectName);
            this.groupBoxProject.Controls.Add(this.label2);
            this.groupBoxProject.Controls.Add(this.label1);
            this.groupBoxProject.Name = "groupBoxProject";
            this.groupBoxProject.TabStop = false;
            // 
            // buttonProjectPath
            // 
            resources.ApplyResources(this.buttonProjectPath, "buttonProjectPath");
            this.buttonProjectPath.Image = global::SectionManager.Properties.Resources.saveHS;
            this.buttonProjectPath.Name = "buttonProjectPath";
            this.buttonProjectPath.UseVisualStyleBackColor = true;
            this.buttonProjectPath.Click += new System.EventHandler(this.buttonProjectPath_Click);
            // 
            // textBoxProjectPath
            // 
            resources.ApplyResources(this.textBoxProjectPath, "textBoxProjectPath");
            this.textBoxProjectPath.Name = "textBoxProjectPath";
            // 
            // textBoxProjectName
            // 
            resources.ApplyResources(this.textBoxProjectName, "textBoxProjectName");
            this.textBoxProjectName.Name = "textBoxProjectName";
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
            // FormSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxProject);
            this.Controls.Add(this.groupBoxSectionManager);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.cancelBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.groupBoxSectionManager.ResumeLayout(false);
            this.groupBoxSectionManager.PerformLayout();
            this.groupBoxProject.ResumeLayout(false);
            this.groupBoxProject.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox groupBoxSectionManager;
        private System.Windows.Forms.RadioButton radioButtonAddInDirectory;
        private System.Windows.Forms.RadioButton radioButtonAddToRoot;
        private System.Windows.Forms.CheckBox checkBoxAddNewToSectionManager;
        private System.Windows.Forms.GroupBox groupBoxProject;
        private System.Windows.Forms.Button buttonProjectPath;
        private System.Windows.Forms.TextBox textBoxProjectPath;
        private System.Windows.Forms.TextBox textBoxProjectName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
