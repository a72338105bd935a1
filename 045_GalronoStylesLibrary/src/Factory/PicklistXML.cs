/*
 * Loads picklist definitions from XML files into typed picklist objects. A directory scan picks
 * files by name prefix and puts them in a fixed order, and each file is then opened and parsed.
 * The root element's type attribute chooses one of five readers. Each reader turns Style elements
 * into style objects, and the point, line, text and polygon readers can also build named groups of
 * style descriptions. Loading a whole directory skips any file that fails to open or parse, while
 * loading one file or stream lets exceptions reach the caller. All members are static and share no
 * state.
 */
namespace Galrono.StylesLibrary.Factory
{
    #region Using Directives

    using Galrono.StylesLibrary.BaseLibrary;
    using Galrono.StylesLibrary.General;
    using Galrono.StylesLibrary.Picklists;
    using Galrono.StylesLibrary.Styles;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    #endregion



    /// <summary>
    /// Callers use GetAllPicklists for a directory, or either GetPicklist overload for a single
    /// file; the Read helpers are reached only through the stream overload.
    /// </summary>
    public class PicklistXML
    {
        #region Static Methods

        /// <summary>
        /// Returns null, not an empty sequence, when the directory does not exist, so callers must
        /// check for null before enumerating. Only .xml files whose names start with p_, l_, r_, t_
        /// or s_ are kept. The prefix test is case-sensitive, so a file named P_x.xml is dropped.
        /// </summary>
        private static IEnumerable<FileInfo> GetAllPicklistFilesOrdered(string directory)
        {
            IEnumerable<FileInfo> ordered = null;

            DirectoryInfo di = new DirectoryInfo(directory);

            if (di.Exists)
            {
                try
                {
                    // Each sort key is a bool, and false sorts before true, so each key pushes its
                    // prefix later. Tracing the keys: t_ files go last, r_ files just before them,
                    // then l_, then s_, which leaves p_ first. The result is the order p_, s_, l_,
                    // r_, t_. OrderBy is stable, so files sharing a prefix keep the order GetFiles
                    // returned, which is not guaranteed to be alphabetical. GetFiles runs now, but
                    // the filter and sort run each time the result is enumerated.
                    ordered = di.GetFiles("*.xml")
                        .Where(i => i.Name.StartsWith("p_") || i.Name.StartsWith("l_") || i.Name.StartsWith("r_") || i.Name.StartsWith("t_") || i.Name.StartsWith("s_"))
                        .OrderBy(i => i.Name.StartsWith("t_"))
                        .ThenBy(i => i.Name.StartsWith("r_"))
                        .ThenBy(i => i.Name.StartsWith("l_"))
                        .ThenBy(i => i.Name.StartsWith("s_"))
                        .ThenBy(i => i.Name.StartsWith("p_"));                    
                }
                catch (Exception)
                {
                    throw;
                }
            }

            return ordered;
        }

