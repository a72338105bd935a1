using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Display3D;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.Display3D
{
    public class Display3DTests
    {
        // Plays the host's part: one map window "Roads Map" (id 7), and the 3D MBX, which
        // records the commands it is sent.
        private class Host : DMapInfo, DMBApplications, DMapBasicApplication
        {
            public List<string> MbxCommands = new List<string>();

            public string Eval(string expression)
            {
                switch (expression)
                {
                    case "NumWindows()": return "1";
                    case "WindowID(1)": return "7";
                    case "WindowInfo(7, 3)": return "1";
                    case "WindowInfo(7, 1)": return "Roads Map";
                }
                return "";
            }

            public void Do(string command) { MbxCommands.Add(command); }
            public object MBApplications { get { return this; } }
            public object Item(object index) { return (string)index == "disc3d.mbx" ? this : null; }
            public object MBGlobals { get { return null; } }
        }

        // The wizard's constructor connects to the host (and ends the process when none runs),
        // so the wizard is built as its constructor does, with the host above and its ini file.
        private static Display3DWizard NewWizard(Host host, string ini)
        {
            Display3DWizard wizard = (Display3DWizard)FormatterServices.GetUninitializedObject(typeof(Display3DWizard));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(wizard, null);
            Reflect.CallDeclared(wizard, typeof(ETWiz.WizardForm), "InitializeComponent");
            Reflect.CallDeclared(wizard, typeof(Display3DWizard), "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            typeof(UtilityForm).GetField("_mapInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(wizard, mapInfo);
            wizard.settings = new IniFile(ini);
            wizard.Controls.AddRange(new Control[] {
                new FirstPage(), new SecondPage(), new MapPage(), new MapGrid(), new TablePage(),
                new ObjectSelectPage(), new LineSimpleAdv(), new PointSimpleAdv(), new SimpleGrid(),
                new GridOnly(), new LastPage() });
            return wizard;
        }

        private static T Page<T>(Display3DWizard wizard) where T : ETWiz.WizardPage
        {
            return (T)wizard.GetPage(typeof(T).Name);
        }

        private static void Pick(ListControl list, params string[] items)
        {
            System.Collections.IList listItems = list is ListBox ? (System.Collections.IList)((ListBox)list).Items : ((ComboBox)list).Items;
            foreach (string item in items) listItems.Add(item);
            list.SelectedIndex = items.Length - 1;
        }

        [Fact]
        public void Finish_SendsTheCommandForEachChoice()
        {
            Host host = new Host();
            Display3DWizard wizard = NewWizard(host, Path.GetTempFileName());

            // a map window at a constant height
            Pick(Page<MapPage>(wizard).mapList, "Roads Map");
            Page<MapGrid>(wizard).constantText.Text = "100";
            Assert.True(wizard.DisplayObjectsIn3D());

            // the simple points of a table, Z from its second field and a constant
            Page<SecondPage>(wizard).tableRadio.Checked = true;
            Pick(Page<TablePage>(wizard).tableList, "Wells");
            SimpleGrid z = Page<SimpleGrid>(wizard);
            z.fieldCheck.Checked = true;
            Pick(z.fieldList, "ID", "Elev");
            z.constantText.Text = "10";
            Assert.True(wizard.DisplayObjectsIn3D());

            // the same with a grid and no constant
            z.constantCheck.Checked = false;
            z.gridCheck.Checked = true;
            Pick(z.gridList, "DEM");
            wizard.DisplayObjectsIn3D();

            // advanced lines
            Page<ObjectSelectPage>(wizard).linesRadio.Checked = true;
            Page<LineSimpleAdv>(wizard).advancedRadio.Checked = true;
            wizard.DisplayObjectsIn3D();

            Assert.Equal(new[] {
                "ExportMapperIn3D;7;Roads Map;;100",
                "ExportTableAsDXF;Wells;2;;10;",
                "ExportTableAsDXF;Wells;2;DEM;;",
                "Create3DLines;Wells" }, host.MbxCommands);
        }

        [Fact]
        public void Choices_AreSavedAndRestoredThroughTheIniFile()
        {
            string ini = Path.GetTempFileName();
            Display3DWizard wizard = NewWizard(new Host(), ini);
            Page<SecondPage>(wizard).tableRadio.Checked = true;
            Page<ObjectSelectPage>(wizard).linesRadio.Checked = true;
            Page<LineSimpleAdv>(wizard).advancedRadio.Checked = true;
            Page<SimpleGrid>(wizard).constantText.Text = "250";
            Assert.True(wizard.SaveSettings());
            Assert.Contains("Table=True", File.ReadAllLines(ini));

            Display3DWizard next = NewWizard(new Host(), ini);
            Reflect.CallDeclared(Page<SecondPage>(next), typeof(SecondPage), "SecondPage_Load");
            Reflect.CallDeclared(Page<ObjectSelectPage>(next), typeof(ObjectSelectPage), "ObjectSelectPage_Load");
            Reflect.CallDeclared(Page<LineSimpleAdv>(next), typeof(LineSimpleAdv), "LineSimpleAdv_Load");
            Reflect.CallDeclared(Page<SimpleGrid>(next), typeof(SimpleGrid), "SimpleGrid_Load");
            Assert.True(Page<SecondPage>(next).tableRadio.Checked);
            Assert.False(Page<SecondPage>(next).MapRadio.Checked);
            Assert.True(Page<ObjectSelectPage>(next).linesRadio.Checked);
            Assert.True(Page<LineSimpleAdv>(next).advancedRadio.Checked);
            Assert.Equal("250", Page<SimpleGrid>(next).constantText.Text);
        }
    }
}
