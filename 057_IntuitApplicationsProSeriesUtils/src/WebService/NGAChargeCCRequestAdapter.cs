/*
 * Builds the JSON body for a card charge from an ampersand-separated key=value string. The base
 * class lowercases and parses the string, and this class copies the fields by name, adds a fixed
 * product name and a new GUID, and serialises the result.
 */
using Intuit.Applications.ProSeries.Utils.JSON;
using Intuit.Applications.ProSeries.Utils.WebService.Enums;
using System;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    public class NGAChargeCCRequestAdapter : NGARequestAdapter
    {
        public NGAChargeCCRequestAdapter() { }

        public override string GetJSON(string dataString)
        {
            var parameters = this.ParseOldString(this.PreProcess(dataString));
            // Every key but downloadonly must be present or KeyNotFoundException is thrown;
            // downloadonly defaults to "0". expdate characters 0-1 become the month and characters
            // 2-3 get "20" prefixed for the year, so it needs at least four characters.
            NGAChargeCCRequestJSON requestBody = new NGAChargeCCRequestJSON()
            {
                chargeAmount = parameters["chargeamount"],
                cardNumber = parameters["ccnumber"],
                cardExpirationMonth = parameters["expdate"].Substring(0, 2),
                cardExpirationYear = "20" + parameters["expdate"].Substring(2, 2),
                cardType = NGACreditCardTypeMapper.ToRequestString(parameters["cctype"]),
                key = parameters["key"],
                zipCode = parameters["zipcode"],
                customerNumber = parameters["custnumber"],
                productName = "ProSeries",
                productYear = parameters["productyear"],
                guid = Guid.NewGuid().ToString(),
                downloadOnly = parameters.ContainsKey("downloadonly") ? parameters["downloadonly"] : "0"
            };

            string json = JSONHelper.Serialise(requestBody);

            return json;
        }
    }
}
