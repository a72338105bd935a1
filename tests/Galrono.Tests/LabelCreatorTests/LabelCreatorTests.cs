using System;
using System.IO;
using System.Reflection;
using Galrono;
using Interop.MapInfo;
using LabelCreator;
using Xunit;

namespace Galrono.Tests.LabelCreatorTests
{
    public class LabelCreatorTests
    {
        // Plays the host: map window 3 shows the labelled table and the output, and the main MBX
        // answers the label request with the reply given.
        private class LabelHost : DMapInfo, DMBApplications, DMapBasicApplication
        {
            public string Reply, Query, Settings;

            public string Eval(string expression)
            {
                // Only the first label request is kept. The settings file named after the ';' is
                // read during the call, so Settings holds what the engine wrote before asking.
                if (Query == null && expression.StartsWith("CreateLabelsFromXML;"))
                {
                    Query = expression;
                    Settings = File.ReadAllText(expression.Substring(expression.IndexOf(';') + 1));
                    return Reply;
                }
                switch (expression)
                {
                    case "WindowInfo(3, 3)": return "1";
                    case "MapperInfo(3, 9)": return "2";
                    // Layer 1 is the labelled table and layer 2 the output that the settings name
                    // as OutputTable.
                    case "LayerInfo(3, 1, 1)": return "Roads";
                    case "LayerInfo(3, 2, 1)": return "Cosmetic";
                }
                return "";
            }

            public void Do(string command) { }
            public object MBApplications { get { return this; } }
            public object Item(object index) { return this; }
            public object MBGlobals { get { return null; } }
        }

        private static LabelCreatorEngine NewEngine(LabelHost host)
        {
            MIConnection mapInfo = new MIConnection(false);
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, host);
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, -2);
            // The settings file lands in the temp path, which the request asserted below must
            // name.
            typeof(MIConnection).GetField("_strTempDir", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, Path.GetTempPath());
            LabelCreatorEngine engine = new LabelCreatorEngine(mapInfo);
            engine.InitThreadWorker = false;
            engine.SourceTable = "Roads";
            engine.SourceField = "Name";
            engine.CaseHandling = LabelCreatorEngine.CaseOptions.UpperCase;
            engine.WindowID = 3;
            return engine;
        }

        [Fact]
        public void CreateLabels_HandsTheLabelTextSettingsToTheHostAndReadsItsWarnings()
        {
            // The first field is T or F. With T, each field after the second becomes a warning
            // line ending in a newline.
            LabelHost host = new LabelHost { Reply = "T;12;Two labels overlap;One line too short" };
            LabelCreatorEngine engine = NewEngine(host);

            Assert.True(engine.CreateLabels());
            Assert.Equal("CreateLabelsFromXML;" + Path.Combine(Path.GetTempPath(), "labelsXML.xml"), host.Query);
            Assert.Contains("<SourceField>Name</SourceField>", host.Settings);
            Assert.Contains("<CaseHandling>UpperCase</CaseHandling>", host.Settings);
            Assert.Contains("<OutputTable>Cosmetic</OutputTable>", host.Settings);
            Assert.Equal("Two labels overlap" + Environment.NewLine + "One line too short" + Environment.NewLine, engine.LastWarningMessage);

            // A fresh host and engine, since the host keeps only its first request.
            host = new LabelHost { Reply = "F;No label column" };
            engine = NewEngine(host);
            Assert.False(engine.CreateLabels());
            Assert.Equal("No label column", engine.LastErrorMessage);
        }

        [Fact]
        public void MakeValidTableName_ReplacesForbiddenCharactersAndStartsWithALetter()
        {
            // The space, '-' and '!' each become '_', and a leading '_' is added because the name
            // starts with a digit.
            Assert.Equal("_1_main_roads_", LabelCreatorEngine.MakeValidTableName("1 main-roads!"));
        }
    }
}
