/*
 * Tests the MapInfo data provider against TableHost, a fake connection that answers MapBasic from
 * an in-memory DataTable. A reader's command selects the table into a temporary result and reads
 * column names and types through ColumnInfo. It then fetches rows one by one and reads each field
 * with a Col expression, so the fake must see the SELECT before any Fetch and a Fetch before any
 * Col. Queries.Format, the factory-based DataStore and a reader built without a connection are
 * checked as well.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Galrono.IO;
using Galrono.IO.MapInfoProvider;
using Xunit;

namespace Galrono.Tests.GalronoIO
{
    /// <summary>
    /// Answers the provider's MapBasic statements and expressions from a DataTable, the way the
    /// host answers them for an open table.
    /// </summary>
    internal class TableHost : MapInfoConnection
    {
        public readonly List<string> Commands = new List<string>();
        private readonly DataTable _table;
        /// <summary>
        /// Name of the temporary table from the last matching SELECT; a Fetch from any other name
        /// fails.
        /// </summary>
        private string _result;
        /// <summary>
        /// Zero-based index of the fetched row, which stays -1 until the first Fetch.
        /// </summary>
        private int _row = -1;

        public TableHost(DataTable table) { _table = table; }

        public override bool Do(string command)
        {
            Commands.Add(command);
            // Only a select of this fake's own table into a named result succeeds; anything else
            // falls through to the Fetch check.
            Match m = Regex.Match(command, @"^SELECT \* FROM (\w+) into (\w+) NoSelect$");
            if (m.Success && m.Groups[1].Value == _table.TableName)
            {
                _result = m.Groups[2].Value;
                return true;
            }
            m = Regex.Match(command, @"^Fetch Rec (\d+) From (\w+)$");
            if (m.Success && m.Groups[2].Value == _result)
            {
                // Fetch Rec numbers from 1, so Fetch Rec 2 picks row index 1. Fetch Rec 3 on a
                // two-row table gives index 2 and returns false, which is how a reader learns the
                // rows are done.
                _row = int.Parse(m.Groups[1].Value) - 1;
                return _row < _table.Rows.Count;
            }
            return false;
        }

        public override string Eval(string expression)
        {
            Match m = Regex.Match(expression, @"^TableInfo\((\w+), (\d+)\)$");
            // Code 4 asks for the column count; any other TableInfo code is answered with the row
            // count.
            if (m.Success)
                return (m.Groups[2].Value == "4" ? _table.Columns.Count : _table.Rows.Count).ToString();
            m = Regex.Match(expression, @"^ColumnInfo\((\w+), COL(\d+), (\d+)\)$");
            if (m.Success)
            {
                DataColumn column = _table.Columns[int.Parse(m.Groups[2].Value) - 1];
                switch (m.Groups[3].Value)
                {
                    case "1": return column.ColumnName;
                    // Type code 3 maps double, DateTime and bool to the codes shown, and every
                    // other type to 1. Any other ColumnInfo code gets 20.
                    case "3": return column.DataType == typeof(double) ? "8" : column.DataType == typeof(DateTime) ? "5" : column.DataType == typeof(bool) ? "6" : "1";
                    default: return "20";
                }
            }
            m = Regex.Match(expression, @"^(\w+)\.Col\((\d+)\)$");
            // Col numbers are 1-based like COL in ColumnInfo, and the row is the one the last
            // Fetch chose.
            object value = _table.Rows[_row][int.Parse(m.Groups[2].Value) - 1];
            // Values are written as text: dates as yyyyMMdd, booleans as T or F, doubles with an
            // invariant decimal point and DBNull as an empty string.
            if (value is DateTime) return ((DateTime)value).ToString("yyyyMMdd");
            if (value is bool) return (bool)value ? "T" : "F";
            if (value is double) return ((double)value).ToString(CultureInfo.InvariantCulture);
            return value is DBNull ? "" : value.ToString();
        }
    }

    internal class TableHostFactory : DbProviderFactory
    {
        public DataTable Table;
        /// <summary>
        /// Each connection the factory creates wraps the same Table instance.
        /// </summary>
        public override DbConnection CreateConnection() { return new TableHost(Table); }
    }

    public class MapInfoProviderTests
    {
        private static DataTable Collars()
        {
            DataTable table = new DataTable("Collars");
            table.Columns.Add("HoleID", typeof(string));
            table.Columns.Add("Depth", typeof(double));
            table.Columns.Add("Drilled", typeof(DateTime));
            table.Columns.Add("Cased", typeof(bool));
            table.Rows.Add("DH1", 120.5, new DateTime(2019, 3, 7), true);
            table.Rows.Add("DH2", 80.0, DBNull.Value, false);
            return table;
        }

        [Fact]
        public void QueryTextNamesTablesAndFieldsAndKeepsAPointForDecimals()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes 1.5 as 1,5, so the expected text proves Format ignores the
            // thread culture. The finally block restores the culture because it is set for the
            // whole thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // {F0} and {T1} insert argument 0 as a field and argument 1 as a table, and {2}
                // inserts the number. Text with no placeholders comes back unchanged even when
                // arguments are passed.
                Assert.Equal("SELECT Au FROM Assays WHERE From > 1.5",
                    Queries.Format("SELECT {F0} FROM {T1} WHERE From > {2}", "Au", "Assays", 1.5));
                Assert.Equal("Close All", Queries.Format("Close All", 1));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ReaderSelectsIntoATemporaryTableAndReadsTypedRows()
        {
            TableHost host = new TableHost(Collars());
            DbCommand command = host.CreateCommand();
            command.CommandText = Queries.Format("SELECT * FROM {T0}", "Collars");

            using (DbDataReader reader = command.ExecuteReader())
            {
                // The temporary table's name is generated, so only its leading underscore is
                // checked.
                Assert.Matches(@"^SELECT \* FROM Collars into _\w+ NoSelect$", host.Commands[0]);
                Assert.Equal(new[] { "HoleID", "Depth", "Drilled", "Cased" }, Enumerable.Range(0, reader.FieldCount).Select(reader.GetName));
                Assert.Equal(new[] { typeof(string), typeof(double), typeof(DateTime), typeof(bool) }, Enumerable.Range(0, reader.FieldCount).Select(reader.GetFieldType));

                Assert.True(reader.Read());
                Assert.Equal("DH1", reader["HoleID"]);
                Assert.Equal(120.5, reader.GetDouble(1));
                Assert.Equal(new DateTime(2019, 3, 7), reader["Drilled"]);
                Assert.True(reader.GetBoolean(3));

                Assert.True(reader.Read());
                // DH2 was added with DBNull for Drilled. The third Read fails because Fetch Rec 3
                // is past the two rows.
                Assert.True(reader.IsDBNull(2));
                Assert.False(reader.GetBoolean(3));
                Assert.False(reader.Read());
            }
        }

        [Fact]
        public void AReaderGivenNoConnectionReadsTheTableThroughTheSharedHostLink()
        {
            using (var host = new ProjectHost())
            {
                host.Table(host.Directory, "Collars", new[] { "HoleID:1", "Depth" });
                // The reader is built with its non-public constructor, which takes only a table
                // name and no connection or command.
                var reader = (MapInfoDataReader)Activator.CreateInstance(typeof(MapInfoDataReader),
                    BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { "Collars" }, null);

                Assert.Equal(new[] { "HoleID", "Depth" }, Enumerable.Range(0, reader.FieldCount).Select(reader.GetName));
                Assert.Equal(typeof(double), reader.GetFieldType(1));
            }
        }

        [Fact]
        public void DataStoreConnectsThroughTheFactoryAndListsTableColumns()
        {
            DataStore store = new DataStore(new TableHostFactory { Table = Collars() });

            // Connect is expected to expose the name it is given through Connection.Database.
            // TableColumns then reads column names from the TableHost the factory made.
            Assert.True(store.Connect("DRILLHOLE"));
            Assert.Equal("DRILLHOLE", store.Connection.Database);
            Assert.Equal(new[] { "HoleID", "Depth", "Drilled", "Cased" }, store.TableColumns("Collars"));
        }
    }
}
