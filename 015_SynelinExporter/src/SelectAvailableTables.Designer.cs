namespace SynelinExporter
{
    partial class SelectAvailableTables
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstAvailableTables = new System.Windows.Forms.ListBox();
            this.lstSelectedTables = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnUnselect = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnUnselectAll = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.txtSelectedTables = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstAvailableTables
            // 
            this.lstAvailableTables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstAvailableTables.FormattingEnabled = true;
            this.lstAvailableTables.Location = new System.Drawing.Point(3, 23);
            this.lstAvailableTables.Name = "lstAvailableTables";
            this.lstAvailableTables.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstAvailableTables.Size = new System.Drawing.Size(259, 448);
            this.lstAvailableTables.Sorted = true;
            this.lstAvailableTables.TabIndex = 0;
            // 
            // lstSelectedTables
            // 
            this.lstSelectedTables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstSelectedTables.FormattingEnabled = true;
            this.lstSelectedTables.Location = new System.Drawing.Point(368, 23);
            this.lstSelectedTables.Name = "lstSelectedTables";
            this.lstSelectedTables.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstSelectedTables.Size = new System.Drawing.Size(259, 448);
            this.lstSelectedTables.Sorted = true;
            this.lstSelectedTables.TabIndex = 1;
            this.lstSelectedTables.SelectedIndexChanged += new System.EventHandler(this.lstSelectedTables_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.lstAvailableTables, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lstSelectedTables, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtSelectedTables, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(630, 474);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.btnUnselect);
            this.panel1.Controls.Add(this.btnSelect);
            this.panel1.Controls.Add(this.btnSelectAll);
            this.panel1.Controls.Add(this.btnUnselectAll);
            this.panel1.Location = new System.Drawing.Point(268, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(94, 448);
            this.panel1.TabIndex = 2;
            // 
            // btnUnselect
            // 
            this.btnUnselect.Image = global::SynelinExporter.Properties.Resources.left;
            this.btnUnselect.Location = new System.Drawing.Point(17, 34);
            this.btnUnselect.Name = "btnUnselect";
            this.btnUnselect.Size = new System.Drawing.Size(64, 25);
            this.btnUnselect.TabIndex = 7;
            this.btnUnselect.UseVisualStyleBackColor = true;
            this.btnUnselect.Click += new System.EventHandler(this.btnUnselectTable_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Image = global::SynelinExporter.Properties.Resources.right;
            this.btnSelect.Location = new System.Drawing.Point(17, 3);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(64, 25);
            this.btnSelect.TabIndex = 6;
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelectTable_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(17, 64);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(64, 25);
            this.btnSelectAll.TabIndex = 4;
            this.btnSelectAll.Text = "All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnUnselectAll
            // 
            this.btnUnselectAll.Location = new System.Drawing.Point(17, 94);
            this.btnUnselectAll.Name = "btnUnselectAll";
            this.btnUnselectAll.Size = new System.Drawing.Size(64, 25);
            this.btnUnselectAll.TabIndex = 2;
            this.btnUnselectAll.Text = "None";
            this.btnUnselectAll.UseVisualStyleBackColor = true;
            this.btnUnselectAll.Click += new System.EventHandler(this.btnUnselectAll_Click);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(3, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(250, 13);
            this.textBox1.TabIndex = 5;
            this.textBox1.Text = "Unselected:";
            // 
            // txtSelectedTables
            // 
            this.txtSelectedTables.BackColor = System.Drawing.SystemColors.Control;
            this.txtSelectedTables.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSelectedTables.Location = new System.Drawing.Point(368, 3);
            this.txtSelectedTables.Name = "txtSelectedTables";
            this.txtSelectedTables.Size = new System.Drawing.Size(229, 13);
            this.txtSelectedTables.TabIndex = 6;
            this.txtSelectedTables.Text = "Selected:";
            // 
            // SelectAvailableTables
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SelectAvailableTables";
            this.Size = new System.Drawing.Size(630, 474);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox lstAvailableTables;
        private System.Windows.Forms.ListBox lstSelectedTables;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnUnselectAll;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox txtSelectedTables;
        private System.Windows.Forms.Button btnUnselect;
        private System.Windows.Forms.Button btnSelect;
    }
}
