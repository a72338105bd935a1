using System;
using System.Data.Common;
using System.Globalization;
using System.Threading;
using Galrono.Core.Geometry;
using QueryFactory = Galrono.Drillholes.QueryFactory;
using Galrono.Drillholes.Desurvey;
using Xunit;

namespace Galrono.Tests.DesurveyTests
{
    public class ImportEngineTests
    {
        [Fact]
        public void StandardiseCompletesTheSurveysAndDesurveyStoresPositionsThatLaterDesurveysReadBack()
        {
            using (var cache = new DesurveyCache())
            using (DbCommand command = cache.Connection.CreateCommand())
            {
                // Dips are positive down and the collar has no dip or azimuth of its own.
                cache.Collars("Collar", new object[] { "H1", 100.0, 200.0, 50.0, DBNull.Value, DBNull.Value, 100.0 });
                cache.Surveys("Survey", new object[] { "H1", 40.0, 90.0, 90.0, DBNull.Value, DBNull.Value });
                cache.Assays("Assays", new object[] { "H1", 10.0, 30.0 });
                var project = new TestProject("Collars", "Surveys", "Assays") { IsNegativeDipDown = false };
                var engine = new ImportEngine(project)
                {
                    // Stand-ins for the database-specific writers, through the engine's own SQL.
                    SaveSurveyDesurveyResultsMethod = (c, table, collar, keys, points, lengths) =>
                    {
                        for (int i = 0; i < keys.Length; i++)
                        {
                            c.CommandText = QueryFactory.UpdateSurvey(keys[i], points[i].X, points[i].Y, points[i].Z, lengths[i]);
                            c.ExecuteNonQuery();
                        }
                    },
                    SaveAssayDesurveyResultsMethod = (c, collar, table, keys, from, to) =>
                    {
                        c.CommandText = QueryFactory.UpdateAssay(table, keys[0], from[0].X, from[0].Y, from[0].Z, to[0].X, to[0].Y, to[0].Z);
                        c.ExecuteNonQuery();
                    }
                };

                engine.Standardise(cache.Connection, null);
                command.CommandText = QueryFactory.CollarRecord("H1");
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(-90.0, (double)reader[QueryFactory.COLLAR_DIP_INDEX]);
                    Assert.Equal(90.0, (double)reader[QueryFactory.COLLAR_AZIMUTH_INDEX]);
                }
                Assert.Equal(0.0, DbUtilities.GetSurveyMinLength("H1", command));
                Assert.Equal(100.0, DbUtilities.GetSurveyMaxLength("H1", command));

                Assert.True(engine.DeSurvey(cache.Connection, null), engine.LastError);
                BoundingBox bounds = DbUtilities.GetCollarBounds(command, "H1");
                Assert.Equal(-50.0, bounds.Min.Z, 6);
                Assert.Equal(50.0, bounds.Max.Z, 6);
                command.CommandText = "SELECT FromZ_DB, ToZ_DB FROM Assays";
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(40.0, (double)reader[0], 6);
                    Assert.Equal(20.0, (double)reader[1], 6);
                }
                Assert.Equal("GetDrillholeSurveyCoords_DB",
                    DeSurveyEngine.ChooseDesurveyMethod(SurveyModes.Downhole, DownholeDesurveyMethods.MidPoint, project, command).Method.Name);
            }
        }

        [Fact]
        public void AMetadataNumberIsStoredAndReadBackWholeUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (var cache = new DesurveyCache())
                using (DbCommand command = cache.Connection.CreateCommand())
                {
                    Assert.True(DbMetadata.SaveMetadata(command, "Collar", "Depth_DB", "Scale", 12.5));
                    Assert.Equal(12.5, DbMetadata.GetMetadata(cache.Connection, "Collar", "Depth_DB", "Scale", 0.0));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AnImportIsNeededWhileAProjectTableIsMissingFromTheCache()
        {
            using (var cache = new DesurveyCache())
            {
                cache.Collars("Collar");
                Assert.False(new ImportEngine(new TestProject("Collars", null)).CheckIfImportedNeeded(cache.Connection));
                Assert.True(new ImportEngine(new TestProject("Collars", "Surveys")).CheckIfImportedNeeded(cache.Connection));
            }
        }
    }
}
