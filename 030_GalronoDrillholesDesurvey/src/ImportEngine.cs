using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Galrono.Core.Geometry;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.Drillholes.Desurvey.Validation;

namespace Galrono.Drillholes.Desurvey
{
    /// <summary>
    /// Copies a drillhole project's tables into its cache database (Collar, Survey, CosteanCollar,
    /// CosteanSurvey and one table per assay table, with the QueryFactory "_DB" fields), then
    /// standardises and desurveys them. The database-specific writing is done by the methods set on
    /// BulkImportTableMethod, SaveSurveyDesurveyResultsMethod and SaveAssayDesurveyResultsMethod.
    /// </summary>
    public class ImportEngine
    {
        /// <summary>
        /// BulkImportTableMethod must be set before Import, because ImportTable calls it without a
        /// null check. Returning false is treated as a cancel, and Import then returns false.
        /// </summary>
        public delegate bool BulkImportTableDelegate(DbConnection connection, Dictionary<string, string> fieldNameMapping,
            IntPtr inputTable, string outputTable, string[] sourceFieldNames, FieldTypeMapping[] sourceFieldTypes,
            int rowCount, IProgressCallback progress);
        public delegate void SaveAssayDesurveyResultsDelegate(DbCommand command, string collarID, string assayTable,
            int[] segmentKeys, IPoint3D[] startSegmentPoints, IPoint3D[] endSegmentPoints);
        public delegate void SaveSurveyDesurveyResultsDelegate(DbCommand command, string surveyTable, string collarID,
            int[] surveyKeys, IPoint3D[] surveyPoints, double[] surveyLengths);

        /// <summary>
        /// These names stand in for collar X and Y when the project names no column. ImportTable
        /// adds them as source fields typed FieldTypeMapping.X and FieldTypeMapping.Y.
        /// </summary>
        private const string OBJECT_X = "__ObjectX", OBJECT_Y = "__ObjectY";

        private readonly IMapInfoDrillholeProject _project;
        private string _lastError = string.Empty;

        public BulkImportTableDelegate BulkImportTableMethod { get; set; }
        public SaveAssayDesurveyResultsDelegate SaveAssayDesurveyResultsMethod { get; set; }
        public SaveSurveyDesurveyResultsDelegate SaveSurveyDesurveyResultsMethod { get; set; }
        /// <summary>Add survey rows at the collar and at the end of hole where they are missing.</summary>
        public bool StandardiseSurvey { get; set; } = true;
        /// <summary>Index the hole id fields after the import.</summary>
        public bool CreateTableKeys { get; set; } = true;
        /// <summary>
        /// Null means that no assay table is excluded. Names are matched with case-sensitive string
        /// equality.
        /// </summary>
        public string[] ExcludeAssayTables { get; set; } = new string[0];
        /// <summary>
        /// This holds the message of the last caught exception. It is not cleared when a later call
        /// succeeds.
        /// </summary>
        public string LastError { get { return _lastError; } }

        public ImportEngine(IMapInfoDrillholeProject project)
        {
            _project = project;
        }

        #region Launchers

        /// <summary>
        /// Starts CreateDrillholeCache.exe from the program directory for the project.
        /// </summary>
        public static Process RunImportProjectUtility(string projectName, bool forceImport, bool alreadyValidated, bool desurvey, EventHandler callbackWhenComplete = null)
        {
            Process process = new Process();
            process.StartInfo.FileName = Path.Combine(MIConnection.Instance.GetDiscoverProgramDirectory(), "CreateDrillholeCache.exe");

            System.Text.StringBuilder args = new System.Text.StringBuilder();
            if (!string.IsNullOrEmpty(projectName))
                args.AppendFormat("-project \"{0}\"", projectName);
            // CreateDrillholeCache forces the import unless -checkchange is given.
            if (!forceImport)
                args.Append(" -checkchange");
            if (alreadyValidated)
                args.Append(" -prevalidated");
            if (!desurvey)
                args.Append(" -skipdesurvey");
            process.StartInfo.Arguments = args.ToString();

            // Exited fires only when EnableRaisingEvents is true, so it is set before Start.
            if (callbackWhenComplete != null)
            {
                process.Exited += callbackWhenComplete;
                process.EnableRaisingEvents = true;
            }
            // Null when Start reports that no new process was started.
            return process.Start() ? process : null;
        }

