using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ContextMenus;
using Galrono;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.ContextMenusTests
{
    // App builds one MITableInfo per table name, or an MIWindowInfo for the map window, and the
    // view models read everything from MIConnection.Instance. App itself is a WPF Application and
    // shows a WPF window, so it isn't run here; the view models are built as App builds them.
    public class ContextMenusTests : IDisposable
    {
        // Plays the host's part: answers the MapBasic the connection sends from a table of replies,
        // counting the questions, and answers the main MBX's CoordSysInfo queries for CoordSys.
        private class Host : DMapInfo, DMBApplications, DMapBasicApplication
        {
            public const string CoordSys = "CoordSys Earth Projection 8, 116, \"m\", 117, 0, 0.9996, 500000, 10000000";
            public Dictionary<string, string> Replies = new Dictionary<string, string>();
            public Dictionary<string, int> Asked = new Dictionary<string, int>();

            public string Eval(string expression)
            {
                int n;
                Asked[expression] = Asked.TryGetValue(expression, out n) ? n + 1 : 1;
                string reply;
                return Replies.TryGetValue(expression, out reply) ? reply : "";
            }

            public void Do(string command) { }

            public object MBApplications { get { return this; } }

            public object Item(object index) { return this; }

            string DMapBasicApplication.Eval(string expression)
            {
                return expression.StartsWith("CoordSysInfo;" + CoordSys + ";") ? "item " + expression.Substring(expression.LastIndexOf(';') + 1) : "";
            }

            void DMapBasicApplication.Do(string command) { }

            public object MBGlobals { get { return null; } }
        }

        private static readonly FieldInfo Instance = Reflect.Static(typeof(MIConnection), "_instance");
        private readonly object _previous = Instance.GetValue(null);
        private readonly Host _host = new Host();

        // The connection to the host above becomes MIConnection.Instance until the test ends.
        public ContextMenusTests()
        {
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", _host);
            Reflect.Set(mapInfo, "_threadID", -2);
        }

        public void Dispose()
        {
            Instance.SetValue(null, _previous);
        }

        // The thirteen projection values the info view shows, in the host's CoordSysInfo order.
        private static readonly string[] ProjectionProperties = { "ProjectionName", "ProjectionDatum", "ProjectionEllipsiod",
            "ProjectionUnits", "ProjectionOriginLonitude", "ProjectionOriginLatitude", "ProjectionStandardParallel1",
            "ProjectionStandardParallel2", "ProjectionAzimuth", "ProjectionScaleFactor", "ProjectionFalseEasting",
            "ProjectionFalseNorthing", "ProjectionRange" };

        private static string[] Projection(object info)
        {
            return Array.ConvertAll(ProjectionProperties, name => (string)Reflect.Property(info, name));
        }

        private static readonly string[] Items = Enumerable.Range(1, 13).Select(i => "item " + i).ToArray();

        [Fact]
        public void TableInfo_ReadsPathFileAndProjectionOfTheNamedTable_AskingTheHostOnce()
        {
            _host.Replies["TableInfo(Roads, 19)"] = "/data/maps/Roads.TAB";
            _host.Replies["TableInfo(Roads, 29)"] = Host.CoordSys;
            _host.Replies["TableInfo(Roads, 30)"] = "UTM Zone 50, Southern Hemisphere (WGS 84)";
            _host.Replies["CoordSysStringToEPSG(TableInfo(Roads, 37))"] = "32750";
            MITableInfo table = new MITableInfo("Roads");

            for (int read = 0; read < 2; read++)
            {
                Assert.Equal("/data/maps/Roads.TAB", table.Path);
                Assert.Equal("Roads.TAB", table.FileInformation.Name);
                Assert.True(table.IsMappable);
                Assert.Equal("UTM Zone 50, Southern Hemisphere (WGS 84) [EPSG: 32750]", table.ProjectionCoordSysNiceName);
                Assert.Equal(Items, Projection(table));
            }
            Assert.All(_host.Asked.Values, n => Assert.Equal(1, n));
        }

        [Fact]
        public void WindowInfo_ReadsNameAndProjectionOfTheMapWindow()
        {
            _host.Replies["WindowInfo(7, 1)"] = "Roads Map";
            _host.Replies["MapperInfo(7, 17)"] = Host.CoordSys;
            _host.Replies["MapperInfo(7, 18)"] = "UTM Zone 50, Southern Hemisphere (WGS 84)";
            MIWindowInfo window = new MIWindowInfo(7);

            Assert.Equal("Roads Map", window.Name);
            Assert.Equal(Host.CoordSys, window.ProjectionCoordSys);
            Assert.Equal(Items, Projection(window));
            // The window's EPSG code comes from the host's MAPINFOW.PRJ, which isn't here: none is added.
            Assert.Equal("UTM Zone 50, Southern Hemisphere (WGS 84)", window.ProjectionCoordSysNiceName);
        }

        // With no EPSG code known (the host's lookup fails: -1), the name stands alone.
        [Theory]
        [InlineData("", "Longitude / Latitude", "Not mappable")]
        [InlineData(Host.CoordSys, "", "Custom coordinate system")]
        [InlineData(Host.CoordSys, "Longitude / Latitude", "Longitude / Latitude")]
        public void NiceName_SaysNotMappableOrCustom_AndAddsNoUnknownEpsg(string coordSys, string niceName, string expected)
        {
            _host.Replies["TableInfo(Roads, 29)"] = _host.Replies["MapperInfo(7, 17)"] = coordSys;
            _host.Replies["TableInfo(Roads, 30)"] = _host.Replies["MapperInfo(7, 18)"] = niceName;
            MITableInfo table = new MITableInfo("Roads");

            Assert.Equal(expected, table.ProjectionCoordSysNiceName);
            Assert.Equal(coordSys != "", table.IsMappable);
            Assert.Equal(expected, new MIWindowInfo(7).ProjectionCoordSysNiceName);
        }
    }
}
