/*
 * Edits a label engine's settings in a dialog. On load, the engine's current values are copied
 * into the controls. When OK is clicked, each group box's Validating handler parses its controls
 * and writes the results straight back to the same engine, so the engine object is changed in
 * place. ValidateDouble is the shared step that parses a box, assigns the value and shows or
 * clears an error icon.
 */
using System;
using System.Windows.Forms;

namespace LabelCreator
{
	public partial class AdvancedOptionsForm : Form
	{
		/// <summary>
		/// The engine is stored before InitializeComponent, so it is set before any designer-wired
		/// handler can run.
		/// </summary>
		public AdvancedOptionsForm(LabelCreatorEngine labelEngine)
		{
			_labelEngine = labelEngine;

			InitializeComponent();
		}

		private void AdvancedOptionsForm_Load(object sender, EventArgs e)
		{
			// Get Positioning values from arguments
			this.textBoxXOffset.Text = this._labelEngine.OffsetX.ToString();
			this.textBoxYOffset.Text = this._labelEngine.OffsetY.ToString();
			this.textBoxPerpOffset.Text = this._labelEngine.OffsetPerpendicular.ToString();
			// Casting the enums to indices only works while each enum's integer values follow the
			// order of its combo box's items.
			this.comboBoxVertPositioning.SelectedIndex = (int)this._labelEngine.VerticalPosition;
			this.comboBoxCase.SelectedIndex = (int)this._labelEngine.CaseHandling;
			this.comboBoxBreaks.SelectedIndex = (int)this._labelEngine.LabelBreakType;

			// Get Rules values from arguments
			this.checkBoxAllowOverlaps.Checked = this._labelEngine.AllowOverlaps;
			this.checkBoxAllowDuplicates.Checked = this._labelEngine.AllowDuplicatesForJoinedLines;

			// Get Filter values from arguments
			textBoxFilterLines.Text = this._labelEngine.FilterUnderLength.ToString();
			textBoxFilterSmallRegions.Text = this._labelEngine.FilterUnderArea.ToString();
			textBoxFilterLargeRegions.Text = this._labelEngine.FilterOverArea.ToString();
			checkBoxFilterLines.Checked = this._labelEngine.FilterLines;
			checkBoxFilterSmallRegions.Checked = this._labelEngine.FilterSmallRegions;
			// These boxes start disabled in the designer; setting Checked to true raises
			// CheckedChanged, which enables the matching text box.
			checkBoxFilterLargeRegions.Checked = this._labelEngine.FilterLargeRegions;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Raises Validating on each visible child, and the group boxes' handlers below do the
			// actual copying back to the engine.
			this.ValidateChildren(ValidationConstraints.Visible);
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// On a parse failure nothing is assigned, so the engine keeps its old value: "2.5" sets
		/// 2.5 and clears the error icon, while "abc" shows ErrorMustBeNumeric and returns false.
		/// </summary>
		bool ValidateDouble(Control control, Action<double> assign)
		{
			double number;
			if (double.TryParse(control.Text, out number))
			{
				if (assign != null)
					assign(number);

				_errorProvider.SetError(control, String.Empty);
				return true;
			}

			_errorProvider.SetError(control, Properties.Resources.ErrorMustBeNumeric);
			return false;
		}

		private void groupBoxPositioning_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Each call runs even after an earlier failure, so every bad box gets its own error
			// icon; the OR keeps Cancel set once any box fails.
			e.Cancel |= !ValidateDouble(textBoxXOffset, v => _labelEngine.OffsetX = v);
			e.Cancel |= !ValidateDouble(textBoxYOffset, v => _labelEngine.OffsetY = v);
			e.Cancel |= !ValidateDouble(textBoxPerpOffset, v => _labelEngine.OffsetPerpendicular = v);
			_labelEngine.VerticalPosition = (LabelCreatorEngine.VerticalPositions)comboBoxVertPositioning.SelectedIndex;
			_labelEngine.CaseHandling = (LabelCreatorEngine.CaseOptions)comboBoxCase.SelectedIndex;
			_labelEngine.LabelBreakType = (LabelCreatorEngine.LabelBreakTypes)comboBoxBreaks.SelectedIndex;

		}

		private void groupBoxDuplicates_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_labelEngine.AllowOverlaps = this.checkBoxAllowOverlaps.Checked;
			_labelEngine.AllowDuplicatesForJoinedLines = this.checkBoxAllowDuplicates.Checked;
		}

		private void groupBoxSizeFilter_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_labelEngine.FilterLines = checkBoxFilterLines.Checked;
			// The text is parsed even when its box is disabled, so leftover non-numeric text still
			// cancels validation.
			e.Cancel |= !ValidateDouble(textBoxFilterLines, v => _labelEngine.FilterUnderLength = v);
			_labelEngine.FilterSmallRegions = checkBoxFilterSmallRegions.Checked;
			e.Cancel |= !ValidateDouble(textBoxFilterSmallRegions, v => _labelEngine.FilterUnderArea = v);
			_labelEngine.FilterLargeRegions = checkBoxFilterLargeRegions.Checked;
			e.Cancel |= !ValidateDouble(textBoxFilterLargeRegions, v => _labelEngine.FilterOverArea = v);
		}

		private void checkBoxFilterLines_CheckedChanged(object sender, EventArgs e)
		{
			textBoxFilterLines.Enabled = checkBoxFilterLines.Checked;
		}

		private void checkBoxFilterSmallRegions_CheckedChanged(object sender, EventArgs e)
		{
			textBoxFilterSmallRegions.Enabled = checkBoxFilterSmallRegions.Checked;
		}

		private void checkBoxFilterLargeRegions_CheckedChanged(object sender, EventArgs e)
		{
			textBoxFilterLargeRegions.Enabled = checkBoxFilterLargeRegions.Checked;
		}
	}
}
