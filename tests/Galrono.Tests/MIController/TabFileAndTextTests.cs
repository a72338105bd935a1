using System.Data;
using System.IO;
using Xunit;

namespace Galrono.Tests.MIController
{
    using Galrono.Core.MIController;

    public class TabFileAndTextTests
    {
        static string WriteTab(string name, string text)
        {
            // Fixed names in the temp folder mean each run overwrites the last run's files.
            string path = Path.Combine(Path.GetTempPath(), name + ".TAB");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void TabInfoTellsGridImageAndNativeTables()
        {
            // A RASTER definition carrying RasterStyle 6 1 counts as a grid, not an image.
            var grid = new MITabFile(null, WriteTab("mic_grid", "!table\n!version 300\nDefinition Table\n  File \"a.grd\"\n  Type \"RASTER\"\n  RasterStyle 6 1\n"));
            Assert.True(grid.TabInfo.IsGrid);
            Assert.False(grid.TabInfo.IsImage);
            Assert.True(grid.IsGridTab());

            var native = new MITabFile(null, WriteTab("mic_native", "!table\n!version 300\nDefinition Table\n  Type NATIVE Charset \"WindowsLatin1\"\n  Fields 1\n    ID Integer ;\n"));
            MITabInfo info = native.TabInfo;
            Assert.True(info.IsNative && info.IsTable);
            Assert.False(info.IsGrid || info.IsImage);
        }

        [Fact]
        public void ARelativeImagePathIsTakenFromTheTabFilesFolder()
        {
            string tab = WriteTab("mic_image", "!table\n!version 300\nDefinition Table\n  File \"img/a.ecw\"\n  Type \"RASTER\"\n");
            // The forward-slash relative path resolves against the TAB file's folder.
            Assert.Equal(Path.Combine(Path.GetDirectoryName(tab), "img", "a.ecw"), new MITabFile(null, tab).GetTabImageFile(true));
        }

        [Fact]
        public void DelimitedTextQuotesTextAndLeavesNullsEmpty()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Depth", typeof(double));
            table.Rows.Add("DH1", 12.5);
            table.Rows.Add(null, 3.0);
            string path = Path.Combine(Path.GetTempPath(), "mic_delimited.txt");

            Assert.True(MIDataTableWriter.SaveDataTableAsDelimited(table, path, ",", null));
            // The header and text values are quoted and numbers are not; a null string leaves the
            // field empty, so the line starts with the delimiter.
            Assert.Equal(new[] { "\"Name\",\"Depth\"", "\"DH1\",12.5", ",3" }, File.ReadAllLines(path));
        }

        [Fact]
        public void DelimitedTextDoublesQuotesInsideText()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("12\" core");
            string path = Path.Combine(Path.GetTempPath(), "mic_quoted.txt");

            Assert.True(MIDataTableWriter.SaveDataTableAsDelimited(table, path, ",", null));
            // A quote inside text is doubled within the enclosing quotes.
            Assert.Equal("\"12\"\" core\"", File.ReadAllLines(path)[1]);
        }
    }
}
