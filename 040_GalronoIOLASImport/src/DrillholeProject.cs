using System;
using Galrono.Core.MIController;
using Galrono.IO.LASImport.Properties;

namespace Galrono.IO.LASImport
{
    /// <summary>
    /// The drillhole project open in the host's drillhole module (xsects.mbx), with the downhole
    /// table an import appends to (SelectedDownholeTable) or the name of the table it creates.
    /// </summary>
    public class DrillholeProject
    {
        private const string DHDATA_KEY = "\\Discover\\xsects\\dhdata\\";
        private readonly GalronoConnection _mapInfo;
        private string _selectedDownholeTable;

        public DrillholeProject(GalronoConnection mapInfo)
        {
            _mapInfo = mapInfo;
            ProjectName = mapInfo.GetDrillholeProject();
            Path = mapInfo.GetDrillholeProjectPath();
        }

        public string ProjectName { get; private set; }
        public string Path { get; private set; }
        public string NewTableName { get; set; }
        public bool UseExistingTable { get; set; }
        public MITable DownholeTable { get; private set; }

        public string SelectedDownholeTable
        {
            get { return _selectedDownholeTable; }
            set
            {
                _selectedDownholeTable = value;
                DownholeTable = string.IsNullOrEmpty(value) ? null : new MITable(_mapInfo, value);
            }
        }

        /// <summary>Reopens the project in the drillhole module.</summary>
        public bool Open()
        {
            return _mapInfo.SetDrillholeProject(ProjectName);
        }

        /// <summary>
        /// The zero-based hole ID, depth from and depth to columns of the downhole table, read from
        /// its one-based dhdata metadata (DH, DFrom, DTo).
        /// </summary>
        public int[] GetRequiredFieldsForDownholeTable()
        {
            var fields = new int[3];
            string[] keys = { "DH", "DFrom", "DTo" };
            string[] errors = { Resources.DRILLHOLE_TABLE_HOLEID_NOTFOUND, Resources.DRILLHOLE_TABLE_DEPTHFROM_NOTFOUND, Resources.DRILLHOLE_TABLE_DEPTHTO_NOTFOUND };
            string[] ranges = { Resources.DRILLHOLE_TABLE_HOLEID_OUT_OF_RANGE, Resources.DRILLHOLE_TABLE_DEPTHFROM_OUT_OF_RANGE, Resources.DRILLHOLE_TABLE_DEPTHTO_OUT_OF_RANGE };
            for (int i = 0; i < 3; i++)
            {
                int index;
                if (!int.TryParse(DownholeTable.GetMetadata(DHDATA_KEY + keys[i]), out index))
                    throw new ImportException(errors[i]);
                if (index < 1 || index > DownholeTable.Columns.Count)
                    throw new ImportException(ranges[i]);
                fields[i] = index - 1;
            }
            return fields;
        }

        /// <summary>
        /// Registers the table file in xs_projects as a downhole table (type 3) of this project;
        /// a table already registered throws.
        /// </summary>
        public bool AddDownholeTableToProject(string tableName, string filePath)
        {
            const string query = "_DupFile";
            string project = ProjectName.Replace("\"", "\"\"");
            string path = filePath.Replace("\"", "\"\"");
            _mapInfo.CreateTableQuery(string.Format("Select * From xs_projects Where Project_Name = \"{0}\" And Table_Name = \"{1}\" And Table_Type = 3", project, path), query);
            bool exists = _mapInfo.GetTableRowCount(query) > 0;
            _mapInfo.CloseTable(query);
            if (exists)
                throw new ImportException(string.Format(Resources.DRILLHOLE_PROJECT_TABLE_EXISTS, tableName, ProjectName));
            var projects = new MITable(_mapInfo, "xs_projects");
            return projects.InsertCommand(string.Format("(Project_Name, Table_Name, Table_Type) Values (\"{0}\", \"{1}\", 3)", project, path)) && projects.Save();
        }

        /// <summary>
        /// Marks the table as downhole data whose first three columns are hole ID, depth from and
        /// depth to.
        /// </summary>
        public bool SetMetadataForTable(string tableName)
        {
            var table = new MITable(_mapInfo, tableName);
            table.SetMetadata("\\Discover\\xsects\\type", "Downhole Data");
            table.SetMetadata(DHDATA_KEY + "DH", 1);
            table.SetMetadata(DHDATA_KEY + "DFrom", 2);
            table.SetMetadata(DHDATA_KEY + "DTo", 3);
            table.SetMetadata(DHDATA_KEY + "Use", "T");
            return table.Save();
        }
    }
}
