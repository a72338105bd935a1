namespace TableValidator
{
    using System;
    using System.Windows.Forms;
    using Galrono.Windows.Forms;
    using TableValidator.UI;

    /// <summary>
    /// Main program entry point.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// <param name="args">Command line args.  Mode=Setup (or no Mode) for the setup dialog, any other Mode for the data entry dialog</param>
        [STAThread]
        private static void Main(string[] args)
        {
            // If another instance is running, the process exits without showing a window.
            if (!SingleInstance.IsAlreadyRunning())
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Arguments arguments = new Arguments(args);
                Form mainDlg;
                // Only the exact, case-sensitive value "Setup" or a missing Mode opens the setup
                // dialog; any other value opens data entry.
                if (arguments["Mode"] != null)
                {
                    if (arguments["Mode"].Equals("Setup"))
                        mainDlg = new DigitisingSetup();
                    else
                        mainDlg = new DataEntry();
                }
                else
                {
                    mainDlg = new DigitisingSetup();
                }

                // This modal loop is used only when running on its own; when hosted, the Show
                // methods are used instead.
                Application.Run(mainDlg);
            }
        }

        /// <summary>
        /// Displays the top level digitising setup dialog.
        /// </summary>
        /// <param name="hMainWnd">MapInfo main window handle.</param>
        /// <returns>Bool indicating success or failure to launch the application.</returns>
        public static bool ShowSetupDlg(int hMainWnd)
        {
            try
            {
                // This returns false when another instance is running, so the host can tell that
                // nothing opened.
                if (!SingleInstance.IsAlreadyRunning())
                {
                    UtilityForm setupDlg = new DigitisingSetup();

                    // pass current MapInfo user settings to the UI for setting up default styles etc.
                    setupDlg.LoadGalronoSettings(Properties.Settings.Default);

                    // The form is shown modelessly and owned by the host main window, so it stays
                    // above that window, and the call returns at once.
                    setupDlg.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The exception is shown to the user and the method returns false instead of
                // letting the error pass back into the host.
                MessageBox.Show(ex.ToString());
                return false; 
            }
        }

        /// <summary>
        /// Display the tool edit dialogue.
        /// </summary>
        /// <param name="hMainWnd">MapInfo main window handle.</param>
        /// <returns>Bool indicating success or failure to launch the application.</returns>
        public static bool ShowEditDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
                {
                    UtilityForm editDlg = new DataEntry();
                    // pass current MapInfo user settings to the UI for setting up default styles etc.
                    editDlg.LoadGalronoSettings(Properties.Settings.Default);
                    editDlg.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false; 
            }
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // The window handle comes in as a 32-bit int and is widened to IntPtr for the owner
            // wrapper.
            IntPtr wndPtr = new IntPtr(hMainWnd);
            return new WindowWrapper(wndPtr);
        }
    }
}
