// Stands in for System.Data.OleDb.OleDbCommand (the Jet OLE DB provider of Windows): runs the
// statement on SQLite through Mono.Data.Sqlite. Two pieces of Access SQL that SQLite rejects are
// rewritten outside string literals: the column name Default becomes [Default], and Now / Now()
// becomes datetime('now','localtime'). Parameters are bound by name, or by position as Jet does.
// Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Команда SQL на подключении
    /// </summary>
    public sealed class OleDbCommand
    {
        private string commandText;
        private OleDbConnection connection;
        private List<OleDbParameter> parameters = new List<OleDbParameter>();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            commandText = cmdText;
            this.connection = connection;
        }

        public string CommandText { get { return commandText; } set { commandText = value; } }

        public OleDbConnection Connection { get { return connection; } set { connection = value; } }

        public List<OleDbParameter> Parameters { get { return parameters; } }

        /// <summary>
        /// Нужны открытое подключение и текст команды, иначе InvalidOperationException
        /// </summary>
        public int ExecuteNonQuery()
        {
            if (connection == null)
            {
                throw new InvalidOperationException("ExecuteNonQuery: Connection property has not been initialized.");
            }
            if (connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection. The connection's current state is " + connection.State + ".");
            }
            SqliteCommand cmd = createSqlite("ExecuteNonQuery");
            try
            {
                return cmd.ExecuteNonQuery();
            }
            catch (DbException e)
            {
                throw OleDbException.Log(e.Message, commandText, e);
            }
        }

        // Команда SQLite: текст с заменами и параметры
        internal SqliteCommand createSqlite(string method)
        {
            if (string.IsNullOrEmpty(commandText))
            {
                throw new InvalidOperationException(method + ": CommandText property has not been initialized");
            }
            string[] parts = Regex.Split(commandText, "('(?:[^']|'')*')");
            List<string> markers = new List<string>();
            // чётные части - вне строковых литералов
            for (int i = 0; i < parts.Length; i += 2)
            {
                parts[i] = Regex.Replace(parts[i], @"(?<![\[\w])Default(?![\]\w])", "[Default]", RegexOptions.IgnoreCase);
                parts[i] = Regex.Replace(parts[i], @"(?<![\w\[])Now(\s*\(\s*\))?(?![\w\]])", "datetime('now','localtime')", RegexOptions.IgnoreCase);
                foreach (Match m in Regex.Matches(parts[i], @"@\w+"))
                {
                    if (!markers.Contains(m.Value))
                    {
                        markers.Add(m.Value);
                    }
                }
            }
            SqliteCommand cmd = new SqliteCommand(string.Join("", parts), connection._sqlite);
            for (int i = 0; i < parameters.Count; i++)
            {
                // Jet связывает параметры по порядку: имя, которого нет в тексте, заменяется i-м
                string name = parameters[i]._parameterName;
                if (!markers.Contains(name) && i < markers.Count)
                {
                    name = markers[i];
                }
                cmd.Parameters.Add(new SqliteParameter(name, parameters[i].Value ?? DBNull.Value));
            }
            return cmd;
        }
    }
}
