/*
 * Draws one numeric field of a downhole interval table as a line through points placed at each
 * row's midpoint depth. The area between the line and the left edge can be filled with a solid
 * colour or a colour table, and a value axis is drawn as well. The Paint handler wired in
 * InitializeComponent either shows a red preview message or calls Render; Export repeats the same
 * steps against an IGraphicsStream. Both paths read the value and depth arrays from _logView,
 * apply null handling and an optional log10, store the value range in LeftMap/RightMap, then walk
 * the rows in order, drawing each segment from the previous point. Most property setters only
 * store a value, set Dirty and raise a change notification.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using Galrono.IO;
using Galrono.GraphicsStream;

#endregion

namespace Galrono.Windows.Drillhole
{
    [Designer(typeof(DrillholeLogDesigner)), ToolboxBitmap(typeof(LineLog),"images.lines.bmp")]					
    public class LineLog : DownholeLogBase, ISingleHoleSingleFieldDownholeLog, IValueAxis, IAxisHostPane, ILogTransformable, IFontScale
    {
        #region Fields

        /// <summary>
        /// Value axis shared by drawing, export and the axis properties. Its Min and Max are
        /// overwritten from LeftMap and RightMap before every draw.
        /// </summary>
        private XAxis _xAxis = new XAxis();

        /// <summary>
        /// These attributes decorate the field, so the PlotField property below carries none of
        /// them.
        /// </summary>
        [PropertyUserShowAttribute()]
        [Category("Data")]
        private string _plotField;
        /// <summary>
        /// Holds the colour table name and its source table and field; used only when FillType is
        /// ColorTable.
        /// </summary>
        private ColorTableRenderer _colorTableRenderer = new ColorTableRenderer();

        /// <summary>
        /// When true, values become their base-10 logarithm before ranging, so a value of 1000
        /// plots as 3.
        /// </summary>
        private bool _logScale;
        /// <summary>
        /// Only changes the axis scale type; the data are not transformed.
        /// </summary>
        private bool _logAxis;

        private DownholeFillType _fillType;
        private Color _fillColor;
        private bool _showValueAxis;
        /// <summary>
        /// Both default to true, so the axis range follows the data until an end is fixed.
        /// </summary>
        private bool _axisAutoMin = true;
        private bool _axisAutoMax = true;
        /// <summary>
        /// Manual step, kept while automatic stepping is on and pushed to the axis when it is
        /// turned off.
        /// </summary>
        private double _axisIncrement;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Multiplier handed to the axis for drawing and export; 1 leaves fonts unchanged.
        /// </summary>
        private float _fontScale = 1.0f;

        /// <summary>
        /// Null-value rules applied to the plotted field before the log and range steps.
        /// </summary>
        private NullHandlingOptions _nullHandling = new NullHandlingOptions();

        #endregion

        #region Public properties

        public string PlotField
        {
            get
            {
                return _plotField;
            }
            set
            {
                _plotField = value;
                SetOtherFields(_plotField);
                Dirty = true;
                OnPropertyChanged("PlotField");
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Data")]
        public bool LogScale
        {
            get
            {
                return _logScale;
            }
            set
            {
                _logScale = value;
                Dirty = true;
                OnPropertyChanged("LogScale");
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Axis")]
        public bool LogAxis
        {
            get
            {
                return _logAxis;
            }
            set
            {
                _logAxis = value;
                Dirty = true;
                if (_logAxis)
                    _xAxis.Type = AxisType.Log;
                else
                    _xAxis.Type = AxisType.Linear;
                OnPropertyChanged("LogAxis");
            }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Editor(typeof(Galrono.UITypeEditorClasses.TabFilenameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyUserShow()]
        public string ColorTable
        {
            get
            {
                return _colorTableRenderer.ColorTable;
            }
            set
            {
                _colorTableRenderer.ColorTable = value;
                Dirty = true;
                OnPropertyChanged("ColorTable");
                // A non-empty name switches FillType to ColorTable; clearing the name does not
                // change FillType back.
                if ((_colorTableRenderer.ColorTable != null) && (_colorTableRenderer.ColorTable.Length > 0))
                    FillType = DownholeFillType.ColorTable;
            }
        }

        [PropertyUserShow()]
        [Category("Appearance")]
        public string ColorTableSourceTable
        {
            get
            {
                return _colorTableRenderer.ColorByTable;
            }
            set
            {
                _colorTableRenderer.ColorByTable = value;
                Dirty = true;
                OnPropertyChanged("ColorTableSourceTable");
            }
        }

        [PropertyUserShow()]
        [Category("Appearance")]
        public string ColorTableSourceField
        {
            get
            {
                return _colorTableRenderer.ColorByField;
            }
            set
            {
                _colorTableRenderer.ColorByField = value;
                Dirty = true;
                OnPropertyChanged("ColorTableSourceField");
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Appearance")]
        public DownholeFillType FillType
        {
            get
            {
                return _fillType;
            }
            set
            {
                _fillType = value;
                Dirty = true;
                OnPropertyChanged("FillType");
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Appearance")]
        public Color FillColor
        {
            get
            {
                return _fillColor;
            }
            set
            {
                _fillColor = value;
                Dirty = true;
                OnPropertyChanged("FillColor");
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Axis")]
        public bool ShowValueAxis
        {
            get
            {
                return _showValueAxis;
            }
            set
            {
                _showValueAxis = value;
                Dirty = true;
                OnPropertyChanged("ShowValueAxis");
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Axis")]
        public bool AxisAutoMin
        {
            get
            {
                return _axisAutoMin;
            }
            set
            {
                _axisAutoMin = value;
                Dirty = true;
                OnPropertyChanged("AxisAutoMin");
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Axis")]
        public bool AxisAutoMax
        {
            get
            {
                return _axisAutoMax;
            }
            set
            {
                _axisAutoMax = value;
                Dirty = true;
                OnPropertyChanged("AxisAutoMax");
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Axis")]
        public bool AxisAutoIncrement
        {
            get
            {
                return _xAxis.StepAuto;
            }
            set
            {
                // StepAuto is set before the check so the check sees the new mode; switching auto
                // off applies the stored increment.
                _xAxis.StepAuto = value;
                if (!_xAxis.StepAuto)
                    _xAxis.Step = _axisIncrement;
                Dirty = true;
                OnPropertyChanged("AxisAutoIncrement");
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Axis")]
        public double AxisMin
        {
            get
            {
                // Live map bound: when AxisAutoMin is true, this is the data minimum from the last
                // draw.
                return LeftMap;
            }
            set
            {
                // Writes LeftMap with no Dirty flag or change event. The value lasts past the next
                // draw only while AxisAutoMin is false, because Render and Export otherwise
                // overwrite it with the data minimum.
                LeftMap = value;
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Axis")]
        public double AxisMax
        {
            get
            {
                return RightMap;
            }
            set
            {
                // Same rule as AxisMin, controlled by AxisAutoMax.
                RightMap = value;
            }
        }

        [PropertyUserShowAttribute()]
        [Category("Axis")]
        public double AxisIncrement
        {
            get
            {
                // Automatic mode reports the axis's own step; manual mode reports the stored
                // value.
                if (_xAxis.StepAuto)
                    return _xAxis.Step;
                else
                    return _axisIncrement;
            }
            set
            {
                _axisIncrement = value;
                // While stepping is automatic, the new value is only stored.
                if (!_xAxis.StepAuto)
                    _xAxis.Step = _axisIncrement;
                Dirty = true;
                OnPropertyChanged("AxisIncrement");
            }
        }

        #endregion

        #region ValueAxisPlotter Members

        public RectangleF AxisRect
        {
            get
            {
                // Spans y from -Height to 0 across the full width.
                return new RectangleF(0.0f, -this.Height, this.Width, this.Height);
            }
        }

        public XAxis XAxis
        {
            get
            {
                return _xAxis;
            }
        }

        public YAxis YAxis
        {
            get
            {
                // Only a horizontal value axis exists, so no vertical axis is returned.
                return null;
            }
        }

        #endregion

        #region IFontScale Members

        /// <summary>
        /// How much to scale the font by, temporarily overriding any font size by this amount
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float FontScale
        {
            get
            {
                return _fontScale;
            }
            set
            {
                _fontScale = value;
                Invalidate();               // Repaint nomatter
            }
        }

        #endregion

        #region Constructor

        public LineLog()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Limits and magnitude are set by Render and Export from the data or fixed ends, not
            // chosen by the axis.
            _xAxis.MinAuto = false;
            _xAxis.MaxAuto = false;
            _xAxis.ScaleMagAuto = false;
            _xAxis.IsShowTitle = false;
            _xAxis.IsShowGrid = true;
            _xAxis.IsMinorInsideTic = false;
            _xAxis.IsInsideTic = false;
            _xAxis.IsOppositeTic = false;
            _xAxis.IsMinorOppositeTic = false;
            _xAxis.Type = AxisType.Linear;
            _xAxis.IsReverse = false;
            _xAxis.IsZeroLine = false;

            _showValueAxis = true;
            this.Text = "{PlotField}";
        }

        #endregion

        #region ValueAxisPlotter Members

        /// <summary>
        /// Does nothing; RenderAxis and ExportAxis set the axis up on each draw.
        /// </summary>
        public void AxisChange(Graphics g)
        {
        }

        #endregion

        #region Graph event handlers

        private void LineGraph_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // A true result from the base preview hook ends painting here.
            if (OnPaintPreview(e.Graphics))
                return; 

            // With no valid connection or no plot field, placeholder text is shown instead of a
            // query.
            if (!IsConnectionValid())
            {
                DrawPreview(e.Graphics, null);
                return;
            }

            try
            {
                Render(e.Graphics);
                // Dirty stays set if Render throws; the exception text is then drawn in place of
                // the log.
                Dirty = false;
            }
            catch (Exception ex)
            {
                DrawPreview(e.Graphics, ex.Message);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Plots one point per row at the midpoint depth of its interval and joins consecutive
        /// points with straight lines, optionally filling between the line and x = 0. With n rows
        /// there are n - 1 segments, so a single row draws only the axis. The depth arrays must be
        /// at least as long as the value array.
        /// </summary>
        private void Render(Graphics g)
        {
            double[] v;
            double[] x1;
            double[] x2;
            double xMin;
            double xMax;
            // lastDepth is read only once i > 0, by which time it holds the previous midpoint.
            double depth, lastDepth = 0;
            float y;
            RectangleF r = ClientRectangle;
            // Reused four-corner polygon: corners 0 and 3 sit at x = 0 and corners 1 and 2 are the
            // segment's ends, giving a band from the left edge to the line.
            PointF[] poly = new PointF[4];

            try
            {
                v = _logView.QueryNumeric(Table, _plotField);
                x1 = _logView.QueryNumeric(Table, DepthFromField);
                x2 = _logView.QueryNumeric(Table, DepthToField);

                PointF last = new PointF();
                PointF thisPoint = new PointF();

                // Apply user's null handling option
                v = _nullHandling.ProcessArrayForNulls(v, _plotField);

                if (_logScale)
                    v = Statistics.Log10(v);

                // A new PointF array already has zero X values, so the solid fill also gets x = 0
                // corners without this step.
                if (_fillType == DownholeFillType.ColorTable)
                {
                    poly[0].X = 0.0f;
                    poly[3].X = 0.0f;
                }

                // A fixed end replaces only its own side of the computed range. A fixed minimum is
                // the value already in LeftMap, because AxisMin reads it.
                Statistics.MinMaxNonInfinite(v, out xMin, out xMax);
                if (!AxisAutoMin)
                    xMin = AxisMin;
                if (!AxisAutoMax)
                    xMax = AxisMax;

                // RenderAxis reads these bounds back as the axis limits.
                LeftMap = xMin;
                RightMap = xMax;

                using(Pen p = new Pen(ForeColor))
                {
                    for (int i = 0; i < v.Length; i++)
                    {
                        // Midpoint depth; for example, an interval from 10 to 12 gives 11.
                        depth = x1[i] + (x2[i] - x1[i]) / 2.0;
                        y = DepthToControlY(depth);

                        thisPoint.X = ValueToControlX(v[i]);
                        thisPoint.Y = y;
                        // The first row only seeds last; each later row closes the segment that
                        // starts at the previous point.
                        if (i > 0)
                        {
                            // A segment is drawn when either end lies inside the client area; a
                            // segment crossing the area with both ends outside is skipped.
                            if (r.Contains(last) || r.Contains(thisPoint))
                            {
                                switch (_fillType)
                                {
                                    case DownholeFillType.ColorTable:
                                        poly[0].Y = last.Y;
                                        poly[1] = last;
                                        poly[2] = thisPoint;
                                        poly[3].Y = thisPoint.Y;

                                        // Shading covers the depths between the two midpoints; for
                                        // example, rows 10–12 and 12–16 shade from 11 to 14.
                                        _colorTableRenderer.DrawTraceShade(g, this._logView, lastDepth, depth, poly);
                                        break;

                                    case DownholeFillType.SolidColour:
                                        poly[0].Y = last.Y;
                                        poly[1] = last;
                                        poly[2] = thisPoint;
                                        poly[3].Y = thisPoint.Y;

                                        using(Brush b = new SolidBrush(_fillColor))
                                            g.FillPolygon(b, poly);
                                        break;
                                }

                                // The line is drawn after the fill so it stays on top.
                                g.DrawLine(p, last, thisPoint);
                            }
                        }

                        // PointF is a value type, so this copies the point, and later changes to
                        // thisPoint do not move last.
                        last = thisPoint;
                        lastDepth = depth;
                    }
                }

                if (_showValueAxis)
                    RenderAxis(g, g);
            }
            catch
            {
                // Errors pass up unchanged to the Paint handler, which shows their message.
                throw;
            }
        }

        /// <summary>
        /// Mirrors Render but writes to a graphics stream with metadata. It also rewrites
        /// LeftMap/RightMap, so an export changes the range used by the next paint.
        /// </summary>
        public override void Export(GraphicsStream.IGraphicsStream gs, ArrayList metadata)
        {
            double[] v;
            double[] x1;
            double[] x2;
            double xMin;
            double xMax;
            double depth, lastDepth = 0;
            float y;
            RectangleF r = ClientRectangle;
            PointF[] poly = new PointF[4];

            try
            {
                v = _logView.QueryNumeric(Table, _plotField);
                x1 = _logView.QueryNumeric(Table, DepthFromField);
                x2 = _logView.QueryNumeric(Table, DepthToField);

                PointF last = new PointF();
                PointF thisPoint = new PointF();

                // Apply user's null handling option
                v = _nullHandling.ProcessArrayForNulls(v, _plotField);

                if (_logScale)
                    v = Statistics.Log10(v);

                if (_fillType == DownholeFillType.ColorTable)
                {
                    poly[0].X = 0.0f;
                    poly[3].X = 0.0f;
                }

                Statistics.MinMaxNonInfinite(v, out xMin, out xMax);
                if (!AxisAutoMin)
                    xMin = AxisMin;
                if (!AxisAutoMax)
                    xMax = AxisMax;

                LeftMap = xMin;
                RightMap = xMax;

                // Only the pen colour is set here; other pen settings of the stream are left as
                // they are.
                gs.PenColor = ForeColor;

                for (int i = 0; i < v.Length; i++)
                {
                    depth = x1[i] + (x2[i] - x1[i]) / 2.0;
                    y = DepthToControlY(depth);

                    thisPoint.X = ValueToControlX(v[i]);
                    thisPoint.Y = y;
                    if (i > 0)
                    {
                        if (r.Contains(last) || r.Contains(thisPoint))
                        {
                            switch (_fillType)
                            {
                                case DownholeFillType.ColorTable:
                                    poly[0].Y = last.Y;
                                    poly[1] = last;
                                    poly[2] = thisPoint;
                                    poly[3].Y = thisPoint.Y;

                                    _colorTableRenderer.ExportTraceShade(gs, metadata, this._logView, lastDepth, depth, poly);
                                    break;

                                case DownholeFillType.SolidColour:
                                    poly[0].Y = last.Y;
                                    poly[1] = last;
                                    poly[2] = thisPoint;
                                    poly[3].Y = thisPoint.Y;

                                    // Sets the fill colour and writes the polygon; the stream's
                                    // fill pattern is not changed here.
                                    gs.FillForegroundColor = _fillColor;
                                    gs.Polygon(poly, metadata);

                                    break;
                            }

                            // Written for every fill type, after any fill, so the line stays above
                            // the shading.
                            gs.Line(new GSPoint(last.X, last.Y), new GSPoint(thisPoint.X, thisPoint.Y), metadata);
                        }
                    }

                    last =  thisPoint;
                    lastDepth = depth;
                }

                if (_showValueAxis)
                    ExportAxis(gs, metadata);
            }
            catch
            {
                // Failures reach the caller of Export; no preview text is produced.
                throw;
            }
        }

        /// <summary>
        /// Export counterpart of RenderAxis with no PickScale step. gs must be a concrete
        /// GraphicsStream or the cast throws.
        /// </summary>
        private void ExportAxis(IGraphicsStream gs, ArrayList metadata)
        {
            _xAxis.Min = LeftMap;
            _xAxis.Max = RightMap;
            _xAxis.SetupScaleData(this);
            _xAxis.Export((Galrono.GraphicsStream.GraphicsStream)gs, this, _fontScale);
        }

        /// <summary>
        /// Copies the map bounds into the axis, picks its scale, prepares scale data and draws it
        /// with the current font scale.
        /// </summary>
        private void RenderAxis(Graphics g, Graphics graphGraphics)
        {
            _xAxis.Min = LeftMap;
            _xAxis.Max = RightMap;
            _xAxis.PickScale(0, 0, this, g, 1.0f);
            _xAxis.SetupScaleData(this);
            _xAxis.Draw(g, graphGraphics, this, _fontScale);
        }

        private void DrawPreview(Graphics g, string message)
        {
            // A null message means there is no valid connection; exception text is shown as given.
            if (message == null)
                message = "No Data Loaded";

            g.DrawString(string.Format("Line - {0}", message), Font, Brushes.Red, ClientRectangle);
        }
        #endregion

        #region DownholeLogBase overrides

        public override bool IsConnectionValid()
        {
            if (!base.IsConnectionValid())
                return false;

            // An unset or empty PlotField makes the log invalid even when the base check passes.
            if ((_plotField == null) || (_plotField.Length < 1))
                return false;

            return true;
        }

        #endregion

        #region Misc

        private void LineLog_ParentChanged(object sender, System.EventArgs e)
        {
            TextLabel.SetFontScale(this);
        }

        private void LineLog_FontChanged(object sender, EventArgs e)
        {
            // Keeps the axis scale and title fonts matching the control's Font.
            _xAxis.ScaleFontSpec.SetFrom(this.Font);
            _xAxis.TitleFontSpec.SetFrom(this.Font);
        }
        #endregion
        #region NullsHandling configuration

        /// <summary>
        /// Replacing the options does not mark the log dirty, so the change shows on the next paint
        /// or export. Assigning null makes Render throw, and the Paint handler reports that as a
        /// message.
        /// </summary>
        public NullHandlingOptions NullHandling
        {
            get { return _nullHandling; }
            set { _nullHandling = value; }
        }

        #endregion
        #region Override Dispose and InitializeComponent

        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on explicit disposal.
            if (disposing)
            {
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer setup that wires Paint, ParentChanged and FontChanged, so drawing runs through
        /// LineGraph_Paint.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineLog));
            this.SuspendLayout();
            // 
            // LineLog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "LineLog";
            resources.ApplyResources(this, "$this");
            this.ParentChanged += new System.EventHandler(this.LineLog_ParentChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LineGraph_Paint);
            this.FontChanged += new EventHandler(LineLog_FontChanged);
            this.ResumeLayout(false);

        }
        #endregion

        #region IAxisHostPane Members


        /// <summary>
        /// Explicit interface members forward to the control's size and graphics for the axis to
        /// measure against.
        /// </summary>
        int IAxisHostPane.Width
        {
            get { return Width; }
        }

        int IAxisHostPane.Height
        {
            get { return Height; }
        }

        Graphics IAxisHostPane.CreateGraphics()
        {
            return CreateGraphics();
        }

        #endregion
    }
}
