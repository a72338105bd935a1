using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
    public class ResampleProperties : GridUtilityProperties
    {
        public string sOutputGridFile;
        public string sOutputFormat;
        public double dNewCellSizeX;
        public double dNewCellSizeY;
        public int nInterpMethod;

        public ResampleProperties()
        {
            sUtilityName = "Resample";
            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";
            dNewCellSizeX = 1.0;
            dNewCellSizeY = 1.0;
            nInterpMethod = INTERP_Bilinear;
        }

        public void SetInputGrid(string sInputPath)
        {
            sInputGridFile = sInputPath;
            // The output goes next to the input, named after it with "_resampled.ers". For
            // example, "C:\dem\a.tif" becomes "C:\dem\a_resampled.ers".
            sOutputGridFile = Path.GetDirectoryName(sInputPath) + "\\" + Path.GetFileNameWithoutExtension(sInputPath) + "_resampled.ers";
        }

        /// <summary>
        /// Only settings that make sense for every job are copied. The input path, output path and
        /// format stay per job.
        /// </summary>
        public void CopySharableProperties(ResampleProperties props)
        {
            bOpenOutputFiles = props.bOpenOutputFiles;
            dNewCellSizeX = props.dNewCellSizeX;
            dNewCellSizeY = props.dNewCellSizeY;
            nInterpMethod = props.nInterpMethod;
        }

        public void SetListItem(ref ListViewItem lvi)
        {
            lvi.SubItems.Clear();
            lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));
            lvi.SubItems.Add("Cell size " + dNewCellSizeX + " x " + dNewCellSizeY + ", " + InterpName(nInterpMethod));
            lvi.Text = sUtilityName;
        }

        public static string InterpName(int nInterp)
        {
            // An unknown value gives "", so the list text then ends in ", ".
            switch (nInterp)
            {
                case INTERP_Bilinear: return "bilinear";
                case INTERP_Bicubic: return "bicubic";
                case INTERP_NearestNeighbour: return "nearest neighbour";
            }
            return "";
        }
    }
}
