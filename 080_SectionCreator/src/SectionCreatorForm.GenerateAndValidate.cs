using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Galrono.Drillholes.Core;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.SectionCreator;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;

using SectionCreator.Properties;

namespace SectionCreator
{
	/// <summary>
	/// Generating, validating and keeping the controls in step with the section engine.
	/// </summary>
	public partial class SectionCreatorForm : UtilityForm
	{
		#region Generate
		/// <summary>
		/// Builds the lines of the multiple sections or plans from the Multiple tab into
		/// _selectedLines and previews them. Nothing happens unless multiple creation is on.
		/// </summary>
		private void GenerateSectionsOrPlans(ref bool errorHappened)
		{
			if (!checkBoxGenerateMultipleSections.Checked)
				return;

			int count = (int)numericUpDownNumMultiSections.Value;
			double spacing = 0;
			// In multiple mode the prefix becomes the engine name, and the generated names are
			// built from it.
			_sectionEngine.Name = textBoxPrefix.Text;

			if (_sectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Section)
			{
				// If parsing fails, spacing stays 0 and _selectedLines keeps its previous lines.
				if (!ValidateDouble(textBoxOffsetMultiSection, v => spacing = v))
				{
					errorHappened = true;
					return;
				}
				// Sections step square to the section line, to its right or left.
				double direction = _sectionEngine.SectionOrientation + (offsetTowardsRightRB.Checked ? 90 : -90);
				// An index of -1 (nothing chosen) falls back to naming method 0. For the
				// direction, an orientation of 30 gives 120 to the right or -60 to the left.
				_selectedLines = Utils.GenerateMultipleSections(_sectionEngine, count, spacing, direction,
					(Utils.GeneratedSectionNamingMethod)Math.Max(0, comboBoxMultiSectNameSuffix.SelectedIndex));
			}
			else
			{
				if (!ValidateDouble(textBoxOffsetMultiPlan, v => spacing = v))
				{
					errorHappened = true;
					return;
				}
				// Plans step up (right) or down (left) from the central elevation.
				_selectedLines = Utils.GenerateMultiplePlans(_sectionEngine, count, spacing, offsetTowardsRightRB.Checked ? 1 : -1,
					(Utils.GeneratedPlanNamingMethod)Math.Max(0, comboBoxMultiPlanNameSuffix.SelectedIndex));
			}

			UpdatePreview();
		}

		private void buttonGenerate_Click(object sender, EventArgs e)
		{
			// While a run is going the button stops it.
			if (backgroundWorker.IsBusy)
			{
				// The abort request goes through progressBar, which CreateSections is given.
				// RunWorkerCompleted still runs and restores the controls.
				progressBar.IsAborting = true;
				return;
			}

			// Group boxes are not selectable, so their own Validating runs only without constraints.
			if (!ValidateChildren(ValidationConstraints.None))
			{
				SetStatus(Resources.StatusInvalidValues);
				return;
			}

			bool errorHappened = false;
			// Lines must be generated before the names are checked, because the names come from
			// LineEnumerator over _selectedLines.
			GenerateSectionsOrPlans(ref errorHappened);
			if (errorHappened)
				return;

			UpdateEngineHoleSelection();

			bool sectionNameErrors;
			bool isCreateNew = ValidateOutputNames(true, true, out sectionNameErrors);
			if (sectionNameErrors)
				return;

			// The worker reads _sectionEngine on another thread, so every control that writes to
			// it stays disabled until RunWorkerCompleted.
			_tryingToApply = true;
			tabControl.Enabled = false;
			buttonOptions.Enabled = false;
			buttonClose.Enabled = false;
			labelStatus.Visible = false;
			progressBar.Visible = true;
			// The argument is true only when none of the output names exist yet in the project.
			backgroundWorker.RunWorkerAsync(isCreateNew);
		}

		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// This runs on the worker thread. An exception here reaches RunWorkerCompleted as
			// e.Error.
			e.Result = SectionCreatorEngine.CreateSections(_sectionEngine, _selectedLines, (bool)e.Argument, progressBar);
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The controls are restored on every outcome: error, failure or success.
			_tryingToApply = false;
			tabControl.Enabled = true;
			buttonOptions.Enabled = true;
			buttonClose.Enabled = true;
			progressBar.Visible = false;
			labelStatus.Visible = true;

