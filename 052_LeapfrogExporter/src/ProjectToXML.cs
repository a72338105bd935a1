using Galrono.Export.ProcessTables;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Galrono.Core.Geometry;

namespace LeapfrogExporter
{
    /// <summary>
    /// Represents an export ot Project.XMl of the Leapfrog project.
    /// </summary>
    public class ProjectToXML
    {
        /// <summary>
        /// Extension of the XML file name.
        /// </summary>
        private const string XML_EXTENSION = ".xml";

        /// <summary>
        /// Root element name.
        /// </summary>
        private const string XML_ROOT = "LeapfrogExport";

        /// <summary>
        /// Project name entity.
        /// </summary>
        private const string PROJECT_NAME = "ProjectName";

        /// <summary>
        /// Project projection entity.
        /// </summary>
        private const string PROJECT_PROJECTION = "ProjectProjection";

        /// <summary>
        /// Clipping boundary entity.
        /// </summary>
        private const string CLIPPING_BOUNDARY = "ClippingBoundary";

        /// <summary>
        /// Min X attribute.
        /// </summary>
        private const string XMIN = "XMin";

        /// <summary>
        /// Max X attribute.
        /// </summary>
        private const string XMAX = "XMax";

        /// <summary>
        /// Min Y attribute.
        /// </summary>
        private const string YMIN = "Ymin";

        /// <summary>
        /// Max Y attribute.
        /// </summary>
        private const string YMAX = "Ymax";

        /// <summary>
        /// TAB files entity.
        /// </summary>
        private const string TAB_FILES = "TabFiles";

        /// <summary>
        /// TAB file entity.
        /// </summary>
        private const string TAB_FILE = "TabFile";

        /// <summary>
        /// Vector attribute.
        /// </summary>
        private const string VECTOR_ATTR = "Vector";

        /// <summary>
        /// Grid file attribute.
        /// </summary>
        private const string GRID_ATTR = "Grid";

        /// <summary>
        /// File name entity.
        /// </summary>
        private const string FILE_NAME = "FileName";

        /// <summary>
        /// Images file entity.
        /// </summary>
        private const string IMAGES = "Images";

        /// <summary>
        /// Image file attribute.
        /// </summary>
        private const string IMAGE_ATTR = "Image";

        /// <summary>
        /// Attribute. 
        /// </summary>
        private const string TYPE = "Type";

        /// <summary>
        /// Written as the Version attribute on the root element.
        /// </summary>
        private const string VERSION = "Version";

        private const string SCHEMA_VERSION = "1.0";

        ///<summary>
        ///Determines if the coordinate system is Lat Long.
        ///</summary>
        private bool GetCoordSysLatLong(string strCoordSys)
        {
            // Lat/long is detected only by this substring in the CoordSys string. Any other string
            // is treated as projected. Save checks the string for null and empty before this is
            // called.
            if (strCoordSys.IndexOf("Earth Projection 1,") >= 0)
                return true;

            return false;
        }

