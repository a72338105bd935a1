using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galrono.IO.LASImport;
using LASToolkit.ViewModels;
using Xunit;

namespace Galrono.Tests.LASToolkitTests
{
    /// <summary>
    /// The template manager window's logic, fed by the field grids' view models as the window
    /// feeds it from the grids.
    /// </summary>
    public class TemplateManagerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lastmpl" + Guid.NewGuid().ToString("N"));

        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void TemplatesAddedAndEditedAreSavedListedChosenByNameAndDeleted()
        {
            var manager = new TemplateManager(_dir);
            manager.LoadTemplates("");
            Assert.Null(manager.CurrentTemplate);

            // a New template takes its fields from a LAS file; depth leaves the grid, RES is unticked
            manager.AddTemplate("Gamma", false).WellId = "WELL";
            var newFields = new NewFields();
            newFields.LoadFields(manager.LoadLasFields(new List<string> { "DEPT", "GR", "RES" }, new Dictionary<string, string> { { "WELL", "DH1" } }));
            Assert.Equal(new[] { "WELL" }, manager.CurrentTemplate.WellIdentifiers);
            newFields.Filter("DEPT");
            newFields.FieldCollection.Single(f => f.Name == "RES").IsRequired = false;
            Assert.True(manager.SaveTemplate(newFields.GetSelectedFromFields().Cast<IField>().ToList(), new List<string>()));

            // an Append template maps a LAS field onto a downhole table field
            manager.AddTemplate("Resistivity", true);
            var appendFields = new AppendFields();
            appendFields.LoadTableFields(new List<string> { "Hole", "From", "To", "Res" });
            appendFields.UpdateFromFieldsDropDown(new List<string> { "DEPT", "RES" });
            appendFields.FieldCollection.Single(f => f.ToField == "Res").FromField = "RES";
            Assert.True(manager.SaveTemplate(appendFields.GetSelectedFromFields().Select(x => (IField)new Field(x)).ToList(), appendFields.GetSelectedToFields()));
            Assert.Equal(new[] { "Gamma", "Resistivity" }, manager.TemplateNames);

            // started again with a name, the manager lists both and chooses that one
            manager = new TemplateManager(_dir);
            manager.LoadTemplates("Gamma");
            Assert.Equal(new[] { "Gamma", "Resistivity" }, manager.TemplateNames.OrderBy(x => x));
            Assert.Equal("Gamma", manager.CurrentTemplate.Name);
            Assert.Equal("WELL", manager.CurrentTemplate.WellId);
            Assert.Equal(new[] { "GR" }, manager.CurrentTemplate.FromFields.Select(f => f.Name));
            manager.LoadTemplates("Resistivity");
            Assert.True(manager.CurrentTemplate.IsAppend);
            Assert.Equal(new[] { "RES" }, manager.CurrentTemplate.FromFields.Select(f => f.Name));
            Assert.Equal(new[] { "Res" }, manager.CurrentTemplate.ToFields.Select(f => f.Name));

            manager.DeleteTemplate();
            Assert.Equal("Gamma", manager.CurrentTemplate.Name);
            Assert.Equal(new[] { Path.Combine(_dir, "Gamma.LasTmpl") }, Directory.GetFiles(_dir));
        }
    }
}
