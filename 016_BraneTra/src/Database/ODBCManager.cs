using System.Collections.Generic;
using Microsoft.Win32;

namespace BraneTra.Database
{
    /// <summary>
    /// Lists the system and user ODBC data sources registered under SOFTWARE\ODBC\ODBC.INI.
    /// </summary>
    public static class ODBCManager
    {
        private const string ODBC_INI = @"SOFTWARE\ODBC\ODBC.INI";

        public static ODBCDSN[] GetSystemDSNList()
        {
            return GetDSNList(Registry.LocalMachine);
        }

        public static ODBCDSN[] GetUserDSNList()
        {
            return GetDSNList(Registry.CurrentUser);
        }

        private static ODBCDSN[] GetDSNList(RegistryKey root)
        {
            List<ODBCDSN> list = new List<ODBCDSN>();
            using (RegistryKey sources = root.OpenSubKey(ODBC_INI + @"\ODBC Data Sources"))
            {
                if (sources == null)
                    return list.ToArray();
                foreach (string name in sources.GetValueNames())
                {
                    using (RegistryKey dsn = root.OpenSubKey(ODBC_INI + @"\" + name))
                    {
                        if (dsn != null)
                            list.Add(new ODBCDSN(name, dsn.GetValue("Description") as string, dsn.GetValue("Server") as string));
                    }
                }
            }
            return list.ToArray();
        }
    }
}
