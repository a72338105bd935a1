/*
 * Holds the settings for one Overlay job: an input grid, an output grid, a vector file, and how
 * features, an optional buffer and the background are written. SetInputGrid derives the output
 * path from the input. CopySharableProperties takes another job's settings but not its paths.
 * SetListItem renders the job as a list row.
 */
using System.Windows.Forms;
using System.IO;

namespace GridUtilityBatch
{
    public class OverlayProperties
        : GridUtilityProperties
    {
        /// <summary>
        /// The format defaults to ERMapper, and SetInputGrid always gives the output an .ers
        /// extension.
        /// </summary>
        public string sOutputGridFile; public string sOutputFormat;

        public string sInputVectorFile;
        public int nOverlayType;
            //0 = not overlayed
            //1 = copy grid
            //2 = constant value
            //3 = field
        public float fOverlayValue;
        public string sOverlayFieldName;
        /// <summary>
        /// The constructor leaves this null; CopySharableProperties assigns the other job's array
        /// reference, so both objects then share one array.
        /// </summary>
        public string[] sFieldNames;

        public float fBufferZone;
        public int nBufferZoneUnits;    //0=map, 1=cells

        public int nBackgroundType;
            //0 = null
            //1 = copy grid
            //2 = constant value
        public float fBackgroundValue;

        public int nOverlapOption;

        public OverlayProperties()
        {
            sUtilityName            = "Overlay";
            sInputGridFile          = "";
            sOutputGridFile         = "";
            sOutputFormat           = "ERMapper";
            sInputVectorFile        = "";
            nOverlayType            = 0;
            fOverlayValue           = 0.0F;
            sOverlayFieldName       = "";
            fBufferZone             = 0.0F;
            nBufferZoneUnits        = 0;
            nBackgroundType         = 0;
            fBackgroundValue        = 0.0F;
            nOverlapOption          = 0;
        }

        public void SetInputGrid(string sInputPath)
        {
            sInputGridFile  = sInputPath;
            // Example: C:\data\dem.tif gives C:\data\dem_overlayed.ers, beside the input.
            sOutputGridFile = Path.GetDirectoryName(sInputPath) + "\\" + Path.GetFileNameWithoutExtension(sInputPath) + "_overlayed.ers";
        }

        public void CopySharableProperties(OverlayProperties props)
        {
            bOpenOutputFiles        = props.bOpenOutputFiles;
            // The vector file is cleared instead of copied, so each job needs its own vector file
            // chosen afterwards; grid paths and output format are left as they were.
            sInputVectorFile        = "";
            nOverlayType            = props.nOverlayType;
            fOverlayValue           = props.fOverlayValue;
            sOverlayFieldName       = props.sOverlayFieldName;
            sFieldNames             = props.sFieldNames;
            fBufferZone             = props.fBufferZone;
            nBufferZoneUnits        = props.nBufferZoneUnits;
            nBackgroundType         = props.nBackgroundType;
            fBackgroundValue        = props.fBackgroundValue;
            nOverlapOption          = props.nOverlapOption;
        }

        public void SetListItem(ref ListViewItem lvi)
        {
            // Clearing first makes a repeated call rebuild the row instead of appending to it.
            lvi.SubItems.Clear();

            lvi.SubItems.Add(Path.GetFileName(sInputGridFile));
            lvi.SubItems.Add(Path.GetFileName(sOutputGridFile));

            string sOverlay = ", overlay = ";
            // An overlay type outside 0 to 3 leaves the text as ", overlay = " with nothing after
            // it.
            switch (nOverlayType)
            {
                case 0: sOverlay += "null";                     break;
                case 1: sOverlay += "input grid";               break;
                case 2: sOverlay += fOverlayValue.ToString();   break;
                case 3: sOverlay += sOverlayFieldName + " field";      break;
            }

            string sBuffer = "";
            // A zero buffer omits this part; 2.5 with units 1 gives ", buffer 2.5 cells", and any
            // unit code but 0 reads as cells.
            if (fBufferZone != 0.0F)
            {
                sBuffer = ", buffer " + fBufferZone.ToString() + (nBufferZoneUnits == 0 ? " grid units" : " cells");
            }

            string sBackground = ", background = ";
            switch (nBackgroundType)
            {
                case 0: sBackground += "null";                      break;
                case 1: sBackground += "input grid";                break;
                case 2: sBackground += fBackgroundValue.ToString(); break;
            }

            // Example: roads.shp, overlay type 2 with value 5, no buffer, background type 0 gives
            // "roads.shp, overlay = 5, background = null".
            string sListDetail = Path.GetFileName(sInputVectorFile) + sOverlay + sBuffer + sBackground;

            lvi.SubItems.Add(sListDetail);
            lvi.Text = sUtilityName;
        }
    }
}
