using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Boundary2Feature;
using Galrono;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using Galrono.PAConnection;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.Boundary2FeatureTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own temporary folder, and
    /// Dispose puts back the shared MIConnection instance that the test's new connection replaced.
    /// </summary>
    public class Boundary2FeatureTests : IDisposable
    {
        // Plays the host's part for the open boundary tables: names, paths, columns, metadata
        // and the drillhole project's folder (a global of the host's xsects.mbx).
        private class BoundaryHost : DMapInfo, DMBApplications, DMapBasicApplication, DMBGlobals, DMBGlobal
        {
            public List<string[]> Tables = new List<string[]>(); // name, path, columns...
            public string ProjectPath = "";
            public List<string> Log = new List<string>();

            public string Eval(string expression)
            {
                Log.Add(expression);
                Match m = Regex.Match(expression, @"^TableInfo\((.+), (\d+)\)$");
                if (m.Success)
                {
                    string[] t = Tables.FirstOrDefault(x => x[0] == m.Groups[1].Value);
                    // Any other table is a query that found nothing: no columns, no rows.
                    if (t == null) return m.Groups[2].Value == "4" || m.Groups[2].Value == "8" ? "0" : "";
                    switch (m.Groups[2].Value)
                    {
                        // Info code 4 is answered with the number of columns: for { "Gold_XS1",
                        // path, "Feature_Code" } that is 3 - 2 = 1.
                        case "4": return (t.Length - 2).ToString();
                        case "19": return t[1];
                        case "29": return "CoordSys Earth Projection 8, 104, \"m\", 117, 0, 0.9996, 500000, 10000000";
                    }
                    return "";
                }
                m = Regex.Match(expression, @"^ColumnInfo\((.+), COL(\d+), 1\)$");
                if (m.Success)
                    return Tables.First(x => x[0] == m.Groups[1].Value)[1 + int.Parse(m.Groups[2].Value)];
                // Every other expression is answered with an empty string, GetMetaData$ included,
                // so the boundary name metadata is always empty.
                return "";
            }

            public void Do(string command) { Log.Add(command); }

            /// <summary>
            /// Returning this makes
            /// MBApplications.Item("xsects.mbx").MBGlobals.Item("DrillPath").Value resolve to
            /// ProjectPath.
            /// </summary>
            public object MBApplications { get { return this; } }
            /// <summary>
            /// Any other application or global name gives null.
            /// </summary>
            public object Item(object index) { return index as string == "DrillPath" || index as string == "xsects.mbx" ? this : null; }
            public object MBGlobals { get { return this; } }
            /// <summary>
            /// Writes to the global are dropped, so only the test changes ProjectPath.
            /// </summary>
            public string Value { get { return ProjectPath; } set { } }
        }

        // Plays the 3D application's feature database server: records each call and answers
        // with success, giving ids 1 (database), 2 (set), 3 (type) and document 7.
        private class FeaturesServer : RealProxy
        {
            public List<string> Calls = new List<string>();
            public string FailOn = "";

            public FeaturesServer(Type type) : base(type) { }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object[] args = call.Args;
                // String arguments are quoted, so the expected calls can tell "1" from 1.
                Calls.Add(call.MethodName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : Convert.ToString(a))) + ")");
                ParameterInfo[] parameters = ((MethodInfo)call.MethodBase).GetParameters();
                // This single id goes into every by-ref int of the call. CreateFeatureDatabase
                // therefore hands back database 1, and later calls pass 1, 2 and 3 in.
                int id = call.MethodName == "CreateFeatureSet" ? 2 : call.MethodName == "CreateFeatureType" ? 3 : call.MethodName == "GetCurrentDocument" ? 7 : 1;
                for (int i = 0; i < args.Length; i++)
                    if (parameters[i].ParameterType == typeof(int).MakeByRefType())
                        args[i] = id;
                // Methods returning RCResult succeed unless their name is FailOn. Every other
                // return type gets null.
                object result = ((MethodInfo)call.MethodBase).ReturnType == typeof(RCResult)
                    ? (object)(call.MethodName == FailOn ? RCResult.UnSpecified : RCResult.Success) : null;
                // The filled args go back as out values, which is how the ids reach the caller.
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }

        private class Progress : IProgressCallback
        {
            public int Ends;
            public void Begin(int minimum, int maximum) { }
            public void SetText(string text) { }
            public void StepTo(int value) { }
            public void Increment(int value) { }
            /// <summary>
            /// Sub-groups are this same object, so their End calls also count in Ends.
            /// </summary>
            public IProgressCallback CreateProgressGroup() { return this; }
            public bool IsAborting { get { return false; } }
            public void End() { Ends++; }
        }

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "boundary" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is captured before the test builds any connection, so Dispose can restore it.
        /// </summary>
        private readonly object _instance = typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        public Boundary2FeatureTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, _instance);
            // The deletion is recursive, so files a test writes, such as Bound.fdb, go with the
            // folder.
            Directory.Delete(_dir, true);
        }

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, with a connection to the host above (also
        // the shared one the export reads through) and a drillhole project whose collar table is
        // Collars.
        private FormBoundaryConverter NewForm(BoundaryHost host)
        {
            // This skips the form's own constructor. The next lines do its work without a running
            // host.
            FormBoundaryConverter form = (FormBoundaryConverter)FormatterServices.GetUninitializedObject(typeof(FormBoundaryConverter));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_loadedSuccessfully", true);
            // This creates the controls that the tests read by field name.
            Reflect.Call(form, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            // Anything the connection writes to its configuration folder lands in the temporary
            // folder and is deleted with it.
            Reflect.Set(mapInfo, "_strConfigDir", _dir);
            Reflect.Set(form, "_mapInfo", mapInfo);
            // Only the collar table's name is set. The export asks the host about "Collars"
            // through it.
            MapInfoDrillholeProject project = (MapInfoDrillholeProject)FormatterServices.GetUninitializedObject(typeof(MapInfoDrillholeProject));
            DrillholeTable collars = (DrillholeTable)FormatterServices.GetUninitializedObject(typeof(DrillholeTable));
            collars.Name = "Collars";
            project.DrillholeCollarTable = collars;
            Reflect.Set(form, "_drillholeProject", project);
            return form;
        }



        // Runs an action while closing each message box it shows; returns their texts.
        private FormBoundaryConverter.ExportSettings Settings(params string[] tables)
        {
            // Builds settings that export the named tables into Bound.fdb in the temporary folder.
            // Each call gets a fresh Progress, so Ends counts one export only.
            FormBoundaryConverter.ExportSettings settings = new FormBoundaryConverter.ExportSettings();
            settings.FeatureDatabaseFilename = Path.Combine(_dir, "Bound.fdb");
            settings.FeatureSetName = "Boundaries";
            settings.ProgressCallback = new Progress();
            settings.Files.AddRange(tables);
            return settings;
        }

        [Fact]
        public void Export_SetsUpAFeatureDatabaseInTheCollarsCoordinates_ThenReadsEachBoundaryTableThroughTheTabReader()
        {
            BoundaryHost host = new BoundaryHost();
            host.Tables.Add(new[] { "Collars", Path.Combine(_dir, "Collars.tab"), "Hole_ID" });
            host.Tables.Add(new[] { "Gold_XS1", Path.Combine(_dir, "Gold_XS1.tab"), "Feature_Code" });
            FormBoundaryConverter form = NewForm(host);
            MapInfoDrillholeProject project = Reflect.Get<MapInfoDrillholeProject>(form, "_drillholeProject");
            project.Name = "Pit";
            // The project's connection and folder are needed once the export reaches the boundary
            // tables.
            Reflect.Set(project, "_connection", new MapInfoConnection());
            Reflect.Set(project, "_projectPath", _dir);
            FeaturesServer features = new FeaturesServer(typeof(Features));
            FeaturesServer application = new FeaturesServer(typeof(PAApplicationOLD));
            FormBoundaryConverter.ExportSettings settings = Settings("Gold_XS1");
            bool result = true;

            // The boundary tables are read through MITABtoMFALlib.dll, which isn't here: the
            // export reports that in a message and fails.
            List<string> messages = Dialogs.Answered(() => result = form.ExportBoundariesFile(settings, "", (PAApplicationOLD)application.GetTransparentProxy(), (Features)features.GetTransparentProxy()));

            // The coordinate system is the Collars answer to TableInfo 29. The type is named
            // Bound, as in Bound.fdb. The ids 1, 2 and 3 come from FeaturesServer. Gold_XS1's one
            // column is followed by TableName.
            Assert.Equal(new[]
            {
                "CreateFeatureDatabase(\"" + settings.FeatureDatabaseFilename + "\", 0)",
                "SetCoordSystem(1, \"CoordSys Earth Projection 8, 104, \"m\", 117, 0, 0.9996, 500000, 10000000\")",
                "CreateFeatureSet(\"Boundaries\", 1, 0)",
                "CreateFeatureType(\"Bound\", 1, 2, -1)",
                "AddField(\"Feature_Code\", 10, 64, 1, 2, 3)",
                "AddField(\"TableName\", 10, 64, 1, 2, 3)",
            }, features.Calls);
            Assert.Contains("GetMetaData$(Gold_XS1, \"\\Discover\\xsects\\name\")", host.Log);
            Assert.StartsWith("Error exporting the boundaries: MITABtoMFALlib.dll", Assert.Single(messages));
            Assert.False(result);
            // The 3D application is never called when reading a table fails.
            Assert.Empty(application.Calls);
            // End is still called exactly once when the export fails.
            Assert.Equal(1, ((Progress)settings.ProgressCallback).Ends);
        }

        [Fact]
        public void Export_StopsAtTheFirstStepTheFeatureServerRefuses()
        {
            BoundaryHost host = new BoundaryHost();
            host.Tables.Add(new[] { "Collars", Path.Combine(_dir, "Collars.tab"), "Hole_ID" });
            FormBoundaryConverter form = NewForm(host);
            FeaturesServer features = new FeaturesServer(typeof(Features)) { FailOn = "CreateFeatureType" };
            FeaturesServer application = new FeaturesServer(typeof(PAApplicationOLD));

            Assert.False(form.ExportBoundariesFile(Settings("Gold_XS1"), "", (PAApplicationOLD)application.GetTransparentProxy(), (Features)features.GetTransparentProxy()));
            // No call follows the refused step.
            Assert.Equal("CreateFeatureType", features.Calls.Last().Split('(')[0]);

            // With every step accepted and no table to read, the new feature type is displayed.
            features.FailOn = "";
            features.Calls.Clear();
            // With no tables, nothing is read between creating the type and displaying it.
            Assert.True(form.ExportBoundariesFile(Settings(), "", (PAApplicationOLD)application.GetTransparentProxy(), (Features)features.GetTransparentProxy()));
            // 7 is the current document from FeaturesServer, followed by the database, set and
            // type ids.
            Assert.Equal("DisplayFeatureType(7, 1, 2, 3)", features.Calls.Last());
        }

        [Fact]
        public void WithoutThe3DApplication_TheExportReportsItAndFails()
        {
            FormBoundaryConverter form = NewForm(new BoundaryHost());
            FormBoundaryConverter.ExportSettings settings = Settings("Gold_XS1");
            bool result = true;

            Assert.Equal("Error exporting the boundaries: The COM server PA.InterfaceFeaturesCOM is not registered", Assert.Single(Dialogs.Answered(() => result = form.ExportBoundaries(settings))));
            Assert.False(result);
            // The progress is ended once even when the export fails before it starts.
            Assert.Equal(1, ((Progress)settings.ProgressCallback).Ends);
        }

        [Fact]
        public void SelectingBoundaries_NamesTheOutputInTheProjectFolder_AndOffersOneFilePerFieldOfThem()
        {
            BoundaryHost host = new BoundaryHost();
            host.Tables.Add(new[] { "Gold_XS1", Path.Combine(_dir, "xs", "Gold_XS1.tab"), "Feature_Code", "Lith" });
            host.Tables.Add(new[] { "Gold_XS2", Path.Combine(_dir, "xs", "Gold_XS2.tab"), "Lith", "Zone" });
            FormBoundaryConverter form = NewForm(host);
            ListBox boundaries = Reflect.Get<ListBox>(form, "listBoxBoundaries");
            boundaries.Items.AddRange(new object[] { "Gold_XS1", "Gold_XS2" });

            // With an empty project folder, the output goes in the folder of the selected table.
            boundaries.SetSelected(0, true);
            Assert.Equal(Path.Combine(_dir, "xs", "Boundaries.fdb"), Reflect.Get<TextBox>(form, "outputFileText").Text);

            // The project folder is given with a trailing separator, and the output name is still
            // joined correctly.
            host.ProjectPath = Path.Combine(_dir, "project") + Path.DirectorySeparatorChar;
            boundaries.SetSelected(1, true);
            Assert.Equal(Path.Combine(_dir, "project", "Boundaries.fdb"), Reflect.Get<TextBox>(form, "outputFileText").Text);
            // Each column of the selected tables is offered once, in first-seen order, so Lith
            // appears once although both tables have it.
            Assert.Equal(new[] { "Single file", "One file per value of Feature_Code", "One file per value of Lith", "One file per value of Zone" },
                Reflect.Get<ComboBox>(form, "comboBoxOutputOptions").Items.Cast<string>());
            // This runs parallel to the combo items. The empty entry stands for the single file.
            Assert.Equal(new[] { "", "Feature_Code", "Lith", "Zone" }, Reflect.Get<string[]>(form, "_fieldSplit"));
        }

        [Fact]
        public void TheOutput_GetsTheFdbExtension_AndOkNeedsABoundaryAndAFile()
        {
            FormBoundaryConverter form = NewForm(new BoundaryHost());
            TextBox output = Reflect.Get<TextBox>(form, "outputFileText");
            Button select = Reflect.Get<Button>(form, "outputFileSelectBtn");
            System.ComponentModel.CancelEventArgs cancel = new System.ComponentModel.CancelEventArgs();
            MethodInfo validating = typeof(FormBoundaryConverter).GetMethod("outputFileText_Validating", BindingFlags.Instance | BindingFlags.NonPublic);

            // The existing file is what raises the overwrite warning.
            File.WriteAllText(Path.Combine(_dir, "Bound.fdb"), "");
            // No extension is given, so validation appends .fdb.
            output.Text = Path.Combine(_dir, "Bound");
            validating.Invoke(form, new object[] { output, cancel });
            Assert.Equal(Path.Combine(_dir, "Bound.fdb"), output.Text);
            Assert.Equal("The file exists and will be overwritten.", Reflect.Get<ErrorProvider>(form, "_warningProvider").GetError(select));

            // With no boundary selected and no output, OK sets both errors.
            output.Text = "";
            Reflect.Call(form, "okBtn_Click");
            Assert.Equal("Select at least one boundary table.", Reflect.Get<ErrorProvider>(form, "_errorProvider").GetError(Reflect.Get<ListBox>(form, "listBoxBoundaries")));
            Assert.Equal("Choose an output feature database.", Reflect.Get<ErrorProvider>(form, "_errorProvider").GetError(select));
        }
    }
}
