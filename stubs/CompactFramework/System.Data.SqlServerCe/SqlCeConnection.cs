// Stand-in for SQL Server Compact's System.Data.SqlServerCe, handing the work on to SQLite
// (Mono.Data.Sqlite). The Data Source is the quoted path in the connection string; as with SQL
// Server Compact, opening a file that doesn't exist fails.
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        readonly string path;
        readonly SqliteConnection connection;

        public SqlCeConnection(string connectionString)
        {
            path = DataSource(connectionString);
            connection = new SqliteConnection("Data Source=" + path);
        }

        internal static string DataSource(string connectionString)
        {
            return Regex.Match(connectionString, "Data Source\\s*=\\s*\"([^\"]*)\"", RegexOptions.IgnoreCase).Groups[1].Value;
        }

        internal SqliteConnection Connection
        {
            get { return connection; }
        }

        public ConnectionState State
        {
            get { return connection.State; }
        }

        public void Open()
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The database file cannot be found.", path);
            }
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(this);
        }
    }
}
