/*
 * Loads a grid table's header information into the shared _model and then shows that model in the
 * form's controls, paints the colour bar and histogram labels, and handles loading, saving and
 * deleting named settings. OpenTableAndDisplay, or a settings load, fills _model first. It then
 * runs the model's clip, break, automatic-range and zoom steps in that order. Finally, on the
 * form's own thread, it calls ModelToControls, ShowMethodPanel and PaintColorBar. ModelToControls
 * sets bPreventChangeMessages while it writes, so Touched, SunToModel and SunAutoApply return at
 * once for the control events its writes raise. _model, _strTableLoaded, _bTextOnly and
 * _dScientific are read throughout as shared form state.
 */
using System;
using System.IO;
using System.Reflection;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Galrono;
using Galrono.Windows.Forms;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Globalization;


namespace GridColouring
{
	/// <summary>
	/// Summary description for GridColorForm.
	/// </summary>
	public partial class GridColorForm : UtilityForm
	{
        /// <summary>
        /// Returns false without loading when grid updates are delayed or the table name is empty,
        /// and returns true otherwise. A name equal to _strTableLoaded only re-enables the buttons
        /// and the histogram tab. A new name loads the model and its LUT, reads band and histogram
        /// data from the ".ghx" file beside the table, refreshes the band combos, recomputes the
        /// display precision and then refreshes the controls. Any exception inside the file block
        /// is swallowed, so the later model steps still run on whatever fields were set before it.
        /// </summary>
        private bool OpenTableAndDisplay(string strTable)        // BIG
        {
            // While _delayGridUpdate is set, the call returns false and touches neither the
            // controls nor the model.
            if (_delayGridUpdate)
            {
                return false;       // these are multiple events from the table scrubber if scrolling 
            }
            // An empty name disables OK and Select and removes the histogram tab. _strTableLoaded
            // is left as it was.
            if (strTable == "")
            {
                okButton.Enabled = false;
                buttonSelect.Enabled = false;
                tabControl.Controls.Remove(histPage);
                return false;
            }

            okButton.Enabled = true;
            buttonSelect.Enabled = true;
            // The tab is added only when absent, so repeated calls never insert it twice.
            if (!tabControl.Controls.Contains(histPage))
            {
                tabControl.Controls.Add(histPage);
            }
            // The match is an exact string comparison against the last fully loaded table, which
            // is set near the end of this method.
            if (strTable == _strTableLoaded)
            {
                return true; // no need to reload
            }
            _model.LoadFromTable(_mapInfo, strTable);

            bool ret = _model.LoadColorLUTByName(_mapInfo);
            // A failed LUT load shows a message but does not stop the rest of the load.
            if (!ret)
            {
                string buff = String.Format(Resource.ErrorLUTLoad, _model._sNameLUT);
                MessageBox.Show(buff);
            }

            string sPathGridHeader;
            try
            {
                sPathGridHeader = _mapInfo.GetTablePath(strTable);
                // Only the extension is swapped, so a header path ending "dem.tab" becomes
                // "dem.ghx" in the same folder.
                string sPathGridGhx = Path.ChangeExtension(sPathGridHeader, ".ghx");
                _model._bandInfo = Galrono.BandInfo.LoadFromGhxFile(sPathGridGhx);
                _model._sPrimaryGrid = strTable; // init primary grid
                _model._sTablePathGhx = sPathGridGhx;
                // When no band info is read, the min, max and histogram fields keep their previous
                // values.
                if (_model._bandInfo != null)   // full transparency may leave null, so catch this
                {
                    _model._dMinCellValue = _model._bandInfo._dSampledMin;
                    _model._dMaxCellValue = _model._bandInfo._dSampledMax;
                    if (_model._bandInfo._histFull256 != null)
                    {
                        Galrono.Histogram hist = _model._bandInfo._histFull256;
                        int nHistogramSize = hist.NumBins;
                        // A histogram with zero bins also leaves the previous histogram arrays in
                        // place.
                        if (nHistogramSize > 0)
                        {
                            _model._nHistogramSize = nHistogramSize;
                            // The counts are copied into a fresh array sized to the bin count,
                            // rather than keeping a reference to hist.BinCounts.
                            _model._nHistBin = new long[nHistogramSize];

                            _model._nHistogramSmaller = hist.SmallerCount;
                            _model._nHistogramLarger = hist.LargerCount;
                            _model._dHistogramMin = hist.MinValue;
                            _model._dHistogramMax = hist.MaxValue;
                            for (int i = 0; i < nHistogramSize; i++)
                            {
                                _model._nHistBin[i] = hist.BinCounts[i];       
                            }
                        }
                    }
                }

                // One band info is loaded per RGB or intensity channel, using the band numbers
                // already stored in the model.
                _model._bandInfoR = Galrono.BandInfo.LoadFromGhxFile(sPathGridGhx, _model._nBandRed);
                _model._bandInfoG = Galrono.BandInfo.LoadFromGhxFile(sPathGridGhx, _model._nBandGreen);
                _model._bandInfoB = Galrono.BandInfo.LoadFromGhxFile(sPathGridGhx, _model._nBandBlue);
                _model._bandInfoI = Galrono.BandInfo.LoadFromGhxFile(sPathGridGhx, _model._nBandIntensity);

                // get possible band names for RGB mode.
                string[] tables = Galrono.BandInfo.getBands(sPathGridGhx);
                // Each combo gets "none" at index 0 and then the band names in order. A band
                // number n therefore selects the nth name, and 0 means no band. ModelToControls
                // and SunToModel rely on this mapping. When getBands returns null, the combos keep
                // their old items.
                if (tables != null)
                {
                    comboBoxBandRed.Items.Clear();
                    comboBoxBandGreen.Items.Clear();
                    comboBoxBandBlue.Items.Clear();
                    comboBoxBandIntensity.Items.Clear();
                    comboBoxBandRed.Items.Add("none");
                    comboBoxBandGreen.Items.Add("none");
                    comboBoxBandBlue.Items.Add("none");
                    comboBoxBandIntensity.Items.Add("none");
                    foreach (string table in tables)
                    {
                        comboBoxBandRed.Items.Add(table);
                        comboBoxBandGreen.Items.Add(table);
                        comboBoxBandBlue.Items.Add(table);
                        comboBoxBandIntensity.Items.Add(table);
                    }
                }
            }
            catch
            { 
            }
            // These steps run even when the file block threw, so the model is always synchronized
            // before it is displayed.
            _model.SynchronizeClips();        // make sure inflections are in the right order and have the right clips
            _model.SynchronizeBreaks();     // this is only a clean-up of changed selection where the selection has lost the breaks
            _model.remakeAllAutomaticAndCount(false,true);
            _model.ResetZoom();            // takes care of testing up and around colors

            // A grid whose header gave no band info is treated as having a range of 0 here.
            double diff = _model._bandInfo != null ? _model._bandInfo._dSampledMax - _model._bandInfo._dSampledMin : 0;
            // The sampled range picks the number of decimals. For example, a min of 2.5 and a max
            // of 7.0 give a diff of 4.5, which sets precision 6.
            if (diff < 1.0)
            {
                _model._precision = 10;                   // will take care of 0.0000000000 to 0.111111111111 ranges 
            }
            else if (diff < 10.0)
            {
                _model._precision = 6;                   // will take 0.000000 to 9.99999
            }
            else
            {
                _model._precision = 2;             // will take 0.00 to 999999.99      any diff above is fine to default
            }

            // The mask repeats '0' once per decimal, so precision 2 gives "0.00" and precision 6
            // gives "0.000000".
            _model._precisionMask = "0." + new string('0', _model._precision);
            // This is set before the control refresh, so a repeat call for the same table takes
            // the early return.
            _strTableLoaded = strTable;             // says this is done

            // Control.Invoke runs the delegate synchronously on the thread that owns the form, so
            // the control updates never run on a worker thread. All seven flags are true, so every
            // group of controls is refreshed, then the method panel, the colour bar and the
            // enabled states.
            this.Invoke(new MethodInvoker(() => {
                ModelToControls(             // setup input stuff
                true, true, true, true,    // LUT, method, min, & max
                true,                    // Table
                true,           // sun
                true);               // transparency

                ShowMethodPanel(_model._nDisplayType);   //  Show correct control panel depending on this method.
                PaintColorBar();
                DisEnableFields();

            }));

 
            return true;  // delayed control setup
        }

