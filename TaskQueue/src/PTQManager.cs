using System;
using System.Collections.Generic;
using System.Threading;
using Sap.Data.SQLAnywhere;
using TaskQueue.DataAccess;
using TaskQueue.PTQTaskFactory;

namespace TaskQueue
{
    /// <summary>
    /// The persistent task queue's manager: its queue manager thread (QMT) wakes every QMTSleepTimeInMinutes, or when
    /// woken, and runs the due tasks of the company file and of this machine (at most recs_to_Fetch a round) through the
    /// handlers of their types: the EMV parameter update through 050's PTQTask.DownloadAndApplyUpdates; tasks of the other
    /// types have none here and wait. A task that succeeds leaves the queue; one that fails is tried again
    /// taskRescheduleTimeInSeconds later until its retries are used up. Tasks expired for cleanupspanindays are removed.
    /// </summary>
    public class PTQManager
    {
        private static readonly PTQManager instance = new PTQManager();

        private readonly object sync = new object();
        private readonly AutoResetEvent wakeUp = new AutoResetEvent(false);
        private readonly Dictionary<TASK_TYPE, Func<ITask, bool>> handlers = new Dictionary<TASK_TYPE, Func<ITask, bool>>
        {
            { TASK_TYPE.EMV_PARAMETER_UPDATE, RunEmvParameterUpdate },
        };
        private readonly HashSet<TASK_TYPE> stoppedTypes = new HashSet<TASK_TYPE>();
        private Thread qmt;
        private volatile bool closing;
        private int sleepTimeInMinutes = 1;
        private int rescheduleTimeInSeconds;
        private int recordsToFetch = 1;
        private int cleanupSpanInDays;

        private class QueuedTask : ITask
        {
            public PTQModel.tq_task_queue tqTaskObject { get; set; }
        }

        public static PTQManager GetPTQManagerInstance()
        {
            return instance;
        }

        /// <summary>The delay of a queued download task, as the host set it.</summary>
        public int DownloadTaskDelayInSeconds { get; private set; }

        /// <summary>
        /// Takes the host's queue settings and starts the queue manager thread (once). A stop flag other than 0 keeps
        /// the tasks of that type (download, rebill eligibility, instant funding) waiting in the queue.
        /// </summary>
        public void InstantiateTaskQueue(int QMTSleepTimeInMinutes, int taskRescheduleTimeInSeconds, int recs_to_Fetch, int cleanupspanindays,
            int downloadTaskDelayInSeconds, int stopDownloadTask, int stopEligibilityTask, int stopInstantFundingTask)
        {
            lock (sync)
            {
                sleepTimeInMinutes = Math.Max(1, QMTSleepTimeInMinutes);
                rescheduleTimeInSeconds = taskRescheduleTimeInSeconds;
                recordsToFetch = Math.Max(1, recs_to_Fetch);
                cleanupSpanInDays = cleanupspanindays;
                DownloadTaskDelayInSeconds = downloadTaskDelayInSeconds;
                stoppedTypes.Clear();
                if (stopDownloadTask != 0)
                {
                    stoppedTypes.Add(TASK_TYPE.DOWNLOAD);
                }
                if (stopEligibilityTask != 0)
                {
                    stoppedTypes.Add(TASK_TYPE.REBILL_ELIGIBILITY);
                }
                if (stopInstantFundingTask != 0)
                {
                    stoppedTypes.Add(TASK_TYPE.INSTANT_FUNDING);
                }
                if (qmt == null)
                {
                    closing = false;
                    qmt = new Thread(Run) { IsBackground = true, Name = "QMT" };
                    qmt.Start();
                }
            }
        }

        /// <summary>Stops the queue manager thread after the task it is running.</summary>
        public void InitiateClose()
        {
            Thread running;
            lock (sync)
            {
                running = qmt;
                qmt = null;
                closing = true;
            }
            wakeUp.Set();
            if (running != null && running != Thread.CurrentThread)
            {
                running.Join();
            }
        }

        /// <summary>Has the queue manager thread run the due tasks now instead of at the end of its sleep.</summary>
        public void NotifyQMTToWakeUp()
        {
            wakeUp.Set();
        }

        private void Run()
        {
            while (!closing)
            {
                try
                {
                    RunDueTasks();
                    CleanUp();
                }
                catch (Exception e)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error("Task queue: " + e.Message);
                }
                wakeUp.WaitOne(TimeSpan.FromMinutes(sleepTimeInMinutes));
            }
        }

