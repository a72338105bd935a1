/*
 * Reads individual-value thematic shading from the clone text of the MapInfo front map window and
 * turns it into point, line and polygon styles. GetMapThematicMapLayers checks through the shared
 * _mapInfo connection that the front window is a mapper with a thematic layer. It then fetches the
 * window definition and passes it to ReadCloneWindowText. That method cuts the text at each "shade
 * " and hands every piece to ReadThematic, which checks the shade header and parses one value per
 * line with Split. The Get...FromThematicStyles methods then convert the parsed values into style
 * collections, and the polygon one fills a missing brush or pen from MapInfo's current settings.
 */
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.General;
using Galrono.StylesLibrary.Picklists;
using Galrono.StylesLibrary.Styles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace Galrono.StylesLibrary.Factory
{
    public class ThematicMapReader
    {
        /// <summary>
        /// Counts shade blocks that ReadThematic rejected as not being individual-value shading;
        /// nothing in this class resets it, so it grows across all calls on the instance.
        /// </summary>
        private int _unsupportedFormatsFound;
        /// <summary>
        /// Connection created once in the constructor and shared by the window query and the
        /// polygon conversion for evaluating MapBasic expressions.
        /// </summary>
        private MIConnection _mapInfo;

        public int GetUnsupportedFormatsFound
        {
            get
            {
                return _unsupportedFormatsFound;
            }
        }

        public ThematicMapReader()
        {
            _unsupportedFormatsFound = 0;
            _mapInfo = new MIConnection(true, true);
        }

        private ThematicMap ReadThematic(string textToRead)
        {
            ThematicMap thematicMap = new ThematicMap();
            ThematicShadingIndValues styleValue = null;

            int lineCounter = 0;

            string[] lineOfTextToCheck;
            List<string> valuesList;

            bool continueRead = true;

            string line = string.Empty;

            bool nullStringValue = false;
            bool correctText = false;
            bool worksWithIndividualValues = false;

            if (!string.IsNullOrEmpty(textToRead))
            {
                using (StringReader sr = new StringReader(textToRead))
                {
                    // Reading stops at the end of the text, on a rejected header, or after the
                    // first value line that does not end with a comma.
                    while ((line = sr.ReadLine()) != null && continueRead != false)
                    {
                        line = line.Trim();
                        if (lineCounter == 0)
                        {
                            // Header example: "shade 1 with Zoning values" sets Name to "Ind.
                            // value with Zoning"; the later "values" token, seen once Name is set,
                            // marks individual values and ends the scan.
                            if (line.StartsWith("shade", true, MIConnection.US_CULTURE))
                            {
                                correctText = true;
                                lineOfTextToCheck = line.Split(' ');
                                if (lineOfTextToCheck != null)
                                {
                                    for (int i = 0; i < lineOfTextToCheck.Length; i++)
                                    {
                                        if (string.Compare(lineOfTextToCheck[i], "with", true) == 0)
                                        {
                                            if (i + 1 < lineOfTextToCheck.Length && !string.IsNullOrEmpty(lineOfTextToCheck[i + 1]))
                                            {
                                                // A "with metadata" header never sets Name, so the
                                                // "values" check is never reached and the block is
                                                // rejected.
                                                if (string.Compare(lineOfTextToCheck[i + 1], "metadata", true) != 0)
                                                {
                                                    thematicMap.Name = string.Format("Ind. value with {0}", lineOfTextToCheck[i + 1]);
                                                }
                                            }
                                        }

                                        if (!string.IsNullOrEmpty(thematicMap.Name))
                                        {
                                            if (string.Compare(lineOfTextToCheck[i], "values", true) == 0)
                                            {
                                                worksWithIndividualValues = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                            }

                            // The rejection is counted once per block, and no value lines of that
                            // block are read.
                            if (!correctText || !worksWithIndividualValues)
                            {
                                _unsupportedFormatsFound++;
                                continueRead = false;
                            }
                        }
                        else
                        {
                            // Value line example: "A B" Brush (2,255,0) , splits into [A B, Brush,
                            // (2,255,0), ","], giving StyleName "A B" and Brush "(2,255,0)" with
                            // the parentheses kept.
                            valuesList = Split(line);
                            if (valuesList != null)
                            {
                                styleValue = new ThematicShadingIndValues();
                                for (int i = 0; i < valuesList.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        // An empty first token drops the whole entry rather than
                                        // adding a nameless value.
                                        if (string.IsNullOrEmpty(valuesList[0]))
                                        {
                                            nullStringValue = true;
                                            break;
                                        }
                                        else
                                        {
                                            styleValue.StyleName = valuesList[0];
                                        }
                                    }
                                    else if (valuesList[i].StartsWith("(") && valuesList[i].EndsWith(")"))
                                    {
                                        // A parenthesised token is assigned by the keyword just
                                        // before it, compared case-insensitively; clauses after
                                        // any other keyword are ignored.
                                        if (string.Compare(valuesList[i - 1], "brush", true) == 0)
                                        {
                                            styleValue.Brush = valuesList[i];
                                        }

                                        if (string.Compare(valuesList[i - 1], "pen", true) == 0)
                                        {
                                            styleValue.Pen = valuesList[i];
                                        }

                                        if (string.Compare(valuesList[i - 1], "line", true) == 0)
                                        {
                                            styleValue.Line = valuesList[i];
                                        }
                                        if (string.Compare(valuesList[i - 1], "symbol", true) == 0)
                                        {
                                            styleValue.Symbol = valuesList[i];
                                        }
                                    }
                                }

                                // The flag is reset here so the next value line starts clean.
                                if (!nullStringValue)
                                {
                                    thematicMap.StyleValues.Add(styleValue);
                                }
                                else
                                {
                                    nullStringValue = false;
                                }

                            }

                            // A trailing comma means another value line follows; the last value of
                            // a block has none.
                            if (!line.EndsWith(","))
                                continueRead = false;
                        }

                        lineCounter++;
                    }
                }                
            }

            return thematicMap;
        }

        /// <summary>
        /// Splits a value line on spaces but keeps quoted text and parenthesised clauses whole.
        /// lstProgress records the quote and parenthesis marks seen in the current token. Quote
        /// characters are never copied into a token, so "A B" becomes A B.
        /// </summary>
        private List<string> Split(string lineOfText)
        {
            List<string> lstToReturn = new List<string>();
            List<string> lstProgress = new List<string>();

            StringBuilder sb = new StringBuilder();
            string quote = "\"";
            string openParen = "(";
            string closeParen = ")";
            string space = " ";

            for (int i = 0; i < lineOfText.Length; i++)
            {
                if (lineOfText[i] == quote[0])
                {
                    lstProgress.Add(quote);
                }
                else if(lineOfText[i] == space[0])
                {
                    // A space closes the token when the recorded marks form a finished pattern: (
                    // ), a pair of quotes, a quoted string inside parentheses, or parentheses
                    // inside a quoted string.
                    if ((lstProgress.Contains(openParen) && lstProgress[0] == openParen && lstProgress.Contains(closeParen) && lstProgress[1] == closeParen && !lstProgress.Contains(quote))
                        || ((!lstProgress.Contains(openParen) && !lstProgress.Contains(closeParen)) && lstProgress.Count(c => c == quote) == 2 && lstProgress[0] == quote && lstProgress[1] == quote)
                        || (lstProgress.Contains(openParen) && lstProgress.Contains(closeParen) && lstProgress.Count(c => c == quote) == 2 && lstProgress[0] == openParen && lstProgress[3] == closeParen)
                        || (lstProgress.Count(c => c == quote) == 2 && lstProgress.Contains(openParen) && lstProgress.Contains(closeParen) && lstProgress[0] == quote && lstProgress[3] == quote))
                    {
                        lstProgress.Clear();
                        lstToReturn.Add(sb.ToString());
                        sb.Clear();
                        continue;
                    }
                    else if ((lstProgress.Contains(openParen) && !lstProgress.Contains(closeParen)) || (lstProgress.Count(c => c == quote) == 1))
                    {
                        //inside a value, keep the white space
                        sb.Append(space);
                    }
                    else if (lstProgress.Count > 0)
                    {
                        //break the loop because of a wrong formated value string
                        sb.Clear();
                        // Any other pending marks at a space make the line malformed; all tokens
                        // are discarded and an empty list is returned.
                        lstToReturn.Clear();
                        break;
                    }
                    else
                    {
                        //apply for the white space between values
                        lstToReturn.Add(sb.ToString());
                        // The buffer is emitted even when empty, so two spaces in a row produce an
                        // empty token.
                        sb.Clear();
                    }
                }
                else if(lineOfText[i] == openParen[0])
                {
                    lstProgress.Add(openParen);
                    sb.Append(openParen);
                }
                else if(lineOfText[i] == closeParen[0])
                {                    
                    lstProgress.Add(closeParen);
                    sb.Append(closeParen);
                }
                else
                {
                    sb.Append(lineOfText[i]);
                }
            }

            // Flushes the last token, since a line need not end with a space.
            if (sb.Length > 0)
                lstToReturn.Add(sb.ToString());

            return lstToReturn;
        }
        

        /// <summary>
        /// Returns only the maps that yielded at least one value; each search hit starts a
        /// ReadThematic run on the rest of the text from that point.
        /// </summary>
        public List<ThematicMap> ReadCloneWindowText(string text)
        {
            List<ThematicMap> thematicMaps = new List<ThematicMap>();
            ThematicMap thematicMap = null;

            if (!string.IsNullOrEmpty(text))
            {
                // Matches "shade " case-insensitively with no word boundary, so every substring
                // begins with its header.
                List<int> indexesOfShade = text.AllIndexesOf("shade");

                for (int i = 0; i < indexesOfShade.Count(); i++)
                {
                    thematicMap = ReadThematic(text.Substring(indexesOfShade[i]));
                    if (thematicMap != null)
                    {
                        if(thematicMap.StyleValues.Count > 0)
                            thematicMaps.Add(thematicMap);
                    }
                }
            }

            return thematicMaps;
        }

        /// <summary>
        /// Returns null unless the front window is a mapper with at least one thematic layer; the
        /// returned window can still hold an empty list when no shade block parsed.
        /// </summary>
        public ThematicMapWindow GetMapThematicMapLayers()
        {            
            ThematicMapWindow thematicWindow = null;
            string cloneMapWindowDef;
            string cmd;
            bool mapWindowHasThematicLayers = false;
            List<ThematicMap> thematicMaps = null;
            LayerInfoType layerInfo;

            int mapWindowId = _mapInfo.GetWindowID(_mapInfo.GetFrontWindowID());
            string mapName = _mapInfo.GetWindowName(mapWindowId);

            mapWindowHasThematicLayers = false;

            // Is window of type Mapper?
            if (_mapInfo.GetWindowType(mapWindowId) == WindowType.Mapper)
            {
                // The layer count comes back from EvalRaw as text and is converted to int; the
                // scan below stops at the first thematic layer, since one is enough to read the
                // definition.
                cmd = string.Format("MapperInfo ({0}, {1})", mapWindowId, (int)MapperInfo.NumLayers);
                int numOfLayersInWindow = Convert.ToInt32(_mapInfo.EvalRaw(cmd));

                for (int layerId = 1; layerId <= numOfLayersInWindow; layerId++) //Start from 1: Index is 1 based.
                {
                    layerInfo = (LayerInfoType)Convert.ToInt32(_mapInfo.EvalRaw(string.Format("LayerInfo({0}, {1}, {2})", mapWindowId, layerId, (int)LayerInfo.Type)));
                    if (layerInfo == LayerInfoType.Thematic)
                    {
                        mapWindowHasThematicLayers = true;
                        break;
                    }
                }

                if (mapWindowHasThematicLayers)
                {
                    // The window definition is the clone text whose shade clauses
                    // ReadCloneWindowText parses.
                    cloneMapWindowDef = _mapInfo.GetWindowDefinition(mapWindowId);
                    thematicMaps = ReadCloneWindowText(cloneMapWindowDef);
                    if (thematicMaps != null)
                        thematicWindow = new ThematicMapWindow(mapName, thematicMaps);
                }
            }

            return thematicWindow;
        }

        /// <summary>
        /// Keeps only entries with a Symbol clause and names each point style after the entry's
        /// StyleName.
        /// </summary>
        public StylesCollection<PointStyle> GetPointStylesFromThematicStyles(List<ThematicShadingIndValues> thShadingIndValues)
        {
            StylesCollection<PointStyle> styles = new StylesCollection<PointStyle>();
            foreach (ThematicShadingIndValues thInd in thShadingIndValues)
            {
                if (!string.IsNullOrEmpty(thInd.Symbol))
                {
                    styles.Add(PointStyle.CreatePointFromClause(thInd.StyleName, string.Empty, thInd.Symbol, false));
                }
            }
            return styles;
        }

        /// <summary>
        /// Keeps only entries with a Line clause, building each style from its raw clause text.
        /// </summary>
        public StylesCollection<LineStyle> GetLineStylesFromThematicStyles(List<ThematicShadingIndValues> thShadingIndValues)
        {

            StylesCollection<LineStyle> styles = new StylesCollection<LineStyle>();
            foreach (ThematicShadingIndValues thInd in thShadingIndValues)
            {
                if (!string.IsNullOrEmpty(thInd.Line))
                {
                    styles.Add(new LineStyle(thInd.StyleName, string.Empty, thInd.Line, true));
                }
            }
            return styles;
        }

        /// <summary>
        /// A polygon style needs both a brush and a pen. An entry missing one borrows MapInfo's
        /// current brush or border pen, read once before the loop. For example, Pen "(1,2,0)" with
        /// no Brush takes CurrentBrush(). Entries with neither, or with a gap that cannot be
        /// filled, are skipped.
        /// </summary>
        public StylesCollection<PolygonStyle> GetPolygonStylesFromThematicStyles(List<ThematicShadingIndValues> thShadingIndValues)
        {
            StylesCollection<PolygonStyle> styles = new StylesCollection<PolygonStyle>();
            string currentMapperBrush = _mapInfo.EvalRaw("CurrentBrush()");
            string currentMapperPen = _mapInfo.EvalRaw("CurrentBorderPen()");
            foreach (ThematicShadingIndValues thInd in thShadingIndValues)
            {
                if(!string.IsNullOrEmpty(thInd.Brush) && !string.IsNullOrEmpty(thInd.Pen))
                {
                    styles.Add(new PolygonStyle(thInd.StyleName, string.Empty, thInd.Brush, thInd.Pen, false));
                }
                else if (string.IsNullOrEmpty(thInd.Brush) && !string.IsNullOrEmpty(thInd.Pen) && !string.IsNullOrEmpty(currentMapperBrush)) // only Pen
                {
                    styles.Add(new PolygonStyle(thInd.StyleName, string.Empty, currentMapperBrush, thInd.Pen, false));
                }
                else if(string.IsNullOrEmpty(thInd.Pen) && !string.IsNullOrEmpty(thInd.Brush) && !string.IsNullOrEmpty(currentMapperPen)) // only Brush
                {
                    styles.Add(new PolygonStyle(thInd.StyleName, string.Empty, thInd.Brush, currentMapperPen, false));
                }
            }
            return styles;
        }
    }

    /// <summary>
    /// Pairs a map window's name with the thematic maps read from its definition.
    /// </summary>
    public class ThematicMapWindow
    {
        private List<ThematicMap> _thematicMaps;

        public ThematicMapWindow(string mapWindowName, List<ThematicMap> thematicMaps)
        {
            this.Name = mapWindowName;
            this.ThematicMaps = thematicMaps;
        }
        public string Name { get; set; }
        /// <summary>
        /// The getter never returns null: a null list, initial or assigned, is replaced by a new
        /// empty one on read.
        /// </summary>
        public List<ThematicMap> ThematicMaps
        {
            get
            {
                if (_thematicMaps == null)
                {
                    _thematicMaps = new List<ThematicMap>();
                }
                return _thematicMaps;
            }
            set
            {
                _thematicMaps = value;
            }
        }

        /// <summary>
        /// Returns Name, so anything that formats the object as text shows the window name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// One shade block: a display name and its values in the order they appeared.
    /// </summary>
    public class ThematicMap
    {
        private List<ThematicShadingIndValues> _styleValues;

        public string Name { get; set; }
        /// <summary>
        /// There is no setter; values are added through the returned list, which is created on
        /// first read.
        /// </summary>
        public List<ThematicShadingIndValues> StyleValues 
        { 
            get
            {
                if(_styleValues == null)
                {
                    _styleValues = new List<ThematicShadingIndValues>();
                }
                return _styleValues;
            }
        }
        /// <summary>
        /// Only the first value decides the type. A brush means region, even when a symbol or line
        /// is also set. Unknown means there were no values or none of the fields were set.
        /// </summary>
        public ObjectType ContainedType()
        {
            ObjectType objectType = ObjectType.Unknown;
            if (StyleValues != null && StyleValues.Count > 0)
            {
                if(!string.IsNullOrEmpty(StyleValues[0].Brush) || (!string.IsNullOrEmpty(StyleValues[0].Brush) && !string.IsNullOrEmpty(StyleValues[0].Pen)))
                {
                    objectType = ObjectType.Region;
                }
                else if(!string.IsNullOrEmpty(StyleValues[0].Symbol))
                {
                    objectType = ObjectType.Point;
                }
                else if(!string.IsNullOrEmpty(StyleValues[0].Line))
                {
                    objectType = ObjectType.Line;
                }
            }

            return objectType;
        }
        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// One individual value: its name and the raw clause text for each kind, parentheses included
    /// (for example Brush "(2,255,0)"); kinds that are not set stay null.
    /// </summary>
    public class ThematicShadingIndValues
    {
        public ThematicShadingIndValues() { }

        public ThematicShadingIndValues(string styleName, string brush, string pen, string line, string symbol)
        {
            this.StyleName = styleName;
            this.Brush = brush;
            this.Pen = pen;
            this.Line = line;
            this.Symbol = symbol;
        }

        public string StyleName { get; set; }
        public string Brush { get; set; }
        public string Pen { get; set; }
        public string Line { get; set; }
        public string Symbol { get; set; }
    }
}
