namespace BraneTra
{
  partial class FormDraraniaConnection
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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDraraniaConnection));
      this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonOpenDataBases = new Galrono.Windows.Forms.SplitButton();
      this.contextMenuStripDatabases = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.buttonOpenDataBasesDisabled = new System.Windows.Forms.Button();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.serverConnectionPanel = new BraneTra.Database.ServerConnectionPanel();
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
      // brandedTitleBar
      // 
      this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.EnTunnel;
      resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
      this.brandedTitleBar.Image = global::BraneTra.Properties.Resources.drarania;
      this.brandedTitleBar.ImageWidth = 47;
      this.brandedTitleBar.Name = "brandedTitleBar";
      this.brandedTitleBar.ShowHelp = true;
      this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
      this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
      this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonOpenDataBases
      // 
      resources.ApplyResources(this.buttonOpenDataBases, "buttonOpenDataBases");
      this.buttonOpenDataBases.ContextMenuStrip = this.contextMenuStripDatabases;
      this.buttonOpenDataBases.Name = "buttonOpenDataBases";
      this.buttonOpenDataBases.UseVisualStyleBackColor = true;
      this.buttonOpenDataBases.Click += new System.EventHandler(this.buttonOpenDataBases_Click);
      // 
      // contextMenuStripDatabases
      // 
      this.contextMenuStripDatabases.Name = "contextMenuStripDatabases";
      resources.ApplyResources(this.contextMenuStripDatabases, "contextMenuStripDatabases");
      this.contextMenuStripDatabases.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripDatabases_ItemClicked);
      // 
      // buttonOpenDataBasesDisabled
      // 
      resources.ApplyResources(this.buttonOpenDataBasesDisabled, "buttonOpenDataBasesDisabled");
      this.buttonOpenDataBasesDisabled.Name = "buttonOpenDataBasesDisabled";
      this.buttonOpenDataBasesDisabled.UseVisualStyleBackColor = true;
      // 
      // groupBox3
      // 
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.TabStop = false;
      // 
      // serverConnectionPanel
      // 
      resources.ApplyResources(this.serverConnectionPanel, "serverConnectionPanel");
      this.serverConnectionPanel.BackColor = System.Drawing.Color.Transparent;
      this.serverConnectionPanel.Name = "serverConnectionPanel";
      this.serverConnectionPanel.RecentServers = new string[0];
      this.serverConnectionPanel.RememberPassword = false;
      this.serverConnectionPanel.ServerConnection = null;
      this.serverConnectionPanel.ConnectionChanged += new System.EventHandler(this.serverConnectionPanel_ConnectionChanged);
      this.serverConnectionPanel.ConnectionTestPassed += new System.EventHandler(this.serverConnectionPanel_ConnectionTestPassed);
      // 
      // FormDraraniaConnection
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonOpenDataBases);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOpenDataBasesDisabled);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.serverConnectionPanel);
      this.Controls.Add(this.brandedTitleBar);
      this.Name = "FormDraraniaConnection";
      this.Load += new System.EventHandler(this.FormDraraniaConnection_Load);
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
    private BraneTra.Database.ServerConnectionPanel serverConnectionPanel;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private Galrono.Windows.Forms.SplitButton buttonOpenDataBases;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripDatabases;
    private System.Windows.Forms.Button buttonOpenDataBasesDisabled;
    private System.Windows.Forms.GroupBox groupBox3;
  }
}
