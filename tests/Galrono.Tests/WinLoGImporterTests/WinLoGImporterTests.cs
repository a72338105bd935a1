using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using WinLoGImporter;
using Galrono.Windows.Forms;
using Xunit;

namespace Galrono.Tests.WinLoGImporterTests
{
    public class WinLoGImporterTests
    {
        // A WinLoG-like database: collars, surveys (inclination 0 up to 90 down) and a lithology
        // table with one depth field; the hole id field's name has a space.
        private static SqlCeConnection MakeDatabase()
        {
            // A new file name on each call keeps tests from sharing a database.
            string cs = "Data Source=" + Path.Combine(Path.GetTempPath(), "winlog" + Guid.NewGuid().ToString("N") + ".sdf");
            using (SqlCeEngine engine = new SqlCeEngine(cs)) engine.CreateDatabase();
            SqlCeConnection connection = new SqlCeConnection(cs);
            connection.Open();
            foreach (string sql in new[] {
                "CREATE TABLE Collar ([Hole ID] NVARCHAR(20), East FLOAT, North FLOAT, RL FLOAT, Depth FLOAT)",
                "INSERT INTO Collar VALUES ('H1', 1, 2, 3, 50)",
                "INSERT INTO Collar VALUES ('H2', 4, 5, 6, 40)",
                "CREATE TABLE Survey ([Hole ID] NVARCHAR(20), Depth FLOAT, Incl FLOAT, Azi FLOAT)",
                "INSERT INTO Survey VALUES ('H1', 0, 30, 90)",
                "INSERT INTO Survey VALUES ('H2', 10, 0, 0)",
                "CREATE TABLE Lithology ([Hole ID] NVARCHAR(20), Depth FLOAT, Rock NVARCHAR(10))",
                "INSERT INTO Lithology VALUES ('H1', 5, 'BIF')" })
            {
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
            // Returned closed; OpenDatabase, or a caller adding tables, opens it again.
            connection.Close();
            return connection;
        }

        private static FormWinLoG NewForm()
        {
            FormWinLoG form = (FormWinLoG)FormatterServices.GetUninitializedObject(typeof(FormWinLoG));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            // Set before InitializeComponent, because the skipped constructor is what would make
            // it.
            Reflect.Set(form, "_tableFields", new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>());
            Reflect.Call(form, "InitializeComponent");
            return form;
        }

        private static void Choose(FormWinLoG form, string combo, string item)
        {
            ((ComboBox)Reflect.Get(form, combo)).SelectedItem = item;
        }

        [Fact]
        public void WithASpacedHoleId_SurveysAreTurnedToDipsWithATopRow_AndTheDownholeTableGetsAnEndDepth()
        {
            FormWinLoG form = NewForm();
            Assert.True((bool)Reflect.Call(form, "OpenDatabase", MakeDatabase()));
            Choose(form, "collarTableCombo", "Collar");
            Choose(form, "xCombo", "East");
            Choose(form, "yCombo", "North");
            Choose(form, "zCombo", "RL");
            Choose(form, "lengthCombo", "Depth");
            Choose(form, "surveyTableCombo", "Survey");
            Choose(form, "depthCombo", "Depth");
            Choose(form, "inclinationCombo", "Incl");
            Choose(form, "azimuthCombo", "Azi");
            DataGridView grid = (DataGridView)Reflect.Get(form, "downholeGrid");
            // Column 0 marks a table for import; row 2 is Survey.
            grid.Rows[2].Cells[0].Value = true;
            // A table already used for surveys is refused as a downhole table.
            Assert.Equal("Invalid downhole table 'Survey' as it is defined as a survey table.", Reflect.Call(form, "CheckMapping"));
            grid.Rows[2].Cells[0].Value = false;
            grid.Rows[1].Cells[0].Value = true;
            // Lithology has a single depth field, so it is mapped as both the start and the end
            // depth.
            grid.Rows[1].Cells[3].Value = grid.Rows[1].Cells[4].Value = "Depth";
            Assert.Null(Reflect.Call(form, "CheckMapping"));

            object importer = Reflect.Call(form, "CreateImporter");
            DataTable collar = (DataTable)Reflect.Call(importer, "LoadTable", "Collar", "SELECT * FROM Collar");
            DataTable survey = (DataTable)Reflect.Call(importer, "LoadTable", "Survey", "SELECT * FROM Survey");
            // Inclination, 0 up to 90 down, becomes dip as 90 minus it: H1's 30 gives 60, and H2's
            // 0 gives 90.
            Reflect.Call(importer, "ProcessWinLoGSurvey", collar, survey);
            // H1's survey starts at 0, but H2's starts at 10, so a top row at depth 0 is added for
            // H2.
            Assert.Equal(3, survey.Rows.Count);
            Assert.Equal(new object[] { 60.0, 90.0 }, new[] { survey.Rows[0]["Incl"], survey.Rows[1]["Incl"] });
            // The spaced field "Hole ID" is read back as Hole_ID.
            Assert.Equal(new object[] { "H2", 0.0, 90.0 }, new[] { survey.Rows[2]["Hole_ID"], survey.Rows[2]["Depth"], survey.Rows[2]["Incl"] });

            // Wrapped in an array so the single argument is passed as it is to the reflective
            // call.
            object[] args = { ((Array)importer.GetType().GetProperty("DownholeTables").GetValue(importer)).GetValue(0) };
            string fields = (string)Reflect.Call(importer, "CommaSeperatedFieldNames", args);
            DataTable lithology = (DataTable)Reflect.Call(importer, "LoadTable", "Lithology", "SELECT " + fields + " FROM Lithology");
            Assert.Equal("Lithology", Reflect.Get(args[0], "Table"));
            // With one field mapped as both ends, Depth_End equals the row's Depth, 5.
            Assert.Equal(5.0, lithology.Rows[0]["Depth_End"]);
            Assert.Equal("BIF", lithology.Rows[0]["Rock"]);
            form.Dispose();
        }

        [Fact]
        public void ACollarTableWithASpacedName_IsReadAndGoesOnToBeWritten()
        {
            FormWinLoG form = NewForm();
            SqlCeConnection database = MakeDatabase();
            // Reopened to add a table whose name has a space, then closed again before
            // OpenDatabase.
            database.Open();
            // The brackets are needed because the table name has a space.
            foreach (string sql in new[] { "CREATE TABLE [Collar Data] (Hole NVARCHAR(20), East FLOAT, North FLOAT)", "INSERT INTO [Collar Data] VALUES ('H1', 1, 2)" })
            {
                DbCommand command = database.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
            database.Close();
            Assert.True((bool)Reflect.Call(form, "OpenDatabase", database));
            Choose(form, "collarTableCombo", "Collar Data");
            ((TextBox)Reflect.Get(form, "outputEdit")).Text = Path.Combine(Path.GetTempPath(), "winlog" + Guid.NewGuid().ToString("N"));
            // The connection is this thread's, with no host behind it.
            MIConnection mapInfo = Hosts.WithoutHost();
            Reflect.Set(form, "_mapInfo", mapInfo);
            object importer = Reflect.Call(form, "CreateImporter");

            // The collar is read and prepared; writing the table file then needs the native tab
            // library, absent here.
            Exception e = Record.Exception(() => Reflect.Call(importer, "ImportWinLog", new object[] { null }));
            // The reflective call wraps the failure, so the real exception is the inner one.
            Assert.IsType<DllNotFoundException>(e.InnerException);
            // A failure in SaveDataTableAs shows the collar was read and prepared before writing
            // began.
            Assert.Contains("SaveDataTableAs", e.InnerException.StackTrace);
            form.Dispose();
        }

        [Fact]
        public void WithoutASurvey_ACollarWithItsOwnDipColumn_IsMadeVertical()
        {
            // The array holds one null, so null is passed as the constructor's argument, not as
            // the argument list.
            object importer = Activator.CreateInstance(typeof(FormWinLoG).Assembly.GetType("WinLoGImporter.WinLoGImporter"), new object[] { null });
            DataTable collar = new DataTable("Collar");
            collar.Columns.Add("Hole_ID", typeof(string));
            collar.Columns.Add("Dip", typeof(double));
            collar.Rows.Add("H1", 60.0);
            // With no survey, the collar's Dip of 60 becomes 90, and an Azimuth column of 0 is
            // added.
            Reflect.Call(importer, "ProcessWinLoGCollar", collar, "");
            Assert.Equal(new object[] { 0.0, 90.0 }, new[] { collar.Rows[0]["Azimuth"], collar.Rows[0]["Dip"] });
        }
    }
}
