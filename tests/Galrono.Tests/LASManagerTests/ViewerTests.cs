using System;
using System.IO;
using LASManager.Models.Factories;
using LASManager.ViewModels.Viewer;
using Xunit;

namespace Galrono.Tests.LASManagerTests
{
    public class ViewerTests
    {
        /// <summary>
        /// Two depth steps, 1.0 and 1.5 at 0.5, and two curves, DEPT and GR. Other tests edit this
        /// text by replacing "DH001", which occurs only on the WELL line, and "~A", so both must
        /// stay as written.
        /// </summary>
        internal const string Las =
            "~VERSION INFORMATION\n VERS.   2.0 : CWLS LOG ASCII STANDARD - VERSION 2.0\n WRAP.   NO : ONE LINE PER DEPTH STEP\n" +
            "~WELL INFORMATION\n STRT.M  1.0 : START DEPTH\n STOP.M  1.5 : STOP DEPTH\n STEP.M  0.5 : STEP\n NULL.   -999.25 : NULL VALUE\n WELL.   DH001 : WELL\n" +
            "~CURVE INFORMATION\n DEPT.M   : DEPTH\n GR  .GAPI : GAMMA RAY\n" +
            "~A\n 1.0 45.2\n 1.5 50.1\n";

        [Fact]
        public void LasFileIsShownBySection()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".las");
            File.WriteAllText(path, Las);
            var reader = new LASReaderFactory().Create();
            reader.Read(path);

            // a file the folder list selects reaches the display through LASFileSelectedEvent
            var display = new FileDisplayViewModel();
            display.SetView(reader);

            // One row per data line: 2.
            Assert.Equal(2, display.Ascii.Rows.Count);
            Assert.Equal(2, display.Curve.Count);
            // WELL is the last entry of the well section.
            Assert.Equal("DH001", display.Well[display.Well.Count - 1].Value);
        }
    }
}
