using System.Reflection;
using System.Windows.Forms;
using Galrono.IO.Drillholes;
using Galrono.Windows.Drillhole;
using Xunit;

namespace Galrono.Tests.GalronoWindowsDrillholeTests
{
    public class FormLabelEditorTests
    {
        [Fact]
        public void PickedTokenIsInsertedAndReplacesTheTokenAroundTheSelection()
        {
            DrillholeTable collar = new DrillholeTable();
            // The collar table gets a single field, HOLEID, through its private field list.
            typeof(DrillholeTable).GetField("_fields", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(collar, new[] { new DrillholeTable.Field { Name = "HOLEID" } });
            using (FormLabelEditor editor = new FormLabelEditor { CollarTable = collar })
            {
                editor.Show();
                ComboBox columns = Reflect.Get<ComboBox>(editor, "comboBoxColumns");
                ComboBox universal = Reflect.Get<ComboBox>(editor, "comboBoxUniversal");
                RichTextBox text = Reflect.Get<RichTextBox>(editor, "expressionText");

                // Picking a column inserts its token in braces and sets the combo back to index 0.
                columns.SelectedIndex = 1;
                Assert.Equal("{HOLEID}", editor.Label);
                Assert.Equal(0, columns.SelectedIndex);

                editor.Label = "[HOLE_NAME] m";
                // The selection covers HOLE_NAME inside its brackets, so the picked token replaces
                // the whole bracketed token.
                text.Select(1, 9);
                universal.SelectedIndex = 2;
                Assert.Equal("[HOLE_COLLAR_EAST] m", editor.Label);
            }
        }
    }
}
