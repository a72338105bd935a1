/*
 * Pairs a collar ID with the survey mode that tells the exporter which desurvey engine to read its
 * points from.
 */
using Galrono.Drillholes;

namespace ExportDrillholesToDXF
{
    public class CollarIDInfo
    {
        private string _id;
        private DeSurveyEngine.Survey_Mode _mode;

        public CollarIDInfo(string id, DeSurveyEngine.Survey_Mode mode)
        {
            _id = id;
            _mode = mode;
        }

        /// <summary>
        /// Returns only the ID, so a list holding these objects shows each collar by its ID alone.
        /// </summary>
        public override string ToString()
        {
            return _id;
        }

        public string Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public DeSurveyEngine.Survey_Mode Mode
        {
            get
            {
                return _mode;
            }

            set
            {
                _mode = value;
            }
        }
    }
}
