using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using ManagedConfigEngine;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using WebmailOAuthHelper.Model;

namespace WebmailOAuthHelper.Utils
{
    /// <summary>
    /// 031's helper (connectivity, web error conversion, error messages, CEF start) with the webmail checks.
    /// The switches are config engine (DCE) values of section "WEBMAIL": 1 or true turns one on.
    /// </summary>
    public class Helper : PAuthHelper.Utils.Helper
    {
        private const string DCE_SECTION = "WEBMAIL";

        /// <summary>Help id of the system-browser sign-in article in the host's help URL bundle.</summary>
        private const string HELP_ARTICLE_ID = "WEBMAIL_SYSBROWSER_SIGNIN";

        public static bool ShowIEBrowser()
        {
            return IsSetInDCE("USE_IE_BROWSER");
        }

        public static bool UseSysBrowser()
        {
            return IsSetInDCE("USE_SYS_BROWSER");
        }

        public static bool IsIEBrowserCheckDisabled()
        {
            return IsSetInDCE("DISABLE_IE_BROWSER_CHECK");
        }

        public static bool IsGmailSecuredEnabledByDCE()
        {
            return IsSetInDCE("GMAIL_SECURED");
        }

        public static bool IsOutlookSecuredEnabledByDCE()
        {
            return IsSetInDCE("OUTLOOK_SECURED");
        }

        public static bool IsQBWebmailSecuredEnabledByDCE()
        {
            return IsSetInDCE("QBWEBMAIL_SECURED");
        }

        /// <summary>
        /// True when the user's chosen handler for http links is Internet Explorer.
        /// </summary>
        public static bool IsDefaultBrowserIE()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
            {
                string progId = key?.GetValue("ProgId") as string;
                return progId != null && progId.StartsWith("IE.", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// True when the microsoft-edge: protocol is registered.
        /// </summary>
        public static bool CheckIfEdgeBrowserAvailable()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("microsoft-edge"))
            {
                return key != null;
            }
        }

        /// <summary>
        /// A loopback port no one listens on now, for the system browser's redirect.
        /// </summary>
        public static int GetRandomUnusedPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The signed-in account's e-mail address ("email") from the provider's user-info URL, asked with the
        /// access token; failures become ErrorGettingUserEmailId, or the converted web error.
        /// </summary>
        public static string GetUserEmailID(EmailType emailType, string userInfoURL, string accessToken)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(userInfoURL);
                request.Method = "GET";
                request.Accept = "application/json";
                request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + accessToken);
                request.Timeout = PAuthHelper.Utils.ConstAndStatics.INT_TIMEOUT;
                request.ReadWriteTimeout = PAuthHelper.Utils.ConstAndStatics.INT_READ_WRITE_TIMEOUT;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string emailId = (string)JObject.Parse(reader.ReadToEnd())["email"];
                    if (string.IsNullOrEmpty(emailId))
                    {
                        throw new InvalidDataException(emailType + " user info has no email");
                    }
                    return emailId;
                }
            }
            catch (WebException webEx)
            {
                throw ConvertWebExceptionToAuthorizationException(webEx);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Helper.GetUserEmailID Exception: " + ex.ToString());
                throw new AuthorizationException() { ErrorCode = AuthorizationErrorCode.ErrorGettingUserEmailId };
            }
        }

        /// <summary>
        /// The help article of the system-browser sign-in, from the host's help URL bundle.
        /// </summary>
        public static string GetHelpArticleURL()
        {
            string url = string.Empty;
            QBURLBundleProxy.GetHelpUrl(HELP_ARTICLE_ID, ref url, string.Empty);
            return url;
        }

        private static bool IsSetInDCE(string key)
        {
            string value = ConfigEngine.Instance.GetValue(DCE_SECTION, key);
            return value != null && (value.Trim() == "1" || value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
        }
    }
}
