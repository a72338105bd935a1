/*
 * Holds the settings for one Replace job: the job finds either null cells or a value range and
 * replaces them with null or a fixed value. SetInputGrid derives the output path.
 * CopySharableProperties carries the find and replace settings from another job. SetListItem
 * summarises the job as a list row.
 */
using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
    public class ReplaceProperties
        : GridUtilityProperties
    {
        public string sOutputGridFile; public string sOutputFormat;

        public int nFindNulls;          //0=false, 1=true
        public float fFindRangeMinimum;
        public float fFindRangeMaximum;

        public int nReplaceWithNulls;   //0=false, 1=true
        public float fReplaceWithValue;

        public ReplaceProperties()
        {
            sUtilityName            = "Replace";
            sInputGridFile          = "";
            sOutputGridFile         = "";
            sOutputFormat           = "ERMapper";
            // With these defaults the job finds nulls and replaces them with nulls, so the summary
            // reads "Replace nulls with nulls".
            nFindNulls              = 1;
            fFindRangeMinimum       = 0.0F;
            fFindRangeMaximum       = 0.0F;
            nReplaceWithNulls       = 1;
            fReplaceWithValue       = 0.0F;
        }

        public void SetInputGrid(string sInputPath)
        {
            sInputGridFile = sInputPath;
            // Example: C:\data\dem.tif gives C:\data\dem_replaced.ers.
            sOutputGridFile = Path.GetDirectoryName(sInputPath) + "\\" + Path.GetFileNameWithoutExtension(sInputPath) + "_replaced.ers";
        }

        public void CopySharableProperties(ReplaceProperties props)
        {
            // Grid paths and output format are not copied, so each job keeps its own files.
            bOpenOutputFiles        = props.bOpenOutputFiles;
            nFindNulls              = props.nFindNulls;
            fFindRangeMinimum       = props.fFindRangeMinimum;
            fFindRangeMaximum       = props.fFindRangeMaximum;
            nReplaceWithNulls       = props.nReplaceWithNulls;
            fReplaceWithValue       = props.fReplaceWithValue;
        }

        public void SetListItem(ref ListViewItem lvi)
        {
            lvi.SubItems.Clear();

            lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));

            string sFind;
            // Any value other than 1 selects the range; a minimum of 0 and a maximum of 10 give "0
            // .. 10".
            if (nFindNulls == 1)
                sFind = "nulls";
            else
                sFind = fFindRangeMinimum.ToString() + " .. " + fFindRangeMaximum.ToString();

            string sReplace;
            // Likewise, any value other than 1 writes the fixed value, e.g. "Replace 0 .. 10 with
            // -1".
            if (nReplaceWithNulls == 1)
                sReplace = "nulls";
            else
                sReplace = fReplaceWithValue.ToString();

            lvi.SubItems.Add("Replace " + sFind + " with " + sReplace);
            lvi.Text = sUtilityName;
        }
    }
}
