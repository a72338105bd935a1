/*
 * Builds a legend as a mappable MapInfo table of graphic objects that describes how a drillhole
 * section's downhole displays are styled. CreateLegend recreates the table and resets per-run
 * state. It then draws a vertical sample hole with labels through CreateLegendBase and stacks one
 * labelled item beside it for each active display, choosing the builder by display type. Items
 * that carry a color pattern add a swatch column from the style library through
 * CreateColorPattern, which reads _topHole set by CreateLegendBase and records the patterns it has
 * drawn so repeats are skipped. Every shape is built into one MapBasic object variable and
 * inserted as a new row with the next ID.
 */
using System;
using System.IO;
using System.Linq;
using Galrono.Drillholes.Downhole;
using Galrono.IO.Drillholes;
using Galrono.Styles;

namespace CreateSectionLegend
{
    class CreateSectionLegendEngine
    {
        /// <summary>
        /// Name of the MapBasic object variable used for every shape. Each drawing call overwrites
        /// it and the following insert copies it into a new table row, so each draw has to be
        /// inserted before the next draw replaces it.
        /// </summary>
        private static string OBJECT = "_TempObj";
        /// <summary>
        /// Horizontal shifts in map units for histogram and line graph items: hangingwall items
        /// move 4 units left of the hole and all others move 2 units right.
        /// </summary>
        private static int LEFT_COL_OFFSET = 4;
        private static int RIGHT_COL_OFFSET = 2;
        /// <summary>
        /// Spacing between swatch columns. The column x is 7 times one plus the number of
        /// pattern/type pairs already recorded.
        /// </summary>
        private static int COLOR_TABLE_OFFSET = 7;

        /// <summary>
        /// Y of the top end of the sample hole line. CreateLegendBase sets it, and it is the top
        /// row for every swatch column.
        /// </summary>
        private double _topHole = 0;

        private Galrono.MIConnection _mapInfo = null;
        /// <summary>
        /// Maps each color pattern name to the object type names it has been drawn with in this
        /// run. It drives both the skip of repeats and the column count.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, 
            System.Collections.Generic.List<string>> _plottedColorTables
            = new System.Collections.Generic.Dictionary<string,System.Collections.Generic.List<string>>();

        /// <summary>
        /// Keeps the MapInfo connection that every table and drawing command goes through.
        /// </summary>
        public CreateSectionLegendEngine(Galrono.MIConnection mapInfo)
        {
            _mapInfo = mapInfo;
        }

        /// <summary>
        /// Resets run state so that a second CreateLegend call on the same engine starts swatch
        /// columns at the first offset again and redraws the heading.
        /// </summary>
        private void Init()
        {
            _topHole = 0;
            _plottedColorTables.Clear();
        }

        /// <summary>
        /// Places the output at &lt;section name&gt;_Legend.tab in the section folder and loads the
        /// display settings from the section's setup file before delegating.
        /// </summary>
        public bool CreateLegend(MapInfoDrillholeSection section)
        {
            string outputPath = Path.Combine(section.SectionPath, string.Format("{0}_Legend.tab", section.Name));
            string downholeSetupPath = Path.Combine(section.SectionPath, section.DownholeSetupFile);

            Galrono.Drillholes.Downhole.DownholeStore downholeSettings = Galrono.Drillholes.Downhole.Util.LoadFromXML
                (downholeSetupPath, true);

            return (CreateLegend(section, downholeSettings, outputPath));
        }

