/*
 * Holds a settable start and end distance along one drillhole's survey, so merging can widen a
 * stored interval in place.
 */
namespace DownholeSolidClip
{
    public class ClippedSurveyInterval
    {
        private double _startDistance;
        private double _endDistance;

        public double StartDistance
        {
            get { return _startDistance; }
            set { _startDistance = value; }
        }

        public double EndDistance
        {
            get { return _endDistance; }
            set { _endDistance = value; }
        }

        /// <summary>
        /// Both values are stored as given; surface hits pass the same distance for start and end.
        /// </summary>
        public ClippedSurveyInterval(double startDistance, double endDistance)
        {
            _startDistance = startDistance;
            _endDistance = endDistance;
        }
    }
}
