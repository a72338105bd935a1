using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Galrono.Windows.Forms;
using windowAnimator;
using Xunit;

namespace Galrono.Tests.WindowAnimatorTests
{
    public class WinAnimatorFormTests
    {
        // The form's constructor connects to the host, so it is built without it: the base
        // constructor, the controls and the frame list.
        private static WinAnimatorForm NewForm(params DisplayFrame[] frames)
        {
            WinAnimatorForm form = (WinAnimatorForm)FormatterServices.GetUninitializedObject(typeof(WinAnimatorForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            // The list replaces the one the skipped constructor would have made.
            Reflect.Field(form, "_frameArray").SetValue(form, new List<DisplayFrame>(frames));
            return form;
        }

        private static DisplayFrame Frame(string name, float delay, Color color)
        {
            // Each frame is a solid color, so any pixel shows which frame it is.
            Bitmap image = new Bitmap(8, 6);
            using (Graphics g = Graphics.FromImage(image))
                g.Clear(color);
            return new DisplayFrame { Name = name, Delay = delay, WindowState = "Map From Roads", Layers = new[] { "Roads" }, Image = image };
        }

        [Fact]
        public void FramesSavedToXmlLoadBack()
        {
            string file = Path.GetTempFileName();
            try
            {
                WinAnimatorForm form = NewForm(Frame("Frame 1", 1.5f, Color.Red), Frame("Frame 2", 0.5f, Color.Blue));
                // Saved and loaded on the same form; the load replaces the frame list, so only the
                // two saved frames remain.
                Assert.True((bool)Reflect.Call(form, "SaveAnimation", file));
                Assert.True((bool)Reflect.Call(form, "LoadAnimation", file));
                List<DisplayFrame> loaded = (List<DisplayFrame>)Reflect.Field(form, "_frameArray").GetValue(form);
                Assert.Equal(new[] { "Frame 1", "Frame 2" }, loaded.ConvertAll(f => f.Name));
                Assert.Equal(1.5f, loaded[0].Delay);
                Assert.Equal("Map From Roads", loaded[0].WindowState);
                Assert.Equal(new[] { "Roads" }, loaded[0].Layers);
                // The image must survive the XML round trip with its exact color.
                Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)loaded[1].Image).GetPixel(3, 3).ToArgb());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PlaybackAcceptsAFrameWithNoDelay()
        {
            DisplayFrame first = Frame("Frame 1", 0f, Color.Red);
            WinAnimatorForm form = NewForm(first, Frame("Frame 2", 1f, Color.Blue));
            // A timer interval must be at least 1 ms, so a zero delay is raised to 1.
            Reflect.Call(form, "NextFrame", first, 0f);
            Assert.Equal(1, ((System.Windows.Forms.Timer)Reflect.Get(form, "timerPlayback")).Interval);
        }

        [Fact]
        public void ExportWritesEachFrameOncePerTenthOfItsDelay()
        {
            string file = Path.GetTempFileName();
            try
            {
                WinAnimatorForm form = NewForm(Frame("Frame 1", 0.3f, Color.Red), Frame("Frame 2", 0.2f, Color.Blue));
                // At one copy per tenth of a second, the 0.3 s frame is written 3 times and the
                // 0.2 s frame twice.
                Assert.True((bool)Reflect.Call(form, "ExportAVI", file));
                byte[] avi = File.ReadAllBytes(file);
                Assert.Equal("RIFF", Encoding.ASCII.GetString(avi, 0, 4));
                // The hdrl list follows at 12 and avih's data at 32; the total frame count is its
                // fifth four-byte field, at 48.
                Assert.Equal("AVI ", Encoding.ASCII.GetString(avi, 8, 4));
                // avih's total frame count: 3 copies of frame 1 and 2 of frame 2.
                Assert.Equal(5, BitConverter.ToInt32(avi, 48));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