        /// <summary>
        /// Returns the result of CreateLegendBase, or false if table or map creation fails. Only on
        /// true is a mapper window opened, sized and zoomed to the new layer.
        /// </summary>
        public bool CreateLegend(MapInfoDrillholeSection section, 
            Galrono.Drillholes.Downhole.DownholeStore downholeSettings, string outputPath)
        {
            const int LENGTH_X = 5;
            const int HEADER_OFFSET = 1;

            bool blnReturn = false;
            string strLegendTable = System.IO.Path.GetFileNameWithoutExtension(outputPath);;

            double dX = 0;
            double dY = 0;
            int nID = 0;

            // Releases any open copy of the output file and the table name before the table is
            // recreated at the same path.
            _mapInfo.CloseTabFile(outputPath);
            _mapInfo.ClearTable(strLegendTable);
            Init();

            // The table has one integer ID column, and each drawn object is stored in its object
            // column next to that ID.
            if (_mapInfo.CreateTable(strLegendTable, outputPath, new string[] { "ID" }, new Galrono.ColumnType[] { Galrono.ColumnType.Integer }, new string[] { "0" }))
            {
                _mapInfo.CreateObjectVariable(OBJECT);

                // A non-earth coordinate system in centimetres, bounded at ±100, lets the plain
                // legend coordinates below serve directly as map units.
                if (_mapInfo.CreateTableMap(strLegendTable, "Coordsys NonEarth Units \"cm\" Bounds (-100,-100)(100,100)"))
                {
                    // From here on, the name MapInfo reports for the opened path is used instead
                    // of the name taken from the file.
                    strLegendTable = _mapInfo.GetTablePathTableName(outputPath);
                    _mapInfo.SetCoordSysTable(strLegendTable);

                    if (downholeSettings != null)
                    {
                        int nOffsetY = 2;
                        // Hole length grows by 2 for each display, inactive ones included. Three
                        // displays give 5 + 3 * 2 = 11 units.
                        int nCalculatedLength = LENGTH_X + (downholeSettings.Count * nOffsetY);
                        
                        blnReturn = CreateLegendBase(strLegendTable, downholeSettings, 
                            nCalculatedLength, dX, dY, ref nID);

                        // Items start one unit above the base, and each active display moves up 2
                        // before drawing. With three active displays the labels sit at y = 3, 5
                        // and 7, inside the 11-unit hole.
                        dY += HEADER_OFFSET;
                        for (int i = 0; i < downholeSettings.Count; i++)
                        {
                            // Inactive displays take no step. An active display of any type not
                            // listed below still takes a step but draws nothing, which leaves a
                            // gap.
                            if (downholeSettings[i].Active)
                            {
                                dY += nOffsetY;

                                // Each branch casts to the concrete display class so that overload
                                // resolution picks the builder for that type.
                                if (downholeSettings[i].DownholeType == DownholeDisplayType.Text)
                                {
                                    CreateLegendItem(strLegendTable, (DownholeTextDisplay)downholeSettings[i], dX, dY, ref nID);
                                }
                                else if (downholeSettings[i].DownholeType == DownholeDisplayType.Line)
                                {
                                    CreateLegendItem(strLegendTable, (DownholeLinegraphDisplay)downholeSettings[i], dX, dY, ref nID);
                                }
                                else if (downholeSettings[i].DownholeType == DownholeDisplayType.Histogram)
                                {
                                    CreateLegendItem(strLegendTable, (DownholeHistogramDisplay)downholeSettings[i], dX, dY, ref nID);
                                }
                                else if (downholeSettings[i].DownholeType == DownholeDisplayType.Shade)
                                {
                                    CreateLegendItem(strLegendTable, (DownholeTraceShadeDisplay)downholeSettings[i], dX, dY, ref nID);
                                }
                                else if (downholeSettings[i].DownholeType == DownholeDisplayType.Structure)
                                {
                                    CreateLegendItem(strLegendTable, (DownholeStructureDisplay)downholeSettings[i], dX, dY, ref nID);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without settings the base is a 5-unit hole with no items and no global
                        // scale label.
                        blnReturn = CreateLegendBase(strLegendTable,
                            downholeSettings, LENGTH_X, dX, dY, ref nID); 
                    }

                    // The table is saved even when drawing the base reported false.
                    _mapInfo.SaveTable(strLegendTable);
                }
            }

            if (blnReturn)
            {
                string strWorkspace = _mapInfo.GetTablePathName(outputPath);
                int[] iMapperWindow;
                int[] iMapperIndex;

                _mapInfo.NewMapper(strWorkspace);
                // The first mapper showing the table supplies the window to size to 6 by 10 and
                // the layer to zoom to. If none is reported, the window is left unchanged.
                _mapInfo.GetTableMapperUsage(strWorkspace, out iMapperWindow, out iMapperIndex);
                if (iMapperWindow.Length > 0)
                {
                    _mapInfo.SetWindowSize(iMapperWindow[0], 6, 10);
                    _mapInfo.SetMapperZoomEntireLayer(iMapperWindow[0], iMapperIndex[0]);
                }
            }
            
            return blnReturn;
        }

        #region Legend Base

        /// <summary>
        /// Draws the sample hole from (fX, fY) up to (fX, fY + length) and a tick across its base
        /// reaching 7% of the length to each side; for length 11 the tick spans x = -0.77 to 0.77.
        /// It adds the hole ID label at the top at 45 degrees, the end-of-hole label below the
        /// base, and, with settings, a global scale label 20% of the length further down. Returns
        /// the result of the last insert.
        /// </summary>
        private bool CreateLegendBase(string legendTable, Galrono.Drillholes.Downhole.DownholeStore downholeSettings, 
            double length, double fX, double fY, ref int nID)
        {
            bool blnReturn;

            const float fTextHeight = 0.6f;

            // Recorded before any drawing, so swatch columns drawn later line up with the top of
            // the hole.
            _topHole = fY + length;

            //  Hole
            blnReturn = _mapInfo.CreateLine(OBJECT, fX, fY, fX, fY + length, true);
            blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));

            //  Collar
            blnReturn = _mapInfo.CreateLine(OBJECT, fX - length * 0.07, fY, fX + length * 0.07, fY, true);
            blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));

