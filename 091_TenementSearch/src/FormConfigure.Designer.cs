namespace TenementSearch
{
    partial class FormConfigure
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfigure));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonNewTenement = new System.Windows.Forms.Button();
            this.buttonEditTenement = new System.Windows.Forms.Button();
            this.buttonDeleteTenement = new System.Windows.Forms.Button();
            this.buttonDeleteAlias = new System.Windows.Forms.Button();
            this.buttonEditAlias = new System.Windows.Forms.Button();
            this.buttonNewAlias = new System.Windows.Forms.Button();
            this.comboBoxHolderAlias = new System.Windows.Forms.ComboBox();
            this.comboBoxtenementTables = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // buttonNewTenement
            // 
            resources.ApplyResources(this.buttonNewTenement, "buttonNewTenement");
            this.buttonNewTenement.Name = "buttonNewTenement";
            this.buttonNewTenement.UseVisualStyleBackColor = true;
            this.buttonNewTenement.Click += new System.EventHandler(this.buttonNewTenement_Click);
            // 
            // buttonEditTenement
            // 
            resources.ApplyResources(this.buttonEditTenement, "buttonEditTenement");
            this.buttonEditTenement.Name = "buttonEditTenement";
            this.buttonEditTenement.UseVisualStyleBackColor = true;
            this.buttonEditTenement.Click += new System.EventHandler(this.buttonEditTenement_Click);
            // 
            // buttonDeleteTenement
            // 
            resources.ApplyResources(this.buttonDeleteTenement, "buttonDeleteTenement");
            this.buttonDeleteTenement.Name = "buttonDeleteTenement";
            this.buttonDeleteTenement.UseVisualStyleBackColor = true;
            this.buttonDeleteTenement.Click += new System.EventHandler(this.buttonDeleteTenement_Click);
            // 
            // buttonDeleteAlias
            // 
            resources.ApplyResources(this.buttonDeleteAlias, "buttonDeleteAlias");
            this.buttonDeleteAlias.Name = "buttonDeleteAlias";
            this.buttonDeleteAlias.UseVisualStyleBackColor = true;
            this.buttonDeleteAlias.Click += new System.EventHandler(this.buttonDeleteAlias_Click);
            // 
            // buttonEditAlias
            // 
            resources.ApplyResources(this.buttonEditAlias, "buttonEditAlias");
            this.buttonEditAlias.Name = "buttonEditAlias";
            this.buttonEditAlias.UseVisualStyleBackColor = true;
            this.buttonEditAlias.Click += new System.EventHandler(this.buttonEditAlias_Click);
            // 
            // buttonNewAlias
            // 
            resources.ApplyResources(this.buttonNewAlias, "buttonNewAlias");
            this.buttonNewAlias.Name = "buttonNewAlias";
            this.buttonNewAlias.UseVisualStyleBackColor = true;
            this.buttonNewAlias.Click += new System.EventHandler(this.buttonNewAlias_Click);
            // 
            // comboBoxHolderAlias
            // 
            resources.ApplyResources(this.comboBoxHolderAlias, "comboBoxHolderAlias");
            this.comboBoxHolderAlias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHolderAlias.FormattingEnabled = true;
            this.comboBoxHolderAlias.Name = "comboBoxHolderAlias";
            // 
            // comboBoxtenementTables
            // 
            resources.ApplyResources(this.comboBoxtenementTables, "comboBoxtenementTables");
            this.comboBoxtenementTables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxtenementTables.FormattingEnabled = true;
            this.comboBoxtenementTables.Name = "comboBoxtenementTables";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // FormConfigure
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxtenementTables);
            this.Controls.Add(this.comboBoxHolderAlias);
            this.Controls.Add(this.buttonDeleteAlias);
            this.Controls.Add(this.buttonEditAlias);
            this.Controls.Add(this.buttonNewAlias);
            this.Controls.Add(this.buttonDeleteTenement);
            this.Controls.Add(this.buttonEditTenement);
            this.Controls.Add(this.buttonNewTenement);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FormConfigure";
            this.Load += new System.EventHandler(this.FormConfigure_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonNewTenement;
        private System.Windows.Forms.Button buttonEditTenement;
        private System.Windows.Forms.Button buttonDeleteTenement;
        private System.Windows.Forms.Button buttonDeleteAlias;
        private System.Windows.Forms.Button buttonEditAlias;
        private System.Windows.Forms.Button buttonNewAlias;
        private System.Windows.Forms.ComboBox comboBoxHolderAlias;
        private System.Windows.Forms.ComboBox comboBoxtenementTables;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