        /// <summary>
        /// Sets enabled states from three inputs: text-only mode, whether any grid is selected, and
        /// whether the model has a full histogram. Histogram controls check _histFull, not the
        /// _histFull256 used when loading bins.
        /// </summary>
        private void DisEnableFields()
        {
            bool bGridListed = (this.FirstSelectedGrid != null && FirstSelectedGrid.Length > 0);
            bool bHist = _model._bandInfo != null && _model._bandInfo._histFull != null;
            buttonSelect.Enabled = !_bTextOnly;     // no changing tables

            transparencyCheck.Enabled = _bTextOnly ? false : bGridListed;                // can turn off if just a selection with no table to refer to
            transparencySlider.Enabled = _bTextOnly ? false : bGridListed;
            autoApplyCheck.Enabled = _bTextOnly?false:bGridListed;
            // Auto-apply is cleared whenever it cannot be used, so a hidden checked state cannot
            // apply settings later.
            if (_bTextOnly || !bGridListed)
            {
                autoApplyCheck.Checked = false;
            }
            comboGenerateH.Enabled = bHist;
            panelHistogram.Enabled = bHist;
            zoomHistogram.Enabled = bHist;
            textMinHist.Enabled = bHist;
            textMaxHist.Enabled = bHist;
            // In text-only mode OK is hidden instead of disabled.
            if (!_bTextOnly)
            {
                okButton.Enabled = bGridListed;
            }
            else
            {
                okButton.Visible = false;
            }
        }

		/// <summary>
		/// Opens the grid picker, seeded with the current selection text and primary grid. On OK it
		/// stores both results and opens the primary grid. The return value of OpenTableAndDisplay
		/// is not checked here.
		/// </summary>
		private void buttonSelect_Click(object sender, EventArgs e)		// BIG
		{
            SelectGridForm frm = new SelectGridForm(_mapInfo);
            frm.SelectedGrids = textboxGridList.Text;           // pass in current selection 
            frm.PrimaryGrid = _model._sPrimaryGrid;
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                textboxGridList.Text = frm.SelectedGrids;
                _model._sPrimaryGrid = frm.PrimaryGrid;       // handshake on first

                // stylize the primary selected grid.  Leave the rest of the settings.
                OpenTableAndDisplay(_model._sPrimaryGrid);

                // The label is shown only when the selection text differs from the primary grid's
                // name.
                labelPrimary.Visible = frm.SelectedGrids != frm.PrimaryGrid;		// This may accommodate future versions but for the moment there is 1 selection and it is the primary.
            }
		}


