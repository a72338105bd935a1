namespace SynelinExporter
{
    partial class OutputOptions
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
            this.upDownResampleInput = new System.Windows.Forms.NumericUpDown();
            this.lblImageResample = new System.Windows.Forms.Label();
            this.cboImageType = new System.Windows.Forms.ComboBox();
            this.lblImageType = new System.Windows.Forms.Label();
            this.colorButton1 = new Galrono.Windows.Forms.ColorButton();
            this.lblBackgroundColour = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cboPrecision = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboGridType = new System.Windows.Forms.ComboBox();
            this.lblGridType = new System.Windows.Forms.Label();
            this.txtSuffix = new System.Windows.Forms.TextBox();
            this.lblSuffix = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.upDownResampleInput)).BeginInit();
            this.SuspendLayout();
            // 
            // upDownResampleInput
            // 
            this.upDownResampleInput.Location = new System.Drawing.Point(199, 86);
            this.upDownResampleInput.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.upDownResampleInput.Name = "upDownResampleInput";
            this.upDownResampleInput.Size = new System.Drawing.Size(120, 20);
            this.upDownResampleInput.TabIndex = 15;
            this.upDownResampleInput.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // lblImageResample
            // 
            this.lblImageResample.AutoSize = true;
            this.lblImageResample.Location = new System.Drawing.Point(101, 88);
            this.lblImageResample.Name = "lblImageResample";
            this.lblImageResample.Size = new System.Drawing.Size(86, 13);
            this.lblImageResample.TabIndex = 14;
            this.lblImageResample.Text = "Image Resample";
            // 
            // cboImageType
            // 
            this.cboImageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboImageType.FormattingEnabled = true;
            this.cboImageType.Location = new System.Drawing.Point(199, 30);
            this.cboImageType.Name = "cboImageType";
            this.cboImageType.Size = new System.Drawing.Size(120, 21);
            this.cboImageType.TabIndex = 22;
            // 
            // lblImageType
            // 
            this.lblImageType.AutoSize = true;
            this.lblImageType.Location = new System.Drawing.Point(124, 33);
            this.lblImageType.Name = "lblImageType";
            this.lblImageType.Size = new System.Drawing.Size(63, 13);
            this.lblImageType.TabIndex = 21;
            this.lblImageType.Text = "Image Type";
            // 
            // colorButton1
            // 
            this.colorButton1.Alpha = "Transparent";
            this.colorButton1.Automatic = "Automatic";
            this.colorButton1.Color = System.Drawing.Color.Black;
            this.colorButton1.genuineTransparent = false;
            this.colorButton1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.colorButton1.Location = new System.Drawing.Point(199, 57);
            this.colorButton1.MoreColors = "More Colors...";
            this.colorButton1.Name = "colorButton1";
            this.colorButton1.Size = new System.Drawing.Size(120, 23);
            this.colorButton1.TabIndex = 28;
            this.colorButton1.UseVisualStyleBackColor = true;
            // 
            // lblBackgroundColour
            // 
            this.lblBackgroundColour.AutoSize = true;
            this.lblBackgroundColour.Location = new System.Drawing.Point(86, 62);
            this.lblBackgroundColour.Name = "lblBackgroundColour";
            this.lblBackgroundColour.Size = new System.Drawing.Size(101, 13);
            this.lblBackgroundColour.TabIndex = 27;
            this.lblBackgroundColour.Text = "Background  Colour";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(118, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "File Precision";
            // 
            // cboPrecision
            // 
            this.cboPrecision.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrecision.FormattingEnabled = true;
            this.cboPrecision.Location = new System.Drawing.Point(199, 3);
            this.cboPrecision.Name = "cboPrecision";
            this.cboPrecision.Size = new System.Drawing.Size(121, 21);
            this.cboPrecision.TabIndex = 30;
            this.cboPrecision.SelectedIndexChanged += new System.EventHandler(this.cboPrecision_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(325, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "%";
            // 
            // cboGridType
            // 
            this.cboGridType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGridType.FormattingEnabled = true;
            this.cboGridType.Location = new System.Drawing.Point(199, 112);
            this.cboGridType.Name = "cboGridType";
            this.cboGridType.Size = new System.Drawing.Size(120, 21);
            this.cboGridType.TabIndex = 33;
            // 
            // lblGridType
            // 
            this.lblGridType.AutoSize = true;
            this.lblGridType.Location = new System.Drawing.Point(131, 115);
            this.lblGridType.Name = "lblGridType";
            this.lblGridType.Size = new System.Drawing.Size(56, 13);
            this.lblGridType.TabIndex = 32;
            this.lblGridType.Text = "Grid Type";
            // 
            // txtSuffix
            // 
            this.txtSuffix.Location = new System.Drawing.Point(199, 139);
            this.txtSuffix.Name = "txtSuffix";
            this.txtSuffix.Size = new System.Drawing.Size(120, 20);
            this.txtSuffix.TabIndex = 35;
            // 
            // lblSuffix
            // 
            this.lblSuffix.AutoSize = true;
            this.lblSuffix.Location = new System.Drawing.Point(128, 142);
            this.lblSuffix.Name = "lblSuffix";
            this.lblSuffix.Size = new System.Drawing.Size(59, 13);
            this.lblSuffix.TabIndex = 34;
            this.lblSuffix.Text = "File Suffix";
            // 
            // OutputOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtSuffix);
            this.Controls.Add(this.lblSuffix);
            this.Controls.Add(this.cboGridType);
            this.Controls.Add(this.lblGridType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboPrecision);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.colorButton1);
            this.Controls.Add(this.lblBackgroundColour);
            this.Controls.Add(this.cboImageType);
            this.Controls.Add(this.lblImageType);
            this.Controls.Add(this.upDownResampleInput);
            this.Controls.Add(this.lblImageResample);
            this.Name = "OutputOptions";
            this.Size = new System.Drawing.Size(448, 165);
            ((System.ComponentModel.ISupportInitialize)(this.upDownResampleInput)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown upDownResampleInput;
        private System.Windows.Forms.Label lblImageResample;
        private System.Windows.Forms.ComboBox cboImageType;
        private System.Windows.Forms.Label lblImageType;
        private Galrono.Windows.Forms.ColorButton colorButton1;
        private System.Windows.Forms.Label lblBackgroundColour;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboPrecision;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboGridType;
        private System.Windows.Forms.Label lblGridType;
        private System.Windows.Forms.TextBox txtSuffix;
        private System.Windows.Forms.Label lblSuffix;
    }
}
