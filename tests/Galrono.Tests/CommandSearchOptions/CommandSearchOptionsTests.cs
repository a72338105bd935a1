using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
            var form = (FormCommandSearchOptions)FormatterServices.GetUninitializedObject(typeof(FormCommandSearchOptions));
            typeof(UtilityForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            Call(form, "InitializeComponent");
            Set(form, "_includedCategories", new List<string>());
            Set(form, "_excludedCategories", new List<string>());
            return form;
        }

        private static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        }

        [Fact]
        public void GeneralOptionsAreWrittenAndReadBack()
        {
            string file = TempFile();
            var saved = NewForm();
            Field<NumericUpDown>(saved, "numericTextSize").Value = 16;
            Field<NumericUpDown>(saved, "numericUpDownTransparency").Value = 35;
            Field<NumericUpDown>(saved, "numericUpDownMRUSize").Value = 25;
            Assert.True((bool)Call(saved, "SaveGeneralOptions", file));

            var loaded = NewForm();
            Call(loaded, "LoadGeneralOptions", file);

            Assert.Equal(16, Field<NumericUpDown>(loaded, "numericTextSize").Value);
            Assert.Equal(35, Field<NumericUpDown>(loaded, "numericUpDownTransparency").Value);
            Assert.Equal(25, Field<NumericUpDown>(loaded, "numericUpDownMRUSize").Value);

            // A version 1.0 file holds only the text size; the other options keep their values.
            File.WriteAllText(file, "<DocumentElement><CommandSearchGeneralOptions><Version>1</Version><TextSize>8</TextSize></CommandSearchGeneralOptions></DocumentElement>");
            var old = NewForm();
            Call(old, "LoadGeneralOptions", file);
            Assert.Equal(8, Field<NumericUpDown>(old, "numericTextSize").Value);
            Assert.Equal(0, Field<NumericUpDown>(old, "numericUpDownTransparency").Value);
            File.Delete(file);
        }

        [Fact]
        public void ExcludedCategoriesAreWrittenAndMovedOutOfTheLibraryList()
        {
            string file = TempFile();
            var saved = NewForm();
            Set(saved, "_exclusionCategoriesFilename", file);
            Field<List<string>>(saved, "_excludedCategories").Add("Grids");
            Assert.True((bool)Call(saved, "SaveExclusions"));

            var loaded = NewForm();
            Field<List<string>>(loaded, "_includedCategories").AddRange(new[] { "Tables", "Grids" });
            Call(loaded, "LoadExclusions", file);

            Assert.Equal(new[] { "Tables" }, Field<List<string>>(loaded, "_includedCategories"));
            Assert.Equal(new[] { "Grids" }, Field<List<string>>(loaded, "_excludedCategories"));
            File.Delete(file);
        }
    }
}
