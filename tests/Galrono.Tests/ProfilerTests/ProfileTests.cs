using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Galrono.Core.Geometry;
using Interop.MapInfo;
using Profiler;
using Xunit;

namespace Galrono.Tests.ProfilerTests
{
    public class ProfileTests
    {
        // Plays the host's part: Distance() is the plane distance between the two points; every
        // table is an ordinary (non-grid) table, so profiles are sampled from their crossings.
        private class PlaneHost : DMapInfo
        {
            public string Eval(string expression)
            {
                // Only the first four arguments of Distance() are read (x1, y1, x2, y2). Any other
                // expression gets an empty string.
                Match m = Regex.Match(expression, @"^Distance\(([^,]+),([^,]+),([^,]+),([^,]+),");
                if (!m.Success)
                    return "";
                // The invariant culture keeps "1.5" parsing the same whatever the machine's
                // locale.
                double[] v = Enumerable.Range(1, 4).Select(i => double.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
                // "R" round-trips, so the caller parses back exactly the distance computed here.
                return Math.Sqrt((v[2] - v[0]) * (v[2] - v[0]) + (v[3] - v[1]) * (v[3] - v[1])).ToString("R", CultureInfo.InvariantCulture);
            }

            public void Do(string command) { }

            public object MBApplications { get { return null; } }
        }

        private static Profile NewProfile(params double[] distanceValue)
        {
            MIConnection mapInfo = new MIConnection(false);
            // Puts the plane host and thread id into the connection's private fields, as in the
            // other host tests.
            foreach (string name in new[] { "_mapInfoApp", "_threadID" })
                typeof(MIConnection).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, name == "_threadID" ? (object)(-2) : new PlaneHost());
            Profile profile = new Profile(new System.Data.DataSet());
            profile.GridTable = "Contours";
            // The line runs from (0, 0) to (30, 40), so its length is 50.
            Point2D[] line = { new Point2D(0, 0), new Point2D(30, 40) };
            profile.BaseLine = line;
            profile.Plotline = line;
            // Arguments come in (distance, value) pairs. A trailing unpaired number is dropped by
            // the integer halving.
            profile.Intersections = Enumerable.Range(0, distanceValue.Length / 2).Select(i =>
                new Intersection(i, 0, 0, ObjectType.Region, Color.Red, distanceValue[2 * i], distanceValue[2 * i + 1], true, "Contours", "Z", "")).ToArray();
            return profile;
        }

        private static double[] Column(Profile profile, int column)
        {
            // Rows marked "LOS" in column 5 are skipped, so only the sampled readings are
            // compared.
            return profile.Readings.Rows.Cast<System.Data.DataRow>().Where(r => (r[5] as string) != "LOS").Select(r => (double)r[column]).ToArray();
        }

        [Fact]
        public void Update_SamplesTheCrossingsInDistanceOrder_AndInterpolatesUnvaluedOnes()
        {
            // The crossings arrive out of order (40, 0, 10) and the one at 10 has no value: 100 +
            // (120 - 100) * 10 / 40 = 105.
            Profile profile = NewProfile(40, 120, 0, 100, 10, double.NaN);

            profile.Update(null);

            Assert.Equal(50, profile.Length, 6);
            Assert.Equal(new[] { 0.0, 10, 40 }, Column(profile, 0));
            Assert.Equal(new[] { 100.0, 105, 120 }, Column(profile, 1));
        }

        [Fact]
        public void Update_WithLineOfSight_MarksReadingsHiddenBehindAHillRed()
        {
            // From the reading at 0 (height 100), the sight line to 20 is at 110 above the 150
            // hill at 10, so it is hidden. The line to 30 is at 200 there, so it is seen.
            Profile profile = NewProfile(0, 100, 10, 150, 20, 120, 30, 400);
            profile.ShowLOS = true;

            profile.Update(null);

            Color[] colors = profile.Readings.Rows.Cast<System.Data.DataRow>().Where(r => (r[5] as string) != "LOS").Select(r => (Color)r[4]).ToArray();
            Assert.Equal(new[] { Color.Green, Color.Green, Color.Red, Color.Green }, colors);
            Assert.Contains(profile.Readings.Rows.Cast<System.Data.DataRow>(), r => (string)r[7] == "Visible -> Invisible");
        }

        [Fact]
        public void Update_WithLineOfSightAndNoCrossings_LeavesNoReadings()
        {
            // No crossings at all: not even LOS rows may be added.
            Profile profile = NewProfile();
            profile.ShowLOS = true;

            profile.Update(null);

            Assert.Equal(0, profile.Readings.Rows.Count);
        }
    }
}
