using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CommandSearchOptions;
using Galrono.Windows.Forms;
using Xunit;

namespace Galrono.Tests.CommandSearchOptions
{
    public class CommandSearchOptionsTests
    {
        // The form's constructor connects to the host (and ends the process when none runs), so
        // the form is built as its constructor and field initialisers do, without the connection.
        private static FormCommandSearchOptions NewForm()
        {
            // GetUninitializedObject runs no constructor and no field initialiser. The base
            // constructor, InitializeComponent and the two lists are supplied by hand, in that
            // order.
            var form = (FormCommandSearchOptions)FormatterServices.GetUninitializedObject(typeof(FormCommandSearchOptions));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Reflect.Call(form, "InitializeComponent");
            // Without these two lists the category fields stay null, and both saving and loading
            // exclusions use them.
            Reflect.Set(form, "_includedCategories", new List<string>());
            Reflect.Set(form, "_excludedCategories", new List<string>());
            return form;
        }

        private static string TempFile()
        {
            // Each call gets a fresh name, so tests never share a file. The file only exists once
            // something writes it.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        }

        [Fact]
        public void GeneralOptionsAreWrittenAndReadBack()
        {
            string file = TempFile();
            var saved = NewForm();
            Reflect.Get<NumericUpDown>(saved, "numericTextSize").Value = 16;
            Reflect.Get<NumericUpDown>(saved, "numericUpDownTransparency").Value = 35;
            Reflect.Get<NumericUpDown>(saved, "numericUpDownMRUSize").Value = 25;
            Assert.True((bool)Reflect.Call(saved, "SaveGeneralOptions", file));

            var loaded = NewForm();
            Reflect.Call(loaded, "LoadGeneralOptions", file);

            Assert.Equal(16, Reflect.Get<NumericUpDown>(loaded, "numericTextSize").Value);
            Assert.Equal(35, Reflect.Get<NumericUpDown>(loaded, "numericUpDownTransparency").Value);
            Assert.Equal(25, Reflect.Get<NumericUpDown>(loaded, "numericUpDownMRUSize").Value);

            // A version 1.0 file holds only the text size; the other options keep their values.
            File.WriteAllText(file, "<DocumentElement><CommandSearchGeneralOptions><Version>1</Version><TextSize>8</TextSize></CommandSearchGeneralOptions></DocumentElement>");
            var old = NewForm();
            Reflect.Call(old, "LoadGeneralOptions", file);
            Assert.Equal(8, Reflect.Get<NumericUpDown>(old, "numericTextSize").Value);
            // The fresh form's transparency is 0, and a version 1.0 file leaves it so.
            Assert.Equal(0, Reflect.Get<NumericUpDown>(old, "numericUpDownTransparency").Value);
            File.Delete(file);
        }

        [Fact]
        public void ExcludedCategoriesAreWrittenAndMovedOutOfTheLibraryList()
        {
            string file = TempFile();
            var saved = NewForm();
            Reflect.Set(saved, "_exclusionCategoriesFilename", file);
            Reflect.Get<List<string>>(saved, "_excludedCategories").Add("Grids");
            // SaveExclusions writes to the filename field set just above, and returns true on
            // success.
            Assert.True((bool)Reflect.Call(saved, "SaveExclusions"));

            var loaded = NewForm();
            Reflect.Get<List<string>>(loaded, "_includedCategories").AddRange(new[] { "Tables", "Grids" });
            Reflect.Call(loaded, "LoadExclusions", file);

            // Loading removes an excluded category from the included list and adds it to the
            // excluded one.
            Assert.Equal(new[] { "Tables" }, Reflect.Get<List<string>>(loaded, "_includedCategories"));
            Assert.Equal(new[] { "Grids" }, Reflect.Get<List<string>>(loaded, "_excludedCategories"));
            File.Delete(file);
        }
    }
}
