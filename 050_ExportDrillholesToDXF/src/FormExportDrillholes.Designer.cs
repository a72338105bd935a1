namespace ExportDrillholesToDXF
{
    partial class FormExportDrillholes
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormExportDrillholes));
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.itemSelectDrillholes = new Galrono.Windows.Forms.ItemSelect();
            this.outputGroupBox = new System.Windows.Forms.GroupBox();
            this.outputFileEdit = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.outputFileBtn = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.crtRefresh = new CreateDrillholeCache.CacheRefreshToggleButton();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.outputGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            this._imageList.Images.SetKeyName(2, "save.png");
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = global::ExportDrillholesToDXF.Properties.Resources.Drillholes;
            this.brandedTitleBar.ImageWidth = 70;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.IsAborting = true;
            this.progressBar.Name = "progressBar";
            // 
            // itemSelectDrillholes
            // 
            resources.ApplyResources(this.itemSelectDrillholes, "itemSelectDrillholes");
            this.itemSelectDrillholes.ItemDisplayMember = "";
            this.itemSelectDrillholes.Name = "itemSelectDrillholes";
            this.itemSelectDrillholes.Selected_SelectedItem = null;
            this.itemSelectDrillholes.SelectedItems = new object[0];
            this.itemSelectDrillholes.UnSelected_SelectedItem = null;
            this.itemSelectDrillholes.UnSelectedItems = new object[0];
            this.itemSelectDrillholes.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectDrillholes_ItemSelected_DoubleClick);
            this.itemSelectDrillholes.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectDrillholes_ItemUnSelected_DoubleClick);
            // 
            // outputGroupBox
            // 
            resources.ApplyResources(this.outputGroupBox, "outputGroupBox");
            this.outputGroupBox.Controls.Add(this.outputFileEdit);
            this.outputGroupBox.Controls.Add(this.label6);
            this.outputGroupBox.Controls.Add(this.outputFileBtn);
            this.outputGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.outputGroupBox.Name = "outputGroupBox";
            this.outputGroupBox.TabStop = false;
            // 
            // outputFileEdit
            // 
            resources.ApplyResources(this.outputFileEdit, "outputFileEdit");
            this.outputFileEdit.Name = "outputFileEdit";
            this.outputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.outputFileEdit_Validating);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // outputFileBtn
            // 
            resources.ApplyResources(this.outputFileBtn, "outputFileBtn");
            this.outputFileBtn.ImageList = this._imageList;
            this.outputFileBtn.Name = "outputFileBtn";
            this.outputFileBtn.Click += new System.EventHandler(this.outputFileBtn_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "dxf";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // crtRefresh
            // 
            resources.ApplyResources(this.crtRefresh, "crtRefresh");
            this.crtRefresh.DrillHoleProject = null;
            this.crtRefresh.Name = "crtRefresh";
            // 
            // FormExportDrillholes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.Controls.Add(this.crtRefresh);
            this.Controls.Add(this.outputGroupBox);
            this.Controls.Add(this.itemSelectDrillholes);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.progressBar);
            this.Name = "FormExportDrillholes";
            this.Load += new System.EventHandler(this.FormExportDrillholes_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.outputGroupBox.ResumeLayout(false);
            this.outputGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonOK;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private Galrono.Windows.Forms.ItemSelect itemSelectDrillholes;
        private System.Windows.Forms.GroupBox outputGroupBox;
        private System.Windows.Forms.TextBox outputFileEdit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button outputFileBtn;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private CreateDrillholeCache.CacheRefreshToggleButton crtRefresh;
    }
}
