using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Galrono.Export.ProcessTables;
using Galrono.Windows.Forms;
using SynelinExporter;
using Xunit;

namespace Galrono.Tests.SynelinExporterTests
{
    // Galrono.TableInfo (an enum) would hide it inside Galrono.*.
    using TableInfo = Galrono.Export.ProcessTables.TableInfo;

    public class SynelinExporterTests
    {
        // Program.Main opens the table wizard for Mode TableExport, and the drillhole export for
        // DHExport, for any other Mode (matched case-sensitively) and when there is none.
        [Theory]
        [InlineData(new[] { "-Mode", "TableExport" }, "TableExport")]
        [InlineData(new[] { "/Mode:DHExport" }, "DHExport")]
        [InlineData(new[] { "--Mode=tableexport" }, "tableexport")]
        [InlineData(new string[0], null)]
        public void ModeArgumentIsReadAsProgramMainReadsIt(string[] args, string mode)
        {
            Assert.Equal(mode, new Arguments(args)["Mode"]);
        }

        // The vector page offers field selection only while exactly one selected table is
        // highlighted; the list tells which one.
        [Fact]
        public void SelectedListReportsASingleHighlightedTable()
        {
            var control = new SelectAvailableTables();
            var form = new Form();
            form.Controls.Add(control);
            form.Show();
            var tables = new List<TableInfo> { new TableInfoVector { TableName = "A" }, new TableInfoVector { TableName = "B" } };
            control.LoadAvailableTables(tables);
            typeof(SelectAvailableTables).GetMethod("btnSelectAll_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, null });
            STLSCEventArgs last = null;
            control.SelectedTablesListSelectChanged += (s, e) => last = e;

            var list = (ListBox)typeof(SelectAvailableTables).GetField("lstSelectedTables", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
            list.ClearSelected();
            list.SetSelected(1, true);

            Assert.True(last.IsSingle);
            Assert.Equal(1, last.Index);
            Assert.Equal(2, control.SelectedTables.Count);
            list.SetSelected(0, true);
            Assert.False(last.IsSingle);
            form.Close();
        }
    }
}
