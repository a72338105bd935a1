namespace Tenement
{
    partial class FormSelectAppArea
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectAppArea));
            this.labelSTATE = new System.Windows.Forms.Label();
            this.labelSubBlockSelected = new System.Windows.Forms.Label();
            this.labelSubblockLimit = new System.Windows.Forms.Label();
            this.labelAreaSelected = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.labelClick = new System.Windows.Forms.Label();
            this.labelShiftClick = new System.Windows.Forms.Label();
            this.labelCtrlClick = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSTATE
            // 
            this.labelSTATE.AccessibleDescription = null;
            this.labelSTATE.AccessibleName = null;
            resources.ApplyResources(this.labelSTATE, "labelSTATE");
            this.errorProvider1.SetError(this.labelSTATE, resources.GetString("labelSTATE.Error"));
            this.labelSTATE.Font = null;
            this.errorProvider1.SetIconAlignment(this.labelSTATE, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSTATE.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.labelSTATE, ((int)(resources.GetObject("labelSTATE.IconPadding"))));
            this.labelSTATE.Name = "labelSTATE";
            // 
            // labelSubBlockSelected
            // 
            this.labelSubBlockSelected.AccessibleDescription = null;
            this.labelSubBlockSelected.AccessibleName = null;
            resources.ApplyResources(this.labelSubBlockSelected, "labelSubBlockSelected");
            this.errorProvider1.SetError(this.labelSubBlockSelected, resources.GetString("labelSubBlockSelected.Error"));
            this.labelSubBlockSelected.Font = null;
            this.errorProvider1.SetIconAlignment(this.labelSubBlockSelected, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSubBlockSelected.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.labelSubBlockSelected, ((int)(resources.GetObject("labelSubBlockSelected.IconPadding"))));
            this.labelSubBlockSelected.Name = "labelSubBlockSelected";
            // 
            // labelSubblockLimit
            // 
            this.labelSubblockLimit.AccessibleDescription = null;
            this.labelSubblockLimit.AccessibleName = null;
            resources.ApplyResources(this.labelSubblockLimit, "labelSubblockLimit");
            this.errorProvider1.SetError(this.labelSubblockLimit, resources.GetString("labelSubblockLimit.Error"));
            this.labelSubblockLimit.Font = null;
            this.errorProvider1.SetIconAlignment(this.labelSubblockLimit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSubblockLimit.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.labelSubblockLimit, ((int)(resources.GetObject("labelSubblockLimit.IconPadding"))));
            this.labelSubblockLimit.Name = "labelSubblockLimit";
            // 
            // labelAreaSelected
            // 
            this.labelAreaSelected.AccessibleDescription = null;
            this.labelAreaSelected.AccessibleName = null;
            resources.ApplyResources(this.labelAreaSelected, "labelAreaSelected");
            this.errorProvider1.SetError(this.labelAreaSelected, resources.GetString("labelAreaSelected.Error"));
            this.labelAreaSelected.Font = null;
            this.errorProvider1.SetIconAlignment(this.labelAreaSelected, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelAreaSelected.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.labelAreaSelected, ((int)(resources.GetObject("labelAreaSelected.IconPadding"))));
            this.labelAreaSelected.Name = "labelAreaSelected";
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.errorProvider1.SetError(this.buttonCancel, resources.GetString("buttonCancel.Error"));
            this.buttonCancel.Font = null;
            this.errorProvider1.SetIconAlignment(this.buttonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.errorProvider1.SetError(this.buttonOK, resources.GetString("buttonOK.Error"));
            this.buttonOK.Font = null;
            this.errorProvider1.SetIconAlignment(this.buttonOK, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonOK.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.buttonOK, ((int)(resources.GetObject("buttonOK.IconPadding"))));
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.errorProvider1.SetError(this.label1, resources.GetString("label1.Error"));
            this.label1.Font = null;
            this.errorProvider1.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
            this.label1.Name = "label1";
            // 
            // buttonSelect
            // 
            this.buttonSelect.AccessibleDescription = null;
            this.buttonSelect.AccessibleName = null;
            resources.ApplyResources(this.buttonSelect, "buttonSelect");
            this.buttonSelect.BackgroundImage = null;
            this.errorProvider1.SetError(this.buttonSelect, resources.GetString("buttonSelect.Error"));
            this.buttonSelect.Font = null;
            this.errorProvider1.SetIconAlignment(this.buttonSelect, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonSelect.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.buttonSelect, ((int)(resources.GetObject("buttonSelect.IconPadding"))));
            this.buttonSelect.Image = global::Tenement.Properties.Resources.Select;
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.errorProvider1.SetError(this.label7, resources.GetString("label7.Error"));
            this.errorProvider1.SetIconAlignment(this.label7, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label7.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.label7, ((int)(resources.GetObject("label7.IconPadding"))));
            this.label7.Name = "label7";
            // 
            // labelClick
            // 
            this.labelClick.AccessibleDescription = null;
            this.labelClick.AccessibleName = null;
            resources.ApplyResources(this.labelClick, "labelClick");
            this.errorProvider1.SetError(this.labelClick, resources.GetString("labelClick.Error"));
            this.labelClick.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.errorProvider1.SetIconAlignment(this.labelClick, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelClick.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.labelClick, ((int)(resources.GetObject("labelClick.IconPadding"))));
            this.labelClick.Name = "labelClick";
            // 
            // labelShiftClick
            // 
            this.labelShiftClick.AccessibleDescription = null;
            this.labelShiftClick.AccessibleName = null;
            resources.ApplyResources(this.labelShiftClick, "labelShiftClick");
            this.errorProvider1.SetError(this.labelShiftClick, resources.GetString("labelShiftClick.Error"));
            this.labelShiftClick.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.errorProvider1.SetIconAlignment(this.labelShiftClick, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelShiftClick.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.labelShiftClick, ((int)(resources.GetObject("labelShiftClick.IconPadding"))));
            this.labelShiftClick.Name = "labelShiftClick";
            // 
            // labelCtrlClick
            // 
            this.labelCtrlClick.AccessibleDescription = null;
            this.labelCtrlClick.AccessibleName = null;
            resources.ApplyResources(this.labelCtrlClick, "labelCtrlClick");
            this.errorProvider1.SetError(this.labelCtrlClick, resources.GetString("labelCtrlClick.Error"));
            this.labelCtrlClick.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.errorProvider1.SetIconAlignment(this.labelCtrlClick, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelCtrlClick.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.labelCtrlClick, ((int)(resources.GetObject("labelCtrlClick.IconPadding"))));
            this.labelCtrlClick.Name = "labelCtrlClick";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.errorProvider1.SetError(this.label2, resources.GetString("label2.Error"));
            this.errorProvider1.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
            this.label2.Name = "label2";
            // 
            // FormSelectAppArea
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelCtrlClick);
            this.Controls.Add(this.labelShiftClick);
            this.Controls.Add(this.labelClick);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelAreaSelected);
            this.Controls.Add(this.labelSubblockLimit);
            this.Controls.Add(this.labelSubBlockSelected);
            this.Controls.Add(this.labelSTATE);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectAppArea";
            this.Load += new System.EventHandler(this.FormSelectAppArea_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelSTATE;
        private System.Windows.Forms.Label labelSubBlockSelected;
        private System.Windows.Forms.Label labelSubblockLimit;
        private System.Windows.Forms.Label labelAreaSelected;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelClick;
        private System.Windows.Forms.Label labelShiftClick;
        private System.Windows.Forms.Label labelCtrlClick;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label label2;
    }
}
