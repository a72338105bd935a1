/*
 * Writes ADO.NET DataTable contents out as MapInfo tab files or as delimited text. The tab writers
 * read the coordinate system, bounds and source file name from the table's ExtendedProperties
 * (CoordSys, MinX, MinY, MaxX, MaxY, OrigFile). They create the new file through the MiTab handle
 * API and add and commit one field per column before any feature is written. Each new feature
 * copies a source feature found by position and gets its fields as strings converted from the row.
 * SaveDataTableAs is the main route: it reads the source file directly, or a temporary native copy
 * of it, and falls back to SaveDataTableBasedOnMapInfoAs when no handle can be opened. Instance
 * methods share the MIProConnection, and some of them change its global CoordSys, which later
 * calls on that connection see.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Globalization;
using Galrono.Core.Geometry;

namespace Galrono.Core.MIController
{
  /// <summary>
  /// Encapsulates the functionality to save a data table to a tab file.
  /// </summary>
  public class MIDataTableWriter
  {
    /// <summary>
    /// Keeps the connection for the instance methods; the static writers SaveDataRowsAs and
    /// SaveDataTableAsDelimited need no instance.
    /// </summary>
    public MIDataTableWriter(MIProConnection connection)
    {
      _connection = connection;
    }

    /// <summary>
    /// Create a new tab file with column for each column in the given datatable.
    /// </summary>
    /// <param name="dataRows"></param>
    /// <param name="newTablePath"></param>
    /// <returns>True on Success</returns>
    public static bool SaveDataRowsAs(DataRow[] dataRows, string newTablePath)
    {
      bool retVal = false;

      // The schema, CoordSys and OrigFile all come from the first row's table, so every row is
      // expected to belong to that same table; an empty array throws IndexOutOfRangeException
      // here.
      DataTable dataTable = dataRows[0].Table;

      IntPtr hTab = IntPtr.Zero;
      IntPtr hOrigTab = IntPtr.Zero;
      // Set only when a CoordSys property exists, and it also decides whether the OrigFile source
      // is opened, so without a coordinate system no row gets copied geometry.
      bool bHasTableInfo = false;


      if (dataTable.ExtendedProperties.ContainsKey("CoordSys"))
      {
        var CSys = dataTable.ExtendedProperties["CoordSys"] as MICoordSys;
        double dfXMin = 0.0, dfYMin = 0.0, dfXMax = 0.0, dfYMax = 0.0;

        // A missing bound key leaves that value at 0.0; a present key must hold a boxed double or
        // the cast throws.
        if (dataTable.ExtendedProperties.ContainsKey("MinX"))
          dfXMin = (double)dataTable.ExtendedProperties["MinX"];
        if (dataTable.ExtendedProperties.ContainsKey("MinY"))
          dfYMin = (double)dataTable.ExtendedProperties["MinY"];
        if (dataTable.ExtendedProperties.ContainsKey("MaxX"))
          dfXMax = (double)dataTable.ExtendedProperties["MaxX"];
        if (dataTable.ExtendedProperties.ContainsKey("MaxY"))
          dfYMax = (double)dataTable.ExtendedProperties["MaxY"];

        var csys = CSys.ToString();
        int bndsIdx = csys.IndexOf("Bounds", StringComparison.OrdinalIgnoreCase);
        // The Bounds clause is cut off together with the one character before it, e.g. "X Y Bounds
        // (0, 0) (10, 10)" becomes "X Y". A clause at index 0 stays because the test is > 0.
        if (bndsIdx > 0)
        {
          csys = csys.Substring(0, bndsIdx - 1);
        }

        // Bounds go to the create call as separate arguments, in the order YMax, YMin, XMax, XMin
        // as written at this call.
        hTab = MiTab.mitab_mfal_c_create(newTablePath, "tab",
                                         csys,
                                         dfYMax, dfYMin, dfXMax, dfXMin);

        bHasTableInfo = true;
      }
      else
      {
        // Without a coordinate system the file is created with no CoordSys string and all-zero
        // bounds.
        hTab = MiTab.mitab_mfal_c_create(newTablePath, "tab", null,
                                   0.0, 0.0, 0.0, 0.0);
        bHasTableInfo = false;
      }

      // Nothing else has been opened yet, so returning here needs no cleanup.
      if (hTab == IntPtr.Zero)
      {
        return false;
      }

      // From here retVal stays true unless a feature cannot be created or written.
      retVal = true;

      // The fields are committed here before features are created, as in SaveDataTableRows.
      var miTypes = AddColumnsToTableNoLengthCheck(dataTable, hTab);

      MiTab.mitab_mfal_c_commit_fields(hTab);

      // If we have metadata about the original table, copy it to the new table.
      if (bHasTableInfo && dataTable.ExtendedProperties.ContainsKey("OrigFile"))
      {
        var sOrigFile = (string)dataTable.ExtendedProperties["OrigFile"];
        // The source handle is IntPtr.Zero if opening fails, and the loop below then treats every
        // row as having no source feature.
        hOrigTab = MiTab.mitab_mfal_c_open(sOrigFile);
      }

      IntPtr hNewFeature, hOrigFeature;

      // Each row takes the source feature at its own place in the table.
      var origFeatureIds = new List<int>();
      // Walks next_feature_id from -1 until it returns a negative id, so list position n holds the
      // n-th feature in file order.
      if (hOrigTab != IntPtr.Zero)
        for (int id = MiTab.mitab_mfal_c_next_feature_id(hOrigTab, -1); id >= 0; id = MiTab.mitab_mfal_c_next_feature_id(hOrigTab, id))
          origFeatureIds.Add(id);

      foreach (var currRow in dataRows)
      {
        // The row's position in its DataTable picks the source feature: table row 3 takes
        // origFeatureIds[3] even when it is the first row passed. Rows not found in the table
        // (IndexOf gives -1) or beyond the source's feature count get a new type 0 feature with
        // nothing copied.
        int rowIndex = dataTable.Rows.IndexOf(currRow);
        int nOrigFeatureId = rowIndex >= 0 && rowIndex < origFeatureIds.Count ? origFeatureIds[rowIndex] : -1;
        if (nOrigFeatureId >= 0)
        {
          // The source feature is read, its type is used to create the new feature, its content is
          // copied with MiTab2.CopyFeature, and it is destroyed at once since only the copy is
          // kept.
          hOrigFeature = MiTab.mitab_mfal_c_read_feature(hOrigTab, nOrigFeatureId);
          hNewFeature = MiTab.mitab_mfal_c_create_feature(hTab, (int)MiTab.mitab_mfal_c_get_type(hOrigFeature));
          MiTab2.CopyFeature(hOrigFeature, hNewFeature);
          MiTab.mitab_mfal_c_destroy_feature(hOrigFeature);
        }
        else
        {
          hNewFeature = MiTab.mitab_mfal_c_create_feature(hTab, 0);
        }

        // A failed creation ends the loop with false; rows already written stay in the file, which
        // is still closed below.
        if (hNewFeature == IntPtr.Zero)
        {
          retVal = false;
          break;
        }

        SetFeatureFieldValues(hNewFeature, miTypes, currRow);

        // Save it to the new file.
        if (MiTab.mitab_mfal_c_write_feature(hTab, hNewFeature) == IntPtr.Zero)
        {
          // A zero result from write_feature means failure; the feature is destroyed here because
          // the break skips the destroy call below.
          MiTab.mitab_mfal_c_destroy_feature(hNewFeature);
          retVal = false;
          break;
        }

        MiTab.mitab_mfal_c_destroy_feature(hNewFeature);
      }

      // Close the MITABFILE+
      if (hOrigTab != IntPtr.Zero)
        MiTab.mitab_mfal_c_close(hOrigTab);
      // The new file is closed on both the success and the failure paths once it was created.
      MiTab.mitab_mfal_c_close(hTab);

      return retVal;
    }

    /// <summary>
    /// Writes the values in the datatable to a delimited text file
    /// </summary>
    /// <param name="table"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static bool SaveDataTableAsDelimited(DataTable table, string fileName, string delimiter, IProgressCallback progress)
    {

      // retVal becomes true only after every row is written; an exception from the writer
      // propagates instead of returning false.
      bool retVal = false;
      int progressRows = 1;
      if (progress != null)
      {
        progress.Begin(0, table.Rows.Count);
        // Progress is reported about fifty times: 1000 rows step every 20 rows, and any table
        // under 50 rows is clamped to a step on every row.
        progressRows = table.Rows.Count / 50;
        if (progressRows < 1)
          progressRows = 1;
      }

      int colCount = table.Columns.Count;
      using (StreamWriter sw = GalronoUtilities.CreateText(fileName))
      {
        int numWritten = 0;

        // Per-column flags are decided once from each DataType so the row loop does not test types
        // again.
        bool[] needQuotes = new bool[colCount];
        bool[] needColor = new bool[colCount];

        for (int i = 0; i < colCount; i++)
        {
          // Strings and other reference types are quoted, primitive types such as int, double or
          // bool are not, and the remaining value types such as DateTime or decimal are quoted.
          if (table.Columns[i].DataType == typeof(String))
            needQuotes[i] = true;
          else if (table.Columns[i].DataType.IsClass)
            needQuotes[i] = true;
          else if (table.Columns[i].DataType.IsPrimitive)
            needQuotes[i] = false;
          else
            needQuotes[i] = true;

          // The row loop tests the Color flag before quoting, so a Color is written as an unquoted
          // ARGB integer, e.g. opaque red as -65536.
          if (table.Columns[i].DataType == typeof(System.Drawing.Color))
            needColor[i] = true;
          else
            needColor[i] = false;

          // Header cells are always quoted with the column's string form, and quotes inside a
          // header are not doubled as they are in values.
          sw.Write(String.Format(CultureInfo.InvariantCulture, "\"{0}\"", table.Columns[i]));

          // The delimiter goes between cells only, never after the last one, in both the header
          // and the rows.
          if (i < colCount - 1)
            sw.Write(delimiter);
        }
        sw.Write(sw.NewLine);

        for (int rowCnt = 0; rowCnt < table.Rows.Count; rowCnt++)
        {
          DataRow currRow = table.Rows[rowCnt];
          for (int i = 0; i < colCount; i++)
          {
            // A DBNull writes nothing, leaving an empty cell, e.g. a,,c for a null middle column
            // with a comma delimiter.
            if (!Convert.IsDBNull(currRow[i]))
            {
              // Quoted values double embedded quotes, so He said "hi" becomes "He said ""hi""";
              // all values use invariant culture, so 1.5 keeps its dot.
              if (needColor[i])
                sw.Write(String.Format(CultureInfo.InvariantCulture, "{0}", ((System.Drawing.Color)currRow[i]).ToArgb()));
              else if (needQuotes[i])
                sw.Write(String.Format(CultureInfo.InvariantCulture, "\"{0}\"", currRow[i].ToString().Replace("\"", "\"\"")));
              else
                sw.Write(String.Format(CultureInfo.InvariantCulture, "{0}", currRow[i]));
            }

            if (i < colCount - 1)
              sw.Write(delimiter);
          }
          sw.Write(sw.NewLine);

          ++numWritten;
          // numWritten counts the row just written, so with a step of 20 the callback gets 20, 40,
          // 60; a final partial step such as row 45 is not reported before End.
          if (progress != null && numWritten % progressRows == 0)
            progress.StepTo(numWritten);
        }

        sw.Close();
        retVal = true;
      }

      if (progress != null)
        progress.End();

      return retVal;
    }

    /// <summary>
    /// This will go save the table. It's useful in the case the table is not directly tied to an open table.
    /// </summary>
    /// <param name="table"></param>
    /// <returns></returns>
    public bool SaveTable(DataTable table)
    {
      // This overload saves only native tab files and reports no progress.
      return SaveTable(table, false);
    }

    /// <summary>
    /// Saves a data table to a file.
    /// </summary>
    /// <param name="table"></param>
    /// <param name="saveEvenNonnative"></param>
    /// <returns></returns>
    public bool SaveTable(DataTable table, bool saveEvenNonnative)
    {
      return SaveTable(table, saveEvenNonnative, null);
    }

    /// <summary>
    /// Saves a data table to a file.
    /// </summary>
    /// <param name="table"></param>
    /// <param name="saveEvenNonnative"></param>
    /// <returns></returns>
    public bool SaveTable(DataTable table, bool saveEvenNonnative, IProgressCallback progressCallback)
    {
      // Open the file corresponding to our table name
      MITable miTable = new MITable(_connection, table.TableName);

      // The DataTable's TableName must name a table open on the connection; otherwise nothing is
      // saved.
      if (!miTable.IsOpen)
      {
        return false;
      }

      // The path is both source and destination: when the DataTable's OrigFile equals it (ignoring
      // case), SaveDataTableAs first copies the source to a temporary file instead of reading the
      // file it overwrites.
      string path = miTable.TabFilePathName;
      if (string.IsNullOrEmpty(path))
        return false;

      // The native check is made on the file; with saveEvenNonnative false a non-native file makes
      // the save return false without touching it.
      MITabFile miTabFile = new MITabFile(_connection, path);

      if (!saveEvenNonnative && !miTabFile.IsNativeTable())
        return false;

      // Save the metadata and close the table
      Hashtable metadata = miTable.GetAllMetadata();
      // Metadata is read while the table is still open, then the table is closed before
      // SaveDataTableAs rewrites the file at the same path.
      miTable.Close();

      // Use Save as
      bool bRetVal = SaveDataTableAs(table, path, progressCallback);

      // Apply metadata
      if (bRetVal)
      {
        // After a successful save the file is reopened under the same table name and the saved
        // metadata applied again; after a failure the table stays closed.
        miTable = miTabFile.OpenTableAs(table.TableName);
        miTable.SetMetadata(metadata, "", false);
      }

      // Return result
      return bRetVal;
    }

    /// <summary>
    /// This saves only the fields of data that are specified to a MITable
    /// </summary>
    /// <param name="dataTable"></param>
    /// <param name="fieldNames"></param>
    /// <param name="progressCallback"></param>
    /// <returns></returns>
    public bool SaveDataTableField(DataTable dataTable, string[] fieldNames, IProgressCallback progressCallback)
    {
      // Assume the save table name is a tabfile
      bool success = true;

      // Open the original file and save all of the fields listed in fieldnames
      string origFile = (string)dataTable.ExtendedProperties["OrigFile"];
      // The source file must already be open on the connection; it is not opened here, and a null
      // open table returns false before any change.
      MITabFile tabFile = new MITabFile(_connection, origFile);
      MITable origTable = tabFile.GetOpenTable();
      if (origTable == null)
        return false;

      // Create a column of MIColumns to allow faster assembling of rows
      object[] fieldValues = new object[fieldNames.Length];

      if (progressCallback != null)
      {
        progressCallback.Begin(0, dataTable.Rows.Count);
        progressCallback.SetText("Saving " + origFile);
      }


      // Columns are looked up by name once, so fieldNames must hold names that exist in both the
      // DataTable and the MapInfo table.
      int colCount = fieldNames.Length;
      MIColumn[] columns = new MIColumn[colCount];
      for (int i = 0; i < colCount; i++)
      {
        columns[i] = origTable.Columns[fieldNames[i]];
      }


      success = true;

      // Rows are matched by position: the i-th DataTable row overwrites the i-th row of the open
      // table as its cursor advances in step, so both must be in the same order.
      origTable.Rows.MoveFirst();
      foreach (DataRow dataRow in dataTable.Rows)
      {
        if (progressCallback != null)
        {
          if (progressCallback.IsAborting)
          {
            success = false;
            break;
          }
          progressCallback.Increment(1);
        }

        // Assemble the values into the list
        for (int j = 0; j < fieldNames.Length; j++)
          fieldValues[j] = dataRow[fieldNames[j]];

        // fieldValues is reused for every row and handed to SetValues in the same order as
        // columns.
        success = origTable.Rows.CurrentRow.SetValues(columns, fieldValues);
        // A failed update stops the loop, and the false result then skips the Save below.
        if (!success)
          break;

        // Move to the next row
        origTable.Rows.MoveNext();
      }

      if (progressCallback != null)
      {
        progressCallback.End();
      }

      // Commit changes
      if (success)
      {
        // Changes are committed only when every row succeeded and no abort occurred.
        success = origTable.Save();
      }

      return success;
    }

    /// <summary>
    /// Saves the data table to a new tab file.
    /// </summary>
    /// <param name="dataTable"></param>
    /// <param name="newTablePath"></param>
    /// <returns>True on Success</returns>
    public bool SaveDataTableAs(DataTable dataTable, string newTablePath)
    {
      // Same save with no progress reporting.
      return SaveDataTableAs(dataTable, newTablePath, null);
    }

    /// <summary>
    /// Saves the data table to a new tab file through the MapInfo connection.
    /// </summary>
    /// <param name="dataTable"></param>
    /// <param name="newTablePath"></param>
    /// <returns>True on Success</returns>
    public bool SaveDataTableAs1(DataTable dataTable, string newTablePath, IProgressCallback progressCallback)
    {
      // Assume the save table name is a tabfile
      bool success = true;

      // Create the columns
      int columnCount = dataTable.Columns.Count;

      // Names, MapInfo types and sizes are built as parallel arrays indexed by column position.
      var fieldNames = new string[columnCount];
      string[] fieldSizes = new string[columnCount];

      // Fixed working name for the created table; a table already open under this name is closed
      // before creation.
      string tableName = "_NewLeveledTable";

      ColumnType[] columnTypes = new ColumnType[columnCount];

      int currentColumn = 0;
      foreach (DataColumn column in dataTable.Columns)
      {
        fieldNames[currentColumn] = column.ColumnName;
        columnTypes[currentColumn] = MIColumnUtility.GetColumnType(column);

        // Character columns pass their MaxLength as text, e.g. "50"; other types pass an empty
        // size.
        if (columnTypes[currentColumn] == ColumnType.Character)
          fieldSizes[currentColumn] = column.MaxLength.ToString(CultureInfo.InvariantCulture);
        else
          fieldSizes[currentColumn] = "";
        currentColumn++;
      }

      MITable createdTable = new MITable(_connection, tableName);
      {
        try
        {
          if (createdTable.IsOpen)
            createdTable.Close();
          // The instance returned by CreateTable replaces the one built above, which serves only
          // to close an open table of the same name.
          createdTable = _connection.CreateTable(tableName, newTablePath, fieldNames, columnTypes, fieldSizes);

          MITable origTable = null;
          // The source table is opened only when OrigFile names an existing file; otherwise rows
          // are added without objects.
          if (dataTable.ExtendedProperties.ContainsKey("OrigFile"))
          {
            string origFile = (string)dataTable.ExtendedProperties["OrigFile"];
            if (File.Exists(origFile))
            {
              MITabFile origTabFile = new MITabFile(_connection, origFile);
              origTable = origTabFile.OpenTable();
            }
          }

          // Gives the new table a map when the DataTable has a CoordSys; CreateMapForTable
          // explains how bounds are added.
          CreateMapForTable(dataTable, createdTable);

          // The created table's columns are captured once and passed with each row's ItemArray, so
          // their order must match the DataTable's.
          MIColumn[] columns = new MIColumn[createdTable.Columns.Count];
          createdTable.Columns.CopyTo(columns, 0);

          if (createdTable != null)
          {
            if (progressCallback != null)
            {
              progressCallback.Begin(0, dataTable.Rows.Count);
              progressCallback.SetText("Saving " + newTablePath);
            }
            // Rows are paired with source rows by position: the source cursor starts at its first
            // row, moves one step per DataRow, and each row is added with the source's current
            // object.
            if (origTable != null && origTable.IsMappable)
            {
              // Need to temporarily switch the global coordsys for this to work. 
              MICoordSys origCoordSys = _connection.CoordSys;
              // The connection CoordSys is switched to the new table's for the adds and set back
              // after the loop.
              _connection.SetCoordSysTable(createdTable);

              MIRowCollection origRows = origTable.Rows;
              origRows.MoveFirst();
              foreach (DataRow dataRow in dataTable.Rows)
              {
                if (progressCallback != null)
                {
                  if (progressCallback.IsAborting)
                  {
                    success = false;
                    break;
                  }
                  progressCallback.Increment(1);
                }

                success = createdTable.Rows.Add(columns, dataRow.ItemArray, origTable.Rows.CurrentObject);
                if (!success)
                  break;

                // Move to the next row
                origRows.MoveNext();

              }

              // Reset the coordsys to the original coordsys
              _connection.CoordSys = origCoordSys;
            }
            else
            {
              // Without a mappable source only attribute values are added.
              foreach (DataRow dataRow in dataTable.Rows)
              {
                if (progressCallback != null)
                {
                  if (progressCallback.IsAborting)
                  {
                    success = false;
                    break;
                  }
                  progressCallback.Increment(1);
                }

                success = createdTable.Rows.Add(columns, dataRow.ItemArray);
                if (!success)
                  break;
              }
            }
            if (progressCallback != null)
            {
              progressCallback.End();
            }
          }

          // Commit changes
          if (success)
            success = createdTable.Save();
        }
        finally
        {
          // The created table is closed whether the save succeeded, failed or threw.
          if (createdTable != null)
            createdTable.Close();
        }
      }

      return success;
    }

    /// <summary>
    /// Gives mitable a map when the DataTable has a CoordSys property and does nothing otherwise.
    /// Unlike the direct writers it keeps an existing Bounds clause and adds one when missing: with
    /// MinX 0, MinY 0, MaxX 100, MaxY 50 the string becomes csys + " Bounds(0,0)(100,50)". Bounds
    /// are added only when both ranges are non-empty, so missing or all-zero bounds leave the
    /// string unchanged.
    /// </summary>
    private static void CreateMapForTable(DataTable dataTable, MITable mitable)
    {
      if (dataTable.ExtendedProperties.ContainsKey("CoordSys"))
      {
        var CSys = dataTable.ExtendedProperties["CoordSys"] as MICoordSys;
        double dfXMin = 0.0, dfYMin = 0.0, dfXMax = 0.0, dfYMax = 0.0;

        if (dataTable.ExtendedProperties.ContainsKey("MinX"))
          dfXMin = (double)dataTable.ExtendedProperties["MinX"];
        if (dataTable.ExtendedProperties.ContainsKey("MinY"))
          dfYMin = (double)dataTable.ExtendedProperties["MinY"];
        if (dataTable.ExtendedProperties.ContainsKey("MaxX"))
          dfXMax = (double)dataTable.ExtendedProperties["MaxX"];
        if (dataTable.ExtendedProperties.ContainsKey("MaxY"))
          dfYMax = (double)dataTable.ExtendedProperties["MaxY"];


        var csys = CSys.ToString();
        int bndsIdx = csys.IndexOf("Bounds", StringComparison.OrdinalIgnoreCase);

        if (bndsIdx < 0)
        {
          if (dfXMin != dfXMax && dfYMin != dfYMax)
          {
            csys = string.Format(CultureInfo.InvariantCulture, "{0} Bounds({1},{2})({3},{4})", csys, dfXMin, dfYMin, dfXMax, dfYMax);
            CSys = new MICoordSys(csys, string.Empty);
          }
        }
        
        mitable.CreateMap(CSys);
      }
    }

    /// <summary>
    /// Saves the data table to a new tab file, reusing the features of the original table where possible.
    /// </summary>
    /// <param name="dataTable"></param>
    /// <param name="newTablePath"></param>
    /// <returns>True on Success</returns>
    public bool SaveDataTableAs(DataTable dataTable, string newTablePath, IProgressCallback progressCallback)
    {
      // This function can be slow and/or painful, because we are losing information about the fields: precision, width, etc.
      // So we have to preserve as much information as we can about any features returned from a table since we really want
      // to just take those features and save to a new file.
      // So we can try to open to the original table for a datatable, and if it's there we can try to use the same field
      // information in the original table.
      // If the table is not native, we may be able to use the tabfile .Save As to save a copy of the full original data,
      // and then open that instead because we know that one will be native.

      IntPtr hTab = IntPtr.Zero;
      // hOrigTab stays IntPtr.Zero when there is no OrigFile, and every row then gets a new empty
      // feature.
      IntPtr hOrigTab = IntPtr.Zero;

      // Start with some metadata about the system
      string saveFile = "";

      if (dataTable.ExtendedProperties.ContainsKey("OrigFile"))
      {
        var origFile = (string)dataTable.ExtendedProperties["OrigFile"];

        var origTabFile = new MITabFile(_connection, origFile);

        // The source is read directly only if it is native and is not the destination (paths
        // compared ignoring case); otherwise the else branch works from a temporary copy.
        if (origTabFile.IsNativeTable() && string.Compare(origFile, newTablePath, StringComparison.OrdinalIgnoreCase) != 0)
        {
          hOrigTab = MiTab.mitab_mfal_c_open(origFile);

          // If the MiTab library cannot open the native source, the source is opened on the
          // connection and the MapInfo-based writer does the whole save instead.
          if (hOrigTab == IntPtr.Zero)
          {
            origTabFile.OpenTable();
            return SaveDataTableBasedOnMapInfoAs(dataTable, newTablePath, progressCallback);
          }
        }
        else
        {
          // We will just save off this tab file
          // Save off the original table to a temp dir
          // and then try opening it.
          saveFile = Path.GetTempFileName() + ".tab";

          // The copy is saved from the source's open table, which is opened first if needed and
          // closed afterwards.
          MITable origMitable = origTabFile.GetOpenTable();
          if (origMitable == null)
          {
            origMitable = origTabFile.OpenTable();
          }

          bool success = origMitable.SaveAs(saveFile);
          origMitable.Close();

          if (success)
          {
            // On success the rest of the save reads from the temporary copy instead of the
            // original.
            origFile = saveFile;
            origTabFile = new MITabFile(_connection, origFile);
            hOrigTab = MiTab.mitab_mfal_c_open(origFile);
          }

          if (hOrigTab == IntPtr.Zero)
          {
            // Cleanup deletes every file whose name starts with the temp stem. GetTempFileName
            // creates an empty file such as tmpA1.tmp, so saveFile is tmpA1.tmp.tab and the
            // pattern tmpA1.tmp* removes that empty file, the saved tab and any files sharing that
            // stem.
            foreach (string tempFile in Directory.GetFiles(Path.GetDirectoryName(saveFile), Path.GetFileNameWithoutExtension(saveFile) + "*"))
              File.Delete(tempFile);

            // When the copy or its opening fails, the temp files are removed and the MapInfo-based
            // writer does the save.
            origTabFile.OpenTable();
            return SaveDataTableBasedOnMapInfoAs(dataTable, newTablePath, progressCallback);
          }
        }
      }

      bool bHasTableInfo = false;

      if (dataTable.ExtendedProperties.ContainsKey("CoordSys"))
      {
        var CSys = dataTable.ExtendedProperties["CoordSys"] as MICoordSys;
        double dfXMin = 0.0, dfYMin = 0.0, dfXMax = 0.0, dfYMax = 0.0;

        if (dataTable.ExtendedProperties.ContainsKey("MinX"))
          dfXMin = (double)dataTable.ExtendedProperties["MinX"];
        if (dataTable.ExtendedProperties.ContainsKey("MinY"))
          dfYMin = (double)dataTable.ExtendedProperties["MinY"];
        if (dataTable.ExtendedProperties.ContainsKey("MaxX"))
          dfXMax = (double)dataTable.ExtendedProperties["MaxX"];
        if (dataTable.ExtendedProperties.ContainsKey("MaxY"))
          dfYMax = (double)dataTable.ExtendedProperties["MaxY"];

        // Strip out bounds from the CoordSys string. The bindings will try to include it
        var csys = CSys.ToString();
        int bndsIdx = csys.IndexOf("Bounds", StringComparison.OrdinalIgnoreCase);
        // Same trimming as in SaveDataRowsAs: the clause and the character before it are dropped.
        if (bndsIdx > 0)
        {
          csys = csys.Substring(0, bndsIdx - 1);
        }

        hTab = MiTab.mitab_mfal_c_create(newTablePath, "tab",
                                         csys,
                                         dfYMax, dfYMin, dfXMax, dfXMin);
        // The connection's CoordSys is set to the table's full CoordSys, Bounds included, and this
        // method does not restore it.
        _connection.CoordSys = CSys;
        bHasTableInfo = true;
      }
      else
      {
        hTab = MiTab.mitab_mfal_c_create(newTablePath, "tab", null,
                                      0.0, 0.0, 0.0, 0.0);
        bHasTableInfo = false;
      }

      // A creation failure closes the source handle before returning false.
      if (hTab == IntPtr.Zero)
      {
        if (hOrigTab != IntPtr.Zero)
          MiTab.mitab_mfal_c_close(hOrigTab);
        return false;
      }

      bool bRetVal;
      try
      {
        // SaveDataTableRows throws GalronoMITabException on feature errors; the finally closes
        // both handles before the exception leaves this method, and the steps after it are
        // skipped.
        bRetVal = SaveDataTableRows(dataTable, newTablePath, progressCallback, hTab, hOrigTab);
      }
      finally
      {
        // Close the file
        if (hOrigTab != IntPtr.Zero)
          MiTab.mitab_mfal_c_close(hOrigTab);
        MiTab.mitab_mfal_c_close(hTab);
      }

      // Without a CoordSys the file is reopened on the connection and its map deleted, leaving an
      // attribute-only table.
      if (!bHasTableInfo)
      {
        // Remove the MIF so we just save tab
        MITabFile newTab = new MITabFile(_connection, newTablePath);
        MITable newMITable = newTab.OpenTable();
        newMITable.DeleteMap();
        newMITable.Close();
      }

      // The temporary copy is removed only after the handle on it was closed in the finally block.
      if (saveFile != "")
        foreach (string tempFile in Directory.GetFiles(Path.GetDirectoryName(saveFile), Path.GetFileNameWithoutExtension(saveFile) + "*"))
          File.Delete(tempFile);

      return bRetVal;
    }

    /// <summary>
    /// Save the data table rows to a new tab file
    /// </summary>
    /// <param name="dataTable">data to save</param>
    /// <param name="newTablePath">path to save to</param>
    /// <param name="progressCallback">progress callback</param>
    /// <param name="hTab">Handle to already opened tab file that is new and empty</param>
    /// <param name="hOrigTab">Handle to already opened old tab file with metadata, interior rings, etc. If IntPtr.Zero no metadata will be exported</param>
    /// <returns></returns>
    static bool SaveDataTableRows(System.Data.DataTable dataTable, string newTablePath, IProgressCallback progressCallback, IntPtr hTab, IntPtr hOrigTab)
    {
      // i counts the rows processed so far and drives the progress steps.
      int i = 0;
      int nProgressCount = 1;
      if (progressCallback != null)
      {
        progressCallback.Begin(0, dataTable.Rows.Count);
        progressCallback.SetText("Saving " + newTablePath);
        // About fifty progress steps: 500 rows step every 10, and fewer than 50 rows step on every
        // row.
        nProgressCount = dataTable.Rows.Count / 50;
        if (nProgressCount == 0)
          nProgressCount = 1;
      }

      // Fields must be added and committed before the first feature is created.
      int[] miTypes = AddColumnsToTable(dataTable, hTab);

      MiTab.mitab_mfal_c_commit_fields(hTab);

      IntPtr hNewFeature, hOrigFeature;

      // Source features are used in file order, one per DataRow, starting from the first id; -1
      // means there is no source feature.
      int nOrigFeatureId = -1;
      if (hOrigTab != IntPtr.Zero)
        nOrigFeatureId = MiTab.mitab_mfal_c_next_feature_id(hOrigTab, -1);

      foreach (DataRow dataRow in dataTable.Rows)
      {
        if (progressCallback != null)
        {
          if (progressCallback.IsAborting)
          {
            progressCallback.End();
            return false;
          }

          // StepTo gets the count before this row, so the first call reports 0.
          if (i % nProgressCount == 0 && progressCallback != null)
            progressCallback.StepTo(i);
        }

        if (nOrigFeatureId >= 0)
        {
          hOrigFeature = MiTab.mitab_mfal_c_read_feature(hOrigTab, nOrigFeatureId);
          // The new feature takes the source feature's type and a copy of its content, and the
          // source feature is freed right after.
          hNewFeature = MiTab.mitab_mfal_c_create_feature(hTab, (int)MiTab.mitab_mfal_c_get_type(hOrigFeature));
          MiTab2.CopyFeature(hOrigFeature, hNewFeature);
          MiTab.mitab_mfal_c_destroy_feature(hOrigFeature);
        }
        else
        {
          // Type 0 is used when there is no source feature.
          hNewFeature = MiTab.mitab_mfal_c_create_feature(hTab, 0);
        }

        if (hNewFeature == IntPtr.Zero)
        {
          // Unlike SaveDataRowsAs, failures here throw with the library's last error message; the
          // caller closes the handles.
          throw new GalronoMITabException(MiTab.mitab_mfal_c_getlasterrormsg());
        }

        SetFeatureFieldValues(hNewFeature, miTypes, dataRow);

        // Save it to the new file.
        if (MiTab.mitab_mfal_c_write_feature(hTab, hNewFeature) == IntPtr.Zero)
        {
          var mitabError = MiTab.mitab_mfal_c_getlasterrormsg();

          // We have to destroy before throwing
          MiTab.mitab_mfal_c_destroy_feature(hNewFeature);
          throw new GalronoMITabException(mitabError);
        }

        MiTab.mitab_mfal_c_destroy_feature(hNewFeature);

        // The next source id is fetched after each row, so row n pairs with the n-th source
        // feature.
        if (hOrigTab != IntPtr.Zero)
          nOrigFeatureId = MiTab.mitab_mfal_c_next_feature_id(hOrigTab, nOrigFeatureId);

        i++;
      }

      if (progressCallback != null)
      {
        progressCallback.End();
      }

      // true means every row was written; an abort returns false after calling End.
      return true;
    }

    /// <summary>
    /// Converts each row value to the string form mitab_mfal_c_set_field takes, field index i
    /// matching column position i, so fields must have been added in column order as the AddColumns
    /// methods do. nMIColumnTypes must hold a type for the position of every DateTime column.
    /// </summary>
    static void SetFeatureFieldValues(IntPtr hNewFeature, Dictionary<int, int> nMIColumnTypes, DataRow dataRow)
    {
      for (int i = 0; i < dataRow.ItemArray.Length; i++)
      {
        string strItem;

        System.Type currType = dataRow.ItemArray[i].GetType();
        // DBNull gives an empty field.
        if (currType == typeof(System.DBNull))
        {
          strItem = "";
        }
        else if (currType == typeof(bool))
        {
          // Booleans become T or F.
          if ((bool)dataRow.ItemArray[i])
            strItem = "T";
          else
            strItem = "F";
        }
        else if (currType == typeof(DateTime))
        {
          // DateTime.MinValue counts as no date and writes an empty field.
          if ((DateTime)dataRow.ItemArray[i] == DateTime.MinValue)
          {
            // Ignore
            strItem = "";
          }
          else
          {
            int nColType = nMIColumnTypes[i];
            switch (nColType)
            {
              // Type 6 writes the date only, as eight digits: four-digit year, two-digit month,
              // two-digit day.
              case 6: //MITypeDate:
                strItem = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}",
                                      ((DateTime)dataRow.ItemArray[i]).Year,
                                      ((DateTime)dataRow.ItemArray[i]).Month,
                                      ((DateTime)dataRow.ItemArray[i]).Day);
                break;
              // Type 8 writes only the time of day as HHmmss plus milliseconds, so 9:05:07.042
              // becomes 090507042 and the date part is dropped.
              case 8: //MITypeDateTime:
                strItem = string.Format(CultureInfo.InvariantCulture, "{0:00}{1:00}{2:00}{3:000}",
                                      ((DateTime)dataRow.ItemArray[i]).Hour,
                                      ((DateTime)dataRow.ItemArray[i]).Minute,
                                      ((DateTime)dataRow.ItemArray[i]).Second,
                                      ((DateTime)dataRow.ItemArray[i]).Millisecond);
                break;
              // Type 9 writes seventeen digits, the eight-digit date then the nine time digits,
              // e.g. ending in 090507042 for 9:05:07.042.
              case 9: //MITypeLongDatetime:
                strItem = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}",
                                      ((DateTime)dataRow.ItemArray[i]).Year,
                                      ((DateTime)dataRow.ItemArray[i]).Month,
                                      ((DateTime)dataRow.ItemArray[i]).Day,
                                      ((DateTime)dataRow.ItemArray[i]).Hour,
                                      ((DateTime)dataRow.ItemArray[i]).Minute,
                                      ((DateTime)dataRow.ItemArray[i]).Second,
                                      ((DateTime)dataRow.ItemArray[i]).Millisecond);
                break;
              // Any other column type falls back to the eight-digit date form.
              default:
                strItem = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}",
                                      ((DateTime)dataRow.ItemArray[i]).Year,
                                      ((DateTime)dataRow.ItemArray[i]).Month,
                                      ((DateTime)dataRow.ItemArray[i]).Day);
                break;
            }
          }
        }
        else if (currType == typeof(float))
        {
          // NaN is written as float.MinValue in round-trip form, for double values as well, so NaN
          // appears in the file as a very large negative number.
          if (float.IsNaN((float)dataRow[i]))
          {
            float NotANumber = float.MinValue;
            strItem = NotANumber.ToString("R", CultureInfo.InvariantCulture);
          }
          else
          {
            strItem = Convert.ToString(dataRow[i], CultureInfo.InvariantCulture);
          }
        }
        else if (currType == typeof(double))
        {
          if (double.IsNaN((double)dataRow[i]))
          {
            strItem = float.MinValue.ToString("R", CultureInfo.InvariantCulture);
          }
          else
          {
            strItem = Convert.ToString(dataRow[i], CultureInfo.InvariantCulture);
          }
        }
        else
        {
          // All other values use invariant culture, so 1234.5 is written as 1234.5 whatever the
          // current culture.
          strItem = Convert.ToString(dataRow[i], CultureInfo.InvariantCulture);
        }

        // Fields are set by position i, not by name.
        MiTab.mitab_mfal_c_set_field(hNewFeature, i, strItem);
      }
    }

    /// <summary>
    /// Same conversions as the Dictionary overload, with column types read from an array indexed by
    /// column position as AddColumnsToTable returns it; SaveDataTableRows uses this one and
    /// SaveDataRowsAs the other.
    /// </summary>
    static void SetFeatureFieldValues(IntPtr hNewFeature, int[] nMIColumnTypes, DataRow dataRow)
    {
      for (int i = 0; i < dataRow.ItemArray.Length; i++)
      {
        string strItem;

        System.Type currType = dataRow.ItemArray[i].GetType();
        if (currType == typeof(System.DBNull))
        {
          strItem = "";
        }
        else if (currType == typeof(bool))
        {
          if ((bool)dataRow.ItemArray[i])
            strItem = "T";
          else
            strItem = "F";
        }
        else if (currType == typeof(DateTime))
        {
          if ((DateTime)dataRow.ItemArray[i] == DateTime.MinValue)
          {
            // Ignore
            strItem = "";
          }
          else
          {
            // colType is read only for DateTime values other than MinValue, so the array must
            // cover the position of every such column.
            int colType = nMIColumnTypes[i];
            switch (colType)
            {
              case 6: //MITypeDate:
                strItem = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}",
                                      ((DateTime)dataRow.ItemArray[i]).Year,
                                      ((DateTime)dataRow.ItemArray[i]).Month,
                                      ((DateTime)dataRow.ItemArray[i]).Day);
                break;
              case 8: //MITypeDateTime:
                strItem = string.Format(CultureInfo.InvariantCulture, "{0:00}{1:00}{2:00}{3:000}",
                                      ((DateTime)dataRow.ItemArray[i]).Hour,
                                      ((DateTime)dataRow.ItemArray[i]).Minute,
                                      ((DateTime)dataRow.ItemArray[i]).Second,
                                      ((DateTime)dataRow.ItemArray[i]).Millisecond);
                break;
              case 9: //MITypeLongDatetime:
                strItem = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}",
                                      ((DateTime)dataRow.ItemArray[i]).Year,
                                      ((DateTime)dataRow.ItemArray[i]).Month,
                                      ((DateTime)dataRow.ItemArray[i]).Day,
                                      ((DateTime)dataRow.ItemArray[i]).Hour,
                                      ((DateTime)dataRow.ItemArray[i]).Minute,
                                      ((DateTime)dataRow.ItemArray[i]).Second,
                                      ((DateTime)dataRow.ItemArray[i]).Millisecond);
                break;
              default:
                strItem = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}",
                                      ((DateTime)dataRow.ItemArray[i]).Year,
                                      ((DateTime)dataRow.ItemArray[i]).Month,
                                      ((DateTime)dataRow.ItemArray[i]).Day);
                break;
            }
          }
        }
        else if (currType == typeof(float))
        {
          if (float.IsNaN((float)dataRow[i]))
          {
            float NotANumber = float.MinValue;
            strItem = NotANumber.ToString("R", CultureInfo.InvariantCulture);
          }
          else
          {
            strItem = Convert.ToString(dataRow[i], CultureInfo.InvariantCulture);
          }
        }
        else if (currType == typeof(double))
        {
          if (double.IsNaN((double)dataRow[i]))
          {
            strItem = float.MinValue.ToString("R", CultureInfo.InvariantCulture);
          }
          else
          {
            strItem = Convert.ToString(dataRow[i], CultureInfo.InvariantCulture);
          }
        }
        else
        {
          strItem = Convert.ToString(dataRow[i], CultureInfo.InvariantCulture);
        }

        MiTab.mitab_mfal_c_set_field(hNewFeature, i, strItem);
      }
    }

    /// <summary>
    /// Adds one field per column in column order and returns the MiTab type code for each position.
    /// Character fields (type 1) take the column's MaxLength as is, with no scan of the data, so
    /// the default -1 of an unlimited string column is passed on unchanged.
    /// </summary>
    static Dictionary<int, int> AddColumnsToTableNoLengthCheck(DataTable dataTable, IntPtr hTab)
    {
      int nWidth = 1;  // Not used here.
      int nPrecision = 0;
      int indexed = 0; // false

      int nSize;

      // Add fields of the matching type to the new table.
      var miTypes = new Dictionary<int, int>(dataTable.Columns.Count);
      foreach (DataColumn column in dataTable.Columns)
      {
        // Only the first element of the array from ColumnTypeToMiTabType is used.
        int miMitType = (int)MiTab2.ColumnTypeToMiTabType(column)[0];

        miTypes.Add(column.Ordinal, miMitType);

        if (miMitType == 1) // character field
          nSize = column.MaxLength;
        else
          nSize = 0;



        // A negative result throws, leaving the file with the fields added so far.
        if (MiTab.mitab_mfal_c_add_field(hTab, column.ColumnName, miMitType, nSize, nWidth, nPrecision, indexed) < 0)
        {
          throw new GalronoMITabException(Resource.ErrorCannotAddFieldToTabFile);
        }
      }
      return miTypes;
    }

    /// <summary>
    /// Adds one field per column and returns the type codes indexed by column position, choosing
    /// sizes for character and decimal fields from the column and its data.
    /// </summary>
    static int[] AddColumnsToTable(DataTable dataTable, IntPtr hTab)
    {
      int nPrecision = 1;
      int indexed = 0; // false
      int unique = 0; // false

      int nSize;

      int[] miTypes = new int[dataTable.Columns.Count];

      // Add fields of the matching type to the new table.
      foreach (DataColumn column in dataTable.Columns)
      {
        int nMitType = (int)MiTab2.ColumnTypeToMiTabType(column)[0];
        miTypes[column.Ordinal] = nMitType;

        if (nMitType == 1) // character field
        {
          nSize = column.MaxLength;

          // Unless UseMaxLength is set true, a string column whose MaxLength is unset (below 1) or
          // over 100 is sized from its data. MaxLength -1 with a longest value of 12 characters
          // gives 17; 255 with longest 40 gives 45; 255 with longest 300 keeps 255; a column of
          // only empty or null values keeps its MaxLength.
          if (
            (!column.ExtendedProperties.ContainsKey("UseMaxLength") ||
             !Convert.ToBoolean(column.ExtendedProperties["UseMaxLength"])) &&
            (nSize > 100 || nSize < 1) && column.DataType == typeof(string))
          {
            // Need to find the max length ourselves
            int nMaxLen = 0;
            foreach (DataRow dataRow in dataTable.Rows)
            {
              // DBNull values count as length 0 because their string form is empty.
              if (dataRow[column.Ordinal].ToString().Length > nMaxLen)
                nMaxLen = dataRow[column.Ordinal].ToString().Length;
            }

            if (nMaxLen > 0 && (nMaxLen < nSize || nSize < 1))
              nSize = nMaxLen + 5; // Just in case
          }
        }
        else if (nMitType == 4) // decimal field
        {
          nSize = 8; // Its in bytes. Doesn't seem to have any effect on anything else
          nPrecision = 2;
          // Decimal fields default to size 8 and precision 2; the column's Precision and Width
          // ExtendedProperties, stored as boxed ints, override them.
          if (column.ExtendedProperties.Contains("Precision"))
            nPrecision = (int)column.ExtendedProperties["Precision"];

          if (column.ExtendedProperties.Contains("Width"))
            nSize = (int)column.ExtendedProperties["Width"];
        }
        else
        {
          nSize = 0;
        }

        // Here the call passes size, precision, indexed and unique after the type.
        if (MiTab.mitab_mfal_c_add_field(hTab, column.ColumnName, nMitType, nSize, nPrecision, indexed, unique) < 0)
        {
          throw new GalronoMITabException(Resource.ErrorCannotAddFieldToTabFile);
        }
      }

      return miTypes;
    }

    /// <summary>
    /// Fallback writer used when the MiTab library cannot open the source: builds the file through
    /// MapInfoNativeTable and copies each row's object from the source table opened on the
    /// connection. Rows pair with source rows by position, and the connection's CoordSys is
    /// switched to the new table's while rows are added and restored at the end or before a throw.
    /// </summary>
    private bool SaveDataTableBasedOnMapInfoAs(DataTable dataTable, string newTablePath, IProgressCallback progressCallback)
    {
      bool success = true;
      MapInfoNativeTable miNativeTable = new MapInfoNativeTable();

      bool hasTableInfo = false;
      // fieldSize starts at 10 but is overwritten for every column.
      int fieldSize = 10;

      MITable origMITable = null;
      MICoordSys currCSys = null;

      if (dataTable.ExtendedProperties.ContainsKey("CoordSys"))
      {
        string sCSys = (dataTable.ExtendedProperties["CoordSys"] as MICoordSys).ToString();
        double dfXMin = 0.0, dfYMin = 0.0, dfXMax = 0.0, dfYMax = 0.0;

        if (dataTable.ExtendedProperties.ContainsKey("MinX"))
          dfXMin = (double)dataTable.ExtendedProperties["MinX"];
        if (dataTable.ExtendedProperties.ContainsKey("MinY"))
          dfYMin = (double)dataTable.ExtendedProperties["MinY"];
        if (dataTable.ExtendedProperties.ContainsKey("MaxX"))
          dfXMax = (double)dataTable.ExtendedProperties["MaxX"];
        if (dataTable.ExtendedProperties.ContainsKey("MaxY"))
          dfYMax = (double)dataTable.ExtendedProperties["MaxY"];

        // Same Bounds trimming as the direct writers; here the bounds go to Create in XMin, YMin,
        // XMax, YMax order.
        int bndsIdx = sCSys.IndexOf("Bounds", StringComparison.OrdinalIgnoreCase);
        if (bndsIdx > 0)
        {
          sCSys = sCSys.Substring(0, bndsIdx - 1);
        }

        miNativeTable.Create(newTablePath, sCSys, dfXMin, dfYMin, dfXMax, dfYMax);

        //Apply the coordsys from the original table too!
        if (dataTable.ExtendedProperties.ContainsKey("OrigFile"))
        {
          // The previous CoordSys is kept in currCSys, which is set only on this path, so it is
          // restored later only when OrigFile was present.
          currCSys = _connection.CoordSys;
          _connection.CoordSys = new MICoordSys(sCSys, string.Empty);


          var origFile = (string)dataTable.ExtendedProperties["OrigFile"];
          if (File.Exists(origFile))
          {
            var origTabFile = new MITabFile(_connection, origFile);
            origMITable = origTabFile.OpenTable();
            // Objects are copied only from a source file that exists and is mappable; otherwise
            // every row is added with attributes only.
            if (origMITable != null && origMITable.IsMappable)
              hasTableInfo = true;
          }
        }
      }
      else
      {
        miNativeTable.Create(newTablePath);
      }

      foreach (DataColumn column in dataTable.Columns)
      {
        // String columns pass their MaxLength, which may be -1 for an unlimited column; other
        // types pass 0.
        if (column.DataType == typeof(String))
          fieldSize = column.MaxLength;
        else
          fieldSize = 0;

        // An AddField failure throws with the MiTab last error while the new table is still open.
        if (!miNativeTable.AddField(column.ColumnName, MiTab2.ColumnTypeToMiTabType(column)[0], fieldSize))
        {
          throw new GalronoMITabException(MiTab.mitab_mfal_c_getlasterrormsg());
        }
      }

      if (hasTableInfo)
        origMITable.Rows.MoveFirst();

      foreach (DataRow dataRow in dataTable.Rows)
      {
        if (progressCallback != null)
        {
          // Aborting marks the result as failed and stops writing rows; the table is still closed.
          if (progressCallback.IsAborting)
          {
            success = false;
            break;
          }
          progressCallback.Increment(1);
        }

        if (hasTableInfo)
        {
          // A source row without an object gives a feature with attributes only, and the source
          // cursor still advances so later rows stay aligned.
          MIObject currObj = origMITable.Rows.CurrentObject;
          if (currObj.ObjectType != ObjectType.None)
          {
            // A failed add closes the new table and restores the CoordSys before throwing.
            if (!miNativeTable.AddFeature(dataRow.ItemArray, currObj))
            {
              var mitabError = MiTab.mitab_mfal_c_getlasterrormsg();
              miNativeTable.Close();
              if (currCSys != null)
                _connection.CoordSys = currCSys;
              throw new GalronoMITabException(mitabError);
            }
          }
          else
          {
            miNativeTable.AddFeature(dataRow.ItemArray);
          }
          origMITable.Rows.MoveNext();
        }
        else
        {
          miNativeTable.AddFeature(dataRow.ItemArray);
        }
      }

      // The new table is closed whether the loop finished or was aborted.
      miNativeTable.Close();

      if (currCSys != null)
        _connection.CoordSys = currCSys;

      return success;
    }

    /// <summary>
    /// Connection the instance methods use to open MapInfo tables and to read and set the global
    /// CoordSys.
    /// </summary>
    MIProConnection _connection;
  }
}
