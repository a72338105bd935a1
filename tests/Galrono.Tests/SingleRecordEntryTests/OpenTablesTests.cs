using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Galrono.Core.MIController;
using Interop.MapInfo;
using SingleRecordEntryDock.ViewModels;
using Xunit;

namespace Galrono.Tests.SingleRecordEntryTests
{
    public class OpenTablesTests : IDisposable
    {
        /// <summary>
        /// Saved before any test builds a GalronoConnection, which replaces the static. Dispose
        /// puts it back.
        /// </summary>
        private readonly object _instance = Reflect.Static(typeof(GalronoConnection), "_instance").GetValue(null);
        private readonly string _tab = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tab");

        public void Dispose()
        {
            Reflect.Static(typeof(GalronoConnection), "_instance").SetValue(null, _instance);
            File.Delete(_tab);
        }

        // The host's open tables: name, then TableInfo type (3), mappable (5), read-only (6), temporary (7), file (19).
        private class Host : DMapInfo
        {
            public readonly List<string[]> Tables = new List<string[]>();

            public string Eval(string expression)
            {
                if (expression == "NumTables()") return Tables.Count.ToString();
                if (expression == "NumWindows()") return "0";
                Match m = Regex.Match(expression, @"^TableInfo\((.+), (\d+)\)$");
                if (!m.Success) return "";
                int n;
                // Tables are looked up by 1-based number or by name.
                string[] t = int.TryParse(m.Groups[1].Value, out n) ? Tables[n - 1] : Tables.First(x => x[0] == m.Groups[1].Value);
                // The position in this list is the column of a table row, so code 5 reads t[2].
                // Other codes give "".
                int at = Array.IndexOf(new[] { "1", "3", "5", "6", "7", "19" }, m.Groups[2].Value);
                return at < 0 ? "" : t[at];
            }

            public void Do(string command) { }

            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void EditableTablesAreListedAndChoosingOneIsReported()
        {
            // A tab file carrying validation metadata, which gives Samples the TABLE_VALID image.
            File.WriteAllText(_tab, "!table\n!version 300\nbegin_metadata\n\"\\Discover\\TableValidation\\Depth\\Nullable\" = \"F\"\nend_metadata\n");
            var host = new Host();
            // Only Samples and Wells get listed. Query1 has another type, Locked is read-only and
            // Scratch is temporary. Wells is mappable, so it shows MAPPER.
            host.Tables.Add(new[] { "Samples", "1", "F", "F", "F", _tab });
            host.Tables.Add(new[] { "Wells", "1", "T", "F", "F", "Wells.tab" });
            host.Tables.Add(new[] { "Query1", "2", "F", "F", "F", "Query1.tab" });
            host.Tables.Add(new[] { "Locked", "1", "F", "T", "F", "Locked.tab" });
            host.Tables.Add(new[] { "Scratch", "1", "F", "F", "T", "Scratch.tab" });
            var connection = new GalronoConnection(false);
            object core = Reflect.Get(connection, "_core");
            Reflect.Set(core, "_mapInfoApp", host);
            Reflect.Set(core, "_threadID", -2); // not this thread: calls go to the host object

            // the record panel's table list
            var tables = new OpenTablesVM();
            Assert.Equal(new[] { "Samples:TABLE_VALID", "Wells:MAPPER" }, tables.Tables.Select(t => t.Name + ":" + t.Image));

            // LoadOpenTables asks the host again, so a table closed since the last load drops out
            // of the list.
            host.Tables.RemoveAt(1);
            tables.LoadOpenTables();
            Assert.Equal(new[] { "Samples" }, tables.Tables.Select(t => t.Name));

            // RecordVM loads the chosen table's record on this event
            int selected = 0;
            tables.TableSelected += (s, e) => selected++;
            // Setting SelectedTable raises TableSelected once.
            tables.SelectedTable = tables.Tables[0];
            Assert.Equal(1, selected);
        }
    }
}
