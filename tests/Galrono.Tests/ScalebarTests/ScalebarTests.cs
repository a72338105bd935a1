using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using Scalebar;
using Xunit;

namespace Galrono.Tests.ScalebarTests
{
    public class ScalebarTests
    {
        // Plays the host's part: map window 3 spans x 1000 to 6000; commands are recorded, and
        // commands sent to a running LocationTool.mbx are recorded with a "LocationTool: " prefix.
        private class Host : DMapInfo, DMBApplications, DMapBasicApplication
        {
            public List<string> Done = new List<string>();
            public bool ToolRunning;

            public string Eval(string expression)
            {
                switch (expression)
                {
                    // Only these four MapperInfo queries are answered. Every other expression gets
                    // an empty string.
                    case "Format$(MapperInfo(3, 5), \"0.0000000000\")": return "1000";
                    case "Format$(MapperInfo(3, 7), \"0.0000000000\")": return "6000";
                    case "Format$(MapperInfo(3, 6), \"0.0000000000\")": return "0";
                    case "Format$(MapperInfo(3, 8), \"0.0000000000\")": return "2000";
                }
                return "";
            }

            public void Do(string command) { Done.Add(command); }

            public object MBApplications { get { return this; } }

            /// <summary>
            /// The host stands in for the tool only while ToolRunning is set. Otherwise the lookup
            /// finds nothing, as when the tool is not loaded.
            /// </summary>
            public object Item(object index) { return ToolRunning && (string)index == "LocationTool.mbx" ? this : null; }

            string DMapBasicApplication.Eval(string expression) { return ""; }

            /// <summary>
            /// Explicit implementation, so commands sent to the tool are told apart by their
            /// prefix.
            /// </summary>
            void DMapBasicApplication.Do(string command) { Done.Add("LocationTool: " + command); }

            public object MBGlobals { get { return null; } }
        }

