/*
 * Maps rows of the task table tq_task_queue to objects and reads them from SQL Anywhere. Read
 * takes columns by position, so any query that uses it must select the eight columns task_id
 * through expiry_date in that order. TQEntities runs such a query over an entity connection's
 * store connection.
 */
using System;
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Linq;
using Sap.Data.SQLAnywhere;

namespace PTQModel
{
    /// <summary>A row of the task table tq_task_queue.</summary>
    public class tq_task_queue
    {
        /// <summary>The row at the reader, its columns in the table's order (task_id ... expiry_date).</summary>
        internal static tq_task_queue Read(System.Data.IDataRecord reader)
        {
            // Text columns that are DBNull become null through the as casts, while the Convert
            // calls throw on DBNull.
            return new tq_task_queue
            {
                task_id = Convert.ToInt64(reader[0]),
                task_type = reader[1] as string,
                task_data = reader[2] as string,
                task_owner_type = reader[3] as string,
                task_owner_value = reader[4] as string,
                retry_count = Convert.ToInt32(reader[5]),
                start_date = Convert.ToDateTime(reader[6]),
                expiry_date = Convert.ToDateTime(reader[7]),
            };
        }

        public long task_id { get; set; }
        public string task_type { get; set; }
        public string task_data { get; set; }
        public string task_owner_type { get; set; }
        public string task_owner_value { get; set; }
        public int retry_count { get; set; }
        public DateTime start_date { get; set; }
        public DateTime expiry_date { get; set; }
    }

    /// <summary>The task table read through the store connection of an entity connection.</summary>
    public class TQEntities
    {
        private readonly EntityConnection connection;

        public TQEntities(EntityConnection connection)
        {
            this.connection = connection;
        }

        public IQueryable<tq_task_queue> tq_task_queue
        {
            get
            {
                var rows = new List<tq_task_queue>();
                // The store connection must be a SQL Anywhere connection; it is opened when needed
                // and is not closed here.
                var store = (SAConnection)connection.StoreConnection;
                if (store.State != System.Data.ConnectionState.Open)
                {
                    store.Open();
                }
                var command = new SACommand("SELECT task_id, task_type, task_data, task_owner_type, task_owner_value, retry_count, start_date, expiry_date FROM tq_task_queue", store);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(PTQModel.tq_task_queue.Read(reader));
                    }
                }
                // All rows are loaded before returning, so LINQ over the result filters in memory,
                // and each read of this property queries the table again.
                return rows.AsQueryable();
            }
        }
    }
}
