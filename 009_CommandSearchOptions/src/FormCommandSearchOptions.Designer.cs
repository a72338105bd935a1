namespace CommandSearchOptions {
  partial class FormCommandSearchOptions {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCommandSearchOptions));
      this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
      this.okBtn = new System.Windows.Forms.Button();
      this.cancelBtn = new System.Windows.Forms.Button();
      this.groupSelect = new Galrono.Windows.Forms.ItemSelect();
      this.checkBoxClearMRU = new System.Windows.Forms.CheckBox();
      this.groupBoxCategories = new System.Windows.Forms.GroupBox();
      this.groupBoxOther = new System.Windows.Forms.GroupBox();
      this.label3 = new System.Windows.Forms.Label();
      this.numericUpDownMRUSize = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.numericUpDownTransparency = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.numericTextSize = new System.Windows.Forms.NumericUpDown();
      this.labelRestarting = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
      this.groupBoxCategories.SuspendLayout();
      this.groupBoxOther.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMRUSize)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTransparency)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericTextSize)).BeginInit();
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
      // brandedTitleBar
      // 
      resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
      this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Galrono;
      this._errorProvider.SetError(this.brandedTitleBar, resources.GetString("brandedTitleBar.Error"));
      this._warningProvider.SetError(this.brandedTitleBar, resources.GetString("brandedTitleBar.Error1"));
      this._warningProvider.SetIconAlignment(this.brandedTitleBar, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("brandedTitleBar.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.brandedTitleBar, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("brandedTitleBar.IconAlignment1"))));
      this._warningProvider.SetIconPadding(this.brandedTitleBar, ((int)(resources.GetObject("brandedTitleBar.IconPadding"))));
      this._errorProvider.SetIconPadding(this.brandedTitleBar, ((int)(resources.GetObject("brandedTitleBar.IconPadding1"))));
      this.brandedTitleBar.Image = global::CommandSearchOptions.Properties.Resources.search;
      this.brandedTitleBar.ImageWidth = 40;
      this.brandedTitleBar.Name = "brandedTitleBar";
      this.brandedTitleBar.ShowHelp = true;
      this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
      this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
      this._toolTip.SetToolTip(this.brandedTitleBar, resources.GetString("brandedTitleBar.ToolTip"));
      this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
      // 
      // okBtn
      // 
      resources.ApplyResources(this.okBtn, "okBtn");
      this._errorProvider.SetError(this.okBtn, resources.GetString("okBtn.Error"));
      this._warningProvider.SetError(this.okBtn, resources.GetString("okBtn.Error1"));
      this._warningProvider.SetIconAlignment(this.okBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("okBtn.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.okBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("okBtn.IconAlignment1"))));
      this._warningProvider.SetIconPadding(this.okBtn, ((int)(resources.GetObject("okBtn.IconPadding"))));
      this._errorProvider.SetIconPadding(this.okBtn, ((int)(resources.GetObject("okBtn.IconPadding1"))));
      this.okBtn.Name = "okBtn";
      this._toolTip.SetToolTip(this.okBtn, resources.GetString("okBtn.ToolTip"));
      this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
      // 
      // cancelBtn
      // 
      resources.ApplyResources(this.cancelBtn, "cancelBtn");
      this._errorProvider.SetError(this.cancelBtn, resources.GetString("cancelBtn.Error"));
      this._warningProvider.SetError(this.cancelBtn, resources.GetString("cancelBtn.Error1"));
      this._warningProvider.SetIconAlignment(this.cancelBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cancelBtn.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.cancelBtn, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cancelBtn.IconAlignment1"))));
      this._warningProvider.SetIconPadding(this.cancelBtn, ((int)(resources.GetObject("cancelBtn.IconPadding"))));
      this._errorProvider.SetIconPadding(this.cancelBtn, ((int)(resources.GetObject("cancelBtn.IconPadding1"))));
      this.cancelBtn.Name = "cancelBtn";
      this._toolTip.SetToolTip(this.cancelBtn, resources.GetString("cancelBtn.ToolTip"));
      this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
      // 
      // groupSelect
      // 
      resources.ApplyResources(this.groupSelect, "groupSelect");
      this._errorProvider.SetError(this.groupSelect, resources.GetString("groupSelect.Error"));
      this._warningProvider.SetError(this.groupSelect, resources.GetString("groupSelect.Error1"));
      this._warningProvider.SetIconAlignment(this.groupSelect, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupSelect.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.groupSelect, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupSelect.IconAlignment1"))));
      this._warningProvider.SetIconPadding(this.groupSelect, ((int)(resources.GetObject("groupSelect.IconPadding"))));
      this._errorProvider.SetIconPadding(this.groupSelect, ((int)(resources.GetObject("groupSelect.IconPadding1"))));
      this.groupSelect.ItemDisplayMember = "";
      this.groupSelect.Name = "groupSelect";
      this.groupSelect.Selected_SelectedItem = null;
      this.groupSelect.SelectedItems = new object[0];
      this._toolTip.SetToolTip(this.groupSelect, resources.GetString("groupSelect.ToolTip"));
      this.groupSelect.UnSelected_SelectedItem = null;
      this.groupSelect.UnSelectedItems = new object[0];
      this.groupSelect.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.groupSelect_ItemSelected_DoubleClick);
      this.groupSelect.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.groupSelect_ItemUnSelected_DoubleClick);
      // 
      // checkBoxClearMRU
      // 
      resources.ApplyResources(this.checkBoxClearMRU, "checkBoxClearMRU");
      this._errorProvider.SetError(this.checkBoxClearMRU, resources.GetString("checkBoxClearMRU.Error"));
      this._warningProvider.SetError(this.checkBoxClearMRU, resources.GetString("checkBoxClearMRU.Error1"));
      this._errorProvider.SetIconAlignment(this.checkBoxClearMRU, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxClearMRU.IconAlignment"))));
      this._warningProvider.SetIconAlignment(this.checkBoxClearMRU, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxClearMRU.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.checkBoxClearMRU, ((int)(resources.GetObject("checkBoxClearMRU.IconPadding"))));
      this._warningProvider.SetIconPadding(this.checkBoxClearMRU, ((int)(resources.GetObject("checkBoxClearMRU.IconPadding1"))));
      this.checkBoxClearMRU.Name = "checkBoxClearMRU";
      this._toolTip.SetToolTip(this.checkBoxClearMRU, resources.GetString("checkBoxClearMRU.ToolTip"));
      this.checkBoxClearMRU.UseVisualStyleBackColor = true;
      // 
      // groupBoxCategories
      // 
      resources.ApplyResources(this.groupBoxCategories, "groupBoxCategories");
      this.groupBoxCategories.Controls.Add(this.groupSelect);
      this._warningProvider.SetError(this.groupBoxCategories, resources.GetString("groupBoxCategories.Error"));
      this._errorProvider.SetError(this.groupBoxCategories, resources.GetString("groupBoxCategories.Error1"));
      this._warningProvider.SetIconAlignment(this.groupBoxCategories, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxCategories.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.groupBoxCategories, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxCategories.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.groupBoxCategories, ((int)(resources.GetObject("groupBoxCategories.IconPadding"))));
      this._warningProvider.SetIconPadding(this.groupBoxCategories, ((int)(resources.GetObject("groupBoxCategories.IconPadding1"))));
      this.groupBoxCategories.Name = "groupBoxCategories";
      this.groupBoxCategories.TabStop = false;
      this._toolTip.SetToolTip(this.groupBoxCategories, resources.GetString("groupBoxCategories.ToolTip"));
      // 
      // groupBoxOther
      // 
      resources.ApplyResources(this.groupBoxOther, "groupBoxOther");
      this.groupBoxOther.Controls.Add(this.label3);
      this.groupBoxOther.Controls.Add(this.numericUpDownMRUSize);
      this.groupBoxOther.Controls.Add(this.label2);
      this.groupBoxOther.Controls.Add(this.numericUpDownTransparency);
      this.groupBoxOther.Controls.Add(this.label1);
      this.groupBoxOther.Controls.Add(this.checkBoxClearMRU);
      this.groupBoxOther.Controls.Add(this.numericTextSize);
      this._warningProvider.SetError(this.groupBoxOther, resources.GetString("groupBoxOther.Error"));
      this._errorProvider.SetError(this.groupBoxOther, resources.GetString("groupBoxOther.Error1"));
      this._warningProvider.SetIconAlignment(this.groupBoxOther, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxOther.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.groupBoxOther, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxOther.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.groupBoxOther, ((int)(resources.GetObject("groupBoxOther.IconPadding"))));
      this._warningProvider.SetIconPadding(this.groupBoxOther, ((int)(resources.GetObject("groupBoxOther.IconPadding1"))));
      this.groupBoxOther.Name = "groupBoxOther";
      this.groupBoxOther.TabStop = false;
      this._toolTip.SetToolTip(this.groupBoxOther, resources.GetString("groupBoxOther.ToolTip"));
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this._errorProvider.SetError(this.label3, resources.GetString("label3.Error"));
      this._warningProvider.SetError(this.label3, resources.GetString("label3.Error1"));
      this._warningProvider.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
      this._warningProvider.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding1"))));
      this.label3.Name = "label3";
      this._toolTip.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
      // 
      // numericUpDownMRUSize
      // 
      resources.ApplyResources(this.numericUpDownMRUSize, "numericUpDownMRUSize");
      this._errorProvider.SetError(this.numericUpDownMRUSize, resources.GetString("numericUpDownMRUSize.Error"));
      this._warningProvider.SetError(this.numericUpDownMRUSize, resources.GetString("numericUpDownMRUSize.Error1"));
      this._warningProvider.SetIconAlignment(this.numericUpDownMRUSize, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericUpDownMRUSize.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.numericUpDownMRUSize, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericUpDownMRUSize.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.numericUpDownMRUSize, ((int)(resources.GetObject("numericUpDownMRUSize.IconPadding"))));
      this._warningProvider.SetIconPadding(this.numericUpDownMRUSize, ((int)(resources.GetObject("numericUpDownMRUSize.IconPadding1"))));
      this.numericUpDownMRUSize.Name = "numericUpDownMRUSize";
      this._toolTip.SetToolTip(this.numericUpDownMRUSize, resources.GetString("numericUpDownMRUSize.ToolTip"));
      this.numericUpDownMRUSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this._errorProvider.SetError(this.label2, resources.GetString("label2.Error"));
      this._warningProvider.SetError(this.label2, resources.GetString("label2.Error1"));
      this._warningProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
      this._warningProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding1"))));
      this.label2.Name = "label2";
      this._toolTip.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
      // 
      // numericUpDownTransparency
      // 
      resources.ApplyResources(this.numericUpDownTransparency, "numericUpDownTransparency");
      this._errorProvider.SetError(this.numericUpDownTransparency, resources.GetString("numericUpDownTransparency.Error"));
      this._warningProvider.SetError(this.numericUpDownTransparency, resources.GetString("numericUpDownTransparency.Error1"));
      this._warningProvider.SetIconAlignment(this.numericUpDownTransparency, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericUpDownTransparency.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.numericUpDownTransparency, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericUpDownTransparency.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.numericUpDownTransparency, ((int)(resources.GetObject("numericUpDownTransparency.IconPadding"))));
      this._warningProvider.SetIconPadding(this.numericUpDownTransparency, ((int)(resources.GetObject("numericUpDownTransparency.IconPadding1"))));
      this.numericUpDownTransparency.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numericUpDownTransparency.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.numericUpDownTransparency.Name = "numericUpDownTransparency";
      this._toolTip.SetToolTip(this.numericUpDownTransparency, resources.GetString("numericUpDownTransparency.ToolTip"));
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this._errorProvider.SetError(this.label1, resources.GetString("label1.Error"));
      this._warningProvider.SetError(this.label1, resources.GetString("label1.Error1"));
      this._warningProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
      this._warningProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding1"))));
      this.label1.Name = "label1";
      this._toolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
      // 
      // numericTextSize
      // 
      resources.ApplyResources(this.numericTextSize, "numericTextSize");
      this._errorProvider.SetError(this.numericTextSize, resources.GetString("numericTextSize.Error"));
      this._warningProvider.SetError(this.numericTextSize, resources.GetString("numericTextSize.Error1"));
      this._warningProvider.SetIconAlignment(this.numericTextSize, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericTextSize.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.numericTextSize, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericTextSize.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.numericTextSize, ((int)(resources.GetObject("numericTextSize.IconPadding"))));
      this._warningProvider.SetIconPadding(this.numericTextSize, ((int)(resources.GetObject("numericTextSize.IconPadding1"))));
      this.numericTextSize.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
      this.numericTextSize.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.numericTextSize.Name = "numericTextSize";
      this._toolTip.SetToolTip(this.numericTextSize, resources.GetString("numericTextSize.ToolTip"));
      this.numericTextSize.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
      // 
      // labelRestarting
      // 
      resources.ApplyResources(this.labelRestarting, "labelRestarting");
      this._errorProvider.SetError(this.labelRestarting, resources.GetString("labelRestarting.Error"));
      this._warningProvider.SetError(this.labelRestarting, resources.GetString("labelRestarting.Error1"));
      this._warningProvider.SetIconAlignment(this.labelRestarting, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelRestarting.IconAlignment"))));
      this._errorProvider.SetIconAlignment(this.labelRestarting, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelRestarting.IconAlignment1"))));
      this._errorProvider.SetIconPadding(this.labelRestarting, ((int)(resources.GetObject("labelRestarting.IconPadding"))));
      this._warningProvider.SetIconPadding(this.labelRestarting, ((int)(resources.GetObject("labelRestarting.IconPadding1"))));
      this.labelRestarting.Name = "labelRestarting";
      this._toolTip.SetToolTip(this.labelRestarting, resources.GetString("labelRestarting.ToolTip"));
      // 
      // FormCommandSearchOptions
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelRestarting);
      this.Controls.Add(this.groupBoxOther);
      this.Controls.Add(this.groupBoxCategories);
      this.Controls.Add(this.brandedTitleBar);
      this.Controls.Add(this.okBtn);
      this.Controls.Add(this.cancelBtn);
      this.Name = "FormCommandSearchOptions";
      this._toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
      this.Load += new System.EventHandler(this.FormCommandSearchOptions_Load);
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
      this.groupBoxCategories.ResumeLayout(false);
      this.groupBoxOther.ResumeLayout(false);
      this.groupBoxOther.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMRUSize)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTransparency)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericTextSize)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
    private System.Windows.Forms.Button okBtn;
    private System.Windows.Forms.Button cancelBtn;
    private Galrono.Windows.Forms.ItemSelect groupSelect;
    private System.Windows.Forms.CheckBox checkBoxClearMRU;
    private System.Windows.Forms.GroupBox groupBoxCategories;
    private System.Windows.Forms.GroupBox groupBoxOther;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown numericTextSize;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.NumericUpDown numericUpDownTransparency;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.NumericUpDown numericUpDownMRUSize;
    private System.Windows.Forms.Label labelRestarting;
    public int CommandSearchPID { get; set; }
  }
}
