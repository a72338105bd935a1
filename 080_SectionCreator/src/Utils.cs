/*
 * Turns the current map selection into SectionLine objects, each carrying its vertices and the
 * field values of its row, and builds series of parallel sections or stacked plans from a base
 * SectionCreatorEngine with generated names. ShowPreview draws envelopes and centre lines into the
 * temporary "_envelopePreviewOverlay" table, which CreatePreviewTable makes or reuses and
 * RemovePreviewTable deletes, and can collect the collars inside the envelopes. Both selection
 * readers reuse the object variable "_selObj" for one row at a time, so rows are handled strictly
 * in turn. Smaller helpers set engine defaults, replace invalid filename characters and run the
 * pen picker while keeping the current style.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Galrono;
using Galrono.Core.Geometry;
using Galrono.Drillholes.Core;
using Galrono.Drillholes.SectionCreator;

namespace SectionCreator
{
    internal static class Utils
    {
        /// <summary>
        /// Picks how GetGeneratedSectionName labels each generated section: Northing and Easting
        /// format the Y or X of the line's first vertex through a resource template, Alphabetic
        /// gives A, B, … then two letters, and Numeric gives 1, 2, ….
        /// </summary>
        public enum GeneratedSectionNamingMethod
        {
            Northing,
            Easting,
            Alphabetic,
            Numeric,
        }

        /// <summary>
        /// Plan counterpart for GetGeneratedPlanName: RL formats the plan's Z through a resource
        /// template, while Alphabetic and Numeric work as they do for sections.
        /// </summary>
        public enum GeneratedPlanNamingMethod
        {
            RL,
            Alphabetic,
            Numeric
        }

        #region SectionBuilder
        /// <summary>
        /// Reads every selected row, keeps polylines and regions that end up with at least two
        /// vertices after consecutive repeats are removed, and copies every field value of the row
        /// into the line's Attributes. Returns null, after an optional alert, when nothing is
        /// selected, but an empty array when rows exist and none qualify, so callers must handle
        /// both.
        /// </summary>
        internal static SectionLine[] GetSelectedLines(MIConnection mapInfo, bool showErrors)
        {
            int selectionCount = mapInfo.GetSelectionCount();

            if (selectionCount < 1)
            {
                if (showErrors)
                    SectionCreatorForm.Instance.AlertUser(Properties.Resources.ErrorNoLineSelected);

                return null;
            }

            string selTable = mapInfo.GetSelectionName();
            // Object variable that each row's geometry is loaded into; it is overwritten on every
            // pass of the loop.
            string selObj = "_selObj";

            double[] xArray, yArray;
            List<SectionLine> lineList = new List<SectionLine>();
            SectionLine line;

            // The coordinate system is taken from the selection table before any points are read.
            mapInfo.SetCoordSysTable(selTable);

            // Field names are fetched once; each kept line gets one attribute per field, read from
            // the current row.
            string[] fieldNames = mapInfo.GetTableFieldArray(selTable);
            for (int uu = 0; uu < selectionCount; uu++)
            {
                // Moves the current record so that LoadObject and GetTableFieldValue below both
                // refer to row uu.
                mapInfo.SetTableCurrentRec(selTable, uu);
                if (mapInfo.LoadObject(selObj, selTable))
                {
                    List<DPoint> sectionLine = new List<DPoint>();

                    ObjectType objType = mapInfo.GetObjectType(selObj);
                    // Points, text and other object types are skipped without any message.
                    if ((objType == ObjectType.PolyLine) || (objType == ObjectType.Region))
                    {
                        // Any exception while reading points is swallowed; the row then keeps
                        // whatever points were collected before it and is dropped if that is fewer
                        // than two.
                        try
                        {
                            mapInfo.GetObjectPoints(selObj, out xArray, out yArray);
                            for (int ii = 0; ii < xArray.Length; ii++)
                            {
                                // Skips a vertex equal to the one before it, so a repeated point
                                // does not make a zero-length segment; e.g. (0,0),(0,0),(10,5)
                                // becomes the two-point line (0,0),(10,5). Only consecutive
                                // repeats are removed.
                                if ((sectionLine.Count <= 0) || (sectionLine[sectionLine.Count - 1].X != xArray[ii] || sectionLine[sectionLine.Count - 1].Y != yArray[ii]))
                                    sectionLine.Add(new DPoint(xArray[ii], yArray[ii]));
                            }
                        }
                        catch { }

                        // Two-point lines and longer polylines are stored the same way; a single
                        // remaining point is discarded.
                        if (sectionLine.Count == 2)
                        {
                            line = new SectionLine(sectionLine.ToArray());
                            foreach (string name in fieldNames)
                            {
                                line.Attributes.Add(name, mapInfo.GetTableFieldValue(selTable, name));
                            }
                            lineList.Add(line);
                        }
                        else if (sectionLine.Count > 2)
                        {
                            line = new SectionLine(sectionLine.ToArray());
                            foreach (string name in fieldNames)
                            {
                                line.Attributes.Add(name, mapInfo.GetTableFieldValue(selTable, name));
                            }
                            lineList.Add(line);
                        }
                    }
                }
            }

            // Only a table of type Result is closed here; any other table type the selection names
            // is left open.
            if (mapInfo.GetTableType(selTable) == TableType.Result)
                mapInfo.CloseTable(selTable);

            return lineList.ToArray();
        }

        /// <summary>
        /// Draws a preview into the overlay table and optionally fills collars with the sorted,
        /// duplicate-free names of collars inside the section envelopes. Returns false when the
        /// project has neither collar table, when no map window can be found or opened, or when an
        /// engine fails to build its envelope; that last case returns before SaveTable, leaving the
        /// overlay partly filled. baseSectionEngine supplies project, plot type, hole selection and
        /// orientation; each engine in sectionEngines supplies one section's geometry.
        /// </summary>
        public static bool ShowPreview(MIConnection mapInfo, bool showEnvelope, bool showCenterLine,
            SectionCreatorEngine baseSectionEngine, IEnumerable<SectionCreatorEngine> sectionEngines,
            List<string> collars)
        {
            string collarTable;
            // Drillhole collars take precedence over costean collars; the chosen table decides
            // which map window receives the preview.
            if (baseSectionEngine.DrillholeProject.DrillholeCollarTable != null)
                collarTable = baseSectionEngine.DrillholeProject.DrillholeCollarTable.Name;
            else if (baseSectionEngine.DrillholeProject.CosteanCollarTable != null)
                collarTable = baseSectionEngine.DrillholeProject.CosteanCollarTable.Name;
            else
                return false;

            int winID = mapInfo.GetTableWindowID(collarTable);
            // No window shows the collar table, so a new map is opened with whichever of the
            // collar, costean and topography tables exist; the window is then looked up through
            // the first of them, which the checks above make a collar table.
            if (winID == 0)
            {
                List<string> tableNames = new List<string>();

                if (baseSectionEngine.DrillholeProject.DrillholeCollarTable != null)
                    tableNames.Add(baseSectionEngine.DrillholeProject.DrillholeCollarTable.Name);

                if (baseSectionEngine.DrillholeProject.CosteanCollarTable != null)
                    tableNames.Add(baseSectionEngine.DrillholeProject.CosteanCollarTable.Name);

                if (baseSectionEngine.DrillholeProject.TopographyTable != null)
                    tableNames.Add(baseSectionEngine.DrillholeProject.TopographyTable.Name);

                mapInfo.NewMapper(tableNames.ToArray());

                winID = mapInfo.GetTableWindowID(tableNames[0]);
                if (winID == 0)
                    return false;
            }

            // A reused overlay is cleared first, because clearExisting is true, so each call shows
            // only the current set of sections.
            string previewTable = CreatePreviewTable(mapInfo, "_envelopePreviewOverlay", winID, collarTable, true);
            mapInfo.SetCoordSysTable(previewTable);
            // Cleared up front, even if a later step fails, so callers never see names from an
            // earlier preview.
            if (collars != null)
                collars.Clear();

            // Only the Section plot type draws anything; for other plot types the empty overlay is
            // saved and true is returned.
            if (baseSectionEngine.PlotType == SectionCreatorEngine.PlotTypes.Section)
            {
                if (baseSectionEngine.HoleSelectionType == SectionCreatorEngine.HoleSelectionTypes.Envelope)
                {
                    string name;
                    string[] collarsWithin;

                    foreach (SectionCreatorEngine engine in sectionEngines)
                    {
                        // The envelope is built for every engine even when showEnvelope is false,
                        // because the collar query below needs it.
                        name = engine.CreateSectionEnvelopeObject(baseSectionEngine.DrillholeProject);
                        if (name == null)
                            return false;

                        if (showEnvelope)
                        {
                            mapInfo.InsertTableFieldValue(previewTable, "Obj", name);
                        }

                        if (collars != null)
                        {
                            collarsWithin = engine.CollarsWithinEnvelope(baseSectionEngine.DrillholeProject, name);
                            if (collarsWithin != null)
                            {
                                foreach (string s in collarsWithin)
                                {
                                    // Overlapping envelopes can report the same collar; the
                                    // Contains check keeps each name once.
                                    if (!collars.Contains(s))
                                        collars.Add(s);
                                }
                            }
                        }

                        if (showCenterLine)
                        {
                            name = engine.CreateSectionLineObject(baseSectionEngine.SectOrientationStr, false);
                            // A null name simply leaves that section without a centre line and
                            // does not end the preview.
                            if (name != null)
                            {
                                mapInfo.InsertTableFieldValue(previewTable, "Obj", name);
                            }
                        }
                    }
                }
                else if (baseSectionEngine.HoleSelectionType == SectionCreatorEngine.HoleSelectionTypes.Manual)
                {
                    if (showCenterLine)
                    {
                        foreach (SectionCreatorEngine engine in sectionEngines)
                        {
                            string name = engine.CreateSectionLineObject(baseSectionEngine.SectOrientationStr, false);
                            if (name != null)
                            {
                                mapInfo.InsertTableFieldValue(previewTable, "Obj", name);
                            }
                        }
                    }
                }
            }

            // Saved even when nothing was inserted.
            mapInfo.SaveTable(previewTable);

            if (collars != null)
                collars.Sort();

            return true;
        }

        /// <summary>
        /// Returns previewTableName whether or not CreateTable succeeded, so the result alone does
        /// not prove the table exists. An open table is optionally cleared and added to collarWinID
        /// if it is not already there; otherwise a new table file is created in the temp folder
        /// with a single character column "ID", given the collar table's coordinate system, added
        /// to the window and made non-selectable.
        /// </summary>
        public static string CreatePreviewTable(MIConnection mapInfo, string previewTableName, int collarWinID, string collarTableName, bool clearExisting)
        {
            if (mapInfo.GetTableOpen(previewTableName))
            {
                if (clearExisting)
                    mapInfo.ClearTable(previewTableName);

                // An open table may not be in this particular window, e.g. when ShowPreview has
                // just opened a new map.
                if (!mapInfo.IsTableInWindowID(previewTableName, collarWinID))
                    mapInfo.AddLayersToMapper(collarWinID, new string[] { previewTableName });
            }
            else
            {
                string projString;
                string collarCoordSys = mapInfo.GetTableCoordSys(collarTableName, out projString);

                // tab file will go into %TEMP%\<previewTableName>.tab
                string tabFile = Path.Combine(Path.GetTempPath(),
                    string.Format("{0}.tab", previewTableName));

                if (mapInfo.CreateTable(previewTableName, tabFile, new string[] { "ID" },
                                    new ColumnType[] { ColumnType.Char }, new string[] { "" }))
                {
                    // set map projection, add to window, and make non-selectable
                    mapInfo.CreateTableMap(previewTableName, collarCoordSys);
                    mapInfo.AddLayersToMapper(collarWinID, new string[] { previewTableName });
                    // Non-selectable, so selecting on the map cannot pick up preview objects,
                    // which would otherwise reach the selection readers.
                    mapInfo.SetMapperLayerSelectable(collarWinID, previewTableName, false);
                }
            }

            return previewTableName;
        }

        /// <summary>
        /// Resets the engine to a 100-long, 20-wide section at origin 0,0,0 with orientation 0, a
        /// 50-wide plan slab at elevation 0, scale 1000 and the Section plot type. DrillholeProject
        /// must already be set, because the surface line is switched on only when the project has a
        /// topography table.
        /// </summary>
        public static void SetDefaults(SectionCreatorEngine sectionEngine)
        {
            sectionEngine.AddResultToProject = true;
            sectionEngine.SectionOriginX = 0;
            sectionEngine.SectionOriginY = 0;
            sectionEngine.SectionOriginZ = 0;
            sectionEngine.SectionOrientation = 0;
            sectionEngine.SectionLength = 100;
            sectionEngine.SectionEnvelopeWidth = 20;
            sectionEngine.PreferedScale = 1000;
            sectionEngine.ShowEOHLabelAndTick = true;
            sectionEngine.IncludeIntersectionsAtDepth = false;
            sectionEngine.ClipToSectionEnvelope = true;
            sectionEngine.PlanCentralElevation = 0;
            sectionEngine.PlanElevationWidth = 50;
            sectionEngine.DesurveyAllDownholeTables = true;

            sectionEngine.PlotType = SectionCreatorEngine.PlotTypes.Section;

            if (sectionEngine.DrillholeProject.TopographyTable == null)
                sectionEngine.SurfaceLine = false;
            else
                sectionEngine.SurfaceLine = true;
        }

        /// <summary>
        /// Replaces every character from Path.GetInvalidFileNameChars with '_'. With
        /// allowDirSeperator the backslash is kept so a relative path survives; on Windows
        /// "Plans\North:1" becomes "Plans\North_1". All other characters are left unchanged.
        /// </summary>
        public static string FixFilename(string filename, bool allowDirSeperator)
        {
            List<char> invalidChars = new List<char>();
            string fixedFilename = filename;

            invalidChars.AddRange(Path.GetInvalidFileNameChars());

            if (allowDirSeperator)
                invalidChars.Remove('\\');

            foreach (char invalidChar in invalidChars)
                fixedFilename = fixedFilename.Replace(invalidChar, '_');

            return fixedFilename;
        }

        /// <summary>
        /// Returns numberToCreate lines: index 0 is a copy of the base section polyline, and index
        /// ii is that copy shifted ii × spacing along directionDeg, measured from the Y axis since
        /// sin feeds X and cos feeds Y. Each line carries only its generated name under
        /// NAME_TEMPLATE_FIELD. For numberToCreate of 1 or less, only the base copy is returned.
        /// </summary>
        internal static SectionLine[] GenerateMultipleSections(SectionCreatorEngine baseSectionEngine, int numberToCreate, double spacing, double directionDeg, GeneratedSectionNamingMethod namingMethod)
        {
            List<SectionLine> lines = new List<SectionLine>();
            SectionLine line;
            string name;

            // Multiplying by π/180 turns degrees into radians. E.g. 90° with spacing 50 gives
            // deltaX 50 and deltaY about 0, so sections step along X; 0° steps them along Y.
            double d = directionDeg * 0.017453292519943295;
            double deltaX = spacing * Math.Sin(d);
            double deltaY = spacing * Math.Cos(d);

            bool useShortNames = false;

            // The base line gets a copy too, so later edits to any returned line never touch the
            // engine's polyline.
            line = new SectionLine();
            line.Line = DeepArrayCopy(baseSectionEngine.SectionPolyline);
            name = GetGeneratedSectionName(baseSectionEngine, 0, line, namingMethod, useShortNames);
            line.Attributes.Add(SectionCreatorEngine.NAME_TEMPLATE_FIELD, name);
            lines.Add(line);


            for (int ii = 1; ii < numberToCreate; ii++)
            {
                line = new SectionLine();
                line.Line = DeepArrayCopy(baseSectionEngine.SectionPolyline);

                // Every vertex moves by the same offset, so each section keeps its shape and
                // orientation; e.g. the third line (ii = 2) with deltaX 50 sits 100 further along
                // X.
                for (int jj = 0; jj < line.Line.Length; jj++)
                {
                    line.Line[jj].X += ii * deltaX;
                    line.Line[jj].Y += ii * deltaY;
                }

                name = GetGeneratedSectionName(baseSectionEngine, ii, line, namingMethod, useShortNames);
                line.Attributes.Add(SectionCreatorEngine.NAME_TEMPLATE_FIELD, name);
                lines.Add(line);
            }

            return lines.ToArray();
        }

        /// <summary>
        /// Copies the coordinates into new DPoint objects instead of copying references, so
        /// shifting the copy in place cannot move the source points. A null array gives null.
        /// </summary>
        private static DPoint[] DeepArrayCopy(IPoint2D[] array)
        {
            if (array == null)
                return null;

            DPoint[] copy = new DPoint[array.Length];

            for (int ii = 0; ii < array.Length; ii++)
                copy[ii] = new DPoint(array[ii].X, array[ii].Y);

            return copy;
        }

        /// <summary>
        /// Builds "&lt;engine name&gt;_&lt;suffix&gt;", or just the suffix when the engine name is
        /// null or empty. E.g. name "S" with Numeric and lineNumber 0 gives "S_1".
        /// </summary>
        private static string GetGeneratedSectionName(SectionCreatorEngine baseSectionEngine, int lineNumber, SectionLine line, GeneratedSectionNamingMethod namingMethod, bool useShortNames)
        {
            string name = baseSectionEngine.Name;
            string lineName = string.Empty;
            int startingPoint;

            switch (namingMethod)
            {
                case GeneratedSectionNamingMethod.Northing:

                    // The label depends only on the first vertex's Y.
                    lineName = string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.LabelLineByNorthingTemplate_0,
                        line.Line[0].Y);

                    if (useShortNames)
                    {
                        startingPoint = lineName.Length - 6;

                        if (startingPoint < 1)
                            startingPoint = 1;

                        lineName = lineName.Substring(startingPoint, 6);
                        name = string.Empty;
                    }

                    break;

                case GeneratedSectionNamingMethod.Easting:
                    lineName = string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.LabelLineByEastingTemplate_0,
                        line.Line[0].X);

                    if (useShortNames)
                    {
                        startingPoint = lineName.Length - 6;

                        if (startingPoint < 1)
                            startingPoint = 1;

                        lineName = lineName.Substring(startingPoint, 6);
                        name = string.Empty;
                    }

                    break;

                case GeneratedSectionNamingMethod.Alphabetic:

                    // Indexes 0 to 25 give a single letter A to Z. From 26 on, the first letter
                    // comes from lineNumber / 26 and the second from the remainder: 26 gives "AA",
                    // 27 gives "AB" and 701 gives "ZZ".
                    if (lineNumber < 26)
                    {
                        lineName = string.Format("{0}", (char)((int)'A' + lineNumber % 26));
                    }
                    else
                    {
                        int trunc = lineNumber / 26;
                        lineName = string.Format("{0}", (char)((int)'A' + ((trunc - 1) % 26)));

                        lineNumber -= trunc * 26;
                        lineName = string.Format("{0}{1}", lineName, (char)((int)'A' + lineNumber % 26));
                    }

                    break;

                case GeneratedSectionNamingMethod.Numeric:

                    // One-based, so the first generated section is "1".
                    lineName = string.Format("{0}", lineNumber + 1);
                    break;
            }

            if (string.IsNullOrEmpty(name))
                return lineName;

            return string.Format("{0}_{1}", name, lineName);
        }

        /// <summary>
        /// Returns numberToCreate copies of the base polyline that differ only in Z:
        /// PlanCentralElevation for index 0, then that elevation plus ii × direction × spacing.
        /// E.g. elevation 100, spacing 20 and direction -1 give Z values of 100, 80 and 60. Each
        /// copy carries its generated name under NAME_TEMPLATE_FIELD.
        /// </summary>
        internal static SectionLine[] GenerateMultiplePlans(SectionCreatorEngine baseSectionEngine, int numberToCreate,
                                                           double spacing, double direction,
                                                           GeneratedPlanNamingMethod namingMethod)
        {
            List<SectionLine> lines = new List<SectionLine>();
            SectionLine line;
            string name;
            double totalDeltaDepth;

            totalDeltaDepth = direction * spacing;

            bool useShortNames = false;
            line = new SectionLine();
            line.Line = DeepArrayCopy(baseSectionEngine.SectionPolyline);
            line.Z = baseSectionEngine.PlanCentralElevation;
            name = GetGeneratedPlanName(baseSectionEngine, 0, line, namingMethod, useShortNames);
            line.Attributes.Add(SectionCreatorEngine.NAME_TEMPLATE_FIELD, name);
            lines.Add(line);

            for (int ii = 1; ii < numberToCreate; ii++)
            {
                line = new SectionLine();
                line.Line = DeepArrayCopy(baseSectionEngine.SectionPolyline);
                line.Z = baseSectionEngine.PlanCentralElevation + ii * totalDeltaDepth;
                name = GetGeneratedPlanName(baseSectionEngine, ii, line, namingMethod, useShortNames);
                line.Attributes.Add(SectionCreatorEngine.NAME_TEMPLATE_FIELD, name);
                lines.Add(line);
            }

            return lines.ToArray();

        }

        /// <summary>
        /// Same naming scheme as GetGeneratedSectionName, but the RL label formats line.Z, so it
        /// changes from plan to plan whenever spacing and direction are non-zero.
        /// </summary>
        private static string GetGeneratedPlanName(SectionCreatorEngine baseSectionEngine, int lineNumber, SectionLine line, GeneratedPlanNamingMethod namingMethod, bool useShortNames)
        {
            string name = baseSectionEngine.Name;
            string lineName = string.Empty;
            int startingPoint;

            switch (namingMethod)
            {
                case GeneratedPlanNamingMethod.RL:

                    lineName = string.Format(Properties.Resources.LabelPlanByRLTemplate_0,
                        line.Z);

                    if (useShortNames)
                    {
                        startingPoint = lineName.Length - 5;

                        if (startingPoint < 2)
                            startingPoint = 2;

                        lineName = lineName.Substring(startingPoint, 5);
                        name = string.Empty;
                    }

                    break;

                case GeneratedPlanNamingMethod.Alphabetic:

                    if (lineNumber < 26)
                    {
                        lineName = string.Format("{0}", (char)((int)'A' + lineNumber % 26));
                    }
                    else
                    {
                        int trunc = lineNumber / 26;
                        // Same two-letter scheme as for sections: 26 gives "AA" and 51 gives "AZ".
                        lineName = string.Format("{0}", (char)((int)'A' + (trunc - 1) % 26));
                        lineNumber -= trunc * 26;
                        lineName = string.Format("{0}{1}", lineName, (char)((int)'A' + lineNumber % 26));
                    }

                    break;

                case GeneratedPlanNamingMethod.Numeric:

                    lineName = string.Format("{0}", lineNumber + 1);
                    break;
            }

            if (string.IsNullOrEmpty(name))
                return lineName;

            return string.Format("{0}_{1}", name, lineName);
        }

        /// <summary>
        /// Uses the same fixed name that ShowPreview passes to CreatePreviewTable, so the two must
        /// stay in step. Does nothing when the table is not open.
        /// </summary>
        internal static void RemovePreviewTable(MIConnection mapInfo)
        {
            if (mapInfo.GetTableOpen("_envelopePreviewOverlay"))
                mapInfo.DeleteTable("_envelopePreviewOverlay");
        }


        #endregion

        /// <summary>
        /// Opens the pen picker preset to strPen when one is given, and returns the pen the user
        /// ends up with as a string. Afterwards it restores the style that was current before the
        /// call.
        /// </summary>
        internal static string PopupPenDialog(string strPen)
        {
            MIConnection mi = MIConnection.Instance;

            string curPen = mi.EvalRaw("CurrentPen()");
            if ((strPen != null) && (strPen.Length > 0))
            {
                // Setting the style first makes the dialog open on strPen instead of whatever pen
                // was current.
                string cmd = string.Format("Set Style {0}", strPen);
                mi.DoRaw(cmd);
            }

            mi.RunMenuCommand(MenuCommand.FormatPickPen);
            mi.SetMapInfoFront();
            // Switches back to the selector tool after the dialog closes.
            mi.RunMenuCommand(MenuCommand.ToolSelector);

            // Read before the restore below; otherwise the saved earlier pen would be returned.
            string result = mi.EvalRaw("CurrentPen()");
            string cmdBuff = string.Format("Set Style {0}", curPen);
            mi.DoRaw(cmdBuff);

            return result;
        }


        /// <summary>
        /// Like GetSelectedLines, but keeps only rows with a non-empty "SectionName" field and
        /// closes the selection table whatever its type. Returns null when nothing is selected.
        /// </summary>
        internal static SectionLine[] GetTableSelectedLines(MIConnection mapInfo, bool showErrors)
        {
            int selectionCount = mapInfo.GetSelectionCount();
            if (selectionCount < 1)
            {
                if (showErrors)
                    SectionCreatorForm.Instance.AlertUser(Properties.Resources.ErrorNoLineSelected);

                return null;
            }

            string selTable = mapInfo.GetSelectionName();
            List<SectionLine> lines = GetTableSelectedLines(mapInfo, selTable, selectionCount);
            mapInfo.CloseTable(selTable);

            return lines.ToArray();
        }


        /// <summary>
        /// Reads rows 0 to selectionCount − 1 of selTable and leaves the table open for the caller
        /// to close. Point handling matches GetSelectedLines: consecutive duplicate vertices are
        /// dropped, read errors are swallowed, and rows with fewer than two points are skipped.
        /// </summary>
        internal static List<SectionLine> GetTableSelectedLines(MIConnection mapInfo, string selTable,
            int selectionCount)
        {
            string selObj = "_selObj";

            double[] xArray, yArray;
            List<SectionLine> lineList = new List<SectionLine>();
            SectionLine line;

            mapInfo.SetCoordSysTable(selTable);

            string[] fieldNames = mapInfo.GetTableFieldArray(selTable);
            for (int uu = 0; uu < selectionCount; uu++)
            {
                mapInfo.SetTableCurrentRec(selTable, uu);
                // Rows without a section name are skipped before their geometry is loaded.
                if (string.IsNullOrEmpty(mapInfo.GetTableFieldValue(selTable, "SectionName")))
                    continue;

                if (mapInfo.LoadObject(selObj, selTable))
                {
                    List<DPoint> sectionLine = new List<DPoint>();

                    ObjectType objType = mapInfo.GetObjectType(selObj);
                    if ((objType == ObjectType.PolyLine) || (objType == ObjectType.Region))
                    {
                        try
                        {
                            mapInfo.GetObjectPoints(selObj, out xArray, out yArray);
                            for (int ii = 0; ii < xArray.Length; ii++)
                            {
                                if ((sectionLine.Count <= 0) || (sectionLine[sectionLine.Count - 1].X != xArray[ii] || sectionLine[sectionLine.Count - 1].Y != yArray[ii]))
                                    sectionLine.Add(new DPoint(xArray[ii], yArray[ii]));
                            }
                        }
                        catch { }

                        if (sectionLine.Count == 2)
                        {
                            line = new SectionLine(sectionLine.ToArray());
                            foreach (string name in fieldNames)
                            {
                                line.Attributes.Add(name, mapInfo.GetTableFieldValue(selTable, name));
                            }
                            lineList.Add(line);
                        }
                        else if (sectionLine.Count > 2)
                        {
                            line = new SectionLine(sectionLine.ToArray());
                            foreach (string name in fieldNames)
                            {
                                line.Attributes.Add(name, mapInfo.GetTableFieldValue(selTable, name));
                            }
                            lineList.Add(line);
                        }
                    }
                }
            }

            return lineList;
        }

    }
}
