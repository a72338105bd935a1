/*
 * Starts the graphing application only when the single-instance check reports no copy already
 * running. It installs handlers for UI-thread and app-domain exceptions, shows a splash window,
 * builds the main form and applies command-line switches to it, hooks DotNetBar string
 * localization, then runs the message loop. Both exception handlers show an exception dialog and
 * exit when it returns Abort. If that dialog itself fails, they fall back to a plain message box
 * and exit.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Threading;
using Graphing.Splash;

namespace Graphing
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning(true))
            {
                // SetUnhandledExceptionMode must be called before any window is created, so both
                // calls come ahead of the splash and main form; the later CatchException call is
                // the one in force, routing UI-thread exceptions to Application_ThreadException.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                try
                {
                    Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Application_UnhandledException);
                    
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.DoEvents();

                    ShowSplash();

                    GraphingForm frmGraphing = new GraphingForm();

                    // Switches are matched case-insensitively and unknown ones are ignored. For
                    // example, "-Floating -file a.dat" turns off MDIMode and queues "a.dat" for
                    // loading.
                    for (int I = 0; I < args.Length; I++)
                    {
                        switch (args[I].ToLower())
                        {
                            case "-floating":
                                frmGraphing.MDIMode = false;
                                break;
                            case "-file":
                                // "-file" consumes the following argument as its path, so the
                                // index skips it. A trailing "-file" with nothing after it indexes
                                // past the array and lands in the catch below.
                                I++;
                                frmGraphing.AutoLoadFiles.Add(args[I]);
                                break;
                            case "-automap":
                                frmGraphing.AutoMap = true;
                                break;
                            case "-askfortable":
                                frmGraphing.AskForTable = true;
                                break;
                        }
                    }
                   
                    //this is a workaround for the problem where the "UI culture" for some .NET 2.0 localized controls
                    //is not set for some reason on Vista even when running in French and other cultures.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    DevComponents.DotNetBar.LocalizationKeys.LocalizeString += new DotNetBarManager.LocalizeStringEventHandler(LocalizeString);                        
                    
                    // Blocks until the main form closes.
                    Application.Run(frmGraphing);
                }
                catch (Exception exc)
                {
                    // Reached when startup fails or an exception escapes the message loop
                    // unhandled; it reports only the message text and ends the process with code
                    // 0.
                    MessageBox.Show(exc.Message);
                    Environment.Exit(0);
                }
            }
        }

        private static void ShowSplash()
        {
            // The Bitmap(Type, string) constructor loads "Splash.png" as an embedded resource
            // scoped to GraphingForm's namespace.
            SplashWindow.Current.Image =  new System.Drawing.Bitmap(typeof(GraphingForm), "Splash.png");
            SplashWindow.Current.ShowShadow = true;
            SplashWindow.Current.MinimumDuration = 3000;
            SplashWindow.Current.Show();

        }

        /// <summary>
        /// Every key, including the auto-hide button tooltip, leaves Handled false, so DotNetBar
        /// keeps its own text for all strings.
        /// </summary>
        private static void LocalizeString(object sender, LocalizeEventArgs e)
        {
            if (e.Key == DevComponents.DotNetBar.LocalizationKeys.BarAutoHideButtonTooltip)
            {
                e.Handled = false;
                return;
            }
            e.Handled = false;
        }

        /// <summary>
        /// Handles exceptions raised on any thread. If the cast to Exception or the dialog throws,
        /// the catch shows a generic message box and always exits.
        /// </summary>
        static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Galrono.Windows.ExceptionForm exceptionForm = new Galrono.Windows.ExceptionForm((Exception)e.ExceptionObject);
                DialogResult dialogResult = exceptionForm.ShowDialog();
                if (dialogResult == DialogResult.Abort)
                {
                    Application.Exit();
                }
            }
            catch
            {
                try
                {
                    MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Handles UI-thread exceptions under CatchException mode. Any dialog result other than
        /// Abort lets the application keep running.
        /// </summary>
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            try
            {
                Galrono.Windows.ExceptionForm exceptionForm = new Galrono.Windows.ExceptionForm(e.Exception);
                DialogResult dialogResult = exceptionForm.ShowDialog();
                if (dialogResult == DialogResult.Abort)
                {
                    Application.Exit();
                }
            }
            catch
            {
                try
                {
                    MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                } 
                finally
                {
                    Application.Exit();
                }
            }
        }
    }
}
