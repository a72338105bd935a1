using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Caliburn.Micro;
using Galrono.Core.MIController;
using Interop.MapInfo;
using LASManager.Models.Common;
using LASManager.Models.Factories;
using LASManager.Models.Import;
using LASManager.Models.Template;
using LASManager.ViewModels.Import;
using LASManager.ViewModels.Template;
using Xunit;

namespace Galrono.Tests.LASManagerTests
{
    /// <summary>
    /// Each test gets a fresh temp folder. GalronoConnection's static _instance is read when the
    /// test object is built and written back in Dispose, so whatever the test leaves there does not
    /// reach other tests.
    /// </summary>
    public class ImportDialogTests : IDisposable
    {
        /// <summary>
        /// The "N" format is 32 hex digits with no dashes, so concurrent runs never share a folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lasdlg" + Guid.NewGuid().ToString("N"));
        private readonly object _instance = Reflect.Static(typeof(GalronoConnection), "_instance").GetValue(null);

        public ImportDialogTests() { Directory.CreateDirectory(_dir); }

        public void Dispose()
        {
            Reflect.Static(typeof(GalronoConnection), "_instance").SetValue(null, _instance);
            Directory.Delete(_dir, true);
        }

        // The drillhole module (xsects.mbx): its globals and its downhole tables by 1-based index.
        private class Host : DMapInfo, DMBApplications, DMapBasicApplication, DMBGlobals, DMBGlobal
        {
            public readonly Dictionary<string, string> Globals = new Dictionary<string, string>();
            public readonly List<string> Tables = new List<string>();
            private string _name;
            /// <summary>
            /// Only integer expressions are answered, as 1-based indexes into Tables: "1" gives
            /// Tables[0]. Any other expression gives "". An index of 0 or past the count throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public string Eval(string expression) { int n; return int.TryParse(expression, out n) ? Tables[n - 1] : ""; }
            public void Do(string command) { }
            public object MBApplications { get { return this; } }
            public object MBGlobals { get { return this; } }
            /// <summary>
            /// Item keeps the requested name and returns this same object, so the next read of
            /// Value looks up that global. Unknown names read as "", and writes to Value are
            /// dropped.
            /// </summary>
            public object Item(object index) { _name = (string)index; return this; }
            public string Value { get { string v; return Globals.TryGetValue(_name, out v) ? v : ""; } set { } }
        }

        private class ModelFactory : IImportModelFactory
        {
            public IImportModel Model;
            /// <summary>
            /// The same model is returned on every call, so the test can read back what the dialog
            /// put into it.
            /// </summary>
            public IImportModel Create() { return Model; }
        }

        /// <summary>
        /// GetUninitializedObject runs no constructor and no field initializer, so every field
        /// stays null or zero until it is set by reflection.
        /// </summary>
        private static T Bare<T>() { return (T)FormatterServices.GetUninitializedObject(typeof(T)); }

        [Fact]
        public void LoadedDialogTakesTheChosenTemplateAndSelectsEveryFile()
        {
            var host = new Host();
            host.Globals["g_strCurrentProjectName"] = "Demo";
            host.Globals["DrillPath"] = _dir;
            host.Globals["NumDHTabs"] = "1";
            host.Tables.Add("Assays");
            var connection = new GalronoConnection(false);
            object core = Reflect.Get(connection, "_core");
            // The connection's core now sends every Eval and Do to the host above.
            Reflect.Set(core, "_mapInfoApp", host);
            Reflect.Set(core, "_threadID", -2);

            string templates = Path.Combine(_dir, "templates");
            Directory.CreateDirectory(templates);
            var repository = TemplateRepositoryTests.Repository(templates);
            var template = repository.Create();
            template.TemplateName = "Gamma";
            template.ModeType = TemplateType.New;
            template.FromFields = new List<IFromField>();
            template.ConvertFromFields(new List<string> { "GR" });
            repository.Save(template);
            // Under Mono the repository writes "<dir>\Gamma.LasTmpl" as a single file name; the
            // copy gives the name a path-based reader finds.
            if (!File.Exists(Path.Combine(templates, "Gamma.LasTmpl")))
                File.Copy(templates + "\\Gamma.LasTmpl", Path.Combine(templates, "Gamma.LasTmpl"));

            // the LAS folder kept beside the host's config folder
            string config = Path.Combine(_dir, "config");
            Directory.CreateDirectory(config);
            string las = Path.Combine(_dir, "las");
            Directory.CreateDirectory(las);
            // The ini's whole text is the LAS folder path. It sits in _dir, the parent of the
            // config folder given to LasConfigModel below.
            File.WriteAllText(_dir + "\\" + "LASConfig.ini", las);
            // the dialog lists "*.Las" (this file system tells case apart)
            File.WriteAllText(Path.Combine(las, "DH001.Las"), ViewerTests.Las);
            // The second file differs only in its well name.
            File.WriteAllText(Path.Combine(las, "DH002.Las"), ViewerTests.Las.Replace("DH001", "DH002"));

            // the parts whose constructors connect to the host get the stand-in's connection
            var project = Bare<DrillholeProjectModel>();
            Reflect.Set(project, "_mapInfo", connection);
            var lasConfig = Bare<LasConfigModel>();
            Reflect.Set(lasConfig, "_discoverConfigDirectory", config);
            var files = Bare<LASFilesSelectViewModel>();
            Reflect.Set(files, "_config", lasConfig);
            // The file list is set by hand because the skipped constructor leaves it null.
            Reflect.Set(files, "_lasFiles", new BindableCollection<LASFilesSelectView>());
            var fileSelection = Bare<FileSelectionViewModel>();
            var events = new EventAggregator();
            var manager = new TemplateViewModel(null, events, repository, new TemplateAppendGridViewModel(project), new TemplateNewGridViewModel(), new DrillholeProjectTableViewModel(events, project), fileSelection);
            var select = new LASTemplateSelectViewModel(events, repository, null, manager);
            var importProject = new DrillholeProjectImportViewModel(events, project);
            var model = (LASImportModel)FormatterServices.GetUninitializedObject(typeof(LASImportModel));
            // The factory hands back the uninitialised model, so after loading, model.Template
            // holds only what the dialog chose.
            var import = new ImportViewModel(events, null, new ModelFactory { Model = model }, files, importProject, select);

            // ImportView's Loaded, then its sub-views' (a tree's Loaded runs from its root down)
            import.OnLoad();
            // The order matters: the import view loads before the views nested in it.
            files.OnLoad();
            select.OnLoad();
            importProject.OnLoad();

            // Gamma is the only template saved, so it is the one the dialog takes.
            Assert.Equal("Gamma", model.Template.TemplateName);
            Assert.False(importProject.Append);
            // NumDHTabs "1" leads to Eval("1"), which gives the single table "Assays".
            Assert.Equal(new[] { "Assays" }, importProject.DownholeTables);
            // Both files in the LAS folder end up selected.
            Assert.Equal(2, files.GetSelectedLASFiles().Count);
        }
    }
}
