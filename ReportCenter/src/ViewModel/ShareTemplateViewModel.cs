namespace ReportCenter.ViewModel
{
    /// <summary>The share-template dialog's model: the title and description the user gives the shared report.</summary>
    public class ShareTemplateViewModel
    {
        public static ShareTemplateViewModel Instance { get; } = new ShareTemplateViewModel();

        public string ReportTitle { get; set; }

        public string ReportDescription { get; set; }

        public void GetReportTitleAndDescFromView(ref string title, ref string description)
        {
            title = ReportTitle;
            description = ReportDescription;
        }
    }
}
