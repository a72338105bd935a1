/*
 * Holds a grid band's colouring settings and keeps their derived forms consistent. Clip limits and
 * range breaks can be given as a cell value, a percentage or a percentile. ValueToOther,
 * PercentageToOther and PercentileToOther convert between these through the band's full histogram,
 * and SynchronizeClips and SynchronizeBreaks apply the conversions to the fields inherited from
 * MetaHolder. Colours are picked from the 256-entry colour table by range position, percentage or
 * value, and remakeAllAutomaticAndCount uses them to refresh range colours and histogram counts.
 * validate checks clip limits, and the breaks can be written out as a text colour map.
 */
using System;
using System.IO;
using System.Drawing;

using Galrono;

namespace GridColouring
{
    /// <summary>
    /// Summary description for GridColorModel.
    /// </summary>
    public class GridColorModel : MetaHolder
    {
        public string _sPrimaryGrid;

        public BandInfo _bandInfo;
        public int _precision = 2;
        public string _precisionMask = "0.0000";

        public ColorLUT _colorLUT = new ColorLUT();
        public ColorBar _colorBar;

        public bool _bZoomToClip = false;
        public double _dZoomMin = 0;
        public double _dZoomMax = 0;

        public string _sTablePathGhx;
        public BandInfo _bandInfoR;
        public BandInfo _bandInfoG;
        public BandInfo _bandInfoB;
        public BandInfo _bandInfoI;

        public GridColorModel()
        {
        }

        /// <summary>
        /// Turns clipping off and sets the zoom limits to the band's sampled minimum and maximum,
        /// or to 0 and 0 when no band is loaded.
        /// </summary>
        public void ResetZoom()
        {
            _bZoomToClip = false;
            _dZoomMin = 0;
            _dZoomMax = 0;

            if (_bandInfo != null)
            {
                _dZoomMin = _bandInfo._dSampledMin;
                _dZoomMax = _bandInfo._dSampledMax;
            }
        }

        public bool LoadColorLUTByName(MIConnection mapInfo)
        {
            // The table is looked up by the stored name in the colour tables directory. On success
            // the stored name becomes the loaded table's own name; on failure it is left as it
            // was.
            string directory = Grid.GetColorTablesDirectory(mapInfo);
            bool bSuccess = _colorLUT.LoadByName(directory, _sNameLUT);
            if (bSuccess)
            {
                _sNameLUT = _colorLUT._sName;
            }

            return bSuccess;
        }

        public void ValueToOther(double dValue, out double dPercentage, out double dPercentile)
        {
            // Both outputs stay 0 when there is no band or no full histogram.
            dPercentage = 0;
            dPercentile = 0;

            if (_bandInfo != null)
            {
                if (_bandInfo._histFull != null)
                {
                    Histogram hist = _bandInfo._histFull;
                    dPercentage = hist.GetPercentage(dValue);
                    dPercentile = hist.GetPercentile(dValue);
                }
            }

            return;
        }

        public void PercentageToOther(double dPercentage, out double dValue, out double dPercentile)
        {
            // The percentile is taken from the value that the percentage maps to, not from the
            // percentage directly.
            dValue = 0;
            dPercentile = 0;

            if (_bandInfo != null)
            {
                if (_bandInfo._histFull != null)
                {
                    Histogram hist = _bandInfo._histFull;
                    dValue = hist.GetValueOfPercentage(dPercentage);
                    dPercentile = hist.GetPercentile(dValue);
                }
            }

            return;
        }

        public void PercentileToOther(double dPercentile, out double dValue, out double dPercentage)
        {
            dValue = 0;
            dPercentage = 0;

            // At or below 0 the answer is fixed without the histogram: percentage 0 and the band's
            // sampled minimum. At or above 100 the pair starts as 100 and the sampled maximum. The
            // histogram lookup below replaces both whenever a histogram exists.
            if (dPercentile <= 0)
            {
                dPercentage = 0;
                if (_bandInfo != null)
                {
                    dValue = _bandInfo._dSampledMin;
                }

                return;
            }
            else if (dPercentile >= 100)
            {
                dPercentage = 100;
                if (_bandInfo != null)
                {
                    dValue = _bandInfo._dSampledMax;
                }
            }

            if (_bandInfo != null)
            {
                if (_bandInfo._histFull != null)
                {
                    Histogram hist = _bandInfo._histFull;
                    dValue = hist.GetValueOfPercentile(dPercentile);
                    dPercentage = hist.GetPercentage(dValue);
                }
            }

            return;
        }

