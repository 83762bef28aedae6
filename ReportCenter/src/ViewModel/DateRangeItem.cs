using Intuit.QBWindows;

namespace ReportCenter.ViewModel
{
    /// <summary>A report date range (This Month, Last Fiscal Year …) with its bounds as the host writes them.</summary>
    public class DateRangeItem
    {
        public int ID { get; set; }

        public DateUtil.CalendarType CalendarType { get; set; }

        public string DisplayText { get; set; }

        public string DateRangeLow { get; set; }

        public string DateRangeHigh { get; set; }
    }
}
