/*
 * Posts a PPR transaction converted to JSON by NGAPPRTransactionRequestAdapter and reports success
 * or a default error string.
 */
using Intuit.Applications.ProSeries.Utils.WebService;
using Intuit.Applications.ProSeries.Utils.WebService.Resources;
using Intuit.Applications.ProSeries.UtilsLog;
using System;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public class NGAPPRTransactionWebRequest : NGAWebRequest
    {
        private static readonly ILogWrapper _Logger = new LogWrapper((typeof(NGAPPRTransactionWebRequest).FullName));
        public NGAPPRTransactionWebRequest() : base()
        {
            this._requestAdapter = new NGAPPRTransactionRequestAdapter();
        }

        /// <summary>
        /// Any failure, including adapter parsing errors and HTTP error statuses, is logged and
        /// mapped to DefaultErrorReturn.
        /// </summary>
        public override string PostData(string url, string body)
        {
            try
            {
                String newbody = _requestAdapter.GetJSON(body);
                string responseBody = base.PostData(url, newbody);

                return ProcessResponse(responseBody);
            }
            catch (Exception ex)
            {
                _Logger.Error(ex);
                return NGAWebRequestResources.DefaultErrorReturn;
            }
        }

        /// <summary>
        /// The body is not inspected: any reply that arrives without an exception from the base
        /// PostData counts as success.
        /// </summary>
        public override string ProcessResponse(string JSONBody)
        {
            return NGAWebRequestResources.SuccessReturn;
        }
    }
}
