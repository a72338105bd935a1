/*
 * Renders downhole displays for named drillhole sections into table files, then adds the opened
 * tables to each section's map window. The displays are depth annotation, histograms, line graphs,
 * text labels, structures, trace shading, pierce points and collar points.
 * ApplySectionDownholeData drives each section: it clears old annotation tables, builds output
 * streams and section planes, and hands them to CreateDownholeDataDisplay. That method desurveys
 * each collar, clips the survey into segments and passes each segment to CreateDownholeDisplay,
 * which draws every active display item. Once the streams are finished, the tables are opened,
 * tagged with section metadata and mapped, with auto text sizes and collar-point results passed
 * through shared fields.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;

using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.GraphicsStream;
using Galrono.IO.Drillholes;
using Galrono.IO.SqlCompact;

namespace Galrono.Drillholes.Downhole.Engine
{
   /// <summary>
   /// One instance keeps its connection, project and auto text-size map between calls; the two
   /// static output flags below are shared by every instance.
   /// </summary>
   public class DownholeDisplayEngine
   {
      /// <summary>
      /// Connection used for all table, metadata and map-window work; set once in the constructor
      /// and never replaced.
      /// </summary>
      private MIConnection _mapInfo;
      /// <summary>
      /// Supplies the collar, costean and assay tables, the depth units and the cache path that is
      /// opened as a database on each run.
      /// </summary>
      private IMapInfoDrillholeProject _drillholeProject;
      /// <summary>
      /// Auto text label sizes keyed by section name, a backslash and table name.
      /// CalculateAutoTextLabelSize fills it before a section is drawn and CreateDownholeDisplay
      /// reads it. It is cleared at the start of each ApplySectionDownholeData call, so sizes last
      /// for one run only.
      /// </summary>
      private Dictionary<string, double> _autoTextLableDictionary;

      /// <summary>
      /// Holds the result of the most recent collar-point Draw call in CreateDownholeDisplay; being
      /// static, every instance sees the same value.
      /// </summary>
      public static bool currentCollarOutputNotNull;
      /// <summary>
      /// Reset to false before each section is drawn and set true by CreateDownholeDisplay when any
      /// collar point is drawn. ApplySectionDownholeData reads it to decide whether to keep a
      /// single collar-point output table or delete it. Being static, concurrent runs would share
      /// it.
      /// </summary>
      public static bool currentSectionOutputNotNull;

      /// <summary>
      /// Only stores the connection and project; nothing is opened or read until
      /// ApplySectionDownholeData runs.
      /// </summary>
      public DownholeDisplayEngine(MIConnection mapInfo, IMapInfoDrillholeProject drillholeProject)
      {
         _mapInfo = mapInfo;
         _drillholeProject = drillholeProject;
         _autoTextLableDictionary = new Dictionary<string, double>();
      }

      /// <summary>
      /// Passes multipleLayers as false, so a section's active display items share one combined
      /// output table unless the settings hold a single pierce-point or collar-point item.
      /// </summary>
      public bool ApplySectionDownholeData(List<string> sectionNames, bool resetDirty, bool regenerateAll, IProgressCallback progressCallback, DownholeStore settings)
      {
         return ApplySectionDownholeData(sectionNames, resetDirty, regenerateAll, false, progressCallback, settings);
      }

      /// <summary>
      /// Returns true once every section name has been processed, and false when the user aborts
      /// through progressCallback. Exceptions propagate only after the finally block has closed the
      /// database connection and ended the progress group. sectionNames must not be null, because
      /// the foreach reads it even without a progress callback.
      /// </summary>
      public bool ApplySectionDownholeData(List<string> sectionNames, bool resetDirty, bool regenerateAll, bool multipleLayers, IProgressCallback progressCallback, DownholeStore settings)
      {
         // Drops sizes from an earlier run so a section never picks up a size computed for a
         // previous selection.
         _autoTextLableDictionary.Clear();
         bool result = false;

         // The project's cache path is opened as a local database; the collar, desurvey and
         // assay-interval queries below all read through this one connection.
         string tableConnectionString = SqlCompact.DefaultConnectionString(_drillholeProject.CachePath);
         DbConnection _connection = SqlCompact.CreateDbConnection(tableConnectionString);
         if (_connection.State != System.Data.ConnectionState.Open)
         {
            _connection.Open();
         }

         // One command object serves every query of the run, across all sections and collars, so
         // it must stay valid until the finally block disposes the connection.
         DbCommand cmd = _connection.CreateCommand();

         string projection;
         string tableKey;

         // The drillhole collar table is preferred, and the costean collar table is used when
         // there is none; one of them must be set or reading Name throws.
         if (_drillholeProject.DrillholeCollarTable != null)
         {
            tableKey = _drillholeProject.DrillholeCollarTable.Name;
         }
         else
         {
            tableKey = _drillholeProject.CosteanCollarTable.Name;
         }

         // The collar table's coordinate system sets the units used by both conversion factors
         // below.
         string tableCoordSys = _mapInfo.GetTableCoordSys(tableKey, out projection);
         string tableUnits = _mapInfo.GetCoordSysUnits(tableCoordSys);

         // depthConversion relates the table's coordinate units to the project depth units and
         // goes to every desurvey and assay query. fontScaleConversion converts the coordinate
         // units to meters and goes to the depth and text renderers.
         double depthConversion = Utilities.DepthConversionFactor(tableUnits, _drillholeProject.DepthUnits);
         double fontScaleConversion = Utilities.ToMetersConversionFactor(tableUnits);

         // Stays null without a callback; every later progress step and abort check is guarded by
         // this null test.
         IProgressCallback pg = null;

         // Maps each costean collar ID to its position, but only key presence is used later, to
         // send a collar down the costean pass instead of the drillhole pass. A repeated ID keeps
         // its last index. The map stays empty when the database has no costeans, so every collar
         // is then treated as a drillhole.
         Dictionary<string, int> costeanCollarDictionary = new Dictionary<string, int>();
         if (DeSurveyEngine.GetCosteanPresent(_connection))
         {
            string[] collars = DbUtilities.GetAllCosteanCollars(_connection);
            int collarCount = collars.Length;
            for (int eachCollar = 0; eachCollar < collarCount; eachCollar++)
            {
               costeanCollarDictionary[collars[eachCollar]] = eachCollar;
            }
         }

         try
         {
            // The section-level group counts sections; CreateDownholeDataDisplay opens its own
            // nested group that counts collars.
            if (progressCallback != null)
            {
               int sectionCount = sectionNames.Count;
               pg = progressCallback.CreateProgressGroup();
               pg.Begin(0, sectionCount);
            }

            foreach (string sectionName in sectionNames)
            {
               MapInfoDrillholeSection section = new MapInfoDrillholeSection(_drillholeProject, sectionName);
               // Cleared here so the collar-point decision further down reflects only this
               // section.
               currentSectionOutputNotNull = false;

               // The original vertical exaggeration is kept, and the section is set to 1 while its
               // streams are built and drawn. ScalingZValue then applies the exaggeration directly
               // to survey Z values, and the same value scales the auto text sizes. Example: a
               // section at exaggeration 2 is drawn through streams at 1, with each Z stretched by
               // 2 about VerticalExagerationBaseZ.
               double sectionExagerationOrigin = section.VerticalExageration;

               if (sectionExagerationOrigin != 1D)
               {
                  section.VerticalExageration = 1D;
               }

               // has to use all the collars in the table to calculate the AutoTextLabel
               List<string> strCollar = new List<string>();
               // Hole IDs are the distinct values of the hole ID field in the section's own trace
               // tables. The table name is the section name plus "D" for drillholes or "T" for
               // costeans. A name found in both lists appears twice in collars.
               if (_drillholeProject.DrillholeCollarTable != null)
               {
                  string collarIndex = section.TraceTable.Fields[section.HoleIDFieldIndex].Name;
                  strCollar.AddRange(_mapInfo.GetTableFieldDistinctArray(string.Format("{0}D", sectionName), collarIndex));
               }
               if (_drillholeProject.CosteanCollarTable != null)
               {
                  string costeanCollarIndex = section.CosteanTraceTable.Fields[section.CosteanHoleIDFieldIndex].Name;
                  strCollar.AddRange(_mapInfo.GetTableFieldDistinctArray(string.Format("{0}T", sectionName), costeanCollarIndex));
               }

               // This array is used both for the auto text sizes and as the list of collars to
               // draw.
               string[] collars = strCollar.ToArray();

               // Calculate the AutoTextLabel
               CalculateAutoTextLabelSize(settings, sectionName, sectionExagerationOrigin, collars, cmd);

               // Built while the exaggeration is 1; the same planes are passed to every renderer
               // for this section.
               Plane[] planes = GetPlanesForDrillholeSection(section);
               // A single pierce-point display skips the cleanup of old annotation tables, because
               // || short-circuits. Every other configuration first removes those tables. If that
               // removal throws, the whole section is skipped without drawing and without a
               // progress step.
               if ((settings.Items.Length == 1 && settings.Items[0].DownholeType == DownholeDisplayType.PiercePoint)
                  || RemoveALayersForSection(section))
               {
                  // GenerateStreamsForSection fills layersToOpen and stp in step, one table path
                  // per stream in the same order.
                  List<string> layersToOpen = new List<string>();
                  List<IGraphicsStream> stp = new List<IGraphicsStream>();
                  GenerateStreamsForSection(section, settings, multipleLayers, layersToOpen, stp);

                  // Every stream is started before any collar is drawn. The finally block finishes
                  // each one even when rendering throws, so the streams are finished before the
                  // exception leaves this method.
                  foreach (IGraphicsStream stream in stp)
                  {
                     stream.Start();
                  }

                  try
                  {
                     CreateDownholeDataDisplay(sectionName, settings, collars, depthConversion, fontScaleConversion,
                             stp, planes, sectionExagerationOrigin, section.VerticalExagerationBaseZ, costeanCollarDictionary, _connection, cmd, progressCallback);
                  }
                  finally
                  {
                     foreach (IGraphicsStream stream in stp)
                     {
                        stream.Finish();
                     }
                  }

                  // Restored before the metadata routines run, so the exaggeration written into
                  // the tables is the section's original value rather than 1.
                  section.VerticalExageration = sectionExagerationOrigin;

                  List<string> openedLayers = new List<string>();
                  // With more than one display item, every table is tagged as annotation. A single
                  // item is routed by type to collar-point, pierce-point or annotation metadata.
                  if (settings.Items.Length != 1)
                  {
                     openedLayers = OpenAnnotationTablesAndSetMetaData(section, layersToOpen);
                  }
                  else if (settings.Items[0].DownholeType == DownholeDisplayType.CollarPoint)
                  {
                     // A collar-point table that received no drawn points is opened and deleted
                     // instead, so no empty layer is left. openedLayers then stays empty and the
                     // display's ShowWarningMsg flag is raised.
                     if (currentSectionOutputNotNull)
                     {
                        openedLayers = OpenCollarThematicPointTablesAndSetMetaData(section, layersToOpen, settings.Items[0] as DownholeSectionCollarPointDisplay);
                     }
                     else
                     {
                        //get rid of the incomplete work
                        foreach (string _table in layersToOpen)
                        {
                           // OpenTable returns the name under which the file is open, and
                           // DeleteTable removes the table through that name.
                           string _MITable = _mapInfo.OpenTable(_table);
                           _mapInfo.DeleteTable(_MITable);
                        }
                        DownholeSectionCollarPointDisplay collarPoint = settings.Items[0] as DownholeSectionCollarPointDisplay;
                        collarPoint.ShowWarningMsg = true;
                     }
                  }
                  else if (settings.Items[0].DownholeType == DownholeDisplayType.PiercePoint)
                  {
                     openedLayers = OpenPiercePointTablesAndSetMetaData(section, layersToOpen, settings.Items[0] as DownholePiercePointDisplay);
                  }
                  else
                  {
                     openedLayers = OpenAnnotationTablesAndSetMetaData(section, layersToOpen);
                  }

                  // The opened tables are added to the section's existing map window when one is
                  // found.
                  ShowDownholeDataDisplay(section, openedLayers);

                  // Abort is checked only after the section has been drawn, opened and mapped, so
                  // that section's output is kept. The method then returns false while the finally
                  // block still runs. Without a progress callback there is no abort check at all.
                  if (pg != null)
                  {
                     if (progressCallback.IsAborting)
                     {
                        return result;
                     }
                     pg.Increment(1);
                  }
               }
            }
            // Set only when the loop runs to the end without an abort.
            result = true;
         }
         finally
         {
            // Runs on success, abort and exception alike, so the cache database is closed and
            // disposed exactly once per call.
            if (_connection != null)
            {
               if (_connection.State == System.Data.ConnectionState.Open)
               {
                  _connection.Close();
               }
               _connection.Dispose();
               _connection = null;
            }

            if (pg != null)
            {
               pg.End();
            }
         }

         return result;
      }

      /// <summary>
      /// Removes earlier annotation output for a section before it is regenerated. Only tables that
      /// are open and tagged "Annot" in their metadata are closed. Every file in the section folder
      /// that shares a closed table's base name is then deleted, whatever its extension. Example:
      /// for section XS1, an open annotation table XS1A.tab leads to deleting every XS1A.* file,
      /// while XS1AH1.tab stays unless it was closed too. Returns false on any exception, possibly
      /// after some files were already deleted.
      /// </summary>
      private bool RemoveALayersForSection(MapInfoDrillholeSection section)
      {
         bool result;
         try
         {
            var layersToOpenDictionary = new Dictionary<string, string>();
            // The first pass looks only at .tab files in the section folder itself, not in
            // subfolders.
            string searchPattern = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}A*.tab", section.Name);

            var sectionDirectory = new DirectoryInfo(section.SectionPath);
            FileInfo[] matchingFiles = sectionDirectory.GetFiles(searchPattern, SearchOption.TopDirectoryOnly);

            int matchingFilesCount = matchingFiles.Length;
            for (int i = 0; i < matchingFilesCount; i++)
            {
               // check if table is open, else cannot discern type since tab file does not have metadata. nothing is output until its rendered
               string filePath = _mapInfo.GetTablePathName(matchingFiles[i].FullName);

               // A table that is not open, or whose path does not resolve, is left alone. So is an
               // open table whose CloseTable call fails.
               if (!string.IsNullOrEmpty(filePath) && _mapInfo.GetTableOpen(filePath))
               {
                  string type = _mapInfo.GetTableMetadata(filePath, "\\Discover\\xsects\\type");
                  if (string.Compare("Annot", type, StringComparison.InvariantCultureIgnoreCase) == 0)
                  {
                     if (_mapInfo.CloseTable(filePath))
                     {
                        // The base name without its extension is the key the second pass matches;
                        // the dictionary serves only as a set, and its values are unused.
                        string fileString = matchingFiles[i].Name.Substring(0, matchingFiles[i].Name.Length - matchingFiles[i].Extension.Length);
                        layersToOpenDictionary[fileString] = string.Empty;
                     }
                  }
               }
            }

            // The second pass has no extension in its pattern, so it finds every file belonging to
            // a closed table, not just the .tab file.
            searchPattern = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}A*", section.Name);
            matchingFiles = sectionDirectory.GetFiles(searchPattern, SearchOption.TopDirectoryOnly);

            matchingFilesCount = matchingFiles.Length;
            for (int i = 0; i < matchingFilesCount; i++)
            {
               string fileString = matchingFiles[i].Name.Substring(0, matchingFiles[i].Name.Length - matchingFiles[i].Extension.Length);

               if (layersToOpenDictionary.ContainsKey(fileString))
               {
                  matchingFiles[i].Delete();
               }
            }

            // True also when nothing matched, so a section with no earlier output still goes on to
            // be drawn.
            result = true;
         }
         catch
         {
            // Any failure in listing, closing or deleting lands here, and the caller then skips
            // the section.
            result = false;
         }


         return result;
      }

      /// <summary>
      /// Builds one output stream per output table, appending the table path to outputTabs and the
      /// stream to stp in matching order. With multipleLayers, every display item gets its own
      /// table, active or not, so stream n serves display item n in CreateDownholeDisplay.
      /// Otherwise a single table is built: a pierce-point or collar-point table when that is the
      /// only item, or one shared annotation table.
      /// </summary>
      private void GenerateStreamsForSection(MapInfoDrillholeSection section, DownholeStore settings, bool multipleLayers, List<string> outputTabs, List<IGraphicsStream> stp)
      {
         string outputTab;
         GSMapInfoOutput outputStream;
         if (multipleLayers)
         {
            // Table names join the section name, "A", a type letter and the 1-based item position.
            // Example: section XS1 with a Histogram as its second item writes XS1AH2.tab.
            // PiercePoint, CollarPoint and any type not listed throw, so they cannot be written as
            // separate layers.
            for (int displayNum = 1; displayNum <= settings.Count; displayNum++)
            {
               string annOrGeochemControlCharacter;

               switch (settings[displayNum - 1].DownholeType)
               {
                  case DownholeDisplayType.Depth:
                     annOrGeochemControlCharacter = "A";
                     break;
                  case DownholeDisplayType.Histogram:
                     annOrGeochemControlCharacter = "H";
                     break;
                  case DownholeDisplayType.Linegraph:
                     annOrGeochemControlCharacter = "L";
                     break;
                  case DownholeDisplayType.Structure:
                     annOrGeochemControlCharacter = "S";
                     break;
                  case DownholeDisplayType.Text:
                     annOrGeochemControlCharacter = "T";
                     break;
                  case DownholeDisplayType.TraceShade:
                     annOrGeochemControlCharacter = "F";
                     break;
                  default:
                     throw new Exception("Unknown DownholeDisplayType");
               }
               outputTab = Path.Combine(section.SectionPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}A{1}{2}.tab", section.Name, annOrGeochemControlCharacter, displayNum));
               outputTabs.Add(outputTab);
               // Closes any open copy of the target table so the new stream can write the file.
               _mapInfo.CloseTabFile(outputTab);

               outputStream = CreateOutputStream(section, outputTab);
               stp.Add(ConstructDisplayStreamForSection(section, outputStream));
            }
            // Returns here so the single-stream Add at the end does not run a second time.
            return;
         }
         else if (settings.Count == 1 && settings[0].DownholeType == DownholeDisplayType.PiercePoint)
         {
            // The pierce-point table name is the section name plus the display's TableSuffix. It
            // copies the fields of the display's source table, then adds a type field and, when 3D
            // coordinates are requested, X, Y and Z fields.
            DownholePiercePointDisplay piercePoint = settings[0] as DownholePiercePointDisplay;
            outputTab = Path.Combine(section.SectionPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}.tab", section.Name, piercePoint.TableSuffix));
            outputTabs.Add(outputTab);
            _mapInfo.CloseTabFile(outputTab);

            outputStream = CreateOutputStream(section, outputTab, settings[0].Table);
            outputStream.NewField("Pierce_Point_Type", typeof(string), 16);
            // Whether these three fields exist is recorded in the pp_3DCoord metadata written by
            // SetSectionPiercePointMetaData.
            if (piercePoint.Create3DCoordinates)
            {
               outputStream.NewField("Pierce_Point_X", typeof(double), 0);
               outputStream.NewField("Pierce_Point_Y", typeof(double), 0);
               outputStream.NewField("Pierce_Point_Z", typeof(double), 0);
            }
         }
         else if (settings.Count == 1 && settings[0].DownholeType == DownholeDisplayType.CollarPoint)
         {
            // The collar-point table is named and filled the same way as the pierce-point table,
            // but its extra fields are a point type and a distance.
            DownholeSectionCollarPointDisplay collarPoint = settings[0] as DownholeSectionCollarPointDisplay;
            outputTab = Path.Combine(section.SectionPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}.tab", section.Name, collarPoint.TableSuffix));
            outputTabs.Add(outputTab);
            _mapInfo.CloseTabFile(outputTab);

            outputStream = CreateOutputStream(section, outputTab, settings[0].Table);
            outputStream.NewField("Point_Type", typeof(string), 16);
            outputStream.NewField("Distance_To_Env", typeof(double), 0);
         }
         else
         {
            // Every other configuration shares one table, named the section name plus "A".
            // RemoveALayersForSection deletes it on the next run if it is open and tagged as
            // annotation.
            outputTab = Path.Combine(section.SectionPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}A.tab", section.Name));
            outputTabs.Add(outputTab);
            _mapInfo.CloseTabFile(outputTab);

            outputStream = CreateOutputStream(section, outputTab);
         }

         // Each output is wrapped by ConstructDisplayStreamForSection before it is added, so
         // renderers always write through the section's projection chain.
         stp.Add(ConstructDisplayStreamForSection(section, outputStream));
      }

      /// <summary>
      /// Returns the planes the renderers project onto. A horizontal plan gets one plane with
      /// normal (0, 0, -1) at distance 0. Otherwise each consecutive pair of polyline points gives
      /// one vertical plane, so n points give n - 1 planes, and fewer than two points give an empty
      /// array.
      /// </summary>
      private Plane[] GetPlanesForDrillholeSection(MapInfoDrillholeSection section)
      {
         if (section.IsHorizontalPlan)
         {
            return new Plane[] { new Plane(new Vector3(0, 0, -1), 0) };
         }

         List<Plane> planes = new List<Plane>();

         DrillholeSection.Point[] pts = section.PolylineSection;
         int pointCount = pts.Length;
         // Three points fix each plane: both segment ends at Z 0, plus the second end at Z -1, so
         // the plane contains the vertical direction. Example: points (0,0), (100,0), (100,50)
         // give one plane through the line y = 0 and another through the line x = 100.
         for (int ptIdx = 1; ptIdx < pointCount; ptIdx++)
         {
            Vector3 p0 = new Vector3(pts[ptIdx - 1].X, pts[ptIdx - 1].Y, 0);
            Vector3 p1 = new Vector3(pts[ptIdx].X, pts[ptIdx].Y, 0);
            Vector3 p2 = new Vector3(pts[ptIdx].X, pts[ptIdx].Y, -1);
            planes.Add(new Plane(p0, p1, p2));
         }

         return planes.ToArray();
      }

      /// <summary>
      /// Used for the shared annotation table and the per-type layer tables; the projection and
      /// bounds come from GetOutputTableProjection.
      /// </summary>
      private GSMapInfoOutput CreateOutputStream(MapInfoDrillholeSection section, string outputTab)
      {
         double minX;
         double minY;
         double maxX;
         double maxY;
         string projection = GetOutputTableProjection(section, out minX, out minY, out maxX, out maxY);

         GSMapInfoOutput outputStream = new GSMapInfoOutput(null, outputTab, projection, minX, minY, maxX, maxY);

         //Add the required header information
         outputStream.NewField("ID", typeof(int), 0);
         outputStream.NewField("NumVal", typeof(double), 0);
         outputStream.NewField("StrVal", typeof(string), 50);

         return outputStream;
      }

      /// <summary>
      /// Copies the field list of assayTable into the new output table, mapping each column type to
      /// a .NET type. fields and fieldTypes are read by the same index, so they must list the same
      /// fields in the same order.
      /// </summary>
      private GSMapInfoOutput CreateOutputStream(MapInfoDrillholeSection section, string outputTab, string assayTable)
      {
         double minX;
         double minY;
         double maxX;
         double maxY;
         string projection = GetOutputTableProjection(section, out minX, out minY, out maxX, out maxY);

         GSMapInfoOutput outputStream = new GSMapInfoOutput(null, outputTab, projection, minX, minY, maxX, maxY);

         string[] fields = _mapInfo.GetTableFieldArray(assayTable, false);
         ColumnType[] fieldTypes = _mapInfo.GetTableFieldTypeArray(assayTable);

         for (int count = 0; count < fields.Length; count++)
         {
            switch (fieldTypes[count])
            {
               case ColumnType.Logical:
                  outputStream.NewField(fields[count], typeof(bool), 0);
                  break;
               case ColumnType.Char:
                  // Character fields get width 250 whatever the source width.
                  outputStream.NewField(fields[count], typeof(string), 250);
                  break;
               case ColumnType.Date:
               case ColumnType.DateTime:
               case ColumnType.Time:
                  outputStream.NewField(fields[count], typeof(DateTime), 0);
                  break;
               case ColumnType.Decimal:
               case ColumnType.Float:
                  outputStream.NewField(fields[count], typeof(double), 0);
                  break;
               case ColumnType.Integer:
                  outputStream.NewField(fields[count], typeof(int), 0);
                  break;
               case ColumnType.SmallInt:
                  outputStream.NewField(fields[count], typeof(short), 0);
                  break;
               // Other types are ignored.
               case ColumnType.None:
               // A skipped type leaves no column, so the output table can have fewer fields than
               // its source.
               default:
                  break;
            }
         }

         return outputStream;
      }

      /// <summary>
      /// Returns the coordinate system clause and bounds for an output table, based on the collar
      /// table chosen the same way as in ApplySectionDownholeData. For a horizontal plan it uses
      /// the collar table's system and bounds, and also calls SetCoordSysTable with that table. For
      /// a vertical section it builds a non-earth system in the collar table's units.
      /// </summary>
      private string GetOutputTableProjection(DrillholeSection section, out double minX, out double minY, out double maxX, out double maxY)
      {
         string tableKey;

         if (_drillholeProject.DrillholeCollarTable != null)
         {
            tableKey = _drillholeProject.DrillholeCollarTable.Name;
         }
         else
         {
            tableKey = _drillholeProject.CosteanCollarTable.Name;
         }

         string projection;
         string tableCoordSys = _mapInfo.GetTableCoordSys(tableKey, out projection);

         if (section.IsHorizontalPlan)
         {
            _mapInfo.SetCoordSysTable(tableKey);
            _mapInfo.GetTableBounds(tableKey, out minX, out minY, out maxX, out maxY);
         }
         else
         {
            //this covers non-earth projections
            string units = _mapInfo.GetCoordSysUnits(tableCoordSys);
            tableCoordSys = string.Format(System.Globalization.CultureInfo.InvariantCulture, "CoordSys NonEarth Units \"{0}\"", units);

            // X spans five section lengths either side of the section offset, and Y is fixed at
            // ±10,000,000. Example: offset 0 and length 200 give X from -1000 to 1000.
            minX = section.Offset - (5 * section.Length);
            minY = -10000000;
            maxX = section.Offset + (5 * section.Length);
            maxY = 10000000;
         }

         return tableCoordSys;
      }

      /// <summary>
      /// Finds the section's map window through its "D" table, and falls back to its "S" table when
      /// the first lookup gives ID 0.
      /// </summary>
      private void ShowDownholeDataDisplay(MapInfoDrillholeSection section, List<string> openedLayers)
      {
         string tableName = Path.Combine(section.SectionPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}D.tab", section.Name));
         int sectionMapperId = _mapInfo.GetTableMapperID(_mapInfo.GetTablePathName(tableName));

         if (sectionMapperId == 0)
         {
            string surveyTablename = Path.Combine(section.SectionPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}S.tab", section.Name));
            sectionMapperId = _mapInfo.GetTableMapperID(_mapInfo.GetTablePathName(surveyTablename));
         }

         // When no window is found or nothing was opened, the tables stay open but are added to no
         // map.
         if (sectionMapperId != 0 && openedLayers.Count > 0)
         {
            _mapInfo.AddLayersToMapper(sectionMapperId, openedLayers.ToArray());
         }
      }

      /// <summary>
      /// Opens each output table and tags it with pierce-point metadata. A table whose OpenTable
      /// call returns an empty name is skipped, so the returned list can be shorter than
      /// outputTabs.
      /// </summary>
      private List<string> OpenPiercePointTablesAndSetMetaData(MapInfoDrillholeSection section, List<string> outputTabs, DownholePiercePointDisplay display)
      {
         List<string> layersToOpen = new List<string>();
         foreach (string tab in outputTabs)
         {
            string layer = _mapInfo.OpenTable(tab);
            if (!string.IsNullOrEmpty(layer))
            {
               SetSectionPiercePointMetaData(section, layer, display);
               layersToOpen.Add(layer);
            }
         }

         return layersToOpen;
      }

      /// <summary>
      /// Same opening pattern as the pierce-point routine, tagging each opened table with
      /// collar-point thematic metadata instead.
      /// </summary>
      private List<string> OpenCollarThematicPointTablesAndSetMetaData(MapInfoDrillholeSection section, List<string> outputTabs, DownholeSectionCollarPointDisplay display)
      {
         List<string> layersToOpen = new List<string>();
         foreach (string tab in outputTabs)
         {
            string layer = _mapInfo.OpenTable(tab);
            if (!string.IsNullOrEmpty(layer))
            {
               SetSectionThematicPointMetaData(section, layer, display);

               layersToOpen.Add(layer);
            }
         }

         return layersToOpen;
      }

      /// <summary>
      /// Same opening pattern again, tagging with annotation metadata; the "Annot" type it writes
      /// is what RemoveALayersForSection looks for on the next run.
      /// </summary>
      private List<string> OpenAnnotationTablesAndSetMetaData(MapInfoDrillholeSection section, List<string> outputTabs)
      {
         List<string> layersToOpen = new List<string>();
         foreach (string tab in outputTabs)
         {
            string layer = _mapInfo.OpenTable(tab);
            if (!string.IsNullOrEmpty(layer))
            {
               SetSectionAnnotationMetaData(section, layer);

               layersToOpen.Add(layer);
            }
         }
         return layersToOpen;
      }

      /// <summary>
      /// The output stream is wrapped first in a GSStructureRotate and then in the projection
      /// stream built from the section, so drawn geometry passes through both before it reaches the
      /// table. The projection sees the section as the caller has set it, with exaggeration 1.
      /// </summary>
      private static IGraphicsStream ConstructDisplayStreamForSection(MapInfoDrillholeSection section, GSMapInfoOutput outputStream)
      {
         GSStructureRotate rotatedOutputStream = new GSStructureRotate(outputStream);
         return GSUtilities.ConstuctProjectionStream(rotatedOutputStream, section, null, null);
      }

      /// <summary>
      /// Switches AllowClipping on every plane-projection stream in stps. The type checks are
      /// exact, so a subclass of either stream type is left unchanged.
      /// </summary>
      private void AllowClipping(List<IGraphicsStream> stps, bool enabled)
      {
         foreach (IGraphicsStream stp in stps)
         {
            // A multi-plane stream holds one plane stream per section plane, and each of them is
            // switched.
            if (stp.GetType() == typeof(GSProjectPlanes))
            {
               GSProjectPlanes planes = stp as GSProjectPlanes;
               foreach (GSProjectPlane plane in planes.Planes)
               {
                  plane.AllowClipping = enabled;
               }
            }
            else if (stp.GetType() == typeof(GSProjectPlane))
            {
               (stp as GSProjectPlane).AllowClipping = enabled;
            }
         }
      }

      /// <summary>
      /// Applies vertical exaggeration in place about a base level: Z' = base - (base - Z) *
      /// exaggeration. Example: base 500, Z 400 and exaggeration 3 give 500 - 100 * 3 = 200, while
      /// a point at the base stays where it is. Exaggeration 1 leaves the segment unchanged.
      /// </summary>
      private void ScalingZValue(SurveySegment segment, double sectionVerticalExageration, double sectionVerticalExagerationBaseZ)
      {
         if (sectionVerticalExageration != 1d)
         {
            int segPointCount = segment.Survey.Length;
            for (int eachPoint = 0; eachPoint < segPointCount; eachPoint++)
            {
               segment.Survey[eachPoint].Z = sectionVerticalExagerationBaseZ - (sectionVerticalExagerationBaseZ - segment.Survey[eachPoint].Z) * sectionVerticalExageration;
            }
         }
      }

      /// <summary>
      /// Draws every collar of the section in two passes over the same collar list. Drillholes, the
      /// IDs not in costeanCollarDictionary, go first, then costeans; each pass runs only when the
      /// database holds that kind of data. Each collar is desurveyed, clipped against the first
      /// stream into segments, Z-scaled when needed and passed segment by segment to
      /// CreateDownholeDisplay. An abort ends the progress group and returns, so later collars are
      /// not drawn.
      /// </summary>
      private void CreateDownholeDataDisplay(string sectionName, DownholeStore settings, string[] collars, double depthConversion, double fontScaleConversion,
        List<IGraphicsStream> stp, Plane[] sectionPlanes, double sectionVerticalExageration, double verticalExagerationBaseZ,
        Dictionary<string, int> costeanCollarDictionary, DbConnection _connection, DbCommand cmd, IProgressCallback progressCallback)
      {
         DeSurveyEngine.GetSurveyCoordDelegate surveyMethod;
         // The collar progress group is sized to this count but steps only for collars that have a
         // survey, so it can end short of its maximum.
         int collarCount = collars.Length;

         IProgressCallback pg = null;
         if (progressCallback != null)
         {
            pg = progressCallback.CreateProgressGroup();
            pg.Begin(0, collarCount);
         }

         if (DeSurveyEngine.GetDrillholesPresent(_connection))
         {
            // The desurvey method is chosen once per pass, in downhole mode with the mid-point
            // method, and reused for every collar.
            surveyMethod = DeSurveyEngine.ChooseDesurveyMethod(SurveyModes.Downhole, DownholeDesurveyMethods.MidPoint, _drillholeProject, cmd);

            for (int eachCollar = 0; eachCollar < collarCount; eachCollar++)
            {
               string collar = collars[eachCollar];
               // Costean IDs are skipped here and drawn in the second pass.
               if (!costeanCollarDictionary.ContainsKey(collar))
               {
                  Survey3D[] survey = surveyMethod(collar, IntPtr.Zero, 0, depthConversion, cmd);

                  // A collar without survey data is skipped and does not step the progress group.
                  if (survey != null && survey.Length > 0)
                  {
                     bool clippedStart, clippedEnd;
                     int segmentCount = 0;
                     // Only stp[0] is used for clipping. Every stream in stp is built from the
                     // same section through ConstructDisplayStreamForSection, and the resulting
                     // segments are drawn into all of them. clippedStart and clippedEnd describe
                     // the whole survey.
                     SurveySegment[] segments = GSUtilities.ClipSurveyToStream(stp[0], survey, out clippedStart, out clippedEnd);
                     segmentCount = segments.Length;
                     // The first segment keeps the survey's start flag, the last keeps its end
                     // flag, and every boundary between segments counts as clipped. Example: three
                     // segments from an unclipped survey get (false, true), (true, true) and
                     // (true, false). Only this drillhole pass sets these per-segment flags.
                     if (segmentCount == 1)
                     {
                        segments[0].clippedStart = clippedStart;
                        segments[0].clippedEnd = clippedEnd;
                     }
                     else if (segmentCount == 2)
                     {
                        segments[0].clippedStart = clippedStart;
                        segments[0].clippedEnd = true;
                        segments[1].clippedStart = true;
                        segments[1].clippedEnd = clippedEnd;
                     }
                     else if (segmentCount > 2)
                     {
                        segments[0].clippedStart = clippedStart;
                        segments[0].clippedEnd = true;
                        for (int count = 1; count < segmentCount - 1; count++)
                        {
                           segments[count].clippedStart = true;
                           segments[count].clippedEnd = true;
                        }
                        segments[segmentCount - 1].clippedStart = true;
                        segments[segmentCount - 1].clippedEnd = clippedEnd;
                     }

                     if (segments != null && segmentCount > 0)
                     {
                        // The segments are already cut to the section, so clipping in the plane
                        // streams is switched off while they are drawn and switched back on after
                        // the last one.
                        AllowClipping(stp, false);

                        int segCount = segments.Length;
                        for (int segments_index = 0; segments_index < segCount; segments_index++)
                        {
                           // A lone segment is both First and Last. With several segments, the
                           // first is First, the last is Last and the middle ones are None; the
                           // depth labels in CreateDownholeDisplay depend on these values.
                           SegmentPosition pos = SegmentPosition.None;
                           if (segments_index == 0)
                              pos = SegmentPosition.First;
                           if (segments_index == segCount - 1)
                              pos |= SegmentPosition.Last;

                           SurveySegment pts = segments[segments_index];

                           // Z values change in place before drawing, so every renderer sees the
                           // exaggerated coordinates.
                           if (sectionVerticalExageration != 1d)
                           {
                              ScalingZValue(pts, sectionVerticalExageration, verticalExagerationBaseZ);
                           }

                           // The survey-level clippedStart and clippedEnd go to the depth labels,
                           // while the segment's own flags travel inside pts.
                           CreateDownholeDisplay(sectionName, collar, _drillholeProject, pts, pos, stp,
                                       settings,
                                       depthConversion, fontScaleConversion, sectionPlanes, cmd, SurveyModes.Downhole, clippedStart, clippedEnd, _autoTextLableDictionary, sectionVerticalExageration);
                        }

                        AllowClipping(stp, true);
                     }

                     // Abort is polled once per drawn collar, so an abort stops before the next
                     // collar rather than mid-collar.
                     if (pg != null)
                     {
                        if (progressCallback.IsAborting)
                        {
                           pg.End();
                           return;
                        }
                        pg.Increment(1);
                     }
                  }
               }
            }
         }

         // Same flow as the drillhole pass, limited to costean IDs and using costean survey mode.
         // Segments keep the flags ClipSurveyToStream gave them, and CreateDownholeDisplay does
         // not pick a plane stream for them.
         if (DeSurveyEngine.GetCosteanPresent(_connection))
         {
            surveyMethod = DeSurveyEngine.ChooseDesurveyMethod(SurveyModes.Costean, DownholeDesurveyMethods.MidPoint, _drillholeProject, cmd);

            for (int eachCollar = 0; eachCollar < collarCount; eachCollar++)
            {
               string collar = collars[eachCollar];
               if (costeanCollarDictionary.ContainsKey(collar))
               {
                  Survey3D[] survey = surveyMethod(collar, IntPtr.Zero, 0, depthConversion, cmd);

                  if (survey != null && survey.Length > 0)
                  {
                     bool clippedStart, clippedEnd;
                     SurveySegment[] segments = GSUtilities.ClipSurveyToStream(stp[0], survey, out clippedStart, out clippedEnd);
                     if (segments != null && segments.Length > 0)
                     {
                        AllowClipping(stp, false);

                        int segCount = segments.Length;
                        for (int segments_index = 0; segments_index < segCount; segments_index++)
                        {
                           SegmentPosition pos = SegmentPosition.None;
                           if (segments_index == 0)
                              pos = SegmentPosition.First;
                           if (segments_index == segCount - 1)
                              pos |= SegmentPosition.Last;

                           SurveySegment pts = segments[segments_index];

                           if (sectionVerticalExageration != 1d)
                           {
                              ScalingZValue(pts, sectionVerticalExageration, verticalExagerationBaseZ);
                           }

                           CreateDownholeDisplay(sectionName, collar, _drillholeProject, pts, pos, stp,
                                settings,
                                depthConversion, fontScaleConversion, sectionPlanes, cmd, SurveyModes.Costean, clippedStart, clippedEnd, _autoTextLableDictionary, sectionVerticalExageration);
                        }

                        AllowClipping(stp, true);
                     }

                     if (pg != null)
                     {
                        if (progressCallback.IsAborting)
                        {
                           pg.End();
                           return;
                        }
                        pg.Increment(1);
                     }
                  }
               }
            }
         }

         // Reached only when neither pass returned early on abort.
         if (pg != null)
         {
            pg.End();
         }
      }

      /// <summary>
      /// For each active text display set to auto-scale, stores the smallest assay interval among
      /// the section's collars, multiplied by the section's original vertical exaggeration. Must
      /// run before CreateDownholeDataDisplay, which reads these sizes.
      /// </summary>
      private void CalculateAutoTextLabelSize(DownholeStore settings, string sectionName, double sectionScaling, string[] collars, DbCommand cmd)
      {
         IDownholeDisplay[] displayItems = settings.Items;
         int displayItemCount = displayItems.Length;
         for (int eachItem = 0; eachItem < displayItemCount; eachItem++)
         {
            if (displayItems[eachItem].Active && displayItems[eachItem].DownholeType == DownholeDisplayType.Text)
            {
               DownholeTextDisplay display = displayItems[eachItem] as DownholeTextDisplay;
               if (display.AutoScaleLabels)
               {
                  string tableName = display.Table;
                  double textLabelSize = AutoTextLabelSize(sectionName, collars, tableName, cmd);
                  // CreateDownholeDisplay builds the same section-backslash-table key to read the
                  // size back. Two displays on one table write the same key with the same value.
                  _autoTextLableDictionary[sectionName + "\\" + tableName] = textLabelSize * sectionScaling;
               }
            }
         }
      }

      /// <summary>
      /// Returns the smallest value that GetAssayMinInterval gives over all collars. Example:
      /// intervals 2.0, 0.5 and 1.0 give 0.5, which is stored as 1.0 for a section at exaggeration
      /// 2. With no collars the result is double.MaxValue.
      /// </summary>
      private double AutoTextLabelSize(string sectionName, string[] collars, string assayTableName, DbCommand cmd)
      {
         int collarCount = collars.Length;
         double minRequiredInterval = double.MaxValue;
         for (int eachCollar = 0; eachCollar < collarCount; eachCollar++)
         {
            // One query per collar through the shared command, so the cost grows with collars
            // times auto-scaled text displays.
            double interval = DbUtilities.GetAssayMinInterval(collars[eachCollar], assayTableName, cmd);
            if (interval < minRequiredInterval)
            {
               minRequiredInterval = interval;
            }
         }
         return minRequiredInterval;
      }

      /// <summary>
      /// Draws one survey segment of one collar for every active display item, and returns true on
      /// every path that completes. Being public and static, it reads no instance state: auto text
      /// sizes arrive through autoTextLableDictionary, and collar-point results leave through the
      /// static flags.
      /// </summary>
      public static bool CreateDownholeDisplay(string sectionName, string collarKey, IDrillholeProject drillholeProject, SurveySegment pts, SegmentPosition segPos, List<IGraphicsStream> stps,
        DownholeStore settings,
        double depthConversion, double fontScaleConversion, Plane[] sectionPlanes, DbCommand cmd, SurveyModes surveyMode, bool clippedStart, bool clippedEnd,
        Dictionary<string, double> autoTextLableDictionary, double sectionVerticalExageration)
      {
         bool result = true;

         IDownholeDisplay[] displayItems = settings.Items;
         int displayItemsCount = displayItems.Length;
         for (int displayItem = 0; displayItem < displayItemsCount; displayItem++)
         {
            // Slot is set to the 1-based position for every item, active or not.
            displayItems[displayItem].Slot = displayItem + 1;
            if (displayItems[displayItem].Active)
            {
               // where multiple layer output, stp.Count will be greater than 1, else one output contains all layers
               IGraphicsStream stp;
               // With more than one stream, each item uses the stream at its own index, so stps
               // must then hold at least as many streams as there are display items; otherwise
               // every item shares stps[0].
               if (stps.Count > 1)
               {
                  stp = stps[displayItem];
               }
               else
               {
                  stp = stps[0];
               }

               // Downhole segments go to the per-plane stream matching pts.SectionPlaneID; costean
               // segments use the chosen stream without plane selection.
               if (surveyMode == SurveyModes.Downhole)
               {
                  stp = GSUtilities.GetPlaneID(stp, pts.SectionPlaneID);
               }

               switch (displayItems[displayItem].DownholeType)
               {
                  case DownholeDisplayType.CollarPoint:
                     {
                        List<string> displayFields = new List<string>();
                        // Collar-point readings use every field of the collar table that matches
                        // the survey mode, plus the segment's own clip flags.
                        DrillholeTable thematicCollarTable = surveyMode == SurveyModes.Costean ? drillholeProject.CosteanCollarTable : drillholeProject.DrillholeCollarTable;
                        foreach (string field in thematicCollarTable.FieldNames)
                        {
                           displayFields.Add(field);
                        }

                        SegmentReading[] coords = DeSurveyEngine.GetThematicCollarPointDataRedings(collarKey, thematicCollarTable, pts.Survey, pts.Depths, depthConversion, displayFields.ToArray(),
                        cmd, pts.clippedStart, pts.clippedEnd);
                        if (coords != null && coords.Length > 0)
                        {
                           // A successful draw sets the section flag, which stays true for the
                           // rest of the section even if later collars draw nothing.
                           currentCollarOutputNotNull = CollarThematicPointRender.Draw(displayItems[displayItem] as DownholeSectionCollarPointDisplay, coords, stp, sectionPlanes, pts);
                           if (currentCollarOutputNotNull) currentSectionOutputNotNull = true;
                        }
                     }

                     break;
                  case DownholeDisplayType.Depth:
                     {
                        DownholeDepthDisplay display = displayItems[displayItem] as DownholeDepthDisplay;

                        //the frame
                        DepthLabelRender.Draw(display, segPos, stp, sectionPlanes, pts, depthConversion, fontScaleConversion);

                        //the labels
                        string collarLabel = string.Empty;
                        // The collar label is drawn only on the first segment of a survey whose
                        // start was not clipped. Depths are divided by depthConversion, undoing
                        // the factor passed to the desurvey call. Drillholes use the hole
                        // templates and costeans the trench templates, and an empty template gives
                        // no label.
                        if ((display.ShowCollarLabel) && (!(clippedStart) && (segPos & SegmentPosition.First) == SegmentPosition.First))
                        {
                           if (surveyMode == SurveyModes.Downhole)
                           {
                              if (!string.IsNullOrEmpty(display.CollarLabelTemplate))
                              {
                                 collarLabel = Utilities.ExpandLabelTemplate(cmd, drillholeProject, display.CollarLabelTemplate, surveyMode, collarKey, pts.Depths[0] / depthConversion);
                              }
                           }
                           else
                           {
                              if (!string.IsNullOrEmpty(display.TrenchCollarLabelTemplate))
                              {
                                 collarLabel = Utilities.ExpandLabelTemplate(cmd, drillholeProject, display.TrenchCollarLabelTemplate, surveyMode, collarKey, pts.Depths[0] / depthConversion);
                              }
                           }
                        }

                        string endOfHoleLabel = string.Empty;
                        // Mirrors the collar label at the other end: last segment only, survey end
                        // not clipped, using the segment's last depth.
                        if ((display.ShowEOHCollarLabel) && ((!clippedEnd) && ((segPos & SegmentPosition.Last) == SegmentPosition.Last)))
                        {
                           if (surveyMode == SurveyModes.Downhole)
                           {
                              if (!string.IsNullOrEmpty(display.EOHLabelTemplate))
                              {
                                 endOfHoleLabel = Utilities.ExpandLabelTemplate(cmd, drillholeProject, display.EOHLabelTemplate, surveyMode, collarKey, pts.Depths[pts.Depths.Length - 1] / depthConversion);
                              }
                           }
                           else
                           {
                              if (!string.IsNullOrEmpty(display.TrenchEOHLabelTemplate))
                              {
                                 endOfHoleLabel = Utilities.ExpandLabelTemplate(cmd, drillholeProject, display.TrenchEOHLabelTemplate, surveyMode, collarKey, pts.Depths[pts.Depths.Length - 1] / depthConversion);
                              }
                           }
                        }

                        string topIntersectLabel = string.Empty;
                        // Drawn where a segment starts at a cut: on middle segments, on a last
                        // segment that is not also first, or on a first segment whose survey start
                        // was clipped. Example: two segments from an unclipped survey put no top
                        // label on the first and one on the second, at its first depth.
                        if (display.ShowTopIntersectLabel)
                        {
                           if (segPos == SegmentPosition.None || segPos == SegmentPosition.Last || (clippedStart && (segPos & SegmentPosition.First) == SegmentPosition.First))
                           {
                              if (surveyMode == SurveyModes.Downhole)
                              {
                                 if (!string.IsNullOrEmpty(display.TopIntersectLabelTemplate))
                                 {
                                    topIntersectLabel = Utilities.ExpandLabelTemplate(cmd, drillholeProject, display.TopIntersectLabelTemplate, surveyMode, collarKey, pts.Depths[0] / depthConversion);
                                 }
                              }
                              else
                              {
                                 if (!string.IsNullOrEmpty(display.TrenchTopIntersectLabelTemplate))
                                 {
                                    topIntersectLabel = Utilities.ExpandLabelTemplate(cmd, drillholeProject, display.TrenchTopIntersectLabelTemplate, surveyMode, collarKey, pts.Depths[0] / depthConversion);
                                 }
                              }
                           }
                        }
                        string bottomIntersectLabel = string.Empty;
                        // Mirror of the top label at the segment's last depth: middle segments, a
                        // first segment that is not also last, or a last segment whose survey end
                        // was clipped.
                        if (display.ShowBottomIntersectLabel)
                        {
                           if (segPos == SegmentPosition.None || segPos == SegmentPosition.First || ((clippedEnd && ((segPos & SegmentPosition.Last) == SegmentPosition.Last))))
                           {
                              if (surveyMode == SurveyModes.Downhole)
                              {
                                 if (!string.IsNullOrEmpty(display.BottomIntersectLabelTemplate))
                                 {
                                    bottomIntersectLabel = Utilities.ExpandLabelTemplate(cmd, drillholeProject, display.BottomIntersectLabelTemplate, surveyMode, collarKey, pts.Depths[pts.Depths.Length - 1] / depthConversion);
                                 }
                              }
                              else
                              {
                                 if (!string.IsNullOrEmpty(display.TrenchBottomIntersectLabelTemplate))
                                 {
                                    bottomIntersectLabel = Utilities.ExpandLabelTemplate(cmd, drillholeProject, display.TrenchBottomIntersectLabelTemplate, surveyMode, collarKey, pts.Depths[pts.Depths.Length - 1] / depthConversion);
                                 }
                              }
                           }
                        }

                        // All four labels, empty or not, are handed to the renderer together with
                        // the segment.
                        AnnotationRender.Draw(display, segPos, stp, sectionPlanes, clippedStart, clippedEnd, collarLabel, endOfHoleLabel, topIntersectLabel, bottomIntersectLabel, pts, fontScaleConversion);
                     }

                     break;
                  default:
                     // The display's table is matched to an assay table by exact, case-sensitive
                     // name. Once a type handled below meets its table, break leaves this loop, so
                     // later tables are not examined.
                     foreach (DrillholeTable assayTable in drillholeProject.AssayTables)
                     {
                        if (assayTable.Name == displayItems[displayItem].Table)
                        {
                           SegmentReading[] coords;
                           // Structure readings request the value field, then the dip direction
                           // and color fields when they are set, in that order.
                           if (displayItems[displayItem].DownholeType == DownholeDisplayType.Structure)
                           {
                              DownholeStructureDisplay display = displayItems[displayItem] as DownholeStructureDisplay;

                              List<string> displayFields = new List<string>();
                              displayFields.Add(display.Field);
                              if (!string.IsNullOrEmpty(display.DipDirectionField))
                              {
                                 displayFields.Add(display.DipDirectionField);
                              }
                              if (!string.IsNullOrEmpty(display.ColorField))
                              {
                                 displayFields.Add(display.ColorField);
                              }

                              coords = DeSurveyEngine.GetAssayCoords(collarKey, assayTable, pts.Survey, pts.Depths, depthConversion, displayFields.ToArray(), cmd);
                           }
                           else if (displayItems[displayItem].DownholeType == DownholeDisplayType.PiercePoint)
                           {
                              // Pierce points request every field of the matched assay table.
                              List<string> displayFields = new List<string>();
                              foreach (string field in assayTable.FieldNames)
                              {
                                 displayFields.Add(field);
                              }

                              coords = DeSurveyEngine.GetAssayCoords(collarKey, assayTable, pts.Survey, pts.Depths, depthConversion, displayFields.ToArray(), cmd);
                           }
                           else
                           {
                              coords = DeSurveyEngine.GetAssayCoords(collarKey, assayTable, pts.Survey, pts.Depths, depthConversion, new string[] { displayItems[displayItem].Field }, cmd);
                           }
                           // With no readings in this segment, break leaves the table loop and
                           // nothing is drawn for this item.
                           if (coords == null || coords.Length <= 0)
                              break;

                           // Each type draws with its own renderer and then leaves the table loop;
                           // the histogram and line graph renderers also receive the original
                           // exaggeration.
                           if (displayItems[displayItem].DownholeType == DownholeDisplayType.Histogram)
                           {
                              HistogramRender.Draw(displayItems[displayItem] as DownholeHistogramDisplay, coords, stp, sectionPlanes, pts, sectionVerticalExageration);
                              break;
                           }
                           if (displayItems[displayItem].DownholeType == DownholeDisplayType.Linegraph)
                           {
                              LinegraphRender.Draw(displayItems[displayItem] as DownholeLinegraphDisplay, coords, stp, sectionPlanes, pts, sectionVerticalExageration);
                              break;
                           }
                           if (displayItems[displayItem].DownholeType == DownholeDisplayType.TraceShade)
                           {
                              TraceShadeRender.Draw(displayItems[displayItem] as DownholeTraceShadeDisplay, coords, stp, sectionPlanes, pts);
                              break;
                           }
                           if (displayItems[displayItem].DownholeType == DownholeDisplayType.Structure)
                           {
                              StructureRender.Draw(displayItems[displayItem] as DownholeStructureDisplay, coords, stp, sectionPlanes, pts);
                              break;
                           }
                           if (displayItems[displayItem].DownholeType == DownholeDisplayType.Text)
                           {
                              double textLabelSize = 0;
                              DownholeTextDisplay textDisplay = displayItems[displayItem] as DownholeTextDisplay;
                              // Auto-scaled labels take the size computed for this section and
                              // table, and fall back to 4 when the entry or the dictionary is
                              // missing. Without auto-scaling the size passed is 0.
                              if (textDisplay.AutoScaleLabels)
                              {
                                 string assayTableName = sectionName + "\\" + assayTable.Name;
                                 if (autoTextLableDictionary != null && autoTextLableDictionary.ContainsKey(assayTableName))
                                 {
                                    textLabelSize = autoTextLableDictionary[assayTableName];
                                 }
                                 else
                                 {
                                    textLabelSize = 4;
                                 }
                              }
                              TextLabelRender.Draw(displayItems[displayItem] as DownholeTextDisplay, coords, stp, sectionPlanes, pts, textLabelSize, fontScaleConversion);

                              break;
                           }
                           if (displayItems[displayItem].DownholeType == DownholeDisplayType.PiercePoint)
                           {
                              PiercePointRender.Draw(displayItems[displayItem] as DownholePiercePointDisplay, coords, stp, sectionPlanes, pts);
                              break;
                           }
                        }
                     }
                     break;
               }
            }
         }
         return result;
      }

      /// <summary>
      /// Tags an opened table as section annotation output. Its "Annot" type value is what
      /// RemoveALayersForSection reads to find tables to clear on the next run. Numbers are
      /// formatted with MIConnection.US_CULTURE rather than the current culture. Vertical sections
      /// record start position, level, orientation, width, offset, exaggeration, base level and
      /// length; horizontal plans record level, width, envelope use, exaggeration and base level.
      /// </summary>
      private void SetSectionAnnotationMetaData(MapInfoDrillholeSection section, string table)
      {
         _mapInfo.SetTableMetadata(table, "\\Discover\\Version", _mapInfo.GetVersion());
         // The date uses the current culture's short format, unlike the numeric values below.
         _mapInfo.SetTableMetadata(table, "\\Discover\\Date", DateTime.Now.ToShortDateString());
         _mapInfo.SetTableMetadata(table, "\\Discover\\Module", "xsects");

         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\project", _drillholeProject.Name);
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\name", section.Name);

         // Without a drillhole collar table the collar entry is written as an empty string.
         if (_drillholeProject.DrillholeCollarTable != null)
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\collar", _drillholeProject.DrillholeCollarTable);
         }
         else
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\collar", string.Empty);
         }

         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\depth_units", _drillholeProject.DepthUnits);
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\type", "Annot");

         if (!section.IsHorizontalPlan)
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_n", section.StartNorthing.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_e", section.StartEasting.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_r", section.Z.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_o", section.OrientationRad.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_w", section.Width.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_xs", section.Offset.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_v", section.VerticalExageration.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_vr", section.VerticalExagerationBaseZ.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_l", section.Length.ToString(MIConnection.US_CULTURE));

            // IsPolyline is "1" when the section line has more than two points, that is, more than
            // one segment.
            if (section.PolylineSection != null && section.PolylineSection.Length > 2)
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\IsPolyline", "1");
            }
            else
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\IsPolyline", "0");
            }
         }
         else
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_r", section.Z.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_w", section.Width.ToString(MIConnection.US_CULTURE));
            // Written as the number 1 or 0 from IsEnvelopeUsed, unlike the string values around
            // it.
            if (section.IsEnvelopeUsed)
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_no_rl_limit", 1);
            }
            else
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_no_rl_limit", 0);
            }
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_v", section.VerticalExageration.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_vr", section.VerticalExagerationBaseZ.ToString(MIConnection.US_CULTURE));
         }
      }

      /// <summary>
      /// Tags a collar-point table the same way as the annotation routine, but with type
      /// "ThematicPoint", the collar table's coordinate system clause, and the display's source
      /// table, field, position and symbol. Because its type is not "Annot",
      /// RemoveALayersForSection does not select these tables for deletion.
      /// </summary>
      private void SetSectionThematicPointMetaData(MapInfoDrillholeSection section, string table, DownholeSectionCollarPointDisplay display)
      {
         _mapInfo.SetTableMetadata(table, "\\Discover\\Version", _mapInfo.GetVersion());
         _mapInfo.SetTableMetadata(table, "\\Discover\\Date", DateTime.Now.ToShortDateString());
         _mapInfo.SetTableMetadata(table, "\\Discover\\Module", "xsects");

         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\project", _drillholeProject.Name);
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\name", section.Name);

         if (_drillholeProject.DrillholeCollarTable != null)
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\collar", _drillholeProject.DrillholeCollarTable);
            string projection = string.Empty;
            string tableCoordSys = string.Empty;
            // The coordinate system comes from the drillhole collar table only; costean-only
            // projects get an empty clause.
            tableCoordSys = _mapInfo.GetTableCoordSys(_drillholeProject.DrillholeCollarTable.Name, out projection);
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\coordsys", tableCoordSys);
         }
         else
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\collar", string.Empty);
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\coordsys", string.Empty);
         }

         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\type", "ThematicPoint");
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\depth_units", _drillholeProject.DepthUnits);

         if (!section.IsHorizontalPlan)
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_n", section.StartNorthing.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_e", section.StartEasting.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_r", section.Z.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_o", section.OrientationRad.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_w", section.Width.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_xs", section.Offset.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_v", section.VerticalExageration.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_vr", section.VerticalExagerationBaseZ.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_l", section.Length.ToString(MIConnection.US_CULTURE));
            if (section.PolylineSection != null && section.PolylineSection.Length > 2)
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\IsPolyline", "1");
            }
            else
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\IsPolyline", "0");
            }
         }
         else
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_r", section.Z.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_w", section.Width.ToString(MIConnection.US_CULTURE));
            if (section.IsEnvelopeUsed)
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_no_rl_limit", 1);
            }
            else
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_no_rl_limit", 0);
            }
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_v", section.VerticalExageration.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_vr", section.VerticalExagerationBaseZ.ToString(MIConnection.US_CULTURE));
         }

         // These entries record the display settings the table was built from.
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_table", display.Table);
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_field", display.Field);
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_position", display.Position);
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_symbol", display.SymbolClause);
      }

      /// <summary>
      /// Tags a pierce-point table with the same section entries as the thematic routine, but with
      /// type "PiercePoint" and an extra 3D coordinate entry.
      /// </summary>
      private void SetSectionPiercePointMetaData(MapInfoDrillholeSection section, string table, DownholePiercePointDisplay display)
      {
         _mapInfo.SetTableMetadata(table, "\\Discover\\Version", _mapInfo.GetVersion());
         _mapInfo.SetTableMetadata(table, "\\Discover\\Date", DateTime.Now.ToShortDateString());
         _mapInfo.SetTableMetadata(table, "\\Discover\\Module", "xsects");

         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\project", _drillholeProject.Name);
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\name", section.Name);

         if (_drillholeProject.DrillholeCollarTable != null)
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\collar", _drillholeProject.DrillholeCollarTable);
            string projection = string.Empty;
            string tableCoordSys = string.Empty;
            tableCoordSys = _mapInfo.GetTableCoordSys(_drillholeProject.DrillholeCollarTable.Name, out projection);
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\coordsys", tableCoordSys);
         }
         else
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\collar", string.Empty);
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\coordsys", string.Empty);
         }

         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\type", "PiercePoint");
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\depth_units", _drillholeProject.DepthUnits);

         if (!section.IsHorizontalPlan)
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_n", section.StartNorthing.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_e", section.StartEasting.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_r", section.Z.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_o", section.OrientationRad.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_w", section.Width.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_xs", section.Offset.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_v", section.VerticalExageration.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_vr", section.VerticalExagerationBaseZ.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_l", section.Length.ToString(MIConnection.US_CULTURE));
            if (section.PolylineSection != null && section.PolylineSection.Length > 2)
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\IsPolyline", "1");
            }
            else
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\IsPolyline", "0");
            }
         }
         else
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_r", section.Z.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_w", section.Width.ToString(MIConnection.US_CULTURE));
            if (section.IsEnvelopeUsed)
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_no_rl_limit", 1);
            }
            else
            {
               _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_no_rl_limit", 0);
            }
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_v", section.VerticalExageration.ToString(MIConnection.US_CULTURE));
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_vr", section.VerticalExagerationBaseZ.ToString(MIConnection.US_CULTURE));
         }

         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_table", display.Table);
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_field", display.Field);
         // Written as the text "True" or "False", matching whether GenerateStreamsForSection added
         // the X, Y and Z fields to this table.
         if (display.Create3DCoordinates)
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_3DCoord", "True");
         }
         else
         {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_3DCoord", "False");
         }
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_position", display.Position);
         _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\pp_symbol", display.SymbolClause);
      }
   }
}
