namespace Galrono.Windows {
    partial class StructureTextLabelsForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnCosmeticTextTool = new Galrono.Windows.PickFontButton();
            this.btnAutoTextTool = new Galrono.Windows.PickFontButton();
            this.lblMapScale = new System.Windows.Forms.Label();
            this.lblPtsAuto = new System.Windows.Forms.Label();
            this.lblPtsCosmetic = new System.Windows.Forms.Label();
            this.lblSizeAuto = new System.Windows.Forms.Label();
            this.lblSizeCosmetic = new System.Windows.Forms.Label();
            this.lblStyleAuto = new System.Windows.Forms.Label();
            this.lblStyleCosmetic = new System.Windows.Forms.Label();
            this.updownAuto = new System.Windows.Forms.NumericUpDown();
            this.txtMapScale = new System.Windows.Forms.TextBox();
            this.optTextLabelsAuto = new System.Windows.Forms.RadioButton();
            this.updownCosmetic = new System.Windows.Forms.NumericUpDown();
            this.optTextLabelsNone = new System.Windows.Forms.RadioButton();
            this.optTextLabelsCosmetic = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkLabels0and90 = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updownAuto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updownCosmetic)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.chkLabels0and90);
            this.groupBox1.Controls.Add(this.btnCosmeticTextTool);
            this.groupBox1.Controls.Add(this.btnAutoTextTool);
            this.groupBox1.Controls.Add(this.lblMapScale);
            this.groupBox1.Controls.Add(this.lblPtsAuto);
            this.groupBox1.Controls.Add(this.lblPtsCosmetic);
            this.groupBox1.Controls.Add(this.lblSizeAuto);
            this.groupBox1.Controls.Add(this.lblSizeCosmetic);
            this.groupBox1.Controls.Add(this.lblStyleAuto);
            this.groupBox1.Controls.Add(this.lblStyleCosmetic);
            this.groupBox1.Controls.Add(this.updownAuto);
            this.groupBox1.Controls.Add(this.txtMapScale);
            this.groupBox1.Controls.Add(this.optTextLabelsAuto);
            this.groupBox1.Controls.Add(this.updownCosmetic);
            this.groupBox1.Controls.Add(this.optTextLabelsNone);
            this.groupBox1.Controls.Add(this.optTextLabelsCosmetic);
            this.groupBox1.Location = new System.Drawing.Point(9, 2);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(260, 231);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dip/Plunge Text Labels";
            // 
            // btnCosmeticTextTool
            // 
            this.btnCosmeticTextTool.Enabled = false;
            this.btnCosmeticTextTool.FontClause = null;
            this.btnCosmeticTextTool.Location = new System.Drawing.Point(62, 154);
            this.btnCosmeticTextTool.Name = "btnCosmeticTextTool";
            this.btnCosmeticTextTool.Size = new System.Drawing.Size(32, 30);
            this.btnCosmeticTextTool.TabIndex = 16;
            // 
            // btnAutoTextTool
            // 
            this.btnAutoTextTool.Enabled = false;
            this.btnAutoTextTool.FontClause = null;
            this.btnAutoTextTool.Location = new System.Drawing.Point(62, 87);
            this.btnAutoTextTool.Name = "btnAutoTextTool";
            this.btnAutoTextTool.Size = new System.Drawing.Size(32, 30);
            this.btnAutoTextTool.TabIndex = 15;
            // 
            // lblMapScale
            // 
            this.lblMapScale.AutoSize = true;
            this.lblMapScale.Enabled = false;
            this.lblMapScale.Location = new System.Drawing.Point(110, 162);
            this.lblMapScale.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMapScale.Name = "lblMapScale";
            this.lblMapScale.Size = new System.Drawing.Size(73, 13);
            this.lblMapScale.TabIndex = 14;
            this.lblMapScale.Text = "Map Scale  1:";
            // 
            // lblPtsAuto
            // 
            this.lblPtsAuto.AutoSize = true;
            this.lblPtsAuto.Enabled = false;
            this.lblPtsAuto.Location = new System.Drawing.Point(170, 96);
            this.lblPtsAuto.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPtsAuto.Name = "lblPtsAuto";
            this.lblPtsAuto.Size = new System.Drawing.Size(21, 13);
            this.lblPtsAuto.TabIndex = 10;
            this.lblPtsAuto.Text = "pts";
            this.lblPtsAuto.Visible = false;
            // 
            // lblPtsCosmetic
            // 
            this.lblPtsCosmetic.AutoSize = true;
            this.lblPtsCosmetic.Enabled = false;
            this.lblPtsCosmetic.Location = new System.Drawing.Point(217, 135);
            this.lblPtsCosmetic.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPtsCosmetic.Name = "lblPtsCosmetic";
            this.lblPtsCosmetic.Size = new System.Drawing.Size(21, 13);
            this.lblPtsCosmetic.TabIndex = 13;
            this.lblPtsCosmetic.Text = "pts";
            this.lblPtsCosmetic.Visible = false;
            // 
            // lblSizeAuto
            // 
            this.lblSizeAuto.AutoSize = true;
            this.lblSizeAuto.Enabled = false;
            this.lblSizeAuto.Location = new System.Drawing.Point(110, 96);
            this.lblSizeAuto.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSizeAuto.Name = "lblSizeAuto";
            this.lblSizeAuto.Size = new System.Drawing.Size(27, 13);
            this.lblSizeAuto.TabIndex = 9;
            this.lblSizeAuto.Text = "Size";
            this.lblSizeAuto.Visible = false;
            // 
            // lblSizeCosmetic
            // 
            this.lblSizeCosmetic.AutoSize = true;
            this.lblSizeCosmetic.Enabled = false;
            this.lblSizeCosmetic.Location = new System.Drawing.Point(156, 135);
            this.lblSizeCosmetic.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSizeCosmetic.Name = "lblSizeCosmetic";
            this.lblSizeCosmetic.Size = new System.Drawing.Size(27, 13);
            this.lblSizeCosmetic.TabIndex = 12;
            this.lblSizeCosmetic.Text = "Size";
            this.lblSizeCosmetic.Visible = false;
            // 
            // lblStyleAuto
            // 
            this.lblStyleAuto.AutoSize = true;
            this.lblStyleAuto.Enabled = false;
            this.lblStyleAuto.Location = new System.Drawing.Point(31, 96);
            this.lblStyleAuto.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStyleAuto.Name = "lblStyleAuto";
            this.lblStyleAuto.Size = new System.Drawing.Size(30, 13);
            this.lblStyleAuto.TabIndex = 8;
            this.lblStyleAuto.Text = "Style";
            // 
            // lblStyleCosmetic
            // 
            this.lblStyleCosmetic.AutoSize = true;
            this.lblStyleCosmetic.Enabled = false;
            this.lblStyleCosmetic.Location = new System.Drawing.Point(31, 162);
            this.lblStyleCosmetic.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStyleCosmetic.Name = "lblStyleCosmetic";
            this.lblStyleCosmetic.Size = new System.Drawing.Size(30, 13);
            this.lblStyleCosmetic.TabIndex = 11;
            this.lblStyleCosmetic.Text = "Style";
            // 
            // updownAuto
            // 
            this.updownAuto.Enabled = false;
            this.updownAuto.Location = new System.Drawing.Point(138, 94);
            this.updownAuto.Margin = new System.Windows.Forms.Padding(2);
            this.updownAuto.Name = "updownAuto";
            this.updownAuto.Size = new System.Drawing.Size(29, 20);
            this.updownAuto.TabIndex = 5;
            this.updownAuto.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updownAuto.Visible = false;
            // 
            // txtMapScale
            // 
            this.txtMapScale.Enabled = false;
            this.txtMapScale.Location = new System.Drawing.Point(184, 159);
            this.txtMapScale.Margin = new System.Windows.Forms.Padding(2);
            this.txtMapScale.Name = "txtMapScale";
            this.txtMapScale.Size = new System.Drawing.Size(60, 20);
            this.txtMapScale.TabIndex = 7;
            // 
            // optTextLabelsAuto
            // 
            this.optTextLabelsAuto.AutoSize = true;
            this.optTextLabelsAuto.Location = new System.Drawing.Point(16, 59);
            this.optTextLabelsAuto.Margin = new System.Windows.Forms.Padding(2);
            this.optTextLabelsAuto.Name = "optTextLabelsAuto";
            this.optTextLabelsAuto.Size = new System.Drawing.Size(123, 17);
            this.optTextLabelsAuto.TabIndex = 1;
            this.optTextLabelsAuto.Text = "MapInfo Auto Labels";
            this.optTextLabelsAuto.UseVisualStyleBackColor = true;
            // 
            // updownCosmetic
            // 
            this.updownCosmetic.Enabled = false;
            this.updownCosmetic.Location = new System.Drawing.Point(184, 133);
            this.updownCosmetic.Margin = new System.Windows.Forms.Padding(2);
            this.updownCosmetic.Name = "updownCosmetic";
            this.updownCosmetic.Size = new System.Drawing.Size(31, 20);
            this.updownCosmetic.TabIndex = 6;
            this.updownCosmetic.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updownCosmetic.Visible = false;
            // 
            // optTextLabelsNone
            // 
            this.optTextLabelsNone.AutoSize = true;
            this.optTextLabelsNone.Checked = true;
            this.optTextLabelsNone.Location = new System.Drawing.Point(16, 26);
            this.optTextLabelsNone.Margin = new System.Windows.Forms.Padding(2);
            this.optTextLabelsNone.Name = "optTextLabelsNone";
            this.optTextLabelsNone.Size = new System.Drawing.Size(73, 17);
            this.optTextLabelsNone.TabIndex = 0;
            this.optTextLabelsNone.TabStop = true;
            this.optTextLabelsNone.Text = "No Labels";
            this.optTextLabelsNone.UseVisualStyleBackColor = true;
            // 
            // optTextLabelsCosmetic
            // 
            this.optTextLabelsCosmetic.AutoSize = true;
            this.optTextLabelsCosmetic.Location = new System.Drawing.Point(16, 132);
            this.optTextLabelsCosmetic.Margin = new System.Windows.Forms.Padding(2);
            this.optTextLabelsCosmetic.Name = "optTextLabelsCosmetic";
            this.optTextLabelsCosmetic.Size = new System.Drawing.Size(126, 17);
            this.optTextLabelsCosmetic.TabIndex = 2;
            this.optTextLabelsCosmetic.Text = "Cosmetic Text Labels";
            this.optTextLabelsCosmetic.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(119, 237);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(76, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(196, 237);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkLabels0and90
            // 
            this.chkLabels0and90.AutoSize = true;
            this.chkLabels0and90.Location = new System.Drawing.Point(16, 199);
            this.chkLabels0and90.Name = "chkLabels0and90";
            this.chkLabels0and90.Size = new System.Drawing.Size(140, 17);
            this.chkLabels0and90.TabIndex = 17;
            this.chkLabels0and90.Text = "Show labels at 0 and 90";
            this.chkLabels0and90.UseVisualStyleBackColor = true;
            this.chkLabels0and90.CheckedChanged += new System.EventHandler(this.chkLabels0and90_CheckedChanged);
            // 
            // StructureTextLabelsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 264);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StructureTextLabelsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Structure Text Labels";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updownAuto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updownCosmetic)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton optTextLabelsAuto;
        private System.Windows.Forms.RadioButton optTextLabelsNone;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.NumericUpDown updownAuto;
        private System.Windows.Forms.Label lblPtsCosmetic;
        private System.Windows.Forms.Label lblStyleCosmetic;
        private System.Windows.Forms.Label lblPtsAuto;
        private System.Windows.Forms.Label lblSizeAuto;
        private System.Windows.Forms.Label lblStyleAuto;
        private PickFontButton btnAutoTextTool;
        private PickFontButton btnCosmeticTextTool;
        private System.Windows.Forms.Label lblMapScale;
        private System.Windows.Forms.Label lblSizeCosmetic;
        private System.Windows.Forms.TextBox txtMapScale;
        private System.Windows.Forms.NumericUpDown updownCosmetic;
        private System.Windows.Forms.RadioButton optTextLabelsCosmetic;
        private System.Windows.Forms.CheckBox chkLabels0and90;
    }
}
