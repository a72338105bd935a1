using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace FavouriteTables
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                Application.EnableVisualStyles();
                Application.Run(new FormFavouriteTables());
            }
        }
    }
}
