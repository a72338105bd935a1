using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using LocalGrid;
using Xunit;

namespace Galrono.Tests.LocalGridTests
{
    [Collection("WinForms")]
    public class LocalGridTests
    {
        // Plays a host whose front window is a map in a metric UTM projection; it records the
        // commands it is sent.
        private class MapHost : DMapInfo
        {
            public List<string> Commands = new List<string>();

            public string Eval(string expression)
            {
                if (expression == "FrontWindow()") return "7";
                if (expression == "WindowInfo(7, 3)") return "1";
                if (expression.StartsWith("MapperInfo(7,")) return "CoordSys Earth Projection 8, 104, \"m\", 117, 0, 0.9996, 500000, 10000000";
                if (expression == "TableInfo(0, 1)") return "Pegs";
                return "";
            }

            public void Do(string command) { Commands.Add(command); }

            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void Ok_TurnsScalesAndShiftsTheSiteGridOntoTheMap()
        {
            // The form's constructor connects to the host (and ends the process when none runs), so
            // the form is built as its constructor does, with a connection to the host above.
            MapHost host = new MapHost();
            LocalGridForm form = (LocalGridForm)FormatterServices.GetUninitializedObject(typeof(LocalGridForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_advancedOptions", new AdvancedOptions { PegNumberPrefix = "P" });
            form.GetType().GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            Reflect.Call(form, "LocalGridForm_Load");

            // Traverse lines run at azimuth 90 (site north is map east), two of them 50 apart to
            // the right, with 4 pegs 10 apart; the site is drawn at twice its size.
            ((RadioButton)Reflect.Get(form, "radioTraverse")).Checked = true;
            string[] values = { "textXMap", "1000", "textYMap", "5000", "textXLocal", "0", "textYLocal", "0", "textAngle", "90",
                "textScale", "2", "textNumPegs", "4", "textPegSpacing", "10", "textNumLines", "2", "textLineSpacing", "50",
                "textPointFile", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tab") };
            for (int i = 0; i < values.Length; i += 2)
                ((TextBox)Reflect.Get(form, values[i])).Text = values[i + 1];
            ((CheckBox)Reflect.Get(form, "checkAddToMapper")).Checked = false;

            Reflect.Call(form, "okButton_Click");

            List<string> points = new List<string>();
            foreach (string command in host.Commands)
            {
                Match m = Regex.Match(command, @"^Create Point Into Variable _localGridObj \((\S+), (\S+)\)");
                if (m.Success)
                    points.Add(Math.Round(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), 6) + "," + Math.Round(double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), 6));
            }
            Assert.Equal(new[] { "1000,5000", "1020,5000", "1040,5000", "1060,5000", "1000,4900", "1020,4900", "1040,4900", "1060,4900" }, points);
            Assert.Contains(host.Commands, c => c.StartsWith("Insert Into Pegs (Obj, Line, Peg, LocalX, LocalY) Values (_localGridObj, 2, \"P4\", 50, 30)"));
        }
    }
}
