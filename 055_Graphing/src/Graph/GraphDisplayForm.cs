using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// A graph window: its displays in tabs (the main area), with a display sent to the left or
    /// bottom pane; the mouse tools of GraphingForm act on them, and the window tells the main
    /// form when it becomes active.
    /// </summary>
    public class GraphDisplayForm : Form
    {
        private readonly TabControl _tabs = new TabControl();
        private readonly Panel _left = new Panel();
        private readonly Panel _bottom = new Panel();
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly Timer _spinTimer = new Timer();
        private readonly List<GraphDisplay> _displays = new List<GraphDisplay>();
        private IGraphDisplay _activeDisplay;
        private Point _dragStart;
        private List<PointF> _lasso;
        private bool _showTitles = true;
        private bool _showTabs = true;
        private int _spinX, _spinY;

        public GraphDisplayForm()
        {
            // Fill is added first so that the docked panes, added after it, are laid out before it
            // and it takes only the space they leave. The bottom pane is laid out first, so it
            // spans the full width under the left pane.
            Size = new Size(500, 400);
            _tabs.Dock = DockStyle.Fill;
            _left.Dock = DockStyle.Left;
            _left.Width = 150;
            _left.Visible = false;
            _bottom.Dock = DockStyle.Bottom;
            _bottom.Height = 120;
            _bottom.Visible = false;
            Controls.Add(_tabs);
            Controls.Add(_left);
            Controls.Add(_bottom);
            _tabs.SelectedIndexChanged += (s, e) => SetActive(CurrentTabDisplay);
            // Each tick applies one spin step, about twenty steps a second. The steps are read on
            // every tick, so a new Spin3D call takes effect on the next tick.
            _spinTimer.Interval = 50;
            _spinTimer.Tick += (s, e) =>
            {
                // The timer can tick when no display is active yet.
                if (_activeDisplay != null)
                    _activeDisplay.Navigate3D(_spinX, _spinY);
            };
            // Tooltips are on by default, as titles and tabs are.
            Tooltips = true;
        }

        public GraphDisplayForm(string title) : this()
        {
            Text = title;
        }

        /// <summary>The displays of the window (tabs, then the left and bottom panes).</summary>
        public IGraphDisplay[] GraphDisplayArray { get { return _displays.Cast<IGraphDisplay>().ToArray(); } }

        public IGraphDisplay ActiveDisplay { get { return _activeDisplay; } }

        private GraphDisplay CurrentTabDisplay
        {
            // Null when no tab is selected or the tab holds no display. SetActive ignores null, so
            // the previous active display stays.
            get { return _tabs.SelectedTab == null ? null : _tabs.SelectedTab.Controls.OfType<GraphDisplay>().FirstOrDefault(); }
        }

        /// <summary>Adds a display (in a new tab) with its title.</summary>
        public GraphDisplay AddDisplay(string title)
        {
            GraphDisplay display = new GraphDisplay();
            display.Dock = DockStyle.Fill;
            display.Title = title;
            display.SelectedPen = Pens.Red;
            _displays.Add(display);
            TabPage page = new TabPage(title);
            page.Controls.Add(display);
            _tabs.TabPages.Add(page);
            display.OnGraphMouseDown += Display_OnGraphMouseDown;
            display.OnGraphMouseMove += Display_OnGraphMouseMove;
            display.OnGraphMouseUp += Display_OnGraphMouseUp;
            // Focus entering a display in any tab or pane makes it the active one.
            display.Enter += (s, e) => SetActive(display);
            // The first display becomes active without notifying GraphingForm. OnActivated
            // announces it when the window is activated.
            if (_activeDisplay == null)
                _activeDisplay = display;
            return display;
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // Each activation announces the active display again, so the main form follows
            // whichever graph window has focus.
            SetActive(_activeDisplay);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The timer is stopped before the main form drops the window, so no spin tick runs on
            // a closed window.
            _spinTimer.Stop();
            if (GraphingForm.Instance != null)
                GraphingForm.Instance.WindowClosed(this);
            base.OnFormClosed(e);
        }

        private void SetActive(IGraphDisplay display)
        {
            if (display == null)
                return;
            _activeDisplay = display;
            if (GraphingForm.Instance != null)
                GraphingForm.Instance.SetActiveGraphDisplay(this, display);
        }

        #region Panes
        /// <summary>
        /// A pane holds one display. Any display already in the target goes back into a new tab
        /// before the active one moves in. Nothing happens if the active display is already there.
        /// </summary>
        private void MoveActive(Control target)
        {
            GraphDisplay display = _activeDisplay as GraphDisplay;
            if (display == null || display.Parent == target)
                return;
            Control oldParent = display.Parent;
            foreach (GraphDisplay other in target.Controls.OfType<GraphDisplay>().ToArray())
            {
                // the display there goes back into a tab
                TabPage page = new TabPage(other.Title);
                page.Controls.Add(other);
                _tabs.TabPages.Add(page);
            }
            // Adding the display to the target takes it out of its old parent, which leaves the
            // old tab page empty. That page is removed next.
            target.Controls.Add(display);
            if (oldParent is TabPage)
                _tabs.TabPages.Remove((TabPage)oldParent);
            // A pane is shown only while it holds a display.
            _left.Visible = _left.Controls.Count > 0;
            _bottom.Visible = _bottom.Controls.Count > 0;
        }

        public void SendToLeft()
        {
            MoveActive(_left);
        }

        public void SendToBottom()
        {
            MoveActive(_bottom);
        }

        /// <summary>Puts the active display back in the tabs.</summary>
        public void SendToMain()
        {
            GraphDisplay display = _activeDisplay as GraphDisplay;
            if (display == null || display.Parent is TabPage)
                return;
            TabPage page = new TabPage(display.Title);
            page.Controls.Add(display);
            _tabs.TabPages.Add(page);
            // Selecting the new tab raises SelectedIndexChanged, which makes this display active
            // again.
            _tabs.SelectedTab = page;
            _left.Visible = _left.Controls.Count > 0;
            _bottom.Visible = _bottom.Controls.Count > 0;
        }
        #endregion

        #region Options
        public bool Tooltips { get; set; }

        public bool ShowTitles
        {
            get { return _showTitles; }
            set
            {
                _showTitles = value;
                foreach (GraphDisplay display in _displays)
                {
                    // On hiding, the title is kept in Tag, and only when Tag is still null. On
                    // showing, it is restored from Tag when Tag is a string.
                    if (!value)
                        display.Tag = display.Tag ?? display.Title;
                    display.Title = value ? (display.Tag as string ?? display.Title) : string.Empty;
                    display.InvalidateDisplay(false, true);
                }
            }
        }

        public bool ShowTabs
        {
            get { return _showTabs; }
            set
            {
                _showTabs = value;
                // With tabs hidden, the strip becomes flat buttons of fixed size, one pixel high.
                // The pages remain and can still be switched from code.
                _tabs.Appearance = value ? TabAppearance.Normal : TabAppearance.FlatButtons;
                _tabs.ItemSize = value ? new Size(0, 18) : new Size(0, 1);
                _tabs.SizeMode = value ? TabSizeMode.Normal : TabSizeMode.Fixed;
            }
        }
        #endregion

        #region 3D
        /// <summary>Keeps turning the 3D view by the given steps; (0, 0) stops.</summary>
        public void Spin3D(int stepX, int stepY)
        {
            _spinX = stepX;
            _spinY = stepY;
            // (0, 0) stops the spin. Any other pair starts it, or keeps it running with the new
            // steps.
            if (stepX == 0 && stepY == 0)
                _spinTimer.Stop();
            else
                _spinTimer.Start();
        }

        /// <summary>Turns the 3D view about the centre of the selection.</summary>
        public void Set3DTarget()
        {
            float minx, miny, minz, maxx, maxy, maxz;
            // Nothing happens when there is no selection. The target is the middle of the bounds,
            // e.g. X from 2 to 6 gives 4.
            if (_activeDisplay != null && _activeDisplay.SelectionBounds(out minx, out miny, out minz, out maxx, out maxy, out maxz))
                _activeDisplay.Set3DTarget((minx + maxx) / 2, (miny + maxy) / 2, (minz + maxz) / 2);
        }

        /// <summary>Fits the 3D axes and view to the data.</summary>
        public void Scale3DAxis()
        {
            if (_activeDisplay == null)
                return;
            // The camera is fitted to the extent first, then the axes are rebuilt, then a full
            // redraw is forced.
            _activeDisplay.SetCameraToExtent();
            _activeDisplay.Update3DAxis();
            _activeDisplay.InvalidateDisplay(true, true);
        }
        #endregion

        #region Mouse tools
        private static Tool ToolFor(MouseButtons button)
        {
            // Any button other than right or middle, including None, uses the left-button tool.
            switch (button)
            {
                case MouseButtons.Right: return GraphingForm.ToolModeRight;
                case MouseButtons.Middle: return GraphingForm.ToolModeMiddle;
                default: return GraphingForm.ToolModeLeft;
            }
        }

        private void Display_OnGraphMouseDown(IGraphDisplay source, GraphMouseEventArgs args)
        {
            SetActive(source);
            // The press point is where a drag starts for pan, spin, rectangle and lasso.
            _dragStart = new Point(args.winX, args.winY);
            switch (ToolFor(args.button))
            {
                case Tool.SelectFree:
                case Tool.AddPoly:
                    _lasso = new List<PointF> { _dragStart };
                    break;
                case Tool.ZoomIn:
                    // A factor of 0.5 zooms in and 2.0 zooms out, centred on the data position
                    // under the cursor.
                    source.Zoom(0.5, args.dX, args.dY);
                    break;
                case Tool.ZoomOut:
                    source.Zoom(2.0, args.dX, args.dY);
                    break;
                case Tool.SelectGraph:
                    IGraph graph;
                    IPointData point;
                    // Clicking a point toggles its selection. Clicks that miss every point do
                    // nothing.
                    if (source.PointSelectInfo(args.winX, args.winY, out graph, out point) && point != null)
                        point.Selected = !point.Selected;
                    break;
            }
        }

        private void Display_OnGraphMouseMove(IGraphDisplay source, GraphMouseEventArgs args)
        {
            // The status position is updated on every move, even with no button down.
            if (GraphingForm.Instance != null)
                GraphingForm.Instance.StatusUpdatePosition(args.dX, args.dY, args.dZ);
            if (Tooltips && args.point != null && args.graph != null)
                _toolTip.SetToolTip((Control)source, string.Format("{0}: {1}, {2}", args.graph.Name, args.point.X, args.point.Y));
            if (args.button == MouseButtons.None)
                return;
            Point now = new Point(args.winX, args.winY);
            switch (ToolFor(args.button))
            {
                case Tool.Pan:
                    // The start point moves with every step, so pan and spin get the change since
                    // the last move, not since the press.
                    source.Pan(now.X - _dragStart.X, now.Y - _dragStart.Y);
                    _dragStart = now;
                    break;
                case Tool.Spin:
                    source.Navigate3D(now.X - _dragStart.X, now.Y - _dragStart.Y);
                    _dragStart = now;
                    break;
                case Tool.SelectRectLive:
                    // The live rectangle selects anew on every move, from the press point to the
                    // cursor.
                    source.SelectWithin(DragRect(now), true, true);
                    break;
                case Tool.SelectFree:
                case Tool.AddPoly:
                    if (_lasso != null)
                        _lasso.Add(now);
                    break;
            }
        }

        private void Display_OnGraphMouseUp(IGraphDisplay source, GraphMouseEventArgs args)
        {
            Point now = new Point(args.winX, args.winY);
            switch (ToolFor(args.button))
            {
                case Tool.SelectRect:
                case Tool.SelectRectLive:
                    // Holding Ctrl passes false as the last argument, unlike the live drag.
                    source.SelectWithin(DragRect(now), true, (Control.ModifierKeys & Keys.Control) == 0);
                    break;
                case Tool.SelectFree:
                case Tool.AddPoly:
                    // A lasso needs at least three points to enclose an area. Shorter drags select
                    // nothing. The lasso is cleared either way.
                    if (_lasso != null && _lasso.Count > 2)
                        source.SelectWithin(_lasso.ToArray(), true, true);
                    _lasso = null;
                    break;
            }
            // The main form is told of a selection change after every button release, whatever the
            // tool.
            if (GraphingForm.Instance != null)
                GraphingForm.Instance.SelectionChanged();
        }

        private RectangleF DragRect(Point now)
        {
            // The rectangle is normalised whatever the drag direction, e.g. press (10, 40) and
            // release (30, 5) give left 10, top 5, right 30, bottom 40.
            return RectangleF.FromLTRB(Math.Min(_dragStart.X, now.X), Math.Min(_dragStart.Y, now.Y), Math.Max(_dragStart.X, now.X), Math.Max(_dragStart.Y, now.Y));
        }
        #endregion

        /// <summary>The first graph of the display with points.</summary>
        public static IGraph FirstSelectableGraph(IGraphDisplay display)
        {
            // A null display gives null, and so does a display whose graphs all lack a data
            // source.
            return display == null ? null : display.Graphs.Cast<IGraph>().FirstOrDefault(g => g.DataSource != null);
        }

        /// <summary>The first graph of the display with points that is not a helper (axis, overlay ...).</summary>
        public static IGraph FirstNonSystemSelectableGraph(IGraphDisplay display)
        {
            return display == null ? null : display.Graphs.Cast<IGraph>().FirstOrDefault(g => !g.System && g.DataSource != null);
        }
    }

    /// <summary>A window listing the values of points (key and the plotted columns).</summary>
    public class TableViewForm : Form
    {
        public TableViewForm(Points points, ITableStore table, params int[] columns)
        {
            Text = points.Name;
            Size = new Size(400, 300);
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.VirtualMode = true;
            // Negative indexes, such as -1 for an unassigned axis, are dropped, and duplicates are
            // shown once. Grid column k shows table column shown[k - 1].
            int[] shown = columns.Where(c => c >= 0).Distinct().ToArray();
            grid.Columns.Add("Key", "Key");
            foreach (int c in shown)
                grid.Columns.Add("c" + c, table != null && c < table.Columns.Count ? table.Columns[c].Name : c.ToString());
            // In virtual mode no values are copied into the grid. Each visible cell is fetched in
            // CellValueNeeded.
            grid.RowCount = points.Count;
            grid.CellValueNeeded += (s, e) =>
            {
                IPointData point = points[e.RowIndex];
                // Column 0 is the key. A point tied to a table row reads the row; a detached point
                // reads its own value.
                e.Value = e.ColumnIndex == 0 ? (object)point.Key : point.DataSource != null ? point.DataSource[shown[e.ColumnIndex - 1]] : point[shown[e.ColumnIndex - 1]];
            };
            Controls.Add(grid);
        }
    }
}
