using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Galrono.Windows.Forms;
using Galrono;

namespace _3DObjectManager
{
	public class ObjectManagerForm : UtilityForm
	{
		#region Member Fields

		Galrono.Disc3DScenery D3DEngine;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.GroupBox SetupGroupBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox nameFieldList;
		private System.Windows.Forms.ComboBox tableList;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox outputFileEdit;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button fileSelectBtn;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox YFieldCombo;
		private System.Windows.Forms.ComboBox XFieldCombo;
		private System.Windows.Forms.ComboBox ZFieldCombo;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ErrorProvider warningProvider;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Button optionsBtn;
		private System.ComponentModel.IContainer components;

		private String _strTable = "";
		private NumericUpDown heightDefault;
		private NumericUpDown widthDefault;
		private Label label10;
		private ComboBox lineAngleCombo;
		private Label HeightLabel;
		private ComboBox heightCombo;
		private Label WidthLabel;
		private ComboBox widthCombo;
		private NumericUpDown lineAngleDefault;
		private Label label13;
		private NumericUpDown xPosDefault;
		private NumericUpDown yPosDefault;
		private NumericUpDown zPosDefault;
		private Label label7;
		private ComboBox shapeFieldList;
		private ComboBox shapeDefault;
		private String _strPictureDirectory = "Scenery";
		private String _strSearchPattern = "*.png;*.jpg;*.gif;*.jpeg;*.gif;*.bmp";
		private String _strObjLineSegAngleItem = Properties.Resources.ItemLineSegmentAngle;
		private String _strObjLineSegWidthItem = Properties.Resources.ItemLineSegmentWidth;
		private ComboBox pictureDefault;
		private PictureBox defaultPicturePreview;
		private GroupBox groupBox2;
		private GroupBox groupBox3;
		private GroupBox groupBox1;
		private Label label8;
		private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
		private ImageList defaultPictureImageList;
		#endregion

		#region Constructors

		public ObjectManagerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_mapInfo = new MIConnection();
			this.ConnectMapInfo(true);
			this.D3DEngine = new Disc3DScenery(_mapInfo);
		}
		#endregion

