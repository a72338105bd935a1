using System;
using System.Windows.Forms;

namespace ImageUtility
{
    static class Program
    {
        /// <summary>
        /// Opens the image clip or reproject form; args as ImageReproject takes them ("clip" or
        /// "reproject", with or without a leading '-').
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new UI.ImageReproject(args));
        }
    }
}
