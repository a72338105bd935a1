using System;
using System.Data;
using System.Globalization;

namespace Compositing
{
    public class Drillhole
    {
        public static bool GetHoleDepthAtRL(DataTable _surveyDataTable, string strHoleName, double dZCoord, ref double dDepth, bool bUpwardsHole)
        {
            bool bCalculatedRL = false;
            double bWeight;
            string collarIDField = "CollarID_DB";
            string depthField = "Depth_DB";
            string holeName = EscapeFilterValue(strHoleName);

            //using bUpwardsHole to select the correct direction for selection...
            string str;

            // In an upward hole elevation rises with depth, so the comparisons swap to keep
            // "collar side" and "far side" consistent.
            if (bUpwardsHole) str = string.Format(CultureInfo.InvariantCulture, "({0} = '{1}') AND (MidZ_DB <= {2})", collarIDField, holeName, dZCoord);
            else str = string.Format(CultureInfo.InvariantCulture, "({0} = '{1}') AND (MidZ_DB >= {2})", collarIDField, holeName, dZCoord);
            // These rows lie between the collar and dZCoord, deepest first, so [0] is the midpoint
            // nearest the target from the collar side.
            DataRow[] rowsDescendingZ = _surveyDataTable.Select(str, depthField + " DESC");
            if (bUpwardsHole) str = string.Format(CultureInfo.InvariantCulture, "({0} = '{1}') AND (MidZ_DB >= {2})", collarIDField, holeName, dZCoord);
            else str = string.Format(CultureInfo.InvariantCulture, "({0} = '{1}') AND (MidZ_DB <= {2})", collarIDField, holeName, dZCoord);
            DataRow[] rowsAscendingZ = _surveyDataTable.Select(str, depthField + " ASC");

            // first, find depth of higher midpoint
            double dHigherDepth = 0.0f;
            foreach (DataRow Hd in rowsDescendingZ)
            {
                // The summed segment lengths of the collar-side rows give the depth used as the
                // base for interpolation.
                dHigherDepth += (double)Hd["SegmentLength_DB"];
            }

            double dLowerDepth, higherZ, lowerZ, dLowerSegmentLength, MidCollarZ, MidEOHZ;
            //determine if we will use the nearest 2 points to interpolate from, or nearest top 3, we use the closer point always
            if (rowsDescendingZ.Length > 0 && rowsAscendingZ.Length > 0)
            {
                higherZ = (double)rowsDescendingZ[0]["MidZ_DB"];
                lowerZ = (double)rowsAscendingZ[0]["MidZ_DB"];
                dLowerSegmentLength = (double)rowsAscendingZ[0]["SegmentLength_DB"];
            }
            else if (rowsDescendingZ.Length > 1)
            {
                // If nothing lies on the far side, the two deepest collar-side midpoints are used
                // and the line through them is extrapolated past the end of the hole.
                higherZ = (double)rowsDescendingZ[1]["MidZ_DB"];
                lowerZ = (double)rowsDescendingZ[0]["MidZ_DB"];
                dLowerSegmentLength = (double)rowsDescendingZ[0]["SegmentLength_DB"];
                // The weight is measured from higherZ, so the base is that station's depth.
                dHigherDepth -= dLowerSegmentLength;
            }
            else if (rowsAscendingZ.Length > 1)
            {
                // If nothing lies on the collar side, the two shallowest midpoints are used and
                // the line is extrapolated back toward the collar.
                higherZ = (double)rowsAscendingZ[0]["MidZ_DB"];
                lowerZ = (double)rowsAscendingZ[1]["MidZ_DB"];
                dLowerSegmentLength = (double)rowsAscendingZ[1]["SegmentLength_DB"];
            }
            else if (rowsDescendingZ.Length == 1 || rowsAscendingZ.Length == 1)
            {
                MidCollarZ = 0.0f;
                MidEOHZ = 0.0f;
                // With a single survey row, the hole is sampled at depth 0 and depth 100 to get a
                // straight line. With MidCollarZ 500, MidEOHZ 420 and dZCoord 460, the depth is
                // 50.
                if (GetHoleRLAtDepth(_surveyDataTable, strHoleName, 0.0f, ref MidCollarZ) && GetHoleRLAtDepth(_surveyDataTable, strHoleName, 100, ref MidEOHZ))
                {
                    //find between mid points
                    bWeight = (MidCollarZ - dZCoord) / (MidCollarZ - MidEOHZ);
                    dDepth = 100 * bWeight;
                    bCalculatedRL = true;
                }
                return bCalculatedRL;
            }
            else
            {
                return false;
            }

            //interpolate to find the distance from the closest mid point
            if (higherZ != lowerZ)
            {
                // The fraction of the way from higherZ to lowerZ is applied to the lower segment's
                // length. With higherZ 100, lowerZ 90 and dZCoord 95, the weight is 0.5, so the
                // result is dHigherDepth plus half that segment.
                bWeight = (higherZ - dZCoord) / (higherZ - lowerZ);
                dDepth = dHigherDepth + dLowerSegmentLength * bWeight;
            }
            else
            {
                dDepth = dHigherDepth;
            }

            //check to see if the depth method extended into the negatives...
            if (dDepth < 0.0f)
            {
                // Extrapolating above the collar can give a negative depth, so it is held at 0.
                dDepth = 0.0f;
            }

            bCalculatedRL = true;
            return bCalculatedRL;
        }

