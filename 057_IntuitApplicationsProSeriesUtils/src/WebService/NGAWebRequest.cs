/*
 * Base for the NGA JSON requests: it fixes JSON content type, no keep-alive and a 100-second
 * timeout, and subclasses supply _requestAdapter and override PostData and ProcessResponse.
 */
using Intuit.Applications.ProSeries.Utils.JSON;
using Intuit.Applications.ProSeries.UtilsLog;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public class NGAWebRequest : IntuitWebRequest
    {
        protected NGARequestAdapter _requestAdapter;
        public NGAWebRequest() : base()
        {
            this.KeepAlive = false;
            this.ContentType = "application/json";
            this.Timeout = 100000;
        }

        public override string PostData(string url, string body)
        {
            return base.PostData(url, body);
        }

        /// <summary>
        /// The default passes the body through unchanged.
        /// </summary>
        public virtual string ProcessResponse(string JSONBody)
        {
            return JSONBody;
        }
    }
}
