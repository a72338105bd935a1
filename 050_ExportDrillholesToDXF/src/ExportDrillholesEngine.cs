/*
 * Writes the desurveyed paths of chosen collars to a DXF file as 3D polylines, using native
 * functions in dialogs.dll. ExportToDXF makes two passes over the collars. The first pass fetches
 * each collar's points to build one bounding box, which the native create call needs before any
 * polyline is written. The second pass fetches the points again and writes one polyline per
 * collar. Downhole collars go through the drillhole engine at midpoints and all others through the
 * trench engine. A failure gives a false result with a message in LastError, and
 * GetSelectedCollars turns the host's current selection into collar IDs.
 */
using System.IO;
using System.Runtime.InteropServices;

using Galrono;
using Galrono.Drillholes;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;

namespace ExportDrillholesToDXF
{
    public class ExportDrillholesEngine
    {
        /// <summary>
        /// Either engine may be null; ExportToDXF then skips its setup and cleanup, so every collar
        /// passed in must have a mode whose engine is set.
        /// </summary>
        private Galrono.Drillholes.DeSurveyEngine _desurveyEngineDrillhole;
        private Galrono.Drillholes.DeSurveyEngine _desurveyEngineTrench;
        /// <summary>
        /// Cleared at the start of each export; after a failure it holds a resource message or an
        /// exception message, and after an abort it stays empty.
        /// </summary>
        public string LastError
        { get; set; }

        /// <summary>
        /// The native calls signal failure with a result of zero or less; DXFPolyline and DXFClose
        /// take no file argument, so they act on the file DXFCreateWithBounds opened and the calls
        /// must come in create, polylines, close order.
        /// </summary>
        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int DXFCreateWithBounds(string strFilename, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax);

        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int DXFPolyline(double[] pfX, double[] pfY, double[] pfZ, int nNumPoints);

