namespace TableValidator.UI
{
    partial class TabButton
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnTab = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnTab
            // 
            this.btnTab.AllowDrop = true;
            this.btnTab.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnTab.FlatAppearance.BorderSize = 0;
            this.btnTab.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.btnTab.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.btnTab.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTab.Location = new System.Drawing.Point(0, 0);
            this.btnTab.Name = "btnTab";
            this.btnTab.Size = new System.Drawing.Size(114, 26);
            this.btnTab.TabIndex = 0;
            this.btnTab.Text = "TabNaME mua";
            this.btnTab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTab.UseVisualStyleBackColor = false;
            this.btnTab.Click += new System.EventHandler(this.btnTab_Click);
            this.btnTab.DragDrop += new System.Windows.Forms.DragEventHandler(this.btnTab_DragDrop);
            this.btnTab.DragOver += new System.Windows.Forms.DragEventHandler(this.btnTab_DragOver);
            this.btnTab.Enter += new System.EventHandler(this.btnTab_Enter);
            this.btnTab.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnTab_MouseMove);
            // 
            // TabButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTab);
            this.MinimumSize = new System.Drawing.Size(50, 2);
            this.Name = "TabButton";
            this.Size = new System.Drawing.Size(114, 26);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnTab;
    }
}