        /// <summary>
        /// Loads named settings from a file into the model, then runs the same preparation steps as
        /// opening a table. The LUT is loaded after the file, so it follows the LUT name stored in
        /// the file. remakeAllAutomaticAndCount gets true as its first argument here, where
        /// OpenTableAndDisplay passes false.
        /// </summary>
        void btnSettingLoad_Click(object sender, EventArgs e)
        {
            FormSettingsLoad frm = new FormSettingsLoad();
            frm.Owner = this;
            frm.ShowDialog(this);
            // A cancelled dialog leaves the model and controls unchanged.
            if (!frm.bOpened)
            {
                return;  // got cancelled
            }
            // A failed file load also returns before any model step or control refresh.
            if (!_model.LoadFromFile(frm.sOpenedPathFile))
            {
                return;
            }
            _model.LoadColorLUTByName(_mapInfo);       // load the colour table into memory
            
            _model.SynchronizeClips();        // this makes sure both contorl sun breaks and editor have the same value when they both need settings on them to validate.
            _model.SynchronizeBreaks();

            _model.remakeAllAutomaticAndCount(true,true);

            _model.ResetZoom();
            // The opened path and display name are kept so the form can show the current settings
            // name.
            _sPathFileTextOnly = frm.sOpenedPathFile;
            textCurrent.Text = frm.sOpenedName;

            // The delegate runs on the form's thread and refreshes every control group, the method
            // panel and the colour bar.
            this.Invoke(new MethodInvoker(() => { 
                ModelToControls(
                    true, true, true, true, // LUT, method, min, & max
                    true,                    // Table
                    true,
                    true);               // transparency

                ShowMethodPanel(_model._nDisplayType);   //  Show correct control panel depending on this method.
                PaintColorBar();

            }));

        }

        /// <summary>
        /// Saving is allowed only when the model validates. Otherwise the validation message is
        /// shown and no save dialog opens.
        /// </summary>
        private void btnSettingSave_Click(object sender, EventArgs e)
        {
            string sAlert;
            bool bUp, bAround;
            if (!_model.validate(out sAlert, out bUp, out bAround))
            {
                MessageBox.Show(this, sAlert, Resource.ModifyGridDisplay); 
                return;
            }

            FormSettingsSave frm = new FormSettingsSave();
            // The save dialog receives the model itself, plus the current name as the default save
            // name.
            frm.meta = this._model;
            frm.SetSaveName(textCurrent.Text);              // was loaded name or loaded inputted name
            frm.ShowDialog(this);
            // On success, the saved name replaces the current name shown and the stored text-only
            // path.
            if (frm.bSaved)
            {
                textCurrent.Text = frm.sSavedName;
                _sPathFileTextOnly = frm.sSavedName; 
            }
        }


        /// <summary>
        /// Shows the delete dialog modally. Nothing on this form is changed afterwards.
        /// </summary>
        private void btnSettingDelete_Click(object sender, EventArgs e)        // BIG
        {
            FormSettingsDelete frm = new FormSettingsDelete();
            frm.Owner = this;
            frm.ShowDialog(this);
        }