        /// <summary>
        /// Reads every matching file in the prefix order above and returns the picklists in that
        /// same order. The result is never null: a missing or empty directory gives an empty list.
        /// </summary>
        public static List<PicklistBaseStyle> GetAllPicklists(string directory)
        {
            IEnumerable<FileInfo> ordered = GetAllPicklistFilesOrdered(directory);

            List<PicklistBaseStyle> pickLists = new List<PicklistBaseStyle>();
            PicklistBaseStyle target = null;

            if (ordered != null && ordered.Any())
            {
                
                foreach (FileInfo i in ordered)
                {
                    try
                    {
                        // FileShare.None asks for exclusive access, so a file another process
                        // holds open fails here and is skipped by the empty catch below. The same
                        // happens to a file with malformed XML or a value that cannot be
                        // converted. One bad file therefore never stops the rest of the directory
                        // from loading, but it also leaves no trace of why it was dropped.
                        using (FileStream inputStream = new FileStream(i.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None))
                        {
                            target = GetPicklist(inputStream, i.FullName);

                            // A null result means the root was not Picklist, had no type
                            // attribute, or named a type that none of the readers handle. Such
                            // files are left out of the list rather than raising an error.
                            if (target != null)
                            {
                                pickLists.Add(target);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            return pickLists;
        }

        /// <summary>
        /// Returns null when the path does not name an existing file. Otherwise it opens the file
        /// with read sharing and parses it through the stream overload. Unlike the directory
        /// loader, any exception from opening or parsing reaches the caller.
        /// </summary>
        public static PicklistBaseStyle GetPicklist(string filePath)
        {
            PicklistBaseStyle pickList = null;

            FileInfo fileInfo = new FileInfo(filePath);

            if (fileInfo != null && fileInfo.Exists)
            {
                try
                {
                    using (FileStream inputStream = new FileStream(fileInfo.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        pickList = GetPicklist(inputStream, fileInfo.FullName);
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            return pickList;
        }

        /// <summary>
        /// The caller owns the stream. Under default reader settings, disposing the XmlReader does
        /// not close it, so the using blocks in the callers are what release the file. filePath is
        /// never read from; it is only handed on to the picklist constructors.
        /// </summary>
        public static PicklistBaseStyle GetPicklist(Stream inputFileStream, string filePath)
        {
            string name = string.Empty;
            string description = string.Empty;

            PicklistBaseStyle picklist = null;

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // Whitespace-only text nodes are dropped while loading. DTDs are skipped without being
            // processed, and the null resolver means no external resources are fetched during
            // parsing.
            readerSettings.IgnoreWhitespace = true;
            readerSettings.DtdProcessing = DtdProcessing.Ignore;
            readerSettings.XmlResolver = null;

            XDocument xDoc;
            using (XmlReader reader = XmlReader.Create(inputFileStream, readerSettings))
            {
                // Malformed XML throws an XmlException here, and this method does not catch it.
                xDoc = XDocument.Load(reader);
            }

            if (xDoc != null)
            {
                XElement root = xDoc.Root;
                // The name test matches a Picklist element in no namespace. A root declared in a
                // default namespace does not match, and the method then returns null.
                if (root != null && root.Name == "Picklist")
                {
                    XAttribute typeAttribute = root.Attribute("type");
                    if (typeAttribute != null)
                    {
                        // Name and Description are read only as direct children of the root. The
                        // string cast gives null when either element is missing.
                        name = (string)root.Element("Name");
                        description = (string)root.Element("Description");

                        // Type matching is exact and case-sensitive. Any other value, such as
                        // point or Points, leaves the result null.
                        switch (typeAttribute.Value)
                        {
                            case "Point":
                                picklist = ReadPointPicklist(xDoc, filePath, name, description);
                                break;

                            case "Line":
                                picklist = ReadLinePicklist(xDoc, filePath, name, description);
                                break;

                            case "Text":
                                picklist = ReadTextPicklist(xDoc, filePath, name, description);
                                break;

                            case "Polygon":
                                picklist = ReadPolygonPicklist(xDoc, filePath, name, description);
                                break;

                            case "Structure":
                                picklist = ReadStructurePicklist(xDoc, filePath, name, description);
                                break;

                            default:
                                break;

                        }
                    }
                }
            }

            return picklist;
        }

        /// <summary>
        /// Builds a structure picklist, which never gets groups. Only Style elements whose type
        /// attribute is TrueType become styles; Style elements of any other type are passed over
        /// without error.
        /// </summary>
        private static StructurePicklist ReadStructurePicklist(XDocument picklistDocument, string filePath, string name, string description)
        {
            StructurePicklist pickList = null;

            try
            {
                pickList = new StructurePicklist(filePath, name, description);

                // Descendants finds Style elements at any depth, not only directly under the root.
                // Every element selected is named Style, so the ordering key is the same for all
                // of them, and the stable sort keeps document order.
                var orderEnumerable = from structureStyle in picklistDocument.Descendants("Style")
                                      orderby structureStyle.Name == "Id"
                                      select structureStyle;

                String styleType;
                foreach (XElement styleElement in orderEnumerable)
                {
                    styleType = (string)styleElement.Attribute("type");
                    switch (styleType)
                    {
                        case "TrueType":
                            // The Int32 and Single casts throw when an element is missing or its
                            // text is not a number. That aborts the whole picklist, not just this
                            // style. The string casts give null for a missing element instead.
                            StructureStyle structureStyle = new StructureStyle(            (string)styleElement.Element("Description"),
                                                                            (string)styleElement.Element("Comment"),
                                                                            (Int32)styleElement.Element("Shape"),
                                                                            (Int32)styleElement.Element("Colour"),
                                                                            (Int32)styleElement.Element("Size"),
                                                                            (string)styleElement.Element("FontName"),
                                                                            (Int32)styleElement.Element("FontStyle"),
                                                                            (Single)styleElement.Element("Rotation"),
                                                                            (Int32)styleElement.Element("DiscoverCode"),
                                                                            false,
                                                                            string.Empty);

                            pickList.Styles.Add(structureStyle);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }

            return pickList;
        }


        /// <summary>
        /// Reads point styles of the MapInfo, TrueType or Bitmap type. Other types add no style.
        /// When any Style names a group, the reader also builds groups.
        /// </summary>
        private static PointPicklist ReadPointPicklist(XDocument picklistDocument, string filePath, string name, string description)
        {
            PointPicklist pickList = null;

            try
            {
                string group = string.Empty;

                pickList = new PointPicklist(filePath, name, description);

                var orderEnumerable = from pointStyle in picklistDocument.Descendants("Style")
                                      orderby pointStyle.Name == "Id"
                                      select pointStyle;

                bool grouped = false;
                // Grouping is switched on for the whole list only if at least one Style has a
                // Group child with text. For example, with Group values A, empty and absent, there
                // are two Group children, one of them non-empty, so grouped is true. If every
                // Group element is empty, grouped stays false and no groups are built.
                if (orderEnumerable.Elements("Group").Any())
                {
                    grouped = orderEnumerable.Where(e => !string.IsNullOrEmpty((string)e.Element("Group"))).Any();
                }

                String styleType;
                foreach (XElement styleElement in orderEnumerable)
                {
                    if (grouped)
                    {
                        // With grouping on, group is reassigned on every pass, so a value never
                        // carries over from the previous Style. A missing Group child gives null
                        // and an empty one gives an empty string, and that value is also what the
                        // style receives. With grouping off, group stays empty for every style.
                        group = (string)styleElement.Element("Group");
                    }

                    styleType = (string)styleElement.Attribute("type");
                    switch (styleType)
                    {
                        case "MapInfo":
                            // A missing Comment is replaced by an empty string, but a missing
                            // Description is passed on as null.
                            PointStyle mapInfoPoint = PointStyle.CreateMapInfo((string)styleElement.Element("Description"),
                                                                                (string)styleElement.Element("Comment") ?? string.Empty,
                                                                                (Int32)styleElement.Element("Shape"),
                                                                                (Int32)styleElement.Element("Colour"),
                                                                                (Int32)styleElement.Element("Size"),
                                                                                false,
                                                                                group);

                            pickList.Styles.Add(mapInfoPoint);
                            break;
                        case "TrueType":
                            PointStyle trueTypePoint = PointStyle.CreateTrueType(    (string)styleElement.Element("Description"),
                                                                                (string)styleElement.Element("Comment") ?? string.Empty,
                                                                                (Int32)styleElement.Element("Shape"),
                                                                                (Int32)styleElement.Element("Colour"),
                                                                                (Int32)styleElement.Element("Size"),
                                                                                (string)styleElement.Element("FontName"),
                                                                                (Int32)styleElement.Element("FontStyle"),
                                                                                (Single)styleElement.Element("Rotation"),
                                                                                false,
                                                                                group);

                            pickList.Styles.Add(trueTypePoint);
                            break;
                        case "Bitmap":
                            // Bitmap styles take FileName and CustomStyle elements in place of the
                            // Shape and font elements that the other two types use.
                            PointStyle bitmapPoint = PointStyle.CreateBitMap((string)styleElement.Element("Description"),
                                                                                (string)styleElement.Element("Comment") ?? string.Empty,
                                                                                (string)styleElement.Element("FileName"),
                                                                                (Int32)styleElement.Element("Colour"),
                                                                                (Int32)styleElement.Element("Size"),
                                                                                (Int32)styleElement.Element("CustomStyle"),
                                                                                false,
                                                                                group);

                            pickList.Styles.Add(bitmapPoint);
                            break;

                        default:
                            break;
                    }

                    if (grouped)
                    {
                        // These values are read again without the empty-string fallback used for
                        // the style, so the group entry's comment can be null.
                        string styleDescription = (string)styleElement.Element("Description");
                        string styleComment = (string)styleElement.Element("Comment");

                        AddGroupToPicklist(pickList, group, new DisplayableValueItem(styleDescription, styleComment));
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }

            return pickList;
        }

        /// <summary>
        /// Adds one description to the named group and creates the group on first use. A null or
        /// empty name is filed under (UNGROUPED) with Assigned false; any named group gets Assigned
        /// true. Assigned is set only when the group is created. Example: Group values A, absent, A
        /// give an assigned A group holding two descriptions and an unassigned (UNGROUPED) group
        /// holding one.
        /// </summary>
        private static void AddGroupToPicklist(PicklistBaseStyle pickList, string groupElementName, DisplayableValueItem style)
        {
            Group group = null;
            bool assigned = true;

            string groupName = groupElementName;
            if (string.IsNullOrEmpty(groupName))
            {
                groupName = "(UNGROUPED)";
                assigned = false;
            }

            // Groups is looked up by name both for this test and for the fetch below. A Style
            // whose Group text is literally (UNGROUPED) shares that group, and whichever such
            // style comes first decides its Assigned flag.
            if (!(pickList.Groups.Contains(groupName)))
            {
                group = new Group(groupName);
                group.Assigned = assigned;
                group.StyleDescriptions.Add(style);
                pickList.Groups.Add(group);
            }
            else
            {
                group = pickList.Groups[groupName];
                if (group != null)
                {
                    group.StyleDescriptions.Add(style);
                }
            }
        }

        /// <summary>
        /// There is no type switch here, so every Style element becomes a line style. Width,
        /// LineStyle and LineColour must each be present and numeric, or the whole file fails.
        /// </summary>
        private static LinePicklist ReadLinePicklist(XDocument picklistDocument, string filePath, string name, string description)
        {
            LinePicklist pickList = null;

            try
            {
                string group = string.Empty;

                pickList = new LinePicklist(filePath, name, description);

                var orderEnumerable = from lineStyle in picklistDocument.Descendants("Style")
                                      orderby lineStyle.Name == "Id"
                                      select lineStyle;

                bool grouped = false;

                // Grouping follows the same rule as the point reader: it is on only if some Style
                // has a non-empty Group child.
                if (orderEnumerable.Elements("Group").Any())
                {
                    grouped = orderEnumerable.Where(e => !string.IsNullOrEmpty((string)e.Element("Group"))).Any();
                }

                foreach (XElement styleElement in orderEnumerable)
                {
                    if (grouped)
                    {
                        group = (string)styleElement.Element("Group");
                    }

                    LineStyle lineStyle = new LineStyle(           (string)styleElement.Element("Description"),
                                                                    (string)styleElement.Element("Comment") ?? string.Empty,
                                                                    (Int32)styleElement.Element("Width"),
                                                                    (Int32)styleElement.Element("LineStyle"),
                                                                    (Int32)styleElement.Element("LineColour"),
                                                                    false,
                                                                    group);

                    pickList.Styles.Add(lineStyle);

                    if (grouped)
                    {
                        string styleDescription = (string)styleElement.Element("Description");
                        string styleComment = (string)styleElement.Element("Comment");

                        AddGroupToPicklist(pickList, group, new DisplayableValueItem(styleDescription, styleComment));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return pickList;
        }

        /// <summary>
        /// Every Style becomes a text style. A missing FontName passes through as null, but
        /// TextStyle, Size, ForeColour and BackColour must be present integers.
        /// </summary>
        private static TextPicklist ReadTextPicklist(XDocument picklistDocument, string filePath, string name, string description)
        {
            TextPicklist pickList = null;

            try
            {
                pickList = new TextPicklist(filePath, name, description);

                string group = string.Empty;

                var orderEnumerable = from textStyle in picklistDocument.Descendants("Style")
                                      orderby textStyle.Name == "Id"
                                      select textStyle;

                bool grouped = false;
                // Grouping is on only if some Style has a non-empty Group child; otherwise group
                // stays empty for every text style.
                if (orderEnumerable.Elements("Group").Any())
                {
                    grouped = orderEnumerable.Where(e => !string.IsNullOrEmpty((string)e.Element("Group"))).Any();
                }

                foreach (XElement styleElement in orderEnumerable)
                {
                    if (grouped)
                    {
                        group = (string)styleElement.Element("Group");
                    }

                    TextStyle textStyle = new TextStyle(           (string)styleElement.Element("Description"),
                                                                    (string)styleElement.Element("Comment") ?? string.Empty,
                                                                    (string)styleElement.Element("FontName"),
                                                                    (Int32)styleElement.Element("TextStyle"),
                                                                    (Int32)styleElement.Element("Size"),
                                                                    (Int32)styleElement.Element("ForeColour"),
                                                                    (Int32)styleElement.Element("BackColour"),
                                                                    false,
                                                                    group);

                    pickList.Styles.Add(textStyle);

                    if (grouped)
                    {
                        string styleDescription = (string)styleElement.Element("Description");
                        string styleComment = (string)styleElement.Element("Comment");

                        AddGroupToPicklist(pickList, group, new DisplayableValueItem(styleDescription, styleComment));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return pickList;
        }

        /// <summary>
        /// Every Style becomes a polygon style. It needs six integer elements: Pattern, ForeColour,
        /// BackColour, Width, BorderStyle and BorderColour. If any is missing, the whole file
        /// fails.
        /// </summary>
        private static PolygonPicklist ReadPolygonPicklist(XDocument picklistDocument, string filePath, string name, string description)
        {
            PolygonPicklist pickList = null;

            try
            {
                string group = string.Empty;

                pickList = new PolygonPicklist(filePath, name, description);

                var orderEnumerable = from style in picklistDocument.Descendants("Style")
                                      orderby style.Name == "Id"
                                      select style;

                bool grouped = false;

                // Grouping uses the same test as the other readers; when it is off, no groups are
                // added to the polygon picklist.
                if (orderEnumerable.Elements("Group").Any())
                {
                    grouped = orderEnumerable.Where(e => !string.IsNullOrEmpty((string)e.Element("Group"))).Any();
                }

                foreach (XElement styleElement in orderEnumerable)
                {
                    if (grouped)
                    {
                        group = (string)styleElement.Element("Group");
                    }

                    PolygonStyle polygonStyle = new PolygonStyle(  (string)styleElement.Element("Description"),
                                                                    (string)styleElement.Element("Comment") ?? string.Empty,
                                                                    (Int32)styleElement.Element("Pattern"),
                                                                    (Int32)styleElement.Element("ForeColour"),
                                                                    (Int32)styleElement.Element("BackColour"),
                                                                    (Int32)styleElement.Element("Width"),
                                                                    (Int32)styleElement.Element("BorderStyle"),
                                                                    (Int32)styleElement.Element("BorderColour"),
                                                                    false,
                                                                    group);

                    pickList.Styles.Add(polygonStyle);

                    if (grouped)
                    {
                        string styleDescription = (string)styleElement.Element("Description");
                        string styleComment = (string)styleElement.Element("Comment");

                        // Each grouped Style adds its description to exactly one group, so the
                        // group entries together hold one description per style read.
                        AddGroupToPicklist(pickList, group, new DisplayableValueItem(styleDescription, styleComment));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return pickList;
        }

        #endregion
    }
}
