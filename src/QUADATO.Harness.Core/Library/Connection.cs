namespace QUADATO.Harness.Core.Library
{
    /// <summary>
    /// The connection to the parts library database.
    /// </summary>
    public class Connection
    {
        public string ServerPath { get; set; }

        public string DatabaseName { get; set; }

        public SqlAuthenticationType AuthenticationType { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string ConnectionString { get; set; }
    }
}
