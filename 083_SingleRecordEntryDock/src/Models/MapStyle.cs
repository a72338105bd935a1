/*
 * Applies a style chosen from a picklist to one map object of a table by sending raw interpreter
 * commands through MIConnection. The constructor reads the table's metadata for the map-key
 * column, its picklist name and default style; without these, UpdateMapObjectStyle does nothing
 * and returns false. UpdateMapObjectStyle gets the style's clauses from the table's picklist
 * manager, loads the row's object into a temporary object variable and hands it to
 * SetCurrentStyle. SetCurrentStyle saves the session's current drawing style, sets the new one,
 * alters the object, writes it back through the selection and then restores the saved style.
 */
using System;
using System.Linq;
using Galrono;
using Galrono.Core.MIController;
using Galrono.StylesLibrary.BaseLibrary;
using System.Globalization;

namespace SingleRecordEntryDock.Models
{
    using ObjectType = Galrono.Core.MIController.ObjectType;
    public class MapStyle
    {
        /// <summary>
        /// The table whose objects are styled; it also supplies the picklist manager and the
        /// metadata used throughout.
        /// </summary>
        private TableRecord _tableInfo;
        private string _defaultStyle;
        /// <summary>
        /// Set only by GetTableStyle; while it is null or empty, UpdateMapObjectStyle sends no
        /// commands.
        /// </summary>
        private string _picklistName;
        private string _mapStyleColumnName;

        #region public properties
        public string DefaultStyle
        {
            get { return _defaultStyle; }
            set { _defaultStyle = value; }
        }

        public string PicklistName
        {
            get { return _picklistName; }
        } 

        public string MapStyleColumnName
        {
            get { return _mapStyleColumnName; }
            set { _mapStyleColumnName = value; }
        }

        #endregion public properties

        #region Constructors

        public MapStyle(TableRecord tableInfo)
        {
            _tableInfo = tableInfo;

            // Style settings are read once at construction, so metadata changed later is not seen
            // by this instance.
            GetTableStyle(_tableInfo);
        }
        #endregion Constructors
        #region public methods

