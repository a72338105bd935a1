using Galrono.Windows.Forms;
namespace OnlineKB
{
    partial class FormPreview : UtilityForm
    {
        private System.ComponentModel.IContainer components = null;

        private DevComponents.DotNetBar.PanelEx panelFeed;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPreview));
            this.panelFeed = new DevComponents.DotNetBar.PanelEx();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // _errorProvider
            // 
            resources.ApplyResources(this._errorProvider, "_errorProvider");
            // 
            // _warningProvider
            // 
            resources.ApplyResources(this._warningProvider, "_warningProvider");
            // 
            // panelFeed
            // 
            this.panelFeed.AccessibleDescription = null;
            this.panelFeed.AccessibleName = null;
            resources.ApplyResources(this.panelFeed, "panelFeed");
            this.panelFeed.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelFeed.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this._warningProvider.SetError(this.panelFeed, resources.GetString("panelFeed.Error"));
            this._errorProvider.SetError(this.panelFeed, resources.GetString("panelFeed.Error1"));
            this.panelFeed.Font = null;
            this._errorProvider.SetIconAlignment(this.panelFeed, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelFeed.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.panelFeed, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelFeed.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.panelFeed, ((int)(resources.GetObject("panelFeed.IconPadding"))));
            this._warningProvider.SetIconPadding(this.panelFeed, ((int)(resources.GetObject("panelFeed.IconPadding1"))));
            this.panelFeed.Name = "panelFeed";
            this.panelFeed.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelFeed.Style.BackColor1.Color = System.Drawing.Color.White;
            this.panelFeed.Style.BackColor2.Color = System.Drawing.Color.White;
            this.panelFeed.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelFeed.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelFeed.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelFeed.Style.GradientAngle = 90;
            this._toolTip.SetToolTip(this.panelFeed, resources.GetString("panelFeed.ToolTip"));
            this.panelFeed.MarkupLinkClick += new DevComponents.DotNetBar.MarkupLinkClickEventHandler(this.expanablePanel_MarkupLinkClick);
            // 
            // FormPreview
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.panelFeed);
            this.Font = null;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPreview";
            this._toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.FormPreview_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion


    }
}
