using System;
using System.Windows.Forms;

namespace ViewDownholeDataIn3D
{
    static class Program
    {
        /// <summary>
        /// Starts the form on its own; it reads the host's open drillhole project when it loads.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ViewDownholeDataIn3DForm());
        }
    }
}
