#region Imports

using System;
using System.Windows;
using System.Reflection;
using System.Runtime.InteropServices;


#endregion
namespace LASManager
{
    /// <summary>
    /// Default program.
    /// </summary>
    public class Program
    {
        #region Fields

        /// <summary>
        /// Bootstrapper for LASProcBootstrapper
        /// </summary>
        private static LASProcBootStrapper _bootstrapper;

        #endregion
        #region Functions

        /// <summary>
        /// Program entry point.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Only one viewer runs at a time; a second launch exits silently.
                if (!Galrono.WPF.Windows.SingleInstance.IsAlreadyRunning())
                {
                    Application app = new Application();
                    _bootstrapper = new LASProcBootStrapper();
                    _bootstrapper.DisplayRootView(typeof(Galrono.WPF.CaliburnMicro.IShell));
                    app.Run();
                    // Runs after app.Run returns, that is once the application has shut down.
                    Cleanup();
                }
            }
            catch (COMException)
            {
                MessageBox.Show(Properties.Resources.VALID_MAPINFO_INSTANCE);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// Entry point if its an in proc hosted app.
        /// </summary>
        /// <param name="hMainWnd">The handle of the MapInfo main window.</param>
        public static bool ShowLASManagerDlg(Int32 hMainWnd)
        {
            // Hosted entry point: no Application is created or run here, since the host process
            // supplies the message loop.
            try
            {
                if (!Galrono.WPF.Windows.SingleInstance.IsAlreadyRunning())
                {
                    // Set so WPF resources load from this assembly when the entry assembly belongs
                    // to the host.
                    Application.ResourceAssembly = Assembly.GetExecutingAssembly();
                    _bootstrapper = new LASProcBootStrapper();
                    _bootstrapper.DisplayRootView(typeof(Galrono.WPF.CaliburnMicro.IShell));
                    // The bootstrapper is disposed when the host unloads the domain, because
                    // app.Run never returns here.
                    AppDomain.CurrentDomain.DomainUnload += new EventHandler(CurrentDomain_DomainUnload);
                    return true;
                }

                // False tells the host that no new window was opened, either because one is
                // already running or because startup failed.
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Handles the DomainUnload event of the CurrentDomain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void CurrentDomain_DomainUnload(object sender, EventArgs e)
        {
            Cleanup();
        }

        /// <summary>
        /// Cleanup resources.
        /// </summary>
        private static void Cleanup()
        {
            // The null check and reset make repeated calls harmless.
            if (_bootstrapper != null)
            {
                _bootstrapper.Dispose();
                _bootstrapper = null;
            }   
        }

        #endregion
    }
}
