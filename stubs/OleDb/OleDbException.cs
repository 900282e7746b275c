// Stands in for System.Data.OleDb.OleDbException (the Jet OLE DB provider of Windows): every SQL or
// provider error of the SQLite stand-in surfaces as this type. Each one is also written to stderr,
// because the program's helpers (Func.cs) swallow them.
using System;
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// Ошибка SQL или провайдера
    /// </summary>
    public sealed class OleDbException : DbException
    {
        private OleDbException(string message, Exception inner)
            : base(message, inner)
        {
        }

        // Запись ошибки в stderr и создание исключения
        internal static OleDbException Log(string message, string sql, Exception inner)
        {
            Console.Error.WriteLine("OleDb: " + message.Replace("\r", " ").Replace("\n", " ") + (sql != null ? " [" + sql + "]" : ""));
            return new OleDbException(message, inner);
        }
    }
}