        public void SynchronizeClips()
        {
            if (_bandInfo == null)
            {
                return;
            }

            if (_bandInfo._histFull == null)
            {
                return;
            }

            // Without a band or histogram the method returns above and nothing changes. Otherwise
            // the text forms of both clip limits are cleared here.
            _sMinCellValueToColour = "";
            _sMaxCellValueToColour = "";

            // The clip key picks which unit is primary, and the other two are recomputed from it.
            // A grid clip covers the whole sampled range, 0 to 100. An unrecognised key leaves the
            // numeric limits untouched.
            switch (_nClipKey)
            {
                case CLIPKEY_TYPE_GRID:
                    _dMinCellValueToColour = _bandInfo._dSampledMin;
                    _dMaxCellValueToColour = _bandInfo._dSampledMax;

                    _dMinCellValueToColourPercentage = 0;
                    _dMinCellValueToColourPercentile = 0;

                    _dMaxCellValueToColourPercentage = 100;
                    _dMaxCellValueToColourPercentile = 100;
                    break;

                case CLIPKEY_TYPE_VALUE:
                    ValueToOther(
                        _dMinCellValueToColour,
                        out _dMinCellValueToColourPercentage,
                        out _dMinCellValueToColourPercentile);

                    ValueToOther(
                        _dMaxCellValueToColour,
                        out _dMaxCellValueToColourPercentage,
                        out _dMaxCellValueToColourPercentile);

                    break;

                case CLIPKEY_TYPE_PERCENTAGE:
                    PercentageToOther(
                        _dMinCellValueToColourPercentage,
                        out _dMinCellValueToColour,
                        out _dMinCellValueToColourPercentile);

                    PercentageToOther(
                        _dMaxCellValueToColourPercentage,
                        out _dMaxCellValueToColour,
                        out _dMaxCellValueToColourPercentile);

                    break;

                case CLIPKEY_TYPE_PERCENTILE:
                    PercentileToOther(
                        _dMinCellValueToColourPercentile,
                        out _dMinCellValueToColour,
                        out _dMinCellValueToColourPercentage);

                    PercentileToOther(
                        _dMaxCellValueToColourPercentile,
                        out _dMaxCellValueToColour,
                        out _dMaxCellValueToColourPercentage);

                    break;
            }

            return;
        }

        // We work from the Values.  We don't want rausing errors so we assume
        // the users have set the Values and left the other fields alone.  In that
        // case we need to sychronize the Values to the values in the other.
        public void SynchronizeBreaks()
        {
            // The value of each range is primary. Without ranges, a band or a full histogram,
            // nothing is changed.
            int nEntries = listMetaRange.Count;
            if (nEntries == 0)
            {
                return;
            }

            if (_bandInfo == null)
            {
                return;
            }

            if (_bandInfo._histFull == null)
            {
                return;
            }

            // Only percentage displays update the percentage. Every other display type updates the
            // percentile. The field not chosen is left as it was, and the value itself is not
            // written.
            bool bPrimaryIsPercentile = true;
            if (_nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES)
            {
                bPrimaryIsPercentile = true;
            }
            else if (_nDisplayType == DISPLAY_TYPE_PERCENTAGE_RANGES)
            {
                bPrimaryIsPercentile = false;
            }
            else
            {
                bPrimaryIsPercentile = true;
            }


            for (int i = 0; i < nEntries; i++)
            {
                MetaRange range = (MetaRange)listMetaRange[i];

                double dValue = range._dValue;
                double dPercentage = 0;
                double dPercentile = 0;

                ValueToOther(dValue, out dPercentage, out dPercentile);

                if (bPrimaryIsPercentile)
                {
                    range._dPercentile = dPercentile;
                }
                else
                {
                    range._dPercentage = dPercentage;
                }
            }

            return;
        }

        // We scale - how far down we are into the list of ranges
        // - into a 0-255 range so that we can pick the colour 
        // directly out of the colour table.
        public Color MakeRatioColor(int nRange, int nRanges, bool bTopOfRange)
        {
            if (nRanges <= 0)
            {
                return Color.White;
            }

            // Example: range 2 of 5 with bTopOfRange gives position 3, and 255 * 3 / 5 = 153, so
            // entry 153 of the table is used. The colour is always returned fully opaque.
            int nPos = nRange;
            if (bTopOfRange)
            {
                nPos++;
            }
            int nPos255 = (int)System.Math.Round(255*nPos/(double)nRanges);
            if (nPos255 < 0)
            {
                nPos255 = 0;
            }
            else if (nPos255 > 255)
            {
                nPos255 = 255;
            }

            Color clr = _colorLUT._list256[nPos255];
            return Color.FromArgb(255, clr);
        }

