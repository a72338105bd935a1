using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Galrono.Core.MIController;
using LASManager.Models.Factories;
using LASManager.Models.Import;
using LASManager.Models.Template;
using Xunit;

namespace Galrono.Tests.LASManagerTests
{
    /// <summary>
    /// Same setup and teardown as ImportDialogTests: a fresh folder, and the static connection put
    /// back.
    /// </summary>
    public class ImportTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lasmgr" + Guid.NewGuid().ToString("N"));
        private readonly object _instance = Reflect.Static(typeof(GalronoConnection), "_instance").GetValue(null);

        public ImportTests() { Directory.CreateDirectory(_dir); }

        public void Dispose()
        {
            Reflect.Static(typeof(GalronoConnection), "_instance").SetValue(null, _instance);
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void NewModeImportLogsTheTemplateAndEachFile()
        {
            var files = new List<string>();
            foreach (string hole in new[] { "DH001", "DH002" })
            {
                // The lower-case ".las" names are the ones the log lines below must quote.
                files.Add(Path.Combine(_dir, hole + ".las"));
                File.WriteAllText(files.Last(), ViewerTests.Las.Replace("DH001", hole));
            }
            var template = new TemplateModel(new ImportOptions()) { TemplateName = "Gamma", ModeType = TemplateType.New, WellId = "WELL", DepthFrom = "DEPT", DepthTo = "DEPT" };
            template.FromFields = new List<IFromField>();
            template.ConvertFromFields(new List<string> { "GR" });

            // The model's constructor connects to the host; here it gets a connection and a log file of its own.
            var model = (LASImportModel)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(LASImportModel));
            Reflect.Set(model, "_mapInfo", new GalronoConnection(false));
            Reflect.Set(model, "_readerFactory", new LASReaderFactory());
            string log = Path.Combine(_dir, "LASImportError.log");
            // LogFile is not public, so its constructor taking the log path is reached through the
            // non-public binding flags.
            Reflect.Set(model, "_log", Activator.CreateInstance(typeof(LASImportModel).Assembly.GetType("LASManager.Models.Common.LogFile"), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { log }, null));
            Reflect.Set(model, "EnableLogging", true);
            model.Template = template;
            model.DrillholeProjectPath = _dir;
            model.DrillholeProjectName = "Demo";
            model.DrillholeTableName = "GammaLog";

            // Both files are read into the new table; writing it as a .tab needs the native MITAB library, absent here.
            Assert.IsType<DllNotFoundException>(Record.Exception(() => model.ImportLASFileData(files)));

            string text = File.ReadAllText(log);
            Assert.Contains("LAS Template: Gamma", text);
            Assert.Contains("Reading LAS file DH001.las.", text);
            Assert.Contains("Reading LAS file DH002.las.", text);
            Assert.Contains("Processing DH002.", text);
            // No prompt for a template name and no error summary may reach the log.
            Assert.DoesNotContain("Enter LAS Template Name", text);
            Assert.DoesNotContain("errors", text);
        }

        [Fact]
        public void EachResourceFormatFillsThePlaceholdersOfItsString()
        {
            // the calls as the part's code makes them: string.Format(Resources.NAME, arguments...)
            string src = Path.Combine(Root(), "066_LASManager", "src");
            foreach (string file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
            {
                string code = File.ReadAllText(file);
                // Matches only calls whose first argument is Resources.NAME; "[Ss]tring" covers
                // both string and String.
                foreach (Match call in Regex.Matches(code, @"[Ss]tring\.Format\(Resources\.(\w+)"))
                {
                    string text = (string)typeof(LASManager.Properties.Resources).GetProperty(call.Groups[1].Value, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
                    // Takes the highest placeholder index plus one: "{0} of {2}" gives 3, and
                    // "{0}{0}" gives 1. A string with no placeholders gives 0 through
                    // DefaultIfEmpty.
                    int placeholders = Regex.Matches(text, @"\{(\d+)\}").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value) + 1).DefaultIfEmpty(0).Max();
                    // The argument count must match exactly, so a surplus argument fails as well
                    // as a missing one.
                    Assert.True(Arguments(code, call.Index + call.Length) == placeholders, Path.GetFileName(file) + ": " + call.Value + " -> \"" + text + "\"");
                }
            }
        }

        // the arguments after the format up to its closing parenthesis, counting commas at the call's own depth
        private static int Arguments(string code, int at)
        {
            // Starts just after the resource name at depth 0. Each comma at that depth begins
            // another argument, and the loop stops on the ')' that drops depth below 0. For
            // example ", a, f(b, c))" counts 2.
            int depth = 0, count = 0;
            for (; depth >= 0; at++)
            {
                char c = code[at];
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ',' && depth == 0) count++;
            }
            return count;
        }

        internal static string Root()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // If no ancestor holds Galrono.sln, the walk reaches the root, GetDirectoryName
            // returns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "Galrono.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}
