/*
 * Calls the password-reset SOAP service through the .NET SoapHttpClientProtocol client. The
 * constructor takes the endpoint from the application settings. Each of the two methods sends its
 * string arguments as one wrapped, literal SOAP request, then splits the reply array into the int
 * result and the out password.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace TSAF.PABPPasswordReset
{
    /// <summary>
    /// Web-reference proxy of the PABP password-reset SOAP service. The service address is the
    /// TSAF_PABPPasswordReset_PABPPassword setting (see Properties/Settings.cs).
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "PABPPasswordSoap", Namespace = "http://tempuri.org/")]
    public partial class PABPPassword : SoapHttpClientProtocol
    {
        public PABPPassword()
        {
            // The URL is read once, when the proxy is built; setting Url later on an instance
            // changes only that proxy.
            this.Url = global::TSAF.Properties.Settings.Default.TSAF_PABPPasswordReset_PABPPassword;
        }

        [SoapDocumentMethod("http://tempuri.org/RemotelyDecryptPasswordFromChallengeResponseServer", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int RemotelyDecryptPasswordFromChallengeResponseServer(string hashedResponse, string hashedChallengeText, string encryptedKey, out string password)
        {
            // Invoke returns the response's return value first and then its out values, so
            // results[0] is the int result and results[1] the password; either cast throws if the
            // reply holds another type.
            object[] results = this.Invoke("RemotelyDecryptPasswordFromChallengeResponseServer", new object[] { hashedResponse, hashedChallengeText, encryptedKey });
            password = (string)results[1];
            return (int)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/RemotelyDecryptPasswordFromChallengeResponseServer2", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int RemotelyDecryptPasswordFromChallengeResponseServer2(string hashedResponse, string hashedChallengeText, string encryptedKey, string serializeXml, out string password)
        {
            // Same request shape as the call above, with serializeXml sent as the fourth element;
            // the reply is split the same way.
            object[] results = this.Invoke("RemotelyDecryptPasswordFromChallengeResponseServer2", new object[] { hashedResponse, hashedChallengeText, encryptedKey, serializeXml });
            password = (string)results[1];
            return (int)results[0];
        }
    }
}
