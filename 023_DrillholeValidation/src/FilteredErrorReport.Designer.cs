namespace DrillholeValidation
{
    partial class FilteredErrorReport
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilteredErrorReport));
            this.comboBoxTables = new System.Windows.Forms.ComboBox();
            this.labelTables = new System.Windows.Forms.Label();
            this.comboBoxErrorTypes = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonAutoFix = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.errorReport = new DrillholeValidation.ErrorReport();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxTables
            // 
            resources.ApplyResources(this.comboBoxTables, "comboBoxTables");
            this.comboBoxTables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTables.DropDownWidth = 150;
            this.comboBoxTables.FormattingEnabled = true;
            this.comboBoxTables.Name = "comboBoxTables";
            this.comboBoxTables.SelectedIndexChanged += new System.EventHandler(this.comboBoxTables_SelectedIndexChanged);
            // 
            // labelTables
            // 
            resources.ApplyResources(this.labelTables, "labelTables");
            this.labelTables.Name = "labelTables";
            // 
            // comboBoxErrorTypes
            // 
            resources.ApplyResources(this.comboBoxErrorTypes, "comboBoxErrorTypes");
            this.comboBoxErrorTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxErrorTypes.DropDownWidth = 150;
            this.comboBoxErrorTypes.FormattingEnabled = true;
            this.comboBoxErrorTypes.Name = "comboBoxErrorTypes";
            this.comboBoxErrorTypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxErrorTypes_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.comboBoxTables, 3, 0);
            this.tableLayoutPanel.Controls.Add(this.comboBoxErrorTypes, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.labelTables, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonAutoFix, 4, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // buttonAutoFix
            // 
            resources.ApplyResources(this.buttonAutoFix, "buttonAutoFix");
            this.buttonAutoFix.Name = "buttonAutoFix";
            this.buttonAutoFix.Click += new System.EventHandler(this.buttonAutoFix_Click);
            // 
            // errorReport
            // 
            resources.ApplyResources(this.errorReport, "errorReport");
            this.errorReport.Errors = new Galrono.Drillholes.Desurvey.Validation.IValidationError[0];
            this.errorReport.Name = "errorReport";
            this.errorReport.ShowFixColumn = false;
            // 
            // FilteredErrorReport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.errorReport);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "FilteredErrorReport";
            this.Load += new System.EventHandler(this.FilteredErrorReport_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DrillholeValidation.ErrorReport errorReport;
        private System.Windows.Forms.ComboBox comboBoxTables;
        private System.Windows.Forms.Label labelTables;
        private System.Windows.Forms.ComboBox comboBoxErrorTypes;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button buttonAutoFix;
    }
}
