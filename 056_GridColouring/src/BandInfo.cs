using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Galrono
{
    /// <summary>
    /// Statistics and histograms of one band of a grid, read from its .ghx statistics file: the
    /// full histogram as stored, and the same data rebinned to 256 bins over the sampled range.
    /// </summary>
    public class BandInfo
    {
        public double _dSampledMin;
        public double _dSampledMax;
        public double _dSampledMean;
        public double _dSampledStddev;
        public Histogram _histFull;
        public Histogram _histFull256;

        public static BandInfo LoadFromGhxFile(string sPathGhx)
        {
            return LoadFromGhxFile(sPathGhx, 1);
        }

        /// <summary>
        /// Returns null for a band number below 1, a missing file, or a band the file lacks.
        /// </summary>
        public static BandInfo LoadFromGhxFile(string sPathGhx, int nBandOneBased)
        {
            if (nBandOneBased <= 0 || !File.Exists(sPathGhx))
                return null;
            string[] bands = getBands(sPathGhx);
            if (bands == null || nBandOneBased > bands.Length)
                return null;

            BandInfo info = new BandInfo();
            Histogram hist = new Histogram(sPathGhx, nBandOneBased);
            info._dSampledMin = hist._dSampledMin;
            info._dSampledMax = hist._dSampledMax;
            info._dSampledMean = hist._dSampledMean;
            info._dSampledStddev = hist._dSampledStddev;
            if (hist.BinCounts != null)
            {
                info._histFull = hist;
                if (hist._dSampledMax > hist._dSampledMin)
                    info._histFull256 = new Histogram(sPathGhx, 256, hist._dSampledMin, hist._dSampledMax, nBandOneBased);
            }
            return info;
        }

        /// <summary>
        /// The names of the bands in a .ghx file (a band's "name" attribute or element, else
        /// "Band n"); null when the file can't be read.
        /// </summary>
        public static string[] getBands(string sPathGhx)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(sPathGhx);
                List<string> names = new List<string>();
                foreach (XmlElement band in document.GetElementsByTagName("band"))
                {
                    string name = band.GetAttribute("name");
                    XmlNode node = band.SelectSingleNode("name");
                    if (name.Length == 0 && node != null)
                        name = node.InnerText.Trim();
                    names.Add(name.Length > 0 ? name : "Band " + (names.Count + 1));
                }
                return names.ToArray();
            }
            catch
            {
                return null;
            }
        }
    }
}
