namespace TableValidator.UI
{
    partial class SelectTables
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTables));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOpen = new System.Windows.Forms.Button();
            this.dgTables = new System.Windows.Forms.DataGridView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.brandedTitleBar1 = new Galrono.Windows.Forms.BrandedTitleBar();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgTables)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOpen);
            this.panel1.Controls.Add(this.dgTables);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Image = global::TableValidator.Properties.Resources.FileOpen_16;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // dgTables
            // 
            this.dgTables.AllowUserToAddRows = false;
            this.dgTables.AllowUserToDeleteRows = false;
            this.dgTables.AllowUserToResizeColumns = false;
            this.dgTables.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgTables, "dgTables");
            this.dgTables.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgTables.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgTables.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgTables.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            this.dgTables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgTables.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgTables.GridColor = System.Drawing.SystemColors.Control;
            this.dgTables.MultiSelect = false;
            this.dgTables.Name = "dgTables";
            this.dgTables.ReadOnly = true;
            this.dgTables.RowHeadersVisible = false;
            this.dgTables.RowTemplate.Height = 24;
            this.dgTables.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgTables.ShowEditingIcon = false;
            this.dgTables.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgTables_CellClick);
            this.dgTables.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgTables_CellPainting);
            this.dgTables.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dgTables_CellToolTipTextNeeded);
            this.dgTables.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgTables_DataBindingComplete);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // brandedTitleBar1
            // 
            this.brandedTitleBar1.Branding = (Galrono.Windows.Forms.BrandedTitleBar.Brand)1;
            resources.ApplyResources(this.brandedTitleBar1, "brandedTitleBar1");
            this.brandedTitleBar1.Image = global::TableValidator.Properties.Resources.SelectTablesDialog;
            this.brandedTitleBar1.ImageWidth = 36;
            this.brandedTitleBar1.Name = "brandedTitleBar1";
            this.brandedTitleBar1.ShowHelp = true;
            this.brandedTitleBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brandedTitleBar1.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar1.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar1.HelpClick += new System.EventHandler(this.brandedTitleBar1_HelpClick);
            // 
            // SelectTables
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.brandedTitleBar1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectTables";
            this.ShowIcon = false;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgTables)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar1;
        private System.Windows.Forms.DataGridView dgTables;
        private System.Windows.Forms.Button btnOpen;
    }
}
