using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace Galrono.Tests.QuickSettingsEditorTests
{
    public class QuickSettingsEditorTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own file, which Dispose removes.
        /// </summary>
        private readonly string _ini = Path.Combine(Path.GetTempPath(), "qse" + Guid.NewGuid().ToString("N") + ".ini");

        public void Dispose() { File.Delete(_ini); }

        /// <summary>The settings are internal to the editor: made by name, used through Value and Save.</summary>
        private static object Make(string type, params object[] args)
        {
            // The setting types are found by name in the editor's assembly.
            Type t = typeof(QuickSettingsEditor.UIHelper).Assembly.GetType("QuickSettingsEditor.Model." + type);
            // NonPublic lets internal constructors be used.
            return Activator.CreateInstance(t, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args, null);
        }

        private static object Value(object setting, object value = null)
        {
            PropertyInfo p = setting.GetType().GetProperty("Value");
            // Null means read only, so this helper cannot set a setting to null.
            if (value != null)
                p.SetValue(setting, value);
            return p.GetValue(setting);
        }

        private static void Save(object setting)
        {
            setting.GetType().GetMethod("Save").Invoke(setting, null);
        }

        [Fact]
        public void IniSettingsReadAndWriteTheirStoredForms()
        {
            // Mode is stored one-based: 2 reads as "B", and saving "C" writes 3.
            File.WriteAllText(_ini, "[Display]\nShowGrid=false\nMode=2\n");
            object logical = Make("IniLogicalSetting", _ini, "Show grid", "Display", "ShowGrid", "TRUE");
            object mode = Make("IniEnumIndexOneBasedSetting", _ini, "Mode", "Display", "Mode", "A", new object[] { "A", "B", "C" });
            // The Labels section is not in the file; saving it must add it.
            object text = Make("IniSetting", _ini, "Title", "Labels", "Title", "");

            Assert.Equal(false, Value(logical));
            Assert.Equal("B", Value(mode));
            Value(logical, true);
            Value(mode, "C");
            Value(text, "Drill logs");
            Save(logical);
            Save(mode);
            Save(text);

            var ini = new IniFile(_ini);
            Assert.Equal("TRUE", ini.ReadValue("Display", "ShowGrid"));
            Assert.Equal("3", ini.ReadValue("Display", "Mode"));
            Assert.Equal("Drill logs", ini.ReadValue("Labels", "Title"));
        }

        [Fact]
        public void RegistrySettingKeepsTheStoredValueKind()
        {
            string key = @"HKEY_CURRENT_USER\Software\Galrono\QseTest" + Guid.NewGuid().ToString("N");
            // Stored as a DWord, so the value reads back as the number 7 rather than the default
            // string "5".
            Registry.SetValue(key, "RSSDelay", 7, RegistryValueKind.DWord);
            try
            {
                object delay = Make("RegistrySetting", "RSS Delay", key, "RSSDelay", "5");
                // The value is absent, so its default is returned.
                object missing = Make("RegistrySetting", "Config", key, "ConfigDir", "C:\\Cfg");
                Assert.Equal(7, Value(delay));
                Assert.Equal("C:\\Cfg", Value(missing));

                Value(delay, "12");
                Save(delay);
                // The string "12" is saved in the stored kind, as the number 12.
                Assert.Equal(12, Registry.GetValue(key, "RSSDelay", null));
            }
            finally
            {
                // False: no error if the key is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(key.Substring("HKEY_CURRENT_USER\\".Length), false);
            }
        }
    }
}
