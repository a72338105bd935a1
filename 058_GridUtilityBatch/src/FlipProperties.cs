/*
 * Holds the settings for one flip job in a batch: input and output grid paths, output format, and
 * two flags that pick east-west and/or north-south flipping. SetInputGrid derives the output path
 * from the input path. CopySharableProperties copies only the flags and the open-output option
 * from another instance, so each job keeps its own file paths. SetListItem writes the job into a
 * list view row.
 */
namespace GridUtilityBatch
{
    public class FlipProperties : GridUtilityProperties
    {
        public string sOutputGridFile;
        public string sOutputFormat;

        public bool bFlipEastWest;
        public bool bFlipNorthSouth;

        public FlipProperties() : base()
        {
            sUtilityName = "Flip";

            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";

            // Flip settings
            bFlipEastWest = false;
            bFlipNorthSouth = false;
        }

        public void SetInputGrid(string sInputPath)
        {
            // Set input file name with associated output file name
            sInputGridFile = sInputPath;
            // The output goes in the input's folder as its base name plus "_flipped.ers", so
            // C:\data\dem.tif becomes C:\data\dem_flipped.ers; each call replaces any output path
            // set earlier.
            sOutputGridFile = System.IO.Path.GetDirectoryName(sInputPath) + @"\" + System.IO.Path.GetFileNameWithoutExtension(sInputPath) + "_flipped.ers";
        }

        public void CopySharableProperties(FlipProperties props)
        {
            bOpenOutputFiles = props.bOpenOutputFiles;

            bFlipEastWest = props.bFlipEastWest;
            bFlipNorthSouth = props.bFlipNorthSouth;
        }

        public void SetListItem(ref System.Windows.Forms.ListViewItem lvi)
        {
            lvi.SubItems.Clear();

            // Source grid file name
            lvi.SubItems.Add(System.IO.Path.GetFileName(sInputGridFile));

            // Destination grid file name
            lvi.SubItems.Add(System.IO.Path.GetFileName(sOutputGridFile));

            string sFlipAction = "No flip";
            // The combined case is tested first, so setting both flags shows one combined label
            // rather than only the east-west one.
            if (bFlipEastWest && bFlipNorthSouth)
            {
                sFlipAction = "Flip east-west and north-south";
            }
            else if (bFlipEastWest)
            {
                sFlipAction = "Flip east-west";
            }
            else if (bFlipNorthSouth)
            {
                sFlipAction = "Flip north-south";
            }

            lvi.SubItems.Add(sFlipAction);

            lvi.Text = sUtilityName;
        }
    }
}
