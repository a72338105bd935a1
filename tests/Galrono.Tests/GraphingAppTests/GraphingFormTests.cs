/*
 * Drives the main graphing window through its private button handlers, then checks the graph
 * windows, exports, dialogs and workspace files that result. Each test gets a window whose
 * constructor runs only after a host connection has been placed in it. Dispose closes every table
 * and clears the form's static instance. Tables are opened into the shared DataManager and drawn
 * through Drawn, which adds the windows and runs one Update and Render pass. The tests share these
 * static singletons, so they sit in one xUnit collection and none of them run at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono;
using Galrono.Graph.PointData;
using Graphing;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.GraphingAppTests
{
    // The main window built as its constructor does, with a stand-in host (the constructor
    // checks the host connection first), then driven through its handlers.
    [Collection("GraphingForm")]
    public class GraphingFormTests : IDisposable
    {
        /// <summary>
        /// A unique folder for each test instance, created in the constructor and deleted with its
        /// contents in Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "GraphingFormTests" + Guid.NewGuid().ToString("N"));
        private GraphingForm _form;

        /// <summary>
        /// Answers one Eval query with "1" and every other with an empty string, ignores commands
        /// and reports no applications.
        /// </summary>
        private class Host : DMapInfo
        {
            public string Eval(string expression) { return expression == "SystemInfo(17)" ? "1" : ""; }
            public void Do(string command) { }
            public object MBApplications { get { return null; } }
        }

        public GraphingFormTests()
        {
            Directory.CreateDirectory(_dir);
            // The program starts with no bins: those of the process's earlier tests would be
            // saved with the workspace and fail to load onto this table.
            Reflect.Static(typeof(BinManager), "_instance").SetValue(null, null);
            // GetUninitializedObject allocates the form without running its constructor, so
            // _mapInfo can be set before the constructor runs on the same object.
            _form = (GraphingForm)FormatterServices.GetUninitializedObject(typeof(GraphingForm));
            MIConnection mapInfo = new MIConnection(false);
            // The connection's private host and thread-id fields are set directly, so its calls
            // reach Host.
            Reflect.Set(mapInfo, "_mapInfoApp", new Host());
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(_form, "_mapInfo", mapInfo);
            // Runs the parameterless constructor on the allocated instance, as new would, but
            // after _mapInfo is in place.
            typeof(GraphingForm).GetConstructor(Type.EmptyTypes).Invoke(_form, null);
            _form.Show();
            // DoEvents handles the messages queued by Show before a test starts.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Tables are closed before the form is disposed, because DataManager.Instance is
            // shared and would otherwise carry them into the next test.
            _form.CloseAllDataTable();
            _form.Dispose();
            // Clears the static instance so the disposed form is not left behind as it.
            Reflect.Static(typeof(GraphingForm), "_instance").SetValue(null, null);
            Directory.Delete(_dir, true);
        }

        private DataManagerItem OpenDrilled()
        {
            System.Data.DataTable table = new System.Data.DataTable("Drilled");
            table.Columns.Add("Au", typeof(double));
            table.Columns.Add("Cu", typeof(double));
            table.Columns.Add("Logged", typeof(DateTime));
            // Au cycles through 0.5, 1.5 and 2.5 (0.5 + i % 3), giving three distinct values twice
            // each; Cu runs from 0 to 50 in steps of 10, and each row's Logged falls in a
            // different month.
            for (int i = 0; i < 6; i++)
                table.Rows.Add(0.5 + i % 3, 10 * i, new DateTime(2020, 1 + i, 5));
            return DataManager.Instance.OpenDataTable(table, null);
        }

        /// <summary>Shows the window as the graph buttons do and draws its graph as the display's render loop does.</summary>
        private IGraph Drawn(GraphDisplayForm[] windows)
        {
            _form.WindowAdd(windows);
            // Single asserts that the factory made exactly one window with one display.
            GraphDisplay display = (GraphDisplay)windows.Single().GraphDisplayArray.Single();
            IGraph graph = display.Graphs[0];
            graph.Update(display.DrawArgs);
            graph.Render(display.DrawArgs);
            return graph;
        }

        [Fact]
        public void ClosingAGraphWindowLeavesTheTablesPointsToItsOtherGraphs()
        {
            DataManagerItem item = OpenDrilled();
            GraphDisplayForm[] scatter = GraphFactory.NewScatter(null, false, new GraphAxisAssignment("Drilled", "Au", "Cu"));
            Drawn(scatter);
            IGraph histogram = Drawn(GraphFactory.NewVerticalHistogram(null, false, new GraphAxisAssignment("Drilled", "Au", "")));

            // Both graphs draw from the one table item; closing the scatter window must leave the
            // item's points and the histogram's cache at all six rows.
            scatter[0].Close();

            Assert.Equal(6, item.Points.Count);
            Assert.Equal(6, histogram.PointCreator.CachePoints.Count);
        }

        [Fact]
        public void PieRoseAndClocksDrawTheirGroupsOfNumbersAndDates()
        {
            OpenDrilled();
            GraphAxisAssignment number = new GraphAxisAssignment("Drilled", "Au", "");
            GraphAxisAssignment numbers = new GraphAxisAssignment("Drilled", "Au", "Au");
            GraphAxisAssignment dates = new GraphAxisAssignment("Drilled", "Logged", "Logged") { DateGrouping = DateTimeGrouping.Month };

            // Au has three distinct values, so the pie and the rose each get three groups.
            Assert.Equal(3, Drawn(GraphFactory.NewPie(null, false, number)).DataSource.Count);
            Assert.Equal(3, Drawn(GraphFactory.NewRose(null, false, number)).DataSource.Count);
            GraphDataClock clock = (GraphDataClock)Drawn(GraphFactory.NewClock(null, false, numbers));
            // The clock groups Au on both axes, so its outer and inner groups are the same three
            // values as text.
            Assert.Equal(new object[] { "0.5", "1.5", "2.5" }, clock.OuterGroups);
            Assert.Equal(clock.OuterGroups, clock.InnerGroups);
            clock = (GraphDataClock)Drawn(GraphFactory.NewRectClock(null, false, dates));
            // Grouped by month, the six rows fall into six outer groups; the round clock below is
            // drawn only to show that it does not throw.
            Assert.Equal(6, clock.OuterGroups.Length);
            Drawn(GraphFactory.NewClock(null, false, dates));
        }

        [Fact]
        public void ARoseOfTextGroupsExports()
        {
            System.Data.DataTable table = new System.Data.DataTable("Logged");
            table.Columns.Add("Rock", typeof(string));
            foreach (string rock in new[] { "Granite", "Basalt", "Granite" })
                table.Rows.Add(rock);
            DataManager.Instance.OpenDataTable(table, null);
            IGraph rose = Drawn(GraphFactory.NewRose(null, false, new GraphAxisAssignment("Logged", "Rock", "")));

            // Three rows with two distinct rock names; exporting into the Recorder from the
            // graphics stream tests must not throw.
            Assert.Null(Record.Exception(() => rose.Export(new Galrono.Tests.GraphicsStreamTests.Recorder())));
        }

        [Fact]
        public void GraphsOfAnEmptyTableDrawNothingWithoutFailing()
        {
            System.Data.DataTable table = new System.Data.DataTable("Empty");
            table.Columns.Add("Au", typeof(double));
            DataManager.Instance.OpenDataTable(table, null);
            GraphAxisAssignment au = new GraphAxisAssignment("Empty", "Au", "");

            // With no rows, each kind of graph ends with an empty data source instead of failing
            // while drawing.
            Assert.Equal(0, Drawn(GraphFactory.NewPie(null, false, au)).DataSource.Count);
            Assert.Equal(0, Drawn(GraphFactory.NewClock(null, false, new GraphAxisAssignment("Empty", "Au", "Au"))).DataSource.Count);
            Assert.Equal(0, Drawn(GraphFactory.NewVerticalHistogram(null, false, au)).DataSource.Count);
        }

        [Fact]
        public void XamlExportHoldsTheGraphsPointsAndItsAxes()
        {
            OpenDrilled();
            GraphDisplayForm[] scatter = GraphFactory.NewScatter(null, false, new GraphAxisAssignment("Drilled", "Au", "Cu"));
            Drawn(scatter);

            // SaveXAML returns the files it wrote, one here for the single display; the file is
            // deleted once it has been read.
            string file = XamlUtilities.SaveXAML(scatter[0].GraphDisplayArray, null).Single();
            string xaml = File.ReadAllText(file);
            File.Delete(file);
            // One Ellipse per row of the table, and at least one Line for the axes.
            Assert.Equal(6, System.Text.RegularExpressions.Regex.Matches(xaml, "<Ellipse").Count);
            Assert.Contains("<Line", xaml);
        }

        [Fact]
        public void GraphButtonsShowTheirNames()
        {
            foreach (string button in new[] { "Map", "PointScatter", "LineGraph", "BarGraph", "3DScatter", "Bubble", "Clock", "RectClock",
                "Rose", "StereogramGraph", "Table", "TernaryGraph", "GraphBuilder", "XAxis", "YAxis", "ZAxis" })
                Assert.NotEmpty(Reflect.Get<DevComponents.DotNetBar.ButtonItem>(_form, "buttonItem" + button).Text);
        }

        [Fact]
        public void AssignedFieldsMakeAScatterWindowAndAWorkspaceReopensTheTable()
        {
            string csv = Path.Combine(_dir, "Assays.csv");
            File.WriteAllText(csv, "Au,Cu\n1,10\n2,20\n3,30\n");
            // a file is read on a worker thread
            Assert.True(_form.OpenMRUFile(csv));
            // Waits up to 200 passes of 20 ms, about four seconds, pumping messages until the
            // table exists and the field list shows at least its two columns.
            for (int i = 0; i < 200 && (DataManager.Instance["Assays"] == null || _form.TablePanel.Items.Count < 2); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }

            ListView fields = _form.TablePanel;
            // Selecting Au and then Cu and clicking the assign buttons sets X and Y as a user
            // would, before the scatter button opens the window.
            fields.Items["Au"].Selected = true;
            Reflect.Call(_form, "assignXBtn_Click", this, EventArgs.Empty);
            fields.Items["Au"].Selected = false;
            fields.Items["Cu"].Selected = true;
            Reflect.Call(_form, "assignYBtn_Click", this, EventArgs.Empty);
            Reflect.Call(_form, "newScatterBtn_Click", this, EventArgs.Empty);

            GraphDisplayForm window = (GraphDisplayForm)_form.Layouts.Single().Form;
            IGraph graph = window.GraphDisplayArray.Single().Graphs[0];
            Assert.IsType<GraphScatter>(graph);
            Assert.Equal(3, graph.DataSource.Count);
            // Au and Cu are the table's first and second columns, indexes 0 and 1.
            Assert.Equal(0, graph.DataMemberX);
            Assert.Equal(1, graph.DataMemberY);

            string workspace = Path.Combine(_dir, "Assays.gmw");
            // SaveWorkspace is private, so it is called by reflection, and it must report success.
            Assert.True((bool)Reflect.Call(_form, "SaveWorkspace", workspace, false));
            _form.CloseAllDataTable();
            // With every table closed the DataManager is empty, so the counts after loading can
            // only come from the workspace reopening the table.
            Assert.Equal(0, DataManager.Instance.Count);

            Assert.True(_form.LoadWorkspace(workspace, false));
            Assert.Equal(3, DataManager.Instance["Assays"].Points.Count);
            GraphDisplayForm reopened = (GraphDisplayForm)_form.Layouts.Single().Form;
            Assert.Equal(3, reopened.GraphDisplayArray.Single().Graphs[0].DataSource.Count);
        }

        [Fact]
        public void AHistogramOfAYFieldOpensAHorizontalHistogramWindow()
        {
            OpenDrilled();
            _form.TablePanel.Items["Au"].Selected = true;
            // Only Y is assigned, and the histogram button then opens a horizontal histogram
            // rather than a vertical one.
            Reflect.Call(_form, "assignYBtn_Click", this, EventArgs.Empty);

            Reflect.Call(_form, "newHistBtn_Click", this, EventArgs.Empty);

            GraphDisplayForm window = (GraphDisplayForm)_form.Layouts.Single().Form;
            Assert.IsType<GraphHorizontalHistogram>(window.GraphDisplayArray.Single().Graphs[0]);
        }

        [Fact]
        public void TheColourAndVisibilityDialogsRecountAfterTheirLastRangeIsDeleted()
        {
            OpenDrilled();
            // Each dialog is built on Cu, shown, cleared of every range and then sent a
            // deleted-row event with null arguments; its handler must recount without throwing.
            foreach (Func<Form> open in new Func<Form>[] { () => new Graphing.Dialogs.FormColour { Field = "Cu" }, () => new Graphing.Dialogs.FormVisibility { Field = "Cu" } })
                using (Form dialog = open())
                {
                    dialog.Show();
                    Reflect.Call(dialog, "buttonRemoveAll_Click", this, EventArgs.Empty);

                    Assert.Null(Record.Exception(() => Reflect.Call(dialog, "dataGridView_UserDeletedRow", this, null)));
                }
        }

        [Fact]
        public void SizeByRankRunsFromTheMinimumToTheMaximumSize()
        {
            DataManagerItem item = OpenDrilled();

            // Ranking Cu maps the sizes onto the range 2 to 16, so the smallest and largest sizes
            // should be exactly those bounds.
            DataOperations.SizeByRank(item, "Cu", "", 2, 16, null);

            Assert.Equal(2f, item.Points.Cast<IPointData>().Min(p => p.Size));
            Assert.Equal(16f, item.Points.Cast<IPointData>().Max(p => p.Size));
        }

        [Fact]
        public void TurningLogXOnTwiceLeavesOneLogSuffixOnTheTitle()
        {
            OpenDrilled();
            GraphDisplayForm[] scatter = GraphFactory.NewScatter(null, false, new GraphAxisAssignment("Drilled", "Au", "Cu"));
            Drawn(scatter);
            IGraphDisplay display = scatter[0].GraphDisplayArray.Single();
            // DisplayUtil is reached through the form's assembly by name, and LogX is chosen by
            // its parameter types.
            System.Reflection.MethodInfo logX = typeof(GraphingForm).Assembly.GetType("Graphing.DisplayUtil").GetMethod("LogX", new[] { typeof(IGraphDisplay), typeof(bool) });

            logX.Invoke(null, new object[] { display, true });
            string title = display.XAxis.Title;
            logX.Invoke(null, new object[] { display, true });

            // A second call with true must not add the log suffix again.
            Assert.Equal(title, display.XAxis.Title);
        }

        [Fact]
        public void PreconditioningWithoutATableTellsTheUser()
        {
            // Dialogs.Answered collects the messages shown while the handler runs; with no table
            // open there is exactly one.
            List<string> messages = Dialogs.Answered(() => Reflect.Call(_form, "buttonItemPreconditionData_MouseDown", this, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));

            Assert.Single(messages);
        }

        [Fact]
        public void APlugInGraphOfSingleAssignmentsOpensItsWindow()
        {
            OpenDrilled();

            // A plug-in request with single X and Y assignments must open exactly one window.
            Assert.True(_form.Plugins.CreateGraph(GraphType.Scatter, new GraphAxisAssignment("Drilled", "Au", "Cu")));
            Assert.Single(_form.Layouts);
        }
    }
}
