namespace BraneTra
{
  partial class FormDraraniaDelete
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDraraniaDelete));
      this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
      this.listBoxTables = new System.Windows.Forms.ListBox();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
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
      // listBoxTables
      // 
      resources.ApplyResources(this.listBoxTables, "listBoxTables");
      this.listBoxTables.FormattingEnabled = true;
      this.listBoxTables.MinimumSize = new System.Drawing.Size(216, 238);
      this.listBoxTables.Name = "listBoxTables";
      this.listBoxTables.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.listBoxTables.Sorted = true;
      this.listBoxTables.DoubleClick += new System.EventHandler(this.listBoxTables_DoubleClick);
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
      // FormDraraniaDelete
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.listBoxTables);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.brandedTitleBar);
      this.Name = "FormDraraniaDelete";
      this.Load += new System.EventHandler(this.FormDraraniaDelete_Load);
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
    private System.Windows.Forms.ListBox listBoxTables;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
  }
}
