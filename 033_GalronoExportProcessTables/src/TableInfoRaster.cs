/*
 * Holds raster table details: source path, pixel width and height, a private scale percentage and
 * output image choices.
 */
namespace Galrono.Export.ProcessTables
{
    public class TableInfoRaster : TableInfo
    {
        public bool bImage;
        public string strPathFileSrc;
        public int nWidth;
        public int nHeight;
        private double dScalePercent;
        public bool bImageOut;
        public string sImageFormatOut;

        public TableInfoRaster()
        {

        }
    }
}
