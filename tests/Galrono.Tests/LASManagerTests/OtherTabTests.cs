using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using LASManager.Models.Factories;
using LASManager.ViewModels.Viewer;
using Xunit;

namespace Galrono.Tests.LASManagerTests
{
    public class OtherTabTests
    {
        [Fact]
        public void OtherTabShowsTheOtherLinesThroughTheConverterTheViewNames()
        {
            // Mono has no PresentationFramework: a domain of its own gets the IValueConverter the converter implements
            AppDomain domain = AppDomain.CreateDomain("OtherTab", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // The callback returns nothing, so its result comes back through the child
                // domain's data slot.
                domain.DoCallBack(ShowOther);
                // no text when the view declares no converter
                Assert.Equal("Logged by A. Driller" + Environment.NewLine + "Core lost 12-13 m" + Environment.NewLine, domain.GetData("Other"));
            }
            finally
            {
                // Unloading in finally drops the resolve handler and the emitted assembly even
                // when the assert fails.
                AppDomain.Unload(domain);
            }
        }

        private static void ShowOther()
        {
            // The hook exists only in the child domain. Any other failing name gets null and fails
            // to resolve as usual.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => e.Name.StartsWith("PresentationFramework,") ? ValueConverterInterface() : null;
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".las");
            // An ~OTHER section is inserted before ~A; its two lines are what display.Other should
            // carry.
            File.WriteAllText(path, ViewerTests.Las.Replace("~A", "~OTHER\n Logged by A. Driller\n Core lost 12-13 m\n~A"));
            var reader = new LASReaderFactory().Create();
            reader.Read(path);
            // The file is deleted straight after Read; the display is built from the reader, not
            // from the file.
            File.Delete(path);
            var display = new FileDisplayViewModel();
            display.SetView(reader);

            // the converter that the compiled view declares
            Assembly lasManager = typeof(FileDisplayViewModel).Assembly;
            string kind;
            byte[] baml;
            using (var resources = new ResourceReader(lasManager.GetManifestResourceStream("LASManager.g.resources")))
                resources.GetResourceData("src/views/viewer/filedisplayview.baml", out kind, out baml);
            // Type names appear as plain text in the BAML, so the first converter name found there
            // is the one used.
            Match converter = Regex.Match(Encoding.UTF8.GetString(baml), @"LASManager\.Converters\.\w+");
            if (!converter.Success)
                return;
            object instance = Activator.CreateInstance(lasManager.GetType(converter.Value, true));
            // Convert is called by reflection with the IValueConverter argument order: value,
            // target type, parameter, culture.
            AppDomain.CurrentDomain.SetData("Other", instance.GetType().GetMethod("Convert").Invoke(instance, new object[] { display.Other, typeof(string), null, CultureInfo.CurrentCulture }));
        }

        private static Assembly ValueConverterInterface()
        {
            // Run-only assembly named PresentationFramework, so it satisfies the converter's
            // reference to that assembly in this domain.
            AssemblyBuilder wpf = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
            // The namespace, name and the two method signatures match IValueConverter, so the
            // converter type loads against this interface.
            TypeBuilder type = wpf.DefineDynamicModule("PresentationFramework").DefineType("System.Windows.Data.IValueConverter", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
            foreach (string name in new[] { "Convert", "ConvertBack" })
                type.DefineMethod(name, MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    typeof(object), new[] { typeof(object), typeof(Type), typeof(object), typeof(CultureInfo) });
            type.CreateType();
            return wpf;
        }
    }
}
