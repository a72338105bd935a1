using System.Collections.Generic;
using System.Data;
using System.Data.Sql;

namespace Galrono.Windows.Controls
{
    /// <summary>
    /// Finds the SQL Server instances that answer on the local network.
    /// </summary>
    public static class SqlLocator
    {
        /// <summary>
        /// "SERVER" or "SERVER\INSTANCE" names; null when the search itself fails.
        /// </summary>
        public static string[] GetServers()
        {
            try
            {
                DataTable table = SqlDataSourceEnumerator.Instance.GetDataSources();
                List<string> servers = new List<string>();
                foreach (DataRow row in table.Rows)
                {
                    string instance = row["InstanceName"] as string;
                    servers.Add(string.IsNullOrEmpty(instance) ? row["ServerName"].ToString() : row["ServerName"] + "\\" + instance);
                }
                return servers.ToArray();
            }
            catch
            {
                return null;
            }
        }
    }
}
