namespace Graphing
{
    partial class BinDisplay
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BinDisplay));
            System.Windows.Forms.DataGridViewCellStyle colourCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.DescriptionCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColourCol = new Galrono.Windows.Forms.DataGridViewColorColumn();
            this.SizeCol = new Galrono.Windows.Forms.DataGridViewNumericUpDownColumn();
            this.SymbolCol = new System.Windows.Forms.DataGridViewImageColumn();
            this.TableCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.binFilterContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showDescriptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showColourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showTextureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.binFilterContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            this.dataGrid.AllowUserToOrderColumns = true;
            this.dataGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGrid, "dataGrid");
            this.dataGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DescriptionCol,
            this.ColourCol,
            this.SizeCol,
            this.SymbolCol,
            this.TableCol});
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.VirtualMode = true;
            this.dataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGrid_CellMouseDown);
            this.dataGrid.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dataGrid_CellToolTipTextNeeded);
            this.dataGrid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGrid_CellValueNeeded);
            this.dataGrid.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGrid_CellValuePushed);
            this.dataGrid.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGrid_ColumnHeaderMouseClick);
            this.dataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGrid_DataError);
            this.dataGrid.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGrid_EditingControlShowing);
            this.dataGrid.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dataGrid_RowStateChanged);
            this.dataGrid.RowUnshared += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGrid_RowUnshared);
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
            // 
            // DescriptionCol
            // 
            this.DescriptionCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DescriptionCol.FillWeight = 80F;
            resources.ApplyResources(this.DescriptionCol, "DescriptionCol");
            this.DescriptionCol.Name = "DescriptionCol";
            // 
            // ColourCol
            // 
            this.ColourCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            colourCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColourCol.DefaultCellStyle = colourCellStyle;
            this.ColourCol.FillWeight = 20F;
            resources.ApplyResources(this.ColourCol, "ColourCol");
            this.ColourCol.Name = "ColourCol";
            // 
            // SizeCol
            // 
            this.SizeCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SizeCol.FillWeight = 20F;
            resources.ApplyResources(this.SizeCol, "SizeCol");
            this.SizeCol.Name = "SizeCol";
            // 
            // SymbolCol
            // 
            this.SymbolCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SymbolCol.FillWeight = 20F;
            resources.ApplyResources(this.SymbolCol, "SymbolCol");
            this.SymbolCol.Name = "SymbolCol";
            // 
            // TableCol
            // 
            this.TableCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TableCol.FillWeight = 50F;
            resources.ApplyResources(this.TableCol, "TableCol");
            this.TableCol.Name = "TableCol";
            // 
            // binFilterContextMenu
            // 
            this.binFilterContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showDescriptionToolStripMenuItem,
            this.showColourToolStripMenuItem,
            this.showSizeToolStripMenuItem,
            this.showTextureToolStripMenuItem,
            this.showTableToolStripMenuItem});
            this.binFilterContextMenu.Name = "binFilterContextMenu";
            resources.ApplyResources(this.binFilterContextMenu, "binFilterContextMenu");
            // 
            // showDescriptionToolStripMenuItem
            // 
            this.showDescriptionToolStripMenuItem.Checked = true;
            this.showDescriptionToolStripMenuItem.CheckOnClick = true;
            this.showDescriptionToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showDescriptionToolStripMenuItem.Name = "showDescriptionToolStripMenuItem";
            resources.ApplyResources(this.showDescriptionToolStripMenuItem, "showDescriptionToolStripMenuItem");
            this.showDescriptionToolStripMenuItem.Click += new System.EventHandler(this.showColorColumnToolStripMenuItem_Click);
            // 
            // showColourToolStripMenuItem
            // 
            this.showColourToolStripMenuItem.Checked = true;
            this.showColourToolStripMenuItem.CheckOnClick = true;
            this.showColourToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showColourToolStripMenuItem.Name = "showColourToolStripMenuItem";
            resources.ApplyResources(this.showColourToolStripMenuItem, "showColourToolStripMenuItem");
            this.showColourToolStripMenuItem.Click += new System.EventHandler(this.showColorColumnToolStripMenuItem_Click);
            // 
            // showSizeToolStripMenuItem
            // 
            this.showSizeToolStripMenuItem.Checked = true;
            this.showSizeToolStripMenuItem.CheckOnClick = true;
            this.showSizeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showSizeToolStripMenuItem.Name = "showSizeToolStripMenuItem";
            resources.ApplyResources(this.showSizeToolStripMenuItem, "showSizeToolStripMenuItem");
            this.showSizeToolStripMenuItem.Click += new System.EventHandler(this.showColorColumnToolStripMenuItem_Click);
            // 
            // showTextureToolStripMenuItem
            // 
            this.showTextureToolStripMenuItem.Checked = true;
            this.showTextureToolStripMenuItem.CheckOnClick = true;
            this.showTextureToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showTextureToolStripMenuItem.Name = "showTextureToolStripMenuItem";
            resources.ApplyResources(this.showTextureToolStripMenuItem, "showTextureToolStripMenuItem");
            this.showTextureToolStripMenuItem.Click += new System.EventHandler(this.showColorColumnToolStripMenuItem_Click);
            // 
            // showTableToolStripMenuItem
            // 
            this.showTableToolStripMenuItem.Checked = true;
            this.showTableToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showTableToolStripMenuItem.Name = "showTableToolStripMenuItem";
            resources.ApplyResources(this.showTableToolStripMenuItem, "showTableToolStripMenuItem");
            this.showTableToolStripMenuItem.Click += new System.EventHandler(this.showColorColumnToolStripMenuItem_Click);
            // 
            // BinDisplay
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.dataGrid);
            resources.ApplyResources(this, "$this");
            this.Name = "BinDisplay";
            this.Load += new System.EventHandler(this.BinDisplay_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.binFilterContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.ContextMenuStrip binFilterContextMenu;
        private System.Windows.Forms.ToolStripMenuItem showDescriptionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showColourToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showSizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showTextureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showTableToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescriptionCol;
        private Galrono.Windows.Forms.DataGridViewColorColumn ColourCol;
        private Galrono.Windows.Forms.DataGridViewNumericUpDownColumn SizeCol;
        private System.Windows.Forms.DataGridViewImageColumn SymbolCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn TableCol;
    }
}
