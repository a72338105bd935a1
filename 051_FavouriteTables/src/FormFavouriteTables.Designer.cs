namespace FavouriteTables
{
    partial class FormFavouriteTables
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFavouriteTables));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.dataGridViewTables = new System.Windows.Forms.DataGridView();
            this.ColumnImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonLoadTable = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxView = new System.Windows.Forms.ComboBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageTables = new System.Windows.Forms.TabPage();
            this.tabPageWorkspaces = new System.Windows.Forms.TabPage();
            this.buttonLoadWorkspace = new System.Windows.Forms.Button();
            this.dataGridViewWorkspaces = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageMBXs = new System.Windows.Forms.TabPage();
            this.buttonLoadMBX = new System.Windows.Forms.Button();
            this.dataGridViewMBXs = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTables)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageTables.SuspendLayout();
            this.tabPageWorkspaces.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewWorkspaces)).BeginInit();
            this.tabPageMBXs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMBXs)).BeginInit();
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
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Image = global::FavouriteTables.Properties.Resources.Edit;
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // dataGridViewTables
            // 
            this.dataGridViewTables.AllowUserToAddRows = false;
            this.dataGridViewTables.AllowUserToDeleteRows = false;
            this.dataGridViewTables.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewTables, "dataGridViewTables");
            this.dataGridViewTables.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewTables.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewTables.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewTables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewTables.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnImage,
            this.ColumnName,
            this.ColumnFile});
            this.dataGridViewTables.EnableHeadersVisualStyles = false;
            this.dataGridViewTables.Name = "dataGridViewTables";
            this.dataGridViewTables.ReadOnly = true;
            this.dataGridViewTables.RowHeadersVisible = false;
            this.dataGridViewTables.RowTemplate.Height = 16;
            this.dataGridViewTables.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTables.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTables_CellContentDoubleClick);
            // 
            // ColumnImage
            // 
            this.ColumnImage.DataPropertyName = "FavImage";
            resources.ApplyResources(this.ColumnImage, "ColumnImage");
            this.ColumnImage.Name = "ColumnImage";
            this.ColumnImage.ReadOnly = true;
            this.ColumnImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnName.DataPropertyName = "Description";
            resources.ApplyResources(this.ColumnName, "ColumnName");
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            // 
            // ColumnFile
            // 
            this.ColumnFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnFile.DataPropertyName = "File";
            dataGridViewCellStyle1.NullValue = null;
            this.ColumnFile.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.ColumnFile, "ColumnFile");
            this.ColumnFile.Name = "ColumnFile";
            this.ColumnFile.ReadOnly = true;
            // 
            // buttonLoadTable
            // 
            resources.ApplyResources(this.buttonLoadTable, "buttonLoadTable");
            this.buttonLoadTable.ImageList = this._imageList;
            this.buttonLoadTable.Name = "buttonLoadTable";
            this.buttonLoadTable.UseVisualStyleBackColor = true;
            this.buttonLoadTable.Click += new System.EventHandler(this.buttonLoadTable_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Image = global::FavouriteTables.Properties.Resources.deleteLorrirex;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Image = global::FavouriteTables.Properties.Resources.Add;
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.MapInfo;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = ((System.Drawing.Image)(resources.GetObject("brandedTitleBar.Image")));
            this.brandedTitleBar.ImageWidth = 40;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxView
            // 
            resources.ApplyResources(this.comboBoxView, "comboBoxView");
            this.comboBoxView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxView.FormattingEnabled = true;
            this.comboBoxView.Items.AddRange(new object[] {
            resources.GetString("comboBoxView.Items"),
            resources.GetString("comboBoxView.Items1"),
            resources.GetString("comboBoxView.Items2"),
            resources.GetString("comboBoxView.Items3"),
            resources.GetString("comboBoxView.Items4")});
            this.comboBoxView.Name = "comboBoxView";
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPageTables);
            this.tabControl.Controls.Add(this.tabPageWorkspaces);
            this.tabControl.Controls.Add(this.tabPageMBXs);
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPageTables
            // 
            resources.ApplyResources(this.tabPageTables, "tabPageTables");
            this.tabPageTables.Controls.Add(this.buttonLoadTable);
            this.tabPageTables.Controls.Add(this.dataGridViewTables);
            this.tabPageTables.Controls.Add(this.comboBoxView);
            this.tabPageTables.Controls.Add(this.label1);
            this.tabPageTables.Name = "tabPageTables";
            this.tabPageTables.UseVisualStyleBackColor = true;
            // 
            // tabPageWorkspaces
            // 
            this.tabPageWorkspaces.Controls.Add(this.buttonLoadWorkspace);
            this.tabPageWorkspaces.Controls.Add(this.dataGridViewWorkspaces);
            resources.ApplyResources(this.tabPageWorkspaces, "tabPageWorkspaces");
            this.tabPageWorkspaces.Name = "tabPageWorkspaces";
            this.tabPageWorkspaces.UseVisualStyleBackColor = true;
            // 
            // buttonLoadWorkspace
            // 
            resources.ApplyResources(this.buttonLoadWorkspace, "buttonLoadWorkspace");
            this.buttonLoadWorkspace.Image = global::FavouriteTables.Properties.Resources.OpenWorkspace;
            this.buttonLoadWorkspace.Name = "buttonLoadWorkspace";
            this.buttonLoadWorkspace.UseVisualStyleBackColor = true;
            this.buttonLoadWorkspace.Click += new System.EventHandler(this.buttonLoadWorkspace_Click);
            // 
            // dataGridViewWorkspaces
            // 
            this.dataGridViewWorkspaces.AllowUserToAddRows = false;
            this.dataGridViewWorkspaces.AllowUserToDeleteRows = false;
            this.dataGridViewWorkspaces.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewWorkspaces, "dataGridViewWorkspaces");
            this.dataGridViewWorkspaces.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewWorkspaces.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewWorkspaces.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewWorkspaces.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewWorkspaces.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.dataGridViewWorkspaces.EnableHeadersVisualStyles = false;
            this.dataGridViewWorkspaces.MultiSelect = false;
            this.dataGridViewWorkspaces.Name = "dataGridViewWorkspaces";
            this.dataGridViewWorkspaces.ReadOnly = true;
            this.dataGridViewWorkspaces.RowHeadersVisible = false;
            this.dataGridViewWorkspaces.RowTemplate.Height = 16;
            this.dataGridViewWorkspaces.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewWorkspaces.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewWorkspaces_CellContentDoubleClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Description";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "File";
            dataGridViewCellStyle2.NullValue = null;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // tabPageMBXs
            // 
            this.tabPageMBXs.Controls.Add(this.buttonLoadMBX);
            this.tabPageMBXs.Controls.Add(this.dataGridViewMBXs);
            resources.ApplyResources(this.tabPageMBXs, "tabPageMBXs");
            this.tabPageMBXs.Name = "tabPageMBXs";
            this.tabPageMBXs.UseVisualStyleBackColor = true;
            // 
            // buttonLoadMBX
            // 
            resources.ApplyResources(this.buttonLoadMBX, "buttonLoadMBX");
            this.buttonLoadMBX.Image = global::FavouriteTables.Properties.Resources.FormRunHS;
            this.buttonLoadMBX.Name = "buttonLoadMBX";
            this.buttonLoadMBX.UseVisualStyleBackColor = true;
            this.buttonLoadMBX.Click += new System.EventHandler(this.buttonLoadMBX_Click);
            // 
            // dataGridViewMBXs
            // 
            this.dataGridViewMBXs.AllowUserToAddRows = false;
            this.dataGridViewMBXs.AllowUserToDeleteRows = false;
            this.dataGridViewMBXs.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewMBXs, "dataGridViewMBXs");
            this.dataGridViewMBXs.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewMBXs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewMBXs.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewMBXs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMBXs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.dataGridViewMBXs.EnableHeadersVisualStyles = false;
            this.dataGridViewMBXs.MultiSelect = false;
            this.dataGridViewMBXs.Name = "dataGridViewMBXs";
            this.dataGridViewMBXs.ReadOnly = true;
            this.dataGridViewMBXs.RowHeadersVisible = false;
            this.dataGridViewMBXs.RowTemplate.Height = 16;
            this.dataGridViewMBXs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewMBXs.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMBXs_CellContentDoubleClick);
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Description";
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.DataPropertyName = "File";
            dataGridViewCellStyle3.NullValue = null;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "TableHS.png");
            this.imageList.Images.SetKeyName(1, "OpenWorkspace.png");
            this.imageList.Images.SetKeyName(2, "PlayHS.png");
            // 
            // buttonMoveDown
            // 
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.Image = global::FavouriteTables.Properties.Resources.Next;
            this.buttonMoveDown.Name = "buttonMoveDown";
            this._toolTip.SetToolTip(this.buttonMoveDown, resources.GetString("buttonMoveDown.ToolTip"));
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // buttonMoveUp
            // 
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.Image = global::FavouriteTables.Properties.Resources.previous;
            this.buttonMoveUp.Name = "buttonMoveUp";
            this._toolTip.SetToolTip(this.buttonMoveUp, resources.GetString("buttonMoveUp.ToolTip"));
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // FormFavouriteTables
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonMoveDown);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonMoveUp);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.cancelBtn);
            this.Name = "FormFavouriteTables";
            this.Load += new System.EventHandler(this.FormFavouriteTables_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFavouriteTables_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTables)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageTables.ResumeLayout(false);
            this.tabPageTables.PerformLayout();
            this.tabPageWorkspaces.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewWorkspaces)).EndInit();
            this.tabPageMBXs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMBXs)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.DataGridView dataGridViewTables;
        private System.Windows.Forms.Button buttonLoadTable;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonAdd;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxView;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageTables;
        private System.Windows.Forms.TabPage tabPageWorkspaces;
        private System.Windows.Forms.TabPage tabPageMBXs;
        private System.Windows.Forms.DataGridView dataGridViewWorkspaces;
        private System.Windows.Forms.DataGridView dataGridViewMBXs;
        private System.Windows.Forms.Button buttonLoadWorkspace;
        private System.Windows.Forms.Button buttonLoadMBX;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewImageColumn ColumnImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFile;
        private System.Windows.Forms.Button buttonMoveDown;
        private System.Windows.Forms.Button buttonMoveUp;
    }
}
