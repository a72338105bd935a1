/*
 * A Windows Forms base control for one drillhole's downhole log. It converts depth to a vertical
 * pixel position and a value range to a horizontal one. Table and field setters mark the control
 * dirty and raise PropertyChanged, while depth bounds and HoleID are stored on an attached LogView
 * whose own property changes are relayed as GeoLocationChanged. On each layout, a control with no
 * LogView looks for an enclosing ScaledUserControl and binds either the named view or that
 * control's default one. Mouse drags and wheel turns turn pixel offsets into depth offsets that
 * shift both bounds, and preview mode paints a cached bitmap snapshot instead of the live drawing.
 */
namespace Galrono.Windows.Drillhole {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.Drawing.Text;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using Galrono.GraphicsStream;
    using Galrono.IO;
    using Galrono.IO.Drillholes;

    [Designer(typeof(DrillholeLogDesigner))]
    public class DownholeLogBase : UserControl, IZLocated, ISingleHoleDownholeLog, IDownholeLog, INotifyPropertyChanged, IDrillholeProjectConsumer, IOptionDisplay, ITextDisplayOptions, IPreviewMode, IExportable {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler GeoLocationChanged;
        /// <summary>
        /// Replaced wholesale by SetOtherFields and joined by OtherFieldsCommaList.
        /// </summary>
        private List<string> _otherFields;
        /// <summary>
        /// Cached snapshot of the control used in preview mode; it is reused while the control
        /// keeps the same size and recreated when the size changes.
        /// </summary>
        private Bitmap _preview;
        private IContainer components = null;

        /// <summary>
        /// Last pointer position seen during a left-button drag; it is updated after each pan so
        /// the next move computes only the new pixel delta.
        /// </summary>
        private Point _mouseAction = new Point();

        public DownholeLogBase() {
            InitializeComponent();
            // Painting goes through OnPaint into an off-screen buffer, which avoids flicker while
            // panning redraws the control.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.Text = "{HoleID}";
            _dirty = false;
            _printViewOnly = false;
            _otherFields = new List<string>();
            // The title font is copied from the control's Font once, here, so later changes to
            // Font do not change it.
            _titleFont = this.Font;

            // The wheel handler is attached here, while the press, move and release handlers are
            // attached in InitializeComponent.
            this.MouseWheel += DownholeLogBase_MouseWheel;
        }

        private TextRenderingHint _textRenderingHint = TextRenderingHint.SystemDefault;
        /// <summary>
        /// Applied to the Graphics in OnPaint; the setter does not repaint, so a new hint shows on
        /// the next repaint.
        /// </summary>
        public TextRenderingHint TextRenderingHint {
            get { return _textRenderingHint; }
            set { _textRenderingHint = value; }
        }

