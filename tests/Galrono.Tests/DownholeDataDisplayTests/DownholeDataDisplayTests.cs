using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono;
using Galrono.Drillholes.Downhole;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.DownholeDataDisplayTests
{
    /// <summary>
    /// Each test builds its forms and host connection by reflection, so no running host is needed.
    /// </summary>
    public class DownholeDataDisplayTests
    {
        // Plays the host: every table lives at the given path.
        private class TableHost : DMapInfo
        {
            public string TablePath;
            /// <summary>
            /// Any TableInfo query, whatever table or attribute it names, answers with TablePath,
            /// so every table's path points into dir, where the settings file is written.
            /// </summary>
            public string Eval(string expression) { return expression.StartsWith("TableInfo(") ? TablePath : ""; }
            public void Do(string command) { }
            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void SectionSettingsSavedAtApplyAreLoadedForTheSection()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ddd_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            MIConnection mapInfo = new MIConnection(false);
            // The connection's private host is replaced, so every Eval and Do goes to TableHost.
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(mapInfo, new TableHost { TablePath = Path.Combine(dir, "S1D.TAB") });
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, -2);

            DownholeStore store = new DownholeStore("S1");
            store.GlobalScale = 2500;
            store.Add(new DownholeHistogramDisplay { Table = "Assay", Field = "Au", Scale = 3, PlotSide = DownholePlotSide.Hangingwall });
            store.Add(new DownholeTextDisplay { Table = "Lith", Field = "Code", Active = false });
            // Written where and as the apply step writes each section's settings.
            Type resources = Type.GetType("DownholeDataDisplay.Properties.Resources, DownholeDataDisplay");
            // Read from the assembly's resources so the file lands at the name the loader builds.
            // {0} takes the section name, here "S1".
            string template = (string)resources.GetProperty("SettingsPathTemplate_0", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.True(Galrono.Drillholes.Downhole.Util.SaveToXML(store, Path.Combine(dir, string.Format(template, "S1"))));

            DownholeStore loaded = DownholeDataDisplay.Util.LoadSectionSettings("S1", false);

            Assert.Equal(2500, loaded.GlobalScale);
            Assert.Equal(2, loaded.Count);
            DownholeHistogramDisplay histogram = Assert.IsType<DownholeHistogramDisplay>(loaded[0]);
            Assert.Equal("Au", histogram.Field);
            Assert.Equal(3, histogram.Scale);
            Assert.Equal(DownholePlotSide.Hangingwall, histogram.PlotSide);
            // The Active flag must survive the round trip as well as the display's own fields.
            Assert.False(loaded[1].Active);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ApplyingASavedFileThatIsNotXmlShowsTheReadersErrorAndGoesOn()
        {
            string path = Path.Combine(Path.GetTempPath(), "ddd_" + Guid.NewGuid().ToString("N") + ".downhole");
            File.WriteAllText(path, "not a settings file");
            List<string> messages;
            using (DownholeDataDisplay.FormTreeSelector selector = new DownholeDataDisplay.FormTreeSelector())
            {
                TreeView tree = (TreeView)typeof(DownholeDataDisplay.FormTreeSelector).GetField("treeView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(selector);
                TreeNode node = tree.Nodes.Add("Saved");
                // The node's Tag holds the file path, and apply acts on the selected node.
                node.Tag = path;
                tree.SelectedNode = node;
                // messages holds the texts of the dialogs shown while the handler runs. The first
                // is the reader's error.
                messages = Dialogs.Answered(() => typeof(DownholeDataDisplay.FormTreeSelector).GetMethod("buttonApply_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(selector, new object[] { null, EventArgs.Empty }));
            }
            File.Delete(path);

            // The message is the file path, a newline, then the reader's own text. Reaching this
            // line shows apply returned instead of throwing.
            Assert.StartsWith(path + "\n", messages[0]);
        }

        [Fact]
        public void DepthTicksOffWithNoIntervalStillSave()
        {
            // Made without its constructor, which asks the host for a font.
            Type type = typeof(DownholeDataDisplay.FormDownholeDepthLabel);
            Form form = (Form)FormatterServices.GetUninitializedObject(type);
            // Only Form's own constructor runs, giving the controls a live base before
            // InitializeComponent adds them.
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            type.GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            Reflect.Get<CheckBox>(form, "checkBoxDepthTicks").Checked = false;
            Reflect.Get<CheckBox>(form, "checkBoxShowLabels").Checked = false;
            // The handlers bring the dependent controls into line with the two unchecked boxes, as
            // a user's clicks would.
            type.GetMethod("checkBoxDepthTicks_CheckedChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
            type.GetMethod("checkBoxShowLabels_CheckedChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
            // With ticks off, an empty interval must neither block the save nor overwrite the
            // stored 10.
            Reflect.Get<TextBox>(form, "textBoxDepthInterval").Text = "";
            DownholeDepthDisplay data = new DownholeDepthDisplay { DepthInterval = 10, ShowDepthTicks = true };

            type.GetMethod("SaveTo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { data });
            form.Dispose();

            Assert.False(data.ShowDepthTicks);
            Assert.Equal(10, data.DepthInterval);
        }

        [Fact]
        public void ResettingTheRangeWithABadNullValueShowsTheError()
        {
            using (DownholeDataDisplay.FormLineOptions form = new DownholeDataDisplay.FormLineOptions("Assay", "Au", new DownholeLinegraphDisplay(), "m"))
            {
                TextBox nullValue = Reflect.Get<TextBox>(form, "numericNullValueText");
                // This is not a number, so the null value cannot be parsed when the range is
                // reset.
                nullValue.Text = "abc";

                typeof(DownholeDataDisplay.FormLineOptions).GetMethod("toTableMaxToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, EventArgs.Empty });

                // The error goes on the null-value box itself, with this exact text.
                Assert.Equal("Value must be a number.", Reflect.Get<ErrorProvider>(form, "errorProvider").GetError(nullValue));
            }
        }
    }
}
