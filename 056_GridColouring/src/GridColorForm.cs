/*
 * Presents a window for choosing how grid tables are coloured, using a colour lookup table, break
 * values with colours, and related display options held in a GridColorModel. The constructor
 * builds the controls, a colour picker in the histogram context menu, the list of colour tables
 * with thumbnails, and the breaks table. It then connects through _mapInfo, which must exist
 * before the colour tables are listed. In text-only mode the form loads a settings file given as
 * the command and applies it without the histogram page. Otherwise the load and activate handlers
 * fill the '|'-separated grid list from the front map window and open the first grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows;
using Galrono.Windows.Forms;

namespace GridColouring
{
		public partial class GridColorForm : UtilityForm
		{
			// Other settings
			private bool _bTextOnly;
			/// <summary>
			/// Holds the command string only when the form is built in text-only mode, and stays
			/// null otherwise.
			/// </summary>
			private string _sPathFileTextOnly;
			private string _strTableLoaded;
			
			/// <summary>
			/// Returns the settings file path passed to the constructor in text-only mode, or null
			/// in the other mode.
			/// </summary>
			public string TextSettingsFile
			{
				get { return _sPathFileTextOnly; }
			}

			/// <summary>
			/// The grid list text holds table names separated by '|'.
			/// </summary>
			public string FirstSelectedGrid
			{
				get
				{
					string strGrid = textboxGridList.Text;
					// An empty list returns the empty string without splitting.
					if(strGrid.Length > 0)
					{
						// Empty entries are dropped before the first is taken, so "A||B" and
						// "|A|B" both give "A".
						strGrid = strGrid.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries)[0];
					}
					return strGrid;
				}
			}

			public string[] SelectedGrids
			{
				get
				{
					// Gives every non-empty entry in order, and an empty array when the text box
					// is empty.
					return textboxGridList.Text.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				}
			}

			// Flag for informing User that they are about to lose unsaved settings
			private bool bPreventTableChangingMessage = false;
			private bool bPreventTableChangedMessage = false;
			// Flag used to stop changing grid table more than once when Thereading
			private bool _delayGridUpdate = false;

			// LUT
			private ColorLutItem _strCurrentColorMap;
			private int nLUTIndex;
			/// <summary>
			/// LoadComboLUT overwrites this on each path, so it ends as the directory of the last
			/// colour table listed.
			/// </summary>
			public string sDirectoryLUT;
			private bool bPreventChangeMessages = true;

			// Constants
			private double _dScientific = .001;			// Min diff to consider for change

			// Model and table settings
			private GridColorModel _model = new GridColorModel();
			/// <summary>
			/// SetupTables clears this while it builds the breaks table and sets it back when it is
			/// done.
			/// </summary>
			private bool _bSyncColChanges = true;
			/// <summary>
			/// The three-argument FromArgb gives full alpha, so this is opaque black.
			/// </summary>
			private System.Drawing.Color _undefinedColorColor = System.Drawing.Color.FromArgb(0, 0, 0);
			/// <summary>
			/// This is black with the alpha of Transparent, which is zero. Its ARGB integer is the
			/// default for the colour column of the breaks table.
			/// </summary>
			private System.Drawing.Color _autoColor = System.Drawing.Color.FromArgb(System.Drawing.Color.Transparent.A, System.Drawing.Color.Black);
			/// <summary>
			/// Built once in SetupTables and shown in datagridBreaks through _dataViewBreaks.
			/// </summary>
			private System.Data.DataTable _dataTableBreaks;
			private System.Data.DataView _dataViewBreaks;

			// Controls
			private System.ComponentModel.IContainer components;
			private System.Windows.Forms.Button closeButton;
			private System.Windows.Forms.Button okButton;
			private System.Windows.Forms.Label gridLabel;
			private System.Windows.Forms.Label currentDisplayText;
			private System.Windows.Forms.ComboBox comboLUT;
			private System.Windows.Forms.RadioButton radioAutoClip;
			private System.Windows.Forms.RadioButton radioEqualization;
			private System.Windows.Forms.RadioButton radioPercentile;
			private System.Windows.Forms.RadioButton radioData;
			private System.Windows.Forms.RadioButton radioAdvanced;
			private System.Windows.Forms.Button btnLUTEdit;
			private System.Windows.Forms.ImageList imageList2;
			private System.Windows.Forms.DataGrid datagridPercentage;
			private System.Windows.Forms.Label maxLabel;
			private System.Windows.Forms.Label minLabel;
			private System.Windows.Forms.OpenFileDialog openLutFileDialog;
			private System.Windows.Forms.OpenFileDialog openGridFileDialog;
			private System.Windows.Forms.Button newBtn;
			private System.Windows.Forms.Button btnLUTFactory;
			private System.Windows.Forms.SaveFileDialog saveLutFileDialog;
			private System.Windows.Forms.Button btn999age;
			private System.Windows.Forms.Button btn99age;
			private System.Windows.Forms.TextBox textMinPercentage;
			private System.Windows.Forms.TextBox textMaxPercentage;
			private System.Windows.Forms.GroupBox optionsGroup;
			private System.Windows.Forms.GroupBox transparencyGroup;
			private System.Windows.Forms.TrackBar transparencySlider;
			private System.Windows.Forms.Label transLabel1;
			private System.Windows.Forms.Label transLabel2;
			private Galrono.Windows.Forms.ColorPalette colorPalette;
			private System.Windows.Forms.TabControl tabControl;
			private System.Windows.Forms.TabPage colorPage;
			private System.Windows.Forms.TabPage sunPage;
			private System.Windows.Forms.CheckBox sunCheck;
			private System.Windows.Forms.GroupBox sunShadeGroup;
			private System.Windows.Forms.TextBox sunShadowText;
			private System.Windows.Forms.Label label9;
			private System.Windows.Forms.TrackBar sunShadowBar;
			private System.Windows.Forms.TextBox sunIntensityText;
			private System.Windows.Forms.TextBox sunSaturationText;
			private System.Windows.Forms.Label label6;
			private System.Windows.Forms.TrackBar sunIntensityBar;
			private System.Windows.Forms.Label label7;
			private System.Windows.Forms.TrackBar sunSaturationBar;
			private System.Windows.Forms.GroupBox sunHighlightGroup;
			private System.Windows.Forms.TextBox specIntensityText;
			private System.Windows.Forms.TextBox specSaturationText;
			private System.Windows.Forms.Label label11;
			private System.Windows.Forms.TrackBar specIntensityBar;
			private System.Windows.Forms.Label label12;
			private System.Windows.Forms.TrackBar specSaturationBar;
			private System.Windows.Forms.CheckBox specCheck;
			private System.Windows.Forms.CheckBox autoApplyCheck;
			private Galrono.Windows.Forms.AngleButton angleBtn;
			private System.Windows.Forms.PictureBox highlightMarker;
			private System.Windows.Forms.PictureBox sunMarker;
			private System.Windows.Forms.TextBox sunAngleText;
			private System.Windows.Forms.Label label8;
			private System.Windows.Forms.TextBox sunElevationText;
			private System.Windows.Forms.Label label10;
			private System.Windows.Forms.TextBox specElevationText;
			private System.Windows.Forms.Label label13;
			private System.Windows.Forms.TextBox specAngleText;
			private System.Windows.Forms.Label label14;
			private System.Windows.Forms.Label label15;
			private System.Windows.Forms.TabPage histPage;
			private System.Windows.Forms.GroupBox methodGroupBox;
			private HistogramChart panelHistogram;
			private System.Windows.Forms.Label labelHistMethod;
			private System.Windows.Forms.ComboBox coloringTypeCombo;
			private System.Windows.Forms.Label labelMaxHist;
			private System.Windows.Forms.Label labelMinHist;
			private System.Windows.Forms.Label labelHighClip;
			private System.Windows.Forms.Label labelLowClip;
			private System.Windows.Forms.TextBox textMaxHist;
			private System.Windows.Forms.TextBox textMinHist;
			private System.Windows.Forms.ContextMenuStrip histogramContextMenu;
			private System.Windows.Forms.CheckBox transparencyCheck;
			private System.Windows.Forms.CheckBox checkInterpolate;
			private System.Windows.Forms.Button recomputeHistBtn;
			private Galrono.Windows.Forms.ProgressBar progressBar;
			private System.ComponentModel.BackgroundWorker createHistWorker;
			private System.Windows.Forms.CheckBox zoomHistogram;
			private System.Windows.Forms.Label labelLoading;
			private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
			private System.ComponentModel.BackgroundWorker readGridInfoWorker;
			private System.Windows.Forms.TextBox textboxGridList;
			private System.Windows.Forms.Button buttonSelect;
			private System.Windows.Forms.Panel panelRGB;
			private System.Windows.Forms.Panel panelTable;
			private System.Windows.Forms.Panel panelStretch;
			private System.Windows.Forms.ContextMenuStrip contextMenuStripMethod;
			private System.Windows.Forms.ToolStripMenuItem naturalBreaksToolStripMenuItem;
			private System.Windows.Forms.ToolStripMenuItem meanStandardDeviationToolStripMenuItem;
			private System.Windows.Forms.ToolStripMenuItem equalIntervalToolStripMenuItem;
			private System.Windows.Forms.CheckBox checkClipTransparent;
			private System.Windows.Forms.Label labelCurrent;
			private System.Windows.Forms.TextBox textCurrent;
			private System.Windows.Forms.Button btnSettingLoad;
			private System.Windows.Forms.Button btnSettingSave;
			private System.Windows.Forms.Button btnSettingDelete;
			private System.Windows.Forms.TextBox textMaxPercentile;
			private System.Windows.Forms.TextBox textMinPercentile;
			private System.Windows.Forms.Button btn100;
			private System.Windows.Forms.TextBox textMaxValue;
			private System.Windows.Forms.TextBox textMinValue;
			private System.Windows.Forms.Label labelMaxClip;
			private System.Windows.Forms.Label labelMinClip;
			private System.Windows.Forms.Button btn99ile;
			private System.Windows.Forms.Button btn999ile;
			private System.Windows.Forms.DataGrid datagridValue;
			private System.Windows.Forms.RadioButton radioKeyPercentile;
			private System.Windows.Forms.RadioButton radioKeyPercentage;
			private System.Windows.Forms.RadioButton radioKeyValue;
			private System.Windows.Forms.RadioButton radioKeyGrid;
			private System.Windows.Forms.ComboBox comboGenerate;
			private System.Windows.Forms.DataGrid datagridPercentile;
			private System.Windows.Forms.DataGrid datagridBreaks;
			private System.Windows.Forms.ComboBox comboGenerateH;
			private System.Windows.Forms.Label labelPrimary;
			private System.Windows.Forms.TextBox textMaxGrid;
			private System.Windows.Forms.TextBox textMinGrid;
			private System.Windows.Forms.PictureBox pictureBox1;
			private System.Windows.Forms.RadioButton radioRGB;
			private System.Windows.Forms.ComboBox comboBoxBandIntensity;
			private System.Windows.Forms.ComboBox comboBoxBandBlue;
			private System.Windows.Forms.ComboBox comboBoxBandGreen;
			private System.Windows.Forms.ComboBox comboBoxBandRed;
			private System.Windows.Forms.Label labelIntensity;
			private System.Windows.Forms.Label labelBlue;
			private System.Windows.Forms.Label labelGreen;
			private System.Windows.Forms.Label labelRed;
			private System.Windows.Forms.RadioButton radioRGBEqualized;
			private System.Windows.Forms.RadioButton radioRGBLinear;
			private System.Windows.Forms.Label labelMinHistB;
			private System.Windows.Forms.Label labelMinHistG;
			private System.Windows.Forms.Label labelMaxHistB;
			private System.Windows.Forms.Label labelMaxHistG;
			private Galrono.Windows.Forms.ColorButton _popupColorBtn;

			/// <summary>
			/// These are the pixel sizes of the colour table thumbnails drawn in LoadComboLUT.
			/// </summary>
			public int _nThumbWidth = 40;
			public int _nThumbHeight = 12;

			/// <summary>
			/// InitializeComponent must run first, because every later step uses the designer's
			/// controls.
			/// </summary>
			public GridColorForm(string strCommand, bool bTextOnly)
			{
				InitializeComponent();

				
				_bTextOnly = bTextOnly;
				if(bTextOnly)
				{
					// In text-only mode the command is the settings file path that the Load
					// handler reads.
					_sPathFileTextOnly = strCommand;
				}

				// Create and add color selector to context menu
				_popupColorBtn = new ColorButton();
				// The picker is hosted in a ToolStripControlHost so it can appear inside
				// histogramContextMenu. Its changes go to _popupColorBtn_Changed.
				_popupColorBtn.Width = 100;
				_popupColorBtn.Changed += new EventHandler(_popupColorBtn_Changed);
				this.histogramContextMenu.Items.Add(new ToolStripControlHost(_popupColorBtn));

				// Create class members
				_mapInfo = new MIConnection();
				
				// Entry that represents the current colour map. Its path is not parsed.
				_strCurrentColorMap = new ColorLutItem(Resource.LabelItemCurrentLUT);
				_strCurrentColorMap.bParsePath = false;

				// Must come after _mapInfo is created, because listing the colour tables goes
				// through it.
				LoadComboLUT();

				SetupTables();

				if(_bTextOnly)
				{
					ConnectMapInfo();
				}
				else
				{
					ConnectMapInfo(true);
				}

				// Set startup tab
				if(strCommand == "-sun")
				{
					// A command of exactly "-sun" opens on the second tab. Any other command,
					// including a settings path, opens on the first tab.
					tabControl.SelectedIndex = 1;
				}
				else
				{
					tabControl.SelectedIndex = 0;
				}

				// Set initial displayed settings name
				textCurrent.Text = Resource.CurrentSettings;
			}


			// On initial loading of this form
		//	__________________________________________________________________________________________________
			private void GridColorForm_Load(object sender, EventArgs e)
			{
				// If only applying a settings file then load it and apply its settings
				if(_bTextOnly)
				{
					
					// Load settings
					if(_sPathFileTextOnly != null && _sPathFileTextOnly.Length > 0)
					{
						// A failed load shows the path in a message. The return then skips the
						// colour table load and leaves the controls as they are.
						bool bModelLoaded = _model.LoadFromFile(_sPathFileTextOnly);
						if(!bModelLoaded)
						{
							MessageBox.Show(this, Resource.ErrorLoadSettings + _sPathFileTextOnly);
							return;
						}

						// Get File name
						textCurrent.Text = Path.GetFileNameWithoutExtension(_sPathFileTextOnly);
					}
					else if(comboLUT.Items.Count > 0)
					{
						// Set CLUT to first one, then Load CLUT from File...
						ColorLutItem clut = (ColorLutItem)comboLUT.Items[0];

						// Get the path and first selected item
						string strLutPath = clut.strColorLutPath;
						string strFirst = clut.ToString();
						string strNameLut = "";
						// Any exception from reading the file name is swallowed, so
						// _model._sNameLUT keeps its earlier value.
						try
						{
							// strColorLutPath
							strNameLut = Path.GetFileName(strLutPath);
							// The name keeps its extension. For example, "dir\\Ramp.lut" becomes
							// "Ramp.lut".
							_model._sNameLUT = strNameLut;
						}
						catch
						{
						}
					}
					
					// Uses the name from the settings file or from the first listed table. A
					// failure only reports it, and the steps below still run.
					bool bLUTLoaded = _model.LoadColorLUTByName(_mapInfo);
					if(!bLUTLoaded)
					{
						string strTemp = string.Format(Resource.ErrorLUTLoad, _model._sNameLUT);
						MessageBox.Show(strTemp);
					}
					_model.remakeAllAutomaticAndCount(true, false);
					
					// Text-only mode has no histogram page and does not offer RGB colouring.
					tabControl.Controls.Remove(this.histPage);
					radioRGB.Enabled = false;
					_model.ResetZoom();
					// Load runs on the UI thread, so Invoke runs this delegate at once, before
					// Load returns.
					this.Invoke(new MethodInvoker(delegate { 
						
						ModelToControls(true, true, true, true, true, true, false);
						// The linear type is replaced by autoclip after the controls are filled
						// but before the method panel is chosen. The panel shown is therefore the
						// autoclip one.
						if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_LINEAR) {
							_model._nDisplayType = MetaHolder.DISPLAY_TYPE_AUTOCLIP;
							}
						ShowMethodPanel(_model._nDisplayType);
						PaintColorBar();
						DisEnableFields();
						}));
				}
				else  // if(!m_bTextOnly)
				{
					bool gridFlag = true;
					// Held true only while the grid text box may be assigned below, and cleared
					// before the grid is opened.
					_delayGridUpdate = true;

					// A grid named before the form loads takes priority over searching the map
					// window.
					if(textboxGridList.Text.Length > 0)
					{
						gridFlag = false;
					}

					if(gridFlag) 
					{
						int nID = _mapInfo.GetFrontWindowID();
						// Only the front window is searched, and only when it is a map window. A
						// zero or negative ID means there is no usable window.
						if (nID > 0 && _mapInfo.GetWindowType (nID) == WindowType.Mapper)
						{
							string[] gridTables = _mapInfo.GetMapperLayerArray (_mapInfo.GetFrontWindowID());
							for (int i = 0; i < gridTables.Length; i++)
							{
								// The first layer in layer order wins. It must be an image table
								// that is a grid, and its metadata type must not be "Grid Legend".
								if (_mapInfo.GetTableType (gridTables[i]) == TableType.Image && _mapInfo.IsGridTable (gridTables[i]) && 
									_mapInfo.GetTableMetadata(gridTables[i], "\\Galrono\\Type") != "Grid Legend")
								{
									textboxGridList.Text = gridTables[i];
									break;
								}
							}
						}
					}
					
					_delayGridUpdate = false;

					// If no grid was found, the name is empty. The false result then leads to
					// showing the model's current settings instead.
					bool ret = OpenTableAndDisplay(FirstSelectedGrid);

					if(!ret)
					{
						// Same control refresh as in text-only mode, except that the last
						// ModelToControls argument is true here.
						this.Invoke(new MethodInvoker(delegate { 
							
						ModelToControls(true, true, true, true, true, true, true);
						if (_model._nDisplayType == MetaHolder.DISPLAY_TYPE_LINEAR) {
							_model._nDisplayType = MetaHolder.DISPLAY_TYPE_AUTOCLIP;
							}
						ShowMethodPanel(_model._nDisplayType);
						PaintColorBar();
						DisEnableFields();
						}));
					}
				}
			}

			/// <summary>
			/// Runs each time the form is activated. It does nothing once a grid name is in the
			/// text box, so a grid the user picked is not replaced.
			/// </summary>
			private void GridColorForm_Activated(object sender, EventArgs e)
			{
				// Nothing to do in text-only mode
				if(_bTextOnly)
				{
					return;
				}

				_delayGridUpdate = true;
				bool	gridFlag = textboxGridList.Text.Length == 0;
				bool	result = false;

				if	(gridFlag)
					{int 	nID = _mapInfo.GetFrontWindowID();
					{
					// Same search rules as in the Load handler: front map window only, the first
					// grid image layer that is not a legend.
					if	(nID > 0 && _mapInfo.GetWindowType (nID) == WindowType.Mapper)
						{
						string[] gridTables = _mapInfo.GetMapperLayerArray (_mapInfo.GetFrontWindowID());
						for (int i = 0; i < gridTables.Length; i++)
							{
							if (	_mapInfo.GetTableType (gridTables[i]) == TableType.Image 
								 && _mapInfo.IsGridTable (gridTables[i])
								 && _mapInfo.GetTableMetadata(gridTables[i], "\\Galrono\\Type") != "Grid Legend")
								 {
									textboxGridList.Text = gridTables[i];
									result = true;
									break;
								}
							}
						}
					}
					}
				_delayGridUpdate = false;

				if(gridFlag)
				{
					// Unlike Load, a grid is opened only when the search found one. An empty
					// window leaves the form unchanged.
					if(result)
						OpenTableAndDisplay(FirstSelectedGrid);
				}
			}

			private void LoadComboLUT()
			{
				string[] arrPaths = Grid.GetColorTablesArray(_mapInfo, false);
				// Clearing first keeps repeated calls from listing tables twice.
				comboLUT.Items.Clear();

				foreach(string strPath in arrPaths)
				{
					ColorLutItem clut = new ColorLutItem(strPath);
					clut.bitmapThumb = new Bitmap(_nThumbWidth, _nThumbHeight);
					ColorLUT lut = new ColorLUT();
					// The thumbnail is drawn from the table's 256-colour list, whatever this load
					// returns.
					lut.LoadFromFile(strPath);

					Graphics g = Graphics.FromImage(clut.bitmapThumb);
					for(int ii = 0; ii < _nThumbWidth; ii++)
					{
						// Spreads the 256 entries across the thumbnail width. With a width of 40,
						// column 0 uses entry 0 and column 39 uses floor(256*39/40) = 249, so the
						// index always stays below 256.
						int positionInLut = (int) Math.Floor(((double)256 * ii / _nThumbWidth));
						Color color = lut._list256[positionInLut];
						Pen pen = new Pen(color);
						// Each column of pixels is one vertical line in a single colour, as tall
						// as the thumbnail.
						g.DrawLine(pen, ii, 0, ii, _nThumbHeight);
					}

					comboLUT.Items.Add(clut);
					// Left unchanged if no colour tables are returned.
					sDirectoryLUT = Path.GetDirectoryName(strPath);
				}
			}

			private void SetupTables()
			{
				_bSyncColChanges = false;

				// Create a table
				_dataTableBreaks = new DataTable("_______ Breaks");
				DataGrid grid = datagridBreaks;

				DataColumn dColBreaks;

				// The value, percentage and percentile columns are non-null doubles with a default
				// of 0.
				dColBreaks = _dataTableBreaks.Columns.Add(Resource.LabelValueColumn, typeof(double));
				dColBreaks.AllowDBNull = false;
				dColBreaks.Unique = false;
				dColBreaks.DefaultValue = (double)0;
		
				dColBreaks = _dataTableBreaks.Columns.Add(Resource.LabelPercentageColumn, typeof(double));
				dColBreaks.AllowDBNull = false;
				dColBreaks.Unique = false;
				dColBreaks.DefaultValue = (double)0;
		
				dColBreaks = _dataTableBreaks.Columns.Add(Resource.LabelPercentileColumn, typeof(double));
				dColBreaks.AllowDBNull = false;
				dColBreaks.Unique = false;
				dColBreaks.DefaultValue = (double)0;
		
				// The colour is stored as an ARGB integer and may be null. New rows default to the
				// transparent black of _autoColor.
				dColBreaks = _dataTableBreaks.Columns.Add(Resource.LabelColorColumn, typeof(int));
				dColBreaks.AllowDBNull = true;
				dColBreaks.Unique = false;
				dColBreaks.DefaultValue = _autoColor.ToArgb();

				// The count is text and may be null, with an empty default.
				dColBreaks = _dataTableBreaks.Columns.Add(Resource.LabelCountColumn, typeof(string));
				dColBreaks.AllowDBNull = true;
				dColBreaks.Unique = false;
				dColBreaks.DefaultValue = "";

				_dataViewBreaks = new DataView(_dataTableBreaks);
				grid.DataSource = _dataViewBreaks;

				DataGridTableStyle DataGridTable;
				DataGridColumnStyle DataGridCol;
				int columnPosition;

				DataGridTable = new DataGridTableStyle();
				grid.TableStyles.Clear();
				grid.TableStyles.Add(DataGridTable);

				// Only the percentage, colour and count columns are added to the style, so the
				// value and percentile columns stay in the table but are not shown in this grid.
				grid.TableStyles[0].MappingName = _dataTableBreaks.TableName;
				grid.TableStyles[0].GridColumnStyles.Clear();

				columnPosition = grid.TableStyles[0].GridColumnStyles.Add(new DataGridTextBoxColumn());
				grid.TableStyles[0].GridColumnStyles[columnPosition].MappingName = Resource.LabelPercentageColumn;
				grid.TableStyles[0].GridColumnStyles[columnPosition].HeaderText = "< %"; 
				grid.TableStyles[0].GridColumnStyles[columnPosition].Width = 50;
				grid.TableStyles[0].GridColumnStyles[columnPosition].NullText = "";

				ColorComboColumn colorCombo = new ColorComboColumn();
				// Allows colours with alpha, so the transparent default colour can be shown and
				// chosen.
				colorCombo.AllowAlphaColor = true;
				columnPosition = grid.TableStyles[0].GridColumnStyles.Add(colorCombo);
				grid.TableStyles[0].GridColumnStyles[columnPosition].MappingName = Resource.LabelColorColumn;
				grid.TableStyles[0].GridColumnStyles[columnPosition].HeaderText = Resource.LabelColorColumn; 
				grid.TableStyles[0].GridColumnStyles[columnPosition].Width = 67;

				columnPosition = grid.TableStyles[0].GridColumnStyles.Add(new DataGridTextBoxColumn());
				grid.TableStyles[0].GridColumnStyles[columnPosition].MappingName = Resource.LabelCountColumn;
				grid.TableStyles[0].GridColumnStyles[columnPosition].HeaderText = Resource.LabelCountColumnHeaderText; 
				grid.TableStyles[0].GridColumnStyles[columnPosition].Width = 100;
				grid.TableStyles[0].GridColumnStyles[columnPosition].ReadOnly = true;
				grid.TableStyles[0].GridColumnStyles[columnPosition].NullText = "";

				// End of setting up 'Color Breaks' table
				// Now setup callbacks
				_dataTableBreaks.ColumnChanged +=
					new DataColumnChangeEventHandler(_dataTable_ColumnChanged);
				_dataTableBreaks.RowDeleted += 
					new DataRowChangeEventHandler(_dataTable_RowDeleted);
				_dataTableBreaks.ColumnChanging +=
						new DataColumnChangeEventHandler(_dataTable_ColumnChanging);

				this.datagridBreaks.Resize += OnDataGridResize;
				// Minus one tells the first resize to record the current width as its baseline.
				_lastDataTableSize = -1;
				
				// End 'data' table
				_bSyncColChanges = true;
			}

			int _lastDataTableSize = -1;

		/// <summary>
		/// The width of the count column follows the grid width, but only after the grid has moved
		/// 10 pixels or more from the width at the last adjustment.
		/// </summary>
		public	void OnDataGridResize(object sender, System.EventArgs e)
		{
			if (_lastDataTableSize == -1)
				{
				// The first call records the baseline, so its delta is zero and no column is
				// resized.
				_lastDataTableSize = GetGridColumnWidth();
				}

			DataGrid grid = datagridBreaks;
			if (grid != null)
			{
			int		ngrid;

				// The handler is attached only after the table style exists, so -1 here means the
				// styles have since been cleared.
				if	((ngrid = GetGridColumnWidth()) != -1)
					{
					int	delta = _lastDataTableSize - GetGridColumnWidth();
						
					if	(System.Math.Abs(delta) >= 10)
						{
						// Gives the count column the width left after the 50-pixel percentage
						// column, the 67-pixel colour column and 40 more pixels. For example, a
						// 300-pixel grid gives 300 - 157 = 143.
						grid.TableStyles[0].GridColumnStyles[2].Width = ngrid - 50 - 40 - 67;
						// The baseline moves only when the column is resized, so several small
						// resizes add up until they reach the 10-pixel step.
						_lastDataTableSize = ngrid;
						}
					}
				// Repaints the grid and its child controls on every resize, even when no column
				// was changed.
				grid.Invalidate(true);
			}
		}

		/// <summary>
		/// Returns -1 before any table style exists. Otherwise it returns the width of the whole
		/// grid in pixels, not the width of one column.
		/// </summary>
		private int GetGridColumnWidth ()
		{
		DataGrid grid = datagridBreaks;
		int		result = -1;

			if	(grid.TableStyles.Count == 0)
				return result;

			result = 0;
			result = grid.Width;

			return result;
		}

		private void brandedTitleBar_HelpClick(object sender, EventArgs e)
		{
			// The selected tab index chooses the help topic ID. Any index other than 0, 1 or 2
			// shows no help.
			switch (tabControl.SelectedIndex)
				{
	     		default:
	     			return;
				case 0:
					// Fireworks Color Picture Topic ID "cologrid"
					Help.ShowHelp(this, _mapInfo.HelpPath(), 
						HelpNavigator.TopicId, "601012");
		     		break;
				case 1:
					// Fireworks Shaded Relief Topic ID "sunshader"
					Help.ShowHelp(this, _mapInfo.HelpPath(), 
						HelpNavigator.TopicId, "601013");
		     		break;
				case 2:
					// Fireworks multi-variate color mixing Topic ID "fwrgbmix"
					Help.ShowHelp(this, _mapInfo.HelpPath(), 
						HelpNavigator.TopicId, "601014");
		     		break;
     			}
			}

			/// <summary>
			/// Components from the designer container are disposed only for an explicit dispose.
			/// The base class is always called.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if(disposing)
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose(disposing);
			}
		}
	}
