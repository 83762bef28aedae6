// Stands in for SQL Anywhere's SAInfoMessageEventArgs: a server message (MESSAGE ... TO CLIENT)
// that reached a connection, handed to SAConnection.InfoMessage.
using System;

namespace Sap.Data.SQLAnywhere
{
    public delegate void SAInfoMessageEventHandler(object obj, SAInfoMessageEventArgs e);

    public sealed class SAInfoMessageEventArgs : EventArgs
    {
        internal SAInfoMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
