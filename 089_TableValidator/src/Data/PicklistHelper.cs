/*
 * Loads picklists from a directory supplied by an MIConnection created in the static constructor,
 * and answers queries about them by picklist name and style description, both matched ignoring
 * case. The list is loaded on first access to Picklists and kept in a static field after that, so
 * files added to the directory later are not seen by the queries. GetAllPicklists reads the
 * directory again on each call but does not refresh that cached list. The picklist subclass
 * decides the object type reported, and the style subclass decides which clause strings are
 * returned.
 */
using Galrono;
using Galrono.StylesLibrary;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Factory;
using Galrono.StylesLibrary.General;
using Galrono.StylesLibrary.Picklists;
using Galrono.StylesLibrary.Styles;
using Galrono.StructureSymbols;
using System.Collections.Generic;
using System.Linq;

namespace TableValidator.Data
{
    internal class PicklistHelper
    {
        private static MIConnection _MIConnect;
        private static string directory;
        /// <summary>
        /// Null until Picklists is first read.
        /// </summary>
        private static IList<PicklistBaseStyle> _pickLists;

        static PicklistHelper()
        {
            // Runs once, before the class is first used, so the directory is read only once; if
            // this throws, every later use of the class fails with TypeInitializationException.
            _MIConnect = new MIConnection(true, true);
            directory = _MIConnect.GetDiscoverPickListDirectory();
        }

        // method to get all picklists from syles library 
        internal static IList<PicklistBaseStyle> Picklists
        {
            get
            {
                // Loaded on first read; a null result is replaced with an empty list, so callers
                // can always enumerate.
                if (_pickLists == null)
                {
                    _pickLists = GetAllPicklists();
                    if (_pickLists == null)
                    {
                        _pickLists = new List<PicklistBaseStyle>();
                    }
                }
                return _pickLists;
            }
        }

        // method to get all picklists from syles library 
        internal static IList<PicklistBaseStyle> GetAllPicklists()
        {
            IList<PicklistBaseStyle> picklists = new List<PicklistBaseStyle>();

            // Returns an empty list, with no exception, when the directory is unset or does not
            // exist.
            if (!string.IsNullOrEmpty(directory))
            {
                if (System.IO.Directory.Exists(directory))
                {
                    // Creates a sorted listed of PicklistBaseStyle object for all files in the specified directory.
                    picklists = PicklistXML.GetAllPicklists(directory);
                }
            }

            return picklists;
        }

        internal static IList<DisplayableValueItem> GetPicklistStyles(PicklistBaseStyle selectedPicklist)
        {
            IList<DisplayableValueItem> returnValue = new List<DisplayableValueItem>();

            // A structure picklist goes through the symbol filter, which looks the picklist up
            // again by name in the cached list and returns null if it is not there; any other
            // picklist maps every style to its description and comment. A null picklist gives an
            // empty list.
            if (selectedPicklist is StructurePicklist)
            {
                returnValue = GetNormalisedStructSymbols(selectedPicklist.Name);
            }
            else if (selectedPicklist != null)
            {
                if (selectedPicklist.Styles != null)
                {
                    returnValue = selectedPicklist.Styles.Select(t => new DisplayableValueItem(t.Description, t.Comment)).ToList();
                }
            }
            return returnValue;
        }

        internal static bool PicklistStyleExists(string picklistName, string styleName)
        {
            // True when some picklist with this name, in any case, has a style with this
            // description, in any case; if several picklists share the name, a match in any of
            // them counts.
            return Picklists.Where(x => string.Compare(x.Name, picklistName, true) == 0).Any(y => y.Styles.Where(z => string.Compare(z.Description, styleName, true) == 0).Any());
        }

