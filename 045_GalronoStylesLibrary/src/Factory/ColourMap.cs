/*
 * Builds line, point and polygon style collections from a colour-map table, one candidate style
 * per row. Each public Read method loads the whole table from the constructor's file name through
 * MapInfoTable.ReadAll and passes the DataTable to the matching internal converter. The converters
 * read fixed pen, brush and symbol columns and pack each red, green and blue triple into one
 * colour value. Each style's description comes from the column named at construction, and rows
 * whose description is empty are skipped.
 */
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;
using System;
using System.Data;
using System.Drawing;

namespace Galrono.StylesLibrary.Factory
{
    public class ColourMap
    {
        private string _fileName;
        private string _fieldDescription;

        public ColourMap(string fileName, string fieldDescription)
        {
            _fileName = fileName;
            _fieldDescription = fieldDescription;
        }

        /// <summary>
        /// A -1 in any component yields -1. Otherwise alpha is 0, so 255, 0, 0 packs to 0x00FF0000,
        /// which is 16711680. Components outside 0 to 255, other than -1, make Color.FromArgb
        /// throw.
        /// </summary>
        private int getARGBColour(int r, int g, int b)
        {
            if (r == -1 || g == -1 || b == -1)
                return -1;
            return Color.FromArgb(0, r, g, b).ToArgb();
        }

        public StylesCollection<PolygonStyle> ReadPolygonStylesFromColourMap()
        {
            using (DataTable dt = MapInfoTable.ReadAll(_fileName, null))
            {
                return ReadPolygonStylesFromColourTable(dt);
            }
        }

        /// <summary>
        /// A null table gives an empty collection. Every numeric column is converted before the row
        /// is filtered, so a null in any of them throws even on a row that would be skipped. Rows
        /// are kept only when they have a description and a pattern above zero.
        /// </summary>
        internal StylesCollection<PolygonStyle> ReadPolygonStylesFromColourTable(DataTable dt)
        {
            StylesCollection<PolygonStyle> items = new StylesCollection<PolygonStyle>();

            string description = string.Empty;

            if (dt != null){
                int pen, penSize,  penColour,foreColour,backColour,patten;
                foreach (DataRow row in dt.Rows)
                {
                    description = ReadDescriptionAttribute(row, _fieldDescription);
                    pen = Convert.ToInt32(row["Pen_Style"]);
                    penSize = Convert.ToInt32(row["Pen_Thick"]);
                    penColour = getARGBColour(Convert.ToInt32(row["Pen_Red"]), Convert.ToInt32(row["Pen_Green"]), Convert.ToInt32(row["Pen_Blue"]));
                    foreColour = getARGBColour(Convert.ToInt32(row["Fore_Red"]), Convert.ToInt32(row["Fore_Green"]), Convert.ToInt32(row["Fore_Blue"]));
                    backColour = getARGBColour(Convert.ToInt32(row["Back_Red"]), Convert.ToInt32(row["Back_Green"]), Convert.ToInt32(row["Back_Blue"]));
                    patten = Convert.ToInt32(row["Pattern"]);
                    if (!string.IsNullOrEmpty(description) && patten > 0)
                    {
                        // Kept rows get Ids 1, 2, 3 and so on in table order through the
                        // collection's Add.
                        items.Add(new PolygonStyle(description, string.Empty, patten, foreColour, backColour, penSize, pen, penColour, true, ""));
                    }
                }
            }
            return items;
        }

        private String ReadDescriptionAttribute(DataRow row, string fieldDescription)
        {

            // A DBNull description converts to an empty string, which the callers treat as a row
            // to skip.
            return Convert.ToString(row[fieldDescription]);

        }

        /// <summary>
        /// Unlike the polygon reader, this one converts the colour and pen columns only for rows
        /// that have a description.
        /// </summary>
        internal StylesCollection<LineStyle> ReadLineStylesFromColourTable(DataTable dt)
        {
            int colour;
            string description = string.Empty;
            StylesCollection<LineStyle> items = new StylesCollection<LineStyle>();

            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    description = ReadDescriptionAttribute(row, _fieldDescription);
                    if (!string.IsNullOrEmpty(description))
                    {
                        colour = getARGBColour(Convert.ToInt32(row["Pen_Red"]), Convert.ToInt32(row["Pen_Green"]), Convert.ToInt32(row["Pen_Blue"]));
                        items.Add(new LineStyle(description, string.Empty, Convert.ToInt32(row["Pen_Thick"]), Convert.ToInt32(row["Pen_Style"]), colour, true, ""));
                    }
                }
            }
            return items;
        }
      
        // LINE STYLES METHODS
        public StylesCollection<LineStyle> ReadLineStylesFromColourMap()
        {
            // The using block disposes the table only after the converter has finished building
            // the collection.
            using (DataTable dt = MapInfoTable.ReadAll(_fileName, null))
            {
                return ReadLineStylesFromColourTable(dt);
            }
        }

        // POINT STYLES METHODS
        public StylesCollection<PointStyle> ReadPointStylesFromColourMap()
        {
            using (DataTable dt = MapInfoTable.ReadAll(_fileName, null))
            {
                return ReadPointStylesFromColourTable(dt);
            }
        }

        internal StylesCollection<PointStyle> ReadPointStylesFromColourTable(DataTable dt)
        {
            StylesCollection<PointStyle> items = new StylesCollection<PointStyle>();
            string fontName = null;
            int symbolSize,fontChar;
            string description = string.Empty;
            int colour;
            PointStyle pointItem = null;

            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    // Symbol size and character are converted before the description check, so a
                    // null in either column throws on any row.
                    symbolSize = Convert.ToInt32(row["Sym_Size"]);
                    fontChar = Convert.ToInt32(row["Sym_Char"]);
                    description = ReadDescriptionAttribute(row, _fieldDescription);

                    if (!string.IsNullOrEmpty(description))
                    {
                        colour = getARGBColour(Convert.ToInt32(row["Sym_FRed"]), Convert.ToInt32(row["Sym_FGreen"]), Convert.ToInt32(row["Sym_FBlue"]));

                        // A non-empty symbol name selects a font-based symbol. It is a true-type
                        // symbol when that font is installed, and otherwise a bitmap symbol under
                        // that name. Without a name, the character code goes to CreateMapInfo.
                        if (!row.IsNull("Sym_Name") && Convert.ToString(row["Sym_Name"]).Length>0)
                        {
                            fontName = Convert.ToString(row["Sym_Name"]);

                            if (StyleHelper.InstalledFontExists(fontName))
                                pointItem = PointStyle.CreateTrueType(description, string.Empty, fontChar, colour, symbolSize, fontName, 0, 0f, true, "");
                            else
                                pointItem = PointStyle.CreateBitMap(description, string.Empty, fontName, colour, symbolSize, 0, true, "");
                            
                        }
                        else
                        {
                            pointItem = PointStyle.CreateMapInfo(description, string.Empty, fontChar, colour, symbolSize, true, "");
                        }
                        // pointItem is reassigned on every branch above, so a row never reuses the
                        // previous row's style.
                        if (pointItem != null)
                        {
                            items.Add(pointItem);
                        }
                    }

                }
            }
            return items;
        }
    }
}
