using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Galrono.Core;
using Galrono.Core.Geometry;
using Galrono.Drillholes.Core;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.Downhole;
using Galrono.Drillholes.SectionCreator;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.Windows;
using Galrono.Windows.Forms;
using Galrono.Windows.Drillhole;
using Galrono.Windows.Drillhole.Threed;
using SectionCreator.Properties;

namespace SectionCreator
{
	/// <summary>
	/// SectionCreator main window.
	/// </summary>
	public partial class SectionCreatorForm : UtilityForm
	{
		/// <summary>
		/// Process a 'Load Settings' request from the UI.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void buttonLoadSettings_Click(object sender, EventArgs e)
		{
			FormLoadSettingsFrom form = new FormLoadSettingsFrom();
			form.SectionManager = _sectionEngine.DrillholeProject.SectionManager;
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				if (form.Selected != null)
				{
					LoadIterfaceFrom(form.Selected);
				}
				UpdateInterface(_sectionEngine, null);
			}
		}

		private void LoadIterfaceFrom(MapInfoDrillholeSection section)
		{
			string defFile = Path.Combine(section.SectionPath, section.SectionDefinitionFile);
			if (File.Exists(defFile))
			{
				string message = null;
				SectionCreatorEngine newSectionEngine = SectionCreatorEngine.LoadFromXML(defFile, ref message);
				if (newSectionEngine != null)
				{
					_sectionEngine.SectionOriginZ = 0;
					LoadIterfaceFrom(newSectionEngine);
				}
				else
				{
					AlertUser(message);
				}
			}
			else
			{
				if (section.IsHorizontalPlan == true)
				{
					_sectionEngine.PlotType = SectionCreatorEngine.PlotTypes.Plan;
					_sectionEngine.PlanCentralElevation = section.Z;
					_sectionEngine.PlanElevationWidth = section.Width;
					_sectionEngine.Name = section.Name;
				}
				else
				{
					_sectionEngine.PlotType = SectionCreatorEngine.PlotTypes.Section;
					_sectionEngine.SectionOriginX = section.StartEasting;
					_sectionEngine.SectionOriginY = section.StartNorthing;
					_sectionEngine.SectionOriginZ = 0;
					_sectionEngine.SectionLength = section.Length;
					_sectionEngine.SectionOrientation = section.OrientationDeg;
					_sectionEngine.Name = section.Name;
				}

				_sectionEngine.VerticalExaggeration = section.VerticalExageration;
				_sectionEngine.VerticalExaggerationBaseZ = section.VerticalExagerationBaseZ;
				LoadIterfaceFrom(_sectionEngine);
			}
		}

		private void LoadIterfaceFrom(SectionCreatorEngine sectionEngine)
		{
			_selectedLines = null; // The next preview generation should use the new selectedLines

			// Update the UI.
			_sectionEngine = sectionEngine;

			// UI For a Horizontal Plan
			if (sectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Plan)
			{
				// Set the display type.
				radioButtonHorizontal.Checked = true;
				UpdateInterface(sectionEngine, sectionEngine.Name);
			}
			// UI for Vertical Section
			else
			{
				// Set the display type.
				radioButtonVertical.Checked = true;

				// Generate Using an Envelope
				if (sectionEngine.HoleSelectionType == SectionCreatorEngine.HoleSelectionTypes.Envelope)
				{
					radioButtonSelectEnvelope.Checked = true;
				}
				// Generate Manually
				else
				{
					radioButtonSelectManual.Checked = true;
				}

				UpdateInterface(sectionEngine, sectionEngine.Name);
			}

			UpdatePreview();

		}



		private void comboBoxNameSection_KeyPress(object sender, KeyPressEventArgs e)
		{
			_sectionNameManuallyEdited = true; // Don't overwrite what the user typed
			validate_OnKeyPressEnter(sender, e);
		}

