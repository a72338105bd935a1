/*
 * Opens either a drillhole export form or a table export wizard, standalone through Main or from a
 * host window handle through the two public Show methods. Each path first calls
 * SingleInstance.IsAlreadyRunning and shows nothing when it returns true. Each form receives
 * LoadGalronoSettings2 before it is shown: Main passes Application.ExecutablePath, while the Show
 * methods pass EXE_PATH.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace SynelinExporter {
    public class Program {

        /// <summary>
        /// Built from the application base directory plus a fixed file name, so the Show methods do
        /// not depend on the process's startup executable.
        /// </summary>
        private static string EXE_PATH = (AppDomain.CurrentDomain.BaseDirectory + "\\SynelinExporter.exe");

        [STAThread]
        public static void Main(string[] args) {
            if (!SingleInstance.IsAlreadyRunning()) {

                // ThrowException lets UI-thread exceptions propagate instead of being routed to
                // Application.ThreadException.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                Arguments arguments = new Arguments(args);
                bool modeDefined = false;

                // A Mode of DHExport picks the drillhole form, and TableExport picks the wizard.
                if (arguments["Mode"]!= null && arguments["Mode"].Equals("DHExport")) {
                    modeDefined = true;
                    DrillholeExportMain drillholeExportMain = new DrillholeExportMain();
                    drillholeExportMain.LoadGalronoSettings2(Properties.Settings.Default, Application.ExecutablePath);
                    Application.Run(drillholeExportMain);
                }
                else if (arguments["Mode"] != null && arguments["Mode"].Equals("TableExport")) {
                    modeDefined = true;
                    Wizard wizard = new Wizard();
                    wizard.LoadGalronoSettings2(Properties.Settings.Default, Application.ExecutablePath);
                    Application.Run(wizard);
                }

                // Any other Mode, or none at all, falls back to the drillhole form.
                if (!modeDefined) {
                    DrillholeExportMain drillholeExportMain = new DrillholeExportMain();
                    drillholeExportMain.LoadGalronoSettings2(Properties.Settings.Default, Application.ExecutablePath);
                    Application.Run(drillholeExportMain);
                }
            }
        }

        public static bool ShowWizardDialog(int hMainWnd) {
            try {
                if (!SingleInstance.IsAlreadyRunning()) {
                    Wizard wizard = new Wizard();

                    wizard.LoadGalronoSettings2(Properties.Settings.Default, EXE_PATH);

                    // Show is modeless, so this returns once the wizard is displayed, with
                    // whatever LoadedSuccessfully holds at that moment.
                    wizard.Show(GetWindowWrapper(hMainWnd));
                    return wizard.LoadedSuccessfully;
                }
                else {
                    // Another running instance means no form opens and the caller gets false.
                    return false;
                }
            }
            catch (Exception ex) {
                // Any failure, including one in settings loading, shows the full exception text
                // and returns false.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        public static bool ShowDHExportDialog(int hMainWnd) {
            try {
                if (!SingleInstance.IsAlreadyRunning()) {
                    DrillholeExportMain drillholeExportMain = new DrillholeExportMain();

                    drillholeExportMain.LoadGalronoSettings2(Properties.Settings.Default, EXE_PATH);

                    drillholeExportMain.Show(GetWindowWrapper(hMainWnd));
                    return drillholeExportMain.LoadedSuccessfully;
                }
                else {
                    return false;
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Wraps the host's raw handle so it can be passed to Show as the owner window.
        /// </summary>
        private static WindowWrapper GetWindowWrapper(int hMainWnd) {
            IntPtr ptr = new IntPtr(hMainWnd);
            return new WindowWrapper(ptr);

        }
    }
}
