using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AlphaBetaAngles.UI;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.AlphaBetaAngles
{
    public class AlphaBetaConverterTests
    {
        private static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
            {
                // Hole and the survey's *_DB columns hold text, so a blank survey value can be
                // given as "".
                table.Columns.Add(column, column == "Hole" || column.EndsWith("_DB") ? typeof(string) : typeof(double));
            }
            foreach (object[] row in rows)
            {
                table.Rows.Add(row);
            }
            return table;
        }

        [Fact]
        public void StructuresTakeDipAndDipDirectionFromTheSurveyAtTheirDepth()
        {
            // H1 plunges 60 to the north from the collar and is vertical from 50 m; H2's survey has a
            // blank segment, so the whole hole is dropped.
            DataTable survey = Table(new[] { "CollarID_DB", "SegmentLength_DB", "Azimuth_DB", "Dip_DB" },
                new object[] { "H1", "0", "0", "-60" }, new object[] { "H1", "50", "0", "-90" },
                new object[] { "H2", "", "0", "-60" });
            DataTable structures = Table(new[] { "Hole", "Depth", "Alpha", "Beta" },
                new object[] { "H1", 10.0, 90.0, 0.0 },   // across the core: dips 30 away from the hole
                new object[] { "H1", 60.0, 30.0, 0.0 },   // vertical hole: dip is 90 - alpha
                new object[] { "H1", 20.0, 95.0, 0.0 },   // alpha out of range
                new object[] { "H2", 10.0, 45.0, 90.0 }); // no survey
            List<string> errors = new List<string>();

            int converted = AlphaBetaConverter.ConvertStructures(survey.CreateDataReader(), structures,
                "Hole", "Depth", "Alpha", "Beta", "Dip", "DipDir", errors);

            // Two rows convert; the 95° row and the H2 row each add one error and keep a null Dip.
            Assert.Equal(2, converted);
            Assert.Equal(30, (double)structures.Rows[0]["Dip"], 6);
            Assert.Equal(180, (double)structures.Rows[0]["DipDir"], 6);
            Assert.Equal(60, (double)structures.Rows[1]["Dip"], 6);
            Assert.True(structures.Rows[2].IsNull("Dip") && structures.Rows[3].IsNull("Dip"));
            Assert.Equal(2, errors.Count);
        }

        [Fact]
        public void AStructureAboveTheFirstSurveyStationTakesThatStationsOrientation()
        {
            // The hole's first station lies at the end of its first 10 m segment.
            DataTable survey = Table(new[] { "CollarID_DB", "SegmentLength_DB", "Azimuth_DB", "Dip_DB" }, new object[] { "H1", "10", "0", "-90" });
            // The structure at 5 m lies above the station at 10 m; that station is vertical, so
            // dip = 90 - 30 = 60.
            DataTable structures = Table(new[] { "Hole", "Depth", "Alpha", "Beta" }, new object[] { "H1", 5.0, 30.0, 0.0 });

            Assert.Equal(1, AlphaBetaConverter.ConvertStructures(survey.CreateDataReader(), structures,
                "Hole", "Depth", "Alpha", "Beta", "Dip", "DipDir", new List<string>()));
            Assert.Equal(60, (double)structures.Rows[0]["Dip"], 6);
        }

        [Theory]
        [InlineData("Dip", true)]
        [InlineData("", false)]
        [InlineData("Dip Dir", false)]
        [InlineData("A234567890123456789012345678", false)]
        [InlineData("1Dip", false)]
        [InlineData("Dip-1", false)]
        [InlineData("dipdir", false)]
        public void NewColumnNamesFollowTheTableRules(string name, bool valid)
        {
            // A null result means the name is valid. "dipdir" is refused because it matches the
            // other name passed, "DipDir", apart from case; the 28-character name is refused as
            // well.
            Assert.Equal(valid, AlphaBetaConverter.ValidateColumnName(name, "DipDir") == null);
        }

        // Plays the host's part: an open drillhole project whose structure table has a text
        // column among the numeric ones; an Update with a missing value is refused.
        private class StructuresHost : DMapInfo, DMBApplications, DMapBasicApplication, DMBGlobals, DMBGlobal
        {
            /// <summary>
            /// The part after the colon is what ColumnInfo(..., 3) returns: the text columns, Hole
            /// and Note, carry 1 and the numeric ones carry 8.
            /// </summary>
            public List<string> Columns = new List<string> { "Hole:1", "Depth:8", "Alpha:8", "Beta:8", "Note:1" };
            public List<Dictionary<string, string>> Rows = new List<Dictionary<string, string>>();
            public List<string> Updates = new List<string>();
            public bool Committed;
            /// <summary>
            /// A fresh project name on each run gives each run its own cache file.
            /// </summary>
            public string Project = "abtest" + Guid.NewGuid().ToString("N");
            private int _row;
            private string _global;

            public string Eval(string expression)
            {
                Match m = Regex.Match(expression, @"^TableInfo\(Structures, (\d+)\)$");
                if (m.Success)
                {
                    switch (m.Groups[1].Value)
                    {
                        case "4": return Columns.Count.ToString();
                        case "8": return Rows.Count.ToString();
                        case "19": return "STRUCTURES.TAB";
                    }
                    return "";
                }
                if (expression == "NumTables()")
                    return "1";
                if (expression == "TableInfo(1, 1)")
                    return "Structures";
                m = Regex.Match(expression, @"^ColumnInfo\(Structures, (\w+), (\d+)\)$");
                if (m.Success)
                {
                    // Columns are named either COLn (1-based) or by name. Any other attribute
                    // answers "20".
                    string column = m.Groups[1].Value.StartsWith("COL") ? Columns[int.Parse(m.Groups[1].Value.Substring(3)) - 1]
                        : Columns.First(c => c.StartsWith(m.Groups[1].Value + ":"));
                    return m.Groups[2].Value == "1" ? column.Split(':')[0] : m.Groups[2].Value == "3" ? column.Split(':')[1] : "20";
                }
                m = Regex.Match(expression, @"^Structures\.(\w+)$");
                string value;
                if (m.Success && Rows[_row].TryGetValue(m.Groups[1].Value, out value))
                    return value;
                return "";
            }

            public void Do(string command)
            {
                Match m;
                if ((m = Regex.Match(command, @"^Fetch Rec (\d+) From Structures$")).Success)
                    _row = int.Parse(m.Groups[1].Value) - 1;
                else if ((m = Regex.Match(command, @"^Alter Table Structures \(Add (\w+) Float\)$")).Success)
                    Columns.Add(m.Groups[1].Value + ":8");
                else if (command == "Commit Table Structures")
                    Committed = true;
                else if (command.StartsWith("Update"))
                {
                    // Only an Update that sets two numeric values is accepted. One with a missing
                    // value throws a COMException, as the host would.
                    m = Regex.Match(command, @"^Update Structures Set (\w+) = (-?[\d.]+), (\w+) = (-?[\d.]+) Where RowID = (\d+)$");
                    if (!m.Success)
                        throw new COMException("Unable to update database");
                    Updates.Add(command);
                    Rows[int.Parse(m.Groups[5].Value) - 1][m.Groups[1].Value] = m.Groups[2].Value;
                    Rows[int.Parse(m.Groups[5].Value) - 1][m.Groups[3].Value] = m.Groups[4].Value;
                }
            }

            public object MBApplications { get { return this; } }

            /// <summary>
            /// Records which global is asked for next, so that Value can answer for it.
            /// </summary>
            public object Item(object index)
            {
                _global = (string)index;
                return this;
            }

            string DMapBasicApplication.Eval(string expression) { return ""; }

            void DMapBasicApplication.Do(string command) { }

            public object MBGlobals { get { return this; } }

            public string Value
            {
                // The project name locates the survey cache; "Dhole" names the survey table inside
                // it.
                get { return _global == "g_strCurrentProjectName" ? Project : _global == "Dhole" ? "Survey" : ""; }
                set { }
            }
        }

        private static Dictionary<string, string> Structure(string hole, string depth, string alpha, string beta, string note)
        {
            return new Dictionary<string, string> { { "Hole", hole }, { "Depth", depth }, { "Alpha", alpha }, { "Beta", beta }, { "Note", note } };
        }

        [Fact]
        public void Create_OffersOnlyNumericColumns_AndWritesAndCommitsTheConvertedRowsOnly()
        {
            StructuresHost host = new StructuresHost();
            host.Rows.Add(Structure("H1", "10", "90", "0", "vein"));
            host.Rows.Add(Structure("H1", "20", "95", "0", "out of range"));
            host.Rows.Add(Structure("H1", "30", "30", "0", "fault"));
            // The survey cache of the project: H1 is vertical.
            string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Galrono", "Shell", host.Project + ".sdf");
            Directory.CreateDirectory(Path.GetDirectoryName(cache));
            new SqlCeEngine("Data Source='" + cache + "'").CreateDatabase();
            // The static _instance is read here and written back in finally, so whatever the test
            // leaves in it is undone.
            object instance = Reflect.Static(typeof(Galrono.MIConnection), "_instance").GetValue(null);
            try
            {
                using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + cache + "'"))
                {
                    connection.Open();
                    SqlCeCommand command = connection.CreateCommand();
                    command.CommandText = "CREATE TABLE [Survey] (CollarID_DB nvarchar(20), Depth_DB float, SegmentLength_DB float, Azimuth_DB float, Dip_DB float)";
                    command.ExecuteNonQuery();
                    // Depth 0, segment 0, azimuth 0, dip -90: H1 is vertical along its whole
                    // length.
                    command.CommandText = "INSERT INTO [Survey] VALUES ('H1', 0, 0, 0, -90)";
                    command.ExecuteNonQuery();
                }

                // The form's constructor connects to the host, so it is built as the constructor
                // does, with a connection to the host above.
                AlphaBetaConverter form = (AlphaBetaConverter)FormatterServices.GetUninitializedObject(typeof(AlphaBetaConverter));
                typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
                Reflect.Call(form, "InitializeComponent");
                Galrono.MIConnection mapInfo = new Galrono.MIConnection(false);
                Reflect.Set(mapInfo, "_mapInfoApp", host);
                Reflect.Set(mapInfo, "_threadID", -2);
                Reflect.Set(form, "_mapInfo", mapInfo);

                ComboBox structures = Reflect.Get<ComboBox>(form, "structureCombo");
                structures.Items.Add("Structures");
                structures.SelectedIndex = 0;
                // Choosing the table fills the column lists with the numeric columns only, so Hole
                // and Note are left out.
                Assert.Equal(new[] { "Depth", "Alpha", "Beta" }, Reflect.Get<ComboBox>(form, "alphaCombo").Items.Cast<string>());
                Reflect.Get<ComboBox>(form, "holeCombo").SelectedItem = "Hole";
                Reflect.Get<ComboBox>(form, "depthCombo").SelectedItem = "Depth";
                Reflect.Get<ComboBox>(form, "alphaCombo").SelectedItem = "Alpha";
                Reflect.Get<ComboBox>(form, "betaCombo").SelectedItem = "Beta";

                // The messages it shows are closed as they open.
                List<string> messages = Dialogs.Answered(() => Reflect.Call(form, "createButton_Click"));

                // The computed values are rounded to whole numbers before comparing. Row 1: alpha
                // 90 in a vertical hole gives dip 0. Row 3: alpha 30 gives dip 60. The 95° row 2
                // is skipped, so no Update is sent for it.
                Assert.Equal(new[] { "Update Structures Set Dip = 0, DipDir = 180 Where RowID = 1", "Update Structures Set Dip = 60, DipDir = 0 Where RowID = 3" },
                    host.Updates.Select(u => Regex.Replace(u, @"-?\d+\.\d+", x => Math.Round(double.Parse(x.Value, System.Globalization.CultureInfo.InvariantCulture)).ToString())));
                Assert.True(host.Committed);
                // The host's "Unable to update database" must never reach a message, which would
                // mean an Update with a missing value was sent.
                Assert.DoesNotContain(messages, text => text.Contains("Unable"));
            }
            finally
            {
                // Runs even when an assertion fails, so the cache file is always deleted
                // afterwards.
                Reflect.Static(typeof(Galrono.MIConnection), "_instance").SetValue(null, instance);
                File.Delete(cache);
            }
        }
    }
}
