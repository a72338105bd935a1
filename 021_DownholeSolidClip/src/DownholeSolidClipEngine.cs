using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;

using Galrono;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.SqlCompact;
using Galrono.Drillholes;
using Galrono.Drillholes.Desurvey;
using System.Windows.Forms;

namespace DownholeSolidClip
{
    /// <summary>
    /// Holds per-hole clip spans across a run; the dictionary is never cleared, so a second
    /// ClipDownholeTables on the same instance also keeps spans from earlier runs.
    /// </summary>
    public class DownholeSolidClipEngine
    {
        // Status codes ClipDownholeTables returns: the clipper's own codes.
        public const int SC_STATUS_SUCCESS = SurveyClipper.SC_SUCCESS;
        public const int SC_STATUS_CANCELED = SurveyClipper.SC_CANCELLED;
        public const int SC_ERR_UNKNOWN = SurveyClipper.SC_ERR_UNKNOWN;
        public const int SC_ERR_INPUT = SurveyClipper.SC_ERR_INPUT;
        public const int SC_ERR_OUTPUT = SurveyClipper.SC_ERR_OUTPUT;
        public const int SC_ERR_NO_MODEL = SurveyClipper.SC_ERR_NO_MODEL;
        public const int SC_ERR_UNSUPPORTED_MODEL = SurveyClipper.SC_ERR_UNSUPPORTED_MODEL;
        public const int SC_ERR_NO_CLIP_RESULT = SurveyClipper.SC_ERR_NO_CLIP_RESULT;
        public const int SC_ERR_MIXED_MODEL_TYPE = SurveyClipper.SC_ERR_MIXED_MODEL_TYPE;
        public const int SC_ERR_NO_SURVEY_HOLES = SurveyClipper.SC_ERR_NO_SURVEY_HOLES;
        public const int SC_ERR_CANNOT_CONNECT_CACHE = SurveyClipper.SC_ERR_CANNOT_CONNECT_CACHE;
        public const int SC_ERR_3D_CLIPPING_RESULT = SurveyClipper.SC_ERR_3D_CLIPPING_RESULT;

        private Dictionary<string, List<ClippedSurveyInterval>> _clippedSurveyData;
        private MapInfoDrillholeProject _drillholeProject;
        private MIConnection _mapInfo;

        #region CONSTRUCTORS

        public DownholeSolidClipEngine(MIConnection mapInfo, MapInfoDrillholeProject drillholeProject)
        {
            _mapInfo = mapInfo;
            _drillholeProject = drillholeProject;
            _clippedSurveyData = new Dictionary<string, List<ClippedSurveyInterval>>();
        }
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Clips the selected downhole tables based on the supplied clipping information.
        /// </summary>
        /// <param name="clippingInfo">The <see cref="ClippingInfo"/> describing the
        /// downhole solid clip.</param>
        /// <returns>Zero on success, non-zero error code on failure.</returns>
        public int ClipDownholeTables(ClippingInfo clippingInfo)
        {
            string fileName = clippingInfo.FileName;
            string[] downholeTables = clippingInfo.DownholeTables;
            string tableSuffix = clippingInfo.TableSuffix;
            bool addToProject = clippingInfo.AddToProject;
            IProgressCallback progress = clippingInfo.Progress;

            try
            {
                // load the models
                int status = ImportModels(fileName);
                if (status != 0)
                    return status;

                // now check the  input models
                int nModels = SurveyClipper.SCGetInputModelCount();
                if (nModels == 0)
                    return 100; // no input models loaded

                bool bHasSurfaceModels = false;
                bool bHasSolidModels = false;

                for (int i = 0; i < nModels; i++)
                {
                    int nModelType = SurveyClipper.SCGetInputModelType(i);
                    // 2001 is handled as a closed solid and 2000 as a surface model; any other
                    // type aborts the run.
                    if (nModelType == 2001)
                        bHasSolidModels = true;
                    else if (nModelType == 2000)
                        bHasSurfaceModels = true;
                    else
                        return 101; // invalid model type
                }

                // Results are read with only one reader, either solid or surface, so both kinds in
                // one run are refused.
                if (bHasSurfaceModels == true)
                {
                    if (bHasSolidModels == true)
                        return 103; // cannot mix the selection of surface and solid models
                }

                // now add the survey polylines to clipper
                status = AddSurveyPolylines(progress);
                if (status != 0)
                    return status;

                // now start the downhole survey processing
                status = ProcessSurveyPolylines(progress);
                if (status != 0)
                    return status;

                // and get the downhole survey clipping results
                if (bHasSolidModels == true)
                    status = GetSolidSurveyClippingResults(progress);
                else
                    status = GetSurfaceSurveyClippingResults(progress);

                if (status != 0)
                    return status;
            }
            finally
            {
                // The clipper's native state is cleared on every exit, including early returns and
                // exceptions, so the next run starts empty.
                SurveyClipper.SCClearInputModels();
                SurveyClipper.SCClearInputLines();
                SurveyClipper.SCClearResults();
            }

            // and finally process the downhole data with the new clipped survey information
            return ProcessDownholeDataTables(downholeTables, tableSuffix, addToProject, progress);
        }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Imports the supplied solid model file.
        /// </summary>
        /// <param name="inputPath">Path to the solid model file.</param>
        /// <returns>Zero on success, non-zero error code on failure.</returns>
        private int ImportModels(string inputPath)
        {
            // first clear any existing stuff
            SurveyClipper.SCClearInputModels();
            SurveyClipper.SCClearInputLines();
            SurveyClipper.SCClearResults();

            return SurveyClipper.SCImportModels(inputPath);
        }

