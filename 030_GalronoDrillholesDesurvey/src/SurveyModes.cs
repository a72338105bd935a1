/*
 * Bit flags selecting downhole surveys, costean surveys, or both.
 */
using System;
namespace Galrono.Drillholes.Desurvey
{
    [Flags]
    public enum SurveyModes
    {
        /// <summary>
        /// Both equals Downhole | Costean (1 | 2 = 3).
        /// </summary>
        Downhole = 1,Costean = 2,Both = 3
    }
}
