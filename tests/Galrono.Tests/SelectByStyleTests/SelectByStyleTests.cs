using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using SelectByStyle;
using Xunit;

namespace Galrono.Tests.SelectByStyleTests
{
    public class SelectByStyleTests
    {
        // Plays the host's part: one object of Geology is selected, Geology is a layer of map
        // window 7, and the object's style clauses are set by each test. Commands are recorded.
        private class Host : DMapInfo
        {
            /// <summary>
            /// Every command passed to Do, in order. GetStyleAndSelect reads the select chain from
            /// this list.
            /// </summary>
            public List<string> Done = new List<string>();
            /// <summary>
            /// Expressions not listed evaluate to an empty string. Keys must match the text the
            /// form sends exactly, spacing included.
            /// </summary>
            public Dictionary<string, string> Answers = new Dictionary<string, string>
            {
                { "SelectionInfo(3)", "1" }, { "SelectionInfo(1)", "Geology" }, { "SelectionInfo(2)", "Query1" },
                { "NumWindows()", "1" }, { "WindowID(1)", "7" }, { "WindowInfo(7, 3)", "1" }, { "MapperInfo(7, 9)", "1" },
                { "LayerInfo(7, 1, 1)", "Geology" }, { "TableInfo(Geology_Selection, 8)", "3" },
            };

            public Host(int type, string clause2, string clause3)
            {
                // ObjectInfo codes 1, 2 and 3 of the clone source give the type and the two style
                // clauses that Get Style reads.
                Answers["ObjectInfo(_CloneSource, 1)"] = type.ToString();
                Answers["ObjectInfo(_CloneSource, 2)"] = clause2;
                Answers["ObjectInfo(_CloneSource, 3)"] = clause3;
            }

            public string Eval(string expression)
            {
                string answer;
                // Answers with the quoted path itself. 18 is the length of the prefix up to the
                // opening quote, and the 2 more in 20 drop the closing quote and bracket, so
                // PathToTableName$("Geology") gives Geology.
                if (expression.StartsWith("PathToTableName$(\""))
                    return expression.Substring(18, expression.Length - 20);
                return Answers.TryGetValue(expression, out answer) ? answer : "";
            }

            public void Do(string command) { Done.Add(command); }

            public object MBApplications { get { return null; } }
        }

        // The constructor connects to the host, so the form is built as it does, with the host
        // above (leaving MIConnection.Instance as it was) and the tables the host lists.
        private static FormSelectByStyle NewForm(Host host)
        {
            // GetUninitializedObject skips the FormSelectByStyle constructor. The UtilityForm base
            // constructor is then run by hand so the base state exists before InitializeComponent.
            FormSelectByStyle form = (FormSelectByStyle)FormatterServices.GetUninitializedObject(typeof(FormSelectByStyle));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_objectHandle", "_CloneSource");
            Reflect.Call(form, "InitializeComponent");
            // Constructing an MIConnection replaces the static _instance. It is put back at once
            // so later code still sees the previous connection.
            FieldInfo instance = typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            object previous = instance.GetValue(null);
            MIConnection mapInfo = new MIConnection(false);
            instance.SetValue(null, previous);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            // -2 is no thread's ID, so calls go to the host object.
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            ((ComboBox)Reflect.Get(form, "tableList")).Items.AddRange(new object[] { "Roads", "Geology" });
            return form;
        }