        // A connection to the host above that leaves MIConnection.Instance as it was.
        private static MIConnection Connect(Host host)
        {
            // The constructor replaces the static instance, so the previous one is saved here and
            // put back right after.
            FieldInfo instance = typeof(MIConnection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            object previous = instance.GetValue(null);
            MIConnection mapInfo = new MIConnection(false);
            instance.SetValue(null, previous);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            return mapInfo;
        }

        // The constructors connect to the host, so the forms are built as they do, with the host
        // above.
        private static T NewForm<T>(Type baseType, MIConnection mapInfo) where T : Form
        {
            // The form's own constructor and field initialisers never run. Only the base
            // constructor below runs on the object.
            T form = (T)FormatterServices.GetUninitializedObject(typeof(T));
            baseType.GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            Reflect.Set(form, "_mapInfo", mapInfo);
            return form;
        }

        [Fact]
        public void SaveToMap_WritesTheBarAsSegmentsAndLabelsInMapUnits()
        {
            Host host = new Host();
            MIConnection mapInfo = Connect(host);
            FormScaleBar form = NewForm<FormScaleBar>(typeof(UtilityForm), mapInfo);
            try
            {
                ((Timer)Reflect.Get(form, "timerUpdate")).Enabled = false;
                ScaleBar bar = (ScaleBar)Reflect.Get(form, "scaleBar");
                // A docked bar would take its size from its parent, not from the Size below.
                bar.Dock = DockStyle.None;
                bar.Size = new Size(300, 40);
                bar.ScaleBarStyle = ScaleBar.Style.Single;
                // A 500 pixel wide map showing 5000 m: the longest round bar that fits is 2000 m.
                bar.MapPixelWidth = 500;
                bar.MapWorldWidth = 5000;

                // Window 3, with the bar placed at (100, 200).
                Assert.True(bar.SaveTo(mapInfo, 3, "/data/Scalebar.tab", 100, 200));

                Assert.Contains("Create Table __Galrono__ScaleBar_ (Label Char(32)) File \"/data/Scalebar.tab\"", host.Done);
                Assert.Contains("Create Map For __Galrono__ScaleBar_", host.Done);
                // Window units per pixel are (6000 - 1000) / 500, so each 1000 m segment spans 1000.
                Assert.Equal(new[] { "(100,", "(1100," }, host.Done.Where(c => c.StartsWith("Create Rect")).Select(c => c.Split(' ')[5]));
                // Token 7 is the right-hand x. Each segment ends where the next begins.
                Assert.Equal(new[] { "(1100,", "(2100," }, host.Done.Where(c => c.StartsWith("Create Rect")).Select(c => c.Split(' ')[7]));
                // Labels sit at 0, each segment end and the bar end. Only the last one carries the
                // units.
                Assert.Equal(new[] { "0", "1000", "2000 m" }, host.Done.Select(c => Regex.Match(c, "^Create Text Into Variable \\S+ \"([^\"]*)\"")).Where(m => m.Success).Select(m => m.Groups[1].Value));
                // The last three commands, in this order: commit the table, turn progress bars
                // back on, close the table.
                Assert.Equal(new[] { "Commit Table __Galrono__ScaleBar_", "Set ProgressBars On", "Close Table __Galrono__ScaleBar_" }, host.Done.Skip(host.Done.Count - 3));
            }
            finally
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// 180 px at 100 px per 2500 m is 4500 m, and the longest 1, 2 or 5 × 10^n within it is
        /// 2000. A bar that fits exactly (1000) is kept. 600 m gives 500. A zero map pixel width
        /// gives 0.
        /// </summary>
        [Theory]
        [InlineData(180, 100, 2500, 2000.0)]
        [InlineData(100, 100, 1000, 1000.0)]
        [InlineData(60, 100, 1000, 500.0)]
        [InlineData(100, 0, 1000, 0.0)]
        public void BarLength_IsTheLongestOneTwoOrFiveTimesAPowerOfTenThatFits(int pixels, int mapPixels, double mapWidth, double length)
        {
            using (ScaleBar bar = new ScaleBar { MapPixelWidth = mapPixels, MapWorldWidth = mapWidth })
            {
                Assert.Equal(length, bar.BarLength(pixels));
            }
        }

        [Fact]
        public void Options_UnitsAreTheBracketedAbbreviation_AndShowInThePreview()
        {
            using (FormOptions options = new FormOptions())
            {
                options.ScalebarFont = new Font(FontFamily.GenericSansSerif, 8);
                // Units are set by abbreviation, which picks the list entry whose bracketed part
                // matches.
                options.Units = "nmi";
                Assert.Equal("Nautical Miles (nmi)", ((ComboBox)Reflect.Get(options, "comboBoxUnits")).SelectedItem);
                Assert.Equal("nmi", options.Units);
                Assert.Equal("nmi", ((ScaleBar)Reflect.Get(options, "scaleBar")).Units);

                // A unit the list lacks leaves the choice as it was.
                options.Units = "furlong";
                Assert.Equal("nmi", options.Units);
            }
        }

        [Fact]
        public void SelectOnMap_StartsTheLocationTool_AndItsPointPlacesTheBar()
        {
            Host host = new Host();
            MIConnection mapInfo = Connect(host);
            // LocationTool.mbx is run from this program directory.
            Reflect.Set(mapInfo, "_strProgramDir", "/opt/galrono");
            FormSaveScaleBar form = NewForm<FormSaveScaleBar>(typeof(Form), mapInfo);
            try
            {
                // Must match the window id in the WINXY message below.
                Reflect.Set(form, "_winID", 3);
                ((CheckBox)Reflect.Get(form, "selectFromBtn")).Checked = true;
                // While the tool is not running, checking the box only starts it.
                Assert.Equal("Run Application \"/opt/galrono/LocationTool.mbx\"", host.Done.Single());

                // The box is cleared first because setting Checked to its current value raises no
                // change.
                host.ToolRunning = true;
                ((CheckBox)Reflect.Get(form, "selectFromBtn")).Checked = false;
                ((CheckBox)Reflect.Get(form, "selectFromBtn")).Checked = true;
                Assert.Equal("LocationTool: SETLOCATION;ScaleBar", host.Done.Last());

                // The non-WINXY message is skipped. WINXY carries the window id, then x and y.
                Reflect.Call(form, "ddeListener_OnDDEExecute", null, new[] { "OTHER;1", "WINXY;3;1234.5;678.25" });
                Assert.Equal(1234.5, form.XLoc);
                Assert.Equal(678.25, form.YLoc);
                // A point for this window clears the box, resets the tool's pointer and closes the
                // dialog with OK.
                Assert.False(((CheckBox)Reflect.Get(form, "selectFromBtn")).Checked);
                Assert.Equal("LocationTool: SETPOINTER;", host.Done.Last());
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void APointSentAfterTheSaveDialogClosed_IsIgnored()
        {
            Host host = new Host { ToolRunning = true };
            MIConnection mapInfo = Connect(host);
            FormSaveScaleBar form = NewForm<FormSaveScaleBar>(typeof(Form), mapInfo);
            DDEListener listener = new DDEListener();
            // Bound to this form, as its own handler would be.
            listener.OnDDEExecute += (DDEExecuteEventHandler)Delegate.CreateDelegate(typeof(DDEExecuteEventHandler), form, "ddeListener_OnDDEExecute");
            Reflect.Set(form, "_ddeListener", listener);
            Reflect.Set(form, "_winID", 3);
            try
            {
                // Passes if the point raised after Close throws nothing.
                form.Show();
                form.Close();

                // Reads the event's backing field to raise it as the listener would. It is null
                // once every handler is removed.
                DDEExecuteEventHandler handlers = (DDEExecuteEventHandler)typeof(DDEListener).GetField("OnDDEExecute", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(listener);
                if (handlers != null)
                    handlers(listener, new[] { "WINXY;3;1234.5;678.25" });
            }
            finally
            {
                form.Dispose();
                // Disposed as well, because it was made here and not by the form.
                listener.Dispose();
            }
        }
    }
}