        public Color MakeAutomaticColor(double dIn, int nDisplayType, int nAlpha)
        {
            if (_colorLUT == null)
            {
                return Color.White;
            }

            if (_colorLUT._list256 == null)
            {
                return Color.White;
            }
           
            // Percentages and percentiles both run from 0 to 100, so they scale the same way:
            // 56.567 becomes 144.25 and rounds to entry 144. Inputs outside 0 to 100 clamp to the
            // end entries.
            if (nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES ||
                nDisplayType == DISPLAY_TYPE_PERCENTAGE_RANGES)
            {
                // Convert percentage to 0-255.
                // Percentage - 56.567

                int n = (int)System.Math.Round(255.0f*dIn/100.0f);
                if (n < 0)
                {
                    n = 0;
                }
                else if (n > 255)
                {
                    n = 255;
                }
                
                Color clr = _colorLUT._list256[n];

                // Set it to the desired transparency.
                return Color.FromArgb(nAlpha, clr);
            }
            else if (nDisplayType == DISPLAY_TYPE_VALUE_RANGES)
            {
                if (_bandInfo == null)
                {
                    return Color.White;
                }

                // Values are placed within the band's sampled range. With a sampled range of 0 to
                // 200, a value of 50 gives 63.75 and entry 64. Values outside the range clamp to
                // the end entries, and a band with no spread returns white.
                double dSampledMin = _bandInfo._dSampledMin;
                double dSampledMax = _bandInfo._dSampledMax;
                double dRange = dSampledMax - dSampledMin;
                if (dRange <= 0)
                {
                    return Color.White;
                }

                int n = (int)System.Math.Round(255.0f*(dIn-dSampledMin)/dRange);
                if (n < 0)
                {
                    n = 0;
                }
                else if (n > 255)
                {
                    n = 255;
                }

                Color clr = _colorLUT._list256[n];
                return Color.FromArgb(nAlpha, clr);
            }

            // Any other display type returns brown.
            return Color.Brown;
        }

        public void turnOffAllAutomatic()
        {
            // Clears the automatic flag on every range, so remakeAllAutomaticAndCount then leaves
            // all their colours alone.
            int nRangers = listMetaRange.Count;
            for (int i = 0; i < nRangers; i++)
            {
                MetaRange range = (MetaRange)listMetaRange[i];
                range.bAutomatic = false;
            }

            return;
        }

        /// <summary>
        /// This function recreates all of the automatic colors for each range.
        /// It is also used to recompute the count and percentage for each range.
        /// </summary>
        /// <param name="bDoAutomatic"></param>
        /// <param name="bDoCount"></param>
        public void remakeAllAutomaticAndCount(bool bDoAutomatic, bool bDoCount)
        {
            bool bAutomatic = false;
            // Only the three range display types have ranges to colour or count. Any other display
            // type leaves the list unchanged.
            bAutomatic = (_nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES) ||
                                (_nDisplayType == DISPLAY_TYPE_VALUE_RANGES) ||
                                    (_nDisplayType == DISPLAY_TYPE_PERCENTAGE_RANGES);
            if (!bAutomatic)
            {
                return;
            }

            bool bHasBandInfo = (_bandInfo != null);
            bool bHasHist = (bHasBandInfo && (_bandInfo._histFull != null) );
            Histogram hist = null;
            if (bHasHist)
            {
                hist = _bandInfo._histFull;
            }

            bool bPercentile = (_nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES);

            // Each range runs from the previous range's value up to its own, and the first starts
            // at the band's sampled minimum, so the list is expected in ascending value order.
            // dRangeFrom moves on at every step even when counting is off.
            double dRangeFrom = (bHasBandInfo) ? _bandInfo._dSampledMin : 0;

            int nRangers = listMetaRange.Count;
            for (int i = 0; i < nRangers; i++)
            {
                MetaRange range = (MetaRange)listMetaRange[i];

                double dValue = range._dValue;
                double dPercentile = range._dPercentile;

                if (bDoAutomatic)
                {
                    if (range.bAutomatic)
                    {
                        // Percentile ranges take their colour from the percentile; the others
                        // from the value, placed in the band's sampled range.
                        if (bHasBandInfo && !bPercentile)
                        {
                            // Percentage ranges also land here, coloured by their value. Without
                            // band info only percentile ranges are recoloured, and ranges whose
                            // flag is off keep their colour.
                            range._color = MakeAutomaticColor(dValue, DISPLAY_TYPE_VALUE_RANGES, 255);
                        }
                        else if (bPercentile)
                        {
                            range._color = MakeAutomaticColor(dPercentile, DISPLAY_TYPE_PERCENTILE_RANGES, 255);
                        }
                    }
                }

                if (bDoCount)
                {
                    if (bHasHist)
                    {
                        // Counts come only from the full histogram; without one the stored counts
                        // are kept.
                        hist.GetCount(dRangeFrom, dValue, true, out range._lCount, out range._dCountPercent);
                    }
                }

                dRangeFrom = dValue;
            }

            return;
        }

