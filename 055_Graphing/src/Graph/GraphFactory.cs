using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// Makes graph windows: reads the fields assigned in the table panel (X, Y, Z, group,
    /// filter, order), checks them against what a graph needs, and builds each kind of graph
    /// on the table's points.
    /// </summary>
    public static class GraphFactory
    {
        #region Fields
        /// <summary>The current table, without fields; null (and a message) when no table is open.</summary>
        public static GraphAxisAssignment GetTable(bool showErrorMessages)
        {
            DataManagerItem item = DataManager.Instance.CurrentTable;
            if (item == null)
            {
                if (showErrorMessages)
                    Util.AlertUser(Resource.SelectALoadedTable);
                return null;
            }
            // The assignment carries only the table name. GetFields adds the fields.
            return new GraphAxisAssignment(item.Table.Name);
        }

        /// <summary>
        /// The assignments of the table panel, one per X/Y pair (several X or Y fields give
        /// several graphs). A requirement of true needs the field, false refuses it, null leaves
        /// it free; null is returned (after a message when showErrorMessages) when they are not met.
        /// </summary>
        public static GraphAxisAssignment[] GetFields(GraphType graphType, bool? requireXorY, bool? requireX = null, bool? requireY = null,
            bool? requireZ = null, bool? requireGroup = null, bool? requireFilter = null, bool? requireOrder = null,
            bool showErrorMessages = true, bool dipErrors = false)
        {
            GraphAxisAssignment table = GetTable(showErrorMessages);
            if (table == null)
                return null;
            Dictionary<string, List<string>> assigned = GraphingForm.Instance.TablePanel.Assignments(table.Table);
            // A role with no assigned field reads as an empty list, and only the first Z, group,
            // filter and order field is used.
            Func<string, List<string>> of = key => assigned.ContainsKey(key) ? assigned[key] : new List<string>();
            List<string> xs = of("X"), ys = of("Y");
            string z = of("Z").FirstOrDefault(), group = of("Group").FirstOrDefault();
            string filter = of("Filter").FirstOrDefault(), order = of("Order").FirstOrDefault();

            string error = null;
            // The checks run in order and report only the first unmet requirement.
            if (requireXorY == true && xs.Count == 0 && ys.Count == 0)
                error = "Assign an X or a Y field.";
            else if (!Meets(requireX, xs.Count > 0)) error = Need("X", requireX);
            else if (!Meets(requireY, ys.Count > 0)) error = Need("Y", requireY);
            else if (!Meets(requireZ, z != null)) error = Need("Z", requireZ);
            else if (!Meets(requireGroup, group != null)) error = Need("group", requireGroup);
            else if (!Meets(requireFilter, filter != null)) error = Need("filter", requireFilter);
            else if (!Meets(requireOrder, order != null)) error = Need("order", requireOrder);
            if (error != null)
            {
                // dipErrors suppresses the message but still returns null.
                if (showErrorMessages && !dipErrors)
                    Util.AlertUser(string.Format("{0}: {1}", graphType, error));
                return null;
            }

            List<GraphAxisAssignment> result = new List<GraphAxisAssignment>();
            // Every X is paired with every Y, e.g. 2 X and 3 Y give 6 assignments. An empty list
            // counts as one empty field, so X-only or Y-only still gives one assignment per field.
            foreach (string x in xs.DefaultIfEmpty(string.Empty))
                foreach (string y in ys.DefaultIfEmpty(string.Empty))
                    result.Add(new GraphAxisAssignment(table.Table, x, y) { Z = z, Group = group, Filter = filter, Order = order });
            return result.ToArray();
        }

        private static bool Meets(bool? requirement, bool assigned)
        {
            // Null accepts either state. True needs the field and false refuses it.
            return requirement == null || requirement.Value == assigned;
        }

        private static string Need(string field, bool? requirement)
        {
            return requirement == true ? string.Format("assign a {0} field.", field) : string.Format("this graph takes no {0} field.", field);
        }
        #endregion

        #region Building
        private static short Column(DataManagerItem item, string name)
        {
            // An empty name gives -1 (no column). Otherwise the table's index, narrowed to short.
            return (short)(string.IsNullOrEmpty(name) ? -1 : item.Table.Columns.IndexOf(name));
        }

        /// <summary>The points of the assignment (those passing its filter), ordered by its order field.</summary>
        private static Points PointsOf(GraphAxisAssignment field, string name)
        {
            DataManagerItem item = field.Item;
            IEnumerable<IPointData> points = DataOperations.FilteredPoints(item, field.Filter);
            // X, Y, Z, Group, Filter and Order are read through Length here and below, so an
            // assignment must hold non-null strings.
            if (field.Order.Length > 0)
                points = DataOperations.OrderedPoints(points, item.Table.Columns.IndexOf(field.Order));
            // With neither filter nor order, the table's own point list is used, so the graph
            // shares it with the table.
            if (field.Filter.Length == 0 && field.Order.Length == 0)
                return item.Points;
            Points subset = PointsFactory.CreatePoints(name, 0);
            subset.AddRange(points);
            return subset;
        }

        private static string Title(GraphAxisAssignment field)
        {
            if (field.X.Length > 0 && field.Y.Length > 0)
                return string.Format("{0}: {1} / {2}", field.Table, field.Y, field.X);
            return string.Format("{0}: {1}", field.Table, field.X.Length > 0 ? field.X : field.Y);
        }

        /// <summary>Puts a graph on the table's points into the display, one per group value when grouped.</summary>
        private static void AddGraphs(GraphDisplay display, GraphAxisAssignment field, Func<IGraph> create, bool splitGroups)
        {
            DataManagerItem item = field.Item;
            Points points = PointsOf(field, Title(field));
            IEnumerable<IGrouping<object, IPointData>> groups;
            // Group values are ordered by GroupComparer, so the graphs appear in that order.
            if (splitGroups && field.Group.Length > 0)
            {
                int column = item.Table.Columns.IndexOf(field.Group);
                groups = points.GroupBy(p => p.DataSource[column]).OrderBy(g => g.Key, new GroupComparer());
            }
            else
                groups = new[] { points.GroupBy(p => (object)Title(field)).FirstOrDefault() }.Where(g => g != null);
            bool any = false;
            foreach (IGrouping<object, IPointData> group in groups)
            {
                // create is called once per group. With splitGroups false that is exactly one
                // call, so a factory returning a single instance is enough.
                IGraph graph = create();
                graph.Name = Convert.ToString(group.Key);
                Points data = points;
                if (splitGroups && field.Group.Length > 0)
                {
                    data = PointsFactory.CreatePoints(graph.Name, 0);
                    data.AddRange(group);
                }
                graph.DataSource = data;
                graph.DataMemberX = Column(item, field.X);
                graph.DataMemberY = Column(item, field.Y);
                graph.DataMemberZ = Column(item, field.Z);
                display.Graphs.Add(graph);
                any = true;
            }
            if (!any)
            {
                IGraph graph = create();
                graph.Name = Title(field);
                graph.DataSource = points;
                graph.DataMemberX = Column(item, field.X);
                graph.DataMemberY = Column(item, field.Y);
                graph.DataMemberZ = Column(item, field.Z);
                display.Graphs.Add(graph);
            }
            display.XAxis.Title = field.X;
            display.YAxis.Title = field.Y;
            // The Z title is set only when a Z field is assigned, so an earlier title stays
            // otherwise.
            if (field.Z.Length > 0)
                display.ZAxis.Title = field.Z;
        }

        /// <summary>Puts a graph of grouped points (counts per group) into the display.</summary>
        private static void AddGroupedGraph(GraphDisplay display, GraphAxisAssignment field, IGraph graph)
        {
            DataManagerItem item = field.Item;
            GroupedPlot plot = new GroupedPlot(graph.GetType());
            plot.DateGrouping = field.DateGrouping;
            // The grouped plot builds its own points from the filtered points. The graph shows
            // those counts, not the raw points.
            plot.Init(item.Table, PointsOf(field, Title(field)), string.Empty, field.X, field.Y, field.Z, field.Group);
            graph.Name = Title(field);
            graph.PointCreator = plot;
            graph.DataSource = plot.CreatePoints();
            display.Graphs.Add(graph);
            plot.SetupGraph(display, graph);
        }

        /// <summary>Puts a graph of the given type into the display (a grouped one when it counts groups).</summary>
        public static IGraph AddGraph(GraphDisplay display, GraphAxisAssignment field, Type type)
        {
            IGraph graph = (IGraph)Activator.CreateInstance(type);
            // These types count groups and go through the grouped path.
            if (graph is GraphVerticalHistogram || graph is GraphHorizontalHistogram || graph is GraphPie || graph is GraphDataClock || graph is GraphBoxAndWisker)
            {
                AddGroupedGraph(display, field, graph);
                return graph;
            }
            int count = display.Graphs.Count;
            // The graph is added at index count, so Graphs[count] is the instance just created.
            AddGraphs(display, field, () => graph, false);
            return display.Graphs[count];
        }

        /// <summary>Makes one window per assignment, or one window with a tab each when inTabs.</summary>
        private static GraphDisplayForm[] Build(IProgressCallback progress, bool inTabs, GraphAxisAssignment[] fields, Action<GraphDisplay, GraphAxisAssignment> fill)
        {
            List<GraphDisplayForm> forms = new List<GraphDisplayForm>();
            // Null fields give no windows. Assignments without a loaded table are skipped.
            if (fields == null)
                return forms.ToArray();
            if (progress != null)
                progress.Begin(0, fields.Length);
            for (int i = 0; i < fields.Length; i++)
            {
                GraphAxisAssignment field = fields[i];
                if (field.Item == null)
                    continue;
                // With inTabs every display goes into the first window as a new tab. Otherwise
                // each assignment gets its own window.
                GraphDisplayForm form = inTabs && forms.Count > 0 ? forms[0] : new GraphDisplayForm(Title(field));
                GraphDisplay display = form.AddDisplay(Title(field));
                fill(display, field);
                // Bounds and camera are set after fill, so they take in the graphs just added.
                display.SetupBounds();
                display.ResetCamera();
                // The shared window is listed only once.
                if (!forms.Contains(form))
                    forms.Add(form);
                if (progress != null)
                    progress.StepTo(i + 1);
            }
            if (progress != null)
                progress.End();
            return forms.ToArray();
        }

        public static GraphDisplayForm[] NewScatter(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGraphs(d, f, () => new GraphScatter(), true));
        }

        public static GraphDisplayForm[] NewLine(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGraphs(d, f, () => new GraphLine(), true));
        }

        public static GraphDisplayForm[] NewVerticalBar(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGraphs(d, f, () => new GraphVerticalBar(), true));
        }

        public static GraphDisplayForm[] NewHorizontalBar(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGraphs(d, f, () => new GraphHorizontalBar(), true));
        }

        public static GraphDisplayForm[] NewBubble(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGraphs(d, f, () => new GraphBubble(), true));
        }

        public static GraphDisplayForm[] NewVerticalHistogram(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGroupedGraph(d, f, new GraphVerticalHistogram()));
        }

        public static GraphDisplayForm[] NewHorizontalHistogram(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGroupedGraph(d, f, new GraphHorizontalHistogram()));
        }

        public static GraphDisplayForm[] NewPie(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGroupedGraph(d, f, new GraphPie()));
        }

        public static GraphDisplayForm[] NewRose(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGroupedGraph(d, f, new GraphRose()));
        }

        public static GraphDisplayForm[] NewClock(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGroupedGraph(d, f, new GraphDataClock()));
        }

        public static GraphDisplayForm[] NewRectClock(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGroupedGraph(d, f, new GraphRectClock()));
        }

        public static GraphDisplayForm[] NewBoxAndWisker(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            // This changes the caller's assignments: with no group, X becomes the group unless it
            // is also the Y field.
            foreach (GraphAxisAssignment field in fields)
                if (field.Group.Length == 0 && field.X.Length > 0 && field.X != field.Y)
                    field.Group = field.X;
            return Build(progress, inTabs, fields, (d, f) => AddGroupedGraph(d, f, new GraphBoxAndWisker()));
        }

        public static GraphDisplayForm[] NewStero(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return Build(progress, inTabs, fields, (d, f) => AddGraphs(d, f, () => new GraphStereo(), true));
        }

        /// <summary>A map of the table's points by its map columns.</summary>
        public static GraphDisplayForm[] NewMap(GraphAxisAssignment field, IProgressCallback progress)
        {
            GraphDisplayForm[] forms = Build(progress, false, new[] { field }, (d, f) =>
            {
                AddGraphs(d, f, () => new GraphScatter(), true);
                d.ScaleMode = GraphScaleMode.FixedAspect;
            });
            foreach (GraphDisplayForm form in forms)
                form.Tag = GraphType.Map;
            return forms;
        }

        /// <summary>Several Y fields (or groups) as lines in one display.</summary>
        public static GraphDisplayForm[] NewLines(IProgressCallback progress, params GraphAxisAssignment[] fields)
        {
            if (fields == null || fields.Length == 0)
                return new GraphDisplayForm[0];
            GraphDisplayForm form = new GraphDisplayForm(fields[0].Table);
            GraphDisplay display = form.AddDisplay(fields[0].Table);
            foreach (GraphAxisAssignment field in fields)
                AddGraphs(display, field, () => new GraphLine(), true);
            // The Y title lists each distinct Y field once, e.g. "Sales, Cost".
            display.YAxis.Title = string.Join(", ", fields.Select(f => f.Y).Distinct().ToArray());
            display.SetupBounds();
            display.ResetCamera();
            return new[] { form };
        }

        /// <summary>Points made from each point of a table (key and two values).</summary>
        private static Points Derived(string name, IEnumerable<IPointData> source, Func<IPointData, PointF?> value)
        {
            Points points = PointsFactory.CreatePoints(name, 0);
            foreach (IPointData point in source)
            {
                PointF? p = value(point);
                // Points for which value returns null are dropped. Each kept point stores X in
                // column 0 and Y in column 1, which BuildDerived and NewResidual plot.
                if (p.HasValue)
                    points.Add(new DetachedPointData(point.Key, p.Value.X, p.Value.Y));
            }
            return points;
        }

        private static GraphDisplayForm[] BuildDerived(IProgressCallback progress, bool inTabs, GraphAxisAssignment[] fields, string xTitle, string yTitle, Func<GraphAxisAssignment, Points> make)
        {
            return Build(progress, inTabs, fields, (d, f) =>
            {
                GraphScatter graph = new GraphScatter();
                graph.Name = Title(f);
                graph.DataSource = make(f);
                graph.DataMemberX = 0;
                graph.DataMemberY = 1;
                d.Graphs.Add(graph);
                // A null title falls back to the assigned field name. An empty string leaves the
                // axis untitled.
                d.XAxis.Title = xTitle ?? f.X;
                d.YAxis.Title = yTitle ?? f.Y;
            });
        }

        /// <summary>The values (Y, else X) against their normal score (the probability plot).</summary>
        public static GraphDisplayForm[] NewProbability(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return BuildDerived(progress, inTabs, fields, "Normal score", null, f =>
            {
                string field = f.Y.Length > 0 ? f.Y : f.X;
                int column = f.Item.Table.Columns.IndexOf(field);
                // NaN values are removed before n is counted, so the ranks cover only real values.
                IPointData[] sorted = DataOperations.FilteredPoints(f.Item, f.Filter).Where(p => !float.IsNaN(p[column])).OrderBy(p => p[column]).ToArray();
                int n = sorted.Length, i = 0;
                // i is captured and advances once per point in sorted order. Ranks map to (i +
                // 0.5) / n, e.g. n = 4 gives 0.125, 0.375, 0.625, 0.875. These never reach 0 or 1,
                // so the logarithm stays finite.
                return Derived(Title(f), sorted, p => new PointF((float)NormalScore((i++ + 0.5) / n), p[column]));
            });
        }

        /// <summary>The inverse of the standard normal distribution (Acklam's approximation).</summary>
        public static double NormalScore(double p)
        {
            double[] a = { -39.69683028665376, 220.9460984245205, -275.9285104469687, 138.3577518672690, -30.66479806614716, 2.506628277459239 };
            double[] b = { -54.47609879822406, 161.5858368580409, -155.6989798598866, 66.80131188771972, -13.28068155288572 };
            double[] c = { -0.007784894002430293, -0.3223964580411365, -2.400758277161838, -2.549732539343734, 4.374664141464968, 2.938163982698783 };
            double[] d = { 0.007784695709041462, 0.3224671290700398, 2.445134137142996, 3.754408661907416 };
            // Below 0.02425 the tail form in q is used. The upper tail mirrors it by symmetry, and
            // the middle uses the rational form in r.
            if (p < 0.02425)
            {
                double q = Math.Sqrt(-2 * Math.Log(p));
                return (((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5]) / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
            }
            if (p > 1 - 0.02425)
                return -NormalScore(1 - p);
            double r = p - 0.5, s = r * r;
            return (((((a[0] * s + a[1]) * s + a[2]) * s + a[3]) * s + a[4]) * s + a[5]) * r / (((((b[0] * s + b[1]) * s + b[2]) * s + b[3]) * s + b[4]) * s + 1);
        }

        /// <summary>Three fields (X, Y, Z) as proportions on a triangle.</summary>
        public static GraphDisplayForm[] NewTernary(IProgressCallback progress, bool inTabs, params GraphAxisAssignment[] fields)
        {
            return BuildDerived(progress, inTabs, fields, string.Empty, string.Empty, f =>
            {
                DataManagerItem item = f.Item;
                int ca = item.Table.Columns.IndexOf(f.X), cb = item.Table.Columns.IndexOf(f.Y), cc = item.Table.Columns.IndexOf(f.Z);
                return Derived(Title(f), DataOperations.FilteredPoints(item, f.Filter), p =>
                {
                    float a = p[ca], b = p[cb], c = p[cc], sum = a + b + c;
                    // Rows whose three values sum to zero or NaN have no proportions and are
                    // dropped.
                    if (float.IsNaN(sum) || sum == 0)
                        return null;
                    // The first field is the (0, 0) corner, the second (1, 0) and the third the
                    // apex (0.5, 0.866). For example, values 1, 1, 2 give (0.5, 0.433).
                    return new PointF(0.5f * (2 * b + c) / sum, (float)(Math.Sqrt(3) / 2) * c / sum);
                });
            });
        }

        /// <summary>Every pair of the assigned fields, a scatter each (in tabs of one window).</summary>
        public static GraphDisplayForm NewScatterMatrix(GraphAxisAssignment[] fields, IProgressCallback progress)
        {
            // Empty names are dropped and repeats kept once. Each ordered pair becomes a tab, so 3
            // fields give 6 scatters. The first assignment's table and filter apply to all.
            List<string> names = fields.SelectMany(f => new[] { f.X, f.Y }).Where(n => n.Length > 0).Distinct().ToList();
            List<GraphAxisAssignment> pairs = new List<GraphAxisAssignment>();
            for (int i = 0; i < names.Count; i++)
                for (int j = 0; j < names.Count; j++)
                    if (i != j)
                        pairs.Add(new GraphAxisAssignment(fields[0].Table, names[i], names[j]) { Filter = fields[0].Filter });
            // Null when there were no pairs, e.g. only one distinct field.
            GraphDisplayForm[] forms = NewScatter(progress, true, pairs.ToArray());
            return forms.Length > 0 ? forms[0] : null;
        }

        /// <summary>The residuals (Y - (A + B X)) of a graph's points about a line.</summary>
        public static GraphDisplayForm NewResidual(IGraph source, double coeffA, double coeffB, Color color)
        {
            GraphDisplayForm form = new GraphDisplayForm(source.Name);
            GraphDisplay display = form.AddDisplay(source.Name);
            GraphScatter graph = new GraphScatter();
            graph.Name = source.Name;
            graph.Color = color;
            graph.DataSource = Derived(source.Name, source.DataSource, p =>
            {
                float x = p[source.DataMemberX], y = p[source.DataMemberY];
                // Points with a NaN coordinate are dropped. For example, A = 1, B = 2 and the
                // point (3, 10) give (3, 3).
                return float.IsNaN(x) || float.IsNaN(y) ? (PointF?)null : new PointF(x, (float)(y - (coeffA + coeffB * x)));
            });
            graph.DataMemberX = 0;
            graph.DataMemberY = 1;
            display.Graphs.Add(graph);
            display.SetupBounds();
            return form;
        }

        /// <summary>Adds the regression line of a graph to its display.</summary>
        public static IGraph NewRegressionLine(IGraphDisplay display, IGraph source)
        {
            if (source == null || source.DataSource == null)
                return null;
            GraphLine line = new GraphLine();
            line.Name = Resource.LabelRegressionLine;
            RegressionLinePlot plot = new RegressionLinePlot(source);
            line.PointCreator = plot;
            // The line's points come from the plot, built on the source graph.
            line.DataSource = plot.CreatePoints();
            plot.SetupGraph(display, line);
            display.Graphs.Add(line);
            return line;
        }

        /// <summary>A 3D mesh (.x file).</summary>
        public static GraphDisplayForm NewMesh(string filename)
        {
            GraphDisplayForm form = new GraphDisplayForm(System.IO.Path.GetFileName(filename));
            GraphDisplay display = form.AddDisplay(form.Text);
            GraphMesh mesh = new GraphMesh();
            mesh.Filename = filename;
            mesh.Name = form.Text;
            display.Graphs.Add(mesh);
            display.SetupBounds();
            return form;
        }

        /// <summary>A window listing the table's points.</summary>
        public static Form NewTable(GraphAxisAssignment field)
        {
            DataManagerItem item = field.Item;
            return new TableViewForm(item.Points, item.Table, Enumerable.Range(0, item.Table.Columns.Count).ToArray());
        }

        /// <summary>A window listing the points of a graph (its plotted columns).</summary>
        public static Form NewTable(Points points, int x, int y, int z)
        {
            // The table comes from the first point's row. Empty or detached points give no table,
            // and the headers fall back to column numbers.
            ITableStore table = points.Count > 0 && points[0].DataSource != null ? points[0].DataSource.Table : null;
            return new TableViewForm(points, table, x, y, z);
        }

        /// <summary>A graph of a type named by a plug-in (a Graph class), with an optional point creator type.</summary>
        public static GraphDisplayForm[] NewGraph(IProgressCallback progress, string graphType, string pointCreatorType, bool inTabs, params GraphAxisAssignment[] fields)
        {
            Type type = FindType(graphType);
            // An unknown graph type makes no window.
            if (type == null)
                return new GraphDisplayForm[0];
            // An unknown point creator type also gives null, and the graph is then built on the
            // table's points directly.
            Type creator = string.IsNullOrEmpty(pointCreatorType) ? null : FindType(pointCreatorType);
            return Build(progress, inTabs, fields, (d, f) =>
            {
                if (creator == null)
                {
                    AddGraphs(d, f, () => (IGraph)Activator.CreateInstance(type), true);
                    return;
                }
                IGraph graph = (IGraph)Activator.CreateInstance(type);
                IDerrivedPoints plot = (IDerrivedPoints)Activator.CreateInstance(creator);
                plot.Init(f.Item.Table, PointsOf(f, Title(f)), string.Empty, f.X, f.Y, f.Z, f.Group);
                graph.Name = Title(f);
                graph.PointCreator = plot;
                graph.DataSource = plot.CreatePoints();
                d.Graphs.Add(graph);
                plot.SetupGraph(d, graph);
            });
        }

        private static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    // The full name is tried first, then the simple name. The first match in
                    // assembly order wins.
                    Type type = assembly.GetType(name, false) ?? assembly.GetTypes().FirstOrDefault(t => t.Name == name);
                    if (type != null)
                        return type;
                }
                catch (System.Reflection.ReflectionTypeLoadException)
                {
                }
            }
            return null;
        }
        #endregion
    }
}
