using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
    public class RotateProperties : GridUtilityProperties
    {
        public string sOutputGridFile;
        public string sOutputFormat;
        public double dRotationAngle;      // degrees
        public int nRotateAbout;           // 0 = grid centre, 1 = grid origin
        public int nInterpMethod;

        public RotateProperties()
        {
            sUtilityName = "Rotate";
            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";
            dRotationAngle = 0.0;
            nRotateAbout = 0;
            nInterpMethod = INTERP_Bilinear;
        }

        public void SetInputGrid(string sInputPath)
        {
            sInputGridFile = sInputPath;
            // The output sits beside the input with "_rotated.ers" added. For example, "d\a.tif"
            // becomes "d\a_rotated.ers".
            sOutputGridFile = Path.GetDirectoryName(sInputPath) + "\\" + Path.GetFileNameWithoutExtension(sInputPath) + "_rotated.ers";
        }

        public void CopySharableProperties(RotateProperties props)
        {
            // The input path, output path and format are left as they are, since they belong to
            // this job.
            bOpenOutputFiles = props.bOpenOutputFiles;
            dRotationAngle = props.dRotationAngle;
            nRotateAbout = props.nRotateAbout;
            nInterpMethod = props.nInterpMethod;
        }

        public void SetListItem(ref ListViewItem lvi)
        {
            lvi.SubItems.Clear();
            lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));
            // Any nRotateAbout other than 0 is shown as "origin".
            lvi.SubItems.Add(dRotationAngle + " degrees about " + (nRotateAbout == 0 ? "centre" : "origin") + ", " + ResampleProperties.InterpName(nInterpMethod));
            lvi.Text = sUtilityName;
        }
    }
}
