using System;
using System.IO;
using System.Linq;
using Galrono.Drillholes.Desurvey.Validation;
using Galrono.IO.Drillholes;
using Galrono.Tests.GalronoIO;
using Xunit;

namespace Galrono.Tests.DesurveyTests
{
    public class StructureValidationTests
    {
        private static MapInfoDrillholeProject Project(ProjectHost host, params string[] collarColumns)
        {
            var project = new MapInfoDrillholeProject { Name = "Gold", ProjectPath = host.Directory };
            project.DrillholeCollarTable = new DrillholeTable(project, "Collars", host.Table(host.Directory, "Collars", collarColumns),
                DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
            project[DrillholeCollarFields.HoleID] = "HoleID";
            project[DrillholeCollarFields.X] = "East";
            project[DrillholeCollarFields.Y] = "North";
            return project;
        }

        [Fact]
        public void MissingFilesFieldsAndFieldsOfTheWrongTypeAreListed()
        {
            using (var host = new ProjectHost())
            {
                MapInfoDrillholeProject project = Project(host, "HoleID:1", "East", "North:1");
                project[DrillholeCollarFields.Z] = "RL";
                string surveys = Path.Combine(host.Directory, "Surveys.tab");
                project.DrillholeSurveyTable = new DrillholeTable(project, "Surveys", surveys, DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeSurvey);
                project[DrillholeSurveyFields.Dip] = "Dip";
                string errors;

                Assert.False(StructureValidationEngine.Validate(host.MapInfo, project, out errors));

                var engine = new StructureValidationEngine(host.MapInfo, project);
                Assert.False(engine.Validate(null));
                Assert.Equal(new[] { typeof(ValidationErrorFieldType), typeof(ValidationErrorMissingField), typeof(ValidationErrorMissingFile) },
                    engine.ValidationErrors.Select(e => e.GetType()));
                Assert.Equal(new[] { "North", "RL" }, engine.ValidationErrors.Take(2).Select(e => e.Collar));
                Assert.Equal(surveys, ((ValidationErrorMissingFile)engine.ValidationErrors[2]).Path);
                Assert.Equal(string.Concat(engine.ValidationErrors.Select(e => e + Environment.NewLine)), errors);
                // The check opened the collar table itself, so it closes it again.
                Assert.Contains("Close Table Collars", host.Commands);

                project[DrillholeCollarFields.Y] = "East";
                project[DrillholeCollarFields.Z] = "";
                project.DrillholeSurveyTable = null;
                Assert.True(StructureValidationEngine.Validate(host.MapInfo, project, out errors));
                Assert.Equal("", errors);
            }
        }

        [Fact]
        public void ATableTheUserHasOpenIsCheckedInPlaceAndLeftOpen()
        {
            using (var host = new ProjectHost())
            {
                MapInfoDrillholeProject project = Project(host, "HoleID:1", "East", "North");
                host.Open.Add(new[] { "Collars", project.DrillholeCollarTable.Path });
                string errors;

                Assert.True(StructureValidationEngine.Validate(host.MapInfo, project, out errors));
                Assert.DoesNotContain(host.Commands, c => c.StartsWith("Open Table") || c == "Close Table Collars");
            }
        }
    }
}