		/// <summary>
		/// Process a radio button control status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void displayType_CheckedChanged(object sender, EventArgs e)
		{
			bool isHorizontal = radioButtonHorizontal.Checked;
			bool isVertical = !isHorizontal;

			bool isManualSelect = radioButtonSelectManual.Checked;
			bool isSelectEnvelope = radioButtonSelectEnvelope.Checked;

			groupBoxPlan.Visible = isHorizontal;

			// We can have 2 groupboxes - One for select for Drillhole Collars, and One for Manual Select Hole for Trenches
			groupBoxPlanHoles.Visible = isHorizontal;

			// All Section "Options"
			groupBoxDefineBy.Visible = isVertical;

			groupBoxEnvelope.Visible = isVertical;
			groupBoxOutputSection.Visible = isVertical;

			// Plan Options
			groupBoxOutputPlan.Visible = isHorizontal;

			groupBoxManualHoleSelection.Visible = ((isVertical) ? isManualSelect : false);
			groupBoxEnvelopeHoles.Visible = ((isVertical) ? isSelectEnvelope : false);

			UpdateInterface_MultiSectionCreation();

			// Only allow Desurvey All for Horizontal Plans
			if (isVertical)
			{
				_sectionEngine.PlotType = SectionCreatorEngine.PlotTypes.Section;
				itemSelectDownholeTables.Enabled = true;
			}
			else
			{
				_sectionEngine.PlotType = SectionCreatorEngine.PlotTypes.Plan;
				itemSelectDownholeTables.Enabled = checkBoxDesurveyAll.Checked;
			}

			UpdateInterface_Annotation(_sectionEngine); // We need to re-do the UI to match the type of 'output'
			UpdatePreview();

			// Enable the Top and Surfaces
			groupBoxTopo.Enabled = isVertical;
			groupBoxOtherSurface.Enabled = isVertical;
		}

		// Desurvey all Collars (including those potentially not in the envelope)
		// This is only appropriate for a horizontal plan
		private void checkBoxDesurveyAll_CheckedChanged(object sender, EventArgs e)
		{
			if (_sectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Plan)
			{
				itemSelectDownholeTables.Enabled = checkBoxDesurveyAll.Checked;

				if (checkBoxDesurveyAll.Checked == true)
				{
					// Let them know this will be slow
					_warningProvider.SetError(checkBoxDesurveyAll, Resources.WarningSlowPlan);
				}
				else
				{
					_warningProvider.SetError(checkBoxDesurveyAll, string.Empty);
				}
			}
		}

		/// <summary>
		/// Process a radio button control status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void defineBy_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonSelectEnvelope.Checked == true)
			{
				_sectionEngine.HoleSelectionType = SectionCreatorEngine.HoleSelectionTypes.Envelope;

				groupBoxGenerateMultipleSections.Enabled = true; // You can now generate multiple Sections
			}
			else
			{
				_sectionEngine.HoleSelectionType = SectionCreatorEngine.HoleSelectionTypes.Manual;

				// You can not generate multiple sections
				groupBoxGenerateMultipleSections.Enabled = false;
				checkBoxGenerateMultipleSections.Checked = false;
			}

			groupBoxEnvelopeHoles.Visible = (radioButtonVertical.Checked && radioButtonSelectEnvelope.Checked);
			groupBoxManualHoleSelection.Visible = (radioButtonVertical.Checked && radioButtonSelectManual.Checked);

