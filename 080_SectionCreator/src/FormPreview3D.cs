/*
 * Hosts a 3D drillhole preview control, hands it the MapInfo connection and drillhole project, and
 * lets the owner push section geometry and display settings into it. Update3DView builds the
 * section envelopes, applies the settings and then redraws. The context-menu handlers toggle
 * display and sync flags on the control. When the user closes the form it is hidden rather than
 * closed, so the same instance can be shown again later.
 */
using Galrono;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.Downhole;
using Galrono.Drillholes.SectionCreator;
using Galrono.IO.Drillholes;
using Galrono.Windows.Drillhole.Threed;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SectionCreator {
	public partial class FormPreview3D : Form {
		private MIConnection _mapInfo;
		private MapInfoDrillholeProject _project;
		private SectionCreatorEngine _sectionEngine;

		public FormPreview3D(MIConnection mapInfo, MapInfoDrillholeProject project, SectionCreatorEngine sectionEngine) {
			_mapInfo = mapInfo;
			_project = project;
			_sectionEngine = sectionEngine;
			// Designer controls must exist before their properties are set. InitGraph runs last so
			// the control already has the connection and project.
			this.InitializeComponent();
			if (this.DesignMode) { return; }

			this.previewDrillholeProject.MapInfo = _mapInfo;
			this.previewDrillholeProject.DrillholeProject = _project;
			this.previewDrillholeProject.InitGraph();
		}

		#region Event Handlers

		private void FormPreview_Load(object sender, EventArgs e) {
			if (this.DesignMode) { return; }

			// The menu is chosen once, when the form first loads. Holding Ctrl at that moment
			// gives the advanced menu for the form's whole lifetime.
			if (NativeWIN32.IsKeyDown(Keys.ControlKey)) {
				this.previewDrillholeProject.ContextMenuStrip = contextMenuStripAdvanced;
			} else {
				this.previewDrillholeProject.ContextMenuStrip = contextMenuStrip;
			}

			// The control's flags are set from the menu items' initial checked states. For
			// example, the designer sets ShowClippedSurveyTraces to false, but the item starts
			// checked, so it becomes true here.
			this.previewDrillholeProject.ShowClippedSurveyTraces = showTraceEnvelopeIntersectionToolStripMenuItem.Checked;
			this.previewDrillholeProject.ShowWindowSurface = showTopoSurfaceToolStripMenuItem.Checked;
		}

		private void FormPreview_FormClosing(object sender, FormClosingEventArgs e) {
			// Only a UserClosing close is cancelled and turned into Hide. Other close reasons
			// proceed normally.
			if (e.CloseReason == CloseReason.UserClosing) {
				e.Cancel = true;
				this.Hide();
			}
		}

		#endregion

		public void RefreshView() {
			this.previewDrillholeProject.RefreshView();
		}

		/// <summary>
		/// Each given line gets its own envelope, using the engine's envelope width. When lines is
		/// null, a single envelope is built from the engine's polyline, and only in Section plot
		/// mode. Even then it needs a focused collar or a nonzero origin: with no collars and an
		/// origin of (0,0), the array stays empty and no section is drawn.
		/// </summary>
		public void Update3DView(SectionLine[] lines, string[] focusedCollars, double verticalExaggeration, double verticalExaggerationBaseZ, DownholeStore downholeSettings) {
			var envelopes = new List<SectionEnvelope>();
			if (lines != null) {
				foreach (var line in lines) {
					envelopes.Add(new SectionEnvelope(line.Line, this._sectionEngine.SectionEnvelopeWidth));
				}
			} else {
				if (this._sectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Section) {
					if (focusedCollars.Length > 0 || this._sectionEngine.SectionOriginX != 0 || this._sectionEngine.SectionOriginY != 0) {
						envelopes.Add(new SectionEnvelope(this._sectionEngine.SectionPolyline, this._sectionEngine.SectionEnvelopeWidth));
					}
				}
			}
			this.previewDrillholeProject.SectionLines = envelopes.ToArray();

			// All settings are assigned before RefreshView so that the redraw uses them.
			this.previewDrillholeProject.VerticalExaggeration = verticalExaggeration;
			this.previewDrillholeProject.VerticalExaggerationBaseZ = verticalExaggerationBaseZ;
			this.previewDrillholeProject.DownholeSettings = downholeSettings;
			this.previewDrillholeProject.FocusedTraces = focusedCollars;
			this.previewDrillholeProject.RefreshView();
		}

		public void ResetView() {
			this.previewDrillholeProject.ResetView();
		}

		public bool CreateTraces(string[] collars) {
			return this.previewDrillholeProject.CreateTraces(collars);
		}

		/// <summary>
		/// This rebuilds the window surface without redrawing. The menu handler below redraws
		/// afterwards.
		/// </summary>
		public void SetupSurfaceCache() {
			this.previewDrillholeProject.RefreshWindowSurface();
		}

		#region Context Menus event handlers

		private void resetViewToolStripMenuItem_Click(object sender, EventArgs e) {
			ResetView();
		}

		private void loadMapInfoSelectionToolStripMenuItem_Click(object sender, EventArgs e) {
			this.previewDrillholeProject.LoadMapInfoSelection();
		}

		private void setMapInfoSelectionToolStripMenuItem_Click(object sender, EventArgs e) {
			this.previewDrillholeProject.SaveSelectionInMapInfo();
		}

		private void updateWindowSurfaceToolStripMenuItem_Click(object sender, EventArgs e) {
			this.previewDrillholeProject.RefreshWindowSurface();
			this.RefreshView();
		}

		/// <summary>
		/// Only the clicked item's check mark is flipped. Items in the two menus that share a
		/// handler therefore keep separate checked states.
		/// </summary>
		private void showWindowSurfaceToolStripMenuItem_Click(object sender, EventArgs e) {
			var item = sender as ToolStripMenuItem;
			item.Checked = !item.Checked;
			this.previewDrillholeProject.ShowWindowSurface = item.Checked;
			this.previewDrillholeProject.RefreshView();
		}

		private void showCompleteProjectToolStripMenuItem_Click(object sender, EventArgs e) {
			var item = sender as ToolStripMenuItem;
			item.Checked = !item.Checked;
			this.previewDrillholeProject.ShowCompleteProject = item.Checked;
			this.previewDrillholeProject.RefreshView();
		}

		/// <summary>
		/// These two handlers only switch automatic MapInfo syncing on or off, so they do not
		/// redraw.
		/// </summary>
		private void followMapInfoSelectionToolStripMenuItem_Click(object sender, EventArgs e) {
			var item = sender as ToolStripMenuItem;
			item.Checked = !item.Checked;
			this.previewDrillholeProject.AutoUpdateSelection = item.Checked;
		}

		private void syncWithMapInfoWindowToolStripMenuItem_Click(object sender, EventArgs e) {
			var item = sender as ToolStripMenuItem;
			item.Checked = !item.Checked;
			this.previewDrillholeProject.AutoUpdateWindowSurface = item.Checked;
		}

		private void showFocusPointToolStripMenuItem_Click(object sender, EventArgs e) {
			var item = sender as ToolStripMenuItem;
			item.Checked = !item.Checked;
			this.previewDrillholeProject.ShowFocusPoint = item.Checked;
			this.previewDrillholeProject.RefreshView();
		}

		private void showTraceEnvelopeIntersectionToolStripMenuItem_Click(object sender, EventArgs e) {
			var item = sender as ToolStripMenuItem;
			item.Checked = !item.Checked;
			this.previewDrillholeProject.ShowClippedSurveyTraces = item.Checked;
			this.previewDrillholeProject.RefreshView();
		}

		private void loadDxfToolStripMenuItem_Click(object sender, EventArgs e) {
			var fileDialog = new OpenFileDialog();
			fileDialog.Filter = "Dxf Files (*.dxf)|*.dxf";
			// Cancelling the file dialog loads nothing. Otherwise Yes loads the polygons filled
			// and No loads them as wireframe.
			if (fileDialog.ShowDialog(this) == DialogResult.OK) {
				bool fill;
				var result = MessageBox.Show(this, "Do you want to fill polygons?", "Wire Frame or Filled", MessageBoxButtons.YesNo);
				if (result == DialogResult.Yes) {
					fill = true;
				} else {
					fill = false;
				}
				this.previewDrillholeProject.AddDXF(fileDialog.FileName, fill);
			}
		}

		#endregion
	}
}
