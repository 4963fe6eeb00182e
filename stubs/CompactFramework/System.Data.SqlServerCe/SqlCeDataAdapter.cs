// Stand-in for SQL Server Compact's SqlCeDataAdapter and SqlCeDataReader. The reader holds the
// rows the query gave, so the SQLite statement is finished when ExecuteReader returns.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeDataAdapter
    {
        readonly SqlCeCommand command;

        public SqlCeDataAdapter(SqlCeCommand command)
        {
            this.command = command;
        }

        public int Fill(DataTable dataTable)
        {
            using (SqliteCommand sqlite = command.Build())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(sqlite))
            {
                return adapter.Fill(dataTable);
            }
        }
    }

    public class SqlCeDataReader
    {
        readonly DataTable rows;
        int current = -1;

        internal SqlCeDataReader(DataTable rows)
        {
            this.rows = rows;
        }

        public bool Read()
        {
            return ++current < rows.Rows.Count;
        }

        public object this[int ordinal]
        {
            get { return rows.Rows[current][ordinal]; }
        }

        // The statement is already finished, so closing only ends the reading.
        public void Close()
        {
            current = rows.Rows.Count;
        }
    }
}
