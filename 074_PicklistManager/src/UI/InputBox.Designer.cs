namespace PicklistManager.UI
{
    partial class InputBox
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBox));
            this.txtRenamePicklist = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblPicklist = new System.Windows.Forms.Label();
            this.lblGroupName = new System.Windows.Forms.Label();
            this.cboGroups = new System.Windows.Forms.ComboBox();
            this.imglistButtons = new System.Windows.Forms.ImageList(this.components);
            this.lblComment = new System.Windows.Forms.Label();
            this.txtComment = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // txtRenamePicklist
            // 
            resources.ApplyResources(this.txtRenamePicklist, "txtRenamePicklist");
            this.txtRenamePicklist.Name = "txtRenamePicklist";
            this.txtRenamePicklist.TextChanged += new System.EventHandler(this.txtRenamePicklist_TextChanged);
            this.txtRenamePicklist.Validating += new System.ComponentModel.CancelEventHandler(this.txtRenamePicklist_Validating);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkRate = 0;
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // lblPicklist
            // 
            resources.ApplyResources(this.lblPicklist, "lblPicklist");
            this.lblPicklist.Name = "lblPicklist";
            // 
            // lblGroupName
            // 
            resources.ApplyResources(this.lblGroupName, "lblGroupName");
            this.lblGroupName.Name = "lblGroupName";
            // 
            // cboGroups
            // 
            this.cboGroups.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cboGroups.FormattingEnabled = true;
            resources.ApplyResources(this.cboGroups, "cboGroups");
            this.cboGroups.Name = "cboGroups";
            // 
            // imglistButtons
            // 
            this.imglistButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglistButtons.ImageStream")));
            this.imglistButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.imglistButtons.Images.SetKeyName(0, "add_16x16_transparent.ico");
            this.imglistButtons.Images.SetKeyName(1, "cancl_16x16_transparent.ico");
            this.imglistButtons.Images.SetKeyName(2, "edit_16x16_transparent.ico");
            this.imglistButtons.Images.SetKeyName(3, "down_16x16.ico");
            this.imglistButtons.Images.SetKeyName(4, "up_16x16.ico");
            this.imglistButtons.Images.SetKeyName(5, "importIcon.png");
            this.imglistButtons.Images.SetKeyName(6, "Append icon.png");
            this.imglistButtons.Images.SetKeyName(7, "ADD_16.png");
            this.imglistButtons.Images.SetKeyName(8, "COPY_16.png");
            this.imglistButtons.Images.SetKeyName(9, "DELETE_16.png");
            this.imglistButtons.Images.SetKeyName(10, "Down_16.png");
            this.imglistButtons.Images.SetKeyName(11, "Edit_16.png");
            this.imglistButtons.Images.SetKeyName(12, "Import_16.png");
            this.imglistButtons.Images.SetKeyName(13, "Up_16.png");
            this.imglistButtons.Images.SetKeyName(14, "MI_ICON_SAVE_FILE_16.png");
            this.imglistButtons.Images.SetKeyName(15, "Create_16.png");
            this.imglistButtons.Images.SetKeyName(16, "RENAME_16.png");
            this.imglistButtons.Images.SetKeyName(17, "ExpandedView");
            this.imglistButtons.Images.SetKeyName(18, "CollapsedView");
            this.imglistButtons.Images.SetKeyName(19, "AddStyle_16.png");
            this.imglistButtons.Images.SetKeyName(20, "DeleteStyle_16.png");
            // 
            // lblComment
            // 
            resources.ApplyResources(this.lblComment, "lblComment");
            this.lblComment.Name = "lblComment";
            // 
            // txtComment
            // 
            resources.ApplyResources(this.txtComment, "txtComment");
            this.txtComment.Name = "txtComment";
            // 
            // InputBox
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.cboGroups);
            this.Controls.Add(this.lblGroupName);
            this.Controls.Add(this.lblPicklist);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtRenamePicklist);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "InputBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtRenamePicklist;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.Label lblPicklist;
        private System.Windows.Forms.ComboBox cboGroups;
        private System.Windows.Forms.ImageList imglistButtons;
        private System.Windows.Forms.Label lblComment;
        private System.Windows.Forms.TextBox txtComment;
    }
}
