using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Galrono
{
    /// <summary>
    /// This class is used to define class breaks (clustered ranges).
    /// </summary>
    public class MetaRange
    {
        /// <summary>
        /// The ordinal postion in an cluser array? (from 1). If
        /// this range is part of an array that was created automatically then
        /// this property is set so the expression can name the variable correctly.
        /// </summary>
        public Int32 _nIndex = 0;

        /// <summary>
        /// The column value corresponding to this class (range)
        /// </summary>
        public Double _dValue = 0.0;

        /// <summary>
        /// percentage of range (scale)
        /// </summary>
        public Double _dPercentage = 0.0;

        /// <summary>
        /// percentile of range (scale)
        /// </summary>
        public Double _dPercentile = 0.0;

        /// <summary>
        /// Flag indicating whether this range's bounds were defined
        /// by MapBasic (true) or user-defined (false).
        /// </summary>
        public Boolean bAutomatic = false;

        /// <summary>
        /// Flag indicating whether this range's is transparent.
        /// </summary>
        public Boolean bTransparent = false;

        /// <summary>
        /// Number of rows that fall into this range, counted alongside _dCountPercent.
        /// </summary>
        public Int64 _lCount = 0;

        /// <summary>
        /// What percent of the total rows does this range encompass?
        /// </summary>
        public Double _dCountPercent = 0.0;

        /// <summary>
        /// The color to use for this range.
        /// </summary>
        public Color _color = new Color();
    }
}
