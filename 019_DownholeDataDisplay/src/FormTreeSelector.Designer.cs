namespace DownholeDataDisplay
{
    partial class FormTreeSelector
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTreeSelector));
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.treeView = new System.Windows.Forms.TreeView();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonRemoveSettings = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonNewFolder = new System.Windows.Forms.Button();
            this.buttonRename = new System.Windows.Forms.Button();
            this.panelOkCancel = new System.Windows.Forms.Panel();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonDelete2 = new System.Windows.Forms.Button();
            this.panelNewName = new System.Windows.Forms.Panel();
            this.textBoxCategory = new System.Windows.Forms.TextBox();
            this.labelCat = new System.Windows.Forms.Label();
            this.textBoxNewName = new System.Windows.Forms.TextBox();
            this.labelNewName = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelOkCancel.SuspendLayout();
            this.panelNewName.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // treeView
            // 
            this.treeView.AllowDrop = true;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
            this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
            this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
            this.treeView.DoubleClick += new System.EventHandler(this.treeView_DoubleClick);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.toolTip.SetToolTip(this.buttonImport, resources.GetString("buttonImport.ToolTip"));
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonRemoveSettings
            // 
            resources.ApplyResources(this.buttonRemoveSettings, "buttonRemoveSettings");
            this.buttonRemoveSettings.Name = "buttonRemoveSettings";
            this.buttonRemoveSettings.UseVisualStyleBackColor = true;
            this.buttonRemoveSettings.Click += new System.EventHandler(this.buttonRemoveSettings_Click);
            // 
            // buttonNewFolder
            // 
            resources.ApplyResources(this.buttonNewFolder, "buttonNewFolder");
            this.buttonNewFolder.Name = "buttonNewFolder";
            this.toolTip.SetToolTip(this.buttonNewFolder, resources.GetString("buttonNewFolder.ToolTip"));
            this.buttonNewFolder.UseVisualStyleBackColor = true;
            this.buttonNewFolder.Click += new System.EventHandler(this.buttonNewFolder_Click);
            // 
            // buttonRename
            // 
            resources.ApplyResources(this.buttonRename, "buttonRename");
            this.buttonRename.Name = "buttonRename";
            this.toolTip.SetToolTip(this.buttonRename, resources.GetString("buttonRename.ToolTip"));
            this.buttonRename.UseVisualStyleBackColor = true;
            this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
            // 
            // panelOkCancel
            // 
            this.panelOkCancel.Controls.Add(this.buttonApply);
            this.panelOkCancel.Controls.Add(this.buttonDelete2);
            this.panelOkCancel.Controls.Add(this.cancelBtn);
            this.panelOkCancel.Controls.Add(this.okBtn);
            resources.ApplyResources(this.panelOkCancel, "panelOkCancel");
            this.panelOkCancel.Name = "panelOkCancel";
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonDelete2
            // 
            resources.ApplyResources(this.buttonDelete2, "buttonDelete2");
            this.buttonDelete2.Name = "buttonDelete2";
            this.buttonDelete2.UseVisualStyleBackColor = true;
            this.buttonDelete2.Click += new System.EventHandler(this.buttonRemoveSettings_Click);
            // 
            // panelNewName
            // 
            this.panelNewName.Controls.Add(this.textBoxCategory);
            this.panelNewName.Controls.Add(this.labelCat);
            this.panelNewName.Controls.Add(this.textBoxNewName);
            this.panelNewName.Controls.Add(this.labelNewName);
            resources.ApplyResources(this.panelNewName, "panelNewName");
            this.panelNewName.Name = "panelNewName";
            // 
            // textBoxCategory
            // 
            resources.ApplyResources(this.textBoxCategory, "textBoxCategory");
            this.textBoxCategory.Name = "textBoxCategory";
            this.textBoxCategory.ReadOnly = true;
            // 
            // labelCat
            // 
            resources.ApplyResources(this.labelCat, "labelCat");
            this.labelCat.Name = "labelCat";
            // 
            // textBoxNewName
            // 
            resources.ApplyResources(this.textBoxNewName, "textBoxNewName");
            this.textBoxNewName.Name = "textBoxNewName";
            this.textBoxNewName.TextChanged += new System.EventHandler(this.textBoxNewName_TextChanged);
            // 
            // labelNewName
            // 
            resources.ApplyResources(this.labelNewName, "labelNewName");
            this.labelNewName.Name = "labelNewName";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.treeView);
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.buttonRename);
            this.panelLeft.Controls.Add(this.buttonRemoveSettings);
            this.panelLeft.Controls.Add(this.buttonNewFolder);
            this.panelLeft.Controls.Add(this.buttonImport);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // FormTreeSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelNewName);
            this.Controls.Add(this.panelOkCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTreeSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormTreeSelector_Load);
            this.panelOkCancel.ResumeLayout(false);
            this.panelNewName.ResumeLayout(false);
            this.panelNewName.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.Button buttonRemoveSettings;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button buttonNewFolder;
        private System.Windows.Forms.Button buttonRename;
        private System.Windows.Forms.Panel panelOkCancel;
        private System.Windows.Forms.Panel panelNewName;
        private System.Windows.Forms.TextBox textBoxNewName;
        private System.Windows.Forms.Label labelNewName;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button buttonDelete2;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.TextBox textBoxCategory;
        private System.Windows.Forms.Label labelCat;
    }
}
