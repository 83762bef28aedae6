using System;
using System.Globalization;
using Sap.Data.SQLAnywhere;
using TaskQueue.DataAccess;

namespace TaskQueue
{
    /// <summary>Adds tasks to the company file's task queue (table tq_task_queue).</summary>
    public class AddTask
    {
        /// <summary>This machine's id, the owner value of machine-specific tasks.</summary>
        public static string GetMachineID()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Queues a task for one machine, to run from startDate until expiryDate (UTC, yyyy-MM-dd HH:mm:ss),
        /// retried at most retryCount times. True when the row is written.
        /// </summary>
        public static bool AddMachineSpecificTask(TASK_TYPE taskType, string taskData, LINKED_ENTITY_TYPE linkedEntityType,
            string machineId, int retryCount, string startDate, string expiryDate)
        {
            var dal = new TQDataAccessLayer(new DbConnectionData(QBProxy.Instance.DBConnectionString, true));
            using (var connection = new SAConnection(dal.Connection))
            {
                connection.Open();
                var command = new SACommand("INSERT INTO tq_task_queue (task_type, task_data, task_owner_type, task_owner_value, "
                    + "linked_entity_type, retry_count, start_date, expiry_date) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", connection);
                command.Parameters.AddWithValue("task_type", TaskHelper.GetTaskTypeString(taskType));
                command.Parameters.AddWithValue("task_data", taskData);
                command.Parameters.AddWithValue("task_owner_type", TaskHelper.GetTaskOwnerTypeAsString(TASK_OWNER_TYPE.MACHINE_SPECIFIC));
                command.Parameters.AddWithValue("task_owner_value", machineId);
                command.Parameters.AddWithValue("linked_entity_type", linkedEntityType.ToString());
                command.Parameters.AddWithValue("retry_count", retryCount);
                command.Parameters.AddWithValue("start_date", DateTime.ParseExact(startDate, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                command.Parameters.AddWithValue("expiry_date", DateTime.ParseExact(expiryDate, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                return command.ExecuteNonQuery() == 1;
            }
        }
    }
}
