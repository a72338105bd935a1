using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.Downhole;
using Galrono.Drillholes.Downhole.Engine;
using Galrono.GraphicsStream;
using Galrono.IO.Drillholes;
using Galrono.Tests.DesurveyTests;
using Xunit;

namespace Galrono.Tests.DownholeEngineTests
{
    public class DownholeEngineTests
    {
        /// <summary>Keeps the text, its anchors and the tick lines a renderer writes.</summary>
        private class Recorder : Galrono.GraphicsStream.GraphicsStream
        {
            public readonly List<string> Texts = new List<string>();
            public readonly List<IGSPoint3D> Anchors = new List<IGSPoint3D>();
            public int Lines;

            /// <summary>
            /// With no stream beneath, the overrides below only record.
            /// </summary>
            public Recorder() : base(null) { }

            public override bool Line3D(IGSPoint3D point1, IGSPoint3D point2, ArrayList metadata) { Lines++; return true; }
            public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, string strText, ArrayList metadata) { Texts.Add(strText); Anchors.Add(point1); return true; }
            /// <summary>
            /// Four-corner text records no anchor, so Anchors holds only two-point text and points.
            /// </summary>
            public override bool Text3D(IGSPoint3D point1, IGSPoint3D point2, IGSPoint3D point3, IGSPoint3D point4, string strText, ArrayList metadata) { Texts.Add(strText); return true; }
            public override bool Point3D(IGSPoint3D point1, ArrayList metadata) { Anchors.Add(point1); return true; }
        }

