using System.Drawing;
using System.IO;
using Galrono;
using Xunit;

namespace Galrono.Tests.Library
{
    public class GridTests
    {
        [Fact]
        public void ColourInflectionsSpreadThePackedColoursEvenlyOverTheValueRange()
        {
            string inflections = Grid.GetColoringInflections(new[] { Color.Red, Color.Lime, Color.Blue }, 0, 100);
            // Colours are packed as R × 65536 + G × 256 + B, so red is 16711680, lime 65280 and
            // blue 255. The three are spread over 0, 50 and 100.
            Assert.Equal("Inflect 3 at 16711680:0 65280:50 255:100", inflections);
        }

        [Fact]
        public void PercentColourTableIsReadFromItsColorMapLines()
        {
            string path = Path.Combine(Path.GetTempPath(), "galrono_test_percent.clr");
            // After the "ColorMap" line, each line is a percent break followed by red, green and
            // blue.
            File.WriteAllLines(path, new[] { "ColorMap", "0 0 0 255", "50.5 0 255 0", "100 255 0 0" });
            try
            {
                Assert.Equal(ColorTableType.PercentCLR, Grid.GetColorTableType(path));
                double[] breaks;
                Color[] colours = Grid.LoadPercentColorTable(path, out breaks);
                Assert.Equal(new[] { 0, 50.5, 100 }, breaks);
                Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), colours[1].ToArgb());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void HistogramGivesTheValueAtAPercentileAndThePercentileOfAValue()
        {
            double[] data = new double[100];
            for (int i = 0; i < data.Length; i++)
                data[i] = i;
            // 100 bins over the values 0 to 99.
            Histogram histogram = new Histogram(100, data);

            double value = histogram.CalcValuesForPercentileBreaks(50)[0];
            double percentile = histogram.CalcPercentileForValuesBreaks(25)[0];

            // The ranges allow for rounding to bin edges.
            Assert.InRange(value, 48, 51);
            Assert.InRange(percentile, 24, 27);
        }

        [Fact]
        public void ARangeReachingTheMaximumCountsTheLastBin()
        {
            double[] data = new double[100];
            for (int i = 0; i < data.Length; i++)
                data[i] = i;
            Histogram histogram = new Histogram(10, data);

            long count;
            double percent;
            // A range ending at the maximum, 99, must count the top bin, so all 100 values are
            // counted.
            histogram.GetCount(0, 99, false, out count, out percent);

            Assert.Equal(100, count);
        }

        [Fact]
        public void StatisticsRebinnedOverTheirOwnRangeKeepEveryBin()
        {
            string path = Path.Combine(Path.GetTempPath(), "galrono_test.ghx");
            File.WriteAllText(path, "<ghx><bands><band><histogram><min>0</min><max>100</max><nbins>10</nbins>" +
                "<bins>1 2 3 4 5 6 7 8 9 10</bins></histogram></band></bands></ghx>");
            try
            {
                // The file's 10 bins over 0-100 are rebinned to the same range and count, so each
                // bin keeps its count of i + 1.
                Histogram histogram = new Histogram(path, 10, 0, 100, 1);
                for (int i = 0; i < 10; i++)
                    Assert.Equal(i + 1, histogram.Count(i));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
