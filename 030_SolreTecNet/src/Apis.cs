namespace SolreTec.Net
{
    /// <summary>
    /// Path segments appended to WebUrl; each is one server command.
    /// </summary>
    public static class Apis
    {
        /// <summary>
        /// Server metadata API
        /// Takes Token, Index Version, Country Code
        /// </summary>
        public const string DoQuery = "metadata";

        /// <summary>
        /// Add new record API
        /// Takes metadata and file data in Base64 encoded format
        /// </summary>
        public const string AddRecord = "report";

        /// <summary>
        /// Add review for a report
        /// </summary>
        public const string AddReview = "review";

        /// <summary>
        /// Download report API
        /// Takes the recordnum
        /// </summary>
        public const string DownloadReport = "reporttemplate";

        /// <summary>
        /// Add a note to the server for admin to look into
        /// </summary>
        public const string ReportAbuse = "feedback";
    }
}
