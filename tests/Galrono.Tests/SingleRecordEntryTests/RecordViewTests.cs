/*
 * Checks that the record panel's XAML binds to view model members that exist, without running WPF.
 * It climbs to the folder holding the solution file, loads the view, and follows the table list's
 * bindings on OpenTablesVM. It then checks that the buttons bind exactly the set of relay commands
 * that RecordVM.cs declares.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SingleRecordEntryDock.ViewModels;
using Xunit;

namespace Galrono.Tests.SingleRecordEntryTests
{
    // WPF does not run here (RecordVM's own type needs it): the panel's bindings are read from its XAML and
    // followed on the view model's source and on OpenTablesVM.
    public class RecordViewTests
    {
        private static readonly XNamespace Wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static string Path(XElement element, string attribute)
        {
            // The path is whatever remains after removing "{Binding " and any trailing braces. A
            // missing attribute gives "".
            return ((string)element.Attribute(attribute) ?? "").Replace("{Binding ", "").TrimEnd('}');
        }

        // RecordVM.OpenTables is an OpenTablesVM; the rest of the path is followed on that type
        private static Type OnOpenTables(string path)
        {
            Assert.StartsWith("OpenTables.", path);
            return typeof(OpenTablesVM).GetProperty(path.Substring("OpenTables.".Length)).PropertyType;
        }

        [Fact]
        public void TableListShowsTheOpenTablesAndButtonsRunEveryCommand()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The loop climbs from the test's output folder until it reaches the folder containing
            // Galrono.sln.
            while (!File.Exists(System.IO.Path.Combine(dir, "Galrono.sln")))
                dir = System.IO.Path.GetDirectoryName(dir);
            string src = System.IO.Path.Combine(dir, "083_SingleRecordEntryDock", "src");
            XElement root = XDocument.Load(System.IO.Path.Combine(src, "Views", "RecordView.xaml")).Root;

            XElement list = root.Descendants().Single(e => (string)e.Attribute(X + "Name") == "TableList");
            Assert.True(typeof(IEnumerable).IsAssignableFrom(OnOpenTables(Path(list, "ItemsSource"))));
            Assert.Equal(typeof(OpenTableVM), OnOpenTables(Path(list, "SelectedItem")));

            // Command names are read from the view model's source text, since its type cannot be
            // loaded here.
            var commands = Regex.Matches(File.ReadAllText(System.IO.Path.Combine(src, "ViewModels", "RecordVM.cs")), @"public IRelayCommand (\w+)")
                .Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(n => n);
            // Both lists are sorted, so button order does not matter. A command with no button, or
            // a command bound twice, makes the lists differ.
            Assert.Equal(commands, root.Descendants(Wpf + "Button").Select(b => Path(b, "Command")).OrderBy(n => n));
        }
    }
}
