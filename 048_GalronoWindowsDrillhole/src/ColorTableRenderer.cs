/*
 * Loads colour lookup tables from MapInfo .TAB tables or .LEG legend files into a DataTable with
 * fixed P_ columns, then uses them to shade a drillhole trace by depth interval. Setting
 * ColorTable parses the file and sets LutType to Numeric or Text, depending on whether the first
 * row has a P_From value. ColorByTable and ColorByField must also be set before drawing.
 * DrawTraceShade paints to a GDI+ Graphics and ExportTraceShade writes to an IGraphicsStream. Both
 * query interval depths and values from a LogView, look up each value's row, turn that row into a
 * pattern and colours, and fill a slice of the trace polygon whose height is the interval's share
 * of the depth window.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using Galrono.IO.Drillholes;
using Galrono.GraphicsStream;
using Galrono.IO;
using Microsoft.Win32;
using System.Drawing.Drawing2D;

namespace Galrono.Windows.Drillhole
{
  public class ColorTableRenderer
  {
    /// <summary>
    /// Load only ever sets Numeric or Text. Invalid is the field's default before any table is
    /// loaded; in that state both shading methods query their data and then return without drawing.
    /// </summary>
    public enum LUT_Type : int { Invalid = 0, Numeric = 1, Text = 2 }

    // Имена колонок, которые мы будем заполнять
    private const string LUTCOL_ID = "P_Name";
    /// <summary>
    /// LoadLeg fills these columns and the lookups read them by name. Load decides the table type
    /// by whether P_From in the first row is DBNull, so numeric rows leave P_Value empty and text
    /// rows leave P_From and P_To empty.
    /// </summary>
    private const string LUTCOL_NUMERIC_FROM = "P_From";
    private const string LUTCOL_NUMERIC_TO = "P_To";
    private const string LUTCOL_TEXT_VALUE = "P_Value";
    private const string LUTCOL_FOREGROUND = "P_Bfcol";
    private const string LUTCOL_BACKGROUND = "P_Bbcol";
    private const string LUTCOL_FILLPATTERN = "P_Bpat";
    private const string LUTCOL_PENCOLOR = "P_Pcol";
    private const string LUTCOL_PENSTYLE = "P_Psty";
    private const string LUTCOL_PENPATTERN = "P_Ppat";

    /// <summary>
    /// Null until ColorTable is assigned; GetLutEntryForValue and GetLutEntryForText read it
    /// without a null check.
    /// </summary>
    private DataTable _colorTableData = null;
    public DataTable ColorTableData { get { return _colorTableData; } }

    private string _colorTable = null;
    public string ColorTable
    {
      get { return _colorTable; }
      set
      {
        _colorTable = value;
        // Assigning reloads at once, so ColorTableData follows the last assigned value. Load
        // returns on null before it resets the type, so assigning null leaves LutType at its
        // previous value.
        _colorTableData = Load(_colorTable);
      }
    }

    /// <summary>
    /// Names the LogView table that both shading methods query for depths and values; ColorByField
    /// names the value column within it.
    /// </summary>
    private string _colorByTable;
    public string ColorByTable
    {
      get { return _colorByTable; }
      set { _colorByTable = value; }
    }

    private string _colorByField;
    public string ColorByField
    {
      get { return _colorByField; }
      set { _colorByField = value; }
    }

    private LUT_Type _lutType;
    public LUT_Type LutType { get { return _lutType; } }

    /// <summary>
    /// Folder holding the Bitmap_{n}.bmp fill patterns used by GDI+ drawing; this default is kept
    /// unless the registry holds BRUSH_PATH.
    /// </summary>
    private string _patternDirectory = @"C:\Program Files\Galrono\Common\Patterns\";

    public ColorTableRenderer()
    {
      // Registry.GetValue returns the default when the value name is absent and null when the key
      // is absent, which the ?? covers. A registry value that is not a string fails the cast and
      // throws.
      _patternDirectory = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\Galrono\\Common", "BRUSH_PATH", _patternDirectory) ?? _patternDirectory;
    }

    /// <summary>
    /// Accepts "file ; scheme". Only the file part is trimmed: the scheme is passed on exactly as
    /// written after the first ';', and anything after a second ';' is ignored.
    /// </summary>
    public DataTable Load(string filenameAndScheme)
    {
      if (filenameAndScheme == null)
        return null;

      DataTable colTable = null;

      // Extracting scheme name from the provided path and name
      // "d:\table.tab ; Adelaide Hills" -> return colTable object with ID == "Adelaide Hills";
      string filename;
      string scheme = null;
      string[] parts = filenameAndScheme.Split(';');
      if (parts.Length > 0)
      {
        filename = parts[0].Trim();
        if (parts.Length > 1)
          scheme = parts[1];

      }
      else
        filename = filenameAndScheme;

      // ToUpper makes the extension match case-insensitive, so table.tab and TABLE.TAB both load;
      // any other extension leaves colTable null.
      switch (Path.GetExtension(filename).ToUpper())
      {
        case ".TAB":
          colTable = LoadTab(filename, scheme);
          break;
        case ".LEG":
          colTable = LoadLeg(filename, scheme);
          break;
      }

      // A null or empty table falls to Numeric. For example, a text legend row has DBNull in
      // P_From, so LutType becomes Text, while a numeric row holds 1588000 there and stays
      // Numeric. Only the first row is checked, and the table must have a P_From column or the
      // indexer throws.
      if ((colTable != null) && (colTable.Rows.Count > 0) && (colTable.Rows[0][LUTCOL_NUMERIC_FROM] == DBNull.Value))
        _lutType = LUT_Type.Text;
      else
        _lutType = LUT_Type.Numeric;

      return colTable;

    }

    /// <summary>
    /// Load MapInfo table of Subtype Colour
    /// </summary>
    /// <param name="filename">Name of the MapInfo table</param>
    /// <returns>DataTable representing specified colour table</returns>
    public static DataTable LoadTab(string filename, string scheme)
    {
      // Delegates to MapInfoTable.ReadAll with P_Name as the ID column and the scheme as given.
      return MapInfoTable.ReadAll(filename, LUTCOL_ID, scheme);
    }

    /// <summary>
    /// The file stores colours as 0x00BBGGRR integers. Swapping R and B gives 0x00RRGGBB. Example:
    /// 255 (pure red in the file) becomes 00 FF 00 00.
    /// </summary>
    private static int BGRToRGB(int color)
    {
      Color cl = Color.FromArgb(color);
      // The three-argument FromArgb sets alpha to 255, and the mask clears it again. Because of
      // that, -1 never comes out of this conversion, and the -1 transparency checks at draw time
      // only catch values stored directly.
      return Color.FromArgb(cl.B, cl.G, cl.R).ToArgb() & 0x00FFFFFF;
    }

    /// <summary>
    /// Load Maplnfo Legend
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="scheme"></param>
    /// <returns></returns>
    public static DataTable LoadLeg(string filename, string scheme)
    {
      // Input
      // Maplnfo Legend has following format
      /*
        Version = 630
  Name = Reverse Rainbow
  Units = meters
  DataType = NUMERICCONTINUOUS
  MinMeasured = 1588000.000000
  MaxMeasured = 1595710.000000
  Enhancements = 0
  Active = 1
  PrimaryOnly = 0
  SecondaryOnly = 0
  LazyLoad = 1
  Visible = 1
  IdentifyVisible = 1
  SelectableVisible = 1
  LabelVisibility = 1
  HideAll = 0
  ZoomVisibilityLevel = 1
  DataFile = SELECTEDHOLECOLLARS

  LEG
  "P_Chainage" = "P_Chainage"
  "" = -1000001 -1000000 255 255 2015590511 0 1 0 # OVERFLOW
  1588000.000000 1589280.966667 65536 255 1 2 4 0 # NUMERIC
  ...
  1592443.033333 1593211.000000 255 9765785 1 2 4 0 # NUMERIC
  1593211.000000 1593979.937500 255 2015590511 1 2 4 0 # NUMERIC
  1593979.937500 1595710.000000 255 65280 1 2 4 0 # NUMERIC
  "=" = 1100000000 1100000000 15906840 0 0 0 1 0 4 # UNDEFINE
} # LEG DMS


DMS

Or for TEXT:

Version = 630
Name = LITHOLOGY.LEG
Units = Unspecified
DataType = TEXT
Active = 1
PrimaryOnly = 0
SecondaryOnly = 0
LazyLoad = 1
Visible = 1
IdentifyVisible = 1
SelectableVisible = 1
LabelVisibility = 2
HideAll = 0
ZoomVisibilityLevel = 1
DataFile = SELECTEDHOLECOLLARS

LEG
"P_GSP" = "P_GSP"
"AGGL" = 16777215 16764108 0 -1 1 0 3 0 # TEXTITEM
...
"ZCGW" = 16777215 255 12 16777215 2 1 4 0 # TEXTITEM
"ZCLY" = 16777216 255 8 16777215 2 1 4 0 # TEXTITEM
"=" = 15000804 15000804 15000804 0 -1 0 3 0 # UNDEFINETEXT

{ } # LEG
      */

      string[] lines = File.ReadAllLines(filename);
      // Rows are built on the fixed schema, so Load and the lookups can rely on column names and
      // types whatever the legend contains.
      DataTable colTable = CreateEmptyColourTable(filename);

      char[] eqSpliter = new char[] { '=' };
      char[] valueSpliter = new char[] { '\t' };
      char[] quoteChar = new char[] { '\"', ' ' };

      // boolIsText follows the last DataType header and starts as numeric. boolHasLeg is true from
      // the LEG marker until a line that is exactly }. boolName starts as the caller's scheme, is
      // replaced by any Name header, and becomes P_Name of every row added after that.
      bool boolIsText = false;

      bool boolHasLeg = false;
      string boolName = scheme;

      // Lines are split on '=', so the key decides the handling. A line with one part is either a
      // closing brace or a data row inside LEG. A line with two parts is a header setting. Inside
      // LEG a text legend's lines are kept whole as one part, since their rows contain '='. Other
      // lines with several '=' signs have three or more parts and hit no case.
      foreach (string line in lines)
      {
        string[] items = line.Split(eqSpliter);
        if (boolHasLeg && boolIsText && items.Length > 1)
          items = new string[] { line };
        string key = items[0].Trim();
        switch (items.Length)
        {
          case 1:
            switch (key)
            {
              case "LEG":
                boolHasLeg = true;
                break;
              // Only a line that trims to exactly } ends the block. A closing line with text after
              // the brace is not matched here and goes to the default branch.
              case "}":
                // }
                if (boolHasLeg)
                  boolHasLeg = false;
                break;
              default:
                if (boolHasLeg)
                {
                  // 1588000.000000 1589280.966667 65536 255 1 2 4 0 # NUMERIC
                  // "ZCGW" = 16777215 255 12 16777215 2 1 4 0 # TEXTITEM

                  string[] parms = key.Split(valueSpliter);
                  // Remove possible comment at end of the line
                  if (parms.Length > 1)
                  {
                    // Only the last field is cut at '#', and only when '#' is not its first
                    // character. "0 # NUMERIC" becomes "0 ", which Convert.ToInt32 still accepts
                    // because surrounding whitespace is allowed.
                    int commentPos = parms[parms.Length - 1].IndexOf('#');
                    if (commentPos > 0)
                      parms[parms.Length - 1] = parms[parms.Length - 1].Substring(0, commentPos);
                  }

                  DataRow row = colTable.NewRow();
                  // A missing field, an unparsable number or a value beyond Int32 range throws
                  // inside this try, and the empty catch drops only that row, so malformed lines
                  // inside the LEG block vanish without notice.
                  try
                  {
                    if (boolIsText) // text
                    {
                      //  "AGGL" = 16777215 16764108 0 -1 1 0 3 0 # TEXTITEM

                      row[LUTCOL_TEXT_VALUE] = parms[0].Trim(quoteChar);

                      // The raw text is compared because 4278190080 is above Int32.MaxValue and
                      // Convert.ToInt32 would overflow on it. It is stored as -1, which
                      // GetBackAndForeColor and GetPenColor turn into Color.Transparent. Other
                      // values above Int32.MaxValue still overflow and drop the row.
                      if (parms[2] == "4278190080")
                        row[LUTCOL_FOREGROUND] = -1;
                      else
                        row[LUTCOL_FOREGROUND] = BGRToRGB(Convert.ToInt32(parms[2]));

                      if (parms[3] == "4278190080")
                        row[LUTCOL_BACKGROUND] = -1;
                      else
                        row[LUTCOL_BACKGROUND] = BGRToRGB(Convert.ToInt32(parms[3]));

                      // A style of 0 is forced to 1 before it is stored as P_Psty. In the numeric
                      // branch the same check moves field 4 to 1 before it becomes the fill
                      // pattern.
                      if (parms[6] == "0")
                        parms[6] = "1";

                      // Here field 4 keeps a 0 as read, and GetPattern accepts 0, so a text row
                      // can select Bitmap_0.bmp.
                      row[LUTCOL_FILLPATTERN] = Convert.ToInt32(parms[4]);

                      if (parms[5] == "4278190080")
                        row[LUTCOL_PENCOLOR] = -1;
                      else
                        row[LUTCOL_PENCOLOR] = BGRToRGB(Convert.ToInt32(parms[5]));

                      row[LUTCOL_PENSTYLE] = Convert.ToInt32(parms[6]);
                      row[LUTCOL_PENPATTERN] = Convert.ToInt32(parms[7]);
                    }
                    else // numeric
                    {
                      // 1588000.000000 1589280.966667 65536 255 1 2 4 0 # NUMERIC
                      row[LUTCOL_NUMERIC_FROM] = Convert.ToDouble(parms[0].Trim(quoteChar), System.Globalization.CultureInfo.InvariantCulture);
                      // Both bounds are parsed with the invariant culture, so '.' is the decimal
                      // separator whatever the machine locale; quotes and spaces are trimmed
                      // first.
                      row[LUTCOL_NUMERIC_TO] = Convert.ToDouble(parms[1].Trim(quoteChar), System.Globalization.CultureInfo.InvariantCulture);

                      if (parms[2] == "4278190080")
                        row[LUTCOL_FOREGROUND] = -1;
                      else
                        row[LUTCOL_FOREGROUND] = BGRToRGB(Convert.ToInt32(parms[2]));

                      if (parms[3] == "4278190080")
                        row[LUTCOL_BACKGROUND] = -1;
                      else
                        row[LUTCOL_BACKGROUND] = BGRToRGB(Convert.ToInt32(parms[3]));

                      if (parms[4] == "0")
                        parms[4] = "1";

                      row[LUTCOL_FILLPATTERN] = Convert.ToInt32(parms[4]);

                      if (parms[5] == "4278190080")
                        row[LUTCOL_PENCOLOR] = -1;
                      else
                        row[LUTCOL_PENCOLOR] = BGRToRGB(Convert.ToInt32(parms[5]));

                      row[LUTCOL_PENSTYLE] = Convert.ToInt32(parms[6]);
                      row[LUTCOL_PENPATTERN] = Convert.ToInt32(parms[7]);
                    }

                    // Set after the colour fields, so a row whose conversion fails never reaches
                    // Rows.Add. With an empty scheme and Name = LITHOLOGY.LEG, every row gets
                    // P_Name LITHOLOGY.LEG.
                    row[LUTCOL_ID] = boolName;

                    colTable.Rows.Add(row);
                  }
                  catch { }
                }
                break;
            }
            break;
          case 2:
            switch (key)
            {
              case "DataType":
                // Only TEXT and NUMERICCONTINUOUS change the mode; any other DataType leaves the
                // previous setting, which is numeric by default.
                if (items[1].Trim() == "TEXT")
                {
                  boolIsText = true;
                }
                else if (items[1].Trim() == "NUMERICCONTINUOUS")
                {
                  boolIsText = false;
                }
                break;

              // LEG followed by '=' on the same line also opens the data block.
              case "LEG":
                boolHasLeg = true;
                break;

              case "Name":
                // Trimming quotes and spaces gives Name = "X" and Name = X the same ID.
                boolName = items[1].Trim(quoteChar);
                break;
            }

            break;
        }
      }

      return colTable;
    }

    /// <summary>
    /// Create an empty MapInfo Subtype_Table
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private static DataTable CreateEmptyColourTable(string name)
    {
      // Readers go by column name, so order does not matter. The typed double columns make the
      // Select range filter compare numbers rather than strings.
      DataTable colTable = new DataTable(name);
      colTable.Columns.Add(LUTCOL_ID, typeof(string));
      colTable.Columns.Add(LUTCOL_NUMERIC_FROM, typeof(double));
      colTable.Columns.Add(LUTCOL_NUMERIC_TO, typeof(double));
      colTable.Columns.Add(LUTCOL_TEXT_VALUE, typeof(string));
      colTable.Columns.Add(LUTCOL_FILLPATTERN, typeof(int));
      colTable.Columns.Add(LUTCOL_FOREGROUND, typeof(int));
      colTable.Columns.Add(LUTCOL_BACKGROUND, typeof(int));
      colTable.Columns.Add(LUTCOL_PENSTYLE, typeof(int));
      colTable.Columns.Add(LUTCOL_PENPATTERN, typeof(int));
      colTable.Columns.Add(LUTCOL_PENCOLOR, typeof(int));

      return colTable;
    }

    /// <summary>
    /// Detect color tables in filename
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public static string[] ContainingColourTables(string filename)
    {
      // A null filename gives null, and an unrecognised extension gives an empty array.
      List<string> schemes = new List<string>();

      if (filename == null)
        return null;

      switch (Path.GetExtension(filename).ToUpper())
      {
        case ".TAB":
          // A .TAB may hold several schemes, so every distinct P_Name is listed; unlike LoadTab,
          // no scheme is passed to ReadAll here.
          DataTable dt = MapInfoTable.ReadAll(filename);
          if (dt != null)
            schemes.AddRange(DatabaseView.GetFieldDistinctArray(dt, LUTCOL_ID));
          break;
        case ".LEG":
          // A legend yields one scheme. Parsed with an empty scheme, its first row's P_Name is the
          // Name header when there is one; a legend with no rows adds nothing.
          DataTable tab = LoadLeg(filename, "");
          if (tab != null && tab.Rows.Count > 0)
            schemes.Add(tab.Rows[0][LUTCOL_ID].ToString());
          break;
      }

      return schemes.ToArray();
    }

    /// <summary>
    /// Turns the rectangle into the corner order the slicing code expects: 0 top-left, 1 top-right,
    /// 2 bottom-right, 3 bottom-left.
    /// </summary>
    public void ExportTraceShade(IGraphicsStream gs, ArrayList metadata, LogView dataSource, double depthFrom, double depthTo, RectangleF rect)
    {
      PointF[] pts = new PointF[4];
      pts[0].X = rect.Left; pts[0].Y = rect.Top;
      pts[1].X = rect.Right; pts[1].Y = rect.Top;
      pts[2].X = rect.Right; pts[2].Y = rect.Bottom;
      pts[3].X = rect.Left; pts[3].Y = rect.Bottom;

      ExportTraceShade(gs, metadata, dataSource, depthFrom, depthTo, pts);

    }

    /// <summary>
    /// The from, to and value arrays are matched by index, so the queries must return the same
    /// intervals in the same order. Each interval maps to a fraction of the window. With window 100
    /// to 200 and interval 120 to 150, the slice runs from 0.2 to 0.5; an interval starting before
    /// 100 is clamped to 0, and one ending past 200 is clamped to 1.
    /// </summary>
    public void ExportTraceShade(IGraphicsStream gs, ArrayList metadata, LogView dataSource, double depthFrom, double depthTo, PointF[] polygon)
    {
      DataTable dt = dataSource[_colorByTable];
      DrillholeProject project = DrillholeProject.DefaultProject;
      // Interval depth column names come from the default project's assay mapping for this table.
      string depthFromName = project[_colorByTable, AssayFields.From];
      string depthToName = project[_colorByTable, AssayFields.To];
      double[] dataFrom = dataSource.QueryNumeric(_colorByTable, depthFromName, depthFrom, depthTo);
      double[] dataTo = dataSource.QueryNumeric(_colorByTable, depthToName, depthFrom, depthTo);

      double depthLength = depthTo - depthFrom;

      switch (_lutType)
      {
        case LUT_Type.Numeric:
          double[] data = dataSource.QueryNumeric(_colorByTable, _colorByField, depthFrom, depthTo);
          DataRow lutEntry;
          PointF[] polySlice = new PointF[4];
          double percentStart, percentEnd;

          for (int i = 0; i < data.Length; i++)
          {
            lutEntry = GetLutEntryForValue(data[i]);
            if (lutEntry != null)
            {
              if (dataFrom[i] > depthFrom)
                percentStart = (dataFrom[i] - depthFrom) / depthLength;
              else
                percentStart = 0;

              if (dataTo[i] < depthTo)
                percentEnd = (dataTo[i] - depthFrom) / depthLength;
              else
                percentEnd = 1;
              ExportTracePolygonSlice(gs, metadata, percentStart, percentEnd, polygon, ref polySlice, lutEntry);
            }
            else
            {
              if (dataFrom[i] > depthFrom)
                percentStart = (dataFrom[i] - depthFrom) / depthLength;
              else
                percentStart = 0;

              if (dataTo[i] < depthTo)
                percentEnd = (dataTo[i] - depthFrom) / depthLength;
              else
                percentEnd = 1;
              // With no lookup row, a non-empty interval is drawn over the whole polygon passed in
              // rather than a slice, with a black pen and fill pattern 1. DrawTraceShade skips
              // such intervals instead.
              if (percentStart != percentEnd)
              {

                gs.PenPattern = 2;
                gs.PenColor = Color.Black;
                gs.PenWidth = 1.0f;
                gs.FillPattern = 1;
                gs.Polygon(polygon, metadata);
              }
            }
          }
          break;
        case LUT_Type.Text:
          string[] dataText = dataSource.QueryText(_colorByTable, _colorByField, depthFrom, depthTo);
          DataRow lutEntry2;
          PointF[] polySlice2 = new PointF[4];
          double percentStart2, percentEnd2;

          for (int i = 0; i < dataText.Length; i++)
          {
            // Unmatched text values are skipped here, unlike unmatched numbers above.
            lutEntry2 = GetLutEntryForText(dataText[i]);
            if (lutEntry2 != null)
            {
              if (dataFrom[i] > depthFrom)
                percentStart2 = (dataFrom[i] - depthFrom) / depthLength;
              else
                percentStart2 = 0;

              if (dataTo[i] < depthTo)
                percentEnd2 = (dataTo[i] - depthFrom) / depthLength;
              else
                percentEnd2 = 1;

              ExportTracePolygonSlice(gs, metadata, percentStart2, percentEnd2, polygon, ref polySlice2, lutEntry2);
            }

          }
          break;
        default:
          return;
      }
    }

    /// <summary>
    /// polySlice is a four-point buffer owned by the caller and overwritten on every call, so no
    /// array is allocated per interval.
    /// </summary>
    private void ExportTracePolygonSlice(IGraphicsStream gs, ArrayList metadata, double percentStart, double percentEnd, PointF[] polygon, ref PointF[] polySlice, DataRow lutEntry)
    {
      // Skips empty or reversed slices. For example, an interval lying wholly below the window
      // gets a start of at least 1 and an end clamped to 1, so it is skipped.
      if (percentStart >= percentEnd)
        return;

      int pattern;
      Color lineColor;
      Color foreColor;
      Color backColor;

      GetDrawStyle(lutEntry, out pattern, out lineColor, out foreColor, out backColor);

      // Center position and surface shade
      polySlice[0].X = polygon[0].X;
      polySlice[3].X = polygon[3].X;
      // Right-side points are interpolated down edge 1→2, and the left points copy their Y values
      // with the left X values. A rectangle 0 to 10 wide and 0 to 100 high with fractions 0.2 and
      // 0.5 gives (0,20), (10,20), (10,50), (0,50).
      polySlice[1] = GetPointPercentAlongLine(polygon[1], polygon[2], percentStart);
      polySlice[0].Y = polySlice[1].Y;
      polySlice[2] = GetPointPercentAlongLine(polygon[1], polygon[2], percentEnd);
      polySlice[3].Y = polySlice[2].Y;

      ExportTracePolygon(gs, metadata, polySlice, pattern, foreColor, backColor, lineColor);
    }

    /// <summary>
    /// Matches the half-open range From &lt;= value &lt; To, so a value equal to one row's To falls
    /// into the next row. A value equal to the top bound of the last range finds nothing and
    /// returns null.
    /// </summary>
    private DataRow GetLutEntryForValue(double value)
    {
      // We search for all eligible rows even though there should only be one
      // as a fallback for ranges that overlap
      DataRow[] rows = _colorTableData.Select(string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0} >= {1}) AND ({0} < {2})", value, LUTCOL_NUMERIC_FROM, LUTCOL_NUMERIC_TO));
      if (rows.Length > 0)
        return rows[0];
      return null;
    }

    private DataRow GetLutEntryForText(string value)
    {
      // We search for all eligible rows even though there should only be one
      // as a fallback for ranges that overlap
      string escapedValue = value == null ? null : value.Replace("'", "''");
      // Doubling single quotes keeps the value a single string literal in the filter, so O'Brien
      // becomes 'O''Brien'. Tables from CreateEmptyColourTable keep the DataTable default of
      // CaseSensitive false, so aggl matches AGGL.
      DataRow[] rows = _colorTableData.Select(string.Format("({0} = '{1}')", LUTCOL_TEXT_VALUE, escapedValue));
      if (rows.Length > 0)
        return rows[0];
      return null;
    }

    /// <summary>
    /// Both the GDI+ path and the graphics-stream path take pattern, outline and fill colours from
    /// a row through this one method.
    /// </summary>
    private void GetDrawStyle(DataRow row, out int pattern, out Color lineColor, out Color foreColor, out Color backColor)
    {
      pattern = GetPattern(row);
      lineColor = GetPenColor(row);
      GetBackAndForeColor(row, out foreColor, out backColor);
    }

    private int GetPattern(DataRow row)
    {
      try
      {
        int pattern = Convert.ToInt32(row[LUTCOL_FILLPATTERN]);
        // Patterns outside 0 to 175, and cells that cannot convert such as DBNull, fall back to 1.
        // For example, 200 becomes 1 and GDI+ drawing loads Bitmap_1.bmp.
        if (pattern < 0 || pattern > 175)
          pattern = 1;
        return pattern;
      }
      catch
      {
        return 1;
      }
    }

    private Color GetPenColor(DataRow row)
    {
      try
      {
        Color color = Color.Black;
        // Pen style 1 means no outline whatever the colour. Text legend rows with style 0 were
        // stored as 1, so they also draw no outline. Any read or conversion failure gives black.
        int penStyle = Convert.ToInt32(row[LUTCOL_PENSTYLE]);
        if (penStyle == 1)
          color = Color.Transparent;
        else
        {
          // Stored colours have their top byte cleared, so FromArgb(255, ...) restores full
          // opacity; 0x00FF0000 becomes opaque red.
          int penColor = Convert.ToInt32(row[LUTCOL_PENCOLOR]);
          if (penColor == -1)
            color = Color.Transparent;
          else
            color = Color.FromArgb(255, Color.FromArgb(penColor));
        }
        return color;
      }
      catch
      {
        return Color.Black;
      }
    }

    private void GetBackAndForeColor(DataRow row, out Color colorFG, out Color colorBG)
    {
      // There is no try here, so a DBNull colour cell throws out to the drawing method. -1 becomes
      // Color.Transparent, whose alpha of 0 makes ExportTracePolygon fall back to pattern 1.
      int backColor = Convert.ToInt32(row[LUTCOL_BACKGROUND]);
      int foreColor = Convert.ToInt32(row[LUTCOL_FOREGROUND]);

      if (foreColor == -1)
        colorFG = Color.Transparent;
      else
        colorFG = Color.FromArgb(255, Color.FromArgb(foreColor));

      // BackColor
      if (backColor == -1)
        colorBG = Color.Transparent;
      else
        colorBG = Color.FromArgb(255, Color.FromArgb(backColor));
    }

    /// <summary>
    /// Pen settings are fixed at pattern 2, black, width 1. A foreground with alpha below 255, such
    /// as the -1 case, switches the fill to pattern 1 instead of the row's pattern.
    /// </summary>
    private void ExportTracePolygon(IGraphicsStream gs, ArrayList metadata, PointF[] polygon, int pattern, Color foreground, Color background, Color penColor)
    {
      gs.PenPattern = 2;
      gs.PenColor = Color.Black;
      gs.PenWidth = 1.0f;
      if (foreground.A < 255)
        gs.FillPattern = 1;
      else
        gs.FillPattern = pattern;
      gs.FillForegroundColor = foreground;
      gs.FillBackgroundColor = background;

      gs.Polygon(polygon, metadata);
    }

    /// <summary>
    /// Builds the same corner order as the ExportTraceShade rectangle overload before slicing.
    /// </summary>
    public void DrawTraceShade(Graphics g, LogView dataSource, double depthFrom, double depthTo, RectangleF rect)
    {
      PointF[] pts = new PointF[4];
      pts[0].X = rect.Left; pts[0].Y = rect.Top;
      pts[1].X = rect.Right; pts[1].Y = rect.Top;
      pts[2].X = rect.Right; pts[2].Y = rect.Bottom;
      pts[3].X = rect.Left; pts[3].Y = rect.Bottom;

      DrawTraceShade(g, dataSource, depthFrom, depthTo, pts);

    }

    public void DrawTraceShade(Graphics g, LogView dataSource, double depthFrom, double depthTo, PointF[] polygon)
    {
      DataTable dt = dataSource[_colorByTable];
      // This path needs the default project to be a MapInfoDrillholeProject, or the cast throws
      // InvalidCastException. The first field assignment is discarded; only the from and to names
      // are used.
      MapInfoDrillholeProject project = (MapInfoDrillholeProject)DrillholeProject.DefaultProject;
      string depthFromName, depthToName, tmp;
      project.GetAssayFieldAssignments(_colorByTable, out tmp, out depthFromName, out depthToName);
      double[] dataFrom = dataSource.QueryNumeric(_colorByTable, depthFromName, depthFrom, depthTo);
      double[] dataTo = dataSource.QueryNumeric(_colorByTable, depthToName, depthFrom, depthTo);

      double depthLength = depthTo - depthFrom;

      switch (_lutType)
      {
        case LUT_Type.Numeric:
          double[] data = dataSource.QueryNumeric(_colorByTable, _colorByField, depthFrom, depthTo);
          DataRow lutEntry;
          PointF[] polySlice = new PointF[4];
          double percentStart, percentEnd;

          for (int i = 0; i < data.Length; i++)
          {
            // Intervals without a lookup entry are left unpainted here.
            lutEntry = GetLutEntryForValue(data[i]);
            if (lutEntry != null)
            {
              if (dataFrom[i] > depthFrom)
                percentStart = (dataFrom[i] - depthFrom) / depthLength;
              else
                percentStart = 0;

              if (dataTo[i] < depthTo)
                percentEnd = (dataTo[i] - depthFrom) / depthLength;
              else
                percentEnd = 1;

              DrawTracePolygonSlice(g, percentStart, percentEnd, polygon, ref polySlice, lutEntry);
            }

          }
          break;
        case LUT_Type.Text:
          string[] dataText = dataSource.QueryText(_colorByTable, _colorByField, depthFrom, depthTo);
          DataRow lutEntry2;
          PointF[] polySlice2 = new PointF[4];
          double percentStart2, percentEnd2;

          for (int i = 0; i < dataText.Length; i++)
          {
            lutEntry2 = GetLutEntryForText(dataText[i]);
            if (lutEntry2 != null)
            {
              if (dataFrom[i] > depthFrom)
                percentStart2 = (dataFrom[i] - depthFrom) / depthLength;
              else
                percentStart2 = 0;

              if (dataTo[i] < depthTo)
                percentEnd2 = (dataTo[i] - depthFrom) / depthLength;
              else
                percentEnd2 = 1;

              DrawTracePolygonSlice(g, percentStart2, percentEnd2, polygon, ref polySlice2, lutEntry2);
            }

          }
          break;
        default:
          return;
      }
    }

    private PointF GetPointPercentAlongLine(PointF pointStart, PointF pointEnd, double percent)
    {
      PointF pointPercent;

      // Total change on X axis (could be negative)
      double dx = pointEnd.X - pointStart.X;

      // Total change on Y axis (could be negative)
      double dy = pointEnd.Y - pointStart.Y;

      // Linear interpolation: percent 0 gives pointStart and 1 gives pointEnd, while 0.25 along
      // (10,0)→(10,100) gives (10,25). Values outside 0 to 1 extrapolate beyond the segment.
      pointPercent = new PointF(pointStart.X + (float)(dx * percent), pointStart.Y + (float)(dy * percent));

      return pointPercent;
    }

    private void DrawTracePolygon(Graphics g, PointF[] polygon, int pattern, Color foreground, Color background, Color penColor)
    {
      // Each call reads Bitmap_{pattern}.bmp from the pattern folder, so a missing file throws
      // from Image.FromFile. ReColor then writes palette entries 0 and 1, so the image must be
      // palette-based with at least two entries.
      string bmpFilename = Path.Combine(_patternDirectory, string.Format("Bitmap_{0}.bmp", pattern));
      using (Bitmap bitmap = (Bitmap)Image.FromFile(bmpFilename, true))
      {
        using (Bitmap newbitmap = ReColor(bitmap, background, foreground))
        {
          using (TextureBrush brush = new TextureBrush(newbitmap, WrapMode.Tile))
          {
            g.FillPolygon(brush, polygon);
          }
        }
      }

      // Color equality also compares known-colour identity, so this test matches the
      // Color.Transparent that GetPenColor returns, not every colour with zero alpha.
      if (penColor != Color.Transparent)
      {
        using (Pen pen = new Pen(penColor))
        {
          g.DrawPolygon(pen, polygon);
        }
      }
    }

    /// <summary>
    /// Uses the same slice geometry as ExportTracePolygonSlice, but draws through GDI+ with a
    /// recoloured pattern bitmap and the row's pen colour.
    /// </summary>
    private void DrawTracePolygonSlice(Graphics g, double percentStart, double percentEnd, PointF[] polygon, ref PointF[] polySlice, DataRow lutEntry)
    {
      int pattern;
      Color lineColor;
      Color foreColor;
      Color backColor;

      GetDrawStyle(lutEntry, out pattern, out lineColor, out foreColor, out backColor);

      // Center position and surface shade
      polySlice[0].X = polygon[0].X;
      polySlice[3].X = polygon[3].X;
      polySlice[1] = GetPointPercentAlongLine(polygon[1], polygon[2], percentStart);
      polySlice[0].Y = polySlice[1].Y;
      polySlice[2] = GetPointPercentAlongLine(polygon[1], polygon[2], percentEnd);
      polySlice[3].Y = polySlice[2].Y;

      DrawTracePolygon(g, polySlice, pattern, foreColor, backColor, lineColor);
    }

    /// <summary>
    /// Rectangle form of DrawTracePolygon, with the same bitmap loading, recolouring and outline
    /// rule.
    /// </summary>
    private void DrawTraceRect(Graphics g, RectangleF rect, int pattern, Color foreground, Color background, Color penColor)
    {
      string bmpFilename = Path.Combine(_patternDirectory, string.Format("Bitmap_{0}.bmp", pattern));
      using (Bitmap bitmap = (Bitmap)Image.FromFile(bmpFilename, true))
      {
        using (Bitmap newbitmap = ReColor(bitmap, background, foreground))
        {
          using (TextureBrush brush = new TextureBrush(newbitmap, WrapMode.Tile))
          {
            g.FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
          }
        }
      }

      if (penColor != Color.Transparent)
      {
        using (Pen pen = new Pen(penColor))
        {
          g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }
      }
    }

    /// <summary>
    /// Function to recolor a pattern
    /// </summary>
    /// <param name="b"> The original pattern image</param>
    /// <param name="newWhiteColor"> The new white color that will be in the </param>
    /// <param name="newBlackColor"></param>
    /// <returns></returns>
    public Bitmap ReColor(Bitmap b, Color newWhiteColor, Color newBlackColor)
    {
      //first stage: get the palette from the image.
      System.Drawing.Imaging.ColorPalette p = b.Palette;
      //change just the color you want
      p.Entries[0] = newBlackColor; //b&W pattern are 1 bit per pixel, thus the 2 color entries
      // Callers pass the row background as newWhiteColor and the foreground as newBlackColor, so
      // pattern pixels of index 0 take the foreground and index 1 the background. Palette returns
      // a copy, which is why it is edited and then assigned back to the bitmap.
      p.Entries[1] = newWhiteColor;
      //apply the changes...
      b.Palette = p;
      //this is an extra step to create a new bitmap from the pattern.
      return new Bitmap(b);
    }
  }
}
