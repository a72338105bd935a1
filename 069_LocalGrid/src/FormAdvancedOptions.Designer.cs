namespace LocalGrid
{
    partial class FormAdvancedOptions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdvancedOptions));
            this.textBoxpegNoIncrement = new System.Windows.Forms.TextBox();
            this.textBox1stPegNo = new System.Windows.Forms.TextBox();
            this.textBox1stLineNo = new System.Windows.Forms.TextBox();
            this.labelPegNoIncrement = new System.Windows.Forms.Label();
            this.label1stPegNo = new System.Windows.Forms.Label();
            this.label1stLineNo = new System.Windows.Forms.Label();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.labelPegNoPrefix = new System.Windows.Forms.Label();
            this.textBoxPegNoPrefix = new System.Windows.Forms.TextBox();
            this.textBoxPegNoSuffix = new System.Windows.Forms.TextBox();
            this.labelPegNoSuffix = new System.Windows.Forms.Label();
            this.checkBoxPegNumberUpDown = new System.Windows.Forms.CheckBox();
            this.labelOffset = new System.Windows.Forms.Label();
            this.textBoxOffset = new System.Windows.Forms.TextBox();
            this.errorProviderAdvancedOptions = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderAdvancedOptions)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxpegNoIncrement
            // 
            resources.ApplyResources(this.textBoxpegNoIncrement, "textBoxpegNoIncrement");
            this.textBoxpegNoIncrement.Name = "textBoxpegNoIncrement";
            this.textBoxpegNoIncrement.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxpegNoIncrement_Validating);
            // 
            // textBox1stPegNo
            // 
            resources.ApplyResources(this.textBox1stPegNo, "textBox1stPegNo");
            this.textBox1stPegNo.Name = "textBox1stPegNo";
            this.textBox1stPegNo.Validating += new System.ComponentModel.CancelEventHandler(this.textBox1stPegNo_Validating);
            // 
            // textBox1stLineNo
            // 
            resources.ApplyResources(this.textBox1stLineNo, "textBox1stLineNo");
            this.textBox1stLineNo.Name = "textBox1stLineNo";
            this.textBox1stLineNo.Validating += new System.ComponentModel.CancelEventHandler(this.textBox1stLineNo_Validating);
            // 
            // labelPegNoIncrement
            // 
            resources.ApplyResources(this.labelPegNoIncrement, "labelPegNoIncrement");
            this.labelPegNoIncrement.Name = "labelPegNoIncrement";
            // 
            // label1stPegNo
            // 
            resources.ApplyResources(this.label1stPegNo, "label1stPegNo");
            this.label1stPegNo.Name = "label1stPegNo";
            // 
            // label1stLineNo
            // 
            resources.ApplyResources(this.label1stLineNo, "label1stLineNo");
            this.label1stLineNo.Name = "label1stLineNo";
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // labelPegNoPrefix
            // 
            resources.ApplyResources(this.labelPegNoPrefix, "labelPegNoPrefix");
            this.labelPegNoPrefix.Name = "labelPegNoPrefix";
            // 
            // textBoxPegNoPrefix
            // 
            resources.ApplyResources(this.textBoxPegNoPrefix, "textBoxPegNoPrefix");
            this.textBoxPegNoPrefix.Name = "textBoxPegNoPrefix";
            // 
            // textBoxPegNoSuffix
            // 
            resources.ApplyResources(this.textBoxPegNoSuffix, "textBoxPegNoSuffix");
            this.textBoxPegNoSuffix.Name = "textBoxPegNoSuffix";
            // 
            // labelPegNoSuffix
            // 
            resources.ApplyResources(this.labelPegNoSuffix, "labelPegNoSuffix");
            this.labelPegNoSuffix.Name = "labelPegNoSuffix";
            // 
            // checkBoxPegNumberUpDown
            // 
            resources.ApplyResources(this.checkBoxPegNumberUpDown, "checkBoxPegNumberUpDown");
            this.checkBoxPegNumberUpDown.Name = "checkBoxPegNumberUpDown";
            this.checkBoxPegNumberUpDown.UseVisualStyleBackColor = true;
            // 
            // labelOffset
            // 
            resources.ApplyResources(this.labelOffset, "labelOffset");
            this.labelOffset.Name = "labelOffset";
            // 
            // textBoxOffset
            // 
            resources.ApplyResources(this.textBoxOffset, "textBoxOffset");
            this.textBoxOffset.Name = "textBoxOffset";
            this.textBoxOffset.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxOffset_Validating);
            // 
            // errorProviderAdvancedOptions
            // 
            this.errorProviderAdvancedOptions.ContainerControl = this;
            // 
            // FormAdvancedOptions
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.Controls.Add(this.textBoxOffset);
            this.Controls.Add(this.labelOffset);
            this.Controls.Add(this.checkBoxPegNumberUpDown);
            this.Controls.Add(this.textBoxPegNoSuffix);
            this.Controls.Add(this.labelPegNoSuffix);
            this.Controls.Add(this.textBoxPegNoPrefix);
            this.Controls.Add(this.labelPegNoPrefix);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.textBoxpegNoIncrement);
            this.Controls.Add(this.textBox1stPegNo);
            this.Controls.Add(this.textBox1stLineNo);
            this.Controls.Add(this.labelPegNoIncrement);
            this.Controls.Add(this.label1stPegNo);
            this.Controls.Add(this.label1stLineNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAdvancedOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormAdvancedOptions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderAdvancedOptions)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBoxpegNoIncrement;
        private System.Windows.Forms.TextBox textBox1stPegNo;
        private System.Windows.Forms.TextBox textBox1stLineNo;
        private System.Windows.Forms.Label labelPegNoIncrement;
        private System.Windows.Forms.Label label1stPegNo;
        private System.Windows.Forms.Label label1stLineNo;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label labelPegNoPrefix;
        private System.Windows.Forms.TextBox textBoxPegNoPrefix;
        private System.Windows.Forms.TextBox textBoxPegNoSuffix;
        private System.Windows.Forms.Label labelPegNoSuffix;
        private System.Windows.Forms.CheckBox checkBoxPegNumberUpDown;
        private System.Windows.Forms.Label labelOffset;
        private System.Windows.Forms.TextBox textBoxOffset;
        private System.Windows.Forms.ErrorProvider errorProviderAdvancedOptions;
    }
}
