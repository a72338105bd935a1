using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Interop.MapInfo;

namespace Galrono.Tests.ObjectManagerTests
{
    // Plays the host's part for the open tables: their names, types, paths, row counts and
    // columns, and the current selection.
    internal class TablesHost : DMapInfo
    {
        public List<string[]> Tables = new List<string[]>(); // name, type, path, rows, columns...
        public string Selection = "", SelectionBase = "";

        public string Eval(string expression)
        {
            // TableInfo takes a table as either a 1-based number or a name.
            Match m = Regex.Match(expression, @"^TableInfo\((.+), (\d+)\)$");
            if (m.Success)
            {
                int n;
                // A number is 1-based, so 1 picks Tables[0]. An unknown name gives null and an
                // empty answer.
                string[] t = int.TryParse(m.Groups[1].Value, out n) ? Tables[n - 1] : Tables.FirstOrDefault(x => x[0] == m.Groups[1].Value);
                if (t == null) return "";
                switch (m.Groups[2].Value)
                {
                    case "1": return t[0];
                    case "3": return t[1];
                    // The column count is the number of entries after the four fixed ones.
                    case "4": return (t.Length - 4).ToString();
                    case "5": return "T";
                    case "8": return t[3];
                    case "19": return t[2];
                }
                return "";
            }
            m = Regex.Match(expression, @"^ColumnInfo\((.+), COL(\d+), 1\)$");
            if (m.Success)
                return Tables.First(x => x[0] == m.Groups[1].Value)[3 + int.Parse(m.Groups[2].Value)];
            switch (expression)
            {
                case "NumTables()": return Tables.Count.ToString();
                case "SelectionInfo(1)": return SelectionBase;
                case "SelectionInfo(2)": return Selection;
                // "2" only while a selection is set.
                case "SelectionInfo(3)": return Selection.Length > 0 ? "2" : "";
            }
            // Any other expression is answered with an empty string.
            return "";
        }

        public void Do(string command) { }

        public object MBApplications { get { return null; } }
    }
}
