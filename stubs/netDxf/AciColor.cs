// Stands in for netDxf's netDxf.AciColor: an AutoCAD Color Index (DXF group code 62) and its RGB value.
using System;
using System.Drawing;

namespace netDxf
{
    /// <summary>An AutoCAD Color Index: 1-255 colours, 0 ByBlock, 256 ByLayer.</summary>
    public class AciColor
    {
        public short Index { get; private set; }

        public AciColor(short index)
        {
            Index = index;
        }

        /// <summary>The RGB colour of the index in the standard ACI palette (white for ByBlock/ByLayer).</summary>
        public Color ToColor()
        {
            int i = Index;
            switch (i)
            {
                case 1: return Color.Red;
                case 2: return Color.Yellow;
                case 3: return Color.Lime;
                case 4: return Color.Cyan;
                case 5: return Color.Blue;
                case 6: return Color.Magenta;
                case 8: return Color.FromArgb(128, 128, 128);
                case 9: return Color.FromArgb(192, 192, 192);
            }
            if (i >= 250 && i <= 254)
            {
                int g = 51 + (i - 250) * 41;
                return Color.FromArgb(g, g, g);
            }
            if (i < 10 || i > 249)
                return Color.White;
            // 10-249: 24 hues 15 degrees apart; within each ten, five values (255, 204, 153, 127, 76),
            // each full and half saturated.
            int k = i % 10;
            double v = new[] { 255, 204, 153, 127, 76 }[k / 2];
            double min = (k % 2 == 1) ? v / 2 : 0;
            double hue = (i / 10 - 1) * 15.0;
            int sector = (int)(hue / 60);
            double f = (hue - sector * 60) / 60;
            double up = min + (v - min) * f, down = v - (v - min) * f;
            double r, gr, b;
            switch (sector)
            {
                case 0: r = v; gr = up; b = min; break;
                case 1: r = down; gr = v; b = min; break;
                case 2: r = min; gr = v; b = up; break;
                case 3: r = min; gr = down; b = v; break;
                case 4: r = up; gr = min; b = v; break;
                default: r = v; gr = min; b = down; break;
            }
            return Color.FromArgb((int)r, (int)gr, (int)b);
        }
    }
}
