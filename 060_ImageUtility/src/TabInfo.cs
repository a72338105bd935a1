using System.IO;

namespace ImageUtility
{
    /// <summary>
    /// What a raster TAB file says about its image: _sFileSrc is the image file name as the TAB
    /// writes it (the first quoted name on a line holding "File "), "" when there is none.
    /// </summary>
    class TabInfo
    {
        public string _sFileSrc = "";

        public void LoadFromFile(string sTabFile)
        {
            foreach (string line in File.ReadAllLines(sTabFile))
            {
                string[] pieces = line.Split('"');
                if (line.ToUpper().IndexOf("FILE ") >= 0 && pieces.Length > 2)
                {
                    _sFileSrc = pieces[1];
                    return;
                }
            }
        }
    }
}
