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
        private static FormDraraniaConnection _connectionForm = null;
        /// <summary>
        /// Each dialog type has its own field, so opening one never replaces the reference held for
        /// another.
        /// </summary>
        private static FormDraraniaImport _importForm = null;
        private static FormDraraniaTemplate _templateForm = null;
        private static FormDraraniaRefresh _refreshForm = null;
        private static FormDraraniaSelect _selectForm = null;
        private static FormDraraniaDelete _deleteForm = null;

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
                    _connectionForm = new FormDraraniaConnection();
                    _connectionForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_connectionForm);
                    break;
                case "import":
                    _importForm = new FormDraraniaImport();
                    _importForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_importForm);
                    break;
                case "opentemplate":
                    _templateForm = new FormDraraniaTemplate();
                    _templateForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_templateForm);
                    break;
                case "refresh":
                    _refreshForm = new FormDraraniaRefresh();
                    _refreshForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_refreshForm);
                    break;
                case "select":
                    _selectForm = new FormDraraniaSelect();
                    _selectForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_selectForm);
                    break;
                case "delete":
                    _deleteForm = new FormDraraniaDelete();
                    _deleteForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);
                    Application.Run(_deleteForm);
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
                _connectionForm = new FormDraraniaConnection();
                _connectionForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                // The host handle makes the host window the owner, so the dialog stays above it
                // and closes or minimises with it.
                _connectionForm.Show(GetWindowWrapper(hMainWnd));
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

                _importForm = new FormDraraniaImport();
                _importForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _importForm.Show(GetWindowWrapper(hMainWnd));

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

                _templateForm = new FormDraraniaTemplate();
                _templateForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _templateForm.Show(GetWindowWrapper(hMainWnd));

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

                _refreshForm = new FormDraraniaRefresh();
                _refreshForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _refreshForm.Show(GetWindowWrapper(hMainWnd));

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
                _selectForm = new FormDraraniaSelect();
                _selectForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _selectForm.Show(GetWindowWrapper(hMainWnd));

                // Unlike the other entry points, this one reports the form's own load result, so a
                // caller can see a failed load even though Show returned.
                return _selectForm.LoadedSuccessfully;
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

                _deleteForm = new FormDraraniaDelete();
                _deleteForm.LoadGalronoSettings(BraneTra.Properties.Settings.Default);

                _deleteForm.Show(GetWindowWrapper(hMainWnd));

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
            return new WindowWrapper(ptrWnd);
        }
    }
}
