namespace ScheduledReports.Engine.Entity
{
    /// <summary>
    /// One memorized report of the company, with the memorized report group it is kept in
    /// </summary>
    public class ReportsGroupEntity
    {
        public string GroupName { get; set; }
        public string ReportName { get; set; }
    }
}
