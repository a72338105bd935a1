using System.Data;
using System.Linq;
using Galrono;
using Xunit;

namespace Galrono.Tests.Library
{
    public class CompositingTests
    {
        static DataTable Intervals(string name)
        {
            DataTable table = new DataTable(name);
            table.Columns.Add("Hole", typeof(string));
            table.Columns.Add("From", typeof(double));
            table.Columns.Add("To", typeof(double));
            table.Columns.Add("Au", typeof(double));
            return table;
        }

        [Fact]
        public void CutOffGradeJoinsTheRunAboveTheGradeAndAveragesItByLength()
        {
            DataTable input = Intervals("assays");
            input.Rows.Add("H1", 0.0, 1.0, 0.1);
            input.Rows.Add("H1", 1.0, 2.0, 2.0);
            input.Rows.Add("H1", 2.0, 4.0, 5.0);
            input.Rows.Add("H1", 4.0, 5.0, 0.2);
            DataTable output = Intervals("composites");

            Compositing compositing = new Compositing(null, null);
            compositing.CompositeUsingTable = input;
            compositing.CompositeInputTable = input;
            compositing.CompositeOutputTable = output;
            compositing.Type = Compositing.CompositeType.CutOffGrade;
            compositing.HoleIDField = "Hole";
            compositing.HoleProcessingArray = new[] { "H1" };
            compositing.ValueField = "Au";
            compositing.IntervalStartField = "From";
            compositing.IntervalEndField = "To";
            compositing.IncludedCompositeFields = new[] { "Au" };
            compositing.MinimumGrade = 1.0;
            compositing.CreateComposite(null);

            Assert.Equal(Result.Success, compositing.ErrorCode);
            DataRow composite = Assert.Single(output.Rows.Cast<DataRow>());
            Assert.Equal(1.0, (double)composite["From"]);
            Assert.Equal(4.0, (double)composite["To"]);
            Assert.Equal(4.0, (double)composite["Au"], 6);
        }

        [Fact]
        public void ElevationSlicesFillAnOutputTableWiderThanTheInput()
        {
            DataTable input = Intervals("assays");
            input.Rows.Add("H1", 0.0, 4.0, 2.0);
            DataTable output = Intervals("composites");
            output.Columns.Add("Note", typeof(string));

            Compositing compositing = new Compositing(null, null);
            compositing.CompositeUsingTable = input;
            compositing.CompositeInputTable = input;
            compositing.CompositeOutputTable = output;
            compositing.Type = Compositing.CompositeType.Elevation;
            compositing.HoleIDField = "Hole";
            compositing.HoleProcessingArray = new[] { "H1" };
            compositing.ValueField = "Au";
            compositing.IntervalStartField = "From";
            compositing.IntervalEndField = "To";
            compositing.IncludedCompositeFields = new[] { "Au" };
            compositing.CompositeAtElevationIntervals = true;
            compositing.ElevationInterval = 2.0;
            compositing.DepthInRL = false;

            Assert.Empty(Dialogs.Answered(() => compositing.CreateComposite(null)));
            Assert.Equal(Result.Success, compositing.ErrorCode);
            Assert.Equal(new[] { 2.0, 4.0 }, output.Rows.Cast<DataRow>().Select(r => (double)r["To"]));
        }
    }
}