            //  Hole ID and EOH Text
            string font = _mapInfo.CreateFont("Arial", 0, 10, 
                _mapInfo.RGB(0, 0, 0), _mapInfo.RGB(255, 255, 255));

            // Text boxes are sized by taking each character as half the text height wide. A
            // 10-character label at height 0.6 gets a width of 3.0.
            float fWidth = fTextHeight / 2 * Properties.Resources.LabelHoleID.Length;
            CreateText(OBJECT, fX, fY + length, fX + fWidth, 
                fY + length + fTextHeight, Properties.Resources.LabelHoleID, font, false, 45);
            blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));

            fWidth = fTextHeight / 2 * Properties.Resources.LabelEOH.Length;
            // The end-of-hole box runs downward, from half a text height below the base to one and
            // a half text heights below it.
            CreateText(OBJECT, fX, fY - fTextHeight * 0.5 , fX + fWidth,
                fY - fTextHeight * 1.5, Properties.Resources.LabelEOH, font, false, 0);
            blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));

            //  Global Scale
            if (downholeSettings != null)
            {
                string strScaleText = string.Format(Properties.Resources.LabelGlobalScale_0, downholeSettings.GlobalScale);
                fWidth = fTextHeight / 2 * strScaleText.Length;
                // The box spans ±30% of the estimated width around fX and relies on centre
                // justification for placement.
                CreateText(OBJECT, fX - fWidth * 0.3, fY - length * 0.2, fX + fWidth * 0.3, fY - length * 0.2 - fTextHeight,
                    strScaleText, font, true, 0);
                blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));
            }
            return blnReturn;
        }
        
        #endregion

        #region Legend Item

        /// <summary>
        /// Shared labelling for every display type. It writes the field name at fY, lowers fY by
        /// one text height and writes the type name there. fY is passed by reference so callers can
        /// place more text below. With fY = 3 and height 0.6, the field occupies 3 to 3.6, the type
        /// occupies 2.4 to 3, and fY is left at 2.4.
        /// </summary>
        private bool CreateLegendItem(string legendTable, IDownholeDisplay downholeDisplay, 
            double fX, ref double fY, ref int nID, string font, float fTextHeight)
        {
            bool blnReturn;

            string strType = downholeDisplay.DownholeType.ToString();
            float fTextWidth = fTextHeight / 2 * downholeDisplay.Field.Length;

            CreateText(OBJECT, fX, fY, fX + fTextWidth, fY + fTextHeight, downholeDisplay.Field, font, false, 0);
            blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));
            fY -= fTextHeight;
            
            fTextWidth = fTextHeight / 2 * strType.Length;
            CreateText(OBJECT, fX, fY, fX + fTextWidth, fY + fTextHeight, strType, font, false, 0);
            blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));

            return blnReturn;
        }

        #region Display Types

        /// <summary>
        /// Structure items sit on the hole column and draw their swatches as line symbols. The same
        /// pattern can therefore also appear as a separate rectangle column.
        /// </summary>
        private bool CreateLegendItem(string legendTable, DownholeStructureDisplay downholeDisplay, 
            double fX, double fY, ref int nID)
        {
            float fTextHeight = 0.6f;
            string font = _mapInfo.CreateFont("Arial", 0, 10, _mapInfo.RGB(0, 0, 0), _mapInfo.RGB(255, 255, 255));

            double dX = fX;
            bool blnReturn = CreateLegendItem(legendTable, downholeDisplay, dX, ref fY, ref nID, font, fTextHeight);

            if (!string.IsNullOrEmpty(downholeDisplay.ColorPattern))
            {
                CreateColorPattern(legendTable, downholeDisplay.ColorPattern, ref nID, Galrono.ObjectType.Line);
            }

            return blnReturn;
        }

        private bool CreateLegendItem(string legendTable, DownholeTraceShadeDisplay downholeDisplay, 
            double fX, double fY, ref int nID)
        {
            float fTextHeight = 0.6f;
            string font = _mapInfo.CreateFont("Arial", 0, 10, _mapInfo.RGB(0, 0, 0), _mapInfo.RGB(255, 255, 255));

            // Shade items are placed one unit left of the hole.
            double dX = fX - 1;
            bool blnReturn = CreateLegendItem(legendTable, downholeDisplay, dX, ref fY, ref nID, font, fTextHeight);

            if (!string.IsNullOrEmpty(downholeDisplay.ColorPattern))
            {
                CreateColorPattern(legendTable, downholeDisplay.ColorPattern, ref nID);
            }

            return blnReturn;
        }

        private bool CreateLegendItem(string legendTable, DownholeHistogramDisplay downholeDisplay, 
            double fX, double fY, ref int nID)
        {
            float fTextHeight = 0.6f;
            string font = _mapInfo.CreateFont("Arial", 0, 10, _mapInfo.RGB(0, 0, 0), _mapInfo.RGB(255, 255, 255));

            double dX = fX;
            // Hangingwall histograms go 4 units left of the hole, and all others go 2 units right.
            if (downholeDisplay.PlotSide == DownholePlotSide.Hangingwall)
            {
                dX -= LEFT_COL_OFFSET;
            }
            else
            {
                dX += RIGHT_COL_OFFSET;
            }
            
            bool blnReturn = CreateLegendItem(legendTable, downholeDisplay, dX, ref fY, ref nID, font, fTextHeight);
            // The scale label goes below the type name, from the lowered fY down one more text
            // height. Continuing the example above, it spans 1.8 to 2.4.
            string strScaleText = string.Format(Properties.Resources.LabelUnitTemplate_0, downholeDisplay.Scale);
            float fTextWidth = fTextHeight / 2 * strScaleText.Length;

            CreateText(OBJECT, dX, fY, dX + fTextWidth, fY - fTextHeight, strScaleText, font, false, 0);
            blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));

            if (!string.IsNullOrEmpty(downholeDisplay.ColorPattern))
            {
                CreateColorPattern(legendTable, downholeDisplay.ColorPattern, ref nID);
            }

            return blnReturn;
        }

        private bool CreateLegendItem(string legendTable, DownholeLinegraphDisplay downholeDisplay, 
            double fX, double fY, ref int nID)
        {
            float fTextHeight = 0.6f;
            // The label font takes its color from the line graph's own pen. Line graph items draw
            // no swatch column.
            string font = _mapInfo.CreateFont("Arial", 0, 10, _mapInfo.GetPenColor(downholeDisplay.PenClause), _mapInfo.RGB(255, 255, 255));

            double dX = fX;
            if (downholeDisplay.PlotSide == DownholePlotSide.Hangingwall)
            {
                dX -= LEFT_COL_OFFSET;
            }
            else
            {
                dX += RIGHT_COL_OFFSET;
            }

            bool blnReturn = CreateLegendItem(legendTable, downholeDisplay, dX, ref fY, ref nID, font, fTextHeight);
            string strScaleText = string.Format(Properties.Resources.LabelUnitTemplate_0, downholeDisplay.Scale);
            float nTextWidth = fTextHeight / 2 * strScaleText.Length;

            CreateText(OBJECT, dX, fY, dX + nTextWidth, fY - fTextHeight, strScaleText, font, false, 0);
            blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));

            return blnReturn;
        }

        private bool CreateLegendItem(string legendTable, DownholeTextDisplay downholeDisplay, 
            double fX, double fY, ref int nID)
        {
            string font = downholeDisplay.FontClause;
            int nPos = 0;  //  To remove the size.

            // When "-1" occurs after the first character, every "-1" is removed and then the last
            // comma is dropped. For example, ("Arial",0,-1,0) becomes ("Arial",0,,0) and then
            // ("Arial",0,0).
            if (font.IndexOf("-1") > 0)
            {
                font = font.Replace("-1", "");
                nPos = font.LastIndexOf(',');
                font = font.Remove(nPos, 1);
            }

            float fTextHeight = 0.6f;
            bool blnReturn = CreateLegendItem(legendTable, downholeDisplay, fX, ref fY, ref nID, font, fTextHeight);

            if (!string.IsNullOrEmpty(downholeDisplay.ColorPattern))
            {
                CreateColorPattern(legendTable, downholeDisplay.ColorPattern, ref nID);
            }

            return blnReturn;
        }

        #endregion

        #region Color

        /// <summary>
        /// Swatches drawn without a type use rectangles.
        /// </summary>
        private bool CreateColorPattern(string legendTable, string colorPattern, ref int nID)
        {
            return CreateColorPattern(legendTable, colorPattern, ref nID, Galrono.ObjectType.Rect);
        }
        
        /// <summary>
        /// Draws one column for a color pattern to the right of the hole. On the first pattern of a
        /// run it draws a heading, then the pattern name, then a symbol and a label for each style
        /// library entry, stepping down 0.6 per row. If this pattern was already drawn with this
        /// symbol type, it returns true without drawing anything.
        /// </summary>
        private bool CreateColorPattern(string legendTable, string colorPattern, ref int nID, Galrono.ObjectType type)
        {
            const double RADIUS = 0.5f;
            const double fLabelHeight = 0.6;

            if (_plottedColorTables.ContainsKey(colorPattern) &&
                _plottedColorTables[colorPattern].Contains(type.ToString()))
            {
                return true;
            }

            string font = _mapInfo.CreateFont("Arial", 0, 10,
                _mapInfo.RGB(0, 0, 0), _mapInfo.RGB(255, 255, 255));
            string boldFont = _mapInfo.CreateFont("Arial", 1, 10,
                _mapInfo.RGB(0, 0, 0), _mapInfo.RGB(255, 255, 255));
            string colorPath = _mapInfo.GetDrillholeColorTablePath();
            System.Collections.Generic.List<StyleLibraryEntry> entries =
                new System.Collections.Generic.List<StyleLibraryEntry>();
            
            bool blnReturn = false;
            double dX1;
            double dX2;
            double dY1;
            double dY2;
            string text;

            // The column index counts every recorded pattern/type pair plus one. The first column
            // starts at x = 7 and the second at 14, and a pattern drawn as both lines and
            // rectangles takes two columns.
            int numLegends = 1;
            foreach (string strPattern in _plottedColorTables.Keys)
            {
                numLegends += _plottedColorTables[strPattern].Count();
            }
            dX1 = COLOR_TABLE_OFFSET * numLegends;
            dX2 = dX1 + RADIUS;
            // Rows start at the top of the hole, and each symbol is 0.5 high.
            dY1 = _topHole;
            dY2 = dY1 - RADIUS;

            entries.AddRange(StyleLibrary.Load(colorPath, colorPattern));
            // The heading is drawn only while nothing has been recorded, so only the first column
            // of a run has it.
            if (_plottedColorTables.Count == 0)
            {
                text = string.Format(Properties.Resources.LabelLegends, colorPattern);
                double nTextWidth = fLabelHeight / 2 * text.Length;

                CreateText(OBJECT, dX1, dY1 + fLabelHeight, dX1 + nTextWidth,
                    dY1 + fLabelHeight * 2, text, boldFont, false, 0);
                blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));
            }

            // Lowering by one label height puts the pattern name box at _topHole to _topHole +
            // 0.6, directly under the heading at +0.6 to +1.2.
            dY1 -= 0.6;
            dY2 -= 0.6;
            string strDesc = colorPattern;
            double fTextWidth = fLabelHeight / 2 * strDesc.Length;

            CreateText(OBJECT, dX1, dY1 + fLabelHeight, dX1 + fTextWidth,
                    dY1 + fLabelHeight * 2, strDesc, boldFont, false, 0);
            blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));
            
            if (entries.Count > 0)
            {
                // The first entry decides whether every row is labelled as a range or by its ID.
                bool ranged = entries[0].IsRanged;
                for (int i = 0; i < entries.Count; i++)
                {
                    if (type == Galrono.ObjectType.Line)
                    {
                        entries[i].Pen.Width = 17;
                        // A line symbol is centred 0.3 below the row top (half the 0.5 height plus
                        // 0.05). It runs 1.25 units left of the column start to the column's right
                        // edge, that is from dX1 - 1.25 to dX1 + 0.5.
                        double midPoint = dY1 - (dY1 - dY2) / 2 - 0.05;
                        double symLen = (dX2 - dX1) * 2.5;
                        _mapInfo.CreateLine(OBJECT, dX1 - symLen, midPoint, dX2, midPoint);
                    }
                    else
                    {
                        _mapInfo.CreateRect(OBJECT, dX1, dY1, dX2, dY2);
                    }

                    // The fill comes from the entry's brush. The outline uses the entry's pen
                    // clause, copied into a new pen with its width set to 1.
                    _mapInfo.SetObjectBrush(OBJECT, entries[i].Brush.BrushClause);
                    Galrono.MIPen legendPen = new Galrono.MIPen();
                    legendPen.PenClause = entries[i].Pen.PenClause;
                    legendPen.Width = 1;
                    _mapInfo.SetObjectPen(OBJECT, legendPen.PenClause);

                    // The symbol is inserted before its label is drawn into the same variable.
                    blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));

                    if (ranged)
                    {
                        text = string.Format("{0} - {1}", entries[i].From, entries[i].To);
                    }
                    else
                    {
                        text = entries[i].ID;
                    }

                    fTextWidth = fLabelHeight / 2 * text.Length;
                    // The label starts half a unit right of the symbol. Rows step down 0.6 while
                    // symbols are 0.5 tall, which leaves a 0.1 gap between them.
                    CreateText(OBJECT, dX2 + RADIUS, dY1, dX2 + RADIUS + fTextWidth, dY1 - fLabelHeight, text, font, false, 0);
                    blnReturn = _mapInfo.InsertTableFieldValue(legendTable, "ID, Obj", string.Format("{0}, {1}", nID++, OBJECT));

                    dY1 -= fLabelHeight;
                    dY2 -= fLabelHeight;
                }
            }

            // Records the pattern with this symbol type, so later calls skip it and later columns
            // move further right.
            if (_plottedColorTables.ContainsKey(colorPattern))
            {
                if (!_plottedColorTables[colorPattern].Contains(type.ToString()))
                {
                    _plottedColorTables[colorPattern].Add(type.ToString());
                }
            }
            else
            {
                System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();

                items.Add(type.ToString());
                _plottedColorTables.Add(colorPattern, items);
            }
            return blnReturn;
        }

        #endregion

        #endregion
        
        #region Text

        /// <summary>
        /// Builds a MapBasic "Create Text Into Variable" statement and runs it through the
        /// connection, returning the DoRaw result. Coordinates are formatted with US culture so
        /// decimals use a point whatever the machine locale. A font clause without the leading Font
        /// keyword gets it added, and an empty font adds nothing. Centring and a nonzero angle
        /// append Justify Center and Angle.
        /// </summary>
        private bool CreateText(string strObject, double dX1, double dY1, double dX2, double dY2, string strText, string strFont, bool bCenter, int angle)
        {
            string strMapBasicText = string.Format(Galrono.MIConnection.US_CULTURE, "Create Text Into Variable {0} \"{5}\" ({1}, {2}) ({3}, {4})", strObject, dX1, dY1, dX2, dY2, strText);

            if (strFont != "")
            {
                if (strFont.StartsWith("Font"))
                {
                    strMapBasicText += " " + strFont;
                }
                else
                {
                    strMapBasicText += " Font " + strFont;
                }
            }

            if (bCenter)
                strMapBasicText += " Justify Center";

            if (angle != 0)
                strMapBasicText += " Angle " + angle.ToString();

            return _mapInfo.DoRaw(strMapBasicText);
        }

        #endregion
    }
}
