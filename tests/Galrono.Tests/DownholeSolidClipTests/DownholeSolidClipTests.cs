using System.Reflection;
using System.Runtime.Serialization;
using DownholeSolidClip;
using Galrono.IO.Drillholes;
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
    }
}
