/*
 * Connects the picklist editor's UI to the picklist library by creating, renaming, deleting,
 * saving and editing picklists stored in the folder that PicklistFolder reports. Picklists and
 * their styles are handled by runtime type checks on the line, point, polygon, text and structure
 * classes, with one branch per type. Changes are recorded by setting an entity state on the
 * object. Only AddNewPicklist, RenamePicklist, DeletePicklist and SavePicklist call Save. Clause
 * arrays move between GetStyleClause, UpdateStyleClause and CreateNewStyleItem by position, with
 * polygons using two slots. Parallel arrays map grid column names to localised headers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Factory;
using Galrono.StylesLibrary.Picklists;
using Galrono.StylesLibrary.Styles;
using Galrono.Windows;
using PicklistManager.Properties;

namespace PicklistManager.Business
{
    /// <summary>
    /// Business class. Bridges between UI and relevant business logic.
    /// </summary>
    internal class BindingObject
    {
        #region picklist display

        /// <summary>
        /// Read again on every access, so each constructor and read below uses whatever folder the
        /// connection reports at that moment.
        /// </summary>
        private static string PicklistFolder
        {
            get { return PicklistManager.Controllers.MapInfoConnection.GetPicklistStorageFolder(); }
        }

        public static bool PicklistFolderIsReadOnly()
        {
            // Writability is tested by creating and deleting a probe file; only
            // UnauthorizedAccessException is turned into false, so other I/O errors from the probe
            // reach the caller.
            return !DirectorySecurity.CanWrite(PicklistFolder);
        }

        /// <summary>
        /// Gets all data.
        /// </summary>
        /// <returns cref="List&gt;BasePicklistStyle&gt;"><see cref="List{BasePicklistStyle}"/></returns>
        internal static List<PicklistBaseStyle> GetPicklistData()
        {
            List<PicklistBaseStyle> theList = null;
            try
            {
                // Any exception from reading the folder is passed on to the caller unchanged, so a
                // null list is never returned from a failed read.
                theList = PicklistXML.GetAllPicklists(PicklistFolder);
            }
            catch (Exception)
            {
                throw;
            }

            return theList;
        }

        #endregion

        #region add new picklist

        /// <summary>
        /// Add a new picklist
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="theType">The type.</param>
        /// <param name="description"></param>
        /// <returns></returns>
        internal static PicklistBaseStyle AddNewPicklist(string name, ObjectType theType, string description)
        {
            // Stays null for a type with no branch, such as Unknown; then nothing is saved and
            // null is returned.
            PicklistBaseStyle newPicklist = null;

            if (theType == ObjectType.Line)
            {
                newPicklist = AddNewLinePicklist(name, description);
            }
            else if (theType == ObjectType.Point)
            {
                newPicklist = AddNewPointPicklist(name, description);
            }
            else if (theType == ObjectType.Region)
            {
                newPicklist = AddNewPolygonPicklist(name, description);
            }
            else if (theType == ObjectType.Text)
            {
                newPicklist = AddNewTextPicklist(name, description);
            }
            else if (theType == ObjectType.MultiPoint)
            {
                // MultiPoint is the only type that creates a structure picklist; GetPicklistType
                // does not map that class back, so it returns Unknown for it.
                newPicklist = AddNewStructurePicklist(name, description);
            }

            if (newPicklist != null)
            {
                // The new picklist is marked as added and saved at once, so it is stored before
                // the caller gets it; exceptions from Save are not caught here.
                newPicklist.SetEntityState(EntityObjectBase.EntityStateType.Added);
                newPicklist.Save();
            }

            return newPicklist;
        }

        /// <summary>
        /// Adds a new line picklist.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description"></param>
        /// <returns></returns>
        private static LinePicklist AddNewLinePicklist(string name, string description)
        {
            // Each factory binds the new picklist to the current PicklistFolder, so all picklists
            // created here land in the same folder.
            return new LinePicklist(PicklistFolder, name, description, true);
        }

        /// <summary>
        /// Adds a new point picklist.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description"></param>
        /// <returns></returns>
        private static PointPicklist AddNewPointPicklist(string name, string description)
        {
            return new PointPicklist(PicklistFolder, name, description, true);
        }

        /// <summary>
        /// Adds a new polygon picklist.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description"></param>
        /// <returns></returns>
        private static PolygonPicklist AddNewPolygonPicklist(string name, string description)
        {
            return new PolygonPicklist(PicklistFolder, name, description, true);
        }

        /// <summary>
        /// Adds a new text picklist.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description"></param>
        /// <returns></returns>
        private static TextPicklist AddNewTextPicklist(string name, string description)
        {
            return new TextPicklist(PicklistFolder, name, description, true);
        }

        /// <summary>
        /// Adds a new structure picklist.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description"></param>
        /// <returns></returns>
        private static StructurePicklist AddNewStructurePicklist(string name, string description)
        {
            return new StructurePicklist(PicklistFolder, name, description, true);
        }

        #endregion

        #region add new style item

        /// <summary>
        /// Given the individual style segments as arguments update the current picklist
        /// </summary>
        /// <param name="currentPicklist">the current picklist</param>
        /// <param name="description">the description to display</param>
        /// <param name="comment">comment displand saved</param>
        /// <param name="groupName">the submenu to display the style under</param>
        /// <param name="newClause">the new style clause</param>
        internal static bool CreateNewStyleItem(PicklistBaseStyle currentPicklist, string description, string comment, string groupName, string[] newClause)
        {
            // Taken before the add so the result can report whether a style was appended. For
            // example, 4 styles plus a line style gives 5 > 4, so true; a structure picklist
            // matches no branch, keeps 4 and returns false.
            var styleCount = currentPicklist.Styles.Count;

            if (currentPicklist is LinePicklist)
            {
                // Only newClause[0] is read for line, point and text; an empty array throws
                // IndexOutOfRangeException, which is not caught here.
                currentPicklist.Styles.Add(new LineStyle(description, comment, @newClause[0], true, groupName));
            }
            else if (currentPicklist is PointPicklist)
            {
                currentPicklist.Styles.Add(PointStyle.CreatePointFromClause(description, comment, @newClause[0], true, groupName));
            }
            else if (currentPicklist is PolygonPicklist)
            {
                // Polygons read two entries, in the same order GetStyleClause fills them, so the
                // array needs at least two elements.
                currentPicklist.Styles.Add(new PolygonStyle(description, comment, @newClause[0], @newClause[1], true, groupName));
            }
            else if (currentPicklist is TextPicklist)
            {
                currentPicklist.Styles.Add(new TextStyle(description, comment, @newClause[0], true, groupName));
            }

            // Runs whether or not a style was added, so the group name is recorded even when the
            // method returns false.
            currentPicklist.Groups.Add(groupName);
            return currentPicklist.Styles.Count > styleCount;            
        }

        #endregion

        #region rename picklist

        internal static bool RenamePicklist(PicklistBaseStyle thePicklist, string newname, string description)
        {
            // Any exception from setting the name, re-pathing or saving gives false. The name and
            // description set before the failure stay on the object, and the bool returned by Save
            // is ignored.
            bool result = true;
            try
            {
                /// rename the file, description and name.
                thePicklist.Name = newname;
                thePicklist.Description = description;
                thePicklist.RepathFileName(newname);
                // Marked for saving before the Save, which writes the renamed file and leaves the
                // picklist unchanged; a failed rename keeps it marked and returns false.
                thePicklist.SetEntityState(EntityObjectBase.EntityStateType.Save);
                thePicklist.Save();
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        #endregion

        #region delete picklist

        /// <summary>
        /// Deletes the picklist.
        /// </summary>
        /// <param name="thePicklist"></param>
        /// <returns></returns>
        internal static bool DeletePicklist(PicklistBaseStyle thePicklist)
        {
            // False comes from Save's own result or from any exception it throws.
            bool result = true;
            try
            {
                /// set the state.
                thePicklist.SetEntityState(EntityObjectBase.EntityStateType.Deleted);
                result = thePicklist.Save();
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        #endregion

        #region delete picklist item

        internal static bool DeletePicklistItem(object listItem)
        {
            // Only the entity state changes and Save is not called, so storing the deletion is
            // left to a later save such as SavePicklist. Structure styles and unknown objects
            // match no branch and still return true.
            bool result = true;
            try
            {
                    if (listItem is LineStyle)
                    {
                        ((LineStyle)listItem).SetEntityState(EntityObjectBase.EntityStateType.Deleted);
                    }
                    else if (listItem is PointStyle)
                    {
                        ((PointStyle)listItem).SetEntityState(EntityObjectBase.EntityStateType.Deleted);
                    }
                    else if (listItem is PolygonStyle)
                    {
                        ((PolygonStyle)listItem).SetEntityState(EntityObjectBase.EntityStateType.Deleted);
                    }
                    else if (listItem is TextStyle)
                    {
                        ((TextStyle)listItem).SetEntityState(EntityObjectBase.EntityStateType.Deleted);
                    }                
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        #endregion

        #region save picklists

        /// <summary>
        /// Save all picklists
        /// </summary>
        /// <param name="thePicklist"></param>
        /// <returns></returns>
        internal static bool SavePicklist(PicklistBaseStyle thePicklist)
        {
            // A null picklist returns false without calling Save; otherwise Save's result is
            // returned and its exceptions reach the caller.
            if (thePicklist == null)
                return false;

            var result = false;

            result = thePicklist.Save();


            return result;
        }

        #endregion

        #region styleitem

        internal static void BuildStyleClauseParams(StyleBase pbStyle, string description, ObjectType objectType, out string[] styleClause)
        {
            // Always three slots: the description, then the style text. Polygons fill slots 1 and
            // 2 from their indexer. Lines and points fill slot 1 from ToString and leave slot 2
            // null. Text styles, other styles and a null style leave all three slots null.
            styleClause = new string[3];
                    
            if (pbStyle != null)
            {
                if (pbStyle is PolygonStyle)
                {
                    styleClause[0] = description;
                    styleClause[1] = ((PolygonStyle)pbStyle)[0];
                    styleClause[2] = ((PolygonStyle)pbStyle)[1];
                    objectType = ObjectType.Region;
                }
                else if (pbStyle is LineStyle)
                {
                    styleClause[0] = description;
                    styleClause[1] = pbStyle.ToString();
                    objectType = ObjectType.Line;
                }
                else if (pbStyle is PointStyle)
                {
                    styleClause[0] = description;
                    styleClause[1] = pbStyle.ToString();                    
                    objectType = ObjectType.Point;
                }                
            }
        }

        /// <summary>
        /// Gets the style clause.
        /// </summary>
        /// <param name="listItem">The style.</param>
        internal static string[] GetStyleClause(object listItem)
        {
            // Two slots shaped for UpdateStyleClause and CreateNewStyleItem. Polygons put the
            // brush clause in slot 0 and the pen clause in slot 1. Every other known type fills
            // only slot 0, and unknown objects get both slots null.
            string[] styleClause = new string[2];

            if (listItem is LineStyle)
            {
                var v = (LineStyle)listItem;
                styleClause[0] = v.Clause;
            }
            else if (listItem is PointStyle)
            {
                var v = (PointStyle)listItem;
                styleClause[0] = v.Clause;
            }
            else if (listItem is PolygonStyle)
            {
                var v = (PolygonStyle)listItem;
                styleClause[0] = v.BrushClause;
                styleClause[1] = v.PenClause;
            }
            else if (listItem is TextStyle)
            {
                var v = (TextStyle)listItem;
                styleClause[0] = v.Clause;
            }
            else if (listItem is StructureStyle)
            {
                var v = (StructureStyle)listItem;
                styleClause[0] = v.Clause;
            }

            return styleClause;
        }

        /// <summary>
        /// Gets the style colour.
        /// </summary>
        /// <param name="listItem">The style.</param>
        internal static int GetStyleColour(object listItem)
        {
            // Any item that is not a structure style gives 0. The structure editor forces alpha to
            // 255 on this value, so 0 becomes opaque black.
            var styleClause = 0;

            if (listItem is StructureStyle)
            {
                var v = (StructureStyle)listItem;
                styleClause = v.Colour;
            }

            return styleClause;
        }

        internal static int GetStyleSize(object listItem)
        {
            // Returns 0 for any item that is not a structure style; the editor's default of 12
            // applies only when this call throws.
            var styleClause = 0;

            if (listItem is StructureStyle)
            {
                var v = (StructureStyle)listItem;
                styleClause = v.Size;
            }

            return styleClause;
        }

        internal static bool UpdateStyleClause(object listItem, string[] newClause)
        {
            // Writes the array back by type, with polygons taking slot 0 as brush and slot 1 as
            // pen. A short array or a throwing setter gives false. An unknown object is left
            // unchanged and still returns true.
            bool result = true;
            try
            {
                if (listItem is LineStyle)
                {
                    ((LineStyle)listItem).Clause = newClause[0];
                }
                else if (listItem is PointStyle)
                {
                    ((PointStyle)listItem).Clause = newClause[0];
                }
                else if (listItem is PolygonStyle)
                {
                    ((PolygonStyle)listItem).BrushClause = newClause[0];
                    ((PolygonStyle)listItem).PenClause = newClause[1];
                }
                else if (listItem is TextStyle)
                {
                    ((TextStyle)listItem).Clause = newClause[0];
                }
                else if (listItem is StructureStyle)
                {
                    ((StructureStyle)listItem).Clause = newClause[0];
                }

            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        #endregion

        #region toolbar grid

        /// <summary>
        /// The line style view
        /// </summary>
        private static readonly string[] LineStylePropertiesDisplay =
            new string[] { "Description", "colStyle", "Comment", "Group", "LColour", "Width" };

        /// <summary>
        /// Matched to LineStylePropertiesDisplay by index, so both arrays must keep the same length
        /// and order; a shorter name array makes the lookup throw for the last columns.
        /// </summary>
        private static readonly string[] LineStylePropertiesDisplayName =
            new [] { PicklistManager.Properties.Resources.Code, PicklistManager.Properties.Resources.styleHeader, PicklistManager.Properties.Resources.Comment, PicklistManager.Properties.Resources.GroupNameHeader, PicklistManager.Properties.Resources.Colour, PicklistManager.Properties.Resources.Width };
        /// <summary>
        /// Displays the line style property.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns></returns>
        internal static int DisplayLineStyleProperty(ref string columnName)
        {
            // Copied to a local because a lambda cannot capture a ref parameter.
            string colName = columnName;
            // Equals is an exact, case-sensitive match. "Width" gives index 5 and the Width
            // resource; "width" gives -1 and leaves columnName unchanged.
            int idx = Array.FindIndex(LineStylePropertiesDisplay, s => s.Equals(colName));
            if (idx > -1) { columnName = LineStylePropertiesDisplayName[idx]; }

            return idx;
        }

        /// <summary>
        /// Displays the point style property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal static int DisplayPointStyleProperty(ref string name)
        {
            // Same lookup as for lines, against the point arrays; -1 leaves name untouched.
            string colName = name;
            int idx = Array.FindIndex(PointStylePropertiesDisplay, s => s.Equals(colName));
            if (idx > -1) { name = PointStylePropertiesDisplayName[idx]; }

            return idx;
        }

        /// <summary>
        /// Displays the structure style property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal static int DisplayStructureStyleProperty(ref string name)
        {
            // Same lookup against the structure arrays, which have no Group column.
            var colName = name;
            int idx = Array.FindIndex(StructureStylePropertiesDisplay, s => s.Equals(colName));
            if (idx > -1) name = StructureStylePropertiesDisplayName[idx];
            return idx;
        }

        /// <summary>
        /// Displays the region style property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal static int DisplayRegionStyleProperty(ref string name)
        {
            // Same lookup against the region arrays, whose last two headers use non-breaking
            // spaces.
            var colName = name;
            int idx = Array.FindIndex(RegionStylePropertiesDisplay, s => s.Equals(colName));
            if (idx > -1) name = RegionStylePropertiesDisplayName[idx];
            return idx;
        }

        /// <summary>
        /// Displays the no style property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        internal static int DisplayNoStyleProperty(ref string name)
        {
            // Same lookup against the three columns shared by all style types.
            var colName = name;
            int idx = Array.FindIndex(NoStylePropertiesDisplay, s => s.Equals(colName));
            if (idx > -1) name = NoStylePropertiesDisplayName[idx];
            return idx;
        }

        /// <summary>
        /// Point columns extend the line set with size, font and rotation, in the same order as
        /// PointStylePropertiesDisplayName.
        /// </summary>
        private static readonly string[] PointStylePropertiesDisplay =
            new[] { "Description", "colStyle", "Comment", "Group", "LColour", "Size", "font", "Rotation" };

        private static readonly string[] PointStylePropertiesDisplayName =
            new[] { PicklistManager.Properties.Resources.Code, PicklistManager.Properties.Resources.styleHeader, PicklistManager.Properties.Resources.Comment, PicklistManager.Properties.Resources.GroupNameHeader, PicklistManager.Properties.Resources.Colour, PicklistManager.Properties.Resources.Size, PicklistManager.Properties.Resources.Font, PicklistManager.Properties.Resources.Rotation };

        private static readonly string[] RegionStylePropertiesDisplay =
            new[] { "Description", "colStyle", "Comment", "Group", "colStylePen", "BorderWidth" };

        /// <summary>
        /// Spaces in the border headers become character 160, a non-breaking space, so those
        /// headers do not wrap at their spaces.
        /// </summary>
        private static readonly string[] RegionStylePropertiesDisplayName =
            new[] { PicklistManager.Properties.Resources.Code, PicklistManager.Properties.Resources.styleHeader, PicklistManager.Properties.Resources.Comment, PicklistManager.Properties.Resources.GroupNameHeader, PicklistManager.Properties.Resources.BorderStyle.Replace(" ", Convert.ToChar(160).ToString()), PicklistManager.Properties.Resources.BorderWidth.Replace(" ", Convert.ToChar(160).ToString()) };

        /// <summary>
        /// Structure columns omit Group and add DiscoverCode; the name array must follow the same
        /// seven positions.
        /// </summary>
        private static readonly string[] StructureStylePropertiesDisplay =
            new[] { "Description", "colStyle", "Comment", "LColour", "Size", "font", "DiscoverCode" };

        private static readonly string[] StructureStylePropertiesDisplayName =
            new[] { PicklistManager.Properties.Resources.Code, PicklistManager.Properties.Resources.styleHeader, PicklistManager.Properties.Resources.Comment, PicklistManager.Properties.Resources.Colour, PicklistManager.Properties.Resources.Size, PicklistManager.Properties.Resources.Font, PicklistManager.Properties.Resources.DiscoverCode };

        /// <summary>
        /// Columns used when no style-specific view applies: description, comment and group.
        /// </summary>
        private static readonly string[] NoStylePropertiesDisplay = new[] { "Description", "Comment", "Group" };

        private static readonly string[] NoStylePropertiesDisplayName = new[] { PicklistManager.Properties.Resources.Code, PicklistManager.Properties.Resources.Comment, PicklistManager.Properties.Resources.GroupNameHeader };

        #endregion

        /// <summary>
        /// Gets the type of the picklist.
        /// </summary>
        /// <param name="thePicklist">The picklist.</param>
        /// <returns></returns>
        internal static ObjectType GetPicklistType(PicklistBaseStyle thePicklist)
        {
            // Structure picklists and any other class fall through to Unknown.
            ObjectType oType = ObjectType.Unknown;

            if (thePicklist is LinePicklist)
            {
                oType = ObjectType.Line;
            }
            else if (thePicklist is PointPicklist)
            {
                oType = ObjectType.Point;
            }
            else if (thePicklist is PolygonPicklist)
            {
                oType = ObjectType.Region;
            }
            else if (thePicklist is TextPicklist)
            {
                oType = ObjectType.Text;
            }
            return oType;
        }
    }
}
