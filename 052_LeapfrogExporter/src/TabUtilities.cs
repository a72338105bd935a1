using System.Collections.Generic;
using System.IO;

namespace LeapfrogExporter
{
    /// <summary>
    /// Splits a host vector table into one table per kind of object (points, lines, regions),
    /// keeping only the given fields, as the export expects one geometry type per file.
    /// </summary>
    public class TabUtilities
    {
        private readonly Galrono.MIConnection _mapInfo;

        /// <summary>Object kinds as Str$(obj) names them, and the file suffix of each part.</summary>
        private static readonly string[][] TYPES =
        {
            new[] { "point", "\"Point\", \"MultiPoint\"" },
            new[] { "line", "\"Line\", \"Polyline\", \"Arc\"" },
            new[] { "region", "\"Region\", \"Rectangle\", \"Rounded Rectangle\", \"Ellipse\"" },
        };

        public TabUtilities(Galrono.MIConnection mapInfo)
        {
            _mapInfo = mapInfo;
        }

        /// <summary>
        /// Saves each object kind of the table at tabPath that has rows as outDir\NAME_kind.TAB and
        /// returns those files. No fields selected carries all of them.
        /// </summary>
        public List<string> SplitTabByType(string tabPath, string outDir, List<string> fields)
        {
            List<string> files = new List<string>();
            string table = _mapInfo.GetTablePathTableName(tabPath);
            bool opened = string.IsNullOrEmpty(table);
            if (opened)
                table = _mapInfo.OpenTableAs(tabPath, "SplitSource", true);

            string columns = fields == null || fields.Count == 0 ? "*" : string.Join(", ", fields);
            string name = Path.GetFileNameWithoutExtension(tabPath);
            foreach (string[] type in TYPES)
            {
                string query = "SplitQuery";
                _mapInfo.CreateTableQuery(string.Format("Select {0} From {1} Where Str$(obj) In ({2})", columns, table, type[1]), query);
                if (_mapInfo.GetTableRowCount(query) > 0)
                {
                    string file = Galrono.PathBuilder.create(outDir, name + "_" + type[0], "TAB");
                    if (_mapInfo.SaveTableAs(query, file))
                        files.Add(file);
                }
                _mapInfo.CloseTable(query);
            }

            if (opened)
                _mapInfo.CloseTable(table);
            return files;
        }
    }
}
