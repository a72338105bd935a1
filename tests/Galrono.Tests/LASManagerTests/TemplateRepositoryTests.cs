using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using LASManager.Models.Template;
using Xunit;

namespace Galrono.Tests.LASManagerTests
{
    public class TemplateRepositoryTests
    {
        // The repository reads its folder from the host; here it is given a temp folder.
        internal static TemplateRepository Repository(string directory)
        {
            var repository = (TemplateRepository)FormatterServices.GetUninitializedObject(typeof(TemplateRepository));
            typeof(TemplateRepository).GetField("_directoryPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(repository, directory);
            typeof(TemplateRepository).GetField("_templateFactory", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(repository, new TemplateFactory());
            return repository;
        }

        [Fact]
        public void TheProgramsCatalogGivesAnEmptyField()
        {
            // The program's catalog (LASProcBootStrapper.Configure), of its models: the views need WPF.
            Type[] types;
            try { types = typeof(LASManager.LASProcBootStrapper).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types; }
            var models = types.Where(t => t != null && (t.Namespace ?? "").StartsWith("LASManager.Models"));
            using (var container = new CompositionContainer(new AggregateCatalog(new TypeCatalog(models))))
            {
                FromField field = container.GetExportedValue<FromField>();
                Assert.Null(field.Name);
                Assert.NotSame(field, container.GetExportedValue<FromField>());
            }
        }

        [Fact]
        public void AppendTemplateSavedIsLoadedBack()
        {
            string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            var repository = Repository(directory);

            var template = repository.Create();
            template.TemplateName = "Gamma";
            template.ModeType = TemplateType.Append;
            template.WellId = "WELL";
            template.DepthFrom = "DEPT";
            template.DepthTo = "DEPT";
            template.FromFields = new List<IFromField>();
            template.ConvertFromFields(new List<string> { "GR", "RES" });
            template.ToFields = new List<string> { "Gamma", "Resistivity" };
            template.ImportOptions.NullValue = "-999.25";
            Assert.True(repository.Save(template));
            // The repository joins paths with '\' (Windows): under Mono the file is "<dir>\Gamma.LasTmpl",
            // while XmlReader reads that name as the URI "<dir>/Gamma.LasTmpl".
            if (!File.Exists(Path.Combine(directory, "Gamma.LasTmpl")))
                File.Copy(directory + "\\Gamma.LasTmpl", Path.Combine(directory, "Gamma.LasTmpl"));

            var loaded = repository.Get("Gamma");
            Assert.Equal(TemplateType.Append, loaded.ModeType);
            Assert.Equal("WELL", loaded.WellId);
            Assert.Equal(new[] { "GR", "RES" }, loaded.GetFromFieldsNamesOnly());
            Assert.Equal(new[] { "Gamma", "Resistivity" }, loaded.ToFields);
            Assert.Equal("-999.25", loaded.ImportOptions.NullValue);
        }
    }
}