			checkBoxCompleteHoleTraces.Enabled = radioButtonSelectEnvelope.Checked;
			checkBoxIncludeIntersectionsAtDepth.Enabled = radioButtonSelectEnvelope.Checked;
			UpdateInterface_SectionEnvelope(_sectionEngine);
		}

		/// <summary>
		/// Process a groupbox visibility change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void groupBoxManualHoleSelection_VisibleChanged(object sender, EventArgs e)
		{
			if (groupBoxManualHoleSelection.Visible == true)
			{
				UpdateInterface_ManualHoles();
			}
		}

		/// <summary>
		/// Process a groupbox visibility change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void groupBoxPlanHoles_VisibleChanged(object sender, EventArgs e)
		{
			if (groupBoxPlanHoles.Visible == true)
			{
				UpdateInterface_PlanHoles();
			}
		}

		/// <summary>
		/// Process a 'Populate from MapInfo' selection button click.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void buttonSelectCollarsFromMapInfo_Click(object sender, EventArgs e)
		{
			string[] selected = _sectionEngine.GetSelectedCollars(_drillholeProject);

			if (selected != null)
			{
				UpdateInterface_ListBoxSelect(itemSelectPlanHoles, selected);
			}
		}

		/// <summary>
		/// Process a 'Populate from MapInfo' selection button click.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void buttonPopulateFromMapInfo_Click(object sender, EventArgs e)
		{
			string[] selected = _sectionEngine.GetSelectedCollars(_drillholeProject);

			if (selected != null)
			{
				UpdateInterface_ListBoxSelect(itemSelectManualHoles, selected);
			}
		}

		/// <summary>
		/// Process a checkbox control status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void checkBoxFilter_CheckedChanged(object sender, EventArgs e)
		{
			bool isChecked = checkBoxFilter.Checked;
			if (isChecked == true)
			{
				if (_formFilter.ShowDialog(this) == DialogResult.OK)
				{
					UpdateInterface_ListBoxEnvelopeSync(false, _sectionEngine, listBoxEnvelopeHoles, _formFilter.itemSelectEnvelope);
					listBoxEnvelopeHoles.Enabled = false;
					buttonFilter.Enabled = true;
				}
				else
				{
					checkBoxFilter.Checked = false;
				}
			}
			else
			{
				UpdateInterface_ListBoxSelectAll(listBoxEnvelopeHoles);
				_formFilter.itemSelectEnvelope.TriggerSelectAll();
				listBoxEnvelopeHoles.Enabled = true;
				buttonFilter.Enabled = false;
			}
		}

		/// <summary>
		/// Process a 'Filter' button click event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void buttonFilter_Click(object sender, EventArgs e)
		{
			if (_formFilter.ShowDialog(this) == DialogResult.OK)
			{
				UpdateInterface_ListBoxEnvelopeSync(false, _sectionEngine, listBoxEnvelopeHoles, _formFilter.itemSelectEnvelope);
			}
		}

		/// <summary>
		/// Process a 'Close' button click event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Process a checkbox status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void checkBoxUseElevationRange_CheckedChanged(object sender, EventArgs e)
		{
			panelUseElevationRange.Enabled = checkBoxUseElevationRange.Checked;
		}

		/// <summary>
		/// Process a checkbox status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void checkBoxGenerateMultipleSections_CheckedChanged(object sender, EventArgs e)
		{
			bool enabled = checkBoxGenerateMultipleSections.Checked;

			panelMultiSectCreate.Enabled = enabled;

			if (enabled == true)
			{
				// Clear the name so we don't mix them up
				if (_sectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Section)
				{
					comboBoxNameSection.Text = string.Empty;
				}
				else
				{
					textBoxNamePlan.Text = string.Empty;
				}

				// If the sectionEngine is properly defined, set the multi section offset update to the section width
				if (_sectionEngine != null)
				{
					textBoxOffsetMultiSection.Text = (_sectionEngine.SectionEnvelopeWidth * 2).ToString();
				}
			}
			else
			{
				_selectedLines = null; // Clear the manual multi polylines, they are not applicable
			}

			// The user has changed the UI to make returned file names different
			UpdateInterface_NameOptions(_sectionEngine, null);
		}

		/// <summary>
		/// Process a checkbox control status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void checkBoxDepthTicks_CheckedChanged(object sender, EventArgs e)
		{
			panelDepthTicks.Enabled = checkBoxDepthTicks.Checked;

			if (panelDepthTicks.Enabled == false)
			{
				checkBoxShowLabels.Checked = false;
				checkBoxShowDistFromPlane.Enabled = false;
			}
			panelDepthLabels.Enabled = false;
		}

		/// <summary>
		/// Process a checkbox control status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void checkBoxCollarLabel_CheckedChanged(object sender, EventArgs e)
		{
			// Don't allow us to edit the label if we don't have any mdbs
			if (_drillholeProject.DrillholeCollarTable == null)
			{
				buttonCollarLabel.Enabled = false;
			}
			else
			{
				buttonCollarLabel.Enabled = checkBoxCollarLabel.Checked;
			}

			if (_drillholeProject.CosteanCollarTable == null)
			{
				buttonTrenchCollarLabel.Enabled = false;
			}
			else
			{
				buttonTrenchCollarLabel.Enabled = checkBoxCollarLabel.Checked;
			}
		}

		/// <summary>
		/// Process a checkbox control status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void checkBoxBottomLabel_CheckedChanged(object sender, EventArgs e)
		{
			// Don't allow us to edit the label if we don't have any mdbs
			if (_drillholeProject.DrillholeCollarTable == null)
			{
				buttonBottomLabel.Enabled = false;
			}
			else
			{
				buttonBottomLabel.Enabled = checkBoxBottomLabel.Checked;
			}

			if (_drillholeProject.CosteanCollarTable == null)
			{
				buttonTrenchBottomLabel.Enabled = false;
			}
			else
			{
				buttonTrenchBottomLabel.Enabled = checkBoxBottomLabel.Checked;
			}
		}

		/// <summary>
		/// Process a checkbox control status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void checkBoxTopIntersect_CheckedChanged(object sender, EventArgs e)
		{
			// Don't allow us to edit the label if we don't have any mdbs
			if (_drillholeProject.DrillholeCollarTable == null)
			{
				buttonTopIntersectLabel.Enabled = false;
			}
			else
			{
				buttonTopIntersectLabel.Enabled = checkBoxTopIntersect.Checked;
			}

			if (_drillholeProject.CosteanCollarTable == null)
			{
				buttonTrenchTopIntersectLabel.Enabled = false;
			}
			else
			{
				buttonTrenchTopIntersectLabel.Enabled = checkBoxTopIntersect.Checked;
			}
		}

		/// <summary>
		/// Process a checkbox control status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void checkBoxBottomIntersect_CheckedChanged(object sender, EventArgs e)
		{
			// Don't allow us to edit the label if we don't have any mdbs
			if (_drillholeProject.DrillholeCollarTable == null)
			{
				buttonBottomIntersectLabel.Enabled = false;
			}
			else
			{
				buttonBottomIntersectLabel.Enabled = checkBoxBottomIntersect.Checked;
			}

			if (_drillholeProject.CosteanCollarTable == null)
			{
				buttonTrenchBottomIntersectLabel.Enabled = false;
			}
			else
			{
				buttonTrenchBottomIntersectLabel.Enabled = checkBoxBottomIntersect.Checked;
			}
		}

		/// <summary>
		/// Process a checkbox control status change event.
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void checkBoxDownholeDisplay_CheckedChanged(object sender, EventArgs e)
		{
			comboBoxDownholeDisplay.Enabled = checkBoxDownholeDisplay.Checked;
			comboBoxDownholeDisplay_SelectedIndexChanged(sender, e);

			Update3DPreview();
		}

		private void otherSurfaceOffset_CheckedChanged(object sender, EventArgs e)
		{
			textBoxSurfaceOffset.Enabled = radioButtonSpecifyOffset.Checked;
		}

		private void otherSurfaceScale_CheckedChanged(object sender, EventArgs e)
		{
			textBoxSurfaceScale.Enabled = radioButtonSpecifyScale.Checked;
		}

		private void buttonCollarLabel_Click(object sender, EventArgs e)
		{
			_sectionEngine.CollarLabelTemplate = EditLabel(_sectionEngine.CollarLabelTemplate, false, false);
		}

		private void buttonBottomLabel_Click(object sender, EventArgs e)
		{
			_sectionEngine.EOHLabelTemplate = EditLabel(_sectionEngine.EOHLabelTemplate, true, false);
		}

		private void buttonTopIntersectLabel_Click(object sender, EventArgs e)
		{
			_sectionEngine.TopIntersectLabelTemplate = EditLabel(_sectionEngine.TopIntersectLabelTemplate, true, false);
		}

		private void buttonBottomIntersectLabel_Click(object sender, EventArgs e)
		{
			_sectionEngine.BottomIntersectLabelTemplate = EditLabel(_sectionEngine.BottomIntersectLabelTemplate, true, false);
		}

		private void buttonTrenchCollarLabel_Click(object sender, EventArgs e)
		{
			_sectionEngine.TrenchCollarLabelTemplate = EditLabel(_sectionEngine.TrenchCollarLabelTemplate, false, true);
		}

		private void buttonTrenchBottomLabel_Click(object sender, EventArgs e)
		{
			_sectionEngine.TrenchEOHLabelTemplate = EditLabel(_sectionEngine.TrenchEOHLabelTemplate, true, true);
		}

		private void buttonTrenchTopIntersectLabel_Click(object sender, EventArgs e)
		{
			_sectionEngine.TrenchTopIntersectLabelTemplate = EditLabel(_sectionEngine.TrenchTopIntersectLabelTemplate, true, true);
		}

		private void buttonTrenchBottomIntersectLabel_Click(object sender, EventArgs e)
		{
			_sectionEngine.TrenchBottomIntersectLabelTemplate = EditLabel(_sectionEngine.TrenchBottomIntersectLabelTemplate, true, true);
		}

		private string EditLabel(string label, bool eohLabel, bool isTrench)
		{
			var formLabelEditor = new FormLabelEditor();
			var outputLabel = label;

			formLabelEditor.CollarTable = _sectionEngine.DrillholeProject.DrillholeCollarTable;
			formLabelEditor.TrenchCollarTable = _sectionEngine.DrillholeProject.CosteanCollarTable;
			formLabelEditor.IsTrench = isTrench;
			formLabelEditor.Label = label;
			formLabelEditor.BottomLabel = eohLabel;

			if (formLabelEditor.ShowDialog(this) == DialogResult.OK)
			{
				outputLabel = formLabelEditor.Label;
			}

			return outputLabel;
		}

		private void buttonTopoLineStyle_Click(object sender, EventArgs e)
		{
			_sectionEngine.SurfaceLineStyle.PenClause = Utils.PopupPenDialog(_sectionEngine.SurfaceLineStyle.PenClause);
		}

		private void UpdateSurfaceOptions(SurfaceOptions surfaceTable)
		{
			labelSurfaceOptions.Text = string.Format(Resources.LabelSurfaceOptions_0, surfaceTable.Name);

			panelOtherSurfaceOptions.Enabled = surfaceTable.Active;
			panelOtherSurfaceOptions.Tag = surfaceTable;
			surfaceTable.Active = surfaceTable.Active;

			radioButtonAbsolutePosition.Checked = surfaceTable.PositioningBase == SurfaceOptions.Positioning.Absolute;
			radioButtonRelativePosition.Checked = surfaceTable.PositioningBase == SurfaceOptions.Positioning.Relative;
			radioButtonAutoOffset.Checked = surfaceTable.AutoOffset;
			radioButtonSpecifyOffset.Checked = !surfaceTable.AutoOffset;
			textBoxSurfaceOffset.Text = surfaceTable.Offset.ToString();
			radioButtonAutoScale.Checked = surfaceTable.AutoScale;
			radioButtonSpecifyScale.Checked = !surfaceTable.AutoScale;
			textBoxSurfaceScale.Text = surfaceTable.Scale.ToString();
			panelSurfaceOffset.Enabled = !radioButtonAbsolutePosition.Checked;
			panelSurfaceScale.Enabled = !radioButtonAbsolutePosition.Checked;
			buttonStyle.Tag = surfaceTable.Style.PenClause;
		}

		private void checkedListBoxSurfaces_DoubleClick(object sender, EventArgs e)
		{
			checkedListBoxSurfaces_SelectedIndexChanged(sender, e);
		}

		private void checkedListBoxSurfaces_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = checkedListBoxSurfaces.SelectedIndex;
			if (index != -1)
			{
				var surfaceTable = checkedListBoxSurfaces.SelectedItem as SurfaceOptions;
				if (surfaceTable != null)
				{
					surfaceTable.Active = checkedListBoxSurfaces.GetItemChecked(index);
					UpdateSurfaceOptions(surfaceTable);
				}
			}
			else
			{
				panelOtherSurfaceOptions.Enabled = false;
			}
		}

		private void checkedListBoxSurfaces_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			var surfaceTable = checkedListBoxSurfaces.Items[e.Index] as SurfaceOptions;
			if (surfaceTable != null)
			{
				surfaceTable.Active = (e.NewValue == CheckState.Checked);
			}
		}

		private void radioButtonAbsolutePosition_CheckedChanged(object sender, EventArgs e)
		{
			bool relative = radioButtonAbsolutePosition.Checked;
			panelSurfaceOffset.Enabled = !relative;
			panelSurfaceScale.Enabled = !relative;
		}

		private void buttonStyle_Click(object sender, EventArgs e)
		{
			var surfaceTable = panelOtherSurfaceOptions.Tag as SurfaceOptions;
			if (surfaceTable != null)
			{
				surfaceTable.Style.PenClause = Utils.PopupPenDialog(surfaceTable.Style.PenClause);
			}
		}

		private void AcceptSurfaceOptions()
		{
			var surfaceTable = panelOtherSurfaceOptions.Tag as SurfaceOptions;
			if (surfaceTable != null)
			{
				double value = 0;

				if (radioButtonAbsolutePosition.Checked)
				{
					surfaceTable.PositioningBase = SurfaceOptions.Positioning.Absolute;
				}
				else
				{
					surfaceTable.PositioningBase = SurfaceOptions.Positioning.Relative;
				}

				surfaceTable.AutoOffset = radioButtonAutoOffset.Checked;
				if (ValidateDouble(textBoxSurfaceOffset, v => value = v) == true)
				{
					surfaceTable.Offset = value;
				}

				surfaceTable.AutoScale = radioButtonAutoScale.Checked;
				if (ValidateDouble(textBoxSurfaceScale, v => value = v) == true)
				{
					surfaceTable.Scale = value;
				}
			}
		}

		private void textBoxOffsetMultiSection_KeyDown(object sender, KeyEventArgs e)
		{
			_multiSectionOffsetManuallyEdited = true; // Don't overwrite what the user typed
		}
		private void textBoxOffsetMultiPlan_KeyDown(object sender, KeyEventArgs e)
		{
			_multiPlanOffsetManuallyEdited = true; // Don't overwrite what the user typed
		}


		private void numericUpDownNumMultiSections_ValueChanged(object sender, EventArgs e)
		{
			if (checkBoxGenerateMultipleSections.Checked)
			{
				bool errorHappened = false;
				GenerateSectionsOrPlans(ref errorHappened);
			}
		}

		private void comboBoxMulti_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (checkBoxGenerateMultipleSections.Checked)
			{
				bool errorHappened = false;
				GenerateSectionsOrPlans(ref errorHappened);
			}
		}

		private void checkBoxTopoLine_CheckedChanged(object sender, EventArgs e)
		{
			// Enable / Disable the Top Surface
			_sectionEngine.SurfaceLine = checkBoxTopoLine.Checked;
		}

		private void checkBoxShowLabels_CheckedChanged(object sender, EventArgs e)
		{
			// Update the UI
			panelDepthLabels.Enabled = checkBoxShowLabels.Checked;
		}

		private void brandedTitleBar_HelpClick(object sender, EventArgs e)
		{
			Help.ShowHelp(this, this._mapInfo.HelpPath(), HelpNavigator.TopicId, "601103");
		}

		private void comboBoxDownholeDisplay_SelectedIndexChanged(object sender, EventArgs e)
		{
			ValidateDownholeSetting();
			Update3DPreview();
		}

		private void itemSelectDownholeTables_ItemSelectionChanged(object sender, EventArgs e)
		{
			ValidateDownholeSetting();
		}

		private void buttonDefaultTextStyle_FontClauseChanged(object sender, EventArgs e)
		{
			string fontName;
			int fontStyle, fontSize, foreColor, backColor;
			_mapInfo.GetFontParts(buttonDefaultTextStyle.FontClause, out fontName, out fontStyle, out fontSize, out foreColor, out backColor);
			textBoxDefaultLabelSize.Value = fontSize;
		}

		private void ItemSelected_DoubleClick(object sender, AddingNewEventArgs e)
		{
			ItemSelect itemSelecet = (ItemSelect)sender;
			itemSelecet.TriggerUnSelect();
		}

		private void ItemUnSelected_DoubleClick(object sender, AddingNewEventArgs e)
		{
			ItemSelect itemSelecet = (ItemSelect)sender;
			itemSelecet.TriggerSelect();
		}

		private void buttonOptions_Click(object sender, EventArgs e)
		{
			FormOptions form = new FormOptions(_sectionEngine);
			form.DepthUnits = DepthUnits;
			form.ShowPreview = Settings.Default.ShowPreviewEnvelope;
			form.ShowPreviewCenterLine = Settings.Default.ShowPreviewCenterLine;
			form.SectionOriginZ = _sectionEngine.SectionOriginZ;
			form.UseNewSectionEngine = _sectionEngine.UseNewSectionEngine;
			form.DesurveyAssayTables = true;
			form.Preview3D = Is3DPreviewShowing();
			form.ProcessDrillholes = ((_sectionEngine.SurveyMode & SurveyModes.Downhole) == SurveyModes.Downhole);
			form.ProcessCosteans = ((_sectionEngine.SurveyMode & SurveyModes.Costean) == SurveyModes.Costean);
			form.PolylineInflections = _sectionEngine.ShowMultiSectionPlaneBreaks;
			form.PolylineOverlap = _sectionEngine.ShowMultiSectionPlaneOverlaps;
			form.VertExaggeration = _sectionEngine.VerticalExaggeration;
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				Settings.Default.ShowPreviewEnvelope = form.ShowPreview;
				Settings.Default.ShowPreviewCenterLine = form.ShowPreviewCenterLine;
				Settings.Default.ShowPreview3D = form.Preview3D;

				_sectionEngine.SectionOriginZ = form.SectionOriginZ;
				_sectionEngine.UseNewSectionEngine = form.UseNewSectionEngine;
				_sectionEngine.DesurveyAssayTables = true;
				_sectionEngine.VerticalExaggeration = form.VertExaggeration;

				if (form.ProcessDrillholes == true && form.ProcessCosteans == true)
				{
					_sectionEngine.SurveyMode = SurveyModes.Both;
				}
				else if (form.ProcessDrillholes == true)
				{
					_sectionEngine.SurveyMode = SurveyModes.Downhole;
				}
				else if (form.ProcessCosteans == true)
				{
					_sectionEngine.SurveyMode = SurveyModes.Costean;
				}
				else
				{
					_sectionEngine.SurveyMode = 0;
				}

				_sectionEngine.ShowMultiSectionPlaneBreaks = form.PolylineInflections;
				_sectionEngine.ShowMultiSectionPlaneOverlaps = form.PolylineOverlap;

				// Show/hide the 3D Preview
				Show3DPreview(form.Preview3D);

				UpdateInterface_AllHolesInProject(); // This enables items that may or may not need disabling when processing costeans
				UpdatePreview();
				UpdateInterface_Downhole(_sectionEngine);
			}
		}
		private bool Is3DPreviewShowing()
		{
			if (_formPreview == null)
			{
				return false;
			}
			return _formPreview.Visible;
		}

		private void Show3DPreview(bool show)
		{
			if (show == true)
			{
				// Load the preview
				if (_formPreview == null)
				{
					_formPreview = new FormPreview3D(_mapInfo, _drillholeProject, _sectionEngine);

					// Load the collars into the 3D Preview - Include ALL holes in the project, so that if they turn the filter off, we don't miss anything
					if (_formPreview.CreateTraces(_collarsInProject.ToArray()) == false)
					{
						AlertUser(Galrono.Drillholes.SectionCreator.Properties.Resources.ErrorNoDatabase);
						_formPreview = null;
						return;
					}

					// Give the 3D Cache object a place to go to work
					// These properties will be set in 3D Preview, where the Desurvey takes place
					_formPreview.SetupSurfaceCache();

					// If we currently have a window, draw ourselves off to the side
					_formPreview.Location = new Point(Location.X + Width, Location.Y);
					_formPreview.Height = Height; // And match the height
				}
				
				if (_formPreview.Visible == false)
				{
					_formPreview.Show(this);
				}
			}
			else
			{
				if (_formPreview == null)
				{
					return;
				}
				// Hide rather than close, so the same preview is reused while this modal form is open
				_formPreview.Hide();
			}
		}

		private void Update3DPreview()
		{
			string[] plottingArray;
			if (_sectionEngine.HoleProcessingArray != null)
			{
				plottingArray = _sectionEngine.HoleProcessingArray;
			}
			else
			{
				plottingArray = _collarsInEnvelope.ToArray();
			}

			if (_formPreview != null && _formPreview.Visible == true)
			{
				DownholeStore StoreInfo = null;
				if (_sectionEngine.DisplayDownholeData == true && !string.IsNullOrEmpty(_sectionEngine.DownholeDataProfileName))
				{
					StoreInfo = SectionCreatorEngine.LoadDownholeSetting(_mapInfo, _sectionEngine.DownholeDataProfileName);
				}
				_formPreview.Update3DView(_selectedLines, plottingArray, _sectionEngine.VerticalExaggeration, _sectionEngine.VerticalExaggerationBaseZ, StoreInfo);
			}
		}

		private void radioButtonManual_CheckedChanged(object sender, EventArgs e)
		{
			panelSectionEnvelopeManual.Visible = radioButtonManual.Checked;
			panelSectionEnvelopeTable.Visible = !radioButtonManual.Checked;

			// Part of Group Controls - Disable for Backgorund Requests
			panelSectionEnvelopeManual.Enabled = radioButtonManual.Checked;
			panelSectionEnvelopeTable.Enabled = !radioButtonManual.Checked;

			_warningProvider.Clear();
			_errorProvider.Clear();

			/* Default first PTLINE value is null -> load one */
			_sectionEngine.SectionPolyline = null;
			_selectedLines = null;

			if (panelSectionEnvelopeTable.Visible)
			{
				_sectionEngine.EnvelopeSelectionType = SectionCreatorEngine.EnvelopeSelectionTypes.Table;

				buttonTablePopulateFromSelectedLines_Click(null, null);
			}
			else
			{
				_sectionEngine.EnvelopeSelectionType = SectionCreatorEngine.EnvelopeSelectionTypes.Manual;

				comboBoxEnvelopeWidth.Enabled = radioButtonSelectEnvelope.Checked;
				comboBoxNameSection.Enabled = true;

				comboBoxEnvelopeWidth.Items.Clear();
				comboBoxNameSection.Items.Clear();

				comboBoxEnvelopeWidth.Text = "0";
				comboBoxNameSection.Text = "";

				LoadSelectedLine(false);

				if (comboBoxNameSection.Items.Count > 0)
				{
					comboBoxNameSection.SelectedIndex = 0;
				}
			}
		}

	}
}
