using System;
using System.Collections.Generic;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using ScheduledReports.Engine.DataAccess;
using ScheduledTasks;

namespace ScheduledReports.Engine
{
    /// <summary>
    /// Entry of the scheduled reports for the host: connects to the open company's schedules and runs those that are due
    /// </summary>
    public class ScheduledReportsMgr
    {
        private static ScheduledReportsMgr instance;

        public static ScheduledReportsMgr Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ScheduledReportsMgr();
                }
                return instance;
            }
        }

        /// <summary>
        /// Connects to the company database the host has open; called before every use, does the work once per company
        /// </summary>
        public bool Initialize()
        {
            if (Model.Instance.DataAccess != null)
            {
                return true;
            }
            ScheduledTaskTrace.Trace = new ScheduledReportsQBTrace();
            try
            {
                DbConnectionData connData = new DbConnectionData(new ProxyToQb().GetDbConnectionString() ?? string.Empty, true);
                SRDataAccessLayer dataAccess = new SRDataAccessLayer(connData);
                if (dataAccess.Connection == null)
                {
                    TraceMessage.Error("SR: The company database connection is not valid.");
                    return false;
                }
                Model.Instance.DataAccess = dataAccess;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("SR: Initialize failed. " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the tasks of every due schedule and stores the outcome: success clears the retries, failure counts one more.
        /// Returns false when the schedules cannot be read or an outcome cannot be stored.
        /// </summary>
        public bool RunSchedules()
        {
            List<Schedule> schedules = Model.Instance.GetAllSchedules();
            if (schedules == null)
            {
                return false;
            }
            bool stored = true;
            foreach (Schedule schedule in schedules)
            {
                // A failed schedule whose retries are spent waits for its next occurrence (as GetNextRetry tells),
                // where its retries start anew.
                if (schedule.LastScheduleSuccess == Schedule.LastStatus.Failure && schedule.RetryCount >= schedule.GetMaxRetries()
                    && schedule.LastAttemptActual < schedule.GetCurrentScheduledTime() && schedule.GetCurrentTime() >= schedule.GetCurrentScheduledTime())
                {
                    schedule.RetryCount = 0;
                }
                if (!schedule.IsDue())
                {
                    continue;
                }
                TraceMessage.Info("SR: Running schedule " + schedule.ID + " (" + schedule.GetDescription() + ")");
                bool success = true;
                foreach (ScheduleTask task in schedule.Tasks)
                {
                    success &= task.Execute() && task.IsSuccess();
                }
                schedule.LastAttemptActual = schedule.GetCurrentTime();
                schedule.LastScheduleSuccess = success ? Schedule.LastStatus.Success : Schedule.LastStatus.Failure;
                schedule.RetryCount = success ? 0 : schedule.RetryCount + 1;
                stored &= Model.Instance.SaveSchedule(schedule);
            }
            return stored;
        }

        /// <summary>
        /// After the host upgraded the company file: the stored schedules must still be readable
        /// </summary>
        public bool ScheduledReportsCompanyFileUpgrade(int oldVersion)
        {
            TraceMessage.Info("SR: Company file upgraded from version " + oldVersion);
            return Initialize() && Model.Instance.GetAllSchedules() != null;
        }

        /// <summary>
        /// The host closes the company: forget its database
        /// </summary>
        public void UnInitialize()
        {
            Model.Instance.DataAccess = null;
        }
    }
}
