namespace SynelinExporter
{
    partial class ReprojectOptions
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
            this.components = new System.ComponentModel.Container();
            this.lblProjectionMethod = new System.Windows.Forms.Label();
            this.radioNTv2GridShift = new System.Windows.Forms.RadioButton();
            this.radioStandard = new System.Windows.Forms.RadioButton();
            this.btnOpenProjection = new System.Windows.Forms.Button();
            this.txtNewProjection = new System.Windows.Forms.TextBox();
            this.lblNewProjection = new System.Windows.Forms.Label();
            this.cboInterpolationMethod = new System.Windows.Forms.ComboBox();
            this.lblInterpolationMethod = new System.Windows.Forms.Label();
            this.txtMapProjection = new System.Windows.Forms.TextBox();
            this.lblMapProjection = new System.Windows.Forms.Label();
            this.lblProjection = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblProjectionMethod
            // 
            this.lblProjectionMethod.AutoSize = true;
            this.lblProjectionMethod.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblProjectionMethod.Location = new System.Drawing.Point(13, 69);
            this.lblProjectionMethod.Name = "lblProjectionMethod";
            this.lblProjectionMethod.Size = new System.Drawing.Size(93, 13);
            this.lblProjectionMethod.TabIndex = 21;
            this.lblProjectionMethod.Text = "Projection Method";
            this.lblProjectionMethod.Visible = false;
            // 
            // radioNTv2GridShift
            // 
            this.radioNTv2GridShift.AutoSize = true;
            this.radioNTv2GridShift.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioNTv2GridShift.Location = new System.Drawing.Point(223, 69);
            this.radioNTv2GridShift.Name = "radioNTv2GridShift";
            this.radioNTv2GridShift.Size = new System.Drawing.Size(98, 17);
            this.radioNTv2GridShift.TabIndex = 20;
            this.radioNTv2GridShift.Text = "NTv2 Grid Shift";
            this.radioNTv2GridShift.UseVisualStyleBackColor = true;
            // 
            // radioStandard
            // 
            this.radioStandard.AutoSize = true;
            this.radioStandard.Checked = true;
            this.radioStandard.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioStandard.Location = new System.Drawing.Point(117, 67);
            this.radioStandard.Name = "radioStandard";
            this.radioStandard.Size = new System.Drawing.Size(68, 17);
            this.radioStandard.TabIndex = 19;
            this.radioStandard.TabStop = true;
            this.radioStandard.Text = "Standard";
            this.radioStandard.UseVisualStyleBackColor = true;
            // 
            // btnOpenProjection
            // 
            this.btnOpenProjection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenProjection.Image = global::SynelinExporter.Properties.Resources.Projection_icon;
            this.btnOpenProjection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOpenProjection.Location = new System.Drawing.Point(423, 37);
            this.btnOpenProjection.Name = "btnOpenProjection";
            this.btnOpenProjection.Size = new System.Drawing.Size(25, 25);
            this.btnOpenProjection.TabIndex = 18;
            this.btnOpenProjection.UseVisualStyleBackColor = true;
            this.btnOpenProjection.Click += new System.EventHandler(this.btnOpenProjection_Click);
            // 
            // txtNewProjection
            // 
            this.txtNewProjection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNewProjection.Location = new System.Drawing.Point(117, 40);
            this.txtNewProjection.Name = "txtNewProjection";
            this.txtNewProjection.ReadOnly = true;
            this.txtNewProjection.Size = new System.Drawing.Size(300, 20);
            this.txtNewProjection.TabIndex = 24;
            // 
            // lblNewProjection
            // 
            this.lblNewProjection.AutoSize = true;
            this.lblNewProjection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNewProjection.Location = new System.Drawing.Point(27, 43);
            this.lblNewProjection.Name = "lblNewProjection";
            this.lblNewProjection.Size = new System.Drawing.Size(79, 13);
            this.lblNewProjection.TabIndex = 23;
            this.lblNewProjection.Text = "New Projection";
            this.lblNewProjection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboInterpolationMethod
            // 
            this.cboInterpolationMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboInterpolationMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInterpolationMethod.FormattingEnabled = true;
            this.cboInterpolationMethod.Location = new System.Drawing.Point(117, 92);
            this.cboInterpolationMethod.Name = "cboInterpolationMethod";
            this.cboInterpolationMethod.Size = new System.Drawing.Size(300, 21);
            this.cboInterpolationMethod.TabIndex = 28;
            // 
            // lblInterpolationMethod
            // 
            this.lblInterpolationMethod.AutoSize = true;
            this.lblInterpolationMethod.Location = new System.Drawing.Point(41, 95);
            this.lblInterpolationMethod.Name = "lblInterpolationMethod";
            this.lblInterpolationMethod.Size = new System.Drawing.Size(65, 13);
            this.lblInterpolationMethod.TabIndex = 27;
            this.lblInterpolationMethod.Text = "Interpolation";
            // 
            // txtMapProjection
            // 
            this.txtMapProjection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMapProjection.Location = new System.Drawing.Point(117, 13);
            this.txtMapProjection.Name = "txtMapProjection";
            this.txtMapProjection.ReadOnly = true;
            this.txtMapProjection.Size = new System.Drawing.Size(300, 20);
            this.txtMapProjection.TabIndex = 32;
            // 
            // lblMapProjection
            // 
            this.lblMapProjection.AutoSize = true;
            this.lblMapProjection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMapProjection.Location = new System.Drawing.Point(14, 16);
            this.lblMapProjection.Name = "lblMapProjection";
            this.lblMapProjection.Size = new System.Drawing.Size(93, 13);
            this.lblMapProjection.TabIndex = 31;
            this.lblMapProjection.Text = "Mapper Projection";
            this.lblMapProjection.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblProjection
            // 
            this.lblProjection.AutoSize = true;
            this.lblProjection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblProjection.Location = new System.Drawing.Point(52, 16);
            this.lblProjection.Name = "lblProjection";
            this.lblProjection.Size = new System.Drawing.Size(54, 13);
            this.lblProjection.TabIndex = 33;
            this.lblProjection.Text = "Projection";
            this.lblProjection.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ReprojectOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblProjection);
            this.Controls.Add(this.txtMapProjection);
            this.Controls.Add(this.lblMapProjection);
            this.Controls.Add(this.cboInterpolationMethod);
            this.Controls.Add(this.lblInterpolationMethod);
            this.Controls.Add(this.txtNewProjection);
            this.Controls.Add(this.lblNewProjection);
            this.Controls.Add(this.lblProjectionMethod);
            this.Controls.Add(this.radioNTv2GridShift);
            this.Controls.Add(this.radioStandard);
            this.Controls.Add(this.btnOpenProjection);
            this.Name = "ReprojectOptions";
            this.Size = new System.Drawing.Size(451, 113);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblProjectionMethod;
        private System.Windows.Forms.RadioButton radioNTv2GridShift;
        private System.Windows.Forms.RadioButton radioStandard;
        private System.Windows.Forms.Button btnOpenProjection;
        private System.Windows.Forms.TextBox txtNewProjection;
        private System.Windows.Forms.Label lblNewProjection;
        private System.Windows.Forms.ComboBox cboInterpolationMethod;
        private System.Windows.Forms.Label lblInterpolationMethod;
        private System.Windows.Forms.TextBox txtMapProjection;
        private System.Windows.Forms.Label lblMapProjection;
        private System.Windows.Forms.Label lblProjection;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
