namespace SynelinExporter
{
    partial class Wizard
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
            this.panelTitleBar = new System.Windows.Forms.Panel();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.progressBarAll = new System.Windows.Forms.ProgressBar();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.ProjectTabItem = new System.Windows.Forms.TabPage();
            this.grpProject = new System.Windows.Forms.GroupBox();
            this.Project = new SynelinExporter.Project();
            this.grpReprojectionOptions = new System.Windows.Forms.GroupBox();
            this.ReprojectOptions = new SynelinExporter.ReprojectOptions();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.OutputOptions = new SynelinExporter.OutputOptions();
            this.VectorTabItem = new System.Windows.Forms.TabPage();
            this.GridTabItem = new System.Windows.Forms.TabPage();
            this.lstSelectTablesGG = new SynelinExporter.SelectAvailableTables();
            this.GridImageTabItem = new System.Windows.Forms.TabPage();
            this.lstSelectTablesGI = new SynelinExporter.SelectAvailableTables();
            this.ImageTabItem = new System.Windows.Forms.TabPage();
            this.lstSelectTablesImage = new SynelinExporter.SelectAvailableTables();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.panelTitleBar.SuspendLayout();
            this.panelFooter.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.ProjectTabItem.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTitleBar
            // 
            this.panelTitleBar.Controls.Add(this.brandedTitleBar);
            this.panelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitleBar.Name = "panelTitleBar";
            this.panelTitleBar.Size = new System.Drawing.Size(660, 60);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.progressBarAll);
            this.panelFooter.Controls.Add(this.btnBack);
            this.panelFooter.Controls.Add(this.btnOK);
            this.panelFooter.Controls.Add(this.btnCancel);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(660, 40);
            // 
            // progressBarAll
            // 
            this.progressBarAll.Location = new System.Drawing.Point(12, 10);
            this.progressBarAll.Name = "progressBarAll";
            this.progressBarAll.Size = new System.Drawing.Size(300, 20);
            this.progressBarAll.Visible = false;
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(400, 8);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 24);
            this.btnBack.Text = "Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(485, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.Text = "Next";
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
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.ProjectTabItem);
            this.mainTabControl.Controls.Add(this.VectorTabItem);
            this.mainTabControl.Controls.Add(this.GridTabItem);
            this.mainTabControl.Controls.Add(this.GridImageTabItem);
            this.mainTabControl.Controls.Add(this.ImageTabItem);
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.Name = "mainTabControl";
            // 
            // ProjectTabItem
            // 
            this.ProjectTabItem.Controls.Add(this.groupBox1);
            this.ProjectTabItem.Controls.Add(this.grpReprojectionOptions);
            this.ProjectTabItem.Controls.Add(this.grpProject);
            this.ProjectTabItem.Name = "ProjectTabItem";
            // 
            // grpProject
            // 
            this.grpProject.Controls.Add(this.Project);
            this.grpProject.Location = new System.Drawing.Point(10, 6);
            this.grpProject.Name = "grpProject";
            this.grpProject.Size = new System.Drawing.Size(630, 62);
            this.grpProject.Text = "Project";
            // 
            // Project
            // 
            this.Project.Location = new System.Drawing.Point(6, 18);
            this.Project.Name = "Project";
            this.Project.Size = new System.Drawing.Size(451, 39);
            // 
            // grpReprojectionOptions
            // 
            this.grpReprojectionOptions.Controls.Add(this.ReprojectOptions);
            this.grpReprojectionOptions.Location = new System.Drawing.Point(10, 72);
            this.grpReprojectionOptions.Name = "grpReprojectionOptions";
            this.grpReprojectionOptions.Size = new System.Drawing.Size(630, 150);
            this.grpReprojectionOptions.Text = "Reprojection Options";
            // 
            // ReprojectOptions
            // 
            this.ReprojectOptions.Location = new System.Drawing.Point(6, 18);
            this.ReprojectOptions.Name = "ReprojectOptions";
            this.ReprojectOptions.Size = new System.Drawing.Size(451, 128);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.OutputOptions);
            this.groupBox1.Location = new System.Drawing.Point(10, 226);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(630, 200);
            this.groupBox1.Text = "Output Options";
            // 
            // OutputOptions
            // 
            this.OutputOptions.Location = new System.Drawing.Point(6, 18);
            this.OutputOptions.Name = "OutputOptions";
            this.OutputOptions.Size = new System.Drawing.Size(448, 178);
            // 
            // VectorTabItem
            // 
            this.VectorTabItem.Name = "VectorTabItem";
            // 
            // GridTabItem
            // 
            this.GridTabItem.Controls.Add(this.lstSelectTablesGG);
            this.GridTabItem.Name = "GridTabItem";
            // 
            // lstSelectTablesGG
            // 
            this.lstSelectTablesGG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstSelectTablesGG.Name = "lstSelectTablesGG";
            // 
            // GridImageTabItem
            // 
            this.GridImageTabItem.Controls.Add(this.lstSelectTablesGI);
            this.GridImageTabItem.Name = "GridImageTabItem";
            // 
            // lstSelectTablesGI
            // 
            this.lstSelectTablesGI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstSelectTablesGI.Name = "lstSelectTablesGI";
            // 
            // ImageTabItem
            // 
            this.ImageTabItem.Controls.Add(this.lstSelectTablesImage);
            this.ImageTabItem.Name = "ImageTabItem";
            // 
            // lstSelectTablesImage
            // 
            this.lstSelectTablesImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstSelectTablesImage.Name = "lstSelectTablesImage";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // Wizard
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(660, 590);
            this.Controls.Add(this.mainTabControl);
            this.Controls.Add(this.panelTitleBar);
            this.Controls.Add(this.panelFooter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Wizard";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Table Exporter";
            this.Load += new System.EventHandler(this.Wizard_Load);
            this.panelTitleBar.ResumeLayout(false);
            this.panelFooter.ResumeLayout(false);
            this.mainTabControl.ResumeLayout(false);
            this.ProjectTabItem.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelTitleBar;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private System.Windows.Forms.Panel panelFooter;
        private System.Windows.Forms.ProgressBar progressBarAll;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage ProjectTabItem;
        private System.Windows.Forms.GroupBox grpProject;
        private Project Project;
        private System.Windows.Forms.GroupBox grpReprojectionOptions;
        private ReprojectOptions ReprojectOptions;
        private System.Windows.Forms.GroupBox groupBox1;
        private OutputOptions OutputOptions;
        private System.Windows.Forms.TabPage VectorTabItem;
        private System.Windows.Forms.TabPage GridTabItem;
        private SelectAvailableTables lstSelectTablesGG;
        private System.Windows.Forms.TabPage GridImageTabItem;
        private SelectAvailableTables lstSelectTablesGI;
        private System.Windows.Forms.TabPage ImageTabItem;
        private SelectAvailableTables lstSelectTablesImage;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
