using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CreateRegisteredRaster;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.CreateRegisteredRaster
{
    public class CreateRegisteredRasterTests
    {
        // Plays the host's part: map window 7, 4 x 3 inches, showing x 1000..1800 and y 5000..5300.
        private class Host : DMapInfo
        {
            public List<string> Commands = new List<string>();
            public string Opened = "";

            public string Eval(string expression)
            {
                switch (expression)
                {
                    case "SystemInfo(3)": return "1500";
                    case "WindowInfo(7, 4)": return "4";
                    case "WindowInfo(7, 5)": return "3";
                    case "WindowInfo(7, 35)": return "On";
                    case "Format$(MapperInfo(7, 5), \"0.0000000000\")": return "1000";
                    case "Format$(MapperInfo(7, 6), \"0.0000000000\")": return "5000";
                    case "Format$(MapperInfo(7, 7), \"0.0000000000\")": return "1800";
                    case "Format$(MapperInfo(7, 8), \"0.0000000000\")": return "5300";
                    case "TableInfo(0, 1)": return Path.GetFileNameWithoutExtension(Opened);
                    case "TableInfo(site, 19)": return Opened;
                }
                return "";
            }

            public void Do(string command)
            {
                Commands.Add(command);
                if (command.StartsWith("Open Table \""))
                    Opened = command.Substring(12, command.Length - 13);
            }
            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void CreateRaster_SavesTheWindowAndWritesItsWorldFile()
        {
            Host host = new Host();
            MIConnection mapInfo = new MIConnection(false);
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, host);
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, -2);
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);

            // detail 2 at 50 dpi: 400 x 300 pixels, so a pixel is 2 x 1 map units
            CreateRasterEngine.CreateRaster(mapInfo, 7, Path.Combine(dir, "site.tab"), CreateRasterEngine.RasterFormat.PNG, 2, false, 0, true, 50);

            Assert.Contains("Save Window 7 As \"" + Path.Combine(dir, "site.png") + "\" Type \"PNG\" Width 8 Units \"in\" Height 6 Units \"in\" Resolution 50", host.Commands);
            Assert.Contains("Set Window 7 Export Border ON", host.Commands);
            Assert.Equal(new[] { "2", "0", "0", "-1", "1001", "5299.5" }, File.ReadAllLines(Path.Combine(dir, "site.pgw")));

            // The background is left as it is unless a transparent one is asked for.
            string tab = File.ReadAllText(Path.Combine(dir, "site.tab"));
            Assert.DoesNotContain("RasterStyle 4", tab);
            Assert.DoesNotContain("RasterStyle 7", tab);
            CreateRasterEngine.CreateRaster(mapInfo, 7, Path.Combine(dir, "site.tab"), CreateRasterEngine.RasterFormat.PNG, 2, true, 0, true, 50);
            tab = File.ReadAllText(Path.Combine(dir, "site.tab"));
            Assert.Contains("RasterStyle 4 1", tab);
            Assert.Contains("RasterStyle 7 16777215", tab);
        }

        [Fact]
        public void OK_WithTheOutputPathCleared_SavesNothing()
        {
            Host host = new Host();
            MIConnection mapInfo = new MIConnection(false);
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, host);
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, -2);
            // The form's constructor connects to the host, so it is built as the constructor does.
            FormCreateRaster form = (FormCreateRaster)FormatterServices.GetUninitializedObject(typeof(FormCreateRaster));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            Reflect.Set(form, "_mapInfo", mapInfo);
            ListBox windows = Reflect.Get<ListBox>(form, "listBoxWindows");
            windows.Items.Add(Activator.CreateInstance(typeof(FormCreateRaster).GetNestedType("MapInfoWindowInfo", BindingFlags.NonPublic), 7, "Site"));
            windows.SelectedIndex = 0;
            Reflect.Get<TextBox>(form, "outputFileText").Text = "";
            host.Commands.Clear();

            Dialogs.Answered(() => Reflect.Call(form, "okBtn_Click"));

            Assert.DoesNotContain(host.Commands, c => c.StartsWith("Save Window"));
        }
    }
}
