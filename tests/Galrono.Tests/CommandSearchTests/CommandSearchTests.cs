using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Galrono;
using Galrono.Commands;
using Galrono.Commands.View;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.CommandSearchTests
{
    public class CommandSearchTests
    {
        // The host: the front window's type and the MapBasic it is sent.
        private class Host : DMapInfo
        {
            public string FrontWindowType = "2";
            public List<string> Commands = new List<string>();

            public string Eval(string expression)
            {
                if (expression == "FrontWindow()") return "7";
                if (expression == "WindowInfo(7, 3)") return FrontWindowType;
                return "";
            }

            public void Do(string command) { Commands.Add(command); }

            public object MBApplications { get { return null; } }
        }

        private const string Item = "<Item><Text>{0}</Text><Description /><Assembly /><Expression>MapBasic</Expression><Method>{1}</Method><Keywords>{2}</Keywords><Condition>{3}</Condition></Item>";

        // The CommandStore reads Menu\Library beside the program and the user's excluded
        // categories once, when first used.
        static CommandSearchTests()
        {
            string library = Path.Combine(Path.GetDirectoryName(typeof(CommandStore).Assembly.Location), "Menu", "Library");
            Directory.CreateDirectory(library);
            File.WriteAllText(Path.Combine(library, "Grids.xml"), "<Menu>" +
                string.Format(Item, "Export Grid", "Note \"export\"", "grid,raster", "") +
                string.Format(Item, "Zoom Map", "Note \"zoom\"", "mapper", "mapper") + "</Menu>");
            File.WriteAllText(Path.Combine(library, "Hidden.xml"), "<Menu>" + string.Format(Item, "Hidden Grid Tool", "Note \"hidden\"", "grid", "") + "</Menu>");
            string user = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("Galrono", "CommandSearch"));
            Directory.CreateDirectory(user);
            File.WriteAllText(Path.Combine(user, "Excluded Categories.xml"), "<Root><Item><Exclude>Hidden</Exclude></Item></Root>");
        }

        [Fact]
        public void Search_MatchesEveryWordInTextOrKeywords_LeavingOutExcludedCategories()
        {
            CommandSearchView view = new CommandSearchView();

            view.SearchQuery = "grid exp";
            Assert.Equal(new[] { "Export Grid" }, view.SearchResults.Select(c => c.Text));
            Assert.True(view.HasResults);

            view.SearchQuery = "grid";
            Assert.Equal(new[] { "Export Grid" }, view.SearchResults.Select(c => c.Text));

            view.SearchQuery = "MAPPER zoom";
            Assert.Equal(new[] { "Zoom Map" }, view.SearchResults.Select(c => c.Text));

            view.SearchQuery = "";
            Assert.False(view.HasResults);
        }

        [Fact]
        public void Execute_ChecksConditionsThenSendsTheMapBasic_AndKeepsItAsRecentlyUsed()
        {
            Host host = new Host();
            MIConnection mapInfo = new MIConnection(false);
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, host);
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, -2);
            CommandSearchView view = new CommandSearchView();
            view.SearchQuery = "zoom";
            view.SelectedCommand = view.SearchResults[0];

            view.ExecuteSelectedCommand();
            Assert.Equal("You do not have a Mapper open\n", view.CommandError);
            Assert.Empty(host.Commands);

            host.FrontWindowType = "1";
            view.ExecuteSelectedCommand();
            Assert.Equal(new[] { "Note \"zoom\"" }, host.Commands);
            Assert.Equal("", view.SearchQuery);
            view.ShowMRU();
            Assert.Equal("Recently Used", view.SearchResults.Single(c => c.Text == "Zoom Map").Category);
        }

        [Fact]
        public void Execute_WithARecentlyUsedSizeOfZero_KeepsJustTheLastCommand()
        {
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", new Host());
            Reflect.Set(mapInfo, "_threadID", -2);
            CommandSearchView view = new CommandSearchView();
            view.SearchQuery = "grid exp";
            view.SelectedCommand = view.SearchResults[0];
            CommandStore.Instance.ClearMRU();
            CommandStore.Instance.MRUSize = 0;
            try
            {
                view.ExecuteSelectedCommand();
                Assert.Equal(new[] { "Export Grid" }, CommandStore.Instance.MostRecentlyUsed().Select(c => c.Text));
            }
            finally
            {
                CommandStore.Instance.MRUSize = 10;
            }
        }
    }
}
