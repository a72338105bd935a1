using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using gINTImporter;
using Galrono.Windows.Forms;
using Xunit;

namespace Galrono.Tests.gINTImporterTests
{
    public class GintImporterTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        // A gINT-like database: a collar table (the name the form picks first) and a sample
        // table with one depth field, of several types.
        private static SqlCeConnection MakeDatabase()
        {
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
            connection.Close();
            return connection;
        }

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, without the host; reading a database needs none.
        private static FormgINT NewForm()
        {
            FormgINT form = (FormgINT)FormatterServices.GetUninitializedObject(typeof(FormgINT));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Set(form, "_tableFields", new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>());
            Call(form, "InitializeComponent");
            return form;
        }

        private static object Get(object target, string name)
        {
            return target.GetType().GetField(name, Any).GetValue(target);
        }

        private static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, Any).SetValue(target, value);
        }

        private static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, Any).Invoke(target, args);
        }

        private static object Property(object target, string name)
        {
            return target.GetType().GetProperty(name).GetValue(target);
        }

        [Fact]
        public void TheDatabasesTablesAreOfferedAndTheChosenMappingGoesToTheImporter()
        {
            FormgINT form = NewForm();
            Assert.True((bool)Call(form, "OpenDatabase", MakeDatabase()));
            Assert.Equal("LOCATION_TYPE", ((ComboBox)Get(form, "collarTableCombo")).SelectedItem);
            Assert.Equal("EASTING", ((ComboBox)Get(form, "xCombo")).SelectedItem);
            Assert.Equal("DIP", ((ComboBox)Get(form, "inclinationCombo")).SelectedItem);
            Assert.Equal("(none)", ((ComboBox)Get(form, "azimuthCombo")).SelectedItem);
            ((ComboBox)Get(form, "azimuthCombo")).SelectedItem = "HOLE AZI";

            DataGridView grid = (DataGridView)Get(form, "downholeGrid");
            foreach (DataGridViewRow row in grid.Rows)
                row.Cells[0].Value = true;
            Assert.Equal("Invalid downhole table 'LOCATION_TYPE' as it is defined as a collar table.", Call(form, "CheckMapping"));
            grid.Rows[0].Cells[0].Value = false;
            Assert.Null(Call(form, "CheckMapping"));

            object importer = Call(form, "CreateImporter");
            Assert.Equal("EASTING", Property(importer, "CollarX"));
            Assert.Equal("HOLE_AZI", Property(importer, "SurveyAzimuth"));
            Array tables = (Array)Property(importer, "DownholeTables");
            object samples = Assert.Single(tables);
            Assert.Equal("Samples", Get(samples, "Table"));
            Assert.Equal("LOCATION_ID", Get(samples, "HoleID"));
            Assert.Equal("FROM_DEPTH", Get(samples, "EndDepth"));
            form.Dispose();
        }

        [Fact]
        public void ASampleTableGetsAnEndDepthAndSplitsByType_AndCollarBearingsAndDipsAreFilled()
        {
            FormgINT form = NewForm();
            Call(form, "OpenDatabase", MakeDatabase());
            ((DataGridView)Get(form, "downholeGrid")).Rows[1].Cells[0].Value = true;
            object importer = Call(form, "CreateImporter");
            object[] args = { ((Array)Property(importer, "DownholeTables")).GetValue(0) };

            string fields = (string)Call(importer, "CommaSeperatedFieldNames", args);
            Assert.Equal("FROM_DEPTH_End", Get(args[0], "EndDepth"));
            DataTable samples = (DataTable)Call(importer, "LoadTable", "Samples", "SELECT " + fields + " FROM [Samples]");
            Call(importer, "FixDataTableColumnNames", samples);
            Assert.Equal(new[] { "LOCATION_ID", "FROM_DEPTH", "FROM_DEPTH_End", "Type", "Au_ppm" },
                Array.ConvertAll(new ArrayList(samples.Columns).ToArray(), c => ((DataColumn)c).ColumnName));
            Assert.Equal(2.0, samples.Rows[1]["FROM_DEPTH_End"]);
            string[] types = (string[])Call(importer, "LoadTableDistinct", "Samples", "Type");
            Array.Sort(types);
            Assert.Equal(new[] { "CORE", "SPT" }, types);

            DataTable collar = (DataTable)Call(importer, "LoadTable", "LOCATION_TYPE", "SELECT * FROM [LOCATION_TYPE]");
            Call(importer, "ProcessgINTCollar", collar, "HOLE AZI", "DIP");
            Assert.Equal(new object[] { 210.0, 45.0 }, new[] { collar.Rows[0]["HOLE AZI"], collar.Rows[1]["HOLE AZI"] });
            Assert.Equal(new object[] { -90.0, -60.0 }, new[] { collar.Rows[0]["DIP"], collar.Rows[1]["DIP"] });
            form.Dispose();
        }
    }
}