        public void BuildColorBar()
        {
            // Replaces any earlier colour bar with one built from the current band and colour
            // table.
            _colorBar = ColorBar.buildColorBar(this, _bandInfo, _colorLUT);
        }

        public bool validate(out string sError, out bool bLowError, out bool bHighError)
        {
            // Only non-range displays are checked; range displays always pass.
            bool bCustom = (_nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES) ||
                            (_nDisplayType == DISPLAY_TYPE_VALUE_RANGES) ||
                            (_nDisplayType == DISPLAY_TYPE_PERCENTAGE_RANGES);

            bool bRainbow = !bCustom;

            if (bRainbow)
            {
                double dClipFrom = 0;
                double dClipTo = 0;
                bool bTestPercentage = false;

                bool bTest = true;
                // A grid clip or an unknown key skips the checks. Percentage and percentile limits
                // must lie within 0 to 100. Every checked kind must also have its lower limit
                // strictly below its upper, so a value clip of 10 to 10 fails as a low error.
                switch (_nClipKey)
                {
                    case CLIPKEY_TYPE_GRID:
                        bTest = false;
                        break;

                    case CLIPKEY_TYPE_VALUE:
                        dClipFrom = _dMinCellValueToColour;
                        dClipTo = _dMaxCellValueToColour;
                        break;

                    case CLIPKEY_TYPE_PERCENTAGE:
                        dClipFrom = _dMinCellValueToColourPercentage;
                        dClipTo = _dMaxCellValueToColourPercentage;
                        bTestPercentage = true;
                        break;

                    case CLIPKEY_TYPE_PERCENTILE:
                        dClipFrom = _dMinCellValueToColourPercentile;
                        dClipTo = _dMaxCellValueToColourPercentile;
                        bTestPercentage = true;
                        break;

                    default:
                        bTest = false;
                        break;
                }

                if (bTest)
                {
                    // Check for percentage ranges.
                    if (bTestPercentage)
                    {
                        // If both ends are out of range, the message names the low end but both
                        // flags are set.
                        if (dClipFrom < 0 || 100 < dClipTo)
                        {
                            sError = "";
                            if (dClipFrom < 0)
                            {
                                sError = Resource.ErrorLowClipRange;
                            }
                            else if (100 < dClipTo)
                            {
                                sError = Resource.ErrorHightClipRange;
                            }
                            
                            bLowError = (dClipFrom < 0);
                            bHighError = (100 < dClipTo);
                            return false;
                        }
                    }
                    
                    if (dClipFrom >= dClipTo)
                    {
                        sError = Resource.ErrorLowClipGreaterThanHighClip;
                        bLowError = true;
                        bHighError = false;
                        return false;
                    }
                }
            }

            // Every path assigns all three out values before returning.
            sError = "";
            bLowError = false;
            bHighError = false;
            return true;
        }

        public bool SavePercentileBreaksToCLR(string sPathFile)
        {
            bool bSuccess = true;
            try
            {
                // Writes a header line, then one line per range: the percentile to one decimal in
                // US culture, then red, green and blue, as in 25.0 255 0 0. Alpha is not written.
                using (StreamWriter stream = MIConnection.CreateText(sPathFile))
                {
                    stream.WriteLine("ColorMap 1 1");

                    int n = listMetaRange.Count;
                    for (int i = 0; i < n; i++)
                    {
                        MetaRange range = (MetaRange)listMetaRange[i];
                        Color clr = range._color;

                        double dPercentile = range._dPercentile;

                        string sPercentile = dPercentile.ToString("0.0", MIConnection.US_CULTURE);

                        stream.WriteLine(
                            "{0} {1} {2} {3}",
                            sPercentile,
                            clr.R,
                            clr.G,
                            clr.B);
                    }
                }
            }
            catch
            {
                // Any exception while creating or writing the file is caught and reported as
                // false.
                bSuccess = false;
            }

            return bSuccess;
        }
    }
}
