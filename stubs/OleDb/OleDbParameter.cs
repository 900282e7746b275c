// Stands in for System.Data.OleDb.OleDbParameter and OleDbType (the Jet OLE DB provider of
// Windows). Only the members the program calls; the values are bound by OleDbCommand.
using System;

namespace System.Data.OleDb
{
    /// <summary>
    /// Тип параметра (в программе только двоичные данные)
    /// </summary>
    public enum OleDbType
    {
        VarBinary = 204
    }

    /// <summary>
    /// Параметр команды: имя и значение
    /// </summary>
    public sealed class OleDbParameter
    {
        private string parameterName;
        private object value;

        public OleDbParameter(string name, OleDbType dataType)
        {
            parameterName = name;
        }

        public OleDbParameter(string name, object value)
        {
            parameterName = name;
            this.value = value;
        }

        public object Value { get { return value; } set { this.value = value; } }

        internal string _parameterName { get { return parameterName; } }
    }
}
