namespace SynelinExporter
{
    partial class DrillholeExportMain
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
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.grpProject = new System.Windows.Forms.GroupBox();
            this.Project = new SynelinExporter.Project();
            this.lblPrecision = new System.Windows.Forms.Label();
            this.cboPrecision = new System.Windows.Forms.ComboBox();
            this.grpReprojectionOptions = new System.Windows.Forms.GroupBox();
            this.ReprojectOptions = new SynelinExporter.ReprojectOptions();
            this.grpTables = new System.Windows.Forms.GroupBox();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpProject.SuspendLayout();
            this.grpReprojectionOptions.SuspendLayout();
            this.panelFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.Size = new System.Drawing.Size(660, 60);
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // grpProject
            // 
            this.grpProject.Controls.Add(this.Project);
            this.grpProject.Controls.Add(this.lblPrecision);
            this.grpProject.Controls.Add(this.cboPrecision);
            this.grpProject.Location = new System.Drawing.Point(10, 66);
            this.grpProject.Name = "grpProject";
            this.grpProject.Size = new System.Drawing.Size(640, 90);
            this.grpProject.Text = "Project";
            // 
            // Project
            // 
            this.Project.Location = new System.Drawing.Point(6, 18);
            this.Project.Name = "Project";
            this.Project.Size = new System.Drawing.Size(451, 39);
            // 
            // lblPrecision
            // 
            this.lblPrecision.AutoSize = true;
            this.lblPrecision.Location = new System.Drawing.Point(48, 63);
            this.lblPrecision.Name = "lblPrecision";
            this.lblPrecision.Text = "File Precision";
            // 
            // cboPrecision
            // 
            this.cboPrecision.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrecision.Location = new System.Drawing.Point(120, 60);
            this.cboPrecision.Name = "cboPrecision";
            this.cboPrecision.Size = new System.Drawing.Size(150, 21);
            this.cboPrecision.SelectedIndexChanged += new System.EventHandler(this.cboPrecision_SelectedIndexChanged);
            // 
            // grpReprojectionOptions
            // 
            this.grpReprojectionOptions.Controls.Add(this.ReprojectOptions);
            this.grpReprojectionOptions.Location = new System.Drawing.Point(10, 160);
            this.grpReprojectionOptions.Name = "grpReprojectionOptions";
            this.grpReprojectionOptions.Size = new System.Drawing.Size(640, 150);
            this.grpReprojectionOptions.Text = "Reprojection Options";
            // 
            // ReprojectOptions
            // 
            this.ReprojectOptions.Location = new System.Drawing.Point(6, 18);
            this.ReprojectOptions.Name = "ReprojectOptions";
            this.ReprojectOptions.Size = new System.Drawing.Size(451, 128);
            // 
            // grpTables
            // 
            this.grpTables.Location = new System.Drawing.Point(10, 314);
            this.grpTables.Name = "grpTables";
            this.grpTables.Size = new System.Drawing.Size(640, 250);
            this.grpTables.Text = "Drillhole Tables";
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.progressBar);
            this.panelFooter.Controls.Add(this.btnOK);
            this.panelFooter.Controls.Add(this.btnCancel);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(660, 40);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 10);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(380, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(485, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(570, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // DrillholeExportMain
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(660, 614);
            this.Controls.Add(this.grpTables);
            this.Controls.Add(this.grpReprojectionOptions);
            this.Controls.Add(this.grpProject);
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.panelFooter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "DrillholeExportMain";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Drillhole Exporter";
            this.Load += new System.EventHandler(this.DrillholeExportMain_Load);
            this.grpProject.ResumeLayout(false);
            this.grpProject.PerformLayout();
            this.grpReprojectionOptions.ResumeLayout(false);
            this.panelFooter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private System.Windows.Forms.GroupBox grpProject;
        private Project Project;
        private System.Windows.Forms.Label lblPrecision;
        private System.Windows.Forms.ComboBox cboPrecision;
        private System.Windows.Forms.GroupBox grpReprojectionOptions;
        private ReprojectOptions ReprojectOptions;
        private System.Windows.Forms.GroupBox grpTables;
        private System.Windows.Forms.Panel panelFooter;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
