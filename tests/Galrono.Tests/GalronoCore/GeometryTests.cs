using System;
using Galrono.Core;
using Galrono.Core.Enum;
using Galrono.Core.Geometry;
using Galrono.Core.Geometry.ThreeD;
using Xunit;

namespace Galrono.Tests.GalronoCore
{
    public class GeometryTests
    {
        [Fact]
        public void DistanceScalesZByVerticalExaggeration()
        {
            DPoint3D a = new DPoint3D(0, 0, 0);
            DPoint3D b = new DPoint3D(3, 0, 2);
            // With no exaggeration the distance is sqrt(3² + 2²) = sqrt(13). An exaggeration of 2
            // makes the Z step 4, giving sqrt(9 + 16) = 5.
            Assert.Equal(Math.Sqrt(13), DPoint3D.Distance(a, b), 9);
            Assert.Equal(5, DPoint3D.Distance(a, b, 2), 9);
        }

        [Fact]
        public void BearingsAreClockwiseFromNorth()
        {
            // Math angles run anticlockwise from +X and bearings clockwise from +Y. So east is 0
            // or 90, north is 90 or 0, and a bearing of -90 (west) maps to 180.
            Assert.Equal(0, Utilities.MathBasedDegToNorthBasedDeg(90), 9);
            Assert.Equal(90, Utilities.MathBasedDegToNorthBasedDeg(0), 9);
            Assert.Equal(180, Utilities.NorthBasedDegToMathBasedDeg(-90), 9);
            Assert.Equal(Math.PI / 2, Utilities.LineOrientationNorthBasedRad(new DPoint(1, 1), new DPoint(5, 1)), 9);

            double orientation, dip;
            // A line down at 45 degrees towards +Y: spherical angles from +Z and from X.
            Utilities.LineOrientationDipRad(0, 0, 0, 0, 1, -1, out orientation, out dip);
            Assert.Equal(Math.PI / 2, orientation, 9);
            // 3π/4 from +Z is 135 degrees, which is 45 degrees below horizontal.
            Assert.Equal(3 * Math.PI / 4, dip, 9);
        }

        [Fact]
        public void DistanceToVerticalSectionPlaneIsSigned()
        {
            // Section leg from (0,0) to (0,10), as the downhole engine builds it.
            Plane plane = new Plane(new Vector3(0, 0, 0), new Vector3(0, 10, 0), new Vector3(0, 10, -1));
            // These points span the plane X = 0, and the distance is the negated X. Points to the
            // east of a northward leg are negative, and depth has no effect.
            Assert.Equal(-4, plane.GetDistanceToPlane(new Vector3(4, 5, -100)), 9);
            Assert.Equal(3, plane.GetDistanceToPlane(new Vector3(-3, 0, 7)), 9);

            // With normal (0,0,-1) and offset 0 the distance is -Z, so a point 12 up gives -12.
            Plane plan = new Plane(new Vector3(0, 0, -1), 0);
            Assert.Equal(-12, plan.GetDistanceToPlane(new Vector3(1, 2, 12)), 9);
        }

        [Fact]
        public void SectionLineSegmentsOffsetAndIntersect()
        {
            // The angle is a bearing: π/2 points east, so a length of 100 ends at (110, 20).
            LineSegment2D line = new LineSegment2D(new Point2D(10, 20), Math.PI / 2, 100);
            Assert.Equal(110, line.EndPoint.X, 9);
            Assert.Equal(20, line.EndPoint.Y, 9);

            // A positive offset goes to the right of travel. For this eastward line that is 5
            // units south, so Y goes from 20 to 15.
            LineSegment2D right = line.OffsetLine(5);
            Assert.Equal(15, right.StartPoint.Y, 9);

            Point2D crossing = right.IntersectionWith(new LineSegment2D(new DPoint(50, 0), new DPoint(50, 100)));
            Assert.Equal(50, crossing.X, 9);
            Assert.Equal(15, crossing.Y, 9);
            // Parallel lines never meet, and the result is an infinite point rather than an
            // exception.
            Assert.True(double.IsInfinity(right.IntersectionWith(line).X));

            // The distance is measured from the start point: 10 + 25 = 35.
            Point2D along = line.PointAlongLine(25);
            Assert.Equal(35, along.X, 9);
        }

        [Fact]
        public void BoxesGrowBufferAndTestOverlap()
        {
            BoundingBox box = new BoundingBox();
            // A new box is empty and overlaps nothing, not even an infinite box.
            Assert.False(box.Intersects(BoundingBox.CreateInfinite()));
            box.Add(new BoundingBox(new IPoint3D[] { new DPoint3D(0, 0, 0), new DPoint3D(10, 10, 10) }));
            // Contains includes the faces: X = 10 is inside, 10.5 is outside.
            Assert.True(box.Contains(10, 5, 0));
            Assert.False(box.Contains(10.5, 5, 0));

            BoundingBox far = new BoundingBox(new IPoint3D[] { new DPoint3D(15, 15, 15) });
            Assert.False(box.Intersects(far));
            // Buffered by 5, the far point's box reaches (10,10,10) and touches the corner, and
            // touching counts as overlap.
            Assert.True(box.Intersects(far.Buffer(5)));

            // A 2D section line spans all depths.
            BoundingBox section = new BoundingBox(new IPoint2D[] { new DPoint(0, 0), new DPoint(5, 0) });
            // Buffered by 1, Y = 1 lies on the edge, and the Z of -5000 is inside because a 2D box
            // has no depth limit.
            Assert.True(section.Buffer(1).Contains(2, 1, -5000));
        }

        [Fact]
        public void PolygonTestsInsideEdgeAndCrossing()
        {
            double[] x = { 0, 10, 10, 0 };
            double[] y = { 0, 0, 10, 10 };
            Assert.Equal(1, Polygon2D.PointInPolygonNEW1(5, 5, x, y, 0.001));
            Assert.Equal(0, Polygon2D.PointInPolygonNEW1(15, 5, x, y, 0.001));
            Assert.Equal(-1, Polygon2D.PointInPolygonNEW1(10, 5, x, y, 0.001));
            Assert.True(Polygon2D.LineSegmentIntersectPolygon(-5, 5, 5, 8, x, y));
            Assert.False(Polygon2D.LineSegmentIntersectPolygon(-5, -5, -1, 20, x, y));
        }

        [Fact]
        public void UnitNamesMapBothWays()
        {
            Assert.Equal("survey ft", GalronoUtilities.DistanceUnitToString(DistanceUnit.DISTANCE_UNIT_SURVEY_FOOT));
            Assert.Equal(DistanceUnit.DISTANCE_UNIT_METER, GalronoUtilities.StringToDistanceUnit("M"));
            Assert.Equal(DistanceUnit.Default, GalronoUtilities.StringToDistanceUnit("furlong"));
            Assert.Equal(AreaUnit.AREA_UNIT_HECTARE, GalronoUtilities.StringToAreaUnit("hectare"));
            Assert.Equal("cm", GalronoUtilities.PaperUnitToString(PaperUnit.PAPER_UNIT_CENTIMETER));
            Assert.Equal(178, GalronoUtilities.ToDouble("178 )"), 9);
            Assert.Equal(0x332211, GalronoUtilities.SwapRedGreen(0x112233));
        }
    }
}
