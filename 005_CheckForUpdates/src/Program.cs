/*
 * Launches the update check either as a standalone program through Main or from a host through
 * ShowCheckForUpdatesDlg. Both paths return at once if another instance is running. They build an
 * argument array from variables read through an MIConnection and pass it to
 * CheckForUpdate.DisplayFeed. They show FormShowUpdate only when that returns true, and call
 * UpdateRegistry either way. Main shows the dialog modally, so the registry is written after it
 * closes. ShowCheckForUpdatesDlg shows it modelessly, so the registry is written while it is still
 * open.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace CheckForUpdates
{
    static class Program
    {

        /// <summary>
        /// Shared by both entry points; each call that displays the feed replaces it.
        /// </summary>
        private static FormShowUpdate _defaultForm;

        const string DISCOVER_MBX = "Discover.mbx";
        const string PROGRAM_TO_RUN = "CheckForUpdates.exe";
        const string ARG_EPN = "g_EPN";
        const string ARG_DSV_SPLASH = "g_DSV_SPLASH";
        const string ARG_FORCE_UPDATE = "g_FORCE_UPDATE";
        const string ARG_PROG_NAME = "-ProgName";
        const string ARG_DIS_VERSION = "-DisVersion";
        const string ARG_FORCE = "-Force";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning(true))
                {
                    // Lets exceptions on the UI thread propagate out of Application.Run into the
                    // catch below.
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    string[] discoverArgs = GetDiscoverArguments();

                    CheckForUpdate cfu = new CheckForUpdate();
                    if (cfu.DisplayFeed(discoverArgs))
                    {
                        _defaultForm = new FormShowUpdate(cfu);
                        _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                        Application.Run(_defaultForm);
                    }
                    // Also runs when nothing was shown, so the check date is still recorded if the
                    // feed was fetched.
                    cfu.UpdateRegistry();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private static string[] GetDiscoverArguments()
        {
            Galrono.MIConnection map = null;
            // If the connection fails, the message is shown and the array is returned with all
            // five entries null.
            string[] discoverArgs = new string[5];
            try
            {
                map = new Galrono.MIConnection(true, true);

                // Retrieve the access path from the Discover Mapbasic application.
                string discoverPath = map.GetMBXVariable(DISCOVER_MBX, ARG_EPN);
                string disUpdateVersion = map.GetMBXVariable(DISCOVER_MBX, ARG_FORCE_UPDATE);
                // The layout is the program name, then -ProgName with the g_EPN value, then -Force
                // with the g_FORCE_UPDATE value. DisplayFeed passes Force to Convert.ToBoolean, so
                // its text must read true or false in any case.
                discoverArgs[0] = PROGRAM_TO_RUN;
                discoverArgs[1] = ARG_PROG_NAME;
                discoverArgs[2] = discoverPath;
                discoverArgs[3] = ARG_FORCE;
                discoverArgs[4] = disUpdateVersion;
                  
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                map = null;
            }
            return discoverArgs;
        }

        /// <summary>
        /// hMainWnd is the host's window handle, used as the dialog's owner. The result is true
        /// only when the dialog was shown.
        /// </summary>
        public static bool ShowCheckForUpdatesDlg(Int32 hMainWnd)
        {
            bool result = false;
            try
            {
                if (!SingleInstance.IsAlreadyRunning(true))
                {
                    string[] discoverArgs = GetDiscoverArguments();

                    CheckForUpdate cfu = new CheckForUpdate();
                    if (cfu.DisplayFeed(discoverArgs))
                    {
                        _defaultForm = new FormShowUpdate(cfu);
                        _defaultForm.LoadGalronoSettings(Properties.Settings.Default);

                        // Show returns immediately, so the result and the registry update below do
                        // not wait for the user.
                        _defaultForm.Show(GetWindowWrapper(hMainWnd));
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    cfu.UpdateRegistry();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return result;
        }

        private static WindowWrapper GetWindowWrapper(Int32 hMainWnd)
        {
            IntPtr hand = new IntPtr(hMainWnd);
            return new WindowWrapper(hand);
        }

    }
}