        #region UI Update
        /// <summary>
        /// Puts stored settings into GUI elements and if necessary opens a new table.
        /// used by both uniqueFieldChanged and model_BinsChanged
        /// Settings come from the GridColourModel.cs
        /// </summary>
        private void ModelToControls(bool bLUT, bool bMethod, bool bStretchMin, bool bStretchMax, 
                                     bool bTable,
                                     bool bSun, 
                                     bool bTransparency)
        {

            // Both flags suppress change handling while controls are written. They are restored
            // only at the very end of this method.
            bPreventChangeMessages = true;
            _bSyncColChanges = false;
            if (bLUT)
            {
                // The LUT combo is re-selected only when nothing is selected or the selected
                // item's path differs from the model's LUT name.
                if (comboLUT.SelectedItem == null || ((ColorLutItem)comboLUT.SelectedItem).strColorLutPath != _model._sNameLUT)
                {
                    bool bSkip = false;
                    int nColorSize = comboLUT.Items.Count;
                    // A null LUT name compares as an empty string.
                    string sCompareLUT = _model._sNameLUT == null ? "" : _model._sNameLUT.ToLower();
                    for (int i = 0; i < nColorSize; i++)
                    {
                        ColorLutItem li = (ColorLutItem)comboLUT.Items[i];

                        string sCompareLI = li.ToString().ToLower();

                        // Matching uses lower-cased item text against the lower-cased model name,
                        // so the comparison ignores case. The first match wins.
                        if (sCompareLUT == sCompareLI)
                        {
                            comboLUT.SelectedIndex = i;
                            nLUTIndex = i;
                            bSkip = true;
                            break;
                        }
                    }
                    // With no match, the first LUT in the list is selected.
                    if (!bSkip)    // else take first element
                    {
                        comboLUT.SelectedIndex = 0;
                        nLUTIndex = 0;                  // reset, library load does add
                    }
                    _strCurrentColorMap = (ColorLutItem)comboLUT.SelectedItem;
                                     
                }
            }
            if (bMethod)
            {
                // A display type outside these six cases leaves the method radios as they were.
                switch (_model._nDisplayType)
                {
                    case MetaHolder.DISPLAY_TYPE_AUTOCLIP:
                        radioAutoClip.Checked = true;
                        break;
                    case MetaHolder.DISPLAY_TYPE_HISTOGRAM:
                        radioEqualization.Checked = true;
                        break;
                    case MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES:
                        radioPercentile.Checked = true;
                        break;
                    case MetaHolder.DISPLAY_TYPE_VALUE_RANGES:
                        radioData.Checked = true;
                        break;
                    case MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES:
                        radioAdvanced.Checked = true;
                        break;
                    case MetaHolder.DISPLAY_TYPE_RGB:
                        radioRGB.Checked = true;
                        break;
                }

                // In RGB mode the LUT combo and its buttons are disabled.
                bool bDataSelected = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB;
                comboLUT.Enabled = !bDataSelected;            // accessibility
                btnLUTEdit.Enabled = !bDataSelected;
                btnLUTFactory.Enabled = !bDataSelected;

                // Negative band numbers clamp to 0, which is the "none" entry added when the
                // combos are filled.
                int nRedIndex = _model._nBandRed;
                if (nRedIndex < 0)
                {
                    nRedIndex = 0;
                }
                comboBoxBandRed.SelectedIndex = nRedIndex;

                int nGreenIndex = _model._nBandGreen;
                if (nGreenIndex < 0)
                {
                    nGreenIndex = 0;
                }
                comboBoxBandGreen.SelectedIndex = nGreenIndex;

                int nBlueIndex = _model._nBandBlue;
                if (nBlueIndex < 0)
                {
                    nBlueIndex = 0;
                }
                comboBoxBandBlue.SelectedIndex = nBlueIndex;

                int nIntensityIndex = _model._nBandIntensity;
                if (nIntensityIndex < 0)
                {
                    nIntensityIndex = 0;
                }
                comboBoxBandIntensity.SelectedIndex = nIntensityIndex;

                // Only the red channel's display type decides between the linear and equalized RGB
                // radios.
                if (_model._nDisplayTypeRed == MetaHolder.DISPLAY_TYPE_LINEAR)
                {
                    radioRGBLinear.Checked = true;
                }
                else
                {
                    radioRGBEqualized.Checked = true;
                }



            }
            if (bStretchMin || bStretchMax)
            {
                // Without band info, the sampled min and max show as 0.
                Double dMin = _model._bandInfo != null ? _model._bandInfo._dSampledMin : 0;
                Double dLowClip = _model._dMinCellValueToColour;
                Double dLowClipPercentage = _model._dMinCellValueToColourPercentage;
                Double dLowClipPercentile = _model._dMinCellValueToColourPercentile;
                Double dMax = _model._bandInfo != null ? _model._bandInfo._dSampledMax : 0;
                Double dHighClip = _model._dMaxCellValueToColour;
                Double dHighClipPercentage = _model._dMaxCellValueToColourPercentage;
                Double dHighClipPercentile = _model._dMaxCellValueToColourPercentile;

                string sMin = dMin.ToString();
                string sMax = dMax.ToString();
                // A nonzero value strictly between -_dScientific and _dScientific is written in
                // "e3" form, for example 0.0000123 becomes "1.230e-005" when _dScientific is
                // larger than it. Zero always keeps plain form.
                if (dMin != 0 && -_dScientific < dMin && dMin < _dScientific)       // use scientific instead when very near zero
                {
                    sMin = dMin.ToString("e3");
                }
                if (dMax != 0 && -_dScientific < dMax && dMax < _dScientific)
                {
                    sMax = dMax.ToString("e3");
                }

                string sLowClip = dLowClip.ToString();
                // A non-empty stored text clip overrides the numeric clip, so the user's own text
                // survives a round trip.
                if (_model._sMinCellValueToColour != null && _model._sMinCellValueToColour.Length > 0)     // use this instead if this exists
                {
                    sLowClip = _model._sMinCellValueToColour;
                }

                string sHighClip = dHighClip.ToString();
                if (_model._sMaxCellValueToColour != null && _model._sMaxCellValueToColour.Length > 0)     // use this instead if this exists
                {
                    sHighClip = _model._sMaxCellValueToColour;
                }

                // "0.00" pads and rounds to two places, so 12.5 shows as "12.50".
                string sFormatPercent = "0.00";         // just hundredth percent

                string sMinPercent = dLowClipPercentage.ToString(sFormatPercent);
                string sMinPercentile = dLowClipPercentile.ToString(sFormatPercent);
                string sMaxPercent = dHighClipPercentage.ToString(sFormatPercent);
                string sMaxPercentile = dHighClipPercentile.ToString(sFormatPercent);

                if (bStretchMin)
                {
                    // The sampled range and clips are rounded to 5 decimals for display.
                    // Parsing throws on text that will not parse and on values too large
                    // for a decimal. The sampled range and clips are parsed allowing exponent
                    // form, so scientific strings such as "1.000e-007" parse as decimal.
                    textMinGrid.Text = Math.Round(decimal.Parse(sMin, NumberStyles.Float),5).ToString();
                    // AllowThousands also accepts group separators in a stored clip string.
                    // Rounding to 5 places turns 3.1415926 into 3.14159.
                    textMinValue.Text = Math.Round(decimal.Parse(sLowClip, NumberStyles.Float | NumberStyles.AllowThousands),5).ToString();
                    textMinPercentage.Text = sMinPercent;
                    textMinPercentile.Text = sMinPercentile;
                }
                if (bStretchMax)
                {
                    textMaxGrid.Text = Math.Round(decimal.Parse(sMax, NumberStyles.Float),5).ToString();
                    textMaxValue.Text = Math.Round(decimal.Parse(sHighClip, NumberStyles.Float | NumberStyles.AllowThousands),5).ToString();
                    textMaxPercentage.Text = sMaxPercent;
                    textMaxPercentile.Text = sMaxPercentile;
                }
                // The clip-transparent box is refreshed with the stretch values, whether or not
                // the table is.
                checkClipTransparent.Checked = _model._bClip;
            }
            if (bTable)
            {
                // Existing rows are reused in place and missing rows are appended, so the row
                // count ends equal to the number of model ranges.
                int nRows = _dataTableBreaks.Rows.Count;        // not a count of counts, but a count of breaks
                try
                {
                    int nCount = _model.listMetaRange.Count;        // not a count of counts, but a count of breaks
                    for (int i = 0; i < nCount; i++)
                    {
                        MetaRange range = (MetaRange)_model.listMetaRange[i];

                        DataRow dRow = null;
                        if (i >= nRows)
                        {
                            dRow = _dataTableBreaks.NewRow();
                            _dataTableBreaks.Rows.Add(dRow);
                        }
                        else 
                        {
                            dRow = _dataTableBreaks.Rows[i];
                        }

                        dRow[Resource.LabelPercentageColumn] = range._dPercentage;
                        dRow[Resource.LabelValueColumn] = range._dValue;
                        dRow[Resource.LabelPercentileColumn] = range._dPercentile;

                        // Transparent ranges get one fixed fully transparent colour. Automatic
                        // ranges keep their colour with alpha 0, and all other ranges are written
                        // fully opaque.
                        if (range.bTransparent)
                        {
                            dRow[Resource.LabelColorColumn] = Color.FromArgb(0, 3, 5, 7).ToArgb();
                        }
                        else if (range.bAutomatic)
                        {
                            dRow[Resource.LabelColorColumn] = Color.FromArgb(0, range._color).ToArgb();
                        }
                        else
                        {
                            dRow[Resource.LabelColorColumn] = Color.FromArgb(255, range._color).ToArgb();
                        }
                        // A count of 12.34 percent over 560 cells shows as "12.3% (560)".
                        dRow[Resource.LabelCountColumn] = String.Format("{0}% ({1})",range._dCountPercent.ToString("0.0"),range._lCount);
                    }

                    // the remaining ones to the end of the table
                    try
                    {
                        // Rows are removed from the end backward so the indices still to be
                        // removed stay valid.
                        for (int i = nRows - 1; i >= nCount; i--)
                        {
                            _dataTableBreaks.Rows.RemoveAt(i);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                catch
                {
                    // Any failure while filling rows alerts the user. Rows written before the
                    // failure stay.
                    AlertUser(Resource.ErrorLoadingColourTable);
                }
                // The interpolate box is refreshed only with the table.
                checkInterpolate.Checked = _model._bInterpolate;        // this is just another check box selection effected by inflection
            }

            if (bSun)
            {
                sunCheck.Checked = _model._bSunShade;
                sunShadeGroup.Enabled = sunCheck.Checked;
                // Sun values are shown as whole numbers, so 45.6 is written as "46".
                sunAngleText.Text = _model._dSunAzimuth.ToString("0");
                sunElevationText.Text = _model._dSunElevation.ToString("0");

                sunIntensityText.Text = _model._dSunIntensitySaturation.ToString("0");
                sunSaturationText.Text = _model._dSunColorSaturation.ToString("0");
                sunShadowText.Text = _model._dSunShadowDepth.ToString("0");

                // The intensity bar is floored at 20 while its text keeps the model value, so 5
                // shows "5" beside a bar at 20. The int casts truncate, so 37.8 sets a bar to 37.
                sunIntensityBar.Value = (int)_model._dSunIntensitySaturation < 20 ? 20 : (int)_model._dSunIntensitySaturation;
                sunSaturationBar.Value = (int)_model._dSunColorSaturation;
                sunShadowBar.Value = (int)_model._dSunShadowDepth;

                // The marker's azimuth and elevation are stored in angleBtn, keyed by the marker
                // control.
                angleBtn[sunMarker] = new AngleButton.AngleLocation(_model._dSunAzimuth, _model._dSunElevation);

                // The marker is visible only while shading is on, matching the enabled state of
                // the shade group.
                sunMarker.Visible = sunCheck.Checked;


                specCheck.Checked = _model._bSunHighlight;
                sunHighlightGroup.Enabled = specCheck.Checked;
                specAngleText.Text = _model._dSunHighlightAzimuth.ToString("0");
                specElevationText.Text = _model._dSunHighlightElevation.ToString("0");
                specIntensityText.Text = _model._dSunHighlightIntensity.ToString("0");
                specSaturationText.Text = _model._dSunHighlightSaturation.ToString("0");

                specIntensityBar.Value = (int)_model._dSunHighlightIntensity;
                specSaturationBar.Value = (int)_model._dSunHighlightSaturation;

                // The highlight marker is placed the same way from the highlight azimuth and
                // elevation.
                angleBtn[highlightMarker] = new AngleButton.AngleLocation(_model._dSunHighlightAzimuth, _model._dSunHighlightElevation);

                highlightMarker.Visible = specCheck.Checked;
            }

            if (bTransparency)
            {
                int npercent = _model._nTransparencyPercent;
                // The slider takes the percent directly. The check is on only for a percent above
                // 0, and the check text embeds the number.
                transparencySlider.Value = npercent;
                transparencyCheck.Checked = npercent > 0;
                transparencyCheck.Text = string.Format(Resource.StatusTransparency_0, npercent);
            }
            _bSyncColChanges = true;
            bPreventChangeMessages = false;        // always starts out as not wanting processing, but activates itself
        }



        /// <summary>
        /// Shows the stretch, table or RGB panel for the given SpecFile type, and sets the clip-key
        /// radios and clip text boxes from the model. For the three break types it points the
        /// single breaks grid at the matching column and rebuilds the generate list. The position
        /// of each generate item is its working index.
        /// </summary>
        private void ShowMethodPanel(int nType)         // BIG
        {
            // A type outside these seven values hides all three panels.
            bool bStretchSelected = nType == SpecFile._nStretch || nType == SpecFile._nStretchAutoClip || nType == SpecFile._nStretchHistEq;
            bool bTableSelected = nType == SpecFile._nPercentageBreaks || nType == SpecFile._nValueBreaks || nType == SpecFile._nPercentileBreaks;
            bool bRGBSelected = nType == SpecFile._nRGB;
            panelStretch.Visible = bStretchSelected;
            panelTable.Visible = bTableSelected;
            panelRGB.Visible = bRGBSelected;


            // An unrecognised clip key checks the grid radio, the same as CLIPKEY_TYPE_GRID.
            switch (_model._nClipKey)
            {
                default:
                    radioKeyGrid.Checked = true;
                    break;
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

            }

            // Only the text pair for the chosen clip key is editable. With the grid key, all six
            // stay disabled.
            textMinValue.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_VALUE;
            textMaxValue.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_VALUE;
            textMinPercentage.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTAGE;
            textMaxPercentage.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTAGE;
            textMinPercentile.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTILE;
            textMaxPercentile.Enabled = _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTILE;

            checkClipTransparent.Checked = _model._bClip;            // changing clip type preserves the clip transparency

 
            panelTable.Visible = bTableSelected;
            btnLUTFactory.Visible = bTableSelected;
            // All three break types share datagridBreaks. Its first column is remapped to the
            // chosen column, and the view is sorted by that column.
            if (nType == SpecFile._nPercentageBreaks)
            {
                datagridPercentage.Visible = false;
                datagridValue.Visible = false;
                datagridPercentile.Visible = false;

                datagridBreaks.Visible = true;
                datagridBreaks.CaptionText = Resource.PercentageLevels;

                datagridBreaks.TableStyles[0].GridColumnStyles[0].MappingName = Resource.LabelPercentageColumn;
                datagridBreaks.TableStyles[0].GridColumnStyles[0].HeaderText = Resource.LabelPercentageColumnHeaderText;
                _dataViewBreaks.Sort = Resource.LabelPercentageColumn;

                comboGenerate.Items.Clear();
                comboGenerate.Items.Add(Resource.Clear);          // This is the working index, not what the user sees!!!!!
                // In text-only mode the automatic colour entry is left out, so every later item
                // moves up one index; for example index 1 becomes "(5)" instead of automatic
                // colour.
                if (!_bTextOnly)
                {
                    comboGenerate.Items.Add(Resource.AutomaticColour);
                }

                comboGenerate.Items.Add(Resource.PercentageBreaks + " (5)");
                comboGenerate.Items.Add(Resource.PercentageBreaks + " (10)");
                comboGenerate.Items.Add(Resource.PercentageBreaks + " (N)");
                comboGenerate.Enabled = true;

            }
            else if(nType == SpecFile._nValueBreaks)
            {

                datagridPercentage.Visible = false;
                datagridValue.Visible = false;
                datagridPercentile.Visible = false;

                datagridBreaks.Visible = true;
                datagridBreaks.CaptionText = Resource.ValueLevels;
                datagridBreaks.TableStyles[0].GridColumnStyles[0].MappingName = Resource.LabelValueColumn;
                datagridBreaks.TableStyles[0].GridColumnStyles[0].HeaderText = Resource.LabelValueColumnHeaderText;
                _dataViewBreaks.Sort = Resource.LabelValueColumn;

                // In text-only value-break mode the old list is left in place and the combo is
                // disabled.
                if (!_bTextOnly)
                {
                    comboGenerate.Items.Clear();
                    comboGenerate.Items.Add(Resource.Clear);          // This is the working index, not what the user sees!!!!!
                    if (!_bTextOnly)
                    {
                        comboGenerate.Items.Add(Resource.AutomaticColour);
                    }

                    comboGenerate.Items.Add(Resource.ValueBreaks + " (5)");
                    comboGenerate.Items.Add(Resource.ValueBreaks + " (10)");
                    comboGenerate.Items.Add(Resource.ValueBreaks + " (N)");
                    comboGenerate.Items.Add(Resource.MeanBreaks + " (2)");
                    comboGenerate.Items.Add(Resource.MeanBreaks + " (3)");
                    comboGenerate.Items.Add(Resource.MeanBreaks + " (4)");
                    comboGenerate.Items.Add(Resource.MeanBreaks + " (N)");
                    comboGenerate.Items.Add(Resource.StdDevBreaks + " (2)");
                    comboGenerate.Items.Add(Resource.StdDevBreaks + " (4)");
                    comboGenerate.Items.Add(Resource.StdDevBreaks + " (6)");
                    comboGenerate.Items.Add(Resource.StdDevBreaks + " (N)");
                    comboGenerate.Items.Add(Resource.NaturalBreaks + " (3)");
                    comboGenerate.Items.Add(Resource.NaturalBreaks + " (4)");
                    comboGenerate.Items.Add(Resource.NaturalBreaks + " (5)");
                    comboGenerate.Items.Add(Resource.NaturalBreaks + " (N)");
                    comboGenerate.Enabled = true;
                }
                else
                {
                    comboGenerate.Enabled = false;
                }

            }
            else if (nType == SpecFile._nPercentileBreaks)
            {

                datagridPercentage.Visible = false;
                datagridValue.Visible = false;
                datagridPercentile.Visible = false;

                datagridBreaks.Visible = true;

                datagridBreaks.CaptionText = Resource.PercentileLevels;
                datagridBreaks.TableStyles[0].GridColumnStyles[0].MappingName = Resource.LabelPercentileColumn;
                datagridBreaks.TableStyles[0].GridColumnStyles[0].HeaderText = Resource.LabelPercentileColumnHeaderText;
                _dataViewBreaks.Sort = Resource.LabelPercentileColumn;

                comboGenerate.Items.Clear();
                comboGenerate.Items.Add(Resource.Clear);          // This is the working index, not what the user sees!!!!!
                // The percentile list never contains an automatic colour entry, so index 1 is
                // always the "(5)" item.
                comboGenerate.Items.Add(Resource.PercentileBreaks + " (5)");
                comboGenerate.Items.Add(Resource.PercentileBreaks + " (10)");
                comboGenerate.Items.Add(Resource.PercentileBreaks + " (N)");
                comboGenerate.Enabled = true;

            }

            checkInterpolate.Checked = _model._bInterpolate;

            // The histogram clip fields follow the model's display type, not the nType argument.
            bool bHistClips = _model._nDisplayType == SpecFile._nStretch || _model._nDisplayType == SpecFile._nStretchAutoClip || _model._nDisplayType == SpecFile._nStretchHistEq;
            textMinHist.Visible = bHistClips;
            textMaxHist.Visible = bHistClips;
            labelLowClip.Visible = bHistClips;
            labelHighClip.Visible = bHistClips;

        }


        /// <summary>
        /// In RGB mode it shows a fixed three-colour bar and blank labels. Otherwise it rebuilds
        /// the colour bar when the model validates, and sets the min and max labels to "!" for
        /// out-of-range flags, a percent, or a number.
        /// </summary>
        private void PaintColorBar()
        {
            if (_model._nDisplayType == SpecFile._nRGB)
            {
                // skip to a special tri-color display
                Color[] lst = new Color[256];
                int z = 0;
                z = 0;
                // Blue fills the low third, green the middle and red the top of the 256 entries.
                for (; z < 85; z++)
                {
                    lst[z] = Color.Blue;
                }
                z = 86;
                for (; z < 170; z++)
                {
                    lst[z] = Color.Green;
                }
                z = 171;
                for (; z < 256; z++)
                {
                    lst[z] = Color.Red;
                }

                colorPalette.ColorArray = lst;
                minLabel.Text = "";
                maxLabel.Text = "";

                return;        // all done, no more things to do.
 
            }
 
            string sAlert;
            bool bUp, bAround;
            // The bar is rebuilt only when the model validates. On failure the previous bar stays,
            // and bUp or bAround mark the matching label with "!".
            bool bValid = _model.validate(out sAlert, out bUp, out bAround);    // display the up or around if needed.
            if (bValid)  
            {
                _model._colorBar = ColorBar.buildColorBar(_model, _model._bandInfo, _model._colorLUT);           // about to paint the color bar, so update it (should be up to date anyway)
                colorPalette.ColorArray = _model._colorBar._listColor;

            }
            // With no bar built yet, both labels become "!", so the bar's fields below are never
            // read.
            if (_model._colorBar == null)
            {
                bUp = true; bAround = true;   // no color bar available yet, get these off
            }
            if (bUp)
            {
                minLabel.Text = "!";
            }
            else if (!_model._colorBar._haveMinMax)
            {
                minLabel.Text = "";
            }
            else if (_model._colorBar._percent)
            {
                // A percent bar shows, for example, 50 as "50%".
                minLabel.Text = _model._colorBar._dMin.ToString()+"%";
            }
            else
            {
                double dMin = _model._colorBar._dMin;
                string sMin = dMin.ToString();
                if (dMin != 0 && -_dScientific < dMin && dMin < _dScientific)
                {
                    // "e1" keeps one decimal, so 0.00012 shows as "1.2e-004" when _dScientific is
                    // larger than it.
                    sMin = dMin.ToString("e1");
                }
                minLabel.Text = sMin;
            }

            if (bAround)
            {
                maxLabel.Text = "!";
            }
            else if (!_model._colorBar._haveMinMax)
            {
                maxLabel.Text = "";
            }
            else if (_model._colorBar._percent)
            {
                maxLabel.Text = _model._colorBar._dMax.ToString() + "%";
            }
            else
            {
                double dMax = _model._colorBar._dMax;
                string sMax = dMax.ToString();
                if (dMax != 0 && -_dScientific < dMax && dMax < _dScientific)
                {
                    sMax = dMax.ToString("e1");
                }
                maxLabel.Text = sMax;
            }
        }

        /// <summary>
        /// Returns at once without band info or a full histogram. bChart refreshes the method
        /// caption, the histogram panel and the range labels. bClip refreshes the clip text boxes
        /// and their visibility.
        /// </summary>
        private void PaintHistogramDisplay(bool bChart, bool bClip)
        {
            if (_model._bandInfo == null || _model._bandInfo._histFull == null)
            {
                return;
            }
            bool bRGB = _model._nDisplayType == SpecFile._nRGB;

            if (bChart)
            {
                // Display types outside these cases keep the caption "Method".
                string sMethod = "Method";
                switch (_model._nDisplayType)
                {
                    case SpecFile._nStretch:
                        sMethod = "Linear Stretch";
                        break;
                    case SpecFile._nStretchAutoClip:
                        sMethod = "Linear Stretch Auto Clip";
                        break;
                    case SpecFile._nStretchHistEq:
                        sMethod = "Histogram Equalization";
                        break;
                    case SpecFile._nPercentageBreaks:
                        sMethod = "Percentage Breaks";
                        break;
                    case SpecFile._nValueBreaks:
                        sMethod = "Value Breaks";
                        break;
                    case SpecFile._nPercentileBreaks:
                        sMethod = "Percentile Breaks";
                        break;
                    case SpecFile._nRGB:
                        sMethod = "Multi-banded RGB";
                        break;
                }
                labelHistMethod.Text = sMethod;

                // The panel is set up from the model before Refresh, so it repaints with the
                // current settings.
                panelHistogram.Setup(_model);
                panelHistogram.Refresh();

                comboGenerateH.Visible = !bRGB;
                labelMinHist.Visible = true;
                labelMaxHist.Visible = true;
                labelMinHistG.Visible = bRGB;
                labelMaxHistG.Visible = bRGB;
                labelMinHistB.Visible = bRGB;
                labelMaxHistB.Visible = bRGB;
                if (!bRGB)
                {
                    labelMinHist.ForeColor = Color.Black;
                    // The precision mask formats the sampled range, for example mask "0.00" turns
                    // 3.14159 into "3.14".
                    labelMinHist.Text = _model._bandInfo._dSampledMin.ToString(_model._precisionMask);
                    labelMaxHist.ForeColor = Color.Black;
                    labelMaxHist.Text = _model._bandInfo._dSampledMax.ToString(_model._precisionMask);
                }
                else
                {
                    labelMinHist.Text = "";
                    labelMaxHist.Text = "";
                    labelMinHistG.Text = "";
                    labelMaxHistG.Text = "";
                    labelMinHistB.Text = "";
                    labelMaxHistB.Text = "";

                    // A channel's labels show only when its band number is above 0 and its band
                    // info loaded. Band 0 is "none", and the labels for that channel are hidden.
                    if (_model._nBandRed > 0 && _model._bandInfoR != null)
                    {
                        labelMinHist.ForeColor = Color.Red;
                        labelMinHist.Text = _model._bandInfoR._dSampledMin.ToString(_model._precisionMask);
                        labelMaxHist.ForeColor = Color.Red;
                        labelMaxHist.Text = _model._bandInfoR._dSampledMax.ToString(_model._precisionMask);
                    }
                    else
                    {
                        labelMinHist.Visible = false;
                        labelMaxHist.Visible = false;

                    }
                    if (_model._nBandGreen > 0 && _model._bandInfoG != null)
                    {
                        labelMinHistG.ForeColor = Color.Green;
                        labelMinHistG.Text = _model._bandInfoG._dSampledMin.ToString(_model._precisionMask);
                        labelMaxHistG.ForeColor = Color.Green;
                        labelMaxHistG.Text = _model._bandInfoG._dSampledMax.ToString(_model._precisionMask);
                    }
                    else
                    {
                        labelMinHistG.Visible = false;
                        labelMaxHistG.Visible = false;

                    }
                    if (_model._nBandBlue > 0 && _model._bandInfoB != null)
                    {
                        labelMinHistB.ForeColor = Color.Blue;
                        labelMinHistB.Text = _model._bandInfoB._dSampledMin.ToString(_model._precisionMask);
                        labelMaxHistB.ForeColor = Color.Blue;
                        labelMaxHistB.Text = _model._bandInfoB._dSampledMax.ToString(_model._precisionMask);
                    }
                    else
                    {
                        labelMinHistB.Visible = false;
                        labelMaxHistB.Visible = false;

                    }


                }
            }

            if (bClip)
            {
                int nBreakType = _model._nDisplayType;
                // The clip text is rewritten for every type but shown only for the three stretch
                // types.
                bool bColorValues = nBreakType == SpecFile._nStretch || nBreakType == SpecFile._nStretchAutoClip || nBreakType == SpecFile._nStretchHistEq;
                textMinHist.Visible = bColorValues;
                textMaxHist.Visible = bColorValues;
                textMinHist.Text = _model._dMinCellValueToColour.ToString(_model._precisionMask);
                textMaxHist.Text = _model._dMaxCellValueToColour.ToString(_model._precisionMask);
                labelLowClip.Visible = bColorValues;
                labelHighClip.Visible = bColorValues;
                zoomHistogram.Visible = bColorValues;
            }

        }

        /// <summary>
        /// Replaces the settings name with the custom-settings text after a user edit. It does
        /// nothing during programmatic control updates or in text-only mode.
        /// </summary>
        private void Touched(string sender)
        {
            if (bPreventChangeMessages)
            {
                return;
            }
            if (_bTextOnly)         // no touch allowed back to this
            {
                return;
            }
            textCurrent.Text = Resource.CustomSettings;     // touched
        }

        private void SunToModel()
        {
            if (bPreventChangeMessages)
            {
                return;
            }

            MetaHolder meta = _model;
            // The shade state is kept from before the copy, so the code below can detect shading
            // being switched off.
            bool bShadeBefore = meta._bSunShade;
            meta._bSunShade = sunCheck.Checked;
            meta._dSunAzimuth = Statistics.ToDouble(sunAngleText.Text);
            meta._dSunElevation = Statistics.ToDouble(sunElevationText.Text);
            meta._dSunColorSaturation = Statistics.ToDouble(sunSaturationText.Text);
            meta._dSunIntensitySaturation = Statistics.ToDouble(sunIntensityText.Text);
            meta._dSunShadowDepth = Statistics.ToDouble(sunShadowText.Text);

            meta._bSunHighlight = specCheck.Checked;
            meta._dSunHighlightAzimuth = Statistics.ToDouble(specAngleText.Text);
            meta._dSunHighlightElevation = Statistics.ToDouble(specElevationText.Text);
            meta._dSunHighlightSaturation = Statistics.ToDouble(specSaturationText.Text);
            meta._dSunHighlightIntensity = Statistics.ToDouble(specIntensityText.Text);

            // Turning shading off while in RGB mode resets the intensity band to 0 ("none") in
            // both the model and its combo.
            if (!meta._bSunShade)
            {
                if (bShadeBefore && meta._nDisplayType == SpecFile._nRGB)
                {
                    meta._nBandIntensity = 0;
                    comboBoxBandIntensity.SelectedIndex = 0;        // set to none, which is zero
                }
            }
        }


        /// <summary>
        /// When auto-apply is checked, writes the model to every selected grid and redisplays each
        /// one. It does nothing while controls are being filled from the model.
        /// </summary>
        private void SunAutoApply()
        {
            if (bPreventChangeMessages)
            {
                return;
            }

            bool bAuto = autoApplyCheck.Checked;       // just check for immediate application
            if (bAuto)
            {
                foreach (string strTable in SelectedGrids)                          // no indication this has changed unless we reapply
                {
                    // The settings are saved to each table before the redisplay, so the redraw
                    // uses the new values.
                    _model.SaveToTable(_mapInfo, strTable, true, true);      // since this is changing , set up and around labels, update the name
                    bool bSuccess = Galrono.Grid.RedisplayGrid(_mapInfo, strTable);  // improves the cache too.

                    // A failed redisplay alerts the user, but the loop continues with the
                    // remaining grids.
                    if (!bSuccess)
                    {
                        AlertUser(Resource.ErrorUnableToSetInflections);
                    }
                }
            }
        }
        #endregion
    }
}
