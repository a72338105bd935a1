/*
 * Lets MouseHover fire again each time the pointer settles at a new spot inside the grid, rather
 * than once per entry. OnMouseHover records a hover-sized rectangle at the pointer and sets
 * _needHover. OnMouseMove then re-arms Win32 hover tracking through TrackMouseEvent once the
 * pointer leaves that rectangle. OnMouseEnter also sets _needHover.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SectionManager
{
  class GalronoDataGridView : DataGridView
  {
    [DllImport("user32.dll")]
    static extern int TrackMouseEvent(ref TRACKMOUSEEVENT lpEventTrack);



    /// <summary>
    /// Mirrors the Win32 TRACKMOUSEEVENT layout; cbSize must hold the struct's marshalled size.
    /// </summary>
    public struct TRACKMOUSEEVENT
    {
      public Int32 cbSize;
      [MarshalAs(UnmanagedType.U4)]
      public TMEFlags dwFlags;
      public IntPtr hWnd;
      public UInt32 dwHoverTime;

      public TRACKMOUSEEVENT(TMEFlags dwFlags, IntPtr hWnd, UInt32 dwHoverTime)
      {
        this.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(TRACKMOUSEEVENT));
        this.dwFlags = dwFlags;
        this.hWnd = hWnd;
        this.dwHoverTime = dwHoverTime;
      }
    }
    [Flags]
    public enum TMEFlags : uint
    {
      TME_CANCEL = 0x80000000,
      TME_HOVER = 0x00000001,
      TME_LEAVE = 0x00000002,
      TME_NONCLIENT = 0x00000010,
      TME_QUERY = 0x40000000
    }


    private TRACKMOUSEEVENT _tme;
    /// <summary>
    /// Set when hover tracking needs re-arming; cleared after each TrackMouseEvent call.
    /// </summary>
    private bool _needHover = false;

    protected override void OnMouseHover(EventArgs e)
    {
      base.OnMouseHover(e);
      _needHover = true;
      // Rectangle is in client coordinates, matching MouseEventArgs.Location, with the pointer at
      // its top-left corner.
      _rectangle = new Rectangle(this.PointToClient(Control.MousePosition), SystemInformation.MouseHoverSize);
    }

    Rectangle _rectangle = new Rectangle(Control.MousePosition, SystemInformation.MouseHoverSize);

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      // With hover size 4x4 at (10,10), a move to (15,10) falls outside and re-arms tracking.
      if (_needHover && !_rectangle.Contains(e.Location))
      {
        _tme = new TRACKMOUSEEVENT();
        _tme.hWnd = this.Handle;
        _tme.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(TRACKMOUSEEVENT));
        _tme.dwFlags = TMEFlags.TME_HOVER;
        // Uses the system hover delay.
        _tme.dwHoverTime = (uint)SystemInformation.MouseHoverTime;
        GalronoDataGridView.TrackMouseEvent(ref _tme);
        _needHover = false;
      }
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      _needHover = true;
      base.OnMouseEnter(e);
    }
  }
}
