using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CloseAll;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.CloseAll
{
    public class CloseAllTests
    {
        // Plays the host's part: five open tables, a mapper (window 1) showing Roads and the grid
        // table Autogrd1, and a browser (window 2) on Points. Commands sent are recorded.
        private class TablesHost : DMapInfo
        {
            public List<string> Done = new List<string>();
            private readonly Dictionary<string, string> _answers = new Dictionary<string, string>
            {
                { "NumTables()", "5" }, { "TableInfo(1, 1)", "Roads" }, { "TableInfo(2, 1)", "Points" },
                { "TableInfo(3, 1)", "Query1" }, { "TableInfo(4, 1)", "Geology" }, { "TableInfo(5, 1)", "Autogrd1" },
                { "TableInfo(Query1, 3)", "2" }, { "TableInfo(Roads, 3)", "1" }, { "TableInfo(Geology, 3)", "1" },
                { "NumWindows()", "2" }, { "WindowID(1)", "1" }, { "WindowID(2)", "2" },
                { "WindowInfo(1, 3)", "1" }, { "WindowInfo(2, 3)", "2" }, { "WindowInfo(2, 10)", "Points" },
                { "MapperInfo(1, 9)", "2" }, { "LayerInfo(1, 1, 1)", "Roads" }, { "LayerInfo(1, 2, 1)", "Autogrd1" },
                { "LayerInfo(1, 0, 1)", "Cosmetic1" },
            };

            public string Eval(string expression)
            {
                string answer;
                return _answers.TryGetValue(expression, out answer) ? answer : "";
            }

            public void Do(string command) { Done.Add(command); }

            public object MBApplications { get { return null; } }
        }

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, with a connection to the host above.
        private static CloseAllForm NewForm(TablesHost host)
        {
            CloseAllForm form = (CloseAllForm)FormatterServices.GetUninitializedObject(typeof(CloseAllForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            return form;
        }

        private static ListBox Tables(CloseAllForm form)
        {
            return (ListBox)typeof(CloseAllForm).GetField("tableList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void Opening_PreselectsTheTablesNoWindowShows_AndQueriesAddTheQueries()
        {
            CloseAllForm form = NewForm(new TablesHost());
            Reflect.Call(form, "CloseAllForm_Load");
            Reflect.Call(form, "CloseAllForm_Activated");
            Assert.Equal(new[] { "Query1", "Geology" }, Tables(form).SelectedItems.Cast<string>());

            Reflect.Call(form, "noneBtn_Click");
            Reflect.Call(form, "queriesBtn_Click");
            Assert.Equal(new[] { "Query1" }, Tables(form).SelectedItems.Cast<string>());
        }

        [Fact]
        public void Closing_KeepsTheGridTableOfItsOwnMapperAndWarns()
        {
            TablesHost host = new TablesHost();
            CloseAllForm form = NewForm(host);
            Reflect.Call(form, "CloseAllForm_Activated");
            Tables(form).SetSelected(4, true);

            // The warning is a message box; it is closed as soon as it shows.
            int warnings = Dialogs.Answered(() => Reflect.Call(form, "okBtn_Click")).Count;

            Assert.Equal(1, warnings);
            Assert.DoesNotContain(host.Done, c => c.StartsWith("Close Table"));
        }
    }
}
