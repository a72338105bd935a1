/*
 * Shows and edits display settings held on the FormProfiler singleton. When the window is shown,
 * the profiler's current values are copied into the controls with _autoSetInterfaceChanges off, so
 * handlers that check the flag only fix enabled states and do not write back. After that, each
 * change handler pushes the user's edit straight to FormProfiler.Instance. Load subscribes to the
 * profiler's OnProfileUpdated event, which refreshes the axis fields and the legend grid bound to
 * the profile list. A user close only hides the window, so the same instance and its binding are
 * reused the next time it is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Profiler
{
    public partial class FormProfileOptions : Form
    {
        /// <summary>
        /// Created only when the profiler's UseStickyWindow is set; otherwise it stays null.
        /// </summary>
        private Galrono.Windows.Forms.StickyWindow _stickyWindow;
        /// <summary>
        /// Wraps FormProfiler.Instance.Profiles for the legend grid. It is created lazily by the
        /// first UpdateProfileLegend call, so it is null until the form is shown or a profile
        /// update arrives.
        /// </summary>
        private BindingList<Profile> _bindingListProfiles;
        /// <summary>
        /// While false, handlers that test it leave the profiler alone. Handlers for the text
        /// boxes, unit list, symbol pickers, intersection mode and scale mode do not test it, so
        /// setting those controls from code still writes to the profiler.
        /// </summary>
        private bool _autoSetInterfaceChanges = true;

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public FormProfileOptions()
        {
            InitializeComponent();

            // Enable sticky window
            if (FormProfiler.Instance.UseStickyWindow)
                _stickyWindow = new Galrono.Windows.Forms.StickyWindow(this);
        }
        #endregion

        #region Form
        /// <summary>
        /// Cancels the close and hides the form while it is visible, unless the close comes from
        /// the owner closing. In that case the close goes ahead.
        /// </summary>
        private void FormProfileOptions_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Prevent close on user click
            if (this.Visible && e.CloseReason != CloseReason.FormOwnerClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// The first call binds the grid. Later calls reuse the same BindingList and call
        /// ResetBindings, so rows follow changes made directly to the profile list, which raise no
        /// list events of their own.
        /// </summary>
        private void UpdateProfileLegend()
        {
            // Create data binding?
            if (dataGridViewLegend.DataSource == null)
            {
                _bindingListProfiles = new BindingList<Profile>(FormProfiler.Instance.Profiles);
                _bindingListProfiles.RaiseListChangedEvents = true;
                // Stops the grid from adding columns of its own. Only the designer columns appear,
                // and they bind through their DataPropertyName values.
                dataGridViewLegend.AutoGenerateColumns = false;
                dataGridViewLegend.DataSource = _bindingListProfiles;
            }

            // Refresh
            _bindingListProfiles.ResetBindings();
            // Repaints the grid now instead of waiting for the next paint message.
            dataGridViewLegend.Update();
        }

        private void FormProfileOptions_Shown(object sender, EventArgs e)
        {
            FormProfiler profiler = FormProfiler.Instance;

            // Suspends write-back for the rest of this method, so that loading values into the
            // controls does not feed them back into the profiler.
            _autoSetInterfaceChanges = false;

            // Profiles
            UpdateProfileLegend();

            // Monitor selection
            checkBoxListen.Checked = profiler.MonitorSelectedLine;
            // Manual re-profiling is offered only when the selected line is not being followed
            // automatically.
            buttonProfileSelection.Enabled = !checkBoxListen.Checked;

            // Intersections with grids
            checkBoxLayerIntersections.Checked = profiler.ShowLayerIntersections;
            buttonSelectLayers.Enabled = checkBoxLayerIntersections.Checked;

            // Line of sight
            radioButtonLOS.Checked = profiler.ShowLOS;
            // The LOS TextChanged handler does not check the flag. It recomputes the profile only
            // if the parsed text differs from LOSHeight.
            textBoxLOS.Text = profiler.LOSHeight.ToString();

            // Y scaling
            if (FormProfiler.Instance.LogY)
                radioButtonLog.Checked = true;
            else
                radioButtonLinear.Checked = true;

            // Axis
            UpdateAxisValues();

            // Info
            checkBoxShowTooltip.Checked = profiler.ShowTooltips;
            // Setting one radio button clears its partner in the same tab page, so exactly one
            // cursor mode ends up selected.
            if (profiler.HotTrackCursor)
                radioButtonMousePositionOnMove.Checked = true;
            else
                radioButtonMousePositionOnClick.Checked = true;
            checkBoxShowSelectionInMapInfo.Checked = profiler.ShowPositionInMapInfo;

            // Grid
            checkBoxGridX.Checked = profiler.ShowGridX;
            checkBoxGridY.Checked = profiler.ShowGridY;
            checkBoxZeroLine.Checked = profiler.ZeroLine;
            checkBoxAxisX.Checked = FormProfiler.Instance.AxisX;
            checkBoxAxisY.Checked = FormProfiler.Instance.AxisY;
            // The colour button's Changed handler checks the flag, so this assignment does not
            // write back.
            colorButtonBackground.Color = FormProfiler.Instance.GraphBackground;

            // Symbols
            pickSymbolButtonPosition.Symbol = FormProfiler.Instance.PositionSymbol;
            // The symbol handlers ignore the flag, so both assignments pass the same symbols
            // straight back to the profiler.
            pickSymbolButtonMark.Symbol = FormProfiler.Instance.MarkSymbol;

            // Turns write-back on again, so later edits by the user reach the profiler.
            _autoSetInterfaceChanges = true;
        }

        /// <summary>
        /// Called from Shown with write-back off and from OnProfileUpdated with write-back on. In
        /// the second case the checkbox handlers store the same auto flags again. Each bound's text
        /// box can be edited only when its auto checkbox is cleared, but it always shows the
        /// current value.
        /// </summary>
        private void UpdateAxisValues()
        {
            FormProfiler profiler = FormProfiler.Instance;

            // Y
            checkBoxMinY.Checked = profiler.AxisAutoMinY;
            textBoxMinY.Enabled = !checkBoxMinY.Checked;
            textBoxMinY.Text = profiler.AxisMinY.ToString();
            checkBoxMaxY.Checked = profiler.AxisAutoMaxY;
            textBoxMaxY.Enabled = !checkBoxMaxY.Checked;
            textBoxMaxY.Text = profiler.AxisMaxY.ToString();
            checkBoxSpacingY.Checked = profiler.AxisAutoIncrementY;
            textBoxSpacingY.Enabled = !checkBoxSpacingY.Checked;
            textBoxSpacingY.Text = profiler.AxisIncrementY.ToString();
            // The items are added in Load, which runs before Shown. The combo's
            // SelectedIndexChanged handler then writes ValueUnits back and refreshes the XY scale
            // display.
            comboBoxUnit.Text = profiler.ValueUnits;

            // X Y scaling
            checkBoxXYAxisScaleMode.Checked = profiler.XYAxisScaleMode == Graphing.GraphScaleMode.FitToWindow;
            textBoxXYAxisScale.Enabled = !checkBoxXYAxisScaleMode.Checked;
            textBoxXYAxisScale.Text = profiler.XYAxisScale.ToString();

            // Profile graph scaling
            textBoxVertExag.Text = profiler.VerticalExaggeration.ToString();

            // X
            checkBoxMinX.Checked = profiler.AxisAutoMinX;
            textBoxMinX.Enabled = !checkBoxMinX.Checked;
            textBoxMinX.Text = profiler.AxisMinX.ToString();
            checkBoxMaxX.Checked = profiler.AxisAutoMaxX;
            textBoxMaxX.Enabled = !checkBoxMaxX.Checked;
            textBoxMaxX.Text = profiler.AxisMaxX.ToString();
            checkBoxSpacingX.Checked = profiler.AxisAutoIncrementX;
            textBoxSpacingX.Enabled = !checkBoxSpacingX.Checked;
            textBoxSpacingX.Text = profiler.AxisIncrementX.ToString();

            // The matching TextChanged handler calls UpdateProfileGraphsScale only when the parsed
            // value differs from the stored one.
            textBoxHorScaling.Text = profiler.HorizontalScaling.ToString();
            
        }
        #endregion

        #region Profiles
        /// <summary>
        /// The button's enabled state is kept in step even while write-back is off.
        /// </summary>
        private void checkBoxListen_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.MonitorSelectedLine = checkBoxListen.Checked;
            buttonProfileSelection.Enabled = !checkBoxListen.Checked;
        }
        #endregion

        #region Axis
        /// <summary>
        /// Fires for both checking and clearing, so LogY follows this button alone, and the Linear
        /// handler can stay empty.
        /// </summary>
        private void radioButtonLog_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.LogY = radioButtonLog.Checked;
        }

        private void checkBoxGridX_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.ShowGridX = checkBoxGridX.Checked;
        }

        private void checkBoxGridY_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.ShowGridY = checkBoxGridY.Checked;
        }
        #endregion

        #region Info
        private void checkBoxShowTooltip_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.ShowTooltips = checkBoxShowTooltip.Checked;
        }

        private void radioButtonMousePositionOnMove_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.HotTrackCursor = radioButtonMousePositionOnMove.Checked;
        }

        private void checkBoxShowSelectionInMapInfo_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.ShowPositionInMapInfo = checkBoxShowSelectionInMapInfo.Checked;
        }
        #endregion

        #region Grid
        private void checkBoxLayerIntersections_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.ShowLayerIntersections = checkBoxLayerIntersections.Checked;
            buttonSelectLayers.Enabled = checkBoxLayerIntersections.Checked;
        }

        /// <summary>
        /// Passes this form as the owner of whatever selection UI the profiler opens.
        /// </summary>
        private void buttonSelectLayers_Click(object sender, EventArgs e)
        {
            FormProfiler.Instance.SelectIntersectionLayers(this);
        }

        /// <summary>
        /// Clears the profiler's cache before UpdateProfile, the same order the LOS height handler
        /// uses.
        /// </summary>
        private void buttonProfileSelection_Click(object sender, EventArgs e)
        {
            FormProfiler.Instance.ClearProfileCache();
            FormProfiler.Instance.UpdateProfile();
        }

        private void colorButtonBackground_Changed(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.GraphBackground = colorButtonBackground.Color;
        }

        private void buttonGridSelection_Click(object sender, EventArgs e)
        {
            FormProfiler.Instance.SelectGridLayers(this);
        }

        private void checkBoxZeroLine_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.ZeroLine = checkBoxZeroLine.Checked;
        }

        private void checkBoxAxisX_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.AxisX = checkBoxAxisX.Checked;
        }

        private void checkBoxAxisY_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.AxisY = checkBoxAxisY.Checked;
        }
        #endregion

        #region Axis
        /// <summary>
        /// Shared Validating handler for the four axis bound and spacing boxes. Only text that is
        /// not numeric is rejected; range and min/max order are not checked. Setting Cancel keeps
        /// focus in the box until it is corrected. Parsing follows the current culture, and empty
        /// text fails.
        /// </summary>
        private void textBoxAxis_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (sender == null)
                return;

            double value;
            if (!double.TryParse(textBox.Text, out value))
            {
                errorProvider.SetError(textBox, Properties.Resources.ErrorMustBeNumeric);
                e.Cancel = true;
            }
            else
                errorProvider.SetError(textBox, string.Empty);
        }

        /// <summary>
        /// Auto min Y disables manual entry. The same pattern repeats for max Y, Y spacing and the
        /// X bounds below.
        /// </summary>
        private void checkBoxMinY_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.AxisAutoMinY = checkBoxMinY.Checked;
            textBoxMinY.Enabled = !checkBoxMinY.Checked;
        }

        private void checkBoxMaxY_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.AxisAutoMaxY = checkBoxMaxY.Checked;
            textBoxMaxY.Enabled = !checkBoxMaxY.Checked;
        }

        private void checkBoxSpacingY_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.AxisAutoIncrementY = checkBoxSpacingY.Checked;
            textBoxSpacingY.Enabled = !checkBoxSpacingY.Checked;
        }

        /// <summary>
        /// Every parsable piece of text is stored at once. While typing "-5", the "-" alone fails
        /// to parse and is skipped, and -5 is then stored. Text that does not parse leaves the
        /// previous value in place.
        /// </summary>
        private void textBoxMinY_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (double.TryParse(textBoxMinY.Text, out value))
                FormProfiler.Instance.AxisMinY = value;
        }

        private void textBoxMaxY_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (double.TryParse(textBoxMaxY.Text, out value))
                FormProfiler.Instance.AxisMaxY = value;
        }

        private void textBoxSpacingY_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (double.TryParse(textBoxSpacingY.Text, out value))
                FormProfiler.Instance.AxisIncrementY = value;
        }

        private void checkBoxMinX_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.AxisAutoMinX = checkBoxMinX.Checked;
            textBoxMinX.Enabled = !checkBoxMinX.Checked;
        }

        private void checkBoxMaxX_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.AxisAutoMaxX = checkBoxMaxX.Checked;
            textBoxMaxX.Enabled = !checkBoxMaxX.Checked;
        }

        private void checkBoxSpacingX_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.AxisAutoIncrementX = checkBoxSpacingX.Checked;
            textBoxSpacingX.Enabled = !checkBoxSpacingX.Checked;
        }

        private void textBoxMinX_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (double.TryParse(textBoxMinX.Text, out value))
                FormProfiler.Instance.AxisMinX = value;
        }

        private void textBoxMaxX_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (double.TryParse(textBoxMaxX.Text, out value))
                FormProfiler.Instance.AxisMaxX = value;
        }

        private void textBoxSpacingX_TextChanged(object sender, EventArgs e)
        {
            double value;
            if (double.TryParse(textBoxSpacingX.Text, out value))
                FormProfiler.Instance.AxisIncrementX = value;
        }

        #endregion

        /// <summary>
        /// Load runs once, before the first Shown. This is where the profile update subscription
        /// and the unit list that UpdateAxisValues relies on are set up.
        /// </summary>
        private void FormProfileOptions_Load(object sender, EventArgs e)
        {
            FormProfiler.Instance.OnProfileUpdated += OnProfileUpdated;

            comboBoxUnit.Items.AddRange(new String[] {
                        "mm",
                        "cm",
                        "m",
                        "km",
                        "in",
                        "ft",
                        "survey ft",
                        "yd",
                        "mi",
                        "nmi"});
        }

        /// <summary>
        /// Keeps the axis fields and legend in step with each profile recalculation.
        /// </summary>
        private void OnProfileUpdated(object sender, EventArgs e)
        {
            UpdateAxisValues();
            UpdateProfileLegend();
        }

        #region Legend
        /// <summary>
        /// Handling the event suppresses the grid's default error dialog. The binding is reset to
        /// resync the rows with the profile list, and any exception thrown by the reset is
        /// swallowed.
        /// </summary>
        private void dataGridViewLegend_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {
                if (_bindingListProfiles != null)
                    _bindingListProfiles.ResetBindings();
            }
            catch
            {
            }

            e.Cancel = true;
        }

        /// <summary>
        /// Row index -1 is the header and is ignored. The row index is used directly on Profiles,
        /// which works because rows follow list order: users cannot add or delete rows, and a plain
        /// BindingList does not sort.
        /// </summary>
        private void dataGridViewLegend_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == ColumnOptions.Index)
            {
                int index = e.RowIndex;
                if (index >= 0)
                {
                    FormGridOptions formGridOptions = new FormGridOptions();

                    formGridOptions.Offset = FormProfiler.Instance.Profiles[index].Offset;
                    formGridOptions.Scaling = FormProfiler.Instance.Profiles[index].Scaling;
                    formGridOptions.BaseColor = FormProfiler.Instance.Profiles[index].Color;
                    formGridOptions.Smooth = FormProfiler.Instance.Profiles[index].Smooth;

                    // Changes are applied only on OK. Cancelling leaves the profile untouched.
                    if (formGridOptions.ShowDialog(this) == DialogResult.OK)
                    {
                        FormProfiler.Instance.Profiles[index].Offset = formGridOptions.Offset;
                        FormProfiler.Instance.Profiles[index].Scaling = formGridOptions.Scaling;
                        FormProfiler.Instance.Profiles[index].Color = formGridOptions.BaseColor;
                        // Marks the colour as user-chosen whenever OK is pressed, even if the
                        // colour was not changed.
                        FormProfiler.Instance.Profiles[index].CustomColorSet = true;
                        FormProfiler.Instance.Profiles[index].Smooth = formGridOptions.Smooth;

                        // Redraws only this profile's graph, then repaints the grid so it shows
                        // the new colour.
                        FormProfiler.Instance.UpdateGraph(FormProfiler.Instance.Profiles[index]);
                        dataGridViewLegend.Refresh();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Left empty because radioButtonLog_CheckedChanged already sets LogY on both transitions.
        /// </summary>
        private void radioButtonLinear_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes straight to the profiler with no write-back flag check, including when Shown sets
        /// the symbol.
        /// </summary>
        private void pickSymbolButtonPosition_SymbolChanged(object sender, EventArgs e)
        {
            FormProfiler.Instance.PositionSymbol = pickSymbolButtonPosition.Symbol;
        }

        private void pickSymbolButtonMark_SymbolChanged(object sender, EventArgs e)
        {
            FormProfiler.Instance.MarkSymbol = pickSymbolButtonMark.Symbol;
        }

        /// <summary>
        /// Index 1 is ColumnColor in the designer's column order. Users may reorder columns, but
        /// that changes only DisplayIndex, not Index, so the test still matches the colour column.
        /// </summary>
        private void dataGridViewLegend_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 1)
                _bindingListProfiles[e.RowIndex].CustomColorSet = true;
        }

        /// <summary>
        /// Stores the unit and refreshes the XY scale display at once.
        /// </summary>
        private void comboBoxUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            FormProfiler.Instance.ValueUnits = comboBoxUnit.Text;
            FormProfiler.Instance.UpdateXYScaleDisplay();
        }

        /// <summary>
        /// Empty text is ignored, and so are zero and negative values. For example, "0" is skipped
        /// and "2.5" stores 2.5. The store happens only when the value changes. Unlike horizontal
        /// scaling, no immediate graph rescale is requested here.
        /// </summary>
        private void textBoxVertExag_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxVertExag.Text))
                return;

            float value;
            if (float.TryParse(textBoxVertExag.Text, out value) && value > 0)
            {
                if (FormProfiler.Instance.VerticalExaggeration != value)
                    FormProfiler.Instance.VerticalExaggeration = value;
            }
        }

        /// <summary>
        /// Same rules as vertical exaggeration, but a changed value also triggers
        /// UpdateProfileGraphsScale so the graphs are rescaled immediately.
        /// </summary>
        private void textBoxHorScaling_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxHorScaling.Text))
                return;

            float value;
            if (float.TryParse(textBoxHorScaling.Text, out value) && value > 0)
            {
                if (FormProfiler.Instance.HorizontalScaling != value)
                {
                    FormProfiler.Instance.HorizontalScaling = value;
                    FormProfiler.Instance.UpdateProfileGraphsScale(); // Instant update
                }
            }
        }

        /// <summary>
        /// Rejects only text that is not numeric. Zero or a negative number passes here, but the
        /// TextChanged handler never stores it.
        /// </summary>
        private void textBoxVertExag_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (sender == null)
                return;

            double value;
            if (!double.TryParse(textBox.Text, out value))
            {
                errorProvider.SetError(textBox, Properties.Resources.VerticalExaggerationMustBePositiveNumber);
                e.Cancel = true;
            }
            else
                errorProvider.SetError(textBox, string.Empty);
        }

        private void textBoxHorScaling_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (sender == null)
                return;

            double value;
            if (!double.TryParse(textBox.Text, out value))
            {
                errorProvider.SetError(textBox, Properties.Resources.HorizontalScalingMustBePositiveNumber);
                e.Cancel = true;
            }
            else
                errorProvider.SetError(textBox, string.Empty);
        }

        /// <summary>
        /// Does not check the write-back flag. Switching away from intersection mode clears the
        /// layer intersections checkbox, whose own handler turns off ShowLayerIntersections and
        /// disables the layer button.
        /// </summary>
        private void radioButtonIntersection_CheckedChanged(object sender, EventArgs e)
        {
            bool intersection = radioButtonIntersection.Checked;
            checkBoxLayerIntersections.Enabled = intersection;
            if (!intersection)
                checkBoxLayerIntersections.Checked = intersection; // Turn off
        }

        /// <summary>
        /// The height box and its label can be used only while line-of-sight mode is selected.
        /// </summary>
        private void radioButtonLOS_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoSetInterfaceChanges)
                FormProfiler.Instance.ShowLOS = radioButtonLOS.Checked;
            textBoxLOS.Enabled = radioButtonLOS.Checked;
            labelLOS.Enabled = radioButtonLOS.Checked;
        }

        private void textBoxLOS_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (sender == null)
                return;

            double value;
            if (!double.TryParse(textBox.Text, out value))
            {
                errorProvider.SetError(textBox, Properties.Resources.LOSHeightMustBePositiveNumber);
                e.Cancel = true;
            }
            else
                errorProvider.SetError(textBox, string.Empty);
        }

        /// <summary>
        /// Zero is accepted here, but negative and empty text are not. The cache is cleared and the
        /// profile recomputed only when the height actually changes, which avoids recomputing on
        /// each reload of the same value.
        /// </summary>
        private void textBoxLOS_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxLOS.Text))
                return;

            double value;
            if (double.TryParse(textBoxLOS.Text, out value) && value >= 0)
            {
                if (FormProfiler.Instance.LOSHeight != value)
                {
                    FormProfiler.Instance.LOSHeight = value;
                    FormProfiler.Instance.ClearProfileCache();
                    FormProfiler.Instance.UpdateProfile();
                }
            }
        }

        /// <summary>
        /// Maps the checkbox onto the two scale modes: checked means FitToWindow and cleared means
        /// FixedAspect. Each write is skipped when the mode already matches.
        /// </summary>
        private void checkBoxXYAxisScaleMode_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxXYAxisScaleMode.Checked && FormProfiler.Instance.XYAxisScaleMode != Graphing.GraphScaleMode.FixedAspect)
                FormProfiler.Instance.XYAxisScaleMode = Graphing.GraphScaleMode.FixedAspect;

            if (checkBoxXYAxisScaleMode.Checked && FormProfiler.Instance.XYAxisScaleMode != Graphing.GraphScaleMode.FitToWindow)
                FormProfiler.Instance.XYAxisScaleMode = Graphing.GraphScaleMode.FitToWindow;

            textBoxXYAxisScale.Enabled = !checkBoxXYAxisScaleMode.Checked;
        }

        /// <summary>
        /// The scale is stored only when it is positive and the mode is FixedAspect. Text loaded
        /// while the mode is FitToWindow is therefore ignored.
        /// </summary>
        private void textBoxXYAxisScale_TextChanged(object sender, EventArgs e)
        {
            float value;
            if (float.TryParse(textBoxXYAxisScale.Text, out value))
            {
                if (value > 0)
                {
                    if (FormProfiler.Instance.XYAxisScaleMode == Graphing.GraphScaleMode.FixedAspect)
                        FormProfiler.Instance.XYAxisScale = value;
                }
            }
        }

    }
}
