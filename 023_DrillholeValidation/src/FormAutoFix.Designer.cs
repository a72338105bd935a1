namespace DrillholeValidation
{
    partial class FormAutoFix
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAutoFix));
            this.comboBoxTolerance = new System.Windows.Forms.ComboBox();
            this.labelDecimalRounding = new System.Windows.Forms.Label();
            this.buttonAutoFix = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.buttonSelectNone = new System.Windows.Forms.Button();
            this.buttonSelectHilight = new System.Windows.Forms.Button();
            this.buttonUnselectHilight = new System.Windows.Forms.Button();
            this.filteredErrorReport = new DrillholeValidation.FilteredErrorReport();
            this.SuspendLayout();
            // 
            // comboBoxTolerance
            // 
            resources.ApplyResources(this.comboBoxTolerance, "comboBoxTolerance");
            this.comboBoxTolerance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTolerance.FormattingEnabled = true;
            this.comboBoxTolerance.Name = "comboBoxTolerance";
            this.comboBoxTolerance.SelectedIndexChanged += new System.EventHandler(this.comboBoxTolerance_SelectedIndexChanged);
            // 
            // labelDecimalRounding
            // 
            resources.ApplyResources(this.labelDecimalRounding, "labelDecimalRounding");
            this.labelDecimalRounding.Name = "labelDecimalRounding";
            // 
            // buttonAutoFix
            // 
            resources.ApplyResources(this.buttonAutoFix, "buttonAutoFix");
            this.buttonAutoFix.Name = "buttonAutoFix";
            this.buttonAutoFix.Click += new System.EventHandler(this.buttonAutoFix_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Name = "buttonClose";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.IsAborting = true;
            this.progressBar.Name = "progressBar";
            // 
            // buttonSelectAll
            // 
            resources.ApplyResources(this.buttonSelectAll, "buttonSelectAll");
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // buttonSelectNone
            // 
            resources.ApplyResources(this.buttonSelectNone, "buttonSelectNone");
            this.buttonSelectNone.Name = "buttonSelectNone";
            this.buttonSelectNone.Click += new System.EventHandler(this.buttonSelectNone_Click);
            // 
            // buttonSelectHilight
            // 
            resources.ApplyResources(this.buttonSelectHilight, "buttonSelectHilight");
            this.buttonSelectHilight.Name = "buttonSelectHilight";
            this.buttonSelectHilight.Click += new System.EventHandler(this.buttonSelectHilight_Click);
            // 
            // buttonUnselectHilight
            // 
            resources.ApplyResources(this.buttonUnselectHilight, "buttonUnselectHilight");
            this.buttonUnselectHilight.Name = "buttonUnselectHilight";
            this.buttonUnselectHilight.Click += new System.EventHandler(this.buttonUnselectHilight_Click);
            // 
            // filteredErrorReport
            // 
            resources.ApplyResources(this.filteredErrorReport, "filteredErrorReport");
            this.filteredErrorReport.Errors = new Galrono.Drillholes.Desurvey.Validation.IValidationError[0];
            this.filteredErrorReport.Name = "filteredErrorReport";
            this.filteredErrorReport.ShowAutoFixButton = false;
            this.filteredErrorReport.ShowFixColumn = true;
            this.filteredErrorReport.ShowTableFilter = true;
            // 
            // FormAutoFix
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filteredErrorReport);
            this.Controls.Add(this.labelDecimalRounding);
            this.Controls.Add(this.comboBoxTolerance);
            this.Controls.Add(this.buttonSelectHilight);
            this.Controls.Add(this.buttonUnselectHilight);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonSelectNone);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonSelectAll);
            this.Controls.Add(this.buttonAutoFix);
            this.Name = "FormAutoFix";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormAutoFix_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxTolerance;
        private System.Windows.Forms.Label labelDecimalRounding;
        private System.Windows.Forms.Button buttonAutoFix;
        private System.Windows.Forms.Button buttonClose;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button buttonSelectAll;
        private System.Windows.Forms.Button buttonSelectNone;
        private System.Windows.Forms.Button buttonSelectHilight;
        private System.Windows.Forms.Button buttonUnselectHilight;
        private FilteredErrorReport filteredErrorReport;
    }
}