        [DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int DXFClose();

        public ExportDrillholesEngine(Galrono.Drillholes.DeSurveyEngine desurveyEngineDrillhole, Galrono.Drillholes.DeSurveyEngine desurveyEngineTrench)
        {
            _desurveyEngineDrillhole = desurveyEngineDrillhole;
            _desurveyEngineTrench = desurveyEngineTrench;
        }

        public bool ExportToDXF(string filename, CollarIDInfo[] collars, IProgressCallback progress)
        {
            bool ret = false;
            // Passed as the subset name to both survey-coordinate calls in both passes.
            string subsetFirstName = "_surveySubset";

            LastError = string.Empty;

            // Setup runs before the try, so an exception here reaches the caller without the
            // finally block's table closing or DXFClose.
            if (_desurveyEngineDrillhole != null)
            {
                _desurveyEngineDrillhole.SurveyMode = Galrono.Drillholes.DeSurveyEngine.Survey_Mode.Downhole;
                _desurveyEngineDrillhole.DownholeDesurveyMethod = Galrono.Drillholes.DeSurveyEngine.Downhole_Desurvey_Method.MidPoint;
                _desurveyEngineDrillhole.SetupProjectTables();
                _desurveyEngineDrillhole.OpenTopographyPlanTable();
            }

            if (_desurveyEngineTrench != null)
            {
                _desurveyEngineTrench.SurveyMode = Galrono.Drillholes.DeSurveyEngine.Survey_Mode.Trench;
                _desurveyEngineTrench.DownholeDesurveyMethod = Galrono.Drillholes.DeSurveyEngine.Downhole_Desurvey_Method.MidPoint;
                _desurveyEngineTrench.SetupProjectTables();
                _desurveyEngineTrench.OpenTopographyPlanTable();
            }
            try
            {
                if (progress != null)
                {
                    // Each collar advances progress once per pass; for example, 3 collars give a
                    // range of 6.
                    progress.Begin(0, collars.Length * 2); // 2 passes
                }

                double xMin = 0;
                double yMin = 0;
                double zMin = 0;
                double xMax = 0;
                double yMax = 0;
                double zMax = 0;
                Galrono.Drillholes.DeSurveyEngine.Point3D[] surveyCoords;

                // Shared across all collars, so the box is seeded from the first point of the
                // first collar that has any; if no collar yields points, all six bounds stay 0.
                bool firstPoint = false;

                foreach (CollarIDInfo collarInfo in collars)
                {
                    // Pass 1
                    if(collarInfo.Mode == Galrono.Drillholes.DeSurveyEngine.Survey_Mode.Downhole)
                    {
                        surveyCoords = _desurveyEngineDrillhole.GetSurveyCoords_MidPoints(collarInfo.Id, subsetFirstName);
                    }
                    else
                    {
                        surveyCoords = _desurveyEngineTrench.GetSurveyCoords_Trench(collarInfo.Id, subsetFirstName);
                    }

                    int numPnts = surveyCoords.Length;

                    for (int pnt = 0; pnt < numPnts; pnt++)
                    {
                        if (!firstPoint)
                        {
                            xMin = xMax = surveyCoords[pnt].X;
                            yMin = yMax = surveyCoords[pnt].Y;
                            zMin = zMax = surveyCoords[pnt].Z;
                            firstPoint = true;
                        }
                        else
                        {
                            // The else-if is enough because min never exceeds max after seeding,
                            // so one value cannot be below the minimum and above the maximum at
                            // once.
                            if (surveyCoords[pnt].X < xMin)
                            {
                                xMin = surveyCoords[pnt].X;
                            }
                            else if (surveyCoords[pnt].X > xMax)
                            {
                                xMax = surveyCoords[pnt].X;
                            }

                            if (surveyCoords[pnt].Y < yMin)
                            {
                                yMin = surveyCoords[pnt].Y;
                            }
                            else if (surveyCoords[pnt].Y > yMax)
                            {
                                yMax = surveyCoords[pnt].Y;
                            }

                            if (surveyCoords[pnt].Z < zMin)
                            {
                                zMin = surveyCoords[pnt].Z;
                            }
                            else if (surveyCoords[pnt].Z > zMax)
                            {
                                zMax = surveyCoords[pnt].Z;
                            }
                        }
                    }

                    if (progress != null)
                    {
                        progress.Increment(1);
                        if (progress.IsAborting)
                        {
                            // Aborting here skips pass 2 and no file is created.
                            return false;
                        }
                    }
                }

                // The bounds go to the native create call before any polyline is written, which is
                // why pass 1 must finish first.
                if (DXFCreateWithBounds(filename, xMin, yMin, zMin, xMax, yMax, zMax) <= 0)
                {
                    LastError = Properties.Resources.ErrorCreatingDXF;
                    return false;
                }

                // From here a single failed polyline makes the result false, but the loop keeps
                // writing the remaining collars.
                ret = true;

                // Pass 2
                foreach (CollarIDInfo collarInfo in collars)
                {
                    if (collarInfo.Mode == Galrono.Drillholes.DeSurveyEngine.Survey_Mode.Downhole)
                    {
                        // Points are fetched again rather than kept from pass 1, so the bounds
                        // enclose these polylines only if the engine returns the same points both
                        // times.
                        surveyCoords = _desurveyEngineDrillhole.GetSurveyCoords_MidPoints(collarInfo.Id, subsetFirstName);
                    }
                    else
                    {
                        surveyCoords = _desurveyEngineTrench.GetSurveyCoords_Trench(collarInfo.Id, subsetFirstName);
                    }

                    int numPnts = surveyCoords.Length;

                    // The native polyline call takes three parallel coordinate arrays of length
                    // numPnts, so each Point3D is split into its X, Y and Z.
                    double[] x = new double[numPnts];
                    double[] y = new double[numPnts];
                    double[] z = new double[numPnts];
                    for (int pnt = 0; pnt < numPnts; pnt++)
                    {
                        x[pnt] = surveyCoords[pnt].X;
                        y[pnt] = surveyCoords[pnt].Y;
                        z[pnt] = surveyCoords[pnt].Z;
                    }
                    
                    if (DXFPolyline(x, y, z, numPnts) <= 0)
                    {
                        ret = false;
                    }

                    if (progress != null)
                    {
                        progress.Increment(1);
                        if (progress.IsAborting)
                        {
                            // Breaking leaves ret as it stands, so an abort in this pass returns
                            // true when all the collars written so far succeeded.
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from either pass stops the export and puts its message in
                // LastError.
                LastError = ex.Message;
                ret = false;
            }
            finally
            {
                // Runs on every path once the try is entered, including an abort in pass 1 and a
                // failed create, so DXFClose is called even when no file was opened.
                if (_desurveyEngineDrillhole != null)
                {
                    _desurveyEngineDrillhole.CloseTopographyPlanTable();
                }
                if (_desurveyEngineTrench != null)
                {
                    _desurveyEngineTrench.CloseTopographyPlanTable();
                }

                DXFClose();
                if (progress != null)
                {
                    progress.End();
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes one comma-separated X, Y, Z line per point, replacing any existing file; any
        /// exception yields false rather than propagating.
        /// </summary>
        private bool WriteToCSV(string filename, Galrono.Drillholes.DeSurveyEngine.Point3D[] surveyCoords)
        {
            bool ret = true;
            try
            {
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
                using (StreamWriter sw = new StreamWriter(filename))
                {
                    foreach(Galrono.Drillholes.DeSurveyEngine.Point3D pnt in surveyCoords)
                    {
                        sw.WriteLine(string.Format("{0}, {1}, {2}", pnt.X, pnt.Y, pnt.Z));
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Returns the HoleID values of the host's current selection when its base table is the
        /// drillhole or costean collar table, otherwise null; the costean check runs second, so it
        /// wins if both table names match.
        /// </summary>
        public static string[] GetSelectedCollars(MIConnection mapInfo, DrillholeProject project)
        {
            string[] collarIdArray = null;
            string selTable = mapInfo.GetSelectionBaseTable();
            if (!string.IsNullOrEmpty(selTable) && project.DrillholeCollarTable != null)
            {
                string selectionName = mapInfo.GetSelectionName();
                string collarIdField = project[DrillholeCollarFields.HoleID];
                if (project.DrillholeCollarTable.Name == selTable)
                {                    
                    collarIdArray = mapInfo.GetTableFieldValueArray(selectionName, collarIdField);
                }
            }
            if (!string.IsNullOrEmpty(selTable) && project.CosteanCollarTable != null)
            {
                string selectionName = mapInfo.GetSelectionName();
                string collarIdField = project[CosteanCollarFields.HoleID];
                if (project.CosteanCollarTable.Name == selTable)
                {
                    collarIdArray = mapInfo.GetTableFieldValueArray(selectionName, collarIdField);
                }
            }
            return collarIdArray;
        }
    }
}
