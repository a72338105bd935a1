/*
 * Wraps StyleDisplay in static calls that fetch paths and table metadata, open the style picker,
 * and apply style or attribute-based settings. Style editing returns a two-element clause array
 * (main clause, secondary clause), which ApplyStyleSettings later reads. Each apply method calls
 * setDigSampOff or setDigSampOn before updateSelectionStyle, so one of the two modes is set before
 * every refresh. The apply methods report failures as false rather than throwing.
 */
using System;
using System.Collections.Generic;

using Galrono;

namespace PicklistManager.Controllers
{
    internal class MapInfoConnection
    {
        #region Methods

        internal static string GetPicklistStorageFolder()
        {
            string dataFile = string.Empty;

            dataFile = StyleDisplay.getConfigFilePath();

            return dataFile;
        }

        internal static string GetCustomBitmapDir()
        {
            string bitmapDir = string.Empty;

            bitmapDir = StyleDisplay.locateCustomBitmapDir();

            return bitmapDir;
        }

        internal static void setApplicationWindow(IntPtr handle)
        {
            StyleDisplay.setApplicationWindow(handle);
        }

        /// <summary>
        /// Text shows no picker and returns a fixed font clause with a null second slot. Other
        /// types get whatever showStylePicker returns when it starts from empty clauses.
        /// </summary>
        internal static string[] CreateNewStyleItem(ObjectType styleType)
        {
            string[] styleClauses = null;

            if (styleType == ObjectType.Text)
            {
                MIFont font = new MIFont("Font (\"Arial\",10,8,16777136,5635)");
                styleClauses = new string[] { font.ToString(), null };
            }
            else
            {
                styleClauses = StyleDisplay.showStylePicker(string.Empty, string.Empty, styleType);
            }

            return styleClauses;
        }

        internal static string[] CreateTextStyle()
        {
            string[] fontStyle = null;

            fontStyle = StyleDisplay.showStylePicker(string.Empty, string.Empty, ObjectType.Text);

            return fontStyle;
        }

        /// <summary>
        /// The result defaults to the inputs, so Text items come back unchanged. Other types reopen
        /// the picker seeded with the current clauses.
        /// </summary>
        internal static string[] EditExistingStyleItem(ObjectType styleType, string styleClauseMain, string styleClauseSub)
        {
            string[] styleClauses = new string[] { styleClauseMain, styleClauseSub };

            if (styleType != ObjectType.Text)
            {
                styleClauses = StyleDisplay.showStylePicker(styleClauseMain, styleClauseSub, styleType);
            }

            return styleClauses;
        }

        /// <summary>
        /// Returns true only if the first clause is non-empty and nothing throws. A null array, or
        /// a one-element array for Region, throws into the catch and yields false. A Region with an
        /// empty second clause sets no style but still switches the mode off, refreshes and returns
        /// true. Types other than Region, Line and Point do the same.
        /// </summary>
        internal static bool ApplyStyleSettings(string[] currentClause, ObjectType theType)
        {
            bool applied = false;

            try
            {
                if (string.IsNullOrEmpty(currentClause[0]) == false)
                {
                    if (theType == ObjectType.Region)
                    {
                        if (!string.IsNullOrEmpty(currentClause[0]) && !string.IsNullOrEmpty(currentClause[1]))
                        {
                            ApplyObjectStyle(currentClause[0], currentClause[1]);
                        }
                    }
                    else if (theType == ObjectType.Line)
                    {
                        // Every "Pen" substring becomes "LinePen", so "Pen (...)" is sent as
                        // "LinePen (...)".
                        string tmpClause = currentClause[0].Replace("Pen", "LinePen");
                        ApplyObjectStyle(tmpClause);
                    }
                    else if (theType == ObjectType.Point)
                    {
                        ApplyObjectStyle(currentClause[0]);
                    }

                    StyleDisplay.setDigSampOff();
                    StyleDisplay.updateSelectionStyle(theType);
                    applied = true;
                }
            }
            catch (Exception ex)
            {
                applied = false;
            }

            return applied;
        }

        /// <summary>
        /// Index 0 is the table name and index 1 the column name. A null array skips everything and
        /// returns false, and an array that is too short throws into the catch and also returns
        /// false.
        /// </summary>
        internal static bool ApplyAttributeSettings(string[] attributeSettings, ObjectType theType, string attributeValue)
        {
            bool applied = false;

            try
            {
                if (attributeSettings != null)
                {
                    string tableName = attributeSettings[0];
                    string columnName = attributeSettings[1];
                    string columnValue = attributeValue;

                    StyleDisplay.setDigSampOn(tableName, columnName, columnValue, theType);
                    StyleDisplay.updateSelectionStyle(theType);
                    applied = true;
                }
            }
            catch (Exception ex)
            {
                applied = false;
            }

            return applied;
        }

        /// <summary>
        /// Null or empty clauses are ignored here, while the two-argument overload forwards both
        /// clauses without checking them.
        /// </summary>
        private static void ApplyObjectStyle(string styleClauseMain)
        {
            if (!string.IsNullOrEmpty(styleClauseMain))
            {
                StyleDisplay.setStyle(styleClauseMain);
            }
        }

        public static void ApplyObjectStyle(string styleClauseMain, string styleClausePen)
        {
            StyleDisplay.setStyle(styleClauseMain, styleClausePen);
        }

        /// <summary>
        /// The empty list created here is replaced by the result of getTableListMappable.
        /// </summary>
        internal static List<string> GetOpenTables()
        {
            List<string> openTables = new List<string>();

            openTables = StyleDisplay.getTableListMappable();

            return openTables;
        }

        /// <summary>
        /// A null or empty table name returns null without calling StyleDisplay, and
        /// GetTableNumericColumns behaves the same way.
        /// </summary>
        internal static List<string> GetTableColumns(string tableName)
        {
            List<string> columns = null;

            if (!string.IsNullOrEmpty(tableName))
            {
                columns = StyleDisplay.getTableCharColumns(tableName);
            }

            return columns;
        }

        internal static List<string> GetTableNumericColumns(string tableName)
        {
            List<string> columns = null;

            if (!string.IsNullOrEmpty(tableName))
            {
                columns = StyleDisplay.getTableNumericColumns(tableName);
            }

            return columns;
        }

        #endregion
    }
}
