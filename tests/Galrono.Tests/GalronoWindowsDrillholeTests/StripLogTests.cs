/*
 * Tests strip-log controls by exporting them to TextRecorder, a GraphicsStream that counts lines
 * and keeps the top y of each text it receives. The tests cover the depth log's scale, the bar and
 * line logs' failure without a table, legend file loading and label text export.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrono.Windows.Drillhole;
using Xunit;

namespace Galrono.Tests.GalronoWindowsDrillholeTests
{
    using GraphicsStream = Galrono.GraphicsStream.GraphicsStream;

    /// <summary>Records the text written to it with the top of its box.</summary>
    internal class TextRecorder : GraphicsStream
    {
        public readonly Dictionary<string, float> Texts = new Dictionary<string, float>();
        public int Lines;
        public TextRecorder() : base(null) { }
        public override bool Line(float x1, float y1, float x2, float y2, ArrayList md) { Lines++; return true; }
        /// <summary>
        /// Repeated text keeps only its last y1.
        /// </summary>
        public override bool Text(float x1, float y1, float x2, float y2, string text, ArrayList md) { Texts[text] = y1; return true; }
    }

    public class StripLogTests
    {
        [Fact]
        public void DepthLogInLayoutExportsItsScaleDeepestAtTheBottom()
        {
            LayoutPanel panel = new LayoutPanel();
            DepthLog log = new DepthLog();
            panel.Controls.Add(log);
            log.Size = new Size(60, 400);
            // Depth bounds run from 100 to 200 over 400 pixels of height.
            log.LogView = new LogView { BoundsMinZ = 100, BoundsMaxZ = 200 };
            using (Bitmap screen = new Bitmap(60, 400))
                log.DrawToBitmap(screen, new Rectangle(0, 0, 60, 400));   // shown before it is exported

            TextRecorder gs = new TextRecorder();
            log.Export(gs, new ArrayList());

            Assert.True(gs.Lines > 2);
            Assert.Contains("Depth", gs.Texts.Keys);
            // Y grows downward, so label 100 sits above 150 and 200 is lowest.
            Assert.True(gs.Texts["100"] < gs.Texts["150"] && gs.Texts["150"] < gs.Texts["200"]);
        }

        [Fact]
        public void BarAndLineLogsReportAFailedQueryWhenExported()
        {
            // The view holds no drillhole table, so the logs' queries fail. The table is named
            // without the project lookup that the other tests' default project would answer.
            DownholeLogBase[] logs = { new HistogramLog(), new LineLog() };
            foreach (DownholeLogBase log in logs)
            {
                log.LogView = new LogView();
                // The private table name is set directly, so no project lookup is involved.
                Reflect.Set(log, "_table", "Assays");
                Assert.ThrowsAny<System.Exception>(() => log.Export(new TextRecorder(), new ArrayList()));
            }
        }

        [Fact]
        public void NumericLegendLoadsItsRowsAndKeepsWhiteOpaque()
        {
            string file = Path.GetTempFileName();
            // The file has one NUMERIC row between LEG and its closing line. Its second
            // tab-separated field is the upper bound, and the next two are colours.
            File.WriteAllLines(file, new[] { "Version = 630", "DataType = NUMERICCONTINUOUS", "LEG", "0.5\t10\t255\t16777215\t1\t0\t1\t0 # NUMERIC", "} # LEG" });
            DataTable legend = ColorTableRenderer.LoadLeg(file, "Rock");
            // The file is deleted before the assertions, which only read the returned table.
            File.Delete(file);

            DataRow row = Assert.Single(legend.Rows.Cast<DataRow>());
            Assert.Equal(10.0, row["P_To"]);
            // 255 in the file comes back as 0xFF0000, so the colour's byte order is reversed on
            // loading. White, 16777215 or 0xFFFFFF, reads the same either way.
            Assert.Equal(0xFF0000, row["P_Bfcol"]);
            Assert.Equal(0xFFFFFF, row["P_Bbcol"]);
        }

        [Fact]
        public void ExportedLabelReportsTheSizeOfItsText()
        {
            using (Label control = new Label())
            {
                // Exports into a 200 by 40 box at scale 1 with top-left alignment; only a positive
                // size is required.
                SizeF size = TextLabel.ExportText(new TextRecorder(), new ArrayList(), control.Font, control, "Granite", 0, new Rectangle(0, 0, 200, 40), 1f, ContentAlignment.TopLeft);
                Assert.True(size.Width > 0 && size.Height > 0);
            }
        }
    }
}
