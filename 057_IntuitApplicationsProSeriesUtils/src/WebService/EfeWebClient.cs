/*
 * Posts data to web services and fetches a value from a key service, turning failures of the key
 * request into an empty string. PostData sends a UTF-8 body with WebClient and returns the UTF-8
 * decoded reply, letting exceptions through. GetEncryptedIPAddress first calls GetAuthGenKeyURL,
 * which reads the service URL from the current-year INI and builds the form body. It then posts
 * that body with a timeout from GetAuthKeyGenTimeOut. The timeout is read from the INI once and
 * kept in a static field shared by every instance.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using Intuit.Applications.ProSeries.Utils.WebService.Enums;
using Intuit.Applications.ProSeries.Utils.WebService.Interfaces;
using Intuit.Applications.ProSeries.Utils.WebService.Resources;
using Intuit.Applications.ProSeries.Utils.SystemInfo;
using Intuit.Applications.ProSeries.UtilsIni;
using Intuit.Applications.ProSeries.Utils.Ini.Interfaces;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public class EfeWebClient : IEfeWebClient
    {
        /// <summary>
        /// Null until the first GetAuthKeyGenTimeOut call; after that the INI is not read again for
        /// the life of the process.
        /// </summary>
        private static int? _AuthKeyGentTimeOut = null;

        /// <summary>
        /// WebClient.UploadData without a method argument sends POST; network and HTTP errors
        /// propagate to the caller as exceptions.
        /// </summary>
        public string PostData(string efeUrl, string body)
        {
            using (WebClient client = new WebClient())
            {
                var responseInBytes = client.UploadData(efeUrl, Encoding.UTF8.GetBytes(body));
                var response = Encoding.UTF8.GetString(responseInBytes);
                return response;
            }
        }

        public string GetEncryptedIPAddress(string taxGuid, string ten99Indicator, ReturnOpenType openType)
        {
            string headerData;
            // GetAuthGenKeyURL runs outside the try, so an INI or device-id failure there
            // propagates instead of yielding an empty string.
            var url = GetAuthGenKeyURL(taxGuid, ten99Indicator, openType, out headerData);

            try
            {
                WebRequest req = WebRequest.Create(url);
                // WebRequest.Timeout is in milliseconds; a non-numeric INI value makes
                // Convert.ToInt32 throw, which the catch below turns into an empty result.
                req.Timeout = GetAuthKeyGenTimeOut();
                req.ContentType = "application/x-www-form-urlencoded";
                req.Method = "POST";

                using (var stream = req.GetRequestStream())
                {
                    byte[] data = Encoding.UTF8.GetBytes(headerData);
                    stream.Write(data, 0, data.Length);
                }

                using (var resp = req.GetResponse())
                {
                    // Error statuses already throw from GetResponse, so this check handles the
                    // remaining non-200 replies such as 204.
                    if (((HttpWebResponse)resp).StatusCode != HttpStatusCode.OK)
                    {
                        return string.Empty;
                    }

                    using (var resultingStream = resp.GetResponseStream())
                    {
                        using (var outputStream = new StreamReader(resultingStream))
                        {
                            return outputStream.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public int GetAuthKeyGenTimeOut()
        {
            if (_AuthKeyGentTimeOut == null)
            {
                IWinINI iniReader = new WinINI();
                var ewsAuthKeyGenTimeOut = iniReader.GetString("OnLine", WebServiceResources.AuthKeyGenSvcTimeOutEntryKey, WebServiceResources.AuthKeyGenSvcTimeOut, 255, INI.CurrentYearINI);
                _AuthKeyGentTimeOut = Convert.ToInt32(ewsAuthKeyGenTimeOut);
            }

            return _AuthKeyGentTimeOut.Value;
        }

        /// <summary>
        /// Reads the auth key service URL and builds the request's form data
        /// </summary>
        /// <param name="taxGuid"></param>
        /// <param name="ten99Indicator"></param>
        /// <param name="openType"></param>
        /// <param name="headerData"></param>
        /// <returns></returns>
        string GetAuthGenKeyURL(string taxGuid, string ten99Indicator, ReturnOpenType openType, out string headerData)
        {
            IWinINI iniReader = new WinINI();
            var ewsAuthKeyGenIP = iniReader.GetString("OnLine", WebServiceResources.AuthKeyGenSvcIniEntryKey, WebServiceResources.AuthKeyGenSvcPrdURL, 255, INI.CurrentYearINI);

            // With a blank ten99Indicator the tnnd field is left out; for example, taxGuid g,
            // device id d and friendly type t give rid=g&did=d&rt=t.
            if (string.IsNullOrWhiteSpace(ten99Indicator))
            {
                headerData = string.Format("rid={0}&did={1}&rt={2}", taxGuid, new SystemInfoHelper().GetDeviceID(), openType.ToFriendlyString());
            }
            else
            {
                headerData = string.Format("rid={0}&did={1}&rt={2}&tnnd={3}", taxGuid, new SystemInfoHelper().GetDeviceID(), openType.ToFriendlyString(), ten99Indicator);
            }

            return ewsAuthKeyGenIP;
        }
    }
}