		#region Destructors

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectManagerForm));
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.SetupGroupBox = new System.Windows.Forms.GroupBox();
			this.label13 = new System.Windows.Forms.Label();
			this.pictureDefault = new System.Windows.Forms.ComboBox();
			this.shapeDefault = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.shapeFieldList = new System.Windows.Forms.ComboBox();
			this.WidthLabel = new System.Windows.Forms.Label();
			this.widthCombo = new System.Windows.Forms.ComboBox();
			this.HeightLabel = new System.Windows.Forms.Label();
			this.heightCombo = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.nameFieldList = new System.Windows.Forms.ComboBox();
			this.heightDefault = new System.Windows.Forms.NumericUpDown();
			this.widthDefault = new System.Windows.Forms.NumericUpDown();
			this.zPosDefault = new System.Windows.Forms.NumericUpDown();
			this.yPosDefault = new System.Windows.Forms.NumericUpDown();
			this.xPosDefault = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.lineAngleCombo = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.ZFieldCombo = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.YFieldCombo = new System.Windows.Forms.ComboBox();
			this.XFieldCombo = new System.Windows.Forms.ComboBox();
			this.lineAngleDefault = new System.Windows.Forms.NumericUpDown();
			this.tableList = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.defaultPicturePreview = new System.Windows.Forms.PictureBox();
			this.outputFileEdit = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.fileSelectBtn = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.optionsBtn = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.defaultPictureImageList = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			this.SetupGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.heightDefault)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.widthDefault)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.zPosDefault)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yPosDefault)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.xPosDefault)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lineAngleDefault)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.defaultPicturePreview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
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
			// SetupGroupBox
			// 
			resources.ApplyResources(this.SetupGroupBox, "SetupGroupBox");
			this.SetupGroupBox.BackColor = System.Drawing.SystemColors.Control;
			this.SetupGroupBox.Controls.Add(this.label13);
			this.SetupGroupBox.Controls.Add(this.pictureDefault);
			this.SetupGroupBox.Controls.Add(this.shapeDefault);
			this.SetupGroupBox.Controls.Add(this.label7);
			this.SetupGroupBox.Controls.Add(this.shapeFieldList);
			this.SetupGroupBox.Controls.Add(this.WidthLabel);
			this.SetupGroupBox.Controls.Add(this.widthCombo);
			this.SetupGroupBox.Controls.Add(this.HeightLabel);
			this.SetupGroupBox.Controls.Add(this.heightCombo);
			this.SetupGroupBox.Controls.Add(this.label2);
			this.SetupGroupBox.Controls.Add(this.nameFieldList);
			this.SetupGroupBox.Controls.Add(this.heightDefault);
			this.SetupGroupBox.Controls.Add(this.widthDefault);
			this.SetupGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.SetupGroupBox.Name = "SetupGroupBox";
			this.SetupGroupBox.TabStop = false;
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label13.Name = "label13";
			// 
			// pictureDefault
			// 
			resources.ApplyResources(this.pictureDefault, "pictureDefault");
			this.pictureDefault.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.pictureDefault.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.pictureDefault.DropDownWidth = 80;
			this.pictureDefault.Name = "pictureDefault";
			this.pictureDefault.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.pictureDefault_DrawItem);
			this.pictureDefault.DropDown += new System.EventHandler(this.AdjustWidthComboBox_DropDown);
			this.pictureDefault.SelectedIndexChanged += new System.EventHandler(this.pictureDefault_SelectedIndexChanged);
			// 
			// shapeDefault
			// 
			resources.ApplyResources(this.shapeDefault, "shapeDefault");
			this.shapeDefault.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.shapeDefault.Name = "shapeDefault";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// shapeFieldList
			// 
			resources.ApplyResources(this.shapeFieldList, "shapeFieldList");
			this.shapeFieldList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.shapeFieldList.DropDownWidth = 150;
			this.shapeFieldList.Name = "shapeFieldList";
			this.shapeFieldList.SelectedIndexChanged += new System.EventHandler(this.shapeFieldList_SelectedIndexChanged);
			// 
			// WidthLabel
			// 
			resources.ApplyResources(this.WidthLabel, "WidthLabel");
			this.WidthLabel.Name = "WidthLabel";
			// 
			// widthCombo
			// 
			resources.ApplyResources(this.widthCombo, "widthCombo");
			this.widthCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.widthCombo.DropDownWidth = 150;
			this.widthCombo.Name = "widthCombo";
			this.widthCombo.SelectedIndexChanged += new System.EventHandler(this.widthCombo_SelectedIndexChanged);
			// 
			// HeightLabel
			// 
			resources.ApplyResources(this.HeightLabel, "HeightLabel");
			this.HeightLabel.Name = "HeightLabel";
			// 
			// heightCombo
			// 
			resources.ApplyResources(this.heightCombo, "heightCombo");
			this.heightCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.heightCombo.DropDownWidth = 150;
			this.heightCombo.Name = "heightCombo";
			this.heightCombo.SelectedIndexChanged += new System.EventHandler(this.heightCombo_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label2.Click += new System.EventHandler(this.label2_Click);
			// 
			// nameFieldList
			// 
			resources.ApplyResources(this.nameFieldList, "nameFieldList");
			this.nameFieldList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.nameFieldList.DropDownWidth = 150;
			this.nameFieldList.Name = "nameFieldList";
			this.nameFieldList.SelectedIndexChanged += new System.EventHandler(this.nameFieldList_SelectedIndexChanged);
			this.nameFieldList.Validating += new System.ComponentModel.CancelEventHandler(this.ObjectManagerForm_Validating);
			// 
			// heightDefault
			// 
			resources.ApplyResources(this.heightDefault, "heightDefault");
			this.heightDefault.DecimalPlaces = 1;
			this.heightDefault.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.heightDefault.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.heightDefault.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.heightDefault.Name = "heightDefault";
			this.heightDefault.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.heightDefault.ValueChanged += new System.EventHandler(this.heightDefault_ValueChanged);
			// 
			// widthDefault
			// 
			resources.ApplyResources(this.widthDefault, "widthDefault");
			this.widthDefault.DecimalPlaces = 1;
			this.widthDefault.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.widthDefault.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.widthDefault.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.widthDefault.Name = "widthDefault";
			this.widthDefault.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.widthDefault.ValueChanged += new System.EventHandler(this.widthDefault_ValueChanged);
			// 
			// zPosDefault
			// 
			resources.ApplyResources(this.zPosDefault, "zPosDefault");
			this.zPosDefault.DecimalPlaces = 1;
			this.zPosDefault.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.zPosDefault.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			this.zPosDefault.Minimum = new decimal(new int[] {
            10000000,
            0,
            0,
            -2147483648});
			this.zPosDefault.Name = "zPosDefault";
			// 
			// yPosDefault
			// 
			resources.ApplyResources(this.yPosDefault, "yPosDefault");
			this.yPosDefault.DecimalPlaces = 1;
			this.yPosDefault.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.yPosDefault.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.yPosDefault.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
			this.yPosDefault.Name = "yPosDefault";
			// 
			// xPosDefault
			// 
			resources.ApplyResources(this.xPosDefault, "xPosDefault");
			this.xPosDefault.DecimalPlaces = 1;
			this.xPosDefault.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.xPosDefault.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.xPosDefault.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
			this.xPosDefault.Name = "xPosDefault";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// lineAngleCombo
			// 
			resources.ApplyResources(this.lineAngleCombo, "lineAngleCombo");
			this.lineAngleCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lineAngleCombo.DropDownWidth = 150;
			this.lineAngleCombo.Name = "lineAngleCombo";
			this.lineAngleCombo.SelectedIndexChanged += new System.EventHandler(this.lineAngleCombo_SelectedIndexChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// ZFieldCombo
			// 
			resources.ApplyResources(this.ZFieldCombo, "ZFieldCombo");
			this.ZFieldCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ZFieldCombo.DropDownWidth = 150;
			this.ZFieldCombo.Name = "ZFieldCombo";
			this.ZFieldCombo.SelectedIndexChanged += new System.EventHandler(this.ZFieldCombo_SelectedIndexChanged);
			this.ZFieldCombo.Validating += new System.ComponentModel.CancelEventHandler(this.ObjectManagerForm_Validating);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// YFieldCombo
			// 
			resources.ApplyResources(this.YFieldCombo, "YFieldCombo");
			this.YFieldCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.YFieldCombo.DropDownWidth = 150;
			this.YFieldCombo.Name = "YFieldCombo";
			this.YFieldCombo.SelectedIndexChanged += new System.EventHandler(this.YFieldCombo_SelectedIndexChanged);
			this.YFieldCombo.Validating += new System.ComponentModel.CancelEventHandler(this.ObjectManagerForm_Validating);
			// 
			// XFieldCombo
			// 
			resources.ApplyResources(this.XFieldCombo, "XFieldCombo");
			this.XFieldCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.XFieldCombo.DropDownWidth = 150;
			this.XFieldCombo.Name = "XFieldCombo";
			this.XFieldCombo.SelectedIndexChanged += new System.EventHandler(this.XFieldCombo_SelectedIndexChanged);
			this.XFieldCombo.Validating += new System.ComponentModel.CancelEventHandler(this.ObjectManagerForm_Validating);
			// 
			// lineAngleDefault
			// 
			resources.ApplyResources(this.lineAngleDefault, "lineAngleDefault");
			this.lineAngleDefault.DecimalPlaces = 1;
			this.lineAngleDefault.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.lineAngleDefault.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
			this.lineAngleDefault.Name = "lineAngleDefault";
			// 
			// tableList
			// 
			resources.ApplyResources(this.tableList, "tableList");
			this.tableList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.tableList.DropDownWidth = 150;
			this.tableList.Name = "tableList";
			this.tableList.Sorted = true;
			this.tableList.SelectedIndexChanged += new System.EventHandler(this.tableList_SelectedIndexChanged);
			this.tableList.Validating += new System.ComponentModel.CancelEventHandler(this.ObjectManagerForm_Validating);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// defaultPicturePreview
			// 
			resources.ApplyResources(this.defaultPicturePreview, "defaultPicturePreview");
			this.defaultPicturePreview.Name = "defaultPicturePreview";
			this.defaultPicturePreview.TabStop = false;
			// 
			// outputFileEdit
			// 
			resources.ApplyResources(this.outputFileEdit, "outputFileEdit");
			this.outputFileEdit.Name = "outputFileEdit";
			this.outputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.ObjectManagerForm_Validating);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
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
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// optionsBtn
			// 
			resources.ApplyResources(this.optionsBtn, "optionsBtn");
			this.optionsBtn.Name = "optionsBtn";
			this.optionsBtn.Click += new System.EventHandler(this.optionsBtn_Click);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.tableList);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.outputFileEdit);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.fileSelectBtn);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.defaultPicturePreview);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.xPosDefault);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.ZFieldCombo);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.YFieldCombo);
			this.groupBox1.Controls.Add(this.XFieldCombo);
			this.groupBox1.Controls.Add(this.zPosDefault);
			this.groupBox1.Controls.Add(this.yPosDefault);
			this.groupBox1.Controls.Add(this.lineAngleDefault);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.lineAngleCombo);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label8.Name = "label8";
			// 
			// brandedTitleBar
			// 
			this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover3D;
			resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
			this.brandedTitleBar.Image = global::_3DObjectManager.Properties.Resources.tree14;
			this.brandedTitleBar.ImageWidth = 47;
			this.brandedTitleBar.Name = "brandedTitleBar";
			this.brandedTitleBar.ShowHelp = true;
			this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
			this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
			// 
			// toolTip
			// 
			this.toolTip.ShowAlways = true;
			// 
			// warningProvider
			// 
			this.warningProvider.ContainerControl = this;
			resources.ApplyResources(this.warningProvider, "warningProvider");
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "egb";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// defaultPictureImageList
			// 
			this.defaultPictureImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.defaultPictureImageList, "defaultPictureImageList");
			this.defaultPictureImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.brandedTitleBar);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.optionsBtn);
			this.Controls.Add(this.SetupGroupBox);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ObjectManagerForm";
			this.Activated += new System.EventHandler(this.ObjectManagerForm_Activated);
			this.Load += new System.EventHandler(this.ObjectManagerForm_Load);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.SetupGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.heightDefault)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.widthDefault)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.zPosDefault)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yPosDefault)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.xPosDefault)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lineAngleDefault)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.defaultPicturePreview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		#endregion

		#region Private Methods
		private void nameFieldList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool IsDefaultPictureSelected = nameFieldList.SelectedItem as string == Properties.Resources.ItemDefaultValue;
			pictureDefault.Enabled = IsDefaultPictureSelected;
		}

		private void label2_Click(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// Runs on every activation, so tables opened while the dialog was in the background are
		/// picked up.
		/// </summary>
		private void ObjectManagerForm_Activated(object sender, EventArgs e)
		{
			InterfaceHelpers.LoadVectorTablesIntoList(_mapInfo,
				tableList, tableList.Items, true, false);


			if (nameFieldList.Items.Count > 0 && nameFieldList.SelectedIndex < 0)
			{
				nameFieldList.SelectedIndex = 0;
			}

			// Applies only when nothing is selected yet; the fixed indices assume the list order
			// built in tableList_SelectedIndexChanged.
			if (XFieldCombo.Items.Count > 1 && XFieldCombo.SelectedIndex < 0)
			{
				XFieldCombo.SelectedIndex = 1;
			}

			if (YFieldCombo.Items.Count > 2 && YFieldCombo.SelectedIndex < 0)
			{
				YFieldCombo.SelectedIndex = 2;
			}

			if (ZFieldCombo.Items.Count > 2 && ZFieldCombo.SelectedIndex < 0)
			{
				ZFieldCombo.SelectedIndex = 2;
			}
		}

		private void LoadPictureStore()
		{
			try
			{
				string[] SearchPatterns = _strSearchPattern.Split(';');

				pictureDefault.Items.Clear();
				defaultPictureImageList.Images.Clear();

				string scenePath;
				if (Path.IsPathRooted(_strPictureDirectory))
				{
					scenePath = _strPictureDirectory;
				}
				else
				{
					// A relative picture directory is resolved against the application path;
					// UpdatePicture and okButton_Click repeat this rule and must stay in agreement
					// with it.
					scenePath = Path.Combine(this.CurrentApplicationPath, _strPictureDirectory);
				}

				foreach (string searchPattern in SearchPatterns)
				{
					// A file matching more than one pattern is listed once per pattern; "*.gif"
					// appears twice in the pattern list, so GIF files show up twice.
					string[] paths = Directory.GetFiles(scenePath, searchPattern);

					for (int i = 0; i < paths.Length; i++)
					{
						// Items and images are added in step so that an item's index is also its
						// image index in defaultPictureImageList.
						String filename = Path.GetFileName(paths[i]);
						pictureDefault.Items.Add(filename);

						Bitmap img = new Bitmap(paths[i]);
						defaultPictureImageList.Images.Add(img);
					}
				}

				if (pictureDefault.SelectedIndex < 0 && pictureDefault.Items.Count > 0)
				{
					pictureDefault.SelectedIndex = 0;
				}
			}
			catch (Exception Excep)
			{
				this.AlertUser(string.Format(Properties.Resources.ErrorReadingDir_0,
					Excep.Message));
			}
		}

		/// <summary>
		/// Rebuilds every field list for the chosen table. The early return keeps the user's
		/// choices when the same table is picked again, for example when Activated reloads the
		/// table list.
		/// </summary>
		private void tableList_SelectedIndexChanged(object sender, System.EventArgs e)
		{			
			string tableName = tableList.Text;
			// The selection pseudo-table is resolved to its real query name before comparing or
			// reading fields.
			if (tableName == "* Selection *")
			{
				tableName = _mapInfo.GetSelectionName();
			}
			if (_strTable== tableName)
			{
				return;
			}
			_strTable = tableName;
			
			this.toolTip.SetToolTip(tableList,
				String.Format(Properties.Resources.TooltipRecordCount_0,
				_mapInfo.GetTableRowCount(tableName)));

			// Column List
			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName,
				nameFieldList, nameFieldList.Items, 0);

			// Add returns the new item's index, so "default" becomes the initial selection and the
			// picture spinner is enabled.
			nameFieldList.SelectedIndex = nameFieldList.Items.Add(Properties.Resources.ItemDefaultValue);


			this.LoadPictureStore();

			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName,
				this.shapeFieldList, shapeFieldList.Items, 1);

			shapeFieldList.SelectedIndex = shapeFieldList.Items.Add(Properties.Resources.ItemDefaultValue);

			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName,
				XFieldCombo, XFieldCombo.Items, 1);

			// For X and Y, the centre item is appended right after the fields and selected, with
			// the line-segment centre and default values following it.
			XFieldCombo.SelectedIndex = XFieldCombo.Items.Add(Properties.Resources.ItemCenter);
			XFieldCombo.Items.Add(Properties.Resources.ItemCenterLineSegment);
			XFieldCombo.Items.Add(Properties.Resources.ItemDefaultValue);


			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName,
				YFieldCombo, YFieldCombo.Items, 2);

			YFieldCombo.SelectedIndex = YFieldCombo.Items.Add(Properties.Resources.ItemCenter);
			YFieldCombo.Items.Add(Properties.Resources.ItemCenterLineSegment);
			YFieldCombo.Items.Add(Properties.Resources.ItemDefaultValue);


			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName,
				this.ZFieldCombo, ZFieldCombo.Items, 3);

			// Z can come from a grid as well as a field, so grids are appended after the table
			// fields.
			InterfaceHelpers.LoadGridsIntoList(_mapInfo,
				this.ZFieldCombo, ZFieldCombo.Items, false, "blank");

			ZFieldCombo.Items.Add(Properties.Resources.ItemDefaultValue);

			//angle stuff
			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName,
				this.lineAngleCombo, lineAngleCombo.Items, 4);

			lineAngleCombo.Items.Add(this._strObjLineSegAngleItem);


			lineAngleCombo.SelectedIndex = lineAngleCombo.Items.Add(Properties.Resources.ItemDefaultValue);

			//width
			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName,
				this.widthCombo, widthCombo.Items, 4);

			widthCombo.Items.Add(this._strObjLineSegWidthItem);

			widthCombo.SelectedIndex = widthCombo.Items.Add(Properties.Resources.ItemDefaultValue);

			//height
			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, tableName,
				this.heightCombo, heightCombo.Items, 4);

			
			heightCombo.SelectedIndex = heightCombo.Items.Add(Properties.Resources.ItemDefaultValue);

			// Set up the output path definition
			string outputTableName = _mapInfo.GetTablePath(tableName).ToLower();
			// An empty path means the table is a query such as a selection, so the file name is
			// derived from the selection's base table instead.
			if (outputTableName.Length < 1)
			{
				outputTableName = _mapInfo.GetTablePath(_mapInfo.GetSelectionBaseTable()).ToLower();
				outputTableName = outputTableName.Replace(".tab", Properties.Resources.FilenameEndingSelection);
			}
			else
			{
				outputTableName = outputTableName.Replace(".tab", Properties.Resources.FilenameEndingNormal);
			}

			// String.Replace returns a new string, so these two results are discarded and
			// outputTableName is unchanged.
			outputTableName.Replace("*", "");
			outputTableName.Replace(" ", "");
			outputFileEdit.Text = outputTableName;
			// Moving the caret past the end keeps the file name, the end of a long path, visible.
			outputFileEdit.SelectionStart = 999;
		}

		/// <summary>
		/// Each setting passes either the chosen field name or, when "default" is chosen, the
		/// default control's text; the engine receives both kinds through the same properties.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			//egb beginning
			if (!this.IsValid())
			{

				return;
			}

			// Passes the selection's real name because the engine cannot resolve the list
			// placeholder.
			if (tableList.Text == "* Selection *")
			{
				this.D3DEngine.InputTable = _mapInfo.GetSelectionName();
			}
			else
			{
				this.D3DEngine.InputTable = tableList.Text;
			}

			if (nameFieldList.Text == Properties.Resources.ItemDefaultValue)
			{
				this.D3DEngine.NameField = this.pictureDefault.Text;
			}
			else
			{
				this.D3DEngine.NameField = this.nameFieldList.Text;
			}

			if (shapeFieldList.Text == Properties.Resources.ItemDefaultValue)
			{
				D3DEngine.ShapeField = this.shapeDefault.Text;
			}
			else
			{
				this.D3DEngine.ShapeField = this.shapeFieldList.Text;
			}

			
			if (XFieldCombo.Text == Properties.Resources.ItemDefaultValue)
			{
				this.D3DEngine.XField = this.xPosDefault.Text;
			}
			else
			{
				this.D3DEngine.XField = this.XFieldCombo.Text;
			}

			if (YFieldCombo.Text == Properties.Resources.ItemDefaultValue)
			{
				this.D3DEngine.YField = this.yPosDefault.Text;
			}
			else
			{
				this.D3DEngine.YField = this.YFieldCombo.Text;
			}

			if (this.ZFieldCombo.Text == Properties.Resources.ItemDefaultValue)
			{
				this.D3DEngine.ZFieldOrGrid = this.zPosDefault.Text;
			}
			else
			{
				this.D3DEngine.ZFieldOrGrid = this.ZFieldCombo.Text;
			}

			if (this.lineAngleCombo.Text == Properties.Resources.ItemDefaultValue)
			{
				this.D3DEngine.AngleField = this.lineAngleDefault.Text;
			}
			else
			{
				this.D3DEngine.AngleField = this.lineAngleCombo.Text;
			}

			if (this.widthCombo.Text == Properties.Resources.ItemDefaultValue)
			{
				this.D3DEngine.ObjectWidthField = this.widthDefault.Text;
			}
			else
			{
				this.D3DEngine.ObjectWidthField = this.widthCombo.Text;
			}

			if (this.heightCombo.Text == Properties.Resources.ItemDefaultValue)
			{
				this.D3DEngine.ObjectHeightField = this.heightDefault.Text;
			}
			else
			{
				this.D3DEngine.ObjectHeightField = this.heightCombo.Text;
			}

			if (Path.IsPathRooted(_strPictureDirectory))
			{
				this.D3DEngine.SceneryDir = _strPictureDirectory;
			}
			else
			{
				this.D3DEngine.SceneryDir = Path.Combine(
					this.CurrentApplicationPath, _strPictureDirectory);
			}

			this.D3DEngine.OutputTablePath = this.outputFileEdit.Text;
			//egb end


			bool RunWithProgress = true;

			if (RunWithProgress)
			{
				ProgressWindow progWin = new ProgressWindow();
				progWin.Text = Properties.Resources.StatusProgressText;
				// Scenery is built on a pool thread, and the modal progress window blocks this
				// handler until it closes. The viewer calls below depend on the file having been
				// written by then.
				ThreadPool.QueueUserWorkItem(
					new WaitCallback(D3DEngine.Create3DScenery), progWin);
				progWin.ShowDialog();
			}
			else
			{
				D3DEngine.Create3DScenery(null);
			}

			Galrono.Disc3D.ExecuteDiscover3D();
			Galrono.Disc3D.LoadPermEGBFile(outputFileEdit.Text, 1);

		}

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			// Close the Dialog if Cancel is clicked
			this.Close();
		}

		/// <summary>
		/// Marks every empty required control rather than stopping at the first, so all errors show
		/// at once. The output-file error is attached to the browse button, not the text box.
		/// </summary>
		private bool IsValid()
		{
			bool bValid = true;

			if (tableList.Text.Length < 1)
			{
				errorProvider.SetError(tableList, Properties.Resources.ErrorNoTable);
				bValid = false;
			}
			else
			{
				errorProvider.SetError(tableList, "");
			}

			if (nameFieldList.Text.Length < 1)
			{
				errorProvider.SetError(nameFieldList, Properties.Resources.ErrorNoNameField);
				bValid = false;
			}
			else
			{
				errorProvider.SetError(nameFieldList, "");
			}

			if (XFieldCombo.Text.Length < 1)
			{
				errorProvider.SetError(XFieldCombo, Properties.Resources.ErrorNoTopHeight);
				bValid = false;
			}
			else
			{
				errorProvider.SetError(XFieldCombo, "");
			}

			if (YFieldCombo.Text.Length < 1)
			{
				errorProvider.SetError(YFieldCombo, Properties.Resources.ErrorNoBottomHeight);
				bValid = false;
			}
			else
			{
				errorProvider.SetError(YFieldCombo, "");
			}

			if (ZFieldCombo.Text.Length < 1)
			{
				errorProvider.SetError(ZFieldCombo, Properties.Resources.ErrorNoBottomHeight);
				bValid = false;
			}
			else
			{
				errorProvider.SetError(ZFieldCombo, "");
			}

			if (outputFileEdit.Text.Length < 1)
			{
				errorProvider.SetError(fileSelectBtn, Properties.Resources.ErrorNoOutputFile);
				bValid = false;
			}
			else
			{
				errorProvider.SetError(fileSelectBtn, "");
			}

			return bValid;
		}

		/// <summary>
		/// The overwrite warning is only shown when the output path itself has no error, so the two
		/// markers never appear on the button together.
		/// </summary>
		private void ObjectManagerForm_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.IsValid();
			if (errorProvider.GetError(fileSelectBtn) == "")
			{
				if (File.Exists(outputFileEdit.Text))
				{
					warningProvider.SetError(fileSelectBtn,
						Properties.Resources.ErrorFileExists);
				}
				else
				{
					warningProvider.SetError(fileSelectBtn, "");
				}
			}
			else
			{
				warningProvider.SetError(fileSelectBtn, "");
			}
		}

		private void optionsBtn_Click(object sender, System.EventArgs e)
		{
			OptionsForm dlg = new OptionsForm();
			dlg._mapInfo = _mapInfo;
			dlg.directoriesEdit.Text = _strPictureDirectory;

			// The new directory only takes effect the next time a table is chosen and
			// LoadPictureStore runs.
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				_strPictureDirectory = dlg.directoriesEdit.Text;
			}
		}

		#endregion

		private void ObjectManagerForm_Load(object sender, System.EventArgs e)
		{
			shapeDefault.Items.Add("Plane");
			shapeDefault.Items.Add("Cross");
			shapeDefault.Items.Add("Box");
			// Selecting index 0 requires the items added above, so they must be added before this
			// line.
			shapeDefault.SelectedIndex = 0;
		}

		/// <summary>
		/// Abort callback required by GetThumbnailImage; returning false never cancels.
		/// </summary>
		public bool ThumbnailCallback()
		{
			return false;
		}
		private void pictureDefault_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdatePicture();
		}

		private void UpdatePicture()
		{
			String scenePath;
			if (Path.IsPathRooted(_strPictureDirectory))
			{
				scenePath = _strPictureDirectory;
			}
			else
			{
				scenePath = Path.Combine(this.CurrentApplicationPath, _strPictureDirectory);
			}
			// SelectedItem is null when the list is empty, so the path is just the directory and
			// File.Exists fails, hiding the preview.
			String imgPath = scenePath + Path.DirectorySeparatorChar + (string)pictureDefault.SelectedItem;
			if (File.Exists(imgPath))
			{
				int maxHeight = defaultPicturePreview.Height;
				int maxWidth = defaultPicturePreview.Width;

				double ratios = (double)maxHeight / (double)maxWidth;
				// Aspect ratio of the default object, height over width; both spinners have a
				// minimum of 1, so there is no division by zero.
				double Ratio = (double)(double)heightDefault.Value / (double)(double)widthDefault.Value;

				int newHeight, newWidth;

				Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
				defaultPicturePreview.Visible = true;

				Bitmap img = new Bitmap(imgPath);

				// Fit the preview to the object's shape: a taller object fills the box height, a
				// wider one fills its width. With a 100x100 box and height 50, width 25 (ratio 2),
				// height is 100 and width 50.
				if (Ratio > ratios)
				{
					newHeight = maxHeight;
					newWidth = (int)(maxHeight / Ratio);

				}
				else
				{
					newHeight = (int)(maxWidth * Ratio);
					newWidth = maxWidth;
				}

				// A very flat or very tall ratio can truncate one side to 0, and GetThumbnailImage
				// cannot build a zero-sized image, so the full box is used instead.
				if (newHeight == 0 || newWidth == 0)
				{
					newHeight = maxHeight;
					newWidth = maxWidth;
				}

				// Each call allocates a new bitmap and thumbnail; the earlier preview image is
				// replaced, not disposed, here.
				Image image = img.GetThumbnailImage(newWidth, newHeight, myCallback, IntPtr.Zero);				
				defaultPicturePreview.Image = image;
			}
			else
			{
				defaultPicturePreview.Visible = false;
			}
		}
		private void shapeFieldList_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isDefaultSelected = this.shapeFieldList.SelectedItem as string == Properties.Resources.ItemDefaultValue;
			shapeDefault.Enabled = isDefaultSelected;
		}

		private void XFieldCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isDefaultSelected = this.XFieldCombo.SelectedItem as string == Properties.Resources.ItemDefaultValue;
			xPosDefault.Enabled = isDefaultSelected;
		}

		private void YFieldCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isDefaultSelected = this.YFieldCombo.SelectedItem as string == Properties.Resources.ItemDefaultValue;
			yPosDefault.Enabled = isDefaultSelected;
		}

		private void ZFieldCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isDefaultSelected = this.ZFieldCombo.SelectedItem as string == Properties.Resources.ItemDefaultValue;
			zPosDefault.Enabled = isDefaultSelected;
		}

		private void lineAngleCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isDefaultSelected = this.lineAngleCombo.SelectedItem as string == Properties.Resources.ItemDefaultValue;
			lineAngleDefault.Enabled = isDefaultSelected;
		}


		private void widthCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isDefaultSelected = this.widthCombo.SelectedItem as string == Properties.Resources.ItemDefaultValue;
			widthDefault.Enabled = isDefaultSelected;
		}

		private void heightCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isDefaultSelected = this.heightCombo.SelectedItem as string == Properties.Resources.ItemDefaultValue;
			heightDefault.Enabled = isDefaultSelected;
		}

		private void heightDefault_ValueChanged(object sender, EventArgs e)
		{
			this.UpdatePicture();
		}

		private void widthDefault_ValueChanged(object sender, EventArgs e)
		{
			this.UpdatePicture();			
		}

		private void AdjustWidthComboBox_DropDown(object sender, System.EventArgs e)
		{
			// The image width is passed so the widened drop-down leaves room for the thumbnail
			// drawn in front of each name.
			InterfaceHelpers.SetComboBoxWidthToLongestItem((ComboBox)sender, defaultPictureImageList.ImageSize.Width);
		}

		private void pictureDefault_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				// The image index matches the item index only because LoadPictureStore adds one
				// item and one image per file, in the same order.
				defaultPictureImageList.Draw(e.Graphics, e.Bounds.X + 1, e.Bounds.Y, e.Index);

				// Text is drawn to the right of the thumbnail, offset by the image list's width so
				// the two do not overlap.
				e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), this.Font,
							new SolidBrush(e.ForeColor), e.Bounds.X + defaultPictureImageList.ImageSize.Width, e.Bounds.Y);
			}
			e.DrawFocusRectangle();
		}

		private void fileSelectBtn_Click(object sender, EventArgs e)
		{
			// GetDirectoryName throws on malformed paths; the fallback just passes the raw text as
			// the file name.
			try
			{
				saveFileDialog.InitialDirectory = Path.GetDirectoryName(outputFileEdit.Text);
				saveFileDialog.FileName = Path.GetFileNameWithoutExtension(outputFileEdit.Text);
			}
			catch
			{
				saveFileDialog.FileName = outputFileEdit.Text;
			}

			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				outputFileEdit.Text = saveFileDialog.FileName;
				outputFileEdit.SelectionStart = outputFileEdit.Text.Length;
			}
		}

		/// <summary>
		/// Handle the Help Button Click event
		/// </summary>
		private void brandedTitleBar_HelpClick(object sender, EventArgs e)
		{
			Help.ShowHelp(this, _mapInfo.HelpPath3D(), HelpNavigator.TopicId, "601089");
		}
	}
}
