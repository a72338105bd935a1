namespace BraneTra.Database
{
    /// <summary>
    /// One ODBC data source name with the description and server it was registered with.
    /// </summary>
    public class ODBCDSN
    {
        private readonly string _name;
        private readonly string _description;
        private readonly string _server;

        public ODBCDSN(string name, string description, string server)
        {
            _name = name;
            _description = description ?? string.Empty;
            _server = server ?? string.Empty;
        }

        public string GetDSNName()
        {
            return _name;
        }

        public string GetDSNDescription()
        {
            return _description;
        }

        public string GetDSNServerName()
        {
            return _server;
        }
    }
}
