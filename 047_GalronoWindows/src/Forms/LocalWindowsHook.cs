using System;
using System.Runtime.InteropServices;

namespace Galrono.Windows.Forms
{
    public enum HookType : int
    {
        WH_JOURNALRECORD = 0,
        WH_JOURNALPLAYBACK = 1,
        WH_KEYBOARD = 2,
        WH_GETMESSAGE = 3,
        WH_CALLWNDPROC = 4,
        WH_CBT = 5,
        WH_SYSMSGFILTER = 6,
        WH_MOUSE = 7,
        WH_HARDWARE = 8,
        WH_DEBUG = 9,
        WH_SHELL = 10,
        WH_FOREGROUNDIDLE = 11,
        WH_CALLWNDPROCRET = 12,
        WH_KEYBOARD_LL = 13,
        WH_MOUSE_LL = 14
    }

    public class HookEventArgs : EventArgs
    {
        public int HookCode;
        public IntPtr wParam;
        public IntPtr lParam;
    }

    /// <summary>
    /// A Windows hook on the current thread: HookInvoked is raised for each call of the hook, and
    /// the call is then passed on to the next hook.
    /// </summary>
    public class LocalWindowsHook
    {
        public delegate int HookProc(int code, IntPtr wParam, IntPtr lParam);
        public delegate void HookEventHandler(object sender, HookEventArgs e);

        public event HookEventHandler HookInvoked;

        private IntPtr _hhook = IntPtr.Zero;
        private HookProc _filterFunc;
        private HookType _hookType;

        public LocalWindowsHook(HookType hook)
        {
            _hookType = hook;
            _filterFunc = new HookProc(this.CoreHookProc);
        }

        private int CoreHookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            if (HookInvoked != null)
            {
                HookEventArgs e = new HookEventArgs();
                e.HookCode = code;
                e.wParam = wParam;
                e.lParam = lParam;
                HookInvoked(this, e);
            }
            return CallNextHookEx(_hhook, code, wParam, lParam);
        }

        public void Install()
        {
            _hhook = SetWindowsHookEx(_hookType, _filterFunc, IntPtr.Zero, AppDomain.GetCurrentThreadId());
        }

        public void Uninstall()
        {
            UnhookWindowsHookEx(_hhook);
            _hhook = IntPtr.Zero;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(HookType code, HookProc func, IntPtr hInstance, int threadID);

        [DllImport("user32.dll")]
        private static extern int UnhookWindowsHookEx(IntPtr hhook);

        [DllImport("user32.dll")]
        private static extern int CallNextHookEx(IntPtr hhook, int code, IntPtr wParam, IntPtr lParam);
    }
}
