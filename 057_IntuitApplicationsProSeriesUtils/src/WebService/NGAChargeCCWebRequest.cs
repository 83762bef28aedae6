/*
 * Sends a card charge and turns the outcome into a resource string for the caller. PostData
 * converts the key=value body to JSON with NGAChargeCCRequestAdapter, posts it through the base
 * class and passes the reply to ProcessResponse. A WebException, raised for HTTP error statuses,
 * goes to ProcessError, which picks a message by status code. Any other exception is logged and
 * yields an empty string.
 */
using Intuit.Applications.ProSeries.Utils.JSON;
using Intuit.Applications.ProSeries.UtilsLog;
using System;
using System.Net;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public class NGAChargeCCWebRequest : NGAWebRequest
    {
        private static readonly ILogWrapper _Logger = new LogWrapper((typeof(NGAChargeCCWebRequest).FullName));
        /// <summary>
        /// Number of years back still accepted; ProcessError compares the tax year against the
        /// current year minus this.
        /// </summary>
        private int _supportedTaxYears = 5;

        public NGAChargeCCWebRequest() : base()
        {
            this._requestAdapter = new NGAChargeCCRequestAdapter();
        }

        public override string PostData(string url, string body)
        {
            try
            {
                string responseBody = base.PostData(url, _requestAdapter.GetJSON(body));

                return ProcessResponse(responseBody);
            }
            catch (WebException webEx)
            {
                return ProcessError(webEx);
            }
            catch (Exception ex)
            {
                _Logger.Error(ex);
                return "";
            }
        }

        /// <summary>
        /// Only the exact status TRANSMITTED counts as success; any other value is logged together
        /// with the message and mapped to the default error.
        /// </summary>
        public override string ProcessResponse(string JSONBody)
        {
            var response = JSONHelper.Deserialise<NGAChargeCCResponseJSON>(JSONBody);

            if (response.transactionStatus == "TRANSMITTED")
            {
                return WebService.Resources.NGAWebRequestResources.SuccessReturn;
            }
            else
            {
                _Logger.Error("NGA returned" + response.transactionStatus + "\nTransactionMessage" + response.transactionMessage);
                return WebService.Resources.NGAWebRequestResources.DefaultErrorReturn;
            }            
        }

        public string ProcessError(WebException ex)
        {
            try
            {
                // When there is no HTTP response, for example on a timeout, the cast yields null
                // and the next line throws, so the catch returns the default error.
                HttpWebResponse errorResponse = (HttpWebResponse)ex.Response;
                string responseBody = GetHttpResponseBody(errorResponse);

                // payment declined
                if (errorResponse.StatusCode == HttpStatusCode.PaymentRequired)
                {
                    var response = JSONHelper.Deserialise<NGAChargeCCResponseJSON>(responseBody);

                    return CreateUserErrorString(response.transactionMessage);
                }

                // Most likely hit due to expired tax year
                else if (errorResponse.StatusCode == HttpStatusCode.Forbidden)
                {
                    // 1. Will hit if the user use year X ProSeries to e-file year X-5 or older
                    // 2. May hit if year X+N ProSeries HAS BEEN shipped and used to e-file year X. The user must turn off year X to activate year X+N file for e-filing year X. 
                    if (Int32.Parse(new UtilsIni.INIAdapter().TaxYearLong) < (DateTime.Now.Year - _supportedTaxYears))
                    {
                        return WebService.Resources.NGAWebRequestResources.UnsupportedYearError;
                    }

                    // Some other authentication/authorization error
                    _Logger.Error("Got a 403\n" + responseBody);
                    return WebService.Resources.NGAWebRequestResources.DefaultErrorReturn;
                }

                // NGA server hiccup
                else if (errorResponse.StatusCode == HttpStatusCode.InternalServerError)
                {
                    return WebService.Resources.NGAWebRequestResources.ServerErrorMessageHeader;
                }

                // Other weird error
                else
                {
                    return WebService.Resources.NGAWebRequestResources.DefaultErrorReturn;
                }
            }
            catch (Exception ex2)
            {
                _Logger.Error(ex2);

                return WebService.Resources.NGAWebRequestResources.DefaultErrorReturn;
            }
        }

        private string CreateUserErrorString(string transactionMessage)
        {
            // Messages longer than 400 characters are dropped and only the header is returned;
            // shorter ones follow the header and the additional-info text.
            if (transactionMessage.Length > 400)
            {
                return WebService.Resources.NGAWebRequestResources.UserErrorMessageHeader;
            }
            else
            {
                return WebService.Resources.NGAWebRequestResources.UserErrorMessageHeader +
                    WebService.Resources.NGAWebRequestResources.UserErrorMessageAdditionalInfo +
                    transactionMessage;
            }
        }
    }
}
