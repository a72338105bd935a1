namespace ViewDownholeDataIn3D
{
	partial class ViewDownholeDataIn3DForm : global::Galrono.Windows.Forms.UtilityForm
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewDownholeDataIn3DForm));
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.tableListComboBox = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.radioButtonBottom = new System.Windows.Forms.RadioButton();
			this.radioButtonMidpoint = new System.Windows.Forms.RadioButton();
			this.radioButtonTop = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.outputFileEdit = new System.Windows.Forms.TextBox();
			this.fileSelectBtn = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.checkBoxViewIn3D = new System.Windows.Forms.CheckBox();
			this.crtRefresh = new CreateDrillholeCache.CacheRefreshToggleButton();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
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
			this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.MapInfoProDarker;
			resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
			this.brandedTitleBar.Image = global::ViewDownholeDataIn3D.Properties.Resources.Icon;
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
			// tableListComboBox
			// 
			resources.ApplyResources(this.tableListComboBox, "tableListComboBox");
			this.tableListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tableListComboBox.Name = "tableListComboBox";
			this.tableListComboBox.Sorted = true;
			this.tableListComboBox.SelectedIndexChanged += new System.EventHandler(this.tableListComboBox_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.radioButtonBottom);
			this.groupBox1.Controls.Add(this.radioButtonMidpoint);
			this.groupBox1.Controls.Add(this.radioButtonTop);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::ViewDownholeDataIn3D.Properties.Resources.Interval;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// radioButtonBottom
			// 
			resources.ApplyResources(this.radioButtonBottom, "radioButtonBottom");
			this.radioButtonBottom.Name = "radioButtonBottom";
			this.radioButtonBottom.UseVisualStyleBackColor = true;
			this.radioButtonBottom.CheckedChanged += new System.EventHandler(this.radioButtonTop_CheckedChanged);
			// 
			// radioButtonMidpoint
			// 
			resources.ApplyResources(this.radioButtonMidpoint, "radioButtonMidpoint");
			this.radioButtonMidpoint.Checked = true;
			this.radioButtonMidpoint.Name = "radioButtonMidpoint";
			this.radioButtonMidpoint.TabStop = true;
			this.radioButtonMidpoint.UseVisualStyleBackColor = true;
			this.radioButtonMidpoint.CheckedChanged += new System.EventHandler(this.radioButtonTop_CheckedChanged);
			// 
			// radioButtonTop
			// 
			resources.ApplyResources(this.radioButtonTop, "radioButtonTop");
			this.radioButtonTop.Name = "radioButtonTop";
			this.radioButtonTop.UseVisualStyleBackColor = true;
			this.radioButtonTop.CheckedChanged += new System.EventHandler(this.radioButtonTop_CheckedChanged);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.tableListComboBox);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.outputFileEdit);
			this.groupBox3.Controls.Add(this.fileSelectBtn);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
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
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "tab";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// checkBoxViewIn3D
			// 
			resources.ApplyResources(this.checkBoxViewIn3D, "checkBoxViewIn3D");
			this.checkBoxViewIn3D.Checked = true;
			this.checkBoxViewIn3D.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxViewIn3D.Name = "checkBoxViewIn3D";
			this.checkBoxViewIn3D.UseVisualStyleBackColor = true;
			// 
			// crtRefresh
			// 
			resources.ApplyResources(this.crtRefresh, "crtRefresh");
			this.crtRefresh.DrillHoleProject = null;
			this.crtRefresh.Name = "crtRefresh";
			// 
			// ViewDownholeDataIn3DForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.crtRefresh);
			this.Controls.Add(this.checkBoxViewIn3D);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.brandedTitleBar);
			this.Name = "ViewDownholeDataIn3DForm";
			this.Activated += new System.EventHandler(this.ViewDownholeDataIn3DForm_Activated);
			this.Load += new System.EventHandler(this.ViewDownholeDataIn3DForm_Load);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.ComboBox tableListComboBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButtonBottom;
		private System.Windows.Forms.RadioButton radioButtonMidpoint;
		private System.Windows.Forms.RadioButton radioButtonTop;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox outputFileEdit;
		private System.Windows.Forms.Button fileSelectBtn;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.CheckBox checkBoxViewIn3D;
		private CreateDrillholeCache.CacheRefreshToggleButton crtRefresh;
	}
}
