using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Galrono.Core.MIController;
using Galrono.IO.LASImport;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.LASImportTests
{
    public class LASImportTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lasimp" + Guid.NewGuid().ToString("N"));

        public LASImportTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>The drillhole module's globals, answered in process.</summary>
        private class FakeHost : DMapInfo, DMBApplications, DMapBasicApplication, DMBGlobals, DMBGlobal
        {
            public readonly Dictionary<string, string> Globals = new Dictionary<string, string>();
            private string _name;
            public string Eval(string expression) { return ""; }
            public void Do(string command) { }
            public object MBApplications { get { return this; } }
            public object MBGlobals { get { return this; } }
            public object Item(object index) { _name = (string)index; return this; }
            public string Value { get { string v; return Globals.TryGetValue(_name, out v) ? v : ""; } set { } }
        }

        private GalronoConnection Connect()
        {
            var host = new FakeHost();
            host.Globals["g_strCurrentProjectName"] = "Demo";
            host.Globals["DrillPath"] = _dir;
            var connection = new GalronoConnection(false);
            object core = Reflect.Get(connection, "_core");
            Reflect.Set(core, "_mapInfoApp", host);
            Reflect.Set(core, "_threadID", Thread.CurrentThread.ManagedThreadId);
            return connection;
        }

        [Fact]
        public void NewTemplateImportsLasCurvesIntoDataTable()
        {
            string las = Path.Combine(_dir, "DH001.las");
            File.WriteAllText(las,
                "~VERSION INFORMATION\n VERS.   2.0 : CWLS LOG ASCII STANDARD\n WRAP.   NO : ONE LINE PER DEPTH STEP\n" +
                "~WELL INFORMATION\n NULL.   -999.25 : NULL VALUE\n WELL.   DH001 : WELL\n" +
                "~CURVE INFORMATION\n DEPT.M   : DEPTH\n GR  .GAPI : GAMMA RAY\n" +
                "~A\n 1.0 45.2\n 1.5 -999.25\n");
            File.WriteAllText(Path.Combine(_dir, "Gamma.LasTmpl"),
                "<Template Type=\"New\"><WellId>WELL</WellId><DepthFrom>DEPT</DepthFrom><DepthTo>DEPT</DepthTo>" +
                "<FromFields><FromField><Name>GR</Name><DataType>Float</DataType><Size></Size></FromField></FromFields>" +
                "<Optional><Well>false</Well><Global>true</Global><NullValue></NullValue><Parameter>false</Parameter><SourceFile>true</SourceFile>" +
                "<WellIdAlias>HoleID</WellIdAlias><DepthFromAlias>DFrom</DepthFromAlias><DepthToAlias>DTo</DepthToAlias></Optional></Template>");
            ITemplate template = new TemplateRepository(_dir).Read("Gamma");

            GalronoConnection connection = Connect();
            var project = new DrillholeProject(connection) { NewTableName = "GammaLog" };
            var operation = (ImportOperation)Activator.CreateInstance(typeof(ImportOperation), true);
            Reflect.Set(operation, "_mapInfo", connection);
            operation.LASFiles = new List<string> { las };
            typeof(ImportOperation).GetMethod("Setup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(operation, new object[] { template, project });
            typeof(ImportOperation).GetMethod("ProcessLASFiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(operation, null);

            var table = (DataTable)Reflect.Property(operation, "DownholeDatastore");
            Assert.Equal(new[] { "HoleID", "DFrom", "DTo", "GR" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(new object[] { "DH001", 1.0, 1.0, 45.2 }, table.Rows[0].ItemArray);
            Assert.Equal(DBNull.Value, table.Rows[1]["GR"]);
            Assert.Equal(Path.Combine(_dir, "GammaLog.tab"), operation.NewTableFilePath);
        }

        [Fact]
        public void TemplateSavedInTheFolderIsListedAndReadBack()
        {
            var repository = new TemplateRepository(_dir);
            ITemplate template = repository.Create();
            template.Name = "GammaNew";
            template.WellId = "WELL";
            template.DepthFrom = "DEPT";
            template.DepthTo = "DEPT";
            template.FromFields.Add(new Field("GR", "Float", ""));
            Assert.True(repository.Save(template));

            Assert.Equal(new[] { Path.Combine(_dir, "GammaNew.LasTmpl") }, Directory.GetFiles(_dir));
            ITemplate listed = repository.GetAllTemplates().Single();
            Assert.Equal("GammaNew", listed.Name);
            Assert.Equal(new[] { "GR" }, listed.FromFields.Select(f => f.Name));
            Assert.Equal("WELL", repository.Read("GammaNew").WellId);
        }

        [Fact]
        public void AppendFieldMapFollowsToFieldsAndChecksTheLasCurves()
        {
            var template = new Template { ModeType = TemplateType.Append, WellId = "WELL", DepthFrom = "DEPT", DepthTo = "DEPT" };
            template.FromFields.Add(new Field("GR"));
            template.ToFields.Add(new Field("gamma"));
            var map = new FieldMap(template, new[] { "Hole", "From", "To", "Gamma", "Density" }, new[] { 0, 1, 2 });

            Assert.Equal(new[] { "WELL", "DEPT", "DEPT", "GR", "Density" }, map.FieldMapCollection.Select(m => m.FromField));
            Assert.Equal(new[] { false, true, true, true, false }, map.FieldMapCollection.Select(m => m.Process));
            string error;
            Assert.True(map.UpdateFieldMapForLAS(new[] { "DEPT", "gr" }, out error));
            Assert.Equal(1, map.FieldMapCollection[3].LASColumnIndex);
            Assert.False(map.UpdateFieldMapForLAS(new[] { "DEPT" }, out error));
            Assert.Contains("GR", error);

            template.ToFields.Add(new Field("Density"));
            Assert.Throws<ImportException>(() => new FieldMap(template, new[] { "Hole", "From", "To", "Gamma" }, new[] { 0, 1, 2 }));
        }
    }
}
