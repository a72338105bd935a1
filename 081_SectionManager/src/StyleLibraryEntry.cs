/*
 * Holds one named drawing style (symbol, pen, brush, or all three) and produces a cached preview
 * bitmap for each kind. Every property setter marks the affected preview as dirty, so GetImage
 * rebuilds a bitmap only when its settings have changed since it was last drawn. Symbol previews
 * are drawn directly with GDI+, while pen and brush previews come from PickPenForm and
 * PickBrushForm. The static factories fill the matching settings through the setters, so their
 * defaults and substitutions apply to factory input too.
 */
using System;
using System.Drawing;
using Galrono.Windows;

namespace SectionManager
{
    public class StyleLibraryEntry
    {
        /// <summary>
        /// Which preview GetImage() draws by default; All has no preview of its own, so GetImage()
        /// returns null for it.
        /// </summary>
        public enum StyleType
            {
                Symbol = 0, Pen = 1, Brush = 2, All = 3
            }
        /// <summary>
        /// Any change to ID, Description or Type marks all three previews dirty, even though none
        /// of the drawing code reads these fields.
        /// </summary>
        private string _ID;
        private string _description = string.Empty;
        private StyleType _type = StyleType.All;
       
        private Color _brushForeColor = Color.Black;
        private Color _brushBackColor = Color.Transparent;
        /// <summary>
        /// Pattern and pen style numbers are not interpreted here; they are passed unchanged to the
        /// preview builders.
        /// </summary>
        private int _brushPattern = 2;
        
        private Color _penColor = System.Drawing.Color.Black;
        private int _penStyle = 2;
        private int _penWidth = 1;
        
        /// <summary>
        /// Used again as the replacement whenever SymbolFontName is set to null or empty.
        /// </summary>
        private string _symbolFontName = "MapInfo Symbols";
        private int _symbolSize = 10;
        private char _symbolCode = '!';
        private Color _symbolForeground = Color.Black;
        private Color _symbolBackground = Color.Transparent;