			// Error is tested first because reading e.Result throws when the work ended in an
			// exception.
			if (e.Error != null)
			{
				SetStatus(e.Error.Message);
				AlertUser(e.Error.ToString());
			}
			else if (!(bool)e.Result)
			{
				SetStatus(_sectionEngine.LastErrorMessage);
				AlertUser(string.Format(Resources.ErrorCreatingSections_0, _sectionEngine.LastErrorMessage));
			}
			else
			{
				// This raises one Add notification for each name that LineEnumerator yields.
				foreach (SectionCreatorEngine engine in SectionCreatorEngine.LineEnumerator(_mapInfo, _sectionEngine, _selectedLines))
					RaiseDrillholeSectionChanged(DrillholeSectionOperation.Add, engine.Name);

				// A warning takes the place of the success message.
				if (!string.IsNullOrEmpty(_sectionEngine.LastWarningMessage))
					SetStatus(_sectionEngine.LastWarningMessage);
				else
					SetStatus(Resources.StatusSectionsCreated);
			}
		}

		/// <summary>
		/// Hands the holes and downhole tables picked in the lists to the engine: the engine takes
		/// what is left out.
		/// </summary>
		private void UpdateEngineHoleSelection()
		{
			// Priority order is plan list, then manual list, then the envelope filter when it is
			// on. Null means there is no hole restriction.
			object[] selected;
			if (_sectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Plan)
				selected = itemSelectPlanHoles.SelectedItems;
			else if (_sectionEngine.HoleSelectionType == SectionCreatorEngine.HoleSelectionTypes.Manual)
				selected = itemSelectManualHoles.SelectedItems;
			else if (checkBoxFilter.Checked)
				selected = _formFilter.itemSelectEnvelope.SelectedItems;
			else
				selected = null;

			if (selected == null)
			{
				_sectionEngine.HoleProcessingArray = null;
				_sectionEngine.HoleProcessingExclusionArray = null;
			}
			else
			{
				// The exclusion list is the project holes minus the picked ones. For project A, B,
				// C with B picked, processing is [B] and exclusion is [A, C].
				string[] holes = Array.ConvertAll(selected, x => x.ToString());
				_sectionEngine.HoleProcessingArray = holes;
				_sectionEngine.HoleProcessingExclusionArray = _collarsInProject.Except(holes).ToArray();
			}

			// Downhole tables are always passed on, whatever the plot type.
			_sectionEngine.DownholeTableProcessingArray = Array.ConvertAll(itemSelectDownholeTables.SelectedItems, x => x.ToString());
			_sectionEngine.DownholeTableExclusionArray = Array.ConvertAll(itemSelectDownholeTables.UnSelectedItems, x => x.ToString());
		}
		#endregion

		#region Validate
		/// <summary>
		/// Parses with the current culture. On success it clears the error icon and calls assign;
		/// on failure it marks the control and leaves the target unchanged.
		/// </summary>
		private bool ValidateDouble(Control control, Action<double> assign)
		{
			double value;
			// Parsing follows the current culture, so the decimal separator is the one that
			// culture uses. A null assign only checks the text.
			if (double.TryParse(control.Text, out value))
			{
				if (assign != null)
					assign(value);
				_errorProvider.SetError(control, string.Empty);
				return true;
			}
			_errorProvider.SetError(control, Resources.ErrorMustBeNumeric);
			return false;
		}

		/// <summary>
		/// Returns the error for one section or plan name, or null when the name can be used: it
		/// must be given, fit MAX_SECTION_NAME_SIZE and be a valid table name as it stands.
		/// </summary>
		internal static string CheckOutputName(string name)
		{
			if (string.IsNullOrEmpty(name))
				return Resources.ErrorNameMissing;
			// Length is checked before table-name validity, so a long name reports its length. The
			// name must come back unchanged from MakeValidTableName.
			if (name.Length > MAX_SECTION_NAME_SIZE)
				return string.Format(Resources.ErrorNameTooLong_0_1, name, MAX_SECTION_NAME_SIZE);
			if (SectionCreatorEngine.MakeValidTableName(name) != name)
				return string.Format(Resources.ErrorNameInvalid_0, name);
			return null;
		}

