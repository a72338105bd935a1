using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using Galrono.Windows.Forms;

namespace AlphaBetaAngles.Survey
{
    /// <summary>
    /// Caches survey stations per collar, with depth accumulated from segment lengths.
    /// </summary>
    class SurveyDepth
    {
        /// <summary>
        /// Map from collar to depth/azimuth/dip entries
        /// </summary>
        Dictionary<string, List<SurveyEntry>> survey;

        /// <summary>
        /// Cache all the depth/azimuth/dip values in a quick access data structure
        /// Instantiate and populate the survey dictionary with the data from the reader.
        /// The output from the reader should be sorted first by CollarID, then by depth
        /// </summary>
        /// <param name="surveyReader"></param>
        internal SurveyDepth(System.Data.IDataReader surveyReader)
        {
            survey = new Dictionary<string, List<SurveyEntry>>();
         
            while (surveyReader.Read())
            {


                bool skip = false;
                string cid = surveyReader["CollarID_DB"].ToString();
                SurveyEntry last = null;
                // A collar whose list was emptied by a blank segment length stays empty for all
                // its later rows, so one bad row discards the whole hole.
                if (!survey.ContainsKey(cid) || survey[cid] == null)
                {
                    survey[cid] = new List<SurveyEntry>();
                }
                else if (survey[cid].Count == 0)
                {
                    skip = true;
                }
                else
                {
                    last = survey[cid].Last();
                }

                if (!skip && surveyReader["SegmentLength_DB"].ToString() != string.Empty)
                {
                    // Depth is the running sum of segment lengths in reader order, so rows must
                    // arrive in downhole order for each collar.
                    survey[cid].Add(new SurveyEntry(double.Parse(surveyReader["SegmentLength_DB"].ToString()) +
                        (last == null ? 0.0 : last.Depth),
                            double.Parse(surveyReader["Azimuth_DB"].ToString()),
                            double.Parse(surveyReader["Dip_DB"].ToString())));
                }
                else
                {
                    survey[cid].Clear();
                }
            }
            foreach (string id in survey.Keys)
            {
                // Sorting by depth is needed because GetAzDip stops at the first entry deeper than
                // the request.
                survey[id].Sort();
            }
        }

        /// <summary>
        /// For a given point, find the surveyentry closest to the given depth point.
        /// </summary>
        /// <param name="collar">CollarID_DB of the collar to use as the key</param>
        /// <param name="depth">The depth for which to look for a surey entry closest to this</param>
        /// <returns>The SurveyEntry of azimuth, dip at depth</returns>
        internal SurveyEntry GetAzDip(string collar, double depth)
        {
            // Returns null for an unknown collar or one whose survey was discarded.
            if (survey.Count == 0 || !survey.ContainsKey(collar) || survey[collar].Count == 0)
            {
                return null;
            }
            
            SurveyEntry prev = null;
            foreach (SurveyEntry se in survey[collar])
            {
                if (se.Depth <= depth)
                {
                    prev = se;
                    continue;
                }
                
                // Returns the deepest station at or above the depth; a depth above the first
                // station returns the first station.
                return prev ?? se;
                

            }
            return prev;
        }

    }

    class SurveyEntry : IComparable<SurveyEntry>
    {
        internal double Depth;
        internal double Az;
        internal double Dip;

        internal SurveyEntry(double depth, double az, double dip)
        {
            Depth = depth;
            Az = az;
            Dip = dip;
        }

        public int CompareTo(SurveyEntry other)
        {
            return (Depth.CompareTo(other.Depth));
        }
    }
}
