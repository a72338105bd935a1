namespace PicklistManager.UI
{
    partial class ImportLEG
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportLEG));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgLegFiles = new System.Windows.Forms.DataGridView();
            this.bntCancel = new System.Windows.Forms.Button();
            this.bntOK = new System.Windows.Forms.Button();
            this.imSettings = new ImportSettings();
            ((System.ComponentModel.ISupportInitialize)(this.dgLegFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // dgLegFiles
            // 
            this.dgLegFiles.AllowUserToAddRows = false;
            this.dgLegFiles.AllowUserToDeleteRows = false;
            this.dgLegFiles.AllowUserToOrderColumns = true;
            this.dgLegFiles.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgLegFiles, "dgLegFiles");
            this.dgLegFiles.BackgroundColor = System.Drawing.SystemColors.HighlightText;
            this.dgLegFiles.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgLegFiles.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgLegFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgLegFiles.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgLegFiles.MultiSelect = false;
            this.dgLegFiles.Name = "dgLegFiles";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgLegFiles.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgLegFiles.RowHeadersVisible = false;
            this.dgLegFiles.RowTemplate.Height = 24;
            this.dgLegFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgLegFiles.ShowEditingIcon = false;
            this.dgLegFiles.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgLegFiles_DataBindingComplete);
            this.dgLegFiles.SelectionChanged += new System.EventHandler(this.dgLegFiles_SelectionChanged);
            // 
            // bntCancel
            // 
            resources.ApplyResources(this.bntCancel, "bntCancel");
            this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.UseVisualStyleBackColor = true;
            // 
            // bntOK
            // 
            resources.ApplyResources(this.bntOK, "bntOK");
            this.bntOK.Name = "bntOK";
            this.bntOK.UseVisualStyleBackColor = true;
            this.bntOK.Click += new System.EventHandler(this.bntOK_Click);
            // 
            // imSettings
            // 
            resources.ApplyResources(this.imSettings, "imSettings");
            this.imSettings.Caption = "";
            this.imSettings.Description = "";
            this.imSettings.existingList = ((System.Collections.Generic.IList<string>)(resources.GetObject("imSettings.existingList")));
            this.imSettings.importMode = ImportSettings.Mode.SingleImport;
            this.imSettings.Name = "imSettings";
            this.imSettings.PickListName = "";
            // 
            // ImportLEG
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.imSettings);
            this.Controls.Add(this.bntCancel);
            this.Controls.Add(this.bntOK);
            this.Controls.Add(this.dgLegFiles);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ImportLEG";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.dgLegFiles)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgLegFiles;
        private System.Windows.Forms.Button bntCancel;
        private System.Windows.Forms.Button bntOK;
        private ImportSettings imSettings;
    }
}
