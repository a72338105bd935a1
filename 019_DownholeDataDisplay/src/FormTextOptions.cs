/*
 * Edits the display options of one text display for a given table and field: minimum and maximum
 * display values and an optional decimation step. On load, the current values are copied into the
 * text boxes, and the min/max controls are enabled only when the column is numeric. The reset
 * split buttons open menus that refill the boxes from the whole table or the selected sections. OK
 * runs the Validating handlers and only then writes the parsed values back to the shared display
 * object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Galrono.Windows.Forms;

namespace DownholeDataDisplay
{
    public partial class FormTextOptions : Form
    {
        private Galrono.Drillholes.Downhole.DownholeTextDisplay _data;
        private string _table;
        private string _field;

        public FormTextOptions(string table, string field, Galrono.Drillholes.Downhole.DownholeTextDisplay data)
        {
            _table = table;
            _field = field;
            _data = data;
            InitializeComponent();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // If any box fails its Validating handler, the method returns and nothing is written
            // to _data.
            if (!ValidateChildren()) return;

            double v;
            if (double.TryParse(textBoxMin.Text, out  v)) _data.MinDisplayValue = v;
            if (double.TryParse(textBoxMax.Text, out  v)) _data.MaxDisplayValue = v;
            _data.UseDecimation = checkBoxDecimation.Checked;
            // Decimation is set to 1 before parsing, so text that does not parse leaves 1, not the
            // old value. It is written even when decimation is unchecked.
            _data.Decimation = 1;
            int d;
            if (int.TryParse(textBoxDecimation.Text, out  d)) _data.Decimation = d;
        }

        private void FormTextOptions_Load(object sender, EventArgs e)
        {
            textBoxMin.Text = _data.MinDisplayValue.ToString();
            textBoxMax.Text = _data.MaxDisplayValue.ToString();
            SetupNumericFieldChoices(Galrono.MIConnection.Instance.IsNumericColumn(_table, _field));
            checkBoxDecimation.Checked = _data.UseDecimation;
            textBoxDecimation.Text = _data.Decimation.ToString();
            // Called directly because setting Checked raises CheckedChanged only when the value
            // changes. Without this call, a loaded false would leave the decimation box's enabled
            // state unsynced.
            checkBoxDecimation_CheckedChanged(null, null);
        }

        private void splitButtonResetMin_Click(object sender, EventArgs e)
        {
            splitButtonResetMin.ShowContextMenuStrip();
        }

        private void splitButtonResetMax_Click(object sender, EventArgs e)
        {
            splitButtonResetMax.ShowContextMenuStrip();
        }

        private void toTableMinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passing null sections uses the whole table. The two flags choose which box is
            // filled: the min box here, the max box in the Max handlers.
            Util.SetTableSectionMinMax(null, _table, _field, textBoxMin, textBoxMax, true, false, false, -999);
        }

        private void toSelectedSectionMinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the sections currently selected in the main FormDownholeData instance.
            Util.SetTableSectionMinMax(FormDownholeData.Instance.SelectedSections, _table, _field, textBoxMin, textBoxMax, true, false, false, -999);
        }

        private void toTableMaxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Util.SetTableSectionMinMax(null, _table, _field, textBoxMin, textBoxMax, false, true, false, -999);
        }

        private void toSectionMaxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Util.SetTableSectionMinMax(FormDownholeData.Instance.SelectedSections, _table, _field, textBoxMin, textBoxMax, false, true, false, -999);
        }

        /// <summary>
        /// Load also calls this with null arguments, so it must not use sender or e.
        /// </summary>
        private void checkBoxDecimation_CheckedChanged(object sender, EventArgs e)
        {
            bool d = checkBoxDecimation.Checked;
            textBoxDecimation.Enabled = d;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Cancelling keeps focus in the box and makes ValidateChildren fail. Empty text does not
        /// parse, so a blank value is rejected.
        /// </summary>
        private void textBoxMin_Validating(object sender, CancelEventArgs e)
        {
            double v;
            if (!double.TryParse(textBoxMin.Text, out v)) e.Cancel = true;
        }

        private void textBoxMax_Validating(object sender, CancelEventArgs e)
        {
            double v;
            if (!double.TryParse(textBoxMax.Text, out v)) e.Cancel = true;
        }

        private void textBoxDecimation_Validating(object sender, CancelEventArgs e)
        {
            int v;
            if (!int.TryParse(textBoxDecimation.Text, out v)) e.Cancel = true;
        }

        /// <summary>
        /// Only the min/max labels, boxes and reset buttons follow the numeric flag. The decimation
        /// controls are left as they are.
        /// </summary>
        private void SetupNumericFieldChoices(bool numericField)
        {
            labelMin.Enabled = numericField;
            labelMax.Enabled = numericField;
            textBoxMin.Enabled = numericField;
            textBoxMax.Enabled = numericField;
            splitButtonResetMin.Enabled = numericField;
            splitButtonResetMax.Enabled = numericField;
        }
    }
}
