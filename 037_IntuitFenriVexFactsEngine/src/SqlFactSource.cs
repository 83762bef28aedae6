/*
 * Evaluates a fact by running its query as a scalar on one SQL Anywhere connection, which
 * Initialize opens, each Evaluate reuses and Cleanup closes; Initialize must come before Evaluate
 * because it also sets the logger.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using Intuit.FenriVex.FactsEngine.Interfaces;
    using Sap.Data.SQLAnywhere;

    /// <summary>
    /// Fact source "SQL": runs the definition's query on the company database; the first column of
    /// the first row is the fact's value.
    /// </summary>
    public class SqlFactSource : IFactSource
    {
        public const string SourceTypeName = "SQL";

        private readonly string connectionString;
        private SAConnection connection;
        private ILogger logger;

        public SqlFactSource(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void Initialize(ILogger logger)
        {
            this.logger = logger;
            this.connection = new SAConnection(this.connectionString);
            this.connection.Open();
        }

        public FactValue Evaluate(FactDefinition factDefinition)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            using (SACommand command = new SACommand(factDefinition.Query, this.connection))
            {
                // The cast drops fractional seconds from the configured timeout, so 2.9 seconds
                // becomes 2.
                command.CommandTimeout = (int)Factory.GetInstance<IEngineConfig>().QueryTimeOut.TotalSeconds;
                object result = command.ExecuteScalar();
                // Convert.ToString gives an empty string for a null result, as when the query
                // returns no rows.
                FactValue factValue = new FactValue(Convert.ToString(result, CultureInfo.InvariantCulture));
                // Timing starts before the command is built, so it covers command setup as well as
                // the query.
                factValue.EvaluationTime = stopwatch.Elapsed;
                this.logger.LogDebug(SourceTypeName, "Evaluated fact:{0}; Value:{1}", factDefinition.IdentifierName, factValue.Value);
                return factValue;
            }
        }

        public void Cleanup()
        {
            // The null check and reset let Cleanup run before Initialize, or twice, without error.
            if (this.connection != null)
            {
                this.connection.Close();
                this.connection = null;
            }
        }
    }
}
