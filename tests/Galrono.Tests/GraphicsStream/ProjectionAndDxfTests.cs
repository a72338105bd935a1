/*
 * Tests the graphics stream stages by chaining them into Recorder, which stores every call that
 * reaches it along with its coordinates and the pen colour at that moment. A GSProjectPlane set
 * along an eastward section projects 3D points, lines and polylines onto distance along the
 * section and height. It drops or cuts anything outside its envelope and raises OnLineClipped for
 * each end it cuts. A private DBF field-type mapping of GSEsriOutput is reached by reflection. A
 * small DXF file written to the temp folder is imported, so each entity's call, coordinates and
 * colour can be checked in Recorder's order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Galrono.GraphicsStream;
using Xunit;

namespace Galrono.Tests.GraphicsStreamTests
{
    // Inside Galrono.* the bare name GraphicsStream is the namespace; an alias inside the namespace
    // block reaches the class.
    using GraphicsStream = Galrono.GraphicsStream.GraphicsStream;

    /// <summary>Last stage of a chain: records what reaches it and the pen colour at that time.</summary>
    internal class Recorder : GraphicsStream
    {
        /// <summary>
        /// One entry per call, in arrival order; Coords and Pens share its index, so Calls[i],
        /// Coords[i] and Pens[i] describe the same call.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        public readonly List<double[]> Coords = new List<double[]>();
        public readonly List<Color> Pens = new List<Color>();

        /// <summary>
        /// A null next stage makes this the end of the chain; every override below returns true
        /// without passing anything on.
        /// </summary>
        public Recorder() : base(null) { }

        /// <summary>
        /// Records the call name, the coordinates exactly as given and PenColor read at this
        /// moment, so a test can see which colour was set when the call arrived.
        /// </summary>
        private bool Add(string call, params double[] xy)
        {
            Calls.Add(call);
            Coords.Add(xy);
            Pens.Add(PenColor);
            return true;
        }
        public override bool Point(IGSPoint p, ArrayList md) { return Add("Point", p.X, p.Y); }
        public override bool Line(IGSPoint a, IGSPoint b, ArrayList md) { return Add("Line", a.X, a.Y, b.X, b.Y); }
        /// <summary>
        /// Only the first and last vertices are kept, enough to check where a polyline starts and
        /// ends; an empty array would throw here.
        /// </summary>
        public override bool Polyline(IGSPoint[] pts, ArrayList md) { return Add("Polyline", pts[0].X, pts[0].Y, pts[pts.Length - 1].X, pts[pts.Length - 1].Y); }
        public override bool Point3D(IGSPoint3D p, ArrayList md) { return Add("Point3D", p.X, p.Y, p.Z); }
        public override bool Line3D(IGSPoint3D a, IGSPoint3D b, ArrayList md) { return Add("Line3D", a.X, a.Y, a.Z, b.X, b.Y, b.Z); }
        /// <summary>
        /// Keeps only the third corner, which lets a test see what a face sends in that slot;
        /// arrays shorter than three would throw.
        /// </summary>
        public override bool Polygon3D(IGSPoint3D[] pts, ArrayList md) { return Add("Polygon3D", pts[2].X, pts[2].Y, pts[2].Z); }
    }

    public class ProjectionAndDxfTests
    {
        // A section from the origin running east, 100 long, keeping 10 either side of it.
        private static GSProjectPlane EastSection(Recorder rec)
        {
            GSProjectPlane plane = new GSProjectPlane(rec);
            // SetPlane's result is asserted so a rejected plane fails here rather than as a
            // puzzling projection result later.
            Assert.True(plane.SetPlane(0, 0, 0, 10, 100, 90));
            return plane;
        }

        [Fact]
        public void Point3D_IsProjectedToDistanceAndHeight_OrDroppedOutsideTheEnvelope()
        {
            Recorder rec = new Recorder();
            GSProjectPlane plane = EastSection(rec);

            // (30, 2, -5) lies 2 off the section, within the 10 kept: the projection gives 30
            // along it as x and the height -5 as y, and passes it on as a 2D Point.
            Assert.True(plane.Point3D(30.0, 2.0, -5.0, null));
            Assert.Equal(30.0, rec.Coords[0][0], 2);
            Assert.Equal(-5.0, rec.Coords[0][1], 2);
            Assert.Equal("Point", rec.Calls[0]);

            // 20 off the section, and 120 along a section 100 long: neither is passed on
            Assert.False(plane.Point3D(30.0, 20.0, -5.0, null));
            Assert.False(plane.Point3D(120.0, 0.0, 0.0, null));
            // Single confirms that the two rejected points recorded nothing.
            Assert.Single(rec.Calls);
        }

        [Fact]
        public void Line3D_IsCutToTheEnvelope_AndReportsEachCutEnd()
        {
            Recorder rec = new Recorder();
            GSProjectPlane plane = EastSection(rec);
            List<int> cutEnds = new List<int>();
            // Index names the end of the line that was cut, 0 for the start and 1 for the end.
            plane.OnLineClipped += (o, e) => cutEnds.Add(e.Index);

            // crosses the section slantwise from 20 south to 20 north: only x 10..30 lies within 10 of it
            Assert.True(plane.Line3D(0.0, -20.0, 0.0, 40.0, 20.0, 0.0, null));
            // The line runs y = x - 20, so |y| <= 10 holds only for x from 10 to 30; Min and Max
            // keep the test independent of the order in which the ends come out.
            double[] line = rec.Coords[0];
            Assert.Equal(10.0, Math.Min(line[0], line[2]), 2);
            Assert.Equal(30.0, Math.Max(line[0], line[2]), 2);
            // Both ends were moved, so both indexes are reported, start first.
            Assert.Equal(new[] { 0, 1 }, cutEnds.ToArray());

            // beyond the section's end, and wholly behind it: nothing passes
            Assert.False(plane.Line3D(110.0, 0.0, 0.0, 150.0, 0.0, 0.0, null));
            // These return false and record nothing, which is why the unclipped line below lands
            // in Coords[1].
            Assert.False(plane.Line3D(10.0, 15.0, 0.0, 20.0, 25.0, 0.0, null));

            // with clipping off the same line passes whole
            plane.AllowClipping = false;
            Assert.True(plane.Line3D(0.0, -20.0, 0.0, 40.0, 20.0, 0.0, null));
            // Index 2 minus index 0 is the change in distance along the section, the full 40 from
            // x 0 to x 40.
            Assert.Equal(40.0, Math.Abs(rec.Coords[1][2] - rec.Coords[1][0]), 2);
        }

        [Fact]
        public void Polyline3D_ReportsOnlyTheCutEnd_AndSendsTheRunInsideAsOneLine()
        {
            Recorder rec = new Recorder();
            GSProjectPlane plane = EastSection(rec);
            List<int> cutEnds = new List<int>();
            plane.OnLineClipped += (o, e) => cutEnds.Add(e.Index);

            // enters the envelope from 20 south, then runs on inside it
            Assert.True(plane.Polyline3D(new IGSPoint3D[] { new GSPoint3D(0, -20, 0), new GSPoint3D(20, 0, 0),
                new GSPoint3D(40, 0, 0), new GSPoint3D(60, 0, 0) }, null));
            // The first segment, y = x - 20 from (0, -20) to (20, 0), enters the envelope at x 10,
            // so only its start, index 0, is cut; the later vertices lie on the section itself.
            Assert.Equal(new[] { 0 }, cutEnds.ToArray());
            // The kept run goes on as one Polyline call, not as separate Line calls.
            Assert.Equal(new[] { "Polyline" }, rec.Calls.ToArray());
        }

        [Fact]
        public void EsriOutput_GivesADoubleDeclaredWithNoWidthARoomyColumn()
        {
            // As the graphs declare their X, Y and Z fields.
            object[] args = { typeof(double), 0 };
            // The method is private and static, so it is called by reflection; args is passed as
            // the array so the width it writes to its by-reference second parameter can be read
            // back from args[1].
            object type = Reflect.CallDeclared(null, typeof(GSEsriOutput), "SystemTypeToDBFFieldType", args);

            Assert.Equal("FTDouble", type.ToString());
            // A requested width of 0 comes back as 19.
            Assert.Equal(19, args[1]);
        }

        [Fact]
        public void DxfImport_PushesEachEntityDownTheChain_WithWhiteRemapped()
        {
            // A fresh GUID name in the temp folder keeps runs from reading each other's files.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dxf");
            // DXF pairs of group code and value: 0 starts an entity, 8 is its layer, 62 its colour
            // index, 10/20/30, 11/21/31 and 12/22/32 its corner coordinates, and 90 an
            // LWPOLYLINE's vertex count; colour 7 is white, 1 red, 3 green and 5 blue.
            File.WriteAllText(file, string.Join("\n", new[] {
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "0", "62", "7", "10", "1", "20", "2", "30", "3", "11", "4", "21", "5", "31", "6",
                "0", "POINT", "8", "0", "62", "1", "10", "7", "20", "8", "30", "9",
                "0", "LWPOLYLINE", "8", "0", "62", "3", "90", "2", "10", "0", "20", "0", "10", "5", "20", "5",
                "0", "3DFACE", "8", "0", "62", "5", "10", "0", "20", "0", "30", "0", "11", "1", "21", "0", "31", "0",
                "12", "1", "22", "1", "32", "2",
                "0", "ENDSEC", "0", "EOF", "" }));
            try
            {
                Recorder rec = new Recorder();
                GSDxfInput input = new GSDxfInput(rec);
                // The LINE has colour 7, white, so it should reach Recorder with this mapped pen.
                input.WhiteMapping = Color.Black;

                // Import returns the number of entities it passed on, one for each of the four.
                Assert.Equal(4, input.Import(file));
                Assert.Equal(new[] { "Line3D", "Point3D", "Polyline", "Polygon3D" }, rec.Calls.ToArray());
                Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0, 5.0, 6.0 }, rec.Coords[0]);
                Assert.Equal(Color.Black, rec.Pens[0]);
                // LWPOLYLINE carries only 10 and 20 codes, so it arrives as a 2D Polyline from (0,
                // 0) to (5, 5), and its colour 3 arrives as Lime.
                Assert.Equal(new[] { 0.0, 0.0, 5.0, 5.0 }, rec.Coords[2]);
                Assert.Equal(Color.Lime, rec.Pens[2]);
                // a three-cornered face sends its third corner again as the fourth
                Assert.Equal(new[] { 1.0, 1.0, 2.0 }, rec.Coords[3]);
            }
            finally
            {
                // Deleting in finally removes the file even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
