using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Galrono.Core.Geometry;
using Galrono.Export.ProcessTables;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using LeapfrogExporter;
using Xunit;

namespace Galrono.Tests.LeapfrogExporterTests
{
    // Galrono.TableInfo (an enum) would hide it inside Galrono.*.
    using TableInfo = Galrono.Export.ProcessTables.TableInfo;
    using FieldInfo = System.Reflection.FieldInfo;

    public class LeapfrogExporterTests
    {
        [Fact]
        public void ProjectFileListsTablesByKindWithTheClipBox()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lfx" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // A raster with bImage false is listed as Grid, one with it true as Image, and a
            // vector as Vector. The image has no OutputTAB, so its listed name comes from
            // PathFileTAB.
            var tables = new List<TableInfo>
            {
                new TableInfoRaster { bImage = false, PathFileTAB = "/in/dem.TAB", OutputTAB = "/out/dem_x.TAB" },
                new TableInfoRaster { bImage = true, PathFileTAB = "/in/photo.TAB" },
                new TableInfoVector { PathFileTAB = "/in/roads.TAB", OutputTAB = "/out/roads_x.TAB" },
            };

            // A projected CoordSys (Projection 8) writes the box with two decimals.
            new ProjectToXML().Save("Site", dir, "CoordSys Earth Projection 8, 104", new DRect(1.234, 2, 3, 4.5), tables);

            XElement root = XElement.Load(Path.Combine(dir, "Site.xml"));
            Assert.Equal("LeapfrogExport", root.Name.LocalName);
            Assert.Equal("1.0", (string)root.Attribute("Version"));
            Assert.Equal("Site", (string)root.Element("ProjectName"));
            XElement box = root.Element("ClippingBoundary");
            // The element names are cased exactly as the file has them ("Ymin", not "YMin").
            Assert.Equal(new[] { "XMin", "Ymin", "XMax", "Ymax" }, box.Elements().Select(e => e.Name.LocalName));
            // The expected text uses the current culture as the writer does, so it holds where the
            // decimal mark is a comma: 1.234 gives "1.23".
            Assert.Equal((1.234).ToString("0.00"), (string)box.Element("XMin"));
            // Listed by kind, Vector, then Image, then Grid, not in the input order.
            Assert.Equal(new[] { "Vector:roads_x.TAB", "Image:photo.TAB", "Grid:dem_x.TAB" },
                root.Element("TabFiles").Elements("TabFile").Select(t => (string)t.Attribute("Type") + ":" + (string)t.Element("FileName")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void LatLongBoxKeepsEightDecimalsAndNoTablesIsRefused()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lfx" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var tables = new List<TableInfo> { new TableInfoVector { PathFileTAB = "/in/a.TAB" } };

            new ProjectToXML().Save("P", dir, "CoordSys Earth Projection 1, 104", new DRect(151.2093456, 0, 0, 0), tables);

            // Lat/long keeps eight decimals: 151.2093456 gives "151.20934560".
            Assert.Equal((151.2093456).ToString("0.00000000"), (string)XElement.Load(Path.Combine(dir, "P.xml")).Element("ClippingBoundary").Element("XMin"));
            // An empty table list is refused with ArgumentNullException, not ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new ProjectToXML().Save("P", dir, "CoordSys Earth Projection 1, 104", new DRect(0, 0, 0, 0), new List<TableInfo>()));
            Directory.Delete(dir, true);
        }

        // The host's part for the end of an export: the map window's projection and extents and
        // the session's CoordSys, with every command logged.
        private class MapHost : DMapInfo
        {
            public List<string> Log = new List<string>();
            public string Session = "CoordSys Earth Projection 1, 104";

            public string Eval(string expression)
            {
                Log.Add(expression);
                if (expression == "SessionInfo(1)") return Session;
                // The map window's own projected CoordSys.
                if (expression.StartsWith("MapperInfo(7, 17)")) return "CoordSys Earth Projection 8, 104, \"m\", 117, 0, 0.9996, 500000, 10000000";
                // Extents read while the session is in the map's projection give 1000.5, otherwise
                // 0, so reading in the wrong CoordSys shows up as zeros.
                if (expression.StartsWith("Format$(MapperInfo(7, ")) return Session.Contains("Projection 8") ? "1000.5" : "0";
                return "";
            }

            public void Do(string command)
            {
                Log.Add(command);
                // Dropping "Set " leaves the session as "CoordSys ...", the form SessionInfo(1)
                // returns.
                if (command.StartsWith("Set CoordSys")) Session = command.Substring(4);
            }

            public object MBApplications { get { return null; } }
        }

        /// <summary>The wizard as its constructor builds it, with a connection to the host above.</summary>
        private static Wizard NewWizard(MapHost host)
        {
            // Wizard's own constructor is skipped; the base form constructor runs on the same
            // object, followed by the list and the controls the completion handler uses.
            Wizard wizard = (Wizard)FormatterServices.GetUninitializedObject(typeof(Wizard));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(wizard, null);
            Reflect.Set(wizard, "m_listProcessOut", new List<TableInfo>());
            Reflect.Call(wizard, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(wizard, "_mapInfo", mapInfo);
            return wizard;
        }

        [Fact]
        public void ClipBoxIsReadInTheMapsProjectionThenReprojectedNatively()
        {
            var host = new MapHost();
            Wizard wizard = NewWizard(host);
            Reflect.Set(wizard, "_activeMapperWindowID", 7);
            Reflect.Set(wizard, "m_sProcessCoordSysDst", "CoordSys Earth Projection 1, 104");

            // Reflect.Call wraps what the handler throws in TargetInvocationException. With null
            // event args the handler goes on to read the extents.
            var e = Assert.Throws<TargetInvocationException>(() => Reflect.Call(wizard, "backgroundWorker1_RunWorkerCompleted", null, null));

            // The extents are read while the session is in the map's projection, which is then
            // put back; the native library reprojects them (absent here).
            Assert.IsType<DllNotFoundException>(e.InnerException);
            Assert.Contains("Set CoordSys Earth Projection 8, 104, \"m\", 117, 0, 0.9996, 500000, 10000000", host.Log);
            Assert.Equal("Set CoordSys Earth Projection 1, 104", host.Log.Last());
            // One Format$ read for each of the four extents.
            Assert.Equal(4, host.Log.Count(l => l.StartsWith("Format$(MapperInfo(7, ")));
        }

        [Fact]
        public void AnExportThatThrowsIsReportedAndWritesNoProject()
        {
            var host = new MapHost();
            Wizard wizard = NewWizard(host);
            // A completed result carrying an Error goes to a dialog instead of the export.
            var failed = new RunWorkerCompletedEventArgs(null, new DllNotFoundException("ETCoordSys.dll"), false);

            Assert.Equal(new[] { "ETCoordSys.dll" }, Dialogs.Answered(() => Reflect.Call(wizard, "backgroundWorker1_RunWorkerCompleted", null, failed)));
            // No Eval or Do reaches the host on the failure path.
            Assert.Empty(host.Log);
        }
    }
}
