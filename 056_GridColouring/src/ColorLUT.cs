using System;
using System.Drawing;
using System.IO;

namespace Galrono
{
    /// <summary>
    /// A colour table (.clr, .lut, .tbl, .vcp) resampled to 256 colours.
    /// </summary>
    public class ColorLUT
    {
        public string _sName;
        public Color[] _list256;

        /// <summary>
        /// Reads the table through Grid.LoadColorTable; an unreadable file gives a grey ramp.
        /// </summary>
        public bool LoadFromFile(string sPathFile)
        {
            Color[] colors = Grid.LoadColorTable(null, sPathFile, true);
            if (colors.Length == 0)
                return false;
            _list256 = new Color[256];
            for (int i = 0; i < 256; i++)
                _list256[i] = colors[(int)Math.Round(i * (colors.Length - 1) / 255.0)];
            _sName = Path.GetFileName(sPathFile);
            return true;
        }

        /// <summary>
        /// Loads the table of the given file name from the folder; a name without extension is
        /// tried with each colour table extension in turn.
        /// </summary>
        public bool LoadByName(string sDirectory, string sName)
        {
            if (string.IsNullOrEmpty(sName) || string.IsNullOrEmpty(sDirectory))
                return false;
            string sPath = Path.Combine(sDirectory, sName);
            foreach (string ext in new string[] { "", ".clr", ".lut", ".tbl", ".vcp" })
            {
                if (File.Exists(sPath + ext))
                    return LoadFromFile(sPath + ext);
            }
            return false;
        }
    }
}
