namespace PicklistManager.UI
{
    partial class frmImport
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImport));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pbMobPicklist = new System.Windows.Forms.PictureBox();
            this.lblMobilePicklist = new System.Windows.Forms.Label();
            this.optMobilePicklist = new System.Windows.Forms.RadioButton();
            this.pbMobStyle = new System.Windows.Forms.PictureBox();
            this.lblMobileStyles = new System.Windows.Forms.Label();
            this.optTypeMobStyle = new System.Windows.Forms.RadioButton();
            this.pbThematic = new System.Windows.Forms.PictureBox();
            this.lblThematic = new System.Windows.Forms.Label();
            this.optTypeThematic = new System.Windows.Forms.RadioButton();
            this.picTypeTab = new System.Windows.Forms.PictureBox();
            this.picTypeLeg = new System.Windows.Forms.PictureBox();
            this.picTypeGeoStyles = new System.Windows.Forms.PictureBox();
            this.picTypeColourMap = new System.Windows.Forms.PictureBox();
            this.lblTypeLeg = new System.Windows.Forms.Label();
            this.lblTypeTab = new System.Windows.Forms.Label();
            this.lblTypeGeoStyles = new System.Windows.Forms.Label();
            this.lblTypeColourMap = new System.Windows.Forms.Label();
            this.optTypeLeg = new System.Windows.Forms.RadioButton();
            this.optTypeTab = new System.Windows.Forms.RadioButton();
            this.optTypeGeoStyles = new System.Windows.Forms.RadioButton();
            this.optTypeColourMap = new System.Windows.Forms.RadioButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.bntOK = new System.Windows.Forms.Button();
            this.bntCancel = new System.Windows.Forms.Button();
            this.brandedTitleBar1 = new Galrono.Windows.Forms.BrandedTitleBar();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbMobPicklist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMobStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbThematic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTypeTab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTypeLeg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTypeGeoStyles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTypeColourMap)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.pbMobPicklist);
            this.groupBox1.Controls.Add(this.lblMobilePicklist);
            this.groupBox1.Controls.Add(this.optMobilePicklist);
            this.groupBox1.Controls.Add(this.pbMobStyle);
            this.groupBox1.Controls.Add(this.lblMobileStyles);
            this.groupBox1.Controls.Add(this.optTypeMobStyle);
            this.groupBox1.Controls.Add(this.pbThematic);
            this.groupBox1.Controls.Add(this.lblThematic);
            this.groupBox1.Controls.Add(this.optTypeThematic);
            this.groupBox1.Controls.Add(this.picTypeTab);
            this.groupBox1.Controls.Add(this.picTypeLeg);
            this.groupBox1.Controls.Add(this.picTypeGeoStyles);
            this.groupBox1.Controls.Add(this.picTypeColourMap);
            this.groupBox1.Controls.Add(this.lblTypeLeg);
            this.groupBox1.Controls.Add(this.lblTypeTab);
            this.groupBox1.Controls.Add(this.lblTypeGeoStyles);
            this.groupBox1.Controls.Add(this.lblTypeColourMap);
            this.groupBox1.Controls.Add(this.optTypeLeg);
            this.groupBox1.Controls.Add(this.optTypeTab);
            this.groupBox1.Controls.Add(this.optTypeGeoStyles);
            this.groupBox1.Controls.Add(this.optTypeColourMap);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pbMobPicklist
            // 
            resources.ApplyResources(this.pbMobPicklist, "pbMobPicklist");
            this.pbMobPicklist.Name = "pbMobPicklist";
            this.pbMobPicklist.TabStop = false;
            // 
            // lblMobilePicklist
            // 
            resources.ApplyResources(this.lblMobilePicklist, "lblMobilePicklist");
            this.lblMobilePicklist.Name = "lblMobilePicklist";
            // 
            // optMobilePicklist
            // 
            resources.ApplyResources(this.optMobilePicklist, "optMobilePicklist");
            this.optMobilePicklist.Name = "optMobilePicklist";
            this.optMobilePicklist.UseVisualStyleBackColor = true;
            // 
            // pbMobStyle
            // 
            resources.ApplyResources(this.pbMobStyle, "pbMobStyle");
            this.pbMobStyle.Name = "pbMobStyle";
            this.pbMobStyle.TabStop = false;
            // 
            // lblMobileStyles
            // 
            resources.ApplyResources(this.lblMobileStyles, "lblMobileStyles");
            this.lblMobileStyles.Name = "lblMobileStyles";
            this.lblMobileStyles.Click += new System.EventHandler(this.lblMobileStyles_Click);
            // 
            // optTypeMobStyle
            // 
            resources.ApplyResources(this.optTypeMobStyle, "optTypeMobStyle");
            this.optTypeMobStyle.Name = "optTypeMobStyle";
            this.optTypeMobStyle.UseVisualStyleBackColor = true;
            // 
            // pbThematic
            // 
            this.pbThematic.Image = global::PicklistManager.Properties.Resources.ThematicMapLayer_16;
            resources.ApplyResources(this.pbThematic, "pbThematic");
            this.pbThematic.Name = "pbThematic";
            this.pbThematic.TabStop = false;
            this.pbThematic.Click += new System.EventHandler(this.SelectThematicMap);
            // 
            // lblThematic
            // 
            resources.ApplyResources(this.lblThematic, "lblThematic");
            this.lblThematic.Name = "lblThematic";
            this.lblThematic.Click += new System.EventHandler(this.SelectThematicMap);
            // 
            // optTypeThematic
            // 
            resources.ApplyResources(this.optTypeThematic, "optTypeThematic");
            this.optTypeThematic.Name = "optTypeThematic";
            this.optTypeThematic.UseVisualStyleBackColor = true;
            // 
            // picTypeTab
            // 
            this.picTypeTab.Image = global::PicklistManager.Properties.Resources.MI_32;
            resources.ApplyResources(this.picTypeTab, "picTypeTab");
            this.picTypeTab.Name = "picTypeTab";
            this.picTypeTab.TabStop = false;
            // 
            // picTypeLeg
            // 
            this.picTypeLeg.Image = global::PicklistManager.Properties.Resources.Legend_editor_16;
            resources.ApplyResources(this.picTypeLeg, "picTypeLeg");
            this.picTypeLeg.Name = "picTypeLeg";
            this.picTypeLeg.TabStop = false;
            // 
            // picTypeGeoStyles
            // 
            this.picTypeGeoStyles.Image = global::PicklistManager.Properties.Resources.STYLES18;
            resources.ApplyResources(this.picTypeGeoStyles, "picTypeGeoStyles");
            this.picTypeGeoStyles.Name = "picTypeGeoStyles";
            this.picTypeGeoStyles.TabStop = false;
            // 
            // picTypeColourMap
            // 
            this.picTypeColourMap.Image = global::PicklistManager.Properties.Resources.MI_ICON_NEW_MAPPER_16;
            resources.ApplyResources(this.picTypeColourMap, "picTypeColourMap");
            this.picTypeColourMap.Name = "picTypeColourMap";
            this.picTypeColourMap.TabStop = false;
            // 
            // lblTypeLeg
            // 
            resources.ApplyResources(this.lblTypeLeg, "lblTypeLeg");
            this.lblTypeLeg.Name = "lblTypeLeg";
            // 
            // lblTypeTab
            // 
            resources.ApplyResources(this.lblTypeTab, "lblTypeTab");
            this.lblTypeTab.Name = "lblTypeTab";
            // 
            // lblTypeGeoStyles
            // 
            resources.ApplyResources(this.lblTypeGeoStyles, "lblTypeGeoStyles");
            this.lblTypeGeoStyles.Name = "lblTypeGeoStyles";
            // 
            // lblTypeColourMap
            // 
            resources.ApplyResources(this.lblTypeColourMap, "lblTypeColourMap");
            this.lblTypeColourMap.Name = "lblTypeColourMap";
            // 
            // optTypeLeg
            // 
            resources.ApplyResources(this.optTypeLeg, "optTypeLeg");
            this.optTypeLeg.Name = "optTypeLeg";
            this.optTypeLeg.UseVisualStyleBackColor = true;
            // 
            // optTypeTab
            // 
            resources.ApplyResources(this.optTypeTab, "optTypeTab");
            this.optTypeTab.Checked = true;
            this.optTypeTab.Name = "optTypeTab";
            this.optTypeTab.TabStop = true;
            this.optTypeTab.UseVisualStyleBackColor = true;
            // 
            // optTypeGeoStyles
            // 
            resources.ApplyResources(this.optTypeGeoStyles, "optTypeGeoStyles");
            this.optTypeGeoStyles.Name = "optTypeGeoStyles";
            this.optTypeGeoStyles.UseVisualStyleBackColor = true;
            // 
            // optTypeColourMap
            // 
            resources.ApplyResources(this.optTypeColourMap, "optTypeColourMap");
            this.optTypeColourMap.Name = "optTypeColourMap";
            this.optTypeColourMap.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Legend editor 16.bmp");
            this.imageList1.Images.SetKeyName(1, "MI_16.bmp");
            this.imageList1.Images.SetKeyName(2, "MI_ICON_NEW_MAPPER_16.png");
            this.imageList1.Images.SetKeyName(3, "STYLES16.jpg");
            this.imageList1.Images.SetKeyName(4, "ThematicMapLayer_16.png");
            // 
            // bntOK
            // 
            resources.ApplyResources(this.bntOK, "bntOK");
            this.bntOK.Name = "bntOK";
            this.bntOK.UseVisualStyleBackColor = true;
            this.bntOK.Click += new System.EventHandler(this.bntOK_Click);
            // 
            // bntCancel
            // 
            resources.ApplyResources(this.bntCancel, "bntCancel");
            this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.UseVisualStyleBackColor = true;
            // 
            // brandedTitleBar1
            // 
            resources.ApplyResources(this.brandedTitleBar1, "brandedTitleBar1");
            this.brandedTitleBar1.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            this.brandedTitleBar1.Image = ((System.Drawing.Image)(resources.GetObject("brandedTitleBar1.Image")));
            this.brandedTitleBar1.ImageWidth = 47;
            this.brandedTitleBar1.Name = "brandedTitleBar1";
            this.brandedTitleBar1.ShowHelp = false;
            this.brandedTitleBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar1.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar1.TextHaloColor = System.Drawing.Color.Transparent;
            // 
            // frmImport
            // 
            this.AcceptButton = this.bntOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bntCancel;
            this.Controls.Add(this.brandedTitleBar1);
            this.Controls.Add(this.bntCancel);
            this.Controls.Add(this.bntOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmImport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbMobPicklist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMobStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbThematic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTypeTab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTypeLeg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTypeGeoStyles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTypeColourMap)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bntOK;
        private System.Windows.Forms.Button bntCancel;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.PictureBox picTypeTab;
        private System.Windows.Forms.PictureBox picTypeLeg;
        private System.Windows.Forms.PictureBox picTypeGeoStyles;
        private System.Windows.Forms.PictureBox picTypeColourMap;
        private System.Windows.Forms.Label lblTypeLeg;
        private System.Windows.Forms.Label lblTypeTab;
        private System.Windows.Forms.Label lblTypeGeoStyles;
        private System.Windows.Forms.Label lblTypeColourMap;
        private System.Windows.Forms.RadioButton optTypeLeg;
        private System.Windows.Forms.RadioButton optTypeTab;
        private System.Windows.Forms.RadioButton optTypeGeoStyles;
        private System.Windows.Forms.RadioButton optTypeColourMap;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar1;
        private System.Windows.Forms.PictureBox pbThematic;
        private System.Windows.Forms.Label lblThematic;
        private System.Windows.Forms.RadioButton optTypeThematic;
        private System.Windows.Forms.PictureBox pbMobStyle;
        private System.Windows.Forms.Label lblMobileStyles;
        private System.Windows.Forms.RadioButton optTypeMobStyle;
        private System.Windows.Forms.PictureBox pbMobPicklist;
        private System.Windows.Forms.Label lblMobilePicklist;
        private System.Windows.Forms.RadioButton optMobilePicklist;
    }
}
