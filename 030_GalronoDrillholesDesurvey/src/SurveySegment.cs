/*
 * Groups survey points with a depths array and a section plane ID; neither constructor sets the
 * clip flags, so they stay false.
 */
namespace Galrono.Drillholes.Desurvey
{
    public class SurveySegment
    {
        public Survey3D[] Survey;
        public double[] Depths;
        public int SectionPlaneID;
        public bool clippedStart, clippedEnd;

        public SurveySegment()
        {
            Survey = null;
            Depths = null;
            SectionPlaneID = -1;
        }

        /// <summary>
        /// Stores the given arrays by reference without copying them.
        /// </summary>
        public SurveySegment(Survey3D[] survey, double[] depths, int planeID)
        {
            Survey = survey;
            Depths = depths;
            SectionPlaneID = planeID;
        }

    }
}
