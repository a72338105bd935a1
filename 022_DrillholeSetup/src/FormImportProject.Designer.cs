namespace DrillholeSetup
{
    partial class FormImportProject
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImportProject));
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.textBoxProjectPath = new Galrono.Windows.Forms.PromptedTextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.dataGridViewLegends = new System.Windows.Forms.DataGridView();
            this.ColumnLegend = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnChanged = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.textBoxName = new Galrono.Windows.Forms.PromptedTextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLegends)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // textBoxProjectPath
            // 
            resources.ApplyResources(this.textBoxProjectPath, "textBoxProjectPath");
            this.textBoxProjectPath.FocusSelect = true;
            this.textBoxProjectPath.Name = "textBoxProjectPath";
            this.textBoxProjectPath.PromptFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxProjectPath.PromptForeColor = System.Drawing.SystemColors.GrayText;
            this.textBoxProjectPath.PromptText = "Select Import Directory";
            this.textBoxProjectPath.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxProjectPath_Validating);
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // dataGridViewLegends
            // 
            this.dataGridViewLegends.AllowUserToAddRows = false;
            this.dataGridViewLegends.AllowUserToDeleteRows = false;
            this.dataGridViewLegends.AllowUserToResizeColumns = false;
            this.dataGridViewLegends.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewLegends, "dataGridViewLegends");
            this.dataGridViewLegends.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewLegends.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewLegends.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewLegends.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnLegend,
            this.ColumnChanged});
            this.dataGridViewLegends.Name = "dataGridViewLegends";
            this.dataGridViewLegends.ReadOnly = true;
            this.dataGridViewLegends.RowHeadersVisible = false;
            this.dataGridViewLegends.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewLegends.ShowCellErrors = false;
            this.dataGridViewLegends.ShowCellToolTips = false;
            this.dataGridViewLegends.ShowEditingIcon = false;
            this.dataGridViewLegends.ShowRowErrors = false;
            // 
            // ColumnLegend
            // 
            this.ColumnLegend.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnLegend, "ColumnLegend");
            this.ColumnLegend.Name = "ColumnLegend";
            this.ColumnLegend.ReadOnly = true;
            // 
            // ColumnChanged
            // 
            this.ColumnChanged.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ColumnChanged, "ColumnChanged");
            this.ColumnChanged.Name = "ColumnChanged";
            this.ColumnChanged.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "dxp";
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.IsAborting = false;
            this.progressBar.Name = "progressBar";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.FocusSelect = true;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.PromptFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxName.PromptForeColor = System.Drawing.SystemColors.GrayText;
            this.textBoxName.PromptText = "Project Name";
            this.textBoxName.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxName_Validating);
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // FormImportProject
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridViewLegends);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.textBoxProjectPath);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.progressBar);
            this.Name = "FormImportProject";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormImportProject_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLegends)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button buttonImport;
        private Galrono.Windows.Forms.PromptedTextBox textBoxProjectPath;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.DataGridView dataGridViewLegends;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private Galrono.Windows.Forms.PromptedTextBox textBoxName;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLegend;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnChanged;
    }
}
