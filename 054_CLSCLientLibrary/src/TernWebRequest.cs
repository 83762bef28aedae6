/*
 * Request variant that sends only a form-encoded content type, with no client-specific or API key
 * header.
 */
using System.Collections.Specialized;
using CLSCLientLibrary;

namespace CLSClientLibrary
{
    class TernWebRequest: CLSWebRequest
    {

        public TernWebRequest(Configuration configuration):base(configuration){}


        protected override NameValueCollection GetHeaders()
        {
            return new NameValueCollection{{"Content-Type", "application/x-www-form-urlencoded"}}; 
        }

    }
}
