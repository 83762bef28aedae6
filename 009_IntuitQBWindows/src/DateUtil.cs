namespace Intuit.QBWindows
{
    /// <summary>Date helpers shared with the report screens.</summary>
    public static class DateUtil
    {
        /// <summary>The year a date range is counted in.</summary>
        public enum CalendarType
        {
            Fiscal,
            Tax,
            CalendarYear
        }
    }
}
