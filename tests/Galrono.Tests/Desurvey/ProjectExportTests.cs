using System.IO;
using System.Linq;
using Galrono.Drillholes.Desurvey.Project;
using Galrono.IO.Drillholes;
using Galrono.IO.Zip;
using Galrono.Tests.GalronoIO;
using Xunit;

namespace Galrono.Tests.DesurveyTests
{
    public class ProjectExportTests
    {
        /// <summary>A saved project "Gold" with a collar table, its preview and section lines, opened from its setup file.</summary>
        private static MapInfoDrillholeProject Gold(ProjectHost host, string folder)
        {
            var saved = new MapInfoDrillholeProject { Name = "Gold", ProjectPath = folder };
            saved.DrillholeCollarTable = new DrillholeTable(saved, "Collars",
                host.Table(folder, "Collars", new[] { "HoleID:1", "East" }, ProjectHost.Key(MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.X), 2)),
                DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
            saved.SaveMetadata();
            host.Table(folder, "SectionLines_Gold", new[] { "SectionName:1" });
            File.WriteAllText(Path.Combine(folder, "Gold.preview.png"), "png");
            return new MapInfoDrillholeProject(host.Store, "Gold", Path.Combine(folder, "Gold.setup.xml"));
        }

        [Fact]
        public void AZippedExportImportsAsANewProjectBesideItsOwnFiles()
        {
            using (var host = new ProjectHost())
            {
                string source = Path.Combine(host.Directory, "src"), target = Path.Combine(host.Directory, "out"), unpacked = Path.Combine(host.Directory, "in");
                var export = new MapInfoProjectExportEngine(host.MapInfo) { ZipProject = true };

                Assert.True(export.Export(Gold(host, source), target, "Exp", null), export.LastError);

                Assert.Equal(new[] { Path.Combine(target, "Exp.zip") }, Directory.GetFileSystemEntries(target));
                Assert.Equal(new[] { "out", "src" }, Directory.GetDirectories(host.Directory).Select(Path.GetFileName).OrderBy(n => n));
                using (ZipFile zip = ZipFile.Read(Path.Combine(target, "Exp.zip")))
                    zip.ExtractAll(unpacked, true);
                Assert.Equal(new[] { "Collars.dat", "Collars.tab", "Exp.preview.png", "Exp.setup.xml", "SectionLines_Exp.dat", "SectionLines_Exp.tab" },
                    Directory.GetFiles(unpacked).Select(Path.GetFileName).OrderBy(n => n));
                // The setup file names the tables by file name alone.
                Assert.Contains("<Path>Collars.tab</Path>", File.ReadAllText(Path.Combine(unpacked, "Exp.setup.xml")));

                var import = new MapInfoProjectImportEngine(host.MapInfo);
                MapInfoDrillholeProject project = import.Import(new MapInfoDrillholeProjectManager(host.Store), unpacked, "Exp.setup.xml", "Copper", null);

                Assert.Equal("Copper", project.Name);
                Assert.Equal(Path.Combine(unpacked, "Collars.tab"), project.DrillholeCollarTable.Path);
                Assert.Equal("East", project[DrillholeCollarFields.X]);
                Assert.True(File.Exists(Path.Combine(unpacked, "Copper.preview.png")));
                Assert.True(File.Exists(Path.Combine(unpacked, "SectionLines_Copper.tab")));
                Assert.True(File.Exists(Path.Combine(unpacked, "Copper.setup.xml")));
                Assert.Contains(host.Commands, c => c.StartsWith("INSERT INTO xs_projects") && c.Contains("\"Copper\"") && c.Contains(project.DrillholeCollarTable.Path));
            }
        }

        [Fact]
        public void NothingIsExportedBelowAMissingFolderOrImportedWithoutItsSetupFile()
        {
            using (var host = new ProjectHost())
            {
                MapInfoDrillholeProject project = Gold(host, Path.Combine(host.Directory, "src"));
                Assert.False(new MapInfoProjectExportEngine(host.MapInfo).Export(project, Path.Combine(host.Directory, "a", "b"), "Exp", null));
                Assert.False(Directory.Exists(Path.Combine(host.Directory, "a")));

                string target = Path.Combine(host.Directory, "out");
                Assert.True(new MapInfoProjectExportEngine(host.MapInfo).Export(project, target, "Exp", null));
                Assert.True(File.Exists(Path.Combine(target, "Exp.setup.xml")));
                Assert.Null(new MapInfoProjectImportEngine(host.MapInfo).Import(new MapInfoDrillholeProjectManager(host.Store), target, "Other.setup.xml", "Copper", null));
            }
        }
    }
}