        public string ID
        {
            get { return _ID; }
            set 
            {
                _ID = value;
                _dirtyPoint = true;
                _dirtyLine = true;
                _dirtyRegion = true;
            }
        }
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                _dirtyPoint = true;
                _dirtyLine = true;
                _dirtyRegion = true;
            }
        }
		public StyleType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                _dirtyPoint = true;
                _dirtyLine = true;
                _dirtyRegion = true;
            }
        }
        
		public Color BrushForeColor
        {
            get { return _brushForeColor; }
            set
            {
                _brushForeColor = value;
                _dirtyRegion = true;
            }
        }
        public Color BrushBackColor
        {
            get { return _brushBackColor; }
            set 
            {
                _brushBackColor = value;
                _dirtyRegion = true;
            }
        }
        public int BrushPattern
        {
            get { return _brushPattern; }
            set 
            {
                _brushPattern = value;
                _dirtyRegion = true;
            }
        }

        public Color PenColor
        {
            get { return _penColor; }
            set 
            {
                _penColor = value;
                _dirtyLine = true;
            }
        }
        public int PenStyle
        {
            get { return _penStyle; }
            set
            {
                _penStyle = value;
                _dirtyLine = true;
            }
        }
        public int PenWidth
        {
            get { return _penWidth; }
            set
            {
                _penWidth = value;
                _dirtyLine = true;
            }
        }

        public string SymbolFontName
        {
            get { return _symbolFontName; }
            set 
            {
                // A null or empty font name falls back to the default font name rather than being
                // stored.
                if (string.IsNullOrEmpty(value))
                    value = "MapInfo Symbols";
                _symbolFontName = value;
                _dirtyPoint = true;
            }
        }
        public int SymbolSize
        {
            get { return _symbolSize; }
            set 
            {
                // Zero or negative sizes become 10, so the preview font always gets a positive
                // size.
                if (value <= 0)
                    value = 10;
                _symbolSize = value;
                _dirtyPoint = true;
            }
        }
        public char SymbolCode
        {
            get { return _symbolCode; }
            set
            {
                // Control characters (below space) are replaced with '$', so the preview always
                // has a printable character to measure and draw.
                if (value < ' ')
                    value = '$';
                _symbolCode = value;
                _dirtyPoint = true;
            }
        }
        public Color SymbolForeground 
        {
            get { return _symbolForeground; }
            set 
            {
                _symbolForeground = value; 
                _dirtyPoint = true;
            }
        }
        public Color SymbolBackground
        {
            get { return _symbolBackground; }
            set 
            {
                // The check compares ARGB values, so only fully opaque black is replaced with
                // transparent; any other colour, including partly transparent black, is kept as
                // given.
                if (value.ToArgb().Equals(Color.Black.ToArgb()))
                    value = Color.Transparent;
                _symbolBackground = value; 
                _dirtyPoint = true;
            }
        }

        /// <summary>
        /// Cached previews, one per drawable style kind; each pairs with the dirty flag below it.
        /// The flags start false, but a null image still forces the first build.
        /// </summary>
        private Bitmap _imagePoint;
        private Bitmap _imageLine;
        private Bitmap _imageRegion;
        private bool _dirtyPoint;
        private bool _dirtyLine;
        private bool _dirtyRegion;

        public StyleLibraryEntry()
        {
        }

        #region Static Methods for the Different Types
        /// <summary>
        /// Builds a region entry; the pen settings are stored for the outline, but only the brush
        /// fields reach the region preview.
        /// </summary>
        public static StyleLibraryEntry NewRegion(string id, string description, Color foreground, Color background, int pattern, Color penColor, int penStyle, int penThickness)
        {
            StyleLibraryEntry e = new StyleLibraryEntry();
            e.Type = StyleType.Brush;
            e.ID = id;
            e.Description = description;
            e.BrushForeColor = foreground;
            e.BrushBackColor = background;
            e.BrushPattern = pattern;
            e.PenColor = penColor;
            e.PenStyle = penStyle;
            e.PenWidth = penThickness;
            return e;
        }

        public static StyleLibraryEntry NewPen(string id, string description, Color color, int style, int thickness)
        {
            StyleLibraryEntry e = new StyleLibraryEntry();
            e.Type = StyleType.Pen;
            e.ID = id;
            e.Description = description;
            e.PenColor = color;
            e.PenStyle = style;
            e.PenWidth = thickness;
            return e;
        }

        /// <summary>
        /// Sizes above 10000 are divided by 10000 using integer division, e.g. 120000 becomes 12
        /// and 10001 becomes 1; 10000 itself is kept as is. The SymbolSize setter then turns 0 or
        /// less into 10.
        /// </summary>
        public static StyleLibraryEntry NewSymbol(string id, string description, Color foreground, Color background, char code, string fontName, int size)
        {
            StyleLibraryEntry e = new StyleLibraryEntry();
            e.Type = StyleType.Symbol;
            e.ID = id;
            e.Description = description;
            e.SymbolForeground = foreground;
            e.SymbolBackground = background;
            e.SymbolCode = code;
            e.SymbolFontName = fontName;
            if (size > 10000)
                e.SymbolSize = size / 10000;
            else
                e.SymbolSize = size;
            return e;
        }

        /// <summary>
        /// Applies the same size scaling as NewSymbol before filling the pen and brush settings.
        /// </summary>
        public static StyleLibraryEntry NewAll(string id, string description, Color symForeground, Color symBackground, char symCode, string symFontName, int symSize, Color penColor, int penStyle, int penThickness, Color regionForeground, Color regionBackground, int regionPattern)
        {
            StyleLibraryEntry e = new StyleLibraryEntry();
            e.Type = StyleType.All;
            e.ID = id;
            e.Description = description;
            e.SymbolForeground = symForeground;
            e.SymbolBackground = symBackground;
            e.SymbolCode = symCode;
            e.SymbolFontName = symFontName;
            if (symSize > 10000)
                e.SymbolSize = symSize / 10000;
            else
                e.SymbolSize = symSize;
            e.PenColor = penColor;
            e.PenStyle = penStyle;
            e.PenWidth = penThickness;
            e.BrushForeColor = regionForeground;
            e.BrushBackColor = regionBackground;
            e.BrushPattern = regionPattern;
            return e;
        }
        #endregion
        /// <summary>
        /// Returns null when Type is All, because the overload has no All case.
        /// </summary>
        public Bitmap GetImage()
        {
            return GetImage(_type);
        }
        /// <summary>
        /// Rebuilds the requested preview only when it is missing or dirty, disposing the old
        /// bitmap first. The returned bitmap stays owned by this entry, and a later rebuild
        /// disposes it.
        /// </summary>
        public Bitmap GetImage(StyleType type)
        {
            try
            {
                switch (type)
                {
                    case StyleType.Symbol:
                        if (_dirtyPoint || _imagePoint == null)
                        {
                            if (_imagePoint != null)
                            {
                                _imagePoint.Dispose();
                                _imagePoint = null;
                            }
                            // The dirty flag is cleared only after a successful build. If building
                            // throws, the flag stays set and the next call tries again.
                            CreatePointStyleImage(out _imagePoint);
                            _dirtyPoint = false;
                        }
                        break;
                    case StyleType.Pen:
                        if (_dirtyLine || _imageLine == null)
                        {
                            if (_imageLine != null)
                            {
                                _imageLine.Dispose();
                                _imageLine = null;
                            }
                            CreatePenStyleImage(out _imageLine);
                            _dirtyLine = false;
                        }
                        break;
                    case StyleType.Brush:
                        if (_dirtyRegion || _imageRegion == null)
                        {
                            if (_imageRegion != null)
                            {
                                _imageRegion.Dispose();
                                _imageRegion = null;
                            }
                            CreateRegionStyleImage(out _imageRegion);
                            _dirtyRegion = false;
                        }
                        break;
                }
            }
            catch
            {
                // Any exception while building leaves that kind's cached image null, so the caller
                // receives null instead of an exception.
                switch (type)
                {
                    case StyleType.Symbol:
                        _imagePoint = null;
                        break;
                    case StyleType.Pen:
                        _imageLine = null;
                        break;
                    case StyleType.Brush:
                        _imageRegion = null;
                        break;
                }
            }
            // Unknown kinds and All fall through to null.
            switch (type)
            {
                case StyleType.Symbol:
                    return _imagePoint;
                case StyleType.Pen:
                    return _imageLine;
                case StyleType.Brush:
                    return _imageRegion;
                default:
                    return null;
            }
        }

        #region Build Symbol Image For Style
        /// <summary>
        /// Measures the symbol character on a throwaway 1x1 bitmap, then draws it onto a bitmap of
        /// exactly the measured size. The background is filled first, and the character is drawn
        /// over it at the origin.
        /// </summary>
        private void CreatePointStyleImage(out Bitmap image)
        {
            int width;
            int height;
            Font font;
            // If the Font constructor throws for this family name, Arial at the same size is used
            // instead.
            try
            {
                font = new Font(_symbolFontName, _symbolSize);
            }
            catch
            {
                font = new Font("Arial", _symbolSize);
            }
            using (Bitmap bitmap = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics bmapGraphics = Graphics.FromImage(bitmap))
                {
                    SizeF sizeF = bmapGraphics.MeasureString(_symbolCode.ToString(), font);
                    // Measured sizes are truncated to whole pixels, e.g. 13.7 by 15.2 becomes 13
                    // by 15.
                    width = (int)sizeF.Width;
                    height = (int)sizeF.Height;
                }
            }
            image = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics bmapGraphics = Graphics.FromImage(image))
            {
                // Filling the full rectangle gives the preview a solid background unless the
                // background colour is transparent.
                bmapGraphics.FillRectangle(new SolidBrush(_symbolBackground), new Rectangle(0, 0, width, height));
                bmapGraphics.DrawString(_symbolCode.ToString(), font, new SolidBrush(_symbolForeground), 0, 0);
            }
            font.Dispose();
        }
        #endregion

        #region Build Pen Image For Style
        /// <summary>
        /// Only the pen style and colour are passed to the preview builder; PenWidth does not
        /// change the image.
        /// </summary>
        private void CreatePenStyleImage(out Bitmap image)
        {
          
            PickPenForm GP = new PickPenForm();
            image = GP.GetPreviewImage(_penStyle, _penColor);           
        }
        #endregion

        #region Build Brush Image For Line
        /// <summary>
        /// The brush preview depends only on the pattern and the two brush colours.
        /// </summary>
        private void CreateRegionStyleImage(out Bitmap image)
        {
          
            PickBrushForm GP = new PickBrushForm();
            image = GP.GetPreviewImage(_brushPattern, _brushForeColor, _brushBackColor); 
        } 
        #endregion
    }
}
