// Stand-in for SQL Server Compact's SqlCeEngine: CreateDatabase makes an empty SQLite file at the
// Data Source, and fails when the file exists, as SQL Server Compact does.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeEngine
    {
        readonly string path;

        public SqlCeEngine(string connectionString)
        {
            path = SqlCeConnection.DataSource(connectionString);
        }

        public void CreateDatabase()
        {
            if (File.Exists(path))
            {
                throw new IOException("The database file already exists: " + path);
            }
            SqliteConnection.CreateFile(path);
        }
    }
}
