/*
 * Saves a MapInfoDrillholeProject's setup file and reopens it, checking which tables, column
 * roles, units and paths come back. Tables are made through ProjectHost.Table with ProjectHost.Key
 * entries that tie a MetaDataKey role to a 1-based column. The reopened project's indexers return
 * the column name for a role. Saving writes <Name>.setup.xml into ProjectPath, and the reopening
 * constructor takes the host's store, the name and that file's path.
 */
using System.IO;
using System.Linq;
using Galrono.IO.Drillholes;
using Xunit;

namespace Galrono.Tests.GalronoIO
{
    public class ProjectSetupFileTests
    {
        private static string Collars(ProjectHost host, string folder)
        {
            // Roles point at columns by number: HoleID at 1, X at 2 and Length at 5. The reopened
            // project therefore reads HoleID, East and Depth, while North and RL get no role.
            return host.Table(folder, "Collars", new[] { "HoleID:1", "East", "North", "RL", "Depth" },
                ProjectHost.Key(MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.HoleID), 1),
                ProjectHost.Key(MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.X), 2),
                ProjectHost.Key(MapInfoDrillholeProject.MetaDataKey(DrillholeCollarFields.Length), 5));
        }

        [Fact]
        public void SavedSetupFileReopensTheProjectWithItsTablesRolesAndDescription()
        {
            using (var host = new ProjectHost())
            {
                string collars = Collars(host, host.Directory);
                string assays = host.Table(host.Directory, "Assays", new[] { "Hole:1", "From", "To", "Au" },
                    ProjectHost.Key(MapInfoDrillholeProject.MetaDataKey(AssayFields.HoleID), 1),
                    ProjectHost.Key(MapInfoDrillholeProject.MetaDataKey(AssayFields.From), 2),
                    ProjectHost.Key(MapInfoDrillholeProject.MetaDataKey(AssayFields.To), 3));
                // The coordinate system carries the ft unit that the reopened project's MapUnits
                // is expected to report.
                host.CoordSys = "CoordSys Earth Projection 8, 104, \"ft\", 117";
                // Depth units are kept as table metadata under the Collars table's name.
                host.Metadata["Collars|" + MapInfoDrillholeProject.MetaDataKey(MapInfoDrillholeProject.MetadataKeys.DrillholeCollarDepthUnits)] = "ft";
                // The description holds a non-ASCII letter, so the file's declared iso-8859-1
                // encoding is exercised on the way back.
                var saved = new MapInfoDrillholeProject { Name = "Gold", ProjectPath = host.Directory, Description = "Zone Ä", IsNegativeDipDown = true };
                saved.DrillholeCollarTable = new DrillholeTable(saved, "Collars", collars, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
                saved.AssayTables = new[] { new DrillholeTable(saved, "Assays", assays, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.Assay) };

                Assert.True(saved.SaveMetadata());
                string setup = Path.Combine(host.Directory, "Gold.setup.xml");
                Assert.StartsWith("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", File.ReadAllText(setup));
                // LoadMetadata with a folder and a name finds the same file. The saved project set
                // no Version, yet 12.5 is read back.
                Assert.Equal("12.5", MapInfoDrillholeProject.LoadMetadata(host.Directory, "Gold").Version);

                var opened = new MapInfoDrillholeProject(host.Store, "Gold", setup);

                Assert.Equal("Zone Ä", opened.Description);
                Assert.Equal(collars, opened.DrillholeCollarTable.Path);
                Assert.Equal(new[] { "Assays" }, opened.AssayTables.Select(t => t.Name));
                // Opening the project issues an Open Table for the tables it lists, checked here
                // for the assay table's path.
                Assert.Contains("Open Table \"" + assays + "\"", host.Commands);
                // Y had no key in the collar table, so its role reads back as an empty string.
                Assert.Equal(new[] { "HoleID", "East", "Depth", "" }, new[] { opened[DrillholeCollarFields.HoleID],
                    opened[DrillholeCollarFields.X], opened[DrillholeCollarFields.Length], opened[DrillholeCollarFields.Y] });
                // Tables other than the collar table are looked up by name and role.
                Assert.Equal("From", opened["Assays", AssayFields.From]);
                // Units and dip sense come from the tables, not from the setup file.
                Assert.Equal("ft", opened.MapUnits);
                Assert.Equal("ft", opened.DepthUnits);
                // The project was saved with IsNegativeDipDown set, yet opens with it cleared.
                Assert.False(opened.IsNegativeDipDown);
            }
        }

        [Fact]
        public void ReopenedProjectTakesEachSurveyMidpointAndAssayCoordinateColumnFromItsOwnKey()
        {
            using (var host = new ProjectHost())
            {
                var saved = new MapInfoDrillholeProject { Name = "Gold", ProjectPath = host.Directory };
                saved.DrillholeCollarTable = new DrillholeTable(saved, "Collars", Collars(host, host.Directory), DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
                // Select numbers the roles from 0, so i + 3 puts MidPoint at column 3 (Mid) and Z
                // at column 6 (MZ).
                string surveys = host.Table(host.Directory, "Surveys", new[] { "Hole:1", "Depth", "Mid", "MX", "MY", "MZ" },
                    new[] { DrillholeSurveyFields.MidPoint, DrillholeSurveyFields.X, DrillholeSurveyFields.Y, DrillholeSurveyFields.Z }
                        .Select((f, i) => ProjectHost.Key(MapInfoDrillholeProject.MetaDataKey(f), i + 3)).ToArray());
                // Here i + 4 maps X_From to column 4 (XF) through to Z_To at column 9 (ZT), past
                // From and To.
                string assays = host.Table(host.Directory, "Assays", new[] { "Hole:1", "From", "To", "XF", "YF", "ZF", "XT", "YT", "ZT" },
                    new[] { AssayFields.X_From, AssayFields.Y_From, AssayFields.Z_From, AssayFields.X_To, AssayFields.Y_To, AssayFields.Z_To }
                        .Select((f, i) => ProjectHost.Key(MapInfoDrillholeProject.MetaDataKey(f), i + 4)).ToArray());
                saved.DrillholeSurveyTable = new DrillholeTable(saved, "Surveys", surveys, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeSurvey);
                saved.AssayTables = new[] { new DrillholeTable(saved, "Assays", assays, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.Assay) };
                Assert.True(saved.SaveMetadata());

                var opened = new MapInfoDrillholeProject(host.Store, "Gold", Path.Combine(host.Directory, "Gold.setup.xml"));

                // Each role comes back as its own column, so the four survey roles and six assay
                // roles do not share or swap keys.
                Assert.Equal(new[] { "Mid", "MX", "MY", "MZ" }, new[] { opened[DrillholeSurveyFields.MidPoint], opened[DrillholeSurveyFields.X],
                    opened[DrillholeSurveyFields.Y], opened[DrillholeSurveyFields.Z] });
                Assert.Equal(new[] { "XF", "YF", "ZF", "XT", "YT", "ZT" }, new[] { AssayFields.X_From, AssayFields.Y_From, AssayFields.Z_From,
                    AssayFields.X_To, AssayFields.Y_To, AssayFields.Z_To }.Select(f => opened["Assays", f]));
            }
        }

        [Fact]
        public void ACopiedSetupFileTakesTheTablesBesideItAndKeepsThePathsOfTheOthers()
        {
            using (var host = new ProjectHost())
            {
                // The project is saved in old, while copy gets only a collar table of the same
                // name and the copied setup file.
                string old = Path.Combine(host.Directory, "old"), copy = Path.Combine(host.Directory, "copy");
                var saved = new MapInfoDrillholeProject { Name = "Gold", ProjectPath = old };
                saved.DrillholeCollarTable = new DrillholeTable(saved, "Collars", Collars(host, old), DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
                string surface = host.Table(old, "Topo", new[] { "Z" });
                saved.SurfaceTables = new[] { new DrillholeTable(saved, "Topo", surface, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.Surface) };
                Assert.True(saved.SaveMetadata());
                string collars = Collars(host, copy);
                File.Copy(Path.Combine(old, "Gold.setup.xml"), Path.Combine(copy, "Gold.setup.xml"));

                var opened = new MapInfoDrillholeProject(host.Store, "Gold", Path.Combine(copy, "Gold.setup.xml"));

                // A table found beside the setup file wins over the saved path, so the collars
                // open from copy.
                Assert.Equal(collars, opened.DrillholeCollarTable.Path);
                // Topo has no file in copy, so it keeps the path saved in old.
                Assert.Equal(surface, opened.SurfaceTables.Single().Path);
            }
        }

        [Fact]
        public void UnreadableOrMissingSetupFilesLoadAsNoProject()
        {
            using (var host = new ProjectHost())
            {
                string broken = Path.Combine(host.Directory, "Broken.setup.xml");
                // The XML is cut off mid-element, so it cannot be parsed.
                File.WriteAllText(broken, "<MapInfoDrillholeProject><Name>");
                // A parse failure, a missing file and an empty name each give null instead of
                // throwing.
                Assert.Null(MapInfoDrillholeProject.LoadMetadata(broken));
                Assert.Null(MapInfoDrillholeProject.LoadMetadata(host.Directory, "Missing"));
                Assert.Null(MapInfoDrillholeProject.LoadMetadata(host.Directory, ""));
                // SerialiseAs reports false when the target folder does not exist.
                Assert.False(MapInfoDrillholeProject.SerialiseAs(new MapInfoDrillholeProject { Name = "Gold" }, Path.Combine(host.Directory, "no", "Gold.setup.xml")));
            }
        }
    }
}
