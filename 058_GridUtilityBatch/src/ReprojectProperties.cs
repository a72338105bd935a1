/*
 * Holds the settings for one reprojection job in a batch: the input and output grid paths, the
 * output format, the source and target coordinate systems, and three integer option flags.
 * SetInputGrid sets the output path from the input path, CopySharableProperties copies
 * job-independent settings from another job, and SetListItem shows the job as a list view row.
 */
using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
    public class ReprojectProperties : GridUtilityProperties
    {
        public string sOutputGridFile;
        public string sOutputFormat;
        public string sSourceCoordSys;
        public string sSourceCoordSysCategory;
        public string sSourceCoordSysMember;
        public string sTargetCoordSys;
        public string sTargetCoordSysCategory;
        public string sTargetCoordSysMember;
        public int nUseNTv2GridShift;
        public int nInterpMethod;
        public int nMakeCellsSquare;

        /// <summary>
        /// The output format starts as "ERMapper" and square cells start switched on; the other
        /// flags start at 0.
        /// </summary>
        public ReprojectProperties()
        {
            sUtilityName = "Reproject";
            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";
            sSourceCoordSys         = "";
            sSourceCoordSysCategory = "";
            sSourceCoordSysMember   = "";
            sTargetCoordSys = "";
            sTargetCoordSysCategory = "";
            sTargetCoordSysMember   = "";

            nUseNTv2GridShift = 0;
            nInterpMethod = 0;
            nMakeCellsSquare = 1;
        }

        public void SetInputGrid(string sInputPath)
        {
            sInputGridFile = sInputPath;
            // For example, C:\data\grid.tif gives C:\data\grid_reprojected.ers; the extension is
            // .ers whatever sOutputFormat holds.
            sOutputGridFile = Path.GetDirectoryName(sInputPath) + "\\" + Path.GetFileNameWithoutExtension(sInputPath) + "_reprojected.ers";
        }

        /// <summary>
        /// This leaves the utility name, the output format and both grid paths alone, so each job
        /// keeps its own files.
        /// </summary>
        public void CopySharableProperties(ReprojectProperties props)
        {
            bOpenOutputFiles = props.bOpenOutputFiles;

            sSourceCoordSys = props.sSourceCoordSys;
            sSourceCoordSysCategory = props.sSourceCoordSysCategory;
            sSourceCoordSysMember = props.sSourceCoordSysMember;

            sTargetCoordSys = props.sTargetCoordSys;
            sTargetCoordSysCategory = props.sTargetCoordSysCategory;
            sTargetCoordSysMember = props.sTargetCoordSysMember;

            nUseNTv2GridShift = props.nUseNTv2GridShift;
            nInterpMethod = props.nInterpMethod;
            nMakeCellsSquare = props.nMakeCellsSquare;
        }

        public void SetListItem(ref System.Windows.Forms.ListViewItem lvi)
        {
            // Clearing first stops repeated calls from adding the same columns again.
            lvi.SubItems.Clear();
            lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));
            // Only the member names are shown, so a job with no coordinate systems chosen reads
            // "From  to ".
            string sProj = "From " + sSourceCoordSysMember + " to " + sTargetCoordSysMember;
            lvi.SubItems.Add(sProj);
            lvi.Text = sUtilityName;

        }



    }
}
