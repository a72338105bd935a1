using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using ExportDrillholesToDXF;
using Galrono.Drillholes;
using Galrono.IO.Drillholes;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.ExportDrillholesToDXFTests
{
    public class ExportDrillholesToDXFTests : IDisposable
    {
        // Plays the host's part: a query of one hole makes it current, and each field of the
        // query reads that hole's value; a selection is two rows "Query1" of table SelTable, whose
        // hole IDs are DH1, DH2 in field HOLEID and TR1, TR2 in field TRENCHID.
        private class HoleHost : DMapInfo
        {
            public List<string> Queries = new List<string>();
            public string SelTable = "";
            private int _row;

            public string Eval(string expression)
            {
                switch (expression)
                {
                    case "SelectionInfo(1)": return SelTable;
                    case "SelectionInfo(2)": return "Query1";
                    case "TableInfo(Query1, 8)": return "2";
                    case "Query1.HOLEID": return "DH" + _row;
                    case "Query1.TRENCHID": return "TR" + _row;
                }
                return "";
            }

            public void Do(string command)
            {
                Match m = Regex.Match(command, @"^Fetch Rec (\d+) From Query1$");
                if (m.Success)
                    _row = int.Parse(m.Groups[1].Value);
                if (command.StartsWith("SELECT"))
                    Queries.Add(command);
            }

            public object MBApplications { get { return null; } }
        }

        private class Progress : Galrono.IProgressCallback
        {
            public int Max, Ticks;
            public bool Abort;
            public void Begin(int minimum, int maximum) { Max = maximum; }
            public void Increment(int value) { Ticks += value; }
            public bool IsAborting { get { return Abort; } }
            public void SetText(string text) { }
            public void StepTo(int value) { }
            public Galrono.IProgressCallback CreateProgressGroup() { return null; }
            public void End() { }
        }

        // A project of drillhole collars "Collars" and trench collars "Trenches", with no surveys.
        private class Project : MapInfoDrillholeProject
        {
            public Project()
            {
                DrillholeCollarTable = new DrillholeTable(this, "Collars", "Collars.TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
                CosteanCollarTable = new DrillholeTable(this, "Trenches", "Trenches.TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.CosteanCollar);
                this[DrillholeCollarFields.HoleID] = "HOLEID";
                this[CosteanCollarFields.HoleID] = "TRENCHID";
            }

            protected override DrillholeTable LoadTable(DrillholeTable.TableUsage usage, int tableIndex) { return null; }
        }

        private static readonly FieldInfo Instance = typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
        private readonly object _savedInstance = Instance.GetValue(null);
        private readonly HoleHost _host = new HoleHost();
        private readonly MIConnection _mapInfo = new MIConnection(false);
        private readonly Project _project;

        public ExportDrillholesToDXFTests()
        {
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_mapInfo, _host);
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_mapInfo, -2);
            // Made once the connection reaches the host, which it asks for its version.
            _project = new Project();
        }

        public void Dispose()
        {
            Instance.SetValue(null, _savedInstance);
        }

        private ExportDrillholesEngine NewEngine()
        {
            // As the form builds it: one desurvey engine for the drillholes, one for the trenches.
            return new ExportDrillholesEngine(new DeSurveyEngine(_mapInfo, _project), new DeSurveyEngine(_mapInfo, _project));
        }

        private static readonly CollarIDInfo[] Collars =
        {
            new CollarIDInfo("DH1", DeSurveyEngine.Survey_Mode.Downhole), new CollarIDInfo("TR\"1", DeSurveyEngine.Survey_Mode.Trench)
        };

        [Fact]
        public void Export_DesurveysEachHoleFromItsOwnCollarTable_BeforeWritingTheDxf()
        {
            ExportDrillholesEngine engine = NewEngine();
            Progress progress = new Progress();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dxf");

            // The DXF writer is the native dialogs.dll, which is not here: the export computes the
            // bounds pass, fails to create the file and reports why; closing the file fails too.
            Assert.Throws<DllNotFoundException>(() => engine.ExportToDXF(file, Collars, progress));
            Assert.Contains("dialogs", engine.LastError);

            Assert.Equal(new[]
            {
                "SELECT * FROM Collars WHERE HOLEID = \"DH1\" into _surveySubset NoSelect",
                "SELECT * FROM Trenches WHERE TRENCHID = \"TR\"\"1\" into _surveySubset NoSelect"
            }, _host.Queries);
            // Two passes over the holes; the first one ran.
            Assert.Equal(4, progress.Max);
            Assert.Equal(2, progress.Ticks);
        }

        [Fact]
        public void Export_AbortingStopsThePassAfterTheCurrentHole()
        {
            Progress progress = new Progress { Abort = true };
            Assert.Throws<DllNotFoundException>(() => NewEngine().ExportToDXF("x.dxf", Collars, progress));
            Assert.Single(_host.Queries);
            Assert.Equal(1, progress.Ticks);
        }

        // The map selection preselects holes only when it is on a collar table.
        [Theory]
        [InlineData("Collars", "DH1|DH2")]
        [InlineData("Trenches", "TR1|TR2")]
        [InlineData("Assays", null)]
        [InlineData("", null)]
        public void SelectedCollars_AreTheSelectionsHoleIdsOnACollarTable(string table, string expected)
        {
            _host.SelTable = table;
            string[] ids = ExportDrillholesEngine.GetSelectedCollars(_mapInfo, _project);
            Assert.Equal(expected, ids == null ? null : string.Join("|", ids));
        }
    }
}
