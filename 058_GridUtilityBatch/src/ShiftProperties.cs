using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
    public class ShiftProperties : GridUtilityProperties
    {
        public string sOutputGridFile;
        public string sOutputFormat;
        public double dShiftX;
        public double dShiftY;

        public ShiftProperties()
        {
            sUtilityName = "Shift";
            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";
            dShiftX = 0.0;
            dShiftY = 0.0;
        }

        public void SetInputGrid(string sInputPath)
        {
            sInputGridFile = sInputPath;
            // The output is named after the input with "_shifted.ers" added, in the same folder.
            sOutputGridFile = Path.GetDirectoryName(sInputPath) + "\\" + Path.GetFileNameWithoutExtension(sInputPath) + "_shifted.ers";
        }

        public void CopySharableProperties(ShiftProperties props)
        {
            // Only the shift amounts and the open flag are shared; each job keeps its own files
            // and format.
            bOpenOutputFiles = props.bOpenOutputFiles;
            dShiftX = props.dShiftX;
            dShiftY = props.dShiftY;
        }

        public void SetListItem(ref ListViewItem lvi)
        {
            lvi.SubItems.Clear();
            lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));
            lvi.SubItems.Add("Shift X " + dShiftX + ", Y " + dShiftY);
            lvi.Text = sUtilityName;
        }
    }
}
