using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using TableSplit;
using Xunit;

namespace Galrono.Tests.TableSplitTests
{
    // Forms are made on the test threads; WinForms under Mono is not safe to use from several at once.
    [Collection("WinForms")]
    public class TableSplitTests
    {
        // Plays the host for one table with a field of the given MapBasic type: the query table
        // is always open, a saved file opens as "Out"; the queries, saves and inserts are kept.
        private class SplitHost : DMapInfo
        {
            /// <summary>
            /// The answer to ColumnInfo(Rocks, Lith, 3), which selects how values are written in
            /// the query.
            /// </summary>
            public string FieldType;
            public List<string> Commands = new List<string>();

            public string Eval(string expression)
            {
                switch (expression)
                {
                    case "ColumnInfo(Rocks, Lith, 3)": return FieldType;
                    case "NumTables()": return "1";
                    case "TableInfo(1, 1)": return "_GroupQuery";
                    case "TableInfo(0, 1)": return "Out";
                    case "TableInfo(Rocks, 8)": return "5";
                }
                return "";
            }

            public void Do(string command)
            {
                // Only queries, commits and inserts are kept, so the expected lists can ignore
                // every other command.
                if (command.StartsWith("SELECT") || command.StartsWith("Commit") || command.StartsWith("Insert"))
                    Commands.Add(command);
            }

            public object MBApplications { get { return null; } }
        }

