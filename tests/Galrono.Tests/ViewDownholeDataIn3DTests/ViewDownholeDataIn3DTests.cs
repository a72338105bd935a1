/*
 * Tests the form that turns a downhole table into a 3D point table. The form is built without its
 * constructor and wired by reflection to ProjectHost, which records commands and answers the
 * DrillPath global with the test's folder. It is also wired to a Project with fixed hole lists and
 * a cache seeded with assay rows. Assay tables are read from the cache, filtered to the project's
 * holes and renamed by the saved metadata, while other tables are committed through the host.
 * MIConnection's static instance is saved before each test and put back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono.Drillholes.Desurvey;
using Galrono.IO.Drillholes;
using Galrono.Tests.DesurveyTests;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using ViewDownholeDataIn3D;
using Xunit;

namespace Galrono.Tests.ViewDownholeDataIn3DTests
{
    public class ViewDownholeDataIn3DTests : IDisposable
    {
        // Plays the host's part: the drillhole project's folder is the test's folder; it records
        // the commands it is sent.
        private class ProjectHost : DMapInfo, DMBApplications, DMapBasicApplication, DMBGlobals, DMBGlobal
        {
            /// <summary>
            /// Every command given to Do, in order.
            /// </summary>
            public List<string> Commands = new List<string>();
            public string Folder;
            private string _global;

            public string Eval(string expression) { return ""; }
            public void Do(string command) { Commands.Add(command); }
            public object MBApplications { get { return this; } }
            public object MBGlobals { get { return this; } }
            /// <summary>
            /// Item remembers the requested global's name; Value then answers DrillPath with Folder
            /// and gives the empty string for any other global.
            /// </summary>
            public object Item(object index)
            {
                _global = index as string;
                return this;
            }
            public string Value { get { return _global == "DrillPath" ? Folder : ""; } set { } }
        }

        // The project's holes H1 and O'Brien and trench T1, with the assay table "Assays" and the
        // test's cache (made without its constructor, which asks the host).
        private class Project : MapInfoDrillholeProject
        {
            public string Cache;
            /// <summary>
            /// One hole name holds an apostrophe, so it has to survive the collar filter and the
            /// quoting around it.
            /// </summary>
            public override string[] CollarList() { return new[] { "H1", "O'Brien" }; }
            public override string[] CosteanCollarList() { return new[] { "T1" }; }
            public override string CachePath { get { return Cache; } }
            public override DrillholeTable[] AssayTables { get { return new[] { new DrillholeTable(this, "Assays", "Assays.TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.Assay) }; } }
        }

        /// <summary>
        /// MIConnection keeps a static _instance; it is read when the test class is built and
        /// written back in Dispose, so whatever a test leaves there is reset.
        /// </summary>
        private static readonly FieldInfo Instance = typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
        private readonly object _savedInstance = Instance.GetValue(null);
        private readonly DesurveyCache _cache = new DesurveyCache();
        private readonly ProjectHost _host = new ProjectHost();
        private readonly ViewDownholeDataIn3DForm _form;

        public ViewDownholeDataIn3DTests()
        {
            _host.Folder = _cache.Directory;
            // X9 is in neither of the project's lists and must be left out of the rows the form
            // reads.
            _cache.Assays("Assays", new object[] { "H1", 0.0, 10.0 }, new object[] { "O'Brien", 0.0, 5.0 },
                new object[] { "T1", 2.0, 4.0 }, new object[] { "X9", 0.0, 1.0 });
            // The metadata maps the cache columns CollarID_DB and FromDepth_DB to the original
            // names HOLE and FROM, which the renamed rows must show.
            DbMetadata.SaveStandardMetadata(_cache.Connection, "Assays", "/data/Assays.TAB", "Assays",
                new Dictionary<string, string> { { "CollarID_DB", "HOLE" }, { "FromDepth_DB", "FROM" } }, null);
            _cache.Connection.Close();

            // The form's constructor connects to the host, so it is built as the constructor does,
            // with a connection to the host above.
            _form = (ViewDownholeDataIn3DForm)FormatterServices.GetUninitializedObject(typeof(ViewDownholeDataIn3DForm));
            // The base UtilityForm constructor runs on the uninitialized object, so the base form
            // is set up before InitializeComponent creates the controls.
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(_form, null);
            Reflect.Call(_form, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", _host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(_form, "_mapInfo", mapInfo);
            // The cache path points at the file that DesurveyCache made in its folder.
            Reflect.Set(_form, "_drillholeProject", new Project { Cache = Path.Combine(_cache.Directory, "cache.sdf") });
            // As the form's Load does once it has the project: lists the downhole tables.
            Reflect.Call(_form, "LoadDownholeTableList");
        }

        public void Dispose()
        {
            // The form goes first, then the cache, and last the static connection instance is
            // restored.
            _form.Dispose();
            _cache.Dispose();
            Instance.SetValue(null, _savedInstance);
        }

        [Fact]
        public void AssayRows_OfTheProjectsHolesAreReadFromTheCacheUnderTheirOriginalNames_ThenWrittenAsATable()
        {
            string output = Path.Combine(_cache.Directory, "Assays_Mid3D.tab");
            // The table writer is the native MITABtoMFALlib.dll, which is not here: the job reads the
            // cache and renames the columns, and stops there.
            var e = Assert.Throws<TargetInvocationException>(() => Reflect.Call(_form, "DoViewDownholeDataIn3D", "Assays", Position("Midpoint"), output));
            Assert.IsType<DllNotFoundException>(e.InnerException);
            Assert.Contains("MITABtoMFALlib", e.InnerException.Message);

            // The rows it hands on: the project's drillholes and trenches only, columns renamed.
            using (DbConnection connection = Galrono.IO.SqlCompact.SqlCompact.CreateDbConnection(Galrono.IO.SqlCompact.SqlCompact.DefaultConnectionString(Path.Combine(_cache.Directory, "cache.sdf"))))
            {
                connection.Open();
                DataTable rows = new DataTable();
                using (DbCommand command = connection.CreateCommand())
                {
                    // CollarIDsWhereCase returns the WHERE text that the form appends to limit the
                    // rows to the project's collars.
                    command.CommandText = "SELECT * FROM Assays" + Reflect.Call(_form, "CollarIDsWhereCase");
                    using (DbDataReader reader = command.ExecuteReader())
                        rows.Load(reader);
                }
                // Renaming returns the hole ID column's new name, HOLE.
                Assert.Equal("HOLE", Reflect.Call(_form, "SetupOutputFieldsFromTable", rows, connection, "Assays"));
                // Sorted by HOLE: X9 is gone and the apostrophe name is kept.
                Assert.Equal(new object[] { "H1", "O'Brien", "T1" }, Array.ConvertAll(rows.Select("", "HOLE"), r => r["HOLE"]));
                // O''Brien doubles the quote as DataTable filter syntax needs; ToDepth_DB has no
                // metadata entry, so it keeps its cache name.
                Assert.Equal(5.0, rows.Select("HOLE = 'O''Brien'")[0]["ToDepth_DB"]);
                Assert.True(rows.Columns.Contains("FROM"));
            }
        }

        [Fact]
        public void OtherTables_AreCopiedAsTheyAreByTheHost()
        {
            string output = Path.Combine(_cache.Directory, "Geology_Mid3D.tab");
            // Geology is not the project's assay table, so nothing is read from the cache and the
            // host is asked to commit it under the output path.
            Assert.Equal(true, Reflect.Call(_form, "DoViewDownholeDataIn3D", "Geology", Position("Midpoint"), output));
            Assert.Contains(string.Format("Commit Table Geology As \"{0}\"", output), _host.Commands);
        }

        // The chosen position names the output table and the columns the 3D header points at.
        [Theory]
        [InlineData("radioButtonTop", "From")]
        [InlineData("radioButtonMidpoint", "Mid")]
        [InlineData("radioButtonBottom", "To")]
        public void PointPosition_NamesTheOutputAndTheHeadersCoordinateColumns(string radio, string name)
        {
            RadioButton button = (RadioButton)Reflect.Get(_form, radio);
            // The button is unchecked first, so that setting Checked to true raises CheckedChanged
            // even when this button was already selected.
            button.Checked = false;
            button.Checked = true;
            string output = ((TextBox)Reflect.Get(_form, "outputFileEdit")).Text;
            Assert.Equal(Path.Combine(_cache.Directory, "Assays_" + name + "3D.tab"), output);

            Reflect.Call(_form, "CreateEhfFile", output, Reflect.Call(_form, "GetPointPosition"), "HOLE");

            string[] ehf = File.ReadAllLines(Path.Combine(_cache.Directory, "Assays_" + name + "3D.ehf"));
            // The header entries at indices 2 to 4 hold X, Y and Z prefixed by From, Mid or To,
            // and index 7 names the hole column passed in.
            Assert.Equal(string.Format("\tX = \"{0}X_DB_3D\"|\tY = \"{0}Y_DB_3D\"|\tZ = \"{0}Z_DB_3D\"", name), string.Join("|", ehf, 2, 3));
            Assert.Equal("\tLine = \"HOLE\"", ehf[7]);
        }

        [Fact]
        public void ChosenOutputFile_SurvivesTheListReloadOnActivation()
        {
            TextBox outputFile = (TextBox)Reflect.Get(_form, "outputFileEdit");
            string chosen = Path.Combine(_cache.Directory, "MyAssays.tab");
            outputFile.Text = chosen;
            // As the form's Activated does when the save dialog closes: the table list is rebuilt.
            Reflect.Call(_form, "LoadDownholeTableList");
            Assert.Equal(chosen, outputFile.Text);
        }

        private static object Position(string name)
        {
            // PointPosition is a non-public nested enum, so its values are parsed by name through
            // reflection.
            return Enum.Parse(typeof(ViewDownholeDataIn3DForm).GetNestedType("PointPosition", BindingFlags.NonPublic), name);
        }
    }
}
