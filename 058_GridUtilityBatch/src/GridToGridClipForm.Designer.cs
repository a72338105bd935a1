namespace GridUtilityBatch
{
    partial class GridToGridClipForm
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
            this.comboBoxAction = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonBrowseSecondaryGrid = new System.Windows.Forms.Button();
            this.textBoxSecondaryGrid = new System.Windows.Forms.TextBox();
            this.labelPolygon = new System.Windows.Forms.Label();
            this.checkBoxOpenOutputFile = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonBrowseOutputGrid = new System.Windows.Forms.Button();
            this.buttonBrowseInputGrid = new System.Windows.Forms.Button();
            this.textOutputGrid = new System.Windows.Forms.TextBox();
            this.textInputGrid = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxAction
            // 
            this.comboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAction.FormattingEnabled = true;
            this.comboBoxAction.Items.AddRange(new object[] {
            "Clip to the area of the secondary grid",
            "Blank the area underneath the secondary grid"});
            this.comboBoxAction.Location = new System.Drawing.Point(93, 101);
            this.comboBoxAction.Name = "comboBoxAction";
            this.comboBoxAction.Size = new System.Drawing.Size(356, 21);
            this.comboBoxAction.TabIndex = 98;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(9, 109);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 97;
            this.label1.Text = "Action";
            // 
            // buttonBrowseSecondaryGrid
            // 
            this.buttonBrowseSecondaryGrid.Image = global::GridUtilityBatch.Properties.Resources.Open;
            this.buttonBrowseSecondaryGrid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonBrowseSecondaryGrid.Location = new System.Drawing.Point(450, 69);
            this.buttonBrowseSecondaryGrid.Name = "buttonBrowseSecondaryGrid";
            this.buttonBrowseSecondaryGrid.Size = new System.Drawing.Size(35, 23);
            this.buttonBrowseSecondaryGrid.TabIndex = 96;
            this.buttonBrowseSecondaryGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseSecondaryGrid.Click += new System.EventHandler(this.buttonBrowseSecondaryGrid_Click);
            // 
            // textBoxSecondaryGrid
            // 
            this.textBoxSecondaryGrid.Location = new System.Drawing.Point(93, 71);
            this.textBoxSecondaryGrid.Name = "textBoxSecondaryGrid";
            this.textBoxSecondaryGrid.ReadOnly = true;
            this.textBoxSecondaryGrid.Size = new System.Drawing.Size(356, 20);
            this.textBoxSecondaryGrid.TabIndex = 95;
            // 
            // labelPolygon
            // 
            this.labelPolygon.AutoSize = true;
            this.labelPolygon.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPolygon.Location = new System.Drawing.Point(9, 74);
            this.labelPolygon.Name = "labelPolygon";
            this.labelPolygon.Size = new System.Drawing.Size(78, 13);
            this.labelPolygon.TabIndex = 94;
            this.labelPolygon.Text = "Secondary grid";
            // 
            // checkBoxOpenOutputFile
            // 
            this.checkBoxOpenOutputFile.AutoSize = true;
            this.checkBoxOpenOutputFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxOpenOutputFile.Location = new System.Drawing.Point(82, 146);
            this.checkBoxOpenOutputFile.Name = "checkBoxOpenOutputFile";
            this.checkBoxOpenOutputFile.Size = new System.Drawing.Size(101, 17);
            this.checkBoxOpenOutputFile.TabIndex = 93;
            this.checkBoxOpenOutputFile.Text = "Open output file";
            this.checkBoxOpenOutputFile.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(418, 141);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(67, 25);
            this.buttonCancel.TabIndex = 92;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(345, 141);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(67, 25);
            this.buttonOK.TabIndex = 91;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonBrowseOutputGrid
            // 
            this.buttonBrowseOutputGrid.Image = global::GridUtilityBatch.Properties.Resources.Save;
            this.buttonBrowseOutputGrid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonBrowseOutputGrid.Location = new System.Drawing.Point(450, 41);
            this.buttonBrowseOutputGrid.Name = "buttonBrowseOutputGrid";
            this.buttonBrowseOutputGrid.Size = new System.Drawing.Size(35, 23);
            this.buttonBrowseOutputGrid.TabIndex = 90;
            this.buttonBrowseOutputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseOutputGrid.Click += new System.EventHandler(this.buttonBrowseOutputGrid_Click);
            // 
            // buttonBrowseInputGrid
            // 
            this.buttonBrowseInputGrid.Image = global::GridUtilityBatch.Properties.Resources.Open;
            this.buttonBrowseInputGrid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonBrowseInputGrid.Location = new System.Drawing.Point(450, 12);
            this.buttonBrowseInputGrid.Name = "buttonBrowseInputGrid";
            this.buttonBrowseInputGrid.Size = new System.Drawing.Size(35, 23);
            this.buttonBrowseInputGrid.TabIndex = 89;
            this.buttonBrowseInputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseInputGrid.Click += new System.EventHandler(this.buttonBrowseInputGrid_Click);
            // 
            // textOutputGrid
            // 
            this.textOutputGrid.Location = new System.Drawing.Point(93, 42);
            this.textOutputGrid.Name = "textOutputGrid";
            this.textOutputGrid.ReadOnly = true;
            this.textOutputGrid.Size = new System.Drawing.Size(356, 20);
            this.textOutputGrid.TabIndex = 88;
            // 
            // textInputGrid
            // 
            this.textInputGrid.Location = new System.Drawing.Point(93, 14);
            this.textInputGrid.Name = "textInputGrid";
            this.textInputGrid.ReadOnly = true;
            this.textInputGrid.Size = new System.Drawing.Size(356, 20);
            this.textInputGrid.TabIndex = 87;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(9, 45);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 13);
            this.label3.TabIndex = 86;
            this.label3.Text = "Output grid";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(9, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 85;
            this.label2.Text = "Input grid";
            // 
            // GridToGridClipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 178);
            this.Controls.Add(this.comboBoxAction);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonBrowseSecondaryGrid);
            this.Controls.Add(this.textBoxSecondaryGrid);
            this.Controls.Add(this.labelPolygon);
            this.Controls.Add(this.checkBoxOpenOutputFile);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowseOutputGrid);
            this.Controls.Add(this.buttonBrowseInputGrid);
            this.Controls.Add(this.textOutputGrid);
            this.Controls.Add(this.textInputGrid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "GridToGridClipForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Grid to grid clip";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox comboBoxAction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonBrowseSecondaryGrid;
        private System.Windows.Forms.TextBox textBoxSecondaryGrid;
        private System.Windows.Forms.Label labelPolygon;
        private System.Windows.Forms.CheckBox checkBoxOpenOutputFile;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonBrowseOutputGrid;
        private System.Windows.Forms.Button buttonBrowseInputGrid;
        private System.Windows.Forms.TextBox textOutputGrid;
        private System.Windows.Forms.TextBox textInputGrid;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
    }
}
