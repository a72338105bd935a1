/*
 * Event handlers for the grid colouring form, each turning a control change into an update of the
 * shared `_model`, then repainting and calling `Touched` with a short label. The LUT combo and the
 * LUT editor process reload the colour table. The method and clip-key radio buttons switch the
 * display type and clip limits. The breaks `DataTable` handlers keep the value, percentage,
 * percentile and colour columns in step and rebuild `_model.listMetaRange` in key order. The sun
 * and highlight controls mirror each other and push shading settings through `SunToModel` then
 * `SunAutoApply`. Most handlers first return when `bPreventChangeMessages` is set, so
 * model-to-control updates do not feed back.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using static Galrono.Windows.Forms.AngleButton;

namespace GridColouring
{
  /// <summary>
  /// Summary description for GridColorForm.
  /// </summary>
  public partial class GridColorForm : UtilityForm
  {
    #region Events

    /// <summary>
    /// Handles a new LUT selection: loads the colour table by file name, may offer to switch all
    /// ranges to automatic colouring, recounts, then refreshes the controls, colour bar and
    /// histogram.
    /// </summary>
    private void OnLUT( object sender, EventArgs e )
    {
      // Returning here keeps programmatic combo updates from reloading the LUT.
      if ( bPreventChangeMessages ) return;
      int nComboLUT = comboLUT.SelectedIndex;
      // SelectedIndex is -1 when nothing is selected, so there is no item to cast.
      if ( nComboLUT < 0 ) return;
      ColorLutItem item = (ColorLutItem)comboLUT.Items[ nComboLUT ];
      // Both the current colour map and `nLUTIndex` are remembered; `LUTEditorExited` restores the
      // selection from `nLUTIndex` after the combo is rebuilt.
      _strCurrentColorMap = (ColorLutItem)comboLUT.SelectedItem;
      nLUTIndex = nComboLUT;

      //
      // Get the LUT:
      //
      string strNameLUT = "";
      string lutPath = item.strColorLutPath;
      string name = item.ToString();
      try
      {
        // `Path.GetFileName` can throw on a malformed path; the catch returns before the model is
        // touched, so the previous LUT stays loaded.
        strNameLUT = System.IO.Path.GetFileName( lutPath );
      }
      catch 
      { 
        return; 
      }
      // Only the file name, not the full path, is stored, and `LoadColorLUTByName` is handed
      // `_mapInfo` to load it.
      _model._sNameLUT = strNameLUT;
      _model.LoadColorLUTByName( _mapInfo );


      // The automatic-colour question only applies to the three range display types, which keep
      // per-range colours in `listMetaRange`.
      bool bCheckAuto = (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES ) ||
                        (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_VALUE_RANGES ) ||
                        (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES );
      if ( bCheckAuto )
      {
        // Starts true and becomes false on the first range already marked automatic, so the
        // question is asked only when no range is automatic; with an empty list it is still asked.
        bool bIsAutomatic = true;
        int nListCount = _model.listMetaRange.Count;
        for ( int i = 0; i < nListCount; i++ )
        {
          MetaRange range = (MetaRange)_model.listMetaRange[ i ];
          if ( range.bAutomatic )
          {
            bIsAutomatic = false;
            break;
          }
        }
        if ( bIsAutomatic )
        {
          string msg = Resource.UseAutomatic;
          string msgAuto = Resource.AskChangeToAutomatic;
          // On Yes every range is flagged automatic, so the recount below can give them colours
          // from the new LUT.
          DialogResult result = MessageBox.Show( this, msgAuto, msg, MessageBoxButtons.YesNo );
          if ( result == DialogResult.Yes )
          {
            for ( int i = 0; i < nListCount; i++ )
            {
              MetaRange range = (MetaRange)_model.listMetaRange[ i ];
              range.bAutomatic = true;
            }
          }
        }
      }

      // The recount runs after the flags are settled so automatic colours come from the newly
      // loaded LUT.
      _model.remakeAllAutomaticAndCount( true, true );
      // The control and paint updates run through `Invoke`, which executes the delegate on the
      // form's UI thread.
      Invoke( new MethodInvoker( delegate 
      {
        ModelToControls( false, false, false, false, true, false, false );
        PaintColorBar();
        PaintHistogramDisplay( true, false );
        return;
      } ) );
      // Marks the form changed with the label "LUT" once the whole update has finished.
      Touched( "LUT" );
    }

    /// <summary>
    /// Adds the chosen LUT file as a new combo item and selects it, which raises the combo's
    /// selection-change event.
    /// </summary>
    private void loadBtn_Click( object sender, EventArgs e )
    {
      if ( openLutFileDialog.ShowDialog() == DialogResult.OK )
      {
        // `Items.Add` returns the new item's index, used straight away as the selection.
        int nItem = comboLUT.Items.Add( new ColorLutItem( openLutFileDialog.FileName ) );
        comboLUT.SelectedIndex = nItem;
      }
    }

    private void saveLutBtn_Click( object sender, EventArgs e )
    {
    }

    /// <summary>
    /// Starts the external LUT editor with the process id it should treat as its parent, and
    /// watches for it to exit so the LUT list can be reloaded.
    /// </summary>
    private void newBtn_Click( object sender, EventArgs e )
    {
      Process p = new Process();
      int nProcessID;
      string strExeLUT = "";

      // With owner parenting the current process id is passed, otherwise the parent id reported by
      // `MIConnection`.
      if (UseOwnerParenting)
      {
        nProcessID = Process.GetCurrentProcess().Id;
      }
      else
      {
        // The else branch uses the process id returned by `MIConnection.GetParentProcessID`.
        nProcessID = MIConnection.GetParentProcessID();
      }
      p.EnableRaisingEvents = false;
      // The editor is looked for in the program directory's Plug-Ins subfolder first, then in the
      // program directory itself; if neither exists an error is shown and nothing starts.
      if ( File.Exists( _mapInfo.GetDiscoverProgramDirectory() + "\\Plug-Ins\\LUTEditor.exe" ) )
      {
        strExeLUT = _mapInfo.GetDiscoverProgramDirectory() + "Plug-Ins\\LUTEditor.exe";
      }
      else if ( File.Exists( _mapInfo.GetDiscoverProgramDirectory() + "\\LUTEditor.exe" ) )
      {
        strExeLUT = _mapInfo.GetDiscoverProgramDirectory() + "LUTEditor.exe";
      }
      else
      {
        MessageBox.Show( Resource.LUTEditorNotFoundLabel, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
        return;
      }
      p.StartInfo.FileName = strExeLUT;
      // The leading switch depends on the lower-cased file name of the help path without its
      // extension; any name other than the two tested falls to the last branch.
      string strExeFileName = System.IO.Path.GetFileNameWithoutExtension( _mapInfo.HelpPath() ).ToLower();
      if ( strExeFileName == "discover" )
      {
        p.StartInfo.Arguments = string.Format( "-disc -mapinfo -PID {0}", nProcessID );
      }
      else if ( strExeFileName == "crimeprofiler" )
      {
        p.StartInfo.Arguments = string.Format( "-cp -mapinfo -PID {0}", nProcessID );
      }
      else
      {
        p.StartInfo.Arguments = string.Format( "-engage3D -mapinfo -PID {0}", nProcessID );
      }
      // The Exited handler is attached and `EnableRaisingEvents` turned on before `Start`, so the
      // exit is reported.
      p.Exited += LUTEditorExited;
      p.EnableRaisingEvents = true;
      try
      {
        // A start failure is caught and shown with the same not-found message as a missing file.
        p.Start();
      }
      catch
      {
        MessageBox.Show( Resource.LUTEditorNotFoundLabel, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
      }
    }

    /// <summary>
    /// Runs when the editor exits and rebuilds the LUT combo, then reselects the entry remembered
    /// in `nLUTIndex`.
    /// </summary>
    private void LUTEditorExited( object sender, EventArgs e )
    {
      MethodInvoker mi = null;
      // The reload happens only when the event arrives off the UI thread; the work is then
      // marshalled with `Invoke`.
      if ( InvokeRequired )
      {
        if ( mi == null )
          mi = new MethodInvoker( delegate()
                  {
                    LoadComboLUT();
                    comboLUT.SelectedIndex = nLUTIndex;
                  } );
        Invoke( mi );
      }
    }

    /// <summary>
    /// Switches the colouring method from the radio button that became checked and enables or
    /// disables the LUT controls to match.
    /// </summary>
    private void OnMethod( object sender, EventArgs e )
    {
      if ( bPreventChangeMessages ) return;

      RadioButton rb = (RadioButton)sender;
      // CheckedChanged fires for the button being unchecked as well, so this return makes the work
      // run once per switch.
      if ( !rb.Checked ) return;

      int nType;

      // The value stays 0 if the sender is none of the six buttons.
      nType = 0;
      if ( sender == radioAutoClip ) 
        nType = MetaHolder.DISPLAY_TYPE_AUTOCLIP;
      else if ( sender == radioEqualization ) 
        nType = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
      else if ( sender == radioPercentile ) 
        nType = MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES;
      else if ( sender == radioData ) 
        nType = MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
      else if ( sender == radioAdvanced ) 
        nType = MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES;
      else if ( sender == radioRGB )
        nType = MetaHolder.DISPLAY_TYPE_RGB;

      _model._nDisplayType = nType;
      // Percentile ranges turn all automatic flags off and push the ranges to the controls before
      // the recount.
      if ( nType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES )
      {
        _model.turnOffAllAutomatic();
        ModelToControls( false, false, false, false, true, false, false );
      }
      // Recounts with the new display type, then shows the matching panel and repaints the bar.
      _model.remakeAllAutomaticAndCount( false, true );
      ShowMethodPanel( _model._nDisplayType );
      PaintColorBar();

      // In RGB mode colours do not come from a LUT, so the combo, edit and factory buttons are
      // disabled; any other type enables them.
      bool lutEnableState = ( _model._nDisplayType != MetaHolder.DISPLAY_TYPE_RGB );
      //We should disable LUT enabling for RGB.
      comboLUT.Enabled = lutEnableState;
      btnLUTEdit.Enabled = lutEnableState;
      btnLUTFactory.Enabled = lutEnableState;
      Touched( "method" );
    }


    /// <summary>
    /// Sets which limits drive clipping from the checked radio button and enables only the min/max
    /// text boxes of that kind.
    /// </summary>
    private void OnClipKey( object sender, EventArgs e )
    {
      if ( bPreventChangeMessages ) return;
      RadioButton rb = (RadioButton)sender;
      // Skips the unchecking half of a radio switch.
      if ( !rb.Checked ) return;

      // Stays 0 if the sender is none of the four buttons.
      int nClipKey = 0;
      if ( sender == radioKeyGrid )
      {
        nClipKey = MetaHolder.CLIPKEY_TYPE_GRID;
      }
      else if ( sender == radioKeyValue )
      {
        nClipKey = MetaHolder.CLIPKEY_TYPE_VALUE;
      }
      else if ( sender == radioKeyPercentage )
      {
        nClipKey = MetaHolder.CLIPKEY_TYPE_PERCENTAGE;
      }
      else if ( sender == radioKeyPercentile )
      {
        nClipKey = MetaHolder.CLIPKEY_TYPE_PERCENTILE;
      }

      _model._nClipKey = nClipKey;
      bool bToControls = false;
      // The grid key resets the limits to the band's sampled minimum and maximum and to the full
      // 0–100 percentage and percentile spans; without band info nothing is reset.
      if ( nClipKey == MetaHolder.CLIPKEY_TYPE_GRID )
      {
        if ( _model._bandInfo != null )
        {
          _model._dMinCellValueToColour           = _model._bandInfo._dSampledMin;
          _model._sMinCellValueToColour           = "";
          _model._dMaxCellValueToColour           = _model._bandInfo._dSampledMax;
          _model._sMaxCellValueToColour           = "";
          _model._dMinCellValueToColourPercentage = 0;
          _model._dMaxCellValueToColourPercentage = 100;
          _model._dMinCellValueToColourPercentile = 0;
          _model._dMaxCellValueToColourPercentile = 100;
          bToControls                             = true;
        }
      }

      // Each pair of text boxes is editable only while its key is active; under the grid key all
      // six are disabled.
      textMinValue.Enabled = ( _model._nClipKey == MetaHolder.CLIPKEY_TYPE_VALUE );
      textMaxValue.Enabled = ( _model._nClipKey == MetaHolder.CLIPKEY_TYPE_VALUE );
      textMinPercentage.Enabled = ( _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTAGE );
      textMaxPercentage.Enabled = ( _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTAGE );
      textMinPercentile.Enabled = ( _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTILE );
      textMaxPercentile.Enabled = ( _model._nClipKey == MetaHolder.CLIPKEY_TYPE_PERCENTILE );

      // Limits are copied back to the controls only when they were reset above; the colour bar is
      // repainted in every case.
      Invoke( new MethodInvoker(
        delegate
        {
          if ( bToControls )
          {
            ModelToControls( false, false, true, true, false, false, false );
          }
          PaintColorBar();
        }
     ) );
    }

    /// <summary>
    /// Before a cell in the breaks table is committed, derives the other two key columns from the
    /// edited key column and, for automatic or empty colours, picks a LUT colour from the
    /// percentage.
    /// </summary>
    private void _dataTable_ColumnChanging( object sender, DataColumnChangeEventArgs e )
    {
      // Three guards: global suppression, re-entry into this handler, and `_bSyncColChanges`,
      // which is cleared while this handler writes sibling cells so the nested ColumnChanging
      // calls stop here.
      if ( bPreventChangeMessages ) return;
      if ( bPreventTableChangingMessage ) return;
      if ( !_bSyncColChanges ) return;

      // Set before any early return; each exit path must clear it again or later edits would be
      // ignored.
      bPreventTableChangingMessage = true;

      bool isPercentage = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES;
      bool isValue = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
      bool isPercentile = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES;
      // An empty proposed value, such as a cleared cell, is left alone and nothing is derived.
      string strProposedValue = e.ProposedValue.ToString();
      if ( strProposedValue == null || strProposedValue.Length == 0 )
      {
        bPreventTableChangingMessage = false;
        return;
      }

      string strEditedColumn = "";
      string colValue        = Resource.LabelValueColumn;
      string colPercentage   = Resource.LabelPercentageColumn;
      string colPercentile   = Resource.LabelPercentileColumn;
      string colColor        = Resource.LabelColorColumn;
      string colCount        = Resource.LabelCountColumn;
      double proposedValue = 0;
      double proposedPercentage = 0;
      double proposedPercentile = 0;
      Color proposedColor = System.Drawing.Color.White;
      Histogram hist = null;
      // Without band info `hist` stays null.
      if ( _model._bandInfo != null )
        hist = _model._bandInfo._histFull;

      // Each flag records which sibling column gets a derived value; only the column matching the
      // display type acts as the key.
      bool bProposedValueToBond = false;
      bool bProposedValueToColor = false;
      bool bProposedPercentageToBond = false;
      bool bProposedPercentileToBond = false;
      bool bProposedColorINdependently = false;

      // Example in percentage mode: editing the percentage cell to 25 makes `PercentageToOther`
      // fill in the matching value and percentile, and both are written back below.
      if ( isPercentage )
      {
        strEditedColumn = Resource.LabelPercentageColumn;
        if ( e.Column.ColumnName == strEditedColumn )
        {                  
          // The cast assumes the key columns hold doubles.
          proposedPercentage = (double)e.ProposedValue;
          _model.PercentageToOther( proposedPercentage, out proposedValue, out proposedPercentile );
          bProposedValueToBond = true;
          bProposedPercentileToBond = true;
        }
      }
      else if ( isValue )
      {
        strEditedColumn = Resource.LabelValueColumn;
        if ( e.Column.ColumnName == strEditedColumn )
        {                  
          proposedValue = (double)e.ProposedValue;
          _model.ValueToOther( proposedValue, out proposedPercentage, out proposedPercentile );
          bProposedPercentageToBond = true;
          bProposedPercentileToBond = true;
        }
      }
      else if ( isPercentile )
      {
        strEditedColumn = Resource.LabelPercentileColumn;
        if ( e.Column.ColumnName == strEditedColumn )
        {                  
          proposedPercentile = (double)e.ProposedValue;
          _model.PercentileToOther( proposedPercentile, out proposedValue, out proposedPercentage );
          bProposedValueToBond = true;
          bProposedPercentageToBond = true;
        }
      }

      //
      // If the color is automatic or empty, let me adjust it too.
      try
      {
        // Colour cells encode state in alpha: the colour (0,3,5,7) marks transparent, any other
        // zero-alpha colour marks automatic, and non-zero alpha is a fixed colour.
        bool bSyncColor = false;
        Color clrTransparent = Color.FromArgb( 0, 3, 5, 7 );
        // An empty colour cell is treated like an automatic one and is filled in.
        if ( e.Row[ colColor ].ToString().Length == 0 )
        {
          bSyncColor = true;
        }
        else
        {
          // If the stored value is not an int the cast throws and the catch leaves the colour
          // unchanged.
          Color clrOld = Color.FromArgb( (int)e.Row[ Resource.LabelColorColumn ] );
          if ( clrOld != clrTransparent && clrOld.A == 0 ) // If it's autimatic!
          {
            bSyncColor = true;
          }
        }

        if ( bSyncColor )
          if ( ( _model._colorLUT != null ) && ( _model._colorLUT._list256 != null ) )
          {
            // Maps the percentage onto the 256-entry LUT: 40% gives round(102) = 102, 50% gives
            // round(127.5) = 128, and 120% gives 306, clamped to 255. If the edited column is not
            // the key column, `proposedPercentage` is still 0 and entry 0 is used.
            int newB = (int)Math.Round( ( ( 255 * proposedPercentage ) / 100 ) );
            if ( newB < 0 ) 
              newB = 0;
            else if ( newB > 255 ) 
              newB = 255;
            proposedColor = _model._colorLUT._list256[ newB ];
            bProposedColorINdependently = true;
          }
      }
      catch
      {
      }

      // Cleared while siblings are written so the nested ColumnChanging events return at the guard
      // instead of deriving again.
      _bSyncColChanges = false;
      if ( bProposedPercentageToBond )
        e.Row[ colPercentage ] = proposedPercentage;
      if ( bProposedValueToBond )
        e.Row[ colValue ] = proposedValue;
      if ( bProposedPercentileToBond )
        e.Row[ colPercentile ] = proposedPercentile;
      // The LUT colour is stored with alpha forced to 0 so the cell still reads as automatic.
      if ( bProposedColorINdependently )
        e.Row[ colColor ] = Color.FromArgb( 0, proposedColor ).ToArgb();
      _bSyncColChanges = true;

      // Clears the re-entry flag that was set before the proposed-value check.
      bPreventTableChangingMessage = false;
    }

    /// <summary>
    /// After a cell changes, refreshes the edited row's automatic colour and the count text of the
    /// edited row and its upper neighbour, then rebuilds `_model.listMetaRange` from the table in
    /// key order and repaints.
    /// </summary>
    private void _dataTable_ColumnChanged( object sender, DataColumnChangeEventArgs e )
    {
      if ( bPreventChangeMessages ) return;
      // Guards against the colour write further down re-entering this handler.
      if ( bPreventTableChangedMessage ) return;

      bool isPercentage = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES;
      bool isValue      = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
      bool isPercentile = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES;

      DataTable dataTable = _dataTableBreaks;

      string colValue      = Resource.LabelValueColumn;
      string colPercentage = Resource.LabelPercentageColumn;
      string colPercentile = Resource.LabelPercentileColumn;
      string colColor      = Resource.LabelColorColumn;
      string colCount      = Resource.LabelCountColumn;

      // Counts need the full histogram; without it the count columns are left as they were.
      bool bHistogramExists = ( _model._bandInfo != null ) && ( _model._bandInfo._histFull != null );

      // A query is needed only when the edited column is the key column of the current display
      // type.
      bool bColumnRequiringQuery = false;
      if ( isPercentage && e.Column.ColumnName == colPercentage )
        bColumnRequiringQuery = true;
      else if ( isValue && e.Column.ColumnName == colValue )
        bColumnRequiringQuery = true;

      if ( isPercentile && e.Column.ColumnName == colPercentile )
        bColumnRequiringQuery = true; // Calculated.

      // A colour edit needs no recount but still rebuilds the ranges.
      bool bColorRequiringAdjust = false;
      if ( e.Column.ColumnName == colColor )
        bColorRequiringAdjust = true;


      // Edits to other columns, such as the count text, end here.
      if ( !bColumnRequiringQuery && !bColorRequiringAdjust ) return;


      try
      {
        // The cast is a type check: if the key cell is not a double, such as DBNull, it throws and
        // the handler returns without touching the ranges.
        if ( bColumnRequiringQuery )
        {
          double dVal                 = (double)e.Row[ e.Column.ColumnName ];
        }
      }
      catch
      {
        return;
      }


      //
      // If the color is automatic, let me adjust it too.
      bool bSyncNewColor = false;
      // Same alpha encoding as in ColumnChanging: (0,3,5,7) is transparent, other zero-alpha
      // colours are automatic.
      Color clrTransparent = Color.FromArgb( 0, 3, 5, 7 );
      Color clrOld = Color.FromArgb( (int)e.Row[ Resource.LabelColorColumn ] );
      Color clrNew = Color.Brown;
      if ( clrOld != clrTransparent && clrOld.A == 0 ) // If it's autimatic!
      {
        bSyncNewColor = true;
      }
      // An automatic row takes the LUT entry for its own percentage, e.g. 50% gives index 128.
      if ( bSyncNewColor )
      {
        double dThisPercentage = (double)e.Row[ colPercentage ];
        if ( ( _model._colorLUT != null ) && ( _model._colorLUT._list256 != null ) )
        {
          int newB = (int)Math.Round( ( ( 255 * dThisPercentage ) / 100 ) );
          if ( newB < 0 ) 
            newB = 0;
          else if ( newB > 255 ) 
            newB = 255;
          Color clrMeta = _model._colorLUT._list256[ newB ];
          bPreventTableChangedMessage = true;
          // `clrNew` keeps the zero-alpha colour so the rebuild below uses it for this row; the
          // cell write is made with the change handler suppressed.
          clrNew = Color.FromArgb( 0, clrMeta );
          e.Row[ colColor ] = Color.FromArgb( 0, clrMeta ).ToArgb();
          bPreventTableChangedMessage = false;
        }
      }


      // Recomputes counts between neighbouring break values. Example with values 10, 20 and 30 and
      // the row edited to 20: left becomes 10, the near-right neighbour is the 30 row; this row
      // gets the count for [10,20] and the 30 row the count for [20,30].
      if ( bColumnRequiringQuery )
      {
        if ( bHistogramExists )
        {
          // Starts at the sampled minimum, so the lowest break counts from the bottom of the data.
          double dLeftValue = _model._bandInfo._dSampledMin;
          double dRightValue = (double)e.Row[ colValue ];
          double dNearRightValue = 0; // Next row if there, or
          DataRow drRight = e.Row;
          DataRow drNearRight = null;
          // Smallest distances found so far below and above the edited value; rows equal to it,
          // including the row itself, match neither side.
          double dNearLeftMinorDistance = double.MaxValue;
          double dNearRightMinorDistance = double.MaxValue;
          // `i` holds the row count and `j` walks the rows.
          for ( int i = dataTable.Rows.Count, j = 0; j < i; j++ )
          {
            DataRow drRow     = dataTable.Rows[ j ];
            double dThisValue = (double)drRow[ colValue ];

            // Left Limit
            if ( dThisValue < dRightValue )
            {
              double dNewDistance = dRightValue - dThisValue;
              if ( dNewDistance < dNearLeftMinorDistance )
              {
                dLeftValue            = dThisValue;
                dNearLeftMinorDistance = dNewDistance;
              }
            }

            // Right Limit
            if ( dRightValue < dThisValue )
            {
              double dNewDistance = dThisValue - dRightValue;
              if ( dNewDistance < dNearRightMinorDistance )
              {
                dNearRightValue       = dThisValue;
                dNearRightMinorDistance = dNewDistance;
                drNearRight             = drRow;
              }
            }
          }

          // `GetCount` returns the count and its percentage for the span, written as text such as
          // "12.5% (340)".
          long lCount                    = 0;;
          double percentage              = 0;
          _model._bandInfo._histFull.GetCount( dLeftValue, dRightValue, true, out lCount, out percentage );
          drRight[ colCount ]  = string.Format( "{0}% ({1})", percentage.ToString( "0.0" ), lCount );

          // When no row lies above the edited value there is no upper neighbour to update.
          if ( drNearRight != null )
          {
            long lCountRight = 0;
            double percentageRight = 0;
            _model._bandInfo._histFull.GetCount( dRightValue, dNearRightValue, true, out lCountRight, out percentageRight );
            drNearRight[ colCount ] = string.Format( "{0}% ({1})", percentageRight.ToString( "0.0" ), lCountRight );
          }
        }
      }


      // The range list is rebuilt from scratch from every table row.
      _model.ClearRanges();
      int nRows = _dataTableBreaks.Rows.Count;
      bool bRowIsAtEnd = false;
      // The extra pass at `i == nRows` adds `e.Row` when it was not found among the table's rows,
      // so an edited row that is not in `Rows` still becomes a range.
      for ( int i = 0; i <= nRows; i++ )
      {
        MetaRange newRange = new MetaRange();
        DataRow drRow      = null;
        // Records whether the edited row is already in `Rows`, which decides the extra final pass.
        if ( i < nRows )
        {
          drRow             = _dataTableBreaks.Rows[ i ];
          if ( drRow == e.Row )
            bRowIsAtEnd     = true;
        }
        else
        {
          if ( bRowIsAtEnd ) break;
          drRow = e.Row;
        }

        // Each row needs double key columns and an int colour; a different type throws here.
        newRange._dPercentage   = (double)drRow[ colPercentage ];
        newRange._dValue        = (double)drRow[ colValue ];
        newRange._dPercentile   = (double)drRow[ colPercentile ];
        int nIntColor           = (int)drRow[ colColor ];
        Color clrImage          = Color.FromArgb( nIntColor );
        Color clrColor          = Color.White;
        bool bTransparent       = false;
        bool bAutomatic         = false;

        // The edited row uses the colour just synced, since the cell write ran with this handler
        // suppressed.
        if ( drRow == e.Row )
        {
          if ( bSyncNewColor )
            clrImage = clrNew;
        }

        // Transparent rows get a fully zero colour and the transparent flag; zero-alpha rows keep
        // their colour and are flagged automatic.
        if ( clrImage == clrTransparent )
        {
          clrColor = Color.FromArgb( 0, 0, 0, 0 );
          bTransparent = true;
        }
        else if ( clrImage.A == 0 )
        {
          bAutomatic = true;
          clrColor = clrImage;
        }
        else
        {
          clrColor = clrImage;
        }

        newRange._color                = clrColor;
        newRange.bTransparent          = bTransparent;
        newRange.bAutomatic            = bAutomatic;

        // Insert at the right place in _model.listMetaRange
        int nRanges                    = _model.listMetaRange.Count;
        // Insertion sort on the active key: the new range goes before the first entry whose key is
        // greater or equal. Example: keys [10,30], new 20 inserts at index 1; new 30 inserts
        // before the existing 30.
        if ( nRanges == 0 )
        {
          _model.listMetaRange.Add( newRange );
        }
        else
        {
          bool bAdded = false;
          for ( int j = 0; j < nRanges; j++ )
          {
            MetaRange inRow1 = (MetaRange)_model.listMetaRange[ j ];
            // When the display type is none of the three range types this is always false, so
            // ranges are appended in table order.
            bool bGreater1   = ( ( isPercentage && ( inRow1._dPercentage >= newRange._dPercentage ) ) ||
                                 ( isValue      && ( inRow1._dValue      >= newRange._dValue ) ) ||
                                 ( isPercentile && ( inRow1._dPercentile >= newRange._dPercentile ) ) );
            if ( bGreater1 )
            {
              _model.listMetaRange.Insert( j, newRange );
              bAdded = true;
              break;
            }
          }
          if ( !bAdded )
            _model.listMetaRange.Add( newRange );
        }
      }

      // Repaints and marks the change with the label "tablecolumnchanged"; unlike row deletion, no
      // recount is made.
      PaintColorBar();
      Touched( "tablecolumnchanged" );
    }

    /// <summary>
    /// After a breaks row is deleted, rebuilds `_model.listMetaRange` from the remaining rows in
    /// key order, recounts and repaints.
    /// </summary>
    private void _dataTable_RowDeleted( object sender, DataRowChangeEventArgs e )
    {
      if ( bPreventChangeMessages ) return;
      // `_bSyncColChanges` is false while ColumnChanging writes sibling cells; deletions during
      // that time are ignored.
      if ( !_bSyncColChanges ) return;

      bool isPercentage = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES;
      bool isValue      = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
      bool isPercentile = _model._nDisplayType == MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES;

      string colValue      = Resource.LabelValueColumn;
      string colPercentage = Resource.LabelPercentageColumn;
      string colPercentile = Resource.LabelPercentileColumn;
      string colColor      = Resource.LabelColorColumn;
      string colCount      = Resource.LabelCountColumn;

      Histogram hist        = ( _model._bandInfo != null ) ? _model._bandInfo._histFull : null;
      Color clrTransparent  = Color.FromArgb( 0, 3, 5, 7 );


      // Rebuild uses the same colour decoding and insertion order as ColumnChanged.
      _model.ClearRanges();
      int nRows = _dataTableBreaks.Rows.Count;
      for ( int i = 0; i < nRows; i++ )
      {
        MetaRange newRange = new MetaRange();
        DataRow drRow      = _dataTableBreaks.Rows[ i ];
        // A deleted row's values cannot be read, so it must be skipped rather than cast.
        if ( drRow.RowState == DataRowState.Deleted ) continue;

        newRange._dPercentage   = (double)drRow[ colPercentage ];
        newRange._dValue        = (double)drRow[ colValue ];
        newRange._dPercentile   = (double)drRow[ colPercentile ];
        int nIntColor           = (int)drRow[ colColor ];
        Color clrImage          = Color.FromArgb( nIntColor );
        Color clrColor          = Color.White;
        bool bTransparent       = false;

        bool bAutomatic         = false;
        if ( clrImage == clrTransparent )
        {
          clrColor = Color.FromArgb( 0, 0, 0, 0 );
          bTransparent = true;
        }
        else if ( clrImage.A == 0 )
        {
          bAutomatic = true;
          clrColor = clrImage;
        }
        else
        {
          clrColor = clrImage;
        }

        newRange._color                = clrColor;
        newRange.bTransparent          = bTransparent;
        newRange.bAutomatic            = bAutomatic;

        // Insert at the right place in _model.listMetaRange
        int nRanges                    = _model.listMetaRange.Count;
        if ( nRanges == 0 )
        {
          _model.listMetaRange.Add( newRange );
        }
        else
        {
          bool bAdded = false;
          for ( int j = 0; j < nRanges; j++ )
          {
            MetaRange inRow1 = (MetaRange)_model.listMetaRange[ j ];
            bool bGreater1   = ( ( isPercentage && ( inRow1._dPercentage >= newRange._dPercentage ) ) ||
                                 ( isValue      && ( inRow1._dValue      >= newRange._dValue ) ) ||
                                 ( isPercentile && ( inRow1._dPercentile >= newRange._dPercentile ) ) );
            if ( bGreater1 )
            {
              _model.listMetaRange.Insert( j, newRange );
              bAdded = true;
              break;
            }
          }
          if ( !bAdded )
            _model.listMetaRange.Add( newRange );
        }
      }
      // The recount refreshes automatic colours and counts for the reduced range list.
      _model.remakeAllAutomaticAndCount( false, true );

      PaintColorBar();
      Touched( "tablerowdeleted" );
    }

    /// <summary>
    /// Copies the clip-transparent checkbox into the model.
    /// </summary>
    private void OnClipTransparent( object sender, EventArgs e )
    {
      if ( bPreventChangeMessages ) return;

      bool bClip      = checkClipTransparent.Checked;
      // Only the model flag changes here: no repaint and no Touched call.
      _model._bClip   = bClip;
    }

    /// <summary>
    /// Copies the interpolate checkbox into the model, repaints the bar and marks the change.
    /// </summary>
    private void interpolateColorCheck_Click( object sender, EventArgs e )
    {
      bool bInterpolate   = checkInterpolate.Checked;
      _model._bInterpolate = bInterpolate;
      PaintColorBar();
      Touched( "interpolate" );
    }

    /// <summary>
    /// Clears the model's ranges and adds `nRanges` new ones with 1-based indexes, spacing them by
    /// standard deviation or by the mean of the full histogram.
    /// </summary>
    private void makeRanges( AdvancedType advancedType, int nRanges )
    {
      MetaHolder model   = _model;
      // `_bandInfo` must not be null; only the histogram is checked.
      Histogram hist     = _model._bandInfo._histFull;
      if ( hist == null ) return;
      // Clearing happens after the null check, so with no histogram the existing ranges remain.
      model.ClearRanges();

      double dMean       = hist._dSampledMean;
      double dStddev     = hist._dSampledStddev;

      if ( advancedType == AdvancedType.Stddev )
      {
        // Integer division: 5 ranges give 2 groups, so the start value is the mean minus two
        // standard deviations.
        double nGroups   = nRanges / 2;
        for ( int i = 0; i < nRanges; i++ )
        {
          double dStartValue = ( dMean - ( nGroups * dStddev ) );
          double dEndValue   = dStartValue + dStddev;
          double dPercentile = hist.GetPercentile( dEndValue );
          long lCount        = 0;
          double dPercentage = 0;
          hist.GetCount( dStartValue, dEndValue, true, out lCount, out dPercentage );
          MetaRange range    = new MetaRange(); 
          range._nIndex      = i + 1;
          model.listMetaRange.Add( range );
        }
      }
      else if ( advancedType == AdvancedType.Mean )
      {
        for ( int i = 0; i < nRanges; i++ )
        {
          // Ranges step by the mean from zero: with a mean of 4, range 0 spans [0,4] and range 1
          // spans [4,8].
          double dStartValue = dMean * i;
          double dEndValue   = dStartValue + dMean;
          double dPercentile = hist.GetPercentile( dEndValue );
          long lCount        = 0;
          double dPercentage = 0;
          hist.GetCount( dStartValue, dEndValue, true, out lCount, out dPercentage );
          MetaRange range    = new MetaRange(); 
          range._nIndex      = i + 1;
          model.listMetaRange.Add( range );
        }
      }
    }

    /// <summary>
    /// The transparency slider group is usable only while the checkbox is ticked.
    /// </summary>
    private void transparencyCheck_CheckedChanged( object sender, EventArgs e )
    {
      bool bChecked           = transparencyCheck.Checked;
      transparencyGroup.Enabled = bChecked;
    }

    private void transparencySlider_Scroll( object sender, EventArgs e )
    {
      // Shows the slider value in the checkbox text via the resource format string.
      transparencyCheck.Text = string.Format( Resource.StatusTransparency_0, transparencySlider.Value );
    }

    /// <summary>
    /// Applies the slider transparency to the named table in every map that uses it, or 0 when
    /// transparency is unticked.
    /// </summary>
    private void ApplyTransparency( string strTable )
    {
      int[] pMapIDs, pTableIDs;
      int nUsed;
      int nTransparency;
      if ( transparencyCheck.Checked )
        nTransparency = transparencySlider.Value;
      else
        nTransparency = 0;
      // Returns how many maps use the table and fills `pMapIDs`; the loop runs only when the count
      // is positive.
      nUsed = _mapInfo.GetTableMapperUsage( strTable, out pMapIDs, out pTableIDs );
      if ( nUsed > 0 )
      {
        for ( int i = 0; i < pMapIDs.Length; i++ )
        {
          // Each map id gets the same value.
          _mapInfo.SetTableTransparency( pMapIDs[ i ], strTable, nTransparency );
        }
      }
    }

    /// <summary>
    /// Each sun or highlight slider copies its value into its text box, then updates the model,
    /// applies it and marks the change, in that order.
    /// </summary>
    private void sunSaturationBar_Scroll( object sender, EventArgs e )
    {
      sunSaturationText.Text = sunSaturationBar.Value.ToString();
      SunToModel();
      SunAutoApply();
      Touched( "Sun" );
    }

    private void sunIntensityBar_Scroll( object sender, EventArgs e )
    {
      sunIntensityText.Text = sunIntensityBar.Value.ToString();
      SunToModel();
      SunAutoApply();
      Touched("Sun");
    }

    private void sunShadowBar_Scroll( object sender, EventArgs e )
    {
      sunShadowText.Text = sunShadowBar.Value.ToString();
      SunToModel();
      SunAutoApply();
      Touched("Sun");
    }

    private void specSaturationBar_Scroll( object sender, EventArgs e )
    {
      specSaturationText.Text = specSaturationBar.Value.ToString();
      SunToModel();
      SunAutoApply();
      Touched("Sun");
    }

    private void specIntensityBar_Scroll( object sender, EventArgs e )
    {
      specIntensityText.Text = specIntensityBar.Value.ToString();
      SunToModel();
      SunAutoApply();
      Touched("Sun");
    }

    /// <summary>
    /// Turning the sun off disables the highlight checkbox; the highlight controls and marker need
    /// both boxes ticked.
    /// </summary>
    private void sunCheck_CheckedChanged( object sender, EventArgs e )
    {
      sunShadeGroup.Enabled = sunCheck.Checked;
      sunMarker.Visible = sunCheck.Checked;
      specCheck.Enabled = sunCheck.Checked;

      sunHighlightGroup.Enabled = sunCheck.Checked && specCheck.Checked;
      highlightMarker.Visible = sunCheck.Checked && specCheck.Checked;
      SunToModel();
      SunAutoApply();
      Touched("Sun");
    }

    /// <summary>
    /// Unlike the sun handler, this does not check `sunCheck`.
    /// </summary>
    private void specCheck_CheckedChanged( object sender, EventArgs e )
    {
      sunHighlightGroup.Enabled = specCheck.Checked;
      highlightMarker.Visible = specCheck.Checked;
      SunToModel();
      SunAutoApply();
      Touched("Sun");
    }

    /// <summary>
    /// Checks the sun angle text is a number in 0–360 and moves the sun marker to that angle and
    /// the current elevation.
    /// </summary>
    private void sunAngleText_Validating( object sender, CancelEventArgs e )
    {
      try
      {
        // Any parse failure or out-of-range value ends in the catch below.
        double dAngle = Statistics.ToDouble( sunAngleText.Text );
        if ( dAngle < 0 || dAngle > 360 ) throw new Exception();
        // The elevation text is parsed as well, so a bad elevation also rejects the angle.
        angleBtn[ sunMarker ] = new AngleLocation( dAngle, Statistics.ToDouble( sunElevationText.Text ) );
      }
      catch
      {
        // With real event args the focus change is cancelled and the user is told the range; with
        // null args, as from TextChanged, bad input just returns without any message.
        if ( e != null )
        {
          e.Cancel = true;
          AlertUser( string.Format( Resource.ErrorValidRange_0_1, 0, 360 ) );
        }
        else
          return;
      }
      // Model update, apply and Touched run only when the input was accepted or when called with
      // null args.
      if ( e == null || !e.Cancel )
      {
        SunToModel();
        SunAutoApply();
        Touched("Sun");
      }
    }

    /// <summary>
    /// Same pattern as the angle, with elevation limited to 0–90.
    /// </summary>
    private void sunElevationText_Validating( object sender, CancelEventArgs e )
    {
      try
      {
        double dElevation = Statistics.ToDouble( sunElevationText.Text );
        if ( dElevation < 0 || dElevation > 90 ) throw new Exception();
        angleBtn[ sunMarker ] = new AngleLocation( Statistics.ToDouble( sunAngleText.Text ), dElevation );
      }
      catch
      {
        if ( e != null )
        {
          e.Cancel = true;
          AlertUser( string.Format( Resource.ErrorValidRange_0_1, 0, 90 ) );
        }
        else
          return;
      }
      if ( e == null || !e.Cancel )
      {
        SunToModel();
        SunAutoApply();
        Touched("Sun");
      }
    }

    /// <summary>
    /// Saturation has no explicit range check: the slider's `Value` setter rejects values outside
    /// Minimum–Maximum, and the catch reports those limits. The cast truncates, so 42.9 becomes 42.
    /// </summary>
    private void sunSaturationText_Validating( object sender, CancelEventArgs e )
    {
      try
      {
        double dSaturation  = Statistics.ToDouble( sunSaturationText.Text );
        sunSaturationBar.Value = (int)dSaturation;
      }
      catch
      {
        if ( e != null )
        {
          e.Cancel = true;
          AlertUser( string.Format( Resource.ErrorValidRange_0_1, sunSaturationBar.Minimum, sunSaturationBar.Maximum ) );
        }
        else
          return;
      }
      if ( e == null || !e.Cancel )
      {
        SunToModel();
        SunAutoApply();
        Touched("Sun");
      }
    }

    /// <summary>
    /// Same slider-backed check as saturation, for sun intensity.
    /// </summary>
    private void sunIntensityText_Validating( object sender, CancelEventArgs e )
    {
      try
      {
        double dIntensity   = Statistics.ToDouble( sunIntensityText.Text );
        sunIntensityBar.Value = (int)dIntensity;
      }
      catch
      {
        if ( e != null )
        {
          e.Cancel = true;
          AlertUser( string.Format( Resource.ErrorValidRange_0_1, sunIntensityBar.Minimum, sunIntensityBar.Maximum ) );
        }
        else
          return;
      }
      if ( e == null || !e.Cancel )
      {
        SunToModel();
        SunAutoApply();
        Touched("Sun");
      }
    }

    /// <summary>
    /// Same slider-backed check, for the shadow slider.
    /// </summary>
    private void sunShadowText_Validating( object sender, CancelEventArgs e )
    {
      try
      {
        double dShadow      = Statistics.ToDouble( sunShadowText.Text );
        sunShadowBar.Value    = (int)dShadow;
      }
      catch
      {
        if ( e != null )
        {
          e.Cancel = true;
          AlertUser( string.Format( Resource.ErrorValidRange_0_1, sunShadowBar.Minimum, sunShadowBar.Maximum ) );
        }
        else
          return;
      }
      if ( e == null || !e.Cancel )
      {
        SunToModel();
        SunAutoApply();
        Touched("Sun");
      }
    }

    /// <summary>
    /// Same as the sun angle check, but moves the highlight marker from the spec angle and
    /// elevation boxes.
    /// </summary>
    private void specAngleText_Validating( object sender, CancelEventArgs e )
    {
      try
      {
        double dAngle = Statistics.ToDouble( specAngleText.Text );
        if ( dAngle < 0 || dAngle > 360 ) throw new Exception();
        angleBtn[ highlightMarker ] = new AngleLocation( dAngle, Statistics.ToDouble( specElevationText.Text ) );
      }
      catch
      {
        if ( e != null )
        {
          e.Cancel = true;
          AlertUser( string.Format( Resource.ErrorValidRange_0_1, 0, 360 ) );
        }
        else
          return;
      }
      if ( e == null || !e.Cancel )
      {
        SunToModel();
        SunAutoApply();
        Touched("Sun");
      }
    }

    /// <summary>
    /// Same 0–90 elevation check, applied to the highlight marker.
    /// </summary>
    private void specElevationText_Validating( object sender, CancelEventArgs e )
    {
      try
      {
        double dElevation = Statistics.ToDouble( specElevationText.Text );
        if ( dElevation < 0 || dElevation > 90 ) throw new Exception();
        angleBtn[ highlightMarker ] = new AngleLocation( Statistics.ToDouble( specAngleText.Text ), dElevation );
      }
      catch
      {
        if ( e != null )
        {
          e.Cancel = true;
          AlertUser( string.Format( Resource.ErrorValidRange_0_1, 0, 90 ) );
        }
        else
          return;
      }
      if ( e == null || !e.Cancel )
      {
        SunToModel();
        SunAutoApply();
        Touched("Sun");
      }
    }

    /// <summary>
    /// Slider-backed check for highlight saturation.
    /// </summary>
    private void specSaturationText_Validating( object sender, CancelEventArgs e )
    {
      try
      {
        double dSaturation  = Statistics.ToDouble( specSaturationText.Text );
        specSaturationBar.Value           = (int)dSaturation;
      }
      catch
      {
        if ( e != null )
        {
          e.Cancel = true;
          AlertUser( string.Format( Resource.ErrorValidRange_0_1, specSaturationBar.Minimum, specSaturationBar.Maximum ) );
        }
        else
          return;
      }
      if ( e == null || !e.Cancel )
      {
        SunToModel();
        SunAutoApply();
        Touched("Sun");
      }
    }

    /// <summary>
    /// Slider-backed check for highlight intensity.
    /// </summary>
    private void specIntensityText_Validating( object sender, CancelEventArgs e )
    {
      try
      {
        double dIntensity   = Statistics.ToDouble( specIntensityText.Text );
        specIntensityBar.Value = (int)dIntensity;
      }
      catch
      {
        if ( e != null )
        {
          e.Cancel = true;
          AlertUser( string.Format( Resource.ErrorValidRange_0_1, specIntensityBar.Minimum, specIntensityBar.Maximum ) );
        }
        else
          return;
      }
      if ( e == null || !e.Cancel )
      {
        SunToModel();
        SunAutoApply();
        Touched("Sun");
      }
    }

    /// <summary>
    /// Starts a move drag of the marker; `DoDragDrop` returns once the drag ends, and Touched is
    /// then called.
    /// </summary>
    private void highlightMarker_MouseDown( object sender, MouseEventArgs e )
    {
      highlightMarker.DoDragDrop( highlightMarker, DragDropEffects.Move );
      Touched("Sun");
    }
    
    private void sunMarker_MouseDown( object sender, MouseEventArgs e )
    {
      sunMarker.DoDragDrop( sunMarker, DragDropEffects.Move );
      Touched("Sun");
    }

    /// <summary>
    /// Copies a moved marker's angle and elevation into its text boxes, rounded to whole numbers
    /// (123.6 shows as "124"), then updates and applies the model.
    /// </summary>
    private void angleBtn_OnMarkerChanged( object obj, MarkerChangedEventArgs args )
    {
      if ( args.control == sunMarker )
      {
        // Setting the sun angle text raises TextChanged, which runs the angle validation with null
        // args and applies the model once more.
        sunAngleText.Text = args.location._Angle.ToString( "0" );
        sunElevationText.Text = args.location._Elevation.ToString( "0" );
      }
      else if ( args.control == highlightMarker )
      {
        specAngleText.Text = args.location._Angle.ToString( "0" );
        specElevationText.Text = args.location._Elevation.ToString( "0" );
      }
      SunToModel();
      SunAutoApply();
      Touched("Sun");
    }

    /// <summary>
    /// Validates on every keystroke by calling the Validating handler with null args, so invalid
    /// input is ignored silently rather than cancelling focus.
    /// </summary>
    private void sunAngleText_TextChanged( object sender, EventArgs e )
    {
      sunAngleText_Validating( null, null );
    }
    #endregion
  }
}
