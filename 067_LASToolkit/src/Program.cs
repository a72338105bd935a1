using System;
using System.Windows;

namespace LASToolkit
{
    /// <summary>
    /// Starts the toolkit: "-Mode Import" opens the import window, any other mode the viewer.
    /// TemplateSelect also passes "-Template name" for a template manager window that the tree lacks.
    /// </summary>
    public class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string mode = GetArgument(args, "-Mode");
            Window window = string.Compare(mode, "Import", StringComparison.OrdinalIgnoreCase) == 0
                ? (Window)new Views.Import()
                : new Views.Viewer();
            new Application().Run(window);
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
