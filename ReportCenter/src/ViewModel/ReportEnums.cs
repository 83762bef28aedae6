namespace ReportCenter.ViewModel
{
    /// <summary>The panel of reports the center shows.</summary>
    public enum ReportFilter
    {
        ReportsAll,
        QbmResults,
        Recent,
        Suggested,
        Favorites,
        Memorized,
        Samples
    }

    /// <summary>The kind of reports listed: standard, memorized or industry.</summary>
    public enum ReportView
    {
        StdReports,
        MemReports,
        IndReports
    }

    /// <summary>What the user has selected in the center (kept by the host through the bridge).</summary>
    public class SelectionInformation
    {
    }
}
