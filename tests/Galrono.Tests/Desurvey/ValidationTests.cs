/*
 * Checks the drillhole validation engine against small in-memory caches. Each test fills collar,
 * survey and assay tables through DesurveyCache and switches on a few rules on a ValidationEngine.
 * It then runs ValidateDrillholes and inspects the typed errors: their collar, table, rows and fix
 * offers. Every test first creates an MIConnection without a host, because errors reach the host
 * through the current connection. The last test instead installs a connection whose host answers
 * metadata queries, and puts the shared instance back afterwards. Each run is expected to return
 * false with errors found, and tests that read LastError expect it empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Galrono.IO.Drillholes;
using Galrono.Drillholes.Desurvey.Validation;
using Xunit;

namespace Galrono.Tests.DesurveyTests
{
    public class ValidationTests
    {
        [Fact]
        public void EachBrokenRuleIsReportedAndOnlyTheFixableOnesOfferAFix()
        {
            // The errors reach the host through the current connection, here one with no host.
            var mapInfo = new MIConnection(false);
            using (var cache = new DesurveyCache())
            {
                // The collar rows are read by the asserts below as name, X, Y, Z, dip, azimuth and
                // length: H2's dip of -95 is out of range and H3's name stands twice.
                cache.Collars("Collar",
                    new object[] { "H1", 0.0, 0.0, 0.0, -60.0, 90.0, 50.0 },
                    new object[] { "H2", 20.0, 20.0, 0.0, -95.0, 90.0, 30.0 },
                    new object[] { "H3", 40.0, 40.0, 0.0, -60.0, 90.0, 30.0 },
                    new object[] { "H3", 60.0, 60.0, 0.0, -60.0, 90.0, 30.0 });
                // H1's last survey, at depth 60, lies 10 past its collar length of 50; that
                // difference is the number the EOH fix texts use.
                cache.Surveys("Survey",
                    new object[] { "H1", 0.0, 90.0, -60.0, DBNull.Value, 0.0 },
                    new object[] { "H1", 60.0, 90.0, -60.0, DBNull.Value, 1.0 },
                    new object[] { "H2", 0.0, 90.0, -60.0, DBNull.Value, 0.0 });
                // The assay rows are hole, from and to. H1 has a 2 m gap between 10 and 12, over
                // the 0.5 allowed, then 18 to 25 overlapping 12 to 20. H2 runs backwards from 5 to
                // 3.
                cache.Assays("Assays",
                    new object[] { "H1", 0.0, 10.0 }, new object[] { "H1", 12.0, 20.0 }, new object[] { "H1", 18.0, 25.0 },
                    new object[] { "H2", 5.0, 3.0 });
                // Each flag switched on here matches one planted fault, giving six expected
                // errors: the duplicate H3, H2's dip, H1's end of hole, H1's gap and overlap, and
                // H2's reversed interval.
                var engine = new ValidationEngine(cache.Connection, new TestProject("Collars", "Surveys", "Assays"))
                {
                    CollarDuplicatesNames = true, SurveyDipRange = true, SurveyCollarEOHMismatch = true,
                    AssayOverlappingSampleIntervals = true, AssaySampleIntervalGaps = true, AssaySampleIntervalMaxGap = 0.5
                };

                Assert.False(engine.ValidateDrillholes(null));
                IValidationError[] errors = engine.ValidationErrors;
                // Errors are picked by exact runtime type and collar name, so a subclass of the
                // asked type is not matched.
                Func<Type, string, IValidationError[]> of = (type, collar) => errors.Where(e => e.GetType() == type && e.Collar == collar).ToArray();

                Assert.Single(of(typeof(ValidationErrorDuplicateCollar), "H3"));
                Assert.Equal("Collars", of(typeof(ValidationErrorFieldOutsideRange), "H2").Single().Table);
                var eoh = of(typeof(ValidationErrorEOHLongerThanCollar), "H1").Single();
                // The EOH error is 10 past the collar; its fix is offered against 20 but not
                // against 5.
                Assert.True(eoh.CanFix(20.0));
                Assert.False(eoh.CanFix(5.0));
                // The texts say what the code fills in: the difference, and no field name.
                Assert.Equal("Adjust value by 10 (mark as suspect)", eoh.FixDescription(20.0));
                Assert.Equal("Leave unchanged (10 past the collar length)", eoh.FixDescription(5.0));
                Assert.Equal("Dip must be between -90 and 90, azimuth between 0 and 360.", of(typeof(ValidationErrorFieldOutsideRange), "H2").Single().Name);
                // Rows are zero-based positions in the assay table: the gap lies between rows 0
                // and 1, and the overlap between rows 1 and 2.
                Assert.Equal(new[] { 0, 1 }, of(typeof(ValidationErrorSampleGap), "H1").Single().Rows);
                Assert.Equal(new[] { 1, 2 }, of(typeof(ValidationErrorOverlappingSample), "H1").Single().Rows);
                // A single reversed interval can be flipped; the neighbouring overlap, gap and
                // duplicate are reported only.
                var reversed = of(typeof(ValidationErrorOverlappingSample), "H2").Single();
                Assert.True(reversed.CanFix(0));
                Assert.False(of(typeof(ValidationErrorOverlappingSample), "H1").Single().CanFix(0));
                // Six errors in all, so the enabled checks report nothing beyond the ones asserted
                // above.
                Assert.Equal(6, errors.Length);

                // The fixes write to the host's tables; with no host nothing is marked fixed.
                Assert.False(engine.AutoFixErrors(mapInfo, 20.0, new[] { eoh, reversed }, null));
                Assert.DoesNotContain(errors, e => e.Fixed);
            }
        }

        [Fact]
        public void ASurveyWithNoDipIsPassedOverByTheDipSignCheckAndTheRestAreStillChecked()
        {
            // The errors reach the host through the current connection, here one with no host.
            new MIConnection(false);
            using (var cache = new DesurveyCache())
            {
                cache.Collars("Collar", new object[] { "H1", 0.0, 0.0, 0.0, -60.0, 90.0, 50.0 });
                // The first survey has no dip. The second dips +60 against the collar's -60, so
                // only row 1 is reported as a sign mismatch.
                cache.Surveys("Survey",
                    new object[] { "H1", 0.0, 90.0, DBNull.Value, DBNull.Value, 0.0 },
                    new object[] { "H1", 20.0, 90.0, 60.0, DBNull.Value, 1.0 });
                var engine = new ValidationEngine(cache.Connection, new TestProject("Collars", "Surveys")) { SurveyDipSignMismatch = true };

                Assert.False(engine.ValidateDrillholes(null));
                // LastError stays empty, so the missing dip did not stop the run.
                Assert.Equal("", engine.LastError);
                Assert.Equal(new[] { 1 }, engine.ValidationErrors.OfType<ValidationErrorDipSign>().Single().Rows);
            }
        }

        [Fact]
        public void ACollarWithNoXIsReportedAsNullAndPassedOverByThePointAndLocationChecks()
        {
            new MIConnection(false);
            using (var cache = new DesurveyCache())
            {
                // H1 has no X, while H2 and H3 share the point (10, 10, 0).
                cache.Collars("Collar", new object[] { "H1", DBNull.Value, 0.0, 0.0, -60.0, 90.0, 50.0 },
                    new object[] { "H2", 10.0, 10.0, 0.0, -60.0, 90.0, 50.0 }, new object[] { "H3", 10.0, 10.0, 0.0, -60.0, 90.0, 50.0 });
                var engine = new ValidationEngine(cache.Connection, new TestProject("Collars", null))
                {
                    CollarValid = true, CollarInvalidPoints = true, CollarDuplicateLocations = true
                };

                Assert.False(engine.ValidateDrillholes(null));
                Assert.Equal("", engine.LastError);
                // The null X is reported once, at row 0, and the shared location names rows 1 and
                // 2.
                Assert.Equal(new[] { 0 }, engine.ValidationErrors.OfType<ValidationErrorFieldNull>().Single().Rows);
                Assert.Equal(new[] { 1, 2 }, engine.ValidationErrors.OfType<ValidationErrorDuplicateCollarLocation>().Single().Rows);
            }
        }

        [Fact]
        public void ACollarWithNoLengthIsReportedAsNullAndPassedOverByTheEOHCheck()
        {
            new MIConnection(false);
            using (var cache = new DesurveyCache())
            {
                // H1 has no length. H2's survey at 40 passes its length of 30, so only H2 gets an
                // EOH error while H1 gets a null-field error.
                cache.Collars("Collar", new object[] { "H1", 0.0, 0.0, 0.0, -60.0, 90.0, DBNull.Value },
                    new object[] { "H2", 10.0, 10.0, 0.0, -60.0, 90.0, 30.0 });
                cache.Surveys("Survey", new object[] { "H1", 40.0, 90.0, -60.0, DBNull.Value, 0.0 },
                    new object[] { "H2", 40.0, 90.0, -60.0, DBNull.Value, 0.0 });
                var engine = new ValidationEngine(cache.Connection, new TestProject("Collars", "Surveys")) { CollarValid = true, SurveyCollarEOHMismatch = true };

                Assert.False(engine.ValidateDrillholes(null));
                Assert.Equal("", engine.LastError);
                Assert.Equal("H1", engine.ValidationErrors.OfType<ValidationErrorFieldNull>().Single().Collar);
                Assert.Equal("H2", engine.ValidationErrors.OfType<ValidationErrorEOHLongerThanCollar>().Single().Collar);
            }
        }

        [Fact]
        public void AnAzimuthChangeAcrossNorthIsTakenTheShortWayRound()
        {
            new MIConnection(false);
            using (var cache = new DesurveyCache())
            {
                cache.Collars("Collar", new object[] { "H1", 0.0, 0.0, 0.0, -60.0, 350.0, 50.0 });
                // The change from 355 to 5 is 10 degrees through north, under the 20 threshold.
                // The change from 5 to 45 is 40, so only rows 1 and 2 are reported.
                cache.Surveys("Survey", new object[] { "H1", 0.0, 355.0, -60.0, DBNull.Value, 0.0 },
                    new object[] { "H1", 20.0, 5.0, -60.0, DBNull.Value, 1.0 }, new object[] { "H1", 40.0, 45.0, -60.0, DBNull.Value, 2.0 });
                var engine = new ValidationEngine(cache.Connection, new TestProject("Collars", "Surveys")) { SurveyLargeAzimuthChanges = true, SurveyAzimuthThresholdDeg = 20 };

                Assert.False(engine.ValidateDrillholes(null));
                Assert.Equal(new[] { 1, 2 }, engine.ValidationErrors.OfType<ValidationErrorLargeAzimuthChange>().Single().Rows);
            }
        }

        /// <summary>Plays the host's part for table metadata: the values the test gives each table and key.</summary>
        private class MetadataHost : Interop.MapInfo.DMapInfo
        {
            /// <summary>
            /// Keys are the table name followed directly by the metadata key, joined the same way
            /// Eval joins them.
            /// </summary>
            public readonly Dictionary<string, string> Metadata = new Dictionary<string, string>();

            public string Eval(string expression)
            {
                // Captures the table and the quoted key of a GetMetaData$ call. Any other
                // expression, or a pair with no entry, reads as an empty string.
                Match m = Regex.Match(expression, "^GetMetaData\\$\\((.+), \"(.+)\"\\)$");
                string value;
                return m.Success && Metadata.TryGetValue(m.Groups[1].Value + m.Groups[2].Value, out value) ? value : "";
            }

            /// <summary>
            /// Commands are ignored; only metadata reads matter to this host.
            /// </summary>
            public void Do(string command) { }
            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void ACollarNameThatStandsTwiceIsReportedAndValidationGoesOnToTheAssays()
        {
            // The shared connection is swapped for one backed by MetadataHost and restored in the
            // finally block, so later tests see the old instance.
            FieldInfo instance = Reflect.Static(typeof(MIConnection), "_instance");
            object saved = instance.GetValue(null);
            var host = new MetadataHost();
            // The host answers "1" for the Assays table's hole-ID metadata key, and every other
            // metadata query reads empty.
            host.Metadata["Assays" + MapInfoDrillholeProject.MetaDataKey(AssayFields.HoleID)] = "1";
            var mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            instance.SetValue(null, mapInfo);
            try
            {
                using (var cache = new DesurveyCache())
                {
                    cache.Collars("Collar", new object[] { "H1", 0.0, 0.0, 0.0, -60.0, 90.0, 50.0 }, new object[] { "H1", 10.0, 10.0, 0.0, -60.0, 90.0, 50.0 });
                    // H9 has assays but no collar; its error lists only row 1, the first of its
                    // two rows.
                    cache.Assays("Assays", new object[] { "H1", 0.0, 10.0 }, new object[] { "H9", 0.0, 10.0 }, new object[] { "H9", 10.0, 20.0 });
                    var engine = new ValidationEngine(cache.Connection, new TestProject("Collars", null, "Assays"))
                    {
                        CollarDuplicatesNames = true, AssayCollarNameMismatch = true
                    };

                    Assert.False(engine.ValidateDrillholes(null));
                    Assert.Equal("", engine.LastError);
                    IValidationError[] errors = engine.ValidationErrors;
                    // Both H1 rows are reported, and the run still goes on to compare the assays
                    // with the collars.
                    Assert.Equal(new[] { 0, 1 }, errors.OfType<ValidationErrorDuplicateCollar>().Single(e => e.Collar == "H1").Rows);
                    Assert.Equal(new[] { 1 }, errors.OfType<ValidationErrorCollarAdded>().Single(e => e.Collar == "H9").Rows);
                }
            }
            finally
            {
                instance.SetValue(null, saved);
            }
        }
    }
}
