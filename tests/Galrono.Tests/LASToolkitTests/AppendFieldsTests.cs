using System.Collections.Generic;
using Xunit;

namespace Galrono.Tests.LASToolkitTests
{
    public class AppendFieldsTests
    {
        [Fact]
        public void FilteredFieldsAreUnmappedAndLeftOutOfTheSelection()
        {
            var fields = new LASToolkit.ViewModels.AppendFields();
            // Two LAS fields and three table fields; fields pair by position, so Density has no
            // partner and is left out.
            fields.LoadFromToFields(new List<string> { "GR", "RES" }, new List<string> { "Gamma", "Resistivity", "Density" });

            Assert.Equal(new[] { "GR", "RES" }, fields.GetSelectedFromFields());
            Assert.Equal(new[] { "Gamma", "Resistivity" }, fields.GetSelectedToFields());

            // a LAS field taken as hole ID/from/to can no longer feed a table field
            fields.Filter("RES");
            Assert.Equal(new[] { "Gamma" }, fields.GetSelectedToFields());
            Assert.DoesNotContain("RES", fields.FromFields);
        }
    }
}
