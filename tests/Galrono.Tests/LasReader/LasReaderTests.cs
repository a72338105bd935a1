using System;
using System.IO;
using Galrono.IO.LasReader;
using Xunit;

namespace Galrono.Tests.LasReader
{
    public class LasReaderTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "las" + Guid.NewGuid().ToString("N"));

        public LasReaderTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        private string Write(string text)
        {
            string path = Path.Combine(_dir, Guid.NewGuid().ToString("N") + ".las");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// {0} takes the WRAP value. STRT 1.0, STOP 2.0 and STEP 0.5 give three depth steps. With
        /// three curves, every data line carries three values.
        /// </summary>
        private const string Header =
            "~VERSION INFORMATION\n" +
            " VERS.   2.0 : CWLS LOG ASCII STANDARD - VERSION 2.0\n" +
            " WRAP.   {0} : ONE LINE PER DEPTH STEP\n" +
            "~WELL INFORMATION\n" +
            " STRT.M  1.0 : START DEPTH\n" +
            " STOP.M  2.0 : STOP DEPTH\n" +
            " STEP.M  0.5 : STEP\n" +
            " NULL.   -999.25 : NULL VALUE\n" +
            " WELL.   DH001 : WELL\n" +
            "~PARAMETER INFORMATION\n" +
            " BHT .DEGC 35.5 : BOTTOM HOLE TEMPERATURE\n" +
            "~CURVE INFORMATION\n" +
            " DEPT.M   : DEPTH\n" +
            " GR  .GAPI : GAMMA RAY\n" +
            " RHOB.K/M3 : DENSITY\n";

        [Fact]
        public void Read_UnwrappedFile_GivesSectionsAndDataTable()
        {
            string path = Write(string.Format(Header, "NO") +
                "~A\n 1.0 45.2 2500\n 1.5 50.1 2510\n 2.0 -999.25 2520\n");
            var reader = new Galrono.IO.LasReader.LasReader();
            reader.Read(path);

            Assert.False(reader.ReadError);
            Assert.Equal(VersionNumber.Two, reader.VersionInfo.Version);
            Assert.False(reader.VersionInfo.Wrap);
            Assert.Equal("1.0", reader.WellInfo.Start);
            Assert.Equal("-999.25", reader.WellInfo.Null);
            Assert.Single(reader.LasParams);
            Assert.Equal(new[] { "DEPT", "GR", "RHOB" }, reader.FieldNames);
            Assert.Equal(3, reader.LasDataset.Rows.Count);
            // Values are compared as text, exactly as written.
            Assert.Equal("50.1", reader.LasDataset.Rows[1]["GR"].ToString());
        }

        [Fact]
        public void Read_WrappedFile_JoinsContinuationLines()
        {
            string path = Write(string.Format(Header, "YES") +
                "~A\n 1.0\n 45.2 2500\n 1.5\n 50.1 2510\n");
            var reader = new Galrono.IO.LasReader.LasReader();
            reader.Read(path);

            Assert.True(reader.VersionInfo.Wrap);
            Assert.Equal(2, reader.LasDataset.Rows.Count);
            Assert.Equal("2510", reader.LasDataset.Rows[1]["RHOB"].ToString());
        }

        [Fact]
        public void Read_MalformedFiles_AreRejected()
        {
            // This reader is reused. It keeps ReadError set after a failure, and a missing file
            // still throws FileNotFoundException rather than LasReaderException.
            var reader = new Galrono.IO.LasReader.LasReader();
            // version 3 is refused
            Assert.Throws<LasReaderException>(() => reader.Read(Write("~V\n VERS. 3.0 : VERSION\n")));
            Assert.True(reader.ReadError);
            // an unknown section letter
            Assert.Throws<LasReaderException>(() => new Galrono.IO.LasReader.LasReader().Read(Write("~Z\n X. 1 : Y\n")));
            // a data line with too many values
            Assert.Throws<LasReaderException>(() => new Galrono.IO.LasReader.LasReader().Read(
                Write(string.Format(Header, "NO") + "~A\n 1.0 45.2 2500 7\n")));
            // a bad wrap flag
            Assert.Throws<LasReaderException>(() => new Galrono.IO.LasReader.LasReader().Read(Write("~V\n WRAP. MAYBE : W\n")));
            Assert.Throws<FileNotFoundException>(() => reader.Read(Path.Combine(_dir, "none.las")));
        }

        [Fact]
        public void GetLasSections_PreviewsCurvesAndWellIds()
        {
            string path = Write(string.Format(Header, "NO") + "~A\n 1.0 45.2 2500\n");
            // Gives the curve names and a well section keyed by mnemonic, without going through a
            // reader instance.
            Galrono.IO.LasReader.LasReader.GetLasSections(path, out var columns, out var wellInfo);
            Assert.Equal(new[] { "DEPT", "GR", "RHOB" }, columns);
            Assert.Equal("DH001", wellInfo["WELL"]);
        }
    }
}
