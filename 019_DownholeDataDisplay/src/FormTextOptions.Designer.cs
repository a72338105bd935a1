namespace DownholeDataDisplay
{
    partial class FormTextOptions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTextOptions));
            this.buttonHelp = new System.Windows.Forms.Button();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.groupBoxSource = new System.Windows.Forms.GroupBox();
            this.textBoxDecimation = new System.Windows.Forms.TextBox();
            this.splitButtonResetMax = new Galrono.Windows.Forms.SplitButton();
            this.contextMenuStripResetMax = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toTableMaxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toSectionMaxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitButtonResetMin = new Galrono.Windows.Forms.SplitButton();
            this.contextMenuStripResetMin = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toTableMinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toSelectedSectionMinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textBoxMax = new System.Windows.Forms.TextBox();
            this.textBoxMin = new System.Windows.Forms.TextBox();
            this.labelMin = new System.Windows.Forms.Label();
            this.labelMax = new System.Windows.Forms.Label();
            this.checkBoxDecimation = new System.Windows.Forms.CheckBox();
            this.groupBoxSource.SuspendLayout();
            this.contextMenuStripResetMax.SuspendLayout();
            this.contextMenuStripResetMin.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.FlatAppearance.BorderSize = 0;
            this.buttonHelp.Image = global::DownholeDataDisplay.Properties.Resources.Help;
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.CausesValidation = false;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // groupBoxSource
            // 
            resources.ApplyResources(this.groupBoxSource, "groupBoxSource");
            this.groupBoxSource.Controls.Add(this.checkBoxDecimation);
            this.groupBoxSource.Controls.Add(this.textBoxDecimation);
            this.groupBoxSource.Controls.Add(this.splitButtonResetMax);
            this.groupBoxSource.Controls.Add(this.splitButtonResetMin);
            this.groupBoxSource.Controls.Add(this.textBoxMax);
            this.groupBoxSource.Controls.Add(this.textBoxMin);
            this.groupBoxSource.Controls.Add(this.labelMin);
            this.groupBoxSource.Controls.Add(this.labelMax);
            this.groupBoxSource.Name = "groupBoxSource";
            this.groupBoxSource.TabStop = false;
            // 
            // textBoxDecimation
            // 
            resources.ApplyResources(this.textBoxDecimation, "textBoxDecimation");
            this.textBoxDecimation.Name = "textBoxDecimation";
            this.textBoxDecimation.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDecimation_Validating);
            // 
            // splitButtonResetMax
            // 
            this.splitButtonResetMax.ContextMenuStrip = this.contextMenuStripResetMax;
            this.splitButtonResetMax.Image = global::DownholeDataDisplay.Properties.Resources.refresh;
            resources.ApplyResources(this.splitButtonResetMax, "splitButtonResetMax");
            this.splitButtonResetMax.Name = "splitButtonResetMax";
            this.splitButtonResetMax.UseVisualStyleBackColor = true;
            this.splitButtonResetMax.Click += new System.EventHandler(this.splitButtonResetMax_Click);
            // 
            // contextMenuStripResetMax
            // 
            this.contextMenuStripResetMax.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toTableMaxToolStripMenuItem,
            this.toSectionMaxToolStripMenuItem});
            this.contextMenuStripResetMax.Name = "contextMenuStripResetMin";
            resources.ApplyResources(this.contextMenuStripResetMax, "contextMenuStripResetMax");
            // 
            // toTableMaxToolStripMenuItem
            // 
            this.toTableMaxToolStripMenuItem.Name = "toTableMaxToolStripMenuItem";
            resources.ApplyResources(this.toTableMaxToolStripMenuItem, "toTableMaxToolStripMenuItem");
            this.toTableMaxToolStripMenuItem.Click += new System.EventHandler(this.toTableMaxToolStripMenuItem_Click);
            // 
            // toSectionMaxToolStripMenuItem
            // 
            this.toSectionMaxToolStripMenuItem.Name = "toSectionMaxToolStripMenuItem";
            resources.ApplyResources(this.toSectionMaxToolStripMenuItem, "toSectionMaxToolStripMenuItem");
            this.toSectionMaxToolStripMenuItem.Click += new System.EventHandler(this.toSectionMaxToolStripMenuItem_Click);
            // 
            // splitButtonResetMin
            // 
            this.splitButtonResetMin.ContextMenuStrip = this.contextMenuStripResetMin;
            this.splitButtonResetMin.Image = global::DownholeDataDisplay.Properties.Resources.refresh;
            resources.ApplyResources(this.splitButtonResetMin, "splitButtonResetMin");
            this.splitButtonResetMin.Name = "splitButtonResetMin";
            this.splitButtonResetMin.UseVisualStyleBackColor = true;
            this.splitButtonResetMin.Click += new System.EventHandler(this.splitButtonResetMin_Click);
            // 
            // contextMenuStripResetMin
            // 
            this.contextMenuStripResetMin.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toTableMinToolStripMenuItem,
            this.toSelectedSectionMinToolStripMenuItem});
            this.contextMenuStripResetMin.Name = "contextMenuStripResetMin";
            resources.ApplyResources(this.contextMenuStripResetMin, "contextMenuStripResetMin");
            // 
            // toTableMinToolStripMenuItem
            // 
            this.toTableMinToolStripMenuItem.Name = "toTableMinToolStripMenuItem";
            resources.ApplyResources(this.toTableMinToolStripMenuItem, "toTableMinToolStripMenuItem");
            this.toTableMinToolStripMenuItem.Click += new System.EventHandler(this.toTableMinToolStripMenuItem_Click);
            // 
            // toSelectedSectionMinToolStripMenuItem
            // 
            this.toSelectedSectionMinToolStripMenuItem.Name = "toSelectedSectionMinToolStripMenuItem";
            resources.ApplyResources(this.toSelectedSectionMinToolStripMenuItem, "toSelectedSectionMinToolStripMenuItem");
            this.toSelectedSectionMinToolStripMenuItem.Click += new System.EventHandler(this.toSelectedSectionMinToolStripMenuItem_Click);
            // 
            // textBoxMax
            // 
            resources.ApplyResources(this.textBoxMax, "textBoxMax");
            this.textBoxMax.Name = "textBoxMax";
            this.textBoxMax.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMax_Validating);
            // 
            // textBoxMin
            // 
            resources.ApplyResources(this.textBoxMin, "textBoxMin");
            this.textBoxMin.Name = "textBoxMin";
            this.textBoxMin.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMin_Validating);
            // 
            // labelMin
            // 
            resources.ApplyResources(this.labelMin, "labelMin");
            this.labelMin.Name = "labelMin";
            // 
            // labelMax
            // 
            resources.ApplyResources(this.labelMax, "labelMax");
            this.labelMax.Name = "labelMax";
            // 
            // checkBoxDecimation
            // 
            resources.ApplyResources(this.checkBoxDecimation, "checkBoxDecimation");
            this.checkBoxDecimation.Name = "checkBoxDecimation";
            this.checkBoxDecimation.UseVisualStyleBackColor = true;
            this.checkBoxDecimation.CheckedChanged += new System.EventHandler(this.checkBoxDecimation_CheckedChanged);
            // 
            // FormTextOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBoxSource);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTextOptions";
            this.Load += new System.EventHandler(this.FormTextOptions_Load);
            this.groupBoxSource.ResumeLayout(false);
            this.groupBoxSource.PerformLayout();
            this.contextMenuStripResetMax.ResumeLayout(false);
            this.contextMenuStripResetMin.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox groupBoxSource;
        private System.Windows.Forms.TextBox textBoxDecimation;
        private Galrono.Windows.Forms.SplitButton splitButtonResetMax;
        private Galrono.Windows.Forms.SplitButton splitButtonResetMin;
        private System.Windows.Forms.TextBox textBoxMax;
        private System.Windows.Forms.TextBox textBoxMin;
        private System.Windows.Forms.Label labelMin;
        private System.Windows.Forms.Label labelMax;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripResetMax;
        private System.Windows.Forms.ToolStripMenuItem toTableMaxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toSectionMaxToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripResetMin;
        private System.Windows.Forms.ToolStripMenuItem toTableMinToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toSelectedSectionMinToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkBoxDecimation;
    }
}
