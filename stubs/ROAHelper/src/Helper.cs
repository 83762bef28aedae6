// Stand-in for ROAHelper's small helpers that the sign-in window uses: the empty-string test and the query of a URL.
using System;
using System.Collections.Specialized;
using System.Web;

namespace ROAHelper
{
    public static class Helper
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    public static class HttpUtilities
    {
        /// <summary>The URL's query parameters, decoded.</summary>
        public static NameValueCollection ParseQueryString(Uri uri)
        {
            return HttpUtility.ParseQueryString(uri.Query);
        }
    }
}
