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

        /// <summary>Hole H1's Au over From-To, from input into output.</summary>
        static Compositing Composite(DataTable input, DataTable output, Compositing.CompositeType type)
        {
            // No connection or host is given, so the compositing runs on the tables alone.
            Compositing compositing = new Compositing(null, null);
            compositing.CompositeUsingTable = input;
            compositing.CompositeInputTable = input;
            compositing.CompositeOutputTable = output;
            compositing.Type = type;
            compositing.HoleIDField = "Hole";
            compositing.HoleProcessingArray = new[] { "H1" };
            compositing.ValueField = "Au";
            compositing.IntervalStartField = "From";
            compositing.IntervalEndField = "To";
            compositing.IncludedCompositeFields = new[] { "Au" };
            return compositing;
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

            Compositing compositing = Composite(input, output, Compositing.CompositeType.CutOffGrade);
            // Intervals 1-2 at 2.0 and 2-4 at 5.0 lie above 1.0. Their length-weighted mean is
            // (2×1 + 5×2) / 3 = 4.0 over 1-4.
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
            // Note is absent from the input, so the output has a column the input lacks.
            output.Columns.Add("Note", typeof(string));

            Compositing compositing = Composite(input, output, Compositing.CompositeType.Elevation);
            compositing.CompositeAtElevationIntervals = true;
            // The interval from 0 to 4 is cut into slices ending at 2 and 4.
            compositing.ElevationInterval = 2.0;
            compositing.DepthInRL = false;

            // The run must finish without showing any dialog.
            Assert.Empty(Dialogs.Answered(() => compositing.CreateComposite(null)));
            Assert.Equal(Result.Success, compositing.ErrorCode);
            Assert.Equal(new[] { 2.0, 4.0 }, output.Rows.Cast<DataRow>().Select(r => (double)r["To"]));
        }
    }
}
