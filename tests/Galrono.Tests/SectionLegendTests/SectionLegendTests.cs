using System;
using System.Collections.Generic;
using System.Reflection;
using Galrono;
using Galrono.Drillholes.Downhole;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.SectionLegendTests
{
    public class SectionLegendTests
    {
        // Plays the host: records the MapBasic sent and answers every query with "1".
        private class RecordingHost : DMapInfo
        {
            public List<string> Commands = new List<string>();
            /// <summary>
            /// Every query gets "1", so the legend's layout depends only on the store.
            /// </summary>
            public string Eval(string expression) { Commands.Add("EVAL " + expression); return "1"; }
            public void Do(string command) { Commands.Add(command); }
            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void LegendHoleGrowsWithDisplaysAndLabelsActiveOnes()
        {
            RecordingHost host = new RecordingHost();
            MIConnection mapInfo = new MIConnection(false);
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, host);
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, -2);

            DownholeStore store = new DownholeStore("S");
            store.Add(new DownholeTextDisplay { Table = "Assay", Field = "Lith" });
            // Inactive, but it still lengthens the hole. It just gets no label.
            store.Add(new DownholeHistogramDisplay { Table = "Assay", Field = "Au", Active = false });
            store.Add(new DownholeLinegraphDisplay { Table = "Assay", Field = "Cu", PlotSide = DownholePlotSide.Hangingwall });

            // Loaded by assembly-qualified name, so the CreateSectionLegend assembly must be
            // loadable from the test output.
            Type engineType = Type.GetType("CreateSectionLegend.CreateSectionLegendEngine, CreateSectionLegend");
            object engine = Activator.CreateInstance(engineType, mapInfo);
            engineType.GetMethod("CreateLegend", new[] { typeof(Galrono.IO.Drillholes.MapInfoDrillholeSection), typeof(DownholeStore), typeof(string) })
                .Invoke(engine, new object[] { null, store, "/tmp/S_Legend.tab" });

            // Joined so each check can find its command anywhere in the sequence.
            string all = string.Join("\n", host.Commands);
            // Hole length 5 + 2 per display (3) = 11; labels step up 2 per active display from 1,
            // and a hangingwall graph is labelled 4 units left of the hole.
            Assert.Contains("Create Line Into Variable _TempObj (0, 0) (0, 11)", all);
            Assert.Contains("Create Text Into Variable _TempObj \"Lith\" (0, 3)", all);
            Assert.Contains("Create Text Into Variable _TempObj \"Cu\" (-4, 5)", all);
            Assert.DoesNotContain("\"Au\"", all);
        }
    }
}
