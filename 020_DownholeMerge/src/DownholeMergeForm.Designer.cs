namespace DownholeMerge
{
	partial class DownholeMergeForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownholeMergeForm));
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.addTableCheck = new System.Windows.Forms.CheckBox();
			this.outputFileEdit = new System.Windows.Forms.TextBox();
			this.fileSelectBtn = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.itemSelect = new Galrono.Windows.Forms.ItemSelect();
			this.label1 = new System.Windows.Forms.Label();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tableListBox = new System.Windows.Forms.CheckedListBox();
			this.progressBar = new Galrono.Windows.Forms.ProgressBar();
			this.backgroundWorkerMerge = new System.ComponentModel.BackgroundWorker();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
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
			this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.MapInfo;
			resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
			this.brandedTitleBar.Image = ((System.Drawing.Image)(resources.GetObject("brandedTitleBar.Image")));
			this.brandedTitleBar.ImageWidth = 60;
			this.brandedTitleBar.Name = "brandedTitleBar";
			this.brandedTitleBar.ShowHelp = true;
			this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
			this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
			// 
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.addTableCheck);
			this.groupBox3.Controls.Add(this.outputFileEdit);
			this.groupBox3.Controls.Add(this.fileSelectBtn);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// addTableCheck
			// 
			resources.ApplyResources(this.addTableCheck, "addTableCheck");
			this.addTableCheck.Name = "addTableCheck";
			// 
			// outputFileEdit
			// 
			resources.ApplyResources(this.outputFileEdit, "outputFileEdit");
			this.outputFileEdit.Name = "outputFileEdit";
			this.outputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.outputFileEdit_Validating);
			// 
			// fileSelectBtn
			// 
			resources.ApplyResources(this.fileSelectBtn, "fileSelectBtn");
			this.fileSelectBtn.ImageList = this.imageList;
			this.fileSelectBtn.Name = "fileSelectBtn";
			this.fileSelectBtn.Click += new System.EventHandler(this.fileSelectBtn_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Silver;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "MI_ICON_SAVE_FILE_16.png");
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "tab";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// itemSelect
			// 
			resources.ApplyResources(this.itemSelect, "itemSelect");
			this.itemSelect.ItemDisplayMember = "";
			this.itemSelect.Name = "itemSelect";
			this.itemSelect.Selected_SelectedItem = null;
			this.itemSelect.SelectedItems = new object[0];
			this.itemSelect.UnSelected_SelectedItem = null;
			this.itemSelect.UnSelectedItems = new object[0];
			this.itemSelect.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelect_ItemSelected_DoubleClick);
			this.itemSelect.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelect_ItemUnSelected_DoubleClick);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.tableListBox);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.itemSelect);
			// 
			// tableListBox
			// 
			resources.ApplyResources(this.tableListBox, "tableListBox");
			this.tableListBox.CheckOnClick = true;
			this.tableListBox.FormattingEnabled = true;
			this.tableListBox.Name = "tableListBox";
			this.tableListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.tableListBox_ItemCheck);
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.IsAborting = true;
			this.progressBar.Name = "progressBar";
			// 
			// backgroundWorkerMerge
			// 
			this.backgroundWorkerMerge.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerMerge_DoWork);
			this.backgroundWorkerMerge.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerMerge_RunWorkerCompleted);
			// 
			// DownholeMergeForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.brandedTitleBar);
			this.Controls.Add(this.progressBar);
			this.Name = "DownholeMergeForm";
			this.Activated += new System.EventHandler(this.DownholeMergeForm_Activated);
			this.Load += new System.EventHandler(this.DownholeMergeForm_Load);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox outputFileEdit;
		private System.Windows.Forms.Button fileSelectBtn;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		public Galrono.Windows.Forms.ItemSelect itemSelect;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.CheckedListBox tableListBox;
		private Galrono.Windows.Forms.ProgressBar progressBar;
		private System.ComponentModel.BackgroundWorker backgroundWorkerMerge;
        private System.Windows.Forms.CheckBox addTableCheck;
	}
}