        [Fact]
        public void StoreIsSavedAndLoadedWithEveryItemKind()
        {
            var store = new DownholeStore("Geology") { GlobalScale = 2500 };
            store.Add(new DownholeDepthDisplay { DepthInterval = 20, CollarLabelTemplate = "[HOLE_NAME]" });
            store.Add(new DownholeHistogramDisplay { Table = "Assays", Field = "AU", ColorPattern = "Gold", PlotSide = DownholePlotSide.Hangingwall, Active = false });
            store.Add(new DownholeTextDisplay { Table = "Geology", Field = "LITH", AngleType = DownholeTextDisplay.Angles.AlongHole, NumDecimals = 2 });
            store.Add(new DownholePiercePointDisplay { Table = "Assays", Position = DownholePiercePointDisplay.Positions.LowestRL });
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".downhole");
            try
            {
                Assert.True(Galrono.Drillholes.Downhole.Util.SaveToXML(store, file));
                DownholeStore loaded = Galrono.Drillholes.Downhole.Util.LoadFromXML(file, false);
                Assert.Equal("Geology", loaded.Name);
                Assert.Equal(2500, loaded.GlobalScale);
                // Items come back in the order they were added, each as its own kind.
                Assert.Equal(new[] { DownholeDisplayType.Depth, DownholeDisplayType.Histogram, DownholeDisplayType.Text, DownholeDisplayType.PiercePoint },
                    Array.ConvertAll(loaded.Items, i => i.DownholeType));
                Assert.Equal(20, ((DownholeDepthDisplay)loaded[0]).DepthInterval);
                var histogram = (DownholeHistogramDisplay)loaded[1];
                Assert.Equal("AU", histogram.Field);
                Assert.Equal(DownholePlotSide.Hangingwall, histogram.PlotSide);
                Assert.False(histogram.Active);
                Assert.Equal(DownholeTextDisplay.Angles.AlongHole, ((DownholeTextDisplay)loaded[2]).AngleType);
                Assert.Equal(DownholePiercePointDisplay.Positions.LowestRL, ((DownholePiercePointDisplay)loaded[3]).Position);
                // A missing or unreadable file gives no store.
                File.WriteAllText(file, "not xml");
                Assert.Null(Galrono.Drillholes.Downhole.Util.LoadFromXML(file, false));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DepthTicksAreDrawnAtEachIntervalAndEveryNthIsLabelled()
        {
            // A 100 m vertical hole on a north-facing section.
            var segment = new SurveySegment();
            segment.Survey = new[] { new Survey3D { X = 0, Y = 0, Z = 0 }, new Survey3D { X = 0, Y = 0, Z = -100, Length = 100 } };
            segment.Depths = new[] { 0.0, 100.0 };
            var store = new DownholeStore();
            // Collar and end-of-hole labels are off, so every text comes from the interval ticks.
            store.Add(new DownholeDepthDisplay { DepthInterval = 25, ShowEveryNthLabel = 2, ShowCollarLabel = false, ShowEOHLabelAndTick = false, MapScale = 1000 });
            var output = new Recorder();

            // The plane's normal is +Y through the origin, giving the north-facing section the
            // hole lies in.
            DownholeDisplayEngine.CreateDownholeDisplay("S1", "H1", null, segment, SegmentPosition.First | SegmentPosition.Last, new List<IGraphicsStream> { output }, store,
                1.0, 1.0, new[] { new Plane(new Vector3(0, 1, 0), 0) }, null, SurveyModes.Costean, false, false, null, 1.0);

            // Ticks every 25 m down 100 m fall at 0, 25, 50, 75 and 100, which makes five lines.
            Assert.Equal(5, output.Lines);
            // Every 2nd tick is labelled, counting from the collar: 0, 50 and 100.
            Assert.Equal(new[] { "0", "50", "100" }, output.Texts);
        }
    
        [Fact]
        public void IntervalValuesAreReadFromTheCacheAndWrittenAtTheirCentre()
        {
            using (var cache = new DesurveyCache())
            using (var command = cache.Connection.CreateCommand())
            {
                cache.Assays("Assay", new object[] { "H1", 20.0, 40.0 });
                // The assay table exists without the value field, so AU is added and filled here.
                command.CommandText = "ALTER TABLE Assay ADD AU FLOAT";
                command.ExecuteNonQuery();
                command.CommandText = "UPDATE Assay SET AU = 1.26";
                command.ExecuteNonQuery();
                var segment = new SurveySegment();
                segment.Survey = new[] { new Survey3D { X = 0, Y = 0, Z = 0 }, new Survey3D { X = 0, Y = 0, Z = -100, Length = 100 } };
                segment.Depths = new[] { 0.0, 100.0 };
                var store = new DownholeStore();
                store.Add(new DownholeTextDisplay { Table = "Assay", Field = "AU", NumDecimals = 1 });
                var output = new Recorder();

                DownholeDisplayEngine.CreateDownholeDisplay("S1", "H1", new TestProject("Collar", "Survey", "Assay"), segment, SegmentPosition.First | SegmentPosition.Last,
                    new List<IGraphicsStream> { output }, store, 1.0, 1.0, new[] { new Plane(new Vector3(0, 1, 0), 0) }, command, SurveyModes.Costean, false, false, null, 1.0);

                // 1.26 with one decimal is written as 1.3.
                Assert.Equal(new[] { "1.3" }, output.Texts);
                // The 20-40 m interval's centre is 30 m down a vertical hole collared at Z 0, so Z
                // is -30.
                Assert.Equal(-30, output.Anchors[0].Z, 6);
            }
        }
    
        [Fact]
        public void CosteanCollarPointsAreReadFromTheCosteanCollarsOfAProjectWithoutDrillholes()
        {
            using (var cache = new DesurveyCache())
            using (var command = cache.Connection.CreateCommand())
            {
                cache.Collars("CosteanCollar", new object[] { "T1", 500.0, 500.0, 0.0, 0.0, 0.0, 25.0 });
                // Neither drillhole collar nor survey table is set; only the costean collar table
                // below is.
                var project = new TestProject(null, null);
                project.CosteanCollarTable = new DrillholeTable(project, "Trenches", "Trenches.TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.CosteanCollar);
                // The table's fields are set directly to the hole ID column alone, instead of
                // being read from a file.
                Reflect.Set(project.CosteanCollarTable, "_fields", new[] { new DrillholeTable.Field { Name = Galrono.Drillholes.QueryFactory.COLLAR_HOLEID } });
                var segment = new SurveySegment();
                // The trench runs 25 m north from (500, 500) at Z 0.
                segment.Survey = new[] { new Survey3D { X = 500, Y = 500, Z = 0 }, new Survey3D { X = 500, Y = 525, Z = 0, Length = 25 } };
                segment.Depths = new[] { 0.0, 25.0 };
                var store = new DownholeStore();
                store.Add(new DownholeSectionCollarPointDisplay { Position = DownholeSectionCollarPointDisplay.Positions.Collar });
                var output = new Recorder();

                DownholeDisplayEngine.CreateDownholeDisplay("S1", "T1", project, segment, SegmentPosition.First | SegmentPosition.Last,
                    new List<IGraphicsStream> { output }, store, 1.0, 1.0, new[] { new Plane(new Vector3(0, 1, 0), 0) }, command, SurveyModes.Costean, false, false, null, 1.0);

                // The point sits at the collar, Y 500, not at the trench's end at Y 525.
                Assert.Equal(500, output.Anchors[0].Y, 6);
            }
        }
    }
}