        private static bool IsPaymentsTask(TASK_TYPE taskType)
        {
            return taskType == TASK_TYPE.DOWNLOAD || taskType == TASK_TYPE.REBILL_ELIGIBILITY || taskType == TASK_TYPE.INSTANT_FUNDING;
        }

        /// <summary>
        /// 050's PTQTask, reached by name (BrareTro references this assembly): done when the reader took the downloaded
        /// file or the server had no newer one.
        /// </summary>
        private static bool RunEmvParameterUpdate(ITask task)
        {
            Type type = Type.GetType("BrareTro.EMVParameterDownload.PTQTask, BrareTro", true);
            string status = type.GetMethod("DownloadAndApplyUpdates").Invoke(Activator.CreateInstance(type), new object[] { task }).ToString();
            return status == "UPDATE_SUCCEEDED" || status == "FILE_NOT_MODIFIED";
        }

        private static SAConnection OpenConnection()
        {
            var dal = new TQDataAccessLayer(new DbConnectionData(QBProxy.Instance.DBConnectionString, true));
            var connection = new SAConnection(dal.Connection);
            connection.Open();
            return connection;
        }

        private void RunDueTasks()
        {
            DateTime now = DateTime.UtcNow;
            var due = new List<PTQModel.tq_task_queue>();
            using (SAConnection connection = OpenConnection())
            {
                var command = new SACommand("SELECT task_id, task_type, task_data, task_owner_type, task_owner_value, retry_count, start_date, expiry_date "
                    + "FROM tq_task_queue WHERE start_date <= ? AND expiry_date > ? AND (task_owner_type <> ? OR task_owner_value = ?) ORDER BY start_date", connection);
                command.Parameters.AddWithValue("start_date", now);
                command.Parameters.AddWithValue("expiry_date", now);
                command.Parameters.AddWithValue("task_owner_type", TaskHelper.GetTaskOwnerTypeAsString(TASK_OWNER_TYPE.MACHINE_SPECIFIC));
                command.Parameters.AddWithValue("task_owner_value", AddTask.GetMachineID());
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read() && due.Count < recordsToFetch)
                    {
                        due.Add(PTQModel.tq_task_queue.Read(reader));
                    }
                }
            }
            foreach (PTQModel.tq_task_queue row in due)
            {
                if (closing)
                {
                    return;
                }
                RunTask(row);
            }
        }

        private void RunTask(PTQModel.tq_task_queue row)
        {
            TASK_TYPE taskType;
            Func<ITask, bool> handler;
            lock (sync)
            {
                if (!Enum.TryParse(row.task_type, out taskType) || stoppedTypes.Contains(taskType) || !handlers.TryGetValue(taskType, out handler))
                {
                    return;
                }
            }
            if (IsPaymentsTask(taskType) && !TQAPI.IsPaymentsAuthAvailable)
            {
                return;
            }
            bool done;
            try
            {
                done = handler(new QueuedTask { tqTaskObject = row });
            }
            catch (Exception e)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Task " + row.task_id + " failed: " + e.Message);
                done = false;
            }
            using (SAConnection connection = OpenConnection())
            {
                SACommand command;
                if (done || row.retry_count <= 1)
                {
                    command = new SACommand("DELETE FROM tq_task_queue WHERE task_id = ?", connection);
                }
                else
                {
                    command = new SACommand("UPDATE tq_task_queue SET retry_count = ?, start_date = ? WHERE task_id = ?", connection);
                    command.Parameters.AddWithValue("retry_count", row.retry_count - 1);
                    command.Parameters.AddWithValue("start_date", DateTime.UtcNow.AddSeconds(rescheduleTimeInSeconds));
                }
                command.Parameters.AddWithValue("task_id", row.task_id);
                command.ExecuteNonQuery();
            }
        }

        private void CleanUp()
        {
            using (SAConnection connection = OpenConnection())
            {
                var command = new SACommand("DELETE FROM tq_task_queue WHERE expiry_date < ?", connection);
                command.Parameters.AddWithValue("expiry_date", DateTime.UtcNow.AddDays(-cleanupSpanInDays));
                command.ExecuteNonQuery();
            }
        }
    }
}
