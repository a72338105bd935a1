/*
 * Tests for the picklist manager: how the controller reads start arguments, renaming a picklist
 * through the business layer, and exporting styles as a legend file and as mobile picklist files.
 * xUnit makes a new instance for each test, so each test gets its own temporary folder, which the
 * constructor creates and Dispose deletes. The dialogs are run by writing the target folder into
 * their folder box and then invoking their OK handler by name. Legends are built without their
 * constructor and wired to a PenHost through an MIConnection, so no host program has to run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Factory;
using Galrono.StylesLibrary.Picklists;
using Galrono.StylesLibrary.Styles;
using Interop.MapInfo;
using PicklistManager.UI;
using Xunit;

namespace Galrono.Tests.PicklistManagerTests
{
    // Forms are made on the test threads; WinForms under Mono is not safe to use from several at once.
    [Collection("WinForms")]
    public class PicklistManagerTests : IDisposable
    {
        // Answers the pen width conversions the legend reader and writer ask the host for.
        private class PenHost : DMapInfo
        {
            public string Eval(string expression)
            {
                // The answer depends only on the expression's prefix, so every pen width
                // conversion gets a constant and all other evaluations get "1".
                return expression.StartsWith("PointsToPenWidth") ? "2" : "1";
            }

            /// <summary>
            /// Commands sent to the host are dropped, so nothing the legend code sends has any
            /// effect.
            /// </summary>
            public void Do(string command) { }

            public object MBApplications { get { return null; } }
        }

        /// <summary>
        /// The "N" format gives the Guid as hex digits with no hyphens, so the folder name is
        /// unique for each test instance and runs never share files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "PicklistManagerTests" + Guid.NewGuid().ToString("N"));

        public PicklistManagerTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The delete is recursive and removes whatever the test wrote. The folder always
            // exists because the constructor created it.
            Directory.Delete(_folder, true);
        }

        private static void Click(Form form, string handler, string folder)
        {
            // The handler reads its destination from this box, so the box must be filled before
            // the call.
            Reflect.Get<TextBox>(form, "folderEdit").Text = folder;
            // No arguments are passed, so Reflect.Call hands the handler (null, EventArgs.Empty).
            Reflect.Call(form, handler);
        }

        // The legend class connects to the host when made, so it is made as its constructor
        // does, with a connection to the host above.
        private static DrillholeLegend NewLegend()
        {
            // GetUninitializedObject runs no constructor and no field initialisers. Every field
            // stays at its default unless it is set below.
            DrillholeLegend legend = (DrillholeLegend)FormatterServices.GetUninitializedObject(typeof(DrillholeLegend));
            MIConnection mapInfo = new MIConnection(false);
            // With the fake as the connection's application object, the legend's Eval and Do calls
            // reach PenHost and not a host program.
            Reflect.Set(mapInfo, "_mapInfoApp", new PenHost());
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(legend, "_mapInfo", mapInfo);
            return legend;
        }

        // The business layer is internal to the program, so it is reached by name.
        private static object CallBinding(string name, params object[] args)
        {
            Type binding = typeof(ManagePicklists).Assembly.GetType("PicklistManager.Business.BindingObject");
            // The target is null, so the named method must be static on BindingObject.
            return Reflect.CallDeclared(null, binding, name, args);
        }

        // The window connects to the host when made, so the controller is given an unmade one and
        // parses the arguments as the window's constructor has it do.
        [Fact]
        public void AScriptStartWithNoDisplayModeManagesThePicklists()
        {
            Type controllerType = typeof(ManagePicklists).Assembly.GetType("PicklistManager.Controllers.ManagePicklists");
            // The NonPublic flag lets Activator use a constructor that is not public. The
            // controller gets a window whose constructor never ran.
            object controller = Activator.CreateInstance(controllerType, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null,
                new object[] { FormatterServices.GetUninitializedObject(typeof(ManagePicklists)) }, null);
            // The string[] is wrapped in an object[]. Without the wrapper, string[] converts to
            // object[] and would be taken as the params array itself, passing no arguments at all.
            Reflect.Call(controller, "SetDisplayMode", new object[] { new string[0] });
            // With an empty argument list the mode comes out as MANAGE.
            Assert.Equal("MANAGE", Reflect.Property(controller, "DisplayMode").ToString());
        }

        [Fact]
        public void RenamePicklist_WritesTheNewFileAndLeavesNothingToSave()
        {
            LinePicklist picklist = new LinePicklist(_folder, "Roads", "Sealed roads", true);
            // Saving first puts a file under the old name on disk, so the rename has something to
            // replace.
            picklist.Save();

            Assert.True((bool)CallBinding("RenamePicklist", picklist, "Tracks", "Unsealed tracks"));
            // The folder must hold exactly this one file: the old file is gone and nothing else
            // was written.
            Assert.Equal(new[] { "l_Tracks.xml" }, Directory.GetFiles(_folder).Select(Path.GetFileName));
            Assert.Contains("Unsealed tracks", File.ReadAllText(Path.Combine(_folder, "l_Tracks.xml")));
            // The rename leaves the picklist with no unsaved changes.
            Assert.False(picklist.IsEntityOrStylesDirty());
        }

        [Fact]
        public void ExportLEG_WritesALegendThatImportsBack()
        {
            // Colours are built with alpha 0 and compared below on their low 24 bits only. For
            // example, red is FromArgb(0, 255, 0, 0).ToArgb() = 0xFF0000, and it stays 0xFF0000
            // after masking.
            PolygonStyle[] styles =
            {
                new PolygonStyle("Granite", "", 2, Color.FromArgb(0, 255, 0, 0).ToArgb(), -1, 1, 2, Color.FromArgb(0, 0, 0, 255).ToArgb(), true, ""),
                new PolygonStyle("Basalt", "", 5, Color.FromArgb(0, 0, 128, 0).ToArgb(), Color.FromArgb(0, 255, 255, 0).ToArgb(), 1, 2, 0, true, ""),
                new PolygonStyle("Chert", "", 1, -1, -1, 1, 2, -1, true, ""),
            };
            using (ExportLEG export = new ExportLEG(styles, "Rocks"))
            {
                // The dialog's own legend is replaced by a host-free one before OK is clicked,
                // since the handler writes through it.
                Reflect.Set(export, "_legend", NewLegend());
                Click(export, "okBtn_Click", _folder);
                // An OK result shows the handler finished without refusing the input.
                Assert.Equal(DialogResult.OK, export.DialogResult);
            }

            IEnumerable<StyleBase> duplicates;
            // The file name is the name given to the dialog plus ".leg".
            List<PolygonStyle> read = NewLegend().ReadLegFormat(Path.Combine(_folder, "Rocks.leg"), out duplicates).ToList();

            // The three descriptions are all different, so the read reports no duplicates.
            Assert.Empty(duplicates);
            Assert.Equal(new[] { "Granite", "Basalt", "Chert" }, read.Select(s => s.Description));
            Assert.Equal(new[] { 2, 5, 1 }, read.Select(s => s.Pattern));
            // The & 0xFFFFFF mask ignores the top byte on both sides. The -1 fore colour of Chert
            // compares as 0xFFFFFF.
            Assert.Equal(styles.Select(s => s.ForeColour & 0xFFFFFF), read.Select(s => s.ForeColour & 0xFFFFFF));
        }

        [Fact]
        public void ExportMobilePicklists_WritesGroupsAsCategoryFiles()
        {
            // The last argument is the group. Granite has none, while Basalt and Dolerite share
            // "Mafic".
            StyleBase[] styles =
            {
                new TextStyle("Granite", "", "Arial", 0, 9, 0, -1, true, ""),
                new TextStyle("Basalt", "", "Arial", 0, 9, 0, -1, true, "Mafic"),
                new TextStyle("Dolerite", "", "Arial", 0, 9, 0, -1, true, "Mafic"),
            };
            using (ExportMobilePicklists export = new ExportMobilePicklists(styles, "Rocks.txt"))
                Click(export, "okBtn_Click", _folder);

            // The main file holds the ungrouped style, then one "-> Mafic" line that stands in for
            // the whole group.
            Assert.Equal(new[] { "Granite", "-> Mafic" }, File.ReadAllLines(Path.Combine(_folder, "Rocks.txt")));
            // Each group's members go to a file named after the group with a ".cat" extension.
            Assert.Equal(new[] { "Basalt", "Dolerite" }, File.ReadAllLines(Path.Combine(_folder, "Mafic.cat")));
            // Reading the main file back yields only Granite; the group line does not come back as
            // a style.
            Assert.Equal(new[] { "Granite" }, MobilePicklistIO.GetPicklist(Path.Combine(_folder, "Rocks.txt"), "", false).Select(s => s.Description));
        }
    }
}
