using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using SubsetDrillholes;
using Xunit;

namespace Galrono.Tests.SubsetDrillholesTests
{
    /// <summary>
    /// This class creates forms too, so it shares the collection that keeps WinForms use to one
    /// thread at a time.
    /// </summary>
    [Collection("WinForms")]
    public class SubsetDrillholesTests
    {
        // Plays the host's part for a drillhole project whose only table is the collar table
        // "Collar", with the hole ID in its second column; it records the commands it is sent.
        private class ProjectHost : DMapInfo, DMBApplications, DMapBasicApplication, DMBGlobals, DMBGlobal
        {
            public List<string> Commands = new List<string>();
            private string _global;

            public string Eval(string expression)
            {
                if (expression == "TableInfo(Collar, 19)")
                    return "/data/Collar.TAB";
                if (expression.Contains("\\collar\\CH"))
                    return "2";
                return "";
            }

            public void Do(string command) { Commands.Add(command); }
            public object MBApplications { get { return this; } }
            public object MBGlobals { get { return this; } }
            /// <summary>
            /// Item keeps the global's name so that Value can answer for it. Item returns this so
            /// the lookup chain stays on this class.
            /// </summary>
            public object Item(object index)
            {
                _global = (string)index;
                return this;
            }
            public string Value
            {
                // Globals whose names start with "Num" read as zero, and unknown ones read as
                // empty.
                get { return _global == "DrillPlan" ? "Collar" : _global == "DrillPath" ? "/data/Big/" : _global.StartsWith("Num") ? "0" : ""; }
                set { }
            }
        }

        // The form as the host starts it, on the given host stand-in.
        private static SubsetDrillholeForm NewForm(DMapInfo host)
        {
            // The form is created without running its constructor. The base constructor is then
            // run by reflection, and the fields the form needs are set before InitializeComponent.
            SubsetDrillholeForm form = (SubsetDrillholeForm)FormatterServices.GetUninitializedObject(typeof(SubsetDrillholeForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_strProjectName", "");
            Reflect.Call(form, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(mapInfo, "_strConfigDir", "/data/config");
            Reflect.Set(form, "_mapInfo", mapInfo);
            return form;
        }

        [Fact]
        public void Ok_SubsetsTheCollarTableToTheChosenHoles()
        {
            ProjectHost host = new ProjectHost();
            SubsetDrillholeForm form = NewForm(host);
            ListBox holes = (ListBox)Reflect.Get(form, "drillholeListBox");
            // The quote in DH"2 must come out doubled inside the MapBasic string literal (see the
            // second Insert below).
            holes.Items.AddRange(new object[] { "DH1", "DH\"2", "DH3" });
            holes.SetSelected(0, true);
            holes.SetSelected(1, true);
            ((TextBox)Reflect.Get(form, "projectNameText")).Text = "Small";
            ((TextBox)Reflect.Get(form, "projectDirectoryText")).Text = Path.Combine(Path.GetTempPath(), "subset" + Guid.NewGuid().ToString("N"));
            ((TextBox)Reflect.Get(form, "suffixText")).Text = "_s";

            Reflect.Call(form, "okBtn_Click", null, EventArgs.Empty);

            Assert.Contains("Insert Into _CollarSubsetSelection (COLLAR_ID) Values (\"DH1\")", host.Commands);
            Assert.Contains("Insert Into _CollarSubsetSelection (COLLAR_ID) Values (\"DH\"\"2\")", host.Commands);
            Assert.DoesNotContain(host.Commands, c => c.Contains("DH3"));
            // COL2 is the collar column that holds the hole ID.
            Assert.Contains("SELECT * FROM Collar WHERE COL2 IN (SELECT COL1 FROM _CollarSubsetSelection) into _TableSubset NoSelect", host.Commands);
            Assert.Contains("SUBSETTED Collar INTO", ((RichTextBox)Reflect.Get(form, "reportTextBox")).Text);
        }

        // The project name is already registered; the user agrees to replace it, but an output file
        // is already there, so the run stops and the old registration must stay.
        private class RegisteredProjectHost : ProjectHost, DMapInfo
        {
            /// <summary>
            /// "new" only hides the base Eval. Listing DMapInfo again re-implements the interface,
            /// so calls made through DMapInfo reach this Eval.
            /// </summary>
            public new string Eval(string expression)
            {
                // A count of 1 says the project name is already registered.
                return expression == "TableInfo(_matchingProjects, 8)" ? "1" : base.Eval(expression);
            }
        }

        [Fact]
        public void Ok_WhenAnOutputFileExists_KeepsTheExistingProjectEntry()
        {
            RegisteredProjectHost host = new RegisteredProjectHost();
            SubsetDrillholeForm form = NewForm(host);
            ListBox holes = (ListBox)Reflect.Get(form, "drillholeListBox");
            holes.Items.Add("DH1");
            holes.SetSelected(0, true);
            string dir = Path.Combine(Path.GetTempPath(), "subset" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The output name is the table name plus the suffix, so Collar_s.tab already exists.
            File.WriteAllText(Path.Combine(dir, "Collar_s.tab"), "");
            ((TextBox)Reflect.Get(form, "projectNameText")).Text = "Small";
            ((TextBox)Reflect.Get(form, "projectDirectoryText")).Text = dir;
            ((TextBox)Reflect.Get(form, "suffixText")).Text = "_s";

            // Every message box is answered OK, the replace question included.
            Dialogs.Answered(() => Reflect.Call(form, "okBtn_Click", null, EventArgs.Empty),
                typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic));

            Assert.DoesNotContain(host.Commands, c => c.StartsWith("Delete From"));
            // Neither the delete nor the commit of the project list may happen once the run stops.
            Assert.DoesNotContain("Commit Table xs_projects", host.Commands);
            Directory.Delete(dir, true);
        }
    }
}
