namespace SectionCreator {
	partial class FormPreview3D {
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
			this.components = new System.ComponentModel.Container();
			this.contextMenuStripAdvanced = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.resetViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.updateWindowSurfaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadDxfToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.loadMapInfoSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setMapInfoSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.showFocusPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showTraceEnvelopeIntersectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showTopoSurfaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showCompleteProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.followMapInfoSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.syncWithMapInfoWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.previewDrillholeProject = new Galrono.Windows.Drillhole.Threed.PreviewDrillholeProject();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripAdvanced.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStripAdvanced
			// 
			this.contextMenuStripAdvanced.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetViewToolStripMenuItem,
            this.updateWindowSurfaceToolStripMenuItem,
            this.loadDxfToolStripMenuItem,
            this.toolStripSeparator2,
            this.loadMapInfoSelectionToolStripMenuItem,
            this.setMapInfoSelectionToolStripMenuItem,
            this.toolStripSeparator1,
            this.showFocusPointToolStripMenuItem,
            this.showTraceEnvelopeIntersectionToolStripMenuItem,
            this.showTopoSurfaceToolStripMenuItem,
            this.showCompleteProjectToolStripMenuItem,
            this.followMapInfoSelectionToolStripMenuItem,
            this.syncWithMapInfoWindowToolStripMenuItem});
			this.contextMenuStripAdvanced.Name = "contextMenuStrip";
			this.contextMenuStripAdvanced.Size = new System.Drawing.Size(252, 258);
			// 
			// resetViewToolStripMenuItem
			// 
			this.resetViewToolStripMenuItem.Name = "resetViewToolStripMenuItem";
			this.resetViewToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.resetViewToolStripMenuItem.Text = "Reset View";
			this.resetViewToolStripMenuItem.Click += new System.EventHandler(this.resetViewToolStripMenuItem_Click);
			// 
			// updateWindowSurfaceToolStripMenuItem
			// 
			this.updateWindowSurfaceToolStripMenuItem.Name = "updateWindowSurfaceToolStripMenuItem";
			this.updateWindowSurfaceToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.updateWindowSurfaceToolStripMenuItem.Text = "Update Window Surface";
			this.updateWindowSurfaceToolStripMenuItem.Click += new System.EventHandler(this.updateWindowSurfaceToolStripMenuItem_Click);
			// 
			// loadDxfToolStripMenuItem
			// 
			this.loadDxfToolStripMenuItem.Name = "loadDxfToolStripMenuItem";
			this.loadDxfToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.loadDxfToolStripMenuItem.Text = "Load DXF...";
			this.loadDxfToolStripMenuItem.Click += new System.EventHandler(this.loadDxfToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(248, 6);
			// 
			// loadMapInfoSelectionToolStripMenuItem
			// 
			this.loadMapInfoSelectionToolStripMenuItem.Name = "loadMapInfoSelectionToolStripMenuItem";
			this.loadMapInfoSelectionToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.loadMapInfoSelectionToolStripMenuItem.Text = "Selection (MapInfo ---> 3D )";
			this.loadMapInfoSelectionToolStripMenuItem.Click += new System.EventHandler(this.loadMapInfoSelectionToolStripMenuItem_Click);
			// 
			// setMapInfoSelectionToolStripMenuItem
			// 
			this.setMapInfoSelectionToolStripMenuItem.Name = "setMapInfoSelectionToolStripMenuItem";
			this.setMapInfoSelectionToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.setMapInfoSelectionToolStripMenuItem.Text = "Selection (3D ----> MapInfo)";
			this.setMapInfoSelectionToolStripMenuItem.Click += new System.EventHandler(this.setMapInfoSelectionToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(248, 6);
			// 
			// showFocusPointToolStripMenuItem
			// 
			this.showFocusPointToolStripMenuItem.Name = "showFocusPointToolStripMenuItem";
			this.showFocusPointToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.showFocusPointToolStripMenuItem.Text = "Show Focus Point";
			this.showFocusPointToolStripMenuItem.Click += new System.EventHandler(this.showFocusPointToolStripMenuItem_Click);
			// 
			// showTraceEnvelopeIntersectionToolStripMenuItem
			// 
			this.showTraceEnvelopeIntersectionToolStripMenuItem.Checked = true;
			this.showTraceEnvelopeIntersectionToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.showTraceEnvelopeIntersectionToolStripMenuItem.Name = "showTraceEnvelopeIntersectionToolStripMenuItem";
			this.showTraceEnvelopeIntersectionToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.showTraceEnvelopeIntersectionToolStripMenuItem.Text = "Show Trace Envelope Intersection";
			this.showTraceEnvelopeIntersectionToolStripMenuItem.Click += new System.EventHandler(this.showTraceEnvelopeIntersectionToolStripMenuItem_Click);
			// 
			// showTopoSurfaceToolStripMenuItem
			// 
			this.showTopoSurfaceToolStripMenuItem.Name = "showTopoSurfaceToolStripMenuItem";
			this.showTopoSurfaceToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.showTopoSurfaceToolStripMenuItem.Text = "Show Window Surface";
			this.showTopoSurfaceToolStripMenuItem.Click += new System.EventHandler(this.showWindowSurfaceToolStripMenuItem_Click);
			// 
			// showCompleteProjectToolStripMenuItem
			// 
			this.showCompleteProjectToolStripMenuItem.Checked = true;
			this.showCompleteProjectToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.showCompleteProjectToolStripMenuItem.Name = "showCompleteProjectToolStripMenuItem";
			this.showCompleteProjectToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.showCompleteProjectToolStripMenuItem.Text = "Show Traces Outside Envelope";
			this.showCompleteProjectToolStripMenuItem.Click += new System.EventHandler(this.showCompleteProjectToolStripMenuItem_Click);
			// 
			// followMapInfoSelectionToolStripMenuItem
			// 
			this.followMapInfoSelectionToolStripMenuItem.Name = "followMapInfoSelectionToolStripMenuItem";
			this.followMapInfoSelectionToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.followMapInfoSelectionToolStripMenuItem.Text = "Sync Selection with MapInfo";
			this.followMapInfoSelectionToolStripMenuItem.Click += new System.EventHandler(this.followMapInfoSelectionToolStripMenuItem_Click);
			// 
			// syncWithMapInfoWindowToolStripMenuItem
			// 
			this.syncWithMapInfoWindowToolStripMenuItem.Name = "syncWithMapInfoWindowToolStripMenuItem";
			this.syncWithMapInfoWindowToolStripMenuItem.Size = new System.Drawing.Size(251, 22);
			this.syncWithMapInfoWindowToolStripMenuItem.Text = "Sync with MapInfo Window";
			this.syncWithMapInfoWindowToolStripMenuItem.Click += new System.EventHandler(this.syncWithMapInfoWindowToolStripMenuItem_Click);
			// 
			// _toolTip
			// 
			this._toolTip.AutomaticDelay = 0;
			// 
			// previewDrillholeProject
			// 
			this.previewDrillholeProject.AutoUpdateSelection = false;
			this.previewDrillholeProject.AutoUpdateWindowSurface = false;
			this.previewDrillholeProject.Dock = System.Windows.Forms.DockStyle.Fill;
			this.previewDrillholeProject.DownholeSettings = null;
			this.previewDrillholeProject.DrillholeProject = null;
			this.previewDrillholeProject.FocusedTraces = new string[0];
			this.previewDrillholeProject.ForceSoftwareDrivers = false;
			this.previewDrillholeProject.HardwareAccelerate = true;
			this.previewDrillholeProject.Location = new System.Drawing.Point(0, 0);
			this.previewDrillholeProject.MapInfo = null;
			this.previewDrillholeProject.Name = "previewDrillholeProject";
			this.previewDrillholeProject.SectionLines = new Galrono.Drillholes.Desurvey.SectionEnvelope[0];
			this.previewDrillholeProject.ShowClippedSurveyTraces = false;
			this.previewDrillholeProject.ShowCompleteProject = true;
			this.previewDrillholeProject.ShowFocusPoint = false;
			this.previewDrillholeProject.ShowWindowSurface = true;
			this.previewDrillholeProject.Size = new System.Drawing.Size(474, 311);
			this.previewDrillholeProject.TabIndex = 1;
			this.previewDrillholeProject.UsePureDeviceIfAvailable = true;
			this.previewDrillholeProject.VerticalExaggeration = 1D;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripSeparator3,
            this.toolStripMenuItem7,
            this.toolStripMenuItem9});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(252, 76);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(251, 22);
			this.toolStripMenuItem1.Text = "Reset View";
			this.toolStripMenuItem1.Click += new System.EventHandler(this.resetViewToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(248, 6);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Checked = true;
			this.toolStripMenuItem7.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(251, 22);
			this.toolStripMenuItem7.Text = "Show Trace Envelope Intersection";
			this.toolStripMenuItem7.Click += new System.EventHandler(this.showTraceEnvelopeIntersectionToolStripMenuItem_Click);
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.Checked = true;
			this.toolStripMenuItem9.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			this.toolStripMenuItem9.Size = new System.Drawing.Size(251, 22);
			this.toolStripMenuItem9.Text = "Show Traces Outside Envelope";
			this.toolStripMenuItem9.Click += new System.EventHandler(this.showCompleteProjectToolStripMenuItem_Click);
			// 
			// FormPreview3D
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(474, 311);
			this.Controls.Add(this.previewDrillholeProject);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPreview3D";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Preview 3D";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPreview_FormClosing);
			this.Load += new System.EventHandler(this.FormPreview_Load);
			this.contextMenuStripAdvanced.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.ToolTip _toolTip;
		private Galrono.Windows.Drillhole.Threed.PreviewDrillholeProject previewDrillholeProject;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripAdvanced;
		private System.Windows.Forms.ToolStripMenuItem loadMapInfoSelectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showTopoSurfaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showCompleteProjectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem resetViewToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem followMapInfoSelectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem updateWindowSurfaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem setMapInfoSelectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem syncWithMapInfoWindowToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem showFocusPointToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadDxfToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showTraceEnvelopeIntersectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
	}
}
