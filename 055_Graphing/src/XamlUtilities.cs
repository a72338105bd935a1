/*
 * Prints XAML graph files and exports graph displays to XAML. Print loads each file as a Viewbox,
 * lays it out centered on the printable area and sends it to the printer as its own visual. The
 * array SaveXAML writes each display to a fresh temporary file through the per-display overload.
 * That overload builds a graphics stream chain per output file: a clip to the graph area, an
 * optional scale and translate pair that maps pixels to real-world coordinates, then the XAML
 * writer. All three methods report to an optional progress callback that is begun, incremented and
 * ended around the work.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows;

using Galrono;
using Galrono.Core.Geometry;
using Galrono.Graph;
using Galrono.Graph.PointData;
using Galrono.GraphicsStream;

using DotNetBarForm = System.Windows.Forms.Form;
using DotNetBarDockStyle = System.Windows.Forms.DockStyle;

namespace Graphing
{
    public class XamlUtilities
    {
        /// <summary>
        /// Returns false when the print dialog is cancelled, otherwise true unless the progress
        /// callback reports an abort. Each file's root element must be a Viewbox or the cast
        /// throws. With no callback, printing cannot be aborted and the result is true.
        /// </summary>
        public static bool Print(string[] xamlFilenames, string[] docTitles, IProgressCallback progress)
        {
            System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();

            // Limits the dialog's page range to a single page, yet every file is still printed as
            // its own visual.
            printDialog.MinPage = 1;
            printDialog.MaxPage = 1;

            // User clicked the print button on the dialog.
            if (printDialog.ShowDialog() == true)
            {
                string docTitle;
                int index = 0;
                bool result = true;

                if (progress != null)
                {
                    // Two steps per file, one after loading and one after layout, so three files
                    // give a range of 0 to 6.
                    progress.Begin(0, xamlFilenames.Length * 2);
                    progress.SetText(Resource.ProgressPrinting);
                }                

                foreach (string filename in xamlFilenames)
                {
                    Viewbox viewbox = (Viewbox)XamlReader.Load(File.OpenRead(filename));
                    if (progress != null)
                    {
                        progress.Increment(1);
                        // Breaking here skips printing the current file and all later ones; the
                        // abort flag is read again after the loop to set the result.
                        if (progress.IsAborting)
                            break;
                    }

                    // Figure out the size of the object we are printing and center it
                    // on the printer's printable area
                    viewbox.Measure(new System.Windows.Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight));
                    System.Windows.Size viewboxSize = viewbox.DesiredSize;
                    // Half the leftover space on each side centres the visual: an 800 by 1000
                    // printable area and a 600 by 400 desired size give an origin of (100, 300). A
                    // visual larger than the area gets a negative offset.
                    System.Windows.Point viewboxPosition = new System.Windows.Point((printDialog.PrintableAreaWidth - viewboxSize.Width) / 2, (printDialog.PrintableAreaHeight - viewboxSize.Height) / 2);

                    // Specify size of final page and where it should start in reference to
                    // the origin of the printable page area
                    viewbox.Arrange(new System.Windows.Rect(viewboxPosition, viewboxSize));
                    if (progress != null)
                    {
                        progress.Increment(1);
                        if (progress.IsAborting)
                            break;
                    }
                    
                    // Titles are matched to files by position; files past the end of docTitles get
                    // the fixed title.
                    if (index < docTitles.Length)
                        docTitle = docTitles[index];
                    else
                        docTitle = "GraphMap Graph";
                    printDialog.PrintVisual(viewbox, docTitle);

                    index++;
                }

                if (progress != null)
                {
                    // An abort seen after the last step also yields false, even if every file was
                    // already printed.
                    if (progress.IsAborting)
                        result = false;

                    progress.End();
                }

                return result;
            }
            return false;
        }

        /// <summary>
        /// Real-world location stays enabled but no coordinate system is passed, so scaling applies
        /// only when a display contains a GraphOfGraphs whose parent table is mappable. Scaling is
        /// 1 and both origins are NaN, which selects the graph's own location.
        /// </summary>
        public static string[] SaveXAML(IGraphDisplay[] graphDisplays, IProgressCallback progress)
        {
            // Get the main instance of the GraphingForm
            GraphingForm main = GraphingForm.Instance;

            List<string> usedFilenames = new List<string>();

            if (progress != null)
            {
                // One step per display, counted before that display is exported.
                progress.Begin(0, graphDisplays.Length);
                progress.SetText(Resource.ProgressSetupPrinting);
            }

            for (int i = 0; i < graphDisplays.Length; i++)
            {
                // Path.GetTempFileName creates an empty file and returns its path. The name
                // AddUniqueFilename returns is the one exported to, and the list it is given is
                // what this method returns.
                string filename = MapInfoUtilities.AddUniqueFilename(usedFilenames, Path.GetTempFileName());
                if (progress != null)
                    progress.Increment(1);
                SaveXAML(main.MapInfoConnection, graphDisplays[i], filename, true, 1, float.NaN, float.NaN, null, 0, true);
            }

            if (progress != null)
                progress.End();

            return usedFilenames.ToArray();
        }

        /// <summary>
        /// Returns false only when the display has no backing table; otherwise true. When
        /// singleFile is true, every graph and the axes share one output and clip. Otherwise each
        /// graph gets its own file beside filename and the axes get another. A NaN userXOrigin or
        /// userYOrigin means the graph's own bottom-left location is used.
        /// </summary>
        public static bool SaveXAML(MIConnection mapInfo, IGraphDisplay graphDisplay, String filename, Boolean realWorldLocateIfPossible, float userScaling, float userXOrigin, float userYOrigin, String strCoordSys, int mapperID, bool singleFile)
        {
            // The backing table comes from the first non-system selectable graph; without it
            // nothing is exported and the user is alerted.
            ITableStore graphPreBackingStore = Util.GetGraphBackingStore(GraphDisplayForm.FirstNonSystemSelectableGraph(graphDisplay));
            GraphicsStream gs = null;
            GSXamlOutput gsOutput = null;

            List<string> usedFilenames = new List<string>();
            
            string filenameGraph, directory, tmpFile, scaleUnits;
            directory = Path.GetDirectoryName(filename);
            tmpFile = Path.GetFileNameWithoutExtension(filename);
        
            
            bool useScaling = false;

            DataManager dm = DataManager.Instance;
            GraphicsStream leftTranslate = null;
            GraphicsStream topTranslate = null;
            // Stays 1 by 1 unless a coordinate system is found, in which case it holds the world
            // size of one display pixel.
            SizeF factorOfXamlDotsToRealWorld = new SizeF(1f, 1f);

            GSClip clip = null;

            if (graphPreBackingStore == null)
            {
                Util.AlertUser(String.Format(Resource.ErrorExportingGraph_0, Resource.ErrorNoDataTable));
                return false;
            }

           
            // A new connection is created when none is passed, because later steps call it for
            // table lookups and ValidFieldName.
            if (mapInfo == null)
                mapInfo = new MIConnection();

            // Unless user specifically disable it, attempt to locate output via table coord sys if graph is mappable
            if (realWorldLocateIfPossible)
            {
                // User coord sys was specified, use it
                if (strCoordSys != null && strCoordSys.Length > 0)
                {
                    // A user-supplied coordinate system turns scaling on directly; the
                    // pixel-to-world factor still comes from the display.
                    useScaling = true;
                    factorOfXamlDotsToRealWorld = graphDisplay.PixelToWorld(1,1);
                }
                // Get data type name
                var dataType = dm[graphPreBackingStore.Name];

                //if a table of graphs, look to the parent relation's parent table
                if (graphDisplay.Graphs.FirstGraphOfType(typeof(GraphOfGraphs)) != null)
                {
                    // For a graph of graphs, the coordinate system comes from the parent table of
                    // its parent relation. A user-supplied one is kept, and an empty result from
                    // the table leaves scaling off.
                    GraphOfGraphs gg = graphDisplay.Graphs.FirstGraphOfType(typeof(GraphOfGraphs)) as GraphOfGraphs;
                    string table = gg.ParentDataRelation.ParentTable.Name;
                    if (mapInfo.GetTableMappable(table))
                    {
                        if (strCoordSys == null || strCoordSys.Length < 1)
                            strCoordSys = mapInfo.GetTableCoordSys(table, out scaleUnits);
                        // Found output via table coord sys
                        if (strCoordSys.Length > 0)
                        {
                            useScaling = true;
                            factorOfXamlDotsToRealWorld = graphDisplay.PixelToWorld(1, 1);
                        }
                    }
                }
            }

            String propertyOrigFile = (string)graphPreBackingStore.ExtendedProperties["OrigFile"];
                

            if (useScaling)
            {
                // Scale is constructed with translate, and translate is later linked to each new
                // XAML output, so drawing passes through scale, then translate, then the writer.
                GSTranslate translate = new GSTranslate(null);
                GSScale scale = new GSScale(translate);
                // A world size of 0.5 per pixel with userScaling 2 makes each pixel 1.0 world
                // unit.
                scale.ScaleX = factorOfXamlDotsToRealWorld.Width * userScaling;
                scale.ScaleY = factorOfXamlDotsToRealWorld.Height * userScaling;

                float left, top, bottom;
                // Locates the point at x 0 and GraphArea.Bottom; its left and top values become
                // the default translation.
                graphDisplay.PointToLocation(0, graphDisplay.GraphArea.Bottom, out left, out top, out bottom, true);
                if (float.IsNaN(userXOrigin))
                    translate.X = left;
                else
                    translate.X = userXOrigin;

                if(float.IsNaN(userYOrigin))
                    translate.Y = top;
                else
                    translate.Y = userYOrigin;

                leftTranslate = scale;
                topTranslate = translate;
            }

            // Perform the save operation
            for (int j = 0; j < graphDisplay.Graphs.Count; j++)
            {

                // Only an exact GraphOfGraphs type is expanded, and each of its child graphs is
                // exported separately.
                if (graphDisplay.Graphs[j].GetType() == typeof(GraphOfGraphs))
                {
                    GraphOfGraphs gg = graphDisplay.Graphs[j] as GraphOfGraphs;
                    for (int i = 0; i < gg.Graphs.Count; i++)
                    {
                        // A child's name, passed through ValidFieldName, is appended to the base
                        // name. For example, directory out, base chart and a child North that
                        // ValidFieldName leaves unchanged give out\chartNorth.xaml.
                        filenameGraph = Path.Combine(directory, tmpFile + (String.Format("{0}.xaml", mapInfo.ValidFieldName(gg.Graphs[i].Name))));
                        if (singleFile)
                            filenameGraph = filename;

                        // In single-file mode the output and clip are created once, on the first
                        // graph, and reused by every later graph; otherwise each graph gets a new
                        // output and clip.
                        if (!singleFile || gsOutput == null)
                        {
                            filenameGraph = MapInfoUtilities.AddUniqueFilename(usedFilenames, filenameGraph);

                            // Initialize output with output file
                            if (useScaling)
                                gsOutput = new GSXamlOutput(null, filenameGraph, strCoordSys, 0.0, 0.0, 0.0, 0.0);
                            else
                                gsOutput = new GSXamlOutput(null, filenameGraph);
                            if (leftTranslate != null)
                            {
                                // Relinking translate points the shared scale and translate pair
                                // at the current output, since one pair serves every file.
                                GraphicsStream.SetNext(topTranslate, gsOutput);
                                gs = leftTranslate;
                            }
                            else
                                gs = gsOutput;

                            // The clip bounds are the graph area, so X 40 with width 300 gives 40
                            // to 340 horizontally. All graph drawing enters the chain here.
                            clip = new GSClip(gs);
                            clip.ClipMinX = graphDisplay.GraphArea.X;
                            clip.ClipMinY = graphDisplay.GraphArea.Y;
                            clip.ClipMaxX = graphDisplay.GraphArea.X + graphDisplay.GraphArea.Width;
                            clip.ClipMaxY = graphDisplay.GraphArea.Y + graphDisplay.GraphArea.Height;
                        }

                        // Export XAML
                        gg.Graphs[i].Export(clip);
                    }
                }
                else
                {
                    // A display holding exactly one plain graph writes to the given filename;
                    // otherwise each graph's name is appended to the base name, as for child
                    // graphs.
                    if (j == 0 && graphDisplay.Graphs.Count == 1)
                        filenameGraph = filename;
                    else
                        if (useScaling)
                            filenameGraph = Path.Combine(directory, tmpFile + (String.Format("{0}.xaml", mapInfo.ValidFieldName(graphDisplay.Graphs[j].Name))));
                        else
                            filenameGraph = Path.Combine(directory, tmpFile + (String.Format("{0}.xaml", mapInfo.ValidFieldName(graphDisplay.Graphs[j].Name))));

                    if (singleFile)
                        filenameGraph = filename;

                    if (!singleFile || gsOutput == null)
                    {
                        filenameGraph = MapInfoUtilities.AddUniqueFilename(usedFilenames, filenameGraph);

                        // Initialize output with output file
                        if (useScaling)
                            gsOutput = new GSXamlOutput(null, filenameGraph, strCoordSys, 0.0, 0.0, 0.0, 0.0);
                        else
                            gsOutput = new GSXamlOutput(null, filenameGraph);
                        if (leftTranslate != null)
                        {
                            // Same relinking as for child graphs: the shared pair now feeds this
                            // graph's output.
                            GraphicsStream.SetNext(topTranslate, gsOutput);
                            gs = leftTranslate;
                        }
                        else
                            gs = gsOutput;

                        clip = new GSClip(gs);
                        clip.ClipMinX = graphDisplay.GraphArea.X;
                        clip.ClipMinY = graphDisplay.GraphArea.Y;
                        clip.ClipMaxX = graphDisplay.GraphArea.X + graphDisplay.GraphArea.Width;
                        clip.ClipMaxY = graphDisplay.GraphArea.Y + graphDisplay.GraphArea.Height;
                    }

                    // Export XAML
                    graphDisplay.Graphs[j].Export(clip);
                }
            }

            // If exporting graph's axes (i.e. graph had maximum size that it can grow to) output the axes.  Actually
            // be forgiving in case implementation is slightly buggy, any border around graph that is greater than
            // 4 pixels is assumned to be intentional
            String filenameAxes;
            if (!singleFile)
            {
                // Axes go to the base name plus _Axis.xaml in the same directory, and this name is
                // reserved even when no axes are written.
                filenameAxes = Path.Combine(directory, tmpFile + "_Axis.xaml");
                filenameAxes = MapInfoUtilities.AddUniqueFilename(usedFilenames, filenameAxes);
                // A left or bottom border wider than 4 pixels counts as axes to export; narrower
                // borders are ignored.
                if (graphDisplay.BorderLeft > 4 || graphDisplay.BorderBottom > 4)
                {
                    // Initialize with output to file
                    if (useScaling)
                        gsOutput = new GSXamlOutput(null, filenameAxes, strCoordSys, 0.0, 0.0, 0.0, 0.0);
                    else
                        gsOutput = new GSXamlOutput(null, filenameAxes);

                    // Write header
                    gsOutput.Start();

                    // Add start transform graphics (needed if graph was stretched on formatting window)
                    if (leftTranslate != null)
                    {
                        // The axis file reuses the scale and translate pair, relinked to its own
                        // output, so the axes use the same world mapping as the graphs.
                        GraphicsStream.SetNext(topTranslate, gsOutput);
                        gs = leftTranslate;
                    }
                    else // Add just primary output to graphics chain
                        gs = gsOutput;

                    // Export the axis
                    graphDisplay.Export(gs);

                    // Write footer
                    gsOutput.Finish();
                }
            }
            else
            {
                // Clipping is turned off before the axes are drawn so that axes in the borders
                // outside the graph area are kept. They go into the head of the same chain as the
                // graphs.
                if(clip != null)
                    clip.IsClipping = false;
                if (graphDisplay.BorderLeft > 4 || graphDisplay.BorderBottom > 4)
                {
                    graphDisplay.Export(gs);
                }
                // BatchFinish is called on the shared single-file output after all graphs and any
                // axes have been drawn into it.
                gsOutput.BatchFinish();
            }

           
            // Exceptions raised during export are not caught here and reach the caller.
            return true;
        }
    }
}
