/*
 * Keeps the settings for one Vectorize job in the batch, with defaults set in the constructor.
 * SetInputGrid sets the input grid and derives a vector output path beside it.
 * CopySharableProperties takes the editable settings from another instance but keeps this job's
 * file paths and format. SetListItem builds a list view row describing the job. The mode and the
 * three on/off settings are integers cast from EnvPages.Vectorize enums.
 */
namespace GridUtilityBatch
{
    public class VectorizeProperties : GridUtilityProperties
    {
        public VectorizeProperties()
        {
            sUtilityName = "Vectorize";
            sInputGridFile = "";
            sOutputVectorFile = "";
            sOutputFormat = "TAB";

            // Defaults: one shape for the grid extents, outlined but not filled, and not matching
            // the grid's colouring.
            nMode = (int)EnvPages.Vectorize.eMode.GridExtents;
            nFilled = (int)EnvPages.Vectorize.eState.No;
            nOutlined = (int)EnvPages.Vectorize.eState.Yes;
            nMatchColouring = (int)EnvPages.Vectorize.eState.No;

        }


        // Input parameters
        public string sOutputVectorFile;
        public string sOutputFormat;

        // EnvPages.Vectorize settings embedded here
        public int nMode;
        public int nFilled;
        public int nOutlined;
        public int nMatchColouring;


        /// <summary>
        /// Example: C:\data\dem.ers gives C:\data\dem_vectorized.tab, overwriting any earlier
        /// output path.
        /// </summary>
        public void SetInputGrid(string sInputPath)
        {
            // Set the input grid file path
            sInputGridFile = sInputPath;

            // Default the output file path to the same name as the input file, but with a .tab extension
            sOutputVectorFile = System.IO.Path.GetDirectoryName(sInputPath) + "\\" + System.IO.Path.GetFileNameWithoutExtension(sInputPath) + "_vectorized.tab";
        }


        public void CopySharableProperties(GridUtilityBatch.VectorizeProperties props)
        {
            // Copy any editable properties into our own
            bOpenOutputFiles = props.bOpenOutputFiles;

            nMode = props.nMode;

            nFilled = props.nFilled;    // True, fill the polygons
            nOutlined = props.nOutlined;   // True, outline the polygons
            nMatchColouring = props.nMatchColouring;    // True, match the colouring of the input grid
        }


        /// <summary>
        /// Columns in order: the input file name, the output file name, then a summary. With the
        /// defaults the summary reads "Grid extents, outlined, hollow, not matching colouring".
        /// </summary>
        public void SetListItem(ref System.Windows.Forms.ListViewItem lvi)
        {
            // Populate the list view item with sub items
            lvi.SubItems.Clear();
            lvi.SubItems.Add(System.IO.Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(System.IO.Path.GetFileName(sOutputVectorFile));

            string sMode;
            switch (nMode)
            {
                case (int)EnvPages.Vectorize.eMode.EveryGridCell:
                    sMode = "Every grid cell";
                    break;
                case (int)EnvPages.Vectorize.eMode.EveryDiscreteValue:
                    sMode = "Each discrete grid value";
                    break;
                case (int)EnvPages.Vectorize.eMode.NonNullRegions:
                    sMode = "Non-null regions";
                    break;
                case (int)EnvPages.Vectorize.eMode.GridExtents:
                    sMode = "Grid extents";
                    break;
                // An unrecognised mode shows as a question mark instead of failing.
                default:
                    sMode = "?";
                    break;
            }

            string sOutlined;
            // Each flag counts as on only when it equals eState.Yes; any other value gives the
            // negative wording.
            if (nOutlined == (int)EnvPages.Vectorize.eState.Yes)
                sOutlined = ", outlined";
            else
                sOutlined = ", not outlined";

            string sFilled;
            if (nFilled == (int)EnvPages.Vectorize.eState.Yes)
                sFilled = ", filled";
            else
                sFilled = ", hollow";

            string sMatchColouring;
            if (nMatchColouring == (int)EnvPages.Vectorize.eState.Yes)
                sMatchColouring = ", matching colouring";
            else
                sMatchColouring = ", not matching colouring";

            lvi.SubItems.Add(sMode + sOutlined + sFilled + sMatchColouring);

            lvi.Text = sUtilityName;
        }
    }
}
