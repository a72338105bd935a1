using System;
using System.IO;
using System.Linq;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Xunit;

namespace Galrono.Tests.GalronoIO
{
    public class DrillholeProjectTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, which
        /// Dispose deletes.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "dh" + Guid.NewGuid().ToString("N"));

        public DrillholeProjectTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>
        /// This subclass adds nothing; it only builds the base manager over a given store.
        /// </summary>
        private class Manager : DrillholeProjectManager
        {
            public Manager(DataStore dataStore) : base(dataStore) { }
        }

        [Fact]
        public void TableUsagesRoundTripThroughTheCodesOfTheProjectsTable()
        {
            foreach (DrillholeTable.TableUsage usage in new[] { DrillholeTable.TableUsage.DrillholeCollar, DrillholeTable.TableUsage.DrillholeSurvey,
                DrillholeTable.TableUsage.Assay, DrillholeTable.TableUsage.Topography, DrillholeTable.TableUsage.GeologyPlan,
                DrillholeTable.TableUsage.Surface, DrillholeTable.TableUsage.CosteanCollar, DrillholeTable.TableUsage.CosteanSurvey })
                Assert.Equal(usage, MapInfoDrillholeProject.MapInfoTypeToTableUsage(MapInfoDrillholeProject.TableUsageToMapInfoType(usage)));
            // CosteanSurvey is stored as -2 in the projects table.
            Assert.Equal(-2, MapInfoDrillholeProject.TableUsageToMapInfoType(DrillholeTable.TableUsage.CosteanSurvey));
            // An unknown code falls back to DrillholeCollar.
            Assert.Equal(DrillholeTable.TableUsage.DrillholeCollar, MapInfoDrillholeProject.MapInfoTypeToTableUsage(99));
            // The units are the quoted token. A clause with none answers "m".
            Assert.Equal("ft", MapInfoDrillholeProject.GetCoordSysUnits("CoordSys Earth Projection 8, 104, \"ft\", 117, 0"));
            Assert.Equal("m", MapInfoDrillholeProject.GetCoordSysUnits("CoordSys NonEarth Units"));
        }

        [Fact]
        public void CollarFieldsAreGuessedFromColumnNamesThenFromLeftoverColumns()
        {
            System.Data.DataTable table = new System.Data.DataTable("Collars");
            foreach (string column in new[] { "Hole_ID", "East", "N", "RL", "Azi", "Dip", "EOH" })
                table.Columns.Add(column);
            // The store's connection is a TableHost, so column names come straight from this
            // DataTable.
            DataStore store = new DataStore(new TableHostFactory { Table = table });
            store.Connect("DRILLHOLE");
            string holeID = null, easting = null, northing = null, elevation = null, azimuth = null, dip = null, depth = null;

            new Manager(store).GuessDrillholeCollarFields("Collars", ref holeID, ref easting, ref northing, ref elevation, ref azimuth, ref dip, ref depth);

            // Neither Azi nor EOH is recognised by name. Azimuth stays empty, and depth takes the
            // first unclaimed column, Azi.
            Assert.Equal(new[] { "Hole_ID", "East", "N", "RL", "", "Dip", "Azi" }, new[] { holeID, easting, northing, elevation, azimuth, dip, depth });
        }

        [Fact]
        public void SectionsAreTheTraceTablesThatCarryTheirSectionName()
        {
            string sub = Directory.CreateDirectory(Path.Combine(_dir, "S200")).FullName;
            File.WriteAllText(Path.Combine(_dir, "S100D.tab"), "!table\n!version 300\nbegin_metadata\n\"\\Discover\\xsects\\name\" = \"S100\"\nend_metadata\n");
            // This one sits in a subfolder and has no version line, yet it is still found.
            File.WriteAllText(Path.Combine(sub, "S200D.tab"), "!table\nbegin_metadata\n\"\\Discover\\xsects\\name\" = \"S200\"\nend_metadata\n");
            // This has no section-name metadata, so it is not a section.
            File.WriteAllText(Path.Combine(_dir, "HoleD.tab"), "!table\n!version 300\n");

            Assert.Equal(new[] { "S100", "S200" }, MapInfoDrillholeSectionManager.SectionNames(_dir).OrderBy(s => s));
            // A missing folder gives an empty list, not an exception.
            Assert.Empty(MapInfoDrillholeSectionManager.SectionNames(Path.Combine(_dir, "missing")));
        }
    }
}
