using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LocationDisplay
{
	/// <summary>
	/// Mouse hook reporting screen positions and clicks through OnMouseActivity. Inside the host
	/// (threadHook) a WH_MOUSE hook on the current thread sees the host's windows; a separate
	/// program needs the global low-level WH_MOUSE_LL hook. No caller listens for keys, so no
	/// keyboard hook is installed.
	/// </summary>
	public class UserActivityHook
	{
		public event MouseEventHandler OnMouseActivity;

		private delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

		private const int WH_MOUSE = 7;
		private const int WH_MOUSE_LL = 14;
		private const int WM_LBUTTONDOWN = 0x201;
		private const int WM_RBUTTONDOWN = 0x204;
		private const int WM_MBUTTONDOWN = 0x207;

		[StructLayout(LayoutKind.Sequential)]
		private struct POINT { public int x; public int y; }

		private IntPtr _hMouseHook = IntPtr.Zero;
		private HookProc _mouseHookProc;
		private bool _threadHook;

		public UserActivityHook(bool installMouseHook, bool installKeyboardHook, bool threadHook)
		{
			_threadHook = threadHook;
			if (installMouseHook)
			{
				Start();
			}
		}

		~UserActivityHook()
		{
			Stop();
		}

		public void Start()
		{
			if (_hMouseHook != IntPtr.Zero) return;
			_mouseHookProc = new HookProc(MouseHookProc);
			if (_threadHook)
			{
				_hMouseHook = SetWindowsHookEx(WH_MOUSE, _mouseHookProc, IntPtr.Zero, AppDomain.GetCurrentThreadId());
			}
			else
			{
				_hMouseHook = SetWindowsHookEx(WH_MOUSE_LL, _mouseHookProc, Marshal.GetHINSTANCE(typeof(UserActivityHook).Module), 0);
			}
			if (_hMouseHook == IntPtr.Zero)
			{
				throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
			}
		}

		public void Stop()
		{
			if (_hMouseHook != IntPtr.Zero)
			{
				UnhookWindowsHookEx(_hMouseHook);
				_hMouseHook = IntPtr.Zero;
			}
		}

		// Both MOUSEHOOKSTRUCT and MSLLHOOKSTRUCT start with the screen point.
		private int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			if (nCode >= 0 && OnMouseActivity != null)
			{
				POINT pt = (POINT)Marshal.PtrToStructure(lParam, typeof(POINT));
				MouseButtons button = MouseButtons.None;
				switch (wParam.ToInt32())
				{
					case WM_LBUTTONDOWN: button = MouseButtons.Left; break;
					case WM_RBUTTONDOWN: button = MouseButtons.Right; break;
					case WM_MBUTTONDOWN: button = MouseButtons.Middle; break;
				}
				OnMouseActivity(this, new MouseEventArgs(button, button == MouseButtons.None ? 0 : 1, pt.x, pt.y, 0));
			}
			return CallNextHookEx(_hMouseHook, nCode, wParam, lParam);
		}

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);

		[DllImport("user32.dll")]
		private static extern int UnhookWindowsHookEx(IntPtr idHook);

		[DllImport("user32.dll")]
		private static extern int CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);
	}
}
