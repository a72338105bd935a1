using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using GridColouring;
using Xunit;

namespace Galrono.Tests.GridColouringTests
{
    public class GridColouringTests
    {
        // A grid's statistics file: one band, values 0 to 100, mean 50, standard deviation 20,
        // ten equal bins of ten cells.
        private const string Ghx = "<grid><bands><band><statistics><min>0</min><max>100</max><avg>50</avg>" +
            "<stddev>20</stddev></statistics><histogram><min>0</min><max>100</max><nbins>10</nbins>" +
            "<bins>10 10 10 10 10 10 10 10 10 10</bins></histogram></band></bands></grid>";

        private static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gridcol_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The constructor connects to the host (and ends the process when none runs), so the
        // form is built as its constructor does, less the connection.
        private static GridColorForm NewForm(GridColorModel model)
        {
            GridColorForm form = (GridColorForm)FormatterServices.GetUninitializedObject(typeof(GridColorForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Set(form, "_model", model);
            Reflect.Set(form, "_autoColor", Color.FromArgb(0, Color.Black));
            Reflect.Call(form, "InitializeComponent");
            Reflect.Call(form, "SetupTables");
            form.CreateControl();
            IntPtr handle = form.Handle;
            return form;
        }

        // Picks the item in the form's generate list for a value-range model of the test grid
        // that holds the given ranges.
        private static GridColorModel Generate(string item, params MetaRange[] ranges)
        {
            string ghx = Path.Combine(TempDir(), "grid.ghx");
            File.WriteAllText(ghx, Ghx);
            GridColorModel model = new GridColorModel();
            model._nDisplayType = MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
            model._bandInfo = BandInfo.LoadFromGhxFile(ghx);
            model._colorLUT._list256 = new Color[256];
            model.listMetaRange.AddRange(ranges);
            using (GridColorForm form = NewForm(model))
            {
                ComboBox combo = (ComboBox)Reflect.Get(form, "comboGenerate");
                combo.Items.Add(item);
                combo.SelectedIndex = 0;
                Reflect.Set(form, "bPreventChangeMessages", false);
                Reflect.Call(form, "OnGenerateA", combo, EventArgs.Empty);
            }
            return model;
        }

        [Theory]
        [InlineData("Value Breaks (4)", new double[] { 0, 25, 50, 75, 100 })]
        [InlineData("Mean Breaks (3)", new double[] { 50, 100 })]
        [InlineData("Standard Deviation Breaks (2)", new double[] { 30, 50, 70, 100 })]
        public void GenerateMakesTheBreaksOfTheMethod(string item, double[] expected)
        {
            GridColorModel model = Generate(item);
            Assert.Equal(expected, model.listMetaRange.ToArray().Select(r => ((MetaRange)r)._dValue));
            MetaRange half = (MetaRange)model.listMetaRange[Array.IndexOf(expected, 50.0)];
            Assert.Equal(50.0, half._dPercentage, 6);
        }

        [Fact]
        public void AStretchFromTheGenerateListKeepsTheBreaksAlreadyMade()
        {
            GridColorModel model = Generate("Linear Percentage (98%)", new MetaRange { _dValue = 40 }, new MetaRange { _dValue = 100 });
            Assert.Equal(MetaHolder.DISPLAY_TYPE_AUTOCLIP, model._nDisplayType);
            Assert.Equal(1.0, model._dMinCellValueToColourPercentage, 6);
            Assert.Equal(new double[] { 40, 100 }, model.listMetaRange.ToArray().Select(r => ((MetaRange)r)._dValue));
        }

        [Fact]
        public void AutomaticColoursFollowThePercentileOfPercentileRangesAndTheValueOfValueRanges()
        {
            string ghx = Path.Combine(TempDir(), "grid.ghx");
            File.WriteAllText(ghx, Ghx);
            GridColorModel model = new GridColorModel();
            model._colorLUT._list256 = Enumerable.Range(0, 256).Select(i => Color.FromArgb(i, 0, 0)).ToArray();
            model._nDisplayType = MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES;
            model._bandInfo = BandInfo.LoadFromGhxFile(ghx);
            model.listMetaRange.Add(new MetaRange { _dValue = 50, _dPercentage = 50, _dPercentile = 90, bAutomatic = true });
            model.remakeAllAutomaticAndCount(true, false);
            Assert.Equal(230, ((MetaRange)model.listMetaRange[0])._color.R);

            // Statistics without a histogram.
            model._nDisplayType = MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
            model._bandInfo = new BandInfo { _dSampledMin = 0, _dSampledMax = 100 };
            ((MetaRange)model.listMetaRange[0])._dValue = 25;
            model.remakeAllAutomaticAndCount(true, false);
            Assert.Equal(64, ((MetaRange)model.listMetaRange[0])._color.R);
        }

        [Fact]
        public void AGridWithValuesNearZeroShowsItsMinimumAndClip()
        {
            GridColorModel model = new GridColorModel();
            model._bandInfo = new BandInfo { _dSampledMin = 0.0000001, _dSampledMax = 100 };
            // The clip at the grid minimum, its text cleared as SynchronizeClips leaves it.
            model._dMinCellValueToColour = 0.0000001;
            model._sMinCellValueToColour = "";
            model._colorLUT._list256 = new Color[256];
            using (GridColorForm form = NewForm(model))
            {
                Reflect.Call(form, "ModelToControls", false, false, true, false, false, false, false);
                Assert.Equal(0m, decimal.Parse(((TextBox)Reflect.Get(form, "textMinGrid")).Text));
                Assert.Equal(0m, decimal.Parse(((TextBox)Reflect.Get(form, "textMinValue")).Text));
            }
        }

        [Fact]
        public void TextThatIsNoNumberInAClipFieldKeepsTheClipBound()
        {
            GridColorModel model = new GridColorModel();
            model._dMinCellValueToColour = 5;
            model._sMinCellValueToColour = "5";
            model._colorLUT._list256 = new Color[256];
            using (GridColorForm form = NewForm(model))
            {
                TextBox box = (TextBox)Reflect.Get(form, "textMinValue");
                box.Text = "abc";
                Reflect.Set(form, "bPreventChangeMessages", false);
                System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
                Assert.Single(Dialogs.Answered(() => Reflect.Call(form, "OnClipField", box, args)));
                Assert.True(args.Cancel);
            }
            Assert.Equal(5.0, model._dMinCellValueToColour);
            Assert.Equal("5", model._sMinCellValueToColour);
        }

        [Fact]
        public void AnRgbHistogramFindsItsHandlesWithoutASingleBandHistogram()
        {
            GridColorModel model = new GridColorModel();
            model._nDisplayType = 7;
            using (HistogramChart chart = new HistogramChart())
            {
                chart.Setup(model);
                Assert.Null(Reflect.Call(chart, "FindHandle", 10, 10, false));
            }
        }

        [Fact]
        public void WithNoGridInTheFrontWindow_TheFormLoadsItsDefaults()
        {
            // The connection is this thread's, with no host behind it: no front window.
            MIConnection mapInfo = Hosts.WithoutHost();
            string dir = TempDir();
            File.WriteAllText(Path.Combine(dir, "Ramp.CLR"), "!Ramp\n 0 255 0 0\n 1 0 0 255\n");
            Reflect.Set(mapInfo, "_strConfigDir", dir);
            using (GridColorForm form = NewForm(new GridColorModel()))
            {
                Reflect.Set(form, "_mapInfo", mapInfo);
                form._nThumbWidth = 40;
                form._nThumbHeight = 12;
                Reflect.Call(form, "LoadComboLUT");
                Reflect.Call(form, "GridColorForm_Load");
                Assert.Equal("none", ((ComboBox)Reflect.Get(form, "comboBoxBandRed")).SelectedItem);
                Assert.Equal("none", ((ComboBox)Reflect.Get(form, "comboBoxBandIntensity")).SelectedItem);
            }
        }

        [Fact]
        public void NaturalBreaksSplitBetweenClusters()
        {
            ArrayList ranges = NaturalBreaks.CalcNaturalBreaks(new double[] { 1, 2, 3, 50, 51, 52, 100, 101 }, 3, false);
            Assert.Equal(new double[] { 1, 50, 100 }, ranges.ToArray().Select(r => ((DataRange)r).dFrom));
        }

        [Fact]
        public void StandardDeviationBreaksOfEqualValuesEndAtTheMaximum()
        {
            System.Threading.Tasks.Task<double[]> task = System.Threading.Tasks.Task.Run(
                () => DataBreaks.GetMeanStandardDeviationBreaks(new double[] { 5, 5, 5 }, 0, 10));
            Assert.True(task.Wait(5000));
            Assert.Equal(new double[] { 10 }, task.Result);
        }

        [Fact]
        public void NaturalBreaksStillMoveBoundariesWhenARangeHoldsEqualValues()
        {
            // 0.1 squared and summed leaves a variance a hair below zero.
            ArrayList ranges = NaturalBreaks.CalcNaturalBreaks(new double[] { 0.1, 0.1, 0.1, 50, 50, 51, 51 }, 3, false);
            Assert.Equal(new double[] { 0.1, 50, 51 }, ranges.ToArray().Select(r => ((DataRange)r).dFrom));
        }

        [Fact]
        public void ColourTableIsReadFromTheHostsFolderAndSpreadOver256Steps()
        {
            string dir = TempDir();
            File.WriteAllText(Path.Combine(dir, "Ramp.clr"), "!Ramp\n 0 255 0 0\n 1 0 0 255\n");
            MIConnection mapInfo = new MIConnection(false);
            Reflect.Set(mapInfo, "_strConfigDir", dir);
            GridColorModel model = new GridColorModel();
            model._sNameLUT = "Ramp.clr";

            Assert.True(model.LoadColorLUTByName(mapInfo));
            Assert.Equal("Ramp.clr", model._sNameLUT);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), model.MakeRatioColor(0, 4, false).ToArgb());
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), model.MakeRatioColor(3, 4, true).ToArgb());

            model._sNameLUT = "missing";
            Assert.False(model.LoadColorLUTByName(mapInfo));
        }
    }
}
