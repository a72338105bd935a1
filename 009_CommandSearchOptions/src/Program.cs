/*
 * Starts a FormCommandSearchOptions window in one of two ways: as the application's main form from
 * the command line, or as a modeless window owned by a caller-supplied window handle. Both paths
 * set the form's CommandSearchPID before showing it, and the command-line path reads that value
 * from a "-pid" argument.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace CommandSearchOptions
{
    static class Program
    {
        private static FormCommandSearchOptions _defaultForm;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The form only starts when SingleInstance.IsAlreadyRunning(true) returns false;
            // otherwise Main returns without showing anything.
            if (!SingleInstance.IsAlreadyRunning(true))
            {
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.DoEvents();

                var csf = new FormCommandSearchOptions();

                for (int i = 0; i < args.Length; i++)
                {
                    // Lowercasing makes the switch case-insensitive, so "-PID" also matches.
                    var arg = args[i].ToLower();
                    int commandSearchPID;

                    switch (arg)
                    {
                        case "-pid":
                            // If the next argument is missing or not an integer, CommandSearchPID
                            // stays unchanged; the loop then checks that value as a switch too,
                            // which matches nothing.
                            if (i + 1 < args.Length && Int32.TryParse(args[i + 1], out commandSearchPID))
                            {
                                csf.CommandSearchPID = commandSearchPID;
                            }

                            break;
                    }
                }

                Application.Run(csf);
            }
        }

        public static bool ShowCommandSearchOptionsDlg(int hMainWnd, int pid)
        {
            try
            {
                // Each call replaces the form held in _defaultForm with a new one.
                _defaultForm = new FormCommandSearchOptions();
                _defaultForm.CommandSearchPID = pid;

                // Show is modeless, so true is returned once the window appears, owned by the
                // wrapped handle.
                _defaultForm.Show(GetWindowWrapper(hMainWnd));
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            var hMainWndPtr = new IntPtr(hMainWnd);
            return new WindowWrapper(hMainWndPtr);
        }
    }
}
