using System;
using System.IO;
using Galrono.Core.Geometry;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.SectionCreator;
using Xunit;

namespace Galrono.Tests.SectionCreatorTests
{
    public class SectionCreatorTests
    {
        [Fact]
        public void SectionDefinitionIsSavedAndLoadedBack()
        {
            // Without a host, MIConnection.Instance would open a message box.
            new MIConnection(false);
            // Instance is the connection just made.
            var engine = new SectionCreatorEngine(MIConnection.Instance, null);
            engine.Name = "XS_100N";
            // The line from (1000, 5000) to (1300, 5400) is sqrt(300² + 400²) = 500 long.
            engine.SectionPolyline = new[] { new DPoint(1000, 5000), new DPoint(1300, 5400) };
            engine.SectionEnvelopeWidth = 50;
            engine.SurveyMode = SurveyModes.Costean;
            engine.DownholeTableProcessingArray = new[] { "Assays", "Geology" };
            // A unique file for this test, deleted in finally.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".section.xml");
            try
            {
                Assert.True(SectionCreatorEngine.SaveToXML(engine, file));
                // Stays null when the load succeeds.
                string error = null;
                SectionCreatorEngine loaded = SectionCreatorEngine.LoadFromXML(file, ref error);
                Assert.Null(error);
                Assert.Equal("XS_100N", loaded.Name);
                Assert.Equal(50, loaded.SectionEnvelopeWidth);
                Assert.Equal(SurveyModes.Costean, loaded.SurveyMode);
                Assert.Equal(new[] { "Assays", "Geology" }, loaded.DownholeTableProcessingArray);
                // The origin, length and bearing are rebuilt from the saved line.
                Assert.Equal(1000, loaded.SectionOriginX, 6);
                Assert.Equal(5000, loaded.SectionOriginY, 6);
                Assert.Equal(500, loaded.SectionLength, 6);
                Assert.Equal(2, loaded.SectionPolyline.Length);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SectionsFromOnePlainBaseNameAreEachNamedTheBaseAndTheirIndex()
        {
            new MIConnection(false);
            var engine = new SectionCreatorEngine(MIConnection.Instance, null);
            engine.Name = "Sect";
            var lines = new[]
            {
                new SectionLine(new[] { new DPoint(0, 0), new DPoint(100, 0) }),
                new SectionLine(new[] { new DPoint(0, 50), new DPoint(100, 50) }),
                new SectionLine(new[] { new DPoint(0, 100), new DPoint(100, 100) })
            };
            var names = new System.Collections.Generic.List<string>();
            // One engine per line, named the base name plus a 1-based index.
            foreach (SectionCreatorEngine section in SectionCreatorEngine.LineEnumerator(MIConnection.Instance, engine, lines))
                names.Add(section.Name);
            Assert.Equal(new[] { "Sect1", "Sect2", "Sect3" }, names);
            // The engine passed in keeps its base name.
            Assert.Equal("Sect", engine.Name);
        }
    }
}
