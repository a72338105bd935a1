/*
 * Starts the WPF application unless SingleInstance reports one already running.
 */
using System;
using System.Windows;
using Galrono.Windows.Forms;

namespace CommandSearch
{
    public class EntryPoint
    {
        [STAThread]
        private static void Main()
        {
            if (!SingleInstance.IsAlreadyRunning(true))
            {
                App app = new App();
                // Must come before Run so that StartupUri is set and WindowSearch opens.
                app.InitializeComponent();
                app.Run();
            }
        }
    }
}
