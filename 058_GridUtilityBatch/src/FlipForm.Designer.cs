namespace GridUtilityBatch
{
    partial class FlipForm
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
            this.checkBoxOpenOutputFile = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonBrowseOutputGrid = new System.Windows.Forms.Button();
            this.buttonBrowseInputGrid = new System.Windows.Forms.Button();
            this.textOutputGrid = new System.Windows.Forms.TextBox();
            this.textInputGrid = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxEastWestFlip = new System.Windows.Forms.CheckBox();
            this.checkBoxNorthSouthFlip = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxOpenOutputFile
            // 
            this.checkBoxOpenOutputFile.AutoSize = true;
            this.checkBoxOpenOutputFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxOpenOutputFile.Location = new System.Drawing.Point(82, 114);
            this.checkBoxOpenOutputFile.Name = "checkBoxOpenOutputFile";
            this.checkBoxOpenOutputFile.Size = new System.Drawing.Size(101, 17);
            this.checkBoxOpenOutputFile.TabIndex = 63;
            this.checkBoxOpenOutputFile.Text = "Open output file";
            this.checkBoxOpenOutputFile.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(418, 114);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(67, 25);
            this.buttonCancel.TabIndex = 62;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(345, 114);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(67, 25);
            this.buttonOK.TabIndex = 61;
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
            this.buttonBrowseOutputGrid.TabIndex = 60;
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
            this.buttonBrowseInputGrid.TabIndex = 59;
            this.buttonBrowseInputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseInputGrid.Click += new System.EventHandler(this.buttonBrowseInputGrid_Click);
            // 
            // textOutputGrid
            // 
            this.textOutputGrid.Location = new System.Drawing.Point(82, 42);
            this.textOutputGrid.Name = "textOutputGrid";
            this.textOutputGrid.ReadOnly = true;
            this.textOutputGrid.Size = new System.Drawing.Size(367, 20);
            this.textOutputGrid.TabIndex = 58;
            // 
            // textInputGrid
            // 
            this.textInputGrid.Location = new System.Drawing.Point(82, 14);
            this.textInputGrid.Name = "textInputGrid";
            this.textInputGrid.ReadOnly = true;
            this.textInputGrid.Size = new System.Drawing.Size(367, 20);
            this.textInputGrid.TabIndex = 57;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(9, 45);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 13);
            this.label3.TabIndex = 56;
            this.label3.Text = "Output grid";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(9, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 55;
            this.label2.Text = "Input grid";
            // 
            // checkBoxEastWestFlip
            // 
            this.checkBoxEastWestFlip.AutoSize = true;
            this.checkBoxEastWestFlip.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxEastWestFlip.Location = new System.Drawing.Point(82, 68);
            this.checkBoxEastWestFlip.Name = "checkBoxEastWestFlip";
            this.checkBoxEastWestFlip.Size = new System.Drawing.Size(91, 17);
            this.checkBoxEastWestFlip.TabIndex = 64;
            this.checkBoxEastWestFlip.Text = "East-West flip";
            this.checkBoxEastWestFlip.UseVisualStyleBackColor = true;
            // 
            // checkBoxNorthSouthFlip
            // 
            this.checkBoxNorthSouthFlip.AutoSize = true;
            this.checkBoxNorthSouthFlip.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxNorthSouthFlip.Location = new System.Drawing.Point(82, 91);
            this.checkBoxNorthSouthFlip.Name = "checkBoxNorthSouthFlip";
            this.checkBoxNorthSouthFlip.Size = new System.Drawing.Size(99, 17);
            this.checkBoxNorthSouthFlip.TabIndex = 65;
            this.checkBoxNorthSouthFlip.Text = "North-South flip";
            this.checkBoxNorthSouthFlip.UseVisualStyleBackColor = true;
            // 
            // FlipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(495, 150);
            this.Controls.Add(this.checkBoxNorthSouthFlip);
            this.Controls.Add(this.checkBoxEastWestFlip);
            this.Controls.Add(this.checkBoxOpenOutputFile);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowseOutputGrid);
            this.Controls.Add(this.buttonBrowseInputGrid);
            this.Controls.Add(this.textOutputGrid);
            this.Controls.Add(this.textInputGrid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "FlipForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Flip";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxOpenOutputFile;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonBrowseOutputGrid;
        private System.Windows.Forms.Button buttonBrowseInputGrid;
        private System.Windows.Forms.TextBox textOutputGrid;
        private System.Windows.Forms.TextBox textInputGrid;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxEastWestFlip;
        private System.Windows.Forms.CheckBox checkBoxNorthSouthFlip;
    }
}
