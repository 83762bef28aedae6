/*
 * Element names that Schedule.Serialize writes, and Deserialize reads back, as children of a
 * Schedule element; renaming one means stored schedules that use the old name no longer
 * deserialize.
 */
namespace ScheduledTasks
{
    /// <summary>
    /// Names of the elements a schedule is stored under (Schedule.Serialize/Deserialize)
    /// </summary>
    public static class SchedulerDBNameString
    {
        public const string SCHEDULE = "Schedule";
        public const string SCHEDULE_ID = "ID";
        public const string SCHEDULE_NAME = "Name";
        public const string SCHEDULE_IS_ACTIVE = "IsActive";
        public const string SCHEDULE_START_DATETIME = "StartDateTime";
        public const string SCHEDULE_LAST_ATTEMPT = "LastAttemptActual";
        public const string SCHEDULE_LAST_STATUS = "LastStatus";
        public const string SCHEDULE_RETRY_COUNT = "RetryCount";
        public const string SCHEDULE_SHOW_REMINDER = "ShowReminder";
        /// <summary>
        /// WeeklySchedule writes this element after the base elements and reads it back only when
        /// it is present.
        /// </summary>
        public const string SCHEDULE_RECURRENCE_VALUE = "RecurrenceValue";
    }
}
