using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Galrono.IO.MapInfoProvider;

namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// The sections of a MapInfo drillhole project: those registered in the host table xs_mngr
    /// (columns Project, Path, Section; the row with an empty Section is the project's own) and
    /// those found in the project folder.
    /// </summary>
    public class MapInfoDrillholeSectionManager : DrillholeSectionManager
    {
        private bool _addNewSectionsAutomatically = true;
        private bool _addNewSectionsInSubDirectory;

        public MapInfoDrillholeSectionManager(MapInfoDrillholeProject drillholeProject)
            : base(drillholeProject)
        {
            Refresh();
        }

        public bool AddNewSectionsAutomatically
        {
            get { return _addNewSectionsAutomatically; }
            set { _addNewSectionsAutomatically = value; }
        }

        /// <summary>New sections are written to a subfolder of the project folder named after them.</summary>
        public bool AddNewSectionsInSubDirectory
        {
            get { return _addNewSectionsInSubDirectory; }
            set { _addNewSectionsInSubDirectory = value; }
        }

        private MapInfoDrillholeProject Project { get { return (MapInfoDrillholeProject)_drillholeProject; } }

        public override void Refresh()
        {
            _drillholeSections.Clear();
            List<string> names = new List<string>();
            string table = SectionsTable(Project.MapInfoConnection);
            using (IDbCommand cmd = Project.MapInfoConnection.CreateCommand())
            {
                cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\"", table, Project.Name.Replace("\"", "\"\""));
                using (IDataReader record = cmd.ExecuteReader())
                {
                    while (record.Read())
                        names.Add(record["Section"].ToString());
                }
            }
            names.AddRange(SectionNames(Project.ProjectPath));
            foreach (string name in names)
            {
                if (name.Length > 0 && IndexOf(name) < 0)
                    _drillholeSections.Add(new MapInfoDrillholeSection(Project, name));
            }
        }

        /// <summary>
        /// Adds the section and, when xs_mngr has no row for it, registers it there.
        /// </summary>
        public override void Add(DrillholeSection item)
        {
            base.Add(item);
            MapInfoDrillholeSection section = item as MapInfoDrillholeSection;
            IMapInfoConnection connection = Project.MapInfoConnection;
            if (section == null || connection == null)
                return;

            string table = SectionsTable(connection);
            string found = "_SectionFound";
            using (IDbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = Queries.Format("SELECT * FROM {T0} WHERE Project = \"{1}\" AND Section = \"{2}\" INTO {3} NoSelect",
                    table, Project.Name.Replace("\"", "\"\""), section.Name.Replace("\"", "\"\""), found);
                cmd.ExecuteNonQuery();
                bool registered = connection.TableRowCount(found) > 0;
                connection.CloseTable(found);
                if (!registered)
                {
                    cmd.CommandText = Queries.Format("INSERT INTO {T0} (Project, Path, Section) VALUES (\"{1}\", \"{2}\", \"{3}\")",
                        table, Project.Name.Replace("\"", "\"\""), section.SectionPath.Replace("\"", "\"\""), section.Name.Replace("\"", "\"\""));
                    cmd.ExecuteNonQuery();
                    connection.SaveTable(table);
                }
            }
        }

        /// <summary>
        /// Closes every section's tables, letting the host ask about unsaved edits; false when
        /// any stayed open.
        /// </summary>
        public bool CloseAllSectionsInteractive()
        {
            bool result = true;
            foreach (MapInfoDrillholeSection section in this)
            {
                foreach (string file in section.Files)
                {
                    string table = Project.MapInfoConnection.FilenameToTableName(file);
                    if (Project.MapInfoConnection.IsTableOpen(table))
                        result &= Project.MapInfoConnection.CloseTableInteractive(table);
                }
            }
            return result;
        }

        /// <summary>
        /// The sections whose traces ("&lt;name&gt;D.tab" carrying \Discover\xsects\name = name)
        /// are in the folder or one of its subfolders.
        /// </summary>
        public static IEnumerable<string> SectionNames(string projectPath)
        {
            if (string.IsNullOrEmpty(projectPath) || !Directory.Exists(projectPath))
                yield break;
            foreach (string file in Directory.GetFiles(projectPath, "*D.tab", SearchOption.AllDirectories))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                name = name.Substring(0, name.Length - 1);
                if (name.Length > 0 && File.ReadAllText(file).IndexOf("\"\\Discover\\xsects\\name\" = \"" + name + "\"", StringComparison.OrdinalIgnoreCase) >= 0)
                    yield return name;
            }
        }

        /// <summary>The project's sections whose tables are open in the host.</summary>
        public static IEnumerable<string> OpenSectionNames(MapInfoDrillholeProject project)
        {
            foreach (DrillholeSection section in project.SectionManager)
            {
                if (section.Open)
                    yield return section.Name;
            }
        }

        /// <summary>
        /// Opens the host's section manager table xs_mngr.tab from the config folder (hidden)
        /// unless it is open, and returns its name.
        /// </summary>
        public static string SectionsTable(IMapInfoConnection connection)
        {
            const string sectionsTableName = "xs_mngr";

            if (!connection.IsTableOpen(sectionsTableName))
                connection.OpenTable(Path.Combine(connection.ConfigDirectory, "xs_mngr.tab"), sectionsTableName, true);

            return sectionsTableName;
        }
    }
}
