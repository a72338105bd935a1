using System.IO;
using Galrono;
using Xunit;

namespace Galrono.Tests.Library
{
    public class TabFileTests
    {
        [Fact]
        public void AnImageInASubfolderIsFoundBesideItsTabFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "galrono_test_tabimage");
            string tab = Path.Combine(dir, "photo.tab");
            Directory.CreateDirectory(dir);
            // The raster path is relative and uses a forward slash. It must resolve against the
            // .tab file's own folder and come back with platform separators.
            File.WriteAllLines(tab, new[] { "!table", "!version 300", "", "Definition Table", "  File \"images/photo.tif\"", "  Type \"RASTER\"" });
            try
            {
                Assert.Equal(Path.Combine(dir, "images", "photo.tif"), new MIConnection(false).GetTabImageFile(tab, true));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
