/*
 * Declares two public enumerations: one choosing section or plan plotting, one naming the downhole
 * desurvey methods.
 */
#region Using Directives

using System.Windows.Forms;

using Galrono.IO.Drillholes;
using Galrono.Drillholes.Desurvey.Validation;
using Galrono.Drillholes.Desurvey.Properties;

#endregion

namespace Galrono.Drillholes.Desurvey
{
    #region Enumeration: PlotTypes

    public enum PlotTypes { Section, Plan }

    #endregion

    #region Enumeration: DownholeDesurveyMethods

    /// <summary>
    /// Types of downhole desurvey methods
    /// </summary>
    public enum DownholeDesurveyMethods
    {
        /// <summary>
        /// Members get the implicit values 0, 1 and 2 in declaration order, so reordering them
        /// changes any numeric value stored or cast from them.
        /// </summary>
        PointToPoint,
        MidPoint,
        VertialOnly
    }

    #endregion
}
