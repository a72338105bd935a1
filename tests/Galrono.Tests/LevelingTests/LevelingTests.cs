using System.Data;
using Galrono;
using Leveling;
using Xunit;

namespace Galrono.Tests.LevelingTests
{
    public class LevelingTests
    {
        private static LevelingEngine Run(string[] groups, params LevelingEngine.LevelingType[] types)
        {
            // All six rows go into one table: zone A holds Au 2, 4, 6 and zone B holds 10, 20, 30,
            // so each zone's mean is twice its middle value.
            DataTable table = new DataTable("Samples");
            table.Columns.Add("Au", typeof(double));
            table.Columns.Add("Zone", typeof(string));
            double[] au = { 2, 4, 6, 10, 20, 30 };
            for (int i = 0; i < au.Length; i++)
                table.Rows.Add(au[i], i < 3 ? "A" : "B");
            // InputTable and OutputTable are the same table, so the leveled columns land beside
            // Au, and Column reads them back from InputTable.
            LevelingEngine engine = new LevelingEngine(new MIConnection(false));
            engine.InputTable = table;
            engine.OutputTable = table;
            engine.LevelFieldsArray = new[] { "Au" };
            engine.GroupFieldsArray = groups;
            engine.LevelingOperationsArray = types;
            engine.CreateLeveling(null);
            // Every run must succeed, or the column asserts below read columns that were never
            // added.
            Assert.Equal(Result.Success, engine.ErrorCode);
            return engine;
        }

        private static double[] Column(LevelingEngine engine, string name)
        {
            return DatabaseView.GetFieldValueArray(engine.InputTable, name, "", double.NaN);
        }

        private static double[] Round(double[] values)
        {
            // Ten places absorb floating-point noise in quotients that should be whole or simple
            // fractions.
            return System.Array.ConvertAll(values, v => System.Math.Round(v, 10));
        }

        [Fact]
        public void MeanAndZScore_PerGroup_UseEachGroupsOwnMeanAndStandardDeviation()
        {
            LevelingEngine engine = Run(new[] { "Zone" }, LevelingEngine.LevelingType.Mean, LevelingEngine.LevelingType.Zscore);
            // Zone A's mean is 4, so 2, 4, 6 become 0.5, 1, 1.5; zone B's mean is 20, so 10, 20,
            // 30 give the same values.
            Assert.Equal(new[] { 0.5, 1, 1.5, 0.5, 1, 1.5 }, Column(engine, "Au_Zone_Mean"));
            // Zone A's deviation is sqrt((4 + 0 + 4) / 2) = 2 and zone B's is sqrt((100 + 0 + 100)
            // / 2) = 10, so both zones score -1, 0, 1.
            Assert.Equal(new[] { -1.0, 0, 1, -1, 0, 1 }, Round(Column(engine, "Au_Zone_ZScore")));
        }

        [Fact]
        public void WithoutGroups_AllRowsFormOneGroup()
        {
            LevelingEngine engine = Run(new string[0], LevelingEngine.LevelingType.Mean, LevelingEngine.LevelingType.StandardDeviation);
            // With no group field the column name drops the group part, and the overall mean is 72
            // / 6 = 12.
            Assert.Equal(Round(new[] { 2 / 12.0, 4 / 12.0, 6 / 12.0, 10 / 12.0, 20 / 12.0, 30 / 12.0 }), Round(Column(engine, "Au_Mean")));
            // The deviations from 12 are -10, -8, -6, -2, 8, 18; their squares sum to 592, divided
            // by n - 1 = 5.
            double sd = System.Math.Sqrt((100 + 64 + 36 + 4 + 64 + 324) / 5.0);
            Assert.Equal(30 / sd, Column(engine, "Au_SD")[5], 10);
        }

        [Fact]
        public void AnEngineRunAgainWithGroupsAndNoLogType_LevelsEveryGroup()
        {
            // The first run, ungrouped with Log_Mean, leaves its own column in the table that the
            // second run starts from.
            LevelingEngine engine = Run(new string[0], LevelingEngine.LevelingType.Log_Mean);
            DataTable table = engine.InputTable.Copy();
            engine.InputTable = table;
            engine.OutputTable = table;
            engine.GroupFieldsArray = new[] { "Zone" };
            engine.LevelingOperationsArray = new[] { LevelingEngine.LevelingType.Mean };
            // An empty list means the rerun raised no message box.
            Assert.Empty(Dialogs.Answered(() => engine.CreateLeveling(null)));
            Assert.Equal(Result.Success, engine.ErrorCode);
            Assert.Equal(new[] { 0.5, 1, 1.5, 0.5, 1, 1.5 }, Column(engine, "Au_Zone_Mean"));
        }

        [Fact]
        public void SummaryColumns_ListTheFieldByItsCaption()
        {
            DataTable table = new DataTable("Samples");
            // The caption, not the column name, is what the summary text must show.
            table.Columns.Add("Au", typeof(double)).Caption = "Gold";
            foreach (double au in new double[] { 2, 4, 6, 10, 20, 30 })
                table.Rows.Add(au);
            LevelingEngine engine = new LevelingEngine(new MIConnection(false));
            engine.InputTable = table;
            engine.OutputTable = table;
            engine.LevelFieldsArray = new[] { "Au" };
            engine.GroupFieldsArray = new string[0];
            engine.LevelingOperationsArray = new[] { LevelingEngine.LevelingType.Mean };
            engine.IncludeSummaryColumns = true;
            engine.Threshold = 1;
            Assert.Empty(Dialogs.Answered(() => engine.CreateLeveling(null)));
            Assert.Equal(Result.Success, engine.ErrorCode);
            // Row 5's leveled mean is 30 / 12 = 2.5, which clears the threshold of 1.
            Assert.Equal("Gold(2.5)", table.Rows[5]["Summary_Mean_1"]);
            // The raw summary carries the unleveled value, 30.
            Assert.Equal("Gold(30)", table.Rows[5]["SummaryRaw_Mean_1"]);
        }
    }
}
