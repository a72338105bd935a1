/*
 * Starts the importer form either as a standalone application or as a modeless window owned by a
 * host window given by its native handle. Both paths first check for a running instance. Main
 * takes the input and output file names from the command line. ShowGasImporterDlg takes them from
 * its caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace GASImporter
{
    internal class Program
    {
        #region Instance Variables

        /// <summary>
        /// Keeps the form created by ShowGasImporterDlg referenced after that method returns, since
        /// Show does not wait for the form to close.
        /// </summary>
        private static GasImporterForm _defaultForm;

        #endregion

        #region Public Methods

        [STAThread]
        private static void Main(string[] args)
        {
            // Check if there is already one instance running
            if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
            {
                // Ensure that general unhandled exceptions are not swallowed
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

                // ------ retrieve arguments -------
                string inputFile = "";
                string outputFile = "";

                // Enable modern OS styles.
                Application.EnableVisualStyles();
                Application.DoEvents();

                // With fewer than two arguments both names stay empty strings, so a lone argument
                // is ignored; arguments past the second are also ignored.
                if (args.Length > 1)
                {
                    inputFile = args[0];
                    outputFile = args[1];
                }

                // Run the application
                Application.Run(new GasImporterForm(inputFile, outputFile));
            }
            else
            {
                // A second instance only reports the error and never creates a form.
                MessageBox.Show(Resource.ErrorAlreadyRunning);
                Application.Exit();
            }
        }

        /// <summary>
        /// Shows the importer dialog owned by the given host window.
        /// </summary>
        public static bool ShowGasImporterDlg(int hMainWnd, string inputFilename, string outputFilename)
        {
            // Any exception while creating or showing the form is shown in a message box and
            // turned into false, so callers see only the result.
            try
            {
                // Check if there is already one instance running
                if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new GasImporterForm(inputFilename, outputFilename);
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }

                return false;
            }
            catch (System.Exception error)
            {
                MessageBox.Show(error.ToString());
                return false;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "uint")]
        private static Galrono.Windows.Forms.WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // Wraps the host's integer handle so it can serve as the form's owner window.
            System.IntPtr ip = new System.IntPtr(hMainWnd);
            return new Galrono.Windows.Forms.WindowWrapper(ip);
        }
        #endregion
    }
}
