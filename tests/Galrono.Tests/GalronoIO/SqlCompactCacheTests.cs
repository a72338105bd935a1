using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Galrono.Core.Geometry;
using Galrono.IO.SqlCompact;
using Xunit;

namespace Galrono.Tests.GalronoIO
{
    public class SqlCompactCacheTests : IDisposable
    {
        /// <summary>
        /// A unique file for each test instance, deleted in Dispose.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), "cache" + Guid.NewGuid().ToString("N") + ".sdf");
        private readonly DbConnection _connection;

        public SqlCompactCacheTests()
        {
            string connectionString = SqlCompact.DefaultConnectionString(_path);
            // The database path can be recovered from the connection string.
            Assert.Equal(_path, SqlCompact.GetDatabasePath(connectionString));
            Assert.True(SqlCompact.RecreateDatabase(connectionString));
            _connection = SqlCompact.CreateDbConnection(connectionString);
            _connection.Open();
        }

        public void Dispose()
        {
            _connection.Dispose();
            SqlCompact.DeleteDatabase(_path);
        }

        private DbCommand Run(string sql)
        {
            DbCommand command = _connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
            return command;
        }

        private List<object[]> Rows(string sql)
        {
            List<object[]> rows = new List<object[]>();
            using (DbCommand command = _connection.CreateCommand())
            {
                command.CommandText = sql;
                using (DbDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(values);
                    }
            }
            return rows;
        }

        /// <summary>The cache tables as the desurvey creates them, keyed and indexed for the save methods.</summary>
        private void CreateKeyedTable(string table, string columns, int rows)
        {
            // IDENTITY(0,1) numbers the rows 0, 1, 2, and so on, so a row's key is its insert
            // order.
            Run(string.Format("create table [{0}] (__Key_DB int IDENTITY(0,1),{1})", table, columns));
            for (int i = 0; i < rows; i++)
                Run(string.Format("INSERT INTO [{0}] ([CollarID_DB]) VALUES ('DH1')", table));
            Run(string.Format("CREATE UNIQUE INDEX MainKey ON [{0}] ({1})", table, "__Key_DB"));
        }

        [Fact]
        public void AssayIntervalEndsAreWrittenToTheRowsOfTheirKeys()
        {
            CreateKeyedTable("Assays", "[CollarID_DB] nvarchar(20),[FromX_DB] float,[FromY_DB] float,[FromZ_DB] float,[ToX_DB] float,[ToY_DB] float,[ToZ_DB] float", 3);

            using (DbCommand command = _connection.CreateCommand())
                SqlCompactDesurvey.SaveAssayDesurveyResults_SqlCompact(command, "DH1", "Assays", new[] { 2, 0, 7 },
                    new IPoint3D[] { new DPoint3D(1, 2, 3), new DPoint3D(10, 20, 30), new DPoint3D(9, 9, 9) },
                    new IPoint3D[] { new DPoint3D(4, 5, 6), new DPoint3D(40, 50, 60), new DPoint3D(9, 9, 9) });

            List<object[]> rows = Rows("SELECT __Key_DB, FromX_DB, FromZ_DB, ToY_DB FROM [Assays] ORDER BY __Key_DB");
            // Key 7 added no row.
            Assert.Equal(3, rows.Count);
            Assert.Equal(new object[] { 0, 10.0, 30.0, 50.0 }, rows[0]);
            Assert.Equal(new object[] { 1, DBNull.Value, DBNull.Value, DBNull.Value }, rows[1]);
            Assert.Equal(new object[] { 2, 1.0, 3.0, 5.0 }, rows[2]);
        }

        [Fact]
        public void ARepeatedLastSurveyKeyAddsTheEndPointAsACopyOfItsRow()
        {
            CreateKeyedTable("Survey", "[CollarID_DB] nvarchar(20),[MidX_DB] float,[MidY_DB] float,[MidZ_DB] float,[SegmentLength_DB] float", 2);

            using (DbCommand command = _connection.CreateCommand())
            {
                // The keys are 0, 1, 1: the repeated last key adds the third point as a new row.
                // It copies row 1's CollarID, with mid Z -20 and length 0.
                SqlCompactDesurvey.SaveSurveyDesurveyResults_SqlCompact(command, "Survey", "DH1", new[] { 0, 1, 1 },
                    new IPoint3D[] { new DPoint3D(0, 0, -5), new DPoint3D(0, 0, -15), new DPoint3D(0, 0, -20) }, new[] { 10.0, 10.0, 0.0 });
                // The save leaves the command as plain text.
                Assert.Equal(CommandType.Text, command.CommandType);
            }

            List<object[]> rows = Rows("SELECT CollarID_DB, MidZ_DB, SegmentLength_DB FROM [Survey] ORDER BY __Key_DB");
            Assert.Equal(3, rows.Count);
            Assert.Equal(new object[] { "DH1", -5.0, 10.0 }, rows[0]);
            Assert.Equal(new object[] { "DH1", -15.0, 10.0 }, rows[1]);
            Assert.Equal(new object[] { "DH1", -20.0, 0.0 }, rows[2]);
        }
    }
}
