/*
 * Draws one numeric field of a downhole interval table as horizontal bars, one bar per row from
 * its from-depth to its to-depth. The bar length comes from the value, and each bar can have a
 * solid or colour-table fill, with a value axis drawn as well. The Paint handler wired in
 * InitializeComponent either shows a red preview message or calls Render. Export repeats the same
 * steps against an IGraphicsStream. Both paths read the value and depth arrays from _logView,
 * apply null handling and an optional log10, then store the value range in LeftMap/RightMap before
 * drawing bars and the axis. Most property setters only store a value, set Dirty and raise a
 * change notification, so the next paint picks the change up.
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
    /// <summary>
    /// Bar-style log control: each row of Table becomes one rectangle spanning its from–to depths,
    /// with its length taken from the PlotField value.
    /// </summary>
    [Designer(typeof(DrillholeLogDesigner)), ToolboxBitmap(typeof(HistogramLog),"images.bar.bmp")]						
    public class HistogramLog : DownholeLogBase, ISingleHoleSingleFieldDownholeLog, IValueAxis, IAxisHostPane, ILogTransformable, IFontScale
    {
        #region Fields

        /// <summary>
        /// Value axis shared by drawing, export and the axis properties. Its Min and Max are
        /// overwritten from LeftMap and RightMap before every draw, and its Type and Step are
        /// driven by LogAxis and the increment properties.
        /// </summary>
        private XAxis _xAxis = new XAxis();

        private string _plotField;
        /// <summary>
        /// Holds the colour table name and the source table and field it colours by; it is used
        /// only when FillType is ColorTable.
        /// </summary>
        private ColorTableRenderer _colorTableRenderer = new ColorTableRenderer();

        /// <summary>
        /// When true, values are replaced by their base-10 logarithm before the range is found, so
        /// a value of 100 plots as 2.
        /// </summary>
        private bool _logScale;
        /// <summary>
        /// Only switches the axis between log and linear type; the data values themselves are not
        /// transformed.
        /// </summary>
        private bool _logAxis;

        private DownholeFillType _fillType;
        private Color _fillColor;
        private bool _showValueAxis;
        /// <summary>
        /// Both default to true, so the axis range follows the data until the user fixes an end.
        /// </summary>
        private bool _axisAutoMin = true;
        private bool _axisAutoMax = true;
        /// <summary>
        /// Manual axis step. It is kept even while automatic stepping is on, so it can be reapplied
        /// when AxisAutoIncrement is switched off.
        /// </summary>
        private double _axisIncrement;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Multiplier passed to the axis when it draws or exports; 1 leaves fonts unchanged.
        /// </summary>
        private float _fontScale = 1.0f;

        /// <summary>
        /// Rules for null values in the plotted field, applied in Render and Export before the log
        /// and range steps.
        /// </summary>
        private NullHandlingOptions _nullHandling = new NullHandlingOptions();

        #endregion

        #region Public properties


        [PropertyUserShowAttribute()]
        [Category("Data")]
        public string PlotField
        {
            get
            {
                return _plotField;
            }
            set
            {
                _plotField = value;
                this.SetOtherFields(_plotField);
                Dirty = true;
                OnPropertyChanged("PlotField");
            }
        }


        [PropertyUserShowAttribute()]
        [Category("Axis")]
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
                // A non-empty table name switches FillType to ColorTable, which raises its own
                // change event. Clearing the name leaves FillType as it was.
                if ((_colorTableRenderer.ColorTable != null) && (_colorTableRenderer.ColorTable.Length > 0))
                    FillType = DownholeFillType.ColorTable;
            }
        }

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
                // StepAuto is set first so the check below sees the new mode; turning auto off
                // pushes the stored manual increment into the axis.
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
                // Reads the live map bound. When AxisAutoMin is true, this is the data minimum
                // from the last draw rather than a user value.
                return LeftMap;
            }
            set
            {
                // Writes LeftMap directly, without setting Dirty or raising a change event. The
                // value survives the next draw only while AxisAutoMin is false, since Render and
                // Export otherwise overwrite LeftMap with the data minimum.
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
                // Same rule as AxisMin: the value is kept only while AxisAutoMax is false.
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
                // increment.
                if (_xAxis.StepAuto)
                    return _xAxis.Step;
                else
                    return _axisIncrement;
            }
            set
            {
                _axisIncrement = value;
                // In automatic mode the new value is only stored; it reaches the axis when
                // AxisAutoIncrement is turned off.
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
                // Width by Height with its top at minus Height, so the rectangle spans y from
                // -Height up to 0.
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
                // Only a horizontal value axis exists; callers asking for a vertical one get null.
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
                // Repaints so the axis is redrawn at the new scale.
                Invalidate();
            }
        }

        #endregion

        #region Constructor

        public HistogramLog()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // The axis does not choose its own limits or magnitude; Render and Export set them
            // from the data or from the user's fixed ends.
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
            _xAxis.IsPreventLabelOverlap = false;

            _showValueAxis = true;
            this.Text = "{PlotField}";
        }

        #endregion

        #region ValueAxisPlotter Members

        /// <summary>
        /// Does nothing; axis limits and scale are set up inside RenderAxis and ExportAxis on each
        /// draw.
        /// </summary>
        public void AxisChange(Graphics g)
        {
        }

        #endregion

        #region Graph event handlers

        private void HistogramGraph_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // A true result from the base preview hook ends painting here.
            if (OnPaintPreview(e.Graphics))
                return; 

            // Without a valid connection or a plot field there is nothing to query, so placeholder
            // text is shown.
            if (!IsConnectionValid())
            {
                DrawPreview(e.Graphics, null);
                return;
            }

            try
            {
                Render(e.Graphics);
                // Dirty is cleared only after a successful render. On failure it stays set, and
                // the error text is shown in place of the log.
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
        /// Queries the values and the from/to depths for every row of Table, fixes the horizontal
        /// range, draws one bar per row and then the axis. The three arrays are indexed together,
        /// so each depth array must have at least as many entries as the value array.
        /// </summary>
        private void Render(Graphics g)
        {
            double[] v;
            double[] y1;
            double[] y2;
            double xMin;
            double xMax;
            float x1, x2;
            RectangleF r = ClientRectangle;
            // Only Y, Width and Height change per bar, so every bar starts at x = 0.
            RectangleF tileRect = new RectangleF(0, 0, 1, 1);

            try
            {
                v = _logView.QueryNumeric(Table, _plotField);
                y1 = _logView.QueryNumeric(Table, DepthFromField);
                y2 = _logView.QueryNumeric(Table, DepthToField);

                // Apply user's null handling option
                v = _nullHandling.ProcessArrayForNulls(v, _plotField);

                if (_logScale)
                    v = Statistics.Log10(v);

                // A fixed end replaces the computed end only on its own side. Because AxisMin
                // reads LeftMap, a fixed minimum is just the value already in LeftMap, and writing
                // it back below keeps it.
                Statistics.MinMaxNonInfinite(v, out xMin, out xMax);
                if (!AxisAutoMin)
                    xMin = AxisMin;
                if (!AxisAutoMax)
                    xMax = AxisMax;

                // RenderAxis later reads these bounds back as the axis limits.
                LeftMap = xMin;
                RightMap = xMax;

                using(Pen p = new Pen(ForeColor))
                {
                    for (int i = 0; i < v.Length; i++)
                    {
                        // Depths become control y positions, and the bar height is their
                        // difference; for example, y positions 40 and 65 give a bar 25 pixels
                        // tall.
                        x1 = DepthToControlY(y1[i]);
                        x2 = DepthToControlY(y2[i]);

                        tileRect.Y = x1;
                        tileRect.Width = ValueToControlX(v[i]);
                        tileRect.Height = x2 - x1;

                        // Bars wholly outside the client area are skipped, outline included.
                        if (r.IntersectsWith(tileRect)) 
                        {
                            // ColorTable shades the bar from the colour table over the row's depth
                            // interval, and SolidColour fills it with FillColor. Any other fill
                            // type leaves only the outline drawn below.
                            switch (_fillType)
                            {
                                case DownholeFillType.ColorTable:
                                    _colorTableRenderer.DrawTraceShade(g, this._logView, y1[i], y2[i], tileRect);
                                    break;

                                case DownholeFillType.SolidColour:
                                    using(Brush b = new SolidBrush(_fillColor))
                                        g.FillRectangle(b, tileRect);
                                    break;
                            }

                            // The outline is drawn after any fill so it stays visible on top.
                            g.DrawRectangle(p, tileRect.X, tileRect.Y, tileRect.Width, tileRect.Height);
                        }
                    }
                }

                if (_showValueAxis)
                    RenderAxis(g, g);
            }
            catch
            {
                // Errors pass up unchanged; the Paint handler turns them into a preview message.
                throw;
            }
        }

        /// <summary>
        /// Mirrors Render but writes to a graphics stream, tagging each shape with metadata. It
        /// also updates LeftMap/RightMap, so an export changes the range used by the next paint.
        /// </summary>
        public override void Export(GraphicsStream.IGraphicsStream gs, ArrayList metadata)
        {
            double[] v;
            double[] y1;
            double[] y2;
            double xMin;
            double xMax;
            float x1, x2;
            RectangleF r = ClientRectangle;
            RectangleF tileRect = new RectangleF(0, 0, 1, 1);

            try
            {
                v = _logView.QueryNumeric(Table, _plotField);
                y1 = _logView.QueryNumeric(Table, DepthFromField);
                y2 = _logView.QueryNumeric(Table, DepthToField);

                // Apply user's null handling option
                v = _nullHandling.ProcessArrayForNulls(v, _plotField);

                if (_logScale)
                    v = Statistics.Log10(v);

                Statistics.MinMaxNonInfinite(v, out xMin, out xMax);
                if (!AxisAutoMin)
                    xMin = AxisMin;
                if (!AxisAutoMax)
                    xMax = AxisMax;

                LeftMap = xMin;
                RightMap = xMax;

                // Pen settings are set once for all the outlines that follow.
                gs.PenWidth = 1;
                gs.PenColor = ForeColor;
                gs.PenPattern = PenPattern.Solid;
                
                for (int i = 0; i < v.Length; i++)
                {
                    x1 = DepthToControlY(y1[i]);
                    x2 = DepthToControlY(y2[i]);

                    tileRect.Y = x1;
                    tileRect.Width = ValueToControlX(v[i]);
                    tileRect.Height = x2 - x1;

                    if (r.IntersectsWith(tileRect)) 
                    {
                        // Unlike Render, ColorTable bars are exported without a separate outline,
                        // and None gets an explicit unfilled rectangle.
                        switch (_fillType)
                        {
                            case DownholeFillType.ColorTable:
                                _colorTableRenderer.ExportTraceShade(gs, metadata, this._logView, y1[i], y2[i], tileRect);
                                break;

                            case DownholeFillType.SolidColour:
                                gs.FillForegroundColor = _fillColor;
                                gs.FillPattern = FillPatterns.ksolid;
                                
                                gs.RectangleF(tileRect, metadata);

                                // The fill pattern is reset after each solid bar so later shapes
                                // in the stream are not filled.
                                gs.FillPattern = FillPatterns.knone;
                                break;

                            case DownholeFillType.None:
                                gs.RectangleF(tileRect, metadata);
                                break;
                        }
                    }
                }

                if (_showValueAxis)
                    ExportAxis(gs, metadata);
            }
            catch
            {
                // Failures propagate to the caller of Export; no preview text is produced here.
                throw;
            }
        }

        /// <summary>
        /// Export counterpart of RenderAxis, with no PickScale step. gs must be a concrete
        /// GraphicsStream, otherwise the cast throws.
        /// </summary>
        private void ExportAxis(IGraphicsStream gs, ArrayList metadata)
        {
            _xAxis.Min = LeftMap;
            _xAxis.Max = RightMap;
            _xAxis.SetupScaleData(this);
            _xAxis.Export((Galrono.GraphicsStream.GraphicsStream)gs, this, _fontScale);
        }

        /// <summary>
        /// Copies the current map bounds into the axis, lets it pick its scale, prepares scale data
        /// and draws with the font scale. The same Graphics is passed for both targets.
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
            // A null message means there is no valid connection; an exception message is shown as
            // given.
            if (message == null)
                message = "No Data Loaded";

            g.DrawString(string.Format("Histogram - {0}", message), Font, Brushes.Red, ClientRectangle);
        }
        #endregion

        #region DownholeLogBase overrides

        public override bool IsConnectionValid()
        {
            if (!base.IsConnectionValid())
                return false;

            // An unset or empty PlotField makes the log invalid even when the base connection is
            // fine.
            if ((_plotField == null) || (_plotField.Length < 1))
                return false;

            return true;
        }

        #endregion

        #region Misc

        private void HistogramLog_ParentChanged(object sender, System.EventArgs e)
        {
            TextLabel.SetFontScale(this);
        }

        private void HistogramLog_FontChanged(object sender, EventArgs e)
        {
            // Keeps the axis scale and title fonts in step with the control's Font.
            _xAxis.ScaleFontSpec.SetFrom(this.Font);
            _xAxis.TitleFontSpec.SetFrom(this.Font);
        }
        #endregion
        #region NullsHandling configuration

        /// <summary>
        /// The setter swaps the options object without marking the log dirty, so the new rules
        /// apply on the next paint or export. A null value makes Render throw, and the Paint
        /// handler shows that as a message.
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
        /// Designer setup that wires the Paint, ParentChanged and FontChanged handlers, so all
        /// drawing happens through HistogramGraph_Paint.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistogramLog));
            this.SuspendLayout();
            // 
            // HistogramLog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "HistogramLog";
            resources.ApplyResources(this, "$this");
            this.ParentChanged += new System.EventHandler(this.HistogramLog_ParentChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.HistogramGraph_Paint);
            this.FontChanged += new EventHandler(HistogramLog_FontChanged);
            this.ResumeLayout(false);

        }
        #endregion

        #region IAxisHostPane Members


        /// <summary>
        /// Explicit interface members forward to the control's own size and graphics so the axis
        /// can measure against this control.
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
