namespace ScheduledTasks
{
    /// <summary>
    /// Kinds of schedule. The numbers are stored (026 keeps them in schedule_frequency), so they must not change.
    /// </summary>
    public enum ScheduleType
    {
        DailySchedule = 1,
        WeeklySchedule = 2,
        MonthlySchedule = 3
    }
}