        // The constructor connects to the host (and ends the process when none runs), so the form
        // is built as its constructor does, with a connection to the host above.
        private static TableSplitForm NewForm(SplitHost host)
        {
            // GetUninitializedObject skips the constructor and the field initialisers. The lists
            // it would create are set here, or they would be null.
            TableSplitForm form = (TableSplitForm)FormatterServices.GetUninitializedObject(typeof(TableSplitForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_outputTables", new List<string>());
            Reflect.Set(form, "_groups", new List<TableSplitForm.Group>());
            typeof(TableSplitForm).GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            return form;
        }

        private static int SaveGroups(TableSplitForm form, params TableSplitForm.Group[] groups)
        {
            // The arguments are the table, the groups, the split field and an output pattern in
            // which {GROUP} is replaced.
            return (int)typeof(TableSplitForm).GetMethod("SaveGroups", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { "Rocks", groups.ToList(), "Lith", "/data/Rocks_{GROUP}.tab" });
        }

        [Fact]
        public void SaveGroups_WritesOneTablePerValueAndMergesCustomGroups()
        {
            SplitHost host = new SplitHost { FieldType = "1" };
            // The "/" in the name comes out as "_" in the file name: Rocks_Mafic_Ultra.tab.
            TableSplitForm.Group custom = new TableSplitForm.Group { Name = "Mafic/Ultra" };
            custom.Groups.AddRange(new[] { "Basalt", "Dolerite" });

            // One table is written per group, not per value, so the two groups give 2.
            Assert.Equal(2, SaveGroups(NewForm(host), new TableSplitForm.Group("Granite"), custom));

            // The first value of a group is committed as a new file. Each later value is inserted
            // into the table that save opened, which is then committed.
            Assert.Equal(new[]
            {
                "SELECT * FROM Rocks WHERE Lith = \"Granite\" into _GroupQuery NoSelect",
                "Commit Table _GroupQuery As \"/data/Rocks_Granite.tab\"",
                "SELECT * FROM Rocks WHERE Lith = \"Basalt\" into _GroupQuery NoSelect",
                "Commit Table _GroupQuery As \"/data/Rocks_Mafic_Ultra.tab\"",
                "SELECT * FROM Rocks WHERE Lith = \"Dolerite\" into _GroupQuery NoSelect",
                "Insert Into Out SELECT * FROM _GroupQuery",
                "Commit Table Out",
            }, host.Commands);
        }

        private static TableSplitForm WithTableAndField(SplitHost host)
        {
            TableSplitForm form = NewForm(host);
            Reflect.Get<ComboBox>(form, "tableList").Items.Add("Rocks");
            Reflect.Get<ComboBox>(form, "tableList").SelectedItem = "Rocks";
            Reflect.Get<ComboBox>(form, "splitFieldList").Items.Add("Lith");
            Reflect.Get<ComboBox>(form, "splitFieldList").SelectedItem = "Lith";
            return form;
        }

        [Fact]
        public void ChoosingATable_ShowsItsRecordCount()
        {
            TableSplitForm form = WithTableAndField(new SplitHost { FieldType = "1" });
            // The count comes from TableInfo(Rocks, 8), which the host answers with 5.
            Assert.Equal("5 records", Reflect.Get<ToolTip>(form, "_toolTip").GetToolTip(Reflect.Get<ComboBox>(form, "tableList")));
        }

        [Fact]
        public void CustomGroupOfTwoValues_IsNamedFromTheFirstAndTheSplitSaysHowManyTablesItSaved()
        {
            SplitHost host = new SplitHost { FieldType = "1" };
            TableSplitForm form = WithTableAndField(host);
            Reflect.Get<RadioButton>(form, "radioButtonCustom").Checked = true;
            ItemSelect groupSelect = Reflect.Get<ItemSelect>(form, "groupSelect");
            groupSelect.UnSelectedItems = new object[] { "Basalt", "Dolerite" };
            groupSelect.UnSelectedListBox.SelectedItems.Add("Basalt");
            groupSelect.UnSelectedListBox.SelectedItems.Add("Dolerite");
            Reflect.Get<TextBox>(form, "outputFileEdit").Text = "/data/Rocks_{GROUP}.tab";

            // The group properties dialog is accepted as offered. It names the group from the
            // first value plus " items", which gives "Basalt items".
            List<string> messages = Dialogs.Answered(() =>
            {
                Reflect.Call(form, "AddGroup");
                Reflect.Call(form, "okBtn_Click");
            }, typeof(GroupPropertiesForm));

            Assert.Equal(new[] { "1 tables saved." }, messages);
            Assert.Contains("Commit Table _GroupQuery As \"/data/Rocks_Basalt items.tab\"", host.Commands);
        }

        [Theory]
        [InlineData("8", "2.50", "SELECT * FROM Rocks WHERE Lith = 2.5 into _GroupQuery NoSelect")]
        [InlineData("6", "T", "SELECT * FROM Rocks WHERE Lith = 1 into _GroupQuery NoSelect")]
        [InlineData("6", "F", "SELECT * FROM Rocks WHERE Lith = 0 into _GroupQuery NoSelect")]
        public void SaveGroups_MatchesNumbersAndLogicalsUnquoted(string fieldType, string value, string query)
        {
            SplitHost host = new SplitHost { FieldType = fieldType };
            TableSplitForm.Group group = new TableSplitForm.Group { Name = "G" };
            group.Groups.Add(value);
            SaveGroups(NewForm(host), group);
            Assert.Equal(query, host.Commands[0]);
        }

        [Fact]
        public void UniqueSplit_AfterTheValueLookupFailed_SaysNoGroupInsteadOfSaving()
        {
            TableSplitForm form = WithTableAndField(new SplitHost { FieldType = "1" });
            // An earlier field left a count of two values; the lookup for this one gave none.
            Reflect.Set(form, "_totalUniqueGroups", 2);
            Reflect.Set(form, "_allUniqueGroupsArray", new string[0]);
            Reflect.Get<RadioButton>(form, "radioButtonCustom").Checked = false;
            Reflect.Get<TextBox>(form, "outputFileEdit").Text = "/data/Rocks_{GROUP}.tab";

            List<string> messages = Dialogs.Answered(() => Reflect.Call(form, "okBtn_Click"));

            Assert.Equal(new[] { "Unable to select because there is no Unique ID in this table." }, messages);
        }

        [Fact]
        public void CustomGroupOfObjectTypes_MatchesEachTypeByItsText()
        {
            SplitHost host = new SplitHost { FieldType = "1" };
            TableSplitForm.Group group = new TableSplitForm.Group { Name = "Shapes" };
            group.Groups.AddRange(new[] { "Point", "Region" });

            MethodInfo save = typeof(TableSplitForm).GetMethod("SaveGroups", BindingFlags.Instance | BindingFlags.NonPublic);
            // A field named Obj is matched through Str$(Obj), with one query per object type text.
            save.Invoke(NewForm(host), new object[] { "Rocks", new List<TableSplitForm.Group> { group }, "Obj", "/data/Rocks_{GROUP}.tab" });

            Assert.Equal("SELECT * FROM Rocks WHERE Str$(Obj) = \"Point\" into _GroupQuery NoSelect", host.Commands[0]);
            Assert.Contains("SELECT * FROM Rocks WHERE Str$(Obj) = \"Region\" into _GroupQuery NoSelect", host.Commands);
        }
    }
}
