/*
 * Holds a grid's display settings in public fields and moves them between two stores. One store is
 * a text settings file, read by LoadFromFile and written by SaveToFile. The other is a table's
 * metadata, read by LoadFromTable and written by SaveToTable through the mapInfo connection. Both
 * loaders call Clear first, so any key the source lacks keeps its default. The display type code
 * decides what a save writes: the range types write the listMetaRange entries as numbered Range
 * keys, autoclip and histogram write derived Range keys to the table, and the RGB type adds
 * per-channel band settings. Both stores use the same backslash key paths, and doubles are
 * formatted with a US culture so decimals use a dot.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Galrono
{
	/// <summary>
	/// MetaHolder contains the metadata command of a grid
	/// </summary>
    public class MetaHolder
    {
        /// <summary>
        /// Holds one of the DISPLAY_TYPE codes. isStretch and isBreaks group these codes, and both
        /// savers and the range pass of each loader branch on it. It is stored as its plain integer
        /// under the Type key, so changing a constant's value changes what existing files and
        /// tables decode to.
        /// </summary>
        public int _nDisplayType = MetaHolder.DISPLAY_TYPE_LINEAR;

        /// <summary>
        /// Holds MetaRange items in range order. LoadFromFile sorts them by the index in their key,
        /// LoadFromTable adds them as Range 1 to n, and both savers number them by list position
        /// plus one, so position 0 is written as Range 1.
        /// </summary>
        public ArrayList listMetaRange = new ArrayList();
        /// <summary>
        /// Fixed to en-US so LoadFromFile and SaveToFile parse and print numbers with a dot decimal
        /// whatever the machine's locale is. The table methods format with MIConnection.US_CULTURE
        /// instead.
        /// </summary>
        public CultureInfo _culture = CultureInfo.CreateSpecificCulture("en-US");
        
        public string _sNameLUT; // "spectrum"
        public int _nTransparencyPercent;
        public int _nClipKey;
        public bool _bInterpolate = true; 
        public bool _bClip = false;
        /// <summary>
        /// Bounds of the grid's cell values. SaveToTable's histogram branch places the colour
        /// bounds into histogram bins as proportions of this span, and SaveToFile writes both with
        /// fourteen decimals.
        /// </summary>
        public double _dMinCellValue;
        public double _dMaxCellValue;
        
        /// <summary>
        /// The min and max colour bounds are kept both as text and as a double. The loaders store
        /// the raw metadata text here next to the parsed number, but both savers write only the
        /// double, reformatted to fixed decimals, so the text field is not what gets persisted.
        /// </summary>
        public string _sMinCellValueToColour = "0.0";
        public double _dMinCellValueToColour = 0.0;

        public string _sMaxCellValueToColour = "0.0";
        public double _dMaxCellValueToColour = 0.0;
        
        /// <summary>
        /// The clip bounds can also be given as a percentage or a percentile, and _nClipKey records
        /// which pair was chosen. All six numbers are saved whatever the key is. In LoadFromTable's
        /// autoclip fallback, the percentile pair is parsed and, when a histogram is available, the
        /// value and percentage pairs are computed from it.
        /// </summary>
        public double _dMinCellValueToColourPercentage = 0.0;
        public double _dMaxCellValueToColourPercentage = 0.0;
        public double _dMinCellValueToColourPercentile = 0.0;
        public double _dMaxCellValueToColourPercentile = 0.0;

        /// <summary>
        /// Sun shading and highlight settings. Most of the field initialisers leave these at zero,
        /// and Clear, which the constructor calls, sets the working defaults such as azimuth 45 and
        /// highlight azimuth 315. Both savers write the two flags as 1 or 0; LoadFromTable also
        /// accepts ON in any case.
        /// </summary>
        public bool _bSunShade = true;
        public double _dSunElevation;
        public double _dSunAzimuth;
        public double _dSunShadowDepth;
        public double _dSunColorSaturation;
        public double _dSunIntensitySaturation;
        public bool _bSunHighlight;
        public double _dSunHighlightElevation;
        public double _dSunHighlightAzimuth;
        public double _dSunHighlightIntensity;
        public double _dSunHighlightSaturation;

        // used by grid advanced display
        public int _nAdvancedType;
        /// <summary>
        /// Paired with _nAdvancedType. LoadFromTable reads it only for the three range display
        /// types, and neither saver writes it.
        /// </summary>
        public int _nAdvancedRanges;

    	/// <summary>
    	/// Each colour channel of the RGB display type has a band number, its own display type and
    	/// a min/max value pair. -1 is the band value that Clear sets and that LoadFromTable passes
    	/// as its fallback text. Of these fields, only the band, type and min/max are saved, and
    	/// only when _nDisplayType is DISPLAY_TYPE_RGB.
    	/// </summary>
    	public int _nBandRed = -1;
        public int _nDisplayTypeRed = MetaHolder.DISPLAY_TYPE_HISTOGRAM;  // DISPLAY_TYPE_HISTOGRAM as default for Red/Green/Blue
        public int _nLowRed = 0;
        public int _nHighRed = 255;
        public double _dColorMinValueRed = 0.0;
        public double _dColorMaxValueRed = 0.0;
        public bool _bColorMinMaxKnownRed = false;

    	public int _nBandGreen = -1;
        public int _nDisplayTypeGreen = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
        public int _nLowGreen = 0;
        public int _nHighGreen = 255;
        public double _dColorMinValueGreen = 0.0;
        public double _dColorMaxValueGreen = 0.0;
        public bool _bColorMinMaxKnownGreen = false;

        public int _nBandBlue = -1;
        public int _nDisplayTypeBlue = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
        public int _nLowBlue = 0;
        public int _nHighBlue = 255;
        public double _dColorMinValueBlue = 0.0;
        public double _dColorMaxValueBlue = 0.0;
        public bool _bColorMinMaxKnownBlue = false;

    	/// <summary>
    	/// Saved and loaded together with the three channel bands and, like them, written only for
    	/// DISPLAY_TYPE_RGB.
    	/// </summary>
    	public int _nBandIntensity = -1;

        /// <summary>
        /// Set to a message when LoadFromFile or SaveToFile catches an I/O error. A later
        /// successful call does not reset it, so it holds the most recent failure, not necessarily
        /// one from the last call.
        /// </summary>
        public string sError = "";
    
        /// <summary>
        /// These codes are the integers stored under the Type keys. Codes 1 to 3 are the types
        /// isStretch accepts, 4 to 6 the types isBreaks accepts, and 7 selects the per-channel RGB
        /// fields. The per-channel types default to 3.
        /// </summary>
        public const int DISPLAY_TYPE_LINEAR = 1;
        public const int DISPLAY_TYPE_AUTOCLIP = 2;
        public const int DISPLAY_TYPE_HISTOGRAM = 3;
        public const int DISPLAY_TYPE_PERCENTAGE_RANGES = 4;
        public const int DISPLAY_TYPE_VALUE_RANGES = 5;
        public const int DISPLAY_TYPE_PERCENTILE_RANGES = 6;
        public const int DISPLAY_TYPE_RGB = 7;

        /// <summary>
        /// Both loaders set these from the words STDDEV, MEAN and NATURAL; any other word leaves
        /// _nAdvancedType unchanged.
        /// </summary>
        public const int ADVANCED_TYPE_STDDEV = 1;
        public const int ADVANCED_TYPE_MEAN = 2;
        public const int ADVANCED_TYPE_NATURAL = 3;

        /// <summary>
        /// Stored in files and tables as the words GRID, VALUE, PERCENTAGE and PERCENTILE rather
        /// than as these numbers. Clear sets GRID before each load, so an unrecognised word leaves
        /// GRID in place.
        /// </summary>
        public const int CLIPKEY_TYPE_GRID = 1;
        public const int CLIPKEY_TYPE_VALUE = 2;
        public const int CLIPKEY_TYPE_PERCENTAGE = 3;
        public const int CLIPKEY_TYPE_PERCENTILE = 4;

        /// <summary>
		/// histogram used by gui
        /// </summary>
        public int _nHistogramSize = 0;
        /// <summary>
        /// Bin counts of the grid's cell values. Only the first _nHistogramSize entries are read,
        /// by SaveToTable's histogram branch, which maps bin positions linearly onto the span from
        /// _dMinCellValue to _dMaxCellValue.
        /// </summary>
        public long[] _nHistBin = new long[1024];
        public long _nHistogramSmaller = 0;
        public long _nHistogramLarger = 0;
        public double _dHistogramMin = 0.0;
        public double _dHistogramMax = 0.0;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MetaHolder() 
		{
			// Clear sets the sun defaults and a fresh histogram array, so a new holder starts in
			// the same state as one that was cleared after use.
			Clear();
		}

        /// <summary>
        /// Clear the metadata
        /// </summary>
        public void Clear()
        {
            // metadata
            _nDisplayType = MetaHolder.DISPLAY_TYPE_LINEAR;
            // Each loader calls Clear first, so any key missing from its source keeps the value
            // set here, for example an empty LUT name, no transparency and a linear display.
            _sNameLUT = "";
            _nTransparencyPercent = 0;
            _nClipKey = CLIPKEY_TYPE_GRID;
            _bInterpolate = true;
            _bClip = false;
            _sMinCellValueToColour = "0.0";
            _dMinCellValueToColour = 0.0;
            _sMaxCellValueToColour = "0.0";
            _dMaxCellValueToColour = 0.0;

            // These are the defaults a file without sun keys loads with. LoadFromTable reads its
            // own fallback strings for the same keys, and some of those differ, such as 50 instead
            // of 40 for the shadow depth.
            _bSunShade = true;
            _dSunAzimuth = 45.0;
            _dSunElevation = 60.0;
            _dSunIntensitySaturation = 100;
            _dSunColorSaturation = 0;
            _dSunShadowDepth = 40;
            _bSunHighlight = true;
            _dSunHighlightAzimuth = 315.0;
            _dSunHighlightElevation = 60.0;
            _dSunHighlightIntensity = 40;
            _dSunHighlightSaturation = 0;


            // Only the range list is emptied; nothing else in the holder refers to the old
            // MetaRange objects.
            listMetaRange.Clear();

            // Each band starts at -1, and each channel type starts at the histogram code 3, the
            // same code LoadFromTable passes as the fallback for its Type keys.
            _nBandRed = -1;
                _nDisplayTypeRed = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
                _nLowRed = 0;
                _nHighRed = 255;
                _dColorMinValueRed = 0.0;
                _dColorMaxValueRed = 0;
                _bColorMinMaxKnownRed = false;

            _nBandGreen = -1;
                _nDisplayTypeGreen = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
                _nLowGreen = 0;
                _nHighGreen = 255;
                _dColorMinValueGreen = 0;
                _dColorMaxValueGreen = 0;
                _bColorMinMaxKnownGreen = false;

            _nBandBlue = -1;
                _nDisplayTypeBlue = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
                _nLowBlue = 0;
                _nHighBlue = 255;
                _dColorMinValueBlue = 0;
                _dColorMaxValueBlue = 0;
                _bColorMinMaxKnownBlue = false;

            _nBandIntensity = -1;
                
            _nHistogramSize = 0;
            // A new array is allocated rather than zeroing the old one, so a caller that still
            // holds the previous array keeps its counts.
            _nHistBin = new long[1024];
            _nHistogramSmaller = 0;
            _nHistogramLarger = 0;
            _dHistogramMin = 0;
            _dHistogramMax = 0;
        }

        public bool isStretch()
        {
            // True only for codes 1, 2 and 3; RGB and the three range codes give false.
            if (_nDisplayType == DISPLAY_TYPE_LINEAR 
                || _nDisplayType == DISPLAY_TYPE_AUTOCLIP 
                || _nDisplayType == DISPLAY_TYPE_HISTOGRAM)
            {
                return true;
            }
            return false;
        }

        public bool isBreaks()
        {
            // True only for codes 4, 5 and 6. SaveToTable checks this before any other display
            // type, so a range type with at least one range always takes the Range-list branch
            // there.
            if (_nDisplayType == DISPLAY_TYPE_PERCENTAGE_RANGES
                || _nDisplayType == DISPLAY_TYPE_VALUE_RANGES
                || _nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES)
            {
                return true;
            }
            return false;
        }
        public void ClearRanges()
        {
            // Empties only the range list, unlike Clear, which resets every setting and the
            // histogram as well.
            listMetaRange.Clear();
        }
        public bool LoadFromFile(string sPathFile)
        {
            // Clear runs before the file is opened, so even a missing file leaves the holder at
            // its defaults when the method returns false.
            Clear();
            ArrayList ar = new ArrayList();
            try
            {
                // Encoding.Default is also the encoding SaveToFile writes with, so non-ASCII text
                // such as a LUT name reads back as it was written on the same machine.
                StreamReader s = new StreamReader(sPathFile, Encoding.Default);
                for (; ; )
                {
                    string sLine = s.ReadLine();
                    // ReadLine returns null only at the end of the stream, which is the sole exit
                    // from this loop other than an exception.
                    if (sLine == null)
                    {
                        break;
                    }
                    sLine = sLine.Trim();
                    if (sLine.Length == 0)
                    {
                        continue;
                    }
                    // Only lines that begin with a quote and a backslash are settings, which is
                    // how SaveToFile writes every key. This test skips the begin_metadata and
                    // end_metadata lines and any other text.
                    if (!sLine.StartsWith("\"\\"))
                    {
                        continue;
                    }
                    // A line with more than one equals sign is dropped, so neither a key nor a
                    // value can contain one. For the Type line that SaveToFile writes, the split
                    // gives the quoted key path and the quoted 3, and stripping the quotes leaves
                    // the bare path and 3.
                    string[] signal = sLine.Split(new char[] { '=' });
                    if (signal.Length != 2)
                    {
                        continue;
                    }
                    string sLeft = signal[0];
                    string sRight = signal[1];
                    sLeft = sLeft.Trim().Replace("\"", "");
                    sRight = sRight.Trim().Replace("\"", ""); ; // could be "3" - no quotes for numbers

                    // Keys match without regard to case, so Min Cell Value to Colour and Min Cell
                    // Value To Colour reach the same branch, and a key not listed in this chain is
                    // ignored. Int32.Parse and Double.Parse throw on malformed text, and only
                    // FileNotFoundException and IOException are caught below, so a bad number ends
                    // the load with that exception.
                    if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Type"))
                    {
                        _nDisplayType = Int32.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\LUT"))
                    {
                        _sNameLUT = sRight;
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Colouring\\InterpolateColor"))
                    {
                        // Only the integer 1 counts as true; 0 or any other integer gives false,
                        // and text that is not an integer, such as ON, throws.
                        _bInterpolate = Int32.Parse(sRight, _culture) == 1;
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\AdvancedType"))
                    {
                        // The comparison is exact and case-sensitive, so stddev in lower case
                        // leaves the advanced type as it was.
                        if (sRight.Equals("STDDEV"))
                        {
                            _nAdvancedType = MetaHolder.ADVANCED_TYPE_STDDEV;
                        }
                        else
                        if (sRight.Equals("MEAN"))
                        {
                            _nAdvancedType = MetaHolder.ADVANCED_TYPE_MEAN;
                        }
                        else
                        if (sRight.Equals("NATURAL"))
                        {
                            _nAdvancedType = MetaHolder.ADVANCED_TYPE_NATURAL;
                        }
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\AdvancedRanges"))
                    {
                        _nAdvancedRanges = Int32.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunShading"))
                    {
                        _bSunShade = Int32.Parse(sRight, _culture) == 1;
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunElevation"))
                    {
                        _dSunElevation = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunShadowDepth"))
                    {
                        _dSunShadowDepth = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunAzimuthDeg"))
                    {
                        _dSunAzimuth = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunColorSaturation"))
                    {
                        _dSunColorSaturation = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunIntensitySaturation"))
                    {
                        _dSunIntensitySaturation = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunHighlight"))
                    {
                        _bSunHighlight = Int32.Parse(sRight, _culture) == 1;
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunHighlightElevation"))
                    {
                        _dSunHighlightElevation = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunHighlightAzimuth"))
                    {
                        _dSunHighlightAzimuth = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunHighlightSaturation"))
                    {
                        _dSunHighlightSaturation = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\SunHighlightIntensity"))
                    {
                        _dSunHighlightIntensity = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\MinCellValue"))
                    {
                        _dMinCellValue = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\MaxCellValue"))
                    {
                        _dMaxCellValue = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\ClipKey"))
                    {
                        // Matched case-sensitively like the advanced type, so only the upper-case
                        // words that SaveToFile writes are recognised; anything else keeps GRID
                        // from Clear.
                        if (sRight.Equals("GRID"))
                        {
                            _nClipKey = CLIPKEY_TYPE_GRID;
                        }
                        else
                        if (sRight.Equals("VALUE"))
                        {
                            _nClipKey = CLIPKEY_TYPE_VALUE;
                        }
                        else
                        if (sRight.Equals("PERCENTAGE"))
                        {
                            _nClipKey = CLIPKEY_TYPE_PERCENTAGE;
                        }
                        else
                        if (sRight.Equals("PERCENTILE"))
                        {
                            _nClipKey = CLIPKEY_TYPE_PERCENTILE;
                        }
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Min Cell Value to Colour"))
                    {
                        // The raw text is kept next to its parsed number, so this field shows the
                        // value exactly as it was written, for example 12.50000000000000 with all
                        // its trailing zeros.
                        _sMinCellValueToColour = sRight;
                        _dMinCellValueToColour = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Max Cell Value to Colour"))
                    {
                        _sMaxCellValueToColour = sRight;
                        _dMaxCellValueToColour = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Min Cell Percentage to Colour"))
                    {
                        _dMinCellValueToColourPercentage = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Max Cell Percentage to Colour"))
                    {
                        _dMaxCellValueToColourPercentage = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Min Cell Percentile to Colour"))
                    {
                        _dMinCellValueToColourPercentile = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Max Cell Percentile to Colour"))
                    {
                        _dMaxCellValueToColourPercentile = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\ClipMinMaxColour"))
                    {
                        _bClip = Int32.Parse(sRight, _culture) == 1;
                    }

                    // RGB
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Red\\Band"))
                    {
                        // The band and type keys are read whatever the display type is, although
                        // SaveToFile writes them only for DISPLAY_TYPE_RGB.
                        _nBandRed = Int32.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Red\\Type"))
                    {
                        _nDisplayTypeRed = Int32.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Red\\Min Cell Value to Colour"))
                    {
                        _dColorMinValueRed = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Red\\Max Cell Value to Colour"))
                    {
                        _dColorMaxValueRed = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Green\\Band"))
                    {
                        _nBandGreen = Int32.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Green\\Type"))
                    {
                        _nDisplayTypeGreen = Int32.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Green\\Min Cell Value to Colour"))
                    {
                        _dColorMinValueGreen = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Green\\Max Cell Value to Colour"))
                    {
                        _dColorMaxValueGreen = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Blue\\Band"))
                    {
                        _nBandBlue = Int32.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Blue\\Type"))
                    {
                        _nDisplayTypeBlue = Int32.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Blue\\Min Cell Value to Colour"))
                    {
                        _dColorMinValueBlue = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Blue\\Max Cell Value to Colour"))
                    {
                        _dColorMaxValueBlue = Double.Parse(sRight, _culture);
                    }
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Intensity\\Band"))
                    {
                        _nBandIntensity = Int32.Parse(sRight, _culture);
                    }
                    // RANGES
                    else if (EqualsNoCase(sLeft, "\\Galrono\\Grid\\Display\\Colouring\\Ranges"))
                    {
                    }
                    else if (StartsWithNoCase(sLeft, "\\Galrono\\Grid\\Display\\Colouring\\Range"))
                    {
                        // in ranges: sLeft="\\Galrono\\Grid\\Display\\Colouring\\Range 1" sRight="10.0000000% -1.0000 RGB(0,0,0)"
                        char[] cs = { ' ' };
                        // Splitting the key on spaces leaves the path and the index, so Range 12
                        // yields 12. The plural Ranges key is caught by the empty branch above,
                        // and a key with further spaces gives more than two parts and is skipped.
                        string[] signalLeft = sLeft.Split(cs);
                        if (signalLeft.Length == 2)
                        {
                            // The index is kept on the range so that the ordering pass after the
                            // loop can rebuild Range 1 to n, whatever order the lines appear in.
                            int nIndex = Int32.Parse(signalLeft[1], _culture);

                            // The value must have exactly three space-separated parts, so a colour
                            // written with spaces inside it, such as RGB(0, 0, 0), causes the
                            // whole line to be skipped.
                            string[] signalRight = sRight.Split(cs);
                            // {"10.0000000%","-1.0000","RGB(0,0,0)"}
                            if (signalRight.Length == 3)
                            {
                                string sPercent = signalRight[0];
                                // may end with "%"
                                if (sPercent.EndsWith("%"))
                                {
                                    // SaveToFile always writes the percent sign, but a value
                                    // without one is accepted as well.
                                    sPercent = sPercent.Substring(0, sPercent.Length - 1);
                                }
                                double dPercent = Double.Parse(sPercent, _culture);

                                string sValue = signalRight[1];
                                double dValue = Double.Parse(sValue, _culture);

                                string sRgb = signalRight[2];
                                // RGBA( is tested before RGB( because both begin with RGB. For
                                // RGB(10,20,30), the prefix and the closing bracket are removed,
                                // leaving 10,20,30 for the comma split below.
                                if (sRgb.StartsWith("RGBA("))
                                {
                                    sRgb = sRgb.Substring(5, sRgb.Length - 5);
                                }
                                else if (sRgb.StartsWith("RGB("))
                                {
                                    sRgb = sRgb.Substring(4, sRgb.Length - 4);
                                }
                                if (sRgb.EndsWith(")"))
                                {
                                    sRgb = sRgb.Substring(0, sRgb.Length - 1);
                                }

                                char[] csRGB = { ',' };
                                string[] signalRGB = sRgb.Split(csRGB);
                                // Fewer than three comma-separated numbers make this indexing
                                // throw IndexOutOfRangeException, which the catches below do not
                                // handle.
                                int nRed = Int32.Parse(signalRGB[0], _culture);
                                int nGreen = Int32.Parse(signalRGB[1], _culture);
                                int nBlue = Int32.Parse(signalRGB[2], _culture);
                                int nAlpha = 255; // opaque
                                // A fourth number is taken as alpha. SaveToFile writes a
                                // transparent range as RGB(255,255,255,0), which this reads as
                                // alpha 0 and marks transparent; every other saved range comes
                                // back opaque with alpha 255.
                                if (signalRGB.Length >= 4)
                                {
                                    nAlpha = Int32.Parse(signalRGB[3], _culture);
                                }

                                MetaRange r = new MetaRange();
                                r._nIndex = nIndex;
                                r._dPercentage = dPercent;
                                r._dValue = dValue;
                                r._color = Color.FromArgb(nAlpha, nRed, nGreen, nBlue);
                                // Only an alpha of exactly 0 marks the range transparent; a
                                // partial alpha such as 128 is kept in the colour but leaves the
                                // flag false.
                                if (nAlpha == 0)
                                {
                                    r.bTransparent = true;
                                }
                                // Ranges are collected here in file order and are placed into
                                // listMetaRange only after the whole file has been read.
                                ar.Add(r);
                            }
                        }
                    }
                }
                // can have percentage 10, 20, 30, and then percentile becomes blank: 10, 20, 30, 0
                bool bPercentile = _nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES;
                // _nDisplayType is known for certain only after the last line has been read, so
                // the percentile copy happens here rather than while parsing, and the Type line
                // may appear anywhere in the file. The file's first range number goes into
                // _dPercentage, and for the percentile range type it is copied to _dPercentile,
                // the field SaveToFile writes for that type.
                int nSize = ar.Count;
                // Order is rebuilt from each range's own index: position i gets the range whose
                // index is i+1. Indexes read as 3, 1, 2 end up as 1, 2, 3. Only indexes from 1 up
                // to the number of ranges read are looked up, and for a repeated index the first
                // one read is taken.
                for (int i = 0; i < nSize; i++)
                {
                    int nIndex = i + 1;
                    // fill in the ranges in the right order; only choice is to do it inefficiently here
                    for (int j = 0; j < nSize; j++)
                    {
                        MetaRange r2 = (MetaRange)ar[j];
                        if (r2._nIndex == nIndex)
                        {
                            if (bPercentile) 
                            {
                                r2._dPercentile = r2._dPercentage;
                            }
                            listMetaRange.Add(r2);
                            break;
                        }
                    }
                }
                // Reached only when every line parsed; the reader is closed here before true is
                // returned.
                s.Close();
            }
            catch (FileNotFoundException e)
            {
                sError = "File Not Found. Detail: " + e.Message;
                return false;
            }
            catch (IOException e)
            {
                sError = "I/O Exception. Detail: " + e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// A case-insensitive comparison under the current culture, used for every exact key test
        /// in LoadFromFile.
        /// </summary>
        private bool EqualsNoCase(string a, string b)
        {
            return String.Equals(a, b, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Uses the same comparison rules as EqualsNoCase, for the numbered Range keys whose index
        /// suffix varies.
        /// </summary>
        private bool StartsWithNoCase(string sIn, string sPrefix)
        {
            return sIn.StartsWith(sPrefix, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Reads the same settings from the table's metadata through mapInfo instead of from a
        /// file. When strTable is null it returns before Clear runs, so the holder keeps its
        /// current settings.
        /// </summary>
        public void LoadFromTable(MIConnection mapInfo, string strTable)
        {
            if (strTable == null)
            {
                return;
            }
            Clear();

            // Using Histogram to convert Percentile to Value, and Value to Percentage
            Histogram histo = null;
            try
            {
                string sPathTable = mapInfo.GetTablePath(strTable);
                // The histogram is read from the file beside the table with its extension changed,
                // so dem.tab gives dem.ghx. Any failure, including a missing file, leaves histo
                // null, and the autoclip branch then skips turning percentiles into values.
                string sPathGhx = Path.ChangeExtension(sPathTable, ".ghx");
                histo = new Histogram(sPathGhx);
            }
            catch 
            {
                histo = null;
            }

            try
            {
                // WorkerStarted is paired with WorkerFinished in the finally block, so the pair
                // stays balanced even when one of the reads below throws.
                mapInfo.WorkerStarted();
                Hashtable htKeyValues = mapInfo.GetTableMetadata(strTable);
                mapInfo.SetTableMetadata(strTable, htKeyValues, "\\", true);

                // metadata
                _sNameLUT = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\LUT");

                string sClipKey = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\ClipKey", "GRID");
                // A null or GRID key gives the grid clip key, and an unrecognised word leaves the
                // GRID value that Clear set.
                if (sClipKey == null || sClipKey.Equals("GRID"))
                {
                    _nClipKey = CLIPKEY_TYPE_GRID;
                }
                else if (sClipKey.Equals("VALUE"))
                {
                    _nClipKey = CLIPKEY_TYPE_VALUE;
                }
                else if (sClipKey.Equals("PERCENTAGE"))
                {
                    _nClipKey = CLIPKEY_TYPE_PERCENTAGE;
                }
                else if (sClipKey.Equals("PERCENTILE"))
                {
                    _nClipKey = CLIPKEY_TYPE_PERCENTILE;
                }
                string s = "";
                _sMinCellValueToColour = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Value To Colour");
                // The metadata text is kept in the string field, and the double is converted from
                // that same text.
                _dMinCellValueToColour = Statistics.ToDouble(_sMinCellValueToColour);

                _sMaxCellValueToColour = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Max Cell Value To Colour");
                _dMaxCellValueToColour = Statistics.ToDouble(_sMaxCellValueToColour);

                string sMinPercentage = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Percentage To Colour");
                string sMaxPercentage = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Max Cell Percentage To Colour");
                string sMinPercentile = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Percentile To Colour");
                string sMaxPercentile = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Max Cell Percentile To Colour");
                // True when any of the four percentage or percentile keys has text. In that case
                // the autoclip branch keeps the bounds read here and does not parse Range 1 and
                // Range 2.
                bool bHistoRangesFound = false;
                if (sMinPercentage.Length > 0 || sMaxPercentage.Length > 0 || sMinPercentile.Length > 0 || sMaxPercentile.Length > 0)
                {
                    bHistoRangesFound = true;
                }
                _dMinCellValueToColourPercentage = Statistics.ToDouble(sMinPercentage);
                _dMaxCellValueToColourPercentage = Statistics.ToDouble(sMaxPercentage);
                _dMinCellValueToColourPercentile = Statistics.ToDouble(sMinPercentile);
                _dMaxCellValueToColourPercentile = Statistics.ToDouble(sMaxPercentile);

                s = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\ClipMinMaxColour");
                // Only the exact text 1 enables clipping; ON or true leave it off.
                _bClip = s != null && s == "1";
                
                // Convert.ToInt32 throws on text that is not numeric. This read is outside any
                // inner catch, so such text ends the load, with WorkerFinished still run by the
                // finally.
                _nDisplayType = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Type", "1")); //as string
                switch (_nDisplayType)
                {
                    // AppV7 did not save "MinCellValueToColour", "MinCellPercentage", etc., need to get the percent number, compute everything
                    case DISPLAY_TYPE_AUTOCLIP:
                        if (!bHistoRangesFound) // histo ranges not found
                        {
                            string s1 = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Range 1");
                            string s2 = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Range 2");
                            // n1 and n2 must both be positive, so each Range text needs at least
                            // one character before its percent sign. For Range 1 = 2.000% and
                            // Range 2 = 98.000%, the percentiles become 2 and 98, and with a
                            // histogram each is turned into a cell value and that value into a
                            // percentage.
                            int n1 = s1.IndexOf("%");
                            int n2 = s2.IndexOf("%");
                            // we are going to ignore everything else, just use defaults 1,99; this will also
                            // avoid dividing by zero in GridDisplayController.ToGridCellValue0()
                            if (n1 > 0 && n2 > 0) 
                            {
                                s1 = s1.Substring(0, n1);
                                _dMinCellValueToColourPercentile = Statistics.ToDouble(s1);
                                if (histo != null)
                                {
                                    _dMinCellValueToColour = histo.GetValueOfPercentile(_dMinCellValueToColourPercentile);
                                    _dMinCellValueToColourPercentage = histo.GetPercentage(_dMinCellValueToColour);
                                }

                                s2 = s2.Substring(0, n2);
                                _dMaxCellValueToColourPercentile = Statistics.ToDouble(s2);
                                if (histo != null)
                                {
                                    _dMaxCellValueToColour = histo.GetValueOfPercentile(_dMaxCellValueToColourPercentile);
                                    _dMaxCellValueToColourPercentage = histo.GetPercentage(_dMaxCellValueToColour);
                                }
                            }
                            else
                            {
                                // Used when either Range text lacks a number before its percent
                                // sign. The value and percentage bounds stay as they were read
                                // above.
                                _dMinCellValueToColourPercentile = 0.5;
                                _dMaxCellValueToColourPercentile = 99.5;
                            }
                        }
                        break;
                    case DISPLAY_TYPE_PERCENTAGE_RANGES:
                    case DISPLAY_TYPE_VALUE_RANGES:
                    case DISPLAY_TYPE_PERCENTILE_RANGES:
 
                        // two ways to save MetaData:
                        // a) "\\Galrono\\Grid\\Display\\Colour\\Range 1" = "10% -1 RGB(0,0,0)", "\\Galrono\\Grid\\Display\\Colour\\Range 2" = "20% 10 RGBA(0,0,0,0)"
                        // b) "\"\\Galrono\\Grid\\Display\\Colour\\Range 1 RGB\" RANGE 0 0 0 1 1 1 0 = "\"10\" \"-0.97238695621490479\" \"=\" \"255\" \"255\" \"255\" \"0\"",
                        
                        // split on spaces, commas, quotes, the letters of RGB(A), % and brackets
                        Regex regex = new Regex(@"[\s,""RGB""""RGBA""%()]+");
                        int nRanges;
                        try
                        {
                            // If the count cannot be read or converted, nRanges becomes 0, which
                            // leaves all three arrays empty and adds no ranges.
                            nRanges = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges"));
                        }
                        catch
                        {
                            // why if Vertex.TAB doesn't have a range value would it return 0 here -
                            // the .ghx has no ranges either.
                            nRanges = 0;
                        }
                        // Parallel arrays indexed by range number minus one. A Range whose text
                        // splits into fewer than five parts keeps a zero percent, a zero value and
                        // the default Color, whose alpha is 0, so it is added later as a
                        // transparent range.
                        double[] dPercentValue = new double[nRanges];
                        double[] dCellValue = new double[nRanges];
                        Color[] colorRange = new Color[nRanges];

                        for (int i = 0; i < nRanges; i++)
                        {
                            // "10 1.11 RGB(255, 255, 255)"
                            string s1 = String.Format(MIConnection.US_CULTURE, "\\Galrono\\Grid\\Display\\Colouring\\Range {0}", i + 1);

                            s = mapInfo.GetTableMetadata(strTable, s1);
                            // The regex treats every run of whitespace, commas, quotes, the
                            // letters R, G, B and A, percent signs and brackets as one separator.
                            // 10.000% -1.5000000000000 RGB(0,0,255) splits into 10.000,
                            // -1.5000000000000, 0, 0, 255 and a trailing empty string left after
                            // the closing bracket, six parts in all.
                            string[] parts = regex.Split(s);
                            if (parts.Length >= 5)
                            {
                                dPercentValue[i] = Statistics.ToDouble(parts[0]);
                                dCellValue[i] = Statistics.ToDouble(parts[1]);

                                // A literal = in the third part marks the 3D-option layout, in
                                // which the colour starts one part later, at index 3 instead of 2.
                                bool b3dOption = parts[2] == "=";
                                int n3 = b3dOption ? 3 : 2;
                                string sRed = parts[n3];

                                n3++;
                                string sGreen = parts[n3];

                                n3++;
                                string sBlue = parts[n3];

                                n3++;
                                string sAlpha = "255"; // opaque is default
                                // Counting the trailing empty part, RGB(r,g,b) gives six parts and
                                // RGB(255,255,255,0) gives seven. In the plain layout both pass
                                // this test, but for the three-number form parts[5] is the empty
                                // string, so only a literal 0 in the alpha position changes
                                // anything.
                                bool bAlpha = b3dOption ? parts.Length >= 7 : parts.Length >= 6;
                                if (bAlpha)
                                {
                                    string sAlpha2 = parts[n3];
                                    // Only an alpha of exactly 0 is honoured, and it also forces
                                    // the colour to black. Any other alpha leaves the range fully
                                    // opaque.
                                    if (sAlpha2 == "0")
                                    {
                                        sAlpha = "0";
                                        sRed = sGreen = sBlue = "0";
                                    }
                                }

                                // Convert.ToInt32 throws on text that is not numeric, and
                                // Color.FromArgb throws for a component outside 0 to 255.
                                colorRange[i] = Color.FromArgb(Convert.ToInt32(sAlpha), Convert.ToInt32(sRed), Convert.ToInt32(sGreen), Convert.ToInt32(sBlue));
                            }
                        }
                        // The advanced method words are matched case-sensitively; an unknown word,
                        // or a null from the lookup, leaves _nAdvancedType unchanged.
                        string sMethod = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Advanced");
                        if (sMethod != null)
                        {
                            if (sMethod.Equals("STDDEV"))
                            {
                                _nAdvancedType = ADVANCED_TYPE_STDDEV;
                            }
                            else
                            if (sMethod.Equals("MEAN"))
                            {
                                _nAdvancedType = ADVANCED_TYPE_MEAN;
                            }
                            else
                            if (sMethod.Equals("NATURAL"))
                            {
                                _nAdvancedType = ADVANCED_TYPE_NATURAL;
                            }
                        }
                        _nAdvancedRanges = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\AdvancedRanges", "1"));
                        int nInterpolate;
                        // Interpolation is read only for the three range types. Missing or
                        // non-integer text turns it off here, while the other display types keep
                        // the true value that Clear set.
                        if (Int32.TryParse(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\InterpolateColor"), out nInterpolate))
                        {
                            _bInterpolate = nInterpolate == 1;
                        }
                        else
                        {
                            _bInterpolate = false;
                        }
                        // The first number of each range goes to _dPercentile for the percentile
                        // type and to _dPercentage otherwise, matching the field that SaveToTable
                        // writes for each type.
                        bool bPercentile = _nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES;
                        int nCount = dCellValue.Length;
                        for (int k = 0; k < nCount; k++)
                        {
                            MetaRange range = new MetaRange();
                            if (bPercentile)
                            {
                                range._dPercentile = dPercentValue[k];
                            }
                            else
                            {
                                range._dPercentage = dPercentValue[k];
                            }
                            range._dValue = dCellValue[k];
                            range._color = colorRange[k];
                            // The transparent flag follows from an alpha of 0, which the parse
                            // above produces only from an explicit 0 alpha or a Range text that
                            // did not split into enough parts.
                            if (range._color.A == 0)
                            {
                                range.bTransparent = true;
                            }

                            listMetaRange.Add(range);
                        }
                        break;
                }

                try
                {
                    // ToUpper lets on, On and ON all count, as does 1. An exception anywhere in
                    // this block is swallowed, so the sun fields after the failing read keep the
                    // values Clear set.
                    s = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShading", "0").ToUpper();
                    _bSunShade = s == "ON" || s == "1";
                    _dSunAzimuth = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunAzimuthDeg", "45"));
                    _dSunElevation = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunElevation", "60"));
                    _dSunColorSaturation = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunColorSaturation", "0"));
                    _dSunIntensitySaturation = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunIntensitySaturation", "100"));
                    _dSunShadowDepth = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShadowDepth", "50"));

                    s = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlight", "0").ToUpper();
                    _bSunHighlight = s == "ON" || s == "1";
                    _dSunHighlightAzimuth = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightAzimuth", "315"));
                    _dSunHighlightElevation = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightElevation", "60"));
                    _dSunHighlightSaturation = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightSaturation", "0"));
                    _dSunHighlightIntensity = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightIntensity", "50"));
                }
                catch
                {
                }
            
                // transparency
                _nTransparencyPercent = mapInfo.GetTableTransparency(mapInfo.GetTableWindowID(strTable), strTable);

                // RGB - CLIPMINMAX
                _nBandRed = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Red\\Band", "-1"));
                    // Channel settings are read for every display type, not only RGB.
                    // Convert.ToInt32 here is outside the sun block's catch, so band or type text
                    // that is not numeric ends the load.
                    _nDisplayTypeRed = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Red\\Type", "3"));

                    s = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Red\\Min Cell Value To Colour");
                    _dColorMinValueRed = Statistics.ToDouble(s);

                    s = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Red\\Max Cell Value To Colour");
                    _dColorMaxValueRed = Statistics.ToDouble(s);

                _nBandGreen = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Green\\Band", "-1"));
                    _nDisplayTypeGreen = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Green\\Type", "3"));

                    s = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Green\\Min Cell Value To Colour");
                    _dColorMinValueGreen = Statistics.ToDouble(s);

                    s = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Green\\Max Cell Value To Colour");
                    _dColorMaxValueGreen = Statistics.ToDouble(s);

                _nBandBlue = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Blue\\Band", "-1"));
                    _nDisplayTypeBlue = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Blue\\Type", "3"));

                    s = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Blue\\Min Cell Value To Colour");
                    _dColorMinValueBlue = Statistics.ToDouble(s);

                    s = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Blue\\Max Cell Value To Colour");
                    _dColorMaxValueBlue = Statistics.ToDouble(s);

                _nBandIntensity = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Intensity\\Band", "-1"));
            }
            finally
            {
                // Runs whether the reads succeed or throw, closing the WorkerStarted call made at
                // the start of the try.
                mapInfo.WorkerFinished();
            }
        }

        /// <summary>
        /// Writes every setting as a quoted key, an equals sign and a quoted value, one per line
        /// between begin_metadata and end_metadata, which is the shape LoadFromFile accepts.
        /// Returns false with sError set for an invalid path, denied access or another I/O error.
        /// </summary>
        public bool SaveToFile(string sPathFile)
        {
            // we need to turn these to integer in mirecon, not Boolean, so do it here
            int nInterpolate = _bInterpolate ? 1 : 0;
            int nSunShade = _bSunShade ? 1 : 0;
            int nSunShadeHighlight = _bSunHighlight ? 1 : 0;
            int nClip = _bClip ? 1 : 0;
            int nRanges = listMetaRange.Count;

            try
            {
                // The false argument overwrites an existing file instead of appending to it, so
                // each save replaces the whole settings set.
                StreamWriter s = new StreamWriter(sPathFile, false, Encoding.Default);
                s.WriteLine("begin_metadata");
                // Type
                s.Write("\"\\Galrono\\Grid\\Display\\Type\" = \"");
                // The display type is written as its bare integer, for example 3 for the histogram
                // type, which LoadFromFile parses back with Int32.Parse.
                s.Write(_nDisplayType);
                s.WriteLine("\"");

                // LUT
                s.Write("\"\\Galrono\\Grid\\Display\\LUT\" = \"");
                s.Write(_sNameLUT);
                s.WriteLine("\"");

                // InterpolateColor
                s.Write("\"\\Galrono\\Grid\\Display\\Colouring\\InterpolateColor\" = \"");
                s.Write(nInterpolate);
                s.WriteLine("\"");
                
            	// ClipMinMaxColour
            	s.Write("\"\\Galrono\\Grid\\Display\\ClipMinMaxColour\" = \"");
            	s.Write(nClip);
            	s.WriteLine("\"");

                // MinCellValue
                string sMinCellValue = _dMinCellValue.ToString("0.00000000000000", _culture);
                // Fourteen fixed decimals are written for the cell bounds, so 1234.5 becomes
                // 1234.50000000000000.
                s.Write("\"\\Galrono\\Grid\\Display\\MinCellValue\" = \"");
                s.Write(sMinCellValue);
                s.WriteLine("\"");
                // MaxCellValue
                string sMaxCellValue = _dMaxCellValue.ToString("0.00000000000000", _culture);
                s.Write("\"\\Galrono\\Grid\\Display\\MaxCellValue\" = \"");
                s.Write(sMaxCellValue);
                s.WriteLine("\"");
                // Min Cell Value to Colour
                string sMinCellValueToColour = _dMinCellValueToColour.ToString("0.00000000000000", _culture);
                string sMaxCellValueToColour = _dMaxCellValueToColour.ToString("0.00000000000000", _culture);
                // Percentages and percentiles use the default shortest form, such as 2 or 99.5,
                // while the value bounds are fixed to fourteen decimals.
                string sMinCellValueToColourPercentage = _dMinCellValueToColourPercentage.ToString(_culture);
                string sMaxCellValueToColourPercentage = _dMaxCellValueToColourPercentage.ToString(_culture);
                string sMinCellValueToColourPercentile = _dMinCellValueToColourPercentile.ToString(_culture);
                string sMaxCellValueToColourPercentile = _dMaxCellValueToColourPercentile.ToString(_culture);
                s.Write("\"\\Galrono\\Grid\\Display\\ClipKey\" = \"");
                // An _nClipKey outside the four known codes writes an empty value, which
                // LoadFromFile does not match and so reloads as GRID.
                if (_nClipKey == CLIPKEY_TYPE_GRID)
                {
                    s.Write("GRID");
                }
                else
                if (_nClipKey == CLIPKEY_TYPE_VALUE)
                {
                    s.Write("VALUE");
                }
                else
                if (_nClipKey == CLIPKEY_TYPE_PERCENTAGE)
                {
                    s.Write("PERCENTAGE");
                }
                else
                if (_nClipKey == CLIPKEY_TYPE_PERCENTILE)
                {
                    s.Write("PERCENTILE");
                }
                s.WriteLine("\"");

                s.Write("\"\\Galrono\\Grid\\Display\\Min Cell Value to Colour\" = \"");
                s.Write(sMinCellValueToColour);
                s.WriteLine("\"");
                s.Write("\"\\Galrono\\Grid\\Display\\Max Cell Value to Colour\" = \"");
                s.Write(sMaxCellValueToColour);
                s.WriteLine("\"");
                s.Write("\"\\Galrono\\Grid\\Display\\Min Cell Percentage to Colour\" = \"");
                s.Write(sMinCellValueToColourPercentage);
                s.WriteLine("\"");
                s.Write("\"\\Galrono\\Grid\\Display\\Max Cell Percentage to Colour\" = \"");
                s.Write(sMaxCellValueToColourPercentage);
                s.WriteLine("\"");
                s.Write("\"\\Galrono\\Grid\\Display\\Min Cell Percentile to Colour\" = \"");
                s.Write(sMinCellValueToColourPercentile);
                s.WriteLine("\"");
                s.Write("\"\\Galrono\\Grid\\Display\\Max Cell Percentile to Colour\" = \"");
                s.Write(sMaxCellValueToColourPercentile);
                s.WriteLine("\"");
            	
                // SUN
                string sSunElevation = _dSunElevation.ToString("0.#", _culture);
                // The 0.# format keeps at most one decimal and drops a zero one, so 45.26 is saved
                // as 45.3 and 60 as 60; any finer sun setting is rounded on save and reload.
                string sSunAzimuth = _dSunAzimuth.ToString("0.#", _culture);
                string sSunColorSaturation = _dSunColorSaturation.ToString("0.#", _culture);
                string sSunIntensitySaturation = _dSunIntensitySaturation.ToString("0.#", _culture);
                string sSunShadowDepth = _dSunShadowDepth.ToString("0.#", _culture);
                
                string sSunHighlightElevation = _dSunHighlightElevation.ToString("0.#", _culture);
                string sSunHighlightAzimuth = _dSunHighlightAzimuth.ToString("0.#", _culture);
                string sSunHighlightSaturation = _dSunHighlightSaturation.ToString("0.#", _culture);
                string sSunHighlightIntensity = _dSunHighlightIntensity.ToString("0.#", _culture);

            	s.Write("\"\\Galrono\\Grid\\Display\\SunShading\" = \"");
            	s.Write(nSunShade);
            	s.WriteLine("\"");
            	s.Write("\"\\Galrono\\Grid\\Display\\SunElevation\" = \"");
            	s.Write(sSunElevation);
            	s.WriteLine("\"");
                s.Write("\"\\Galrono\\Grid\\Display\\SunAzimuthDeg\" = \"");
                s.Write(sSunAzimuth);
                s.WriteLine("\"");
            	s.Write("\"\\Galrono\\Grid\\Display\\SunColorSaturation\" = \"");
            	s.Write(sSunColorSaturation);
            	s.WriteLine("\"");
            	s.Write("\"\\Galrono\\Grid\\Display\\SunIntensitySaturation\" = \"");
            	s.Write(sSunIntensitySaturation);
            	s.WriteLine("\"");
            	s.Write("\"\\Galrono\\Grid\\Display\\SunShadowDepth\" = \"");
            	s.Write(sSunShadowDepth);
            	s.WriteLine("\"");

            	s.Write("\"\\Galrono\\Grid\\Display\\SunHighlight\" = \"");
            	s.Write(nSunShadeHighlight);
            	s.WriteLine("\"");
            	s.Write("\"\\Galrono\\Grid\\Display\\SunHighlightElevation\" = \"");
            	s.Write(sSunHighlightElevation);
            	s.WriteLine("\"");
            	s.Write("\"\\Galrono\\Grid\\Display\\SunHighlightAzimuth\" = \"");
            	s.Write(sSunHighlightAzimuth);
            	s.WriteLine("\"");
            	s.Write("\"\\Galrono\\Grid\\Display\\SunHighlightSaturation\" = \"");
            	s.Write(sSunHighlightSaturation);
            	s.WriteLine("\"");
            	s.Write("\"\\Galrono\\Grid\\Display\\SunHighlightIntensity\" = \"");
            	s.Write(sSunHighlightIntensity);
            	s.WriteLine("\"");


                // The count line and the Range lines are written only when there are ranges.
                // LoadFromFile ignores the count line and counts the Range lines itself.
                if (nRanges > 0)
                {
                    s.Write("\"\\Galrono\\Grid\\Display\\Colouring\\Ranges\" = \"");
                    s.Write(nRanges);
                    s.WriteLine("\"");
                    // For the percentile type the percentile field is written, and LoadFromFile
                    // copies it back into _dPercentile after reading, so the pair round-trips for
                    // every range type.
                    bool bPercentile = _nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES;
                    for (int n = 0; n < nRanges; n++)
                    {
                        MetaRange r = (MetaRange)listMetaRange[n];
                        s.Write("\"\\Galrono\\Grid\\Display\\Colouring\\Range ");
                        s.Write(n + 1);
                        s.Write("\" = \"");
                        double dPercent = bPercentile ? r._dPercentile : r._dPercentage;
                        // A range line reads, for example, Range 3 = 12.5% -0.75 RGB(255,0,0). The
                        // percent is cut to at most two decimals by 0.##, while the value is
                        // printed with the culture's default format.
                        string sPercent = dPercent.ToString("0.##", _culture);
                        s.Write(sPercent);
                        s.Write("% ");
                        sPercent = r._dValue.ToString(_culture);
                        s.Write(sPercent);
                        // A transparent range is written as four numbers with no spaces, which
                        // LoadFromFile reads back as alpha 0. An opaque range drops its alpha, so
                        // any partial alpha comes back as 255.
                        if (r.bTransparent)
                        {
                            s.WriteLine(" RGB(255,255,255,0)\"");
                        }
                        else
                        {
                            s.Write(" RGB(");
                            s.Write(r._color.R);
                            s.Write(",");
                            s.Write(r._color.G);
                            s.Write(",");
                            s.Write(r._color.B);
                            s.WriteLine(")\"");
                        }
                    }
                }


            	// The channel keys are written only for the RGB type, although LoadFromFile
            	// accepts them whatever the display type is.
            	if (_nDisplayType == DISPLAY_TYPE_RGB)
                {
                    s.Write("\"\\Galrono\\Grid\\Display\\Red\\Band\" = \"");
                    s.Write(_nBandRed);
                    s.WriteLine("\"");
                    
                    s.Write("\"\\Galrono\\Grid\\Display\\Red\\Type\" = \"");
                    s.Write(_nDisplayTypeRed);
                    s.WriteLine("\"");

                    s.Write("\"\\Galrono\\Grid\\Display\\Red\\Min Cell Value to Colour\" = \"");
                    s.Write(_dColorMinValueRed.ToString(_culture));
                    s.WriteLine("\"");

                    s.Write("\"\\Galrono\\Grid\\Display\\Red\\Max Cell Value to Colour\" = \"");
                    s.Write(_dColorMaxValueRed.ToString(_culture));
                    s.WriteLine("\"");

                    // GREEN
                    s.Write("\"\\Galrono\\Grid\\Display\\Green\\Band\" = \"");
                    s.Write(_nBandGreen);
                    s.WriteLine("\"");

                    s.Write("\"\\Galrono\\Grid\\Display\\Green\\Type\" = \"");
                    s.Write(_nDisplayTypeGreen);
                    s.WriteLine("\"");

                    s.Write("\"\\Galrono\\Grid\\Display\\Green\\Min Cell Value to Colour\" = \"");
                    s.Write(_dColorMinValueGreen.ToString(_culture));
                    s.WriteLine("\"");

                    s.Write("\"\\Galrono\\Grid\\Display\\Green\\Max Cell Value to Colour\" = \"");
                    s.Write(_dColorMaxValueGreen.ToString(_culture));
                    s.WriteLine("\"");

                    // BLUE
                    s.Write("\"\\Galrono\\Grid\\Display\\Blue\\Band\" = \"");
                    s.Write(_nBandBlue);
                    s.WriteLine("\"");

                    s.Write("\"\\Galrono\\Grid\\Display\\Blue\\Type\" = \"");
                    s.Write(_nDisplayTypeBlue);
                    s.WriteLine("\"");

                    s.Write("\"\\Galrono\\Grid\\Display\\Blue\\Min Cell Value to Colour\" = \"");
                    s.Write(_dColorMinValueBlue.ToString(_culture));
                    s.WriteLine("\"");

                    s.Write("\"\\Galrono\\Grid\\Display\\Blue\\Max Cell Value to Colour\" = \"");
                    s.Write(_dColorMaxValueBlue.ToString(_culture));
                    s.WriteLine("\"");

                    // Intensity
                    s.Write("\"\\Galrono\\Grid\\Display\\Intensity\\Band\" = \"");
                    s.Write(_nBandIntensity);
                    s.WriteLine("\"");
                }
            	s.WriteLine("end_metadata");

                // Reached only when every write succeeded; the writer is closed here before true
                // is returned.
                s.Close();
            }
            catch (ArgumentException)
            {
                // StreamWriter throws ArgumentException for a path that contains invalid
                // characters, which this reports as a bad settings name.
                sError = "Invalid settings name. Please remove special characters.";
                return false;
            }
            catch (UnauthorizedAccessException e)
            {
                sError = "Unauthorized Access. Detail: " + e.Message;
                return false;
            }
            catch (IOException e)
            {
                sError = "I/O Exception. Detail: " + e.Message;
                return false;
            }
            return true;
        } // public bool SaveToFile(string sPathFile) 

        /// <summary>
        /// Writes the settings to table metadata through mapInfo. Nothing is written unless
        /// bSaveColor is true, and the sun keys sit inside that block, so bSaveSun has an effect
        /// only together with bSaveColor. There is no catch here, so an exception from mapInfo
        /// reaches the caller after WorkerFinished runs.
        /// </summary>
        public void SaveToTable(MIConnection mapInfo, string strTable, bool bSaveColor, bool bSaveSun)
        {
            try
            {
                mapInfo.WorkerStarted();

                if (bSaveColor)
                {
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Type", _nDisplayType.ToString());
                    // Runs before any of the Colouring keys below are set, so it cannot act on the
                    // new InterpolateColor and Range values this call writes.
                    mapInfo.DeleteTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring", true);

                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\LUT", _sNameLUT);
                    string sClipKey = "";
                    // An _nClipKey outside the four codes writes an empty string, which
                    // LoadFromTable does not match and so reloads as GRID.
                    if (_nClipKey == CLIPKEY_TYPE_GRID)
                    {
                        sClipKey = "GRID";
                    }
                    else
                    if (_nClipKey == CLIPKEY_TYPE_VALUE)
                    {
                        sClipKey = "VALUE";
                    }
                    else
                    if (_nClipKey == CLIPKEY_TYPE_PERCENTAGE)
                    {
                        sClipKey = "PERCENTAGE";
                    }
                    else
                    if (_nClipKey == CLIPKEY_TYPE_PERCENTILE)
                    {
                        sClipKey = "PERCENTILE";
                    }
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\ClipKey", sClipKey);
                                        
                    // Cell bounds get fourteen decimals and colour bounds thirteen, all with a dot
                    // decimal from MIConnection.US_CULTURE.
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\MinCellValue", _dMinCellValue.ToString("0.00000000000000", MIConnection.US_CULTURE));
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\MaxCellValue", _dMaxCellValue.ToString("0.00000000000000", MIConnection.US_CULTURE));


                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Value to Colour", _dMinCellValueToColour.ToString("0.0000000000000", MIConnection.US_CULTURE));
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Max Cell Value to Colour", _dMaxCellValueToColour.ToString("0.0000000000000", MIConnection.US_CULTURE));

                    // Percentages and percentiles are cut to two decimals here, so 99.456 is
                    // stored as 99.46.
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Percentage to Colour", _dMinCellValueToColourPercentage.ToString("0.00", MIConnection.US_CULTURE));
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Max Cell Percentage to Colour", _dMaxCellValueToColourPercentage.ToString("0.00", MIConnection.US_CULTURE));
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Percentile to Colour", _dMinCellValueToColourPercentile.ToString("0.00", MIConnection.US_CULTURE));
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Max Cell Percentile to Colour", _dMaxCellValueToColourPercentile.ToString("0.00", MIConnection.US_CULTURE));
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\ClipMinMaxColour", _bClip ? "1" : "0");
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\InterpolateColor", _bInterpolate ? "1" : "0");

                    int nRanges = listMetaRange.Count;
                    // The branches are tried in order: a range type with at least one range, then
                    // autoclip, then histogram with bins, then RGB. A range type with an empty
                    // list matches none of them and writes no Range keys.
                    if (isBreaks() && nRanges > 0)
                    {
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges", nRanges.ToString());
                        bool bPercentile = _nDisplayType == DISPLAY_TYPE_PERCENTILE_RANGES;
                        for (int n = 0; n < nRanges; n++)
                        {

                            MetaRange r = (MetaRange)listMetaRange[n];
                            string sPercent = "";
                            if (bPercentile)
                            {
                                // Three fixed decimals, so 12.5 becomes 12.500.
                                sPercent = r._dPercentile.ToString("0.000", MIConnection.US_CULTURE);
                            }
                            else
                            {
                                sPercent = r._dPercentage.ToString("0.000", MIConnection.US_CULTURE);
                            }
                            string sValue = r._dValue.ToString("0.0000000000000", MIConnection.US_CULTURE);
                            // The text is built as, for example, 12.500% -0.7500000000000
                            // RGB(255,0,0), which LoadFromTable's regex splits back into the
                            // percent, the value and the three colour numbers.
                            StringBuilder sb = new StringBuilder();
                            sb.Append(sPercent);
                            sb.Append("% ");
                            sb.Append(sValue);
                            if (r.bTransparent)
                            {
                                // Four numbers with alpha 0, which LoadFromTable turns into a
                                // transparent range. An opaque range drops its alpha.
                                sb.Append(" RGB(255,255,255,0)");
                            }
                            else
                            {
                                sb.Append(" RGB(");
                                sb.Append(r._color.R);
                                sb.Append(",");
                                sb.Append(r._color.G);
                                sb.Append(",");
                                sb.Append(r._color.B);
                                sb.Append(")");
                            }
                            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Range " + (n + 1), sb.ToString());
                        }
                    }
                    else
                    if (_nDisplayType == DISPLAY_TYPE_AUTOCLIP)
                    {
                        // Autoclip stores its two percentile bounds as Range 1 and Range 2, for
                        // example 2.000% and 98.000%. LoadFromTable parses these only when the
                        // four percentage and percentile keys are empty, and this method writes
                        // those keys too.
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges", "2");
                        string sPercent = "";
                        sPercent = _dMinCellValueToColourPercentile.ToString("0.000", MIConnection.US_CULTURE);
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Range 1", sPercent + "%");
                        sPercent = _dMaxCellValueToColourPercentile.ToString("0.000", MIConnection.US_CULTURE);
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Range 2", sPercent + "%");
                    }
                    else
                    if (_nDisplayType == DISPLAY_TYPE_HISTOGRAM
                        && _nHistogramSize > 0)
                    {
                        // The histogram branch writes 16 Range keys holding cell values that split
                        // the colour span into parts with about equal cell counts.
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges", "16");
                        double dMinCell = _dMinCellValue;
                        double dMinColor = _dMinCellValueToColour;
                        double dMaxColor = _dMaxCellValueToColour;
                        double dMaxCell = _dMaxCellValue;
                        double dCellDiff = dMaxCell - dMinCell;
                        double dColorDiff = dMaxColor - dMinColor;
                        bool bFlat = false;
                        // An empty or inverted cell span or colour span would divide by zero or
                        // run backwards in the mapping below, so in that case only the count of 16
                        // is written and no Range keys.
                        if (dCellDiff <= 0 || dColorDiff <= 0)
                        {
                            bFlat = true;
                        }
                        if (!bFlat)
                        {
                            // The proportion is clamped to 0 to 1, so a colour bound outside the
                            // cell span maps to the first or last bin. With cells from 0 to 100
                            // and a min colour of 10, it is 0.1.
                            double dProp3 = (dMinColor - dMinCell) / dCellDiff;
                            if (dProp3 < 0)
                            {
                                dProp3 = 0;
                            }
                            if (dProp3 > 1)
                            {
                                dProp3 = 1;
                            }
                            // With 100 bins, a proportion of 0.1 gives bin 10, and a max colour of
                            // 50 gives bin 50.
                            int nMin3 = (int)Math.Floor(dProp3 * _nHistogramSize);
                            // A proportion of exactly 1 gives floor(size), which is one past the
                            // last bin, so it is pulled back to size - 1.
                            if (nMin3 >= _nHistogramSize)
                            {
                                nMin3 = _nHistogramSize - 1;
                            }
                            double dProp4 = (dMaxColor - dMinCell) / dCellDiff;
                            if (dProp4 < 0)
                            {
                                dProp4 = 0;
                            }
                            if (dProp4 > 1)
                            {
                                dProp4 = 1;
                            }
                            int nMax4 = (int)Math.Floor(dProp4 * _nHistogramSize);
                            if (nMax4 >= _nHistogramSize)
                            {
                                nMax4 = _nHistogramSize - 1;
                            }
                            int nBinSize = nMax4 - nMin3;
                            // When the colour bounds are one bin apart or less, there is no spread
                            // to divide, so all 16 keys get the min colour value.
                            if (nBinSize <= 1)
                            {
                                // just repeat the min value into 16 equal ranges
                                string sMinColor2 = dMinColor.ToString("0.00000000000000", MIConnection.US_CULTURE);
                                for (int k = 0; k < 16; k++)
                                {
                                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Range " + (k + 1), sMinColor2);
                                }
                            }
                            else
                            {
                                // Counts the cells in bins nMin3 up to but not including nMax4,
                                // the same bins the loop below walks through.
                                long dCountCell = 0;
                                for (int i = nMin3; i < nMax4; i++)
                                {
                                    dCountCell += _nHistBin[i];
                                }
                                // Integer division: 320 cells give a step of 20. Fewer than 16
                                // cells would give 0, which is raised to 1 so the targets still
                                // grow with n.
                                long dStepPercentile = dCountCell / 16; // 16 ranges
                                if (dStepPercentile == 0) // avoid dividing by zero
                                {
                                    dStepPercentile = 1;
                                }
                                int k2 = nMin3;
                                long dCount = 0;
                                // Range n+1 is placed where the running count first reaches n
                                // steps. With 8 cells in each of bins 10 to 49 and a step of 20,
                                // Range 1 stays at bin 10 and gets the min colour 10. For Range 2,
                                // three bins are added (24 ≥ 20), so k2 = 13 and the value is 10 +
                                // 3/40 × 40 = 13. Range 3 needs 40, reached at k2 = 15, giving 15.
                                for (int n = 0; n < 16; n++)
                                {
                                    long p = dStepPercentile * n;
                                    for (; ; )
                                    {
                                        // k2 never passes nMax4, so once the bins run out, every
                                        // remaining range gets the max colour value.
                                        if (dCount >= p || k2 >= nMax4)
                                        {
                                            break;
                                        }

                                        dCount += _nHistBin[k2];
                                        k2++;
                                    }

                                    // Maps the bin position linearly back onto the colour span.
                                    // These keys hold plain numbers, without the percent and RGB
                                    // parts that the range types write.
                                    double dProp = (k2 - (double)nMin3) / nBinSize;
                                    double d7 = dMinColor + dProp * dColorDiff;
                                    string s = d7.ToString("0.00000000000000", MIConnection.US_CULTURE);

                                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Range " + (n + 1), s);
                                }
                            }
                        }
                    }
                    else
                    if (_nDisplayType == DISPLAY_TYPE_RGB)
                    {
                        // The channel keys are written to the table only for the RGB type, while
                        // LoadFromTable reads them for every type, falling back to -1 and 3.
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Red\\Band", _nBandRed.ToString());
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Red\\Type", _nDisplayTypeRed.ToString());
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Red\\Min Cell Value to Colour", _dColorMinValueRed.ToString("0.0000000000000", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Red\\Max Cell Value to Colour", _dColorMaxValueRed.ToString("0.0000000000000", MIConnection.US_CULTURE));

                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Green\\Band", _nBandGreen.ToString());
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Green\\Type", _nDisplayTypeGreen.ToString());
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Green\\Min Cell Value to Colour", _dColorMinValueGreen.ToString("0.0000000000000", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Green\\Max Cell Value to Colour", _dColorMaxValueGreen.ToString("0.0000000000000", MIConnection.US_CULTURE));

                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Blue\\Band", _nBandBlue.ToString());
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Blue\\Type", _nDisplayTypeBlue.ToString());
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Blue\\Min Cell Value to Colour", _dColorMinValueBlue.ToString("0.0000000000000", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Blue\\Max Cell Value to Colour", _dColorMaxValueBlue.ToString("0.0000000000000", MIConnection.US_CULTURE));

                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Intensity\\Band", _nBandIntensity.ToString());
                    }

                    // The sun values are written with one fixed decimal, so 45 becomes 45.0 and
                    // 60.25 becomes 60.3.
                    if (bSaveSun)
                    {
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShading", _bSunShade ? "1" : "0");
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunAzimuthDeg", _dSunAzimuth.ToString("0.0", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunElevation", _dSunElevation.ToString("0.0", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunColorSaturation", _dSunColorSaturation.ToString("0.0", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunIntensitySaturation", _dSunIntensitySaturation.ToString("0.0", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShadowDepth", _dSunShadowDepth.ToString("0.0", MIConnection.US_CULTURE));

                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlight", _bSunHighlight ? "1" : "0");
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightAzimuth", _dSunHighlightAzimuth.ToString("0.0", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightElevation", _dSunHighlightElevation.ToString("0.0", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightSaturation", _dSunHighlightSaturation.ToString("0.0", MIConnection.US_CULTURE));
                        mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightIntensity", _dSunHighlightIntensity.ToString("0.0", MIConnection.US_CULTURE));
                    }
                }

            }
            finally
            {
                // Runs after a successful save or after any exception from mapInfo, closing the
                // WorkerStarted call made at the start of the try.
                mapInfo.WorkerFinished();
            }

        }
    }
}
