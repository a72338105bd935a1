using System;
using System.IO;
using System.Windows.Forms;

namespace GridColouring
{
    static class Program
    {
        /// <summary>
        /// The command is the form's: "-sun" opens the sun shading tab; the path of a settings file
        /// applies that file in text-only mode.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string strCommand = args.Length > 0 ? args[0] : "";
            Application.EnableVisualStyles();
            Application.Run(new GridColorForm(strCommand, File.Exists(strCommand)));
        }
    }
}
