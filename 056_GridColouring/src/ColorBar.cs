using System;
using System.Collections.Generic;
using System.Drawing;

namespace Galrono
{
    /// <summary>
    /// The 256 colours a grid colouring gives across the band's sampled range (the legend), with
    /// the limits to label it by. Stretch methods show the colour table between the clips; break
    /// methods give each step the colour of the first break at or above its value (blended from
    /// the break below when interpolating; a transparent break gives alpha 0).
    /// </summary>
    public class ColorBar
    {
        /// <summary>
        /// Always 256 entries once built from a colour table; index 0 is the low end of the range.
        /// </summary>
        public List<Color> _listColor = new List<Color>();
        /// <summary>
        /// True only when _dMin and _dMax hold limits worth labelling.
        /// </summary>
        public bool _haveMinMax;
        /// <summary>
        /// True when the limits are percentages or percentiles rather than cell values.
        /// </summary>
        public bool _percent;
        public double _dMin;
        public double _dMax;

        public static ColorBar buildColorBar(MetaHolder model, BandInfo bandInfo, ColorLUT lut)
        {
            ColorBar bar = new ColorBar();
            // With no colour table the bar is empty and has no limits.
            if (lut == null || lut._list256 == null)
                return bar;

            if (model.isBreaks())
            {
                int n = model.listMetaRange.Count;
                // With no breaks the colour table is used as is, without limits.
                if (n == 0)
                {
                    bar._listColor.AddRange(lut._list256);
                    return bar;
                }
                MetaRange first = (MetaRange)model.listMetaRange[0];
                MetaRange last = (MetaRange)model.listMetaRange[n - 1];
                bar._haveMinMax = true;
                bar._percent = model._nDisplayType != MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
                if (model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES)
                {
                    bar._dMin = first._dPercentage;
                    bar._dMax = last._dPercentage;
                }
                else if (model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES)
                {
                    bar._dMin = first._dPercentile;
                    bar._dMax = last._dPercentile;
                }
                else
                {
                    bar._dMin = first._dValue;
                    bar._dMax = last._dValue;
                }

                // Steps run over the sampled range when there is band info, else over the breaks.
                double dFrom = bandInfo != null ? bandInfo._dSampledMin : first._dValue;
                double dTo = bandInfo != null ? bandInfo._dSampledMax : last._dValue;
                for (int i = 0; i < 256; i++)
                {
                    // Step i maps linearly from dFrom (i=0) to dTo (i=255); over 0..510, step 100
                    // is 200.
                    double dValue = dFrom + (dTo - dFrom) * i / 255.0;
                    int k = 0;
                    // Finds the first break at or above the value, so the breaks must ascend by
                    // value. Values above the last break take the last break.
                    while (k < n - 1 && ((MetaRange)model.listMetaRange[k])._dValue < dValue)
                        k++;
                    MetaRange range = (MetaRange)model.listMetaRange[k];
                    Color clr = range._color;
                    // Blends only when there is a break below and the value has not passed this
                    // break. Below 10, this break 20, value 15 gives t=0.5. Equal break values
                    // give t=1, which is this break's colour.
                    if (model._bInterpolate && k > 0 && dValue <= range._dValue)
                    {
                        MetaRange below = (MetaRange)model.listMetaRange[k - 1];
                        double dSpan = range._dValue - below._dValue;
                        double t = dSpan > 0 ? (dValue - below._dValue) / dSpan : 1;
                        Color c0 = below._color;
                        clr = Color.FromArgb((int)Math.Round(c0.R + (clr.R - c0.R) * t),
                            (int)Math.Round(c0.G + (clr.G - c0.G) * t), (int)Math.Round(c0.B + (clr.B - c0.B) * t));
                    }
                    // Alpha comes from the break that was found, not the one below it.
                    bar._listColor.Add(Color.FromArgb(range.bTransparent ? 0 : 255, clr));
                }
                return bar;
            }

            bar._listColor.AddRange(lut._list256);
            // For stretch methods the limits count only when there is band info, even if clip
            // values are set.
            bar._haveMinMax = bandInfo != null;
            switch (model._nClipKey)
            {
                case MetaHolder.CLIPKEY_TYPE_PERCENTAGE:
                    bar._percent = true;
                    bar._dMin = model._dMinCellValueToColourPercentage;
                    bar._dMax = model._dMaxCellValueToColourPercentage;
                    break;
                case MetaHolder.CLIPKEY_TYPE_PERCENTILE:
                    bar._percent = true;
                    bar._dMin = model._dMinCellValueToColourPercentile;
                    bar._dMax = model._dMaxCellValueToColourPercentile;
                    break;
                case MetaHolder.CLIPKEY_TYPE_VALUE:
                    bar._dMin = model._dMinCellValueToColour;
                    bar._dMax = model._dMaxCellValueToColour;
                    break;
                default:
                    if (bandInfo != null)
                    {
                        bar._dMin = bandInfo._dSampledMin;
                        bar._dMax = bandInfo._dSampledMax;
                    }
                    break;
            }
            return bar;
        }

        /// <summary>
        /// Writes the colours as a 256-entry colour table file.
        /// </summary>
        public bool SaveToFile(string sPathFile)
        {
            return Grid.SaveColorTable(sPathFile, _listColor.ToArray(), false);
        }
    }
}
