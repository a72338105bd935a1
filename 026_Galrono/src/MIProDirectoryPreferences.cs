/*
 * MIProDirectoryPreferences holds one string per kind of file or table, plus an Initialized flag,
 * as public fields. The constructor sets only the flag to false and leaves every string null until
 * a caller assigns it.
 */
namespace Galrono
{
    /// <summary>
    /// A POCO com.mapinfo.maproam.core.admin.MIProDirectoryPreferences
    /// </summary>
    public class MIProDirectoryPreferences
    {
        public bool Initialized;
        public string Tables;
        public string Workspaces;
        public string MapBasicPrograms;
        public string ImportFiles;
        public string SQLQueries;
        public string Themetemplates;
        public string SavedQueries;
        public string NewGrids;
        public string CrystalReportsFiles;
        public string GraphSupportFiles;
        public string RemoteTables;
        public string ShapeFilesTables;
        public string WFSTables;
        public string WMSTables;

        public MIProDirectoryPreferences()
        {
            Initialized = false;
        }

    }
}
