/*
 * Lets the user reorder rows of this DataGridView by dragging a selected row's header. A
 * mouse-down on a selected row header records the source row and a drag-size rectangle in screen
 * coordinates, then starts a timer. If the left button is still held inside that rectangle when
 * the timer fires, a Move drag of that row begins. While dragging, the hovered row index drives
 * auto-scrolling and the red insertion line drawn in OnCellPainting. On drop the row is removed
 * and reinserted at the target. DragDropSourceIndex and DragDropCurrentIndex are the state these
 * handlers share.
 */
using System;
using Galrono;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace windowAnimator
{
    /// <summary>
    /// Runtime Drag and Drop for the DataGridView
    /// </summary>
    class DragDropDataGridView : DataGridView
    {
        /// <summary>
        /// Delays the start of a drag by the system mouse-hover time, so a plain click on a row
        /// header does not begin a drag.
        /// </summary>
        private System.Windows.Forms.Timer timerDragDelay;

        [System.Runtime.InteropServices.DllImport("User32.dll",
        CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        static extern bool ClientToScreen(IntPtr hWnd, ref POINT pt);
        /// <summary>
        /// Sequential layout matches the Win32 POINT struct, so it can be passed by ref to
        /// ClientToScreen.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(
        System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct POINT
        {
            public int x;
            public int y;
        }

        private Rectangle DragDropRectangle;
        private int DragDropSourceIndex;
        private int DragDropTargetIndex;
        /// <summary>
        /// Row under the cursor during a drag; -1 means no drag is in progress, which suppresses
        /// the insertion line.
        /// </summary>
        private int DragDropCurrentIndex = -1;

        /// <summary>
        /// Constructor
        /// </summary>
        public DragDropDataGridView()
        {
            this.AllowDrop=true;
            this.timerDragDelay = new Timer();
            this.timerDragDelay.Tick += new EventHandler(timer1_Tick);
            this.timerDragDelay.Interval = SystemInformation.MouseHoverTime;
        }

        /// <summary>
        /// Timer event handler for drag delay
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (sender == this.timerDragDelay)
            {
                this.timerDragDelay.Stop();
                if (this.AllowDrop)
                {
                    // Control.MouseButtons reads the live button state, so a drag starts only if
                    // the left button is still down when the delay ends.
                    if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                    {
                        if (DragDropRectangle != Rectangle.Empty)
                        {
                            // MousePosition is in screen coordinates, which is why OnMouseDown
                            // built the rectangle from a ClientToScreen-converted point; moving
                            // out of the rectangle before the tick cancels the drag.
                            if (DragDropRectangle.Contains(MousePosition.X, MousePosition.Y))
                            {
                                Cursor.Current = Cursors.SizeNS;
                                this.DoDragDrop(this.Rows[DragDropSourceIndex], DragDropEffects.Move);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Override of MouseDown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            //Start a delayed MouseMove
            DragDropRectangle = new Rectangle();
            if (this.AllowDrop)
            {
                // A drag starts only when the click lands on a row header (column index -1) of a
                // row that is already selected.
                if (((this.HitTest(e.X, e.Y).ColumnIndex == -1) &
                (this.HitTest(e.X, e.Y).RowIndex > -1)) && (this.Rows[this.HitTest(e.X, e.Y).RowIndex].Selected))
                {
                    DragDropSourceIndex = this.HitTest(e.X, e.Y).RowIndex;

                    Size DragSize = SystemInformation.DragSize;

                    POINT pt;
                    pt = new POINT();
                    pt.x = e.X;
                    pt.y = e.Y;
                    //Convert to Screen value for multi monitor
                    ClientToScreen(this.Handle, ref pt);

                    // Centers the drag-size rectangle on the click; for example, a 4x4 drag size
                    // at screen point (100,200) gives a rectangle starting at (98,198) with size
                    // 4x4.
                    DragDropRectangle = new Rectangle(new Point(pt.x - (DragSize.Width / 2),
                    pt.y - (DragSize.Height / 2)), DragSize);
                    this.timerDragDelay.Enabled = true;
                }
            }
            base.OnMouseDown(e);
        }
        /// <summary>
        /// OnMouseUp
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Clearing the rectangle and stopping the timer means a click released before the
            // delay never becomes a drag.
            DragDropRectangle = Rectangle.Empty;
            this.timerDragDelay.Enabled = false;
            base.OnMouseUp(e);
        }
        /// <summary>
        /// OnDragOver
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragOver(DragEventArgs e)
        {
            if (this.AllowDrop)
            {
                // Drag events report screen coordinates, so the point is converted to client space
                // before hit testing; HitTest gives -1 when the point is not over a row.
                int currentIndex = this.HitTest(PointToClient(new Point(
                e.X, e.Y)).X, PointToClient(new Point(e.X, e.Y)).Y).RowIndex;

                // Repaints and scrolls only when the hovered row changes, not on every DragOver
                // event.
                if (DragDropCurrentIndex != currentIndex)
                {
                    DragDropCurrentIndex = currentIndex;
                    this.Invalidate();
                    // Scrolling
                    if (this.FirstDisplayedScrollingRowIndex == DragDropCurrentIndex && DragDropCurrentIndex > 0)
                    {
                        this.FirstDisplayedScrollingRowIndex = DragDropCurrentIndex - 1;
                    }
                    else if (this.FirstDisplayedScrollingRowIndex + this.DisplayedRowCount(false) == DragDropCurrentIndex && this.FirstDisplayedScrollingRowIndex < Rows.Count - 1)
                    {
                        this.FirstDisplayedScrollingRowIndex = this.FirstDisplayedScrollingRowIndex + 1;
                    }
                }
                // Hovering over the source row itself shows no effect, so a drop there is refused.
                if (DragDropSourceIndex != DragDropCurrentIndex)
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            base.OnDragOver(e);
        }
        /// <summary>
        /// OnDragDrop
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            if (this.AllowDrop)
            {
                if (drgevent.Effect == DragDropEffects.Move)
                {
                    System.Drawing.Point cp = this.PointToClient(new System.Drawing.Point(
                    drgevent.X, drgevent.Y));

                    DragDropTargetIndex = this.HitTest(cp.X, cp.Y).RowIndex;

                    if (DragDropTargetIndex > -1 & DragDropCurrentIndex < RowCount)
                    {
                        // Resetting to -1 stops the insertion line from being painted once the
                        // drop is done.
                        DragDropCurrentIndex = -1;
                        DataGridViewRow dr = drgevent.Data.GetData(typeof(DataGridViewRow)) as
                        DataGridViewRow;

                        // remove the currente row place
                        this.Rows.RemoveAt(DragDropSourceIndex);
                        // Take care of the shift that occurs due to the horizontal drop
                        if (DragDropTargetIndex > DragDropSourceIndex)
                        {
                            // Example: moving row 2 to target 5. After row 2 is removed, the
                            // former row 5 sits at index 4, so inserting at 4 places the dragged
                            // row just before it.
                            DragDropTargetIndex--;
                        }
                        this.Rows.Insert(DragDropTargetIndex, dr);
                        // to highlight it because it goes unhighlighted
                        this.Rows[DragDropTargetIndex].Selected = true;
                        // This will fix a bug where Current Cell would be on the last row
                        this.CurrentCell = this[0, DragDropTargetIndex];
                    }
                }
            }
            base.OnDragDrop(drgevent);
        }
        /// <summary>
        /// OnCellPainting
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            // Give a visual line to note that user is dragging
            if (DragDropCurrentIndex > -1)
            {
                // The line is drawn 1 pixel above the hovered row's cells, marking where the
                // dragged row will be inserted: before that row.
                if (e.RowIndex == DragDropCurrentIndex)
                {
                    if ((DragDropSourceIndex != DragDropCurrentIndex) && DragDropCurrentIndex < RowCount)
                    {
                        Pen p = new Pen(Color.Red, 1);
                        e.Graphics.DrawLine(p, e.CellBounds.Left, e.CellBounds.Top - 1, e.CellBounds.Right,
                        e.CellBounds.Top - 1);
                    }
                }
            }
            base.OnCellPainting(e);
        }
    }
}
