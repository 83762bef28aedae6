// Stands in for SQL Anywhere's SAConnection over PostgreSQL (Npgsql).
// - Server: the SQL Anywhere connection string (UID, PWD, ENG, DBF, CON, ...) does not choose the
//   server; the environment variable SQLANY_PG holds the Npgsql connection string of the PostgreSQL
//   server that stands in for every database (default below; start-pg.sh sets that one up).
// - Open registers the connection in the table sa_connection (schema.sql): its backend pid is its
//   SQL Anywhere connection number, with the connection name (CON/ConnectionName) and user id
//   (UID/UserID) of its connection string, which sa_conn_info() lists. Close removes it.
// - InfoMessage: "MESSAGE ... TO CLIENT FOR CONNECTION n" (SACommand) is a NOTIFY on the channel
//   sa_message_n. A connection that has InfoMessage handlers when it opens keeps a second
//   PostgreSQL connection that LISTENs on its channel and raises InfoMessage for each message.
// - Its provider factory is SAFactory, which Entity Framework's EntityConnection asks for.
using System;
using System.Data;
using System.Data.Common;
using System.Threading;
using Npgsql;

namespace Sap.Data.SQLAnywhere
{
    public sealed class SAConnection : DbConnection
    {
        public const string ServerSetting = "SQLANY_PG";
        public const string DefaultServer = "Host=127.0.0.1;Port=5432;Username=sqlany;Password=sqlany;Database=sqlany";

        private string connectionString = string.Empty;
        private NpgsqlConnection pg;
        private NpgsqlConnection listener;
        private Thread listenThread;
        private volatile bool listening;

        public SAConnection()
        {
        }

        public SAConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public event SAInfoMessageEventHandler InfoMessage;

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? string.Empty; }
        }

        public override string Database { get { return Server().Database; } }
        public override string DataSource { get { return Server().Host; } }
        public override string ServerVersion { get { return Pg.ServerVersion; } }
        public override ConnectionState State { get { return pg == null ? ConnectionState.Closed : pg.State; } }

        /// <summary>SQL Anywhere connection number (the backend pid), -1 while closed.</summary>
        internal int Number { get; private set; } = -1;

        internal NpgsqlConnection Pg
        {
            get
            {
                if (State != ConnectionState.Open)
                {
                    throw new SAException("Not connected to a database", SAException.NotConnected);
                }
                return pg;
            }
        }

        internal static string Channel(int number)
        {
            return "sa_message_" + number;
        }

        private static NpgsqlConnectionStringBuilder Server()
        {
            // One server session per SAConnection, as in SQL Anywhere: its number (the backend pid) and its
            // transaction state end with it, so no pooled session carries them over to the next connection.
            return new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable(ServerSetting) ?? DefaultServer) { Pooling = false };
        }

        private string Property(string name, string shortName)
        {
            var sa = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object value;
            return sa.TryGetValue(shortName, out value) || sa.TryGetValue(name, out value) ? Convert.ToString(value) : string.Empty;
        }

        public override void Open()
        {
            if (pg != null)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            NpgsqlConnectionStringBuilder server = Server();
            pg = new NpgsqlConnection(server.ConnectionString);
            try
            {
                pg.Open();
                using (var cmd = new NpgsqlCommand("SELECT sa_connect(@name, @userid)", pg))
                {
                    cmd.Parameters.AddWithValue("name", Property("ConnectionName", "CON"));
                    cmd.Parameters.AddWithValue("userid", Property("UserID", "UID"));
                    Number = (int)cmd.ExecuteScalar();
                }
                if (InfoMessage != null)
                {
                    listener = new NpgsqlConnection(server.ConnectionString);
                    listener.Open();
                    listener.Notification += (sender, e) => InfoMessage?.Invoke(this, new SAInfoMessageEventArgs(e.Payload));
                    using (var cmd = new NpgsqlCommand("LISTEN " + Channel(Number), listener))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    listening = true;
                    listenThread = new Thread(Listen) { IsBackground = true, Name = "SAConnection InfoMessage" };
                    listenThread.Start();
                }
            }
            catch (NpgsqlException e)
            {
                listener?.Dispose();
                listener = null;
                pg.Dispose();
                pg = null;
                throw SAException.From(e);
            }
        }

        private void Listen()
        {
            try
            {
                while (listening)
                {
                    listener.Wait(250);
                }
            }
            catch (Exception e) when (e is NpgsqlException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // the server link is gone: SQL Anywhere delivers no more messages either
            }
        }

        public override void Close()
        {
            if (listener != null)
            {
                listening = false;
                listenThread?.Join();
                listener.Dispose();
                listener = null;
                listenThread = null;
            }
            if (pg != null)
            {
                try
                {
                    if (pg.State == ConnectionState.Open)
                    {
                        using (var cmd = new NpgsqlCommand("SELECT sa_disconnect()", pg))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                finally
                {
                    pg.Dispose();
                    pg = null;
                    Number = -1;
                }
            }
        }

        protected override DbProviderFactory DbProviderFactory { get { return SAFactory.Instance; } }

        public new SACommand CreateCommand()
        {
            return new SACommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Pg.BeginTransaction(isolationLevel);
        }

        public override void ChangeDatabase(string databaseName)
        {
            Pg.ChangeDatabase(databaseName);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }
}
