using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace Profiler
{
    /// <summary>
    /// Main window: draws the profile of the selected line of the front map window through the
    /// chosen grid and contour tables, coloured by the crossed layers. The options window reaches
    /// its state through Instance.
    /// </summary>
    public class FormProfiler : UtilityForm
    {
        /// <summary>
        /// This names the object variable that holds the selected line; the intersection lookups
        /// read it by this name.
        /// </summary>
        private const string PROFILE_OBJ = "_ProfileObj";
        /// <summary>
        /// Default profile colours cycle in this order.
        /// </summary>
        private static readonly Color[] Palette = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown };

        private static FormProfiler _instance;
        private readonly List<Profile> _profiles = new List<Profile>();
        private readonly System.Data.DataSet _dataSet = new System.Data.DataSet();
        private readonly List<GridContourInfo> _gridTables = new List<GridContourInfo>();
        private readonly Dictionary<string, LayerFieldInfo> _intersectionLayers = new Dictionary<string, LayerFieldInfo>();
        private double[] _lastX, _lastY;
        private int _winID;
        private FormProfileOptions _options;
        private readonly GraphPanel _graph = new GraphPanel();
        private readonly ToolStripStatusLabel _status = new ToolStripStatusLabel();
        private readonly Galrono.Windows.Forms.ProgressBar _progress = new Galrono.Windows.Forms.ProgressBar();
        private readonly Timer _monitorTimer = new Timer();
        private RectangleF _view;
        private Rectangle _plot;

        public event EventHandler OnProfileUpdated;

        public static FormProfiler Instance { get { return _instance; } }
        public List<Profile> Profiles { get { return _profiles; } }
        public bool UseStickyWindow { get { return true; } }

        // Graph look, kept in Settings.
        private bool _axisX = true, _axisY = true, _gridX, _gridY, _zeroLine, _logY;
        private Color _background = Color.White;
        public bool AxisX { get { return _axisX; } set { _axisX = value; _graph.Invalidate(); } }
        public bool AxisY { get { return _axisY; } set { _axisY = value; _graph.Invalidate(); } }
        public bool ShowGridX { get { return _gridX; } set { _gridX = value; _graph.Invalidate(); } }
        public bool ShowGridY { get { return _gridY; } set { _gridY = value; _graph.Invalidate(); } }
        public bool ZeroLine { get { return _zeroLine; } set { _zeroLine = value; _graph.Invalidate(); } }
        public bool LogY { get { return _logY; } set { _logY = value; _graph.Invalidate(); } }
        public Color GraphBackground { get { return _background; } set { _background = value; _graph.Invalidate(); } }
        public bool ShowTooltips { get; set; }
        public bool HotTrackCursor { get; set; }
        public bool ShowPositionInMapInfo { get; set; }
        public string PositionSymbol { get; set; }
        public string MarkSymbol { get; set; }

        // Profile choices.
        public bool MonitorSelectedLine { get { return _monitorTimer.Enabled; } set { _monitorTimer.Enabled = value; } }
        public bool ShowLayerIntersections { get; set; }
        public bool ShowLOS { get; set; }
        public double LOSHeight { get; set; }
        public string ValueUnits { get; set; }

        // Axes: automatic limits come from the data.
        private bool _autoMinX = true, _autoMaxX = true, _autoIncX = true, _autoMinY = true, _autoMaxY = true, _autoIncY = true;
        /// <summary>
        /// Limits start at 0..1 with step 1 until the data overrides the automatic ones.
        /// </summary>
        private double _minX, _maxX = 1, _incX = 1, _minY, _maxY = 1, _incY = 1;
        public bool AxisAutoMinX { get { return _autoMinX; } set { _autoMinX = value; _graph.Invalidate(); } }
        public bool AxisAutoMaxX { get { return _autoMaxX; } set { _autoMaxX = value; _graph.Invalidate(); } }
        public bool AxisAutoIncrementX { get { return _autoIncX; } set { _autoIncX = value; _graph.Invalidate(); } }
        public bool AxisAutoMinY { get { return _autoMinY; } set { _autoMinY = value; _graph.Invalidate(); } }
        public bool AxisAutoMaxY { get { return _autoMaxY; } set { _autoMaxY = value; _graph.Invalidate(); } }
        public bool AxisAutoIncrementY { get { return _autoIncY; } set { _autoIncY = value; _graph.Invalidate(); } }
        public double AxisMinX { get { return _minX; } set { _minX = value; _graph.Invalidate(); } }
        public double AxisMaxX { get { return _maxX; } set { _maxX = value; _graph.Invalidate(); } }
        public double AxisIncrementX { get { return _incX; } set { _incX = value; _graph.Invalidate(); } }
        public double AxisMinY { get { return _minY; } set { _minY = value; _graph.Invalidate(); } }
        public double AxisMaxY { get { return _maxY; } set { _maxY = value; _graph.Invalidate(); } }
        public double AxisIncrementY { get { return _incY; } set { _incY = value; _graph.Invalidate(); } }

        /// <summary>
        /// FitToWindow fits the data; FixedAspect keeps XYAxisScale, the ratio of X units per
        /// pixel to Y units per pixel.
        /// </summary>
        private Graphing.GraphScaleMode _scaleMode = Graphing.GraphScaleMode.FitToWindow;
        private float _xyScale = 1;
        public Graphing.GraphScaleMode XYAxisScaleMode { get { return _scaleMode; } set { _scaleMode = value; _graph.Invalidate(); } }
        public float XYAxisScale { get { return _xyScale; } set { _xyScale = value; _graph.Invalidate(); } }

        private float _verticalExaggeration = 1, _horizontalScaling = 1;
        /// <summary>
        /// Changing this clears every profile's cached points before repainting.
        /// </summary>
        public float VerticalExaggeration
        {
            get { return _verticalExaggeration; }
            set
            {
                _verticalExaggeration = value;
                foreach (Profile profile in _profiles)
                {
                    profile.VerticalExaggeration = value;
                    profile.ClearPoints();
                }
                _graph.Invalidate();
            }
        }
        /// <summary>
        /// This is only stored. UpdateProfileGraphsScale passes it to the profiles, and painting
        /// multiplies distances by it.
        /// </summary>
        public float HorizontalScaling { get { return _horizontalScaling; } set { _horizontalScaling = value; } }

        public FormProfiler()
        {
            // Instance returns the window created last.
            _instance = this;
            Text = "Profiler";
            Icon = Icon.FromHandle(Properties.Resources.Profile.GetHicon());
            ClientSize = new Size(640, 400);

            ToolStrip tools = new ToolStrip();
            tools.Items.Add(new ToolStripButton("Profile", Properties.Resources.Profile, delegate { ClearProfileCache(); UpdateProfile(); }));
            tools.Items.Add(new ToolStripButton("Grids", Properties.Resources.grid, delegate { SelectGridLayers(this); }));
            tools.Items.Add(new ToolStripButton("Options", Properties.Resources.select, delegate { ShowOptions(); }));
            tools.Items.Add(new ToolStripButton("Save", Properties.Resources.CVS, delegate { SaveProfiles(); }));
            tools.Items.Add(new ToolStripButton("Export", Properties.Resources.ExportToMapInfo, delegate { ExportProfiles(); }));
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(_status);
            _progress.Dock = DockStyle.Bottom;
            _progress.Height = 12;
            _progress.Visible = false;
            _graph.Dock = DockStyle.Fill;
            _graph.Paint += graph_Paint;
            _graph.MouseMove += graph_MouseMove;
            _graph.MouseClick += graph_MouseClick;
            _graph.Resize += delegate { _graph.Invalidate(); };
            Controls.Add(_graph);
            Controls.Add(_progress);
            Controls.Add(tools);
            Controls.Add(statusStrip);
            // The monitor polls once a second with quiet updates, so it shows no messages.
            _monitorTimer.Interval = 1000;
            _monitorTimer.Tick += delegate { UpdateProfile(true); };

            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Properties.Settings s = Properties.Settings.Default;
            // Settings go straight into the fields, skipping the repaint each setter would
            // trigger. Axis limits, LogY and the scale mode are not kept in Settings.
            _axisX = s.AxisX; _axisY = s.AxisY; _gridX = s.GridX; _gridY = s.GridY;
            _background = s.Background; _zeroLine = s.ZeroValueLine;
            PositionSymbol = s.MapInfoPositionSymbol; MarkSymbol = s.MapInfoMarkSymbol;
            ShowTooltips = s.ShowToolTips; HotTrackCursor = s.HotTrackCursor;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            Properties.Settings s = Properties.Settings.Default;
            s.AxisX = _axisX; s.AxisY = _axisY; s.GridX = _gridX; s.GridY = _gridY;
            s.Background = _background; s.ZeroValueLine = _zeroLine;
            s.MapInfoPositionSymbol = PositionSymbol; s.MapInfoMarkSymbol = MarkSymbol;
            s.ShowToolTips = ShowTooltips; s.HotTrackCursor = HotTrackCursor;
            SaveGalronoSettings(s);
            // The timer is stopped here so no tick runs an update while the window closes.
            _monitorTimer.Stop();
            base.OnFormClosing(e);
        }

        private void ShowOptions()
        {
            // The options window is made once and reused; Show opens it modeless and owned by this
            // window.
            if (_options == null)
                _options = new FormProfileOptions();
            _options.Show(this);
        }

        public void ClearProfileCache()
        {
            _lastX = null;
            _lastY = null;
        }

        public void UpdateProfile()
        {
            UpdateProfile(false);
        }

        /// <summary>
        /// Profiles the selected line of the front map window through every chosen table. The
        /// profiles are rebuilt only when the line differs from the cached one. A quiet call (the
        /// selection monitor) gives no messages.
        /// </summary>
        private void UpdateProfile(bool quiet)
        {
            _winID = _mapInfo.GetFrontWindowID();
            if (_mapInfo.GetWindowType(_winID) != WindowType.Mapper || _mapInfo.GetSelectionCount() == 0)
            {
                if (!quiet) AlertUser(Properties.Resources.WarningSelectSomething);
                return;
            }
            if (!_mapInfo.LoadObject(PROFILE_OBJ, _mapInfo.GetSelectionName(), true, true))
            {
                if (!quiet) AlertUser(Properties.Resources.ErrorLoadingObject);
                return;
            }
            ObjectType type = _mapInfo.GetObjectType(PROFILE_OBJ);
            if (type != ObjectType.Line && type != ObjectType.PolyLine)
            {
                if (!quiet) AlertUser(Properties.Resources.WarningSelectLine);
                return;
            }
            double[] x, y;
            _mapInfo.GetObjectPoints(PROFILE_OBJ, out x, out y);
            // This runs after the type checks but before the grid check, so an unchanged line ends
            // here silently and the one-second monitor does not rebuild on every tick. The cache
            // is written only below, once a grid exists, so a call without grids never marks the
            // line as done.
            if (_lastX != null && x.SequenceEqual(_lastX) && y.SequenceEqual(_lastY))
                return;
            if (_gridTables.Count == 0)
            {
                if (!quiet) AlertUser(Properties.Resources.WarningNoGrid);
                return;
            }
            _lastX = x;
            _lastY = y;
            Galrono.Core.Geometry.Point2D[] line = new Galrono.Core.Geometry.Point2D[x.Length];
            for (int i = 0; i < x.Length; i++)
                line[i] = new Galrono.Core.Geometry.Point2D(x[i], y[i]);

            // Old profiles are keyed by name so user settings can carry over. Names come from
            // table names and must be unique, since ToDictionary throws on a duplicate key.
            Dictionary<string, Profile> previous = _profiles.ToDictionary(p => p.Name);
            _profiles.Clear();
            // The shared DataSet is emptied before new profiles are built on it.
            _dataSet.Tables.Clear();
            _progress.Visible = true;
            foreach (GridContourInfo grid in _gridTables)
            {
                Profile profile = new Profile(_dataSet);
                profile.Name = grid.TableName;
                profile.GridTable = grid.TableName;
                profile.WinID = _winID;
                profile.CoordSys = _mapInfo.GetMapperCoordSys(_winID);
                profile.BaseLine = line;
                // BaseLine and Plotline start as the same array.
                profile.Plotline = line;
                profile.ShowLOS = ShowLOS;
                profile.HeightLOS = LOSHeight;
                profile.VerticalExaggeration = _verticalExaggeration;
                profile.HorizontalScaling = _horizontalScaling;
                Profile old;
                // Offset, scaling and smoothing carry over only together with a custom colour;
                // otherwise the profile starts again from the palette and its defaults.
                if (previous.TryGetValue(grid.TableName, out old) && old.CustomColorSet)
                {
                    profile.Color = old.Color;
                    profile.CustomColorSet = true;
                    profile.Offset = old.Offset;
                    profile.Scaling = old.Scaling;
                    profile.SmoothFilter = old.SmoothFilter;
                    profile.Smooth = old.Smooth;
                }
                else
                    profile.Color = Palette[_profiles.Count % Palette.Length];

                List<Intersection> intersections = new List<Intersection>();
                // A contour table adds its own line crossings, with its chosen field read as
                // Float; grid tables skip this.
                if (grid.TableType != TableTypeInfo.Grid)
                    intersections.AddRange(Profile.GetObjectIntersections(_winID, new KeyValuePair<string, LayerFieldInfo>(grid.TableName, new LayerFieldInfo(grid.FieldName, ColumnType.Float)), PROFILE_OBJ, false, true));
                if (ShowLayerIntersections)
                    foreach (KeyValuePair<string, LayerFieldInfo> pair in _intersectionLayers)
                        intersections.AddRange(Profile.GetObjectIntersections(_winID, pair, PROFILE_OBJ, false, false));
                profile.Intersections = intersections.ToArray();
                profile.Update(_progress);
                _profiles.Add(profile);
            }
            _progress.Visible = false;
            if (OnProfileUpdated != null)
                OnProfileUpdated(this, EventArgs.Empty);
            _graph.Invalidate();
        }

        public void UpdateGraph(Profile profile)
        {
            profile.ClearPoints();
            _graph.Invalidate();
        }

        public void UpdateProfileGraphsScale()
        {
            foreach (Profile profile in _profiles)
            {
                profile.HorizontalScaling = _horizontalScaling;
                profile.ClearPoints();
            }
            _graph.Invalidate();
        }

        /// <summary>
        /// Shows the X:Y scale of the drawn graph; in FitToWindow mode it is stored as XYAxisScale.
        /// </summary>
        public void UpdateXYScaleDisplay()
        {
            if (_plot.Width > 0 && _plot.Height > 0 && _view.Height != 0)
            {
                // This is X units per pixel over Y units per pixel. Example: 1000 wide on 500
                // pixels is 2, and 100 high on 250 pixels is 0.4, so the scale is 5.
                float scale = (_view.Width / _plot.Width) / (_view.Height / _plot.Height);
                if (_scaleMode == Graphing.GraphScaleMode.FitToWindow)
                    _xyScale = scale;
                _status.Text = string.Format("X:Y 1:{0:0.####} {1}", _xyScale, ValueUnits);
            }
        }

        /// <summary>
        /// The grid and contour tables of the front map window to profile; a contour table also
        /// needs the field holding its values.
        /// </summary>
        public void SelectGridLayers(IWin32Window owner)
        {
            int winID = _mapInfo.GetFrontWindowID();
            // A window without layers gives an empty list.
            string[] layers = _mapInfo.GetMapperLayerArray(winID) ?? new string[0];
            string[] chosen = PickItems(owner, Properties.Resources.PromptSelectGridLayers, layers, _gridTables.Select(g => g.TableName), true);
            if (chosen == null)
                return;
            _gridTables.Clear();
            foreach (string table in chosen)
            {
                if (_mapInfo.IsGridTable(table))
                    _gridTables.Add(new GridContourInfo(table, TableTypeInfo.Grid, ""));
                else
                {
                    string[] field = PickField(owner, table);
                    // A contour table without a chosen field is dropped with a warning, and the
                    // other tables are kept.
                    if (field == null || field.Length == 0)
                        AlertUser(Properties.Resources.InvalidCountourTable);
                    else
                        _gridTables.Add(new GridContourInfo(table, TableTypeInfo.Contour, field[0]));
                }
            }
            // Clearing the cache forces the next update to rebuild even if the line is unchanged.
            ClearProfileCache();
        }

        /// <summary>
        /// The layers whose crossings colour the profiles, each with the field shown for it.
        /// </summary>
        public void SelectIntersectionLayers(IWin32Window owner)
        {
            int winID = _mapInfo.GetFrontWindowID();
            string[] layers = _mapInfo.GetMapperLayerArray(winID) ?? new string[0];
            string[] chosen = PickItems(owner, Properties.Resources.PromptSelectIntersectionLayers, layers, _intersectionLayers.Keys, true);
            if (chosen == null)
                return;
            _intersectionLayers.Clear();
            foreach (string table in chosen)
            {
                string[] field = PickField(owner, table);
                string name = field != null && field.Length > 0 ? field[0] : "";
                // With no field chosen, an empty name typed Char is stored.
                _intersectionLayers[table] = new LayerFieldInfo(name, name == "" ? ColumnType.Char : _mapInfo.GetTableFieldType(table, name));
            }
            ClearProfileCache();
        }

        private string[] PickField(IWin32Window owner, string table)
        {
            string[] names, widths;
            ColumnType[] types;
            _mapInfo.GetTableFields(table, out names, out types, out widths);
            // This is a single choice, so the result has at most one item.
            return PickItems(owner, Properties.Resources.PleaseSelectField, names ?? new string[0], new string[0], false);
        }

        /// <summary>
        /// A small list dialog: returns the chosen items, or null when cancelled.
        /// </summary>
        private static string[] PickItems(IWin32Window owner, string prompt, string[] items, IEnumerable<string> selected, bool many)
        {
            using (Form dialog = new Form())
            {
                dialog.Text = prompt;
                dialog.ClientSize = new Size(360, 300);
                dialog.StartPosition = FormStartPosition.CenterParent;
                Label label = new Label { Text = prompt, Dock = DockStyle.Top, Height = 36 };
                CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                foreach (string item in items)
                    list.Items.Add(item, selected.Contains(item));
                if (!many)
                    list.ItemCheck += delegate(object s, ItemCheckEventArgs e)
                    {
                        // ItemCheck fires before the change, so the other checked items are
                        // cleared here. The indices are copied first because unchecking changes
                        // CheckedIndices.
                        if (e.NewValue == CheckState.Checked)
                            foreach (int i in list.CheckedIndices.Cast<int>().ToArray())
                                if (i != e.Index) list.SetItemChecked(i, false);
                    };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                dialog.Controls.Add(list);
                dialog.Controls.Add(label);
                dialog.Controls.Add(ok);
                dialog.AcceptButton = ok;
                // Closing the dialog returns null, while OK with nothing checked returns an empty
                // array, which empties the caller's list.
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return null;
                return list.CheckedItems.Cast<string>().ToArray();
            }
        }

        /// <summary>
        /// Writes every profile's readings to a comma (.csv) or tab (.txt) delimited file.
        /// </summary>
        private void SaveProfiles()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = Properties.Resources.FileProfileSave;
                dialog.Filter = Properties.Resources.FileSpec_CSV + "|" + Properties.Resources.FileSpec_TAB;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveProfiles(dialog.FileName, dialog.FilterIndex == 1 ? "," : "\t");
            }
        }

        public void SaveProfiles(string fileName, string delimiter)
        {
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                foreach (Profile profile in _profiles)
                {
                    writer.WriteLine(profile.Name);
                    writer.WriteLine(string.Join(delimiter, profile.Readings.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName)));
                    foreach (System.Data.DataRow row in profile.Readings.Rows)
                        writer.WriteLine(string.Join(delimiter, row.ItemArray.Select(v => v is Color ? ((Color)v).Name : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))));
                }
            }
        }

        /// <summary>
        /// Writes each profile's readings as points with distance and value into a new mappable
        /// table beside its grid table, and adds it to the profiled map window.
        /// </summary>
        private void ExportProfiles()
        {
            foreach (Profile profile in _profiles)
            {
                string table = "Profile_" + profile.Name;
                string path = Path.Combine(Path.GetDirectoryName(_mapInfo.GetTablePath(profile.GridTable)), table + ".tab");
                // An open table of the same name is closed before it is created again.
                _mapInfo.CloseTable(table);
                if (!_mapInfo.CreateTable(table, path, new[] { "Distance", "Value" }, new[] { ColumnType.Float, ColumnType.Float }, new[] { "", "" })
                    || !_mapInfo.CreateTableMap(table, profile.CoordSys))
                {
                    AlertUser(_mapInfo.LastErrorDescription());
                    // The first failure stops the export, and later profiles are not written.
                    return;
                }
                foreach (System.Data.DataRow row in profile.Readings.Rows)
                    if (_mapInfo.CreatePoint("_ProfileExport", (double)row[2], (double)row[3], PositionSymbol))
                        _mapInfo.InsertTableFieldValue(table, "Distance, Value, Obj", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}, _ProfileExport", row[0], row[1]));
                _mapInfo.SaveTable(table);
                _mapInfo.AddLayerToMapper(table, profile.WinID);
            }
        }

        private float GraphY(Profile profile, float y)
        {
            // Scaling applies first, then Offset: y 2, Scaling 10, Offset 5 gives 25. In log mode
            // a result of zero or below becomes NaN, which is left out of the limits and breaks
            // the line.
            double value = y * profile.Scaling + profile.Offset;
            return (float)(_logY ? (value > 0 ? Math.Log10(value) : double.NaN) : value);
        }

        private static double NiceStep(double range)
        {
            if (range <= 0) return 1;
            // The step is the largest power of ten not above a fifth of the range, doubled when
            // that gives more than ten steps. Example: range 37 gives 7.4, so step 1 and 37 steps,
            // so 2. A range of zero or less gives 1.
            double step = Math.Pow(10, Math.Floor(Math.Log10(range / 5)));
            return range / step > 10 ? step * 2 : step;
        }

        private void graph_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(_background);
            // The margins leave 50 pixels left for Y labels, 30 below for X labels, and 10 at the
            // top and right. The plot keeps at least 1 pixel each way on a tiny window.
            _plot = new Rectangle(50, 10, Math.Max(1, _graph.Width - 60), Math.Max(1, _graph.Height - 40));
            double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
            foreach (Profile profile in _profiles)
                if (profile.Points != null)
                    foreach (Galrono.Graph.PointData.IPointData p in profile.Points)
                    {
                        float y = GraphY(profile, p.Y);
                        if (float.IsNaN(y)) continue;
                        minX = Math.Min(minX, p.X * _horizontalScaling); maxX = Math.Max(maxX, p.X * _horizontalScaling);
                        minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
                    }
            // When no point has a value, the view falls back to a unit box.
            if (minX > maxX) { minX = 0; maxX = 1; minY = 0; maxY = 1; }
            // Flat data is widened by one unit so the view never has zero height or width, which
            // ToScreen divides by.
            if (maxY == minY) maxY = minY + 1;
            if (maxX == minX) maxX = minX + 1;
            // Only limits still set to automatic follow the data; hand-set ones are kept.
            if (_autoMinX) _minX = minX; if (_autoMaxX) _maxX = maxX;
            if (_autoMinY) _minY = minY; if (_autoMaxY) _maxY = maxY;
            if (_scaleMode == Graphing.GraphScaleMode.FixedAspect && _xyScale > 0)
            {
                // FixedAspect derives the Y range from the X range. Example: X 0..1000 on a
                // 500×250 plot is 2 units per pixel; times 250 pixels is 500; divided by an
                // XYAxisScale of 5 gives 100, so Y spans mid ± 50. This overrides hand-set Y
                // limits too.
                double half = (_maxX - _minX) / _plot.Width * _plot.Height / _xyScale / 2, mid = (_minY + _maxY) / 2;
                _minY = mid - half; _maxY = mid + half;
            }
            if (_autoIncX) _incX = NiceStep(_maxX - _minX);
            if (_autoIncY) _incY = NiceStep(_maxY - _minY);
            _view = new RectangleF((float)_minX, (float)_minY, (float)(_maxX - _minX), (float)(_maxY - _minY));
            // Hand-set limits with the maximum not above the minimum leave nothing to draw.
            if (_view.Width <= 0 || _view.Height <= 0) return;

            g.SetClip(_plot);
            using (Pen gridPen = new Pen(Color.LightGray) { DashStyle = DashStyle.Dot })
            {
                // The increment must be positive for these loops, and the label loops below, to
                // end. Lines start at the first multiple of the step inside the view.
                for (double v = Math.Ceiling(_minX / _incX) * _incX; _gridX && v <= _maxX; v += _incX)
                    g.DrawLine(gridPen, ToScreen(v, _minY).X, _plot.Top, ToScreen(v, _minY).X, _plot.Bottom);
                for (double v = Math.Ceiling(_minY / _incY) * _incY; _gridY && v <= _maxY; v += _incY)
                    g.DrawLine(gridPen, _plot.Left, ToScreen(_minX, v).Y, _plot.Right, ToScreen(_minX, v).Y);
            }
            if (_zeroLine)
                g.DrawLine(Pens.Black, _plot.Left, ToScreen(_minX, 0).Y, _plot.Right, ToScreen(_minX, 0).Y);
            foreach (Profile profile in _profiles)
            {
                if (profile.Points == null) continue;
                Galrono.Graph.PointData.IPointData prev = null;
                foreach (Galrono.Graph.PointData.IPointData p in profile.Points)
                {
                    // A segment is drawn only when both ends have a value, so NaN readings leave
                    // gaps. A point with a bin takes the bin's colour.
                    if (prev != null && !float.IsNaN(GraphY(profile, p.Y)) && !float.IsNaN(GraphY(profile, prev.Y)))
                        using (Pen pen = new Pen(p.Bin != null ? p.Bin.Color : profile.Color, 2))
                            g.DrawLine(pen, ToScreen(prev.X * _horizontalScaling, GraphY(profile, prev.Y)), ToScreen(p.X * _horizontalScaling, GraphY(profile, p.Y)));
                    prev = p;
                }
                if (profile.PointsLineCrossing != null)
                    foreach (Galrono.Graph.PointData.IPointData p in profile.PointsLineCrossing)
                    {
                        PointF s = ToScreen(p.X * _horizontalScaling, GraphY(profile, p.Y));
                        using (Brush brush = new SolidBrush(p.Bin.Color))
                            g.FillEllipse(brush, s.X - 3, s.Y - 3, 6, 6);
                    }
            }
            g.ResetClip();
            if (_axisX)
            {
                g.DrawLine(Pens.Black, _plot.Left, _plot.Bottom, _plot.Right, _plot.Bottom);
                for (double v = Math.Ceiling(_minX / _incX) * _incX; v <= _maxX; v += _incX)
                    g.DrawString(v.ToString("0.##"), Font, Brushes.Black, ToScreen(v, _minY).X, _plot.Bottom + 2);
            }
            if (_axisY)
            {
                g.DrawLine(Pens.Black, _plot.Left, _plot.Top, _plot.Left, _plot.Bottom);
                for (double v = Math.Ceiling(_minY / _incY) * _incY; v <= _maxY; v += _incY)
                    g.DrawString((_logY ? Math.Pow(10, v) : v).ToString("0.##"), Font, Brushes.Black, 2, ToScreen(_minX, v).Y - 6);
            }
        }

        private PointF ToScreen(double x, double y)
        {
            // Screen Y grows downward, so Y is measured up from the plot bottom.
            return new PointF(_plot.Left + (float)((x - _view.Left) / _view.Width * _plot.Width),
                              _plot.Bottom - (float)((y - _view.Top) / _view.Height * _plot.Height));
        }

        /// <summary>
        /// The reading of the first profile nearest to the mouse along the distance axis.
        /// </summary>
        private System.Data.DataRow NearestReading(int mouseX)
        {
            if (_profiles.Count == 0 || _profiles[0].Readings.Rows.Count == 0 || _view.Width <= 0)
                return null;
            // This inverts ToScreen along X, then divides by HorizontalScaling to return to the
            // stored distance. Example: plot 50..550, view 0..1000, mouse at 300 gives 500; with
            // scaling 2 the distance sought is 250.
            double distance = (_view.Left + (mouseX - _plot.Left) / (double)_plot.Width * _view.Width) / _horizontalScaling;
            // Only the first profile is searched, every row on each call. Column 0 must hold the
            // distance as a double, or the cast throws.
            return _profiles[0].Readings.Rows.Cast<System.Data.DataRow>().OrderBy(r => Math.Abs((double)r[0] - distance)).First();
        }

        private void ShowReading(System.Data.DataRow row, string symbol)
        {
            if (row == null)
                return;
            _status.Text = string.Format(Properties.Resources.LabelProfile_0_1, _profiles[0].Name, string.Format("{0:0.##}, {1:0.##}", row[0], row[1]));
            if (ShowTooltips)
                _toolTip.SetToolTip(_graph, string.Format("{0} {1}\n{2} {3}\n{4} {5}", Properties.Resources.LabelLayerName, row[5], Properties.Resources.LabelFieldName, row[6], Properties.Resources.LabelFieldValue, row[7]));
            // The point is placed only when enabled, into the window last profiled.
            if (ShowPositionInMapInfo && _mapInfo.CreatePoint("_ProfilePos", (double)row[2], (double)row[3], symbol))
                _mapInfo.DoRaw(string.Format("Insert Into WindowInfo({0}, 10) (Obj) Values (_ProfilePos)", _winID));
        }

        private void graph_MouseMove(object sender, MouseEventArgs e)
        {
            if (HotTrackCursor)
                ShowReading(NearestReading(e.X), PositionSymbol);
        }

        private void graph_MouseClick(object sender, MouseEventArgs e)
        {
            // With hot tracking on, moving already shows the position symbol, so a click marks
            // with MarkSymbol.
            ShowReading(NearestReading(e.X), HotTrackCursor ? MarkSymbol : PositionSymbol);
        }

        /// <summary>Double-buffered drawing surface of the graph.</summary>
        private class GraphPanel : Panel
        {
            public GraphPanel()
            {
                DoubleBuffered = true;
                ResizeRedraw = true;
            }
        }
    }
}
