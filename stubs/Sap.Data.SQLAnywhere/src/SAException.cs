// Stands in for SQL Anywhere's SAException: an error from the PostgreSQL server or Npgsql, with the
// SQL Anywhere error code the callers test in NativeError: -308 (connection terminated) when the
// link to the server is lost, -101 (not connected) for work on a connection that is not open, and
// -1 for every other error (its text is in Message).
using System;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;
using Npgsql;

namespace Sap.Data.SQLAnywhere
{
    [Serializable]
    public sealed class SAException : DbException
    {
        internal const int ConnectionTerminated = -308;
        internal const int NotConnected = -101;

        internal SAException(string message, int nativeError, Exception inner = null) : base(message, inner)
        {
            NativeError = nativeError;
        }

        public int NativeError { get; }

        internal static SAException From(NpgsqlException e)
        {
            bool lost = e is PostgresException pe
                ? pe.SqlState.StartsWith("08") || pe.SqlState.StartsWith("57P")
                : e.InnerException is IOException || e.InnerException is SocketException;
            return new SAException(e.Message, lost ? ConnectionTerminated : -1, e);
        }
    }
}
