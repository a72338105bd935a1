/*
 * Tests the gINT import form and its importer on a small SQL Server Compact database made for each
 * test. The form is built without its constructor, so no host is needed, and given an empty field
 * map before it opens the database. The tests check which tables and fields it preselects, the
 * mapping check and the importer it builds. They also check the importer's steps: end depths for
 * sample tables, column name fixes, distinct types, and filling collar bearings and dips. The last
 * test runs a whole import up to writing the table.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using gINTImporter;
using Galrono.Windows.Forms;
using Xunit;

namespace Galrono.Tests.gINTImporterTests
{
    public class GintImporterTests
    {
        // A gINT-like database: a collar table (the name the form picks first) and a sample
        // table with one depth field, of several types.
        private static SqlCeConnection MakeDatabase()
        {
            // A fresh file name on each call keeps the tests from sharing a database.
            string cs = "Data Source=" + Path.Combine(Path.GetTempPath(), "gint" + Guid.NewGuid().ToString("N") + ".sdf");
            using (SqlCeEngine engine = new SqlCeEngine(cs)) engine.CreateDatabase();
            SqlCeConnection connection = new SqlCeConnection(cs);
            connection.Open();
            foreach (string sql in new[] {
                "CREATE TABLE LOCATION_TYPE (LOCATION_ID NVARCHAR(20), EASTING FLOAT, NORTHING FLOAT, ELEVATION FLOAT, TOTAL_DEPTH FLOAT, DIP FLOAT, [HOLE AZI] NVARCHAR(8))",
                "INSERT INTO LOCATION_TYPE VALUES ('BH1', 500000, 7000000, 100, 30, NULL, 'S30W')",
                "INSERT INTO LOCATION_TYPE VALUES ('BH2', 500010, 7000010, 101, 20, -60, '45')",
                "CREATE TABLE Samples (LOCATION_ID NVARCHAR(20), FROM_DEPTH FLOAT, Type NVARCHAR(10), [Au-ppm] FLOAT)",
                "INSERT INTO Samples VALUES ('BH1', 1, 'CORE', 0.5)",
                "INSERT INTO Samples VALUES ('BH1', 2, 'SPT', 0.7)",
                "INSERT INTO Samples VALUES ('BH2', 1, 'CORE', 1.5)" })
            {
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
            // The connection is closed before it is returned, so OpenDatabase is handed a closed
            // connection.
            connection.Close();
            return connection;
        }

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, without the host; reading a database needs none.
        private static FormgINT NewForm()
        {
            FormgINT form = (FormgINT)FormatterServices.GetUninitializedObject(typeof(FormgINT));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            // GetUninitializedObject leaves this field null, so an empty map is set before
            // anything reads it.
            Reflect.Set(form, "_tableFields", new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>());
            Reflect.Call(form, "InitializeComponent");
            return form;
        }

        [Fact]
        public void TheDatabasesTablesAreOfferedAndTheChosenMappingGoesToTheImporter()
        {
            FormgINT form = NewForm();
            Assert.True((bool)Reflect.Call(form, "OpenDatabase", MakeDatabase()));
            Assert.Equal("LOCATION_TYPE", ((ComboBox)Reflect.Get(form, "collarTableCombo")).SelectedItem);
            Assert.Equal("EASTING", ((ComboBox)Reflect.Get(form, "xCombo")).SelectedItem);
            Assert.Equal("DIP", ((ComboBox)Reflect.Get(form, "inclinationCombo")).SelectedItem);
            Assert.Equal("(none)", ((ComboBox)Reflect.Get(form, "azimuthCombo")).SelectedItem);
            ((ComboBox)Reflect.Get(form, "azimuthCombo")).SelectedItem = "HOLE AZI";

            DataGridView grid = (DataGridView)Reflect.Get(form, "downholeGrid");
            foreach (DataGridViewRow row in grid.Rows)
                row.Cells[0].Value = true;
            // Ticking every row includes the collar table as a downhole table, which CheckMapping
            // rejects; unticking row 0, LOCATION_TYPE, clears the error, and it then returns null.
            Assert.Equal("Invalid downhole table 'LOCATION_TYPE' as it is defined as a collar table.", Reflect.Call(form, "CheckMapping"));
            grid.Rows[0].Cells[0].Value = false;
            Assert.Null(Reflect.Call(form, "CheckMapping"));

            object importer = Reflect.Call(form, "CreateImporter");
            Assert.Equal("EASTING", Reflect.Property(importer, "CollarX"));
            // The spaced field name HOLE AZI reaches the importer as HOLE_AZI.
            Assert.Equal("HOLE_AZI", Reflect.Property(importer, "SurveyAzimuth"));
            Array tables = (Array)Reflect.Property(importer, "DownholeTables");
            object samples = Assert.Single(tables);
            Assert.Equal("Samples", Reflect.Get(samples, "Table"));
            Assert.Equal("LOCATION_ID", Reflect.Get(samples, "HoleID"));
            // At this point the sample table's end depth is its only depth field, FROM_DEPTH.
            Assert.Equal("FROM_DEPTH", Reflect.Get(samples, "EndDepth"));
            form.Dispose();
        }

        [Fact]
        public void ASampleTableGetsAnEndDepthAndSplitsByType_AndCollarBearingsAndDipsAreFilled()
        {
            FormgINT form = NewForm();
            Reflect.Call(form, "OpenDatabase", MakeDatabase());
            ((DataGridView)Reflect.Get(form, "downholeGrid")).Rows[1].Cells[0].Value = true;
            object importer = Reflect.Call(form, "CreateImporter");
            object[] args = { ((Array)Reflect.Property(importer, "DownholeTables")).GetValue(0) };

            // Building the field list changes the table's EndDepth to FROM_DEPTH_End, a column
            // that then appears in the query's result.
            string fields = (string)Reflect.Call(importer, "CommaSeperatedFieldNames", args);
            Assert.Equal("FROM_DEPTH_End", Reflect.Get(args[0], "EndDepth"));
            DataTable samples = (DataTable)Reflect.Call(importer, "LoadTable", "Samples", "SELECT " + fields + " FROM [Samples]");
            Reflect.Call(importer, "FixDataTableColumnNames", samples);
            // FixDataTableColumnNames turns Au-ppm into Au_ppm and leaves the other names as they
            // are.
            Assert.Equal(new[] { "LOCATION_ID", "FROM_DEPTH", "FROM_DEPTH_End", "Type", "Au_ppm" },
                Array.ConvertAll(new ArrayList(samples.Columns).ToArray(), c => ((DataColumn)c).ColumnName));
            // The second sample, BH1 at depth 2, has the end depth 2.0.
            Assert.Equal(2.0, samples.Rows[1]["FROM_DEPTH_End"]);
            string[] types = (string[])Reflect.Call(importer, "LoadTableDistinct", "Samples", "Type");
            // The types are sorted, so the assertion does not depend on the order in which the
            // distinct values come back.
            Array.Sort(types);
            Assert.Equal(new[] { "CORE", "SPT" }, types);

            DataTable collar = (DataTable)Reflect.Call(importer, "LoadTable", "LOCATION_TYPE", "SELECT * FROM [LOCATION_TYPE]");
            // BH1's S30W becomes 210 (south at 180 plus 30 toward west) and its missing dip
            // becomes -90; BH2's 45 and -60 are read back as doubles.
            Reflect.Call(importer, "ProcessgINTCollar", collar, "HOLE AZI", "DIP");
            Assert.Equal(new object[] { 210.0, 45.0 }, new[] { collar.Rows[0]["HOLE AZI"], collar.Rows[1]["HOLE AZI"] });
            Assert.Equal(new object[] { -90.0, -60.0 }, new[] { collar.Rows[0]["DIP"], collar.Rows[1]["DIP"] });
            form.Dispose();
        }

        [Fact]
        public void WithNoDipFieldChosen_ACollarsOwnDipColumnIsFilledRatherThanAddedTwice()
        {
            FormgINT form = NewForm();
            Reflect.Call(form, "OpenDatabase", MakeDatabase());
            object importer = Reflect.Call(form, "CreateImporter");
            DataTable collar = new DataTable();
            collar.Columns.Add("LOCATION_ID", typeof(string));
            collar.Columns.Add("Dip", typeof(double));
            // No dip field is chosen and Dip is DBNull; the collar's own Dip column must be filled
            // with -90 instead of a second Dip column being added.
            collar.Rows.Add("BH1", DBNull.Value);

            Reflect.Call(importer, "ProcessgINTCollar", collar, "(none)", "(none)");
            Assert.Equal(-90.0, collar.Rows[0]["Dip"]);
            form.Dispose();
        }

        [Fact]
        public void AnImportWithASpacedAzimuthField_PreparesTheCollarAndGoesOnToWriteIt()
        {
            FormgINT form = NewForm();
            Reflect.Call(form, "OpenDatabase", MakeDatabase());
            ((ComboBox)Reflect.Get(form, "azimuthCombo")).SelectedItem = "HOLE AZI";
            ((TextBox)Reflect.Get(form, "outputEdit")).Text = Path.Combine(Path.GetTempPath(), "gint" + Guid.NewGuid().ToString("N"));
            // The connection is this thread's, with no host behind it: the host's answers are empty.
            MIConnection mapInfo = Hosts.WithoutHost();
            // NewForm never set the form's connection, so it is set here before CreateImporter.
            Reflect.Set(form, "_mapInfo", mapInfo);
            object importer = Reflect.Call(form, "CreateImporter");

            // The collar's bearings and dips are prepared; writing the table file then needs the
            // native tab library, absent here.
            Exception e = Record.Exception(() => Reflect.Call(importer, "ImportgINT", new object[] { null }));
            Assert.IsType<DllNotFoundException>(e.InnerException);
            Assert.Contains("SaveDataTableAs", e.InnerException.StackTrace);
            form.Dispose();
        }
    }
}
