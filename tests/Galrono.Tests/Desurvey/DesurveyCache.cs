using System;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using Galrono.Drillholes;
using Galrono.Drillholes.Desurvey;
using Galrono.IO;
using Galrono.IO.Drillholes;

namespace Galrono.Tests.DesurveyTests
{
    /// <summary>A drillhole cache database in a temporary file, with the tables the engines read.</summary>
    internal sealed class DesurveyCache : IDisposable
    {
        /// <summary>
        /// Each instance gets its own directory, so tests never share a database.
        /// </summary>
        public readonly string Directory = Path.Combine(Path.GetTempPath(), "desurvey_" + Guid.NewGuid().ToString("N"));
        public readonly DbConnection Connection;

        public DesurveyCache()
        {
            System.IO.Directory.CreateDirectory(Directory);
            string cs = "Data Source=" + Path.Combine(Directory, "cache.sdf");
            // The database file is created first, then opened for the tables.
            using (var engine = new SqlCeEngine(cs)) engine.CreateDatabase();
            Connection = new SqlCeConnection(cs);
            Connection.Open();
            // The metadata table is created before any data table.
            DbMetadata.CreateMetaDataTable(Connection);
        }

        public void Collars(string table, params object[][] rows)
        {
            // Row values map to these fields in order. A row shorter than the list leaves the
            // trailing fields out of the insert.
            Create(table, new[] { QueryFactory.COLLAR_HOLEID, QueryFactory.COLLAR_X, QueryFactory.COLLAR_Y, QueryFactory.COLLAR_Z,
                QueryFactory.COLLAR_DIP, QueryFactory.COLLAR_AZIMUTH, QueryFactory.COLLAR_LENGTH, QueryFactory.COLLAR_START_X, QueryFactory.COLLAR_START_Y,
                QueryFactory.COLLAR_START_Z, QueryFactory.COLLAR_END_X, QueryFactory.COLLAR_END_Y, QueryFactory.COLLAR_END_Z }, rows);
        }

        /// <summary>Rows: id, depth, azimuth, dip, segment length (or DBNull), ordering.</summary>
        public void Surveys(string table, params object[][] rows)
        {
            // Expands the six given values into nine fields, leaving X, Y and Z null.
            Create(table, new[] { QueryFactory.SURVEY_HOLEID, QueryFactory.SURVEY_DEPTH, QueryFactory.SURVEY_AZIMUTH, QueryFactory.SURVEY_DIP,
                QueryFactory.SURVEY_X, QueryFactory.SURVEY_Y, QueryFactory.SURVEY_Z, QueryFactory.SURVEY_SEG_LENGTH, QueryFactory.SURVEY_ORDER }, rows,
                r => new[] { r[0], r[1], r[2], r[3], DBNull.Value, DBNull.Value, DBNull.Value, r[4], r[5] });
        }

        public void Assays(string table, params object[][] rows)
        {
            Create(table, new[] { QueryFactory.ASSAY_HOLEID, QueryFactory.ASSAY_FROM, QueryFactory.ASSAY_TO, QueryFactory.ASSAY_START_X, QueryFactory.ASSAY_START_Y,
                QueryFactory.ASSAY_START_Z, QueryFactory.ASSAY_END_X, QueryFactory.ASSAY_END_Y, QueryFactory.ASSAY_END_Z }, rows);
        }

        private void Create(string table, string[] fields, object[][] rows, Func<object[], object[]> expand = null)
        {
            var types = new FieldTypeMapping[fields.Length];
            var sizes = new int[fields.Length];
            // The first field, the hole id, is a string and the rest are doubles, all with size
            // 40.
            for (int i = 0; i < fields.Length; i++) { types[i] = i == 0 ? FieldTypeMapping.String : FieldTypeMapping.Double; sizes[i] = 40; }
            DbUtilities.CreateTable(Connection, table, fields, types, sizes);
            using (DbCommand command = Connection.CreateCommand())
            {
                foreach (object[] row in rows)
                {
                    object[] values = expand != null ? expand(row) : row;
                    var used = new System.Collections.Generic.List<string>();
                    var usedValues = new System.Collections.Generic.List<object>();
                    for (int i = 0; i < values.Length; i++)
                        if (values[i] != DBNull.Value) { used.Add(fields[i]); usedValues.Add(values[i]); }
                    // One insert per row, reusing the same command.
                    command.CommandText = QueryFactory.Insert(table, used.ToArray(), usedValues.ToArray());
                    command.ExecuteNonQuery();
                }
            }
        }

        public void Dispose()
        {
            Connection.Dispose();
            // The connection is disposed first to release the file. A failed delete is ignored, so
            // Dispose never throws an IOException.
            try { System.IO.Directory.Delete(Directory, true); } catch (IOException) { }
        }
    }

    /// <summary>A project with its tables and field roles set in code.</summary>
    internal sealed class TestProject : DrillholeProject, IMapInfoDrillholeProject
    {
        /// <summary>
        /// A null collar or survey name leaves that table unset, and there may be no assay tables.
        /// </summary>
        public TestProject(string collarTable, string surveyTable, params string[] assayTables)
        {
            if (collarTable != null) DrillholeCollarTable = new DrillholeTable(this, collarTable, collarTable + ".TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeCollar);
            if (surveyTable != null) DrillholeSurveyTable = new DrillholeTable(this, surveyTable, surveyTable + ".TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.DrillholeSurvey);
            var assays = new DrillholeTable[assayTables.Length];
            for (int i = 0; i < assays.Length; i++)
                assays[i] = new DrillholeTable(this, assayTables[i], assayTables[i] + ".TAB", DrillholeTable.TableType.Internal, DrillholeTable.TableUsage.Assay);
            AssayTables = assays;
            this[DrillholeCollarFields.Length] = "Depth";
            this[DrillholeCollarFields.Dip] = "Dip";
            this[DrillholeCollarFields.Azimuth] = "Azimuth";
            IsNegativeDipDown = true;
        }

        /// <summary>
        /// Tables are given in the constructor, so nothing is loaded.
        /// </summary>
        protected override DrillholeTable LoadTable(DrillholeTable.TableUsage usage, int tableIndex) { return null; }
        /// <summary>
        /// There is no host connection or cache path, and SaveMetadata always reports false.
        /// </summary>
        public Galrono.IO.MapInfoProvider.IMapInfoConnection MapInfoConnection { get { return null; } }
        public string ProjectPath { get; set; }
        public string CachePath { get { return null; } }
        public bool Validate { get; set; }
        public bool SaveMetadata() { return false; }
    }
}
