using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DrillholeValidation;
using Galrono.Drillholes.Desurvey.Validation;
using Galrono.Tests.DesurveyTests;
using Xunit;

namespace Galrono.Tests.DrillholeValidationTests
{
    /// <summary>
    /// Each test builds a fresh connection with no host because the code under test goes through
    /// the current connection.
    /// </summary>
    public class DrillholeValidationTests
    {
        [Fact]
        public void Arguments_NameTheProjectAndAskForTheImport()
        {
            // The form connects through the current connection, here one with no host.
            new MIConnection(false);
            // "-project" takes the following argument as its value, while "-triggerImport" is a
            // bare flag.
            FormProjectValidation form = Program.CreateForm(new[] { "-project", "Gold Creek", "-triggerImport" });
            Assert.Equal("Gold Creek", form.ProjectName);
            Assert.True(form.TriggerImport);

            // Without the flag, TriggerImport stays false.
            form = Program.CreateForm(new[] { "-project", "Gold Creek" });
            Assert.False(form.TriggerImport);
        }

        [Fact]
        public void ValidationErrors_AreWrittenToTheProjectReport()
        {
            new MIConnection(false);
            using (var cache = new DesurveyCache())
            {
                // H1 appears twice, which the duplicate check catches. H2's -95 lies outside the
                // -90 to 90 dip range, which the range check catches.
                cache.Collars("Collar",
                    new object[] { "H1", 0.0, 0.0, 0.0, -60.0, 90.0, 50.0 },
                    new object[] { "H1", 20.0, 20.0, 0.0, -60.0, 90.0, 30.0 },
                    new object[] { "H2", 40.0, 40.0, 0.0, -95.0, 90.0, 30.0 });
                cache.Surveys("Survey", new object[] { "H1", 0.0, 90.0, -60.0, DBNull.Value, 0.0 });
                cache.Assays("Assays");
                var engine = new ValidationEngine(cache.Connection, new TestProject("Collars", "Surveys", "Assays"))
                {
                    CollarDuplicatesNames = true, SurveyDipRange = true
                };
                // False means the run found errors.
                Assert.False(engine.ValidateDrillholes(null));
                IValidationError[] errors = engine.ValidationErrors;

                // The report is started afresh when the wizard opens, then each run appends its errors.
                string file = Path.Combine(cache.Directory, "Gold Creek_Validation_Errors.csv");
                // With false, the file is rewritten to hold only the header.
                Assert.True(Utilities.SaveErrors(null, 1.0, file, false));
                Assert.True(Utilities.SaveErrors(errors, 1.0, file, true));
                string[] lines = File.ReadAllLines(file);
                Assert.Equal("Error,Table,Collar,Rows,Fix", lines[0]);
                // The file holds the header and one line per error. The two H1 rows give a single
                // duplicate error.
                Assert.Equal(3, lines.Length);
                Assert.StartsWith("Duplicated collar(s) detected.,Collars,H1,", lines[1]);
                // A value holding a comma is quoted.
                Assert.StartsWith("\"Dip must be between -90 and 90, azimuth between 0 and 360.\",Collars,H2,", lines[2]);

                Assert.True(Utilities.SaveErrors(null, 1.0, file, false));
                Assert.Single(File.ReadAllLines(file));
                // A folder that does not exist makes SaveErrors return false.
                Assert.False(Utilities.SaveErrors(errors, 1.0, Path.Combine(cache.Directory, "missing", "x.csv"), false));
            }
        }

        [Fact]
        public void NewErrorsLackingTheChosenType_AreShownUnfiltered()
        {
            new MIConnection(false);
            var report = new FilteredErrorReport();
            report.Errors = new IValidationError[] { new ValidationErrorDuplicateCollar("Collars", "H1") };
            // Index 1 picks a specific error type, which the duplicate error matches.
            Reflect.Get<System.Windows.Forms.ComboBox>(report, "comboBoxErrorTypes").SelectedIndex = 1;

            // Replacing the errors with a list that lacks the chosen type must not leave the old
            // filtered rows behind.
            report.Errors = new IValidationError[0];

            Assert.Empty(report.FilteredErrors);
        }

        /// <summary>Plays the host's part for table metadata: each hole-ID field is the table's first column.</summary>
        private class MetadataHost : Interop.MapInfo.DMapInfo
        {
            public string Eval(string expression) { return expression.StartsWith("GetMetaData$(") ? "0" : ""; }
            public void Do(string command) { }
            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void ARepeatedCollarLeavesHolesWithoutACollarReported_WithTheDuplicateCheckOff()
        {
            // The engine uses the shared connection, so the test swaps in its own connection and
            // restores the saved one in finally.
            FieldInfo instance = Reflect.Static(typeof(MIConnection), "_instance");
            object saved = instance.GetValue(null);
            var mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", new MetadataHost());
            // Recording a thread sends Eval to the host object set above rather than through the
            // dialogs DLL.
            Reflect.Set(mapInfo, "_threadID", -2);
            instance.SetValue(null, mapInfo);
            try
            {
                using (var cache = new DesurveyCache())
                {
                    // A3 is repeated, but the duplicate check is off. GHOST has only surveys, and
                    // NOHOLE has only assays.
                    cache.Collars("Collar", new object[] { "A3", 0.0, 0.0, 0.0, -60.0, 90.0, 50.0 }, new object[] { "A3", 10.0, 10.0, 0.0, -60.0, 90.0, 40.0 });
                    cache.Surveys("Survey", new object[] { "A3", 0.0, 90.0, -60.0, DBNull.Value, 0.0 }, new object[] { "GHOST", 0.0, 90.0, -60.0, DBNull.Value, 0.0 });
                    cache.Assays("Assays", new object[] { "A3", 0.0, 10.0 }, new object[] { "NOHOLE", 0.0, 10.0 });
                    var engine = new ValidationEngine(cache.Connection, new TestProject("Collars", "Surveys", "Assays"))
                    {
                        SurveyCollarEOHMismatch = true, SurveyCollarNameMismatch = true, AssayCollarNameMismatch = true
                    };

                    Assert.False(engine.ValidateDrillholes(null));
                    // An empty LastError shows that the repeated collar did not break the run.
                    Assert.Equal("", engine.LastError);
                    // Only the holes without a collar are reported, with the survey check ahead of
                    // the assay check.
                    Assert.Equal(new[] { "GHOST", "NOHOLE" }, engine.ValidationErrors.Select(e => e.Collar));
                }
            }
            finally
            {
                instance.SetValue(null, saved);
            }
        }
    }
}
