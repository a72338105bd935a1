using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// Reads pages and columns of a table in a data cache file (SQL Server Compact), and changes
    /// its columns and values. Rows are keyed 0..n-1 by the __Key column.
    /// </summary>
    public class SQLCEDataRetriever : DataRetriever
    {
        /// <summary>
        /// Keys run 0..n-1 in the row order of CreateCache. SetElement's rowIndex is this key.
        /// </summary>
        public const string KEY_FIELD = "__Key";

        private readonly SqlCeConnection _connection;

        public SQLCEDataRetriever(string filename)
            : this(filename, FirstTable(filename))
        {
        }

        public SQLCEDataRetriever(string filename, string tableName)
            : base(SqlCeProviderFactory.Instance, ConnectionString(filename), tableName)
        {
            _connection = new SqlCeConnection(ConnectionString(filename));
            _connection.Open();
        }

        public SqlCeConnection Connection { get { return _connection; } }

        private static string ConnectionString(string filename)
        {
            return "Data Source=" + filename;
        }

        private static string Escape(string name)
        {
            // Doubling ] keeps the name inside its brackets, e.g. "a]b" is written as "[a]]b]".
            return name.Replace("]", "]]");
        }

        /// <summary>The first data table of a cache file (the _Statistics/_Metadata tables are skipped).</summary>
        private static string FirstTable(string filename)
        {
            using (SqlCeConnection connection = new SqlCeConnection(ConnectionString(filename)))
            {
                connection.Open();
                using (SqlCeCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES";
                    using (SqlCeDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                        {
                            string name = reader.GetString(0);
                            // Tables whose names start with "_" are skipped. A file with no other
                            // table throws InvalidDataException.
                            if (!name.StartsWith("_"))
                                return name;
                        }
                }
            }
            throw new InvalidDataException(filename);
        }

        /// <summary>Writes a table into a new cache file, its rows keyed by __Key.</summary>
        public static void CreateCache(DataTable table, string filename)
        {
            // Any older cache is deleted, so the file always holds just this table.
            if (File.Exists(filename))
                File.Delete(filename);
            using (SqlCeEngine engine = new SqlCeEngine(ConnectionString(filename)))
                engine.CreateDatabase();
            using (SqlCeConnection connection = new SqlCeConnection(ConnectionString(filename)))
            {
                connection.Open();
                // __Key comes first, matching the positional VALUES list: @p0 is the key, then
                // @p1.. follow the DataTable's column order.
                List<string> columns = new List<string> { string.Format("[{0}] int PRIMARY KEY", KEY_FIELD) };
                foreach (DataColumn column in table.Columns)
                    columns.Add(string.Format("[{0}] {1}", Escape(column.ColumnName), SqlType(column.DataType)));
                using (SqlCeCommand command = connection.CreateCommand())
                {
                    command.CommandText = string.Format("CREATE TABLE [{0}] ({1})", Escape(table.TableName), string.Join(", ", columns.ToArray()));
                    command.ExecuteNonQuery();
                }
                // One transaction holds all rows. If an insert throws, the transaction is disposed
                // without Commit and no rows are kept.
                using (SqlCeTransaction transaction = (SqlCeTransaction)connection.BeginTransaction())
                using (SqlCeCommand insert = connection.CreateCommand())
                {
                    insert.Transaction = transaction;
                    List<string> names = new List<string> { "@p0" };
                    insert.Parameters.Add(new SqlCeParameter("@p0", 0));
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        names.Add("@p" + (c + 1));
                        insert.Parameters.Add(new SqlCeParameter("@p" + (c + 1), DBNull.Value));
                    }
                    insert.CommandText = string.Format("INSERT INTO [{0}] VALUES ({1})", Escape(table.TableName), string.Join(", ", names.ToArray()));
                    for (int r = 0; r < table.Rows.Count; r++)
                    {
                        // The key is the row's position in the DataTable.
                        insert.Parameters[0].Value = r;
                        for (int c = 0; c < table.Columns.Count; c++)
                            insert.Parameters[c + 1].Value = table.Rows[r][c];
                        insert.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
        }

        private static string SqlType(Type type)
        {
            if (type == typeof(int) || type == typeof(short) || type == typeof(long))
                return "int";
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return "float";
            if (type == typeof(DateTime))
                return "datetime";
            if (type == typeof(bool))
                return "bit";
            // Any other type, strings included, is stored as ntext.
            return "ntext";
        }

        public bool AddColumn(string columnName, Type type)
        {
            // A failure shows as false, because Execute catches SqlCeException.
            return Execute(string.Format("ALTER TABLE [{0}] ADD [{1}] {2}", Escape(Name), Escape(columnName), SqlType(type)));
        }

        public bool RemoveColumn(string columnName)
        {
            return Execute(string.Format("ALTER TABLE [{0}] DROP COLUMN [{1}]", Escape(Name), Escape(columnName)));
        }

        public bool SetElement(int rowIndex, int columnIndex, object value)
        {
            using (SqlCeCommand command = _connection.CreateCommand())
            {
                command.CommandText = string.Format("UPDATE [{0}] SET [{1}] = @value WHERE [{2}] = @key", Escape(Name), Escape(Columns[columnIndex].ColumnName), KEY_FIELD);
                command.Parameters.Add(new SqlCeParameter("@value", value ?? DBNull.Value));
                command.Parameters.Add(new SqlCeParameter("@key", rowIndex));
                // True only when exactly one row has the key.
                return command.ExecuteNonQuery() == 1;
            }
        }

        private bool Execute(string sql)
        {
            try
            {
                using (SqlCeCommand command = _connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (SqlCeException)
            {
                return false;
            }
        }
    }

    /// <summary>A row of a query on a data cache, read from the result set at its position.</summary>
    public class SQLCEQueryResultRow : IRowStore
    {
        private readonly SqlCeResultSet _resultSet;

        public SQLCEQueryResultRow(ITableStore table, SqlCeResultSet resultSet, int row)
        {
            Table = table;
            _resultSet = resultSet;
            Row = row;
        }

        public int Row { get; set; }
        public ITableStore Table { get; private set; }
        public IColumnInfoCollection Columns { get { return Table == null ? null : Table.Columns; } }

        public object this[int index]
        {
            // Every access first moves the result set to Row, so rows can be read in any order. A
            // set writes back at once through Update.
            get { _resultSet.ReadAbsolute(Row); return _resultSet.GetValue(index); }
            set { _resultSet.ReadAbsolute(Row); _resultSet.SetValue(index, value); _resultSet.Update(); }
        }

        public object this[string name]
        {
            get { return this[_resultSet.GetOrdinal(name)]; }
            set { this[_resultSet.GetOrdinal(name)] = value; }
        }
    }
}
