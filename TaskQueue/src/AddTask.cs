using System;
using System.Globalization;
using Sap.Data.SQLAnywhere;
using TaskQueue.DataAccess;

namespace TaskQueue
{
    /// <summary>Adds tasks to the company file's task queue (table tq_task_queue).</summary>
    public class AddTask
    {
        /// <summary>Tries of a payments task before it leaves the queue.</summary>
        public const int PAYMENTS_TASK_RETRY_COUNT = 3;

        /// <summary>Days a payments task stays valid in the queue.</summary>
        public const int PAYMENTS_TASK_VALIDITY_DAYS = 1;

        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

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
            return Insert(taskType, taskData, linkedEntityType, TASK_OWNER_TYPE.MACHINE_SPECIFIC, machineId, retryCount,
                DateTime.ParseExact(startDate, DateFormat, CultureInfo.InvariantCulture),
                DateTime.ParseExact(expiryDate, DateFormat, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Queues the download of the company's payments activity, to run the manager's download delay from now.
        /// True when it is queued (or one is queued already).
        /// </summary>
        public static bool AddDownloadTask()
        {
            return AddCompanyPaymentsTask(TASK_TYPE.DOWNLOAD, PTQManager.GetPTQManagerInstance().DownloadTaskDelayInSeconds);
        }

        /// <summary>Queues the company's rebill eligibility check, to run now. True when it is queued (or one is queued already).</summary>
        public static bool AddRebillEligibilityTask()
        {
            return AddCompanyPaymentsTask(TASK_TYPE.REBILL_ELIGIBILITY, 0);
        }

        /// <summary>A company task of the type, unless one that has not expired is queued already.</summary>
        private static bool AddCompanyPaymentsTask(TASK_TYPE taskType, int delayInSeconds)
        {
            var dal = new TQDataAccessLayer(new DbConnectionData(QBProxy.Instance.DBConnectionString, true));
            using (var connection = new SAConnection(dal.Connection))
            {
                connection.Open();
                var command = new SACommand("SELECT COUNT(*) FROM tq_task_queue WHERE task_type = ? AND task_owner_type = ? AND expiry_date > ?", connection);
                command.Parameters.AddWithValue("task_type", TaskHelper.GetTaskTypeString(taskType));
                command.Parameters.AddWithValue("task_owner_type", TaskHelper.GetTaskOwnerTypeAsString(TASK_OWNER_TYPE.COMPANY_SPECIFIC));
                command.Parameters.AddWithValue("expiry_date", DateTime.UtcNow);
                if (Convert.ToInt64(command.ExecuteScalar()) != 0)
                {
                    return true;
                }
            }
            DateTime start = DateTime.UtcNow.AddSeconds(delayInSeconds);
            return Insert(taskType, string.Empty, LINKED_ENTITY_TYPE.NONE, TASK_OWNER_TYPE.COMPANY_SPECIFIC, QBProxy.GetCompanyFileAuthId(),
                PAYMENTS_TASK_RETRY_COUNT, start, start.AddDays(PAYMENTS_TASK_VALIDITY_DAYS));
        }

        private static bool Insert(TASK_TYPE taskType, string taskData, LINKED_ENTITY_TYPE linkedEntityType, TASK_OWNER_TYPE ownerType,
            string ownerValue, int retryCount, DateTime startDate, DateTime expiryDate)
        {
            var dal = new TQDataAccessLayer(new DbConnectionData(QBProxy.Instance.DBConnectionString, true));
            using (var connection = new SAConnection(dal.Connection))
            {
                connection.Open();
                var command = new SACommand("INSERT INTO tq_task_queue (task_type, task_data, task_owner_type, task_owner_value, "
                    + "linked_entity_type, retry_count, start_date, expiry_date) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", connection);
                command.Parameters.AddWithValue("task_type", TaskHelper.GetTaskTypeString(taskType));
                command.Parameters.AddWithValue("task_data", taskData);
                command.Parameters.AddWithValue("task_owner_type", TaskHelper.GetTaskOwnerTypeAsString(ownerType));
                command.Parameters.AddWithValue("task_owner_value", ownerValue);
                command.Parameters.AddWithValue("linked_entity_type", linkedEntityType.ToString());
                command.Parameters.AddWithValue("retry_count", retryCount);
                command.Parameters.AddWithValue("start_date", startDate);
                command.Parameters.AddWithValue("expiry_date", expiryDate);
                return command.ExecuteNonQuery() == 1;
            }
        }
    }
}
