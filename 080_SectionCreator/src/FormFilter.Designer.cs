namespace SectionCreator
{
    partial class FormFilter
    {
        internal Galrono.Windows.Forms.ItemSelect itemSelectEnvelope;
        private System.Windows.Forms.Button buttonPopulateFromMapInfo;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        private void InitializeComponent()
        {
            this.itemSelectEnvelope = new Galrono.Windows.Forms.ItemSelect();
            this.buttonPopulateFromMapInfo = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // itemSelectEnvelope
            // 
            this.itemSelectEnvelope.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.itemSelectEnvelope.Location = new System.Drawing.Point(12, 12);
            this.itemSelectEnvelope.Name = "itemSelectEnvelope";
            this.itemSelectEnvelope.SelectedLabel = "Holes shown";
            this.itemSelectEnvelope.Size = new System.Drawing.Size(400, 250);
            this.itemSelectEnvelope.TabIndex = 0;
            this.itemSelectEnvelope.UnSelectedLabel = "Holes hidden";
            this.itemSelectEnvelope.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectEnvelope_ItemSelected_DoubleClick);
            this.itemSelectEnvelope.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectEnvelope_ItemUnSelected_DoubleClick);
            // 
            // buttonPopulateFromMapInfo
            // 
            this.buttonPopulateFromMapInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonPopulateFromMapInfo.Location = new System.Drawing.Point(12, 272);
            this.buttonPopulateFromMapInfo.Name = "buttonPopulateFromMapInfo";
            this.buttonPopulateFromMapInfo.Size = new System.Drawing.Size(160, 26);
            this.buttonPopulateFromMapInfo.TabIndex = 1;
            this.buttonPopulateFromMapInfo.Text = "Load MapInfo Selection";
            this.buttonPopulateFromMapInfo.Click += new System.EventHandler(this.buttonPopulateFromMapInfo_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(256, 272);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 26);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(337, 272);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 26);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // FormFilter
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(424, 310);
            this.Controls.Add(this.itemSelectEnvelope);
            this.Controls.Add(this.buttonPopulateFromMapInfo);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FormFilter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Filter Holes";
            this.ResumeLayout(false);
        }
    }
}
