using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
    public class SlopeProperties : GridUtilityProperties
    {
        public string sOutputGridFile;
        public string sOutputFormat;
        public float fPreConditionScale;
        public int nOutputType;            // 0 = slope, 1 = aspect
        public int nOutputUnits;           // 0 = degrees, 1 = percent

        public SlopeProperties()
        {
            sUtilityName = "Slope";
            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";
            fPreConditionScale = 1.0F;
            nOutputType = 0;
            nOutputUnits = 0;
        }

        public void SetInputGrid(string sInputPath)
        {
            sInputGridFile = sInputPath;
            // The output is named after the input with "_slope.ers" added, in the same folder.
            sOutputGridFile = Path.GetDirectoryName(sInputPath) + "\\" + Path.GetFileNameWithoutExtension(sInputPath) + "_slope.ers";
        }

        public void CopySharableProperties(SlopeProperties props)
        {
            // Paths and format stay per job; only the slope settings are shared.
            bOpenOutputFiles = props.bOpenOutputFiles;
            fPreConditionScale = props.fPreConditionScale;
            nOutputType = props.nOutputType;
            nOutputUnits = props.nOutputUnits;
        }

        public void SetListItem(ref ListViewItem lvi)
        {
            lvi.SubItems.Clear();
            lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));
            // Any non-zero type shows as "Aspect", and any non-zero units as "percent".
            lvi.SubItems.Add((nOutputType == 0 ? "Slope" : "Aspect") + " in " + (nOutputUnits == 0 ? "degrees" : "percent") + ", scale " + fPreConditionScale);
            lvi.Text = sUtilityName;
        }
    }
}
