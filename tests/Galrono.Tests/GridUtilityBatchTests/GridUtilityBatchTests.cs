using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using GridUtilityBatch;
using Xunit;

namespace Galrono.Tests.GridUtilityBatchTests
{
    public class GridUtilityBatchTests
    {
        // The constructor needs the host and the native grid engine, so the main window is built
        // as its designer code builds it, with the job queue and string table the constructor sets.
        static MainForm NewMainForm()
        {
            MainForm form = (MainForm)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MainForm));
            // Only the base Form constructor runs.
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            typeof(MainForm).GetField("resman", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form,
                new System.Resources.ResourceManager("GridUtilityBatch.Resources.StringResources", typeof(MainForm).Assembly));
            // Jobs and list rows are added in the same order, so index i in both is the same job.
            form.UtilProperties = new ArrayList();
            IntPtr handle = form.GetListView().Handle;     // selection needs the list's window
            return form;
        }

        // Queues a job as buttonAdd_Click does once the grids and the utility are chosen.
        static void Queue(MainForm form, string sInputGrid, GridUtilityProperties props)
        {
            props.GetType().GetMethod("SetInputGrid").Invoke(props, new object[] { sInputGrid });
            object[] item = { new ListViewItem() };
            form.UtilProperties.Add(props);
            // DeclaredOnly finds the concrete type's own SetListItem, not an inherited one. Its
            // ref argument is written back into the array, which is why the item is read from it
            // afterwards.
            props.GetType().GetMethod("SetListItem", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Invoke(props, item);
            form.GetListView().Items.Add((ListViewItem)item[0]);
        }

        [Fact]
        public void UpAndDown_MoveTheJobAndItsRowTogether()
        {
            MainForm form = NewMainForm();
            Queue(form, "a.ers", new ResampleProperties());
            Queue(form, "b.ers", new ShiftProperties());
            Queue(form, "c.ers", new SlopeProperties());
            ListView list = form.GetListView();

            // The third job moves up to index 1, both in the job list and in the list view.
            list.Items[2].Selected = true;
            Reflect.Call(form, "buttonUp_Click", null, EventArgs.Empty);
            Assert.Equal("Slope", ((GridUtilityProperties)form.UtilProperties[1]).sUtilityName);
            Assert.Equal("Slope", list.Items[1].Text);
            Assert.Equal("c.ers", list.Items[1].SubItems[1].Text);

            list.Items[1].Selected = false;
            // After the move the order is Resample, Slope, Shift; Resample moves down from the
            // top.
            list.Items[0].Selected = true;
            Reflect.Call(form, "buttonDown_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "Slope", "Resample", "Shift" },
                new[] { list.Items[0].Text, list.Items[1].Text, list.Items[2].Text });
            Assert.IsType<ResampleProperties>(form.UtilProperties[1]);
        }

        [Fact]
        public void IsUtilsValid_ReportsEveryClipOrOverlayWithoutPolygonFile()
        {
            MainForm form = NewMainForm();
            Queue(form, @"C:\g\a.ers", new ClipProperties());
            Queue(form, @"C:\g\b.ers", new RotateProperties());
            OverlayProperties overlay = new OverlayProperties();
            Queue(form, @"C:\g\c.ers", overlay);
            // The message comes back through this array's first element.
            object[] args = { "" };

            Assert.False((bool)typeof(MainForm).GetMethod("IsUtilsValid", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args));
            // Rotate needs no polygon file; only Clip and Overlay are reported, each message
            // followed by a blank line.
            Assert.Equal("Utility Clip C:\\g\\a.ers - Enter a polygon file.\n\nUtility Overlay C:\\g\\c.ers - Enter a polygon file.\n\n", args[0]);

            ((ClipProperties)form.UtilProperties[0]).sInputVectorFile = @"C:\v\p.tab";
            overlay.sInputVectorFile = @"C:\v\p.tab";
            args[0] = "";
            Assert.True((bool)typeof(MainForm).GetMethod("IsUtilsValid", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args));
        }

        [Fact]
        public void MakeMapInfoMapName_MakesSafeNamesAndCutsLongOnes()
        {
            MainForm form = NewMainForm();
            bool bWarned = false;
            // ".TAB" is dropped, and the space, parentheses and hyphen become underscores.
            Assert.Equal("my_grid__v_2_", form.MakeMapInfoMapName("my grid (v-2).TAB", true, true, ref bWarned));
            string sLong = form.MakeMapInfoMapName(new string('a', 40) + ".TAB", true, true, ref bWarned);
            // Forty characters are cut to thirty when the third argument is true, and kept whole
            // when it is false.
            Assert.Equal(new string('a', 30), sLong);
            Assert.Equal(new string('a', 40), form.MakeMapInfoMapName(new string('a', 40) + ".TAB", true, false, ref bWarned));
            Assert.False(bWarned);
        }

        [Fact]
        public void NewJobs_NameTheirOutputAndDescribeTheirSettings()
        {
            ListViewItem item = new ListViewItem();
            RotateProperties rotate = new RotateProperties();
            rotate.SetInputGrid(@"C:\g\dem.grd");
            rotate.dRotationAngle = 30;
            rotate.nRotateAbout = 1;
            rotate.nInterpMethod = GridUtilityProperties.INTERP_NearestNeighbour;
            rotate.SetListItem(ref item);
            // The output name is the input's base name plus "_rotated.ers".
            Assert.EndsWith("dem_rotated.ers", rotate.sOutputGridFile);
            Assert.Equal("30 degrees about origin, nearest neighbour", item.SubItems[3].Text);

            SlopeProperties slope = new SlopeProperties();
            slope.nOutputType = 1;
            slope.nOutputUnits = 1;
            slope.bOpenOutputFiles = true;
            SlopeProperties other = new SlopeProperties();
            other.SetInputGrid(@"C:\g\b.ers");
            // The shared settings are copied, but the output name still comes from this job's own
            // input, b.
            other.CopySharableProperties(slope);
            other.SetListItem(ref item);
            Assert.EndsWith("b_slope.ers", other.sOutputGridFile);
            Assert.True(other.bOpenOutputFiles);
            Assert.Equal("Aspect in percent, scale 1", item.SubItems[3].Text);
        }

        [Fact]
        public void JobDialogs_GiveBackTheSettingsAndMoveOutputsInCombinedEdit()
        {
            ResampleProperties resample = new ResampleProperties();
            resample.SetInputGrid(@"C:\g\a.ers");
            resample.dNewCellSizeX = 25;
            resample.dNewCellSizeY = 12.5;
            resample.nInterpMethod = GridUtilityProperties.INTERP_Bicubic;
            ResampleProperties copy = new ResampleProperties();
            using (ResampleForm form = new ResampleForm(false, 0, "", 1, "", 1))
            {
                form.SetProps(resample);
                form.GetProps(ref copy);
            }
            // Every setting survives SetProps then GetProps; INTERP_Bicubic comes back as 1.
            Assert.Equal(new object[] { @"C:\g\a.ers", resample.sOutputGridFile, 25.0, 12.5, 1 },
                new object[] { copy.sInputGridFile, copy.sOutputGridFile, copy.dNewCellSizeX, copy.dNewCellSizeY, copy.nInterpMethod });

            VectorizeProperties vectorize = new VectorizeProperties();
            vectorize.SetInputGrid(@"C:\g\b.ers");
            string sOldOutput = vectorize.sOutputVectorFile;
            vectorize.nMatchColouring = (int)GridUtilityBatch.EnvPages.Vectorize.eState.Yes;
            using (VectorizeForm form = new VectorizeForm(true, 0, "", 1))
            {
                form.SetProps(vectorize);
                TextBox output = (TextBox)typeof(GridUtilityForm).GetField("textOutputGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // The output box holds a folder; the output keeps its file name and moves into it,
                // and the input is unchanged.
                output.Text = @"D:\out";
                form.GetProps(ref vectorize);
            }
            Assert.Equal(@"D:\out\" + Path.GetFileName(sOldOutput), vectorize.sOutputVectorFile);
            Assert.Equal(@"C:\g\b.ers", vectorize.sInputGridFile);
            Assert.Equal(1, vectorize.nMatchColouring);
        }

        [Fact]
        public void Session_KeepsTheNewJobTypes()
        {
            ArrayList jobs = new ArrayList();
            ShiftProperties shift = new ShiftProperties();
            shift.SetInputGrid(@"C:\g\a.ers");
            shift.dShiftX = 100;
            jobs.Add(shift);
            jobs.Add(new StatisticsProperties());
            // The element types must be listed, or Serialize throws on the ArrayList's contents.
            XmlSerializer ser = new XmlSerializer(typeof(ArrayList), new[] { typeof(ShiftProperties), typeof(StatisticsProperties) });
            StringWriter sw = new StringWriter();
            ser.Serialize(sw, jobs);
            ArrayList back = (ArrayList)ser.Deserialize(new StringReader(sw.ToString()));
            Assert.Equal(100.0, ((ShiftProperties)back[0]).dShiftX);
            // The output name survives the round trip and still comes from input a.
            Assert.EndsWith("a_shifted.ers", ((ShiftProperties)back[0]).sOutputGridFile);
            // A new statistics job defaults to the biggest object only, and this survives the
            // round trip.
            Assert.Equal((int)GridUtilityBatch.EnvPages.Statistics.eObjectsToProcess.OnlyBiggestObject, ((StatisticsProperties)back[1]).nObjectsToProcess);
        }

        [Fact]
        public void ConvertDialog_KeepsOKBackWhileTheNullValueIsNoNumber()
        {
            using (ConvertForm form = new ConvertForm(false, 0, "", 1, "", 1))
            {
                form.SetProps(new ConvertProperties());
                ((TextBox)Reflect.Get(form, "textBoxNullValue")).Text = "none";
                // A non-numeric null value shows exactly one message and leaves the dialog result
                // short of OK.
                Assert.Single(Dialogs.Answered(() => Reflect.Call(form, "buttonOK_Click", null, EventArgs.Empty)));
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
        }
    }
}