        internal static bool StructuralPicklist(string picklistName)
        {
            bool returnValue = false;

            if (!string.IsNullOrEmpty(picklistName))
            {
                // An unknown name gives null, which is not a StructurePicklist, so the result is
                // false.
                var picklist = Picklists.Where(p => string.Compare(p.Name, picklistName, true) == 0).FirstOrDefault();
                if (picklist is StructurePicklist)
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        internal static ObjectType GetObjectTypeForPicklist(string picklistName)
        {
            // Stays 0, the enum's default value, when the name is empty or unknown, or when the
            // picklist is of a kind not tested below.
            ObjectType returnValue = 0;

            if (!string.IsNullOrEmpty(picklistName))
            {
                var picklist = Picklists.Where(p => string.Compare(p.Name, picklistName, true) == 0).FirstOrDefault();

                if (picklist != null)
                {
                    if (picklist is LinePicklist)
                    {
                        returnValue = ObjectType.Line;
                    }
                    else if ((picklist is PointPicklist) || (picklist is StructurePicklist))
                    {
                        returnValue = ObjectType.Point;
                    }
                    else if (picklist is PolygonPicklist)
                    {
                        returnValue = ObjectType.Region;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Checks the style exists first, then takes the first picklist with the name and the first
        /// style with the description. styleClause always has two slots, and only a polygon style
        /// fills the second, with the brush clause in [0] and the pen clause in [1]; all other
        /// styles leave [1] null. When nothing is found, the method returns false with styleType 0
        /// and style null; a style of a type not tested below is still returned in style, with
        /// false.
        /// </summary>
        internal static bool GetStyleClause(string picklistName, string styleName, out ObjectType styleType, out string[] styleClause, out StyleBase style)
        {
            bool returnValue = false;

            styleType = 0;
            styleClause = new string[2];
            returnValue = false;
            style = null;

            if (!string.IsNullOrEmpty(picklistName))
            {
                if (PicklistStyleExists(picklistName, styleName))
                {
                    var picklist = Picklists.Where(p => string.Compare(p.Name, picklistName, true) == 0).FirstOrDefault();
                    if (picklist != null)
                    {
                        var styles = picklist.Styles;
                        style = styles.Where(s => string.Compare(s.Description, styleName, true) == 0).FirstOrDefault();

                        if (style != null)
                        {
                            if (style is LineStyle)
                            {
                                styleType = ObjectType.Line;
                                styleClause[0] = (style as LineStyle).Clause;

                                returnValue = true;
                            }
                            else if (style is PointStyle)
                            {
                                styleType = ObjectType.Point;
                                styleClause[0] = (style as PointStyle).Clause;

                                returnValue = true;
                            }
                            else if (style is PolygonStyle)
                            {
                                styleType = ObjectType.Region;
                                styleClause[0] = (style as PolygonStyle).BrushClause;
                                styleClause[1] = (style as PolygonStyle).PenClause;

                                returnValue = true;
                            }
                            else if (style is TextStyle)
                            {
                                styleType = ObjectType.Text;
                                styleClause[0] = (style as TextStyle).Clause;

                                returnValue = true;
                            }
                            else if (style is StructureStyle)
                            {
                                styleType = ObjectType.Point;
                                styleClause[0] = (style as StructureStyle).Clause;

                                returnValue = true;
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        internal static List<DisplayableValueItem> GetNormalisedStructSymbols(string picklistName)
        {
            List<DisplayableValueItem> returnValue = null;

            var picklist = Picklists.Where(p => string.Compare(p.Name, picklistName, true) == 0).FirstOrDefault();
            if (picklist != null && picklist is StructurePicklist)
            {
                // The join keeps only StructureStyle entries whose Shape equals a code in the
                // normalised list, in the picklist's style order; a style appears once for each
                // equal code, so a repeated code repeats it. Null is returned when the picklist is
                // not found or is not a structure picklist.
                returnValue = picklist.Styles.OfType<StructureStyle>().Join(
                                StructureSymbol.GetNormalisedListAsciiCodes(),
                                a => a.Shape,
                                b => b,
                                (a, b) => new DisplayableValueItem(a.Description, a.Comment)).ToList();
            }

            return returnValue;
        }

        internal static bool PicklistExists(string name)
        {
            // Case-insensitive check on name only; the picklist may have no styles.
            return Picklists.Where(x => string.Compare(x.Name, name, true) == 0).Any();
        }

        public static IList<PicklistBaseStyle> GetAllNonEmptyPicklists()
        {
            // Builds a new list from the cached one, so changing the result does not alter
            // Picklists.
            return Picklists.Where(e => e.Styles.Count > 0).ToList();
        }
    }
}