        public static Process RunProjectValidation(string projectName, EventHandler callbackWhenComplete)
        {
            return ValidationEngine.RunProjectValidation(projectName, false, callbackWhenComplete);
        }

        #endregion

        #region Import

        public bool Import(MIConnection mapInfo, DbConnection connection, IProgressCallback progress)
        {
            return Import(mapInfo, connection, false, progress);
        }

        public bool Import(MIConnection mapInfo, DbConnection connection, bool desurvey, IProgressCallback progress)
        {
            try
            {
                // The metadata table must exist before any table import, because ImportTable
                // clears and saves metadata rows.
                if (!DbUtilities.DoesTableExist(connection, DbMetadata.METADATA_TABLE))
                    DbMetadata.CreateMetaDataTable(connection);

                // The order matters: every table is imported, then Standardise, then keys, then
                // desurvey, each reading what the step before wrote. Any exception stops the run
                // and is reported through LastError. Tables already copied stay in the cache.
                var p = _project;
                if (p.DrillholeCollarTable != null)
                    ImportTable(mapInfo, connection, p.DrillholeCollarTable, QueryFactory.DRILLHOLE_COLLAR_TABLE, CollarFields(
                        p[DrillholeCollarFields.HoleID], p[DrillholeCollarFields.X], p[DrillholeCollarFields.Y], p[DrillholeCollarFields.Z],
                        p[DrillholeCollarFields.Dip], p[DrillholeCollarFields.Azimuth], p[DrillholeCollarFields.Length]), progress);
                // Drillhole surveys have no X, Y, Z, segment length or order columns, so those
                // cache fields get no source.
                if (p.DrillholeSurveyTable != null)
                    ImportTable(mapInfo, connection, p.DrillholeSurveyTable, QueryFactory.DRILLHOLE_SURVEY_TABLE, SurveyFields(
                        p[DrillholeSurveyFields.HoleID], p[DrillholeSurveyFields.Depth], p[DrillholeSurveyFields.Azimuth], p[DrillholeSurveyFields.Dip],
                        "", "", "", "", ""), progress);
                // Costeans have no dip, and their bearing fills the collar azimuth field.
                if (p.CosteanCollarTable != null)
                    ImportTable(mapInfo, connection, p.CosteanCollarTable, QueryFactory.COSTEAN_COLLAR_TABLE, CollarFields(
                        p[CosteanCollarFields.HoleID], p[CosteanCollarFields.X], p[CosteanCollarFields.Y], p[CosteanCollarFields.Z],
                        "", p[CosteanCollarFields.Bearing], p[CosteanCollarFields.Length]), progress);
                // The costean Length column feeds both the depth and the segment length fields,
                // and Inclination fills dip.
                if (p.CosteanSurveyTable != null)
                    ImportTable(mapInfo, connection, p.CosteanSurveyTable, QueryFactory.COSTEAN_SURVEY_TABLE, SurveyFields(
                        p[CosteanSurveyFields.HoleID], p[CosteanSurveyFields.Length], p[CosteanSurveyFields.Bearing], p[CosteanSurveyFields.Inclination],
                        p[CosteanSurveyFields.X], p[CosteanSurveyFields.Y], p[CosteanSurveyFields.Z], p[CosteanSurveyFields.Length], p[CosteanSurveyFields.Order]), progress);
                foreach (DrillholeTable assay in AssayTables())
                {
                    var fields = new List<KeyValuePair<string, string>>
                    {
                        Field(QueryFactory.ASSAY_HOLEID, p[assay.Name, AssayFields.HoleID]),
                        Field(QueryFactory.ASSAY_FROM, p[assay.Name, AssayFields.From]),
                        Field(QueryFactory.ASSAY_TO, p[assay.Name, AssayFields.To])
                    };
                    // These nine coordinate fields are created with no source. They are left for
                    // the assay desurvey results.
                    foreach (string f in new[] { QueryFactory.ASSAY_START_X, QueryFactory.ASSAY_START_Y, QueryFactory.ASSAY_START_Z,
                        QueryFactory.ASSAY_END_X, QueryFactory.ASSAY_END_Y, QueryFactory.ASSAY_END_Z,
                        QueryFactory.ASSAY_MID_X, QueryFactory.ASSAY_MID_Y, QueryFactory.ASSAY_MID_Z })
                        fields.Add(Field(f, ""));
                    ImportTable(mapInfo, connection, assay, assay.Name, fields, progress);
                }

                Standardise(connection, progress);
                if (CreateTableKeys)
                    CreateKeys(connection);
                if (desurvey)
                    return DeSurvey(connection, progress);
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        private static KeyValuePair<string, string> Field(string cacheField, string sourceField)
        {
            return new KeyValuePair<string, string>(cacheField, sourceField);
        }

        private static List<KeyValuePair<string, string>> CollarFields(string id, string x, string y, string z, string dip, string azimuth, string length)
        {
            return new List<KeyValuePair<string, string>>
            {
                Field(QueryFactory.COLLAR_HOLEID, id), Field(QueryFactory.COLLAR_X, string.IsNullOrEmpty(x) ? OBJECT_X : x),
                Field(QueryFactory.COLLAR_Y, string.IsNullOrEmpty(y) ? OBJECT_Y : y), Field(QueryFactory.COLLAR_Z, z),
                Field(QueryFactory.COLLAR_DIP, dip), Field(QueryFactory.COLLAR_AZIMUTH, azimuth), Field(QueryFactory.COLLAR_LENGTH, length),
                Field(QueryFactory.COLLAR_START_X, ""), Field(QueryFactory.COLLAR_START_Y, ""), Field(QueryFactory.COLLAR_START_Z, ""),
                Field(QueryFactory.COLLAR_END_X, ""), Field(QueryFactory.COLLAR_END_Y, ""), Field(QueryFactory.COLLAR_END_Z, "")
            };
        }

        private static List<KeyValuePair<string, string>> SurveyFields(string id, string depth, string azimuth, string dip, string x, string y, string z, string segLength, string order)
        {
            return new List<KeyValuePair<string, string>>
            {
                Field(QueryFactory.SURVEY_HOLEID, id), Field(QueryFactory.SURVEY_DEPTH, depth), Field(QueryFactory.SURVEY_AZIMUTH, azimuth),
                Field(QueryFactory.SURVEY_DIP, dip), Field(QueryFactory.SURVEY_X, x), Field(QueryFactory.SURVEY_Y, y), Field(QueryFactory.SURVEY_Z, z),
                Field(QueryFactory.SURVEY_SEG_LENGTH, segLength), Field(QueryFactory.SURVEY_ORDER, order)
            };
        }

        private IEnumerable<DrillholeTable> AssayTables()
        {
            // A project with no assay list yields an empty sequence.
            return (_project.AssayTables ?? new DrillholeTable[0]).Where(t => ExcludeAssayTables == null || !ExcludeAssayTables.Contains(t.Name));
        }

        /// <summary>
        /// Creates cacheTable with the standard fields first (the order the QueryFactory indices
        /// read) followed by every field of the source table, and copies the rows into it.
        /// </summary>
        private void ImportTable(MIConnection mapInfo, DbConnection connection, DrillholeTable table, string cacheTable,
            List<KeyValuePair<string, string>> standardFields, IProgressCallback progress)
        {
            string[] sourceNames;
            FieldTypeMapping[] sourceTypes;
            int[] sourceSizes;
            MapInfoUtilities.GetMapInfoTableStructure(mapInfo, table.Name, out sourceNames, out sourceTypes, out sourceSizes);

            var names = new List<string>();
            var types = new List<FieldTypeMapping>();
            var sizes = new List<int>();
            var mapping = new Dictionary<string, string>();
            var srcNames = sourceNames.ToList();
            var srcTypes = sourceTypes.ToList();

            foreach (var field in standardFields)
            {
                // The source name is matched case-insensitively. A standard field with no matching
                // source is still created, but it stays out of mapping.
                int source = srcNames.FindIndex(n => string.Equals(n, field.Value, StringComparison.OrdinalIgnoreCase));
                if (source < 0 && (field.Value == OBJECT_X || field.Value == OBJECT_Y))
                {
                    srcNames.Add(field.Value);
                    srcTypes.Add(field.Value == OBJECT_X ? FieldTypeMapping.X : FieldTypeMapping.Y);
                    source = srcNames.Count - 1;
                }
                bool isId = field.Key == QueryFactory.COLLAR_HOLEID;
                names.Add(field.Key);
                types.Add(isId ? FieldTypeMapping.String : FieldTypeMapping.Double);
                // The hole id width is at least 254: a source width of 10 gives 254, and 300 gives
                // 300. Other standard fields pass size 0.
                sizes.Add(isId ? Math.Max(source >= 0 && source < sourceSizes.Length ? sourceSizes[source] : 0, 254) : 0);
                if (source >= 0)
                    mapping[field.Key] = srcNames[source];
            }
            // Every other source column follows the standard fields, which keeps the QueryFactory
            // indices valid. Reserved names are skipped so they do not clash with the standard
            // fields.
            for (int i = 0; i < sourceNames.Length; i++)
            {
                if (QueryFactory.reservedFieldNames.Contains(sourceNames[i]))
                    continue;
                names.Add(sourceNames[i]);
                types.Add(sourceTypes[i]);
                sizes.Add(Math.Max(sourceSizes[i], 1));
                mapping[sourceNames[i]] = sourceNames[i];
            }

            // An existing cache table is dropped together with its metadata, so rows are replaced,
            // not merged.
            if (DbUtilities.DoesTableExist(connection, cacheTable))
            {
                DbUtilities.DeleteTable(connection, cacheTable);
                DbMetadata.ClearTableMetadata(connection, cacheTable);
            }
            DbUtilities.CreateTable(connection, cacheTable, names.ToArray(), types.ToArray(), sizes.ToArray());

            // The file is opened only after the cache table exists, and the finally block closes
            // it even on a cancel or an exception.
            IntPtr handle = MiTab.mitab_mfal_c_open(table.Path, true);
            if (handle == IntPtr.Zero)
                throw new IOException(table.Path);
            try
            {
                int rowCount = MiTab.mitab_mfal_c_get_feature_count(handle);
                if (progress != null) progress.Begin(0, rowCount);
                bool ok = BulkImportTableMethod(connection, mapping, handle, cacheTable, srcNames.ToArray(), srcTypes.ToArray(), rowCount, progress);
                if (progress != null) progress.End();
                if (!ok)
                    throw new OperationCanceledException();
            }
            finally
            {
                MiTab.mitab_mfal_c_close(handle);
            }
            // Metadata is saved only after a successful copy.
            DbMetadata.SaveStandardMetadata(connection, cacheTable, table.Path, table.Name, mapping, sourceNames);
        }

        /// <summary>
        /// True when the cache lacks a project table or a table's files changed after it was imported.
        /// </summary>
        public bool CheckIfImportedNeeded(DbConnection connection)
        {
            var tables = new List<KeyValuePair<DrillholeTable, string>>();
            var p = _project;
            if (p.DrillholeCollarTable != null) tables.Add(new KeyValuePair<DrillholeTable, string>(p.DrillholeCollarTable, QueryFactory.DRILLHOLE_COLLAR_TABLE));
            if (p.DrillholeSurveyTable != null) tables.Add(new KeyValuePair<DrillholeTable, string>(p.DrillholeSurveyTable, QueryFactory.DRILLHOLE_SURVEY_TABLE));
            if (p.CosteanCollarTable != null) tables.Add(new KeyValuePair<DrillholeTable, string>(p.CosteanCollarTable, QueryFactory.COSTEAN_COLLAR_TABLE));
            if (p.CosteanSurveyTable != null) tables.Add(new KeyValuePair<DrillholeTable, string>(p.CosteanSurveyTable, QueryFactory.COSTEAN_SURVEY_TABLE));
            foreach (DrillholeTable assay in AssayTables())
                tables.Add(new KeyValuePair<DrillholeTable, string>(assay, assay.Name));

            foreach (var t in tables)
            {
                if (!DbUtilities.DoesTableExist(connection, t.Value))
                    return true;
                // The import time is compared against FILETIME ticks (UTC, 100 ns units), so
                // METADATA_IMPORT_TIME must be stored in that unit. A table whose metadata is
                // missing reads as time 0, so any existing file marks it stale.
                long imported = Convert.ToInt64(DbMetadata.GetMetadata(connection, t.Value, string.Empty, DbMetadata.METADATA_IMPORT_TIME, 0L));
                string path = t.Key.Path;
                if (string.IsNullOrEmpty(path))
                    return true;
                // These are the files of a host table. A file that does not exist is not counted
                // as a change.
                foreach (string ext in new[] { ".tab", ".dat", ".map", ".id" })
                {
                    string file = Path.ChangeExtension(path, ext);
                    if (File.Exists(file) && File.GetLastWriteTimeUtc(file).ToFileTimeUtc() > imported)
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region Standardise

        /// <summary>
        /// Brings the cache to the form the desurvey methods read: dips negative downwards, collar
        /// dip and azimuth taken from the first survey where the collar has none, survey rows at the
        /// collar and at the end of hole, and collar lengths from the deepest survey where missing.
        /// </summary>
        public void Standardise(DbConnection connection, IProgressCallback progress)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                bool drillholes = DbUtilities.DoesTableExist(connection, QueryFactory.DRILLHOLE_COLLAR_TABLE);
                bool surveys = DbUtilities.DoesTableExist(connection, QueryFactory.DRILLHOLE_SURVEY_TABLE);
                // The inversion runs before the collars are read, so the values below are already
                // negative downward.
                if (!_project.IsNegativeDipDown)
                {
                    if (drillholes) DbUtilities.SetCollarDipInverted(command);
                    if (surveys) DbUtilities.SetSurveyDipInverted(command);
                }
                if (drillholes)
                {
                    // All collars are read into a list first, because the same command runs the
                    // updates inside the loop and cannot keep an open reader.
                    foreach (var collar in ReadCollars(command, QueryFactory.CollarsAll()))
                    {
                        double dip = collar.Dip, azimuth = collar.Azimuth, length = collar.Length;
                        if (surveys)
                        {
                            // dip and azimuth are passed by ref so that the survey-based values
                            // feed the survey rows added below.
                            DbUtilities.SetCollarDipAndAzimuthFromSurvey(connection, command, collar.ID, ref dip, ref azimuth);
                            double maxDepth = DbUtilities.GetSurveyMaxLength(collar.ID, command);
                            // A missing or non-positive length takes the deepest survey depth. For
                            // example, length 0 with surveys at 0, 50 and 120 gives 120.
                            if ((double.IsNaN(length) || length <= 0) && !double.IsNaN(maxDepth))
                            {
                                length = maxDepth;
                                DbUtilities.SetCollarLength(connection, command, collar.ID, length);
                            }
                            if (StandardiseSurvey)
                            {
                                double minDepth = DbUtilities.GetSurveyMinLength(collar.ID, command);
                                // A row at depth 0 is added when the hole has no survey or its
                                // first survey lies below the collar.
                                if (double.IsNaN(minDepth) || minDepth > 0)
                                    DbUtilities.CreateSurveyEntry(connection, command, collar.ID, 0, dip, azimuth);
                                // For example, surveys ending at 120 on a 150 hole get a row at
                                // 150 carrying the collar dip and azimuth.
                                if (!double.IsNaN(length) && (double.IsNaN(maxDepth) || maxDepth < length))
                                    DbUtilities.CreateSurveyEntry(connection, command, collar.ID, length, dip, azimuth);
                            }
                        }
                        else
                        {
                            // With no survey table, a missing dip defaults to vertical down (-90)
                            // and a missing azimuth to 0. Existing values are kept.
                            if (double.IsNaN(dip)) DbUtilities.SetCollarDip(connection, command, collar.ID, -90.0);
                            if (double.IsNaN(azimuth)) DbUtilities.SetCollarAzimuth(connection, command, collar.ID, 0.0);
                        }
                    }
                }
                if (DbUtilities.DoesTableExist(connection, QueryFactory.COSTEAN_COLLAR_TABLE))
                {
                    bool costeanSurveys = DbUtilities.DoesTableExist(connection, QueryFactory.COSTEAN_SURVEY_TABLE);
                    // The order is rebuilt from depth only for distance-bearing costeans with
                    // cumulative segment lengths.
                    if (costeanSurveys && _project.CosteanSurveyType == CosteanSurveyType.DistanceBearing
                        && _project.CosteanSegmentLengthType == CosteanSegmentLengthType.Cumalative)
                        DbUtilities.SetCosteanSurveyOrderFromDepth(command);
                    if (costeanSurveys && !_project.IsNegativeDipDown)
                        DbUtilities.SetCosteanSurveyDipInverted(command);
                    foreach (var collar in ReadCollars(command, QueryFactory.CosteanCollarsAll()))
                    {
                        double dip = collar.Dip, azimuth = collar.Azimuth;
                        if (costeanSurveys)
                            DbUtilities.SetCosteanCollarDipAndAzimuthFromSurvey(connection, command, collar.ID, ref dip, ref azimuth);
                    }
                }
            }
        }

        private struct CollarRow { public string ID; public double Dip, Azimuth, Length; }

        private static List<CollarRow> ReadCollars(DbCommand command, string query)
        {
            var collars = new List<CollarRow>();
            command.CommandText = query;
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Rows with a null hole id are skipped.
                    if (reader.IsDBNull(QueryFactory.COLLAR_HOLEID_INDEX))
                        continue;
                    collars.Add(new CollarRow
                    {
                        ID = Convert.ToString(reader[QueryFactory.COLLAR_HOLEID_INDEX]),
                        Dip = ToDouble(reader[QueryFactory.COLLAR_DIP_INDEX]),
                        Azimuth = ToDouble(reader[QueryFactory.COLLAR_AZIMUTH_INDEX]),
                        Length = ToDouble(reader[QueryFactory.COLLAR_LENGTH_INDEX])
                    });
                }
            }
            return collars;
        }

        private static double ToDouble(object value)
        {
            // Null and DBNull become NaN, which Standardise reads as missing.
            return value == null || value == DBNull.Value ? double.NaN : Convert.ToDouble(value);
        }

        #endregion

        #region Desurvey

        /// <summary>
        /// Desurveys every drillhole by mid points (costeans by their survey type) and stores the
        /// survey mid points, the collar bounds and the assay interval ends in the cache.
        /// </summary>
        public bool DeSurvey(DbConnection connection, IProgressCallback progress)
        {
            try
            {
                // Results are written through a separate command from the one that the desurvey
                // reads use.
                using (DbCommand command = connection.CreateCommand())
                using (DbCommand saveCommand = connection.CreateCommand())
                {
                    if (DbUtilities.DoesTableExist(connection, QueryFactory.DRILLHOLE_COLLAR_TABLE)
                        && DbUtilities.DoesTableExist(connection, QueryFactory.DRILLHOLE_SURVEY_TABLE))
                    {
                        string[] collars = DbUtilities.GetAllDrillholeCollars(connection);
                        if (progress != null) progress.Begin(0, collars.Length);
                        for (int c = 0; c < collars.Length; c++)
                        {
                            Survey3D[] points = DeSurveyMethods.GetSurveyCoords_MidPoints(collars[c], IntPtr.Zero, 0, 1, command);
                            // A hole with no desurvey points gets no results and no bounds.
                            if (points != null && points.Length > 0)
                            {
                                SaveSurveyDesurveyResultsMethod(saveCommand, QueryFactory.DRILLHOLE_SURVEY_TABLE, collars[c],
                                    points.Select(pt => pt.Key).ToArray(), points.Cast<IPoint3D>().ToArray(), points.Select(pt => pt.Length).ToArray());
                                BoundingBox bounds = Utilities.GetBounds(points);
                                DbUtilities.SetCollarBounds(connection, command, collars[c], bounds.Min.X, bounds.Min.Y, bounds.Min.Z, bounds.Max.X, bounds.Max.Y, bounds.Max.Z);
                                SaveAssays(command, saveCommand, collars[c], points);
                            }
                            if (progress != null)
                            {
                                progress.StepTo(c + 1);
                                // An abort returns false without calling End. Holes already saved
                                // keep their results.
                                if (progress.IsAborting) return false;
                            }
                        }
                        if (progress != null) progress.End();
                    }
                    if (DbUtilities.DoesTableExist(connection, QueryFactory.COSTEAN_COLLAR_TABLE)
                        && DbUtilities.DoesTableExist(connection, QueryFactory.COSTEAN_SURVEY_TABLE))
                    {
                        // One method is chosen for all costeans. Costeans get only their bounds
                        // stored, with no survey or assay results.
                        var method = DeSurveyEngine.ChooseDesurveyMethod(SurveyModes.Costean, DownholeDesurveyMethods.MidPoint, _project, command);
                        foreach (string collar in DbUtilities.GetAllCosteanCollars(connection))
                        {
                            Survey3D[] points = method(collar, IntPtr.Zero, 0, 1, command);
                            if (points == null || points.Length == 0)
                                continue;
                            BoundingBox bounds = Utilities.GetBounds(points);
                            DbUtilities.SetCosteanCollarBounds(connection, command, collar, bounds.Min.X, bounds.Min.Y, bounds.Min.Z, bounds.Max.X, bounds.Max.Y, bounds.Max.Z);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }
        }

        private void SaveAssays(DbCommand command, DbCommand saveCommand, string collar, Survey3D[] points)
        {
            double[] depths = new double[points.Length];
            // depths[0] stays 0 and points[0].Length is not used. For example, lengths 0, 10 and
            // 15 give depths 0, 10 and 25.
            for (int i = 1; i < points.Length; i++)
                depths[i] = depths[i - 1] + points[i].Length;
            foreach (DrillholeTable assay in AssayTables())
            {
                SegmentReading[] readings = DeSurveyEngine.GetAssayCoords(collar, assay, points, depths, 1.0, null, command);
                if (readings.Length == 0)
                    continue;
                // The first point of each reading gives its key and start, and the last point
                // gives its end.
                SaveAssayDesurveyResultsMethod(saveCommand, collar, assay.Name,
                    readings.Select(r => r.Points[0].Key).ToArray(),
                    readings.Select(r => (IPoint3D)r.Points[0]).ToArray(),
                    readings.Select(r => (IPoint3D)r.Points[r.Points.Length - 1]).ToArray());
            }
        }

        #endregion

        /// <summary>
        /// Indexes the hole id field of every cache table. False when an index could not be made
        /// (for example when it already exists).
        /// </summary>
        public bool CreateKeys(DbConnection connection)
        {
            bool result = true;
            var tables = new List<string> { QueryFactory.DRILLHOLE_COLLAR_TABLE, QueryFactory.DRILLHOLE_SURVEY_TABLE,
                QueryFactory.COSTEAN_COLLAR_TABLE, QueryFactory.COSTEAN_SURVEY_TABLE };
            tables.AddRange(AssayTables().Select(t => t.Name));
            foreach (string table in tables)
            {
                if (!DbUtilities.DoesTableExist(connection, table))
                    continue;
                try
                {
                    // A failure is recorded and the loop goes on to the other tables, so LastError
                    // holds only the last failure.
                    DbUtilities.CreateKey(connection, table, QueryFactory.COLLAR_HOLEID, false);
                }
                catch (Exception ex)
                {
                    _lastError = ex.Message;
                    result = false;
                }
            }
            return result;
        }
    }
}
