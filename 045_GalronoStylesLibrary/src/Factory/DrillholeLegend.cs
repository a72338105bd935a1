/*
 * Converts polygon styles to and from a tab-separated legend text file with a ".leg" extension.
 * ExportToLeg writes a header block and then a brace-delimited LEG section with one row per
 * described style. In each row, colours are turned into blue-green-red integers and pen widths
 * into points. ReadLegFormat goes the other way: LoadLeg parses the file line by line into a
 * DataTable whose columns are the P_ constants, and each row then becomes a PolygonStyle.
 * Duplicates are reported through the out parameter, and only distinct styles are returned. Both
 * pen-width conversions share the MIConnection created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Globalization;
using Galrono.StylesLibrary.General;
using Galrono.StylesLibrary.Styles;
using Galrono.StylesLibrary.BaseLibrary;


namespace Galrono.StylesLibrary.Factory
{
    public class DrillholeLegend
    {
        /// <summary>
        /// Keywords of the legend file. LoadLeg compares NAME, DATA_TYPE, LEG and TEXT against the
        /// trimmed text before '=' on each line.
        /// </summary>
        const string LEGEND_TABLE_BEGIN = "LegendTable Begin";
        const string VERSION = "Version";
        const string NAME = "Name";
        const string DESCRIPTION = "Description";
        const string DATA_TYPE = "DataType";
        const string TEXT = "TEXT";
        const string LEG = "LEG";
        const string LEGEND_TABLE_END = "LegendTable End";
        const string VERSION_NO = "1.0";
        const string CLOSURE_OPEN = "{";
        const string CLOSURE_END = "}";
        const char SPACE = ' ';
        const string LEG_EXTENSION = ".leg";

        /// <summary>
        /// Column names of the table built by CreateEmptyColourTable, filled by LoadLeg and read
        /// back by ReadLegFormat.
        /// </summary>
        const string LUTCOL_ID = "P_Name";
        const string LUTCOL_NUMERIC_FROM = "P_From";
        const string LUTCOL_NUMERIC_TO = "P_To";
        const string LUTCOL_TEXT_VALUE = "P_Value";
        const string LUTCOL_FOREGROUND = "P_Bfcol";
        const string LUTCOL_BACKGROUND = "P_Bbcol";
        const string LUTCOL_FILLPATTERN = "P_Bpat";
        const string LUTCOL_PENCOLOR = "P_Pcol";
        const string LUTCOL_PENSTYLE = "P_Psty";
        const string LUTCOL_PENPATTERN = "P_Ppat";

        /// <summary>
        /// Used only to convert pen widths between the internal width value and points.
        /// </summary>
        MIConnection _mapInfo;

        public DrillholeLegend()
        {
            _mapInfo = new MIConnection(true, true);    /* parameters don't actually matter in the following use */
        }

        /// <summary>
        /// Public interface to export a styles lut
        /// </summary>
        /// <param name="styles"></param>
        /// <param name="LUTPath"></param>
        /// <param name="name"></param>
        public void ExportToLeg(IEnumerable<PolygonStyle> styles, string LUTPath, string name)
        {
            // Nothing is written, and no exception is raised, when styles is null or empty or the
            // target folder does not exist.
            if (styles != null && styles.Count() > 0 && Directory.Exists(LUTPath))
            {
                StringBuilder sb = new StringBuilder();
                // Two tabs indent header keys and style rows; single tabs separate the fields
                // inside a style row, which LoadLeg relies on when it splits rows on '\t'.
                string tabLevel1 = "\t\t";
                string tabLevel2 = "\t";

                sb.AppendLine(LEGEND_TABLE_BEGIN);
                sb.Append(tabLevel1);
                sb.Append(VERSION);
                sb.CreateValueExpression(VERSION_NO, true);

                sb.Append(tabLevel1);
                sb.Append(NAME);
                sb.Append(tabLevel1);
                sb.CreateValueExpression(name, true);

                sb.Append(tabLevel1);
                sb.Append(DESCRIPTION);
                sb.CreateValueExpression(string.Empty, true);

                sb.Append(tabLevel1);
                sb.Append(DATA_TYPE);
                sb.Append(tabLevel1);
                // DataType is always written as TEXT, so LoadLeg reads an exported file in its
                // text branch and takes the first field as the value.
                sb.CreateValueExpression(TEXT, false);

                sb.Append(tabLevel1);
                sb.Append(LEG);
                sb.Append(tabLevel1);
                // LoadLeg starts collecting style rows after the LEG key line and stops at a line
                // holding only '}'.
                sb.CreateValueExpression(CLOSURE_OPEN, false);

                foreach (PolygonStyle style in styles)
                {
                    // Styles without a description are left out entirely, because the description
                    // is the row's value field.
                    if (!string.IsNullOrEmpty(style.Description))
                    {
                        sb.Append(tabLevel1);
                        sb.Append(tabLevel1);
                        // Field order: description, empty text, fore colour, back colour, pattern,
                        // border colour, border style, border width in points. This matches
                        // indices 0 and 2 to 7 in LoadLeg's text branch, where index 1 is the
                        // empty text.
                        sb.EncloseValueQuotes(style.Description);
                        sb.Append(tabLevel2);

                        /* Mapper always saves with quotes even if there's no text */
                        sb.EncloseValueQuotes(string.Empty);

                        sb.Append(tabLevel2);
                        sb.Append(ARGBToBGR(style.ForeColour));
                        sb.Append(tabLevel2);
                        sb.Append(ARGBToBGR(style.BackColour));
                        sb.Append(tabLevel2);
                        sb.Append(style.Pattern);
                        sb.Append(tabLevel2);
                        sb.Append(ARGBToBGR(style.BorderColour));
                        sb.Append(tabLevel2);
                        sb.Append(style.BorderStyle);
                        sb.Append(tabLevel2);
                        // The width in points is read back by LoadLeg into P_Ppat and turned into
                        // a pen width again by PointsToPenWidth.
                        sb.Append(PenWidthToPoints(style.BorderWidth));
                        sb.Append(Environment.NewLine);
                    }
                }

                sb.Append(tabLevel2);
                sb.CreateValue(CLOSURE_END);

                sb.AppendLine(LEGEND_TABLE_END);

                // The file is LUTPath plus separator plus name plus ".leg"; an existing file of
                // that name is overwritten.
                using (StreamWriter sw = new StreamWriter(LUTPath + Path.DirectorySeparatorChar + name + LEG_EXTENSION))
                {
                    sw.Write(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Only read when MIConnection reports the pen width as pixels; if it is zero or negative,
        /// the width falls back to "1.0".
        /// </summary>
        public float DpIX { get; set; }
        /// <summary>
        /// Non-pixel widths are converted by MIConnection. Pixel widths use p * 72 / DpIX; for
        /// example, p = 2 with DpIX = 96 gives 144 / 96 = 1.5.
        /// </summary>
        public string PenWidthToPoints(int p)
        {
            if (!_mapInfo.IsPenWidthPixels(p))
                return Convert.ToString(_mapInfo.PenWidthToPoints(p));
            if (this.DpIX > 0)
                return Convert.ToString((p * 72) / this.DpIX);
            return "1.0";

        }

        /// <summary>
        /// Drops alpha and reverses the channel order into B * 65536 + G * 256 + R. For example,
        /// 0xFF112233 (R 0x11, G 0x22, B 0x33) gives 51 * 65536 + 34 * 256 + 17 = 3351057.
        /// </summary>
        private string ARGBToBGR(int colour)
        {
            //As leg colours in BGR we need to reverse the colours...
            Color colour1 = Color.FromArgb(colour);

            string color = string.Empty;

            // A colour of -1, which the formula would turn into 16777215, is written as this fixed
            // string instead; LoadLeg maps the same string back to -1.
            if (colour == -1)
            {
                color = "4278190080";
            }
            else
            {
                // Color.FromArgb splits the int into bytes, so each channel here is 0 to 255 and
                // the result never exceeds 16777215.
                color = Convert.ToString(colour1.B * 65536 + colour1.G * 256 + colour1.R);
            }

            return color;
        }

        public StylesCollection<PolygonStyle> ReadLegFormat(string inFileName, out IEnumerable<StyleBase> duplicates)
        {
            duplicates = null;
            StylesCollection<PolygonStyle> styles = new StylesCollection<PolygonStyle>();

            // An empty scheme means P_Name stays empty unless the file has a Name line. The table
            // is disposed once the styles are built.
            using (DataTable conversion = LoadLeg(inFileName, string.Empty))
            {
                if (conversion != null)
                {
                    // Whether the rows are text or numeric is judged from the rows rather than the
                    // DataType line. The text branch of LoadLeg never sets From or To, while the
                    // numeric branch always sets both.
                    bool isText = conversion.Rows.OfType<DataRow>().All(r => r.IsNull(LUTCOL_NUMERIC_FROM) && r.IsNull(LUTCOL_NUMERIC_TO));

                    // The ID is the text value, or "from-to" for numeric rows, such as "0-2.5". A
                    // fill pattern of 0 becomes 1. Fore and back colours have their alpha set to
                    // 0, so -1 becomes 16777215. The outline pattern becomes 1 when the pen style
                    // or the width in points is 0. The pen colour is copied unchanged.
                    List<PolygonStyle> combinedStyles = conversion.AsEnumerable().Select(rowItem =>
                new PolygonStyle(isText ? (string)rowItem[LUTCOL_TEXT_VALUE] : rowItem[LUTCOL_NUMERIC_FROM] + "-" + rowItem[LUTCOL_NUMERIC_TO], //ID       
                            string.Empty, //Description
                            ((int)rowItem[LUTCOL_FILLPATTERN] == 0) ? 1 : (int)rowItem[LUTCOL_FILLPATTERN], //Fill Pattern
                            Color.FromArgb(0, Color.FromArgb((int)rowItem[LUTCOL_FOREGROUND])).ToArgb(), //Fore color :)
                            Color.FromArgb(0, Color.FromArgb((int)rowItem[LUTCOL_BACKGROUND])).ToArgb()  ,//Back color
                            PointsToPenWidth((double)rowItem[LUTCOL_PENPATTERN]), //Outline Width is Point Pen Pattern
                            ((int)rowItem[LUTCOL_PENSTYLE] == 0 || (double)rowItem[LUTCOL_PENPATTERN] == 0) ? 1 : (int)rowItem[LUTCOL_PENSTYLE], //Outline Pattern
                            (int)rowItem[LUTCOL_PENCOLOR], //Outline Colour
                                                        true, ""))
                                                        .ToList();

                    // Duplicates are computed over the full list before Distinct removes them.
                    duplicates = StyleComparer.Duplicates(combinedStyles.AsEnumerable(), false);

                    //Linq Trickery :)
                    IEnumerable<PolygonStyle> polygonStyles = combinedStyles.Distinct(new StyleEqualityComparer()).Cast<PolygonStyle>().ToList();

                    // Distinct keeps the first style, in file order, of each group that
                    // StyleEqualityComparer treats as equal.
                    styles.AddRange(polygonStyles);
                }
            }

            return styles;
        }

        private int PointsToPenWidth(double pointWidth)
        {
            return _mapInfo.PointsToPenWidth(pointWidth);
        }

        public enum LUT_Type { Invalid, Numeric, Text }
        /// <summary>
        /// Returns a blank colour table
        /// </summary>
        /// <returns>DataTable</returns>
        private DataTable CreateEmptyColourTable(string name)
        {
            // The table is named after the file. All columns allow DBNull, so rows from the text
            // branch keep null From and To, which ReadLegFormat tests.
            return new DataTable(name) { Columns = 
                                                        { {LUTCOL_ID, typeof(string)},
                                                            {LUTCOL_NUMERIC_FROM, typeof(double)},
                                                            {LUTCOL_NUMERIC_TO, typeof(double)},                                         
                                                            {LUTCOL_TEXT_VALUE, typeof(string)},
                                                            {LUTCOL_FILLPATTERN, typeof(int)},
                                                            {LUTCOL_FOREGROUND, typeof(int)},
                                                            {LUTCOL_BACKGROUND, typeof(int)},
                                                            {LUTCOL_PENSTYLE, typeof(int)},
                                                            {LUTCOL_PENPATTERN, typeof(double)},
                                                            {LUTCOL_PENCOLOR, typeof(int)}}};
        }
        
        /// <summary>
        /// Swaps red and blue and forces alpha to 255. For example, 3351057 (0x00332211) splits
        /// into R 0x33, G 0x22, B 0x11 and comes back as 0xFF112233, undoing ARGBToBGR apart from
        /// alpha.
        /// </summary>
        private int BGRToRGB(int color)
        {
            //As leg colours in BGR we need to reverse the colours...
            Color tempColour = Color.FromArgb(color);
            return Color.FromArgb(tempColour.B, tempColour.G, tempColour.R).ToArgb();
        }

        /// <summary>
        /// P_Name starts as scheme and is replaced by any Name value that appears before the rows.
        /// </summary>
        public DataTable LoadLeg(string filename, string scheme)
        {
            string[] fileLines = File.ReadAllLines(filename);

            DataTable dtLut = CreateEmptyColourTable(filename);

            #region STYLES EXTRACTION
            // ch splits a key from its value, ct splits a style row into fields, and crStrip trims
            // quotes and spaces from values.
            char[] ch = { '=' };
            char[] ct = { '\t' };
            char[] crStrip ={ '"', ' ' };
            bool isText = false;
            bool inLegSection = false;
            string lutName = scheme;

            foreach (string row in fileLines)
            {

                // Lines without '=' give one item and are either the closing brace or a style row.
                // Lines with exactly one '=' are header keys. Lines with more than one '=' match
                // no case and are skipped.
                string[] lineItems = row.Split(ch);
                string lineHeader = lineItems[0].Trim();
                switch (lineItems.Length)
                {
                    case 1:
                        switch (lineHeader)
                        {
                            case "}":
                                {
                                    if (inLegSection)
                                        inLegSection = false;
                                }
                                break;
                            default:
                                {
                                    // Outside the LEG section, lines without '=' such as
                                    // "LegendTable Begin" are ignored.
                                    if (inLegSection)
                                    {
                                        //OK its within section so its one of our LUT values...
                                        string[] colourCart = lineHeader.Split(ct);

                                        if (colourCart.Length > 1)
                                        {
                                            // A '#' comment is cut off the last field only when it
                                            // starts after the first character (IndexOf > 0).
                                            int _lineComment = colourCart[colourCart.Length - 1].IndexOf('#');

                                            if (_lineComment > 0)
                                            {
                                                colourCart[colourCart.Length - 1] = colourCart[colourCart.Length - 1].Substring(0, _lineComment);
                                            }
                                        }

                                        DataRow legendRow = dtLut.NewRow();
                                        // Any failure while parsing or converting fields, such as
                                        // too few fields or a non-number, is swallowed, so that
                                        // row is simply not added.
                                        try
                                        {
                                            if (isText)
                                            {
                                                legendRow[LUTCOL_TEXT_VALUE] = colourCart[0].Trim(crStrip);
                                                // The fixed string written by ARGBToBGR for -1 maps
                                                // back to -1; every other value goes through
                                                // BGRToRGB.
                                                legendRow[LUTCOL_FOREGROUND] = colourCart[2] == "4278190080" ? -1 : BGRToRGB(Convert.ToInt32(colourCart[2]));
                                                if (colourCart[3] == "4278190080")
                                                {
                                                    legendRow[LUTCOL_BACKGROUND] = -1;
                                                }
                                                else
                                                {
                                                    legendRow[LUTCOL_BACKGROUND] = BGRToRGB(Convert.ToInt32(colourCart[3]));
                                                }
                                                // In the text layout, index 6 is the pen style, so a
                                                // pen style of 0 becomes 1.
                                                if (colourCart[6] == "0")
                                                    colourCart[6] = "1";
                                                legendRow[LUTCOL_FILLPATTERN] = Convert.ToInt32(colourCart[4]);
                                                legendRow[LUTCOL_PENCOLOR] = colourCart[5] == "4278190080" ? -1 : BGRToRGB(Convert.ToInt32(colourCart[5]));
                                                legendRow[LUTCOL_PENSTYLE] = Convert.ToInt32(colourCart[6]);
                                                // The last field holds the border width in points,
                                                // as written by ExportToLeg.
                                                legendRow[LUTCOL_PENPATTERN] = Convert.ToDouble(colourCart[7]);
                                            }
                                            else
                                            {
                                                // The numeric layout puts From and To first and
                                                // shifts every later field by two (4 fore, 5 back, 6
                                                // fill, 7 pen colour, 8 pen style, 9 width). Here
                                                // index 6 is the fill pattern, so a fill pattern of
                                                // 0 becomes 1.
                                                legendRow[LUTCOL_NUMERIC_FROM] = Convert.ToDouble(colourCart[0].Trim(crStrip), CultureInfo.InvariantCulture);
                                                legendRow[LUTCOL_NUMERIC_TO] = Convert.ToDouble(colourCart[1].Trim(crStrip), CultureInfo.InvariantCulture);
                                                legendRow[LUTCOL_FOREGROUND] = colourCart[4] == "4278190080" ? -1 : BGRToRGB(Convert.ToInt32(colourCart[4]));
                                                if (colourCart[5] == "4278190080")
                                                {
                                                    legendRow[LUTCOL_BACKGROUND] = -1;
                                                }
                                                else
                                                {
                                                    legendRow[LUTCOL_BACKGROUND] = BGRToRGB(Convert.ToInt32(colourCart[5]));
                                                }
                                                if (colourCart[6] == "0")
                                                    colourCart[6] = "1";
                                                legendRow[LUTCOL_FILLPATTERN] = Convert.ToInt32(colourCart[6]);
                                                legendRow[LUTCOL_PENCOLOR] = colourCart[7] == "4278190080" ? -1 : BGRToRGB(Convert.ToInt32(colourCart[7]));
                                                legendRow[LUTCOL_PENSTYLE] = Convert.ToInt32(colourCart[8]);
                                                legendRow[LUTCOL_PENPATTERN] = Convert.ToDouble(colourCart[9]);
                                            }

                                            // Every row takes the lutName current when it is read.
                                            legendRow[LUTCOL_ID] = lutName;
                                            dtLut.Rows.Add(legendRow);
                                        }
                                        catch { }
                                    }
                                }
                                break;
                        }
                        break;
                    case 2:
                        switch (lineHeader)
                        {
                            case DATA_TYPE:
                                // Any value other than TEXT or NUMERICCONTINUOUS leaves isText as
                                // it was, which is initially false.
                                if (lineItems[1].Trim() == TEXT)
                                {
                                    isText = true;
                                }
                                else if (lineItems[1].Trim() == "NUMERICCONTINUOUS")
                                {
                                    isText = false;
                                }
                                break;
                            // The LEG key line opens the section whatever its value is.
                            case LEG:
                                inLegSection = true;
                                break;
                            case NAME:
                                lutName = lineItems[1].Trim(crStrip);
                                break;
                        }
                        break;
                }
            }

            #endregion
            return dtLut;
        }
    }
}
