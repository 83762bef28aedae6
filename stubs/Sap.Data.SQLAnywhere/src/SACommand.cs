// Stands in for SQL Anywhere's SACommand: runs its statement on the connection's PostgreSQL
// connection. The statement text stays as the caller wrote it; SqlAnywhereDialect carries out the
// SQL Anywhere statements that PostgreSQL does not know.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Sap.Data.SQLAnywhere
{
    /// <summary>
    /// Every Execute call goes through Run, which builds a new Npgsql command from the statement
    /// and its parameters, keeps it in running only for that call so Cancel can reach it, and
    /// rethrows Npgsql errors as SAException.
    /// </summary>
    public sealed class SACommand : DbCommand
    {
        private readonly SAParameterCollection parameters = new SAParameterCollection();
        private NpgsqlTransaction transaction;
        private NpgsqlCommand running;

        public SACommand(string commandText, SAConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new SAConnection Connection { get; set; }
        public new SAParameterCollection Parameters { get { return parameters; } }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SAConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            // Only an NpgsqlTransaction, as SAConnection's BeginTransaction hands out, can be set
            // here; the library's SACommand takes its own SATransaction.
            set { transaction = (NpgsqlTransaction)value; }
        }

        public new SAParameter CreateParameter()
        {
            return new SAParameter();
        }

        protected override DbParameter CreateDbParameter()
        {
            return CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            return Run(cmd => cmd.ExecuteNonQuery());
        }

        public override object ExecuteScalar()
        {
            return Run(cmd => cmd.ExecuteScalar());
        }

        public new SADataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SADataReader ExecuteReader(CommandBehavior behavior)
        {
            return Run(cmd => new SADataReader(cmd.ExecuteReader(behavior)));
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        public override void Cancel()
        {
            running?.Cancel();
        }

        public override void Prepare()
        {
            // statements are translated and sent when they run
        }

        private T Run<T>(Func<NpgsqlCommand, T> execute)
        {
            if (Connection == null)
            {
                throw new InvalidOperationException("The command has no connection.");
            }
            NpgsqlConnection pg = Connection.Pg;
            try
            {
                using (running = SqlAnywhereDialect.Translate(CommandText, CommandType, parameters, pg))
                {
                    running.CommandTimeout = CommandTimeout;
                    running.Transaction = transaction;
                    return execute(running);
                }
            }
            catch (NpgsqlException e)
            {
                throw SAException.From(e);
            }
            finally
            {
                running = null;
            }
        }
    }
}
