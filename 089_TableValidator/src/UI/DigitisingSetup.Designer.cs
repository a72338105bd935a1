namespace TableValidator.UI
{
	partial class DigitisingSetup
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DigitisingSetup ) );
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.gboxTableOptions = new System.Windows.Forms.GroupBox();
			this.lblTableOptionsDirectory = new System.Windows.Forms.Label();
			this.lblTableOptionsProjection = new System.Windows.Forms.Label();
			this.lblTableOptionsTable = new System.Windows.Forms.Label();
			this.cboTableOptionsTable = new System.Windows.Forms.ComboBox();
			this.txtTableOptionsDirectory = new System.Windows.Forms.TextBox();
			this.txtTableOptionsProjection = new System.Windows.Forms.TextBox();
			this.gboxTableFields = new System.Windows.Forms.GroupBox();
			this.cbLogical = new System.Windows.Forms.ComboBox();
			this.cboPicklists = new Galrono.Windows.Forms.PicklistCombo();
			this.cboValues = new System.Windows.Forms.ComboBox();
			this.dgvTableFields = new System.Windows.Forms.DataGridView();
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.ctxClear = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.btnClear = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtTableOptionsTable = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnTableOptionsOpenTable = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			( (System.ComponentModel.ISupportInitialize)( this._errorProvider ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this._warningProvider ) ).BeginInit();
			this.gboxTableOptions.SuspendLayout();
			this.gboxTableFields.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.dgvTableFields ) ).BeginInit();
			this.ctxClear.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "_imageList.ImageStream" ) ) );
			this._imageList.Images.SetKeyName( 0, "" );
			this._imageList.Images.SetKeyName( 1, "" );
			this._imageList.Images.SetKeyName( 2, "FileOpen_16.png" );
			// 
			// gboxTableOptions
			// 
			resources.ApplyResources( this.gboxTableOptions, "gboxTableOptions" );
			this.gboxTableOptions.Controls.Add( this.lblTableOptionsDirectory );
			this.gboxTableOptions.Controls.Add( this.lblTableOptionsProjection );
			this.gboxTableOptions.Controls.Add( this.lblTableOptionsTable );
			this.gboxTableOptions.Controls.Add( this.cboTableOptionsTable );
			this.gboxTableOptions.ForeColor = System.Drawing.SystemColors.ControlText;
			this.gboxTableOptions.Name = "gboxTableOptions";
			this.gboxTableOptions.TabStop = false;
			// 
			// lblTableOptionsDirectory
			// 
			resources.ApplyResources( this.lblTableOptionsDirectory, "lblTableOptionsDirectory" );
			this.lblTableOptionsDirectory.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTableOptionsDirectory.Name = "lblTableOptionsDirectory";
			// 
			// lblTableOptionsProjection
			// 
			resources.ApplyResources( this.lblTableOptionsProjection, "lblTableOptionsProjection" );
			this.lblTableOptionsProjection.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTableOptionsProjection.Name = "lblTableOptionsProjection";
			// 
			// lblTableOptionsTable
			// 
			resources.ApplyResources( this.lblTableOptionsTable, "lblTableOptionsTable" );
			this.lblTableOptionsTable.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblTableOptionsTable.Name = "lblTableOptionsTable";
			// 
			// cboTableOptionsTable
			// 
			resources.ApplyResources( this.cboTableOptionsTable, "cboTableOptionsTable" );
			this.cboTableOptionsTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTableOptionsTable.FormattingEnabled = true;
			this.cboTableOptionsTable.Name = "cboTableOptionsTable";
			this.cboTableOptionsTable.SelectionChangeCommitted += new System.EventHandler( this.cboTableOptionsTable_SelectionChangeCommitted );
			// 
			// txtTableOptionsDirectory
			// 
			resources.ApplyResources( this.txtTableOptionsDirectory, "txtTableOptionsDirectory" );
			this.txtTableOptionsDirectory.Name = "txtTableOptionsDirectory";
			this.txtTableOptionsDirectory.ReadOnly = true;
			// 
			// txtTableOptionsProjection
			// 
			resources.ApplyResources( this.txtTableOptionsProjection, "txtTableOptionsProjection" );
			this.txtTableOptionsProjection.Name = "txtTableOptionsProjection";
			this.txtTableOptionsProjection.ReadOnly = true;
			// 
			// gboxTableFields
			// 
			resources.ApplyResources( this.gboxTableFields, "gboxTableFields" );
			this.gboxTableFields.Controls.Add( this.cbLogical );
			this.gboxTableFields.Controls.Add( this.cboPicklists );
			this.gboxTableFields.Controls.Add( this.cboValues );
			this.gboxTableFields.Controls.Add( this.dgvTableFields );
			this.gboxTableFields.ForeColor = System.Drawing.SystemColors.ControlText;
			this.gboxTableFields.Name = "gboxTableFields";
			this.gboxTableFields.TabStop = false;
			// 
			// cbLogical
			// 
			this.cbLogical.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLogical.FormattingEnabled = true;
			this.cbLogical.Items.AddRange( new object[] {
			resources.GetString( "cbLogical.Items" ),
			resources.GetString( "cbLogical.Items1" )} );
			resources.ApplyResources( this.cbLogical, "cbLogical" );
			this.cbLogical.Name = "cbLogical";
			this.cbLogical.SelectionChangeCommitted += new System.EventHandler( this.cbLogical_SelectionChangeCommitted );
			this.cbLogical.DropDownClosed += new System.EventHandler( this.cbLogical_DropDownClosed );
			// 
			// cboPicklists
			// 
			this.cboPicklists.DataSource = null;
			this.cboPicklists.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cboPicklists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboPicklists.Filter = Galrono.ObjectType.Unknown;
			this.cboPicklists.FormattingEnabled = true;
			resources.ApplyResources( this.cboPicklists, "cboPicklists" );
			this.cboPicklists.Name = "cboPicklists";
			this.cboPicklists.SelectionChangeCommitted += new System.EventHandler( this.cboPicklists_SelectionChangeCommitted );
			this.cboPicklists.DropDownClosed += new System.EventHandler( this.cboPicklists_DropDownClosed );
			// 
			// cboValues
			// 
			this.cboValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboValues.FormattingEnabled = true;
			resources.ApplyResources( this.cboValues, "cboValues" );
			this.cboValues.Name = "cboValues";
			this.cboValues.SelectionChangeCommitted += new System.EventHandler( this.cboValues_SelectionChangeCommitted );
			this.cboValues.DropDownClosed += new System.EventHandler( this.cboValues_DropDownClosed );
			// 
			// dgvTableFields
			// 
			this.dgvTableFields.AllowUserToAddRows = false;
			this.dgvTableFields.AllowUserToDeleteRows = false;
			this.dgvTableFields.AllowUserToResizeRows = false;
			this.dgvTableFields.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dgvTableFields.BackgroundColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvTableFields.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvTableFields.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvTableFields.DefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources( this.dgvTableFields, "dgvTableFields" );
			this.dgvTableFields.Name = "dgvTableFields";
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvTableFields.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvTableFields.RowHeadersVisible = false;
			this.dgvTableFields.RowTemplate.Height = 24;
			this.dgvTableFields.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler( this.dgvTableFields_CellBeginEdit );
			this.dgvTableFields.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler( this.dgvTableFields_CellContentClick );
			this.dgvTableFields.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler( this.dgvTableFields_CellContextMenuStripNeeded );
			this.dgvTableFields.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler( this.dgvTableFields_CellPainting );
			this.dgvTableFields.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler( this.dgvTableFields_DataError );
			this.dgvTableFields.Sorted += new System.EventHandler( this.dgvTableFields_Sorted );
			// 
			// brandedTitleBar
			// 
			this.brandedTitleBar.Branding = ( (Galrono.Windows.Forms.BrandedTitleBar.Brand)( 1 ) );
			resources.ApplyResources( this.brandedTitleBar, "brandedTitleBar" );
			this.brandedTitleBar.Image = global::TableValidator.Properties.Resources.DigitisingSetup;
			this.brandedTitleBar.ImageWidth = 60;
			this.brandedTitleBar.Name = "brandedTitleBar";
			this.brandedTitleBar.ShowHelp = true;
			this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
			// 
			// btnClose
			// 
			resources.ApplyResources( this.btnClose, "btnClose" );
			this.btnClose.Name = "btnClose";
			// 
			// btnSave
			// 
			resources.ApplyResources( this.btnSave, "btnSave" );
			this.btnSave.Name = "btnSave";
			// 
			// ctxClear
			// 
			this.ctxClear.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
			this.btnClear} );
			this.ctxClear.Name = "contextMenuStrip1";
			resources.ApplyResources( this.ctxClear, "ctxClear" );
			// 
			// btnClear
			// 
			this.btnClear.Image = global::TableValidator.Properties.Resources.DELETE_16;
			this.btnClear.Name = "btnClear";
			resources.ApplyResources( this.btnClear, "btnClear" );
			this.btnClear.Click += new System.EventHandler( this.btnClear_Click );
			// 
			// groupBox1
			// 
			resources.ApplyResources( this.groupBox1, "groupBox1" );
			this.groupBox1.Controls.Add( this.txtTableOptionsProjection );
			this.groupBox1.Controls.Add( this.txtTableOptionsDirectory );
			this.groupBox1.Controls.Add( this.txtTableOptionsTable );
			this.groupBox1.Controls.Add( this.label1 );
			this.groupBox1.Controls.Add( this.btnTableOptionsOpenTable );
			this.groupBox1.Controls.Add( this.label2 );
			this.groupBox1.Controls.Add( this.label3 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// txtTableOptionsTable
			// 
			resources.ApplyResources( this.txtTableOptionsTable, "txtTableOptionsTable" );
			this.txtTableOptionsTable.Name = "txtTableOptionsTable";
			this.txtTableOptionsTable.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources( this.label1, "label1" );
			this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label1.Name = "label1";
			// 
			// btnTableOptionsOpenTable
			// 
			resources.ApplyResources( this.btnTableOptionsOpenTable, "btnTableOptionsOpenTable" );
			this.btnTableOptionsOpenTable.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnTableOptionsOpenTable.ImageList = this._imageList;
			this.btnTableOptionsOpenTable.Name = "btnTableOptionsOpenTable";
			this._toolTip.SetToolTip( this.btnTableOptionsOpenTable, resources.GetString( "btnTableOptionsOpenTable.ToolTip" ) );
			this.btnTableOptionsOpenTable.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources( this.label2, "label2" );
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources( this.label3, "label3" );
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Name = "label3";
			// 
			// DigitisingSetup
			// 
			resources.ApplyResources( this, "$this" );
			this.Controls.Add( this.groupBox1 );
			this.Controls.Add( this.btnClose );
			this.Controls.Add( this.btnSave );
			this.Controls.Add( this.brandedTitleBar );
			this.Controls.Add( this.gboxTableFields );
			this.Controls.Add( this.gboxTableOptions );
			this.Name = "DigitisingSetup";
			this.Load += new System.EventHandler( this.DigitisingSetup_Load );
			( (System.ComponentModel.ISupportInitialize)( this._errorProvider ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this._warningProvider ) ).EndInit();
			this.gboxTableOptions.ResumeLayout( false );
			this.gboxTableOptions.PerformLayout();
			this.gboxTableFields.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.dgvTableFields ) ).EndInit();
			this.ctxClear.ResumeLayout( false );
			this.groupBox1.ResumeLayout( false );
			this.groupBox1.PerformLayout();
			this.ResumeLayout( false );
		}

		#endregion

		private System.Windows.Forms.GroupBox gboxTableOptions;
		private System.Windows.Forms.GroupBox gboxTableFields;
		private System.Windows.Forms.TextBox txtTableOptionsDirectory;
		private System.Windows.Forms.TextBox txtTableOptionsProjection;
		private System.Windows.Forms.Label lblTableOptionsDirectory;
		private System.Windows.Forms.Label lblTableOptionsProjection;
		private System.Windows.Forms.Label lblTableOptionsTable;
		private System.Windows.Forms.ComboBox cboTableOptionsTable;
		private System.Windows.Forms.DataGridView dgvTableFields;
		private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.ComboBox cboValues;
		private Galrono.Windows.Forms.PicklistCombo cboPicklists;
		private System.Windows.Forms.ContextMenuStrip ctxClear;
		private System.Windows.Forms.ToolStripMenuItem btnClear;
		private System.Windows.Forms.ComboBox cbLogical;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtTableOptionsTable;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnTableOptionsOpenTable;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
	}
}
