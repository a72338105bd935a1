using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using TableStructureManager;
using Xunit;

namespace Galrono.Tests.TableStructureManagerTests
{
    // Forms are made on the test threads; WinForms under Mono is not safe to use from several at once.
    [Collection("WinForms")]
    public class TableStructureManagerTests
    {
        // Plays the host for open tables given as name -> fields (name, MapBasic type code),
        // and records the commands sent to it.
        private class TablesHost : DMapInfo
        {
            public Dictionary<string, string[][]> Tables = new Dictionary<string, string[][]>();
            public List<string> Commands = new List<string>();

            public string Eval(string expression)
            {
                Match m;
                if (expression == "NumTables()")
                    return Tables.Count.ToString();
                // Table numbers are 1-based.
                if ((m = Regex.Match(expression, @"^TableInfo\((\d+), 1\)$")).Success)
                    return Tables.Keys.ElementAt(int.Parse(m.Groups[1].Value) - 1);
                if ((m = Regex.Match(expression, @"^TableInfo\((\w+), 4\)$")).Success)
                    return Tables[m.Groups[1].Value].Length.ToString();
                // COLn counts columns from 1.
                if ((m = Regex.Match(expression, @"^ColumnInfo\((\w+), COL(\d+), 1\)$")).Success)
                    return Tables[m.Groups[1].Value][int.Parse(m.Groups[2].Value) - 1][0];
                if ((m = Regex.Match(expression, @"^ColumnInfo\((\w+), (\w+), (\d)\)$")).Success)
                {
                    string[] field = Tables[m.Groups[1].Value].First(f => f[0] == m.Groups[2].Value);
                    // Attribute 3 gives the type code. Every other attribute reads as 10.
                    return m.Groups[3].Value == "3" ? field[1] : "10";
                }
                // Any other expression reads as "F".
                return "F";
            }

            public void Do(string command)
            {
                if (command.StartsWith("Alter Table"))
                    Commands.Add(command);
                // An Order command reorders the host's fields, so a later reload shows the new
                // order.
                Match m = Regex.Match(command, @"^Alter Table (\w+) \(Order (.+)\)$");
                if (m.Success)
                    Tables[m.Groups[1].Value] = m.Groups[2].Value.Split(',').Select(f => Tables[m.Groups[1].Value].First(c => c[0] == f.Trim())).ToArray();
            }

            public object MBApplications { get { return null; } }
        }

