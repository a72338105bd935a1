/*
 * Draws a histogram of a grid band's sampled values in a WinForms control and lets the user drag,
 * add and recolour the handles that decide how cell values map to colours. Setup must be called
 * first: it validates the GridColorModel, picks the zoom window from the histogram's sampled min
 * and max, then fills the 256-entry bar colour table and the handle list, all of which the paint
 * and mouse handlers read. Paint draws either three channel curves in RGB mode or one coloured
 * vertical bar per pixel column for a single band. A left-button press finds a handle and its
 * neighbours, mouse move clamps the dragged value between them, and mouse up writes the result
 * into the model, rebuilds colours and raises GridColorModelChanged. A double-click inserts a new
 * break, and a right-click opens a ColorSelector that recolours an existing one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Galrono;

namespace GridColouring
{
public class HistogramChart : UserControl
{
    /// <summary>
    /// Model that every handler reads and that MouseUp, ColorSelected and MouseDoubleClick write
    /// back to; set by Setup and dereferenced by the mouse handlers without a null check.
    /// </summary>
    GridColorModel _model;

    /// <summary>
    /// Message returned by the model's validate call, drawn at the top left in place of the
    /// histogram when the model is invalid.
    /// </summary>
    string _sModelError = "";
    /// <summary>
    /// Whether the single band has a full-resolution histogram; the mouse handlers and double-click
    /// return early when this is false.
    /// </summary>
    bool _bHaveHistFull = false;
    /// <summary>
    /// Tallest bin of the full-resolution histogram, filled by Setup.
    /// </summary>
    double _dHeighestBinFull = 0L;
    /// <summary>
    /// Whether the single band has a 256-bin histogram; the pseudo-colour view draws from that
    /// histogram.
    /// </summary>
    bool _bHaveHist256 = false;
    /// <summary>
    /// Tallest bin of the 256-bin histogram, used as the starting scale for bar heights in
    /// Histogram_PaintPseudo.
    /// </summary>
    double _dHeighestBin256 = 0L;

    /// <summary>
    /// Value window spread across the control's width in single-band modes: pixel x stands for
    /// dZoomMin + x / Width * (dZoomMax - dZoomMin). For example, with a window of 0..100 and a
    /// width of 200, pixel 50 reads as 25.
    /// </summary>
    double dZoomMin = 0.0;
    double dZoomMax = 0.0;

    /// <summary>
    /// Red channel window in RGB mode, copied by Setup from the red 256-bin histogram's sampled
    /// range.
    /// </summary>
    double dZoomMinR = 0.0;
    double dZoomMaxR = 0.0;

    /// <summary>
    /// Green channel window in RGB mode, set the same way as red.
    /// </summary>
    double dZoomMinG = 0.0;
    double dZoomMaxG = 0.0;

    /// <summary>
    /// Blue channel window in RGB mode, set the same way as red.
    /// </summary>
    double dZoomMinB = 0.0;
    double dZoomMaxB = 0.0;

    /// <summary>
    /// Result of the model's validate call; when false, both paint paths draw _sModelError and the
    /// RGB mouse handlers return early.
    /// </summary>
    bool _bModelValid = false;
    bool _bLowError = false;
    bool _bHighError = false;

    /// <summary>
    /// Height in pixels of the top strip that holds the value readout. Bars are scaled to the
    /// control height minus this strip, and high handles are drawn at this y. The int and double
    /// copies must hold the same value.
    /// </summary>
    int nMarginHeight = 20;
    double dMarginHeight = 20.0;

    /// <summary>
    /// Last mouse x inside the control, or -1 when the pointer is outside; Position_Paint leaves
    /// the readout blank for -1.
    /// </summary>
    int _nMouseX = -1;

   /// <summary>
   /// Bar colour for each 256-bin histogram index. An entry with alpha 0 marks a bin that is drawn
   /// as a dashed grey line instead of a solid coloured bar.
   /// </summary>
   public Color[] _listColor = new Color[256];

    /// <summary>
    /// Coordinates of the last mouse press.
    /// </summary>
    int nMouseDownX = 0;
    int nMouseDownY = 0;

    /// <summary>
    /// Handles currently shown. In break modes the order matches _model.listMetaRange, so handle i
    /// stands for range i; MouseUp and ColorSelected rely on this. In stretch modes index 0 is the
    /// low handle and index 1 the high handle.
    /// </summary>
    System.Collections.Generic.List<HistogramChartHandle> _listHandle = new System.Collections.Generic.List<HistogramChartHandle>();

    /// <summary>
    /// Neighbours of the handle that FindHandle last returned. They bound how far a drag may move
    /// it, and are null where no neighbour exists.
    /// </summary>
    HistogramChartHandle _handlePrev = null;
    /// <summary>
    /// Handle being dragged; set on a left-button press and cleared on mouse up or leave.
    /// </summary>
    HistogramChartHandle _handleSelect = null;
    HistogramChartHandle _handleNext = null;
    /// <summary>
    /// True from a left-button press on a handle until mouse up or mouse leave; while it is false,
    /// mouse moves only update the cursor and readout.
    /// </summary>
    bool _selecting = false;

    /// <summary>
    /// A handle counts as hit when its pixel position is strictly less than this many pixels from
    /// the mouse.
    /// </summary>
    int _selectTolerance = 10;

    /// <summary>
    /// Handle whose colour the open ColorSelector is editing; ColorSelected finds its index to
    /// reach the matching MetaRange.
    /// </summary>
    HistogramChartHandle _handleColor = null;

    /// <summary>
    /// Red low and high handles in RGB mode; they are null when no red band is set, and the green
    /// and blue pairs below follow the same rule.
    /// </summary>
    HistogramChartHandle _handleLowR = null;
    HistogramChartHandle _handleHighR = null;

    HistogramChartHandle _handleLowG = null;
    HistogramChartHandle _handleHighG = null;

    HistogramChartHandle _handleLowB = null;
    HistogramChartHandle _handleHighB = null;

    /// <summary>
    /// Handle being dragged in RGB mode, passed to Position_Paint during repaint so the readout
    /// shows that channel's value; cleared on mouse up.
    /// </summary>
    HistogramChartHandle _handleRGB = null;

    /// <summary>
    /// At most one colour picker popup is kept; any open one is disposed before a new press or
    /// double-click is handled.
    /// </summary>
    ColorSelector colorSelector;

    public HistogramChart()
    {
        // InitializeComponent hooks up the Paint, mouse and Resize handlers below.
        InitializeComponent();
        // User painting with double buffering and all painting done in WM_PAINT avoids flicker
        // while bars are redrawn on every mouse move. ResizeRedraw makes the control repaint on
        // resize, which is why Histogram_Resize can stay empty.
        SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
        SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
        SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
    }

    /// <summary>
    /// Binds the control to a model and derives the zoom window, histogram flags, bar colours and
    /// handles. It must run again whenever the model's display type, bands or breaks change outside
    /// this control.
    /// </summary>
    public void Setup( GridColorModel model)
    {
        _model = model;
        // validate also fills the error text and the low and high error flags through its out
        // parameters.
        _bModelValid = _model.validate(out _sModelError, out _bLowError, out _bHighError);

        // RGB mode sets only the per-channel zoom windows and handles, then returns. The
        // single-band flags and _listColor keep whatever values they had before.
        if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB)
        {
            if (_model._bandInfoR != null && _model._bandInfoR._histFull256 != null)
            {
                dZoomMinR = _model._bandInfoR._histFull256._dSampledMin;
                dZoomMaxR = _model._bandInfoR._histFull256._dSampledMax;
            }
            if (_model._bandInfoG != null && _model._bandInfoG._histFull256 != null)
            {
                dZoomMinG = _model._bandInfoG._histFull256._dSampledMin;
                dZoomMaxG = _model._bandInfoG._histFull256._dSampledMax;
            }
            if (_model._bandInfoB != null && _model._bandInfoB._histFull256 != null)
            {
                dZoomMinB = _model._bandInfoB._histFull256._dSampledMin;
                dZoomMaxB = _model._bandInfoB._histFull256._dSampledMax;
            }
            makeHandles();
            return;
        }
        
        // The two histogram flags guard every later use of _bandInfo._histFull and _histFull256 in
        // this method and in the mouse handlers.
        if (_model._bandInfo != null && _model._bandInfo._histFull != null)
        {
            _bHaveHistFull = true;
        }
        else
        {
            _bHaveHistFull = false;
        }
        if (_model._bandInfo != null && _model._bandInfo._histFull256 != null)
        {
            _bHaveHist256 = true;
        }
        else
        {
            _bHaveHist256 = false;
        }

        if (_bHaveHistFull)
        {
            _dHeighestBinFull = _model._bandInfo._histFull.GetMaxHeight();
        }

        if (_bHaveHist256)
        {
            _dHeighestBin256 = _model._bandInfo._histFull256.GetMaxHeight();
        }
            
        // Range and break modes always show the full sampled extent: the zoom is reset to it and
        // written back to the model, and zoom-to-clip is turned off.
        if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_VALUE_RANGES ||  _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES)
        {
            _model._bZoomToClip = false; // these are always false here

            if (_bHaveHistFull)
            {
                dZoomMin = _model._dZoomMin = _model._bandInfo._histFull._dSampledMin;
                dZoomMax = _model._dZoomMax = _model._bandInfo._histFull._dSampledMax;
            }
        }
        else
        {
            // Stretch modes keep the model's stored zoom unless it is empty or inverted (min >=
            // max, or both zero). In that case it falls back to the full sampled extent. For
            // example, a stored zoom of 0..0 over a histogram sampled 3.2..87.5 becomes 3.2..87.5.
            dZoomMin = _model._dZoomMin;
            dZoomMax = _model._dZoomMax;
            if (dZoomMin >= dZoomMax || (dZoomMin == 0.0 && dZoomMax == 0.0))
            {
                if (_bHaveHistFull)
                {
                    dZoomMin = _model._dZoomMin = _model._bandInfo._histFull._dSampledMin;
                    dZoomMax = _model._dZoomMax = _model._bandInfo._histFull._dSampledMax;
                }
            }
        }

        // makeColourList reads _model._bandInfo._histFull directly, so single-band modes need a
        // full histogram at this point.
        makeColourList();
        makeHandles();
    }
    /// <summary>
    /// Rebuilds _listHandle from the model's current values; any handle object held elsewhere
    /// refers to the old list afterwards.
    /// </summary>
    private void makeHandles()
    {
        _listHandle.Clear();

        // Stretch modes get exactly two handles, low first and high second, carrying the clip
        // bounds as value, percentage and percentile.
        if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_LINEAR || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_AUTOCLIP || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_HISTOGRAM)
        {
            // only two handles

            HistogramChartHandle handleLow = new HistogramChartHandle();
            handleLow._dValue = _model._dMinCellValueToColour;
            handleLow._dPercentage = _model._dMinCellValueToColourPercentage;
            handleLow._dPercentile = _model._dMinCellValueToColourPercentile;
            _listHandle.Add(handleLow);

            HistogramChartHandle handleHigh = new HistogramChartHandle();
            handleHigh._dValue = _model._dMaxCellValueToColour;
            handleHigh._dPercentage = _model._dMaxCellValueToColourPercentage;
            handleHigh._dPercentile = _model._dMaxCellValueToColourPercentile;
            _listHandle.Add(handleHigh);

        }
        else if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_VALUE_RANGES ||  _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES)
        {
            int nCount = _model.listMetaRange.Count;
            for (int i = 0; i < nCount; i++)
            {
                Galrono.MetaRange range = (Galrono.MetaRange)_model.listMetaRange[i];
                HistogramChartHandle handle = new HistogramChartHandle();
                handle._nIndex = i;
                handle._dValue = range._dValue;
                handle._dPercentage = range._dPercentage;
                handle._dPercentile = range._dPercentile;
                handle._color = range._color;
                handle.bTransparent = range.bTransparent;
                handle.bAutomatic = range.bAutomatic;
                _listHandle.Add(handle);
            }
        }
        else if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB)
        {
            // RGB handles are cleared first so that a channel with no band has null handles, which
            // is what the identity checks in the mouse code compare against.
            _handleLowR = _handleHighR = null;
            _handleLowG = _handleHighG = null;
            _handleLowB = _handleHighB = null;

            // Each present channel adds its low and high handles back to back, so list positions
            // alternate low (even) and high (odd). FindHandle's upper/lower-half test depends on
            // this. Note that _nIndex stays 0..5 even when a channel is skipped.
            if (_model._nBandRed > 0 && _model._bandInfoR != null)
            {
                // add red low and high
                _handleLowR = new HistogramChartHandle();
                _handleLowR._dValue = _model._dColorMinValueRed;
                _handleLowR._nIndex = 0;
                _listHandle.Add(_handleLowR);
                _handleHighR = new HistogramChartHandle();
                _handleHighR._dValue = _model._dColorMaxValueRed;
                _handleHighR._nIndex = 1;
                _listHandle.Add(_handleHighR);
            }
            
            if (_model._nBandGreen > 0 && _model._bandInfoG != null)
            {
                // add green low and high
                _handleLowG = new HistogramChartHandle();
                _handleLowG._dValue = _model._dColorMinValueGreen;
                _handleLowG._nIndex = 2;
                _listHandle.Add(_handleLowG);
                _handleHighG = new HistogramChartHandle();
                _handleHighG._dValue = _model._dColorMaxValueGreen;
                _handleHighG._nIndex = 3;
                _listHandle.Add(_handleHighG);
            }

            if (_model._nBandBlue > 0 && _model._bandInfoB != null)
            {
                // add blue low and high
                _handleLowB = new HistogramChartHandle();
                _handleLowB._dValue = _model._dColorMinValueBlue;
                _handleLowB._nIndex = 4;
                _listHandle.Add(_handleLowB);
                _handleHighB = new HistogramChartHandle();
                _handleHighB._dValue = _model._dColorMaxValueBlue;
                _handleHighB._nIndex = 5;
                _listHandle.Add(_handleHighB);
            }
        }
    }
    /// <summary>
    /// Fills _listColor, the 256 colours used for the pseudo-colour bars. In stretch modes the low
    /// and high handle values are mapped onto positions 0..256; the span between them gets the
    /// colour ramp and the parts outside get end colours or a transparent fill.
    /// </summary>
    private void makeColourList()
    {
        // used for drawing bars 

        double dMin = _model._bandInfo._histFull._dSampledMin;
        double dMax = _model._bandInfo._histFull._dSampledMax;
        int nBinCount = _model._bandInfo._histFull.NumBins;
        double dRange = nBinCount;
        double dBinWidth = (dMax - dMin) / (nBinCount > 0 ? nBinCount : 1);
        bool bClip = _model._bClip;
        // Fully transparent white; Histogram_PaintPseudo draws any entry with alpha 0 as a dashed
        // grey line.
        Color colorWhite = Color.FromArgb(0,Color.White);
        if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_LINEAR || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_AUTOCLIP || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_HISTOGRAM)
        {
            double dMinValue = _model._dMinCellValueToColour;
            double dMaxValue = _model._dMaxCellValueToColour;

            // With these defaults the ramp covers all 256 entries when both handles lie on or
            // outside the sampled range.
            int nMinIntensity = 0; // min red intensity to start displaying
            int nMaxIntensity = 256; // max red intensity to end displaying
            int nIntensityRange = 0;
            int nMinIndex = 0;
            int nMaxIndex = nBinCount - 1;
            int nIndexRange = 0;


            // Only a low handle strictly inside the sampled range moves the ramp start. For
            // example, sampled 0..100 with the low handle at 25 gives nMinIntensity = floor(256 *
            // 0.25) = 64, and with 1000 full bins nMinIndex = 250.
            if (dMin < dMinValue && dMinValue < dMax)
            {
                // first calcate the red intensity range we want to display

                nMinIntensity = (int)Math.Floor(256 * (dMinValue - dMin) / (dMax - dMin));

                if (nMinIntensity > 256)
                    nMinIntensity = 256;

                // red intensity is used to compute the color

                nMinIndex = (int)Math.Floor((dRange) * (dMinValue - dMin) / (dMax - dMin));

                if (nMinIndex >= nBinCount)
                    nMinIndex = nBinCount - 1;

            }
            if (dMin < dMaxValue && dMaxValue < dMax)
            {
                // Same mapping for the high handle: at 75 on 0..100 this gives nMaxIntensity = 192
                // and, with 1000 bins, nMaxIndex = 750.
                nMaxIntensity = (int)Math.Floor(256 * (dMaxValue - dMin) / (dMax - dMin));
                if (nMaxIntensity > 256)
                    nMaxIntensity = 256;
                
                nMaxIndex = (int)Math.Floor((dRange) * (dMaxValue - dMin) / (dMax - dMin));

                if (nMinIndex >= nBinCount)
                    nMinIndex = nBinCount - 1;
            }

            // Both spans are kept at least 1, so handles that coincide do not cause a division by
            // zero in the loops below.
            nIntensityRange = nMaxIntensity - nMinIntensity;
            if (nIntensityRange < 1)
                nIntensityRange = 1;

            nIndexRange = nMaxIndex - nMinIndex;
            if (nIndexRange < 1)
                nIndexRange = 1;

            // the min to start
            Color cMin = bClip ? colorWhite : _model._colorLUT._list256[0];
            for (int i = 0; i < nMinIntensity; i++)
            {
                _listColor[i] = cMin;
            }

            // in between
            if (_model._nDisplayType != MetaHolder.DISPLAY_TYPE_HISTOGRAM)
            {
                // Linear ramp across the LUT between the handles. For example, with start 64 and
                // end 192 (span 128), entry 128 gets LUT index floor(256 * 64 / 128) = 128.
                for (int i = nMinIntensity; i < nMaxIntensity; i++)
                {
                    int nIntensity = (int)Math.Floor(256 * (double)(i - nMinIntensity) / (double)nIntensityRange);
                    if (nIntensity >= 256)
                        nIntensity = 255;
                    // Forcing alpha to 255 keeps ramp colours opaque, so only the clip fill is
                    // treated as transparent by the painter.
                    _listColor[i] = Color.FromArgb(255,_model._colorLUT._list256[nIntensity]);
                }
            }
            else
            {
                // spread the colours by the accumulated bin counts
                long lAccumMin = _model._bandInfo._histFull.BinAccum[nMinIndex];
                long lAccumMax = _model._bandInfo._histFull.BinAccum[nMaxIndex];
                long lAccumRange = lAccumMax - lAccumMin;
                if (lAccumRange < 1)
                    lAccumRange = 1;

                for (int i = nMinIntensity; i < nMaxIntensity; i++)
                {
                    double dFraction = (double)(i - nMinIntensity) / (double)nIntensityRange;
                    // The entry's fraction of the intensity span picks a bin inside
                    // nMinIndex..nMaxIndex, so the mapped bin tracks the entry's position between
                    // the handles.
                    int nIndex = nMinIndex + (int)Math.Floor(dFraction * nIndexRange);
                    long lAccum = _model._bandInfo._histFull.BinAccum[nIndex];
                    double dAccumFraction = (double)(lAccum - lAccumMin) / (double)lAccumRange;
                    int nIntensity = (int)Math.Floor(256 * dAccumFraction);
                    if (nIntensity >= 256)
                        nIntensity = 255;
                    _listColor[i] = Color.FromArgb(255, _model._colorLUT._list256[nIntensity]);
                }
            }

            // the max to finish
            Color cMax = bClip ? colorWhite : _model._colorLUT._list256[255];
            for (int i = nMaxIntensity; i < 256; i++)
            {
                _listColor[i] = cMax;
            }
        }
        else if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_VALUE_RANGES ||  _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES)
        {
             // Break modes copy the model's prebuilt colour bar entry by entry, so _colorBar must
             // hold 256 colours here.
             for (int i = 0; i < 256; i++)
            {
                _listColor[i] = (Color)_model._colorBar._listColor[i];
            }
       }

    }
    /// <summary>
    /// Redrawing on resize comes from the ResizeRedraw style set in the constructor.
    /// </summary>
    private void Histogram_Resize(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Paints nothing until Setup has supplied a model, then picks the RGB or single-band view.
    /// </summary>
    private void Histogram_Paint(object sender, PaintEventArgs e)
    {
        if (_model == null)
            return;

        if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB)
        {
            Histogram_PaintRGB(sender, e);
            return;
        }

        Histogram_PaintPseudo(sender, e);
    }
    /// <summary>
    /// Draws one polyline per present channel over 256 positions, then slanted handle lines, then
    /// the readout strip.
    /// </summary>
    private void Histogram_PaintRGB(object sender, PaintEventArgs e)
    {
        Graphics g = e.Graphics;

        if (_model == null)
            return;

        // A channel counts as present when its band number is positive and its band info exists.
        // The same test recurs in makeHandles, FindHandle, the mouse handlers and Position_Paint,
        // so handles exist exactly for the present channels.
        bool bRed = _model._nBandRed > 0 && _model._bandInfoR != null;
        bool bGreen = _model._nBandGreen > 0 && _model._bandInfoG != null;
        bool bBlue = _model._nBandBlue > 0 && _model._bandInfoB != null;
        if (bRed == false && bGreen == false && bBlue == false)
            return;

        Galrono.Histogram histR = null;
        Galrono.Histogram histG = null;
        Galrono.Histogram histB = null;

        if (bRed)
        {
            histR = _model._bandInfoR._histFull256;
        }
        if (bGreen)
        {
            histG = _model._bandInfoG._histFull256;
        }
        if (bBlue)
        {
            histB = _model._bandInfoB._histFull256;
        }

        // Shows the validation message when the model is invalid, or a notice when a present
        // channel has no 256-bin histogram, and draws nothing else.
        if (_bModelValid == false || (bRed == true && histR == null || (bGreen == true && histG == null || bBlue == true && histB == null)))
        {
            Font font = new Font("Arial", 10);
            Brush brush = new SolidBrush(System.Drawing.Color.Black);
            if (_bModelValid == false)
                g.DrawString(_sModelError, font, brush, 20, 20);
            else
                g.DrawString("No Histogram Available", font, brush, 20, 20);
            brush.Dispose();
            font.Dispose();
            return;
        }

        double dMinR = bRed ? histR._dSampledMin : 0.0;
        double dMaxR = bRed ? histR._dSampledMax : 0.0;
        double dHeighestR = bRed ? histR.GetMaxHeight() : 0.0;

        double dMinG = bGreen ? histG._dSampledMin : 0.0;
        double dMaxG = bGreen ? histG._dSampledMax : 0.0;
        double dHeighestG = bGreen ? histG.GetMaxHeight() : 0.0;

        double dMinB = bBlue ? histB._dSampledMin : 0.0;
        double dMaxB = bBlue ? histB._dSampledMax : 0.0;
        double dHeighestB = bBlue ? histB.GetMaxHeight() : 0.0;

        // The x axis is split into 256 equal steps and step i reads bin i directly. The zoom value
        // is computed only to skip steps that fall outside the channel's sampled range.
        int nBins = 256;

        int nWidth = this.Width;
        int nHeight = this.Height;
        double dWidth = (double)this.Width;
        double dHeight = (double)this.Height;

        double dHeightToUse = dHeight - dMarginHeight;

        double dZoomRangeR = dZoomMaxR - dZoomMinR;
        double dZoomRangeG = dZoomMaxG - dZoomMinG;
        double dZoomRangeB = dZoomMaxB - dZoomMinB;

        Pen pen = new Pen(Color.Black);
        Pen penR = new Pen(Color.Red);
        Pen penG = new Pen(Color.Green);
        Pen penB = new Pen(Color.Blue);
        Brush brushR = new SolidBrush(Color.Red);
        Brush brushG = new SolidBrush(Color.Green);
        Brush brushB = new SolidBrush(Color.Blue);
        Pen pseudoBarPen = new Pen(Color.Gray);
        pseudoBarPen.DashStyle = DashStyle.Dash;
        pseudoBarPen.DashPattern = new float[] { 10, 10 };
        Pen pseudoBarPenWhite = new Pen(Color.Gray);
        pseudoBarPenWhite.DashStyle = DashStyle.Dash;
        pseudoBarPenWhite.DashPattern = new float[] { 1, 9, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };
        // Point is a value type, so each channel's end point starts as a separate copy and each
        // polyline continues from its own last point.
        Point pStart = new Point(0, nHeight - 1);
        Point pEnd = new Point(0, nHeight - 1);
        Point pStartR = new Point(0, nHeight - 1);
        Point pEndR = pStartR;
        Point pStartG = new Point(0, nHeight - 1);
        Point pEndG = pStartG;
        Point pStartB = new Point(0, nHeight - 1);
        Point pEndB = pStartB;

        int nPreviousBin = -1;

        int nPreviousHeightR = 0;
        int nPreviousHeightG = 0;
        int nPreviousHeightB = 0;

        penR.Width = 2;
        penG.Width = 2;
        penB.Width = 2;

        for (int i = 0; i < nBins; i++)
        {
            // For example, with a width of 512, step 128 sits at x = 256.
            double dXPosition = (double)i / (double)nBins;

            int nBinIndex = i;
            int nHeightR = 0;
            int nHeightG = 0;
            int nHeightB = 0;

            if (bRed)
            {
                double dValue = dZoomMinR + dXPosition * dZoomRangeR;

                if (dValue < dMinR || dMaxR < dValue)
                    continue;

                if (nBinIndex >= nBins)
                    nBinIndex = nBins - 1;

                if (nBinIndex == nPreviousBin)
                    nHeightR = nPreviousHeightR;
                else
                {
                    // Bin height is scaled against the channel's tallest bin, capped at 1, and
                    // uses only the area below the margin. For example, a count of 300 against a
                    // tallest bin of 600 with 180 usable pixels gives 90 px, so y = nHeight - 1 -
                    // 90.
                    double dBinHeight = histR.BinCounts[nBinIndex] / dHeighestR;
                    if (dBinHeight > 1.0)
                        dBinHeight = 1.0;
                    nHeightR = (int)Math.Floor(dHeightToUse * dBinHeight);
                }

                pEndR.X = (int)Math.Floor(dXPosition * dWidth);
                pEndR.Y = nHeight - 1 - nHeightR;
                // Each segment joins the previous point to this one, building the curve left to
                // right.
                g.DrawLine(penR, pStartR, pEndR);
                pStartR = pEndR;
            }

            if (bGreen)
            {
                double dValue = dZoomMinG + dXPosition * dZoomRangeG;
                
                if (dValue < dMinG || dMaxG < dValue)
                    continue;

                if (nBinIndex >= nBins)
                    nBinIndex = nBins - 1;

                if (nBinIndex == nPreviousBin)
                    nHeightG = nPreviousHeightG;
                else
                {
                    double dBinHeight = histG.BinCounts[nBinIndex] / dHeighestG;
                    if (dBinHeight > 1.0)
                        dBinHeight = 1.0;
                    nHeightG = (int)Math.Floor(dHeightToUse * dBinHeight);
                }

                pEndG.X = (int)Math.Floor(dXPosition * dWidth);
                pEndG.Y = nHeight - 1 - nHeightG;
                g.DrawLine(penG, pStartG, pEndG);
                pStartG = pEndG;
            }

            if (bBlue)
            {
                double dValue = dZoomMinB + dXPosition * dZoomRangeB;
                
                if (dValue < dMinB || dMaxB < dValue)
                    continue;

                if (nBinIndex >= nBins)
                    nBinIndex = nBins - 1;

                if (nBinIndex == nPreviousBin)
                    nHeightB = nPreviousHeightB;
                else
                {
                    double dBinHeight = histB.BinCounts[nBinIndex] / dHeighestB;
                    if (dBinHeight > 1.0)
                        dBinHeight = 1.0;
                    nHeightB = (int)Math.Floor(dHeightToUse * dBinHeight);
                }

                pEndB.X = (int)Math.Floor(dXPosition * dWidth);
                pEndB.Y = nHeight - 1 - nHeightB;
                g.DrawLine(penB, pStartB, pEndB);
                pStartB = pEndB;
            }

            nPreviousBin = nBinIndex;   
            nPreviousHeightR = nHeightR;
            nPreviousHeightG = nHeightG;
            nPreviousHeightB = nHeightB;
        }

        // draw the handles if any
        if (bRed)
        {
            HistogramChartHandle hl = _handleLowR;
            // Handle position is (value - zoomMin) / zoomRange times the width; for example, a
            // window of 0..255 at width 510 puts a value of 51 at x = 102. The low handle sits on
            // the bottom edge and the high handle at the top of the plot area, joined by a line
            // with 11-pixel squares at both ends.
            double dPosition = (hl._dValue - dZoomMinR) / dZoomRangeR;
            pStart.X = (int)Math.Floor(dWidth * dPosition);
            pStart.Y = nHeight;
            HistogramChartHandle hh = _handleHighR;
            double dPosition2 = (hh._dValue - dZoomMinR) / dZoomRangeR;
            pEnd.X = (int)Math.Floor(dWidth * dPosition2);
            pEnd.Y = nMarginHeight;
            g.DrawLine(pen, pStart, pEnd);
            float size = 11;
            double dhalf = (double)size / 2.0;
            float fhalf = (float)dhalf;
            g.FillRectangle(brushR, pStart.X - fhalf, pStart.Y - fhalf, size, size);
            g.FillRectangle(brushR, pEnd.X - fhalf, pEnd.Y - fhalf, size, size);
        }
        if (bGreen)
        {
            HistogramChartHandle hl = _handleLowG;
            double dPosition = (hl._dValue - dZoomMinG) / dZoomRangeG;
            pStart.X = (int)Math.Floor(dWidth * dPosition);
            pStart.Y = nHeight;
            HistogramChartHandle hh = _handleHighG;
            double dPosition2 = (hh._dValue - dZoomMinG) / dZoomRangeG;
            pEnd.X = (int)Math.Floor(dWidth * dPosition2);
            pEnd.Y = nMarginHeight;
            g.DrawLine(pen, pStart, pEnd);
            float size = 11;
            double dhalf = (double)size / 2.0;
            float fhalf = (float)dhalf;
            g.FillRectangle(brushG, pStart.X - fhalf, pStart.Y - fhalf, size, size);
            g.FillRectangle(brushG, pEnd.X - fhalf, pEnd.Y - fhalf, size, size);
        }
        if (bBlue)
        {
            HistogramChartHandle hl = _handleLowB;
            double dPosition = (hl._dValue - dZoomMinB) / dZoomRangeB;
            pStart.X = (int)Math.Floor(dWidth * dPosition);
            pStart.Y = nHeight;
            HistogramChartHandle hh = _handleHighB;
            double dPosition2 = (hh._dValue - dZoomMinB) / dZoomRangeB;
            pEnd.X = (int)Math.Floor(dWidth * dPosition2);
            pEnd.Y = nMarginHeight;
            g.DrawLine(pen, pStart, pEnd);
            float size = 11;
            double dhalf = (double)size / 2.0;
            float fhalf = (float)dhalf;
            g.FillRectangle(brushB, pStart.X - fhalf, pStart.Y - fhalf, size, size);
            g.FillRectangle(brushB, pEnd.X - fhalf, pEnd.Y - fhalf, size, size);
        }

        // The readout strip is painted last so it overlays the top of the curves; it names the
        // channel of the handle being dragged.
        Position_Paint(_nMouseX, _handleRGB, g);

        // Brushes and pens are GDI resources created on every paint, so each is disposed before
        // returning.
        brushR.Dispose();
        brushG.Dispose();
        brushB.Dispose();

        penR.Dispose();
        penG.Dispose();
        penB.Dispose();

        pen.Dispose();
        pseudoBarPen.Dispose();
        pseudoBarPenWhite.Dispose();
    }
    /// <summary>
    /// Draws one vertical bar per pixel column from the 256-bin histogram, coloured from
    /// _listColor, followed by the handles and the readout.
    /// </summary>
    private void Histogram_PaintPseudo(object sender, PaintEventArgs e)
    {
        Graphics g = e.Graphics;

        if (_model == null || _model._bandInfo == null)
            return;

        // Without a colour bar, every bar is drawn in black.
        bool bGotColourBar = false;
        if (_model._colorBar != null)
            bGotColourBar = true;

        Galrono.Histogram hist = _model._bandInfo._histFull256;

        if (_bModelValid == false || hist == null)
        {
            Font font = new Font("Arial", 10);
            Brush brush = new SolidBrush(System.Drawing.Color.Black);
            if (_bModelValid == false)
                g.DrawString(_sModelError, font, brush, 20, 20);
            else if (hist == null)
                g.DrawString("No Histogram Available", font, brush, 20, 20);
            brush.Dispose();
            font.Dispose();
            return;
        }

        // Heights start scaled to the tallest 256-bin bin.
        double dHeighest = _dHeighestBin256;
        double dMinFull = hist._dSampledMin;
        double dMaxFull = hist._dSampledMax;
        double dRangeFull = dMaxFull - dMinFull;
        int nBinCount = hist.NumBins;
        double dRange = nBinCount;


        // When bin 0 is taller than every other bin, the scale drops to the tallest of the
        // remaining bins, so one spike at the low end does not flatten the rest; bin 0 is then
        // capped at full height. For example, counts [5000, 200, 400] scale against 400.
        bool bTest = true;
        if (bTest)
        {
            double dBin = hist.BinCounts[0];
            double dMax = 0.0;
            int i;
            for (i = 1; i < nBinCount; i++)
            {
                double dth = hist.BinCounts[i];
                if (dth > dMax)
                    dMax = dth;
            }
            if (dBin > dMax)
                dHeighest = dMax;
        }

        int nWidth = this.Width;
        int nHeight = this.Height;
        double dWidth = (double)this.Width;
        double dHeight = (double)this.Height;

        double dHeightToUse = dHeight - dMarginHeight;

        double dZoomRange = dZoomMax - dZoomMin;

        Pen pen = new Pen(Color.Black);
        Pen pseudoBarPen = new Pen(Color.Gray);
        pseudoBarPen.DashStyle = DashStyle.Dash;
        pseudoBarPen.DashPattern = new float[] { 10, 10 };
        Pen pseudoBarPen2 = new Pen(Color.Gray);
        pseudoBarPen2.DashStyle = DashStyle.Dash;
        // Two dash patterns are alternated across 10-column groups to draw transparent or clipped
        // bins as a broken grey fill.
        pseudoBarPen2.DashPattern = new float[] { 1,9, 10,10,10,10,10,10,10,10,10,10,10,10,10,10 }; // short - long 
       
        Point pStart = new Point(0, nHeight - 1);
        Point pEnd = new Point(0, nHeight - 1);
        int nPreviousBinIndex=-1;
        int nPreviousHeight=0;
        // Clipping applies only in the stretch modes and only when the model asks for it.
        bool bClip = (  _model._nDisplayType == MetaHolder.DISPLAY_TYPE_LINEAR || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_AUTOCLIP || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_HISTOGRAM) && _model._bClip;
        // Each column maps to a value through the zoom window and then to a bin of the 256-bin
        // histogram; columns whose value falls outside the sampled range stay empty. For example,
        // with a window of 0..100 equal to the sampled range and a width of 400, column 200 is
        // value 50, position 0.5 and bin 128.
        for (int i = 0; i < nWidth; i++)
        {
            double dXPosition = (double)i / dWidth;
            double dValue = dZoomMin + dXPosition * dZoomRange;
            if (dValue >= dMinFull && dValue <= dMaxFull)
            {

                double dFullPosition = (dValue - dMinFull) / dRangeFull;

                int nBinIndex = (int)(Math.Floor(dRange * dFullPosition));

                // A value exactly at the sampled maximum gives an index of nBinCount, so it is
                // pulled back to the last bin.
                if (nBinIndex >= nBinCount)
                    nBinIndex = nBinCount - 1;

                bool bInClipRange = true;
                if (bClip)
                { 
                    // When clipping, columns outside the low and high handle values are drawn
                    // dashed whatever their colour.
                    bInClipRange = _model._dMinCellValueToColour <= dValue && dValue <= _model._dMaxCellValueToColour;
                }


                int nBarHeight = 0;
                // When zoomed in, neighbouring columns share a bin and reuse its height instead of
                // recomputing it.
                if (nBinIndex == nPreviousBinIndex)
                    nBarHeight = nPreviousHeight;
                else
                {
                    double dBarHeight = hist.BinCounts[nBinIndex] / dHeighest;
                    if (dBarHeight > 1.0)
                        dBarHeight = 1.0;
                    nBarHeight = (int)(Math.Floor(dHeightToUse * dBarHeight));
                }

                pStart.X = pEnd.X = i;
                pEnd.Y = nHeight - 1 - nBarHeight;

                if (bGotColourBar)
                {
                    // The colour is looked up by bin index, and alpha 0 in the table marks the bar
                    // as dashed.
                    pen.Color =_listColor[nBinIndex];
                    bool bWhite = _listColor[nBinIndex].A==0;
                    if (bClip)
                    {
                        if (bInClipRange == false)
                            bWhite = true;
                    }
                    if (bWhite == false)
                        g.DrawLine(pen, pStart, pEnd);
                    else
                    {
                        // Integer division groups columns into tens: columns 0-9 use the first
                        // pattern, 10-19 the second, and so on.
                        bool bEvenGroup = (i / 10) % 2 == 0;
                        if (bEvenGroup)
                            g.DrawLine(pseudoBarPen, pStart, pEnd);
                        else
                            g.DrawLine(pseudoBarPen2, pStart, pEnd);
                    }
                }
                else
                {
                    pen.Color = Color.Black;
                    g.DrawLine(pen, pStart, pEnd);
                }

                nPreviousBinIndex = nBinIndex;
                nPreviousHeight = nBarHeight;
            }
        }

        pen.Color = Color.Black;

        if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_LINEAR || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_AUTOCLIP || _model._nDisplayType == MetaHolder.DISPLAY_TYPE_HISTOGRAM)
        {
            // Stretch modes draw a slanted line from the low handle (index 0) at the bottom edge
            // to the high handle (index 1) at the top of the plot area, matching how FindHandle
            // splits the control into halves.
            HistogramChartHandle hl = _listHandle[0];
            double dPosition = (hl._dValue - dZoomMin) / dZoomRange;
            pStart.X = (int)Math.Floor(dWidth * dPosition);
            pStart.Y = nHeight;
            HistogramChartHandle hh = _listHandle[1];
            double dPosition2 = (hh._dValue - dZoomMin) / dZoomRange;
            pEnd.X = (int)Math.Floor(dWidth * dPosition2);
            pEnd.Y = nMarginHeight;
            g.DrawLine(pen, pStart, pEnd);
            float size = 11;
            double dhalf = (double)size / 2.0;
            float fhalf = (float)dhalf;
            Brush brush = new SolidBrush(Color.Black);
            g.FillRectangle(brush, pStart.X - fhalf, pStart.Y - fhalf, size,size);
            g.FillRectangle(brush, pEnd.X - fhalf, pEnd.Y - fhalf, size,size);
            brush.Dispose();
        }
        else
        {
            // draw user breaks
            int countHandles = _listHandle.Count;
            // Break modes draw each break as a vertical line from the bottom edge up to the
            // margin.
            for (int i = 0; i < countHandles; i++)
            {
                HistogramChartHandle hl = _listHandle[i];
                double dPosition = (hl._dValue - dZoomMin) / dZoomRange;
                pStart.X = (int)Math.Floor(dWidth * dPosition);
                pStart.Y = nHeight;
                pEnd.X = pStart.X;
                pEnd.Y = nMarginHeight - 0; 
                g.DrawLine(pen, pStart, pEnd);
            }
        }

        // No handle is passed, so the readout shows the value, percent and percentile under the
        // mouse.
        Position_Paint(_nMouseX, null, g);

        pen.Dispose();
        pseudoBarPen.Dispose();
        pseudoBarPen2.Dispose();
    }
    /// <summary>
    /// Returns the handle nearest the pixel among the candidates this mode allows, or null when
    /// none qualifies. As a side effect it sets _handlePrev and _handleNext to the winner's
    /// neighbours; both are cleared first, so a miss leaves neither set.
    /// </summary>
    private HistogramChartHandle FindHandle(int nPixelX, int nPixelY, bool bRightwardNearest)
    {
        double dPosition = (double)nPixelX / (double)this.Width;

        // used to find a handle we are mouse nearby
        double dWidth = (double)this.Width;
        double dZoomRange = dZoomMax - dZoomMin;
        bool bStretch = _model.isStretch();

        // The upper half of the control picks high handles and the lower half picks low handles,
        // matching the slanted handle lines.
        bool bUpperHistogram = (nPixelY < this.Height/2);

        bool bRGB = (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB);

        _handlePrev = null;
        _handleNext = null;

        int nCount = _listHandle.Count;

        HistogramChartHandle handleFound = null;
        int nMinDiff = 100000;
        for (int i = 0; i < nCount; i++)
        {
            HistogramChartHandle handle = _listHandle[i];
            double dValue = handle._dValue;
            int nDiff = 0;
            bool bFound = false;

            if (bStretch)
            {
                // In stretch modes the low handle is tested only in the lower half and the high
                // handle only in the upper half. For example, with width 400, a window of 0..100
                // and the low handle at 25 (pixel 100), a lower-half click at x = 105 is 5 px
                // away, which is under the tolerance, so it hits.
                int nPixelXValue = (int)Math.Floor(dWidth * (dValue - dZoomMin) / dZoomRange);

                if ((bUpperHistogram == false && i == 0) || (bUpperHistogram && i == 1))
                {
                    nDiff = Math.Abs(nPixelXValue - nPixelX);
                    bFound = nDiff < _selectTolerance;
                }
            }
            else if (bRGB)
            {

                bool bred = _model._nBandRed > 0 && _model._bandInfoR != null;
                bool bgreen = _model._nBandGreen > 0 && _model._bandInfoG != null;
                bool bblue = _model._nBandBlue > 0 && _model._bandInfoB != null;


                // In RGB mode, even list positions are lows and odd positions are highs, so the
                // mouse's half of the control decides which of each pair can be hit.
                if ((bUpperHistogram == false && i % 2 == 0) || (bUpperHistogram && i % 2 == 1))
                {
                    // min max depends on the colour being tested
                    if (bred)
                    {
                        // Each handle's pixel position is measured in its own channel's zoom
                        // window.
                        if (handle == _handleLowR || handle == _handleHighR)
                        {
                            dZoomMin = dZoomMinR;
                            dZoomRange = dZoomMaxR - dZoomMinR;
                        }
                    }
                    if (bgreen)
                    {
                        if (handle == _handleLowG || handle == _handleHighG)
                        {
                            dZoomMin = dZoomMinG;
                            dZoomRange = dZoomMaxG - dZoomMinG;
                        }
                    }
                    if (bblue)
                    {
                        if (handle == _handleLowB || handle == _handleHighB)
                        {
                            dZoomMin = dZoomMinB;
                            dZoomRange = dZoomMaxB - dZoomMinB;
                        }
                    }

                    int nPixelXValue = (int)Math.Floor(dWidth * (dValue - dZoomMin) / dZoomRange);

                    nDiff = Math.Abs(nPixelXValue - nPixelX);
                    bFound = nDiff < _selectTolerance;
                }
            }
            else
            {
                // Other modes match any handle within the pixel tolerance on either side.
                if (!bRightwardNearest)
                {
                    int nPixelXValue = (int)Math.Floor(dWidth * (dValue - dZoomMin) / dZoomRange);

                    nDiff = Math.Abs(nPixelXValue - nPixelX);

                    bFound = nDiff < _selectTolerance;
                }
                else
                {
                    // Rightward mode takes the nearest handle at or to the right of the mouse,
                    // which is the break ending the segment that was clicked. For example, breaks
                    // at pixels 50, 120 and 300 with a click at 100 give differences -50, 20 and
                    // 200, so the handle at 120 wins.
                    int nPixelXValue = (int)Math.Floor(dWidth * (dValue - dZoomMin) / dZoomRange);

                    nDiff = nPixelXValue - nPixelX;
                    bFound = nDiff >= 0;
                
                }
            
            }
            if (bFound)
            {
                // Only a strictly smaller distance replaces the current winner, so on a tie the
                // earlier handle in the list is kept.
                if (nDiff < nMinDiff)
                {
                    handleFound = handle;
                    nMinDiff = nDiff;

                    if (bRGB)
                    {
                        // for rgb handles have just one direction 
                        switch (i)
                        {
                            case 0:
                                {
                                    _handlePrev = null;
                                    _handleNext = _listHandle[1];
                                }
                                break;
                            case 1:
                                {
                                    _handlePrev = _listHandle[0];
                                    _handleNext = null;
                                }
                                break;
                            case 2:
                                {
                                    _handlePrev = null;
                                    _handleNext = _listHandle[3];
                                }
                                break;
                            case 3:
                                {
                                    _handlePrev = _listHandle[2];
                                    _handleNext = null;
                                }
                                break;
                            case 4:
                                {
                                    _handlePrev = null;
                                    _handleNext = _listHandle[5];
                                }
                                break;
                            case 5:
                                {
                                    _handlePrev = _listHandle[4];
                                    _handleNext = null;
                                }
                                break;
                        }
                    }
                    else
                    {
                        // For breaks and stretch handles the neighbours are the adjacent list
                        // entries, which limits a drag to the gap between them.
                        if (i > 0)
                            _handlePrev = _listHandle[i - 1];
                        if (i < nCount - 1)
                            _handleNext = _listHandle[i + 1];
                    }
                }
            }
        }

        return handleFound;
    }
    /// <summary>
    /// A left-button press starts a drag on a nearby handle; a right-button press in break modes
    /// opens a colour picker for the segment at or left of the next break.
    /// </summary>
    private void Histogram_MouseDown(object sender, MouseEventArgs e)
    {
        nMouseDownX = e.X;
        nMouseDownY = e.Y;

        // Single-band modes need the full histogram before any interaction; RGB mode relies on the
        // per-channel histograms instead.
        bool bHaveHistogram = (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB || _bHaveHistFull);
        if (bHaveHistogram == false)
            return;

        // Any open colour picker is closed first, so only one popup exists at a time.
        if (colorSelector != null)
        {
            colorSelector.Dispose();
            colorSelector = null;
        }

        if (e.Button == MouseButtons.Left)
        {
            // get the selected histogram range
            HistogramChartHandle handle = FindHandle(e.X, e.Y,false);
            if (handle != null)
            {
                _selecting = true;
                _handleSelect = handle;
                // Capturing the mouse keeps move and up events arriving while the drag leaves the
                // control.
                this.Capture = true;
                this.Cursor = Cursors.SizeWE;

                bool bRGB = (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB);
                if (bRGB)
                {
                    // Recorded so the next repaint shows this handle's channel in the readout.
                    _handleRGB = handle;
                }
            }
        }
        else if (e.Button == MouseButtons.Right)
        {
            if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB)
                return;

            // bring up the colour selection window for user breaks 
            bool bBreaks = _model.isBreaks();
            if (bBreaks)
            {
                // The rightward search picks the break to the right of the click, so the click
                // selects the segment that break ends.
                HistogramChartHandle handle = FindHandle(e.X, e.Y, true);
                if (handle != null)
                {
                    _handleColor = handle;
                    System.Drawing.Color color = handle._color;
                    bool bTransparent = handle.bTransparent;
                    bool bAutomatic = handle.bAutomatic;
                    System.Drawing.Point pt = this.Parent.PointToScreen(new System.Drawing.Point(e.X, e.Y));
                    colorSelector = new ColorSelector(pt, color, bTransparent, bAutomatic);
                    // The picker reports its choice through ColorSelected, which applies it to the
                    // MetaRange matching _handleColor.
                    colorSelector.ColorSelected += new ColorSelector.ColorSelectorEventHandler(ColorSelected);
                    colorSelector.Show();
                }
            }
        }
    }
    /// <summary>
    /// Updates the hover cursor and readout, and while dragging moves the selected handle's value
    /// and repaints. The model itself is changed only on mouse up.
    /// </summary>
    private void Histogram_MouseMove(object sender, MouseEventArgs e)
    {
        // A coordinate of -1 is treated as the pointer being off the control, which blanks the
        // readout.
        if (e.X == -1 || e.Y == -1)
        {
            _nMouseX = -1;
            return;
        }

        _nMouseX = e.X;
        int nWidth = this.Width;
        int nHeight = this.Height;
        double dWidth = (double)this.Width;
        double dHeight = (double)this.Height;
        int nX = e.X;
        double dPosition = (double)e.X / (double)this.Width;

        bool bStretch = _model.isStretch();
        bool bBreaks = _model.isBreaks();
        bool bRGB = (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB);

        // RGB path: the mouse x is turned into a value in each channel's window and clamped to
        // that channel's sampled range.
        if (bRGB)
        {
            bool bRed = _model._nBandRed > 0 && _model._bandInfoR != null;
            bool bGreen = _model._nBandGreen > 0 && _model._bandInfoG != null;
            bool bBlue = _model._nBandBlue > 0 && _model._bandInfoB != null;
            if (bRed == false && bGreen == false && bBlue == false)
                return;

            Galrono.Histogram histR = null;
            Galrono.Histogram histG = null;
            Galrono.Histogram histB = null;

            if (bRed)
            {
                histR = _model._bandInfoR._histFull256;
            }
            if (bGreen)
            {
                histG = _model._bandInfoG._histFull256;
            }
            if (bBlue)
            {
                histB = _model._bandInfoB._histFull256;
            }

            // Skips any work when the model is invalid or a present channel lacks its histogram,
            // mirroring the RGB paint check.
            if (_bModelValid == false || (bRed == true && histR == null || (bGreen == true && histG == null || bBlue == true && histB == null)))
            {
                return;
            }

            double dMinR = bRed ? histR._dSampledMin : 0.0;
            double dMaxR = bRed ? histR._dSampledMax : 0.0;
            double dHeighestR = bRed ? histR.GetMaxHeight() : 0.0;

            double dMinG = bGreen ? histG._dSampledMin : 0.0;
            double dMaxG = bGreen ? histG._dSampledMax : 0.0;
            double dHeighestG = bGreen ? histG.GetMaxHeight() : 0.0;

            double dMinB = bBlue ? histB._dSampledMin : 0.0;
            double dMaxB = bBlue ? histB._dSampledMax : 0.0;
            double dHeighestB = bBlue ? histB.GetMaxHeight() : 0.0;

            int nBins = 256;

            double dZoomRangeR = dZoomMaxR - dZoomMinR;
            double dZoomRangeG = dZoomMaxG - dZoomMinG;
            double dZoomRangeB = dZoomMaxB - dZoomMinB;

            double dValueR = dZoomMinR + dPosition * dZoomRangeR;
            double dValueG = dZoomMinG + dPosition * dZoomRangeG;
            double dValueB = dZoomMinB + dPosition * dZoomRangeB;

            // check value is within bounds
            if (dValueR < dMinR)
                dValueR = dMinR;
            if (dValueR > dMaxR)
                dValueR = dMaxR;

            if (dValueG < dMinG)
                dValueG = dMinG;
            if (dValueG > dMaxG)
                dValueG = dMaxG;

            if (dValueB < dMinB)
                dValueB = dMinB;
            if (dValueB > dMaxB)
                dValueB = dMaxB;

            double dValue = 0.0;
            double dTolerance = 0.0;

            // set the cursor and return if we are not currently selecting 
            if (_selecting == false)
            {
                // check if mouse near a handle and display correct cursor
                HistogramChartHandle hcnr = FindHandle(e.X, e.Y, false);
                if (hcnr != null)
                    this.Cursor = Cursors.SizeWE;
                else
                    this.Cursor = Cursors.Arrow;

                Graphics gnr = this.CreateGraphics();
                Position_Paint(_nMouseX, hcnr, gnr);
                gnr.Dispose();
                return;
            }

            // move the selected handle

            if (_selecting && _handleSelect != null)
            {
                // adjust Value to be between min max
                // and not more the next and prev 

                if (_handleSelect == _handleLowR || _handleSelect == _handleHighR)
                {
                    dValue = dValueR;
                    dTolerance = dZoomRangeR / 1000.0;
                }
                else if (_handleSelect == _handleLowG || _handleSelect == _handleHighG)
                {
                    dValue = dValueG;
                    dTolerance = dZoomRangeG / 1000.0;
                }
                else if (_handleSelect == _handleLowB || _handleSelect == _handleHighB)
                {
                    dValue = dValueB;
                    dTolerance = dZoomRangeB / 1000.0;
                }

                if (_handlePrev != null)
                {
                    if (dValue <= _handlePrev._dValue)
                        dValue = _handlePrev._dValue + dTolerance;
                }
                if (_handleNext != null)
                {
                    if (dValue >= _handleNext._dValue)
                        dValue = _handleNext._dValue - dTolerance;
                }

                // Only the handle's value changes; Invalidate repaints the curves and handles in
                // their new place.
                _handleSelect._dValue = dValue;

                this.Invalidate();
            }

        }
        else
        {
            // used for drawing and testing mouse and histogram handles 
            if (_bHaveHistFull == false)
                return;

            double dMin = _model._bandInfo._histFull._dSampledMin;
            double dMax = _model._bandInfo._histFull._dSampledMax;

            double dZoomRange = dZoomMax - dZoomMin;

            // An empty or inverted zoom window cannot map pixels to values, so nothing is done.
            if (dZoomRange <= 0.0)
                return;

            double dValue = dZoomMin + dPosition * dZoomRange;
            double dTolerance = dZoomRange * 0.001;

            if (dValue < dMin)
                dValue = dMin;
            if (dValue > dMax)
                dValue = dMax;

            // set the cursor and return if we are not currently selecting 
            if (_selecting == false)
            {
                // check if mouse near a handle and display correct cursor
                HistogramChartHandle hcnr = FindHandle(e.X, e.Y, false);
                if (hcnr != null)
                    this.Cursor = Cursors.SizeWE;
                else
                    this.Cursor = Cursors.Arrow;

                Graphics gnr = this.CreateGraphics();
                Position_Paint(_nMouseX, hcnr, gnr);
                gnr.Dispose();
                return;
            }

            // move the selected handle

            if (_selecting && _handleSelect != null)
            {
                // adjust Value to be between min max
                // and not more the next and prev if this is a stretch
                // and not more than next if this is a user take breaks
                if (_handlePrev != null)
                {
                    if (dValue <= _handlePrev._dValue)
                    {
                        if (bStretch)
                        {
                            dValue = _handlePrev._dValue + dTolerance;
                        }
                        else if (bBreaks)
                        {
                            dValue = _handlePrev._dValue;
                        }
                    }
                }
                if (_handleNext != null)
                {
                    if (dValue >= _handleNext._dValue)
                    {
                        if (bStretch)
                        {
                            dValue = _handleNext._dValue - dTolerance;
                        }
                        else if (bBreaks)
                        {
                            dValue = _handleNext._dValue;
                        }
                    }
                }

                _handleSelect._dValue = dValue;

                this.Invalidate();
            }
        }

    }
    /// <summary>
    /// Clears the top margin strip to white and writes the readout for the given mouse x; with x
    /// below zero the strip stays blank.
    /// </summary>
    private void Position_Paint(int nMouseX, HistogramChartHandle handle, Graphics g)
    {
        Brush brushWhite = new SolidBrush(Color.White);
        g.FillRectangle(brushWhite, 1, 1, this.Width - 1, nMarginHeight - 1);

        brushWhite.Dispose();

        if (nMouseX < 0)
            return;

        double dPosition = (double)nMouseX / (double)this.Width;

        if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB)
        {

            bool bRed = _model._nBandRed > 0 && _model._bandInfoR != null;
            bool bGreen = _model._nBandGreen > 0 && _model._bandInfoG != null;
            bool bBlue = _model._nBandBlue > 0 && _model._bandInfoB != null;
            if (bRed == false && bGreen == false && bBlue == false)
                return;

            Galrono.Histogram histR = null;
            Galrono.Histogram histG = null;
            Galrono.Histogram histB = null;

            if (bRed)
            {
                histR = _model._bandInfoR._histFull256;
            }
            if (bGreen)
            {
                histG = _model._bandInfoG._histFull256;
            }
            if (bBlue)
            {
                histB = _model._bandInfoB._histFull256;
            }

            double dMinR = bRed ? histR._dSampledMin : 0.0;
            double dMaxR = bRed ? histR._dSampledMax : 0.0;
            double dRangeR = bRed ? dMaxR - dMinR : 0.0;
            double dHeighestR = bRed ? histR.GetMaxHeight() : 0.0;

            double dMinG = bGreen ? histG._dSampledMin : 0.0;
            double dMaxG = bGreen ? histG._dSampledMax : 0.0;
            double dRangeG = bGreen ? dMaxG - dMinG : 0.0;
            double dHeighestG = bGreen ? histG.GetMaxHeight() : 0.0;

            double dMinB = bBlue ? histB._dSampledMin : 0.0;
            double dMaxB = bBlue ? histB._dSampledMax : 0.0;
            double dRangeB = bBlue ? dMaxB - dMinB : 0.0;
            double dHeighestB = bBlue ? histB.GetMaxHeight() : 0.0;

            int nBins = 256;

            double dZoomRangeR = dZoomMaxR - dZoomMinR;
            double dZoomRangeG = dZoomMaxG - dZoomMinG;
            double dZoomRangeB = dZoomMaxB - dZoomMinB;

            double dValueR = dZoomMinR + dPosition * dZoomRangeR;
            double dValueG = dZoomMinG + dPosition * dZoomRangeG;
            double dValueB = dZoomMinB + dPosition * dZoomRangeB;

            // check value is within bounds
            if (dValueR < dMinR)
                dValueR = dMinR;
            if (dValueR > dMaxR)
                dValueR = dMaxR;

            if (dValueG < dMinG)
                dValueG = dMinG;
            if (dValueG > dMaxG)
                dValueG = dMaxG;

            if (dValueB < dMinB)
                dValueB = dMinB;
            if (dValueB > dMaxB)
                dValueB = dMaxB;

            // Percent is the position within the channel's sampled range, and a zero range gives
            // 0. For example, sampled 0..200 with a value of 50 gives 25.00.
            double dPercentR = (dRangeR <= 0.0) ? 0.0 : 100.0 * (dValueR - dMinR) / dRangeR;
            double dPercentG = (dRangeG <= 0.0) ? 0.0 : 100.0 * (dValueG - dMinG) / dRangeG;
            double dPercentB = (dRangeB <= 0.0) ? 0.0 : 100.0 * (dValueB - dMinB) / dRangeB;

            string sFormat = "0.00";
            string sValue = "";
            string sPercentR = "";
            string sPercentG = "";
            string sPercentB = "";

            Brush brush = new SolidBrush(Color.Black);

            // In RGB mode text appears only when a handle is given (hovered or dragged), in that
            // channel's colour; otherwise an empty string is drawn. The text for every channel
            // ends up in sPercentG, which is what gets drawn.
            if (handle != null)
            {
                if (handle == _handleLowR || handle == _handleHighR)
                {
                    sValue = dValueR.ToString(_model._precisionMask);
                    sPercentR = dPercentR.ToString(sFormat);
                    sPercentG = String.Format("{0}   {1}%", sValue, sPercentR);
                    brush = new SolidBrush(System.Drawing.Color.Red);
                }
                else if (handle == _handleLowG || handle == _handleHighG)
                {
                    sValue = dValueG.ToString(_model._precisionMask);
                    sPercentG = dPercentG.ToString(sFormat);
                    sPercentG = String.Format("{0}   {1}%", sValue, sPercentG);
                    brush = new SolidBrush(System.Drawing.Color.Green);
                }
                else if (handle == _handleLowB || handle == _handleHighB)
                {
                    sValue = dValueB.ToString(_model._precisionMask);
                    sPercentB = dPercentB.ToString(sFormat);
                    sPercentG = String.Format("{0}   {1}%", sValue, sPercentB);
                    brush = new SolidBrush(System.Drawing.Color.Blue);
                }
            }

            Font font = new Font("Arial", 10);
            g.DrawString(sPercentG, font, brush, 2, 2);

            brush.Dispose();
            font.Dispose();

        }
        else
        { 
            // Single-band readout: the value under the mouse is clamped to the sampled range and
            // converted by the model to a percentage and percentile, then shown as "value   p%
            // q%ile" using the model's precision mask.
            double dMin = _model._bandInfo._histFull._dSampledMin;
            double dMax = _model._bandInfo._histFull._dSampledMax;

            double dZoomRange = dZoomMax - dZoomMin;
            if (dZoomRange <= 0.0)
                return;
            double dValue = dZoomMin + dPosition * dZoomRange;

            // check value is within bounds
            if (dValue < dMin)
                dValue = dMin;
            if (dValue > dMax)
                dValue = dMax;

            double dPercent = 0.0;
            double dPercentile = 0.0;

            _model.ValueToOther(dValue, out dPercent, out dPercentile);

            string sFormat = "0.00";
            string sValue = dValue.ToString(_model._precisionMask);
            string sPercent = dPercent.ToString(sFormat);
            string sPercentile = dPercentile.ToString(sFormat);
            string sPercentAndPercentile = String.Format("{0}   {1}%   {2}%ile", sValue, sPercent, sPercentile);

            Font font = new Font("Arial", 10);
            Brush brush = new SolidBrush(System.Drawing.Color.Black);

            g.DrawString(sPercentAndPercentile, font, brush, 2, 2);

            brush.Dispose();

            font.Dispose();
        }
    }
    /// <summary>
    /// Ends a drag by recomputing the final value from the release position, clamping it as
    /// MouseMove does, and storing it in the model. It then resets the drag state in every mode.
    /// </summary>
    private void Histogram_MouseUp(object sender, MouseEventArgs e)
    {
        bool bStretch = _model.isStretch();
        bool bBreaks = _model.isBreaks();
        bool bRGB = (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_RGB);

        double dPosition = (double)e.X / (double)this.Width;
        // Clearing this makes later repaints show no channel in the RGB readout.
        _handleRGB = null;


        if (bRGB)
        {
            bool bRed = _model._nBandRed > 0 && _model._bandInfoR != null;
            bool bGreen = _model._nBandGreen > 0 && _model._bandInfoG != null;
            bool bBlue = _model._nBandBlue > 0 && _model._bandInfoB != null;
            if (bRed == false && bGreen == false && bBlue == false)
                return;

            Galrono.Histogram histR = null;
            Galrono.Histogram histG = null;
            Galrono.Histogram histB = null;
            
            if (bRed)
            {
                histR = _model._bandInfoR._histFull256;
            }
            if (bGreen)
            {
                histG = _model._bandInfoG._histFull256;
            }
            if (bBlue)
            {
                histB = _model._bandInfoB._histFull256;
            }

            if (_bModelValid == false || (bRed == true && histR == null || (bGreen == true && histG == null || bBlue == true && histB == null)))
            {
                return;
            }

            double dMinR = bRed ? histR._dSampledMin : 0.0;
            double dMaxR = bRed ? histR._dSampledMax : 0.0;
            double dHeighestR = bRed ? histR.GetMaxHeight() : 0.0;

            double dMinG = bGreen ? histG._dSampledMin : 0.0;
            double dMaxG = bGreen ? histG._dSampledMax : 0.0;
            double dHeighestG = bGreen ? histG.GetMaxHeight() : 0.0;

            double dMinB = bBlue ? histB._dSampledMin : 0.0;
            double dMaxB = bBlue ? histB._dSampledMax : 0.0;
            double dHeighestB = bBlue ? histB.GetMaxHeight() : 0.0;

            int nBins = 256;

            double dZoomRangeR = dZoomMaxR - dZoomMinR;
            double dZoomRangeG = dZoomMaxG - dZoomMinG;
            double dZoomRangeB = dZoomMaxB - dZoomMinB;

            // mouse up happens only once so recalc the position here

            double dValueR = dZoomMinR + dPosition * dZoomRangeR;
            double dValueG = dZoomMinG + dPosition * dZoomRangeG;
            double dValueB = dZoomMinB + dPosition * dZoomRangeB;

            // check value is within bounds
            if (dValueR < dMinR)
                dValueR = dMinR;
            if (dValueR > dMaxR)
                dValueR = dMaxR;

            if (dValueG < dMinG)
                dValueG = dMinG;
            if (dValueG > dMaxG)
                dValueG = dMaxG;

            if (dValueB < dMinB)
                dValueB = dMinB;
            if (dValueB > dMaxB)
                dValueB = dMaxB;

            double dTolerance = 0.0;
            double dValue = 0.0;

            if (_handleSelect != null)
            {
                // adjust Value to be between min max
                // and not more the next and prev 

                if (_handleSelect == _handleLowR || _handleSelect == _handleHighR)
                {
                    dValue = dValueR;
                    dTolerance = dZoomRangeR / 1000.0;
                }
                else if (_handleSelect == _handleLowG || _handleSelect == _handleHighG)
                {
                    dValue = dValueG;
                    dTolerance = dZoomRangeG / 1000.0;
                }
                else if (_handleSelect == _handleLowB || _handleSelect == _handleHighB)
                {
                    dValue = dValueB;
                    dTolerance = dZoomRangeB / 1000.0;
                }

                if (_handlePrev != null)
                {
                    if (dValue <= _handlePrev._dValue)
                        dValue = _handlePrev._dValue + dTolerance;
                }
                if (_handleNext != null)
                {
                    if (dValue >= _handleNext._dValue)
                        dValue = _handleNext._dValue - dTolerance;
                }

                _handleSelect._dValue = dValue;

                // The handle's identity decides which of the model's six per-channel bounds
                // receives the value.
                if (_handleSelect == _handleLowR)
                {
                    _model._dColorMinValueRed = dValue;
                }
                else if (_handleSelect == _handleHighR)
                {
                    _model._dColorMaxValueRed = dValue;
                }
                else if (_handleSelect == _handleLowG)
                {
                    _model._dColorMinValueGreen = dValue;
                }
                else if (_handleSelect == _handleHighG)
                {
                    _model._dColorMaxValueGreen = dValue;
                }
                else if (_handleSelect == _handleLowB)
                {
                    _model._dColorMinValueBlue = dValue;
                }
                else if (_handleSelect == _handleHighB)
                {
                    _model._dColorMaxValueBlue = dValue;
                }

                this.Invalidate();
            }
   
        }
        else
        {
            // used for drawing and testing mouse and histogram handles 
            if (_bHaveHistFull == false)
                return;
      
            // Single-band path, which needs a usable zoom window to map the release x to a value.
            double dMin = _model._bandInfo._histFull._dSampledMin;
            double dMax = _model._bandInfo._histFull._dSampledMax;

            double dZoomRange = dZoomMax - dZoomMin;

            if (dZoomRange <= 0.0)
                return;

            // mouse up happens only once so recalc the position here

            double dValue = dZoomMin + dPosition * dZoomRange;

            bool bOutOfBounds = false;

            // check value is within bounds
            if (dValue < dMin)
                dValue = dMin;
            if (dValue > dMax)
                dValue = dMax;

            // when dragging breaks

            if (_selecting && _handleSelect != null)
            {

                // adjust Value to be between min max
                // and not more the next and prev if this is a stretch
                // and not more than next if this is a user take breaks
                if (_handlePrev != null)
                {
                    if (dValue <= _handlePrev._dValue)
                    {
                        if (bStretch)
                        {
                            // A stretch handle released past its lower neighbour lands 10% of the
                            // way from that neighbour to where the last move left it. For example,
                            // with the neighbour at 10 and the handle at 20 it lands at 11.
                            double dMinRange = _handleSelect._dValue - _handlePrev._dValue;
                            dValue = _handlePrev._dValue + (0.1 * dMinRange) ;
                        }
                        else if (bBreaks)
                        {
                            // A break released on or past its neighbour is marked for removal.
                            dValue = _handlePrev._dValue;
                            bOutOfBounds = true;
                        }
                    }
                }
                if (_handleNext != null)
                {
                    if (dValue >= _handleNext._dValue)
                    {
                        if (bStretch)
                        {
                            // Past the upper neighbour, a stretch handle lands at 90% of the gap.
                            // For example, with the handle at 20 and the neighbour at 30 it lands
                            // at 29.
                            double dMaxRange = _handleNext._dValue - _handleSelect._dValue;
                            dValue = _handleSelect._dValue + (0.9 * dMaxRange);
                        }
                        else if (bBreaks)
                        {
                            dValue = _handleNext._dValue;
                            bOutOfBounds = true;
                        }
                    }
                }

                if (bBreaks)
                {
                    // Releasing a break outside the control's area also drops it.
                    if (e.X < 0 || this.Width < e.X || e.Y < 0 || this.Height < e.Y)
                    {
                        bOutOfBounds = true;
                    }
                }

                _handleSelect._dValue = dValue;

                // get the index of the selected handle
                int nIndex = 0;
                int nCount = _listHandle.Count;
                for (int i = 0; i < nCount; i++)
                {
                    if (_handleSelect == _listHandle[i])
                    {
                        nIndex = i;
                        break;
                    }
                }

                Galrono.MetaRange rangeSelect = null;

                if (bStretch)
                {
                    // Index 0 sets the low bound and any other index sets the high bound; the
                    // model also derives the matching percentage and percentile.
                    if (nIndex == 0)
                    {
                        _model._dMinCellValueToColour = dValue;
                        _model.ValueToOther(dValue, out _model._dMinCellValueToColourPercentage, out _model._dMinCellValueToColourPercentile);


                    }
                    else
                    {
                        _model._dMaxCellValueToColour = dValue;
                        _model.ValueToOther(dValue, out _model._dMaxCellValueToColourPercentage, out _model._dMaxCellValueToColourPercentile);

                    }
                    // After a manual drag, a grid-based clip key is switched to value-based.
                    if (_model._nClipKey == MetaHolder.CLIPKEY_TYPE_GRID)
                    {
                        _model._nClipKey = MetaHolder.CLIPKEY_TYPE_VALUE;
                    }                  
                }
                else if (bBreaks)
                {
                    // this is a handle for the user take breaks so update the selected range
                    rangeSelect = (Galrono.MetaRange)_model.listMetaRange[nIndex];

                    // A kept break stores its new value with its derived percentage and
                    // percentile; a dropped break is removed from the model's ranges.
                    if (bOutOfBounds == false)
                    {
                        rangeSelect._dValue = dValue;
                        _model.ValueToOther(rangeSelect._dValue, out rangeSelect._dPercentage, out rangeSelect._dPercentile);
                    }
                    else
                    {
                        _model.listMetaRange.RemoveAt(nIndex);
                    }
                    if (_bHaveHistFull)
                    {
                        // The segment's cell count runs from the previous break, or from the
                        // sampled minimum for the first break, up to the new value.
                        double dValueLow = dMin;
                        if (nIndex > 0)
                        {
                            int nIndexLow = nIndex - 1;
                            Galrono.MetaRange rangeLow = (Galrono.MetaRange)_model.listMetaRange[nIndexLow];
                            dValueLow = rangeLow._dValue;
                        }

                        _model._bandInfo._histFull.GetCount(dValueLow, dValue,true, out rangeSelect._lCount, out rangeSelect._dCountPercent);
                    }
                    
                    // The break points have changed we have to recalculate any merged segments.
                    
                    _model.remakeAllAutomaticAndCount(true, true);
                    
                    // Changed breaks change the merged segments, so automatic colours and counts
                    // are recomputed before the colour bar is rebuilt from them.
                    _model._colorBar = Galrono.ColorBar.buildColorBar(_model, _model._bandInfo, _model._colorLUT);

                }

                if (bOutOfBounds)
                {
                    // Removing a break changes the list length, so the handles are rebuilt to keep
                    // list positions aligned with the model's ranges.
                    makeHandles();
                }

                // make the colours list again
                makeColourList();

                this.Invalidate();

                // fire the event
                if (GridColorModelChanged != null)
                    GridColorModelChanged(this, new HistogramChartEventArgs(rangeSelect, 1));
            }

 
        }

        // Drag state is reset and capture released even when no handle was moved.
        _selecting = false;
        _handleSelect = null;

        this.Capture = false;
        this.Cursor = Cursors.Arrow;
    }
    /// <summary>
    /// Applies the picker's colour, transparency and automatic flag to the MetaRange at the same
    /// position as _handleColor, rebuilds the bar colours and notifies listeners. The picker is
    /// closed in every case.
    /// </summary>
    public void ColorSelected(object sender, ColorSelectorEventArgs e)
    {
        int nIndex = -1;
        int nCount = _listHandle.Count;
        for (int i = 0; i < nCount; i++)
        {
            if (_handleColor == _listHandle[i])
            {
                nIndex = i;
                break;
            }
        }
        // If the handle is no longer in the list, for example after the handles were rebuilt,
        // nothing is changed.
        if (nIndex != -1)
        {
            Galrono.MetaRange range = (Galrono.MetaRange)_model.listMetaRange[nIndex];
            range._color = e._color;
            range.bTransparent = e._bTransparent;
            range.bAutomatic = e._bAutomatic;
            _model._colorBar = Galrono.ColorBar.buildColorBar(_model, _model._bandInfo, _model._colorLUT);
            
            // make the colours list again
            makeColourList();

            this.Invalidate();

            // fire the event
            if (GridColorModelChanged != null)
                GridColorModelChanged(this, new HistogramChartEventArgs(range, 1));
        }

        if (colorSelector != null)
        {
            colorSelector.Dispose();
            colorSelector = null;
        }
    }
    private void Histogram_MouseLeave(object sender, EventArgs e)
    {

        // Leaving the control ends any drag without the model update that MouseUp performs, and
        // blanks the readout.
        _selecting = false;
        _handleSelect = null;

        _nMouseX = -1;

        Graphics gnr = this.CreateGraphics();
        Position_Paint(_nMouseX, null, gnr);
        gnr.Dispose();

    }
    /// <summary>
    /// In break modes, inserts a new break at the clicked value unless an existing break lies
    /// within the pixel tolerance.
    /// </summary>
    private void Histogram_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        // adds a user break for the range and distinct types
        if (_bHaveHistFull == false)
          return;

        if (colorSelector != null)
        {
            colorSelector.Dispose();
            colorSelector = null;
        }

        if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES ||  _model._nDisplayType == MetaHolder.DISPLAY_TYPE_VALUE_RANGES ||  _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES)
        {

            int nX = e.X;

            double dPosition = (double)nX / (double)this.Width;

            double dMin = _model._bandInfo._histFull._dSampledMin;
            double dMax = _model._bandInfo._histFull._dSampledMax;
            double dRange = dMax - dMin;

            double dWidth = (double)this.Width;

            double dZoomRange = dZoomMax - dZoomMin;

            // The click is mapped through the zoom window and clamped to the sampled range.
            double dValue = dZoomMin + dPosition * dZoomRange;

            // check value is within bounds
            if (dValue < dMin)
                dValue = dMin;
            if (dValue > dMax)
                dValue = dMax;

            // locate a handle this way since no drag has started
            bool bFound = false;
            int nInsertAtIndex = -1;
            int nCount = _listHandle.Count;
            double dLastValue = dMin;
            for (int i = 0; i < nCount; i++)
            {
                HistogramChartHandle handle = _listHandle[i];
                double dh = handle._dValue;

                // Existing breaks are placed using the sampled range rather than the zoom window;
                // in break modes Setup makes the two equal.
                int nPixelXValue = (int)Math.Floor(dWidth * (dh - dMin) / dRange);

                if (Math.Abs(nPixelXValue - nX) < _selectTolerance)
                {
                    return;
                }
                else if (dh < dValue)
                {
                    dLastValue = dh;
                }

                if (bFound == false && dh > dValue)
                {
                    bFound = true;
                    nInsertAtIndex = i;
                }
            }

            Galrono.MetaRange range = new Galrono.MetaRange();
                
            range._dValue = dValue;

            _model.ValueToOther(range._dValue, out range._dPercentage, out range._dPercentile);

            // The automatic colour is taken at the middle of the new segment; for example, a break
            // at 40 and a click at 55 give 47.5.
            double dHalfBetwixt = dLastValue + ((dValue - dLastValue) * 0.5);
            range._color = _model.MakeAutomaticColor(dHalfBetwixt, 5, 0);
            range.bAutomatic = true;

            if (_bHaveHistFull)
            {
                // The new range's cell count covers the segment from the previous break up to the
                // clicked value.
                _model._bandInfo._histFull.GetCount(dLastValue, dValue,true, out range._lCount, out range._dCountPercent);            
            }

            // With no break above the click, the new range goes at the end.
            if (bFound)
                _model.listMetaRange.Insert(nInsertAtIndex, range);
            else
                _model.listMetaRange.Add(range);

            // we we have changed the breaks read all the colours in

            // The break points have changed we have to recalculate any merged segments.
            _model.remakeAllAutomaticAndCount(true, true);
            // Automatic colours and counts are recomputed, then the colour bar, bar colours and
            // handles are rebuilt, in that order, so that all of them match the new break list.
            _model.BuildColorBar();
            makeColourList();

            makeHandles();

            this.Invalidate();

            // fire the event
            if (GridColorModelChanged != null)
                GridColorModelChanged(this, new HistogramChartEventArgs(range, 2));
        }

    }

    /// <summary>
    /// Raised after this control changes the model, with the affected MetaRange (null for stretch
    /// drags) and a change code.
    /// </summary>
    public delegate void HistogramChartEventHandler(object sender, HistogramChartEventArgs e);
    public event HistogramChartEventHandler GridColorModelChanged;



    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container and the tooltip it owns.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this._toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.SuspendLayout();
        // 
        // _toolTip
        // 
        this._toolTip.AutomaticDelay = 10000;
        // 
        // HistogramChart
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "HistogramChart";
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.Histogram_Paint);
        this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Histogram_MouseDoubleClick);
        this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Histogram_MouseDown);
        this.MouseLeave += new System.EventHandler(this.Histogram_MouseLeave);
        this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Histogram_MouseMove);
        this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Histogram_MouseUp);
        this.Resize += new System.EventHandler(this.Histogram_Resize);
        this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Container created by InitializeComponent that owns _toolTip, so both are released in
    /// Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip _toolTip;
}
}
