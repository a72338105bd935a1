using System;
using System.Windows;

namespace LASToolkit
{
    /// <summary>
    /// Starts the toolkit: "-Mode Import" opens the import window, "-Mode NoCheck -Template name"
    /// (from TemplateSelect) the template manager with that template chosen, any other mode the
    /// viewer.
    /// </summary>
    public class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                string mode = GetArgument(args, "-Mode");
                Window window;
                if (string.Compare(mode, "Import", StringComparison.OrdinalIgnoreCase) == 0)
                    window = new Views.Import();
                else if (string.Compare(mode, "NoCheck", StringComparison.OrdinalIgnoreCase) == 0)
                    window = new Views.TemplateManager(GetArgument(args, "-Template"));
                else
                    window = new Views.Viewer();
                new Application().Run(window);
            }
            catch (Exception ex)
            {
                // Without a host the windows' constructors throw GalronoFatalErrorException.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The value after the named switch, or an empty string when the switch is absent.
        /// </summary>
        internal static string GetArgument(string[] args, string name)
        {
            int index = Array.FindIndex(args, a => string.Compare(a, name, StringComparison.OrdinalIgnoreCase) == 0);
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : string.Empty;
        }
    }
}
