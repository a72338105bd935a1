using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using _3DObjectManager;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.ObjectManagerTests
{
    public class ObjectManagerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, so tests running side by side never share
        /// picture or output files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "objmgr" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The static _instance is saved before the test makes its own connections, so Dispose can
        /// put it back.
        /// </summary>
        private readonly object _instance = typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        public ObjectManagerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The static is restored before the folder is deleted, so it is put back even if the
            // delete throws.
            typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, _instance);
            Directory.Delete(_dir, true);
        }

        // A host with a vector table of trees (path in upper case) and a grid of heights.
        private TablesHost TreesHost()
        {
            string grid = Path.Combine(_dir, "DEM.tab");
            // The DEM table's path must name a file that exists on disk.
            File.WriteAllText(grid, "!table\nRasterStyle 6 1\n");
            TablesHost host = new TablesHost();
            // Entries are name, type, path, row count, then columns. The upper-case path shows
            // that the output file name is lowered.
            host.Tables.Add(new[] { "Trees", "1", Path.Combine(_dir, "TREES.TAB"), "3", "Name", "Kind", "East", "North", "RL" });
            // A type 4 table with no columns, offered only as a height source.
            host.Tables.Add(new[] { "DEM", "4", grid, "0" });
            return host;
        }

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, with the field values it sets, and a
        // connection to the host above.
        private ObjectManagerForm NewForm(TablesHost host)
        {
            // This skips ObjectManagerForm's own constructor. The base UtilityForm constructor is
            // then run on the bare object, so the Form underneath is still set up.
            ObjectManagerForm form = (ObjectManagerForm)FormatterServices.GetUninitializedObject(typeof(ObjectManagerForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_strTable", "");
            Reflect.Set(form, "_strPictureDirectory", _dir);
            Reflect.Set(form, "_strSearchPattern", "*.png;*.jpg;*.gif;*.jpeg;*.gif;*.bmp");
            Reflect.Set(form, "_strObjLineSegAngleItem", "Angle");
            Reflect.Set(form, "_strObjLineSegWidthItem", "Width");
            // Controls must exist before the connection is attached and before the Load handler
            // runs.
            Reflect.Call(form, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            Reflect.Set(form, "D3DEngine", new Disc3DScenery(mapInfo));
            // Load runs last, so the handler finds the connection and the engine already in place.
            Reflect.Call(form, "ObjectManagerForm_Load");
            return form;
        }



        /// <summary>
        /// Items of the named combo box as text, in list order.
        /// </summary>
        private static string[] Items(ObjectManagerForm form, string combo)
        {
            return Reflect.Get<ComboBox>(form, combo).Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        [Fact]
        public void ChoosingATable_OffersItsFieldsOrDefaultsForEachSetting_AndNamesTheSceneryFileAfterIt()
        {
            // A 4 by 8 picture in the picture folder gives the picture list exactly one entry.
            new System.Drawing.Bitmap(4, 8).Save(Path.Combine(_dir, "tree.png"), System.Drawing.Imaging.ImageFormat.Png);
            ObjectManagerForm form = NewForm(TreesHost());

            // Activated fills the table list and picks the first table, Trees.
            Reflect.Call(form, "ObjectManagerForm_Activated");

            Assert.Equal("Trees", Reflect.Get<ComboBox>(form, "tableList").Text);
            string[] fields = { "Name", "Kind", "East", "North", "RL" };
            Assert.Equal(fields.Concat(new[] { "(Default Value)" }), Items(form, "nameFieldList"));
            Assert.Equal(fields.Concat(new[] { "Center", "Center Line Segment", "(Default Value)" }), Items(form, "XFieldCombo"));
            Assert.Equal("Center", Reflect.Get<ComboBox>(form, "YFieldCombo").Text);
            // DEM is offered for Z because the host lists it as a height grid.
            Assert.Equal(fields.Concat(new[] { "DEM", "(Default Value)" }), Items(form, "ZFieldCombo"));
            Assert.Equal("North", Reflect.Get<ComboBox>(form, "ZFieldCombo").Text);
            Assert.Equal(fields.Concat(new[] { "Angle", "(Default Value)" }), Items(form, "lineAngleCombo"));
            Assert.Equal(fields.Concat(new[] { "Width", "(Default Value)" }), Items(form, "widthCombo"));
            Assert.Equal(new[] { "Plane", "Cross", "Box" }, Items(form, "shapeDefault"));
            Assert.Equal(new[] { "tree.png" }, Items(form, "pictureDefault"));
            Assert.True(Reflect.Get<ComboBox>(form, "pictureDefault").Enabled);
            // The name is derived from TREES.TAB: the folder, the file name in lower case, and the
            // extension 3DObj, giving "trees.3DObj".
            Assert.Equal(Path.Combine(_dir, "trees.3DObj"), Reflect.Get<TextBox>(form, "outputFileEdit").Text);
        }

        [Fact]
        public void TheSelection_IsReadFromItsBaseTable_AndItsFileIsMarkedAsASelection()
        {
            TablesHost host = TreesHost();
            // Query1 has no path of its own, so the output name must come from the selection base,
            // Trees.
            host.Tables.Add(new[] { "Query1", "2", "", "2", "Name", "Kind", "East", "North", "RL" });
            host.Selection = "Query1";
            host.SelectionBase = "Trees";
            ObjectManagerForm form = NewForm(host);

            // Activated is not called, so the list is empty and the added entry takes index 0.
            Reflect.Get<ComboBox>(form, "tableList").Items.Add("* Selection *");
            Reflect.Get<ComboBox>(form, "tableList").SelectedIndex = 0;

            // The tool tip shows Query1's 2 rows, not the 3 rows of its base table.
            Assert.Equal("Records: 2", Reflect.Get<ToolTip>(form, "toolTip").GetToolTip(Reflect.Get<ComboBox>(form, "tableList")));
            // A selection gets the extension 3DObjSel in place of 3DObj.
            Assert.Equal(Path.Combine(_dir, "trees.3DObjSel"), Reflect.Get<TextBox>(form, "outputFileEdit").Text);
        }

        [Fact]
        public void Ok_WithNothingChosen_MarksEachMissingChoiceAndBuildsNothing_AndAnExistingFileIsWarnedOf()
        {
            // An empty host offers no tables, so every choice stays unmade.
            ObjectManagerForm form = NewForm(new TablesHost());
            Reflect.Call(form, "okButton_Click");
            ErrorProvider errors = Reflect.Get<ErrorProvider>(form, "errorProvider");
            Assert.Equal("Please select a table", errors.GetError(Reflect.Get<ComboBox>(form, "tableList")));
            Assert.Equal("Please select column for Name", errors.GetError(Reflect.Get<ComboBox>(form, "nameFieldList")));
            Assert.Equal("Please select output file name", errors.GetError(Reflect.Get<Button>(form, "fileSelectBtn")));
            // A null output path means nothing was built.
            Assert.Null(Reflect.Get<Disc3DScenery>(form, "D3DEngine").OutputTablePath);

            string existing = Path.Combine(_dir, "trees.3DObj");
            File.WriteAllText(existing, "");
            Reflect.Get<TextBox>(form, "outputFileEdit").Text = existing;
            // The handler is invoked with a null sender and a fresh CancelEventArgs.
            form.GetType().GetMethod("ObjectManagerForm_Validating", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { null, new System.ComponentModel.CancelEventArgs() });
            // Once a name is given the error clears, and an existing file is reported through the
            // warning provider instead.
            Assert.Equal("", errors.GetError(Reflect.Get<Button>(form, "fileSelectBtn")));
            Assert.Equal("File already exists. Overwrite it?", Reflect.Get<ErrorProvider>(form, "warningProvider").GetError(Reflect.Get<Button>(form, "fileSelectBtn")));
        }

        [Fact]
        public void TheDefaultValueItem_EnablesTheFixedValueControl_AndAFieldDisablesIt()
        {
            ObjectManagerForm form = NewForm(TreesHost());
            Reflect.Call(form, "ObjectManagerForm_Activated");
            // Each combo is paired with the fixed-value control it switches; the loop steps by
            // two.
            string[] pairs = { "XFieldCombo", "xPosDefault", "ZFieldCombo", "zPosDefault", "widthCombo", "widthDefault", "shapeFieldList", "shapeDefault" };
            for (int i = 0; i < pairs.Length; i += 2)
            {
                ComboBox combo = Reflect.Get<ComboBox>(form, pairs[i]);
                combo.SelectedItem = "(Default Value)";
                // The combo's name is the failure message, to show which pair failed.
                Assert.True(Reflect.Get<Control>(form, pairs[i + 1]).Enabled, pairs[i]);
                combo.SelectedItem = "East";
                Assert.False(Reflect.Get<Control>(form, pairs[i + 1]).Enabled, pairs[i]);
            }
        }

        [Fact]
        public void ThePicturePreview_TakesTheObjectsHeightToWidthShape_WithinItsBox()
        {
            new System.Drawing.Bitmap(4, 8).Save(Path.Combine(_dir, "tree.png"), System.Drawing.Imaging.ImageFormat.Png);
            ObjectManagerForm form = NewForm(TreesHost());
            PictureBox preview = Reflect.Get<PictureBox>(form, "defaultPicturePreview");
            // The box size is set before Activated, because the preview is scaled to fit this box.
            preview.Size = new System.Drawing.Size(100, 100);
            Reflect.Call(form, "ObjectManagerForm_Activated");

            Reflect.Get<NumericUpDown>(form, "heightDefault").Value = 50;
            Reflect.Get<NumericUpDown>(form, "widthDefault").Value = 25;
            // Height 50 to width 25 is 2 to 1, so the image fills the box height: 50 by 100.
            Assert.Equal(new System.Drawing.Size(50, 100), preview.Image.Size);

            Reflect.Get<NumericUpDown>(form, "heightDefault").Value = 10;
            Reflect.Get<NumericUpDown>(form, "widthDefault").Value = 100;
            // Height 10 to width 100 fills the box width: 100 by 10.
            Assert.Equal(new System.Drawing.Size(100, 10), preview.Image.Size);
        }
    }
}
