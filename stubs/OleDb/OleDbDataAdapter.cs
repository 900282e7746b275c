// Stands in for System.Data.OleDb.OleDbDataAdapter (the Jet OLE DB provider of Windows): fills
// through Mono.Data.Sqlite's adapter, which creates the columns even when no row comes back.
// Like DbDataAdapter, Fill opens a closed connection and closes it again.
// Only the members the program calls.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Заполнение таблицы результатом запроса
    /// </summary>
    public sealed class OleDbDataAdapter
    {
        private OleDbCommand selectCommand;
        private OleDbCommand updateCommand;

        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public OleDbCommand SelectCommand { get { return selectCommand; } set { selectCommand = value; } }

        public OleDbCommand UpdateCommand { get { return updateCommand; } set { updateCommand = value; } }

        public int Fill(DataTable dataTable)
        {
            return fill(dataTable, null);
        }

        // Одна таблица с именем "Table"
        public int Fill(DataSet dataSet)
        {
            return fill(null, dataSet);
        }

        private int fill(DataTable dataTable, DataSet dataSet)
        {
            if (selectCommand == null)
            {
                throw new InvalidOperationException("The SelectCommand property has not been initialized before calling 'Fill'.");
            }
            OleDbConnection connection = selectCommand.Connection;
            if (connection == null)
            {
                throw new InvalidOperationException("Fill: SelectCommand.Connection property has not been initialized.");
            }
            SqliteCommand cmd = selectCommand.createSqlite("Fill");
            bool wasClosed = connection.State != ConnectionState.Open;
            if (wasClosed)
            {
                connection.Open();
                cmd.Connection = connection._sqlite;
            }
            try
            {
                SqliteDataAdapter da = new SqliteDataAdapter(cmd);
                return dataSet != null ? da.Fill(dataSet) : da.Fill(dataTable);
            }
            catch (DbException e)
            {
                throw OleDbException.Log(e.Message, selectCommand.CommandText, e);
            }
            finally
            {
                if (wasClosed)
                {
                    connection.Close();
                }
            }
        }
    }
}
