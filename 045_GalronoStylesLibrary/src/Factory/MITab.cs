/*
 * Reads the distinct values of one column from a MapInfo table file and builds one style per
 * value. All four public readers call getTabStyles. That method opens the table over an
 * MIConnection and selects rows whose object type matches (or, for text, just groups the column).
 * It then records the pen, and for regions the brush, of the first object seen for each value.
 * While reading, it sets the ref duplicates flag when a later row with an already seen value has a
 * different pen or brush. The selection and style display state is saved first and restored
 * afterwards, and the table is closed only if this call opened it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;

namespace Galrono.StylesLibrary.Factory {
    public class MITab {

        public static StylesCollection<PointStyle> ReadPointStylesFromTabFile(string fileName, string columnName, IProgressCallback progressCallback, ref bool duplicates) {
            StylesCollection<PointStyle> styles = new StylesCollection<PointStyle>();
            PointStyle style;
            foreach (var tuple in getTabStyles(ObjectType.Point, fileName, columnName, progressCallback, ref duplicates)) {
                // Item1 is the column value used as the style id, and Item2 is the pen clause.
                style = PointStyle.CreatePointFromClause(tuple.Item1, string.Empty, tuple.Item2, true, "");
                styles.Add(style);
            }
            return styles;
        }

       
       
        public static StylesCollection<LineStyle> ReadLineStylesFromTabFile(string fileName, string columnName, IProgressCallback progressCallback, ref bool duplicates)
        {
            StylesCollection<LineStyle> styles = new StylesCollection<LineStyle>();
            LineStyle style;
            foreach (var tuple in getTabStyles(ObjectType.PolyLine, fileName, columnName, progressCallback, ref duplicates)) {
                style = new LineStyle(tuple.Item1, string.Empty, tuple.Item2, true, "");
                styles.Add(style);
            }
            return styles;
        }

        public static StylesCollection<PolygonStyle> ReadPolygonStylesFromTabFile(string fileName, string columnName, IProgressCallback progressCallback, ref bool duplicates) {
            StylesCollection<PolygonStyle> styles = new StylesCollection<PolygonStyle>();
            PolygonStyle style;
            foreach (var tuple in getTabStyles(ObjectType.Region, fileName, columnName, progressCallback, ref duplicates)) {
                // PolygonStyle receives the brush (Item3) before the pen (Item2).
                style = new PolygonStyle(tuple.Item1, string.Empty, tuple.Item3, tuple.Item2, true, "");
                styles.Add(style);
            }
            return styles;
        }

        public static StylesCollection<TextStyle> ReadNoStylesFromTabFile(string fileName, string columnName, IProgressCallback progressCallback, ref bool duplicates) {
            StylesCollection<TextStyle> styles = new StylesCollection<TextStyle>();
            MIFont font;
            TextStyle style;
            foreach (var tuple in getTabStyles(ObjectType.Text, fileName, columnName, progressCallback, ref duplicates)) {
                // Every text style gets the same fixed font clause; the column values only supply
                // the ids.
                font = new MIFont("Font (\"Arial\",10,8,16777136,5635)");
                style = new TextStyle(tuple.Item1, string.Empty, font.ToString(), true, "");
                styles.Add(style);
            }
            return styles;
        }

        // (value, pen, (polygons only) brush) for the distinct values we want
        private static IList<Tuple<string, string, string>> getTabStyles(ObjectType ot, string fileName, string columnName, IProgressCallback progressCallback, ref bool duplicates) {
            // Keys compare case-insensitively, so "Granite" and "GRANITE" count as one value, and
            // the first spelling seen is kept.
            Dictionary<string, Tuple<string, string, string>> returnDict = new Dictionary<string,Tuple<string,string,string>>(StringComparer.InvariantCultureIgnoreCase);
            MIConnection conn = new MIConnection(true, true);

            // save current state
            string styleName;
            bool useStyle;
            // Saved before the selection is cleared and restored after the query's selection is
            // closed.
            StyleDisplay.saveSelection(out styleName, out useStyle);

            // open file for reading, close selection
            conn.RunMenuCommand(MenuCommand.QueryUnselectAll); // or will mess up style
            bool tableAlreadyOpen;
            int tableCount = conn.GetTableCount();
            conn.OpenTable(fileName);
            // An unchanged table count means the table was already open, so the cleanup leaves it
            // open.
            tableAlreadyOpen = (tableCount == conn.GetTableCount());
            string tableName = conn.GetTablePathName(fileName);

            
            // read file
            string fetch;
            if (ot == ObjectType.Text) {
                // For a table T and column Rock, text gives "Select Rock from T group by Rock
                // order by Rock", one row per value. Other types give "Select Rock from T where
                // STR$(obj) in (...) order by Rock", which keeps repeated values so their styles
                // can be compared.
                fetch = string.Format("Select {1} from {0} group by {1} order by {1}", tableName, columnName);
            } else {
                fetch = string.Format("Select {2} from {0} where STR$(obj) in {1} order by {2}", tableName, inClause(ot), columnName);
            }
            conn.Select(fetch);
            string selName = conn.GetSelectionName();
            string value, pen, brush;
            string temp = "temp";
            // A MapBasic object variable that receives the current row's object so its pen and
            // brush can be read.
            conn.DoRaw(string.Format("Dim {0} as object", temp));
            if (progressCallback != null) {
                string progressStr = string.Empty;
                // For text, the progress text stays empty.
                progressCallback.Begin(0, conn.GetTableRowCount(selName));
                switch (ot) {
                    case ObjectType.Point:
                        progressStr = Properties.Resources.importPoints;
                        break;
                    case ObjectType.PolyLine:
                        progressStr = Properties.Resources.importLines;
                        break;
                    case ObjectType.Region:
                        progressStr = Properties.Resources.importPolygons;
                        break;
                    case ObjectType.Text:
                        break;
                }
                progressCallback.SetText(progressStr);
            }
            // Rows are addressed by index through SetTableCurrentRec, and the row count is queried
            // on every pass.
            for (int i = 0; i < conn.GetTableRowCount(selName); i++) {
                if (progressCallback != null) { progressCallback.Increment(1); }
                value = null;
                pen = null;
                brush = null;
                conn.SetTableCurrentRec(selName, i);
                value = conn.GetTableFieldValue(selName, 0);

                // skip null or empty values
                if (!returnDict.ContainsKey(value) && !string.IsNullOrEmpty(value)) {
                    if (ot == ObjectType.Text) {
                        returnDict.Add(value, new Tuple<string, string, string>(value, null, null));
                    } else {
                        conn.DoRaw(string.Format("{0} = {1}.obj", temp, selName));
                        pen = conn.GetObjectPen(temp);
                        if (ot == ObjectType.Region) {
                            brush = conn.GetObjectBrush(temp);
                        }
                        returnDict.Add(value, new Tuple<string, string, string>(value, pen, brush));
                    }
                } else if (!duplicates && ot != ObjectType.Text && !string.IsNullOrEmpty(value)) {
                    conn.DoRaw(string.Format("{0} = {1}.obj", temp, selName));
                    pen = conn.GetObjectPen(temp);
                    if (ot == ObjectType.Region) {
                        brush = conn.GetObjectBrush(temp);
                    }
                    if (!returnDict[value].Item2.Equals(pen) || ((ot == ObjectType.Region) && !returnDict[value].Item3.Equals(brush))) {
                        duplicates = true;
                    }
                }
            }
            if (progressCallback != null) { progressCallback.End(); }
            
            // cleanup
            conn.CloseTable(selName, false);
            conn.RunMenuCommand(MenuCommand.QueryUnselectAll);
            StyleDisplay.restoreSelection(styleName, useStyle);
            if (!tableAlreadyOpen) {
                conn.CloseTable(tableName, false);
            }
            // return our list
            return returnDict.Values.ToList();
        }

        /// <summary>
        /// Maps an object type to a MapBasic list of STR$(obj) type names for the where clause;
        /// other types get a list holding only an empty string.
        /// </summary>
        private static string inClause(ObjectType ot) {
            string result = "(\"\")";
            switch (ot) {
                case ObjectType.Point:
                    result = "(\"Point\")";
                    break;
                case ObjectType.PolyLine:
                    result = "(\"Line\",\"PolyLine\",\"Arc\")"; // Arc means 'curve/spline'
                    break;
                case ObjectType.Region:
                    result = "(\"Region\",\"Ellipse\",\"Rectangle\",\"Rounded Rectangle\")";
                    break;
                case ObjectType.Text:
                    result = "(\"Text\")";
                    break;
            }
            return result;
        }

    }

}
