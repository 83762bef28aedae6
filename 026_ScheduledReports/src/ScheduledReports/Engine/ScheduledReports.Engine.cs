namespace ScheduledReports.Engine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ScheduledReports.Engine.Webmail;
    using System.Collections.ObjectModel;
    
    using ManagedCommon.Utils.Tracing;
    using SRModel;

    /// <summary>
    /// Adapter that sends scheduler tracing to the application's TraceMessage log at the same
    /// level.
    /// </summary>
    public class ScheduledReportsQBTrace : ScheduledTasks.IScheduledTaskTrace
    {
        void ScheduledTasks.IScheduledTaskTrace.Info(string message)
        {
            TraceMessage.Info(message);
        }

        void ScheduledTasks.IScheduledTaskTrace.Error(string message)
        {
            TraceMessage.Error(message);
        }

        void ScheduledTasks.IScheduledTaskTrace.Debug(string message)
        {
            TraceMessage.Debug(message);
        }

        void ScheduledTasks.IScheduledTaskTrace.Warning(string message)
        {
            TraceMessage.Warning(message);
        }
    }

    /// <summary>
    /// call class to store details
    /// </summary>
    public class ReportsExecutionEntity
    {
        /// <summary>
        /// Values are stored as their ordinal in last_status_code, so order must not change.
        /// </summary>
        public enum StatusCode 
        { 
            NotStarted, 
            PdfGenerationAttempted, 
            EmailSendAttempted, 
            Completed 
        }

        /// <summary>
        /// Values are stored as their ordinal in last_error_code; append new members only, never
        /// insert or reorder.
        /// </summary>
        public enum ErrorCode 
        { 
            /// <summary>
            /// general success status
            /// </summary>
            Success, 

            /// <summary>
            /// report gen error happened
            /// </summary>
            ReportGenError,

            /// <summary>
            /// email sending or connection failure happened
            /// </summary>
            EmailSendError, 

            /// <summary>
            /// PDF encrytpion library gave unknown error
            /// </summary>
            PdfUnknownError, 

            OpenMemorizedReportFailed, 

            PdfEncryptionFailed, 

            PdfGenerationFailed, 

            UnknownEmailSendError, 

            // detail the email send errors

            GenericEmailError,

            AttachmentOpenFailure,

            AttachmentSizeExceeded,

            AuthenticationFailed,

            BadInternetOrCredentials,

            BadInternetOrRecepients,

            EmptyAddress,

            EmptyPassword,

            AttachmentNotFound,

            InvalidAddress,

            NetworkUnreachable,

            TooManyFiles,

            OIILoginNeeded,

            WebmailAuthNeeded,

            GenericSecuredWebmailError,

            CertUnknownError,

            OutlookCaptchaNeeded
        }
        
        /// <summary>
        /// id corresponding to the primary key
        /// </summary>
        public int Id { get; set; }
        public StatusCode Status { get; set; }
        public ErrorCode Error { get; set; }
        public string MemorizedReportName { get; set; }
        public DateTime? LastAttemptedTime { get; set; }

        public ReportsExecutionEntity()
        {
            // -1 marks a report entry with no database row yet; Serialize then leaves the key
            // unset so a new row is made.
            Id = -1;
            Status = StatusCode.NotStarted;
            Error = ErrorCode.Success;
            // Empty rather than null, so report_name is written as an empty string for new
            // entries.
            MemorizedReportName = string.Empty;
        }
    }

    public class ScheduledTaskLoginDetails
    {
        /// <summary>
        /// Empty defaults let callers read the credentials without null checks.
        /// </summary>
        public ScheduledTaskLoginDetails()
        {
            Username = string.Empty;
            Password = string.Empty;
            IsLoginSetupCancelled = false;
        }

        public string Username { get; set; }
        public string Password { get; set; }
        public bool IsLoginSetupCancelled { get; set; }
    }

    public class SybaseEntityHelper
    {
        public bool Serialize(ScheduledTasks.Schedule schedule, ref abmc_scheduled_report_schedule SybaseSchedule)
        {
            try
            {
                // Reset first so that a failure inside GetScheduleType leaves no stale type on a
                // reused entity.
                SybaseSchedule.schedule_frequency = 0;

                // get schedule type and set various properties accordingly in task table
                SybaseSchedule.schedule_frequency = (short)schedule.GetScheduleType();
                SybaseSchedule.schedule_is_active_bool = schedule.IsActive;
                SybaseSchedule.last_attempted_datetime = schedule.LastAttemptActual;
                SybaseSchedule.schedule_last_attempt_status = (short)schedule.LastScheduleSuccess;
                SybaseSchedule.schedule_name = schedule.Name;
                SybaseSchedule.start_datetime = schedule.StartDateTime;
                // The cast wraps silently for counts outside the short range.
                SybaseSchedule.retry_count = (short)schedule.RetryCount;
                SybaseSchedule.email_notify_before_send_required_bool = schedule.ShowReminder;

                // get MonthlySchedule as per the type
                if (schedule is ScheduledTasks.MonthlySchedule)
                {
                    // Month and week intervals use the same column, told apart by
                    // schedule_frequency.
                    SybaseSchedule.schedule_recurrence = (short)(((ScheduledTasks.MonthlySchedule)schedule).MonthRecurrence);
                }
                else if (schedule is ScheduledTasks.WeeklySchedule)
                {
                    SybaseSchedule.schedule_recurrence = (short)(((ScheduledTasks.WeeklySchedule)schedule).WeekRecurrence);
                }
                else
                {
                    // need to have atleast one - so assigning this
                    SybaseSchedule.schedule_recurrence = 1;
                }

                // to add each task individually, regardless the type of task - However, ideally we should not have more than one task to be in a single scheduled task
                foreach (ScheduledTasks.ScheduleTask task in schedule.Tasks)
                {
                    // get task properties - if it is a ScheduledReportTask
                    if (task is ScheduleReportTask)
                    {
                        ScheduleReportTask reportTask = ((ScheduleReportTask)task);
                        // With several report tasks, the last one's e-mail fields overwrite the
                        // earlier ones, since the schedule row has one set.
                        SybaseSchedule.email_password = reportTask.PdfPassword;
                        SybaseSchedule.email_subject = reportTask.EmailSubject;
                        SybaseSchedule.email_body = reportTask.EmailBody;
                        // Join throws on a null recipient list, which ends up in the catch and
                        // returns false.
                        SybaseSchedule.email_ids = String.Join(";", reportTask.EmailRecipients);

                        // now for each report entity in a task, get int the abmc_scheduled_report_task table
                        foreach (ReportsExecutionEntity reportExecEntity in reportTask.ReportTasks)
                        {
                            abmc_scheduled_report_task taskEntity = new SRModel.abmc_scheduled_report_task();

                            // only if it is valid, assign existing id to the task table
                            if (reportExecEntity.Id != -1)
                            {
                                taskEntity.scheduled_report_task_id = reportExecEntity.Id;
                                // assign time only if id is valid, which means this is not a new run/report task
                                if (reportExecEntity.LastAttemptedTime.HasValue)
                                {
                                    taskEntity.last_attempted_time = reportExecEntity.LastAttemptedTime;
                                }
                            }

                            // Status and error are written as enum ordinals; see the enum ordering
                            // rule.
                            taskEntity.last_status_code = (short)reportExecEntity.Status;
                            taskEntity.last_error_code = (short)reportExecEntity.Error;

                            taskEntity.report_name = reportExecEntity.MemorizedReportName;

                            // add this current task to db and proceed with next one
                            SybaseSchedule.abmc_scheduled_report_task.Add(taskEntity);
                        }
                    }
                    else
                    {
                        // unknown task assigned - error
                        TraceMessage.Error("SR: Unknown Task came for serialization. Task details - " + schedule.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Swallows the exception; on false, the schedule entity may already be partly
                // updated.
                TraceMessage.Error("Failed at SybaseEntityHelper::Serialize" + ex.Message);
                return false;
            }


            // if everything went well
            return true;
        }

        public bool DeSerialize(abmc_scheduled_report_schedule SybaseSchedule, ref ScheduledTasks.Schedule schedule)
        {
            try
            {
                // there is no default constructor - so use this
                if (schedule == null)
                {
                    // The type numbers must match the schedule type enum that Serialize casts from
                    // GetScheduleType.
                    if (SybaseSchedule.schedule_frequency == 1) // as per C# enum
                        schedule = new ScheduledTasks.DailySchedule();
                    else if (SybaseSchedule.schedule_frequency == 2) // as per C# enum
                        schedule = new ScheduledTasks.WeeklySchedule() { WeekRecurrence = (int)SybaseSchedule.schedule_recurrence };
                    else
                        schedule = new ScheduledTasks.MonthlySchedule() { MonthRecurrence = (int)SybaseSchedule.schedule_recurrence };
                }

                schedule.ID = SybaseSchedule.schedule_id;
                schedule.IsActive = SybaseSchedule.schedule_is_active_bool;
                // The cast is a no-op on a DateTime?; the value is copied as stored.
                schedule.LastAttemptActual = (DateTime?)SybaseSchedule.last_attempted_datetime;
                schedule.LastScheduleSuccess = (ScheduledTasks.Schedule.LastStatus)SybaseSchedule.schedule_last_attempt_status;
                schedule.Name = SybaseSchedule.schedule_name;
                schedule.StartDateTime = SybaseSchedule.start_datetime;
                schedule.RetryCount = (int)SybaseSchedule.retry_count;
                schedule.ShowReminder = SybaseSchedule.email_notify_before_send_required_bool;
                // Replaces any tasks already on a schedule passed in, so one ScheduleReportTask is
                // always rebuilt from the row.
                schedule.Tasks = new List<ScheduledTasks.ScheduleTask>();


                ScheduleReportTask task = new ScheduleReportTask();
                task.schedule = schedule;

                if (SybaseSchedule.email_ids != null) // sometimes may be a null DB value
                {
                    // An empty stored string becomes a list holding one empty string, not an empty
                    // list.
                    task.EmailRecipients = SybaseSchedule.email_ids.Split(';').ToList<String>();
                }
                task.EmailBody = SybaseSchedule.email_body;
                task.EmailSubject = SybaseSchedule.email_subject;
                task.PdfPassword = SybaseSchedule.email_password;

                // ToList takes a snapshot, so the loop does not enumerate a live related
                // collection while it reads it.
                foreach (abmc_scheduled_report_task entity in SybaseSchedule.abmc_scheduled_report_task.ToList<SRModel.abmc_scheduled_report_task>())
                {
                    ReportsExecutionEntity execEntity = new ReportsExecutionEntity();
                    // Rows without a valid task id are logged and left out.
                    if(entity.scheduled_report_task_id < 0)
                    {
                        TraceMessage.Error("SR: A report entity without a valid id is found. Skipping it");
                        continue;
                    }

                    execEntity.Id = entity.scheduled_report_task_id;
                    execEntity.MemorizedReportName = entity.report_name;
                    // Casts do not validate, so an unknown stored code becomes an undefined enum
                    // value rather than throwing.
                    execEntity.Status = (ReportsExecutionEntity.StatusCode)entity.last_status_code;
                    execEntity.Error = (ReportsExecutionEntity.ErrorCode)entity.last_error_code;

                    if (entity.last_attempted_time.HasValue)
                    {
                        execEntity.LastAttemptedTime = entity.last_attempted_time;
                    }
                    task.ReportTasks.Add(execEntity);
                }

                schedule.Tasks.Add(task);
            }
            catch (Exception ex)
            {
                // if something wrong with deserialization - just get no schedule
                TraceMessage.Error("Failed at SybaseEntityHelper::Serialize" + ex.Message);
                // On any failure the caller gets a null schedule, even one it passed in, along
                // with false.
                schedule = null;
                return false;
            }

            // if everything goes well
            return true;
        }

  }


    /// <summary>
    /// Model object for the memorized reports list
    /// </summary>
    public class MemorizedReportsModel
    {
        #region Members

        /// <summary>
        /// memorized reports repository. Singleton 
        /// </summary>
        public static MemorizedReportsModel _memReportsRepository;

        /// <summary>
        /// keep list of memorized reports - it is supposed to be always in synch in gurantee in view and model
        /// </summary>
        public static ObservableCollection<Entity.ReportsGroupEntity> MemReportsNames = new ObservableCollection<Entity.ReportsGroupEntity>();

        /// <summary>
        /// Static, so every MemorizedReportsModel shares one selected task.
        /// </summary>
        public static ScheduleReportTask _memReportsTask = new ScheduleReportTask();

        /// <summary>
        /// the report task that is selected, and being added/edited
        /// </summary>
        public ScheduleReportTask memReportsTask
        {
            get { return _memReportsTask; }
            set { _memReportsTask = value; }
        }

        /// <summary>
        /// list bindable on the view
        /// </summary>
        public ObservableCollection<Entity.ReportsGroupEntity> memReportNames
        {
            get 
            {
                // Every read of this property reloads the list from Model, and throws if Instance
                // has not been read first, since _memReportsRepository is still null.
                _memReportsRepository.InitializeRepository();
                return MemReportsNames;
            }
            // Replaces the static list for all users of the model, not just this instance.
            set { MemReportsNames = value; }
        }

        #endregion

        /// <summary>
        /// Singleton constructor
        /// </summary>
        public static MemorizedReportsModel Instance
        {
            get
            {
                // Not locked, so two threads on first access can each create and initialize an
                // instance.
                if (_memReportsRepository == null)
                {
                    _memReportsRepository = new MemorizedReportsModel();
                    _memReportsRepository.InitializeRepository();
                }
                return _memReportsRepository;
            }
        }

        /// <summary>
        /// Initialize our Data.
        /// Note: This method gets call everytime this user control is loaded
        /// </summary>
        internal void InitializeRepository()
        {
            // Cleared and refilled in place rather than replaced, so bound views keep the same
            // collection and see the change notifications.
            MemReportsNames.Clear();
            foreach (var report in Model.MemorizedReportsDetails)
            {
                MemReportsNames.Add(report);
            }
        }

      
        /// <summary>
        /// Clean out all data
        /// </summary>
        public void DisposeAllData()
        {

        }
    }
}
