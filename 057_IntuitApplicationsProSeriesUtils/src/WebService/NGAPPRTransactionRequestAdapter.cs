/*
 * Builds the JSON body for a PPR transaction from an ampersand-separated key=value string. Header
 * fields are copied by name, realmId comes from OlacData, and count decides how many numbered line
 * items are read.
 */
using Intuit.Applications.ProSeries.Utils.JSON;
using Intuit.Applications.ProSeries.UtilsIni;
using System;
using System.Collections.Generic;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public class NGAPPRTransactionRequestAdapter : NGARequestAdapter
    {
        public NGAPPRTransactionRequestAdapter() { }

        public override string GetJSON(string dataString)
        {
            var parameters = this.ParseOldString(this.PreProcess(dataString));
            OlacIniReader.OlacData _olac = new OlacIniReader.OlacData(null);
            // count is sent as the string field and, through Convert.ToInt32, also sets the number
            // of line items, so a non-numeric value throws FormatException.
            NGAPPRTransactionRequestJSON requestBody = new NGAPPRTransactionRequestJSON()
            {
                key = parameters["key"],
                zipCode = parameters["zipcode"],
                count = parameters["count"],
                customerNumber = parameters["custnumber"],
                productName = "ProSeries",
                productYear = parameters["productyear"],
                realmId = _olac.RealmId,
                pprLineItems = this.parsePPRLineItems(parameters, Convert.ToInt32(parameters["count"]))
            };

            string json = JSONHelper.Serialise(requestBody);

            return json;
        }

        /// <summary>
        /// Reads items 1..total from keys suffixed with the index into slots 0..total-1; for count
        /// 2 it uses date1 to returns1, then date2 to returns2. Count 0 gives an empty array, a
        /// negative count makes the allocation throw OverflowException, and a missing numbered key
        /// throws KeyNotFoundException.
        /// </summary>
        private NGAPPRTransactionRequestLineItemJSON[] parsePPRLineItems(Dictionary<string, string> requestParams, int totalPPRLineItems)
        {
            var pprItems = new NGAPPRTransactionRequestLineItemJSON[totalPPRLineItems];

            for (var i = 1; i <= totalPPRLineItems; i++)
            {
                var response = new NGAPPRTransactionRequestLineItemJSON() {
                    date = requestParams["date" + i.ToString()],
                    returnCharge = requestParams["returncharge" + i.ToString()],
                    formSetId = requestParams["formsetid" + i.ToString()],
                    returns = requestParams["returns" + i.ToString()]
                };

                pprItems[i - 1] = response;
            }

            return pprItems;
        }
    }
}
