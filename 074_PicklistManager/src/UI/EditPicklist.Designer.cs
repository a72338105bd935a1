namespace PicklistManager.UI
{
    partial class EditPicklist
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPicklist));
            this.brandedTitleBar1 = new Galrono.Windows.Forms.BrandedTitleBar();
            this.bntCancel = new System.Windows.Forms.Button();
            this.bntOK = new System.Windows.Forms.Button();
            this.isSettings = new ImportSettings();
            this.SuspendLayout();
            // 
            // brandedTitleBar1
            // 
            this.brandedTitleBar1.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            resources.ApplyResources(this.brandedTitleBar1, "brandedTitleBar1");
            this.brandedTitleBar1.Image = ((System.Drawing.Image)(resources.GetObject("brandedTitleBar1.Image")));
            this.brandedTitleBar1.ImageWidth = 63;
            this.brandedTitleBar1.Name = "brandedTitleBar1";
            this.brandedTitleBar1.ShowHelp = false;
            this.brandedTitleBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar1.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar1.TextHaloColor = System.Drawing.Color.Transparent;
            // 
            // bntCancel
            // 
            resources.ApplyResources(this.bntCancel, "bntCancel");
            this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.UseVisualStyleBackColor = true;
            this.bntCancel.Click += new System.EventHandler(this.bntCancel_Click);
            // 
            // bntOK
            // 
            resources.ApplyResources(this.bntOK, "bntOK");
            this.bntOK.Name = "bntOK";
            this.bntOK.UseVisualStyleBackColor = true;
            this.bntOK.Click += new System.EventHandler(this.bntOK_Click);
            // 
            // isSettings
            // 
            this.isSettings.Caption = "";
            this.isSettings.Description = "";
            this.isSettings.existingList = ((System.Collections.Generic.IList<string>)(resources.GetObject("isSettings.existingList")));
            this.isSettings.importMode = ImportSettings.Mode.SingleImport;
            resources.ApplyResources(this.isSettings, "isSettings");
            this.isSettings.Name = "isSettings";
            this.isSettings.PickListName = "";
            // 
            // EditPicklist
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.isSettings);
            this.Controls.Add(this.bntCancel);
            this.Controls.Add(this.bntOK);
            this.Controls.Add(this.brandedTitleBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "EditPicklist";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar1;
        private System.Windows.Forms.Button bntCancel;
        private System.Windows.Forms.Button bntOK;
        private ImportSettings isSettings;
    }
}
