using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using GASImporter;
using Galrono.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Galrono.Tests.GASImporter
{
    public class GasImporterTests
    {
        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor does, without the host; opening a project needs none.
        private static GasImporterForm NewForm()
        {
            GasImporterForm form = (GasImporterForm)FormatterServices.GetUninitializedObject(typeof(GasImporterForm));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            typeof(GasImporterForm).GetMethod("InitializeComponent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            return form;
        }

        // An ioGAS project: a zip holding data.csv and metadata.xml.
        private static string MakeGas(string csv)
        {
            // A unique folder name keeps runs from colliding.
            string folder = Path.Combine(Path.GetTempPath(), "gas" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "data.csv"), csv);
            File.WriteAllText(Path.Combine(folder, "metadata.xml"),
                "<metadata><specialColumns><id>Sample</id><map_east>East</map_east><map_north>North</map_north></specialColumns>" +
                "<variableSelection><variable><variableName>Au_uppm</variableName></variable></variableSelection></metadata>");
            string gas = folder + ".gas";
            // Zips the folder's files without subfolders and with no filter. The folder is deleted
            // afterwards, so only the .gas file remains.
            new FastZip().CreateZip(gas, folder, false, null);
            Directory.Delete(folder, true);
            return gas;
        }

        [Fact]
        public void AProjectIsReadIntoATableWithItsSpecialColumnsChosen()
        {
            // The "Cu<0.5" header must come back as a legal column name.
            string gas = MakeGas("Sample,East,North,Au_ppm,Cu<0.5\r\nS1,500100,7100200,0.5,12\r\nS2,500150,7100250,1.25,8\r\n");
            GasImporterForm form = NewForm();
            try
            {
                Assert.True((bool)typeof(GasImporterForm).GetMethod("OpenGAS", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { gas }));
                DataTable data = (DataTable)Reflect.Get(form, "_dataTable");
                Assert.Equal(2, data.Rows.Count);
                Assert.Equal("Cu_l0.5", data.Columns[4].ColumnName);
                // Cell values are kept as text, so 1.25 is read as "1.25".
                Assert.Equal("1.25", data.Rows[1]["Au_ppm"]);
                // The id, map_east and map_north entries in metadata.xml choose the key, easting
                // and northing columns.
                Assert.Equal("Sample", ((ComboBox)Reflect.Get(form, "keyFieldCombo")).SelectedItem);
                Assert.Equal("East", ((ComboBox)Reflect.Get(form, "eastingFieldCombo")).SelectedItem);
                Assert.Equal("North", ((ComboBox)Reflect.Get(form, "northingFieldCombo")).SelectedItem);
                Assert.Contains("Au_ppm", ((ItemSelect)Reflect.Get(form, "itemSelectDataCol")).SelectedItems);
            }
            finally
            {
                // The form is disposed and the project file deleted even when an assertion fails.
                form.Dispose();
                File.Delete(gas);
            }
        }

        [Fact]
        public void AFileThatIsNoProjectIsRefused()
        {
            string notGas = Path.GetTempFileName();
            File.WriteAllText(notGas, "not a zip");
            GasImporterForm form = NewForm();
            // A file that is not a zip makes OpenGAS return false.
            Assert.False((bool)typeof(GasImporterForm).GetMethod("OpenGAS", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { notGas }));
            form.Dispose();
            File.Delete(notGas);
        }
    }
}
