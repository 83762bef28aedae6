/*
 * Holds an HTTP status code and response body text, both set by the constructor and read-only
 * outside the class.
 */
using System.Net;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public class WebResult
    {
        public HttpStatusCode StatusCode { get; private set; }
        public string Body { get; private set; }

        public WebResult(HttpStatusCode statusCode, string body)
        {
            StatusCode = statusCode;
            Body = body;
        }
    }
}
