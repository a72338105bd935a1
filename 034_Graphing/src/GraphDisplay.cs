/*
 * Hosts a Direct3D 9 graph view in an inner panel and draws the axes, title and selection outline
 * around it with GDI+. The shared device manager calls Render, which clears the shared device,
 * updates each visible graph marked changed and renders it between BeginScene and EndScene. The
 * control owns a swap chain and depth stencil sized to the inner panel, and rebuilds them when the
 * panel resizes or the device is recreated. A Camera3D holds the visible data window: zoom, pan,
 * rotate and scale-button handlers change it, ConstrainPan keeps a 2D view within the pan limits,
 * and PointToLocation and LocationToPoint convert between panel pixels and world coordinates.
 * Changes in the Graphs collection flow through OnChanged into ResetBounds, which recomputes the
 * combined data bounds and reframes the camera, while axis repaints are coalesced through a 500 ms
 * one-shot timer.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Timers;
using System.Collections.Generic;
using System.Text;
using SlimDX;
using SlimDX.Direct3D9;
using Direct3D = SlimDX.Direct3D9;
using System.Data;

namespace Graphing
{
	[ToolboxBitmap(typeof(GraphDisplay)), ToolboxItem(true)]
    public class GraphDisplay : UserControl, IDisposable, IDXGraphDisplay, IGraphDisplay, IRenderSurface
    {
        /// <summary>
        /// Static, so it applies to every display at once. When false, Render still draws each
        /// visible graph but skips calling Update on graphs marked Changed, so their drawn content
        /// stays as it was.
        /// </summary>
        private static bool _allowUpdates = true;
        /// <summary>
        /// Half-width in pixels of the grab band around each inner-panel edge. A point within 10
        /// pixels either side of an edge counts as on that edge for the split cursor and for border
        /// dragging.
        /// </summary>
        private const int _axisGrabSize = 10;
        /// <summary>
        /// Holds the display settings (title, colours, borders, scale mode, origin, fixed scales).
        /// Both bags route their get and set events to GetProperty and SetProperty by property
        /// name, so the bag entries and those switches must use the same strings.
        /// </summary>
        protected PropertyBag _userProperties = new PropertyBag();
        /// <summary>
        /// Holds the Offset X/Y/Z entries, kept apart from the user entries but served by the same
        /// handlers.
        /// </summary>
        protected PropertyBag _systemProperties = new PropertyBag();
        /// <summary>
        /// Recomputed in InitDeviceObjects' caller InvalidateDisplay from the parent form's window
        /// state and this control's visibility, and read by Render under the device lock.
        /// </summary>
        private bool _pause = false;
        /// <summary>
        /// True while Render handles a rendering error, including while its message box is open;
        /// UpdateGraphs, UpdateAxis and Render return at once while it is set, so no nested render
        /// starts from inside the error handling.
        /// </summary>
        private bool _exception = false;
        /// <summary>
        /// Counts consecutive Direct3D failures in Render. A successful pass resets it to zero, and
        /// a failing graph is only considered for removal once the count exceeds one.
        /// </summary>
        private int _exceptionCount = 0;   
        /// <summary>
        /// Stays the identity matrix; FrameMove sends it as the device World transform, and
        /// WorldViewProjection multiplies it first.
        /// </summary>
        private SlimDX.Matrix _world;
        /// <summary>
        /// Rebuilt from the current device in OnDeviceRecreated, so graphs always draw against the
        /// device in use.
        /// </summary>
        private DrawArgs _drawArgs;
        private Camera3D _camera = null;
        /// <summary>
        /// Refers to the single DeviceManager.Instance shared by every display; its Render and
        /// DeviceRecreated events drive this control's drawing and resource rebuilding.
        /// </summary>
        private DeviceManager _deviceManager = null;
        /// <summary>
        /// Bound to the inner panel's window handle. It is disposed and rebuilt whenever the panel
        /// resizes, and stays null while the panel has a zero width or height.
        /// </summary>
        private SwapChain _swapChain = null;
        private Surface _depthStencil = null;
        /// <summary>
        /// Per-tick scale steps for the held scale buttons; ScalingTimer_Tick multiplies each by
        /// 1.1 after every step, so holding a button accelerates the scaling.
        /// </summary>
        private float _xScaleInc;
        private float _yScaleInc;
        /// <summary>
        /// Panel bounds and border sizes saved when the camera switches to 3D, so switching back to
        /// 2D can restore the exact 2D layout.
        /// </summary>
        private Rectangle _lastPanel3DRect;
        private int _lastPanelPanX;
        private int _lastPanelPanY;
        /// <summary>
        /// Guards UpdateGraphs against re-entry, so a render it started cannot raise RenderView
        /// again while still running.
        /// </summary>
        bool _updatingGraphs;
        /// <summary>
        /// One-shot (AutoReset is false) 500 ms timer that coalesces axis repaints:
        /// InvalidateDisplay only enables it when it is not already running, so any number of
        /// requests within half a second produce one repaint.
        /// </summary>
        private System.Timers.Timer _axisUpdateTimer = new System.Timers.Timer(500.0);
        private GraphScaleMode _scaleMode;
        /// <summary>
        /// When set, a panel resize scales the camera's data view in that direction with the pixel
        /// size, keeping data units per pixel constant instead of stretching the data to the new
        /// size.
        /// </summary>
        private bool _fixedScaleX = false;
        private bool _fixedScaleY = false;
        /// <summary>
        /// ConstrainPan calls Pan, which calls ConstrainPan again; this flag makes the inner call
        /// return at once.
        /// </summary>
        private bool _inConstrainPan = false;
        private bool _isDisposed = false;
        /// <summary>
        /// Set while ComputeDataBounds iterates the graphs; a nested call returns false with
        /// sentinel bounds instead of iterating again.
        /// </summary>
        private bool _computingBounds = false;
        private bool _allowScaling = true;
        private bool _allowAxisSizing = true;
        /// <summary>
        /// Button pressed on the inner panel that has not yet produced an OnItemDrag. The first
        /// move with exactly that button held fires the event once and clears this back to None.
        /// </summary>
        private MouseButtons _ItemDragNeedFiring;
        /// <summary>
        /// The offsets do not move the camera: they are added to unprojected points only when
        /// addFalseOrigin is requested and to the axis extents in RenderAxis, so axis labels read
        /// shifted values while the camera stays in unshifted coordinates.
        /// </summary>
        private float _offsetX, _offsetY, _offsetZ; // used to offset the whole view by this amount
        /// <summary>
        /// Becomes true after the first complete axis draw. A later failed or degenerate extent
        /// check in RenderAxis resets the camera only once this is true.
        /// </summary>
        private bool _successfulDraw = false;
        /// <summary>
        /// Border dragging undoes any change that would make the panel narrower or shorter than
        /// this.
        /// </summary>
        private Size _minPanel3DSize = new Size(4, 4); // min size of inner panel (including borders)
        private RectangleF _axisRect = new RectangleF();
        /// <summary>
        /// When true, RenderAxis and AxisChange recompute _axisRect from the panel bounds;
        /// assigning AxisRect turns it off.
        /// </summary>
        private bool _isAxisRectAuto = true;
        internal XAxis _xAxis;
        internal YAxis _yAxis;
        internal Axis _zAxis;
        private IContainer components;
        private System.Windows.Forms.Timer AutoDrawTimer;
        /// <summary>
        /// True between a left press on the outer control and the next mouse-up there; while set,
        /// mouse moves resize the borders.
        /// </summary>
        private bool _bScalingAxis = false;
        /// <summary>
        /// X and Y hold the last mouse position of a border drag; Width and Height hold the
        /// movement since then, with Height positive for upward motion.
        /// </summary>
        private RectangleF _dragRect = new RectangleF(0.0f, 0.0f, 0.0f, 0.0f);
        private PictureBox scaleXUpCtrl;
        private PictureBox scaleXDownCtrl;
        private PictureBox scaleYDownCtrl;
        private PictureBox scaleYUpCtrl;
        private PictureBox scaleOneToOneCtrl;
        private System.Windows.Forms.Timer ControlHideTimer;
        private System.Windows.Forms.Timer ScalingTimer;
        private string _title = string.Empty;
        /// <summary>
        /// Used only in FixedAspect mode, where x data units per pixel become this many times y
        /// data units per pixel. With 2, a 400x200 panel and a y span of 10, y gets 0.05 units per
        /// pixel and the shown x span is 10*400*2/200 = 40, or 0.1 per pixel.
        /// </summary>
        private float _fixedAspectRatio = 1.0f;
        private Border3DSide _borderSide;
        private Border3DStyle _border3DStyle;
        private ImageList imageList;
		/// <summary>
		/// Current data range of the display. ResetBounds compares freshly computed bounds against
		/// these to decide whether the camera needs reframing.
		/// </summary>
		private double _xRangeStart, _xRangeEnd;
		private double _yRangeStart, _yRangeEnd;
		private double _zRangeStart, _zRangeEnd;
        private Color _colorBg;
        private Panel3D _panel3D;
        private bool _selected = false;
        private Pen _selectedPen = Pens.LightBlue;
        private Graphs _graphs;
        /// <summary>
        /// Pixel size of the pick rectangle centred on the cursor in PointSelectInfo; 5x5 at x=100
        /// covers 97.5 to 102.5.
        /// </summary>
        private System.Drawing.Size _selectSize = new System.Drawing.Size(5, 5);
        /// <summary>
        /// NaN means unset; this class only stores and returns these values.
        /// </summary>
        private float _exportOriginX = float.NaN;
        private float _exportOriginY = float.NaN;
        /// <summary>
        /// Pan limits in world units. NaN disables a limit because every comparison with NaN is
        /// false, so ConstrainPan never finds it exceeded. SetupBounds and SetCameraToExtent set
        /// all four to the data range.
        /// </summary>
        private double _minXPan = double.NaN;
        private double _minYPan = double.NaN;
        private double _maxXPan = double.NaN;
        private double _maxYPan = double.NaN;
        private bool _preserveViewWhenDataChanges = false;

        /// <summary>
        /// Triggered when the graph view is being redrawn
        /// </summary>
        private event RenderSingleViewHandler RenderView;
        /// <summary>
        /// Triggered when a mouse event occurs within the graph display area
        /// </summary>
        public event GraphMouseHandler OnGraphMouseDoubleClick;
        /// <summary>
        /// Triggered when a mouse event occurs within the graph display area
        /// </summary>
        public event GraphMouseHandler OnGraphMouseDown;
        /// <summary>
        /// Triggered when a mouse event occurs within the graph display area
        /// </summary>
        public event GraphMouseHandler OnGraphMouseUp;
        /// <summary>
        /// Triggered when a mouse event occurs within the graph display area
        /// </summary>
        public event GraphMouseHandler OnGraphMouseMove;
        /// <summary>
        /// Triggered when a mouse event occurs within the graph display area
        /// </summary>
        public event GraphMouseHandler OnAxisMouseMove;
        /// <summary>
        /// Triggered when a mouse event occurs within the graph display area
        /// </summary>
        public event GraphMouseHandler OnAxisMouseDown;
        /// <summary>
        /// Triggered when a mouse event occurs within the graph display area
        /// </summary>
        public event GraphMouseHandler OnGraphMouseWheel;
        /// <summary>
        /// Triggered when a mouse event occurs within the graph display area
        /// </summary>
        public event GraphMouseHandler OnItemDrag;
        /// <summary>
        /// Triggered when the bounds are recalculated, usually when the graph data changes
        /// </summary>
        public event EventHandler OnResetBounds;
        /// <summary>
        /// Triggered at each frame move, just before the graph view is rendered
        /// </summary>
        public event EventHandler OnFrameMove;

        /// <summary>
        /// Reads and writes the static flag, so setting it on any instance changes Update behaviour
        /// for every display.
        /// </summary>
        public static bool AllowUpdates
        {
            get
            {
                return GraphDisplay._allowUpdates;
            }
            set
            {
                GraphDisplay._allowUpdates = value;
            }
        }
        public PropertyBag UserProperties
        {
            get
            {
                return this._userProperties;
            }
        }
        public PropertyBag SystemProperties
        {
            get
            {
                return this._systemProperties;
            }
        }
        /// <summary>
        /// The DirectX.Direct3D9 swap chain used in rendering
        /// </summary>
        public SlimDX.Direct3D9.SwapChain SwapChain { get { return _swapChain; } }
        /// <summary>
        /// The width, in pixels, of the view window not including the axis and borders
        /// </summary>
        public int ClientWidth { get { return _panel3D.Width; } }
        /// <summary>
        /// The height, in pixels, of the view window not including the axis and borders
        /// </summary>
        public int ClientHeight { get { return _panel3D.Height; } }
        /// <summary>
        /// The DirectX.Direct3D9 depth stencil
        /// </summary>
        public Direct3D.Surface DepthStencil { get { return _depthStencil; } }
        /// <summary>
        /// The DirectX.Direct3D9 surface used for rendering, usually the display buffer
        /// </summary>
        public Direct3D.Surface RenderTarget { get { if (_swapChain != null) return _swapChain.GetBackBuffer(0); else return null; } }
        /// <summary>
        /// The camera used for rendering
        /// </summary>
        public Camera3D Camera { get { return _camera; } }
        /// <summary>
        /// The world matrix used for rendering
        /// </summary>
        internal SlimDX.Matrix World { get { return _world; } }
        /// <summary>
        /// Read only view of the current world, view, and projection matrices
        /// </summary>
        public SlimDX.Matrix WorldViewProjection
        {
            get
            {
                // SlimDX uses row vectors, so the product applies world, then view, then
                // projection; PointToLocation and LocationToPoint both unproject and project
                // through this single matrix.
                return (SlimDX.Matrix.Multiply(SlimDX.Matrix.Multiply(_world, _camera.View), _camera.Projection));
            }
        }
        /// <summary>
        /// The border at the top of axis
        /// </summary>
        [Category("Graph Border"), Description("The internal border at the top"), Bindable(true)]
        public int BorderTop
        {
            get
            {
                return _panel3D.Top;
            }
            set
            {
                // Moving the top edge shrinks the height by the same amount, so the bottom edge
                // stays put: top 20 to 30 with height 200 gives height 190, bottom still 220.
                int old = _panel3D.Top;
                _panel3D.Top = value;
                _panel3D.Height = _panel3D.Height - (_panel3D.Top - old);

                this.Invalidate(false);
            }
        }

        /// <summary>
        /// The border at the left of axis
        /// </summary>
        [Category("Graph Border"), Description("The internal border at the left"), Bindable(true)]
        public int BorderLeft
        {
            get
            {
                return _panel3D.Left;
            }
            set
            {
                // Moving the left edge shrinks the width by the same amount, so the right edge
                // stays fixed.
                int old = _panel3D.Left;
                _panel3D.Left = value;
                _panel3D.Width = _panel3D.Width - (_panel3D.Left - old);

                this.Invalidate(false);
            }
        }

        /// <summary>
        /// The border at the bottom of axis
        /// </summary>
        [Category("Graph Border"), Description("The internal border at the bottom"), Bindable(true)]
        public int BorderBottom
        {
            get
            {
                return (this.Height - _panel3D.Bottom);
            }
            set
            {
                // Changes only the height, so the top edge stays fixed. With control height 300,
                // panel top 20 and height 250 (bottom 270, border 30), setting 50 gives height 250
                // + (300 - 270 - 50) = 230 and bottom 250.
                _panel3D.Height = _panel3D.Height + (this.Height - _panel3D.Bottom - value);

                this.Invalidate(false);
            }
        }

        /// <summary>
        /// The border at the right of axis
        /// </summary>
        [Category("Graph Border"), Description("The internal border at the right"), Bindable(true)]
        public int BorderRight
        {
            get
            {
                return( this.Width - _panel3D.Right);
            }
            set
            {
                // Changes only the width, so the left edge stays fixed. With control width 500 and
                // panel right 480 (border 20), setting 40 shrinks the width by 20.
                _panel3D.Width = _panel3D.Width + (this.Width - _panel3D.Right - value);

                this.Invalidate(false);
            }
        }
        public float FixedAspectRatio
        {
            get { return _fixedAspectRatio; }
            set { _fixedAspectRatio = value; }
        }
        /// <summary>
        /// The title of the graph
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        /// <summary>
        /// Indicates whether the user can change axis min/max/scale or zoom the camera position
        /// </summary>
        public bool AllowScaling
        {
            get { return _allowScaling; }
            set { _allowScaling = value; }
        }
        /// <summary>
        /// Indicates whether the user can change the axis rectangle/size
        /// </summary>
        public bool AllowAxisSizing
        {
            get { return _allowAxisSizing; }
            set { _allowAxisSizing = value; }
        }
        /// <summary>
        /// Minimum GraphPanel3D rectangle. Axis sizes will not be less than the current value.
        /// </summary>
        public Size MinGraphPanelSize
        {
            get { return _minPanel3DSize; }
            set { _minPanel3DSize = value; }
        }
        /// <summary>
        /// The current scaling mode
        /// </summary>
        public GraphScaleMode ScaleMode
        {
            get
            {
                return _scaleMode;
            }
            set
            {
                _scaleMode = value;
                // FitToWindow clears the fixed flags only when both are set, so a single fixed
                // axis survives; OneToOne and FixedAspect force both on. The 1:1 button swaps
                // between image list entries 1 and 0.
                switch (_scaleMode)
                {
                    case GraphScaleMode.FitToWindow:
                        scaleOneToOneCtrl.Image = imageList.Images[1];
                        if (_fixedScaleX && _fixedScaleY)
                        {
                            _fixedScaleX = false;
                            _fixedScaleY = false;
                        }
                        break;
                    case GraphScaleMode.OneToOne:
                    case GraphScaleMode.FixedAspect:
                        _fixedScaleX = true;
                        _fixedScaleY = true;
                        scaleOneToOneCtrl.Image = imageList.Images[0];
                        break;
                }
                this.Invalidate();
            }
        }
        /// <summary>
        /// Indicates whether to preserve the x axis data scale, or fill the x axis area
        /// </summary>
        public bool FixedScaleX
        {
            get
            {
                return _fixedScaleX;
            }
            set
            {
                _fixedScaleX = value;
                // Clearing the flag in a mode that needs both axes fixed drops to FitToWindow.
                // Since the flags are then no longer both set, FitToWindow leaves the Y flag as it
                // was.
                if (!_fixedScaleX)
                {
                    if (_scaleMode == GraphScaleMode.OneToOne || _scaleMode == GraphScaleMode.FixedAspect)
                    {
                        // Can't keep an x scale fixed
                        ScaleMode = GraphScaleMode.FitToWindow;
                    }
                }
            }
        }
        /// <summary>
        /// Indicates whether to preserve the y axis data scale, or fill the y axis area
        /// </summary>
        public bool FixedScaleY
        {
            get
            {
                return _fixedScaleY;
            }
            set
            {
                _fixedScaleY = value;
                // Clearing the flag in a mode that needs both axes fixed drops to FitToWindow,
                // which leaves the X flag untouched because the two flags are no longer both set.
                if (!_fixedScaleY)
                {
                    if (_scaleMode == GraphScaleMode.OneToOne || _scaleMode == GraphScaleMode.FixedAspect)
                    {
                        // Can't keep an y scale fixed
                        ScaleMode = GraphScaleMode.FitToWindow;
                    }
                }
            }
        }
        /// <summary>
        /// The current X axis
        /// </summary>
        public IAxis XAxis
        {
            get
            {
                return _xAxis;
            }
        }
        /// <summary>
        /// The current Y axis
        /// </summary>
        public IAxis YAxis
        {
            get
            {
                return _yAxis;
            }
        }
        /// <summary>
        /// The current Z axis
        /// </summary>
        public IAxis ZAxis
        {
            get
            {
                return _zAxis;
            }
        }
        /// <summary>
        /// The internal offset in X which will be applied to all graph data
        /// </summary>
        public float OffsetX
        {
            get
            {
                return _offsetX;
            }
            set
            {
                // Only the control is invalidated; the axis labels take up the new offset on the
                // next RenderAxis pass.
                _offsetX = value;
                Invalidate();
            }
        }
        /// <summary>
        /// The internal offset in Y which will be applied to all graph data
        /// </summary>
        public float OffsetY
        {
            get
            {
                return _offsetY;
            }
            set
            {
                _offsetY = value;
                Invalidate();
            }
        }
        /// <summary>
        /// The internal offset in Z which will be applied to all graph data
        /// </summary>
        public float OffsetZ
        {
            get
            {
                return _offsetZ;
            }
            set
            {
                _offsetZ = value;
                Invalidate();
            }
        }
        /// <summary>
        /// The export origin
        /// </summary>
        public float ExportOriginX
        {
            get { return _exportOriginX; }
            set { _exportOriginX = value; }
        }
        /// <summary>
        /// The export origin
        /// </summary>
        public float ExportOriginY
        {
            get { return _exportOriginY; }
            set { _exportOriginY = value; }
        }
        /// <summary>
        /// The area inside the outer frame that contains the axis, title, and the graph control area
        /// </summary>
        public RectangleF AxisRect
        {
            get
            {
                return _axisRect;
            }
            set
            {
                // An explicit rectangle switches off automatic calculation until IsAxisRectAuto is
                // set true again.
                _axisRect = value;
                this._isAxisRectAuto = false;
            }
        }
        /// <summary>
        /// Indicates whether to determine the AxisRect automatically or use the supplied value for AxisRect
        /// </summary>
        public bool IsAxisRectAuto
        {
            get
            {
                return _isAxisRectAuto;
            }
            set
            {
                _isAxisRectAuto = value;
            }
        }
        /// <summary>
        /// The cursor to display when over the graph control
        /// </summary>
        public Cursor Cursor
        {
            get
            {
                return _panel3D.Cursor;
            }
            set
            {
                _panel3D.Cursor = value;
            }
        }
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                // Invalidating children too repaints the inner panel along with the outline drawn
                // in OnPaint.
                Invalidate(true);
            }
        }
        public Pen SelectedPen
        {
            get { return _selectedPen; }
            set { _selectedPen = value; Invalidate(true); }
        }
        /// <summary>
        /// The outer area 
        /// </summary>
        public System.Drawing.Rectangle GraphArea
        {
            get
            {
                return (this._panel3D.ClientRectangle);
            }
        }
        /// <summary>
        /// The inner panel used for drawing 3D graphs, the contained control
        /// </summary>
        public System.Windows.Forms.Control GraphPanel
        {
            get
            {
                return this._panel3D;
            }
        }

        /// <summary>
        /// Contains the current drawing arguments (Camera, World...)
        /// </summary>
        [Bindable(false)]
        public DrawArgs DrawArgs 
        { 
            get { return _drawArgs; } 
        }

        /// <summary>
        /// Indicates which side of the graph are to have an etched border
        /// </summary>
        [DefaultValue(Border3DSide.All), Description("Specifies the sides of the panel to apply a three-dimensional border to."), Bindable(true), Category("Graph Appearance")]
        public Border3DSide BorderSide
        {
            get
            {
                return this._borderSide;
            }
            set
            {
                // Equal values skip the repaint.
                if (this._borderSide != value)
                {
                    this._borderSide = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// The type of border to use for the etched border
        /// </summary>
        [DefaultValue(Border3DStyle.Etched), Description("Specifies the style of the three-dimensional border."), Bindable(true), Category("Graph Appearance")]
        public Border3DStyle Border3DStyle
        {
            get
            {
                return this._border3DStyle;
            }
            set
            {
                if (this._border3DStyle != value)
                {
                    this._border3DStyle = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// The color of the grid lines, when grid lines are enabled.
        /// </summary>
        [Description("The color of the gird lines"), Bindable(true), Category("Graph Appearance")]
        public Color ColorGrid
        {
            get
            {
                // Reads the X axis only; the setter keeps both axes in step, so the two agree
                // unless changed through the axes directly.
                return _xAxis.GridColor;
            }
            set
            {
                _xAxis.GridColor = value;
                _yAxis.GridColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// The color of the background of the graph control area
        /// </summary>
        [Bindable(true), Description("The background color"), Category("Graph Appearance")]
        public Color BackColorGraph
        {
            get
            {
                return this._colorBg;
            }
            set
            {
                _colorBg = value;
                // Only the 3D panel needs redrawing, since the background is the colour the device
                // is cleared to before each scene.
                InvalidateDisplay(true, false);
            }
        }
        /// <summary>
        /// The color of the axis lines, tics, and text.  Unless overridden for the font specifically, the font color is the same.
        /// </summary>        
        [Bindable(true), Description("The color of the axis and text"), Category("Graph Appearance")]
        public Color ColorAxis
        {
            get { return _xAxis.Color; }
            set 
            { 
                _xAxis.Color = value;
                _yAxis.Color = value;
                // The colour affects only the GDI+ axes, so only the axis repaint is scheduled.
                InvalidateDisplay(false, true);
            }
        }
        /// <summary>
        /// The font to use for text within the borders
        /// </summary>
        [Bindable(true), Category("Graph Appearance"), Description("The font for the text")]
        public System.Drawing.Font FontAxis
        {
            // Each call allocates a new Font from the X axis spec, carrying family and size only;
            // bold and italic are not applied to the returned font.
            get { return new System.Drawing.Font(_xAxis.ScaleFontSpec.Family, _xAxis.ScaleFontSpec.Size); }
            set
            {
                // Writes the same family, size, bold and italic to both axes, so the getter's
                // X-axis reading reflects the Y axis as well.
                _xAxis.ScaleFontSpec.Family = value.FontFamily.Name;
                _xAxis.ScaleFontSpec.Size = value.SizeInPoints;
                _xAxis.ScaleFontSpec.IsBold = value.Bold;
                _xAxis.ScaleFontSpec.IsItalic = value.Italic;
                _yAxis.ScaleFontSpec.Family = value.FontFamily.Name;
                _yAxis.ScaleFontSpec.Size = value.SizeInPoints;
                _yAxis.ScaleFontSpec.IsBold = value.Bold;
                _yAxis.ScaleFontSpec.IsItalic = value.Italic;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The start of the default data range in X, defined here only for the property editor
        /// </summary>
        [Bindable(true), Category("Graph Data Range"), Description("The start of the data range on the x axis")]
        public double XRangeStart
        {
            get { return _xRangeStart; }
            set
            {
                // Each range setter calls UpdateGraphs, which renders at once through RenderView;
                // ResetBounds later overwrites these fields whenever the computed data bounds
                // differ.
                _xRangeStart = value;
                UpdateGraphs();
            }
        }
        /// <summary>
        /// The end of the default data range in X, defined here only for the property editor
        /// </summary>
        [Bindable(true), Category("Graph Data Range"), Description("The end of the data range on the x axis")]
		public double XRangeEnd
        {
            get { return _xRangeEnd; }
            set
            {
                _xRangeEnd = value;
                UpdateGraphs();
            }
        }
        /// <summary>
        /// The start of the default data range in Y, defined here only for the property editor
        /// </summary>
        [Bindable(true), Category("Graph Data Range"), Description("The start of the data range on the y axis")]
		public double YRangeStart
        {
            get { return _yRangeStart; }
            set
            {
                _yRangeStart = value;
                UpdateGraphs();
            }
        }
        /// <summary>
        /// The end of the default data range in Y, defined here only for the property editor
        /// </summary>
        [Bindable(true), Category("Graph Data Range"), Description("The end of the data range on the y axis")]
		public double YRangeEnd
        {
            get { return _yRangeEnd; }
            set
            {
                _yRangeEnd = value;
                UpdateGraphs();
            }
        }
        /// <summary>
        /// The start of the default data range in Z, defined here only for the property editor
        /// </summary>
        [Bindable(true), Category("Graph Data Range"), Description("The start of the data range on the Z axis")]
		public double ZRangeStart
        {
            get { return _zRangeStart; }
            set
            {
                _zRangeStart = value;
                UpdateGraphs();
            }
        }
        /// <summary>
        /// The end of the default data range in Z, defined here only for the property editor
        /// </summary>
        [Bindable(true), Category("Graph Data Range"), Description("The end of the data range on the Z axis")]
		public double ZRangeEnd
        {
            get { return _zRangeEnd; }
            set
            {
                _zRangeEnd = value;
                UpdateGraphs();
            }
        }
        /// <summary>
        /// The minimum pan in X allowed, nan indicates no pan limit
        /// </summary>
        public double MinXPan
        {
            get { return _minXPan; }
            set { _minXPan = value; }
        }
        /// <summary>
        /// The minimum pan in Y allowed, nan indicates no pan limit
        /// </summary>
        public double MinYPan
        {
            get { return _minYPan; }
            set { _minYPan = value; }
        }
        /// <summary>
        /// The maximum pan in X allowed, nan indicates no pan limit
        /// </summary>
        public double MaxXPan
        {
            get { return _maxXPan; }
            set { _maxXPan = value; }
        }
        /// <summary>
        /// The maximum pan in Y allowed, nan indicates no pan limit
        /// </summary>
        public double MaxYPan
        {
            get { return _maxYPan; }
            set { _maxYPan = value; }
        }
        /// <summary>
        /// The visible data range in X
        /// </summary>
        public double MinXVisible
        {
            // Derived from the camera target minus half the data view width: target X 50 with view
            // width 100 gives 0. The setter moves the camera origin while keeping the current Y
            // minimum, then redraws view and axes.
            get { return _camera._cameraTarget.X - _camera.DataViewWidth / 2; }
            set { _camera.SetOrigin((float)value, (float)MinYVisible); InvalidateDisplay(true, true); }
        }
        /// <summary>
        /// The visible data range in Y
        /// </summary>
        public double MinYVisible
        {
            // Same derivation in Y; the setter keeps the current X minimum when moving the origin.
            get { return _camera._cameraTarget.Y - _camera.DataViewHeight / 2; }
            set { _camera.SetOrigin((float)MinXVisible, (float)value); InvalidateDisplay(true, true); }
        }
        /// <summary>
        /// The visible data range in X
        /// </summary>
        public double MaxXVisible
        {
            // Target plus half the data view width: target 50 and width 100 give 100.
            get { return _camera._cameraTarget.X + _camera.DataViewWidth / 2; }
            set { }
        }
        /// <summary>
        /// The visible data range in Y
        /// </summary>
        public double MaxYVisible
        {
            get { return _camera._cameraTarget.Y + _camera.DataViewHeight / 2; }
            set {  }
        }
        /// <summary>
        /// Indicates to preserve the view when new data is set to the grapher
        /// </summary>
        public bool PreserveViewWhenDataChanges
        {
            get { return _preserveViewWhenDataChanges; }
            set { _preserveViewWhenDataChanges = value; }
        }
        /// <summary>
        /// The information graph is based on
        /// </summary>
        [Bindable(true), Category("Graph Data"), Description("information graph is based on")]
        public Graphs Graphs
        {
            get { return _graphs; }
            set
            {
                // The old collection's handler is removed first, so it no longer triggers
                // ResetBounds here. The new value is subscribed at once, so it must not be null,
                // and UpdateGraphs then renders it.
                _graphs.OnChanged -= OnGraphChangedHandler;
                _graphs = value;
                _graphs.OnChanged += OnGraphChangedHandler;
                UpdateGraphs();
            }
        }
        /// <summary>
        /// The area in pixels to select a point in 3-D
        /// </summary>
        [Bindable(true), Category("Graph Data"), Description("The number of pixel tolerance to select points")]
        public System.Drawing.Size SelectSize
        {
            get { return _selectSize; }
            set { _selectSize = value; }
        }
        public GraphDisplay()
        {   
            // Must come first: it creates _panel3D, whose handle and size InitDeviceObjects and
            // the border properties read later in this constructor.
            InitializeComponent();

            // Axis with instantly resizing
            _axisUpdateTimer.AutoReset = false;
            // SynchronizingObject marshals Elapsed onto this control's UI thread, so
            // axisUpdateTimer_Elapsed can call Invalidate directly.
            _axisUpdateTimer.SynchronizingObject = this;
            _axisUpdateTimer.Elapsed += new ElapsedEventHandler(axisUpdateTimer_Elapsed);

            // Set default values
            _borderSide = Border3DSide.All;
            _border3DStyle = Border3DStyle.Etched;

            // Initialize axes
            // X axis
            _xAxis = new XAxis();
            // Automatic min, max and magnitude are off because RenderAxis sets Min and Max itself
            // from the visible camera extents on every draw; grids and inside or opposite ticks
            // start hidden.
            _xAxis.MinAuto = false;
            _xAxis.MaxAuto = false;

            _xAxis.ScaleMagAuto = false;
            _xAxis.IsShowGrid = false;
            _xAxis.IsMinorInsideTic = false;
            _xAxis.IsInsideTic = false;
            _xAxis.IsOppositeTic = false;
            _xAxis.IsMinorOppositeTic = false;

            // Y axis
            _yAxis = new YAxis();
            _yAxis.MinAuto = false;
            _yAxis.MaxAuto = false;

            _yAxis.ScaleMagAuto = false;
            _yAxis.IsShowGrid = false;
            _yAxis.IsMinorInsideTic = false;
            _yAxis.IsInsideTic = false;
            _yAxis.IsOppositeTic = false;
            _yAxis.IsMinorOppositeTic = false;

            // Z axis
            _zAxis = new Axis();
            _zAxis.MinAuto = false;
            _zAxis.MaxAuto = false;
            _zAxis.ScaleMagAuto = false;
            _zAxis.IsShowGrid = false;
            _zAxis.IsMinorInsideTic = false;
            _zAxis.IsInsideTic = false;
            _zAxis.IsOppositeTic = false;
            _zAxis.IsMinorOppositeTic = false;
            _zAxis.Title = "Z Axis";

			// Set up the properties for the axes and link to their event handlers
			_xAxis.UserProperties.SetValue += new PropertySpecEventHandler(Axis_UserProperties_SetValue);
			_yAxis.UserProperties.SetValue += new PropertySpecEventHandler(Axis_UserProperties_SetValue);
			_zAxis.UserProperties.SetValue += new PropertySpecEventHandler(Axis_UserProperties_SetValue);

            // Setup the camera
            _camera = new Camera3D();
            // A switch between 2D and 3D relays out the inner panel and adds or removes the 3D
            // axis graph.
            _camera.On2D3DChanged += new EventHandler<EventArgs>(camera_On2D3DChanged);

			// Specify the initial data range to display
			_xRangeStart = 0.0;
			// Initial range 0 to 100 in X and Y with zero depth in Z, kept until ResetBounds or
			// SetupBounds replaces it from the data.
			_xRangeEnd = 100.0;
			_yRangeStart = 0.0;
			_yRangeEnd = 100.0;
			_zRangeStart = 0.0;
			_zRangeEnd = 0.0;
            _colorBg = Color.White;
            _selected = false;

            // Set graphs
            _graphs = new Graphs();
            // The collection gets its back-reference before the handler is attached; every later
            // OnChanged then runs ResetBounds and a panel redraw.
            _graphs.Display = this;
            _graphs.OnChanged += new EventHandler(OnGraphChangedHandler);
            
            // Set the panel's style
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            // The device is shared by all displays
            _deviceManager = DeviceManager.Instance;
            // Subscribing Render puts this control into the shared manager's render loop, and
            // RenderView makes UpdateGraphs ask the manager for a single render of this view;
            // Dispose removes the same three subscriptions.
            _deviceManager.Render += this.Render;
            _deviceManager.DeviceRecreated += this.OnDeviceRecreated;
            this.RenderView += new RenderSingleViewHandler(_deviceManager.OnRenderSingleView);
            // If the panel has zero size at this point, no swap chain is created; panel3D_Resize
            // calls InitDeviceObjects again once it has a size.
            InitDeviceObjects();

            // Property bags
            _userProperties.GetValue += new PropertySpecEventHandler(UserProperties_GetValue);
            _userProperties.SetValue += new PropertySpecEventHandler(UserProperties_SetValue);
            _systemProperties.GetValue += new PropertySpecEventHandler(UserProperties_GetValue);
            _systemProperties.SetValue += new PropertySpecEventHandler(UserProperties_SetValue);

            // Set up user and system properties
            _userProperties.Properties.Add(new PropertySpec("Title", typeof(string), "Graph Display", "Title of Graph Display", this.Title));
            _userProperties.Properties.Add(new PropertySpec("Axis Background", typeof(Color), "Graph Display", "Set Background Color for graph border", this.BackColor));
            _userProperties.Properties.Add(new PropertySpec("Graph Background", typeof(Color), "Graph Display", "Set Background Color for graph area", this.BackColorGraph));
            _userProperties.Properties.Add(new PropertySpec("Border Top", typeof(int), "Graph Display", "Top axis margin", this.BorderTop));
            _userProperties.Properties.Add(new PropertySpec("Border Left", typeof(int), "Graph Display", "Left axis margin", this.BorderLeft));
            _userProperties.Properties.Add(new PropertySpec("Border Bottom", typeof(int), "Graph Display", "Bottom axis margin", this.BorderBottom));
            _userProperties.Properties.Add(new PropertySpec("Border Right", typeof(int), "Graph Display", "Right axis margin", this.BorderRight));
            _userProperties.Properties.Add(new PropertySpec("Scale Mode", typeof(GraphScaleMode), "Graph Display", "Stretch data or keep aspect", this.ScaleMode));
            _userProperties.Properties.Add(new PropertySpec("Origin X", typeof(double), "Position", "Min value in X to display", MinXVisible));
            _userProperties.Properties.Add(new PropertySpec("Origin Y", typeof(double), "Position", "Min value in Y to display", MinYVisible));
            _userProperties.Properties.Add(new PropertySpec("Fixed Scale X", typeof(bool), "Position", "Stretch data to window, or use constant scale when window resized", FixedScaleX));
            _userProperties.Properties.Add(new PropertySpec("Fixed Scale Y", typeof(bool), "Position", "Stretch data to window, or use constant scale when window resized", FixedScaleY));
            _systemProperties.Properties.Add(new PropertySpec("Offset X", typeof(float), "Offset", "", OffsetX));
            _systemProperties.Properties.Add(new PropertySpec("Offset Y", typeof(float), "Offset", "", OffsetY));
            _systemProperties.Properties.Add(new PropertySpec("Offset Z", typeof(float), "Offset", "", OffsetZ));

            _world = SlimDX.Matrix.Identity;
            // Built against the shared device; OnDeviceRecreated replaces it when the device
            // changes.
            _drawArgs = new DrawArgs(DeviceManager.Instance.Device);
        }
        ~GraphDisplay()
        {
            // Called with false, so none of the managed cleanup runs; only the disposed flag is
            // set and the base is called.
            Dispose(false);
        }
        public void Close()
        {
            Dispose(true);
        }
        /// <summary>
        /// Managed cleanup happens once, guarded by _isDisposed. It unhooks events, releases the
        /// swap chain and depth stencil, disposes and removes every graph, and disposes the
        /// designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // New delegate instances still match those added in InitializeComponent,
                    // because delegate equality compares target and method.
                    this._panel3D.Resize -= new EventHandler(this.panel3D_Resize);
                    this._panel3D.MouseUp -= new MouseEventHandler(this.GraphDisplay_MouseUp);
                    this._panel3D.MouseDoubleClick -= new MouseEventHandler(this.GraphDisplay_MouseDoubleClick);
                    this._panel3D.MouseMove -= new MouseEventHandler(this.GraphDisplay_MouseMove);
                    this._panel3D.MouseDown -= new MouseEventHandler(this.GraphDisplay_MouseDown);
                    this.MouseUp -= new MouseEventHandler(this.GraphAxis_MouseUp);
                    this.MouseDoubleClick -= new MouseEventHandler(this.GraphAxis_MouseDoubleClick);
                    this.MouseHover -= new EventHandler(this.GraphDisplay_MouseHover);
                    this.MouseMove -= new MouseEventHandler(this.GraphAxis_MouseMove);
                    this.MouseWheel -= new MouseEventHandler(this.GraphDisplay_MouseWheel);
                    this.MouseLeave -= new EventHandler(this.GraphDisplay_MouseLeave);
                    this.MouseDown -= new MouseEventHandler(this.GraphAxis_MouseDown);
                    // Detaching from the shared manager first means its render loop no longer
                    // calls Render while the swap chain and graphs are released below.
                    _deviceManager.Render -= this.Render;
                    _deviceManager.DeviceRecreated -= this.OnDeviceRecreated;
                    this.RenderView -= new RenderSingleViewHandler(_deviceManager.OnRenderSingleView);
                    if (_swapChain != null)
                    {
                        _swapChain.Dispose();
                        _swapChain = null;
                    }
                    if (_depthStencil != null)
                    {
                        _depthStencil.Dispose();
                        _depthStencil = null;
                    }

                    // Dispose graphs
                    _graphs.OnChanged -= OnGraphChangedHandler;
                    // Walking backwards keeps RemoveAt from shifting graphs that have not been
                    // visited yet.
                    for (int iGraph = _graphs.Count - 1; iGraph >= 0; iGraph--)
                    {
                        if (_graphs[iGraph] is IDisposable)
                            ((IDisposable)_graphs[iGraph]).Dispose();
                        _graphs.RemoveAt(iGraph);
                    }
                    _graphs.Dispose();
                    _graphs = null;

                    GC.Collect();

                    if (components != null)
                    {
                        components.Dispose();
                        components = null;
                    }
                }
                // Set on both the disposing and finalizing paths, so a second call skips cleanup
                // but still reaches the base.
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

		#region IDisposable Members
		void IDisposable.Dispose()
		{
			// Runs full cleanup and then removes the object from finalization, so the finalizer's
			// Dispose(false) never runs afterwards.
			Dispose(true);
			// Take yourself off the Finalization queue
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}
		#endregion

        private void InitDeviceObjects()
        {
            if (_deviceManager != null && _deviceManager.Device != null)
            {
				// The manager's present parameters are pointed at this panel's handle and size,
				// giving each display its own swap chain on the one shared device.
				PresentParameters pparams = _deviceManager.PresentParameters;
                pparams.DeviceWindowHandle = _panel3D.Handle;
				pparams.BackBufferWidth = _panel3D.Width;
				pparams.BackBufferHeight = _panel3D.Height;
				// A zero width or height cannot back a swap chain, so the method returns with
				// _swapChain still null; the next resize tries again.
				if (pparams.BackBufferWidth < 1 || pparams.BackBufferHeight < 1)
					return;
				_swapChain = new SlimDX.Direct3D9.SwapChain(_deviceManager.Device, pparams);
                // The depth buffer uses the panel size and the same format and multisample
                // settings as the swap chain, since Direct3D requires a depth stencil to match its
                // render target in size and multisampling.
                _depthStencil = Surface.CreateDepthStencil(
					_deviceManager.Device, 
					_panel3D.Width, _panel3D.Height, 
					pparams.AutoDepthStencilFormat, 
					pparams.Multisample, pparams.MultisampleQuality, true);

                // These states go to the shared device and so apply to every display: no lighting,
                // depth testing on, no face culling, fixed 2-pixel points, and standard
                // source-alpha blending, with linear texture filtering on sampler 0.
                _deviceManager.Device.SetRenderState(RenderState.Lighting, false);
                _deviceManager.Device.SetRenderState(RenderState.ZEnable, true);
                _deviceManager.Device.SetRenderState(RenderState.PointSize, 2.0f);
                _deviceManager.Device.SetRenderState(RenderState.CullMode, Cull.None);
                _deviceManager.Device.SetRenderState(RenderState.Clipping, false);
                _deviceManager.Device.SetRenderState(RenderState.PointScaleEnable, false);
                _deviceManager.Device.SetRenderState(RenderState.PointSizeMin, 1.0f);
                _deviceManager.Device.SetRenderState(RenderState.PointSizeMax, 100.0f);
                _deviceManager.Device.SetRenderState(RenderState.AlphaBlendEnable, true);
                _deviceManager.Device.SetRenderState(RenderState.SourceBlend, Direct3D.Blend.SourceAlpha);
                _deviceManager.Device.SetRenderState(RenderState.DestinationBlend, Direct3D.Blend.InverseSourceAlpha);
                _deviceManager.Device.SetRenderState(RenderState.AlphaBlendEnable, true);
                _deviceManager.Device.SetSamplerState(0, SamplerState.MinFilter, TextureFilter.Linear);
                _deviceManager.Device.SetSamplerState(0, SamplerState.MagFilter, TextureFilter.Linear);
                _deviceManager.Device.SetSamplerState(0, SamplerState.MipFilter, TextureFilter.Linear);
                // The camera viewport follows the panel size, and Refresh recomputes View and
                // Projection before they are sent to the device.
                _camera.ViewportWidth = _panel3D.Width;
                _camera.ViewportHeight = _panel3D.Height;
                _camera.Refresh();

                _deviceManager.Device.SetTransform(TransformState.View, _camera.View);
                _deviceManager.Device.SetTransform(TransformState.Projection, _camera.Projection);
            }
        }
        /// <summary>
        /// Designer setup. The inner panel's mouse events go to the GraphDisplay_ handlers and the
        /// outer control's to the GraphAxis_ handlers, so presses over the plot raise graph events
        /// while presses in the border raise axis events. Image list entries 0 and 1 are the two
        /// 1:1 button images that ScaleMode switches between.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphDisplay));
            this.AutoDrawTimer = new System.Windows.Forms.Timer(this.components);
            this.scaleXUpCtrl = new System.Windows.Forms.PictureBox();
            this.scaleXDownCtrl = new System.Windows.Forms.PictureBox();
            this.scaleYDownCtrl = new System.Windows.Forms.PictureBox();
            this.scaleYUpCtrl = new System.Windows.Forms.PictureBox();
            this.scaleOneToOneCtrl = new System.Windows.Forms.PictureBox();
            this.ControlHideTimer = new System.Windows.Forms.Timer(this.components);
            this.ScalingTimer = new System.Windows.Forms.Timer(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this._panel3D = new Graphing.Panel3D();
            ((System.ComponentModel.ISupportInitialize)(this.scaleXUpCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleXDownCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleYDownCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleYUpCtrl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleOneToOneCtrl)).BeginInit();
            this._panel3D.SuspendLayout();
            this.SuspendLayout();
            // 
            // AutoDrawTimer
            // 
            this.AutoDrawTimer.Interval = 500;
            this.AutoDrawTimer.Tick += new System.EventHandler(this.AutoDrawTimer_Tick);
            // 
            // scaleXUpCtrl
            // 
            resources.ApplyResources(this.scaleXUpCtrl, "scaleXUpCtrl");
            this.scaleXUpCtrl.Name = "scaleXUpCtrl";
            this.scaleXUpCtrl.TabStop = false;
            this.scaleXUpCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScaleCtrl_MouseDown);
            this.scaleXUpCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ScaleCtrl_MouseUp);
            this.scaleXUpCtrl.MouseEnter += new System.EventHandler(this.ScaleCtrl_MouseEnter);
            // 
            // scaleXDownCtrl
            // 
            resources.ApplyResources(this.scaleXDownCtrl, "scaleXDownCtrl");
            this.scaleXDownCtrl.Name = "scaleXDownCtrl";
            this.scaleXDownCtrl.TabStop = false;
            this.scaleXDownCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScaleCtrl_MouseDown);
            this.scaleXDownCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ScaleCtrl_MouseUp);
            this.scaleXDownCtrl.MouseEnter += new System.EventHandler(this.ScaleCtrl_MouseEnter);
            // 
            // scaleYDownCtrl
            // 
            resources.ApplyResources(this.scaleYDownCtrl, "scaleYDownCtrl");
            this.scaleYDownCtrl.Name = "scaleYDownCtrl";
            this.scaleYDownCtrl.TabStop = false;
            this.scaleYDownCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScaleCtrl_MouseDown);
            this.scaleYDownCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ScaleCtrl_MouseUp);
            this.scaleYDownCtrl.MouseEnter += new System.EventHandler(this.ScaleCtrl_MouseEnter);
            // 
            // scaleYUpCtrl
            // 
            resources.ApplyResources(this.scaleYUpCtrl, "scaleYUpCtrl");
            this.scaleYUpCtrl.Name = "scaleYUpCtrl";
            this.scaleYUpCtrl.TabStop = false;
            this.scaleYUpCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScaleCtrl_MouseDown);
            this.scaleYUpCtrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ScaleCtrl_MouseUp);
            this.scaleYUpCtrl.MouseEnter += new System.EventHandler(this.ScaleCtrl_MouseEnter);
            // 
            // scaleOneToOneCtrl
            // 
            resources.ApplyResources(this.scaleOneToOneCtrl, "scaleOneToOneCtrl");
            this.scaleOneToOneCtrl.Name = "scaleOneToOneCtrl";
            this.scaleOneToOneCtrl.TabStop = false;
            this.scaleOneToOneCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScaleCtrl_MouseDown);
            this.scaleOneToOneCtrl.MouseEnter += new System.EventHandler(this.ScaleCtrl_MouseEnter);
            // 
            // ControlHideTimer
            // 
            this.ControlHideTimer.Interval = 1000;
            this.ControlHideTimer.Tick += new System.EventHandler(this.ControlHideTimer_Tick);
            // 
            // ScalingTimer
            // 
            this.ScalingTimer.Tick += new System.EventHandler(this.ScalingTimer_Tick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "1to1.png");
            this.imageList.Images.SetKeyName(1, "fit.png");
            this.imageList.Images.SetKeyName(2, "left.png");
            this.imageList.Images.SetKeyName(3, "right.png");
            this.imageList.Images.SetKeyName(4, "previous.png");
            this.imageList.Images.SetKeyName(5, "Next.png");
            // 
            // _panel3D
            // 
            resources.ApplyResources(this._panel3D, "_panel3D");
            this._panel3D.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel3D.Name = "_panel3D";
            this._panel3D.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GraphDisplay_MouseMove);
            this._panel3D.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.GraphDisplay_MouseDoubleClick);
            this._panel3D.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GraphDisplay_MouseDown);
            this._panel3D.Resize += new System.EventHandler(this.panel3D_Resize);
            this._panel3D.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GraphDisplay_MouseUp);
            // 
            // GraphDisplay
            // 
            this.Controls.Add(this.scaleOneToOneCtrl);
            this.Controls.Add(this.scaleYDownCtrl);
            this.Controls.Add(this.scaleYUpCtrl);
            this.Controls.Add(this.scaleXDownCtrl);
            this.Controls.Add(this.scaleXUpCtrl);
            this.Controls.Add(this._panel3D);
            this.Name = "GraphDisplay";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.GraphDisplay_Load);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.GraphDisplay_MouseWheel);
            this.MouseLeave += new System.EventHandler(this.GraphDisplay_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GraphAxis_MouseMove);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.GraphAxis_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GraphAxis_MouseDown);
            this.MouseHover += new System.EventHandler(this.GraphDisplay_MouseHover);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GraphAxis_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.scaleXUpCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleXDownCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleYDownCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleYUpCtrl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scaleOneToOneCtrl)).EndInit();
            this._panel3D.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #region Form event handlers
        private void GraphDisplay_Load(object sender, EventArgs e)
        {
            // Select gives the control focus; WinForms delivers MouseWheel to the focused control,
            // so GraphDisplay_MouseWheel depends on this.
            Show();
            Select();
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            // A visibility change also updates _pause through InvalidateDisplay before the redraw.
            InvalidateDisplay(true, true);
            base.OnVisibleChanged(e);
        }
        protected override void OnResize(EventArgs eventargs)
        {
            // Redraws the panel and schedules an axis repaint; the swap chain itself is rebuilt
            // when the inner panel raises its own Resize.
            InvalidateDisplay(true, true);
            base.OnResize(eventargs);
        }
        #endregion
        /// <summary>
        /// Sets the displayed cursor
        /// </summary>
        public void SetCursor(Cursor cursor)
        {
            _panel3D.Cursor = cursor;
        }

		protected virtual void Axis_UserProperties_SetValue(object sender, PropertySpecEventArgs e)
		{
			// Any axis property change invalidates the 3D axis graph's geometry when 3D data is
			// present, then schedules a 2D axis repaint.
			if (Is3DDataPresent())
				Get3DAxis().Changed = true;
			InvalidateDisplay(false, true);
		}

        protected virtual void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
        {
            // A null result means the name is not handled here, and the bag's current value is
            // left unchanged.
            object propValue = GetProperty(e.Property.Name);
            if (propValue != null)
                e.Value = propValue;
        }
        protected virtual void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
        {
            SetProperty(e.Property.Name, e.Value);
        }
        /// <summary>
        /// Dispatches by display name to the typed property setters and returns false for unknown
        /// names, so an override can call this and handle the rest. Values are unboxed with direct
        /// casts, so a boxed value of another type, such as an int for Origin X, throws
        /// InvalidCastException.
        /// </summary>
        public virtual bool SetProperty(string strProperty, object propValue)
        {
            bool bFound = true;
            switch (strProperty)
            {
                case "Title":
                    this.Title = (string)propValue;
                    break;
                case "Axis Background":
                    this.BackColor = (Color)propValue;
                    break;
                case "Graph Background":
                    this.BackColorGraph = (Color)propValue;
                    break;
                case "Border Top":
                    this.BorderTop = (int)propValue;
                    break;
                case "Border Left":
                    this.BorderLeft = (int)propValue;
                    break;
                case "Border Bottom":
                    this.BorderBottom = (int)propValue;
                    break;
                case "Border Right":
                    this.BorderRight = (int)propValue;
                    break;
                case "Scale Mode":
                    this.ScaleMode = (GraphScaleMode)propValue;
                    break;
                case "Origin X":
                    this.MinXVisible = (double)propValue;
                    break;
                case "Origin Y":
                    this.MinYVisible = (double)propValue;
                    break;
                case "Pan Min X":
                    this.MinXPan = (double)propValue;
                    break;
                case "Pan Min Y":
                    this.MinYPan = (double)propValue;
                    break;
                case "Pan Max X":
                    this.MaxXPan = (double)propValue;
                    break;
                case "Pan Max Y":
                    this.MaxYPan = (double)propValue;
                    break;
                case "Fixed Scale X":
                    this.FixedScaleX = (bool)propValue;
                    break;
                case "Fixed Scale Y":
                    this.FixedScaleY = (bool)propValue;
                    break;
                case "Offset X":
                    this.OffsetX = (float)propValue;
                    break;
                case "Offset Y":
                    this.OffsetY = (float)propValue;
                    break;
                case "Offset Z":
                    this.OffsetZ = (float)propValue;
                    break;
                default:
                    bFound = false;
                    break;
            }
            return bFound;
        }
        /// <summary>
        /// Mirrors SetProperty name for name and returns null for unknown names. The Pan entries
        /// are handled by name here even though the constructor adds no bag entries for them.
        /// </summary>
        public virtual object GetProperty(string strProperty)
        {
            object propValue;
            switch (strProperty)
            {
                case "Title":
                    propValue = this.Title;
                    break;
                case "Axis Background":
                    propValue = this.BackColor;
                    break;
                case "Graph Background":
                    propValue = this.BackColorGraph;
                    break;
                case "Border Top":
                    propValue = this.BorderTop;
                    break;
                case "Border Left":
                    propValue = this.BorderLeft;
                    break;
                case "Border Bottom":
                    propValue = this.BorderBottom;
                    break;
                case "Border Right":
                    propValue = this.BorderRight;
                    break;
                case "Scale Mode":
                    propValue = this.ScaleMode;
                    break;
                case "Origin X":
                    propValue = this.MinXVisible;
                    break;
                case "Origin Y":
                    propValue = this.MinYVisible;
                    break;
                case "Pan Min X":
                    propValue = this.MinXPan;
                    break;
                case "Pan Min Y":
                    propValue = this.MinYPan;
                    break;
                case "Pan Max X":
                    propValue = this.MaxXPan;
                    break;
                case "Pan Max Y":
                    propValue = this.MaxYPan;
                    break;
                case "Fixed Scale X":
                    propValue = this.FixedScaleX;
                    break;
                case "Fixed Scale Y":
                    propValue = this.FixedScaleY;
                    break;
                case "Offset X":
                    propValue = this.OffsetX;
                    break;
                case "Offset Y":
                    propValue = this.OffsetY;
                    break;
                case "Offset Z":
                    propValue = this.OffsetZ;
                    break;
                default:
                    propValue = null;
                    break;
            }
            return propValue;
        }
        void camera_On2D3DChanged(object sender, EventArgs e)
        {
            if (_camera.Is3D)
            {
                // On entering 3D, the 2D borders and panel bounds are saved, the panel grows to
                // fill the whole control, and the view is panned by the left border and the
                // negated bottom border in pixels, the space the panel gained on those sides.
                _lastPanelPanX = BorderLeft;
                _lastPanelPanY = BorderBottom;
                _lastPanel3DRect = new Rectangle(_panel3D.Left, _panel3D.Top, _panel3D.Width, _panel3D.Height);
                // Make size of control
                _panel3D.Left = 0;
                _panel3D.Top = 0;
                _panel3D.Width = Width;
                _panel3D.Height = Height;
                Pan(_lastPanelPanX, -_lastPanelPanY);

                // The 3D axis graph is added only when none exists, so repeated switches do not
                // stack axis graphs.
                if (Get3DAxis() == null)
                    Show3DAxis(true);
                Invalidate(false);
            }
            else
            {
                // Restores the saved 2D layout and removes every 3D axis graph.
                _panel3D.Left = _lastPanel3DRect.Left;
                _panel3D.Top = _lastPanel3DRect.Top;
                _panel3D.Width = _lastPanel3DRect.Width;
                _panel3D.Height = _lastPanel3DRect.Height;
                Show3DAxis(false);
                Invalidate(false);
            }
        }

		public void Show3DAxis(bool show)
		{
			// When shown, a GraphAxis spanning the combined data bounds is added, with its offsets
			// copied from the first graph. Valid bounds imply at least one graph exists; without
			// valid bounds nothing is added.
			if (show)
			{
				GraphAxis graph = new GraphAxis();
				double dataMinX, dataMinY, dataMinZ, dataMaxX, dataMaxY, dataMaxZ;
				if (ComputeDataBounds(out dataMinX, out dataMinY, out dataMinZ, out dataMaxX, out dataMaxY, out dataMaxZ))
				{
					graph.OffsetX = _graphs[0].OffsetX;
					graph.OffsetY = _graphs[0].OffsetY;
					graph.OffsetZ = _graphs[0].OffsetZ;
					graph.MinX = (float)dataMinX;
					graph.MinY = (float)dataMinY;
					graph.MinZ = (float)dataMinZ;
					graph.MaxX = (float)dataMaxX;
					graph.MaxY = (float)dataMaxY;
					graph.MaxZ = (float)dataMaxZ;
					this.Graphs.Add(graph);
				}
			}
			else
			{
				for (int iGraph = _graphs.Count - 1; iGraph >= 0; iGraph--)
				{
					// Exact type comparison, so only plain GraphAxis instances are removed,
					// walking backwards so RemoveAt does not skip entries.
					if (_graphs[iGraph].GetType() == typeof(GraphAxis))
					{
						if (_graphs[iGraph] is IDisposable)
							((IDisposable)_graphs[iGraph]).Dispose();
						_graphs.RemoveAt(iGraph);
					}
				}
			}
		}

		public void Update3DAxis()
		{
			// Marking it changed makes the next Render call its Update before drawing.
			GraphAxis axis = Get3DAxis();
			if (axis != null)
				axis.Changed = true;
		}

		public GraphAxis Get3DAxis()
		{
			// Returns the last GraphAxis in the collection by exact type, or null when none
			// exists.
			for (int iGraph = _graphs.Count - 1; iGraph >= 0; iGraph--)
			{
				if (_graphs[iGraph].GetType() == typeof(GraphAxis))
				{
					return _graphs[iGraph] as GraphAxis;
				}
			}
			return null;
		}

		public static Galrono.Graph.PointData.Points CacheCreatePointForTable(DataTable dataTable)
		{
			// Passes a null table store to the full overload.
			return CacheCreatePointForTable(dataTable, null);
		}

        /// <summary>
        /// Create a Points object using table rows as points, data will be cached when referenced
        /// </summary>
		public static Galrono.Graph.PointData.Points CacheCreatePointForTable(DataTable dataTable, Galrono.Graph.PointData.ITableStore table)
		{
			// One RowPointData per row, keyed by its row index, in the Points collection sized to
			// the row count and tied to the shared viewport.
			int rowCount = dataTable.Rows.Count;
			Galrono.Graph.PointData.Points points = new Galrono.Graph.PointData.Points(DeviceManager.Instance.Viewport, dataTable.TableName, rowCount);
			for (int i = 0; i < rowCount; i++)
				points.Add(new Galrono.Graph.PointData.RowPointData(i, dataTable.Rows[i], table));
			return points;
		}

        /// <summary>
        /// Create a Points object using table rows as points, data will be cached when referenced
        /// </summary>
        public static Galrono.Graph.PointData.Points CacheCreateDirectDBPointForTable(Galrono.Graph.PointData.ICachedTableStore table, string keyColumn)
        {
            // Builds one DirectDBPointData per row, keyed by the value in the key column, marks
            // that column for caching, and registers the filled collection with the bin for the
            // table.
            int rowCount = table.RowCount;
            Galrono.Graph.PointData.Points points = new Galrono.Graph.PointData.Points(DeviceManager.Instance.Viewport, table.Name, rowCount);

            Galrono.Graph.PointData.BinData pointBin = Galrono.Graph.PointData.BinManager.GetBin(table);

            int iKeyColumn = table.Columns.IndexOf(keyColumn);
            table.Cache.SetColumnCacheWanted(iKeyColumn);
            foreach (Galrono.Graph.PointData.IRowStore row in table.Rows)
                points.Add(new Galrono.Graph.PointData.DirectDBPointData((int)row[iKeyColumn], table, pointBin));
            pointBin.Add(points);

            return points;
        }

		/// <summary>
		/// Caches fields referenced by the Points object
		/// </summary>
		public static bool CacheInitColumns(Galrono.Graph.PointData.ITableStore dataTable, Galrono.Graph.PointData.Points cachePoints, params short[] nFieldArray)
		{
			// An empty point set counts as success. For each non-negative field, the first point
			// decides whether initialisation is needed; if so every point initialises that field,
			// and the first failure returns false, leaving the remaining points and fields
			// uninitialised.
			if (cachePoints.Count < 1)
				return true;

			// If the column is not already cached, then cache for all points
			foreach (short n in nFieldArray)
			{
				if (n >= 0 && cachePoints[0].NeedInit(n))
				{
					for (int iRow = 0; iRow < cachePoints.Count; iRow++)
					{
						if (!cachePoints[iRow].InitRowField(n))
							return false;
					}
				}
			}
			return true;
		}

		public void UpdateGraphs()
		{
            // Renders synchronously only when a device exists, the control is visible, no update
            // is already running and no render error is being handled; a call skipped here is not
            // queued for later.
            if (_deviceManager != null && _deviceManager.Device != null && this.Visible && !_updatingGraphs && !_exception)
            {
				_updatingGraphs = true;
                RenderView(this, new RenderSingleViewEventArgs(this));
				_updatingGraphs = false;
			}
		}

		public void ResetBounds(bool preserveView)
		{
			double xRangeStart;
			double yRangeStart;
			double zRangeStart;
			double xRangeEnd;
			double yRangeEnd;
			double zRangeEnd;

			// Without valid bounds the method returns before raising OnResetBounds.
			if (!ComputeDataBounds(out xRangeStart, out yRangeStart, out zRangeStart, out xRangeEnd, out yRangeEnd, out zRangeEnd))
				return;

			// Exact comparison against the stored range; identical bounds skip the reframing and
			// go straight to raising OnResetBounds.
			if (xRangeStart != _xRangeStart || yRangeStart != _yRangeStart || zRangeStart != _zRangeStart
				|| xRangeEnd != _xRangeEnd || yRangeEnd != _yRangeEnd || zRangeEnd != _zRangeEnd)
			{
				float newXWidth = (float)(xRangeEnd - xRangeStart);
				float newYWidth = (float)(yRangeEnd - yRangeStart);
                float newZWidth = (float)(zRangeEnd - zRangeStart);
                float oldXWidth = (float)(_xRangeEnd - _xRangeStart);
                float oldYWidth = (float)(_yRangeEnd - _yRangeStart);
                float oldZWidth = (float)(_zRangeEnd - _zRangeStart);
				_xRangeStart = xRangeStart;
				_yRangeStart = yRangeStart;
                _zRangeStart = zRangeStart;
                _xRangeEnd = xRangeEnd;
				_yRangeEnd = yRangeEnd;
                _zRangeEnd = zRangeEnd;

                // Limit near and far values
                float farvalue = Utility.Length(new Vector3(newXWidth, newYWidth, newZWidth));
                if (farvalue < 1.0)
                    farvalue = 1;
                _camera.NearPlane = -farvalue * 2;
                _camera.FarPlane = farvalue * 2;

                // Keeps each 3D axis graph spanning the new data range.
                if (Is3DDataPresent())
				{
					for (int i = 0; i < _graphs.Count; i++)
					{
						GraphAxis graph = _graphs[i] as GraphAxis;
						if (graph != null)
						{
							graph.MinX = (float)xRangeStart;
							graph.MinY = (float)yRangeStart;
							graph.MinZ = (float)zRangeStart;
							graph.MaxX = (float)xRangeEnd;
							graph.MaxY = (float)yRangeEnd;
							graph.MaxZ = (float)zRangeEnd;
						}
					}
				}
				if (!preserveView)
				{
					// The camera is reframed only when a width changes; data that merely shifts by
					// the same width keeps the current view.
					if (newXWidth != oldXWidth || newYWidth != oldYWidth || newZWidth != oldZWidth)
					{
						float centerX = (float)(xRangeStart + newXWidth / 2.0);
						float centerY = (float)(yRangeStart + newYWidth / 2.0);
						float centerZ = (float)(zRangeStart + newZWidth / 2.0);
						// The margin on each side is a tenth of the span, capped at 1: a width of
						// 5 shows 6, a width of 100 shows 102.
						float incX = Math.Min(newXWidth / 10.0f, 1.0f);
						float incY = Math.Min(newYWidth / 10.0f, 1.0f);
						if (_scaleMode == GraphScaleMode.FitToWindow)
							_camera.ZoomCamera((float)centerX, (float)centerY, centerZ, (float)newXWidth + incX * 2, (float)newYWidth + incY * 2, -farvalue * 2, farvalue * 2);
						else
						{
							float viewAspectRatio;
							// Fits the data with the panel's shape. On a 400x200 panel in OneToOne
							// the ratio is 0.5: data 100 by 10 gives 10/0.5 = 20 < 100, so the
							// else branch shows 100 by 50; data 10 by 100 gives 200 >= 10, so 200
							// by 100 is shown.
							if (_scaleMode == GraphScaleMode.FixedAspect)
								viewAspectRatio = (float)_panel3D.Height / (float)_panel3D.Width / _fixedAspectRatio;
							else
								viewAspectRatio = (float)_panel3D.Height / (float)_panel3D.Width;
							if (newYWidth / viewAspectRatio >= newXWidth)
							{
								// The clip depth is raised to at least the shown width so the near
								// and far planes cover the framed area.
								if (farvalue < (newYWidth / viewAspectRatio))
									farvalue = (newYWidth / viewAspectRatio);
								_camera.ZoomCamera((float)centerX, (float)centerY, centerZ, (float)(newYWidth / viewAspectRatio), (float)newYWidth, -farvalue * 2, farvalue * 2);
							}
							else
							{
								float viewAspectRatio2;
								if (_scaleMode == GraphScaleMode.FixedAspect)
									viewAspectRatio2 = (float)_panel3D.Width / (float)_panel3D.Height * _fixedAspectRatio;
								else
									viewAspectRatio2 = (float)_panel3D.Width / (float)_panel3D.Height;
								if (farvalue < (newXWidth / viewAspectRatio2))
									farvalue = (newXWidth / viewAspectRatio2);
								_camera.ZoomCamera((float)centerX, (float)centerY, centerZ, (float)newXWidth, (float)(newXWidth / viewAspectRatio2), -farvalue * 2, farvalue * 2);
							}
						}
						// With 3D data the reframed camera also starts turned 5 degrees in each
						// rotation direction.
						if (Is3DDataPresent())
							_camera.RotateRelative(5.0f, -5.0f);
					}
				}
			}
			// Inform observer of change
			if (OnResetBounds != null)
				OnResetBounds(this, new EventArgs());
		}

		/// <summary>
		/// Sets the initial data range to display
		/// </summary>
		public void SetupBounds()
		{
			// Stores the data bounds straight into the range fields and sizes the camera's data
			// view to exactly the data extent, with no margin and no aspect fitting, then sets the
			// pan limits to the data range.
			if (!ComputeDataBounds(out _xRangeStart, out _yRangeStart, out _zRangeStart, out _xRangeEnd, out _yRangeEnd, out _zRangeEnd))
				return;

			float xWidth = (float)(_xRangeEnd - _xRangeStart);
			float yWidth = (float)(_yRangeEnd - _yRangeStart);
            float zWidth = (float)(_zRangeEnd - _zRangeStart);
            float farvalue = Utility.Length(new Vector3(xWidth, yWidth, zWidth));
            if (farvalue < 1.0)
                farvalue = 1;
            _camera.NearPlane = -farvalue * 2;
            _camera.FarPlane = farvalue * 2;
            _camera.DataViewWidth = xWidth;
            _camera.DataViewHeight = yWidth;

			_minXPan = _xRangeStart;
			_minYPan = _yRangeStart;
			_maxXPan = _xRangeEnd;
			_maxYPan = _yRangeEnd;
            _camera.ProcessChanges();
        }

        public void ResetCamera()
        {
            // Same as SetCameraToExtent.
            SetCameraToExtent();
        }

		public void SetCameraToExtent()
		{
			// Frames the whole data range and sets the pan limits to it. Unlike ResetBounds, no
			// margin is added to a non-zero span.
			if (!ComputeDataBounds(out _xRangeStart, out _yRangeStart, out _zRangeStart, out _xRangeEnd, out _yRangeEnd, out _zRangeEnd))
				return;
			float xWidth = (float)(_xRangeEnd - _xRangeStart);
			float yWidth = (float)(_yRangeEnd - _yRangeStart);
			float zWidth = (float)(_zRangeEnd - _zRangeStart);
			float centerX = (float)(_xRangeStart + xWidth / 2.0);
			float centerY = (float)(_yRangeStart + yWidth / 2.0);
			float centerZ = (float)(_zRangeStart + zWidth / 2.0);
			float incX = 0, incY = 0;

			// A zero span gets 1 unit on each side: all points at x = 5 give a view 2 wide centred
			// on 5, avoiding a zero-width projection.
			if (xWidth == 0)
				incX = 1;
			if (yWidth == 0)
				incY = 1;
			float farvalue = Utility.Length(new Vector3(xWidth, yWidth, zWidth));
			if (farvalue < 1.0)
				farvalue = 1;
			// Identical fitting to ResetBounds: FitToWindow stretches both axes, the other modes
			// fit the larger relative span and derive the other from the panel's aspect, with
			// FixedAspect applying _fixedAspectRatio.
			if (_scaleMode == GraphScaleMode.FitToWindow)
				_camera.ZoomCamera((float)centerX, (float)centerY, centerZ, (float)xWidth + incX * 2, (float)yWidth + incY * 2, -farvalue * 2, farvalue * 2);
			else
			{
				float viewAspectRatio;
				if (_scaleMode == GraphScaleMode.FixedAspect)
					viewAspectRatio = (float)_panel3D.Height / (float)_panel3D.Width / _fixedAspectRatio;
				else
					viewAspectRatio = (float)_panel3D.Height / (float)_panel3D.Width;
				if (yWidth / viewAspectRatio >= xWidth)
				{
					if (farvalue < (yWidth / viewAspectRatio))
						farvalue = (yWidth / viewAspectRatio);
					_camera.ZoomCamera((float)centerX, (float)centerY, centerZ, (float)(yWidth / viewAspectRatio), (float)yWidth, -farvalue * 2, farvalue * 2);
				}
				else
				{
					float viewAspectRatio2;
					if (_scaleMode == GraphScaleMode.FixedAspect)
						viewAspectRatio2 = (float)_panel3D.Width / (float)_panel3D.Height * _fixedAspectRatio;
					else
						viewAspectRatio2 = (float)_panel3D.Width / (float)_panel3D.Height;
					if (farvalue < (xWidth / viewAspectRatio2))
						farvalue = (xWidth / viewAspectRatio2);
					_camera.ZoomCamera((float)centerX, (float)centerY, centerZ, (float)xWidth, (float)(xWidth / viewAspectRatio2), -farvalue * 2, farvalue * 2);
				}
			}
			if (Is3DDataPresent())
				_camera.RotateRelative(5.0f, -5.0f);
			_minXPan = _xRangeStart;
			_minYPan = _yRangeStart;
			_maxXPan = _xRangeEnd;
			_maxYPan = _yRangeEnd;

			InvalidateDisplay(true, true);
		}

        private void ConstrainPan()
        {
            // Pan calls back into this method, so the nested call returns at once.
            if (_inConstrainPan)
                return;
            _inConstrainPan = true;
            // Pan limits apply to 2D only; a 3D camera moves freely.
            if (!_camera.Is3D)
            {
                float worldX;
                float worldY;
                float worldZ;
                float dx;
                float dy;
                bool panNeeded;
                
                if (!double.IsNaN(_minXPan) || !double.IsNaN(_minYPan))
                {
                    panNeeded = false;
                    // Unprojects the top-right panel corner; a value below a minimum limit slides
                    // the view back by the difference. With a minimum X of 0 and that corner at
                    // -3, dx is 3. A NaN limit never compares true, so that direction stays
                    // unconstrained.
                    PointToLocation(this.GraphArea.Width, 0, out worldX, out worldY, out worldZ);
                    if (worldX < _minXPan)
                    {
                        dx = (float)_minXPan - worldX;
                        panNeeded = true;
                    }
                    else
                        dx = 0.0f;
                    if (worldY < _minYPan)
                    {
                        dy = (float)_minYPan - worldY;
                        panNeeded = true;
                    }
                    else
                        dy = 0.0f;
                    if (panNeeded)
                        Pan(-dx, dy);
                }
                if (!double.IsNaN(_maxXPan) || !double.IsNaN(_maxYPan))
                {
                    panNeeded = false;
                    // Unprojects the bottom-left corner and slides back by any amount past a
                    // maximum limit, so the view cannot move wholly beyond the data.
                    PointToLocation(0, this.GraphArea.Height, out worldX, out worldY, out worldZ);
                    if (worldX > _maxXPan)
                    {
                        dx = worldX - (float)_maxXPan;
                        panNeeded = true;
                    }
                    else
                        dx = 0.0f;
                    if (worldY > _maxYPan)
                    {
                        dy = worldY - (float)_maxYPan;
                        panNeeded = true;
                    }
                    else
                        dy = 0.0f;
                    if (panNeeded)
                        Pan(dx, -dy);
                }
            }
            _inConstrainPan = false;
        }

        public virtual bool ComputeDataBounds(out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ)
        {
			// Combines the bounds of every graph that reports them. Each component ignores
			// infinite and NaN values separately: graphs spanning x 0 to 10 and 5 to 20 give 0 to
			// 20. The result is true when any graph reported bounds, even if every value was
			// skipped and the sentinels remain.
			double xMin, yMin, zMin, xMax, yMax, zMax;
			bool bBoundsValid = false;

			// The out values are assigned before the early return, so callers always receive
			// MaxValue and MinValue sentinels on failure.
			dMinX = double.MaxValue;
            dMinY = double.MaxValue;
            dMinZ = double.MaxValue;
            dMaxX = double.MinValue;
			dMaxY = double.MinValue;
            dMaxZ = double.MinValue;
            if (_computingBounds || _graphs == null)
                return false;
            _computingBounds = true;
            for (int iGraph = 0; iGraph < _graphs.Count; iGraph++)
            {
                if (_graphs[iGraph].DataBounds(out xMin, out yMin, out zMin, out xMax, out yMax, out zMax))
                {
                    bBoundsValid = true;
                    if (xMin < dMinX)
                    {
                        if (!double.IsInfinity(xMin) && !double.IsNaN(xMin))
                            dMinX = xMin;
                    }
                    if (xMax > dMaxX)
                    {
                        if (!double.IsInfinity(xMax) && !double.IsNaN(xMax))
                            dMaxX = xMax;
                    }
                    if (yMin < dMinY)
                    {
                        if (!double.IsInfinity(yMin) && !double.IsNaN(yMin))
                        dMinY = yMin;
                    }
                    if (yMax > dMaxY)
                    {
                        if (!double.IsInfinity(yMax) && !double.IsNaN(yMax))
                            dMaxY = yMax;
                    }
                    if (zMin < dMinZ)
                    {
                        if (!double.IsInfinity(zMin) && !double.IsNaN(zMin))
                            dMinZ = zMin;
                    }
                    if (zMax > dMaxZ)
                    {
                        if (!double.IsInfinity(zMax) && !double.IsNaN(zMax))
                            dMaxZ = zMax;
                    }
                }
            }
            _computingBounds = false;
            return bBoundsValid;
        }
		protected override void OnPaint(PaintEventArgs e)
		{
            // Both branches render the axes; only at run time is the selection outline drawn,
            // shrunk by one pixel so its right and bottom edges fall inside the client area.
            if (this.DesignMode)
            {
                // Render the axis since a paint event occurred and we either aren't disposed or are disposing
                using (Graphics gPanel = _panel3D.CreateGraphics())
                    RenderAxis(e.Graphics, gPanel);
            }
            else
            {
                // Render the axis since a paint event occurred and we either aren't disposed or are disposing
                using (Graphics gPanel = _panel3D.CreateGraphics())
                    RenderAxis(e.Graphics, gPanel);
                if (_selected)
                {
                    Rectangle rect = this.ClientRectangle;
                    rect.Width -= 1;
                    rect.Height -= 1;
                    e.Graphics.DrawRectangle(_selectedPen, rect);
                }
            }
        }
        private void OnGraphChangedHandler(object obj, EventArgs args)
        {
			// Every data change recomputes the bounds, then reframes unless the view is to be
			// preserved.
			ResetBounds(_preserveViewWhenDataChanges);
            // The title is taken from the first graph's name only while the title is empty, so a
            // title once set is never overwritten here.
            if (_title.Length == 0 && _graphs.Count > 0 && _graphs[0].Name.Length > 0)
                _title = _graphs[0].Name;
            InvalidateDisplay(true, false);
        }
        public void UpdateAxis()
        {
	        // 3D data draws its axes through the GraphAxis graph, so the 2D axes are skipped.
	        if (_exception || Is3DDataPresent())
	            return;

			// If window is not visible and updated, the graphics object will not be visible and calculations get kinda screwed up
            using (Graphics gGraph = this.CreateGraphics())
            {
	            // An empty visible clip means the control is not on screen, and axis sizes
	            // measured now would be wrong.
	            if (gGraph.IsVisibleClipEmpty)
		            return;

	            using (Graphics gPanel = _panel3D.CreateGraphics())
	            {
		            RenderAxis(gGraph, gPanel);
	            }
            }
        }
        public void InvalidateDisplayLater()
        {
            // Leaves a running timer alone, so repeated calls still produce one repaint when it
            // fires.
            if (!_axisUpdateTimer.Enabled)
                _axisUpdateTimer.Enabled = true;
        }
        public void InvalidateDisplay(bool threed, bool axis)
        {
            // _pause is updated only when the control sits on a form.
            if (ParentForm != null)
                _pause = ParentForm.WindowState == FormWindowState.Minimized || !Visible;
			// The panel repaint happens now; the axis repaint is deferred to the one-shot timer,
			// which coalesces bursts such as dragging.
			if (threed)
				_panel3D.Invalidate(false);
            if (axis && !_axisUpdateTimer.Enabled)
                _axisUpdateTimer.Enabled = true;
        }
        void axisUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
			// Runs on the UI thread through SynchronizingObject; invalidating the outer control
			// leads to OnPaint and RenderAxis, and the panel invalidate redraws the plot.
			Invalidate(false);
            _panel3D.Invalidate(false);
        }

        /// <summary>
        /// Convert a change in pixels to a change in world coordinates.  This may be used to measure
        /// the distance between two points on a line.
        /// </summary>
        public void PixelDistToWorldDist(int nX, int nY, out float dX, out float dY, out float dZ)
        {
            // Measures how far a 100-pixel step moves in world space and scales linearly: if 100
            // pixels span 2.5 world units, nX = 40 gives dX = 1.0. Spans are absolute values, so
            // the sign follows nX and nY, and each pixel direction can contribute to all three
            // world axes once the camera is rotated.
            dX = 0;
            dY = 0;
            dZ = 0;
            float worldX1, worldY1, worldZ1, worldX2, worldY2, worldZ2;
            float width, height, depth;
            if (nX != 0)
            {
                PointToLocation(0, 0, out worldX1, out worldY1, out worldZ1);
                PointToLocation(100, 0, out worldX2, out worldY2, out worldZ2);

                width = Math.Max(worldX2, worldX1) - Math.Min(worldX2, worldX1);
                height = Math.Max(worldY2, worldY1) - Math.Min(worldY2, worldY1);
                depth = Math.Max(worldZ2, worldZ1) - Math.Min(worldZ2, worldZ1);
                if (width > 0)
                    dX += width * (float)nX / 100;
                if (height > 0)
                    dY += height * (float)nX / 100;
                if (depth > 0)
                    dZ += depth * (float)nX / 100;
            }
            if (nY != 0)
            {
                PointToLocation(0, 0, out worldX1, out worldY1, out worldZ1);
                PointToLocation(0, 100, out worldX2, out worldY2, out worldZ2);

                width = Math.Max(worldX2, worldX1) - Math.Min(worldX2, worldX1);
                height = Math.Max(worldY2, worldY1) - Math.Min(worldY2, worldY1);
                depth = Math.Max(worldZ2, worldZ1) - Math.Min(worldZ2, worldZ1);
                if (width > 0)
                    dX += width * (float)nY / 100;
                if (height > 0)
                    dY += height * (float)nY / 100;
                if (depth > 0)
                    dZ += depth * (float)nY / 100;
            }
        }

        public bool PointToLocation(int nX, int nY, out float dX, out float dY, out float dZ, bool addFalseOrigin)
        {
            Vector3 world = PointToLocation(nX, nY);
            dX = world.X;
            dY = world.Y;
            dZ = world.Z;
            // Only X is checked for NaN; a failed unprojection yields NaN there and returns false
            // before the offsets are added.
            if (double.IsNaN(dX))
                return false;
            // Adding the offsets gives coordinates that match the axis labels, which RenderAxis
            // shifts by the same amounts.
            if (addFalseOrigin)
            {
                dX += _offsetX;
                dY += _offsetY;
                dZ += _offsetZ;
            }
            return true;
        }
        public bool PointToLocation(int nX, int nY, out float dX, out float dY, out float dZ)
        {
            // Returns raw camera coordinates without the display offsets.
            return PointToLocation(nX, nY, out dX, out dY, out dZ, false);
        }
        private Vector3 PointToLocation(int nX, int nY)
        {
            // Uses screen depth 0, which Unproject maps against the viewport's MinZ to MaxZ range.
            return (PointToLocation(nX, nY, 0.0f));
        }
        private Vector3 PointToLocation(int nX, int nY, float fZ)
        {
            Direct3D.Device device = DeviceManager.Instance.Device;
            Vector3 world;
            Vector3 screen = new Vector3(nX, nY, 0.0f);
            Direct3D.Viewport vp = _camera.Viewport;
            SlimDX.Matrix Projection = this.WorldViewProjection;
            // Unprojects through the camera viewport and the current world-view-projection matrix.
            screen.Z = fZ;
            world = Vector3.Unproject(screen, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, Projection);
            return world;
        }

        public System.Drawing.SizeF PixelToWorld(int numX, int numY)
        {
            float worldX1, worldY1, worldZ1;
            // Takes the world delta between pixel (0,0) and (numX, -numY). Negating numY makes a
            // positive count point up the screen, matching world Y growing upwards in the usual 2D
            // view.
            PointToLocation(0, 0, out worldX1, out worldY1, out worldZ1);
            float worldX, worldY, worldZ;
            PointToLocation(numX, -numY, out worldX, out worldY, out worldZ);
            return new System.Drawing.SizeF(worldX - worldX1, worldY - worldY1);
        }

        public System.Drawing.RectangleF PointToLocation(System.Drawing.RectangleF rect, bool bAllowNegWidthHeight)
        {
            float left, top, front;

            PointToLocation((int)rect.Left, (int)rect.Top, out left, out top, out front);
            float right, bottom, back;

            PointToLocation((int)rect.Right, (int)rect.Bottom, out right, out bottom, out back);
            // The screen top usually maps to the larger world Y, so without swapping the height
            // comes out negative; the swap makes both width and height non-negative.
            if (!bAllowNegWidthHeight)
            {
                float dTemp;
                if (right < left)
                {
                    dTemp = left;
                    left = right;
                    right = dTemp;
                }
                if (bottom < top)
                {
                    dTemp = top;
                    top = bottom;
                    bottom = dTemp;
                }
            }
            return new RectangleF((float)left, (float)top, (float)(right-left), (float)(bottom-top)); 
        }
        public void PointToLocation(System.Drawing.RectangleF rect, out float worldXMin, out float worldYMin, 
            out float worldZMin, out float worldXMax, out float worldYMax, out float worldZMax)
        {
            // Convert the corners to world coordinates
            PointToLocation((int)rect.Left, (int)rect.Top, out worldXMin, out worldYMin, out worldZMin);
            PointToLocation((int)rect.Right, (int)rect.Bottom, out worldXMax, out worldYMax, out worldZMax);
            float dTemp;
            if (worldXMax < worldXMin)
            {
                dTemp = worldXMin;
                worldXMin = worldXMax;
                worldXMax = dTemp;
            }
            if (worldYMax < worldYMin)
            {
                dTemp = worldYMin;
                worldYMin = worldYMax;
                worldYMax = dTemp;
            }
        } 
        public bool LocationToPoint(double dX, double dY, double dZ, out int nX, out int nY)
        {
            Direct3D.Viewport vp = this.Camera.Viewport;
            Vector3 vec = new Vector3();
            SlimDX.Matrix Projection = this.WorldViewProjection;
            vec.X = (float)dX;
            vec.Y = (float)dY;
            vec.Z = (float)dZ;
            vec = Vector3.Project(vec, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, Projection);
            // Rounds up, so 12.2 becomes 13. True only when the result falls inside this control's
            // client rectangle.
            nX = (int)Math.Ceiling(vec.X);
            nY = (int)Math.Ceiling(vec.Y);
            if (this.ClientRectangle.Contains(nX, nY))
                return true;
            return false;
        }
        /// <summary>
        /// Calculates the range that will be displayed, using screen real estate
        /// </summary>
        private bool DisplayExtents(
            out float xMin, out float yMin, out float zMin, out float xMax, out float yMax, out float zMax)
        {
			// The returned value reflects only the bottom-right conversion, since the second call
			// overwrites the first result.
			bool bSuccess = PointToLocation(0, 0, out xMin, out yMin, out zMin);
			bSuccess = PointToLocation(this.GraphArea.Width, this.GraphArea.Height, out xMax, out yMax, out zMax);
            return bSuccess;
        }
        public void ViewToClip(int nX, int nY, out float clipX, out float clipY)
        {
            int halfWidth, halfHeight;
            Direct3D.Viewport vp = _camera.Viewport;
            // Maps pixels to the -1 to 1 clip range with Y flipped: on a 400x200 viewport, x = 300
            // gives 0.5 and y = 0 gives 1. The half sizes use integer division.
            halfWidth = vp.Width / 2;
            halfHeight = _camera.Viewport.Height / 2;

            clipX = (float)((nX - halfWidth) / (float)halfWidth);
            clipY = -(float)((nY - halfHeight) / (float)halfHeight);
        }
        private void NormaliseScreenCoords(float screenX, float screenY, out float normalisedScreenX,
            out float normalisedScreenY, Direct3D.Viewport vp)
        {
            // On a 400x200 viewport x = 0 maps to (1 - 0) * 2 = 2 and x = 400 to -2, while y = 0
            // maps to -1 and y = 200 to 1.
            float aspectRatio = (float)vp.Width / (float)vp.Height;
            normalisedScreenX = screenX / ((float)vp.Width / 2f);
            normalisedScreenY = screenY / ((float)vp.Height / 2f);

            normalisedScreenX = (1 - normalisedScreenX) * aspectRatio;
            normalisedScreenY = normalisedScreenY - 1;
        }
        /// <summary>
        /// Clear current selections
        /// </summary>
        public void SelectClear()
        {
            // Non-selectable graphs keep their selections.
            for (int i = 0; i < _graphs.Count; i++)
            {
                if (_graphs[i].Selectable)
                    _graphs[i].SelectClear();
            }
        }
        /// <summary>
        /// Select all points
        /// </summary>
        public void SelectAll()
        {
            // Only selectable graphs are affected.
            for (int i = 0; i < _graphs.Count; i++)
            {
                if (_graphs[i].Selectable)
                    _graphs[i].SelectAll();
            }
        }
        /// <summary>
        /// Return the SelectionBounds across all graphs
        /// </summary>
        public bool SelectionBounds(out float minx, out float miny, out float minz, out float maxx, out float maxy, out float maxz)
        {
            // Spans every selected point of every graph, looking each one up by key through the
            // graph's delegate. Points at (1,2,0) and (4,-1,3) give 1 to 4, -1 to 2 and 0 to 3.
            // The result is true if any graph has a selection; otherwise the outputs keep the
            // MaxValue and MinValue sentinels.
            bool valid = false;
            minx = float.MaxValue; miny = float.MaxValue; minz = float.MaxValue;
            maxx = float.MinValue; maxy = float.MinValue; maxz = float.MinValue;
            float x, y, z;
            foreach (Graph graph in _graphs)
            {
                Galrono.Graph.PointData.Points dataSource = graph.DataSource;
                if (dataSource != null && dataSource.Selected.Count > 0)
                {
                    valid = true;
                    foreach (Galrono.Graph.PointData.IPointData point in dataSource.Selected)
                    {
						graph.GetPointXYZByKey.Invoke(point.Key, out x, out y, out z);
						if (x < minx)
                            minx = x;
                        if (y < miny)
                            miny = y;
                        if (z < minz)
                            minz = z;
                        if (x > maxx)
                            maxx = x;
                        if (y > maxy)
                            maxy = y;
                        if (z > maxz)
                            maxz = z;
                    }
                }
            }
            return valid;
        }
        /// <summary>
        /// Find points that are within the controls rect
        /// </summary>
        public bool SelectWithin(PointF[] selectRegion, bool showImmediate, bool selected)
        {
			// Any exception is swallowed and reported as false; selections already made in earlier
			// graphs remain.
			bool bSuccess = true;
            try
            {
                foreach (Graph graph in _graphs)
                {
					if (graph.Selectable && graph.Visible)
						PointsWithin(graph, selectRegion, null, true, selected);
                }
            }
            catch
            {
	            bSuccess = false;
            }
            // The panel is repainted only on request, so a caller can batch several selections
            // before one redraw.
            if (showImmediate)
                _panel3D.Invalidate();

	        return bSuccess;
        }
        /// <summary>
        /// Find points that are within the controls rect
        /// </summary>
        public bool SelectWithin(System.Drawing.RectangleF selectRect, bool showImmediate, bool selected)
        {
	        // The rectangle form behaves the same way: hidden and non-selectable graphs are
	        // skipped, failures return false, and earlier selections stay in place.
	        bool bSuccess = true;
            try
            {
                foreach (IGraph graph in _graphs)
                {
	                if (graph.Selectable && graph.Visible)
						PointsWithin(graph, selectRect, null, true, selected);
                }
            }
            catch
            {
	            bSuccess = false;
            }
            if (showImmediate)
                _panel3D.Invalidate();
	        return bSuccess;
        }
        /// <summary>
        /// Finds and optionally selects any points that are within the specified screen 
        /// rectangle for the IGraph.
        /// Optionally returns the list of points located
        /// </summary>
        public int PointsWithin(IGraph graph, System.Drawing.RectangleF rect, List<Galrono.Graph.PointData.IPointData> selectPoints, bool bSetSelection, bool bSelected)
        {
            int nSelected;
            // In 3D the graph tests its points against the screen rectangle itself; in 2D the
            // corners are unprojected and reordered into world min and max, because the screen top
            // maps to the larger world Y.
            if (_camera.Is3D)
            {
                nSelected = graph.SelectWithin3D(rect, selectPoints, bSetSelection, bSelected);
            }
            else
            {
                PointF pointMin = new PointF();
                PointF pointMax = new PointF();
                float x1, y1, z1;
                PointToLocation((int)rect.Left, (int)rect.Top, out x1, out y1, out z1);                
                float x2, y2, z2;
                PointToLocation((int)rect.Right, (int)rect.Bottom, out x2, out y2, out z2);
                pointMin.X = Math.Min(x1, x2);
                pointMin.Y = Math.Min(y1, y2);
                pointMax.X = Math.Max(x1, x2);
                pointMax.Y = Math.Max(y1, y2);

				nSelected = graph.SelectWithin2D(pointMin, pointMax, selectPoints, bSetSelection, bSelected);
            }
            return nSelected;
        }

        /// <summary>
        /// Finds and optionally selects any points that are within the specified screen 
        /// polygon for the IGraph.
        /// Optionally returns the list of points located
        /// </summary>
        public int PointsWithin(IGraph graph, System.Drawing.PointF[] regionInSceenCoords, List<Galrono.Graph.PointData.IPointData> selectPoints, bool bSetSelection, bool bSelected)
        {
            int nSelected = 0;
            // In 3D the polygon becomes a GDI+ region disposed after the test; in 2D each vertex
            // is unprojected to world X and Y and the graph tests the world polygon.
            if (_camera.Is3D)
            {
                using (Region region = CreateRegionFromPoints(regionInSceenCoords))
                {
                    nSelected = graph.SelectWithin3D(region, selectPoints, bSetSelection, bSelected);
                }
            }
            else
            {
                PointF[] vertArray = new PointF[regionInSceenCoords.Length];
                float x, y, z;
                for (int iPoint = 0; iPoint < vertArray.Length; iPoint++)
                {
                    this.PointToLocation((int)regionInSceenCoords[iPoint].X, (int)regionInSceenCoords[iPoint].Y, out x, out y, out z);
                    vertArray[iPoint].X = x;
                    vertArray[iPoint].Y = y;
                }
                nSelected = graph.SelectWithin2D(vertArray, selectPoints, bSetSelection, bSelected);
            }
            return nSelected;
        }
        /// <summary>
        /// Create a region from a collection of points
        /// </summary>
        private static System.Drawing.Region CreateRegionFromPoints(PointF[]vertArray)
        {
            Region region;

            // The first point opens the figure and the rest add line segments, so the array must
            // hold at least one point; the caller owns and disposes the returned region.
            byte[] pointTypes = new byte[vertArray.Length];
            pointTypes[0] = (byte)PathPointType.Start;

            for(int i = 1; i < vertArray.Length; i++)
                pointTypes[i] = (byte)PathPointType.Line;

            using (GraphicsPath gPath = new GraphicsPath(vertArray, pointTypes))
            {
                region = new Region(gPath);
            }
            return region;
        }
		/// <summary>
		/// Finds the closest point to the supplied x,y coordinates
		/// </summary>
		/// <param name="nX">The x coordinate, in pixels</param>
		/// <param name="nY">The y coordinate in pixels</param>
		/// <param name="selectGraph">The graph the closest point was found in</param>
		/// <param name="selectPoint">The closest point</param>
		/// <returns>True if point found within tolerance of SelectSize, false otherwise</returns>
		public bool PointSelectInfo(int nX, int nY, out IGraph selectGraph, out Galrono.Graph.PointData.IPointData selectPoint)
		{
			// Stops at the first selectable graph that reports any point inside the SelectSize
			// rectangle centred on (nX, nY), taking the first point it lists. Selection state is
			// left unchanged because bSetSelection is false.
			List<Galrono.Graph.PointData.IPointData> list = new List<Galrono.Graph.PointData.IPointData>();
			selectGraph = null;
			selectPoint = null;
			System.Drawing.RectangleF rect = new System.Drawing.RectangleF(
				(float)nX - (float)_selectSize.Width / 2, (float)nY - (float)_selectSize.Height / 2,
				_selectSize.Width, _selectSize.Height);
			foreach (IGraph graph in _graphs)
			{
				if (graph.Selectable)
				{
					PointsWithin(graph, rect, list, false, false);
					if (list.Count > 0)
					{
						selectGraph = graph;
						selectPoint = list[0];
						break;
					}
				}
			}
			if (selectPoint == null)
				return false;
			return true;
		}

        /// <summary>
        /// Returns any selected points within the selected tolerance
        /// </summary>
        /// <param name="nX">The horizontal coordinate in screen space</param>
        /// <param name="nY">The vertical coordinate in screen space</param>
        /// <param name="selectedGraphs">The graphs the closest points are found in</param>
        /// <param name="selectPoints">The closest points</param>
        /// <returns>True if points are found, false otherwise</returns>
        public bool PointSelectInfo(int nX, int nY, List<IGraph> selectedGraphs, List<Galrono.Graph.PointData.IPointData> selectPoints)
        {
			// Both output lists are cleared first. Each selectable graph contributes at most its
			// first hit, paired by index, and the scratch list is cleared after each hit so later
			// graphs start empty.
			List<Galrono.Graph.PointData.IPointData> list = new List<Galrono.Graph.PointData.IPointData>();
            selectedGraphs.Clear();
            selectPoints.Clear();
            System.Drawing.RectangleF rect = new System.Drawing.RectangleF(
                (float)nX - (float)_selectSize.Width / 2, (float)nY - (float)_selectSize.Height / 2,
                _selectSize.Width, _selectSize.Height);
            foreach (IGraph graph in _graphs)
            {
	            if (graph.Selectable)
	            {
					PointsWithin(graph, rect, list, false, false);
					if (list.Count > 0)
					{
						selectedGraphs.Add(graph);
						selectPoints.Add(list[0]);
						list.Clear();
					}
	            }
            }
            if (selectPoints.Count == 0)
                return false;
            return true;
        }
        # region Mouse Handling
        private void GraphDisplay_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (OnGraphMouseDoubleClick != null)
            {
                float dataX, dataY, dataZ;
                // Data and graph are passed as null placeholders by reference, for handlers to
                // fill in.
                PointToLocation(e.X, e.Y, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                OnGraphMouseDoubleClick(this, new GraphMouseEventArgs(e.X, e.Y, dataX, dataY, dataZ, ref data, ref graph, e.Button, e.Delta));
            }
        }
        private MouseButtons IntToButton(int button)
        {
            // Maps 0 to 4 to Left, Middle, Right, XButton1 and XButton2; any other code gives
            // None.
            switch (button)
            {
                case 0:
                    return MouseButtons.Left;
                case 1:
                    return MouseButtons.Middle;
                case 2:
                    return MouseButtons.Right;
                case 3:
                    return MouseButtons.XButton1;
                case 4:
                    return MouseButtons.XButton2;
                default:
                    return MouseButtons.None;
            }
        }
        private void WPF_MouseMove(int x, int y)
        {
            // Move events from this entry point carry no button state, so MouseButtons.None and a
            // zero delta are reported.
            if (OnGraphMouseMove != null)
            {
                float dataX, dataY, dataZ;
                PointToLocation(x, y, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                if (OnGraphMouseMove != null)
                {
                    OnGraphMouseMove(this, new GraphMouseEventArgs(x, y, dataX, dataY, dataZ, ref data, ref graph, MouseButtons.None, 0));
                }
            }
        }
        private void WPF_MouseDoubleClick(int x, int y, int button)
        {
        }
        private void WPF_MouseDown(int x, int y, int button)
        {
            if (OnGraphMouseDown != null)
            {
                float dataX, dataY, dataZ;
                PointToLocation(x, y, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                if (OnGraphMouseDown != null)
                {
                    // The integer button code goes through IntToButton; the wheel delta is always
                    // 0 here.
                    OnGraphMouseDown(this, new GraphMouseEventArgs(x, y, dataX, dataY, dataZ, ref data, ref graph, IntToButton(button), 0));
                }
            }
        }
        private void WPF_MouseUp(int x, int y, int button)
        {
            if (OnGraphMouseUp != null)
            {
                float dataX, dataY, dataZ;
                PointToLocation(x, y, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                if (OnGraphMouseUp != null)
                {
                    OnGraphMouseUp(this, new GraphMouseEventArgs(x, y, dataX, dataY, dataZ, ref data, ref graph, IntToButton(button), 0));
                }
            }
        }

        private void GraphAxis_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        private void GraphDisplay_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the pressed button even with no OnGraphMouseDown handler, so the next
            // matching move can raise OnItemDrag.
            _ItemDragNeedFiring = e.Button;
            if (OnGraphMouseDown != null)
            {
                float dataX, dataY, dataZ;
                PointToLocation(e.X, e.Y, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                OnGraphMouseDown(this, new GraphMouseEventArgs(e.X, e.Y, dataX, dataY, dataZ, ref data, ref graph, e.Button, e.Delta));
            }
        }
        private void GraphDisplay_MouseMove(object sender, MouseEventArgs e)
        {
            // During a move e.Button holds every pressed button, so pressing a second button makes
            // the match fail and no drag fires. A match fires OnItemDrag once and clears the
            // pending button.
            if (this._ItemDragNeedFiring != MouseButtons.None && (this._ItemDragNeedFiring == e.Button))
            {
                this._ItemDragNeedFiring = MouseButtons.None;
                if (OnItemDrag != null)
                {
                    float dataX, dataY, dataZ;
                    PointToLocation(e.X, e.Y, out dataX, out dataY, out dataZ);
					Galrono.Graph.PointData.IPointData data = null;
                    IGraph graph = null;
                    OnItemDrag(this, new GraphMouseEventArgs(e.X, e.Y, dataX, dataY, dataZ, ref data, ref graph, e.Button, e.Delta));
                }
            }
            if (OnGraphMouseMove != null)
            {
                float dataX, dataY, dataZ;
                PointToLocation(e.X, e.Y, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                OnGraphMouseMove(this, new GraphMouseEventArgs(e.X, e.Y, dataX, dataY, dataZ, ref data, ref graph, e.Button, e.Delta));
            }
        }
        private void GraphDisplay_MouseUp(object sender, MouseEventArgs e)
        {
            if (OnGraphMouseUp != null)
            {
                float dataX, dataY, dataZ;
                PointToLocation(e.X, e.Y, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                OnGraphMouseUp(this, new GraphMouseEventArgs(e.X, e.Y, dataX, dataY, dataZ, ref data, ref graph, e.Button, e.Delta));
            }
        }        
        private void GraphAxis_MouseDown(object sender, MouseEventArgs e)
        {
            if (OnAxisMouseDown != null)
            {
                float dataX, dataY, dataZ;
                PointToLocation(e.X, e.Y, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                if (OnAxisMouseDown != null)
                {
                    OnAxisMouseDown(this, new GraphMouseEventArgs(e.X, e.Y, dataX, dataY, dataZ, ref data, ref graph, e.Button, e.Delta));
                }
            }
            // A left press anywhere on the outer control starts a border drag from this point with
            // zero movement.
            if (e.Button == MouseButtons.Left)
            {
                this._bScalingAxis = true;
                this._dragRect.X = e.X;
                this._dragRect.Y = e.Y;
                this._dragRect.Width = 0;
                this._dragRect.Height = 0;
            }
        }
        private void GraphDisplay_MouseWheel(object sender, MouseEventArgs e)
        {
            if (OnGraphMouseWheel != null)
            {
                float dataX, dataY, dataZ;
                // Wheel events arrive on the outer control, so the panel offset is subtracted
                // before unprojecting, while the event still reports control coordinates.
                PointToLocation(e.X - _panel3D.Left, e.Y - _panel3D.Top, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                OnGraphMouseWheel(this, new GraphMouseEventArgs(e.X, e.Y, dataX, dataY, dataZ, ref data, ref graph, e.Button, e.Delta));
            }
        }
        /// <summary>
        /// Returns the graphs under a point
        /// </summary>
        public IGraph[] PointInGraph(int x, int y, bool visibleOnly)
        {
            // Tests the unprojected point against each graph's 2D data bounds only; Z is ignored.
            // Any exception returns an empty array rather than a partial list.
            List<IGraph> graphs = new List<IGraph>();
            try
            {
                float dataX, dataY, dataZ;
                PointToLocation(x, y, out dataX, out dataY, out dataZ);
                double xMin, yMin, zMin, xMax, yMax, zMax;
				foreach (IGraph graph in _graphs)
				{
					if (!visibleOnly || graph.Visible)
					{
						if (graph.DataBounds(out xMin, out yMin, out zMin, out xMax, out yMax, out zMax))
							if (dataX >= xMin && dataX <= xMax && dataY >= yMin && dataY <= yMax)
								graphs.Add(graph);
					}
				}
            }
            catch
            {
                graphs.Clear();
            }
            return graphs.ToArray();
        }

        /// <summary>
        /// Given a point on the control, determine if it is within the boundaries of the X Axis
        /// </summary>
        public bool IsPointInXAxis(int X, int Y)
        {
            // True above or below the panel and to the right of its left edge.
            if ((Y < _panel3D.Top || Y > _panel3D.Bottom) && X > _panel3D.Left)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Given a point on the control, determine if it is within the boundaries of the Y Axis
        /// </summary>
        public bool IsPointInYAxis(int X, int Y)
        {
            // True left or right of the panel and above its bottom edge.
            if ((X < _panel3D.Left || X > _panel3D.Right) && Y < _panel3D.Bottom)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Given a point on the control, determine if it is within the boundaries of the sizable part of the X Axis
        /// </summary>
        private bool PointInXAxisSizing(int X, int Y)
        {
            return (PointInTopXAxisSizing(X, Y) || PointInBottomXAxisSizing(X, Y));
        }
        /// <summary>
		/// Given a point on the control, determine if it is on the top edge
        /// </summary>
        private bool PointInTopXAxisSizing(int X, int Y)
        {
            // The band runs from Top - 10 to Top + 10, exclusive: with Top 20, Y from 11 to 29
            // qualifies.
            if (Y < _panel3D.Top + _axisGrabSize && Y > _panel3D.Top - _axisGrabSize && X > _panel3D.Left)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Given a point on the control, determine if it is on the bottom edge
        /// </summary>
        private bool PointInBottomXAxisSizing(int X, int Y)
        {
            // The band runs from Bottom - 10 to Bottom + 10, exclusive, right of the panel's left
            // edge.
            if (Y > _panel3D.Bottom - _axisGrabSize && Y < _panel3D.Bottom + _axisGrabSize && X > _panel3D.Left)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Given a point on the control, determine if it is within the boundaries of the sizable part of the Y Axis
        /// </summary>
        private bool PointInYAxisSizing(int X, int Y)
        {
            return (PointInLeftYAxisSizing(X, Y) || PointInRightYAxisSizing(X, Y));
        }
        /// <summary>
        /// Given a point on the control, determine if it is on the left edge
        /// </summary>
        private bool PointInLeftYAxisSizing(int X, int Y)
        {
            // The band runs from Left - 10 to Left + 10, exclusive, above the panel's bottom.
            if (X < _panel3D.Left + _axisGrabSize && X > _panel3D.Left - _axisGrabSize && Y < _panel3D.Bottom)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Given a point on the control, determine if it is on the right edge
        /// </summary>
        private bool PointInRightYAxisSizing(int X, int Y)
        {
            // The band runs from Right - 10 to Right + 10, exclusive, above the panel's bottom.
            if (X > _panel3D.Right - _axisGrabSize && X < _panel3D.Right + _axisGrabSize && Y < _panel3D.Bottom)
            {
                return true;
            }
            return false;
        }

        private void GraphDisplay_MouseHover(object sender, EventArgs e)
        {
            // Hovering cancels a pending hide and shows the scale buttons.
            if (_allowScaling)
            {
                ControlHideTimer.Enabled = false;
                ShowScaleControls(true);
            }
        }
        private void ShowScaleControls(bool show)
        {
            if (show)
            {
                // The stretch buttons appear only in FitToWindow, because the other modes keep
                // both axes fixed; the 1:1 toggle is always shown.
                if (_scaleMode == GraphScaleMode.FitToWindow)
                {
                    scaleXUpCtrl.Visible = true;
                    scaleYUpCtrl.Visible = true;
                    scaleXDownCtrl.Visible = true;
                    scaleYDownCtrl.Visible = true;
                }
                else
                {
                    scaleXUpCtrl.Visible = false;
                    scaleYUpCtrl.Visible = false;
                    scaleXDownCtrl.Visible = false;
                    scaleYDownCtrl.Visible = false;
                }
                scaleOneToOneCtrl.Visible = true;
            }
            else
            {
                scaleXUpCtrl.Visible = false;
                scaleYUpCtrl.Visible = false;
                scaleXDownCtrl.Visible = false;
                scaleYDownCtrl.Visible = false;
                scaleOneToOneCtrl.Visible = false;

            }
        }
        private void GraphDisplay_MouseLeave(object sender, EventArgs e)
        {
            // Starts the 1-second hide timer; entering a scale button or hovering again cancels
            // it.
            if (_allowScaling)
            {
                ControlHideTimer.Enabled = true;
            }
        }
        private void ScaleCtrl_MouseEnter(object sender, EventArgs e)
        {
            if (_allowScaling)
            {
                ControlHideTimer.Enabled = false;
                ((Control)sender).Visible = true;
            }
        }
        private void ControlHideTimer_Tick(object sender, EventArgs e)
        {
            // The timer stays enabled, so it hides the buttons again every second until a hover or
            // button entry disables it.
            if (_allowScaling)
            {
                ShowScaleControls(false);
            }
        }
        private void ScalingTimer_Tick(object sender, EventArgs e)
        {
            // Applies the current step, then grows it by 10%: 0.01, then 0.011, then 0.0121.
            ScaleAxis(_xScaleInc, _yScaleInc);
            _xScaleInc *= 1.1f;
            _yScaleInc *= 1.1f;
        }
        /// <summary>
        /// Capturing the mouse makes the button receive MouseUp even when released outside it. The
        /// 1:1 button toggles between FitToWindow and OneToOne only, leaving FixedAspect unchanged,
        /// and reframes the camera. Each scale button sets one signed step, applies it at once, and
        /// leaves repetition to ScalingTimer, which fires every 100 ms by default.
        /// </summary>
        private void ScaleCtrl_MouseDown(object sender, MouseEventArgs e)
        {
            ((Control)sender).Capture = true;
            if (sender == scaleOneToOneCtrl)
            {
                switch (_scaleMode)
                {
                    case GraphScaleMode.FitToWindow:
                        ScaleMode = GraphScaleMode.OneToOne;
                        break;
                    case GraphScaleMode.OneToOne:
                        ScaleMode = GraphScaleMode.FitToWindow;
                        break;
                }
                ShowScaleControls(true);
                ResetCamera();
                InvalidateDisplay(true, true);
            }
            else
            {
                ScalingTimer.Enabled = true;
                _xScaleInc = 0;
                _yScaleInc = 0;
                if (sender == scaleXUpCtrl)
                    _xScaleInc = 0.01f;
                else if (sender == scaleXDownCtrl)
                    _xScaleInc = -0.01f;
                else if (sender == scaleYUpCtrl)
                    _yScaleInc = 0.01f;
                else if (sender == scaleYDownCtrl)
                    _yScaleInc = -0.01f;
                ScaleAxis(_xScaleInc, _yScaleInc);
            }
        }
        private void ScaleCtrl_MouseUp(object sender, MouseEventArgs e)
        {
            ((Control)sender).Capture = false;
            // Stops the repeating scale step started on mouse down.
            ScalingTimer.Enabled = false;
        }
        private void GraphAxis_MouseMove(object sender, MouseEventArgs e)
        {
            if (OnAxisMouseMove != null)
            {
                float dataX, dataY, dataZ;
                PointToLocation(e.X, e.Y, out dataX, out dataY, out dataZ);
				Galrono.Graph.PointData.IPointData data = null;
                IGraph graph = null;
                if (OnAxisMouseMove != null)
                {
                    OnAxisMouseMove(this, new GraphMouseEventArgs(e.X, e.Y, dataX, dataY, dataZ, ref data, ref graph, e.Button, e.Delta));
                }
            }
            // Inside a grab band the cursor becomes a split cursor, and a left drag in progress
            // moves the matching border by the movement since the last event.
            if (_allowAxisSizing)
            {
                if (this.PointInXAxisSizing(e.X, e.Y))
                    Cursor.Current = Cursors.HSplit;
                else if (this.PointInYAxisSizing(e.X, e.Y))
                    Cursor.Current = Cursors.VSplit;

                if (this._bScalingAxis)
                {
                    // Height is start minus current Y, so upward motion is positive.
                    this._dragRect.Width = e.X - this._dragRect.X;
                    this._dragRect.Height = this._dragRect.Y - e.Y;
                    if (this._dragRect.Width == 0 && this._dragRect.Height == 0)
                        return;
                    // Dragging the right edge 10 pixels right gives width 10 and shrinks
                    // BorderRight by 10. A border under 1 is clamped to 1, and a change that
                    // leaves the panel narrower than the minimum is undone.
                    if (Cursor.Current == Cursors.VSplit && PointInRightYAxisSizing(e.X, e.Y))
                    {
                        BorderRight -= (int)this._dragRect.Width;
                        if (BorderRight < 1)
                            BorderRight = 1;
                        if (_panel3D.Width < _minPanel3DSize.Width)
                            BorderRight += (int)this._dragRect.Width;
                    }
                    else if (Cursor.Current == Cursors.VSplit || PointInLeftYAxisSizing(e.X, e.Y))
                    {
                        BorderLeft += (int)this._dragRect.Width;
                        if (BorderLeft < 1)
                            BorderLeft = 1;
                        if (_panel3D.Width < _minPanel3DSize.Width)
                            BorderLeft -= (int)this._dragRect.Width;
                    }
                    // Moving up 5 pixels gives height 5 and lowers BorderTop by 5, growing the
                    // panel upward, with the same clamp and minimum-size undo.
                    if (Cursor.Current == Cursors.HSplit && PointInTopXAxisSizing(e.X, e.Y))
                    {
                        BorderTop -= (int)this._dragRect.Height;
                        if (BorderTop < 1)
                            BorderTop = 1;
                        if (_panel3D.Height < _minPanel3DSize.Height)
                            BorderTop += (int)this._dragRect.Height;
                    }
                    else if (Cursor.Current == Cursors.HSplit || PointInBottomXAxisSizing(e.X, e.Y))
                    {
                        // Moving up 5 pixels raises BorderBottom by 5, so the bottom edge follows
                        // the mouse.
                        BorderBottom += (int)this._dragRect.Height;
                        if (BorderBottom < 1)
                            BorderBottom = 1;
                        if (_panel3D.Height < _minPanel3DSize.Height)
                            BorderBottom -= (int)this._dragRect.Height;
                    }
                    // The origin is reset to the current point, so each move applies only the
                    // movement since the previous one.
                    this._dragRect.X = e.X;
                    this._dragRect.Y = e.Y;
                    this._dragRect.Width = 0;
                    this._dragRect.Height = 0;
                }
            }
        }
        private void GraphAxis_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing ends any border drag.
            if (this._bScalingAxis)
            {
                this._bScalingAxis = false;
                return;
            }
        }
        #endregion
        /// <summary>
        /// Scale the axes in X and Y by the same scale factor
        /// </summary>
        public void Zoom(double dFactor, double dXCenter, double dYCenter)
        {
            // Adjust the center to change camera position
            // Need to invert the y axis for camera view, so account for y inversion
            _camera.ZoomCamera((float)dFactor, (float)dXCenter, (float)dYCenter);
            // Clamps the view to the pan limits after the camera change, then redraws view and
            // axes.
            ConstrainPan();
            InvalidateDisplay(true, true);
        }
        /// <summary>
        /// Zoom to a region in an abstract graph
        /// </summary>
        public void Zoom(float fDataCenterX, float fDataCenterY, float fDataWidth, float fDataHeight)
        {
            // The clip depth is twice the region's diagonal: a 30 by 40 region gives near -100 and
            // far 100. The Z centre is taken from the stored data range.
            float llen = (float)Math.Sqrt(fDataWidth * fDataWidth + fDataHeight * fDataHeight);
            float maxValue = (float)(_zRangeEnd - _zRangeStart);
            float centerZ = (float)(_zRangeStart + maxValue / 2.0f);

            // Adjust the center to change camera position
            _camera.ZoomCamera((float)(fDataCenterX), (float)(fDataCenterY), centerZ,
                fDataWidth, fDataHeight,
                -llen * 2, llen * 2);
            ConstrainPan();
            InvalidateDisplay(true, true);
        }

		public void Move3D(int nPixelOffset)
		{
			float fOffset = 0;
			float dX, dY, dZ;
			// Converts a horizontal pixel count into a world distance along the camera, with the
			// sign taken from the pixel offset: if 100 pixels span 3 and 4 units in X and Y, 20
			// pixels move the camera 1 unit.
			this.PixelDistToWorldDist(nPixelOffset, 0, out dX, out dY, out dZ);
            fOffset = (float)Math.Sqrt(dX * dX + dY * dY + dZ * dZ);
            if (nPixelOffset < 0)
                fOffset *= -1.0f;

            _camera.MoveCamera(fOffset);
            ConstrainPan();
			InvalidateDisplay(true, true);
		}

		/// <summary>
		/// Determines if data is present in addition to X and Y values (indicating a 3D model)
		/// </summary>
		public bool Is3DDataPresent()
		{
			// Any graph with a Z data member index of 0 or more counts as 3D data.
			bool b3DData = false;
            if (_graphs != null)
            {
				foreach (Graph graph in _graphs)
				{
					if (graph.DataMemberZ >= 0)
					{
						b3DData = true;
						break;
					}
				}
			}
			return b3DData;
		}

		public void Set3DTarget(float fX, float fY, float fZ)
		{
			_camera.Target = new Vector3(fX, fY, fZ);
			// Only the 3D view is redrawn; the axes are left as they are.
			InvalidateDisplay(true, false);
		}

		public void Navigate3D(int nPixelOffsetX, int nPixelOffsetY)
		{
			float dx, dy;
            // Five pixels of drag per degree: a 25-pixel drag turns 5 degrees.
            const float pixel_to_deg = 5.0f;
			if (nPixelOffsetX == 0 && nPixelOffsetY == 0)
			{
				return; // no turn if there's nothing to do
			}

			// Convert pixels to degrees
			if (nPixelOffsetX != 0)
				dx = nPixelOffsetX / pixel_to_deg;
            else
                dx = 0.0f;
			if (nPixelOffsetY != 0)
				dy = nPixelOffsetY / pixel_to_deg;
            else
                dy = 0.0f;

			_camera.RotateRelative(dx, dy);

			InvalidateDisplay(true, false);
		}

		public void Set3D(float turnDeg, float pitchDeg, float rollDeg, float rotationAboutPosDeg)
		{
			// Passes turn, pitch and rotation about the position to the camera's absolute
			// rotation, then redraws the 3D view.
			_camera.RotateAbsolute(turnDeg, pitchDeg, rotationAboutPosDeg);
			InvalidateDisplay(true, false);
		}
        
        /// <summary>
        /// Transition the origin of the user axes to a location.
        /// </summary>
        public void Pan(int nPixelOffsetX, int nPixelOffsetY)
        {
            // Determine how far to move view
            if (nPixelOffsetX == 0 && nPixelOffsetY == 0)
                return;   // no movement if there's nothing to do

            float dWorldOffsetX, dWorldOffsetY;
            float worldX, worldY, worldZ;

            // Convert to the view world
            PixelDistToWorldDist(nPixelOffsetX, 0, out worldX, out worldY, out worldZ);
            dWorldOffsetX = worldX + worldY + worldZ;
            PixelDistToWorldDist(0, nPixelOffsetY, out worldX, out worldY, out worldZ);
            dWorldOffsetY = worldX + worldY + worldZ;

			Pan(dWorldOffsetX, dWorldOffsetY);
		}

		public void Pan(float dWorldOffsetX, float dWorldOffsetY)
		{
			// Adjust the center
			_camera.SlideCamera((float)dWorldOffsetX, (float)dWorldOffsetY);
			// Slides the camera, then clamps to the pan limits before redrawing view and axes.
			ConstrainPan();

			InvalidateDisplay(true, true);
		}

        /// <summary>
        /// Handle events when axis is scaled
        /// </summary>
        public void ScaleAxis(float scaleX, float scaleY)
        {
            // Each factor shrinks by the step only if it stays positive: width 1.0 and step 0.01
            // give 0.99, while a step that would reach zero or below is ignored. Negative steps
            // from the down buttons increase the factor.
            if (_camera.AspectRatioDistortionWidth - scaleX > 0)
                _camera.AspectRatioDistortionWidth -= scaleX;
            if (_camera.AspectRatioDistortionHeight - scaleY > 0)
                _camera.AspectRatioDistortionHeight -= scaleY;

            InvalidateDisplay(true, true);
        }
        public void FrameMove(object sender, EventArgs e)
        {
            // The camera viewport follows the panel every frame. OnFrameMove handlers run after
            // the camera refresh and before View, Projection and World go to the device.
            _camera.ViewportWidth = _panel3D.Width;
            _camera.ViewportHeight = _panel3D.Height;
            _camera.Refresh();

            if (OnFrameMove != null)
                OnFrameMove(this, System.EventArgs.Empty);

            _deviceManager.Device.SetTransform(TransformState.View, _camera.View);
            _deviceManager.Device.SetTransform(TransformState.Projection, _camera.Projection);
            _deviceManager.Device.SetTransform(TransformState.World, _world);
        }
        /// <summary>
        /// Render the 3D graph on the panel control
        /// </summary>
        public void Render(object sender, EventArgs e)
        {
            if (_exception)
                return;
            // Locking the shared manager serialises all displays' use of the one device.
            lock (DeviceManager.Instance)
            {
                // While paused, a control that is visible again on a form that is not minimized is
                // only cleared to its background colour; otherwise rendering goes ahead.
                if (_pause)
                {
					Direct3D.Device device = DeviceManager.Instance.Device;
					if (Visible && ParentForm.WindowState != FormWindowState.Minimized)
					{
						device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, (Color4)this._colorBg, 1.0f, 0);
						return;
					}
                }
                Render();
            }
        }
        public void OnDeviceRecreated(object sender, EventArgs e)
        {
            // Fresh draw arguments for the new device. Every graph is marked changed so the next
            // Render rebuilds its device resources through Update, and the swap chain and render
            // states are recreated.
            _drawArgs = new DrawArgs(DeviceManager.Instance.Device);
            for (int iGraph = 0; iGraph < _graphs.Count; iGraph++)
				_graphs[iGraph].Changed = true;
            InitDeviceObjects();
        }
        public void RenderingBegining()
        {
        }
        public void RenderingCompleted()
        {
        }
        // Only called from Render since it's lock guarded
        private void Render()
        {
			// The device lock is held by the caller. iGraph lives outside the try so the error
			// handlers know which graph failed.
			Direct3D.Device device = DeviceManager.Instance.Device;
            DrawArgs drawArgs = this.DrawArgs;
			int iGraph = 0;

            // Render the scene
            try
            {
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, (Color4)this._colorBg, 1.0f, 0);

                // Begin the scene
                device.BeginScene();

				for (iGraph = 0; iGraph < _graphs.Count; iGraph++)
				{
					if (_graphs[iGraph].Visible)
					{
						// Graphs are rebuilt only when marked changed and when updates are allowed
						// for all displays.
						if (_allowUpdates && _graphs[iGraph].Changed)
							_graphs[iGraph].Update(drawArgs);
						_graphs[iGraph].Render(drawArgs);
					}
				}
				// A full successful pass resets the consecutive failure count.
				_exceptionCount = 0;
            }
			catch (Direct3D9Exception ex)
			{
				_exception = true;
				_exceptionCount++;
				// The first failure only sets the count; from the second consecutive failure the
				// failing graph is removed, silently when it is aborting, otherwise after a
				// message box. The result code compared here selects the memory-error message over
				// the general one.
				if (_exceptionCount > 1)
				{
					if (_graphs[iGraph].IsAborting)
					{
						if (_graphs[iGraph] is IDisposable)
							((IDisposable)_graphs[iGraph]).Dispose();
						_graphs.RemoveAt(iGraph);
					}
                    else if ((uint)ex.ResultCode.Code == 0x8876017C && MessageBox.Show(this.FindForm(), string.Format(Resource.ErrorRenderMemoryException_0, ex.Message), Title, MessageBoxButtons.OK) == DialogResult.OK)
					{
						if (_graphs[iGraph] is IDisposable)
							((IDisposable)_graphs[iGraph]).Dispose();
						_graphs.RemoveAt(iGraph);
					}
					else if (MessageBox.Show(this.FindForm(), string.Format(Resource.ErrorRenderException_0, ex.Message), Title, MessageBoxButtons.OK) == DialogResult.OK)
					{
						if (_graphs[iGraph] is IDisposable)
							((IDisposable)_graphs[iGraph]).Dispose();
						_graphs.RemoveAt(iGraph);
					}
				}
				_exception = false;
			}
            catch (Exception ex)
            {
                // Other exceptions remove the failing graph at once, silently when it is aborting,
                // otherwise after the error message is shown.
                _exception = true;
				if (_graphs[iGraph].IsAborting)
				{
					if (_graphs[iGraph] is IDisposable)
						((IDisposable)_graphs[iGraph]).Dispose();
					_graphs.RemoveAt(iGraph);
				}
				else if (MessageBox.Show(this.FindForm(), string.Format(Resource.ErrorRenderException_0, ex.Message), Title, MessageBoxButtons.OK) == DialogResult.OK)
				{
					if (_graphs[iGraph] is IDisposable)
						((IDisposable)_graphs[iGraph]).Dispose();
					_graphs.RemoveAt(iGraph);
				}
				_exception = false;
            }
            finally
            {
				// EndScene always runs to pair BeginScene, and the error flag is cleared so later
				// renders proceed.
				_exception = false;
                device.EndScene();
            }
        }
        public void Present(Surface backBuffer)
        {
            // Presents this control's swap chain to the panel window; the argument is not used.
            _swapChain.Present(Direct3D.Present.None);
        }

        private void panel3D_Resize(object sender, EventArgs e)
        {
            // The old swap chain and depth stencil no longer match the panel size, so both are
            // released before InitDeviceObjects builds new ones.
            if (_swapChain != null)
            {
                _swapChain.Dispose();
                _swapChain = null;
            }
            if (_depthStencil != null)
            {
                _depthStencil.Dispose();
                _depthStencil = null;
            }

            if (_panel3D.Width > 1 && _panel3D.Height > 1)
            {
                // The camera viewport still holds the old size here, so in OneToOne, with a fixed
                // axis, or while Ctrl is held, the data view scales with the new pixel size: 200
                // to 400 pixels doubles DataViewWidth and keeps units per pixel constant.
                if (_scaleMode == GraphScaleMode.OneToOne || _fixedScaleX || Galrono.NativeWIN32.IsKeyDown(Keys.ControlKey))
                    _camera.DataViewWidth = _camera.DataViewWidth * (_panel3D.Width / _camera.ViewportWidth);
                if (_scaleMode == GraphScaleMode.OneToOne || _fixedScaleY || Galrono.NativeWIN32.IsKeyDown(Keys.ControlKey))
                    _camera.DataViewHeight = _camera.DataViewHeight * (_panel3D.Height / _camera.ViewportHeight);
            }

            InitDeviceObjects();
            InvalidateDisplay(true, true);
        }

        private void AutoDrawTimer_Tick(object sender, EventArgs e)
        {
            // Each tick redraws the view and schedules an axis repaint.
            InvalidateDisplay(true, true);
        }
        private void ShowAllAxis()
        {
            // Sets each visible axis border to that axis's preview size at full scale, when the
            // border is wider than 1 pixel.
            if (_xAxis.IsVisible && BorderBottom > 1)
            {
                using (Graphics g = this.CreateGraphics())
                {
                    BorderBottom = (int)_xAxis.GetAxisSizePreview(g, this, 1.0f, true);
                }
            }
            if (_yAxis.IsVisible && BorderLeft > 1)
            {
                using (Graphics g = this.CreateGraphics())
                {
                    BorderLeft = (int)_yAxis.GetAxisSizePreview(g, this, 1.0f, true);
                }
            }
        }
        /// <summary>
        /// Redraw the control
        /// </summary>
        private bool RenderAxis(Graphics g, Graphics graphGraphics)
        {
            // Draws the whole border area: title, then axes whose Min and Max come from the
            // visible camera extents. Returns false without drawing axes when the axis rectangle
            // or the visible range is degenerate.
            g.Clear(this.BackColor);

            if (_isAxisRectAuto)
                _axisRect = CalcAxisRect(g);
            else
                CalcAxisRect(g);  // Calculate the XAxis' height so as to show title if needed
            // An axis rectangle under 2 pixels in either direction leaves nothing to draw.
            if (_axisRect.Width < 2 || _axisRect.Height < 2)
                return false;
            // Title if Title Rect has room
            if (_panel3D.Top >= this.Font.Size)
            {
                if (_title.Length > 0)
                {
                    StringFormat strFormat = new StringFormat();
                    strFormat.Alignment = System.Drawing.StringAlignment.Center;
                    strFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                    using (SolidBrush solidBrush = new SolidBrush(_yAxis.TitleFontSpec.FontColor))
                    {
                        g.DrawString(_title, this.Font, solidBrush, new System.Drawing.Rectangle(_panel3D.Left, 0, _panel3D.Width, _panel3D.Top), strFormat);
                    }
                }
            }
            float ixMin, iyMin, izMin, ixMax, iyMax, izMax;
            if (!DisplayExtents(out ixMin, out iyMin, out izMin, out ixMax, out iyMax, out izMax))
            {
	            // After an earlier successful draw, a failed unprojection resets the camera so the
	            // next paint can succeed.
	            if (_successfulDraw)
		            ResetCamera();
                return false;
            }
            // Equal minimum and maximum on every axis would give a zero range and a division by
            // zero in the axis scaling.
            if (ixMin == ixMax && iyMin == iyMax && izMin == izMax)
            {
                // data shows all as the same for all axes and is effectively not a range.  Cannot
                // divide by zero.
                if (_successfulDraw)
                    ResetCamera();
                return false;
            }
            // Axis labels show offset coordinates, matching PointToLocation with addFalseOrigin.
            ixMin += _offsetX;
            iyMin += _offsetY;
            izMin += _offsetZ;
            ixMax += _offsetX;
            iyMax += _offsetY;
            izMax += _offsetZ;
            try
            {
                // On a log axis the world values are exponents; limiting them to 38 keeps 10 to
                // that power within float range, which tops out near 3.4e38.
                if (_xAxis.IsLog && Math.Abs(ixMin) <= 38 && Math.Abs(ixMax) <= 38)
                {
                    ixMin = (float)Math.Pow(10, ixMin);
                    ixMax = (float)Math.Pow(10, ixMax);
                }
            }
            catch { }
            // Min and Max take the smaller and larger value, since the screen top maps to the
            // larger world Y.
            _xAxis.Min = Math.Min(ixMin, ixMax);
            _xAxis.Max = Math.Max(ixMin, ixMax);
            // Update view size
            try
            {
                if (_yAxis.IsLog && Math.Abs(iyMin) <= 38 && Math.Abs(iyMax) <= 38)
                {
                    iyMin = (float)Math.Pow(10, iyMin);
                    iyMax = (float)Math.Pow(10, iyMax);
                }
            }
            catch { }
            _yAxis.Min = Math.Min(iyMin, iyMax);
            _yAxis.Max = Math.Max(iyMin, iyMax);

            // Set up axes to have start and end values to pick scaling from
            _xAxis.PickScale(0, 0, this, g, 1.0f);
            _yAxis.PickScale(0, 0, this, g, 1.0f);

            // Calculate new sizes of axes
            float fXWidth = CalcScaleFactorX(g);
            float fYWidth = CalcScaleFactorY(g);

            // Recalculate scaling magnitudes and spacings
            _xAxis.SetupScaleData(this);
            _yAxis.SetupScaleData(this);

            // Draw axes
            _xAxis.Draw(g, graphGraphics, this, fXWidth);
            _yAxis.Draw(g, graphGraphics, this, fYWidth);

            _successfulDraw = true;
            return true;
        }
        /// <summary>
        /// Update data for next axis draw attempt
        /// </summary>
        public void AxisChange(Graphics g)
        {
            // Recomputes scales for the visible world range. On a first call or a zero-size axis
            // rectangle, scales are picked once before the rectangle is calculated, then again for
            // the new size.
            float minX, minY, dZ;
            PointToLocation(0, 0, out minX, out minY, out dZ);
            float maxX, maxY;
            PointToLocation(this.GraphArea.Width, this.GraphArea.Height, out maxX, out maxY, out dZ);
            float scaleFactorX = CalcScaleFactorX(g);
            float scaleFactorY = CalcScaleFactorY(g);

            if (_isAxisRectAuto)
            {
                // Check for first time or "undrawable" initial settings.
                RectangleF rcTemp = AxisRect;
                if (rcTemp.Width == 0 || AxisRect.Height == 0)
                {
                    _xAxis.PickScale(minX, maxX, this, g, scaleFactorX);
                    _yAxis.PickScale(minY, maxY, this, g, scaleFactorY);
                }
                _axisRect = CalcAxisRect(g);
            }
            // Pick scale based on new axis size
            _xAxis.PickScale(minX, maxX, this, g, scaleFactorX);
            _yAxis.PickScale(minY, maxY, this, g, scaleFactorY);
        }
        /// <summary>
        /// Determine the scaling of the x axes based on the consumed space
        /// </summary>
        public float CalcScaleFactorX(Graphics g)
        {
            // Shrinks the label scale in steps of 0.1 until the X axis preview fits the bottom
            // border or the factor reaches 0.1. The first time the factor drops below 0.5 while
            // still too big, that attempt is repeated with skipSmallFactor off before any further
            // shrinking. A null Graphics returns 1.
            float factor = 1.0f;
            if (g != null)
            {
                float consumed;
                bool skipSmallFactor = true;
                do
                {
                    consumed = _xAxis.GetAxisSizePreview(g, this, factor, skipSmallFactor);
                    if (consumed > this.BorderBottom)
                    {
                        if (skipSmallFactor && factor < .5)
                            skipSmallFactor = false;
                        else
                            factor -= .1f;
                    }
                } while (factor > 0.1 && consumed > BorderBottom);
            }
            return factor;
        }
        /// <summary>
        /// Determine the scaling of the y axes based on the consumed space
        /// </summary>
        public float CalcScaleFactorY(Graphics g)
        {
            // The same search as for X, measured against the left border.
            float factor = 1.0f;
            if (g != null)
            {
                float consumed;
                bool skipSmallFactor = true;
                do
                {
                    consumed = _yAxis.GetAxisSizePreview(g, this, factor, skipSmallFactor);
                    if (consumed > this.BorderLeft)
                    {
                        if (skipSmallFactor && factor < .5)
                            skipSmallFactor = false;
                        else
                            factor -= .1f;
                    }
                } while (factor > 0.1 && consumed > BorderLeft);
            }
            return factor;
        }
        /// <summary>
        /// Estimate the area displayed in graph
        /// </summary>
        public RectangleF CalcAxisRect(Graphics g)
        {
            // The panel bounds widened by one pixel to the left; the Graphics argument is not
            // used.
            return new RectangleF(_panel3D.Left - 1, _panel3D.Top, _panel3D.Width+1,  _panel3D.Height);
        }
        /// <summary>
        /// Determines whether the point defined by (x,y) lies in a polygon of "npoint" 
        /// vertices pointed to by poly by iterating over each edge of the polygon, checking 
        /// whether the point crossed (in a horizontal ray) drawn through that edge. 
        /// Counts the number of edges crossed.  If odd, the point is inside the polygon.
        /// </summary>
        public static bool PointInPolygon(int numPoints, Vector2[] poly, float x, float y)
        {
            // Even-odd ray crossing: each edge straddling y to the right of x flips the result.
            // The half-open test skips horizontal edges, so the division never meets equal Y
            // values; the unit square and point (0.5, 0.5) cross one edge and give true.
            int i, j;
            bool tf = false;

            for (i = 0, j = numPoints - 1; i < numPoints; j = i++)
            {
                if ((((poly[i].Y <= y) && (y < poly[j].Y)) ||
                     ((poly[j].Y <= y) && (y < poly[i].Y))) &&
                    (x < (poly[j].X - poly[i].X) * (y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X))
                {
                    tf = !tf;
                }
            }
            return tf;
        }
        /// <summary>
        /// Determines whether the point defined by (x,y) lies in a polygon of "npoint" 
        /// vertices pointed to by poly by iterating over each edge of the polygon, checking 
        /// whether the point crossed (in a horizontal ray) drawn through that edge. 
        /// Counts the number of edges crossed.  If odd, the point is inside the polygon.
        /// </summary>
        public static bool PointInPolygon(int numPoints, System.Drawing.PointF[] poly, float x, float y)
        {
            // The same crossing test over PointF vertices.
            int i, j;
            bool tf = false;

            for (i = 0, j = numPoints - 1; i < numPoints; j = i++)
            {
                if ((((poly[i].Y <= y) && (y < poly[j].Y)) ||
                     ((poly[j].Y <= y) && (y < poly[i].Y))) &&
                    (x < (poly[j].X - poly[i].X) * (y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X))
                {
                    tf = !tf;
                }
            }
            return tf;
        }
        public static RectangleF PolygonBounds(int numPoints, System.Drawing.PointF[] poly)
        {
            // Reads poly[0] unconditionally, so at least one point is required; the result is the
            // axis-aligned box of the first numPoints vertices.
            float xMin, xMax, yMin, yMax;
            xMin = xMax = poly[0].X;
            yMin = yMax = poly[0].Y;
            for (int i = 1; i < numPoints; i++)
            {
                if (poly[i].X < xMin)
                    xMin = poly[i].X;
                if (poly[i].Y < yMin)
                    yMin = poly[i].Y;
                if (poly[i].X > xMax)
                    xMax = poly[i].X;
                if (poly[i].Y > yMax)
                    yMax = poly[i].Y;
            }
            return new RectangleF(xMin, yMin, xMax - xMin, yMax - yMin);
        }
		public static bool PointInPolygon(int nFirstPoint, int numPoints, PositionColored[] poly, float x, float y)
		{
			int i, j;
			bool tf = false;

			// Tests the ring of numPoints vertices starting at nFirstPoint, with j trailing i and
			// starting on the ring's last vertex so the closing edge is included.
			for (i = nFirstPoint, j = nFirstPoint + numPoints - 1; i < nFirstPoint + numPoints; j = i++)
			{
				if ((((poly[i].Y <= y) && (y < poly[j].Y)) ||
					 ((poly[j].Y <= y) && (y < poly[i].Y))) &&
					(x < (poly[j].X - poly[i].X) * (y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X))
				{
					tf = !tf;
				}
			}
			return tf;
		}
		/// <summary>
		/// Determines whether the point defined by (x,y) lies in a polygon of "npoint" 
		/// vertices pointed to by poly by iterating over each edge of the polygon, checking 
		/// whether the point crossed (in a horizontal ray) drawn through that edge. 
		/// Counts the number of edges crossed.  If odd, the point is inside the polygon.
		/// </summary>
		public static bool PointInPolygon(int nFirstPoint, int numPoints, PositionColored[] poly, int stride, float x, float y)
		{
			int i, j;
			bool tf = false;

			// Visits every stride-th vertex from nFirstPoint. j starts on the range's last element
			// and then trails the previous visited vertex: with first 0, count 6 and stride 2, the
			// edges tested are 5-0, 0-2 and 2-4.
			for (i = nFirstPoint, j = nFirstPoint + numPoints - 1; i < nFirstPoint + numPoints; i += stride)
			{
				if ((((poly[i].Y <= y) && (y < poly[j].Y)) ||
					 ((poly[j].Y <= y) && (y < poly[i].Y))) &&
					(x < (poly[j].X - poly[i].X) * (y - poly[i].Y) / (poly[j].Y - poly[i].Y) + poly[i].X))
				{
					tf = !tf;
				}
				j = i;
			}
			return tf;
		}

		public virtual void Export(Galrono.GraphicsStream.GraphicsStream exporter)
        {
			RectangleF axisrect;
			ArrayList ops;
            float dScaleXUse, dScaleYUse;

			// Outlines the panel rectangle as four lines tagged 1 to 4, exports the X axis through
			// a Y-flipping scale stage, then exports the Y axis through a translate and -90 degree
			// rotate stage inserted after that scale. With no Graphics the scale factors are 1.
			axisrect = new RectangleF(this.GraphArea.X, this.GraphArea.Y, this.GraphArea.Width, this.GraphArea.Height);

            ops = new ArrayList();
            dScaleXUse = CalcScaleFactorX(null);
            dScaleYUse = CalcScaleFactorY(null);
			if (exporter == null)
				return;
            exporter.FontForegroundColor = this._xAxis.TitleFontSpec.FontColor;
            exporter.PenColor = _xAxis.Color;
            exporter.PenWidth = 1.0f;
            ops.Add(1);
            ops[0] = 1;
            exporter.Line(axisrect.Left, axisrect.Top, axisrect.Right, axisrect.Top, ops);
            ops[0] = 2;
            exporter.Line(axisrect.Right, axisrect.Top, axisrect.Right, axisrect.Bottom, ops);
            ops[0] = 3;
            exporter.Line(axisrect.Right, axisrect.Bottom, axisrect.Left, axisrect.Bottom, ops);
            ops[0] = 4;
            exporter.Line(axisrect.Left, axisrect.Bottom, axisrect.Left, axisrect.Top, ops);

            Galrono.GraphicsStream.GSScale camera = new Galrono.GraphicsStream.GSScale(exporter);
			camera.ScaleFonts = false;
            camera.ScaleY = -1;

            _xAxis.Export(camera, this, dScaleXUse);

            Galrono.GraphicsStream.GSTranslate yTranslate = new Galrono.GraphicsStream.GSTranslate(exporter);
            Galrono.GraphicsStream.GSRotate yRotate = new Galrono.GraphicsStream.GSRotate(yTranslate);
            Galrono.GraphicsStream.GraphicsStream.InsertAfter(yTranslate, camera);

			// The scale stage is flipped in X for the Y axis export, while the translation moves
			// the rotated axis down by the panel height.
			camera.ScaleX = -1;
            camera.ScaleY = 1;
            yRotate.Angle = -90;
            yTranslate.Y = axisrect.Height;

            _yAxis.Export(yRotate, this, dScaleYUse);
        }
        public bool SaveImage(string strFilename, bool bMetafile)
        {
	        // Shows any error in a message box.
	        return SaveImage(strFilename, bMetafile, true);
        }

        public bool SaveImage(string strFilename, bool bMetafile, bool showErrors)
        {
			// Writes the back buffer to a PNG in the temp folder, reloads it, draws the axes onto
			// a control-sized bitmap or the metafile, places the plot at the panel's location,
			// deletes the temp file and saves. Any failure returns false, with a message only when
			// requested. Every call uses the same temp file name.
			string graphFile = Path.Combine(Path.GetTempPath(), "screenshot.png");
            bool bSuccess = true;

            // Save the graph to an image in PNG format
            try
            {
                using (Direct3D.Surface backBuffer = this.RenderTarget)
                {
                    Direct3D.Device device = DeviceManager.Instance.Device;
                    Direct3D.Surface.ToFile(backBuffer, graphFile, ImageFileFormat.Png);
                    using (Image img = bMetafile ?           // image exported to
                        (Image)new System.Drawing.Imaging.Metafile(strFilename) :
                        new Bitmap(this.Width, this.Height))
                    {
                        // Read in the image we just saved and draw it on the metafile or bitmap along with the axes
                        using(Bitmap graphBMP = (Bitmap)Image.FromFile(graphFile))
                        {       
                            using (Graphics gGraph = Graphics.FromImage(img))
                            {
                                using (Graphics gPanel = Graphics.FromImage(graphBMP))
                                {
                                    this.RenderAxis(gGraph, gPanel);
                                }
                                gGraph.DrawImageUnscaled(graphBMP, _panel3D.Location.X, _panel3D.Location.Y, _panel3D.Width, _panel3D.Height);
                            }
                        }
                        File.Delete(graphFile);
                        if (!bMetafile)
                            img.Save(strFilename);
                        else
                            img.Save(strFilename, System.Drawing.Imaging.ImageFormat.Emf);
                    }
                }
            }
            catch (Exception ex)
            {
                if (showErrors)
                    MessageBox.Show(this, ex.Message, "Graphing");
                bSuccess = false;
            }
            return bSuccess;
        }
        /// <summary>
        /// Create a copy of whatever is rendered in the control now.
        /// </summary>
        public Bitmap RenderToBitmap()
        {
            // Captures what the control currently shows.
            return Utility.GetBitmap(this);
        }
        /// <summary>
        /// Put this object in a readable string form
        /// </summary>
        public override string  ToString()
        {
            // The camera's saved state comes first, then one line per graph in collection order.
            StringBuilder SB = new StringBuilder();
            SB.AppendLine(_camera.SaveState());

            foreach (Graph graph in _graphs)
                SB.AppendLine(graph.ToString());
            return SB.ToString();
        }
    }
}