        // Get Style, then OK; returns the filters the select made from the style read.
        private static string[] GetStyleAndSelect(Host host, params string[] untick)
        {
            FormSelectByStyle form = NewForm(host);
            try
            {
                Reflect.Call(form, "buttonGetStyle_Click");
                foreach (string box in untick)
                    ((CheckBox)Reflect.Get(form, box)).Checked = false;
                host.Done.Clear();
                Reflect.Call(form, "buttonOK_Click");
                Assert.Equal("SELECT * FROM Geology WHERE str$(obj) = str$(_CloneSource) into _tSelect NoSelect", host.Done.First());
                Assert.Equal(new[] { "SELECT * FROM _tSelect INTO Geology_Selection", "Close Table _tSelect" }, host.Done.Skip(host.Done.Count - 2));
                // Skip(1) drops the opening select, and Take(Count - 3) then also leaves out the
                // last two commands.
                return host.Done.Skip(1).Take(host.Done.Count - 3)
                    .Select(c => c.Replace("SELECT * FROM _tSelect WHERE ", "").Replace(" into _tSelect NoSelect", "")).ToArray();
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void GetStyleThenOk_SelectsTheRegionsWhoseTickedBrushAndPenAttributesMatch()
        {
            // With checkBoxRegionBackground unticked, brush attribute 3 gets no filter. The brush
            // filters come before the pen ones.
            Host host = new Host(7, "Pen (3,2,255)", "Brush (2,16711680,16777215)");
            Assert.Equal(new[] {
                "styleattr(ObjectInfo(obj, 3), 2) = 16711680",
                "styleattr(ObjectInfo(obj, 3), 1) = 2",
                "styleattr(ObjectInfo(obj, 2), 4) = 255",
                "styleattr(ObjectInfo(obj, 2), 2) = 2",
                "styleattr(ObjectInfo(obj, 2), 1) = 3" }, GetStyleAndSelect(host, "checkBoxRegionBackground"));
        }

        [Fact]
        public void Text_MatchesTheUnquotedFace_AndTheTextSizeInItsMapper()
        {
            // The face is quoted in the clause and matched through Str$. The size is matched with
            // TextSize in window 7, the map that shows Geology.
            Host host = new Host(10, "Font (\"Arial\",1,0,255,16777215)", "");
            host.Answers["TextSize(7,_CloneSource)"] = "12";
            Assert.Equal(new[] {
                "Str$(styleattr(ObjectInfo(obj, 2), 1)) = \"Arial\"",
                "styleattr(ObjectInfo(obj, 2), 2) = 1",
                "styleattr(ObjectInfo(obj, 2), 4) = 255",
                "styleattr(ObjectInfo(obj, 2), 5) = 16777215",
                "TextSize(7, obj) = 12" }, GetStyleAndSelect(host));
        }

        [Fact]
        public void GetStyle_OfTextWithAFractionalSize_ReadsItAndClosesTheSelection()
        {
            Host host = new Host(10, "Font (\"Arial\",1,0,255,16777215)", "");
            // The 9.6 size is shown rounded as 10 pt. Get Style also closes Query1, the table
            // SelectionInfo(2) names.
            host.Answers["TextSize(7,_CloneSource)"] = "9.6";
            FormSelectByStyle form = NewForm(host);
            try
            {
                Reflect.Call(form, "buttonGetStyle_Click");
                Assert.Equal("10 pt", ((Label)Reflect.Get(form, "labelTextSize")).Text);
                Assert.Contains("Close Table Query1", host.Done);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void Symbols_TrueTypeAlsoMatchRotationFontAndStyle_OthersShapeColourAndSize()
        {
            // A clause that also carries a font and style gets filters on attributes 4, 5 and 6.
            // One with three values gets filters only on attributes 2, 3 and 1.
            Host host = new Host(5, "Symbol (35,255,12,\"Arial\",1,45)", "");
            Assert.Equal(new[] {
                "styleattr(ObjectInfo(obj, 2), 2) = 255",
                "styleattr(ObjectInfo(obj, 2), 3) = 12",
                "styleattr(ObjectInfo(obj, 2), 1) = 35",
                "styleattr(ObjectInfo(obj, 2), 4) = 45",
                "styleattr(ObjectInfo(obj, 2), 5) = \"Arial\"",
                "styleattr(ObjectInfo(obj, 2), 6) = 1" }, GetStyleAndSelect(host));

            host = new Host(5, "Symbol (34,65280,9)", "");
            Assert.Equal(new[] {
                "styleattr(ObjectInfo(obj, 2), 2) = 65280",
                "styleattr(ObjectInfo(obj, 2), 3) = 9",
                "styleattr(ObjectInfo(obj, 2), 1) = 34" }, GetStyleAndSelect(host));
        }

        [Fact]
        public void OutputName_RefusesTheInputTableAndSelection_UntickedTheResultGoesToSelection()
        {
            Host host = new Host(7, "Pen (3,2,255)", "Brush (2,16711680,16777215)");
            FormSelectByStyle form = NewForm(host);
            try
            {
                Reflect.Call(form, "buttonGetStyle_Click");
                TextBox output = (TextBox)Reflect.Get(form, "outputTableEdit");
                // Geology is the input table and Selection the host's own selection, and both of
                // these, as well as an empty name, cancel validation. Only Faults passes.
                foreach (string name in new[] { "Geology", "Selection", "" , "Faults" })
                {
                    output.Text = name;
                    CancelEventArgs e = new CancelEventArgs();
                    Reflect.Call(form, "outputTableEdit_Validating", output, e);
                    Assert.Equal(name != "Faults", e.Cancel);
                }

                ((CheckBox)Reflect.Get(form, "checkBoxName")).Checked = false;
                // Answered as for Geology_Selection, so the run with Selection as the target
                // reaches its closing commands.
                host.Answers["TableInfo(Selection, 8)"] = "3";
                Reflect.Call(form, "buttonOK_Click");
                // Close Table _tSelect comes last, so the select into Selection is second to last.
                Assert.Equal("SELECT * FROM _tSelect INTO Selection", host.Done[host.Done.Count - 2]);
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
