using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Galrono.Tests.LASManagerTests
{
    // WPF does not run here: the views are read as the window manager binds them, by name to their view models.
    public class ViewTests
    {
        /// <summary>
        /// The x: namespace, for x:Class and x:Name.
        /// </summary>
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        /// <summary>
        /// The cal: namespace, for Message.Attach.
        /// </summary>
        private static readonly XNamespace Cal = "http://www.caliburnproject.org";

        [Fact]
        public void EachViewLoadsItsViewModelAndNamesItsMembers()
        {
            string views = Path.Combine(ImportTests.Root(), "066_LASManager", "src", "Views");
            var bound = new[] { "DataGrid", "ListBox", "ComboBox", "CheckBox", "RadioButton" };
            foreach (string file in Directory.GetFiles(views, "*.xaml", SearchOption.AllDirectories))
            {
                XElement root = XDocument.Load(file).Root;
                string view = (string)root.Attribute(X + "Class");
                // Maps a view to its view model by name, for example ".Views.Import.ImportView" to
                // ".ViewModels.Import.ImportViewModel". A view with no such type is skipped.
                var model = typeof(LASManager.Program).Assembly.GetType(view.Replace(".Views.", ".ViewModels.") + "Model");
                if (model == null)
                    continue;
                if (model.GetMethod("OnLoad") != null)
                    Assert.True((string)root.Attribute(Cal + "Message.Attach") == "[Event Loaded] = [Action OnLoad]", view);
                // Only these control kinds with an x:Name are checked. Each name must match a
                // view-model property, or the control stays unbound.
                foreach (XElement element in root.Descendants().Where(e => bound.Contains(e.Name.LocalName) && e.Attribute(X + "Name") != null))
                    Assert.True(model.GetProperty((string)element.Attribute(X + "Name")) != null, view + ": " + element.Attribute(X + "Name").Value);
            }
        }
    }
}
