namespace GridUtilityBatch
{
    /// <summary>
    /// Settings for one queued surface area or surface roughness job.
    /// </summary>
    public class SurfaceAreaProperties : GridUtilityProperties
    {
        public SurfaceAreaProperties()
        {
            sUtilityName = "Surface area";
            sInputGridFile = "";
            sOutputGridFile = "";
            sOutputFormat = "ERMapper";

            nSurfaceAreaType = (int)EnvPages.SurfaceArea.eSurfaceAreaType.SurfaceArea;
        }


        // Input parameters
        public string sOutputGridFile;
        public string sOutputFormat;

        // EnvPages.SurfaceArea settings embedded here
        public int nSurfaceAreaType;        // Surface area or surface roughness


        public void SetInputGrid(string sInputPath)
        {
            // Set the input grid file path
            sInputGridFile = sInputPath;

            // Default the output file path to the same name as the input file, but with a .ers extension
            sOutputGridFile = System.IO.Path.GetDirectoryName(sInputPath) + "\\" + System.IO.Path.GetFileNameWithoutExtension(sInputPath) + "_surface_area.ers";
        }


        /// <summary>
        /// Only the open-outputs flag and the surface area type are shared; input and output paths
        /// stay per job.
        /// </summary>
        public void CopySharableProperties(GridUtilityBatch.SurfaceAreaProperties props)
        {
            // Copy any editable properties into our own
            bOpenOutputFiles = props.bOpenOutputFiles;

            nSurfaceAreaType = props.nSurfaceAreaType;      // Surface area or surface roughness
        }


        public void SetListItem(ref System.Windows.Forms.ListViewItem lvi)
        {
            // Populate the list view item with sub items
            lvi.SubItems.Clear();
            lvi.SubItems.Add(System.IO.Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(System.IO.Path.GetFileName(sOutputGridFile));

            string sSurfaceAreaType = "";
            switch (nSurfaceAreaType)
            {
                case (int)EnvPages.SurfaceArea.eSurfaceAreaType.SurfaceArea:
                    sSurfaceAreaType = "Surface area";
                    break;

                case (int)EnvPages.SurfaceArea.eSurfaceAreaType.SurfaceRoughness:
                    sSurfaceAreaType = "Surface roughness";
                    break;
            }
            
            // An unlisted type value gives an empty column rather than an error.
            lvi.SubItems.Add(sSurfaceAreaType);

            // Set last because clearing the sub items also clears the item text.
            lvi.Text = sUtilityName;
        }


    }
}
