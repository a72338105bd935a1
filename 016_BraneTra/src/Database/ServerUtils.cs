using Galrono;
using System.Windows.Forms;
using System;

namespace BraneTra.Database
{
    /// <summary>
    /// Provides common database functions.
    /// </summary>
    internal static class ServerUtils
    {
        /// <summary>
        /// This will extract the connection information from a table and create a 
        /// server connection object from it.
        /// </summary>
        /// <param name="mapInfo">The MapInfo connection object</param>
        /// <param name="table">The name of the table</param>
        /// <param name="askPassword">True to ask the user for a password if the sql server password does not appear to be valid</param>
        /// <returns></returns>
        public static ServerConnection CreateFromTable(MIConnection mapInfo, string table, bool askPassword)
        {
            // The string is split here only to apply the same empty or no-';' rule as
            // ParseConnectionString, so such strings yield null instead of an unparsed connection.
            string connectionString = mapInfo.GetTableMetadata(table, @"\DATALINK\ConnectionString");
            string[] tokens = connectionString.Split(';');

            ServerConnection server = null;

            if (connectionString.Length < 1 || tokens.Length < 2)
            {
                return server;
            }

            server = new ServerConnection(connectionString);

            // Ask for a password
            if (askPassword)
            {
                if (!server.IntegratedSecurity)
                {
                    // The user is prompted when either the user name or the password is empty. If
                    // the dialog is cancelled, the connection is returned with the credentials it
                    // had.
                    if (server.UserName == String.Empty | server.Password == String.Empty)
                    {
                        System.Windows.Forms.Form current = null;
                        if (System.Windows.Forms.Application.OpenForms.Count > 0)
                        {
                            // The most recently opened form is the owner. With no open forms the
                            // dialog is shown without a parent.
                            current = System.Windows.Forms.Application.OpenForms[System.Windows.Forms.Application.OpenForms.Count - 1];
                        }

                        string username = server.UserName;
                        // The user name is prefilled, and the password always starts empty.
                        string password = string.Empty;

                        if (GetSQLAuthentication(current, ref username, ref password))
                        {
                            server.UserName = username;
                            server.Password = password;
                        }
                    }
                }
            }

            return server;
        }


        public static bool GetSQLAuthentication(System.Windows.Forms.Form parent, ref string username, ref string password)
        {
            FormSecurityCredentials dlg = new FormSecurityCredentials();
            dlg.UserName = username;
            dlg.UserPassword = password;

            // The ref arguments change only when the dialog returns OK.
            if (dlg.ShowDialog(parent) == DialogResult.OK)
            {
                username = dlg.UserName;
                password = dlg.UserPassword;
                return true;
            }

            return false;
        }
    }
}
