using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace Classifer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (SingleInstance.IsAlreadyRunning() == false)
            {
                Application.EnableVisualStyles();
                Application.Run(new Form1());
            }
        }
    }
}
