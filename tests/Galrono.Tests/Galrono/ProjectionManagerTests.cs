/*
 * Round-trips projection definitions through a temporary .prj file with ProjectionManager,
 * checking how a line's quoted description, its \p EPSG suffix and its numeric parameters become a
 * ProjectionInfo. Each test deletes its file in a finally block, so a failed assertion leaves
 * nothing behind.
 */
using System.IO;
using Galrono.Projections;
using Xunit;

namespace Galrono.Tests.Library
{
    public class ProjectionManagerTests
    {
        [Fact]
        public void MatchingProjectionsTakeTheEpsgCodeFromTheDescriptionSuffix()
        {
            string path = Path.Combine(Path.GetTempPath(), "galrono_test.prj");
            File.WriteAllLines(path, new[]
            {
                "\"--- Longitude / Latitude ---\"",
                "\"Longitude / Latitude (WGS 84)\\p4326\", 1, 104",
                "\"UTM Zone 50 (WGS 84)\\p32750\", 8, 104, 7, 117, 0, 0.9996, 500000, 10000000",
            });
            try
            {
                ProjectionInfo[] all = ProjectionManager.LoadProjections(path);
                // The search text is lower case yet matches the mixed-case description, and it is
                // compared without the \p32750 suffix.
                ProjectionInfo[] utm = ProjectionManager.LoadMatchingProjections(path, "utm zone 50 (wgs 84)");

                // Three lines give two projections, because the dashed header line is not loaded.
                Assert.Equal(2, all.Length);
                Assert.True(all[0].LatLong);
                ProjectionInfo match = Assert.Single(utm);
                // The digits after \p become the EPSG code and are cut from the description; the
                // remaining numbers form the CoordSys clause.
                Assert.Equal(32750, match.EPSG);
                Assert.Equal("UTM Zone 50 (WGS 84)", match.Description);
                Assert.StartsWith("CoordSys Earth Projection 8, 104", match.CoordSys);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SavedProjectionsKeepBracesInTheirDescription()
        {
            string path = Path.Combine(Path.GetTempPath(), "galrono_braces.prj");
            ProjectionInfo[] projections = { new ProjectionInfo("Local grid {site A}", new[] { "8", "104", "7", "117", "0", "0.9996", "500000", "0" }) };
            try
            {
                Assert.True(ProjectionManager.SaveProjections(path, projections));
                ProjectionInfo loaded = Assert.Single(ProjectionManager.LoadProjections(path));
                Assert.Equal("Local grid {site A}", loaded.Description);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
