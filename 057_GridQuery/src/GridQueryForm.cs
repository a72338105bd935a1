/*
 * Lets the user pick a grid table and define breaks, each with a color, either as percentiles or
 * as values, then passes them to GridQueryEngine.ContourTight on a background call. Breaks live in
 * a DataTable whose Percentile and Value columns are kept in step by a ColumnChanging handler.
 * That handler uses the min and max of the selected grid, which are read whenever the grid
 * selection changes. okButton_Click builds level, color and label arrays from rows sorted by
 * percentile, starts the asynchronous call and disables OK. ThreadFinishedCallback ends the call,
 * reports any failure, hands a successful output table to AddLayerToMapper for the grid's window,
 * and re-enables OK through EnableOk, which marshals to the UI thread.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace GridQuery
{
  public class GridQueryForm : UtilityForm
  {
    #region Instance Variables.
    private GroupBox groupBox1;
    private TextBox outputFileEdit;
    private Label label6;
    private Button fileSelectBtn;
    private Button cancelBtn;
    private Button okButton;
    private DataGrid levelGrid;
    /// <summary>
    /// Backing store for the break rows: Percentile and Value are each non-null and unique, and
    /// Color is an ARGB int that defaults to red.
    /// </summary>
    private DataTable _dataTable;
    /// <summary>
    /// Last grid whose range was read; it lets a reselection of the same grid be skipped and lets
    /// the callback find that grid's window.
    /// </summary>
    private string _strPreviousLoadedGrid;
    private DataView _dataView;
    /// <summary>
    /// Range of the current grid used by PercentToValue and ValueToPercent; both are NaN when the
    /// grid file could not be opened.
    /// </summary>
    private double _dGridMin;
    private double _dGridMax;
    /// <summary>
    /// Re-entrancy guard: it is set while the handler writes the paired column, so the
    /// ColumnChanging event raised by that write returns at once.
    /// </summary>
    private bool _bInColChangingFunction = false;
    /// <summary>
    /// Set while code fills both columns itself, so the handler does not recompute one column from
    /// the other.
    /// </summary>
    private bool _bSusppendCoordUpdating = false;
    private Label gridLabel;
    private ComboBox gridList;
    private GroupBox groupBox2;
    private RadioButton percentileRadio;
    private RadioButton valueRadio;
    private ImageList imageList;
    private SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Button openLutBtn;
    private System.Drawing.Color[] _colorTable;
    private System.Windows.Forms.OpenFileDialog openLutFileDialog;
    private string _strOutputTable;
    private Galrono.Windows.Forms.ProgressBar progressBar;
    private BrandedTitleBar brandedTitleBar;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Matches the signature passed to GridQueryEngine.ContourTight so it can be started with
    /// BeginInvoke and finished with EndInvoke.
    /// </summary>
    private delegate bool QueryDelegate(MIConnection mapInfo, string strGridTablePath, string strContourTablePath, string[] strLevelLabels, double[] dLevelArray, Color[] cColorArray, IProgressCallback progressCallback);
    public delegate void BoolInvoker(bool bValue);
    #endregion

    public GridQueryForm()
    {
      InitializeComponent();
			
      _mapInfo = new MIConnection();
      ConnectMapInfo(true);

      SetupLevelGrid();
    }

    private void SetupLevelGrid()
    {
      _dataTable = new DataTable("Levels");
      DataColumn col = _dataTable.Columns.Add(Resource.LabelPercentile, typeof(double));
      col.AllowDBNull=false;
      col.Unique=true;
      col = _dataTable.Columns.Add(Resource.LabelValue, typeof(double));
      col.AllowDBNull=false;
      col.Unique=true;
      col = _dataTable.Columns.Add(Resource.LabelColor, typeof(System.Int32));
      col.Unique=false;
      col.AllowDBNull = false;
      col.DefaultValue = Color.Red.ToArgb();

      // The view sorts ascending by percentile, and the grid binds to it, so rows display in that
      // order whatever order they were added in.
      _dataView = new DataView(_dataTable, "", Resource.LabelPercentile, DataViewRowState.CurrentRows);

      levelGrid.DataSource = _dataView;
      levelGrid.TableStyles.Clear();
      levelGrid.TableStyles.Add(new DataGridTableStyle());
      levelGrid.TableStyles[0].MappingName = _dataTable.TableName;
      levelGrid.TableStyles[0].GridColumnStyles.Clear();

      // Only one numeric column is displayed; it starts on Percentile and the radio handlers remap
      // it to Value, while the table keeps both columns filled.
      int nIndex = levelGrid.TableStyles[0].GridColumnStyles.Add(new DataGridTextBoxColumn());
      levelGrid.TableStyles[0].GridColumnStyles[nIndex].MappingName = Resource.LabelPercentile;
      levelGrid.TableStyles[0].GridColumnStyles[nIndex].HeaderText = Resource.LabelPercentile;

      ColorComboColumn colorColumn = new ColorComboColumn();
      colorColumn.AllowAutomaticColor=false;
      nIndex = levelGrid.TableStyles[0].GridColumnStyles.Add(colorColumn);
      levelGrid.TableStyles[0].GridColumnStyles[nIndex].MappingName=Resource.LabelColor;
      levelGrid.TableStyles[0].GridColumnStyles[nIndex].HeaderText = Resource.LabelColor;
      levelGrid.TableStyles[0].GridColumnStyles[nIndex].Width = 40;

      _dataTable.RowDeleted += new DataRowChangeEventHandler(_dataTable_RowDeleted);
      _dataTable.ColumnChanging += new DataColumnChangeEventHandler(_dataTable_ColumnChanging);
    }

    private void _dataTable_ColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
    {
      // Without these flags, writing the paired column would raise this event again and bounce
      // between the two columns.
      if(_bInColChangingFunction || _bSusppendCoordUpdating)
        return;
      
      _bInColChangingFunction = true;
      try
      {
        // With grid min 10 and max 50, typing percentile 25 writes value 20, and typing value 30
        // writes percentile 50; Caption matches the name given to Columns.Add.
        if(e.Column.Caption == Resource.LabelPercentile)
          e.Row[Resource.LabelValue] = PercentToValue((double)e.ProposedValue);
        else if(e.Column.Caption == Resource.LabelValue)
          e.Row[Resource.LabelPercentile] = ValueToPercent((double)e.ProposedValue);
      }
      finally
      {
        _bInColChangingFunction = false;
      }
    }

    private void _dataTable_RowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
    {
    }

    /// <summary>
    /// Convert a percentile to a value using the min/max of the current grid
    /// </summary>
    /// <param name="dPercent"></param>
    /// <returns></returns>
    private double PercentToValue(double dPercent)
    {
      double dValue;

      try
      {
        // Linear map from 0–100 onto min–max, rounded to two decimals: with min 10 and max 50, 25
        // gives 0.25 × 40 + 10 = 20.
        dValue = ((dPercent / 100.0) * (_dGridMax - _dGridMin)) + _dGridMin;
      }
      catch
      {
        dValue = dPercent;
      }
      dValue = Math.Round(dValue, 2);
      return dValue;
    }
    /// <summary>
    /// Convert a value to a percentile using the min/max of the current grid
    /// </summary>
    /// <param name="dValue"></param>
    /// <returns></returns>
    private double ValueToPercent(double dValue)
    {
      double dPercent;
      try
      {
        // A flat grid would divide by zero, so when min equals max every value maps to 100.
        if(_dGridMax == _dGridMin)
        {
          dPercent = 100;
        }
        else
        {
          // With min 10 and max 50, value 30 gives (20 / 40) × 100 = 50.
          dPercent = ((dValue - _dGridMin) / (_dGridMax - _dGridMin)) * 100;
        }
      }
      catch
      {
        dPercent = dValue;
      }
      dPercent = Math.Round(dPercent, 2);
      return dPercent;
    }

    #region Windows Code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
		
    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridQueryForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.outputFileEdit = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.fileSelectBtn = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.levelGrid = new System.Windows.Forms.DataGrid();
			this.gridLabel = new System.Windows.Forms.Label();
			this.gridList = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.valueRadio = new System.Windows.Forms.RadioButton();
			this.percentileRadio = new System.Windows.Forms.RadioButton();
			this.openLutBtn = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openLutFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.progressBar = new Galrono.Windows.Forms.ProgressBar();
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.levelGrid)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.outputFileEdit);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.fileSelectBtn);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// outputFileEdit
			// 
			resources.ApplyResources(this.outputFileEdit, "outputFileEdit");
			this.outputFileEdit.Name = "outputFileEdit";
			this.outputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.outputFileEdit_Validating);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// fileSelectBtn
			// 
			resources.ApplyResources(this.fileSelectBtn, "fileSelectBtn");
			this.fileSelectBtn.ImageList = this.imageList;
			this.fileSelectBtn.Name = "fileSelectBtn";
			this.fileSelectBtn.Click += new System.EventHandler(this.fileSelectBtn_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Silver;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			// 
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// levelGrid
			// 
			resources.ApplyResources(this.levelGrid, "levelGrid");
			this.levelGrid.BackgroundColor = System.Drawing.Color.LightGray;
			this.levelGrid.DataMember = "";
			this.levelGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.levelGrid.Name = "levelGrid";
			this.levelGrid.RowHeaderWidth = 10;
			// 
			// gridLabel
			// 
			resources.ApplyResources(this.gridLabel, "gridLabel");
			this.gridLabel.Name = "gridLabel";
			// 
			// gridList
			// 
			resources.ApplyResources(this.gridList, "gridList");
			this.gridList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.gridList.Name = "gridList";
			this.gridList.Validating += new System.ComponentModel.CancelEventHandler(this.gridList_Validating);
			this.gridList.SelectedIndexChanged += new System.EventHandler(this.gridList_SelectedIndexChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.valueRadio);
			this.groupBox2.Controls.Add(this.percentileRadio);
			this.groupBox2.Controls.Add(this.gridList);
			this.groupBox2.Controls.Add(this.gridLabel);
			this.groupBox2.Controls.Add(this.openLutBtn);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// valueRadio
			// 
			resources.ApplyResources(this.valueRadio, "valueRadio");
			this.valueRadio.Name = "valueRadio";
			this.valueRadio.CheckedChanged += new System.EventHandler(this.valueRadio_CheckedChanged);
			// 
			// percentileRadio
			// 
			this.percentileRadio.Checked = true;
			resources.ApplyResources(this.percentileRadio, "percentileRadio");
			this.percentileRadio.Name = "percentileRadio";
			this.percentileRadio.TabStop = true;
			this.percentileRadio.CheckedChanged += new System.EventHandler(this.percentileRadio_CheckedChanged);
			// 
			// openLutBtn
			// 
			resources.ApplyResources(this.openLutBtn, "openLutBtn");
			this.openLutBtn.ImageList = this.imageList;
			this.openLutBtn.Name = "openLutBtn";
			this.openLutBtn.Click += new System.EventHandler(this.openLutBtn_Click);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "TAB";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// openLutFileDialog
			// 
			resources.ApplyResources(this.openLutFileDialog, "openLutFileDialog");
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.IsAborting = true;
			this.progressBar.Name = "progressBar";
			// 
			// brandedTitleBar
			// 
			this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.GeoCommunity;
			resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
			this.brandedTitleBar.Image = Resource.GridQuery;
			this.brandedTitleBar.ImageWidth = 80;
			this.brandedTitleBar.Name = "brandedTitleBar";
			this.brandedTitleBar.ShowHelp = true;
			this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
			this.brandedTitleBar.HelpClick += new System.EventHandler(this.helpBtn_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.Controls.Add(this.brandedTitleBar);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.levelGrid);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okButton);
			this.Name = "GridQueryForm";
			this.Load += new System.EventHandler(this.GridQueryForm_Load);
			this.Activated += new System.EventHandler(this.GridQueryForm_Activated);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.levelGrid)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		private void okButton_Click(object sender, System.EventArgs e)
		{
			System.String strInputGridName = gridList.Text;

			// Rows come back sorted ascending by percentile, so the levels, colors and labels
			// built below all share that order.
			DataRow[] rowArray = _dataTable.Select("", Resource.LabelPercentile);

			double[] levelArray = new double[rowArray.Length];
      double[] percentile = new double[levelArray.Length];
			System.Drawing.Color[] colorArray = new System.Drawing.Color[levelArray.Length];
      // n breaks give n + 1 labels: one below the first, one per consecutive pair, and one above
      // the last; for example, breaks 25 and 75 give below 25, 25 to 75, and above 75.
      string[] levelLabels = new string[levelArray.Length+1];

			string strGridTablePath = _mapInfo.GetTablePath(strInputGridName);
			string strGridImagePath = _mapInfo.GetTableImageFile(strInputGridName, true);

      _strOutputTable = outputFileEdit.Text;

      // Runs every Validating handler; if any cancels, the run stops here with its error icon
      // shown.
      if(!ValidateChildren())	//last ditch effort to catch errors not found by validating event
        return;

      if(rowArray.Length < 1)
      {
        AlertUser(Resource.ErrorNeed1Value);
        return;
      }

      int iColor;
      if(percentileRadio.Checked) // Percentile method
      {
        for(int i=0; i<rowArray.Length; i++)
        {
          percentile[i]= Convert.ToDouble(rowArray[i][Resource.LabelPercentile]);
          // Colors are stored as ARGB ints; a value that does not parse falls back to red.
          if(Int32.TryParse(rowArray[i][Resource.LabelColor].ToString(), out iColor))
            colorArray[i] = Color.FromArgb(iColor);
          else
            colorArray[i] = Color.Red;

          if(i==0)
            levelLabels[i] = string.Format(Resource.StatusBelow_0, percentile[i]);
          else
            levelLabels[i] = string.Format(Resource.StatusRange_0_1, percentile[i-1], percentile[i]);
        }
        levelLabels[rowArray.Length] = string.Format(Resource.StatusAbove_0, percentile[rowArray.Length-1]);

        // levelArray is passed in here and read back below, where each entry becomes the row's
        // Value.
        Grid.CalcPercentileBreaks(_mapInfo.GetMainWindow(), strGridImagePath, percentile.Length, percentile, levelArray, 1);

        _bSusppendCoordUpdating = true;
        // Value is a unique column, so two percentiles that yield the same break make this
        // assignment throw; the catch reports it and returns before the query starts.
        try
        {
          for(int i=0; i<rowArray.Length; i++)
            rowArray[i][Resource.LabelValue] = levelArray[i];
        }
        catch
        {
          _bSusppendCoordUpdating = false;
          AlertUser(Resource.ErrorBadPercentile);
          return;
        }
        _bSusppendCoordUpdating = false;
      }
      else // Value method
      {
        for(int i=0; i<rowArray.Length; i++)
        {
          levelArray[i]= Convert.ToDouble(rowArray[i][Resource.LabelValue]);
          // Unlike the percentile branch, the color is converted directly, with no red fallback.
          colorArray[i] = Color.FromArgb(Convert.ToInt32(rowArray[i][Resource.LabelColor]));
          if(i==0)
            levelLabels[i] = string.Format(Resource.StatusBelow_0, levelArray[i]);
          else
            levelLabels[i] = string.Format(Resource.StatusRange_0_1, levelArray[i-1], levelArray[i]);
        }
        levelLabels[rowArray.Length] = string.Format(Resource.StatusAbove_0, levelArray[rowArray.Length-1]);
      }

      QueryDelegate d = new QueryDelegate(GridQueryEngine.ContourTight);

      // Create the callback to be invoked when the ContourTight finishes
      AsyncCallback cb = new AsyncCallback(ThreadFinishedCallback);

      // d rides along as the async state so the callback can call EndInvoke on it, and progressBar
      // serves as the progress callback.
      IAsyncResult r = d.BeginInvoke(_mapInfo, strGridTablePath, _strOutputTable, levelLabels, levelArray,
                                                                              colorArray, this.progressBar, cb, d);
      // OK stays disabled until ThreadFinishedCallback runs, which prevents a second query from
      // starting meanwhile.
      EnableOk(false);
    }

     /// <summary>
     /// Once the ContourTight is finished, this function is called to create the new Grid Query Table.
     /// </summary>
     /// <param name="ar"></param>
    private void ThreadFinishedCallback(IAsyncResult ar)
    {
      // Retrieve the delegate.
      QueryDelegate d = (QueryDelegate) ar.AsyncState;

      // EndInvoke also rethrows any exception raised by the engine. If that happens, the user is
      // told, the OK button is re-enabled and the progress bar is ended.
      bool bRetValue;
      try
      {
        bRetValue = d.EndInvoke(ar);
      }
      catch(Exception ex)
      {
        AlertUser(String.Format(Resource.ErrorCreatingQuery_0, ex.Message));
        EnableOk(true);
        progressBar.End();
        return;
      }

      // On success, the output table's name is derived from its file name and is added as a layer
      // only if a window for the selected grid is found, meaning its ID is not 0.
      if(bRetValue==true)
      {
        string tableName = _mapInfo.TableNameOfFilename(_strOutputTable); // compute new table name;

        int gridWndId = _mapInfo.GetTableWindowID(_strPreviousLoadedGrid);
        if(gridWndId != 0)
          _mapInfo.AddLayerToMapper(tableName, gridWndId);
      }
      else
      {
        // When the engine returns false instead of throwing, the connection's last error text is
        // reported.
        string strError = _mapInfo.LastErrorDescription();
        AlertUser(String.Format(Resource.ErrorCreatingQuery_0, strError));
      }

      EnableOk(true);
      progressBar.End();
    }

    public void EnableOk(bool bEnable)
    {
      // The callback runs off the UI thread, so the call re-enters itself through Invoke and waits
      // until the button has been updated on the UI thread.
      if (InvokeRequired)
      {
        BoolInvoker inv = new BoolInvoker(EnableOk);
        Object[] args = new object[1];
        args[0] = bEnable;
        this.Invoke(inv, args);
        return;
      }

      okButton.Enabled = bEnable;
    }

    private void helpBtn_Click(object sender, System.EventArgs e)
    {
      Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601011");
    }

    private void cancelBtn_Click(object sender, System.EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Read the value range of a newly selected grid and suggest an output file
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void gridList_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      string strTable = (string)gridList.SelectedItem;
      // Choosing the blank entry or reselecting the same grid rereads nothing and leaves the
      // output path alone.
      if(strTable == "" || strTable == _strPreviousLoadedGrid)
        return;

      _strPreviousLoadedGrid = strTable;

      string strValue;
      Hashtable table;

      table = _mapInfo.GetTableMetadata(strTable);
      _mapInfo.SetTableMetadata(strTable, table, @"\", true);

      strValue = _mapInfo.GetTableMetadata(strTable, @"\Galrono\Grid\Display\MinCellValue");
      // Stored min and max metadata come first and are parsed with US culture, so '.' is the
      // decimal point in any locale; max is read only when min exists.
      if(strValue != "")
      {
        _dGridMin = Convert.ToDouble(strValue, MIConnection.US_CULTURE);
        strValue = _mapInfo.GetTableMetadata(strTable, @"\Galrono\Grid\Display\MaxCellValue");
        if(strValue != "")
          _dGridMax = Convert.ToDouble(strValue, MIConnection.US_CULTURE);
      }
      else
      {
        // Without stored metadata, the grid file is opened to read its min and max and then
        // closed; if it cannot be opened, both become NaN, so every conversion yields NaN.
        IntPtr gridHandle = Grid.OpenAnyGrid(_mapInfo.GetTableImageFile(strTable, true));
        if(gridHandle != IntPtr.Zero)
        {
          Grid.GetAnyGridMinMaxOnly(gridHandle, ref _dGridMin, ref _dGridMax);
          Grid.CloseAnyGrid(gridHandle);
        }
        else
        {
          _dGridMin = double.NaN;
          _dGridMax = double.NaN;
        }
      }

      // The suggested output is the grid's table path, lowercased, with ".tab" replaced by the
      // resource ending.
      outputFileEdit.Text = _mapInfo.GetTablePath(strTable).ToLower().Replace(".tab", Resource.FileOutputEnding);
      outputFileEdit.SelectionStart = outputFileEdit.Text.Length;
    }

    #region Events
    private void GridQueryForm_Activated(object sender, System.EventArgs e)
    {
      // The list is reloaded on every activation, so grids opened elsewhere in the meantime show
      // up, and the form is revalidated.
      InterfaceHelpers.LoadGridsIntoList(_mapInfo, gridList, gridList.Items, true, "blank");
      ValidateChildren();
    }

    private void GridQueryForm_Load(object sender, System.EventArgs e)
    {
      ValidateChildren();
    }

    private void percentileRadio_CheckedChanged(object sender, System.EventArgs e)
    {
      // Only the displayed column is remapped; the table rows and their data are left unchanged.
      levelGrid.TableStyles[0].GridColumnStyles[0].MappingName = Resource.LabelPercentile;
      levelGrid.TableStyles[0].GridColumnStyles[0].HeaderText = Resource.LabelPercentile;
    }

    private void valueRadio_CheckedChanged(object sender, System.EventArgs e)
    {
      levelGrid.TableStyles[0].GridColumnStyles[0].MappingName = Resource.LabelValue;
      levelGrid.TableStyles[0].GridColumnStyles[0].HeaderText = Resource.LabelValue;
    }

    private void fileSelectBtn_Click(object sender, System.EventArgs e)
    {
      saveFileDialog.FileName = outputFileEdit.Text;
      if(saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        outputFileEdit.Text = saveFileDialog.FileName;
        // A start past the end of the text places the caret at the end.
        outputFileEdit.SelectionStart = 999;
        ValidateChildren();
      }
    }

    private void openLutBtn_Click(object sender, System.EventArgs e)
    {
      // The dialog opens in the color-tables folder that Grid reports for this connection.
      openLutFileDialog.InitialDirectory = Grid.GetColorTablesDirectory(_mapInfo);
      if(openLutFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        _colorTable = Grid.LoadColorTable(_mapInfo, openLutFileDialog.FileName, true);

        // Only percent-type color tables can fill the grid; any other type is rejected with a
        // message.
        if(Grid.GetColorTableType(openLutFileDialog.FileName) == ColorTableType.PercentCLR)
        {
          double[] dPercentileArray;
          Color[] colorArray = Grid.LoadPercentColorTable(openLutFileDialog.FileName, out dPercentileArray);
          
          if(colorArray.Length > 0)
          {
            // The rows are replaced wholesale, so the suspend flag keeps each computed Value from
            // being overwritten by the handler; an empty table leaves the existing rows alone.
            _bSusppendCoordUpdating = true;
            _dataTable.Rows.Clear();

            for(int i=0; i<colorArray.Length; i++)
            {
              DataRow row = _dataTable.NewRow();
              row[Resource.LabelPercentile] = dPercentileArray[i];
              row[Resource.LabelValue] = PercentToValue(dPercentileArray[i]);
              row[Resource.LabelColor] = colorArray[i].ToArgb();
              // A row that breaks the uniqueness of Percentile or Value is dropped silently, and
              // loading goes on with the next entry.
              try
              {
                _dataTable.Rows.Add(row);
              }
              catch
              {
              }
            }
            _bSusppendCoordUpdating = false;
          }
        }
        else
        {
          AlertUser(Resource.ErrorNotPercentileColorTable);
        }
      }
    }

    private void outputFileEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // An empty path cancels validation, with the error icon shown on the browse button.
      if(outputFileEdit.Text.Length < 1)
      {
        _errorProvider.SetError(fileSelectBtn, Resource.ErrorNeedInvalidOutput);
        e.Cancel = true;
      }
      
      if(e.Cancel == false)
        _errorProvider.SetError(fileSelectBtn, "");

      // An existing file only raises a warning; it does not block the run.
      if(System.IO.File.Exists(outputFileEdit.Text))
        _warningProvider.SetError(fileSelectBtn, Resource.WarningFileExists);
      else
        _warningProvider.SetError(fileSelectBtn, "");
    }

    private void gridList_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Any selection, including the blank entry, passes this check.
      if(gridList.SelectedIndex < 0)
      {
        _errorProvider.SetError(gridList, Resource.ErrorNoGridSelected);
        e.Cancel = true;
      }
      else
        _errorProvider.SetError(gridList, "");
    }
    #endregion
		#endregion
  }
}
