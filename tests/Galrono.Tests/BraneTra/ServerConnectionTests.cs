/*
 * Checks BraneTra's ServerConnection and two of its panels through their public results. The tests
 * cover the connection strings built from a server, a database and a login, and reading an ADO.NET
 * or ODBC string back. They also cover storing the connection encrypted and restoring it, a
 * connection test on port 1 of the local machine, where the test expects no server, and the SELECT
 * that QueryBuilderPanel builds. Each test builds its own objects, so the tests share no state and
 * may run in any order.
 */
using System.Data;
using BraneTra.Database;
using Xunit;

namespace Galrono.Tests.BraneTra
{
    public class ServerConnectionTests
    {
        [Fact]
        public void ConnectionStringsFollowTheLoginKind()
        {
            // With the fourth argument true (Windows login), both strings leave out the user name
            // and password passed here.
            ServerConnection windows = new ServerConnection("srv", "geo", true, "ann", "pw", "");
            Assert.Equal("Data Source=srv;Initial Catalog=geo;Integrated Security=SSPI;", windows.ConnectionString);
            Assert.Equal("DRIVER={SQL Native Client};Trusted_Connection=Yes;SERVER=srv;DATABASE=geo", windows.ConnectionStringODBC);

            ServerConnection sql = new ServerConnection("srv", "geo", false, "ann", "pw", "");
            Assert.Equal("Data Source=srv;Initial Catalog=geo;User Id=ann;Password=pw;", sql.ConnectionString);
            Assert.Equal("DRIVER={SQL Native Client};UID=ann;SERVER=srv;DATABASE=geo", sql.ConnectionStringODBCWithoutPassword);

            // An ODBC string read back gives the same server, database and login.
            ServerConnection parsed = new ServerConnection(sql.ConnectionStringODBC);
            Assert.Equal(new[] { "srv", "geo", "ann", "pw" }, new[] { parsed.ServerName, parsed.DatabaseName, parsed.UserName, parsed.Password });
            Assert.False(parsed.IntegratedSecurity);

            // A string that turns Windows authentication off keeps its SQL login.
            ServerConnection login = new ServerConnection("Data Source=srv;Initial Catalog=geo;Integrated Security=false;User Id=ann;Password=pw");
            // The rebuilt string takes the same key order and trailing semicolon as one built from
            // parts, and the Integrated Security key is dropped.
            Assert.Equal("Data Source=srv;Initial Catalog=geo;User Id=ann;Password=pw;", login.ConnectionString);
            Assert.False(new ServerConnection("DRIVER={SQL Native Client};Trusted_Connection=No;UID=ann;SERVER=srv;DATABASE=geo").IntegratedSecurity);

            // An empty string gives the default connection, which names no server.
            ServerConnection empty = new ServerConnection("");
            Assert.Equal("Data Source=;Initial Catalog=;Integrated Security=SSPI;", empty.ToString());
            Assert.False(empty.HasValidData());
        }

        [Fact]
        public void TheStoredConnectionIsEncryptedAndRestored()
        {
            ServerConnection sql = new ServerConnection("srv", "geo", false, "ann", "pw", "");
            // True stores the password as well; false, used below, leaves it out, so it comes back
            // as an empty Password.
            string stored = sql.GetConnectionStringEncrypted(true);
            Assert.DoesNotContain("ann", stored);

            ServerConnection restored = new ServerConnection();
            Assert.True(restored.SetConnectionStringEncrypted(stored));
            Assert.Equal(new[] { "srv", "geo", "ann", "pw" }, new[] { restored.ServerName, restored.DatabaseName, restored.UserName, restored.Password });

            // Without the password the restored login has none.
            restored.SetConnectionStringEncrypted(sql.GetConnectionStringEncrypted(false));
            Assert.Equal("", restored.Password);
        }

        [Fact]
        public void AConnectionTestWithNoServerFailsWithTheProvidersError()
        {
            ServerConnection connection = new ServerConnection("127.0.0.1,1", "geo", false, "ann", "pw", "Connect Timeout=3");
            Assert.False(new ServerConnectionPanel().TestConnection(connection));
            // A failed test reports through its result and LastError rather than by throwing.
            Assert.NotEqual("", connection.LastError);
            // Writing a map catalog entry fails the same way instead of throwing.
            Assert.False(connection.SetMapCatalogEntryForPoints("Samples", "", "X", "Y", null));
        }

        [Fact]
        public void TheQueryTakesTheTickedColumnsOfTheTable()
        {
            QueryBuilderPanel panel = new QueryBuilderPanel();
            panel.Table = "Sample]s";
            // With no columns set, the query is empty.
            Assert.Equal("", panel.SQLQuery);
            panel.Columns = new[] { new DataColumn("Longitude"), new DataColumn("Au ppm") };
            // The closing bracket in the table name is doubled: Sample]s becomes [Sample]]s].
            // Every column is taken while none is ticked.
            Assert.Equal("SELECT [Longitude], [Au ppm] FROM [Sample]]s]", panel.SQLQuery);
            // Ticking a subset narrows the SELECT list to those columns only.
            panel.SelectedColumns = new[] { "Au ppm" };
            Assert.Equal("SELECT [Au ppm] FROM [Sample]]s]", panel.SQLQuery);
        }
    }
}
