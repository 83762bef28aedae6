using System;

namespace ReportCenter.ViewModel
{
    /// <summary>One report of the Report Center, as the host describes it.</summary>
    public class ReportItem
    {
        public string StdRptID { get; set; }

        public string MemRptID { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string GroupTitle { get; set; }

        public string SubGroupTitle { get; set; }

        public string HelpID { get; set; }

        public Uri ThumbnailUri { get; set; }

        public int Priority { get; set; }

        public bool IsFavorite { get; set; }

        /// <summary>When the report was last opened (UTC); MinValue when never.</summary>
        public DateTime LastViewed { get; set; }

        public bool IsSuggested { get; set; }

        public DateRangeItem DefaultDateRangeItem { get; set; }

        /// <summary>A standard report: one that is not a memorized copy.</summary>
        public bool IsStdRpt => string.IsNullOrEmpty(MemRptID);

        /// <summary>A report of the company's industry list.</summary>
        public bool IsIndustry { get; set; }
    }
}
