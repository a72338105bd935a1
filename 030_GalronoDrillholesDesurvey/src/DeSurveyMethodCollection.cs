/*
 * Tries a list of desurvey delegates in order for one collar and returns the first non-null
 * coordinate array, so preferred methods go first and later ones act as fallbacks. Add grows the
 * array by copying, which keeps insertion order.
 */
using System;

using Galrono.Core;
using Galrono.Drillholes;

namespace Galrono.Drillholes.Desurvey
{
    class DeSurveyMethodCollection
    {
        private DeSurveyEngine.GetSurveyCoordDelegate[] _desurveyMethods;

        public DeSurveyMethodCollection(params DeSurveyEngine.GetSurveyCoordDelegate[] desurveyMethods)
        {
            _desurveyMethods = desurveyMethods;
        }

        /// <summary>
        /// Builds an array one slot longer, copies the existing entries and appends, so the order
        /// of Add calls is the order tried; a null starting array gives a one-element array.
        /// </summary>
        public void Add(DeSurveyEngine.GetSurveyCoordDelegate desurveyMethod)
        {
            Int32 count = 0;
            if (_desurveyMethods != null)
            {
                count = _desurveyMethods.Length;
            }
            DeSurveyEngine.GetSurveyCoordDelegate[] temp = new DeSurveyEngine.GetSurveyCoordDelegate[count + 1];
            if (_desurveyMethods != null)
            {
                Array.Copy(_desurveyMethods, temp, count);
            }
            temp[count] = desurveyMethod;
            _desurveyMethods = temp;
        }

        public Survey3D[] GetSurveyCoords(string collarKey, IntPtr hTopoGrid, double surfaceOffset, double depthScale, System.Data.Common.DbCommand command)
        {
            Survey3D[] points = null;
            // Null delegates are skipped; if every method yields null, the result is null.
            foreach (DeSurveyEngine.GetSurveyCoordDelegate desurveyMethod in _desurveyMethods)
            {
                if (desurveyMethod != null)
                {
                    points = desurveyMethod(collarKey, hTopoGrid, surfaceOffset, depthScale, command);
                    if (points != null)
                    {
                        return points;
                    }
                }
            }
            return points;
        }
    }
}
