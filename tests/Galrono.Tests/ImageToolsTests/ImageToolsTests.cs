using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono.Images;
using Galrono.Windows.Forms;
using ImageTools;
using Xunit;

namespace Galrono.Tests.ImageToolsTests
{
    public class ImageToolsTests
    {
        private const int Black = unchecked((int)0xFF000000);

        private class Aborting : IProgressCallback
        {
            public void Begin(int minimum, int maximum) { }
            public void SetText(string text) { }
            public void StepTo(int value) { }
            public void Increment(int value) { }
            public bool IsAborting { get { return true; } }
            public IProgressCallback CreateProgressGroup() { return this; }
            public void End() { }
        }

        private static int Grey(int v) { return Black | v << 16 | v << 8 | v; }

        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, without the connection.
        private static ImageToolsForm NewForm()
        {
            ImageToolsForm form = (ImageToolsForm)FormatterServices.GetUninitializedObject(typeof(ImageToolsForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            typeof(ImageToolsForm).GetField("_imageLock", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, new object());
            Reflect.Call(form, "InitializeComponent");
            return form;
        }

        [Fact]
        public void Smooth_SpreadsAPixelByItsWeight_AndSharpenKeepsFlatAreas()
        {
            int[] pixels = { Grey(0), Grey(0), Grey(0), Grey(0), Grey(90), Grey(0), Grey(0), Grey(0), Grey(0) };
            Assert.True(BitmapFilter.Smooth(pixels, 3, 3, 1, null));
            Assert.Equal(Grey(10), pixels[4]);
            Assert.Equal(Grey(10), pixels[0]);

            int[] flat = { Grey(77), Grey(77), Grey(77), Grey(77) };
            Assert.True(BitmapFilter.Sharpen(flat, 2, 2, 11, null));
            Assert.True(BitmapFilter.MeanRemoval(flat, 2, 2, 9, null));
            Assert.True(BitmapFilter.GaussianBlur(flat, 2, 2, 4, null));
            Assert.Equal(new[] { Grey(77), Grey(77), Grey(77), Grey(77) }, flat);
        }

        [Fact]
        public void EdgeDetection_MarksAStepOnly_AboveTheThreshold()
        {
            int[] step = { Grey(0), Grey(0), Grey(200), Grey(200) };
            Assert.True(BitmapFilter.EdgeDetectConvolution(step, 4, 1, 3, 100, null));
            Assert.Equal(new[] { Grey(0), Grey(255), Grey(255), Grey(0) }, step);

            int[] weak = { Grey(0), Grey(0), Grey(20), Grey(20) };
            Assert.True(BitmapFilter.EdgeDetectConvolution(weak, 4, 1, 2, 100, null));
            Assert.Equal(new[] { Grey(0), Grey(0), Grey(0), Grey(0) }, weak);
        }

        [Fact]
        public void Gamma_RaisesOrLowersEachChannel_AndKeepsBlackAndWhite()
        {
            int[] pixels = { Black | 64 << 16 | 64 << 8 | 64, Grey(0), Grey(255) };
            Assert.True(BitmapFilter.Gamma(pixels, 3, 1, 2.0, 1.0, 0.5, null));
            Assert.Equal(Black | 128 << 16 | 64 << 8 | 16, pixels[0]);
            Assert.Equal(Grey(0), pixels[1]);
            Assert.Equal(Grey(255), pixels[2]);
        }

        [Fact]
        public void Clip_FillsInsideOrOutsideThePolygon_WithinTolerance()
        {
            double[] xs = { 1, 3, 3, 1 }, ys = { 1, 1, 3, 3 };
            int[] pixels = new int[16];
            Assert.True(BitmapFilter.Clip(pixels, 4, 4, xs, ys, true, Color.Red, 0, null));
            Assert.Equal(4, Array.FindAll(pixels, p => p == Color.Red.ToArgb()).Length);
            Assert.Equal(Color.Red.ToArgb(), pixels[1 * 4 + 1]);

            pixels = new int[16];
            Assert.True(BitmapFilter.Clip(pixels, 4, 4, xs, ys, false, Color.Red, 0.6, null));
            Assert.Equal(new[] { 0, 3, 12, 15 }, Array.FindAll(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }, i => pixels[i] != 0));
        }

        [Fact]
        public void Filters_StopWhenTheProgressIsCancelled()
        {
            Assert.False(BitmapFilter.Smooth(new int[4], 2, 2, 1, new Aborting()));
            Assert.False(BitmapFilter.Gamma(new int[4], 2, 2, 2, 2, 2, new Aborting()));
        }

        [Theory]
        [InlineData(".JPEG", GalronoTIFFTypes.JPG)]
        [InlineData(".tif", GalronoTIFFTypes.TIFF)]
        [InlineData(".ppm", GalronoTIFFTypes.PNM)]
        [InlineData(".ecw", GalronoTIFFTypes.Unknown)]
        public void FindType_MapsTheExtensionToTheImageFormat(string ext, GalronoTIFFTypes type)
        {
            Assert.Equal((int)type, Reflect.Call(NewForm(), "FindType", ext));
        }

        [Fact]
        public void FilterButtons_AddTheFilterWithItsStartingOption_ThatTheChainReadsBack()
        {
            ImageToolsForm form = NewForm();
            ListBox order = (ListBox)Reflect.Get(form, "filterOrder");
            Reflect.Call(form, "filterBtn_Click", Reflect.Get(form, "sharpenBtn"), EventArgs.Empty);
            Reflect.Call(form, "filterBtn_Click", Reflect.Get(form, "quickEdgeBtn"), EventArgs.Empty);

            Assert.Equal(new object[] { ((Button)Reflect.Get(form, "sharpenBtn")).Text + " (11)", ((Button)Reflect.Get(form, "quickEdgeBtn")).Text }, new object[] { order.Items[0], order.Items[1] });
            Assert.Equal(11, Reflect.Call(form, "GetFilterOptionValue", order.Items[0]));
            Assert.Equal(-1, Reflect.Call(form, "GetFilterOptionValue", order.Items[1]));
            Assert.Equal(11, Reflect.Call(form, "GetFilterOptionValue", Reflect.Call(form, "SetFilterOptionValue", "Smooth (1)", 11)));
        }

        [Fact]
        public void LoadImage_ReportsTheMissingImageLibrary()
        {
            ImageToolsForm form = NewForm();
            Assert.False((bool)Reflect.Call(form, "LoadImage", "/tmp/none.png"));
            Assert.Contains("cximage", (string)Reflect.Get(form, "_lastImageError"));
        }
    }
}
