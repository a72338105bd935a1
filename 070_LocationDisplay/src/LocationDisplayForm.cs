/*
 * Tracks the mouse over the host's map windows and shows where the pointer is in map coordinates.
 * A global hook sends every mouse event to MouseMoved, which records the window, the screen point
 * and any click, then starts a 50 ms timer. timer_Tick does the work, and stops that timer first.
 * It converts the point using the extents and pixel scales cached in fields by UpdateWindowParams,
 * shows bearing and distance from the last click, and refreshes the details grid. The selected
 * layer decides which rows the grid holds, and FillDetails fills in their values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace LocationDisplay
{
	public class LocationDisplayForm : UtilityForm
	{
		/// <summary>
		/// Created in Load; FormClosing detaches MouseMoved and stops it.
		/// </summary>
		private UserActivityHook _globalHook;
		private Label posLabel;
		private Label orientLabel;
		/// <summary>
		/// Screen points of the last click and the last move; the matching map locations and window
		/// handles are held in the fields below.
		/// </summary>
		private Point _lastClick = new Point(0, 0);
		private Point _lastMove = new Point(0, 0);
		private PointF _lastClickLocation = new PointF(0, 0);
		private PointF _lastMoveLocation = new PointF(0, 0);
		/// <summary>
		/// When this equals _lastMoveHWnd, timer_Tick shows bearing and distance instead of the
		/// instructions.
		/// </summary>
		private IntPtr _lastClickHWnd = IntPtr.Zero;
		private IntPtr _lastMoveHWnd = IntPtr.Zero;
		private IntPtr _coordsHWnd = IntPtr.Zero;
		/// <summary>
		/// Root window for hit testing: the host's MDI client, or its main window when no MDI
		/// client is found.
		/// </summary>
		private IntPtr _hLocalMapInfoWnd = IntPtr.Zero;
		// If new window flag
		private bool _bNewWindowEntered = false;
		// X, Y min,max values
		private double _dXMin = 0;
		private double _dYMin = 0;
		private double _dXMax = 0;
		/// <summary>
		/// Extents of the map window in its own coordinate system, read by UpdateWindowParams.
		/// </summary>
		private double _dYMax = 0;
		// Pixel to location sclae
		private double _dPixelToLocationScaleX = 1;
		/// <summary>
		/// The User fields hold the same values for the projection chosen with pos2SetupBtn, and
		/// are refreshed only while that projection is set.
		/// </summary>
		private double _dUserPixelToLocationScaleX = 1;
		private double _dPixelToLocationScaleY = 1;
		private double _dUserPixelToLocationScaleY = 1;
		// Determains if current map has proj or xy
		private bool _latLongCoordSys = false;
		private bool _latLongUserCoordSys = false;
		// Users coordsys
		private string _userProjection = null;
		/// <summary>
		/// Shown as the tooltip of posLabel2.
		/// </summary>
		private string _userProjectionNiceName = null;
		// Users X,Y min,max values
		private double _dXMinUser = 0;
		private double _dYMinUser = 0;
		private double _dXMaxUser = 0;
		private double _dYMaxUser = 0;
		// timer used to slow mouse speed calcultation
		private Timer timer;
		private IContainer components;
		private Label posLabel2;
    private Button pos2SetupBtn;
    private Label label1;
    private ComboBox layerList;
		/// <summary>
		/// Column 0 holds the field name and column 1 its value; FillDetails and ClearDetails write
		/// only column 1.
		/// </summary>
		private DataTable _dataTable = new DataTable("Details");
    private DataGrid dataGrid;
    /// <summary>
    /// Set from the map window's distance units; passed to GetDistance and shown in the orientation
    /// label.
    /// </summary>
    private string _distUnits = "m";
    private ToolTip toolTip;
    /// <summary>
    /// Extra form height added when a table is selected; ResizeEnd keeps it at 50 or more.
    /// </summary>
    private int _expandHeight = 200;
    /// <summary>
    /// True only when the main-window fallback is used, which enables the owner test in
    /// HitTestMapInfoWindow.
    /// </summary>
    private bool _checkFloatingMapper = false;
    /// <summary>
    /// Name of the table whose fields fill the grid; empty while "None" is selected.
    /// </summary>
    private string _table = string.Empty;

    public LocationDisplayForm()
		{
			InitializeComponent();
			_mapInfo = new Galrono.MIConnection();
			_hLocalMapInfoWnd = _mapInfo.GetMDIClientWindow();
			if (_hLocalMapInfoWnd == IntPtr.Zero)
			{
				// With no MDI client, map windows may not be children of the main window, so the
				// extra owner check is turned on.
				_hLocalMapInfoWnd = _mapInfo.GetMainWindow();
				_checkFloatingMapper = true;
			}
			else
			{
				_checkFloatingMapper = false;
			}

			// Give this form the MapInfo parent handle
			ConnectMapInfo(true);

      // Column order matters, because the value column is addressed by index 1.
      _dataTable.Columns.Add(Properties.Resources.LabelField);
      _dataTable.Columns.Add(Properties.Resources.LabelValue);

      dataGrid.DataSource = _dataTable;
		}

		// Clean up any resources being used
		protected override void
		Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

    /// <summary>
    /// Takes a screen point and returns the handle of the window under it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern IntPtr WindowFromPoint(NativeWIN32.POINT Point);

		/// <summary>
		/// Designer layout; the 50 ms timer interval sets how often a burst of mouse events is
		/// turned into one recalculation.
		/// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationDisplayForm));
      this.posLabel = new System.Windows.Forms.Label();
      this.orientLabel = new System.Windows.Forms.Label();
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.dataGrid = new System.Windows.Forms.DataGrid();
      this.posLabel2 = new System.Windows.Forms.Label();
      this.pos2SetupBtn = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.layerList = new System.Windows.Forms.ComboBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // _imageList
      // 
      this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
      this._imageList.Images.SetKeyName(0, "");
      this._imageList.Images.SetKeyName(1, "");
      // 
      // posLabel
      // 
      resources.ApplyResources(this.posLabel, "posLabel");
      this.posLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.posLabel.Name = "posLabel";
      this.posLabel.Click += new System.EventHandler(this.posLabel_Click);
      // 
      // orientLabel
      // 
      resources.ApplyResources(this.orientLabel, "orientLabel");
      this.orientLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.orientLabel.Name = "orientLabel";
      // 
      // timer
      // 
      this.timer.Interval = 50;
      this.timer.Tick += new System.EventHandler(this.timer_Tick);
      // 
      // dataGrid
      // 
      this.dataGrid.AllowSorting = false;
      resources.ApplyResources(this.dataGrid, "dataGrid");
      this.dataGrid.CaptionVisible = false;
      this.dataGrid.DataMember = "";
      this._toolTip.SetToolTip(this.dataGrid, resources.GetString("dataGrid.ToolTip"));
      this.toolTip.SetToolTip(this.dataGrid, resources.GetString("dataGrid.ToolTip1"));
      this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.dataGrid.Name = "dataGrid";
      this.dataGrid.ReadOnly = true;
      this.dataGrid.RowHeadersVisible = false;
      // 
      // posLabel2
      // 
      resources.ApplyResources(this.posLabel2, "posLabel2");
      this.posLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.posLabel2.Name = "posLabel2";
      // 
      // pos2SetupBtn
      // 
      resources.ApplyResources(this.pos2SetupBtn, "pos2SetupBtn");
      this.pos2SetupBtn.Name = "pos2SetupBtn";
      this.pos2SetupBtn.Click += new System.EventHandler(this.pos2SetupBtn_Click);
      // 
      // label1
      // 
      this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // layerList
      // 
      resources.ApplyResources(this.layerList, "layerList");
      this.layerList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.layerList.Name = "layerList";
      this.layerList.SelectedIndexChanged += new System.EventHandler(this.layerList_SelectedIndexChanged);
      // 
      // LocationDisplayForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.layerList);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pos2SetupBtn);
      this.Controls.Add(this.posLabel2);
      this.Controls.Add(this.dataGrid);
      this.Controls.Add(this.orientLabel);
      this.Controls.Add(this.posLabel);
      this.Name = "LocationDisplayForm";
      this.Activated += new System.EventHandler(this.LocationDisplayForm_Activated);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LocationDisplayForm_FormClosing);
      this.Load += new System.EventHandler(this.LocationDisplayForm_Load);
      this.ResizeEnd += new System.EventHandler(this.LocationDisplayForm_ResizeEnd);
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
      this.ResumeLayout(false);

		}

		// Runs only once at the beginning
		private void LocationDisplayForm_Load(object sender, EventArgs e)
    {
      // Every hooked mouse event, moves and clicks alike, is routed to MouseMoved.
      _globalHook = new UserActivityHook(true, false, UseOwnerParenting);
      _globalHook.OnMouseActivity += new System.Windows.Forms.MouseEventHandler(MouseMoved);
      InterfaceHelpers.LoadVectorTablesIntoList(this._mapInfo, layerList, layerList.Items, false);

      // Index 0 is reserved for "None"; layerList_SelectedIndexChanged and Activated both rely on
      // this.
      layerList.Items.Insert(0, Properties.Resources.ItemNone);

      // Selecting index 0 fires SelectedIndexChanged, which hides the grid and shrinks the form.
      layerList.SelectedIndex = 0;
      
      layerList.Enabled = true;
    }

		/// <summary>
		/// Returns the window under a screen point only if it belongs to the host, and IntPtr.Zero
		/// otherwise.
		/// </summary>
		public IntPtr HitTestMapInfoWindow(int x, int y)
		{
			NativeWIN32.POINT xy = new NativeWIN32.POINT(x, y);
			IntPtr hWnd = WindowFromPoint(xy);

			if (NativeWIN32.IsChild(_hLocalMapInfoWnd, hWnd))
			{
				return hWnd;
			}
			else if (_checkFloatingMapper == true)
			{
				// Workaround for detached map window
				IntPtr hParentWnd = NativeWIN32.GetParent(hWnd);
				// GetWindow command 4 is GW_OWNER. A map window detached from the MDI client is
				// accepted when its parent is owned by the host main window.
				if (NativeWIN32.GetWindow(hParentWnd, 4).ToInt64() == _hLocalMapInfoWnd.ToInt64())
				{
					return hWnd;
				}

			}
			return IntPtr.Zero;
    }

		// Slow down the hook speed
		private void timer_Tick(object sender, EventArgs e)
		{
			// Set slower recalculate time
			timer.Enabled = false;

			// Return if no new window
			if (_lastMoveHWnd == IntPtr.Zero)
			{
				// The pointer left the host windows, so the labels keep their last text.
				return;
			}

			double dX = 0;
			double dY = 0;

			// Find MapInfo window ID linked to the hWnds we've recorded
			int nWinID = _mapInfo.GetWindowFromHandle(_lastMoveHWnd);
			// Zero means the handle is not a host window.
			if (nWinID == 0)
			{
				return;
			}

			// Check that the window is a map window
			if (_mapInfo.GetWindowType(nWinID) != WindowType.Mapper)
			{
				return;
			}

			// The flag is set when the pointer enters a different window or a click occurs, so
			// extents and scales are re-read only at those moments.
			if (_bNewWindowEntered == true)
			{
				// Get window data for window ID
				UpdateWindowParams(nWinID, _lastMoveHWnd);
			}

			// Update location
			ConvertPixelToLocation(nWinID, _lastMoveHWnd, _lastMove.X, _lastMove.Y, out dX, out dY, this._dPixelToLocationScaleX, this._dPixelToLocationScaleY, this._dXMin, this._dYMin, this._dXMax, this._dYMax, this._latLongCoordSys);
			_lastMoveLocation.X = (float)dX;
			_lastMoveLocation.Y = (float)dY;

			if (this._latLongCoordSys == true)
			{
				posLabel.Text = string.Format(Properties.Resources.StatusLatLong_0_1, dX, dY);
			}
			else
			{
				posLabel.Text = string.Format(Properties.Resources.StatusXY_0_1, dX, dY);
			}

			// The second position line is shown only when a user projection has been set with
			// pos2SetupBtn.
			if (_userProjection != null && _userProjection != "")
			{
				ConvertPixelToLocation(nWinID, _lastMoveHWnd, _lastMove.X, _lastMove.Y, out dX, out dY, this._dUserPixelToLocationScaleX, this._dUserPixelToLocationScaleY, this._dXMinUser, this._dYMinUser, this._dXMaxUser, this._dYMaxUser, _latLongUserCoordSys);
				if (_latLongUserCoordSys == true)
				{
					posLabel2.Text = string.Format(Properties.Resources.StatusLatLong_0_1, dX, dY);
				}
				else
				{
					posLabel2.Text = string.Format(Properties.Resources.StatusXY_0_1, dX, dY);
				}
			}
			else
			{
				posLabel2.Text = Properties.Resources.StatusAltProjection;
			}

			// Update orientation
			if (_lastMoveHWnd == _lastClickHWnd)
			{
				// The bearing uses the raw screen points, while the distance uses the converted
				// map locations of the click and the pointer.
				if (this._latLongCoordSys == true)
				{
					orientLabel.Text = string.Format(Properties.Resources.StatusBearingDistanceLatLong, Bearing(_lastClick, _lastMove), Distance(_lastClickLocation, _lastMoveLocation), _distUnits);
				}
				else
				{
          orientLabel.Text = string.Format(Properties.Resources.StatusBearingDistance, Bearing(_lastClick, _lastMove), Distance(_lastClickLocation, _lastMoveLocation), _distUnits);
				}
			}
			else
			{
				orientLabel.Text = Properties.Resources.StatusOrientInstructions;
			}

      // Details are refreshed only when the selected table is a layer of the map under the
      // pointer; otherwise the values are reset to the placeholder.
      if (layerList.SelectedItem != null)
      {
        string[] layerTableArray = _mapInfo.GetMapperLayerArray(nWinID);

        if (layerTableArray.Length > 0)
        {
          string currentTable = (string)layerList.SelectedItem;

          if (Array.IndexOf(layerTableArray, currentTable) != -1)
          {
            this.FillDetails(currentTable);
          }
          else
          {
            this.ClearDetails();
          }
        }
        else
        {
            ClearDetails();
        }
      }

			// Reset flag
			_bNewWindowEntered = false;
		}

		/// <summary>
		/// Caches the client size, extents and pixel scales of a map window, and re-converts the
		/// last click with them.
		/// </summary>
		public void UpdateWindowParams(int nWinID, IntPtr hWnd)
		{
			NativeWIN32.RECT theClientRect;
			NativeWIN32.GetClientRect(hWnd, out theClientRect);
			NativeWIN32.RECT theRawRect;
			NativeWIN32.GetWindowRect(hWnd, out theRawRect);
			// Example: a client area 401 pixels wide with X extents 0 to 800 gives a scale of 2
			// map units per pixel.
			int nWidth = theClientRect.Right - theClientRect.Left - 1;
			int nHeight = theClientRect.Bottom - theClientRect.Top - 1;

			if (_userProjection != null && _userProjection != "")
			{
				// The user system is made current before reading extents so they come back in it;
				// the window's own system is restored right after.
				_mapInfo.SetCoordSys(_userProjection);
				if (_mapInfo.GetMapperExtents(nWinID, out _dXMinUser, out _dYMinUser, out _dXMaxUser, out _dYMaxUser) == true)
				{
					_dUserPixelToLocationScaleX = Math.Abs((_dXMaxUser - _dXMinUser) / nWidth);
					_dUserPixelToLocationScaleY = Math.Abs((_dYMaxUser - _dYMinUser) / nHeight);

					// _userProjection was upper-cased in pos2SetupBtn, so this case-sensitive
					// match works on it, as on sProj.
					if (_userProjection.IndexOf("EARTH PROJECTION 1,") >= 0)
					{
						_latLongUserCoordSys = true;
					}
					else
					{
						_latLongUserCoordSys = false;
					}
				}

			}

			// Set coordsys to the window ID
			_mapInfo.SetCoordSysWindow(nWinID);

			string sProj;
			string sProjNiceName;
			sProj = _mapInfo.GetMapperCoordSys(nWinID, out sProjNiceName).ToUpper();
			toolTip.SetToolTip(posLabel, sProjNiceName);

			// If the extents cannot be read, the previous scales, lat/long flag and units stay in
			// place.
			if (_mapInfo.GetMapperExtents(nWinID, out _dXMin, out _dYMin, out _dXMax, out _dYMax) == true)
			{
				_dPixelToLocationScaleX = Math.Abs((_dXMax - _dXMin) / nWidth);
				_dPixelToLocationScaleY = Math.Abs((_dYMax - _dYMin) / nHeight);

				// Determain if proj is xy or latlong
				if (sProj.IndexOf("EARTH PROJECTION 1,") >= 0)
				{
					_latLongCoordSys = true;
				}
				else
				{
					_latLongCoordSys = false;
				}

				// Set bearing distance units
				_distUnits = _mapInfo.GetMapperDistanceUnits(nWinID);
			}

			// Update values
			double dX;
			double dY;
			// The stored click location is recomputed with the new scales, so distances are
			// measured in the current extents.
			ConvertPixelToLocation(nWinID, _lastClickHWnd, _lastClick.X, _lastClick.Y, out dX, out dY, this._dPixelToLocationScaleX, this._dPixelToLocationScaleY, this._dXMin, this._dYMin, this._dXMax, this._dYMax, this._latLongCoordSys);
			_lastClickLocation.X = (float)dX;
			_lastClickLocation.Y = (float)dY;

		}

    /// <summary>
    /// Looks up the selected table's objects near the pointer and copies their field values into
    /// the grid.
    /// </summary>
    public void FillDetails(string table)
    {
      const string _tempIntersectObject = "_tempInsersectObj";
      const string _intersection = "_resultIntersection";

      string query;

      // The search ellipse spans 4 pixels in each direction, in map units.
      double radiusX4 = _dPixelToLocationScaleX * 4d;
      double radiusY4 = _dPixelToLocationScaleY * 4d;

      // A hidden grid means "None" is selected, so no query is made.
      if (!this.dataGrid.Visible) return;

      if (_mapInfo.CreateEllipse(_tempIntersectObject, 
        _lastMoveLocation.X - radiusX4, 
        _lastMoveLocation.Y - radiusY4, 
        _lastMoveLocation.X + radiusX4, 
        _lastMoveLocation.Y + radiusY4))
      {
        query = string.Format("SELECT * FROM {0} WHERE Obj INTERSECTS {1}", table, _tempIntersectObject);

        if (_mapInfo.CreateTableQuery(query, _intersection))
        {
          if (_mapInfo.GetTableRowCount(_intersection) > 0)
          {
            string[] data = _mapInfo.GetTableFieldValueArray(_intersection);

            // Values are copied only when there is one per field row; on any mismatch the grid
            // keeps its old values.
            if (_dataTable.Rows.Count == data.Length)
            {
              for (int ii = 0; ii < _dataTable.Rows.Count; ii++)
              {
                _dataTable.Rows[ii][1] = data[ii];
              }
            }
          }
          else
          {
            this.ClearDetails();
          }

          // The result table is closed so the next tick can create it again under the same name.
          _mapInfo.CloseTable(_intersection);

        }
      }
    }

    private void ClearDetails()
    {
      for (int ii = 0; ii < _dataTable.Rows.Count; ii++)
      {
          // With no rows, for example after "None" is chosen, this does nothing.
          _dataTable.Rows[ii][1] = Properties.Resources.LabelEmpty;
      }
    }

		// Get mouse coords and move events
		public void MouseMoved(object sender, MouseEventArgs e)
		{
			// The hook coordinates are screen coordinates, which is what WindowFromPoint and later
			// ScreenToClient expect.
			IntPtr hWnd = HitTestMapInfoWindow(e.X, e.Y);
			if (hWnd == IntPtr.Zero)
			{
				// A zero handle makes the next tick return at once.
				_lastMoveHWnd = IntPtr.Zero;
				return;
			}
			else
			{
				if (hWnd != _lastMoveHWnd)
				{
					_bNewWindowEntered = true;
				}
				_lastMoveHWnd = hWnd;

				_lastMove.X = e.X;
				_lastMove.Y = e.Y;
			}

			// A click sets the origin for bearing and distance, and forces UpdateWindowParams so
			// the click's map location is computed.
			if (e.Clicks > 0)
			{
				_lastClickHWnd = _lastMoveHWnd;
				_lastClick.X = e.X;
				_lastClick.Y = e.Y;
				_bNewWindowEntered = true;

				LogWrite("MouseButton \t- " + e.Button.ToString());
			}

			// Set time to recalculate
			timer.Enabled = true;
		}

		private void LogWrite(string txt)
		{
		}

		/// <summary>
		/// Linear mapping from a screen point to map coordinates, using the extents and scales
		/// passed in.
		/// </summary>
		public void ConvertPixelToLocation(int nWinID, IntPtr hWnd, int nX, int nY, out double dXLoc, out double dYLoc, double dPixelToLocationScaleX, double dPixelToLocationScaleY, double dXMin, double dYMin, double dXMax, double dYMax, bool bLatLong)
		{
			// Convert postition to pixel
			NativeWIN32.POINT xy = new NativeWIN32.POINT(nX, nY);
			NativeWIN32.ScreenToClient(hWnd, ref xy);

			dXLoc = dXMin + (xy.x * dPixelToLocationScaleX);
			// Y is taken from the top extent, because client y grows downward.
			dYLoc = dYMax - (xy.y * dPixelToLocationScaleY);
		}

		// Calc bearing
		private double Bearing(PointF p1, PointF p2)
		{
			double dAngle = 0;
			// 90 plus the screen angle gives a compass bearing. A point straight above the click
			// gives atan2 of -90 degrees, so the bearing is 0. A point straight to its right gives
			// 90, and one straight below gives 180.
			dAngle = 90.0 + (180 / Math.PI) * (Math.Atan2(p2.Y - p1.Y, p2.X - p1.X));
			if (dAngle < 0.0)
			{
				// atan2 covers -180 to 180 degrees, so the shifted angle lies between -90 and 270;
				// negatives wrap into 0 to 360.
				dAngle += 360;
			}
			else if (dAngle > 360)
			{
				dAngle -= 360;
			}
			return dAngle;
		}

		// Calc distance
		private double Distance(PointF p1, PointF p2)
		{
			double dDistance = 0.0;
			// The host computes the distance in _distUnits.
			dDistance = _mapInfo.GetDistance(p1.X, p1.Y, p2.X, p2.Y, _distUnits);
			return dDistance;
		}

		// Calc distance
		private double distanceLatLong(double lat1, double lon1, double lat2, double lon2, char unit)
		{
			double theta = lon1 - lon2;
			// Spherical law of cosines for the central angle between two lat/long points.
			double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
			dist = Math.Acos(dist);
			dist = rad2deg(dist);
			// Degrees times 60 nautical miles times 1.1515 gives statute miles. One degree gives
			// about 69.09 miles, or about 111.19 km with 'K'.
			dist = dist * 60 * 1.1515;

			if (unit == 'K')
			{
				dist = dist * 1.609344;
			}
			else if (unit == 'N')
			{
				dist = dist * 0.8684;
			}

			return dist;
		}

		private double deg2rad(double deg)
		{
			return (deg * Math.PI / 180.0);
		}

		private double rad2deg(double rad)
		{
			return (rad / Math.PI * 180.0);
		}

		private void posLabel_Click(object sender, EventArgs e)
		{
		}

		private void pos2SetupBtn_Click(object sender, EventArgs e)
		{
			// Get users current coordsys
			string projection, projectionNiceName;
			// If no projection is returned, the previous user projection stays.
			if (!_mapInfo.GetProjection(out projection, out projectionNiceName))
				return;
			_userProjection = projection;
			_userProjectionNiceName = projectionNiceName;
			toolTip.SetToolTip(posLabel2, _userProjectionNiceName);

			// Format the returned value to be used as a coordsys clause
			_userProjection = _userProjection.ToUpper();
			// The string is turned into a coordsys clause. It gets an "EARTH PROJECTION " prefix
			// when it lacks "EARTH", and a "COORDSYS " prefix in all cases.
			if (_userProjection.IndexOf("EARTH") < 0)
			{
				_userProjection = "EARTH PROJECTION " + _userProjection.ToUpper();
			}
			// The new projection takes effect at the next UpdateWindowParams, that is, at the next
			// window entry or click.
			_userProjection = "COORDSYS " + _userProjection;
		}

    private void layerList_SelectedIndexChanged(object sender, EventArgs e)
    {
      string sourceTable = string.Empty;

      if (this.layerList.SelectedItem != null)
      {
          sourceTable = this.layerList.SelectedItem.ToString();
      }

      // "None" shrinks the form, hides the grid and drops all rows.
      if (layerList.SelectedIndex == 0)
      {
        _table = string.Empty;
            
        // back to the origonal scale

        this.Size = this.MinimumSize;

        dataGrid.Visible = false;

        _dataTable.Rows.Clear();

        return;
      }

      // An unchanged table keeps its rows, so a reselection by Activated does not rebuild the
      // grid.
      if (sourceTable == _table)
      {
      return;
      }

      _table = sourceTable;

      string[] dataRow = new string[2];

      string[] ss = _mapInfo.GetTableFieldArray((string)layerList.SelectedItem);

      this.Size = this.MinimumSize;

      // Restores the expanded height remembered by ResizeEnd.
      this.Height += _expandHeight;

      // change the setting of the scale to allow
      // more detail to be shown

      dataGrid.Visible = true;

      _dataTable.Rows.Clear();

      dataRow[1] = "- Empty -";

      for (int ii = 0; ii < ss.Length; ii++)
      {
        dataRow[0] = ss[ii];
        // Each Add copies the array's values into a new row, so reusing dataRow is fine.
        _dataTable.Rows.Add(dataRow);
      }
    }

    private void LocationDisplayForm_Activated(object sender, EventArgs e)
    {
      // update the list of the tables in the mapper window

      int originalLayerListIndex = this.layerList.SelectedIndex;

      // The selected table is remembered by name, because reloading the list can shift indexes.
      string layerListIndex = string.Empty;

      if (originalLayerListIndex > 0)
      {
        layerListIndex = this.layerList.SelectedItem.ToString();
      }

      // The table list is rebuilt on every activation, so layers opened in the host appear.
      InterfaceHelpers.LoadVectorTablesIntoList(this._mapInfo,
        this.layerList, this.layerList.Items, false);

      this.layerList.Items.Insert(0, Properties.Resources.ItemNone);

      if (originalLayerListIndex >= 0 &&
        originalLayerListIndex < this.layerList.Items.Count)
      {
        int newIndex = this.layerList.Items.IndexOf(layerListIndex);

        if (newIndex >= 0)
        {
          this.layerList.SelectedIndex = newIndex;
        }
        else
        {
          // If the name is gone, the same index is reused; a different table there causes the grid
          // to be rebuilt.
          this.layerList.SelectedIndex = originalLayerListIndex;
        }

      }
      else
      {
        // An empty list selection (-1) or an out-of-range index falls back to "None".
        this.layerList.SelectedIndex = 0;
      }

      //maintain the index of the list where the vector map is

      layerList.Enabled = true;
    }


    private void LocationDisplayForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // A new delegate to the same method compares equal, so this removes the handler added in
      // Load.
      _globalHook.OnMouseActivity -= new System.Windows.Forms.MouseEventHandler(this.MouseMoved);
      _globalHook.Stop();
    }

    private void LocationDisplayForm_ResizeEnd(object sender, EventArgs e)
    {
      // Remembers the extra height the user gave. Example: a minimum height of 150 resized to 180
      // gives 30, which is raised to 50.
      this._expandHeight = this.Height - this.MinimumSize.Height;

      // assigne a minimum value if the value is less than 50
      if (this._expandHeight < 50)
      {
        this._expandHeight = 50;
      }

    }
  }
}
