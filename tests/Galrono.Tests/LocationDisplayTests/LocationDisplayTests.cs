using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using LocationDisplay;
using Xunit;

namespace Galrono.Tests.LocationDisplayTests
{
    public class LocationDisplayTests
    {
        // Plays the host's part: answers the expressions it is given, and records the commands.
        private class Host : DMapInfo
        {
            public List<string> Done = new List<string>();
            public Dictionary<string, string> Answers = new Dictionary<string, string>
            {
                { "TableInfo(Wells, 4)", "2" }, { "ColumnInfo(Wells, COL1, 1)", "HoleID" }, { "ColumnInfo(Wells, COL2, 1)", "Depth" },
                { "TableInfo(_resultIntersection, 4)", "2" }, { "ColumnInfo(_resultIntersection, COL1, 3)", "1" },
                { "ColumnInfo(_resultIntersection, COL2, 3)", "1" }, { "_resultIntersection.Col(1)", "DH001" },
                { "_resultIntersection.Col(2)", "120.5" },
            };

            public string Eval(string expression)
            {
                string answer;
                // Any expression without a set answer evaluates to an empty string.
                return Answers.TryGetValue(expression, out answer) ? answer : "";
            }

            public void Do(string command) { Done.Add(command); }

            public object MBApplications { get { return null; } }
        }

        // The constructor connects to the host, so the form is built as it does, with the host
        // above; it is shown (the grid only queries while visible) without its Load handler,
        // which installs a Windows mouse hook.
        private static LocationDisplayForm NewForm(Host host)
        {
            // This skips the form's own constructor, so the fields it would set are set by hand
            // below, before InitializeComponent.
            LocationDisplayForm form = (LocationDisplayForm)FormatterServices.GetUninitializedObject(typeof(LocationDisplayForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_dataTable", new DataTable("Details"));
            Reflect.Set(form, "_distUnits", "m");
            Reflect.Set(form, "_expandHeight", 200);
            Reflect.Set(form, "_table", string.Empty);
            Reflect.Call(form, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            DataTable details = (DataTable)Reflect.Get(form, "_dataTable");
            details.Columns.Add("Field");
            details.Columns.Add("Value");
            ((DataGrid)Reflect.Get(form, "dataGrid")).DataSource = details;
            typeof(Form).GetEvent("Load").RemoveEventHandler(form, Delegate.CreateDelegate(typeof(EventHandler), form, "LocationDisplayForm_Load"));
            form.Show();
            // Layers are added only after Show, so choosing one queries a grid that is already
            // visible.
            Layers(form).Items.AddRange(new object[] { "None", "Wells" });
            return form;
        }

        private static ComboBox Layers(LocationDisplayForm form)
        {
            return (ComboBox)Reflect.Get(form, "layerList");
        }

        private static string[] Details(LocationDisplayForm form)
        {
            return ((DataTable)Reflect.Get(form, "_dataTable")).Rows.Cast<DataRow>().Select(r => r[0] + "=" + r[1]).ToArray();
        }

        [Fact]
        public void ChosenLayer_ShowsTheFieldsOfTheObjectWithinFourPixelsOfTheCursor()
        {
            Host host = new Host();
            LocationDisplayForm form = NewForm(host);
            try
            {
                Layers(form).SelectedIndex = 1;
                Assert.Equal(new[] { "HoleID=- Empty -", "Depth=- Empty -" }, Details(form));

                Reflect.Set(form, "_lastMoveLocation", new PointF(1000, 2000));
                Reflect.Set(form, "_dPixelToLocationScaleX", 2.5);
                Reflect.Set(form, "_dPixelToLocationScaleY", 0.5);
                // The answer to this expression decides whether an object was found; 1 fills the
                // values from the Col answers above.
                host.Answers["TableInfo(_resultIntersection, 8)"] = "1";
                form.FillDetails("Wells");

                // The ellipse is four pixels either way of the cursor: 4 * 2.5 = 10 on X gives 990
                // to 1010, and 4 * 0.5 = 2 on Y gives 1998 to 2002.
                Assert.Equal(new[] { "Dim _tempInsersectObj As Object",
                    "Create Ellipse Into Variable _tempInsersectObj (990, 1998) (1010, 2002)",
                    "SELECT * FROM Wells WHERE Obj INTERSECTS _tempInsersectObj into _resultIntersection NoSelect",
                    "Close Table _resultIntersection" }, host.Done);
                // Each column's value comes from _resultIntersection.Col(n), matched to the field
                // names by position.
                Assert.Equal(new[] { "HoleID=DH001", "Depth=120.5" }, Details(form));

                // Nothing under the cursor empties the values again.
                host.Answers["TableInfo(_resultIntersection, 8)"] = "0";
                form.FillDetails("Wells");
                Assert.Equal(new[] { "HoleID=- Empty -", "Depth=- Empty -" }, Details(form));
            }
            finally
            {
                // Disposing in finally keeps a failed assert from leaving the shown form open.
                form.Dispose();
            }
        }

        [Fact]
        public void LayerList_NoneHidesTheGrid_AndATableGrowsTheFormByTheRememberedHeight()
        {
            LocationDisplayForm form = NewForm(new Host());
            try
            {
                form.MinimumSize = new Size(300, 150);
                Reflect.Set(form, "_expandHeight", 120);
                Layers(form).SelectedIndex = 1;
                // From the 150 minimum the remembered 120 is added, giving 270.
                Assert.Equal(270, form.Height);
                Assert.True(((DataGrid)Reflect.Get(form, "dataGrid")).Visible);

                Layers(form).SelectedIndex = 0;
                // Choosing None shrinks the form back to its minimum height and empties the
                // details.
                Assert.Equal(150, form.Height);
                Assert.False(((DataGrid)Reflect.Get(form, "dataGrid")).Visible);
                Assert.Empty(Details(form));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Theory]
        [InlineData(0, -10, 0.0)]
        [InlineData(10, 0, 90.0)]
        [InlineData(0, 10, 180.0)]
        [InlineData(-10, -10, 315.0)]
        public void Bearing_IsClockwiseFromUpOnTheScreen(int dx, int dy, double bearing)
        {
            // Bearing works only from its two points, so an uninitialized form is enough.
            LocationDisplayForm form = (LocationDisplayForm)FormatterServices.GetUninitializedObject(typeof(LocationDisplayForm));
            // Screen Y grows downward, so dy = -10 points up (0°) and (-10, -10) points up-left
            // (315°).
            Assert.Equal(bearing, (double)Reflect.Call(form, "Bearing", new PointF(100, 100), new PointF(100 + dx, 100 + dy)), 6);
        }
    }
}
