using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace CLSCLientLibrary
{
    /// <summary>
    /// Posts one form-encoded record to the client's gateway URL with the headers the subclass
    /// gives, and turns the reply into a CLSResponse.
    /// </summary>
    internal abstract class CLSWebRequest
    {
        protected Configuration m_configuration;

        protected CLSWebRequest(Configuration configuration)
        {
            m_configuration = configuration;
        }

        protected abstract NameValueCollection GetHeaders();

        /// <summary>
        /// A 2xx reply gives Success, an error reply Failure; the reply body is the Payload either
        /// way. A failure without a reply (no connection) is thrown.
        /// </summary>
        public CLSResponse Post(NameValueCollection data)
        {
            CLSResponse response = new CLSResponse();

            using (WebClient client = new WebClient())
            {
                client.Headers.Add(GetHeaders());
                try
                {
                    byte[] reply = client.UploadValues(m_configuration.Client.ApiGatewayUrl, "POST", data);
                    response.CLSStatus = Status.Success;
                    response.Payload = Encoding.UTF8.GetString(reply);
                }
                catch (WebException e) when (e.Response != null)
                {
                    using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
                    {
                        response.Payload = reader.ReadToEnd();
                    }
                }
            }

            return response;
        }
    }
}
