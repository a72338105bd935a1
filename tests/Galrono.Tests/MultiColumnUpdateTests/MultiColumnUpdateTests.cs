using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using MultiColumnUpdate;
using Xunit;

namespace Galrono.Tests.MultiColumnUpdateTests
{
    public class MultiColumnUpdateTests
    {
        // Plays the host's part: Assays (HoleID, Au, Cu, Depth) and Collars (HoleID, Au, Cu,
        // Easting) are open, every column of the same type unless a test sets one; commands are
        // recorded.
        private class Host : DMapInfo
        {
            public List<string> Done = new List<string>();
            public Dictionary<string, string> Answers = new Dictionary<string, string>
            {
                { "NumTables()", "2" }, { "TableInfo(1, 1)", "Assays" }, { "TableInfo(2, 1)", "Collars" },
                { "TableInfo(Assays, 4)", "4" }, { "TableInfo(Collars, 4)", "4" }, { "TableInfo(Collars, 8)", "25" },
            };

            /// <summary>
            /// No column type is answered, so every column reads as the same type unless a test
            /// sets one.
            /// </summary>
            public Host()
            {
                string[] assays = { "HoleID", "Au", "Cu", "Depth" }, collars = { "HoleID", "Au", "Cu", "Easting" };
                for (int i = 0; i < 4; i++)
                {
                    Answers[string.Format("ColumnInfo(Assays, COL{0}, 1)", i + 1)] = assays[i];
                    Answers[string.Format("ColumnInfo(Collars, COL{0}, 1)", i + 1)] = collars[i];
                }
            }

            public string Eval(string expression)
            {
                string answer;
                return Answers.TryGetValue(expression, out answer) ? answer : "";
            }

            public void Do(string command) { Done.Add(command); }

            public object MBApplications { get { return null; } }
        }