		/// <summary>
		/// Checks every name that generating would create. Returns true when none exists yet in
		/// the project (the sections are new); with askOverwrite the user is asked about existing
		/// ones, and declining counts as an error.
		/// </summary>
		private bool ValidateOutputNames(bool showErrors, bool askOverwrite, out bool sectionNameErrors)
		{
			Control nameControl = (_sectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Plan) ? (Control)textBoxNamePlan : comboBoxNameSection;
			List<string> existing = new List<string>();
			string error = null;
			sectionNameErrors = false;

			// In multiple mode the engine name is the prefix set by GenerateSectionsOrPlans, so
			// the name box is not used.
			if (!checkBoxGenerateMultipleSections.Checked)
				_sectionEngine.Name = nameControl.Text;

			foreach (SectionCreatorEngine engine in SectionCreatorEngine.LineEnumerator(_mapInfo, _sectionEngine, _selectedLines))
			{
				error = CheckOutputName(engine.Name);
				// The loop stops at the first invalid name, so existing holds only the names
				// checked before it.
				if (error != null)
					break;
				if (_sectionEngine.DrillholeProject.SectionManager.IndexOf(engine.Name) >= 0)
					existing.Add(engine.Name);
			}

			if (error == null && existing.Count > 0 && askOverwrite)
			{
				// Saying No to overwriting counts as a name error, which stops generation.
				if (AlertUser(string.Format(Resources.QuestionOverwrite_0, string.Join(", ", existing.ToArray())), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					error = Resources.ErrorNameExists;
			}

			sectionNameErrors = error != null;
			// An empty string clears the error icon once the names pass.
			_errorProvider.SetError(nameControl, error ?? string.Empty);
			if (sectionNameErrors && showErrors)
				SetStatus(error);

			// This returns false whenever any name already exists, even after the user agreed to
			// overwrite.
			return existing.Count == 0;
		}

		private void validate_OnKeyPressEnter(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Enter)
			{
				// Enter is marked handled and pushes every typed value into the engine without
				// leaving the field.
				e.Handled = true;
				ValidateChildren(ValidationConstraints.None);
			}
		}

		private void groupBoxDisplayType_Validating(object sender, CancelEventArgs e)
		{
			_sectionEngine.PlotType = radioButtonHorizontal.Checked ? SectionCreatorEngine.PlotTypes.Plan : SectionCreatorEngine.PlotTypes.Section;
		}

		private void groupBoxDefineBy_Validating(object sender, CancelEventArgs e)
		{
			_sectionEngine.HoleSelectionType = radioButtonSelectManual.Checked ? SectionCreatorEngine.HoleSelectionTypes.Manual : SectionCreatorEngine.HoleSelectionTypes.Envelope;
		}

		private void groupBoxEnvelope_Validating(object sender, CancelEventArgs e)
		{
			// The envelope is not used for plans, and the handler can run before the engine
			// exists.
			if (_sectionEngine == null || radioButtonHorizontal.Checked)
				return;

			bool valid = true;
			if (radioButtonManual.Checked)
			{
				// &= still runs every ValidateDouble call after a failure, so each bad box gets
				// its own error icon.
				valid &= ValidateDouble(textBoxEnvelopeOriginE, v => _sectionEngine.SectionOriginX = v);
				valid &= ValidateDouble(textBoxEnvelopeOriginN, v => _sectionEngine.SectionOriginY = v);
				valid &= ValidateDouble(textBoxEnvelopeLength, v => _sectionEngine.SectionLength = v);
				valid &= ValidateDouble(textBoxEnvelopeOrientation, v => _sectionEngine.SectionOrientation = v);
			}

			// A chosen list entry names a line field that holds the width (see LineEnumerator).
			if (comboBoxEnvelopeWidth.SelectedIndex > -1)
				_sectionEngine.SectionEnvelopeWidth = -comboBoxEnvelopeWidth.SelectedIndex;
			else
				valid &= ValidateDouble(comboBoxEnvelopeWidth, v => _sectionEngine.SectionEnvelopeWidth = v);

			// |= keeps a cancel already set by an earlier handler. The preview is refreshed only
			// with valid values.
			e.Cancel |= !valid;
			if (valid)
				UpdatePreview();
		}

		private void groupBoxEnvelopeHoles_Validating(object sender, CancelEventArgs e)
		{
			_sectionEngine.ClipToSectionEnvelope = !checkBoxCompleteHoleTraces.Checked;
			_sectionEngine.IncludeIntersectionsAtDepth = checkBoxIncludeIntersectionsAtDepth.Checked;
		}

		private void groupBoxManualHoleSelection_Validating(object sender, CancelEventArgs e)
		{
			// The error shows only for a section with manual selection and no holes picked. In any
			// other mode the icon is cleared.
			bool empty = radioButtonVertical.Checked && radioButtonSelectManual.Checked && itemSelectManualHoles.SelectedItems.Length == 0;
			_errorProvider.SetError(itemSelectManualHoles, empty ? Resources.ErrorNoHolesSelected : string.Empty);
			e.Cancel |= empty;
		}

		private void groupBoxPlanHoles_Validating(object sender, CancelEventArgs e)
		{
			bool empty = radioButtonHorizontal.Checked && itemSelectPlanHoles.SelectedItems.Length == 0;
			_errorProvider.SetError(itemSelectPlanHoles, empty ? Resources.ErrorNoHolesSelected : string.Empty);
			e.Cancel |= empty;
		}

		private void groupBoxPlan_Validating(object sender, CancelEventArgs e)
		{
			// Both boxes are parsed even if the first fails, and the checkboxes are stored either
			// way.
			bool valid = ValidateDouble(textBoxCentralElevation, v => _sectionEngine.PlanCentralElevation = v);
			valid &= ValidateDouble(textBoxElevationWidth, v => _sectionEngine.PlanElevationWidth = v);
			_sectionEngine.UsePlanElevationRange = checkBoxUseElevationRange.Checked;
			_sectionEngine.DesurveyAllDownholeTables = checkBoxDesurveyAll.Checked;
			e.Cancel |= !valid;
		}

		private void groupBoxOutput_Validating(object sender, CancelEventArgs e)
		{
			// In multiple mode the names are checked when generating. Here nothing is reported and
			// no overwrite question is asked.
			if (checkBoxGenerateMultipleSections.Checked)
				return;
			bool sectionNameErrors;
			ValidateOutputNames(false, false, out sectionNameErrors);
			e.Cancel |= sectionNameErrors;
		}

		private void groupBoxGenerateMultipleSections_Validating(object sender, CancelEventArgs e)
		{
			bool errorHappened = false;
			// This runs the line generation so the preview follows each change to the Multiple
			// tab.
			GenerateSectionsOrPlans(ref errorHappened);
			e.Cancel |= errorHappened;
		}

		private void groupBoxGenerateMultipleSectionsSubItem_Validating(object sender, CancelEventArgs e)
		{
			// The text is only checked; the spacing is read again when generating.
			if (sender == textBoxOffsetMultiSection || sender == textBoxOffsetMultiPlan)
				e.Cancel |= !ValidateDouble((Control)sender, null);
		}

		private void groupBoxTicks_Validating(object sender, CancelEventArgs e)
		{
			_sectionEngine.ShowDepthTicks = checkBoxDepthTicks.Checked;
			_sectionEngine.ShowDepthLabel = checkBoxShowLabels.Checked;
			_sectionEngine.ShowPlaneDistance = checkBoxShowDistFromPlane.Checked;
			_sectionEngine.TickLabelOffset = (double)textBoxLabelOffset.Value;
			int nth;
			// Text that is not a whole number leaves TickLabelEveryNth unchanged and shows no
			// error.
			if (int.TryParse(comboBoxNthLabel.Text, out nth))
				_sectionEngine.TickLabelEveryNth = nth;
			e.Cancel |= !ValidateDouble(textBoxDepthInterval, v => _sectionEngine.DepthTickInterval = v);
		}

		private void groupBoxScaling_Validating(object sender, CancelEventArgs e)
		{
			_sectionEngine.PreferedScale = (double)textBoxScale.Value;
		}

		private void groupBoxLabels_Validating(object sender, CancelEventArgs e)
		{
			_sectionEngine.ShowCollarLabel = checkBoxCollarLabel.Checked;
			_sectionEngine.ShowEOHCollarLabel = checkBoxBottomLabel.Checked;
			_sectionEngine.ShowTopIntersectLabel = checkBoxTopIntersect.Checked;
			_sectionEngine.ShowBottomIntersectLabel = checkBoxBottomIntersect.Checked;
			_sectionEngine.ShowDepthIntersectionSymbol = checkBoxShowDepthIntersectionSymbol.Checked;
			_sectionEngine.ShowEOHLabelAndTick = checkBoxShowDepthIntersectionSymbol.Checked;
			// The size box overrides the size of the picked text style.
			string fontName;
			int fontStyle, fontSize, foreColor, backColor;
			// An empty or unreadable font clause leaves LabelFontClause unchanged.
			if (!string.IsNullOrEmpty(buttonDefaultTextStyle.FontClause) &&
				_mapInfo.GetFontParts(buttonDefaultTextStyle.FontClause, out fontName, out fontStyle, out fontSize, out foreColor, out backColor))
				_sectionEngine.LabelFontClause = _mapInfo.SetFontParts(fontName, fontStyle, (int)textBoxDefaultLabelSize.Value, foreColor, backColor);
		}

		private void groupBoxDownholeDataDisplay_Validating(object sender, CancelEventArgs e)
		{
			ValidateDownholeSetting();
		}

		private void panelOtherSurfaceOptions_Validating(object sender, CancelEventArgs e)
		{
			AcceptSurfaceOptions();
			// Without topography the checkbox is disabled and unchecked, so this writes false.
			_sectionEngine.SurfaceLine = checkBoxTopoLine.Checked;
		}

		/// <summary>
		/// Passes the downhole display choice to the engine, and warns when it is on without a
		/// setting or without downhole tables.
		/// </summary>
		private void ValidateDownholeSetting()
		{
			_sectionEngine.DisplayDownholeData = checkBoxDownholeDisplay.Checked;
			// The text is stored even when it matches no list entry.
			_sectionEngine.DownholeDataProfileName = comboBoxDownholeDisplay.Text;

			string warning = string.Empty;
			// These raise warnings only and never cancel validation. A missing setting is reported
			// before missing tables.
			if (checkBoxDownholeDisplay.Checked && comboBoxDownholeDisplay.SelectedIndex < 0)
				warning = Resources.WarningNoDownholeSetting;
			else if (checkBoxDownholeDisplay.Checked && itemSelectDownholeTables.SelectedItems.Length == 0)
				warning = Resources.WarningNoDownholeTables;
			_warningProvider.SetError(comboBoxDownholeDisplay, warning);
		}
		#endregion

		#region Lines
		private void buttonLoadSelectedLine_Click(object sender, EventArgs e)
		{
			LoadSelectedLine(true);
		}

		/// <summary>
		/// Takes the lines selected in the map as the section lines; without a selection the
		/// envelope stays as typed.
		/// </summary>
		private void LoadSelectedLine(bool showErrors)
		{
			// When called quietly with nothing selected, this returns before Utils is called.
			if (_mapInfo.GetSelectionCount() < 1 && !showErrors)
				return;

			SectionLine[] lines = Utils.GetSelectedLines(_mapInfo, showErrors);
			if (lines == null)
				return;
			if (lines.Length == 0)
			{
				if (showErrors)
					SetStatus(Resources.StatusErrorLoandingLine);
				return;
			}

			// A single line keeps _selectedLines null, so the envelope comes from SectionPolyline
			// alone. With several lines the first one drives the envelope.
			_selectedLines = lines.Length > 1 ? lines : null;
			_sectionEngine.SectionPolyline = lines[0].Line;
			// _selectedLines must be set first, because the width and name lists are read from
			// _selectedLines[0].
			UpdateInterface(_sectionEngine, null);
			SetStatus(string.Format(Resources.StatusLineLoaded_0, lines.Length));
			UpdatePreview();
		}

		private void viewDirectionRadioButton_clickChanged(object sender, EventArgs e)
		{
			// Looking towards the left means the section direction is reversed.
			_sectionEngine.ReverseSectionDirection = towardsLeftRB.Checked;
			UpdatePreview();
		}

		private void InitCollarsInProject()
		{
			_collarsInProject = new List<string>(_sectionEngine.CollarsWithinProject(_drillholeProject));
			// The list is sorted so the hole lists show in name order; Except keeps this order.
			_collarsInProject.Sort();
		}
		#endregion

		#region Status
		/// <summary>
		/// Shows the first line of a message in the status label; clicking it shows the whole.
		/// </summary>
		private void SetStatus(string message)
		{
			message = message ?? string.Empty;
			labelStatus.Tag = message;
			// Tag keeps the full message. "Failed\r\nat X" shows as "Failed", because Trim drops
			// the '\r'.
			labelStatus.Text = message.Split('\n')[0].Trim();
		}

		private void labelStatus_Click(object sender, EventArgs e)
		{
			string message = labelStatus.Tag as string;
			if (!string.IsNullOrEmpty(message))
				AlertUser(message, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		#endregion

		#region UpdateInterface
		private void UpdateInterface(SectionCreatorEngine sectionEngine, string name)
		{
			// The order matters only in that the envelope and name steps read _selectedLines. A
			// null name keeps the name boxes as typed.
			UpdateInterface_SectionEnvelope(sectionEngine);
			UpdateInterface_EnvelopeOptions(sectionEngine);
			UpdateInterface_Annotation(sectionEngine);
			UpdateInterface_Plan(sectionEngine);
			UpdateInterface_Surface(sectionEngine);
			UpdateInterface_Downhole(sectionEngine);
			UpdateInterface_NameOptions(sectionEngine, name);
			UpdateInterface_MultiSectionCreation();
		}

		private void UpdateInterface_SectionEnvelope(SectionCreatorEngine sectionEngine)
		{
			textBoxEnvelopeOriginE.Text = sectionEngine.SectionOriginX.ToString();
			textBoxEnvelopeOriginN.Text = sectionEngine.SectionOriginY.ToString();
			textBoxEnvelopeLength.Text = sectionEngine.SectionLength.ToString();
			textBoxEnvelopeOrientation.Text = sectionEngine.SectionOrientation.ToString();
			checkBoxCompleteHoleTraces.Checked = !sectionEngine.ClipToSectionEnvelope;
			checkBoxIncludeIntersectionsAtDepth.Checked = sectionEngine.IncludeIntersectionsAtDepth;
		}

		/// <summary>
		/// The width list offers the fields of the loaded lines; a positive width is shown as typed.
		/// </summary>
		private void UpdateInterface_EnvelopeOptions(SectionCreatorEngine sectionEngine)
		{
			comboBoxEnvelopeWidth.Items.Clear();
			if (_selectedLines != null && _selectedLines.Length > 0)
			{
				foreach (string field in _selectedLines[0].Attributes.Keys)
					comboBoxEnvelopeWidth.Items.Add(string.Format(Resources.LabelWidthFromField_0, field));
			}

			// A negative or zero width within the field count selects that entry. Any other width,
			// including one beyond the list, is shown as a number.
			if (sectionEngine.SectionEnvelopeWidth <= 0 && -sectionEngine.SectionEnvelopeWidth < comboBoxEnvelopeWidth.Items.Count)
				comboBoxEnvelopeWidth.SelectedIndex = (int)-sectionEngine.SectionEnvelopeWidth;
			else
				comboBoxEnvelopeWidth.Text = sectionEngine.SectionEnvelopeWidth.ToString();

			towardsLeftRB.Checked = sectionEngine.ReverseSectionDirection;
			towardsRightRB.Checked = !sectionEngine.ReverseSectionDirection;
		}

		private void UpdateInterface_Annotation(SectionCreatorEngine sectionEngine)
		{
			bool isSection = sectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Section;

			checkBoxCollarLabel.Checked = sectionEngine.ShowCollarLabel;
			checkBoxBottomLabel.Checked = sectionEngine.ShowEOHCollarLabel;
			checkBoxTopIntersect.Checked = sectionEngine.ShowTopIntersectLabel;
			checkBoxBottomIntersect.Checked = sectionEngine.ShowBottomIntersectLabel;
			checkBoxShowDepthIntersectionSymbol.Checked = sectionEngine.ShowDepthIntersectionSymbol;
			// Depth ticks run along the traces, which only a section shows.
			checkBoxDepthTicks.Enabled = isSection;
			// Plans always show depth ticks unchecked, whatever the engine holds.
			checkBoxDepthTicks.Checked = isSection && sectionEngine.ShowDepthTicks;
			panelDepthTicks.Enabled = checkBoxDepthTicks.Checked;
			checkBoxShowLabels.Checked = sectionEngine.ShowDepthLabel;
			panelDepthLabels.Enabled = checkBoxShowLabels.Checked;
			checkBoxShowDistFromPlane.Checked = sectionEngine.ShowPlaneDistance;
			textBoxDepthInterval.Text = sectionEngine.DepthTickInterval.ToString();
			comboBoxNthLabel.Text = sectionEngine.TickLabelEveryNth.ToString();
			textBoxLabelOffset.Value = Clamp(textBoxLabelOffset, sectionEngine.TickLabelOffset);
			textBoxScale.Value = Clamp(textBoxScale, sectionEngine.PreferedScale);
			buttonDefaultTextStyle.FontClause = sectionEngine.LabelFontClause;
		}

		private static decimal Clamp(NumericUpDown control, double value)
		{
			// NumericUpDown.Value throws outside Minimum..Maximum, so the value is clamped. With a
			// range of 1..100, 250 becomes 100.
			return Math.Max(control.Minimum, Math.Min(control.Maximum, (decimal)value));
		}

		private void UpdateInterface_Plan(SectionCreatorEngine sectionEngine)
		{
			textBoxCentralElevation.Text = sectionEngine.PlanCentralElevation.ToString();
			textBoxElevationWidth.Text = sectionEngine.PlanElevationWidth.ToString();
			checkBoxUseElevationRange.Checked = sectionEngine.UsePlanElevationRange;
			panelUseElevationRange.Enabled = sectionEngine.UsePlanElevationRange;
			checkBoxDesurveyAll.Checked = sectionEngine.DesurveyAllDownholeTables;
		}

		private void UpdateInterface_Surface(SectionCreatorEngine sectionEngine)
		{
			bool hasTopography = sectionEngine.DrillholeProject.TopographyTable != null;
			checkBoxTopoLine.Enabled = hasTopography;
			buttonTopoLineStyle.Enabled = hasTopography;
			checkBoxTopoLine.Checked = hasTopography && sectionEngine.SurfaceLine;

			for (int i = 0; i < checkedListBoxSurfaces.Items.Count; i++)
			{
				SurfaceOptions surface = checkedListBoxSurfaces.Items[i] as SurfaceOptions;
				if (surface != null)
					checkedListBoxSurfaces.SetItemChecked(i, surface.Active);
			}
		}

		private void UpdateInterface_Downhole(SectionCreatorEngine sectionEngine)
		{
			checkBoxDownholeDisplay.Checked = sectionEngine.DisplayDownholeData;
			comboBoxDownholeDisplay.Enabled = sectionEngine.DisplayDownholeData;
			// A profile name not in the list leaves the current selection as it is.
			int index = comboBoxDownholeDisplay.Items.IndexOf(sectionEngine.DownholeDataProfileName ?? string.Empty);
			if (index >= 0)
				comboBoxDownholeDisplay.SelectedIndex = index;

			// Tables the engine leaves out are moved back to the left-hand list.
			string[] excluded = sectionEngine.DownholeTableExclusionArray ?? new string[0];
			// Both lists are pooled so a table can move either way. Excluded names that match no
			// table are ignored.
			List<object> all = new List<object>(itemSelectDownholeTables.SelectedItems);
			all.AddRange(itemSelectDownholeTables.UnSelectedItems);
			itemSelectDownholeTables.SelectedItems = all.Where(x => !excluded.Contains(x.ToString())).ToArray();
			itemSelectDownholeTables.UnSelectedItems = all.Where(x => excluded.Contains(x.ToString())).ToArray();
		}

		/// <summary>
		/// Offers the names a section can take: the fields of the loaded lines, and with several
		/// lines their northing or easting. A given name is shown as it is.
		/// </summary>
		private void UpdateInterface_NameOptions(SectionCreatorEngine sectionEngine, string name)
		{
			bool multiple = checkBoxGenerateMultipleSections.Checked;
			comboBoxNameSection.Enabled = !multiple;
			textBoxNamePlan.Enabled = !multiple;
			textBoxPrefix.Enabled = multiple;

			// The typed text is saved and put back after the list is refilled.
			string text = comboBoxNameSection.Text;
			comboBoxNameSection.Items.Clear();
			if (_selectedLines != null && _selectedLines.Length > 0)
			{
				string table = _drillholeProject == null ? string.Empty : _drillholeProject.GetSectionLineTable();
				if (_selectedLines.Length > 1)
				{
					// With several lines these two entries come first, followed by one entry per
					// field.
					comboBoxNameSection.Items.Add(Galrono.Drillholes.SectionCreator.Properties.Resources.LabelMultiSectionNameBasedOnNothing);
					comboBoxNameSection.Items.Add(Galrono.Drillholes.SectionCreator.Properties.Resources.LabelMultiSectionNameBasedOnEasting);
				}
				foreach (string field in _selectedLines[0].Attributes.Keys)
					comboBoxNameSection.Items.Add(string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.LabelMultiSectionNameBasedOnField_0_1, field, table));
			}
			comboBoxNameSection.Text = text;

			if (name == null || multiple)
				return;
			if (sectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Plan)
				textBoxNamePlan.Text = name;
			else
				comboBoxNameSection.Text = name;
		}

		private void UpdateInterface_MultiSectionCreation()
		{
			bool isSection = !radioButtonHorizontal.Checked;

			textBoxOffsetMultiSection.Visible = isSection;
			comboBoxMultiSectNameSuffix.Visible = isSection;
			textBoxOffsetMultiPlan.Visible = !isSection;
			comboBoxMultiPlanNameSuffix.Visible = !isSection;
			offsetTowardsRightRB.Text = isSection ? Resources.LabelRight : Resources.LabelUp;
			offsetTowardsLeftRB.Text = isSection ? Resources.LabelLeft : Resources.LabelDown;
			groupBoxGenerateMultipleSections.Text = isSection ? Resources.LabelGenerateMultipleSections : Resources.LabelGenerateMultiplePlans;
			checkBoxGenerateMultipleSections.Text = isSection ? Resources.LabelCreateMultipleSections : Resources.LabelCreateMultiplePlans;
			panelMultiSectCreate.Enabled = checkBoxGenerateMultipleSections.Checked;
			// Multiple plans need no envelope; multiple sections only the envelope kind.
			groupBoxGenerateMultipleSections.Enabled = !isSection || radioButtonSelectEnvelope.Checked;
		}

		private void UpdateInterface_EnvelopeHoles()
		{
			// With the filter off, every hole in the envelope is selected.
			UpdateInterface_ListBoxEnvelopeSync(!checkBoxFilter.Checked, _sectionEngine, listBoxEnvelopeHoles, _formFilter.itemSelectEnvelope);
			Update3DPreview();
		}

		/// <summary>
		/// Lists the holes in the envelope, selecting all of them or only those kept by the filter.
		/// </summary>
		private void UpdateInterface_ListBoxEnvelopeSync(bool selectAll, SectionCreatorEngine sectionEngine, ListBox listBox, ItemSelect filter)
		{
			// Items are matched by Equals, which compares hole names by value.
			object[] kept = filter.SelectedItems;
			listBox.BeginUpdate();
			listBox.Items.Clear();
			listBox.Items.AddRange(_collarsInEnvelope.ToArray());
			for (int i = 0; i < listBox.Items.Count; i++)
				listBox.SetSelected(i, selectAll || kept.Contains(listBox.Items[i]));
			listBox.EndUpdate();
		}

		private void UpdateInterface_ListBoxSelectAll(ListBox listBox)
		{
			for (int i = 0; i < listBox.Items.Count; i++)
				listBox.SetSelected(i, true);
		}

		/// <summary>
		/// Moves the given items to the selected list and all others to the unselected list.
		/// </summary>
		internal static void UpdateInterface_ListBoxSelect(ItemSelect itemSelect, string[] selected)
		{
			List<object> all = new List<object>(itemSelect.SelectedItems);
			all.AddRange(itemSelect.UnSelectedItems);
			// Matching is by ToString. Afterwards each item sits in exactly one list, keeping its
			// order.
			itemSelect.SelectedItems = all.Where(x => selected.Contains(x.ToString())).ToArray();
			itemSelect.UnSelectedItems = all.Where(x => !selected.Contains(x.ToString())).ToArray();
		}

		/// <summary>
		/// Fills the lists with the items; those already unselected stay unselected, new ones are
		/// selected.
		/// </summary>
		private void UpdateInterface_ListBoxPreservingUnselectedItems(ItemSelect itemSelect, List<string> items)
		{
			object[] unselected = itemSelect.UnSelectedItems;
			// Holes no longer in items drop out. For unselected {B} and items A, B, C, the result
			// is selected A, C and unselected B.
			itemSelect.SelectedItems = items.Where(x => !unselected.Contains(x)).ToArray();
			itemSelect.UnSelectedItems = items.Where(x => unselected.Contains(x)).ToArray();
		}

		private void UpdateInterface_ManualHoles()
		{
			// The lists are filled only when both are empty, so the user's picks survive later
			// calls. Manual holes start unselected.
			if (itemSelectManualHoles.SelectedItems.Length + itemSelectManualHoles.UnSelectedItems.Length == 0)
				itemSelectManualHoles.UnSelectedItems = _collarsInProject.ToArray();
		}

		private void UpdateInterface_PlanHoles()
		{
			// Plan holes start all selected.
			if (itemSelectPlanHoles.SelectedItems.Length + itemSelectPlanHoles.UnSelectedItems.Length == 0)
				itemSelectPlanHoles.SelectedItems = _collarsInProject.ToArray();
		}

		/// <summary>
		/// Reads the holes again after the survey mode changed, keeping what was left out.
		/// </summary>
		private void UpdateInterface_AllHolesInProject()
		{
			InitCollarsInProject();
			UpdateInterface_ListBoxPreservingUnselectedItems(_formFilter.itemSelectEnvelope, _collarsInProject);
			// Manual picks keep only holes still in the project, and every other project hole
			// becomes unselected.
			itemSelectManualHoles.SelectedItems = itemSelectManualHoles.SelectedItems.Where(x => _collarsInProject.Contains(x.ToString())).ToArray();
			itemSelectManualHoles.UnSelectedItems = _collarsInProject.Except(itemSelectManualHoles.SelectedItems.Select(x => x.ToString())).ToArray();
			UpdateInterface_ListBoxPreservingUnselectedItems(itemSelectPlanHoles, _collarsInProject);
		}
		#endregion
	}
}
