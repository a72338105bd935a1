namespace DrillholeValidation
{
    partial class FormFilter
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFilter));
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonAutoFix = new System.Windows.Forms.Button();
            this.buttonPopulateFromMapInfo = new System.Windows.Forms.Button();
            this.itemSelectCollars = new Galrono.Windows.Forms.ItemSelect();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            // 
            // buttonAutoFix
            // 
            resources.ApplyResources(this.buttonAutoFix, "buttonAutoFix");
            this.buttonAutoFix.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAutoFix.Name = "buttonAutoFix";
            // 
            // buttonPopulateFromMapInfo
            // 
            resources.ApplyResources(this.buttonPopulateFromMapInfo, "buttonPopulateFromMapInfo");
            this.buttonPopulateFromMapInfo.Image = global::DrillholeValidation.Properties.Resources.SelectFromMapInfo;
            this.buttonPopulateFromMapInfo.MinimumSize = new System.Drawing.Size(199, 27);
            this.buttonPopulateFromMapInfo.Name = "buttonPopulateFromMapInfo";
            this.buttonPopulateFromMapInfo.UseVisualStyleBackColor = true;
            this.buttonPopulateFromMapInfo.Click += new System.EventHandler(this.buttonPopulateFromMapInfo_Click);
            // 
            // itemSelectCollars
            // 
            resources.ApplyResources(this.itemSelectCollars, "itemSelectCollars");
            this.itemSelectCollars.ItemDisplayMember = "";
            this.itemSelectCollars.Name = "itemSelectCollars";
            this.itemSelectCollars.Selected_SelectedItem = null;
            this.itemSelectCollars.SelectedItems = new object[0];
            this.itemSelectCollars.UnSelected_SelectedItem = null;
            this.itemSelectCollars.UnSelectedItems = new object[0];
            this.itemSelectCollars.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectCollars_ItemSelected_DoubleClick);
            this.itemSelectCollars.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectCollars_ItemUnSelected_DoubleClick);
            // 
            // FormFilter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonPopulateFromMapInfo);
            this.Controls.Add(this.itemSelectCollars);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonAutoFix);
            this.Name = "FormFilter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.FormFilter_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private Galrono.Windows.Forms.ItemSelect itemSelectCollars;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonAutoFix;
        private System.Windows.Forms.Button buttonPopulateFromMapInfo;
    }
}