        // The constructor connects to the host, so the form is built as it does, with the host
        // above (leaving MIConnection.Instance as it was), and loaded.
        private static MultiColumnUpdateForm NewForm(Host host)
        {
            MultiColumnUpdateForm form = (MultiColumnUpdateForm)FormatterServices.GetUninitializedObject(typeof(MultiColumnUpdateForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            // Building a connection replaces the shared instance, so it is put back afterwards to
            // keep this fake host out of other tests.
            FieldInfo instance = typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            object previous = instance.GetValue(null);
            MIConnection mapInfo = new MIConnection(false);
            instance.SetValue(null, previous);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            Reflect.Call(form, "MultiColumnUpdateForm_Load");
            return form;
        }

        // Picks Assays.HoleID as the source and Collars.HoleID as the target key, and pairs the
        // fields by name.
        private static MultiColumnUpdateForm Mapped(Host host)
        {
            MultiColumnUpdateForm form = NewForm(host);
            Reflect.Get<ComboBox>(form, "sourceTableList").SelectedItem = "Assays";
            Reflect.Get<ComboBox>(form, "destTableList").SelectedItem = "Collars";
            Reflect.Get<ComboBox>(form, "sourceKeyList").SelectedItem = "HoleID";
            Reflect.Get<ComboBox>(form, "destKeyList").SelectedItem = "HoleID";
            // Mapping by name pairs Au and Cu; HoleID is the key, and Depth and Easting have no
            // counterpart.
            Reflect.Call(form, "mapByNameBtn_Click");
            return form;
        }

        // Runs the action, closing each message box as it shows; returns their texts.
        [Fact]
        public void Update_SetsEachMappedTargetColumnFromTheSourceRowWithTheSameKey()
        {
            Host host = new Host();
            MultiColumnUpdateForm form = Mapped(host);
            try
            {
                Reflect.Call(form, "updateBtn_Click");

                // Without undo allowed, the updates are wrapped in turning the target's undo off
                // and back on.
                Assert.Equal(new[] {
                    "Set Table Collars Undo Off",
                    "Add Column Collars (Au) From Assays Set To Au Where HoleID = HoleID",
                    "Add Column Collars (Cu) From Assays Set To Cu Where HoleID = HoleID",
                    "Set Table Collars Undo On" }, host.Done);
                Assert.Equal("25 records", Reflect.Get<Label>(form, "statusLabel").Text);

                // With undo allowed the table's undo is left alone.
                host.Done.Clear();
                Reflect.Get<CheckBox>(form, "allowUndoCheck").Checked = true;
                Reflect.Call(form, "updateBtn_Click");
                // Only the two Add Column commands remain.
                Assert.Equal(2, host.Done.Count);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void Update_RefusesMismatchedTypes_AndATargetColumnMappedTwice()
        {
            Host host = new Host();
            // Only Collars.Cu gets a type answer; the message shows the unanswered source reading
            // as Char and this one as Integer.
            host.Answers["ColumnInfo(Collars, Cu, 3)"] = "3";
            MultiColumnUpdateForm form = Mapped(host);
            try
            {
                Assert.Equal(new[] { "Error: Cu Field of type Char cannot be mapped to Cu Field of Type Integer" }, Dialogs.Answered(() => Reflect.Call(form, "updateBtn_Click")));
                // A refused mapping issues no command at all.
                Assert.Empty(host.Done);

                host.Answers.Remove("ColumnInfo(Collars, Cu, 3)");
                // Pointing the Cu row at Au makes Au a target twice.
                Reflect.Get<DataGridView>(form, "mappingGrid").Rows[1].Cells[1].Value = "Au";
                Assert.Equal(new[] { "Error: Target Table is invalid. It has at least one field used multiple times" }, Dialogs.Answered(() => Reflect.Call(form, "updateBtn_Click")));
                Assert.Empty(host.Done);
            }
            finally
            {
                form.Dispose();
            }
        }
    
        [Fact]
        public void KeyChoice_WarnsWhenTheTableIsNotNative_OrNotIndexedOnTheKey()
        {
            // A random folder keeps the TAB files of parallel or repeated runs apart.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Host host = new Host();
            MultiColumnUpdateForm form = NewForm(host);
            try
            {
                File.WriteAllText(Path.Combine(dir, "Assays.tab"), "!table\n!version 300\n\nDefinition Table\n  Type NATIVE Charset \"WindowsLatin1\"\n");
                File.WriteAllText(Path.Combine(dir, "Collars.tab"), "!table\n!version 300\n\nDefinition Table\n  Type ODBC\n");
                // Each table's path is answered so the form can read the TAB file written for it.
                host.Answers["TableInfo(Assays, 19)"] = Path.Combine(dir, "Assays.tab");
                host.Answers["TableInfo(Collars, 19)"] = Path.Combine(dir, "Collars.tab");
                // Only Assays.HoleID is answered as indexed; Depth stays unanswered.
                host.Answers["ColumnInfo(Assays, HoleID, 6)"] = "T";
                ComboBox sourceKey = Reflect.Get<ComboBox>(form, "sourceKeyList"), destKey = Reflect.Get<ComboBox>(form, "destKeyList");
                ErrorProvider warnings = Reflect.Get<ErrorProvider>(form, "_warningProvider");
                Reflect.Get<ComboBox>(form, "sourceTableList").SelectedItem = "Assays";
                Reflect.Get<ComboBox>(form, "destTableList").SelectedItem = "Collars";

                sourceKey.SelectedItem = "HoleID";
                // An empty error text means no warning is shown.
                Assert.Equal("", warnings.GetError(sourceKey));
                sourceKey.SelectedItem = "Depth";
                Assert.StartsWith("Warning: The Source Table is not indexed on the Depth field.", warnings.GetError(sourceKey));
                destKey.SelectedItem = "HoleID";
                // Collars is declared ODBC, so the target key draws the native-TAB warning.
                Assert.StartsWith("Warning: Target Table is not a native TAB file.", warnings.GetError(destKey));
            }
            finally
            {
                form.Dispose();
                // Disposing comes first so nothing still holds the folder when it is deleted.
                Directory.Delete(dir, true);
            }
        }
    }
}
