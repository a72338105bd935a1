using System.Collections;
using System.IO;
using System.Xml.Linq;
using Galrono.GraphicsStream;
using Xunit;

namespace Galrono.Tests.GraphingAppTests
{
    // The layout export's chain: a clip to the graph area in front of the XAML writer.
    public class XamlExportTests
    {
        [Fact]
        public void ClippedShapesAreWrittenAsAViewboxCanvas()
        {
            string file = Path.GetTempFileName();
            try
            {
                GSXamlOutput output = new GSXamlOutput(null, file);
                // Clip rectangle 0 to 100 across, 0 to 50 down.
                GSClip clip = new GSClip(output) { ClipMinX = 0, ClipMinY = 0, ClipMaxX = 100, ClipMaxY = 50 };
                output.Start();
                // The line from x -50 to x 50 crosses the left edge, so it is written from x 0 to
                // x 50.
                Assert.True(clip.Line(new GSPoint(-50, 25), new GSPoint(50, 25), new ArrayList()));
                // A point at x 150 lies outside, is refused and writes nothing, so only one
                // ellipse appears.
                Assert.False(clip.Point(new GSPoint(150, 10), new ArrayList()));
                Assert.True(clip.Point(new GSPoint(10, 10), new ArrayList()));
                output.Finish();

                XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
                // Elements are found only by their XAML presentation namespace; a bare "Canvas"
                // name would return null.
                XElement canvas = XDocument.Load(file).Root.Element(ns + "Canvas");
                XElement line = canvas.Element(ns + "Line");
                Assert.Equal("0", (string)line.Attribute("X1"));
                Assert.Equal("50", (string)line.Attribute("X2"));
                Assert.Single(canvas.Elements(ns + "Ellipse"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
