using System;
using System.Windows.Forms;

// Galrono dependencies
using Galrono.Windows.Forms;

namespace BraneTra
{
    /// <summary>
    /// This Dialog Box provides the user with the options of managing
    /// drarania exports.
    /// 
    /// The caller needs to specify which Dialog Box to launch using 
    ///           [dialogType] (Same format as MAP Command Arguments)
    /// 
    /// </summary>
    internal static class Program
    {
        // Keep reference to form to keep form alive
        private static FormDraraniaConnection _defaultForm1 = null;
        /// <summary>
        /// Each dialog type has its own field, so opening one never replaces the reference held for
        /// another.
        /// </summary>
        private static FormDraraniaImport _defaultForm2 = null;
        private static FormDraraniaTemplate _defaultForm3 = null;
        private static FormDraraniaRefresh _defaultForm4 = null;
        private static FormDraraniaSelect _defaultForm5 = null;
        private static FormDraraniaDelete _defaultForm6 = null;

        /// <summary>
        /// This is the main entry point for the application.
        /// 
        /// It is mandated that this method use the Main() function signature
        /// to allow external applications and map commands to trigger the
        /// particular action.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // A second launch returns at once, before any settings or forms are touched.
            if (SingleInstance.IsAlreadyRunning()) return;

            // Unhandled UI exceptions are rethrown rather than shown in the default Windows Forms
            // error dialog, so a failure ends the stand-alone run.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

            // With no argument the connect dialog opens; an argument matching no case falls
            // through the switch and the process exits without showing anything.
            string dialogType = "connect";

            // Enable MAP Stand-Alone Execution Command argument 
            Application.EnableVisualStyles();
            // Both visual style calls must run before the first form is created, so they come
            // before the switch.
            Application.SetCompatibleTextRenderingDefault(false);

            // Only the first argument is read, and it is lower-cased so any casing of a dialog
            // name matches.
            if (args.Length > 0)
            {
                // In case of the "command line" lists these options in lower-case
                dialogType = args[0].ToLower();
            }

            switch (dialogType)
            {
                case "connect":
                    // Settings are loaded before Application.Run, so the form has them before its
                    // message loop starts.
                    _defaultForm1 = new FormDraraniaConnection();
                    _defaultForm1.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_defaultForm1);
                    break;
                case "import":
                    _defaultForm2 = new FormDraraniaImport();
                    _defaultForm2.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_defaultForm2);
                    break;
                case "opentemplate":
                    _defaultForm3 = new FormDraraniaTemplate();
                    _defaultForm3.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_defaultForm3);
                    break;
                case "refresh":
                    _defaultForm4 = new FormDraraniaRefresh();
                    _defaultForm4.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_defaultForm4);
                    break;
                case "select":
                    _defaultForm5 = new FormDraraniaSelect();
                    _defaultForm5.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_defaultForm5);
                    break;
                case "delete":
                    _defaultForm6 = new FormDraraniaDelete();
                    _defaultForm6.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_defaultForm6);
                    break;
            }
        }

        /// <summary>
        /// These wrappers are called by the LiveX dll when invoked by the 
        /// Client (Just like the TuiTemps, etc)
        /// </summary>
        public static bool ShowConnectionDlg(int hMainWnd)
        {
            try
            {
                // The entry points return false when another copy is running, so the host gets no
                // dialog and no message; only the Select dialog skips this check.
                if (SingleInstance.IsAlreadyRunning()) return false;

                // The form is held in a static field because Show returns at once and nothing else
                // keeps a reference to the modeless form.
                _defaultForm1 = new FormDraraniaConnection();
                _defaultForm1.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                // The host handle makes the host window the owner, so the dialog stays above it
                // and closes or minimises with it.
                _defaultForm1.Show(GetWindowWrapper(hMainWnd));
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and reported as false, so no exception crosses
                // back into the host caller.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        public static bool ShowImportDlg(int hMainWnd)
        {
            try
            {
                if (SingleInstance.IsAlreadyRunning()) return false;

                _defaultForm2 = new FormDraraniaImport();
                _defaultForm2.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _defaultForm2.Show(GetWindowWrapper(hMainWnd));

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        public static bool ShowTemplateDlg(int hMainWnd)
        {
            try
            {
                if (SingleInstance.IsAlreadyRunning()) return false;

                _defaultForm3 = new FormDraraniaTemplate();
                _defaultForm3.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _defaultForm3.Show(GetWindowWrapper(hMainWnd));

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        public static bool ShowRefreshDlg(int hMainWnd)
        {
            try
            {
                if (SingleInstance.IsAlreadyRunning()) return false;

                _defaultForm4 = new FormDraraniaRefresh();
                _defaultForm4.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _defaultForm4.Show(GetWindowWrapper(hMainWnd));

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        public static bool ShowSelectDlg(int hMainWnd )
        {
            try
            {
                // Always Show the Select Dialog, even if already open ...
                _defaultForm5 = new FormDraraniaSelect();
                _defaultForm5.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _defaultForm5.Show(GetWindowWrapper(hMainWnd));

                // Unlike the other entry points, this one reports the form's own load result, so a
                // caller can see a failed load even though Show returned.
                return _defaultForm5.LoadedSuccessfully;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        public static bool ShowDeleteDlg(int hMainWnd)
        {
            try
            {
                if (SingleInstance.IsAlreadyRunning()) return false;

                _defaultForm6 = new FormDraraniaDelete();
                _defaultForm6.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _defaultForm6.Show(GetWindowWrapper(hMainWnd));

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Converts the Window Handle into a Wrapper for setting the 
        /// window owner to MAP.
        /// 
        /// Reference: https://msdn.microsoft.com/en-us/library/system.windows.forms.iwin32window(v=vs.110).aspx
        /// 
        /// </summary>
        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // Create the wrapper ...
            IntPtr ptrWnd = new IntPtr(hMainWnd);
            // The int handle is widened to IntPtr; an invalid handle is not checked here and is
            // only passed on to Show.
            WindowWrapper window = new WindowWrapper(ptrWnd);

            return window;
        }
    }
}
