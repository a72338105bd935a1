using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Graphing;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.GraphingAppTests
{
    // The main window at its own size, built with a stand-in host as GraphingFormTests does.
    [Collection("GraphingForm")]
    public class GraphingRibbonTests
    {
        private class Host : DMapInfo
        {
            public string Eval(string expression) { return expression == "SystemInfo(17)" ? "1" : ""; }
            public void Do(string command) { }
            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void EveryGraphBarCanBeScrolledIntoTheRibbon()
        {
            // Built without running a constructor, so _mapInfo is set before the parameterless
            // constructor later runs on this same object.
            GraphingForm form = (GraphingForm)FormatterServices.GetUninitializedObject(typeof(GraphingForm));
            MIConnection mapInfo = new MIConnection(false);
            // The host answers "1" to one expression and an empty string to every other, and
            // ignores commands.
            Reflect.Set(mapInfo, "_mapInfoApp", new Host());
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            typeof(GraphingForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            try
            {
                form.Show();
                // Lets queued window messages run, so the ribbon's layout is done before any
                // bounds are read.
                Application.DoEvents();
                RibbonPanel panel = Reflect.Get<RibbonPanel>(form, "ribbonPanelGraphs");
                // Exactly five graph bars; a change in their number fails here before the scroll
                // check.
                Assert.Equal(5, panel.Controls.Count);
                foreach (Control bar in panel.Controls)
                {
                    panel.ScrollControlIntoView(bar);
                    Assert.True(panel.ClientRectangle.Contains(bar.Bounds), bar.Name + " " + bar.Bounds + " in " + panel.ClientRectangle);
                }
            }
            finally
            {
                form.Dispose();
                // The static window instance is cleared so a later test builds a new window rather
                // than getting this disposed one.
                Reflect.Static(typeof(GraphingForm), "_instance").SetValue(null, null);
                // the table list keeps this form's handlers, which a later window's file load would run
                Reflect.Static(typeof(DataManager), "_instance").SetValue(null, null);
            }
        }
    }
}
