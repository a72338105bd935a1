/*
 * Handles the dialog's events for grid colouring and keeps the shared _model in step with what the
 * user types, clicks or picks. The clip buttons and clip text boxes set the lower and upper
 * colouring bounds, and each bound is held as a value, a percentage and a percentile, so editing
 * one form recomputes the other two through the model's conversion methods. The two generate
 * combos rebuild the model's list of MetaRange inflections by one of several break or stretch
 * methods. After a change, handlers push the model back into the controls with ModelToControls and
 * repaint the colour bar, and the histogram where it is involved. The OK button validates the
 * model and writes it to every selected grid, and the bPreventChangeMessages flag makes several
 * handlers return at once while it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Galrono;
using Galrono.Windows.Forms;

namespace GridColouring
{
    /// <summary>
    /// Form to display image and allow user to modify display properties
    /// </summary>
    public partial class GridColorForm : UtilityForm
    {
        /// <summary>
        /// Culture to use for formatting
        /// </summary>
        public static CultureInfo _culture = new CultureInfo("en-US");

        /// <summary>
        /// Sample colours and descriptive text, used to create new colour schemes
        /// and to pick one.
        /// </summary>
        private partial struct ColorLutItem
        {
            /// <summary>
            /// Full path to colour look up table file
            /// </summary>
            public string strColorLutPath;

            /// <summary>
            /// Whether the path needs parsing or passing straight through
            /// </summary>
            public bool bParsePath;

            /// <summary>
            /// Image of picture that is a visual summary of a colour scheme
            /// </summary>
            public Bitmap bitmapThumb;
        }

        /// <summary>
        /// Reruns the Validating handler on every keystroke, passing nulls for sender and event
        /// args, so the entry is checked as it is typed rather than only when focus leaves the box;
        /// the other text boxes below follow the same pattern.
        /// </summary>
        private void sunElevationText_TextChanged(object sender, EventArgs e)
        {
            sunElevationText_Validating(null, null);
        }

        private void sunSaturationText_TextChanged(object sender, EventArgs e)
        {
            sunSaturationText_Validating(null, null);
        }

        private void sunIntensityText_TextChanged(object sender, EventArgs e)
        {
            sunIntensityText_Validating(null, null);
        }

        private void sunShadowText_TextChanged(object sender, EventArgs e)
        {
            sunShadowText_Validating(null, null);
        }

        private void specAngleText_TextChanged(object sender, EventArgs e)
        {
            specAngleText_Validating(null, null);
        }

        private void specElevationText_TextChanged(object sender, EventArgs e)
        {
            specElevationText_Validating(null, null);
        }

        private void specSaturationText_TextChanged(object sender, EventArgs e)
        {
            specSaturationText_Validating(null, null);
        }

        private void specIntensityText_TextChanged(object sender, EventArgs e)
        {
            specIntensityText_Validating(null, null);
        }

        private void autoApplyCheck_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary> Handles tabbing between the different tabs of grid colouring and representational tabs of the <see cref="GridColorForm">GridColorForm</see></summary>
        /// <param name="sender">The object to be registered with this event handler</param>
        /// <param name="e">The TabControlCancelEventArgs of the tab being selected</param>
        void OnTab(Object sender, TabControlCancelEventArgs e)
        {
            // Only the histogram and colour pages trigger work; moving to any other tab does
            // nothing here.
            if (e.TabPage == histPage)
            {
                // Invoke runs the delegate synchronously on the thread that owns the form, so the
                // histogram is repainted before this handler returns.
                Invoke(new MethodInvoker(
                   delegate()
                   {
                       PaintHistogramDisplay(true, true);
                   }));
            }
            else if (e.TabPage == colorPage)
            {
                Invoke(new MethodInvoker(
                   delegate()
                   {
                       // Refreshes the colour controls from the model and then shows the panel for
                       // the current display type, so edits made on the histogram tab appear on
                       // the colour tab.
                       ModelToControls(false, true, true, true, true, false, false);
                       ShowMethodPanel(_model._nDisplayType);
                   }));
            }
        }

        private void createHistWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // This is the method that runs on a background thread. Don't manipulate UI controls in this method.
        }

        private void createHistWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The completion event can arrive off the UI thread; in that case the work is queued
            // to the UI thread with BeginInvoke and this call returns without waiting for it.
            if (this.InvokeRequired)
            {
                BeginInvoke(new Action<System.ComponentModel.RunWorkerCompletedEventArgs>((ex) => { createHistWorker_RunWorkerCompletedAction(ex); }), e);
                return;
            }

            // Already on the UI thread, so the completion work runs directly.
            createHistWorker_RunWorkerCompletedAction(e);
        }

        /// <summary>
        /// Event handler on completion of the Create Histogram background thread
        /// </summary>
        /// <param name="e">Result of the background work</param>
        private void createHistWorker_RunWorkerCompletedAction(System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
        }

        private void coloringTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void histogram_PositionChanged(object sender, HistogramEventArgs e)
        {
        }

        private void _popupColorBtn_Changed(object sender, EventArgs e)
        {
        }

        private void recomputeHistBtn_Click(object sender, EventArgs e)
        {
        }

        void closeButton_Click(Object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Validate and commit the display settings
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event properties</param>
        void okButton_Click(object sender, EventArgs e)
        {
            // validate fills in the message and both change flags; only the message is shown here,
            // and only when validation fails.
            string sMessage = "";
            bool bChanged = false;
            bool bMinMaxChanged = false;

            if (!_model.validate(out sMessage, out bChanged, out bMinMaxChanged))
            {
                MessageBox.Show(this, sMessage, Resource.ModifyGridDisplay);
                return;
            }

            // The lower clip value may not fall below the grid minimum shown in textMinGrid; for
            // example a grid minimum of 10 with a clip minimum of 8 gives 10 > 8, shows the error
            // and commits nothing.
            if(Double.Parse(textMinGrid.Text) > Double.Parse(textMinValue.Text))
            {
                MessageBox.Show(Resource.CellValueTooSmall, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // Mirror of the check above: with a grid maximum of 200 and a clip maximum of 250 the
            // test 200 < 250 holds, so the error is shown and the method returns.
            if(Double.Parse(textMaxGrid.Text) < Double.Parse(textMaxValue.Text))
            {
                MessageBox.Show(Resource.CellValueTooLarge, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (_bTextOnly)  // Save to text only - not accessible to GUI presently
            {
                // A non-empty path saves the model straight to that file; a null or empty path
                // hands over to the settings save button handler with the same sender and args.
                if(_sPathFileTextOnly != null && _sPathFileTextOnly.Length > 0)
                {
                    _model.SaveToFile(_sPathFileTextOnly);
                }
                else
                {
                    btnSettingSave_Click(sender, e);
                }
            }
            else
            {
                // A linear display type is stored as autoclip before the model is written to the
                // tables; every other display type is written unchanged.
                if(_model._nDisplayType == MetaHolder.DISPLAY_TYPE_LINEAR)
                {
                    _model._nDisplayType = MetaHolder.DISPLAY_TYPE_AUTOCLIP;
                }

                // Each selected grid gets its own table write and redisplay; a failed redisplay
                // only alerts the user, and the loop still applies transparency and moves on to
                // the next grid.
                foreach (string colId in SelectedGrids)
                {
                    _model.SaveToTable(_mapInfo, colId, true, true);

                    if (!Galrono.Grid.RedisplayGrid(_mapInfo, colId))
                    {
                        AlertUser(Resource.ErrorUnableToSetInflections);
                    }
                    ApplyTransparency(colId);
                }
            }
            // Settings are saved on both the text-only and grid paths, but not when a check above
            // returned early.
            this.SaveGalronoSettings(GridColouring.Properties.Settings.Default);// Save Galrono settings
        }

        /// <summary>
        /// Creates one or more automatic clip at the selected %age
        /// </summary>
        /// <param name="sender">The control that raised the event</param>
        /// <param name="e">Properties of the event</param>
        private void btnAutoClip_Click(object sender, EventArgs e)
        {
            // Each of the five buttons sets how much of the data to keep and which clip key to
            // show; the remainder is split evenly between the two ends. Worked example for the
            // 99.9 buttons: (100 - 99.9) * 0.5 = 0.05 for the lower bound and 0.05 + 99.9 = 99.95
            // for the upper bound.
            bool bUseAutoInflections = false;
            double dMinPercentage = 100.0;

            double dValueForPercentage = 0.0;
            double dPercentileForPercentile = 0.0;
            double dPercentageForValue = 100.0;
            double dPercentageForPercentile = 100.0;
            int nClipKey = 0;

            // The 100 button takes the percentage branch below with bounds 0 and 100, but reports
            // the grid clip key rather than the percentage key.
            if (sender == btn100)
            {
                dMinPercentage = 100.0;
                nClipKey = MetaHolder.CLIPKEY_TYPE_GRID;
            }
            else if (sender == btn999age)
            {
                dMinPercentage = 99.9;
                bUseAutoInflections = false;
                nClipKey = MetaHolder.CLIPKEY_TYPE_PERCENTAGE;
            }
            else if (sender == btn999ile)
            {
                dMinPercentage = 99.9;
                bUseAutoInflections = true;
                nClipKey = MetaHolder.CLIPKEY_TYPE_PERCENTILE;
            }
            else if (sender == btn99age)
            {
                dMinPercentage = 99.0;
                bUseAutoInflections = false;
                nClipKey = MetaHolder.CLIPKEY_TYPE_PERCENTAGE;
            }
            else if (sender == btn99ile)
            {
                dMinPercentage = 99.0;
                bUseAutoInflections = true;
                nClipKey = MetaHolder.CLIPKEY_TYPE_PERCENTILE;
            }

            // Percentage buttons store the two percentages and derive the matching values and
            // percentiles from them; for the 99 buttons the bounds are 0.5 and 99.5.
            if (!bUseAutoInflections)
            {
                dValueForPercentage = (100.0 - dMinPercentage) * 0.5;
                dPercentageForValue = dValueForPercentage + dMinPercentage;
                _model._dMinCellValueToColourPercentage = dValueForPercentage;
                _model._dMaxCellValueToColourPercentage = dPercentageForValue;
                _model.PercentageToOther(dValueForPercentage, out _model._dMinCellValueToColour, out _model._dMinCellValueToColourPercentile);
                _model.PercentageToOther(dPercentageForValue, out _model._dMaxCellValueToColour, out _model._dMaxCellValueToColourPercentile);
                // Clearing the stored text forms of the bounds means the numeric values derived
                // just above are the ones that apply.
                _model._sMinCellValueToColour = "";
                _model._sMaxCellValueToColour = "";
            }
            else if (bUseAutoInflections)
            {
                // Percentile buttons do the same with percentiles as the source, so the value and
                // percentage forms are derived from percentile positions instead.
                dPercentileForPercentile = (100.0 - dMinPercentage) * 0.5;
                dPercentageForPercentile = dPercentileForPercentile + dMinPercentage;
                _model._dMinCellValueToColourPercentile = dPercentileForPercentile;
                _model._dMaxCellValueToColourPercentile = dPercentageForPercentile;
                _model.PercentileToOther(dPercentileForPercentile, out _model._dMinCellValueToColour, out _model._dMinCellValueToColourPercentage);
                _model.PercentileToOther(dPercentageForPercentile, out _model._dMaxCellValueToColour, out _model._dMaxCellValueToColourPercentage);
                _model._sMinCellValueToColour = "";
                _model._sMaxCellValueToColour = "";
            }

            // An unrecognised sender leaves nClipKey at 0; in that case the bounds are still reset
            // to 0 and 100 percent above, but the clip key and radio buttons are left alone.
            if (nClipKey > 0)
            {
                _model._nClipKey = nClipKey;
                // Checks the radio button that matches the new key; an unknown key falls back to
                // the grid button.
                switch (_model._nClipKey)
                {
                    case MetaHolder.CLIPKEY_TYPE_GRID:
                        radioKeyGrid.Checked = true;
                        break;
                    case MetaHolder.CLIPKEY_TYPE_VALUE:
                        radioKeyValue.Checked = true;
                        break;
                    case MetaHolder.CLIPKEY_TYPE_PERCENTAGE:
                        radioKeyPercentage.Checked = true;
                        break;
                    case MetaHolder.CLIPKEY_TYPE_PERCENTILE:
                        radioKeyPercentile.Checked = true;
                        break;
                    default:
                        radioKeyGrid.Checked = true;
                        break;
                }
                // Only the pair of boxes that matches the key can be edited; for example the
                // percentile key enables the two percentile boxes and disables the value and
                // percentage pairs.
                textMinValue.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_VALUE;
                textMaxValue.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_VALUE;
                textMinPercentage.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTAGE;
                textMaxPercentage.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTAGE;
                textMinPercentile.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTILE;
                textMaxPercentile.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTILE;
            }

            // The controls are refreshed from the model before the colour bar is repainted, so the
            // bar is drawn from the new bounds.
            Invoke(new MethodInvoker(
               delegate()
               {
                   ModelToControls(false, false, true, true, false, false, false);
                   PaintColorBar();
               }));
        }

        /// <summary>
        /// Handles keyboard and typed entry to the inflections fields
        /// </summary>
        /// <param name="sender">The TextBox that is raising the event</param>
        /// <param name="e">Event parameters</param>
        private void OnClipField(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While bPreventChangeMessages is set, changes to the boxes are not fed back into the
            // model.
            if (bPreventChangeMessages)
            {
                return;
            }
            // The sender must be a TextBox; any other sender throws an InvalidCastException at
            // this cast.
            TextBox box = (TextBox)sender;
            // The value boxes on the colour tab and those on the histogram tab write the same
            // model fields; only the repaint at the end differs between them.
            bool bOnGrid = box == textMinValue;
            bool bOnGridMax = box == textMaxValue;
            bool bOnValueHisto = box == textMinHist;
            bool bOnValueHistoMax = box == textMaxHist;
            bool bOnPercentage = box == textMinPercentage;
            bool bOnPercentageMax = box == textMaxPercentage;
            bool bOnPercentile = box == textMinPercentile;
            bool bOnPercentileMax = box == textMaxPercentile;

            bool bOnHistogramTab = bOnValueHisto || bOnValueHistoMax;
            // bMin and bMax tell ModelToControls which side was edited, so only that side's
            // controls are refreshed.
            bool bMin = bOnGrid || bOnValueHisto || bOnPercentage || bOnPercentile;
            bool bMax = bOnGridMax || bOnValueHistoMax || bOnPercentageMax || bOnPercentileMax;

            double dValue = 0.0;

            try
            {
                // Parsed with the current culture; text that is not a number raises
                // FormatException, which is handled just below.
                dValue = Double.Parse(box.Text);
            }
            catch (FormatException)
            {
                AlertUser(Resource.ErrorNotNumber);
                // Validating passes a real event args and keeps focus in the box.
                // Either way the handler returns here before the model is touched.
                if (e != null)
                {
                    e.Cancel = true;
                }
                return;
            }

            // For value entries the trimmed text is kept alongside the parsed number; for
            // percentage and percentile entries the stored text is cleared instead.
            string stringValue = box.Text.Trim();

            if (bOnGrid || bOnValueHisto)
            {
                _model._sMinCellValueToColour = stringValue;
                _model._dMinCellValueToColour = dValue;
                // The typed value is the source, and its percentage and percentile positions are
                // derived from it so all three forms stay in step.
                _model.ValueToOther(dValue, out _model._dMinCellValueToColourPercentage, out _model._dMinCellValueToColourPercentile);
            }
            else if (bOnGridMax || bOnValueHistoMax)
            {
                _model._sMaxCellValueToColour = stringValue;
                _model._dMaxCellValueToColour = dValue;
                _model.ValueToOther(dValue, out _model._dMaxCellValueToColourPercentage, out _model._dMaxCellValueToColourPercentile);
            }
            else if (bOnPercentage)
            {
                _model._dMinCellValueToColourPercentage = dValue;
                // The percentage is the source here, and the value and percentile are derived from
                // it.
                _model.PercentageToOther(dValue, out _model._dMinCellValueToColour, out _model._dMinCellValueToColourPercentile);
                _model._sMinCellValueToColour = "";
            }
            else if (bOnPercentageMax)
            {
                _model._dMaxCellValueToColourPercentage = dValue;
                _model.PercentageToOther(dValue, out _model._dMaxCellValueToColour, out _model._dMaxCellValueToColourPercentile);
                _model._sMaxCellValueToColour = "";
            }
            else if (bOnPercentile)
            {
                _model._dMinCellValueToColourPercentile = dValue;
                // The percentile is the source here, and the value and percentage are derived from
                // it.
                _model.PercentileToOther(dValue, out _model._dMinCellValueToColour, out _model._dMinCellValueToColourPercentage);
                _model._sMinCellValueToColour = "";
            }
            else if (bOnPercentileMax)
            {
                _model._dMaxCellValueToColourPercentile = dValue;
                _model.PercentileToOther(dValue, out _model._dMaxCellValueToColour, out _model._dMaxCellValueToColourPercentage);
                _model._sMaxCellValueToColour = "";
            }

            // When the histogram is zoomed to the clip, the zoom window follows the new bounds.
            if (_model._bZoomToClip)
            {
                _model._dZoomMin = _model._dMinCellValueToColour;
                _model._dZoomMax = _model._dMaxCellValueToColour;
            }

            Invoke(new MethodInvoker(
               delegate()
               {
                   // The histogram is repainted with flags that are true only when the edit came
                   // from a histogram tab box.
                   ModelToControls(false, false, bMin, bMax, false, false, false);
                   PaintColorBar();
                   PaintHistogramDisplay(bOnHistogramTab, bOnHistogramTab);
               }));
        }

        /// <summary>
        /// Event handler when generate button on color tab is pressed
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event properties</param>
        private void OnGenerateA(object sender, EventArgs e)
        {
            // Colour tab combo: the false flag makes any natural breaks dialog use the current
            // display type.
            GenerateInternal(sender, e, false);
        }

        /// <summary>
        /// Event handler when generate button on histogram tab is pressed
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event properties</param>
        private void OnGenerateH(object sender, EventArgs e)
        {
            // Histogram tab combo: the true flag makes any natural breaks dialog receive 0 as its
            // method.
            GenerateInternal(sender, e, true);
        }

        /// <summary>
        /// Generates described inflections either on the colour or histogram tabs
        /// </summary>
        /// <param name="sender">The object that raised the event. Should be a combo box</param>
        /// <param name="e"> Some system event arguments</param>
        /// <param name="bFromHistogram">Whether generateion is being done from one of the histogram pages</param>
        private void GenerateInternal(object sender, EventArgs e, bool bFromHistogram)
        {
            // Returns at once while bPreventChangeMessages is set, so the combo can be set without
            // triggering a generation.
            if (bPreventChangeMessages)
            {
                return;
            }
            // The sender must be a ComboBox whose items are strings; the method returns when
            // nothing is selected or the selected text is empty.
            ComboBox combo = (ComboBox)sender;
            int nSelected = combo.SelectedIndex;
            if (nSelected < 0)
            {
                return;
            }

            string selection = (string)combo.Items[nSelected];
            if (selection == null)
            {
                return;
            }
            if (selection.Length == 0)
            {
                return;
            }

            string sItemPure = selection.Trim();
            // These prefix checks must use the same Resource strings as the items added to the
            // combo. Any item that matches none of them, and is no stretch, counts as a breaks method.
            bool bClear = sItemPure.StartsWith(Resource.Clear);
            bool bAutomaticColour = sItemPure.StartsWith(Resource.AutomaticColour);
            bool bPercentageBreaks = sItemPure.StartsWith(Resource.PercentageBreaks);
            bool bPercentileBreaks = sItemPure.StartsWith(Resource.PercentileBreaks);
            bool bStretchItem = sItemPure.StartsWith(Resource.LinearPercentage) || sItemPure.StartsWith(Resource.LinearPercentile)
                   || sItemPure.StartsWith(Resource.EqualizationPercentage) || sItemPure.StartsWith(Resource.EqualizationPercentile);
            // bOther covers every item that is not Clear, automatic colour, percentage breaks or
            // percentile breaks, so the stretch items are also included in it.
            bool bOther = !bClear && !bAutomaticColour && !bPercentageBreaks && !bPercentileBreaks;
            // Value, mean, standard deviation and natural breaks items are all bOther and not
            // stretch items, so they count as breaks; stretch items are the only bOther items that
            // do not.
            bool bBreaks = bPercentageBreaks || bPercentileBreaks || (bOther && !bStretchItem);


            // must have existing histogram for automatic colours and for the other generation methods
            if (bAutomaticColour || bOther)
            {
                // Automatic colour and every bOther item need a 256-bin histogram; percentage
                // breaks, percentile breaks and Clear can run without one.
                if (_model._bandInfo == null || _model._bandInfo._histFull256 == null)
                {
                    MessageBox.Show(this, Resource.ErrorNoHistToGenerate);
                    return;
                }
            }

            bool bNaturalBreaks = false;
            double dPercentSpan = 100.0;
            int nBreaks = 0;  // zero for all but breaks
            // The number embedded in the item text is read from between '(' and ')', or between
            // '(' and '%' when a '%' is present. For example an item ending "(10)" gives a span of
            // 10 and 10 breaks, and one ending "(99.9%)" gives a span of 99.9 and, after
            // truncation, 99 breaks.
            int nParenHit1 = sItemPure.IndexOf('(');
            int nParenHit2 = sItemPure.IndexOf(')');
            int nPercentHit = sItemPure.IndexOf('%');
            if (nPercentHit >= 0)
            {
                nParenHit2 = nPercentHit;
            }
            // Without a '(' both indexes are -1, the test fails, and the defaults of a 100 span
            // and 0 breaks are kept.
            if (nParenHit1 < nParenHit2)
            {
                // balanced parentheses, have embedded number
                try
                {
                    string sNumBetween = sItemPure.Substring(nParenHit1 + 1, nParenHit2 - nParenHit1 - 1);
                    // "N" or "n" between the markers means the break count is chosen in a dialog
                    // rather than written in the item text.
                    if (sNumBetween == "N" || sNumBetween == "n")
                    {
                        bNaturalBreaks = true;
                    }
                    else
                    {
                        // A number that fails to parse is swallowed by the empty catch, leaving
                        // the defaults of a 100 span and 0 breaks.
                        dPercentSpan = Double.Parse(sNumBetween);
                        nBreaks = (int)dPercentSpan;
                    }
                }
                catch
                {
                }
            }

            if (bNaturalBreaks)
            {
                FormNumBreaks dlg = new FormNumBreaks();
                dlg.Owner = this;
                // A histogram-tab generation passes 0 as the method, while a colour-tab one passes
                // the current display type.
                dlg.Method = bFromHistogram ? 0 : _model._nDisplayType;  // needed to personalize dialog
                dlg.Category = sItemPure;
                dlg.TextOnly = _bTextOnly;
                dlg.ShowDialog(this);
                // Cancelling the dialog returns before the model has been touched.
                if (!dlg.Result)
                {
                    return;
                }

                // The dialog may return a different category, and the branches below are chosen
                // from this new text rather than from the original item.
                sItemPure = dlg.Category;
                nBreaks = dlg.NumBreaks;
            }

            if (bClear || bBreaks)
            {
                // Breaks methods append to listMetaRange, so the old ranges are removed first;
                // stretch and automatic colour items keep the existing list.
                _model.ClearRanges();
            }

            int nDisplayType = 0;
            double dStep = 0.0;
            double dValue;
            double dPercentage;
            double dPercentile;
            double dMinGrid = 0.0;
            double dMaxGrid = 0.0;
            double dSpan = 0.0;
            double dMean = 0.0;
            double dStddev = 0.0;
            // Without band info the grid statistics all stay at 0, so value, mean and standard
            // deviation breaks would work from a zero range.
            if (_model._bandInfo != null)
            {
                dMinGrid = _model._bandInfo._dSampledMin;
                dMaxGrid = _model._bandInfo._dSampledMax;
                dSpan = dMaxGrid - dMinGrid;
                dMean = _model._bandInfo._dSampledMean;
                dStddev = _model._bandInfo._dSampledStddev;
            }
            bool bStretch = false;
            int nClipKey = 0;
            if (sItemPure.StartsWith(Resource.Clear))
            {
                // Clear keeps the current display type; the list was already emptied above.
                nDisplayType = _model._nDisplayType;
            }
            else if (sItemPure.StartsWith(Resource.AutomaticColour))
            {
                nDisplayType = _model._nDisplayType;
                // Only ranges not yet marked automatic are recoloured from their percentage and
                // then marked automatic; ranges already automatic keep their colour.
                for (int i = 0, n = _model.listMetaRange.Count; i < n; ++i)
                {
                    MetaRange meta = (MetaRange)_model.listMetaRange[i];
                    if (!meta.bAutomatic)
                    {
                        meta._color = _model.MakeAutomaticColor(meta._dPercentage, 4, 0);
                        meta.bAutomatic = true;
                    }
                }
            }
            else if (sItemPure.StartsWith(Resource.LinearPercentage)
                   || sItemPure.StartsWith(Resource.LinearPercentile)
                   || sItemPure.StartsWith(Resource.EqualizationPercentage)
                   || sItemPure.StartsWith(Resource.EqualizationPercentile))
            {
                // Equalization items select the histogram display type and linear items select
                // autoclip; both are stretches that only change the clip bounds.
                nDisplayType = sItemPure.StartsWith(Resource.EqualizationPercentage) || sItemPure.StartsWith(Resource.EqualizationPercentile) ? MetaHolder.DISPLAY_TYPE_HISTOGRAM : MetaHolder.DISPLAY_TYPE_AUTOCLIP;
                bStretch = true;
                bool bPercentile = sItemPure.StartsWith(Resource.LinearPercentile) || sItemPure.StartsWith(Resource.EqualizationPercentile);
                if (!bPercentile)
                {
                    // A span of 100 or more gives the grid clip key and a span from 99.9 up to 100
                    // gives the percentage key; a smaller span leaves nClipKey at 0, and that 0 is
                    // written to the model further down.
                    if (dPercentSpan >= 100.0)
                    {
                        nClipKey = MetaHolder.CLIPKEY_TYPE_GRID;
                    }
                    else if (dPercentSpan >= 99.9)
                    {
                        nClipKey = MetaHolder.CLIPKEY_TYPE_PERCENTAGE;
                    }
                    // The span is centred the same way as in the auto clip buttons; for a span of
                    // 98 the bounds are 1 and 99 percent.
                    double dValueForPercentage = (100.0 - dPercentSpan) * 0.5;
                    double dPercentageForValue = dValueForPercentage + dPercentSpan;
                    _model._dMinCellValueToColourPercentage = dValueForPercentage;
                    _model._dMaxCellValueToColourPercentage = dPercentageForValue;
                    _model.PercentageToOther(dValueForPercentage, out _model._dMinCellValueToColour, out _model._dMinCellValueToColourPercentile);
                    _model.PercentageToOther(dPercentageForValue, out _model._dMaxCellValueToColour, out _model._dMaxCellValueToColourPercentile);
                    _model._sMinCellValueToColour = "";
                    _model._sMaxCellValueToColour = "";
                }
                else if (bPercentile)
                {
                    // Percentile stretches always use the percentile key, whatever the span.
                    nClipKey = MetaHolder.CLIPKEY_TYPE_PERCENTILE;
                    double dPercentileForPercentile = (100.0 - dPercentSpan) * 0.5;
                    double dPercentageForPercentile = dPercentileForPercentile + dPercentSpan;
                    _model._dMinCellValueToColourPercentile = dPercentileForPercentile;
                    _model._dMaxCellValueToColourPercentile = dPercentageForPercentile;
                    _model.PercentileToOther(dPercentileForPercentile, out _model._dMinCellValueToColour, out _model._dMinCellValueToColourPercentage);
                    _model.PercentileToOther(dPercentageForPercentile, out _model._dMaxCellValueToColour, out _model._dMaxCellValueToColourPercentage);
                    _model._sMinCellValueToColour = "";
                    _model._sMaxCellValueToColour = "";
                }
            }
            else if (sItemPure.StartsWith(Resource.PercentageBreaks))
            {
                nDisplayType = MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES;
                // nBreaks + 1 ranges are added because the loop includes both ends; for 4 breaks
                // the step is 25, giving 0, 25, 50, 75 and 100 percent.
                dStep = 100.0 / nBreaks;
                for (int i = 0; i <= nBreaks; ++i)
                {
                    MetaRange meta = new MetaRange();
                    meta._dPercentage = i * dStep;
                    // In text-only mode there is no value lookup, so value and percentile are set
                    // to 0 and the range is not marked automatic, although it still gets an
                    // automatic colour.
                    if (!_bTextOnly)
                    {
                        _model.PercentageToOther(meta._dPercentage, out dValue, out dPercentile);
                        meta._dValue = dValue;
                        meta._dPercentile = dPercentile;
                        meta._color = _model.MakeAutomaticColor(meta._dPercentage, nDisplayType, 0);
                        meta.bAutomatic = true;
                    }
                    else
                    {
                        meta._dValue = 0.0;
                        meta._dPercentile = 0.0;
                        meta._color = _model.MakeAutomaticColor(meta._dPercentage, nDisplayType, 0);
                        meta.bAutomatic = false;
                    }
                    _model.listMetaRange.Add(meta);
                }
            }
            else if (sItemPure.StartsWith(Resource.ValueBreaks))
            {
                nDisplayType = MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
                // Values are spaced evenly across the sampled range, including both ends; with a
                // minimum of 0, a maximum of 100 and 4 breaks this gives 0, 25, 50, 75 and 100.
                dStep = dSpan / nBreaks;
                for (int i = 0; i <= nBreaks; ++i)
                {
                    MetaRange meta = new MetaRange();
                    meta._dValue = dMinGrid + i * dStep;
                    _model.ValueToOther(meta._dValue, out dPercentage, out dPercentile);
                    meta._dPercentage = dPercentage;
                    meta._dPercentile = dPercentile;
                    meta._color = _model.MakeAutomaticColor(meta._dValue, nDisplayType, 0);
                    meta.bAutomatic = true;
                    _model.listMetaRange.Add(meta);
                }
            }
            else if (sItemPure.StartsWith(Resource.PercentileBreaks))
            {
                nDisplayType = MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES;
                // Same end-inclusive spacing as percentage breaks, but colours are taken in ratio
                // order from MakeRatioColor and no range is marked automatic.
                dStep = 100.0 / nBreaks;
                for (int i = 0; i <= nBreaks; ++i)
                {
                    MetaRange meta = new MetaRange();
                    meta._dPercentile = i * dStep;
                    if (!_bTextOnly)
                    {
                        double dNewerValue;
                        double dNewerPercentage;
                        _model.PercentileToOther(meta._dPercentile, out dNewerValue, out dNewerPercentage);
                        meta._dValue = dNewerValue;
                        meta._dPercentage = dNewerPercentage;
                        meta._color = _model.MakeRatioColor(i, nBreaks, false);
                        meta.bAutomatic = false;
                    }
                    else
                    {
                        meta._dValue = 0.0;
                        meta._dPercentage = 0.0;
                        meta._color = _model.MakeRatioColor(i, nBreaks, false);
                        meta.bAutomatic = false;
                    }
                    _model.listMetaRange.Add(meta);
                }
            }
            else if (sItemPure.StartsWith(Resource.MeanBreaks))
            {
                nDisplayType = MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
                // The step is the distance from the minimum up to the mean; a zero or negative
                // step adds no ranges at all.
                dStep = dMean - dMinGrid;
                if (!(dStep <= 0.0))
                {
                    int nBasicIntervals = 0;
                    int nIntervals = 0;
                    dValue = dMinGrid;
                    // Counts the whole steps that stay strictly below the maximum, up to nBreaks.
                    // With a minimum of 0, a mean of 10, a maximum of 35 and 5 breaks, the values
                    // 10, 20 and 30 count and 40 stops the loop, giving 3.
                    for (int i = 0; i < nBreaks; ++i)
                    {
                        dValue += dStep;
                        if (dValue >= dMaxGrid)   // Quit when we've reached the top
                        {
                            break;
                        }
                        ++nBasicIntervals;
                    }
                    nIntervals = nBasicIntervals;
                    // A partial last step up to the maximum is added when the whole steps fall
                    // short of it; in the example 0 + 3 * 10 = 30 < 35, so there are 4 intervals.
                    if (dMinGrid + nBasicIntervals * dStep < dMaxGrid)  // add the bit to mean to max
                    {
                        ++nIntervals;
                    }
                    dValue = dMinGrid;
                    for (int i = 0; i < nIntervals; ++i)
                    {
                        dValue += dStep;

                        if (dValue > dMaxGrid)
                        {
                            dValue = dMaxGrid;
                        }

                        // The last range is pinned to the maximum, so the example yields 10, 20,
                        // 30 and 35.
                        if (i == nIntervals - 1)  // At the end
                        {
                            dValue = dMaxGrid;
                        }
                        MetaRange meta = new MetaRange();
                        meta._dValue = dValue;
                        _model.ValueToOther(meta._dValue, out dPercentage, out dPercentile);
                        meta._dPercentage = dPercentage;
                        meta._dPercentile = dPercentile;
                        meta._color = _model.MakeRatioColor(i, nIntervals, true);
                        meta.bAutomatic = false;
                        _model.listMetaRange.Add(meta);
                    }
                }
            }
            else if (sItemPure.StartsWith(Resource.StdDevBreaks))
            {
                nDisplayType = MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
                int nUnder = 0;
                int nOver = 0;
                int nMax = 0;
                double dUnder = dMean;
                double dOver = dMean;

                // Half the break count, rounded down by integer division, is tried on each side of
                // the mean; 5 breaks gives 2 steps per side.
                int nSides = (nBreaks / 2);
                // dUnder ends at the lowest mean-minus-k deviations still at or above the minimum,
                // and dOver at the highest mean-plus-k still at or below the maximum. For a mean
                // of 50, a deviation of 10, a range of 25 to 90 and 4 breaks this gives 2 under, 2
                // over, dUnder 30 and dOver 70.
                for (int i = 1; i <= nSides; ++i)
                {
                    double x = dMean - i * dStddev;
                    if (x >= dMinGrid)
                    {
                        ++nUnder;
                        dUnder = x;
                    }
                    double y = dMean + i * dStddev;
                    if (y <= dMaxGrid)
                    {
                        ++nOver;
                        dOver = y;
                    }
                }

                nMax = nUnder + nOver;

                // The colour count adds one for a range below dUnder and one for a range above
                // dOver; in the example 4 + 1 + 1 = 6.
                int nCountAbove = nMax;
                if (dUnder > dMinGrid)
                {
                    ++nCountAbove;
                }
                if (dOver < dMaxGrid)
                {
                    ++nCountAbove;
                }

                bool bBelowAdded = false;
                // When dUnder is above the minimum, a first range ends at dUnder and takes colour
                // 0; in the example this is the range up to 30.
                if (dUnder > dMinGrid)
                {
                    MetaRange meta = new MetaRange();
                    meta._dValue = dUnder;
                    _model.ValueToOther(meta._dValue, out dPercentage, out dPercentile);
                    meta._dPercentage = dPercentage;
                    meta._dPercentile = dPercentile;
                    meta._color = _model.MakeRatioColor(0, nCountAbove, false);
                    meta.bAutomatic = false;
                    meta.bTransparent = false;
                    _model.listMetaRange.Add(meta);
                    bBelowAdded = true;
                }

                // The colour index is shifted by one when the lower range was added, so colours
                // carry on in sequence.
                int nColorOffset = bBelowAdded ? 1 : 0;
                // These ranges step one deviation at a time from dUnder; the example gives 40, 50,
                // 60 and 70 with colours 1 to 4.
                for (int i = 0; i < nMax; ++i)
                {
                    MetaRange meta = new MetaRange();
                    meta._dValue = dUnder + (i + 1) * dStddev;
                    _model.ValueToOther(meta._dValue, out dPercentage, out dPercentile);
                    meta._dPercentage = dPercentage;
                    meta._dPercentile = dPercentile;
                    meta._color = _model.MakeRatioColor(i + nColorOffset, nCountAbove, true);
                    meta.bAutomatic = false;
                    _model.listMetaRange.Add(meta);
                }

                // A last range reaching the grid maximum takes the final colour; in the example
                // this is 90 with colour 5, for six ranges in all.
                if (dOver < dMaxGrid)
                {
                    MetaRange meta = new MetaRange();
                    meta._dValue = dMaxGrid;
                    _model.ValueToOther(meta._dValue, out dPercentage, out dPercentile);
                    meta._dPercentage = dPercentage;
                    meta._dPercentile = dPercentile;
                    meta._color = _model.MakeRatioColor(nCountAbove - 1, nCountAbove, true);
                    meta.bAutomatic = false;
                    meta.bTransparent = false;
                    _model.listMetaRange.Add(meta);
                }
            }
            else if (sItemPure.StartsWith(Resource.NaturalBreaks))
            {
                Cursor = Cursors.WaitCursor;

                nDisplayType = MetaHolder.DISPLAY_TYPE_VALUE_RANGES;

                int nNumberBreaks = nBreaks;
                bool bConstrainToBreaksOnBarChart = true;
                bool bSuppressFullBinOrBinZero = false;

                // Natural breaks work on a sample rebuilt from the 256-bin histogram rather than
                // on the raw cells.
                Galrono.Histogram histogram = _model._bandInfo._histFull256;
                double dMin = histogram._dSampledMin;
                double dMax = histogram._dSampledMax;
                double dRange = dMax - dMin;
                double dIncrement = dRange / histogram.NumBins;

                int nBins = histogram.NumBins;

                double dSpikeHeight = histogram.GetMaxHeight();
                // When bin 0 is taller than every other bin, it is left out of the sample and the
                // tallest other bin sets the spike height instead.
                if (bConstrainToBreaksOnBarChart)
                {
                    double dBinZeroHeight = (double)histogram.BinCounts[0];
                    double dFullBinHeight = 0.0;
                    for (int i = 1; i < nBins; ++i)
                    {
                        double dHeight = (double)histogram.BinCounts[i];
                        if (dHeight > dFullBinHeight)
                        {
                            dFullBinHeight = dHeight;
                        }
                    }
                    if (dBinZeroHeight > dFullBinHeight)
                    {
                        bSuppressFullBinOrBinZero = true;
                        dSpikeHeight = dFullBinHeight;
                    }
                }
                Cursor = Cursors.WaitCursor;
                int nHeightSmoothness = 20;
                // Each bin adds about count / (spike / 20) samples, so the tallest bin gives about
                // 20. For a spike of 1000 the divisor is 50, a bin of 260 adds 5 samples, and a
                // bin of 10 rounds down to 0 and is raised to 1.
                double dIdealColumnCountInSpike = dSpikeHeight / nHeightSmoothness;
                List<double> values = new List<double>();
                int nStartBin = (bSuppressFullBinOrBinZero ? 1 : 0);
                // Make sample array by dynamically dividing numbers per bin up into a maximum of about nHeightSmoothness items per bin.
                // This means that the bigger peaks've equally weighted and the recon of the histogram is correct.
                for (int i = nStartBin; i < nBins; ++i)  // For each bin, skipping bin 0 when it is suppressed
                {
                    int nCount = histogram.BinCounts[i];
                    if (nCount == 0)
                    {
                        continue;
                    }

                    double dSpikeHeightHere = (double)histogram.BinCounts[i];
                    int nHowManyToAddHere = (int)Math.Floor(dSpikeHeightHere / dIdealColumnCountInSpike);
                    if (nHowManyToAddHere == 0)
                    {
                        nHowManyToAddHere = 1;
                    }

                    // Samples start at the bin's lower edge and are spaced a twentieth of a bin
                    // width apart.
                    double dPercentage2 = (double)i / (double)nBins; // Range is 0..1  
                    double dValue2 = dMin + dPercentage2 * dRange;

                    double dInnerIncrement = dIncrement / nHeightSmoothness;
                    for (int j = 0; j < nHowManyToAddHere; ++j)
                    {
                        double dSample = dValue2 + j * dInnerIncrement;
                        values.Add(dSample);  // this is how we get the peaks bigger
                    }
                }
                double[] values2 = values.ToArray();

                Cursor = Cursors.WaitCursor;
                // Returns an ArrayList of DataRange items whose dFrom fields are read below.
                ArrayList result = NaturalBreaks.CalcNaturalBreaks(values2, nNumberBreaks, true);

                // Each range's upper inflection is the next range's dFrom, and the last one uses
                // the grid maximum; for dFrom values 0, 12 and 40 the inflections are 12, 40 and
                // the maximum.
                for (int i = 0, n = result.Count; i < n; ++i)
                {
                    double dFrom = 0.0;
                    if (i < n - 1)
                    {
                        DataRange datarange = (DataRange)result[i + 1];
                        dFrom = datarange.dFrom;
                    }
                    else
                    {
                        dFrom = dMaxGrid;
                    }

                    MetaRange meta = new MetaRange();
                    meta._dValue = dFrom;
                    _model.ValueToOther(meta._dValue, out dPercentage, out dPercentile);
                    meta._dPercentage = dPercentage;
                    meta._dPercentile = dPercentile;
                    meta._color = _model.MakeRatioColor(i, n, true);
                    meta.bAutomatic = false;
                    _model.listMetaRange.Add(meta);
                }
                Cursor = Cursors.Default;
            }

            // Set count in each bin the new inflections
            if ((_model._bandInfo != null) && (_model._bandInfo._histFull != null))
            {
                int nCount = _model.listMetaRange.Count;
                double dFromInflection = _model._bandInfo._dSampledMin;
                for (int i = 0; i < nCount; i++)
                {
                    MetaRange meta = (MetaRange)_model.listMetaRange[i];
                    double dToInflection = meta._dValue;
                    long lCount = 0;
                    double dPercentAll = 0.0;
                    _model._bandInfo._histFull.GetCount(dFromInflection, dToInflection, true, out lCount, out dPercentAll);
                    meta._lCount = lCount;
                    meta._dCountPercent = dPercentAll;
                    dFromInflection = dToInflection;
                }
            }

            // Every path that reaches this point sets the display type; Clear and automatic colour
            // write back the type they read.
            _model._nDisplayType = nDisplayType;
            // The clip key changes only for stretch items, because breaks methods leave the clip
            // bounds as they were.
            if (bStretch)
            {
                _model._nClipKey = nClipKey;
            }

            if (_model._bZoomToClip)
            {
                _model._dZoomMin = _model._dMinCellValueToColour;
                _model._dZoomMax = _model._dMaxCellValueToColour;
            }

            Invoke(new MethodInvoker(
               delegate()
               {
                   // Stretches refresh the min and max controls, while breaks and the other
                   // methods refresh the ranges controls instead.
                   ModelToControls(false, true, bStretch, bStretch, !bStretch, false, false);
                   PaintColorBar();
                   // The histogram is repainted only for the histogram tab combo.
                   if (combo == comboGenerateH)
                   {
                       PaintHistogramDisplay(true, true);
                   }
               }));

            Touched("generate");
        }

        /// <summary>
        /// Something on the histogram changed and we need to refresh the color bar, min and max labels, model etc
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Properties of event</param>
        private void panelHistogram_GridColorModelChanged(object sender, HistogramChartEventArgs e)
        {
            // Repaints the colour bar and histogram from the model that the chart has already
            // changed, then records the edit with Touched.
            PaintColorBar();
            PaintHistogramDisplay(false, true);
            Touched("histogram");
        }

        /// <summary>
        /// Button to save colorbar to a file
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The event properties</param>
        private void btnSaveColorBar_Click(object sender, EventArgs e)
        {
            List<Color> colorsCurrent = _model._colorBar._listColor;

            // The dialog opens in the colour table directory; cancelling returns without writing
            // anything.
            saveLutFileDialog.InitialDirectory = sDirectoryLUT;
            if (saveLutFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string sPath = saveLutFileDialog.FileName;

            // Stretch models save the colour bar itself and breaks models save the percentile
            // breaks; a model that is neither writes no file even after a name has been chosen.
            if (_model.isStretch())
            {
                _model._colorBar.SaveToFile(sPath);
            }
            else if (_model.isBreaks())
            {
                _model.SavePercentileBreaksToCLR(sPath);
            }
        }

        /// <summary>
        /// Toggle zoom to inflections or data range
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">The event properties</param>
        private void zoomHistogram_Click(object sender, EventArgs e)
        {
            // The checkbox state is kept in the model, so the later clip edits and generations
            // above keep the zoom window on the clip bounds.
            bool bZoomClip = zoomHistogram.Checked;
            _model._bZoomToClip = bZoomClip;
            // When zoom is off the window goes back to the full sampled range; without band info
            // the previous zoom values are kept.
            if (bZoomClip)
            {
                _model._dZoomMin = _model._dMinCellValueToColour;
                _model._dZoomMax = _model._dMaxCellValueToColour;
            }
            else if (_model._bandInfo != null)
            {
                _model._dZoomMin = _model._bandInfo._dSampledMin;
                _model._dZoomMax = _model._bandInfo._dSampledMax;
            }
            // The panel is set up again from the model before it is refreshed, so it draws the new
            // zoom window.
            panelHistogram.Setup(_model);
            panelHistogram.Refresh();

            // Redo ranges display as they may have changed (if this is Value mode)
            labelMinHist.Text = _model._dZoomMin.ToString(_model._precisionMask);
            // The min and max labels show the zoom window using the model's precision mask.
            labelMaxHist.Text = _model._dZoomMax.ToString(_model._precisionMask);

        }

        /// <summary>
        /// Draws items in color scheme combo list
        /// </summary>
        /// <param name="sender">The object that raised the event</param>
        /// <param name="e">e  .Index is the item in list being worked on and sender is the list</param>
        private void comboLUT_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Owner-draws one combo row: a colour scheme thumbnail on the left with a black
            // border, and the item text to its right.
            Graphics g = e.Graphics;
            Rectangle rect = e.Bounds;
            Font font2 = new Font("Ariel", 8, FontStyle.Regular);
            Pen pen = new Pen(Color.Black);

            int nWidth = _nThumbWidth;
            int nHeight = _nThumbHeight;
            int nXoff = 3;
            // Centres the thumbnail vertically; a row 20 pixels high with a 16 pixel thumbnail
            // gives an offset of 2.
            int nYoff = (rect.Height - nHeight) / 2;
            // The text starts after the thumbnail and a 3 pixel gap on each side of it.
            int nXTextOff = nWidth + nXoff * 2;

            Rectangle rectImage = new Rectangle(rect.X + nXoff, rect.Y + nYoff, nWidth, nHeight);
            Rectangle rectText = new Rectangle(rect.X + nXTextOff, rect.Y, rect.Width - nXTextOff, rect.Height);

            // An index of -1, used when there is no item to draw, leaves the row blank.
            if (e.Index >= 0)
            {
                // Items must be ColorLutItem values; the text drawn is whatever the item's
                // ToString returns.
                ColorLutItem item = (ColorLutItem)comboLUT.Items[e.Index];
                string strPath = item.ToString();

                StringFormat s1 = new StringFormat();
                s1.Alignment = StringAlignment.Near;
                if (e.State == (DrawItemState.NoAccelerator | DrawItemState.NoFocusRect))
                {
                    e.Graphics.FillRectangle(new SolidBrush(Color.White), rect);
                    e.Graphics.DrawImage(item.bitmapThumb, rectImage);
                    e.Graphics.DrawRectangle(pen, rectImage);
                    e.Graphics.DrawString(strPath, font2, new SolidBrush(Color.Black), rectText, s1);
                    e.DrawFocusRectangle();
                }
                else
                {
                    e.Graphics.FillRectangle(new SolidBrush(Color.White), rect);
                    e.Graphics.DrawImage(item.bitmapThumb, rectImage);
                    e.Graphics.DrawRectangle(pen, rectImage);
                    e.Graphics.DrawString(strPath, font2, new SolidBrush(Color.Black), rectText, s1);
                    e.DrawFocusRectangle();
                }
            }
        }

        /// <summary>
        /// Called when the band for RGB mode is changed
        /// </summary>
        /// <param name="sender">The combobox that raised the event</param>
        /// <param name="e">Not important</param>
        private void OnBandChange(object sender, EventArgs e)
        {
            // Ignores band selections made while bPreventChangeMessages is set.
            if (bPreventChangeMessages)
            {
                return;
            }

            if (sender == comboBoxBandRed)
            {
                // Index 0 is treated as no band: the index is stored, but the band info and colour
                // limits keep their previous values.
                int nBand = comboBoxBandRed.SelectedIndex;
                _model._nBandRed = nBand;
                if (nBand > 0)
                {
                    // Loads statistics for the chosen band from the table's ghx file and takes
                    // that band's sampled range as the channel's colour limits.
                    _model._bandInfoR = BandInfo.LoadFromGhxFile(_model._sTablePathGhx, _model._nBandRed);
                    _model._dColorMinValueRed = _model._bandInfoR._dSampledMin;
                    _model._dColorMaxValueRed = _model._bandInfoR._dSampledMax;
                }
            }
            else if (sender == comboBoxBandGreen)
            {
                int nBand = comboBoxBandGreen.SelectedIndex;
                _model._nBandGreen = nBand;
                if (nBand > 0)
                {
                    _model._bandInfoG = BandInfo.LoadFromGhxFile(_model._sTablePathGhx, _model._nBandGreen);
                    _model._dColorMinValueGreen = _model._bandInfoG._dSampledMin;
                    _model._dColorMaxValueGreen = _model._bandInfoG._dSampledMax;
                }
            }
            else if (sender == comboBoxBandBlue)
            {
                int nBand = comboBoxBandBlue.SelectedIndex;
                _model._nBandBlue = nBand;
                if (nBand > 0)
                {
                    _model._bandInfoB = BandInfo.LoadFromGhxFile(_model._sTablePathGhx, _model._nBandBlue);
                    _model._dColorMinValueBlue = _model._bandInfoB._dSampledMin;
                    _model._dColorMaxValueBlue = _model._bandInfoB._dSampledMax;
                }
            }
            else if (sender == comboBoxBandIntensity)
            {
                int nBand = comboBoxBandIntensity.SelectedIndex;
                _model._nBandIntensity = nBand;
                // Any intensity band above 0 turns sun shading on and index 0 turns it off; the
                // controls are then refreshed from the model.
                _model._bSunShade = nBand > 0;
                ModelToControls(false, false, false, false, false, true, false);
            }
        }

        /// <summary>
        /// Called when stretch method for RGB display mode is changed
        /// </summary>
        /// <param name="sender">A radio button that raised the event</param>
        /// <param name="e">Not important</param>
        private void OnRGBStretch(object sender, EventArgs e)
        {
            // Ignores radio changes while bPreventChangeMessages is set.
            if (bPreventChangeMessages)
            {
                return;
            }
            // The three channels always share one stretch type; a sender other than the two radio
            // buttons leaves them unchanged.
            if (sender == radioRGBLinear)
            {
                _model._nDisplayTypeRed = MetaHolder.DISPLAY_TYPE_LINEAR;
                _model._nDisplayTypeGreen = MetaHolder.DISPLAY_TYPE_LINEAR;
                _model._nDisplayTypeBlue = MetaHolder.DISPLAY_TYPE_LINEAR;
            }
            else if (sender == radioRGBEqualized)
            {
                _model._nDisplayTypeRed = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
                _model._nDisplayTypeGreen = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
                _model._nDisplayTypeBlue = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
            }
        }
    }
}
