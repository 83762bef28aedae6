/*
 * Supplies the headers for requests sent through the API gateway. These are a form-encoded content
 * type plus the header named by the configured client, whose value carries the filled-in API key.
 */
using System.Collections.Specialized;
using CLSCLientLibrary;

namespace CLSClientLibrary
{
    internal class APIGatewayWebRequest: CLSWebRequest
    {
        public APIGatewayWebRequest(Configuration configuration) : base(configuration){ }

        protected override NameValueCollection GetHeaders()
        {
            var headers = new NameValueCollection();

            headers.Add("Content-Type", "application/x-www-form-urlencoded");

            var reqHeader = m_configuration.Client.RequestHeader;
            var reqHeaderValue = m_configuration.Client.RequestHeaderValue;
            
            // Throws before any header is returned when the value is empty, which includes the
            // case of a client with no API key.
            if (string.IsNullOrEmpty(m_configuration.Client.RequestHeaderValue))
            {
                throw new InvalidHeaderValueException(reqHeader, string.Format("Invalid header value. Header name:{0}", reqHeader));
            }

            headers.Add(reqHeader, reqHeaderValue);

            return headers;
        }
    }
}
