/*
 * Checks, ignoring case, whether an installed font family has the given name by scanning the
 * system's installed families and taking the first match.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

namespace Galrono.StylesLibrary.Styles
{
    public class StyleHelper
    {
        public static bool InstalledFontExists(string fontName)
        {
            var fontExists = false;
            FontFamily fontFamily = null;

            FontFamily[] installedFonts;

            InstalledFontCollection installedFontCollection = new InstalledFontCollection();

            installedFonts = installedFontCollection.Families;

            if (installedFonts != null && installedFonts.Length > 0)
            {
                // A null fontName throws as soon as a family is compared, and ToLower uses the
                // current culture.
                fontFamily = installedFonts.Where(o => o.Name.ToLower() == fontName.ToLower()).FirstOrDefault();
            }
            if (fontFamily != null && fontFamily.Name != null)
            {
                fontExists = true;
            }
            return fontExists;
        }
    }
}
