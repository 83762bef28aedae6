namespace ReportCenter.Utils
{
    /// <summary>The date ranges the reports offer (kept by the host through the bridge).</summary>
    public class DateRangesMgr
    {
    }
}
