namespace CheckForUpdates
{
    partial class FormShowUpdate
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormShowUpdate));
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblUpdateStatus = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.linkLblFooter = new System.Windows.Forms.LinkLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlMessagePanel = new System.Windows.Forms.Panel();
            this.lblBody = new System.Windows.Forms.Label();
            this.lblUpToDate = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlMessagePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.lblUpdateStatus);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lblUpdateStatus
            // 
            resources.ApplyResources(this.lblUpdateStatus, "lblUpdateStatus");
            this.lblUpdateStatus.Name = "lblUpdateStatus";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnOK);
            this.panel3.Controls.Add(this.linkLblFooter);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // linkLblFooter
            // 
            resources.ApplyResources(this.linkLblFooter, "linkLblFooter");
            this.linkLblFooter.Name = "linkLblFooter";
            this.linkLblFooter.TabStop = true;
            this.linkLblFooter.UseCompatibleTextRendering = true;
            this.linkLblFooter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLblFooter_LinkClicked);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pnlMessagePanel);
            this.panel1.Controls.Add(this.lblUpToDate);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pnlMessagePanel
            // 
            resources.ApplyResources(this.pnlMessagePanel, "pnlMessagePanel");
            this.pnlMessagePanel.BackColor = System.Drawing.Color.Transparent;
            this.pnlMessagePanel.Controls.Add(this.lblBody);
            this.pnlMessagePanel.Name = "pnlMessagePanel";
            // 
            // lblBody
            // 
            resources.ApplyResources(this.lblBody, "lblBody");
            this.lblBody.Name = "lblBody";
            // 
            // lblUpToDate
            // 
            resources.ApplyResources(this.lblUpToDate, "lblUpToDate");
            this.lblUpToDate.BackColor = System.Drawing.SystemColors.Control;
            this.lblUpToDate.Name = "lblUpToDate";
            // 
            // FormShowUpdate
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormShowUpdate";
            this.ShowIcon = true;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormShowUpdate_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlMessagePanel.ResumeLayout(false);
            this.pnlMessagePanel.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblUpdateStatus;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblBody;
        private System.Windows.Forms.LinkLabel linkLblFooter;
        private System.Windows.Forms.Panel pnlMessagePanel;
        private System.Windows.Forms.Label lblUpToDate;
    }
}
