using System;
using System.Windows.Forms;

namespace GridUtilityBatch
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] Args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Command-line arguments go unchanged to the main form, and closing it ends the
            // message loop.
            Application.Run(new MainForm(Args));
        }
    }
}
