using System;
using System.Linq;
using Galrono;

namespace BraneTra.Database
{
    /// <summary>
    /// An interface to MI's connection "Connections" from .NET
    /// </summary>
    internal class MIServerConnection
    {
        /// <summary>
        /// MI Server_ConnectInfo attribute codes
        /// </summary>
        public enum ServerConnectionInfo
        {
            /// <summary>
            /// Driver name
            /// </summary>
            DriverName = 1,
            /// <summary>
            /// Database name
            /// </summary>
            DatabaseName = 2,
            /// <summary>
            /// SQL User ID
            /// </summary>
            SQLUserID = 3,
            /// <summary>
            /// Data source name
            /// </summary>
            DataSourceName = 4,
            /// <summary>
            /// Quote character
            /// </summary>
            QuoteChar = 5
        }

        /// <summary>
        /// Connection we're manipulating
        /// </summary>
        private int _connectionNumber;

        /// <summary>
        /// MapInfo object we're querying against
        /// </summary>
        private MIConnection _mapInfo;

        /// <summary>
        /// Connection parameters
        /// </summary>
        public string DriverName { get { return ServerInfo(ServerConnectionInfo.DriverName); } }
        public string DatabaseName { get { return ServerInfo(ServerConnectionInfo.DatabaseName); } }
        public string UserID { get { return ServerInfo(ServerConnectionInfo.SQLUserID); } }
        public string DataSourceName { get { return ServerInfo(ServerConnectionInfo.DataSourceName); } }
        /// <summary>
        /// Throws if the attribute comes back empty, since there is no first character to read.
        /// </summary>
        public char QuoteChar { get { return ServerInfo(ServerConnectionInfo.QuoteChar)[0]; } }

        /// <summary>
        /// A cache of connection attribute info
        /// </summary>
        private System.Collections.Hashtable _cache = new System.Collections.Hashtable();

        /// <summary>
        /// Create a managed object from a MapInfo connection enumeration
        /// </summary>
        /// <param name="mapInfo">The MapInfo application that the connection belongs to</param>
        /// <param name="connectionNumber">The connection enumeration to target</param>
        public MIServerConnection(MIConnection mapInfo, int connectionNumber)
        {
            // The number is not checked. It goes straight into each Server_ConnectInfo and
            // Disconnect statement.
            _mapInfo = mapInfo;
            _connectionNumber = connectionNumber;
        }

        /// <summary>
        /// Retrieve all the named connections in this instance of MapInfo
        /// </summary>
        /// <param name="mapInfo">The mapinfo connection to retrieve the connections from</param>
        /// <returns>An array of all the named connections</returns>
        public static MIServerConnection[] GetMIServerConnections(MIConnection mapInfo)
        {
            // Connections are numbered from 1. Counting stops at the first number whose database
            // name is empty, so an empty name ends the list there. For example, if connections 1
            // and 2 return names and 3 returns nothing, i ends at 2.
            int i = 0;
            MIServerConnection[] returnValue;
            string value = null;

            do
            {
                // O(n) enumeration to determine how many values there are, because there's no
                // method to determine number of connections
                value = mapInfo.EvalRaw(string.Format("Server_ConnectInfo({0}, {1})",
                    i + 1, (int)ServerConnectionInfo.DatabaseName));
                if (value.Length > 0) { i++; }
            } while (value.Length > 0);

            returnValue = new MIServerConnection[i];

            for (int j = 0; j < i; j++)
            {
                // Offset by one so each object carries the same 1-based number that
                // Server_ConnectInfo uses.
                returnValue[j] = new MIServerConnection(mapInfo, j + 1);
            }

            return returnValue;
        }
        /// <summary>
        /// Returns the specified info for this connection, using a MapInfo Server_ConnectInfo statement
        /// </summary>
        /// <param name="element">The info to return</param>
        /// <returns>The requested info for this connection</returns>
        private string ServerInfo(ServerConnectionInfo element)
        {
            string info;

            // Each attribute is queried once per object and never refreshed, so values read before
            // Close() keep being returned afterwards. An empty result is cached too.
            if (!_cache.Contains(element.ToString()))
            {
                info = _mapInfo.EvalRaw(string.Format("Server_ConnectInfo({0}, {1})", _connectionNumber, (int)element));
                _cache.Add(element.ToString(), info);
            }
            else
            {
                info = (string)_cache[element.ToString()];
            }

            return info;
        }

        /// <summary>
        /// Closes the connection, if it is open
        /// </summary>
        /// <returns>true if succeeded, false if failed</returns>
        public bool Close()
        {
            // Returns whatever DoRaw reports. The object keeps its number and its cached values
            // after this call.
            return _mapInfo.DoRaw(string.Format("Server {0} Disconnect", _connectionNumber));
        }

        /// <summary>
        /// Render the connection object as a string
        /// </summary>
        /// <returns>String of the specified attributes</returns>
        public override string ToString()
        {
            return string.Format("Driver='{0}'; Name='{1}'; Source='{2}'",
                this.DriverName, this.DatabaseName, this.DataSourceName);
        }
    }
}