        /// <summary>
        /// Saves TAB file information related to the Leapfrog project to XML document.
        /// </summary>
        /// <param name="projectName">Name of project to be saved.</param>
        /// <param name="projectDirectory">Directory to save the project to.</param>
        /// <param name="projectProjection">Project projection.</param>
        /// <param name="mbr">Minimum bound rectangle.</param>
        /// <param name="tabFiles">Tab files.</param>
        /// <param name="fileOverride">Overrides the project file if it exist with the new properties.</param>
        public void Save(string projectName, string projectDirectory, string projectProjection, DRect mbr, List<TableInfo> tabFiles, bool fileOverride = true)
        {
            // An empty name, projection or table list throws before anything is written.
            // projectDirectory is not checked here, and if it is null, Path.Combine throws.
            if (string.IsNullOrEmpty(projectName))
            {
                throw new ArgumentNullException(Properties.Resources.PROJECT_NAME_NULL);
            }

            if (string.IsNullOrEmpty(projectProjection))
            {
                throw new ArgumentNullException(Properties.Resources.PROJECTION_NULL);
            }

            if (tabFiles == null || tabFiles.Count == 0)
            {
                throw new ArgumentNullException(Properties.Resources.NO_TABS_SELECTED);
            }

            XDocument xmlDocument;
            // For example, name "Site" and directory "C:\Out" give "C:\Out\Site.xml".
            string xmlFilePath = Path.Combine(projectDirectory, projectName + XML_EXTENSION);

            try
            {
                xmlDocument = new XDocument();
                // If fileOverride is false and the file exists, nothing is written and the
                // existing file is kept. The default of true always rewrites the file.
                if (!File.Exists(xmlFilePath) || fileOverride)
                {
                    // Degree bounds keep 8 decimals and projected bounds keep 2. For example,
                    // 151.2093456 becomes "151.20934560" and 512345.678 becomes "512345.68". The
                    // current culture is used, so the decimal separator follows the machine's
                    // regional settings.
                    string doubleString = GetCoordSysLatLong(projectProjection) ? "0.00000000" : "0.00";

                    // Elements are written in the order XMin, Ymin, XMax, Ymax. XML names are
                    // case-sensitive, so readers must match "Ymin" and "Ymax" exactly as spelled
                    // here.
                    XElement root = new XElement(XML_ROOT,
                        new XElement(PROJECT_NAME, projectName),
                        new XElement(PROJECT_PROJECTION, projectProjection),
                        new XElement(CLIPPING_BOUNDARY,
                        new XElement(XMIN, mbr.MinX.ToString(doubleString)),
                        new XElement(YMIN, mbr.MinY.ToString(doubleString)),
                        new XElement(XMAX, mbr.MaxX.ToString(doubleString)),
                        new XElement(YMAX, mbr.MaxY.ToString(doubleString))));
                    root.SetAttributeValue(VERSION, SCHEMA_VERSION);
                    XElement tabs = new XElement(TAB_FILES);
                    // Entries are grouped by kind, vectors first, then images, then grids,
                    // whatever the input order. A table that is neither a vector nor a raster is
                    // not written.
                    List<TableInfoVector> vectors = tabFiles.OfType<TableInfoVector>().ToList();
                    foreach (TableInfoVector vector in vectors)
                    {
                        XElement tab = new XElement(TAB_FILE, new XAttribute(TYPE, VECTOR_ATTR));
                        // Only the file name is written, without its folder. The output TAB takes
                        // precedence over the source TAB when it is set.
                        XElement name = new XElement(FILE_NAME, Path.GetFileName(vector.OutputTAB ?? vector.PathFileTAB));
                        tab.Add(name);
                        tabs.Add(tab);
                    }

                    // bImage splits rasters: true gives an Image entry, false gives a Grid entry
                    // below. Each raster appears exactly once.
                    List<TableInfoRaster> images = tabFiles.OfType<TableInfoRaster>().Where(p => p.bImage).ToList();
                    foreach (TableInfoRaster image in images)
                    {
                        XElement tab = new XElement(TAB_FILE, new XAttribute(TYPE, IMAGE_ATTR));
                        XElement name = new XElement(FILE_NAME, Path.GetFileName(image.OutputTAB ?? image.PathFileTAB));
                        tab.Add(name);
                        tabs.Add(tab);
                    }

                    List<TableInfoRaster> grids = tabFiles.OfType<TableInfoRaster>().Where(p => !p.bImage).ToList();
                    foreach (TableInfoRaster grid in grids)
                    {
                        XElement tab = new XElement(TAB_FILE, new XAttribute(TYPE, GRID_ATTR));
                        XElement name = new XElement(FILE_NAME, Path.GetFileName(grid.OutputTAB ?? grid.PathFileTAB));
                        tab.Add(name);
                        tabs.Add(tab);
                    }

                    root.Add(tabs);

                    // Replaces any existing file at this path.
                    root.Save(xmlFilePath);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
