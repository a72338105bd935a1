using System;
using System.Data.Common;
using System.IO;
using System.Reflection;
using CreateDrillholeCache;
using Galrono.Drillholes.Desurvey;
using Galrono.IO.Drillholes;
using Galrono.Tests.DesurveyTests;
using Xunit;

namespace Galrono.Tests.CreateDrillholeCacheTests
{
    public class CreateDrillholeCacheTests
    {
        /// <summary>A project of the test's tables whose cache is the test's database.</summary>
        private sealed class CacheProject : MapInfoDrillholeProject
        {
            private readonly string _cachePath;

            public CacheProject(string cachePath)
            {
                _cachePath = cachePath;
                DrillholeCollarTable = new DrillholeTable(this, "Collars", "Collars.TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
                DrillholeSurveyTable = new DrillholeTable(this, "Surveys", "Surveys.TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeSurvey);
                AssayTables = new[] { new DrillholeTable(this, "Assays", "Assays.TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.Assay) };
                this[DrillholeCollarFields.Length] = "Depth";
                this[DrillholeCollarFields.Dip] = "Dip";
                this[DrillholeCollarFields.Azimuth] = "Azimuth";
            }

            /// <summary>
            /// The import builds its cache at this path, the test's own database file.
            /// </summary>
            public override string CachePath { get { return _cachePath; } }
            /// <summary>
            /// The tables are set in the constructor, so nothing is loaded.
            /// </summary>
            protected override DrillholeTable LoadTable(DrillholeTable.TableUsage usage, int tableIndex) { return null; }
        }

        /// <summary>A host with no map objects, so the collar check reports each collar.</summary>
        private class NoHost : Interop.MapInfo.DMapInfo
        {
            /// <summary>
            /// Every expression evaluates to the empty string, so no collar finds a map object.
            /// </summary>
            public string Eval(string expression) { return ""; }
            public void Do(string command) { }
            public object MBApplications { get { return null; } }
        }

        private static DesurveyCache NewCache()
        {
            // The constructor makes another connection current: that one (Instance) gets the empty host.
            new MIConnection(false);
            MIConnection mapInfo = MIConnection.Instance;
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, new NoHost());
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, -2);
            var cache = new DesurveyCache();
            // Hole H1 is at x 100, y 200, RL 50, with no dip or azimuth and length 100. Fields
            // beyond the row's seven values are left out.
            cache.Collars("Collar", new object[] { "H1", 100.0, 200.0, 50.0, DBNull.Value, DBNull.Value, 100.0 });
            // The station at depth 40 has azimuth 90 and dip 90, with no segment length or order.
            cache.Surveys("Survey", new object[] { "H1", 40.0, 90.0, 90.0, DBNull.Value, DBNull.Value });
            cache.Assays("Assays", new object[] { "H1", 10.0, 30.0 });
            // The host import leaves each table keyed for the desurvey writers.
            foreach (string table in new[] { "Collar", "Survey", "Assays" })
                DbUtilities.CreateMainKey(cache.Connection, table);
            // Closed so the import can open the database file itself; it is reopened before the
            // query.
            cache.Connection.Close();
            return cache;
        }

        private static object Import(string method, params object[] args)
        {
            // The Import type is looked up by name, and its methods are called with a null target,
            // as static methods.
            MethodInfo m = typeof(FormCreateCache).Assembly.GetType("CreateDrillholeCache.Import").GetMethod(method);
            object result = m.Invoke(null, args);
            return result;
        }

        [Fact]
        public void ThePrevalidatedCacheIsStandardisedDesurveyedAndValidated()
        {
            using (var cache = NewCache())
            {
                var project = new CacheProject(Path.Combine(cache.Directory, "cache.sdf"));
                // As the program's form passes them: -prevalidated with desurvey, its progress bar.
                object[] args = { null, true, true, project, new Galrono.Windows.Forms.ProgressBar(), null };
                Assert.True((bool)Import("ImportDrillholeProject", args), (string)args[5]);
                cache.Connection.Open();
                using (DbCommand command = cache.Connection.CreateCommand())
                {
                    command.CommandText = "SELECT FromZ_DB, ToZ_DB FROM Assays";
                    using (var reader = command.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        // With the collar at RL 50 and the hole going straight down, from 10 gives
                        // 50 - 10 = 40 and to 30 gives 50 - 30 = 20.
                        Assert.Equal(40.0, (double)reader[0], 6);
                        Assert.Equal(20.0, (double)reader[1], 6);
                    }
                }
                // The collar has no point on the host's map, so the project needs validating.
                Assert.Equal(CacheReturnCode.REQUIRES_VALIDATION, Import("ValidateImport", null, cache.Connection, project));
            }
        }

        [Fact]
        public void AReadOnlyCacheIsNotRebuilt()
        {
            using (var cache = NewCache())
            {
                string path = Path.Combine(cache.Directory, "cache.sdf");
                // Cleared again at the end so Dispose can delete the directory.
                File.SetAttributes(path, FileAttributes.ReadOnly);
                object[] args = { null, true, false, new CacheProject(path), new Galrono.Windows.Forms.ProgressBar(), null };
                Assert.False((bool)Import("ImportDrillholeProject", args));
                // The refusal message names the read-only file.
                Assert.Equal(string.Format("The cache file {0} is read-only.", path), args[5]);
                File.SetAttributes(path, FileAttributes.Normal);
            }
        }
    }
}
