using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Alignment;
using Galrono;
using Galrono.Windows.Forms;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.Alignment
{
    public class AlignmentTests
    {
        // Plays the host's part for a selection of point objects: the MapBasic the form's
        // connection sends (fetch a row, load its object, read and alter its geography, write
        // it back) acts on the list of points.
        private class PointsHost : DMapInfo
        {
            /// <summary>
            /// Each row is one point object, {x, y}, kept in selection order.
            /// </summary>
            public List<double[]> Rows = new List<double[]>();
            private int _row;
            private double[] _obj;

            public string Eval(string expression)
            {
                // Geography 1 is x and 2 is y. "R" gives a round-trip string, so the form reads
                // back exactly the stored double.
                Match m = Regex.Match(expression, @"^Format\$\(ObjectGeography\(_alignObj, (\d)\)");
                if (m.Success)
                    return _obj[int.Parse(m.Groups[1].Value) - 1].ToString("R");
                switch (expression)
                {
                    case "SelectionInfo(1)": return "Points";
                    case "SelectionInfo(2)": return "Query1";
                    case "SelectionInfo(3)":
                    case "TableInfo(Query1, 8)": return Rows.Count.ToString();
                    case "ObjectInfo(_alignObj, 1)": return ((int)ObjectType.Point).ToString();
                }
                return "";
            }

            public void Do(string command)
            {
                Match m;
                // Record numbers and RowIDs are 1-based. The loaded object is a copy, so an Alter
                // changes no row until an Update writes it back.
                if ((m = Regex.Match(command, @"^Fetch Rec (\d+) From Query1$")).Success)
                    _row = int.Parse(m.Groups[1].Value) - 1;
                else if (command == "_alignObj = Query1.Obj")
                    _obj = (double[])Rows[_row].Clone();
                else if ((m = Regex.Match(command, @"^Alter Object _alignObj Geography (\d), (\S+)$")).Success)
                    _obj[int.Parse(m.Groups[1].Value) - 1] = double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                else if ((m = Regex.Match(command, @"^Update Query1 Set Obj = _alignObj Where RowID = (\d+)$")).Success)
                    Rows[int.Parse(m.Groups[1].Value) - 1] = (double[])_obj.Clone();
            }

            public object MBApplications { get { return null; } }
        }

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, with a connection to the host above.
        private static AlignmentForm NewForm(PointsHost host, params double[] xy)
        {
            // The values come in x, y pairs; an odd count throws on the missing y.
            for (int i = 0; i < xy.Length; i += 2)
                host.Rows.Add(new[] { xy[i], xy[i + 1] });
            // This skips AlignmentForm's constructor; the base UtilityForm constructor and the
            // fields below are set as that constructor would set them.
            AlignmentForm form = (AlignmentForm)FormatterServices.GetUninitializedObject(typeof(AlignmentForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_tableChangedArray", new ArrayList());
            Reflect.Set(form, "_unDoRecX", new Dictionary<int, Dictionary<int, double[]>>());
            Reflect.Set(form, "_unDoRecY", new Dictionary<int, Dictionary<int, double[]>>());
            Reflect.Call(form, "InitializeComponent");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_mapInfoApp", host);
            Reflect.Set(mapInfo, "_threadID", -2);
            Reflect.Set(form, "_mapInfo", mapInfo);
            return form;
        }

        /// <summary>
        /// Axis 0 is x and 1 is y.
        /// </summary>
        private static double[] Column(PointsHost host, int axis)
        {
            return host.Rows.ConvertAll(p => p[axis]).ToArray();
        }

        [Fact]
        public void Status_AsksForTwoObjectsAndCountsTheSelection()
        {
            // A single point is too few to align, so the buttons stay disabled.
            AlignmentForm form = NewForm(new PointsHost(), 1, 1);
            Reflect.Call(form, "AlignmentForm_Activated");
            Assert.Equal("Select two or more map objects to align.", ((Label)Reflect.Get(form, "statusLabel")).Text);
            Assert.False(((Button)Reflect.Get(form, "leftBtn")).Enabled);

            form = NewForm(new PointsHost(), 1, 1, 2, 2, 3, 3);
            Reflect.Call(form, "AlignmentForm_Activated");
            Assert.Equal("3 items selected.", ((Label)Reflect.Get(form, "statusLabel")).Text);
            Assert.True(((Button)Reflect.Get(form, "disperseHorizontalBtn")).Enabled);
        }

        [Theory]
        [InlineData("leftBtn_Click", 0, 2.0)]
        [InlineData("centerVBtn_Click", 0, 5.5)]
        [InlineData("rightBtn_Click", 0, 9.0)]
        [InlineData("topBtn_Click", 1, 7.0)]
        [InlineData("centerHBtn_Click", 1, 4.0)]
        [InlineData("bottomBtn_Click", 1, 1.0)]
        public void AlignButtons_MoveEveryObjectOntoOneLineAlongOneAxis(string handler, int axis, double line)
        {
            PointsHost host = new PointsHost();
            // Points (2,1), (5,3), (9,7): left 2, right 9, vertical centre (2+9)/2 = 5.5; top 7,
            // bottom 1, horizontal centre (1+7)/2 = 4.
            AlignmentForm form = NewForm(host, 2, 1, 5, 3, 9, 7);

            Reflect.Call(form, handler);

            Assert.Equal(new[] { line, line, line }, Column(host, axis));
            // The other coordinate of each point must stay as it was.
            Assert.Equal(axis == 0 ? new[] { 1.0, 3, 7 } : new[] { 2.0, 5, 9 }, Column(host, 1 - axis));
        }

        [Fact]
        public void Spacing_EvensTheCentroids_OrTheGroupsOfEqualCentroids()
        {
            PointsHost host = new PointsHost();
            // Sorted by x the points lie at 0, 3 and 10; evening the gaps moves only the middle
            // one, 3 to 5, and the outer two stay.
            AlignmentForm form = NewForm(host, 10, 0, 0, 1, 3, 2);
            Reflect.Call(form, "disperseHorizontalBtn_Click");
            Assert.Equal(new[] { 10.0, 0, 5 }, Column(host, 0));
            Assert.Equal(new[] { 0.0, 1, 2 }, Column(host, 1));

            host = new PointsHost();
            // With the option on, the two points at y 0 form one group, so there are three groups,
            // 0, 4 and 10, and 4 moves to 5.
            form = NewForm(host, 0, 0, 0, 0, 0, 4, 0, 10);
            ((CheckBox)Reflect.Get(form, "checkBoxDispOpt")).Checked = true;
            Reflect.Call(form, "disperseVerticalBtn_Click");
            Assert.Equal(new[] { 0.0, 0, 5, 10 }, Column(host, 1));
        }

        [Fact]
        public void Undo_StepsBackOneOperationAtATime()
        {
            PointsHost host = new PointsHost();
            AlignmentForm form = NewForm(host, 2, 1, 5, 3, 9, 7);
            Reflect.Call(form, "leftBtn_Click");
            Reflect.Call(form, "topBtn_Click");

            // The first undo reverses only the last operation, top: y returns to 1, 3, 7 while x
            // stays on the left line at 2.
            Reflect.Call(form, "undoBtn_Click");
            Assert.Equal(new[] { 2.0, 2, 2 }, Column(host, 0));
            Assert.Equal(new[] { 1.0, 3, 7 }, Column(host, 1));

            Reflect.Call(form, "undoBtn_Click");
            Assert.Equal(new[] { 2.0, 5, 9 }, Column(host, 0));
        }

        [Fact]
        public void Undo_RestoresEachOperationOverItsOwnSelection()
        {
            PointsHost host = new PointsHost();
            AlignmentForm form = NewForm(host, 2, 1, 5, 3, 9, 7);
            Reflect.Call(form, "leftBtn_Click");
            // Two rows are added between the operations, so top runs over five rows while left ran
            // over three.
            host.Rows.Add(new[] { 4.0, 8 });
            host.Rows.Add(new[] { 6.0, 9 });
            Reflect.Call(form, "topBtn_Click");

            Reflect.Call(form, "undoBtn_Click");
            // With the extra rows gone, the second undo must touch only the three rows left
            // aligned, without showing any message.
            host.Rows.RemoveRange(3, 2);
            Assert.Empty(Dialogs.Answered(() => Reflect.Call(form, "undoBtn_Click")));
            Assert.Equal(new[] { 2.0, 5, 9 }, Column(host, 0));
        }
    }
}
