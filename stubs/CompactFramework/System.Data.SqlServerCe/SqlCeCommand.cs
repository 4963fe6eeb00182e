// Stand-in for SQL Server Compact's SqlCeCommand. The SQL is handed to SQLite with the three
// T-SQL forms of SQL Server Compact that SQLite lacks rewritten: an "int NOT NULL IDENTITY (1, 1)"
// column becomes SQLite's autoincrement key, "ALTER TABLE ... ADD CONSTRAINT ... PRIMARY KEY (c)"
// is accepted when c is already that key, and "SELECT @@IDENTITY" reads the last inserted id.
// Parameter values are bound when the command runs, enums as their numbers.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : IDisposable
    {
        static readonly Regex Identity = new Regex(@"\bint\s+NOT\s+NULL\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)", RegexOptions.IgnoreCase);
        static readonly Regex AddPrimaryKey = new Regex(@"^\s*ALTER\s+TABLE\s+\[?(\w+)\]?\s+ADD\s+CONSTRAINT\s+\w+\s+PRIMARY\s+KEY\s*\(\s*\[?(\w+)\]?\s*\)\s*;?\s*$", RegexOptions.IgnoreCase);
        static readonly Regex LastIdentity = new Regex(@"@@IDENTITY", RegexOptions.IgnoreCase);

        readonly SqlCeConnection connection;
        readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        internal SqlCeCommand(SqlCeConnection connection)
        {
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public SqlCeParameterCollection Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// Does nothing in this stub, unlike SQL Server Compact, where Prepare makes a compiled
        /// version of the command on the data source. Each run here builds a new SQLite command
        /// from CommandText anyway.
        /// </summary>
        public void Prepare()
        {
        }

        public int ExecuteNonQuery()
        {
            Match alter = AddPrimaryKey.Match(CommandText);
            if (alter.Success)
            {
                if (!IsPrimaryKey(alter.Groups[1].Value, alter.Groups[2].Value))
                {
                    throw new NotSupportedException("Only the identity column can be the primary key: " + CommandText);
                }
                return 0;
            }
            using (SqliteCommand command = Build())
            {
                return command.ExecuteNonQuery();
            }
        }

        public SqlCeDataReader ExecuteReader()
        {
            using (SqliteCommand command = Build())
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                DataTable rows = new DataTable();
                rows.Load(reader);
                return new SqlCeDataReader(rows);
            }
        }

        internal SqliteCommand Build()
        {
            string sql = Identity.Replace(CommandText, "INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT");
            sql = LastIdentity.Replace(sql, "last_insert_rowid()");
            SqliteCommand command = connection.Connection.CreateCommand();
            command.CommandText = sql;
            foreach (SqlCeParameter parameter in parameters)
            {
                object value = parameter.Value is Enum ? Convert.ChangeType(parameter.Value, Enum.GetUnderlyingType(parameter.Value.GetType())) : parameter.Value;
                command.Parameters.Add(new SqliteParameter(parameter.ParameterName, value ?? DBNull.Value));
            }
            return command;
        }

        bool IsPrimaryKey(string table, string column)
        {
            using (SqliteCommand command = connection.Connection.CreateCommand())
            {
                command.CommandText = "PRAGMA table_info(" + table + ")";
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (string.Equals((string)reader["name"], column, StringComparison.OrdinalIgnoreCase))
                        {
                            return Convert.ToInt32(reader["pk"]) == 1;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Releases nothing in this stub, unlike SqlCeCommand's Dispose. Every SQLite command built
        /// here is disposed in the call that built it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
