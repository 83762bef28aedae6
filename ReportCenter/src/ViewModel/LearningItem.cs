namespace ReportCenter.ViewModel
{
    /// <summary>A help topic shown beside the reports: its help id (HapId) and the host command that opens it.</summary>
    public class LearningItem
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string GroupTitle { get; set; }

        public string HapId { get; set; }

        public string QBCommand { get; set; }
    }
}