        private bool _printViewOnly;
        [Category("Printing"), PropertyUserShow]
        public bool PrintViewOnly {
            get { return _printViewOnly; }
            set { _printViewOnly = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PropertyUserShow, Browsable(true), Category("Label")]
        public override string Text {
            get { return base.Text; }
            set {
                base.Text = value;
                this.Invalidate();
                if (this.Parent != null)
                    this.Parent.Invalidate();
            }
        }

        private double _orientationDeg;
        [PropertyUserShow, PropertyMinMax(-180, 180, false), Category("Label")]
        public double OrientationDeg {
            get { return _orientationDeg; }
            // The setter does not clamp; the -180..180 range comes only from the attribute.
            // Changing it lays out this control and its parent again, since rotation can change
            // the bounds the label needs.
            set {
                _orientationDeg = value;
                this.Invalidate();
                this.PerformLayout(this, "Bounds");
                if (this.Parent != null) {
                    this.Parent.Invalidate();
                    this.Parent.PerformLayout();
                }
            }
        }

        private Font _titleFont;
        [PropertyUserShow, Category("Label")]
        public Font TitleFont {
            get { return _titleFont; }
            set { _titleFont = value; }
        }

        #region Downhole Properties

        private string _table;
        public string Table {
            get { return _table; }
            set {
                // When the project supplies metadata for the table, the table and all three field
                // names are written directly to their backing fields, so no PropertyChanged is
                // raised for the field names. Otherwise only the table name is stored.
                if (!AutoAssignFromDownholeTableMetadata(value)) {
                    _table = value;
                }
                this.Dirty = true;
                this.OnPropertyChanged("Table");
            }
        }

        private string _holeIDField;
        public string HoleIDField {
            get { return _holeIDField; }
            set {
                _holeIDField = value;
                this.Dirty = true;
                this.OnPropertyChanged("HoleIDField");
            }
        }

        private string _depthFromField;
        public string DepthFromField {
            get { return _depthFromField; }
            set {
                _depthFromField = value;
                this.Dirty = true;
                this.OnPropertyChanged("DepthFromField");
            }
        }

        private string _depthToField;
        public string DepthToField {
            get { return _depthToField; }
            set {
                _depthToField = value;
                this.Dirty = true;
                this.OnPropertyChanged("DepthToField");
            }
        }

        #endregion

        #region DrillholeValueMap Properties

        /// <summary>
        /// HoleID lives on the LogView; with no view attached the getter returns an empty string
        /// and the setter does nothing.
        /// </summary>
        public string HoleID {
            get { return this._logView != null ? this._logView.HoleID : String.Empty; }
            set {
                if (this._logView != null && value != this._logView.HoleID) {
                    this._logView.HoleID = value;
                    this.Dirty = true;
                    this.OnPropertyChanged("HoleID");
                }
            }
        }

        private bool _dirty = false;
        /// <summary>
        /// Repaints and raises PropertyChanged only when the value actually changes, so repeated
        /// edits do not cause repeated events.
        /// </summary>
        protected bool Dirty {
            get { return _dirty; }
            set {
                if (_dirty != value) {
                    _dirty = value;
                    this.Invalidate();
                    this.OnPropertyChanged("Dirty");
                }
            }
        }

        /// <summary>
        /// Left and right ends of the horizontal value axis, used by ValueToControlX and
        /// ControlXToValue; setting them does not repaint.
        /// </summary>
        private double _leftMap;
        protected double LeftMap {
            get { return _leftMap; }
            set {
                _leftMap = value;
                this.OnPropertyChanged("LeftMap");
            }
        }

        private double _rightMap;
        protected double RightMap {
            get { return _rightMap; }
            set {
                _rightMap = value;
                this.OnPropertyChanged("RightMap");
            }
        }


        #endregion

        private string _linkTag = null;
        public string LinkTag {
            get { return _linkTag; }
            set {
                _linkTag = value;
                this.OnPropertyChanged("LinkTag");
            }
        }

        protected LogView _logView;
        [Description("Which control to expand labels from")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        public LogView LogView {
            get { return _logView; }
            // The handler is removed from the old view before it is added to the new one, so a
            // replaced view cannot keep notifying this control. The property name raised is
            // "DrillholeViewSource".
            set {
                if (_logView != value) {
                    if (_logView != null) {
                        this._logView.PropertyChanged -= new PropertyChangedEventHandler(DrillholeViewSource_PropertyChanged);
                    }

                    _logView = value;

                    if (_logView != null) {
                        this._logView.PropertyChanged += new PropertyChangedEventHandler(DrillholeViewSource_PropertyChanged);
                    }

                    this.OnPropertyChanged("DrillholeViewSource");
                    this.OnGeoLocationChanged();
                }
            }
        }

        private string _logViewName;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public string LogViewName {
            // Returns the attached view's name when there is one, otherwise the stored name, which
            // SetupDrillholeDataSource uses to find the view. Setting it while a view is attached
            // does not change the view.
            get { return _logView != null ? _logView.Name : _logViewName; }
            set { _logViewName = value; }
        }

        public double BoundsMinZ {
            // NaN with no view attached. That NaN passes through the depth and pixel conversions,
            // and setting the bound without a view is ignored.
            get { return _logView != null ? _logView.BoundsMinZ : Double.NaN; }
            set {
                if (_logView != null && value != _logView.BoundsMinZ) {
                    _logView.BoundsMinZ = value;
                    this.OnGeoLocationChanged();
                    this.OnPropertyChanged("BoundsMinZ");
                }
            }
        }

        public double BoundsMaxZ {
            get { return _logView != null ? _logView.BoundsMaxZ : Double.NaN; }
            set {
                if (_logView != null && value != _logView.BoundsMaxZ) {
                    _logView.BoundsMaxZ = value;
                    this.OnGeoLocationChanged();
                    this.OnPropertyChanged("BoundsMaxZ");
                }
            }
        }

        private DrillholeProject _drillholeProject = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DrillholeProject DrillholeProject {
            // A null project falls back to DrillholeProject.DefaultProject, so the getter returns
            // null only when that default is null.
            get { return this._drillholeProject == null ? DrillholeProject.DefaultProject : this._drillholeProject; }
            set { this._drillholeProject = value; }
        }

        /// <summary>
        /// Returns false for a null or empty table, a missing project, or a project that is not a
        /// MapInfoDrillholeProject. It returns true after asking that project for the field
        /// assignments.
        /// </summary>
        public bool AutoAssignFromDownholeTableMetadata(string table) {
            if (table == null || table.Length < 1)
                return false;

            if (this.DrillholeProject == null)
                return false;

            // NOTE: at the moment, we will only search mapinfo data projects for metadata
            MapInfoDrillholeProject p = this.DrillholeProject as MapInfoDrillholeProject;
            if (p == null)
                return false;
            // The out arguments write the backing fields directly, so the field-name setters, with
            // their Dirty flag and events, are not run.
            p.GetAssayFieldAssignments(table, out this._holeIDField, out this._depthFromField, out this._depthToField);
            this._table = table;
            return true;
        }

        /// <summary>
        /// Requires a project and non-empty table, hole-ID, from-depth and to-depth names; it is
        /// virtual so a derived log can add its own conditions.
        /// </summary>
        public virtual bool IsConnectionValid() {
            // verifies that the control is correctly wired up
            if (this.DrillholeProject == null)
                return false;

            if (this._table == null || this._table.Length < 1)
                return false;

            if (this._holeIDField == null || this._holeIDField.Length < 1)
                return false;

            if (this._depthFromField == null || this._depthFromField.Length < 1)
                return false;

            if (this._depthToField == null || this._depthToField.Length < 1)
                return false;

            return true;
        }

        protected void SetOtherFields(params string[] fields) {
            _otherFields.Clear();
            _otherFields.AddRange(fields);
        }

        /// <summary>
        /// Turning preview mode off while drawing makes OnPaintPreview return false, so the
        /// control's normal painting runs and the old snapshot is not copied into the new one. The
        /// previous mode is restored afterwards. A zero width or height makes the Bitmap
        /// constructor throw.
        /// </summary>
        public void UpdatePreview() {
            // nuke the preview image
            if (_preview != null) { // clean up old existing preview
                if (_preview.Width != this.Width || _preview.Height != this.Height) {
                    _preview.Dispose();
                    _preview = null;
                }
            }

            // update the control image
            if (_preview == null) {
                _preview = new Bitmap(this.Width, this.Height);
            }

            bool old = this._previewMode;
            this._previewMode = false;
            this.DrawToBitmap(_preview, this.ClientRectangle);
            this._previewMode = old;
        }

        private bool _previewMode = false;
        /// <summary>
        /// Turning preview on takes a fresh snapshot at once; turning it off keeps the old bitmap
        /// for the next time.
        /// </summary>
        public bool PreviewMode {
            get { return _previewMode; }
            set {
                _previewMode = value;
                if (_previewMode)
                    UpdatePreview();
            }
        }

        /// <summary>
        /// Returns true after drawing the cached snapshot, stretched to the client area, and false
        /// when preview mode is off. It builds a snapshot first if none exists.
        /// </summary>
        protected bool OnPaintPreview(Graphics g) {
            if (_previewMode) {
                if (_preview == null) {
                    UpdatePreview();
                }

                if (_preview != null) {
                    g.DrawImage(_preview, this.ClientRectangle);
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        protected override void OnPaint(PaintEventArgs e) {
            if (DesignMode) {
                using (Pen p = new Pen(Color.FromKnownColor(KnownColor.ControlDark))) {
                    p.DashStyle = DashStyle.Dot;
                    // Dotted outline shown only in the designer, inset by the margins; Export
                    // draws the same rectangle.
                    e.Graphics.DrawRectangle(p, Margin.Left - 1, Margin.Top - 1, Width - Margin.Right - 1, Height - Margin.Bottom - 1);
                }
            }
            // The hint is set before base.OnPaint so that Paint event handlers draw with it.
            e.Graphics.TextRenderingHint = _textRenderingHint;

            base.OnPaint(e);
        }

        /// <summary>
        /// Writes the design-time outline as a closed four-corner polygon. With Width 100, Height
        /// 200 and all margins 3, the corners are (2,2), (98,2), (98,198) and (2,198), which
        /// matches the DrawRectangle call in OnPaint.
        /// </summary>
        public virtual void Export(IGraphicsStream gs, System.Collections.ArrayList metadata) {
            gs.PenColor = Color.FromKnownColor(KnownColor.ControlDark);
            gs.PenWidth = 1;
            gs.PenPattern = 3;
            GSPoint[] ps = new GSPoint[4];
            ps[0] = new GSPoint(Margin.Left - 1, Margin.Top - 1);
            ps[1] = new GSPoint(ps[0].X + (Width - Margin.Right - 1), ps[0].Y);
            ps[2] = new GSPoint(ps[1].X, ps[1].Y + (Height - Margin.Bottom - 1));
            ps[3] = new GSPoint(ps[0].X, ps[2].Y);
            gs.Polygon(ps, metadata);
        }

        /// <summary>
        /// Joins the field names with commas and no spaces, for example Au and Cu become "Au,Cu".
        /// With no fields it returns an empty string.
        /// </summary>
        private string OtherFieldsCommaList() {
            if (_otherFields != null && _otherFields.Count > 0) {
                StringBuilder sb = new StringBuilder();
                sb.Append(_otherFields[0]);
                for (int i = 1; i < _otherFields.Count; i++)
                    sb.AppendFormat(",{0}", _otherFields[i]);

                return sb.ToString();
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// converts depth to a y coordinate, relative to the current depth bounds
        /// </summary>
        /// <param name="depth">value to convert</param>
        /// <returns>y coordinate</returns>
        protected float DepthToControlY(double depth) {
            // Fraction of the way from BoundsMinZ to BoundsMaxZ, scaled to the height and floored.
            // With bounds 100..200 and Height 500, depth 150 gives 0.5 and so 250. Depths outside
            // the bounds give values below 0 or above Height.
            double y = (depth - this.BoundsMinZ) / (this.BoundsMaxZ - this.BoundsMinZ);
            float py = (float) Math.Floor(y * this.Height);

            // Equal bounds divide by zero. The resulting infinities become NaN, like the 0/0 case,
            // so callers need to check only for NaN.
            if (float.IsPositiveInfinity(py))
                py = float.NaN;

            if (float.IsNegativeInfinity(py))
                py = float.NaN;

            return py;
        }

        /// <summary>
        /// converts Y value to depth, relative to the current depth bounds
        /// </summary>
        /// <param name="y">y coordinate to convert</param>
        /// <param name="depthRange">depth range corresponding to y</param>
        /// <returns>depth corresponding to y</returns>
        public double ControlYToDepth(int y, out double depthRange) {
            // The inverse of DepthToControlY without flooring. With Height 500 and bounds
            // 100..200, y 250 gives a depthRange of 50 and a result of 150. The depthRange output
            // is the span for y pixels, which the mouse handlers use as a relative offset.
            double depthPer = ((double)y / (double)this.Height);
            depthRange = depthPer * (this.BoundsMaxZ - this.BoundsMinZ);
            return depthRange + this.BoundsMinZ;
        }

        /// <summary>
        /// converts a value to an x coordinate, relative to the left and right map values
        /// </summary>
        /// <param name="value">value to convert</param>
        /// <returns>x coordinate</returns>
        protected float ValueToControlX(double value) {
            // Uses Width - 1, so the right map value lands on the last pixel column. With left 0,
            // right 10 and Width 101, value 5 gives 50.
            double perValue = (value - this._leftMap) / (this._rightMap - this._leftMap);
            return (float) Math.Floor(perValue * (this.Width - 1));
        }

        /// <summary>
        /// converts X to a value, relative to the left and right map values
        /// </summary>
        /// <param name="x">x coordinate to convert</param>
        /// <param name="valueRange">range corresponding to x</param>
        /// <returns>value corresponding to x</returns>
        public double ControlXToValue(int x, out double valueRange) {
            // Divides by Width, not Width - 1. With left 0, right 10 and Width 100, x 50 gives 5.
            double perValue = ((double)x / (double)this.Width);
            valueRange = perValue * (_rightMap - _leftMap);
            return valueRange + _leftMap;
        }

        /// <summary>
        /// Subtracting the same amount from both bounds keeps the span; a positive depth moves the
        /// window toward smaller depths. Each bound's setter raises GeoLocationChanged, so one pan
        /// raises it twice.
        /// </summary>
        public void PanDepth(double depth) {
            this.BoundsMaxZ -= depth;
            this.BoundsMinZ -= depth;
        }

        /// <summary>
        /// The mouse handlers pan through this method rather than PanDepth directly.
        /// </summary>
        public void PanDepthLinked(double depth) {
            this.PanDepth(depth);
        }

        #region Custom Event Hanglers
        private void DownholeLogDisplay_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                _mouseAction = new Point(e.X, e.Y);
                // Capturing the mouse keeps move events coming while the pointer is outside the
                // control, and MouseMove checks Capture to decide whether a drag is in progress.
                this.Capture = true;
            }
        }

        private void DownholeLogDisplay_MouseMove(object sender, MouseEventArgs e) {
            if (this.Capture) {
                int dy = e.Y - _mouseAction.Y;
                if (dy != 0) {
                    double depth;
                    // Only the span output is used. With Height 500 and a 100-unit depth span, a
                    // 10-pixel drag down gives 2, and panning by 2 lowers both bounds, so the log
                    // follows the pointer.
                    this.ControlYToDepth(dy, out depth);

                    this.PanDepthLinked(depth);

                    _mouseAction.X = e.X;
                    _mouseAction.Y = e.Y;
                }
            }
        }

        private void DownholeLogDisplay_MouseUp(object sender, MouseEventArgs e) {
            // Only the left button ends the drag, matching the button that started it.
            if (e.Button == MouseButtons.Left)
                this.Capture = false;
        }

        private void DownholeLogBase_MouseWheel(object sender, MouseEventArgs e) {
            if (e.Delta != 0) {
                double x;
                // The span for one pixel is depth per pixel, scaled by the wheel delta. At 0.2
                // units per pixel, one notch with Delta 120 pans by 24, and the sign of Delta sets
                // the direction.
                this.ControlYToDepth(1, out x);
                this.PanDepthLinked(x * e.Delta);
            }
        }

        /// <summary>
        /// Any property change on the view counts as a possible change of location, whatever the
        /// property name.
        /// </summary>
        private void DrillholeViewSource_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            this.OnGeoLocationChanged();
        }

        #endregion

        #region Protected Events

        /// <summary>
        /// Raises the event and then repaints; derived logs can override it to react to new bounds.
        /// </summary>
        protected virtual void OnGeoLocationChanged() {
            if (this.GeoLocationChanged != null) {
                this.GeoLocationChanged(this, new System.EventArgs());
            }
            this.Invalidate();
        }

        protected void OnPropertyChanged(string info) {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// Runs on every layout but does nothing once a view is attached. The saved name is checked
        /// first against the default view and then against the extra views. An unknown name alerts
        /// the user and falls back to the default. With no ScaledUserControl ancestor the view
        /// stays null, and the next layout tries again.
        /// </summary>
        private void SetupDrillholeDataSource() {
            if (_logView == null) {
                if (_logViewName != null && _logViewName.Length>0) {
                    ScaledUserControl s = TextLabel.FindParentOfType(this, typeof(ScaledUserControl)) as ScaledUserControl;
                    if (s != null) {
                        if (s.DefaultLogView.Name == _logViewName) {
                            LogView = s.DefaultLogView;
                        } else {
                            for (int i = 0; i < s.ExtraLogViews.Count; i++) {
                                if (s.ExtraLogViews[i].Name == _logViewName) {
                                    LogView = s.ExtraLogViews[i];
                                    break;
                                }
                            }
                        }
                        if (_logView == null) {
                            Util.AlertUser(String.Format(Resource.ErrorUnableToAssignLogView_0, _logViewName));
                            LogView = s.DefaultLogView;
                        }
                    }
                } else {
                    ScaledUserControl s = TextLabel.FindParentOfType(this, typeof(ScaledUserControl)) as ScaledUserControl;
                    if (s != null) {
                        LogView = s.DefaultLogView;
                    }
                }
                // Also runs when no view was found; after a successful match the LogView setter
                // has already raised the event once.
                OnGeoLocationChanged();
            }
        }
        protected override void OnLayout(LayoutEventArgs e) {
            // Binding the view before base layout means layout code already sees valid depth
            // bounds.
            SetupDrillholeDataSource();
            base.OnLayout(e);
        }
        #endregion

        protected override void Dispose(bool disposing) {
            // Releases only the designer container.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies the resources stored for "$this" and attaches the press, move and release
        /// handlers that implement drag panning.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DownholeLogBase));
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "DownholeLogBase";
            resources.ApplyResources(this, "$this");
            this.MouseMove += new MouseEventHandler(this.DownholeLogDisplay_MouseMove);
            this.MouseDown += new MouseEventHandler(this.DownholeLogDisplay_MouseDown);
            this.MouseUp += new MouseEventHandler(this.DownholeLogDisplay_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
