using System;
using System.Windows.Forms;
using System.Drawing;


namespace windowAnimator
{
	partial class WinAnimatorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.GroupBox frameListGroup;
		private System.Windows.Forms.GroupBox framePropertyGroup;
		private System.Windows.Forms.TabPage tabPlayPage;
		private System.Windows.Forms.TabPage tabCreatePage;
		private System.Windows.Forms.CheckBox hideWindowCheck;
		private System.Windows.Forms.Button pauseBtn;
		private System.Windows.Forms.Button stopBtn;
		private System.Windows.Forms.Button playBtn;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox inputFileEdit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button inputFileBtn;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.PictureBox firstBtn;
		private System.Windows.Forms.PictureBox lastBtn;
		private System.Windows.Forms.PictureBox nextBtn;
		private System.Windows.Forms.PictureBox prevBtn;
		private System.Windows.Forms.Timer timerPlayback;
		private System.Windows.Forms.Button captureBtn;
		private Galrono.Windows.Forms.GalronoPictureBox previewPicture;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.SaveFileDialog saveAviFileDialog;
		private System.Windows.Forms.Button exportAVIBtn;
		private System.Windows.Forms.Button showBtn;
        private System.Windows.Forms.Button saveBtn;
        private System.Windows.Forms.DataGridView frameList;
        private System.Windows.Forms.Button deleteBtn;
		private System.Windows.Forms.Button newBtn;
        private DataGridViewTextBoxColumn nameCol;
        private Galrono.Windows.Forms.DataGridViewNumericUpDownColumn timingCol;
		private CheckBox lockSizeCheck;
		private TableLayoutPanel tableLayoutPanel1;
		private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
		private Button buttonNewTableSeries;
		private Button buttonFields;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing && ( components != null ) )
				components.Dispose();
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinAnimatorForm));
            System.Windows.Forms.TabControl tabControl = new System.Windows.Forms.TabControl();
            this.tabCreatePage = new System.Windows.Forms.TabPage();
            this.frameListGroup = new System.Windows.Forms.GroupBox();
            this.buttonFields = new System.Windows.Forms.Button();
            this.buttonNewTableSeries = new System.Windows.Forms.Button();
            this.exportAVIBtn = new System.Windows.Forms.Button();
            this.saveBtn = new System.Windows.Forms.Button();
            this.newBtn = new System.Windows.Forms.Button();
            this.deleteBtn = new System.Windows.Forms.Button();
            this.frameList = new System.Windows.Forms.DataGridView();
            this.nameCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timingCol = new Galrono.Windows.Forms.DataGridViewNumericUpDownColumn();
            this.captureBtn = new System.Windows.Forms.Button();
            this.firstBtn = new System.Windows.Forms.PictureBox();
            this.nextBtn = new System.Windows.Forms.PictureBox();
            this.prevBtn = new System.Windows.Forms.PictureBox();
            this.lastBtn = new System.Windows.Forms.PictureBox();
            this.framePropertyGroup = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.previewPicture = new Galrono.Windows.Forms.GalronoPictureBox();
            this.showBtn = new System.Windows.Forms.Button();
            this.lockSizeCheck = new System.Windows.Forms.CheckBox();
            this.tabPlayPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.playBtn = new System.Windows.Forms.Button();
            this.pauseBtn = new System.Windows.Forms.Button();
            this.stopBtn = new System.Windows.Forms.Button();
            this.hideWindowCheck = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.inputFileEdit = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.inputFileBtn = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.okBtn = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.timerPlayback = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.saveAviFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            tabControl.SuspendLayout();
            this.tabCreatePage.SuspendLayout();
            this.frameListGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.frameList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prevBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastBtn)).BeginInit();
            this.framePropertyGroup.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabPlayPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "_imageList.ImageStream" ) ) );
            this._imageList.Images.SetKeyName( 0, "" );
            this._imageList.Images.SetKeyName( 1, "" );
            // 
            // tabControl
            // 
            resources.ApplyResources( tabControl, "tabControl" );
            tabControl.Controls.Add( this.tabCreatePage );
            tabControl.Controls.Add( this.tabPlayPage );
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            // 
            // tabCreatePage
            // 
            this.tabCreatePage.BackColor = System.Drawing.SystemColors.Control;
            this.tabCreatePage.Controls.Add( this.frameListGroup );
            this.tabCreatePage.Controls.Add( this.framePropertyGroup );
            resources.ApplyResources( this.tabCreatePage, "tabCreatePage" );
            this.tabCreatePage.Name = "tabCreatePage";
            // 
            // frameListGroup
            // 
            resources.ApplyResources( this.frameListGroup, "frameListGroup" );
            this.frameListGroup.Controls.Add( this.buttonFields );
            this.frameListGroup.Controls.Add( this.buttonNewTableSeries );
            this.frameListGroup.Controls.Add( this.exportAVIBtn );
            this.frameListGroup.Controls.Add( this.saveBtn );
            this.frameListGroup.Controls.Add( this.newBtn );
            this.frameListGroup.Controls.Add( this.deleteBtn );
            this.frameListGroup.Controls.Add( this.frameList );
            this.frameListGroup.Controls.Add( this.captureBtn );
            this.frameListGroup.Controls.Add( this.firstBtn );
            this.frameListGroup.Controls.Add( this.nextBtn );
            this.frameListGroup.Controls.Add( this.prevBtn );
            this.frameListGroup.Controls.Add( this.lastBtn );
            this.frameListGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.frameListGroup.Name = "frameListGroup";
            this.frameListGroup.TabStop = false;
            // 
            // buttonFields
            // 
            resources.ApplyResources( this.buttonFields, "buttonFields" );
            this.buttonFields.Name = "buttonFields";
            this._toolTip.SetToolTip( this.buttonFields, resources.GetString( "buttonFields.ToolTip" ) );
            this.buttonFields.Click += new System.EventHandler(this.buttonFields_Click);
            // 
            // buttonNewTableSeries
            // 
            resources.ApplyResources( this.buttonNewTableSeries, "buttonNewTableSeries" );
            this.buttonNewTableSeries.Name = "buttonNewTableSeries";
            this._toolTip.SetToolTip( this.buttonNewTableSeries, resources.GetString( "buttonNewTableSeries.ToolTip" ) );
            this.buttonNewTableSeries.Click += new System.EventHandler(this.buttonNewTableSeries_Click);
            // 
            // exportAVIBtn
            // 
            resources.ApplyResources( this.exportAVIBtn, "exportAVIBtn" );
            this.exportAVIBtn.Name = "exportAVIBtn";
            this._toolTip.SetToolTip( this.exportAVIBtn, resources.GetString( "exportAVIBtn.ToolTip" ) );
            this.exportAVIBtn.Click += new System.EventHandler(this.exportAVIBtn_Click);
            // 
            // saveBtn
            // 
            resources.ApplyResources( this.saveBtn, "saveBtn" );
            this.saveBtn.ImageList = this._imageList;
            this.saveBtn.Name = "saveBtn";
            this._toolTip.SetToolTip( this.saveBtn, resources.GetString( "saveBtn.ToolTip" ) );
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // newBtn
            // 
            resources.ApplyResources( this.newBtn, "newBtn" );
            this.newBtn.Name = "newBtn";
            this._toolTip.SetToolTip( this.newBtn, resources.GetString( "newBtn.ToolTip" ) );
            this.newBtn.Click += new System.EventHandler(this.newBtn_Click);
            // 
            // deleteBtn
            // 
            resources.ApplyResources( this.deleteBtn, "deleteBtn" );
            this.deleteBtn.Name = "deleteBtn";
            this._toolTip.SetToolTip( this.deleteBtn, resources.GetString( "deleteBtn.ToolTip" ) );
            this.deleteBtn.Click += new System.EventHandler(this.deleteBtn_Click);
            // 
            // frameList
            // 
            this.frameList.AllowUserToAddRows = false;
            this.frameList.AllowUserToDeleteRows = false;
            resources.ApplyResources( this.frameList, "frameList" );
            this.frameList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.frameList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.nameCol, this.timingCol });
            this.frameList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.frameList.MultiSelect = false;
            this.frameList.Name = "frameList";
            this.frameList.RowHeadersVisible = false;
            this.frameList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.frameList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.frameList_CellEndEdit);
            this.frameList.CurrentCellChanged += new System.EventHandler(this.frameList_SelectedIndexChanged);
            // 
            // nameCol
            // 
            this.nameCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources( this.nameCol, "nameCol" );
            this.nameCol.Name = "nameCol";
            this.nameCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // timingCol
            // 
            this.timingCol.DecimalPlaces = 1;
            this.timingCol.FillWeight = 60F;
            resources.ApplyResources( this.timingCol, "timingCol" );
            this.timingCol.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.timingCol.Name = "timingCol";
            // 
            // captureBtn
            // 
            resources.ApplyResources( this.captureBtn, "captureBtn" );
            this.captureBtn.Name = "captureBtn";
            this._toolTip.SetToolTip( this.captureBtn, resources.GetString( "captureBtn.ToolTip" ) );
            this.captureBtn.Click += new System.EventHandler(this.captureBtn_Click);
            // 
            // firstBtn
            // 
            resources.ApplyResources( this.firstBtn, "firstBtn" );
            this.firstBtn.Name = "firstBtn";
            this.firstBtn.TabStop = false;
            this._toolTip.SetToolTip( this.firstBtn, resources.GetString( "firstBtn.ToolTip" ) );
            this.firstBtn.Click += new System.EventHandler(this.firstBtn_Click);
            // 
            // nextBtn
            // 
            resources.ApplyResources( this.nextBtn, "nextBtn" );
            this.nextBtn.Name = "nextBtn";
            this.nextBtn.TabStop = false;
            this._toolTip.SetToolTip( this.nextBtn, resources.GetString( "nextBtn.ToolTip" ) );
            this.nextBtn.Click += new System.EventHandler(this.nextBtn_Click);
            // 
            // prevBtn
            // 
            resources.ApplyResources( this.prevBtn, "prevBtn" );
            this.prevBtn.Name = "prevBtn";
            this.prevBtn.TabStop = false;
            this._toolTip.SetToolTip( this.prevBtn, resources.GetString( "prevBtn.ToolTip" ) );
            this.prevBtn.Click += new System.EventHandler(this.prevBtn_Click);
            // 
            // lastBtn
            // 
            resources.ApplyResources( this.lastBtn, "lastBtn" );
            this.lastBtn.Name = "lastBtn";
            this.lastBtn.TabStop = false;
            this._toolTip.SetToolTip( this.lastBtn, resources.GetString( "lastBtn.ToolTip" ) );
            this.lastBtn.Click += new System.EventHandler(this.lastBtn_Click);
            // 
            // framePropertyGroup
            // 
            resources.ApplyResources( this.framePropertyGroup, "framePropertyGroup" );
            this.framePropertyGroup.Controls.Add( this.tableLayoutPanel1 );
            this.framePropertyGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.framePropertyGroup.Name = "framePropertyGroup";
            this.framePropertyGroup.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources( this.tableLayoutPanel1, "tableLayoutPanel1" );
            this.tableLayoutPanel1.Controls.Add( this.previewPicture, 0, 0 );
            this.tableLayoutPanel1.Controls.Add( this.showBtn, 0, 2 );
            this.tableLayoutPanel1.Controls.Add( this.lockSizeCheck, 0, 1 );
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // previewPicture
            // 
            resources.ApplyResources( this.previewPicture, "previewPicture" );
            this.previewPicture.BackColor = System.Drawing.SystemColors.Control;
            this.previewPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.previewPicture.Image = null;
            this.previewPicture.ImageSizeMode = Galrono.Windows.Forms.SizeMode.Unscaled;
            this.previewPicture.Name = "previewPicture";
            this.previewPicture.TabStop = false;
            this.previewPicture.Click += new System.EventHandler(this.previewPicture_Click);
            // 
            // showBtn
            // 
            resources.ApplyResources( this.showBtn, "showBtn" );
            this.showBtn.Name = "showBtn";
            this._toolTip.SetToolTip(this.showBtn, resources.GetString("showBtn.ToolTip"));
            this.showBtn.Click += new System.EventHandler(this.showBtn_Click);
            // 
            // lockSizeCheck
            // 
            resources.ApplyResources( this.lockSizeCheck, "lockSizeCheck" );
            this.lockSizeCheck.Name = "lockSizeCheck";
            this.lockSizeCheck.UseVisualStyleBackColor = true;
            this.lockSizeCheck.CheckedChanged += new System.EventHandler(this.lockSizeCheck_CheckedChanged);
            // 
            // tabPlayPage
            // 
            this.tabPlayPage.BackColor = System.Drawing.SystemColors.Control;
            this.tabPlayPage.Controls.Add( this.groupBox1 );
            this.tabPlayPage.Controls.Add( this.groupBox2 );
            resources.ApplyResources( this.tabPlayPage, "tabPlayPage" );
            this.tabPlayPage.Name = "tabPlayPage";
            // 
            // groupBox1
            // 
            resources.ApplyResources( this.groupBox1, "groupBox1" );
            this.groupBox1.Controls.Add( this.playBtn );
            this.groupBox1.Controls.Add( this.pauseBtn );
            this.groupBox1.Controls.Add( this.stopBtn );
            this.groupBox1.Controls.Add( this.hideWindowCheck );
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // playBtn
            // 
            resources.ApplyResources( this.playBtn, "playBtn" );
            this.playBtn.Name = "playBtn";
            this.playBtn.Click += new System.EventHandler(this.playBtn_Click);
            // 
            // pauseBtn
            // 
            resources.ApplyResources( this.pauseBtn, "pauseBtn" );
            this.pauseBtn.Name = "pauseBtn";
            this.pauseBtn.Click += new System.EventHandler(this.pauseBtn_Click);
            // 
            // stopBtn
            // 
            resources.ApplyResources( this.stopBtn, "stopBtn" );
            this.stopBtn.Name = "stopBtn";
            this.stopBtn.Click += new System.EventHandler(this.stopBtn_Click);
            // 
            // hideWindowCheck
            // 
            resources.ApplyResources( this.hideWindowCheck, "hideWindowCheck" );
            this.hideWindowCheck.Name = "hideWindowCheck";
            // 
            // groupBox2
            // 
            resources.ApplyResources( this.groupBox2, "groupBox2" );
            this.groupBox2.Controls.Add( this.inputFileEdit );
            this.groupBox2.Controls.Add( this.label1 );
            this.groupBox2.Controls.Add( this.inputFileBtn );
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // inputFileEdit
            // 
            resources.ApplyResources( this.inputFileEdit, "inputFileEdit" );
            this.inputFileEdit.Name = "inputFileEdit";
            this.inputFileEdit.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources( this.label1, "label1" );
            this.label1.Name = "label1";
            // 
            // inputFileBtn
            // 
            resources.ApplyResources( this.inputFileBtn, "inputFileBtn" );
            this.inputFileBtn.ImageList = this._imageList;
            this.inputFileBtn.Name = "inputFileBtn";
            this.inputFileBtn.Click += new System.EventHandler(this.inputFileBtn_Click);
            // 
            // progressBar
            // 
            resources.ApplyResources( this.progressBar, "progressBar" );
            this.progressBar.Name = "progressBar";
            // 
            // okBtn
            // 
            resources.ApplyResources( this.okBtn, "okBtn" );
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // openFileDialog
            // 
            resources.ApplyResources( this.openFileDialog, "openFileDialog" );
            // 
            // timerPlayback
            // 
            this.timerPlayback.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "ani";
            resources.ApplyResources( this.saveFileDialog, "saveFileDialog" );
            // 
            // saveAviFileDialog
            // 
            this.saveAviFileDialog.DefaultExt = "avi";
            resources.ApplyResources( this.saveAviFileDialog, "saveAviFileDialog" );
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.MapInfo;
            resources.ApplyResources( this.brandedTitleBar, "brandedTitleBar" );
            this.brandedTitleBar.Image = Resource.Movie;
            this.brandedTitleBar.ImageWidth = 47;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.helpBtn_Click);
            // 
            // WinAnimatorForm
            // 
            resources.ApplyResources( this, "$this" );
            this.Controls.Add( this.brandedTitleBar );
            this.Controls.Add( this.progressBar );
            this.Controls.Add( this.okBtn );
            this.Controls.Add( tabControl );
            this.Name = "WinAnimatorForm";
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            tabControl.ResumeLayout(false);
            this.tabCreatePage.ResumeLayout(false);
            this.frameListGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.frameList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prevBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastBtn)).EndInit();
            this.framePropertyGroup.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabPlayPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
