namespace PicklistManager.UI
{
    partial class ImportSettings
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportSettings));
            this.label4 = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.txtPicklistName = new System.Windows.Forms.TextBox();
            this.txtPicklistDescription = new System.Windows.Forms.TextBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtPicklistName
            // 
            resources.ApplyResources(this.txtPicklistName, "txtPicklistName");
            this.txtPicklistName.Name = "txtPicklistName";
            this.txtPicklistName.TextChanged += new System.EventHandler(this.txtPicklistName_TextChanged);
            this.txtPicklistName.Validating += new System.ComponentModel.CancelEventHandler(this.txtPicklistName_Validating);
            // 
            // txtPicklistDescription
            // 
            resources.ApplyResources(this.txtPicklistDescription, "txtPicklistDescription");
            this.txtPicklistDescription.Name = "txtPicklistDescription";
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkRate = 0;
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // ImportSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtPicklistDescription);
            this.Controls.Add(this.txtPicklistName);
            this.Name = "ImportSettings";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtPicklistName;
        private System.Windows.Forms.TextBox txtPicklistDescription;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
