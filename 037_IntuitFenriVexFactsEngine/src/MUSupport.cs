/*
 * Reads and writes two SQL Anywhere tables: a list of facts that PersistFacts replaces as a whole,
 * and a last-run time held in the row with RunID 1. Every method opens its own connection through
 * Open and disposes it before returning. No connection or transaction is kept between calls, so
 * the methods can be called in any order.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using Intuit.FenriVex.FactsEngine.Interfaces;
    using Sap.Data.SQLAnywhere;

    /// <summary>
    /// Keeps the evaluated facts (table ABMCFactsUploadingToServer, see <see cref="AbmcCFFacts"/>)
    /// and the engine's last evaluation time (table ABMCFactsEngineRun) in the company database,
    /// so every user of the company file shares them.
    /// </summary>
    public class MUSupport : IMUSupport
    {
        /// <summary>
        /// Each call to Open builds a fresh connection from this string.
        /// </summary>
        private readonly string connectionString;

        public MUSupport(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Rows come back in FactID order. A NULL in FactValue or FactType becomes null, while
        /// FactID and FactKey are read without a NULL check.
        /// </summary>
        public List<AbmcCFFacts> GetPersistedFacts()
        {
            List<AbmcCFFacts> facts = new List<AbmcCFFacts>();
            using (SAConnection connection = Open())
            using (SACommand command = new SACommand("SELECT FactID, FactKey, FactValue, FactType FROM ABMCFactsUploadingToServer ORDER BY FactID", connection))
            using (SADataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    facts.Add(new AbmcCFFacts
                    {
                        FactID = reader.GetInt32(0),
                        FactKey = reader.GetString(1),
                        FactValue = reader.IsDBNull(2) ? null : reader.GetString(2),
                        FactType = reader.IsDBNull(3) ? null : reader.GetString(3)
                    });
                }
            }
            // An empty table gives an empty list, never null.
            return facts;
        }

        /// <summary>
        /// Replaces the stored facts with the given ones.
        /// </summary>
        public void PersistFacts(List<AbmcCFFacts> facts)
        {
            // The DELETE and every INSERT share one transaction. If any command throws before
            // Commit, disposing the uncommitted transaction rolls it back and the old rows stay.
            // Otherwise the table ends up holding exactly the given facts, or nothing for an empty
            // list.
            using (SAConnection connection = Open())
            using (DbTransaction transaction = connection.BeginTransaction())
            {
                using (SACommand command = new SACommand("DELETE FROM ABMCFactsUploadingToServer", connection) { Transaction = transaction })
                {
                    command.ExecuteNonQuery();
                }
                // Only FactKey, FactValue and FactType are written; the FactID of each given
                // object is not used.
                foreach (AbmcCFFacts fact in facts)
                {
                    // The ? markers are positional, so the parameters must be added in the same
                    // order as the column list.
                    using (SACommand command = new SACommand("INSERT INTO ABMCFactsUploadingToServer (FactKey, FactValue, FactType) VALUES (?, ?, ?)", connection) { Transaction = transaction })
                    {
                        command.Parameters.AddWithValue("FactKey", fact.FactKey);
                        command.Parameters.AddWithValue("FactValue", fact.FactValue);
                        command.Parameters.AddWithValue("FactType", fact.FactType);
                        command.ExecuteNonQuery();
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// The last evaluation time (UTC), or DateTime.MinValue when the engine never ran on this
        /// company file.
        /// </summary>
        public DateTime GetFactEngineRunDBTimeStamp()
        {
            using (SAConnection connection = Open())
            using (SACommand command = new SACommand("SELECT LastRunTime FROM ABMCFactsEngineRun WHERE RunID = 1", connection))
            {
                object lastRunTime = command.ExecuteScalar();
                // ExecuteScalar gives null when row 1 does not exist and DBNull when its
                // LastRunTime is NULL. Both cases map to DateTime.MinValue.
                return lastRunTime == null || lastRunTime == DBNull.Value ? DateTime.MinValue : (DateTime)lastRunTime;
            }
        }

        public void SetFactEngineRunDBTimeStamp(DateTime timeStamp)
        {
            using (SAConnection connection = Open())
            using (SACommand command = new SACommand("INSERT INTO ABMCFactsEngineRun (RunID, LastRunTime) ON EXISTING UPDATE VALUES (1, ?)", connection))
            {
                command.Parameters.AddWithValue("LastRunTime", timeStamp);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns an already opened connection that the caller owns; each method here disposes it
        /// through a using block.
        /// </summary>
        private SAConnection Open()
        {
            SAConnection connection = new SAConnection(this.connectionString);
            connection.Open();
            return connection;
        }
    }
}
