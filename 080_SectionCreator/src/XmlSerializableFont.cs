/*
 * Stores a font's name, size and style as plain get/set properties so the font can be serialized,
 * and converts to and from System.Drawing.Font.
 */
using System.Drawing;

namespace SectionCreator
{
    public class XmlSerializableFont
    {
        private string _fontName;
        private float _fontSize;
        private FontStyle _fontStyle;

        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }
        public float FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }
        public FontStyle FontStyle
        {
            get { return _fontStyle; }
            set { _fontStyle = value; }
        }

        /// <summary>
        /// Copies only name, size and style; other Font settings, such as the unit, are not kept.
        /// </summary>
        public static XmlSerializableFont FromFont(Font font)
        {
            return new XmlSerializableFont() { FontName = font.Name, FontSize = font.Size, FontStyle = font.Style };
        }

        public Font ToFont()
        {
            return ToFont(this);
        }

        /// <summary>
        /// Builds a new Font on every call, and the caller owns the returned object, since Font is
        /// IDisposable. A null argument throws.
        /// </summary>
        public static Font ToFont(XmlSerializableFont xmlSerializableFont)
        {
            return new Font(xmlSerializableFont.FontName, xmlSerializableFont.FontSize, xmlSerializableFont.FontStyle);
        }
    }
}
