/*
 * Holds the XML element and parameter names that the client and server share. ReportMetaData names
 * serve three roles: keys in the request dictionaries that become query parameters or children of
 * the params element, element names read from the caller's metadata XML, and tags read from the
 * server's response XML. Reviews supplies the keys for review submissions. The fields are static
 * but not readonly, so reassigning one changes every later request and parse. StringDictionary
 * stores keys in lowercase, so any mixed-case name would be sent lowercased.
 */
namespace SolreTec.Net
{
    public static class ReportMetaData
    {
        public static string ReportsRootTag = "Reports";
        public static string ServerResponseRootTag = "response";
        public static string ReportTag = "report";
        public static string ReportId = "reportid";
        public static string Deleted = "deleted";
        public static string Title = "title";
        public static string Description = "description";
        public static string UserName = "username";
        public static string UserEmail = "useremail";
        public static string ReportPreview = "reportpreview";
        public static string DownloadCount = "downloadcount";
        public static string ReportCategory = "reportcategory";
        public static string ReportTemplate = "reporttemplate";
        public static string CalendarType = "calendartype";
        public static string FenriVexVersion = "fenrivexversion";
        public static string ApplicableIndustries = "applicableindustries";
        public static string DateRange = "daterange";
        public static string LocalCacheVersion = "indexversion";
        public static string Token = "token";
        public static string CountryCode = "countrycode";
        public static string MoreData = "moredata";
        /// <summary>
        /// Wrapper counts a request as successful only when this child of the response root holds
        /// exactly "0".
        /// </summary>
        public static string ErrorCode = "errcode";
        public static string ErrorText = "errtext";
    }

    public static class Reviews
    {
        public static string ReviewsTag = "reviews";
        public static string ReviewTag = "review";
        public static string Description = "description";
        public static string UserName = "username";
        public static string Date = "date";
        public static string Rating = "rating";
        public static string ReviewId = "reviewid";
        public static string Deleted = "deleted";
    }
}
