/*
 * Carries the login details for a parts SQL Server database. FromConnection copies them field for
 * field from a Connection. Dispose clears only the password, so a using block drops the password
 * while the other values stay readable.
 */
using System;

namespace QUADATO.Harness.Core.Library
{
    /// <summary>
    /// Where and how to log into an SQL server database of parts.
    /// </summary>
    public class SqlServerCredentials : IDisposable
    {
        public string ServerPath { get; set; }

        public string DatabaseName { get; set; }

        public SqlAuthenticationType AuthenticationType { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string ConnectionString { get; set; }

        /// <summary>
        /// A null connection gives null rather than an exception.
        /// </summary>
        public static SqlServerCredentials FromConnection(Connection connection)
        {
            if (connection == null)
            {
                return null;
            }

            return new SqlServerCredentials
            {
                ServerPath = connection.ServerPath,
                DatabaseName = connection.DatabaseName,
                AuthenticationType = connection.AuthenticationType,
                UserName = connection.UserName,
                Password = connection.Password,
                ConnectionString = connection.ConnectionString
            };
        }

        /// <summary>
        /// Forgets the password.
        /// </summary>
        public void Dispose()
        {
            // Server, database, user and ConnectionString keep their values.
            Password = null;
        }
    }
}
