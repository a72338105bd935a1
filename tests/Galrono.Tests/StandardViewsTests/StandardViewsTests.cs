using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using StandardViews;
using Xunit;

namespace Galrono.Tests.StandardViewsTests
{
    public class StandardViewsTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic;

        // The constructor connects to the host, so the form is built as it does, minus the host.
        private static FormStandardViews NewForm(string viewFile)
        {
            // The constructor is skipped. The fields the Load and FormClosing handlers use are set
            // by hand instead.
            FormStandardViews form = (FormStandardViews)FormatterServices.GetUninitializedObject(typeof(FormStandardViews));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Type viewInfo = typeof(FormStandardViews).GetNestedType("ViewInfo", BindingFlags.NonPublic);
            Reflect.Set(form, "_views", Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(viewInfo)));
            Reflect.Set(form, "_viewsBS", new BindingSource());
            Reflect.Set(form, "_viewFile", viewFile);
            typeof(FormStandardViews).GetMethod("InitializeComponent", Any).Invoke(form, null);
            return form;
        }

        [Fact]
        public void ViewFile_IsReadOnLoadAndWrittenBackOnClose()
        {
            string file = Path.GetTempFileName();
            // A description may be quoted and hold a comma. The short row has three values and is
            // dropped on load, so it is not written back. On save every description is quoted.
            File.WriteAllLines(file, new[] {
                "[Version 6.0]",
                "\"Perth, city\",115.86,-31.95,12.5,6.2,4.1",
                "\"short row\",1,2",
                "Kalgoorlie,121.47,-30.75,80,5,3" });
            try
            {
                FormStandardViews form = NewForm(file);
                Reflect.Call(form, "FormStandardViews_Load", form, EventArgs.Empty);

                IList views = (IList)typeof(FormStandardViews).GetField("_views", Any).GetValue(form);
                // A view shows as its description with the fourth value, the zoom, in brackets:
                // 12.5 for Perth.
                Assert.Equal(new[] { "Perth, city (12.5)", "Kalgoorlie (80)" }, new[] { views[0].ToString(), views[1].ToString() });

                Reflect.Call(form, "FormStandardViews_FormClosing", form, new FormClosingEventArgs(CloseReason.UserClosing, false));
                Assert.Equal(new[] {
                    "[Version 6.0]",
                    "\"Perth, city\",115.86,-31.95,12.5,6.2,4.1",
                    "\"Kalgoorlie\",121.47,-30.75,80,5,3" }, File.ReadAllLines(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ViewNameWithQuotes_IsReadBackAsSaved()
        {
            // A description holding both quotes and a comma must read back as saved after a write
            // and a fresh load.
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "[Version 6.0]" });
            try
            {
                FormStandardViews form = NewForm(file);
                Reflect.Call(form, "FormStandardViews_Load", form, EventArgs.Empty);
                Type viewInfo = typeof(FormStandardViews).GetNestedType("ViewInfo", BindingFlags.NonPublic);
                // true lets the non-public constructor of ViewInfo be used.
                object view = Activator.CreateInstance(viewInfo, true);
                viewInfo.GetProperty("Description").SetValue(view, "Pit \"A\", north");
                viewInfo.GetProperty("ZoomKm").SetValue(view, 5.0);
                ((IList)typeof(FormStandardViews).GetField("_views", Any).GetValue(form)).Add(view);
                Reflect.Call(form, "FormStandardViews_FormClosing", form, new FormClosingEventArgs(CloseReason.UserClosing, false));

                FormStandardViews again = NewForm(file);
                Reflect.Call(again, "FormStandardViews_Load", again, EventArgs.Empty);
                IList views = (IList)typeof(FormStandardViews).GetField("_views", Any).GetValue(again);
                Assert.Equal("Pit \"A\", north (5)", views[0].ToString());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
