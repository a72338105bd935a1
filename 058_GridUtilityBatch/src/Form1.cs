/*
 * Holds the settings for clipping or blanking a grid and turns them into a list view row,
 * alongside helpers for centring a dialog and loosely comparing coordinate-system strings.
 * ClipProperties derives a default output path from the input grid. It can take the settings not
 * tied to one grid from another instance, then describes itself in a ListViewItem.
 * CoordSystemsMatch normalises both strings before comparing them character by character.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GridUtilityBatch
{
    public class ClipProperties : GridUtilityProperties
    {
        public string sOutputGridFile;     // full path of output file
        public string sOutputFormat;
        public int nAction;                // 0 = clip, 1 = blank
        public int nRegion;                // 1 = vector
        /// <summary>
        /// The rectangle corners appear in the list description only when nRegion is 0.
        /// </summary>
        public double dClipRectMinX;
        public double dClipRectMinY;
        public double dClipRectMaxX;
        public double dClipRectMaxY;
        public string sInputVectorFile;    // clip vector polygon

        public ClipProperties()
        {
            sUtilityName = "Clip";
            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";
            nAction = 0;
            nRegion = 1;
            dClipRectMinX = 0;
            dClipRectMinY = 0;
            dClipRectMaxX = 0;
            dClipRectMaxY = 0;
            sInputVectorFile = "";
        }

        public void SetInputGrid(string sInputPath)
        {
            sInputGridFile = sInputPath;
            // This replaces any output path set earlier. For example, mag.grd gives
            // mag_clipped.ers in the same folder.
            sOutputGridFile = System.IO.Path.GetDirectoryName(sInputPath) + "\\" + System.IO.Path.GetFileNameWithoutExtension(sInputPath) + "_clipped.ers";
        }

        /// <summary>
        /// Copy the parameters that can be shared between different input
        /// grids (but not those that have to be unique for a specific
        /// grid).
        /// </summary>
        public void CopySharableProperties(ClipProperties props)
        {
            // The input path, output path and output format are left alone because they belong to
            // this instance's own grid.
            bOpenOutputFiles = props.bOpenOutputFiles;
            nAction = props.nAction;
            nRegion = props.nRegion;
            dClipRectMinX = props.dClipRectMinX;
            dClipRectMaxX = props.dClipRectMaxX;
            dClipRectMinY = props.dClipRectMinY;
            dClipRectMaxY = props.dClipRectMaxY;
            sInputVectorFile = props.sInputVectorFile;
        }

        public void SetListItem(ref ListViewItem lvi)
        {
            // Clearing first means a repeated call on the same item rebuilds its columns instead
            // of adding more.
            lvi.SubItems.Clear();
            lvi.SubItems.Add(System.IO.Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(System.IO.Path.GetFileName(sOutputGridFile));
            string sClipRegionDesc;
            // nAction 0 reads "Clip" and any other value reads "Blank".
            string sActionDesc = nAction == 0 ? "Clip " : "Blank ";
            // Only nRegion 0 is shown as a rectangle with its corners; any other value is shown as
            // a region from the vector file.
            if (nRegion == 0)
            {
                sClipRegionDesc = sActionDesc + "rectangle (" + dClipRectMinX + "," + dClipRectMinY + ") (" + dClipRectMaxX + "," + dClipRectMaxY + ")";
            } else
            {
                sClipRegionDesc = sActionDesc + "region from " + System.IO.Path.GetFileName(sInputVectorFile);
            }
            lvi.SubItems.Add(sClipRegionDesc);
            lvi.Text = sUtilityName;
        }
    }

    class Common
    {
        public static Point GetLocationToCentreDialog(Form parentForm, Form childForm)
        {
            // With integer division, a parent at (100,50) sized 800x600 and a child sized 200x100
            // give (400,300), so the two centres line up.
            return new Point(parentForm.Location.X + parentForm.Width / 2 - childForm.Width / 2,
                parentForm.Location.Y + parentForm.Height / 2 - childForm.Height / 2);
        }

        public static int min(int a, int b)
        {
            if (a < b)
                return a;
            else
                return b;
        }

        /// <summary>
        /// The normalised strings are compared over the shorter length, so one string that is a
        /// prefix of the other counts as a match, and an empty string matches anything.
        /// </summary>
        public static bool CoordSystemsMatch(string sCoordSys1, string sCoordSys2)
        {
            // we only compare the first n chars, where n is the length of
            // the shortest string
            int nLen = min(sCoordSys1.Length, sCoordSys2.Length);

            // we compare in lower case, so as not to get false mismatches
            // for things like 95 and 95 (GDA)
            string sCoordSys1Lower = sCoordSys1.Substring(0, nLen).ToLower();
            string sCoordSys2Lower = sCoordSys2.Substring(0, nLen).ToLower();

            // ignore spaces
            sCoordSys1Lower = sCoordSys1Lower.Replace(" ", "");
            sCoordSys2Lower = sCoordSys2Lower.Replace(" ", "");

            // for GCS/MGA the bounds info can be dropped
            int nIndex1 = sCoordSys1Lower.IndexOf("bounds");
            // The cut ends one character before "bounds", so the character just ahead of it is
            // dropped too.
            if (nIndex1 >= 0)
                sCoordSys1Lower = sCoordSys1Lower.Substring(0, nIndex1 - 1);
            int nIndex2 = sCoordSys2Lower.IndexOf("bounds");
            if (nIndex2 >= 0)
                sCoordSys2Lower = sCoordSys2Lower.Substring(0, nIndex2 - 1);

            // After trimming, the lengths can differ again, so only the shorter length is
            // compared.
            int nLen2 = min(sCoordSys1Lower.Length, sCoordSys2Lower.Length);

            bool bMatch = true;
            for (int n = 0; n < nLen2; n++)
            {
                if (sCoordSys1Lower[n] != sCoordSys2Lower[n])
                {
                    bMatch = false;
                    break;
                }
            }
            return bMatch;
        }
    }
}
