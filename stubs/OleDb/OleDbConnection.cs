// Stands in for System.Data.OleDb.OleDbConnection (the Jet OLE DB provider of Windows): hands the
// database file on to SQLite through Mono.Data.Sqlite. Compiled into the program's own assembly
// (NoWarn CS0436), so its types win over the ones in Mono's System.Data.
// Only the members the program calls.
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Подключение к файлу БД: из строки подключения берётся только "Data source"
    /// </summary>
    public sealed class OleDbConnection
    {
        private string connectionString;
        private string dataSource = "";
        private SqliteConnection sqlite;

        /// <summary>
        /// Строка только разбирается; файл открывается в Open
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
            foreach (string part in (connectionString ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && string.Compare(part.Substring(0, eq).Trim(), "Data source", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    dataSource = part.Substring(eq + 1).Trim();
                }
            }
        }

        // Строка подключения в том виде, в каком её передали
        public string ConnectionString { get { return connectionString; } }

        // Путь к файлу в том виде, в каком он записан в строке (с "\")
        public string DataSource { get { return dataSource; } }

        public ConnectionState State { get { return sqlite == null ? ConnectionState.Closed : sqlite.State; } }

        internal SqliteConnection _sqlite { get { return sqlite; } }

        /// <summary>
        /// "\" в пути заменяется на "/" только здесь. Отсутствующий файл не создаётся: OleDbException.
        /// </summary>
        public void Open()
        {
            if (State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            }
            string path = dataSource.Replace('\\', '/');
            if (!File.Exists(path))
            {
                throw OleDbException.Log("Could not find file '" + dataSource + "'.", null, null);
            }
            if (sqlite == null)
            {
                SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                builder.DataSource = path;
                builder.FailIfMissing = true;
                sqlite = new SqliteConnection(builder.ToString());
            }
            try
            {
                sqlite.Open();
            }
            catch (SqliteException e)
            {
                throw OleDbException.Log(e.Message, null, e);
            }
        }

        public void Close()
        {
            if (sqlite != null)
            {
                sqlite.Close();
            }
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }
    }
}
