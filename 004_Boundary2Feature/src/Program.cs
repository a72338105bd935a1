/*
 * Runs FormBoundaryConverter as the application's main form, with visual styles enabled.
 */
using System;
using System.Windows.Forms;

namespace Boundary2Feature
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormBoundaryConverter());
        }
    }
}
