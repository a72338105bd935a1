namespace GridUtilityBatch
{
    partial class ClipForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClipForm));
            this.checkBoxOpenOutputFile = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textOutputGrid = new System.Windows.Forms.TextBox();
            this.textInputGrid = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxAction = new System.Windows.Forms.ComboBox();
            this.labelPolygon = new System.Windows.Forms.Label();
            this.textBoxVectorFile = new System.Windows.Forms.TextBox();
            this.buttonBrowseVectorFile = new System.Windows.Forms.Button();
            this.buttonBrowseOutputGrid = new System.Windows.Forms.Button();
            this.buttonBrowseInputGrid = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBoxOpenOutputFile
            // 
            resources.ApplyResources(this.checkBoxOpenOutputFile, "checkBoxOpenOutputFile");
            this.checkBoxOpenOutputFile.Name = "checkBoxOpenOutputFile";
            this.checkBoxOpenOutputFile.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textOutputGrid
            // 
            resources.ApplyResources(this.textOutputGrid, "textOutputGrid");
            this.textOutputGrid.Name = "textOutputGrid";
            this.textOutputGrid.ReadOnly = true;
            // 
            // textInputGrid
            // 
            resources.ApplyResources(this.textInputGrid, "textInputGrid");
            this.textInputGrid.Name = "textInputGrid";
            this.textInputGrid.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // comboBoxAction
            // 
            this.comboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAction.FormattingEnabled = true;
            this.comboBoxAction.Items.AddRange(new object[] {
            resources.GetString("comboBoxAction.Items"),
            resources.GetString("comboBoxAction.Items1")});
            resources.ApplyResources(this.comboBoxAction, "comboBoxAction");
            this.comboBoxAction.Name = "comboBoxAction";
            this.comboBoxAction.SelectedIndexChanged += new System.EventHandler(this.comboBoxAction_SelectedIndexChanged);
            // 
            // labelPolygon
            // 
            resources.ApplyResources(this.labelPolygon, "labelPolygon");
            this.labelPolygon.Name = "labelPolygon";
            // 
            // textBoxVectorFile
            // 
            resources.ApplyResources(this.textBoxVectorFile, "textBoxVectorFile");
            this.textBoxVectorFile.Name = "textBoxVectorFile";
            this.textBoxVectorFile.ReadOnly = true;
            // 
            // buttonBrowseVectorFile
            // 
            this.buttonBrowseVectorFile.Image = global::GridUtilityBatch.Properties.Resources.Open;
            resources.ApplyResources(this.buttonBrowseVectorFile, "buttonBrowseVectorFile");
            this.buttonBrowseVectorFile.Name = "buttonBrowseVectorFile";
            this.buttonBrowseVectorFile.UseVisualStyleBackColor = true;
            this.buttonBrowseVectorFile.Click += new System.EventHandler(this.buttonBrowseVectorFile_Click);
            // 
            // buttonBrowseOutputGrid
            // 
            this.buttonBrowseOutputGrid.Image = global::GridUtilityBatch.Properties.Resources.Save;
            resources.ApplyResources(this.buttonBrowseOutputGrid, "buttonBrowseOutputGrid");
            this.buttonBrowseOutputGrid.Name = "buttonBrowseOutputGrid";
            this.buttonBrowseOutputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseOutputGrid.Click += new System.EventHandler(this.buttonBrowseOutputGrid_Click);
            // 
            // buttonBrowseInputGrid
            // 
            this.buttonBrowseInputGrid.Image = global::GridUtilityBatch.Properties.Resources.Open;
            resources.ApplyResources(this.buttonBrowseInputGrid, "buttonBrowseInputGrid");
            this.buttonBrowseInputGrid.Name = "buttonBrowseInputGrid";
            this.buttonBrowseInputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseInputGrid.Click += new System.EventHandler(this.buttonBrowseInputGrid_Click);
            // 
            // ClipForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonBrowseVectorFile);
            this.Controls.Add(this.textBoxVectorFile);
            this.Controls.Add(this.labelPolygon);
            this.Controls.Add(this.comboBoxAction);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxOpenOutputFile);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowseOutputGrid);
            this.Controls.Add(this.buttonBrowseInputGrid);
            this.Controls.Add(this.textOutputGrid);
            this.Controls.Add(this.textInputGrid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "ClipForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox checkBoxOpenOutputFile;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonBrowseOutputGrid;
        private System.Windows.Forms.Button buttonBrowseInputGrid;
        private System.Windows.Forms.TextBox textOutputGrid;
        private System.Windows.Forms.TextBox textInputGrid;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxAction;
        private System.Windows.Forms.Label labelPolygon;
        private System.Windows.Forms.Button buttonBrowseVectorFile;
        private System.Windows.Forms.TextBox textBoxVectorFile;
    }
}
