/*
 * Bundles a set of Survey3D points with their object field values and extra string values.
 */
using Galrono.IO.Drillholes;

namespace Galrono.Drillholes.Desurvey
{
    public class SegmentReading
    {
        public Survey3D[] Points;
        public object[] FieldValues;
        public string[] AddtionalValues;
        
        public SegmentReading()
        {
        }
    }

}
