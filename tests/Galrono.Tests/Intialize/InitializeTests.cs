using System;
using System.IO;
using System.Reflection;
using Galrono;
using Microsoft.Win32;
using Xunit;

namespace Galrono.Tests.Intialize
{
    // Runs the per-user set-up steps of the program on a product installed into a temporary
    // folder, writing the user files there and the user's keys under a key of its own.
    public class InitializeTests : IDisposable
    {
        private static readonly Type Program = Type.GetType("Intialize.Program, Intialize", true);
        private readonly string _root = Path.Combine(Path.GetTempPath(), "init" + Guid.NewGuid().ToString("N"));
        private readonly string _product = "InitTest" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Galrono\" + _product, false);
            if (Directory.Exists(_root))
                Directory.Delete(_root, true);
        }

        private static object Call(string name, params object[] args)
        {
            return Program.GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        private static void Set(string name, object value)
        {
            Program.GetField(name).SetValue(null, value);
        }

        [Fact]
        public void OnlyANewerMajorVersionRunsTheSetUpAgain()
        {
            Assert.True((bool)Call("Compare", "0.0.0", "3.0.0"));
            Assert.True((bool)Call("Compare", "2", "3.1"));
            Assert.False((bool)Call("Compare", "3.0.0", "3.5.2"));
            Assert.True((bool)Call("Compare", "x", "3.0.0"));
        }

        [Fact]
        public void TheUserProfileIsSetUpFromTheInstallation()
        {
            string install = Path.Combine(_root, "install");
            string shippedConfig = Path.Combine(install, "Config");
            Directory.CreateDirectory(shippedConfig);
            File.WriteAllText(Path.Combine(shippedConfig, "legend.lut"), "lut");
            Directory.CreateDirectory(Path.Combine(install, "Plug-Ins"));
            File.WriteAllText(Path.Combine(install, @"Plug-Ins\Polybuilder.ini"), "[Polybuilder]");
            new IniFile(Path.Combine(install, _product + ".ini")).WriteValue("Directories", _product + " Config Directory", shippedConfig);

            string user = Path.Combine(_root, "user");
            string[] dirs = { "Config", "Temp", "Tenements", "MapShop", "Picklists" };
            foreach (string dir in dirs)
                Directory.CreateDirectory(Path.Combine(user, dir));
            Set("Product", _product);
            Set("HKCU_Product", Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Galrono\" + _product).ToString());
            Set("UserConfigDir", Path.Combine(user, "Config"));

            IniFile ini = (IniFile)Call("IniFileSetup", install, _root, user, Path.Combine(user, "Config"), Path.Combine(user, "Temp"),
                Path.Combine(user, "Tenements"), Path.Combine(user, "MapShop"), Path.Combine(user, "Picklists"));
            Call("DiscoverRegKey");

            Assert.Equal(Path.Combine(user, _product + ".ini"), ini.path);
            Assert.Equal(Path.Combine(user, "Config"), ini.ReadValue("Directories", _product + " Config Directory"));
            Assert.Equal("T", ini.ReadValue("Auto Start", "UpdatesCheck"));
            Assert.Equal("lut", File.ReadAllText(Path.Combine(user, "Config", "legend.lut")));
            Assert.True(File.Exists(Path.Combine(user, "Polybuilder.ini")));
            string hkcu = (string)Program.GetField("HKCU_Product").GetValue(null);
            Assert.Equal(Path.Combine(user, "Config"), Registry.GetValue(Path.Combine(hkcu, "Setup"), "ConfigDir", null));
            Assert.Equal("pseudocolor.lut", Registry.GetValue(Path.Combine(hkcu, "Grid"), "LUT", null));
        }
    }
}
