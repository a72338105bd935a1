/*
 * Tests the 3D drillhole preview against a cache holding one vertical hole. WithPreview builds the
 * cache, wires a fake host into a fresh MIConnection and gives the preview its graph and
 * connection. It then hands the preview, the cache path and the host to each test. The tests load
 * traces from the cache, follow point colours as selection and focus change, take in the host's
 * collar selection and write it back as a SELECT, and check a downhole build with no cache. The
 * shared DeviceManager and MIConnection instances are swapped for the test's own and restored
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Reflection;
using Galrono.Graph.PointData;
using Galrono.IO.Drillholes;
using Galrono.Tests.DesurveyTests;
using Galrono.Windows.Drillhole.Threed;
using Graphing;
using Xunit;

namespace Galrono.Tests.DrillholeThreedTests
{
    public class PreviewDrillholeProjectTests
    {
        // A project of one collar table whose drillhole cache is the test's database.
        private sealed class CacheProject : MapInfoDrillholeProject
        {
            private readonly string _cachePath;

            public CacheProject(string cachePath)
            {
                _cachePath = cachePath;
                // Only the collar table and its HoleID field are set; LoadTable returns null, so
                // no other table is supplied.
                DrillholeCollarTable = new DrillholeTable(this, "Collars", "Collars.TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
                this[DrillholeCollarFields.HoleID] = "HoleID";
            }

            public override string CachePath { get { return _cachePath; } }
            protected override DrillholeTable LoadTable(DrillholeTable.TableUsage usage, int tableIndex) { return null; }
        }

        // Plays the host's part: a selection "Query1" of rows of a base table, and the commands sent.
        private class SelectionHost : Interop.MapInfo.DMapInfo
        {
            public string BaseTable = "Collars";
            public string[] Selected = new string[0];
            public List<string> Commands = new List<string>();
            private int _row;

            public string Eval(string expression)
            {
                // Answers the selection queries: the base table, the selection name, the row count
                // (to either count query) and the HoleID of the current row. Anything else reads
                // empty.
                switch (expression)
                {
                    case "SelectionInfo(1)": return BaseTable;
                    case "SelectionInfo(2)": return "Query1";
                    case "SelectionInfo(3)":
                    case "TableInfo(Query1, 8)": return Selected.Length.ToString();
                    case "Query1.HoleID": return Selected[_row];
                }
                return "";
            }

            public void Do(string command)
            {
                // Fetch Rec numbers are one-based, so record n sets row n-1. Fetches are not
                // recorded, which leaves Commands holding only the other commands.
                if (command.StartsWith("Fetch Rec ")) _row = int.Parse(command.Split(' ')[2]) - 1;
                else Commands.Add(command);
            }

            public object MBApplications { get { return null; } }
        }

        // Runs the control over a cache holding H1, straight down 50 m from (1000, 2000, 300).
        // The host connection (the project asks it for its version) and the device manager are
        // the test's own; the shared ones are restored afterwards.
        private static void WithPreview(Action<PreviewDrillholeProject, string, SelectionHost> test)
        {
            // Both statics are saved before anything changes them and restored in the finally
            // block.
            FieldInfo devices = Reflect.Static(typeof(DeviceManager), "_instance");
            FieldInfo connection = Reflect.Static(typeof(MIConnection), "_instance");
            object oldDevices = devices.GetValue(null), oldConnection = connection.GetValue(null);
            // Clearing the instance gives this test a device manager of its own.
            devices.SetValue(null, null);
            PreviewDrillholeProject preview = null;
            using (var cache = new DesurveyCache())
            {
                try
                {
                    var host = new SelectionHost();
                    MIConnection mapInfo = new MIConnection(false);
                    typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, host);
                    typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, -2);
                    cache.Collars("Collar", new object[] { "H1", 1000.0, 2000.0, 300.0, -90.0, 0.0, 50.0 });
                    // H1 runs straight down, with survey points at depths 0 and 50.
                    cache.Surveys("Survey", new object[] { "H1", 0.0, 0.0, -90.0, 0.0, 0.0 }, new object[] { "H1", 50.0, 0.0, -90.0, 50.0, 1.0 });
                    using (DbCommand command = cache.Connection.CreateCommand())
                    {
                        // Places each survey point directly below the collar: depth 0 gives Z 300
                        // and depth 50 gives Z 250.
                        command.CommandText = "UPDATE Survey SET MidX_DB = 1000, MidY_DB = 2000, MidZ_DB = 300 - Depth_DB";
                        command.ExecuteNonQuery();
                    }
                    cache.Connection.Close();
                    preview = new PreviewDrillholeProject();
                    preview.InitGraph();
                    preview.MapInfo = mapInfo;
                    test(preview, Path.Combine(cache.Directory, "cache.sdf"), host);
                }
                finally
                {
                    if (preview != null) preview.Dispose();
                    // Direct3D is stopped on the test's device manager before the saved one is put
                    // back.
                    DeviceManager.Instance.StopDirect3D();
                    devices.SetValue(null, oldDevices);
                    connection.SetValue(null, oldConnection);
                }
            }
        }

        private static int Argb(IPointData point)
        {
            // Colours are compared as ARGB integers because Color equality also compares names, so
            // Color.Blue would not equal an identical unnamed colour.
            return point.Bin.Color.ToArgb();
        }

        [Fact]
        public void TracesAreBuiltFromTheCacheAndSelectedByHoleID()
        {
            WithPreview((preview, cachePath, host) =>
            {
                preview.DrillholeProject = new CacheProject(cachePath + ".missing");
                // A cache path that does not exist makes CreateTraces return false.
                Assert.False(preview.CreateTraces(new[] { "H1" }));

                preview.DrillholeProject = new CacheProject(cachePath);
                // A repeated H1 and an unknown H9 still let the traces build.
                Assert.True(preview.CreateTraces(new[] { "H1", "H1", "H9" }));
                IPointData[] points = preview.ShowSelection(new[] { "H1", "H9" });
                // H9 has no survey, so only H1's collar comes back, in the selected colour.
                IPointData collar = Assert.Single(points);
                Assert.Equal(1000f, collar.X);
                Assert.Equal(2000f, collar.Y);
                // The third coordinate is the collar's Z of 300.
                Assert.Equal(300f, collar[2]);
                Assert.Equal(Color.Blue.ToArgb(), Argb(collar));

                // Clearing the selection puts a focused trace back to highlighted, others to background.
                preview.ShowSelection(new string[0]);
                // The point taken earlier changes colour, so selection restyles existing points
                // rather than returning new ones.
                Assert.Equal(Color.LightGray.ToArgb(), Argb(collar));
                preview.FocusedTraces = new[] { "H1" };
                preview.ShowSelection(new[] { "H1" });
                preview.ShowSelection(new string[0]);
                // Black at alpha 150 marks the focused trace once its selection is cleared.
                Assert.Equal(Color.FromArgb(150, Color.Black).ToArgb(), Argb(collar));
            });
        }

        [Fact]
        public void TheHostsCollarSelectionIsShownAndSentBack()
        {
            WithPreview((preview, cachePath, host) =>
            {
                preview.DrillholeProject = new CacheProject(cachePath);
                Assert.True(preview.CreateTraces(new[] { "H1" }));
                // The quote in A"B checks that hole IDs are escaped on the way back to the host.
                host.Selected = new[] { "H1", "A\"B" };

                // A selection from another table is left alone.
                host.BaseTable = "Assays";
                preview.LoadMapInfoSelection();
                // With the selection on another table, not even the query is closed.
                Assert.Empty(host.Commands);

                host.BaseTable = "Collars";
                preview.LoadMapInfoSelection();
                // The selection query is closed after it is read.
                Assert.Equal(new[] { "Close Table Query1" }, host.Commands);
                // The camera is aimed at a new selection, and not again at the one shown on the next poll.
                Assert.True(Reflect.Get<bool>(preview, "_animateToTarget"));
                Reflect.Set(preview, "_animateToTarget", false);
                preview.LoadMapInfoSelection();
                Assert.False(Reflect.Get<bool>(preview, "_animateToTarget"));

                host.Commands.Clear();
                preview.SaveSelectionInMapInfo();
                // Hole IDs are quoted, and an inner quote is doubled in the IN list.
                Assert.Equal(new[] { "SELECT * FROM Collars WHERE HoleID IN (\"H1\",\"A\"\"B\")" }, host.Commands);
            });
        }

        [Fact]
        public void ADownholeBuildWithoutItsCacheDrawsNothing()
        {
            WithPreview((preview, cachePath, host) =>
            {
                preview.DrillholeProject = new CacheProject(cachePath + ".missing");
                preview.DownholeSettings = new Galrono.Drillholes.Downhole.DownholeStore();
                // With no cache file the downhole build returns null rather than a graph.
                Assert.Null(Reflect.Call(preview, "UpdateDownholeGraph"));
            });
        }
    }
}
