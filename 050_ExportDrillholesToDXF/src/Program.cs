/*
 * Starts the export dialog either as a standalone application through Main or from a host that
 * passes its main window handle to ShowExportDrillholesDlg; both paths do nothing if another
 * instance is already running.
 */
using System;
using System.Windows.Forms;

using Galrono.Windows.Forms;

using ExportDrillholesToDXF.Properties;

namespace ExportDrillholesToDXF
{
    internal static class Program
    {
        /// <summary>
        /// Keeps a reference to the modeless dialog after ShowExportDrillholesDlg returns.
        /// </summary>
        private static FormExportDrillholes _defaultForm;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormExportDrillholes());
            }
        }

        public static bool ShowExportDrillholesDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new FormExportDrillholes();
                    _defaultForm.LoadGalronoSettings(Settings.Default);
                    // Show is modeless, so the call returns right after Load has run and reports
                    // whether the project was found; any exception is shown to the user and yields
                    // false.
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return _defaultForm.LoadedSuccessfully;
                }
                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr intPtr = new IntPtr(hMainWnd);

            return new WindowWrapper(intPtr);
        }
    }
}
