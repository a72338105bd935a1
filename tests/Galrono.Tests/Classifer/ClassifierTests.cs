using System;
using System.Data;
using System.Linq;
using Xunit;

namespace Galrono.Tests.Classifer
{
    public class ClassifierTests
    {
        [Fact]
        public void RowsGetOneDigitPerChannelAboveItsThreshold()
        {
            DataTable table = new DataTable("Samples");
            table.Columns.Add("R", typeof(double));
            table.Columns.Add("G", typeof(double));
            table.Columns.Add("B", typeof(double));
            table.Rows.Add(10.0, 10.0, 10.0);
            table.Rows.Add(90.0, 10.0, 90.0);
            table.Rows.Add(50.0, DBNull.Value, 60.0);

            // As the Classifer form sets it up: percent thresholds of 50 on fields ranging 0 to 100.
            ClassifierNEW classifier = new ClassifierNEW(new MIConnection(false));
            classifier.RedChannel = "R";
            classifier.GreenChannel = "G";
            classifier.BlueChannel = "B";
            // With a range of 0 to 100, a 50 percent threshold works out to 50 in field units.
            classifier.RedThreshold = classifier.GreenThreshold = classifier.BlueThreshold = (50.0 / 100) * (100 - 0) + 0;
            classifier.ClassField = "_ClassField";
            classifier.InputTable = table;
            classifier.OutputTable = table;

            classifier.CreateRGBClassification(null);

            // One character per channel in R, G, B order: 1 above the threshold, 0 at or below it,
            // N for a null value. So 50 gives 0, and 60 gives 1.
            Assert.Equal(new[] { "000", "101", "0N1" }, new[] { 0, 1, 2 }.Select(i => (string)table.Rows[i]["_ClassField"]));
        }
    }
}
