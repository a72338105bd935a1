/*
 * Keeps the settings for one Statistics job in the batch, starting from the defaults set in the
 * constructor. SetInputGrid sets the input grid and derives an output path beside it.
 * CopySharableProperties takes the editable settings from another instance but leaves this job's
 * file paths alone, so one edited set can be applied across many grids. SetListItem turns the
 * current settings into a list view row.
 */
namespace GridUtilityBatch
{
    public class StatisticsProperties : GridUtilityProperties
    {
        public StatisticsProperties()
        {
            sUtilityName = "Statistics";
            sInputGridFile = "";
            sOutputFile = "";
            sOutputFormat = "ERMapper";

            // Defaults: use the input grid's own extents, handle only the biggest object, write to
            // a vector file, and report the dominant value for grid output.
            nInputType = (int)EnvPages.Statistics.eInputType.InputGridBBox;
            sInputVectorOrGridFile = "";
            sIDField = "";

            nObjectsToProcess = (int)EnvPages.Statistics.eObjectsToProcess.OnlyBiggestObject;

            nOutputType = (int)EnvPages.Statistics.eOutputType.OutputToVectorFile;

            nGridOutputProperty = (int)EnvPages.Statistics.eGridOutputProperty.DominantValue;
        }


        // Input parameters
        public string sOutputFile;
        public string sOutputFormat;

        // EnvPages.Statistics settings embedded here
        public int nInputType;
        public string sInputVectorOrGridFile;
        public string sIDField;
        /// <summary>
        /// The constructor does not set this, so it stays null until CopySharableProperties copies
        /// it in; that copy shares the other instance's array rather than cloning it.
        /// </summary>
        public string[] sFieldNames;
        public int nObjectsToProcess;

        public int nOutputType;
        public int nGridOutputProperty;


        /// <summary>
        /// Example: input C:\data\dem.ers gives the output C:\data\dem_stats.tab, replacing any
        /// output path set earlier.
        /// </summary>
        public void SetInputGrid(string sInputPath)
        {
            // Set the input grid file path
            sInputGridFile = sInputPath;

            // Default the output file path to the same name as the input file, but with a .tab extension
            sOutputFile = System.IO.Path.GetDirectoryName(sInputPath) + "\\" + System.IO.Path.GetFileNameWithoutExtension(sInputPath) + "_stats.tab";
        }


        /// <summary>
        /// The input path, output path and output format are not copied, so each job keeps its own
        /// files while taking on the shared settings.
        /// </summary>
        public void CopySharableProperties(GridUtilityBatch.StatisticsProperties props)
        {
            // Copy any editable properties into our own
            bOpenOutputFiles = props.bOpenOutputFiles;

            nInputType = props.nInputType;
            sInputVectorOrGridFile = props.sInputVectorOrGridFile;
            sIDField = props.sIDField;
            sFieldNames = props.sFieldNames;
            nObjectsToProcess = props.nObjectsToProcess;

            nOutputType = props.nOutputType;
            nGridOutputProperty = props.nGridOutputProperty;
        }


        public void SetListItem(ref System.Windows.Forms.ListViewItem lvi)
        {
            // Populate the list view item with sub items
            lvi.SubItems.Clear();
            lvi.SubItems.Add(System.IO.Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(System.IO.Path.GetFileName(sOutputFile));

            string sInputType = "";
            // An input type outside the three listed cases leaves the label empty instead of
            // failing.
            switch (nInputType)
            {
                case (int)EnvPages.Statistics.eInputType.InputVectorFile:
                    sInputType = "Use vector file";
                    break;
                case (int)EnvPages.Statistics.eInputType.UseIntegerGrid:
                    sInputType = "Use integer grid";
                    break;
                case (int)EnvPages.Statistics.eInputType.InputGridBBox:
                    sInputType = "Use input grid extents";
                    break;
            }

            string sOutputType = "";
            switch (nOutputType)
            {
                case (int)EnvPages.Statistics.eOutputType.OutputToVectorFile:
                    sOutputType = "Output to vector file";
                    break;
                case (int)EnvPages.Statistics.eOutputType.OutputToGrid:
                    sOutputType = "Output to grid file";
                    break;
            }

            // Third column: the input type label, the vector or grid file path in full rather than
            // just its name, then the output type label.
            lvi.SubItems.Add(sInputType + ", file: " + sInputVectorOrGridFile + "," + sOutputType);

            lvi.Text = sUtilityName;

        }


    }
}