        /// <summary>
        /// Returns true only when a supported style type was applied; an empty or omitted value
        /// falls back to DefaultStyle.
        /// </summary>
        public bool UpdateMapObjectStyle(int rowId, string value = "")
        {
            bool success = false;
            if (!String.IsNullOrEmpty(_picklistName))
            {
                if (String.IsNullOrEmpty(value))
                {
                    value = _defaultStyle;
                }
                string selectedObjectName = "SRE_MapStyle";
                ObjectType styleType;
                string[] styleClause;
                StyleBase style;
                _tableInfo._picklistManager.GetStyleClause(_picklistName,value, out styleType,out styleClause,out style);
                // GetStyleClause leaves styleType at None and the clause slots null when the
                // picklist or style name is not found, so nothing is sent to the interpreter in
                // that case.
                if ( styleClause != null  && !String.IsNullOrEmpty(styleClause[0]) && styleType != ObjectType.None)
                {
                    // dim the selected Object. 
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture,"Dim {0} As Object",selectedObjectName));
                    // Order matters: the row is selected by ROWID, the first selected row is
                    // fetched, and its object is copied into the variable dimmed just above before
                    // any style is applied.
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture,"SELECT * FROM {0} WHERE ROWID = {1}"
                        ,_tableInfo.MITable.Name, rowId));
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture, "Fetch First From Selection"));
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture, "{0} = Selection.Obj", selectedObjectName));

                    ObjectType styledatatype = styleType;
                    // Regions take the brush clause plus the pen clause for the border; polylines
                    // and points take one clause; text and other types are skipped and leave
                    // success false, but the variable is still undimmed.
                    switch (styledatatype)
                    {
                        case ObjectType.Region:
                                //styleClause[0] Brush , styleClause[1] Pen
                                success = SetCurrentStyle(styleType, selectedObjectName, styleClause[0], styleClause[1]);
                            break;
                        case ObjectType.Polyline:
                        case ObjectType.Point:
                            success = SetCurrentStyle(styleType, selectedObjectName, styleClause[0]);
                            break;
                        default:
                            //no support for other styles yet...
                            break;
                    }
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture,"Undim {0} As Object", selectedObjectName));
                }
            }
            return success;
        }

        /// <summary>
        /// Records the current selection name and whether a table with exactly that name, compared
        /// case-sensitively, is in the array returned by GetTableArray.
        /// </summary>
        public void saveSelection(out string selectionTable, out bool isUserTable)
        {
            // Check if "Selection" is the name of a table in the workspace
            MITable[] tableArray = GalronoConnection.Instance.GetTableArray(true, true, true, true, false);
            selectionTable = MIConnection.Instance.SelectionName;
            isUserTable = tableArray.Where(x => x.Name == MIConnection.Instance.SelectionName).Any();
        }

        /// <summary>
        /// An empty name does nothing; otherwise this selects all rows of that table and then
        /// closes it, unless saveSelection found it among the workspace tables.
        /// </summary>
        public void restoreSelection(string selectionTable, bool isUserTable)
        {
            if(!String.IsNullOrEmpty(selectionTable))
            {
                string selectionSql = string.Format("Select * from {0}", selectionTable);
                MIConnection.Instance.DoRaw(selectionSql);
                // If Selection was the name of an actual table in the workspace, 
                // we don't close it. Otherwise we close the table named "Selection"
                if (!isUserTable)
                {
                    MIConnection.Instance.CloseTable(selectionTable);
                }
            }
        }

        /// <summary>
        /// Maps object types to the codes 1 to 9 in the listed order, from Point as 1 to Text as 9;
        /// every other type gives -1.
        /// </summary>
        private static int translateStyleType(ObjectType styleType)
        {
            int objectType;
            switch( styleType)
            {
                case ObjectType.Point :
                    objectType = 1;
                    break;
                case ObjectType.Polyline:
                    objectType = 2;
                    break;
                case ObjectType.Arc :
                    objectType = 3;
                    break;
                case ObjectType.Line :
                    objectType = 4;
                    break;
                case ObjectType.Region :
                    objectType = 5;
                    break;
                case ObjectType.Ellipse :
                    objectType = 6;
                    break;
                case ObjectType.Rectangle :
                    objectType = 7;
                    break;
                case ObjectType.RoundedRectangle :
                    objectType = 8;
                    break;
                case ObjectType.Text :
                    objectType = 9;
                    break;
                default:
                    objectType = -1;
                    break;
            }
            return objectType;
        }

        /// <summary>
        /// Saves the selection and restores it straight away, so the net effect is to re-run the
        /// select on the current selection name and to close that table when it is not a workspace
        /// table.
        /// </summary>
        public void updateSelectionStyle(ObjectType styleType)
        {
            translateStyleType(styleType);

            bool isUserTable;
            string selectionTable;
            saveSelection(out selectionTable, out isUserTable);
                         
            restoreSelection(selectionTable, isUserTable);
        }


        /// <summary>
        /// Single-clause overload used for polylines and points; it passes an empty border pen,
        /// which those branches never read.
        /// </summary>
        public bool SetCurrentStyle(ObjectType styleType, string mapObject, string styleClause)
        {
            return SetCurrentStyle(styleType, mapObject, styleClause, string.Empty);
        }

        /// <summary>
        /// scope is for the mapObject provided..
        /// </summary>
        /// <param name="styleType"></param>
        /// <param name="mapObject"></param>
        /// <param name="styleClause"></param>
        /// <param name="borderPen"></param>
        public bool SetCurrentStyle(ObjectType styleType, string mapObject, string styleClause, string borderPen)
        {
            // Each supported branch follows one pattern: read the current setting with EvalRaw,
            // set the new style, alter the object (Info 3 for the brush, Info 2 for the border
            // pen, pen or symbol), write the object back into the selection, refresh the
            // selection, then set the saved value again so the session's current style is left as
            // it was. Other types do nothing, and the method returns true whatever the commands
            // report.
            string savedBrush,savedBorderPen,savedLinePen,savedSymbol;
            switch (styleType)
            {
                case ObjectType.Region:
                    //the change requires that the variables are saved and restored after the alter object of current brush.
                    savedBrush = MIConnection.Instance.EvalRaw(CURRENT_BRUSH);
                    savedBorderPen = MIConnection.Instance.EvalRaw(CURRENT_BORDER_PEN);

                    setStyle(styleClause, borderPen);
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture,"Alter object {0} Info 3, CurrentBrush()", mapObject));
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture, "Alter object {0} Info 2, CurrentBorderPen()", mapObject));
                    //need to update the selection so that the selection query will reflect the changes.
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture,"Update Selection set obj = {0}", mapObject));
                    updateSelectionStyle(ObjectType.Region);

                    // Restoring comes after the alter and update steps, because those read the
                    // current brush and border pen at the moment they run.
                    setStyle(savedBrush, savedBorderPen);
                    break;
                case ObjectType.Polyline:
                    savedLinePen = MIConnection.Instance.EvalRaw(CURRENT_PEN);
                    //the change requires that the variables are saved and restored after the alter object of current pen.
                    setStyle(styleClause);
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture, "Alter object {0} Info 2, CurrentPen()", mapObject));
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture, "Update Selection set obj = {0}", mapObject));
                    updateSelectionStyle(ObjectType.Polyline);

                    setStyle(savedLinePen);
                    break;
                case ObjectType.Point:
                    savedSymbol = MIConnection.Instance.EvalRaw(CURRENT_SYMBOL);
                    //the change requires that the variables are saved and restored after the alter object of current point.
                    setStyle(styleClause);
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture, "Alter object {0} Info 2, CurrentSymbol()", mapObject));
                    MIConnection.Instance.DoRaw(String.Format(CultureInfo.InvariantCulture, "Update Selection set obj = {0}", mapObject));
                    updateSelectionStyle(ObjectType.Point);

                    setStyle(savedSymbol);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Sends the first clause, then the border pen with "Border" added in front when it is
        /// missing (checked ignoring case), so "Pen (1,2,0)" becomes "Set Style BorderPen (1,2,0)".
        /// The second command is skipped once the first fails; a null pen makes the result false,
        /// while an empty one becomes just "Border".
        /// </summary>
        public bool setStyle(string StyleClause, string BorderPen)
        {
            bool result = false;
            result = setStyle(StyleClause);
            if (BorderPen != null)
            {
                if (!BorderPen.ToUpper().StartsWith("BORDER"))
                {
                    BorderPen = "Border" + BorderPen;
                }
            }
            result = result && setStyle(BorderPen);
            return result;
        }

        /// <summary>
        /// Null or empty clauses send nothing and return false; otherwise the result is whatever
        /// DoRaw reports for "Set Style" followed by the clause.
        /// </summary>
        public bool setStyle(string styleClause)
        {
            bool result = false;
            if (styleClause != null && styleClause.Length > 0)
            {
                string finalclause = string.Format("Set Style {0}", styleClause);
                result = MIConnection.Instance.DoRaw(finalclause);
            }
            return result;
        }



        #endregion public methods

        #region private variables

        /// <summary>
        /// Expressions passed to EvalRaw so SetCurrentStyle can read the session's current symbol,
        /// pen, brush and border pen before overwriting them.
        /// </summary>
        private const string CURRENT_FONT = "CurrentFont()";
        private const string CURRENT_SYMBOL = "CurrentSymbol()";
        private const string CURRENT_PEN = "CurrentPen()";
        private const string CURRENT_BRUSH = "CurrentBrush()";
        private const string CURRENT_BORDER_PEN = "CurrentBorderPen()";


        #endregion private variables

        #region private methods

        /// <summary>
        /// Get map style defined for the table.
        /// </summary>
        /// <param name="tableInfo"></param>
        private void GetTableStyle(TableRecord tableInfo)
        {
            string columnname ="";
            string pickListname ="";
            // Only mappable tables whose metadata gives a map key column and a picklist get style
            // settings; otherwise all three fields stay null.
            if (tableInfo.MITable.IsMappable)
            {
                if (tableInfo.TableMetadata.GetMapKeyValue(out columnname, out pickListname))
                {
                    _picklistName = pickListname;
                    _mapStyleColumnName = columnname;
                    _defaultStyle = _tableInfo.TableMetadata.GetDefaultMapStyle(columnname);
                    
                    // When the name is non-empty, this call reads Picklists, which makes the
                    // manager load its picklists from disk if it has not already done so.
                    tableInfo._picklistManager.IsStructural(_picklistName);

                }
            }
        }
        #endregion private methods
    }
}
