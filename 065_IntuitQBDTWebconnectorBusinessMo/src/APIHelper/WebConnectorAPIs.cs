/*
 * Asks a remote status service about the apps configured for one realm and returns the HTTP status
 * code and the response body as a pair. getAppStatus checks the realm id, has getRequestPayload
 * build the JSON body, reads the endpoint and timeout from IDNConfig, then posts through
 * NetworkCommands.SendRequest.
 */
using System;
using System.Net;
using System.Collections.Generic;

using Newtonsoft.Json;
using Intuit.QBDT.Webconnector.Logger;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;


namespace Intuit.QBDT.Webconnector.BusinessModel.Core.APIHelper
{
    public class WebConnectorAPIs
    {
        public static Tuple<HttpStatusCode, string> getAppStatus(string realmId, IDictionary<string, string> authHeaders, IEnumerable<string> appIds = null)
        {
            var statusCode = HttpStatusCode.OK;
            string response = null;

            // A null or empty realm sends no request and returns BadRequest with a null response.
            if (string.IsNullOrEmpty(realmId))
            {
                statusCode = HttpStatusCode.BadRequest;
            }
            else
            {
                var payload = getRequestPayload(realmId, appIds);
                var requestEndpoint = IDNConfig.GetStatusAPIEndpoint();
                var timeout = IDNConfig.GetWebRequestTimeOut();
                statusCode = NetworkCommands.SendRequest(requestEndpoint, payload, "POST", "application/json", timeout, out response,
                                                          authHeaders, "");
            }
            return new Tuple<HttpStatusCode, string>(statusCode, response);
        }

        static string getRequestPayload(string realmId, IEnumerable<string> appIdList)
        {
            string payload = null;

            if(string.IsNullOrEmpty(realmId))
            {
                return payload;
            }
            
            string appIdString = null;
            try
            {
                // Newtonsoft writes a null appIdList as the JSON literal null, so AppId becomes
                // null.
                appIdString = JsonConvert.SerializeObject(appIdList);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to serialize appIdList object to appIdstring", ex);
            }

            // Doubled braces are literal braces in string.Format, so realm "42" with ["a"] gives
            // {"RealmId":"42","AppId":["a"]}.
            payload = string.Format("{{\"RealmId\":\"{0}\",\"AppId\":{1}}}", realmId, appIdString);
            return payload;
        }
    }

}
