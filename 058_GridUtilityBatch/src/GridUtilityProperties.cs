/*
 * Holds the settings for one batch grid utility and shows them as a row in a Windows Forms
 * ListView. The base class stores the utility name, input grid and open-output flag. The classify
 * subclass adds an output grid, an output format and per-class input ranges with their output
 * values. SetInputGrid derives the output path, and CopySharableProperties copies class settings
 * between instances.
 */
using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
    public class GridUtilityProperties
    {
        public const int INTERP_Bilinear = 0;
        public const int INTERP_Bicubic = 1;
        public const int INTERP_NearestNeighbour = 2;

        public string sUtilityName;
        public string sInputGridFile;
        public bool bOpenOutputFiles;

        public GridUtilityProperties()
        {
            sUtilityName = "";
            sInputGridFile = "";
            bOpenOutputFiles = false;
        }

        public void SetListItem(ref ListViewItem lvi)
        {
            // Subitems are rebuilt from scratch so repeated calls don't append duplicate columns.
            lvi.SubItems.Clear();

            lvi.SubItems.Add(sInputGridFile);

            lvi.Text = sUtilityName;
        }
    }

    public class ClassifyProperties : GridUtilityProperties
    {
        public string sOutputGridFile;
        public string sOutputFormat;
        public int nNofClasses;
        public float[] fClassInputMin;
        public float[] fClassInputMax;
        public string[] sClassOutputValue;
        public bool bMatchColouring;

        public ClassifyProperties()
        {
            sUtilityName = "Classify";
            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";

            nNofClasses = 0;
            bMatchColouring = false;
        }

        public void SetInputGrid(string sInputPath)
        {
            sInputGridFile = sInputPath;
            // The output sits beside the input, so "C:\data\dem.tif" gives
            // "C:\data\dem_classified.ers".
            sOutputGridFile = Path.GetDirectoryName(sInputPath) + @"\" +
                Path.GetFileNameWithoutExtension(sInputPath) + "_classified.ers";
        }

        public void CopySharableProperties(ClassifyProperties props)
        {
            // Paths and utility name are left alone, and the arrays are assigned by reference, so
            // both instances share them.
            bOpenOutputFiles = props.bOpenOutputFiles;
            nNofClasses = props.nNofClasses;
            fClassInputMin = props.fClassInputMin;
            fClassInputMax = props.fClassInputMax;
            sClassOutputValue = props.sClassOutputValue;
            bMatchColouring = props.bMatchColouring;
        }

        public void SetListItem(ref ListViewItem lvi)
        {
            lvi.SubItems.Clear();

            lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));

            string s = "";
            // Expects all three arrays to hold at least nNofClasses entries; two classes give
            // "0..10==>1, 10..20==>2".
            for (int i=0;i<nNofClasses;i++)
            {
                if (i > 0)
                    s += ", ";
                s += fClassInputMin[i].ToString() + ".." + fClassInputMax[i].ToString() +
                    "==>" + sClassOutputValue[i];
            }

            lvi.SubItems.Add(s);

            lvi.Text = sUtilityName;
        }


    }
}
