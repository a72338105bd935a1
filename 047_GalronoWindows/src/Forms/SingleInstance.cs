using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Galrono.SingleInstance;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// One running copy per program: the program is named by the assembly that asks, and
    /// Galrono.SingleInstance.SingleInstanceCheck holds the named mutex.
    /// </summary>
    public static class SingleInstance
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        // The programs whose name this process has claimed.
        private static readonly List<string> _claimed = new List<string>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAlreadyRunning()
        {
            return IsAlreadyRunning(Assembly.GetCallingAssembly(), false);
        }

        /// <summary>
        /// With bringToFront, a copy found running is brought to the front: its open form when it
        /// runs in this process (the host), else the main window of its process.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAlreadyRunning(bool bringToFront)
        {
            return IsAlreadyRunning(Assembly.GetCallingAssembly(), bringToFront);
        }

        private static bool IsAlreadyRunning(Assembly program, bool bringToFront)
        {
            string name = program.GetName().Name;
            bool running = SingleInstanceCheck.IsAlreadyRunning(name);
            Form open = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form.GetType().Assembly == program)
                {
                    open = form;
                    break;
                }
            }

            // In the host every program runs in one process and the name stays claimed while it
            // lives, so where this process holds the claim, a program runs while a form of it is
            // open.
            if (!running)
                _claimed.Add(name);
            if (_claimed.Contains(name))
                running = open != null;

            if (running && bringToFront)
            {
                if (open != null)
                {
                    open.Activate();
                    return running;
                }

                int id = Process.GetCurrentProcess().Id;
                foreach (Process process in Process.GetProcessesByName(name))
                {
                    if (process.Id != id && process.MainWindowHandle != IntPtr.Zero)
                    {
                        SetForegroundWindow(process.MainWindowHandle);
                    }
                }
            }
            return running;
        }
    }
}
