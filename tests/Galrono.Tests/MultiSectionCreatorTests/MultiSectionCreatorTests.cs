using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galrono;
using Galrono.Tests.ObjectManagerTests;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using MultiSectionCreator;
using Xunit;

namespace Galrono.Tests.MultiSectionCreatorTests
{
    public class MultiSectionCreatorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and restore.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "multisection" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The shared connection is captured before any test replaces it and is restored in
        /// Dispose.
        /// </summary>
        private readonly object _instance = typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        public MultiSectionCreatorTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, _instance);
            Directory.Delete(_dir, true);
        }

        // A host with a table of section lines (path in upper case).
        private TablesHost WallsHost()
        {
            TablesHost host = new TablesHost();
            host.Tables.Add(new[] { "Walls", "1", Path.Combine(_dir, "WALLS.TAB"), "3", "Name", "Top", "Bottom", "Pit" });
            return host;
        }

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, with a connection to the host above.
        private SectionCreatorForm NewForm(TablesHost host)
        {
            SectionCreatorForm form = (SectionCreatorForm)FormatterServices.GetUninitializedObject(typeof(SectionCreatorForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            // The table name is set before InitializeComponent, in place of the skipped
            // constructor.
            Reflect.Set(form, "_strTable", "");
            Reflect.Call(form, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            Reflect.Set(form, "D3DEngine", new Disc3D(mapInfo));
            // Index 0 in both lists is the default the build reads as any image format and a
            // single file.
            Reflect.Get<ComboBox>(form, "imageFormatList").SelectedIndex = 0;
            Reflect.Get<ComboBox>(form, "outputTypeList").SelectedIndex = 0;
            return form;
        }



        // OK builds the file on a pool thread behind a modal progress window that closes itself
        // when the build ends, then starts the 3D viewer through dialogs.dll, which isn't here.
        // The build's thread can't reach the fake host (it looks up its own connection in the
        // running object table through ole32), so the host's calls fail there and the build reads
        // an empty table. Any window still open after 20 s is closed and fails the test.
        private static Exception Ok(SectionCreatorForm form)
        {
            // The build's thread looks up its own connection rather than this fake host, so the
            // thread ID is changed before the run.
            Reflect.Set(Reflect.Get<MIConnection>(form, "_mapInfo"), "_threadID", -1);
            bool stuck = false;
            int ticks = 0;
            // 40 ticks of 500 ms make the 20 s limit.
            Timer timer = new Timer { Interval = 500 };
            timer.Tick += delegate
            {
                if (++ticks == 40)
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        stuck = true;
                        open.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                Reflect.Call(form, "okButton_Click");
                return null;
            }
            catch (TargetInvocationException e)
            {
                // The call goes through reflection, so the build's own exception is unwrapped from
                // the invocation wrapper.
                return e.InnerException;
            }
            finally
            {
                timer.Dispose();
                // Asserting in finally fails the test on a stuck window even when an exception is
                // returned.
                Assert.False(stuck);
            }
        }

        [Fact]
        public void Ok_BuildsTheMultiSectionFileFromTheChosenTableAndFields_ThenOpensItIn3D()
        {
            SectionCreatorForm form = NewForm(WallsHost());
            // Activating fills the lists and picks the first table and its fields.
            Reflect.Call(form, "SectionCreatorForm_Activated");

            Assert.Equal("Walls", Reflect.Get<ComboBox>(form, "tableList").Text);
            Assert.Equal("Name", Reflect.Get<ComboBox>(form, "nameFieldList").Text);
            Assert.Equal("Top", Reflect.Get<ComboBox>(form, "heightTopFieldCombo").Text);
            Assert.Equal("Bottom", Reflect.Get<ComboBox>(form, "heightBottomFieldCombo").Text);
            // The group list always leads with None before the table's fields.
            Assert.Equal(new[] { "None", "Name", "Top", "Bottom", "Pit" }, Reflect.Get<ComboBox>(form, "comboBoxGroup").Items.Cast<string>());
            string egb = Path.Combine(_dir, "walls.egb");
            // The output name is the table's file name lowercased, with an .egb extension, in the
            // table's folder.
            Assert.Equal(egb, Reflect.Get<TextBox>(form, "outputFileEdit").Text);

            Exception viewer = Ok(form);

            Disc3D engine = Reflect.Get<Disc3D>(form, "D3DEngine");
            Assert.Equal(new[] { "Walls", "Name", "Top", "Bottom", egb, "*" },
                new[] { engine.InputTable, engine.NameField, engine.TopHeightField, engine.BottomHeightField, engine.OutputTablePath, engine.OutputImageFormat });
            // None as the group reaches the engine as null.
            Assert.Null(engine.GroupField);
            Assert.Equal(Disc3D.FileCreationType.SingleFile, engine.OutputType);
            Assert.True(File.Exists(egb));
            // The file is built before the viewer starts, so the missing dialogs.dll surfaces only
            // as this exception.
            Assert.IsType<DllNotFoundException>(viewer);
        }

        [Fact]
        public void Ok_PassesAChosenImageFormatGroupAndOutputType_ButNoneAndDefaultAsNoGroupAndAnyFormat()
        {
            SectionCreatorForm form = NewForm(WallsHost());
            Reflect.Call(form, "SectionCreatorForm_Activated");
            // Index 2 is JPEG and output index 1 is MultipleFile.
            Reflect.Get<ComboBox>(form, "imageFormatList").SelectedIndex = 2;
            Reflect.Get<ComboBox>(form, "comboBoxGroup").SelectedItem = "Pit";
            Reflect.Get<ComboBox>(form, "outputTypeList").SelectedIndex = 1;

            Ok(form);

            Disc3D engine = Reflect.Get<Disc3D>(form, "D3DEngine");
            Assert.Equal("JPEG", engine.OutputImageFormat);
            Assert.Equal("Pit", engine.GroupField);
            Assert.Equal(Disc3D.FileCreationType.MultipleFile, engine.OutputType);
        }

        [Fact]
        public void Ok_RefusesTheSameFieldForTopAndBottom_AndMissingChoices()
        {
            SectionCreatorForm form = NewForm(WallsHost());
            Reflect.Call(form, "SectionCreatorForm_Activated");
            Reflect.Get<ComboBox>(form, "heightBottomFieldCombo").SelectedItem = "Top";
            Reflect.Get<TextBox>(form, "outputFileEdit").Text = "";

            // Validation fails before any build, so no exception comes back.
            Assert.Null(Ok(form));

            ErrorProvider errors = Reflect.Get<ErrorProvider>(form, "errorProvider");
            Assert.Equal("The top height and bottom height fields must be unique.", errors.GetError(Reflect.Get<ComboBox>(form, "heightTopFieldCombo")));
            Assert.Equal("The top height and bottom height fields must be unique.", errors.GetError(Reflect.Get<ComboBox>(form, "heightBottomFieldCombo")));
            Assert.Equal("Error: No Output File Specified", errors.GetError(Reflect.Get<Button>(form, "fileSelectBtn")));
            // The engine's input table stays unset, showing nothing was handed to the build.
            Assert.Null(Reflect.Get<Disc3D>(form, "D3DEngine").InputTable);
        }

        [Fact]
        public void TheSelection_IsNamedAfterItsBaseTable()
        {
            TablesHost host = WallsHost();
            host.Tables.Add(new[] { "Query1", "2", "", "2", "Name", "Top", "Bottom", "Pit" });
            host.Selection = "Query1";
            host.SelectionBase = "Walls";
            SectionCreatorForm form = NewForm(host);

            Reflect.Call(form, "SectionCreatorForm_Activated");
            // Choosing the selection reports its own record count but names the output after its
            // base table.
            Reflect.Get<ComboBox>(form, "tableList").SelectedItem = "* Selection *";

            Assert.Equal("Records: 2", Reflect.Get<ToolTip>(form, "_toolTip").GetToolTip(Reflect.Get<ComboBox>(form, "tableList")));
            Assert.Equal(Path.Combine(_dir, "walls.egb"), Reflect.Get<TextBox>(form, "outputFileEdit").Text);
        }
    }
}
