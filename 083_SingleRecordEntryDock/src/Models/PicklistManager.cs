/*
 * Loads style picklists from the XML files in one directory and answers lookups over them. The
 * Picklists property loads them through GetAll on first access and keeps that list for the
 * manager's lifetime, so files changed later are not seen. Name lookups ignore case, except in
 * GetStyles, which compares names exactly. Results become DisplayableValueItem lists for display,
 * or object types and style clauses that MapStyle sends to the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galrono.StylesLibrary.Factory;
using System.IO;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;
using Galrono.StylesLibrary.Picklists;
using Galrono;
using System.Windows;

namespace SingleRecordEntryDock.Models
{
    using ObjectType = Galrono.Core.MIController.ObjectType;
    public class PicklistManager
    {
        /// <summary>
        /// The folder scanned for picklist files; a null, empty or missing folder gives no
        /// picklists.
        /// </summary>
        string _directory;

        public PicklistManager(string directory)
        {
            _directory = directory;
        }
        /// <summary>
        /// Unlike GetPicklistStyles, this also lists the styles of structure picklists; an unknown
        /// name or a missing style collection gives an empty list.
        /// </summary>
        public List<DisplayableValueItem> GetStyles(string picklistName)
        {
            List<DisplayableValueItem> picklists = new List<DisplayableValueItem>();
            var picklist = Picklists.FirstOrDefault(e => e.Name.Equals(picklistName));
            
            if (picklist != null && picklist.Styles != null)
            {
                picklists = picklist.Styles.Select(t => new DisplayableValueItem(t.Description, t.Comment)).ToList();
            }
            return picklists;
        }

        public bool IsStructural(string picklistName)
        {
            bool isStructural = false;
            if( ! string.IsNullOrEmpty(picklistName))
            {
                // Case-insensitive match; an unknown name gives null, which fails the type test
                // and returns false.
                PicklistBaseStyle picklist = Picklists.Where(p => string.Compare(p.Name, picklistName, true) == 0).FirstOrDefault();

                if (picklist is StructurePicklist)
                    isStructural = true;
            }
            return isStructural;
        }

        IList<PicklistBaseStyle> _pickLists;
        public IList<PicklistBaseStyle> Picklists
        {
            get
            {
                // Loaded only once; a null from GetAll is replaced by an empty list, so the getter
                // never returns null.
                if (_pickLists == null)
                {
                    _pickLists = GetAll();
                    if (_pickLists == null)
                        _pickLists = new List<PicklistBaseStyle>();
                }
                return _pickLists;
            }
        }

        #region internal methods
        
        internal IList<PicklistBaseStyle> GetAll()
        {
            IList<PicklistBaseStyle> picklists = new List<PicklistBaseStyle>();
            // When the folder exists, the PicklistXML result is returned as it is, even if it is
            // null; the Picklists getter handles the null case.
            if (!string.IsNullOrEmpty(_directory) && Directory.Exists(_directory))
            {
                picklists = PicklistXML.GetAllPicklists(_directory);
            }
            return picklists;
        }

        /// <summary>
        /// Return collection of styles defined in the picklist
        /// </summary>
        /// <param name="selectedPicklist"></param>
        /// <returns></returns>
        internal IList<DisplayableValueItem> GetPicklistStyles(PicklistBaseStyle selectedPicklist)
        {
            IList<DisplayableValueItem> styles = new List<DisplayableValueItem>();
            // A structure picklist and a null picklist both yield an empty list.
            if (! (selectedPicklist is StructurePicklist))
            {
                if(selectedPicklist != null && selectedPicklist.Styles != null)
                    styles = selectedPicklist.Styles.Select(t => new DisplayableValueItem(t.Description, t.Comment)).ToList();
            }
            return styles;
        }

        /// <summary>
        /// Style exists in the provided picklist
        /// </summary>
        /// <param name="picklistName"></param>
        /// <param name="styleName"></param>
        /// <returns></returns>
        internal bool StyleExists(string picklistName, string styleName)
        {
            // True when any picklist with that name, ignoring case, holds a style whose
            // description matches, also ignoring case.
            return 
                Picklists.Where(x=> string.Compare(x.Name, picklistName, true) == 0)
                    .Where( y => y.Styles.Where( z=> string.Compare(z.Description, styleName, true) == 0)
                        .Any()
                    ).Any();
        }

        internal ObjectType GetObjectTypeForPicklist (string picklistName)
        {
            ObjectType objectType = ObjectType.None;
            if( ! string.IsNullOrEmpty(picklistName))
            {
                PicklistBaseStyle styleList = Picklists.Where(p => string.Compare(p.Name, picklistName, true) == 0).FirstOrDefault();
                if( styleList != null)
                {
                    // Line picklists map to Polyline, point and structure picklists to Point, and
                    // polygon picklists to Region; any other type, an unknown name or an empty
                    // name leaves the result at None.
                    if( styleList is LinePicklist)
                        objectType = ObjectType.Polyline;
                    else if (styleList is PointPicklist || styleList is StructurePicklist)
                        objectType = ObjectType.Point;
                    else if(styleList is PolygonPicklist)
                        objectType = ObjectType.Region;
                }
            }
            return objectType;
        }

        /// <summary>
        /// Returns false and leaves styleType at None when the name is empty or nothing matches.
        /// The clause array always has two slots: polygons put the brush in slot 0 and the pen in
        /// slot 1, while other styles fill only slot 0. Structure styles count as Point and text
        /// styles as Text, and MapStyle.UpdateMapObjectStyle does not apply Text.
        /// </summary>
        internal bool GetStyleClause(string picklistName, string styleName, out ObjectType styleType, out string[] styleClause, out StyleBase style)
        {
            styleType = ObjectType.None;
            styleClause = new string[2];
            bool result = false;
            style = null;
            if (!string.IsNullOrEmpty(picklistName))
            {
                if( StyleExists(picklistName,styleName))
                {
                    // StyleExists passes if any picklist with this name has the style, but this
                    // line takes the first such picklist; with duplicate names that first one may
                    // lack the style, leaving style null and the result false.
                    PicklistBaseStyle styleList = Picklists.Where(p => string.Compare(p.Name, picklistName, true) == 0).FirstOrDefault();
                    if (styleList != null)
                    {
                        style = styleList.Styles.Where(s => string.Compare(s.Description, styleName, true) == 0).FirstOrDefault();
                        if (style != null)
                        {
                            if (style is LineStyle)
                            {
                                styleType = ObjectType.Polyline;
                                styleClause[0] = ((LineStyle)style).Clause;
                                result = true;
                            }
                            else if (style is PointStyle)
                            {
                                styleType = ObjectType.Point;
                                styleClause[0] = ((PointStyle)style).Clause;
                                result = true;
                            }
                            else if (style is PolygonStyle)
                            {
                                styleType = ObjectType.Region;
                                styleClause[0] = ((PolygonStyle)style).BrushClause;
                                styleClause[1] = ((PolygonStyle)style).PenClause;
                                result = true;
                            }
                            else if (style is TextStyle)
                            {
                                styleType = ObjectType.Text;
                                styleClause[0] = ((TextStyle)style).Clause;
                                result = true;
                            }
                            else if (style is StructureStyle)
                            {
                                styleType = ObjectType.Point;
                                styleClause[0] = ((StructureStyle)style).Clause;
                                result = true;
                            }
                        }
                    }
                }
            }
            return result;
        }

        internal bool PicklistExists(string name)
        {
            // Case-insensitive name test over the loaded picklists.
            return Picklists.Where(x => string.Compare(x.Name, name, true) == 0).Any();
        }
        
        public IList<PicklistBaseStyle> GetAllNonEmptyPicklists()
        {
            // Keeps only picklists that have at least one style, returned as a new list.
            return Picklists.Where(e => e.Styles.Count > 0).ToList();
        }
        #endregion internal methods
    }
}
