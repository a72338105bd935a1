using System.Collections.Generic;
using System.Reflection;
using BraneTra;
using Galrono;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.BraneTra
{
    public class ImportCommandTests
    {
        // Plays the host's part: names a table after its file and records the commands it is sent.
        private class RecordingHost : DMapInfo
        {
            public List<string> Commands = new List<string>();
            /// <summary>
            /// PathToTableName$ names every file Assays. Any other expression is answered with "0".
            /// </summary>
            public string Eval(string expression) { return expression.StartsWith("PathToTableName$") ? "Assays" : "0"; }
            public void Do(string command) { Commands.Add(command); }
            public object MBApplications { get { return null; } }
        }

        private static RecordingHost Connect()
        {
            RecordingHost host = new RecordingHost();
            MIConnection mapInfo = new MIConnection(false);
            typeof(MIConnection).GetField("_mapInfoApp", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, host);
            typeof(MIConnection).GetField("_threadID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mapInfo, -2);
            return host;
        }

        [Fact]
        public void ALiveTableIsRegisteredAndADownloadIsLinked()
        {
            RecordingHost host = Connect();
            Assert.True(FormDraraniaImport.CreateDatabaseTable("/d/Assays.tab", "SELECT [Au], [Longitude] FROM [Assays]", "DSN=x", null, true, false, true));
            // Bracketed names become doubled-quote names inside the quoted query. The registered
            // query gains an OBJECT column, which the linked one below does not.
            Assert.Equal("Register Table \"Assays\" TYPE ODBC TABLE \"SELECT \"\"Au\"\", \"\"Longitude\"\",\"\"OBJECT\"\" FROM \"\"Assays\"\"\" CONNECTION \"DSN=x\" toolkit \"ODBC\" CACHE OFF Autokey ON Versioned Off Into \"/d/Assays.tab\"", host.Commands[0]);

            // A fresh host is used, so Commands[0] is the second import's command.
            host = Connect();
            Assert.True(FormDraraniaImport.CreateDatabaseTable("/d/Assays.tab", "SELECT [Au] FROM [Assays]", "DSN=x", null, false, true, false));
            Assert.Equal("Server Link Table \"SELECT \"\"Au\"\" FROM \"\"Assays\"\"\" Using \"DSN=x\" Toolkit \"ODBC\" Into \"Assays\" Autokey ON File \"/d/Assays.tab\"", host.Commands[0]);
        }
    }
}