        // The constructor connects to the host (and ends the process when none runs), so the form
        // is built as its constructor does, with a connection to the host above, then loaded
        // (by showing it, if asked).
        private static TableStructureManagerForm NewForm(TablesHost host, bool show = false)
        {
            host.Tables["Holes"] = new[] { new[] { "HoleID", "1" }, new[] { "Depth", "8" }, new[] { "Dip", "8" } };
            // Both tables have HoleID and Depth, but Depth has type 8 in Holes and 3 in Assays.
            // Dip is only in Holes and Au only in Assays.
            host.Tables["Assays"] = new[] { new[] { "HoleID", "1" }, new[] { "Depth", "3" }, new[] { "Au", "8" } };
            TableStructureManagerForm form = (TableStructureManagerForm)FormatterServices.GetUninitializedObject(typeof(TableStructureManagerForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_titles", new List<string> { "Holes", "Assays" });
            Reflect.Call(form, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            // Showing the form raises Load. Without that, the Load handler is called directly.
            if (show)
                form.Show();
            else
                Reflect.Call(form, "TableStructureManagerForm_Load");
            return form;
        }

        private static void Select(TableStructureManagerForm form, params string[] tableFields)
        {
            foreach (DataGridViewRow row in Reflect.Get<DataGridView>(form, "fieldGrid").Rows)
                row.Selected = tableFields.Contains(row.Cells[0].Value + "." + row.Cells[2].Value);
        }

        [Theory]
        [InlineData(0, "Zn", "Float", 1, new string[0], "Alter Table Holes (Add Zn Float)|Alter Table Assays (Add Zn Float)")]
        [InlineData(1, "", "", 1, new[] { "Holes.Dip", "Assays.Au" }, "Alter Table Holes (Drop Dip)|Alter Table Assays (Drop Au)")]
        [InlineData(2, "Hole", "", 1, new[] { "Holes.HoleID" }, "Alter Table Holes (Rename HoleID Hole)")]
        [InlineData(4, "", "", 1, new[] { "Assays.Au" }, "Alter Table Assays (Order Au, HoleID, Depth)")]
        [InlineData(5, "", "", 1, new[] { "Holes.Dip", "Holes.Depth" }, "Alter Table Assays (Add Dip Float)")]
        public void Apply_AltersEachTableAsPreviewed(int operation, string name, string type, int position, string[] fields, string expected)
        {
            TablesHost host = new TablesHost();
            TableStructureManagerForm form = NewForm(host);
            Reflect.Get<ComboBox>(form, "operationList").SelectedIndex = operation;
            Reflect.Get<TextBox>(form, "nameEdit").Text = name;
            Reflect.Get<ComboBox>(form, "typeEdit").Text = type;
            Reflect.Get<NumericUpDown>(form, "positionEdit").Value = position;
            Select(form, fields);
            Reflect.Call(form, "UpdatePreview");
            // If the assertion fails, the preview text shows why Apply was disabled.
            Assert.True(Reflect.Get<Button>(form, "applyBtn").Enabled, Reflect.Get<Label>(form, "previewLabel").Text);
            Reflect.Call(form, "applyBtn_Click");
            Assert.Equal(expected.Split('|'), host.Commands);
        }

        [Fact]
        public void Move_OnTheShownForm_ListsTheFieldsInTheirNewOrder()
        {
            TablesHost host = new TablesHost();
            TableStructureManagerForm form = NewForm(host, true);
            try
            {
                Reflect.Get<ComboBox>(form, "operationList").SelectedIndex = 4;
                Select(form, "Assays.Au");
                Reflect.Call(form, "applyBtn_Click");
                // The grid must be reloaded from the host after the move.
                Assert.Equal(new[] { "Au", "HoleID", "Depth" }, Reflect.Get<DataGridView>(form, "fieldGrid").Rows.Cast<DataGridViewRow>()
                    .Where(r => (string)r.Cells[0].Value == "Assays").Select(r => (string)r.Cells[2].Value));
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void Preview_AsksForTheSelectionAnOperationNeeds()
        {
            TableStructureManagerForm form = NewForm(new TablesHost());
            Reflect.Get<ComboBox>(form, "operationList").SelectedIndex = 4;
            Select(form, "Holes.Dip", "Holes.Depth");
            Reflect.Call(form, "UpdatePreview");
            Assert.False(Reflect.Get<Button>(form, "applyBtn").Enabled);
            Assert.Equal("Select only one field to move.", Reflect.Get<Label>(form, "previewLabel").Text);
        }

        [Fact]
        public void Compare_ReportsMissingAddedRetypedAndMovedFields()
        {
            TablesHost host = new TablesHost();
            TableStructureManagerForm form = NewForm(host);
            // Holes is reordered after loading and then used as the base. HoleID moves, Depth
            // differs in type from Assays, Dip is missing from Assays, and Au is extra.
            host.Tables["Holes"] = new[] { new[] { "Depth", "8" }, new[] { "HoleID", "1" }, new[] { "Dip", "8" } };
            Reflect.Get<ComboBox>(form, "baseTableList").SelectedItem = "Holes";
            Reflect.Call(form, "compareBtn_Click");
            string report = Reflect.Get<TextBox>(form, "reportText").Text;
            Assert.Contains("Field in another position: HoleID", report);
            Assert.Contains("Field of another type: Depth", report);
            Assert.Contains("Missing field: Dip", report);
            Assert.Contains("Added field: Au", report);
            Assert.Contains("Assays has 3 fields; the base table has 3.", report);
        }
    }
}
