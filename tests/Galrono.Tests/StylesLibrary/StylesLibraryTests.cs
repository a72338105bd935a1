/*
 * Tests the styles library. This covers loading and saving XML picklists in a folder, the change
 * tracking of StylesCollection, duplicate detection and merging in StyleComparer, the mobile text
 * and CSV formats, and the lock file that guards a picklist. xUnit makes a new instance for each
 * test, so each test gets its own empty temporary folder from the constructor, and Dispose deletes
 * that folder with everything in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Factory;
using Galrono.StylesLibrary.IOUtilities;
using Galrono.StylesLibrary.Picklists;
using Galrono.StylesLibrary.Styles;
using Xunit;

namespace Galrono.Tests.StylesLibrary
{
    public class StylesLibraryTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps each test's folder apart from other tests and runs.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "styles" + Guid.NewGuid().ToString("N"));

        public StylesLibraryTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>
        /// One point picklist with one style of each point kind (MapInfo, TrueType and Bitmap),
        /// each of which turns into a differently shaped Symbol clause; Rock has an empty Group.
        /// </summary>
        private const string PointXml = @"<Picklist type=""Point""><Name>Samples</Name><Description>Rock samples</Description><Styles>
<Style type=""MapInfo""><Id>1</Id><Description>Soil</Description><Comment>c</Comment><Group>Surface</Group><Colour>255</Colour><Shape>34</Shape><Size>12</Size></Style>
<Style type=""TrueType""><Id>2</Id><Description>Rock</Description><Group></Group><Colour>0</Colour><Shape>40</Shape><Size>10</Size><FontName>MapInfo Symbols</FontName><FontStyle>0</FontStyle><Rotation>0</Rotation></Style>
<Style type=""Bitmap""><Id>3</Id><Description>Pin</Description><Group>Surface</Group><Colour>65280</Colour><Size>14</Size><FileName>PIN1-32.BMP</FileName><CustomStyle>1</CustomStyle></Style>
</Styles></Picklist>";

        [Fact]
        public void PicklistFolder_LoadsEachKindInPrefixOrder()
        {
            // The file-name prefix picks the kind. p_ and l_ load. t_ holds something that is not
            // a picklist and is skipped. The x_ file is not loaded even though its content is
            // valid.
            File.WriteAllText(Path.Combine(_dir, "p_Samples.xml"), PointXml);
            File.WriteAllText(Path.Combine(_dir, "l_Roads.xml"), @"<Picklist type=""Line""><Name>Roads</Name><Styles><Style><Description>Track</Description><Width>2</Width><LineStyle>3</LineStyle><LineColour>16711680</LineColour></Style></Styles></Picklist>");
            File.WriteAllText(Path.Combine(_dir, "t_Bad.xml"), "<NotAPicklist/>");
            File.WriteAllText(Path.Combine(_dir, "x_Other.xml"), PointXml);

            List<PicklistBaseStyle> lists = PicklistXML.GetAllPicklists(_dir);

            // Points come before lines although l_Roads sorts first by file name, so the order
            // follows the prefix.
            Assert.Equal(new[] { "Samples", "Roads" }, lists.Select(l => l.Name).ToArray());
            PointPicklist points = Assert.IsType<PointPicklist>(lists[0]);
            // MapInfo gives Symbol(shape, colour, size), TrueType adds font name, font style and
            // rotation, and Bitmap gives file, colour, size and custom style.
            Assert.Equal(new[] { "Symbol(34,255,12)", "Symbol(40,0,10,\"MapInfo Symbols\",0,0)", "Symbol(\"PIN1-32.BMP\",65280,14,1)" },
                points.Styles.Cast<PointStyle>().Select(s => s.Clause).ToArray());
            // Styles without a group are filed under (UNGROUPED).
            Assert.Equal(new[] { "Surface", "(UNGROUPED)" }, points.Groups.Select(g => g.GroupName).ToArray());
            // Pen(width, style, colour) is built from Width 2, LineStyle 3 and LineColour
            // 16711680.
            Assert.Equal("Pen(2,3,16711680)", ((LineStyle)lists[1].Styles[0]).Clause);
            Assert.False(lists[1].IsEntityOrStylesDirty());
        }

        [Fact]
        public void NewPicklists_SaveAndReadBackTheSame()
        {
            PolygonPicklist regions = new PolygonPicklist(_dir, "Geology", "Units", true);
            regions.Styles.Add(new PolygonStyle("Granite", "", "Brush(2,16711680,-1)", "Pen(1,2,0)", true, "Igneous"));
            StructurePicklist structures = new StructurePicklist(_dir, "Struct", "", true);
            structures.Styles.Add(new StructureStyle("Bedding", "", 65, 0, 24, "ET Structural", 0, 0f, 101, true, ""));
            TextPicklist texts = new TextPicklist(_dir, "Names", "", true);
            texts.Styles.Add(new TextStyle("Town", "", "Font(\"Arial\",1,9,255)", true, ""));

            foreach (PicklistBaseStyle list in new PicklistBaseStyle[] { regions, structures, texts })
            {
                // The first Save writes the file and clears the dirty state, so a second Save has
                // nothing to write and returns false; reading the file back must give an equal
                // picklist.
                Assert.True(list.Save());
                Assert.False(list.IsEntityOrStylesDirty());
                Assert.False(list.Save());
                Assert.Equal(list, PicklistXML.GetPicklist(list.FilePath));
            }
            // Region picklists are saved as r_ followed by the name.
            Assert.Equal("r_Geology.xml", Path.GetFileName(regions.FilePath));
            Assert.Equal(101, ((StructureStyle)PicklistXML.GetPicklist(structures.FilePath).Styles[0]).DiscoverCode);

            // Renaming takes both a new Name and RepathFileName; after saving, r_Geology.xml is no
            // longer in the folder, only r_Rocks.xml beside the others.
            regions.Name = "Rocks";
            regions.RepathFileName("Rocks");
            Assert.True(regions.Save());
            Assert.Equal(new[] { "r_Rocks.xml", "s_Struct.xml", "t_Names.xml" }, Directory.GetFiles(_dir).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            Assert.True(regions.Delete());
            Assert.False(File.Exists(regions.FilePath));
        }

        [Fact]
        public void StylesCollection_TracksAddedChangedMovedAndDeletedStyles()
        {
            // Only C is built with true in the sixth argument, and NewCount is 1 after all three
            // are added.
            StylesCollection<StyleBase> styles = new StylesCollection<StyleBase>();
            LineStyle a = new LineStyle("A", "", 1, 2, 0, false, "");
            LineStyle b = new LineStyle("B", "", 1, 2, 0, false, "");
            LineStyle c = new LineStyle("C", "", 1, 2, 0, true, "");
            styles.Add(a); styles.Add(b); styles.Add(c);
            Assert.Equal(1, styles.NewCount);
            Assert.Equal(0, styles.DirtyCount);

            a.Clause = "Pen(3,2,255)";
            // Moving B up puts it before A; after C is removed, the Ids are 1 and 2 by position.
            styles.ReShuffle(b, StylesCollection<StyleBase>.Move.Up);
            styles.RemoveItem(c);
            Assert.Equal(new[] { "B", "A" }, styles.Select(s => s.Description).ToArray());
            Assert.Equal(new[] { 1, 2 }, styles.Select(s => s.Id).ToArray());
            // C was new, so removing it leaves no deletion to report and DeletedCount stays 0; A
            // was not new, so removing it shows up as a Deleted change.
            Assert.Equal(0, styles.DeletedCount);
            styles.RemoveItem(a);
            Assert.Equal(EntityObjectBase.EntityStateType.Deleted, styles.GetChanges().Last().EntityState);

            styles.AcceptChanges();
            Assert.False(styles.IsDirty);
        }

        [Fact]
        public void StylesCollection_ARowDeletedInTheGridIsReportedAsDeleted()
        {
            StylesCollection<StyleBase> styles = new StylesCollection<StyleBase>();
            styles.Add(new LineStyle("A", "", 1, 2, 0, false, ""));
            styles.Add(new LineStyle("B", "", 1, 2, 0, false, ""));

            // A removal made through a BindingSource, as a grid makes it, must still be tracked as
            // a deletion, and the remaining style is renumbered to Id 1.
            new System.Windows.Forms.BindingSource { DataSource = styles }.RemoveAt(0);

            Assert.Equal(EntityObjectBase.EntityStateType.Deleted, styles.GetChanges().Single().EntityState);
            Assert.Equal(1, styles.Single().Id);
        }

        [Fact]
        public void StylesCollection_ClearForgetsTheStylesDeletedBeforeIt()
        {
            StylesCollection<StyleBase> styles = new StylesCollection<StyleBase>();
            styles.Add(new LineStyle("A", "", 1, 2, 0, false, ""));
            styles.Add(new LineStyle("B", "", 1, 2, 0, false, ""));
            // The removed style is recorded as deleted, but Clear drops that record as well,
            // leaving no changes and nothing dirty.
            styles.RemoveAt(0);

            styles.Clear();

            Assert.Empty(styles.GetChanges());
            Assert.False(styles.IsDirty);
        }

        [Fact]
        public void StyleComparer_FindsDuplicateDescriptionsIgnoringCase()
        {
            // Road and ROAD differ only in case, so the later one, ROAD, is the duplicate.
            StyleBase[] incoming = { new LineStyle("Road", "", 1, 2, 0, true, ""), new LineStyle("ROAD", "", 2, 2, 0, true, ""), new LineStyle("Track", "", 1, 2, 0, true, "") };
            StyleBase[] existing = { new LineStyle("track", "", 1, 2, 0, false, "") };
            existing[0].Id = 7;

            Assert.Equal(new[] { "ROAD" }, StyleComparer.Duplicates(incoming).Select(s => s.Description).ToArray());
            // The logger writes styles.log in the folder; its first line ends with the log's name
            // and its last line holds the duplicate's description.
            new StyleErrorLogger(_dir).Write(StyleComparer.Duplicates(incoming));
            string[] log = File.ReadAllLines(Path.Combine(_dir, "styles.log"));
            Assert.EndsWith("styles.log", log[0]);
            Assert.Equal("ROAD", log.Last().Trim());
            // Against the existing styles, incoming Track matches existing track regardless of
            // case.
            Assert.Equal(new[] { "Track" }, StyleComparer.Duplicates(existing, incoming).Select(s => s.Description).ToArray());
            // Track already exists and ROAD repeats Road, so only Road is appended, with Id 8, one
            // past the existing Id 7.
            StyleBase added = StyleComparer.AppendStyles(existing, incoming).Single();
            Assert.Equal("Road", added.Description);
            Assert.Equal(8, added.Id);
        }

        [Fact]
        public void MobilePicklist_WritesValuesAndCategoriesAndReadsThemBack()
        {
            StyleBase[] values = { new TextStyle("Granite", "", "Font(\"Arial\",0,9,0)", true, ""), new TextStyle("Basalt", "", "Font(\"Arial\",0,9,0)", true, "Mafic") };
            new MobilePicklistIO().WriteStylesToFile(_dir, "rocks", values, true, true);

            string[] lines = File.ReadAllLines(Path.Combine(_dir, "rocks.txt"));
            Assert.Equal(new[] { "Granite", "-> Mafic", "[Read Only]" }, lines);
            // Each read style's Description and Group are joined and trimmed, so Granite, which
            // has no group, compares as just Granite.
            Assert.Equal(new[] { "Granite", "Basalt Mafic" }, MobilePicklistIO.GetPicklist(Path.Combine(_dir, "rocks.txt")).Select(s => s.Description + " " + s.Group).Select(d => d.Trim()).ToArray());
        }

        [Fact]
        public void MobileNamedStyles_ExportAndImportTheStyleTable()
        {
            // 0x102030 is 1056816, 0xffffff is 16777215 and 0xff0000 is 16711680, the numbers the
            // clauses read back below carry.
            StyleBase[] styles =
            {
                new PolygonStyle("Granite", "", 2, 0x102030, 0xffffff, 1, 2, 0, true, ""),
                new LineStyle("Fault", "", 2, 3, 0xff0000, true, ""),
                PointStyle.CreateMapInfo("Sample", "", 34, 255, 12, true, "")
            };
            string file = Path.Combine(_dir, "styles.csv");
            new MobileNamedStylesIO(styles).ExportStylesToMobileStyles(file);

            // A second MobileNamedStylesIO built from the file path reads the CSV back, and each
            // style kind comes out through its own getter.
            MobileNamedStylesIO read = new MobileNamedStylesIO(file);
            PolygonStyle region = read.GetPolygonStyles().Single();
            Assert.Equal("Brush(2,1056816,16777215)", region.BrushClause);
            Assert.Equal("Pen(2,3,16711680)", read.GetLineStyles().Single().Clause);
            Assert.Equal(34, read.GetPointStyles().Single().Shape);
        }

        [Fact]
        public void FileLock_OnlyTheOwnerReleasesTheLock()
        {
            string picklist = Path.Combine(_dir, "p_Locked.xml");
            // Two FileLock objects on the same picklist; whichever checks out first owns the lock.
            FileLock mine = new FileLock(picklist);
            FileLock theirs = new FileLock(picklist);

            Assert.True(mine.CheckOut());
            // While the lock is held, the other object can neither check out nor check in, and the
            // lock is a .lock file with the picklist's base name beside it.
            Assert.False(theirs.CheckOut());
            Assert.False(theirs.CheckIn());
            Assert.True(File.Exists(Path.Combine(_dir, "p_Locked.lock")));
            // Only the owner's CheckIn succeeds, after which LockExist reports no lock.
            Assert.True(mine.CheckIn());
            Assert.False(mine.LockExist);
        }
    }
}
