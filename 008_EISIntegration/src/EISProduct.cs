using System.Collections.Generic;

namespace EISIntegration.EISProduct
{
    /// <summary>
    /// Items to quote for a company (realm), paid with one billing profile
    /// </summary>
    public class EISQuoteRequest
    {
        public string RealmId { get; set; }
        public string BillingProfileId { get; set; }

        /// <summary>
        /// Item code and quantity
        /// </summary>
        public Dictionary<string, int> Items { get; } = new Dictionary<string, int>();
    }

    /// <summary>
    /// Price of the quoted item
    /// </summary>
    public class EISQuoteData
    {
        public decimal NetPrice { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal TaxRate { get; set; }
        public string TaxType { get; set; }
        public decimal Total { get; set; }
        public decimal Discount { get; set; }
    }
}
