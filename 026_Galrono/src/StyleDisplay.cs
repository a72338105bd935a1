using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Galrono
{
    /// <summary>
    /// Static wrapper that drives MapInfo Pro's anonymous (current) styles and selection through
    /// one shared MIConnection. Every method that changes the current style or selection puts the
    /// user's own back before it returns.
    /// </summary>
    public class StyleDisplay
    {
        #region Private members

        // Strings to identify the current (anonymous) user style values
#pragma warning disable 169   
        private const string CURRENT_FONT = "CurrentFont()";              // function to obtain the current font style.
        private const string CURRENT_SYMBOL = "CurrentSymbol()";             // function to obtain the current symbol style.
        private const string CURRENT_PEN = "CurrentPen()";               // function to obtain the current pen style.
        private const string CURRENT_BRUSH = "CurrentBrush()";             // function to obtain the current brush style.
        private const string CURRENT_BORDER_PEN = "CurrentBorderPen()";        // function to obtain the current border pen style.

        //MapInfo que query command values
        private const int LOCATE_CUSTSYMB_DIR = 8;    // the user selected the Custom Symbols directory
        #endregion

        // Static reference to MapInfo COM object
        static MIConnection MapInfo = new MIConnection();

        #region Public macros to invoke the MapInfo style picker dialogs.

        /// <summary>
        /// The user's selection is saved and all objects are unselected before the picker opens.
        /// The picker runs in MapInfo, and any style chosen there would otherwise be applied to
        /// whatever is selected. An ObjectType outside Text, Point, Line and Region returns null.
        /// </summary>
        public static string[] showStylePicker(string seedValue1,string seedValue2, ObjectType styleType)
        {
            // Stays null for an unhandled styleType, so callers must test for null before
            // indexing.
            string[] stylePickerResults = null;
            string saveTableName;
            bool isUserTable;
            saveSelection(out saveTableName, out isUserTable);

            // Unselect all objects
            MapInfo.RunMenuCommand(MenuCommand.QueryUnselectAll);

            // seedValue2 is used only for regions, where it carries the border pen clause.
            switch (styleType)
            {
                case ObjectType.Text:
                    stylePickerResults = showFontPicker(seedValue1);
                    break;
                case ObjectType.Point:
                    stylePickerResults = showSymbolPicker(seedValue1);
                    break;
                case ObjectType.Line:
                    stylePickerResults = showPenPicker(seedValue1);
                    break;
                case ObjectType.Region:
                    stylePickerResults = showRegionPicker(seedValue1,seedValue2);
                    break;
            }

            // The selection is restored whichever picker ran, so the user's selection survives the
            // dialog.
            restoreSelection(saveTableName, isUserTable);
            return stylePickerResults;
        }

        /// <summary>
        /// Index 0 holds the chosen font clause. Index 1 stays empty because fonts have no border
        /// style.
        /// </summary>
        private static string[] showFontPicker(string fontClause)
        {
            string[] stylePickerResults = { string.Empty, string.Empty };
            // The current font is read before setStyle overwrites it, so it can be put back
            // afterwards.
            string originalStyle = MapInfo.EvalRaw(CURRENT_FONT);

            // Seeding the current style makes the picker open with the caller's value already
            // chosen. An empty or null clause leaves the existing current font in place, because
            // setStyle skips it.
            setStyle(fontClause);
            ShowStylePicker(MenuCommand.FormatPickFont);

            // Get the new style
            stylePickerResults[0] = MapInfo.EvalRaw(CURRENT_FONT);

            // restore the original anonymous style
            setStyle(originalStyle);
            return stylePickerResults;
        }

        /// <summary>
        /// Same pattern as the font picker: save, seed, pick, read, restore. Only index 0 is
        /// filled.
        /// </summary>
        private static string[] showSymbolPicker(string symbolClause)
        {
            string[] stylePickerResults = {string.Empty, string.Empty};
            // Read before seeding so the user's symbol can be restored after the dialog closes.
            string originalStyle = MapInfo.EvalRaw(CURRENT_SYMBOL);

            //set the style and show the picker, this has to be done in MapInfo Pro
            setStyle(symbolClause);
            ShowStylePicker(MenuCommand.FormatPickSymbol);

            // Get the new style
            stylePickerResults[0] = MapInfo.EvalRaw(CURRENT_SYMBOL);

            // restore the original anonymous style
            setStyle(originalStyle);

            return stylePickerResults;

        }

        /// <summary>
        /// Pen picker. Only index 0 is filled with the chosen pen clause.
        /// </summary>
        private static string[] showPenPicker(string penClause)
        {
            string[] stylePickerResults = {string.Empty, string.Empty};
            string originalStyle = MapInfo.EvalRaw(CURRENT_PEN);

            setStyle(penClause);
            ShowStylePicker(MenuCommand.FormatPickPen);

            // Get the new style
            stylePickerResults[0] = MapInfo.EvalRaw(CURRENT_PEN);

            // restore the original anonymous style
            setStyle(originalStyle);
            return stylePickerResults;
        }

        /// <summary>
        /// Builds the VALUES list for SHADE, one item per tuple joined by commas. For {"A", "Pen
        /// (1,2,0)"} and {"B", "Pen (2,2,255)"} the result is "A" Pen (1,2,0),"B" Pen (2,2,255).
        /// Null or empty tuples are skipped, and an empty or null list gives "".
        /// </summary>
        private static string FlattenStyleValuesToString(List<string[]> listOfStyleParams)
        {
            var builder = new StringBuilder();

            if (listOfStyleParams == null || listOfStyleParams.Count <= 0) return builder.ToString();
            foreach (string[] v in listOfStyleParams)
            {
                if (v == null || v.Length <= 0) continue;
                // This writes the quoted value back into the caller's array. Flattening the same
                // list a second time would quote it twice.
                v[0] = string.Format("\"{0}\"", EscapeMapBasicString(v[0]));
                string s = string.Join(" ", v);
                if (builder.Length > 0)
                    builder.Append(",");
                builder.Append(s);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Region picker. Index 0 is the brush and index 1 is the border pen. Both are saved,
        /// seeded and restored as a pair.
        /// </summary>
        private static string[] showRegionPicker(string brushClause, string borderPenClause)
        {
            string[] stylePickerResults = {string.Empty, string.Empty};
            string originalBrushStyle = MapInfo.EvalRaw(CURRENT_BRUSH);
            string originalPenStyle = MapInfo.EvalRaw(CURRENT_BORDER_PEN);

            // The border pen is passed with the brush because a single fill picker edits both at
            // once.
            setStyle(brushClause, borderPenClause);
            ShowStylePicker(MenuCommand.FormatPickFill);

            // Get the new style
            stylePickerResults[0] = MapInfo.EvalRaw(CURRENT_BRUSH);
            // Read right after the dialog, before the restore below overwrites the current border
            // pen.
            stylePickerResults[1] = MapInfo.EvalRaw(CURRENT_BORDER_PEN);

            // restore the original anonymous style
            setStyle(originalBrushStyle, originalPenStyle);
            return stylePickerResults;
        }

        #endregion

        /// <summary>
        /// Doubles embedded quotes so a value can be placed inside a quoted MapBasic string.
        /// </summary>
        private static string EscapeMapBasicString(string value)
        {
            // For example, Say "hi" becomes Say ""hi"". A null input gives null.
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Sets the MapInfo QBE selection style for the specific map object. 
        /// </summary>
        /// <param name="styleType">Map Linear|ObjectType</param>
        /// <param name="styleClause">The full MapInfo Pro SET STYLE command without the leading SET STYLE e.g.
        /// A line can be cyan, 1 pixel wide, solid pen (Pen (1, 2, 65535)
        /// A region can have a border of red, 3 pixels wide (Pen (3,2,255))
        /// and be filled with any color (the 65535) and pattern (Pattern 9)(Brush (9, 0, 65535)).
        /// A point can be a MapInfo font character (31) of size (4) and
        /// a color value with all colors (16777215) (Symbol(31,16777215,4))
        /// Other properties which can be set are pen pattern, brush pattern, line cap and join patterns
        /// and more...
        /// </param>
        /// <returns></returns>
        public static bool SetCurrentStyle(ObjectType styleType, string styleClause)
        {
            return SetCurrentStyle(styleType, styleClause, string.Empty);
        }

        /// <summary>
        /// Create a thematic layer in the front window for the given layer
        /// to enable setting the map object styles
        /// </summary>
        /// <param name="tableName">name of the layer to be themed</param>
        /// <param name="columnName">column containing the object type information</param>
        /// <param name="objectType">MapInfo object type</param>
        /// <param name="listOfStyleParams">List of map object feature strings to updated</param>
        /// <returns></returns>
        public static bool CreateThematicMapLayerForStyles(string tableName, string columnName, ObjectType objectType, List<string[]> listOfStyleParams)
        {
            // Returns false when the list is null or empty, when no mapper can be found or
            // created, or when the flattened values are empty.
            bool okToStyle = false;

            if ((listOfStyleParams != null) && (listOfStyleParams.Count > 0))
            {
                int winId;
                // The front window is preferred when it already shows the table, so shading lands
                // on the window the user is looking at.
                bool isTableInFront = MapInfo.IsTableInWindowID(tableName, MapInfo.GetFrontWindowID());
                //Before shading, we need to convert the tableName into a window ID
                if (isTableInFront)
                {
                    winId = MapInfo.GetFrontWindowID();
                }
                else
                {
                    winId = MapInfo.GetTableMapperID(tableName);
                }
                // A 0 window ID means the table is not mapped in any window, so a new mapper is
                // opened for it.
                if (winId == 0)
                {
                    okToStyle = MapInfo.NewMapper(tableName);
                    if (okToStyle)
                    {
                        winId = MapInfo.GetTableMapperID(tableName);
                    }
                }

                //Shading requires us to use values in the table displayed in a map.
                if (winId > 0)
                {
                    //flatten the array of array of style params (each per element is a tuple in the listOfStyleParams)
                    string allValues = FlattenStyleValuesToString(listOfStyleParams);
                    //shade the window with the values. This can be any window of window Id.
                    if (!string.IsNullOrEmpty(allValues))
                    {
                        // tableName and columnName go into the command unescaped. Only the
                        // attribute values are quoted, by FlattenStyleValuesToString.
                        string mapCmd = string.Format("SHADE WINDOW {0} {1} WITH {2} VALUES {3}", winId, tableName,
                                                      columnName, allValues);
                        okToStyle = MapInfo.DoRaw(mapCmd);
                    }
                }
            }
            return okToStyle;
        }

        /// <summary>
        /// Applies one style per attribute value to matching objects of the given geometry family.
        /// Each tuple is {value, style, borderPen}, and index 2 is read only for regions. Types
        /// other than Region, Line and Point change nothing beyond the selection round-trip.
        /// </summary>
        public static void UpdateMapObjectsWithStyle(string tableName, string columnName, ObjectType objectType, List<string[]> listOfStyleParams)
        {
            if ((listOfStyleParams != null) && (listOfStyleParams.Count > 0))
            {
                // Turn event processing off during the process to avoid firing an update selection event
                MapInfo.DoRaw("Set Event Processing Off");

                // Saved after event processing is switched off, so the save and the unselect below
                // raise no selection events.
                string saveTableName;
                bool isUserTable;
                saveSelection(out saveTableName, out isUserTable);

                // Clear any previous selection
                MapInfo.RunMenuCommand(MenuCommand.QueryUnselectAll);

                switch (objectType)
                {
                    case ObjectType.Region:
                        {
                            // Save current brush and pen styles
                            string originalBrushStyle = MapInfo.EvalRaw(CURRENT_BRUSH);
                            string originalPenStyle = MapInfo.EvalRaw(CURRENT_BORDER_PEN);
                            string query;

                            // The select-update-close cycle reuses the name _<table> on each pass.
                            // The close must happen before the next SELECT creates it again.
                            foreach (var style in listOfStyleParams)
                            {
                                //Create a temporary table containing only objects that match the attribute value
                                query = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\" AND (str$(obj) = \"Region\" OR str$(obj) = \"Rectangle\" OR str$(obj) = \"Rounded Rectangle\" OR str$(obj) = \"Ellipse\") INTO _{3}",
                                    tableName, columnName, EscapeMapBasicString(style[0]), tableName);
                                // Restricting to region-like object types keeps a brush from being
                                // applied to points or lines that share the attribute value.
                                MapInfo.DoRaw(query);

                                // Sets the current style that updateMapSelectionStyle then writes
                                // onto the selected objects.
                                setStyle(style[1], style[2]);
                                updateMapSelectionStyle();
                                MapInfo.CloseTable(string.Format("_{0}",tableName));
                            }
                            setStyle(originalBrushStyle, originalPenStyle);  // Restore original style
                            break;
                        }
                    case ObjectType.Line:
                        {
                            string originalPenStyle = MapInfo.EvalRaw(CURRENT_PEN);
                            string query;

                            // Same cycle as regions, limited to line, polyline and arc objects.
                            foreach (var style in listOfStyleParams)
                            {
                                //Create a temporary table containing only objects that match the attribute value
                                query = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\" AND (str$(obj) = \"Line\" OR str$(obj) = \"Polyline\" OR str$(obj) = \"Arc\") INTO _{3}",
                                    tableName, columnName, EscapeMapBasicString(style[0]), tableName);
                                MapInfo.DoRaw(query);

                                setStyle(style[1]);
                                updateMapSelectionStyle();
                                MapInfo.CloseTable(string.Format("_{0}", tableName));
                            }
                            setStyle(originalPenStyle);
                            break;
                        }
                    case ObjectType.Point:
                        {
                            string originalSymbolStyle = MapInfo.EvalRaw(CURRENT_SYMBOL);
                            // The session coordinate system is switched to the table's own while
                            // Centroid runs. It is put back after the loop so the rest of the
                            // session keeps its setting.
                            string currentCoordSys = MapInfo.GetCoordSys();
                            string coordUnits;
                            string sourceCoordSys = MapInfo.GetTableCoordSys(tableName, out coordUnits);
                            MapInfo.SetCoordSys(sourceCoordSys);

                            foreach (var style in listOfStyleParams)
                            {
                                // If the query fails, that value is skipped and _<table> is not
                                // closed.
                                if (
                                    MapInfo.CreateTableQuery(
                                        string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\" AND str$(obj) = \"Point\"",
                                                      tableName, columnName, EscapeMapBasicString(style[0])), string.Format("_{0}",tableName)))
                                {
                                    MapInfo.SetStyleSymbol(style[1]);
                                    // Rewriting each object with its own centroid makes the new
                                    // current symbol be stored on every matched point.
                                    MapInfo.DoRaw(string.Format("Update _{0} Set Obj = Centroid(obj)", tableName));
                                    MapInfo.CloseTable(string.Format("_{0}", tableName));
                                }
                            }
                            MapInfo.SetCoordSys(currentCoordSys);
                            setStyle(originalSymbolStyle);
                            break;      // Restore original style
                        }
                }
                // When there was no selection at the start, the restore does nothing. The explicit
                // unselect then drops the selections made during the loop.
                restoreSelection(saveTableName, isUserTable);
                if (String.IsNullOrEmpty(saveTableName))
                    MapInfo.RunMenuCommand(MenuCommand.QueryUnselectAll);
                // Switched back on only along this path. An exception earlier in the method would
                // leave event processing off.
                MapInfo.DoRaw("Set Event Processing On");
            }
        }

        /// <summary>
        /// Returns the result for the last tuple only, and false for an empty list. A null list
        /// throws.
        /// </summary>
        private static bool ExecuteUpdateMapStyleCmd(string tableName, string columnName, ObjectType objectType, List<string[]> listOfStyleParams)
        {
            string query = string.Empty;
            var okToStyle = false;
            foreach (var style in listOfStyleParams)
            {
                query = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"", tableName, columnName, EscapeMapBasicString(style[0]));
                okToStyle = MapInfo.DoRaw(query);
                if (okToStyle)
                {
                    if (objectType == ObjectType.Region)
                    {
                        // Only regions carry a border pen, at index 2 of the tuple.
                        okToStyle = SetCurrentStylesForMapObjects(objectType, style[1], style[2]);
                    }
                    else
                    {
                        okToStyle = SetCurrentStylesForMapObjects(objectType, style[1], string.Empty);
                    }
                }
            }
            return okToStyle;
        }

        /// <summary>
        /// This should only be called when the current selection has been built to only contain objects
        /// of a single attribute value.
        /// </summary>
        private static bool SetCurrentStylesForMapObjects(ObjectType styleType, string styleClause, string borderPen)
        {
            switch (styleType)
            {
                case ObjectType.Region:
                    setStyle(styleClause, borderPen);
                    updateSelectionStyle(ObjectType.Region);
                    break;
                case ObjectType.Line:
                    setStyle(styleClause);
                    updateSelectionStyle(ObjectType.Line);
                    break;
                case ObjectType.Point:
                    setStyle(styleClause);
                    updateSelectionStyle(ObjectType.Point);
                    break;
                default:
                    break;
            }
            // Always true, whatever the styleType and whatever setStyle returned.
            return true;
        }

        /// <summary>
        /// Applies styleClause to the current selection, then restores the previous current style
        /// so the user's own styles are unchanged. Always returns true.
        /// </summary>
        public static bool SetCurrentStyle(ObjectType styleType, string styleClause, string borderPen)
        {
            switch (styleType)
            {
                case ObjectType.Region:
                    {
                        // Save current brush and pen styles
                        string originalBrushStyle = MapInfo.EvalRaw(CURRENT_BRUSH);
                        string originalPenStyle = MapInfo.EvalRaw(CURRENT_BORDER_PEN);

                        setStyle(styleClause, borderPen);
                        updateSelectionStyle(ObjectType.Region);

                        setStyle(originalBrushStyle, originalPenStyle);  // Restore original style
                        break;
                    }
                case ObjectType.Line:
                    {
                        string originalPenStyle = MapInfo.EvalRaw(CURRENT_PEN);

                        setStyle(styleClause);
                        updateSelectionStyle(ObjectType.Line);

                        setStyle(originalPenStyle);  // Restore original style
                        break;
                    }
                case ObjectType.Point:
                    {
                        // Save current symbol style
                        string originalSymbolStyle = MapInfo.EvalRaw(CURRENT_SYMBOL);

                        setStyle(styleClause);
                        updateSelectionStyle(ObjectType.Point);

                        setStyle(originalSymbolStyle);  // Restore original style
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// Sets the application (MapInfo) anonymous styles for Brush and Pen
        /// </summary>
        /// <param name="StyleClause"></param>
        /// <param name="BorderPen"></param>
        public static bool setStyle(string StyleClause, string BorderPen)
        {
            bool success = false;
            success = setStyle(StyleClause);
            // Prefixes "Border" so that a plain pen clause such as Pen (3,2,255) becomes a border
            // pen. The comparison ignores case, so an existing Border prefix is not doubled.
            if ((BorderPen != null) && (!BorderPen.ToUpper().StartsWith("BORDER")))
                BorderPen = "Border" + BorderPen;
            // Returns false if either part failed. The border is still attempted after a failed
            // brush, because the call on the left runs first and unconditionally.
            success = success && setStyle(BorderPen);
            return success;
        }

        /// <summary>
        /// Sets the MapInfo anonymous styles for the application
        /// </summary>
        /// <param name="styleClause"></param>
        public static bool setStyle(string styleClause)
        {
            bool success = false;
            // Null or empty clauses are not sent and return false, which leaves the current style
            // as it was.
            if ((styleClause != null) && (styleClause.Length > 0))
            {
                String cmdString = String.Format("Set Style {0}", styleClause);
                success = MapInfo.DoRaw(cmdString);
            }
            return success;
        }

        /// <summary>
        /// Sets the application window handle used by MapInfo
        /// </summary>
        /// <param name="handle"></param>
        public static void setApplicationWindow(IntPtr handle)
        {
            MapInfo.SetApplicationWindow(handle);
        }

        /// <summary>
        /// Save the user selection into a temporary placeholder.
        /// </summary>
        /// <param name="selectionTable">Returns the name of the user selection table or output.</param>
        /// <param name="isUserTable">Returns if the selection is a user table, selection buffers are not.</param>
        public static void saveSelection(out string selectionTable, out bool isUserTable)
        {
            var tblList = MapInfo.GetTableArray();
            selectionTable = MapInfo.GetSelectionName();
            // Only names present in the open-table list count as user tables. Any other selection
            // name is treated as a temporary buffer, which restoreSelection closes.
            isUserTable = tblList.Contains(selectionTable);
        }

        /// <summary>
        /// Select the objects in the selection table.
        /// </summary>
        /// <param name="selectionTable">selection table to select from.</param>
        /// <param name="isUserTable">if the table was user created (not selection name).</param>
        public static void restoreSelection(string selectionTable, bool isUserTable)
        {
            //Restore the user selection
            if (!string.IsNullOrEmpty(selectionTable))
            {
                var qry = string.Format("Select * from {0}", selectionTable);
                MapInfo.Select(qry);
                if (!isUserTable)
                {
                    // The temporary selection table is closed once its rows have been reselected.
                    MapInfo.CloseTable(selectionTable, false);
                }
            }
        }

        /// <summary>
        /// Bring MapInfo to the front and
        /// show the style picker in the MapInfo Application.
        /// </summary>
        /// <param name="menuCommand"></param>
        private static void ShowStylePicker(MenuCommand menuCommand)
        {
            // Show MapInfo in front
            MapInfo.SetMapInfoFront();

            // Show the style picker
            MapInfo.RunMenuCommand(menuCommand);
        }
        
        /// <summary>
        /// Gets the list of tables currently open in the MapInfo application (excludes
        /// system tables).
        /// </summary>
        /// <returns>A list of tables</returns>
        public static string[] getTableList()
        {
            // Passes the same filter flags as getTableListMappable, so both lists start from the
            // same set of tables.
            return MapInfo.GetTableArray(true, true, false, false, false);
        }

        public static List<string> getTableListMappable()
        {
            string[] tblArray = MapInfo.GetTableArray(true, true, false, false, false);
            List<String> mappables = new List<string>();

            for (int i = 0; i < tblArray.Length; i++)
            {
                if (MapInfo.GetTableMappable(tblArray[i]))
                {
                    mappables.Add(tblArray[i]);
                }
            }

            return mappables;
        }

        public static List<string> getTableCharColumns(string tableName)
        {
            return MapInfo.GetCharFields(tableName);
        }

        public static List<string> getTableNumericColumns(string tableName)
        {
            return MapInfo.GetNumericFields(tableName);
        }

        public static void setDigSampOn(string tableName, string columnName, string attributeValue, ObjectType ot)
        {
            int rowCount = MapInfo.GetTableRowCount(tableName);

            // The message is fields separated by semicolons, with the numeric type code from
            // translateStyleType as the last field.
            MapInfo.DoMBXQuery("Discover.mbx", string.Format("SetDigSamp;{0};{1};{2};{3};{4};", tableName, columnName, rowCount,
                attributeValue, translateStyleType(ot)));
        }

        public static void setDigSampOff()
        {
            MapInfo.DoMBXQuery("Discover.mbx", "UnSetDigSamp;");
        }

        public static string getConfigFilePath()
        {
            return MapInfo.GetDiscoverPickListDirectory();
        }

        public static string locateCustomBitmapDir()
        {
            // LOCATE_CUSTSYMB_DIR is the LocateFile$ selector for the custom symbols directory.
            return MapInfo.EvalRaw(string.Format("LocateFile$({0})", LOCATE_CUSTSYMB_DIR));
        }

        /// <summary>
        /// Updates the currently selected (QBE) records with the 
        /// appropriate color
        /// </summary>
        public static void updateSelectionStyle(ObjectType styleType)
        {
            string selTable;
            bool userTable;
            int styleIndex = translateStyleType(styleType);

            saveSelection(out selTable, out userTable);
            // Returns early when nothing is selected, so the MBX is never asked to update an empty
            // selection.
            if (String.IsNullOrEmpty(MapInfo.GetSelectionBaseTable()))
                return;
            MapInfo.DoMBXQuery("Discover.MBX", string.Format("UpdateSelection;{0}",styleIndex));            
            restoreSelection(selTable, userTable);
        }

        public static void updateMapSelectionStyle()
        {
            if (String.IsNullOrEmpty(MapInfo.GetSelectionBaseTable()))
                return;
            MapInfo.DoMBXQuery("Discover.MBX", "UpdateMapSelection");
        }

        /// <summary>
        /// Maps ObjectType to the numeric code sent to the MBX messages. Unmapped types give -1.
        /// </summary>
        private static int translateStyleType(ObjectType styleType)
        {
            switch (styleType)
            {
                case ObjectType.Point:
                    return 1;
                case ObjectType.Line:
                    return 2;
                case ObjectType.Arc:
                    return 3;
                case ObjectType.PolyLine:
                    return 4;
                case ObjectType.Region:
                    return 5;
                case ObjectType.Ellipse:
                    return 6;
                case ObjectType.Rect:
                    return 7;
                case ObjectType.RoundRect:
                    return 8;
                case ObjectType.Text:
                    return 9;
                default:
                    return -1;
            }
        }
    }
}
