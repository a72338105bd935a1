namespace Galrono.Export.ProcessTables.UI
{
    partial class TableList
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cboValues = new System.Windows.Forms.ComboBox();
            this.dgTableList = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgTableList)).BeginInit();
            this.SuspendLayout();
            // 
            // cboValues
            // 
            this.cboValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValues.FormattingEnabled = true;
            this.cboValues.Location = new System.Drawing.Point(19, 180);
            this.cboValues.Name = "cboValues";
            this.cboValues.Size = new System.Drawing.Size(121, 21);
            this.cboValues.TabIndex = 6;
            this.cboValues.Visible = false;
            this.cboValues.SelectionChangeCommitted += new System.EventHandler(this.cboValues_SelectionChangeCommitted);
            this.cboValues.DropDownClosed += new System.EventHandler(this.cboValues_DropDownClosed);
            // 
            // dgTableList
            // 
            this.dgTableList.AllowUserToAddRows = false;
            this.dgTableList.AllowUserToDeleteRows = false;
            this.dgTableList.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            this.dgTableList.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgTableList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgTableList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgTableList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgTableList.Location = new System.Drawing.Point(0, 0);
            this.dgTableList.Name = "dgTableList";
            this.dgTableList.RowHeadersVisible = false;
            this.dgTableList.Size = new System.Drawing.Size(426, 224);
            this.dgTableList.TabIndex = 5;
            this.dgTableList.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgTableList_CellBeginEdit);
            this.dgTableList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgTableList_CellClick);
            this.dgTableList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgTableList_CellContentClick);
            this.dgTableList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgTableList_CellDoubleClick);
            this.dgTableList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgTableList_CellEndEdit);
            this.dgTableList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgTableList_CellFormatting);
            this.dgTableList.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgTableList_DataBindingComplete);
            this.dgTableList.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgTableList_DataError);
            // 
            // TableList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboValues);
            this.Controls.Add(this.dgTableList);
            this.Name = "TableList";
            this.Size = new System.Drawing.Size(426, 224);
            ((System.ComponentModel.ISupportInitialize)(this.dgTableList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cboValues;
        private System.Windows.Forms.DataGridView dgTableList;
    }
}
