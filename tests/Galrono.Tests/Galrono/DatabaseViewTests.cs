using System.Data;
using Galrono;
using Xunit;

namespace Galrono.Tests.Library
{
    public class DatabaseViewTests
    {
        [Fact]
        public void NegativesAreReplacedInTheirOwnRowsWhateverTheKeyOrder()
        {
            DataTable table = new DataTable("assays");
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("Au", typeof(double));
            table.PrimaryKey = new[] { table.Columns["ID"] };
            // Row 0 carries key 2, so the replacement must hit rows by position and not by key
            // order.
            table.Rows.Add(2, -1.0);
            table.Rows.Add(1, 5.0);
            table.AcceptChanges();

            // Returns the number of values replaced.
            Assert.Equal(1, DatabaseView.DataTableReplaceNegatives(table, "Au", 0.0, true));
            Assert.Equal(0.0, table.Rows[0]["Au"]);
            Assert.Equal(5.0, table.Rows[1]["Au"]);
        }

        [Fact]
        public void AValueWithAnApostropheIsReplaced()
        {
            DataTable table = new DataTable("collars");
            table.Columns.Add("Hole", typeof(string));
            // The apostrophe must still let the value match.
            table.Rows.Add("O'Neil");
            table.AcceptChanges();

            Assert.Equal(1, DatabaseView.DataTableReplaceValue(table, "Hole", "O'Neil", "ON1", true));
            Assert.Equal("ON1", table.Rows[0]["Hole"]);
        }
    }
}