        public static bool GetHoleRLAtDepth(DataTable _surveyDataTable, string strHoleName, double dDepth, ref double dZCoord)
        {
            //schema Collar ID, ID, X , Y , Z , Depth, SegmentLength_DB, FromZ_DB, ToZ_DB, MidX_DB, MidY_DB, MidZ_DB, Depth_DB

            int mid_z_ofs = _surveyDataTable.Columns.IndexOf("MidZ_DB");
            int length_ofs = _surveyDataTable.Columns.IndexOf("SegmentLength_DB");
            string collarIDField = "CollarID_DB";
            string depthField = "Depth_DB";

            //get all the rows that match this drillhole ID sorted in ascending order by depth
            string str = string.Format("{0} = '{1}'", collarIDField, EscapeFilterValue(strHoleName));
            DataRow[] rows = _surveyDataTable.Select(str, depthField);

            //find 2 mid points the deph belongs between then interpolate the Z value
            double dLowerSegment = 0.0;
            double dUpperSegment = 0.0;
            int nCount = rows.Length;
            for (int nRow = 1; nRow < nCount; nRow++)
            {
                dLowerSegment += (double)rows[nRow][length_ofs]; //the current segment...
                dUpperSegment += (double)rows[nRow - 1][length_ofs]; //the last segment...

                // On the last pair the loop stops even if the depth is deeper than the hole, so
                // the last two midpoints are extrapolated. Fewer than two rows gives false.
                if (dLowerSegment >= dDepth || nRow == nCount - 1)
                {
                    //interpolate between the lower point (nRow) and upper point (nRow-1) on mid point Z's for the Depth coord given...
                    double higherZ = (double)rows[nRow][mid_z_ofs];
                    double lowerZ = (double)rows[nRow - 1][mid_z_ofs];

                    double weight;
                    // Equal accumulated lengths would divide by zero, so the lower point's Z is
                    // taken directly.
                    if (dLowerSegment - dUpperSegment == 0.0)
                    {
                        weight = 1.0;
                    }
                    else
                    {
                        weight = (dDepth - dUpperSegment) / (dLowerSegment - dUpperSegment);
                    }
                    dZCoord = lowerZ + weight * (higherZ - lowerZ);

                    return true;
                }
            }
            return false;
        }

        public static void GetSurveyMinMaxLength(DataTable _surveyDataTable, string strHoleName, out double minDepth, out double maxDepth)
        {
            // These start values let Min and Max work on the first row. With no rows for the hole
            // they are returned unchanged.
            minDepth = Int32.MaxValue;
            maxDepth = Int32.MinValue;

            //get all the rows for this hole - slow, maybe better to just load the ones we need...
            string str = string.Format("{0} = '{1}'", "CollarID_DB", EscapeFilterValue(strHoleName));
            DataRow[] rows = _surveyDataTable.Select(str);

            //loop through and find min and max depth values
            double currentDepth;
            foreach (DataRow survey in rows)
            {
                currentDepth = (double)survey["Depth_DB"];
                minDepth = Math.Min(minDepth, currentDepth);
                maxDepth = Math.Max(maxDepth, currentDepth);
            }
        }

        private static string EscapeFilterValue(string value)
        {
            // Doubling single quotes keeps a hole name containing an apostrophe inside the quoted
            // literal of the DataTable filter.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
