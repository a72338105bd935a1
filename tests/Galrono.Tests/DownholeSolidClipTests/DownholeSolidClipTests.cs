using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using CreateDrillholeCache;
using DownholeSolidClip;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;
using Xunit;

namespace Galrono.Tests.DownholeSolidClipTests
{
    public class DownholeSolidClipTests
    {
        // A project with the given holes whose drillhole cache file does not exist (made without
        // its constructor, which asks the host for its version).
        private class Project : MapInfoDrillholeProject
        {
            private string[] _collars;
            public static Project With(params string[] collars)
            {
                Project project = (Project)FormatterServices.GetUninitializedObject(typeof(Project));
                project._collars = collars;
                return project;
            }
            public override string[] CollarList() { return _collars; }
            public override string CachePath { get { return "/nonexistent/cache.sdf"; } }
        }

        private static int AddSurveyPolylines(Project project)
        {
            DownholeSolidClipEngine engine = new DownholeSolidClipEngine(null, project);
            return (int)typeof(DownholeSolidClipEngine).GetMethod("AddSurveyPolylines", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(engine, new object[] { null });
        }

        // The statuses the engine returns are the ones the form tells the user about.
        [Fact]
        public void LoadingHolesReportsNoHolesThenNoCache()
        {
            Assert.Equal(DownholeSolidClipEngine.SC_ERR_NO_SURVEY_HOLES, AddSurveyPolylines(Project.With()));
            Assert.Equal(DownholeSolidClipEngine.SC_ERR_CANNOT_CONNECT_CACHE, AddSurveyPolylines(Project.With("DH1")));
        }
    
        // OK hands the clip to the form's worker, so the window stays live and its Cancel reaches
        // the run; the worker's end puts the controls back and reports the outcome (here the
        // clipper library that this machine lacks).
        [Fact]
        public void OkRunsTheClipOnTheWorkerThatCancelStops()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string model = Path.Combine(folder, "pit.dxf");
            File.WriteAllText(model, "");
            Project project = Project.With("DH1");
            Reflect.Set(project, "_projectPath", folder);
            project.Validate = true;

            FormDownholeSolidClip form = (FormDownholeSolidClip)FormatterServices.GetUninitializedObject(typeof(FormDownholeSolidClip));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            Reflect.Set(form, "_mapInfo", Hosts.WithoutHost());
            Reflect.Set(form, "_drillholeProject", project);
            CacheRefreshToggleButton cache = Reflect.Get<CacheRefreshToggleButton>(form, "crtRefresh");
            Reflect.Set(cache, "dhp", project);
            Reflect.Set(cache, "canAssess", false);
            form.SetInputFile(model);
            Reflect.Get<TextBox>(form, "suffixText").Text = "_clip";
            Reflect.Get<ItemSelect>(form, "itemSelectDownholeTables").SelectedItems = new object[] { "Assay" };
            BackgroundWorker worker = Reflect.Get<BackgroundWorker>(form, "backgroundWorker");
            bool closed = false;
            form.FormClosed += (s, e) => closed = true;
            // The worker reports back to this thread, as it does to the program's message loop.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                // One answering run holds OK to the worker's end, so the message that the end
                // shows is answered however soon the worker is done.
                List<string> shown = Dialogs.Answered(() =>
                {
                    Reflect.Call(form, "buttonOK_Click");
                    Assert.True(worker.IsBusy);
                    Reflect.Call(form, "buttonClose_Click");
                    Assert.True(Reflect.Get<Galrono.Windows.Forms.ProgressBar>(form, "progressBar").IsAborting);
                    Assert.False(closed);
                    for (DateTime end = DateTime.Now.AddSeconds(10); worker.IsBusy && DateTime.Now < end; )
                        Application.DoEvents();
                });
                Assert.Single(shown);
                Assert.Equal("Close", Reflect.Get<Button>(form, "buttonClose").Text);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                form.Dispose();
                Directory.Delete(folder, true);
            }
        }
    }
}
