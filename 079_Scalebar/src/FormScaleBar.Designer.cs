namespace Scalebar
{
    partial class FormScaleBar
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Galrono.Windows.Forms.ScaleBar scaleBar;
        private System.Windows.Forms.Timer timerUpdate;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormScaleBar));
            this.scaleBar = new Galrono.Windows.Forms.ScaleBar();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveToMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.showInsideMapInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keepOnTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.labelInstuctions = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // scaleBar
            // 
            this.scaleBar.BackColor = System.Drawing.Color.White;
            this.scaleBar.ContextMenuStrip = this.contextMenuStrip;
            this.scaleBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scaleBar.LabelsAbove = true;
            this.scaleBar.Location = new System.Drawing.Point(0, 0);
            this.scaleBar.MapPixelWidth = 100;
            this.scaleBar.MapWorldWidth = 1000;
            this.scaleBar.Name = "scaleBar";
            this.scaleBar.Padding = new System.Windows.Forms.Padding(3);
            this.scaleBar.ScaleBarBackground = System.Drawing.Color.White;
            this.scaleBar.ScaleBarStyle = Galrono.Windows.Forms.ScaleBar.Style.STEPPED_LINE;
            this.scaleBar.Segments = 2;
            this.scaleBar.Size = new System.Drawing.Size(198, 33);
            this.scaleBar.TabIndex = 0;
            this.scaleBar.Units = "m";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToMapToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.toolStripSeparator1,
            this.showInsideMapInfoToolStripMenuItem,
            this.keepOnTopToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(176, 98);
            // 
            // saveToMapToolStripMenuItem
            // 
            this.saveToMapToolStripMenuItem.Name = "saveToMapToolStripMenuItem";
            this.saveToMapToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.saveToMapToolStripMenuItem.Text = "Save to Map...";
            this.saveToMapToolStripMenuItem.Click += new System.EventHandler(this.saveToMapToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.optionsToolStripMenuItem.Text = "Options...";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(172, 6);
            // 
            // showInsideMapInfoToolStripMenuItem
            // 
            this.showInsideMapInfoToolStripMenuItem.Checked = true;
            this.showInsideMapInfoToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showInsideMapInfoToolStripMenuItem.Name = "showInsideMapInfoToolStripMenuItem";
            this.showInsideMapInfoToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.showInsideMapInfoToolStripMenuItem.Text = "Show Inside MapInfo";
            this.showInsideMapInfoToolStripMenuItem.Click += new System.EventHandler(this.showInsideMapInfoToolStripMenuItem_Click);
            // 
            // keepOnTopToolStripMenuItem
            // 
            this.keepOnTopToolStripMenuItem.Checked = true;
            this.keepOnTopToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.keepOnTopToolStripMenuItem.Name = "keepOnTopToolStripMenuItem";
            this.keepOnTopToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.keepOnTopToolStripMenuItem.Text = "Keep On Top";
            this.keepOnTopToolStripMenuItem.Click += new System.EventHandler(this.keepOnTopToolStripMenuItem_Click);
            // 
            // timerUpdate
            // 
            this.timerUpdate.Enabled = true;
            this.timerUpdate.Interval = 500;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // labelInstuctions
            // 
            this.labelInstuctions.BackColor = System.Drawing.Color.White;
            this.labelInstuctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelInstuctions.Location = new System.Drawing.Point(0, 0);
            this.labelInstuctions.Name = "labelInstuctions";
            this.labelInstuctions.Size = new System.Drawing.Size(198, 33);
            this.labelInstuctions.TabIndex = 1;
            this.labelInstuctions.Text = "Select Mapper to show Scalebar...";
            this.labelInstuctions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormScaleBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(198, 33);
            this.Controls.Add(this.scaleBar);
            this.Controls.Add(this.labelInstuctions);
            this.MaximumSize = new System.Drawing.Size(834, 78);
            this.MinimumSize = new System.Drawing.Size(138, 57);
            this.Name = "FormScaleBar";
            this.Text = "ScaleBar";
            this.Load += new System.EventHandler(this.FormOverview_Load);
            this.Shown += new System.EventHandler(this.FormScaleBar_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormScaleBar_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem saveToMapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showInsideMapInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem keepOnTopToolStripMenuItem;
        private System.Windows.Forms.Label labelInstuctions;
    }
}
