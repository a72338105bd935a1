using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using Interop.MapInfo;

namespace Galrono.Tests.GalronoIO
{
    /// <summary>
    /// Plays the host for drillhole projects: it opens tables, answers their columns, coordinate
    /// system and metadata, and the main MapBasic app's version. While it lives it is the host
    /// behind MIConnection.Instance and the default data store; Dispose restores both, the
    /// default project, and deletes its folder.
    /// </summary>
    internal sealed class ProjectHost : DMapInfo, DMBApplications, DMapBasicApplication, IDisposable
    {
        /// <summary>
        /// A fresh folder for each host, so parallel hosts do not share files.
        /// </summary>
        public readonly string Directory = Path.Combine(Path.GetTempPath(), "dhhost" + Guid.NewGuid().ToString("N"));
        public readonly MIConnection MapInfo;
        public readonly DataStore Store;
        public readonly List<string> Commands = new List<string>();
        /// <summary>Table metadata answered by GetMetaData$, keyed "table|key".</summary>
        public readonly Dictionary<string, string> Metadata = new Dictionary<string, string>();
        /// <summary>Tables the user already has open: name and path.</summary>
        public readonly List<string[]> Open = new List<string[]>();
        public string CoordSys = "CoordSys Earth Projection 8, 104, \"m\", 117, 0, 0.9996, 500000, 0";
        public string Version = "12.5";

        /// <summary>
        /// Table names are looked up ignoring case.
        /// </summary>
        private readonly Dictionary<string, string[]> _columns = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps each select result name to its source table, so a result answers its source's
        /// columns.
        /// </summary>
        private readonly Dictionary<string, string> _results = new Dictionary<string, string>();
        private readonly object _instance, _defaultProject;
        private readonly DataStore _defaultStore = DataStore.DefaultStore;
        private string _opened = "";

        public ProjectHost()
        {
            System.IO.Directory.CreateDirectory(Directory);
            // The private statics are saved before anything replaces them, so Dispose can put them
            // back.
            _instance = Reflect.Static(typeof(MIConnection), "_instance").GetValue(null);
            _defaultProject = Reflect.Static(typeof(DrillholeProject), "_defaultProject").GetValue(null);
            MapInfo = new MIConnection(false);
            // Makes this object the host application that the connection talks to.
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(MapInfo, this);
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(MapInfo, -2);
            // Temporary files go into the host folder and are removed with it.
            typeof(MIConnection).GetField("_strTempDir", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(MapInfo, Directory);
            Store = new DataStore(MapInfoProvider.Instance);
            Store.Connect("DRILLHOLE");
            // Code that uses the default store now goes through this host until Dispose.
            DataStore.DefaultStore = Store;
        }

        /// <summary>
        /// Writes folder\name.tab with the given column-number metadata, and lets the host answer
        /// its columns: "Name" is a float column, "Name:1" a character one.
        /// </summary>
        public string Table(string folder, string name, string[] columns, params KeyValuePair<string, string>[] metadata)
        {
            System.IO.Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name + ".tab");
            File.WriteAllLines(path, new[] { "!table", "!version 300", "begin_metadata" }
                .Concat(metadata.Select(m => string.Format("\"{0}\" = \"{1}\"", m.Key, m.Value))).Concat(new[] { "end_metadata" }));
            File.WriteAllText(Path.ChangeExtension(path, ".dat"), "data");
            _columns[name] = columns;
            foreach (var m in metadata)
                Metadata[name + "|" + m.Key] = m.Value;
            return path;
        }

        public static KeyValuePair<string, string> Key(string key, int column)
        {
            // Column numbers are 1-based and written as text, the way the metadata holds them.
            return new KeyValuePair<string, string>(key, column.ToString());
        }

        public string Eval(string expression)
        {
            Match m;
            // Answers the name of the last table opened.
            if (expression == "TableInfo(0, 1)") return _opened;
            if (expression == "NumTables()") return Open.Count.ToString();
            // This must come before the general TableInfo match, because \w+ also matches a
            // number. Open is 1-based: code 1 is the name, 19 the path.
            if ((m = Regex.Match(expression, @"^TableInfo\((\d+), (1|19)\)$")).Success)
                return Open[int.Parse(m.Groups[1].Value) - 1][m.Groups[2].Value == "1" ? 0 : 1];
            // The table name is the file name without its extension.
            if ((m = Regex.Match(expression, "^PathToTableName\\$\\(\"(.*)\"\\)$")).Success) return Path.GetFileNameWithoutExtension(m.Groups[1].Value);
            if ((m = Regex.Match(expression, "^GetMetaData\\$\\((\\w+), \"(.*)\"\\)$")).Success)
            {
                string value;
                // A missing key answers an empty string, as for absent metadata.
                return Metadata.TryGetValue(m.Groups[1].Value + "|" + m.Groups[2].Value, out value) ? value : "";
            }
            if ((m = Regex.Match(expression, @"^TableInfo\((\w+), (\d+)\)$")).Success)
            {
                switch (m.Groups[2].Value)
                {
                    case "4": return Columns(m.Groups[1].Value).Length.ToString();
                    case "29": return CoordSys;
                }
                // Every other table attribute answers "0".
                return "0";
            }
            if ((m = Regex.Match(expression, @"^ColumnInfo\((\w+), COL(\d+), (\d+)\)$")).Success)
            {
                // "Name:type" gives the name and type code; a bare name gets type 8.
                string[] column = Columns(m.Groups[1].Value)[int.Parse(m.Groups[2].Value) - 1].Split(':');
                switch (m.Groups[3].Value)
                {
                    case "1": return column[0];
                    case "3": return column.Length > 1 ? column[1] : "8";
                }
                return "20";
            }
            // Any unrecognised expression answers an empty string.
            return "";
        }

        private string[] Columns(string table)
        {
            string source;
            string[] columns;
            // An unknown table has no columns.
            return _columns.TryGetValue(_results.TryGetValue(table, out source) ? source : table, out columns) ? columns : new string[0];
        }

        public void Do(string command)
        {
            Commands.Add(command);
            Match m;
            // The lazy match ends the path at its closing quote. An As alias, when present, names
            // the table.
            if ((m = Regex.Match(command, "^Open Table \"(.*?)\"( As (\\w+))?")).Success)
                _opened = m.Groups[3].Success ? m.Groups[3].Value : Path.GetFileNameWithoutExtension(m.Groups[1].Value);
            else if ((m = Regex.Match(command, @"^SELECT \* FROM (\w+) into (\w+) NoSelect$")).Success)
                _results[m.Groups[2].Value] = m.Groups[1].Value;
        }

        /// <summary>
        /// The host doubles as its own application collection and as every item in it.
        /// </summary>
        public object MBApplications { get { return this; } }

        public object Item(object index) { return this; }

        /// <summary>
        /// The MapBasic application answers only GetVersion; with Version.
        /// </summary>
        string DMapBasicApplication.Eval(string expression) { return expression == "GetVersion;" ? Version : ""; }

        void DMapBasicApplication.Do(string command) { }

        public object MBGlobals { get { return null; } }

        public void Dispose()
        {
            // The statics and default store are restored before the folder is deleted. An
            // IOException while deleting is ignored.
            Reflect.Static(typeof(MIConnection), "_instance").SetValue(null, _instance);
            Reflect.Static(typeof(DrillholeProject), "_defaultProject").SetValue(null, _defaultProject);
            DataStore.DefaultStore = _defaultStore;
            try { System.IO.Directory.Delete(Directory, true); } catch (IOException) { }
        }
    }
}