        private int AddSurveyPolylines(IProgressCallback progress)
        {
            // Line i added to the clipper is this collar list's entry i; the result readers call
            // CollarList again and rely on the same order.
            string[] drillholeCollars = _drillholeProject.CollarList();
            if (drillholeCollars.Length == 0)
                return 104; // project must have drillholes

            // now connect to the drillhole cache and fetch the survey plines
            DbConnection connection = ConnectDatabase(_drillholeProject);
            if (connection == null)
                return 105; // failed to connect to project drillhole cache

            try
            {
                using (DbCommand cmd = connection.CreateCommand())
                {
                    if (progress != null)
                        progress.Begin(0, drillholeCollars.Length);

                    foreach (string id in drillholeCollars)
                    {
                        // and add it to Clipper
                        Survey3D[] coords = DeSurveyMethods.GetDrillholeSurveyCoords_DB(id, cmd);
                        int nCoords = coords.Length;
                        double[] x = new double[nCoords];
                        double[] y = new double[nCoords];
                        double[] z = new double[nCoords];
                        for (int i = 0; i < nCoords; i++)
                        {
                            x[i] = coords[i].X;
                            y[i] = coords[i].Y;
                            z[i] = coords[i].Z;
                        }

                        // A failure on one hole stops the whole load and returns the clipper's own
                        // code.
                        int status = SurveyClipper.SCAddInputLine(nCoords, x, y, z);
                        if (status != 0)
                            return status;

                        if (progress != null)
                        {
                            if (progress.IsAborting == true)
                                return 1; //canceled by the user

                            progress.Increment(1);
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path, including cancel and error returns, so the cache connection
                // is always closed.
                DisconnectDatabase(connection);
                if (progress != null)
                    progress.End();
            }

            return 0;
        }

        /// <summary>
        /// Processes each survey polyline against the input models.
        /// </summary>
        /// <param name="progress"><see cref="IProgressCallback"/> to monitor task progress.</param>
        /// <returns>Zero on success, non-zero error code on failure.</returns>
        private int ProcessSurveyPolylines(IProgressCallback progress)
        {
            int status = 0;
            try
            {
                int numInputLines = SurveyClipper.SCGetInputLineCount();
                if (progress != null)
                    progress.Begin(0, numInputLines);

                int nModels = SurveyClipper.SCGetInputModelCount();
                for (int i = 0; i < numInputLines; i++)
                {
                    for (int j = 0; j < nModels; j++)
                    {
                        // only clip the hole against closed solids and polyline models
                        int nModelType = SurveyClipper.SCGetInputModelType(j);
                        // Any other model type leaves status unchanged from the previous pass.
                        if ((nModelType == 2001)
                            || (nModelType == 2000))
                        {
                            status = SurveyClipper.SCProcessLine(j, i);
                        }

                        // Status 5 from SCProcessLine is tolerated and processing goes on with the
                        // next model.
                        if (status == 0 ||
                            status == 5)
                                continue;

                        return status;
                    }

                    if (progress != null)
                    {
                        if (progress.IsAborting == true)
                        {
                            // A cancel here leaves the loop and is reported to the caller.
                            status = 1; //canceled by the user
                            return status;
                        }

                        progress.Increment(1);
                    }
                }

                return 0;
            }
            finally
            {
                if (progress != null)
                    progress.End();
            }
        }

        /// <summary>
        /// Gets survey clipping results.
        /// </summary>
        /// <returns>Zero on success, non-zero error code on failure.</returns>
        private int GetSurfaceSurveyClippingResults(IProgressCallback progress)
        {
            // and now add the survey intervals to the cache
            int status = 0;
            int nLines = SurveyClipper.SCGetInputLineCount();
            int numResults = SurveyClipper.SCGetResultCount();
            if (numResults <= 0)
                status = 102; // clipping resulted in no clipped survey intervals
            else
            {
                string[] drillholeCollars = _drillholeProject.CollarList();

                try
                {
                    if (progress != null)
                        progress.Begin(0, nLines);

                    int nModels = SurveyClipper.SCGetInputModelCount();
                    for (int nLine = 0; nLine < nLines; nLine++)
                    {
                        // Assumes the collar list has at least nLines entries in the same order as
                        // when lines were added.
                        string id = drillholeCollars[nLine];

                        for (int mIndex = 0; mIndex < nModels; mIndex++)
                        {
                            int nModelType = SurveyClipper.SCGetInputModelType(mIndex);
                            // Looks up the result for this model and line; 1000 is passed as
                            // given.
                            int rIndex = SurveyClipper.SCFindResult(nModelType, mIndex, 1000, nLine);
                            int nNodes = SurveyClipper.SCGetResultNodeCount(rIndex);
                            if (nNodes <= 0)
                                continue;

                            // if we have nodes for this result, then make sure the dictionnary
                            // above is initialized for this downhole
                            if (_clippedSurveyData.ContainsKey(id) == false)
                                _clippedSurveyData.Add(id, new List<ClippedSurveyInterval>());

                            for (int nResultNode = 0; nResultNode < nNodes; nResultNode++)
                            {
                                int nNodeType = 0;
                                double x = 0;
                                double y = 0;
                                double z = 0;
                                double dDS = 0;
                                status = SurveyClipper.SCGetResultNode(rIndex, nResultNode, ref nNodeType, ref x, ref y, ref z, ref dDS);
                                if (status != 0)
                                    return status;

                                // any intersection of a surface for now will be added,
                                // since point data does not have any bearing on clipping survey for surface
                                if (nNodeType == 1 || nNodeType == -1)
                                {
                                    _clippedSurveyData[id].Add(new ClippedSurveyInterval(dDS, dDS));
                                }
                            }
                        }

                        if (progress != null)
                        {
                            // StepTo and then Increment both move the bar for each line.
                            progress.StepTo(nLine);
                            if (progress.IsAborting == true)
                                return 1; //canceled by the user

                            progress.Increment(1);
                        }
                    }
                }
                finally
                {
                    if (progress != null)
                        progress.End();
                }
            }

            return status;
        }

        /// <summary>
        /// Gets survey clipping results.
        /// </summary>
        /// <returns>Zero on success, non-zero error code on failure.</returns>
        private int GetSolidSurveyClippingResults(IProgressCallback progress)
        {
            // and now add the survey intervals to the cache
            int status = 0;
            int nLines = SurveyClipper.SCGetInputLineCount();
            int numResults = SurveyClipper.SCGetResultCount();
            if (numResults <= 0)
                status = 102; // clipping resulted in no clipped survey intervals
            else
            {
                string[] drillholeCollars = _drillholeProject.CollarList();

                try
                {
                    if (progress != null)
                        progress.Begin(0, nLines);

                    int nModels = SurveyClipper.SCGetInputModelCount();
                    for (int nLine = 0; nLine < nLines; nLine++)
                    {
                        string id = drillholeCollars[nLine];

                        for (int mIndex = 0; mIndex < nModels; mIndex++)
                        {
                            int nModelType = SurveyClipper.SCGetInputModelType(mIndex);
                            int rIndex = SurveyClipper.SCFindResult(nModelType, mIndex, 1000, nLine);
                            int nNodes = SurveyClipper.SCGetResultNodeCount(rIndex);
                            if (nNodes <= 0)
                                continue;

                            // if we have nodes for this result, then make sure the dictionnary
                            // above is initialized for this downhole
                            if (_clippedSurveyData.ContainsKey(id) == false)
                                _clippedSurveyData.Add(id, new List<ClippedSurveyInterval>());

                            // nResultNode is advanced only inside the inner reads, so the loop
                            // ends when the nodes run out.
                            for (int nResultNode = 0; nResultNode < nNodes;)
                            {
                                // IMPORTANT: The code below may look wrong, but it is not!
                                // 
                                // Unlike the code above which handles the results of clipping a survey by POLYLINE solid models (i.e MI polylines and DXF POLYLINEa exported by MineSights)
                                // the code here handles the results of clipping a surveys by CLOSED_POLYLINE solids - the code above works completely differently!
                                // This is because per the description of SCGetResultNode, for survey being intersected by an enterty closed solid (3D polyline) SCGetResultNode will
                                // return 4 RN's; entry - return 1, 0 , 0, entry distance, exit - return -1, 0, 0, exit distance
                                // but for entries which do not clip the known survey but are within solid, it only returns a single RN - return 2, 0, 0, entry distance

                                // skip over the non-user nodes at the start of the result
                                int nNodeType = 0;
                                double x = 0;
                                double y = 0;
                                double z = 0;
                                double dDS = 0;
                                double dDE = 0;
                                // Reads nodes until one is non-zero; type 0 nodes are skipped.
                                while ((nNodeType == 0))
                                {
                                    if (nResultNode >= nNodes)
                                        break;

                                    status = SurveyClipper.SCGetResultNode(rIndex, nResultNode++, ref nNodeType, ref x, ref y, ref z, ref dDS);
                                    if (status != 0)
                                        return status;
                                }

                                // we need an entry (1) or an "internal" start (2)
                                if ((nNodeType == 1) ||
                                    (nNodeType == 2))
                                {
                                    // An entry found at the very last node has no exit to pair
                                    // with and is dropped.
                                    if (nResultNode >= nNodes)
                                        continue;

                                    if (status == 0)
                                    {
                                        // now skip over any more nodeType 1 or 2's
                                        while (((nNodeType == 1) ||
                                            (nNodeType == 2)))
                                        {
                                            if (nResultNode >= nNodes)
                                                break;

                                            status = SurveyClipper.SCGetResultNode(rIndex, nResultNode++, ref nNodeType, ref x, ref y, ref z, ref dDE);
                                            if (status != 0)
                                                return status;
                                        }

                                        // if the next node type is an exit we have a pair we can keep
                                        // by adding it - so add it and keep the results we are up to, for
                                        // if we hit another entry, we will start this process again from
                                        // the remaining node
                                        // if we hit 0 we do NOT have an exit for this entry, but we still
                                        // need to record it
                                        if ((nNodeType == 2) ||
                                            (nNodeType == -1))
                                        {
                                            // dTemp trails dDE by one read, so after the loop it
                                            // holds the distance of the last exit before the
                                            // non-exit node.
                                            double dTemp = dDE;
                                            // now skip over any more nodeType 2's
                                            while (((nNodeType == 2) ||
                                                (nNodeType == -1)))
                                            {
                                                if (nResultNode >= nNodes)
                                                    break;

                                                dTemp = dDE;
                                                status = SurveyClipper.SCGetResultNode(rIndex, nResultNode++, ref nNodeType, ref x, ref y, ref z, ref dDE);
                                                if (status != 0)
                                                    return status;
                                            }

                                            // Still on an entry or exit means the nodes ran out,
                                            // so the last read distance closes the span.
                                            if ((nNodeType == 2) || (nNodeType == -1))
                                            {
                                                // we ran out of nodes - the last node ends the range
                                                MergeNewInterval(id, dDS, dDE);
                                                continue;
                                            }
                                            else
                                            {
                                                // dTemp has the last entry distance - so add it
                                                MergeNewInterval(id, dDS, dTemp);

                                                // A following type 0 node ends the span with nothing
                                                // to step back for.
                                                if (nNodeType == 0)
                                                    continue;

                                                // now decrement our result node so on the next loop we have a start/end
                                                nResultNode--;
                                                continue;
                                            }
                                        }
                                        else
                                            // error
                                            return 106; // unexpected clipping results
                                    }
                                    else
                                        // error
                                        return status;
                                }
                            }
                        }

                        if (progress != null)
                        {
                            progress.StepTo(nLine);
                            if (progress.IsAborting == true)
                                return 1; //canceled by the user

                            progress.Increment(1);
                        }
                    }
                }
                finally
                {
                    if (progress != null)
                        progress.End();
                }
            }

            return status;
        }

        /// <summary>
        /// Inserts before the first span starting after its end; on a sorted, non-overlapping list
        /// this keeps the order. Example: [0,2],[8,9] plus [4,5] gives [0,2],[4,5],[8,9].
        /// </summary>
        private void AddClippedSurveyInterval(string holeId, double dDS, double dDE)
        {
            List<ClippedSurveyInterval> intervals = _clippedSurveyData[holeId];
            int numIntervals = intervals.Count;
            ClippedSurveyInterval newInterval = new ClippedSurveyInterval(dDS, dDE);
            if (numIntervals == 0)
                intervals.Add(newInterval);
            else
            {
                // need to add them by geometric location along the survey line
                bool bInserted = false;
                for (int i = 0; i < numIntervals; i++)
                {
                    ClippedSurveyInterval currentInterval = intervals[i];
                    // Relies on MergeNewInterval having already removed any overlap.
                    if (dDE < currentInterval.StartDistance)
                    {
                        bInserted = true;
                        intervals.Insert(i, newInterval);
                        break;
                    }
                }

                if (bInserted == false)
                    intervals.Add(newInterval);
            }
        }

        /// <summary>
        /// Joins the new span with every stored span it overlaps or touches, so a hole's spans stay
        /// disjoint and sorted. Example: [0,2],[5,7] merged with [1,6] gives [0,7].
        /// </summary>
        private void MergeNewInterval(string holeId, double startDistance, double endDistance)
        {
            Stack<int> indexes = new Stack<int>();
            List<ClippedSurveyInterval> intervals = _clippedSurveyData[holeId];
            int numIntervals = intervals.Count;
            for (int i = 0; i < numIntervals; i++)
            {
                ClippedSurveyInterval currentInterval = intervals[i];
                // Closed-range test, so spans that only touch at one end are joined too.
                if ((currentInterval.StartDistance <= endDistance) && (currentInterval.EndDistance >= startDistance))
                {
                    indexes.Push(i);
                    if (startDistance > currentInterval.StartDistance)
                        startDistance = currentInterval.StartDistance;

                    if (endDistance < currentInterval.EndDistance)
                        endDistance = currentInterval.EndDistance;
                }
            }

            // Indexes pop highest first, so each removal leaves the lower indexes valid; the
            // lowest one is kept and widened.
            while (indexes.Count > 1)
            {
                int index = indexes.Pop();
                intervals.RemoveAt(index);
            }

            if (indexes.Count == 1)
            {
                int index = indexes.Pop();
                intervals[index].StartDistance = startDistance;
                intervals[index].EndDistance = endDistance;
            }
            else
                AddClippedSurveyInterval(holeId, startDistance, endDistance);
        }

        /// <summary>
        /// Only cancel returns non-zero; a table that produces no rows is skipped silently.
        /// </summary>
        private int ProcessDownholeDataTables(string[] downholeTables, string tableSuffix, bool addToProject, IProgressCallback progress) {
            int result = 0;
            try
            {
                if (progress != null)
                        progress.Begin(0, downholeTables.Length);

                foreach (string table in downholeTables)
                {
                    string strNewTable = ClipDownholeTable(table, tableSuffix, progress);
                    if (string.IsNullOrEmpty(strNewTable) == false)
                    {
                        // The two branches differ only in the third argument to
                        // UpdateTableToProject.
                        if (addToProject == true)
                        {
                            SetDrillholeMetadataForTable(strNewTable, table);
                            GeneralMethods.UpdateTableToProject(strNewTable, (int)Galrono.DrillholeProjectTableType.Assay, true, _mapInfo);
                        }
                        else
                        {
                            SetDrillholeMetadataForTable(strNewTable, table);
                            GeneralMethods.UpdateTableToProject(strNewTable, (int)Galrono.DrillholeProjectTableType.Assay, false, _mapInfo);
                        }
                    }

                    if (progress != null)
                    {
                        if (progress.IsAborting == true)
                            return 1; //canceled by the user

                        progress.Increment(1);
                    }
                }

                if (addToProject == true)
                {
                    // The project cache must be rebuilt before the project is set again, or the
                    // new tables are not seen.
                    RefreshCache();

                    // Refresh active project so that the newly created tables are refreshed
                    _mapInfo.SetDrillholeProject(_mapInfo.GetDrillholeProject());
                }
            } 
            finally
            {
                if (progress != null)
                    progress.End();
            }

            return result;
        }
       
        /// <summary>
        /// Clips the supplied downhole data table with the survey clipping
        /// intetvals based on solid intersections clipping results.
        /// </summary>
        /// <param name="downholeTable">Downhole assay table.</param>
        /// <param name="tableSuffix">Downhole assay table name suffix.</param>
        /// <param name="progress"><see cref="IProgressCallback"/> to monitor task progress and
        /// permit user cancellation.</param>
        /// <returns><value>String.Empty</value> if error else the name of the clipped
        /// downhole table.</returns>
        private string ClipDownholeTable(string downholeTable, string tableSuffix, IProgressCallback progress)
        {
            string strNewTable = string.Empty;
            IProgressCallback subProgress = null;

            // get the from, to and hole id column indexes
            int holeIdColumnIndex = Int32.Parse(_mapInfo.GetTableMetadata(downholeTable, _mapInfo.GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns.HoleID))) - 1;
            int fromColumnIndex = Int32.Parse(_mapInfo.GetTableMetadata(downholeTable, _mapInfo.GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns.From))) - 1;
            int toColumnIndex = Int32.Parse(_mapInfo.GetTableMetadata(downholeTable, _mapInfo.GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns.To))) - 1;

            using (DataTable originalDT = _mapInfo.CreateDataTableBasedOnTable(downholeTable))
            {
                // If the table cannot be read, no copy is made and an empty name is returned.
                if (_mapInfo.GetTable(downholeTable, originalDT, null) == true)
                {
                    using (DataTable newDT = _mapInfo.CreateDataTableBasedOnTable(downholeTable))
                    {
                        try
                        {
                            if (progress != null)
                            {
                                subProgress = progress.CreateProgressGroup();
                                subProgress.Begin(0, originalDT.Rows.Count);
                            }

                            foreach (DataRow row in originalDT.Rows)
                            {
                                // Each source row may add zero or more rows to newDT.
                                ClipDataRow(row, newDT, holeIdColumnIndex, fromColumnIndex, toColumnIndex);

                                if (subProgress != null)
                                {
                                    // Cancel is read from the parent progress, not from the group.
                                    if (progress.IsAborting == true)
                                        return string.Empty; //canceled by the user

                                    subProgress.Increment(1);
                                }
                            }
                        }
                        finally
                        {
                            if (subProgress != null)
                                subProgress.End();
                        }

                        // A table with no row inside any span gives no file.
                        if (newDT.Rows.Count > 0)
                        {
                            string tablePath = _mapInfo.GetTablePath(downholeTable);
                            FileInfo fileInfo = new FileInfo(tablePath);
                            // Example: C:\data\assay.TAB with suffix _clip gives
                            // C:\data\assay_clip.TAB.
                            strNewTable = Path.Combine(fileInfo.DirectoryName,
                                Path.GetFileNameWithoutExtension(fileInfo.FullName) + tableSuffix +
                                fileInfo.Extension);

                            if (_mapInfo.SaveDataTableAs(newDT, strNewTable) == true)
                            {
                                string newTableName = _mapInfo.OpenTable(strNewTable);
                                _mapInfo.CreateTableIndex(newTableName,
                                    _mapInfo.GetTableFieldName(newTableName, holeIdColumnIndex));

                                // The name returned by OpenTable is passed on, not the file path.
                                return newTableName;
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes one copy per overlapping span, cutting its from and to to that span. Example: row
        /// 10 to 20 against spans [12,15] and [18,30] adds 12 to 15 and 18 to 20.
        /// </summary>
        private void ClipDataRow(DataRow row, DataTable downholeNewTable,
            int holeIdColumnIndex, int fromColumnIndex, int toColumnIndex)
        {
            string strHoleId = row[holeIdColumnIndex] as String;
            double fromDist = Convert.ToDouble(row[fromColumnIndex]);
            double toDist = Convert.ToDouble(row[toColumnIndex]);
            // Rows with a non-string or null hole id, or holes with no spans, are dropped.
            if (strHoleId == null || _clippedSurveyData.ContainsKey(strHoleId) == false)
                return;

            List<ClippedSurveyInterval> intervals = _clippedSurveyData[strHoleId];

            foreach (ClippedSurveyInterval interval in intervals)
            {
                if ((interval.StartDistance <= toDist) && (interval.EndDistance >= fromDist))
                {
                    if (interval.StartDistance > fromDist)
                        row[fromColumnIndex] = interval.StartDistance;
                    else
                        row[fromColumnIndex] = fromDist;

                    if (interval.EndDistance < toDist)
                        row[toColumnIndex] = interval.EndDistance;
                    else
                        row[toColumnIndex] = toDist;

                    downholeNewTable.ImportRow(row);
                }
            }
        }
        
        /// <summary>
        /// Connects to the drillhole database.
        /// </summary>
        /// <param name="project">The <see cref="MapInfoDrillholeProject"/> who's
        /// cache is to be connected.</param>
        /// <returns>The <see cref="DbConnection"/> on success, <value>null</value> on failure
        /// or if the cache doesn't exist.</returns>
        private DbConnection ConnectDatabase(MapInfoDrillholeProject project)
        {
            DbConnection connection = null;

            try
            {
                string strCachePath = project.CachePath;
                string strConnection = SqlCompact.DefaultConnectionString(strCachePath);

                // If cache file exists
                if (File.Exists(strCachePath) == true)
                {
                    // Open the database
                    connection = SqlCompact.CreateDbConnection(strConnection);
                    connection.Open();
                }
            }
            catch
            {
                connection = null;
            }

            return connection;
        }

        /// <summary>
        /// Disconnects the supplied downhole database.
        /// </summary>
        /// <param name="connection">Database connection to disconnect.</param>
        private void DisconnectDatabase(DbConnection connection)
        {
            if (connection != null)
            {
                if (connection.State == System.Data.ConnectionState.Open)
                    connection.Close();

                connection.Dispose();
                connection = null;
            }
        }

        private void SetDrillholeMetadataForTable(string strTable, string downholeTable)
        {
            int holeIdIndex = Int32.Parse(_mapInfo.GetTableMetadata(downholeTable, _mapInfo.GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns.HoleID))) - 1;
            int fromIndex = Int32.Parse(_mapInfo.GetTableMetadata(downholeTable, _mapInfo.GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns.From))) - 1;
            int toIndex = Int32.Parse(_mapInfo.GetTableMetadata(downholeTable, _mapInfo.GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns.To))) - 1;

            // Add miscellaneous tags to metadata
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\Version", _mapInfo.GetVersion());
            // The date is stored in the current culture's short format.
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\Date", DateTime.Now.ToShortDateString());
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\Module", "xsects");
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\xsects\\type", "Downhole Data");
            // These keys tag the copy for cross-sections.
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\xsects\\dhdata\\Use", "T");

            // Add drill hole column information
            string strFieldName = _mapInfo.GetTableFieldName(downholeTable, fromIndex);
            // Field names are taken from the source table by index; the copy keeps the source
            // columns in the same order.
            _mapInfo.SetDrillholeDownholeField(strTable, DrillholeAssayColumns.From, strFieldName);

            // Add drill hole column information
            strFieldName = _mapInfo.GetTableFieldName(downholeTable, toIndex);
            _mapInfo.SetDrillholeDownholeField(strTable, DrillholeAssayColumns.To, strFieldName);

            // Add drill hole column information
            strFieldName = _mapInfo.GetTableFieldName(downholeTable, holeIdIndex);
            _mapInfo.SetDrillholeDownholeField(strTable, DrillholeAssayColumns.HoleID, strFieldName);
        }

        private void RefreshCache()
        {
            // Runs the project import utility as its own process.
            Process process = ImportEngine.RunImportProjectUtility(_drillholeProject.Name, true, false, true, null);
            bool res = process.WaitForExit(30000);
            bool promptResult = false;
            // Waits in 30 second steps; answering No stops waiting but does not end the process.
            while (res == false && promptResult == false)
            {
                if (MessageBox.Show(Properties.Resources.WaitForCache, Properties.Resources.WaitForCacheCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    promptResult = true;
                else
                    res = process.WaitForExit(30000);
            }
        }

        #endregion
    }
}
