/*
 * Data contracts for the JSON exchanged by the NGA request classes: the PPR transaction request
 * and its line items, the card charge request and the card charge response. Each DataMember Name
 * fixes the JSON field name independently of the property name, and every field is a string, so
 * amounts, counts and flags travel as text.
 */
using System.Runtime.Serialization;

namespace Intuit.Applications.ProSeries.Utils.WebService
{
    /// <summary>
    /// Filled by NGAPPRTransactionRequestAdapter; count is the same text whose numeric value sized
    /// pprLineItems.
    /// </summary>
    [DataContract]
    public class NGAPPRTransactionRequestJSON
    {
        [DataMember(Name = "customerNumber")]
        public string customerNumber { get; set; }
        [DataMember(Name = "realmId")]
        public string realmId { get; set; }
        [DataMember(Name = "key")]
        public string key { get; set; }
        [DataMember(Name = "zipCode")]
        public string zipCode { get; set; }
        [DataMember(Name = "productName")]
        public string productName { get; set; }
        [DataMember(Name = "productYear")]
        public string productYear { get; set; }
        [DataMember(Name = "count")]
        public string count { get; set; }
        [DataMember(Name = "pprLineItems")]
        public NGAPPRTransactionRequestLineItemJSON[] pprLineItems { get; set; }
    }

    /// <summary>
    /// One entry of pprLineItems, taken from the keys ending in its 1-based index.
    /// </summary>
    [DataContract]
    public class NGAPPRTransactionRequestLineItemJSON
    {
        [DataMember(Name = "date")]
        public string date { get; set; }
        [DataMember(Name = "returnCharge")]
        public string returnCharge { get; set; }
        [DataMember(Name = "returns")]
        public string returns { get; set; }
        [DataMember(Name = "formSetId")]
        public string formSetId { get; set; }
    }

    /// <summary>
    /// Filled by NGAChargeCCRequestAdapter; cardExpirationYear is the four-digit form built from
    /// expdate.
    /// </summary>
    [DataContract]
    public class NGAChargeCCRequestJSON
    {
        [DataMember(Name = "chargeAmount")]
        public string chargeAmount { get; set; }

        [DataMember(Name = "cardNumber")]
        public string cardNumber { get; set; }

        [DataMember(Name = "cardExpirationMonth")]
        public string cardExpirationMonth { get; set; }

        [DataMember(Name = "cardExpirationYear")]
        public string cardExpirationYear { get; set; }

        [DataMember(Name = "cardType")]
        public string cardType { get; set; }

        [DataMember(Name = "key")]
        public string key { get; set; }

        [DataMember(Name = "zipCode")]
        public string zipCode { get; set; }

        [DataMember(Name = "customerNumber")]
        public string customerNumber { get; set; }

        [DataMember(Name = "productName")]
        public string productName { get; set; }

        [DataMember(Name = "productYear")]
        public string productYear { get; set; }

        /// <summary>
        /// Set to a new GUID for each request built.
        /// </summary>
        [DataMember(Name = "guid")]
        public string guid { get; set; }

        /// <summary>
        /// "0" when the input carries no downloadonly key.
        /// </summary>
        [DataMember(Name = "downloadOnly")]
        public string downloadOnly { get; set; }

    }

    /// <summary>
    /// Read by NGAChargeCCWebRequest from both successful and 402 replies, where it uses
    /// transactionStatus and transactionMessage.
    /// </summary>
    [DataContract]
    public class NGAChargeCCResponseJSON
    {
        [DataMember(Name = "id")]
        public string id { get; set; }
        [DataMember(Name = "realmId")]
        public string realmId { get; set; }
        [DataMember(Name = "guid")]
        public string guid { get; set; }
        [DataMember(Name = "chargeAmount")]
        public string chargeAmount { get; set; }
        [DataMember(Name = "zipCode")]
        public string zipCode { get; set; }
        [DataMember(Name = "customerNumber")]
        public string customerNumber { get; set; }
        [DataMember(Name = "key")]
        public string key { get; set; }
        [DataMember(Name = "productYear")]
        public string productYear { get; set; }
        [DataMember(Name = "productName")]
        public string productName { get; set; }
        [DataMember(Name = "orderNumber")]
        public string orderNumber { get; set; }
        [DataMember(Name = "transactionReference")]
        public string transactionReference { get; set; }
        /// <summary>
        /// Compared with TRANSMITTED to decide success.
        /// </summary>
        [DataMember(Name = "transactionStatus")]
        public string transactionStatus { get; set; }
        /// <summary>
        /// Logged on non-success and, when at most 400 characters long, appended to the user error
        /// text.
        /// </summary>
        [DataMember(Name = "transactionMessage")]
        public string transactionMessage { get; set; }
    }
    
}
