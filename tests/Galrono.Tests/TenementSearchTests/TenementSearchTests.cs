using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using TenementSearch;
using Xunit;

namespace Galrono.Tests.TenementSearchTests
{
    public class TenementSearchTests
    {
        // Plays the host: records each command and reports one row in any table.
        internal class Host : DMapInfo
        {
            public List<string> Commands = new List<string>();
            public string Result = "1";
            /// <summary>
            /// Every expression gets the same answer, so each table looks open and holds one row.
            /// </summary>
            public string Eval(string expression) { return Result; }
            public void Do(string command) { Commands.Add(command); }
            public object MBApplications { get { return null; } }
        }

        // Runs the form's search with the given filters and returns the query it sent.
        private static string Query(Action<object> filters)
        {
            Host host = new Host();
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            FormTenementSearch form = (FormTenementSearch)FormatterServices.GetUninitializedObject(typeof(FormTenementSearch));
            Reflect.Set(form, "_mapInfo", mapInfo);
            // The search is given the alias; the query must name the table it maps to, WA_Ten, not
            // the alias.
            Reflect.Set(form, "_AliasTableNameDictionary", new Dictionary<string, KeyValuePair<string, bool>> { { "WA tenements", new KeyValuePair<string, bool>("WA_Ten", true) } });
            // SearchParameters is not public, so it is built and filled by reflection.
            Type paramsType = typeof(FormTenementSearch).Assembly.GetType("TenementSearch.SearchParameters");
            object search = Activator.CreateInstance(paramsType);
            Reflect.Set(search, "searchTable", "WA tenements");
            Reflect.Set(search, "selectionName", "Result");
            filters(search);
            // DoSearch must report success, or no query is checked.
            Assert.True((bool)typeof(FormTenementSearch).GetMethod("DoSearch", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new[] { search }));
            // The query is the first command sent; later commands are not checked.
            return host.Commands[0];
        }

        private static object Enum(string type, string value)
        {
            return System.Enum.Parse(typeof(FormTenementSearch).Assembly.GetType("TenementSearch." + type), value);
        }

        [Fact]
        public void FiltersJoinIntoOneQuery()
        {
            string query = Query(s =>
            {
                Reflect.Set(s, "holderSeatchType", Enum("HolderSearchType", "Keyword"));
                // Field "1" turns into the column Holder_1.
                Reflect.Set(s, "searchField", "1");
                Reflect.Set(s, "searchValue", "Gold");
                Reflect.Set(s, "searchLicenceNumber", true);
                Reflect.Set(s, "licenceNoFrom", "E 70/100");
                Reflect.Set(s, "licenceNoTo", "E 70/200");
                Reflect.Set(s, "dateSearchType", Enum("DateSearchType", "Granted"));
                // Dates go into the query as quoted eight-digit year-month-day strings, compared
                // with >= and <=.
                Reflect.Set(s, "fromDate", new DateTime(2020, 1, 5));
                Reflect.Set(s, "toDate", new DateTime(2021, 12, 31));
                // Two flags of the licence type become an OR group in brackets.
                Reflect.Set(s, "licenceType", Enum("LicenceType", "Application, Granted"));
            });
            // A keyword search wraps the value in % on both sides and uses Like; every filter is
            // joined with AND, and the doubled space before the bracket is part of the expected
            // text.
            Assert.Equal("Select * From WA_Ten Where Holder_1 Like \"%Gold%\" AND Number >= \"E 70/100\" AND Number <= \"E 70/200\""
                + " AND g_date >= \"20200105\" AND g_date <= \"20211231\" AND  (Type = \"Application\" OR Type = \"Granted\") into Result NoSelect", query);
        }

        [Fact]
        public void EqualBoundsSearchOneValueAndAllHolderFields()
        {
            string query = Query(s =>
            {
                Reflect.Set(s, "holderSeatchType", Enum("HolderSearchType", "Value"));
                // The ALL resource value makes the search cover every field in holderFieldList
                // instead of one.
                Reflect.Set(s, "searchField", TenementSearchAll());
                Reflect.Set(s, "holderFieldList", new List<string> { "1", "2" });
                // The quote in the value is doubled in the query so the string literal stays
                // closed.
                Reflect.Set(s, "searchValue", "O\"Brien");
                Reflect.Set(s, "searchLicenceNumber", true);
                Reflect.Set(s, "licenceNoFrom", "M 15/7");
                // Equal bounds produce one = comparison instead of a >= and <= pair.
                Reflect.Set(s, "licenceNoTo", "M 15/7");
            });
            // Only the start is checked; the rest of the query follows the defaults left in the
            // parameters.
            Assert.StartsWith("Select * From WA_Ten Where  (Holder_1 = \"O\"\"Brien\" OR Holder_2 = \"O\"\"Brien\")  AND Number = \"M 15/7\"", query);
        }

        private static string TenementSearchAll()
        {
            // The resources class is internal and its properties are static and non-public.
            return (string)typeof(FormTenementSearch).Assembly.GetType("TenementSearch.Properties.Resources")
                .GetProperty("ALL", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }
    }

    // Forms are made on the test threads; WinForms under Mono is not safe to use from several at once.
    [Collection("WinForms")]
    public class HolderAliasTests
    {
        [Fact]
        public void HolderAlias_RefusesMoreHoldersThanTheLimitWithItsMessage()
        {
            // Three holders are picked against a limit of 2.
            FormDefineHolderAlias form = new FormDefineHolderAlias { HolderAliasLimit = 2 };
            Reflect.Get<TextBox>(form, "textBoxHolderAlias").Text = "Big miners";
            Reflect.Get<ItemSelect>(form, "itemSelectHolder").SelectedItems = new object[] { "Gold Ltd", "Iron Pty", "Nickel Co" };
            // Answered collects every message shown while the action runs.
            Assert.Equal(new[] { "Too many holders have been selected (at most 2)." }, Dialogs.Answered(() => Reflect.Call(form, "buttonOK_Click")));
            // With DialogResult left at None, the dialog stays open.
            Assert.Equal(DialogResult.None, form.DialogResult);
        }

        [Fact]
        public void Search_ReopensATableWhoseOpenFailedWhenPicked()
        {
            // The host opens nothing: the table picked is never entered as open.
            MIConnection mapInfo = new MIConnection(false);
            // An empty answer to every expression means the open is never confirmed.
            Reflect.Set(mapInfo, "_mapInfoApp", new TenementSearchTests.Host { Result = "" });
            Reflect.Set(mapInfo, "_threadID", -2);
            FormTenementSearch form = (FormTenementSearch)FormatterServices.GetUninitializedObject(typeof(FormTenementSearch));
            // Only the base form's constructor runs; FormTenementSearch's own constructor, which
            // needs a host, is skipped.
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            Reflect.Set(form, "_mapInfo", mapInfo);
            Reflect.Set(form, "_AliasTabFileDictionary", new Dictionary<string, string> { { "WA tenements", "/data/WA_Ten.tab" } });
            // Empty, so the picked table is not listed as open.
            Reflect.Set(form, "_AliasTableNameDictionary", new Dictionary<string, KeyValuePair<string, bool>>());
            ComboBox tables = Reflect.Get<ComboBox>(form, "comboBoxTenementTable");
            tables.Items.Add("WA tenements");
            // The message comes twice: once when the table is picked, and again when OK tries to
            // open it a second time.
            Assert.Equal(new[] { "Can not open table /data/WA_Ten.tab", "Can not open table /data/WA_Ten.tab" },
                Dialogs.Answered(() => { tables.SelectedIndex = 0; Reflect.Call(form, "buttonOK_Click"); }));
        }
    }
}
