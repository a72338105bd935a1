using System.Data;
using Galrono;
using Xunit;

namespace Galrono.Tests.Library
{
    public class ClassifierTests
    {
        [Fact]
        public void EachChannelAboveItsThresholdGivesOneDigitOfTheCodeAndNullGivesN()
        {
            DataTable table = new DataTable("samples");
            table.Columns.Add("R", typeof(double));
            table.Columns.Add("G", typeof(double));
            // The blue column holds a null for the second row.
            table.Columns.Add("B", typeof(object));
            // In row 0, R gives 10 > 5 → 1 and G gives 1 ≤ 4 → 0. B gives 7, which equals its
            // threshold and is not above it → 0. So the code is "100".
            table.Rows.Add(10.0, 1.0, 7.0);
            // In row 1, R gives 0 and G gives 5 > 4 → 1. The null B gives N, so the code is "01N".
            table.Rows.Add(1.0, 5.0, System.DBNull.Value);

            ClassifierNEW classifier = new ClassifierNEW(new MIConnection(false));
            classifier.InputTable = table;
            // The Class column is not declared, so the classification adds it to the output table.
            classifier.OutputTable = table;
            classifier.ClassField = "Class";
            classifier.RedChannel = "R";
            classifier.GreenChannel = "G";
            classifier.BlueChannel = "B";
            classifier.RedThreshold = 5;
            classifier.GreenThreshold = 4;
            classifier.BlueThreshold = 7;
            classifier.CreateRGBClassification(null);

            Assert.Equal(Result.Success, classifier.ErrorCode);
            Assert.Equal("100", table.Rows[0]["Class"]);
            Assert.Equal("01N", table.Rows[1]["Class"]);
        }

        /// <summary>Plays the host's part: keeps the last event processing command.</summary>
        private class EventHost : Interop.MapInfo.DMapInfo
        {
            public string EventProcessing = "";
            public string Eval(string expression) { return ""; }
            public void Do(string command) { if (command.StartsWith("Set Event Processing")) EventProcessing = command; }
            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void TheHostsEventProcessingIsBackOnAfterAClassification()
        {
            DataTable table = new DataTable("samples");
            table.Columns.Add("R", typeof(double));
            table.Rows.Add(10.0);
            EventHost host = new EventHost();
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            // Recording a thread sends Do to the host object.
            Reflect.Set(mapInfo, "_threadID", -2);

            ClassifierNEW classifier = new ClassifierNEW(mapInfo);
            classifier.InputTable = table;
            classifier.OutputTable = table;
            classifier.ClassField = "Class";
            // All three channels read the same column, and the thresholds keep their defaults.
            classifier.RedChannel = classifier.GreenChannel = classifier.BlueChannel = "R";
            classifier.CreateRGBClassification(null);

            Assert.Equal(Result.Success, classifier.ErrorCode);
            // The last event processing command must turn processing back on.
            Assert.Equal("Set Event Processing On", host.EventProcessing);
        }
    }
}
