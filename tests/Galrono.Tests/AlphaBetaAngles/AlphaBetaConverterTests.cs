using System.Collections.Generic;
using System.Data;
using AlphaBetaAngles.UI;
using Xunit;

namespace Galrono.Tests.AlphaBetaAngles
{
    public class AlphaBetaConverterTests
    {
        private static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
            {
                table.Columns.Add(column, column == "Hole" || column.EndsWith("_DB") ? typeof(string) : typeof(double));
            }
            foreach (object[] row in rows)
            {
                table.Rows.Add(row);
            }
            return table;
        }

        [Fact]
        public void StructuresTakeDipAndDipDirectionFromTheSurveyAtTheirDepth()
        {
            // H1 plunges 60 to the north from the collar and is vertical from 50 m; H2's survey has a
            // blank segment, so the whole hole is dropped.
            DataTable survey = Table(new[] { "CollarID_DB", "SegmentLength_DB", "Azimuth_DB", "Dip_DB" },
                new object[] { "H1", "0", "0", "-60" }, new object[] { "H1", "50", "0", "-90" },
                new object[] { "H2", "", "0", "-60" });
            DataTable structures = Table(new[] { "Hole", "Depth", "Alpha", "Beta" },
                new object[] { "H1", 10.0, 90.0, 0.0 },   // across the core: dips 30 away from the hole
                new object[] { "H1", 60.0, 30.0, 0.0 },   // vertical hole: dip is 90 - alpha
                new object[] { "H1", 20.0, 95.0, 0.0 },   // alpha out of range
                new object[] { "H2", 10.0, 45.0, 90.0 }); // no survey
            List<string> errors = new List<string>();

            int converted = AlphaBetaConverter.ConvertStructures(survey.CreateDataReader(), structures,
                "Hole", "Depth", "Alpha", "Beta", "Dip", "DipDir", errors);

            Assert.Equal(2, converted);
            Assert.Equal(30, (double)structures.Rows[0]["Dip"], 6);
            Assert.Equal(180, (double)structures.Rows[0]["DipDir"], 6);
            Assert.Equal(60, (double)structures.Rows[1]["Dip"], 6);
            Assert.True(structures.Rows[2].IsNull("Dip") && structures.Rows[3].IsNull("Dip"));
            Assert.Equal(2, errors.Count);
        }

        [Theory]
        [InlineData("Dip", true)]
        [InlineData("", false)]
        [InlineData("Dip Dir", false)]
        [InlineData("A234567890123456789012345678", false)]
        [InlineData("1Dip", false)]
        [InlineData("Dip-1", false)]
        [InlineData("dipdir", false)]
        public void NewColumnNamesFollowTheTableRules(string name, bool valid)
        {
            Assert.Equal(valid, AlphaBetaConverter.ValidateColumnName(name, "DipDir") == null);
        }
    }
}
