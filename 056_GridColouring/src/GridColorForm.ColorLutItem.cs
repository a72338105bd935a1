/*
 * Gives each colour table entry in the form a display name and a 20 by 10 thumbnail bitmap.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using Galrono;
using Galrono.Windows.Forms;

namespace GridColouring
{
    /// <summary>
    /// Summary description for GridColorForm.
    /// </summary>
    public partial class GridColorForm : UtilityForm
    {
        private delegate void VoidString(string value);

        private partial struct ColorLutItem
        {
            public ColorLutItem(string strColorLut)
            {
                strColorLutPath = strColorLut;
                bParsePath = true;
                bitmapThumb = new Bitmap(20, 10);
            }

            public override string ToString()
            {
                // A path shows as its lower-cased file name; with bParsePath false the stored
                // string is shown unchanged.
                if (bParsePath)
                    return Path.GetFileName(strColorLutPath).ToLower();
                else
                    return strColorLutPath;
            }
        }
    }
}
