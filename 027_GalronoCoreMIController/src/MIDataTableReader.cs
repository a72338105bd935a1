/*
 * Copies an MITable's schema and rows into a System.Data.DataTable. CreateDataTableBasedOnTable
 * builds one DataColumn per table column. GetTable then fills it by one of two routes: it reads
 * the table's .tab file through the MiTab native calls (LoadUseMiTab, with SetFeatureValue
 * converting each field), or, when the table is not native and no temporary .tab copy can be
 * saved, it walks the table's rows through the connection (LoadUseMIPro). While loading, the
 * connection's coordinate system is switched to the table's. Afterwards the DataTable's
 * ExtendedProperties record the source file, the coordinate system and its bounds.
 */
namespace Galrono.Core.MIController
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Globalization;
  using System.IO;

  public class MIDataTableReader
  {
    /// <summary>
    /// Taken from the table once in the constructor; GetTable swaps its CoordSys during a load.
    /// </summary>
    private MIProConnection _connection;
    private MITable _table;

    public MIDataTableReader(MITable table)
    {
      this._table = table;
      this._connection = table.Connection;
    }

    public DataTable GetTable()
    {
      // Builds the schema without a RowId column. The load passes no progress callback and empty
      // X/Y names, so no point columns are filled.
      DataTable dataTable = this.CreateDataTableBasedOnTable(false);
      this.GetTable(dataTable);
      return dataTable;
    }

    public DataTable GetTableMiPro()
    {
      // Adds a trailing RowId column, and the overload below fills only that column.
      DataTable dataTable = this.CreateDataTableBasedOnTable(true);
      this.LoadUseMIPro(dataTable);
      return dataTable;
    }

    /// <summary>
    /// Expects the RowId column to be last, as CreateDataTableBasedOnTable(true) places it; only
    /// that column is written, so every other column keeps its default value.
    /// </summary>
    public void LoadUseMIPro(DataTable dataTable)
    {
      int rowCount = this._table.Rows.Count;
      // BeginLoadData suspends notifications, index maintenance and constraint checks until
      // EndLoadData.
      dataTable.BeginLoadData();
      foreach (MICurrentRow row in this._table.Rows)
      {
        DataRow dataRow = dataTable.NewRow();
        dataRow[dataTable.Columns.Count - 1] = row.RowId;
        dataTable.Rows.Add(dataRow);
      }
      dataTable.EndLoadData();
    }

    /// <summary>
    /// Columns are added in the table's column order, so DataTable ordinals match the field indexes
    /// used by LoadUseMIPro and SetFeatureValue. A repeated column name makes Columns.Add throw.
    /// </summary>
    public DataTable CreateDataTableBasedOnTable(bool includeRowId = false)
    {
      Type[] systemType;
      DataTable dt = new DataTable(this._table.Name);
      // Uses an invariant locale, so sorting and string comparisons on the result do not depend on
      // the machine's culture.
      dt.Locale = CultureInfo.InvariantCulture;
      foreach (MIColumn column in (IEnumerable<MIColumn>)this._table.Columns)
      {
        // ColumnTypeToSystemType works on arrays, so the single type is wrapped and element 0 of
        // the result is used.
        ColumnType[] dataType = new ColumnType[1]{ column.DataType };
        systemType = MIColumnUtility.ColumnTypeToSystemType(dataType);
        DataColumn dataColumn = dt.Columns.Add(column.ColumnName, systemType[0]);
        // MaxLength is only meaningful for string columns, so other column types are left
        // unlimited.
        if (dataColumn.DataType == typeof (string))
          dataColumn.MaxLength = column.MaxLength;
        // These flags record which temporal kind a column came from. SetFeatureValue stores Time
        // values as a DateTime on 1901-01-01, so the type alone does not show a time-only column.
        switch (column.DataType)
        {
          case ColumnType.Date:
            dataColumn.ExtendedProperties.Add("DateOnly", true);
            break;
          case ColumnType.Time:
            dataColumn.ExtendedProperties.Add("TimeOnly", true);
            break;
          case ColumnType.DateTime:
            dataColumn.ExtendedProperties.Add("DateTime", true);
            break;
        }
      }
      if (includeRowId)
        dt.Columns.Add("RowId", typeof (int));
      return dt;
    }

    public bool GetTable(DataTable dataTable)
    {
      return this.GetTable(dataTable, null);
    }

    public bool GetTable(DataTable dataTable, IProgressCallback progressCallback)
    {
      // Empty X/Y field names turn off the point-location columns in both load paths.
      return this.GetTable(dataTable, progressCallback, "", "");
    }

    /// <summary>
    /// Returns false when the user aborts the load or the table file cannot be opened.
    /// </summary>
    public bool GetTable(
      DataTable dataTable,
      IProgressCallback progressCallback,
      string objXField,
      string objYField)
    {
      bool success = true;
      // Load mode 3 reads a .tab file through MiTab; mode 1 reads rows through the connection.
      int loadMode = 3;
      MITabFile tabFile = this._table.TabFile;
      string tabFilePath = tabFile.FilePathName;
      string origFile = tabFilePath;
      bool savedTempCopy = false;
      // A native table whose path has more than one character is read straight from its own file.
      if (tabFilePath.Length > 1 && tabFile.IsNativeTable())
      {
        loadMode = 3;
      }
      else
      {
        // Otherwise the table is saved as a temporary .tab so MiTab can still read it. If that
        // save fails, the slower row-by-row path is used.
        string tempFile = Path.GetTempFileName() + ".tab";
        savedTempCopy = this._table.SaveAs(tempFile);
        if (!savedTempCopy)
        {
          loadMode = 1;
        }
        else
        {
          tabFilePath = tempFile;
          // A table with no file path of its own reports the temporary copy as its OrigFile.
          if (origFile.Length < 1)
            origFile = tabFilePath;
          loadMode = 3;
        }
      }
      MICoordSys tableCoordSys = this._table.CoordSys;
      MICoordSys previousCoordSys = this._connection.CoordSys;
      // The connection takes the table's coordinate system for the duration of the load, and the
      // previous one is put back right after.
      this._connection.CoordSys = tableCoordSys;
      switch (loadMode)
      {
        case 1:
          success = this.LoadUseMIPro(dataTable, progressCallback, objXField, objYField);
          break;
        case 3:
          success = this.LoadUseMiTab(tabFilePath, dataTable, progressCallback, objXField, objYField);
          break;
      }
      this._connection.CoordSys = previousCoordSys;
      // ExtendedProperties.Add throws on an existing key, so each call needs a DataTable that has
      // not been loaded before.
      dataTable.ExtendedProperties.Add("OrigFile", origFile);
      if (tableCoordSys != null)
      {
        dataTable.ExtendedProperties.Add("CoordSys", tableCoordSys);
        // The bounds are taken from the table's coordinate system capacity. For example, X = -180
        // and Width = 360 give MinX -180 and MaxX 180.
        this._connection.SetCoordSysTable(this._table);
        Galrono.Core.Geometry.IRectangle2D coordSysCapacity = this._table.CoordSysCapacity;
        dataTable.ExtendedProperties.Add("MinX", coordSysCapacity.X);
        dataTable.ExtendedProperties.Add("MinY", coordSysCapacity.Y);
        dataTable.ExtendedProperties.Add("MaxX", coordSysCapacity.X + coordSysCapacity.Width);
        dataTable.ExtendedProperties.Add("MaxY", coordSysCapacity.Y + coordSysCapacity.Height);
      }
      // Only a temporary copy made above is deleted; the table's own file is never touched.
      if (savedTempCopy)
        File.Delete(tabFilePath);
      return success;
    }

    /// <summary>
    /// Copies each row through the table's row enumeration, optionally replacing the X/Y columns
    /// with the row object's point location.
    /// </summary>
    internal bool LoadUseMIPro(
      DataTable dataTable,
      IProgressCallback progressCallback,
      string objXField,
      string objYField)
    {
      bool success = true;
      int rowCount = this._table.Rows.Count;
      int progressStep = 1;
      if (progressCallback != null)
      {
        progressCallback.Begin(0, rowCount);
        progressCallback.SetText(string.Format(CultureInfo.CurrentCulture, "Loading {0}", new object[1]
        {
          this._table.Name
        }));
        // Progress is reported about 100 times. For example, 250 rows give a step of 2; 50 rows
        // give 0, which is raised to 1 so the modulo below never divides by zero.
        progressStep = rowCount / 100;
        if (progressStep == 0)
          progressStep = 1;
      }
      int rowIndex = 0;
      // Point columns are filled only when the table is mappable and both field names are given.
      bool fillPointColumns = this._table.IsMappable && objXField.Length > 0 && objYField.Length > 0;
      foreach (DataColumn column in dataTable.Columns)
      {
        ColumnType dataType = this._table.Columns[column.ColumnName].DataType;
        // Tags each DataColumn with its source ColumnType, looked up by column name.
        column.ExtendedProperties["ColumnType"] = dataType;
      }
      dataTable.BeginLoadData();
      foreach (MICurrentRow row in this._table.Rows)
      {
        // Abort is polled only on progress steps, so a few more rows can load after a request.
        if (progressCallback != null && rowIndex % progressStep == 0)
        {
          if (progressCallback.IsAborting)
          {
            success = false;
            break;
          }
          progressCallback.StepTo(rowIndex);
        }
        ++rowIndex;
        DataRow dataRow = dataTable.NewRow();
        if (fillPointColumns)
        {
          foreach (DataColumn column in dataTable.Columns)
          {
            // Values are copied by ordinal, so DataTable column order must match the row's. The
            // X/Y columns are skipped because they are written from the object below.
            if (!(column.ColumnName == objXField) && !(column.ColumnName == objYField))
              dataRow[column] = row[column.Ordinal];
          }
          MIObject currentObject = this._table.Rows.CurrentObject;
          if (currentObject.ObjectType != ObjectType.Empty)
          {
            Galrono.Core.Geometry.IPoint2D pointObjectLocation = currentObject.PointObjectLocation;
            // Coordinates are narrowed to float, losing precision beyond about seven significant
            // digits.
            dataRow[objXField] = (float) pointObjectLocation.X;
            dataRow[objYField] = (float) pointObjectLocation.Y;
          }
          else
          {
            // Rows with an empty object get NaN coordinates instead of DBNull.
            dataRow[objXField] = float.NaN;
            dataRow[objYField] = float.NaN;
          }
        }
        else
          dataRow.ItemArray = row.GetItemArray();
        dataTable.Rows.Add(dataRow);
      }
      if (progressCallback != null)
        progressCallback.End();
      dataTable.EndLoadData();
      return success;
    }

    /// <summary>
    /// Reads features straight from a .tab file with the MiTab native calls and returns false if
    /// the file cannot be opened or the user aborts.
    /// </summary>
    internal bool LoadUseMiTab(
      string tabFilePath,
      DataTable dataTable,
      IProgressCallback progressCallback,
      string objXField,
      string objYField)
    {
      bool success = true;
      bool useObjectXY = false;
      useObjectXY = objXField.Length > 0 && objYField.Length > 0;
      dataTable.BeginLoadData();
      IntPtr hTable = MiTab.mitab_mfal_c_open(tabFilePath);
      if (hTable == IntPtr.Zero)
        return false;
      int fieldCount = MiTab.mitab_mfal_c_get_field_count(hTable);
      int count = MiTab.mitab_mfal_c_get_feature_count(hTable);
      IntPtr featureFast = IntPtr.Zero;
      int previousId = -1;
      int featureIndex = 0;
      if (hTable == IntPtr.Zero)
        return false;
      int progressStep = 1;
      if (progressCallback != null)
      {
        progressCallback.Begin(0, count);
        progressCallback.SetText(string.Format(CultureInfo.CurrentCulture, "Loading {0}", new object[1]
        {
          this._table.Name
        }));
        progressStep = count / 100;
        if (progressStep == 0)
          progressStep = 1;
      }
      // One ColumnType per field, indexed in the same order as the DataTable columns, picks the
      // conversion in SetFeatureValue.
      ColumnType[] columnDataTypeArray = this._table.GetColumnDataTypeArray();
      try
      {
        int featureId;
        // Feature ids start from the id after -1. The loop stops on a negative id or on an id that
        // does not increase, so ids 1, 2, 5 followed by -1 load three rows, and a repeated id ends
        // the walk instead of looping.
        for (featureId = MiTab.mitab_mfal_c_next_feature_id(hTable, -1); featureId >= 0 && featureId > previousId; featureId = MiTab.mitab_mfal_c_next_feature_id(hTable, featureId))
        {
          if (progressCallback != null && featureIndex % progressStep == 0)
          {
            if (progressCallback.IsAborting)
            {
              success = false;
              break;
            }
            progressCallback.StepTo(featureIndex);
          }
          // Each feature handle is read and destroyed within one iteration. An abort breaks out
          // before the read, so no handle is left open.
          featureFast = MiTab.mitab_mfal_c_read_feature(hTable, featureId);
          DataRow row = dataTable.NewRow();
          for (int nField = 0; nField < fieldCount; ++nField)
            MIDataTableReader.SetFeatureValue(dataTable, featureFast, row, columnDataTypeArray[nField], nField);
          if (useObjectXY)
          {
            if (MiTab.mitab_mfal_c_get_type(featureFast) != MiTab.FeatureType.Empty)
            {
              // Vertex 0 of part 0 gives the location for a point, or the first vertex for any
              // other object type.
              double xc = MiTab.mitab_mfal_c_get_vertex_x(featureFast, 0, 0);
              double yc = MiTab.mitab_mfal_c_get_vertex_y(featureFast, 0, 0);
              row[objXField] = (float) xc;
              row[objYField] = (float) yc;
            }
            else
            {
              row[objXField] = float.NaN;
              row[objYField] = float.NaN;
            }
          }
          dataTable.Rows.Add(row);
          MiTab.mitab_mfal_c_destroy_feature(featureFast);
          previousId = featureId;
          ++featureIndex;
        }
      }
      finally
      {
        // End is called even if a conversion throws, so the progress display is always closed.
        if (progressCallback != null)
          progressCallback.End();
      }
      MiTab.mitab_mfal_c_close(hTable);
      dataTable.EndLoadData();
      return success;
    }

    /// <summary>
    /// Writes field nField of the feature into the same ordinal of the row, converting by the
    /// table's column type.
    /// </summary>
    private static void SetFeatureValue(
      DataTable dataTable,
      IntPtr hFeature,
      DataRow row,
      ColumnType columnType,
      int nField)
    {
      string text;
      switch (columnType)
      {
        case ColumnType.Char:
          row[nField] = MiTab.mitab_mfal_c_get_field_as_string(hFeature, nField);
          break;
        case ColumnType.Integer:
          // Integer fields are read as double and truncated by the cast.
          row[nField] = (int) MiTab.mitab_mfal_c_get_field_as_double(hFeature, nField);
          break;
        case ColumnType.SmallInt:
          row[nField] = (short) MiTab.mitab_mfal_c_get_field_as_double(hFeature, nField);
          break;
        case ColumnType.Logical:
          text = MiTab.mitab_mfal_c_get_field_as_string(hFeature, nField);
          // Only "T" becomes "true"; any other text, including an empty one, becomes "false".
          text = text == "T" ? "true" : "false";
          row[nField] = text;
          break;
        case ColumnType.Decimal:
        case ColumnType.Float:
          double value = MiTab.mitab_mfal_c_get_field_as_double(hFeature, nField);
          // A value that equals float.MinValue after narrowing to float is stored as NaN.
          if ((float) value == float.MinValue)
            row[nField] = double.NaN;
          else
            row[nField] = value;
          break;
        case ColumnType.Date:
          text = MiTab.mitab_mfal_c_get_field_as_string(hFeature, nField);
          // An empty string becomes DBNull. Otherwise the text is read as four year digits, two
          // month digits and two day digits, and a shorter string makes Substring throw.
          if (text.Length == 0)
          {
            row[nField] = DBNull.Value;
            break;
          }
          row[nField] = new DateTime(
            Convert.ToInt32(text.Substring(0, 4), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(4, 2), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(6, 2), CultureInfo.InvariantCulture));
          break;
        case ColumnType.Time:
          text = MiTab.mitab_mfal_c_get_field_as_string(hFeature, nField);
          // The text is read as two-digit hour, minute and second plus three millisecond digits,
          // nine characters in all, on the fixed date 1901-01-01.
          if (text.Length == 0)
          {
            row[nField] = DBNull.Value;
            break;
          }
          row[nField] = new DateTime(1901, 1, 1,
            Convert.ToInt32(text.Substring(0, 2), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(2, 2), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(4, 2), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(6, 3), CultureInfo.InvariantCulture));
          break;
        case ColumnType.DateTime:
          text = MiTab.mitab_mfal_c_get_field_as_string(hFeature, nField);
          // Expects 17 characters: year(4), month(2), day(2), hour(2), minute(2), second(2),
          // millisecond(3).
          if (text.Length == 0)
          {
            row[nField] = DBNull.Value;
            break;
          }
          row[nField] = new DateTime(
            Convert.ToInt32(text.Substring(0, 4), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(4, 2), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(6, 2), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(8, 2), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(10, 2), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(12, 2), CultureInfo.InvariantCulture),
            Convert.ToInt32(text.Substring(14, 3), CultureInfo.InvariantCulture));
          break;
        default:
          text = MiTab.mitab_mfal_c_get_field_as_string(hFeature, nField);
          // Other types are parsed from the field's text into the column's .NET type with
          // invariant culture, so decimal points are always '.'.
          if (dataTable.Columns[nField].DataType != typeof (string))
            row[nField] = Convert.ChangeType(text, dataTable.Columns[nField].DataType, CultureInfo.InvariantCulture);
          else
            row[nField] = text;
          break;
      }
    }
  }
}
