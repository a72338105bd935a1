/*
 * A modal dialog that edits one DownholeDepthDisplay settings object in place. The constructor
 * keeps the object, Load copies its values into the controls, and OK validates the enabled numeric
 * fields before SaveTo writes every control back into the same object. The checkbox handlers
 * enable or disable the dependent panels and label-template buttons; those buttons also depend on
 * whether the project has a drillhole or costean collar table. Each template button sends its
 * result straight to _data when the editor closes, so those edits are not undone by Cancel.
 */
using System;
using System.Windows.Forms;
using Galrono;
using Galrono.Drillholes.Downhole;
using DownholeDataDisplay.Properties;

namespace DownholeDataDisplay
{
    public partial class FormDownholeDepthLabel : Form
    {
        /// <summary>
        /// _data is assigned before InitializeComponent so it is ready when Load runs. The font
        /// clause set here is a default; Load replaces it with _data.FontClause.
        /// </summary>
        public FormDownholeDepthLabel(DownholeDepthDisplay data)
        {
            _data = data;
            InitializeComponent();
            pickFontButton.FontClause = MIConnection.Instance.CreateFont( "Arial", 1, 10, 0, -1 ); 
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged only when the value changes, so the two handlers
        /// at the end are called directly to make both panels match the stored flags. The collar,
        /// bottom and intersect button handlers run only if their checkbox actually changes here.
        /// </summary>
        private void FormDownholeDepthLabel_Load(object sender, EventArgs e)
        {
            checkBoxDepthTicks.Checked = _data.ShowDepthTicks;
            textBoxDepthInterval.Text = _data.DepthInterval.ToString();
            
            checkBoxShowLabels.Checked = _data.ShowLabels;
            comboBoxNthLabel.Text = _data.ShowEveryNthLabel.ToString();
            
            // NumericUpDown.Value throws if the value is outside Minimum..Maximum: -1000..1000 for
            // the offset, up to 999 for the font scale and 1..99999999 for the map scale, so a
            // stored map scale of 0 would fail here.
            textBoxLabelOffset.Value = (decimal)_data.Offset;
            checkBoxShowDistFromPlane.Checked = _data.ShowDistanceFromSectionPlane;
            
            numericScaleMM.Value = (decimal)_data.FontScaleMM;

            numericMapScale.Value = (decimal)_data.MapScale;
            checkBoxMapScale.Checked = _data.MapScaleOverride;

            pickFontButton.FontClause = _data.FontClause;
            labelDepthIntervalUnit.Text = _drillholeProject.DepthUnits;

            checkBoxCollarLabel.Checked = _data.ShowCollarLabel;
            checkBoxBottomLabel.Checked = _data.ShowEOHCollarLabel;

            checkBoxTopIntersectLabel.Checked = _data.ShowTopIntersectLabel;
            checkBoxBottomIntersectLabel.Checked = _data.ShowBottomIntersectLabel;
            checkBoxShowDepthIntersectionSymbol.Checked = _data.ShowEOHLabelAndTick;
            checkBoxDepthTicks_CheckedChanged(null, null);
            checkBoxShowLabels_CheckedChanged(null, null);
        }

        /// <summary>
        /// When the override is cleared, the map scale box is disabled and reset to the base scale
        /// of the main downhole form, so SaveTo then stores that base scale rather than the last
        /// value the user typed.
        /// </summary>
        private void checkBoxMapScale_CheckedChanged( object sender, EventArgs e )
        {
            numericMapScale.Enabled = checkBoxMapScale.Checked; 

            if( !numericMapScale.Enabled )
            {
                numericMapScale.Value = (decimal)FormDownholeData.Instance.BaseScale; 
            }
        }

        private void checkBoxShowLabels_CheckedChanged(object sender, EventArgs e)
        {
            panelDepthLabels.Enabled = checkBoxShowLabels.Checked;   
        }

        private void buttonHelp_Click( object sender, EventArgs e )
        {
            // Opens the help file from the connection's help path at a fixed topic id, owned by
            // this dialog's owner.
            Help.ShowHelp( Owner, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601033" );
        }

        /// <summary>
        /// okBtn has DialogResult OK, so the dialog closes after this handler unless SaveTo sets
        /// DialogResult back to None.
        /// </summary>
        private void okBtn_Click( object sender, EventArgs e )
        {
            if( !ValidateChildren() )
                return;

            SaveTo( _data );
        }

        /// <summary>
        /// Control.Enabled is false when any parent is disabled, so with depth ticks off
        /// (panelTicks disabled) both fields skip validation; text that fails to parse then leaves
        /// DepthInterval unchanged.
        /// </summary>
        private void SaveTo(DownholeDepthDisplay data)
        {
            if (!ValidateEnabledDouble(textBoxDepthInterval, null) || !ValidateEnabledDouble(comboBoxNthLabel, null))
            {
                DialogResult = DialogResult.None;
                return;
            }

            data.IsDirty = true;
            // Table and Field are cleared on every save.
            data.Table = string.Empty; data.Field = string.Empty;
            data.ShowDepthTicks = checkBoxDepthTicks.Checked;
            double depthInterval;
            if (double.TryParse(textBoxDepthInterval.Text, out depthInterval))
                data.DepthInterval = depthInterval;

            data.ShowLabels = checkBoxShowLabels.Checked;
            int showNthLabel;
            // The combo text passes the double check but must also be an integer; for example
            // "2.5" validates, fails int.TryParse and saves 1.
            if (int.TryParse(comboBoxNthLabel.Text, out showNthLabel))
                data.ShowEveryNthLabel = showNthLabel;
            else
                data.ShowEveryNthLabel = 1;
            data.ShowDistanceFromSectionPlane = checkBoxShowDistFromPlane.Checked;

            data.FontClause = pickFontButton.FontClause;
            data.FontScaleMM = (double)numericScaleMM.Value; 

            data.MapScale = (double)numericMapScale.Value;
            data.MapScaleOverride = checkBoxMapScale.Checked;
            data.Offset = (double)textBoxLabelOffset.Value;
            data.ShowCollarLabel = checkBoxCollarLabel.Checked;
            data.ShowEOHCollarLabel = checkBoxBottomLabel.Checked;
            data.ShowTopIntersectLabel = checkBoxTopIntersectLabel.Checked;
            data.ShowBottomIntersectLabel = checkBoxBottomIntersectLabel.Checked;
            data.ShowEOHLabelAndTick = checkBoxShowDepthIntersectionSymbol.Checked;
        }

        /// <summary>
        /// Shows or clears the error icon next to the control and returns whether its text parses
        /// as a double; assign is optional and both callers pass null.
        /// </summary>
        private bool ValidateDouble(Control control, Action<double> assign)
        {
            double value;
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
        /// Short-circuits so a disabled control counts as valid and gets no error.
        /// </summary>
        private bool ValidateEnabledDouble(Control control, Action<double> assign)
        {
            return !control.Enabled || ValidateDouble(control, assign);
        }

        /// <summary>
        /// Each button is enabled only when its checkbox is checked and its collar table exists:
        /// the drillhole table for the plain button, the costean table for the trench one.
        /// </summary>
        private void checkBoxCollarLabel_CheckedChanged(object sender, EventArgs e)
        {
            if (_drillholeProject.DrillholeCollarTable == null)

                buttonCollarLabel.Enabled = false;
            else
                buttonCollarLabel.Enabled = checkBoxCollarLabel.Checked;

            if (_drillholeProject.CosteanCollarTable == null)
                buttonTrenchCollarLabel.Enabled = false;
            else
                buttonTrenchCollarLabel.Enabled = checkBoxCollarLabel.Checked;
        }

        /// <summary>
        /// Same rule as the collar handler, for the end-of-hole template buttons.
        /// </summary>
        private void checkBoxBottomLabel_CheckedChanged(object sender, EventArgs e)
        {
            if (_drillholeProject.DrillholeCollarTable == null)
                buttonBottomLabel.Enabled = false;
            else
                buttonBottomLabel.Enabled = checkBoxBottomLabel.Checked;

            if (_drillholeProject.CosteanCollarTable == null)
                buttonTrenchBottomLabel.Enabled = false;
            else
                buttonTrenchBottomLabel.Enabled = checkBoxBottomLabel.Checked;
        }

        /// <summary>
        /// Collar templates pass false for the bottom flag; the end-of-hole and intersect templates
        /// pass true.
        /// </summary>
        private void buttonCollarLabel_Click( object sender, EventArgs e )
        {
            _data.CollarLabelTemplate = EditLabel(_data.CollarLabelTemplate, false, false);
        }

        private void buttonBottomLabel_Click( object sender, EventArgs e )
        {
            _data.EOHLabelTemplate = EditLabel(_data.EOHLabelTemplate, true, false);
        }

        private void buttonTrenchBottomLabel_Click( object sender, EventArgs e )
        {
            _data.TrenchEOHLabelTemplate = EditLabel(_data.TrenchEOHLabelTemplate, true, true);
        }

        private void buttonTrenchCollarLabel_Click( object sender, EventArgs e )
        {
            _data.TrenchCollarLabelTemplate = EditLabel(_data.TrenchCollarLabelTemplate, false, true);
        }

        /// <summary>
        /// Fills the editor with both collar tables, the trench flag, the bottom flag and the
        /// current template. It returns the edited text only on OK; any other result returns the
        /// original, so the caller's assignment leaves the template unchanged.
        /// </summary>
        private string EditLabel( string label, bool eohLabel, bool isTrench )
        {
            Galrono.Windows.Drillhole.FormLabelEditor formEditor = new Galrono.Windows.Drillhole.FormLabelEditor();
            string resultLabel = label;

            formEditor.CollarTable = _drillholeProject.DrillholeCollarTable;
            formEditor.TrenchCollarTable = _drillholeProject.CosteanCollarTable;
            formEditor.IsTrench = isTrench;
            formEditor.Label = label;
            formEditor.BottomLabel = eohLabel;

            if( formEditor.ShowDialog( this ) == DialogResult.OK )
            {
                resultLabel = formEditor.Label;
            }

            return resultLabel;
        }

        /// <summary>
        /// Same table-and-checkbox rule, for the top intersect buttons.
        /// </summary>
        private void checkBoxTopIntersectLabel_CheckedChanged(object sender, EventArgs e)
        {
            if (_drillholeProject.DrillholeCollarTable == null)

                buttonTopIntersectLabel.Enabled = false;
            else
                buttonTopIntersectLabel.Enabled = checkBoxTopIntersectLabel.Checked;

            if (_drillholeProject.CosteanCollarTable == null)
                buttonTrenchTopIntersectLabel.Enabled = false;
            else
                buttonTrenchTopIntersectLabel.Enabled = checkBoxTopIntersectLabel.Checked;
        }

        /// <summary>
        /// Same table-and-checkbox rule, for the bottom intersect buttons.
        /// </summary>
        private void checkBoxBottomIntersectLabel_CheckedChanged(object sender, EventArgs e)
        {
            if (_drillholeProject.DrillholeCollarTable == null)
                buttonBottomIntersectLabel.Enabled = false;
            else
                buttonBottomIntersectLabel.Enabled = checkBoxBottomIntersectLabel.Checked;

            if (_drillholeProject.CosteanCollarTable == null)
                buttonTrenchBottomIntersectLabel.Enabled = false;
            else
                buttonTrenchBottomIntersectLabel.Enabled = checkBoxBottomIntersectLabel.Checked;
        }

        /// <summary>
        /// The intersect templates use the bottom-label mode of the editor, like the end-of-hole
        /// template.
        /// </summary>
        private void buttonTopIntersectLabel_Click(object sender, EventArgs e)
        {
            _data.TopIntersectLabelTemplate = EditLabel(_data.TopIntersectLabelTemplate, true, false);
        }

        private void buttonBottomIntersectLabel_Click(object sender, EventArgs e)
        {
            _data.BottomIntersectLabelTemplate = EditLabel(_data.BottomIntersectLabelTemplate, true, false);
        }

        /// <summary>
        /// Disabling panelTicks also disables the nested depth-label panel, whatever the state of
        /// checkBoxShowLabels.
        /// </summary>
        private void checkBoxDepthTicks_CheckedChanged(object sender, EventArgs e)
        {
            panelTicks.Enabled = checkBoxDepthTicks.Checked;
        }

        /// <summary>
        /// Trench variants pass true for isTrench so the editor uses the costean collar table.
        /// </summary>
        private void buttonTrenchTopIntersectLabel_Click(object sender, EventArgs e)
        {
            _data.TrenchTopIntersectLabelTemplate = EditLabel(_data.TrenchTopIntersectLabelTemplate, true, true);
        }

        private void buttonTrenchBottomIntersectLabel_Click(object sender, EventArgs e)
        {
            _data.TrenchBottomIntersectLabelTemplate = EditLabel(_data.TrenchBottomIntersectLabelTemplate, true, true);
        }
    }
}
