/*
 * Holds the settings for one grid-to-grid clip job: the input grid, output path and format, a
 * secondary grid file and band, and an action code. SetInputGrid derives the output path from the
 * input. CopySharableProperties copies the secondary grid, band, action and open-output flag from
 * another instance, leaving the per-job file paths alone. SetListItem fills a list view row.
 */
namespace GridUtilityBatch
{
    public class GridToGridClipProperties : GridUtilityProperties
    {
        public string sOutputGridFile;
        public string sOutputFormat;

        public string sSecondaryGridFile;
        public int nSecondaryGridBand;

        public int nAction;

        public GridToGridClipProperties() : base()
        {
            sUtilityName = "Grid to grid clip";

            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";

            sSecondaryGridFile = "";
            nSecondaryGridBand = 0;

            nAction = 0;
        }

        public void SetInputGrid(string sInputPath)
        {
            // Set input file name with associated output file name
            sInputGridFile = sInputPath;
            // Output sits beside the input with a suffix, so C:\data\dem.tif gives
            // C:\data\dem_clipped_to_grid.ers.
            sOutputGridFile = System.IO.Path.GetDirectoryName(sInputPath) + @"\" + System.IO.Path.GetFileNameWithoutExtension(sInputPath) + "_clipped_to_grid.ers";
        }

        public void CopySharableProperties(GridToGridClipProperties props)
        {
            bOpenOutputFiles = props.bOpenOutputFiles;

            sSecondaryGridFile = props.sSecondaryGridFile;
            nSecondaryGridBand = props.nSecondaryGridBand;

            nAction = props.nAction;
        }

        public void SetListItem(ref System.Windows.Forms.ListViewItem lvi)
        {
            lvi.SubItems.Clear();

            // Source grid file name
            lvi.SubItems.Add(System.IO.Path.GetFileName(sInputGridFile));

            // Destination grid file name
            lvi.SubItems.Add(System.IO.Path.GetFileName(sOutputGridFile));

            // The third column is always added as empty text, so nAction never appears in the row.
            string sAction = "";
            lvi.SubItems.Add(sAction);

            lvi.Text = sUtilityName;
        }
    }
}
