/*
 * Starts the profiler form, either as a standalone application through Main or as a window owned
 * by a host window handle through ShowProfilerDlg. Each path goes ahead only when
 * SingleInstance.IsAlreadyRunning reports false, then creates a FormProfiler, loads the saved user
 * settings into it and shows it. The two enums list the table kinds and mouse tools.
 */
using System;
using System.Windows.Forms;

namespace Profiler
{
    public enum TableTypeInfo
    { 
        Unknown,
        Grid,
        Galrono_Contour,
        Contour
    }

    public enum Tool
    {
		None,
		ZoomIn,
		ZoomOut,
		Pan,
		Info
	}

    public static class Program
    {
        /// <summary>
        /// Holds the form from the latest successful start; each start replaces it.
        /// </summary>
        private static FormProfiler _defaultForm = null;

        #region defaults
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
        [STAThread]
        static void Main()
        {
            if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
            {
                // Unhandled UI-thread exceptions are rethrown instead of being routed to
                // Application.ThreadException.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Application.DoEvents();
                _defaultForm = new FormProfiler();
                _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                Application.Run(_defaultForm);
            }
        }

        /// <summary>
        /// Shows the form without blocking and returns true; returns false when another instance
        /// runs or creation fails, showing the exception text first.
        /// </summary>
        public static bool ShowProfilerDlg(int hMainWnd)
        {
            try
            {
                if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new FormProfiler();
                    _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Get a window wrapper used by .NET and Win32
        /// </summary>
        /// <param name="hMainWnd">Handle to the main MapInfo window.</param>
        /// <returns></returns>
        private static Galrono.Windows.Forms.WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr ptp = new IntPtr(hMainWnd);
            return new Galrono.Windows.Forms.WindowWrapper(ptp);
        }
        #endregion
    }
}
