namespace windowAnimator
{
    partial class FormFieldValueSeries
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFieldValueSeries));
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.labelSelectField = new System.Windows.Forms.Label();
            this.labelSelectTable = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.selectFieldList = new System.Windows.Forms.ComboBox();
            this.tableList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.advancedColoring = new AdvancedColoring();
            this.SuspendLayout();
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.CausesValidation = false;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // labelSelectField
            // 
            resources.ApplyResources(this.labelSelectField, "labelSelectField");
            this.labelSelectField.BackColor = System.Drawing.SystemColors.Window;
            this.labelSelectField.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.labelSelectField.Name = "labelSelectField";
            this.labelSelectField.Click += new System.EventHandler(this.labelSelectField_Click);
            // 
            // labelSelectTable
            // 
            resources.ApplyResources(this.labelSelectTable, "labelSelectTable");
            this.labelSelectTable.BackColor = System.Drawing.SystemColors.Window;
            this.labelSelectTable.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.labelSelectTable.Name = "labelSelectTable";
            this.labelSelectTable.Click += new System.EventHandler(this.labelSelectTable_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // selectFieldList
            // 
            resources.ApplyResources(this.selectFieldList, "selectFieldList");
            this.selectFieldList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.selectFieldList.Name = "selectFieldList";
            this.selectFieldList.SelectedIndexChanged += new System.EventHandler(this.selectFieldList_SelectedIndexChanged);
            // 
            // tableList
            // 
            resources.ApplyResources(this.tableList, "tableList");
            this.tableList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tableList.Name = "tableList";
            this.tableList.Sorted = true;
            this.tableList.SelectedIndexChanged += new System.EventHandler(this.tableList_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.IsAborting = true;
            ((System.Windows.Forms.Control)this.progressBar).Name = "progressBar";
            // 
            // advancedColoring
            // 
            this.advancedColoring.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.advancedColoring, "advancedColoring");
            this.advancedColoring.DataTable = null;
            this.advancedColoring.Filter = "";
            this.advancedColoring.Group = "";
            this.advancedColoring.Name = "advancedColoring";
            this.advancedColoring.Range = 0;
            // 
            // FormFieldValueSeries
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelSelectField);
            this.Controls.Add(this.labelSelectTable);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.selectFieldList);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.tableList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.advancedColoring);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FormFieldValueSeries";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormFieldValueSeries_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label labelSelectField;
        private System.Windows.Forms.Label labelSelectTable;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox selectFieldList;
        private System.Windows.Forms.ComboBox tableList;
        private System.Windows.Forms.Label label1;
        private AdvancedColoring advancedColoring;
        private Galrono.Windows.Forms.ProgressBar progressBar;
    }
}
