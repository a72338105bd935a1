using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using DrillholeSetup;
using Xunit;

namespace Galrono.Tests.DrillholeSetupTests
{
    public class DrillholeSetupTests
    {
        [Fact]
        public void ProjectSetup_AcceptsOnlyANewNameAWritableFolderAndSomeCollars()
        {
            // Only the name, folder and collar tables are varied. The rest stay valid, so each
            // message comes from the one changed.
            var form = new FormProjectSetup(null) { ExistingProjects = new[] { "Gold Creek" }, ProjectPath = Path.GetTempPath(), DrillholeCollarTable = "Collars" };
            form.ProjectName = "";
            Assert.Contains("define project directory name", form.CheckEntries());
            form.ProjectName = "a/b";
            Assert.Equal("Project name contains invalid character", form.CheckEntries());
            // Names are matched against existing projects regardless of case, and the clashing
            // name appears in the message.
            form.ProjectName = "GOLD CREEK";
            Assert.Contains("GOLD CREEK", form.CheckEntries());
            form.ProjectName = "Silver Hill";
            Assert.Null(form.CheckEntries());

            // A folder that does not exist is named in the message.
            form.ProjectPath = Path.Combine(Path.GetTempPath(), "no_such_folder_1422");
            Assert.Contains("no_such_folder_1422", form.CheckEntries());
            form.ProjectPath = Path.GetTempPath();
            form.DrillholeCollarTable = "";
            // Clearing the drillhole collar table leaves no collars of either kind. A costean
            // table alone is enough.
            Assert.StartsWith("Project must have either drillholes or costeans", form.CheckEntries());
            form.CosteanCollarTable = "Trenches";
            Assert.Null(form.CheckEntries());
        }

        [Fact]
        public void EditedSession_IsRenamedWithItsWorkspace()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sessions_" + Guid.NewGuid().ToString("N"));
            string sessions = Path.Combine(dir, "Sessions");
            Directory.CreateDirectory(sessions);
            // The .dwor content is not needed here; the session info comes from the constructor.
            File.WriteAllText(Path.Combine(sessions, "Pit A.dwor"), "");
            File.WriteAllText(Path.Combine(sessions, "Pit A.wor"), "workspace");
            var created = new DateTime(2020, 1, 2);
            var form = new FormSaveSession(null, "Gold Creek", dir, new DrillholeSessionInfo { Name = "Pit A", Comments = "", Created = created });
            ((TextBox)typeof(FormSaveSession).GetField("TextBoxSessions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text = "Pit B";

            // OK renames both files and rewrites the session info under the new name.
            typeof(FormSaveSession).GetMethod("okButton_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });

            Assert.Equal("Pit B", form.SessionName);
            // Only the renamed pair remains.
            Assert.Equal(new[] { "Pit B.dwor", "Pit B.wor" }, Array.ConvertAll(Directory.GetFiles(sessions), Path.GetFileName).OrderBy(n => n));
            Assert.Equal("workspace", File.ReadAllText(Path.Combine(sessions, "Pit B.wor")));
            using (var reader = File.OpenText(Path.Combine(sessions, "Pit B.dwor")))
            {
                var info = (DrillholeSessionInfo)new XmlSerializer(typeof(DrillholeSessionInfo)).Deserialize(reader);
                Assert.Equal("Pit B", info.Name);
                // The creation time is kept across the rename.
                Assert.Equal(created, info.Created);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EditedProject_MayKeepItsOwnName()
        {
            // Removing the project's own name from the existing list lets an edited project keep
            // it.
            Assert.Equal(new[] { "A", "C" }, FormProjectSetup.SubsetArray(new[] { "A", "B", "C" }, new[] { "B" }));
        }
        [Fact]
        public void EditedSession_RenamedOntoAnotherOverwritesItOnlyAfterYes()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sessions_" + Guid.NewGuid().ToString("N"));
            string sessions = Path.Combine(dir, "Sessions");
            Directory.CreateDirectory(sessions);
            File.WriteAllText(Path.Combine(sessions, "Pit A.dwor"), "");
            File.WriteAllText(Path.Combine(sessions, "Pit A.wor"), "workspace A");
            File.WriteAllText(Path.Combine(sessions, "Pit B.dwor"), "session B");
            File.WriteAllText(Path.Combine(sessions, "Pit B.wor"), "workspace B");
            var form = new FormSaveSession(null, "Gold Creek", dir, new DrillholeSessionInfo { Name = "Pit A", Comments = "", Created = DateTime.Now });
            ((TextBox)typeof(FormSaveSession).GetField("TextBoxSessions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text = "Pit B";
            DialogResult answer = DialogResult.No;
            // Events an earlier test left queued are handled first, so that none answers the question.
            Application.DoEvents();
            // A Windows Forms timer ticks on this thread while the message box runs its loop, so
            // the timer can answer the box.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                        if (open.GetType().DeclaringType == typeof(MessageBox))
                            open.DialogResult = answer;
                };
                timer.Start();
                MethodInfo ok = typeof(FormSaveSession).GetMethod("okButton_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                ok.Invoke(form, new object[] { null, EventArgs.Empty });
                // After No, B's files are unchanged.
                Assert.Equal("session B", File.ReadAllText(Path.Combine(sessions, "Pit B.dwor")));
                Assert.Equal("workspace B", File.ReadAllText(Path.Combine(sessions, "Pit B.wor")));

                answer = DialogResult.Yes;
                ok.Invoke(form, new object[] { null, EventArgs.Empty });
            }

            Assert.Equal(new[] { "Pit B.dwor", "Pit B.wor" }, Array.ConvertAll(Directory.GetFiles(sessions), Path.GetFileName).OrderBy(n => n));
            // After Yes, A's files are renamed onto B's and replace them.
            Assert.Equal("workspace A", File.ReadAllText(Path.Combine(sessions, "Pit B.wor")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ExportPath_KeepsADottedProjectNameWhenZipIsToggled()
        {
            using (var form = new FormExportProject(null, null))
            {
                string dir = Path.GetTempPath();
                form.ZipProject = true;
                form.ProjectPath = Path.Combine(dir, "Gold.Creek.setup.xml");
                // Only the ".setup.xml" ending is swapped for ".zip", so the dot inside the name
                // stays.
                Assert.Equal(Path.Combine(dir, "Gold.Creek.zip"), form.ProjectPath);
                form.ZipProject = false;
                Assert.Equal(Path.Combine(dir, "Gold.Creek.setup.xml"), form.ProjectPath);
            }
        }
    }
}
