using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galrono.Graph;
using Galrono.GraphicsStream;
using Galrono.Graph.PointData;
using System.Linq;
using Galrono.Core.Geometry;

namespace Graphing
{
    /// <summary>
    /// A grouping of a few utility functions that are related to a IGraphDisplay.
    /// </summary>
    class DisplayUtil
    {
        /// <summary>
        /// Gets whether any graph on the display has a Logorithmic X axis.
        /// </summary>
        /// <param name="display">The display to check.</param>
        /// <returns>True if one or more graphs has a Logorithmic X axis.</returns>
        public static bool LogX(IGraphDisplay display)
        {
            bool changed = false;

            // True if any graph has a log X axis; false for a display with no graphs.
            foreach (Graph graph in display.Graphs)
            {
                if (graph.LogX)
                {
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Sets the X axis to (or not to) be Logorithmic.
        /// </summary>
        /// <remarks>
        /// This is an attempt to transfroms the axis without directly editing all the graphs.  It will set them all at once.
        /// </remarks>
        /// <param name="display">The display to alter.</param>
        /// <param name="log">Whether to turn it on or off.</param>
        /// <returns>True if a change was made to a graph.</returns>
        public static bool LogX(IGraphDisplay display, bool log)
        {
            bool changed = false;

            foreach (Graph graph in display.Graphs)
            {
                bool wasLog = graph.LogX;
                graph.LogX = log;

                // The value is read back after setting, so changed is true when at least one graph
                // moved into the requested state with the assignment. A graph that already held
                // the value does not count.
                if (graph.LogX == log && wasLog != log)
                {
                    changed = true;;
                }
            }

            // A repeated call with log true leaves the title as it is; the else
            // branch removes every copy.
            if ( log && changed != false )
            {
                display.XAxis.Title += Resource.AxisLog;

                // The axis type follows the graphs only when the user's LogAxis setting is on;
                // otherwise only the title changes.
                if ( GraphingForm.Instance.UserSettings.LogAxis && display.XAxis.Type == AxisType.Linear )
                {
                    display.XAxis.Type = AxisType.Log;
                }
            }
            else if (!log || !LogX(display))
            {
                // This branch also runs when log is true but no graph holds it (or there are
                // none), so the suffix is removed and the axis goes back to linear.
                display.XAxis.Title = display.XAxis.Title.Replace( Resource.AxisLog, "" );

                if (GraphingForm.Instance.UserSettings.LogAxis && display.XAxis.Type == AxisType.Log)
                {
                    display.XAxis.Type = AxisType.Linear;
                }
            }

            if (changed)
            {
                // Redraw and reset the camera only when a graph changed, since the data extents in
                // log space differ from linear ones.
                display.InvalidateDisplay(true, true);
                display.ResetCamera();
            }

            return changed;
        }

        /// <summary>
        /// Gets whether any graph on the display has a Logorithmic Y axis.
        /// </summary>
        /// <param name="display">The display to check.</param>
        /// <returns>True if one or more graphs has a Logorithmic Y axis.</returns>
        public static bool LogY(IGraphDisplay display)
        {
            bool changed = false;

            foreach (Graph graph in display.Graphs)
            {
                if (graph.LogY)
                {
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Sets the Y axis to (or not to) be Logorithmic.
        /// </summary>
        /// <remarks>
        /// This is an attempt to transfroms the axis without directly editing all the graphs.  It will set them all at once.
        /// </remarks>
        /// <param name="display">The display to alter.</param>
        /// <param name="log">Whether to turn it on or off.</param>
        /// <returns>True if a change was made to a graph.</returns>
        public static bool LogY(IGraphDisplay display, bool log)
        {
            bool changed = false;

            foreach (Graph graph in display.Graphs)
            {
                bool wasLog = graph.LogY;
                graph.LogY = log;

                // Read back as in LogX: true once any graph moves into the requested state.
                if (graph.LogY == log && wasLog != log)
                {
                    changed = true;;
                }
            }

            // Same title and axis rules as LogX, applied to the Y axis.
            if ( log && changed != false )
            {
                display.YAxis.Title += Resource.AxisLog;

                if ( GraphingForm.Instance.UserSettings.LogAxis && display.YAxis.Type == AxisType.Linear )
                {
                    display.YAxis.Type = AxisType.Log;
                }
            }
            else if (!log || !LogY(display))
            {
                display.YAxis.Title = display.YAxis.Title.Replace( Resource.AxisLog, "" );

                if (GraphingForm.Instance.UserSettings.LogAxis && display.YAxis.Type == AxisType.Log)
                {
                    display.YAxis.Type = AxisType.Linear;
                }
            }

            if (changed)
            {
                display.InvalidateDisplay(true, true);
                display.ResetCamera();
            }

            return changed;
        }

        /// <summary>
        /// Gets whether any graph on the display has a Logorithmic Z axis.
        /// </summary>
        /// <param name="display">The display to check.</param>
        /// <returns>True if one or more graphs has a Logorithmic Z axis.</returns>
        public static bool LogZ(IGraphDisplay display)
        {
            bool changed = false;

            foreach (Graph graph in display.Graphs)
            {
                if (graph.LogZ)
                {
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Sets the Z axis to (or not to) be Logorithmic.
        /// </summary>
        /// <remarks>
        /// This is an attempt to transfroms the axis without directly editing all the graphs.  It will set them all at once.
        /// </remarks>
        /// <param name="display">The display to alter.</param>
        /// <param name="log">Whether to turn it on or off.</param>
        /// <returns>True if a change was made to a graph.</returns>
        public static bool LogZ(IGraphDisplay display, bool log)
        {
            bool changed = false;

            foreach (Graph graph in display.Graphs)
            {
                bool wasLog = graph.LogZ;
                graph.LogZ = log;

                // Read back as in LogX: true once any graph moves into the requested state.
                if (graph.LogZ == log && wasLog != log)
                {
                    changed = true;;
                }
            }

            // Same title and axis rules as LogX, applied to the Z axis.
            if ( log && changed != false )
            {
                display.ZAxis.Title += Resource.AxisLog;

                if ( GraphingForm.Instance.UserSettings.LogAxis && display.ZAxis.Type == AxisType.Linear )
                {
                    display.ZAxis.Type = AxisType.Log;
                }
            }
            else if (!log || !LogZ(display))
            {
                display.ZAxis.Title = display.ZAxis.Title.Replace( Resource.AxisLog, "" );

                if (GraphingForm.Instance.UserSettings.LogAxis && display.ZAxis.Type == AxisType.Log)
                {
                    display.ZAxis.Type = AxisType.Linear;
                }
            }

            if (changed)
            {
                display.InvalidateDisplay(true, true);
                display.ResetCamera();
            }

            return changed;
        }

        /// <summary>
        /// Offsets the graphs by the minimum of the display's data bounds so that the data starts at 0 on all axes.
        /// </summary>
        /// <param name="graphDisplay">The IGraphDisplay to alter.</param>
        /// <param name="honnorGraphOffsets">Whether to add to the graphs' existing offsets instead of replacing them.</param>
        /// <returns>True if one or more graphs was chagend.</returns>
        public static bool OffsetGraphsToZero(IGraphDisplay graphDisplay, bool honnorGraphOffsets)
        {
            bool changed = false;

            // don't bother with box&whiskers graphs.
            if (graphDisplay.Graphs.FirstGraphOfType(typeof(GraphBoxAndWisker)) != null)
                return false;

            double minX;
            double minY;
            double minZ;

            double maxX;
            double maxY;
            double maxZ;

            // When the display has no data bounds, no graph or display offset is touched, but the
            // camera is still reset.
            if (graphDisplay.ComputeDataBounds(out minX, out minY, out minZ, out maxX, out maxY, out maxZ))
            {

                bool show = false;

                foreach (Graph graph in graphDisplay.Graphs)
                {

                    //
                    //  Determine if the Graph should be offset.
                    //

                    if (graph is GraphLinework)
                    {
                        // Linework is shifted only when it projects its vertices; other linework
                        // keeps its position.
                        if (((GraphLinework)graph).ProjectVerties)
                        {
                            show = true;
                        }
                        else
                        {
                            show = false;
                        }
                    }
                    else
                    {
                        show = true;
                    }


                    //
                    //  Offset it by the minimum of the data bounds.
                    //

                    if (show)
                    {
                        // Adding keeps an offset the graph already had; with an offset of 5 and
                        // minX 2, the new offset is 3. Replacing gives -2.
                        if (honnorGraphOffsets)
                        {
                            // Offsets are float, so very large or very precise bounds lose
                            // precision in the cast from double.
                            graph.OffsetX += (float)(-minX);
                            graph.OffsetY += (float)(-minY);
                            graph.OffsetZ += (float)(-minZ);
                        }
                        else
                        {
                            graph.OffsetX = (float)(-minX);
                            graph.OffsetY = (float)(-minY);
                            graph.OffsetZ = (float)(-minZ);
                        }
                        changed = true;
                    }
                }


                //
                //  Update the graph display offset.
                //


                graphDisplay.OffsetX = (float)minX;
                // The display stores the positive minimum, the opposite of the graph offsets, so
                // labels can still show the original values. With minY 10, each graph gets -10 and
                // the display gets 10.
                graphDisplay.OffsetY = (float)minY;
                graphDisplay.OffsetZ = (float)minZ;
            }

            graphDisplay.ResetCamera();

            return changed;
        }

        /// <summary>
        /// Create a graph table from a graph display.
        /// </summary>
        /// <param name="graphDisplay">The IGraphDisplay that has the Graph with the Points</param>
        /// <returns>true if a graph table was created</returns>
        public static bool NewGraphTable(IGraphDisplay graphDisplay)
        {
            bool created = false;

            List<string> list = new List<string>();

            foreach (Graph graph in graphDisplay.Graphs)
            {
                list.Add(graph.Name);
            }

            // An empty display has nothing to select, so the dialog is skipped.
            if (list.Count < 1)
                return false;

            ItemSelectForm form = new ItemSelectForm();
            form.ItemArray = list.ToArray();
            form.Prompt = Resource.PromptSelectGraph;
            form.MultiSelect = true;
            // Several graphs can be chosen, and each one with data opens its own table window.
            form.AutoOK = true;

            if (form.ShowDialog(GraphingForm.Instance) == DialogResult.OK)
            {
                foreach (int index in form.SelectedIndexs)
                {
                    // The selection index is used directly as a graph index, which holds because
                    // the list was filled from every graph in display order.
                    Points points = graphDisplay.Graphs[index].DataSource;
                    if (points != null)
                    {
                        if (GraphingForm.Instance.WindowAdd(
                            GraphFactory.NewTable(
                                points,
                                (int)graphDisplay.Graphs[index].DataMemberX,
                                (int)graphDisplay.Graphs[index].DataMemberY,
                                (int)graphDisplay.Graphs[index].DataMemberZ)))
                        {
                            created = true;
                        }
                    }
                    else
                    {
                        // A graph without a data source is reported and skipped; the other
                        // selections are still processed.
                        Util.AlertUser(string.Format(Resource.ErrorNoPointsForGraph_0, graphDisplay.Graphs[index].Name));
                    }
                }
            }

            return created;
        }

        /// <summary>
        /// Pops up a message asking the user to select a scatter plot and creates a regression line for it.
        /// </summary>
        /// <param name="graphDisplay">The IGraphDisplay that needs a regression line.</param>
        /// <returns>true if a regression line was created.</returns>
        public static bool AddRegressionLine(IGraphDisplay graphDisplay)
        {
            bool created = false;


            List<string> list = new List<string>();
            list.Add(Resource.NoOverlayItem);
            foreach (Graph graph in graphDisplay.Graphs)
            {
                if (graph is GraphScatter)
                {
                    list.Add(graph.Name);
                }
            }

            // Entry 0 is always the "no overlay" item, so fewer than 2 entries means the display
            // has no scatter plot to offer.
            if (list.Count < 2)
                return false;

            ItemSelectForm form = new ItemSelectForm();
            form.ItemArray = list.ToArray();
            form.Prompt = Resource.PromptSelectScatter;
            form.MultiSelect = true;
            // AutoOK is off here, unlike the table picker, so the user confirms even when only one
            // scatter plot is listed.
            form.AutoOK = false;

            if (form.ShowDialog(GraphingForm.Instance) == DialogResult.OK)
            {
                foreach (int index in form.SelectedIndexs)
                {

                    // remove the regression line if there is one.
                    if (index == 0)
                    {
                        // Loop until no graph with that name is left, since more than one
                        // regression line can be present.
                        while (graphDisplay.Graphs.RemoveGraphName(Resource.LabelRegressionLine))
                        {
                            created = true;
                        }
                        break; // break out of the for loop.
                    }

                    // Scatter plots make up list entries 1 and up, in display order, so the
                    // selection index is passed as the count of scatter plots to skip to; with
                    // scatter plots at display positions 0 and 3, selection 2 maps to 3.
                    int graphIndex = graphDisplay.Graphs.IndexOfGraphType(typeof(GraphScatter), index);
                    if (GraphFactory.NewRegressionLine(graphDisplay, graphDisplay.Graphs[graphIndex]) != null)
                    {
                        created = true;
                    }
                }
            }

            if (created)
            {
                // Removing regression lines also counts as a change, so the display is redrawn
                // then too.
                graphDisplay.InvalidateDisplay(true, true);
            }

            return created;
        }

        /// <summary>
        /// Creates a residual window from the first scatter plot and the regression line of the display.
        /// </summary>
        /// <param name="graphDisplay">The IGraphDisplay that has the scatter plot and the regression line.</param>
        /// <returns>true if a residual window was created.</returns>
        public static bool CreateResiduals(IGraphDisplay graphDisplay)
        {
            bool created = false;

            // IndexOfGraphType is given 1 here, while AddRegressionLine passes its selection
            // index, where scatter plots start at 1 because entry 0 is the "no overlay" item; so 1
            // picks the first scatter plot.
            int graphScatterIndex = graphDisplay.Graphs.IndexOfGraphType(typeof(GraphScatter), 1);
            int regressionLineIndex = graphDisplay.Graphs.IndexOfGraphName(Resource.LabelRegressionLine);

            // Both graphs must exist; with no scatter plot or no regression line nothing is
            // created and false is returned.
            if (graphScatterIndex >= 0 && regressionLineIndex >= 0)
            {
                IGraph sourceGraph = graphDisplay.Graphs[graphScatterIndex];
                // The cast assumes any graph named as the regression line was built with a
                // RegressionLinePlot point creator; another creator under that name throws
                // InvalidCastException here.
                RegressionLinePlot plotter = (RegressionLinePlot)graphDisplay.Graphs[regressionLineIndex].PointCreator;

                if (GraphingForm.Instance.WindowAdd(
                            GraphFactory.NewResidual(sourceGraph, plotter.CoeffA, plotter.CoeffB, graphDisplay.Graphs[regressionLineIndex].Color)))
                {
                    created = true;
                }
            }

            return created;
        }


    }

}
