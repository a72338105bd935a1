/*
 * Acts as the controller behind the picklist management form. The constructor subscribes its
 * handlers to the form's events, and the form's actions then flow through here to BindingObject,
 * which loads, creates, renames, saves and deletes picklists and their style items, and to
 * MapInfoConnection, which creates, edits and applies style clauses. The loaded picklists and the
 * current picklist are shared state. PopulatePicklists resets both, so SetCurrentPicklist must run
 * before the methods that work on the current picklist. Preview bitmaps for brush, pen and point
 * styles come from recolouring resource or image-list images or from drawing a font glyph, and
 * custom bitmap paths are cached in a static dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Galrono.StylesLibrary.BaseLibrary;
using PicklistManager.UI;
using Galrono;
using System.Drawing;
using PicklistManager.Business;
using PicklistManager.Properties;
using System.IO;
using Galrono.StylesLibrary.Styles;
using Galrono.StylesLibrary.Picklists;

namespace PicklistManager.Controllers
{
    internal class ManagePicklists
    {
        // event handlers
        public delegate void AddNewPicklist(string newName, ObjectType theType, string description);
        public delegate void DeleteExistingLookupItem(int lookupItemID);
        public delegate void DeleteExistingPicklist(int pickListID);
        public delegate void EditExistingPicklist(int pickListID, string newName, ObjectType theType, string description);

        #region Members
        /// <summary>
        /// Holds all picklists loaded by PopulatePicklists. CreateNewPicklist adds to it, and
        /// CreateNewPicklist, RenameCurrentPicklist and DeleteCurrentPicklist read it, so it must
        /// be populated before those run.
        /// </summary>
        private List<PicklistBaseStyle> _myPicklists;
        /// <summary>
        /// Holds the picklist the form is working on. Most item, save and preview methods read it,
        /// and only PopulatePicklists sets it back to null.
        /// </summary>
        private PicklistBaseStyle _currentPicklist;
        /// <summary>
        /// Holds the form passed to the constructor. Its image lists supply the fill and line
        /// pattern images that GetBrushImage and GetPenImage recolour.
        /// </summary>
        private PicklistManager.UI.ManagePicklists _managePicklistUI;
        /// <summary>
        /// Starts as MANAGE and changes only through SetDisplayMode.
        /// </summary>
        private Display_mode _displayMode = Display_mode.MANAGE;
        /// <summary>
        /// Maps a custom bitmap file name to its full path under the custom bitmap folder. Because
        /// it is static, it is shared by every controller instance. Only findCustomBitmapPath fills
        /// it, and it adds a name only when a file was found.
        /// </summary>
        static Dictionary<string, string> customLookup = new Dictionary<string, string>();
        #endregion

        #region Properties

        /// <summary>
        /// gets the display mode that the manage pick list utility is in.
        /// </summary>
        internal Display_mode DisplayMode
        {
            get { return this._displayMode; }
        }

        /// <summary>
        /// gets the current selected pick list
        /// </summary>
        internal PicklistBaseStyle CurrentPicklist
        {
            get { return this._currentPicklist; }
        }
        /// <summary>
        /// mode the utility will run in. 
        /// APPLY : called as expression, applies the selected style or attribute (in case of structures)
        /// 
        /// MANAGE: called as script, a mode to manage all picklists.
        /// </summary>
        internal enum Display_mode
        {
            /// <summary>
            /// The numeric values are fixed explicitly, and SetDisplayMode maps the DisplayMode
            /// argument names onto them.
            /// </summary>
            APPLY_OBJECT_STYLE= 0, // styles and attributes both
            APPLY_PICKLIST = 1, // only styles
            MANAGE = 2, // manage menu
            APPLY_STRUCTURE_SYMBOLS = 3,// only styles
        }
        #endregion

        #region Methods

        /// <summary>
        /// sets the display mode of the manage pick list utility from the arguments.
        /// </summary>
        internal void SetDisplayMode(string[] args)
        {
            Galrono.Windows.Forms.Arguments arguments = new Galrono.Windows.Forms.Arguments(args);
            string mode = string.Empty;
            // A missing or blank DisplayMode leaves the current mode unchanged (MANAGE, as a
            // script call passes none), and an unrecognised value falls back to MANAGE.
            if (arguments != null)
            {
                if (arguments["DisplayMode"] != null && arguments["DisplayMode"].Trim().Length > 0)
                {
                    mode = arguments["DisplayMode"].Trim();
                }
                // If it's been called as script there would be no arguments
                if (!string.IsNullOrEmpty(mode))
                {
                    // Matching is exact and case-sensitive. For example, "applypicklist" falls to
                    // the default branch and selects MANAGE.
                    switch (mode)
                    {
                        case "ApplyObjectStyle":
                            this._displayMode = Display_mode.APPLY_OBJECT_STYLE;
                            break;
                        case "ApplyPicklist":
                            this._displayMode = Display_mode.APPLY_PICKLIST;
                            break;
                        case "Manage":
                            this._displayMode = Display_mode.MANAGE;
                            break;
                        case "ApplyStructSymbols":
                            this._displayMode = Display_mode.APPLY_STRUCTURE_SYMBOLS;
                            break;
                        default:
                            this._displayMode = Display_mode.MANAGE;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Hooks eight of the form's events to this controller's methods, so the form calls back
        /// into these handlers. The private ApplyPicklistItem and ApplyPicklistItemWithAttribute
        /// are reachable only through these subscriptions.
        /// </summary>
        public ManagePicklists(PicklistManager.UI.ManagePicklists managePicklistUI)
        {
            // Register User interface callbacks
            this._managePicklistUI = managePicklistUI;

            managePicklistUI.SaveCurrentPicklist += new PicklistManager.UI.ManagePicklists.SavePicklistDelegate(SaveCurrentPicklist);
            managePicklistUI.DeleteCurrentPicklist += new PicklistManager.UI.ManagePicklists.DeletePicklistDelegate(DeleteCurrentPicklist);
            managePicklistUI.CreateNewPicklistItem += new PicklistManager.UI.ManagePicklists.NewLookupItemDelegate(CreateNewPicklistItem);
            managePicklistUI.ReorderExistingPicklistItem += new PicklistManager.UI.ManagePicklists.ReorderLookupItemDelegate(ReorderExistingPicklistItem);
            managePicklistUI.ApplyPicklistItem += new PicklistManager.UI.ManagePicklists.ApplyLookupItemDelegate(ApplyPicklistItem);
            managePicklistUI.ApplyPicklistItemWithAttribute += new PicklistManager.UI.ManagePicklists.ApplyLookupItemWithAttributeDelegate(ApplyPicklistItemWithAttribute);
            managePicklistUI.EditExistingPicklistItem += new PicklistManager.UI.ManagePicklists.EditLookupItemDelegate(EditExistingPicklistItem);
            managePicklistUI.DeletePicklistItem += new PicklistManager.UI.ManagePicklists.DeleteLookupItemDelegate(DeletePicklistItem);

        }

        internal void SetCurrentPicklist(PicklistBaseStyle currentPicklist)
        {
            // A null argument is ignored, so the previously selected picklist stays current rather
            // than being cleared.
            if (currentPicklist != null)
            {
                this._currentPicklist = currentPicklist;
            }
        }

        internal List<PicklistBaseStyle> PopulatePicklists()
        {
            List<PicklistBaseStyle> myPicklists = null;
            try
            {
                // clean up the state
                this._currentPicklist = null;
                this._myPicklists = null;

                // Both fields are cleared before loading, so if GetPicklistData throws, no
                // picklist from an earlier load stays selected. The exception then reaches the
                // caller unchanged.
                myPicklists = BindingObject.GetPicklistData();
                this._myPicklists = myPicklists;
            }
            catch (Exception)
            {
                throw;
            }
            return myPicklists;
        }

        internal string GetPicklistName()
        {
            string name = string.Empty;
            try
            {
                // With no current picklist, the name is the empty string rather than null.
                if (this._currentPicklist != null)
                {
                    name = this._currentPicklist.Name;
                }
            }
            catch (Exception)
            {
                name = string.Empty;
            }
            return name;
        }

        internal string GetPicklistDescription(Object thePickList)
        {
            string description = string.Empty;
            try
            {
                // For any object that is not a PicklistBaseStyle, including null, the cast or the
                // property read fails and the result is an empty description.
                PicklistBaseStyle list = (Galrono.StylesLibrary.BaseLibrary.PicklistBaseStyle)thePickList;
                description = list.Description;
            }
            catch (Exception)
            {
                description = string.Empty;
            }
            return description;
        }

        internal string GetPicklistDescription()
        {
            string description = string.Empty;
            try
            {
                if (this._currentPicklist != null)
                {
                    description = this._currentPicklist.Description;
                }
            }
            catch (Exception)
            {
                description = string.Empty;
            }
            return description;
        }

        internal string getFont(Object style)
        {
            string fontName = string.Empty;
            // Returns the font or label used to render a point or structure preview: a TrueType
            // font name, the MI30Compat resource string, or, for bitmaps, a label built from the
            // bitmap's sub-folder. Any other style gives the empty string.
            if (style is PointStyle)
            {
                PointStyle point = (PointStyle)style;
                switch (point.PointStyleType)
                {
                    case SymbolType.Bitmap:
                        {
                            string fullPath = null;
                            // The cache is checked here with the raw file name, while
                            // findCustomBitmapPath strips double quotes before its own cache
                            // check. A quoted name therefore still reaches the cache through that
                            // call.
                            if (customLookup.ContainsKey(point.FileName))
                            {
                                fullPath = customLookup[point.FileName];
                            }
                            else
                            {
                                fullPath = findCustomBitmapPath(point.FileName);
                            }
                            if (fullPath != null)
                            {
                                DirectoryInfo d = new DirectoryInfo(MapInfoConnection.GetCustomBitmapDir());
                                string subpath = d.FullName;
                                fontName = new FileInfo(fullPath).Directory.FullName;
                                // Removes the custom bitmap folder prefix except its last
                                // character, then strips any leading backslashes. With a folder of
                                // C:\Bmp\ (length 7) and a file in C:\Bmp\Arrows, Remove(0, 6)
                                // leaves \Arrows and TrimStart gives Arrows. That is then appended
                                // to the customSymbols resource string.
                                fontName = fontName.Remove(0, subpath.Length - 1);
                                fontName = fontName.TrimStart(new char[] { '\\' });
                                fontName = Resources.customSymbols + fontName;
                            }
                            break;
                        }
                    case SymbolType.TrueType:
                        fontName = point.FontName;
                        break;
                    case SymbolType.MapInfo:
                        fontName = Resources.MI30Compat;
                        break;
                }
            }
            else if (style is StructureStyle)
            {
                StructureStyle structure = (StructureStyle)style;
                // A structure style gives a font name only when its symbol type is TrueType;
                // otherwise the result stays empty.
                if (structure.PointStyleType == SymbolType.TrueType)
                {
                    fontName = structure.FontName;
                }
            }
            return fontName;
        }

        internal bool PicklistFolderReadOnly()
        {
            return BindingObject.PicklistFolderIsReadOnly();
        }

        internal bool PopulateStylesData(DataGridView gridControl)
        {
            bool operationSuccessful = true;
            try
            {
                // Clearing the data source first makes the grid rebind even when the same Styles
                // collection is assigned again. If there is no current picklist, the second
                // assignment throws, the grid is left empty and false is returned.
                gridControl.DataSource = null;
                gridControl.DataSource = this._currentPicklist.Styles;
            }
            catch (Exception)
            {
                gridControl.DataSource = null;
                operationSuccessful = false;
            }
            return operationSuccessful;
        }

        internal bool IsTextPicklist()
        {
            bool yes = false;
            if (this._currentPicklist != null)
            {
                yes = (this._currentPicklist is Galrono.StylesLibrary.Picklists.TextPicklist);
            }
            return yes;
        }

        internal bool IsStructureSymbolPicklist()
        {
            bool yes = false;
            if (this._currentPicklist != null)
            {
                yes = (this._currentPicklist is Galrono.StylesLibrary.Picklists.StructurePicklist);
            }
            return yes;
        }

        internal bool AnyChanges()
        {
            bool yes = false;
            if (this._currentPicklist != null)
            {
                // True only when a picklist is selected and IsEntityOrStylesDirty reports changes
                // to it or to its styles.
                yes = this._currentPicklist.IsEntityOrStylesDirty();
            }
            return yes;
        }

        internal Galrono.StylesLibrary.BaseLibrary.PicklistBaseStyle CreateNewPicklist()
        {
            Galrono.StylesLibrary.BaseLibrary.PicklistBaseStyle newPicklist = null;
            try
            {
                // The dialog receives the loaded picklist list, so PopulatePicklists must have run
                // first. The dialog's values are read inside the using block, before it is
                // disposed.
                using (CreatePicklist c = new CreatePicklist(this._myPicklists))
                {
                    DialogResult res = DialogResult.None;

                    res = c.ShowDialog();

                    // Valid process attempt
                    if (res == System.Windows.Forms.DialogResult.OK)
                    {
                        string newName = c.PickListName;
                        string desc = c.Description;
                        Galrono.ObjectType theType = c.PicklistType;

                        Galrono.StylesLibrary.BaseLibrary.PicklistBaseStyle picklist = BindingObject.AddNewPicklist(newName, theType, desc);

                        // When the user chose to append, styles are taken from the selected
                        // source. Only the styles reported as added go into the new picklist; the
                        // duplicates are left out. The picklist is then saved again so the
                        // appended styles persist.
                        if (c.append)
                        {
                            IEnumerable<StyleBase> added;
                            IEnumerable<StyleBase> duplicates;
                            picklist.Append(c.selectedAppender, out added, out duplicates);
                            picklist.Styles.AddRange(added);
                            picklist.Save();
                        }
                        // The new picklist joins the loaded list, so the name lists built for
                        // later create and rename dialogs include it.
                        this._myPicklists.Add(picklist);
                        newPicklist = picklist;
                    }
                    else if (res == System.Windows.Forms.DialogResult.Cancel)
                    {
                        newPicklist = null;
                    }
                }
            }
            catch (Exception)
            {
                newPicklist = null;
                // Cancel or any other dialog result returns null. An exception also clears the
                // result but is rethrown, so the caller sees it rather than a null picklist.
                throw;
            }
            return newPicklist;
        }

        internal bool RenameCurrentPicklist()
        {
            bool operationSuccessful = false;
            try
            {
                List<string> picklist = new List<string>();
                // The names of the other loaded picklists go to the dialog as names it should
                // reject. Removing the current name lets the user keep it while changing only the
                // description. List.Remove drops just the first match, so a duplicated name would
                // still be listed once.
                if (this._myPicklists.Count > 0)
                {
                    picklist.AddRange(this._myPicklists.Select((item) => item.Name));
                    picklist.Remove(this._currentPicklist.Name);
                }

                // Use the editPicklist form with the list of invalid names
                UI.EditPicklist ui = new UI.EditPicklist(picklist);
                // populate with the existing picklist name and description
                ui.pickListName = GetPicklistName();
                ui.pickDescription = GetPicklistDescription();

                DialogResult res = DialogResult.None;

                res = ui.ShowDialog();

                // Valid process attempt
                if (res == System.Windows.Forms.DialogResult.OK)
                {
                    string newName = ui.pickListName;
                    string desc = ui.pickDescription;
                    // Only an OK result reaches BindingObject. A cancel, or any exception such as
                    // a missing current picklist, returns false.
                    operationSuccessful = BindingObject.RenamePicklist(this._currentPicklist, newName, desc);
                }
                ui.Dispose();
            }
            catch (Exception)
            {
                operationSuccessful = false;
            }
            return operationSuccessful;
        }

        internal bool SaveCurrentPicklist()
        {
            bool operationSuccessful = false;
            // Groups are rebuilt only after a successful save, so a failed save leaves the
            // in-memory group list as it was.
            operationSuccessful = BindingObject.SavePicklist(this._currentPicklist);
            if (operationSuccessful)
            {
                RefreshGroupsForPicklist(this._currentPicklist);
            }
            return operationSuccessful;
        }

        /// <summary>
        /// refresh the groups of the pick list from its styles
        /// </summary>
        /// <param name="pick"></param>
        internal void RefreshGroupsForPicklist(PicklistBaseStyle pick)
        {
            // The structure check looks at the current picklist, not at pick. Structure picklists,
            // and picklists without a group list, are left untouched.
            if (!IsStructureSymbolPicklist() && pick != null && pick.Groups != null)
            {
                ((List<Group>)pick.Groups).Clear();
                // Groups are rebuilt in style order, with each non-empty group name added once.
                // For example, styles grouped A, B, A and none give the groups A, B.
                foreach (StyleBase style in pick.Styles)
                {
                    if (!String.IsNullOrEmpty(style.Group) && !pick.Groups.Contains(style.Group))
                    {
                        pick.Groups.Add(style.Group);
                    }
                }
            }
        }

        internal bool DeleteCurrentPicklist()
        {
            // second safety check
            if (this._myPicklists.Count() == 0)
            {
                return false;
            }

            bool operationSuccessful = false;
            // The method returns false without changing anything when no picklists are loaded.
            // Otherwise the current picklist deletes itself, and it stays in the loaded list until
            // the next PopulatePicklists.
            operationSuccessful = this._currentPicklist.Delete();
            return operationSuccessful;
        }

        internal bool CreateNewPicklistItem()
        {
            bool operationSuccessful = false;
            try
            {
                ObjectType theType = BindingObject.GetPicklistType(this._currentPicklist);
                // MapInfoConnection supplies the clauses for the new item from the picklist's
                // object type. A null result ends with false before the naming dialog appears.
                string[] clauses = MapInfoConnection.CreateNewStyleItem(theType);
                if (clauses != null)
                {
                    // The existing style descriptions are passed to the input box as names the new
                    // item should not reuse.
                    using (InputBox i = new InputBox(InputBox.InputType.NewStyleItem, _currentPicklist.Styles.Select(t => t.Description).ToList(), this.IsStructureSymbolPicklist()))
                    {

                        DialogResult res = DialogResult.None;

                        i.PicklistName = Resources.styleDescriptionForNewStyle;
                        if (!IsStructureSymbolPicklist())
                        {
                            // Offers each distinct named group except the (UNGROUPED) entry.
                            // Structure picklists get no group choice at all.
                            i.Groups = this.CurrentPicklist.Groups.Where(g => g.GroupName != null && String.Compare(g.GroupName, "(UNGROUPED)") != 0).Select(g => g.GroupName).Distinct().ToList();

                            i.GroupName = null;
                        }

                        res = i.ShowDialog();

                        // Valid process attempt
                        if (res == System.Windows.Forms.DialogResult.OK)
                        {
                            string newName = i.PicklistName;
                            string comment = i.Comment;
                            string groupName = String.Empty;
                            // Structure items are always created with an empty group name.
                            if (!IsStructureSymbolPicklist())
                            {
                                groupName = i.GroupName;
                            }
                            operationSuccessful = BindingObject.CreateNewStyleItem(this._currentPicklist, newName, comment, groupName, clauses);
                        }
                    }
                }
            }
            catch (Exception)
            {
                operationSuccessful = false;
            }
            return operationSuccessful;
        }

        internal void renameStyle(Object listItem)
        {
            List<string> picklist = new List<string>();
            if (this._currentPicklist != null)
            {
                // The other styles' descriptions are the names the box should reject; the item's
                // own description is removed so it can keep its name. All edits below change only
                // the in-memory style, and no save call is made here.
                picklist.AddRange(this._currentPicklist.Styles.Select((item) => item.Description));
                picklist.Remove(((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Description);
            }

            // Use the inputBox form with the list of invalid names
            InputBox ui = new InputBox(InputBox.InputType.RenameStyle, picklist, IsStructureSymbolPicklist());

            // populate with the existing name and comment
            ui.PicklistName = ((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Description;
            ui.Comment = ((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Comment;

            if (this.IsStructureSymbolPicklist())
            {
                if (ui.ShowDialog() == DialogResult.OK)
                {
                    ((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Description = ui.PicklistName;
                    ((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Comment = ui.Comment;
                }
            }
            else
            {
                ui.Groups = this.CurrentPicklist.Groups.Where(g => g.GroupName != null && String.Compare(g.GroupName, "(UNGROUPED)") != 0).Select(g => g.GroupName).Distinct().ToList();
                ui.GroupName = ((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Group;

                if (ui.ShowDialog() == DialogResult.OK)
                {
                    ((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Description = ui.PicklistName;
                    ((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Comment = ui.Comment;
                    // A group typed in the box that the picklist does not yet have is added to its
                    // groups before the style is assigned to it. An empty group name leaves the
                    // groups unchanged, but the style still takes that empty value.
                    if (!this._currentPicklist.Groups.Contains(ui.GroupName) && !String.IsNullOrEmpty(ui.GroupName))
                    {
                        this._currentPicklist.Groups.Add(ui.GroupName);
                    }
                    ((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Group = ui.GroupName;
                }
            }
        }

        internal bool EditExistingStructuralPicklistItem(Object listItem, Color newColour, int newSize)
        {
            bool operationSuccessful = false;
            try
            {
                string[] clauses = BindingObject.GetStyleClause(listItem);
                // The first clause is treated as a comma list, and its second and third fields are
                // replaced by the colour as a signed ARGB integer and by the size. For example,
                // a,b,c,d with Color.Red and size 14 becomes a,-65536,14,d. A clause with fewer
                // than three fields throws, and false is returned.
                string[] args = clauses[0].Split(new char[] { ',' });
                args[1] = newColour.ToArgb().ToString();
                args[2] = newSize.ToString();
                StringBuilder result = new StringBuilder();
                for (int i = 0; i < args.Length; ++i)
                {
                    if (i == args.Length - 1)
                    {
                        result.Append(args[i]);
                    }
                    else
                    {
                        result.Append(args[i] + ",");
                    }
                }
                // The rebuilt clause is sent with a null second clause.
                string[] strArr = new string[] { result.ToString(), null };

                List<string> picklist = new List<string>();
                if (this._currentPicklist != null)
                {
                    picklist.AddRange(this._currentPicklist.Styles.Select((item) => item.Description));
                    picklist.Remove(((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Description);
                }

                operationSuccessful = BindingObject.UpdateStyleClause(listItem, strArr);
            }
            catch (Exception)
            {
                operationSuccessful = false;
            }
            return operationSuccessful;
        }

        internal bool EditExistingPicklistItem(Object listItem)
        {
            bool operationSuccessful = false;
            try
            {
                ObjectType theType = BindingObject.GetPicklistType(this._currentPicklist);

                // Get clause1 and clause2
                var clauses = BindingObject.GetStyleClause(listItem);
                if (clauses != null)
                {
                    // MapInfoConnection edits the item's existing two clauses for the picklist's
                    // object type. A null result leaves the item unchanged and returns false.
                    string[] strArr = MapInfoConnection.EditExistingStyleItem(theType, clauses[0], clauses[1]);
                    if (strArr != null)
                    {
                        List<string> picklist = new List<string>();
                        if (this._currentPicklist != null)
                        {
                            picklist.AddRange(this._currentPicklist.Styles.Select((item) => item.Description));
                            picklist.Remove(((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem).Description);
                        }

                        operationSuccessful = BindingObject.UpdateStyleClause(listItem, strArr);
                    }
                }
            }
            catch (Exception)
            {
                operationSuccessful = false;
            }
            return operationSuccessful;
        }

        internal bool DeletePicklistItem(Object listItem)
        {
            // Only the current picklist's Styles collection changes here, and no save call is
            // made. True is returned whether or not the item was in the collection.
            this._currentPicklist.Styles.Remove((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem);
            return true;
        }

        internal bool ReorderExistingPicklistItem(Object listSource, Object listItem, Business.Enumerators.ListItemReorderType shuffle)
        {
            bool operationSuccessful = false;
            // The list source must be the StylesCollection bound to the grid, or the cast throws.
            // Moving up passes the literal 0, which C# converts implicitly to the Move member
            // whose value is 0.
            StylesCollection<StyleBase> collection = (StylesCollection<StyleBase>)listSource;
            if (shuffle == Business.Enumerators.ListItemReorderType.MoveUp)
            {
                collection.ReShuffle((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem, 0);
            }
            else
            {
                collection.ReShuffle((Galrono.StylesLibrary.BaseLibrary.StyleBase)listItem, StylesCollection<StyleBase>.Move.Down);
            }
            return operationSuccessful;
        }

        private bool ApplyPicklistItem(Object pickList, Object listItem)
        {
            // Failures are swallowed; the result tells whether the style was applied.
            bool operationSuccessful = false;
            try
            {
                // The picklist's object type tells MapInfoConnection how to apply the style
                // clauses.
                ObjectType theType = BindingObject.GetPicklistType((PicklistBaseStyle)pickList);
                string[] clauses = BindingObject.GetStyleClause(listItem);
                operationSuccessful = MapInfoConnection.ApplyStyleSettings(clauses, theType);
            }
            catch (Exception)
            {
                operationSuccessful = false;
            }
            return operationSuccessful;
        }

        private bool ApplyPicklistItemWithAttribute(Object pickList, Object listItem, string[] attributeArgs)
        {
            bool operationSuccessful = false;
            try
            {
                ObjectType type = BindingObject.GetPicklistType((PicklistBaseStyle)pickList);
                string styleDescription = ((StyleBase)listItem).Description;
                var clauses = BindingObject.GetStyleClause(listItem);
                // The style is applied from both clauses first. Only the attribute step's result
                // becomes the return value, and the style's description is passed along with the
                // attribute arguments.
                MapInfoConnection.ApplyObjectStyle(clauses[0], clauses[1]);
                operationSuccessful = MapInfoConnection.ApplyAttributeSettings(attributeArgs, type, styleDescription);
            }
            catch (Exception)
            {
                operationSuccessful = false;
            }
            return operationSuccessful;
        }

        internal bool LookupColumnVisible(Object thePicklist, ref string columnName, ref int colPosition)
        {
            bool visible = true;
            try
            {
                // Each picklist type asks BindingObject for the grid column of its style property,
                // and that call also sets columnName by reference. A position of -1 hides the
                // column. An unrecognised type leaves colPosition as the caller passed it, and any
                // exception leaves the result true.
                if (thePicklist is LinePicklist)
                {
                    colPosition = BindingObject.DisplayLineStyleProperty(ref columnName);
                }
                else if (thePicklist is PointPicklist)
                {
                    colPosition = BindingObject.DisplayPointStyleProperty(ref columnName);
                }
                else if (thePicklist is PolygonPicklist)
                {
                    colPosition = BindingObject.DisplayRegionStyleProperty(ref columnName);
                }
                else if (thePicklist is TextPicklist)
                {
                    colPosition = BindingObject.DisplayNoStyleProperty(ref columnName);
                }
                else if (thePicklist is StructurePicklist)
                {
                    colPosition = BindingObject.DisplayStructureStyleProperty(ref columnName);
                }
                visible = (colPosition > -1);
            }
            catch { }
            return visible;
        }

        internal Bitmap GetBrushStyleImage(int pattern, int fColour, int bColour)
        {
            Color col1 = Color.FromArgb(fColour);
            Color col2 = Color.FromArgb(bColour);
            // Colours arrive as packed integers whose alpha byte may be zero, so both are forced
            // opaque. For example, 16711680 (0x00FF0000) has alpha 0 and red 255, and is drawn as
            // opaque red.
            return GetBrushImage(pattern, Color.FromArgb(255, col1), Color.FromArgb(255, col2));
        }

        internal Bitmap GetPointStyleImage(SymbolType pointType, int colour, int shape, string fontName, int fontStyle, string fileName)
        {
            Bitmap img = null;
            Color col = Color.Black;
            col = Color.FromArgb(colour);
            switch (pointType)
            {
                case SymbolType.MapInfo:
                    img = GetMapInfoCompatSymbol(shape, Color.FromArgb(255, col));
                    break;
                case SymbolType.TrueType:
                    // The shape code is used as the glyph's character code, drawn at 30 points in
                    // the given font.
                    string str = System.Convert.ToChar(shape).ToString();
                    img = drawString(30, fontName, col, str);

                    break;
                case SymbolType.Bitmap:
                    string fullPath = findCustomBitmapPath(fileName);
                    // A bitmap that cannot be found gives a blank 30 by 30 image instead of null.
                    if (fullPath == null)
                    {
                        img = new Bitmap(30, 30);
                    }
                    else
                    {
                        img = new Bitmap(fullPath);
                    }
                    break;
                // Any other symbol type returns null.
                default:
                    break;
            }
            return img;
        }

        private string Convert(int asciiCode)
        {
            Encoding encode = Encoding.UTF32;
            // Casts the code to a char and round-trips it through UTF-32. For characters outside
            // the surrogate range, this returns the same one-character string.
            char character = (char)asciiCode;
            byte[] bytes = encode.GetBytes(character.ToString()); 
            return encode.GetString(bytes);
        }

        private string findCustomBitmapPath(string fileName)
        {
            // Quotes are stripped before the cache check and the search, because the file name can
            // arrive quoted; the cache is keyed by the stripped name.
            fileName = fileName.Replace("\"", "");
            if (customLookup.ContainsKey(fileName))
            {
                return customLookup[fileName];
            }
            string baseDir = MapInfoConnection.GetCustomBitmapDir();
            string result = null;
            DirectoryInfo d = new DirectoryInfo(baseDir);
            try
            {
                // The file name serves as the search pattern across every sub-folder, and the
                // first match is cached and returned. No match, or an UnauthorizedAccessException
                // during the search, returns null and caches nothing, so the next call searches
                // again.
                foreach (var file in d.EnumerateFiles(fileName, SearchOption.AllDirectories))
                {
                    customLookup.Add(fileName, file.FullName);
                    return file.FullName;
                }
            }
            catch (UnauthorizedAccessException)
            {
                result = null;
            }
            return result;
        }

        private Bitmap GetMapInfoCompatSymbol(int symbolCode)
        {
            // Resource names are built from the symbol code, so code 35 looks up MapInfoCompat_35.
            // A missing resource gives null.
            string key = string.Format("MapInfoCompat_{0}", symbolCode.ToString());
            System.Resources.ResourceManager res = global::PicklistManager.Properties.Resources.ResourceManager;
            return (Bitmap)res.GetObject(key);
        }

        private Bitmap GetMapInfoCompatSymbol(int symbolCode, Color fgColor)
        {
            Bitmap img = null;
            string key = string.Format("MapInfoCompat_{0}", symbolCode.ToString());
            System.Resources.ResourceManager res = global::PicklistManager.Properties.Resources.ResourceManager;
            img = (Bitmap)res.GetObject(key);
            if (img != null)
            {
                Color c;
                for (int x = 0; x < img.Size.Width; x++)
                {
                    for (int y = 0; y < img.Size.Height; y++)
                    {
                        c = img.GetPixel(x, y);
                        if (c.A == 255)
                        {

                            // Only fully opaque pixels that are neither pure white nor pure black
                            // take the new colour. White, black and partly transparent pixels keep
                            // theirs.
                            if (c.ToArgb() != Color.White.ToArgb())
                            {
                                if (c.ToArgb() != Color.Black.ToArgb())
                                {
                                    img.SetPixel(x, y, fgColor);
                                }
                            }
                        }
                    }
                }
            }
            return img;
        }

        private Bitmap drawString(int size, string fontName, Color color, string s)
        {
            Brush b = new SolidBrush(Color.FromArgb(255, color));
            int imgWidth = 100;
            int imgHeight = 100;
            Bitmap bmp = new Bitmap(imgWidth, imgHeight);
            Graphics graphics = Graphics.FromImage(bmp);
            System.Drawing.Font f = new System.Drawing.Font(fontName, size);
            StringFormat format = StringFormat.GenericTypographic;

            // The glyph is measured on a 100 by 100 scratch bitmap with a 100-pixel width limit. A
            // zero measured width is replaced by the height, so the final bitmap is never zero
            // pixels wide.
            SizeF stringSize = graphics.MeasureString(s, f, imgWidth, format);
            if (stringSize.Width == 0)
            {
                stringSize.Width = stringSize.Height;
            }

            // The output bitmap is the measured size rounded up, so 18.2 by 30.6 becomes 19 by 31.
            // It is filled white before the glyph is drawn into it.
            Size rounded = new Size((int)Math.Ceiling(stringSize.Width), (int)Math.Ceiling(stringSize.Height));
            Bitmap newImage = new Bitmap(rounded.Width, rounded.Height);
            Graphics graphics2 = Graphics.FromImage(newImage);
            graphics2.Clear(Color.White);
            graphics2.DrawString(s, f, b, new Rectangle(new Point(0, 0), rounded), format);

            return newImage;
        }

        private string RevertBrushPattern(string key)
        {
            // Patterns 9, 10 and 11 reuse the image of pattern 2, and the comparison ignores case.
            if (string.Compare(key, "MapInfoBushStyle9.png", true) == 0 || string.Compare(key, "MapInfoBushStyle10.png", true) == 0 || string.Compare(key, "MapInfoBushStyle11.png", true) == 0)
            {
                return "MapInfoBushStyle2.png";
            }
            return key;
        }

        private Bitmap GetBrushImage(int brushStyle, Color foreground, Color background)
        {
            // Builds a key such as MapInfoBushStyle5.png and looks it up in the form's fill-style
            // image list.
            string key = string.Format("MapInfoBushStyle{0}.png", brushStyle);
            key = RevertBrushPattern(key);
            Bitmap img = (Bitmap)this._managePicklistUI.imageListFillStyles.Images[key];
            Color c;
            for (int x = 0; x < img.Size.Width; x++)
            {
                for (int y = 0; y < img.Size.Height; y++)
                {
                    c = img.GetPixel(x, y);
                    if (c.A == 255)
                    {
                        // Pattern 1 turns every opaque pixel black regardless of the colours. For
                        // other patterns, opaque pixels with a red value above 200 take the
                        // background colour and the rest take the foreground. Pixels that are not
                        // fully opaque are untouched.
                        if (brushStyle == (1))
                        {
                            img.SetPixel(x, y, Color.Black);
                        }
                        else if (c.R > 200)
                        {
                            img.SetPixel(x, y, background);
                        }
                        else
                        {
                            img.SetPixel(x, y, foreground);
                        }
                    }
                }
            }
            return img;
        }

        internal Bitmap GetPenImage(int penStyle, Color color, int width)
        {
            Bitmap img = null;
            // Only pen style 1 produces an image; any other style returns null. The style selects
            // image index style minus one, and index 1 is used when the list holds no images.
            if (penStyle == 1)
            {
                int x = penStyle - 1;
                if (this._managePicklistUI.imageListLineStyles.Images.Count - 1 < x)
                {
                    x = 1;
                }
                img = (Bitmap)this._managePicklistUI.imageListLineStyles.Images[x];
                Bitmap border = (Bitmap)this._managePicklistUI.imageListLineStyles.Images[x];
                Color c;
                bool borderChanged = false;
                // Opaque black pixels take the pen colour until the first opaque pixel that is not
                // black. That pixel is recoloured, and the scan restarts at the top of the first
                // column on the border image. From then on, black pixels keep their colour and
                // other opaque pixels take the pen colour.
                for (int i = 0; i < img.Size.Width; i++)
                {
                    for (int j = 0; j < img.Size.Height; j++)
                    {
                        c = img.GetPixel(i, j);
                        if (c.A == 255)
                        {
                            if (c.ToArgb() == Color.Black.ToArgb())
                            {
                                if (borderChanged)
                                {
                                    img.SetPixel(i, j, c);
                                }
                                else
                                {
                                    img.SetPixel(i, j, color);
                                }
                            }
                            else
                            {

                                img.SetPixel(i, j, color);
                                if (!borderChanged)
                                {
                                    borderChanged = true;
                                    i = 0;
                                    j = 0;
                                    img = border;
                                }
                            }
                        }
                    }
                }

            }

            return img;
        }

        /// <summary>
        /// Returns a list of all mappable table names
        /// </summary>
        internal List<string> GetOpenTablesMappable()
        {
            // This and the two queries below pass straight through to MapInfoConnection, with no
            // filtering added here.
            return MapInfoConnection.GetOpenTables();
        }

        /// <summary>
        /// Gets a list of all columns for the given table
        /// </summary>
        /// <param name="tableName"></param>
        internal List<string> GetTableColumns(string tableName)
        {
            // Returns whatever column list MapInfoConnection gives for the named table.
            return MapInfoConnection.GetTableColumns(tableName);
        }

        /// <summary>
        /// Returns a list of all numeric columns for the given table
        /// </summary>
        /// <param name="tableName"></param>
        internal List<string> GetTableNumericColumns(string tableName)
        {
            return MapInfoConnection.GetTableNumericColumns(tableName);
        }
        #endregion
    }
}
