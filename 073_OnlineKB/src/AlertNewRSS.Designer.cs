namespace OnlineKB
{
    partial class AlertNewRSS
    {
        private System.ComponentModel.IContainer components;

        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.ButtonItem buttonItem3;
        private DevComponents.DotNetBar.ButtonItem buttonItem1;
        private DevComponents.DotNetBar.ButtonItem buttonItem2;
        private DevComponents.DotNetBar.LabelX labelContent;
        private System.Windows.Forms.Timer timerFade;

        private System.Windows.Forms.Panel panelScroll;
        private System.Windows.Forms.Timer timerScroll;
        private System.Windows.Forms.Timer timerScrollPage;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertNewRSS));
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.buttonItem3 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
            this.labelContent = new DevComponents.DotNetBar.LabelX();
            this.timerFade = new System.Windows.Forms.Timer(this.components);
            this.panelScroll = new System.Windows.Forms.Panel();
            this.timerScroll = new System.Windows.Forms.Timer(this.components);
            this.timerScrollPage = new System.Windows.Forms.Timer(this.components);
            this.panelScroll.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            this.labelX1.AccessibleDescription = null;
            this.labelX1.AccessibleName = null;
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundImage = null;
            this.labelX1.CommandParameter = null;
            this.labelX1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(0)))), ((int)(((byte)(55)))));
            this.labelX1.Name = "labelX1";
            this.labelX1.MouseLeave += new System.EventHandler(this.AlertNewRSS_MouseLeave);
            this.labelX1.Click += new System.EventHandler(this.reflectionImage_Click);
            this.labelX1.MouseEnter += new System.EventHandler(this.AlertNewRSS_MouseEnter);
            // 
            // buttonItem3
            // 
            resources.ApplyResources(this.buttonItem3, "buttonItem3");
            this.buttonItem3.CommandParameter = null;
            this.buttonItem3.ImagePaddingHorizontal = 8;
            this.buttonItem3.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.buttonItem3.Name = "buttonItem3";
            // 
            // buttonItem1
            // 
            resources.ApplyResources(this.buttonItem1, "buttonItem1");
            this.buttonItem1.CommandParameter = null;
            this.buttonItem1.ImagePaddingHorizontal = 8;
            this.buttonItem1.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.buttonItem1.Name = "buttonItem1";
            // 
            // buttonItem2
            // 
            resources.ApplyResources(this.buttonItem2, "buttonItem2");
            this.buttonItem2.CommandParameter = null;
            this.buttonItem2.ImagePaddingHorizontal = 8;
            this.buttonItem2.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.buttonItem2.Name = "buttonItem2";
            // 
            // labelContent
            // 
            this.labelContent.AccessibleDescription = null;
            this.labelContent.AccessibleName = null;
            resources.ApplyResources(this.labelContent, "labelContent");
            this.labelContent.BackColor = System.Drawing.Color.Transparent;
            this.labelContent.BackgroundImage = null;
            this.labelContent.CommandParameter = null;
            this.labelContent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(180)))), ((int)(((byte)(171)))));
            this.labelContent.Name = "labelContent";
            this.labelContent.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.labelContent.WordWrap = true;
            this.labelContent.MarkupLinkClick += new DevComponents.DotNetBar.MarkupLinkClickEventHandler(this.labelContent_MarkupLinkClick);
            this.labelContent.MouseLeave += new System.EventHandler(this.AlertNewRSS_MouseLeave);
            this.labelContent.MouseEnter += new System.EventHandler(this.AlertNewRSS_MouseEnter);
            // 
            // timerFade
            // 
            this.timerFade.Tick += new System.EventHandler(this.timerFade_Tick);
            // 
            // panelScroll
            // 
            this.panelScroll.AccessibleDescription = null;
            this.panelScroll.AccessibleName = null;
            resources.ApplyResources(this.panelScroll, "panelScroll");
            this.panelScroll.BackColor = System.Drawing.Color.Transparent;
            this.panelScroll.BackgroundImage = null;
            this.panelScroll.Controls.Add(this.labelContent);
            this.panelScroll.Font = null;
            this.panelScroll.Name = "panelScroll";
            // 
            // timerScroll
            // 
            this.timerScroll.Interval = 50;
            this.timerScroll.Tick += new System.EventHandler(this.timerScroll_Tick);
            // 
            // timerScrollPage
            // 
            this.timerScrollPage.Interval = 5000;
            this.timerScrollPage.Tick += new System.EventHandler(this.timerScrollPage_Tick);
            // 
            // AlertNewRSS
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.BackgroundImage = null;
            this.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this.Controls.Add(this.panelScroll);
            this.Controls.Add(this.labelX1);
            this.Font = null;
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(55)))), ((int)(((byte)(114)))));
            this.Icon = null;
            this.Name = "AlertNewRSS";
            this.Opacity = 0.6;
            this.Style = DevComponents.DotNetBar.eBallonStyle.Alert;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.AlertNewRSS_Load);
            this.Click += new System.EventHandler(this.reflectionImage_Click);
            this.CloseButtonClick += new System.EventHandler(this.AlertNewRSS_CloseButtonClick);
            this.MouseEnter += new System.EventHandler(this.AlertNewRSS_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.AlertNewRSS_MouseLeave);
            this.panelScroll.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
