/*
 * A plain data holder with no behaviour: its public string fields start as null and its integer
 * fields start at zero until other code sets them.
 */
namespace ImageUtility
{
    class ImageInfo
    {
        public string strTableName = null;
        public string strPathFileTAB = null;
        public string strCoordSys = null;
        public string strProjNice = null;
        public string strPathFileIMG = null;
        public int nWidth = 0;
        public int nHeight = 0;
        public int nSupportedErr = 0;
        public int nRectifiedError = 0;
    }
}
